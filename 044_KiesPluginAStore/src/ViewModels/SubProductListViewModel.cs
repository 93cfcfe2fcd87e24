/*
 * Drives a sub-category product list page, a top-free/top-paid strip shown inside it, and a popup
 * that lists products eligible for a coupon. The page view model keeps paging, sorting and
 * filtering state in its bound properties and also in the request-args object held as
 * _currentArgument. It then calls the base loader and takes results in OnModelLoaded, matched by
 * service type and request id. It creates a SubProductListViewProductListViewModel in its
 * constructor and forwards LoadModel, Activate, DeActivate and Dispose to it. That child keeps its
 * own copy of the request args, caches one result per tab and drops both caches when the selected
 * phone changes. The popup view model loads through DoJob from its constructor and reloads on each
 * paging or sort command.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Interfaces;
using Kies.Plugin.AStore.Models;
using Kies.MVVM;
using System.Windows;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public partial class SubProductListViewModel : PageRegionViewModelBase, IAStorePageArgsInit
    {
        #region variables

        /// <summary>
        /// The single stored flag behind SelectTopFreeList; SelectTopPaidList is computed as its
        /// negation, so the two can never disagree.
        /// </summary>
        private bool _selectTopFreeList;
        /// <summary>
        /// Set to 1.0 in InitializeListSetting and not written anywhere else in this class; it is
        /// exposed read-only through CurrentDisplayMode.
        /// </summary>
        private double _currentDisplayMode;

        private ProductList _productList;
        private IEnumerable<Product> _products;

        private SubProductListViewProductListViewModel _bestSubProductListViewModel;

        /// <summary>
        /// The list bound to the view. This class only ever assigns it one of the two lists below,
        /// swapping them by reference when the filter changes.
        /// </summary>
        private List<AStoreListSortingType> _sortingTypes;
        /// <summary>
        /// Has the "04" entry (LowPriceStr) that the free list lacks.
        /// </summary>
        private List<AStoreListSortingType> _sortingTypesPaid;
        /// <summary>
        /// Built without "04", so OnListFilteringChanged moves an "04" sort to "06" when it
        /// switches to this list.
        /// </summary>
        private List<AStoreListSortingType> _sortingTypesFree;

        private ICommand _listPagingChangedCommand;
        private ICommand _listSortingChangedCommand;
        private ICommand _listFilteringChangedCommand;

        /// <summary>
        /// The three handlers compare these values with each incoming command parameter to skip
        /// reloads for unchanged choices.
        /// </summary>
        private string _currentPageNumber = string.Empty;
        private string _currentSortingType = string.Empty;
        private string _currentFilteringType = string.Empty;

        private Visibility _globalFreeNotify = Visibility.Collapsed;

        #endregion

        #region properties

        /// <summary>
        /// Read straight from StoreCommon on every get, with no change notification, so a binding
        /// sees whatever value is current when it reads.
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
            // The setter is private, so only constructor setup and the sort and filter handlers
            // change it.
            private set
            {
                _currentSortingType = value;
                OnPropertyChanged("CurrentSortingType");
            }
        }
        public double CurrentDisplayMode
        {
            get
            {
                return _currentDisplayMode;
            }
        }

        public SubProductListViewProductListViewModel SubBestProductListViewModel
        {
            get
            {
                return _bestSubProductListViewModel;
            }
        }

        /// <summary>
        /// Created lazily on the first get and then reused, so every binding shares one command
        /// instance.
        /// </summary>
        public ICommand ListPagingChangedCommand
        {
            get
            {
                if (_listPagingChangedCommand == null)
                {
                    _listPagingChangedCommand = new RelayCommand((param) =>
                    {
                        OnListPagingChanged(param);
                    });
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
                    _listSortingChangedCommand = new RelayCommand((param) =>
                    {
                        OnListSortingChanged(param);
                    });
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
                    _listFilteringChangedCommand = new RelayCommand((param) =>
                    {
                        OnListFilteringChanged(param);
                    });
                }

                return _listFilteringChangedCommand;
            }
        }

        public IEnumerable<Product> Products
        {
            get
            {
                return _products;
            }
            set
            {
                _products = value;
                OnPropertyChanged("Products");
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

        public bool SelectTopFreeList
        {
            get
            {
                return _selectTopFreeList;
            }
            set
            {
                // The early return avoids raising notifications when nothing changed. Both names
                // are raised because SelectTopPaidList derives from this flag.
                if (SelectTopFreeList == value)
                {
                    return;
                }
                
                _selectTopFreeList = value;

                OnPropertyChanged("SelectTopFreeList", "SelectTopPaidList");
            }
        }

        /// <summary>
        /// Stores nothing of its own: setting it to false selects the free list, and setting it to
        /// true deselects it.
        /// </summary>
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

        public Visibility GlobalFreeNotify
        {
            get
            {
                return _globalFreeNotify;
            }
            set
            {
                _globalFreeNotify = value;
                OnPropertyChanged("GlobalFreeNotify");
            }
        }

        #endregion

        #region constructors

        public SubProductListViewModel(AStoreSubCategoryProductListRequestArgs args, string pageTitle)
            : base(pageTitle)
        {
            // This object is the live request state. The handlers write PageNo, Sortby and Status
            // into it before each base.LoadModel call.
            _currentArgument = args;

            this.SelectTopFreeList = true;
            
            // Uses the constructor's args directly rather than _currentArgument, so it only seeds
            // the display state and the sorting list.
            this.InitializeListSetting(args);

            // Created last. It builds its own args object from these category fields, so later tab
            // changes in the child never alter this page's request.
            _bestSubProductListViewModel = new SubProductListViewProductListViewModel(this, args); 
        }
        #endregion

        #region IAStorePageArgsInit

        /// <summary>
        /// Resets the request to page one. If _currentArgument is not an
        /// AStoreProductListRequestArgs, nothing changes.
        /// </summary>
        public void ArgsInit()
        {
            AStoreProductListRequestArgs args = (_currentArgument as AStoreProductListRequestArgs);

            if (args != null)
            {
                // The chained assignment writes "1" into both the request and the displayed page
                // number.
                this.CurrentPageNumber = args.PageNo = "1";
            }
        }

        #endregion

        private void InitializeListSetting(AStoreSubCategoryProductListRequestArgs args)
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

            // IsGlobalFreeStore only picks the starting list. A later filter change chooses again
            // through OnListFilteringChanged.
            if (!IsGlobalFreeStore)
            {
                this.SortingTypes = _sortingTypesPaid;
            }
            else
            {
                this.SortingTypes = _sortingTypesFree;
            }

            // current setting
            this.CurrentPageNumber = args.PageNo;
            this.CurrentSortingType = args.Sortby;
            // Assigned to the field, so no change notification is raised for CurrentFilteringType
            // here, unlike the page and sort values above.
            _currentFilteringType = args.Status;

            _currentDisplayMode = 1.0;
        }

        #region event handler

        /// <summary>
        /// Null, non-string or empty parameters are ignored. A new page number is written into the
        /// request, the list is cleared, and only the main list is reloaded.
        /// </summary>
        private void OnListPagingChanged(object param)
        {
            string pageNumber = param as string;

            if (!string.IsNullOrEmpty(pageNumber))
            {
                // Clicking the page already shown returns without clearing or reloading anything.
                if (pageNumber == _currentPageNumber)
                {
                    return;
                }

                AStoreSubCategoryProductListRequestArgs args = (_currentArgument as AStoreSubCategoryProductListRequestArgs);

                if (args != null)
                {
                    // If _currentArgument is not the sub-category type, the displayed page is not
                    // updated, but the list is still cleared and reloaded below.
                    this.CurrentPageNumber = args.PageNo = pageNumber;
                }

                // Cleared before the reload so the view shows an empty state until OnModelLoaded
                // fills it.
                ProductList = null;
                Products = null;

                // Calls base.LoadModel rather than this class's override, so the child's top list
                // and its cache are left untouched.
                base.LoadModel();
            }
        }

        /// <summary>
        /// Same guard pattern as paging. A new sort also returns the request to page one, so a page
        /// index from the old order is never reused.
        /// </summary>
        private void OnListSortingChanged(object param)
        {
            string sortingType = param as string;

            if (!string.IsNullOrEmpty(sortingType))
            {
                if (sortingType == this.CurrentSortingType)
                {
                    return;
                }

                AStoreSubCategoryProductListRequestArgs args = (_currentArgument as AStoreSubCategoryProductListRequestArgs);

                if (args != null)
                {
                    // Example: on page 3, choosing "06" sets Sortby to "06" and PageNo to "1", so
                    // the next request starts at the first page of the new order.
                    args.Sortby = this.CurrentSortingType = sortingType;
                    this.CurrentPageNumber = args.PageNo = "1";
                }

                ProductList = null;
                Products = null;

                base.LoadModel();
            }
        }

        private void OnListFilteringChanged(object param)
        {
            string filteringType = param as string;

            if (!string.IsNullOrEmpty(filteringType))
            {
                if (filteringType == this.CurrentFilteringType)
                {
                    return;
                }

                // Updated before the args check, so the displayed filter changes even when the
                // request object is not the sub-category type.
                this.CurrentFilteringType = filteringType;

                AStoreSubCategoryProductListRequestArgs args = (_currentArgument as AStoreSubCategoryProductListRequestArgs);

                if (args != null)
                {
                    args.Status = this.CurrentFilteringType;

                    // Example: with sort "04" selected, choosing filter "02" swaps in the free
                    // list, which has no "04", and sets both display and request sort to "06".
                    if (this.CurrentFilteringType == "02")
                    {
                        this.SortingTypes = _sortingTypesFree;

                        if (CurrentSortingType == "04")
                        {
                            this.CurrentSortingType = args.Sortby = "06";
                        }
                    }
                    else
                    {
                        // Any filter other than "02" restores the paid list and leaves the current
                        // sort as it is.
                        this.SortingTypes = _sortingTypesPaid;
                    }

                    // A filter change also restarts at page one, like a sort change.
                    this.CurrentPageNumber = args.PageNo = "1";
                }

                ProductList = null;
                Products = null;

                base.LoadModel();
            }
        }

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Only subCategoryProductList responses whose RequestID equals _requestID are handled.
            // All others, including the base call, are skipped entirely.
            if (e.ServiceType == AStoreServiceRequest.subCategoryProductList && e.RequestID == _requestID)
            {
                if ((e.Model != null) && (e.Model is ProductList))
                {
                    ProductList product_list = (e.Model as ProductList);

                    // A list whose Products is null is ignored, so the page keeps the empty state
                    // set before loading.
                    if ((product_list != null) && (product_list.Products != null))
                    {
                        this.ProductList = product_list;
                        this.Products = product_list.Products;

                        // TotalCount is a string and is compared with "0" as text. The empty list
                        // is still assigned before the message shows.
                        if (this.ProductList.TotalCount == "0")
                        {
                            AStoreLogger.Information("[ProductListViewModel] Return to home because received product count is zero!!");

                            // With no Manager there is no popup and no navigation, and the page
                            // stays on the empty list.
                            if (ManagedViewModelBase.Manager != null)
                            {
                                this.OpenMessageLayerPopup(AStoreMessageBoxNormal.InfoMessage, new AStoreSimpleArgs(StringResource.AQuavilorApps581),
                                delegate(MessageBoxResult innerResult)
                                {
                                    // The callback ignores innerResult, so any way of closing the
                                    // message leads home.
                                    ManagedViewModelBase.Manager.NavigateHome();
                                });
                            }
                        }
                    }
                }

                base.OnModelLoaded(sender, e);
            }
        }

        /// <summary>
        /// The public reload path clears this page and reloads both it and the child. The command
        /// handlers instead call base.LoadModel to reload only the main list.
        /// </summary>
        public override void LoadModel()
        {
            this.ProductList = null;
            this.Products = null;

            // Null after OnDispose, which is why each forwarding method checks it.
            if (_bestSubProductListViewModel != null)
            {
                _bestSubProductListViewModel.LoadModel();
            }

            base.LoadModel();
        }

        /// <summary>
        /// The child is activated before this view model, and in DeActivate it is deactivated first
        /// as well.
        /// </summary>
        public override void Activate()
        {
            if (_bestSubProductListViewModel != null)
            {
                _bestSubProductListViewModel.Activate();
            }
            
            base.Activate();
        }

        public override void DeActivate()
        {
            if (_bestSubProductListViewModel != null)
            {
                _bestSubProductListViewModel.DeActivate();
            }

            base.DeActivate();
        }

        /// <summary>
        /// Builds detail args that carry this.ProductList along with the product fields. Then,
        /// depending on the age gate, login state and name check, it navigates, asks for sign-in or
        /// opens a name check.
        /// </summary>
        protected override void GoToDetailView(object param)
        {
            // Product item click -> go product detail view
            if (param != null && param is Product)
            {
                Product item = param as Product;

                AStoreProductDetailRequestArgs args = new AStoreProductDetailRequestArgs(
                    item.ProductID, item.ProductName, item.CategoryID, item.CategoryName, item.RestrictedAge, this.ProductList);

                // The age gate applies only when CurrentGALSAREN is "450" and CheckAdultCertification
                // accepts the item's RestrictedAge; every other product goes straight to the
                // detail page below.
                if (ManagedViewModelBase.Manager.CurrentGALSAREN == "450" && AStoreUtil.CheckAdultCertification(item.RestrictedAge))
                {
                    // A logged-out user gets the sign-in popup, carrying the detail args as a
                    // ProductDetail next job, instead of navigating.
                    if (ManagedViewModelBase.Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
                    {
                        this.OpenLayerPopup(LayerPopupName.SignIn, new AStoreSignInNextJobArgs(AStoreSignInNextJobType.ProductDetail, args));
                    }
                    else
                    {
                        if (ManagedViewModelBase.Manager.UserNameAuthYn)
                        {
                            // Example: if ParseAgeLimit returns 18 and UserRealAge is 20, the
                            // detail page opens. If UserRealAge is 17, no branch runs and the
                            // click does nothing.
                            if (AStoreUtil.ParseAgeLimit(item.RestrictedAge) <= ManagedViewModelBase.Manager.UserRealAge)
                            {
                                Navigate(PageName.ProductDetail, args);
                            }
                        }
                        else
                        {
                            // A user without name authentication gets the NameCheck popup, which
                            // is handed CallbackGotoDetail and the prepared args.
                            Popup(PopupName.NameCheck, new AStoreNameAuthForGoDetailArgs(CallbackGotoDetail, args));
                        }
                    }
                }
                else
                {
                    Navigate(PageName.ProductDetail, args);
                }
            }            
        }
        #endregion
        #region dispose

        /// <summary>
        /// The child is disposed and nulled, so the null checks in LoadModel, Activate and
        /// DeActivate skip it afterwards.
        /// </summary>
        protected override void OnDispose()
        {
            if (_bestSubProductListViewModel != null)
            {
                _bestSubProductListViewModel.Dispose();
                _bestSubProductListViewModel = null;
            }

            this.Products = null;
            this.ProductList = null;
        }

        #endregion
    }

    public partial class SubProductListViewProductListViewModel : PageItemViewModelBase
    {
        #region variables

        /// <summary>
        /// The tab flag. IsTopPaidSelected is derived from it.
        /// </summary>
        private bool _isTopFreeSelected;
        /// <summary>
        /// Backing field for ListItems, the list shown for the selected tab. It is set to null
        /// while a load is pending.
        /// </summary>
        private ProductList productListItems;
        /// <summary>
        /// Per-tab caches filled in OnModelLoaded and cleared on a phone change. Null means the
        /// next switch to that tab sends a request.
        /// </summary>
        private ProductList _listFreeItems;
        private ProductList _listPaidItems;

        private ICommand _itemClickCommand;
        private ICommand _topFreeSelectCommand;
        private ICommand _topPaidSelectCommand;

        /// <summary>
        /// The tab currently shown: "02" for free and "03" for paid, as set by the two select
        /// handlers.
        /// </summary>
        private string _selectedFilteringType = string.Empty;
        /// <summary>
        /// The tab a pending request was sent for. LoadModel captures it so a late response is
        /// stored under the right tab.
        /// </summary>
        private string _requestedFilteringType = string.Empty;

        #endregion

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
                if (_itemClickCommand == null)
                {
                    _itemClickCommand = new RelayCommand((param) =>
                    {
                        this.OnItemClick(param);
                    });
                }

                return _itemClickCommand;
            }
        }

        public ICommand TopFreeSelectCommand
        {
            get
            {
                if (_topFreeSelectCommand == null)
                {
                    _topFreeSelectCommand = new RelayCommand((param) =>
                    {
                        this.OnTopFreeSelect(param);
                    });
                }

                return _topFreeSelectCommand;
            }
        }

        public ICommand TopPaidSelectCommand
        {
            get
            {
                if (_topPaidSelectCommand == null)
                {
                    _topPaidSelectCommand = new RelayCommand((param) =>
                    {
                        this.OnTopPaidSelect(param);
                    });
                }

                return _topPaidSelectCommand;
            }
        }
        
        public ProductList ListItems
        {
            get
            {
                return productListItems;
            }
            set
            {
                productListItems = value;
                OnPropertyChanged("ListItems");
            }
        }

        /// <summary>
        /// Unlike the page's SelectTopFreeList, this setter has no equality check, so every
        /// assignment raises both notifications.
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
                OnPropertyChanged("IsTopFreeSelected", "IsTopPaidSelected");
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

        public string SelectedFilteringType
        {
            get
            {
                return _selectedFilteringType;
            }
            set
            {
                _selectedFilteringType = value;
                OnPropertyChanged("SelectedFilteringType");
            }
        }

        /// <summary>
        /// StoreCommon.IsFreeFirst picks the starting tab and its filtering value. The request is
        /// then built from that value, so the first load matches the shown tab.
        /// </summary>
        public SubProductListViewProductListViewModel(PageRegionViewModelBase parentRegionViewModel, AStoreSubCategoryProductListRequestArgs args)
        {
            if (StoreCommon.IsFreeFirst)
            {
                this.SelectedFilteringType = "02";
                this.IsTopFreeSelected = true;
            }
            else
            {
                this.SelectedFilteringType = "03";
                this.IsTopPaidSelected = true;
            }

            // A new args object keeps the parent's category ids and names but uses
            // CategoryTopListCount from settings, page "1", the chosen filtering value and "03".
            this._currentArgument = new AStoreSubCategoryProductListRequestArgs(args.CategoryId, args.CategoryName, args.ParentCategoryId, args.ParentCategoryName,
              Properties.Settings.Default.CategoryTopListCount, "1", _selectedFilteringType, "03");
        }

        #region event handler

        /// <summary>
        /// Applies the same service type and request id filter as the page. Matching results go to
        /// the cache of the tab that asked, and are shown only if that tab is still selected.
        /// </summary>
        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            if (e.ServiceType == AStoreServiceRequest.subCategoryProductList && e.RequestID == _requestID)
            {
                if ((e.Model != null) && (e.Model is ProductList))
                {
                    ProductList productItems = (e.Model as ProductList);

                    // The result is cached under the tab that requested it, and that cache is what
                    // the next switch back to that tab shows without reloading.
                    if (_requestedFilteringType == "02")
                    {
                        _listFreeItems = productItems;
                    }
                    else
                    {
                        _listPaidItems = productItems;
                    }

                    // Example: the free tab loads ("02" requested), then the user switches to a
                    // cached paid tab. When the "02" reply arrives it fills _listFreeItems but is
                    // not shown, because "03" is selected.
                    if (_requestedFilteringType == this.SelectedFilteringType)
                    {
                        ListItems = productItems;
                    }
                }

                base.OnModelLoaded(sender, e);
            }
        }

        public override void LoadModel()
        {
            this.ListItems = null;
            // Captured before the request is sent, so a tab switch during the load cannot change
            // which cache the reply lands in.
            _requestedFilteringType = this.SelectedFilteringType;
            base.LoadModel();
        }

        public override void Activate()
        {
            // The phone-change subscription is added only when _canActivate is true. DeActivate
            // removes it regardless.
            if (_canActivate)
            {
                if (ManagedViewModelBase.Manager != null)
                {
                    ManagedViewModelBase.Manager.SelectedPhoneChanged += new EventHandler<SelectedPhoneChangedArgs>(Manager_SelectedPhoneChanged);
                }
            }
            base.Activate();
        }

        public override void DeActivate()
        {
            if (ManagedViewModelBase.Manager != null)
            {
                ManagedViewModelBase.Manager.SelectedPhoneChanged -= new EventHandler<SelectedPhoneChangedArgs>(Manager_SelectedPhoneChanged);
            }
            base.DeActivate();
        }


        /// <summary>
        /// Only the caches are dropped. The list on screen stays until the next tab switch, which
        /// then has to reload.
        /// </summary>
        private void Manager_SelectedPhoneChanged(object sender, SelectedPhoneChangedArgs e)
        {
            _listFreeItems = null;
            _listPaidItems = null;
        }

        /// <summary>
        /// Item clicks go to the base class's GoToDetailView.
        /// </summary>
        private void OnItemClick(object param)
        {
            base.GoToDetailView(param);
        }

        /// <summary>
        /// Selects the free tab. It serves the cache if one exists, otherwise it loads, and it sets
        /// Status before LoadModel so the request carries the new filter.
        /// </summary>
        private void OnTopFreeSelect(object param)
        {
            this.SelectedFilteringType = "02";
            // Cleared first so the other tab's items are never shown under this tab while loading.
            this.ListItems = null;

            AStoreSubCategoryProductListRequestArgs args = (_currentArgument as AStoreSubCategoryProductListRequestArgs);

            if (args != null)
            {
                args.Status = this.SelectedFilteringType;

                if (_listFreeItems == null)
                {
                    LoadModel();                    
                }
                else
                {
                    this.ListItems = _listFreeItems;
                }
            }

            // Set last and outside the args check, so the tab highlight changes even when no list
            // is served.
            this.IsTopFreeSelected = true;
        }
        /// <summary>
        /// Mirror of OnTopFreeSelect, using "03" and the paid cache.
        /// </summary>
        private void OnTopPaidSelect(object param)
        {
            this.SelectedFilteringType = "03";
            this.ListItems = null;

            AStoreSubCategoryProductListRequestArgs args = (_currentArgument as AStoreSubCategoryProductListRequestArgs);

            if (args != null)
            {
                args.Status = this.SelectedFilteringType;

                if (_listPaidItems == null)
                {
                    LoadModel();
                }
                else
                {
                    this.ListItems = _listPaidItems;
            	}    
            }

            this.IsTopPaidSelected = true;
        }

        #endregion

        #region Dispose

        protected override void OnDispose()
        {
            this.ListItems = null;
        }

        #endregion
    }

    /// <summary>
    /// A layer popup listing the products a coupon applies to. It holds its own sort and page
    /// state, with every change reloaded through DoJob.
    /// </summary>
    public class ViewEligibleItemsViewModel : LayerPopupViewModelBase
    {
        #region Variables

        private string _totalCount = string.Empty;
        /// <summary>
        /// Starts at "0" while _totalCount starts empty. OnModelLoaded sets both to the same value.
        /// </summary>
        private string _totalItemCount = "0";
        private string _currentSortingType = string.Empty;
        private string _currentPageNumber = string.Empty;

        /// <summary>
        /// Both start as empty collections, so bindings have a non-null source before the first
        /// response.
        /// </summary>
        private IEnumerable<Product> _productList = new ObservableCollection<Product>();
        private ObservableCollection<EligibleCoupon> _eligibleCoupons = new ObservableCollection<EligibleCoupon>();

        private EligibleCoupon _eligibleCoupon;

        private List<AStoreListSortingType> _sortingTypes;
        /// <summary>
        /// Stays null when the constructor receives args of another type.
        /// </summary>
        private AStoreEligibleCouponListRequestArgs _currentArgs;

        private RelayCommand _sortByChangedCommand;
        private RelayCommand _listPagingChangedCommand;

        #endregion

        #region Initialize

        /// <summary>
        /// Loads only when args is an AStoreEligibleCouponListRequestArgs. Activate runs before
        /// LoadModel, so the popup is active when the first request is sent.
        /// </summary>
        public ViewEligibleItemsViewModel(AStoreManagedArgs args)
        {
            this.LayerPopupTitle = StringResource.AppProductsHeader;
            AStoreEligibleCouponListRequestArgs requestArgs = args as AStoreEligibleCouponListRequestArgs;

            if (requestArgs != null)
            {
                _currentArgs = requestArgs;
                this.InitializeListSetting(requestArgs);
                this.Activate();
                this.LoadModel();
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Lazily created, like the commands of the page view model.
        /// </summary>
        public ICommand ListPagingChangedCommand
        {
            get
            {
                if (_listPagingChangedCommand == null)
                {
                    _listPagingChangedCommand = new RelayCommand((param) =>
                    {
                        OnListPagingChanged(param);
                    });
                }

                return _listPagingChangedCommand;
            }
        }

        public ICommand SortByChangedCommand
        {
            get
            {
                if (_sortByChangedCommand == null)
                {
                    _sortByChangedCommand = new RelayCommand((param) =>
                    {
                        OnListSortingChanged(param);
                    });
                }

                return _sortByChangedCommand;
            }
        }

        #endregion

        #region Common Properties

        /// <summary>
        /// The setter raises no notification. OnModelLoaded keeps the same collection and uses
        /// Clear and Add, so the view is updated through the collection's own change events.
        /// </summary>
        public ObservableCollection<EligibleCoupon> EligibleCoupons
        {
            get
            {
                return _eligibleCoupons;
            }
            set
            {
                _eligibleCoupons = value;
            }
        }

        public EligibleCoupon EligibleCoupon
        {
            get
            {
                return _eligibleCoupon;
            }
            set
            {
                _eligibleCoupon = value;
                OnPropertyChanged("EligibleCoupon");
            }
        }

        public IEnumerable<Product> ProductList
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

        public string TotalCount
        {
            get
            {
                return _totalCount;
            }
            set
            {
                _totalCount = value;
                OnPropertyChanged("TotalCount");
            }
        }

        public string TotalItemCount
        {
            get
            {
                return _totalItemCount;
            }
            set
            {
                _totalItemCount = value;
                OnPropertyChanged("TotalItemCount");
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

        public string CurrentSortingType
        {
            get
            {
                return _currentSortingType;
            }
            set
            {
                _currentSortingType = value;
                OnPropertyChanged("CurrentSortingType");
            }
        }
        public List<AStoreListSortingType> SortingTypes
        {
            get
            {
                return _sortingTypes;
            }
        }

        #endregion

        #region Extending Methods

        /// <summary>
        /// Handles only eligibleCouponList responses with the current request id. It fills the
        /// products, the coupon and the counts from one EligibleCouponList.
        /// </summary>
        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            if (e.ServiceType == AStoreServiceRequest.eligibleCouponList && e.RequestID == _requestID)
            {
                if ((e.Model != null) && (e.Model is EligibleCouponList))
                {
                    EligibleCouponList eligibleCouponList = (e.Model as EligibleCouponList);

                    if (eligibleCouponList != null)
                    {
                        this.ProductList = eligibleCouponList.ProductList.Products;
                        this.EligibleCoupon = eligibleCouponList.CouponInfo;
                        // Both count properties receive the same TotalCount string through the
                        // chained assignment.
                        this.TotalCount = this.TotalItemCount = eligibleCouponList.TotalCount;

                        // The collection is reset to exactly one item, the loaded coupon, so a
                        // list-bound view shows that single coupon.
                        this.EligibleCoupons.Clear();
                        this.EligibleCoupons.Add(this.EligibleCoupon);
                    }
                }

                base.OnModelLoaded(sender, e);
            }
        }

        /// <summary>
        /// Unlike the page view model, there is no age gate and no product list is passed. The
        /// popup navigates to DirectProductDetail and then closes itself.
        /// </summary>
        protected override void GoToDetailView(object param)
        {
            // Product item click -> go product detail view
            if (param != null && param is Product)
            {
                Product item = param as Product;

                AStoreProductDetailRequestArgs args = new AStoreProductDetailRequestArgs(
                    item.ProductID, item.ProductName, item.CategoryID, item.CategoryName, item.RestrictedAge);

                this.Navigate(PageName.DirectProductDetail, args);
                this.Close(null);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds the fixed sorting list, including "04", and seeds the displayed page and sort
        /// from the request.
        /// </summary>
        private void InitializeListSetting(AStoreEligibleCouponListRequestArgs args)
        {
            List<AStoreListSortingType> sortingTypes = new List<AStoreListSortingType>();

            sortingTypes.Add(new AStoreListSortingType("02", StringResource.AlphabetStr));
            sortingTypes.Add(new AStoreListSortingType("03", StringResource.AQuavilorApps144));
            sortingTypes.Add(new AStoreListSortingType("04", StringResource.LowPriceStr));
            sortingTypes.Add(new AStoreListSortingType("06", StringResource.MostRecentStr));
            sortingTypes.Add(new AStoreListSortingType("07", StringResource.HighPriceStr));

            // SortingTypes has no setter, so this list stays fixed for the popup's lifetime.
            this._sortingTypes = sortingTypes;

            // current setting
            this.CurrentPageNumber = args.PageNo;
            this.CurrentSortingType = args.SortBy;
        }

        /// <summary>
        /// Accepts any non-null string, including empty, with no same-value check, so clicking the
        /// current page reloads it.
        /// </summary>
        private void OnListPagingChanged(object param)
        {
            string pageNumber = param as string;

            if (pageNumber != null)
            {
                this._currentArgs.PageNo = this.CurrentPageNumber = pageNumber;
                LoadModel();
            }
        }

        private void OnListSortingChanged(object param)
        {
            string sortingType = param as string;

            if (sortingType != null)
            {
                // Unlike the page view model, a sort change keeps the current page number instead
                // of resetting it to "1".
                this._currentArgs.SortBy = this.CurrentSortingType = sortingType;
                LoadModel();
            }
        }
        
        /// <summary>
        /// IsLoading is raised before the job starts, so the view shows its loading state while the
        /// request is out.
        /// </summary>
        private void LoadModel()
        {
            this.IsLoading = true;
            this.DoJob(AStoreManagerJob.EligibleCouponList, _currentArgs);
        }

        #endregion
    }
}
