/*
 * Declares the managed COM interop view of an unmanaged dual interface, so that callers can reach
 * its device enumeration, error checking and recovery methods through the runtime's COM wrapper.
 * The Guid must equal the unmanaged interface identifier, and each DispId must equal the member's
 * dispatch number for late-bound calls to land on the right method.
 */
using System;
using System.Runtime.InteropServices;

namespace DeviceErrorRecoveryLib
{
    [Guid("87C3DF1E-926C-44B7-BA6C-6143D0376DA9")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [ComImport]
    public interface IDERWrapper
    {
        [DispId(2)]
        void Init([In] int fSetCallback);
        [DispId(3)]
        void Recovery([In] int nPID);
        [DispId(4)]
        void EnumUSBDevices(out int pDeviceInfo, out int nSize);
        [DispId(5)]
        void EnumChildUSBDevices([In] int hDevice, out int pDeviceInfo, out int nSize);
        [DispId(6)]
        void CheckChildUSBDevice([In] int hDevice);
        [DispId(7)]
        void SetSearchMode([In] int nSearchMode);
        [DispId(8)]
        void CheckDeviceError([In][MarshalAs(UnmanagedType.BStr)] string hardwareID, [In] int nRecoveryMode, out int pVal);
        [DispId(9)]
        void CheckNewDevice(out int pVal);
        [DispId(10)]
        void CheckDeviceList(int lCheckWinMobile);
        [DispId(11)]
        void DeInitialize();
    }
}
