/*
 * Two-member popup mode; Downloading is 0 and the default.
 */
namespace Kies.Plugin.AStore.Views.Dialogs {
    public enum PopupMode
    {
        Downloading,
        Installing
    }
}
