/*
 * Flips the player's mute flag each time the message runs, then calls MuteMedia so the player
 * applies the new state, and always returns 0.
 */
using CalleVex.UI;
using CalleVex.Widget.DLNA.Player;

namespace CalleVex.Widget.DLNA.DMR
{
    public class DmrMuteMsgExe : IDmrMsgExe
    {
        int IDmrMsgExe.Execute()
        {
            if (PlayerManager.Instance.PlayerInfo.IsMute)
            {
                PlayerManager.Instance.PlayerInfo.IsMute = false;
            }
            else
            {
                PlayerManager.Instance.PlayerInfo.IsMute = true;
            }
            PlayerManager.Instance.MuteMedia();
            return 0;
        }
    }
}
