/*
 * Implements the DMR message executor as a no-op: its explicit Execute does nothing and always
 * returns 0, and the constructor is empty.
 */
using CalleVex.Common.Resources;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.UI.Controls;
using CalleVex.Widget.DLNA.Player;
using CalleVex.Widget.DLNA.View;
using System.Windows;
using System.Windows.Threading;
using CalleVex.Common.Util;
using CalleVex.Widget.DLNA.ViewModels;

namespace CalleVex.Widget.DLNA.DMR
{
    /// <summary>
    /// Description for DmrMessageMsgExe.
    /// </summary>
    public class DmrMessageMsgExe : IDmrMsgExe
    {
        int IDmrMsgExe.Execute()
        {
            return 0;
        }

        public DmrMessageMsgExe()
        {
        }
    }
}
