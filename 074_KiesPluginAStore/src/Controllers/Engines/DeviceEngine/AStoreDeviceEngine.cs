/*
 * Tracks the one supported phone the host's device center reports as attached, and drives
 * installing a store package onto it. ConnectDevice and the connect and disconnect handlers check
 * connected devices against the store's device groups. They build a per-platform service (IAStore
 * for Windows Mobile, IAStoreEx plus MTP connections for Bada and SLP) and an AStoreDeviceInfo,
 * and report each change through the device-changed event. DoInstall queues a job in
 * AStoreInstallJobManager and checks device memory. Windows Mobile then gets a popup request and a
 * background worker that polls install progress; Bada and SLP run an optional DRM license
 * exchange, an MTP file transfer, then a device-side install. The current device fields, the job
 * manager's current job and the per-device version and volume settings are shared state that every
 * stage reads and resets.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Threading;
using Microsoft.Win32;
using Kies.Interface.Device;
using Kies.Interface.DeviceDataService;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Utils;

namespace Kies.Plugin.AStore.Controllers.Engines.DeviceEngine
{
    /// <summary>
    /// Holds at most one connected device at a time: _currentDevInstance being non-null is the test
    /// every install path and both device handlers use. The constructor subscribes to the device
    /// center and Dispose unsubscribes, so Dispose must be called to stop receiving events.
    /// ConnectDevice has to be called once before device-connected events are acted on, because the
    /// handler ignores them until _isConnectDeviceCalled is set.
    /// </summary>
    public sealed class AStoreDeviceEngine
    {
        #region Fields
        /// <summary>
        /// Backing delegates for the four public events below. The custom add and remove accessors
        /// combine handlers into these fields, and the engine raises an event by invoking the field
        /// directly, so a handler list of several subscribers is called in the order they were
        /// added.
        /// </summary>
        private AStoreDeviceChangedEventHandler astoreDeviceChangedEvent;
        private AStoreSideloadingEventHandler astoreSideloadingEvent;
        private AStoreInstallEventHandler astoreInstallEvent;
        private AStorePopupEventHandler requestPopupEvent;

            /// <summary>
            /// Host given to the constructor; its DeviceCenter supplies connected-device lists,
            /// device helpers and the connect and disconnect notifications.
            /// </summary>
            private IPluginHost _pluginHost;
        private IDeviceCenter _deviceCenter;
        /// <summary>
        /// Helper of the connected device; all MTP transfers, deletes and memory-size reads for
        /// Bada and SLP go through it, so it must be set before any of those run.
        /// </summary>
        private IDeviceHelper _curDeviceHelper;
        /// <summary>
        /// Service for Windows Mobile devices; non-null only while such a device is held, and
        /// GetDevicePlatform() uses its presence to decide which connection to inspect.
        /// </summary>
        private IAStore _wmDevice;
        /// <summary>
        /// Service used for both Bada and SLP devices: installation setting, app counts and sizes,
        /// identity values, the DRM rights request and the final Install call.
        /// </summary>
        private IAStoreEx _badaDeviceForModem;
        /// <summary>
        /// MTP connections found by volume in CreateAStoreDeviceInstance_Bada; only the internal
        /// one is required, so the OSP and external ones may stay null for a connected device and
        /// are used only when the volume choice points at them.
        /// </summary>
        private IDeviceConnectionInfo _badaConnForMTPOsp;
        private IDeviceConnectionInfo _badaConnForMTPInternal;
        private IDeviceConnectionInfo _badaConnForMTPExternal;
        /// <summary>
        /// Set once a device passes DeviceConnectProcess and cleared by RemoveAStoreDeviceInstance;
        /// every install entry point and both handlers check it first.
        /// </summary>
        private IDeviceInfo _currentDevInstance;
        /// <summary>
        /// Information about the held device, kept equal to AStoreDeviceEngineUtil.DeviceInfo; its
        /// Platform field steers the DRM and sideloading branches, and its IMEI, phone number and
        /// network codes feed the DRM purchase request.
        /// </summary>
        private AStoreDeviceInfo _currentDeviceInfo;
        /// <summary>
        /// Store device groups passed to ConnectDevice; IsSupportedDevice searches every group's
        /// DeviceList, so this must be set before any support check.
        /// </summary>
        private List<AStoreDeviceGroup> _deviceGroupList;
        private BackgroundWorker _bwInstallWM;
        /// <summary>
        /// Single queue of install jobs shared by every install path; DoInstall pushes, the start
        /// of each platform path pops, and terminal callbacks clear the current job.
        /// </summary>
        private AStoreInstallJobManager _jobManager;
        /// <summary>
        /// Set by SideloadingCancel or Dispose while a transfer is running; CallbackSideloading
        /// returns false on the next progress report when it is set, and the cancel and disconnect
        /// branches reset it.
        /// </summary>
        private bool _isSideloadingCancel;
        /// <summary>
        /// Stays false until ConnectDevice runs once; DeviceCenter_OnDeviceConnected drops
        /// real-device events while it is false, so devices attached before the store asks for them
        /// are not announced early.
        /// </summary>
        private bool _isConnectDeviceCalled;
        /// <summary>
        /// Device-wide install location read from the Bada device, versus the volume actually
        /// chosen for the transfer by the memory check. GetSideloadingPath,
        /// RemoveSideloadingFolder, StartSideloading_Bada and DoInstall_Bada all consult both:
        /// External setting wins, otherwise the target picks Internal or OSP.
        /// </summary>
        private TargetVolume _badaInstallationSetting = TargetVolume.Internal;
        private TargetVolume _badaSideloadingTarget = TargetVolume.Internal;
        /// <summary>
        /// Platform version strings normalised in GetAStoreDeviceInfo; the Bada value selects the
        /// memory-check formula, the icon and UUID handling in DoInstall_Bada, and the theme-app
        /// branch.
        /// </summary>
        private string _badaOpenApiVer = string.Empty;
        private string _slpPlatformVer = string.Empty;
        /// <summary>
        /// Last progress value sent during a Bada or SLP transfer; starting at -1 lets a first
        /// report of 0 pass the strictly-greater test in CallbackSideloading.
        /// </summary>
        private int _prevProgress = -1;
        /// <summary>
        /// Maps an adjusted device ID to its device group ID. IsSupportedDevice clears it on every
        /// call and adds only a match, so it holds at most the one device checked last, which
        /// GetAStoreDeviceInfo then reads for DeviceGroup.
        /// </summary>
        private Dictionary<string, string> _storeSupportedDeviceDic = new Dictionary<string, string>();
        #endregion Fields

        #region Constructor
        /// <summary>
        /// Takes the device center from the host and subscribes both handlers straight away, so
        /// connect and disconnect notifications can arrive before ConnectDevice is called; the
        /// connect handler guards against that with _isConnectDeviceCalled.
        /// </summary>
        public AStoreDeviceEngine(IPluginHost pluginHost)
        {
            this._pluginHost = pluginHost;
            this._deviceCenter = pluginHost.DeviceCenter;

            this._deviceCenter.OnDeviceConnected += new DeviceEventHandler(DeviceCenter_OnDeviceConnected);
            this._deviceCenter.OnDeviceDisconnected += new DeviceEventHandler(DeviceCenter_OnDeviceDisconnected);

            this._jobManager = new AStoreInstallJobManager();

            AStoreLogger.Information("[AStoreDeviceEngine] AStoreDeviceEngine is created.");
        }

        /// <summary>
        /// The finaliser only writes a log line; device services and the job manager are released
        /// by Dispose through RemoveAStoreDeviceInstance, not here.
        /// </summary>
        ~AStoreDeviceEngine()
        {
            AStoreLogger.Information("[AStoreDeviceEngine] AStoreDeviceEngine is destroyed.");
        }
        #endregion Constructor

        #region AStoreDeviceEngine Event

        /// <summary>
        /// Raised with DummyConnected, DummyDisconnected, Connected, NotSupported,
        /// InvalidConnection, AirPlaneMode and Disconnected states as the held device changes.
        /// </summary>
        public event AStoreDeviceChangedEventHandler AstoreDeviceChangedHandler
        {
            add { astoreDeviceChangedEvent = (AStoreDeviceChangedEventHandler)Delegate.Combine(astoreDeviceChangedEvent, value); }
            remove { astoreDeviceChangedEvent = (AStoreDeviceChangedEventHandler)Delegate.Remove(astoreDeviceChangedEvent, value); }
        }

        /// <summary>
        /// Raised through SendSideloadingEvent with a progress value, a status and an error for
        /// every transfer stage and for memory-check failures.
        /// </summary>
        public event AStoreSideloadingEventHandler AStoreSideloadingHandler
        {
            add { astoreSideloadingEvent = (AStoreSideloadingEventHandler)Delegate.Combine(astoreSideloadingEvent, value); }
            remove { astoreSideloadingEvent = (AStoreSideloadingEventHandler)Delegate.Remove(astoreSideloadingEvent, value); }
        }

        /// <summary>
        /// Raised through SendInstallEvent when a device-side install starts, succeeds or fails,
        /// and when a disconnect cuts an install short.
        /// </summary>
        public event AStoreInstallEventHandler AStoreInstallHandler
        {
            add { astoreInstallEvent = (AStoreInstallEventHandler)Delegate.Combine(astoreInstallEvent, value); }
            remove { astoreInstallEvent = (AStoreInstallEventHandler)Delegate.Remove(astoreInstallEvent, value); }
        }

        /// <summary>
        /// Raised to ask the UI for the kill-process, Windows Mobile progress and device-selection
        /// popups; the popup arguments carry the engine method the UI should call back.
        /// </summary>
        public event AStorePopupEventHandler RequestPopup
        {
            add { requestPopupEvent = (AStorePopupEventHandler)Delegate.Combine(requestPopupEvent, value); }
            remove { requestPopupEvent = (AStorePopupEventHandler)Delegate.Remove(requestPopupEvent, value); }
        }
        #endregion AStoreDeviceEngine Event

        #region AStoreDeviceEngine Methods

        /// <summary>
        /// Triggers being connected device list dectection of native Quavilor Apps and event raising.
        /// </summary>
        /// <param name="deviceGroupList">the list of AStoreDeviceGroup objects that contains supported device information</param>
        public void ConnectDevice(List<AStoreDeviceGroup> deviceGroupList)
        {
            // Any exception is only logged; execution still reaches the final flag assignment, so
            // a failed attempt still lets later connect events through.
            try
            {
                // Remove device instance
                RemoveAStoreDeviceInstance();
                // Stored before GetSupportedDeviceList because IsSupportedDevice iterates this
                // list for every connected device.
                _deviceGroupList = deviceGroupList;

                IList<IDeviceInfo> connectedList = this._deviceCenter.GetConnectedDeviceList();
                // Zero connected devices ends the call after setting the flag, with only the
                // dummy-disconnected event raised.
                int connectedDeviceCount = connectedList.Count;

                //Notifiy dummy device disconnected event to UI layer
                astoreDeviceChangedEvent(this, new AStoreDeviceEventArgs(AStoreDeviceIs.DummyDisconnected, null));

                // Check device list is 0.
                if (connectedDeviceCount == 0)
                {
                    // With nothing attached the next real connect event is now accepted, because
                    // the flag is set before returning.
                    AStoreLogger.Information("[AStoreDeviceEngine] No device is connected.");
                    _isConnectDeviceCalled = true;
                    return;
                }

                // Get valid device list that support Quavilor Apps.
                IDeviceInfo selectedDevice = null;
                // Filters the connected list through IsSupportedDevice; the selection is rebuilt
                // on each ConnectDevice call rather than cached.
                List<IDeviceInfo> storeSupportedDeviceList = GetSupportedDeviceList();

                // Check supported device count
                if (storeSupportedDeviceList == null || storeSupportedDeviceList.Count == 0)
                {
                    // Counts devices with no model name. If every connected device lacks one,
                    // nothing is reported; a mix still raises NotSupported below.
                    int badDeviceCnt = 0;
                    foreach (IDeviceInfo device in connectedList)
                    {
                        if (string.IsNullOrEmpty(device.ModelName))
                            badDeviceCnt++;
                    }
                    
                    // Check the list has invalid device or not.
                    if (badDeviceCnt == connectedDeviceCount)
                    {
                        AStoreLogger.Warning("[AStoreDeviceEngine] Connected device(s) is not valid devices.");
                        _isConnectDeviceCalled = true;
                        return;
                    }
                    
                    // Builds the information for a NotSupported report. With one device it carries
                    // its platform and model name; with several it carries only a platform and no
                    // DeviceID.
                    AStoreDeviceInfo info = new AStoreDeviceInfo();
                    // Example: one Android device gives Platform Android and DeviceID equal to its
                    // model name; any other platform text gives Unknown.
                    if (connectedDeviceCount == 1)
                    {
                        IDeviceInfo device = connectedList[0];

                        // Related CS-1899
                        if (device.Platform.ToLower() == "android")
                        {
                            info.Platform = AStorePlatformType.Android;
                        }
                        else
                        {
                            info.Platform = AStorePlatformType.Unknown;
                        }

                        info.DeviceID = device.ModelName;

                        astoreDeviceChangedEvent(this, new AStoreDeviceEventArgs(AStoreDeviceIs.NotSupported, info));
                    }
                    else
                    {
                        // Example: two devices, both Android, give Android; one Android and one
                        // other give Unknown, since the count must equal connectedDeviceCount.
                        int androidCnt = 0;

                        foreach (IDeviceInfo device in connectedList)
                        {
                            // Related CS-1899
                            if (device.Platform.ToLower() == "android")
                                androidCnt++;
                        }

                        if (androidCnt == connectedDeviceCount)
                        {
                            info.Platform = AStorePlatformType.Android;
                        }
                        else
                        {
                            info.Platform = AStorePlatformType.Unknown;
                        }

                        astoreDeviceChangedEvent(this, new AStoreDeviceEventArgs(AStoreDeviceIs.NotSupported, info));
                    }
                }
                else
                {
                    // Set before the handler is called directly below, because
                    // DeviceCenter_OnDeviceConnected returns without doing anything while the flag
                    // is false.
                    _isConnectDeviceCalled = true;

                    // Check the count of supported device and start connection process
                    if (storeSupportedDeviceList.Count == 1)
                    {
                        // Exactly one supported device is connected at once through the normal
                        // handler, with a helper fetched for it from the device center.
                        selectedDevice = storeSupportedDeviceList[0];

                        AStoreLogger.Information(String.Format("[AStoreDeviceEngine] {0} device is supported by current store.", GetDeviceId(selectedDevice)));

                        DeviceCenter_OnDeviceConnected(_deviceCenter.GetDeviceHelper(selectedDevice));
                    }
                    else if (storeSupportedDeviceList.Count > 1)
                    {
                        AStoreLogger.Information("[AStoreDeviceEngine] Multiple devices that supported by current store is connected.");
                        // Several supported devices: the user chooses through a popup, whose
                        // callback DeviceConnectProcessFromPopup runs the same connect handler for
                        // the chosen one.
                        RaiseDeviceSelectionPopup();
                    }
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] An exception has occurred while do device connect process!", e);
            }
            // Also covers the not-supported branch and the exception path, neither of which set
            // the flag themselves.
            _isConnectDeviceCalled = true;
        }

        /// <summary>
        /// Triggers sideloading and install process to device.
        /// </summary>
        /// <param name="appPath">the path of application file (.spk, .jar, .cab, .sis, sisx)</param>
        /// <param name="productName">the productName of installing application</param>
        /// <param name="applType">the type of application (NativeApp, JavaApp, AgentApp, Theme, NativeWidget)</param>
        /// <summary>
        /// As the six-argument form; packageHash is the raw package's hash the core computed for
        /// the install, logged with it.
        /// </summary>
        public void DoInstall(string appPath, string productName, AStoreApplType applType, string realAppSize, string appId, string appVer, string packageHash)
        {
            // Only adds the hash to the log; all checks and the install itself run in the
            // six-argument overload.
            AStoreLogger.Information(String.Format("[AStoreDeviceEngine] Install of {0} requested, package hash : {1}", productName, packageHash));
            DoInstall(appPath, productName, applType, realAppSize, appId, appVer);
        }

        public void DoInstall(string appPath, string productName, AStoreApplType applType, string realAppSize, string appId, string appVer)
        {
            try
            {
                // Without a held device and its information the request fails at once with
                // DeviceNotConnected; no job is pushed, so nothing needs popping.
                if (_currentDevInstance == null || _currentDeviceInfo == null)
                {
                    SendInstallEvent(AStoreInstallStatus.InstallFail, AStoreInstallError.DeviceNotConnected);
                    return;
                }
                // Worked out from the live service and connection on each call rather than from
                // _currentDeviceInfo.Platform.
                AStorePlatformType platformType = GetDevicePlatform();

                // Fill the install job to queue.
                _jobManager.Push(appPath, string.Empty, applType, appId, appVer);

                // Local copy of the popup delegate so the null test and the call below use the
                // same value.
                AStorePopupEventHandler requestPopupEventHandler = requestPopupEvent;
                AStoreInstallError error = AStoreInstallError.None;

                switch (platformType)
                {
                    case AStorePlatformType.Windows_Mobile:
                    case AStorePlatformType.Symbian:
                        // If a previous wceload process is still running, the user is asked
                        // whether to kill it; KillAliveProcess is passed as the answer callback,
                        // and the pushed job stays queued for DoInstallFromPopup_WM.
                        if (_wmDevice.IsWceloadProcessAlive())
                        {
                            // Check the previous wceload process is running or not.
                            if (requestPopupEventHandler != null)
                                requestPopupEventHandler(this, new AStorePopupKillProcessEventArgs(AStorePopupIs.ProcessAlive, KillAliveProcess, productName));
                        }
                        else
                        {
                            // Checks that the package file exists and fits the device's free
                            // memory. Any error pops the job just pushed, through isPop true,
                            // before the sideloading failure is reported.
                            error = CheckAvailableMemory_WM(appPath);
                            if (error == AStoreInstallError.None)
                            {
                                // Show install progress popup.
                                if (requestPopupEventHandler != null)
                                    requestPopupEventHandler(this, new AStoreWMProgressPopupEventArgs(AStorePopupIs.InstallWM, productName));
                            }
                            else
                            {
                                SendSideloadingEvent(0, AStoreInstallStatus.SideloadingFail, error, true);
                            }
                        }
                        break;

                    // fix to CS-3619 {
                    case AStorePlatformType.Bada:
                        try
                        {
                            // Re-reads the device's install location before the memory check,
                            // because CheckAvailableMemory_Bada, GetSideloadingPath and the
                            // transfer all branch on it. A failed read pops the job and reports
                            // DeviceNotConnected.
                            _badaInstallationSetting = _badaDeviceForModem.GetInstallationSetting();

                            AStoreLogger.Information(String.Format("[AStoreDeviceEngine] Current installation setting of connected device is {0}.", _badaInstallationSetting.ToString()));
                        }
                        catch (Exception e)
                        {
                            AStoreLogger.Error("[AStoreDeviceEngine] An exception has occurred while check installation setting from device!", e);
                            SendSideloadingEvent(0, AStoreInstallStatus.SideloadingFail, AStoreInstallError.DeviceNotConnected, true);
                            return;
                        }

                        // Also sets _badaSideloadingTarget as a side effect, choosing Internal or
                        // OSP, which the later path and transfer steps rely on.
                        error = CheckAvailableMemory_Bada(appPath, realAppSize, applType, appId);

                        if (error == AStoreInstallError.None)
                        {
                            #region Check max count of installation
                            // Example: a device profile reporting a limit of 100 with 99 apps
                            // installed lets the install proceed; 100 installed gives
                            // ExceedMaxAppCount. If the limit cannot be read,
                            // GetMaxInstallationCount returns 0, so these three types are refused.
                            int maxInstalledAppCount = GetMaxInstallationCount(applType);
                            int currInstalledAppCount = 0;

                            switch (applType)
                            {
                                case AStoreApplType.Native_App:
                                case AStoreApplType.Java_App:
                                case AStoreApplType.Theme_App:
                                    {
                                        try
                                        {
                                            // Any exception here also pops the job, through isPop
                                            // true, before the failure is reported.
                                            currInstalledAppCount = _badaDeviceForModem.AppListCount(); // case CS-3989, the connection of device can be invalid, so the call is guarded.
                                        }
                                        catch (Exception e)
                                        {
                                            AStoreLogger.Error("[AStoreDeviceEngine] An exception has occurred while get appl. count from device! The connection of device is invalid!", e);
                                            SendSideloadingEvent(0, AStoreInstallStatus.SideloadingFail, AStoreInstallError.DeviceNotConnected, true);
                                            return;
                                        }

                                        // Check current installed application count
                                        if (currInstalledAppCount < maxInstalledAppCount)
                                        {
                                            // Start Sideloading process
                                            DoSideloading_Bada();
                                        }
                                        else
                                        {
                                            AStoreLogger.Error(String.Format("[AStoreDeviceEngine] Cannot install {0}! Installed count : {1}, max count : {2}", productName, currInstalledAppCount, maxInstalledAppCount));
                                            SendSideloadingEvent(0, AStoreInstallStatus.SideloadingFail, AStoreInstallError.ExceedMaxAppCount, true);
                                        }
                                        break;
                                    }
                                // Agent apps, native widgets and any other type skip the
                                // installed-count check and go straight to sideloading.
                                default:
                                    {
                                        // Start Sideloading process
                                        DoSideloading_Bada();

                                        break;
                                    }
                            }
                            #endregion Check max count of installation
                        }
                        else
                        {
                            SendSideloadingEvent(0, AStoreInstallStatus.SideloadingFail, error, true);
                        }
                        break;
                    // } fix to CS-3619

                    case AStorePlatformType.SLP:
                        {
                            // SLP has no count check; only the memory check gates
                            // DoSideloading_SLP.
                            error = CheckAvailableMemory_SLP(appPath, realAppSize, applType, appId);
                            if (error == AStoreInstallError.None)
                            {
                                DoSideloading_SLP();
                            }
                            else
                            {
                                SendSideloadingEvent(0, AStoreInstallStatus.SideloadingFail, error, true);
                            }
                        }
                        break;

                    // Unknown and Android platforms, and any other unhandled value, fail with Fail
                    // and pop the queued job.
                    default:
                        SendSideloadingEvent(0, AStoreInstallStatus.SideloadingFail, AStoreInstallError.Fail, true);
                        break;
                }
            }
            catch (Exception e)
            {
                // An exception anywhere above, including a non-numeric realAppSize thrown from a
                // memory check, also pops the job with a generic Fail.
                AStoreLogger.Error("[AStoreDeviceEngine] An exception has occurred while start install process!", e);
                SendSideloadingEvent(0, AStoreInstallStatus.SideloadingFail, AStoreInstallError.Fail, true);
            }
        }

        /// <summary>
        /// Clear current install job from queue and clear temporary folder.
        /// </summary>
        public bool RemoveCurrentJob()
        {
            // Always returns true; only the current job is cleared, and the queue behind it is
            // left to the job manager.
            _jobManager.ClearCurrentJob();
            return true;
        }

        /// <summary>
        /// Sideloading process cancel.
        /// </summary>
        public void SideloadingCancel()
        {
            // Only flags a cancel; nothing stops at once. The flag is honoured on the next
            // Progress callback, and only while a Bada or SLP service exists and the current job
            // is Sideloading.
            if (_badaDeviceForModem != null && _jobManager.GetCurrentJobStatus() == AStoreInstallStatus.Sideloading)
            {
                _isSideloadingCancel = true;
            }
        }

        #endregion AStoreDeviceEngine Methods

        #region Device event handler

        /// <summary>
        /// Gets qualified device ID from HKCU/Software/Quavilor/Kies2.0/Setting and adjust device ID
        /// </summary>
        /// <param name="device">the device instance that gives the model name</param>
        /// <returns>the adjusted device ID according to store format</returns>
        private string GetDeviceId(IDeviceInfo device)
        {
            // The model name is first adjusted to the store's ID format, and all support checks
            // and group lookups use this result.
            string deviceId = AStoreDeviceUtil.AdjustDeviceName(device.ModelName);

            // Registry.GetValue returns null when the key is missing, and the as cast keeps it
            // null; only a non-empty value replaces the adjusted model name.
            string fakeDeviceId = Registry.GetValue("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies2.0\\Setting", "fakeDeviceId", string.Empty) as string;

            if (!string.IsNullOrEmpty(fakeDeviceId))
            {
                deviceId = fakeDeviceId;
            }

            return deviceId;
        }

        /// <summary>
        /// Checks the device is supported by current store or not.
        /// </summary>
        /// <param name="deviceID">the device ID that need to check is supported or not.</param>
        /// <returns>TRUE If the device is supported by current store, FALSE Otherwise.</returns>
        private bool IsSupportedDevice(string deviceID)
        {
            // The ID is adjusted again here. Callers pass GetDeviceId output, so the key stored
            // below matches the key GetAStoreDeviceInfo builds the same way.
            deviceID = AStoreDeviceUtil.AdjustDeviceName(deviceID);

            try
            {
                // Cleared on every call, so after a loop over several devices the dictionary
                // reflects only the last one checked, and is empty if that one was unsupported.
                _storeSupportedDeviceDic.Clear();

                foreach (AStoreDeviceGroup devGroup in _deviceGroupList)
                {
                    foreach (AStoreDevice dev in devGroup.DeviceList)
                    {
                        if (deviceID == dev.DeviceId)
                        {
                            AStoreLogger.Information(String.Format("[AStoreDeviceEngine] {0} device is supported by current store.", deviceID));
                            
                            // Add cannot hit a duplicate key because the dictionary was just
                            // cleared; the method returns at the first match, so later groups are
                            // not searched.
                            _storeSupportedDeviceDic.Add(deviceID, dev.DeviceGroupId);

                            return true;
                        }
                    }

                }

                AStoreLogger.Information(String.Format("[AStoreDeviceEngine] {0} device is not supported by current store.", deviceID));
                return false;
            }
            catch (Exception ex)
            {
                // Any exception, for example from a group list that was never set, is treated as
                // unsupported.
                AStoreLogger.Error("[AStoreDeviceEngine] An exception has occurred while check store support device!", ex);
                return false;
            }
        }

        /// <summary>
        /// Kies device connected event handler for Quavilor Apps.
        /// </summary>
        /// <param name="deviceHelper">the device helper instance that gives some device information</param>
        private void DeviceCenter_OnDeviceConnected(IDeviceHelper deviceHelper)
        {
            // Runs for device-center notifications and for the direct calls from ConnectDevice and
            // DeviceConnectProcessFromPopup, so every path passes the same dummy, flag and
            // single-device guards.
            IDeviceInfo device = deviceHelper.Device;

            // Verify dummy device
            if (device.IsDummyDevice == true)
            {
                // Notifiy dummy device connected event to UI layer
                if (astoreDeviceChangedEvent != null)
                    astoreDeviceChangedEvent(this, new AStoreDeviceEventArgs(AStoreDeviceIs.DummyConnected, null));

                return;
            }

            // Check ConnectDevice() method is called or not.
            if (!_isConnectDeviceCalled)
            {
                // Normal case (such as, sorted by connect time)
                // When music/video site calls ConnectDevice() just after one device is conencted and it goes sorting deivce, AStore can raise DeviceConnected event to music/video site.
                // For this case, return and just wait call ConnectDevice() not raising DeviceConnected event here.
                AStoreLogger.Error(string.Format("[AStoreDeviceEngine] Cannot connect {0} device because ConnectDevice() is not called yet!", device.ModelName));
                return;
            }

            // A second device connecting while one is held is ignored; only after a disconnect or
            // a new ConnectDevice clears the instance can another be taken.
            if (_currentDevInstance == null)
            {
                try
                {
                    AStoreLogger.Information(String.Format("[AStoreDeviceEngine] {0} device connect event is received!", GetDeviceId(device)));

                    // Checks support, which also refreshes the group dictionary, and creates the
                    // platform service. The services must exist before GetAStoreDeviceInfo, which
                    // queries them.
                    if (DeviceConnectProcess(device))
                    {
                        // Stored before the information is read so that RemoveAStoreDeviceInstance
                        // can clear them if reading the information fails.
                        _currentDevInstance = device;
                        _curDeviceHelper = deviceHelper;

                        AStoreDeviceInfo currDeviceInfo = GetAStoreDeviceInfo(device);

                        // The information comes back null when a service call threw; the instance
                        // is torn down and InvalidConnection is raised with null information.
                        if (currDeviceInfo == null)
                        {
                            AStoreLogger.Error("[AStoreDeviceEngine] Failed to get device info. Check IAppSideLoading exception!");
                            RemoveAStoreDeviceInstance();

                            if (astoreDeviceChangedEvent != null)
                                astoreDeviceChangedEvent(this, new AStoreDeviceEventArgs(AStoreDeviceIs.InvalidConnection, currDeviceInfo));

                            return;
                        }

                        // Kept in step with AStoreDeviceEngineUtil.DeviceInfo;
                        // RemoveAStoreDeviceInstance clears both together.
                        AStoreDeviceEngineUtil.DeviceInfo = _currentDeviceInfo = currDeviceInfo;

                        // Reads the IMEI of the information just stored in
                        // AStoreDeviceEngineUtil.DeviceInfo, which is why that assignment has to
                        // come first.
                        string checkDevice = AStoreDeviceEngineUtil.GetConnectedDeviceIMEI(true);

                        // A Windows Mobile device whose IMEI equals the fifteen-zero string is
                        // reported as AirPlaneMode instead of Connected, through a posted
                        // dispatcher call rather than at once.
                        if (currDeviceInfo.Platform == AStorePlatformType.Windows_Mobile &&
                            checkDevice.Equals("000000000000000"))
                        {
                            AStoreLogger.Warning("[AStoreDeviceEngine] Connected WM6 device mode is AIRPLAIN MODE!");

                            // Post the AirPlainMode event because of a GUI problem
                            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(delegate
                            {
                                if (astoreDeviceChangedEvent != null)
                                    astoreDeviceChangedEvent(this, new AStoreDeviceEventArgs(AStoreDeviceIs.AirPlaneMode, currDeviceInfo));
                            }));
                        }
                        else
                        {
                            if (astoreDeviceChangedEvent != null)
                            {
                                AStoreLogger.Information(String.Format("[AStoreDeviceEngine] {0} device is connected successfully.", currDeviceInfo.DeviceID));

                                AStoreDeviceEventArgs msnChk = new AStoreDeviceEventArgs(AStoreDeviceIs.Connected, currDeviceInfo);

                                // The Connected event is raised with a null sender, unlike the
                                // other device events, which pass this.
                                astoreDeviceChangedEvent(null, msnChk);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    AStoreLogger.Error("[AStoreDeviceEngine] An exception has occurred while process device connect event!", e);
                }
            }
        }

        /// <summary>
        /// Kies device disconnected event handler for Quavilor Apps.
        /// </summary>
        /// <param name="deviceHelper">the device helper that identifies current connection</param>
        private void DeviceCenter_OnDeviceDisconnected(IDeviceHelper deviceHelper)
        {
            // Dummy devices only raise DummyDisconnected and never touch the held instance.
            IDeviceInfo device = deviceHelper.Device;

            // Verify dummy device
            if (device.IsDummyDevice == true)
            {
                //Notifiy Dummy device disconnected event to UI layer
                if (astoreDeviceChangedEvent != null)
                    astoreDeviceChangedEvent(this, new AStoreDeviceEventArgs(AStoreDeviceIs.DummyDisconnected, null));

                return;
            }

            AStoreLogger.Information(String.Format("[AStoreDeviceEngine] {0} device is disconnected successfully!", GetDeviceId(device)));

            // Disconnects of other devices, or with nothing held, change nothing; the GUID
            // comparison ties the event to the held device.
            if (_currentDevInstance == null)
                return;

            if (_currentDevInstance.DeviceGUID != deviceHelper.Device.DeviceGUID)
                return;

            try
            {
                // A job in flight is ended here so its callbacks find no current job afterwards;
                // CallbackSideloading returns false when the current job is gone.
                if (_jobManager.GetCurrentJob() != null)
                {
                    // Related to CS-3853
                    AStoreLogger.Information("[AStoreDeviceEngine] Install process is being progressed. Cancel current install progress.");

                    AStoreInstallStatus jobStatus = _jobManager.GetCurrentJobStatus();

                    // Windows Mobile reports only when the job is already in a failed state.
                    // Example: status SideloadingFail sends a sideloading event at 100 with
                    // Disconnect; InstallFail sends an install event; other states send nothing.
                    if (AStoreDeviceEngineUtil.IsWindowsMobileDevice())
                    {
                        if (jobStatus == AStoreInstallStatus.SideloadingFail)
                        {
                            SendSideloadingEvent(100, AStoreInstallStatus.SideloadingFail, AStoreInstallError.Disconnect, false);
                        }
                        else if (jobStatus == AStoreInstallStatus.InstallFail)
                        {
                            SendInstallEvent(AStoreInstallStatus.InstallFail, AStoreInstallError.Disconnect);
                        }
                    }
                    else
                    {                        
                        // Make the install progress fail event because it sends the success event if it receives the success message from a device
                        // This status will be checked at installComplete function
                        if (jobStatus != AStoreInstallStatus.InstallFail && jobStatus != AStoreInstallStatus.InstallSuccess)
                        {
                            // Other platforms report InstallFail with Disconnect for any status
                            // that is not already final, so a transfer or install cut short is
                            // still reported once.
                            SendInstallEvent(AStoreInstallStatus.InstallFail, AStoreInstallError.Disconnect);
                        }
                    }

                    _jobManager.ClearCurrentJob();
                }

                // Tears down services and clears device fields before the Disconnected event, so
                // handlers of that event already see no connected device.
                RemoveAStoreDeviceInstance();

                // Built fresh from the departing device, with only ID and display name, because
                // the held information was just cleared.
                AStoreDeviceInfo currDeviceInfo = new AStoreDeviceInfo();

                currDeviceInfo.DeviceID = GetDeviceId(deviceHelper.Device);
                currDeviceInfo.DeviceName = deviceHelper.Device.DisplayName;

                AStoreLogger.Information(String.Format("[AStoreDeviceEngine] {0} device is disconnected successfully.", currDeviceInfo.DeviceID));
                if (astoreDeviceChangedEvent != null)
                    astoreDeviceChangedEvent(this, new AStoreDeviceEventArgs(AStoreDeviceIs.Disconnected, currDeviceInfo));
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] An exception has occurred while close device connection!", e);
            }
        }
        #endregion Device event handler

        #region Create device instance section

        /// <summary>
        /// Creates AStoreDeviceInfo instance and IDeviceHelper instance for each platform. (Windows Mobile, Bada, SLP)
        /// </summary>
        /// <param name="device">the target device instance for creation</param>
        /// <returns>TRUE If the instance is created successfully, FALSE Otherwise.</returns>
        private bool CreateAStoreDeviceInstance(IDeviceInfo device)
        {
            // Dispatches on the platform read from the PC link connection. Only Windows Mobile,
            // Bada and SLP build a service; Symbian and every other value return false.
            try
            {
                bool bCreated = false;
                if (device == null)
                    return false;

                // Without a PC link connection neither the platform nor a service can be obtained,
                // so creation fails early.
                IDeviceConnectionInfo connection = device.GetPCLinkConnection();

                if (connection == null)
                {
                    AStoreLogger.Error(String.Format("[AStoreDeviceEngine] Cannot find MODEM Connection for {0} device!", GetDeviceId(device)));
                    return false;
                }

                AStorePlatformType devPlatform = this.GetDevicePlatform(connection);
                AStoreLogger.Information(String.Format("[AStoreDeviceEngine] Platform of device {0} is {1}.", GetDeviceId(device), devPlatform.ToString()));

                switch (devPlatform)
                {
                    case AStorePlatformType.Windows_Mobile:
                        bCreated = CreateAStoreDeviceInstance_WM(device);
                        break;
                    case AStorePlatformType.Bada:
                        bCreated = CreateAStoreDeviceInstance_Bada(device);
                        break;
                    case AStorePlatformType.SLP:
                        bCreated = CreateAStoreDeviceInstance_SLP(device);
                        break;
                    default:
                        bCreated = false;
                        break;
                }

                if (!bCreated)
                    return false;

                // On success the held device becomes the connection's parent; the connect handler
                // then assigns the device it was given.
                _currentDevInstance = connection.Parent;

                return true;
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] An exception is occurred while create device instance!", e);
                return false;
            }
        }

        /// <summary>
        /// Creates MODEM connection instance that support Windows Mobile.
        /// </summary>
        /// <param name="device">the target device instance for MODEM connection</param>
        /// <returns>TRUE If the instance is created successfully, FALSE Otherwise.</returns>
        private bool CreateAStoreDeviceInstance_WM(IDeviceInfo device)
        {
            if (device == null)
                return false;

            // Gets the IAStore data service through a fresh helper from the device center; a null
            // service clears any partial state and fails.
            _wmDevice = _deviceCenter.GetDeviceHelper(device).GetDataService<IAStore>();

            if (_wmDevice == null)
            {
                AStoreLogger.Error(String.Format("[AStoreDeviceEngine] Failed to create AStore instance for {0} device!", GetDeviceId(device)));
                RemoveAStoreDeviceInstance();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates MODEM connection instance and MTP connection instance that support Bada.
        /// </summary>
        /// <param name="device">the target device instance for bada connections</param>
        /// <returns>return TRUE If the instance is created successfully, FALSE Otherwise</returns>
        private bool CreateAStoreDeviceInstance_Bada(IDeviceInfo device)
        {
            if (device == null)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] Received IDeviceInfo instance for Bada is null!");
                return false;
            }

            // Gets the IAStoreEx service, then scans the connection list for MTP connections and
            // keeps one per volume kind; a later connection of the same kind replaces an earlier
            // one.
            _badaDeviceForModem = _deviceCenter.GetDeviceHelper(device).GetDataService<IAStoreEx>();

            List<IDeviceConnectionInfo> allConnection = device.DeviceConnectionList;

            if (allConnection != null)
            {
                foreach (IDeviceConnectionInfo dci in allConnection)
                {
                    // Non-MTP connections are skipped; unknown MTP volume kinds are only logged.
                    if (dci.ConnectionMode == ConnectionMode.MTP)
                    {
                        switch (dci.VolumeInfo)
                        {
                            case VolumeInfo.MTP_Host:
                                AStoreLogger.Information(String.Format("[AStoreDeviceEngine] OSP connection for {0} device is detected.", GetDeviceId(device)));
                                _badaConnForMTPOsp = dci;
                                break;
                            case VolumeInfo.MTP_Internal:
                                AStoreLogger.Information(String.Format("[AStoreDeviceEngine] Internal connection for {0} is detected.", GetDeviceId(device)));
                                _badaConnForMTPInternal = dci;
                                break;
                            case VolumeInfo.MTP_External:
                                AStoreLogger.Information(String.Format("[AStoreDeviceEngine] External connection for {0} is detected.", GetDeviceId(device)));
                                _badaConnForMTPExternal = dci;
                                break;
                            default:
                                AStoreLogger.Information(String.Format("[AStoreDeviceEngine] Unknown connection for {0} is detected! Connection name : {1}", GetDeviceId(device), dci.VolumeInfo.ToString()));
                                break;
                        }
                    }
                }
            }

            // Creation needs the service and the internal MTP connection; the OSP and external
            // ones are optional, and a missing one only matters when a volume choice selects it.
            if (_badaDeviceForModem == null || _badaConnForMTPInternal == null)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] Failed to create connection instance for bada!");
                RemoveAStoreDeviceInstance();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates MODEM connection instance and MTP connection instance that support Tizen (SLP).
        /// </summary>
        /// <param name="device">the target device instance for creation</param>
        /// <returns>TRUE If the instance is created successfully, FALSE Otherwise.</returns>
        private bool CreateAStoreDeviceInstance_SLP(IDeviceInfo device)
        {
            // Same as the Bada creation but keeps only the internal MTP connection, the only one
            // SLP transfers and memory checks use.
            _badaDeviceForModem = _deviceCenter.GetDeviceHelper(device).GetDataService<IAStoreEx>();
            List<IDeviceConnectionInfo> allConnection = device.DeviceConnectionList;

            if (allConnection != null)
            {
                foreach (IDeviceConnectionInfo dci in allConnection)
                {
                    if (dci.ConnectionMode == ConnectionMode.MTP)
                    {
                        Kies.Interface.Device.VolumeInfo volInfo = dci.VolumeInfo;

                        if (volInfo == VolumeInfo.MTP_Internal)
                        {
                            AStoreLogger.Information(String.Format("[AStoreDeviceEngine] Internal connection for {0} is detected.", GetDeviceId(device)));
                            _badaConnForMTPInternal = dci;
                        }
                    }
                }
            }

            if (_badaDeviceForModem == null || _badaConnForMTPInternal == null)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] Failed to create connection instance for SLP!");
                RemoveAStoreDeviceInstance();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Removes interface instance that interact with devices.
        /// </summary>
        private void RemoveAStoreDeviceInstance()
        {
            // Services are de-initialised first, then the device fields and the shared util
            // information are cleared, and the job manager is disposed last, so each stage runs
            // even if a later one throws.
            try
            {
                RemoveAStoreDeviceInstance(_currentDevInstance);

                AStoreDeviceEngineUtil.DeviceInfo = _currentDeviceInfo = null;
                _currentDevInstance = null;
                _curDeviceHelper = null;

                _jobManager.Dispose();
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] An exception has occurred while process remove device instance!", e);
            }
        }

        /// <summary>
        /// Removes interface instance of specific device.
        /// </summary>
        /// <param name="device">the device instance that contains connection information.</param>
        private void RemoveAStoreDeviceInstance(IDeviceInfo device)
        {
            try
            {
                // Each service is de-initialised before its field is nulled; the Bada branch also
                // drops the internal and external MTP connections.
                if (_wmDevice != null)
                {
                    _wmDevice.DeInit();
                    _wmDevice = null;
                    AStoreLogger.Information("[AStoreDeviceEngine] Windows Mobile device instance has removed.");
                }
                if (_badaDeviceForModem != null)
                {
                    _badaDeviceForModem.DeInit();
                    _badaDeviceForModem = null;
                    _badaConnForMTPInternal = null;
                    _badaConnForMTPExternal = null;
                    AStoreLogger.Information("[AStoreDeviceEngine] Bada/SLP device instance has removed.");
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] An exception has occurred while deinitialize device instance!", e);
            }
        }
        #endregion Create device instance section

        #region Install Section

        /// <summary>
        /// Do install process from user popup.
        /// </summary>
        public bool DoInstallFromPopup_WM()
        {
            // Public entry that starts the Windows Mobile install of the job queued by DoInstall;
            // it returns DoInstall_WM's result.
            return DoInstall_WM();
        }

        /// <summary>
        /// Start actual install process for Windows Mobile
        /// </summary>
        /// <returns>TRUE If the action is succeed, FALSE Otherwise</returns>
        private bool DoInstall_WM()
        {
            // Clear current job in queue.
            _jobManager.ClearCurrentJob();

            // Checked after clearing the current job; with no device the queued job is popped,
            // through isPop true, while failure is reported.
            if (_currentDevInstance == null)
            {
                SendSideloadingEvent(0, AStoreInstallStatus.SideloadingFail, AStoreInstallError.DeviceNotConnected, true);
                AStoreLogger.Warning("[AStoreDeviceEngine] No device is connected to install!");
                return false;
            }

            // An empty queue returns false without raising any event.
            if (_jobManager.GetJobCount() == 0)
            {
                AStoreLogger.Warning("[AStoreDeviceEngine] Install Job Queue is empty! Cannot progress install process!");
                return false;
            }

            try
            {
                // Moves the next queued job into the current slot, which GetCurrentJob then
                // returns; a null result is reported as EmptyQueue.
                _jobManager.Pop(true);
                AStoreInstallJob job = _jobManager.GetCurrentJob();

                if (job == null)
                {
                    AStoreLogger.Information(String.Format("[AStoreDeviceEngine] There no jobs to install in the Installation Job Queue! Cannot progress install process!"));
                    SendSideloadingEvent(0, AStoreInstallStatus.SideloadingFail, AStoreInstallError.EmptyQueue, true);
                    return false;
                }

                // Create background worker to prevent UI freezing.
                _bwInstallWM = new BackgroundWorker();
                // Work runs off the calling thread so the UI stays responsive; the job is passed
                // as the worker argument, and the completion handler sets the final job status.
                _bwInstallWM.DoWork += new DoWorkEventHandler(InstallThread_WM);
                _bwInstallWM.RunWorkerCompleted += new RunWorkerCompletedEventHandler(InstallCompleteCallback_WM);
                _bwInstallWM.RunWorkerAsync(job);

                AStoreLogger.Information("[AStoreDeviceEngine] Worker thread for install has been launched!");

                return true;
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] An exception has occurred while staring Windows Mobile install process!", e);
                SendSideloadingEvent(0, AStoreInstallStatus.SideloadingFail, AStoreInstallError.Fail, true);
                return false;
            }
        }

        /// <summary>
        /// Executes install process for Windows Mobile app file.
        /// </summary>
        /// <param name="sender">the BackgroundWorker instance</param>
        /// <param name="e">the event argument (AStoreInstallJob instance)</param>
        private void InstallThread_WM(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread: starts the device install, waits out a stale 100%
            // reading, then polls until progress reaches 100 and marks the job SideloadingSuccess.
            string appPath = string.Empty;
            int prog = 0;

            AStoreInstallJob job = e.Argument as AStoreInstallJob;

            if (job == null)
            {
                SendSideloadingEvent(0, AStoreInstallStatus.SideloadingFail, AStoreInstallError.Fail, false);

                // With no job argument the completion handler is detached, so
                // InstallCompleteCallback_WM does not run; removal with a new delegate works
                // because delegates compare by target and method.
                BackgroundWorker back = sender as BackgroundWorker;
                if (back != null)
                    back.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(InstallCompleteCallback_WM);

                return;
            }

            try
            {
                appPath = job.AppPath;

                // Read before the install starts so a leftover 100 from an earlier install can be
                // told apart from fresh progress.
                prog = _wmDevice.GetCurrentProgress();

                _wmDevice.AsyncInstall(appPath, InstallCompleteCallback);

                AStoreLogger.Information("[AStoreDeviceEngine] Installation process for Windows Mobile has been started.");

                AStoreLogger.Information("[AStoreDeviceEngine] Waiting for closing previous install process.");
                // Busy-waits without sleeping while the device still reports 100 from the previous
                // install.
                while (prog == 100)
                {
                    // To prevent display progress 100% incorrectly by the previous process.
                    prog = _wmDevice.GetCurrentProgress();
                }

                // Progress is sent at half scale while polling every 100 ms. Example: a device
                // reading of 60 sends 30; when the reading reaches 100 the last loop event sends
                // 50, and the 100 event follows after the loop.
                while (prog < 100)
                {
                    prog = _wmDevice.GetCurrentProgress();
                    SendSideloadingEvent(prog / 2, AStoreInstallStatus.Sideloading, AStoreInstallError.None, false);
                    Thread.Sleep(100);
                }

                _wmDevice.GetIMEI();

                long free, total;
                _wmDevice.GetMemorySize(out free, out total);

                // Set on the job object the completion handler receives through e.Result.
                job.Status = AStoreInstallStatus.SideloadingSuccess;

                Dispatcher.CurrentDispatcher.BeginInvoke(new Action(delegate
                    {
                        SendSideloadingEvent(100, job.Status, AStoreInstallError.None, false);
                    }));

                e.Result = job;
            }
            catch (Exception exc)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] An exception has occurred while install Windows Mobile application!", exc);
                job.Status = AStoreInstallStatus.SideloadingFail;

                // The job is returned on failure too, so the completion callback sees a job
                // whenever one was passed in and reports the failure.
                e.Result = job;
            }
        }

        /// <summary>
        /// Completion callback function of install process for Windows Mobile.
        /// </summary>
        /// <param name="sender">the BackgroundWorker instance</param>
        /// <param name="e">the result of install process</param>
        private void InstallCompleteCallback_WM(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs when the worker finishes. A job whose status is SideloadingSuccess is promoted
            // to InstallSuccess; no job means InstallFail.
            AStoreInstallJob job = e.Result as AStoreInstallJob;

            if (job != null)
            {
                _jobManager.SetCurrentJobStatus(job.Status);
                if (_jobManager.GetCurrentJobStatus() == AStoreInstallStatus.SideloadingSuccess)
                {
                    _jobManager.SetCurrentJobStatus(AStoreInstallStatus.InstallSuccess);
                }
            }
            else
            {
                _jobManager.SetCurrentJobStatus(AStoreInstallStatus.InstallFail);
            }
            // Only a failed job reports failure, at 0 with Disconnect; the no-job case still sends
            // a 100% success event.
            if (job != null && job.Status == AStoreInstallStatus.SideloadingFail)
                SendSideloadingEvent(0, AStoreInstallStatus.SideloadingFail, AStoreInstallError.Disconnect, false);
            else
                SendSideloadingEvent(100, AStoreInstallStatus.SideloadingSuccess, AStoreInstallError.None, false);
        }

        /// <summary>
        /// Completion callback of install process for Windows Mobile.
        /// </summary>
        /// <param name="astore">the IAstore instance</param>
        /// <param name="rv">the result (0 if succeess, 1 Otherwise)</param>
        private void InstallCompleteCallback(IAStore astore, int rv)
        {
            // Do nothing.
        }

        /// <summary>
        /// Kills process through userspace in order to kill previous install process.
        /// </summary>
        /// <param name="isKill">specify whether the process is killed or not</param>
        /// <param name="productName">the product name of application</param>
        private void KillAliveProcess(bool isKill, string productName)
        {
            // Callback of the kill-process popup. When the user agrees, the running wceload
            // process is ended and the install progress popup is requested; a false answer does
            // nothing.
            if (isKill)
            {
                if (_wmDevice == null)
                {
                    // Without a Windows Mobile service the exception goes back to whichever popup
                    // code invoked this callback.
                    throw new Exception();
                }

                try
                {
                    _wmDevice.TerminateWceloadProcess();
                    // Raised without a null check on the delegate; a failure here, like a failed
                    // termination, is only logged.
                    requestPopupEvent(this, new AStoreWMProgressPopupEventArgs(AStorePopupIs.InstallWM, productName));
                }
                catch (Exception e)
                {
                    AStoreLogger.Error("[AStoreDeviceEngine] An exception has occurred while kill previous install process in Windows Mobile device!", e);
                }
            }
        }

        /// <summary>
        /// Start actual sideloading and install process for bada device.
        /// </summary>
        private void DoSideloading_Bada()
        {
            // Clear current job
            _jobManager.ClearCurrentJob();

            // Runs after the memory and count checks pass. The current job is cleared first, and
            // both failure reports here pop the queued job.
            if (_currentDevInstance == null)
            {
                AStoreLogger.Warning("[AStoreDeviceEngine] No device is connected to install!");
                SendSideloadingEvent(0, AStoreInstallStatus.SideloadingFail, AStoreInstallError.DeviceNotConnected, true);
                return;
            }

            if (_jobManager.GetJobCount() == 0)
            {
                AStoreLogger.Warning("[AStoreDeviceEngine] Install Job Queue is empty! Cannot progress install process!");
                SendSideloadingEvent(0, AStoreInstallStatus.SideloadingFail, AStoreInstallError.EmptyQueue, true);
                return;
            }

            // Pops the queued job into the current slot and either starts the DRM exchange or goes
            // straight to StartSideloading_Bada.
            CheckQuavilorDRM();
        }

        /// <summary>
        /// Make thread and start sideloading process for bada devices.
        /// </summary>
        private void StartSideloading_Bada()
        {
            try
            {
                // Status is set to Sideloading first, so SideloadingCancel accepts a cancel and
                // CallbackSideloading's progress branch reports.
                _jobManager.SetCurrentJobStatus(AStoreInstallStatus.Sideloading);
                SendSideloadingEvent(0, _jobManager.GetCurrentJobStatus(), AStoreInstallError.None, false);
                List<string> fileList = new List<string>();

                string appPath = _jobManager.GetCurrentJobAppPath();
                string licensePath = _jobManager.GetCurrentJobLicensePath();
                fileList.Add(appPath);
                // One callback count is added per file placed in the transfer list: the package,
                // the license if any, and the icon when it is copied.
                _jobManager.IncreaseCallbackCount();
                if (!string.IsNullOrEmpty(licensePath))
                {
                    fileList.Add(licensePath);
                    _jobManager.IncreaseCallbackCount();
                }

                // There is A bug of bada Kies plugin.The icon file is overwitten in above device version 1.2.0.
                // Older device version MUST transfer icon file of bada OpenAPI 1.0.2 (*.jpg, *.png) and 1.1.0 (*.app.img)
                if (AStoreDeviceEngineUtil.ComparePlatfromVersion(_badaOpenApiVer, "1.2.0") != AStorePlatformVersionComparision.RightUpper)
                {
                    // Example: "C:\dl\app.spk" gives base "C:\dl\app", icon source
                    // "C:\dl\app.app.img" and icon target "C:\dl\app.spk.png". A failed copy is
                    // only logged, and the icon is then neither sent nor counted.
                    string baseName = Path.GetDirectoryName(appPath) + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(appPath);
                    string iconSource = baseName + ".app.img";
                    string iconPath = appPath + ".png";

                    try
                    {
                        if (!File.Exists(iconPath))
                        {
                            File.Copy(iconSource, iconPath);
                        }
                        fileList.Add(iconPath);
                        _jobManager.IncreaseCallbackCount();
                    }
                    catch (Exception e)
                    {
                        AStoreLogger.Error(String.Format("[AStoreDeviceEngine] An exception has occurred while copy from {0} to {1}!", iconSource, iconPath), e);
                    }
                }
                
                // Get sideloading path and sideloading target.
                string sideloadingPath = GetSideloadingPath();

                // Without a device path the transfer is not started; the failure event is sent
                // without popping, and the job status is not changed here.
                if (string.IsNullOrEmpty(sideloadingPath))
                {
                    AStoreLogger.CriticalError(String.Format("[AStoreDeviceEngine] Failed to get sideloading path from {0} device!", AStoreDeviceEngineUtil.GetConnectedDeviceID()));
                    SendSideloadingEvent(0, AStoreInstallStatus.SideloadingFail, AStoreInstallError.DeviceNotConnected, false);
                    return;
                }

                // An External install setting sends to the external MTP connection. Otherwise the
                // target chosen by the memory check picks the internal connection for Internal and
                // the OSP host connection for anything else.
                switch (_badaInstallationSetting)
                {
                    case TargetVolume.External:
                        AStoreLogger.Information(String.Format("[AStoreDeviceEngine] Sideloading process for bada has been started! Sideloading Target : {0}", _badaInstallationSetting.ToString()));
                        _curDeviceHelper.TransferToDevice(_badaConnForMTPExternal, fileList.ToArray(), sideloadingPath, new ExecCallback(CallbackSideloading), false);
                        break;
                    default:
                        AStoreLogger.Information(String.Format("[AStoreDeviceEngine] Sideloading process for bada has been started! Sideloading Target : {0}", _badaSideloadingTarget.ToString()));
                        if (_badaSideloadingTarget == TargetVolume.Internal)
                            _curDeviceHelper.TransferToDevice(_badaConnForMTPInternal, fileList.ToArray(), sideloadingPath, new ExecCallback(CallbackSideloading), false);
                        else
                            _curDeviceHelper.TransferToDevice(_badaConnForMTPOsp, fileList.ToArray(), sideloadingPath, new ExecCallback(CallbackSideloading), false);
                        break;
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] An exception has occurred while start sideloading process!", e);
                _jobManager.SetCurrentJobStatus(AStoreInstallStatus.SideloadingFail);
                SendSideloadingEvent(0, AStoreInstallStatus.SideloadingFail, AStoreInstallError.DeviceNotConnected, false);
            }
        }

        /// <summary>
        /// Starts install process for bada device after sideloading process finished.
        /// </summary>
        /// <param name="installCompletedCallback">the delegate function for notify install result</param>
        /// <returns>TRUE If the process is succeed, FALSE Otherwise.</returns>
        private bool DoInstall_Bada(InstallCompleted installCompletedCallback)
        {
            // Called from CallbackSideloading after a successful transfer. It maps the sent file
            // names to device paths and asks the device to install them; the result arrives later
            // through installCompletedCallback.
            if (installCompletedCallback == null)
            {
                return false;
            }
            try
            {
                // Only a job whose transfer succeeded may be installed; any other status becomes
                // InstallFail.
                if (_jobManager.GetCurrentJobStatus() != AStoreInstallStatus.SideloadingSuccess)
                {
                    _jobManager.SetCurrentJobStatus(AStoreInstallStatus.InstallFail);
                    SendInstallEvent(_jobManager.GetCurrentJobStatus(), AStoreInstallError.Fail);
                    return false;
                }

                _jobManager.SetCurrentJobStatus(AStoreInstallStatus.Installing);
                SendInstallEvent(_jobManager.GetCurrentJobStatus(), AStoreInstallError.None);
                // Example: job path "C:\dl\app.spk" with device path "P" gives appPath
                // "P/app.spk"; only the last backslash-separated part is kept.
                string[] token = _jobManager.GetCurrentJobAppPath().Split(new char[] { '\\' });
                string appPath = GetSideloadingPath() + "/" + token[token.Length-1];
                string licensePath = string.Empty;
                string iconPath = "no_icon";
                string mrUUID = "nomr";
                // The app ID is passed as the UUID except on version "1.0.0", which gets the
                // literal "nomr" instead.
                if (_badaOpenApiVer != "1.0.0")
                {
                    mrUUID = _jobManager.GetCurrentJobAppId();
                }
                // Under the same version test as the icon copy, the icon path is "P/app.spk.png"
                // to match the file sent; otherwise the literal "no_icon" is passed.
                if (AStoreDeviceEngineUtil.ComparePlatfromVersion(_badaOpenApiVer, "1.2.0") != AStorePlatformVersionComparision.RightUpper)
                {
                    iconPath = GetSideloadingPath() + "/" + token[token.Length-1] + ".png";
                }
                if (!string.IsNullOrEmpty(_jobManager.GetCurrentJobLicensePath()))
                {
                    token = _jobManager.GetCurrentJobLicensePath().Split(new char[] { '\\' });
                    licensePath = GetSideloadingPath() + "/" + token[token.Length-1];
                }
                FileType installType = AStoreDeviceEngineUtil.GetFileTypeFromApplType(_jobManager.GetCurrentJobType());
                AStoreLogger.Information(String.Format("[AStoreDeviceEngine] Install process for bada has been started!"));

                // The volume passed mirrors the transfer choice: the External setting itself,
                // otherwise the target chosen by the memory check.
                switch (_badaInstallationSetting)
                {
                    case TargetVolume.External:
                        _badaDeviceForModem.Install(appPath, licensePath, _badaInstallationSetting, installType, mrUUID, iconPath, installCompletedCallback);
                        break;
                    default:
                        _badaDeviceForModem.Install(appPath, licensePath, _badaSideloadingTarget, installType, mrUUID, iconPath, installCompletedCallback);
                        break;
                }

                return true;
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] An exception has occurred while start install process for bada app!", e);
                _jobManager.SetCurrentJobStatus(AStoreInstallStatus.InstallFail);
                // The exception path reports InstallFail with error None.
                SendInstallEvent(_jobManager.GetCurrentJobStatus(), AStoreInstallError.None);
                return false;
            }
        }

        /// <summary>
        /// Start actual sideloading and install process for SLP device.
        /// </summary>
        private void DoSideloading_SLP()
        {
            // Clear current job
            _jobManager.ClearCurrentJob();

            // Same entry checks as the Bada path, then the shared DRM step, which starts
            // StartSideloading_SLP for SLP devices.
            if (_currentDevInstance == null)
            {
                AStoreLogger.Warning("[AStoreDeviceEngine] No device is connected to install!");
                SendSideloadingEvent(0, AStoreInstallStatus.SideloadingFail, AStoreInstallError.DeviceNotConnected, true);
                return;
            }

            if (_jobManager.GetJobCount() == 0)
            {
                AStoreLogger.Warning("[AStoreDeviceEngine] Install Job Queue is empty! Cannot progress install process!");
                SendSideloadingEvent(0, AStoreInstallStatus.SideloadingFail, AStoreInstallError.EmptyQueue, true);
                return;
            }

            CheckQuavilorDRM();
        }

        /// <summary>
        /// Make thread and start sideloading process for SLP devices.
        /// </summary>
        private void StartSideloading_SLP()
        {
            try
            {
                // Same sequence as StartSideloading_Bada, except that the icon copy always runs
                // and the transfer always goes to the internal MTP connection.
                _jobManager.SetCurrentJobStatus(AStoreInstallStatus.Sideloading);
                SendSideloadingEvent(0, _jobManager.GetCurrentJobStatus(), AStoreInstallError.None, false);
                List<string> fileList = new List<string>();

                string appPath = _jobManager.GetCurrentJobAppPath();
                string licensePath = _jobManager.GetCurrentJobLicensePath();
                fileList.Add(appPath);
                _jobManager.IncreaseCallbackCount();
                if (!string.IsNullOrEmpty(licensePath))
                {
                    fileList.Add(licensePath);
                    _jobManager.IncreaseCallbackCount();
                }

                // Example: "C:\dl\app.tpk" gives icon source "C:\dl\app.app.img" copied to
                // "C:\dl\app.tpk.png"; a failed copy is logged and the icon is left out.
                string baseName = Path.GetDirectoryName(appPath) + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(appPath);
                string iconSource = baseName + ".app.img";
                string iconPath = appPath + ".png";

                try
                {
                    if (!File.Exists(iconPath))
                    {
                        File.Copy(iconSource, iconPath);
                    }
                    fileList.Add(iconPath);
                    _jobManager.IncreaseCallbackCount();
                }
                catch (Exception e)
                {
                    AStoreLogger.Error(String.Format("[AStoreDeviceEngine] An exception has occurred while copy from {0} to {1}!", iconSource, iconPath), e);
                }

                // Get sideloading path and sideloading target.
                string sideloadingPath = GetSideloadingPath();

                if (string.IsNullOrEmpty(sideloadingPath))
                {
                    AStoreLogger.CriticalError(String.Format("[AStoreDeviceEngine] Failed to get sideloading path from {0} device!", AStoreDeviceEngineUtil.GetConnectedDeviceID()));
                    // The status is still Sideloading at this point, so the event carries that
                    // status with DeviceNotConnected.
                    SendSideloadingEvent(0, _jobManager.GetCurrentJobStatus(), AStoreInstallError.DeviceNotConnected, false);
                    return;
                }
                AStoreLogger.Information(String.Format("[AStoreDeviceEngine] Sideloading process for SLP has been started! Sideloading Target : {0}", TargetVolume.Internal.ToString()));
                _curDeviceHelper.TransferToDevice(_badaConnForMTPInternal, fileList.ToArray(), sideloadingPath, new ExecCallback(CallbackSideloading), false);
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] An exception has occurred while start sideloading process!", e);
                _jobManager.SetCurrentJobStatus(AStoreInstallStatus.SideloadingFail);
                SendSideloadingEvent(0, _jobManager.GetCurrentJobStatus(), AStoreInstallError.DeviceNotConnected, false);
            }
        }

        /// <summary>
        /// Starts install process for bada device after sideloading process finished.
        /// </summary>
        /// <param name="installCompletedCallback">the delegate function for notify install result</param>
        /// <returns>TRUE If the process is succeed, FALSE Otherwise.</returns>
        private bool DoInstall_SLP(InstallCompleted installCompletedCallback)
        {
            // Same as DoInstall_Bada, but every SLP install passes the icon path, the app ID and
            // the Internal volume.
            if (installCompletedCallback == null)
            {
                return false;
            }

            try
            {
                if (_jobManager.GetCurrentJobStatus() != AStoreInstallStatus.SideloadingSuccess)
                {
                    _jobManager.SetCurrentJobStatus(AStoreInstallStatus.InstallFail);
                    SendInstallEvent(_jobManager.GetCurrentJobStatus(), AStoreInstallError.Fail);
                    return false;
                }

                _jobManager.SetCurrentJobStatus(AStoreInstallStatus.Installing);
                SendInstallEvent(_jobManager.GetCurrentJobStatus(), AStoreInstallError.None);
                string[] token = _jobManager.GetCurrentJobAppPath().Split(new char[] { '\\' });
                string appPath = GetSideloadingPath() + "/" + token[token.Length-1];
                // The license path starts as the local job path and is rewritten to the device
                // path only when one exists; an empty value passes through unchanged.
                string licensePath = _jobManager.GetCurrentJobLicensePath();
                string iconPath = GetSideloadingPath() + "/" + token[token.Length-1] + ".png";
                string mrUUID = _jobManager.GetCurrentJobAppId();
                if (!string.IsNullOrEmpty(licensePath))
                {
                    token = licensePath.Split(new char[] { '\\' });
                    licensePath = GetSideloadingPath() + "/" + token[token.Length-1];
                }
                FileType installType = AStoreDeviceEngineUtil.GetFileTypeFromApplType(_jobManager.GetCurrentJobType());
                AStoreLogger.Information(String.Format("[AStoreDeviceEngine] Install process for SLP has been started!"));
                _badaDeviceForModem.Install(appPath, licensePath, TargetVolume.Internal, installType, mrUUID, iconPath, installCompletedCallback);

                return true;
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] An exception has occurred while start install process for SLP app!", e);
                _jobManager.SetCurrentJobStatus(AStoreInstallStatus.InstallFail);
                SendInstallEvent(_jobManager.GetCurrentJobStatus(), AStoreInstallError.None);
                return false;
            }
        }

        /// <summary>
        /// Check Quavilor DRM related processes.
        /// </summary>
        private void CheckQuavilorDRM()
        {
            // Pop(true) moves the queued job into the current slot; every later stage reads the
            // app path, type, ID and license through the job manager's current-job getters.
            AStoreDeviceInfo devInfo = _currentDeviceInfo;

            _jobManager.Pop(true);
            string filePath = _jobManager.GetCurrentJobAppPath();

            string zirconiaUrl;
            string deviceId;
            string uuid;

            // The package header decides whether a license must be fetched first, and yields the
            // server URL and the two IDs the purchase request needs.
            bool isDRMProductYn = AStoreQuavilorDrmUtil.ParseContentsHeader(filePath, out zirconiaUrl, out deviceId, out uuid);

            if (isDRMProductYn == true)
            {
                AStoreLogger.Information(String.Format("[AStoreDeviceEngine] {0} is DRM product.", filePath));

                // The purchase request is built from the held device's identity fields, which
                // GetAStoreDeviceInfo filled at connect time.
                string puPostBodyString = AStoreQuavilorDrmUtil.MakePurchaseRequestData(devInfo.IMEI, devInfo.PhoneNum, devInfo.GALSAREN, devInfo.MNC, devInfo.CSC, uuid, deviceId);
                zirconiaUrl = AStoreQuavilorDrmUtil.CheckZirconiaURL(zirconiaUrl, true);

                // Asynchronous: the rest of the DRM flow continues in CallbackPurchaseRequest,
                // then CallbackRIRequest, before sideloading starts.
                AStoreQuavilorDrmUtil.RequestWithData(zirconiaUrl, puPostBodyString, new Action<string>(CallbackPurchaseRequest));
            }
            else
            {
                // Plain packages start sideloading at once; a platform other than Bada or SLP
                // starts nothing here.
                switch (_currentDeviceInfo.Platform)
                {
                    case AStorePlatformType.Bada:
                        StartSideloading_Bada();
                        break;
                    case AStorePlatformType.SLP:
                        StartSideloading_SLP();
                        break;
                }
            }
        }

        /// <summary>
        /// Handles completion event and receives return string of Purchase request.
        /// </summary>
        /// <param name="ret">the return string of Purchase request</param>
        private void CallbackPurchaseRequest(string ret)
        {
            string response = ret;
            string weUrl = string.Empty;
            string clientNonce = string.Empty;
            string riPostBodyString = string.Empty;

            // The exact text "Network Error" is the failure value this callback tests for; it ends
            // the job with DrmNetworkError and clears it.
            if (ret.Equals("Network Error"))
            {
                AStoreLogger.Error("[AStoreDeviceEngine] Failed to receive purchase response because of network error!");
                AStoreLogger.Error(String.Format("[AStoreDeviceEngine] Received response : {0}", ret));
                SendSideloadingEvent(0, AStoreInstallStatus.SideloadingFail, AStoreInstallError.DrmNetworkError, false);
                _jobManager.ClearCurrentJob();
                return;
            }

            // A response that fails to parse ends the job with RightsIssueError; on success the
            // URL for the rights request is taken from it.
            if (!AStoreQuavilorDrmUtil.ParsePurchaseReponse(response, out weUrl, out clientNonce))
            {
                AStoreLogger.Error("[AStoreDeviceEngine] Purchase response is invalid!.");
                AStoreLogger.Error(String.Format("[AStoreDeviceEngine] Received response : {0}", response));
                SendSideloadingEvent(0, AStoreInstallStatus.SideloadingFail, AStoreInstallError.RightsIssueError, false);
                _jobManager.ClearCurrentJob();
                return;
            }

            // The device builds the rights request body from the purchase response, so this step
            // needs the Bada/SLP service.
            riPostBodyString = _badaDeviceForModem.GetRIRequestData(response);
            weUrl = AStoreQuavilorDrmUtil.CheckZirconiaURL(weUrl, false);

            AStoreQuavilorDrmUtil.RequestWithData(weUrl, riPostBodyString, new Action<string>(CallbackRIRequest));
        }

        /// <summary>
        /// Handles completion event and receives return string of RI request.
        /// </summary>
        /// <param name="ret">the return string of RI request</param>
        private void CallbackRIRequest(string ret)
        {
            string response = ret;

            if (ret.Equals("Network Error"))
            {
                AStoreLogger.Error("[AStoreDeviceEngine] Failed to receive RI response because of network error!");
                AStoreLogger.Error(String.Format("[AStoreDeviceEngine] Received response : {0}", ret));
                SendSideloadingEvent(0, AStoreInstallStatus.SideloadingFail, AStoreInstallError.DrmNetworkError, false);
                _jobManager.ClearCurrentJob();
                return;
            }

            if (!AStoreQuavilorDrmUtil.ParseRIReponse(response))
            {
                AStoreLogger.Warning("[AStoreDeviceEngine] Rights Object is invalid!.");
                AStoreLogger.Error(String.Format("[AStoreDeviceEngine] Received response : {0}", response));
                SendSideloadingEvent(0, AStoreInstallStatus.SideloadingFail, AStoreInstallError.RightsIssueError, false);
                _jobManager.ClearCurrentJob();
                return;
            }

            // The rights object is saved to the default download folder under "license" followed
            // by the local time as yyyyMMddHHmmss and ".xml", and recorded as the job's license
            // path.
            string licensePath = Properties.Settings.Default.DefaultAppDownloadFolder + "\\" + "license" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xml";
            _jobManager.SetCurrentJobLicensePath(licensePath);

            try
            {
                // A failed write ends the job; on success the license file is added to the
                // transfer list by StartSideloading.
                File.WriteAllText(licensePath, response);
            }
            catch (Exception e)
            {
                AStoreLogger.Error(String.Format("[AStoreDeviceEngine] An exception has occurred while write Rights Object! licensePath : {0}", licensePath), e);
                SendSideloadingEvent(0, AStoreInstallStatus.SideloadingFail, AStoreInstallError.RightsIssueError, false);
                _jobManager.ClearCurrentJob();
                return;
            }

            AStoreLogger.Information("[AStoreDeviceEngine] Right Object has been received successfully!");

            // Any platform other than Bada takes the SLP sideloading path here.
            if (_currentDeviceInfo.Platform == AStorePlatformType.Bada)
                StartSideloading_Bada();
            else
                StartSideloading_SLP();
        }

        /// <summary>
        /// Progress sideloading process and receives result of sideloading
        /// </summary>
        /// <param name="info">the result of sideloading</param>
        /// <returns>FLASE If the sideloading status is cancel, TRUE Otherwise</returns>
        private bool CallbackSideloading(CallbackInfo info)
        {
            // error handling - If job is null, file cannot be transfered
            if (_jobManager.GetCurrentJob() == null)
                return false;

            // reset prev progress
            if (info.Status == CallStatus.Pop)
                _prevProgress = -1;

            // Called by TransferToDevice for each transfer notice. A Pop notice at 100 with no
            // error starts the install; a Disconnect error, a Cancel and a set cancel flag each
            // end the job. Returning false tells the transfer to stop.
            try
            {
                switch (info.Status)
                {
                    case CallStatus.Pop:
                        // Success marks the job SideloadingSuccess and reports 100 before the
                        // device install is requested, because DoInstall_Bada and DoInstall_SLP
                        // refuse any other status.
                        if (info.Current == 100 && info.Error == CallError.None) // 100%
                        {
                            AStoreLogger.Information("[AStoreDeviceEngine] Sideloading has been completed successfully!");
                            _jobManager.SetCurrentJobStatus(AStoreInstallStatus.SideloadingSuccess);
                            SendSideloadingEvent(100, _jobManager.GetCurrentJobStatus(), AStoreInstallError.None, false);

                            if (_currentDeviceInfo.Platform == AStorePlatformType.Bada)
                                DoInstall_Bada(CallbackInstallComplete);
                            else
                                DoInstall_SLP(CallbackInstallComplete);
                        }
                        else if (info.Error == CallError.Disconnect && _jobManager.GetCurrentJob() != null)
                        {
                            // The sideloading folder is removed from the device, then GetIMSI
                            // probes the connection: a reply reports Fail and lowers the callback
                            // count, a throw reports Disconnect.
                            AStoreLogger.Information("[AStoreDeviceEngine] Sideloading has been failed!");
                            _jobManager.SetCurrentJobStatus(AStoreInstallStatus.SideloadingFail);
                            RemoveSideloadingFolder();
                            try
                            {
                            	_badaDeviceForModem.GetIMSI();
                            
                            	SendSideloadingEvent(Convert.ToInt32(info.Current, CultureInfo.InvariantCulture), _jobManager.GetCurrentJobStatus(), AStoreInstallError.Fail, false);
                            	_jobManager.DecreaseCallbackCount();                            	
						    }
                            catch
                            {
                            	SendSideloadingEvent(Convert.ToInt32(info.Current, CultureInfo.InvariantCulture), _jobManager.GetCurrentJobStatus(), AStoreInstallError.Disconnect, false);
							}
                            if (_isSideloadingCancel)
                            {
                                _isSideloadingCancel = false;
                            }
                            _jobManager.ClearCurrentJob();
                        }
                        break;
                    // A cancel removes the sideloading folder, resets the cancel flag and reports
                    // UserCanceled at the last progress value.
                    case CallStatus.Cancel:
                        if (_jobManager.GetCurrentJob() != null)
                        {
                            _isSideloadingCancel = false;
                            RemoveSideloadingFolder();
                            AStoreLogger.Information("[AStoreDeviceEngine] Sideloading has been canceled!");
                            _jobManager.SetCurrentJobStatus(AStoreInstallStatus.SideloadingFail);
                            SendSideloadingEvent(Convert.ToInt32(info.Current, CultureInfo.InvariantCulture), _jobManager.GetCurrentJobStatus(), AStoreInstallError.UserCanceled, false);
                            _jobManager.ClearCurrentJob();
                        }
                        break;
                    case CallStatus.Progress:
                        // Returning false is how a cancel flag reaches the transfer;
                        // CallStatus.Cancel is then expected to finish the job.
                        if (_isSideloadingCancel)
                        {
                            return false;
                        }

                        AStoreLogger.Information(String.Format("[AStoreCore] GC.GetTotalMemory : {0}", GC.GetTotalMemory(false)));
                        AStoreLogger.Information(String.Format("[AStoreCore] GC.WaitForFullGCApproach : {0}", GC.WaitForFullGCApproach().ToString()));

                        if (_jobManager.GetCurrentJobStatus() == AStoreInstallStatus.Sideloading)
                        {
                            // Example: reports of 40, 40 and 44 send 20 once, then 22; the doubled
                            // 20 is dropped because progress must strictly rise.
                            int prog = Convert.ToInt32(info.Current, CultureInfo.InvariantCulture) / 2;
                            if (_prevProgress < prog)
                            {
                                _prevProgress = prog;
                                SendSideloadingEvent(prog, AStoreInstallStatus.Sideloading, AStoreInstallError.None, false);
                            }
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] An exception has occurred while progress sideloading process!", e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Handles completion event and receives result of install process.
        /// </summary>
        /// <param name="rv">the result of install process</param>
        private void CallbackInstallComplete(IAStoreEx astore, InstallResult rv)
        {
            // The device's result is mapped onto the store's error set. Any InstallResult not
            // listed leaves error None while status is InstallFail.
            AStoreInstallStatus status = _jobManager.GetCurrentJobStatus();
            AStoreInstallError error = AStoreInstallError.None;

            try
            {
                if (rv == InstallResult.OK)
                {
                    status = AStoreInstallStatus.InstallSuccess;
                    _jobManager.SetCurrentJobStatus(AStoreInstallStatus.InstallSuccess);
                    error = AStoreInstallError.None;
                    AStoreLogger.Information("[AStoreDeviceEngine] Install has been completed successfully!");
                }
                else
                {
                    status = AStoreInstallStatus.InstallFail;
                    _jobManager.SetCurrentJobStatus(status);

                    switch (rv)
                    {
                        case InstallResult.Disconnect:
                            error = AStoreInstallError.Disconnect;
                            break;
                        case InstallResult.ExceedMaxAppCount:
                            error = AStoreInstallError.ExceedMaxAppCount;
                            break;
                        case InstallResult.InstallingOtherApp:
                            error = AStoreInstallError.InstallingOtherApp;
                            break;
                        case InstallResult.LackMemory:
                            error = AStoreInstallError.LackMemory;
                            break;
                        case InstallResult.LicenseFileError:
                            error = AStoreInstallError.LicenseFileError;
                            break;
                        case InstallResult.RecvPhoneCall:
                            error = AStoreInstallError.RecvPhoneCall;
                            break;
                        case InstallResult.UnusableAppPackage:
                            error = AStoreInstallError.UnusableAppPackage;
                            break;
                        case InstallResult.Error:
                        case InstallResult.Uninstalling:
                        case InstallResult.DifferentSignature:
                            error = AStoreInstallError.Fail;
                            break;
                    }

                    AStoreLogger.Information(String.Format("[AStoreDeviceEngine] Install has been failed! Reason : {0}.", status.ToString()));
                }
                // The sideloading folder is removed after both success and failure, before the
                // install event and the job clearing.
                RemoveSideloadingFolder();
                SendInstallEvent(status, error);
                _jobManager.ClearCurrentJob();
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] An exception has occurred while progress install callback process!", e);
            }
        }
        #endregion Install Section

        #region check memory size
        /// <summary>
        /// Checks available memory capacity of Windows Mobile device before install process.
        /// </summary>
        /// <param name="appPath">the path of application to install</param>
        /// <returns>return the result of install (Cancel, Fail or None)</returns>
        private AStoreInstallError CheckAvailableMemory_WM(string appPath)
        {
            // Compares the package's local file size with the device's free memory; a read failure
            // is reported as DeviceNotConnected.
            if (!File.Exists(appPath))
            {
                AStoreLogger.Error(String.Format("[AStoreDeviceEngine] App file does not exists! File path : {0}", appPath));
                return AStoreInstallError.Fail;
            }

            long available = 0;
            long total = 0;
            long inSizeNeeded = 0;
            FileInfo fileInfo = null;

            try
            {
                _wmDevice.GetMemorySize(out available, out total);
                fileInfo = new FileInfo(appPath);
                if (fileInfo != null)
                {
                    inSizeNeeded = fileInfo.Length;
                }
                AStoreLogger.Information(String.Format("[AStoreDeviceEngine] Available : {0}, Total : {1}", available, total));
                AStoreLogger.Information(String.Format("[AStoreDeviceEngine] Required size for install : {0}", inSizeNeeded));
            }
            catch (Exception e)
            {
                AStoreLogger.Error(String.Format("[AStoreDeviceEngine] An exception has occurred while get memory size from device!"), e);
                return AStoreInstallError.DeviceNotConnected;
            }
            // Example: a 300000-byte package with 250000 bytes free gives LackMemory; no margin is
            // added for Windows Mobile.
            if (available < inSizeNeeded)
            {
                return AStoreInstallError.LackMemory;
            }
            return AStoreInstallError.None;
        }

        /// <summary>
        /// Checks available memory capacity of bada device before sideloading and install process.
        /// </summary>
        /// <param name="appPath">the path of application to install</param>
        /// <param name="realAppSize">the real size of application</param>
        /// <param name="appId">the appId of requested application</param>
        /// <returns>return the result of install (Cancel, Fail or None)</returns>
        private AStoreInstallError CheckAvailableMemory_Bada(string appPath, string realAppSize, AStoreApplType applType, string appId)
        {
            // Chooses the formula by the Bada version and, for the internal setting on newer
            // versions, also chooses the sideloading target; callers rely on
            // _badaSideloadingTarget being set here.
            if (!File.Exists(appPath))
            {
                AStoreLogger.Error(String.Format("[AStoreDeviceEngine] App file does not exists! File path : {0}", appPath));
                return AStoreInstallError.Fail;
            }

            // CS-4058, Device storage size of uninstalled app should be 0.
            if (_badaDeviceForModem.IsUninstalledApp(appId) == true)
            {
                AStoreLogger.Information(String.Format("[AStoreDeviceEngine] This app is uninstalled app!!!! so the storage size of this app is 0,  - appId : {0}", appId));
                return AStoreInstallError.None;
            }
            // Case CS-4096
            if (_badaDeviceForModem.IsUninstalledAllInstalledApp() == true)
            {
                AStoreLogger.Information(String.Format("[AStoreDeviceEngine] All installed app is uninstalled app!!!! so just need to check asking app file and license file size,  - appId : {0}", appId));
                return AStoreInstallError.None;
            }

            // The two checks above return None before any size is computed, so such installs skip
            // every memory test.
            FileInfo updateFileInfo = new FileInfo(appPath);
            long updateFileSize = 0;
            long totalRequiredSize = 0;
            long requiredSize = 0;
            long available = 0;
            long total = 0;
            // A null size converts to 0 and then falls back to the package size; a non-numeric one
            // throws FormatException out of this method.
            long realAppFileSize = Convert.ToInt64(realAppSize);

            string zirconiaUrl, deviceId, uuid;
            // The DRM flag only changes the default-version formula below.
            bool bDrmProduct = AStoreQuavilorDrmUtil.ParseContentsHeader(appPath, out zirconiaUrl, out deviceId, out uuid);

            try
            {
                updateFileSize = Convert.ToInt64(updateFileInfo.Length);
            }
            catch(Exception e)
            {
                AStoreLogger.Error(String.Format("[AStoreDeviceEngine] An exception has occurred while convert file length value! File length : {0}!", updateFileInfo.Length), e);
                return AStoreInstallError.Fail;
            }

            // Example: realAppSize "0" with a 100000-byte package makes both sizes 100000.
            if (realAppFileSize == (long)0)
            {
                realAppFileSize = updateFileSize;
            }

            // Theme apps under this version comparison always go to the OSP target and are checked
            // against the app partition using the sum of the real size and the package size.
            if (applType == AStoreApplType.Theme_App
                && AStoreDeviceEngineUtil.ComparePlatfromVersion("1.1.0", _badaOpenApiVer) == AStorePlatformVersionComparision.RightUpper)
            {
                _badaSideloadingTarget = TargetVolume.OSP;
                try
                {
                    _badaDeviceForModem.GetAppInstallPartitionMemorySize(_badaConnForMTPInternal, TargetVolume.Internal, out available, out total, PartitionType.App);
                    AStoreLogger.Information(String.Format("[AStoreDeviceEngine] Target Memory : {0}, Target Partition : {1}, Available : {2}, Total : {3}", "Internal", "App Partition", available, total));
                }
                catch (Exception e)
                {
                    AStoreLogger.Error(String.Format("[AStoreDeviceEngine] An exception has occurred while get memory size from device! Target memory : Internal / App Partition"), e);
                    return AStoreInstallError.DeviceNotConnected;
                }
                if ((realAppFileSize + updateFileSize) > available)
                {
                    return AStoreInstallError.LackMemory;
                }
                return AStoreInstallError.None;
            }
                        
            // Every other path starts from the device's install setting; the internal branch of
            // newer versions may then switch it to OSP.
            _badaSideloadingTarget = _badaInstallationSetting;
            // Version strings come from GetAStoreDeviceInfo; "1.0.0", empty or any unlisted value
            // falls into the default formula.
            switch(_badaOpenApiVer)
            {
                case "1.0.2":	//Old
                case "1.1.0":	//Old
                    // for denying installation abnormally. We add extra memory about 1024 bytes.
                    requiredSize = updateFileSize + Convert.ToInt64(Convert.ToDouble(updateFileSize, System.Globalization.CultureInfo.InvariantCulture) * 0.05, System.Globalization.CultureInfo.InvariantCulture) + 1024; // plus 5% and plus 1024 size;
                    // Both sizes get 5% plus 1024 bytes. Example: a 100000-byte package gives
                    // 106024 and a 200000-byte real size gives 211024; after the break their sum,
                    // 317024, must fit in the memory read below.
                    totalRequiredSize = realAppFileSize + Convert.ToInt64(Convert.ToDouble(realAppFileSize, System.Globalization.CultureInfo.InvariantCulture) * 0.05, System.Globalization.CultureInfo.InvariantCulture) + 1024; // plus 5% and plus 1024 size;
                    if(_badaInstallationSetting == TargetVolume.External)
                    {
                        try
                        {
                            _curDeviceHelper.GetMemorySize(_badaConnForMTPExternal, ref available, ref total);
                            AStoreLogger.Information(String.Format("[AStoreDeviceEngine] Target Memory : {0}, Target Partition : {1}, Available : {2}, Total : {3}", "External", "Media Partition", available, total));
                        }
                        catch (Exception e)
                        {
                            AStoreLogger.Error(String.Format("[AStoreDeviceEngine] An exception has occurred while get memory size from device! Target memory : External / Media Partition"), e);
                            return AStoreInstallError.DeviceNotConnected;
                        }
                    }
                    else
                    {
                        try
                        {
                            _curDeviceHelper.GetMemorySize(_badaConnForMTPInternal, ref available, ref total);
                            AStoreLogger.Information(String.Format("[AStoreDeviceEngine] Target Memory : {0}, Target Partition : {1}, Available : {2}, Total : {3}", "Internal", "Media Partition", available, total));
                        }
                        catch (Exception e)
                        {
                            AStoreLogger.Error(String.Format("[AStoreDeviceEngine] An exception has occurred while get memory size from device!"), e);
                            return AStoreInstallError.DeviceNotConnected;
                        }
                    }
                    // Older versions return through the shared check at the end of the method.
                    break;
                case "1.2.0":	//New EWD version
                case "2.0.0":
                    // Newer versions also subtract the size of the version already on the device,
                    // read from the device by app ID.
                    long currentAppSize = 0;
                    // applSize is totalRequiredSize
                    try
                    {
                        currentAppSize = _badaDeviceForModem.GetAppSize(appId);
                        AStoreLogger.Information(String.Format("[AStoreDeviceEngine] Installed App Size of {0} : {1}", appId, currentAppSize));
                    }
                    catch (Exception e)
                    {
                        AStoreLogger.Error(String.Format("[AStoreDeviceEngine] An exception has occurred while get app size from device!"), e);
                        return AStoreInstallError.DeviceNotConnected;
                    }
                    requiredSize = updateFileSize + Convert.ToInt64(Convert.ToDouble(updateFileSize, System.Globalization.CultureInfo.InvariantCulture) * 0.05, System.Globalization.CultureInfo.InvariantCulture) + 1024; // plus 5% and plus 1024 size;
                    AStoreLogger.Information(String.Format("[AStoreDeviceEngine] Required size for sideloading {0} : {1}", appId, requiredSize));
                    totalRequiredSize = realAppFileSize + Convert.ToInt64(Convert.ToDouble(realAppFileSize, System.Globalization.CultureInfo.InvariantCulture) * 0.05, System.Globalization.CultureInfo.InvariantCulture) + 1024; // plus 5% and plus 1024 size;
                    AStoreLogger.Information(String.Format("[AStoreDeviceEngine] Required size for install {0} : {1}", appId, totalRequiredSize));

                    // available space should be checked(external/internal)
                    if (_badaInstallationSetting == TargetVolume.External)
                    {
                        try
                        {
                            _curDeviceHelper.GetMemorySize(_badaConnForMTPExternal, ref available, ref total);
                            AStoreLogger.Information(String.Format("[AStoreDeviceEngine] Target Memory : {0}, Target Partition : {1}, Available : {2}, Total : {3}", "External", "Media Partition", available, total));
                        }
                        catch (Exception e)
                        {
                            AStoreLogger.Error(String.Format("[AStoreDeviceEngine] An exception has occurred while get memory size from device!"), e);
                            return AStoreInstallError.DeviceNotConnected;
                        }
                        // The external check is the combined padded total against external free
                        // space.
                        if ((requiredSize + totalRequiredSize) > available)
                        {
                            AStoreLogger.Information(String.Format("[AStoreDeviceEngine] Lack of memory to sideloading and install to external memory! Available in external : {0}, Required size : {1}", available, requiredSize + totalRequiredSize));
                            return AStoreInstallError.LackMemory;
                        }
                        return AStoreInstallError.None;
                    }
                    else
                    {
                        // Internal is chosen when more room would remain there. Example: internal
                        // 500000 free less a 100000-byte package leaves 400000; OSP 600000 less
                        // 211024 and an installed 50000 leaves 338976, so Internal wins and 317024
                        // must fit in 500000.
                        long availableInternal = 0;
                        long totalInternal = 0;
                        long availableOSP = 0;
                        long totalOSP = 0;
                        
                        // get internal available and total space
                        try
                        {
                            _curDeviceHelper.GetMemorySize(_badaConnForMTPInternal, ref availableInternal, ref totalInternal);
                            AStoreLogger.Information(String.Format("[AStoreDeviceEngine] Target Memory : {0}, Target Partition : {1}, Available : {2}, Total : {3}", "Internal", "Media Partition", availableInternal, totalInternal));
                            _badaDeviceForModem.GetAppInstallPartitionMemorySize(_badaConnForMTPInternal, TargetVolume.Internal, out availableOSP, out totalOSP, PartitionType.App);
                            AStoreLogger.Information(String.Format("[AStoreDeviceEngine] Target Memory : {0}, Target Partition : {1}, Available : {2}, Total : {3}", "Internal", "App Partition", availableInternal, totalInternal));
                        }
                        catch(Exception e)
                        {
                            AStoreLogger.Error(String.Format("[AStoreDeviceEngine] An exception has occurred while get app size from device!"), e);
                            return AStoreInstallError.DeviceNotConnected;
                        }

                        // check both are over space
                        if ((availableInternal - updateFileSize) > (availableOSP - totalRequiredSize - currentAppSize))
                        {
                            // for scenario of install to internal
                            _badaSideloadingTarget = TargetVolume.Internal;
                            if ((requiredSize + totalRequiredSize) > availableInternal)
                            {
                                AStoreLogger.Information(String.Format("[AStoreDeviceEngine] Lack of memory to sideloading and install to Internal memory! Available : {0}, Required size : {1}", availableInternal, requiredSize + totalRequiredSize));
                                return AStoreInstallError.LackMemory;
                            }
                        }
                        else
                        {
                            // for scenario of install to osp
                            _badaSideloadingTarget = TargetVolume.OSP;
                            // For OSP the installed app's current size is deducted from the free
                            // space before comparing with the padded total.
                            if ((requiredSize + totalRequiredSize) > (availableOSP - currentAppSize))
                            {
                                AStoreLogger.Information(String.Format("[AStoreDeviceEngine] Lack of memory to sideloading and install to OSP memory! Available : {0}, Required size : {1}", availableOSP, requiredSize + totalRequiredSize));
                                return AStoreInstallError.LackMemory;
                            }
                        }
                                               
                        // A further check of the padded package size against OSP space; when OSP
                        // was chosen, the installed total is first taken off that space.
                        long checkOSPFreespace = availableOSP;
                        if (_badaSideloadingTarget == TargetVolume.OSP)
                        {
                            checkOSPFreespace = checkOSPFreespace - totalRequiredSize;                            
                        }

                        // check update.pkg file size
                        if (currentAppSize != -1)
                        { 
                            // When the device returned a size other than -1, that size plus 5% of
                            // the package and 1024 is credited back. Example: 50000 installed and
                            // a 100000-byte package add 56024.
                            currentAppSize = currentAppSize + Convert.ToInt64(Convert.ToDouble(updateFileSize, System.Globalization.CultureInfo.InvariantCulture) * 0.05, System.Globalization.CultureInfo.InvariantCulture) + 1024;
                            checkOSPFreespace += currentAppSize;
                        }
                        if ((requiredSize) > (checkOSPFreespace))
                        {
                            AStoreLogger.Information(String.Format("[AStoreDeviceEngine] Lack of memory to sideloading and install to Internal memory! Available : {0}, Required size : {1}", checkOSPFreespace, requiredSize));
                            return AStoreInstallError.LackMemory;
                        }
                        return AStoreInstallError.None;
                    }
                default:    // old version
                    // DRM packages count the package twice. Example: 100000 bytes gives 200000 +
                    // 5000 + 1024 = 206024 against internal media space.
                    if (bDrmProduct)
                        requiredSize = (updateFileSize * 2) + Convert.ToInt64(Convert.ToDouble(updateFileSize) * 0.05) + 1024;
                    else
                        requiredSize = updateFileSize + Convert.ToInt64(Convert.ToDouble(updateFileSize) * 0.05) + 1024; // plus 5% and plus 1024 size;
                    try
                    {
                        _curDeviceHelper.GetMemorySize(_badaConnForMTPInternal, ref available, ref total);
                        AStoreLogger.Information(String.Format("[AStoreDeviceEngine] Target Memory : {0}, Target Partition : {1}, Available : {2}, Total : {3}", "Internal", "Media Partition", available, total));
                    }
                    catch(Exception e)
                    {
                        AStoreLogger.Error(String.Format("[AStoreDeviceEngine] An exception has occurred while get app size from device!"), e);
                        return AStoreInstallError.DeviceNotConnected;
                    }
                    if (requiredSize > available)
                    {
                        AStoreLogger.Information(String.Format("[AStoreDeviceEngine] Lack of memory to sideloading and install to Internal memory! Available : {0}, Required size : {1}", available, requiredSize));
                        return AStoreInstallError.LackMemory;
                    }
                    return AStoreInstallError.None;
            }

            // Reached only by "1.0.2" and "1.1.0", which compare the sum of both padded sizes with
            // the volume read in their branch.
            if ((requiredSize + totalRequiredSize) > available)
            {
                return AStoreInstallError.LackMemory;
            }
            return AStoreInstallError.None;
        }

        /// <summary>
        /// A single check against the internal media partition: the padded package plus the padded
        /// real size must fit. Example: 106024 + 211024 = 317024 needs at least that much free. The
        /// installed-size read is only logged here, but its failure still ends the check with
        /// DeviceNotConnected.
        /// </summary>
        private AStoreInstallError CheckAvailableMemory_SLP(string appPath, string realAppSize, AStoreApplType applType, string appId)
        {
            if (!File.Exists(appPath))
            {
                AStoreLogger.Error(String.Format("[AStoreDeviceEngine] App file does not exists! File path : {0}", appPath));
                return AStoreInstallError.Fail;
            }            

            FileInfo updateFileInfo = new FileInfo(appPath);
            long updateFileSize = 0L;
            long totalRequiredSize = 0L;
            long requiredSize = 0L;
            long available = 0L;
            long total = 0L;
            long realAppFileSize = Convert.ToInt64(realAppSize);

            string zirconiaUrl, deviceId, uuid;
            AStoreQuavilorDrmUtil.ParseContentsHeader(appPath, out zirconiaUrl, out deviceId, out uuid);

            try
            {
                updateFileSize = Convert.ToInt64(updateFileInfo.Length);
            }
            catch (Exception e)
            {
                AStoreLogger.Error(String.Format("[AStoreDeviceEngine] An exception has occurred while convert file length value! File length : {0}!", updateFileInfo.Length), e);
                return AStoreInstallError.Fail;
            }

            if (realAppFileSize == (long)0)
            {
                realAppFileSize = updateFileSize;
            }


            long installedAppSize = 0L;
            // applSize is totalRequiredSize
            try
            {
                installedAppSize = _badaDeviceForModem.GetAppSize(appId);
                AStoreLogger.Information(String.Format("[AStoreDeviceEngine] Installed App Size of {0} : {1}", appId, installedAppSize));
            }
            catch (Exception e)
            {
                AStoreLogger.Error(String.Format("[AStoreDeviceEngine] An exception has occurred while get app size from device!"), e);
                return AStoreInstallError.DeviceNotConnected;
            }
            // Same padding as the Bada check: 5% of each size plus 1024 bytes.
            requiredSize = updateFileSize + Convert.ToInt64(Convert.ToDouble(updateFileSize, System.Globalization.CultureInfo.InvariantCulture) * 0.05, System.Globalization.CultureInfo.InvariantCulture) + 1024; // plus 5% and plus 1024 size;
            totalRequiredSize = realAppFileSize + Convert.ToInt64(Convert.ToDouble(realAppFileSize, System.Globalization.CultureInfo.InvariantCulture) * 0.05, System.Globalization.CultureInfo.InvariantCulture) + 1024; // plus 5% and plus 1024 size;
            try
            {
                _curDeviceHelper.GetMemorySize(_badaConnForMTPInternal, ref available, ref total);
                AStoreLogger.Information(String.Format("[AStoreDeviceEngine] Target Memory : {0}, Target Partition : {1}, Available : {2}, Total : {3}", "Internal", "Media Partition", available, total));
            }
            catch (Exception e)
            {
                AStoreLogger.Error(String.Format("[AStoreDeviceEngine] An exception has occurred while get app size from device!"), e);
                return AStoreInstallError.DeviceNotConnected;
            }

            // See a CS-8356
            if ((requiredSize + totalRequiredSize) > available)
            {
                AStoreLogger.Information(String.Format("[AStoreDeviceEngine] Lack of memory to sideloading and install to Internal memory! Available : {0}, Required size : {1}", available, requiredSize + totalRequiredSize));
                return AStoreInstallError.LackMemory;
            }
                        
            return AStoreInstallError.None;
        }
        #endregion check memory size

        #region utility function
        /// <summary>
        /// Picks the device folder for the transfer from the "Contents" profile. Theme apps always
        /// use the OSP property; otherwise the install setting decides, and Internal further
        /// depends on the target chosen by the memory check. An unmatched setting, a missing
        /// profile or an exception gives an empty string.
        /// </summary>
        private string GetSideloadingPath()
        {
            try
            {
                IDeviceProfile deviceProfile = _currentDevInstance.GetDeviceProfile("Contents");

                if (deviceProfile == null)
                {
                    AStoreLogger.Error(String.Format("[AStoreDeviceEngine] Failed to get device profile from {0}", GetDeviceId(_currentDevInstance)));
                    return string.Empty;
                }

                string sideloadingPath = string.Empty;
                // Must match the choice made for the transfer and for RemoveSideloadingFolder,
                // which repeats this same theme test.
                TargetVolume currentInstallationSetting = _jobManager.GetCurrentJobType() == AStoreApplType.Theme_App ? TargetVolume.OSP : _badaInstallationSetting;

                switch (currentInstallationSetting)
                {
                    case TargetVolume.External:
                        sideloadingPath = deviceProfile.GetPropertyValue(86017);
                        break;
                    case TargetVolume.Internal:
                        if (_badaSideloadingTarget == TargetVolume.Internal)
                            sideloadingPath = deviceProfile.GetPropertyValue(86016);
                        else
                            sideloadingPath = deviceProfile.GetPropertyValue(86021);
                        break;
                    case TargetVolume.OSP:
                        sideloadingPath = deviceProfile.GetPropertyValue(86021);
                        break;
                }
                
                return sideloadingPath;
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] An exception has occured while get sideloading path from device profile!", e);
                return string.Empty;
            }
        }

        /// <summary>
        /// Deletes the sideloading folder on the same volume choice GetSideloadingPath used,
        /// converting forward slashes to backslashes first; failures are only logged.
        /// </summary>
        private void RemoveSideloadingFolder()
        {
            string sideloadingFolder = GetSideloadingPath();
            sideloadingFolder = sideloadingFolder.Replace('/', '\\');
            // Read from the current job, so this must run before the job is cleared, as it does in
            // every callback path.
            TargetVolume currentInstallationSetting = _jobManager.GetCurrentJobType() == AStoreApplType.Theme_App ? TargetVolume.OSP : _badaInstallationSetting;

            try
            {
                switch (currentInstallationSetting)
                {
                    case TargetVolume.External:
                        _curDeviceHelper.Delete(_badaConnForMTPExternal, sideloadingFolder, null, null);
                        break;
                    case TargetVolume.Internal:
                        if (_badaSideloadingTarget == TargetVolume.Internal)
                            _curDeviceHelper.Delete(_badaConnForMTPInternal, sideloadingFolder, null, null);
                        else
                            _curDeviceHelper.Delete(_badaConnForMTPOsp, sideloadingFolder, null, null);
                        break;
                    case TargetVolume.OSP:
                        _curDeviceHelper.Delete(_badaConnForMTPOsp, sideloadingFolder, null, null);
                        break;
                }

                AStoreLogger.Information("[AStoreDeviceEngine] Sideloading path has been removed from device.");
            }
            catch (Exception ioe)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] An exception has occurred while remove sideloading folder in the device!", ioe);
            }
        }

        /// <summary>
        /// Returns the device's connection list only when it is a supported device; the support
        /// check also rebuilds the group dictionary as a side effect.
        /// </summary>
        private List<IDeviceConnectionInfo> GetDeviceConnection(IDeviceInfo device)
        {
            if (device == null)
            {
                return null;
            }

            List<IDeviceConnectionInfo> dciList = null;

            try
            {
                if (IsSupportedDevice(GetDeviceId(device)))
                {
                    dciList = device.DeviceConnectionList;
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error(string.Format("[AStoreDeviceEngine] An exception has occurred while get device connections from {0} device!", GetDeviceId(device)), e);
            }

            return dciList;
        }

        /// <summary>
        /// With no Windows Mobile service the Bada/SLP service's connection is used. Otherwise the
        /// first connection of the held device is used, and an unsupported device or an empty list
        /// gives Unknown. A null service throws and is caught, also giving Unknown.
        /// </summary>
        private AStorePlatformType GetDevicePlatform()
        {
            try
            {
                if (_wmDevice == null)
                {
                    return GetDevicePlatform(_badaDeviceForModem.GetConnection());
                }
                else
                {
                    List<IDeviceConnectionInfo> dciList = GetDeviceConnection(_currentDevInstance);
                    IDeviceConnectionInfo onlyConn = null;

                    if (dciList != null && dciList.Count > 0)
                    {
                        onlyConn = dciList[0];

                        return GetDevicePlatform(onlyConn);
                    }
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] An exception has occurred while get device platform from device profile!", e);
            }
            return AStorePlatformType.Unknown;
        }

        /// <summary>
        /// The platform text read from the "Device" profile is matched exactly and
        /// case-sensitively; "SLP" and "Linux" both map to SLP, and anything else, or any
        /// exception, gives Unknown.
        /// </summary>
        private AStorePlatformType GetDevicePlatform(IDeviceConnectionInfo conn)
        {
            try
            {
                IDeviceProfile deviceInfo = conn.Parent.GetDeviceProfile("Device");

                string platform = deviceInfo.GetPropertyValue(4);

                switch (platform)
                {
                    case "Windows Mobile":
                        return AStorePlatformType.Windows_Mobile;
                    case "Symbian":
                        return AStorePlatformType.Symbian;
                    case "BADA":
                        return AStorePlatformType.Bada;
                    case "SLP": /* case of 'SLP 30'. Actually platfrom value of IDeviceProfile is LINUX instead of SLP, but for safe, I add this case. */
                    case "Linux":
                        return AStorePlatformType.SLP;
                    default:
                        return AStorePlatformType.Unknown;
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] An exception has occurred while get device platform from device profile!", e);
                return AStorePlatformType.Unknown;
            }
        }

        /// <summary>
        /// Reads the limit for the app type from the "Contents" profile and parses it; widgets use
        /// their own property, and every other type shares one. Any failure, including an
        /// unparsable value, returns 0.
        /// </summary>
        private int GetMaxInstallationCount(AStoreApplType appType)
        {
            string maxInsatllationCountString = string.Empty;

            try
            {
                IDeviceProfile deviceInfo = _currentDevInstance.GetDeviceProfile("Contents");
                
                switch (appType)
                {
                    case AStoreApplType.Native_App:
                    case AStoreApplType.Java_App:
                    case AStoreApplType.Agent_App:
                    case AStoreApplType.Theme_App:
                        maxInsatllationCountString = deviceInfo.GetPropertyValue(86018);
                        break;
                    case AStoreApplType.Native_Widget:
                        maxInsatllationCountString = deviceInfo.GetPropertyValue(86019);
                        break;
                    default:
                        maxInsatllationCountString = deviceInfo.GetPropertyValue(86018);
                        break;
                }

                AStoreLogger.Information(String.Format("[AStoreDeviceEngine] Max installation count for {0} type : {1}", appType, maxInsatllationCountString));
                   
                return int.Parse(maxInsatllationCountString);
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] An exception has occurred while get max installation count from device profile!", e);
                return 0;
            }
        }

        /// <summary>
        /// Builds the light information shown in the device-selection popup without touching any
        /// device service, because no service exists yet for a device that has not been chosen.
        /// </summary>
        private AStoreDeviceInfo GetAStoreDeviceInfoForDeviceSelection(IDeviceInfo device)
        {
            AStoreDeviceInfo currDeviceInfo = new AStoreDeviceInfo();

            try
            {
                currDeviceInfo.DeviceID = AStoreDeviceUtil.AdjustDeviceName(GetDeviceId(device));
                currDeviceInfo.DeviceName = device.DisplayName;
                currDeviceInfo.IMEI = device.IMEI;
                currDeviceInfo.PhoneNum = device.PhoneNumber;

                // An empty phone number is replaced with the literal zeros string so the popup
                // always has a value.
                if (String.IsNullOrEmpty(currDeviceInfo.PhoneNum))
                {
                    currDeviceInfo.PhoneNum = "00000000000";
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] An exception has occurred while get AStoreDeviceInfo from IDeviceInfo!", e);
                currDeviceInfo = null;
            }

            return currDeviceInfo;
        }

        /// <summary>
        /// Queries the platform service created just before, so it must run after
        /// CreateAStoreDeviceInstance. A null device or a missing PC link returns null, and every
        /// catch returns null so the connect handler reports InvalidConnection.
        /// </summary>
        private AStoreDeviceInfo GetAStoreDeviceInfo(IDeviceInfo device)
        {
            if (device == null)
            {
                return null;
            }

            AStoreDeviceInfo currDeviceInfo = new AStoreDeviceInfo();

            try
            {
                IDeviceConnectionInfo conn = device.GetPCLinkConnection();
                if (conn == null)
                {
                    AStoreLogger.Error(String.Format("[AStoreDeviceEngine] An error has occurred while get device connection for {0} device!", device.ModelName));
                    return null;
                }
                
                AStorePlatformType platform = GetDevicePlatform(conn);

                currDeviceInfo.DeviceID = AStoreDeviceUtil.AdjustDeviceName(GetDeviceId(device));
                currDeviceInfo.DeviceName = device.DisplayName;

                // Uses the group of the device checked last by IsSupportedDevice; a device not in
                // the dictionary gets an empty group.
                if (_storeSupportedDeviceDic.ContainsKey(currDeviceInfo.DeviceID) == true)
                {
                    currDeviceInfo.DeviceGroup = _storeSupportedDeviceDic[currDeviceInfo.DeviceID];
                }
                else
                {
                    currDeviceInfo.DeviceGroup = string.Empty;
                }

                string openAPIver = string.Empty;
                string[] tempVer = null;
                switch (platform)
                {
                    case AStorePlatformType.Windows_Mobile:
                    case AStorePlatformType.Symbian:
                        currDeviceInfo.IMEI = _wmDevice.GetIMEI();
                        currDeviceInfo.IMSI = _wmDevice.GetIMSI();
                        // An empty IMSI leaves both network codes unset.
                        if (!currDeviceInfo.IMSI.Equals(String.Empty))
                        {
                            // IMSI characters 1–3 are taken as GALSAREN and 4–5 as MNC:
                            // "123456789012345" gives "123" and "45". A shorter IMSI throws, and
                            // the device gets no info.
                            currDeviceInfo.GALSAREN = currDeviceInfo.IMSI.Substring(0, 3);
                            currDeviceInfo.MNC = currDeviceInfo.IMSI.Substring(3, 2);
                        }
                        currDeviceInfo.CSC = string.Empty;   // WM uses CSC with prefix. We use IMEI, so CSC is empty.
                        currDeviceInfo.PhoneNum = string.Empty;

                        currDeviceInfo.Platform = platform;
                        break;
                    case AStorePlatformType.Bada:
                        _badaDeviceForModem.AppListCount();

                        currDeviceInfo.IMEI = _badaDeviceForModem.GetIMEI();
                        currDeviceInfo.PhoneNum = _badaDeviceForModem.GetPhoneNumber();
                        currDeviceInfo.Platform = platform;

                        currDeviceInfo.IMSI = _badaDeviceForModem.GetIMSI();
                        currDeviceInfo.GALSAREN = _badaDeviceForModem.GetGALSAREN();
                        currDeviceInfo.MNC = _badaDeviceForModem.GetMNC();

                        // The CSC is fetched only when the device returned a non-empty MNC.
                        if (!String.IsNullOrEmpty(currDeviceInfo.MNC))
                            currDeviceInfo.CSC = _badaDeviceForModem.GetCSC();

                        openAPIver = _badaDeviceForModem.GetOpenApiVersion();

                        // An empty version on Bada defaults the engine to "1.0.0" with the
                        // Internal setting, without asking the device for its setting.
                        if (String.IsNullOrEmpty(openAPIver))
                        {
                            currDeviceInfo.PlatformVer = _badaOpenApiVer = "1.0.0"; // Default setting (for B2B)
                            _badaInstallationSetting = TargetVolume.Internal;
                        }
                        else
                        {
                            // Example: "1.2.0_abc" gives "1.2.0", "2.0-x" gives "2.0", which is
                            // widened to "2.0.0" so the memory check finds its case.
                            tempVer = openAPIver.Split(new char[] { '_', '-' });
                            currDeviceInfo.PlatformVer = _badaOpenApiVer = tempVer[0] == "2.0" ? "2.0.0" : tempVer[0];
                            _badaInstallationSetting = _badaDeviceForModem.GetInstallationSetting();
                        }

                        AStoreLogger.Information(String.Format("[AStoreDeviceEngine] Current platform version for bada device {0} : {1}.", currDeviceInfo.DeviceID, _badaOpenApiVer));
                        AStoreLogger.Information(String.Format("[AStoreDeviceEngine] Current installation setting : {0}.", _badaInstallationSetting.ToString()));

                        break;
                    case AStorePlatformType.SLP:
                        _badaDeviceForModem.AppListCount();

                        currDeviceInfo.IMEI = _badaDeviceForModem.GetIMEI();
                        currDeviceInfo.PhoneNum = _badaDeviceForModem.GetPhoneNumber();
                        currDeviceInfo.Platform = platform;

                        currDeviceInfo.IMSI = _badaDeviceForModem.GetIMSI();
                        currDeviceInfo.GALSAREN = _badaDeviceForModem.GetGALSAREN();
                        currDeviceInfo.MNC = _badaDeviceForModem.GetMNC();

                        if (!String.IsNullOrEmpty(currDeviceInfo.MNC))
                            currDeviceInfo.CSC = _badaDeviceForModem.GetCSC();

                        openAPIver = _badaDeviceForModem.GetOpenApiVersion(); // 1.0_Profile_6
                        // Only the text before the first underscore is kept, as in the existing
                        // example.
                        tempVer = openAPIver.Split(new char[] { '_' });
                        currDeviceInfo.PlatformVer = _slpPlatformVer = tempVer[0];

                        AStoreLogger.Information(String.Format("[AStoreDeviceEngine] Current platform version for SLP device {0} : {1}.", currDeviceInfo.DeviceID, _badaOpenApiVer));

                        break;
                    default:
                        currDeviceInfo = null;
                        break;
                }

                AStoreLogger.Information(String.Format("[AStoreDeviceEngine] AStoreDeviceInfo has been created successfully from {0} device.", currDeviceInfo.DeviceID));
            }
            catch (FileNotFoundException e)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] An exception has occurred while get AStoreDeviceInfo for Windows Mobile device! Check IAppSideLoading exception!", e);
                currDeviceInfo = null;
            }
            catch (COMException e)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] An exception has occurred while get AStoreDeviceInfo for bada/SLP device! Check IAppSideLoading exception!", e);
                currDeviceInfo = null;
            }
            catch (Exception e)
            {
                AStoreLogger.Error(String.Format("[AStoreDeviceEngine] An exception has occurred while get AStoreDeviceInfo from {0} device!", currDeviceInfo.DeviceID), e);
                currDeviceInfo = null;
            }
            return currDeviceInfo;
        }

        /// <summary>
        /// Queries the device center afresh and keeps every connected device that passes
        /// IsSupportedDevice, in the center's order.
        /// </summary>
        private List<IDeviceInfo> GetSupportedDeviceList()
        {
            List<IDeviceInfo> listDevices = new List<IDeviceInfo>();
            IList<IDeviceInfo> connectedList = this._deviceCenter.GetConnectedDeviceList();

            foreach (IDeviceInfo device in connectedList)
            {
                if (IsSupportedDevice(GetDeviceId(device)))
                    listDevices.Add(device);
            }
            return listDevices;
        }

        /// <summary>
        /// Connects selected device
        /// </summary>
        /// <param name="selectedDevice">the device that user selected</param>
        private void DeviceConnectProcessFromPopup(IDeviceInfo selectedDevice)
        {
            // Given to the selection popup as its callback; it runs the normal connect handler, so
            // the single-device and flag guards apply to the chosen device too.
            try
            {
                if (selectedDevice != null)
                {
                    DeviceCenter_OnDeviceConnected(_deviceCenter.GetDeviceHelper(selectedDevice));
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] An exception has occured while connect device from popup.", e);
            }
        }

        /// <summary>
        /// Creates AStoreDeviceInfo instance and IDeviceHelper for device (Windows Mobile, Bada, SLP)
        /// </summary>
        /// <param name="device">the target device instance for creation</param>
        /// <returns>TRUE If the intance is created successfully, FALSE Otherwise.</returns>
        private bool DeviceConnectProcess(IDeviceInfo device)
        {
            // Gate for the connect handler: unsupported devices are reported and refused,
            // supported ones get their platform service created.
            try
            {
                if (!IsSupportedDevice(GetDeviceId(device)))
                {
                    // CS 18503, CS 18785
                    // Need to ignore the USB3.0 Sync. When PC draws the electricity the USB Mass Storage from device(filesystem), Kies receives a connected event with an empty connection list.
                    // Device ignores this event on AStore.

                    if (device.DeviceConnectionList.Count == 0)
                        return false;

                    AStoreLogger.Information(string.Format("[AStoreDeviceEngine] {0} device is not supported by current store.", GetDeviceId(device)));
                    // Only Android devices carry information in the NotSupported event; any other
                    // unsupported device sends null.
                    AStoreDeviceInfo currDevInfo = null;
                    // Related CS-1899
                    if (device.Platform.ToLower() == "android")
                    {
                        AStoreLogger.Information(string.Format("[AStoreDeviceEngine] {0} device is ANDROID device.", GetDeviceId(device)));

                        currDevInfo = new AStoreDeviceInfo();
                        currDevInfo.Platform = AStorePlatformType.Android;
                    }

                    astoreDeviceChangedEvent(this, new AStoreDeviceEventArgs(AStoreDeviceIs.NotSupported, currDevInfo));

                    return false;
                }

                if (!CreateAStoreDeviceInstance(device))
                {
                    AStoreLogger.Information("[AStoreDeviceEngine] Failed to create device instance!");
                    return false;
                }

                AStoreLogger.Information("[AStoreDeviceEngine] Devie instance has been created successfully.");
                return true;
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreDeviceEngine] An exception has occurred while create device instance!", e);
                return false;
            }
        }

        /// <summary>
        /// Displays device selection popup
        /// </summary>
        private void RaiseDeviceSelectionPopup()
        {
            // Builds two lists with matching indexes: each supported device and its selection
            // information. Nothing is shown, and so nothing connects, when no popup handler is
            // subscribed.
            try
            {
                AStorePopupEventHandler requestPopupEventHandler = this.requestPopupEvent;
                List<IDeviceInfo> listDevices = new List<IDeviceInfo>();
                IList<IDeviceInfo> connectedList = this._deviceCenter.GetConnectedDeviceList();
                List<AStoreDeviceInfo> listAStoreDeviceInfo = new List<AStoreDeviceInfo>();

                if (requestPopupEventHandler != null)
                {
                    AStoreDeviceInfo dInfo;
                    foreach (IDeviceInfo device in connectedList)
                    {
                        // Check store supported device
                        if (IsSupportedDevice(GetDeviceId(device)))
                        {
                            listDevices.Add(device);
                            dInfo = GetAStoreDeviceInfoForDeviceSelection(device);
                            listAStoreDeviceInfo.Add(dInfo);
                        }
                    }
                    requestPopupEventHandler(this, new AStorePopupDeviceSelectionEventArgs(AStorePopupIs.DeviceSelection, DeviceConnectProcessFromPopup, listDevices, listAStoreDeviceInfo));
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error(String.Format("[AStoreDeviceEngine] An exception has occurred while display device selection popup!"), e);
            }
        }
        /// <summary>
        /// Raises sideloading event
        /// </summary>
        /// <param name="progress">progress rate of sideloading process</param>
        /// <param name="status">sideloading process result (Sideloading, SideloadingSuccess, SideloadingFail)</param>
        /// <param name="err">the type of error (DeviceNotConnected, LackMemory, Fail, None)</param>
        /// <param name="isPop">whether the front of job queue element is removed</param>
        private void SendSideloadingEvent(int progress, AStoreInstallStatus status, AStoreInstallError err, Boolean isPop)
        {
            // With isPop true the front of the queue is removed before the event is raised; this
            // is how failures before the job becomes current drop the job DoInstall pushed.
            if (isPop)
                _jobManager.Pop();

            if (astoreSideloadingEvent != null)
                astoreSideloadingEvent(this, new AStoreSideloadingEventArgs(progress, status, err));
        }

        /// <summary>
        /// Raises install event
        /// </summary>
        /// <param name="status">install process result (InstallSuccess, InstallFail, Installing)</param>
        /// <param name="err">the type of error (Fail, DeviceNotConnected, ExceedMaxAppCount, InstallingOtherApp, LackMemory, LicenseFileError, RecvPhoneCall Uninstalling, UnusableAppPackage)</param>
        private void SendInstallEvent(AStoreInstallStatus status, AStoreInstallError err)
        {
            // Raised only when a handler is subscribed; the status and error are passed through
            // unchanged.
            if (astoreInstallEvent != null)
                astoreInstallEvent(this, new AStoreInstallEventArgs(status, err));
        }

        #endregion Utility functions

        /// <summary>
        /// Unsubscribes first so no new device events arrive, flags a running transfer for cancel,
        /// then tears down services and disposes the job manager through
        /// RemoveAStoreDeviceInstance.
        /// </summary>
        public void Dispose()
        {
            _deviceCenter.OnDeviceConnected -= new DeviceEventHandler(DeviceCenter_OnDeviceConnected);
            _deviceCenter.OnDeviceDisconnected -= new DeviceEventHandler(DeviceCenter_OnDeviceDisconnected);

            if (_jobManager.GetCurrentJob() != null && _jobManager.GetCurrentJobStatus() == AStoreInstallStatus.Sideloading)
            {
                _isSideloadingCancel = true;
            }
            RemoveAStoreDeviceInstance();
        }
    }
}
