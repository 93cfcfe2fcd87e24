/*
 * Declares the handler view of the IDevFileServiceEvents source interface and the delegate types
 * that its sink methods use. A caller subscribes with an add_ method and unsubscribes with the
 * matching remove_. The ComEventInterface attribute names the source interface and the provider
 * class that the runtime uses to connect handlers to the COM object. The delegates marshal jobs
 * and file records as COM interfaces and paths and names as BSTRs, and ComVisible(false) keeps
 * them and the interface out of what is exported to COM.
 */
using System.Runtime.InteropServices;

namespace DevFileServiceLib
{
    /// <summary>
    /// Handler view of the IDevFileServiceEvents source interface: an add_/remove_ pair a sink
    /// method, as IDevFileServiceEvents_EventProvider implements them (it advises a sink for each
    /// handler added). The pool class's events of the default source interface keep the plain names.
    /// </summary>
    [ComVisible(false)]
    [ComEventInterface(typeof(IDevFileServiceEvents), typeof(IDevFileServiceEvents_EventProvider))]
    [TypeLibType((short) 16)]
    public interface IDevFileServiceEvents_Event
    {
        /// <summary>
        /// There are twelve pairs, one for each event, in the same order as the events of
        /// _IDevFileServiceEvents_Event; DevFileServicePoolClass declares methods with these names
        /// and delegate types.
        /// </summary>
        void add_Listed(IDevFileServiceEvents_ListedEventHandler handler);
        void remove_Listed(IDevFileServiceEvents_ListedEventHandler handler);
        void add_Created(IDevFileServiceEvents_CreatedEventHandler handler);
        void remove_Created(IDevFileServiceEvents_CreatedEventHandler handler);
        void add_Deleted(IDevFileServiceEvents_DeletedEventHandler handler);
        void remove_Deleted(IDevFileServiceEvents_DeletedEventHandler handler);
        void add_NameChanged(IDevFileServiceEvents_NameChangedEventHandler handler);
        void remove_NameChanged(IDevFileServiceEvents_NameChangedEventHandler handler);
        void add_AttributeChanged(IDevFileServiceEvents_AttributeChangedEventHandler handler);
        void remove_AttributeChanged(IDevFileServiceEvents_AttributeChangedEventHandler handler);
        void add_ProgressChanged(IDevFileServiceEvents_ProgressChangedEventHandler handler);
        void remove_ProgressChanged(IDevFileServiceEvents_ProgressChangedEventHandler handler);
        void add_JobStart(IDevFileServiceEvents_JobStartEventHandler handler);
        void remove_JobStart(IDevFileServiceEvents_JobStartEventHandler handler);
        void add_JobEnd(IDevFileServiceEvents_JobEndEventHandler handler);
        void remove_JobEnd(IDevFileServiceEvents_JobEndEventHandler handler);
        void add_JobReady(IDevFileServiceEvents_JobReadyEventHandler handler);
        void remove_JobReady(IDevFileServiceEvents_JobReadyEventHandler handler);
        void add_JobIdle(IDevFileServiceEvents_JobIdleEventHandler handler);
        void remove_JobIdle(IDevFileServiceEvents_JobIdleEventHandler handler);
        void add_SyncListed(IDevFileServiceEvents_SyncListedEventHandler handler);
        void remove_SyncListed(IDevFileServiceEvents_SyncListedEventHandler handler);
        void add_SyncAcquired(IDevFileServiceEvents_SyncAcquiredEventHandler handler);
        void remove_SyncAcquired(IDevFileServiceEvents_SyncAcquiredEventHandler handler);
    }

    /// <summary>
    /// These delegates have the same parameter lists as the _IDevFileServiceEvents_ ones, but they
    /// are distinct types. One method can be bound to either, yet an instance of one does not
    /// convert to the other.
    /// </summary>
    [ComVisible(false)]
    public delegate void IDevFileServiceEvents_ListedEventHandler([In, MarshalAs(UnmanagedType.Interface)] IJob job, [In, MarshalAs(UnmanagedType.Interface)] IFileInfo info);
    [ComVisible(false)]
    public delegate void IDevFileServiceEvents_CreatedEventHandler([In, MarshalAs(UnmanagedType.Interface)] IJob job, [In, MarshalAs(UnmanagedType.Interface)] IFileInfo info);
    /// <summary>
    /// Deleted passes the path as a BSTR instead of an IFileInfo; NameChanged passes both path and
    /// newName.
    /// </summary>
    [ComVisible(false)]
    public delegate void IDevFileServiceEvents_DeletedEventHandler([In, MarshalAs(UnmanagedType.Interface)] IJob job, [In, MarshalAs(UnmanagedType.BStr)] string path);
    [ComVisible(false)]
    public delegate void IDevFileServiceEvents_NameChangedEventHandler([In, MarshalAs(UnmanagedType.Interface)] IJob job, [In, MarshalAs(UnmanagedType.BStr)] string path, [In, MarshalAs(UnmanagedType.BStr)] string newName);
    [ComVisible(false)]
    public delegate void IDevFileServiceEvents_AttributeChangedEventHandler([In, MarshalAs(UnmanagedType.Interface)] IJob job, [In, MarshalAs(UnmanagedType.Interface)] IFileInfo info);
    /// <summary>
    /// JobIdle puts a uint device ID before the job, the same type as IDevFileService.deviceID.
    /// </summary>
    [ComVisible(false)]
    public delegate void IDevFileServiceEvents_JobIdleEventHandler([In] uint deviceID, [In, MarshalAs(UnmanagedType.Interface)] IJob job);
    [ComVisible(false)]
    public delegate void IDevFileServiceEvents_SyncListedEventHandler([In, MarshalAs(UnmanagedType.Interface)] IJob job, [In, MarshalAs(UnmanagedType.Interface)] IFileInfo info);
    [ComVisible(false)]
    public delegate void IDevFileServiceEvents_SyncAcquiredEventHandler([In, MarshalAs(UnmanagedType.Interface)] IJob job, [In, MarshalAs(UnmanagedType.Interface)] IFileInfo info);
}
