/*
 * Two popup modes: Downloading is zero and the default, and Installing is one.
 */
namespace Kies.Plugin.AStore.Views.Dialogs
{
    public enum PopupMode
    {
		Downloading = 0,
		Installing,
    }
}
