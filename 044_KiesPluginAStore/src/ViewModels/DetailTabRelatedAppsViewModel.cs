/*
 * Shows the related products for a product detail page, leaving out the product being viewed. The
 * constructor stores the request arguments. LoadModel clears the list, marks the tab as loading
 * and hands the request to the base class. OnModelLoaded later filters the returned ProductList
 * and publishes it through ListItems. A click on an item goes through GoToDetailView, which either
 * navigates to the detail page or, for age-restricted products under one GALSAREN, first asks for
 * sign-in or name authentication.
 */
using System;
using System.Windows.Input;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.MVVM;

namespace Kies.Plugin.AStore.ViewModels
{
    public class DetailTabRelatedAppsViewModel : PageItemViewModelBase
    {
        private ProductList _productListItems;
        private ICommand _itemClickCommand;

        public ICommand ItemClickCommand 
        {
            get
            {
                if (_itemClickCommand == null)
                {
                    // The command is built on the first read and then reused, so every binding
                    // that reads ItemClickCommand shares one instance.
                    _itemClickCommand = new RelayCommand((param) => { this.OnItemClick(param); });
                }
                return _itemClickCommand;
            }
        }

        public ProductList ListItems
        {
            get
            {
                return _productListItems;
            }
            set
            {
                _productListItems = value;
                // Raises change notification so the bound list shows the filtered list, or nothing
                // while a load is running.
                this.OnPropertyChanged("ListItems");
            }
        }

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Responses for other services or for an older request ID are ignored, so a late reply
            // from a previous load cannot overwrite the current list. The base handling also runs
            // only for matching responses.
            if (e.ServiceType == AStoreServiceRequest.relatedApps && e.RequestID == _requestID)
            {
                if (e.Model != null && e.Model is ProductList)
                {
                    ProductList products = e.Model as ProductList;

                    System.Collections.Generic.IEnumerable<Product> Relatedproducts = products.Products;
                    // The filtered items go into a new list instead of being removed from
                    // products.Products while it is being enumerated.
                    System.Collections.Generic.List<Product> Retproducts = new System.Collections.Generic.List<Product>();

                    foreach (var item in Relatedproducts)
                    {
                        if (item.ProductID != _productId) // Exclude the current Product
                            Retproducts.Add(item);
                    }

                    // The model is changed in place, so Products and TotalCount both describe the
                    // filtered list. For example, 5 returned products that include the current one
                    // leave 4 products and a TotalCount of "4".
                    products.Products = Retproducts;
                    products.TotalCount = Retproducts.Count.ToString();

                    ListItems = products;
                }

                // Runs even when the model is null or of another type, so the base class finishes
                // every matching response.
                base.OnModelLoaded(sender, e);
            }
        }

        public override void LoadModel()
        {
            IsLoading = true;
            // Clears the old list before the request so the view does not show the previous
            // products while loading.
            ListItems = null;
			
            base.LoadModel();
        }

        public override void Activate()
        {
            // On a later activation, a load that is still marked as loading is started again
            // before the base activation runs.
            if (_isActivatedOnce)
            {
                if (IsLoading)
                {
                    this.LoadModel();
                }
            }

            base.Activate();
        }

        public override void DeActivate()
        {
            base.DeActivate();
        }
        protected override void OnDispose()
        {
            ListItems = null;
        }
        private string _productId = String.Empty;
        /// <summary>
        /// With this constructor _productId stays empty, so the filter removes only products whose
        /// ID is empty. Arguments of any other type leave _currentArgument unset.
        /// </summary>
        public DetailTabRelatedAppsViewModel(AStoreManagedArgs args)
        {
            AStoreDetailRelatedAppsRequestArgs _args = args as AStoreDetailRelatedAppsRequestArgs;
            if (_args != null)
            {
                ListItems = null;
                _currentArgument = _args;
            }

        }

        public DetailTabRelatedAppsViewModel(AStoreManagedArgs args, string productId)
        {
            AStoreDetailRelatedAppsRequestArgs _args = args as AStoreDetailRelatedAppsRequestArgs;
            if (_args != null)
            {
                ListItems = null;
                _currentArgument = _args;
                
            }
            _productId = productId; // Exclude the current Product
        }

        /// <summary>
        /// A null parameter is ignored, so a click with no bound item does nothing.
        /// </summary>
        private void OnItemClick(Object param)
        {
            if (param != null)
                GoToDetailView(param);
        }
        protected override void GoToDetailView(object param)
        {
            // A parameter that is not a Product falls through without navigating.
            Product _product = param as Product;
            if(_product != null)
            {
                AStoreProductDetailRequestArgs _detailArgs = new AStoreProductDetailRequestArgs(_product.ProductID, _product.ProductName, _product.CategoryID, _product.CategoryName, _product.RestrictedAge);
                // Under GALSAREN 450, a product that passes the adult check needs a signed-in,
                // name-authenticated user who is old enough. Every other product opens directly.
                if (Manager.CurrentGALSAREN == "450" && AStoreUtil.CheckAdultCertification(_product.RestrictedAge))
                {
                    if (Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
                    {
                        //1. Adult
                        //1-1. Not Logined
                        //1-1-1. OpenLayerPopup(Sign In)
                        //1-1-2. Go To Detail after Sign In Complete
                        OpenLayerPopup(LayerPopupName.SignIn, new AStoreSignInNextJobArgs(AStoreSignInNextJobType.ProductDetail, _detailArgs));

                    }
                    else
                    {
                        if (Manager.UserNameAuthYn)
                        {
                            //1-2-1. Authed
                            if (AStoreUtil.ParseAgeLimit(_product.RestrictedAge) <= Manager.UserRealAge)
                            {
                                // An authenticated user who is younger than the parsed age limit
                                // gets neither navigation nor a popup.
                                Navigate(PageName.AgainProductDetail, _detailArgs);
                            }
                        }
                        //1-2-2. Not Authed
                        //1-2-2-1. GoTo NameAuth PAge
                        //1-2-2-2. Go To Detail after Setting BirthDay
                        else
                        {
                            // Passes CallbackGotoDetail with the detail arguments so the
                            // name-check popup can hand control back for this product.
                            Popup(PopupName.NameCheck, new AStoreNameAuthForGoDetailArgs(this.CallbackGotoDetail, _detailArgs));
                        }
                    }
                }
                else
                {
                    Navigate(PageName.AgainProductDetail, _detailArgs);
                }
            }
        }
    }
}
