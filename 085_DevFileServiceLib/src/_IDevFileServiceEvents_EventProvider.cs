/*
 * Bridges a COM connection point to .NET events. Each of the twelve events here wraps a subscribed
 * delegate in its own _IDevFileServiceEvents_SinkHelper and advises that sink on the source's
 * connection point, so the source's callbacks reach the delegate. The connection point is looked
 * up lazily by Init on the first subscription and released again when the last sink of any event
 * is removed. Because of that, every add and remove accessor shares one lock, one list of sinks
 * and one connection point. Dispose runs finalization directly and then suppresses the later
 * finalizer call.
 */
namespace DevFileServiceLib
{
    using System;
    using System.Collections;
    
    internal sealed partial class _IDevFileServiceEvents_EventProvider : _IDevFileServiceEvents_Event, IDisposable
    {
        /// <summary>
        /// Set once by the constructor and never replaced. Init asks it for the connection point
        /// each time the provider has to connect again after a full release.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// Holds one sink per successful add, mixed across all twelve events. It is null before the
        /// first Init and again after the last sink is removed, which is why every remove accessor
        /// tests it for null first.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Null means not connected. Each add accessor uses null as its signal to call Init, and
        /// remove sets it back to null together with the sink list. So the two fields are either
        /// both set or both null.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Connects to the source and starts a fresh, empty sink list. It is only called from add
        /// accessors while the provider's lock is held, and only when m_ConnectionPoint is null.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tmp = null;
            // FindConnectionPoint takes the interface identifier by reference, so the Guid built
            // from these bytes is kept in a local that can be passed with ref.
            System.Guid tmp2 = new System.Guid(new byte[] { 208, 121, 8, 126, 124, 212, 55, 69, 182, 235, 104, 36, 39, 64, 224, 42 });
            // The ComTypes declaration turns a failure HRESULT into an exception. If the source
            // has no connection point for this identifier, Init stops here, neither field changes,
            // and the exception leaves the add accessor after its finally releases the lock.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref tmp2, out tmp);
            this.m_ConnectionPoint = ((System.Runtime.InteropServices.ComTypes.IConnectionPoint)(tmp));
            // A new list is created on every Init. Since Init runs only when m_ConnectionPoint is
            // null, no live sinks are ever dropped by this assignment.
            this.m_aEventSinkHelpers = new ArrayList();
        }
        
        /// <summary>
        /// Each subscription gets its own sink and cookie instead of being combined into one
        /// multicast delegate. Adding the same handler twice therefore advises two sinks and runs
        /// the handler twice per callback.
        /// </summary>
        public event DevFileServiceLib._IDevFileServiceEvents_ListedEventHandler Listed
        {
            add
            {
                // The lock object is the provider itself, and every add and remove accessor of all
                // twelve events takes it. This keeps Init, list changes and the final release from
                // interleaving across threads.
                System.Threading.Monitor.Enter(this);
                try
                {
                    // Null here means either the first subscription ever or that an earlier remove
                    // released the connection point after the last sink. In both cases Init
                    // reconnects and starts a new list.
                    if ((this.m_ConnectionPoint == null))
                    {
                        this.Init();
                    }
                    // The new sink has every delegate field null. Of all the callbacks the source
                    // makes on it, only Listed will reach a handler; the rest fall through the
                    // sink's null checks.
                    DevFileServiceLib._IDevFileServiceEvents_SinkHelper sinkHelper = new DevFileServiceLib._IDevFileServiceEvents_SinkHelper();
                    int cookie = 0;
                    // Advise registers the sink with the source and returns the cookie that remove
                    // later hands to Unadvise. If Advise throws, the sink is neither given the
                    // delegate nor stored, and the finally block still releases the lock.
                    this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                    sinkHelper.m_dwCookie = cookie;
                    // The delegate is assigned after Advise. A Listed callback arriving in between
                    // finds the field null and is skipped by the sink.
                    sinkHelper.m_ListedDelegate = value;
                    // Storing the sink is what lets a later remove find it by delegate equality
                    // and recover its cookie.
                    this.m_aEventSinkHelpers.Add(sinkHelper);
                }
                finally
                {
                    // Exit runs on every path, including exceptions from Init or Advise, so a
                    // failed subscription never leaves the provider locked.
                    System.Threading.Monitor.Exit(this);
                }
            }
            // Takes the same lock as add, so a remove cannot observe a sink that has been advised
            // but not yet added to the list.
            remove
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    // The list is null before any add and after a full release. Removing in either
                    // state does nothing, just like removing a delegate that was never added.
                    if ((this.m_aEventSinkHelpers != null))
                    {
                        // count is read before RemoveAt. A later test of count <= 1 therefore
                        // means the matching sink was the only sink left for any event.
                        int count = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        if ((0 < count))
                        {
                            // A do-while is safe because count > 0 was just checked. The scan
                            // starts at index 0 and stops at the first match, so one remove undoes
                            // exactly one earlier add.
                            do
                            {
                                DevFileServiceLib._IDevFileServiceEvents_SinkHelper sinkHelper = ((DevFileServiceLib._IDevFileServiceEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                                // Delegate Equals compares target and method, so a freshly built
                                // delegate for the same instance method still matches. Sinks
                                // created for other events have this field null and are passed
                                // over.
                                if (((sinkHelper.m_ListedDelegate != null) 
                                            && sinkHelper.m_ListedDelegate.Equals(value)))
                                {
                                    // RemoveAt shifts later entries down one place. That cannot
                                    // disturb the scan, because the loop breaks straight after
                                    // this branch.
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    // Unadvise with the cookie stored at add time tells the source
                                    // to stop calling this sink.
                                    this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                    // Worked case: Listed and Created each subscribed once gives
                                    // count 2. Removing the Listed handler leaves the connection
                                    // point in place. Removing the Created handler then reads
                                    // count 1, releases the point and nulls both fields, so the
                                    // next add of any event goes through Init again.
                                    if ((count <= 1))
                                    {
                                        // ReleaseComObject drops the runtime callable wrapper's
                                        // reference to the connection point, so the provider no
                                        // longer keeps the source's connection point alive.
                                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                        this.m_ConnectionPoint = null;
                                        this.m_aEventSinkHelpers = null;
                                    }
                                    // Only one sink is removed per call, even if a later entry
                                    // holds an equal delegate.
                                    break;
                                }
                                // Reached only when the current sink does not match. If no sink
                                // matches, the loop ends at count with the list unchanged.
                                index = (index + 1);
                            }
                            while ((index < count));
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Same add and remove scheme as Listed. The only difference is that the delegate goes into
        /// the sink's m_CreatedDelegate field, so only the Created callback reaches it.
        /// </summary>
        public event DevFileServiceLib._IDevFileServiceEvents_CreatedEventHandler Created
        {
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    // Because the connection point is shared, a Created subscription made after
                    // Listed handlers exist reuses that connection; Init does not run again.
                    if ((this.m_ConnectionPoint == null))
                    {
                        this.Init();
                    }
                    DevFileServiceLib._IDevFileServiceEvents_SinkHelper sinkHelper = new DevFileServiceLib._IDevFileServiceEvents_SinkHelper();
                    int cookie = 0;
                    // Each add advises one more sink on the same connection point, so the source
                    // calls every callback method on each sink it holds.
                    this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                    sinkHelper.m_dwCookie = cookie;
                    sinkHelper.m_CreatedDelegate = value;
                    // The list mixes sinks of all events. Its Count is what the remove accessors
                    // use to decide when the connection point can be released.
                    this.m_aEventSinkHelpers.Add(sinkHelper);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            remove
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    // Removing a Created handler when only handlers for other events exist scans
                    // the whole list and changes nothing.
                    if ((this.m_aEventSinkHelpers != null))
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        if ((0 < count))
                        {
                            do
                            {
                                DevFileServiceLib._IDevFileServiceEvents_SinkHelper sinkHelper = ((DevFileServiceLib._IDevFileServiceEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                                // Testing the field for null first is what lets sinks of other
                                // events be skipped. It also means a null value passed to remove
                                // never matches anything.
                                if (((sinkHelper.m_CreatedDelegate != null) 
                                            && sinkHelper.m_CreatedDelegate.Equals(value)))
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                    // The test counts sinks of every event, not just Created, so a
                                    // Created removal releases the connection point only when no
                                    // other event still has a handler.
                                    if ((count <= 1))
                                    {
                                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                        this.m_ConnectionPoint = null;
                                        this.m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }
                                index = (index + 1);
                            }
                            while ((index < count));
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Same scheme again, with the delegate in m_DeletedDelegate. The sink passes the job and a
        /// string through to this handler, not an IFileInfo.
        /// </summary>
        public event DevFileServiceLib._IDevFileServiceEvents_DeletedEventHandler Deleted
        {
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    // Init is reached only with the lock held, so two threads subscribing at once
                    // cannot both look up a connection point.
                    if ((this.m_ConnectionPoint == null))
                    {
                        this.Init();
                    }
                    DevFileServiceLib._IDevFileServiceEvents_SinkHelper sinkHelper = new DevFileServiceLib._IDevFileServiceEvents_SinkHelper();
                    int cookie = 0;
                    // The cookie is an out value from the source. It is copied into the sink on
                    // the next line so remove can reach it through the list.
                    this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                    sinkHelper.m_dwCookie = cookie;
                    sinkHelper.m_DeletedDelegate = value;
                    // A null value is stored like any other. Its sink stays advised, and because
                    // remove skips null fields, no remove will ever match it.
                    this.m_aEventSinkHelpers.Add(sinkHelper);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            remove
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    // The null test protects the Count read below, because a full release sets the
                    // list to null.
                    if ((this.m_aEventSinkHelpers != null))
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        if ((0 < count))
                        {
                            do
                            {
                                DevFileServiceLib._IDevFileServiceEvents_SinkHelper sinkHelper = ((DevFileServiceLib._IDevFileServiceEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                                // Equality, not reference identity, selects the sink. Two equal
                                // delegates added separately are therefore removed one per call,
                                // earliest first.
                                if (((sinkHelper.m_DeletedDelegate != null) 
                                            && sinkHelper.m_DeletedDelegate.Equals(value)))
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    // The sink has already left the list at this point, so the
                                    // cookie used here comes from the local variable.
                                    this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                    if ((count <= 1))
                                    {
                                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                        this.m_ConnectionPoint = null;
                                        // Nulling the list together with the connection point
                                        // restores the never-connected state that the add
                                        // accessors test for.
                                        this.m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }
                                index = (index + 1);
                            }
                            while ((index < count));
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Same scheme with m_NameChangedDelegate. This handler receives the job and two strings,
        /// passed through unchanged by the sink.
        /// </summary>
        public event DevFileServiceLib._IDevFileServiceEvents_NameChangedEventHandler NameChanged
        {
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    // Null covers both the first subscription and a reconnection after a full
                    // release. In either case Init supplies an empty list before the Add below.
                    if ((this.m_ConnectionPoint == null))
                    {
                        this.Init();
                    }
                    DevFileServiceLib._IDevFileServiceEvents_SinkHelper sinkHelper = new DevFileServiceLib._IDevFileServiceEvents_SinkHelper();
                    int cookie = 0;
                    // Each NameChanged subscription is a separate advise, so the source delivers a
                    // separate NameChanged call to each sink.
                    this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                    sinkHelper.m_dwCookie = cookie;
                    sinkHelper.m_NameChangedDelegate = value;
                    // The sink is added only after Advise succeeds, which keeps every listed sink
                    // paired with a valid cookie.
                    this.m_aEventSinkHelpers.Add(sinkHelper);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            remove
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if ((this.m_aEventSinkHelpers != null))
                    {
                        // Snapshot of the list size before any removal; the loop bound and the
                        // release test both use it.
                        int count = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        if ((0 < count))
                        {
                            do
                            {
                                DevFileServiceLib._IDevFileServiceEvents_SinkHelper sinkHelper = ((DevFileServiceLib._IDevFileServiceEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                                // Only a sink created by a NameChanged add has this field set,
                                // because each add accessor fills exactly one field.
                                if (((sinkHelper.m_NameChangedDelegate != null) 
                                            && sinkHelper.m_NameChangedDelegate.Equals(value)))
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    // After this call the source no longer invokes the sink, so
                                    // its handler stops receiving NameChanged callbacks.
                                    this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                    if ((count <= 1))
                                    {
                                        // Runs only when the list held a single sink before this
                                        // removal, that is, when the provider is about to have no
                                        // subscribers at all.
                                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                        this.m_ConnectionPoint = null;
                                        this.m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }
                                index = (index + 1);
                            }
                            while ((index < count));
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Same scheme with m_AttributeChangedDelegate. The handler receives the job and an
        /// IFileInfo.
        /// </summary>
        public event DevFileServiceLib._IDevFileServiceEvents_AttributeChangedEventHandler AttributeChanged
        {
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    // The null test on the connection point, not on the list, decides whether to
                    // connect. The two fields are always set together by Init.
                    if ((this.m_ConnectionPoint == null))
                    {
                        this.Init();
                    }
                    DevFileServiceLib._IDevFileServiceEvents_SinkHelper sinkHelper = new DevFileServiceLib._IDevFileServiceEvents_SinkHelper();
                    int cookie = 0;
                    // The sink object itself is passed to Advise. The source calls it through the
                    // _IDevFileServiceEvents interface the sink implements.
                    this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                    sinkHelper.m_dwCookie = cookie;
                    sinkHelper.m_AttributeChangedDelegate = value;
                    // Keeping a reference here also keeps the managed sink alive for as long as
                    // the subscription lasts.
                    this.m_aEventSinkHelpers.Add(sinkHelper);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            remove
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if ((this.m_aEventSinkHelpers != null))
                    {
                        // Read under the lock, so no other add or remove can change the list
                        // between this read and the removal below.
                        int count = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        if ((0 < count))
                        {
                            do
                            {
                                DevFileServiceLib._IDevFileServiceEvents_SinkHelper sinkHelper = ((DevFileServiceLib._IDevFileServiceEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                                // A handler subscribed to a different event never matches here,
                                // even if it is the same delegate object, because only
                                // m_AttributeChangedDelegate is compared.
                                if (((sinkHelper.m_AttributeChangedDelegate != null) 
                                            && sinkHelper.m_AttributeChangedDelegate.Equals(value)))
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    // Unadvise uses the cookie that Advise returned for this
                                    // particular sink. Other AttributeChanged sinks keep receiving
                                    // callbacks.
                                    this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                    if ((count <= 1))
                                    {
                                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                        this.m_ConnectionPoint = null;
                                        // After this, the next subscription to any event
                                        // reconnects through Init with a fresh list.
                                        this.m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }
                                index = (index + 1);
                            }
                            while ((index < count));
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Same scheme with m_ProgressChangedDelegate. This handler receives only the job.
        /// </summary>
        public event DevFileServiceLib._IDevFileServiceEvents_ProgressChangedEventHandler ProgressChanged
        {
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    // Reconnecting is transparent to subscribers: after a full release, adding a
                    // ProgressChanged handler looks up the connection point again.
                    if ((this.m_ConnectionPoint == null))
                    {
                        this.Init();
                    }
                    DevFileServiceLib._IDevFileServiceEvents_SinkHelper sinkHelper = new DevFileServiceLib._IDevFileServiceEvents_SinkHelper();
                    int cookie = 0;
                    // If the source rejects the advise, the exception leaves this accessor and no
                    // list entry is created for the handler.
                    this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                    sinkHelper.m_dwCookie = cookie;
                    sinkHelper.m_ProgressChangedDelegate = value;
                    // The position in the list follows subscription order across all events, and
                    // remove scans it in that order.
                    this.m_aEventSinkHelpers.Add(sinkHelper);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            remove
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    // Checking for null avoids dereferencing a list that a full release has
                    // discarded.
                    if ((this.m_aEventSinkHelpers != null))
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        if ((0 < count))
                        {
                            do
                            {
                                DevFileServiceLib._IDevFileServiceEvents_SinkHelper sinkHelper = ((DevFileServiceLib._IDevFileServiceEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                                // A delegate equal to one added earlier matches even if it is a
                                // different instance.
                                if (((sinkHelper.m_ProgressChangedDelegate != null) 
                                            && sinkHelper.m_ProgressChangedDelegate.Equals(value)))
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    // Removal from the list happens first and unadvising second,
                                    // so the list never holds a sink that has been unadvised.
                                    this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                    if ((count <= 1))
                                    {
                                        // Example: a single ProgressChanged handler and nothing
                                        // else gives count 1. Removing it unadvises the sink and
                                        // then releases the connection point.
                                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                        this.m_ConnectionPoint = null;
                                        this.m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }
                                index = (index + 1);
                            }
                            while ((index < count));
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Same scheme with m_JobStartDelegate. The handler receives only the job.
        /// </summary>
        public event DevFileServiceLib._IDevFileServiceEvents_JobStartEventHandler JobStart
        {
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    // Reached with the lock held, so the lazy connect cannot race another add
                    // accessor.
                    if ((this.m_ConnectionPoint == null))
                    {
                        this.Init();
                    }
                    DevFileServiceLib._IDevFileServiceEvents_SinkHelper sinkHelper = new DevFileServiceLib._IDevFileServiceEvents_SinkHelper();
                    int cookie = 0;
                    // Returns the cookie through an out parameter. The local starts at zero only
                    // because C# requires out arguments to be declared.
                    this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                    sinkHelper.m_dwCookie = cookie;
                    sinkHelper.m_JobStartDelegate = value;
                    // The sink is stored in the list shared by all twelve events.
                    this.m_aEventSinkHelpers.Add(sinkHelper);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            remove
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    // A remove that arrives after a full release finds the list null and returns
                    // without touching the connection point.
                    if ((this.m_aEventSinkHelpers != null))
                    {
                        int count = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        if ((0 < count))
                        {
                            do
                            {
                                DevFileServiceLib._IDevFileServiceEvents_SinkHelper sinkHelper = ((DevFileServiceLib._IDevFileServiceEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                                // The field is compared rather than the whole sink, because each
                                // sink is a new object that the caller never sees.
                                if (((sinkHelper.m_JobStartDelegate != null) 
                                            && sinkHelper.m_JobStartDelegate.Equals(value)))
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    // Only this sink's cookie is withdrawn; every other advised
                                    // sink on the connection point keeps receiving callbacks.
                                    this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                    if ((count <= 1))
                                    {
                                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                        this.m_ConnectionPoint = null;
                                        this.m_aEventSinkHelpers = null;
                                    }
                                    // Leaving the loop right after a match keeps the cached count
                                    // from being reused against the shortened list.
                                    break;
                                }
                                index = (index + 1);
                            }
                            while ((index < count));
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Same scheme with m_JobEndDelegate. The handler receives only the job.
        /// </summary>
        public event DevFileServiceLib._IDevFileServiceEvents_JobEndEventHandler JobEnd
        {
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    // A JobEnd subscription can be the one that connects first; Init is not tied
                    // to any particular event.
                    if ((this.m_ConnectionPoint == null))
                    {
                        this.Init();
                    }
                    DevFileServiceLib._IDevFileServiceEvents_SinkHelper sinkHelper = new DevFileServiceLib._IDevFileServiceEvents_SinkHelper();
                    int cookie = 0;
                    // The source sees one more sink for each JobEnd handler added.
                    this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                    sinkHelper.m_dwCookie = cookie;
                    sinkHelper.m_JobEndDelegate = value;
                    // Added under the lock together with the Advise, so a concurrent remove never
                    // finds an advised sink missing from the list.
                    this.m_aEventSinkHelpers.Add(sinkHelper);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            remove
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if ((this.m_aEventSinkHelpers != null))
                    {
                        // With count 0 the do-while below is skipped entirely.
                        int count = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        if ((0 < count))
                        {
                            do
                            {
                                DevFileServiceLib._IDevFileServiceEvents_SinkHelper sinkHelper = ((DevFileServiceLib._IDevFileServiceEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                                // Null-safe test: sinks of other events hold null here and cannot
                                // match.
                                if (((sinkHelper.m_JobEndDelegate != null) 
                                            && sinkHelper.m_JobEndDelegate.Equals(value)))
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    // The source stops calling this sink once Unadvise returns.
                                    this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                    if ((count <= 1))
                                    {
                                        // Releases the wrapper's reference and forgets the
                                        // connection point, so the provider holds nothing from the
                                        // source until another add.
                                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                        this.m_ConnectionPoint = null;
                                        this.m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }
                                index = (index + 1);
                            }
                            while ((index < count));
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Same scheme with m_JobReadyDelegate. The handler receives only the job.
        /// </summary>
        public event DevFileServiceLib._IDevFileServiceEvents_JobReadyEventHandler JobReady
        {
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    // Init also replaces the list, which is safe here because a null connection
                    // point means no sinks are advised.
                    if ((this.m_ConnectionPoint == null))
                    {
                        this.Init();
                    }
                    DevFileServiceLib._IDevFileServiceEvents_SinkHelper sinkHelper = new DevFileServiceLib._IDevFileServiceEvents_SinkHelper();
                    int cookie = 0;
                    // Each add accessor creates and advises a brand-new sink; existing sinks are
                    // never reused for another delegate.
                    this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                    sinkHelper.m_dwCookie = cookie;
                    sinkHelper.m_JobReadyDelegate = value;
                    // The list grows by one per successful add and shrinks by one per matching
                    // remove.
                    this.m_aEventSinkHelpers.Add(sinkHelper);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            remove
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if ((this.m_aEventSinkHelpers != null))
                    {
                        // Cached size; one remove changes the list at most once, so the cache
                        // stays valid until the break.
                        int count = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        if ((0 < count))
                        {
                            do
                            {
                                DevFileServiceLib._IDevFileServiceEvents_SinkHelper sinkHelper = ((DevFileServiceLib._IDevFileServiceEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                                // The first sink in list order holding an equal JobReady delegate
                                // is the one removed.
                                if (((sinkHelper.m_JobReadyDelegate != null) 
                                            && sinkHelper.m_JobReadyDelegate.Equals(value)))
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    // The cookie identifies the advise made for this sink when its
                                    // handler was added.
                                    this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                    if ((count <= 1))
                                    {
                                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                        this.m_ConnectionPoint = null;
                                        // Together with the line above, this returns the provider
                                        // to the state it had before the first subscription.
                                        this.m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }
                                index = (index + 1);
                            }
                            while ((index < count));
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Same scheme with m_JobIdleDelegate. The sink passes an unsigned value and then the job
        /// to this handler.
        /// </summary>
        public event DevFileServiceLib._IDevFileServiceEvents_JobIdleEventHandler JobIdle
        {
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    // Shares the connection with every other event, so subscribing to JobIdle
                    // alone still receives and discards callbacks for the other events inside the
                    // sink.
                    if ((this.m_ConnectionPoint == null))
                    {
                        this.Init();
                    }
                    DevFileServiceLib._IDevFileServiceEvents_SinkHelper sinkHelper = new DevFileServiceLib._IDevFileServiceEvents_SinkHelper();
                    int cookie = 0;
                    // A new cookie is issued for each JobIdle subscription, even for the same
                    // handler.
                    this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                    sinkHelper.m_dwCookie = cookie;
                    sinkHelper.m_JobIdleDelegate = value;
                    // Kept in the list until a remove with an equal delegate unadvises it.
                    this.m_aEventSinkHelpers.Add(sinkHelper);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            remove
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if ((this.m_aEventSinkHelpers != null))
                    {
                        // Size including sinks of other events, which drives the release decision
                        // below.
                        int count = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        if ((0 < count))
                        {
                            do
                            {
                                DevFileServiceLib._IDevFileServiceEvents_SinkHelper sinkHelper = ((DevFileServiceLib._IDevFileServiceEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                                // Null values never match, because the field is tested for null
                                // before Equals is called.
                                if (((sinkHelper.m_JobIdleDelegate != null) 
                                            && sinkHelper.m_JobIdleDelegate.Equals(value)))
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    // Withdraws the advise made for this handler's sink.
                                    this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                    if ((count <= 1))
                                    {
                                        // Releases only when this was the last sink of any event,
                                        // so other events' handlers remain connected otherwise.
                                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                        this.m_ConnectionPoint = null;
                                        this.m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }
                                index = (index + 1);
                            }
                            while ((index < count));
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Same scheme with m_SyncListedDelegate. The handler receives the job and an IFileInfo.
        /// </summary>
        public event DevFileServiceLib._IDevFileServiceEvents_SyncListedEventHandler SyncListed
        {
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    // Connection is deferred until a handler is actually added, so an unused
                    // provider never looks up the connection point.
                    if ((this.m_ConnectionPoint == null))
                    {
                        this.Init();
                    }
                    DevFileServiceLib._IDevFileServiceEvents_SinkHelper sinkHelper = new DevFileServiceLib._IDevFileServiceEvents_SinkHelper();
                    int cookie = 0;
                    // The source starts delivering callbacks to this sink from here on; the sink
                    // ignores them until the delegate is set.
                    this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                    sinkHelper.m_dwCookie = cookie;
                    sinkHelper.m_SyncListedDelegate = value;
                    // The list and the connection point stay in step: every listed sink has been
                    // advised on the current connection point.
                    this.m_aEventSinkHelpers.Add(sinkHelper);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            remove
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if ((this.m_aEventSinkHelpers != null))
                    {
                        // Read once, before the scan, so removal cannot shorten the bound
                        // mid-loop.
                        int count = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        if ((0 < count))
                        {
                            do
                            {
                                DevFileServiceLib._IDevFileServiceEvents_SinkHelper sinkHelper = ((DevFileServiceLib._IDevFileServiceEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                                // Matches by value equality, so removing with an equal delegate
                                // works even if it is a different instance.
                                if (((sinkHelper.m_SyncListedDelegate != null) 
                                            && sinkHelper.m_SyncListedDelegate.Equals(value)))
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    // Unadvise runs before any release, so the cookie is withdrawn
                                    // from a still-held connection point.
                                    this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                    if ((count <= 1))
                                    {
                                        // The final release for the whole provider happens here
                                        // when SyncListed held the only remaining subscription.
                                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                        this.m_ConnectionPoint = null;
                                        this.m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }
                                index = (index + 1);
                            }
                            while ((index < count));
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Same scheme with m_SyncAcquiredDelegate. The handler receives the job and an IFileInfo.
        /// </summary>
        public event DevFileServiceLib._IDevFileServiceEvents_SyncAcquiredEventHandler SyncAcquired
        {
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    // After a full release triggered by another event, this reconnects for
                    // SyncAcquired.
                    if ((this.m_ConnectionPoint == null))
                    {
                        this.Init();
                    }
                    DevFileServiceLib._IDevFileServiceEvents_SinkHelper sinkHelper = new DevFileServiceLib._IDevFileServiceEvents_SinkHelper();
                    int cookie = 0;
                    // The out cookie is unique to this advise and is needed to undo it.
                    this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                    sinkHelper.m_dwCookie = cookie;
                    sinkHelper.m_SyncAcquiredDelegate = value;
                    // Last step of the add; the lock is released in the finally block below.
                    this.m_aEventSinkHelpers.Add(sinkHelper);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            remove
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if ((this.m_aEventSinkHelpers != null))
                    {
                        // Count across all events, read before removal.
                        int count = this.m_aEventSinkHelpers.Count;
                        int index = 0;
                        if ((0 < count))
                        {
                            do
                            {
                                DevFileServiceLib._IDevFileServiceEvents_SinkHelper sinkHelper = ((DevFileServiceLib._IDevFileServiceEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                                // Stops at the first equal delegate, so repeated subscriptions
                                // need repeated removes.
                                if (((sinkHelper.m_SyncAcquiredDelegate != null) 
                                            && sinkHelper.m_SyncAcquiredDelegate.Equals(value)))
                                {
                                    this.m_aEventSinkHelpers.RemoveAt(index);
                                    // The source stops calling this sink's SyncAcquired and every
                                    // other callback.
                                    this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                    if ((count <= 1))
                                    {
                                        // With one sink left before removal, the connection point
                                        // is released and both fields are nulled.
                                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                        this.m_ConnectionPoint = null;
                                        this.m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }
                                index = (index + 1);
                            }
                            while ((index < count));
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Only stores the container; no connection is made until the first handler is added.
        /// </summary>
        public _IDevFileServiceEvents_EventProvider(object connectionPointContainer)
        {
            // The cast queries the object for IConnectionPointContainer and throws
            // InvalidCastException if it does not support that interface, so construction fails
            // before any event is used.
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(connectionPointContainer));
        }
        
        /// <summary>
        /// Dispose does not unadvise or clear the sinks itself. Any cleanup it performs comes from
        /// the finalization it invokes.
        /// </summary>
        public void Dispose()
        {
            // C# cannot call Finalize directly, so Object.Finalize is looked up with reflection as
            // a non-public instance method and invoked on this provider.
            typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            // Tells the runtime not to run the finalizer again later, since it has just been run
            // here.
            System.GC.SuppressFinalize(this);
        }
    }
}
