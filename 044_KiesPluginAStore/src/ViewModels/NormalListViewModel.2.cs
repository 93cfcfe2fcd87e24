using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Models.CommonResource;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace Kies.Plugin.AStore.ViewModels
{
    /*
        목록 뷰 ( AStoreNormalListViewControl ) 에서 사용
     */
    public class NormalListViewModel : PageViewModelBase
    {
        /// <summary>
        /// Each command handler ignores a null, empty or unchanged parameter, so reselecting the
        /// current page, sort or filter never triggers a reload.
        /// </summary>
        private ICommand _listPagingChangedCommand;
        private ICommand _listSortingChangedCommand;
        private ICommand _listFilteringChangedCommand;

        #region # UI Event Callbacks #

        /*
            목록 데이터 페이징 변경
        */
        public ICommand ListPagingChangedCommand
        {
            get
            {
                if (_listPagingChangedCommand == null)
                    _listPagingChangedCommand = new RelayCommand(param => this.OnListPagingChanged(param));
                return _listPagingChangedCommand;
            }
        }
        /*
            목록 데이터 정렬 변경
        */
        public ICommand ListSortingChangedCommand
        {
            get
            {
                if (_listSortingChangedCommand == null)
                    _listSortingChangedCommand = new RelayCommand(param => this.OnListSortingChanged(param));
                return _listSortingChangedCommand;
            }
        }
        /*
            목록 데이터 필터링 변경
        */
        public ICommand ListFilteringChangedCommand
        {
            get
            {
                if (_listFilteringChangedCommand == null)
                    _listFilteringChangedCommand = new RelayCommand(param => this.OnListFilteringChanged(param));
                return _listFilteringChangedCommand;
            }
        }

        #endregion # UI Event Callbacks #

        #region # Binding Properties #

        private ProductList _products;

        /*
            목록 데이터 바인딩
        */
        public ProductList ProductList
        {
            get
            {
                return this._products;
            }
            set
            {
                this._products = value;
                this.OnPropertyChanged("ProductList");
            }
        }

        /*
            Paid / Free 에 따른 Download 버튼을 Get/Install/Buy now 으로 표기 처리
        */
        public bool IsFreeFirst
        {
            get
            {
                return StoreCommon.IsFreeFirst;
            }
        }
        public string CurrentPageNumber
        {
            get
            {
                return this._currentPageNumber;
            }
            set
            {
                this._currentPageNumber = value;
                this.OnPropertyChanged("CurrentPageNumber");
            }
        }       
        /// <summary>
        /// Read-only for binding; it only changes through the sorting command, so no change
        /// notification is raised for it.
        /// </summary>
        public string CurrentSortingType
        {
            get
            {
                return this._currentSortingType;
            }
        }
        public string CurrentFilteringType
        {
            get
            {
                return this._currentFilteringType;
            }
            set
            {
                this._currentFilteringType = value;
                this.OnPropertyChanged("CurrentFilteringType");
            }
        }        
        /// <summary>
        /// Set to 1 only by the see-all constructor; a list opened from a banner keeps 0.
        /// </summary>
        public double CurrentDisplayMode
        {
            get
            {
                return this._currentDisplayMode;
            }
        }        
        //정렬 목록
        public List<AStoreListSortingType> SortingTypes
        {
            get
            {
                return this._sortingTypes;
            }
            set
            {
                this._sortingTypes = value;
                this.OnPropertyChanged("SortingTypes");
            }
        }
        public bool GlobalFreeNotify
        {
            get
            {
                return this._globalFreeNotify;
            }
            set
            {
                this._globalFreeNotify = value;
                this.OnPropertyChanged("GlobalFreeNotify");
            }
        }
        /// <summary>
        /// 페이징 컨트롤 보이기/숨기기
        /// </summary>
        private Visibility _pagingControlVisibility = Visibility.Collapsed;
        public Visibility PagingControlVisibility
        {
            get
            {
                return _pagingControlVisibility;
            }
            set
            {
                this._pagingControlVisibility = value;
                OnPropertyChanged("PagingControlVisibility");
            }
        }

        /// <summary>
        /// 목록 컨트롤 보이기/숨기기
        /// </summary>
        private Visibility _listSettingControlVisibility = Visibility.Collapsed;
        public Visibility ListSettingControlVisibility
        {
            get
            {
                return _listSettingControlVisibility;
            }
            set
            {
                this._listSettingControlVisibility = value;
                OnPropertyChanged("ListSettingControlVisibility");
            }
        }

        #endregion # Binding Properties #

        #region # Binding Variables #

        //페이지 번호
        private string _currentPageNumber = null;

        //정렬
        private string _currentSortingType = null;

        //필터링 (Paid / Free)
        private string _currentFilteringType = null;

        //화면 출력 타입: 배너 (1)
        private double _currentDisplayMode = 0;

        //정렬 타입 목록
        private List<AStoreListSortingType> _sortingTypes;
        /// <summary>
        /// Free lists leave out the low price option "04"; which list is shown depends on the store
        /// type at start and on the filter afterwards.
        /// </summary>
        private List<AStoreListSortingType> _sortingTypesPaid;
        private List<AStoreListSortingType> _sortingTypesFree;


        // Global Quavilor Only Free
        private bool _globalFreeNotify = false;
        #endregion # Binding Variables #

        #region # Constructors #

        /// <summary>
        /// The see-all list shows paging and sort/filter controls and seeds page, sort and filter
        /// from the request arguments.
        /// </summary>
        public NormalListViewModel(AStoreSeeAllListRequestArgs args, string pageTitle) : base(pageTitle)
        {
            _currentArgument = args;
            PagingControlVisibility = Visibility.Visible;
            ListSettingControlVisibility = Visibility.Visible;
            InitializeListSetting(args);
        }

        /// <summary>
        /// 배너에서 넘어온 목록 페이지를 위해 만들었으니 수정 불가
        /// </summary>
        /// <param name="args"></param>
        /// <param name="pageTitle"></param>
        public NormalListViewModel(AStoreBannerProductListRequestArgs args, string pageTitle) : base(pageTitle)
        {
            _currentArgument = args;
            PagingControlVisibility = Visibility.Collapsed;
            ListSettingControlVisibility = Visibility.Collapsed;
        }

        private void InitializeListSetting(AStoreSeeAllListRequestArgs args)
        {
            _sortingTypesFree = new List<AStoreListSortingType>();
            _sortingTypesPaid = new List<AStoreListSortingType>();

            _sortingTypesFree.Add(new AStoreListSortingType("02", StringResource.AlphabetStr));
            _sortingTypesFree.Add(new AStoreListSortingType("03", StringResource.AQuavilorApps144));
            _sortingTypesFree.Add(new AStoreListSortingType("06", StringResource.MostRecentStr));
            _sortingTypesFree.Add(new AStoreListSortingType("07", StringResource.HighPriceStr));  // 이전 구조에는 없으나 추가함

            _sortingTypesPaid.Add(new AStoreListSortingType("02", StringResource.AlphabetStr));
            _sortingTypesPaid.Add(new AStoreListSortingType("03", StringResource.AQuavilorApps144));
            _sortingTypesPaid.Add(new AStoreListSortingType("04", StringResource.LowPriceStr));
            _sortingTypesPaid.Add(new AStoreListSortingType("06", StringResource.MostRecentStr));
            _sortingTypesPaid.Add(new AStoreListSortingType("07", StringResource.HighPriceStr));

            // A global free store starts with the free sort options; every other store starts with
            // the paid ones.
            if (!IsGlobalFreeStore)
            {
                this.SortingTypes = _sortingTypesPaid;
            }
            else
            {
                this.SortingTypes = _sortingTypesFree;
            }

            this.CurrentPageNumber = args.PageNo;
            this._currentSortingType = args.Sortby;
            this._currentFilteringType = args.Status;
            // Setting the backing fields directly raises no change notification for sort or
            // display mode.
            this._currentDisplayMode = 1;
        }

        #endregion # Constructors #

        /// <summary>
        /// Only results of these three services with a matching request ID are handled, so replies
        /// to an older or foreign request are dropped.
        /// </summary>
        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            if ((e.ServiceType == AStoreServiceRequest.mainNewProductSeeAll) || (e.ServiceType == AStoreServiceRequest.mainFeaturedSeeAll) || (e.ServiceType == AStoreServiceRequest.bannerList))
            {
                if (e.RequestID == _requestID)
                {
                    // The list is cleared first so that a result which is null or not a
                    // ProductList leaves the view empty instead of showing the previous page.
                    ProductList = null;

                    if (e.Model != null && e.Model is ProductList)
                    {
                        ProductList result = e.Model as ProductList;
                        ProductList = result;
                    }

                    base.OnModelLoaded(sender, e);
                }
            }
        }

        #region # Command Handlers #

        private void OnListPagingChanged(object param)
        {
            string pageNumber = param as string;
            if (string.IsNullOrEmpty(pageNumber))
                return;

            if (pageNumber.Equals(this._currentPageNumber))
            {
                return;
            }

            // Only see-all arguments carry a page number; for banner arguments the page number is
            // not updated and the same request is reloaded.
            if (CurrentArgument is AStoreSeeAllListRequestArgs)
            {
                AStoreSeeAllListRequestArgs reqParam = CurrentArgument as AStoreSeeAllListRequestArgs;
                // 항상 페이지 번호 변경 유효
                CurrentPageNumber = reqParam.PageNo = pageNumber;
            }

            // The empty list is shown while the new page loads, so old items do not stay visible
            // next to the new page number.
            ProductList = EmptyProductList;
            LoadModel();
        }
        private void OnListSortingChanged(object param)
        {
            // 내부 데이터 바인딩 - 정렬 설정.
            string ordering = param as string;
            if (string.IsNullOrEmpty(ordering))
                return;

            // The comparison is against the field, so a sort code equal to the current one does
            // nothing.
            if (ordering.Equals(_currentSortingType))
            {
                return;
            }

            if (CurrentArgument is AStoreSeeAllListRequestArgs)
            {
                AStoreSeeAllListRequestArgs reqParam = CurrentArgument as AStoreSeeAllListRequestArgs;
                reqParam.Sortby = _currentSortingType = ordering;

                // 정렬 순서 변경 시 페이지 번호 1로 강제.
                CurrentPageNumber = reqParam.PageNo = "1";
            }

            ProductList = EmptyProductList;
            LoadModel();
        }
        private void OnListFilteringChanged(object param)
        {
            // 내부 데이터 바인딩 - 필터링 설정.
            string filtering = param as string;
            if (string.IsNullOrEmpty(filtering))
                return;

            if (filtering.Equals(CurrentFilteringType))
            {
                return;
            }

            // The filter is stored even when the arguments are not see-all, so a repeat of the
            // same value is still ignored.
            CurrentFilteringType = filtering;

            if (CurrentArgument is AStoreSeeAllListRequestArgs)
            {
                AStoreSeeAllListRequestArgs reqParam = CurrentArgument as AStoreSeeAllListRequestArgs;
                reqParam.Status = CurrentFilteringType;

                // Filter code "02" selects the free sort options; any other code selects the paid
                // ones.
                if (CurrentFilteringType.Equals("02")) // 무료 선택 시
                {
                    // 정렬항목 변경
                    SortingTypes = _sortingTypesFree;
                }
                else
                {
                    // 정렬항목 변경
                    SortingTypes = _sortingTypesPaid;
                }

                // 필터링 순서 변경 시 페이지 번호 1로 강제.
                CurrentPageNumber = reqParam.PageNo = "1";
            }

            ProductList = EmptyProductList;
            LoadModel();
        }

        #endregion # Command Handlers #
    }
}
