/*
 * Drives the full-size version of the batch progress popup. Hosting, cancel confirmation and the
 * firmware-update result buttons work as in the lite popup. On a confirmed cancel it also sets a
 * static flag on BatchImportingExportingViewModel for backup or restore and marks the popup as
 * user-cancelled. Its restore and transfer setups replace the warning text, the heading, the
 * status image and, for restore, the reboot notice. SetUIForBatchUnstableComplete refreshes the
 * view model's completion guide unless the user cancelled, because the cancel path already
 * refreshes it once itself.
 */
#region

using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Kies.Locale.Resources;
using Kies.UI.Dialogs;
using Kies.UI.Util;

#endregion

namespace Kies.Plugin.DeviceHost.BatchImportExport
{
    /// <summary>
    /// BatchExportPopup.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class BatchExportPopup : UserControl, IPopupFrame
    {
        #region IPopupFrame 멤버

        private bool _dialogResult = true;
        /// <summary>
        /// Set only by a confirmed cancel and never reset here; once true,
        /// SetUIForBatchUnstableComplete stops calling UpdatedCompletedModelGuideProperty.
        /// </summary>
        public bool bIsUserCancel;
        public BatchExportPopup()
        {
            InitializeComponent();
            this.bIsUserCancel = false;
        }

        /// <summary>
        /// Stays at the enum default unless a firmware handler assigns it just before closing.
        /// </summary>
        public FusBatchExportResult FusResult { get; private set; }

        public event Close Closed;

        public void Close()
        {
            if (Closed != null)
            {
                Closed();
            }
        }

        public bool DialogResult
        {
            get { return _dialogResult; }
            set { _dialogResult = value; }
        }

         public event SetTitle TitleChange;

         public void SetTitle(string title)
        {
            if (TitleChange != null)
            {
                TitleChange(title);
            }
        }

        #endregion

        #region UI

        /// <summary>
        /// The message is chosen by DataContext type; a backup view model or anything unrecognised
        /// gets the backup warning.
        /// </summary>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            string MSG = Res.MSG_BackupCancelWarning;
            if (DataContext is BatchRestoreViewModel)
            {
                MSG = Res.MSG_RestoreCancelWarning;
            }
            else if (DataContext is BatchTransferViewModel)
            {
                MSG = Res.MSG_SyncCancleTransfer;
            }

            MessageBoxResult result = KiesMessageBox.Show(MSG, Res.MNU_Notice, MessageBoxButton.YesNo);
            if (result == MessageBoxResult.Yes)
            {
                DialogResult = false;
                BatchImportingExportingViewModel vm = DataContext as BatchImportingExportingViewModel;
                if (vm != null)
                {
                    // The static flags are set on the base type, so they outlast this popup and
                    // its view model; a transfer view model sets neither flag.
                    if (vm is BatchBackupViewModel)
                    {
                        BatchImportingExportingViewModel.IsUserCancelBackUp = true;                                          
                    }
                    else if(vm is BatchRestoreViewModel)
                    {
                        BatchImportingExportingViewModel.IsUserCancelRestore = true;
                    }

                    // Setting this before the calls below matters. Both
                    // SetUIForBatchUnstableComplete calls then skip the guide refresh, and
                    // UpdatedCompletedModelGuideProperty runs exactly once on this path, from the
                    // explicit call after the bundle cancel.
                    bIsUserCancel = true;
                    CloseAllDialog("PimsImportExport");
                    vm.TargetBundle.Cancel();
                    vm.UpdatedCompletedModelGuideProperty();
                    SetUIForBatchUnstableComplete();
                }
                SetUIForBatchUnstableComplete();
            }
        }

        private void Complete_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void FusCompleteStartFrimwareUpdate(object sender, RoutedEventArgs e)
        {
            this.FusResult = FusBatchExportResult.Success;
            this.Close();
        }
        private void FusCompleteCancel(object sender, RoutedEventArgs e)
        {
            this.FusResult = FusBatchExportResult.Cancel;
            this.Close();
        }

        private void FusCompletePass(object sender, RoutedEventArgs e)
        {
            this.FusResult = FusBatchExportResult.Skip;
            this.Close();
        }
        private void FusCompleteRetry(object sender, RoutedEventArgs e)
        {
            this.FusResult = FusBatchExportResult.Retry;
            this.Close();
        }
        public void SetUIForRestore(Boolean needReboot)
        {
            ui_lbBatchWarning.Content = Res.MSG_RestoreCautionDisconnect;
            ui_tbBatchesCompleted.Text = Res.MNU_RestoreStep4Title;
            ui_tbMsgItemsSelected.Text = Res.MSG_SelectedRestoreItem;
            ui_tbSyncDate.Text = Res.MNU_RestoreDate;
            ui_tbSyncItems.Text = Res.MSG_SelectedRestoreItem;
            // The pack URI loads the status image from the Kies.Theme assembly's resources rather
            // than from disk.
            ui_imgStatus.Source = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/device_status_import.png"));
            ui_lbxDataStatus.ItemContainerStyle = this.Resources["stl_lbiRestore"] as Style;
            // When no reboot is needed, the completion label keeps the text it was given in XAML.
            if (needReboot)
            {
                ui_lbBackupCompletionLift.Content = Res.MSG_DeviceRebootAfterRestoreAlert2;
            }
           

        }

        public void SetUIForTransfer(Boolean transferByteVisible)
        {
            ui_lbBatchWarning.Content = Res.MSG_DuringTransferNotConnecting;
            ui_tbBatchesCompleted.Text = Res.MSG_SyncTransferBatchesCompleted;
            ui_tbMsgItemsSelected.Text = Res.MSG_TransferItemsSelected;
            ui_tbSyncDate.Text = Res.MSG_SyncDateofTransfer;
            ui_tbSyncItems.Text = Res.MSG_SyncTransferreditems;
            // Transfer gets its own status image, but it shares the restore item style on the next
            // line.
            ui_imgStatus.Source = new BitmapImage(new Uri("pack://application:,,,/Kies.Theme;Component/Images/Device/device_status_transfer.png"));
            ui_lbxDataStatus.ItemContainerStyle = this.Resources["stl_lbiRestore"] as Style;

        }

        public void SetUIForFusBackup()
        {
           this.ui_grd_Complete.Visibility = Visibility.Hidden;
           this.ui_grd_CompleteFUS.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The heading changes first. When this is not a user cancel, DataContext is read as
        /// BatchImportingExportingViewModel and its completion guide refreshed. After that the
        /// firmware button is hidden and the failure panel shown.
        /// </summary>
        public void SetUIForBatchUnstableComplete()
        {
            this.ui_tbBatchesCompleted.Text = Res.MNU_UnstableComplete;

            if (!bIsUserCancel)
            {
                BatchImportingExportingViewModel vm = DataContext as BatchImportingExportingViewModel;
                vm.UpdatedCompletedModelGuideProperty();
            }
            this.ui_btn_StartFirmwareUpdate.Visibility = Visibility.Hidden;

            this.ui_spn_CompleteFusFail.Visibility = Visibility.Visible;
            
        }

        /// <summary>
        /// Closes the common dialog unguarded, then the popups under the given key; any exception
        /// from those two calls is discarded so the cancel sequence carries on.
        /// </summary>
        private void CloseAllDialog(String currentPluginHashCode)
        {
            CommonDialogHelper.CloseCommonDialog();
            try
            { 
            KiesMessageBox.ClosePopups(currentPluginHashCode);
            KiesPopupFrame.ClosePopups(currentPluginHashCode);
            }catch { }
        }

        #endregion


    }
}
