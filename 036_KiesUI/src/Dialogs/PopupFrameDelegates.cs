/*
 * Delegate types shared by the popup frame contracts; each matches the signature of the interface
 * method of the same name, so the events can carry those calls.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Kies.UI.Dialogs
{
    public delegate void Close();

    public delegate void Closing(out bool Cancel);

    public delegate void LoadingAnimationCompeleted();

    public delegate void SetTitle(string title);

    public delegate void SetXButtonEnable(bool isEnabled);

}
