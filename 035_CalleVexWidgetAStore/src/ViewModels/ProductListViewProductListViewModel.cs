#pragma warning disable 1591
#pragma warning disable 1587
namespace CalleVex.Widget.AStore.ViewModels
{
    using System.Windows.Input;
    using CalleVex.UI.Common;
    using CalleVex.Widget.AStore.Controllers;
    using CalleVex.Widget.AStore.Models;

    /// <summary>
    /// Class ProductListViewProductListViewModel.
    /// </summary>
    public class ProductListViewProductListViewModel : PageItemViewModelBase
    {
        /// <summary>
        /// Gets or sets the list items.
        /// </summary>
        /// <value>The list items.</value>
        private ProductList productListItems;

        /// <summary>
        /// Gets or sets the command for item click.
        /// </summary>
        private ICommand itemClickCommand;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductListViewProductListViewModel" /> class.
        /// </summary>
        public ProductListViewProductListViewModel(PageRegionViewModelBase parentRegionViewModel, AStoreCategoryProductListRequestArgs args)
        {
            // Only the category id is taken from args; the request is always the top-5 list for
            // that category.
            this._currentArgument = new AStoreCategoryProductTop5ListRequstArgs(args.CategoryId);  
        }

        /// <summary>
        /// Gets or sets the list items.
        /// </summary>
        /// <value>The list items.</value>
        public ProductList ListItems
        {
            get
            {
                return this.productListItems;
            }

            set
            {
                // The empty list made here is replaced on the next line, so ListItems ends up
                // holding exactly the assigned value, null included.
                if (this.productListItems == null)
                {
                    this.productListItems = new ProductList();
                }

                this.productListItems = value;
                this.OnPropertyChanged("ListItems");
            }
        }

        /// <summary>
        /// Gets the command for item click.
        /// </summary>
        public ICommand ItemClickCommand
        {
            get
            {
                if (this.itemClickCommand == null)
                {
                    this.itemClickCommand = new RelayCommand((param) => this.OnItemClick(param));
                }

                return this.itemClickCommand;
            }
        }

        /// <summary>
        /// Called when [model loaded].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="CalleVex.Widget.AStore.Controllers.ModelLoadedEventArgs"/> instance containing the event data.</param>
        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Skips results for other services, other model types and earlier requests, so only
            // the reply to this view's latest request fills the list.
            if (e.ServiceType == AStoreServiceRequest.categoryProductTop5List && e.Model is ProductList && e.RequestID == this._requestID)
            {
                ProductList item = e.Model as ProductList;
                this.ListItems = item;
                // The base handler runs only for a matching reply.
                base.OnModelLoaded(sender, e);
            }
        }

        /// <summary>
        /// Called when [item click].
        /// </summary>
        /// <param name="param">The param.</param>
        private void OnItemClick(object param)
        {
            GoToDetailView(param);
        }

        /// <summary>
        /// Called when [go to detail view].
        /// </summary>
        /// <param name="param">The param.</param>
        private void GoToDetailView(object param)
        {
            // Clicks with a null or non-Product parameter do nothing.
            if (param != null && param is Product)
            {
                Product currentProduct = param as Product;
                // The detail page gets the name and category with the id, so it can show them
                // before its own data loads.
                AStoreProductDetailRequestArgs args = new AStoreProductDetailRequestArgs(currentProduct.ProductID, currentProduct.ProductName, currentProduct.CategoryID, currentProduct.CategoryName);
                this.Navigate(PageName.ProductDetail, args);
            }
        }
    }
}
