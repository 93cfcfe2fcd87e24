/*
 * Shows the list of products that accompanies a product detail page. The constructor takes the
 * product list and the chosen product ID from the request args, and it looks up that product's
 * position to set SelectedIndex. A click on an item passes through OnItemClick to GoToDetailView.
 * GoToDetailView builds new detail args that carry the same list and navigates to the
 * AgainProductDetail page, so the next page can show the same list again.
 */
using System.Windows.Input;

using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Properties;
using Kies.UI.Dialogs;
using System.Windows;
using System.Windows.Controls;
using Kies.Plugin.AStore.Views.Controls.Youtube;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public class DetailProductListViewModel : PageItemViewModelBase
    {
        /// <summary>
        /// -1 means no selection. It stays -1 when the args are not AStoreProductDetailRequestArgs
        /// or when no product matches the requested ID.
        /// </summary>
        private int _selectedIndex = -1;
        private ProductList _productListItems = null;

        private ICommand _itemClickCommand;

        /// <summary>
        /// The RelayCommand is created on first read and reused afterwards. The clicked item is
        /// passed to it as the command parameter.
        /// </summary>
        public ICommand ItemClickCommand
        {
            get
            {
                if (this._itemClickCommand == null)
                    this._itemClickCommand = new RelayCommand(param => OnItemClick(param));
                return (ICommand)this._itemClickCommand;
            }
        }

        public ProductList ListItems
        {
            get { return _productListItems; }
            set
            {
                _productListItems = value;
                OnPropertyChanged("ListItems");
            }
        }

        public int SelectedIndex
        {
            get { return this._selectedIndex; }
            set
            {
                this._selectedIndex = value;
                OnPropertyChanged("SelectedIndex");
            }
        }

        /// <summary>
        /// If the args are not product detail request args, ListItems stays null and SelectedIndex
        /// stays -1.
        /// </summary>
        public DetailProductListViewModel(AStoreManagedArgs args)
        {
            AStoreProductDetailRequestArgs reqArgs = args as AStoreProductDetailRequestArgs;

            if(reqArgs != null)
            {
                this.ListItems = reqArgs.Products;

                //
                // Get index of selected product.
                //
                foreach (Product itemProduct in ListItems.Products)
                {
                    // The loop does not stop at the first match. If several products share the ID,
                    // the last match sets SelectedIndex.
                    if (itemProduct.ProductID == reqArgs.ProductId)
                    {
                        // The index is the product's position in a collection built from
                        // ListItems.Products, which is the position the bound list shows.
                        this.SelectedIndex = ListItems.Products.ToObservableCollection<Product>().IndexOf(itemProduct);
                    }
                }
            }
        }

        /// <summary>
        /// Parameters that are not a Product are ignored. The current _productListItems is handed
        /// on, so the next detail page receives the same product list.
        /// </summary>
        protected override void GoToDetailView(object param)
        {
            Product product = param as Product;

            if (product != null)
            {
                AStoreProductDetailRequestArgs args = new AStoreProductDetailRequestArgs(product.ProductID, product.ProductName, product.CategoryID, product.CategoryName, this._productListItems);
                Navigate(PageName.AgainProductDetail, args);
            }
        }

        /// <summary>
        /// Null parameters are dropped here, so GoToDetailView only sees a clicked item.
        /// </summary>
        private void OnItemClick(object param)
        {
            if (param != null)
            { 
                this.GoToDetailView(param); 
            }
        }

    }
}
