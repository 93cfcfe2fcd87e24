/*
 * Backs a layer popup that lists the products an eligible coupon applies to, with paging and
 * sorting. The constructor keeps the incoming request args, builds the sort options and starting
 * page, then activates and requests the list through LoadModel. Replies come back through
 * OnModelLoaded, which accepts only the matching service and request ID and publishes the
 * products, coupon and total count. Paging and sorting commands write their value into the same
 * args object and reload. Picking a product navigates to its detail page and closes the popup.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Models;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public class ViewEligibleItemsViewModel : LayerPopupViewModelBase
    {
        /// <summary>
        /// One args object is shared by every request: paging and sorting edit it in place, so each
        /// reload sends both the latest page and the latest sort.
        /// </summary>
        private AStoreEligibleCouponListRequestArgs _currentArgs;
        private string _totalCount;
        private string _currentSortingType;
        private string _currentPageNumber;
        ObservableCollection<EligibleCoupon> _eligibleCoupons = new ObservableCollection<EligibleCoupon>();
        IEnumerable<Product> _productList = new ObservableCollection<Product>();
        private List<AStoreListSortingType> _sortingTypes;
        private EligibleCoupon _eligibleCoupon;

        private RelayCommand _sortByChangedCommand;
        private RelayCommand _listPagingChangedCommand;

        public ICommand ListPagingChangedCommand
        {
            get
            {
                // Created on first access and then reused, so the view always binds to the same
                // command instance.
                return _listPagingChangedCommand ?? (_listPagingChangedCommand = new RelayCommand(OnListPagingChanged));
            }
        }

        public ICommand SortByChangedCommand
        {
            get
            {
                return _sortByChangedCommand ?? (_sortByChangedCommand = new RelayCommand(OnListSortingChanged));
            }
        }

        /// <summary>
        /// The setter raises no change notification; the view sees updates through the collection's
        /// own events when OnModelLoaded clears and refills it.
        /// </summary>
        public ObservableCollection<EligibleCoupon> EligibleCoupons
        {
            get { return _eligibleCoupons; }
            set
            {
                _eligibleCoupons = value;
            }
        }

        public EligibleCoupon EligibleCoupon
        {
            get { return _eligibleCoupon; }
            set
            {
                _eligibleCoupon = value;
                OnPropertyChanged("EligibleCoupon");
            }
        }

        public IEnumerable<Product> ProductList
        {
            get { return _productList; }
            set
            {
                _productList = value;
                OnPropertyChanged("ProductList");
            }
        }

        public string TotalCount
        {
            get { return _totalCount; }
            set
            {
                _totalCount = value;
                OnPropertyChanged("TotalCount");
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
        /// Read-only here and set through the field, so changes to it raise no PropertyChanged.
        /// </summary>
        public string CurrentSortingType
        {
            get { return _currentSortingType; }
        }

        public List<AStoreListSortingType> SortingTypes
        {
            get { return _sortingTypes; }
        }


        public ViewEligibleItemsViewModel(AStoreManagedArgs args)
        {
            LayerPopupTitle = StringResource.AppProductsHeader;
            // Other args types get only the title: no args are stored, no sort options are built
            // and nothing is loaded.
            if (args is AStoreEligibleCouponListRequestArgs)
            {
                _currentArgs = (AStoreEligibleCouponListRequestArgs)args;
                InitializeListSetting((AStoreEligibleCouponListRequestArgs)args);

                Activate();
                LoadModel();
            }
        }

        #region Initializaitons

        private void InitializeListSetting(AStoreEligibleCouponListRequestArgs args)
        {
            List<AStoreListSortingType> result = new List<AStoreListSortingType>();
            // Five options, each pairing a code that becomes SortBy when chosen with a localized
            // label.
            result.Add(new AStoreListSortingType("02", StringResource.AlphabetStr));
            result.Add(new AStoreListSortingType("03", StringResource.AQuavilorApps144));
            result.Add(new AStoreListSortingType("04", StringResource.LowPriceStr));
            result.Add(new AStoreListSortingType("06", StringResource.MostRecentStr));
            result.Add(new AStoreListSortingType("07", StringResource.HighPriceStr));
            _sortingTypes = result;

            // The page goes through the property so the view is notified; sorting has no setter
            // and is stored in the field.
            CurrentPageNumber = args.PageNo;
            _currentSortingType = args.SortBy;
        }
        #endregion

        #region Model

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Drops replies for other services and any reply whose request ID differs from
            // _requestID, and base handling is skipped for them too.
            if (e.ServiceType == AStoreServiceRequest.eligibleCouponList && e.RequestID == _requestID)
            {
                if (e.Model != null && e.Model is EligibleCouponList)
                {
                    EligibleCouponList content = e.Model as EligibleCouponList;

                    if (content != null)
                    {
                        ProductList = content.ProductList.Products;
                        EligibleCoupon = content.CouponInfo;
                        TotalCount = content.TotalCount;
                        // Clear before Add keeps the collection at one item, the coupon from the
                        // latest reply, however many times the list reloads.
                        EligibleCoupons.Clear();
                        EligibleCoupons.Add(EligibleCoupon);
                    }
                }

                base.OnModelLoaded(sender, e);
            }
        }
        #endregion

        #region OnDetailView

        protected override void GoToDetailView(object param)
        {
            // The as-cast turns a null or non-Product parameter into null, which is then ignored.
            Product selecteditem = param as Product;

            if (selecteditem != null)
            {
                AStoreProductDetailRequestArgs newArgs = new AStoreProductDetailRequestArgs(
               selecteditem.ProductID, selecteditem.ProductName, selecteditem.CategoryID, selecteditem.CategoryName);

                // Navigation starts before the popup closes itself.
                Navigate(PageName.DirectProductDetail, newArgs);

                Close(null);
            }
        }
        #endregion

        #region Sorting, Filtering

        private void OnListPagingChanged(object param)
        {
            // Example: param "3" sets PageNo and CurrentPageNumber to "3" and reloads page 3 with
            // the SortBy already in _currentArgs.
            string pageNoStr = param as string;
            if (pageNoStr != null)
            {
                _currentArgs.PageNo = CurrentPageNumber = pageNoStr;
                LoadModel();
            }
        }


        private void OnListSortingChanged(object param)
        {
            if (param == null)
                return;

            string sortingTypeStr = param as string;
            if (sortingTypeStr != null)
            {
                // A new sort order keeps the current PageNo; only SortBy and the stored sort type
                // change before reloading.
                _currentArgs.SortBy = _currentSortingType = sortingTypeStr;
                LoadModel();
            }
        }
        #endregion
        public void LoadModel()
        {
            // IsLoading is raised before the job starts; the reply is handled in OnModelLoaded.
            IsLoading = true;
            DoJob(AStoreManagerJob.EligibleCouponList, _currentArgs);
        }
    }
}
