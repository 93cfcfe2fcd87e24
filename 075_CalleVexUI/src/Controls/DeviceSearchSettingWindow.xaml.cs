/*
 * Shows a choice between USB and Bluetooth as the search mode of a DeviceSearchWindow. On load,
 * the radio buttons take the window's current mode. OK writes the choice back, while Cancel leaves
 * the mode unchanged. Both buttons then close the enclosing SubFrame. _MainWindow must be assigned
 * before the control loads or is confirmed.
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.Common.Util;


namespace CalleVex.UI.Controls
{
    public partial class DeviceSearchSettingWindow : UserControl
    {
        public SubFrame SubFrameInstance { get; set; }
        public DeviceSearchWindow _MainWindow = null;

        public DeviceSearchSettingWindow()
        {
            InitializeComponent();
        }
        private void CloseWindow()
        {
            // The SubFrame is found by walking up the visual tree, so this control must be hosted
            // inside one when a button is pressed.
            SubFrame subframe = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
            subframe.Close();
        }

        private void ui_btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Any state other than USB checked, including an indeterminate null, selects
            // Bluetooth.
            if (ui_rdUSB.IsChecked == true)
                _MainWindow._searchMode = SearchType.USB;
            else
                _MainWindow._searchMode = SearchType.BLUETOOTH;

            CloseWindow();
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            CloseWindow();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (_MainWindow._searchMode == SearchType.USB)
                ui_rdUSB.IsChecked = true;
            else
                ui_rdBT.IsChecked = true;
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
        }

    }
}
