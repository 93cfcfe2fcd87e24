/*
 * Bridges .NET event subscriptions to a COM connection point. Each add_ method advises a new sink
 * helper that carries one handler, and each remove_ method finds that helper by its handler and
 * unadvises it by its cookie. The connection point is looked up lazily on the first add, through
 * the container passed to the constructor. It is released again when the last helper is removed,
 * so the next add looks it up afresh. Every add and remove method locks on the provider instance,
 * and Dispose runs finalization through reflection.
 */
namespace P3MPINTERFACECTRLLib
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Threading;

    internal sealed partial class _DIP3MPInterfaceEvent_EventProvider : _DIP3MPInterfaceEvent_Event, IDisposable
    {
        /// <summary>
        /// Supplied at construction and kept for the object's lifetime, so Init can ask it for the
        /// connection point again after the last handler is removed.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds one sink helper per subscribed handler, in subscription order. It is null before
        /// the first add and again after the last remove, and Init recreates it.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Null means no connection is set up. The add methods test it to decide whether Init must
        /// run, and the remove methods reset it to null together with the helper list.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Looks up the connection point for the event interface and starts an empty helper list.
        /// Callers hold the lock and call it only while the connection point is null. If
        /// FindConnectionPoint throws, the connection point stays null and the next add tries
        /// again.
        /// </summary>
        private void Init()
        {
            IConnectionPoint pCP = null;
            // Interface ID, given as raw GUID bytes, that names the event interface to
            // FindConnectionPoint.
            Guid riid = new Guid(new byte[] { 0xf7, 0x21, 0x74, 0x77, 0x8b, 0x87, 0x6e, 0x42, 0xb7, 0xf7, 0x59, 0x3c, 0xbe, 0x6b, 0x54, 0x3f });
            // Asks the container for the matching connection point; a failing HRESULT from this
            // interop call surfaces as an exception that leaves the add method through its finally
            // block.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref riid, out pCP);
            this.m_ConnectionPoint = (IConnectionPoint) pCP;
            // A fresh list is created here because the remove methods drop the old list at the
            // same moment they null the connection point.
            this.m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Subscribes a handler to playStateChange by giving it its own sink helper and its own
        /// connection on the connection point. Two handlers, or the same handler added twice,
        /// therefore produce two separate advises and two list entries.
        /// </summary>
        public void add_playStateChange(_DIP3MPInterfaceEvent_playStateChangeEventHandler handler)
        {
            // Locks on the provider itself so that concurrent adds and removes cannot interleave
            // the lazy setup, the advising and the list updates.
            Monitor.Enter(this);
            try
            {
                // Handles the first subscription, or the first one after every handler was
                // removed, by setting up the connection point and the helper list.
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                // A new helper is made for each handler, so its cookie identifies exactly this one
                // subscription.
                _DIP3MPInterfaceEvent_SinkHelper obj2 = new _DIP3MPInterfaceEvent_SinkHelper();
                int pdwCookie = 0;
                // Advise registers the helper with the COM source and returns a cookie. If it
                // throws, the helper is never added to the list and the finally block still
                // releases the lock.
                this.m_ConnectionPoint.Advise(obj2, out pdwCookie);
                // The cookie is the handle that Unadvise takes, so it is kept on the helper for
                // the matching remove call.
                obj2.m_dwCookie = pdwCookie;
                // If the new helper's field starts null, Combine yields handler itself, which is
                // the exact delegate the remove method later compares against. A null handler
                // leaves the field null, and no remove call then matches that helper.
                obj2.m_playStateChangeDelegate = (_DIP3MPInterfaceEvent_playStateChangeEventHandler) Delegate.Combine(obj2.m_playStateChangeDelegate, handler);
                // The list entry is what the remove methods search; its position is not used as an
                // identity.
                this.m_aEventSinkHelpers.Add(obj2);
            }
            finally
            {
                // Released in finally so that a failing Init or Advise does not leave the provider
                // locked.
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Follows the same steps as add_playStateChange but stores the handler in the buffering
        /// field; each call costs one Advise on the shared connection point.
        /// </summary>
        public void add_buffering(_DIP3MPInterfaceEvent_bufferingEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DIP3MPInterfaceEvent_SinkHelper obj2 = new _DIP3MPInterfaceEvent_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(obj2, out pdwCookie);
                obj2.m_dwCookie = pdwCookie;
                obj2.m_bufferingDelegate = (_DIP3MPInterfaceEvent_bufferingEventHandler) Delegate.Combine(obj2.m_bufferingDelegate, handler);
                this.m_aEventSinkHelpers.Add(obj2);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes a currentItemChange handler through its own newly advised helper, setting up
        /// the connection point first if no subscription is live.
        /// </summary>
        public void add_currentItemChange(_DIP3MPInterfaceEvent_currentItemChangeEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DIP3MPInterfaceEvent_SinkHelper obj2 = new _DIP3MPInterfaceEvent_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(obj2, out pdwCookie);
                obj2.m_dwCookie = pdwCookie;
                obj2.m_currentItemChangeDelegate = (_DIP3MPInterfaceEvent_currentItemChangeEventHandler) Delegate.Combine(obj2.m_currentItemChangeDelegate, handler);
                this.m_aEventSinkHelpers.Add(obj2);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes a currentPlaylistChange handler; the helper is added to the list only after
        /// Advise succeeds, so the list holds only advised helpers.
        /// </summary>
        public void add_currentPlaylistChange(_DIP3MPInterfaceEvent_currentPlaylistChangeEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DIP3MPInterfaceEvent_SinkHelper obj2 = new _DIP3MPInterfaceEvent_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(obj2, out pdwCookie);
                obj2.m_dwCookie = pdwCookie;
                obj2.m_currentPlaylistChangeDelegate = (_DIP3MPInterfaceEvent_currentPlaylistChangeEventHandler) Delegate.Combine(obj2.m_currentPlaylistChangeDelegate, handler);
                this.m_aEventSinkHelpers.Add(obj2);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes an error handler with an Advise of its own; remove_error later finds it
        /// through the helper's error field only.
        /// </summary>
        public void add_error(_DIP3MPInterfaceEvent_errorEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DIP3MPInterfaceEvent_SinkHelper obj2 = new _DIP3MPInterfaceEvent_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(obj2, out pdwCookie);
                obj2.m_dwCookie = pdwCookie;
                obj2.m_errorDelegate = (_DIP3MPInterfaceEvent_errorEventHandler) Delegate.Combine(obj2.m_errorDelegate, handler);
                this.m_aEventSinkHelpers.Add(obj2);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes a modeChange handler. Helpers for different events share the one connection
        /// point and list, and are told apart by which field holds a delegate.
        /// </summary>
        public void add_modeChange(_DIP3MPInterfaceEvent_modeChangeEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DIP3MPInterfaceEvent_SinkHelper obj2 = new _DIP3MPInterfaceEvent_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(obj2, out pdwCookie);
                obj2.m_dwCookie = pdwCookie;
                obj2.m_modeChangeDelegate = (_DIP3MPInterfaceEvent_modeChangeEventHandler) Delegate.Combine(obj2.m_modeChangeDelegate, handler);
                this.m_aEventSinkHelpers.Add(obj2);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes an openStateChange handler, kept apart from openStateChange64 handlers, which
        /// use a different field and a different remove method.
        /// </summary>
        public void add_openStateChange(_DIP3MPInterfaceEvent_openStateChangeEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DIP3MPInterfaceEvent_SinkHelper obj2 = new _DIP3MPInterfaceEvent_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(obj2, out pdwCookie);
                obj2.m_dwCookie = pdwCookie;
                obj2.m_openStateChangeDelegate = (_DIP3MPInterfaceEvent_openStateChangeEventHandler) Delegate.Combine(obj2.m_openStateChangeDelegate, handler);
                this.m_aEventSinkHelpers.Add(obj2);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes a positionChange handler under the provider lock, creating the connection
        /// point lazily if needed.
        /// </summary>
        public void add_positionChange(_DIP3MPInterfaceEvent_positionChangeEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DIP3MPInterfaceEvent_SinkHelper obj2 = new _DIP3MPInterfaceEvent_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(obj2, out pdwCookie);
                obj2.m_dwCookie = pdwCookie;
                obj2.m_positionChangeDelegate = (_DIP3MPInterfaceEvent_positionChangeEventHandler) Delegate.Combine(obj2.m_positionChangeDelegate, handler);
                this.m_aEventSinkHelpers.Add(obj2);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes a statusChange handler; the cookie saved on the helper is what
        /// remove_statusChange passes to Unadvise.
        /// </summary>
        public void add_statusChange(_DIP3MPInterfaceEvent_statusChangeEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DIP3MPInterfaceEvent_SinkHelper obj2 = new _DIP3MPInterfaceEvent_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(obj2, out pdwCookie);
                obj2.m_dwCookie = pdwCookie;
                obj2.m_statusChangeDelegate = (_DIP3MPInterfaceEvent_statusChangeEventHandler) Delegate.Combine(obj2.m_statusChangeDelegate, handler);
                this.m_aEventSinkHelpers.Add(obj2);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes a playlistChange handler, which is distinct from currentPlaylistChange; each
        /// has its own helper field and its own remove method.
        /// </summary>
        public void add_playlistChange(_DIP3MPInterfaceEvent_playlistChangeEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DIP3MPInterfaceEvent_SinkHelper obj2 = new _DIP3MPInterfaceEvent_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(obj2, out pdwCookie);
                obj2.m_dwCookie = pdwCookie;
                obj2.m_playlistChangeDelegate = (_DIP3MPInterfaceEvent_playlistChangeEventHandler) Delegate.Combine(obj2.m_playlistChangeDelegate, handler);
                this.m_aEventSinkHelpers.Add(obj2);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes a NewStream handler with its own helper, its own advise and its own cookie.
        /// </summary>
        public void add_NewStream(_DIP3MPInterfaceEvent_NewStreamEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DIP3MPInterfaceEvent_SinkHelper obj2 = new _DIP3MPInterfaceEvent_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(obj2, out pdwCookie);
                obj2.m_dwCookie = pdwCookie;
                obj2.m_NewStreamDelegate = (_DIP3MPInterfaceEvent_NewStreamEventHandler) Delegate.Combine(obj2.m_NewStreamDelegate, handler);
                this.m_aEventSinkHelpers.Add(obj2);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes an openStateChange64 handler using the same pattern; only the helper field
        /// differs.
        /// </summary>
        public void add_openStateChange64(_DIP3MPInterfaceEvent_openStateChange64EventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DIP3MPInterfaceEvent_SinkHelper obj2 = new _DIP3MPInterfaceEvent_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(obj2, out pdwCookie);
                obj2.m_dwCookie = pdwCookie;
                obj2.m_openStateChange64Delegate = (_DIP3MPInterfaceEvent_openStateChange64EventHandler) Delegate.Combine(obj2.m_openStateChange64Delegate, handler);
                this.m_aEventSinkHelpers.Add(obj2);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes a playStateChange64 handler, stored separately from plain playStateChange
        /// handlers.
        /// </summary>
        public void add_playStateChange64(_DIP3MPInterfaceEvent_playStateChange64EventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DIP3MPInterfaceEvent_SinkHelper obj2 = new _DIP3MPInterfaceEvent_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(obj2, out pdwCookie);
                obj2.m_dwCookie = pdwCookie;
                obj2.m_playStateChange64Delegate = (_DIP3MPInterfaceEvent_playStateChange64EventHandler) Delegate.Combine(obj2.m_playStateChange64Delegate, handler);
                this.m_aEventSinkHelpers.Add(obj2);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes an EndOfStream handler with the same sequence of lock, lazy setup, advise and
        /// list entry used by each add method.
        /// </summary>
        public void add_EndOfStream(_DIP3MPInterfaceEvent_EndOfStreamEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DIP3MPInterfaceEvent_SinkHelper obj2 = new _DIP3MPInterfaceEvent_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(obj2, out pdwCookie);
                obj2.m_dwCookie = pdwCookie;
                obj2.m_EndOfStreamDelegate = (_DIP3MPInterfaceEvent_EndOfStreamEventHandler) Delegate.Combine(obj2.m_EndOfStreamDelegate, handler);
                this.m_aEventSinkHelpers.Add(obj2);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Stores the container only. No COM call happens until the first add, so a provider whose
        /// events are never subscribed makes no connection-point calls.
        /// </summary>
        public _DIP3MPInterfaceEvent_EventProvider(object container)
        {
            // The cast throws InvalidCastException if the container does not expose
            // IConnectionPointContainer, so a bad container fails here rather than at the first
            // add.
            this.m_ConnectionPointContainer = (IConnectionPointContainer) container;
        }

        /// <summary>
        /// Unsubscribes the first helper whose playStateChange field equals handler and unadvises
        /// its cookie. Nothing happens if nothing was ever added or nothing matches. A handler
        /// added twice has two helpers and needs two removes.
        /// </summary>
        public void remove_playStateChange(_DIP3MPInterfaceEvent_playStateChangeEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                // Null when nothing is subscribed, either before the first add or after the last
                // remove; the whole removal is then a no-op.
                if (this.m_aEventSinkHelpers != null)
                {
                    // Count is read once before the loop, and the loop exits right after RemoveAt,
                    // so the shrunken list is never indexed with the old count.
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DIP3MPInterfaceEvent_SinkHelper obj2 = (_DIP3MPInterfaceEvent_SinkHelper) this.m_aEventSinkHelpers[i];
                        // Delegate equality compares target and method, so a new delegate built
                        // from the same instance method matches the one that was added.
                        if (obj2.m_playStateChangeDelegate != null && obj2.m_playStateChangeDelegate.Equals(handler))
                        {
                            // The helper leaves the list before Unadvise runs, so if Unadvise
                            // throws, the entry is already gone.
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            // Ends this one subscription at the COM source, using the cookie saved
                            // by add_playStateChange.
                            this.m_ConnectionPoint.Unadvise(obj2.m_dwCookie);
                            // Count was taken before RemoveAt, so a value of 1 means the list is
                            // now empty. With 3 helpers, count is 3, 2 helpers remain after
                            // removal, and the connection point is kept.
                            if (count <= 1)
                            {
                                // With no subscriptions left, the runtime's reference to the
                                // connection point is released at once rather than left to garbage
                                // collection.
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                // Both fields go null together, which is the state the add methods
                                // detect before calling Init again.
                                this.m_aEventSinkHelpers = null;
                            }
                            // Only one helper is removed per call, even if several hold an equal
                            // handler.
                            break;
                        }
                    }
                }
            }
            finally
            {
                // Unlocks even if Unadvise or the release throws.
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes the first helper holding an equal buffering handler. Once the list empties, the
        /// connection point is released and a later add sets it up again.
        /// </summary>
        public void remove_buffering(_DIP3MPInterfaceEvent_bufferingEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DIP3MPInterfaceEvent_SinkHelper obj2 = (_DIP3MPInterfaceEvent_SinkHelper) this.m_aEventSinkHelpers[i];
                        if (obj2.m_bufferingDelegate != null && obj2.m_bufferingDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(obj2.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one currentItemChange subscription; helpers added for other events are skipped,
        /// since their add methods fill only their own field.
        /// </summary>
        public void remove_currentItemChange(_DIP3MPInterfaceEvent_currentItemChangeEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DIP3MPInterfaceEvent_SinkHelper obj2 = (_DIP3MPInterfaceEvent_SinkHelper) this.m_aEventSinkHelpers[i];
                        if (obj2.m_currentItemChangeDelegate != null && obj2.m_currentItemChangeDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(obj2.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Unsubscribes a currentPlaylistChange handler; passing a handler that was never added
        /// leaves the list and the connection untouched.
        /// </summary>
        public void remove_currentPlaylistChange(_DIP3MPInterfaceEvent_currentPlaylistChangeEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DIP3MPInterfaceEvent_SinkHelper obj2 = (_DIP3MPInterfaceEvent_SinkHelper) this.m_aEventSinkHelpers[i];
                        if (obj2.m_currentPlaylistChangeDelegate != null && obj2.m_currentPlaylistChangeDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(obj2.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Unsubscribes an error handler found by delegate equality, then unadvises its cookie.
        /// </summary>
        public void remove_error(_DIP3MPInterfaceEvent_errorEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DIP3MPInterfaceEvent_SinkHelper obj2 = (_DIP3MPInterfaceEvent_SinkHelper) this.m_aEventSinkHelpers[i];
                        if (obj2.m_errorDelegate != null && obj2.m_errorDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(obj2.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one modeChange subscription; removing the last subscription of any event type
        /// releases the shared connection point.
        /// </summary>
        public void remove_modeChange(_DIP3MPInterfaceEvent_modeChangeEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DIP3MPInterfaceEvent_SinkHelper obj2 = (_DIP3MPInterfaceEvent_SinkHelper) this.m_aEventSinkHelpers[i];
                        if (obj2.m_modeChangeDelegate != null && obj2.m_modeChangeDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(obj2.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Unsubscribes an openStateChange handler only; openStateChange64 handlers are not matched
        /// here.
        /// </summary>
        public void remove_openStateChange(_DIP3MPInterfaceEvent_openStateChangeEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DIP3MPInterfaceEvent_SinkHelper obj2 = (_DIP3MPInterfaceEvent_SinkHelper) this.m_aEventSinkHelpers[i];
                        if (obj2.m_openStateChangeDelegate != null && obj2.m_openStateChangeDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(obj2.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes the first positionChange helper with an equal delegate, under the provider lock.
        /// </summary>
        public void remove_positionChange(_DIP3MPInterfaceEvent_positionChangeEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DIP3MPInterfaceEvent_SinkHelper obj2 = (_DIP3MPInterfaceEvent_SinkHelper) this.m_aEventSinkHelpers[i];
                        if (obj2.m_positionChangeDelegate != null && obj2.m_positionChangeDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(obj2.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Unsubscribes a statusChange handler using the cookie stored when it was added.
        /// </summary>
        public void remove_statusChange(_DIP3MPInterfaceEvent_statusChangeEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DIP3MPInterfaceEvent_SinkHelper obj2 = (_DIP3MPInterfaceEvent_SinkHelper) this.m_aEventSinkHelpers[i];
                        if (obj2.m_statusChangeDelegate != null && obj2.m_statusChangeDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(obj2.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one playlistChange subscription; currentPlaylistChange helpers are not matched.
        /// </summary>
        public void remove_playlistChange(_DIP3MPInterfaceEvent_playlistChangeEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DIP3MPInterfaceEvent_SinkHelper obj2 = (_DIP3MPInterfaceEvent_SinkHelper) this.m_aEventSinkHelpers[i];
                        if (obj2.m_playlistChangeDelegate != null && obj2.m_playlistChangeDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(obj2.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Unsubscribes a NewStream handler, and is a no-op when nothing is subscribed.
        /// </summary>
        public void remove_NewStream(_DIP3MPInterfaceEvent_NewStreamEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DIP3MPInterfaceEvent_SinkHelper obj2 = (_DIP3MPInterfaceEvent_SinkHelper) this.m_aEventSinkHelpers[i];
                        if (obj2.m_NewStreamDelegate != null && obj2.m_NewStreamDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(obj2.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one openStateChange64 subscription, found by delegate equality.
        /// </summary>
        public void remove_openStateChange64(_DIP3MPInterfaceEvent_openStateChange64EventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DIP3MPInterfaceEvent_SinkHelper obj2 = (_DIP3MPInterfaceEvent_SinkHelper) this.m_aEventSinkHelpers[i];
                        if (obj2.m_openStateChange64Delegate != null && obj2.m_openStateChange64Delegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(obj2.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one playStateChange64 subscription; plain playStateChange helpers are not
        /// matched.
        /// </summary>
        public void remove_playStateChange64(_DIP3MPInterfaceEvent_playStateChange64EventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DIP3MPInterfaceEvent_SinkHelper obj2 = (_DIP3MPInterfaceEvent_SinkHelper) this.m_aEventSinkHelpers[i];
                        if (obj2.m_playStateChange64Delegate != null && obj2.m_playStateChange64Delegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(obj2.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Unsubscribes an EndOfStream handler, releasing the connection point if it was the last
        /// subscription of any kind.
        /// </summary>
        public void remove_EndOfStream(_DIP3MPInterfaceEvent_EndOfStreamEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DIP3MPInterfaceEvent_SinkHelper obj2 = (_DIP3MPInterfaceEvent_SinkHelper) this.m_aEventSinkHelpers[i];
                        if (obj2.m_EndOfStreamDelegate != null && obj2.m_EndOfStreamDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(obj2.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Runs the finalization logic now, then tells the garbage collector to skip it so that it
        /// does not run a second time.
        /// </summary>
        public void Dispose()
        {
            // Reflection finds Finalize on object, and invoking that virtual method on this
            // instance dispatches to the most-derived override.
            typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            // Without this call the finalizer would run again later during collection.
            GC.SuppressFinalize(this);
        }
    }
}
