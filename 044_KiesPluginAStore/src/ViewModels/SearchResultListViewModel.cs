/*
 * Runs a store search results page. It holds the current keyword, page, category, sort code and
 * status code, reloads through the base LoadModel, and receives product list and category list
 * results in OnModelLoaded. Each UI command writes its new value into both the shared request
 * argument object and the matching bound property, resets paging where needed, marks the request
 * as product-list-only and calls LoadModel again. OnModelLoaded sets one of two loaded flags per
 * matching result and calls the base handler only once both are set.
 */
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Interfaces;
using Kies.Plugin.AStore.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    /// <summary>
    /// _currentArgument holds the request argument object that is shared state: each command
    /// handler mutates it, and the next LoadModel reads it.
    /// </summary>
    public class SearchResultListViewModel : PageViewModelBase, IAStorePageArgsInit
    {
        /// <summary>
        /// These strings mirror fields of the request arguments. They start empty and are filled
        /// from the constructor argument in InitializeListSetting.
        /// </summary>
        private string _currentPageNumber = string.Empty;
        private string _currentCategoryFilteringID = string.Empty;
        private string _currentSortingType = string.Empty;
        private string _currentFilteringType = string.Empty;
        private string _searchKeywordStr = string.Empty;
        private string _searchResultStr = string.Empty;
        private bool _globalFreeNotify;
        private ObservableCollection<Recommend> _hotKeywordList;

        /// <summary>
        /// LoadModel clears both flags, and each is set by one branch of OnModelLoaded. IsAllLoaded
        /// needs both before the base completion handler runs.
        /// </summary>
        private bool _isIndexLoaded = false;
        private bool _isListLoaded = false;
        private bool _isSearchCategoryVisible;
        private double _currentDisplayMode;
        private bool _isHotKeywordVisible;
        private ProductList _productList;
        private List<Category> _categoryListItems;
        private List<AStoreListSortingType> _sortingTypes;
        /// <summary>
        /// Built once in InitializeListSetting. SortingTypes points at one of the two lists, chosen
        /// by store type and later by the status filter.
        /// </summary>
        private List<AStoreListSortingType> _sortingTypesPaid;
        private List<AStoreListSortingType> _sortingTypesFree;
        private ICommand _listCategoryFilteringChangedCommand;
        private ICommand _listPagingChangedCommand;
        private ICommand _listSortingChangedCommand;
        private ICommand _listFilteringChangedCommand;
        private ICommand _keyWordSelectedCommand;
        /// <summary>
        /// Reads a static value on each get and raises no change notification, so the view does not
        /// see later changes to it.
        /// </summary>
        public bool IsFreeFirst { get { return StoreCommon.IsFreeFirst; } }
        public string CurrentCategoryFilteringID
        {
            get
            {
                return _currentCategoryFilteringID;
            }
            // The setter is private, so only the category handler and OnModelLoaded change it, and
            // each change raises a notification.
            private set
            {
                _currentCategoryFilteringID = value;
                OnPropertyChanged("CurrentCategoryFilteringID");
            }
        }
        public string CurrentSortingType
        {
            get
            {
                return _currentSortingType;
            }
            // Changed only by the sorting and filtering handlers and by InitializeListSetting.
            private set
            {
                _currentSortingType = value;
                OnPropertyChanged("CurrentSortingType");
            }
        }

        /// <summary>
        /// Has no setter. InitializeListSetting writes the field directly as 1.0, and no
        /// notification is raised.
        /// </summary>
        public double CurrentDisplayMode
        {
            get
            {
                return _currentDisplayMode;
            }
        }

        /// <summary>
        /// True only after both the product list side and the index side of a load round have
        /// reported.
        /// </summary>
        private bool IsAllLoaded
        {
            get
            {
                return _isIndexLoaded && _isListLoaded;
            }
        }

        public bool IsSearchCategoryVisible
        {
            get
            {
                return _isSearchCategoryVisible;
            }
            set
            {
                _isSearchCategoryVisible = value;
                OnPropertyChanged("IsSearchCategoryVisible");
            }
        }

        #region Command
        /// <summary>
        /// Each command is created on its first get and cached, so every binding receives the same
        /// RelayCommand instance.
        /// </summary>
        public ICommand ListCategoryFilteringCommand
        {
            get
            {
                if (_listCategoryFilteringChangedCommand == null)
                    _listCategoryFilteringChangedCommand = new RelayCommand(param => this.OnListCategoryFilteringChanged(param));
                return _listCategoryFilteringChangedCommand;
            }
        }

        public ICommand ListPagingChangedCommand
        {
            get
            {
                if (_listPagingChangedCommand == null)
                    _listPagingChangedCommand = new RelayCommand(param => this.OnListPagingChanged(param));
                return _listPagingChangedCommand;
            }
        }

        public ICommand ListSortingChangedCommand
        {
            get
            {
                if (_listSortingChangedCommand == null)
                    _listSortingChangedCommand = new RelayCommand(param => this.OnListSortingChanged(param));
                return _listSortingChangedCommand;
            }
        }

        public ICommand ListFilteringChangedCommand
        {
            get
            {
                if (_listFilteringChangedCommand == null)
                    _listFilteringChangedCommand = new RelayCommand(param => this.OnListFilteringChanged(param));
                return _listFilteringChangedCommand;
            }
        }
        public ICommand KeyWordSelectedCommand
        {
            get
            {
                if (_keyWordSelectedCommand == null)
                    _keyWordSelectedCommand = new RelayCommand(param => this.OnSelectedKeyword(param));
                return _keyWordSelectedCommand;
            }
        }

        #endregion Command
        #region Binding Properties

        public ObservableCollection<Recommend> HotKeywordList
        {
            get { return this._hotKeywordList; }
            set
            {
                _hotKeywordList = value;
                OnPropertyChanged("HotKeywordList");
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
            get { return _productList; }

            set
            {
                _productList = value;
                OnPropertyChanged("ProductList");
            }
        }

        public string SearchResultStr
        {
            get { return _searchResultStr; }
            set
            {
                _searchResultStr = value;
                OnPropertyChanged("SearchResultStr");
            }
        }

        public string SearchKeywordStr
        {
            get { return _searchKeywordStr; }

            set
            {
                _searchKeywordStr = value;
                OnPropertyChanged("SearchKeywordStr");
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

        public string CurrentFilteringType
        {
            get
            {
                return _currentFilteringType;
            }
            set
            {
                _currentFilteringType = value;
                OnPropertyChanged("CurrentFilteringType");
            }
        }


        public List<AStoreListSortingType> SortingTypes
        {
            get
            {
                return _sortingTypes;
            }
            set
            {
                _sortingTypes = value;
                OnPropertyChanged("SortingTypes");
            }
        }

        public bool GlobalFreeNotify
        {
            get { return _globalFreeNotify; }
            set
            {
                _globalFreeNotify = value;
                OnPropertyChanged("GlobalFreeNotify");
            }
        }

        public bool IsHotKeywordVisible
        {
            get
            {
                return _isHotKeywordVisible;
            }
            set
            {
                _isHotKeywordVisible = value;
                OnPropertyChanged("IsHotKeywordVisible");
            }
        }


        #endregion

        /// <summary>
        /// Acts only when the argument is an AStoreProductListRequestArgs. The chained assignment
        /// sets both the request's PageNo and the bound CurrentPageNumber to "1". Any other
        /// argument type leaves both unchanged.
        /// </summary>
        public void ArgsInit()
        {
            AStoreProductListRequestArgs requestArg = _currentArgument as AStoreProductListRequestArgs;
            if (requestArg != null)
            {
                this.CurrentPageNumber = requestArg.PageNo = "1";
            }
        }

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // A product list result is accepted only if its RequestID matches _requestID, so
            // results carrying another id fall through to the final check.
            if (e.ServiceType == AStoreServiceRequest.searchResultIndexListEx && e.RequestID == _requestID)
            {
                if (e.Model != null && e.Model is ProductList)
                {
                    ProductList = e.Model as ProductList;
                    // With no recommended entries, the text shows ProductList.TotalCount and the
                    // category panel is shown. Otherwise the text is formatted with "0", the
                    // category panel is hidden and the recommended entries become the hot keyword
                    // list.
                    if (ProductList.Recommends.Count == 0)
                    {
                        SearchResultStr = string.Format(StringResource.AQuavilorApps405, ProductList.TotalCount);
                        IsSearchCategoryVisible = true;
                        IsHotKeywordVisible = false;
                    }
                    else
                    {
                        SearchResultStr = string.Format(StringResource.AQuavilorApps405, "0");
                        IsSearchCategoryVisible = false;
                        if (ProductList != null && ProductList.Recommends != null)
                            SetHotkeywordList(ProductList.Recommends);

                        IsHotKeywordVisible = true;
                    }
                }
                // This flag is set even when the model is null or not a ProductList, so a failed
                // product load still counts toward IsAllLoaded.
                _isListLoaded = true;

                //Attatch - Product count만 있으면 될 경우 
                if (_currentArgument != null && _currentArgument is AStoreSearchResultListRequestArgs)
                {
                    AStoreSearchResultListRequestArgs requestArgs = _currentArgument as AStoreSearchResultListRequestArgs;

                    // For a product-list-only load the index flag is set here, because otherwise
                    // IsAllLoaded would wait for a category result. Clearing the flag afterwards
                    // makes the next LoadModel take the full path unless a handler sets it again.
                    if (requestArgs != null && requestArgs.IsProductListLoadOnly)
                    {
                        _isIndexLoaded = true;
                        requestArgs.IsProductListLoadOnly = false;
                    }
                }
            }
            else if (e.ServiceType == AStoreServiceRequest.searchResultCategoryList && e.RequestID == _subRequestID)
            {
                if (e.Model is CategoryList)
                {
                    CategoryList categoryList = e.Model as CategoryList;
                    // The categories are copied into a new list and assigned, so the setter raises
                    // a notification even for an empty result. A null CategoryList or null
                    // Categories gives an empty list.
                    List<Category> tempCategories = new List<Category>();

                    if (categoryList != null && categoryList.Categories != null)
                    {
                        foreach (Category item in categoryList.Categories)
                        {
                            tempCategories.Add(item);
                        }
                    }

                    CategoryListItems = tempCategories;
                    
                    // Turns a null filter id into the empty string and raises a notification. A
                    // non-empty selection is kept across reloads.
                    if (string.IsNullOrEmpty(CurrentCategoryFilteringID))
                    {
                        CurrentCategoryFilteringID = string.Empty;
                    }
                }

                // This flag is set even when the model is not a CategoryList, so the round can
                // still complete.
                _isIndexLoaded = true;
            }

            // Example: after a full LoadModel, the product result sets _isListLoaded and the base
            // handler is skipped. The category result then sets _isIndexLoaded, and only then is
            // base.OnModelLoaded called. A result matching neither branch is forwarded only if
            // both flags are already true.
            if (IsAllLoaded)
                base.OnModelLoaded(sender, e);
        }

        public override void LoadModel()
        {
            // Both flags are reset before the new request, so flags from an earlier round cannot
            // complete this one early. Clearing ProductList drops the old items while the load
            // runs.
            this._isListLoaded = this._isIndexLoaded = false;
            this.IsLoading = true;
            this.ProductList = null;

            AStoreSearchResultListRequestArgs requestArgs = _currentArgument as AStoreSearchResultListRequestArgs;
            // The category panel is hidden only for a full load. Paging, sorting and filtering
            // loads leave it as it is.
            if (requestArgs != null && requestArgs.IsProductListLoadOnly == false)
            {
                this.IsSearchCategoryVisible = false;
            }

            base.LoadModel();
        }

        protected override void OnDispose()
        {
            this.ProductList = null;
        }

        /// <summary>
        /// The argument is stored before InitializeListSetting runs, and every later handler
        /// mutates this same object.
        /// </summary>
        public SearchResultListViewModel(AStoreSearchResultListRequestArgs args, string pageTitle)
            : base(pageTitle)
        {
            _currentArgument = args;
            this.InitializeListSetting(args);
        }

        private void InitializeListSetting(AStoreSearchResultListRequestArgs args)
        {
            this._sortingTypesFree = new List<AStoreListSortingType>();
            this._sortingTypesPaid = new List<AStoreListSortingType>();

            // Both lists receive the same three codes in the same order. The list in use is still
            // swapped by store type and status filter.
            _sortingTypesFree.Add(new AStoreListSortingType("08", StringResource.BestMatchStr));
            _sortingTypesFree.Add(new AStoreListSortingType("03", StringResource.AQuavilorApps144));
            _sortingTypesFree.Add(new AStoreListSortingType("06", StringResource.MostRecentStr));

            _sortingTypesPaid.Add(new AStoreListSortingType("08", StringResource.BestMatchStr));
            _sortingTypesPaid.Add(new AStoreListSortingType("03", StringResource.AQuavilorApps144));
            _sortingTypesPaid.Add(new AStoreListSortingType("06", StringResource.MostRecentStr));

            // IsGlobalFreeStore decides which of the two lists is bound at start.
            if (!IsGlobalFreeStore)
            {
                SortingTypes = _sortingTypesPaid;
            }
            else
            {
                SortingTypes = _sortingTypesFree;
            }

            CurrentPageNumber = args.PageNo;

            CurrentSortingType = args.Sortby;
            // The filtering type and display mode are written to their fields directly, so no
            // change notification fires for them here, unlike the other values set in this method.
            this._currentFilteringType = args.Status;
            this._currentDisplayMode = 1.0;
            SearchKeywordStr = args.SearchKeyword;
        }

        private void OnListPagingChanged(object param)
        {
            // Empty or non-string parameters are ignored. Choosing the page already shown returns
            // early, so no redundant reload happens.
            string selectedPageNumber = param as string;

            if (!string.IsNullOrEmpty(selectedPageNumber))
            {
                if (selectedPageNumber == _currentPageNumber)
                    return;

                AStoreSearchResultListRequestArgs requestArgs = _currentArgument as AStoreSearchResultListRequestArgs;
                if (requestArgs != null)
                {
                    // Writes the page number to both the request and the bound property. The
                    // request is marked product-list-only so OnModelLoaded can complete without a
                    // category result.
                    this.CurrentPageNumber = requestArgs.PageNo = selectedPageNumber;

                    //Attatch
                    requestArgs.IsProductListLoadOnly = true;
                }
                // The reload still runs if the stored argument is not search result arguments. In
                // that case the request is unchanged.
                this.LoadModel();
            }
        }
        private void OnListCategoryFilteringChanged(object param)
        {
            if (param != null)
            {
                // The parameter is cast to Category, and only its CategoryID is used.
                string selectedCategoryID = (param as Category).CategoryID;

                if (selectedCategoryID != null)
                {
                    if (selectedCategoryID == this.CurrentCategoryFilteringID)
                        return;

                    AStoreSearchResultListRequestArgs requestArgs = _currentArgument as AStoreSearchResultListRequestArgs;
                    if (requestArgs != null)
                    {
                        // A category change also resets paging. Example: on page 3, choosing
                        // another category requests page 1 of that category.
                        requestArgs.CategoryId = this.CurrentCategoryFilteringID = selectedCategoryID;
                        this.CurrentPageNumber = requestArgs.PageNo = "1";

                        //Attatch
                        requestArgs.IsProductListLoadOnly = true;
                    }

                    // Clears the result text until the product list result formats it again.
                    this.SearchResultStr = string.Empty;
                    this.LoadModel();
                }
            }
        }
        private void OnListSortingChanged(object param)
        {
            string selectedSortingType = param as string;
            if (!string.IsNullOrEmpty(selectedSortingType))
            {
                if (selectedSortingType == this.CurrentSortingType)
                    return;

                AStoreSearchResultListRequestArgs requestArgs = _currentArgument as AStoreSearchResultListRequestArgs;
                if (requestArgs != null)
                {
                    // A sort change follows the same pattern: it updates the request and the bound
                    // property together, returns to page "1" and reloads only the product list.
                    requestArgs.Sortby = this.CurrentSortingType = selectedSortingType;
                    this.CurrentPageNumber = requestArgs.PageNo = "1";

                    //Attatch
                    requestArgs.IsProductListLoadOnly = true;
                }
                this.LoadModel();
            }
        }
        private void OnListFilteringChanged(object param)
        {
            string selectedFilteringType = param as string;
            if (!string.IsNullOrEmpty(selectedFilteringType))
            {

                if (selectedFilteringType == this.CurrentFilteringType)
                    return;


                // The bound filtering value changes before the argument check, so it updates even
                // when no search request arguments are present.
                this.CurrentFilteringType = selectedFilteringType;

                AStoreSearchResultListRequestArgs requestArgs = _currentArgument as AStoreSearchResultListRequestArgs;
                if (requestArgs != null)
                {
                    requestArgs.Status = this.CurrentFilteringType;
                    // Status "02" binds _sortingTypesFree, and any other status binds
                    // _sortingTypesPaid. Example: with status "02" and current sort "04", both the
                    // bound sort and the request's Sortby become "06" before paging resets to "1".
                    if (this.CurrentFilteringType == "02")
                    {
                        this.SortingTypes = _sortingTypesFree;
                        if (this.CurrentSortingType == "04")
                        {
                            this.CurrentSortingType = requestArgs.Sortby = "06";
                        }
                    }
                    else
                    {
                        this.SortingTypes = _sortingTypesPaid;
                    }
                    this.CurrentPageNumber = requestArgs.PageNo = "1";

                    //Attatch
                    requestArgs.IsProductListLoadOnly = true;
                }
                this.LoadModel();
            }
        }

        /// <summary>
        /// Does not reload this view model. It navigates to a new search result page built from the
        /// chosen hot keyword.
        /// </summary>
        private void OnSelectedKeyword(object param)
        {
            if (param != null)
            {
                string keyword = (param as Recommend).Content;

                if (!string.IsNullOrEmpty(keyword))
                {
                    // The keyword passes through EncodeContainProhibitString before it goes into
                    // the new request arguments.
                    keyword = AStoreFieldValidUtil.EncodeContainProhibitString(keyword);
                    AStoreSearchResultListRequestArgs requestArgs = null;
                    // A global free store builds the arguments with page "1", status "02" and sort
                    // "08". Otherwise only the keyword is passed to the constructor.
                    if (this.IsGlobalFreeStore)
                    {
                        requestArgs = new AStoreSearchResultListRequestArgs(keyword, "1", "02", "08");
                    }
                    else
                    {
                        requestArgs = new AStoreSearchResultListRequestArgs(keyword);
                    }

                    // The new request carries the device id currently selected in Manager.
                    requestArgs.DeviceId = Manager.CurrentSelectedDeviceID;

                    Navigate(PageName.SearchResultList, requestArgs);
                }
            }
        }

        /// <summary>
        /// Builds a new collection and assigns it to HotKeywordList so the setter raises a
        /// notification. A null input gives an empty list.
        /// </summary>
        private void SetHotkeywordList(IEnumerable<Recommend> keywordList)
        {
            ObservableCollection<Recommend> hotKeywordCollection = new ObservableCollection<Recommend>();
            if (keywordList != null)
            {
                foreach (Recommend item in keywordList)
                {
                    hotKeywordCollection.Add(item);
                }
            }
            this.HotKeywordList = hotKeywordCollection;
        }
    }
}
