/*
 * Shows the main banner list and handles banner clicks. OnModelLoaded accepts only mainBanner
 * responses matching this view model's request ID and publishes them as ListItems. A click on a
 * banner whose LinkFlag is exactly "true" reads a product ID from its data URI and navigates to
 * the product detail page. Any other banner opens its link externally if the link passes the URL
 * check.
 */
using System;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Models;
using Kies.MVVM;
using System.Windows.Input;
using Kies.Plugin.StoreLib.Utils;
using System.Diagnostics;
using Kies.Plugin.AStore.Controllers.Utils;
using System.Windows;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public class MainViewBannerViewModel : PageItemViewModelBase
    {
        #region Properties
        private BannerList banners;

        public BannerList ListItems
        {
            get { return banners; }
            set
            {
                if (banners == null)
                {
                    banners = new BannerList();
                }

                // The incoming value replaces the list, null included, and the binding is told to
                // refresh.
                banners = value;

                OnPropertyChanged("ListItems");
            }
        }


        public ICommand BannerListItemClickCommand
        {
            get
            {
                if (_bannerListItemClickCommand == null)
                {
                    _bannerListItemClickCommand = new RelayCommand((param) => OnBannerListItemClick(param));
                }
                return _bannerListItemClickCommand;
            }
        }

        private RelayCommand _bannerListItemClickCommand;
        #endregion

        #region Construct/Destruct
        public MainViewBannerViewModel(PageRegionViewModelBase parentRegionViewModel, AStoreManagedArgs args)
        {
            // The args are kept as the current argument; the parent region parameter is not
            // stored.
            this._currentArgument = args;
        }

        ~MainViewBannerViewModel()
        {
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Model 취득 후에 호출되는 핸들러
        /// </summary>
        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Responses for other services or other request IDs are skipped entirely, including
            // the base handler, so only this view model's own banner request is handled.
            if (e.ServiceType == AStoreServiceRequest.mainBanner && e.RequestID == this._requestID )
            {
                if (e.Model != null && e.Model is BannerList)
                {
                    ListItems = e.Model as BannerList;
                }

                base.OnModelLoaded(sender, e);
            }
        }

        private void OnBannerListItemClick(object sender)
        {
            Banner banner = sender as Banner;

            if (banner != null)
            {
                // Case-sensitive: "True" or "TRUE" takes the external-link branch.
                if ("true".Equals(banner.LinkFlag))
                {
                    #region Product detail 이동
                    // "detail?productId=000123" splits into "productId=000123" and then into
                    // "productId" and "000123". With a second parameter, as in "a=5&b=6", the ID
                    // becomes "5&b".
                    string[] bannerDataUri = banner.BannerDataUri.Split('?');
                    string[] bannerDatas = bannerDataUri.Length > 1 ? bannerDataUri[1].Split('=') : new string[0];

                    #region Network 검사
                    // A missing or empty product ID, as in "detail?productId=", is reported as a
                    // network error instead of navigating.
                    if (bannerDatas.Length < 2 || string.IsNullOrEmpty(bannerDatas[1]))
                    {
                        Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError);
                        return;
                    }
                    #endregion Network 검사
                    
                    // The banner supplies only the product ID; the title is a fixed resource
                    // string and both category fields are empty.
                    AStoreProductDetailRequestArgs args = new AStoreProductDetailRequestArgs(bannerDatas[1], StringResource.DproductInformationStr, string.Empty, string.Empty);
                    Navigate(PageName.DirectProductDetail, args);
                    #endregion Product detail 이동
                }
                else
                {
                    // 웹으로 이동해야 함.
                    if (!string.IsNullOrEmpty(banner.BannerLink))
                    {
                        if (Verifier.IsUrl(banner.BannerLink))
                        {
                            try
                            {
                                // Process.Start hands the URL to the system's default handler.
                                // Failures are logged and the click otherwise does nothing.
                                Process.Start(banner.BannerLink);
                            }
                            catch (Exception e)
                            {
								AStoreLogger.Error("[MainViewBannerViewModel] An exception has occurred while start process!", e);
                            }
                        }
                        else
                        {
                            AStoreLogger.Error(string.Format("[MainViewBannerViewModel] Invalid URL : {0}", banner.BannerLink));
                        }
                    }
                }
            }
        }
        #endregion
    }
}
