/*
 * Sync engine states. END is 0, and the others cover preparing, receiving, sending, their blocked
 * forms and the change log checks, numbered 1 to 9.
 */
namespace Kies.Common.DeviceServiceLib.Interface.DeviceDataService
{
    public enum SYNC_STATE
    {
        SYNC_STATE_END = 0,
        SYNC_STATE_PREPARING = 1,
        SYNC_STATE_RECEIVING = 2,
        SYNC_STATE_RECEIVING_BLOCKED = 3,
        SYNC_STATE_SENDING = 4,
        SYNC_STATE_SENDING_BLOCKED = 5,
        SYNC_STATE_PREPARED = 6,
        SYNC_STATE_SENDLOG_CHECKED = 7,
        SYNC_STATE_RECEIVELOG_CHECK_BLOCKED = 8,
        SYNC_STATE_RECEIVELOG_CHECKED = 9,
    };

}
