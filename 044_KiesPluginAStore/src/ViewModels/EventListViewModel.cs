/*
 * Event page that shows a banner image and a product list, and lets the user bulk-download the
 * checked products. Loading goes through the base page, and OnModelLoaded accepts only banner-list
 * responses that carry this page's request id. A bulk download first passes a chain of checks that
 * open a popup on failure. It then sends a cloned, bulk-flagged purchase for each checked product
 * that is not already active in the download manager. A click flag plus a 5-second timer make
 * later clicks do nothing until the timer ticks.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Properties;
using Kies.MVVM;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public class EventListViewModel : PageViewModelBase
    {
        private string _bannerImg = string.Empty;
        /// <summary>
        /// Ticks every 5 seconds once started and clears the click flag on each tick.
        /// </summary>
        private DispatcherTimer _timer = new DispatcherTimer();
        /// <summary>
        /// Set by an accepted bulk-download click; further clicks do nothing until the timer clears
        /// it.
        /// </summary>
        private bool _isDownloadClicked;
        private ProductList _products = null;
        private ICommand _selectedDownloadCommand = null;
        private ICommand _downloadGuideCommand = null;
        private ICommand _itemCheckedCommand = null;

        public EventListViewModel(AStoreBannerProductListRequestArgs args, string pageTitle)
            : base(pageTitle)
        {
            _currentArgument = args;
            this.BannerImg = args.BannerImg;
            InitTimer();
        }

        public ICommand SelectedDownloadCommand
        {
            get
            {
                if (_selectedDownloadCommand == null)
                {
                    _selectedDownloadCommand = new RelayCommand((param) =>
                    {
                        OnSelectedDownload(param);
                    });
                }
                return this._selectedDownloadCommand;
            }
        }

        public ICommand DownloadGuideCommand
        {
            get
            {
                if (_downloadGuideCommand == null)
                {
                    _downloadGuideCommand = new RelayCommand((param) =>
                    {
                        OnDownloadGuide(param);                        
                    });
                }
                return this._downloadGuideCommand;
            }
        }

        public ICommand ItemCheckedCommand
        {
            get
            {
                if (_itemCheckedCommand == null)
                {
                    _itemCheckedCommand = new RelayCommand((param) =>
                    {
                        OnItemChecked(param);
                    });
                }
                return this._itemCheckedCommand;
            }
        }

        public ProductList ProductList
        {
            get { return _products; }
            set
            {
                _products = value;
                OnPropertyChanged("ProductList");
            }
        }

        public string BannerImg
        {
            get
            {
                return _bannerImg;
            }
            set
            {
                this._bannerImg = value;
                OnPropertyChanged("BannerImg");
            }
        }

        protected override void OnModelLoaded(Object sender, ModelLoadedEventArgs e)
        {
            // Responses for other services, or with an earlier request id, are dropped entirely,
            // including the base handling.
            if (e.ServiceType == AStoreServiceRequest.bannerList && e.RequestID == _requestID)
            {
                // A model of another type leaves ProductList as it was, which is null after
                // LoadModel, but the base is still notified.
                if (e.Model != null && e.Model is ProductList)
                {
                    ProductList contents = e.Model as ProductList;
                    ProductList = contents;
                }
                base.OnModelLoaded(sender, e);
            }
        }

        public override void LoadModel()
        {
            // Cleared before the request, so no products are shown until the matching response
            // sets a new list.
            ProductList = null;
            base.LoadModel();
        }
        
        protected override void OnDispose()
        {
            ProductList = null;
        }

        private void InitTimer()
        {
            this._timer.Tick += new EventHandler(_timer_Tick);
            // Enabling and then stopping leaves the timer idle, so the first tick comes one
            // interval after the first Start.
            this._timer.Interval = new TimeSpan(0, 0, 5);
            this._timer.IsEnabled = true;
            this._timer.Stop();
        }

        void _timer_Tick(object sender, EventArgs e)
        {
            // The timer is not stopped here, so after the first Start it keeps ticking and
            // clearing the flag every 5 seconds.
            _isDownloadClicked = false;
        }

        private void OnSelectedDownload(Object param)
        {
            if (Manager == null)
            {
                return;
            }

            // Checks run before the flag is set, so a failed check still lets the next click try
            // again.
            if (!CheckBulkDownloadConditions(param))
            {
                return;
            }

            if (_isDownloadClicked == false)
            {
                _isDownloadClicked = true;
                // Every element of the checked items must be a Product, because the foreach cast
                // throws otherwise.
                IEnumerable<Object> checkedItems = param as IEnumerable<Object>;

                if (checkedItems != null)
                {
                    foreach (Product selectedItem in checkedItems)
                    {
                        if (!CheckIsActiveItem(selectedItem))
                        {
                            // The clone carries the bulk flag, so the product shown in the list is
                            // not changed.
                            Product product = selectedItem.Clone() as Product;
                            product.IsBulkDownload = true;
                            OnPurchaseClicked(product);
                        }
                    }
                }
                
                // The timer starts even when nothing was sent, so every accepted click blocks
                // further clicks until the next tick.
                this._timer.Start();
            }
            
        }

        private void OnDownloadGuide(Object param)
        {
            OpenLayerPopup(LayerPopupName.AboutBulkDownload);
        }

        private void OnItemChecked(Object param)
        {
            // Warns as an item is checked but does not stop the check. When signed out it returns
            // early, so the phone check runs only for a signed-in user.
            if (Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
            {
                AStoreLogger.Information("Cannot process bulk download because of sign out!");
                OpenLayerPopup(LayerPopupName.SignIn);
                return;
            }
            if (Manager.CurrentSelectPhoneStatus == SelectedPhoneStatus.NoSelectedPhone)
            {
                AStoreLogger.Information("Cannot process bulk download because of All device selection!");
                Manager.OpenLayerPopup(LayerPopupName.AvailablePlatform, new AStoreAvailablePlatformArgs(Manager._supportedDeviceListXML));
            }

        }

        private bool CheckBulkDownloadConditions(Object param)
        {
            // The checks run in order: sign-in, name check, phone selection, then Windows Mobile
            // platform. The first failure shows its popup and returns false.
            if (Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
            {
                AStoreLogger.Information("Cannot process bulk download because of sign out!");
                OpenLayerPopup(LayerPopupName.SignIn);
                return false;
            }

            if (Manager.CurrentGALSAREN == "450" && Manager.UserNameAuthYn == false)
            {
                AStoreLogger.Information("Cannot process bulk download because of name verification!");
                // The popup gets this method and the same items, so the download can run again
                // after the check.
                Popup(PopupName.NameCheck, new AStoreNameAuthForBulkDownloadArgs(this.OnSelectedDownload, param));
                return false;
            }

            if (Manager.CurrentSelectPhoneStatus == SelectedPhoneStatus.NoSelectedPhone)
            {
                AStoreLogger.Information("Cannot process bulk download because of All device selection!");
                Manager.OpenLayerPopup(LayerPopupName.AvailablePlatform, new AStoreAvailablePlatformArgs(Manager._supportedDeviceListXML));
                return false;
            }

            if (AStoreDeviceEngineUtil.GetConnectedDevicePlatform() == AStorePlatformType.Windows_Mobile)
            {
                AStoreLogger.Information("Cannot process bulk download because of Windows Mobile device selection!");
                OpenMessageLayerPopup(AStoreMessageBoxNormal.InfoMessage, new AStoreSimpleArgs(CommonResource.StringResource.AQuavilorApps274));
                return false;
            }
            
            return true;
        }

        private bool CheckIsActiveItem(Product product)
        {
            bool result = false;
            // Scans the download status list and returns true at the first entry with the same
            // product id whose status counts as active.
            foreach (var item in DownloadManager.GetAllItemList(DownloadManagerType.DownloadStatus))
            {
                if (product.ProductID == item.ProductId && AStoreUtil.IsActiveItem(item.Status) == true)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }
    }
}
