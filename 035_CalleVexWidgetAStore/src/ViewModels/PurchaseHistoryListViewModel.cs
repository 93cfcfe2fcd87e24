/*
 * Shows one page of the purchase history and reloads it when the user pages, sorts or filters. The
 * request arguments passed to the constructor are kept as _currentArgument and are the single
 * source of the query. Each command writes its new page, sort or status into that same object and
 * then calls LoadModel. OnModelLoaded accepts only the purchase-history reply to the current
 * request and publishes the list and its items. The IMEI of the selected phone is refreshed on
 * each load and on every SelectedPhoneChanged event while the view model is active.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using CalleVex.UI.Common;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.ViewModels
{
    public class PurchaseHistoryListViewModel : PageViewModelBase
    {
        public PurchaseHistoryListViewModel(AStorePurchaseHistoryListRequestArgs args)
            : base()
        {
            _currentArgument = args;
            InitializeListSetting(args);
        }


        /// <summary>
        /// Seeds the sort choices and the current page, sort and filter from the incoming
        /// arguments, so the controls start out matching the first request.
        /// </summary>
        private void InitializeListSetting(AStorePurchaseHistoryListRequestArgs args)
        {
            // Sorting List Command Init
            List<AStoreListSortingType> sortingTypes = new List<AStoreListSortingType>();

            // Each choice pairs a sort code sent to the service with a localized label.
            sortingTypes.Add(new AStoreListSortingType("08", CommonResource.StringResource.RecentPurchasedStr));
            sortingTypes.Add(new AStoreListSortingType("09", CommonResource.StringResource.RecentUpdateStr));
            sortingTypes.Add(new AStoreListSortingType("02", CommonResource.StringResource.AlphabetStr));
            _sortingTypes = sortingTypes;


            // Set through the property so bindings are notified. Sort and filter are written to
            // their fields, because those properties have no setter.
            CurrentPageNumber = args.PageNo;

            _currentSortingType = args.Sortby;
            _currentFilteringType = args.Status;

        }

        #region "Property"

        public ICommand ListPagingChangedCommand
        {
            get { return _listPagingChangedCommand ??
                        (_listPagingChangedCommand = new RelayCommand(param => OnListPagingChanged(param))); }
        }
        public ICommand ListSortingChangedCommand
        {
            get { return _listSortingChangedCommand ??
                        (_listSortingChangedCommand = new RelayCommand(param => OnListSortingChanged(param))); }
        }
        public ICommand ListFilteringChangedCommand
        {
            get { return _listFilteringChangedCommand ??
                        (_listFilteringChangedCommand = new RelayCommand(param => OnListFilteringChanged(param))); }
        }
        public ICommand MovePurchaseHistoryViewCommand
        {
            get { return _movePurchaseHistoryViewCommand ??
                        (_movePurchaseHistoryViewCommand = new RelayCommand(param => OnMovePurchaseHistoryView(param))); }
        }

        public IEnumerable<PurchaseProduct> PurchaseProducts
        {
            get { return _purchaseProducts; }
            set
            {
                _purchaseProducts = value;
                OnPropertyChanged("PurchaseProducts");
            }
        }
        public PurchaseProductList PurchaseProductList
        {
            get { return _purchaseProductList; }
            set
            {
                _purchaseProductList = value;
                OnPropertyChanged("PurchaseProductList");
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

        public string CurrentDeviceImei
        {
            get { return _currentDeviceImei; }
            set
            {
                _currentDeviceImei = value;
                OnPropertyChanged("CurrentDeviceImei");
            }
        }

        /// <summary>
        /// Read-only and never raises a change notification; it changes only through the sorting
        /// command.
        /// </summary>
        public string CurrentSortingType
        {
            get { return _currentSortingType; }
        }

        public string CurrentFilteringType
        {
            get { return _currentFilteringType; }
        }
        public List<AStoreListSortingType> SortingTypes
        {
            get { return _sortingTypes; }
        }
        #endregion

        public override void Activate()
        {
            Manager.SelectedPhoneChanged += new EventHandler<SelectedPhoneChangedArgs>(Manager_SelectedPhoneChanged);
            base.Activate();
        }
        public override void DeActivate()
        {
            Manager.SelectedPhoneChanged -= new EventHandler<SelectedPhoneChangedArgs>(Manager_SelectedPhoneChanged);
            base.DeActivate();
        }


        /// <summary>
        /// Ignores other service types, other model types, and replies whose RequestID is not the
        /// latest one.
        /// </summary>
        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            if (e.ServiceType == AStoreServiceRequest.purchaseHistoryList &&
                e.Model is PurchaseProductList &&
                e.RequestID == _requestID)
            {
                PurchaseProductList purchaseProductList = e.Model as PurchaseProductList;
                this.PurchaseProductList = purchaseProductList;
                this.PurchaseProducts = purchaseProductList.PurchaseProducts;

                // Reset first, so a missing device leaves an empty IMEI rather than the previous
                // phone's value.
                CurrentDeviceImei = string.Empty;
                if (Manager.CurrentDeviceInfo != null)
                {
                    CurrentDeviceImei = Manager.CurrentDeviceInfo.IMEI;
                }
                base.OnModelLoaded(sender, e);
            }
        }

        /// <summary>
        /// The parameter must be a string or null; any other type makes the direct cast throw
        /// InvalidCastException.
        /// </summary>
        private void OnListPagingChanged(object param)
        {
            CurrentPageNumber = (string)param;

            // Mutating the stored arguments in place means the next reload keeps the sort and
            // filter chosen earlier.
            AStorePurchaseHistoryListRequestArgs args = (AStorePurchaseHistoryListRequestArgs)_currentArgument;
            args.PageNo = CurrentPageNumber;

            LoadModel();
        }

        /// <summary>
        /// Unlike filtering, a sort change keeps the current page: while on page 3, choosing
        /// another sort code reloads page 3 in the new order.
        /// </summary>
        private void OnListSortingChanged(object param)
        {
            if (param == null)
            {
                return;
            }
            // A non-string parameter becomes null through the as cast and is sent as the sort
            // value.
            _currentSortingType = param as string;

            AStorePurchaseHistoryListRequestArgs args = (AStorePurchaseHistoryListRequestArgs)_currentArgument;
            args.Sortby = _currentSortingType;

            LoadModel();
        }

        private void OnListFilteringChanged(object param)
        {
            _currentFilteringType = param as string;

            AStorePurchaseHistoryListRequestArgs args = (AStorePurchaseHistoryListRequestArgs)_currentArgument;
            args.Status = _currentFilteringType;

            // 필터링이 변경되면 새로 필터에 맞게 페이지를 1로 하여 요청해주어야 함
            CurrentPageNumber = args.PageNo = "1";

            LoadModel();
        }

        /// <summary>
        /// Opens the detail page for the chosen product, identified by its order, product and shop
        /// IDs. Other parameter types are ignored.
        /// </summary>
        private void OnMovePurchaseHistoryView(object param)
        {
            // 혹시나 싶어서 null 체크
            PurchaseProduct selectedProduct = param as PurchaseProduct;
            if (selectedProduct != null)
            {
                AStorePurchaseDetailRequestArgs args = new AStorePurchaseDetailRequestArgs(selectedProduct.OrderID, selectedProduct.ProductID, selectedProduct.ShopID);
                Navigate(PageName.PurchaseHistoryDetail, args);
            }
        }

        /// <summary>
        /// Updates only the displayed IMEI; the list itself is not reloaded.
        /// </summary>
        void Manager_SelectedPhoneChanged(object sender, SelectedPhoneChangedArgs e)
        {
            CurrentDeviceImei = string.Empty;
            if (Manager.CurrentDeviceInfo != null)
            {
                CurrentDeviceImei = Manager.CurrentDeviceInfo.IMEI;
            }
        }

        /// <summary>
        /// Commands are created on first access and then reused.
        /// </summary>
        RelayCommand _listPagingChangedCommand;
        RelayCommand _listSortingChangedCommand;
        RelayCommand _listFilteringChangedCommand;
        RelayCommand _movePurchaseHistoryViewCommand;

        private string _currentPageNumber;
        private string _currentSortingType;
        private string _currentFilteringType;
        private string _currentDeviceImei;
        List<AStoreListSortingType> _sortingTypes;

        private IEnumerable<PurchaseProduct> _purchaseProducts;
        private PurchaseProductList _purchaseProductList;
    }
}
