using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DeviceHost.Popup;
using Kies.Common.Util;
using Kies.Interface.Device;
using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.Plugin.DeviceHost.BatchImportExport;
using Kies.Plugin.DeviceHost.Popup;
using Kies.UI.Dialogs;

namespace Kies.Plugin.DeviceHost
{
    // The backup and restore page: the selection of what to back up (from the device's supported
    // kinds and the saved choice), the backup history, and the starters that run a bundle in the
    // batch progress popup (as BatchExportCommand_Execute_DO and
    // BatchTransferItemsCommand_Execute_DO run theirs).
    public partial class DeviceHostVM
    {
        private string _backupPath = BatchServiceBundleManagerHelper.DefaultFolderPath;
        /// <summary>The folder new backups are written to (chosen with BrowseBackupFolderCommand).</summary>
        public string BackupPath
        {
            get { return _backupPath; }
            set
            {
                _backupPath = value;
                OnPropertyChanged("BackupPath");
            }
        }

        private string _BackupString;
        private string _EachRestoreFilter;
        private string _EachRestoreFilterExtension;

        private string _backupDate;
        /// <summary>When the last backup ran (the BnR registry's BackupDate).</summary>
        public string BackupDate
        {
            get { return _backupDate; }
            set
            {
                _backupDate = value;
                OnPropertyChanged("BackupDate");
            }
        }

        private string _passWord;
        /// <summary>The password the backup is protected with (set by the password popup).</summary>
        public string PassWord
        {
            get { return _passWord; }
            set
            {
                _passWord = value;
                OnPropertyChanged("PassWord");
            }
        }

        private bool _surpportBackupRestore;
        public bool SurpportBackupRestore
        {
            get { return _surpportBackupRestore; }
            set
            {
                _surpportBackupRestore = value;
                OnPropertyChanged("SurpportBackupRestore");
            }
        }

        private Visibility _visibilityBnR = Visibility.Collapsed;
        public Visibility VisibilityBnR
        {
            get { return _visibilityBnR; }
            set
            {
                _visibilityBnR = value;
                OnPropertyChanged("VisibilityBnR");
            }
        }

        /// <summary>The key of this device's entry in the settings' backup table.</summary>
        public string DeviceTableKey
        {
            get { return this.DeviceHost.HashString(this.DeviceHost.DeviceHelper.Device.IMEI); }
        }

        /// <summary>
        /// One entry a kind the device supports for the support type; a kind is selected (Ready)
        /// when it is in this device's saved backup choice, or when nothing was saved yet.
        /// </summary>
        public BatchInfomationItem GetEnableBatchInfoItem(Dictionary<BatchServiceType, string> SupDic, SupportType supportType)
        {
            BatchServiceWorkMode mode = supportType == SupportType.FUSBackup ? BatchServiceWorkMode.FUS : BatchServiceWorkMode.Basic;
            BatchInfomationItem item = new BatchInfomationItem();
            item.BundleInfo = new BatchServiceBuldleInformation { Mode = mode };

            List<BatchServiceType> selected = null;
            if (supportType == SupportType.BackUp)
            {
                BackupSettings settings = GetBackUpSettings();
                if (settings != null && settings.SelectedServices.Count > 0)
                {
                    selected = settings.SelectedServices;
                }
            }

            foreach (KeyValuePair<BatchServiceType, string> pair in SupDic)
            {
                BatchInformation info = new BatchInformation();
                info.Type = pair.Key;
                info.Mode = mode;
                info.State = (selected == null || selected.Contains(pair.Key)) ? BatchServiceState.Ready : BatchServiceState.Pass;
                item.ItemsInfo.Add(info);
            }
            return item;
        }

        /// <summary>What can be sent to the other device at the index (null when there is none).</summary>
        private BatchInfomationItem GetTransferInformation(int targetDeviceIndex)
        {
            if (ConnectedDeviceItemsList == null || targetDeviceIndex < 0 || targetDeviceIndex >= ConnectedDeviceItemsList.Count)
            {
                return null;
            }
            return GetEnableBatchInfoItem(GetSupportDic(SupportType.BackUp), SupportType.BackUp);
        }

        /// <summary>Fills the backup selection from the supported kinds and the saved choice.</summary>
        private void SetBackupCheckBox()
        {
            if (this.DeviceHost == null || this.DeviceHost.DeviceHelper == null || this.DeviceHost.DeviceHelper.Device == null)
            {
                return;
            }
            BatchExportVM.InfomationItem = GetEnableBatchInfoItem(GetSupportDic(SupportType.BackUp), SupportType.BackUp);
            OnPropertyChanged("AllDataForBackupChecked");
            OnPropertyChanged("SelectedDataForBackupDisplay");
        }

        /// <summary>The backup and restore page opens on its backup tab, its selection filled.</summary>
        private void SetBRInitialize()
        {
            SetBackupCheckBox();
            if (!ShowBackUpTabChecked && !ShowRestoreTabChecked && !ShowOtherDeviceTabChecked)
            {
                ShowBackUpTabChecked = true;
            }
            else if (ShowBackUpTabChecked)
            {
                CheckBackupFolder();
            }
        }

        /// <summary>Makes sure the backup folder exists (the default one when none was chosen).</summary>
        private void CheckBackupFolder()
        {
            if (string.IsNullOrEmpty(BackupPath))
            {
                BackupPath = BatchServiceBundleManagerHelper.DefaultFolderPath;
            }
            try
            {
                if (!Directory.Exists(BackupPath))
                {
                    Directory.CreateDirectory(BackupPath);
                }
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("CheckBackupFolder : " + ex.Message);
            }
        }

        /// <summary>Reloads the backup history into the restore lists, then drops the loading overlay.</summary>
        public void BackUpHistoryRefresh()
        {
            try
            {
                BatchInfomationData data = BatchServiceBundleManagerHelper.LoadInformation();
                data.ValidateHistory();
                BatchImportVM.Init(data);
                BatchImportVM1.Init(data);
                EachRestoreFilter = string.Empty;
                EachRestoreFilterExtension = string.Empty;
            }
            finally
            {
                ShowLoadingAnimation = false;
            }
        }

        /// <summary>The other-device tab: backups of other devices are listed against what this one takes.</summary>
        private void CheckSupportDeviceItems()
        {
            BatchInfomationData data = BatchServiceBundleManagerHelper.LoadInformation();
            Dictionary<BatchServiceType, string> supDic = GetSupportDic(SupportType.Restore);
            foreach (BatchInfomationItem item in data.ItemsList)
            {
                item.ValidateCanNotTransferService(supDic);
            }
            BatchImportVM1.Init(data);
        }

        /// <summary>Adds a backup the user picks (the history file saved beside it) to the history.</summary>
        private void AddHistory()
        {
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            dialog.Filter = string.Format("{0}|backupHistoryInfo.xml", Res.MNU_BackupFile);
            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK || !File.Exists(dialog.FileName))
            {
                return;
            }

            BatchInfomationItem item = BatchServiceBundleManagerHelper.LoadOneInformation(dialog.FileName);
            if (item == null)
            {
                return;
            }
            BatchInfomationData data = BatchServiceBundleManagerHelper.LoadInformation();
            data.Add(item);
            data.SaveInformation();
            BackUpHistoryRefresh();
        }

        /// <summary>The chosen backup changed: its kinds this device cannot take are marked.</summary>
        private bool _BatchImportVM_SelectedBundleChangedHandle(object param)
        {
            BatchInfomationItem item = param as BatchInfomationItem;
            if (item != null)
            {
                item.ValidateCanNotTransferService(GetSupportDic(SupportType.Restore));
            }
            EachRestoreFilter = string.Empty;
            return true;
        }

        /// <summary>Runs the backup of the kinds selected on the backup page.</summary>
        public void StartBackup(BatchServiceWorkMode mode)
        {
            StartBackup(mode, BatchExportVM.InfomationItem);
        }

        /// <summary>
        /// Backs the selected kinds up to BackupPath in the batch progress popup and records the
        /// backup in the history.
        /// </summary>
        public FusBatchExportResult StartBackup(BatchServiceWorkMode mode, BatchInfomationItem infomationItem)
        {
            BatchServiceBundle targetbundle = BatchServiceBundleManagerHelper.GetSelectedBundle(infomationItem, mode, BundlePurpose.BackUp, this.DeviceHost, this._internalDC, this._SNoteDefaultFolder);
            if (targetbundle == null)
            {
                return FusBatchExportResult.Fail;
            }
            CheckBackupFolder();
            targetbundle.FolderPath = BackupPath;
            targetbundle.CleanUpTheList();
            if (targetbundle.ItemList.Count == 0)
            {
                return FusBatchExportResult.Skip;
            }

            FusBatchExportResult result = FusBatchExportResult.Fail;
            BackupPopup = new BatchExportPopup();
            BackupPopUpVM = new BatchBackupViewModel();
            BatchBackupViewModel popupVM = BackupPopUpVM;
            bool confirmed = RunBundlePopup(BackupPopup, BackupPopUpVM, targetbundle, Res.MNU_DataBackUp, targetbundle.Export, () =>
            {
                popupVM.Jobdate = targetbundle.SavedTime;
                result = targetbundle.AllServicesSuccess ? FusBatchExportResult.Success : FusBatchExportResult.Retry;

                targetbundle.CleanUpTheList();
                if (targetbundle.ItemList.Count != 0)
                {
                    BatchInfomationData info = BatchServiceBundleManagerHelper.LoadInformation();
                    BatchInfomationItem newItem = BatchServiceBundleManagerHelper.GetBatchInfomationItemFromBatchServiceBundle(targetbundle);
                    BatchServiceBundleManagerHelper.SaveInformation(newItem);
                    info.Add(newItem);
                    BatchServiceBundleManagerHelper.SaveInformation(info);
                }
            });
            BackupPopup = null;
            if (!confirmed && result != FusBatchExportResult.Success)
            {
                result = FusBatchExportResult.Cancel;
            }
            return result;
        }

        /// <summary>Restores the backup chosen on the restore page in the batch progress popup.</summary>
        public void StartRestore()
        {
            BatchInfomationItem item = BatchImportVM.SelectedBundle;
            BatchServiceBundle targetbundle = BatchServiceBundleManagerHelper.GetSelectedBundle(item, BatchServiceWorkMode.Basic, BundlePurpose.Restore, this.DeviceHost, this._internalDC, this._SNoteDefaultFolder);
            if (targetbundle == null || targetbundle.ItemList.Count == 0)
            {
                return;
            }

            RestorePopup = new BatchExportPopup();
            RestorePopupVM = new BatchRestoreViewModel();
            RunBundlePopup(RestorePopup, RestorePopupVM, targetbundle, Res.MNU_RestoreStep3Title, () =>
            {
                targetbundle.SetInternalDCAndSnoteDefaultFolder(this._internalDC, this._SNoteDefaultFolder);
                targetbundle.Import();
            }, null);
            RestorePopup = null;
        }

        /// <summary>Sends the kinds selected on the transfer page to the chosen other device.</summary>
        public void StartBatchTransfer()
        {
            IDeviceHelper targetHelper = GetSelectedTargetDeviceHelper();
            BatchServiceBundle targetbundle = BatchServiceBundleManagerHelper.GetSelectedBundle(BatchTransferVM.InfomationItem, BatchServiceWorkMode.Basic, BundlePurpose.TransferToOtherDevice, this.DeviceHost, this._internalDC, this._SNoteDefaultFolder);
            if (targetHelper == null || targetbundle == null)
            {
                return;
            }
            targetbundle.CleanUpTheList();
            if (targetbundle.ItemList.Count == 0)
            {
                return;
            }

            TransferPopup = new BatchExportPopup();
            TransferPopupVM = new BatchTransferViewModel();
            RunBundlePopup(TransferPopup, TransferPopupVM, targetbundle, Res.MNU_TransferAnotherDevice, () => targetbundle.ExportToOtherDevice(targetHelper), null);
            TransferPopup = null;
        }

        /// <summary>
        /// Shows the bundle's progress popup and starts the bundle once the popup is loaded; when
        /// the bundle finishes the popup shows the end (and finished runs). Closing the popup with
        /// a false result cancels the bundle. Returns the popup's result.
        /// </summary>
        private bool RunBundlePopup(BatchExportPopup popup, BatchImportingExportingViewModel popupVM, BatchServiceBundle targetbundle, string title, Action start, Action finished)
        {
            popupVM.DeviceHost = this.DeviceHost;
            popupVM.TargetBundle = targetbundle;
            popupVM.initProgressManager(targetbundle);
            popup.DataContext = popupVM;

            popup.Loaded += (loadedSender, eargs) =>
            {
                targetbundle.BatchItemImportExport_Finished += (sender, saveFailReason) =>
                {
                    popupVM.IsJobEnd = true;
                    popupVM.Jobdate = DateTime.Now;
                    popupVM.TransTotalSize = targetbundle.FileSize;
                    if (finished != null)
                    {
                        finished();
                    }
                };
                start();
            };

            if (!KiesPopupFrame.Show(Application.Current.MainWindow, popup, title, false))
            {
                targetbundle.Cancel();
                return false;
            }
            return true;
        }

        /// <summary>The kinds that need the device's async OBEX check before a batch run.</summary>
        private List<AsyncObexType> CheckAsyncSupportForBatch()
        {
            List<AsyncObexType> typelist = new List<AsyncObexType>();
            if (this.DeviceHost.CheckAsyncSupport(PROFILECATEGORY_DEVICE.PHONEBOOK))
            {
                typelist.Add(AsyncObexType.Phonebook);
            }
            if (this.DeviceHost.CheckAsyncSupport(PROFILECATEGORY_DEVICE.SCHEDULE))
            {
                typelist.Add(AsyncObexType.Calendar);
            }
            if (this.DeviceHost.CheckAsyncSupport(PROFILECATEGORY_DEVICE.MESSAGE))
            {
                typelist.Add(AsyncObexType.SMS);
            }
            if (this.DeviceHost.CheckAsyncSupport(PROFILECATEGORY_DEVICE.MEMO))
            {
                typelist.Add(AsyncObexType.Memo);
            }
            return typelist;
        }

        private bool CheckAsyncSupportForBnR()
        {
            return CheckAsyncSupportForBatch().Count > 0;
        }

        private void CheckAsynObexMultiForBnR()
        {
            this.DeviceHost.CheckAsyncObexMulti(DeviceHelper, CheckAsyncSupportForBatch());
        }

        /// <summary>Imports the files the user picks, each through the batch service its extension names.</summary>
        public void BatchimportCommand_Execute_DO()
        {
            EachItemsImportCommand_Execute_DO();
        }

        /// <summary>Shows the device's applications to choose which are backed up.</summary>
        public void BRAppShowCommand_Execute(object sender)
        {
            if (_appListManager == null)
            {
                _appListManager = new BnRApplicationListManager();
            }
            BRAppView view = new BRAppView();
            view.DataContext = new BRAppVM(_appListManager, this.DeviceHost, view);
            KiesPopupFrame.Show(Application.Current.MainWindow, view, Res.MNU_ItemApplication);
        }

        /// <summary>
        /// The firmware update's backup selection: the selection is read and written through the
        /// host's functions, so the popup shows the same rules as the backup page.
        /// </summary>
        public class FusBackupPopupViewModel : ViewModelBase
        {
            private readonly Func<BatchInfomationItem, bool> _allCheckGet;
            private readonly Action<BatchInfomationItem, bool> _allCheckSet;
            private readonly Func<BatchInfomationItem, string> _selectedDisplay;
            private readonly Func<BatchInfomationItem, bool> _anyData;
            private RelayCommand _brAppShowCommand;
            private readonly Action<object> _brAppShow;

            public FusBackupPopupViewModel(BatchInfomationItem infomationItem, Func<BatchInfomationItem, bool> allCheckGet, Action<BatchInfomationItem, bool> allCheckSet, Func<BatchInfomationItem, string> selectedDisplay, Func<BatchInfomationItem, bool> anyData, Action<object> brAppShow, string backupPath)
            {
                InfomationItem = infomationItem;
                _allCheckGet = allCheckGet;
                _allCheckSet = allCheckSet;
                _selectedDisplay = selectedDisplay;
                _anyData = anyData;
                _brAppShow = brAppShow;
                BackupPath = backupPath;
            }

            public BatchInfomationItem InfomationItem { get; private set; }

            public string BackupPath { get; private set; }

            public bool AllCheck
            {
                get { return _allCheckGet(InfomationItem); }
                set
                {
                    _allCheckSet(InfomationItem, value);
                    OnPropertyChanged("AllCheck", "SelectedDataForBackupDisplay", "AnyDataForBackup");
                }
            }

            public string SelectedDataForBackupDisplay
            {
                get { return _selectedDisplay(InfomationItem); }
            }

            public bool AnyDataForBackup
            {
                get { return _anyData(InfomationItem); }
            }

            public ICommand BRAppShowCommand
            {
                get { return _brAppShowCommand ?? (_brAppShowCommand = new RelayCommand(_brAppShow)); }
            }
        }
    }
}
