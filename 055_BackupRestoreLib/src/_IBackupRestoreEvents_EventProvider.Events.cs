// The rest of _IBackupRestoreEvents_EventProvider: the _IBackupRestoreEvents_Event events, which
// hand each add and remove to the add_/remove_ methods, and the finalizer that Dispose runs.
namespace BackupRestoreLib {
    using System;
    using System.Threading;
    using System.Runtime.InteropServices;

    internal sealed partial class _IBackupRestoreEvents_EventProvider {
        event _IBackupRestoreEvents_ProgressEventEventHandler _IBackupRestoreEvents_Event.ProgressEvent {
            add { add_ProgressEvent(value); }
            remove { remove_ProgressEvent(value); }
        }

        event _IBackupRestoreEvents_ProgressInitEventEventHandler _IBackupRestoreEvents_Event.ProgressInitEvent {
            add { add_ProgressInitEvent(value); }
            remove { remove_ProgressInitEvent(value); }
        }

        event _IBackupRestoreEvents_ProgressEndEventEventHandler _IBackupRestoreEvents_Event.ProgressEndEvent {
            add { add_ProgressEndEvent(value); }
            remove { remove_ProgressEndEvent(value); }
        }

        event _IBackupRestoreEvents_SymbianBackupCompleteEventEventHandler _IBackupRestoreEvents_Event.SymbianBackupCompleteEvent {
            add { add_SymbianBackupCompleteEvent(value); }
            remove { remove_SymbianBackupCompleteEvent(value); }
        }

        /// <summary>
        /// Unadvises every sink still in the list and releases the connection point.
        /// </summary>
        ~_IBackupRestoreEvents_EventProvider() {
            Monitor.Enter(this);
            try {
                if (m_ConnectionPoint == null) return;
                foreach (_IBackupRestoreEvents_SinkHelper tmp in m_aEventSinkHelpers) {
                    m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
                }
                m_aEventSinkHelpers.Clear();
                Marshal.ReleaseComObject(m_ConnectionPoint);
            } catch (Exception) {
            } finally {
                Monitor.Exit(this);
            }
        }
    }
}
