/*
 * Bridges a COM object's outgoing event interface to .NET events. _IDERWrapperEvents_EventProvider
 * treats the wrapped object as an IConnectionPointContainer and looks up a single connection point
 * the first time a handler is added. Each handler added to any of its eleven events gets its own
 * _IDERWrapperEvents_SinkHelper, which is registered with Advise and holds only that one delegate.
 * When the COM side calls a sink method, the sink passes the arguments to its delegate if one is
 * set. Removing a handler unadvises its sink, and removing the last sink releases the connection
 * point, so the next add starts over.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
namespace DeviceErrorRecoveryLib
{

    /// <summary>
    /// Eleven named numeric codes. Nothing in this file reads or converts them, so their meaning
    /// comes only from the code that uses them.
    /// </summary>
    public enum DeviceErrorRecovery_Event
    {

        /// <summary>
        /// Values run consecutively from 1793 to 1803 in declaration order, so inserting or
        /// reordering members changes no number unless the explicit values are edited too.
        /// </summary>
        DETECT_ERROR_DEVICE = 1793,

        DETECT_QUAVILOR_DEVICE = 1794,

        DETECT_QUAVILOR_DEVICE_DISCONNECT = 1795,

        RECOVERY_PROGRESS_BEGIN = 1796,

        RECOVERY_PROGRESS_RUNNING = 1797,

        RECOVERY_PROGRESS_END = 1798,

        INSTALL_PROGRESS_BEGIN = 1799,

        INSTALL_PROGRESS_RUNNING = 1800,

        INSTALL_PROGRESS_END = 1801,

        DETECT_REMOVE_DEVICE = 1802,

        DETECT_ERROR_WINMOBILE = 1803,
    }

    /// <summary>
    /// Receives calls from the COM connection point as an implementation of _IDERWrapperEvents.
    /// ClassInterfaceType.None means COM sees no generated class interface, only the interfaces the
    /// class implements. FHidden marks the type as hidden in the type library. Each instance is
    /// created by the event provider for exactly one subscription, so at most one of its delegate
    /// fields is non-null.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _IDERWrapperEvents_SinkHelper : _IDERWrapperEvents
    {
        /// <summary>
        /// The COM source calls this on every advised sink, whatever event the sink was created
        /// for. A sink whose matching delegate is null simply returns, so only the subscribers of
        /// this event see it.
        /// </summary>
        public void DetectedErrorDevicesEvent(string szHardwareID, int nRecoveryMode)
        {
            if (m_DetectedErrorDevicesEventDelegate != null)
                m_DetectedErrorDevicesEventDelegate(szHardwareID, nRecoveryMode);
        }
        /// <summary>
        /// Set by the provider's DetectedErrorDevicesEvent add accessor. The remove accessor also
        /// compares against it to find the sink to unadvise.
        /// </summary>
        public _IDERWrapperEvents_DetectedErrorDevicesEventEventHandler m_DetectedErrorDevicesEventDelegate;

        /// <summary>
        /// Same null-checked forwarding as the other callbacks. The name, vendor and product
        /// arguments go through unchanged, with no filtering or conversion.
        /// </summary>
        public void DetectedQuavilorDevicesEvent(string szFriendlyName, int lVID, int lPID)
        {
            if (m_DetectedQuavilorDevicesEventDelegate != null)
                m_DetectedQuavilorDevicesEventDelegate(szFriendlyName, lVID, lPID);
        }
        public _IDERWrapperEvents_DetectedQuavilorDevicesEventEventHandler m_DetectedQuavilorDevicesEventDelegate;

        /// <summary>
        /// Has the same signature as DetectedQuavilorDevicesEvent but is dispatched to a separate
        /// delegate field. A handler for one therefore never receives the other.
        /// </summary>
        public void DetectedQuavilorDevicesDisconnectEvent(string szFriendlyName, int lVID, int lPID)
        {
            if (m_DetectedQuavilorDevicesDisconnectEventDelegate != null)
                m_DetectedQuavilorDevicesDisconnectEventDelegate(szFriendlyName, lVID, lPID);
        }
        public _IDERWrapperEvents_DetectedQuavilorDevicesDisconnectEventEventHandler m_DetectedQuavilorDevicesDisconnectEventDelegate;

        /// <summary>
        /// Progress callbacks come as begin, running and end. This sink forwards each one
        /// independently and keeps no state between them, so ordering is entirely up to the COM
        /// source.
        /// </summary>
        public void RecoveryProgressBeginEvent(int nType)
        {
            if (m_RecoveryProgressBeginEventDelegate != null)
                m_RecoveryProgressBeginEventDelegate(nType);
        }
        public _IDERWrapperEvents_RecoveryProgressBeginEventEventHandler m_RecoveryProgressBeginEventDelegate;

        /// <summary>
        /// The current-progress value is forwarded as received. No range check or scaling is
        /// applied here.
        /// </summary>
        public void RecoveryProgressRunningEvent(int nCurrent)
        {
            if (m_RecoveryProgressRunningEventDelegate != null)
                m_RecoveryProgressRunningEventDelegate(nCurrent);
        }
        public _IDERWrapperEvents_RecoveryProgressRunningEventEventHandler m_RecoveryProgressRunningEventDelegate;

        /// <summary>
        /// This callback carries no arguments, so it only tells the handler that the recovery phase
        /// finished.
        /// </summary>
        public void RecoveryProgressEndEvent()
        {
            if (m_RecoveryProgressEndEventDelegate != null)
                m_RecoveryProgressEndEventDelegate();
        }
        public _IDERWrapperEvents_RecoveryProgressEndEventEventHandler m_RecoveryProgressEndEventDelegate;

        /// <summary>
        /// The install progress callbacks use the same begin, running and end pattern as the
        /// recovery ones, with separate delegate fields.
        /// </summary>
        public void InstallProgressBeginEvent(int nType)
        {
            if (m_InstallProgressBeginEventDelegate != null)
                m_InstallProgressBeginEventDelegate(nType);
        }
        public _IDERWrapperEvents_InstallProgressBeginEventEventHandler m_InstallProgressBeginEventDelegate;

        public void InstallProgressRunningEvent(int nCurrent)
        {
            if (m_InstallProgressRunningEventDelegate != null)
                m_InstallProgressRunningEventDelegate(nCurrent);
        }
        public _IDERWrapperEvents_InstallProgressRunningEventEventHandler m_InstallProgressRunningEventDelegate;

        public void InstallProgressEndEvent()
        {
            if (m_InstallProgressEndEventDelegate != null)
                m_InstallProgressEndEventDelegate();
        }
        public _IDERWrapperEvents_InstallProgressEndEventEventHandler m_InstallProgressEndEventDelegate;

        /// <summary>
        /// The hardware id and action method value go to the handler exactly as the COM source
        /// supplied them.
        /// </summary>
        public void DetectedRemoveDevicesEvent(string szHardwareID, int nActionMethod)
        {
            if (m_DetectedRemoveDevicesEventDelegate != null)
                m_DetectedRemoveDevicesEventDelegate(szHardwareID, nActionMethod);
        }
        public _IDERWrapperEvents_DetectedRemoveDevicesEventEventHandler m_DetectedRemoveDevicesEventDelegate;

        /// <summary>
        /// The last of the eleven callbacks. Like the others, it does nothing when no handler of
        /// its kind is stored on this sink.
        /// </summary>
        public void DetectedErrorWinMobileEvent(string szHardwareID, int nScreenMode)
        {
            if (m_DetectedErrorWinMobileEventDelegate != null)
                m_DetectedErrorWinMobileEventDelegate(szHardwareID, nScreenMode);
        }
        public _IDERWrapperEvents_DetectedErrorWinMobileEventEventHandler m_DetectedErrorWinMobileEventDelegate;
        /// <summary>
        /// The cookie returned by IConnectionPoint.Advise for this sink. It is required later by
        /// Unadvise to detach this specific sink, so it must not be overwritten after registration.
        /// </summary>
        public int m_dwCookie;
        #region Constructor

        /// <summary>
        /// Internal, so only code in this assembly creates sinks. Every field starts at zero or
        /// null, and the provider then fills in the cookie and one delegate after Advise succeeds.
        /// </summary>
        internal _IDERWrapperEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_DetectedErrorDevicesEventDelegate = null;
            m_DetectedQuavilorDevicesEventDelegate = null;
            m_DetectedQuavilorDevicesDisconnectEventDelegate = null;
            m_RecoveryProgressBeginEventDelegate = null;
            m_RecoveryProgressRunningEventDelegate = null;
            m_RecoveryProgressEndEventDelegate = null;
            m_InstallProgressBeginEventDelegate = null;
            m_InstallProgressRunningEventDelegate = null;
            m_InstallProgressEndEventDelegate = null;
            m_DetectedRemoveDevicesEventDelegate = null;
            m_DetectedErrorWinMobileEventDelegate = null;
        }

        #endregion
    }
    internal sealed partial class _IDERWrapperEvents_EventProvider : _IDERWrapperEvents_Event, IDisposable
    {
        #region Private Members

        /// <summary>
        /// Called lazily by every add accessor while the connection point is null, both the first
        /// time and again after the last handler has been removed. It also replaces the sink list
        /// with a new empty one.
        /// </summary>
        private void Init()
        {
            IConnectionPoint pCP = null;
            // The GUID passed to FindConnectionPoint selects which outgoing interface's connection
            // point the container returns. Changing it would bind the sinks to a different
            // interface or fail the lookup.
            Guid g = new Guid("746F3CAF-089F-47B3-BE0C-FF02A448926D");
            // The container comes from the constructor's cast. If the lookup fails, the COM call
            // surfaces an exception and both fields stay unset, so the add accessor throws before
            // any sink is created.
            m_ConnectionPointContainer.FindConnectionPoint(ref g, out pCP);
            m_ConnectionPoint = (IConnectionPoint)pCP;
            // Holds every live sink across all eleven events. The remove accessors search it
            // linearly, and its count decides when the connection point is released.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        #endregion

        /// <summary>
        /// Each add creates and advises one new sink. Adding the same handler twice therefore
        /// produces two sinks, and the handler runs twice per event until it is removed twice.
        /// </summary>
        public event _IDERWrapperEvents_DetectedErrorDevicesEventEventHandler DetectedErrorDevicesEvent
        {
            add
            {
                // Every add and remove in this class locks on the provider instance, because all
                // eleven events share m_ConnectionPoint and m_aEventSinkHelpers. Monitor.Exit in
                // the finally block releases the lock even when Advise or Unadvise throws.
                System.Threading.Monitor.Enter(this);
                try
                {
                    // A null connection point means either that nothing has subscribed yet or that
                    // the last handler was removed. Init restores both the connection point and a
                    // fresh sink list.
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    // A separate sink per subscription lets each one be unadvised on its own by
                    // its cookie, without touching other handlers.
                    _IDERWrapperEvents_SinkHelper pSink = new _IDERWrapperEvents_SinkHelper();
                    Int32 dwCookie = 0;
                    // Advise runs before the delegate is stored. If Advise throws, the sink is
                    // never added to the list. An event delivered between Advise and the next
                    // assignment finds a null delegate and is ignored.
                    m_ConnectionPoint.Advise(pSink, out dwCookie);
                    pSink.m_dwCookie = dwCookie;
                    // Only this event's delegate is set on the new sink. All of its other
                    // callbacks stay null checks that do nothing.
                    pSink.m_DetectedErrorDevicesEventDelegate = value;
                    // The sink is listed only after a successful Advise, so every sink in the list
                    // has a valid cookie.
                    m_aEventSinkHelpers.Add(pSink);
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
                    // The list is null when no handler was ever added or when the last removal
                    // tore everything down. Removing a handler then does nothing.
                    if (m_aEventSinkHelpers == null) return;
                    // The count is captured before any removal. Since the loop breaks right after
                    // RemoveAt, it never indexes past the shortened list.
                    int iLength = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < iLength; i++)
                    {
                        _IDERWrapperEvents_SinkHelper pSink = (_IDERWrapperEvents_SinkHelper)m_aEventSinkHelpers[i];
                        // Delegate.Equals matches the same target and method, so a newly created
                        // delegate for the same instance method is found. A handler not present,
                        // or present only on another event's sinks, matches nothing, and the
                        // remove does nothing.
                        if (pSink.m_DetectedErrorDevicesEventDelegate != null && pSink.m_DetectedErrorDevicesEventDelegate.Equals(value))
                        {
                            // The sink leaves the list before Unadvise is called. If Unadvise
                            // throws, the sink is already gone from the list while its cookie may
                            // still be registered with the source.
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
                            // iLength is the count across all events before this removal. For
                            // example, with one RecoveryProgressBeginEvent handler and one
                            // InstallProgressEndEvent handler, removing the first sees 2 and keeps
                            // the connection point. Removing the second then sees 1 and releases
                            // it.
                            if (iLength == 1)
                            {
                                // Releases the runtime wrapper's reference on the connection
                                // point. Nulling both fields afterwards makes the next add call
                                // Init again.
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            // Only the first matching sink is removed. A handler added several
                            // times needs one remove per add.
                            break;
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
        /// Same subscription pattern as DetectedErrorDevicesEvent: lock, lazy Init, one advised
        /// sink per handler, and a remove that unadvises the first match and tears down when it was
        /// the last sink of any kind.
        /// </summary>
        public event _IDERWrapperEvents_DetectedQuavilorDevicesEventEventHandler DetectedQuavilorDevicesEvent
        {
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _IDERWrapperEvents_SinkHelper pSink = new _IDERWrapperEvents_SinkHelper();
                    Int32 dwCookie = 0;
                    m_ConnectionPoint.Advise(pSink, out dwCookie);
                    pSink.m_dwCookie = dwCookie;
                    pSink.m_DetectedQuavilorDevicesEventDelegate = value;
                    m_aEventSinkHelpers.Add(pSink);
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
                    if (m_aEventSinkHelpers == null) return;
                    int iLength = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < iLength; i++)
                    {
                        _IDERWrapperEvents_SinkHelper pSink = (_IDERWrapperEvents_SinkHelper)m_aEventSinkHelpers[i];
                        if (pSink.m_DetectedQuavilorDevicesEventDelegate != null && pSink.m_DetectedQuavilorDevicesEventDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
                            // The teardown check counts sinks for all events, not only this one.
                            // Remaining handlers on other events keep the connection point alive.
                            if (iLength == 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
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
        /// Kept separate from DetectedQuavilorDevicesEvent even though the handler shapes look
        /// alike. The remove search only looks at this event's delegate field.
        /// </summary>
        public event _IDERWrapperEvents_DetectedQuavilorDevicesDisconnectEventEventHandler DetectedQuavilorDevicesDisconnectEvent
        {
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _IDERWrapperEvents_SinkHelper pSink = new _IDERWrapperEvents_SinkHelper();
                    Int32 dwCookie = 0;
                    m_ConnectionPoint.Advise(pSink, out dwCookie);
                    pSink.m_dwCookie = dwCookie;
                    pSink.m_DetectedQuavilorDevicesDisconnectEventDelegate = value;
                    m_aEventSinkHelpers.Add(pSink);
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
                    if (m_aEventSinkHelpers == null) return;
                    int iLength = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < iLength; i++)
                    {
                        _IDERWrapperEvents_SinkHelper pSink = (_IDERWrapperEvents_SinkHelper)m_aEventSinkHelpers[i];
                        if (pSink.m_DetectedQuavilorDevicesDisconnectEventDelegate != null && pSink.m_DetectedQuavilorDevicesDisconnectEventDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
                            if (iLength == 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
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
        /// Identical add and remove logic, storing the handler in the sink's recovery-begin field.
        /// </summary>
        public event _IDERWrapperEvents_RecoveryProgressBeginEventEventHandler RecoveryProgressBeginEvent
        {
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _IDERWrapperEvents_SinkHelper pSink = new _IDERWrapperEvents_SinkHelper();
                    Int32 dwCookie = 0;
                    m_ConnectionPoint.Advise(pSink, out dwCookie);
                    pSink.m_dwCookie = dwCookie;
                    pSink.m_RecoveryProgressBeginEventDelegate = value;
                    m_aEventSinkHelpers.Add(pSink);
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
                    if (m_aEventSinkHelpers == null) return;
                    int iLength = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < iLength; i++)
                    {
                        _IDERWrapperEvents_SinkHelper pSink = (_IDERWrapperEvents_SinkHelper)m_aEventSinkHelpers[i];
                        if (pSink.m_RecoveryProgressBeginEventDelegate != null && pSink.m_RecoveryProgressBeginEventDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
                            if (iLength == 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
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
        /// Identical add and remove logic, storing the handler in the sink's recovery-running
        /// field.
        /// </summary>
        public event _IDERWrapperEvents_RecoveryProgressRunningEventEventHandler RecoveryProgressRunningEvent
        {
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _IDERWrapperEvents_SinkHelper pSink = new _IDERWrapperEvents_SinkHelper();
                    Int32 dwCookie = 0;
                    m_ConnectionPoint.Advise(pSink, out dwCookie);
                    pSink.m_dwCookie = dwCookie;
                    pSink.m_RecoveryProgressRunningEventDelegate = value;
                    m_aEventSinkHelpers.Add(pSink);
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
                    if (m_aEventSinkHelpers == null) return;
                    int iLength = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < iLength; i++)
                    {
                        _IDERWrapperEvents_SinkHelper pSink = (_IDERWrapperEvents_SinkHelper)m_aEventSinkHelpers[i];
                        if (pSink.m_RecoveryProgressRunningEventDelegate != null && pSink.m_RecoveryProgressRunningEventDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
                            if (iLength == 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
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
        /// Identical add and remove logic, storing the handler in the sink's recovery-end field.
        /// </summary>
        public event _IDERWrapperEvents_RecoveryProgressEndEventEventHandler RecoveryProgressEndEvent
        {
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _IDERWrapperEvents_SinkHelper pSink = new _IDERWrapperEvents_SinkHelper();
                    Int32 dwCookie = 0;
                    m_ConnectionPoint.Advise(pSink, out dwCookie);
                    pSink.m_dwCookie = dwCookie;
                    pSink.m_RecoveryProgressEndEventDelegate = value;
                    m_aEventSinkHelpers.Add(pSink);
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
                    if (m_aEventSinkHelpers == null) return;
                    int iLength = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < iLength; i++)
                    {
                        _IDERWrapperEvents_SinkHelper pSink = (_IDERWrapperEvents_SinkHelper)m_aEventSinkHelpers[i];
                        if (pSink.m_RecoveryProgressEndEventDelegate != null && pSink.m_RecoveryProgressEndEventDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
                            if (iLength == 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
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
        /// Identical add and remove logic, storing the handler in the sink's install-begin field.
        /// </summary>
        public event _IDERWrapperEvents_InstallProgressBeginEventEventHandler InstallProgressBeginEvent
        {
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _IDERWrapperEvents_SinkHelper pSink = new _IDERWrapperEvents_SinkHelper();
                    Int32 dwCookie = 0;
                    m_ConnectionPoint.Advise(pSink, out dwCookie);
                    pSink.m_dwCookie = dwCookie;
                    pSink.m_InstallProgressBeginEventDelegate = value;
                    m_aEventSinkHelpers.Add(pSink);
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
                    if (m_aEventSinkHelpers == null) return;
                    int iLength = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < iLength; i++)
                    {
                        _IDERWrapperEvents_SinkHelper pSink = (_IDERWrapperEvents_SinkHelper)m_aEventSinkHelpers[i];
                        if (pSink.m_InstallProgressBeginEventDelegate != null && pSink.m_InstallProgressBeginEventDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
                            if (iLength == 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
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
        /// Identical add and remove logic, storing the handler in the sink's install-running field.
        /// </summary>
        public event _IDERWrapperEvents_InstallProgressRunningEventEventHandler InstallProgressRunningEvent
        {
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _IDERWrapperEvents_SinkHelper pSink = new _IDERWrapperEvents_SinkHelper();
                    Int32 dwCookie = 0;
                    m_ConnectionPoint.Advise(pSink, out dwCookie);
                    pSink.m_dwCookie = dwCookie;
                    pSink.m_InstallProgressRunningEventDelegate = value;
                    m_aEventSinkHelpers.Add(pSink);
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
                    if (m_aEventSinkHelpers == null) return;
                    int iLength = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < iLength; i++)
                    {
                        _IDERWrapperEvents_SinkHelper pSink = (_IDERWrapperEvents_SinkHelper)m_aEventSinkHelpers[i];
                        if (pSink.m_InstallProgressRunningEventDelegate != null && pSink.m_InstallProgressRunningEventDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
                            if (iLength == 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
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
        /// Identical add and remove logic, storing the handler in the sink's install-end field.
        /// </summary>
        public event _IDERWrapperEvents_InstallProgressEndEventEventHandler InstallProgressEndEvent
        {
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _IDERWrapperEvents_SinkHelper pSink = new _IDERWrapperEvents_SinkHelper();
                    Int32 dwCookie = 0;
                    m_ConnectionPoint.Advise(pSink, out dwCookie);
                    pSink.m_dwCookie = dwCookie;
                    pSink.m_InstallProgressEndEventDelegate = value;
                    m_aEventSinkHelpers.Add(pSink);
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
                    if (m_aEventSinkHelpers == null) return;
                    int iLength = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < iLength; i++)
                    {
                        _IDERWrapperEvents_SinkHelper pSink = (_IDERWrapperEvents_SinkHelper)m_aEventSinkHelpers[i];
                        if (pSink.m_InstallProgressEndEventDelegate != null && pSink.m_InstallProgressEndEventDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
                            if (iLength == 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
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
        /// Identical add and remove logic, storing the handler in the sink's remove-devices field.
        /// </summary>
        public event _IDERWrapperEvents_DetectedRemoveDevicesEventEventHandler DetectedRemoveDevicesEvent
        {
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _IDERWrapperEvents_SinkHelper pSink = new _IDERWrapperEvents_SinkHelper();
                    Int32 dwCookie = 0;
                    m_ConnectionPoint.Advise(pSink, out dwCookie);
                    pSink.m_dwCookie = dwCookie;
                    pSink.m_DetectedRemoveDevicesEventDelegate = value;
                    m_aEventSinkHelpers.Add(pSink);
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
                    if (m_aEventSinkHelpers == null) return;
                    int iLength = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < iLength; i++)
                    {
                        _IDERWrapperEvents_SinkHelper pSink = (_IDERWrapperEvents_SinkHelper)m_aEventSinkHelpers[i];
                        if (pSink.m_DetectedRemoveDevicesEventDelegate != null && pSink.m_DetectedRemoveDevicesEventDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
                            if (iLength == 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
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
        /// The last event. Its accessors follow the same lock, Init, Advise and teardown steps and
        /// share the same list and connection point.
        /// </summary>
        public event _IDERWrapperEvents_DetectedErrorWinMobileEventEventHandler DetectedErrorWinMobileEvent
        {
            add
            {
                System.Threading.Monitor.Enter(this);
                try
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _IDERWrapperEvents_SinkHelper pSink = new _IDERWrapperEvents_SinkHelper();
                    Int32 dwCookie = 0;
                    m_ConnectionPoint.Advise(pSink, out dwCookie);
                    pSink.m_dwCookie = dwCookie;
                    pSink.m_DetectedErrorWinMobileEventDelegate = value;
                    m_aEventSinkHelpers.Add(pSink);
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
                    if (m_aEventSinkHelpers == null) return;
                    int iLength = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < iLength; i++)
                    {
                        _IDERWrapperEvents_SinkHelper pSink = (_IDERWrapperEvents_SinkHelper)m_aEventSinkHelpers[i];
                        if (pSink.m_DetectedErrorWinMobileEventDelegate != null && pSink.m_DetectedErrorWinMobileEventDelegate.Equals(value))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
                            // Reached when this was the only sink left across all eleven events.
                            if (iLength == 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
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
        /// Only stores the container. No connection point is looked up until the first handler is
        /// added. The cast throws InvalidCastException right away if the object does not implement
        /// IConnectionPointContainer.
        /// </summary>
        public _IDERWrapperEvents_EventProvider(Object obj)
        {
            m_ConnectionPointContainer = (IConnectionPointContainer)obj;
        }

        /// <summary>
        /// Invokes the instance's Finalize method by reflection, then suppresses finalization so
        /// the garbage collector does not run that cleanup a second time.
        /// </summary>
        public void Dispose()
        {
            // GetMethod with NonPublic and Instance finds the protected Finalize method, because
            // Finalize is not public and Invoke is called with no arguments.
            GetType().GetMethod("Finalize", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this, null);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Assigned once in the constructor and never replaced. Init uses it every time a new
        /// connection point is needed.
        /// </summary>
        IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Null both before the first add and after the last remove. The remove accessors treat
        /// null as having nothing to remove.
        /// </summary>
        System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null until the first add and again after the last sink is removed. The add accessors use
        /// that null to decide when to call Init.
        /// </summary>
        IConnectionPoint m_ConnectionPoint;
    }
}
