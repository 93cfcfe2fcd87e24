/*
 * Defines the contract for the service that tracks connected devices: it holds the device list,
 * raises connection and disconnection events carrying DeviceManagementEventArgs, and routes most
 * per-device work by a numeric device ID. Closing a device is split into TryToClose, which returns
 * a list of strings, and TryToCloseReal; CanceledList holds the devices canceled in TryToClose.
 * Profiles come back through an out parameter with a bool result. As an IDisposable, an instance
 * is released with Dispose.
 */
using System;
using System.Collections.Generic;

namespace CalleVex.Common.Interfaces.DeviceManagement
{
    public interface IDeviceManagement : IDisposable
    {
        event EventHandler<DeviceManagementEventArgs> ConnectionEvent;
        event EventHandler<DeviceManagementEventArgs> DisConnectedEvent;        

        List<IDevice> DeviceList { get; }
        List<String> CanceledList { get; set; } //TryToClose에서 Cancel된 디바이스를 저정하는 공간 

        /// <summary>
        /// Device IDs are int in some members and uint in others, so a caller may have to convert
        /// between the two.
        /// </summary>
        void Disconnect(int deviceID, bool isPhysically);

        List<String> TryToClose(int deviceID);
        void TryToCloseReal(int deviceID);
        void TryModeChange(int deviceID, ModechangeMode TARGET);

        /// <summary>
        /// C# requires the implementation to assign devProfile even when it returns false, so a
        /// caller should use devProfile only after a true result.
        /// </summary>
        bool GetDeviceProfile(int deviceID, string category, out IDeviceProfile devProfile);
        bool SetDeviceProfile(int deviceID, string category, string path, out IDeviceProfile devProfile);

        bool SupportModechange(int deviceID);
        void Recovery(int PID);
        void SearchDevice();
        List<IDevice> SearchDeviceManually();
        bool OpenConnectionManually(int deviceID);

        /// <summary>
        /// The second overload adds a uint timeout; the signature does not state its unit.
        /// </summary>
        bool RunATCommand(int did, string request, out string response);
        bool RunATCommand(int did, string request, out string response, uint uTimeout);

        void EnableAutoConnect(string VID, string PID, uint processID);
        void DisableAutoConnect(string VID, string PID, uint processID);
        void DisableAutoConnectForFUS(string VID, string PID, uint processID);

        string GetValueFromCeReg(String path, String item);

        /// <summary>
        /// CheckPassword here returns an int, while IDeviceConnection's CheckPassword returns a
        /// LockResponseInfo.
        /// </summary>
        int CheckPassword(uint did, string password);
        bool SetPhoneMode(uint did, string strMode);
        bool EnableDrive(uint did);

        void UpdateLockInfo(uint did);
        void UpdateDeviceProfile(uint did, bool optUpdate);

        void FUSKookpanClose(int did);
        bool CheckDeviceError(string instanceID, int recoveryMode);

        void Clear();
        void DelayConnect(IDevice device, DeviceManagementEventArgs args);
        void DisableErrorRecovery(bool isProcessing);
        void UnlockedByWidget(IDevice device, DeviceManagementEventArgs args);
        void OpenRequest(uint did);
        void RefreshDevice(uint did);
        /// <summary>
        /// RefreshDevice2 takes a list of uint IDs and returns an int, where RefreshDevice takes
        /// one ID and returns nothing.
        /// </summary>
        int RefreshDevice2(List<uint> dids);

        bool ExecuteByFirmwareUpdate();

        void DeInitRecovery();
        void SendConnectionIdleEvent(IDevice device);

        void UpdatePhoneInfo(uint did);
        string GetModelDBProperty(string strModel, string strProperty);

        /// <summary>
        /// IsRunningFUS is a method, while IsRunningFirmware is a settable property.
        /// </summary>
        bool IsRunningFUS();
        bool IsRunningFirmware { get; set; }

        bool DisableDrive(uint did);
        bool CheckReady(uint did);
        bool CheckIdle(uint did);

        string RequestCertKey(uint did);
        int CheckCertifiedKey(uint did, string certkey);

        void ConnectBySecurityWindow(IDevice device);

        void SetConnectionProperty(uint did, String propName, string propValue);
        string GetConnectionProperty(uint did, String propName);

        void FireConnectionEvent(DeviceManagementEventArgs args);

        void FireConnectionEvent2(IDevice device, CalleVex.Common.Interfaces.DeviceManagement.DeviceManagementEventArgs args);

        void raiseDelayedEventbyFUS();            

        void ConnectedEvent(IDevice device);
    }
}
