/*
 * Backs a popup that lists the products a coupon applies to. The constructor stores the request
 * arguments, builds the sort options, activates the popup and requests the first page through
 * LoadModel, which sends _currentArgs with an eligible-coupon-list job. Paging and sort changes
 * write the new value into local state and into _currentArgs, then call LoadModel again.
 * OnModelLoaded applies only the matching response. Choosing a product navigates to its detail
 * page and closes the popup.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Interfaces;
using CalleVex.Widget.AStore.Models;
using static CalleVex.Widget.AStore.Models.CommonResource;

namespace CalleVex.Widget.AStore.ViewModels
{
    public class ViewEligibleItemsViewModel : PopupViewModelBase, IAStoreModelLoadable
    {
        #region Fields
        private AStoreEligibleCouponListRequestArgs _currentArgs;
        private string _totalCount;
        private string _currentSortingType;
        private string _currentPageNumber;
        /// <summary>
        /// OnModelLoaded clears and refills this one instance rather than replacing it, and the
        /// EligibleCoupons setter raises no notification, so replacing the collection from outside
        /// would not refresh bindings.
        /// </summary>
        private ObservableCollection<EligibleCoupon> _eligibleCoupons = new ObservableCollection<EligibleCoupon>();
        private List<AStoreListSortingType> _sortingTypes;
        private EligibleCoupon _eligibleCoupon;
        private IEnumerable<Product> _productList = new ObservableCollection<Product>();
        #endregion

        #region Commands
        private RelayCommand _sortByChangedCommand;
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

        private RelayCommand _listPagingChangedCommand;
        public ICommand SortByChangedCommand
        {
            get
            {
                if (_sortByChangedCommand == null)
                {
                    _sortByChangedCommand = new RelayCommand((param) => OnListSortingChanged(param));
                }

                return _sortByChangedCommand;
            }
        }
        #endregion
        #region Properties

        public SubFrame KiesSubFrame { get; set; }

        public ObservableCollection<EligibleCoupon> EligibleCoupons
        {
            get { return _eligibleCoupons; }
            set { _eligibleCoupons = value; }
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
                this.OnPropertyChanged("EligibleCoupon");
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
                this.OnPropertyChanged("ProductList");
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
                this.OnPropertyChanged("TotalCount");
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
                this.OnPropertyChanged("CurrentPageNumber");
            }
        }

        public string CurrentSortingType
        {
            get
            {
                return _currentSortingType;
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
        #region Constructor
        /// <summary>
        /// _currentArgs must be assigned before LoadModel, which sends it with the job; Activate
        /// runs before the first load is requested.
        /// </summary>
        public ViewEligibleItemsViewModel(AStoreEligibleCouponListRequestArgs args)
        {
            _currentArgs = args;
            InitializeListSetting(args);
            this.Activate();
            this.LoadModel();

        }
        #endregion
        #region Public Interfaces

        private void InitializeListSetting(AStoreEligibleCouponListRequestArgs args)
        {
            List<AStoreListSortingType> sortBys = new List<AStoreListSortingType>();
            sortBys.Add(new AStoreListSortingType("02", CommonResource.StringResource.AlphabetStr));
            sortBys.Add(new AStoreListSortingType("03", CommonResource.StringResource.AQuavilorApps144));
            // Unlike NormalListViewModel, this list always offers the low-price option "04".
            sortBys.Add(new AStoreListSortingType("04", CommonResource.StringResource.LowPriceStr));
            sortBys.Add(new AStoreListSortingType("06", CommonResource.StringResource.MostRecentStr));
            sortBys.Add(new AStoreListSortingType("07", CommonResource.StringResource.HighPriceStr));
            _sortingTypes = sortBys;

            // These are written to fields directly, so no PropertyChanged is raised for the
            // initial page and sort values.
            _currentPageNumber = args.PageNo;
            _currentSortingType = args.SortBy;
        }

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            if (e.ServiceType == AStoreServiceRequest.eligibleCouponList)
            {
                // Responses of another service type, or with a RequestID other than _requestID,
                // are ignored, so only the latest request updates the popup.
                if (e.Model is EligibleCouponList && e.RequestID == _requestID)
                {
                    EligibleCouponList eligibles = e.Model as EligibleCouponList;


                    // Each accepted response replaces the product list, the coupon and the total
                    // count. EligibleCoupons is cleared and given this one coupon, so after a load
                    // it never holds more than one entry.
                    this.ProductList = eligibles.ProductList.Products;
                    this.EligibleCoupon = eligibles.CouponInfo;
                    this.TotalCount = eligibles.TotalCount;
                    EligibleCoupons.Clear();
                    EligibleCoupons.Add(this.EligibleCoupon);
                    base.OnModelLoaded(sender, e);
                }
            }
        }
        #endregion

        /// <summary>
        /// Parameters that are not a Product are ignored. For a Product, the popup first navigates
        /// to its detail page and then closes itself.
        /// </summary>
        protected override void GoToDetailView(object param)
        {
            Product target = param as Product;
            if (target != null)
            {
                AStoreProductDetailRequestArgs args = new AStoreProductDetailRequestArgs(target.ProductID, target.ProductName, target.CategoryID, target.CategoryName);
                Navigate(PageName.DirectProductDetail, args);
                ClosePopup();
            }
        }

        private void OnListPagingChanged(object param)
        {
            string value = param as string;
            if (value == null)
            {
                return;
            }
            // The assignment chain sets CurrentPageNumber first, which raises its notification,
            // then copies the same value into the request arguments before reloading.
            _currentArgs.PageNo = CurrentPageNumber = value;

            this.LoadModel();
        }

        /// <summary>
        /// The sort code goes into the field and the arguments, but CurrentSortingType raises no
        /// notification, and the page number stays as it was.
        /// </summary>
        private void OnListSortingChanged(object param)
        {
            if (param == null)
                return;

            string value = param as string;
            if (value == null)
            {
                return;
            }
            _currentArgs.SortBy = _currentSortingType = value;

            this.LoadModel();
        }


        public void LoadModel()
        {
            DoJob(AStoreManagerJob.EligibleCouponList, _currentArgs);
        }
    }
}
