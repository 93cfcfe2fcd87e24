/*
 * Receives COM event callbacks for the IDevFileServiceEvents interface and forwards each one to a
 * matching public delegate field. Every interface method checks its own delegate for null and
 * calls it with the arguments unchanged when it is set. A sink whose fields are all null therefore
 * accepts every callback and does nothing. The fields are public and the constructor is internal,
 * so code inside this assembly creates a sink, fills in the delegates it needs and can store a
 * number in m_dwCookie.
 */
namespace DevFileServiceLib
{
    /// <summary>
    /// FHidden marks the type as hidden in the exported type library. ClassInterfaceType.None stops
    /// a class interface from being generated, so COM clients reach this object only through the
    /// event interface it implements.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class IDevFileServiceEvents_SinkHelper : IDevFileServiceEvents
    {
        /// <summary>
        /// Each delegate field is read when the callback arrives, not captured at construction.
        /// Assigning a field after the sink has been handed out therefore changes what later
        /// callbacks invoke.
        /// </summary>
        public DevFileServiceLib.IDevFileServiceEvents_ListedEventHandler m_ListedDelegate;
        
        public DevFileServiceLib.IDevFileServiceEvents_CreatedEventHandler m_CreatedDelegate;
        
        public DevFileServiceLib.IDevFileServiceEvents_DeletedEventHandler m_DeletedDelegate;
        
        public DevFileServiceLib.IDevFileServiceEvents_NameChangedEventHandler m_NameChangedDelegate;
        
        public DevFileServiceLib.IDevFileServiceEvents_AttributeChangedEventHandler m_AttributeChangedDelegate;
        
        public DevFileServiceLib.IDevFileServiceEvents_ProgressChangedEventHandler m_ProgressChangedDelegate;
        
        public DevFileServiceLib.IDevFileServiceEvents_JobStartEventHandler m_JobStartDelegate;
        
        public DevFileServiceLib.IDevFileServiceEvents_JobEndEventHandler m_JobEndDelegate;
        
        public DevFileServiceLib.IDevFileServiceEvents_JobReadyEventHandler m_JobReadyDelegate;
        
        public DevFileServiceLib.IDevFileServiceEvents_JobIdleEventHandler m_JobIdleDelegate;
        
        public DevFileServiceLib.IDevFileServiceEvents_SyncListedEventHandler m_SyncListedDelegate;
        
        public DevFileServiceLib.IDevFileServiceEvents_SyncAcquiredEventHandler m_SyncAcquiredDelegate;
        
        /// <summary>
        /// Zero after construction. Nothing in this class reads it; it only gives the creating code
        /// a place to keep a number alongside the sink.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// All twelve callbacks follow this forwarding pattern. A null delegate makes the call a
        /// no-op, and any exception thrown by the delegate propagates out of this method to its
        /// caller.
        /// </summary>
        public void Listed(DevFileServiceLib.IJob a, DevFileServiceLib.IFileInfo b)
        {
            if ((this.m_ListedDelegate != null))
            {
                this.m_ListedDelegate(a, b);
            }
        }
        
        public void Created(DevFileServiceLib.IJob a, DevFileServiceLib.IFileInfo b)
        {
            if ((this.m_CreatedDelegate != null))
            {
                this.m_CreatedDelegate(a, b);
            }
        }
        
        public void Deleted(DevFileServiceLib.IJob a, string b)
        {
            if ((this.m_DeletedDelegate != null))
            {
                this.m_DeletedDelegate(a, b);
            }
        }
        
        public void NameChanged(DevFileServiceLib.IJob a, string b, string c)
        {
            if ((this.m_NameChangedDelegate != null))
            {
                this.m_NameChangedDelegate(a, b, c);
            }
        }
        
        public void AttributeChanged(DevFileServiceLib.IJob a, DevFileServiceLib.IFileInfo b)
        {
            if ((this.m_AttributeChangedDelegate != null))
            {
                this.m_AttributeChangedDelegate(a, b);
            }
        }
        
        public void ProgressChanged(DevFileServiceLib.IJob a)
        {
            if ((this.m_ProgressChangedDelegate != null))
            {
                this.m_ProgressChangedDelegate(a);
            }
        }
        
        public void JobStart(DevFileServiceLib.IJob a)
        {
            if ((this.m_JobStartDelegate != null))
            {
                this.m_JobStartDelegate(a);
            }
        }
        
        public void JobEnd(DevFileServiceLib.IJob a)
        {
            if ((this.m_JobEndDelegate != null))
            {
                this.m_JobEndDelegate(a);
            }
        }
        
        public void JobReady(DevFileServiceLib.IJob a)
        {
            if ((this.m_JobReadyDelegate != null))
            {
                this.m_JobReadyDelegate(a);
            }
        }
        
        /// <summary>
        /// The unsigned value comes first and the job second, the reverse of the other callbacks
        /// that take a job.
        /// </summary>
        public void JobIdle(uint a, DevFileServiceLib.IJob b)
        {
            if ((this.m_JobIdleDelegate != null))
            {
                this.m_JobIdleDelegate(a, b);
            }
        }
        
        public void SyncListed(DevFileServiceLib.IJob a, DevFileServiceLib.IFileInfo b)
        {
            if ((this.m_SyncListedDelegate != null))
            {
                this.m_SyncListedDelegate(a, b);
            }
        }
        
        public void SyncAcquired(DevFileServiceLib.IJob a, DevFileServiceLib.IFileInfo b)
        {
            if ((this.m_SyncAcquiredDelegate != null))
            {
                this.m_SyncAcquiredDelegate(a, b);
            }
        }
        
        /// <summary>
        /// Explicitly nulls every delegate and zeroes the cookie, which matches the defaults the
        /// runtime already gives these fields. Because the constructor is internal, only this
        /// assembly can create a sink.
        /// </summary>
        internal IDevFileServiceEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_ListedDelegate = null;
            this.m_CreatedDelegate = null;
            this.m_DeletedDelegate = null;
            this.m_NameChangedDelegate = null;
            this.m_AttributeChangedDelegate = null;
            this.m_ProgressChangedDelegate = null;
            this.m_JobStartDelegate = null;
            this.m_JobEndDelegate = null;
            this.m_JobReadyDelegate = null;
            this.m_JobIdleDelegate = null;
            this.m_SyncListedDelegate = null;
            this.m_SyncAcquiredDelegate = null;
        }
    }
}
