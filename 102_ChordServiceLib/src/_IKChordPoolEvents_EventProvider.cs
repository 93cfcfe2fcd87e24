/*
 * Lets .NET code attach delegates to the events of a COM object that exposes a connection point
 * container, by turning each add into an Advise and each remove into an Unadvise on one shared
 * connection point. The constructor only stores the container. The first add_ call runs Init,
 * which looks up the connection point for the event interface and creates the helper list. Every
 * add_ wraps one delegate in a new sink helper, advises it and keeps the helper with its cookie;
 * the matching remove_ finds that helper by delegate equality and unadvises it. When the last
 * helper goes, the connection point is released and both fields return to null, so a later add_
 * starts again from Init. All add_ and remove_ methods lock on this instance, so they run one at a
 * time.
 */
using System;



namespace ChordServiceLib
{
    internal sealed partial class _IKChordPoolEvents_EventProvider : _IKChordPoolEvents_Event, IDisposable
    {
        /// <summary>
        /// Source object passed to the constructor. Init queries it for the connection point, and
        /// it is kept for the provider's lifetime so Init can run again after the connection point
        /// has been released.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer
                    m_ConnectionPointContainer;

        /// <summary>
        /// Sink helpers currently advised, one per successful add_ call, each holding its cookie
        /// and one delegate. It is null before the first add_ and again after the last helper is
        /// removed, and each remove_ method checks for null so it does nothing in those states.
        /// Because this is an untyped ArrayList, entries are cast back to the helper type when
        /// read.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Connection point shared by every event kind: all helpers are advised on it, whatever
        /// delegate they carry. Null means Init has not run yet or the last remove_ released it.
        /// Each add_ tests this field, not the list, to decide whether Init must run.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint
                    m_ConnectionPoint;

        /// <summary>
        /// Resolves the connection point and starts an empty helper list. It is called only under
        /// the lock and only when m_ConnectionPoint is null.
        /// </summary>
        private void Init()
        {

            System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = null;
            // IID of the outgoing event interface, built from a fixed 16-byte array. Every Init
            // uses the same value, so each run after a release asks the container for the same
            // connection point.
            Guid eventsGuid = new Guid(new byte[] { 139,29,236,167,183,150,72,77,156,190,228,50,51,191,105,100 });
            // The container returns its connection point for that IID through the out parameter.
            // An exception thrown here comes before either field is assigned, so the provider
            // stays uninitialised.
            m_ConnectionPointContainer.FindConnectionPoint(ref eventsGuid, out pCP);
            m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint)pCP;
            // The list is created here rather than in the constructor because the last remove_
            // sets it to null along with the connection point; Init brings both back.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Subscribes a DataReceived handler. Each call advises its own new helper, so adding the
        /// same delegate twice gives two helpers with two cookies, and it takes two
        /// remove_DataReceived calls to undo both.
        /// </summary>
        public void add_DataReceived(_IKChordPoolEvents_DataReceivedEventHandler eventSink)
        {
            // Locking this instance serialises every add_ and remove_ call, so Init runs at most
            // once per cycle and the list is never changed by two threads at once. The finally
            // block releases the lock even when Init or Advise throws.
            System.Threading.Monitor.Enter(this);
            try
            {
                // Set-up is lazy. The first subscription, or the first one after everything was
                // removed, triggers Init.
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                // One helper per subscription. Only its DataReceived delegate is assigned here,
                // which lets remove_DataReceived tell it apart from helpers that carry other
                // events.
                _IKChordPoolEvents_SinkHelper eventSinkHelper = new
                            _IKChordPoolEvents_SinkHelper();

                Int32 cookie = 0;
                // Advise registers the helper with the COM source and returns a cookie for this
                // registration. If Advise throws, the helper is never stored and the delegate is
                // not kept.
                m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                // The cookie must stay with the helper because Unadvise in the remove_ methods
                // needs exactly this value to end the registration.
                eventSinkHelper.m_dwCookie = cookie;
                eventSinkHelper.m_DataReceivedDelegate = eventSink;
                // The helper is stored only after Advise returns, so every list entry holds a
                // cookie that Advise gave out.
                m_aEventSinkHelpers.Add(eventSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Unsubscribes a DataReceived handler by finding the first helper whose DataReceived
        /// delegate equals the one passed. Delegate equality compares the target object and method,
        /// so a delegate newly built from the same method and target still matches. With no match,
        /// or before any add_, nothing changes and no error is raised.
        /// </summary>
        public void remove_DataReceived(_IKChordPoolEvents_DataReceivedEventHandler eventSink)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                // The list is null before the first add_ and after the last helper is removed, and
                // skipping it then makes this call a no-op.
                if (m_aEventSinkHelpers != null)
                {
                    // The count is read once, before the loop. It stays valid because the loop
                    // breaks right after its only RemoveAt, and it records whether this helper was
                    // the last one.
                    Int32 count = m_aEventSinkHelpers.Count;
                    for (Int32 index = 0; index < count; index++)
                    {
                        _IKChordPoolEvents_SinkHelper eventSinkHelper =
                                    (_IKChordPoolEvents_SinkHelper)m_aEventSinkHelpers[index];

                        // Helpers added for other events have no DataReceived delegate, so the
                        // null check passes over them. Example: with list [A for DataReceived, B
                        // for FileSent, C for DataReceived], removing C's delegate skips index 0
                        // (different delegate) and index 1 (no DataReceived delegate), then
                        // matches at index 2.
                        if ((eventSinkHelper.m_DataReceivedDelegate != null)
                                    && (eventSinkHelper.m_DataReceivedDelegate.Equals(eventSink) == true))
                        {
                            // The entry leaves the list before Unadvise runs, so an exception from
                            // Unadvise still leaves it out of the list.
                            m_aEventSinkHelpers.RemoveAt(index);
                            // Ends only this helper's registration, using the cookie saved when it
                            // was advised. Other helpers on the same connection point stay
                            // advised.
                            m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                            // count was taken before RemoveAt, so 1 means the list is now empty.
                            // In the three-helper example count is 3, so the connection point is
                            // kept.
                            if (count == 1)
                            {
                                // With no helpers left, the runtime wrapper for the connection
                                // point is released and both fields are cleared, which returns the
                                // provider to its state right after construction. The next add_
                                // call runs Init again.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            // Only the first match is removed, which undoes one add_ call. A
                            // delegate that was added twice needs two removes.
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
        /// Subscribes a ChunkReceived handler the same way add_DataReceived does, on the one shared
        /// connection point, so ChunkReceived and DataReceived helpers sit side by side in the same
        /// list.
        /// </summary>
        public void add_ChunkReceived(_IKChordPoolEvents_ChunkReceivedEventHandler eventSink)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                // Init is skipped while any earlier subscription, of any event kind, still holds
                // the connection point.
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                _IKChordPoolEvents_SinkHelper eventSinkHelper = new
                            _IKChordPoolEvents_SinkHelper();

                Int32 cookie = 0;
                m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                eventSinkHelper.m_dwCookie = cookie;
                // Only the ChunkReceived field is set, and it is the field remove_ChunkReceived
                // compares later.
                eventSinkHelper.m_ChunkReceivedDelegate = eventSink;
                m_aEventSinkHelpers.Add(eventSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one ChunkReceived subscription. It scans every helper, including those advised
        /// for other events, because all kinds share one list.
        /// </summary>
        public void remove_ChunkReceived(_IKChordPoolEvents_ChunkReceivedEventHandler eventSink)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 count = m_aEventSinkHelpers.Count;
                    for (Int32 index = 0; index < count; index++)
                    {
                        _IKChordPoolEvents_SinkHelper eventSinkHelper =
                                    (_IKChordPoolEvents_SinkHelper)m_aEventSinkHelpers[index];

                        // A helper advised through add_DataReceived has no ChunkReceived delegate,
                        // so this test passes over it.
                        if ((eventSinkHelper.m_ChunkReceivedDelegate != null)
                                    && (eventSinkHelper.m_ChunkReceivedDelegate.Equals(eventSink) == true))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                            // Example: with one ChunkReceived helper and one CoreStopped helper,
                            // count is 2. Removing the ChunkReceived one leaves the connection
                            // point open for the CoreStopped helper.
                            if (count == 1)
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
        /// Subscribes a ChunkSent handler. The order is fixed: ensure the connection point, advise
        /// the helper, record the cookie and delegate, then store the helper.
        /// </summary>
        public void add_ChunkSent(_IKChordPoolEvents_ChunkSentEventHandler eventSink)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                _IKChordPoolEvents_SinkHelper eventSinkHelper = new
                            _IKChordPoolEvents_SinkHelper();

                Int32 cookie = 0;
                // Advise must come after the Init check, because on a first call m_ConnectionPoint
                // stays null until Init assigns it.
                m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                eventSinkHelper.m_dwCookie = cookie;
                eventSinkHelper.m_ChunkSentDelegate = eventSink;
                m_aEventSinkHelpers.Add(eventSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes the first ChunkSent helper whose delegate equals eventSink. A delegate that was
        /// never added leaves the list untouched.
        /// </summary>
        public void remove_ChunkSent(_IKChordPoolEvents_ChunkSentEventHandler eventSink)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 count = m_aEventSinkHelpers.Count;
                    for (Int32 index = 0; index < count; index++)
                    {
                        _IKChordPoolEvents_SinkHelper eventSinkHelper =
                                    (_IKChordPoolEvents_SinkHelper)m_aEventSinkHelpers[index];

                        if ((eventSinkHelper.m_ChunkSentDelegate != null)
                                    && (eventSinkHelper.m_ChunkSentDelegate.Equals(eventSink) == true))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            // Unadvise takes the cookie from the matched helper, not from
                            // eventSink, because the delegate itself carries no link to the
                            // registration.
                            m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                            if (count == 1)
                            {
                                // Release happens only when this was the only helper left. With
                                // several helpers, the shared connection point stays in use.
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
        /// Subscribes a CoreStopped handler. Locking, lazy Init and Advise work as in
        /// add_DataReceived.
        /// </summary>
        public void add_CoreStopped(_IKChordPoolEvents_CoreStoppedEventHandler eventSink)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                _IKChordPoolEvents_SinkHelper eventSinkHelper = new
                            _IKChordPoolEvents_SinkHelper();

                Int32 cookie = 0;
                m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                eventSinkHelper.m_dwCookie = cookie;
                // Each helper carries exactly one delegate, so a CoreStopped helper and a
                // DataReceived helper for the same listener are separate entries with separate
                // cookies.
                eventSinkHelper.m_CoreStoppedDelegate = eventSink;
                m_aEventSinkHelpers.Add(eventSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one CoreStopped subscription matched by delegate equality.
        /// </summary>
        public void remove_CoreStopped(_IKChordPoolEvents_CoreStoppedEventHandler eventSink)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    // The count is a snapshot taken before RemoveAt. Example: list [X] gives count
                    // 1, X matches, RemoveAt leaves 0 entries, and the count == 1 branch releases
                    // the connection point.
                    Int32 count = m_aEventSinkHelpers.Count;
                    for (Int32 index = 0; index < count; index++)
                    {
                        _IKChordPoolEvents_SinkHelper eventSinkHelper =
                                    (_IKChordPoolEvents_SinkHelper)m_aEventSinkHelpers[index];

                        if ((eventSinkHelper.m_CoreStoppedDelegate != null)
                                    && (eventSinkHelper.m_CoreStoppedDelegate.Equals(eventSink) == true))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                            if (count == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                // The list is set to null rather than cleared, so the null test at
                                // the top of every remove_ method short-circuits until the next
                                // add_.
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
        /// Subscribes a FileFailed handler. Monitor.Enter is taken before the try, so Exit in
        /// finally runs only once the lock is actually held.
        /// </summary>
        public void add_FileFailed(_IKChordPoolEvents_FileFailedEventHandler eventSink)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                _IKChordPoolEvents_SinkHelper eventSinkHelper = new
                            _IKChordPoolEvents_SinkHelper();

                Int32 cookie = 0;
                // The out cookie starts at 0 and Advise overwrites it. It is stored only after
                // Advise returns normally.
                m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                eventSinkHelper.m_dwCookie = cookie;
                eventSinkHelper.m_FileFailedDelegate = eventSink;
                m_aEventSinkHelpers.Add(eventSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Unsubscribes a FileFailed handler. Passing null removes nothing: the stored delegate's
        /// Equals never returns true for null.
        /// </summary>
        public void remove_FileFailed(_IKChordPoolEvents_FileFailedEventHandler eventSink)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 count = m_aEventSinkHelpers.Count;
                    for (Int32 index = 0; index < count; index++)
                    {
                        _IKChordPoolEvents_SinkHelper eventSinkHelper =
                                    (_IKChordPoolEvents_SinkHelper)m_aEventSinkHelpers[index];

                        // Equals is called on the stored delegate, not on eventSink, so a null
                        // eventSink cannot throw here.
                        if ((eventSinkHelper.m_FileFailedDelegate != null)
                                    && (eventSinkHelper.m_FileFailedDelegate.Equals(eventSink) == true))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                            if (count == 1)
                            {
                                // ReleaseComObject lowers the runtime wrapper's reference count on
                                // the COM connection point, and the wrapper must not be used
                                // afterwards, which is why the field is set to null right away.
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
        /// Subscribes a FileNotified handler. Each call makes its own helper and cookie, so
        /// subscribers can be removed in any order.
        /// </summary>
        public void add_FileNotified(_IKChordPoolEvents_FileNotifiedEventHandler eventSink)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                _IKChordPoolEvents_SinkHelper eventSinkHelper = new
                            _IKChordPoolEvents_SinkHelper();

                Int32 cookie = 0;
                // From this Advise on, the COM source holds a reference to the helper until
                // Unadvise is called with the cookie stored next.
                m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                eventSinkHelper.m_dwCookie = cookie;
                eventSinkHelper.m_FileNotifiedDelegate = eventSink;
                m_aEventSinkHelpers.Add(eventSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one FileNotified subscription, leaving helpers for every other event in place.
        /// </summary>
        public void remove_FileNotified(_IKChordPoolEvents_FileNotifiedEventHandler eventSink)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 count = m_aEventSinkHelpers.Count;
                    for (Int32 index = 0; index < count; index++)
                    {
                        _IKChordPoolEvents_SinkHelper eventSinkHelper =
                                    (_IKChordPoolEvents_SinkHelper)m_aEventSinkHelpers[index];

                        // Matching uses only the FileNotified field, so this method cannot remove
                        // a helper created by any other add_ method.
                        if ((eventSinkHelper.m_FileNotifiedDelegate != null)
                                    && (eventSinkHelper.m_FileNotifiedDelegate.Equals(eventSink) == true))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                            // count is the size before removal. Any value above 1 means other
                            // helpers still need the connection point.
                            if (count == 1)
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
        /// Subscribes a FileReceived handler on the shared connection point.
        /// </summary>
        public void add_FileReceived(_IKChordPoolEvents_FileReceivedEventHandler eventSink)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    // Init also creates the helper list, so the list is used only after this check
                    // has run.
                    Init();
                }

                _IKChordPoolEvents_SinkHelper eventSinkHelper = new
                            _IKChordPoolEvents_SinkHelper();

                Int32 cookie = 0;
                m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                eventSinkHelper.m_dwCookie = cookie;
                // The cookie and the delegate are both set before the helper enters the list, so
                // remove_FileReceived never sees an entry without its cookie.
                eventSinkHelper.m_FileReceivedDelegate = eventSink;
                m_aEventSinkHelpers.Add(eventSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one FileReceived subscription matched by delegate equality.
        /// </summary>
        public void remove_FileReceived(_IKChordPoolEvents_FileReceivedEventHandler eventSink)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 count = m_aEventSinkHelpers.Count;
                    // The scan covers helpers of every kind, in insertion order. The break after a
                    // match means later entries are not visited.
                    for (Int32 index = 0; index < count; index++)
                    {
                        _IKChordPoolEvents_SinkHelper eventSinkHelper =
                                    (_IKChordPoolEvents_SinkHelper)m_aEventSinkHelpers[index];

                        if ((eventSinkHelper.m_FileReceivedDelegate != null)
                                    && (eventSinkHelper.m_FileReceivedDelegate.Equals(eventSink) == true))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                            if (count == 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                // Both fields are cleared together, so the next add_ sees a null
                                // connection point and Init rebuilds both.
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
        /// Subscribes a FileSent handler on the shared connection point.
        /// </summary>
        public void add_FileSent(_IKChordPoolEvents_FileSentEventHandler eventSink)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                _IKChordPoolEvents_SinkHelper eventSinkHelper = new
                            _IKChordPoolEvents_SinkHelper();

                Int32 cookie = 0;
                // An exception from Advise propagates once finally has released the lock, and the
                // list is left unchanged.
                m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                eventSinkHelper.m_dwCookie = cookie;
                eventSinkHelper.m_FileSentDelegate = eventSink;
                m_aEventSinkHelpers.Add(eventSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one FileSent subscription matched by delegate equality.
        /// </summary>
        public void remove_FileSent(_IKChordPoolEvents_FileSentEventHandler eventSink)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 count = m_aEventSinkHelpers.Count;
                    for (Int32 index = 0; index < count; index++)
                    {
                        _IKChordPoolEvents_SinkHelper eventSinkHelper =
                                    (_IKChordPoolEvents_SinkHelper)m_aEventSinkHelpers[index];

                        // If the same FileSent delegate was added twice, the list holds two
                        // helpers with equal delegates. This test matches the earlier one, and a
                        // second remove_FileSent matches the other.
                        if ((eventSinkHelper.m_FileSentDelegate != null)
                                    && (eventSinkHelper.m_FileSentDelegate.Equals(eventSink) == true))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                            if (count == 1)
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
        /// Subscribes a NodeJoined handler on the shared connection point.
        /// </summary>
        public void add_NodeJoined(_IKChordPoolEvents_NodeJoinedEventHandler eventSink)
        {
            // The lock object is this provider itself, so any other code that locks on the same
            // instance also waits for these methods.
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                _IKChordPoolEvents_SinkHelper eventSinkHelper = new
                            _IKChordPoolEvents_SinkHelper();

                Int32 cookie = 0;
                m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                eventSinkHelper.m_dwCookie = cookie;
                eventSinkHelper.m_NodeJoinedDelegate = eventSink;
                // The list grows by one entry. Adding NodeJoined to an empty provider gives a list
                // of one, so removing it later releases the connection point.
                m_aEventSinkHelpers.Add(eventSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one NodeJoined subscription matched by delegate equality.
        /// </summary>
        public void remove_NodeJoined(_IKChordPoolEvents_NodeJoinedEventHandler eventSink)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 count = m_aEventSinkHelpers.Count;
                    for (Int32 index = 0; index < count; index++)
                    {
                        _IKChordPoolEvents_SinkHelper eventSinkHelper =
                                    (_IKChordPoolEvents_SinkHelper)m_aEventSinkHelpers[index];

                        // Only helpers made by add_NodeJoined have this field set, so only they
                        // can match.
                        if ((eventSinkHelper.m_NodeJoinedDelegate != null)
                                    && (eventSinkHelper.m_NodeJoinedDelegate.Equals(eventSink) == true))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                            if (count == 1)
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
        /// Subscribes a NodeLeft handler on the shared connection point.
        /// </summary>
        public void add_NodeLeft(_IKChordPoolEvents_NodeLeftEventHandler eventSink)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    // If a NodeJoined handler is already subscribed, Init is skipped and the
                    // NodeLeft helper is advised on the same connection point.
                    Init();
                }

                _IKChordPoolEvents_SinkHelper eventSinkHelper = new
                            _IKChordPoolEvents_SinkHelper();

                Int32 cookie = 0;
                // Advise runs before the delegate is stored on the helper. Both steps finish under
                // the lock, before any other add_ or remove_ can inspect the list.
                m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                eventSinkHelper.m_dwCookie = cookie;
                eventSinkHelper.m_NodeLeftDelegate = eventSink;
                m_aEventSinkHelpers.Add(eventSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one NodeLeft subscription matched by delegate equality.
        /// </summary>
        public void remove_NodeLeft(_IKChordPoolEvents_NodeLeftEventHandler eventSink)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 count = m_aEventSinkHelpers.Count;
                    for (Int32 index = 0; index < count; index++)
                    {
                        _IKChordPoolEvents_SinkHelper eventSinkHelper =
                                    (_IKChordPoolEvents_SinkHelper)m_aEventSinkHelpers[index];

                        if ((eventSinkHelper.m_NodeLeftDelegate != null)
                                    && (eventSinkHelper.m_NodeLeftDelegate.Equals(eventSink) == true))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            // Unadvise gets the helper's saved cookie, so only this NodeLeft
                            // registration ends.
                            m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                            if (count == 1)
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
        /// Subscribes a MultiChunkReceived handler. It follows the same lock, lazy Init and Advise
        /// sequence as the other add_ methods.
        /// </summary>
        public void add_MultiChunkReceived(_IKChordPoolEvents_MultiChunkReceivedEventHandler eventSink)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                _IKChordPoolEvents_SinkHelper eventSinkHelper = new
                            _IKChordPoolEvents_SinkHelper();

                Int32 cookie = 0;
                m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                eventSinkHelper.m_dwCookie = cookie;
                // The handler goes into the MultiChunkReceived field, which is separate from the
                // ChunkReceived field that add_ChunkReceived sets.
                eventSinkHelper.m_MultiChunkReceivedDelegate = eventSink;
                m_aEventSinkHelpers.Add(eventSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one MultiChunkReceived subscription. A ChunkReceived handler never matches here,
        /// because the test reads a different field.
        /// </summary>
        public void remove_MultiChunkReceived(_IKChordPoolEvents_MultiChunkReceivedEventHandler eventSink)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 count = m_aEventSinkHelpers.Count;
                    for (Int32 index = 0; index < count; index++)
                    {
                        _IKChordPoolEvents_SinkHelper eventSinkHelper =
                                    (_IKChordPoolEvents_SinkHelper)m_aEventSinkHelpers[index];

                        if ((eventSinkHelper.m_MultiChunkReceivedDelegate != null)
                                    && (eventSinkHelper.m_MultiChunkReceivedDelegate.Equals(eventSink) == true))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                            if (count == 1)
                            {
                                // Reached only when the removed helper was the sole entry,
                                // whatever event the other, already removed, helpers had carried.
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
        /// Subscribes a MultiChunkSent handler on the shared connection point.
        /// </summary>
        public void add_MultiChunkSent(_IKChordPoolEvents_MultiChunkSentEventHandler eventSink)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                _IKChordPoolEvents_SinkHelper eventSinkHelper = new
                            _IKChordPoolEvents_SinkHelper();

                Int32 cookie = 0;
                m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                eventSinkHelper.m_dwCookie = cookie;
                eventSinkHelper.m_MultiChunkSentDelegate = eventSink;
                m_aEventSinkHelpers.Add(eventSinkHelper);
            }
            finally
            {
                // This Exit pairs with the Enter above on every path, including exceptions from
                // Init or Advise.
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one MultiChunkSent subscription matched by delegate equality.
        /// </summary>
        public void remove_MultiChunkSent(_IKChordPoolEvents_MultiChunkSentEventHandler eventSink)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 count = m_aEventSinkHelpers.Count;
                    for (Int32 index = 0; index < count; index++)
                    {
                        _IKChordPoolEvents_SinkHelper eventSinkHelper =
                                    (_IKChordPoolEvents_SinkHelper)m_aEventSinkHelpers[index];

                        if ((eventSinkHelper.m_MultiChunkSentDelegate != null)
                                    && (eventSinkHelper.m_MultiChunkSentDelegate.Equals(eventSink) == true))
                        {
                            // The entry is dropped first, then unadvised, and the release check
                            // uses the count taken before the drop.
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                            if (count == 1)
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
        /// Subscribes a MultiFileFailed handler on the shared connection point.
        /// </summary>
        public void add_MultiFileFailed(_IKChordPoolEvents_MultiFileFailedEventHandler eventSink)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                _IKChordPoolEvents_SinkHelper eventSinkHelper = new
                            _IKChordPoolEvents_SinkHelper();

                Int32 cookie = 0;
                m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                // The saved cookie is the only handle remove_MultiFileFailed has to end this
                // registration.
                eventSinkHelper.m_dwCookie = cookie;
                eventSinkHelper.m_MultiFileFailedDelegate = eventSink;
                m_aEventSinkHelpers.Add(eventSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one MultiFileFailed subscription. It does nothing if no helper carries an equal
        /// delegate.
        /// </summary>
        public void remove_MultiFileFailed(_IKChordPoolEvents_MultiFileFailedEventHandler eventSink)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 count = m_aEventSinkHelpers.Count;
                    for (Int32 index = 0; index < count; index++)
                    {
                        _IKChordPoolEvents_SinkHelper eventSinkHelper =
                                    (_IKChordPoolEvents_SinkHelper)m_aEventSinkHelpers[index];

                        // Compares only the MultiFileFailed field, so FileFailed handlers are
                        // never matched here.
                        if ((eventSinkHelper.m_MultiFileFailedDelegate != null)
                                    && (eventSinkHelper.m_MultiFileFailedDelegate.Equals(eventSink) == true))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                            if (count == 1)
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
        /// Subscribes a MultiFileFinished handler on the shared connection point.
        /// </summary>
        public void add_MultiFileFinished(_IKChordPoolEvents_MultiFileFinishedEventHandler eventSink)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                _IKChordPoolEvents_SinkHelper eventSinkHelper = new
                            _IKChordPoolEvents_SinkHelper();

                Int32 cookie = 0;
                // The connection point here is the one Init found, or the one an earlier
                // subscription left in place.
                m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                eventSinkHelper.m_dwCookie = cookie;
                eventSinkHelper.m_MultiFileFinishedDelegate = eventSink;
                m_aEventSinkHelpers.Add(eventSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one MultiFileFinished subscription matched by delegate equality.
        /// </summary>
        public void remove_MultiFileFinished(_IKChordPoolEvents_MultiFileFinishedEventHandler eventSink)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 count = m_aEventSinkHelpers.Count;
                    for (Int32 index = 0; index < count; index++)
                    {
                        _IKChordPoolEvents_SinkHelper eventSinkHelper =
                                    (_IKChordPoolEvents_SinkHelper)m_aEventSinkHelpers[index];

                        if ((eventSinkHelper.m_MultiFileFinishedDelegate != null)
                                    && (eventSinkHelper.m_MultiFileFinishedDelegate.Equals(eventSink) == true))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                            // With count 2, for example one MultiFileFinished and one ServiceError
                            // helper, the connection point survives this removal.
                            if (count == 1)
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
        /// Subscribes a MultiFileNotified handler on the shared connection point.
        /// </summary>
        public void add_MultiFileNotified(_IKChordPoolEvents_MultiFileNotifiedEventHandler eventSink)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    // Runs Init only when no subscription currently holds the connection point.
                    Init();
                }

                _IKChordPoolEvents_SinkHelper eventSinkHelper = new
                            _IKChordPoolEvents_SinkHelper();

                Int32 cookie = 0;
                m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                eventSinkHelper.m_dwCookie = cookie;
                eventSinkHelper.m_MultiFileNotifiedDelegate = eventSink;
                m_aEventSinkHelpers.Add(eventSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one MultiFileNotified subscription matched by delegate equality.
        /// </summary>
        public void remove_MultiFileNotified(_IKChordPoolEvents_MultiFileNotifiedEventHandler eventSink)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 count = m_aEventSinkHelpers.Count;
                    for (Int32 index = 0; index < count; index++)
                    {
                        _IKChordPoolEvents_SinkHelper eventSinkHelper =
                                    (_IKChordPoolEvents_SinkHelper)m_aEventSinkHelpers[index];

                        // The first helper in list order whose MultiFileNotified delegate equals
                        // eventSink is the one removed.
                        if ((eventSinkHelper.m_MultiFileNotifiedDelegate != null)
                                    && (eventSinkHelper.m_MultiFileNotifiedDelegate.Equals(eventSink) == true))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                            if (count == 1)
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
        /// Subscribes a MultiFileReceived handler on the shared connection point.
        /// </summary>
        public void add_MultiFileReceived(_IKChordPoolEvents_MultiFileReceivedEventHandler eventSink)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                _IKChordPoolEvents_SinkHelper eventSinkHelper = new
                            _IKChordPoolEvents_SinkHelper();

                Int32 cookie = 0;
                m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                eventSinkHelper.m_dwCookie = cookie;
                // The handler is kept only in this helper; the provider holds no other reference
                // to it.
                eventSinkHelper.m_MultiFileReceivedDelegate = eventSink;
                m_aEventSinkHelpers.Add(eventSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one MultiFileReceived subscription matched by delegate equality.
        /// </summary>
        public void remove_MultiFileReceived(_IKChordPoolEvents_MultiFileReceivedEventHandler eventSink)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 count = m_aEventSinkHelpers.Count;
                    for (Int32 index = 0; index < count; index++)
                    {
                        _IKChordPoolEvents_SinkHelper eventSinkHelper =
                                    (_IKChordPoolEvents_SinkHelper)m_aEventSinkHelpers[index];

                        if ((eventSinkHelper.m_MultiFileReceivedDelegate != null)
                                    && (eventSinkHelper.m_MultiFileReceivedDelegate.Equals(eventSink) == true))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                            // Any count other than 1 keeps the connection point and the list for
                            // the remaining helpers.
                            if (count == 1)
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
        /// Subscribes a MultiFileSent handler on the shared connection point.
        /// </summary>
        public void add_MultiFileSent(_IKChordPoolEvents_MultiFileSentEventHandler eventSink)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                _IKChordPoolEvents_SinkHelper eventSinkHelper = new
                            _IKChordPoolEvents_SinkHelper();

                Int32 cookie = 0;
                // Each Advise returns a separate cookie, even when the same delegate is added
                // again.
                m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                eventSinkHelper.m_dwCookie = cookie;
                eventSinkHelper.m_MultiFileSentDelegate = eventSink;
                m_aEventSinkHelpers.Add(eventSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one MultiFileSent subscription matched by delegate equality.
        /// </summary>
        public void remove_MultiFileSent(_IKChordPoolEvents_MultiFileSentEventHandler eventSink)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 count = m_aEventSinkHelpers.Count;
                    for (Int32 index = 0; index < count; index++)
                    {
                        _IKChordPoolEvents_SinkHelper eventSinkHelper =
                                    (_IKChordPoolEvents_SinkHelper)m_aEventSinkHelpers[index];

                        if ((eventSinkHelper.m_MultiFileSentDelegate != null)
                                    && (eventSinkHelper.m_MultiFileSentDelegate.Equals(eventSink) == true))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            // Only this helper's registration ends; the connection point stays
                            // advised to the rest.
                            m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                            if (count == 1)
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
        /// Subscribes a ServiceError handler on the shared connection point.
        /// </summary>
        public void add_ServiceError(_IKChordPoolEvents_ServiceErrorEventHandler eventSink)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                _IKChordPoolEvents_SinkHelper eventSinkHelper = new
                            _IKChordPoolEvents_SinkHelper();

                Int32 cookie = 0;
                // If the connection point was just released and recreated, this helper gets a
                // cookie from the new one.
                m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                eventSinkHelper.m_dwCookie = cookie;
                eventSinkHelper.m_ServiceErrorDelegate = eventSink;
                m_aEventSinkHelpers.Add(eventSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one ServiceError subscription matched by delegate equality.
        /// </summary>
        public void remove_ServiceError(_IKChordPoolEvents_ServiceErrorEventHandler eventSink)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 count = m_aEventSinkHelpers.Count;
                    for (Int32 index = 0; index < count; index++)
                    {
                        _IKChordPoolEvents_SinkHelper eventSinkHelper =
                                    (_IKChordPoolEvents_SinkHelper)m_aEventSinkHelpers[index];

                        if ((eventSinkHelper.m_ServiceErrorDelegate != null)
                                    && (eventSinkHelper.m_ServiceErrorDelegate.Equals(eventSink) == true))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            // Uses the current m_ConnectionPoint, which is the same object this
                            // helper was advised on, because the field changes only when the list
                            // is emptied.
                            m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                            if (count == 1)
                            {
                                // After this release, any add_ call, for ServiceError or another
                                // event, has to go through Init again.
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
        /// Subscribes a Joined handler. Its field is distinct from the NodeJoined field set by
        /// add_NodeJoined.
        /// </summary>
        public void add_Joined(_IKChordPoolEvents_JoinedEventHandler eventSink)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                _IKChordPoolEvents_SinkHelper eventSinkHelper = new
                            _IKChordPoolEvents_SinkHelper();

                Int32 cookie = 0;
                m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
                eventSinkHelper.m_dwCookie = cookie;
                // The handler is assigned after Advise, under the same lock as every other step.
                eventSinkHelper.m_JoinedDelegate = eventSink;
                m_aEventSinkHelpers.Add(eventSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one Joined subscription matched by delegate equality.
        /// </summary>
        public void remove_Joined(_IKChordPoolEvents_JoinedEventHandler eventSink)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    Int32 count = m_aEventSinkHelpers.Count;
                    for (Int32 index = 0; index < count; index++)
                    {
                        _IKChordPoolEvents_SinkHelper eventSinkHelper =
                                    (_IKChordPoolEvents_SinkHelper)m_aEventSinkHelpers[index];

                        // A NodeJoined handler never matches here, because only the Joined field
                        // is compared.
                        if ((eventSinkHelper.m_JoinedDelegate != null)
                                    && (eventSinkHelper.m_JoinedDelegate.Equals(eventSink) == true))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                            // As in every remove_ method, 1 means the list held just this helper
                            // and is now empty.
                            if (count == 1)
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
        /// Takes the event source. No connection point is looked up here; that waits for the first
        /// add_ call.
        /// </summary>
        public _IKChordPoolEvents_EventProvider(Object poConnectionPointContainer)
        {
            // The cast fails with an exception if the object does not implement
            // IConnectionPointContainer, so a bad source is rejected at construction rather than
            // at the first subscription.
            m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)
                        poConnectionPointContainer;
        }

        /// <summary>
        /// Runs the provider's finalization logic directly, then tells the garbage collector not to
        /// finalize this object, so that cleanup does not run a second time.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            // Must follow Finalize, so the cleanup above is not repeated when the object is
            // collected.
            GC.SuppressFinalize(this);
        }

    }
}
