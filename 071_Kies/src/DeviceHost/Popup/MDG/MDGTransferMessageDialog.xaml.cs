/*
 * A popup content control that records whether the user chose to continue or cancel and reports it
 * to its host through events. Both button handlers set DialogResult before raising Closed, so
 * whoever handles Closed can read the choice; title changes are forwarded the same way through
 * TitleChange.
 */
using Kies.Plugin.DeviceHost.Popup.AppleMDG;
using Kies.UI.Dialogs;
using System.Windows;
using System.Windows.Controls;

namespace DeviceHost.Popup.MDG
{
    public partial class MDGTransferMessageDialog : UserControl, IPopupFrame
    {
        #region IPopupFrame Members

        public MDGTransferMessageDialog() {
            InitializeComponent();
        }

        private void MDGTransferMessageDialog_Loaded(object sender, RoutedEventArgs e) {
        }

        private void ui_btnContinue_Click(object sender, RoutedEventArgs e) {
            // Set before Close so the Closed handler already sees the user's choice.
            this.DialogResult = true;
            Close();
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e) {
            this.DialogResult = false;
            Close();
        }

        public event Close Closed;

        public void Close() {
            if (this.Closed != null) {
                this.Closed();
            }
        }

        public bool DialogResult { get; set; }
        public bool IsStart { get; set; }

        public event SetTitle TitleChange;

        public MDGConversionPopupVM ViewModel {
            get { return (MDGConversionPopupVM)this.DataContext; }
        }
        #endregion
        

        public void SetTitle(string title) {
            if (this.TitleChange != null) {
                this.TitleChange(title);
            }
        }      
    }
}
