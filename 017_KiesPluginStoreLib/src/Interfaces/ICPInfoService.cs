/*
 * Single access point for a store plugin: it returns the store name and the providers used for
 * navigation, popups, web data, sign-in and downloads.
 */
using Kies.Plugin.StoreLib.Navigation;
using Kies.Plugin.StoreLib.Popup;
using Kies.Plugin.StoreLib.SignIn;
using Kies.Plugin.StoreLib.WebData;

namespace Kies.Plugin.StoreLib.Interfaces
{
    public interface ICPInfoService
    {
        string GetStoreName();
        INavigationProvider GetNavigationProvider();
        IPopupProvider GetPopupProvider();
        IDataProvider GetDataProvider();
        SelroRaInProvider GetSignInProvider();
        IDownloadProvider GetDownloadProvider();
    }
}
