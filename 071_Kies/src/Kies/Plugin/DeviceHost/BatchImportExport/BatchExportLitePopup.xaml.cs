/*
 * Drives a popup control that shows the progress and completion of a batch backup, restore or
 * transfer, and talks to its host only through the IPopupFrame events Closed and TitleChange.
 * Cancel asks for confirmation, with a message chosen by the DataContext's view-model type. On Yes
 * it sets DialogResult to false, closes the plugin's open dialogs, cancels the view model's bundle
 * and switches to the failure layout. The firmware-update buttons each store a
 * FusBatchExportResult before raising Closed. The SetUIFor* methods relabel the shared layout for
 * restore, transfer or a firmware-update backup.
 */
#region

using System;
using System.Windows;
using System.Windows.Controls;
using Kies.Locale.Resources;
using Kies.UI.Dialogs;
using Kies.UI.Util;
#endregion

namespace Kies.Plugin.DeviceHost.BatchImportExport
{
    /// <summary>
    /// BatchExportLitePopup.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class BatchExportLitePopup : UserControl, IPopupFrame
    {
        #region IPopupFrame 멤버

        /// <summary>
        /// Starts true, and within this class only a confirmed cancel sets it false, so closing
        /// through Complete or a firmware button still reports true.
        /// </summary>
        private bool _dialogResult = true;
        public BatchExportLitePopup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Keeps the enum's default until one of the four firmware handlers assigns it just before
        /// raising Closed.
        /// </summary>
        public FusBatchExportResult FusResult { get; private set; }

        public event Close Closed;

        /// <summary>
        /// With no subscriber the call does nothing, so the popup only goes away if its host
        /// subscribed to Closed.
        /// </summary>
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
        /// A restore view model gets the restore warning and a transfer view model the transfer
        /// warning; any other DataContext, null included, keeps the backup warning.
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

            // Answering No leaves every flag and the running operation untouched.
            MessageBoxResult result= KiesMessageBox.Show(MSG, Res.MNU_Notice,MessageBoxButton.YesNo);
            if (result == MessageBoxResult.Yes)
            {
                DialogResult = false;
                // A DataContext not derived from BatchImportingExportingViewModel skips the dialog
                // closing and bundle cancel, yet still gets the failure layout below.
                BatchImportingExportingViewModel vm = DataContext as BatchImportingExportingViewModel;
                if (vm != null)
                {
                    CloseAllDialog("PimsImportExport");
                    vm.TargetBundle.Cancel();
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
            // Each firmware handler writes FusResult before Close, so a Closed handler can read
            // which button ended the popup (Success, Cancel, Skip or Retry).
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


            ui_tbMsgItemsSelected.Text = Res.MSG_SelectedRestoreItem;
            ui_tbSyncDate.Text = Res.MNU_RestoreDate;
            ui_tbSyncItems.Text = Res.MSG_SelectedRestoreItem;
            // The as cast yields null if the resource is missing or is not a Style, which leaves
            // the list without an item container style.
            ui_lbxDataStatus.ItemContainerStyle = this.Resources["stl_lbiRestore"] as Style;


        }

        /// <summary>
        /// Transfer reuses the restore item style, so only the texts differ from SetUIForRestore.
        /// </summary>
        public void SetUIForTransfer(Boolean transferByteVisible)
        {
            ui_tbMsgItemsSelected.Text = Res.MSG_TransferItemsSelected;
            ui_tbSyncDate.Text = Res.MSG_SyncDateofTransfer;
            ui_tbSyncItems.Text = Res.MSG_SyncTransferreditems;
            ui_lbxDataStatus.ItemContainerStyle = this.Resources["stl_lbiRestore"] as Style;
        }

        /// <summary>
        /// Hidden rather than Collapsed keeps the normal grid's layout space reserved while the
        /// firmware-update grid shows.
        /// </summary>
        public void SetUIForFusBackup()
        {
            this.ui_grd_Complete.Visibility = Visibility.Hidden;
            this.ui_grd_CompleteFUS.Visibility = Visibility.Visible;
        }

        public void SetUIForBatchUnstableComplete()
        {
            this.ui_btn_StartFirmwareUpdate.Visibility = Visibility.Hidden;
            this.ui_spn_CompleteFusFail.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The common dialog is closed outside the try block. Failures while closing the message
        /// boxes and popup frames registered under the key are swallowed, so the cancel still goes
        /// on to cancel the bundle.
        /// </summary>
        private void CloseAllDialog(String currentPluginHashCode)
        {
            CommonDialogHelper.CloseCommonDialog();
            try
            {
                KiesMessageBox.ClosePopups(currentPluginHashCode);
                KiesPopupFrame.ClosePopups(currentPluginHashCode);
            }
            catch { }
        }
        #endregion
    }
}
