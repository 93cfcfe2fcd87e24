/*
 * Two progress modes, Downloading at 0 and Installing at 1.
 */
namespace CalleVex.Widget.AStore.Views.Dialogs
{
    public enum PopupMode
    {
        Downloading, Installing
    }
}
