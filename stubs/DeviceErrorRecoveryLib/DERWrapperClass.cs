// Stand-in for DERWrapperClass, the coclass of the native device error recovery server (it finds
// phones whose USB driver failed and reinstalls the driver) that DeviceErrorRecoveryLib (042)
// imports; 042's project compiles this file in place of the [ComImport] class. No phone is
// plugged in here: the USB scan lists no device, no device has an error to recover, and no
// detection or progress event is raised.
using System;

namespace DeviceErrorRecoveryLib
{
    public class DERWrapperClass : IDERWrapper, DERWrapper, _IDERWrapperEvents_Event
    {
        public virtual event _IDERWrapperEvents_DetectedErrorDevicesEventEventHandler DetectedErrorDevicesEvent;
        public virtual event _IDERWrapperEvents_DetectedQuavilorDevicesEventEventHandler DetectedQuavilorDevicesEvent;
        public virtual event _IDERWrapperEvents_DetectedQuavilorDevicesDisconnectEventEventHandler DetectedQuavilorDevicesDisconnectEvent;
        public virtual event _IDERWrapperEvents_RecoveryProgressBeginEventEventHandler RecoveryProgressBeginEvent;
        public virtual event _IDERWrapperEvents_RecoveryProgressRunningEventEventHandler RecoveryProgressRunningEvent;
        public virtual event _IDERWrapperEvents_RecoveryProgressEndEventEventHandler RecoveryProgressEndEvent;
        public virtual event _IDERWrapperEvents_InstallProgressBeginEventEventHandler InstallProgressBeginEvent;
        public virtual event _IDERWrapperEvents_InstallProgressRunningEventEventHandler InstallProgressRunningEvent;
        public virtual event _IDERWrapperEvents_InstallProgressEndEventEventHandler InstallProgressEndEvent;
        public virtual event _IDERWrapperEvents_DetectedRemoveDevicesEventEventHandler DetectedRemoveDevicesEvent;
        public virtual event _IDERWrapperEvents_DetectedErrorWinMobileEventEventHandler DetectedErrorWinMobileEvent;

        public virtual void Init(int fSetCallback) { }
        public virtual void DeInitialize() { }

        /// <summary>No device with the process id nPID is in error, so nothing is recovered.</summary>
        public virtual void Recovery(int nPID) { }

        public virtual void EnumUSBDevices(out int pDeviceInfo, out int nSize)
        {
            pDeviceInfo = 0;
            nSize = 0;
        }

        public virtual void EnumChildUSBDevices(int hDevice, out int pDeviceInfo, out int nSize)
        {
            pDeviceInfo = 0;
            nSize = 0;
        }

        public virtual void CheckChildUSBDevice(int hDevice) { }
        public virtual void SetSearchMode(int nSearchMode) { }
        public virtual void CheckDeviceError(string hardwareID, int nRecoveryMode, out int pVal) { pVal = 0; }
        public virtual void CheckNewDevice(out int pVal) { pVal = 0; }
        public virtual void CheckDeviceList(int lCheckWinMobile) { }
    }
}
