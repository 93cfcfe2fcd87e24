using System.Windows;
using System.Windows.Controls;
using Kies.UI.Dialogs;

namespace DeviceHost.Popup
{
    /// <summary>
    /// Tells the user that an incoming call stopped the backup or restore on the phone: the
    /// message and the label of its one button come from the PIMS workspace that shows it.
    /// </summary>
    public partial class CallReceivedAlertPopup : UserControl, IPopupFrame
    {
        public CallReceivedAlertPopup(string closeButtonContent, string confirmMessage)
        {
            InitializeComponent();
            this.ui_btnClose.Content = closeButtonContent;
            this.ui_tbMessage.Text = confirmMessage;
        }

        private void ui_btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            Close();
        }

        #region IPopupFrame member

        public event Close Closed;

        public void Close()
        {
            if (Closed != null)
                Closed();
        }

        public event SetTitle TitleChange;

        public void SetTitle(string title)
        {
            if (TitleChange != null)
                TitleChange(title);
        }

        public bool DialogResult { get; set; }

        #endregion
    }
}
