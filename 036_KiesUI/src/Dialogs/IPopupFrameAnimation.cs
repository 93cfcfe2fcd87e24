/*
 * Contract with one method to call when a loading animation completes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Kies.UI.Dialogs
{
    public interface IPopupFrameAnimation
    {
        void LoadingAnimationCompeleted();
    }
}
