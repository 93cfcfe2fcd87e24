/*
 * Shows one sub-category's products with paging, sorting and filtering, plus a child list of best
 * products. The constructor keeps the request arguments in the base field _currentArgument, builds
 * the sort options and initial state, and creates the child with the same arguments object. The
 * paging, sorting and filtering commands edit that shared object in place and call base.LoadModel
 * to request again. OnModelLoaded accepts only replies that match the service, model type and
 * current request ID, and publishes them as ProductList and Products. LoadModel, Activate,
 * DeActivate and disposal are all forwarded to the child.
 */
using System;
using System.Collections.Generic;

using CalleVex.Common;

using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Controllers.Commons;
using CalleVex.Widget.AStore.Models;

using static CalleVex.Widget.AStore.Models.CommonResource;
using CalleVex.Widget.AStore.Controllers.Utils;

using System.Windows;
using System.Windows.Input;

using CalleVex.UI.Common;


namespace CalleVex.Widget.AStore.ViewModels
{
    public class SubProductListViewModel : PageRegionViewModelBase
    {
        private String _currentPageNumber;
        private String _currentSortingType;
        private String _currentFilteringType;
        /// <summary>
        /// Starts at 1.0 and is changed only by the display mode command. It raises no change
        /// notification.
        /// </summary>
        private Double _currentDisplayMode;
        
        /// <summary>
        /// Becomes visible only in the global free store when filter "03" is chosen. Any other
        /// filter collapses it again.
        /// </summary>
        private Visibility _globalFreeNotify = Visibility.Collapsed;

        private List<AStoreListSortingType> _sortingTypes;
        private SubProductListViewProductListViewModel _bestSubProductListViewModel;

        #region Public Properties
        public SubProductListViewProductListViewModel SubBestProductListViewModel
        {
            get { return _bestSubProductListViewModel; }
        }

        private IEnumerable<Product> _products;
        private ProductList _productList;
        private RelayCommand _listPagingChangedCommand;
        private RelayCommand _listSortingChangedCommand;
        private RelayCommand _listFilteringChangedCommand;
        private RelayCommand _listDisplayModeChangedCommand;

        public ICommand ListPagingChangedCommand
        {
            get { return _listPagingChangedCommand ?? (_listPagingChangedCommand = new RelayCommand(param => this.OnListPagingChanged(param))); }            
        }

        public ICommand ListSortingChangedCommand
        {
            get { return _listSortingChangedCommand ?? (_listSortingChangedCommand = new RelayCommand(param => this.OnListSortingChanged(param))); }            
        }

        public ICommand ListFilteringChangedCommand
        {
            get { return _listFilteringChangedCommand ?? (_listFilteringChangedCommand = new RelayCommand(param => this.OnListFilteringChanged(param))); }            
        }

        public ICommand ListDisplayModeChangedCommand
        {
            get { return _listDisplayModeChangedCommand ?? (_listDisplayModeChangedCommand = new RelayCommand(param => this.OnListDisplayModeChanged(param))); }
        }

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

        public String CurrentPageNumber
        {
            get { return _currentPageNumber; }
            set
            {
                _currentPageNumber = value;
                OnPropertyChanged("CurrentPageNumber");
            }
        }

        /// <summary>
        /// The sort, filter and display mode getters are read-only and raise no notification, so
        /// bindings do not refresh when commands change them.
        /// </summary>
        public String CurrentSortingType
        {
            get { return _currentSortingType; }            
        }

        public String CurrentFilteringType
        {
            get { return _currentFilteringType; }
        }

        public Double CurrentDisplayMode
        {
            get { return _currentDisplayMode; }
        }

        public List<AStoreListSortingType> SortingTypes
        {
            get { return _sortingTypes; }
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
        #endregion

        public SubProductListViewModel(AStoreSubCategoryProductListRequestArgs args)
        {
            // The handlers below cast this to AStoreSubCategoryProductListRequestArgs and change
            // it in place. The child created below receives the same object.
            _currentArgument = args;

            InitializeListSetting(args);

            _bestSubProductListViewModel = new SubProductListViewProductListViewModel(this, args);
        }

        ~SubProductListViewModel()
        {
        }

        #region Override Methods
        /// <summary>
        /// Cleanup managed resources
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            // The base class is disposed first, then the child, if it exists.
            if (_bestSubProductListViewModel != null)
                _bestSubProductListViewModel.Dispose();
        }

        public override void LoadModel()
        {
            // The list is requested first, then the child's best-product list.
            base.LoadModel();
            _bestSubProductListViewModel.LoadModel();
        }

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
        #endregion

        #region Private Methods
        /// <summary>
        /// 정렬순서 및 필터 정보 초기화
        /// </summary>
        /// <param name="args"></param>
        private void InitializeListSetting(AStoreSubCategoryProductListRequestArgs args)
        {
            // This local hides the field until it is assigned at the end. In the global free
            // store, "04" is left out, so only four options remain: "02", "03", "06" and "07".
            List<AStoreListSortingType> _sortingTypes = new List<AStoreListSortingType>();
            _sortingTypes.Add(new AStoreListSortingType("02", CommonResource.StringResource.AlphabetStr));
            _sortingTypes.Add(new AStoreListSortingType("03", CommonResource.StringResource.AQuavilorApps144));
            if (!IsGlobalFreeStore)
                _sortingTypes.Add(new AStoreListSortingType("04", CommonResource.StringResource.LowPriceStr));

            _sortingTypes.Add(new AStoreListSortingType("06", CommonResource.StringResource.MostRecentStr));
            _sortingTypes.Add(new AStoreListSortingType("07", CommonResource.StringResource.HighPriceStr));
            this._sortingTypes = _sortingTypes;

            // Only the page number goes through a notifying property. Sort and filter are written
            // straight to their fields.
            this.CurrentPageNumber = args.PageNo;
            _currentSortingType = args.Sortby;
            _currentFilteringType = args.Status;
            _currentDisplayMode = 1.0;
        } 
        #endregion

        #region ViewModelBase Callback
        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // The request ID check drops replies to earlier requests, for example when the page
            // changes twice before the first reply arrives.
            if (e.ServiceType == AStoreServiceRequest.subCategoryProductList && e.Model is ProductList && e.RequestID == _requestID)
            {
				ProductList productList = e.Model as ProductList;
				ProductList = productList;
				Products = productList.Products;
				base.OnModelLoaded(sender, e);
			}
        } 
        #endregion

        #region Command Handler
        private void OnListPagingChanged(object param)
        {
            // A parameter that is not a string is ignored, and nothing is reloaded.
            string pageNumber = param as string;
            if (pageNumber != null)
            {
                CurrentPageNumber = pageNumber;
                AStoreSubCategoryProductListRequestArgs requestParameter = _currentArgument as AStoreSubCategoryProductListRequestArgs;
                requestParameter.PageNo = CurrentPageNumber;
                base.LoadModel();
            }
        }

        private void OnListSortingChanged(object param)
        {
            if (param == null)
                return;

            string sortingType = param as string;
            if (sortingType != null)
            {
                // Unlike filtering, sorting keeps the current page. For example, page "3" stays
                // "3" under the new order.
                _currentSortingType = sortingType;
                AStoreSubCategoryProductListRequestArgs requestParameter = (AStoreSubCategoryProductListRequestArgs)_currentArgument;
                requestParameter.Sortby = _currentSortingType;
                base.LoadModel();
            }
        }

        private void OnListFilteringChanged(object param)
        {
            string filteringType = param as string;
            if (filteringType != null)
            {
                _currentFilteringType = filteringType;
                AStoreSubCategoryProductListRequestArgs requestParameter = (AStoreSubCategoryProductListRequestArgs)_currentArgument;
                requestParameter.Status = _currentFilteringType;
                // The page is reset to "1" before LoadModel is called, so the reload carries it.
                CurrentPageNumber = requestParameter.PageNo = "1";
                // For example, in the global free store, filter "03" updates Status to "03" and
                // the page to "1", then shows the notice without reloading. The list keeps its old
                // products until the next load.
                if (IsGlobalFreeStore && filteringType.Equals("03"))
                    GlobalFreeNotify = Visibility.Visible;
                else
                {
                    GlobalFreeNotify = Visibility.Collapsed;
                    base.LoadModel();
                }
            }
        }

        private void OnListDisplayModeChanged(object param)
        {
            // An unboxing cast needs a boxed double, so any other parameter type throws
            // InvalidCastException. Changing the display mode does not reload anything.
            _currentDisplayMode = (Double)param;
        }
        #endregion
    }
}
