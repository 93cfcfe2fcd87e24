/*
 * Connects a COM object's _IBurningWraperEvents connection point to .NET add and remove accessors
 * for twelve events. The constructor only stores the object as an IConnectionPointContainer. The
 * first add of any handler runs Init, which looks up the connection point and creates the helper
 * list. Each add makes its own sink helper, advises it and keeps it with its cookie, so every
 * subscribed delegate is a separate COM connection. Each remove unadvises the first helper holding
 * an equal delegate for that event, and after the last helper goes it releases the connection
 * point, so the next add starts over through Init.
 */
namespace CDBurnCOMLib
{
    using System;
    using System.Runtime.InteropServices.ComTypes;

    using System.Runtime.InteropServices;
    using System.Collections;

    /// <summary>
    /// EventProvider class
    /// </summary>
    internal sealed partial class _IBurningWraperEvents_EventProvider : _IBurningWraperEvents_Event, IDisposable
    {
        /// <summary>
        /// IConnectionPointContainer object
        /// </summary>
        IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// The sink helper collection
        /// </summary>
        ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// The connection point object
        /// </summary>
        IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Initialize the member vars
        /// </summary>
        private void Init()
        {
            // Called only while m_ConnectionPoint is null and under the caller's lock; it sets
            // both m_ConnectionPoint and m_aEventSinkHelpers, so the two fields are either both
            // set or both null.
            IConnectionPoint cp = null;
            // IID passed to FindConnectionPoint; the container hands back the connection point it
            // holds under exactly this value.
            Guid _IBurningWraperEventsGuid = new Guid("{836B4DC4-E43B-49D0-A15B-2C927CB14F99}");
            m_ConnectionPointContainer.FindConnectionPoint(ref _IBurningWraperEventsGuid, out cp);
            m_ConnectionPoint = (IConnectionPoint)cp;
            // A fresh list is made each time Init runs, so it starts empty after the last remove
            // dropped the previous one.
            m_aEventSinkHelpers = new ArrayList();
        }
        /// <summary>
        /// FinalizeEvent Event
        /// </summary>
        public void add_FinalizeEvent(_IBurningWraperEvents_FinalizeEventEventHandler h)
        {
            // Locking the provider keeps Init, Advise and the list update of one subscriber from
            // interleaving with another add or remove on the same instance.
            lock (this)
            {
                // Null before the first add and again after the last remove released the
                // connection point; in both cases Init rebuilds the connection point and an empty
                // list.
                if (m_ConnectionPoint == null)
                    Init();
                
                // One helper per handler: adding the same delegate twice gives two helpers, two
                // cookies and two calls to that delegate for each event.
                _IBurningWraperEvents_SinkHelper helper = new _IBurningWraperEvents_SinkHelper();
                int cookie;
                // Advise hands the sink to the COM source and returns the cookie that names this
                // connection; if it throws, the helper never reaches the list.
                m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                // The delegate is set only after Advise; a FinalizeEvent callback arriving in
                // between finds a null field, and the helper's null check ignores it.
                helper.m_FinalizeEventDelegate = h;
                // Kept so that remove can find the helper by its delegate and unadvise it with its
                // cookie.
                m_aEventSinkHelpers.Add(helper);
            }        
        }
        /// <summary>
        /// FinalizeEvent Event
        /// </summary>
        public void remove_FinalizeEvent(_IBurningWraperEvents_FinalizeEventEventHandler h)
        {
            lock (this)
            {
                // Null when nothing was ever added or the last helper was already removed;
                // removing is then a no-op.
                if (m_aEventSinkHelpers == null)
                    return;
                // Count is read once; it stays valid because the loop breaks right after RemoveAt,
                // and it still holds the size before removal for the check below.
                int Count = m_aEventSinkHelpers.Count;
                for (int index = 0; index < Count; index++)
                {
                    _IBurningWraperEvents_SinkHelper helper = (_IBurningWraperEvents_SinkHelper)m_aEventSinkHelpers[index];
                    // Helpers made for other events have a null FinalizeEvent field and are
                    // skipped; delegate Equals compares target and method, so a new delegate for
                    // the same method still matches.
                    if (helper.m_FinalizeEventDelegate != null && helper.m_FinalizeEventDelegate.Equals(h))
                    {
                        // Only the first matching helper is removed, so a handler added twice
                        // needs two removes.
                        m_aEventSinkHelpers.RemoveAt(index);
                        // Unadvise with the stored cookie ends this helper's COM connection.
                        m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                        // Count is the size before RemoveAt, so 1 means the list is now empty: one
                        // handler added then removed gives Count 1, the connection point is
                        // released and both fields cleared, and the next add runs Init again.
                        if (Count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        // Stop at the first match; going on would use the old Count against a list
                        // that is one shorter.
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// BurnDoneEvent Event
        /// </summary>
        public void add_BurnDoneEvent(_IBurningWraperEvents_BurnDoneEventEventHandler h)
        {
            lock (this)
            {
                // Same lazy setup as every add: whichever event is subscribed first creates the
                // connection point that handlers of all twelve events then share.
                if (m_ConnectionPoint == null)
                    Init();

                _IBurningWraperEvents_SinkHelper helper = new _IBurningWraperEvents_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                // Only the BurnDoneEvent field is set, so this helper passes on the string of
                // BurnDoneEvent and does nothing for any other callback it receives.
                helper.m_BurnDoneEventDelegate = h;
                m_aEventSinkHelpers.Add(helper);
            }        
        }
        /// <summary>
        /// BurnDoneEvent Event
        /// </summary>
        public void remove_BurnDoneEvent(_IBurningWraperEvents_BurnDoneEventEventHandler h)
        {
            lock (this)
            {
                // Removing a handler that was never added finds no match and leaves the list and
                // connection point as they were.
                if (m_aEventSinkHelpers == null)
                    return;
                int Count = m_aEventSinkHelpers.Count;
                for (int index = 0; index < Count; index++)
                {
                    _IBurningWraperEvents_SinkHelper helper = (_IBurningWraperEvents_SinkHelper)m_aEventSinkHelpers[index];
                    if (helper.m_BurnDoneEventDelegate != null && helper.m_BurnDoneEventDelegate.Equals(h))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                        // The last helper of any event kind closes the shared connection point,
                        // not only the last BurnDoneEvent helper.
                        if (Count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// ProcessEvent Event
        /// </summary>
        public void add_ProcessEvent(_IBurningWraperEvents_ProcessEventEventHandler h)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                // Each ProcessEvent subscriber has its own sink and cookie, so the five values of
                // one source callback reach every subscriber through its own helper.
                _IBurningWraperEvents_SinkHelper helper = new _IBurningWraperEvents_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_ProcessEventDelegate = h;
                m_aEventSinkHelpers.Add(helper);
            }        
        }
        /// <summary>
        /// ProcessEvent Event
        /// </summary>
        public void remove_ProcessEvent(_IBurningWraperEvents_ProcessEventEventHandler h)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;
                int Count = m_aEventSinkHelpers.Count;
                for (int index = 0; index < Count; index++)
                {
                    _IBurningWraperEvents_SinkHelper helper = (_IBurningWraperEvents_SinkHelper)m_aEventSinkHelpers[index];
                    // The null test comes first because a helper holds a delegate for one event
                    // only; here that is every helper not made by add_ProcessEvent.
                    if (helper.m_ProcessEventDelegate != null && helper.m_ProcessEventDelegate.Equals(h))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                        if (Count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// StartVerifyEvent Event
        /// </summary>
        public void add_StartVerifyEvent(_IBurningWraperEvents_StartVerifyEventEventHandler h)
        {
            lock (this)
            {
                // As in the other adds, a failing Init or Advise throws out of the lock before
                // anything is added to the list.
                if (m_ConnectionPoint == null)
                    Init();

                _IBurningWraperEvents_SinkHelper helper = new _IBurningWraperEvents_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                // StartVerifyEvent has no arguments, so this helper just calls the stored
                // delegate.
                helper.m_StartVerifyEventDelegate = h;
                m_aEventSinkHelpers.Add(helper);
            }        
        }
        /// <summary>
        /// StartVerifyEvent Event
        /// </summary>
        public void remove_StartVerifyEvent(_IBurningWraperEvents_StartVerifyEventEventHandler h)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;
                int Count = m_aEventSinkHelpers.Count;
                for (int index = 0; index < Count; index++)
                {
                    _IBurningWraperEvents_SinkHelper helper = (_IBurningWraperEvents_SinkHelper)m_aEventSinkHelpers[index];
                    if (helper.m_StartVerifyEventDelegate != null && helper.m_StartVerifyEventDelegate.Equals(h))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                        // For example, with one StartVerifyEvent and one VerifyDoneEvent helper,
                        // removing the first sees Count 2 and keeps the connection point for the
                        // other.
                        if (Count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// VerifyFileEvent Event
        /// </summary>
        public void add_VerifyFileEvent(_IBurningWraperEvents_VerifyFileEventEventHandler h)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                _IBurningWraperEvents_SinkHelper helper = new _IBurningWraperEvents_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                // The helper passes the file path string from VerifyFileEvent to this delegate
                // unchanged.
                helper.m_VerifyFileEventDelegate = h;
                m_aEventSinkHelpers.Add(helper);
            }        
        }
        /// <summary>
        /// VerifyFileEvent Event
        /// </summary>
        public void remove_VerifyFileEvent(_IBurningWraperEvents_VerifyFileEventEventHandler h)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;
                int Count = m_aEventSinkHelpers.Count;
                for (int index = 0; index < Count; index++)
                {
                    _IBurningWraperEvents_SinkHelper helper = (_IBurningWraperEvents_SinkHelper)m_aEventSinkHelpers[index];
                    // Equal delegates are matched in list order, so with duplicates the earliest
                    // added helper is unadvised first.
                    if (helper.m_VerifyFileEventDelegate != null && helper.m_VerifyFileEventDelegate.Equals(h))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                        if (Count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// VerifyErrorEvent Event
        /// </summary>
        public void add_VerifyErrorEvent(_IBurningWraperEvents_VerifyErrorEventEventHandler h)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                _IBurningWraperEvents_SinkHelper helper = new _IBurningWraperEvents_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                // The helper forwards both strings of VerifyErrorEvent, path first and reason
                // second, in the order the source sends them.
                helper.m_VerifyErrorEventDelegate = h;
                m_aEventSinkHelpers.Add(helper);
            }        
        }
        /// <summary>
        /// VerifyErrorEvent Event
        /// </summary>
        public void remove_VerifyErrorEvent(_IBurningWraperEvents_VerifyErrorEventEventHandler h)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;
                int Count = m_aEventSinkHelpers.Count;
                for (int index = 0; index < Count; index++)
                {
                    _IBurningWraperEvents_SinkHelper helper = (_IBurningWraperEvents_SinkHelper)m_aEventSinkHelpers[index];
                    // Only helpers created by add_VerifyErrorEvent have this field set, so this
                    // loop cannot remove another event's subscription.
                    if (helper.m_VerifyErrorEventDelegate != null && helper.m_VerifyErrorEventDelegate.Equals(h))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                        if (Count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// VerifyDoneEvent Event
        /// </summary>
        public void add_VerifyDoneEvent(_IBurningWraperEvents_VerifyDoneEventEventHandler h)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                _IBurningWraperEvents_SinkHelper helper = new _IBurningWraperEvents_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                // The integer count from VerifyDoneEvent is passed through as received; this code
                // does not check its range.
                helper.m_VerifyDoneEventDelegate = h;
                m_aEventSinkHelpers.Add(helper);
            }        
        }
        /// <summary>
        /// VerifyDoneEvent Event
        /// </summary>
        public void remove_VerifyDoneEvent(_IBurningWraperEvents_VerifyDoneEventEventHandler h)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;
                int Count = m_aEventSinkHelpers.Count;
                for (int index = 0; index < Count; index++)
                {
                    _IBurningWraperEvents_SinkHelper helper = (_IBurningWraperEvents_SinkHelper)m_aEventSinkHelpers[index];
                    if (helper.m_VerifyDoneEventDelegate != null && helper.m_VerifyDoneEventDelegate.Equals(h))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                        // Only the removal that empties the list releases the connection point;
                        // every earlier removal only unadvises its own cookie.
                        if (Count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// CDDetectedEvent Event
        /// </summary>
        public void add_CDDetectedEvent(_IBurningWraperEvents_CDDetectedEventEventHandler h)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                _IBurningWraperEvents_SinkHelper helper = new _IBurningWraperEvents_SinkHelper();
                int cookie;
                // The CDDetectedEvent helper passes the path string it receives straight to this
                // delegate.
                m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_CDDetectedEventDelegate = h;
                m_aEventSinkHelpers.Add(helper);
            }        
        }
        /// <summary>
        /// CDDetectedEvent Event
        /// </summary>
        public void remove_CDDetectedEvent(_IBurningWraperEvents_CDDetectedEventEventHandler h)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;
                int Count = m_aEventSinkHelpers.Count;
                for (int index = 0; index < Count; index++)
                {
                    _IBurningWraperEvents_SinkHelper helper = (_IBurningWraperEvents_SinkHelper)m_aEventSinkHelpers[index];
                    // A handler added to a different event is not found here even if it wraps the
                    // same method, because only this event's field is compared.
                    if (helper.m_CDDetectedEventDelegate != null && helper.m_CDDetectedEventDelegate.Equals(h))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                        if (Count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// CDRemovedEvent Event
        /// </summary>
        public void add_CDRemovedEvent(_IBurningWraperEvents_CDRemovedEventEventHandler h)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                _IBurningWraperEvents_SinkHelper helper = new _IBurningWraperEvents_SinkHelper();
                int cookie;
                // The cookie is stored before the helper is listed, so any helper in the list
                // always carries the cookie that remove needs.
                m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_CDRemovedEventDelegate = h;
                m_aEventSinkHelpers.Add(helper);
            }        
        }
        /// <summary>
        /// CDRemovedEvent Event
        /// </summary>
        public void remove_CDRemovedEvent(_IBurningWraperEvents_CDRemovedEventEventHandler h)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;
                int Count = m_aEventSinkHelpers.Count;
                for (int index = 0; index < Count; index++)
                {
                    _IBurningWraperEvents_SinkHelper helper = (_IBurningWraperEvents_SinkHelper)m_aEventSinkHelpers[index];
                    if (helper.m_CDRemovedEventDelegate != null && helper.m_CDRemovedEventDelegate.Equals(h))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                        // After this release m_ConnectionPoint is null, which makes the next add
                        // of any event call Init again.
                        if (Count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// EraseDoneEvent Event
        /// </summary>
        public void add_EraseDoneEvent(_IBurningWraperEvents_EraseDoneEventEventHandler h)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                _IBurningWraperEvents_SinkHelper helper = new _IBurningWraperEvents_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                // EraseDoneEvent carries one string, which the helper hands to this delegate as it
                // arrives.
                helper.m_EraseDoneEventDelegate = h;
                m_aEventSinkHelpers.Add(helper);
            }        
        }
        /// <summary>
        /// EraseDoneEvent Event
        /// </summary>
        public void remove_EraseDoneEvent(_IBurningWraperEvents_EraseDoneEventEventHandler h)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;
                int Count = m_aEventSinkHelpers.Count;
                for (int index = 0; index < Count; index++)
                {
                    _IBurningWraperEvents_SinkHelper helper = (_IBurningWraperEvents_SinkHelper)m_aEventSinkHelpers[index];
                    if (helper.m_EraseDoneEventDelegate != null && helper.m_EraseDoneEventDelegate.Equals(h))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                        // As in every remove, the helper leaves the list before Unadvise is called
                        // with its cookie.
                        if (Count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// CDDeviceDisconnected Event
        /// </summary>
        public void add_CDDeviceDisconnected(_IBurningWraperEvents_CDDeviceDisconnectedEventHandler h)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                _IBurningWraperEvents_SinkHelper helper = new _IBurningWraperEvents_SinkHelper();
                int cookie;
                // This helper reacts only to CDDeviceDisconnected and passes on its path string.
                m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_CDDeviceDisconnectedDelegate = h;
                m_aEventSinkHelpers.Add(helper);
            }        
        }
        /// <summary>
        /// CDDeviceDisconnected Event
        /// </summary>
        public void remove_CDDeviceDisconnected(_IBurningWraperEvents_CDDeviceDisconnectedEventHandler h)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;
                int Count = m_aEventSinkHelpers.Count;
                for (int index = 0; index < Count; index++)
                {
                    _IBurningWraperEvents_SinkHelper helper = (_IBurningWraperEvents_SinkHelper)m_aEventSinkHelpers[index];
                    // Matching uses delegate Equals, so removing needs a delegate equal to the one
                    // that was added.
                    if (helper.m_CDDeviceDisconnectedDelegate != null && helper.m_CDDeviceDisconnectedDelegate.Equals(h))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                        if (Count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// CDDeviceConnected Event
        /// </summary>
        public void add_CDDeviceConnected(_IBurningWraperEvents_CDDeviceConnectedEventHandler h)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    Init();

                _IBurningWraperEvents_SinkHelper helper = new _IBurningWraperEvents_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                // The last of the twelve add accessors, and the same steps: optional Init, new
                // helper, Advise, cookie, delegate, list.
                helper.m_CDDeviceConnectedDelegate = h;
                m_aEventSinkHelpers.Add(helper);
            }        
        }
        /// <summary>
        /// CDDeviceConnected Event
        /// </summary>
        public void remove_CDDeviceConnected(_IBurningWraperEvents_CDDeviceConnectedEventHandler h)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                    return;
                int Count = m_aEventSinkHelpers.Count;
                for (int index = 0; index < Count; index++)
                {
                    _IBurningWraperEvents_SinkHelper helper = (_IBurningWraperEvents_SinkHelper)m_aEventSinkHelpers[index];
                    if (helper.m_CDDeviceConnectedDelegate != null && helper.m_CDDeviceConnectedDelegate.Equals(h))
                    {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                        if (Count == 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        // The break means one call removes at most one helper for this event.
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Creates a new instance
        /// </summary>
        public _IBurningWraperEvents_EventProvider(Object container)
        {
            // Stores the source only as a container; the cast throws InvalidCastException if the
            // object is not an IConnectionPointContainer, and no connection point is looked up
            // until the first add.
            m_ConnectionPointContainer = (IConnectionPointContainer)container;
        }
        /// <summary>
        /// Finalizes the object
        /// </summary>
        public void Dispose()
        {
            typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            System.GC.SuppressFinalize(this);
        }
    }
}
