/*
 * Backs a paged, sortable, filterable product list page for a store category. The constructor
 * keeps the request arguments, builds two sort-option lists and picks one, and creates a nested
 * best-products view model. LoadModel, Activate, DeActivate and disposal are forwarded to that
 * nested model. The three bound commands edit the shared request arguments in place (page, sort
 * code or status code), blank the shown list and call base.LoadModel(). OnModelLoaded accepts only
 * a category product list result whose request id matches, and choosing a product navigates to the
 * detail page with the current list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;          // INotifyPropertyChanged
using System.Windows;
using System.Windows.Input;
using Kies.MVVM;
using System.Windows.Resources;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Controllers.API;
using Kies.Plugin.AStore.Controllers.Utils;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public class ProductListViewModel : PageRegionViewModelBase
    {

        #region Command for Product List View

        /// <summary>
        /// Each command is created the first time its property is read, and the same instance is
        /// returned afterwards.
        /// </summary>
        private ICommand _listPagingChangedCommand;
        private ICommand _listSortingChangedCommand;
        private ICommand _listFilteringChangedCommand;

        public ICommand ListPagingChangedCommand
        {
            get
            {
                if (_listPagingChangedCommand == null)
                {
                    _listPagingChangedCommand = new RelayCommand(param => this.OnListPagingChanged(param));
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
                    _listSortingChangedCommand = new RelayCommand(param => this.OnListSortingChanged(param));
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
                    _listFilteringChangedCommand = new RelayCommand(param => this.OnListFilteringChanged(param));
                }

                return _listFilteringChangedCommand;
            }
        }

        #endregion


        #region Properties

        private bool _selectTopFreeList;

        /// <summary>
        /// Raises change notifications for both this and SelectTopPaidList, because the paid flag
        /// is computed as its negation; an equal value returns early with no notification.
        /// </summary>
        public bool SelectTopFreeList
        {
            get { return _selectTopFreeList; }
            set
            {
                if (this.SelectTopFreeList == value)
                    return;

                _selectTopFreeList = value;

                OnPropertyChanged("SelectTopFreeList", "SelectTopPaidList");
            }
        }

        /// <summary>
        /// Has no field of its own: setting true stores false in SelectTopFreeList, so the two
        /// flags are never both true.
        /// </summary>
        public bool SelectTopPaidList
        {
            get { return !this.SelectTopFreeList; }
            set
            {
                this.SelectTopFreeList = !value;
            }
        }

        /// <summary>
        /// Read from StoreCommon on every access, and no change notification is raised here for it.
        /// </summary>
        public bool IsFreeFirst
        {
            get
            {
                return StoreCommon.IsFreeFirst;
            }
        }

        private ProductListViewProductListViewModel _bestProductListViewModel;

        public ProductListViewProductListViewModel BestProductListViewModel
        {
            get { return _bestProductListViewModel; }
        }

        private string _currentPageNumber;

        public string CurrentPageNumber
        {
            get { return _currentPageNumber; }
            set
            {
                _currentPageNumber = value;
                OnPropertyChanged("CurrentPageNumber");
            }
        }

        private string _currentSortingType;

        /// <summary>
        /// Written only through the field, by InitializeListSetting and OnListSortingChanged.
        /// </summary>
        public string CurrentSortingType
        {
            get { return _currentSortingType; }
        }

        private string _currentFilteringType;

        public string CurrentFilteringType
        {
            get { return _currentFilteringType; }
            set
            {
                _currentFilteringType = value;
                OnPropertyChanged("CurrentFilteringType");
            }
        }

        private double _currentDisplayMode;

        /// <summary>
        /// Set to 1 in InitializeListSetting and not changed anywhere else in this class.
        /// </summary>
        public double CurrentDisplayMode
        {
            get { return _currentDisplayMode; }
        }

        /// <summary>
        /// Two candidate sort-option lists; InitializeListSetting and the filtering handler point
        /// SortingTypes at one of them.
        /// </summary>
        private List<AStoreListSortingType> _sortingTypes;
        private List<AStoreListSortingType> _sortingTypesPaid;
        private List<AStoreListSortingType> _sortingTypesFree;

        public List<AStoreListSortingType> SortingTypes
        {
            get { return _sortingTypes; }
            set
            {
                _sortingTypes = value;
                OnPropertyChanged("SortingTypes");
            }
        }

        private IEnumerable<Product> _products;
        private ProductList _productList;

        public IEnumerable<Product> Products
        {
            get { return _products; }
            set
            {
                _products = value;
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

        private bool _globalFreeNotify;

        public bool GlobalFreeNotify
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

        #region Constructor and Destructors

        /// <summary>
        /// Base disposal runs first; the child is then disposed and nulled, so later LoadModel,
        /// Activate or DeActivate calls skip it through their null checks.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();

            if (_bestProductListViewModel != null)
            {
                _bestProductListViewModel.Dispose();
                _bestProductListViewModel = null;
            }
        }

        /// <summary>
        /// The nested view model loads before this one. The list handlers call base.LoadModel()
        /// instead, so a page, sort or filter change does not reload the nested model.
        /// </summary>
        public override void LoadModel()
        {
            if (_bestProductListViewModel != null) _bestProductListViewModel.LoadModel();

            base.LoadModel();
        }

        /// <summary>
        /// Deactivation and activation reach the nested view model first, then the base.
        /// </summary>
        public override void DeActivate()
        {
            if (_bestProductListViewModel != null) _bestProductListViewModel.DeActivate();

            base.DeActivate();
        }

        public override void Activate()
        {
            if (_bestProductListViewModel != null) _bestProductListViewModel.Activate();
            base.Activate();
        }

        /// <summary>
        /// Initialize the new ProductListViewModel class.
        /// </summary>
        public ProductListViewModel(AStoreCategoryProductListRequestArgs args, string pageTitle)
            : base(pageTitle)
        {
            // remind the current request arguemnts
            this._currentArgument = args;

            // initialize the list settings
            this.InitializeListSetting(args);

            // The nested model receives this view model and the same args object that the handlers
            // later edit. SelectTopFreeList then goes from its default false to true, which raises
            // notifications for both top-list flags.
            _bestProductListViewModel = new ProductListViewProductListViewModel(this, args);
            this.SelectTopFreeList = true;
        }

        /// <summary>
        /// Both lists share codes 02, 03, 06 and 07, and only the paid list adds 04.
        /// IsGlobalFreeStore decides the initial choice, while page, sort and status are copied
        /// straight from the args.
        /// </summary>
        private void InitializeListSetting(AStoreCategoryProductListRequestArgs args)
        {
            List<AStoreListSortingType> sortingTypes = new List<AStoreListSortingType>();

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


            if (!IsGlobalFreeStore)
            {
                SortingTypes = _sortingTypesPaid;
            }
            else
            {
                SortingTypes = _sortingTypesFree;
            }

            this.CurrentPageNumber = args.PageNo;
            // Sort and filter are written to their fields, so no notification is raised for them
            // during construction; CurrentPageNumber goes through its setter.
            this._currentSortingType = args.Sortby;
            this._currentFilteringType = args.Status;
            this._currentDisplayMode = 1;
        }

        /// <summary>
        /// Results for other services or other request ids are ignored entirely, base handler
        /// included. On a match both properties are cleared first, so a model that is null or not a
        /// ProductList leaves them null.
        /// </summary>
        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            if ((e.ServiceType == AStoreServiceRequest.categoryProductList) && (e.RequestID == _requestID))
            {
                this.ProductList = null;
                this.Products = null;

                if (e.Model != null)
                {
                    if (e.Model is ProductList)
                    {
                        ProductList productList = e.Model as ProductList;

                        if (productList != null)
                        {
                            this.ProductList = productList;
                            this.Products = productList.Products;
                        }
                    }
                }

                base.OnModelLoaded(sender, e);
            }
        }

        protected override void GoToDetailView(object param)
        {
            if (param == null)
                return;

            Product selectedProduct = param as Product;

            // Non-Product parameters are ignored. The detail args carry the current ProductList
            // along with the product and category ids and names.
            if (selectedProduct != null)
            {
                AStoreProductDetailRequestArgs args = new AStoreProductDetailRequestArgs(
                    selectedProduct.ProductID,
                    selectedProduct.ProductName,
                    selectedProduct.CategoryID,
                    selectedProduct.CategoryName,
                    this.ProductList
                    );

                this.Navigate(PageName.ProductDetail, args);
            }
        }

        /// <summary>
        /// Example: on page "1", param "3" sets args.PageNo and CurrentPageNumber to "3", keeps
        /// sort and filter, shows EmptyProductList and runs the base load. A null or empty param,
        /// or the same page, returns without reloading.
        /// </summary>
        private void OnListPagingChanged(object param)
        {
            string selectedParam = param as string;

            if (string.IsNullOrEmpty(selectedParam))
            {
                return;
            }

            if (selectedParam.Equals(_currentPageNumber))
            {
                return;
            }

            // The shared argument object is edited in place, so the next load uses the new page.
            // If it is not a category list request, only the list is blanked and reloaded.
            AStoreCategoryProductListRequestArgs args = _currentArgument as AStoreCategoryProductListRequestArgs;

            if (args != null)
            {
                this.CurrentPageNumber = args.PageNo = selectedParam;
            }

            // EmptyProductList replaces the old rows until OnModelLoaded sets the matching result.
            this.ProductList = EmptyProductList;
            this.Products = EmptyProductList.Products;

            base.LoadModel();
        }

        /// <summary>
        /// A new sort code also resets the page. Example: switching from "02" to "06" while on page
        /// 4 sets Sortby to "06" and PageNo to "1" before reloading.
        /// </summary>
        private void OnListSortingChanged(object param)
        {
            string selectedParam = param as string;

            if (string.IsNullOrEmpty(selectedParam))
            {
                return;
            }

            if (selectedParam.Equals(_currentSortingType))
            {
                return;
            }

            AStoreCategoryProductListRequestArgs args = _currentArgument as AStoreCategoryProductListRequestArgs;

            if (args != null)
            {
                args.Sortby = this._currentSortingType = selectedParam;
                this.CurrentPageNumber = args.PageNo = "1";
            }

            this.ProductList = EmptyProductList;
            this.Products = EmptyProductList.Products;

            base.LoadModel();
        }


        /// <summary>
        /// Unlike the other handlers, this sets CurrentFilteringType before the args check, so it
        /// changes even when the argument is not a category list request.
        /// </summary>
        private void OnListFilteringChanged(object param)
        {
            string selectedParam = param as string;

            if (string.IsNullOrEmpty(selectedParam))
            {
                return;
            }

            if (selectedParam.Equals(this.CurrentFilteringType))
            {
                return;
            }
            CurrentFilteringType = selectedParam;

            AStoreCategoryProductListRequestArgs args = _currentArgument as AStoreCategoryProductListRequestArgs;

            if (args != null)
            {
                args.Status = this.CurrentFilteringType;

                // Status "02" selects the sort list without code 04, and any other status selects
                // the list that includes it; the page is then reset to 1, as with sorting.
                if (this.CurrentFilteringType.Equals("02"))
                {
                    this.SortingTypes = _sortingTypesFree;
                }
                else
                {
                    this.SortingTypes = _sortingTypesPaid;
                }

                this.CurrentPageNumber = args.PageNo = "1";
            }

            this.ProductList = EmptyProductList;
            this.Products = EmptyProductList.Products;

            base.LoadModel();
        }
        #endregion

    }

}
