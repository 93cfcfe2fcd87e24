/*
 * Defines the source interface through which the file service raises events. Every event carries
 * the IJob it belongs to, plus a file's IFileInfo, or its path and new name, where relevant, and
 * JobIdle also passes a device ID. Four delegates mirror the job-only events for .NET event
 * wiring.
 */
namespace DevFileServiceLib
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// InterfaceType 2 makes this IDispatch-only, so the service calls handlers by DispId and
    /// declaration order has no effect. DispIds run from 1 to 12, each one more than the matching
    /// tagEventType value; for example, Listed is 1 and Event_Listed is 0.
    /// </summary>
    [ComImport, Guid("7E0879D0-D47C-4537-B6EB-68242740E02A"), InterfaceType((short) 2), TypeLibType((short) 0x1000)]
    public interface _IDevFileServiceEvents
    {
        [DispId(3)]
        void Deleted([MarshalAs(UnmanagedType.Interface), In] IJob job, [MarshalAs(UnmanagedType.BStr), In] string path);
        [DispId(5)]
        void AttributeChanged([MarshalAs(UnmanagedType.Interface), In] IJob job, [MarshalAs(UnmanagedType.Interface), In] IFileInfo info);
        [DispId(1)]
        void Listed([MarshalAs(UnmanagedType.Interface), In] IJob job, [MarshalAs(UnmanagedType.Interface), In] IFileInfo info);
        [DispId(12)]
        void SyncAcquired([In, MarshalAs(UnmanagedType.Interface)] IJob job, [In, MarshalAs(UnmanagedType.Interface)] IFileInfo info);
        [DispId(6)]
        void ProgressChanged([MarshalAs(UnmanagedType.Interface), In] IJob job);
        [DispId(8)]
        void JobEnd([MarshalAs(UnmanagedType.Interface), In] IJob job);
        [DispId(9)]
        void JobReady([MarshalAs(UnmanagedType.Interface), In] IJob job);
        [DispId(10)]
        void JobIdle([In] uint deviceID, [MarshalAs(UnmanagedType.Interface), In] IJob job);
        [DispId(2)]
        void Created([In, MarshalAs(UnmanagedType.Interface)] IJob job, [In, MarshalAs(UnmanagedType.Interface)] IFileInfo info);
        [DispId(7)]
        void JobStart([MarshalAs(UnmanagedType.Interface), In] IJob job);
        [DispId(11)]
        void SyncListed([MarshalAs(UnmanagedType.Interface), In] IJob job, [MarshalAs(UnmanagedType.Interface), In] IFileInfo info);
        [DispId(4)]
        void NameChanged([In, MarshalAs(UnmanagedType.Interface)] IJob job, [In, MarshalAs(UnmanagedType.BStr)] string path, [In, MarshalAs(UnmanagedType.BStr)] string newName);
    }
    /// <summary>
    /// Parameter lists must stay identical to the matching interface methods so one handler fits
    /// both.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IDevFileServiceEvents_JobEndEventHandler([MarshalAs(UnmanagedType.Interface), In] IJob job);
    [ComVisible(false)]
    public delegate void _IDevFileServiceEvents_JobReadyEventHandler([In, MarshalAs(UnmanagedType.Interface)] IJob job);
    [ComVisible(false)]
    public delegate void _IDevFileServiceEvents_JobStartEventHandler([MarshalAs(UnmanagedType.Interface), In] IJob job);
    [ComVisible(false)]
    public delegate void _IDevFileServiceEvents_ProgressChangedEventHandler([MarshalAs(UnmanagedType.Interface), In] IJob job);
}
