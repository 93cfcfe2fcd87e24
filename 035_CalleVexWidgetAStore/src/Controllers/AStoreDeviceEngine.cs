/*
 * Binds one connected phone at a time to the store widget, runs a queue of app installs on it, and
 * reports every outcome through four events. Connection events from the device manager (or
 * replayed by ConnectDevice) pass through DeviceConnectProcess and CreateAStoreDeviceInstance.
 * These build an IAStore handle for Windows_Mobile or Symbian devices, or an IAStoreEx handle plus
 * MTP connections for Bada or LiMo, and a CLOSE event on the bound connection tears them down.
 * DoInstall queues an InstallJob and branches by platform. The Windows_Mobile path waits for a
 * popup answer and then polls progress on a BackgroundWorker. The Bada path checks memory and app
 * count, fetches a DRM license through two chained requests when needed, transfers files with
 * DeviceDownloadHelper and installs them in a callback chain, all sharing _currentDevInstance,
 * _currentJob, _installJobQueue and the Bada volume fields; ConnectDevice must first supply the
 * supported-device XML that every support check reads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Xml.Linq;
using CalleVex.UI.Common;
using CalleVex.Common;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using CalleVex.Widget.AStore.Controllers.Utils;
using static CalleVex.Widget.AStore.Models.CommonResource;
using Microsoft.Win32;
using System.Globalization;
using System.Windows.Threading;
using System.Runtime.InteropServices;
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.Controllers
{
    /// <summary>
    /// One instance serves one bound device at a time; a non-null _currentDevInstance is what marks
    /// a device as bound, and each install entry point checks it first.
    /// </summary>
    public sealed class AStoreDeviceEngine
    {
        #region Event Handlers

        /// <summary>
        /// Outcome channels: AstoreDeviceChangedHandler carries states such as Connected,
        /// Disconnected, NotSupported, InvalidConnection and AirPlaneMode, with null info for
        /// NotSupported and InvalidConnection. The sideloading handler carries a percent, a status
        /// and an error code. The install handler carries an install status and error. RequestPopup
        /// passes popup arguments holding callbacks (KillAliveProcess,
        /// DeviceConnectProcessFromPopup) that the UI calls back into.
        /// </summary>
        public event AStoreDeviceChangedEventHandler AstoreDeviceChangedHandler;
        public event AStoreSideloadingEventHandler AStoreSideloadingHandler;
        public event AStoreInstallEventHandler AStoreInstallHandler;
        public event AStorePopupEventHandler RequestPopup;

        #endregion

        #region Fields

        // Device profile names and property keys
        private const string DeviceProfileName = "Device";
        /// <summary>
        /// Profile names passed to ProfileAccessor.GetDeviceProfile; the numeric keys below go
        /// through GetProfileConstant and are used only as given. The platform key is read from the
        /// Device profile and the others from the Contents profile on the internal MTP connection.
        /// </summary>
        private const string ContentsProfileName = "Contents";
        private const int PropertyDevicePlatform = 4;
        /// <summary>
        /// Three sideloading-path keys; GetSideloadingPath picks one with the same external /
        /// internal / OSP order used for the transfer and for removing the folder.
        /// </summary>
        private const int PropertyContentsSideloadingInternal = 86016;
        private const int PropertyContentsSideloadingExternal = 86017;
        /// <summary>
        /// Maximum-count keys read by GetMaxInstallationCount: the widget key for Native_Widget,
        /// the apps key for every other type.
        /// </summary>
        private const int PropertyContentsMaxApps = 86018;
        private const int PropertyContentsMaxWidget = 86019;
        private const int PropertyContentsSideloadingOsp = 86021;

        // Common
        private EventHandler<DeviceManagementEventArgs> _devConnEventHandler;
        /// <summary>
        /// Resolved from ServiceManager at construction; its DeviceList is scanned by
        /// ConnectDevice, GetSupportedDeviceList and RaiseDeviceSelectionPopup.
        /// </summary>
        private IDeviceManagement _dm;
        private IDeviceDataService _deviceDataService;
        /// <summary>
        /// Set by CreateAStoreDeviceInstance to the first PCLink connection's parent and again by
        /// the connect handler; cleared only by RemoveAStoreDeviceInstance(). The connect handler
        /// ignores new devices while it is set.
        /// </summary>
        private IDevice _currentDevInstance = null;
        /// <summary>
        /// Captured by DoInstall just before Bada sideloading so CheckDRM_Bada can build the
        /// purchase request; StartSideloading_Bada clears it.
        /// </summary>
        private AStoreDeviceInfo _currentDeviceInfo;
        /// <summary>
        /// Null until ConnectDevice stores it; until then support checks fail and no device gets
        /// bound.
        /// </summary>
        private XDocument _storeSupportedDeviceGrpsXML = null;
        /// <summary>
        /// Rebuilt by every CheckSupportedDevice call, so it holds at most one entry: the adjusted
        /// ID of the last matching device mapped to its deviceGroupId. GetAStoreDeviceInfo reads
        /// DeviceGroup from it.
        /// </summary>
        private Dictionary<string, string> _storeSupportedDeviceDic = new Dictionary<string, string>();
        /// <summary>
        /// FIFO of pending jobs. DoInstall enqueues one per call; the Windows_Mobile start and
        /// CheckDRM_Bada dequeue it, and each early failure in DoInstall dequeues it again so a
        /// rejected job does not linger. RemoveAStoreDeviceInstance() clears it.
        /// </summary>
        private Queue<InstallJob> _installJobQueue = new Queue<InstallJob>();
        /// <summary>
        /// Job being transferred or installed. Its Status holds an AStoreSideloadingStatus during
        /// transfer and switches to an AStoreInstallStatus once installing starts, which the close
        /// handler inspects.
        /// </summary>
        private InstallJob _currentJob = null;

        // For Windows Mobile
        private IAStore _wmDevice = null;
        /// <summary>
        /// _wmDevice is non-null only while a Windows_Mobile or Symbian device is bound, and
        /// GetDevicePlatform() uses that to choose which handle to ask; a new worker is created for
        /// each Windows_Mobile install.
        /// </summary>
        private BackgroundWorker _bwInstallWM = null;

        // For Bada
        private IAStoreEx _badaDeviceForModem = null;
        /// <summary>
        /// MTP connections from the PC_Remote_UI service mode, sorted by VolumeInfo: MODEM goes to
        /// the OSP field, INTERNAL and EXTERNAL to their own. The internal one is required and is
        /// the one every Contents profile lookup uses.
        /// </summary>
        private IDeviceConnection _badaConnForMTPOsp = null;
        private IDeviceConnection _badaConnForMTPInternal = null;
        private IDeviceConnection _badaConnForMTPExternal = null;
        /// <summary>
        /// Installation volume read from the device when it reports an OpenApi version; EXTERNAL
        /// here overrides _badaSideloadingTarget in every transfer, path and removal step.
        /// </summary>
        private TargetVolume _badaInstallationSetting = TargetVolume.INTERNAL;
        /// <summary>
        /// Transfer volume when installation is not EXTERNAL: INTERNAL or OSP. Only the "1.2.0"
        /// memory check changes it, picking whichever internal partition reports the larger total.
        /// </summary>
        private TargetVolume _badaSideloadingTarget = TargetVolume.INTERNAL;
        /// <summary>
        /// OpenApi version prefix, for example "1.2.0" from "1.2.0_rest", or "1.0.0" when the
        /// device reports nothing. It selects the memory formula, whether an icon is sent and which
        /// app ID is passed to Install.
        /// </summary>
        private string _badaOpenApiVer = string.Empty;
        /// <summary>
        /// Highest transfer percent already reported; -1 lets a first DOWNLOADING event at 0
        /// through. Reset when the download subscription ends.
        /// </summary>
        private int _prevProgress = -1;
        
        #endregion

        #region Constructor and Destructor

        /// <summary>
        /// The handler delegate is kept in a field so the exact instance that was subscribed can be
        /// removed again by the initialiser and by Dispose.
        /// </summary>
        public AStoreDeviceEngine()
        {
            _devConnEventHandler = new EventHandler<DeviceManagementEventArgs>(DeviceManagerConnectionEvent);
            InitKiesDeviceServices();

            AStoreLogger.Information("[AStoreDeviceEngine] AStoreDeviceEngine is created.");
        }

        /// <summary>
        /// Only logs; it does not call Dispose, so subscriptions and device handles are released
        /// only through Dispose.
        /// </summary>
        ~AStoreDeviceEngine()
        {
            AStoreLogger.Information("[AStoreDeviceEngine] AStoreDeviceEngine is destroyed.");
        }
        #endregion

        #region Initialize

        /// <summary>
        /// Initialize DeviceManagement & DeviceDataService intsance.
        /// </summary>
        private void InitKiesDeviceServices()
        {
            // Unsubscribes from any earlier manager before resolving again, so a repeated call
            // does not leave two subscriptions delivering each connection event twice.
            if (this._dm != null)
            {
                this._dm.ConnectionEvent -= this._devConnEventHandler;
                this._dm = null;
            }

            // From here on, connection events from the resolved manager arrive at
            // DeviceManagerConnectionEvent.
            this._dm = ServiceManager.Resolve<IDeviceManagement>();
            this._dm.ConnectionEvent += _devConnEventHandler;

            AStoreLogger.Information("[AStoreDeviceEngine] Kies DeviceManager is initialized.");

            // Resolved once and kept; it creates the AStore and AStoreEx handles in
            // CreateAStoreDeviceInstance.
            if (this._deviceDataService == null)
            {
                // IDeviceDataService interface service for manipulate content in device. 
                this._deviceDataService = ServiceManager.Resolve<IDeviceDataService>();
            }

            AStoreLogger.Information("[AStoreDeviceEngine] Kies DeviceDataService is initialized.");
        }

        #endregion

        #region Device Manage

        /// <summary>
        /// Create AStore device instance for communicate with connected current device
        /// </summary>
        /// <param name="device">Connected device instance to Kies</param>
        /// <returns>True: Success, False: Fail</returns>
        private bool CreateAStoreDeviceInstance(IDevice device)
        {
            try
            {
                // Only the first PCLink connection is used for platform detection, handle creation
                // and the close subscription; further PCLink connections are only counted in the
                // log.
                List<IDeviceConnection> deviceConn = device.GetServiceModeConnection(ServiceMode.PCLink);
                if (deviceConn == null || deviceConn.Count == 0)
                {
                    // Error
                    AStoreLogger.Error("[AStoreDeviceEngine] Failed to find PCLink connection.");
                    return false;
                }
                else
                {
                    AStoreLogger.Information(string.Format("[AStoreDeviceEngine] {0} device is detected connected by PCLink.", deviceConn.Count));

                    IDeviceConnection firstConn = deviceConn[0];
                    AStorePlatformType platformType = GetDevicePlatform(firstConn);

                    AStoreLogger.Information(string.Format("[AStoreDeviceEngine] Platform of connected device is {0}.", platformType.ToString()));
                    // Windows_Mobile and Symbian share the IAStore handle; Bada and LiMo share
                    // IAStoreEx. Any other platform, including Unknown when the profile read
                    // fails, creates no handle but still reaches the subscription below and
                    // returns true.
                    if (platformType == AStorePlatformType.Windows_Mobile || platformType == AStorePlatformType.Symbian)
                    {
                        this._wmDevice = this._deviceDataService.AStore(firstConn);
                        if (this._wmDevice == null)
                        {
                            // Error
                            AStoreLogger.Error("[AStoreDeviceEngine] Failed to create AStore instance");
                            RemoveAStoreDeviceInstance();
                            return false;
                        }
                    }
                    else if (platformType == AStorePlatformType.Bada || platformType == AStorePlatformType.LiMo)
                    {
                        // The handle is created first but is checked only together with the
                        // internal MTP connection after the volume scan below.
                        this._badaDeviceForModem = this._deviceDataService.AStoreEx(firstConn);

                        // Get MTP Connection
                        deviceConn = device.GetServiceModeConnection(ServiceMode.PC_Remote_UI);
                        // Each PC_Remote_UI connection is sorted by its VolumeInfo. If two report
                        // the same volume, the later one wins; other volume values are skipped.
                        if (deviceConn != null)
                        {
                            foreach (IDeviceConnection conn in deviceConn)
                            {
                                switch (conn.VolumeInfo)
                                {
                                    case VolumeInfo.MODEM:
                                        AStoreLogger.Information("[AStoreDeviceEngine] OSP connection is detected.");
                                        _badaConnForMTPOsp = conn;
                                        break;
                                    case VolumeInfo.INTERNAL:
                                        AStoreLogger.Information("[AStoreDeviceEngine] Internal memory connection is detected.");
                                        _badaConnForMTPInternal = conn;
                                        break;
                                    case VolumeInfo.EXTERNAL:
                                        AStoreLogger.Information("[AStoreDeviceEngine] external memory connection is detected.");
                                        _badaConnForMTPExternal = conn;
                                        break;
                                }
                            }
                        }

                        // Internal memory is mandatory because the sideloading path, memory sizes
                        // and maximum counts are all read through it; external and OSP may stay
                        // null. The teardown here also clears the queue and binding.
                        if (_badaDeviceForModem == null || _badaConnForMTPInternal == null)
                        {
                            // Error
                            AStoreLogger.Error("[AStoreDeviceEngine] Failed to create AStoreEx instance");
                            RemoveAStoreDeviceInstance();
                            return false;
                        }

                        // Get OpenApi version
                        string pcVerInfo = _badaDeviceForModem.GetOpenApiVersion();
                        // With no version string the version is "1.0.0". The installation setting
                        // is then not read and keeps the value left in the field: INTERNAL unless
                        // an earlier device changed it.
                        if (string.IsNullOrEmpty(pcVerInfo))
                        {
                            _badaOpenApiVer = "1.0.0";
                        }
                        else
                        {
                            // Only the part before the first underscore is kept; a string with no
                            // underscore is used whole.
                            string[] verSplit = pcVerInfo.Split('_');

                            _badaOpenApiVer = verSplit[0];
                            AStoreLogger.Information(string.Format("[AStoreDeviceEngine] Open API version : {0}", _badaOpenApiVer));
                            _badaInstallationSetting = _badaDeviceForModem.GetInstallationSetting();
                        }
                    }

                    // The close event on this connection drives DeviceManagerOpenStateEvent, which
                    // tears the device down; RemoveAStoreDeviceInstance unsubscribes it again.
                    firstConn.OpenStateEvent += new EventHandler<DeviceConnectionEventArgs>(this.DeviceManagerOpenStateEvent);

                    _currentDevInstance = firstConn.Parent;
                    return true;
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] Exception is occured while create A-Store device instance.");
                AStoreLogger.Error(ex.StackTrace + "\r\n" + ex.Message);
                
                return false;
            }
        }

        /// <summary>
        /// Handle device connection event.
        /// </summary>
        /// <param name="sender">DeviceManager sender</param>
        /// <param name="e">Event object</param>
        private void DeviceManagerConnectionEvent(object sender, DeviceManagementEventArgs e)
        {
            // The sender is the device itself; ConnectDevice and DeviceConnectProcessFromPopup
            // call this handler directly with a device as sender to reuse the same path.
            IDevice device = sender as IDevice;
            if (device == null)
            {
                return;
            }

            string pcRemoteUIPath = string.Empty;

            switch (e.ErrorCode)
            {
                case DeviceManagementErrorCode.CONNECTED:
                    {
                        // A connect for a second device is ignored while one is bound;
                        // ConnectDevice clears the binding first so its replayed event is
                        // processed.
                        if (this._currentDevInstance == null)
                        {
                            try
                            {
                                AStoreLogger.Information(string.Format("[AStoreDeviceEngine] Connect event received. Device ID : {0}", device.ModelName));
                                
                                // for device check
                                pcRemoteUIPath = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\Widgets\CalleVex.Widget.AStore.AStoreWidget", "fakeDeviceId", string.Empty) as string;
                                // A non-empty fakeDeviceId value in the widget's registry key
                                // replaces the model name before any support check, so every store
                                // lookup then uses that name instead of the reported one.
                                if (!string.IsNullOrEmpty(pcRemoteUIPath))
                                {
                                    device.ModelName = pcRemoteUIPath;
                                }

                                // Connect ok
                                if (this.DeviceConnectProcess(device))
                                {
                                    // DeviceConnectProcess has already bound the first PCLink
                                    // connection's parent; this rebinds to the event's device.
                                    this._currentDevInstance = device;

                                    AStoreDeviceInfo info = new AStoreDeviceInfo();

                                    // Reads identity and network fields through the handle just
                                    // created. Null means a handle call failed, and the device is
                                    // then torn down and reported as InvalidConnection with null
                                    // info.
                                    info = GetAStoreDeviceInfo(device);
                                    if (info == null)
                                    {
                                        AStoreLogger.Error("[AStoreDeviceEngine] Failed to get device info. Check IAppSideLoading exception");
                                        RemoveAStoreDeviceInstance();
                                        
                                        if (this.AstoreDeviceChangedHandler != null)
                                        {
                                            this.AstoreDeviceChangedHandler(this, new AStoreDeviceEventArgs(AStoreDeviceIs.InvalidConnection, info));
                                        }

                                        break;
                                    }
                                    else
                                    {
                                        // IMEI is '000000000000000' on Windwos mobile.
                                        if (info.Platform == AStorePlatformType.Windows_Mobile && info.IMEI.Equals("000000000000000"))
                                        {
                                            AStoreLogger.Warning("[AStoreDeviceEngine] Mode of connected phone is AIR-PLANE Mode (Windows Mobile)");

                                            // The AirPlaneMode event is queued on the current
                                            // thread's dispatcher, so it runs after this handler
                                            // returns and after the synchronous Connected event
                                            // below, and only if that thread processes dispatcher
                                            // work.
                                            Dispatcher current = Dispatcher.CurrentDispatcher;
                                            current.BeginInvoke(
                                                (Action)(() =>
                                                {
                                                    if (this.AstoreDeviceChangedHandler != null)
                                                    {
                                                        this.AstoreDeviceChangedHandler(this, new AStoreDeviceEventArgs(AStoreDeviceIs.AirPlaneMode, info));
                                                    }
                                                }));
                                        }
                                        else if (info.Platform == AStorePlatformType.Bada)
                                        {
                                            if (info.PhoneNum.Equals(string.Empty))
                                            {
                                                AStoreLogger.Warning("[AStoreDeviceEngine] There is no SIM in the phone.");
                                            }

                                            // On Bada, a short IMEI is replaced before the
                                            // Connected event, so that event carries a
                                            // 15-character value; one of 15 or more characters
                                            // passes unchanged.
                                            if (info.IMEI.Length < 15)
                                            {
                                                // It is invalid IMEI.
                                                // Change to 000000000000000.
                                                AStoreLogger.Error("[AStoreDeviceEngine] IMEI is less than 15 digits. Invalid IMEI.");
                                                AStoreLogger.Error("[AStoreDeviceEngine] IMEI will be changed to 000000000000000.");
                                                info.IMEI = "000000000000000";
                                            }
                                        }
                                    }

                                    // Exceptions thrown by Connected listeners are swallowed here,
                                    // so a failing listener leaves the device bound and never
                                    // reaches the outer log.
                                    try
                                    {
                                        // Send Device connect event.
                                        if (this.AstoreDeviceChangedHandler != null)
                                        {
                                            AStoreLogger.Information(string.Format("[AStoreDeviceEngine] {0} device is connected properly.", info.DeviceID));
                                            AStoreDeviceEventArgs evtArg = new AStoreDeviceEventArgs(AStoreDeviceIs.Connected, info);
                                            // Raised with a null sender, unlike the other device
                                            // events, which pass this engine.
                                            this.AstoreDeviceChangedHandler(null, evtArg);
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                AStoreLogger.Error("[AStoreDeviceEngine] Exception is occured while device connect process");
                                AStoreLogger.Error(ex.StackTrace + "\r\n" + ex.Message);
                            }
                        }
                    }
                    break;

                // A disconnect is only logged; handles, queue and job are released by the CLOSE
                // event on the bound connection.
                case DeviceManagementErrorCode.DISCONNECTED:
                    {
                        AStoreLogger.Information(string.Format("[AStoreDeviceEngine] {0} device is disconnected properly.", device.ModelName));
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Device connection event handler.
        /// </summary>
        /// <param name="sender">Device connection instance</param>
        /// <param name="e">Event arguments</param>
        private void DeviceManagerOpenStateEvent(object sender, DeviceConnectionEventArgs e)
        {
            // Only CLOSE is acted on; other open-state codes are ignored.
            if (e.ErrorCode == DeviceConnectionErrorCode.CLOSE)
            {
                if (this._currentDevInstance == null)
                {
                    // Invalid event
                    return;
                }

                IDeviceConnection conn = sender as IDeviceConnection;
                AStoreLogger.Information(string.Format("[AStoreDeviceEngine] Received {0} device close event.", conn.Parent.ModelName));

                // Close events from a connection whose parent is not the bound device are ignored,
                // so another phone unplugging does not tear down the current one.
                if (!_currentDevInstance.Equals(conn.Parent))
                {
                    AStoreLogger.Information("[AStoreDeviceEngine] Disconnected device is not current device connected by Quavilor Apps.");
                    return;
                }

                try
                {
                    if (conn != null)
                    {
                        // With a job in flight, a failure is reported before teardown. On
                        // Windows_Mobile, the runtime type name of Status tells whether the job is
                        // still in transfer or already promoted to the install enum, and an event
                        // is raised only when that status already equals its Fail value. On other
                        // platforms, InstallFail with Disconnect is raised unless the job already
                        // ended in InstallFail or InstallSuccess.
                        if (this._currentJob != null)
                        {
                            AStoreLogger.Information("[AStoreDeviceEngine] Install process is being progressed. Cancel current install progress.");

                            AStoreInstallStatus installStatus = (AStoreInstallStatus)this._currentJob.Status;
                            AStoreSideloadingStatus sideloadingStatus = (AStoreSideloadingStatus)this._currentJob.Status;

                            if (GetDevicePlatform(conn) == AStorePlatformType.Windows_Mobile)
                            {
                                if (_currentJob.Status.GetType().Name.Equals("AStoreSideloadingStatus"))
                                {
                                    if (sideloadingStatus == AStoreSideloadingStatus.SideloadingFail)
                                    {
                                        if (this.AStoreSideloadingHandler != null)
                                        {
                                            this.AStoreSideloadingHandler(this, new AStoreSideloadingEventArgs(100, AStoreSideloadingStatus.SideloadingFail, AStoreSideloadingError.Disconnect));
                                        }
                                    }
                                }
                                else
                                {
                                    if (installStatus == AStoreInstallStatus.InstallFail)
                                    {
                                        if (this.AStoreInstallHandler != null)
                                        {
                                            this.AStoreInstallHandler(this, new AStoreInstallEventArgs(AStoreInstallStatus.InstallFail, AStoreInstallError.Disconnect));
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (installStatus != AStoreInstallStatus.InstallFail && installStatus != AStoreInstallStatus.InstallSuccess)
                                {
                                    if (this.AStoreInstallHandler != null)
                                    {
                                        this.AStoreInstallHandler(this, new AStoreInstallEventArgs(AStoreInstallStatus.InstallFail, AStoreInstallError.Disconnect));
                                    }
                                }
                            }
                        }
                        
                        // Teardown clears the binding, job and queue before the Disconnected
                        // event, so a listener that starts a new install sees no device.
                        RemoveAStoreDeviceInstance();
                        // Delegates built from the same instance and method compare equal, so this
                        // removes the subscription added in CreateAStoreDeviceInstance.
                        conn.OpenStateEvent -= new EventHandler<DeviceConnectionEventArgs>(this.DeviceManagerOpenStateEvent);

                        // Send Device close event.
                        AStoreDeviceInfo info = new AStoreDeviceInfo();
                        // The Disconnected event carries only ID and name; platform, IMEI and the
                        // other fields stay at their defaults.
                        info.DeviceID = AStoreDeviceUtil.AdjustDeviceName(conn.Parent.ModelName);
                        info.DeviceName = conn.Parent.Name;
                        if (this.AstoreDeviceChangedHandler != null)
                        {
                            this.AstoreDeviceChangedHandler(this, new AStoreDeviceEventArgs(AStoreDeviceIs.Disconnected, info));
                        }
                    }
                }
                catch (Exception ex)
                {
                    AStoreLogger.Error("[AStoreDeviceEngine] Exception is occured while close device connection.");
                    AStoreLogger.Error(ex.StackTrace + "\r\n" + ex.Message);
                }
            }
        }

        /// <summary>
        /// ConnectDevice.
        /// Now call event, if don't connect with device
        /// </summary>
        /// <param name="listXML">Device group list supported by current store</param>
        public void ConnectDevice(XDocument listXML)
        {
            // A null list is ignored, and the stored list and binding stay as they were.
            if (listXML == null)
            {
                AStoreLogger.Warning("[AStoreDeviceEngine] device group list XML is null!");
                return;
            }

            try
            {
                // Any bound device, queued jobs and current job are discarded first, so each call
                // starts from no binding.
                RemoveAStoreDeviceInstance();

                this._storeSupportedDeviceGrpsXML = listXML;

                // Decision by device count. No device, or a single device still waiting (logged as
                // Bada security mode), ends here with no event; otherwise the list is filtered by
                // support. One supported device is connected by replaying a CONNECTED event,
                // several raise the device-selection popup, and none raises NotSupported with null
                // info.
                if (this._dm.DeviceList.Count == 0)
                {
                    // Device isn't exist initially
                    AStoreLogger.Warning("[AStoreDeviceEngine] No device is connected.");
                    return;
                }
                else if (this._dm.DeviceList.Count == 1 && this._dm.DeviceList[0].IsWaiting)
                {
                    // Invalid connection (Bada security mode)
                    AStoreLogger.Warning("[AStoreDeviceEngine] Failed to connect because of Invalid connection for Bada.");
                    return;
                }
                else // Bada security or Multiple devices
                {
                    IDevice selectedDevice = null;

                    // GetSupportedDeviceList also applies the registry name override and leaves
                    // _storeSupportedDeviceDic holding the last matching device.
                    List<IDevice> supportedDeviceList = this.GetSupportedDeviceList();
                    if (supportedDeviceList == null || supportedDeviceList.Count == 0)
                    {
                        AStoreLogger.Warning("[AStoreDeviceEngine] Connected device is not supported by current Quavilor Apps store.");
                        this.AstoreDeviceChangedHandler(this, new AStoreDeviceEventArgs(AStoreDeviceIs.NotSupported, null));
                        return;
                    }

                    if (supportedDeviceList.Count == 1)
                    {
                        selectedDevice = supportedDeviceList[0];

                        AStoreLogger.Information("[AStoreDeviceEngine] 1 device that supported by current Quavilor Apps store is connected.");
                        // Replays the manager's connect event for the single supported device;
                        // binding, info reading and the Connected event all happen inside that
                        // handler.
                        this.DeviceManagerConnectionEvent(selectedDevice, new DeviceManagementEventArgs(DeviceManagementErrorCode.CONNECTED, "DeviceManageMent Instance Connected"));
                    }
                    else if (supportedDeviceList.Count > 1)
                    {
                        AStoreLogger.Information("[AStoreDeviceEngine] Multiple devices that supported by current Quavilor Apps store is connected.");
                        // The popup returns the user's choice through
                        // DeviceConnectProcessFromPopup, which replays the same connect event for
                        // the chosen device.
                        this.RaiseDeviceSelectionPopup();
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] Exception is occured while connect device.");
                AStoreLogger.Error(ex.StackTrace + "\r\n" + ex.Message);
            }
        }

        #endregion

        #region Install

        /// <summary>
        /// Install app
        /// </summary>
        /// <param name="appPath">application path containing file name</param>
        /// <param name="productName">product display name</param>
        public void DoInstall(string appPath, string productName)
        {
            // Short form: internal target, Native_App type, no real size and no app ID, with
            // device info read fresh from the bound device. With no device bound, the long form
            // reports DeviceNotConnected.
            this.DoInstall(appPath, productName, TargetVolume.INTERNAL, AStoreApplType.Native_App, this.GetAStoreDeviceInfo(_currentDevInstance), string.Empty, string.Empty);            
        }

        /// <summary>
        /// Install app
        /// </summary>
        /// <param name="appPath">application path containing file name</param>
        /// <param name="productName">product display name</param>
        /// <param name="targetPath">Install target</param>
        public void DoInstall(string appPath, string productName, TargetVolume targetPath, AStoreApplType applType, AStoreDeviceInfo deviceInfo, string realAppSize, string appId)
        {
            try
            {
                // Both guards report DeviceNotConnected through the install handler before
                // anything is queued.
                if (this._currentDevInstance == null)
                {
                    // Device is not connected
                    this.AStoreInstallHandler(this, new AStoreInstallEventArgs(AStoreInstallStatus.InstallFail, AStoreInstallError.DeviceNotConnected));
                    return;
                }

                if (deviceInfo == null)
                {
                    // Invalid connection
                    this.AStoreInstallHandler(this, new AStoreInstallEventArgs(AStoreInstallStatus.InstallFail, AStoreInstallError.DeviceNotConnected));
                    return;
                }

                // The platform comes from whichever handle is set; any failure gives Unknown and
                // lands in the default branch below.
                AStorePlatformType platformType = GetDevicePlatform();

                // The job is queued before the platform checks, and every failure branch below
                // pops it again. Success leaves it queued on Windows_Mobile or hands it to
                // DoSideloading_Bada. The license path starts empty and is filled only by the DRM
                // step.
                PushInstallJob(appPath, string.Empty, targetPath, applType, appId);

                AStorePopupEventHandler popupHandler = this.RequestPopup;
                switch (platformType)
                {
                    case AStorePlatformType.Windows_Mobile:
                    case AStorePlatformType.Symbian:
                        {
                            long avail = 0;
                            long total = 0;
                            FileInfo file = null; 

                            // A running wceload process on the device means another install is
                            // active. The popup offers KillAliveProcess, and the job stays queued
                            // until that callback or DoInstallFromPopup_WM runs.
                            if (_wmDevice.IsWceloadProcessAlive())
                            {
                                // Another installation process is alive in device
                                if (popupHandler != null)
                                {
                                    popupHandler(this, new AStorePopupKillProcessEventArgs(AStorePopupIs.ProcessAlive, this.KillAliveProcess, productName));
                                }
                            }
                            else
                            {
                                // Compares the device's available memory with the raw package
                                // size; for example, 500,000 available against a 600,000-byte file
                                // rejects the job with LackMemory. Enough memory only opens the
                                // progress popup; the install itself starts when
                                // DoInstallFromPopup_WM is called.
                                this._wmDevice.GetMemorySize(out avail, out total);

                                file = new FileInfo(appPath);
                                if (avail < file.Length)
                                {
                                    this.PopInstallJob();
                                    this.AStoreSideloadingHandler(this, new AStoreSideloadingEventArgs(0, AStoreSideloadingStatus.SideloadingFail, AStoreSideloadingError.LackMemory));
                                    return;
                                }

                                if (popupHandler != null)
                                {
                                    popupHandler(this, new AStoreWMProgressPopupEventArgs(AStorePopupIs.InstallWM, productName));
                                }

                            }
                        }
                        break;

                    case AStorePlatformType.Bada:
                    case AStorePlatformType.LiMo:
                        {
                            // Check available memory
                            AStoreSideloadingError memoryCheckRet = this.CheckAvailableMemory_Bada(appPath, realAppSize);
                            // Any code other than None (missing file, lack of memory, failed
                            // memory read) drops the job and reports that code at 0 percent.
                            if (memoryCheckRet != AStoreSideloadingError.None)
                            {
                                this.PopInstallJob();
                                if (this.AStoreSideloadingHandler != null)
                                {
                                    this.AStoreSideloadingHandler(this, new AStoreSideloadingEventArgs(0, AStoreSideloadingStatus.SideloadingFail, memoryCheckRet));
                                }

                                return;
                            }

                            // Check maximum installation count
                            int maxInstallation = this.GetMaxInstallationCount(applType);
                            // Only Native_App and Java_App are compared with the installed count;
                            // for example, a maximum of 50 with 50 apps installed rejects with
                            // ExceedMaxAppCount. An unreadable maximum is 0, so every count
                            // rejects these two types.
                            int installCount = 0;
                            try
                            {
                                if (applType == AStoreApplType.Native_App || applType == AStoreApplType.Java_App)
                                {
                                    // An exception from AppListCount is taken as a lost connection
                                    // and reported as DeviceNotConnected.
                                    installCount = ((IAStore)this._badaDeviceForModem).AppListCount();
                                    if (installCount >= maxInstallation)
                                    {
                                        AStoreLogger.Information(string.Format("[AStoreDeviceEngine] Cannot install app anymore! Current installed app count : {0}", installCount.ToString()));
                                        //Cannot install app anymore
                                        this.PopInstallJob();
                                        if (this.AStoreSideloadingHandler != null)
                                        {
                                            this.AStoreSideloadingHandler(this, new AStoreSideloadingEventArgs(0, AStoreSideloadingStatus.SideloadingFail, AStoreSideloadingError.ExceedMaxAppCount));
                                        }

                                        return;
                                    }
                                }
                            }
                            catch
                            {
                                // Device connection is invalid
                                AStoreLogger.CriticalError("[AStoreDeviceEngine] Device connection is invalid!");
                                AStoreLogger.CriticalError("[AStoreDeviceEngine] IAppSideLoading exception is occured while do AStoreBada.AppListCount()!");
                                this.PopInstallJob();
                                if (this.AStoreSideloadingHandler != null)
                                {
                                    this.AStoreSideloadingHandler(this, new AStoreSideloadingEventArgs(0, AStoreSideloadingStatus.SideloadingFail, AStoreSideloadingError.DeviceNotConnected));
                                }
                                return;
                            }

                            // Saved for CheckDRM_Bada, which needs IMEI, phone number and network
                            // fields to build a purchase request.
                            this._currentDeviceInfo = deviceInfo;
                            this.DoSideloading_Bada();
                        }
                        break;

                    default:
                        {
                            // Device is not connected
                            this.PopInstallJob();
                            // An Unknown platform, including a handle that no longer answers, is
                            // reported as DeviceNotConnected.
                            if (this.AStoreInstallHandler != null)
                            {
                                this.AStoreInstallHandler(this, new AStoreInstallEventArgs(AStoreInstallStatus.InstallFail, AStoreInstallError.DeviceNotConnected));
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] Exception is occured while install.");
                AStoreLogger.Error(ex.StackTrace + "\r\n" + ex.Message);

                // Any other exception drops the job and reports a generic sideloading Fail.
                this.PopInstallJob();
                if (this.AStoreSideloadingHandler != null)
                {
                    this.AStoreSideloadingHandler(this, new AStoreSideloadingEventArgs(0, AStoreSideloadingStatus.SideloadingFail, AStoreSideloadingError.Fail));
                }
            }
        }

        /// <summary>
        /// Get pushed install job count
        /// </summary>
        /// <returns>Pushed install job count</returns>
        public int GetInstallJobCount()
        {
            return this._installJobQueue.Count;
        }

        /// <summary>
        /// Remove current job
        /// </summary>
        /// <returns>Remove current job result (true : success, false : fail)</returns>
        public bool RemoveCurrentJob()
        {
            // Clears only the in-flight job; the queue and the device binding are untouched.
            this._currentJob = null;

            if (this._currentJob == null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Cancel sideloading
        /// </summary>
        public void SideloadingCancel()
        {
            // Only the helper is asked to cancel; this method changes no engine state, and any
            // CANCEL download event is handled by SideloadingCallback_Bada.
            if (this._badaDeviceForModem != null && this._badaConnForMTPInternal != null)
            {
                DeviceDownloadHelper.CancelAStoreSideloading();
            }
        }

        #region Windows Mobile install

        /// <summary>
        /// Callback method after user select preferred device.
        /// </summary>
        public bool DoInstallFromPopup_WM()
        {
            // Entry point for the Windows_Mobile progress popup. Returns false on an immediate
            // failure and true once the worker has started.
            return this.DoInstall_WM();
        }

        /// <summary>
        /// Install with AppSideLoading (Windows mobile)
        /// </summary>
        /// <returns> True : Can start install progress, False : Immediate error</returns>
        private bool DoInstall_WM()
        {
            // The previous job is cleared first, so a false return leaves no current job.
            this._currentJob = null;

            if (this._currentDevInstance == null)
            {
                // Device is not connected
                if (AStoreSideloadingHandler != null)
                {
                    AStoreSideloadingHandler(this, new AStoreSideloadingEventArgs(0, AStoreSideloadingStatus.SideloadingFail, AStoreSideloadingError.DeviceNotConnected));
                }
                AStoreLogger.Warning("[AStoreDeviceEngine] No device is connected.");
                return false;
            }

            // An empty queue returns false without raising any event.
            if (this._installJobQueue.Count == 0)
            {
                // There is no job in queue
                AStoreLogger.Warning("[AStoreDeviceEngine] Install Job Queue is empty.");
                return false;
            }

            try
            {
                // A fresh worker is made per install. DoWork runs InstallThread_WM on a pool
                // thread, and RunWorkerCompleted is raised through the synchronization context
                // captured when RunWorkerAsync is called.
                this._bwInstallWM = new BackgroundWorker();
                this._bwInstallWM.DoWork += new DoWorkEventHandler(this.InstallThread_WM);

                //Running the InstallCompleteCallback_WM method when the BackgroundWorker exits
                this._bwInstallWM.RunWorkerCompleted += this.InstallCompleteCallback_WM;

                // The job leaves the queue here and travels to the worker as its argument; the
                // worker hands it back through e.Result.
                this._currentJob = this.PopInstallJob();

                this._bwInstallWM.RunWorkerAsync(_currentJob);

                AStoreLogger.Information("[AStoreDeviceEngine] Worker thread to install is launched!");

                return true;
            }
            catch (Exception ex)
            {
                if (AStoreSideloadingHandler != null)
                {
                    AStoreSideloadingHandler(this, new AStoreSideloadingEventArgs(0, AStoreSideloadingStatus.SideloadingFail, AStoreSideloadingError.Fail));
                }
                AStoreLogger.Error("[AStoreDeviceEngine] Exception is occured while staring Windows Mobile install process.");
                AStoreLogger.Error(ex.StackTrace + "\r\n" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Install thread (Windows mobile)
        /// </summary>
        /// <param name="sender">worker thread</param>
        /// <param name="e">worker event</param>
        private void InstallThread_WM(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread. The job comes back through e.Result with Status
            // SideloadingSuccess or SideloadingFail, since exceptions after reading the job are
            // caught below.
            InstallJob job = e.Argument as InstallJob;
            string appPath = job.AppPath;
            int prog = 0;

            try
            {
                // Progress is read before starting, because a value of 100 left over from an
                // earlier install must be waited out before the new install's progress means
                // anything.
                prog = this._wmDevice.GetCurrentProgress();

                // The completion delegate passed here has an empty body; completion is detected by
                // polling progress instead.
                this._wmDevice.AsyncInstall(appPath, new JobCompletedInstall(this.InstallCompleteCallback));

                AStoreLogger.Information("[AStoreDeviceEngine] Async install process is started.");

                // Wait until previous install process is end.
                while (prog == 100)
                {
                    // Loops while the device still reports 100 from the previous install, until
                    // the new install resets it.
                    prog = this._wmDevice.GetCurrentProgress();
                }

                AStoreLogger.Information("[AStoreDeviceEngine] Previous install process in device is closed.");

                // Polls every 100 ms until progress reaches 100, raising a Sideloading event from
                // the worker thread on each poll, repeated values included. If teardown nulls the
                // handle, the loop throws and the job fails.
                while (prog < 100)
                {
                    if (this._wmDevice != null)
                    {
                        prog = this._wmDevice.GetCurrentProgress();
                    }
                    else
                    {
                        throw new InvalidOperationException("Device is disconnected.");
                    }

                    if (this.AStoreSideloadingHandler != null)
                    {
                        //Number of percentage transferred so far for an app currently being sideloaded
                        this.AStoreSideloadingHandler(this, new AStoreSideloadingEventArgs(prog, AStoreSideloadingStatus.Sideloading));
                    }

                    System.Threading.Thread.Sleep(100);
                }

                // Both results are discarded; these calls matter only in that an exception from
                // either sends the job down the failure path.
                this._wmDevice.GetIMEI();
                long avail = 0, total = 0;
                this._wmDevice.GetMemorySize(out avail, out total);

                job.Status = AStoreSideloadingStatus.SideloadingSuccess;

                // The success event is queued on the dispatcher of the current thread, the worker;
                // InstallCompleteCallback_WM separately raises a 100 percent success event.
                Dispatcher current = Dispatcher.CurrentDispatcher;
                current.BeginInvoke(
                   (Action)(() =>
                   {
                       if (AStoreSideloadingHandler != null)
                       {
                           AStoreSideloadingHandler(this, new AStoreSideloadingEventArgs(100, (AStoreSideloadingStatus)job.Status));
                       }
                   }));

                e.Result = job;
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] Failed to install because of invalid AppSideLoading or device disconnection.");
                AStoreLogger.Error(ex.StackTrace + "\r\n" + ex.Message);

                // Failure keeps the sideloading enum, which InstallCompleteCallback_WM reports as
                // Disconnect whatever the cause was.
                job.Status = AStoreSideloadingStatus.SideloadingFail;

                // InstallCompleteCallback_WM reports the failure on the thread that started the
                // install.
                e.Result = job;

            }
        }

        /// <summary>
        /// Install complete callback method.
        /// </summary>
        /// <param name="sender">Background worker object</param>
        /// <param name="e">Completed Event Arguments</param>
        private void InstallCompleteCallback_WM(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                InstallJob job = e.Result as InstallJob;

                // The finished job becomes the current job again and stays there after completion,
                // so a later close event still sees it.
                this._currentJob = job;

                // Only a successful transfer is promoted to InstallSuccess. A failed job is stored
                // as the current job with its sideloading status unchanged and reported as a
                // disconnect.
                if ((AStoreSideloadingStatus)job.Status == AStoreSideloadingStatus.SideloadingSuccess)
                {
                    // Once Status is in the install enum, DeviceManagerOpenStateEvent treats the
                    // job as installed rather than transferring.
                    job.Status = AStoreInstallStatus.InstallSuccess;

                    if (AStoreSideloadingHandler != null)
                    {
                        AStoreSideloadingHandler(this, new AStoreSideloadingEventArgs(100, AStoreSideloadingStatus.SideloadingSuccess));
                    }
                }
                else if (AStoreSideloadingHandler != null)
                {
                    AStoreSideloadingHandler(this, new AStoreSideloadingEventArgs(0, AStoreSideloadingStatus.SideloadingFail, AStoreSideloadingError.Disconnect));
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region Bada Install

        /// <summary>
        /// DoSideloading
        /// </summary>
        private void DoSideloading_Bada()
        {
            // Starts the Bada chain: checks here, then CheckDRM_Bada, which may continue in
            // network callbacks before StartSideloading_Bada and, once the transfer completes,
            // DoInstall_Bada.
            this._currentJob = null;

            if (this._currentDevInstance == null)
            {
                // Device is not connected
                AStoreLogger.Warning("[AStoreDeviceEngine] No device is connected.");
                if (this.AStoreSideloadingHandler != null)
                {
                    this.AStoreSideloadingHandler(this, new AStoreSideloadingEventArgs(0, AStoreSideloadingStatus.SideloadingFail, AStoreSideloadingError.DeviceNotConnected));
                }

                return;
            }

            // Unlike the Windows_Mobile start, an empty queue here is reported as an EmptyQueue
            // failure.
            if (this._installJobQueue.Count == 0)
            {
                // There is no job in queue
                AStoreLogger.Warning("[AStoreDeviceEngine] Install job queue is empty.");
                AStoreLogger.Information("[AStoreDeviceEngine] DoSideloading_Bada() is end.");
                if (this.AStoreSideloadingHandler != null)
                {
                    this.AStoreSideloadingHandler(this, new AStoreSideloadingEventArgs(0, AStoreSideloadingStatus.SideloadingFail, AStoreSideloadingError.EmptyQueue));
                }

                return;
            }

            this.CheckDRM_Bada();
        }

        /// <summary>
        /// Check whether product is DRM product or not.
        /// If DRM product, get RO. 
        /// If general product, start sideloading process.
        /// </summary>
        private void CheckDRM_Bada()
        {
            string url;
            string cid, contentsTypeFieldValue;
            string purchaseReq;
            AStoreDeviceInfo deviceInfo = this._currentDeviceInfo;

            // The job is dequeued here and stays current for the whole DRM, transfer and install
            // chain.
            this._currentJob = this.PopInstallJob();

            // A parsable contents header marks a DRM package and supplies the license url, content
            // ID and contents type value used in the purchase request.
            bool ret = AStoreDrmUtil.ParseContentsHeader(this._currentJob.AppPath, out url, out cid, out contentsTypeFieldValue);
            if (ret)
            {
                AStoreLogger.Information(string.Format("[AStoreDeviceEngine] {0} is DRM product.", this._currentJob.AppPath));

                // Send Purchase request
                purchaseReq = AStoreDrmUtil.MakePurchaseRequestData(deviceInfo.IMEI, deviceInfo.PhoneNum, deviceInfo.GALSAREN, deviceInfo.MNC, deviceInfo.CSC, contentsTypeFieldValue, cid);
                // The "ZirconiaAddr" registry value takes priority over CommonResource.StoreCommon.LicenseUrl. If
                // both are empty, the url parsed from the contents header is used as it stands.
                string ret1 = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\Widgets\CalleVex.Widget.AStore.AStoreWidget", "ZirconiaAddr", string.Empty) as string;
                // The suffix is appended to the chosen base with no separator check, so a base
                // value "X" becomes "X/rightIssueRequest.as".
                if (!String.IsNullOrEmpty(ret1))
                {
                    url = ret1 + "/rightIssueRequest.as";
                }
                else if (!String.IsNullOrEmpty(CommonResource.StoreCommon.LicenseUrl))
                {
                    url = CommonResource.StoreCommon.LicenseUrl + "/rightIssueRequest.as";
                }

                // Returns before the response arrives; CallbackPurchaseRequest continues the chain
                // while the job stays current.
                AStoreDrmUtil.RequestWithData(url, purchaseReq, this.CallbackPurchaseRequest);
            }
            else
            {
                // Not DRM product. Start sideloading.
                StartSideloading_Bada();
            }
        }

        /// <summary>
        /// Callback method after purchase request between PC and AStore.
        /// If result is success, next step is sending RO request to OSP through PC.
        /// </summary>
        /// <param name="ret">Result string</param>
        private void CallbackPurchaseRequest(string ret)
        {
            // First DRM callback. The literal "Network Error" result is the failure marker checked
            // here; any other string is treated as a purchase response.
            string purchaseResponse = ret;
            string purchaseRes = string.Empty;
            string purchaseMsg = string.Empty;
            string RIReq = string.Empty;
            
            if (ret.Equals("Network Error"))
            {
                // Network Error
                AStoreLogger.Error("[AStoreDeviceEngine] Failed to receive purchase response because of network error!");
                if (this.AStoreSideloadingHandler != null)
                {
                    this.AStoreSideloadingHandler(this, new AStoreSideloadingEventArgs(0, AStoreSideloadingStatus.SideloadingFail, AStoreSideloadingError.DrmNetworkError));
                }

                // Failures clear the current job; it was already dequeued, so this install is
                // dropped.
                this._currentJob = null;
                return;
            }
            else
            {
                bool ret1 = AStoreDrmUtil.ParsePurchaseReponse(purchaseResponse, out purchaseRes, out purchaseMsg);
                if (!ret1)
                {
                    // purchase response invalid
                    AStoreLogger.Warning("[AStoreDeviceEngine] Purchase response is invalid!.");
                    if (this.AStoreSideloadingHandler != null)
                    {
                        this.AStoreSideloadingHandler(this, new AStoreSideloadingEventArgs(0, AStoreSideloadingStatus.SideloadingFail, AStoreSideloadingError.RightsIssueError));
                    }

                    this._currentJob = null;
                    return;
                }
                else
                {
                    // The device handle turns the purchase response into rights-issue request
                    // data. That data is sent to a rights download address chosen in the same
                    // registry-then-LicenseUrl order.
                    RIReq = this._badaDeviceForModem.GetRIRequestData(purchaseResponse);

                    // Get and send RO request/response between PC and OSP
                    string url2 = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\Widgets\CalleVex.Widget.AStore.AStoreWidget", "ZirconiaAddr", string.Empty) as string;
                    if (!String.IsNullOrEmpty(url2))
                    {
                        purchaseRes = url2 + "/rightDownload.as";
                    }
                    else if (!String.IsNullOrEmpty(CommonResource.StoreCommon.LicenseUrl))
                    {
                        purchaseRes = CommonResource.StoreCommon.LicenseUrl + "/rightDownload.as";
                    }
                    // CallbackRIRequest continues once the response arrives.
                    AStoreDrmUtil.RequestWithData(purchaseRes, RIReq, this.CallbackRIRequest);
                }
            }
        }

        /// <summary>
        /// Callback method after RO request/response is made.
        /// If RO is success, next step is starting sideloading process.
        /// </summary>
        /// <param name="ret">Result string</param>
        private void CallbackRIRequest(string ret)
        {
            string RIResponse = ret;

            // Second DRM callback, using the same network marker and failure handling as the
            // purchase step.
            if (ret.Equals("Network Error"))
            {
                // Network Error
                AStoreLogger.Error("[AStoreDeviceEngine] Failed to receive purchase response because of network error!");
                if (this.AStoreSideloadingHandler != null)
                {
                    this.AStoreSideloadingHandler(this, new AStoreSideloadingEventArgs(0, AStoreSideloadingStatus.SideloadingFail, AStoreSideloadingError.DrmNetworkError));
                }

                this._currentJob = null;
                return;
            }
            else
            {
                // A response that does not parse as a rights object ends the job with
                // RightsIssueError.
                bool ret1 = AStoreDrmUtil.ParseRIReponse(RIResponse);
                if (!ret1)
                {
                    // Rights Object invalid
                    AStoreLogger.Warning("[AStoreDeviceEngine] Rights Object is invalid!.");
                    
                    if (this.AStoreSideloadingHandler != null)
                    {
                        this.AStoreSideloadingHandler(this, new AStoreSideloadingEventArgs(0, AStoreSideloadingStatus.SideloadingFail, AStoreSideloadingError.RightsIssueError));
                    }
                    this._currentJob = null;

                    return;
                }

                // The response is saved as license.xml in the download folder, overwriting any
                // earlier file there; setting LicensePath makes StartSideloading_Bada send it with
                // the app.
                this._currentJob.LicensePath = RegistryManager.GetDownloadAppFolderPath() + @"\license.xml";

                File.WriteAllText(this._currentJob.LicensePath, RIResponse);
                AStoreLogger.Information("[AStoreDeviceEngine] Succeed to receive RO.");
                StartSideloading_Bada();
                return;
            }
        }

        /// <summary>
        /// StartSideloading_Bada
        /// </summary>
        private void StartSideloading_Bada()
        {
            // The device info is no longer needed once the DRM step is past.
            this._currentDeviceInfo = null;

            try
            {
                // Listeners get a 0 percent Sideloading event before any file is sent.
                this._currentJob.Status = AStoreSideloadingStatus.Sideloading;

                if (this.AStoreSideloadingHandler != null)
                {
                    this.AStoreSideloadingHandler(this, new AStoreSideloadingEventArgs(0, (AStoreSideloadingStatus)this._currentJob.Status, AStoreSideloadingError.None));
                }

                // Files go to the device in list order: app, then license, then icon.
                // CallbackCount is how many terminal download events SideloadingCallback_Bada must
                // see: 1 for the app alone, set to 2 when a license is added, plus 1 for the icon
                // on "1.2.0", so a DRM app on "1.2.0" expects 3.
                List<string> sideloadingFileList = new List<string>();
                sideloadingFileList.Add(this._currentJob.AppPath);

                if (!String.IsNullOrEmpty(this._currentJob.LicensePath))
                {
                    // There is license file.
                    this._currentJob.CallbackCount = 2;
                    sideloadingFileList.Add(this._currentJob.LicensePath);
                }

                if (this._badaOpenApiVer == "1.2.0")
                {
                    this._currentJob.CallbackCount += 1;

                    // The icon comes from a sibling image file: the last four characters of the
                    // app path are replaced, so "C:\dl\game.zip" gives "C:\dl\game.app.img",
                    // copied to "C:\dl\game.zip.png" unless that file exists. A failed copy is
                    // ignored and the icon path is still sent.
                    string appImgPath = this._currentJob.AppPath.Remove(this._currentJob.AppPath.Length - 4, 4) + ".app.img";
                    string appIconPath = this._currentJob.AppPath + ".png";

                    try
                    {
                        if (!File.Exists(appIconPath))
                        {
                            File.Copy(appImgPath, appIconPath);
                        }
                    }
                    catch
                    {
                        // If app img path is invalid, icon cannot be found.
                    }

                    sideloadingFileList.Add(appIconPath);
                }

                // Download complete event register
                DeviceDownloadHelper.DownloadEvent += new EventHandler<DeviceDownloadEventArgs>(SideloadingCallback_Bada);

                // Check sideLoadingPath before starting sideloading progress
                string sideloadingPath = this.GetSideloadingPath();
                // The subscription is made before the path check so no event is missed. An empty
                // path means the profile could not be read, and the subscription is removed again
                // before reporting DeviceNotConnected.
                if (String.IsNullOrEmpty(sideloadingPath))
                {
                    // Device is not connected
                    DeviceDownloadHelper.DownloadEvent -= new EventHandler<DeviceDownloadEventArgs>(SideloadingCallback_Bada);
                    AStoreLogger.CriticalError("[AStoreDeviceEngine] Failed to get sideloading path.");
                    if (this.AStoreSideloadingHandler != null)
                    {
                        this.AStoreSideloadingHandler(this, new AStoreSideloadingEventArgs(0, AStoreSideloadingStatus.SideloadingFail, AStoreSideloadingError.DeviceNotConnected));
                    }
                    return;
                }

                AStoreLogger.Information("[AStoreDeviceEngine] Succeeded to start sideloading progress.");
                TargetVolume InstallationSetting = this._badaInstallationSetting;

                // An EXTERNAL installation setting uses the external connection; otherwise
                // _badaSideloadingTarget chooses internal or OSP. GetSideloadingPath,
                // RemoveSideloadingFolder and DoInstall_Bada follow the same order, so a change
                // here must be matched there.
                if (InstallationSetting == TargetVolume.EXTERNAL)
                {
                    DeviceDownloadHelper.RequestDownloadForAStore(this._badaConnForMTPExternal, sideloadingFileList.ToArray(), sideloadingPath);
                }
                else if (_badaSideloadingTarget == TargetVolume.INTERNAL)
                {
                    DeviceDownloadHelper.RequestDownloadForAStore(this._badaConnForMTPInternal, sideloadingFileList.ToArray(), sideloadingPath);
                }
                else
                {
                    DeviceDownloadHelper.RequestDownloadForAStore(this._badaConnForMTPOsp, sideloadingFileList.ToArray(), sideloadingPath);
                }
            }
            catch (Exception)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] Exception is occured while prepare sideloading process.");
                
                DeviceDownloadHelper.DownloadEvent -= new EventHandler<DeviceDownloadEventArgs>(SideloadingCallback_Bada);

                // An exception while preparing also removes the download subscription and marks
                // the job failed, reported as DeviceNotConnected.
                this._currentJob.Status = AStoreSideloadingStatus.SideloadingFail;
                if (this.AStoreSideloadingHandler != null)
                {
                    // Requested device is not registered with Kies and connected
                    this.AStoreSideloadingHandler(this, new AStoreSideloadingEventArgs(0, AStoreSideloadingStatus.SideloadingFail, AStoreSideloadingError.DeviceNotConnected));
                }
            }
        }

        /// <summary>
        /// DoInstall_Bada
        /// </summary>
        private bool DoInstall_Bada(InstallCompleted installCompletedCallback)
        {
            // Called from the last COMPLETE download event with InstallCompleteCallback_Bada.
            // Returns false when the transfer did not succeed or an exception occurred, each
            // reported through the install handler.
            if (installCompletedCallback == null)
            {
                return false;
            }

            try
            {
                // Precondition: Status must still be SideloadingSuccess, as set by the download
                // callback.
                if ((AStoreSideloadingStatus)this._currentJob.Status != AStoreSideloadingStatus.SideloadingSuccess)
                {
                    this._currentJob.Status = AStoreInstallStatus.InstallFail;
                    if (this.AStoreInstallHandler != null)
                    {
                        //Occurs when the installation of an app is fail
                        this.AStoreInstallHandler(this, new AStoreInstallEventArgs((AStoreInstallStatus)this._currentJob.Status, AStoreInstallError.Fail));
                    }

                    return false;
                }

                // Send InstallStart event
                this._currentJob.Status = AStoreInstallStatus.Installing;
                if (this.AStoreInstallHandler != null)
                {
                    this.AStoreInstallHandler(this, new AStoreInstallEventArgs((AStoreInstallStatus)this._currentJob.Status));
                }

                // Device paths are the sideloading path plus the file name after the last
                // backslash. With path "P" and app "C:\dl\game.zip", the app becomes "P/game.zip",
                // the icon on "1.2.0" becomes "P/game.zip.png" and the license becomes
                // "P/license.xml".
                string[] filePath= this._currentJob.AppPath.Split('\\');
                string appPath = GetSideloadingPath() + "/" + filePath[filePath.Length - 1];
                string licensePath = string.Empty;
                string pathForIcon = "no_icon";
                // Placeholders are passed when a value does not apply: this literal app ID for
                // version "1.0.0", and "no_icon" for any version other than "1.2.0".
                string appIdStr = "nomr";

                if (this._badaOpenApiVer != "1.0.0")
                {
                    appIdStr = this._currentJob.AppId;
                }

                if (this._badaOpenApiVer == "1.2.0")
                {
                    pathForIcon = GetSideloadingPath() + "/" + filePath[filePath.Length - 1] + ".png";
                }
                if (!String.IsNullOrEmpty(this._currentJob.LicensePath))
                {
                    filePath = this._currentJob.LicensePath.Split('\\');
                    licensePath = GetSideloadingPath() + "/" + filePath[filePath.Length - 1];
                }

                // Maps the store's application type to the device FileType; unknown types install
                // as Native_APP.
                FileType applType = FileType.Native_APP;
                switch (this._currentJob.Type)
                {
                    case AStoreApplType.Native_App:
                        applType = FileType.Native_APP;
                        break;
                    case AStoreApplType.Native_Widget:
                        applType = FileType.Native_WIDGET;
                        break;
                    case AStoreApplType.Java_App:
                        applType = FileType.Java_APP;
                        break;
                    case AStoreApplType.Agent_App:
                        applType = FileType.AgentApp;
                        break;
                    default:
                        applType = FileType.Native_APP;
                        break;
                }

                AStoreLogger.Information("[AStoreDeviceEngine] Succeeded to start install progress.");

                // EXTERNAL passes the setting itself, and INTERNAL passes _badaSideloadingTarget,
                // so a "1.2.0" device whose larger partition is OSP installs there. Any other
                // setting value calls nothing but still returns true.
                switch (this._badaInstallationSetting)
                {
                    case TargetVolume.EXTERNAL:
                        this._badaDeviceForModem.Install(appPath, licensePath, this._badaInstallationSetting, applType, appIdStr, pathForIcon, installCompletedCallback);
                        break;

                    case TargetVolume.INTERNAL:
                        this._badaDeviceForModem.Install(appPath, licensePath, this._badaSideloadingTarget, applType, appIdStr, pathForIcon, installCompletedCallback);
                        break;
                    default:
                        break;
                }

                return true;
            }
            catch(Exception)
            {
                // An exception marks the job InstallFail and reports it with no error code.
                this._currentJob.Status = AStoreInstallStatus.InstallFail;
                if (this.AStoreInstallHandler != null)
                {
                    this.AStoreInstallHandler(this, new AStoreInstallEventArgs((AStoreInstallStatus)this._currentJob.Status));
                }
                return false;
            }
        }

        /// <summary>
        /// Sideloading callback method
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event argument</param>
        private void SideloadingCallback_Bada(object sender, DeviceDownloadEventArgs e)
        {
            // One subscription receives an event per file. It ends on the first non-DOWNLOADING
            // event that arrives with no current job or with only the last expected callback left,
            // before that event is processed, so later events no longer reach this method.
            if (e.state != DownloadStateCode.DOWNLOADING && (this._currentJob == null || this._currentJob.CallbackCount == 1))
            {
                DeviceDownloadHelper.DownloadEvent -= new EventHandler<DeviceDownloadEventArgs>(SideloadingCallback_Bada);

                // Reset progress to -1
                this._prevProgress = -1;
            }

            // Events that arrive with no current job, cleared by teardown or a failed DRM step,
            // are otherwise ignored.
            if (this._currentJob == null)
            {
                return;
            }

            try
            {
                switch (e.state)
                {
                    case DownloadStateCode.COMPLETE:
                        {
                            // CallbackCount counts down terminal events: with 3 expected, the
                            // first two COMPLETE events only decrement it to 1, and the third
                            // starts the install. CANCEL and error events share the countdown, so
                            // a mix of results is decided by the last one.
                            if (this._currentJob.CallbackCount > 1)
                            {
                                this._currentJob.CallbackCount -= 1;
                            }
                            else
                            {
                                AStoreLogger.Information("[AStoreDeviceEngine] Sideloading is complete.");
                                
                                this._currentJob.Status = AStoreSideloadingStatus.SideloadingSuccess;
                                
                                // Raise sideloading end event
                                if (this.AStoreSideloadingHandler != null)
                                {
                                    this.AStoreSideloadingHandler(this, new AStoreSideloadingEventArgs(100, (AStoreSideloadingStatus)this._currentJob.Status, AStoreSideloadingError.None));
                                }
                                // The install runs on the device and reports back through
                                // InstallCompleteCallback_Bada.
                                this.DoInstall_Bada(new InstallCompleted(this.InstallCompleteCallback_Bada));
                            }
                        }
                        break;

                    case DownloadStateCode.CANCEL:
                        {
                            if (this._currentJob.CallbackCount > 1)
                            {
                                this._currentJob.CallbackCount -= 1;
                            }
                            else
                            {
                                AStoreLogger.Information("[AStoreDeviceEngine] Sideloading is canceled.");

                                // Transferred files are removed from the device before
                                // UserCanceled is reported with the last progress.
                                RemoveSideloadingFolder();
                                this._currentJob.Status = AStoreSideloadingStatus.SideloadingFail;

                                if (this.AStoreSideloadingHandler != null)
                                {
                                    this.AStoreSideloadingHandler(this, new AStoreSideloadingEventArgs(e.nProgress, (AStoreSideloadingStatus)this._currentJob.Status, AStoreSideloadingError.UserCanceled));
                                }
                            }
                        }
                        break;

                    case DownloadStateCode.DEVICE_ERROR:
                    case DownloadStateCode.IDLE:
                        {
                            if (this._currentJob.CallbackCount > 1)
                            {
                                this._currentJob.CallbackCount -= 1;
                            }
                            else
                            {
                                AStoreLogger.Information("[AStoreDeviceEngine] Failed to sideloading!");

                                this._currentJob.Status = AStoreSideloadingStatus.SideloadingFail;
                                RemoveSideloadingFolder();

                                // A GetIMSI call probes the modem connection. If it throws, the
                                // failure is reported as Disconnect; otherwise IDLE maps to
                                // LackMemory and DEVICE_ERROR to Fail.
                                try
                                {
                                    ((IAStore)_badaDeviceForModem).GetIMSI();
                                    if (this.AStoreSideloadingHandler != null)
                                    {
                                        if (e.state == DownloadStateCode.IDLE)
                                        {
                                            this.AStoreSideloadingHandler(this, new AStoreSideloadingEventArgs(e.nProgress, (AStoreSideloadingStatus)this._currentJob.Status, AStoreSideloadingError.LackMemory));
                                        }
                                        else
                                        {
                                            this.AStoreSideloadingHandler(this, new AStoreSideloadingEventArgs(e.nProgress, (AStoreSideloadingStatus)this._currentJob.Status, AStoreSideloadingError.Fail));
                                        }
                                    }
                                }
                                catch
                                {
                                    if (this.AStoreSideloadingHandler != null)
                                    {
                                        // Connection with COM is invalid.
                                        this.AStoreSideloadingHandler(this, new AStoreSideloadingEventArgs(e.nProgress, (AStoreSideloadingStatus)this._currentJob.Status, AStoreSideloadingError.Disconnect));
                                    }
                                }
                            }
                        }
                        break;

                    case DownloadStateCode.DOWNLOADING:
                        {
                            // Only rising values are reported; for example, 40, 40, 35, 55 raises
                            // events for 40 and 55 only.
                            if (this._prevProgress < e.nProgress)
                            {
                                // Update prev progress
                                this._prevProgress = e.nProgress;

                                if (this.AStoreSideloadingHandler != null)
                                {
                                    //Number of percentage transferred so far for an app currently being sideloaded
                                    this.AStoreSideloadingHandler(this, new AStoreSideloadingEventArgs(e.nProgress, AStoreSideloadingStatus.Sideloading, AStoreSideloadingError.None));
                                }
                            }
                        }
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] Exception is occured while sideloading process.");
                AStoreLogger.Error(ex.StackTrace + "\r\n" + ex.Message);
            }
        }

        /// <summary>
        /// Install complete callback
        /// </summary>
        /// <param name="astore">AStore device instance</param>
        /// <param name="rv">Install result</param>
        private void InstallCompleteCallback_Bada(IAStoreEx astore, InstallResult rv)
        {
            // Maps the device's result to the install event. Results not listed below leave the
            // error at None while the status is InstallFail.
            AStoreInstallEventArgs evtArg = null;
            AStoreInstallStatus status = AStoreInstallStatus.Installing;
            AStoreInstallError statusError = AStoreInstallError.None;

            try
            {
                // Status moves to the install enum in both branches, which the close handler
                // relies on to skip reporting a finished job.
                if (rv == InstallResult.SUCCESS)
                {
                    status = AStoreInstallStatus.InstallSuccess;
                    this._currentJob.Status = AStoreInstallStatus.InstallSuccess;

                    statusError = AStoreInstallError.None;
                    evtArg = new AStoreInstallEventArgs(status, statusError);
                    AStoreLogger.Information("[AStoreDeviceEngine] Install is complete.");
                }
                else
                {
                    status = AStoreInstallStatus.InstallFail;
                    this._currentJob.Status = AStoreInstallStatus.InstallFail;

                    switch (rv)
                    {
                        case InstallResult.COM_EXCEPTION:
                            statusError = AStoreInstallError.Disconnect;
                            break;

                        case InstallResult.EXCEED_MAXIMUM_APP_NUM:
                            statusError = AStoreInstallError.ExceedMaxAppCount;
                            break;

                        case InstallResult.INSTALLATION_ON_PROGRESS:
                            statusError = AStoreInstallError.InstallingOtherApp;
                            break;

                        case InstallResult.LACK_OF_MEMORY:
                            statusError = AStoreInstallError.LackMemory;
                            break;

                        case InstallResult.MISSING_LICENCE_FILE:
                            statusError = AStoreInstallError.LicenseFileError;
                            break;

                        case InstallResult.PHONECALL:
                            statusError = AStoreInstallError.RecvPhoneCall;
                            break;

                        case InstallResult.UNUSABLE_PACKAGE:
                            statusError = AStoreInstallError.UnusableAppPackage;
                            break;

                        case InstallResult.FAILURE:
                        case InstallResult.INVALID_SIGNATURE:
                        case InstallResult.UNKNOWN:
                            statusError = AStoreInstallError.Fail;
                            break;
                    }

                    AStoreLogger.Information(string.Format("[AStoreDeviceEngine] Install is Failed by {0}.", status.ToString()));
                    evtArg = new AStoreInstallEventArgs(status, statusError);
                }

                // Sideloaded files are removed from the device whether the install succeeded or
                // failed, before listeners are told.
                RemoveSideloadingFolder();
                AStoreLogger.Information("[AStoreDeviceEngine] Sideloading path on device is removed.");

                // _currentJob stays set after completion; the next install start clears it.
                if (this.AStoreInstallHandler != null)
                {
                    this.AStoreInstallHandler(this, evtArg);
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] Exception is occured while install callback process.");
                AStoreLogger.Error(ex.StackTrace + "\r\n" + ex.Message);
            }
        }

        /// <summary>
        /// Order matters: the download subscription is removed and any transfer cancelled before
        /// the handles are torn down, and connection events are unsubscribed last.
        /// </summary>
        public void Dispose()
        {
            DeviceDownloadHelper.DownloadEvent -= new EventHandler<DeviceDownloadEventArgs>(SideloadingCallback_Bada);
            DeviceDownloadHelper.CancelAStoreSideloading();
            RemoveAStoreDeviceInstance();
            _dm.ConnectionEvent -= _devConnEventHandler;
            // Removing the same method from the stored delegate leaves the field null.
            _devConnEventHandler -= new EventHandler<DeviceManagementEventArgs>(DeviceManagerConnectionEvent);
        }

        #endregion 
        
        #endregion

        #region install 
        /// <summary>
        /// Install complete callback
        /// </summary>
        /// <param name="astore">AStore device instance</param>
        /// <param name="rv">Install result</param>
        private void InstallCompleteCallback(IAStore astore, int rv)
        {
        }
        #endregion

        #region Kies toolkit methods

        /// <summary>
        /// Get supported device list
        /// It's return device list as list connected with kies
        /// </summary>
        /// <returns>Supported device list list</returns>
        private List<IDevice> GetSupportedDeviceList()
        {
            // Returns only devices that have a support-app connection for Settings.UsbTypeItem and
            // whose model name is in the store list; the list may be empty but is not null.
            List<IDevice> retList = new List<IDevice>();

            string pcRemoteUIPath = string.Empty;
            List<IDeviceConnection> Conns = null;

            foreach (IDevice device in this._dm.DeviceList)
            {
                Conns = device.GetSupportAppConnection(Settings.UsbTypeItem);

                if (Conns != null && Conns.Count > 0)
                {
                    // for device check
                    pcRemoteUIPath = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\Widgets\CalleVex.Widget.AStore.AStoreWidget", "fakeDeviceId", "") as string;

                    // for device check
                    if (!String.IsNullOrEmpty(pcRemoteUIPath))
                    {
                        // The registry override is applied to every device that has such a
                        // connection, so with the value set all of them are checked under the same
                        // name.
                        device.ModelName = pcRemoteUIPath;
                    }
                    
                    // Each call rebuilds _storeSupportedDeviceDic, so after the loop it holds only
                    // the last matching device.
                    if (this.CheckSupportedDevice(device.ModelName))
                    {
                        retList.Add(device);
                    }
                }
            }

            return retList;
        }

        /// <summary>
        /// Get device connection
        /// </summary>
        /// <param name="device">Device instance connected by Kies</param>
        /// <returns>Device connection connected with Kies</returns>
        private List<IDeviceConnection> GetDeviceConnection(IDevice device)
        {
            // Returns null both when the device has no support-app connections and when the lookup
            // throws; callers use only the first entry.
            List<IDeviceConnection> deviceConn = null;
            try
            {
                deviceConn = device.GetSupportAppConnection(Settings.UsbTypeItem);
                if (deviceConn == null || deviceConn.Count == 0)
                {
                    // Error
                    AStoreLogger.Warning("[AStoreDeviceEngine] Device connections is null or zero.");
                    return null;
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] An exception is occured while get device connections.");
                AStoreLogger.Error(ex.StackTrace + "\r\n" + ex.Message);
            }

            return deviceConn;
        }

        #endregion

        #region Device Utility

        /// <summary>
        /// Get device platform (windows mobile, symbian, bada, LiMo)
        /// </summary>
        /// <returns>Platform result</returns>
        private AStorePlatformType GetDevicePlatform()
        {
            // Bada/LiMo are read through the IAStoreEx connection, and Windows_Mobile/Symbian
            // through the bound device's first support-app connection. Any exception, such as no
            // handle or no connection, yields Unknown.
            try
            {
                // About LiMo
                // Bada & LiMo use same BADA_API for install
                if (this._wmDevice == null)
                {
                    // Bada or LiMo
                    return GetDevicePlatform(this._badaDeviceForModem.GetConnection());
                }
                else
                {
                    // Windows mobile, Symbian
                    IDeviceConnection conn = GetDeviceConnection(this._currentDevInstance)[0];
                    return GetDevicePlatform(conn);
                }
            }
            catch (Exception)
            {
                return AStorePlatformType.Unknown;
            }
        }

        /// <summary>
        /// Get device platform (windows mobile, symbian, bada, LiMo)
        /// </summary>
        /// <param name="conn">Device connection with Kies</param>
        /// <returns>Platform result</returns>
        private AStorePlatformType GetDevicePlatform(IDeviceConnection conn)
        {
            try
            {
                // Reads the platform string from the Device profile. Matching is exact and
                // case-sensitive, so "Bada" instead of "BADA" gives Unknown, as does any read
                // failure.
                ProfileAccessor profAccessor = new ProfileAccessor(conn);
                IDeviceProfile deviceProfile = profAccessor.GetDeviceProfile(DeviceProfileName);

                string platform = deviceProfile.GetPropertyValue(profAccessor.GetProfileConstant(deviceProfile, PropertyDevicePlatform));

                switch (platform)
                {
                    case "Windows Mobile":
                        return AStorePlatformType.Windows_Mobile;

                    case "Symbian":
                        return AStorePlatformType.Symbian;

                    case "BADA":
                        return AStorePlatformType.Bada;

                    case "LIMO":
                        return AStorePlatformType.LiMo;

                    default:
                        return AStorePlatformType.Unknown;
                }
            }
            catch (Exception)
            {
                return AStorePlatformType.Unknown;
            }
        }

        /// <summary>
        /// Get sideloading path. (ONLY Bada)
        /// </summary>
        /// <returns>Sideloading path in device</returns>
        private string GetSideloadingPath()
        {
            string val = string.Empty;

            try
            {
                // The path always comes from the Contents profile on the internal connection; only
                // the property key follows the target volume. Empty means no profile or a read
                // failure, which callers treat as a lost device.
                ProfileAccessor profAccessor = new ProfileAccessor(this._badaConnForMTPInternal);
                IDeviceProfile profile = profAccessor.GetDeviceProfile(ContentsProfileName);
                if (profile == null)
                {
                    return string.Empty;
                }

                val = string.Empty;
                TargetVolume installationSetting = this._badaInstallationSetting;

                if (installationSetting == TargetVolume.EXTERNAL)
                {
                    val = profile.GetPropertyValue(profAccessor.GetProfileConstant(profile, PropertyContentsSideloadingExternal));
                }
                else if (_badaSideloadingTarget == TargetVolume.INTERNAL)
                {
                    val = profile.GetPropertyValue(profAccessor.GetProfileConstant(profile, PropertyContentsSideloadingInternal));
                }
                else
                {
                    val = profile.GetPropertyValue(profAccessor.GetProfileConstant(profile, PropertyContentsSideloadingOsp));
                }

                AStoreLogger.Information(string.Format("[AStoreDeviceEngine] Succeed to get sideloading path - {0}", val));
                return val;
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] Exception is occured while get sideloading path from device profile.");
                AStoreLogger.Error(ex.StackTrace + "\r\n" + ex.Message);

                return string.Empty;
            }
        }

        /// <summary>
        /// Get maximum installation count corresponding to file type
        /// 1. Apps
        /// 2. Widget
        /// </summary>
        /// <param name="appType">AStore application type</param>
        /// <returns>Maximum installation count</returns>
        private int GetMaxInstallationCount(AStoreApplType appType)
        {
            // Returns 0 on any failure, including a non-numeric value for int.Parse; DoInstall
            // then rejects Native_App and Java_App jobs, since every count is at least 0.
            string val = string.Empty;

            try
            {
                ProfileAccessor profAccessor = new ProfileAccessor(this._badaConnForMTPInternal);
                IDeviceProfile profile = profAccessor.GetDeviceProfile(ContentsProfileName);

                // Native_Widget reads the widget maximum; every other type, Agent_App included,
                // reads the apps maximum.
                switch (appType)
                {
                    case AStoreApplType.Native_App:
                    case AStoreApplType.Java_App:
                    case AStoreApplType.Agent_App:
                        val = profile.GetPropertyValue(profAccessor.GetProfileConstant(profile, PropertyContentsMaxApps));
                        break;

                    case AStoreApplType.Native_Widget:
                        val = profile.GetPropertyValue(profAccessor.GetProfileConstant(profile, PropertyContentsMaxWidget));
                        break;

                    default:
                        val = profile.GetPropertyValue(profAccessor.GetProfileConstant(profile, PropertyContentsMaxApps));
                        break;
                }

                return int.Parse(val);
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] Exception is occured while get max installtion count from device profile.");
                AStoreLogger.Error(ex.StackTrace + "\r\n" + ex.Message);

                return 0;
            }
        }

        /// <summary>
        /// Builds the lighter info shown in the device-selection popup from IDevice properties
        /// alone, without a handle. An empty phone number becomes a placeholder, and an exception
        /// yields null, which is still added to the popup list.
        /// </summary>
        private AStoreDeviceInfo GetAStoreDeviceInfoForDeviceSelection(IDevice device)
        {
            AStoreDeviceInfo info = new AStoreDeviceInfo();

            try
            {
                info.DeviceID = AStoreDeviceUtil.AdjustDeviceName(device.ModelName);
                info.DeviceName = device.Name;
                info.IMEI = device.IMEI;
                info.PhoneNum = device.PhoneNumber;
                if (String.IsNullOrEmpty(info.PhoneNum))
                {
                    info.PhoneNum = "000-0000-0000";
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] Exception is occured while get AStore device info from IDevice.");
                AStoreLogger.Error(ex.StackTrace + "\r\n" + ex.Message);
                info = null;
            }

            return info;
        }

        /// <summary>
        /// Get AStore related device info.
        /// </summary>
        /// <param name="device">Device connected by Kies</param>
        /// <returns>AStore device info</returns>
        private AStoreDeviceInfo GetAStoreDeviceInfo(IDevice device)
        {
            // Requires the handle that CreateAStoreDeviceInstance made for the device's platform.
            // Returns null when the device has no support-app connection or any read throws; the
            // connect handler then reports InvalidConnection.
            AStoreDeviceInfo info = new AStoreDeviceInfo();
            try
            {
                List<IDeviceConnection> Conns = GetDeviceConnection(device);
                if (Conns == null || Conns.Count == 0)
                {
                    return null;
                }

                IDeviceConnection conn = Conns[0];
                AStorePlatformType platformType = GetDevicePlatform(conn);

                info.DeviceID = AStoreDeviceUtil.AdjustDeviceName(device.ModelName);
                info.DeviceName = device.Name;
                // A device missing from _storeSupportedDeviceDic gets an empty group; the
                // dictionary holds only the device matched by the last support check.
                try
                {
                    info.DeviceGroup = _storeSupportedDeviceDic[info.DeviceID];
                }
                catch
                {
                    info.DeviceGroup = string.Empty;
                }

                // Windows_Mobile and Symbian leave CSC and phone number empty.
                if (platformType == AStorePlatformType.Windows_Mobile || platformType == AStorePlatformType.Symbian)
                {
                    info.IMEI = this._wmDevice.GetIMEI();
                    info.IMSI = this._wmDevice.GetIMSI();

                    // The first three IMSI characters become GALSAREN and the next two MNC. For example
                    // "12345..." gives "123" and "45". An IMSI shorter than 5 characters throws,
                    // and the whole info becomes null.
                    if (!info.IMSI.Equals(string.Empty))
                    {
                        info.GALSAREN = info.IMSI.Substring(0, 3);
                        info.MNC = info.IMSI.Substring(3, 2);
                    }
                    info.CSC = string.Empty;
                    info.PhoneNum = string.Empty;
                    info.Platform = platformType;
                }
                else if (platformType == AStorePlatformType.Bada || platformType == AStorePlatformType.LiMo)
                {
                    ((IAStore)this._badaDeviceForModem).AppListCount();

                    // The AppListCount call just above discards its result. An exception from it
                    // ends in one of the catches below and makes the whole info null.
                    info.IMEI = ((IAStore)this._badaDeviceForModem).GetIMEI();
                    info.PhoneNum = this._badaDeviceForModem.GetPhoneNumber();
                    info.Platform = platformType;

                    // With no phone number, the network fields are left empty and a placeholder
                    // number is used. IMSI, GALSAREN, MNC and CSC are not read.
                    if (info.PhoneNum == string.Empty)
                    {
                        info.PhoneNum = "000-0000-0000";
                        info.IMSI = info.GALSAREN = info.MNC = info.CSC = string.Empty;

                        return info;
                    }

                    // With a phone number present, IMSI, GALSAREN, MNC and CSC are read through
                    // the handle rather than cut from the IMSI as on Windows_Mobile.
                    info.IMSI = ((IAStore)this._badaDeviceForModem).GetIMSI();
                    info.GALSAREN = this._badaDeviceForModem.GetGALSAREN();
                    info.MNC = this._badaDeviceForModem.GetMNC();
                    info.CSC = this._badaDeviceForModem.GetCSC();
                }

                AStoreLogger.Information(string.Format("[AStoreDeviceEngine] Succeed to get {0} device info from IDevice.", info.DeviceID));
            }
            catch (FileNotFoundException)
            {
                // FileNotFoundException and COMException differ only in the log text; every
                // failure returns null.
                AStoreLogger.Error("[AStoreDeviceEngine] Windows Mobile / Symbian AppSideLoading exception issue occured.");
                info = null;
            }
            catch (COMException)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] Bada AppSideLoading exception issue occured.");
                info = null;
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] Exception is occured while get AStore device info.");
                AStoreLogger.Error(ex.StackTrace + "\r\n" + ex.Message);
                info = null;
            }

            return info;
        }

        /// <summary>
        /// Callback handed to the selection popup. It invokes the stored connection handler with
        /// the chosen device, so the choice goes through the same checks and events as a real
        /// connect and is ignored while another device is bound.
        /// </summary>
        private void DeviceConnectProcessFromPopup(IDevice selectedDevice)
        {
            try
            {
                if (selectedDevice != null)
                {
                    this._devConnEventHandler(selectedDevice, new DeviceManagementEventArgs(DeviceManagementErrorCode.CONNECTED, "DeviceManageMent Instance Connected"));
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] An exception is occured while connect device from popup.");
                AStoreLogger.Error(ex.StackTrace + "\r\n" + ex.Message);
            }
        }

        /// <summary>
        /// Device engine flow
        /// When we get connect event or user select preferred device from popup
        /// Ex. Click install button -> install progress
        /// </summary>
        /// <param name="device">IDevice which we want to connect</param>
        /// <returns>true: is call device connect process, false: otherwise</returns>
        private bool DeviceConnectProcess(IDevice device)
        {
            try
            {
                // A device is supported only if its adjusted model name is in the store list and
                // it supports the app over Settings.UsbTypeItem.
                if (!this.CheckSupportedDevice(device.ModelName) || !device.CheckSupportApp(Settings.UsbTypeItem))
                {
                    // Device's connection size is '0' or '1'
                    // If Bada invalid connection, count is '1'
                    if (device.DeviceConnectionList.Count == 0)
                    {
                        // A device with no connections fails silently; any other unsupported
                        // device raises NotSupported with null info.
                        return false;
                    }

                    AStoreLogger.Information(string.Format("[AStoreDeviceEngine] {0} device is not supported current Quavilor Apps Store", device.ModelName));
                    this.AstoreDeviceChangedHandler(this, new AStoreDeviceEventArgs(AStoreDeviceIs.NotSupported, null));
                    return false;
                }

                // On success the device's handles exist and _currentDevInstance is set.
                if (!this.CreateAStoreDeviceInstance(device))
                {
                    AStoreLogger.Information("[AStoreDeviceEngine] Failed to create AStore device instance.");
                    return false;
                }

                AStoreLogger.Information("[AStoreDeviceEngine] Succeed to create AStore device instance.");

                return true;
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] An exception is occured while device connect process.");
                AStoreLogger.Error(ex.StackTrace + "\r\n" + ex.Message);
                
                return false;
            }
        }

        /// <summary>
        /// Check available memory size for install in device.
        /// 1. 1.0.2 ~ 1.2.x - Check total memory size that device have.
        /// 2. 1.2.x - Check if there is more than memory size for sideloading or not.
        /// </summary>
        /// <param name="filePath">Sideloading app path</param>
        /// <param name="realAppSize">Real app size (zip app)</param>
        /// <returns>Result code indicating the status of the sideloading app transfer</returns>
        private AStoreSideloadingError CheckAvailableMemory_Bada(string filePath, string realAppSize)
        {
            // Returns None, LackMemory, DeviceNotConnected when a memory read fails, or Fail for a
            // missing or unreadable file; the formula and volumes depend on _badaOpenApiVer.
            if (!File.Exists(filePath))
            {
                AStoreLogger.Error(string.Format("[AStoreDeviceEngine] {0} file does not exists!", filePath));
                return AStoreSideloadingError.Fail;
            }

            FileInfo fileInfo = new FileInfo(filePath);
            
            long fileInfoSize = 0;
            long minMemorySizeForInstall = 0;
            long minMemorySizeForSideloading = 0;
            long totalSize = 0;
            long availableSize = 0;
            // A non-numeric realAppSize throws out of this method, and DoInstall reports it as a
            // generic Fail.
            long realSize = String.IsNullOrEmpty(realAppSize) ? 0 : Convert.ToInt64(realAppSize);

            string url = string.Empty;
            string cid = string.Empty;
            string typeFieldValue = string.Empty;

            // The header parse decides DRM; only the fallback formula for other versions uses it.
            bool isDrm = AStoreDrmUtil.ParseContentsHeader(filePath, out url, out cid, out typeFieldValue);

            try
            {
                fileInfoSize = Convert.ToInt64(fileInfo.Length);
            }
            catch
            {
                AStoreLogger.Error(string.Format("[AStoreDeviceEngine] Cannot check file size from {0}!", filePath));
                return AStoreSideloadingError.Fail;
            }
            
            // Check real file size - zip app
            if (realSize == 0)
            {
                // With no real size given, the sideloading space is computed from the package file
                // size.
                realSize = fileInfoSize;
            }

            // Each requirement is size + 5% + 1024, with the 5% rounded by Convert.ToInt64 to the
            // nearest even value. A 200,000-byte file needs 200,000 + 10,000 + 1,024 = 211,024
            // bytes, and a 30-byte file adds 2 (1.5 rounds to 2); every check compares against the
            // reported totalSize.
            switch (this._badaOpenApiVer)
            {
                case "1.0.2":
                case "1.1.0":
                    {
                        // Check space for install
                        minMemorySizeForInstall = fileInfoSize + Convert.ToInt64(Convert.ToDouble(fileInfoSize, CultureInfo.InvariantCulture) * 0.05) + 1024;
                        
                        // Check space for sideloading
                        minMemorySizeForSideloading = realSize + Convert.ToInt64(Convert.ToDouble(realSize, CultureInfo.InvariantCulture) * 0.05) + 1024;

                        // External installation: the install and sideloading requirements together
                        // must fit the external logical total; for example, 211,024 + 211,024 =
                        // 422,048 against a 400,000 total gives LackMemory.
                        if (this._badaInstallationSetting == TargetVolume.EXTERNAL)
                        {
                            // Installation target - SD card
                            try
                            {
                                this._badaDeviceForModem.GetMemorySizeEx(this._badaConnForMTPExternal, TargetVolume.EXTERNAL, out totalSize, out availableSize, PartitionType.LOGICAL);
                            }
                            catch (Exception ex)
                            {
                                AStoreLogger.Error(string.Format("[AStoreDeviceEngine] An exception is occurred while get memory size from device!"));
                                AStoreLogger.Error(string.Format("[AStoreDeviceEngine] {0}\r\n{1}", ex.Message, ex.StackTrace));
                                return AStoreSideloadingError.DeviceNotConnected;
                            }

                            if (minMemorySizeForInstall + minMemorySizeForSideloading > totalSize)
                            {
                                return AStoreSideloadingError.LackMemory;
                            }

                            return AStoreSideloadingError.None;
                        }

                        // Installation target - Internal memory
                        try
                        {
                            // Internal installation on these versions checks install space against
                            // the logical partition and sideloading space against the physical
                            // partition, separately.
                            this._badaDeviceForModem.GetMemorySizeEx(this._badaConnForMTPInternal, TargetVolume.INTERNAL, out totalSize, out availableSize, PartitionType.LOGICAL);
                        }
                        catch (Exception ex)
                        {
                            AStoreLogger.Error(string.Format("[AStoreDeviceEngine] An exception is occurred while get memory size from device!"));
                            AStoreLogger.Error(string.Format("[AStoreDeviceEngine] {0}\r\n{1}", ex.Message, ex.StackTrace));
                            return AStoreSideloadingError.DeviceNotConnected;
                        }

                        if (minMemorySizeForInstall > totalSize)
                        {
                            return AStoreSideloadingError.LackMemory;
                        }

                        // Check space for sideloading
                        try
                        {
                            this._badaDeviceForModem.GetMemorySizeEx(this._badaConnForMTPInternal, TargetVolume.INTERNAL, out totalSize, out availableSize, PartitionType.PHYSICAL);
                        }
                        catch (Exception ex)
                        {
                            AStoreLogger.Error(string.Format("[AStoreDeviceEngine] An exception is occurred while get memory size from device!"));
                            AStoreLogger.Error(string.Format("[AStoreDeviceEngine] {0}\r\n{1}", ex.Message, ex.StackTrace));
                            return AStoreSideloadingError.DeviceNotConnected;
                        }

                        if (minMemorySizeForSideloading > totalSize)
                        {
                            return AStoreSideloadingError.LackMemory;
                        }

                        return AStoreSideloadingError.None;
                    }

                case "1.2.0":
                    {
                        minMemorySizeForInstall = fileInfoSize + Convert.ToInt64(Convert.ToDouble(fileInfoSize, CultureInfo.InvariantCulture) * 0.05) + 1024;
                        minMemorySizeForSideloading = realSize + Convert.ToInt64(Convert.ToDouble(realSize, CultureInfo.InvariantCulture) * 0.05) + 1024;

                        // Same external rule as the earlier versions.
                        if (this._badaInstallationSetting == TargetVolume.EXTERNAL)
                        {
                            // Installation target - SD card
                            try
                            {
                                this._badaDeviceForModem.GetMemorySizeEx(this._badaConnForMTPExternal, TargetVolume.EXTERNAL, out totalSize, out availableSize, PartitionType.LOGICAL);
                            }
                            catch (Exception ex)
                            {
                                AStoreLogger.Error(string.Format("[AStoreDeviceEngine] An exception is occurred while get memory size from device!"));
                                AStoreLogger.Error(string.Format("[AStoreDeviceEngine] {0}\r\n{1}", ex.Message, ex.StackTrace));
                                return AStoreSideloadingError.DeviceNotConnected;
                            }

                            if (minMemorySizeForInstall + minMemorySizeForSideloading > totalSize)
                            {
                                return AStoreSideloadingError.LackMemory;
                            }

                            return AStoreSideloadingError.None;
                        }

                        // Installation target - Internal memory
                        long physicalTotalSize = 0;
                        long physicalAvailableSize = 0;
                        try
                        {
                            this._badaDeviceForModem.GetMemorySizeEx(this._badaConnForMTPInternal, TargetVolume.INTERNAL, out totalSize, out availableSize, PartitionType.LOGICAL);
                            this._badaDeviceForModem.GetMemorySizeEx(this._badaConnForMTPInternal, TargetVolume.INTERNAL, out physicalTotalSize, out physicalAvailableSize, PartitionType.PHYSICAL);
                        }
                        catch (Exception ex)
                        {
                            AStoreLogger.Error(string.Format("[AStoreDeviceEngine] An exception is occurred while get memory size from device!"));
                            AStoreLogger.Error(string.Format("[AStoreDeviceEngine] {0}\r\n{1}", ex.Message, ex.StackTrace));
                            return AStoreSideloadingError.DeviceNotConnected;
                        }

                        // Select the larger memory as sideloading target
                        if (totalSize > physicalTotalSize)
                        {
                            // The larger total picks the sideloading target: a strictly larger
                            // logical total selects INTERNAL, otherwise OSP, so equal totals
                            // select OSP. The choice persists in the field and steers transfer,
                            // install and folder removal even when the check then fails.
                            this._badaSideloadingTarget = TargetVolume.INTERNAL;
                            if (minMemorySizeForInstall > totalSize)
                            {
                                return AStoreSideloadingError.LackMemory;
                            }
                        }
                        else
                        {
                            this._badaSideloadingTarget = TargetVolume.OSP;
                            if (minMemorySizeForInstall > physicalTotalSize)
                            {
                                return AStoreSideloadingError.LackMemory;
                            }
                        }

                        // Check space for sideloading
                        try
                        {
                            // The sideloading requirement is checked against the physical
                            // partition whichever target was chosen above.
                            this._badaDeviceForModem.GetMemorySizeEx(this._badaConnForMTPInternal, TargetVolume.INTERNAL, out totalSize, out availableSize, PartitionType.PHYSICAL);
                        }
                        catch (Exception ex)
                        {
                            AStoreLogger.Error(string.Format("[AStoreDeviceEngine] An exception is occurred while get memory size from device!"));
                            AStoreLogger.Error(string.Format("[AStoreDeviceEngine] {0}\r\n{1}", ex.Message, ex.StackTrace));
                            return AStoreSideloadingError.DeviceNotConnected;
                        }

                        if (minMemorySizeForSideloading > totalSize)
                        {
                            return AStoreSideloadingError.LackMemory;
                        }

                        return AStoreSideloadingError.None;
                    }

                // Any other version, "1.0.0" included, falls through to the single internal check
                // below.
                default:
                    {
                        // Unknown open api version
                        break;
                    }
            }

            // DRM packages count the file twice: a 200,000-byte DRM file needs 400,000 + 10,000 +
            // 1,024 = 411,024 bytes of internal logical total, a plain one 211,024. realAppSize is
            // not used here.
            if (isDrm)
            {
                minMemorySizeForInstall = fileInfoSize * 2 + Convert.ToInt64(Convert.ToDouble(fileInfoSize) * 0.05) + 1024;
            }
            else
            {
                minMemorySizeForInstall = fileInfoSize + Convert.ToInt64(Convert.ToDouble(fileInfoSize) * 0.05) + 1024;
            }

            try
            {
                // Check Internal memory
                this._badaDeviceForModem.GetMemorySizeEx(this._badaConnForMTPInternal, TargetVolume.INTERNAL, out totalSize, out availableSize, PartitionType.LOGICAL);
            }
            catch (Exception ex)
            {
                AStoreLogger.Error(string.Format("[AStoreDeviceEngine] An exception is occurred while get memory size from device!"));
                AStoreLogger.Error(string.Format("[AStoreDeviceEngine] {0}\r\n{1}", ex.Message, ex.StackTrace));
                return AStoreSideloadingError.DeviceNotConnected;
            }

            if (minMemorySizeForInstall> totalSize)
            {
                return AStoreSideloadingError.LackMemory;
            }

            return AStoreSideloadingError.None;
        }

        /// <summary>
        /// Install Job queue - Installation push
        /// </summary>
        /// <param name="appPath">Application downoad path</param>
        /// <param name="licensePath">License path </param>
        /// <param name="targetPath">Install target</param>
        private void PushInstallJob(string appPath, string licensePath, TargetVolume targetPath, AStoreApplType type, string appId)
        {
            // Every job starts in the sideloading enum with one expected download callback;
            // StartSideloading_Bada raises the count when it adds a license or an icon.
            InstallJob job = new InstallJob();
            job.AppPath = appPath;
            job.LicensePath = licensePath;
            job.TargetPath = targetPath;
            job.Status = AStoreSideloadingStatus.Sideloading;
            job.Type = type;
            job.AppId = appId;

            // Set default callback count is 1
            job.CallbackCount = 1;

            try
            {
                this._installJobQueue.Enqueue(job);
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] An exception is occured while push install job to install queue.");
                AStoreLogger.Error(ex.StackTrace + "\r\n" + ex.Message);
            }
        }

        /// <summary>
        /// Get current install job
        /// </summary>
        /// <returns>Current install job</returns>
        private InstallJob GetCurrentInstallJob()
        {
            return this._currentJob;
        }

        /// <summary>
        /// Install Job queue - Installation pop
        /// </summary>
        private InstallJob PopInstallJob()
        {
            // An empty queue returns null instead of letting Dequeue throw.
            if (this.GetInstallJobCount() == 0)
            {
                return null;
            }

            try
            {
                return this._installJobQueue.Dequeue();
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] An exception is occured while pop install job from install queue.");
                AStoreLogger.Error(ex.StackTrace + "\r\n" + ex.Message);

                return null;
            }
        }

        /// <summary>
        /// Kill alive windows mobile install process
        /// </summary>
        private void KillAliveProcess(bool isKill, string productName)
        {
            // Popup callback. False does nothing and leaves the job queued; true terminates the
            // device's install process and reopens the Windows_Mobile progress popup for the same
            // product.
            if (isKill)
            {
                // User select "Yes" in first popup
                if (this._wmDevice == null)
                {
                    // With no Windows_Mobile handle, this throws to the popup caller before the
                    // try, so it is not logged here.
                    throw new Exception();
                }

                try
                {
                    this._wmDevice.TerminateWceloadProcess();
                    this.RequestPopup(this, new AStoreWMProgressPopupEventArgs(AStorePopupIs.InstallWM, productName));
                }
                catch (Exception ex)
                {
                    AStoreLogger.Error("[AStoreDeviceEngine] An exception is occured while kill alive windows mobile install process.");
                    AStoreLogger.Error(ex.StackTrace + "\r\n" + ex.Message);
                }
            }
        }

        /// <summary>
        /// Builds parallel lists of supported devices and their selection info, using the same two
        /// checks as DeviceConnectProcess. Both go to the popup with DeviceConnectProcessFromPopup
        /// as the reply callback; nothing is shown when no handler is attached.
        /// </summary>
        private void RaiseDeviceSelectionPopup()
        {
            try 
            {
                AStorePopupEventHandler popupHandler = this.RequestPopup;
                List<IDevice> popDevList = new List<IDevice>();
                List<AStoreDeviceInfo> popDevInfoList = new List<AStoreDeviceInfo>();
                AStoreDeviceInfo info;

                if (popupHandler != null)
                {
                    foreach (IDevice device in this._dm.DeviceList)
                    {
                        if (this.CheckSupportedDevice(device.ModelName) && device.CheckSupportApp(Settings.UsbTypeItem))
                        {
                            popDevList.Add(device);
                            info = GetAStoreDeviceInfoForDeviceSelection(device);
                            popDevInfoList.Add(info);
                        }
                    }

                    popupHandler(this, new AStorePopupDeviceSelectionEventArgs(AStorePopupIs.DeviceSelection, DeviceConnectProcessFromPopup, popDevList, popDevInfoList));
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] An exception is occured while show device selection popup.");
                AStoreLogger.Error(ex.StackTrace + "\r\n" + ex.Message);
            }
        }

        /// <summary>
        /// Remove sideloading path. (SideloadingPath indicate app folder in device)
        /// The folder is removed from the volume used for sideloading.
        /// </summary>
        private void RemoveSideloadingFolder()
        {
            // The profile path uses forward slashes, and the helper gets it with backslashes. The
            // connection follows the same volume order as the transfer.
            string sideloadingPath = GetSideloadingPath().Replace('/', '\\');
            TargetVolume installSetting = this._badaInstallationSetting;

            if (installSetting == TargetVolume.EXTERNAL)
            {
                // Remove sideloading folder : ex) D:\Applications\Store001
                DeviceDownloadHelper.RemoveFolder(this._badaConnForMTPExternal, sideloadingPath);
            }
            else if (this._badaSideloadingTarget == TargetVolume.INTERNAL)
            {
                // Remove sideloading folder : ex) E:\Applications\Store001
                DeviceDownloadHelper.RemoveFolder(this._badaConnForMTPInternal, sideloadingPath);
            }
            else
            {
                // Remove sideloading folder : ex) F:\Applications\Store001
                DeviceDownloadHelper.RemoveFolder(this._badaConnForMTPOsp, sideloadingPath);
            }
        }

        /// <summary>
        /// Remove AStore device instance.
        /// When cancel or complete install process or cause exception.
        /// </summary>
        private void RemoveAStoreDeviceInstance()
        {
            // Releases the handles first, then the binding, the current job and all queued jobs.
            try
            {
                this.RemoveAStoreDeviceInstance(this._currentDevInstance);
                this._currentDevInstance = null;
                this._currentJob = null;
                this._installJobQueue.Clear();
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] Exception is occured while remove A-Store device instance.");
                AStoreLogger.Error(ex.StackTrace + "\r\n" + ex.Message);
            }
        }

        /// <summary>
        /// Remove AStore device instance
        /// </summary>
        /// <param name="device">Device need to device instance remove</param>
        private void RemoveAStoreDeviceInstance(IDevice device)
        {
            // Handles are de-initialised and their close subscriptions removed: for Windows_Mobile
            // from every connection of the bound device, for Bada from the handle's own
            // connection. The internal and external MTP connections are cleared so the next device
            // sets them afresh.
            try
            {
                if (this._wmDevice != null)
                {
                    this._wmDevice.DeInit();

                    foreach (IDeviceConnection conn in this._currentDevInstance.DeviceConnectionList)
                    {
                        conn.OpenStateEvent -= new EventHandler<DeviceConnectionEventArgs>(this.DeviceManagerOpenStateEvent);
                    }

                    this._wmDevice = null;

                    AStoreLogger.Information("[AStoreDeviceEngine] Remove WM/Symbain device instance.");
                }

                if (this._badaDeviceForModem != null)
                {
                    ((IAStore)this._badaDeviceForModem).DeInit();
                    this._badaDeviceForModem.GetConnection().OpenStateEvent -= new EventHandler<DeviceConnectionEventArgs>(this.DeviceManagerOpenStateEvent);

                    this._badaDeviceForModem = null;

                    AStoreLogger.Information("[AStoreDeviceEngine] Remove Bada device instance.");
                }
                
                this._badaConnForMTPInternal = null;
                this._badaConnForMTPExternal = null;
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] Exception is occured while remove current A-Store device instance.");
                AStoreLogger.Error(ex.StackTrace + "\r\n" + ex.Message);
            }
        }

        /// <summary>
        /// Walks Root/deviceGroupList/deviceGroup/deviceList/device and compares each deviceId with
        /// the adjusted name using exact string equality. The first match records its group and
        /// returns true; a missing element throws inside and returns false after logging the whole
        /// XML.
        /// </summary>
        private bool CheckSupportedDevice(string deviceID)
        {
            string adjusedDeviceID = AStoreDeviceUtil.AdjustDeviceName(deviceID);

            try
            {
                // Clearing first keeps the dictionary at one entry, so the Add below never meets a
                // duplicate key.
                this._storeSupportedDeviceDic.Clear();

                foreach (XElement devGrp in this._storeSupportedDeviceGrpsXML.Root.Element("deviceGroupList").Elements("deviceGroup"))
                {
                    foreach (XElement devInfo in devGrp.Element("deviceList").Elements("device"))
                    {
                        if (devInfo.Element("deviceId").Value.Equals(adjusedDeviceID))
                        {
                            // Found device information
                            AStoreLogger.Information("[AStoreDeviceEngine] Connected device is supported by current store.");
                            this._storeSupportedDeviceDic.Add(adjusedDeviceID, devGrp.Element("deviceGroupId").Value);
                            return true;
                        }
                    }
                }

                // Not found device information
                AStoreLogger.Information("[AStoreDeviceEngine] Connected device is not supported by current store");
                return false;
            }
            catch
            {
                AStoreLogger.Error (string.Format("[AStoreDeviceEngine] Parsing error : {0}", this._storeSupportedDeviceGrpsXML.ToString()));
                return false;
            }
        }
        #endregion
    }
}
