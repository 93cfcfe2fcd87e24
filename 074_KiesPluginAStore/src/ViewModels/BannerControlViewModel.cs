/*
 * Shows the main-store banner list and acts on banner clicks. LoadModel clears ListItems and
 * queues a LoadModel job with the shared device argument, and OnModelLoaded later binds the
 * BannerList from the matching mainBanner response. While active, the view model listens to the
 * manager: a phone change rewrites the argument's device ID and reloads, and any page navigation
 * sets RandomItem. A click either navigates inside the store, to a banner product list or a direct
 * product detail, or opens the banner's external link in the system's default handler.
 */
using System;
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Interfaces;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Properties;
using System.Windows.Input;
using System.Diagnostics;
using Kies.Plugin.StoreLib.Utils;

namespace Kies.Plugin.AStore.ViewModels
{
    public class BannerControlViewModel : ManagedViewModelBase, IAStoreModelLoadable
    {
        #region Private Members

        /// <summary>
        /// Set to true on every page navigation while active; no code here sets it back to false.
        /// </summary>
        private bool _randomItem;
        private BannerList banners;
        /// <summary>
        /// Request argument shared by every load; its DeviceId is rewritten on phone changes before
        /// reloading.
        /// </summary>
        protected AStoreDeviceInfoRequstArgs _currentArgument;

        private RelayCommand _bannerListItemClickCommand;
        #endregion
        #region Properties

        public BannerList ListItems
        {
            get
            {
                return this.banners;
            }
            set
            {
                if(null == this.banners)
                    this.banners = new BannerList();
                
                this.banners = value;
                OnPropertyChanged("ListItems");
            }
        }

        public ICommand BannerListItemClickCommand
        {
            get
            {
                if (_bannerListItemClickCommand == null)
                {
                    _bannerListItemClickCommand = new RelayCommand(param => this.OnBannerListItemClick(param));
                }
                return _bannerListItemClickCommand;
            }
        }

        public bool RandomItem
        {
            get
            {
                return _randomItem;
            }
            set
            {
                _randomItem = value;
                OnPropertyChanged("RandomItem");
            }
        }
        #endregion


        #region Methods
        /// <summary>
        /// The command parameter is expected to be the clicked Banner; anything else is ignored.
        /// </summary>
        void OnBannerListItemClick(object sender)
        {
            Banner selectedBanner = sender as Banner;

            if (selectedBanner != null)
            {
                // Only the exact, case-sensitive string "true" counts as an in-store link; any
                // other LinkFlag, including null, takes the external-link branch.
                if ("true".Equals(selectedBanner.LinkFlag))
                {
                    AStoreProductDetailRequestArgs productDetailArgs;

                    if(selectedBanner.PageFlag == "PL")
                    {
                        // A PL banner without a list ID does nothing rather than navigating to an
                        // empty list.
                        if (string.IsNullOrEmpty(selectedBanner.BannerListId))
                            return;

                        AStoreBannerProductListRequestArgs args = new AStoreBannerProductListRequestArgs(selectedBanner.BannerListId, selectedBanner.BannerTitle, ManagedViewModelBase.Manager.CurrentSelectedDeviceID);
                        this.Navigate(PageName.BannerProductList, args);
                    }
                    else
                    {
                        // The product ID is the text after the first '=' in the query:
                        // "detail?productId=123" splits to "productId=123" and then to
                        // "productId","123", giving "123". With no '?', no '=' or an empty value,
                        // the network-error popup is shown instead.
                        string[] tokenURI = selectedBanner.BannerDataUri.Split('?');
                        string[] paramString = tokenURI.Length > 1 ? tokenURI[1].Split('=') : new string[0];
                        if (paramString.Length < 2 || 0 >= paramString[1].Length)
                        {
                            ManagedViewModelBase.Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError);
                            return;
                        }

                        // Only the ID is known here, so the title comes from a fixed resource
                        // string and the category ID and name are left empty.
                        productDetailArgs = new AStoreProductDetailRequestArgs(paramString[1], Kies.Plugin.AStore.Models.CommonResource.StringResource.DproductInformationStr, string.Empty, string.Empty);
                        this.Navigate(PageName.DirectProductDetail, productDetailArgs);                              
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(selectedBanner.BannerLink))
                    {                        
                        // Invalid URLs and failures to launch the external handler are only
                        // logged; the user sees no message.
                        if(AStoreUtil.IsValidUrl(selectedBanner.BannerLink))
                        {
                            try
                            {
                                Process.Start(selectedBanner.BannerLink);
                            }
                            catch(Exception exception)
                            {
                                AStoreLogger.Error("[BannerControlViewModel] An exception has occurred while start process!", exception);
                            }   
                        }                          
                        else
                        {                         
                            AStoreLogger.Error(String.Format("[BannerControlViewModel] Invalid URL : {0}", selectedBanner.BannerLink));
                        }
                    }
                }
            }
        }
        #endregion

        #region Constructors
        public BannerControlViewModel()
        {
            _currentArgument = new AStoreDeviceInfoRequstArgs();
        }

        /// <summary>
        /// The banners the main banner request args ask for.
        /// </summary>
        public BannerControlViewModel(AStoreMainBannerRequestArgs args)
        {
            // The main banner args are stored as the device-info argument, so they are what
            // LoadModel sends.
            _currentArgument = args;
        }

        ~BannerControlViewModel()
        {

        }

        /// <summary>
        /// Responses for other services or with another request ID are ignored, and the base
        /// handler runs only for a matching one; a matching response whose model is not a
        /// BannerList leaves the list unchanged.
        /// </summary>
        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            if (e.ServiceType == AStoreServiceRequest.mainBanner && e.RequestID == this._requestID)
            {

                if ((e.Model != null) && (e.Model is BannerList))
                {
                    this.ListItems = e.Model as BannerList;
                }
                base.OnModelLoaded(sender, e);
            }
        }
        #endregion

        public override void Activate()
        {
            base.Activate();

            ManagedViewModelBase.Manager.PageNavigated += new EventHandler<NavigatingPageArgs>(Manager_PageNavigated);
            ManagedViewModelBase.Manager.SelectedPhoneChanged += new EventHandler<SelectedPhoneChangedArgs>(Manager_SelectedPhoneChanged);
        }

        public override void DeActivate()
        {
            base.DeActivate();

            // Removing newly created delegates works because delegate equality compares target and
            // method, so these match the handlers added in Activate.
            ManagedViewModelBase.Manager.PageNavigated -= new EventHandler<NavigatingPageArgs>(Manager_PageNavigated);
            ManagedViewModelBase.Manager.SelectedPhoneChanged -= new EventHandler<SelectedPhoneChangedArgs>(Manager_SelectedPhoneChanged);
        }

        void Manager_SelectedPhoneChanged(object sender, SelectedPhoneChangedArgs e)
        {
            // The new device ID is copied into the shared argument first so the reload targets the
            // newly selected phone.
            _currentArgument.DeviceId = ManagedViewModelBase.Manager.CurrentSelectedDeviceID;

            this.LoadModel();
        }

        void Manager_PageNavigated(object sender, NavigatingPageArgs e)
        {
            this.RandomItem = true;
        }

        public void LoadModel()
        {
            // The bound list is cleared before the job is queued, so the view shows nothing until
            // OnModelLoaded assigns the new BannerList.
            this.ListItems = null;
            
            DoJob(AStoreManagerJob.LoadModel, _currentArgument);
        }
    }
}
