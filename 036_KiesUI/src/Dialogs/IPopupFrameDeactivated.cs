/*
 * Contract with one parameterless hook for when a popup frame is deactivated.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Kies.UI.Dialogs
{
    public interface IPopupFrameDeactivated
    {
        void Deactivated();
    }
}
