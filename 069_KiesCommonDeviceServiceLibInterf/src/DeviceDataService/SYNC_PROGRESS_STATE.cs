/*
 * Progress stages of a sync run, from INIT at 0 to CANCEL at 7, with PROGRESS_STAE_MAX at 8 and
 * STATE_ aliases for five of the stages.
 */
namespace Kies.Common.DeviceServiceLib.Interface.DeviceDataService
{
    public enum SYNC_PROGRESS_STATE
    {
        PROGRESS_STATE_INIT = 0,
        PROGRESS_STATE_PREPARING = 1,
        PROGRESS_STATE_CONNECTING = 2,
        PROGRESS_STATE_RECEIVING = 3,
        PROGRESS_STATE_SENDING = 4,
        PROGRESS_STATE_CLOSING = 5,
        PROGRESS_STATE_END = 6,
        PROGRESS_STATE_CANCEL = 7,
        PROGRESS_STAE_MAX = 8,
        // Names that the device data service (024/107) uses.
        STATE_SENDING_CHANGES = PROGRESS_STATE_SENDING,
        /// <summary>
        /// Each alias equals its stage; for example, STATE_RECEIVING_CHANGES is 3. ToString on such
        /// a value may return either name.
        /// </summary>
        STATE_RECEIVING_CHANGES = PROGRESS_STATE_RECEIVING,
        STATE_PREPARE_SYNC = PROGRESS_STATE_PREPARING,
        STATE_FINISHED = PROGRESS_STATE_END,
        STATE_CONNECTING = PROGRESS_STATE_CONNECTING,
    };

}
