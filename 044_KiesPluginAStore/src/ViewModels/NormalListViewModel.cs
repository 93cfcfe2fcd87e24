using System;
using System.Collections.Generic;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Interfaces;
using Kies.Plugin.AStore.Models;
using System.Windows;
using System.Windows.Input;
using Kies.MVVM;
using Kies.Plugin.AStore.Properties;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    /// <summary>
    /// 일반 리스트 ( See All ) ViewModel
    /// </summary>
    public partial class NormalListViewModel : PageViewModelBase, IAStorePageArgsInit
    {
        #region Fields

        // PageNumber Field
        private String _currentPageNumber = string.Empty;

        // SortingType Field
        private String _currentSortingType = string.Empty;

        // FilteringType Field
        private String _currentFilteringType = string.Empty;

        // Global Free Notify Field
        private bool _globalFreeNotify;

        // PagingControl Visibility
        private Visibility _pagingControlVisibility = Visibility.Collapsed;

        // ListSettingControl Visibility
        private Visibility _listSettingControlVisibility = Visibility.Collapsed;

        // SortingControl Visibility
        private Visibility _sortingVisibility = Visibility.Collapsed;

        // 현재 화면모드
        private double _currentDisplayMode;

        // ProductList
        private ProductList _products;

        // SortingInfo Collection
        private List<AStoreListSortingType> _sortingTypes;

        // Paid 정렬 방식
        private List<AStoreListSortingType> _sortingTypesPaid;

        // Free 정렬 방식
        private List<AStoreListSortingType> _sortingTypesFree;

        #endregion

        #region RelayCommand - don't modify

        private ICommand _listPagingChangedCommand; /* 리스트 번호 선택시 */
        private ICommand _listSortingChangedCommand; /* 리스트 정렬 선택시 */
        private ICommand _listFilteringChangedCommand; /* 리스트 필터 선택시 */

        #endregion

        #region Properties

        /// <summary>
        /// 현재 화면모드 ( 1 : Phone / 2 : Tablet ) 
        /// </summary>
        public double CurrentDisplayMode
        {
            get
            {
                // Set to 1 (phone) in InitializeListSetting and assigned nowhere else, so this
                // always reads 1.
                return this._currentDisplayMode;
            }
        }

        /// <summary>
        /// 0 - 무료앱 우선노출
        /// 1 - 유료앱 우선노출
        /// 별도문구 표시 당장에 사용하지 않음
        /// </summary>
        public bool IsFreeFirst
        {
            // Reads shared StoreCommon state on every access. No change notification is raised
            // when that state changes.
            get { return Kies.Plugin.AStore.Models.CommonResource.StoreCommon.IsFreeFirst; }
        }

        /// <summary>
        /// 현재 정렬 방식
        /// </summary>
        public String CurrentSortingType
        {
            get { return this._currentSortingType; }
            private set
            {
                this._currentSortingType = value;
                OnPropertyChanged("CurrentSortingType");
            }
        }

        /// <summary>
        /// ListPagingChanged Command
        /// </summary>
        public ICommand ListPagingChangedCommand
        {
            get
            {
                // Created on first read and reused for every later read.
                if (this._listPagingChangedCommand == null)
                    this._listPagingChangedCommand = new RelayCommand((param) =>
                    {
                        this.OnListPagingChanged(param);
                    });
                return this._listPagingChangedCommand;
            }
        }

        /// <summary>
        /// ListSortingChanged Command
        /// </summary>
        public ICommand ListSortingChangedCommand
        {
            get
            {
                if (this._listSortingChangedCommand == null)
                    this._listSortingChangedCommand = new RelayCommand((param) =>
                    {
                        this.OnListSortingChanged(param);
                    });
                return this._listSortingChangedCommand;
            }
        }

        /// <summary>
        /// FilteringChanged Command
        /// </summary>
        public ICommand ListFilteringChangedCommand
        {
            get
            {
                if (this._listFilteringChangedCommand == null)
                    this._listFilteringChangedCommand = new RelayCommand((param) =>
                    {
                        this.OnListFilteringChanged(param);
                    });
                return this._listFilteringChangedCommand;
            }
        }

        /// <summary>
        /// 리스트 목록 Property
        /// </summary>
        public ProductList ProductList
        {
            get { return this._products; }
            set
            {
                this._products = value;
                OnPropertyChanged("ProductList");
            }
        }

        /// <summary>
        /// 현재 리스트의 페이지 번호
        /// </summary>
        public String CurrentPageNumber
        {
            get { return this._currentPageNumber; }
            set
            {
                this._currentPageNumber = value;
                OnPropertyChanged("CurrentPageNumber");
            }
        }

        /// <summary>
        /// 현재 필터 타입
        /// </summary>
        public String CurrentFilteringType
        {
            get { return this._currentFilteringType; }
            set
            {
                this._currentFilteringType = value;
                OnPropertyChanged("CurrentFilteringType");
            }
        }

        /// <summary>
        /// 정렬 조건 컬렉션
        /// </summary>
        public List<AStoreListSortingType> SortingTypes
        {
            get
            {
                return this._sortingTypes;
            }
            set
            {
                this._sortingTypes = value;
                OnPropertyChanged("SortingTypes");
            }
        }

        public bool GlobalFreeNotify
        {
            get { return this._globalFreeNotify; }
            set
            {
                this._globalFreeNotify = value;
                OnPropertyChanged("GlobalFreeNotify");
            }
        }


        /// <summary>
        /// 페이징 컨트롤 Visibility
        /// </summary>
        public Visibility PagingControlVisibility
        {
            get { return this._pagingControlVisibility; }
            set
            {
                this._pagingControlVisibility = value;
                OnPropertyChanged("PagingControlVisibility");
            }
        }

        /// <summary>
        /// 목록 정렬 컨트롤 Visibility
        /// </summary>
        public Visibility ListSettingControlVisibility
        {
            get { return this._listSettingControlVisibility; }
            set
            {
                this._listSettingControlVisibility = value;
                OnPropertyChanged("ListSettingControlVisibility");
            }
        }

        /// <summary>
        /// 정렬 ComboBox Visibility (Phone Only)
        /// </summary>
        public Visibility SortingVisibility
        {
            get { return this._sortingVisibility; }
            set
            {
                this._sortingVisibility = value;
                OnPropertyChanged("SortingVisibility");
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="args"></param>
        /// <param name="pageTitle"></param>
        public NormalListViewModel(AStoreSeeAllListRequestArgs args, String pageTitle)
            : base(pageTitle)
        {
            // Sets the current argument
            this._currentArgument = args;
            // Paging and list-setting controls start visible and the sorting combo box starts
            // collapsed.
            this.PagingControlVisibility = Visibility.Visible;
            this.ListSettingControlVisibility = Visibility.Visible;
            this.SortingVisibility = Visibility.Collapsed;

            // Initialize ViewTarget Setting
            this.InitializeListSetting(args);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Binds args with current list available data
        /// </summary>
        public void ArgsInit()
        {
            // Only acts when the current argument is an AStoreProductListRequestArgs. For any
            // other argument type the page number is left as it was.
            AStoreProductListRequestArgs productListRequestArgs = _currentArgument as AStoreProductListRequestArgs;
            if (productListRequestArgs != null)
            {
                // The chained assignment keeps the request and the bound CurrentPageNumber on the
                // same value, "1".
                CurrentPageNumber = productListRequestArgs.PageNo = "1";
            }
        }

        #endregion

        #region ViewModelBase Overrides

        /// <summary>
        /// 리스트 목록 모델을 가져와 ViewModel을 세팅합니다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Only responses for these two services that carry this view model's current request
            // ID are applied. Anything else, including a reply to an earlier request, is dropped
            // without calling the base handler.
            if (e.ServiceType == AStoreServiceRequest.mainNewProductSeeAll ||
                   e.ServiceType == AStoreServiceRequest.mainFeaturedSeeAll)
            {
                if (e.RequestID == this._requestID)
                {
                    // If The Model Is Present Then Set the Model and Page View Destination
                    if ((e.Model is ProductList))
                    {
                        // If the model is not a ProductList, ProductList stays null because
                        // LoadModel cleared it before requesting.
                        ProductList productList = e.Model as ProductList;
                        this.ProductList = productList;
                    }
                    base.OnModelLoaded(sender, e);
                    return;
                }
            }
        }

        /// <summary>
        /// 리스트를 로드합니다.
        /// </summary>
        public override void LoadModel()
        {
            // Cleared first so the previous page's items are not shown while the new request is
            // pending.
            this.ProductList = null;
            base.LoadModel();
        }

        /// <summary>
        /// 리스트를 Dispose
        /// </summary>
        protected override void OnDispose()
        {
            // 리스트 Model Dispose
            this.ProductList = null;
        }

        #endregion

        #region Privates

        /// <summary>
        /// 현재 아규먼트의 리스트 표시 정보를 초기화합니다.
        /// </summary>
        /// <param name="args"></param>
        private void InitializeListSetting(AStoreSeeAllListRequestArgs args)
        {
            this.CurrentPageNumber = args.PageNo;
            this.CurrentSortingType = args.Sortby;
            // Assigns the field directly, so no CurrentFilteringType change notification is raised
            // during construction.
            this._currentFilteringType = args.Status;

            // 1 :폰 화면, 2: 태블릿 화면
            this._currentDisplayMode = 1;    // Phone display mode
        }

        /// <summary>
        /// List 현재 페이지 번호 변경 시 불리는 메서드입니다.
        /// </summary>
        /// <param name="param"></param>
        private void OnListPagingChanged(object param)
        {
            String pageNumber = param as String;
            // Null, empty or non-string parameters are ignored.
            if (!string.IsNullOrEmpty(pageNumber))
            {
                // This is an ordinal string match, so "01" and "1" count as different pages and
                // trigger a reload.
                if (pageNumber == _currentPageNumber)
                {
                    return;
                }

                // Refresh the list if the pageNumber is changed
                AStoreSeeAllListRequestArgs seeAllListRequestArgs = this._currentArgument as AStoreSeeAllListRequestArgs;
                if (seeAllListRequestArgs != null)
                {
                    // If the current argument is not a see-all request, CurrentPageNumber stays
                    // unchanged but LoadModel below still runs.
                    this.CurrentPageNumber = seeAllListRequestArgs.PageNo = pageNumber;
                }

                LoadModel();
            }
        }

        /// <summary>
        /// List 정렬 형식 변경 시 불리는 메서드입니다.
        /// </summary>
        /// <param name="param"></param>
        private void OnListSortingChanged(object param)
        {
            String sortType = param as String;
            if (!string.IsNullOrEmpty(sortType))
            {
                if (sortType == this.CurrentSortingType)
                {
                    return;
                }
                // Refresh the list if the SortType is changed
                AStoreSeeAllListRequestArgs seeAllListRequestArgs = this._currentArgument as AStoreSeeAllListRequestArgs;
                if (seeAllListRequestArgs != null)
                {
                    // A new sort order restarts at page "1", since an old page number would point
                    // into a different ordering.
                    seeAllListRequestArgs.Sortby = this.CurrentSortingType = sortType;
                    // Initializes the pageNumber
                    this.CurrentPageNumber = seeAllListRequestArgs.PageNo = "1";
                }
                LoadModel();
            }
        }

        /// <summary>
        /// List 필터링 변경 시 불리는 메서드입니다. (범주, 유료, 무료)
        /// </summary>
        /// <param name="param"></param>
        private void OnListFilteringChanged(object param)
        {
            String filterType = param as String;
            if (!string.IsNullOrEmpty(filterType))
            {
                if (filterType == this.CurrentFilteringType)
                    return;

                // Refresh the list if Filter Type is changed
                this.CurrentFilteringType = filterType;
                // CurrentFilteringType was already updated above. If the current argument is not a
                // see-all request, its Status keeps the old value and the list is still reloaded.
                AStoreSeeAllListRequestArgs seeAllListRequestArgs = this._currentArgument as AStoreSeeAllListRequestArgs;
                if (seeAllListRequestArgs != null)
                {
                    seeAllListRequestArgs.Status = this.CurrentFilteringType;
                    // Filter "02" switches to the free sort options and replaces sort "04" with
                    // "06" in both the request and CurrentSortingType. Any other filter uses the
                    // paid options and keeps the current sort.
                    if (this.CurrentFilteringType == "02")
                    {
                        this.SortingTypes = this._sortingTypesFree;
                        if (this.CurrentSortingType == "04")
                        {
                            this.CurrentSortingType = seeAllListRequestArgs.Sortby = "06";
                        }
                    }
                    else
                    {
                        this.SortingTypes = this._sortingTypesPaid;
                    }
                    // Initializes the pageNumber
                    this.CurrentPageNumber = seeAllListRequestArgs.PageNo = "1";
                }
                // Runs after Status, Sortby and PageNo have all been updated, so the reload uses
                // the new filter, sort and page together.
                LoadModel();
            }
        }
        #endregion
    }
}
