/*
 * Popup view model with a title, close-button, full-screen and centering flags, a close command
 * and PrepareClose.
 */
using System.Windows.Input;

namespace Kies.Plugin.StoreLib.Popup
{
    public interface IPopupableVM
    {
        void PrepareClose();
        string PopupTitle { get; set; }
        bool HasCloseButton { get; set; }
        bool IsFullScreenMode { get; set; }
        bool IsCenterScreen { get; set; }

        ICommand PopupCloseCommand { get; }
    }
}
