/*
 * Turns device manager notifications into WPF routed events by hosting a hidden window whose
 * message hook receives them. The constructor creates the window handle, registers it with the
 * device manager and subscribes to the recovery wrapper. WIN32MessageHookProc then decodes
 * device-state and new-device messages, filters or queues them around firmware updates, and
 * maintains the ten-slot _deviceList through AddDevice. New connections must pass
 * OnNewDeviceQuery's support and approval checks before a device DB is created and initialised on
 * a background worker. The mode-change methods share m_mcInfo, m_CurIndex and _modechanging, and
 * the remaining public methods forward to the device manager or to per-process connections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Interop;
using System.Data;
using System.IO.Ports;
using System.Windows.Threading;
using System.Threading;
using System.IO;
using System.ComponentModel;
#pragma warning disable
using DeviceManagerLib;
using DeviceDataServiceLib;
using System.Diagnostics;
using System.Runtime.InteropServices;
using ConnectionManagerLib;
using System.Globalization;
using CalleVex.Media;
using CalleVex.Common.Util;
using CDBurnCOMLib;

using System.CodeDom.Compiler;
using System.Reflection;
using Microsoft.CSharp;
using System.Runtime.CompilerServices;
using DeviceServiceModelDBLib;
using DeviceErrorRecoveryLib;
using DeviceSearchLib;
using CalleVex.Common.Resources;

using MessageBox = System.Windows.MessageBox; 
#pragma warning restore
namespace  CalleVex.Services.DeviceManagementImpl.CoreWraper
{
    /// <summary>
    /// Derives from Window only to own a native handle that receives messages. After the
    /// constructor's show-and-hide step, nothing in this class shows it again.
    /// </summary>
    internal class CoreDeviceManagerHandler : Window
    {
        /// <summary>
        /// Size of _deviceList. Every slot scan in this class runs from 0 up to this bound, and
        /// AddDevice's ten-entry order table matches it.
        /// </summary>
        private const uint MAX_DEVICE = 10;

        #region variable

        /// <summary>
        /// Inclusive product ID range that IsMP3 treats as an MP3 player. It is compared against
        /// the four hex digits that follow "PID_" in the connection's ProductID.
        /// </summary>
        private const int MP3_PID_MIN = 0x5000;
        private const int MP3_PID_MAX = 0x5AFF;

        /// <summary>
        /// Created per process in the constructor. Clear releases it and sets it to null, after
        /// which every forwarding method here would throw.
        /// </summary>
        private DeviceManagerLib.DeviceManager _deviceManager;                  //for dm
        /// <summary>
        /// Source of the hidden window's handle. The device manager is given this handle, and
        /// WIN32MessageHookProc sees every message sent to it.
        /// </summary>
        private System.Windows.Interop.HwndSource _hwndSource;                  //for event
        /// <summary>
        /// Fixed table of known devices, in which a slot whose did is -1 is free. AddDevice fills
        /// slots, RemoveDevice frees one and shifts later entries down, and RemoveDeviceList frees
        /// all of them.
        /// </summary>
        private STRUCTDEVICEINFO[] _deviceList;                               //for MAX_DEVICE devices

        /// <summary>
        /// Supply-mode-change data shared by SupplyModeChange, SetSupplyModeChange, SetCurrentMode,
        /// IsSupplyMode and both TryModeChange overloads.
        /// </summary>
        private ModeChangeInfo m_mcInfo;

        public string _stateMessage = "";
        public bool _isFirmwareProcessing = false;

        /// <summary>
        /// Owning service, read by the hook and by AddDevice. While it is null, the hook's
        /// exception handler swallows every UM_DEVICECHANGE message.
        /// </summary>
        public DeviceManageMent _Parent;

        /// <summary>
        /// Slot index that both TryModeChange overloads read, so callers set it before calling
        /// them, as AddDevice does.
        /// </summary>
        private uint m_CurIndex;
        /// <summary>
        /// Device that the current mode change targets. It is -1 when there is none or after a
        /// modem close request.
        /// </summary>
        private int m_ModechangeDID;
        /// <summary>
        /// Set by TryModeChange(int, MODECHANGE) and cleared in AddDevice once a reconnected device
        /// reports its target mode. While it is set, AddDevice skips the first-connection mode
        /// change and checks the target mode instead.
        /// </summary>
        private bool _modechanging;
        /// <summary>
        /// One-shot five-second timer, started by InitTimer.
        /// </summary>
        private DispatcherTimer DeviceAnimationTimeout;
        /// <summary>
        /// Thread created over CreateDB in the constructor. It needs a boxed uint device id as its
        /// start argument.
        /// </summary>
        private Thread _createMirrorDB;
        /// <summary>
        /// UM_DEVICECHANGE messages held back while a firmware update runs in another app domain.
        /// raiseDelayedEventbyFUS replays them in arrival order.
        /// </summary>
        private List<Win32Event> delayedEventQueue;

        #endregion variable

        #region Event

        #region RoutedEvent

        //Test
        public event RoutedEventHandler Test
        {
            add { AddHandler(TestEvent, value); }
            remove { RemoveHandler(TestEvent, value); }
        }

        /// <summary>
        /// Every routed event here bubbles and is raised on this window with
        /// DeviceEventArgsFromCoreWraper. Its integer argument is usually a device id, and its
        /// message string names the path that raised it.
        /// </summary>
        public static readonly RoutedEvent TestEvent =
            EventManager.RegisterRoutedEvent("Test", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));

        //Notimessage
        public event RoutedEventHandler Notimessage
        {
            add { AddHandler(NotimessageEvent, value); }
            remove { RemoveHandler(NotimessageEvent, value); }
        }

        public static readonly RoutedEvent NotimessageEvent =
            EventManager.RegisterRoutedEvent("Notimessage", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));

        //Connected
        public event RoutedEventHandler Connected
        {
            add { AddHandler(ConnectedEvent, value); }
            remove { RemoveHandler(ConnectedEvent, value); }
        }

        /// <summary>
        /// Raised after AddDevice accepts a device (message DEVICE_EVENT_PREOPENED), by CreateDB
        /// (NPSM_NEWDEVICEQUERY), and by AddDevice inside the firmware update domain
        /// (DEVICE_EVENT_FIRMWARE).
        /// </summary>
        public static readonly RoutedEvent ConnectedEvent =
            EventManager.RegisterRoutedEvent("Connected", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));

        //Disconnected
        public event RoutedEventHandler Disconnected
        {
            add { AddHandler(DisconnectedEvent, value); }
            remove { RemoveHandler(DisconnectedEvent, value); }
        }

        /// <summary>
        /// Raised when a device reaches DEVICE_STATE_CLOSING. The hook does not free the device's
        /// slot in _deviceList when it raises this.
        /// </summary>
        public static readonly RoutedEvent DisconnectedEvent =
            EventManager.RegisterRoutedEvent("Disconnected", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));

        //Error
        public event RoutedEventHandler Error
        {
            add { AddHandler(ErrorEvent, value); }
            remove { RemoveHandler(ErrorEvent, value); }
        }

        /// <summary>
        /// Carries either a device id with the localized text from GetErrorMessage, or a connection
        /// index when OnNewDeviceQuery rejects an unapproved model or fails to create a device DB.
        /// </summary>
        public static readonly RoutedEvent ErrorEvent =
            EventManager.RegisterRoutedEvent("Error", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));

        //UnknownError
        public event RoutedEventHandler UnknownError
        {
            add { AddHandler(UnknownErrorEvent, value); }
            remove { RemoveHandler(UnknownErrorEvent, value); }
        }

        /// <summary>
        /// Also raised for a wrong driver, in which case the message is the state name and no error
        /// code is set.
        /// </summary>
        public static readonly RoutedEvent UnknownErrorEvent =
            EventManager.RegisterRoutedEvent("UnknownError", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));

        //NoSIMError
        public event RoutedEventHandler NoSIMError
        {
            add { AddHandler(NoSIMErrorEvent, value); }
            remove { RemoveHandler(NoSIMErrorEvent, value); }
        }

        public static readonly RoutedEvent NoSIMErrorEvent =
            EventManager.RegisterRoutedEvent("NoSIMError", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));

        //ConnectionAniStart
        public event RoutedEventHandler ConnectionAniStart
        {
            add { AddHandler(ConnectionAniStartEvent, value); }
            remove { RemoveHandler(ConnectionAniStartEvent, value); }
        }

        /// <summary>
        /// Raised with instance_id set to the upper-cased device instance ID, either from the
        /// recovery wrapper or from an atom name decoded in the hook.
        /// </summary>
        public static readonly RoutedEvent ConnectionAniStartEvent =
            EventManager.RegisterRoutedEvent("ConnectionAniStart", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));

        //ConnectionAniEnd
        public event RoutedEventHandler ConnectionAniEnd
        {
            add { AddHandler(ConnectionAniEndEvent, value); }
            remove { RemoveHandler(ConnectionAniEndEvent, value); }
        }

        public static readonly RoutedEvent ConnectionAniEndEvent =
            EventManager.RegisterRoutedEvent("ConnectionAniEnd", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));

        //DetectedErrorDevices
        public event RoutedEventHandler DetectedErrorDevices
        {
            add { AddHandler(DetectedErrorDevicesEvent, value); }
            remove { RemoveHandler(DetectedErrorDevicesEvent, value); }
        }

        /// <summary>
        /// Raised from the recovery wrapper handlers and from the recovery state in the hook. The
        /// Message property tells Detect from Remove, and a DisplayName of WindowsMobile marks the
        /// mobile variant.
        /// </summary>
        public static readonly RoutedEvent DetectedErrorDevicesEvent =
            EventManager.RegisterRoutedEvent("DetectedErrorDevices", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));

        //DetectedQuavilorDevices
        public event RoutedEventHandler DetectedQuavilorDevices
        {
            add { AddHandler(DetectedQuavilorDevicesEvent, value); }
            remove { RemoveHandler(DetectedQuavilorDevicesEvent, value); }
        }

        public static readonly RoutedEvent DetectedQuavilorDevicesEvent =
            EventManager.RegisterRoutedEvent("DetectedQuavilorDevices", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));

        //DetectedQuavilorDevicesDisconnect
        public event RoutedEventHandler DetectedQuavilorDevicesDisconnect
        {
            add { AddHandler(DetectedQuavilorDevicesDisconnectEvent, value); }
            remove { RemoveHandler(DetectedQuavilorDevicesDisconnectEvent, value); }
        }

        public static readonly RoutedEvent DetectedQuavilorDevicesDisconnectEvent =
            EventManager.RegisterRoutedEvent("DetectedQuavilorDevicesDisconnect", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));

        //ProgressBegin
        public event RoutedEventHandler ProgressBegin
        {
            add { AddHandler(ProgressBeginEvent, value); }
            remove { RemoveHandler(ProgressBeginEvent, value); }
        }

        /// <summary>
        /// The three progress events follow the recovery wrapper's install progress: Begin carries
        /// the total size, Running the current position, and End zero.
        /// </summary>
        public static readonly RoutedEvent ProgressBeginEvent =
            EventManager.RegisterRoutedEvent("ProgressBegin", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));

        //ProgressRunning
        public event RoutedEventHandler ProgressRunning
        {
            add { AddHandler(ProgressRunningEvent, value); }
            remove { RemoveHandler(ProgressRunningEvent, value); }
        }

        public static readonly RoutedEvent ProgressRunningEvent =
            EventManager.RegisterRoutedEvent("ProgressRunning", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));

        //ProgressEnd
        public event RoutedEventHandler ProgressEnd
        {
            add { AddHandler(ProgressEndEvent, value); }
            remove { RemoveHandler(ProgressEndEvent, value); }
        }

        public static readonly RoutedEvent ProgressEndEvent =
            EventManager.RegisterRoutedEvent("ProgressEnd", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));

        //UMSAdded
        public event RoutedEventHandler UMSAdded
        {
            add { AddHandler(UMSAddedEvent, value); }
            remove { RemoveHandler(UMSAddedEvent, value); }
        }

        /// <summary>
        /// Both UMS events carry the negated device id, so device id 4 arrives as -4.
        /// </summary>
        public static readonly RoutedEvent UMSAddedEvent =
            EventManager.RegisterRoutedEvent("UMSAdded", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));

        //UMSRemoved
        public event RoutedEventHandler UMSRemoved
        {
            add { AddHandler(UMSRemovedEvent, value); }
            remove { RemoveHandler(UMSRemovedEvent, value); }
        }

        public static readonly RoutedEvent UMSRemovedEvent =
            EventManager.RegisterRoutedEvent("UMSRemoved", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));

        //SelectModeOnDevice
        public event RoutedEventHandler SelectModeOnDevice
        {
            add { AddHandler(SelectModeOnDeviceEvent, value); }
            remove { RemoveHandler(SelectModeOnDeviceEvent, value); }
        }

        public static readonly RoutedEvent SelectModeOnDeviceEvent =
            EventManager.RegisterRoutedEvent("SelectModeOnDevice", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));

        public event RoutedEventHandler  NotSupportDevice
        {
            add { AddHandler(NotSupportDeviceEvent, value); }
            remove { RemoveHandler(NotSupportDeviceEvent, value); }
        }
        /// <summary>
        /// Raised with the device id from the hook, with the connection index from
        /// OnNewDeviceQuery, and with -1 plus ani_index from the recovery wrapper when it reports a
        /// device flag of 0.
        /// </summary>
        public static readonly RoutedEvent NotSupportDeviceEvent =
            EventManager.RegisterRoutedEvent("NotSupportDevice", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CoreDeviceManagerHandler));

        #endregion RoutedEvent

        #region DERWrapperEventHandler

        /// <summary>
        /// Static, so one recovery wrapper is shared by all instances. Each constructor replaces
        /// it, and Recovery and DeInitRecovery use whichever one was created last.
        /// </summary>
        public static DERWrapperClass DERWrapperInstance;

        /// <summary>
        /// Posts to the window's dispatcher, so the routed event is raised on the UI thread
        /// whatever thread the wrapper calls from. The PID goes into ani_index and the instance ID
        /// is upper-cased.
        /// </summary>
        private void DERWrapper_DetectedErrorDevicesEvent(string instanceID, int PID)
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Action(() =>
            {
                DeviceEventArgsFromCoreWraper args = new DeviceEventArgsFromCoreWraper(
                                        CoreDeviceManagerHandler.DetectedErrorDevicesEvent, 0, "ErrorRecovery");
                args.ani_index = PID;
                args.Message = "Detect";
                args.instance_id = instanceID.ToUpper();
                RaiseEvent(args);
            }));

        }
        /// <summary>
        /// Same as the error-device handler, except that it tags the event with DisplayName
        /// WindowsMobile.
        /// </summary>
        private void  DERWrapper_DetectedErrorWindMobileEvent(string instanceID, int PID)
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Action(() =>
            {
                DeviceEventArgsFromCoreWraper args = new DeviceEventArgsFromCoreWraper(
                                        CoreDeviceManagerHandler.DetectedErrorDevicesEvent, 0, "ErrorRecovery");
                args.ani_index = PID;
                args.Message = "Detect";
                args.instance_id = instanceID.ToUpper();
                args.DisplayName = "WindowsMobile";
                RaiseEvent(args);
            }));
        }
        /// <summary>
        /// Also uses DetectedErrorDevicesEvent, but with Message set to Remove instead of Detect.
        /// </summary>
        private void DERWrapper_DetectedRemoveDevicesEvent(string instanceID, int PID)
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Action(() =>
            {
                DeviceEventArgsFromCoreWraper args = new DeviceEventArgsFromCoreWraper(
                                        CoreDeviceManagerHandler.DetectedErrorDevicesEvent, 0, "ErrorRecovery");
                args.ani_index = PID;
                args.instance_id = instanceID.ToUpper();
                args.Message = "Remove";   
                RaiseEvent(args);
            }));
        }

        /// <summary>
        /// A flag of 1 starts the connection animation for the instance, and 0 reports the device
        /// as unsupported with -1 as the event's integer. Any other value raises nothing.
        /// </summary>
        private void DERWrapper_DetectedQuavilorDevicesEvent(string instanceID, int fQuavilorDevice, int nIndex)
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Action(() =>
            {
                if (fQuavilorDevice == 1)
                {
                    DeviceEventArgsFromCoreWraper args = new DeviceEventArgsFromCoreWraper(
                                        CoreDeviceManagerHandler.ConnectionAniStartEvent, 0, "StartConnectionAnimation");

                    args.ani_index = nIndex;
                    args.instance_id = instanceID.ToUpper();
                    
                    RaiseEvent(args);
                }
                else if (fQuavilorDevice == 0)
                {
                 
                    DeviceEventArgsFromCoreWraper args = new DeviceEventArgsFromCoreWraper(
                                        CoreDeviceManagerHandler.NotSupportDeviceEvent, -1, "DEVICE_EVENT_NOT_SUPPORT_DEVICE");
                   
                    args.ani_index = nIndex;
                    args.instance_id = instanceID.ToUpper();
                    RaiseEvent(args);                  

                }
            }));
        }
      

        /// <summary>
        /// Raises the end-of-animation event only for flag 1. Unlike the connect handler, it calls
        /// RaiseEvent directly on the calling thread.
        /// </summary>
        private void DERWrapper_DetectedQuavilorDevicesDisconnectEvent(string instanceID, int fQuavilorDevice, int nIndex)
        {
            if (fQuavilorDevice == 1)
            {
                DeviceEventArgsFromCoreWraper args = new DeviceEventArgsFromCoreWraper(
                                    CoreDeviceManagerHandler.ConnectionAniEndEvent, 0, "EndConnectionAnimation");

                args.ani_index = nIndex;
                args.instance_id = instanceID.ToUpper();
                
                RaiseEvent(args);
            }
        }

        /// <summary>
        /// The progress handlers raise their events directly without the dispatcher. The total size
        /// travels in the event's integer argument.
        /// </summary>
        private void DERWrapper_ProgressBeginEvent(int nTotalSize)
        {
            DeviceEventArgsFromCoreWraper args = new DeviceEventArgsFromCoreWraper(
                                    CoreDeviceManagerHandler.ProgressBeginEvent, nTotalSize, "Recovery Progress start");

            RaiseEvent(args);

        }

        private void DERWrapper_ProgressRunnigEvent(int nPos)
        {
            DeviceEventArgsFromCoreWraper args = new DeviceEventArgsFromCoreWraper(
                                    CoreDeviceManagerHandler.ProgressRunningEvent, nPos, "Recovery Progress Running");

            RaiseEvent(args);
        }


        private void DERWrapper_ProgressEndEvent()
        {
            DeviceEventArgsFromCoreWraper args = new DeviceEventArgsFromCoreWraper(
                                    CoreDeviceManagerHandler.ProgressEndEvent, 0, "Recovery Progress End");

            RaiseEvent(args);
        }

        /// <summary>
        /// These delegates are kept in fields so that the exact instances subscribed to the
        /// recovery wrapper stay referenced by this object.
        /// </summary>
        private _IDERWrapperEvents_DetectedErrorDevicesEventEventHandler _DetectedErrorDevicesEvent;
        private _IDERWrapperEvents_DetectedQuavilorDevicesEventEventHandler _DetectedQuavilorDevicesEvent;
        private _IDERWrapperEvents_DetectedQuavilorDevicesDisconnectEventEventHandler _DetectedQuavilorDevicesDisconnecntEvent;
        private _IDERWrapperEvents_InstallProgressBeginEventEventHandler _ProgressBeginEvent;
        private _IDERWrapperEvents_InstallProgressRunningEventEventHandler _ProgressRunningEvent;
        private _IDERWrapperEvents_InstallProgressEndEventEventHandler _ProgressEndEvent;
        private _IDERWrapperEvents_DetectedRemoveDevicesEventEventHandler _DetectedRemoveDevicesEvent;
        private _IDERWrapperEvents_DetectedErrorWinMobileEventEventHandler _DetectedErrorWindMobileEvent;
           
        #endregion DERWrapperEventHandler

        #endregion Event
        
        #region method

        /// <summary>
        /// Creates the hidden window whose handle receives the device manager's messages, frees
        /// every device slot, creates the device manager for this process and registers this
        /// window with it, and subscribes to the recovery wrapper's events.
        /// </summary>
        public CoreDeviceManagerHandler()
        {
            Title = "CORE_EVENT_WATCHER";
            // Placing the zero-size window far off-screen, then showing and hiding it, creates its
            // native handle. PresentationSource.FromVisual returns null for a window that was
            // never shown.
            this.Left = -10000;
            this.Top = -10000;
            this.Width = 0;
            this.Height = 0;
            ShowInTaskbar = false;
            this.Show();
            this.Hide();

            // Every slot starts free (did -1), which is the marker that AddDevice, GetIndex and
            // RemoveDevice test.
            _deviceList = new STRUCTDEVICEINFO[MAX_DEVICE];
            for (int i = 0; i < MAX_DEVICE; i++)
            {
                _deviceList[i].did = -1;
            }
            m_mcInfo = new ModeChangeInfo();
            m_ModechangeDID = -1;
            DeviceAnimationTimeout = new DispatcherTimer();
            delayedEventQueue = new List<Win32Event>();

            _hwndSource = PresentationSource.FromVisual(this) as HwndSource;
            // Every message sent to the hidden window passes through WIN32MessageHookProc before
            // default handling.
            _hwndSource.AddHook(new HwndSourceHook(WIN32MessageHookProc));

            IDeviceManagerFactory factory = new DeviceManagerFactoryClass();
            // The device manager is created for this process id. The window handle is passed as a
            // 32-bit value, both for device-state messages under UM_DEVICECHANGE and for
            // new-device queries.
            _deviceManager = factory.CreateDeviceManager((uint)Process.GetCurrentProcess().Id);
            _deviceManager.RegisterDeviceMonitor((uint)(int)_hwndSource.Handle, WIN32Message.UM_DEVICECHANGE, 0xFFFFFFFF);
            _deviceManager.SetNewDeviceHandler((uint)(int)_hwndSource.Handle);

            try
            {
                // A COMException anywhere in this block is logged and construction still
                // completes. Any subscriptions after the failing step are not made.
                DERWrapperInstance = new DERWrapperClass();
                _DetectedErrorDevicesEvent = new _IDERWrapperEvents_DetectedErrorDevicesEventEventHandler(DERWrapper_DetectedErrorDevicesEvent);
                _DetectedQuavilorDevicesEvent = new _IDERWrapperEvents_DetectedQuavilorDevicesEventEventHandler(DERWrapper_DetectedQuavilorDevicesEvent);
                _DetectedQuavilorDevicesDisconnecntEvent = new _IDERWrapperEvents_DetectedQuavilorDevicesDisconnectEventEventHandler(DERWrapper_DetectedQuavilorDevicesDisconnectEvent);
                _ProgressBeginEvent = new _IDERWrapperEvents_InstallProgressBeginEventEventHandler(DERWrapper_ProgressBeginEvent);
                _ProgressRunningEvent = new _IDERWrapperEvents_InstallProgressRunningEventEventHandler(DERWrapper_ProgressRunnigEvent);
                _ProgressEndEvent = new _IDERWrapperEvents_InstallProgressEndEventEventHandler(DERWrapper_ProgressEndEvent);
                _DetectedRemoveDevicesEvent = new _IDERWrapperEvents_DetectedRemoveDevicesEventEventHandler(DERWrapper_DetectedRemoveDevicesEvent);
                _DetectedErrorWindMobileEvent = new _IDERWrapperEvents_DetectedErrorWinMobileEventEventHandler(DERWrapper_DetectedErrorWindMobileEvent);
                DERWrapperInstance.DetectedErrorDevicesEvent += _DetectedErrorDevicesEvent;
                DERWrapperInstance.DetectedQuavilorDevicesEvent += _DetectedQuavilorDevicesEvent;
                DERWrapperInstance.DetectedQuavilorDevicesDisconnectEvent += _DetectedQuavilorDevicesDisconnecntEvent;
                DERWrapperInstance.InstallProgressBeginEvent += _ProgressBeginEvent;
                DERWrapperInstance.InstallProgressRunningEvent += _ProgressRunningEvent;
                DERWrapperInstance.InstallProgressEndEvent += _ProgressEndEvent;
                DERWrapperInstance.DetectedRemoveDevicesEvent += _DetectedRemoveDevicesEvent;
                DERWrapperInstance.DetectedErrorWinMobileEvent += _DetectedErrorWindMobileEvent;
                DERWrapperInstance.Init(1);
            }
            catch (COMException ex)
            {
                OBRARENLogger.Log(ex.StackTrace);
            }

            // The thread is only created here; CreateDB runs once something starts it with a boxed
            // uint.
            _createMirrorDB = new Thread(CreateDB);
        }

        /// <summary>
        /// Releases the device manager and disposes the window's HwndSource, which also removes the
        /// message hook. The handler cannot serve device calls afterwards.
        /// </summary>
        public void Clear()
        {
            if (_deviceManager != null)
            {
                // ReleaseComObject returns the remaining reference count. Looping until it reaches
                // 0 drops every runtime-callable-wrapper reference this process holds; a stand-in,
                // being no COM object, is only dropped.
                while (System.Runtime.InteropServices.Marshal.IsComObject(_deviceManager) && System.Runtime.InteropServices.Marshal.ReleaseComObject(_deviceManager) != 0) { }
                _deviceManager = null;
            }

            _hwndSource.Dispose();
        }

        /// <summary>
        /// Rebuilds the slot table from the device manager's current list. All slots are freed,
        /// each available id goes through AddDevice, and each id it accepts raises Connected with
        /// DEVICE_EVENT_PREOPENED. An empty list leaves every slot free and raises nothing.
        /// </summary>
        public void InitDeviceList()
        {
            RemoveDeviceList();
            Array deviceIDList = _deviceManager.GetAvailableDeviceList();
            int devcount = deviceIDList.Length;

            if (devcount == -1)
            {
                return;
            }


            for (int i = 0; i < deviceIDList.Length; i++)
            {
                // Ids arrive boxed as uint; each is unboxed first and then narrowed to int for
                // AddDevice.
                uint did = (uint)deviceIDList.GetValue(i);

                bool bRet = AddDevice((int)did);

                if (bRet == true)
                {
                    DeviceEventArgsFromCoreWraper args = new DeviceEventArgsFromCoreWraper(CoreDeviceManagerHandler.ConnectedEvent, (int)did, "DEVICE_EVENT_PREOPENED");
                    RaiseEvent(args);
                }
            }
        }

        private void StopConnectionAnimation(int did, DeviceManagerLib.DEVICESTATE deviceState)
        {           
        }

        private void StartConnectionAnimation(int did, DeviceManagerLib.DEVICESTATE deviceState)
        {
        }

        /// <summary>
        /// Starts the one-shot timer. Timer_Tick stops it on the first tick, five seconds later.
        /// </summary>
        private void InitTimer()
        {
            DeviceAnimationTimeout.Interval = TimeSpan.FromMilliseconds(5000);
            DeviceAnimationTimeout.Tick += new EventHandler(Timer_Tick);
            DeviceAnimationTimeout.Start();            
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            DeviceAnimationTimeout.Stop();
            StopConnectionAnimation(0, 0);
        }
        
        /// <summary>
        /// Checks the device manager's live list rather than _deviceList, so a device counts as
        /// existing even if AddDevice rejected it.
        /// </summary>
        public bool IsExistedDeviceID(int deviceID)
        {
            bool bExisted = false;
            Array deviceIDList = _deviceManager.GetAvailableDeviceList();

            for (int i = 0; i <= deviceIDList.GetUpperBound(0); i++)
            {
                uint did = (uint)deviceIDList.GetValue(i);

                if (did == deviceID)
                {
                    bExisted = true;
                    break;
                }
            }

            return bExisted;
        }

        public bool CheckDeviceError(string instanceID, int nRecoveryMode)
        {
            int resultCheckError = 0;
            if (resultCheckError == 1)
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// True when the code runs inside an app domain whose friendly name contains
        /// FirmwareUpdate. The hook and AddDevice repeat the same test inline.
        /// </summary>
        public bool IsInFUS()
        {
            bool bRet = false;
            string friendlyName = System.AppDomain.CurrentDomain.FriendlyName;
            if (friendlyName.Contains("FirmwareUpdate"))
            {
                bRet = true;
            }
            return bRet;
        }

        /// <summary>
        /// Re-registers the window as the new-device handler, then feeds each queued message back
        /// through WIN32MessageHookProc, oldest first. Each entry is removed only after it has been
        /// handled, and replayed messages pass the same firmware filters as live ones.
        /// </summary>
        public void raiseDelayedEventbyFUS()
        {
            bool handled = true;
            
            _deviceManager.SetNewDeviceHandler((uint)(int)_hwndSource.Handle);

            while (delayedEventQueue.Count > 0)
            {
                Win32Event evt = delayedEventQueue[0];                
                WIN32MessageHookProc(System.IntPtr.Zero, evt.message, evt.wParam, evt.lParam, ref handled);
                delayedEventQueue.RemoveAt(0);
            }
        }
        /// <summary>
        /// Copies the raw message parameters unchanged, so a replay decodes them exactly as the
        /// original message would have been decoded.
        /// </summary>
        public void addDelayedEventbyFUS(int msg, IntPtr wParam, IntPtr lParam)
        {
            Win32Event _event = new Win32Event();
            _event.message = msg;
            _event.wParam = wParam;
            _event.lParam = lParam;

            delayedEventQueue.Add(_event);
        }

        /// <summary>
        /// Handles only two messages: UM_DEVICECHANGE, where wParam holds a device id or a global
        /// atom and lParam a DEVICESTATE, and NPSM_NEWDEVICEQUERY, where wParam holds a connection
        /// index. It always returns zero, never sets handled, and traces and swallows any
        /// exception.
        /// </summary>
        private IntPtr WIN32MessageHookProc(System.IntPtr hwnd, int msg,
            System.IntPtr wParam, System.IntPtr lParam, ref bool handled)
        {
            System.Action detectModemRecovery = null;
            try
            {
                if (msg != (int)WIN32Message.UM_DEVICECHANGE
                    && msg != (int)WIN32Message.NPSM_NEWDEVICEQUERY)
                {
                    return IntPtr.Zero;
                }

                if (msg == (int)WIN32Message.UM_DEVICECHANGE)
                {
                    // For the animation states this value is the atom rather than a device id, so
                    // those branches read wParam again themselves.
                    int did = (int)wParam.ToInt64();
                    
                    #region FUS
                    DEVICESTATE chageStatus = (DEVICESTATE)lParam.ToInt32();

                    // While the parent runs firmware, only the closing, closed, animation-end and
                    // UMS-removed states get through. Every other state is dropped, not queued.
                    if (_Parent.IsRunningFirmware)
                    {
                        //If not firmwareupgrade, then don't care!!
                        if (chageStatus != DEVICESTATE.DEVICE_STATE_CLOSING
                                && chageStatus != DEVICESTATE.DEVICE_STATE_CLOSED  
                                && chageStatus != DEVICESTATE.DEVICE_EVENT_ANIMATION_END
                                && chageStatus != DEVICESTATE.DEVICE_EVENT_UMS_REMOVED)
                        {
                            return IntPtr.Zero;
                        }
                    }


                    // When another domain runs the firmware update, the same four states pass and
                    // the rest are queued for raiseDelayedEventbyFUS. Inside the FirmwareUpdate
                    // domain itself nothing is queued.
                    string friendlyName = System.AppDomain.CurrentDomain.FriendlyName;
                    if (_Parent.IsRunningFUS() && !friendlyName.Contains("FirmwareUpdate"))
                    {
                        if (chageStatus != DEVICESTATE.DEVICE_STATE_CLOSING
                                && chageStatus != DEVICESTATE.DEVICE_STATE_CLOSED
                                && chageStatus != DEVICESTATE.DEVICE_EVENT_ANIMATION_END
                                && chageStatus != DEVICESTATE.DEVICE_EVENT_UMS_REMOVED)
                        {
                            addDelayedEventbyFUS(msg, wParam, lParam);
                            return IntPtr.Zero;
                        }
                    }
                    #endregion FUS

                    // A closing device drops any queued messages with the same wParam, so a replay
                    // never reports a device that has already gone. For example, if OPENED and
                    // ERROR are queued for id 3 and CLOSING for id 3 then arrives, both queued
                    // entries are removed.
                    if (chageStatus == DEVICESTATE.DEVICE_STATE_CLOSING
                         || chageStatus == DEVICESTATE.DEVICE_STATE_CLOSED
                         || chageStatus == DEVICESTATE.DEVICE_STATE_CLOSED_W_EVERYTIME
                         || chageStatus == DEVICESTATE.DEVICE_EVENT_ANIMATION_END)
                    {
                        // Matches are collected first because removing from delayedEventQueue
                        // inside its own foreach would throw InvalidOperationException.
                        List<Win32Event> willBeRemoved = new List<Win32Event>();
                        foreach (Win32Event evt in delayedEventQueue)
                        {
                            if (evt.wParam == wParam)
                            {
                                willBeRemoved.Add(evt);
                            }
                        }

                        foreach (Win32Event evt in willBeRemoved)
                        {
                            delayedEventQueue.Remove(evt);
                        }                        
                    }
                    // Every state that survives the filters is logged by name before it is
                    // dispatched.
                    OBRARENLogger.Log("UM_DEVICECHANGE==>" + chageStatus.ToString());
                    // An opened device joins the slot table, and Connected is raised only if
                    // AddDevice accepts it. Any exception in this branch is shown in a message box
                    // instead of reaching the outer handler.
                    if (chageStatus == DEVICESTATE.DEVICE_EVENT_OPENED)
                    {
                        try
                        {
                            CalleVex.Common.Util.OBRARENLogger.Log("[CoreDeviceManagerHandler]"+"Before AddDevice");
                            bool bRet = AddDevice(did);
                            CalleVex.Common.Util.OBRARENLogger.Log("[CoreDeviceManagerHandler]"+"After AddDevice");

                            if (bRet == true)
                            {
                                CalleVex.Common.Util.OBRARENLogger.Log("[CoreDeviceManagerHandler]" + "Before DEVICE_EVENT_PREOPENED");
                                DeviceEventArgsFromCoreWraper args = new DeviceEventArgsFromCoreWraper(CoreDeviceManagerHandler.ConnectedEvent, did, "DEVICE_EVENT_PREOPENED");
                                RaiseEvent(args);
                                CalleVex.Common.Util.OBRARENLogger.Log("[CoreDeviceManagerHandler]" + "After DEVICE_EVENT_PREOPENED");
                            }
                        }
                        catch (Exception ex) { MessageBox.Show(ex.Message+"#############"+ex.StackTrace); }
                    }
                    else if (chageStatus == DEVICESTATE.DEVICE_STATE_OPENED)
                    {
                        CalleVex.Common.Util.OBRARENLogger.Log("DEVICE_STATE_OPENED");
                    }
                    else if (chageStatus == DEVICESTATE.DEVICE_STATE_CLOSING)//DeviceDisConnected
                    {
                        CalleVex.Common.Util.OBRARENLogger.Log("DEVICE_STATE_CLOSING");
                        DeviceEventArgsFromCoreWraper args = new DeviceEventArgsFromCoreWraper(CoreDeviceManagerHandler.DisconnectedEvent, did, "DEVICE_STATE_CLOSING");
                        RaiseEvent(args);
                    }
                    else if (chageStatus == DEVICESTATE.DEVICE_STATE_CLOSED)
                    {
                    }
                    else if (chageStatus == DEVICESTATE.DEVICE_EVENT_ERROR)
                    {
                        CalleVex.Common.Util.OBRARENLogger.Log("DEVICE_EVENT_ERROR");
                        // The error code is read back from the device manager and turned into text
                        // by GetErrorMessage. It is sent together with the device's NAME property
                        // and the raw code.
                        uint erroCode = _deviceManager.GetDeviceError((uint)did);

                        string errMsg = GetErrorMessage(erroCode, (uint)did);

                        DeviceEventArgsFromCoreWraper args = new DeviceEventArgsFromCoreWraper(CoreDeviceManagerHandler.ErrorEvent, did, errMsg);

                        args.DeviceID = did;
                        args.DisplayName = _deviceManager.getDeviceDBProperty((uint)did, "NAME");
                        args.ErrorCode = erroCode;

                        RaiseEvent(args);
                    }
                    else if (chageStatus == DEVICESTATE.DEVICE_EVENT_UNKNOWN_ERROR)
                    {
                        CalleVex.Common.Util.OBRARENLogger.Log("DEVICE_EVENT_UNKNOWN_ERROR");
                        // Unknown errors use a separate error query but the same message table, so
                        // an unmapped code gives an empty message.
                        uint erroCode = _deviceManager.GetUnknownDeviceError((uint)did);
                        string errMsg = GetErrorMessage(erroCode, (uint)did);

                        DeviceEventArgsFromCoreWraper args = new DeviceEventArgsFromCoreWraper(CoreDeviceManagerHandler.UnknownErrorEvent, did, errMsg);
                        args.ErrorCode = erroCode;

                        RaiseEvent(args);
                    }
                    else if (chageStatus == DEVICESTATE.DEVICE_EVENT_NOSIM_ERROR)
                    {
                        CalleVex.Common.Util.OBRARENLogger.Log("DEVICE_EVENT_NOSIM_ERROR");
                        DeviceEventArgsFromCoreWraper args = new DeviceEventArgsFromCoreWraper(CoreDeviceManagerHandler.NoSIMErrorEvent, did, "DEVICE_EVENT_NOSIM_ERROR");
                        RaiseEvent(args);
                    }
                    else if (chageStatus == DEVICESTATE.DEVICE_EVENT_WRONGDRIVER)
                    {
                        CalleVex.Common.Util.OBRARENLogger.Log("DEVICE_EVENT_WRONGDRIVER");

                        DeviceEventArgsFromCoreWraper args = new DeviceEventArgsFromCoreWraper(CoreDeviceManagerHandler.UnknownErrorEvent, did, "DEVICE_EVENT_WRONGDRIVER");
                        RaiseEvent(args);
                    }
                    else if (chageStatus == DEVICESTATE.DEVICE_STATE_INITIALIZING)
                    {
                        CalleVex.Common.Util.OBRARENLogger.Log("DEVICE_STATE_INITIALIZING");
                    }
                    else if (chageStatus == DEVICESTATE.DEVICE_EVENT_CONNECTINGSTART)
                    {
                        CalleVex.Common.Util.OBRARENLogger.Log("DEVICE_EVENT_CONNECTINGSTART");
                    }
                    else if (chageStatus == DEVICESTATE.DEVICE_EVENT_ANIMATION_STOP)
                    {
                        CalleVex.Common.Util.OBRARENLogger.Log("DEVICE_EVENT_ANIMATION_STOP");                                                                        
                    }
                    else if (chageStatus == DEVICESTATE.DEVICE_EVENT_ANIMATION_START)
                    {
                        CalleVex.Common.Util.OBRARENLogger.Log("DEVICE_EVENT_ANIMATION_START");                                               
                    }
                    else if (chageStatus == DEVICESTATE.DEVICE_EVENT_ANIMATION_BEGIN)
                    {
                        // Skipped inside the FirmwareUpdate domain and while the parent runs an
                        // update.
                        if (!IsInFUS() && !_Parent.IsRunningFUS()) 
                        {
                            // For the animation states, wParam is a global atom whose name is the
                            // instance ID. The name is read into a 256-character buffer and
                            // upper-cased.
                            int nInstanceIDinWidZero = wParam.ToInt32();

                            //Support only 256 byte string message in GlobalAddAtom.                        
                            int maxby = 256;
                            StringBuilder sb = new StringBuilder(maxby);
                            WIN32API.GlobalGetAtomName((ushort)nInstanceIDinWidZero, sb, maxby);


                            DeviceEventArgsFromCoreWraper args = new DeviceEventArgsFromCoreWraper(CoreDeviceManagerHandler.ConnectionAniStartEvent, 0, "StartConnectionAnimation");

                            args.instance_id = sb.ToString().ToUpper();
                            RaiseEvent(args);

                        }                      
                       
                    }
                    else if (chageStatus == DEVICESTATE.DEVICE_EVENT_ANIMATION_END)
                    {   
                        // The end of an animation is decoded the same way but is not subject to
                        // the firmware-update exclusion that the begin branch has.
                        int nInstanceIDinWidZero = wParam.ToInt32();

                        //Support only 256 byte string message in GlobalAddAtom.                        
                        int maxby = 256;
                        StringBuilder sb = new StringBuilder(maxby);
                        WIN32API.GlobalGetAtomName((ushort)nInstanceIDinWidZero, sb, maxby);

                        DeviceEventArgsFromCoreWraper args1 = new DeviceEventArgsFromCoreWraper(CoreDeviceManagerHandler.ConnectionAniEndEvent, 0, "EndConnectionAnimation");
                        args1.instance_id = sb.ToString().ToUpper();
                        RaiseEvent(args1);
                    }
                    else if (chageStatus == DEVICESTATE.DEVICE_EVENT_UMS_ADDED) //UMS_Added_Accepted
                    {
                        OBRARENLogger.Log("DEVICE_EVENT_UMS_ADDED");
                        int negDid = -did;
                        DeviceEventArgsFromCoreWraper args = new DeviceEventArgsFromCoreWraper(CoreDeviceManagerHandler.UMSAddedEvent, negDid, "DEVICE_EVENT_UMS_ADDED");
                        RaiseEvent(args);
                    }
                    else if (chageStatus == DEVICESTATE.DEVICE_EVENT_UMS_REMOVED)
                    {
                        OBRARENLogger.Log("DEVICE_EVENT_UMS_REMOVED");
                        int negDid = -did;
                        DeviceEventArgsFromCoreWraper args = new DeviceEventArgsFromCoreWraper(CoreDeviceManagerHandler.UMSRemovedEvent, negDid, "DEVICE_EVENT_UMS_REMOVED");
                        RaiseEvent(args);
                    }
                   else if (chageStatus == DEVICESTATE.DEVICE_EVENT_NOT_SUPPORT_DEVICE)
                    {
                        OBRARENLogger.Log("DEVICE_EVENT_NOT_SUPPORT_DEVICE");        
                        DeviceEventArgsFromCoreWraper args = new DeviceEventArgsFromCoreWraper(CoreDeviceManagerHandler.NotSupportDeviceEvent, did, "DEVICE_EVENT_NOT_SUPPORT_DEVICE");
                        RaiseEvent(args);

                    }   
                    else if (chageStatus == DEVICESTATE.DEVICE_EVENT_INVALIDDEVICE)
                    {
                    }
                    else if (chageStatus == DEVICESTATE.DEVICE_EVENT_RECOVERY)
                    {
                        // The recovery event is queued with BeginInvoke at the priority value in
                        // _priority, so it is raised after the hook returns. The lambda is built
                        // on its first use within this call.
                        Dispatcher _dispatcher = this.Dispatcher;
                        int _priority = 9;
                        if( detectModemRecovery ==null )
                        {
                            detectModemRecovery =()=>{
                                DeviceEventArgsFromCoreWraper args = new DeviceEventArgsFromCoreWraper(CoreDeviceManagerHandler.DetectedErrorDevicesEvent, 0, "ErrorRecovery");
                                args.Message = "Detect";
                                args.DisplayName = "WindowsMobile"; // because of ErrorRecovery Ocx(Virtual DisplayName)
                                RaiseEvent(args);
                              
                            };
                        }
                        _dispatcher.BeginInvoke((DispatcherPriority)_priority,(Delegate)detectModemRecovery);
                    }

                }
                else if (msg == (int)WIN32Message.NPSM_NEWDEVICEQUERY)
                {
                    // New connections go to OnNewDeviceQuery with the raw message parameters.
                    OnNewDeviceQuery(wParam, lParam);
                }
                else
                {
                    CalleVex.Common.Util.OBRARENLogger.Log("UM_DEVICECHANGE");
                }

                return IntPtr.Zero;
            }
            catch(Exception exp)
            {
                System.Diagnostics.Trace.WriteLine(exp.StackTrace);
                return IntPtr.Zero;
            }
        }

        /// <summary>
        /// Maps a device error code to a localized resource string; codes not listed give an empty
        /// string. NORESPONSE, FAIL and WRONGDEVICE share one text, and so do NOTALLOW and
        /// NOTSUPPORT.
        /// </summary>
        private string GetErrorMessage(uint errorcode, uint did)
        {
            string ret = "";

            if (errorcode == (int)DEVICE_ERROR_CODE.DEVICE_ERROR_NORESPONSE)
            {
                ret = Res.DMI_MSG_NORESPONSE;
            }
            else if (errorcode == (int)DEVICE_ERROR_CODE.DEVICE_ERROR_CALLING)
            {
                // For a calling error, the text depends on whether the device DB marks the device
                // as composite (any value containing true, ignoring case). The model name is then
                // formatted into the resource's placeholder.
                string isComposite = _deviceManager.getDeviceDBProperty(did, "IsComposite");
                if (isComposite != null && isComposite.ToLower().Contains("true"))
                {
                    ret = Res.DMI_MSG_CALLING1;
                }
                else
                {
                    ret = Res.DMI_MSG_CALLING;
                }
                
                string modelName = _deviceManager.getDeviceDBProperty(did, "Model Name");
                ret = string.Format(ret, modelName);
            }
            else if (errorcode == (int)DEVICE_ERROR_CODE.DEVICE_ERROR_NOTIDLE)
            {
                ret = Res.DMI_MSG_NOIDLE;
            }
            else if (errorcode == (int)DEVICE_ERROR_CODE.DEVICE_ERROR_RESTRICTEDSIM)
            {
                ret = Res.DMI_MSG_NOSIM;
            }
            else if (errorcode == (int)DEVICE_ERROR_CODE.DEVICE_ERROR_NOTALLOW)
            {
                ret = Res.DMI_MSG_NOREGIMODEL;
            }
            else if (errorcode == (int)DEVICE_ERROR_CODE.DEVICE_ERROR_NOTSUPPORT)
            {
                ret = Res.DMI_MSG_NOREGIMODEL;
            }
            else if (errorcode == (int)DEVICE_ERROR_CODE.DEVICE_ERROR_FAILINIT)
            {
                ret = Res.DMI_MSG_INITDEVICE_FAIL;
            }
            else if (errorcode == (int)DEVICE_ERROR_CODE.DEVICE_ERROR_FAIL)
            {
                ret = Res.DMI_MSG_NORESPONSE;
            }
            else if (errorcode == (int)DEVICE_ERROR_CODE.DEVICE_ERROR_WRONGDEVICE)
            {
                ret = Res.DMI_MSG_NORESPONSE;
            }
            else if (errorcode == (int)DEVICE_ERROR_CODE.DEVICE_ERROR_NO_MEMORYCARD)
            {
                ret = Res.DMI_MSG_NO_MEMORYCARD;
            }
            else if (errorcode == (int)DEVICE_ERROR_CODE.DEVICE_ERROR_LOW_BATTERY)
            {
                ret = Res.DMI_MSG_LOW_BATTERY;
            }
            else if (errorcode == (int)DEVICE_ERROR_CODE.DEVICE_ERROR_LOCKED_DEVICE)
            {
                ret = Res.DMI_MSG_LOCKED_DEVICE;
            }
            else if (errorcode == (int)DEVICE_ERROR_CODE.DEVICE_ERROR_INVALID_INSTALLATION)
            {
                ret = Res.DMI_MSG_INVALID_INSTALLATION;
            }
            else if (errorcode == (int)DEVICE_ERROR_CODE.DEVICE_ERROR_NOT_SUPPORT_MULTI)
            {
                ret = Res.DMI_MSG_NOT_SUPPORT_MULTI;
            }
            else if (errorcode == (int)DEVICE_ERROR_CODE.DEVICE_ERROR_BTCONNECTION)
            {
                ret = Res.DSW_BT_CONNECTION_ERROR;
            }
            else if (errorcode == (int)DEVICE_ERROR_CODE.DEVICE_ERROR_SECURITYAREATAMPERING)
            {
                ret = Res.DMI_MSG_SECURITYAREA;
            }
            else if (errorcode == (int)DEVICE_ERROR_CODE.DEVICE_ERROR_NOT_SUPPORT_DEBUGMODE)
            {
                ret = Res.DMI_MSG_NOT_SUPPORT_DEBUGMODE;
            }
            return ret;
        }

        /// <summary>
        /// Asks a new connection list object to use smart release for this process id. AddDevice
        /// and OnNewDeviceQuery call this before they work with connections.
        /// </summary>
        private void UseSmartRelease()
        {
            int nPID = System.Diagnostics.Process.GetCurrentProcess().Id;
            
            ConnectionManagerLib.ConnectionList cmGr = new ConnectionListClass();
            cmGr.UseSmartRelease((uint)nPID);
        }

        /// <summary>
        /// Reads the four characters after PID_ in the connection's ProductID as hex. For a value
        /// ending in PID_5A10, 0x5A10 is 23056, which lies inside 0x5000 to 0x5AFF, so the result
        /// is true. A missing property, PID_ absent or at index 0, or a value outside the range
        /// gives false; non-hex or too few digits make the parse throw out of this method.
        /// </summary>
        public bool IsMP3(ConnectionManagerLib.Connection connection)
        {
            string strPID = connection.GetProperty("ProductID");
            if (strPID != null)
            {
                if (strPID.IndexOf("PID_") > 0)
                {
                    strPID = strPID.Substring(strPID.IndexOf("PID_")+4, 4);
                    int iPID = Int32.Parse(strPID, System.Globalization.NumberStyles.HexNumber);

                    if (iPID >= MP3_PID_MIN && iPID <= MP3_PID_MAX)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Decides whether a newly detected connection may become a device, checking in order: MP3,
        /// support type, approval, then device DB creation. Each rejection closes the connection
        /// and raises an event carrying the connection index. An accepted connection gets a device
        /// DB id and is initialised on a background worker.
        /// </summary>
        void OnNewDeviceQuery(IntPtr wParam, IntPtr lParam)
        {
            //Get device initialization information
            int index = wParam.ToInt32();
            uint did;
            String bpdModel;
            String square;
            // bpdModel is the model name used for every model DB lookup below; square is not used
            // further.
            _deviceManager.GetIdentifyInfo((uint)index, out bpdModel, out square);

            // An empty support type means the model DB names no data-access ProgID for this model.
            String supportType = GetSupportType(bpdModel);

            Connection connection = new ConnectionClass();
            ConnectionList connectionMgr = new ConnectionList();
        
            int nPID = System.Diagnostics.Process.GetCurrentProcess().Id;
            // The connection is looked up by index for this process id, and its type and hardware
            // ID steer the checks below.
            connectionMgr.GetConnection((uint)index, (uint)nPID, out connection);
            CONNECTIONTYPE connectionType;
            connection.GetConnectionType(out connectionType);
            string hardwareIDConName;
            connection.GetHardwareID(out hardwareIDConName);

            #region for mp3

            UseSmartRelease();

            // Unapproved MP3 players on a MICROSD hardware ID are ignored: the connection is left
            // open and nothing is raised. Any other unapproved MP3 player is closed and reported
            // as unsupported.
            if(IsMP3(connection) && !IsApprovalModel(bpdModel))
            {
                if (hardwareIDConName != null && hardwareIDConName.Contains("MICROSD"))
                {
                    return;
                }
                else
                {
                    connection.Close();
                    connection = null;
                    DeviceEventArgsFromCoreWraper args1 = new DeviceEventArgsFromCoreWraper(
                                                CoreDeviceManagerHandler.NotSupportDeviceEvent,
                                                index, Res.DMI_MSG_NOT_SUPPORT_DEVICE);
                    RaiseEvent(args1);
                    return;
                }
            }
            #endregion for mp3

            //UMS NO DCA DTP : Message 
            if (supportType.Length == 0)
            {
                // Without a ProgID, only a USB connection reporting the EMERGENCY model, or a
                // FENLEVEL, NSHELPER or PICTBRIDGE connection, goes on. Every other connection
                // type is closed and reported as unsupported.
                if (connectionType == CONNECTIONTYPE.CONNECTION_TYPE_USB &&
                    bpdModel == "EMERGENCY")
                {
                    //22 case OK
                }
                else
                {
                    switch (connectionType)
                    {
                        case CONNECTIONTYPE.CONNECTION_TYPE_FENLEVEL:
                        case CONNECTIONTYPE.CONNECTION_TYPE_NSHELPER:
                        case CONNECTIONTYPE.CONNECTION_TYPE_PICTBRIDGE:
                            break;
                        default:
                            connection.Close();
                            connection = null;
                            DeviceEventArgsFromCoreWraper args1 = new DeviceEventArgsFromCoreWraper(
                                                        CoreDeviceManagerHandler.NotSupportDeviceEvent,
                                                        index, Res.DMI_MSG_NOT_SUPPORT_DEVICE);
                            RaiseEvent(args1);
                            return;
                    }

                }
            }
            else
            {
                // With a ProgID, the model must pass IsApprovalModel. A failure here raises Error
                // rather than NotSupportDevice.
                if (!IsApprovalModel(bpdModel))
                {
                    connection.Close();
                    connection = null;
                    DeviceEventArgsFromCoreWraper args2 = new DeviceEventArgsFromCoreWraper(
                                                CoreDeviceManagerHandler.ErrorEvent,
                                                index, Res.DMI_MSG_NOT_SUPPORT_DEVICE);
                    RaiseEvent(args2);
                    return;
                }
            }


            // Device DB creation is serialised on this object. An id below 1 means creation
            // failed, so the connection is closed and an Error event is raised.
            lock (this)
            {
                _deviceManager.CreateDeviceDB((uint)index, out did);
                if (did < 1) // DeviceDB Creation failed..
                {
                    connection.Close();
                    connection = null;
                    DeviceEventArgsFromCoreWraper args = new DeviceEventArgsFromCoreWraper(
                                                CoreDeviceManagerHandler.ErrorEvent,
                                                index, "디바이스 디비 생성 실패함!!");
                    RaiseEvent(args);
                    return;
                }
            }
            
            // The worker gets both ids: the device id for schema preparation and the connection
            // index for InitDevice.
            IDParam obj = new IDParam();
            obj._cid = index;
            obj._did = did;

            //First Handler of device add
            BackgroundWorker bgWork = new BackgroundWorker();
            // Schema preparation and device initialisation run off the UI thread, and the
            // completion handler does nothing.
            bgWork.DoWork += new DoWorkEventHandler(CreateDB2);
            bgWork.RunWorkerCompleted += new RunWorkerCompletedEventHandler(CreateDB2_Complete);
            bgWork.WorkerReportsProgress = true;
            bgWork.RunWorkerAsync(obj);
        }

        /// <summary>
        /// Thread entry point; obj must be a boxed uint, or the unboxing cast throws. After schema
        /// preparation it raises Connected with NPSM_NEWDEVICEQUERY through a blocking
        /// Dispatcher.Invoke, so the thread waits until the UI thread has raised the event.
        /// </summary>
        private void CreateDB(object obj)
        {
            uint did = (uint)obj;
            AddSync(did, true);

            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate()
                            {
                                DeviceEventArgsFromCoreWraper args = new DeviceEventArgsFromCoreWraper(
                                        CoreDeviceManagerHandler.ConnectedEvent, (int)did, "NPSM_NEWDEVICEQUERY");
                                RaiseEvent(args);
                            }));            
        }

        /// <summary>
        /// Schema preparation for the new device id finishes before InitDevice is called with the
        /// connection index.
        /// </summary>
        void CreateDB2(object sender, DoWorkEventArgs e)
        {
            IDParam ObjID = e.Argument as IDParam;
            uint did = (uint)ObjID._did;
            int cid = ObjID._cid;
            AddSync(did, true);

            _deviceManager.InitDevice((uint)cid);
        }

        void CreateDB2_Complete(object sender, RunWorkerCompletedEventArgs e)
        {
        }
        
        /// <summary>
        /// Reads the DRIVE value under the device's registry key, takes its first letter, and
        /// reports whether that drive has a non-zero total size. A missing key, an empty value or a
        /// drive that is not ready all throw inside the try, which gives false.
        /// </summary>
        bool CheckDrive(int did)
        {
		    try 
            {
                bool bResult = true;
		        // The {2:D} format writes the device id as plain decimal digits, so id 12 yields
		        // the subkey DeviceDB\12.
		        string RegPath = string.Format("{0}\\{1}\\{2:D}", @"HKEY_CURRENT_USER\Software\Quavilor\Kies", "DeviceDB", did);
		        string drive = (string)Microsoft.Win32.Registry.GetValue(RegPath, "DRIVE", "");
		        string driveletter = drive.Substring(0, 1).ToUpper();
		        DriveInfo dr = new DriveInfo(driveletter);
		        Int64 totalSize = dr.TotalSize;

		        if (totalSize > 0)
		        {
			        bResult = true;
		        }
		        else
		        {
			        bResult = false;
		        }

		        return bResult;
            }
            catch(Exception exp)
            {
                System.Diagnostics.Trace.WriteLine(exp.Message + exp.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Registers a device id in _deviceList. It reuses the slot already holding the id or takes
        /// the first free one, records model, serial and ProgID, writes the platform registry
        /// value, enables call checks, runs any pending mode change, and ends with DeviceOpened. It
        /// returns false when the device is closed, is waiting for a mode change, or throws.
        /// </summary>
        bool AddDevice(int did)
        {
            try
            {
                UseSmartRelease();
                
                int didPosition = -1;
                
                //First, Check existing same device (did) or not in the list
                uint[] _deviceSeqNumer = new uint[10] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };                
                // The order table maps scan position to slot index one to one, so slots are
                // visited from 0 to 9.
                for (uint i1 = 0; i1 < MAX_DEVICE; i1++)
                {
                    if (_deviceList[_deviceSeqNumer[i1]].did == did)
                    {
                        didPosition = (int)i1;
                        break;
                    }
                }
                
                //Second, Find the some position in the list..
                for (uint i = 0; i < MAX_DEVICE; i++)
                {
                    // When the id already has a slot, the scan jumps straight to it and reuses it;
                    // otherwise the first slot with did -1 wins. For example, with ids 4 and 6 in
                    // slots 0 and 1, adding 6 reuses slot 1 and adding 9 takes slot 2.
                    if (didPosition > -1)
                    {
                        i = (uint)didPosition;
                    }
                    if (_deviceList[_deviceSeqNumer[i]].did == -1 || _deviceList[_deviceSeqNumer[i]].did == did)
                    {
                        //Create Device Info

                        CDeviceInfo deviceinfo = new CDeviceInfo(did);
                        deviceinfo.MakeName();
                        // All device properties are read through CDeviceInfo before anything is
                        // written to the slot.
                        ConnectionManagerLib.CONNECTIONTYPE connectionType = deviceinfo.GetConnectionType();
                        int devicetype = (int)deviceinfo.GetDeviceType();
                        string name = deviceinfo.GetName();
                        string model = deviceinfo.GetModelName();
                        string drive = deviceinfo.GetDrive();
                        string sn = deviceinfo.GetSN();
                        string strDCAProgID = deviceinfo.GetDCAProgID();
                        _deviceList[_deviceSeqNumer[i]].model = model;
                        _deviceList[_deviceSeqNumer[i]].sn = sn;
                        _deviceList[_deviceSeqNumer[i]].strDCAProgID = strDCAProgID;
 
                        // The MITSOBEX test comes first because that ProgID also contains OBEX and
                        // would otherwise fall into the next branch. Its platform comes from the
                        // model DB or, failing that, from the operator in the model name: names
                        // containing skt, kt or lgt get ADKR, and the rest get ADGSM.
                        if (strDCAProgID.ToUpper().Contains("MITSOBEX") &&
                            (connectionType == CONNECTIONTYPE.CONNECTION_TYPE_USB ||
                             connectionType == CONNECTIONTYPE.CONNECTION_TYPE_MODEM ||
                             connectionType == CONNECTIONTYPE.CONNECTION_TYPE_FOMA))
                        {
                            string RegPath = string.Format("{0}\\{1}\\{2:D}", @"HKEY_CURRENT_USER\Software\Quavilor\Kies", "DeviceDB", did);
                            string DevicePlatform = deviceinfo.GetModelDBProperty("DevicePlatform");
                            if (DevicePlatform != null)
                            {
                                Microsoft.Win32.Registry.SetValue(RegPath, "DevicePlatform", DevicePlatform);
                            }
                            else
                            {
                                string operatorname = ModeManager.GetOperatorFromModelName(model).ToLower();

                                if (operatorname.Contains("skt") || operatorname.Contains("kt") || operatorname.Contains("lgt"))
                                {
                                    Microsoft.Win32.Registry.SetValue(RegPath, "DevicePlatform", "ADKR");
                                }
                                else
                                {
                                    Microsoft.Win32.Registry.SetValue(RegPath, "DevicePlatform", "ADGSM");
                                }
                            }
                        }
                        else if (((strDCAProgID.ToUpper().Contains("OBEX") && !strDCAProgID.ToUpper().Contains("ATOBEX")) && connectionType == CONNECTIONTYPE.CONNECTION_TYPE_USB)
                                 || connectionType == CONNECTIONTYPE.CONNECTION_TYPE_MODEM
                                 || connectionType == CONNECTIONTYPE.CONNECTION_TYPE_FOMA)
                        {
                            // Reached by OBEX ProgIDs other than ATOBEX over USB, and by every
                            // MODEM or FOMA connection not handled above. The model DB platform is
                            // used if present, and Qualcomm otherwise.
                            string RegPath = string.Format("{0}\\{1}\\{2:D}", @"HKEY_CURRENT_USER\Software\Quavilor\Kies", "DeviceDB", did);
                            string DevicePlatform = deviceinfo.GetModelDBProperty("DevicePlatform");
                            if (DevicePlatform != null)
                            {
                                Microsoft.Win32.Registry.SetValue(RegPath, "DevicePlatform", DevicePlatform);
                            }
                            else
                            {
                                Microsoft.Win32.Registry.SetValue(RegPath, "DevicePlatform", "Qualcomm");
                            }
                        }
                        else
                        {
                            // The remaining cases key on connection type. A DU ProgID over USB,
                            // DMS or DSPMP writes Qualcomm_Korea, and a USB device without DU
                            // copies the model DB platform only when one exists. FENLEVEL writes
                            // MP3 or CAMERA by device type, and PICTBRIDGE writes MP3.
                            if (connectionType == CONNECTIONTYPE.CONNECTION_TYPE_USB)
                            {
                                if (strDCAProgID.ToUpper().Contains("DU"))
                                {
                                    string RegPath = string.Format("{0}\\{1}\\{2:D}", @"HKEY_CURRENT_USER\Software\Quavilor\Kies", "DeviceDB", did);
                                    Microsoft.Win32.Registry.SetValue(RegPath, "DevicePlatform", "Qualcomm_Korea");
                                }
                                else
                                {
                                    string RegPath = string.Format("{0}\\{1}\\{2:D}", @"HKEY_CURRENT_USER\Software\Quavilor\Kies", "DeviceDB", did);
                                    string DevicePlatform = deviceinfo.GetModelDBProperty("DevicePlatform");
                                    if (DevicePlatform != null)
                                    {
                                        Microsoft.Win32.Registry.SetValue(RegPath, "DevicePlatform", DevicePlatform);
                                    }
                                }
                            }
                            else if (connectionType == CONNECTIONTYPE.CONNECTION_TYPE_FENLEVEL)
                            {
                                DEVICETYPE deviceType = deviceinfo.GetDeviceType();
                                if (deviceType == DEVICETYPE.DEVICE_TYPE_MP3)
                                {
                                    string RegPath = string.Format("{0}\\{1}\\{2:D}", @"HKEY_CURRENT_USER\Software\Quavilor\Kies", "DeviceDB", did);
                                    Microsoft.Win32.Registry.SetValue(RegPath, "DevicePlatform", "MP3");
                                }
                                else if (deviceType == DEVICETYPE.DEVICE_TYPE_CAMERA)
                                {
                                    string RegPath = string.Format("{0}\\{1}\\{2:D}", @"HKEY_CURRENT_USER\Software\Quavilor\Kies", "DeviceDB", did);
                                    Microsoft.Win32.Registry.SetValue(RegPath, "DevicePlatform", "CAMERA");
                                }
                            }
                            else if (connectionType == CONNECTIONTYPE.CONNECTION_TYPE_PICTBRIDGE)
                            {
                                DEVICETYPE deviceType = deviceinfo.GetDeviceType();
                                if (deviceType == DEVICETYPE.DEVICE_TYPE_MP3)
                                {
                                    string RegPath = string.Format("{0}\\{1}\\{2:D}", @"HKEY_CURRENT_USER\Software\Quavilor\Kies", "DeviceDB", did);
                                    Microsoft.Win32.Registry.SetValue(RegPath, "DevicePlatform", "MP3");
                                }
                            }
                            else if (connectionType == CONNECTIONTYPE.CONNECTION_TYPE_DMS)
                            {
                                if (strDCAProgID.ToUpper().Contains("DU"))
                                {
                                    string RegPath = string.Format("{0}\\{1}\\{2:D}", @"HKEY_CURRENT_USER\Software\Quavilor\Kies", "DeviceDB", did);
                                    Microsoft.Win32.Registry.SetValue(RegPath, "DevicePlatform", "Qualcomm_Korea");
                                }
                            }
                            else if (connectionType == CONNECTIONTYPE.CONNECTION_TYPE_DSPMP)
                            {
                                if (strDCAProgID.ToUpper().Contains("DU"))
                                {
                                    string RegPath = string.Format("{0}\\{1}\\{2:D}", @"HKEY_CURRENT_USER\Software\Quavilor\Kies", "DeviceDB", did);
                                    Microsoft.Win32.Registry.SetValue(RegPath, "DevicePlatform", "Qualcomm_Korea");
                                }
                            }
                            else if (connectionType == CONNECTIONTYPE.CONNECTION_TYPE_WMDC)
                            {
                                if (strDCAProgID.ToUpper().Contains("WM"))
                                {
                                    string RegPath = string.Format("{0}\\{1}\\{2:D}", @"HKEY_CURRENT_USER\Software\Quavilor\Kies", "DeviceDB", did);
                                    // WMDC devices with a WM ProgID start as WinCE. They are
                                    // overwritten with WinKR when the model begins with SCH or
                                    // SPH, or with SH plus a dash at index 3. A model shorter than
                                    // the checked prefix throws ArgumentOutOfRangeException, which
                                    // is swallowed, so the value stays WinCE.
                                    Microsoft.Win32.Registry.SetValue(RegPath, "DevicePlatform", "WinCE");

                                    try
                                    {
                                        if (model != null)
                                        {
                                            if (model.Substring(0, 3) == "SCH" || model.Substring(0, 3) == "SPH" || (model.Substring(0, 2) == "SH" && model.Substring(3, 1) == "-"))
                                            {
                                                Microsoft.Win32.Registry.SetValue(RegPath, "DevicePlatform", "WinKR");
                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {

                                    }
                                }
                            }
                            else if (connectionType == CONNECTIONTYPE.CONNECTION_TYPE_SYMBIAN)
                            {
                                // Symbian connections get the Symbian platform only when the
                                // ProgID contains SYM; otherwise no platform value is written.
                                if (strDCAProgID.ToUpper().Contains("SYM"))
                                {
                                    string RegPath = string.Format("{0}\\{1}\\{2:D}", @"HKEY_CURRENT_USER\Software\Quavilor\Kies", "DeviceDB", did);
                                    Microsoft.Win32.Registry.SetValue(RegPath, "DevicePlatform", "Symbian");
                                } 
                            }

                        }
                        // A FENLEVEL device without a name is named MMC Storage, both in the slot
                        // and in the device DB.
                        if(name.Length == 0 && connectionType == CONNECTIONTYPE.CONNECTION_TYPE_FENLEVEL)
                        {
                            name = "MMC Storage";
                            _deviceManager.setDeviceDBProperty((uint)did, "Name", name);
                        }
                        // The slot's id is written only here, after all the registry work, so an
                        // exception above leaves a free slot still marked free.
                        _deviceList[_deviceSeqNumer[i]].did = did;
                        _deviceList[_deviceSeqNumer[i]].name = name;
                        _deviceList[_deviceSeqNumer[i]].dtype = devicetype;
                        _deviceList[_deviceSeqNumer[i]].ctype = (int)connectionType;

                        // Call checking is enabled for a composite device only when it is also a
                        // modem. A non-composite device gets it when the parent reports it as
                        // MMDA.
                        bool bCompositeDevice = _Parent.IsCompositeDevice(did);
                        bool bMMDADevice = _Parent.IsKookpanMMDA(did);
                        bool bModemDevice = _Parent.IsKookpanModem(did);
                         if(bCompositeDevice)
                         {
                            if(bModemDevice)
                            {
                                _deviceManager.EnableCallCheck((uint)did);
                            }
                        }
                         else if(bMMDADevice)
                         {
                             _deviceManager.EnableCallCheck((uint)did);
                         }
                        

                        #region Mode Change
                        #region supply first mode change
                        // The first-connection mode change applies only to non-composite USB
                        // devices with a DeviceDataDU ProgID, and only while no change is in
                        // progress.
                        if (!_modechanging && strDCAProgID.Contains("DeviceDataDU") && connectionType == CONNECTIONTYPE.CONNECTION_TYPE_USB
                            && !bCompositeDevice)
                        {
                            if (deviceinfo.GetModelDBProperty("Supply ModeChange") == "true")
                            {
                                // A slot flagged for close is marked with device type 7 and closed
                                // instead of changed, and the device is not accepted.
                                if (_deviceList[_deviceSeqNumer[i]].bRequestClose)
                                {
                                    _deviceList[_deviceSeqNumer[i]].dtype = 7;
                                    _deviceManager.CloseRequest((uint)did);
                                    return false;
                                }

                                // m_CurIndex is set before SupplyModeChange and TryModeChange
                                // because TryModeChange stores the target mode in that slot.
                                // TryModeChange also sets _modechanging, so the block below runs
                                // during this same call.
                                m_CurIndex = _deviceSeqNumer[i];
                                SupplyModeChange((uint)_deviceList[m_CurIndex].did);                                
                                TryModeChange(_deviceList[_deviceSeqNumer[i]].did,MODECHANGE.ID_POPUP_MODECHANGE_PCMANAGER);    //Supply Mode 
                            }
                            else
                            {
                                // Models without supply mode change get TEMPORARY_IMEI. Inside the
                                // firmware update domain, the device is handed straight back to
                                // the parent with a Connected event carrying
                                // DEVICE_EVENT_FIRMWARE, and the parent's stored USB hardware ID
                                // is cleared.
                                _deviceManager.setDeviceDBProperty((uint)did, "TEMPORARY_IMEI", "true");
                                string friendlyName1 = System.AppDomain.CurrentDomain.FriendlyName;
                                if (friendlyName1.Contains("FirmwareUpdate"))
                                {
                                    _Parent.EndOfUSBHWID(did);
                                    System.Diagnostics.Trace.WriteLine("DEVICE_EVENT_FIRMWARE==>closedDID == did");

                                    DeviceEventArgsFromCoreWraper args = new DeviceEventArgsFromCoreWraper(CoreDeviceManagerHandler.ConnectedEvent, did, "DEVICE_EVENT_FIRMWARE");
                                    RaiseEvent(args);

                                    _Parent._fusUSBHWID = "";
                                }
                            }
                        }
                        #endregion supply first mode change
                        #region for all mode change
                        // While a mode change is pending, the device is accepted only once it
                        // reports the slot's target mode. For example, with target UMS and current
                        // MTP, the change is requested again and false is returned. When the
                        // device later reconnects in UMS, the flag is cleared and registration
                        // continues. Any exception here rejects the device.
                        if (_modechanging)
                        {
                            try
                            {
                                MODECHANGE curmode = GetCurrentMode((uint)did);
                                MODECHANGE targetMode = _deviceList[_deviceSeqNumer[i]].TargetMode;

                                if (curmode != targetMode)
                                {
                                    m_CurIndex = _deviceSeqNumer[i];
                                    TryModeChange(did, targetMode);

                                    return false;
                                }

                                if (curmode == targetMode)
                                {
                                    _modechanging = false;
                                }
                            }
                            catch (Exception)
                            {
                                return false;
                            }
                        }
                        #endregion for all mode change
                        #endregion Mode Change

                        try
                        {

                            // For models with supply mode change, the model's NPS Mode is stored
                            // as the PCSTUDIO device property when it is non-empty.
                            DeviceServiceModelDBLib.ModelDB dbModel = new ModelDBClass();
                            DeviceServiceModelDBLib.model strModel = dbModel.getModel(model);
                            string mmc = strModel.getProperty("Supply ModeChange");
                            if (mmc == "true")
                            {
                                string nps_mode = strModel.getProperty("NPS Mode");
                                if (nps_mode.Length > 0)
                                {
                                    _deviceManager.setDeviceDBProperty((uint)did, "PCSTUDIO", nps_mode);
                                }
                            }

                            // A device that is not opened, port-open or recovering is dropped: its
                            // slot is freed and a close request is sent. An exception anywhere in
                            // this block skips the check and accepts the device.
                            DEVICESTATE devstate = deviceinfo.GetDeviceState();
                            if ((devstate != DEVICESTATE.DEVICE_STATE_OPENED) &&
                                 (devstate != DEVICESTATE.DEVICE_STATE_PORT_OPEN) &&
                                 (devstate != DEVICESTATE.DEVICE_STATE_RECOVERING))
                            {
                                _deviceList[_deviceSeqNumer[i]].did = -1;
                                _deviceManager.CloseRequest((uint)did);
                                return false;
                            }
                        }
                        catch (Exception)
                        {
                            _deviceManager.DeviceOpened((uint)did);
                            return true;
                        }

                        // DeviceOpened tells the device manager that registration has finished;
                        // every accepted path ends with this call.
                        _deviceManager.DeviceOpened((uint)did);
                        return true;
                    }
                }
            }
            catch (System.NullReferenceException nullE)
            {
                // A null reference anywhere above, such as a property string that came back null,
                // rejects the device.
                System.Diagnostics.Trace.WriteLine(nullE.StackTrace);
                return false;
            }
            catch (Exception exp)
            {
                System.Diagnostics.Trace.WriteLine(exp.Message);
                StopConnectionAnimation(did, DEVICESTATE.DEVICE_EVENT_ERROR);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sends an AT command. A zero return from the device manager means failure and any other
        /// value means success; the response is copied out in both cases.
        /// </summary>
        public bool RunATCommand(int did,string request,out string response)
        {
            bool result = true;
            string res;
            int retValue = _deviceManager.RunATCommand((uint)did, request, out res);
            response = res;
            if (retValue == 0)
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
        /// Same as the other overload, but it calls RunATCommandEx and passes uTimeout through
        /// unchanged.
        /// </summary>
        public bool RunATCommand(int did, string request, out string response,uint uTimeout)
        {
            bool result = true;
            string res;
            int retValue = _deviceManager.RunATCommandEx((uint)did, request, out res, uTimeout);
            response = res;
            if (retValue == 0)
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
        /// Starts switching a device to mode. It sets _modechanging first, even when mode is
        /// UNKNOWN or already current, and stores the target in slot m_CurIndex, so callers must
        /// point m_CurIndex at the device's slot. A closed modem that is not opened gets an open
        /// request and the method returns; otherwise the target becomes a phone mode string sent
        /// through SetPhoneMode2.
        /// </summary>
        public void TryModeChange(int deviceID,MODECHANGE mode)
        {
            MODECHANGE curmode = GetCurrentMode((uint)deviceID);

            MODECHANGE targetMode = mode;
            
            string phoneMode = "";

            _modechanging = true;
            if (targetMode != MODECHANGE.UNKNOWN)
            {
                if (curmode == targetMode)
                    return;
                m_ModechangeDID = deviceID;
                _deviceList[m_CurIndex].TargetMode = mode;
                

                if (curmode == MODECHANGE.ID_POPUP_MODECHANGE_MODEM && _deviceManager != null)
                {
                    DEVICESTATE curState = _deviceManager.GetDeviceState((uint)deviceID);
                    if (curState != DEVICESTATE.DEVICE_STATE_OPENED)
                    {
                        _deviceManager.OpenRequest((uint)deviceID);
                        return;
                    }
                }

                switch (targetMode)
                {
                    case MODECHANGE.ID_POPUP_MODECHANGE_PCMANAGER:
                        CDeviceInfo deviceinfo = new CDeviceInfo(m_ModechangeDID);
                        // The PC manager target uses the model's NPS Mode, and any value
                        // containing MODEM is sent as AT.
                        phoneMode = deviceinfo.GetModelDBProperty("NPS Mode").ToString();

                        if (phoneMode.Contains("MODEM"))
                        {
                            phoneMode = "AT";
                        }
                        
                        if (phoneMode.Contains("UMS_MMDA"))
                        {
                            // Do nothing..   
                        }
                        break;
                    case MODECHANGE.ID_POPUP_MODECHANGE_UMS:
                        phoneMode = "UMS";
                        break;
                    case MODECHANGE.ID_POPUP_MODECHANGE_MTP:
                        phoneMode = "MTP";
                        break;
                    case MODECHANGE.ID_POPUP_MODECHANGE_MODEM:
                    case MODECHANGE.ID_POPUP_MODECHANGE_OPENED_MODEM:
                        CDeviceInfo deviceinfoModem = new CDeviceInfo(deviceID);
                        CONNECTIONTYPE connectionType = deviceinfoModem.GetConnectionType();
                        // From an unknown or open-modem state over USB or PCSUITE, a modem target
                        // closes the device instead and clears m_ModechangeDID. phoneMode stays
                        // empty, so no mode is sent.
                        if ((curmode == MODECHANGE.UNKNOWN)
                             || (curmode == MODECHANGE.ID_POPUP_MODECHANGE_OPENED_MODEM))
                        {
                            if ((connectionType == CONNECTIONTYPE.CONNECTION_TYPE_USB) ||
                             (connectionType == CONNECTIONTYPE.CONNECTION_TYPE_PCSUITE))
                            {
                                _deviceManager.CloseRequest((uint)deviceID);
                                m_ModechangeDID = -1;
                                break;
                            }
                        }
                        phoneMode = "AT";
                        break;
                    case MODECHANGE.ID_POPUP_MODECHANGE_MUSIC:
                        phoneMode = "MUSIC";
                        break;
                    // Home and business only record the two-phone mode in m_mcInfo; no phone mode
                    // string is sent for them.
                    case MODECHANGE.ID_POPUP_MODECHANGE_HOME:
                        m_mcInfo.nTwoPhoneMode = 1;
                        break;
                    case MODECHANGE.ID_POPUP_MODECHANGE_BUSINESS:
                        m_mcInfo.nTwoPhoneMode = 2;
                        break;
                }


                if (phoneMode.Length > 0)
                {
                    try
                    {
                        // The result is not checked, and exceptions are shown in a message box.
                        int res = _deviceManager.SetPhoneMode2((uint)deviceID, phoneMode, null);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace);
                    }
                }
            }
         }

        /// <summary>
        /// Device id -1 asks for the category's test profile instead of a device's profile. A null
        /// profile or any exception returns false, and devProfile is null after an exception.
        /// </summary>
        public bool GetDeviceProfile(int deviceID, String category, out DeviceManagerLib.DeviceProfile devProfile)
        {
            try
            {
                if (deviceID == -1)
                {
                    _deviceManager.GetTestDeviceProfile(category, out devProfile);
                }
                else
                {
                    _deviceManager.GetDeviceProfile((uint)deviceID, category, out devProfile);
                }
                
                if (devProfile == null)
                {
                    return false;
                }
            }
            catch (Exception exp)
            {
                devProfile = null;
                System.Diagnostics.Trace.WriteLine(exp.StackTrace);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Applies the profile at path for the category. It returns false for a null profile or an
        /// exception.
        /// </summary>
        public bool SetDeviceProfile(int deviceID, String category, string path, out DeviceManagerLib.DeviceProfile devProfile)
        {
            try
            {
                _deviceManager.SetDeviceProfile((uint)deviceID, category, path, out devProfile);

                if (devProfile == null)
                {
                    return false;
                }
            }
            catch (Exception exp)
            {
                devProfile = null;
                System.Diagnostics.Trace.WriteLine(exp.StackTrace);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only a return value of exactly 1 counts as success.
        /// </summary>
        public bool SetPhoneMode(UInt32 did,string strMode)
        {
            int result = _deviceManager.SetPhoneMode2((uint)did, strMode, "");
            if (result == 1)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Variant that works on the device in slot m_CurIndex. Unlike the other overload, it
        /// neither sets _modechanging nor stores TargetMode, and it sends the mode through
        /// SetPhoneMode instead of SetPhoneMode2.
        /// </summary>
        public void TryModeChange(MODECHANGE mode)
        {
            MODECHANGE curmode = GetCurrentMode((uint)_deviceList[m_CurIndex].did);

            MODECHANGE targetMode = mode; 
            
            string phoneMode = "";

            if (targetMode != MODECHANGE.UNKNOWN)
            {
                if (curmode == targetMode)
                    return;
                m_ModechangeDID = _deviceList[m_CurIndex].did; 

                if (curmode == MODECHANGE.ID_POPUP_MODECHANGE_MODEM && _deviceManager != null)
                {
                    DEVICESTATE curState = _deviceManager.GetDeviceState((uint)_deviceList[m_CurIndex].did);
                    if (curState != DEVICESTATE.DEVICE_STATE_OPENED)
                    {
                        _deviceManager.OpenRequest((uint)_deviceList[m_CurIndex].did);
                        return;
                    }
                }

                switch (targetMode)
                {
                    case MODECHANGE.ID_POPUP_MODECHANGE_PCMANAGER:
                        CDeviceInfo deviceinfo = new CDeviceInfo(m_ModechangeDID);
                        phoneMode = deviceinfo.GetModelDBProperty("NPS Mode").ToString();

                        if (phoneMode.Contains("MODEM"))
                        {
                            phoneMode = "AT";
                        }
                        
                        if (phoneMode.Contains("UMS_MMDA"))
                        {
                            // Do nothing..                            
                        }


                        break;
                    case MODECHANGE.ID_POPUP_MODECHANGE_UMS:
                        phoneMode = "UMS";
                        break;
                    case MODECHANGE.ID_POPUP_MODECHANGE_MTP:
                        phoneMode = "MTP";
                        break;
                    case MODECHANGE.ID_POPUP_MODECHANGE_MODEM:
                    case MODECHANGE.ID_POPUP_MODECHANGE_OPENED_MODEM:
                        CDeviceInfo deviceinfoModem = new CDeviceInfo(_deviceList[m_CurIndex].did);
                        CONNECTIONTYPE connectionType = deviceinfoModem.GetConnectionType();
                        if ((curmode == MODECHANGE.UNKNOWN)
                             || (curmode == MODECHANGE.ID_POPUP_MODECHANGE_OPENED_MODEM))
                        {
                            if ((connectionType == CONNECTIONTYPE.CONNECTION_TYPE_USB) ||
                             (connectionType == CONNECTIONTYPE.CONNECTION_TYPE_PCSUITE))
                            {
                                _deviceManager.CloseRequest((uint)_deviceList[m_CurIndex].did);
                                m_ModechangeDID = -1;
                                break;
                            }
                        }
                        phoneMode = "AT";
                        break;
                    case MODECHANGE.ID_POPUP_MODECHANGE_MUSIC:
                        phoneMode = "MUSIC";
                        break;
                    case MODECHANGE.ID_POPUP_MODECHANGE_HOME:
                        m_mcInfo.nTwoPhoneMode = 1;
                        break;
                    case MODECHANGE.ID_POPUP_MODECHANGE_BUSINESS:
                        m_mcInfo.nTwoPhoneMode = 2;
                        break;
                }


                if (phoneMode.Length > 0)
                {
                    try
                    {
                        _deviceManager.SetPhoneMode((uint)_deviceList[m_CurIndex].did, phoneMode, null);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace);
                    }
                }
            }
        }

        //For Supply ModeChange
        bool SupplyModeChange(uint did)
        {
            try
            {
                // Applies to PHONE and PHONEEXT devices whose model supports supply mode change.
                // It fills m_mcInfo with the model's modes and the current mode, then returns
                // whether the current mode is one of them. Other device types, other models and
                // any exception give false.
                String DeviceType = _deviceManager.getDeviceDBProperty((uint)did, "Type");
                if (DeviceType == "PHONE" || DeviceType == "PHONEEXT")
                {
                    String ModelName = _deviceManager.getDeviceDBProperty((uint)did, "Model Name");
                    DeviceServiceModelDBLib.ModelDB ModelDB = new ModelDBClass();
                    DeviceServiceModelDBLib.model Model = ModelDB.getModel(ModelName);
                    String mode_changeStr = Model.getProperty("Supply ModeChange");
                    if (mode_changeStr == "true")
                    {
                        SetSupplyModeChange(ModelName);
                        SetCurrentMode(did);

                        if (IsSupplyMode())
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }

            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Splits the model's Mode Type on '/' and adds each trimmed token to m_mcInfo.arrModeType,
        /// then records the NPS Mode and the model name. For example, UMS / MTP adds UMS and MTP.
        /// </summary>
        void SetSupplyModeChange(string strModelName)
        {
            DeviceServiceModelDBLib.ModelDB ModelDB = new ModelDBClass();
            DeviceServiceModelDBLib.model model = ModelDB.getModel(strModelName);

            string mode_type = model.getProperty("Mode Type");

            string[] _arrTokenType = mode_type.Split('/');
            string[] _arrModeType = _arrTokenType;
            for (int k1 = 0, size = _arrModeType.Length; k1 < size; k1++)
            {
                m_mcInfo.arrModeType.Add(_arrModeType[k1].Trim());
            }

            string nps_mode = model.getProperty("NPS Mode");
            m_mcInfo.strNPSMode = nps_mode;
            m_mcInfo.strModelName = strModelName;
        }

        /// <summary>
        /// Takes the device's CONNECTIONTYPE property as the current mode, replaced by MODEMCLOSED
        /// when the connection is not connected. Only when both the current and NPS modes are
        /// UMS_MMDA is a TWOPHONEMODE of 1 or 2 copied into m_mcInfo; other values leave it
        /// unchanged.
        /// </summary>
        void SetCurrentMode(uint did)
        {
            String currentMode = _deviceManager.getDeviceDBProperty((uint)did, "CONNECTIONTYPE");
            CONNECTIONSTATE state = CONNECTIONSTATE.CONNECTION_STATE_INIT;


            CDeviceInfo deviceinfoSupply = new CDeviceInfo((int)did);
            state = deviceinfoSupply.GetConnectionState();

            if (state != CONNECTIONSTATE.CONNECTION_STATE_CONNECTED)
            {
                currentMode = "MODEMCLOSED";
            }

            m_mcInfo.strCurrentMode = currentMode;

            if (m_mcInfo.strCurrentMode == "UMS_MMDA" && m_mcInfo.strNPSMode == "UMS_MMDA")
            {
                string dualMode = _deviceManager.getDeviceDBProperty((uint)did, "TWOPHONEMODE");
                

                if (dualMode == "1")
                {
                    m_mcInfo.nTwoPhoneMode = 1;
                }
                else if (dualMode == "2")
                {
                    m_mcInfo.nTwoPhoneMode = 2;
                }
            }
        }

        /// <summary>
        /// Exact, case-sensitive match of the current mode against the model's mode list. For
        /// example, a list of UMS and MTP with current mode MODEMCLOSED gives false.
        /// </summary>
        bool IsSupplyMode()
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
        /// Classifies the device's CONNECTIONTYPE property into a MODECHANGE value. The branch
        /// order matters because most checks are substring tests.
        /// </summary>
        MODECHANGE GetCurrentMode(uint did)
        {
            String strCurrentMode = _deviceManager.getDeviceDBProperty(did, "CONNECTIONTYPE");
			String ModelName = _deviceManager.getDeviceDBProperty((uint)did, "Model Name");
			String nps_mode = "";
            // A model DB failure leaves nps_mode empty, so the first branch then matches only an
            // empty CONNECTIONTYPE on a connected device.
            try
            {
                DeviceServiceModelDBLib.ModelDB ModelDB = new ModelDBClass();
                DeviceServiceModelDBLib.model imodel = ModelDB.getModel(ModelName);
                nps_mode = imodel.getProperty("NPS Mode");
            }
            catch (Exception)
            {

            }
            
            CONNECTIONSTATE connectState = CONNECTIONSTATE.CONNECTION_STATE_INIT;
            Connection m_connection = null;
            int nPID = System.Diagnostics.Process.GetCurrentProcess().Id;
            object connectionObject = m_connection;
            // The connection state comes from this process's connection for the device. With no
            // connection it stays INIT, which counts as not connected.
            _deviceManager.GetConnection(did, (uint)nPID, out connectionObject);
            m_connection = (Connection)connectionObject;
            if (m_connection != null)
            {
                m_connection.GetConnectionState(out connectState);
            }
            
            // A current mode equal to the model's NPS Mode while connected is PC manager mode, and
            // this is checked first. A MODEM value means a closed modem when not connected and an
            // opened modem otherwise.
            if (nps_mode == strCurrentMode && connectState == CONNECTIONSTATE.CONNECTION_STATE_CONNECTED)
            {
                return MODECHANGE.ID_POPUP_MODECHANGE_PCMANAGER;
            }
            else if (strCurrentMode.Contains("MODEM"))
            {
                if (connectState != CONNECTIONSTATE.CONNECTION_STATE_CONNECTED)
                {
                    return MODECHANGE.ID_POPUP_MODECHANGE_MODEM;
                }
                else
                {
                    return MODECHANGE.ID_POPUP_MODECHANGE_OPENED_MODEM;
                }
            }
            else if (strCurrentMode.Contains("UMS") && !strCurrentMode.Contains("UMS_MMDA"))
            {
                // UMS_MMDA also contains UMS, so it is excluded here and handled further down by
                // TWOPHONEMODE: 1 is home, 2 is business, and anything else is PC manager.
                return MODECHANGE.ID_POPUP_MODECHANGE_UMS;
            }
            else if (strCurrentMode.Contains("MTP"))
            {
                return MODECHANGE.ID_POPUP_MODECHANGE_MTP;
            }
            else if (strCurrentMode.Contains("MUSIC"))
            {
                return MODECHANGE.ID_POPUP_MODECHANGE_MUSIC;
            }
            else if (strCurrentMode.Contains("UMS_MMDA"))
            {
                string dualMode = _deviceManager.getDeviceDBProperty((uint)did, "TWOPHONEMODE");
                if (dualMode == "1")
                {
                    return MODECHANGE.ID_POPUP_MODECHANGE_HOME;
                }
                else if (dualMode == "2")
                {
                    return MODECHANGE.ID_POPUP_MODECHANGE_BUSINESS;
                }
                else
                    return MODECHANGE.ID_POPUP_MODECHANGE_PCMANAGER;
            }
            else if (strCurrentMode.Contains("HSP"))
            {
                // HSP uses the device info's connection state: connected means PC manager mode,
                // otherwise modem.
                CONNECTIONSTATE connectStateSupply = CONNECTIONSTATE.CONNECTION_STATE_INIT;


                CDeviceInfo deviceinfoSupply = new CDeviceInfo((int)did);
                connectStateSupply = deviceinfoSupply.GetConnectionState();

                if (connectStateSupply == CONNECTIONSTATE.CONNECTION_STATE_CONNECTED)
                {
                    return MODECHANGE.ID_POPUP_MODECHANGE_PCMANAGER;
                }

                return MODECHANGE.ID_POPUP_MODECHANGE_MODEM;
            }
            else
            {
                return MODECHANGE.UNKNOWN;
            }
        }

        /// <summary>
        /// Linear search of the slots, returning -1 when the id is absent. Comparing as long keeps
        /// free slots (-1) from matching any uint id.
        /// </summary>
        public int GetIndex(uint did)
        {
            for (int i = 0; i < MAX_DEVICE; i++)
            {
                if ((long)_deviceList[i].did == (long)did)
                {
                    return i;
                }
            }
            return -1;
        }

        bool IsShiftIndex(int source, int target)
        {
            if (source < 0 && source >= MAX_DEVICE)
                return false;
            if (target < 0 && target >= MAX_DEVICE)
                return false;
            // Moves an occupied source slot into a free target slot and frees the source. When the
            // source is free or the target taken, it returns false and changes nothing.
            if (_deviceList[source].did == -1)
                return false;
            if (_deviceList[target].did != -1)
                return false;

            _deviceList[target] = _deviceList[source];
            _deviceList[source].did = -1;
            return true;
        }

        /// <summary>
        /// Frees the slot holding did and moves each later slot down by one to close the gap. For
        /// example, with ids 4, 6 and 9 in slots 0 to 2, removing 6 leaves 4 and 9 in slots 0 and 1
        /// and frees slot 2. An unknown id changes nothing.
        /// </summary>
        void RemoveDevice(int did)
        {
            bool bShift = false;
            for (int i = 0; i < MAX_DEVICE; i++)
            {
                if (bShift)
                {
                    IsShiftIndex(i, i - 1);
                }
                else if ((long)_deviceList[i].did == (long)did)
                {
                    _deviceList[i].did = -1;
                    bShift = true;
                }
            }
        }

        /// <summary>
        /// Prepares every data schema for the device id through a new data engine object, which is
        /// then released. Any failure is traced and ignored.
        /// </summary>
        void AddSync(uint did, bool bAuto)
        {
            try
            {
                DataEngineRoom Space = new DataEngineRoomClass();
                Space.PrepareSchemaAll(did);
                Marshal.ReleaseComObject(Space);
            }
            catch (Exception)
            {
                System.Diagnostics.Trace.WriteLine("[AddSync]schema skip");
            }
        }

        /// <summary>
        /// A model with Approval true is accepted. Otherwise, when either the DevMode or the
        /// MSQAKey registry flag is 1, a model explicitly marked Approval false is accepted too.
        /// Every other case, including a missing Approval value, returns false.
        /// </summary>
        bool IsApprovalModel(string modelName)
        {
            //Check Approval within modeldb!!
            DeviceServiceModelDBLib.ModelDB ModelDB = new ModelDBClass();
            DeviceServiceModelDBLib.model imodel = ModelDB.getModel(modelName);
            string modelapproval = imodel.getProperty("Approval");
            if (modelapproval == "true")
            {
                return true;
            }

            string mykieskey = "HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\Connect";
            // A missing registry value or key falls back to 0, which means the flag is off.
            int mydevmode = (int)(Microsoft.Win32.Registry.GetValue(mykieskey, "DevMode", 0) ?? 0);

            string mymkieskey = "HKEY_CURRENT_USER\\Software\\Quavilor";
            int mymdevmode = (int)Microsoft.Win32.Registry.GetValue(mymkieskey, "MSQAKey", 0);
            if (mydevmode == 1 || mymdevmode == 1)
            {
                if (modelapproval == "false")
                {
                    return true;
                }
            }

            return false;
        }
        
        /// <summary>
        /// Returns the model's DCAProgID after resolving it with CLSIDFromProgID. It returns an
        /// empty string when the model has no ProgID or the lookup throws, and OnNewDeviceQuery
        /// treats empty as no data-access support.
        /// </summary>
        String GetSupportType(String modelName)
        {
            try
            {    
                    
                DeviceServiceModelDBLib.ModelDB ModelDB = new ModelDBClass();
                DeviceServiceModelDBLib.model  model = ModelDB.getModel(modelName);
                string progid = model.getProperty("DCAProgID");
            
                if (progid.Length > 0)
                {
                    Guid clsid;
                    WIN32API.CLSIDFromProgID(progid, out clsid);
                    if (clsid.ToString() != "")
                    {
                        return progid;
                    }
                
                    return "";
                }
                else
                {
                    return "";
                }
            }
            catch (Exception exp)
            {
                System.Diagnostics.Trace.WriteLine(exp.StackTrace);
                return "";
            }
        }

        /// <summary>
        /// Marks every slot free; the other slot fields are left as they were.
        /// </summary>
        void RemoveDeviceList()
        {
            for (uint i = 0; i < MAX_DEVICE; i++)
            {
                if (_deviceList[i].did != -1)
                {
                    _deviceList[i].did = -1;
                }
            }
        }

        /// <summary>
        /// Requests a close; any failure is traced and ignored.
        /// </summary>
        public void TryToClose(uint did)
        {
            try
            {
                _deviceManager.CloseRequest(did);
            }
            catch (Exception exp)
            {
                System.Diagnostics.Trace.WriteLine(exp.StackTrace);
                return;
            }
        }

        
        /// <summary>
        /// Forwards to the shared static recovery wrapper.
        /// </summary>
        public void Recovery(int PID)
        {
            DERWrapperInstance.Recovery(PID);
        }

        /// <summary>
        /// A process id of 0 means the current process; any other id is passed through unchanged.
        /// </summary>
        public void EnableAutoConnect(string VID, string PID, uint proccessID)
        {
            if (proccessID == 0 )
            {
                _deviceManager.EnableAutoConnect(VID, PID, (uint)System.Diagnostics.Process.GetCurrentProcess().Id);
            }
            else
            {
                _deviceManager.EnableAutoConnect(VID, PID, proccessID);
            }
        }

        /// <summary>
        /// Uses the same process id rule as EnableAutoConnect.
        /// </summary>
        public void DisableAutoConnect(string VID, string PID, uint proccessID)
        {
            if (proccessID == 0)
            {
                _deviceManager.DisableAutoConnect(VID, PID, (uint)System.Diagnostics.Process.GetCurrentProcess().Id);
            }
            else
            {
                _deviceManager.DisableAutoConnect(VID, PID, proccessID);
            }
        }

        /// <summary>
        /// Firmware-update variant of DisableAutoConnect, with the same process id rule.
        /// </summary>
        public void DisableAutoConnectForFUS(string VID, string PID, uint proccessID)
        {
            if (proccessID == 0)
            {
                _deviceManager.DisableAutoConnectForFUS(VID, PID, (uint)System.Diagnostics.Process.GetCurrentProcess().Id);
            }
            else
            {
                _deviceManager.DisableAutoConnectForFUS(VID, PID, proccessID);
            }
        }

        public string GetValueFromCeReg(string path, string item)
        {
            return _deviceManager.GetValueFromCeReg(path, item);
        }

        /// <summary>
        /// This method and the check wrappers after it return the device manager's out or ref
        /// result as it is.
        /// </summary>
        public int CheckPassword(uint did, string password)
        {
            int result;

            _deviceManager.CheckPassword(did, password, out result);

            return result;
        }

        public int CheckReady(uint did)
        {
            int result = 0;
            _deviceManager.CheckReady(did, ref result);
            return result;
        }

        public int CheckIdle(uint did)
        {
            int result = 0;
            _deviceManager.CheckIdle(did, ref result);
            return result;
        }

        public int EnableDrive(uint did)
        {
            int result = 0;
            _deviceManager.EnableDrive(did, ref result);
            return result;
        }

        public void UpdateLockInfo(uint did)
        {
            _deviceManager.UpdateUMSLockInfo(did);
        }

        /// <summary>
        /// The flag is passed to the device manager as 1 or 0.
        /// </summary>
        public void UpdateDeviceProfile(uint did, bool optUpdate)
        {
            if (optUpdate)
            {
                _deviceManager.UpdateProfile(did, 1);
            }
			else
            {
                _deviceManager.UpdateProfile(did, 0);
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
        /// Copies the ids into an array for the device manager and returns its result, or -1 when
        /// the call throws.
        /// </summary>
        public int RefreshDevice2(List<uint> dids)
        {
            try
            {
                uint[] ids = new uint[dids.Count];
                
                for (int i = 0; i < dids.Count; i++ )
				{
				    ids[i] = dids[i];
				}

                return _deviceManager.RefreshDevice2(ids);
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return -1;
        }

        /// <summary>
        /// Shuts down the shared static recovery wrapper, so every instance that uses it is
        /// affected.
        /// </summary>
        public void DeInitRecovery()
        {
            DERWrapperInstance.DeInitialize();
        }

        public void UpdatePhoneInfo(uint did)
        {
            _deviceManager.UpdatePhoneInfo(did);
        }

        public int DisableDrive(uint did)
        {
            int result = 0;
            _deviceManager.DisableDrive(did, ref result);
            return result;
        }

        /// <summary>
        /// Calls the same device manager method as RequstCertifiedKey below.
        /// </summary>
        public String RequestCertKey(uint did)
        {
            return _deviceManager.RequstCertifiedKey(did);
        }

        public int CheckCertifiedKey(uint did, String certkey)
        {
            int result = 0;

            _deviceManager.CheckCertifiedKey(did, certkey, ref result);

            return result;
        }

        public String RequestSecurityKey(uint did)
        {
            return _deviceManager.RequestSecurityKey(did);
        }
       
        public int CheckDevAuth(uint did)
        {
            int result;

            _deviceManager.CheckDevAuth(did, out result);

            return result;
        }

        public String RequstCertifiedKey(uint did)
        {
            return _deviceManager.RequstCertifiedKey(did);
        }		               

        /// <summary>
        /// Writes a property on this process's connection for the device, and does nothing when
        /// there is no such connection.
        /// </summary>
        public void SetConnectionProperty(uint did, string propName, string propValue)
        {
            Connection conn = null;
            int nPID = System.Diagnostics.Process.GetCurrentProcess().Id;
            object connObject = conn;
            _deviceManager.GetConnection(did, (uint)nPID, out connObject);
            conn = (Connection)connObject;
            if( conn != null)
            {
                conn.SetProperty(propName, propValue);
            }
        }

        /// <summary>
        /// Returns an empty string when the process has no connection for the device.
        /// </summary>
        public string GetConnectionProperty(uint did, string propName)
        {
            string propValue = "";
            Connection conn = null;
            int nPID = System.Diagnostics.Process.GetCurrentProcess().Id;
            object connObject = conn;
            _deviceManager.GetConnection(did, (uint)nPID, out connObject);
            conn = (Connection)connObject;
            if (conn != null)
            {
                propValue = conn.GetProperty(propName);
            }
            return propValue;
        }
        /// <summary>
        /// Stores the letters of the device's ready storage drives as the drives property of its
        /// first Normal connection. With no Normal connection, the null dereference inside the try
        /// is caught and the method returns.
        /// </summary>
        public void SetDriveLetter(CalleVex.Common.Interfaces.DeviceManagement.IDevice device)
        {
            Connection conn = new ConnectionClass();
            int nPID = System.Diagnostics.Process.GetCurrentProcess().Id;
            object connObject = conn;
            CalleVex.Common.Interfaces.DeviceManagement.IDeviceConnection msccon = null;

            foreach (CalleVex.Common.Interfaces.DeviceManagement.IDeviceConnection con in device.DeviceConnectionList)
            {
                if (con.ConnectionMode == CalleVex.Common.Interfaces.DeviceManagement.ConnectionMode.Normal)
                {
                    msccon = con;
                    break;
                }
            }

            try
            {
                _deviceManager.GetConnection((uint)msccon.DeviceConnectionID, (uint)nPID, out connObject);
            }
            catch (Exception exp)
            {
                System.Diagnostics.Trace.WriteLine(exp.StackTrace);
                return;
            }
            conn = (Connection)connObject;
               

            if (conn != null)
            {
                string strDriveLetters = null;
                char[] delimiter = { '(', ')', ':', '\\' };

                foreach (CalleVex.Common.Interfaces.DeviceManagement.IDeviceConnection con in device.DeviceConnectionList)
                {
                    if (con.ConnectionMode == CalleVex.Common.Interfaces.DeviceManagement.ConnectionMode.Storage ||
                        con.ConnectionMode == CalleVex.Common.Interfaces.DeviceManagement.ConnectionMode.UMS)
                    {
                        // Strips brackets, colons and backslashes, so (E:\) becomes E. Only ready
                        // drives are appended, so ready drives E and F give EF; if none is ready,
                        // the property is set to null.
                        string driveLetter = con.Drive.TrimStart(delimiter).Trim(delimiter).TrimEnd(delimiter);
                        DriveInfo di = new DriveInfo(driveLetter);
                        if (di.IsReady)
                        {
                            strDriveLetters += driveLetter;
                        }
                    }
                }

                conn.SetProperty("drives", strDriveLetters);
            }
        }
        #endregion method

        /// <summary>
        /// Holds one queued message. As a class it is compared by reference, so the hook's purge
        /// removes exactly the queued instances it found.
        /// </summary>
        private class Win32Event
        {
            public int message;
            public IntPtr wParam;
            public IntPtr lParam;
        }
    }
}
