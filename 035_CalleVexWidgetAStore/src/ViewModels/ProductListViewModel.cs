/*
 * View model for a category's product list. It holds the paging, sorting, filtering and
 * display-mode settings and takes the loaded ProductList when the matching reply arrives. The
 * constructor stores the request args, builds the sort choices and creates a child best-product
 * view model with the same args; LoadModel, Activate, DeActivate and disposal are forwarded to
 * that child. The commands change the list by writing the new page, sort or filter into the stored
 * args object and then calling base.LoadModel, so the next request carries those settings.
 */
using CalleVex.UI.Common;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace CalleVex.Widget.AStore.ViewModels
{
    public class ProductListViewModel : PageRegionViewModelBase
    {
        #region PageRegionViewModelBase

        #region PageRegionViewModel

        /// <summary>
        /// Page number kept as text, the form it has in the request args; it is reset to "1"
        /// whenever the filter changes.
        /// </summary>
        private string _currentPageNumber;
        private string _currentSortingType;
        private string _currentFilteringType;
        /// <summary>
        /// Starts at 1 (list mode); later values come from the display-mode command as a double.
        /// </summary>
        private double _currentDisplayMode;

        /// <summary>
        /// Sort choices offered to the view, built once in InitializeListSetting.
        /// </summary>
        private List<AStoreListSortingType> _sortingTypes;

        /// <summary>
        /// Created in the constructor and set to null in OnDispose, hence the null checks in the
        /// lifecycle overrides.
        /// </summary>
        private ProductListViewProductListViewModel _bestProductListViewModel;
        private IEnumerable<Product> _products;
        private ProductList _productList;

        private RelayCommand _listPagingChangedCommand;
        private RelayCommand _listSortingChangedCommand;
        private RelayCommand _listFilteringChangedCommand;
        private RelayCommand _listDisplayModeChangedCommand;

        public ProductListViewProductListViewModel BestProductListViewModel
        {
            get { return _bestProductListViewModel; }
        }

        /// <summary>
        /// Each command is created on first access and then reused, so every binding gets the same
        /// instance.
        /// </summary>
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

        public string CurrentPageNumber
        {
            get { return _currentPageNumber; }
            set
            {
                _currentPageNumber = value;
                OnPropertyChanged("CurrentPageNumber");
            }
        }

        /// <summary>
        /// Read-only and changed only by the sorting command, which writes the field directly, so
        /// no PropertyChanged is raised for it.
        /// </summary>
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

        #endregion

        /// <summary>
        /// Shows the global-free notice; it starts collapsed and is switched only by the filtering
        /// command.
        /// </summary>
        Visibility _globalFreeNotify = Visibility.Collapsed;

        public Visibility GlobalFreeNotify
        {
            get { return _globalFreeNotify; }
            set { _globalFreeNotify = value; OnPropertyChanged("GlobalFreeNotify"); }
        }

        /// <summary>
        /// The child is disposed after the base clean-up, and the field is cleared so later
        /// lifecycle calls skip it.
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
        /// The child best-product list loads first, then this list through the base class.
        /// </summary>
        public override void LoadModel()
        {
            if (_bestProductListViewModel != null)
            {
                _bestProductListViewModel.LoadModel();
            }
            base.LoadModel();
        }

        public override void DeActivate()
        {
            if (_bestProductListViewModel != null)
            {
                _bestProductListViewModel.DeActivate();
            }
            base.DeActivate();
        }

        public override void Activate()
        {
            if (_bestProductListViewModel != null)
            {
                _bestProductListViewModel.Activate();
            }
            base.Activate();
        }
        #endregion

        #region [ Constructor ]
        public ProductListViewModel(AStoreCategoryProductListRequestArgs args)
        {
            // The args object goes into the base field _currentArgument, which the commands later
            // change in place.
            _currentArgument = args;

            InitializeListSetting(args);
            _bestProductListViewModel = new ProductListViewProductListViewModel(this, args);
           

        }
        
        ~ProductListViewModel()
        {
  
        }
        #endregion

        #region [  Inner function  ]
        /// <summary>
        /// Sort codes are added in the order "02", "03", "04", "06", "07"; "04" (low price) is left
        /// out in the global free store, giving "02", "03", "06", "07".
        /// </summary>
        private void InitializeListSetting(AStoreCategoryProductListRequestArgs args)
        {

            List<AStoreListSortingType> sortingTypes = new List<AStoreListSortingType>();
            sortingTypes.Add(new AStoreListSortingType("02", Models.CommonResource.StringResource.AlphabetStr));
            sortingTypes.Add(new AStoreListSortingType("03", Models.CommonResource.StringResource.AQuavilorApps144));
            if (!IsGlobalFreeStore)
            {
                sortingTypes.Add(new AStoreListSortingType("04", Models.CommonResource.StringResource.LowPriceStr));
            }
            sortingTypes.Add(new AStoreListSortingType("06", Models.CommonResource.StringResource.MostRecentStr));
            sortingTypes.Add(new AStoreListSortingType("07", Models.CommonResource.StringResource.HighPriceStr));
        

            _sortingTypes = sortingTypes;

            // Only CurrentPageNumber goes through a notifying setter; the sort, filter and display
            // mode are written straight to their fields.
            CurrentPageNumber = args.PageNo;
            _currentSortingType = args.Sortby;
            _currentFilteringType = args.Status;
            _currentDisplayMode = 1; // 처음 시작시 List Mode
        }

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Only a categoryProductList reply carrying a ProductList whose RequestID equals
            // _requestID is taken. Other replies, such as one for an earlier request, are ignored,
            // and base.OnModelLoaded is not called for them.
            if (e.ServiceType == AStoreServiceRequest.categoryProductList
                && e.Model as ProductList != null
                && e.RequestID == _requestID)
            {
                ProductList pl = e.Model as ProductList;
                ProductList = pl;
                Products = pl.Products;

                base.OnModelLoaded(sender, e);
            }
        }

        #endregion

        #region [ Commands ]

        /// <summary>
        /// 현재 SubCategory에 대한 페이지 번호가 변경되었을 때
        /// </summary>
        /// <param name="param">
        /// 변경된 페이지 번호
        /// </param>
        private void OnListPagingChanged(object param)
        {
            // A null or non-string page number is ignored and nothing reloads.
            string syncedCurrentPageNumber = param as string;
            if (syncedCurrentPageNumber != null)
            {
                CurrentPageNumber = syncedCurrentPageNumber;

                AStoreCategoryProductListRequestArgs arg = _currentArgument as AStoreCategoryProductListRequestArgs;
                arg.PageNo = CurrentPageNumber;
                // base.LoadModel reloads only this list; calling this class's LoadModel override
                // would also reload the child best-product list.
                base.LoadModel();
            }
        }

        /// <summary>
        /// 현재 SubCategory에 대한 정렬 방식이 변경되었을 때
        /// </summary>
        /// <param name="param">
        /// 정렬방식의 코드
        /// </param>
        private void OnListSortingChanged(object param)
        {
            // A null sort code returns before anything changes.
            if (param == null)
            {
                return;
            }

            string currentSortby = param as string;
            if (currentSortby != null)
            {
                _currentSortingType = currentSortby;

                AStoreCategoryProductListRequestArgs arg = _currentArgument as AStoreCategoryProductListRequestArgs;
                arg.Sortby = _currentSortingType;

                base.LoadModel();
            }

            Application.Current.Dispatcher.BeginInvoke(new Action(() => { }));

        }

        /// <summary>
        /// 현재 SubCategory에 대한 필터링 방식이 변경되었을 때
        /// </summary>
        /// <param name="param">
        /// 필터링 방식의 코드
        /// </param>
        private void OnListFilteringChanged(object param)
        {
            string currentFilteringType = param as string;
            if (currentFilteringType != null)
            {
                _currentFilteringType = currentFilteringType;

                AStoreCategoryProductListRequestArgs arg = _currentArgument as AStoreCategoryProductListRequestArgs;
                arg.Status = _currentFilteringType;
                CurrentPageNumber = arg.PageNo = "1";

                // Filter "03" in the global free store only shows a notice and does not reload. In
                // every case the page resets to "1", written to both the property and the args,
                // before any reload is started.
                if (IsGlobalFreeStore && currentFilteringType.Equals("03"))
                {
                    GlobalFreeNotify = Visibility.Visible;
                }
                else
                {
                    GlobalFreeNotify = Visibility.Collapsed;
                    base.LoadModel();
                }
            }

            Application.Current.Dispatcher.BeginInvoke(new Action(() => { }));

        }

        /// <summary>
        /// 현재 SubCategory에 대한 표시방식이 변경되었을 때
        /// </summary>
        /// <param name="param">
        /// 표시방식의 종류
        /// </param>
        private void OnListDisplayModeChanged(object param)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() => { }));

            // param must be a boxed double; an int or a string would make the cast throw. The mode
            // is stored without a notification and without a reload.
            _currentDisplayMode = (double)param;
        }
        #endregion
    }

    /// <summary>
    /// Plain holder of list settings in public fields: status, sort code, option code and display
    /// mode, the last a double like CurrentDisplayMode.
    /// </summary>
    public class ListSettingControlStatusArgs
    {
        public ListSettingControlStatus Status;
        public string SortByCode;
        public string OptionCode;
        public double DisplayMode;
    }
}
