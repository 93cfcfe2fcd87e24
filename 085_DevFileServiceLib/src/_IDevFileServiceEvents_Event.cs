/*
 * Declares the event interface that DevFileServicePool inherits and the delegates that its events
 * use. Subscribing with += on one of these events makes the runtime, guided by ComEventInterface,
 * create _IDevFileServiceEvents_EventProvider and connect the handler to the COM object's
 * _IDevFileServiceEvents source, and -= undoes it. Handlers receive IJob and IFileInfo as COM
 * interfaces and paths and names as strings.
 */
using System.Runtime.InteropServices;

namespace DevFileServiceLib
{
    /// <summary>
    /// .NET event view of the _IDevFileServiceEvents source interface, as the type library importer gives it:
    /// one event a sink method; _IDevFileServiceEvents_EventProvider advises a sink for each handler added.
    /// </summary>
    [ComVisible(false)]
    [ComEventInterface(typeof(_IDevFileServiceEvents), typeof(_IDevFileServiceEvents_EventProvider))]
    [TypeLibType((short) 16)]
    public interface _IDevFileServiceEvents_Event
    {
        /// <summary>
        /// DevFileServicePoolClass declares twelve extern events with these names and delegate
        /// types.
        /// </summary>
        event _IDevFileServiceEvents_ListedEventHandler Listed;
        event _IDevFileServiceEvents_CreatedEventHandler Created;
        event _IDevFileServiceEvents_DeletedEventHandler Deleted;
        event _IDevFileServiceEvents_NameChangedEventHandler NameChanged;
        event _IDevFileServiceEvents_AttributeChangedEventHandler AttributeChanged;
        event _IDevFileServiceEvents_ProgressChangedEventHandler ProgressChanged;
        event _IDevFileServiceEvents_JobStartEventHandler JobStart;
        event _IDevFileServiceEvents_JobEndEventHandler JobEnd;
        event _IDevFileServiceEvents_JobReadyEventHandler JobReady;
        event _IDevFileServiceEvents_JobIdleEventHandler JobIdle;
        event _IDevFileServiceEvents_SyncListedEventHandler SyncListed;
        event _IDevFileServiceEvents_SyncAcquiredEventHandler SyncAcquired;
    }

    /// <summary>
    /// Same parameter lists as the IDevFileServiceEvents_ delegates but separate types; the Listed
    /// event here accepts only this one.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IDevFileServiceEvents_ListedEventHandler([In, MarshalAs(UnmanagedType.Interface)] IJob job, [In, MarshalAs(UnmanagedType.Interface)] IFileInfo info);
    [ComVisible(false)]
    public delegate void _IDevFileServiceEvents_CreatedEventHandler([In, MarshalAs(UnmanagedType.Interface)] IJob job, [In, MarshalAs(UnmanagedType.Interface)] IFileInfo info);
    /// <summary>
    /// Deleted gets the path, and NameChanged gets the path and newName, both as BSTRs instead of
    /// an IFileInfo.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IDevFileServiceEvents_DeletedEventHandler([In, MarshalAs(UnmanagedType.Interface)] IJob job, [In, MarshalAs(UnmanagedType.BStr)] string path);
    [ComVisible(false)]
    public delegate void _IDevFileServiceEvents_NameChangedEventHandler([In, MarshalAs(UnmanagedType.Interface)] IJob job, [In, MarshalAs(UnmanagedType.BStr)] string path, [In, MarshalAs(UnmanagedType.BStr)] string newName);
    [ComVisible(false)]
    public delegate void _IDevFileServiceEvents_AttributeChangedEventHandler([In, MarshalAs(UnmanagedType.Interface)] IJob job, [In, MarshalAs(UnmanagedType.Interface)] IFileInfo info);
    /// <summary>
    /// JobIdle gets a uint device ID and the job, with no file data.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IDevFileServiceEvents_JobIdleEventHandler([In] uint deviceID, [In, MarshalAs(UnmanagedType.Interface)] IJob job);
    [ComVisible(false)]
    public delegate void _IDevFileServiceEvents_SyncListedEventHandler([In, MarshalAs(UnmanagedType.Interface)] IJob job, [In, MarshalAs(UnmanagedType.Interface)] IFileInfo info);
    [ComVisible(false)]
    public delegate void _IDevFileServiceEvents_SyncAcquiredEventHandler([In, MarshalAs(UnmanagedType.Interface)] IJob job, [In, MarshalAs(UnmanagedType.Interface)] IFileInfo info);
}
