/*
 * Shows the main view's banners and handles clicks on them. OnModelLoaded accepts only the
 * mainBanner response for this view model's own request ID and stores it as ListItems. A click on
 * a banner with LinkFlag "true" parses a product ID from BannerDataUri and navigates to the
 * DirectProductDetail page. Otherwise, the banner's external link is opened after it passes URL
 * validation.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;

using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public class MainViewBannerViewModel : PageItemViewModelBase
    {
        private BannerList banners = null;

        public BannerList ListItems
        {
            get
            {
                return banners;
            }
            set
            {
                if (banners == null)
                    banners = new BannerList();

                banners = value;
                OnPropertyChanged("ListItems");
            }
        }

        private RelayCommand _bannerListItemClickCommand;

        public ICommand BannerListItemClickCommand
        {
            get
            {
                if (this._bannerListItemClickCommand == null)
                    this._bannerListItemClickCommand = new RelayCommand(param => OnBannerListItemClick(param));
                return (ICommand)this._bannerListItemClickCommand;
            }
        }

        public MainViewBannerViewModel(PageRegionViewModelBase parentRegionViewModel, AStoreManagedArgs args)
        {
            // Stores the args in _currentArgument.
            _currentArgument = args;
        }

        ~MainViewBannerViewModel() { }

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Responses for other services, or for a request ID other than _requestID, are
            // ignored, and the base handler is not called for them.
            if (e.ServiceType == AStoreServiceRequest.mainBanner && e.RequestID == _requestID)
            {
                if (e.Model != null)
                {
                    // A model that is not a BannerList leaves ListItems unchanged, but the base
                    // handler still runs.
                    if ((e.Model as BannerList) != null)
                        this.ListItems = e.Model as BannerList;
                }

                base.OnModelLoaded(sender, e);
            }
        }

        private void OnBannerListItemClick(object sender)
        {
            Banner banner = sender as Banner;

            if (banner != null)
            {
                // The comparison is exact and case-sensitive. Any other value, including null,
                // takes the external-link path.
                if ("true".Equals(banner.LinkFlag))
                {
                    // For example, "x?productId=123" splits into "x" and "productId=123", and then
                    // into "productId" and "123", so the ID is "123". Only the text between the
                    // first and second '=' is used.
                    string[] temp = banner.BannerDataUri.Split('?');
                    string[] idVal = temp.Length > 1 ? temp[1].Split('=') : new string[0];

                    // A missing or empty ID is reported with the network-error message instead of
                    // opening a page with no product.
                    if (idVal.Length < 2 || string.IsNullOrEmpty(idVal[1]))
                    {
                        //Message
                        Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
                        return;
                    }

                    // Navigates with the parsed ID, the product information title string, and an
                    // empty category ID and category name.
                    AStoreProductDetailRequestArgs args = new AStoreProductDetailRequestArgs(idVal[1], StringResource.DproductInformationStr, string.Empty, string.Empty);
                    Navigate(PageName.DirectProductDetail, args);
                }
                else
                {
                    // A banner without a link does nothing when clicked.
                    if (!string.IsNullOrEmpty(banner.BannerLink))
                    {
                        if (AStoreUtil.IsValidUrl(banner.BannerLink))
                        {
                            try
                            {                                
                                // Hands the URL to Process.Start. Any exception is logged and not
                                // rethrown.
                                Process.Start(banner.BannerLink);
                            }
                            catch (Exception e)
                            {
                                AStoreLogger.Error("[MainViewBannerViewModel] An exception has occurred while start process!", e);
                            }
                        }
                        else
                        {
                            // Links that fail IsValidUrl are only logged, and no message is shown.
                            AStoreLogger.Error(String.Format("[MainViewBannerViewModel] Invalid URL : {0}", banner.BannerLink));
                        }
                    }
                }
            }
        }
    }
}
