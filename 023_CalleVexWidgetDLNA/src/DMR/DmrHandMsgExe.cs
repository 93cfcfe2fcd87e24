/*
 * Implements IDmrMsgExe explicitly, with an empty constructor and an Execute that only returns 0.
 */
using CalleVex.Widget.DLNA.Player;
using CalleVex.Widget.DLNA.ViewModels;
using CalleVex.Widget.DLNA.View;

namespace CalleVex.Widget.DLNA.DMR
{
    public class DmrHandMsgExe : IDmrMsgExe
    {
        public DmrHandMsgExe()
        {

        }

        int IDmrMsgExe.Execute()
        {
            return 0;
        }
    }
}
