/*
 * Groups a store's name and identifiers with the five providers it works through: navigation,
 * popup, data, SelroRaInProvider and download. The providers come only from the constructor, and
 * the getters return them unchanged, so callers reach every provider through this one object.
 * Dispose disposes the download, data, popup and SelroRaInProvider providers when they implement
 * IDisposable, drops the navigation provider without disposing it, and nulls all five fields.
 * After that every getter returns null, and a second Dispose does nothing because "null is
 * IDisposable" is false.
 */
using Kies.Plugin.StoreLib.Navigation;
using Kies.Plugin.StoreLib.SignIn;
using Kies.Plugin.StoreLib.WebData;
using System;
using Kies.Plugin.StoreLib.Popup;
using Kies.Plugin.StoreLib.Interfaces;

namespace Kies.Plugin.StoreLib.Models
{
    public sealed class ContentsProviderInfo : ICPInfoService, IDisposable
    {
        public String Name { get; set; }
        /// <summary>
        /// DomainName, Code and CultureCode are not set by the constructor and stay null until
        /// assigned.
        /// </summary>
        public String DomainName { get; set; }
        public String Code { get; set; }
        public String CultureCode { get; set; }

        /// <summary>
        /// Returns Name, whether it came from the constructor or a later set.
        /// </summary>
        public String GetStoreName()
        {
            return Name;
        }

        /// <summary>
        /// These fields are written only by the constructor and by Dispose.
        /// </summary>
        INavigationProvider NavigationProvider;
        IPopupProvider PopupProvider;
        IDataProvider DataProvider;
        SelroRaInProvider SignInProvider;
        IDownloadProvider DownloadProvider;

        /// <summary>
        /// Null arguments are stored as given; the getters return them as null, and Dispose skips
        /// them.
        /// </summary>
        public ContentsProviderInfo(String name, INavigationProvider navigationProvider,
            IPopupProvider popupProvider, IDataProvider dataProvider, SelroRaInProvider signInProvider, IDownloadProvider downloadProvider)
        {
            this.Name = name;
            this.NavigationProvider = navigationProvider;
            this.PopupProvider = popupProvider;
            this.DataProvider = dataProvider;
            this.SignInProvider = signInProvider;
            this.DownloadProvider = downloadProvider;
        }

        public INavigationProvider GetNavigationProvider()
        {
            return this.NavigationProvider;
        }

        public IPopupProvider GetPopupProvider()
        {
            return this.PopupProvider;
        }

        public IDataProvider GetDataProvider()
        {
            return this.DataProvider;
        }

        public SelroRaInProvider GetSignInProvider()
        {
            return this.SignInProvider;
        }

        public IDownloadProvider GetDownloadProvider()
        {
            return this.DownloadProvider;
        }


        public void Dispose()
        {
            // Disposal runs in the order download, data, popup, then sign-in, and each field is
            // nulled right after its own Dispose.
            if (DownloadProvider is IDisposable) ((IDisposable)DownloadProvider).Dispose();
            DownloadProvider = null;
            if (DataProvider is IDisposable) ((IDisposable)DataProvider).Dispose();
            DataProvider = null;
            if (PopupProvider is IDisposable) ((IDisposable)PopupProvider).Dispose();
            PopupProvider = null;
            NavigationProvider = null;
            if (SignInProvider is IDisposable) ((IDisposable)SignInProvider).Dispose();
            SignInProvider = null;
        }
    }
}
