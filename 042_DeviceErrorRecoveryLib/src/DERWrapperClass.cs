// The native device error recovery server's coclass, moved here from
// Interop.DeviceErrorRecoveryLib.cs. It stays out of the build (042_DeviceErrorRecoveryLib.csproj):
// the server is not here, and stubs/DeviceErrorRecoveryLib/DERWrapperClass.cs stands in under its
// name.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace DeviceErrorRecoveryLib
{
    /// <summary>
    /// Creating this class with new, directly or through the DERWrapper interface's CoClass
    /// attribute, makes the runtime activate the registered COM server with this CLSID.
    /// ClassInterfaceType.None means no class interface is generated, so callers reach its members
    /// through IDERWrapper and the event interface. ComSourceInterfaces takes its source interfaces
    /// as one string of null-separated names that ends with two nulls.
    /// </summary>
    [ComImport,
        Guid("8E0A803B-9352-4931-8C0D-B2269EA63132"),
        ComSourceInterfaces("DeviceErrorRecoveryLib._IDERWrapperEvents\0\0"),
        ClassInterface(ClassInterfaceType.None),
        TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class DERWrapperClass :
        IDERWrapper,
        DERWrapper,
        _IDERWrapperEvents_Event
    {
        /// <summary>
        /// Adding or removing a handler is routed by the ComEventInterface attribute on
        /// _IDERWrapperEvents_Event to the event provider, which advises a sink on the server's
        /// connection point. Handlers then run when the server raises the event.
        /// </summary>
        public virtual extern event _IDERWrapperEvents_DetectedErrorDevicesEventEventHandler DetectedErrorDevicesEvent;
        public virtual extern event _IDERWrapperEvents_DetectedQuavilorDevicesEventEventHandler DetectedQuavilorDevicesEvent;
        public virtual extern event _IDERWrapperEvents_DetectedQuavilorDevicesDisconnectEventEventHandler DetectedQuavilorDevicesDisconnectEvent;
        public virtual extern event _IDERWrapperEvents_RecoveryProgressBeginEventEventHandler RecoveryProgressBeginEvent;
        public virtual extern event _IDERWrapperEvents_RecoveryProgressRunningEventEventHandler RecoveryProgressRunningEvent;
        public virtual extern event _IDERWrapperEvents_RecoveryProgressEndEventEventHandler RecoveryProgressEndEvent;
        public virtual extern event _IDERWrapperEvents_InstallProgressBeginEventEventHandler InstallProgressBeginEvent;
        public virtual extern event _IDERWrapperEvents_InstallProgressRunningEventEventHandler InstallProgressRunningEvent;
        public virtual extern event _IDERWrapperEvents_InstallProgressEndEventEventHandler InstallProgressEndEvent;
        public virtual extern event _IDERWrapperEvents_DetectedRemoveDevicesEventEventHandler DetectedRemoveDevicesEvent;
        public virtual extern event _IDERWrapperEvents_DetectedErrorWinMobileEventEventHandler DetectedErrorWinMobileEvent;

        /// <summary>
        /// Each extern method has no managed body: with ComImport and InternalCall, the runtime
        /// forwards the call to the COM object, and the DispId gives the member's dispatch
        /// identifier.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void Init([In] Int32 fSetCallback);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void Recovery([In] Int32 nPID);

        /// <summary>
        /// Both results come back as 32-bit integers in out parameters, and the method itself
        /// returns nothing. A failing HRESULT from the server therefore surfaces as a COMException
        /// rather than as a return value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void EnumUSBDevices(out Int32 pDeviceInfo, out Int32 nSize);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern void EnumChildUSBDevices(
                        [In] Int32 hDevice,
                        out Int32 pDeviceInfo,
                        out Int32 nSize);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern void CheckChildUSBDevice([In] Int32 hDevice);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern void SetSearchMode([In] Int32 nSearchMode);

        /// <summary>
        /// The runtime marshals the hardware ID as a BSTR that it allocates for the call and frees
        /// afterwards. The result comes back in pVal.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern void CheckDeviceError(
                        [In, MarshalAs(UnmanagedType.BStr)] String hardwareID,
                        [In] Int32 nRecoveryMode,
                        out Int32 pVal);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        public virtual extern void CheckNewDevice(out Int32 pVal);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        public virtual extern void CheckDeviceList(
                        Int32 lCheckWinMobile);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        public virtual extern void DeInitialize();
    }
}
