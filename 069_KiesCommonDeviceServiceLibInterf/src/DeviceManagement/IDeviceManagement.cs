/*
 * Central device manager contract. It keeps real, dummy and combined device lists, and it opens,
 * closes and disconnects devices. It reads and writes device profiles, and handles passwords,
 * certificate keys, lock state, drives, and auto-connect by VID and PID. It raises connection and
 * disconnection events and exposes the IDeviceDataService. Devices are addressed by a numeric ID,
 * passed as int in some members and as uint in others.
 */
using System;
using System.Collections.Generic;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Interface.Device;

namespace Kies.Common.DeviceServiceLib.Interface.DeviceManagement
{
    public interface IDeviceManagement : IDisposable
    {
        // Device List.
        List<IDevice> DeviceListReal { get; }
        List<IDevice> DeviceDummyList { get; }
        List<IDevice> DeviceList { get; }

        List<string> CanceledList { get; set; }
        List<string> MMDACallingList { get; set; }
        void Disconnect(int deviceID, bool isPhysically);

        /// <summary>
        /// TryToClose returns a list of strings, like IDeviceConnection.Closing, while
        /// TryToCloseReal returns nothing.
        /// </summary>
        List<string> TryToClose(int deviceID);

        void TryToCloseReal(int deviceID);
        /// <summary>
        /// Both profile calls report success as a bool and hand the profile out through devProfile.
        /// SetDeviceProfile also takes a path.
        /// </summary>
        bool GetDeviceProfile(int deviceID, string category, out IDeviceProfile devProfile);
        bool SetDeviceProfile(int deviceID, string category, string path, out IDeviceProfile devProfile);

        bool SupportModechange(int deviceID);

        /// <summary>
        /// Both events use DeviceManagementEventArgs, whose ErrorCode gives the kind of notice,
        /// such as Connected or Disconnected.
        /// </summary>
        event EventHandler<DeviceManagementEventArgs> ConnectionEvent;

        event EventHandler<DeviceManagementEventArgs> DisConnectedEvent;

        void SearchDevice();

        List<IDevice> SearchDeviceManually();

        bool OpenConnectionManually(int deviceID);

        /// <summary>
        /// Sends a request string to device did, gives the reply through response, and returns a
        /// bool.
        /// </summary>
        bool RunATCommand(int did, string request, out string response);

        /// <summary>
        /// VID and PID are strings here, while DeviceInfo holds them as shorts.
        /// </summary>
        void EnableAutoConnect(string VID, string PID, uint processID);
        void DisableAutoConnect(string VID, string PID, uint processID);
        void DisableAutoConnectForFUS(string VID, string PID, uint processID);
        string GetValueFromCeReg(string path, string item);

        /// <summary>
        /// Returns an int, unlike IDeviceConnection.CheckPassword, which returns a
        /// LockResponseInfo.
        /// </summary>
        int CheckPassword(uint did, string password);
        bool SetPhoneMode(uint did, string strMode);
        bool EnableDrive(uint did);
        /// <summary>
        /// for support DRIVE. device is kept locking state during 1 or 2sec.
        /// </summary>
        void EnableCallCheck(uint did);
        void UpdateLockInfo(uint did);
        void UpdateDeviceProfile(uint did, bool optUpdate, string sdp);
        void FUSKookpanClose(int did);
        void Clear();
        void RaiseConnectEvent(IDevice device, DeviceManagementEventArgs args);
        void DisableErrorRecovery(bool isProcessing);
        void OpenRequest(uint did);
        void RefreshDevice(uint did);
        int RefreshDevice2(System.Collections.Generic.List<uint> dids);
        bool ExecuteByFirmwareUpdate();
        void SendConnectionIdleEvent(IDevice device);
        void UpdatePhoneInfo(uint did);

        bool IsRunningFUS();
        bool DisableDrive(uint did);

        // Galaxy proof
        bool CheckReady(uint did);
        bool CheckIdle(uint did);

        string RequestCertKey(uint did);
        /// <summary>
        /// Returns an int for device did, while the connection's CheckCertifiedKey returns a bool.
        /// </summary>
        int CheckCertifiedKey(uint did, string certkey);

        void ConnectBySecurityWindow(IDevice device);

        void SetConnectionProperty(uint did, string propName, string propValue);
        string GetConnectionProperty(uint did, string propName);

        IDeviceDataService DeviceDataService { get; }

        int CheckDevAuth(uint did);
        void Fire_DeviceUnlocked(IDevice device);
        void Fire_BluetoothError(IDevice device);
        void SetPIDForFSUSB(bool isForce);

        void RemoveDeviceItem(IDevice device);

        bool IsExistMMDACallingList(IDevice device);

        bool UploadFileByDeviceManager(string srcPath, string dstPath, int did);

        void FireConnectionEvent(DeviceManagementEventArgs args);

        /// <summary>
        /// Overload of FireConnectionEvent that also names the device.
        /// </summary>
        void FireConnectionEvent(IDevice device, DeviceManagementEventArgs args);

        void TryToCloseDummy(IDevice device);

        void ResetDeviceDB();

        void ResetMirrorDB();
        void ResetDriverRegistry();

        bool RemoveDummyDevice(IDevice device);

        void ConnectedCompleteProcess(IDevice device, bool isForce);
        void AddRemoveDevice(IDevice targetDevice);
    }
}
