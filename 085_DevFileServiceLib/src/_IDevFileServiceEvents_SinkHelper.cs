/*
 * Adapts COM callbacks on the _IDevFileServiceEvents interface to .NET delegates: each callback
 * method invokes its delegate field when that field is non-null and otherwise returns.
 * _IDevFileServiceEvents_EventProvider creates one sink per subscription, sets exactly one
 * delegate field on it, advises it on the source's connection point and writes the returned cookie
 * into m_dwCookie. The source then calls every method of the sink, and only the method whose field
 * is set does anything. Removing the subscription unadvises that cookie and drops the sink.
 */
namespace DevFileServiceLib
{
    /// <summary>
    /// FHidden hides the type in the exported type library, and ClassInterfaceType.None generates
    /// no class interface, so COM sees only _IDevFileServiceEvents.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _IDevFileServiceEvents_SinkHelper : _IDevFileServiceEvents
    {
        /// <summary>
        /// The provider assigns one of these fields right after Advise. A callback that arrives
        /// before that assignment meets a null field and is dropped.
        /// </summary>
        public DevFileServiceLib._IDevFileServiceEvents_ListedEventHandler m_ListedDelegate;
        
        public DevFileServiceLib._IDevFileServiceEvents_CreatedEventHandler m_CreatedDelegate;
        
        public DevFileServiceLib._IDevFileServiceEvents_DeletedEventHandler m_DeletedDelegate;
        
        public DevFileServiceLib._IDevFileServiceEvents_NameChangedEventHandler m_NameChangedDelegate;
        
        public DevFileServiceLib._IDevFileServiceEvents_AttributeChangedEventHandler m_AttributeChangedDelegate;
        
        public DevFileServiceLib._IDevFileServiceEvents_ProgressChangedEventHandler m_ProgressChangedDelegate;
        
        public DevFileServiceLib._IDevFileServiceEvents_JobStartEventHandler m_JobStartDelegate;
        
        public DevFileServiceLib._IDevFileServiceEvents_JobEndEventHandler m_JobEndDelegate;
        
        public DevFileServiceLib._IDevFileServiceEvents_JobReadyEventHandler m_JobReadyDelegate;
        
        public DevFileServiceLib._IDevFileServiceEvents_JobIdleEventHandler m_JobIdleDelegate;
        
        public DevFileServiceLib._IDevFileServiceEvents_SyncListedEventHandler m_SyncListedDelegate;
        
        public DevFileServiceLib._IDevFileServiceEvents_SyncAcquiredEventHandler m_SyncAcquiredDelegate;
        
        /// <summary>
        /// Holds the cookie returned by IConnectionPoint.Advise. The provider passes it to Unadvise
        /// when the matching handler is removed, so it must not be changed while the sink is
        /// advised.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Arguments are passed through unchanged. An exception from the handler is not caught here
        /// and propagates out of this method.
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
        /// The unsigned value comes first and the job second, matching the order of the handler's
        /// parameters.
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
        /// Because the constructor is internal, only this assembly can create sinks. The provider
        /// then fills in one delegate and the cookie.
        /// </summary>
        internal _IDevFileServiceEvents_SinkHelper()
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
