/*
 * Implements the renderer "next" command as an explicit interface member that does nothing and
 * returns 0.
 */
using CalleVex.Media;

using System.Windows;
namespace CalleVex.Widget.DLNA.DMR
{
    public class DmrNextMsgExe : IDmrMsgExe
    {

        #region IDmrMsgExe 成員

        int IDmrMsgExe.Execute()
        {
            return 0;
        }

        #endregion
    }
}
