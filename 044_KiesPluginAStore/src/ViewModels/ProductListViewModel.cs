/*
 * Backs a category product list page. The outer view model keeps the page number, sort code and
 * filter code for a paged category list. A nested view model shows a short top list with two tabs
 * and caches each tab's reply. The paging, sorting and filtering commands write the new value into
 * the request args held in _currentArgument, clear the shown list and call base.LoadModel;
 * OnModelLoaded then accepts a reply only when its RequestID matches _requestID. The outer model
 * creates the nested one in its constructor and forwards LoadModel, Activate, DeActivate and
 * disposal to it. Tapping a product opens its detail page, and only the outer list runs an age
 * check first.
 */
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Interfaces;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Properties;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    /// <summary>
    /// Outer list view model; its request args are the AStoreCategoryProductListRequestArgs given
    /// to the constructor, and every command handler changes that same object in place.
    /// </summary>
    public class ProductListViewModel : PageRegionViewModelBase, IAStorePageArgsInit
    {
        #region Variables

        /// <summary>
        /// Backs both SelectTopFreeList and its inverse SelectTopPaidList, so only one flag is
        /// stored.
        /// </summary>
        private bool _selectTopFreeList;
        private bool _globalFreeNotify = false;
        private string _currentPageNumber = string.Empty;
        private string _currentSortingType = string.Empty;
        private string _currentFilteringType = string.Empty;
        private IEnumerable<Product> _products;
        /// <summary>
        /// Set to 1 in InitializeListSetting and has no setter, so in the shown code it stays 1.
        /// </summary>
        private double _currentDisplayMode;
        private ProductList _productList;

        private ProductListViewProductListViewModel _bestProductListViewModel;
        /// <summary>
        /// Holds whichever of the two lists below is current, by reference, so switching filters
        /// swaps the whole list object.
        /// </summary>
        private List<AStoreListSortingType> _sortingTypes;
        /// <summary>
        /// The paid list has five entries; the free list is the same without "04", which is why a
        /// switch to filter "02" moves a "04" sort to "06".
        /// </summary>
        private List<AStoreListSortingType> _sortingTypesPaid;
        private List<AStoreListSortingType> _sortingTypesFree;
        private ICommand _listPagingChangedCommand;
        private ICommand _listSortingChangedCommand;
        private ICommand _listFilteringChangedCommand;

        #endregion

        #region Properties

        #region Public Property
        /// <summary>
        /// Reads the shared StoreCommon flag on every get; no change notice is raised for it from
        /// here.
        /// </summary>
        public bool IsFreeFirst
        {
            get
            {
                return StoreCommon.IsFreeFirst;
            }
        }

        public string CurrentSortingType
        {
            get
            {
                return _currentSortingType;
            }
            private set
            {
                _currentSortingType = value;                
                base.OnPropertyChanged("CurrentSortingType");
            }
        }
        
        public double CurrentDisplayMode
        {
            get { return _currentDisplayMode; }
        }

        /// <summary>
        /// Each command is built on first read and then cached, so every binding gets one instance;
        /// the relay hands the command parameter straight to the handler.
        /// </summary>
        public ICommand ListPagingChangedCommand
        {
            get
            {
                if (_listPagingChangedCommand == null)
                {
                    _listPagingChangedCommand = new MVVM.RelayCommand(
                        (param) =>
                        {
                            OnListPagingChanged(param);
                        }
                        );
                }

                return _listPagingChangedCommand;
            }
        }

        public ICommand ListSortingChangedCommand
        {
            get
            {
                if (_listSortingChangedCommand == null)
                {
                    _listSortingChangedCommand = new MVVM.RelayCommand(
                        (param) =>
                        {
                            OnListSortingChanged(param);
                        }
                        );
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
                    _listFilteringChangedCommand = new MVVM.RelayCommand(
                        (param) =>
                        {
                            OnListFilteringChanged(param);
                        }
                        );
                }

                return _listFilteringChangedCommand;
            }
        }

        // Best, which has sub tab
        public ProductListViewProductListViewModel BestProductListViewModel
        {
            get { return _bestProductListViewModel; }
        }
        
        #endregion

        #region Public Property

        public IEnumerable<Product> Products
        {
            get { return _products; }
            set
            {
                _products = value;
                base.OnPropertyChanged("Products");
            }
        }

        public ProductList ProductList
        {
            get { return _productList; }
            set
            {
                _productList = value;
                base.OnPropertyChanged("ProductList");
            }
        }
        #endregion

        #region Public Property for TopList

        public bool SelectTopFreeList
        {
            get
            {
                return _selectTopFreeList;
            }
            set
            {
                // Returning early on an equal value avoids raising two change notices when nothing
                // changed.
                if (SelectTopFreeList == value)
                {
                    return;
                }

                _selectTopFreeList = value;
                // Both names are raised because SelectTopPaidList has no storage and is derived
                // from this field.
                base.OnPropertyChanged("SelectTopFreeList", "SelectTopPaidList");
            }
        }

        public bool SelectTopPaidList
        {
            get
            {
                return !SelectTopFreeList;
            }
            set
            {
                SelectTopFreeList = !value;
            }
        }


        #endregion

        #region Public Property for List Renewal ViewModel
        public string CurrentPageNumber
        {
            get { return _currentPageNumber; }
            set
            {
                _currentPageNumber = value;
                base.OnPropertyChanged("CurrentPageNumber");
            }
        }

        public string CurrentFilteringType
        {
            get { return _currentFilteringType; }
            set
            {
                _currentFilteringType = value;
                base.OnPropertyChanged("CurrentFilteringType");
            }
        }

        public List<AStoreListSortingType> SortingTypes
        {
            get { return _sortingTypes; }
            set
            {
                _sortingTypes = value;
                base.OnPropertyChanged("SortingTypes");
            }
        }
        #endregion

        public bool GlobalFreeNotify
        {
          get
          {
            return _globalFreeNotify;
          }
          set
          {
            _globalFreeNotify = value;
            base.OnPropertyChanged("GlobalFreeNotify");
          }
        }
        #endregion
        
        /// <summary>
        /// Order matters: _currentArgument is set before anything reads it, the list settings come
        /// from args, and the nested model is built last; LoadModel, Activate and DeActivate
        /// null-check it.
        /// </summary>
        public ProductListViewModel(AStoreCategoryProductListRequestArgs args, string pageTitle)
            : base(pageTitle)
        {
            _currentArgument = args;
            // Starts on the free side, so SelectTopPaidList reads false until something changes
            // it.
            this.SelectTopFreeList = true;

            InitializeListSetting(args);

            this._bestProductListViewModel = new ProductListViewProductListViewModel(this, args);
        }

        /// <summary>
        /// Called only from the constructor: builds both sorting lists, picks one by
        /// IsGlobalFreeStore, then copies page, sort and filter from args.
        /// </summary>
        private void InitializeListSetting(AStoreCategoryProductListRequestArgs args)
        {
            _sortingTypesFree = new List<AStoreListSortingType>();
            _sortingTypesPaid = new List<AStoreListSortingType>();

            _sortingTypesFree.Add(new AStoreListSortingType("02", StringResource.AlphabetStr));
            _sortingTypesFree.Add(new AStoreListSortingType("03", StringResource.AQuavilorApps144));
            _sortingTypesFree.Add(new AStoreListSortingType("06", StringResource.MostRecentStr));
            _sortingTypesFree.Add(new AStoreListSortingType("07", StringResource.HighPriceStr));

            _sortingTypesPaid.Add(new AStoreListSortingType("02", StringResource.AlphabetStr));
            _sortingTypesPaid.Add(new AStoreListSortingType("03", StringResource.AQuavilorApps144));
            _sortingTypesPaid.Add(new AStoreListSortingType("04", StringResource.LowPriceStr));
            _sortingTypesPaid.Add(new AStoreListSortingType("06", StringResource.MostRecentStr));
            _sortingTypesPaid.Add(new AStoreListSortingType("07", StringResource.HighPriceStr));

            // With IsGlobalFreeStore true the free list (without "04") is offered, otherwise the
            // paid list.
            if (this.IsGlobalFreeStore == false)
            {
                SortingTypes = _sortingTypesPaid;
            }
            else
            {
                SortingTypes = _sortingTypesFree;
            }
            
            CurrentPageNumber = args.PageNo;
            CurrentSortingType = args.Sortby;
            // The filter goes straight into the field, so unlike page and sort above no
            // CurrentFilteringType change notice is raised at construction.
            this._currentFilteringType = args.Status;

            this._currentDisplayMode = 1;
        }

        #region On Method
        /// <summary>
        /// The parameter must be a non-empty string; null, empty or a non-string is ignored.
        /// Example: current page "3" and param "3" returns with no reload; param "4" writes "4"
        /// into args.PageNo and CurrentPageNumber, clears the list and reloads.
        /// </summary>
        private void OnListPagingChanged(object param)
        {
            string newPageNumber = param as string;

            if (string.IsNullOrEmpty(newPageNumber) == false)
            {
                if (newPageNumber == this._currentPageNumber)
                {
                    return;
                }

                // The as-cast gives null when _currentArgument is another type; the list is then
                // still cleared and reloaded, with args left unchanged.
                AStoreCategoryProductListRequestArgs args = _currentArgument as AStoreCategoryProductListRequestArgs;
                if (args != null)
                {
                    this.CurrentPageNumber = args.PageNo = newPageNumber;
                }

                ProductList = null; // Initialize View
                Products = null;

                // Called after args are updated, so the reload starts with the new page already in
                // place.
                base.LoadModel();
            }
        }

        /// <summary>
        /// A new sort code also resets the page to "1" so the reloaded list starts from its first
        /// page. Example: sort "02" on page "5", param "06" gives Sortby "06" and PageNo "1"; param
        /// equal to the current sort does nothing.
        /// </summary>
        private void OnListSortingChanged(object param)
        {
            string newSortingType = param as string;

            if (string.IsNullOrEmpty(newSortingType) == false)
            {
                if (newSortingType == CurrentSortingType)
                {
                    return;
                }

                AStoreCategoryProductListRequestArgs args = _currentArgument as AStoreCategoryProductListRequestArgs;
                if (args != null)
                {
                    // The chained assignment gives CurrentSortingType (private setter, raises its
                    // notice) and args.Sortby the same value.
                    args.Sortby = CurrentSortingType = newSortingType;
                    this.CurrentPageNumber = args.PageNo = "1";
                }

                ProductList = null; // Initialize View
                Products = null;

                base.LoadModel();
            }
        }

        /// <summary>
        /// Unlike paging and sorting, CurrentFilteringType is updated before the args cast, so it
        /// changes even when the cast fails.
        /// </summary>
        private void OnListFilteringChanged(object param)
        {
            string newFilteringType = param as string;

            if (string.IsNullOrEmpty(newFilteringType) == false)
            {
                if (newFilteringType.Equals(CurrentFilteringType))
                {
                    return;
                }

                CurrentFilteringType = newFilteringType;


                AStoreCategoryProductListRequestArgs args = _currentArgument as AStoreCategoryProductListRequestArgs;
                if (args != null)
                {
                    args.Status = CurrentFilteringType;

                    // Filter "02" switches to the free sorting list, which has no "04", so a
                    // current "04" sort becomes "06" to stay among the offered entries. Example:
                    // filter "03" to "02" with sort "04" gives the free list, sort "06", page "1".
                    // Any other filter code uses the paid list and keeps the sort.
                    if (CurrentFilteringType == "02")
                    {
                        SortingTypes = _sortingTypesFree;

                        if (CurrentSortingType == "04")
                        {
                            CurrentSortingType = args.Sortby = "06";
                        }
                    }
                    else
                    {
                        SortingTypes = _sortingTypesPaid;
                    }

                    // Every filter change that reaches here resets the page to "1".
                    this.CurrentPageNumber = args.PageNo = "1";
                }

                ProductList = null;
                Products = null;
                base.LoadModel();
            }
        }
        #endregion

        #region Methods for IAStorePageArgsInit
        /// <summary>
        /// Resets the page to "1" in both the view model and the args, but only when the as-cast to
        /// AStoreProductListRequestArgs succeeds; otherwise nothing changes.
        /// </summary>
        public void ArgsInit()
        {
            AStoreProductListRequestArgs args = this._currentArgument as AStoreProductListRequestArgs;
            if (args != null)
            {
                this.CurrentPageNumber = args.PageNo = "1";
            }
        }
        #endregion

        /// <summary>
        /// Only categoryProductList replies whose RequestID matches _requestID are handled; the
        /// rest return before base.OnModelLoaded, so a late reply for an earlier page, sort or
        /// filter cannot replace a newer one.
        /// </summary>
        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            if (e.ServiceType == AStoreServiceRequest.categoryProductList)
            {
                if (e.RequestID != this._requestID)
                {
                    return;
                }

                // A ProductList whose Products is non-null is shown. A ProductList with null
                // Products is not shown and opens no popup. Anything that is not a ProductList,
                // including null, goes to the network error branch below.
                if (e.Model != null && e.Model is ProductList)
                {
                    ProductList productList = e.Model as ProductList;

                    if (productList != null && productList.Products != null)
                    {
                        this.ProductList = productList;
                        this.Products = productList.Products;

                        // TotalCount is a string, so the empty case is the exact text "0". The
                        // empty list is set first, then an info popup opens and its close
                        // navigates home; with no Manager no popup opens and the page stays.
                        if (this.ProductList != null && this.ProductList.TotalCount == "0")
                        {
                            AStoreLogger.Information("[ProductListViewModel] Return to home because received product count is zero!!");

                            if (Manager != null)
                            {
                                OpenMessageLayerPopup(AStoreMessageBoxNormal.InfoMessage, new AStoreSimpleArgs(StringResource.AQuavilorApps581), (innerResult) =>
                                {
                                    Manager.NavigateHome();
                                });
                            }
                        }

                        else
                        {
                            if (this.ProductList == null)
                            {
                                AStoreLogger.Error("[ProductListViewModel] ProductList is null when process OnModelLoaded()!");
                                
                                OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, (innerResult) =>
                                    {
                                        if (Manager != null)
                                        {
                                            Manager.NavigateHome();
                                        }
                                    }
                                );
                            }
                        }
                    }
                }

                else
                {
                    // A null or non-ProductList reply opens a network error popup, and its close
                    // goes home when Manager exists.
                    AStoreLogger.Error("[ProductListViewModel] e.Model is null when process OnModelLoaded()!");
                    
                    OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, (innerResult) =>
                    {
                        if (Manager != null)
                        {
                            Manager.NavigateHome();
                        }
                    }
                    );
                }

                // Runs for each matching categoryProductList reply, after the list or popup has
                // been set up.
                base.OnModelLoaded(sender, e);
            }
        }

        /// <summary>
        /// Clears the shown list before reloading so the old page is not kept on screen while
        /// waiting. The nested top list reloads too, before this page's own base.LoadModel.
        /// </summary>
        public override void LoadModel()
        {
            ProductList = null;
            Products = null;

            if (this._bestProductListViewModel != null)
            {
                this._bestProductListViewModel.LoadModel();
            }

            base.LoadModel();
        }

        /// <summary>
        /// The nested model is activated before this one, and DeActivate below keeps the same
        /// order.
        /// </summary>
        public override void Activate()
        {
            if (this._bestProductListViewModel != null)
            {
                this._bestProductListViewModel.Activate();
            }

            base.Activate();
        }

        public override void DeActivate()
        {
            if (this._bestProductListViewModel != null)
            {
                this._bestProductListViewModel.DeActivate();
            }

            base.DeActivate();
        }

        /// <summary>
        /// Disposes and nulls the nested model, so any later LoadModel, Activate or DeActivate call
        /// skips it through its null check.
        /// </summary>
        protected override void OnDispose()
        {
            if (this._bestProductListViewModel != null)
            {
                this._bestProductListViewModel.Dispose();   // Unsubscribe events.
                this._bestProductListViewModel = null;
            }

            Products = null;
            ProductList = null;
        }

        /// <summary>
        /// Opens a product's detail page and passes this page's ProductList along; a param that is
        /// not a Product is ignored. The sign-in and age gate below applies only when
        /// Manager.CurrentGALSAREN is "450" and CheckAdultCertification flags the product's
        /// RestrictedAge; every other product navigates at once.
        /// </summary>
        protected override void GoToDetailView(object param)
        {
            if (param != null)
            {
                if (param is Product)
                {
                    Product product = param as Product;
                    AStoreProductDetailRequestArgs args = new AStoreProductDetailRequestArgs(product.ProductID, product.ProductName, product.CategoryID, product.CategoryName, product.RestrictedAge, this.ProductList);

                    // 19 AGE
                    if (Manager.CurrentGALSAREN == "450" && AStoreUtil.CheckAdultCertification(product.RestrictedAge))
                    {
                        // A logged-out user gets the sign-in popup carrying the detail args as its
                        // next job; a logged-in user without name authentication gets the
                        // NameCheck popup with CallbackGotoDetail as its callback.
                        if (Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
                        {
                            OpenLayerPopup(LayerPopupName.SignIn, new AStoreSignInNextJobArgs(AStoreSignInNextJobType.ProductDetail, args));
                        }
                        else
                        {
                            if (Manager.UserNameAuthYn == false)
                            {
                                Popup(PopupName.NameCheck, new AStoreNameAuthForGoDetailArgs(new Action<AStoreProductDetailRequestArgs>(CallbackGotoDetail), args));
                            }
                            else
                            {
                                // Example: ParseAgeLimit gives 19 and UserRealAge is 17, so
                                // nothing happens; at 19 or above the detail page opens.
                                if (AStoreUtil.ParseAgeLimit(product.RestrictedAge) > Manager.UserRealAge)
                                {
                                    // Can't goto detail!
                                }
                                else
                                {
                                    Navigate(PageName.ProductDetail, args);
                                }
                            }
                        }
                    }

                    else
                    {
                        Navigate(PageName.ProductDetail, args);
                    }
                }
            }
        }
    }

    #region View model for Best
    public partial class ProductListViewProductListViewModel : PageItemViewModelBase
    {
        #region Variables
        /// <summary>
        /// Backs both tab flags, and the paid flag is its inverse.
        /// </summary>
        private bool _isTopFreeSelected;
        /// <summary>
        /// _selectedFilteringType is the tab on screen, "02" or "03" as the tab handlers set it;
        /// _requestedFilteringType is the tab that was selected when the last load started, and it
        /// routes the reply.
        /// </summary>
        private string _selectedFilteringType = string.Empty;
        private string _requestedFilteringType = string.Empty;

        private ProductList _productListItems;
        /// <summary>
        /// Per-tab reply caches; null means not loaded yet or cleared by a phone change, which
        /// makes the next switch to that tab send a new load.
        /// </summary>
        private ProductList _listFreeItems;
        private ProductList _listPaidItems;

        private ICommand _itemClickCommand;
        
        private ICommand _topFreeSelectCommand;
        private ICommand _topPaidSelectCommand;

        #endregion

        #region Properties
        public bool IsFreeFirst
        {
            get
            {
                return StoreCommon.IsFreeFirst;
            }
        }
        public ICommand ItemClickCommand
        {
            get
            {
                if (this._itemClickCommand == null)
                {
                    this._itemClickCommand = new MVVM.RelayCommand(
                        (param) =>
                        {
                            OnItemClick(param);
                        }
                        );
                }

                return this._itemClickCommand;
            }
        }

        public ICommand TopFreeSelectCommand
        {
            get
            {
                if (this._topFreeSelectCommand == null)
                {
                    this._topFreeSelectCommand = new MVVM.RelayCommand(
                        (param) =>
                        {
                            OnTopFreeSelect(param);
                        }
                        );
                }

                return this._topFreeSelectCommand;
            }
        }

        public ICommand TopPaidSelectCommand
        {
            get
            {
                if (this._topPaidSelectCommand == null)
                {
                    this._topPaidSelectCommand = new MVVM.RelayCommand(
                        (param) =>
                        {
                            OnTopPaidSelect(param);
                        }
                        );
                }

                return this._topPaidSelectCommand;
            }
        }

        public ProductList ListItems
        {
            get { return _productListItems; }
            set
            {
                _productListItems = value;
                base.OnPropertyChanged("ListItems");
            }
        }
                
        #region Public Properties for List Free/Paid
        /// <summary>
        /// Raises both names because IsTopPaidSelected has no storage; unlike SelectTopFreeList
        /// above there is no equality check, so every set raises notices.
        /// </summary>
        public bool IsTopFreeSelected
        {
            get
            {
                return _isTopFreeSelected;
            }
            set
            {
                _isTopFreeSelected = value;
                base.OnPropertyChanged("IsTopFreeSelected", "IsTopPaidSelected");
            }
        }

        public bool IsTopPaidSelected
        {
            get
            {
                return !IsTopFreeSelected;
            }
            set
            {
                IsTopFreeSelected = !value;
            }
        }
        #endregion
        #endregion

        #region Public Property for List Renewal ViewModel
        public string SelectedFilteringType
        {
            get { return _selectedFilteringType; }
            set
            {
                _selectedFilteringType = value;
                base.OnPropertyChanged("SelectedFilteringType");
            }
        }

        #endregion

        /// <summary>
        /// Picks the starting tab from StoreCommon.IsFreeFirst and builds its own request args from
        /// the parent's category, with row count from Settings.Default.CategoryTopListCount, page
        /// "1", the chosen tab as status and sort "03". Because the args object is separate, the
        /// parent's page, sort and filter changes do not reach it. Nothing loads here; the parent's
        /// LoadModel calls this model's LoadModel.
        /// </summary>
        public ProductListViewProductListViewModel(PageRegionViewModelBase parentRegionViewModel, AStoreCategoryProductListRequestArgs args)
        {
            if (StoreCommon.IsFreeFirst == true)
            {
                this.SelectedFilteringType = "02";
                this.IsTopFreeSelected = true;
            }
            else
            {
                this.SelectedFilteringType = "03";
                this.IsTopPaidSelected = true;
            }

            // CategoryProductListArgs
            _currentArgument = new AStoreCategoryProductListRequestArgs(args.CategoryId,
                                                                         args.CategoryName,
                                                                         Settings.Default.CategoryTopListCount,
                                                                         "1",
                                                                         SelectedFilteringType,
                                                                         "03");
        }

        /// <summary>
        /// Drops replies for other services or with a stale RequestID before base.OnModelLoaded. A
        /// null or non-ProductList reply is skipped with no popup, unlike in the outer list.
        /// </summary>
        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            if (e.ServiceType == AStoreServiceRequest.categoryProductList)
            {
                if (e.RequestID != this._requestID)
                {
                    return;
                }
                
                if (e.Model != null && e.Model is ProductList)
                {
                    ProductList productList = e.Model as ProductList;

                    // The reply is stored as the cache for the tab that requested it, and shown when
                    // that tab is still selected. Switching back to that tab then reuses it with no
                    // new request.
                    if (_requestedFilteringType == "02")
                    {
                        this._listFreeItems = productList;
                    }
                    else
                    {
                        this._listPaidItems = productList;
                    }

                    if (_requestedFilteringType == this.SelectedFilteringType)
                    {
                        this.ListItems = productList;
                    }
                }

                base.OnModelLoaded(sender, e);
            }
        }

        public override void LoadModel()
        {
            ListItems = null;
            // Records the tab this load is for, so a reply that arrives after the user switched
            // tabs is cached under the tab that asked for it and not shown on the other one.
            _requestedFilteringType = this.SelectedFilteringType;

            base.LoadModel();
        }

        public override void Activate()
        {
            // Subscribes only when _canActivate allows it. DeActivate unsubscribes either way, and
            // removing a handler that was never added has no effect on a .NET event.
            if (_canActivate && Manager != null)
            {
                Manager.SelectedPhoneChanged += Manager_SelectedPhoneChanged;
            }
            base.Activate();
        }

        public override void DeActivate()
        {
            if (Manager != null)
            {
                Manager.SelectedPhoneChanged -= Manager_SelectedPhoneChanged;
            }
            base.DeActivate();
        }

        /// <summary>
        /// A different phone empties both caches so the next tab switch reloads; the list already
        /// on screen stays until then.
        /// </summary>
        private void Manager_SelectedPhoneChanged(object sender, SelectedPhoneChangedArgs e)
        {
            _listFreeItems = null;
            _listPaidItems = null;
        }

        /// <summary>
        /// Only clears the shown list; the free and paid caches are left as they are.
        /// </summary>
        protected override void OnDispose()
        {
            ListItems = null;
        }

        /// <summary>
        /// Opens the detail page directly, without the sign-in and age checks of the outer
        /// GoToDetailView and without passing a ProductList.
        /// </summary>
        private void OnItemClick(object param)
        {
            if (param != null )
            {
                if (param is Product)
                {
                    Product product = param as Product;
                    AStoreProductDetailRequestArgs args = new AStoreProductDetailRequestArgs(product.ProductID, product.ProductName,
                                                                                               product.CategoryID, product.CategoryName, product.RestrictedAge);

                    Navigate(PageName.ProductDetail, args);
                }
            }
        }

        /// <summary>
        /// Switches to tab "02": blanks the list and sets args.Status before any LoadModel, so the
        /// request carries the new tab; it loads only when no cached reply exists, else shows the
        /// cache at once. IsTopFreeSelected is set last, even when the args cast fails.
        /// </summary>
        private void OnTopFreeSelect(object param)
        {
            this.SelectedFilteringType = "02";
            this.ListItems = null;

            AStoreCategoryProductListRequestArgs args = _currentArgument as AStoreCategoryProductListRequestArgs;
            if (args != null)
            {
                args.Status = this.SelectedFilteringType;

                if (_listFreeItems == null)
                {
                    LoadModel();
                }
                else
                {
                    this.ListItems = this._listFreeItems;
                }
            }

            IsTopFreeSelected = true;
        }

        /// <summary>
        /// Same steps as OnTopFreeSelect, for tab "03" and the paid cache.
        /// </summary>
        private void OnTopPaidSelect(object param)
        {
            this.SelectedFilteringType = "03";
            this.ListItems = null;

            AStoreCategoryProductListRequestArgs args = _currentArgument as AStoreCategoryProductListRequestArgs;
            if (args != null)
            {
                args.Status = this.SelectedFilteringType;

                if (_listPaidItems == null)
                {
                    LoadModel();
                }
                else
                {
                    this.ListItems = this._listPaidItems;
                }
            }

            IsTopPaidSelected = true;
        }
    }
    #endregion
}
