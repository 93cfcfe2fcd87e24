using Evvinor.Plugin.AStore.Models;
using Evvinor.Plugin.AStore.Controllers;
using Evvinor.Plugin.AStore.Controllers.Utils;
using System.Windows;
using Evvinor.Plugin.AStore.ViewModels;
using Evvinor.MVVM;
using System.Windows.Input;

namespace Evvinor.Plugin.AStore.ViewModels
{
    /// <summary>
    /// Shows the featured product list on the main view and opens product details when an item is
    /// clicked.
    /// </summary>
    public class MainViewFeaturedProductListViewModel : PageItemViewModelBase
    {
        #region Private/Protected Member

        private ProductList productListItems;
        private ICommand itemClickCommand;

        #endregion

        #region Public Member - Properties

        public ProductList ListItems
        {
            get { return productListItems; }
            set
            {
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
                    itemClickCommand = new RelayCommand(param => this.OnItemClick(param));
                }

                return itemClickCommand;
            }
        }

        #endregion

        #region Constructor and Destructor and Init
        public MainViewFeaturedProductListViewModel(PageRegionViewModelBase parentRegionViewModel, Controllers.AStoreManagedArgs args)
        {
            _currentArgument = args;
        }

        ~MainViewFeaturedProductListViewModel()
        {
        }
        #endregion

        #region Override Functions
        public override void LoadModel()
        {
            // Clears the old list first so stale items are not shown while the new request runs.
            ListItems = null;
            base.LoadModel();
        }

        protected override void OnModelLoaded(object sender, Controllers.ModelLoadedEventArgs e)
        {
            // Responses are ignored unless they are of the featured type and match the latest
            // request ID, so late replies to older requests are dropped.
            if (e.ServiceType == AStoreServiceRequest.mainFeatured &&
                e.RequestID == _requestID)
            {
                // The list ends up null if the model is missing or of the wrong type.
                ListItems = null;
                if (e.Model != null &&
                    e.Model is ProductList)
                {
                    ListItems = e.Model as ProductList;
                }
                
                // Called only for matching responses, so the base only handles this view's own
                // replies.
                base.OnModelLoaded(sender, e);
            }
        }
        #endregion

        #region Command
        private void OnItemClick(object param)
        {
            GoToDetailView(param);
        }

        protected override void GoToDetailView(object param)
        {
            // Clicks on anything other than a Product are ignored.
            if (param != null && param is Product)
            {
                Product selectedItem = param as Product;
                AStoreProductDetailRequestArgs args = new AStoreProductDetailRequestArgs(selectedItem.ProductID, selectedItem.ProductName, selectedItem.CategoryID, selectedItem.CategoryName);

                Navigate(PageName.DirectProductDetail, args);
            }
        }
        #endregion
    }
}
