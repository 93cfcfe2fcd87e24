/*
 * Provides the extended app-store interface over a COM side-loading session that exists only for
 * OTA connections. The constructor sets up the keyed data engine and session as AStore does, but
 * it logs failures instead of throwing. Because of this, many getters check _appSideLoading and
 * fall back to an empty string or zero. Installs and uninstalls run on BackgroundWorker instances.
 * A small request object carries the arguments to the worker thread, receives the COM result and
 * goes on to a completion handler that invokes the caller's callback. Several interface members
 * throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Windows.Threading;

using Kies.Interface.Device;
using Kies.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;

using System.Runtime.Remoting.Messaging;
using Kies.Common.Util;
using System.ComponentModel;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    /// <summary>
    /// Carries one install request into the BackgroundWorker and back: the arguments go in through
    /// RunWorkerAsync, and the worker writes result and returns the same object as e.Result.
    /// </summary>
    class AppToInstall
    {
        public string appPath;
        public string licensePath;
        public TargetVolume vol;
        public FileType fileType;
        public string appID;
        public string iconPath;
        public InstallCompleted callback;
        public int result;
    }
    /// <summary>
    /// Same round trip for an uninstall, with a bool result.
    /// </summary>
    class AppToUninstall
    {
        public string appID;
        public UnInstallCompleted callback;
        public bool result;
    }
    class AStoreBada : IAStoreEx
    {
        private DeviceDataServiceLib.IAppSideLoading _appSideLoading;
        private IDeviceConnection _con;
        private CoreDataEngine _dataService;
        /// <summary>
        /// These hold only the most recent worker; each Install or Uninstall call replaces the
        /// reference while earlier workers keep running.
        /// </summary>
        BackgroundWorker _w;
        BackgroundWorker _uw;
        private void Log(string msg, Kies.Interface.Util.LOG_LEVEL level)
        {
            OBRARENLogger.Log(string.Format("[AStore] {0}", msg), level);
        }

        public IDeviceConnection Connection
        {
            get { return _con; }
        }

        string _key = "";
        public AStoreBada(IDeviceConnection connection)
        {
            try
            {
                _con = connection;

                // Only an OTA connection builds the data engine. For any other mode
                // _appSideLoading stays null: the guarded getters return an empty string or zero,
                // while members that use it unguarded throw NullReferenceException.
                if (connection.ConnectionMode == ConnectionMode.OTA && _dataService == null)
                {
                    _key = DeviceDataProvider.MakeKeyForDictionary("ASTORE", connection, DeviceDataServiceLib.tagDATASTORE.CELDATA_TYPE_ASTORE);
                    _dataService = CoreDataEngineProvider.CreateCoreDataEngine(_key);
                    if (!_dataService.IsInitDataEngine("ASTORE", (uint)connection.DeviceConnectionID, DeviceDataServiceLib.tagDATASTORE.CELDATA_TYPE_ASTORE, 0, connection.Parent))
                    {
                        CoreDataEngineProvider.RemoveValue(_key);
                        throw new Exception("Fail to initialize AStore dataengine.");
                    }

                    // A null AppSideLoading is checked explicitly so the failure is reported
                    // before Init would be called on it.
                    if (_dataService.AppSideLoading == null)
                    {
                        CoreDataEngineProvider.RemoveValue(_key);
                        throw new Exception("Fail to initialize AStore App Sideloading.");
                    }

                    _appSideLoading = _dataService.AppSideLoading;
                    UInt32 flag = 0;
                    string packetsrc = (connection.Parent as IDevice).IMEI;
                    _appSideLoading.Init(flag, packetsrc);
                }
            }
            catch (Exception e)
            {
                // Failures are logged and traced but not rethrown, so the instance is still
                // created, in the same state as for a non-OTA connection.
                this.DeInit();
                Log(e.Message + e.StackTrace, Kies.Interface.Util.LOG_LEVEL.WRN);
                System.Diagnostics.Trace.WriteLine(e.Message);
            }
        }
        public IDeviceConnectionInfo GetConnection()
        {
            return _con;
        }

        public int Install(string appPath)
        {
            return 0;
        }

        /// <summary>
        /// Returns immediately; the install runs on a BackgroundWorker and callback receives the
        /// outcome through InstallCompletedCallback.
        /// </summary>
        public void Install(String appPath, string licensePath, TargetVolume vol, FileType fileType, string appID, string iconPath, InstallCompleted callback)
        {
            _w = new BackgroundWorker();
            _w.DoWork += new DoWorkEventHandler(InstallThread);
            _w.RunWorkerCompleted += new RunWorkerCompletedEventHandler(InstallCompletedCallback);

            AppToInstall app = new AppToInstall();
            app.appPath = appPath;
            app.licensePath = licensePath;
            app.vol = vol;
            app.fileType = fileType;
            app.appID = appID;
            app.iconPath = iconPath;
            app.callback = callback;

            _w.RunWorkerAsync(app);
        }

        /// <summary>
        /// RunWorkerCompleted is raised on the synchronization context captured by RunWorkerAsync,
        /// so a UI caller gets the callback on its own thread. If InstallThread caught an
        /// exception, e.Result is null and the dereference throws; that exception is only traced,
        /// so callback is not raised.
        /// </summary>
        void InstallCompletedCallback(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                AppToInstall app = e.Result as AppToInstall;
                // The int returned by the COM Install is cast straight to InstallResult.
                app.callback((IAStoreEx)this, (InstallResult)app.result);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        void InstallThread(object sender, DoWorkEventArgs e)
        {
            try
            {
                string strVol = string.Empty;
                AppToInstall app = e.Argument as AppToInstall;

                // Maps the volume to a lowercase name for the COM call; an unmatched value leaves
                // strVol empty.
                switch (app.vol)
                {
                    case TargetVolume.TARGET_SYSTEM:
                        strVol = "system";
                        break;
                    case TargetVolume.TARGET_INTERNAL:
                        strVol = "internal";
                        break;
                    case TargetVolume.TARGET_EXTERNAL:
                        strVol = "external";
                        break;
                    case TargetVolume.TARGET_OSP:
                        strVol = "osp";
                        break;
                }

                // fileType is sent as its enum member name in lower case.
                app.result = this._appSideLoading.Install(app.appPath, app.licensePath, strVol, app.fileType.ToString().ToLower(), app.appID, app.iconPath);
                e.Result = app;
            }
            catch (Exception exception)
            {
                System.Diagnostics.Trace.WriteLine(exception.Message);
            }
        }

        public bool Uninstall(string appPath)
        {
            return true;
        }
        public void Uninstall(string appID, UnInstallCompleted callback)
        {
            _uw = new BackgroundWorker();
            _uw.DoWork += new DoWorkEventHandler(UninstallThread);
            _uw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(UninstallCompletedCallback);

            AppToUninstall app = new AppToUninstall();
            app.appID = appID;
            app.callback = callback;

            _uw.RunWorkerAsync(app);
        }

        /// <summary>
        /// Exceptions are caught here, so the worker never reports an error; e.Result stays null
        /// and UninstallCompletedCallback then only traces.
        /// </summary>
        void UninstallThread(object sender, DoWorkEventArgs e)
        {
            try
            {
                AppToUninstall app = e.Argument as AppToUninstall;
                app.result = this._appSideLoading.Uninstall(app.appID);
                e.Result = app;
            }
            catch (Exception exception)
            {
                System.Diagnostics.Trace.WriteLine(exception.Message);
            }
        }

        void UninstallCompletedCallback(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                AppToUninstall app = e.Result as AppToUninstall;
                app.callback((IAStoreEx)this, (bool)app.result);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        public void GetMemorySize(out long pllAvailblesize, out long pllTotalsize)
        {
            this._appSideLoading.GetMemorySize(out pllAvailblesize, out pllTotalsize);
        }

        public void GetAppInstallPartitionMemorySize(IDeviceConnectionInfo connMTP, TargetVolume volume, out long pllAvailblesize, out long pllTotalsize, PartitionType partitionType)
        {
            string str_volume = string.Empty;

            // Both outputs start at zero, so RESOURCE, a null _appSideLoading or an unmatched
            // partition type all return 0 and 0.
            pllAvailblesize = 0L;
            pllTotalsize = 0L;

            switch (partitionType)
            {
                case PartitionType.NORMAL:
                    {
                        {
                            // This break leaves the outer switch on partitionType and skips the
                            // COM call.
                            if (_appSideLoading == null)
                                break;

                            switch (volume)
                            {
                                case TargetVolume.TARGET_SYSTEM:
                                    str_volume = "system";
                                    break;
                                case TargetVolume.TARGET_INTERNAL:
                                    str_volume = "internal";
                                    break;
                                case TargetVolume.TARGET_EXTERNAL:
                                    str_volume = "external";
                                    break;
                                case TargetVolume.TARGET_OSP:
                                    str_volume = "osp";
                                    break;
                            }

                            // The sizes come back through ref parameters; an unmatched volume
                            // passes an empty string.
                            this._appSideLoading.AppInstallPartitionMemorySize(str_volume, ref pllAvailblesize, ref pllTotalsize);
                        }
                    }
                    break;
                case PartitionType.RESOURCE:
                    {
                    }
                    break;
            }
        }

        public TargetVolume GetInstallationSetting()
        {
            // Device values 1 and 2 map to internal and external; any other value, for example 0
            // or 3, also yields TARGET_INTERNAL.
            int state = this._appSideLoading.InstallSetting;

            switch (state)
            {
                case 1:
                    return TargetVolume.TARGET_INTERNAL;
                case 2:
                    return TargetVolume.TARGET_EXTERNAL;
            }

            return TargetVolume.TARGET_INTERNAL;
        }

        public bool SetInstallSetting(int state)
        {
            // Returns false without a COM session; otherwise the state is narrowed to UInt16 and
            // the COM result is returned.
            if (_appSideLoading == null)
                return false;

            return this._appSideLoading.SetInstallSetting((UInt16)state);
        }

        public int GetBatteryLevel()
        {
            return this._appSideLoading.GetBatteryLevel();
        }

        public int AppListCount()
        {
            return this._appSideLoading.AppListCount;
        }

        public List<IAppInfo> GetAppInfo(uint loadType, string appId)
        {
            List<IAppInfo> appinfos = new List<IAppInfo>();
            try
            {
                // Returns an empty list when the count is 0 or the COM object returns null;
                // exceptions are traced and whatever was collected so far is returned.
                int appCount = AppListCount();

                if (AppListCount() > 0)
                {
                    DeviceDataServiceLib.IAppInfo daAppInfo = this._appSideLoading.GetAppInfo((uint)loadType, appId);
                    if (daAppInfo != null)
                    {
                        // loadType 0 lists every app: one COM record is moved through CurIndex 1
                        // to appCount and each position is copied into a new AppInfo, so a count
                        // of 3 sets 1, 2 and 3 and yields three entries. Any other loadType yields
                        // only the entry at index 1.
                        if (loadType == 0)
                        {
                            for (uint i = 0; i < appCount; i++)
                            {
                                // CurIndex is one-based while the loop counter starts at zero.
                                daAppInfo.CurIndex = (int)(i + 1);
                                // AppInfo copies the values at construction, so moving CurIndex
                                // afterwards does not change earlier entries.
                                AppInfo curValue = new AppInfo(daAppInfo);
                                appinfos.Add(curValue);
                            }
                        }
                        else
                        {
                            daAppInfo.CurIndex = 1;
                            AppInfo curValue = new AppInfo(daAppInfo);
                            appinfos.Add(curValue);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
            }
            return appinfos;
        }

        /// <summary>
        /// Asynchronous work goes through the callback overloads of Install and Uninstall instead.
        /// </summary>
        public IAsyncResult AsyncInstall(string appPath, JobCompletedInstall callback)
        {
            throw new NotSupportedException();
        }

        public IAsyncResult AsyncUninstall(string appName, JobCompleted callback)
        {
            throw new NotSupportedException();
        }

        public string GetIMEI()
        {
            string result = string.Empty;

            // Reads the IMEI from the connected device object, not the COM session, so it does not
            // depend on _appSideLoading; returns empty when there is no connection.
            if (_con != null)
            {
                result = (_con.Parent as IDevice).IMEI;
            }

            return result;
        }

        /// <summary>
        /// This getter and the similar ones below return an empty string instead of throwing when
        /// no COM session exists.
        /// </summary>
        public string GetOpenApiVersion() 
        {
            string result = string.Empty;

            if (_appSideLoading != null)
            {
                result = _appSideLoading.OpenApiVersion;
            }

            return result;
        }

        public string GetIMSI()
        {
            string result = string.Empty;

            if ( _appSideLoading != null )
            {
                result = _appSideLoading.IMSI;
            }

            return result;
        }

        /// <summary>
        /// Passes purchaseResponse to the COM session and returns its reply, or an empty string
        /// without a session.
        /// </summary>
        public string GetRIRequestData(string purchaseResponse)
        {
            string result = string.Empty;

            if (_appSideLoading != null)
            {
                result = _appSideLoading.GetRIRequestData(purchaseResponse);
            }

            return result;
        }

        public string GetPhoneNumber()
        {
            string result = string.Empty;

            if (_con != null)
            {
                result = _con.Parent.PhoneNumber;
            }

            return result;
        }

        #region IAStore Members

        public string GetODCVersion()
        {
            return string.Empty;
        }

        #endregion

        #region IAStore Members

        /// <summary>
        /// Swallows COM errors so the engine is still disposed; the constructor's catch also calls
        /// it to release a partial setup.
        /// </summary>
        public void DeInit()
        {
            if (_appSideLoading != null)
            {
                try
                {
                    _appSideLoading.Deinit();
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(_appSideLoading);
                }
                catch (Exception)
                {
                }
                _appSideLoading = null;
            }

            if (_dataService != null)
            {
                CoreDataEngineProvider.Dispose(_key);
                _dataService = null;
            }
        }

        #endregion

        public void TerminateWceloadProcess()
        {
            throw new NotSupportedException();
        }

        public bool IsWceloadProcessAlive()
        {
            throw new NotSupportedException();
        }

        public int GetCurrentProgress()
        {
            return 100;
        }

        #region IDisposable Members

        public void Dispose()
        {
        }

        #endregion

        public string GetCSC()
        {
            string result = string.Empty;

            if ( _appSideLoading != null )
            {
                result = _appSideLoading.CSC;
            }

            return result;
        }

        public string GetMNC()
        {
            string result = string.Empty;

            if ( _appSideLoading != null )
            {
                result = _appSideLoading.MNC;
            }

            return result;
        }

        /// <summary>
        /// Returns the first three characters of the IMSI, so 310260123456789 gives 310, or an
        /// empty string when the IMSI is null or empty.
        /// </summary>
        public string GetGALSAREN()
        {
            string strGALSAREN = GetIMSI();

            if ( strGALSAREN != null && strGALSAREN != "" )
            {
                string result = strGALSAREN.Substring(0, 3);
                return result;
            }

            return string.Empty;
        }

        public string GetRegistry(string path)
        {
            throw new NotSupportedException();
        }

        public bool SetRegistry(string path, string value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This method and GetAvailableAppCount return 0 when no COM session exists; otherwise the
        /// value comes from the COM out parameter.
        /// </summary>
        public long GetAppSize(string appId)
        {
            long pllAppSize = 0;
            if (_appSideLoading != null)
            {
                _appSideLoading.GetAppSize(appId, out pllAppSize);
            }
            return pllAppSize;
        }

        public uint GetAvailableAppCount(FileType filetype)
        {
            uint pAppCount = 0;
            if (_appSideLoading != null)
            {
                // The FileType enum is passed as its ushort value.
                _appSideLoading.GetAvailableAppCount((ushort)filetype, out pAppCount);
            }
            return pAppCount;
        }
    }
}
