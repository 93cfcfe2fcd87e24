/*
 * Connects .NET handlers to a COM object's outgoing progress and backup-complete events. The
 * constructor stores the source object, and the first add_ call looks up its connection point and
 * creates the sink list. Each add_ call advises a new sink helper carrying one delegate and keeps
 * the returned cookie. The matching remove_ call finds that sink by delegate equality, unadvises
 * it, and releases the connection point once the last sink is gone, so the next add_ looks it up
 * again. All subscription changes run under a lock on the instance.
 */
namespace BackupRestoreLib {
    using System;
    using System.Collections;
    using System.Threading;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    internal sealed partial class _IBackupRestoreEvents_EventProvider : _IBackupRestoreEvents_Event, IDisposable {
        /// <summary>
        /// Source object, kept so Init can look up the connection point again after the last sink
        /// is removed and the point is released.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Sink helpers currently advised; null until the first add_ and set back to null when the
        /// last one is removed.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null means no live connection; add_ methods test this field to decide whether Init must
        /// run first.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// The cast throws InvalidCastException if the object is not a connection point container;
        /// no connection is made until a handler is added.
        /// </summary>
        public _IBackupRestoreEvents_EventProvider(Object container) {
            m_ConnectionPointContainer = (IConnectionPointContainer)container;
        }

        /// <summary>
        /// Called only under the instance lock from the add_ methods, when no connection point is
        /// held.
        /// </summary>
        private void Init() {
            IConnectionPoint tmp = null;
            // Interface ID of the outgoing event interface whose connection point is requested.
            Guid g = new Guid(new byte[] {12, 218, 12, 103, 47, 46, 7, 72, 190, 128, 173, 177, 58, 20, 72, 165});
            m_ConnectionPointContainer.FindConnectionPoint(ref g, out tmp);
            m_ConnectionPoint = (IConnectionPoint)tmp;
            // A fresh list replaces any earlier one, which the remove path has already set to
            // null.
            m_aEventSinkHelpers = new ArrayList();
        }

        public void add_ProgressEvent(_IBackupRestoreEvents_ProgressEventEventHandler handler) {
            // Locking on this serialises add and remove calls so the lazy setup and the list stay
            // consistent.
            Monitor.Enter(this);
            try {
                if (m_ConnectionPoint == null) Init();
                _IBackupRestoreEvents_SinkHelper tmp = new _IBackupRestoreEvents_SinkHelper();
                int cookie = 0;
                // Each handler gets its own sink and its own Advise, so the source calls every
                // subscribed sink separately; the cookie is what Unadvise needs later.
                m_ConnectionPoint.Advise(tmp, out cookie);
                tmp.m_dwCookie = cookie;
                tmp.m_ProgressEventDelegate = handler;
                m_aEventSinkHelpers.Add(tmp);
            } finally {
                Monitor.Exit(this);
            }
        }

        public void remove_ProgressEvent(_IBackupRestoreEvents_ProgressEventEventHandler handler) {
            Monitor.Enter(this);
            try {
                // Nothing has been added, or everything was removed, so there is nothing to
                // unadvise.
                if (m_aEventSinkHelpers == null) return;
                // The count is read before removal; after RemoveAt the loop breaks at once, so the
                // stale count never indexes the list.
                int size = m_aEventSinkHelpers.Count;
                for (int index = 0; index < size; index++) {
                    _IBackupRestoreEvents_SinkHelper tmp = (_IBackupRestoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                    // Delegate Equals matches the same target and method, and only the first match
                    // is removed, so a handler added twice needs two removes.
                    if ((tmp.m_ProgressEventDelegate != null) && (tmp.m_ProgressEventDelegate.Equals(handler))) {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
                        // Example: with one sink, size is 1, so after removal the list is empty
                        // and the connection point is released and cleared.
                        if (size <= 1) {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            } finally {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same pattern as add_ProgressEvent, with the handler stored in the init-event slot of its
        /// own sink.
        /// </summary>
        public void add_ProgressInitEvent(_IBackupRestoreEvents_ProgressInitEventEventHandler handler) {
            Monitor.Enter(this);
            try {
                if (m_ConnectionPoint == null) Init();
                _IBackupRestoreEvents_SinkHelper tmp = new _IBackupRestoreEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(tmp, out cookie);
                tmp.m_dwCookie = cookie;
                tmp.m_ProgressInitEventDelegate = handler;
                m_aEventSinkHelpers.Add(tmp);
            } finally {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same matching and teardown as remove_ProgressEvent, comparing only the init-event slot.
        /// </summary>
        public void remove_ProgressInitEvent(_IBackupRestoreEvents_ProgressInitEventEventHandler handler) {
            Monitor.Enter(this);
            try {
                if (m_aEventSinkHelpers == null) return;
                int size = m_aEventSinkHelpers.Count;
                for (int index = 0; index < size; index++) {
                    _IBackupRestoreEvents_SinkHelper tmp = (_IBackupRestoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                    if ((tmp.m_ProgressInitEventDelegate != null) && (tmp.m_ProgressInitEventDelegate.Equals(handler))) {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
                        if (size <= 1) {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            } finally {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same pattern as add_ProgressEvent for the end-of-progress event.
        /// </summary>
        public void add_ProgressEndEvent(_IBackupRestoreEvents_ProgressEndEventEventHandler handler) {
            Monitor.Enter(this);
            try {
                if (m_ConnectionPoint == null) Init();
                _IBackupRestoreEvents_SinkHelper tmp = new _IBackupRestoreEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(tmp, out cookie);
                tmp.m_dwCookie = cookie;
                tmp.m_ProgressEndEventDelegate = handler;
                m_aEventSinkHelpers.Add(tmp);
            } finally {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Matches only the end-event slot, so a sink holding a different event's delegate is never
        /// removed here.
        /// </summary>
        public void remove_ProgressEndEvent(_IBackupRestoreEvents_ProgressEndEventEventHandler handler) {
            Monitor.Enter(this);
            try {
                if (m_aEventSinkHelpers == null) return;
                int size = m_aEventSinkHelpers.Count;
                for (int index = 0; index < size; index++) {
                    _IBackupRestoreEvents_SinkHelper tmp = (_IBackupRestoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                    if ((tmp.m_ProgressEndEventDelegate != null) && (tmp.m_ProgressEndEventDelegate.Equals(handler))) {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
                        if (size <= 1) {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            } finally {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same pattern again for the backup-complete event.
        /// </summary>
        public void add_SymbianBackupCompleteEvent(_IBackupRestoreEvents_SymbianBackupCompleteEventEventHandler handler) {
            Monitor.Enter(this);
            try {
                if (m_ConnectionPoint == null) Init();
                _IBackupRestoreEvents_SinkHelper tmp = new _IBackupRestoreEvents_SinkHelper();
                int cookie = 0;
                m_ConnectionPoint.Advise(tmp, out cookie);
                tmp.m_dwCookie = cookie;
                tmp.m_SymbianBackupCompleteEventDelegate = handler;
                m_aEventSinkHelpers.Add(tmp);
            } finally {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same teardown; the last sink of any event type releases the shared connection point.
        /// </summary>
        public void remove_SymbianBackupCompleteEvent(_IBackupRestoreEvents_SymbianBackupCompleteEventEventHandler handler) {
            Monitor.Enter(this);
            try {
                if (m_aEventSinkHelpers == null) return;
                int size = m_aEventSinkHelpers.Count;
                for (int index = 0; index < size; index++) {
                    _IBackupRestoreEvents_SinkHelper tmp = (_IBackupRestoreEvents_SinkHelper)m_aEventSinkHelpers[index];
                    if ((tmp.m_SymbianBackupCompleteEventDelegate != null) && (tmp.m_SymbianBackupCompleteEventDelegate.Equals(handler))) {
                        m_aEventSinkHelpers.RemoveAt(index);
                        m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
                        if (size <= 1) {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            } finally {
                Monitor.Exit(this);
            }
        }

        public void Dispose() {
            // Invokes Finalize through reflection, which dispatches to this instance's override if
            // one exists, then stops the garbage collector from finalizing it again.
            typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            System.GC.SuppressFinalize(this);
        }
    }
}
