/*
 * Holds the state of a search-result list page: page number, category filter, sort order, status
 * filter and display mode. Each list command stores the new value, writes it into the shared
 * search request arguments in _currentArgument, and calls LoadModel to fetch again. OnModelLoaded
 * accepts only responses whose request ID matches the current request. It publishes either the
 * product list or the category list for binding. The sort choices are built once in the
 * constructor and depend on IsGlobalFreeStore.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Models;
using CalleVex.UI.Common;
using System.Windows;
using CalleVex.Widget.AStore.Controllers.Utils;
using static CalleVex.Widget.AStore.Models.CommonResource;

namespace CalleVex.Widget.AStore.ViewModels
{
    public class SearchResultListViewModel : PageViewModelBase
    {
        private string _currentPageNumber;
        private string _currentCategoryFilteringID;
        private string _currentSortingType;
        private string _currentFilteringType;
        /// <summary>
        /// Starts at 1 and is changed only through OnListDisplayModeChanged. No change notification
        /// is raised for it.
        /// </summary>
        private double _currentDisplayMode;
        private List<AStoreListSortingType> _sortingTypes;
        private List<Category> _categoryListItems;
        private ProductList _productList;
        private RelayCommand _listPagingChangedCommand;
        private RelayCommand _listCategoryFilteringChangedCommand;
        private RelayCommand _listSortingChangedCommand;
        private RelayCommand _listFilteringChangedCommand;
        private RelayCommand _listDisplayModeChangedCommand;
        /// <summary>
        /// Shown only when a global free store selects status filter "03", and hidden again on any
        /// other filter.
        /// </summary>
        private Visibility _globalFreeNotify = Visibility.Collapsed;

        public ICommand ListPagingChangedCommand
        {
            get
            {
                if (_listPagingChangedCommand == null)
                {
                    _listPagingChangedCommand = new RelayCommand((param) => OnListPagingChanged(param));
                }
                return _listPagingChangedCommand;
            }
        }
        public ICommand ListCategoryFilteringCommand
        {
            get
            {
                if (_listCategoryFilteringChangedCommand == null)
                {
                    _listCategoryFilteringChangedCommand = new RelayCommand((param) => OnListCategoryFilteringChanged(param));
                }
                return _listCategoryFilteringChangedCommand;
            }
        }
        public ICommand ListSortingChangedCommand
        {

            get
            {
                if (_listSortingChangedCommand == null)
                {
                    _listSortingChangedCommand = new RelayCommand((param) => OnListSortingChanged(param));
                }
                return _listSortingChangedCommand;
            }
        }
        public ICommand ListFilteringChangedCommand
        {
            get
            {
                if (_listFilteringChangedCommand == null)
                {
                    _listFilteringChangedCommand = new RelayCommand((param) => OnListFilteringChanged(param));
                }
                return _listFilteringChangedCommand;
            }
        }
        public ICommand ListDisplayModeChangedCommand
        {
            get
            {
                if (_listDisplayModeChangedCommand == null)
                {
                    _listDisplayModeChangedCommand = new RelayCommand((param) => OnListDisplayModeChanged(param));
                }

                return _listDisplayModeChangedCommand;
            }
        }
        public List<Category> CategoryListItems
        {
            get
            {
                return _categoryListItems;
            }
            set
            {
                _categoryListItems = value;
                OnPropertyChanged("CategoryListItems");        
            }
        }
        public ProductList ProductList
        {
            get
            {
                return _productList;

            }
            set
            {
                _productList = value;
                OnPropertyChanged("ProductList");
            }
        }
        public string CurrentPageNumber
        {
            get
            {
                return _currentPageNumber;
            }
            set
            {
                _currentPageNumber = value;
                OnPropertyChanged("CurrentPageNumber");
            }
        }
        /// <summary>
        /// These current-value properties are read-only. The command handlers change their fields
        /// directly, so bindings are not notified, except for the category ID in OnModelLoaded.
        /// </summary>
        public string CurrentCategoryFilteringID
        {
            get
            {
                return _currentCategoryFilteringID;
            }
        }
        public string CurrentSortingType
        {
            get
            {
                return _currentSortingType;
            }
        }
        public string CurrentFilteringType
        {
            get
            {
                return _currentFilteringType;
            }
        }
        public double CurrentDisplayMode
        {
            get
            {
                return _currentDisplayMode;
            }
        }
        public List<AStoreListSortingType> SortingTypes
        {
            get
            {
                return _sortingTypes;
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

        public SearchResultListViewModel(AStoreSearchResultListRequestArgs args)
        {
            _currentArgument = args;
            InitializeListSetting(args);

        }
        /// <summary>
        /// Builds the sort options by code. Code "04" is left out when IsGlobalFreeStore is true.
        /// Page number, sort order and status start from the request arguments.
        /// </summary>
        private void InitializeListSetting(AStoreSearchResultListRequestArgs args)
        {
            List<AStoreListSortingType> _sortingType = new List<AStoreListSortingType>();
            _sortingType.Add(new AStoreListSortingType("02", CommonResource.StringResource.AlphabetStr));
            _sortingType.Add(new AStoreListSortingType("03", CommonResource.StringResource.AQuavilorApps144));
            if (!IsGlobalFreeStore)
                _sortingType.Add(new AStoreListSortingType("04", CommonResource.StringResource.LowPriceStr));
            _sortingType.Add(new AStoreListSortingType("06", CommonResource.StringResource.MostRecentStr));
            _sortingType.Add(new AStoreListSortingType("07", CommonResource.StringResource.HighPriceStr));                      
            _sortingTypes = _sortingType;

            CurrentPageNumber = args.PageNo;
            _currentSortingType = args.Sortby;
            _currentFilteringType = args.Status;
            // The display mode always starts at 1, whatever the arguments say.
            _currentDisplayMode = (double)1;
        }

        /// <summary>
        /// Handles two separate responses. Each one is accepted only if its service type, model
        /// type and request ID all match, so late replies to earlier requests are dropped.
        /// </summary>
        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // The base handler runs only for the matching product-list response, not for the
            // category list.
            if (e.ServiceType == AStoreServiceRequest.searchResultIndexList && e.Model is ProductList && e.RequestID == _requestID)
            {
                ProductList = e.Model as ProductList;
                base.OnModelLoaded(sender, e);
            }
            // Copies the categories into a new list. Assigning a new list raises the change
            // notification, while changing the old list in place would not.
            if (e.ServiceType == AStoreServiceRequest.searchResultCategoryList && e.Model is CategoryList && e.RequestID == _subRequestID)
            {
                List<Category> temList = new List<Category>();
                foreach (Category cat in (e.Model as CategoryList).Categories)
                {
                    temList.Add(cat);
                }
                CategoryListItems = temList;
                // The field has no setter, so the change notification is raised by hand.
                _currentCategoryFilteringID = string.Empty;
                OnPropertyChanged("CurrentCategoryFilteringID");

                // Marks the shared request arguments as a reload, so later LoadModel calls go out
                // with IsReload set.
                AStoreSearchResultListRequestArgs _args = (AStoreSearchResultListRequestArgs)_currentArgument;
                _args.IsReload = true;
            }
         
        }
        #region Events
        /// <summary>
        /// Only a string parameter is accepted. Anything else leaves the page unchanged and starts
        /// no load.
        /// </summary>
        private void OnListPagingChanged(object param)
        {
            string pageNumber = param as string;
            if (pageNumber != null)
            {
                CurrentPageNumber = pageNumber;
                AStoreSearchResultListRequestArgs _args = (AStoreSearchResultListRequestArgs)_currentArgument;
                _args.PageNo = CurrentPageNumber;
                LoadModel();
            }
        }
        /// <summary>
        /// Changes the category and reloads, keeping the current page number. Null and non-string
        /// parameters are ignored.
        /// </summary>
        private void OnListCategoryFilteringChanged(object param)
        {
            if (param == null)
                return;
            string categoryID = param as string;
            if (categoryID != null)
            {
                _currentCategoryFilteringID = categoryID;
                AStoreSearchResultListRequestArgs _args = (AStoreSearchResultListRequestArgs)_currentArgument;
                _args.CategoryId = _currentCategoryFilteringID;
                LoadModel();
            }
        }
        /// <summary>
        /// Changes the sort order and reloads, also keeping the current page number.
        /// </summary>
        private void OnListSortingChanged(object param)
        {
            if (param == null)
                return;
            string sortType = param as string;
            if (sortType != null)
            {
                _currentSortingType = sortType;
                AStoreSearchResultListRequestArgs _args = (AStoreSearchResultListRequestArgs)_currentArgument;
                _args.Sortby = _currentSortingType;
                LoadModel();
            }
        }
        /// <summary>
        /// Accepts only string parameters. A new status filter always resets the page to 1.
        /// </summary>
        private void OnListFilteringChanged(object param)
        {
            string filteringType = param as string;
            if (filteringType != null)
            {
                _currentFilteringType = filteringType;
                AStoreSearchResultListRequestArgs _args = (AStoreSearchResultListRequestArgs)_currentArgument;
                _args.Status = _currentFilteringType;
                // Any filter change resets to page 1, before LoadModel is called, so that load
                // uses page 1.
                CurrentPageNumber = _args.PageNo = "1";
                // For a global free store, status "03" shows the notice and does not reload. The
                // filter and page values written above are still kept in the arguments for the
                // next load.
                if (IsGlobalFreeStore && filteringType.Equals("03"))
                {
                    GlobalFreeNotify = Visibility.Visible;
                }
                else
                {
                    GlobalFreeNotify = Visibility.Collapsed;
                    LoadModel();
                }
                 
            }
        }
        /// <summary>
        /// The parameter is unboxed as a double, so it must be a boxed double. This changes only
        /// the stored mode and starts no reload.
        /// </summary>
        private void OnListDisplayModeChanged(object param)
        {
            _currentDisplayMode = (double)param;
        }
        #endregion
    }
}
