/*
 * Contract with one closing hook that reports through its out parameter whether to cancel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Kies.UI.Dialogs
{
    public interface IPopupFrameClosing
    {
        void Closing(out bool Cancel);
    }
}
