/*
 * Hosts the slide show settings in a popup frame: the buttons record the result and close it, and
 * whoever shows the popup learns of the close through Closed and of title changes through
 * TitleChange.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.UI.Dialogs;

namespace Kies.Plugin.Popup
{
    /// <summary>
    /// The slide show settings: interval, animation and repeat. OK keeps the choices in the
    /// settings (DialogResult true), Cancel puts the saved ones back.
    /// </summary>
    public partial class PhotoSettingPopup : UserControl, IPopupFrame
    {
        public PhotoSettingPopup()
        {
            InitializeComponent();
        }

        private void ui_btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Without a PhotoSettingPopupVM as DataContext, OK still closes with true but writes
            // nothing.
            PhotoSettingPopupVM vm = this.DataContext as PhotoSettingPopupVM;
            if (vm != null)
            {
                vm.Apply();
            }
            // Set before Close, so a Closed handler already reads the result.
            this.DialogResult = true;
            this.Close();
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        public event Close Closed;
        /// <summary>
        /// Raises Closed; with no handler attached, nothing happens.
        /// </summary>
        public void Close()
        {
            if (this.Closed != null)
            {
                this.Closed();
            }
        }

        public bool DialogResult { get; set; }

        public event SetTitle TitleChange;
        public void SetTitle(string title)
        {
            if (TitleChange != null)
            {
                TitleChange(title);
            }
        }
    }
}
