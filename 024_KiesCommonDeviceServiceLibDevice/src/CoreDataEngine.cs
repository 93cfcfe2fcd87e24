/*
 * Runs a hidden WPF window that owns one COM data-engine connection and turns the engine's Win32
 * notifications into WPF routed events. The constructor creates the window handle and hooks its
 * messages. IsInitDataEngine configures the engine from the device profile, opens it, and
 * registers that handle as the notification target. When a known message arrives, the hook pops
 * one pending notification from the engine and raises the matching routed event, or raises
 * SyncNextEvent directly. Dispose tears this down later on the dispatcher. Every instance shares
 * two static error flags set while popping notifications.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Diagnostics;
using Kies.Interface.Device;
using Kies.Interface.Util;
using Kies.Common.Util;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public class CoreDataEngine : Window, IDisposable
    {
        /// <summary>
        /// Plain value record of one sync result: add, remove and update counts, a connected value,
        /// and two ids. The constructor assigns every field, which a C# struct constructor must do
        /// before it returns.
        /// </summary>
        public struct SYNC_REPORT
        {
            public string name;
            public uint add;
            public uint remove;
            public uint update;
            public uint connected;
            public uint deviceID;
            public uint targetID;
            public SYNC_REPORT(string name, uint add, uint remove, uint update, uint connected, uint deviceID, uint targetID)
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

        #region err define param
        /// <summary>
        /// PopNotificaiton puts one of these two values in the errType it reports, unless a
        /// COMException occurs; in that case errType holds the exception's HRESULT cast to uint.
        /// </summary>
        public const uint SUCCESSED = 0;
        public const uint UNKNOWN_ERROR = 0xFFFFFFFF;
        /// <summary>
        /// The COM engine opened by IsInitDataEngine. It is null before that call, after a failed
        /// open and after Dispose. The voice-memo and status methods check for null and return a
        /// neutral value, while QueryMemDBTable, Do and IsCancelAction rely on their catch blocks
        /// instead.
        /// </summary>
        private DeviceDataServiceLib.IDataEngine _dataEngine;
        #endregion
        /// <summary>
        /// Set once, inside the dispatcher callback of Dispose. The message hook tests it first, so
        /// no notification is popped or raised after teardown has started.
        /// </summary>
        private bool _isDisposed = false;

        /// <summary>
        /// Log prefixes this name to every line. It reads "None" until IsInitDataEngine stores the
        /// caller's name.
        /// </summary>
        private string _applicationsName = "None";

        /// <summary>
        /// The Win32 source behind this hidden window. Its handle is the callback target registered
        /// with the engine, and the hook attached to it receives the engine's messages.
        /// </summary>
        private HwndSource _hwndSource;

        public HwndSource HWNDSource { get { return _hwndSource; } }

        /// <summary>
        /// Set only by the IsInitDataEngine overload that takes a device. The profile helpers fall
        /// back to defaults when it is null. Do uses it to close the device after one specific COM
        /// error.
        /// </summary>
        private Kies.Interface.Device.IDeviceInfo _device;

        /// <summary>
        /// Casts the engine to IDataGate with `as`. If there is no engine, or the engine lacks that
        /// interface, the call throws NullReferenceException; the exception is logged and null is
        /// returned, so callers must handle a null table.
        /// </summary>
        public DeviceDataServiceLib.IMemDataTable QueryMemDBTable(DeviceDataServiceLib.tagDATASTORE dataStore, DeviceDataServiceLib.tagDATATYPE dataType)
        {
            DeviceDataServiceLib.IDataGate de = null;
            try
            {
                de = (_dataEngine as DeviceDataServiceLib.IDataGate);
                return de.QueryDataTable(dataStore, dataType);
            }
            catch (Exception exception)
            {
                Log(exception.ToString());
            }
            return null;
        }

        /// <summary>
        /// Returns true when no engine is open and false once one is, so a true result means the
        /// engine is missing.
        /// </summary>
        public bool GetdataEngineStatus()
        {
            if (_dataEngine == null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Forwards the engine's side-loading interface, or null while no engine is open.
        /// </summary>
        public DeviceDataServiceLib.IAppSideLoading AppSideLoading
        {
            get
            {
                if (_dataEngine != null)
                    return _dataEngine.AppSideLoading;
                else return null;
            }
        }

        /// <summary>
        /// Starts with an empty delegate, so the hook can invoke it without a null check even when
        /// nothing has subscribed.
        /// </summary>
        public event System.EventHandler SyncNextEvent = delegate { };

        #region system event class
        /// <summary>
        /// Each routed event below uses the Bubble strategy and is raised on this window by
        /// PopNotificaiton with the popped response attached. The CLR event wrappers just forward
        /// to AddHandler and RemoveHandler.
        /// </summary>
        public static readonly RoutedEvent LoadingCallBackEvent =
            EventManager.RegisterRoutedEvent("LoadingCallBack", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDataEngine));

        public event RoutedEventHandler LoadingCallBack
        {
            add { AddHandler(LoadingCallBackEvent, value); }
            remove { RemoveHandler(LoadingCallBackEvent, value); }
        }

        public static readonly RoutedEvent FileCallBackEvent =
            EventManager.RegisterRoutedEvent("FileCallBack", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDataEngine));

        public event RoutedEventHandler FileCallBack
        {
            add { AddHandler(FileCallBackEvent, value); }
            remove { RemoveHandler(FileCallBackEvent, value); }
        }

        /// <summary>
        /// Only this event goes through PopNotificaitonForPrivacyLock. On failure that method
        /// reports -1 counts instead of an error code.
        /// </summary>
        public static readonly RoutedEvent PrivacyLockCallBackEvent =
           EventManager.RegisterRoutedEvent("PrivacyLockCallBack", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDataEngine));

        public event RoutedEventHandler PrivacyLockCallBack
        {
            add { AddHandler(PrivacyLockCallBackEvent, value); }
            remove { RemoveHandler(PrivacyLockCallBackEvent, value); }
        }

        public static readonly RoutedEvent ChangeLogCallBackEvent =
         EventManager.RegisterRoutedEvent("ChangeLogCallBack", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDataEngine));

        public event RoutedEventHandler ChangeLogCallBack
        {
            add { AddHandler(ChangeLogCallBackEvent, value); }
            remove { RemoveHandler(ChangeLogCallBackEvent, value); }
        }

        public static readonly RoutedEvent ResponseObexCommandEvent =
         EventManager.RegisterRoutedEvent("ResponseObexCommand", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDataEngine));

        public event RoutedEventHandler ResponseObexCommand
        {
            add { AddHandler(ResponseObexCommandEvent, value); }
            remove { RemoveHandler(ResponseObexCommandEvent, value); }
        }
        #endregion

        /// <summary>
        /// These flags are static, so every instance shares them. PopNotificaiton sets them to true
        /// on COM failures, and nothing in this class sets them back to false.
        /// </summary>
        public static bool isErrorObex = false;
        public static bool isDeviceMemoryFull = false;

        /// <summary>
        /// Unlike SyncNextEvent, this event has no default delegate. syncHandler_EndSync catches
        /// the exception thrown when it is invoked with no subscribers.
        /// </summary>
        public event System.EventHandler EndSync;

        #region member function
        public CoreDataEngine()
        {
            // Logs construction with only the class and application prefix.
            Log("");
            #region RotWnd member field set
            // Places the window off-screen at zero size and keeps it out of the taskbar. Show
            // followed by Hide forces WPF to create the native window. Without that,
            // PresentationSource.FromVisual would return null and no HwndSource would exist to
            // hook or to register with the engine.
            this.Title = "CORE_DENG_EVENT_WATCHER";
            this.Left = -10000;
            this.Top = -10000;
            this.Width = 0;
            this.Height = 0;
            this.ShowInTaskbar = false;
            this.Show();
            this.Hide();

            try
            {
                //CoreDataEngince의 핸들 생성
                _hwndSource = PresentationSource.FromVisual(this) as HwndSource;
                // If this fails, the error is only logged and _hwndSource may stay null.
                // IsInitDataEngine would then throw when it reads Handle, catch the exception and
                // return false.
                _hwndSource.AddHook(new HwndSourceHook(WIN32DENGMessageHookProc));
            }
            catch (Exception exception)
            {
                Log(exception.Message + exception.StackTrace);
            }
            #endregion
        }

        /// <summary>
        /// Reads one numeric field of the device's Calendar profile. The result is true only when
        /// the device, the profile and the field all exist and the value's string form,
        /// upper-cased, equals "TRUE": for example "true" or "True" gives true, and "yes" gives
        /// false. Every missing piece gives false.
        /// </summary>
        private bool IsSupportForever()
        {
            bool isSupport = false;
            if (null != _device && null != _device.GetDeviceProfile("Calendar"))
            {
                DataFieldInfo info = _device.GetDeviceProfile("Calendar").GetFieldInfo(589832);
                if (info != null)
                {
                    if (info.value.ToString().ToUpper() == "TRUE")
                        isSupport = true;
                    else
                        isSupport = false;
                }
                else
                    isSupport = false;

                return isSupport;
            }
            else
                return isSupport;
        }

        /// <summary>
        /// Same test as IsSupportForever on a different Calendar field. IsInitDataEngine passes the
        /// result to SetSupportDayOff.
        /// </summary>
        private bool IsSupportDayoff()
        {
            bool isSupport = false;
            if (null != _device && null != _device.GetDeviceProfile("Calendar"))
            {
                DataFieldInfo info = _device.GetDeviceProfile("Calendar").GetFieldInfo(589867);
                if (info != null)
                {
                    if (info.value.ToString().ToUpper() == "TRUE")
                        isSupport = true;
                    else
                        isSupport = false;
                }
                else
                    isSupport = false;

                return isSupport;
            }
            else
                return isSupport;
        }

        /// <summary>
        /// Same test again on another Calendar field. IsInitDataEngine passes the result to
        /// SetNotEncodingDelimeter.
        /// </summary>
        private bool IsNotEncodingDelimeter()
        {
            bool isNoEncoding = false;
            if (null != _device && null != _device.GetDeviceProfile("Calendar"))
            {
                DataFieldInfo info = _device.GetDeviceProfile("Calendar").GetFieldInfo(589833);
                if (info != null)
                {
                    if (info.value.ToString().ToUpper() == "TRUE")
                        isNoEncoding = true;
                    else
                        isNoEncoding = false;
                }
                else
                    isNoEncoding = false;

                return isNoEncoding;
            }
            else
                return isNoEncoding;
        }

        /// <summary>
        /// Builds the per-field maximum counts passed to the engine before it opens. Each Phonebook
        /// field's count is used when the field exists, and 10 otherwise. For example, an email
        /// field with count 3 gives EmailCount 3, and a missing nickname field gives 10. Without a
        /// device or Phonebook profile, all twelve counts are 10. Both branches assign every member
        /// because ret is never initialised, and C# requires a struct to be fully assigned before
        /// it is returned.
        /// </summary>
        public DeviceDataServiceLib.tagDataMaxCount GetProfileData()
        {
            DeviceDataServiceLib.tagDataMaxCount ret;

            long maxValue = 10;

            if (null != _device && null != _device.GetDeviceProfile("Phonebook"))
            {

                DataFieldInfo info = _device.GetDeviceProfile("Phonebook").GetFieldInfo(327723);
                ret.AddressCount = info != null ? info.count : maxValue;
                info = _device.GetDeviceProfile("Phonebook").GetFieldInfo(327784);
                ret.AnniversaryCount = info != null ? info.count : maxValue;
                info = _device.GetDeviceProfile("Phonebook").GetFieldInfo(327739);
                ret.BirthdayCount = info != null ? info.count : maxValue;
                info = _device.GetDeviceProfile("Phonebook").GetFieldInfo(327717);
                ret.EmailCount = info != null ? info.count : maxValue;
                info = _device.GetDeviceProfile("Phonebook").GetFieldInfo(327789);
                ret.EventCount = info != null ? info.count : maxValue;
                info = _device.GetDeviceProfile("Phonebook").GetFieldInfo(327721);
                ret.MessengerIDCount = info != null ? info.count : maxValue;
                info = _device.GetDeviceProfile("Phonebook").GetFieldInfo(327761);
                ret.NicknameCount = info != null ? info.count : maxValue;
                info = _device.GetDeviceProfile("Phonebook").GetFieldInfo(327760);
                ret.NoteCount = info != null ? info.count : maxValue;
                info = _device.GetDeviceProfile("Phonebook").GetFieldInfo(327762);
                ret.OrganizationCount = info != null ? info.count : maxValue;
                info = _device.GetDeviceProfile("Phonebook").GetFieldInfo(327786);
                ret.RelationCount = info != null ? info.count : maxValue;
                info = _device.GetDeviceProfile("Phonebook").GetFieldInfo(327709);
                ret.TelNumbeCount = info != null ? info.count : maxValue;
                info = _device.GetDeviceProfile("Phonebook").GetFieldInfo(327719);
                ret.UrlCount = info != null ? info.count : maxValue;
            }
            else
            {
                ret.AddressCount = 10;
                ret.AnniversaryCount = 10;
                ret.BirthdayCount = 10;
                ret.EmailCount = 10;
                ret.EventCount = 10;
                ret.MessengerIDCount = 10;
                ret.NicknameCount = 10;
                ret.NoteCount = 10;
                ret.OrganizationCount = 10;
                ret.RelationCount = 10;
                ret.TelNumbeCount = 10;
                ret.UrlCount = 10;
            }
            return ret;
        }

        /// <summary>
        /// Returns a value indicating whether this method succeeded
        /// </summary>
        public bool IsInitDataEngine(string applicationsName, uint deviceID, DeviceDataServiceLib.tagDATASTORE dataStoreID, uint message)
        {
            // Runs in a fixed order: create the engine room, push the max counts and the three
            // Calendar capability flags, open the engine, then set buffering, set the mask, and
            // register the callback window. The settings must be on the room before OpenEngine.
            // Callers that need profile-based limits must use the overload that supplies a device.
            // Without one, defaults are used. Returns false when OpenEngine yields null or when
            // any step throws.
            _applicationsName = applicationsName;

            Log(string.Format("CoreDataEngine::IsInitDataEngine - Enter IsInitDataEngine - {0}", _applicationsName));

            // The room is created outside the try block, so a failure to create it reaches the
            // caller instead of returning false.
            DeviceDataServiceLib.DataEngineRoom dataEngineRoom = new DeviceDataServiceLib.DataEngineRoomClass();

            try
            {
                // return 인터페이스는 DataEngine 인터페이스 이다.
                Log(string.Format("IsInitDataEngine - Try to init DataEngine : {0}_{1}_{2}", applicationsName, (uint)Process.GetCurrentProcess().Id, deviceID, dataStoreID));

                DeviceDataServiceLib.tagDataMaxCount maxCount = GetProfileData();

                dataEngineRoom.SetMaxDataCount(maxCount);

                //Device가 Forever를 인식하는 지.
                dataEngineRoom.SetSupportForever(IsSupportForever());

                //UTF-8 Encoding되지 않은 Delimeter.
                dataEngineRoom.SetNotEncodingDelimeter(IsNotEncodingDelimeter());

                //Device가 Day off를 인식하는 지.
                dataEngineRoom.SetSupportDayOff(IsSupportDayoff());

                // The engine is opened for the current process id, the given device and the given
                // data store.
                _dataEngine = dataEngineRoom.OpenEngine(applicationsName, (uint)Process.GetCurrentProcess().Id, deviceID, dataStoreID);
                if (_dataEngine == null)
                {
                    Log("CoreDataEngine::IsInitDataEngine - fail to init DataEngine");
                    return false;
                }

                //알림 버퍼 크기 설정 (최대 1만개)
                _dataEngine.SetNotificationBufferSize(10000);

                //알림 마스크 설정 전부설정 
                _dataEngine.SetNotificationMask(DeviceDataServiceLib.tagNPSDENG_NOTI_MASK.NPSDENG_MASK_ALL);

                // 알림 callback 윈도우
                _dataEngine.RegisterCallbackWindow((uint)(int)_hwndSource.Handle, message, 0, 0);
            }
            catch (Exception exception)
            {
                Log(exception.Message + exception.StackTrace);
                return false;
            }

            return true;
        }

        public bool IsInitDataEngine(string applicationsName, uint deviceID, DeviceDataServiceLib.tagDATASTORE dataStoreID, uint message,
                                     Kies.Interface.Device.IDeviceInfo device)
        {
            // Stores the device before delegating, because the profile helpers called during
            // initialisation read _device.
            _device = device;
            return IsInitDataEngine(applicationsName, deviceID, dataStoreID, message);
        }

        public bool SetSyncStatusStart(DeviceDataServiceLib.tagDATASTORE dataType)
        {
            // Returns true when no engine is open, treating an absent engine as nothing to open.
            // If the engine call throws, the error is logged, Dispose is requested (it runs later
            // on the dispatcher), and the method returns false.
            Log("" + dataType);
            if (_dataEngine == null)
                return true;

            try
            {
                _dataEngine.SetSyncStatus(dataType, DeviceDataServiceLib.tagSYNCSTATUS.NPSDENG_SYNCSTATUS_OPENED);
            }
            catch (Exception ex)
            {
                Log("SetSyncStatusStart - " + ex.ToString(), LOG_LEVEL.ERROR);

                ////혹시 모를 사태.. ㅋ
                this.Dispose();

                return false;
            }

            return true;
        }

        public void SetSyncStatusEnd(DeviceDataServiceLib.tagDATASTORE dataType)
        {
            // Closing counterpart of SetSyncStatusStart. Failures are only logged, and nothing
            // happens when no engine is open.
            Log("" + dataType);
            if (_dataEngine == null)
                return;

            try
            {
                _dataEngine.SetSyncStatus(dataType, DeviceDataServiceLib.tagSYNCSTATUS.NPSDENG_SYNCSTATUS_CLOSED);
            }
            catch (Exception ex)
            {
                Log("SetSyncStatusEnd - " + ex.ToString(), LOG_LEVEL.ERROR);
            }
        }

        public ulong Do(DeviceDataServiceLib.tagACTION act)
        {
            // Zero is the failure result. Any exception, including a null engine, returns 0. A
            // zero id from the engine is also turned into 0 by throwing into the general catch,
            // since `0 >= id` on a uint holds only for 0.
            uint id = 0;
            try
            {
                // Copies all five fields into a fresh tagACTION. C# requires this, because a
                // struct local must be fully assigned before it can be passed.
                DeviceDataServiceLib.tagACTION action;
                action.dataStore = act.dataStore;
                action.dataType = act.dataType;
                action.luid = act.luid;
                action.actionFlag = act.actionFlag;
                action.@params = act.@params;

                //DeviceDataService로 Action을 보낸다.
                id = _dataEngine.Do(action);
                Log(string.Format("Do - {0}(itemId:{1}, id:{2})", act.actionFlag.ToString(), act.luid, id));
                if (0 >= id)
                    throw new Exception("명령이 정상적으로 실행 되지 않았습니다.");
            }
            catch (COMException ex)
            {
                // For this one COM error code, when a device is known, the device is closed with
                // origin REMOVED. Every COMException returns 0 without being logged.
                if (ex.ErrorCode == unchecked((int)0x80070005) && _device != null)
                    _device.Close(Kies.Interface.Device.DisconnectionOrigin.REMOVED);
                return 0;
            }
            catch (Exception exception)
            {
                Log(exception.StackTrace);
                return 0;
            }

            // Widens the uint id to ulong through its decimal text. For example, 42 becomes "42"
            // and then 42UL.
            return ulong.Parse(id.ToString());
        }

        public bool IsCancelAction(ulong actionID)
        {
            // Converts the ulong id back to uint through its text. Ids above uint.MaxValue throw
            // OverflowException and return false, while ids returned by Do always fit. A null
            // engine also leads to false.
            Log("" + actionID);
            try
            {
                _dataEngine.CancelAction(uint.Parse("" + actionID));
                return true;
            }
            catch (Exception ex)
            {
                Log(ex.StackTrace, LOG_LEVEL.ERROR);
                return false;
            }
        }
        #region VoiceMemo

        /// <summary>
        /// The four voice-memo methods reach the engine through its IFileHandler interface. They
        /// return false, or 0, when no engine is open or the engine lacks that interface. A handler
        /// result of -1 means failure, and any other value means success. Note that targetPath
        /// comes first here, but the handler receives the source first.
        /// </summary>
        public bool CopyVoiceMemo(string targetPath, string sourcePath)
        {
            Log(sourcePath + "->" + targetPath);

            if (_dataEngine == null)
                return false;

            DeviceDataServiceLib.IFileHandler fileHandler = _dataEngine as DeviceDataServiceLib.IFileHandler;

            if (fileHandler == null)
                return false;

            int result = fileHandler.CopyFileForVoiceMemo(sourcePath, targetPath);
            if (result == -1)
                return false;

            return true;
        }

        public bool DeleteVoiceMemo(string targetPath)
        {
            Log(targetPath);
            if (_dataEngine == null)
                return false;

            DeviceDataServiceLib.IFileHandler fileHandler = _dataEngine as DeviceDataServiceLib.IFileHandler;
            if (fileHandler == null)
                return false;

            int result = fileHandler.DeleteFileForVoiceMemo(targetPath);
            if (result == -1)
                return false;

            return true;
        }

        public bool IsExistVoiceMemo(string targetPath)
        {
            if (_dataEngine == null)
                return false;

            DeviceDataServiceLib.IFileHandler fileHandler = _dataEngine as DeviceDataServiceLib.IFileHandler;
            if (fileHandler == null)
                return false;

            int result = fileHandler.ExistFileForVoiceMemo(targetPath);
            if (result == -1)
                return false;

            return true;
        }

        /// <summary>
        /// Returns the handler's count as is. Unlike the other three methods, it does not treat -1
        /// specially.
        /// </summary>
        public int GetVoiceMemoCount(string targetPath)
        {
            if (_dataEngine == null)
                return 0;

            DeviceDataServiceLib.IFileHandler fileHandler = _dataEngine as DeviceDataServiceLib.IFileHandler;
            if (fileHandler == null)
                return 0;

            int result = fileHandler.NumberOfFileForVoiceMemo(targetPath);
            return result;
        }
        #endregion

        #region WinProc

        /// <summary>
        /// Window 메시지 처리용 후크 프로시저 정의
        /// </summary>
        private IntPtr WIN32DENGMessageHookProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            try
            {
                if (_isDisposed)
                    return IntPtr.Zero;

                if (msg == WIN32Message.NPS_MAINLIST_LOADING)
                    PopNotificaiton(LoadingCallBackEvent);
                else if (msg == WIN32Message.NPS_FILE_CALLBACK)
                {
                    Log("NPS_FILE_CALLBACK");
                    PopNotificaiton(FileCallBackEvent);
                }
                else if (msg == WIN32Message.NPS_COMNCTRL_CHANGE_STATE)
                {
                    Log("NPS_COMNCTRL_CHANGE_STATE");
                    PopNotificaitonForPrivacyLock(PrivacyLockCallBackEvent);
                }
                else if (msg == WIN32Message.NPS_CHANGELOG)
                {
                    Log("NPS_CHANGELOG");
                    PopNotificaiton(ChangeLogCallBackEvent);
                }
                else if (msg == WIN32Message.UM_SYNC_CALLBACK)
                {
                    Log("UM_SYNC_CALLBACK");
                    // This notification does not pop anything from the engine. It only raises
                    // SyncNextEvent, with the delegate itself as sender.
                    SyncNextEvent(SyncNextEvent, new EventArgs());
                }
                else if (msg == WIN32Message.UM_OBEXCOMMAND_SEND_CALLBACK)
                {
                    Log("UM_OBEXCOMMAND_SEND_CALLBACK");
                    PopNotificaiton(ResponseObexCommandEvent);
                }
            }
            catch (Exception)
            {
            }
            return IntPtr.Zero;
        }

        #endregion

        /// <summary>
        /// Pops one notification and reports it. errType is SUCCESSED when PopNotification2 returns
        /// nonzero, and UNKNOWN_ERROR when it returns 0 or a non-COM exception occurs. A
        /// COMException supplies its own HRESULT. The finally block raises the event in every case
        /// after the null checks, so subscribers get one event per message and must check errType
        /// before trusting poped, isOverflown or action.
        /// </summary>
        private void PopNotificaiton(RoutedEvent routedEvent)
        {
            if (_dataEngine == null)
                return;

            if (routedEvent == null)
                return;

            DeviceDataServiceLib.tagACTION_RESPONSE action = new DeviceDataServiceLib.tagACTION_RESPONSE();
            int poped = 0;
            int isOverflown = 0;
            action.@params = new object();

            uint errType = UNKNOWN_ERROR;

            try
            {
                int re = _dataEngine.PopNotification2(ref poped, ref isOverflown, ref action);
                if (re == 0)
                {
                    Log("PopNotificaiton - (re == 0) error returned.");
                    errType = UNKNOWN_ERROR;
                }
                else
                    errType = SUCCESSED;
            }
            catch (COMException ce)
            {
                // Any COM failure sets the shared isErrorObex flag. The switch below only picks
                // the text for the log line, except that one code also sets isDeviceMemoryFull.
                isErrorObex = true;
                errType = (uint)ce.ErrorCode;
                string strMessage = "";
                switch ((uint)ce.ErrorCode)
                {
                    case 0x80040001:
                        strMessage = "Loading failed";
                        break;
                    case 0x80040003:
                    case 0x80042EE4:
                        strMessage = "Cannot access";
                        break;
                    case 0x80040004:
                        strMessage = "Not found";
                        break;
                    case 0x80040005:
                        strMessage = "Already exist";
                        break;
                    case 0x80040006:
                        isDeviceMemoryFull = true;
                        strMessage = "Memory full";
                        break;
                    case 0x80040007:
                    case 0x08004EE9:
                        strMessage = "Invalid contents";
                        break;
                    case 0x8004000F:
                        strMessage = "Invalid Account";
                        break;
                    case 0x8004FFFE:
                        strMessage = "Not supported";
                        break;
                    case 0x8004006A:
                        strMessage = "PIM file not exist";
                        break;
                    case 0x8004006B:
                    case 0x8004006D:
                        strMessage = "Disconnected";
                        break;
                    case 0x8004C350:
                    case 0x8007007A:
                        strMessage = "WM full content err";
                        break;
                    case 0x800705B4:
                        strMessage = "Time out";
                        break;
                    default:
                        strMessage = "System.Runtime.InteropServices.COMException";
                        break;
                }


                // Writes the HRESULT as eight hex digits, followed by the chosen text, the
                // exception message and the stack trace.
                Log(ce.ErrorCode.ToString("x8") + " " + strMessage + " " + ce.Message + "\r\n" + ce.StackTrace);
            }
            catch (Exception e)
            {
                errType = UNKNOWN_ERROR;
                Log("PopNotificaiton - Exception is occured.\r\n" + e.Message + "\r\n" + e.StackTrace);
            }
            finally
            {
                DataServiceMessageArgs routedEventArgs = new DataServiceMessageArgs(routedEvent, poped, isOverflown, action, errType);
                RaiseEvent(routedEventArgs);
            }
        }

        /// <summary>
        /// Unlike PopNotificaiton, this method has no engine null check. A missing engine therefore
        /// throws inside the try block and is reported like any other failure: the event carries -1
        /// for both counts and an empty response, and the error is logged afterwards.
        /// </summary>
        private void PopNotificaitonForPrivacyLock(RoutedEvent routedEvent)
        {
            if (routedEvent == null)
                return;

            DeviceDataServiceLib.tagACTION_RESPONSE action = new DeviceDataServiceLib.tagACTION_RESPONSE();
            int poped = 0;
            int isOverflown = 0;
            action.@params = new object();
            try
            {
                int re = _dataEngine.PopNotification2(ref poped, ref isOverflown, ref action);
                if (re == 0)
                    throw new Exception("명령이 정상적으로 실행 되지 않았습니다.");

                DataServiceMessageArgs routedEventArgs = new DataServiceMessageArgs(routedEvent, poped, isOverflown, action);
                RaiseEvent(routedEventArgs);
            }
            catch (Exception e)
            {
                DataServiceMessageArgs routedEventArgs = new DataServiceMessageArgs(routedEvent, -1, -1, new DeviceDataServiceLib.tagACTION_RESPONSE());
                RaiseEvent(routedEventArgs);
                Log("명령이 정상적으로 실행 되지 않았습니다." + e.Message + "\r\n" + e.StackTrace);
            }
        }

        public void LoadDeviceProfile(string dpc, string path)
        {
            // Forwards directly to the engine with no null check and no catch, so any exception,
            // including one from a missing engine, reaches the caller.
            _dataEngine.LoadDeviceProfile(dpc, path);
        }

        public void DisableEngine()
        {
        }

        private void syncHandler_EndSync(object sender, EventArgs e)
        {
            // Forwards to EndSync with this window as sender. An exception from a subscriber, or
            // from having no subscribers, is logged at ERROR level rather than rethrown.
            Log("");
            try
            {
                EndSync(this, new EventArgs());
            }
            catch (Exception e1)//예외가 아닌 확인된 에러 인데 예외로 처리 한다.
            {
                Log(e1.Message, LOG_LEVEL.ERROR);
            }
        }

        public void Dispose()
        {
            // Returns at once. The teardown is queued on the application dispatcher at Normal
            // priority, so it runs after the caller's current dispatcher work. The _isDisposed
            // check inside the callback makes repeated calls do nothing.
            Application.Current.Dispatcher.BeginInvoke((DispatcherPriority)DispatcherPriority.Normal, (Action)delegate
           {
               if (_isDisposed == true)
                   return;

               _isDisposed = true;
               Log(string.Format("CoreDataEngine::Dispose - {0}", _applicationsName));
               Log("");
               try
               {   //실행중인 Process가 DeviceDataService인지 체크
                   bool isServiceRunning = false;
                   foreach (Process process in Process.GetProcesses())
                   {
                       if (process.ProcessName.ToString().ToUpperInvariant().Contains("DEVICEDATASERVICE"))
                           isServiceRunning = true;
                   }

                   // Teardown continues only while some process name contains that string.
                   // Otherwise the callback returns with _isDisposed already true, and the engine
                   // and window source are left as they are.
                   if (!isServiceRunning)
                       return;

                   if (_dataEngine != null)
                   {
                       Marshal.ReleaseComObject(_dataEngine);
                       // Exceptions from EmptyNotification are ignored, so the field is still
                       // cleared and teardown goes on to remove the hook.
                       try
                       {
                           _dataEngine.EmptyNotification();
                       }
                       catch (Exception)
                       {
                       }
                       _dataEngine = null;
                   }

                   // A new delegate over the same instance method compares equal to the one added
                   // in the constructor, so this removes that hook.
                   _hwndSource.RemoveHook(new HwndSourceHook(WIN32DENGMessageHookProc));
                   if (Application.Current != null)
                   {
                       // This runs on the dispatcher thread, so Invoke executes the delegate
                       // synchronously before this callback ends.
                       Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                                                   new Action(
                                                       delegate
                                                       {
                                                           try
                                                           {
                                                               if (_hwndSource != null)
                                                               {
                                                                   var h = _hwndSource.Handle;
                                                                   _hwndSource.Dispose();
                                                                   _hwndSource = null;
                                                               }
                                                           }
                                                           catch (InvalidOperationException ioe)
                                                           {
                                                               Log(ioe.Message + ioe.StackTrace);
                                                           }
                                                       }));
                   }
               }
               catch (Exception e)
               {
                   Log(e.Message + e.StackTrace);
               }


           });
        }
        #endregion

        protected void Log(string msg)
        {
            // Every line gets the class tag and the application name. This overload logs at DEBUG
            // level, and the overload below takes the level from the caller.
            OBRARENLogger.Log(String.Format("[CoreDataEngine] {0} {1}", _applicationsName, msg), LOG_LEVEL.DEBUG, 4);
        }

        protected void Log(string msg, LOG_LEVEL level)
        {
            OBRARENLogger.Log(String.Format("[CoreDataEngine] {0} {1}", _applicationsName, msg), level, 4);
        }

    }
    /// <summary>
    /// Platform-invoke declarations for user32, ole32 and kernel32 functions. WIN32Message calls
    /// RegisterWindowMessage to obtain its named message ids.
    /// </summary>
    internal class WIN32API
    {
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "FindWindow")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("ole32.dll")]
        public static extern int CLSIDFromProgID(
            [MarshalAs(UnmanagedType.LPWStr)] string lpszProgID,
            out Guid pclsid);

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern uint RegisterWindowMessage(string lpString);

        [DllImport("Kernel32.dll")]
        public static extern bool CloseHandle(IntPtr handle);
    }


    /// <summary>
    /// Message ids checked by the hook. Some are fixed offsets from WM_USER (0x0400):
    /// UM_SYNC_CALLBACK is 0x0401, and NPS_FILE_CALLBACK is 1024 + 101 = 1125. The others are
    /// registered by name when the type initialises, so every process that registers the same
    /// string gets the same id. Static initialisers run in textual order, so UM_USER must stay
    /// first; placed below the sums, it would still be 0 when they are computed.
    /// </summary>
    public class WIN32Message
    {
        public static uint UM_USER = 0X0400;
        public static uint UM_SYNC_CALLBACK = UM_USER + 1;
        public static uint NPS_MAINLIST_LOADING = WIN32API.RegisterWindowMessage("NPS_MAINLIST_LOADING");
        public static uint NPS_FILE_CALLBACK = UM_USER + 101;
        public static uint NPS_COMNCTRL_CHANGE_STATE = UM_USER + 9999;
        public static uint NPS_CHANGELOG = WIN32API.RegisterWindowMessage("NPS_CHANGELOG");
        public static uint UM_OBEXCOMMAND_SEND_CALLBACK = WIN32API.RegisterWindowMessage("UM_OBEXCOMMAND_SEND_CALLBACK");
    }

    /// <summary>
    /// Routed event arguments carrying a popped count, an overflow indicator and a tagACTION. These
    /// are handed to the base class together with the routed event they belong to.
    /// </summary>
    public class DeviceDataServiceMessageArgs : RoutedEventArgs
    {
        public int poped;
        public int isOverflown;
        public DeviceDataServiceLib.tagACTION action;

        public DeviceDataServiceMessageArgs(RoutedEvent routedEvent, int poped, int isOverflown,
                                    DeviceDataServiceLib.tagACTION action)
            : base(routedEvent)
        {
            this.poped = poped;
            this.isOverflown = isOverflown;
            this.action = action;
        }
    }

    /// <summary>
    /// Routed event arguments with total and current progress fields. There is no constructor, so
    /// the base RoutedEventArgs defaults apply and the fields start at 0.
    /// </summary>
    public class SyncProgressMessageArgs : RoutedEventArgs
    {
        public int total;
        public int current;
    }

    /// <summary>
    /// Mutable data holder for one direct transport request: an OBEX command string, action and
    /// request types, a timeout, three param/delta pairs, a body byte array and an option string.
    /// </summary>
    public class DIRECTTRANSPORTPARAMS
    {
        public string obexCommand;
        public uint actionType;
        public UInt16 requestType;
        public uint timeOut;
        public uint param1;
        public uint delta1;
        public uint param2;
        public uint delta2;
        public uint param3;
        public uint delta3;
        public byte[] body;
        public string option;
    }
}
