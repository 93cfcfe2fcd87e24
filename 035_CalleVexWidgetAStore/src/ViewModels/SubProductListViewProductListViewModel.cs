/*
 * Loads and shows a top-5 product list for a subcategory. The constructor turns the incoming
 * subcategory arguments into top-5 request arguments that carry only the category ID.
 * OnModelLoaded takes the matching subCategoryProductTop5List reply into ListItems, and
 * ItemClickCommand sends a clicked Product to its detail page.
 */
using System.Windows.Input;
using CalleVex.UI.Common;

using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Models;
using CalleVex.Widget.AStore.ViewModels;


namespace CalleVex.Widget.AStore.ViewModels
{
    public class SubProductListViewProductListViewModel : PageItemViewModelBase
    {
        #region Constructor
        public SubProductListViewProductListViewModel(PageRegionViewModelBase parentRegionViewModel,
            AStoreSubCategoryProductListRequestArgs args)
        {
            // Only args.CategoryId is copied into the request arguments kept for the base class.
            _currentArgument = new AStoreCategoryProductTop5ListRequstArgs(args.CategoryId);

        }
        #endregion

        #region Fileds
        ProductList productListItems = null;
        ICommand itemClickCommand;
        #endregion

        #region Properties
        public ProductList ListItems
        {
            get
            {
                return productListItems;
            }
            set
            {
                if (productListItems == null)
                {
                    productListItems = new ProductList();
                }

                productListItems = value;
                OnPropertyChanged("ListItems");

            }
        }

        public ICommand ItemClickCommand
        {
            get
            {
                if (itemClickCommand == null)
                {
                    itemClickCommand = new RelayCommand(param => OnItemClick(param));
                }

                return itemClickCommand;
            }
        }
        
        #endregion

        #region Methods
        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Replies for other services, other model types or a stale request ID are ignored, so
            // a late reply cannot overwrite a newer list.
            if (e.ServiceType == AStoreServiceRequest.subCategoryProductTop5List
                && e.Model is ProductList
                && e.RequestID == this._requestID)
            {
                ProductList product = e.Model as ProductList;
                this.ListItems = product;
                base.OnModelLoaded(sender, e);
            }
        }

        private void OnItemClick(object param)
        {
            this.GoToDetailView(param);
        }

        protected override void GoToDetailView(object param)
        {
            // Anything that is not a Product, null included, is ignored; otherwise the ID, name,
            // category ID and category name go to the ProductDetail page.
            if (param != null && param is Product)
            {
                Product product = param as Product;
                AStoreProductDetailRequestArgs controllerArgs = new AStoreProductDetailRequestArgs
                    (product.ProductID, product.ProductName,
                    product.CategoryID, product.CategoryName);
                this.Navigate(PageName.ProductDetail, controllerArgs);
            }
        }
        #endregion
    }
}
