/*
 * Shows a popup for the given parameter and returns a boolean result.
 */
namespace Kies.Plugin.StoreLib.Popup
{
    public interface IPopupProvider
    {
        bool Popup(IPopupParam popupParam);
    }
}
