/*
 * Wraps a device-side app sideloading component so callers can install and uninstall apps, list
 * installed apps and read device facts such as IMEI, battery level and memory size. The
 * constructor builds a data engine registered under a key made from the connection, initializes it
 * and takes its sideloading object; every other member forwards to that object, so none may be
 * called after a failed construction or after DeInit or Dispose. AsyncInstall and AsyncUninstall
 * run the blocking calls on a worker thread and hand the result back on the dispatcher of the
 * thread that started them. DeInit and Dispose release the same two resources in the same order.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using CalleVex.Common.Interfaces.DeviceDataService;
using DeviceDataServiceLib;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using AppInfo = CalleVex.Services.DeviceDataServiceImpl.AppInfo;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    /// <summary>
    /// Owns one engine entry in CoreDataEngineProvider, identified by _key, and one COM sideloading
    /// object taken from that engine.
    /// </summary>
    internal class AStore : IAStore, IDisposable
    {
        private IAppSideLoading _appSideLoading;
        private CoreDataEngine _dataService;

        public AStore(IDeviceConnection connection)
        {
            try
            {
                // The key is computed before the engine is created so that the failure paths below
                // can remove or dispose the right registry entry.
                if (_dataService == null)
                {
                    _key = DeviceDataProvider.MakeKeyForDictionary("ASTORE", connection, tagDATASTORE.DATASTORE_ASTORE);
                    _dataService = CoreDataEngineProvider.CreateCoreDataEngine(_key);

                    if (!_dataService.IsInitDataEngine("ASTORE", connection, tagDATASTORE.DATASTORE_ASTORE, 0))
                    {
                        // Removes the just-registered entry so a failed init leaves nothing behind
                        // under this key, then throws into the catch below.
                        CoreDataEngineProvider.RemoveValue(_key);
                        throw new Exception("Fail to initialize AStore dataengine.");
                    }
                    _appSideLoading = _dataService.AppSideLoading;
                    UInt32 hSession = 0;

                    string strIMEI = connection.Parent.IMEI;
                    // Session handle 0 is passed together with the IMEI of the connection's parent
                    // device.
                    _appSideLoading.Init(hSession, strIMEI);
                }
            }
            catch (Exception ex)
            {
                // Releases whatever was created before the failure; fields still null are skipped,
                // so this is safe at any point of the sequence above.
                DeInit();

                Log(ex.Message + ex.StackTrace, LOG_LEVEL.ERROR);
                throw new Exception("Fail to Init AStore", ex);
            }
        }

        #region IAStore Members

        public int Install(string appPath)
        {
            // Only the path is supplied; the five remaining arguments are passed as empty strings.
            int result = _appSideLoading.Install(appPath, "", "", "", "", "");
            return result;
        }

        public bool Uninstall(string appName)
        {
          return _appSideLoading.Uninstall(appName);
        }

        public void GetMemorySize(out long available, out long total)
        {
          _appSideLoading.GetMemorySize(out available, out total);
        }

        public int GetBatteryLevel()
        {
          return _appSideLoading.GetBatteryLevel();
        }

        public int AppListCount()
        {
            return _appSideLoading.AppListCount;
        }

        public CalleVex.Common.Interfaces.DeviceDataService.IAppInfo GetAppInfo(int index)
        {
            var devDataLibAppInfo = _appSideLoading.GetAppInfo(index);
            return new AppInfo(devDataLibAppInfo);
        }

        #region Same with thread
        private delegate int InstallCaller(string appPath);
        private delegate bool UninstallCaller(string appName);

        public IAsyncResult AsyncInstall(string appPath, JobCompletedInstall callback)
        {
          // Captured on the calling thread, before the worker starts, so the completion callback
          // can later be marshaled back to that thread.
          var dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;

          AsyncCallback cb = delegate(IAsyncResult ar)
          {
            var asyncResult = (System.Runtime.Remoting.Messaging.AsyncResult)ar;
            // Recovers the delegate that BeginInvoke was called on, which is needed to call
            // EndInvoke and read the return value.
            var caller = (AStore.InstallCaller)asyncResult.AsyncDelegate;
            int rv;
            try
            {
              rv = caller.EndInvoke(ar);
            }
            catch (Exception ex)
            {
              // When Install throws on the worker, the error is only logged and the callback is
              // never called.
              Log(ex.Message + ex.StackTrace, LOG_LEVEL.WARN);
              return;
            }

            Action operation = delegate()
            {
              callback(this, rv);
            };
            // Invoke blocks the worker until the callback has run on the captured dispatcher
            // thread.
            dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, operation);
          };

          // BeginInvoke runs Install on a thread-pool thread; cb runs on that thread once Install
          // returns.
          return new InstallCaller(this.Install).BeginInvoke(appPath, cb, null);
        }

        public IAsyncResult AsyncUninstall(string appName, JobCompleted callback)
        {
          var dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;

          AsyncCallback cb = delegate(IAsyncResult ar)
          {
            var asyncResult = (System.Runtime.Remoting.Messaging.AsyncResult)ar;
            var caller = (AStore.UninstallCaller)asyncResult.AsyncDelegate;
            bool isSucceeded;
            try
            {
              isSucceeded = caller.EndInvoke(ar);
            }
            catch (Exception ex)
            {
              // A failed uninstall is logged and the callback is skipped, just as in AsyncInstall.
              Log(ex.Message + ex.StackTrace, LOG_LEVEL.WARN);
              return;
            }

            Action operation = delegate()
            {
              callback(this, isSucceeded);
            };
            dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, operation);
          };

          return new UninstallCaller(this.Uninstall).BeginInvoke(appName, cb, null);
        }
        #endregion

        #region Information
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
        #endregion

        /// <summary>
        /// Unlike Dispose, errors from Deinit or from releasing the COM object are swallowed, so
        /// the engine entry is still disposed; both fields are nulled, so a second call does
        /// nothing.
        /// </summary>
        public void DeInit()
        {
          if (_appSideLoading != null)
          {
            try
            {
              _appSideLoading.Deinit();
              Marshal.ReleaseComObject(_appSideLoading);
            }
            catch (System.Exception)
            { }
            _appSideLoading = null;
          }
          if (_dataService != null)
          {
            // The engine is released through the provider by key rather than through the instance.
            CoreDataEngineProvider.Dispose(_key);
            _dataService = null;
          }
        }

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
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Same teardown as DeInit, except that an exception from Deinit or ReleaseComObject
        /// propagates and leaves both fields as they were.
        /// </summary>
        public void Dispose()
        {
          if (_appSideLoading != null)
          {
            _appSideLoading.Deinit();
            Marshal.ReleaseComObject(_appSideLoading);
            _appSideLoading = null;
          }
          if (_dataService != null)
          {
            CoreDataEngineProvider.Dispose(_key);
            _dataService = null;
          }
        }
        #endregion

        #region Field
        /// <summary>
        /// Empty until the constructor builds the key; it is never reassigned afterwards.
        /// </summary>
        string _key = "";
        #endregion

        #region Debug Msg
        private void Log(string msg, LOG_LEVEL level)
        {
            OBRARENLogger.Log(string.Format("[AStore] {0}", msg), level);
        }
        #endregion
    }
}
