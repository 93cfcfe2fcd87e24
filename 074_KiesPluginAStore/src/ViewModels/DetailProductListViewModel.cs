/*
 * Shows a product list taken from product-detail request args. Clicking an item opens that
 * product's detail page and carries the same list along, so the next page can show it again. Any
 * other args type leaves ListItems null.
 */
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Models;
using Kies.MVVM;
using System.Windows.Input;
using Kies.Plugin.AStore.Controllers.Utils;

namespace Kies.Plugin.AStore.ViewModels
{
	using static Kies.Plugin.AStore.Models.CommonResource;
	public class DetailProductListViewModel : PageItemViewModelBase
	{
        #region Properties
        private ProductList _productListItems;

        /// <summary>
        /// Created lazily; the clicked item arrives as the command parameter and is passed through
        /// OnItemClick to GoToDetailView.
        /// </summary>
        public ICommand ItemClickCommand
        {
            get 
            {
                if (_itemClickCommand == null)
                {
                    _itemClickCommand = new RelayCommand((param) => OnItemClick(param));
                }
                return _itemClickCommand; 
            }
        }

        public ProductList ListItems
        {
            get { return _productListItems; }
            set {
                _productListItems = value;
                OnPropertyChanged("ListItems");
            }
        }
        private ICommand _itemClickCommand;
        #endregion

        #region Construct/Destruct
        /// <summary>
        /// Only AStoreProductDetailRequestArgs carry a product list. The field is set directly, so
        /// no change notification is raised during construction.
        /// </summary>
        public DetailProductListViewModel(AStoreManagedArgs args)
        {
            if ( args is AStoreProductDetailRequestArgs )
            {
                _productListItems = (args as AStoreProductDetailRequestArgs).Products;
            }
        }
        #endregion

        #region Methods
        private void OnItemClick(object param)
        {
            GoToDetailView(param);
        }

        protected override void GoToDetailView(object param)
        {
            // Parameters that are not a Product are ignored, so nothing happens on a null or
            // foreign click.
            Product product = param as Product;
            if (product != null)
            {
                // Passing _productListItems keeps the list with the next detail page, which can
                // build its own DetailProductListViewModel from these args.
                AStoreProductDetailRequestArgs args = new AStoreProductDetailRequestArgs(product.ProductID, product.ProductName, product.CategoryID, product.CategoryName, _productListItems);
                Navigate(PageName.AgainProductDetail, args);
            }
        }
        #endregion
    }
}
