/*
 * Wraps a COM data engine in a hidden WPF window so that engine notifications, which arrive as
 * Win32 messages, reach managed code as routed events and CLR events. CoreDataEngineProvider
 * shares one CoreDataEngine per caller key and counts references, so the engine is disposed only
 * when the last holder releases it. After construction, a caller must run IsInitDataEngine, which
 * opens the engine and registers the window handle with a message id. Do, the sync-status calls,
 * the queries and the voice memo calls depend on that step having succeeded. The window hook turns
 * each known message into one popped notification, wrapped in DataServiceMessageArgs and raised as
 * the matching routed event, or it fires the sync event.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using DeviceDataServiceLib;
using Microsoft.Win32;
using CalleVex.Common;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using MessageBox = System.Windows.MessageBox;

#endregion

namespace CalleVex.Services.DeviceDataServiceImpl
{
    /// <summary>
    /// Static, process-wide cache of engines keyed by a caller-chosen string. Both dictionaries
    /// must stay in step: every engine in the key map has an entry in the count map.
    /// </summary>
    public class CoreDataEngineProvider
    {
        /// <summary>
        /// Key to engine; a key that is not present yet gets a brand-new engine on its first
        /// CreateCoreDataEngine call.
        /// </summary>
        private static Dictionary<string, CoreDataEngine> _coreDataEngineDictionary =
            new Dictionary<string, CoreDataEngine>();

        /// <summary>
        /// Number of outstanding CreateCoreDataEngine calls per engine, less the releases made
        /// through Dispose and RemoveValue.
        /// </summary>
        private static Dictionary<CoreDataEngine, int> _coreDataEngineReferenceCount =
            new Dictionary<CoreDataEngine, int>();


        private static void Log(string strMsg)
        {
            OBRARENLogger.Log("[CoreDataEngineProvider] " + strMsg);
        }

        /// <summary>
        /// Returns the cached engine and adds one to its count, or builds a new one with count 1.
        /// For example, two calls with "A" return the same instance and leave its count at 2.
        /// </summary>
        public static CoreDataEngine CreateCoreDataEngine(string key)
        {
            if (_coreDataEngineDictionary.ContainsKey(key))
            {
                Log("CreateCoreDataEngine  - return key : " + key);
                _coreDataEngineReferenceCount[_coreDataEngineDictionary[key]] =
                    _coreDataEngineReferenceCount[_coreDataEngineDictionary[key]] + 1;
                return _coreDataEngineDictionary[key];
            }
            // Constructing the engine creates and hides a window, so this must run on a thread
            // that can own WPF windows.
            Log("CreateCoreDataEngine  - Create key" + key);
            var coreDataEngine = new CoreDataEngine();

            _coreDataEngineDictionary.Add(key, coreDataEngine);
            _coreDataEngineReferenceCount.Add(coreDataEngine, 1);
            return coreDataEngine;
        }

        /// <summary>
        /// Takes one off the count, then drops both the count entry and the key at once, whatever
        /// count remains, without disposing the engine; a later CreateCoreDataEngine with the same
        /// key builds a fresh engine. Unknown keys are ignored.
        /// </summary>
        public static void RemoveValue(string key)
        {
            Log("RemoveValue - key : " + key);
            if (_coreDataEngineDictionary.ContainsKey(key))
            {
                _coreDataEngineReferenceCount[_coreDataEngineDictionary[key]] =
                    _coreDataEngineReferenceCount[_coreDataEngineDictionary[key]] - 1;
                if (_coreDataEngineReferenceCount.ContainsKey(_coreDataEngineDictionary[key]))
                {
                    _coreDataEngineReferenceCount.Remove(_coreDataEngineDictionary[key]);
                }
                _coreDataEngineDictionary.Remove(key);
            }
        }

        /// <summary>
        /// Releases one reference and tears the engine down only when the count reaches zero.
        /// Starting from count 2, the first call leaves 1 and keeps everything; the second reaches
        /// 0, disposes the engine and removes both map entries. Unknown keys are ignored.
        /// </summary>
        public static void Dispose(string key)
        {
            if (_coreDataEngineDictionary.ContainsKey(key))
            {
                // The decrement is stored back and tested in the same expression, so the count map
                // already holds the new value when the test runs.
                if ((_coreDataEngineReferenceCount[_coreDataEngineDictionary[key]] =
                     _coreDataEngineReferenceCount[_coreDataEngineDictionary[key]] - 1) == 0)
                {
                    _coreDataEngineDictionary[key].Dispose();
                    if (_coreDataEngineReferenceCount.ContainsKey(_coreDataEngineDictionary[key]))
                    {
                        _coreDataEngineReferenceCount.Remove(_coreDataEngineDictionary[key]);
                    }
                    _coreDataEngineDictionary.Remove(key);
                    Log("Dispose key : " + key);
                }
            }
        }

        public static bool IsContain(string key)
        {
            Log("IsContain - key : " + key);
            return _coreDataEngineDictionary.ContainsKey(key);
        }

    }

    /// <summary>
    /// A zero-size, off-screen window whose native handle serves as the target for engine callback
    /// messages. Notifications are re-raised on this element as bubbling routed events.
    /// </summary>
    public class CoreDataEngine : Window, IDisposable
    {
        public struct SYNC_REPORT
        {
            public string name;
            public uint add;
            public uint remove;
            public uint update;
            public uint connected;
            public uint deviceID;
            public uint targetID;

            public SYNC_REPORT(string name, uint add, uint remove, uint update, uint connected, uint deviceID,
                               uint targetID)
            {
                this.add = add;
                this.remove = remove;
                this.name = name;
                this.update = update;
                this.connected = connected;
                this.deviceID = deviceID;
                this.targetID = targetID;
            }
        }

        /// <summary>
        /// Null until IsInitDataEngine succeeds; the IDataGate and IFileHandler interfaces are
        /// obtained by casting this same COM object.
        /// </summary>
        private IDataEngine _dataEngine;
        public HwndSource HWNDSource
        {
            get { return _hwndSource; }
        }
        /// <summary>
        /// If the engine is not open, or does not implement IDataGate, the resulting exception is
        /// caught and logged, and the method returns null. Callers therefore have to handle a null
        /// table.
        /// </summary>
        public IMemDataTable QueryMemDBTable(tagDATASTORE dataStore, tagDATATYPE dataType)
        {
            try
            {
                var dataGate = _dataEngine as IDataGate;
                return dataGate.QueryDataTable(dataStore,dataType);
            }
            catch (Exception e)
            {
                Log(e.ToString());
            }
            return null;
        }

        /// <summary>
        /// Returns null before initialization rather than throwing.
        /// </summary>
        public IAppSideLoading AppSideLoading
        {
            get
            {
                if (_dataEngine == null)
                    return null;

                return _dataEngine.AppSideLoading;
            }
        }
        private HwndSource _hwndSource;

        /// <summary>
        /// Synchronized accessors on an instance member lock the instance, so subscribing from
        /// another thread does not race with other subscriptions. The hook invokes the handlers
        /// when a UM_SYNC_CALLBACK message arrives.
        /// </summary>
        public event EventHandler SyncNextEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_Sync += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_Sync -= value; }
        }
        /// <summary>
        /// Each routed event is registered once per type with bubble routing. The hook raises it on
        /// this window through RaiseEvent with a DataServiceMessageArgs payload, and handlers
        /// attach per instance through the CLR event wrapper.
        /// </summary>
        public static readonly RoutedEvent LoadingCallBackEvent = EventManager.RegisterRoutedEvent("LoadingCallBack",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler),
            typeof(CoreDataEngine));

        public event RoutedEventHandler LoadingCallBack
        {
            add
            {
                AddHandler(LoadingCallBackEvent, value);
            }
            remove
            {
                RemoveHandler(LoadingCallBackEvent, value);
            }
        }
        public static readonly RoutedEvent FileCallBackEvent = EventManager.RegisterRoutedEvent("FileCallBack",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler),
            typeof(CoreDataEngine));

        public event RoutedEventHandler FileCallBack
        {
            add
            {
                AddHandler(FileCallBackEvent, value);
            }
            remove
            {
                RemoveHandler(FileCallBackEvent, value);
            }
        }
      
        /// <summary>
        /// Raised for NPS_COMNCTRL_CHANGE_STATE messages through the separate privacy-lock pop,
        /// which reports failure with store and type set to -1.
        /// </summary>
        public static readonly RoutedEvent PrivacyLockCallBackEvent = EventManager.RegisterRoutedEvent("PrivacyLockCallBack",
    RoutingStrategy.Bubble, typeof(RoutedEventHandler),
    typeof(CoreDataEngine));

        public event RoutedEventHandler PrivacyLockCallBack
        {
            add
            {
                AddHandler(PrivacyLockCallBackEvent, value);
            }
            remove
            {
                RemoveHandler(PrivacyLockCallBackEvent, value);
            }
        }



        public static readonly RoutedEvent ChangeLogCallBackEvent = EventManager.RegisterRoutedEvent("ChangeLogCallBack",
RoutingStrategy.Bubble, typeof(RoutedEventHandler),
typeof(CoreDataEngine));

        public event RoutedEventHandler ChangeLogCallBack
        {
            add
            {
                AddHandler(ChangeLogCallBackEvent, value);
            }
            remove
            {
                RemoveHandler(ChangeLogCallBackEvent, value);
            }
        }
       

        /// <summary>
        /// Handlers stored here run only through syncHandler_EndSync.
        /// </summary>
        public event EventHandler EndSync
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_ESync += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_ESync -= value; }

        }

        /// <summary>
        /// Starts as null, so raising it with no subscribers throws inside syncHandler_EndSync,
        /// where the exception is only logged.
        /// </summary>
        private EventHandler m_ESync;
        /// <summary>
        /// Prefixed to every log line; it reads "None" until IsInitDataEngine stores the caller's
        /// name.
        /// </summary>
        private string _applicationsName = "None";
        /// <summary>
        /// Starts as an empty handler, which lets the hook invoke m_Sync directly without a null
        /// check.
        /// </summary>
        private EventHandler m_Sync = (e, s) => { };

        public CoreDataEngine()
        {
            Log("");
            
            Title = "CORE_DENG_EVENT_WATCHER";
            Left = -10000;
            Top = -10000;
            Width = 0;
            Height = 0;
            ShowInTaskbar = false;
            // Show followed by Hide forces WPF to create the native window handle; without it
            // PresentationSource.FromVisual would have no HwndSource to return. The off-screen
            // position, zero size and ShowInTaskbar=false keep the window invisible to the user.
            Show();
            Hide();

            try
            {
                // If this fails, _hwndSource stays null. The later handle registration in
                // IsInitDataEngine then throws and returns false, and Dispose would also fail.
                _hwndSource = PresentationSource.FromVisual(this) as HwndSource;
                _hwndSource.AddHook(WIN32DENGMessageHookProc);
            }
            catch (Exception e)
            {
                Log(e.Message + e.StackTrace);
            }
        }

        /// <summary>
        /// For each direct child of the data store's profile item, writes a string value "TRUE",
        /// named after the child, under a per-device registry key. This happens when the child's
        /// accessibility attribute contains "all" and its property value contains "true". Other
        /// children leave any existing value untouched.
        /// </summary>
        private void CheckAccessibility(string datastore, IDeviceProfile profile, int deviceID)
        {
            // The device id is formatted as a decimal number, giving one subkey per device and
            // data store.
            string parent = string.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}\{1}", deviceID,
                                              datastore);

            IProfileItem item = profile.GetProfileItem(datastore);
            if (item == null)
            {
                return;
            }

            for (IProfileItem cur = item.FirstChild; cur != null; cur = cur.NextSibling)
            {
                string key = string.Format("{0}/{1}", datastore, cur.name);
                string accessibility = profile.GetAttributeValue(key, "accessibility");

                // Both tests are case-insensitive substring checks done through ToLower, so an
                // attribute such as "All" qualifies.
                if (!string.IsNullOrEmpty(accessibility) && accessibility.ToLower().Contains("all"))
                {
                    string value = profile.GetPropertyValue(key);
                    if (!string.IsNullOrEmpty(value) && value.ToLower().Contains("true"))
                    {
                        Registry.SetValue(parent, cur.name, "TRUE", RegistryValueKind.String);
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the registry accessibility flags for calendar, phonebook, memo or message
        /// stores, then opens the COM engine for this process and device and wires its
        /// notifications to this window. Returns false on any failure.
        /// </summary>
        public bool IsInitDataEngine(string applicationsName, IDeviceConnection deviceConnection,
                                     tagDATASTORE dataStoreID, uint message)
        {
            uint deviceID = (uint)deviceConnection.DeviceConnectionID;

            ProfileAccessor accessor = new ProfileAccessor(deviceConnection);
            IDeviceProfile profile = null;
            // Only these four data stores get the accessibility pass; any other store goes
            // straight to opening the engine. This part runs outside the try block, so an
            // exception here reaches the caller instead of returning false.
            if (dataStoreID == tagDATASTORE.NPSD_DATASTORE_CALENDAR)
            {
                profile = accessor.GetDeviceProfile("Calendar");
                CheckAccessibility("Calendar", profile, deviceConnection.DeviceConnectionID);
            }
            else if (dataStoreID == tagDATASTORE.NPSD_DATASTORE_PHONEBOOK)
            {
                profile = accessor.GetDeviceProfile("Phonebook");
                CheckAccessibility("Phonebook", profile, deviceConnection.DeviceConnectionID);
            }
            else if (dataStoreID == tagDATASTORE.NPSD_DATASTORE_MEMO)
            {
                profile = accessor.GetDeviceProfile("Memo");
                CheckAccessibility("Memo", profile, deviceConnection.DeviceConnectionID);
            }
            else if (dataStoreID == tagDATASTORE.NPSD_DATASTORE_MESSAGEALL)
            {
                profile = accessor.GetDeviceProfile("Message");
                CheckAccessibility("Message", profile, deviceConnection.DeviceConnectionID);
            }


            _applicationsName = applicationsName;
            Log("IsInitDataEngine - Enter IsInitDataEngine");
            var dataEngineRoom = new DataEngineRoomClass();
            try
            {
                // A repeated call returns true without reopening the engine. The registry pass
                // above has still run again, and the application name has already been replaced.
                if (_dataEngine != null) return true;

                Log(string.Format("IsInitDataEngine - Try to init DataEngine : {0}_{1}_{2}",
                    applicationsName, (uint)Process.GetCurrentProcess().Id, deviceID, dataStoreID));
                // The engine is keyed by application name, current process id, device connection
                // id and data store.
                _dataEngine = ((IDataEngineRoom)dataEngineRoom).OpenEngine(applicationsName,
                                                        (uint)Process.GetCurrentProcess().Id,
                                                        deviceID,
                                                        dataStoreID); 

                if (_dataEngine == null)
                {
                    Log("IsInitDataEngine - fail to init DataEngine");
                    return false;
                }
                _dataEngine.SetNotificationBufferSize(10000);
                // Casting -1 sets every bit of the mask, which subscribes to every notification
                // kind the engine offers.
                _dataEngine.SetNotificationMask(unchecked((tagNPSDENG_NOTI_MASK)(-1)));
                // The window handle is narrowed to 32 bits through int. The engine will post the
                // given message id to this window, where WIN32DENGMessageHookProc picks it up.
                _dataEngine.RegisterCallbackWindow((uint)(int)_hwndSource.Handle, message, 0, 0);
                return true;
            }
            catch (Exception e)
            {
                Log(e.Message + e.StackTrace);
                return false;
            }
        }


        /// <summary>
        /// Does nothing before initialization. Engine errors are logged and not thrown;
        /// SetSyncStatusEnd is the matching call that marks the end.
        /// </summary>
        public void SetSyncStatusStart(tagDATASTORE dataType)
        {
            Log(dataType.ToString());

            if (_dataEngine == null) return;

            try
            {
                _dataEngine.SetSyncStatus(dataType, tagSYNCSTATUS.NPSD_SYNCSTATUS_START);
            }
            catch (Exception e)
            {
                Log("SetSyncStatusStart - " + e.ToString(), LOG_LEVEL.ERROR);
            }
        }


        public void SetSyncStatusEnd(tagDATASTORE dataType)
        {
            Log(dataType.ToString());
            if (_dataEngine == null) return;

            try
            {
                _dataEngine.SetSyncStatus(dataType, tagSYNCSTATUS.NPSD_SYNCSTATUS_END);
            }
            catch (Exception e)
            {
                Log("SetSyncStatusEnd - " + e.ToString(), LOG_LEVEL.ERROR);
            }
        }

        /// <summary>
        /// Copies the request field by field into a new tagACTION and submits it to the engine.
        /// Returns the engine's action id, or 0 on any failure, including an engine that is not
        /// open. A non-zero id can be passed to IsCancelAction.
        /// </summary>
        public ulong Do(tagACTION act)
        {
            //Do 명령으로 Request할 핸들러
            uint id = 0;
            try
            {
                tagACTION actionCQ;
                actionCQ.dataStore = act.dataStore;
                actionCQ.dataType = act.dataType;
                actionCQ.luid = act.luid;
                actionCQ.actionFlag = act.actionFlag;
                actionCQ.@params = act.@params;

                id = _dataEngine.Do(actionCQ);

                Log(string.Format("Do - {0}(itemId:{1}, id:{2})", act.actionFlag.ToString(),
                                                           act.luid, id));
                // Because id is a uint, this test only catches 0. The throw sends that case into
                // the catch block, which logs it and returns 0.
                if (id <= 0)
                {
                    throw new Exception("명령이 정상적으로 실행 되지 않았습니다.");
                }
            }
            catch (Exception e)
            {
                Log(e.StackTrace);
                return 0;
            }

            // Widens the 32-bit id to ulong by converting it through its decimal string.
            return ulong.Parse(id.ToString());
        }


        /// <summary>
        /// uint.Parse throws OverflowException for ids above uint.MaxValue. That exception, like
        /// any error from CancelAction, yields false.
        /// </summary>
        public bool IsCancelAction(ulong actionID)
        {
            Log(actionID.ToString());
            try
            {
                _dataEngine.CancelAction(uint.Parse(actionID.ToString()));
                return true;
            }
            catch (Exception e)
            {
                Log(e.StackTrace, LOG_LEVEL.ERROR);
                return false;
            }
        }

        /// <summary>
        /// The voice memo calls run outside any try block, so exceptions from an engine that is not
        /// open or lacks IFileHandler reach the caller. An engine return of -1 means failure, and
        /// any other value counts as success.
        /// </summary>
        public bool CopyVoiceMemo(string targetPath, string sourcePath)
        {
            Log(string.Format("{0}->{1}", sourcePath, targetPath));
            var fileHandler = _dataEngine as IFileHandler;
            var ret = fileHandler.CopyFileForVoiceMemo(sourcePath, targetPath);
            if (ret == -1)
            {
                return false;
            }
            return true;
        }

        public bool DeleteVoiceMemo(string targetPath)
        {
            Log(targetPath);
            var fileHandler = _dataEngine as IFileHandler;
            var ret = fileHandler.DeleteFileForVoiceMemo(targetPath);
            if (ret == -1)
            {
                return false;
            }
            return true;
        }

        public bool IsExistVoiceMemo(string targetPath)
        {
            var fileHandler = _dataEngine as IFileHandler;
            var ret = fileHandler.ExistFileForVoiceMemo(targetPath);
            if (ret == -1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the engine's raw result unchanged, so a failure code is not turned into zero.
        /// </summary>
        public int GetVoiceMemoCount(string targetPath)
        {
            var fileHandler = _dataEngine as IFileHandler;
            var ret = fileHandler.NumberOfFileForVoiceMemo(targetPath);
            return ret;
        }


        #region EventHandler

        /// <summary>
        /// Runs on the window's thread for every message it receives. Each recognised engine
        /// message pops exactly one notification. The hook always returns IntPtr.Zero and leaves
        /// handled false, so default processing continues. Exceptions are swallowed, which keeps a
        /// faulty handler from breaking the message loop.
        /// </summary>
        private IntPtr WIN32DENGMessageHookProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam,
                                                ref bool handled)
        {
            try
            {
                if (msg == (int)WIN32Message.NPS_MAINLIST_LOADING)
                {
                    Log("WIN32DENGMessageHookProc - NPS_MAINLIST_LOADING");
                    PopNotificaiton(LoadingCallBackEvent);
                }
                else if (msg == (int)WIN32Message.NPS_FILE_CALLBACK)
                {
                    Log("NPS_FILE_CALLBACK");

                    PopNotificaiton(FileCallBackEvent);
                }
                else if (msg == (int)WIN32Message.NPS_COMNCTRL_CHANGE_STATE)
                {
                    Log("NPS_COMNCTRL_CHANGE_STATE");
                    PopNotificaitonForPrivacyLock(PrivacyLockCallBackEvent);
                }
                else if (msg == (int)WIN32Message.NPS_CHANGELOG)
                {
                    Log("NPS_CHANGELOG");
                    PopNotificaiton(ChangeLogCallBackEvent);
                }
                else if (msg == (int)WIN32Message.UM_SYNC_CALLBACK)
                {
                    Log("UM_SYNC_CALLBACK");
                    // The sender passed is the delegate itself, not this engine.
                    m_Sync(m_Sync, new EventArgs());
                }
            }
            catch (Exception ) {}
            return IntPtr.Zero;
        }
        /// <summary>
        /// Pulls one notification from the engine and always raises routedEvent with it, on success
        /// and on failure alike. Handlers must check the reason in the args to tell the outcome.
        /// </summary>
        private void PopNotificaiton(RoutedEvent routedEvent)
        {
            if (routedEvent == null)
            {
                return;
            }

            tagACTION_RESPONSE e = new tagACTION_RESPONSE();
            int dataStore = 0;
            int dataType = 0;

            bool isSuccessed = true; 
            // Gives the response a non-null params object before it is passed by ref to the COM
            // call.
            e.@params = new object();

            var reason = SerivceErrorReason.NORMAL;
            int re = 0;
            try
            {
                // A return of 0 means nothing usable was popped. It is reported with reason
                // NORMAL; a non-zero return gives NO_ERROR.
                re = _dataEngine.PopNotification2(ref dataStore, ref dataType, ref e);
                if (re == 0)
                {
                    isSuccessed = false;
                    Log("PopNotificaiton - (re == 0) error returned.", LOG_LEVEL.DEBUG);
                    reason = SerivceErrorReason.NORMAL;
                }
                else
                {
                    reason = SerivceErrorReason.NO_ERROR;
                }
            }
            catch (COMException comException)
            {
                string errorMessage;
                // Maps known HRESULTs to a log message and a reason. For example, 0x80040004 gives
                // "Not found" and NotFound; any code not listed gives COM_EXCEPTION.
                switch ((uint)comException.ErrorCode)
                {
                    case 0x80040001:
                        errorMessage = "Loading failed";
                        reason = SerivceErrorReason.FAILED;
                        break;
                    case 0x80040003:
                    case 0x80042EE4:
                        errorMessage = "Cannot access";
                        reason = SerivceErrorReason.FAILED;
                        break;
                    case 0x80040004:
                        errorMessage = "Not found";
                        reason = SerivceErrorReason.NotFound;
                        break;
                    case 0x80040005:
                        errorMessage = "Already exist";
                        reason = SerivceErrorReason.ALREADY_EXIST;
                        break;
                    case 0x80040006:
                        errorMessage = "Memory full";
                        reason = SerivceErrorReason.DEVICE_FULL;
                        break;
                    case 0x80040007:
                    case 0x08004EE9:
                        errorMessage = "Invalid contents";
                        reason = SerivceErrorReason.ALREADY_EXIST;
                        break;
                    case 0x8004000F:
                        errorMessage = "Invalid Account";
                        reason = SerivceErrorReason.PERMISSION_DENIED;
                        break;
                    case 0x8004FFFE:
                        errorMessage = "Not supported";
                        reason = SerivceErrorReason.ALREADY_EXIST;
                        break;
                    case 0x8004006A:
                        errorMessage = "PIM file not exist";
                        reason = SerivceErrorReason.NotFound;
                        break;
                    case 0x8004006B:
                    case 0x8004006D:
                        errorMessage = "Disconnected";
                        reason = SerivceErrorReason.DEVICE_NOT_READY;
                        break;
                    case 0x8004C350:
                    case 0x8007007A:
                        errorMessage = "WM full content err";
                        reason = SerivceErrorReason.NOT_ENOUGH_MEMORY;
                        break;
                    case 0x800705B4:
                        errorMessage = "Time out";
                        reason = SerivceErrorReason.Timeout;
                        break;
                    default:
                        errorMessage = "System.Runtime.InteropServices.COMException";
                        reason = SerivceErrorReason.COM_EXCEPTION;
                        break;
                }

                Log(comException.ErrorCode + " " + errorMessage + " " + comException.Message + "\r\n" +
                    comException.StackTrace, LOG_LEVEL.DEBUG);
                isSuccessed = false;
            }
            catch (Exception exception)
            {
                var hrException = Marshal.GetHRForException(exception);
                var errorCode = Marshal.GetExceptionCode();

                // Only this exact pair of HRESULT and exception code is reported as
                // NOT_ENOUGH_MEMORY; every other non-COM exception becomes NORMAL.
                if(hrException == -2147024809 && errorCode == -532459699)
                {
                    reason = SerivceErrorReason.NOT_ENOUGH_MEMORY;
                }
                else
                {
                    reason = SerivceErrorReason.NORMAL;
                }
                

                Log("PopNotificaiton - Exception is occured.\r\n" + exception.Message + "\r\n" + exception.StackTrace, LOG_LEVEL.DEBUG);
                isSuccessed = false;
            }
            finally
            {
                // Runs on every path. After a failure, dataStore and dataType can still be 0 and
                // the response may be empty or only partly filled.
                DataServiceMessageArgs dataServiceMessageArgs = new DataServiceMessageArgs(routedEvent, dataStore, dataType, e, reason);
                
                Log(string.Format(
                     "PopNotificaiton - actionFlag : {0}, actionID : {1}, dataStore : {2}, dataType : {3}, luid : {4}, isSuccessed {5} ",
                     e.actionFlag, e.actionID, e.dataStore, e.dataType, e.luid, isSuccessed));
                RaiseEvent(dataServiceMessageArgs);
            }
           

        }
        /// <summary>
        /// Same pop as PopNotificaiton, but without a reason. A zero return or any exception raises
        /// the event with dataStore and dataType set to -1 and an empty response, which listeners
        /// can test for.
        /// </summary>
        private void PopNotificaitonForPrivacyLock(RoutedEvent routedEvent)
        {
            if (routedEvent == null)
            {
                return;
            }

            tagACTION_RESPONSE e = new tagACTION_RESPONSE();
            int dataStore = 0;
            int dataType = 0;
            e.@params = new object();
            try
            {
                int re = _dataEngine.PopNotification2(ref dataStore, ref dataType, ref e);
                if (re == 0)
                {
                    // Throwing here sends a zero return into the same -1 marker path as an
                    // exception.
                    throw new Exception("명령이 정상적으로 실행 되지 않았습니다.");
                }

                DataServiceMessageArgs dataServiceMessageArgs = new DataServiceMessageArgs(routedEvent, dataStore, dataType, e);
                RaiseEvent(dataServiceMessageArgs);
            }
            catch (Exception No_Event)
            {
                DataServiceMessageArgs dataServiceMessageArgs = new DataServiceMessageArgs(routedEvent, -1, -1, new tagACTION_RESPONSE());
                RaiseEvent(dataServiceMessageArgs);

                Log("명령이 정상적으로 실행 되지 않았습니다." + No_Event.Message + "\r\n" + No_Event.StackTrace);

            }

        }
        #endregion

        /// <summary>
        /// Passes both strings straight to the engine and throws if IsInitDataEngine has not
        /// succeeded.
        /// </summary>
        public void LoadDeviceProfile(string dpc, string path)
        {
            _dataEngine.LoadDeviceProfile(dpc, path);
        }

        /// <summary>
        /// Raises EndSync with this engine as sender. Errors, including the null delegate when
        /// nobody subscribed, are logged and not rethrown.
        /// </summary>
        private void syncHandler_EndSync(object sender, EventArgs e)
        {
            Log("");
			try
			{
				m_ESync(this, new EventArgs());
			}
			catch(Exception ex)
			{
				Log(ex.Message, LOG_LEVEL.ERROR);
			}
        }

        /// <summary>
        /// Called by CoreDataEngineProvider.Dispose when the last reference is released. It
        /// releases the COM reference first, then unhooks and disposes the window source so no more
        /// messages reach the hook.
        /// </summary>
        public void Dispose()
        {
            Log("");
            if (_dataEngine != null)
            {
                Marshal.ReleaseComObject(_dataEngine);
            }
            _hwndSource.RemoveHook(WIN32DENGMessageHookProc);
            _hwndSource.Dispose();
        }

        /// <summary>
        /// Every entry carries the class tag and the current application name.
        /// </summary>
        protected void Log(string msg)
        {
            OBRARENLogger.Log(string.Format("[CoreDataEngine] {0} {1}", _applicationsName, msg));
        }

        /// <summary>
        /// The trailing 3 is passed to OBRARENLogger unchanged.
        /// </summary>
        protected void Log(string msg, LOG_LEVEL level)
        {
            OBRARENLogger.Log(string.Format("[CoreDataEngine] {0} {1}", _applicationsName, msg), level, 3);
        }
    }
}
