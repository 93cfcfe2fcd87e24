/*
 * Contract to enable or disable a frame's close button, with an event of the same delegate type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Kies.UI.Dialogs
{
    public interface IPopupFrameXButton
    {
        void SetXButtonEnable(bool isEnabled);
        event SetXButtonEnable XButtonEnabled;
    }
}
