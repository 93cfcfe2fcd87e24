using System.Windows.Input;
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Models.CommonResource;
using Kies.Plugin.AStore.Properties;

namespace Kies.Plugin.AStore.ViewModels
{
    /// <summary>
    /// Best-items panel with free ("02") and paid ("03") tabs. Each tab's loaded list is cached, so
    /// switching back to a tab already shown needs no new request.
    /// </summary>
    public class SubProductListViewProductListViewModel : PageItemViewModelBase
    {
        private ICommand _itemClickCommand;
        private ICommand _topFreeSelectCommand;
        private ICommand _topPaidSelectCommand;
        private ProductList productListItems;
        private ProductList _listFreeItems;
        private ProductList _listPaidItems;
        private bool _isTopFreeSelected;
        private string _selectedFilteringType;

        /// <summary>
        /// The panel builds its own request args from the page's category, so its status and paging
        /// do not change the parent's args.
        /// </summary>
        public SubProductListViewProductListViewModel(PageRegionViewModelBase parentRegionViewModel, AStoreSubCategoryProductListRequestArgs args)
        {
            // The first tab requested follows StoreCommon.IsFreeFirst.
            _selectedFilteringType = StoreCommon.IsFreeFirst ? "02" : "03";
            // Always asks for page "1" with the configured top-list count, sorted by "03".
            _currentArgument = new AStoreSubCategoryProductListRequestArgs(args.CategoryId, args.CategoryName, args.ParentCategoryId, args.ParentCategoryName, Settings.Default.CategoryTopListCount, "1", _selectedFilteringType, "03");
        }

        public ICommand ItemClickCommand
        {
            get
            {
                return _itemClickCommand ?? (_itemClickCommand = new RelayCommand(param => OnItemClick(param)));
            }
        }

        public ICommand TopFreeSelectCommand
        {
            get
            {
                return _topFreeSelectCommand ?? (_topFreeSelectCommand = new RelayCommand(param => OnTopFreeSelect(param)));
            }
        }

        public ICommand TopPaidSelectCommand
        {
            get
            {
                return _topPaidSelectCommand ?? (_topPaidSelectCommand = new RelayCommand(param => OnTopPaidSelect(param)));
            }
        }

        public ProductList ListItems
        {
            get { return productListItems; }
            set
            {
                productListItems = value;
                OnPropertyChanged("ListItems");
            }
        }

        public bool IsTopFreeSelected
        {
            get { return _isTopFreeSelected; }
            set
            {
                _isTopFreeSelected = value;
                OnPropertyChanged("IsTopFreeSelected", "IsTopPaidSelected");
            }
        }

        public bool IsTopPaidSelected
        {
            get { return !IsTopFreeSelected; }
            set { IsTopFreeSelected = !value; }
        }

        public bool IsFreeFirst
        {
            get
            {
                return StoreCommon.IsFreeFirst;
            }
        }

        public string SelectedFilteringType
        {
            get { return _selectedFilteringType; }
            set
            {
                _selectedFilteringType = value;
                OnPropertyChanged("SelectedFilteringType");
            }
        }

        #region implementaion

        /// <summary>
        /// Stores the response under the tab named by the status that was sent: "03" means paid,
        /// anything else means free.
        /// </summary>
        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            if (e.ServiceType == AStoreServiceRequest.subCategoryProductList && e.RequestID == _requestID)
            {
                if (e.Model != null && e.Model is ProductList)
                {
                    ProductList content = e.Model as ProductList;

                    var args = _currentArgument as AStoreSubCategoryProductListRequestArgs;

                    if (args != null)
                    {
                        if (args.Status.Equals("03"))
                        {
                            // When a paid list is already cached, the free cache is dropped, so at
                            // most one tab's cached list survives a reload.
                            if (_listPaidItems != null)
                            {
                                _listFreeItems = null;
                            }

                            // Arriving data also selects its tab, which keeps the tab state
                            // consistent with ListItems.
                            ListItems = _listPaidItems = content;
                            IsTopPaidSelected = true;
                        }
                        else
                        {
                            if (_listFreeItems != null)
                            {
                                _listPaidItems = null;
                            }

                            ListItems = _listFreeItems = content;
                            IsTopFreeSelected = true;
                        }
                    }
                }

                base.OnModelLoaded(sender, e);
            }
        }
        #endregion

        #region ItemClick

        private void OnItemClick(object param)
        {
            GoToDetailView(param);
        }


        protected override void GoToDetailView(object param)
        {
            if (param != null && param is Product)
            {
                Product selectedItem = param as Product;

                AStoreProductDetailRequestArgs newArgs = new AStoreProductDetailRequestArgs(
               selectedItem.ProductID, selectedItem.ProductName, selectedItem.CategoryID, selectedItem.CategoryName);

                Navigate(PageName.ProductDetail, newArgs);
            }
        }
        #endregion

        #region Filtering

        /// <summary>
        /// Clears the list first. If the free tab has no cached list, it sends a request with
        /// status "02". Otherwise it shows the cached list immediately.
        /// </summary>
        private void OnTopFreeSelect(object param)
        {
            SelectedFilteringType = "02";
            ListItems = EmptyProductList;

            if (_listFreeItems == null)
            {
                var args = _currentArgument as AStoreSubCategoryProductListRequestArgs;

                if (args != null)
                {
                    args.Status = SelectedFilteringType;
                    // The cache is filled later in OnModelLoaded, which sets the tab selection
                    // again.
                    LoadModel();
                }
            }
            else
            {
                ListItems = _listFreeItems;
            }

            IsTopFreeSelected = true;
        }

        /// <summary>
        /// Mirrors OnTopFreeSelect for the paid tab, with status "03".
        /// </summary>
        private void OnTopPaidSelect(object param)
        {
            SelectedFilteringType = "03";
            ListItems = EmptyProductList;

            if (_listPaidItems == null)
            {
                var args = _currentArgument as AStoreSubCategoryProductListRequestArgs;

                if (args != null)
                {
                    args.Status = SelectedFilteringType;
                    LoadModel();
                }
            }
            else
            {
                ListItems = _listPaidItems;
            }

            IsTopPaidSelected = true;
        }
        #endregion
    }
}
