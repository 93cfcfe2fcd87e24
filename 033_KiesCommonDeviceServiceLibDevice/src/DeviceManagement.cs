// The device manager root (IDeviceManagement) of the Kies line, made from the interface, the core
// handler and the calls that devices make on their parent. It owns
// the core event handler (CoreDeviceManagerHandler, the hidden window the native device manager
// reports to), makes a Device for each connection the core opens, keeps the device lists and
// passes the core's events on as ConnectionEvent / DisConnectedEvent. The device data service
// that devices reach through DeviceDataService lives in the data service part, which builds on
// this one, so its creator hands it in.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using Microsoft.Win32;
using Kies.Common.DeviceServiceLib.DeviceManagement.CoreWraper;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Interface.Device;
using IDeviceProfile = Kies.Interface.Device.IDeviceProfile;

namespace Kies.Common.DeviceServiceLib.DeviceManagement
{
    public class DeviceManagement : IDeviceManagement
    {
        /// <summary>
        /// Registry path under HKEY_CURRENT_USER that ResetDeviceDB deletes as a whole tree.
        /// </summary>
        private const string DeviceDBKey = "Software\\Quavilor\\Kies\\DeviceDB";

        /// <summary>
        /// Owned here: it is created in the constructor and closed in Dispose.
        /// </summary>
        private CoreDeviceManagerHandler _deviceManagerCore;
        /// <summary>
        /// Real devices, one entry per physical device; a composite device holds several
        /// connections in its one entry.
        /// </summary>
        private List<IDevice> _deviceList = new List<IDevice>();
        /// <summary>
        /// Nothing in this class adds to this list; DeviceDummyList exposes the list itself to
        /// callers.
        /// </summary>
        private List<IDevice> _dummyList = new List<IDevice>();

        /// <summary>
        /// USB hardware id tail of the device closed for the firmware update; the handler clears it
        /// when the device comes back in firmware mode.
        /// </summary>
        public string _fusUSBHWID = "";

        /// <summary>
        /// Carries both connection progress and every forwarded core event; the sender is the
        /// device when one is found, and this object otherwise.
        /// </summary>
        public event EventHandler<DeviceManagementEventArgs> ConnectionEvent;
        /// <summary>
        /// Raised only when the last connection of a device goes away, with the device as sender.
        /// </summary>
        public event EventHandler<DeviceManagementEventArgs> DisConnectedEvent;

        /// <summary>
        /// Subscriptions are made once here, so each core event reaches the listeners exactly once
        /// through this object.
        /// </summary>
        public DeviceManagement()
        {
            // Both lists start empty and hold CompositeID strings.
            CanceledList = new List<string>();
            MMDACallingList = new List<string>();

            _deviceManagerCore = new CoreDeviceManagerHandler();
            // The core handler gets a back reference to this object.
            _deviceManagerCore._Parent = this;
            _deviceManagerCore.Connected += DeviceManagerCore_Connected;
            _deviceManagerCore.Disconnected += DeviceManagerCore_Disconnected;

            // The other core events reach the listeners under the error code of the same name.
            Forward(CoreDeviceManagerHandler.NotimessageEvent, DeviceManagementErrorCode.NotifyMessage);
            Forward(CoreDeviceManagerHandler.ErrorEvent, DeviceManagementErrorCode.Error);
            Forward(CoreDeviceManagerHandler.UnknownErrorEvent, DeviceManagementErrorCode.UnknownError);
            Forward(CoreDeviceManagerHandler.NoSIMErrorEvent, DeviceManagementErrorCode.NoSIMError);
            Forward(CoreDeviceManagerHandler.SubUserErrorEvent, DeviceManagementErrorCode.SubUserError);
            Forward(CoreDeviceManagerHandler.ConnectionAniStartEvent, DeviceManagementErrorCode.ConnectionAniStart);
            Forward(CoreDeviceManagerHandler.ConnectionAniEndEvent, DeviceManagementErrorCode.ConnectionAniEnd);
            Forward(CoreDeviceManagerHandler.UMSAddedEvent, DeviceManagementErrorCode.UMSAdded);
            Forward(CoreDeviceManagerHandler.UMSRemovedEvent, DeviceManagementErrorCode.UMSRemoved);
            Forward(CoreDeviceManagerHandler.SelectModeOnDeviceEvent, DeviceManagementErrorCode.SelectWantModeOnDevice);
            Forward(CoreDeviceManagerHandler.NotSupportDeviceEvent, DeviceManagementErrorCode.NotSupportDevice);
            Forward(CoreDeviceManagerHandler.Kies3NotSupportDeviceEvent, DeviceManagementErrorCode.Kies3NotSupportDevice);
            Forward(CoreDeviceManagerHandler.Kies4SupportDeviceEvent, DeviceManagementErrorCode.Kies4SupportDevice);
            Forward(CoreDeviceManagerHandler.KiesUpgradeSupportDeviceEvent, DeviceManagementErrorCode.KiesUpgradeSupportDevice);
            Forward(CoreDeviceManagerHandler.KiesNotifySupportDeviceEvent, DeviceManagementErrorCode.KiesNotifySupportDevice);
            Forward(CoreDeviceManagerHandler.NotSupportPTPModeEvent, DeviceManagementErrorCode.NotSupportPTPMode);
            Forward(CoreDeviceManagerHandler.DetectedErrorDevicesEvent, DeviceManagementErrorCode.DetectedErrorDevices);
            Forward(CoreDeviceManagerHandler.ProgressBeginEvent, DeviceManagementErrorCode.RecoveryProgressBegin);
            Forward(CoreDeviceManagerHandler.ProgressRunningEvent, DeviceManagementErrorCode.RecoveryProgressRunning);
            Forward(CoreDeviceManagerHandler.ProgressEndEvent, DeviceManagementErrorCode.RecoveryProgressEnd);
            Forward(CoreDeviceManagerHandler.NotinstalledActiveSync, DeviceManagementErrorCode.ActiveSyncError);
            Forward(CoreDeviceManagerHandler.PrepareServiceDeviceEvent, DeviceManagementErrorCode.PrepareServiceDevice);
            Forward(CoreDeviceManagerHandler.SerialDeviceItemEvent, DeviceManagementErrorCode.SerialDeviceEvent);
        }

        /// <summary>
        /// Turns a core routed event into ConnectionEvent with a fixed code. If the args are not
        /// the core's wrapper type, the message is empty, the core code and instance id stay unset,
        /// and the sender is this object. Otherwise the sender is the device that owns that
        /// connection id, or this object when no device does.
        /// </summary>
        private void Forward(RoutedEvent routedEvent, DeviceManagementErrorCode code)
        {
            _deviceManagerCore.AddHandler(routedEvent, new RoutedEventHandler(delegate(object sender, RoutedEventArgs e)
            {
                DeviceEventArgsFromCoreWraper args = e as DeviceEventArgsFromCoreWraper;
                DeviceManagementEventArgs dmArgs = new DeviceManagementEventArgs(code, args == null ? "" : args.Message);
                if (args != null)
                {
                    dmArgs.CoreErrorCode = args.ErrorCode;
                    dmArgs.InstanceID = args.instance_id;
                }
                FireConnectionEvent(args == null ? null : FindDevice(args.DeviceID), dmArgs);
            }));
        }

        #region core events

        private void DeviceManagerCore_Connected(object sender, RoutedEventArgs e)
        {
            // This is a direct cast, not as, so an event with any other args type throws here.
            DeviceEventArgsFromCoreWraper args = (DeviceEventArgsFromCoreWraper)e;
            int did = args.DeviceID;

            // Firmware-mode connections are reported at once and never added to the lists;
            // FindDevice may return null, and then the event comes from this object.
            if (args.Message == "DEVICE_EVENT_FIRMWARE")
            {
                FireConnectionEvent(FindDevice(did), new DeviceManagementEventArgs(DeviceManagementErrorCode.ConnectedForFirmware, args.Message));
                return;
            }
            // Any other message, or a preopened id that a device already holds, is ignored, so a
            // repeated notification never adds the connection twice.
            if (args.Message != "DEVICE_EVENT_PREOPENED" || FindDevice(did) != null)
                return;

            // The connections of one composite device share its USB hardware id.
            Device device = null;
            // The first listed composite Device with the same id is reused; a connection that is
            // not composite always gets a new Device.
            if (IsCompositeDevice(did))
            {
                string compositeID = CDeviceInfo.GetDBProperty(did, "USBHARDWAREID");
                device = _deviceList.OfType<Device>().FirstOrDefault(d => d.IsCompositeDevice && d.CompositeID == compositeID);
            }
            if (device == null)
            {
                device = CreateDevice(did);
                device._parent = this;
                // IsWaiting stays true until ConnectedCompleteProcess or RaiseConnectEvent clears
                // it.
                device.IsWaiting = true;
                _deviceList.Add(device);
            }
            // The connection is added to the device whether the device is new or reused.
            device.AddChildConnection(did);

            // A device whose CompositeID is in CanceledList stays listed but gets no Connected
            // event from here.
            if (!IsCanceled(device))
                ConnectedCompleteProcess(device, false);
        }

        private void DeviceManagerCore_Disconnected(object sender, RoutedEventArgs e)
        {
            DeviceEventArgsFromCoreWraper args = (DeviceEventArgsFromCoreWraper)e;
            // Only the final disconnected state is handled; other state messages are dropped.
            if (args.Message != "DEVICE_STATE_DISCONNECTED")
                return;

            Device device = FindDevice(args.DeviceID) as Device;
            if (device == null)
                return;

            IDeviceConnection connection = FindConnection(device, args.DeviceID);
            // The device stays listed while it still has connections; when the last one goes, the
            // device is dropped and DisConnectedEvent is raised.
            device.RemoveConnection(connection);
            if (device.DeviceConnectionList.Count == 0)
            {
                _deviceList.Remove(device);
                if (DisConnectedEvent != null)
                    DisConnectedEvent(device, new DeviceManagementEventArgs(DeviceManagementErrorCode.Disconnected, args.Message));
            }
        }

        /// <summary>
        /// The device class follows the connection type that the core stored for the id.
        /// </summary>
        private Device CreateDevice(int did)
        {
            // Checks run in order and the first match wins: MP3 type, then the Symbian and WM
            // connection types, then UMS_MMDA (composite or not), then any other composite as
            // OBEX, and a plain Device last. Example: a composite with CONNECTIONTYPE UMS_MMDA
            // becomes MmdaCompositeDevice, never ObexCompositeDevice.
            string connectionType = CDeviceInfo.GetDBProperty(did, "CONNECTIONTYPE");
            if (CDeviceInfo.GetDBProperty(did, "TYPE") == "MP3")
                return new MP3Device(did);
            if (connectionType == "SYMBIAN_S60")
                return new SymbianDevice(did);
            if (connectionType == "WM")
                return new WindowMobileDevice(did);
            if (IsKookpanMMDA(did))
                return IsCompositeDevice(did) ? (Device)new MmdaCompositeDevice(did) : new MmdaDevice(did);
            if (IsCompositeDevice(did))
                return new ObexCompositeDevice(did);
            return new Device(did);
        }

        private bool IsCanceled(IDevice device)
        {
            // The cast throws for an IDevice that is not a Device.
            return CanceledList.Contains(((Device)device).CompositeID);
        }

        #endregion

        #region lookups

        private IDevice FindDevice(int did)
        {
            // Real devices are searched before dummies, so a connection id held by both resolves
            // to the real device.
            return _deviceList.Concat(_dummyList).FirstOrDefault(d => FindConnection(d, did) != null);
        }

        private static IDeviceConnection FindConnection(IDevice device, int did)
        {
            // Only entries that implement IDeviceConnection are matched, and the first one with
            // the id wins.
            return ((Device)device).DeviceConnectionList.OfType<IDeviceConnection>().FirstOrDefault(c => c.DeviceConnectionID == did);
        }

        /// <summary>
        /// Last backslash-separated segment of the device's USBHARDWAREID ("" when there is none).
        /// </summary>
        public string EndOfUSBHWID(int did)
        {
            // Example: a value A\B\C gives C; a value with no backslash is returned whole.
            string composite = CDeviceInfo.GetDBProperty(did, "USBHARDWAREID") ?? "";
            string[] parts = composite.Split('\\');
            return parts[parts.Length - 1];
        }

        public bool IsCompositeDevice(int did)
        {
            // Only the exact string true counts; any other value, or null, gives false.
            return CDeviceInfo.GetDBProperty(did, "IsComposite") == "true";
        }

        public bool IsKookpanMMDA(int did)
        {
            return CDeviceInfo.GetDBProperty(did, "CONNECTIONTYPE") == "UMS_MMDA";
        }

        /// <summary>
        /// A modem connection of a model whose DCA ProgID names the DU (on board mode) module.
        /// </summary>
        public bool IsKookpanModem(int did)
        {
            if (CDeviceInfo.GetDBProperty(did, "CONNECTIONTYPE") != "MODEM")
                return false;
            // Reads the model-level property rather than the connection's own entry; the Contains
            // check is case-sensitive.
            string dcaProg = new CDeviceInfo(did).GetModelDBProperty("DCAProgID");
            return dcaProg != null && dcaProg.Contains("DU");
        }

        #endregion

        #region IDeviceManagement

        /// <summary>
        /// Returns the stored list itself, so changes made by callers change this object's state.
        /// </summary>
        public List<IDevice> DeviceListReal
        {
            get { return _deviceList; }
        }

        public List<IDevice> DeviceDummyList
        {
            get { return _dummyList; }
        }

        /// <summary>
        /// The real devices followed by the dummies, as a new list.
        /// </summary>
        public List<IDevice> DeviceList
        {
            // A new list on each read, so changes to it do not reach the stored lists.
            get { return _deviceList.Concat(_dummyList).ToList(); }
        }

        /// <summary>
        /// Matched against a connecting device's CompositeID by IsCanceled.
        /// </summary>
        public List<string> CanceledList { get; set; }
        /// <summary>
        /// Matched against a device's CompositeID by IsExistMMDACallingList.
        /// </summary>
        public List<string> MMDACallingList { get; set; }

        /// <summary>
        /// Set by the creator: the data service of the devices' PIMS data.
        /// </summary>
        public IDeviceDataService DeviceDataService { get; set; }

        /// <summary>
        /// An unknown id does nothing. A known id always has a connection, because FindDevice
        /// matched the device by that same id, so the flag can be set before the core is asked to
        /// close.
        /// </summary>
        public void Disconnect(int deviceID, bool isPhysically)
        {
            IDevice device = FindDevice(deviceID);
            if (device == null)
                return;
            IDeviceConnection connection = FindConnection(device, deviceID);
            connection.ClosePhysically = isPhysically;
            _deviceManagerCore.TryToClose((uint)deviceID);
        }

        public List<string> TryToClose(int deviceID)
        {
            IDevice device = FindDevice(deviceID);
            // The connection is asked, not the core; an unknown id gives an empty list.
            return device == null ? new List<string>() : FindConnection(device, deviceID).Closing();
        }

        public void TryToCloseReal(int deviceID)
        {
            // Goes straight to the core without looking the id up, unlike Disconnect.
            _deviceManagerCore.TryToClose((uint)deviceID);
        }

        public void TryToCloseDummy(IDevice device)
        {
            // The dummy leaves the list first; the ToList copy keeps the loop valid even if the
            // connection list changes while it runs.
            _dummyList.Remove(device);
            foreach (IDeviceConnection connection in ((Device)device).DeviceConnectionList.OfType<IDeviceConnection>().ToList())
                _deviceManagerCore.TryToClose((uint)connection.DeviceConnectionID);
        }

        public bool GetDeviceProfile(int deviceID, string category, out IDeviceProfile devProfile)
        {
            DeviceManagerLib.DeviceProfile core;
            // A null profile always comes with false, so callers can test either one.
            devProfile = _deviceManagerCore.GetDeviceProfile(deviceID, category, out core) ? new DeviceProfile { DeviceProfileCore = core } : null;
            return devProfile != null;
        }

        public bool SetDeviceProfile(int deviceID, string category, string path, out IDeviceProfile devProfile)
        {
            DeviceManagerLib.DeviceProfile core;
            devProfile = _deviceManagerCore.SetDeviceProfile(deviceID, category, path, out core) ? new DeviceProfile { DeviceProfileCore = core } : null;
            return devProfile != null;
        }

        public bool SupportModechange(int deviceID)
        {
            return new CDeviceInfo(deviceID).SupportModechange();
        }

        public void SearchDevice()
        {
            _deviceManagerCore.FindDeviceList();
        }

        /// <summary>
        /// Asks the core for the serial devices and returns the devices known afterwards.
        /// </summary>
        public List<IDevice> SearchDeviceManually()
        {
            // Returns a snapshot taken right after the request returns.
            _deviceManagerCore.SearchSerialDevice();
            return DeviceList;
        }

        public bool OpenConnectionManually(int deviceID)
        {
            // Only ids that are already known can be reopened; false means no request was sent.
            if (FindDevice(deviceID) == null)
                return false;
            _deviceManagerCore.OpenRequest((uint)deviceID);
            return true;
        }

        public bool RunATCommand(int did, string request, out string response)
        {
            return _deviceManagerCore.RunATCommand(did, request, out response);
        }

        public void EnableAutoConnect(string VID, string PID, uint processID)
        {
            _deviceManagerCore.EnableAutoConnect(VID, PID, processID);
        }

        public void DisableAutoConnect(string VID, string PID, uint processID)
        {
            _deviceManagerCore.DisableAutoConnect(VID, PID, processID);
        }

        public void DisableAutoConnectForFUS(string VID, string PID, uint processID)
        {
            _deviceManagerCore.DisableAutoConnectForFUS(VID, PID, processID);
        }

        public string GetValueFromCeReg(string path, string item)
        {
            return _deviceManagerCore.GetValueFromCeReg(path, item);
        }

        public int CheckPassword(uint did, string password)
        {
            return _deviceManagerCore.CheckPassword(did, password);
        }

        public bool SetPhoneMode(uint did, string strMode)
        {
            return _deviceManagerCore.SetPhoneMode(did, strMode);
        }

        /// <summary>
        /// The core answers 1 when the drive could not be changed.
        /// </summary>
        public bool EnableDrive(uint did)
        {
            return _deviceManagerCore.EnableDrive(did) != 1;
        }

        public bool DisableDrive(uint did)
        {
            // Same rule as EnableDrive: only an answer of 1 counts as failure, and any other value
            // gives true.
            return _deviceManagerCore.DisableDrive(did) != 1;
        }

        public void EnableCallCheck(uint did)
        {
            _deviceManagerCore.EnableCallCheck(did);
        }

        public void UpdateLockInfo(uint did)
        {
            _deviceManagerCore.UpdateLockInfo(did);
        }

        public void UpdateDeviceProfile(uint did, bool optUpdate, string sdp)
        {
            _deviceManagerCore.UpdateDeviceProfile(did, optUpdate, sdp);
        }

        /// <summary>
        /// Inside the firmware update program only: remembers the USB hardware id of the device it
        /// closes, so the device is known again when it comes back in firmware mode.
        /// </summary>
        public void FUSKookpanClose(int did)
        {
            // Outside that program, nothing is remembered or closed.
            if (!ExecuteByFirmwareUpdate())
                return;
            _fusUSBHWID = EndOfUSBHWID(did);
            _deviceManagerCore.TryToClose((uint)did);
        }

        public void Clear()
        {
            // The core is cleared first, then both device lists; CanceledList and MMDACallingList
            // are kept.
            _deviceManagerCore.Clear();
            _deviceList.Clear();
            _dummyList.Clear();
        }

        /// <summary>
        /// Clears the waiting flag and raises the given args whatever their code; the cast throws
        /// for an IDevice that is not a Device.
        /// </summary>
        public void RaiseConnectEvent(IDevice device, DeviceManagementEventArgs args)
        {
            ((Device)device).IsWaiting = false;
            FireConnectionEvent(device, args);
        }

        public void DisableErrorRecovery(bool isProcessing)
        {
            // Sets the core handler's flag directly; true is passed while a firmware process is
            // running.
            _deviceManagerCore._isFirmwareProcessing = isProcessing;
        }

        public void OpenRequest(uint did)
        {
            _deviceManagerCore.OpenRequest(did);
        }

        public void RefreshDevice(uint did)
        {
            _deviceManagerCore.RefreshDevice(did);
        }

        public int RefreshDevice2(List<uint> dids)
        {
            return _deviceManagerCore.RefreshDevice2(dids);
        }

        public bool ExecuteByFirmwareUpdate()
        {
            // Matches the name anywhere in the current AppDomain's friendly name,
            // case-sensitively.
            return AppDomain.CurrentDomain.FriendlyName.Contains("FirmwareUpdate");
        }

        public void SendConnectionIdleEvent(IDevice device)
        {
            FireConnectionEvent(device, new DeviceManagementEventArgs(DeviceManagementErrorCode.DeviceNotIdle, "DeviceManageMent Instance Idle"));
        }

        public void UpdatePhoneInfo(uint did)
        {
            _deviceManagerCore.UpdatePhoneInfo(did);
        }

        public bool IsRunningFUS()
        {
            // Unlike ExecuteByFirmwareUpdate, this looks at every running process, so it is true
            // while any process whose name contains that text is running.
            return Process.GetProcesses().Any(p => p.ProcessName.Contains("FirmwareUpdate"));
        }

        /// <summary>
        /// The core answers 0 for a device that is ready (and idle).
        /// </summary>
        public bool CheckReady(uint did)
        {
            return _deviceManagerCore.CheckReady(did) == 0;
        }

        public bool CheckIdle(uint did)
        {
            // Same rule as CheckReady: only 0 means idle.
            return _deviceManagerCore.CheckIdle(did) == 0;
        }

        public string RequestCertKey(uint did)
        {
            return _deviceManagerCore.RequestCertKey(did);
        }

        public int CheckCertifiedKey(uint did, string certkey)
        {
            return _deviceManagerCore.CheckCertifiedKey(did, certkey);
        }

        public void ConnectBySecurityWindow(IDevice device)
        {
            // Forced, so Connected is raised even before every connection has arrived, and even
            // for a device whose CompositeID is in CanceledList.
            ConnectedCompleteProcess(device, true);
        }

        public void SetConnectionProperty(uint did, string propName, string propValue)
        {
            _deviceManagerCore.SetConnectionProperty(did, propName, propValue);
        }

        public string GetConnectionProperty(uint did, string propName)
        {
            return _deviceManagerCore.GetConnectionProperty(did, propName);
        }

        public int CheckDevAuth(uint did)
        {
            return _deviceManagerCore.CheckDevAuth(did);
        }

        public void Fire_DeviceUnlocked(IDevice device)
        {
            FireConnectionEvent(device, new DeviceManagementEventArgs(DeviceManagementErrorCode.DeviceUnlocked, "DeviceManageMent Instance Unlocked"));
        }

        public void Fire_BluetoothError(IDevice device)
        {
            FireConnectionEvent(device, new DeviceManagementEventArgs(DeviceManagementErrorCode.BluetoothProfileError, "DeviceManageMent Bluetooth Error"));
        }

        public void SetPIDForFSUSB(bool isForce)
        {
            _deviceManagerCore.SetPidForFSUSB(isForce);
        }

        public void RemoveDeviceItem(IDevice device)
        {
            // Removes the device from both lists; a device on neither list is ignored.
            _deviceList.Remove(device);
            _dummyList.Remove(device);
        }

        public bool IsExistMMDACallingList(IDevice device)
        {
            // The cast throws for an IDevice that is not a Device.
            return MMDACallingList.Contains(((Device)device).CompositeID);
        }

        public bool UploadFileByDeviceManager(string srcPath, string dstPath, int did)
        {
            return _deviceManagerCore.UploadFileByDeviceManager(srcPath, dstPath, did);
        }

        public void FireConnectionEvent(DeviceManagementEventArgs args)
        {
            // The sender of this overload is always this object.
            if (ConnectionEvent != null)
                ConnectionEvent(this, args);
        }

        public void FireConnectionEvent(IDevice device, DeviceManagementEventArgs args)
        {
            // A null device makes this object the sender.
            if (ConnectionEvent != null)
                ConnectionEvent(device == null ? (object)this : device, args);
        }

        /// <summary>
        /// Drops the device databases that the core keeps for each device id.
        /// </summary>
        public void ResetDeviceDB()
        {
            // The false argument means a missing key raises no error.
            Registry.CurrentUser.DeleteSubKeyTree(DeviceDBKey, false);
        }

        /// <summary>
        /// Forgets the devices so that the core builds their data again when they connect.
        /// </summary>
        public void ResetMirrorDB()
        {
            // Clearing first empties the lists, so the preopened notifications that follow are not
            // ignored as already known.
            Clear();
            _deviceManagerCore.FindDeviceList();
        }

        /// <summary>
        /// Drops the per-device registry state, the device databases included.
        /// </summary>
        public void ResetDriverRegistry()
        {
            ResetDeviceDB();
        }

        public bool RemoveDummyDevice(IDevice device)
        {
            // Returns false when the device was not on the dummy list.
            return _dummyList.Remove(device);
        }

        /// <summary>
        /// Raises Connected once all the device's connections are there, or at once when forced.
        /// </summary>
        public void ConnectedCompleteProcess(IDevice device, bool isForce)
        {
            Device dev = (Device)device;
            // Without force, nothing happens until CheckCompleteConnect agrees; the waiting flag
            // is cleared only when the event fires.
            if (!isForce && !dev.CheckCompleteConnect())
                return;
            dev.IsWaiting = false;
            FireConnectionEvent(device, new DeviceManagementEventArgs(DeviceManagementErrorCode.Connected, "DeviceManageMent Instance Connected"));
        }

        /// <summary>
        /// Takes a device off the list when it is on it, and puts it on otherwise.
        /// </summary>
        public void AddRemoveDevice(IDevice targetDevice)
        {
            // Remove returns false for a device that is not listed, and that device is added
            // instead.
            if (!_deviceList.Remove(targetDevice))
                _deviceList.Add(targetDevice);
        }

        public void Dispose()
        {
            // Only the core is closed; the device lists are left as they are.
            _deviceManagerCore.Close();
        }

        #endregion
    }
}
