/*
 * Popup content for a batch import that reports its outcome through DialogResult and the Closed
 * event, so the hosting frame can read the result once it closes. Cancel first asks the user to
 * confirm with a Yes/No message box, while Complete closes at once with a true result.
 */
using System.Windows;
using System.Windows.Controls;

using Kies.UI.Dialogs;

namespace Kies.Plugin.DeviceHost.BatchImportExport
{
    public partial class BatchImportPopup : UserControl, IPopupFrame
    {
        public BatchImportPopup()
        {
            InitializeComponent();
        }

        public event Close Closed;

        public void Close()
        {
            if (Closed != null)
            {
                Closed();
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

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result = KiesMessageBox.Show(Kies.Locale.Resources.Res.MSG_SyncCancleImport, Kies.Locale.Resources.Res.MNU_Notice, MessageBoxButton.YesNo);

            if (result == MessageBoxResult.Yes) {
                // DialogResult is set before Close so that handlers of Closed already see the
                // outcome; answering No leaves the popup open and the result unchanged.
                DialogResult = false;
                Close();
            }            
        }

        private void Complete_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }
    }

}
