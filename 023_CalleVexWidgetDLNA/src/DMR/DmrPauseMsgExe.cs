/*
 * Pauses playback only when the shared transport state is playing, first marking it paused, then
 * pausing the player; returns 0 either way.
 */
namespace CalleVex.Widget.DLNA.DMR
{
    /// <summary>
    /// class for DMR pause-msg-execution
    /// </summary>
    public class DmrPauseMsgExe: IDmrMsgExe
    {
        int IDmrMsgExe.Execute()
        {
            
            if (DRAPICallBacks.g_ts == dmr_avts_tstate_t.TS_PLAYING)
            {
                DRAPICallBacks.g_ts = dmr_avts_tstate_t.TS_PAUSED_PLAYBACK;
                PlayerManager.Instance.PauseMedia();
            }
            return 0;
        }

    }

}
