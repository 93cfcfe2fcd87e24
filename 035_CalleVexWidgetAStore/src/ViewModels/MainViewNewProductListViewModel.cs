/*
 * Backs the new-products content area. It keeps the product list delivered by a model-loaded
 * notification and turns a click on a product into navigation to that product's detail page. Data
 * arrives through OnModelLoaded into ListItems, which raises a change notification for the view.
 * Clicks reach GoToDetailView through ItemClickCommand and OnItemClick.
 */
namespace CalleVex.Widget.AStore.ViewModels
{
    using CalleVex.UI.Common;
    using CalleVex.Widget.AStore.Controllers;
    using CalleVex.Widget.AStore.Controllers.Utils;
    using CalleVex.Widget.AStore.Models;
    using CalleVex.Widget.AStore.ViewModels;
    using System;
    using System.Windows.Input;

    /// <summary>
    /// 신규상품 콘텐츠 영역 ViewModel
    /// </summary>
    public class MainViewNewProductListViewModel : PageItemViewModelBase
    {
        /// <summary>
        /// productList
        /// </summary>
        private ProductList productListItems;

        /// <summary>
        /// itemClickCommand
        /// </summary>
        private ICommand itemClickCommand = null;

        /// <summary>
        /// ItemClickCommand
        /// </summary>
        public ICommand ItemClickCommand
        {
            get
            {
                // Created on first read and reused afterwards, so every binding gets the same
                // command instance.
                if (this.itemClickCommand == null)
                {
                    this.itemClickCommand
                      = new RelayCommand((param) => this.OnItemClick(param));
                }

                return this.itemClickCommand;
            }
        }

        /// <summary>
        /// Gets or sets the ListItems property.
        /// </summary>
        public ProductList ListItems
        {
            get
            {
                return this.productListItems;
            }

            set
            {
                if (this.productListItems == null)
                {
                    this.productListItems = new ProductList();
                }

                // Any value, including null, replaces the list and raises the ListItems change
                // notification.
                this.productListItems = value;
                OnPropertyChanged("ListItems");
            }
        }   

        /// <summary>
        /// MainViewNewProductListViewModel
        /// </summary>
        public MainViewNewProductListViewModel(PageRegionViewModelBase parentRegionViewModel, AStoreManagedArgs args)
        {
            // Only the request arguments are kept; the parent region view model passed in is not
            // stored.
            this._currentArgument = args;
        }

        /// <summary>
        /// 소멸자
        /// </summary>
        ~MainViewNewProductListViewModel()
        {
            
        }
        /// <summary>
        /// OnModelLoaded
        /// </summary>
        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Takes the notification only when all three checks match: the main-new-product
            // service, a ProductList payload, and this view model's own request id. Replies to
            // other services or other requests are ignored.
            if (e.ServiceType == AStoreServiceRequest.mainNewProduct && e.Model is ProductList && e.RequestID == this._requestID)
            {
                base.OnModelLoaded(sender, e);
                this.ListItems = e.Model as ProductList;
            }
        }

        /// <summary>
        /// OnItemClick
        /// </summary>
        private void OnItemClick(Object param)
        {
            this.GoToDetailView(param);
        }

        /// <summary>
        /// GoToDetailView
        /// </summary>
        protected override void GoToDetailView(Object param)
        {
            // Anything other than a Product, including null, is ignored. Otherwise the product's
            // id, name, category id and category name become the detail request that is sent with
            // the DirectProductDetail page.
            if (param != null && param is Product)
            {
                Product product = param as Product;
                AStoreProductDetailRequestArgs args = new AStoreProductDetailRequestArgs(product.ProductID, product.ProductName, product.CategoryID, product.CategoryName);
                base.Navigate(PageName.DirectProductDetail, args);
            }
        }
    }
}
