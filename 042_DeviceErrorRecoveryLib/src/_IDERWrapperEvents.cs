/*
 * Declares the managed side of an unmanaged outgoing event interface: eleven dispatch methods,
 * each paired with a delegate of the same parameter list. The COM runtime routes each event from
 * the unmanaged object by its DispId. String arguments arrive as BSTRs and all other arguments as
 * 32-bit ints. The delegates are marked not visible to COM, which keeps them out of any exported
 * type library.
 */
using System;
using System.Runtime.InteropServices;

namespace DeviceErrorRecoveryLib
{
    [ComVisible(false)]
    public delegate void _IDERWrapperEvents_DetectedErrorDevicesEventEventHandler([In][MarshalAs(UnmanagedType.BStr)] string instanceID, [In] int nPID);

    [ComVisible(false)]
    public delegate void _IDERWrapperEvents_DetectedQuavilorDevicesEventEventHandler([In][MarshalAs(UnmanagedType.BStr)] string instanceID, [In] int fQuavilorDevice, [In] int nIndex);

    [ComVisible(false)]
    public delegate void _IDERWrapperEvents_DetectedQuavilorDevicesDisconnectEventEventHandler([In][MarshalAs(UnmanagedType.BStr)] string instanceID, [In] int fQuavilorDevice, [In] int nIndex);

    [ComVisible(false)]
    public delegate void _IDERWrapperEvents_RecoveryProgressBeginEventEventHandler([In] int nTotalSize);

    [ComVisible(false)]
    public delegate void _IDERWrapperEvents_RecoveryProgressRunningEventEventHandler([In] int nTotalSize);

    [ComVisible(false)]
    public delegate void _IDERWrapperEvents_RecoveryProgressEndEventEventHandler();

    [ComVisible(false)]
    public delegate void _IDERWrapperEvents_InstallProgressBeginEventEventHandler([In] int nTotalSize);

    [ComVisible(false)]
    public delegate void _IDERWrapperEvents_InstallProgressRunningEventEventHandler([In] int nTotalSize);

    [ComVisible(false)]
    public delegate void _IDERWrapperEvents_InstallProgressEndEventEventHandler();

    [ComVisible(false)]
    public delegate void _IDERWrapperEvents_DetectedRemoveDevicesEventEventHandler([In][MarshalAs(UnmanagedType.BStr)] string instanceID, [In] int nPID);

    [ComVisible(false)]
    public delegate void _IDERWrapperEvents_DetectedErrorWinMobileEventEventHandler([In][MarshalAs(UnmanagedType.BStr)] string instanceID, [In] int nPID);

    /// <summary>
    /// InterfaceIsIDispatch means events arrive through IDispatch::Invoke. The numbers 1793 to
    /// 1803, not the method order, pick the target, so renumbering any of them breaks the match
    /// with the unmanaged source.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [Guid("746F3CAF-089F-47B3-BE0C-FF02A448926D")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface _IDERWrapperEvents
    {
        // Events
        [DispId(1793)]
        void DetectedErrorDevicesEvent([In][MarshalAs(UnmanagedType.BStr)] string instanceID, [In] int nPID);

        [DispId(1794)]
        void DetectedQuavilorDevicesEvent([In][MarshalAs(UnmanagedType.BStr)] string instanceID, [In] int fQuavilorDevice, [In] int nIndex);

        /// <summary>
        /// This event has the same three parameters as the connect event at 1794 and differs only
        /// in its DispId.
        /// </summary>
        [DispId(1795)]
        void DetectedQuavilorDevicesDisconnectEvent([In][MarshalAs(UnmanagedType.BStr)] string instanceID, [In] int fQuavilorDevice, [In] int nIndex);

        [DispId(1796)]
        void RecoveryProgressBeginEvent([In] int nTotalSize);

        [DispId(1797)]
        void RecoveryProgressRunningEvent([In] int nTotalSize);

        /// <summary>
        /// The end events carry no arguments, unlike their begin and running counterparts, which
        /// each pass one int.
        /// </summary>
        [DispId(1798)]
        void RecoveryProgressEndEvent();

        [DispId(1799)]
        void InstallProgressBeginEvent([In] int nTotalSize);

        [DispId(1800)]
        void InstallProgressRunningEvent([In] int nTotalSize);

        [DispId(1801)]
        void InstallProgressEndEvent();

        [DispId(1802)]
        void DetectedRemoveDevicesEvent([In][MarshalAs(UnmanagedType.BStr)] string instanceID, [In] int nPID);

        [DispId(1803)]
        void DetectedErrorWinMobileEvent([In][MarshalAs(UnmanagedType.BStr)] string instanceID, [In] int nPID);
    }
}
