/*
 * Wraps a device's app side-loading COM session and exposes install, uninstall, memory, battery,
 * app-list and identity queries. The constructor builds a data engine keyed per connection through
 * CoreDataEngineProvider and initializes it. It then takes the engine's AppSideLoading object and
 * calls Init with the device IMEI. Most methods delegate straight to that object, so they need a
 * successful construction. AsyncInstall and AsyncUninstall run the synchronous calls through
 * delegate BeginInvoke and post their results to the caller's dispatcher. DeInit or Dispose ends
 * the session, releases the COM object and disposes the engine by key.
 */
using System;
using System.Collections.Generic;
using System.Windows.Threading;

using Kies.Interface.Device;
using Kies.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;

using System.Runtime.Remoting.Messaging;
using Kies.Common.Util;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public class AStore : IAStore, IDisposable
    {
        /// <summary>
        /// COM object taken from the data engine; every device call delegates to it, and DeInit or
        /// Dispose releases it with ReleaseComObject and sets it to null.
        /// </summary>
        private DeviceDataServiceLib.IAppSideLoading _appSideLoading;
        /// <summary>
        /// Engine registered with CoreDataEngineProvider under _key; it is disposed through the
        /// provider by key, not directly.
        /// </summary>
        private CoreDataEngine _dataService;

        private void Log(string msg, Kies.Interface.Util.LOG_LEVEL level)
        {
            OBRARENLogger.Log(string.Format("[AStore] {0}", msg), level);
        }
        /// <summary>
        /// Stays empty if construction fails before the key is made; DeInit only uses it once
        /// _dataService is set.
        /// </summary>
        string _key = "";
        public AStore(IDeviceConnection connection)
        {
            try
            {
                if (_dataService == null)
                {
                    _key = DeviceDataProvider.MakeKeyForDictionary("ASTORE", connection, DeviceDataServiceLib.tagDATASTORE.CELDATA_TYPE_ASTORE);
                    _dataService = CoreDataEngineProvider.CreateCoreDataEngine(_key);
                    // On a failed initialization the registration is removed before throwing; the
                    // catch below then also calls DeInit, which disposes the same key because
                    // _dataService is already set.
                    if (!_dataService.IsInitDataEngine("ASTORE", (uint)connection.DeviceConnectionID, DeviceDataServiceLib.tagDATASTORE.CELDATA_TYPE_ASTORE, 0, connection.Parent))
                    {
                        CoreDataEngineProvider.RemoveValue(_key);
                        throw new Exception("Fail to initialize AStore dataengine.");
                    }

                    _appSideLoading = _dataService.AppSideLoading;
                    UInt32 flag = 0;
                    // The IMEI comes from connection.Parent; if Parent is not an IDevice the cast
                    // yields null and the IMEI read throws into the catch.
                    string packetsrc = (connection.Parent as IDevice).IMEI;
                    _appSideLoading.Init(flag, packetsrc);
                }
            }
            catch (Exception e)
            {
                // DeInit releases whatever was acquired before the failure; the exception is then
                // logged and wrapped, so the caller never receives a half-built instance.
                this.DeInit();
                Log(e.Message + e.StackTrace, Kies.Interface.Util.LOG_LEVEL.WRN);
                throw new Exception("Fail to Init AStore", e);
            }
        }

        delegate int InstallCaller(String appPath);
        delegate bool UninstallCaller(String appName);
        
        public int Install(string appPath)
        {
            int result = this._appSideLoading.Install(appPath, "", "", "", "", "");
            return result;
        }
        public bool Uninstall(string appName)
        {
            return this._appSideLoading.Uninstall(appName);
        }
        public void GetMemorySize(out long pllAvailblesize, out long pllTotalsize)
        {
            this._appSideLoading.GetMemorySize(out pllAvailblesize, out pllTotalsize);
        }
        public int GetBatteryLevel()
        {
            return this._appSideLoading.GetBatteryLevel();
        }

        public int AppListCount()
        {
            return this._appSideLoading.AppListCount;
        }
        /// <summary>
        /// Returns a one-element list wrapping the single record that the COM object returns for
        /// loadType and appId.
        /// </summary>
        public List<IAppInfo> GetAppInfo(uint loadType, string appId)
        {
            List<IAppInfo> appinfos = new List<IAppInfo>();
            DeviceDataServiceLib.IAppInfo daAppInfo = this._appSideLoading.GetAppInfo((uint)loadType, appId);
            appinfos.Add(new AppInfo(daAppInfo));
            return appinfos;
        }

        public IAsyncResult AsyncInstall(string appPath, JobCompletedInstall callback)
        {
            // Captured on the calling thread so the callback can be marshalled back to it;
            // Completed runs on a thread-pool thread after Install finishes.
            Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
            AsyncCallback Completed = delegate(IAsyncResult ar)
            {
                // The IAsyncResult from a delegate BeginInvoke is a remoting AsyncResult, which
                // exposes the original delegate needed for EndInvoke.
                AsyncResult result = (System.Runtime.Remoting.Messaging.AsyncResult)ar;
                InstallCaller caller = (InstallCaller)result.AsyncDelegate;

                // EndInvoke rethrows any exception from Install here on the pool thread; it is
                // logged and the callback is then never raised.
                int rv;
                try
                {
                    rv = caller.EndInvoke(ar);
                }
                catch (Exception e)
                {
                    Log(e.Message + e.StackTrace, Kies.Interface.Util.LOG_LEVEL.WRN);
                    return;
                }
                // Invoke is synchronous, so the pool thread waits until callback has run on the
                // dispatcher thread.
                dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate() { callback(this, rv); }));
            };

            InstallCaller call = new InstallCaller(Install);
            // Install runs on a thread-pool thread; the returned IAsyncResult lets the caller
            // wait, but the result itself reaches the caller only through callback.
            IAsyncResult r = call.BeginInvoke(appPath, Completed, null);
            return r;
        }

        public IAsyncResult AsyncUninstall(string appName, JobCompleted callback)
        {
            Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
            // Same pattern as AsyncInstall: Uninstall runs on the pool, a failure is logged and
            // skips the callback, and a result is posted to the captured dispatcher.
            AsyncCallback Completed = delegate(IAsyncResult ar)
            {
                AsyncResult result = (System.Runtime.Remoting.Messaging.AsyncResult)ar;
                UninstallCaller caller = (UninstallCaller)result.AsyncDelegate;

                bool isSucceeded;
                try
                {
                    isSucceeded = caller.EndInvoke(ar);
                }
                catch (Exception e)
                {
                    Log(e.Message + e.StackTrace, Kies.Interface.Util.LOG_LEVEL.WRN);
                    return;
                }

                dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate() { callback(this, isSucceeded); }));
            };

            UninstallCaller call = new UninstallCaller(Uninstall);
            IAsyncResult r = call.BeginInvoke(appName, Completed, null);
            return r;
        }

        public string GetIMEI()
        {
            return _appSideLoading.IMEI;
        }

        public string GetIMSI()
        {
            return _appSideLoading.IMSI;
        }

        public string GetODCVersion()
        {
            return _appSideLoading.ODCVersion;
        }

        #region IAStore Members


        /// <summary>
        /// Errors from Deinit or ReleaseComObject are swallowed so the engine is still disposed;
        /// both fields are nulled, so a second call does nothing.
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
            _appSideLoading.TerminateWceloadProcess();
        }

        public bool IsWceloadProcessAlive()
        {
            return _appSideLoading.IsWceloadProcessAlive();
        }
        public int GetCurrentProgress()
        {
            return _appSideLoading.GetCurrentProgress();
        }

        #region IDisposable Members

        /// <summary>
        /// Same release order as DeInit, but exceptions from Deinit or ReleaseComObject propagate
        /// and leave the remaining cleanup undone.
        /// </summary>
        public void Dispose()
        {
            if (_appSideLoading != null)
            {
                _appSideLoading.Deinit();
                System.Runtime.InteropServices.Marshal.ReleaseComObject(_appSideLoading);
                _appSideLoading = null;
            }

            if (_dataService != null)
            {
                CoreDataEngineProvider.Dispose(_key);
                _dataService = null;
            }
        }

        #endregion
    }
}
