/*
 * Shows the store's promotion banner strip and handles clicks on its banners. The constructor
 * turns the passed string into a main-banner request argument and picks item and control sizes
 * from StoreCommon.StoreThemeType. OnModelLoaded accepts only the mainBanner response for the
 * current request id, stores the BannerList and shows the small banners only when there are at
 * least two. A banner click either navigates inside the store, to a banner product list or to a
 * product detail whose id is cut from the banner's data URI, or opens the banner's external link.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;

using Kies.MVVM;


namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public class PromotionBannerViewModel : PageItemViewModelBase
    {
        private int _itemWidth;
        private int _itemHeight;
        private int _controlMaxWidth;
        private BannerList _banners;
        private RelayCommand _bannerListItemClickCommand;
        /// <summary>
        /// Starts true, and changes only when a loaded list has a non-null banner collection.
        /// </summary>
        private bool _isSmallBannersVisible = true;

        public BannerList ListItems
        {
            get 
            {                
                return _banners;
            }
            set
            {
                if (_banners == null)
                {
                    _banners = new BannerList();
                }

                _banners = value;               
                this.OnPropertyChanged("ListItems");
            }
        }

        public PromotionBannerViewModel(ManagedViewModelBase parentRegionViewModel, AStoreManagedArgs args)
        {
            // With arguments of another type, _currentArgument is not set here.
            AStoreSimpleArgs requestArgs = args as AStoreSimpleArgs;
            if (requestArgs != null)
            {
                _currentArgument = new AStoreMainBannerRequestArgs(requestArgs.SimpleStringValue);
            }

			// Theme "4" gets a narrower control; "2" and any other value share the same sizes.
			switch (StoreCommon.StoreThemeType)
			{
				case "4":
					ItemWidth = 399;
					ItemHeight = 203;
					ControlMaxWidth = 439;
					break;

				case "2":
					ItemWidth = 404;
					ItemHeight = 203;
					ControlMaxWidth = 1248;
					break;
				default:
					ItemWidth = 404;
					ItemHeight = 203;
					ControlMaxWidth = 1248;
					break;
			}
        }

        public ICommand BannerListItemClickCommand
        {
            get
            {
                if (_bannerListItemClickCommand == null)
                {
                    _bannerListItemClickCommand = new RelayCommand((param) =>
                        {
                            this.OnBannerListItemClick(param);
                        });
                }

                return _bannerListItemClickCommand;
            }
        }

        public bool IsSmallBannersVisible
        {
            get { return _isSmallBannersVisible; }
            set { _isSmallBannersVisible = value; OnPropertyChanged("IsSmallBannersVisible"); }
        }

        public int ItemWidth
        {
            get { return _itemWidth; }
            set { _itemWidth = value; OnPropertyChanged("ItemWidth"); }
        }

        public int ItemHeight
        {
            get { return _itemHeight; }
            set { _itemHeight = value; OnPropertyChanged("ItemHeight"); }
        }

        public int ControlMaxWidth
        {
            get { return _controlMaxWidth; }
            set { _controlMaxWidth = value; OnPropertyChanged("ControlMaxWidth"); }
        }

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Responses for other services, or for an earlier request id, are dropped here and
            // never reach the base handler.
            if (e.ServiceType == AStoreServiceRequest.mainBanner && e.RequestID == _requestID)
            {
                if (e.Model != null && e.Model is BannerList)
                {
                    ListItems = (e.Model as BannerList);
                    if (ListItems != null && ListItems.BannerCollection != null)
                    {
                        // Zero or one banner hides the small banners; two or more show them.
                        if (ListItems.BannerCollection.Count < 2)
                        {
                            IsSmallBannersVisible = false;
                        }
                        else
                        {
                            IsSmallBannersVisible = true;
                        }
                    }
                }

                // The base handler runs for every matching response, even when the model is null
                // or not a BannerList.
                base.OnModelLoaded(sender, e);
            }
        }
        
        public override void Activate()
        {
            // Reloads only when the view has been activated before and a load is still marked as
            // in progress.
            if (_isActivatedOnce && IsLoading)
            {
                this.LoadModel();
            }
            base.Activate();
        }

        public override void DeActivate()
        {
            base.DeActivate();
        }

        /// <summary>
        /// It will reload all information
        /// </summary>
        public override void LoadModel()
        {
            // Clears the old banners and marks loading before the base load starts.
            ListItems = null;
            IsLoading = true;
            base.LoadModel();
        }

        private void OnBannerListItemClick(object sender)
        {
            Banner selectedBanner = sender as Banner;
            if (selectedBanner != null && Manager != null)
            {
                // With LinkFlag "true" the banner leads to a store page; any other value uses
                // BannerLink instead.
                if (selectedBanner.LinkFlag == "true")
                {
                    if (selectedBanner.PageFlag == "PL")
                    {
                        if (String.IsNullOrEmpty(selectedBanner.BannerListId))
                        {
                            AStoreLogger.Error("[PromotionBannerViewMode] BannerListId is null!! Cannot move to event product list via banner!");
                        }
                        else
                        {
                            var argument = new AStoreBannerProductListRequestArgs(selectedBanner.BannerListId, selectedBanner.BannerTitle, selectedBanner.BannerImg, Manager.CurrentSelectedDeviceID);
                            this.Navigate(PageName.BannerProductList, argument);
                        }
                    }
                    else
                    {
                        // Takes the product id from the data URI: the text after the first '?' is
                        // split on '=' and the second piece is used. For "detail?productId=123"
                        // the pieces are "productId" and "123", giving "123".
                        string[] splitedDataUri = selectedBanner.BannerDataUri.Split('?');
                        if (splitedDataUri.Length > 1)
                        {
                            string[] splitedValue = splitedDataUri[1].Split('=');
                            if (splitedValue.Length > 1)
                            {
                                string productId = splitedValue[1];

                                if (String.IsNullOrEmpty(productId))
                                {
                                    AStoreLogger.Error("[PromotionBannerViewMode] productId is null!! Cannot move to product detail via banner!");
                                }
                                else
                                {
                                    var argument = new AStoreProductDetailRequestArgs(productId, StringResource.DproductInformationStr);
                                    this.Navigate(PageName.DirectProductDetail, argument);
                                }

                                // Returns after any product-id attempt, whether it was logged or
                                // navigated. The network error popup below therefore appears only
                                // when the URI has no '?' or no '='.
                                return;
                            }
						}

						Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError);
                    }
                }
                else
                {
                    // A null or empty BannerLink makes the click do nothing.
                    if (!String.IsNullOrEmpty(selectedBanner.BannerLink))
                    {
                        AStoreUtil.LaunchWebUrl(selectedBanner.BannerLink);
                    }
                }
            }
        }
    }
}
