using System.Windows.Input;
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;

namespace Kies.Plugin.AStore.ViewModels
{
    /// <summary>
    /// class MainViewNewProductListViewModel
    /// </summary>
    public partial class MainViewNewProductListViewModel : PageItemViewModelBase
    {
        #region fields

        /// <summary>
        /// New product list info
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
                // The command is built once on first read and shared after that.
                return _itemClickCommand
                    ?? (_itemClickCommand = new RelayCommand(
                    param => OnItemClick(param)));
            }
        }

        #endregion
        #region Properties
        /// <summary> 
        /// Items collection of the New Products.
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
            // Clearing first keeps the previous new-product items off screen until the reply
            // arrives.
            ListItems = null;
            base.LoadModel();
        }

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Only mainNewProduct replies carrying the current _requestID are applied. Any other
            // reply returns before base handling.
            if (!(e.ServiceType == AStoreServiceRequest.mainNewProduct && e.RequestID == _requestID))
            {
                return;
            }

            // A null or non-ProductList model leaves ListItems null, but base handling still runs.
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
            AStoreProductDetailRequestArgs args = new AStoreProductDetailRequestArgs(selectedItem.ProductID, selectedItem.ProductName, selectedItem.CategoryID, selectedItem.CategoryName, selectedItem.RestrictedAge);

            //Adult Product. Need Real Name Service
            if (Manager.CurrentGALSAREN == "450" && AStoreUtil.CheckAdultCertification(selectedItem.RestrictedAge))
            {
                // The age gate needs CurrentGALSAREN "450" and a restricted age that requires adult
                // certification. A signed-out user is sent to sign-in, with the detail request as
                // the next job.
                if (Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
                {
                    OpenLayerPopup(LayerPopupName.SignIn, new AStoreSignInNextJobArgs(AStoreSignInNextJobType.ProductDetail, args));
                }
                else
                {
                    if (Manager.UserNameAuthYn)
                    {
                        // A verified user whose real age is below the parsed limit is not
                        // navigated, and the click has no effect.
                        if (AStoreUtil.ParseAgeLimit(selectedItem.RestrictedAge) <= Manager.UserRealAge)
                        {
                            Navigate(PageName.DirectProductDetail, args);
                        }
                    }
                    else
                    {
                        // An unverified user gets the name-check popup, which receives
                        // CallbackGotoDetail and the same args.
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
            if (_isActivatedOnce && IsLoading)
            {
                // The list reloads only if _isActivatedOnce is set and a load is still marked in
                // progress.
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

        public MainViewNewProductListViewModel(ManagedViewModelBase parentRegionViewModel, AStoreManagedArgs args)
        {
            // args is stored as given, even when null.
            _currentArgument = args;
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
