// The events of the native device file service's pool coclass, moved here from
// DevFileServicePool.cs. Like DevFileServicePoolClass.cs, this file stays out of the build
// (085_DevFileServiceLib.csproj): the server is not here, and
// stubs/DevFileServiceLib/DevFileServicePoolClass.cs stands in under its name.
namespace DevFileServiceLib
{
    /// <summary>
    /// The source events of the pool class: those of the default source interface by their own
    /// names, those of IDevFileServiceEvents through its add_/remove_ methods.
    /// </summary>
    public partial class DevFileServicePoolClass
    {
        /// <summary>
        /// These twelve events carry the same names and delegate types as those of
        /// _IDevFileServiceEvents_Event, which DevFileServicePool inherits. Being extern, they have
        /// no managed body here: their add and remove accessors are supplied from outside managed
        /// code.
        /// </summary>
        public virtual extern event _IDevFileServiceEvents_ListedEventHandler Listed;
        public virtual extern event _IDevFileServiceEvents_CreatedEventHandler Created;
        public virtual extern event _IDevFileServiceEvents_DeletedEventHandler Deleted;
        public virtual extern event _IDevFileServiceEvents_NameChangedEventHandler NameChanged;
        public virtual extern event _IDevFileServiceEvents_AttributeChangedEventHandler AttributeChanged;
        public virtual extern event _IDevFileServiceEvents_ProgressChangedEventHandler ProgressChanged;
        public virtual extern event _IDevFileServiceEvents_JobStartEventHandler JobStart;
        public virtual extern event _IDevFileServiceEvents_JobEndEventHandler JobEnd;
        public virtual extern event _IDevFileServiceEvents_JobReadyEventHandler JobReady;
        /// <summary>
        /// JobIdle's handler gets a uint device ID together with the job, not file data or a path.
        /// </summary>
        public virtual extern event _IDevFileServiceEvents_JobIdleEventHandler JobIdle;
        public virtual extern event _IDevFileServiceEvents_SyncListedEventHandler SyncListed;
        public virtual extern event _IDevFileServiceEvents_SyncAcquiredEventHandler SyncAcquired;
        /// <summary>
        /// A class cannot declare two events that are both called Listed. So the handlers of the
        /// second source interface, IDevFileServiceEvents, come in through these twelve pairs of
        /// ordinary add_/remove_ methods, which match IDevFileServiceEvents_Event by name and
        /// signature. Their IDevFileServiceEvents_ delegates have the same parameters as the
        /// underscore ones above but are separate types. A delegate made for one must be wrapped
        /// before it can be passed to the other.
        /// </summary>
        public virtual extern void add_Listed(IDevFileServiceEvents_ListedEventHandler handler);
        public virtual extern void remove_Listed(IDevFileServiceEvents_ListedEventHandler handler);
        public virtual extern void add_Created(IDevFileServiceEvents_CreatedEventHandler handler);
        public virtual extern void remove_Created(IDevFileServiceEvents_CreatedEventHandler handler);
        public virtual extern void add_Deleted(IDevFileServiceEvents_DeletedEventHandler handler);
        public virtual extern void remove_Deleted(IDevFileServiceEvents_DeletedEventHandler handler);
        public virtual extern void add_NameChanged(IDevFileServiceEvents_NameChangedEventHandler handler);
        public virtual extern void remove_NameChanged(IDevFileServiceEvents_NameChangedEventHandler handler);
        public virtual extern void add_AttributeChanged(IDevFileServiceEvents_AttributeChangedEventHandler handler);
        public virtual extern void remove_AttributeChanged(IDevFileServiceEvents_AttributeChangedEventHandler handler);
        /// <summary>
        /// add_ProgressChanged takes IDevFileServiceEvents_ProgressChangedEventHandler, not the
        /// _IDevFileServiceEvents_ProgressChangedEventHandler of the ProgressChanged event, so the
        /// event's delegate does not compile here.
        /// </summary>
        public virtual extern void add_ProgressChanged(IDevFileServiceEvents_ProgressChangedEventHandler handler);
        public virtual extern void remove_ProgressChanged(IDevFileServiceEvents_ProgressChangedEventHandler handler);
        public virtual extern void add_JobStart(IDevFileServiceEvents_JobStartEventHandler handler);
        public virtual extern void remove_JobStart(IDevFileServiceEvents_JobStartEventHandler handler);
        public virtual extern void add_JobEnd(IDevFileServiceEvents_JobEndEventHandler handler);
        public virtual extern void remove_JobEnd(IDevFileServiceEvents_JobEndEventHandler handler);
        public virtual extern void add_JobReady(IDevFileServiceEvents_JobReadyEventHandler handler);
        public virtual extern void remove_JobReady(IDevFileServiceEvents_JobReadyEventHandler handler);
        public virtual extern void add_JobIdle(IDevFileServiceEvents_JobIdleEventHandler handler);
        public virtual extern void remove_JobIdle(IDevFileServiceEvents_JobIdleEventHandler handler);
        public virtual extern void add_SyncListed(IDevFileServiceEvents_SyncListedEventHandler handler);
        public virtual extern void remove_SyncListed(IDevFileServiceEvents_SyncListedEventHandler handler);
        public virtual extern void add_SyncAcquired(IDevFileServiceEvents_SyncAcquiredEventHandler handler);
        public virtual extern void remove_SyncAcquired(IDevFileServiceEvents_SyncAcquiredEventHandler handler);
    }
}
