/*
 * Code-behind for a selection popup that hands its result to a host through DialogResult and the
 * Closed event, and lets the host retitle it through TitleChange. Both buttons set DialogResult
 * before calling Close, so Closed handlers always see the chosen outcome. Checkbox changes trigger
 * a broad refresh of the view model's bound properties.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.MVVM;
using Kies.UI.Dialogs;

namespace Kies.Plugin.DeviceHost.BatchImportExport
{
    public partial class BatchRestoreSelectionPopup : UserControl, IPopupFrame
    {
        public BatchRestoreSelectionPopup()
        {
            InitializeComponent();
        }

        public event Kies.UI.Dialogs.Close Closed;
        public void Close()
        {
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

        private void DataCheckedChanged(object sender, RoutedEventArgs e)
        {
            ViewModelBase vm = this.DataContext as ViewModelBase;
            if (vm != null)
            {
                // Sends change notifications for eleven property names in one call, so every
                // binding on them re-reads its value after any checkbox change; a DataContext that
                // is not a ViewModelBase gets no notification at all.
                vm.OnPropertyChanged("AllDataForBackupChecked", "AllDataForTransferChecked", "AllDataForRestoreChecked", "SelectedDataForBackupDisplay", "SelectedDataForTransferDisplay", "AnyDataForBackup", "AnyDataForRestore", "AnyDataForTransfer", "IsNeedRestoreReboot", "AllDataForBackupSettingChecked", "AllDataForTransferSettingChecked");
            }
        }
    }
}
