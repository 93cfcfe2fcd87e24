using System.Windows.Input;
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;

namespace Kies.Plugin.AStore.ViewModels
{
    /// <summary>
    /// class MainViewFeaturedProductListViewModel
    /// </summary>
    public partial class MainViewFeaturedProductListViewModel : PageItemViewModelBase
    {
        #region fields

        /// <summary>
        /// Feature list info
        /// </summary>
        private ProductList _productListItems;

        #endregion

        #region Commands
        ///<summary> 
        ///item select command for going to the product detail page
        ///</summary> 
        private ICommand _itemClickCommand;
        public ICommand ItemClickCommand
        {
            get
            {
                // The command is created on first read and then reused for every later binding.
                return _itemClickCommand
                    ?? (_itemClickCommand = new RelayCommand(
                    param => OnItemClick(param)));
            }
        }

        #endregion
        #region Properties
        /// <summary> 
        /// Items collection of the Featured Products.
        /// </summary> 
        public ProductList ListItems
        {
            get
            {
                return _productListItems;
            }
            set
            {
                _productListItems = value;
                OnPropertyChanged("ListItems");
            }
        }
        #endregion

        /// <summary>
        /// Clears the current list and then calls LoadModel() of the base class.
        /// </summary>
        public override void LoadModel()
        {
            // The list is cleared first so old items are not shown while the new request is
            // pending.
            ListItems = null;
            base.LoadModel();
        }

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Replies for other services, or for a request ID that no longer matches _requestID,
            // are dropped so a late reply cannot overwrite the list. base.OnModelLoaded is skipped
            // for them too.
            if (!(e.ServiceType == AStoreServiceRequest.mainFeatured && e.RequestID == _requestID))
            {
                return;
            }

            // A null or non-ProductList model leaves ListItems null, since LoadModel cleared it,
            // but base handling still runs.
            if (e.Model != null && e.Model is ProductList)
            {
                ListItems = e.Model as ProductList;
            }

            base.OnModelLoaded(sender, e);
        }

        protected override void GoToDetailView(object param)
        {
            if (!(param != null && param is Product))
            {
                return;
            }

            Product selectedItem = param as Product;
            AStoreProductDetailRequestArgs args = new AStoreProductDetailRequestArgs(selectedItem.ProductID, selectedItem.ProductName , selectedItem.CategoryID, selectedItem.CategoryName, selectedItem.RestrictedAge);

            //Adult Product. Need Real Name Service
            if (Manager.CurrentGALSAREN == "450" && AStoreUtil.CheckAdultCertification(selectedItem.RestrictedAge))
            {
                // The age gate applies only when CurrentGALSAREN is "450" and the product needs adult
                // certification. A signed-out user gets sign-in, with this detail request queued
                // as the next job.
                if (Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
                {
                    OpenLayerPopup(LayerPopupName.SignIn, new AStoreSignInNextJobArgs(AStoreSignInNextJobType.ProductDetail, args));
                }
                else
                {
                    if (Manager.UserNameAuthYn)
                    {
                        // With a verified name, the page opens only when the age limit is at most
                        // UserRealAge. Otherwise the click does nothing.
                        if (AStoreUtil.ParseAgeLimit(selectedItem.RestrictedAge) <= Manager.UserRealAge)
                        {
                            Navigate(PageName.DirectProductDetail, args);
                        }
                    }
                    else
                    {
                        // Without verification, the name-check popup gets CallbackGotoDetail and
                        // the same args so it can continue to the detail page.
                        Popup(PopupName.NameCheck, new AStoreNameAuthForGoDetailArgs(CallbackGotoDetail, args));
                    }
                }
            }
            else
            {
                Navigate(PageName.DirectProductDetail, args);
            }
        }

        public override void Activate()
        {
            // The reload runs only when _isActivatedOnce is set and IsLoading is still true.
            if (_isActivatedOnce && IsLoading)
            {
                LoadModel();
            }

            base.Activate();
        }

        /// <summary>
        /// Dispose items used on this page.
        /// </summary>
        protected override void OnDispose()
        {
            ListItems = null;
        }

        /// <summary>
        /// Initializes a new instance of the MainViewFeaturedProductListViewModel class.
        /// </summary>
        public MainViewFeaturedProductListViewModel(ManagedViewModelBase parentRegionViewModel, AStoreManagedArgs args)
        {
            // A null args keeps whatever _currentArgument already holds.
            if (args != null)
            {
                _currentArgument = args;
            }
        }

        #region Commands' functions

        /// <summary>
        /// Called when listitems selected
        /// </summary>
        /// <param name="param">the selected product</param>
        private void OnItemClick(object param)
        {
            GoToDetailView(param);           
        }

        #endregion
    }
}
