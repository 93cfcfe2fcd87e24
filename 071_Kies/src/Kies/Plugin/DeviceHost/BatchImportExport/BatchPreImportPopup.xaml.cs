/*
 * Code-behind for a popup that reports its outcome through DialogResult and signals its host
 * through the Closed and TitleChange events. The confirm and cancel handlers set DialogResult
 * first and only then call Close, so a Closed subscriber reads the final result. A checkbox
 * handler forwards check changes to the batch import/export view model.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.Plugin.DeviceHost.BatchImportExport;
using Kies.UI.Dialogs;

namespace Kies.Plugin.DeviceHost.BatchImportExport
{
    public partial class BatchPreImportPopup : UserControl, IPopupFrame
    {
        public BatchPreImportPopup()
        {
            InitializeComponent();
        }

        public event Kies.UI.Dialogs.Close Closed;
        public void Close()
        {
            // Raising Closed only when someone has subscribed keeps an unhosted popup from
            // throwing a NullReferenceException.
            if (Closed != null)
                Closed();
        }
        public bool DialogResult { get; set; }
        public event Kies.UI.Dialogs.SetTitle TitleChange;
        public void SetTitle(string title)
        {
            if (TitleChange != null)
                TitleChange(title);
        }

        private void Confirm_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void Cancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void UpdateCheckState(object sender, RoutedEventArgs e)
        {
            // Any other DataContext, null included, is ignored, so the handler does nothing until
            // that view model is bound.
            if (this.DataContext is BatchImportingExportingViewModel)
            {
                BatchImportingExportingViewModel ViewModel = this.DataContext as BatchImportingExportingViewModel;
                ViewModel.UpdateCheckedProperty();
            }
        }
    }
}
