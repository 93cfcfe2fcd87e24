using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Models.CommonResource;
using Kies.Plugin.AStore.Properties;

namespace Kies.Plugin.AStore.ViewModels
{
    /// <summary>
    /// Page view model for one subcategory's product list. It owns the paging, sorting and
    /// free/paid filter state and a child view model for the best-items panel, whose lifecycle
    /// calls it forwards.
    /// </summary>
    public class SubProductListViewModel : PageRegionViewModelBase
    {
        private SubProductListViewProductListViewModel _bestSubProductListViewModel;
        private Visibility _globalFreeNotify = Visibility.Collapsed;
        private ICommand _listFilteringChangedCommand;
        private ICommand _listPagingChangedCommand;
        private ICommand _listSortingChangedCommand;
        private string _currentFilteringType;
        private string _currentPageNumber;

        private double _currentDisplayMode;

        private string _currentSortingType;

        private bool _selectTopFreeList;

        private List<AStoreListSortingType> _sortingTypes;

        private List<AStoreListSortingType> _sortingTypesFree;

        private List<AStoreListSortingType> _sortingTypesPaid;

        private IEnumerable<Product> products;

        private ProductList _productList;

        /// <summary>
        /// The args object is kept as _currentArgument and mutated in place by the paging, sorting
        /// and filtering handlers, so the caller's instance changes with them.
        /// </summary>
        public SubProductListViewModel(AStoreSubCategoryProductListRequestArgs args, string pageTitle)
            : base(pageTitle)
        {
            _currentArgument = args;

            InitializeListSetting(args);

            #region Best Products

            _bestSubProductListViewModel = new SubProductListViewProductListViewModel(this, args);

            #endregion

            // The setter skips equal values and the field defaults to false, so this assignment
            // raises the change notification for both tab properties.
            SelectTopFreeList = true;
        }

        public SubProductListViewProductListViewModel SubBestProductListViewModel
        {
            get { return _bestSubProductListViewModel; }
        }

        public ICommand ListPagingChangedCommand
        {
            get
            {
                return _listPagingChangedCommand ?? (_listPagingChangedCommand = new RelayCommand(param => OnListPagingChanged(param)));
            }
        }

        public ICommand ListSortingChangedCommand
        {
            get
            {
                return _listSortingChangedCommand ?? (_listSortingChangedCommand = new RelayCommand(param => OnListSortingChanged(param)));
            }
        }

        public ICommand ListFilteringChangedCommand
        {
            get
            {
                return _listFilteringChangedCommand ?? (_listFilteringChangedCommand = new RelayCommand(param => OnListFilteringChanged(param)));
            }
        }

        public IEnumerable<Product> Products
        {
            get
            {
                return products;
            }
            set
            {
                products = value;
                OnPropertyChanged("Products");
            }
        }

        public ProductList ProductList
        {
            get { return _productList; }
            set
            {
                _productList = value;
                OnPropertyChanged("ProductList");
            }
        }

        public bool IsFreeFirst
        {
            get
            {
                return StoreCommon.IsFreeFirst;
            }
        }

        public bool SelectTopFreeList
        {
            get { return _selectTopFreeList; }
            set
            {
                // Returns early when the value is unchanged, so bindings that echo the same value
                // back raise no extra notifications.
                if (SelectTopFreeList == value)
                    return;

                _selectTopFreeList = value;
                // One notification covers both names because SelectTopPaidList is derived from
                // this field.
                OnPropertyChanged("SelectTopFreeList", "SelectTopPaidList");
            }
        }

        /// <summary>
        /// This has no backing field. Setting it to true selects the free tab, and setting it to
        /// false selects the paid tab.
        /// </summary>
        public bool SelectTopPaidList
        {
            get { return !SelectTopFreeList; }
            set { SelectTopFreeList = !value; }
        }

        public string CurrentPageNumber
        {
            get { return _currentPageNumber; }
            set
            {
                _currentPageNumber = value;
                OnPropertyChanged("CurrentPageNumber");
            }
        }

        public string CurrentSortingType
        {
            get { return _currentSortingType; }
        }

        public string CurrentFilteringType
        {
            get { return _currentFilteringType; }
            set
            {
                _currentFilteringType = value;
                OnPropertyChanged("CurrentFilteringType");
            }
        }

        public double CurrentDisplayMode
        {
            get { return _currentDisplayMode; }
        }

        public List<AStoreListSortingType> SortingTypes
        {
            get { return _sortingTypes; }
            set
            {
                _sortingTypes = value;
                OnPropertyChanged("SortingTypes");
            }
        }

        public Visibility GlobalFreeNotify
        {
            get { return _globalFreeNotify; }

            set
            {
                _globalFreeNotify = value;
                OnPropertyChanged("GlobalFreeNotify");
            }
        }

        /// <summary>
        /// The child view model is created in the constructor and not shared, so this view model
        /// disposes of it.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();

            if (_bestSubProductListViewModel != null)
            {
                _bestSubProductListViewModel.Dispose();
            }
        }

        /// <summary>
        /// The base call starts loading this page's list, and then the best-items panel starts its
        /// own request.
        /// </summary>
        public override void LoadModel()
        {
            base.LoadModel();

            _bestSubProductListViewModel.LoadModel();
        }

        /// <summary>
        /// The child is deactivated before the base and activated after it, in the reverse order.
        /// </summary>
        public override void DeActivate()
        {
            _bestSubProductListViewModel.DeActivate();
            base.DeActivate();
        }

        public override void Activate()
        {
            _bestSubProductListViewModel.Activate();
            base.Activate();
        }

        #region Initializaitons

        /// <summary>
        /// Builds the free and paid sort lists and copies the initial page, sort and filter from
        /// the request args.
        /// </summary>
        private void InitializeListSetting(AStoreSubCategoryProductListRequestArgs args)
        {
            _sortingTypesFree = new List<AStoreListSortingType>();
            _sortingTypesPaid = new List<AStoreListSortingType>();

            // 검색 처리 순서로 주어진 sorting code를 key로 사용
            _sortingTypesFree.Add(new AStoreListSortingType("02", StringResource.AlphabetStr));
            _sortingTypesFree.Add(new AStoreListSortingType("03", StringResource.AQuavilorApps144));
            _sortingTypesFree.Add(new AStoreListSortingType("06", StringResource.MostRecentStr));
            _sortingTypesFree.Add(new AStoreListSortingType("07", StringResource.HighPriceStr));

            _sortingTypesPaid.Add(new AStoreListSortingType("02", StringResource.AlphabetStr));
            _sortingTypesPaid.Add(new AStoreListSortingType("03", StringResource.AQuavilorApps144));
            _sortingTypesPaid.Add(new AStoreListSortingType("04", StringResource.LowPriceStr));
            _sortingTypesPaid.Add(new AStoreListSortingType("06", StringResource.MostRecentStr));
            _sortingTypesPaid.Add(new AStoreListSortingType("07", StringResource.HighPriceStr));

            // The global free store starts with the free sort list. Every other store starts with
            // the paid list, which also has the low-price sort "04".
            if (!IsGlobalFreeStore)
            {
                SortingTypes = _sortingTypesPaid;
            }
            else
            {
                SortingTypes = _sortingTypesFree;
            }

            CurrentPageNumber = args.PageNo;
            // These two fields are assigned directly, so no change notification is raised during
            // construction.
            _currentSortingType = args.Sortby;
            _currentFilteringType = args.Status;

            _currentDisplayMode = 1;
        }
        #endregion

        #region implementaion

        /// <summary>
        /// Handles only responses to this view model's own subCategoryProductList request. The
        /// request ID check discards responses meant for other requesters, including the best-items
        /// panel, which uses the same service type.
        /// </summary>
        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            if (e.ServiceType == AStoreServiceRequest.subCategoryProductList && e.RequestID == _requestID)
            {

                #region Data Binding

                // Both properties are cleared first, so a response that is null or not a
                // ProductList leaves the list empty instead of showing the previous page.
                ProductList = null;
                Products = null;

                if (e.Model != null && e.Model is ProductList)
                {
                    ProductList content = e.Model as ProductList;

                    if (content != null)
                    {
                        ProductList = content;
                        Products = content.Products;
                    }
                }

                #endregion

                // The base handler runs only for the matching request, after the bound data has
                // been updated.
                base.OnModelLoaded(sender, e);
            }
        }
        #endregion

        #region OnDetailView

        protected override void GoToDetailView(object param)
        {
            Product selectedItem = param as Product;

            if (selectedItem != null)
            {
                // The current ProductList is passed along with the product, so the detail page
                // receives the list the item was chosen from.
                AStoreProductDetailRequestArgs newArgs = new AStoreProductDetailRequestArgs(
               selectedItem.ProductID, selectedItem.ProductName, selectedItem.CategoryID, selectedItem.CategoryName, ProductList);

                Navigate(PageName.ProductDetail, newArgs);
            }
        }

        #endregion

        #region Sorting, Filtering

        /// <summary>
        /// Ignores a missing or empty page number and a repeat of the current page. The check
        /// compares strings, so "01" and "1" count as different pages.
        /// </summary>
        private void OnListPagingChanged(object param)
        {
            string pageNoStr = param as string;

            if (string.IsNullOrEmpty(pageNoStr))
            {
                return;
            }

            if (pageNoStr.Equals(_currentPageNumber))
            {
                return;
            }

            var args = _currentArgument as AStoreSubCategoryProductListRequestArgs;
            if (args != null)
            {
                CurrentPageNumber = args.PageNo = pageNoStr;
            }

            // The list is swapped to the shared empty list while the new page loads, so the old
            // page is not shown under the new page number.
            ProductList = EmptyProductList;
            Products = EmptyProductList.Products;

            // Only the base load runs here, so the best-items panel is not reloaded.
            base.LoadModel();
        }

        /// <summary>
        /// Changing the sort order always resets paging to page "1", because the old page number
        /// may not exist in the new order.
        /// </summary>
        private void OnListSortingChanged(object param)
        {
            string sortingTypeStr = param as string;

            if (string.IsNullOrEmpty(sortingTypeStr))
            {
                return;
            }

            if (sortingTypeStr.Equals(_currentSortingType))
            {
                return;
            }

            var args = _currentArgument as AStoreSubCategoryProductListRequestArgs;
            if (args != null)
            {
                // The request args and the local state are updated together, so the next load and
                // the duplicate check use the same value.
                args.Sortby = _currentSortingType = sortingTypeStr;

                CurrentPageNumber = args.PageNo = "1";
            }

            ProductList = EmptyProductList;
            Products = EmptyProductList.Products;

            base.LoadModel();
        }

        /// <summary>
        /// Status "02" selects the free sort list, which has no low-price option. Any other status
        /// selects the paid list.
        /// </summary>
        private void OnListFilteringChanged(object param)
        {
            string filteringTypeStr = param as string;

            if (string.IsNullOrEmpty(filteringTypeStr))
            {
                return;
            }

            if (filteringTypeStr.Equals(CurrentFilteringType))
            {
                return;
            }

            // CurrentFilteringType is updated even when the args are not subcategory request args,
            // but the request is then sent with its old status.
            CurrentFilteringType = filteringTypeStr;
            var args = _currentArgument as AStoreSubCategoryProductListRequestArgs;
            if (args != null)
            {
                args.Status = CurrentFilteringType;

                if (CurrentFilteringType.Equals("02"))
                {
                    SortingTypes = _sortingTypesFree;
                }
                else
                {
                    SortingTypes = _sortingTypesPaid;
                }

                // Changing the filter resets paging to page "1", the same as sorting does.
                CurrentPageNumber = args.PageNo = "1";
            }

            ProductList = EmptyProductList;
            Products = EmptyProductList.Products;

            base.LoadModel();
        }
        #endregion
    }
}
