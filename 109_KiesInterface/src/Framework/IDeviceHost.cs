/*
 * Contract for the host of the device plug-ins. It extends IPlugin and holds the IDevicePlugin
 * list, and IDevicePlugin.DeviceHost points back to it. It offers host-wide forms of per-plug-in
 * calls such as listed status, loading animation and metadata refresh. It also answers device
 * questions: privacy lock, async OBEX support, supported media formats and default folders. It
 * carries shared backup and restore state as settable properties and wait handles.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Kies.Interface.Device;
using Kies.Interface.Util;
using Kies.Interface.Multimedia;
using Kies.Interface.Sync;
using System.Threading;


namespace Kies.Interface.Framework
{
    public interface IDeviceHost : IPlugin
    {
        bool IsPrivacyLockCanceled { get; set; }
        IDeviceHelper DeviceHelper { get; set; }
        List<IDevicePlugin> DevicePluginList { get; }
        LockResponseInfo CheckPrivacyLock(PrivacyLockType type);
        void CheckAsynObex(IDeviceHelper devicehelper, AsyncObexType datatype);
        void CheckAsyncObexMulti(IDeviceHelper devicehelper, List<AsyncObexType> dataList);
        bool CheckAsyncSupport(PROFILECATEGORY_DEVICE category);
        void SelectTab(TabType type);
        void LoadDevicePlugin();
        void SetAutoWiFiConnectionCheck(bool falg);
        IMultimediaSync MultimediaSync {get;}

        void DeviceUnLockView();
        void DevicePluginReload();
        bool IsModemListing { get; set; }
        IDeviceConnectionInfo SelectConnectionInfo { get; set; }
        bool IsFusInProgress { get; }

        bool IsListingFromRoot { get; }
        List<DataTable> ItemTable { get; }
        void SetListedStatusofDevicePlugin();
        void RefreshMetadata();

        void ShowLoadingAnimationofDevicePlugin(bool Active);
        bool CheckPodCastData(FileInfo_ FileInfo);
        void SetForceTaskCanceled();

        bool SkipOnSelectedOnce { get; set; }
        void SetLoadComplete();
        bool IsGetMetaData { get; }
        string GetDefaultFolder(IDeviceConnectionInfo connInfo, EMediaType type, bool IncludeDrive);
        string GetAllVideoFormat();
        string GetSupportVideoFromDevice();
        string GetSupportPhotoFromDevice();
        string GetSupportMusicFromDevice();
        /// <summary>
        /// fixedType is an out parameter, so an implementation must assign it on every return path,
        /// even when the answer is false. The overload below adds a checkNotSavedPhoto switch.
        /// </summary>
        bool IsAllowExportList(CallbackInfo info, out EMediaType fixedType);
        bool IsAllowExportList(CallbackInfo info, out EMediaType fixedType, bool checkNotSavedPhoto);
        void SetAutoBackupInfo();
        string HashString(String Value);
        void PopupAutoBackup();
        string WifiAutoBackupFolder { get; }
        /// <summary>
        /// All three parameters are ref, so callers must assign them before the call. The
        /// implementation may replace the connection, the folder string and the list itself.
        /// </summary>
        void GetVMemoInformation(ref IDeviceConnectionInfo mmdaConInfo, ref string vmemoFolder, ref List<string> vmemoFormatList);

        void AddDeviceEvent();
        /// <summary>
        /// The dictionary is passed by ref, so the implementation may swap in a new instance, and
        /// the caller then sees that instance.
        /// </summary>
        bool StartBackup(ref Dictionary<IDeviceConnectionInfo, MultimediaTransferItem> OthersItemDic);
        bool StartRestore();
        void DisposeRestoreVM();

        void GetAppList();
        uint GetApplicationCheckvalue();

        uint BackupCheckedItems { get; set; }
        bool RestoreFirst { get; set; }
        bool BnRAllFail { get; set; }
        BackupRestoreEventArgs EventArg { get; set; }        
        /// <summary>
        /// Each Set on an AutoResetEvent releases one waiting thread and then resets. These
        /// properties are settable, so a thread waiting on a replaced instance is not released by a
        /// Set on the new one.
        /// </summary>
        AutoResetEvent UpdateBnREvent { get; set; }
        AutoResetEvent UpdateInEEvent { get; set; }
        AutoResetEvent BnRCancelEvent { get; set; }        
        AutoResetEvent BnRAppListEvent { get; set; }
        string ImportExportFolderPath { get; set; }
        string SBUPath { get; set; }
        List<BnRApplicationInfo> AppInfoList { get; set; }
        List<BatchRestoreFileInfo> BatchRestoreInfoList { get; set; }
        bool IsFusBackupforJ { get; set; }              
    }
}
