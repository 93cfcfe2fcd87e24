/*
 * Popup content shown before a batch export, where Confirm and Cancel set DialogResult to true or
 * false and then raise Closed. Check changes in the view are passed on to the
 * BatchImportingExportingViewModel held in the DataContext.
 */
using System.Windows;
using System.Windows.Controls;

using Kies.UI.Dialogs;

namespace Kies.Plugin.DeviceHost.BatchImportExport
{
    public partial class BatchPreExportPopup : UserControl, IPopupFrame
    {
        public BatchPreExportPopup()
        {
            InitializeComponent();
        }

        public event Close Closed;

        public void Close()
        {
            // Closed is raised only when a handler is attached; with none, calling Close has no
            // effect.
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

        private void Confirm_Click(object sender, RoutedEventArgs e)
        {
            // The result is stored before Close so that the Closed handler can read it.
            DialogResult = true;
            Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void xxx_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void UpdateCheckState(object sender, RoutedEventArgs e)
        {
            // Runs as a routed event handler for check changes; if the DataContext is not that
            // view model, the change is ignored and the model's checked state is not refreshed.
            if (this.DataContext != null && this.DataContext is BatchImportingExportingViewModel)
            {
                BatchImportingExportingViewModel vm = this.DataContext as BatchImportingExportingViewModel;
                vm.UpdateCheckedProperty();
            }
        }


    }

}
