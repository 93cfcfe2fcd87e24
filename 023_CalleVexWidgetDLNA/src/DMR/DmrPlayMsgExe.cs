/*
 * Runs a play request on the local renderer, keeping the transport state in the shared
 * DRAPICallBacks.g_ts and reporting each change through DMR_UPDATE_AVTS_TSTATE. From paused
 * playback it resumes the player and reports PLAYING. From any other state it reports
 * TRANSITIONING, switches PlayerManager to DMR mode and starts playback.
 */
using System.Windows;
using CalleVex.Widget.DLNA.ViewModels;
using CalleVex.Widget.DLNA.View;
using CalleVex.UI.Controls;
using System.Windows.Threading;
using CalleVex.UI.Dialogs;
using CalleVex.Widget.DLNA.Player;
using CalleVex.Widget.DLNA.DMC;
using CalleVex.Widget.DLNA.DMR;

namespace CalleVex.Widget.DLNA.DMR
{
    public class DmrPlayMsgExe : IDmrMsgExe
    {
        int IDmrMsgExe.Execute()
        {
            if (DRAPICallBacks.g_ts == dmr_avts_tstate_t.TS_PAUSED_PLAYBACK)
            {
                PlayerManager.Instance.PlayMedia();
                DRAPICallBacks.g_ts = dmr_avts_tstate_t.TS_PLAYING;
                DmrManager.Instance.DMRHelper.DMR_UPDATE_AVTS_TSTATE(0, DRAPICallBacks.g_ts);
            }
            else
            {
                // Stopped and every other non-paused state come here, and g_ts is still
                // TRANSITIONING when this method returns 0.
                DRAPICallBacks.g_ts = dmr_avts_tstate_t.TS_TRANSITIONING;
                DmrManager.Instance.DMRHelper.DMR_UPDATE_AVTS_TSTATE(0, DRAPICallBacks.g_ts);

                PlayerManager.Instance.PlayMode = PlayerManager.PlayerMode.DMR_PLAYER;
                PlayerManager.Instance.PlayMedia();
            }

            return 0;
        }
    }
}
