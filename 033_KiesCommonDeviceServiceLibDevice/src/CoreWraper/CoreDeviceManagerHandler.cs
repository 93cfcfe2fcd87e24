/*
 * Wraps a native COM device manager in a hidden WPF window. The manager posts device-state
 * messages to the window's handle, and the hook raises a routed event with
 * DeviceEventArgsFromCoreWraper for each one. The constructor shows the window to obtain that
 * handle, creates the manager and registers the handle. OnNewDeviceQuery checks model support and
 * approval, creates a device-DB entry under a lock, and runs schema preparation and device
 * initialization on a BackgroundWorker. AddDevice, both TryModeChange overloads and GetCurrentMode
 * share a ten-slot device table, the m_CurIndex pointer, m_mcInfo and _modechanging. Most public
 * methods forward to the manager.
 */
using DeviceManagerLib;
using ConnectionManagerLib;
using DeviceServiceModelDBLib;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using Kies.Locale.Resources;
using Kies.Common.Util;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
namespace Kies.Common.DeviceServiceLib.DeviceManagement.CoreWraper
{
    /// <summary>
    /// The window exists so that an HwndSource has a handle the native device manager can post
    /// messages to; it is never meant to be seen. Every routed event is raised on this element, and
    /// as a top-level window it ends the bubble route, so subscribers attach handlers directly to
    /// this instance.
    /// </summary>
    internal class CoreDeviceManagerHandler : Window
    {
        /// <summary>
        /// Size of the _deviceList slot table and the bound of every slot loop. AddDevice builds a
        /// literal ten-entry index table sized by this constant, so changing the value also means
        /// changing that initializer or the array creation no longer compiles.
        /// </summary>
        private const uint MAX_DEVICE = 10;
        /// <summary>
        /// Inclusive ProductID range that IsMP3 treats as an MP3 player. The four hex digits after
        /// PID_ are compared numerically, so PID_5123 gives 0x5123 = 20771, inside the range, while
        /// PID_5B00 gives 23296, one past MP3_PID_MAX.
        /// </summary>
        private const int MP3_PID_MIN = 0x5000; /* 20480 */
        private const int MP3_PID_MAX = 0x5AFF; /* 23295 */
        
        #region EventHandle

        /// <summary>
        /// Every routed event below follows one pattern: a static registration with bubble routing
        /// and this class as owner, plus a CLR event whose accessors call AddHandler and
        /// RemoveHandler on this element. The hook and the worker callbacks raise them with
        /// DeviceEventArgsFromCoreWraper, whose message string tells handlers which device state
        /// caused the event.
        /// </summary>
        public static readonly RoutedEvent TestEvent = EventManager.RegisterRoutedEvent("Test", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));
        public event RoutedEventHandler Test
        {
            add { AddHandler(TestEvent, value); }
            remove { RemoveHandler(TestEvent, value); }
        }
        
        public static readonly RoutedEvent NotimessageEvent = EventManager.RegisterRoutedEvent("Notimessage", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));
        public event RoutedEventHandler Notimessage
        {
            add { AddHandler(NotimessageEvent, value); }
            remove { RemoveHandler(NotimessageEvent, value); }
        }

        /// <summary>
        /// Raised with DEVICE_EVENT_PREOPENED from InitDeviceList and from the hook's connected
        /// branch, with NPSM_NEWDEVICEQUERY from CreateDB, and with DEVICE_EVENT_FIRMWARE from
        /// AddDevice. Handlers must switch on that string to tell these cases apart.
        /// </summary>
        public static readonly RoutedEvent ConnectedEvent = EventManager.RegisterRoutedEvent("Connected", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));
        public event RoutedEventHandler Connected
        {
            add { AddHandler(ConnectedEvent, value); }
            remove { RemoveHandler(ConnectedEvent, value); }
        }

        /// <summary>
        /// Raised for the closing and disconnected states of the device-change message and for the
        /// OBEX disconnect message. The last two both carry DEVICE_STATE_DISCONNECTED, so only the
        /// closing case can be told apart by its message.
        /// </summary>
        public static readonly RoutedEvent DisconnectedEvent = EventManager.RegisterRoutedEvent("Disconnected", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));
        public event RoutedEventHandler Disconnected
        {
            add { AddHandler(DisconnectedEvent, value); }
            remove { RemoveHandler(DisconnectedEvent, value); }
        }

        /// <summary>
        /// Carries either the localized text from GetErrorMessage together with DeviceID,
        /// DisplayName and ErrorCode, or, when raised from OnNewDeviceQuery, the not-supported or
        /// DB-creation-failure text with no error code set.
        /// </summary>
        public static readonly RoutedEvent ErrorEvent = EventManager.RegisterRoutedEvent("Error", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));
        public event RoutedEventHandler Error
        {
            add { AddHandler(ErrorEvent, value); }
            remove { RemoveHandler(ErrorEvent, value); }
        }

        /// <summary>
        /// Raised for the unknown-error state, where the id comes from the bracketed atom prefix
        /// and instance_id holds the rest of the atom text. Also raised for the wrong-driver state,
        /// with the hook's device id and no error code.
        /// </summary>
        public static readonly RoutedEvent UnknownErrorEvent = EventManager.RegisterRoutedEvent("UnknownError", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));
        public event RoutedEventHandler UnknownError
        {
            add { AddHandler(UnknownErrorEvent, value); }
            remove { RemoveHandler(UnknownErrorEvent, value); }
        }

        public static readonly RoutedEvent NoSIMErrorEvent = EventManager.RegisterRoutedEvent("NoSIMError", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));
        public event RoutedEventHandler NoSIMError
        {
            add { AddHandler(NoSIMErrorEvent, value); }
            remove { RemoveHandler(NoSIMErrorEvent, value); }
        }

        public static readonly RoutedEvent SubUserErrorEvent = EventManager.RegisterRoutedEvent("SubUserError", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));
        public event RoutedEventHandler SubUserError
        {
            add { AddHandler(SubUserErrorEvent, value); }
            remove { RemoveHandler(SubUserErrorEvent, value); }
        }

        public static readonly RoutedEvent ConnectionAniStartEvent = EventManager.RegisterRoutedEvent("ConnectionAniStart", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));
        public event RoutedEventHandler ConnectionAniStart
        {
            add { AddHandler(ConnectionAniStartEvent, value); }
            remove { RemoveHandler(ConnectionAniStartEvent, value); }
        }

        /// <summary>
        /// Despite its name, the hook also raises this from the sub-user-error and available-state
        /// branches whenever the atom in wParam has a non-empty name; instance_id then holds that
        /// name in upper case.
        /// </summary>
        public static readonly RoutedEvent ConnectionAniEndEvent = EventManager.RegisterRoutedEvent("ConnectionAniEnd", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));
        public event RoutedEventHandler ConnectionAniEnd
        {
            add { AddHandler(ConnectionAniEndEvent, value); }
            remove { RemoveHandler(ConnectionAniEndEvent, value); }
        }

        /// <summary>
        /// The UMS added and removed events carry the negated device id, e.g. a did of 3 arrives as
        /// -3.
        /// </summary>
        public static readonly RoutedEvent UMSAddedEvent = EventManager.RegisterRoutedEvent("UMSAdded", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));
        public event RoutedEventHandler UMSAdded
        {
            add { AddHandler(UMSAddedEvent, value); }
            remove { RemoveHandler(UMSAddedEvent, value); }
        }

        public static readonly RoutedEvent UMSRemovedEvent = EventManager.RegisterRoutedEvent("UMSRemoved", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));
        public event RoutedEventHandler UMSRemoved
        {
            add { AddHandler(UMSRemovedEvent, value); }
            remove { RemoveHandler(UMSRemovedEvent, value); }
        }

        public static readonly RoutedEvent SelectModeOnDeviceEvent = EventManager.RegisterRoutedEvent("SelectModeOnDevice", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));
        public event RoutedEventHandler SelectModeOnDevice
        {
            add { AddHandler(SelectModeOnDeviceEvent, value); }
            remove { RemoveHandler(SelectModeOnDeviceEvent, value); }
        }

        /// <summary>
        /// Raised with the hook's did for the not-supported state and with -1 for the ICM arrival
        /// state. OnNewDeviceQuery also raises it for an unsupported connection when the query's
        /// lParam is non-zero.
        /// </summary>
        public static readonly RoutedEvent NotSupportDeviceEvent = EventManager.RegisterRoutedEvent("NotSupportDevice", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));
        public event RoutedEventHandler NotSupportDevice
        {
            add { AddHandler(NotSupportDeviceEvent, value); }
            remove { RemoveHandler(NotSupportDeviceEvent, value); }
        }

        /// <summary>
        /// Raised for the 2X not-supported state, and from OnNewDeviceQuery for an unsupported
        /// connection when the query's lParam is zero.
        /// </summary>
        public static readonly RoutedEvent Kies3NotSupportDeviceEvent = EventManager.RegisterRoutedEvent("Kies3NotSupportDevice", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));
        public event RoutedEventHandler Kies3NotSupportDevice
        {
            add { AddHandler(Kies3NotSupportDeviceEvent, value); }
            remove { RemoveHandler(Kies3NotSupportDeviceEvent, value); }
        }
      
        public static readonly RoutedEvent Kies4SupportDeviceEvent = EventManager.RegisterRoutedEvent("Kies4SupportDevice", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));
        public event RoutedEventHandler Kies4SupportDevice
        {
            add { AddHandler(Kies4SupportDeviceEvent, value); }
            remove { RemoveHandler(Kies4SupportDeviceEvent, value); }
        }

        public static readonly RoutedEvent KiesUpgradeSupportDeviceEvent = EventManager.RegisterRoutedEvent("KiesUpgradeSupportDevice", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));
        public event RoutedEventHandler KiesUpgradeSupportDevice
        {
            add { AddHandler(KiesUpgradeSupportDeviceEvent, value); }
            remove { RemoveHandler(KiesUpgradeSupportDeviceEvent, value); }
        }

        /// <summary>
        /// The hook fills DisplayName with the model that GetIdentifyInfo reports for the id in
        /// wParam.
        /// </summary>
        public static readonly RoutedEvent KiesNotifySupportDeviceEvent = EventManager.RegisterRoutedEvent("KiesNotifySupportDevice", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));
        public event RoutedEventHandler KiesNotifySupportDevice
        {
            add { AddHandler(KiesNotifySupportDeviceEvent, value); }
            remove { RemoveHandler(KiesNotifySupportDeviceEvent, value); }
        }

        public static readonly RoutedEvent NotSupportPTPModeEvent = EventManager.RegisterRoutedEvent("NotSupportPTPMode", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));
        public event RoutedEventHandler NotSupportPTPMode
        {
            add { AddHandler(NotSupportPTPModeEvent, value); }
            remove { RemoveHandler(NotSupportPTPModeEvent, value); }
        }

        public static readonly RoutedEvent DetectedErrorDevicesEvent = EventManager.RegisterRoutedEvent("DetectedErrorDevices", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));
        public event RoutedEventHandler DetectedErrorDevices
        {
            add { AddHandler(DetectedErrorDevicesEvent, value); }
            remove { RemoveHandler(DetectedErrorDevicesEvent, value); }
        }

        public static readonly RoutedEvent DetectedQuavilorDevicesEvent = EventManager.RegisterRoutedEvent("DetectedQuavilorDevices", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));
        public event RoutedEventHandler DetectedQuavilorDevices
        {
            add { AddHandler(DetectedQuavilorDevicesEvent, value); }
            remove { RemoveHandler(DetectedQuavilorDevicesEvent, value); }
        }

        public static readonly RoutedEvent DetectedQuavilorDevicesDisconnectEvent = EventManager.RegisterRoutedEvent("DetectedQuavilorDevicesDisconnect", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));
        public event RoutedEventHandler DetectedQuavilorDevicesDisconnect
        {
            add { AddHandler(DetectedQuavilorDevicesDisconnectEvent, value); }
            remove { RemoveHandler(DetectedQuavilorDevicesDisconnectEvent, value); }
        }

        public static readonly RoutedEvent ProgressBeginEvent = EventManager.RegisterRoutedEvent("ProgressBegin", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));
        public event RoutedEventHandler ProgressBegin
        {
            add { AddHandler(ProgressBeginEvent, value); }
            remove { RemoveHandler(ProgressBeginEvent, value); }
        }

        public static readonly RoutedEvent ProgressRunningEvent = EventManager.RegisterRoutedEvent("ProgressRunning", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));
        public event RoutedEventHandler ProgressRunning
        {
            add { AddHandler(ProgressRunningEvent, value); }
            remove { RemoveHandler(ProgressRunningEvent, value); }
        }

        public static readonly RoutedEvent ProgressEndEvent = EventManager.RegisterRoutedEvent("ProgressEnd", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));
        public event RoutedEventHandler ProgressEnd
        {
            add { AddHandler(ProgressEndEvent, value); }
            remove { RemoveHandler(ProgressEndEvent, value); }
        }

        /// <summary>
        /// Raised with device id 0 and message EndConnectionAnimation, from the hook's dummy-device
        /// branch and from ManualConnect, with the upper-cased hardware id in instance_id.
        /// </summary>
        public static readonly RoutedEvent AddDummyDeviceEvent = EventManager.RegisterRoutedEvent("AddDummyDevice", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));
        public event RoutedEventHandler AddDummyDevice
        {
            add { AddHandler(AddDummyDeviceEvent, value); }
            remove { RemoveHandler(AddDummyDeviceEvent, value); }
        }

        public static readonly RoutedEvent AutoConnectionEvent = EventManager.RegisterRoutedEvent("AutoConnection", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));
        public event RoutedEventHandler AutoConnection
        {
            add { AddHandler(AutoConnectionEvent, value); }
            remove { RemoveHandler(AutoConnectionEvent, value); }
        }

        /// <summary>
        /// The field name differs from the registered name ActiveSyncError; handlers are added
        /// through the ActiveSyncError event. The hook raises it at most once per instance because
        /// of _isPopupActiveSync.
        /// </summary>
        public static readonly RoutedEvent NotinstalledActiveSync = EventManager.RegisterRoutedEvent("ActiveSyncError", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));
        public event RoutedEventHandler ActiveSyncError
        {
            add { AddHandler(NotinstalledActiveSync, value); }
            remove { RemoveHandler(NotinstalledActiveSync, value); }
        }
        public static readonly RoutedEvent PrepareServiceDeviceEvent = EventManager.RegisterRoutedEvent("PrepareServiceDevice", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));
        public event RoutedEventHandler PrepareServiceDevice
        {
            add { AddHandler(PrepareServiceDeviceEvent, value); }
            remove { RemoveHandler(PrepareServiceDeviceEvent, value); }
        }

        /// <summary>
        /// Raised with device id 0 and Message set to START, END or ITEM. Only ITEM events carry an
        /// instance_id, which is the atom text containing a pipe character.
        /// </summary>
        public static readonly RoutedEvent SerialDeviceItemEvent = EventManager.RegisterRoutedEvent("SerialDeviceItem", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));
        public event RoutedEventHandler SerialDeviceItem
        {
            add { AddHandler(SerialDeviceItemEvent, value); }
            remove { RemoveHandler(SerialDeviceItemEvent, value); }
        }
        #endregion

        //WIN32 Native
        private DeviceManager _deviceManager;

        //WIN32
        private HwndSource _hwndSource;

        //MemberVariables
        private STRUCTDEVICEINFO[] _deviceList = new STRUCTDEVICEINFO[MAX_DEVICE];
        /// <summary>
        /// Mode-change facts for the device being handled: mode types, NPS mode, model name,
        /// current mode and two-phone mode. SetSupplyModeChange appends to arrModeType without
        /// clearing it, so tokens from earlier devices remain in the list.
        /// </summary>
        private ModeChangeInfo m_mcInfo = new ModeChangeInfo();
        /// <summary>
        /// Set by DisableConnect and cleared by FindDeviceList. While it is true, the hook drops
        /// every device-change state except closing, disconnected, UMS added and removed.
        /// </summary>
        public bool _isFirmwareProcessing = false;
        /// <summary>
        /// Makes SetPidForFSUSB send the process id to the manager only on its first call, unless
        /// forced.
        /// </summary>
        private bool _isSetPIDFSUSB = false;
        public string _stateMessage = "";
        /// <summary>
        /// Device id of the mode change in progress, read by the PC-manager branch of
        /// TryModeChange. It is set to -1 when an OBEX modem change turns into a close request.
        /// </summary>
        private int m_ModechangeDID = -1;

        /// <summary>
        /// One-shot timer configured by InitTimer; its first tick stops it and calls
        /// StopConnectionAnimation.
        /// </summary>
        private DispatcherTimer DeviceAnimationTimeout = new DispatcherTimer();

        /// <summary>
        /// AddDevice queries this parent for composite and modem status and clears its firmware
        /// hardware id, so it must be assigned before AddDevice runs. A null parent there throws
        /// NullReferenceException, which AddDevice turns into a false result.
        /// </summary>
        public DeviceManagement _Parent;
        /// <summary>
        /// Slot of _deviceList that both TryModeChange overloads work on. AddDevice sets it before
        /// calling them, so callers of the public overloads must make sure it points at the
        /// intended device.
        /// </summary>
        private uint m_CurIndex = 0;
        /// <summary>
        /// Five-digit number in 10000..99999, drawn in Initialize and sent back as text in answer
        /// to the session query message.
        /// </summary>
        public int _sessionValue = 0;
        /// <summary>
        /// True from the start of TryModeChange(int, MODECHANGE) until AddDevice sees the device
        /// report its TargetMode. While it is true, AddDevice requests the mode change again
        /// instead of finishing the open.
        /// </summary>
        private bool _modechanging = false;
        /// <summary>
        /// Created in the constructor with CreateDB as its body. CreateDB unboxes its argument as
        /// uint, so Start must be passed a boxed uint device id.
        /// </summary>
        private Thread _createMirrorDB;
        /// <summary>
        /// Makes the hook raise the not-installed notice only once per instance.
        /// </summary>
        private bool _isPopupActiveSync = false;
        /// <summary>
        /// Set by the ICM auto-connect state and not reset anywhere in this class, so every later
        /// connected and dummy-device event is flagged as an auto connection.
        /// </summary>
        private bool _isAutoConnection = false;
        /// <summary>
        /// Builds the hidden window, hooks it, then creates the device manager. The order matters:
        /// the HwndSource exists only after the window has been shown once, and Initialize hands
        /// its handle to the manager, so the hook is in place before the first message can arrive.
        /// </summary>
        public CoreDeviceManagerHandler()
        {
            Title = "CORE_EVENT_WATCHER";
            // The off-screen position and zero size keep the brief Show below from appearing on
            // screen.
            this.Left = -10000;
            this.Top = -10000;
            this.Width = 0;
            this.Height = 0;

            ShowInTaskbar = false;
            this.Show();
            this.Hide();

            // FromVisual yields a source only once the window has a native handle, which the
            // Show/Hide pair above created. Without it the cast gives null and AddHook throws.
            _hwndSource = PresentationSource.FromVisual(this) as HwndSource;
            _hwndSource.AddHook(new HwndSourceHook(WIN32MessageHookProc));

            // Only a COMException with the class-factory code triggers recovery: every process
            // named DeviceManager is killed and Initialize runs once more. Other COM codes are
            // logged and construction continues without a retry, and a failure during the retry is
            // logged as well.
            try
            {
                this.Initialize();
            }
            catch (COMException ex)
            {
                OBRARENLogger.Log(ex.StackTrace);
                int ret = ex.ErrorCode;
                if (ret == -2147023170) // CLASSFACTORY FAIL
                {
                    try
                    {
                        Process[] previous = Process.GetProcessesByName("DeviceManager");
                        // If no such process is running there is no retry, and the instance keeps
                        // whatever Initialize had set before it threw.
                        if (previous != null && previous.Length > 0)
                        {
                            foreach (Process current in previous)
                            {
                                current.Kill();
                            }
                            this.Initialize();
                        }
                    }
                    catch (Exception e)
                    {
                        OBRARENLogger.Log(e.StackTrace);
                    }
                }                
            }  

            _createMirrorDB = new Thread(CreateDB);
        }        

        /// <summary>
        /// Creates the manager, registers the window for device-change messages and draws a fresh
        /// session value. It runs from the constructor and again during recovery in FindDeviceList,
        /// so a recovery also changes _sessionValue.
        /// </summary>
        private void Initialize()
        {
            // This instance is replaced two lines below by the factory result, which is bound to
            // the current process id.
            _deviceManager = new DeviceManagerClass();

            DeviceManagerFactory newDeviceFactory = new DeviceManagerFactoryClass();

            var currentProcesID = (uint)Process.GetCurrentProcess().Id;
            _deviceManager = newDeviceFactory.CreateDeviceManager(currentProcesID);
            newDeviceFactory = null;

            // When the launch flag equals 1, the message id registered with the monitor has bit
            // 0x8000 set; otherwise the plain UM_DEVICECHANGE id is used.
            if (Kies.Common.DeviceServiceLib.Interface.DeviceManagement.DeviceManagementEventArgs.mWiFiLaunch == 1)
            {
                _deviceManager.RegisterDeviceMonitor((uint)_hwndSource.Handle, (WIN32Message.UM_DEVICECHANGE | 0x8000), 0xFFFFFFFF);
            }
            else
            {
                _deviceManager.RegisterDeviceMonitor((uint)_hwndSource.Handle, (WIN32Message.UM_DEVICECHANGE), 0xFFFFFFFF);
            }
            // The same window handle is passed as new-device handler; FindDeviceList forces this
            // registration again later.
            _deviceManager.SetNewDeviceHandler((uint)_hwndSource.Handle);

            // Four bytes from the cryptographic generator are read as a uint, reduced modulo 90000
            // to 0..89999, then offset by 10000. For example 123456 % 90000 = 33456, which gives
            // 43456.
            byte[] randomBytes = new byte[4];
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(randomBytes);
            }
            _sessionValue = 10000 + (int)(BitConverter.ToUInt32(randomBytes, 0) % 90000);
        }

        /// <summary>
        /// Releases the COM object repeatedly until its reference count reaches zero, then disposes
        /// the HwndSource, after which the hook receives no more messages. Call it last: afterwards
        /// _deviceManager is null, and nearly every public method dereferences it.
        /// </summary>
        public void Clear()
        {
            if (_deviceManager != null)
            {
                while (Marshal.IsComObject(_deviceManager) && Marshal.ReleaseComObject(_deviceManager) != 0) ;
                _deviceManager = null;
            }
            _hwndSource.Dispose();
        }

        /// <summary>
        /// Clears the firmware flag so the hook forwards all device states again, then forces the
        /// manager to register the window as new-device handler once more. On the class-factory COM
        /// error it kills DeviceManager processes and reinitializes, which replaces both the
        /// manager and the session value. Other COM error codes are ignored and non-COM exceptions
        /// propagate.
        /// </summary>
        public void FindDeviceList()
        {
            _isFirmwareProcessing = false;

            if (_deviceManager != null)
            {
                if (_hwndSource != null)
                {
                    try
                    {
                        _deviceManager.SetNewDeviceHandlerForce((uint)_hwndSource.Handle);
                    }
                    catch (COMException ex)
                    {
                        int ret = ex.ErrorCode;
                        if (ret == -2147023170) // CLASSFACTORY FAIL
                        {
                            try
                            {
                                Process[] previous = Process.GetProcessesByName("DeviceManager");
                                if (previous != null && previous.Length > 0)
                                {
                                    foreach (Process current in previous)
                                    {
                                        current.Kill();
                                    }
                                    this.Initialize();
                                }
                            }
                            catch (Exception e)
                            {
                                OBRARENLogger.Log(e.StackTrace);
                            }
                        }

                    }                    
                }
            }
        }

        /// <summary>
        /// Frees every slot, then, in list order, marks each device the manager lists as opened and
        /// raises Connected with DEVICE_EVENT_PREOPENED for it. An empty list raises nothing.
        /// </summary>
        public void InitDeviceList()
        {
            // Initialize.
            this.RemoveDeviceList();
            var deviceList = _deviceManager.GetAvailableDeviceList();
            var availableDevice = deviceList.Length;

            if (availableDevice == -1) return;

            for (int i = 0; i < deviceList.Length; i++)
            {
                // The list is an untyped Array; each element is unboxed as uint, so any other
                // element type throws InvalidCastException out of this method.
                var deviceID = (uint)deviceList.GetValue(i);
                _deviceManager.DeviceOpened(deviceID);

                var ev = new DeviceEventArgsFromCoreWraper(ConnectedEvent, (int)deviceID, "DEVICE_EVENT_PREOPENED");
                RaiseEvent(ev);
            }
        }

        private void StopConnectionAnimation(int did, DEVICESTATE deviceState)
        {
        }

        private void StartConnectionAnimation(int did, DEVICESTATE deviceState)
        {
        }

        /// <summary>
        /// Each call adds another Tick handler, so calling this twice makes one tick run Timer_Tick
        /// twice.
        /// </summary>
        private void InitTimer()
        {
            DeviceAnimationTimeout.Interval = TimeSpan.FromMilliseconds(5000);
            DeviceAnimationTimeout.Tick += new EventHandler(Timer_Tick);
            DeviceAnimationTimeout.Start();
        }

        /// <summary>
        /// Stops the timer on its first tick, so the 5000 ms interval acts as a single timeout.
        /// </summary>
        void Timer_Tick(object sender, EventArgs e)
        {
            DeviceAnimationTimeout.Stop();
            StopConnectionAnimation(0, 0);
        }

        /// <summary>
        /// Searches the manager's current list, not _deviceList. The uint element and the int
        /// argument are both widened to long for the comparison, so a negative deviceID never
        /// matches.
        /// </summary>
        public bool IsExistedDeviceID(int deviceID)
        {
            bool exist = false;

            var deviceList = _deviceManager.GetAvailableDeviceList();

            for (int i = 0; i <= deviceList.GetUpperBound(0); i++)
            {
                var deviceID2 = (uint)deviceList.GetValue(i);
                if (deviceID2 == deviceID)
                {
                    exist = true;
                    break;
                }
            }

            return exist;
        }

        /// <summary>
        /// Runs on the window's dispatcher thread for every message. Disconnect, restart and
        /// session messages are handled first, each on its own; after that, everything except
        /// UM_DEVICECHANGE and NPSM_NEWDEVICEQUERY is ignored. handled is never set, so WPF's
        /// default processing still sees every message. Any exception is traced and swallowed, and
        /// zero is returned.
        /// </summary>
        private IntPtr WIN32MessageHookProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            try
            {
                if (msg == (int)WIN32Message.UM_OBEXCOMMAND_DISCONNECT)
                {
                    // wParam carries the device id; reading it as 64-bit and then narrowing to int
                    // works for both pointer sizes.
                    int did = (int)wParam.ToInt64();
                    DeviceEventArgsFromCoreWraper ev = new DeviceEventArgsFromCoreWraper(DisconnectedEvent, did, "DEVICE_STATE_DISCONNECTED");
                    RaiseEvent(ev);
                }

                if (msg == (int)WIN32Message.UM_KIES_RESTART)
                {
                    OBRARENLogger.Log("[KiesRestart] Receive Shutdown Message");
                    // Ends the whole application on this message, not just device handling.
                    Application.Current.Shutdown();    
                }

                if (msg == (int)WIN32Message.UM_GET_SESSION)
                {
                    OBRARENLogger.Log("[devteam] UM_GET_SESSION");
                    // Answers with WM_COPYDATA to a window found by its title; if no such window
                    // exists, nothing is sent. SendMessage is synchronous, so the hook waits until
                    // the receiver has processed the data.
                    COPYDATASTRUCT cds = new COPYDATASTRUCT();
                    cds.dwData = (IntPtr)100; // function identifier 
                    cds.lpData = _sessionValue.ToString(); // data buffer
                    // cbData counts the session text in the system default ANSI code page plus one
                    // terminating byte; 43456 gives 5 + 1 = 6.
                    cds.cbData = System.Text.Encoding.Default.GetBytes(cds.lpData).Length + 1; // size of data 

                    IntPtr targetWnd = WIN32API.FindWindow(null, "Kies Event Window");
                    if(targetWnd != IntPtr.Zero)
                    {
                        WIN32API.SendMessage(targetWnd, WIN32Message.WM_COPYDATA, 0, ref cds);
                    }
                }

                // From here on only the two device messages are processed.
                if (msg != (int)WIN32Message.UM_DEVICECHANGE && msg != (int)WIN32Message.NPSM_NEWDEVICEQUERY)
                {
                    return IntPtr.Zero;
                }

                if (msg == (int)WIN32Message.UM_DEVICECHANGE)
                {
                    // For device-change messages, wParam is the device id and lParam the
                    // DEVICESTATE value.
                    int did = (int)wParam.ToInt64();
                    DEVICESTATE deviceState = (DEVICESTATE)(int)lParam;

                    OBRARENLogger.Log("[KIESDM] UM_DEVICECHANGE==>" + deviceState.ToString());

                    // During firmware processing only removal-related states pass, so connects and
                    // errors reported meanwhile are dropped without any event.
                    if (_isFirmwareProcessing)
                    {
                        if (deviceState != DEVICESTATE.DEVICE_STATE_CLOSING &&
                            deviceState != DEVICESTATE.DEVICE_STATE_DISCONNECTED &&
                            deviceState != DEVICESTATE.DEVICE_EVENT_UMS_ADDED &&
                            deviceState != DEVICESTATE.DEVICE_EVENT_REMOVED)
                        {
                            return IntPtr.Zero;
                        }
                    }

                    // Handled in its own if, separate from the chain below, none of whose branches
                    // match this state. The device is marked opened before Connected is raised. A
                    // failure shows a message box instead of reaching the outer catch.
                    if (deviceState == DEVICESTATE.DEVICE_STATE_CONNECTED)
                    {
                        try
                        {
                            OBRARENLogger.Log("[KIESDM] [CoreDeviceManagerHandler]Before AddDevice");
                            OBRARENLogger.Log("[KIESDM] [CoreDeviceManagerHandler]After AddDevice");

                            _deviceManager.DeviceOpened((uint)did);

                            OBRARENLogger.Log("[KIESDM] [CoreDeviceManagerHandler]Before DEVICE_EVENT_PREOPENED");
                            var ev = new DeviceEventArgsFromCoreWraper(ConnectedEvent, did, "DEVICE_EVENT_PREOPENED");
                            if (_isAutoConnection)
                            {
                                ev.isAutoConnection = true;
                            }

                            RaiseEvent(ev);

                            OBRARENLogger.Log("[KIESDM] [CoreDeviceManagerHandler]After DEVICE_EVENT_PREOPENED");
                        }
                        catch (System.Exception ex)
                        {
                            MessageBox.Show(ex.Message + "#############" + ex.StackTrace);
                        }
                    }

                    // The opened, initializing and two animation states are only logged.
                    if (deviceState == DEVICESTATE.DEVICE_STATE_OPENED)
                    {
                        OBRARENLogger.Log("[KIESDM] DEVICE_STATE_OPENED");
                    }
                    else if (deviceState == DEVICESTATE.DEVICE_STATE_CLOSING)
                    {
                        OBRARENLogger.Log("[KIESDM] DEVICE_STATE_CLOSING");

                        var ev = new DeviceEventArgsFromCoreWraper(DisconnectedEvent, did, "DEVICE_STATE_CLOSING");
                        RaiseEvent(ev);
                    }
                    else if (deviceState == DEVICESTATE.DEVICE_STATE_DISCONNECTED)
                    {
                        var ev = new DeviceEventArgsFromCoreWraper(DisconnectedEvent, did, "DEVICE_STATE_DISCONNECTED");

                        RaiseEvent(ev);
                    }
                    else if (deviceState == DEVICESTATE.DEVICE_EVENT_ERROR)
                    {
                        OBRARENLogger.Log("[KIESDM] DEVICE_EVENT_ERROR");
                        // The error code comes from the manager and is mapped by GetErrorMessage.
                        // An unmapped code gives an empty message, but the event is still raised.
                        // DisplayName is the device DB's NAME property.
                        uint errorCode = _deviceManager.GetDeviceError((uint)did);
                        string message = GetErrorMessage(errorCode, (uint)did);

                        var ev = new DeviceEventArgsFromCoreWraper(ErrorEvent, did, message);

                        ev.DeviceID = did;
                        ev.DisplayName = _deviceManager.getDeviceDBProperty((uint)did, "NAME");
                        ev.ErrorCode = errorCode;


                        RaiseEvent(ev);
                    }
                    else if (deviceState == DEVICESTATE.DEVICE_EVENT_UNKNOWN_ERROR)
                    {
                        // wParam holds a global atom; only its low 16 bits are used, and its name
                        // is read into a 256-character buffer. A name such as [12]ABC gives
                        // valueKey 12 and key ABC. A name without a leading bracket falls back to
                        // the atom number as valueKey and keeps the full text as key.
                        int atomValue = wParam.ToInt32();
                        int atomValueLen = 256;
                        StringBuilder atomStr = new StringBuilder(atomValueLen);
                        WIN32API.GlobalGetAtomName((ushort)atomValue, atomStr, atomValueLen);
                        string key = atomStr.ToString();

                        int valueKey = 0;

                        if (string.IsNullOrEmpty(key) || !key.StartsWith("["))
                        {
                            valueKey = atomValue;
                        }
                        else
                        {
                            // [123] id\vid_....#
                            string index = key.Substring(0, key.IndexOf(']'));
                            // Skips the prefix and its closing bracket. If the name starts with [
                            // but has no ], IndexOf returns -1, Substring throws, and the outer
                            // catch drops the message without raising an event.
                            key = key.Substring(index.Length + 1);

                            index = index.TrimStart('[').TrimEnd(']');
                            // A non-numeric index leaves valueKey at 0.
                            int.TryParse(index, out valueKey);
                        }

                        OBRARENLogger.Log("[KIESDM] DEVICE_EVENT_UNKNOWN_ERROR");
                        // Unknown-device errors are looked up by that key rather than by the
                        // hook's device id, and the key is also what the event carries as its
                        // device id.
                        uint errorCode = _deviceManager.GetUnknownDeviceError((uint)valueKey);
                        string message = GetErrorMessage(errorCode, (uint)valueKey);
                        var ev = new DeviceEventArgsFromCoreWraper(UnknownErrorEvent, valueKey, message);
                        ev.ErrorCode = errorCode;
                        ev.instance_id = key;
                        RaiseEvent(ev);
                    }
                    else if (deviceState == DEVICESTATE.DEVICE_EVENT_NOSIM_ERROR)
                    {
                        OBRARENLogger.Log("[KIESDM] DEVICE_EVENT_NOSIM_ERROR");
                        var ev = new DeviceEventArgsFromCoreWraper(NoSIMErrorEvent, did, "DEVICE_EVENT_NOSIM_ERROR");

                        RaiseEvent(ev);
                    }
                    else if (deviceState == DEVICESTATE.DEVICE_EVENT_SUBUSER_ERROR)
                    {
                        OBRARENLogger.Log("[KIESDM] DEVICE_EVENT_SUBUSER_ERROR");
                        var ev = new DeviceEventArgsFromCoreWraper(SubUserErrorEvent, did, "DEVICE_EVENT_SUBUSER_ERROR");
                        RaiseEvent(ev);
                        // SubUserError is raised first. wParam is then parsed from its decimal
                        // text; in a 64-bit process a value above int.MaxValue fails the parse,
                        // and no second event follows.
                        int atomValue = 0;
                        if (int.TryParse(wParam.ToString(), out atomValue))
                        {
                            int atomValueLen2 = 256;
                            StringBuilder atomStr2 = new StringBuilder(atomValueLen2);
                            WIN32API.GlobalGetAtomName((ushort)atomValue, atomStr2, atomValueLen2);
                            // Only a non-empty atom name produces the second event,
                            // ConnectionAniEnd.
                            if (atomStr2.Length > 0)
                            {
                                var ev2 = new DeviceEventArgsFromCoreWraper(ConnectionAniEndEvent, did, "DEVICE_EVENT_NOT_SUPPORT_DEVICE");
                                ev2.instance_id = atomStr2.ToString().ToUpper();
                                RaiseEvent(ev2);
                            }
                        }
                    }
                    else if (deviceState == DEVICESTATE.DEVICE_EVENT_WRONGDRIVER)
                    {
                        OBRARENLogger.Log("[KIESDM] DEVICE_EVENT_WRONGDRIVER");
                        var ev = new DeviceEventArgsFromCoreWraper(UnknownErrorEvent, did, "DEVICE_EVENT_WRONGDRIVER");
                        RaiseEvent(ev);
                    }
                    else if (deviceState == DEVICESTATE.DEVICE_STATE_INITIALIZING)
                    {
                        OBRARENLogger.Log("[KIESDM] DEVICE_STATE_INITIALIZING");
                    }
                    else if (deviceState == DEVICESTATE.DEVICE_EVENT_ANIMATION_STOP)
                    {
                        OBRARENLogger.Log("[KIESDM] DEVICE_EVENT_ANIMATION_STOP");
                    }
                    else if (deviceState == DEVICESTATE.DEVICE_EVENT_ANIMATION_START)
                    {
                        OBRARENLogger.Log("[KIESDM] DEVICE_EVENT_ANIMATION_START");
                    }
                    else if (deviceState == DEVICESTATE.DEVICE_EVENT_ICM_AUTO_CONNECT)
                    {
                        // Only records the flag; no event is raised for this state.
                        _isAutoConnection = true;
                    }
                    else if (deviceState == DEVICESTATE.DEVICE_EVENT_ADD_DUMMY_DEVICE)
                    {
                        // The atom name in wParam is upper-cased into instance_id, and device id 0
                        // is sent whatever did holds.
                        int atomValue = wParam.ToInt32();
                        int atomValueLen = 256;
                        StringBuilder atomStr = new StringBuilder(atomValueLen);
                        WIN32API.GlobalGetAtomName((ushort)atomValue, atomStr, atomValueLen);

                        var ev = new DeviceEventArgsFromCoreWraper(AddDummyDeviceEvent, 0, "EndConnectionAnimation");
                        ev.instance_id = atomStr.ToString().ToUpper();
                        if (_isAutoConnection)
                        {
                            ev.isAutoConnection = true;
                        }

                        RaiseEvent(ev);
                    }
                    else if (deviceState == DEVICESTATE.DEVICE_EVENT_NEW_CONNECTED)
                    {
                        OBRARENLogger.Log("[KIESDM] DEVICE_EVENT_UMS_ADDED");
                        // The did is negated here; e.g. did 3 is raised as -3.
                        int index = -did;
                        var ev = new DeviceEventArgsFromCoreWraper(UMSAddedEvent, index, "DEVICE_EVENT_UMS_ADDED");
                        RaiseEvent(ev);
                    }
                    else if (deviceState == DEVICESTATE.DEVICE_EVENT_REMOVED)
                    {
                        OBRARENLogger.Log("[KIESDM] DEVICE_EVENT_UMS_REMOVED");
                        int index = -did;
                        var ev = new DeviceEventArgsFromCoreWraper(UMSRemovedEvent, index, "DEVICE_EVENT_UMS_REMOVED");
                        RaiseEvent(ev);
                    }
                    else if (deviceState == DEVICESTATE.DEVICE_EVENT_NOT_SUPPORT)
                    {
                        OBRARENLogger.Log("[KIESDM] DEVICE_EVENT_NOT_SUPPORT_DEVICE");
                        DeviceEventArgsFromCoreWraper ev = new DeviceEventArgsFromCoreWraper(NotSupportDeviceEvent, did, "DEVICE_EVENT_NOT_SUPPORT_DEVICE");
                        RaiseEvent(ev);
                    }
                    else if (deviceState == DEVICESTATE.DEVICE_EVENT_NOT_SUPPORT_DEVICE_2X)
                    {
                        OBRARENLogger.Log("[KIESDM] DEVICE_EVENT_NOT_SUPPORT_DEVICE_2X");
                        DeviceEventArgsFromCoreWraper ev = new DeviceEventArgsFromCoreWraper(Kies3NotSupportDeviceEvent, did, "DEVICE_EVENT_NOT_SUPPORT_DEVICE_2X");
                        RaiseEvent(ev);
                    }
                    else if (deviceState == DEVICESTATE.DEVICE_EVENT_NOT_KIES4SUPPORT_DEVICE)
                    {
                        OBRARENLogger.Log("[KIESDM] DEVICE_EVENT_NOT_KIES4SUPPORT_DEVICE");
                        DeviceEventArgsFromCoreWraper ev = new DeviceEventArgsFromCoreWraper(Kies4SupportDeviceEvent, did, "DEVICE_EVENT_NOT_KIES4SUPPORT_DEVICE");
                        RaiseEvent(ev);
                    }
                    else if (deviceState == DEVICESTATE.DEVICE_EVENT_UPGRADE_SUPPORT_DEVICE)
                    {
                        OBRARENLogger.Log("[KIESDM] DEVICE_EVENT_UPGRADE_SUPPORT_DEVICE");
                        DeviceEventArgsFromCoreWraper ev = new DeviceEventArgsFromCoreWraper(KiesUpgradeSupportDeviceEvent, did, "DEVICE_EVENT_UPGRADE_SUPPORT_DEVICE");
                        RaiseEvent(ev);
                    }
                    else if (deviceState == DEVICESTATE.DEVICE_EVENT_NOTIFY_SUPPORT_DEVICE)
                    {
                        OBRARENLogger.Log("[KIESDM] DEVICE_EVENT_NOTIFY_SUPPORT_DEVICE");
                        DeviceEventArgsFromCoreWraper ev = new DeviceEventArgsFromCoreWraper(KiesNotifySupportDeviceEvent, did, "DEVICE_EVENT_NOTIFY_SUPPORT_DEVICE");
                        // wParam is read again as the id passed to GetIdentifyInfo. Only the model
                        // is used; the serial is discarded.
                        int atomValue = wParam.ToInt32();
                        string model;
                        string sn;
                        _deviceManager.GetIdentifyInfo((uint)atomValue, out model, out sn);
                        ev.DisplayName = model;
                        RaiseEvent(ev);
                    }
                    else if (deviceState == DEVICESTATE.DEVICE_EVENT_NOT_SUPPORT_PTPMODE)
                    {
                        OBRARENLogger.Log("[KIESDM] DEVICE_EVENT_NOT_SUPPORT_PTPMODE");
                        DeviceEventArgsFromCoreWraper ev = new DeviceEventArgsFromCoreWraper(NotSupportPTPModeEvent, did, "DEVICE_EVENT_NOT_SUPPORT_PTPMODE");
                        RaiseEvent(ev);
                    }
                    else if (deviceState == DEVICESTATE.DEVICE_STATE_AVAILABLE)
                    {
                        int atomValue = 0;
                        // Same atom handling as the sub-user branch: the decimal text of wParam is
                        // parsed, and only a non-empty atom name raises ConnectionAniEnd.
                        if (int.TryParse(wParam.ToString(), out atomValue))
                        {
                            int atomValueLen = 256;
                            StringBuilder atomStr = new StringBuilder(atomValueLen);
                            WIN32API.GlobalGetAtomName((ushort)atomValue, atomStr, atomValueLen);
                            if (atomStr.Length > 0)
                            {
                                var ev = new DeviceEventArgsFromCoreWraper(ConnectionAniEndEvent, did, "DEVICE_EVENT_NOT_SUPPORT_DEVICE");
                                ev.instance_id = atomStr.ToString().ToUpper();
                                RaiseEvent(ev);
                            }
                        }
                    }
                    else if (deviceState == DEVICESTATE.DEVICE_EVENT_NOINSTALLED_ACTIVESYNC)
                    {
                        // The flag is set before raising and never cleared, so later occurrences
                        // of this state are ignored for the lifetime of the instance.
                        if (_isPopupActiveSync == false)
                        {
                            _isPopupActiveSync = true;
                            var ev = new DeviceEventArgsFromCoreWraper(NotinstalledActiveSync, did, "DEVICE_EVENT_NOT_SUPPORT_DEVICE");
                            RaiseEvent(ev);
                        }
                    }
                    else if (deviceState == DEVICESTATE.DEVICE_EVENT_ICM_DEV_ARRIVAL)
                    {
                        // Deferred with BeginInvoke, so the event is raised after the hook returns
                        // rather than inside it; device id -1 is sent.
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(
                            delegate()
                            {
                                OBRARENLogger.OutputDebugString("[KIESDM] DEVICE_EVENT_ICM_DEV_ARRIVAL");
                                var ev = new DeviceEventArgsFromCoreWraper(NotSupportDeviceEvent, -1, "DEVICE_EVENT_ICM_DEV_ARRIVAL");
                                RaiseEvent(ev);
                            }));
                    }
                    else if (deviceState == DEVICESTATE.DEVICE_EVENT_SERIALPORT_START)
                    {
                        var serial = new DeviceEventArgsFromCoreWraper(SerialDeviceItemEvent, 0, "DEVICE_EVENT_SERIALDEVICE");
                        serial.Message = "START";
                        RaiseEvent(serial);
                    }
                    else if (deviceState == DEVICESTATE.DEVICE_EVENT_SERIALPORT_END)
                    {
                        var serial = new DeviceEventArgsFromCoreWraper(SerialDeviceItemEvent, 0, "DEVICE_EVENT_SERIALDEVICE");
                        serial.Message = "END";
                        RaiseEvent(serial);
                    }
                    else if (deviceState == DEVICESTATE.DEVICE_EVENT_SERIALPORT_ITEM) // serial port
                    {
                        // The atom name is forwarded only if it contains a pipe after its first
                        // character. COM3|name has the pipe at index 4 and is raised; |name has it
                        // at index 0 and is dropped, as is an empty name.
                        int atomValue = wParam.ToInt32();
                        int atomValueLen = 256;
                        StringBuilder atomStr = new StringBuilder(atomValueLen);
                        WIN32API.GlobalGetAtomName((ushort)atomValue, atomStr, atomValueLen);
                        string itemValue = atomStr.ToString();
                        if (itemValue != null
                            && itemValue.IndexOf("|") > 0)
                        {
                            var serial = new DeviceEventArgsFromCoreWraper(SerialDeviceItemEvent, 0, "DEVICE_EVENT_SERIALDEVICE");
                            serial.instance_id = itemValue;
                            serial.Message = "ITEM";
                            RaiseEvent(serial);
                        }
                    }
                }
                else if (msg == (int)WIN32Message.NPSM_NEWDEVICEQUERY)
                {
                    // The query is processed synchronously inside the hook, including device-DB
                    // creation; only the schema work runs in the background.
                    OnNewDeviceQuery(wParam, lParam);
                }
                else
                {
                    OBRARENLogger.Log("[KIESDM] UM_DEVICECHANGE");
                }

                return IntPtr.Zero;
            }
            catch (Exception exc)
            {
                Trace.WriteLine("[KIESDM] " + exc.StackTrace);
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// Maps a manager error code to localized text. Codes 1, 4, 5 and 14 share the
        /// no-response-and-reboot text, and 6 and 11 share the no-SIM text. Any code not listed
        /// returns an empty string.
        /// </summary>
        private string GetErrorMessage(uint errorcode, uint did)
        {
            string result = "";
                   
            if (errorcode == 5)
            {
                result = Res.MSG_DeviceNoResponse + "\n" + Res.MSG_DeviceReboot;
            }
            else if (errorcode == 14)
            {
                result = Res.MSG_DeviceNoResponse + "\n" + Res.MSG_DeviceReboot;
            }
            else if (errorcode == 6)
            {
                result = Res.MSG_DeviceNoSIM;
            }
            else if (errorcode == 10)
            {
                result = Res.MSG_NotSupporteDevice;
            }
            else if (errorcode == 11)
            {
                result = Res.MSG_DeviceNoSIM;
            }
            else if (errorcode == 1)
            {
                result = Res.MSG_DeviceNoResponse + "\n" + Res.MSG_DeviceReboot;
            }
            else if (errorcode == 4)
            {
                result = Res.MSG_DeviceNoResponse + "\n" + Res.MSG_DeviceReboot;
            }
            else if (errorcode == 17)
            {
                result = Res.MSG_DeviceNoMemoryCard;
            }
            else if (errorcode == 22) //power is not enough
            {
                result = Res.MSG_DeviceLowBattery;
            }
            else if (errorcode == 23) //'mtp_device_locked
            {
                result = Res.MSG_DeviceLocked;
            }
            else if (errorcode == 25) // win 7, win 8 다국어버전 설치시
            {
                // Code 25 depends on the OS version: 6.2 gets the localized not-supported text,
                // and every other version gets the literal DMI_MSG_INVALID_INSTALLATION key
                // instead of a translated message.
                if (System.Environment.OSVersion.Version.Major == 6
                       && System.Environment.OSVersion.Version.Minor == 2) // win 8
                {
                    result = Res.MSG_NotSupportedDevice1 + Res.MSG_NotSupportedDevice2;
                }
                else // win7 non english
                {
                    result = "DMI_MSG_INVALID_INSTALLATION";
                }
            }
            else if (errorcode == 7)
            {
                result = Res.MSG_DeviceAccessErrorBT;
            }
            else if (errorcode == 31) // SECURITY_MANAGE
            {
                result = Res.MSG_SecurityArea;
            }
            else if (errorcode == 32)
            {
                result = Res.MSG_NotSupportedConnection1 + Res.MSG_NotSupportedConnection11
                    + "\r\n" + Res.MSG_CheckUSBSetting1 + "\r\n" + Res.MSG_CheckUSBSetting2;
            }

            return result;
        }

        /// <summary>
        /// Calls UseSmartRelease on a new connection list for this process id; OnNewDeviceQuery and
        /// AddDevice call it before working with a connection.
        /// </summary>
        private void UseSmartRelease()
        {
            int currentPID = Process.GetCurrentProcess().Id;

            ConnectionList cl = new ConnectionListClass();
            cl.UseSmartRelease((uint)currentPID);
        }

        /// <summary>
        /// Reads the ProductID property and requires PID_ somewhere after index 0; the four
        /// characters after it are parsed as hex. For ...&amp;PID_5123... this gives 20771, inside
        /// the MP3 range. Fewer than four characters after PID_ throw ArgumentOutOfRangeException,
        /// and non-hex text throws FormatException; neither is caught here.
        /// </summary>
        public bool IsMP3(Connection connection)
        {
            //DevConinfo
            string productID = connection.GetProperty("ProductID");
            if (productID != null && productID.IndexOf("PID_") > 0)
            {
                productID = productID.Substring(productID.IndexOf("PID_") + 4, 4);
                int pid = Int32.Parse(productID, System.Globalization.NumberStyles.HexNumber);
                if (pid >= MP3_PID_MIN && pid <= MP3_PID_MAX)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Looks up the connection for this cid and the current process, then returns its type. The
        /// new ConnectionClass is replaced by the out value, and a null result makes
        /// GetConnectionType throw NullReferenceException.
        /// </summary>
        public ConnectionManagerLib.CONNECTIONTYPE  GetConnectioinTypeByCID(int cid)
        {
            ConnectionManagerLib.CONNECTIONTYPE type;
            ConnectionManagerLib.Connection connection =  new ConnectionManagerLib.ConnectionClass();
            ConnectionManagerLib.ConnectionList connectionList = new ConnectionManagerLib.ConnectionListClass();
            int pid = System.Diagnostics.Process.GetCurrentProcess().Id;
            connectionList.GetConnection((uint)cid, (uint)pid, out connection);
            connection.GetConnectionType(out type);
            return type;
        }

        /// <summary>
        /// Decides whether a newly reported device is handled. wParam is the device id, and lParam
        /// chooses which not-supported event is raised. The model needs a registered DCAProgID and
        /// approval; a DEVCONINFO base model may stand in for it, and a few connection types, or an
        /// OBEX EMERGENCY model, pass without one. Accepted devices get a device-DB id under lock,
        /// then schema preparation and InitDevice run on a BackgroundWorker.
        /// </summary>
        private void OnNewDeviceQuery(IntPtr wParam, IntPtr lParam)
        {
            int did = wParam.ToInt32();
            uint devId = 0;            

            string model;
            string serial;
            // GetSupportType returns the model's DCAProgID, or an empty string when the model has
            // none or the lookup fails.
            _deviceManager.GetIdentifyInfo((uint) did, out model, out serial);
            string supportType = GetSupportType(model);            
            Connection conn = new ConnectionClass();
            ConnectionList connList = new ConnectionListClass();
            var pid = System.Diagnostics.Process.GetCurrentProcess().Id;
            connList.GetConnection((uint) did, (uint) pid, out conn);
            ConnectionManagerLib.CONNECTIONTYPE type;
            conn.GetConnectionType(out type);
            string strHardwareID;
            conn.GetHardwareID(out strHardwareID);

            UseSmartRelease();
            string model2 = string.Empty;
            // An unapproved MP3, recognized by ProductID, is dropped silently with no event when
            // its hardware id contains MICROSD. Otherwise it continues with MP3 DEFAULT as its
            // base model, which is written to the device DB later; the support checks below still
            // apply to it.
            if (IsMP3(conn) == true && IsApprovalModel(model) == false)
            {                                
                if (strHardwareID != null && strHardwareID.Contains("MICROSD") == true)
                {
                    return;
                }
                model2 = "MP3 DEFAULT";
            }

            if (string.IsNullOrEmpty(supportType))
            {
                // Fallback when the model has no ProgID: a DEVCONINFO property containing base
                // names a substitute model in parentheses after that word.
                string devConifInfo = conn.GetProperty("DEVCONINFO");

                if (!string.IsNullOrEmpty(devConifInfo) && devConifInfo.ToLower().Contains("base"))
                {
                    try
                    {
                        int indexOfBase = devConifInfo.ToLower().IndexOf("base");
                        // The index is found in the lower-cased text but applied to the original;
                        // both have the same length for ASCII. For ...BASE(ABC123), the remainder
                        // is (ABC123), ) sits at index 7, and Substring(1, 6) gives ABC123, which
                        // replaces model and is checked again. If no ) follows at index 1 or
                        // later, model2 keeps the whole remainder, and that is what gets written
                        // as BaseModel.
                        model2 = devConifInfo.Substring(indexOfBase + 4);
                        indexOfBase = model2.IndexOf(")");
                        if (indexOfBase >= 1)
                        {
                            model2 = model2.Substring(1, indexOfBase - 1);
                            supportType = GetSupportType(model2);
                            model = model2;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }                
            
            if (string.IsNullOrEmpty(supportType))
            {                
                // Still no ProgID: an OBEX connection with model EMERGENCY, and the five
                // connection types listed in the switch, break out and go on to DB creation. Any
                // other type closes the connection and the query ends here.
                if (type == CONNECTIONTYPE.CONNECTION_TYPE_OBEX 
                    && model == "EMERGENCY")
                {
                    //Keep connecting
                }
                else
                {
                    switch (type)
                    {
                        case CONNECTIONTYPE.CONNECTION_TYPE_FENLEVEL:
                            //browsing mode is used to this type of connection.
                            break;
                        case CONNECTIONTYPE.CONNECTION_TYPE_USB_DUN:
                            //browsing mode is used to this type of connection.
                            break;
                        case CONNECTIONTYPE.CONNECTION_TYPE_VSP:
                            //browsing mode is used to this type of connection.
                            break;
                        case CONNECTIONTYPE.CONNECTION_TYPE_SYMBIAN:
                            //browsing mode is used to this type of connection.
                            break;
                        case CONNECTIONTYPE.CONNECTION_TYPE_HSP:
                            //browsing mode is used to this type of connection.
                            break;
                        default:
                            conn.Close();
                            conn = null;                  

                            // An lParam of zero selects the 2X not-supported event and any other
                            // value selects the plain NotSupportDevice event; both carry the
                            // localized not-supported text.
                            if (lParam.ToInt32() == 0)
                            {
                                var cevent = new DeviceEventArgsFromCoreWraper(Kies3NotSupportDeviceEvent, did, Res.MSG_NotSupporteDevice);
                                RaiseEvent(cevent);
                            }
                            else
                            {
                                var cevent = new DeviceEventArgsFromCoreWraper(NotSupportDeviceEvent, did, Res.MSG_NotSupporteDevice);
                                RaiseEvent(cevent);
                            }

                            return;
                    }
                }
            }
            else
            {
                // A model with a ProgID must still be approved, through the model DB or the
                // registry overrides in IsApprovalModel. Otherwise the connection is closed and
                // Error is raised.
                if (IsApprovalModel(model) == false)
                {
                    conn.Close();
                    conn = null;
                    var ev = new DeviceEventArgsFromCoreWraper(ErrorEvent, did, Res.MSG_NotSupporteDevice);

                    RaiseEvent(ev);
                    return;
                }
            }
            
            // Locking on this instance serializes device-DB creation with any other code that
            // locks the same object. A devId below 1 means no entry was created: the connection is
            // closed and Error is raised.
            lock (this)
            {
                _deviceManager.CreateDeviceDB((uint)did, out devId);

                // InValid device DB
                if (devId < 1)
                {
                    conn.Close();
                    conn = null;
                    var ev = new DeviceEventArgsFromCoreWraper(ErrorEvent, did, Res.MSG_DeviceDB_CreateFail + "!!");

                    RaiseEvent(ev);

                    return;
                }

                //BaseModel changed
                if (!string.IsNullOrEmpty(model2))
                {
                    // model2 is set only for the MP3 default or a DEVCONINFO base model, so only
                    // those cases override BaseModel.
                    _deviceManager.setDeviceDBProperty(devId, "BaseModel", model2);
                }
            }

            // The worker receives both ids: _cid is the connection id from the query and _did the
            // new device-DB id. Its completion handler does nothing, so an exception thrown by
            // CreateDB2 stays in the completed event args and is not reported.
            IDParam par = new IDParam();
            par._cid = did;
            par._did = devId;

            BackgroundWorker createDBWorker = new BackgroundWorker();
            createDBWorker.DoWork += new DoWorkEventHandler(CreateDB2);
            createDBWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(CreateDB2_Complete);
            createDBWorker.WorkerReportsProgress = true;
            createDBWorker.RunWorkerAsync(par);
        }

        /// <summary>
        /// Thread body: prepares the data schemas off the UI thread, then uses the blocking
        /// Dispatcher.Invoke so that Connected with NPSM_NEWDEVICEQUERY is raised on the window's
        /// thread, where RaiseEvent must run. The argument must be a boxed uint.
        /// </summary>
        private void CreateDB(object obj)
        {
            uint did = (uint)obj;
            this.AddSync(did, true);

            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
            delegate()
            {
                DeviceEventArgsFromCoreWraper ev = new DeviceEventArgsFromCoreWraper(ConnectedEvent, (int)did, "NPSM_NEWDEVICEQUERY");

                RaiseEvent(ev);
            }));
        }

        /// <summary>
        /// Runs on a thread-pool thread: schemas are prepared for the device-DB id, then InitDevice
        /// is called with the connection id. No event is raised here, and both calls reach the
        /// manager from outside the UI thread.
        /// </summary>
        private void CreateDB2 (object sender, DoWorkEventArgs e)
        {
            IDParam par = e.Argument as IDParam;
            uint devId = par._did;
            int did = par._cid;

            this.AddSync(devId, true);          
            _deviceManager.InitDevice((uint)did);
        }

        void CreateDB2_Complete(object sender, RunWorkerCompletedEventArgs e)
        {
        }
        
        /// <summary>
        /// Returns the value the manager writes into the out parameter.
        /// </summary>
        public int CheckDevAuth(uint did)
        {
            int authType = 0;

            _deviceManager.CheckDevAuth((uint)did, out authType);

            return authType;
        }

        /// <summary>
        /// Allows a device only when the DRIVE value under its DeviceDB registry key names a drive
        /// with a positive total size. A missing key gives null and a missing value gives an empty
        /// string. Both throw at Substring, as does a not-ready drive when TotalSize is read, and
        /// every such failure returns false.
        /// </summary>
        private bool CheckDrive(int did)
        {
            bool allow = true;

            try
            {
                string strKey = string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", did);
                string drive = (string)Registry.GetValue(strKey, "DRIVE", "");
                string driveLetter = drive.Substring(0, 1).ToUpper();

                DriveInfo di = new DriveInfo(driveLetter);

                long tSize = di.TotalSize;

                if (tSize > 0)
                {
                    allow = true;
                }
                else
                {
                    allow = false;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("[KIESDM] " + ex.Message + ex.StackTrace);
                allow = false;
            }

            return allow;
        }

        /// <summary>
        /// Records a device in a slot of _deviceList, writes its DevicePlatform registry value,
        /// runs any supplied or pending mode change, and finally marks the device opened. Returns
        /// true when DeviceOpened was called, and also when no slot was available. Returns false
        /// when the device was closed, a mode change is still pending, or an error occurred.
        /// </summary>
        private bool AddDevice(int did)
        {
            try
            {
                UseSmartRelease();

                int index = -1;
                // Identity table, so indexes[i] is simply i.
                var indexes = new uint[(int)MAX_DEVICE] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };
                for (uint i = 0; i < MAX_DEVICE; ++i)
                {
                    // A slot already holding this did is reused; a did of -1 marks a free slot.
                    if (_deviceList[indexes[i]].did == did)
                    {
                        index = (int)i;
                        break;
                    }
                }

                for (uint i = 0; i < MAX_DEVICE; ++i)
                {
                    if (index > -1)
                    {
                        // With a known slot, i jumps straight to it and its record is overwritten;
                        // otherwise the first free slot is taken.
                        i = (uint)index;
                    }

                    // If there is new device info..
                    if (_deviceList[indexes[i]].did == -1 || _deviceList[indexes[i]].did == did)
                    {
                        CDeviceInfo devInfo = new CDeviceInfo(did);
                        devInfo.MakeName();

                        // Information
                        ConnectionManagerLib.CONNECTIONTYPE ctype = devInfo.GetConnectionType();
                        int dtype = (int)devInfo.GetDeviceType();
                        string name = devInfo.GetName();
                        string model = devInfo.GetModelName();
                        string drive = devInfo.GetDrive();
                        string sn = devInfo.GetSN();
                        string devicecategory = devInfo.GetDCAProgID();

                        _deviceList[indexes[i]].model = model;
                        _deviceList[indexes[i]].sn = sn;
                        _deviceList[indexes[i]].strDCAProgID = devicecategory;

                        // Device Platform and Name registry..                        
                        if (devicecategory.ToUpperInvariant().Contains("MITSOBEX") &&
                            (ctype == CONNECTIONTYPE.CONNECTION_TYPE_OBEX ||
                             ctype == CONNECTIONTYPE.CONNECTION_TYPE_ATOBEX ||
                             ctype == CONNECTIONTYPE.CONNECTION_TYPE_MITSUBISHI))
                        {
                            // Tier one, for the first tested ProgID marker on one of the three
                            // listed connection types: the model DB value is used, or else ADKR or
                            // ADGSM is derived from the operator in the model name. The kt test
                            // matches any operator text containing kt, so xkty also gives ADKR.
                            string strKey = string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", did);

                            string devicePlatform = devInfo.GetModelDBProperty("DevicePlatform");
                            if (devicePlatform != null)
                            {
                                Registry.SetValue(strKey, "DevicePlatform", devicePlatform);
                            }
                            else
                            {
                                string operatorKor = ModeManager.GetOperatorFromModelName(model).ToLower();
                                if(operatorKor.Contains("skt")
                                    || operatorKor.Contains("kt")
                                    || operatorKor.Contains("lgt"))
                                {
                                    Registry.SetValue(strKey, "DevicePlatform", "ADKR");
                                }
                                else
                                {
                                    Registry.SetValue(strKey, "DevicePlatform", "ADGSM");
                                }                                    
                            }                                
                        }
                        else if ((devicecategory.ToUpper().Contains("OBEX") &&
                                  !devicecategory.ToUpper().Contains("ATOBEX") &&
                                  ctype == CONNECTIONTYPE.CONNECTION_TYPE_OBEX) ||
                                 ctype == CONNECTIONTYPE.CONNECTION_TYPE_ATOBEX ||
                                 ctype == CONNECTIONTYPE.CONNECTION_TYPE_MITSUBISHI)
                        {
                            // Tier two, for other OBEX ProgIDs except ATOBEX on an OBEX
                            // connection, or for the other two connection types named in the
                            // condition: the model DB value is used, with a fixed default string
                            // when it is null.
                            string strKey = string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", did);
                            string devicePlatform = devInfo.GetModelDBProperty("DevicePlatform");
                            if (devicePlatform != null)
                            {
                                Registry.SetValue(strKey, "DevicePlatform", devicePlatform);
                            }
                            else
                            {
                                Registry.SetValue(strKey, "DevicePlatform", "Qualcomm");
                            }
                        }
                        else
                        {
                            // Tier three writes a platform only for these combinations: DU ProgIDs
                            // on OBEX, VSP or ACM connections; MP3 or camera devices on FENLEVEL;
                            // MP3 devices on USB DUN; and WM ProgIDs on MTP. Every other
                            // combination leaves the registry unchanged.
                            if (ctype == CONNECTIONTYPE.CONNECTION_TYPE_OBEX)
                            {
                                if (devicecategory.ToUpper().Contains("DU"))
                                {
                                    string strKey = string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", did);
                                    Registry.SetValue(strKey, "DevicePlatform", "Qualcomm_Korea");
                                }
                            }
                            else if (ctype == CONNECTIONTYPE.CONNECTION_TYPE_FENLEVEL)
                            {
                                DEVICETYPE deviceType = devInfo.GetDeviceType();
                                if (deviceType == DEVICETYPE.DEVICE_TYPE_MP3)
                                {
                                    string strKey = string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", did);
                                    Registry.SetValue(strKey, "DevicePlatform", "MP3");
                                }
                                else if (deviceType == DEVICETYPE.DEVICE_TYPE_CAMERA) //Camera
                                {
                                    string strKey = string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", did);
                                    Registry.SetValue(strKey, "DevicePlatform", "CAMERA");
                                }
                            }
                            else if (ctype == CONNECTIONTYPE.CONNECTION_TYPE_USB_DUN)
                            {
                                DEVICETYPE deviceType = devInfo.GetDeviceType();
                                if (deviceType == DEVICETYPE.DEVICE_TYPE_MP3)
                                {
                                    string strKey = string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", did);
                                    Registry.SetValue(strKey, "DevicePlatform", "MP3");
                                }
                            }
                            else if (ctype == CONNECTIONTYPE.CONNECTION_TYPE_VSP)
                            {
                                if (devicecategory.ToUpper().Contains("DU"))
                                {
                                    string strKey = string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", did);
                                    Registry.SetValue(strKey, "DevicePlatform", "Qualcomm_Korea");
                                }
                            }
                            else if (ctype == CONNECTIONTYPE.CONNECTION_TYPE_ACM)
                            {
                                if (devicecategory.ToUpper().Contains("DU"))
                                {
                                    string strKey = string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", did);
                                    Registry.SetValue(strKey, "DevicePlatform", "Qualcomm_Korea");
                                }
                            }
                            else if (ctype == CONNECTIONTYPE.CONNECTION_TYPE_MTP)
                            {
                                if (devicecategory.ToUpper().Contains("WM"))
                                {
                                    string strKey = string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", did);
                                    Registry.SetValue(strKey, "DevicePlatform", "WinCE");
                                    try
                                    {
                                        if (model != null)
                                        {
                                            // && binds tighter than ||, so the third test is an SH
                                            // prefix together with a hyphen at index 3. Models
                                            // shorter than the checked positions throw inside the
                                            // try, and the value written earlier stays.
                                            if (model.Substring(0, 3) == "SCH" //스마트폰
                                                || model.Substring(0, 3) == "SPH" //갤스1
                                                || model.Substring(0, 2) == "SH" && model.Substring(3, 1) == "-") //스케치
                                            {
                                                Registry.SetValue(strKey, "DevicePlatform", "WinKR");
                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                        }

                        // An FENLEVEL device with an empty name gets a fixed display name, which is
                        // also written back to the device database.
                        if (name.Length == 0 && ctype == CONNECTIONTYPE.CONNECTION_TYPE_FENLEVEL)
                        {
                            name = "MMC Storage";
                            _deviceManager.setDeviceDBProperty((uint)did, "Name", name);
                        }

                        //FILL PROPERTIES
                        _deviceList[indexes[i]].did = did;
                        // The slot's did is written only now, but model, sn and the ProgID were
                        // already written above, so an exception in between leaves a slot with
                        // mixed data.
                        _deviceList[indexes[i]].name = name;
                        _deviceList[indexes[i]].dtype = dtype;
                        _deviceList[indexes[i]].ctype = (int)ctype;

                        // Process Option
                        bool bCompositeDevice = _Parent.IsCompositeDevice(did);
                        bool bKookpanMMDA = _Parent.IsKookpanMMDA(did);
                        bool bKookpanModem = _Parent.IsKookpanModem(did);
                        
                        // Mode-change handling runs for non-composite OBEX devices with a
                        // DeviceDataDU ProgID when no change is pending. _Parent must be set,
                        // because the three queries just above use it.
                        if (!_modechanging && devicecategory.Contains("DeviceDataDU") &&
                            ctype == CONNECTIONTYPE.CONNECTION_TYPE_OBEX && bCompositeDevice == false)
                        {
                            // When the model supplies mode change, a slot flagged bRequestClose is
                            // invalidated and closed. Otherwise m_CurIndex is pointed at this
                            // slot, SupplyModeChange fills m_mcInfo, and a switch to PC-manager
                            // mode is requested, which also sets _modechanging.
                            string strSupplyModeChange = devInfo.GetModelDBProperty("Supply ModeChange");
                            if (strSupplyModeChange == "true") //Changable!!
                            {
                                if (_deviceList[indexes[i]].bRequestClose)
                                {
                                    _deviceList[indexes[i]].dtype = (int)DEVICETYPE.DEVICE_TYPE_INVALID;
                                    _deviceManager.CloseRequest((uint)did);
                                    return false;
                                }

                                m_CurIndex = indexes[i];
                                SupplyModeChange((uint)_deviceList[m_CurIndex].did);

                                TryModeChange(_deviceList[indexes[i]].did, MODECHANGE.ID_POPUP_MODECHANGE_PCMANAGER);
                            }
                            else
                            {
                                // Models without supplied mode change get TEMPORARY_IMEI. Inside
                                // an app domain whose friendly name contains FirmwareUpdate, the
                                // device is reported at once with DEVICE_EVENT_FIRMWARE and the
                                // parent's stored hardware id is cleared.
                                _deviceManager.setDeviceDBProperty((uint)did, "TEMPORARY_IMEI", "true");
                                string friendlyName = AppDomain.CurrentDomain.FriendlyName;
                                if (friendlyName.Contains("FirmwareUpdate"))//FU
                                {
                                    _Parent.EndOfUSBHWID(did);
                                    Trace.WriteLine("[KIESDM] DEVICE_EVENT_FIRMWARE==>closedDID == did");
                                    var ev = new DeviceEventArgsFromCoreWraper(ConnectedEvent, did, "DEVICE_EVENT_FIRMWARE");
                                    this.RaiseEvent(ev);
                                    _Parent._fusUSBHWID = "";
                                }
                            }
                        }

                        // Because TryModeChange sets _modechanging, this block also runs in the
                        // same call right after a supplied change was requested. The device's mode
                        // is compared with the slot's TargetMode: a mismatch requests the change
                        // again and returns false, and a match clears the flag and lets the open
                        // continue. Any exception, such as a null CONNECTIONTYPE in
                        // GetCurrentMode, returns false.
                        if (_modechanging)
                        {
                            try
                            {
                                MODECHANGE mode = GetCurrentMode((uint)did);
                                if (mode != _deviceList[indexes[i]].TargetMode)
                                {
                                    m_CurIndex = indexes[i];
                                    TryModeChange(did, _deviceList[indexes[i]].TargetMode);
                                    return false;
                                }
                                else if (mode == _deviceList[indexes[i]].TargetMode)
                                {
                                    _modechanging = false;
                                }
                            }
                            catch (Exception)
                            {
                                return false;
                            }
                        }

                        // Adding.
                        try
                        {
                            // If the model DB marks the target model as supplying mode change, its
                            // NPS Mode is copied into the device DB as PCSTUDIO. A null NPS Mode
                            // throws and takes the catch below.
                            ModelDB model_db = new ModelDBClass();
                            string target_name_from_reg = devInfo.GetModelDBTargetName();
                            var model_info_from_reg = model_db.getModel(target_name_from_reg);
                            string supplyModeChange = model_info_from_reg.getProperty("Supply ModeChange");
                            if (supplyModeChange == "true")
                            {
                                string nps_mode_from_reg = model_info_from_reg.getProperty("NPS Mode");
                                if (nps_mode_from_reg.Length > 0)
                                {
                                    _deviceManager.setDeviceDBProperty((uint)did, "PCSTUDIO", nps_mode_from_reg);
                                }
                            }

                            // Only the arrival, connecting and opened states continue. Any other
                            // state frees the slot, asks the manager to close the device, and
                            // returns false.
                            DEVICESTATE state = devInfo.GetDeviceState();
                            if (state != DEVICESTATE.DEVICE_STATE_ARRIVAL //초기 ARRIVAL 이벤트
                                && state != DEVICESTATE.DEVICE_STATE_CONNECTING //CONNECT 이벤트
                                && state != DEVICESTATE.DEVICE_STATE_OPENED) //OPEN 이벤트
                            {                                
                                _deviceList[indexes[i]].did = -1;                                
                                _deviceManager.CloseRequest((uint)did);
                                return false;                                
                            }
                        }
                        catch (Exception)
                        {
                            // A failure in the model DB or state lookup does not block the device:
                            // it is still marked opened and true is returned.
                            _deviceManager.DeviceOpened((uint)did);
                            return true;
                        }
                        

                        _deviceManager.DeviceOpened((uint)did);
                        return true;
                    }
                }

            }
            catch (NullReferenceException nre)
            {
                // A NullReferenceException anywhere above returns false without the
                // StopConnectionAnimation call that other exceptions get.
                Trace.WriteLine("[KIESDM] " + nre.StackTrace);
                return false;
            }
            catch (Exception e)
            {
                Trace.WriteLine("[KIESDM] " + e.Message);
                StopConnectionAnimation(did, DEVICESTATE.DEVICE_EVENT_ERROR);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns false only when the manager returns 0. response is whatever the manager wrote,
        /// even on failure.
        /// </summary>
        public bool RunATCommand(int did, string request, out string response)
        {
            bool result = true;

            string async;

            int ret = ((IDeviceManager)_deviceManager).RunATCommand((uint)did, request, out async);

            response = async;

            if (ret == 0)
            { 
                result = false;
            }
            else
            { 
                result = true; 
            }

            return result;
        }
        
        /// <summary>
        /// Requests that a device switch to the given mode. _modechanging is set before any check,
        /// so it stays true even when the method returns because the mode is UNKNOWN, already
        /// current, or not handled. TargetMode is stored in slot m_CurIndex rather than looked up
        /// from deviceID, so m_CurIndex must already point at that device.
        /// </summary>
        public void TryModeChange(int deviceID, MODECHANGE mode)
        {
            MODECHANGE currentmode = GetCurrentMode((uint)deviceID);
            MODECHANGE changemode = mode;
            string nps_mode = "";
	        _modechanging = true;	

	        if(changemode != MODECHANGE.UNKNOWN)
	        {
                if (currentmode == changemode)
                    return;

                m_ModechangeDID = deviceID;

                _deviceList[m_CurIndex].TargetMode = mode; //added for START-STOP-START

		        // From a closed modem mode, the device is first asked to open and the method
		        // returns without setting a mode. AddDevice retries the change while _modechanging
		        // is set and the mode differs from TargetMode.
		        if(currentmode == MODECHANGE.ID_POPUP_MODECHANGE_MODEM)
                {
                    if (_deviceManager != null)
                    { 
                        DEVICESTATE status = ((IDeviceManager)_deviceManager).GetDeviceState((uint)deviceID);

                        if(status != DEVICESTATE.DEVICE_STATE_OPENED)
                        {
                            ((IDeviceManager)_deviceManager).OpenRequest((uint)deviceID);
                            return;
                        }
                    }
                }
		

		        switch(changemode)
		        {
                    // PC-manager mode uses the model's own NPS Mode, and any value containing
                    // MODEM is sent as AT. A null NPS Mode throws NullReferenceException out of
                    // this method.
                    case MODECHANGE.ID_POPUP_MODECHANGE_PCMANAGER:
                            CDeviceInfo device = new CDeviceInfo(m_ModechangeDID);
                            nps_mode = device.GetModelDBProperty("NPS Mode");

                            if(nps_mode.Contains("MODEM"))
                                nps_mode = "AT";
			                break;
		            case MODECHANGE.ID_POPUP_MODECHANGE_UMS:
			            nps_mode = "UMS";
			            break;
		            case MODECHANGE.ID_POPUP_MODECHANGE_MTP:
			            nps_mode = "MTP";
			            break;
		            case MODECHANGE.ID_POPUP_MODECHANGE_MODEM:
                    case MODECHANGE.ID_POPUP_MODECHANGE_OPENED_MODEM:
                        CDeviceInfo cdev = new CDeviceInfo(deviceID);

                        ConnectionManagerLib.CONNECTIONTYPE type = cdev.GetConnectionType();

                        // Only the inner if belongs to this condition. For an OBEX connection
                        // whose current mode is 0 or opened modem, a close request replaces the
                        // mode change, nps_mode stays empty, and nothing is sent below.
                        if (currentmode == 0 || currentmode == MODECHANGE.ID_POPUP_MODECHANGE_OPENED_MODEM)
                            if (type == ConnectionManagerLib.CONNECTIONTYPE.CONNECTION_TYPE_OBEX)
                            {
                                _deviceManager.CloseRequest((uint)deviceID);
                                m_ModechangeDID = -1;
                                break;
                            }
                        nps_mode = "AT";
			            break;
                    case MODECHANGE.ID_POPUP_MODECHANGE_MUSIC:
                        nps_mode = "MUSIC";
			            break;
                    // Home and business only record nTwoPhoneMode; nps_mode stays empty, so no
                    // call reaches the device.
                    case MODECHANGE.ID_POPUP_MODECHANGE_HOME:
				        m_mcInfo.nTwoPhoneMode = 1;	
			            break;
		            case MODECHANGE.ID_POPUP_MODECHANGE_BUSINESS:
				        m_mcInfo.nTwoPhoneMode = 2;
				        break;
                    default:
                        return;
		        }

		        if(nps_mode.Length > 0)
                {
                    try
                    {

                        // SetPhoneMode2's result is discarded, and exceptions are shown in a
                        // message box instead of being propagated.
                        int ret = _deviceManager.SetPhoneMode2((uint)deviceID, nps_mode, null);

                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace);
                    }
                }
	        }
        }
        
        /// <summary>
        /// A deviceID of -1 selects the manager's test profile for the category. A null profile
        /// returns false with devProfile null, and an exception also returns false.
        /// </summary>
        public bool GetDeviceProfile(int deviceID, string category, out DeviceManagerLib.DeviceProfile devProfile)
        {
            try
            {
                if(deviceID == -1)
                    _deviceManager.GetTestDeviceProfile(category, out devProfile);
                else
                    _deviceManager.GetDeviceProfile((uint)deviceID, category, out devProfile);

                if (devProfile == null)
                    return false;
            }
            catch (Exception ex)
            {
                devProfile = null;
                Trace.WriteLine("[KIESDM] " + ex.StackTrace);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same contract as GetDeviceProfile, without the test-profile case.
        /// </summary>
        public bool SetDeviceProfile(int deviceID, string category, string path, out DeviceManagerLib.DeviceProfile devProfile)
        {
            try
            {
                _deviceManager.SetDeviceProfile((uint)deviceID, category, path, out devProfile);

                if (devProfile == null)
                    return false;
            }
            catch (Exception ex)
            {
                devProfile = null;
                Trace.WriteLine("[KIESDM] " + ex.StackTrace);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only a return value of 1 counts as success. Unlike TryModeChange, this passes an empty
        /// string rather than null as the third argument.
        /// </summary>
        public bool SetPhoneMode(uint did, string strMode)
        {
            int ret = _deviceManager.SetPhoneMode2(did, strMode, "");

            if (ret == 1)
            {

                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Overload that acts on the device in slot m_CurIndex. Unlike the int overload, it does
        /// not set _modechanging or TargetMode, and it calls SetPhoneMode instead of SetPhoneMode2;
        /// the mode mapping is the same.
        /// </summary>
        public void TryModeChange(MODECHANGE mode)
        {
            MODECHANGE currentmode = GetCurrentMode((uint)_deviceList[m_CurIndex].did);
            MODECHANGE changemode = mode;
            string nps_mode = "";

            if(changemode != MODECHANGE.UNKNOWN)
            {
                if (currentmode == changemode)
                    return;

                m_ModechangeDID = _deviceList[m_CurIndex].did;

                if(currentmode == MODECHANGE.ID_POPUP_MODECHANGE_MODEM)
                {
                    if (_deviceManager != null)
                    {
                        DEVICESTATE status = ((IDeviceManager)_deviceManager).GetDeviceState((uint)_deviceList[m_CurIndex].did);

                        if(status != DEVICESTATE.DEVICE_STATE_OPENED)
                        {
                            ((IDeviceManager)_deviceManager).OpenRequest((uint)_deviceList[m_CurIndex].did);
                            return;
                        }
                    }
                }


                switch(changemode)
                {
                    case MODECHANGE.ID_POPUP_MODECHANGE_PCMANAGER:
                        CDeviceInfo device = new CDeviceInfo(m_ModechangeDID);
                        nps_mode = device.GetModelDBProperty("NPS Mode");

                        if (nps_mode.Contains("MODEM"))
                            nps_mode = "AT";
                        break;
                    case MODECHANGE.ID_POPUP_MODECHANGE_UMS:
                        nps_mode = "UMS";
                        break;
                    case MODECHANGE.ID_POPUP_MODECHANGE_MTP:
                        nps_mode = "MTP";
                        break;
                    case MODECHANGE.ID_POPUP_MODECHANGE_MODEM:
                    case MODECHANGE.ID_POPUP_MODECHANGE_OPENED_MODEM:
                        CDeviceInfo cdev = new CDeviceInfo(_deviceList[m_CurIndex].did);

                        ConnectionManagerLib.CONNECTIONTYPE type = cdev.GetConnectionType();

                        if (currentmode == 0 || currentmode == MODECHANGE.ID_POPUP_MODECHANGE_OPENED_MODEM)
                            if (type == ConnectionManagerLib.CONNECTIONTYPE.CONNECTION_TYPE_OBEX)
                            {
                                _deviceManager.CloseRequest((uint)_deviceList[m_CurIndex].did);
                                m_ModechangeDID = -1;
                                break;
                            }
                        nps_mode = "AT";
                        break;
                    case MODECHANGE.ID_POPUP_MODECHANGE_MUSIC:
                        nps_mode = "MUSIC";
                        break;
                    case MODECHANGE.ID_POPUP_MODECHANGE_HOME:
                        m_mcInfo.nTwoPhoneMode = 1;
                        break;
                    case MODECHANGE.ID_POPUP_MODECHANGE_BUSINESS:
                        m_mcInfo.nTwoPhoneMode = 2;
                        break;
                    default:
                        return;
                }

                if (nps_mode.Length > 0)
                {
                    try
                    {
                        _deviceManager.SetPhoneMode((uint)_deviceList[m_CurIndex].did, nps_mode, null);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace);
                    }
                }
            }
        }
        
        /// <summary>
        /// Fills m_mcInfo for a phone whose model supplies mode change, and returns whether its
        /// current mode is one of the model's mode types. Only Type PHONE and PHONEEXT qualify, and
        /// BaseModel takes precedence over Model Name. Other devices, models without supplied mode
        /// change, and any exception give false.
        /// </summary>
        private bool SupplyModeChange(uint did)
        {
            try
            {
                string type = _deviceManager.getDeviceDBProperty(did, "Type");
                if (type == "PHONE" || type == "PHONEEXT")
                {
                    string modelName = _deviceManager.getDeviceDBProperty(did, "BaseModel");
                    if (string.IsNullOrEmpty(modelName))
                    {
                        modelName = _deviceManager.getDeviceDBProperty(did, "Model Name");
                    }

                    ModelDB modeldb = new ModelDBClass();
                    model modelInfo = modeldb.getModel(modelName);

                    string supblyModeChange = modelInfo.getProperty("Supply ModeChange");

                    if (supblyModeChange == "true")
                    {
                        SetSupplyModeChange(modelName);
                        SetCurrentMode(did);

                        if (IsSupplyMode())
                            return true;
                        else
                            return false;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            
            return false;
        }

        private void SetSupplyModeChange(string strModelName)
        {
            ModelDB modeldb = new ModelDBClass();
            model modelInfo = modeldb.getModel(strModelName);

            string modeType = modelInfo.getProperty("Mode Type");

            // Mode Type is split on / and trimmed, e.g. UMS / MTP/MODEM gives UMS, MTP and MODEM,
            // and the tokens are appended to the existing list. A missing property makes Split
            // throw, which SupplyModeChange catches.
            string[] tokens = modeType.Split('/');
            for (int i = 0, size = tokens.Length; i < size; i++)
            {
                m_mcInfo.arrModeType.Add(tokens[i].Trim());
            }

            string nps_mode = modelInfo.getProperty("NPS Mode");
            m_mcInfo.strNPSMode = nps_mode;

            m_mcInfo.strModelName = strModelName;
        }

        /// <summary>
        /// The current mode is the device DB's CONNECTIONTYPE, replaced by MODEMCLOSED whenever the
        /// connection is not opened.
        /// </summary>
        private void SetCurrentMode(uint did)
        {
            string strCurrentMode = _deviceManager.getDeviceDBProperty(did, "CONNECTIONTYPE");

            ConnectionManagerLib.CONNECTIONSTATE state = ConnectionManagerLib.CONNECTIONSTATE.CONNECTION_STATE_INIT;
            CDeviceInfo connection = new CDeviceInfo((int)did);
            state = connection.GetConnectionState();

            if (state != ConnectionManagerLib.CONNECTIONSTATE.CONNECTION_STATE_OPENED)
                strCurrentMode = "MODEMCLOSED";

            m_mcInfo.strCurrentMode = strCurrentMode;

            // Two-phone mode is read only when both the current mode and the NPS mode are
            // UMS_MMDA; values other than 1 and 2 keep the previous setting.
            if (m_mcInfo.strCurrentMode == "UMS_MMDA" && m_mcInfo.strNPSMode == "UMS_MMDA")
            {
                string strTwoPhoneMode = _deviceManager.getDeviceDBProperty(did, "TWOPHONEMODE");
                if (strTwoPhoneMode == "1")
                {
                    m_mcInfo.nTwoPhoneMode = 1;
                }
                else if (strTwoPhoneMode == "2")
                {
                    m_mcInfo.nTwoPhoneMode = 2;
                }
            }
        }

        /// <summary>
        /// Exact, case-sensitive match of the current mode against the mode-type tokens, so tokens
        /// UMS and MTP with current mode MODEMCLOSED give false.
        /// </summary>
        private bool IsSupplyMode()
        {
            bool bSupplyMode = false;

            for (int i = 0; i < m_mcInfo.arrModeType.Count; i++)
            {
                if (m_mcInfo.arrModeType[i] == m_mcInfo.strCurrentMode)
                {
                    bSupplyMode = true;
                    break;
                }
            }
            return bSupplyMode;
        }

        /// <summary>
        /// Derives the mode from the device DB's CONNECTIONTYPE, the model's NPS Mode, and whether
        /// the connection is open. A failed model lookup leaves nps empty, a null connection leaves
        /// the state at INIT, and a null CONNECTIONTYPE makes the substring tests throw.
        /// </summary>
        private MODECHANGE GetCurrentMode(uint did)
        {
            string mode = ((IDeviceManager)_deviceManager).getDeviceDBProperty(did, "CONNECTIONTYPE");
            string modelName = _deviceManager.getDeviceDBProperty(did, "BaseModel");
            if (string.IsNullOrEmpty(modelName))
            {
                modelName = ((IDeviceManager)_deviceManager).getDeviceDBProperty(did, "Model Name");
            }

            string nps = "";
            
            try
            {
                ModelDB modelDB = new ModelDBClass();
                model modelInfo = modelDB.getModel(modelName);
                nps = modelInfo.getProperty("NPS Mode");
            }
            catch (Exception)
            {
            }

            ConnectionManagerLib.CONNECTIONSTATE state = ConnectionManagerLib.CONNECTIONSTATE.CONNECTION_STATE_INIT;
            ConnectionManagerLib.Connection conn = null;

            int currentPID = Process.GetCurrentProcess().Id;

            // The manager returns the connection as object, so a temporary object is passed in and
            // cast afterwards.
            object tempConn = conn;
            ((IDeviceManager)_deviceManager).GetConnection(did, (uint)currentPID, out tempConn);
            conn = (ConnectionManagerLib.Connection)tempConn;

            if (conn != null)
            {
                conn.GetConnectionState(out state);
            }

            // The order of these checks matters. An opened connection whose mode equals the
            // model's NPS mode counts as PC-manager mode before any substring test runs. "MODEM"
            // and "UMS" are tested before "UMS_MMDA", but the "UMS" branch skips modes containing
            // "UMS_MMDA", so those reach their own branch.
            if (nps == mode && state == ConnectionManagerLib.CONNECTIONSTATE.CONNECTION_STATE_OPENED)
                return MODECHANGE.ID_POPUP_MODECHANGE_PCMANAGER;
            else if (mode.Contains("MODEM"))
            {
                if (state != ConnectionManagerLib.CONNECTIONSTATE.CONNECTION_STATE_OPENED)
                    return MODECHANGE.ID_POPUP_MODECHANGE_MODEM;
                else
                    return MODECHANGE.ID_POPUP_MODECHANGE_OPENED_MODEM;
            }
            else if (mode.Contains("UMS") && !mode.Contains("UMS_MMDA"))
                return MODECHANGE.ID_POPUP_MODECHANGE_UMS;
            else if (mode.Contains("MTP"))
                return MODECHANGE.ID_POPUP_MODECHANGE_MTP;
            else if (mode.Contains("MUSIC"))
                return MODECHANGE.ID_POPUP_MODECHANGE_MUSIC;
            else if (mode.Contains("UMS_MMDA")) //UMS_MMDA->MODEM or UMS
            {
                // For example, CONNECTIONTYPE UMS_MMDA with NPS Mode MTP skips the earlier
                // branches and lands here. TWOPHONEMODE 1 or 2 picks home or business, and
                // anything else gives PC manager.
                string strTwoPhoneMode = ((IDeviceManager)_deviceManager).getDeviceDBProperty(did, "TWOPHONEMODE");
                if (strTwoPhoneMode == "1")
                    return MODECHANGE.ID_POPUP_MODECHANGE_HOME;
                else if (strTwoPhoneMode == "2")
                    return MODECHANGE.ID_POPUP_MODECHANGE_BUSINESS;

                return MODECHANGE.ID_POPUP_MODECHANGE_PCMANAGER;
            }
            else if (mode.Contains("HSP"))
            {
                // The open state is read again through CDeviceInfo rather than taken from conn
                // above; opened means PC manager and anything else means modem.
                ConnectionManagerLib.CONNECTIONSTATE connStatus = ConnectionManagerLib.CONNECTIONSTATE.CONNECTION_STATE_INIT;
                CDeviceInfo connection = new CDeviceInfo((int)did);
                connStatus = connection.GetConnectionState();
                if (connStatus == ConnectionManagerLib.CONNECTIONSTATE.CONNECTION_STATE_OPENED)
                    return MODECHANGE.ID_POPUP_MODECHANGE_PCMANAGER;
                else
                    return MODECHANGE.ID_POPUP_MODECHANGE_MODEM;
            }
            else
                return MODECHANGE.UNKNOWN;
        }

        /// <summary>
        /// Returns the first slot whose did equals the argument, comparing after both are widened
        /// to long, or -1 when none matches.
        /// </summary>
        public int GetIndex(uint did)
        {
            for (int i = 0; i < MAX_DEVICE; ++i)
            {
                if (_deviceList[i].did == did)
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// Moves the record in source to target when source is occupied and target is free, then
        /// marks source free. Otherwise it changes nothing and returns false.
        /// </summary>
        private bool IsShiftIndex(int source, int target)
        {
            if ((source < 0 && source >= MAX_DEVICE) ||
                (target < 0 && target >= MAX_DEVICE))
                return false;

            if (_deviceList[source].did == -1)
                return false;

            if (_deviceList[target].did != -1)
                return false;

            //Shift Array
            _deviceList[target] = _deviceList[source];
            _deviceList[source].did = -1;

            return true;
        }

        /// <summary>
        /// Frees the first slot holding did and moves each later occupied slot down one place if
        /// the slot before it is free. For slots holding 5, 7 and 9 followed by free slots,
        /// removing 7 frees slot 1 and then moves 9 from slot 2 to slot 1.
        /// </summary>
        private void RemoveDevice(int did)
        {
            bool skip = false;
            for (int i = 0; i < MAX_DEVICE; ++i)
            {
                if (skip)
                {
                    IsShiftIndex(i, i - 1);
                }
                else
                {
                    if (_deviceList[i].did == did)
                    {
                        _deviceList[i].did = -1;
                        skip = true;
                    }
                }
            }
        }

        /// <summary>
        /// Prepares every data schema for the device through a new data engine COM object. A COM
        /// failure with any code other than the one tested is retried once. All failures are only
        /// traced, so callers never see them, and the engine is released in finally even when
        /// preparation throws.
        /// </summary>
        public void AddSync(uint did, bool bAuto)
        {
            var engine = new DeviceDataServiceLib.DataEngineRoomClass();

            try
            {

                try
                {
                    engine.PrepareSchemaAll(did);
                }
                catch (COMException cex)
                {
                    Trace.WriteLine("[KIESDM] [AddSync]schema skip");

                    if (cex.ErrorCode != -2147188735)
                    {
                        try
                        {
                            engine.PrepareSchemaAll(did);
                        }
                        catch (Exception)
                        {
                            Trace.WriteLine("[KIESDM] [AddSync]schema skip2");
                        }
                    }
                }
                catch (Exception)
                {
                    Trace.WriteLine("[KIESDM] [AddSync]schema skip3");
                }
            }
            finally
            {
                Marshal.ReleaseComObject(engine);
            }
        }

        /// <summary>
        /// A model counts as approved when its Approval property is true, or when it is exactly
        /// false and DevMode or MSQAKey in the registry equals 1. Any other Approval value,
        /// including a missing one, is rejected.
        /// </summary>
        private bool IsApprovalModel(string modelName)
        {
            ModelDB modeldb = new ModelDBClass();
            model modelInfo = modeldb.getModel(modelName);

            string approval = modelInfo.getProperty("Approval");

            if (approval == "true")
            {
                return true;
            }
            else
            {
                string strKey = "HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\Connect";
                // The casts assume DWORD values. A missing Connect key reads as 0.
                int iDevMode = (int)(Registry.GetValue(strKey, "DevMode", 0) ?? 0);

                string strMSQAKey = "HKEY_CURRENT_USER\\Software\\Quavilor";
                int iMSQAKey = (int)Registry.GetValue(strMSQAKey, "MSQAKey", 0);

                if (iDevMode == 1 || iMSQAKey == 1)
                {
                    if (approval == "false")
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the model's DCAProgID after passing it to CLSIDFromProgID. A missing or empty
        /// property, or any exception, returns an empty string, which OnNewDeviceQuery treats as
        /// unsupported.
        /// </summary>
        private string GetSupportType(string modelName)
        {
            try
            {
                ModelDB modeldb = new ModelDBClass();
                model modelInfo = modeldb.getModel(modelName);

                string programID = modelInfo.getProperty("DCAProgID");

                if (programID != null && programID.Length > 0)
                {
                    System.Guid classID;
                    WIN32API.CLSIDFromProgID(programID, out classID);

                    if (classID.ToString() != "")
                        return programID;
                    else
                        return "";
                }
                else
                    return "";
            }
            catch (Exception e)
            {
                Trace.WriteLine("[KIESDM] " + e.Message + e.StackTrace);
                return "";
            }
        }

        /// <summary>
        /// True when the model's ForeignClassic property contains true in any letter case, e.g.
        /// TRUE; a failed lookup gives false.
        /// </summary>
        private bool CheckPrepareServiceDevice(string modelName)
        {
            try
            {
                ModelDB modeldb = new ModelDBClass();
                model modelInfo = modeldb.getModel(modelName);
                string foreignClassic = modelInfo.getProperty("ForeignClassic");

                if (foreignClassic != null && foreignClassic.Length > 0 &&
                    foreignClassic.ToLower().Contains("true"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("[KIESDM] " + e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Only each slot's did is reset to -1; the other fields keep their old values until
        /// AddDevice overwrites them.
        /// </summary>
        private void RemoveDeviceList()
        {
            for (uint i = 0; i < MAX_DEVICE; ++i)
            {
                if (_deviceList[i].did != -1)
                {
                    _deviceList[i].did = -1;
                }
            }
        }

        /// <summary>
        /// Exceptions from the close request are traced and not rethrown.
        /// </summary>
        public void TryToClose(uint did)
        {
            try
            {
                _deviceManager.CloseRequest(did);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("[KIESDM] " + ex.StackTrace);
            }
        }

        /// <summary>
        /// A process id of 0 is replaced by the current process id; the two methods below follow
        /// the same rule.
        /// </summary>
        public void EnableAutoConnect(String VID, String PID, uint proccessID)
        {
            if (proccessID == 0)
                _deviceManager.EnableAutoConnect(VID, PID, (uint)Process.GetCurrentProcess().Id);
            else
                _deviceManager.EnableAutoConnect(VID, PID, proccessID);
        }

        public void DisableAutoConnect(String VID, String PID, uint proccessID)
        {
            if (proccessID == 0)
                _deviceManager.DisableAutoConnect(VID, PID, (uint)Process.GetCurrentProcess().Id);
            else
                _deviceManager.DisableAutoConnect(VID, PID, proccessID);
        }

        public void DisableAutoConnectForFUS(String VID, String PID, uint proccessID)
        {
            if (proccessID == 0)
                _deviceManager.DisableAutoConnectForFUS(VID, PID, (uint)Process.GetCurrentProcess().Id);
            else
                _deviceManager.DisableAutoConnectForFUS(VID, PID, proccessID);
        }

        public string GetValueFromCeReg(String path, String item)
        {

            return _deviceManager.GetValueFromCeReg(path, item);
        }

        /// <summary>
        /// The password is passed through unchanged, and the auth type the manager writes into the
        /// out argument is returned.
        /// </summary>
        public int CheckPassword(uint did, string password)
        {
            int authType = 0;

            _deviceManager.CheckPassword((uint)did, password, out authType);

            return authType;
        }

        /// <summary>
        /// The wrappers below pass 0 by ref and return it, so 0 is returned whenever the manager
        /// leaves the value unchanged.
        /// </summary>
        public int CheckReady(uint did)
        {
            int authType = 0;

            _deviceManager.CheckReady((uint)did, ref authType);

            return authType;
        }

        public int CheckIdle(uint did)
        {
            int authType = 0;

            _deviceManager.CheckIdle((uint)did, ref authType);

            return authType;
        }

        public int EnableDrive(uint did)
        {
            int authType = 0;

            _deviceManager.EnableDrive((uint)did, ref authType);

            return authType;
        }

        public void UpdateLockInfo(uint did)
        {
            _deviceManager.UpdateUMSLockInfo(did);
        }

        /// <summary>
        /// An empty or UNKNOWN sdp is replaced by the model's SDP property. DYNAMIC or CACHE
        /// anywhere in it calls UpdateProfile with optUpdate as 1 or 0 and 0 as the last argument;
        /// otherwise RUNTIME calls it with 0 and 1. DYNAMIC and CACHE are tested first, so
        /// RUNTIME_CACHE takes the first branch, and a value with none of these words does nothing.
        /// </summary>
        public void UpdateDeviceProfile(uint did, bool optUpdate, string sdp)
        {
            if (string.IsNullOrEmpty(sdp) || sdp.ToUpper() == "UNKNOWN")
            {
                CDeviceInfo devInfo = new CDeviceInfo((int)did);
                sdp = devInfo.GetModelDBProperty("SDP");
            }

            if (sdp != null)
            {
                if (sdp.ToUpperInvariant().Contains("DYNAMIC") ||
                        sdp.ToUpperInvariant().Contains("CACHE"))
                {
                    if (optUpdate)
                        _deviceManager.UpdateProfile(did, 1, 0);
                    else
                        _deviceManager.UpdateProfile(did, 0, 0);
                }
                else if (sdp.ToUpperInvariant().Contains("RUNTIME"))
                {
                    _deviceManager.UpdateProfile(did, 0, 1);
                }
            }
        }

        public void OpenRequest(uint did)
        {
            _deviceManager.OpenRequest(did);
        }

        public void RefreshDevice(uint did)
        {
        }

        /// <summary>
        /// Copies the list into an array for the COM call. A null list, or any failure in the call,
        /// returns -1.
        /// </summary>
        public int RefreshDevice2(List<uint> dids)
        {
            try
            {
                //List<uint> to array
                uint[] _dids = new uint[dids.Count];
                for (int i = 0; i < dids.Count; ++i)
                {
                    _dids[i] = dids[i];
                }

                return _deviceManager.RefreshDevice2(_dids);
            }
            catch(Exception exc)
            {
                exc.Message.ToString();
            }

            return -1;
        }

        public void UpdatePhoneInfo(uint did)
        {
            _deviceManager.UpdatePhoneInfo(did);
        }

        public int DisableDrive(uint did)
        {
            int authType = 0;
            _deviceManager.DisableDrive(did, ref authType);
            return authType;
        }

        public string RequestCertKey(uint did)
        {
            return _deviceManager.RequstCertifiedKey(did);
        }

        public int CheckCertifiedKey(uint did, string certkey)
        {
            int type = 0;

            _deviceManager.CheckCertifiedKey(did, certkey, ref type);

            return type;
        }

        /// <summary>
        /// Finds this process's connection for did through the manager; when none exists, the
        /// property is silently not set.
        /// </summary>
        public void SetConnectionProperty(uint did, string propName, string propValue)
        {
            Connection conn = null;
            int currentPID = System.Diagnostics.Process.GetCurrentProcess().Id;
            object tempConn = conn;
            _deviceManager.GetConnection(did, (uint)currentPID, out tempConn);
            conn = (Connection)tempConn;
            if (conn != null)
            {
                conn.SetProperty(propName, propValue);
            }
        }

        /// <summary>
        /// Returns an empty string when no connection exists for this process.
        /// </summary>
        public string GetConnectionProperty(uint did, string propName)
        {
            string propValue = "";
            Connection conn = null;

            int currentPID = Process.GetCurrentProcess().Id;

            object tempConn = conn;
            _deviceManager.GetConnection(did, (uint)currentPID, out tempConn);
            conn = (Connection)tempConn;

            if (conn != null)
            {
                propValue = conn.GetProperty(propName);
            }
            return propValue;
        }

        /// <summary>
        /// Sets the drives property of the device's USB_NPS connection to the letters of all ready
        /// MTP or UMS drives. The first USB_NPS entry in the list is used; without one, connection
        /// stays null and the GetConnection call throws NullReferenceException. The list is locked
        /// only while it is being iterated.
        /// </summary>
        public void SetDriveLetter(IDevice device)
        {
            Connection conn = new ConnectionClass();

            int currentPID = Process.GetCurrentProcess().Id;

            object tempConn = conn;

            IDeviceConnection connection = null;

            lock (device.DeviceConnectionList)
            {
                foreach (IDeviceConnection dConn in device.DeviceConnectionList)
                {
                    if (dConn.ConnectionMode == Kies.Interface.Device.ConnectionMode.USB_NPS)
                    {
                        connection = dConn;
                        break;
                    }
                }
            }
            
            _deviceManager.GetConnection((uint)connection.DeviceConnectionID, (uint)currentPID, out tempConn);
            conn = (Connection)tempConn;

            {
                {
                    if (conn != null)
                    {
                        string drives = null;
                        char[] splitter = { '(', ')', ':', '\\' };

                        lock (device.DeviceConnectionList)
                        {
                            foreach (IDeviceConnection deviceConnection in device.DeviceConnectionList)
                            {
                                if (deviceConnection.ConnectionMode == Kies.Interface.Device.ConnectionMode.USB_MTP
                                    || deviceConnection.ConnectionMode == Kies.Interface.Device.ConnectionMode.USB_UMS)
                                {
                                    // Strips brackets, colon and backslash from both ends, so
                                    // (E:\) becomes E. Two ready drives E and F give EF; if none
                                    // is ready, drives stays null and null is stored.
                                    string driveLetter = deviceConnection.Drive.TrimStart(splitter).Trim(splitter).TrimEnd(splitter);

                                    DriveInfo driveInfo = new DriveInfo(driveLetter);

                                    if (driveInfo.IsReady) { drives += driveLetter; }
                                }
                            }
                        }

                        conn.SetProperty("drives", drives);
                    }
                }
            }
        }

        public void EnableCallCheck(uint did)
        {
            _deviceManager.EnableCallCheck((uint)did);
        }

        /// <summary>
        /// The flag is set before the manager call, so the hook starts dropping connect and error
        /// states even if DisableConnect then throws. Only FindDeviceList clears it.
        /// </summary>
        public void DisableConnect()
        {
            _isFirmwareProcessing = true;

            _deviceManager.DisableConnect();
        }

        public void FindVolumeFromMTP(string hardwareID)
        {
            _deviceManager.FindVolumeFromMTP(hardwareID);
        }

        public void SearchSerialDevice()
        {
            _deviceManager.SearchSerialPort();
        }

        /// <summary>
        /// The dummy-device event is raised with the upper-cased hardware id before the manager is
        /// asked to connect; a null HWID throws before either step happens.
        /// </summary>
        public void ManualConnect(String HWID, int ctype)
        {
            DeviceEventArgsFromCoreWraper ev = new DeviceEventArgsFromCoreWraper(AddDummyDeviceEvent, 0, "EndConnectionAnimation");
            ev.instance_id = HWID.ToString().ToUpper();
            this.RaiseEvent(ev);
            _deviceManager.ManualConnect(HWID, (uint)ctype);
        }

        /// <summary>
        /// Sends this process id to the manager only once; later calls do nothing unless isForce is
        /// true.
        /// </summary>
        public void SetPidForFSUSB(bool isForce)
        {
            if (!_isSetPIDFSUSB || isForce)
            {
                _isSetPIDFSUSB = true;

                int pid = System.Diagnostics.Process.GetCurrentProcess().Id;
                _deviceManager.SetPIDForFsUSB((uint)pid);
            }
        }

        /// <summary>
        /// The manager's bool result for the MTP upload is returned unchanged.
        /// </summary>
        public bool UploadFileByDeviceManager(string srcPath, string dstPath, int did)
        {
            return _deviceManager.UploadFileByMTP((uint)did, srcPath, dstPath);
        }

        /// <summary>
        /// true is passed to the manager as 0 and false as 1; failures are logged and not rethrown.
        /// </summary>
        public void SetAutoConnect(bool value)
        {
            try
            {
                _deviceManager.AutoConnect(value ? 0 : 1);
            }
            catch (Exception e)
            {
                OBRARENLogger.Log(e.StackTrace);
            }
        }

    }
}
