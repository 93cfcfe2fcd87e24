/*
 * Zoom and none renderer messages, which do nothing and each return 0.
 */
namespace CalleVex.Widget.DLNA.DMR
{
    public class DmrZoomMsgExe : IDmrMsgExe
    {
        int IDmrMsgExe.Execute()
        {
            return 0;
        }
    }
    public class DmrNoneMsgExe : IDmrMsgExe
    {
        int IDmrMsgExe.Execute()
        {
            return 0;
        }
    }
}
