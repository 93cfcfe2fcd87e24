/*
 * Exposes app install, uninstall and device queries for one device connection through IAStoreEx,
 * backed by a device-side sideloading object. For BADA_USB connections the constructor creates a
 * core data engine keyed by connection and datastore type, takes its AppSideLoading object and
 * initializes it with the device IMEI. If any of that fails, DeInit tears down what was built and
 * the error is only logged, leaving _appSideLoading null. Install and Uninstall pack their
 * arguments into AppToInstall or AppToUninstall, run the device call on a BackgroundWorker, and
 * return the result through the caller's delegate from the completion handler. Most query methods
 * forward to _appSideLoading, some after a null check that yields an empty or zero result.
 * Resources are released by DeInit, which releases the COM object and disposes the engine by its
 * key.
 */
using System;
using CalleVex.Common.Interfaces.DeviceDataService;
using DeviceDataServiceLib;
using CalleVex.Common.Interfaces.DeviceManagement;
using ConnectionMode = CalleVex.Common.Interfaces.DeviceManagement.ConnectionMode;
using FileType = CalleVex.Common.Interfaces.DeviceDataService.FileType;
using CalleVex.Common;
using System.Runtime.InteropServices;
using CalleVex.Common.Util;
using System.ComponentModel;
using System.Diagnostics;
using DevFileServiceLib;
using CalleVex.Services.FileServiceImpl.CoreWrapper;
using IAppInfo = CalleVex.Common.Interfaces.DeviceDataService.IAppInfo;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    /// <summary>
    /// 설치되는 기본 파라매터
    /// </summary>
    class AppToInstall
    {
        /// <summary>
        /// Carries one install request from Install to the worker thread and back; the same
        /// instance is passed as the worker argument and returned as the worker result.
        /// </summary>
        public string appPath;
        public string licensePath;
        public TargetVolume vol;
        public FileType fileType;
        public string appID;
        public string iconPath;
        public InstallCompleted callback;
        /// <summary>
        /// Filled by InstallThread with the device's integer return code, which
        /// InstallCompletedCallback casts to InstallResult.
        /// </summary>
        public int result;
    }

    /// <summary>
    /// UnInstall 파라...
    /// </summary>
    class AppToUninstall
    {
        /// <summary>
        /// Carries one uninstall request through the worker, in the same way AppToInstall does for
        /// installs.
        /// </summary>
        public string appID;
        public UnInstallCompleted callback;
        public bool result;
    }

    class AStoreBada : IAStoreEx
    {
        /// <summary>
        /// Stays null unless the constructor's BADA_USB path succeeded, and DeInit sets it back to
        /// null; members that dereference it without a check need that path to have run.
        /// </summary>
        private IAppSideLoading _appSideLoading = null;
        private IDeviceConnection _con = null;
        /// <summary>
        /// Each Install or Uninstall call assigns a new worker here, so these fields hold only the
        /// most recent one of each kind.
        /// </summary>
        private BackgroundWorker _w = null;
        private BackgroundWorker _uw = null;
        private CoreDataEngine _dataService = null;
        /// <summary>
        /// Registry key for the engine in CoreDataEngineProvider; RemoveValue uses it on a failed
        /// start and Dispose uses it in DeInit.
        /// </summary>
        private string _key = "";

        private void Log(string msg, LOG_LEVEL level)
        {
            // Prefixes every message from this class with "[AStore]" so its entries can be told
            // apart in the shared log.
            OBRARENLogger.Log(string.Format("[AStore] {0}", msg), level);
        }

        /// <summary>
        /// 해당 Astore가 사용하는 단말의 연결정보
        /// </summary>
        public IDeviceConnection Connection
        {
            get
            {
                return _con;
            }
        }

        /// <summary>
        /// Bada용 AStore 생성자
        /// </summary>
        /// <param name="connection">단말 연결정보</param>
        public AStoreBada(IDeviceConnection connection)
        {
            try
            {
                _con = connection;
                // For any other connection mode no engine is created and _appSideLoading stays
                // null.
                if (ConnectionMode.BADA_USB == connection.ConnectionMode)
                {
                    //if keypair is emossing
                    if (null == _dataService)
                    {
                        // The key combines "ASTORE", the connection and the sideloading datastore
                        // type, so each connection gets its own engine entry.
                        _key = DeviceDataProvider.MakeKeyForDictionary("ASTORE", connection, tagDATASTORE.T_DSTORE_SIMPLE_APPSIDELOADING);
                        _dataService = CoreDataEngineProvider.CreateCoreDataEngine(_key);

                        // On a failed start the key is removed before throwing, so the provider
                        // keeps no entry for an engine that never came up; the throw lands in the
                        // catch below.
                        if (!_dataService.IsInitDataEngine("ASTORE", connection, tagDATASTORE.T_DSTORE_SIMPLE_APPSIDELOADING, 0))
                        {
                            CoreDataEngineProvider.RemoveValue(_key);
                            throw new Exception("Fail to initialize AStore dataengine.");
                        }

                        // An engine can start yet expose no sideloading object, so that case is
                        // removed and thrown the same way.
                        if (null == _dataService.AppSideLoading)
                        {
                            CoreDataEngineProvider.RemoveValue(_key);
                            throw new Exception("Fail to initialize AStore App Sideloading.");
                        }
                        _appSideLoading = _dataService.AppSideLoading;
                    }
                    uint handle = 0;

                    string imei = connection.Parent.IMEI;
                    // Init runs only after the sideloading object has been obtained, with handle 0
                    // and the IMEI of the connection's parent device.
                    _appSideLoading.Init(handle, imei);
                }
            }
            catch (Exception e)
            {
                // DeInit undoes whatever part of the setup finished, and the exception is not
                // rethrown, so the caller still gets an instance whose sideloading object is null.
                DeInit();
                Log(e.Message + e.StackTrace, LOG_LEVEL.ERROR);
                Trace.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// 해당 AStore에서 사용하는 IDeviceConnection 을 리턴
        /// </summary>
        /// <returns>IDeviceConnection</returns>  
        public IDeviceConnection GetConnection()
        {
            // Returns the same connection as the Connection property.
            return _con;
        }

        public int Install(string appPath)
        {
            return 0;
        }

        /// <summary>
        /// App Install Method.
        /// async로 불러지며 Callback 으로 Install 결과를 알려준다.
        /// </summary>
        public void Install(string appPath, string licensePath, TargetVolume vol, FileType fileType, string appID, string iconPath, InstallCompleted callback)
        {
            // A fresh worker per call, wired to this call's DoWork and completion handlers before
            // it starts.
            _w = new BackgroundWorker();
            _w.DoWork += new DoWorkEventHandler(InstallThread);
            _w.RunWorkerCompleted += new RunWorkerCompletedEventHandler(InstallCompletedCallback);

            AppToInstall p = new AppToInstall();
            p.appPath = appPath;
            p.licensePath = licensePath;
            p.vol = vol;
            p.fileType = fileType;
            p.appID = appID;
            p.iconPath = iconPath;
            p.callback = callback;

            // Returns at once; the caller learns the outcome only through the callback.
            _w.RunWorkerAsync(p);
        }

        /// <summary>
        /// Install이 완료되고 실행되는 Callback 함수.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InstallCompletedCallback(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Result holds the AppToInstall instance that InstallThread set, so the callback
                // is reached only when InstallThread got as far as assigning e.Result.
                AppToInstall p = e.Result as AppToInstall;
                p.callback(this, (InstallResult)p.result);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// 실제 Internal 함수. 다른 스레드에서 Install을 실행.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InstallThread(object sender, DoWorkEventArgs e)
        {
            try
            {
                AppToInstall p = e.Argument as AppToInstall;
                // The enum arguments go to the device as lowercased names; for example
                // TargetVolume.MASS_MEMORY_STORAGE is sent as "mass_memory_storage".
                p.result = _appSideLoading.Install(p.appPath
                                           , p.licensePath
                                           , p.vol.ToString().ToLower()
                                           , p.fileType.ToString().ToLower()
                                           , p.appID
                                           , p.iconPath);
                e.Result = p;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        public bool Uninstall(string appPath)
        {
            return true;
        }

        /// <summary>
        /// UnInstall.
        /// </summary>
        /// <param name="appID"></param>
        /// <param name="callback"></param>
        public void Uninstall(string appID, UnInstallCompleted callback)
        {
            // Mirrors Install: a new worker, an AppToUninstall payload, and the callback run from
            // the completion handler.
            _uw = new BackgroundWorker();
            _uw.DoWork += new DoWorkEventHandler(UninstallThread);
            _uw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(UninstallCompletedCallback);

            AppToUninstall p = new AppToUninstall();
            p.appID = appID;
            p.callback = callback;

            _uw.RunWorkerAsync(p);

        }

        private void UninstallThread(object sender, DoWorkEventArgs e)
        {

            try
            {
                AppToUninstall p = e.Argument as AppToUninstall;
                // The device's boolean outcome is stored on the payload, and
                // UninstallCompletedCallback passes it to the caller's delegate unchanged.
                p.result = _appSideLoading.Uninstall(p.appID);
                e.Result = p;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        private void UninstallCompletedCallback(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                AppToUninstall p = e.Result as AppToUninstall;
                p.callback(this, p.result);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        public void GetMemorySize(out long available, out long total)
        {
            _appSideLoading.GetMemorySize(out available, out total);
        }

        public void GetMemorySizeEx(TargetVolume volume, out long available, out long total)
        {
            //Device profile 내에 있는 정보로 File Connection 하계됨 - 강제로 연결
            DeviceProfileInfo profileInfo = _con.GetDeviceProfileInfo() as DeviceProfileInfo;
            // The file service comes from a shared pool, looked up by connection id, hardware
            // index, connection-mode index and the serialized devInfo from the device profile.
            IDevFileService devFile = DevFileServiceWrapper._devFileServicePool.QueryDevFileService((uint)_con.DeviceConnectionID
                , (uint)_con.HarewareIndex
                , (uint)_con.GetConnectionModeIndex()
                , _con.StructSerialize(profileInfo.devInfo)
                );
            // Free and total drive space are read from the file service and cast to long.
            available = (long)devFile.DriveFreeSpace;
            total = (long)devFile.DriveTotalSpace;
        }
        /// <summary>
        /// Type별로 가용한 용량을 얻어옴.
        /// Bada MTP 에서의 용량계산을 위해
        /// Bada에서는 Memeory, Storage만 제공됨
        /// LastZero_Storage = Storage
        /// ExternalInternal_Memory = Memeory
        /// </summary>
        public void GetMemorySizeEx(IDeviceConnection connMTP ,TargetVolume volume, out long available, out long total ,PartitionType partitionType)
        {
            string sVol = string.Empty;
            // Both outputs start at 0, and that is what the caller gets for partition types not
            // handled below or when there is no sideloading object.
            available = 0;
            total = 0;
            switch (partitionType)
            {
                //Storage
                case PartitionType.LastZero_Storage:
                    //Device profile 내에 있는 정보로 File Connection 하계됨 - 강제로 연결
                    DeviceProfileInfo profileInfo = connMTP.GetDeviceProfileInfo() as DeviceProfileInfo;
                    IDevFileService devFile = DevFileServiceWrapper._devFileServicePool.QueryDevFileService((uint)connMTP.DeviceConnectionID
                        , (uint)connMTP.HarewareIndex
                        , (uint)connMTP.GetConnectionModeIndex()
                        , connMTP.StructSerialize(profileInfo.devInfo)
                        );
                    available = (long)devFile.DriveFreeSpace;
                    total = (long)devFile.DriveTotalSpace;    
                    break;
                //Memory
                case PartitionType.ExternalInternal_Memory:
                    if (null == _appSideLoading)
                    {
                        return;
                    }
                    // Maps the volume to the partition name the device expects: PHONE_STORAGE to
                    // "system", MASS_MEMORY_STORAGE to "internal", SECOND_MASS_MEMORY_STORAGE to
                    // "external", KID_MEMORY to "osp".
                    switch (volume)
                    {
                        case TargetVolume.PHONE_STORAGE:
                            sVol = "system";
                            break;
                        case TargetVolume.MASS_MEMORY_STORAGE:
                            sVol = "internal";
                            break;
                        case TargetVolume.SECOND_MASS_MEMORY_STORAGE:
                            sVol = "external";
                            break;
                        case TargetVolume.KID_MEMORY:
                            sVol = "osp";
                            break;
                    }
                    _appSideLoading.AppInstallPartitionMemorySize(sVol, ref available, ref total);
                    break;
            }
        }


        public TargetVolume GetInstallationSetting()
        {
            // Device value 1 maps to MASS_MEMORY_STORAGE and 2 to SECOND_MASS_MEMORY_STORAGE; any
            // other value, including 0, also falls back to MASS_MEMORY_STORAGE.
            int setting = _appSideLoading.InstallSetting;
            switch (setting)
            {
                case 1:
                    return TargetVolume.MASS_MEMORY_STORAGE;
                case 2:
                    return TargetVolume.SECOND_MASS_MEMORY_STORAGE;
                default:
                    return TargetVolume.MASS_MEMORY_STORAGE;
            }
        }

        public bool SetInstallSetting(int state)
        {
            if (null == _appSideLoading)
            {
                return false;
            }
            // The setting is narrowed to ushort for the device call; the method returns false
            // without calling when there is no sideloading object.
            return _appSideLoading.SetInstallSetting((ushort)state);
        }

        public int GetBatteryLevel()
        {
            return _appSideLoading.GetBatteryLevel();
        }

        public int AppListCount()
        {
            return _appSideLoading.AppListCount;
        }

        public IAppInfo GetAppInfo(int index)
        {
            AppInfo info = null;
            try
            {
                // The list count is checked first, so an empty list returns null without a device
                // lookup.
                if (AppListCount() > 0)
                {
                    // The index is passed on unchecked; any exception from the device is logged,
                    // and the method returns null in that case as well as when the device returns
                    // no entry.
                    DeviceDataServiceLib.IAppInfo iinfo = _appSideLoading.GetAppInfo(index);
                    if (null != iinfo)
                    {
                        info = new AppInfo(iinfo);
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }

            return info;
        }

        /// <summary>
        /// The async, wceload and registry members all throw NotSupportedException; installs and
        /// uninstalls go through the delegate-based overloads instead.
        /// </summary>
        public IAsyncResult AsyncInstall(string appPath, JobCompletedInstall callback)
        {
            throw new System.NotSupportedException();
        }

        public IAsyncResult AsyncUninstall(string appName, JobCompleted callback)
        {
            throw new System.NotSupportedException();
        }

        public string GetIMEI()
        {
            string imei = string.Empty;
            if (null != _con)
            {
                // IMEI and phone number come from the connection's parent device, so they are
                // available even when no sideloading object was created.
                imei = _con.Parent.IMEI;
            }
            return imei;
        }

        public string GetOpenApiVersion()
        {
            string openApiVersion = string.Empty;
            if (null != _appSideLoading)
            {
                openApiVersion = _appSideLoading.OpenApiVersion;
            }
            return openApiVersion;
        }


        public string GetIMSI()
        {
            string raw = string.Empty;
            if (null != _appSideLoading)
            {
                raw = _appSideLoading.IMSI;
            }
            return raw;
        }

        public string GetRIRequestData(string purchaseResponse)
        {
            string requestData = string.Empty;
            if (null != _appSideLoading)
            {
                requestData = _appSideLoading.GetRIRequestData(purchaseResponse);
            }
            return requestData;
        }

        public string GetPhoneNumber()
        {
            string number = string.Empty;
            if (null != _con)
            {
                number = _con.Parent.PhoneNumber;
            }
            return number;
        }

        public string GetODCVersion()
        {
            string version = null;
            try
            {
                int cnt = _appSideLoading.AppListCount;
                for (int i = 0; i < cnt; i++)
                {
                    DeviceDataServiceLib.IAppInfo info = _appSideLoading.GetAppInfo(i);
                    if (null != info)
                    {
                        if (info.appName == "ODCAPP")
                        {
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }

            return version;
        }

        /// <summary>
        /// The order matters: the device-side Deinit runs before the COM reference is released, and
        /// then the engine is disposed by its key.
        /// </summary>
        public void DeInit()
        {
            //App side loading destroy
            if (null != _appSideLoading)
            {
                try
                {
                    _appSideLoading.Deinit();
                    // Any exception from Deinit or the release is swallowed, and the field is
                    // nulled either way, so a second DeInit call skips this block.
                    Marshal.ReleaseComObject(_appSideLoading);
                }
                catch (Exception)
                {
                    //메모리 릭을 방지하기 위한 더블 클리어
                    //이미 close() 되었다면 서버 통신 문제 발생
                }
                _appSideLoading = null;
            }

            //Engine 종료
            if (null != _dataService)
            {
                // Disposing by _key releases the engine entry created in the constructor, which
                // pairs with the CreateCoreDataEngine call there.
                CoreDataEngineProvider.Dispose(_key);
                _dataService = null;
            }
        }

        public void TerminateWceloadProcess()
        {
            throw new System.NotSupportedException();
        }

        public bool IsWceloadProcessAlive()
        {
            throw new System.NotSupportedException();
        }

        public int GetCurrentProgress()
        {
            // Progress is always reported as 100.
            return 100;
        }

        /// <summary>
        /// IDispose 구현.
        /// </summary>
        public void Dispose()
        {
        }

        public string GetCSC()
        {
            string csc = string.Empty;
            if (null != _appSideLoading)
            {
                csc = _appSideLoading.CSC;
            }
            return csc;
        }

        public string GetMNC()
        {
            string mnc = string.Empty;
            if (null != _appSideLoading)
            {
                mnc = _appSideLoading.MNC;
            }
            return mnc;
        }

        /// <summary>
        /// The GALSAREN is the first three characters of the IMSI. An empty IMSI gives an empty string,
        /// and an IMSI shorter than 3 characters makes Substring throw.
        /// </summary>
        public string GetGALSAREN()
        {
            string imsi = GetIMSI();
            if (null != imsi && "" != imsi)
            {
                string galsaren = imsi.Substring(0, 3);
                return galsaren;
            }
            return string.Empty;
        }
        #region Quavilor device profile
        public string GetRegistry(string path)
        {
            throw new System.NotSupportedException();
        }

        public bool SetRegistry(string path, string value)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Returns 0 when there is no sideloading object; otherwise it returns whatever size the
        /// device writes to the out parameter.
        /// </summary>
        public long GetAppSize(string appId)
        {
            long size = 0;
            if (null != _appSideLoading)
            {
                _appSideLoading.GetAppSize(appId, out size);
            }

            return size;
        }
        #endregion Quavilor device profile
    }
}
