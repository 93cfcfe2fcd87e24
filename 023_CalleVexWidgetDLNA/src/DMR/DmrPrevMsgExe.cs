/*
 * Handles a previous-track message by doing nothing and returning 0.
 */
using CalleVex.UI;
using CalleVex.Widget.DLNA.Player;

namespace CalleVex.Widget.DLNA.DMR
{    
    public class DmrPrevMsgExe : IDmrMsgExe
    {
        int IDmrMsgExe.Execute()
        {
            return 0;
        }
    }
}
