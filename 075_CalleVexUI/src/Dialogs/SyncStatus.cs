using System.Windows;
using System.Windows.Controls;

namespace CalleVex.UI.Dialogs
{
    /// <summary>
    /// Enum that reprsent Sync Status
    /// </summary>
    public enum SyncStatus
    {
        /// <summary>
        /// Idle is 0 and the default; the states are numbered 0 to 6 in declared order, DONE being
        /// 6.
        /// </summary>
        SYNC_STATUS_IDLE,            // Sync Idle
        SYNC_STATUS_CHECKING,        // Sync Checking
        SYNC_STATUS_READY,           // Sync Ready
        SYNC_STATUS_SYNCING,         // Sync Syncing
        SYNC_STATUS_CONFLICT,        // Sync Conflict exists
        SYNC_STATUS_CANCELED,        // Sync Status Canceled
        SYNC_STATUS_DONE          // Sync Status Done
    }

}
