/*
 * Exposes a COM component's dispatch methods and its five outgoing events to .NET code. Each event
 * subscription made through _ISuwon3GEventsGA_EventProvider creates its own
 * _ISuwon3GEventsGA_SinkHelper. The provider advises that sink on the component's connection point
 * and records the returned cookie, so the component later calls the sink, which forwards to the
 * one delegate it carries. The provider finds the connection point lazily on the first add, keeps
 * every live sink in a list, and releases the connection point when the last sink is removed; the
 * next add then looks it up again. All add and remove calls lock on the provider instance, while
 * GALinuxClass and IGALinux declare the same nineteen dispatch members with matching DispIds.
 */
namespace TelvoVo
{
    
    
    /// <summary>
    /// Receives calls from the COM component on the _ISuwon3GEventsGA interface and relays each one
    /// to a delegate field. The provider sets one delegate per sink, so when the component raises,
    /// say, Progress on every advised sink, only sinks whose m_ProgressDelegate is non-null forward
    /// it and the rest return without effect. FHidden keeps the type out of type-library browsing,
    /// and ClassInterfaceType.None means COM sees only the implemented event interface, not an
    /// automatic class interface.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _ISuwon3GEventsGA_SinkHelper : _ISuwon3GEventsGA
    {
        
        /// <summary>
        /// One handler slot per event; each is set by the matching add_* method and found again by
        /// remove_* with Delegate.Equals, which compares target and method rather than object
        /// identity.
        /// </summary>
        public _ISuwon3GEventsGA_InitProgressEventHandler m_InitProgressDelegate;
        
        public _ISuwon3GEventsGA_ProgressEventHandler m_ProgressDelegate;
        
        public _ISuwon3GEventsGA_TraceEventHandler m_TraceDelegate;
        
        public _ISuwon3GEventsGA_FinishedEventHandler m_FinishedDelegate;
        
        public _ISuwon3GEventsGA_ErrorEventHandler m_ErrorDelegate;
        
        /// <summary>
        /// Cookie returned by IConnectionPoint.Advise for this sink; remove_* passes it to Unadvise
        /// to cut exactly this sink's connection. It stays 0 until the provider stores the real
        /// value right after Advise returns.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Forwards iMax to the subscribed handler. With no handler on this sink the call is
        /// ignored, which is the normal case for sinks created for the other four events.
        /// </summary>
        public void InitProgress(int iMax)
        {
            if ((m_InitProgressDelegate != null))
            {
                m_InitProgressDelegate(iMax);
                return;
            }
        }
        
        /// <summary>
        /// Forwards iStep unchanged; the null check matters because every advised sink receives
        /// this call, including ones created for InitProgress, Trace, Finished or Error.
        /// </summary>
        public void Progress(int iStep)
        {
            if ((m_ProgressDelegate != null))
            {
                m_ProgressDelegate(iStep);
                return;
            }
        }
        
        /// <summary>
        /// Passes both the number and the message, already marshalled from a BSTR to a .NET string,
        /// to the Trace handler.
        /// </summary>
        public void Trace(int iNum, string bstrMsg)
        {
            if ((m_TraceDelegate != null))
            {
                m_TraceDelegate(iNum, bstrMsg);
                return;
            }
        }
        
        /// <summary>
        /// Forwards iTotal and iCurrent in that order, matching the delegate's parameter order.
        /// </summary>
        public void Finished(int iTotal, int iCurrent)
        {
            if ((m_FinishedDelegate != null))
            {
                m_FinishedDelegate(iTotal, iCurrent);
                return;
            }
        }
        
        /// <summary>
        /// Forwards the message string to the Error handler, if this sink carries one.
        /// </summary>
        public void Error(string bstrMsg)
        {
            if ((m_ErrorDelegate != null))
            {
                m_ErrorDelegate(bstrMsg);
                return;
            }
        }
        
        /// <summary>
        /// Internal, so only code in this assembly can create sinks. A new sink has cookie 0 and no
        /// delegates; the caller must Advise it and then fill in the cookie and one delegate.
        /// </summary>
        internal _ISuwon3GEventsGA_SinkHelper()
        {
            m_dwCookie = 0;
            m_InitProgressDelegate = null;
            m_ProgressDelegate = null;
            m_TraceDelegate = null;
            m_FinishedDelegate = null;
            m_ErrorDelegate = null;
        }
    }
    
    internal sealed partial class _ISuwon3GEventsGA_EventProvider : TelvoVo._ISuwon3GEventsGA_Event, System.IDisposable
    {
        
        /// <summary>
        /// Turns each .NET handler subscription into a COM connection-point advise and each removal
        /// into an unadvise. This field holds the container passed to the constructor for the
        /// provider's whole life, so Init can look the connection point up again after the last
        /// removal released it.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// Every sink currently advised, in subscription order. It is null before the first add and
        /// after the last matching remove, and the remove methods do nothing while it is null.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Null means not yet looked up, or released after the last sink was removed; each add_*
        /// method tests this field to decide whether to call Init.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Looks up the connection point for the interface id built below and creates an empty sink
        /// list. It is called only from the add_* methods while the lock is held, and only when
        /// m_ConnectionPoint is null, so it never replaces a live connection point. If
        /// FindConnectionPoint fails, the COM error surfaces as an exception from the add_* call
        /// that triggered it, and that method's finally block still releases the lock.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tmpConnectionPoint = default(System.Runtime.InteropServices.ComTypes.IConnectionPoint);
            System.Guid tmpIID = default(System.Guid);
            // The Guid(byte[]) constructor needs exactly 16 bytes; this array supplies them as the
            // interface id passed by reference to FindConnectionPoint.
            tmpIID = new System.Guid(new byte[] {
                        176,
                        2,
                        194,
                        225,
                        208,
                        189,
                        158,
                        75,
                        147,
                        28,
                        4,
                        248,
                        108,
                        196,
                        142,
                        74});
            m_ConnectionPointContainer.FindConnectionPoint(ref tmpIID, out tmpConnectionPoint);
            m_ConnectionPoint = ((System.Runtime.InteropServices.ComTypes.IConnectionPoint)(tmpConnectionPoint));
            // A fresh list is made each time Init runs, so no sink from before a full release is
            // carried over.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Subscribes handler by creating a new sink, advising it on the connection point and
        /// keeping it in the list. Every call makes its own sink and its own advise, so adding the
        /// same handler twice produces two sinks and the handler runs twice per InitProgress. Each
        /// remove_InitProgress call then takes away one of them.
        /// </summary>
        public void add_InitProgress(_ISuwon3GEventsGA_InitProgressEventHandler handler)
        {
            // Monitor.Enter sits before the try and Exit sits in the finally block, so the lock is
            // released even if Init or Advise throws. The same lock serializes every add_* and
            // remove_* method, which share the list and the connection point.
            System.Threading.Monitor.Enter(this);
            try
            {
                // Handles the first subscription, or the first after everything was removed: the
                // connection point and the list must exist before either is used below.
                if ((m_ConnectionPoint == null))
                {
                    Init();
                }
                TelvoVo._ISuwon3GEventsGA_SinkHelper tmpSinkHelper = new TelvoVo._ISuwon3GEventsGA_SinkHelper();
                int tmpCookie = 0;
                // If Advise throws, the sink is never added to the list and nothing here needs
                // undoing.
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                // The cookie is kept on the sink because remove_* needs it to Unadvise exactly
                // this connection.
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_InitProgressDelegate = handler;
                // Only sinks in this list can be found again by the remove_* methods.
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removes the first sink, in subscription order, whose InitProgress delegate equals
        /// handler, unadvises it and stops. A handler that was never added, or a null handler,
        /// matches nothing and the call does nothing. Example: with sinks [A for InitProgress, B
        /// for Progress], removing A's handler reads tmpCount 2, matches at i 0, removes and
        /// unadvises A, and keeps the connection point because B remains.
        /// </summary>
        public void remove_InitProgress(_ISuwon3GEventsGA_InitProgressEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                // Null when nothing has been subscribed yet or everything was already removed;
                // there is then no connection point to talk to.
                if ((m_aEventSinkHelpers != null))
                {
                    // Count is read once before the loop; this stays correct because the loop
                    // breaks right after its only RemoveAt.
                    int tmpCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < tmpCount); i = (i + 1))
                    {
                        TelvoVo._ISuwon3GEventsGA_SinkHelper tmpSinkHelper = ((TelvoVo._ISuwon3GEventsGA_SinkHelper)(m_aEventSinkHelpers[i]));
                        // Delegate.Equals also matches a new delegate built from the same method
                        // and target object, so callers need not keep the original delegate
                        // instance.
                        if (((tmpSinkHelper.m_InitProgressDelegate != null) 
                                    && tmpSinkHelper.m_InitProgressDelegate.Equals(handler)))
                        {
                            // Both the list entry and the COM connection are dropped, so the
                            // component stops calling this sink.
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                            // tmpCount is the size before removal, so a value of 1 or less means
                            // the list is now empty. Example: one sink left gives tmpCount 1, so
                            // the connection point is released and both fields return to null; the
                            // next add_* call runs Init again from the stored container.
                            if ((tmpCount <= 1))
                            {
                                // ReleaseComObject drops the wrapper's reference to the connection
                                // point at once instead of waiting for garbage collection.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Follows the same steps as add_InitProgress, but the new sink carries only
        /// m_ProgressDelegate, so it forwards only Progress calls.
        /// </summary>
        public void add_Progress(_ISuwon3GEventsGA_ProgressEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                // The shared connection point and list may have been reset by any remove_* method,
                // not only remove_Progress, so this check is needed on every add.
                if ((m_ConnectionPoint == null))
                {
                    Init();
                }
                TelvoVo._ISuwon3GEventsGA_SinkHelper tmpSinkHelper = new TelvoVo._ISuwon3GEventsGA_SinkHelper();
                int tmpCookie = 0;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_ProgressDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Matches only sinks whose m_ProgressDelegate equals handler. Sinks for other events are
        /// skipped even if they wrap the same method, because those handlers live in other delegate
        /// fields. Removing the last remaining sink of any kind triggers the release.
        /// </summary>
        public void remove_Progress(_ISuwon3GEventsGA_ProgressEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((m_aEventSinkHelpers != null))
                {
                    int tmpCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < tmpCount); i = (i + 1))
                    {
                        TelvoVo._ISuwon3GEventsGA_SinkHelper tmpSinkHelper = ((TelvoVo._ISuwon3GEventsGA_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((tmpSinkHelper.m_ProgressDelegate != null) 
                                    && tmpSinkHelper.m_ProgressDelegate.Equals(handler)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                            // Example: with sinks [Trace X, Progress Y], removing Y reads tmpCount
                            // 2, so X stays advised and the connection point is kept.
                            if ((tmpCount <= 1))
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Advises a new sink whose m_TraceDelegate is handler; that sink receives both the number
        /// and the message from each Trace call.
        /// </summary>
        public void add_Trace(_ISuwon3GEventsGA_TraceEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((m_ConnectionPoint == null))
                {
                    Init();
                }
                TelvoVo._ISuwon3GEventsGA_SinkHelper tmpSinkHelper = new TelvoVo._ISuwon3GEventsGA_SinkHelper();
                int tmpCookie = 0;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_TraceDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Scans from index 0 and removes only the first match. If handler was added twice, two
        /// calls are needed, each unadvising one cookie.
        /// </summary>
        public void remove_Trace(_ISuwon3GEventsGA_TraceEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((m_aEventSinkHelpers != null))
                {
                    int tmpCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < tmpCount); i = (i + 1))
                    {
                        TelvoVo._ISuwon3GEventsGA_SinkHelper tmpSinkHelper = ((TelvoVo._ISuwon3GEventsGA_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((tmpSinkHelper.m_TraceDelegate != null) 
                                    && tmpSinkHelper.m_TraceDelegate.Equals(handler)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                            // The connection point is released only when this was the last sink;
                            // otherwise the remaining subscriptions keep using it.
                            if ((tmpCount <= 1))
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Advises a new sink carrying handler in m_FinishedDelegate; repeated adds stack up as
        /// separate connections.
        /// </summary>
        public void add_Finished(_ISuwon3GEventsGA_FinishedEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((m_ConnectionPoint == null))
                {
                    Init();
                }
                TelvoVo._ISuwon3GEventsGA_SinkHelper tmpSinkHelper = new TelvoVo._ISuwon3GEventsGA_SinkHelper();
                int tmpCookie = 0;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_FinishedDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Unadvises the first sink whose Finished delegate equals handler, and releases the
        /// connection point if the list held just that sink.
        /// </summary>
        public void remove_Finished(_ISuwon3GEventsGA_FinishedEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((m_aEventSinkHelpers != null))
                {
                    int tmpCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < tmpCount); i = (i + 1))
                    {
                        TelvoVo._ISuwon3GEventsGA_SinkHelper tmpSinkHelper = ((TelvoVo._ISuwon3GEventsGA_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((tmpSinkHelper.m_FinishedDelegate != null) 
                                    && tmpSinkHelper.m_FinishedDelegate.Equals(handler)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                            if ((tmpCount <= 1))
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Advises a new sink carrying handler in m_ErrorDelegate. If Init or Advise throws, the
        /// exception propagates after the lock is released and no sink is recorded.
        /// </summary>
        public void add_Error(_ISuwon3GEventsGA_ErrorEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((m_ConnectionPoint == null))
                {
                    Init();
                }
                TelvoVo._ISuwon3GEventsGA_SinkHelper tmpSinkHelper = new TelvoVo._ISuwon3GEventsGA_SinkHelper();
                int tmpCookie = 0;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_ErrorDelegate = handler;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Uses the same search and release rule as the other remove_* methods, keyed on
        /// m_ErrorDelegate.
        /// </summary>
        public void remove_Error(_ISuwon3GEventsGA_ErrorEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((m_aEventSinkHelpers != null))
                {
                    int tmpCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < tmpCount); i = (i + 1))
                    {
                        TelvoVo._ISuwon3GEventsGA_SinkHelper tmpSinkHelper = ((TelvoVo._ISuwon3GEventsGA_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((tmpSinkHelper.m_ErrorDelegate != null) 
                                    && tmpSinkHelper.m_ErrorDelegate.Equals(handler)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                            if ((tmpCount <= 1))
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Casts the argument to IConnectionPointContainer, so an object without that interface
        /// throws InvalidCastException here rather than at the first subscription. No connection
        /// point is looked up until a handler is added.
        /// </summary>
        public _ISuwon3GEventsGA_EventProvider(object pConnectionPointContainer)
        {
            m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(pConnectionPointContainer));
        }
        
        /// <summary>
        /// Invokes object's Finalize through reflection; because the call dispatches virtually, it
        /// runs this instance's finalizer now. SuppressFinalize then stops the garbage collector
        /// from running it a second time.
        /// </summary>
        public void Dispose()
        {
            typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(this, null);
            System.GC.SuppressFinalize(this);
        }
    }
    
    /// <summary>
    /// Managed view of the creatable COM class whose CLSID is given in GuidAttribute; FCanCreate
    /// marks it as creatable. ComImport with extern InternalCall members means the runtime creates
    /// the COM object on new and routes each call to it, with DispIds matching IGALinux.
    /// ComSourceInterfaces names _ISuwon3GEventsGA, in a null-separated list ending with a double
    /// null, as the interface whose calls feed the events declared at the end of the class.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("TelvoVo._ISuwon3GEventsGA\0\0")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.GuidAttribute("976238AD-FA4E-4E06-9E4E-5E993E7D465E")]
    public class GALinuxClass : IGALinux, TelvoVo.GALinux, _ISuwon3GEventsGA_Event
    {
        /// <summary>
        /// Passes bstrKey to the component as a BSTR; In means nothing is copied back.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1)]
        public virtual extern void Init([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrKey);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(2)]
        public virtual extern void UnInit();
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(3)]
        public virtual extern void SetPDABinaryPath([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrPath);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(4)]
        public virtual extern void SetPhoneBinaryPath([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrPath);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(5)]
        public virtual extern void SetDownloadType([System.Runtime.InteropServices.In()] int iType);
        
        /// <summary>
        /// Both strings are marshalled as BSTRs. Only the first carries In, which changes nothing
        /// for a by-value string, since those are in-only by default.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(6)]
        public virtual extern void SetProfile([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrPlat, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrRev);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(7)]
        public virtual extern void StartDownload([System.Runtime.InteropServices.In()] int iPort);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(8)]
        public virtual extern void Cancel();
        
        /// <summary>
        /// The component reports its state through an out parameter instead of a return value, so
        /// callers must supply a bool variable to receive it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(9)]
        public virtual extern void IsWorking(out bool bWorking);
        
        /// <summary>
        /// iOption is unsigned, so any 32-bit pattern can be passed, including values above
        /// int.MaxValue.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(10)]
        public virtual extern void SetOption([System.Runtime.InteropServices.In()] uint iOption);
        
        /// <summary>
        /// The version comes back as an out BSTR, which the marshaller converts to a .NET string
        /// and frees.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(11)]
        public virtual extern void GetVersion([System.Runtime.InteropServices.Out()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string bstrVersion);
        
        /// <summary>
        /// Sends the name as a BSTR together with ulSize as an unsigned 32-bit value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(12)]
        public virtual extern void SetPDABinaryName([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrName, [System.Runtime.InteropServices.In()] uint ulSize);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(13)]
        public virtual extern void SetPhoneBinaryName([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrName, [System.Runtime.InteropServices.In()] uint ulSize);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(14)]
        public virtual extern void SetCSVPath([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrPath);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(15)]
        public virtual extern void StartUpload([System.Runtime.InteropServices.In()] int iPort);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(16)]
        public virtual extern void SetUploadBinaryPath([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrPath);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(17)]
        public virtual extern void SetUploadType([System.Runtime.InteropServices.In()] int iType);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(18)]
        public virtual extern void SetPartitionNumber([System.Runtime.InteropServices.In()] int iType);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(19)]
        public virtual extern void SetDumpSpare([System.Runtime.InteropServices.In()] int iType);
        
        /// <summary>
        /// Extern events: subscription is handled by the runtime's COM event support rather than a
        /// field here, and each fires when the component calls the matching _ISuwon3GEventsGA
        /// method.
        /// </summary>
        public virtual extern event _ISuwon3GEventsGA_InitProgressEventHandler InitProgress;
        
        public virtual extern event _ISuwon3GEventsGA_ProgressEventHandler Progress;
        
        public virtual extern event _ISuwon3GEventsGA_TraceEventHandler Trace;
        
        public virtual extern event _ISuwon3GEventsGA_FinishedEventHandler Finished;
        
        public virtual extern event _ISuwon3GEventsGA_ErrorEventHandler Error;
    }
    
    /// <summary>
    /// TypeLibType 4288 combines FDual, FNonExtensible and FDispatchable. The interface carries the
    /// same DispIds 1 to 19 as GALinuxClass, so code holding only the interface reaches the same
    /// component methods.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4288)))]
    [System.Runtime.InteropServices.GuidAttribute("2FE2BFA3-0BE7-4994-B791-712F6059EDA4")]
    public interface IGALinux
    {
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1)]
        void Init([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrKey);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(2)]
        void UnInit();
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(3)]
        void SetPDABinaryPath([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrPath);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(4)]
        void SetPhoneBinaryPath([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrPath);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(5)]
        void SetDownloadType([System.Runtime.InteropServices.In()] int iType);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(6)]
        void SetProfile([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrPlat, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrRev);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(7)]
        void StartDownload([System.Runtime.InteropServices.In()] int iPort);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(8)]
        void Cancel();
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(9)]
        void IsWorking(out bool bWorking);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(10)]
        void SetOption([System.Runtime.InteropServices.In()] uint iOption);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(11)]
        void GetVersion([System.Runtime.InteropServices.Out()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string bstrVersion);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(12)]
        void SetPDABinaryName([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrName, [System.Runtime.InteropServices.In()] uint ulSize);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(13)]
        void SetPhoneBinaryName([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrName, [System.Runtime.InteropServices.In()] uint ulSize);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(14)]
        void SetCSVPath([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrPath);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(15)]
        void StartUpload([System.Runtime.InteropServices.In()] int iPort);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(16)]
        void SetUploadBinaryPath([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrPath);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(17)]
        void SetUploadType([System.Runtime.InteropServices.In()] int iType);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(18)]
        void SetPartitionNumber([System.Runtime.InteropServices.In()] int iType);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(19)]
        void SetDumpSpare([System.Runtime.InteropServices.In()] int iType);
    }
    
    /// <summary>
    /// Outgoing interface the component calls on each advised sink; TypeLibType 4160 marks it FDual
    /// and FDispatchable. DispIds 1 to 5 select InitProgress, Progress, Trace, Finished or Error on
    /// the sink, so they must stay in step with the component.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("E1C202B0-BDD0-4B9E-931C-04F86CC48E4A")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4160)))]
    public interface _ISuwon3GEventsGA
    {
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1)]
        void InitProgress([System.Runtime.InteropServices.In()] int iMax);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(2)]
        void Progress([System.Runtime.InteropServices.In()] int iStep);
        
        /// <summary>
        /// The message arrives as a BSTR and reaches the sink as a .NET string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(3)]
        void Trace([System.Runtime.InteropServices.In()] int iNum, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrMsg);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(4)]
        void Finished([System.Runtime.InteropServices.In()] int iTotal, [System.Runtime.InteropServices.In()] int iCurrent);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(5)]
        void Error([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrMsg);
    }
    
    /// <summary>
    /// Signature for Error handlers. ComVisible false keeps these delegate types out of COM; they
    /// are used only on the .NET side of the sink.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _ISuwon3GEventsGA_ErrorEventHandler([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrMsg);
    
    /// <summary>
    /// Finished handlers receive iTotal then iCurrent, the same order as the interface method.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _ISuwon3GEventsGA_FinishedEventHandler([System.Runtime.InteropServices.In()] int iTotal, [System.Runtime.InteropServices.In()] int iCurrent);
    
    /// <summary>
    /// InitProgress handlers receive the single iMax value.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _ISuwon3GEventsGA_InitProgressEventHandler([System.Runtime.InteropServices.In()] int iMax);

    /// <summary>
    /// Progress handlers receive the single iStep value.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _ISuwon3GEventsGA_ProgressEventHandler([System.Runtime.InteropServices.In()] int iStep);

    /// <summary>
    /// Trace handlers receive the number first and then the message, which is marshalled from a
    /// BSTR.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _ISuwon3GEventsGA_TraceEventHandler([System.Runtime.InteropServices.In()] int iNum, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrMsg);
}
