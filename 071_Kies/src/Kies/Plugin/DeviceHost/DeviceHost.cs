using System;
using System.Collections.Generic;
using System.Data;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia;
using Kies.Interface.Sync;
using Kies.Interface.Util;
using DeviceHost.Model;

namespace Kies.Plugin.DeviceHost
{
    /// <summary>
    /// The device host plug-in: the main frame creates it (KiesPluginInfo names it) with its plug-in
    /// host, one per connected device. It holds the device's view model and view, the device plug-ins
    /// shown under it, and the backup/restore state that those plug-ins read and write.
    /// Its callers are the main frame, DeviceHostVM, the batch services and the PIMS views.
    /// </summary>
    public class DeviceHost : PluginBase, IDeviceHost
    {
        private readonly List<IDevicePlugin> _devicePluginList = new List<IDevicePlugin>();
        private IDeviceHelper _deviceHelper;

        public DeviceHost(IPluginHost pluginHost)
            : base(pluginHost)
        {
            this.PluginName = "DeviceHost";
            this.SyncSetting = new SyncSettingObject();
            this.UpdateBnREvent = new AutoResetEvent(false);
            this.UpdateInEEvent = new AutoResetEvent(false);
            this.BnRCancelEvent = new AutoResetEvent(false);
            this.BnRAppListEvent = new AutoResetEvent(false);
            this.AppInfoList = new List<BnRApplicationInfo>();
            this.BatchRestoreInfoList = new List<BatchRestoreFileInfo>();
            this.DeviceHostVM = new DeviceHostVM();
            this.DeviceHostVM.DeviceHost = this;
            this.MainView = new DeviceHostView { DataContext = this.DeviceHostVM };
        }

        #region State read by the view model and the batch services
        public DeviceHostVM DeviceHostVM { get; private set; }
        public SyncSettingObject SyncSetting { get; set; }
        public AutoBackupManager AutoBackupManager { get; set; }
        public AsyncCommandType AsyncCmdType { get; set; }
        /// <summary>Index of the device among the connected ones; the sync providers key their metadata by it.</summary>
        public int _DeviceID { get; set; }
        public bool isBAT_TestMode { get; set; }
        /// <summary>Set while the sync standby step runs; a sync started without it checks again.</summary>
        public bool IsStartCheck { get; set; }
        /// <summary>Which memory (phone or card) the user last chose for the sync of multimedia.</summary>
        public int SavedMemoryIndex { get; set; }

        public void SetMultiSyncMemory()
        {
            this.SavedMemoryIndex = this.SelectConnectionInfo == null ? 0 : this.SavedMemoryIndex;
        }

        public void SetInteraction()
        {
            this.IsWorking = false;
            this.IsLoading = false;
        }

        /// <summary>The host shows the device page (its tree entry is selected): the page loads once.</summary>
        public override void LoadPlugin()
        {
            this.DeviceHostVM.LoadedCommand_Execute();
        }
        #endregion

        #region IDeviceHost
        public bool IsPrivacyLockCanceled { get; set; }

        public IDeviceHelper DeviceHelper
        {
            get { return _deviceHelper; }
            set
            {
                _deviceHelper = value;
                // Without a device this host is the connection guide; a device still connecting
                // shows the connecting page; a device shows the device page.
                if (value == null)
                    this.MainView = new DeviceConnectionGuideView(this.PluginHost);
                else if (value.Device != null && value.Device.IsDummyDevice)
                    this.MainView = new DeviceConnectingView();
                NotifyPropertyChanged("DeviceHelper");
            }
        }

        public List<IDevicePlugin> DevicePluginList
        {
            get { return _devicePluginList; }
        }

        /// <summary>
        /// None when the device keeps the function open; Lock (and the device plug-ins' views stay
        /// locked until DeviceUnLockView) when the phone's privacy lock holds it.
        /// </summary>
        public LockResponseInfo CheckPrivacyLock(PrivacyLockType type)
        {
            if (_deviceHelper == null || _deviceHelper.Device == null || _deviceHelper.Device.CheckPrivacyLock(type) == LockInfo.Opened)
            {
                return LockResponseInfo.None;
            }

            this.IsPrivacyLockCanceled = true;
            return LockResponseInfo.Lock;
        }

        public void CheckAsynObex(IDeviceHelper devicehelper, AsyncObexType datatype)
        {
            CheckAsyncObexMulti(devicehelper, new List<AsyncObexType> { datatype });
        }

        /// <summary>
        /// The phone is asked whether the kinds are free; the action recorded in AsyncCmdType runs
        /// once they are (the device page's StartAsyncObexCheck).
        /// </summary>
        public void CheckAsyncObexMulti(IDeviceHelper devicehelper, List<AsyncObexType> dataList)
        {
            this.DeviceHostVM.StartAsyncObexCheck(devicehelper, dataList);
        }

        /// <summary>
        /// The phone takes the kind's data through async OBEX when its profile of the kind names
        /// an async OBEX file folder (as PhonebookProfile.IsSupportAsyncObex reads it).
        /// </summary>
        public bool CheckAsyncSupport(PROFILECATEGORY_DEVICE category)
        {
            if (_deviceHelper == null || _deviceHelper.Device == null)
                return false;

            IDeviceProfile profile;
            int asyncObexFilePath;
            switch (category)
            {
                case PROFILECATEGORY_DEVICE.PHONEBOOK:
                    profile = _deviceHelper.Device.GetDeviceProfile("Phonebook");
                    asyncObexFilePath = (int)PROFILECATEGORY_PHONEBOOK.AsyncObexFilePath;
                    break;
                case PROFILECATEGORY_DEVICE.SCHEDULE:
                    profile = _deviceHelper.Device.GetDeviceProfile("Calendar");
                    asyncObexFilePath = (int)PROFILECATEGORY_CALENDAR.AsyncObexFilePath;
                    break;
                case PROFILECATEGORY_DEVICE.MESSAGE:
                    profile = _deviceHelper.Device.GetDeviceProfile("Message");
                    asyncObexFilePath = (int)PROFILECATEGORY_MESSAGE.AsyncObexFilePath;
                    break;
                case PROFILECATEGORY_DEVICE.MEMO:
                    profile = _deviceHelper.Device.GetDeviceProfile("Memo");
                    asyncObexFilePath = (int)PROFILECATEGORY_MEMO.AsyncObexFilePath;
                    break;
                default:
                    return false;
            }
            return profile != null && profile.GetFieldInfo(asyncObexFilePath) != null;
        }

        /// <summary>The device page shows the tab the host asks for.</summary>
        public void SelectTab(TabType type)
        {
            DeviceHostView view = this.MainView as DeviceHostView;
            if (view == null)
                return;
            switch (type)
            {
                case TabType.General: view.SelectGeneral(); break;
                case TabType.Sync: view.SelectSync(); break;
                case TabType.ImportExport: view.SelectImportExport(); break;
                case TabType.BackupRestore: view.SelectBackupRestore(); break;
                case TabType.Firmware: view.SelectFirmWare(); break;
            }
        }

        /// <summary>The device plug-ins the device supports are added under this host (it is in the tree by then).</summary>
        public void LoadDevicePlugin()
        {
            if (this.PluginHost != null)
                this.PluginHost.LoadDevicePlugin(this);
        }

        /// <summary>Whether the phone connects over Wi-Fi by itself, as it or the user last said.</summary>
        public void SetAutoWiFiConnectionCheck(bool falg)
        {
            this.DeviceHostVM.IsWifiAutoConnectChecked = falg;
        }

        public IMultimediaSync MultimediaSync
        {
            get { return this.DeviceHostVM; }
        }

        public void DeviceUnLockView()
        {
            this.IsPrivacyLockCanceled = false;
        }

        /// <summary>After a restore: the device plug-ins the first load found unsupported are tried again (the host's ReLoadDevicePlugin).</summary>
        public void DevicePluginReload()
        {
            if (this.PluginHost != null)
                this.PluginHost.ReLoadDevicePlugin(this);
        }

        public bool IsModemListing { get; set; }
        public IDeviceConnectionInfo SelectConnectionInfo { get; set; }
        public bool IsFusInProgress { get; set; }
        public bool IsListingFromRoot { get; set; }

        private readonly List<DataTable> _itemTable = new List<DataTable>();
        public List<DataTable> ItemTable
        {
            get { return _itemTable; }
        }

        public void SetListedStatusofDevicePlugin()
        {
        }

        public void RefreshMetadata()
        {
        }

        public void ShowLoadingAnimationofDevicePlugin(bool Active)
        {
            this.DeviceHostVM.ShowLoadingAnimation = Active;
        }

        public bool CheckPodCastData(FileInfo_ FileInfo)
        {
            return false;
        }

        public void SetForceTaskCanceled()
        {
        }

        public bool SkipOnSelectedOnce { get; set; }

        public void SetLoadComplete()
        {
            this.IsLoading = false;
        }

        public bool IsGetMetaData { get; set; }

        /// <summary>
        /// The folder of the media kind on the volume, from the default folders the device
        /// reports (its file system info): the internal folder on the internal volume (and a phone
        /// volume in PC sync mode, as the sync providers take it), the
        /// external one (under "External Memory\" on a card in storage mode) elsewhere. The
        /// volume's drive leads it when IncludeDrive is set, else the root ("\"); without a
        /// folder of the kind, the drive or the root alone.
        /// </summary>
        public string GetDefaultFolder(IDeviceConnectionInfo connInfo, EMediaType type, bool IncludeDrive)
        {
            if (connInfo == null)
                return string.Empty;

            string path = IncludeDrive ? connInfo.Drive : @"\";
            if (connInfo.Parent == null || connInfo.Parent.DevFileSystemInfo.DefaultFolders == null)
                return path;

            foreach (DefaultFolder folder in connInfo.Parent.DevFileSystemInfo.DefaultFolders)
            {
                if (folder.MediaType != type)
                    continue;

                string defaultFolder = folder.ExternalDefaultFolder;
                if (connInfo.VolumeInfo == VolumeInfo.Internal || (connInfo.VolumeInfo == VolumeInfo.Phone && connInfo.ConnectionMode == ConnectionMode.PC_Sync))
                    defaultFolder = folder.InternalDefaultFolder;
                else if (folder.ExternalDefaultFolder != null && connInfo.VolumeInfo == VolumeInfo.External && connInfo.ConnectionMode == ConnectionMode.Storage)
                    path += @"External Memory\";

                if (defaultFolder != null)
                    path += defaultFolder.Replace('/', '\\').TrimStart('\\').TrimEnd('\\');
                break;
            }
            return path;
        }

        public string GetAllVideoFormat()
        {
            return string.Empty;
        }

        public string GetSupportVideoFromDevice()
        {
            return string.Empty;
        }

        public string GetSupportPhotoFromDevice()
        {
            return string.Empty;
        }

        public string GetSupportMusicFromDevice()
        {
            return string.Empty;
        }

        public bool IsAllowExportList(CallbackInfo info, out EMediaType fixedType)
        {
            return IsAllowExportList(info, out fixedType, false);
        }

        /// <summary>
        /// A listed device file may be exported; fixedType is its media kind, which the host's
        /// file formats give by its name (the callers keep the files of the kinds they list).
        /// </summary>
        public bool IsAllowExportList(CallbackInfo info, out EMediaType fixedType, bool checkNotSavedPhoto)
        {
            fixedType = default(EMediaType);
            if (info != null && info.FileInfo != null && !info.FileInfo.IsDirectory && this.PluginHost != null && this.PluginHost.FileFormatManager != null)
                fixedType = this.PluginHost.FileFormatManager.RetrieveFileMediaType(info.FileInfo.Path);
            return info != null;
        }

        /// <summary>
        /// After an automatic backup stops, the page shows the backup date that the backups
        /// recorded (the BnR key's BackupDate).
        /// </summary>
        public void SetAutoBackupInfo()
        {
            this.DeviceHostVM.BackupDate = Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\Quavilor\Kies2.0\BnR\", "BackupDate", "") as string;
        }

        /// <summary>Hex MD5 of the value: the key under which per-device settings are kept.</summary>
        public string HashString(String Value)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(Value ?? string.Empty));
                StringBuilder sb = new StringBuilder();
                foreach (byte b in hash)
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }

        public void PopupAutoBackup()
        {
        }

        public string WifiAutoBackupFolder { get; set; }

        /// <summary>
        /// The phone's voice memos: its MMDA connection, the voice memo default folder that its
        /// file system info names, and the recording formats the host takes for voice records
        /// (IsVoiceRecordFile). Left as they are when the phone has none.
        /// </summary>
        public void GetVMemoInformation(ref IDeviceConnectionInfo mmdaConInfo, ref string vmemoFolder, ref List<string> vmemoFormatList)
        {
            if (vmemoFormatList == null)
                vmemoFormatList = new List<string>();
            if (_deviceHelper == null || _deviceHelper.Device == null || _deviceHelper.Device.DevFileSystemInfo.DefaultFolders == null)
                return;

            foreach (IDeviceConnectionInfo connection in _deviceHelper.Device.DeviceConnectionList)
            {
                if (connection.ConnectionMode == ConnectionMode.MMDA)
                {
                    mmdaConInfo = connection;
                    break;
                }
            }
            foreach (DefaultFolder folder in _deviceHelper.Device.DevFileSystemInfo.DefaultFolders)
            {
                if (folder.MediaType == EMediaType.MT_AUDIO_VMEMO && !string.IsNullOrEmpty(folder.InternalDefaultFolder))
                {
                    vmemoFolder = folder.InternalDefaultFolder.Replace('/', '\\');
                    vmemoFormatList.AddRange(new[] { "*.amr", "*.evrc", "*.3ga", "*.m4a" });
                    break;
                }
            }
        }

        /// <summary>The device page follows the device's events again (the host turns to full mode).</summary>
        public void AddDeviceEvent()
        {
            this.DeviceHostVM.AddDeviceEvent();
        }

        public bool StartBackup(ref Dictionary<IDeviceConnectionInfo, Kies.Interface.Framework.MultimediaTransferItem> OthersItemDic)
        {
            return false;
        }

        /// <summary>
        /// Runs the phone's restore in a restore view model of this device: of the .sbu file that
        /// the user picked (SBUPath), or else of the batch run (BatchServiceBundle: the batch list
        /// and the checked kinds), whose steps reach the batch services through the device's
        /// events and BnRResultState. False when nothing is started.
        /// </summary>
        public bool StartRestore()
        {
            if (_deviceHelper == null)
                return false;

            DisposeRestoreVM();
            Popup.RestoreDlgVM restoreVM = new Popup.RestoreDlgVM(this, _deviceHelper);
            restoreVM.isBATMode = this.isBAT_TestMode;
            bool started = string.IsNullOrEmpty(this.SBUPath)
                ? restoreVM.StartBatchRestore(this.BatchRestoreInfoList, this.BackupCheckedItems, this.AppInfoList)
                : restoreVM.StartSBURestore(this.SBUPath);
            if (!started)
            {
                // UnInitialize deletes the work folder a .sbu file was unpacked into.
                restoreVM.UnInitialize();
                restoreVM.Dispose();
                return false;
            }
            this.DeviceHostVM.RestoreVM = restoreVM;
            if (!string.IsNullOrEmpty(this.SBUPath))
            {
                // The .sbu file's steps, progress and result show in the restore popup (the batch run shows its own).
                Popup.RestoreDlg view = new Popup.RestoreDlg();
                view.DataContext = restoreVM;
                restoreVM.RestoreUI = view;
                Kies.UI.Dialogs.KiesPopupFrame.Show(System.Windows.Application.Current.MainWindow, view, Kies.Locale.Resources.Res.MNU_RestoreStep3Title);
            }
            return true;
        }

        /// <summary>Releases the restore view model of the last restore (its device events, its lists).</summary>
        public void DisposeRestoreVM()
        {
            Popup.RestoreDlgVM restoreVM = this.DeviceHostVM.RestoreVM;
            if (restoreVM == null)
                return;
            this.DeviceHostVM.RestoreVM = null;
            restoreVM.UnInitialize();
            restoreVM.Dispose();
        }

        public void GetAppList()
        {
            this.BnRAppListEvent.Set();
        }

        public uint GetApplicationCheckvalue()
        {
            return this.BackupCheckedItems;
        }

        public uint BackupCheckedItems { get; set; }
        public bool RestoreFirst { get; set; }
        public bool BnRAllFail { get; set; }
        public BackupRestoreEventArgs EventArg { get; set; }
        public AutoResetEvent UpdateBnREvent { get; set; }
        public AutoResetEvent UpdateInEEvent { get; set; }
        public AutoResetEvent BnRCancelEvent { get; set; }
        public AutoResetEvent BnRAppListEvent { get; set; }
        public string ImportExportFolderPath { get; set; }
        public string SBUPath { get; set; }
        public List<BnRApplicationInfo> AppInfoList { get; set; }
        public List<BatchRestoreFileInfo> BatchRestoreInfoList { get; set; }
        public bool IsFusBackupforJ { get; set; }
        #endregion
    }
}
