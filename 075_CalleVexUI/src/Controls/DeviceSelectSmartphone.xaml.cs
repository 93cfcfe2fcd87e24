/*
 * Lets the user choose between two smartphone types with radio buttons and writes the choice back
 * to the owning DeviceSearchWindow. On Loaded, the radio button matching
 * _MainWindow._smartPhoneType is checked. The OK click writes the checked button's type to that
 * same field and then closes the nearest SubFrame found up the visual tree. _MainWindow has to be
 * assigned before the control loads, since both handlers dereference it.
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.UI.Common;
using CalleVex.Services;
using CalleVex.Common.Util;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// DeviceSelectSmartPhone.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceSelectSmartPhone : UserControl
    {

        public SubFrame SubFrameInstance { get; set; }

        public DeviceSearchWindow _MainWindow;
        public DeviceSelectSmartPhone()
        {
            InitializeComponent();
        }

        /// <summary>
        /// close sub window.
        /// </summary>
        private void CloseWindow() 
        {
            SubFrame _subFrame = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;

            _subFrame.Close();
        }

        /// <summary>
        /// call back method for ok button.
        /// </summary>
        private void ui_btnOK_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so only an explicit true selects Symbian; unchecked or
            // null falls through to Windows Mobile.
            if (this.ui_rdSYM.IsChecked == true)
            {
                _MainWindow._smartPhoneType = SmartphoneType.SYMBIAN;
            }
            else
            {
                _MainWindow._smartPhoneType = SmartphoneType.WINDOWSMOBILE;
            }

            CloseWindow();
        }

        /// <summary>
        /// initialize the radio button if loaded.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (_MainWindow._smartPhoneType == SmartphoneType.SYMBIAN)
            {
                this.ui_rdSYM.IsChecked = true;
            }
            else
            {
                this.ui_rdWM.IsChecked = true;
            }
        }
    }
}
