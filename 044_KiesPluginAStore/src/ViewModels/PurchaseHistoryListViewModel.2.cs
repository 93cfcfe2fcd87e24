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
using System.Diagnostics;
using Kies.Plugin.AStore.Properties;
using Kies.Plugin.AStore.Models.CommonResource;


namespace Kies.Plugin.AStore.ViewModels
{
    /// <summary>
    /// Purchase history page with paging, sorting, filtering, an update-only view, order details
    /// and a link to contact the seller.
    /// </summary>
    public class PurchaseHistoryListViewModel : PageViewModelBase
    {
        #region Command for Purchase History List View
        private RelayCommand _listPagingChangedCommand;
        private RelayCommand _listSortingChangedCommand;
        private RelayCommand _listFilteringChangedCommand;
        private RelayCommand _movePurchaseHistoryViewCommand;
        private RelayCommand _asktheSellerCommand;
        private RelayCommand _sortByUpdateCommand;

            
        public ICommand ListPagingChangedCommand
        {
            get
            {
                if (this._listPagingChangedCommand == null)
                {
                    this._listPagingChangedCommand = new RelayCommand(param => this.OnListPagingChanged(param));
                }

                return this._listPagingChangedCommand;
            }
        }

        public ICommand ListSortingChangedCommand
        {
            get
            {
                if (this._listSortingChangedCommand == null)
                {
                    this._listSortingChangedCommand = new RelayCommand(param => this.OnListSortingChanged(param));
                }

                return this._listSortingChangedCommand;
            }
        }

        public ICommand ListFilteringChangedCommand
        {
            get
            {
                if (this._listFilteringChangedCommand == null)
                {
                    this._listFilteringChangedCommand = new RelayCommand(param => this.OnListFilteringChanged(param));
                }

                return this._listFilteringChangedCommand;
            }
        }


        public ICommand SortByUpdateCommand
        {
            get
            {
                if (_sortByUpdateCommand == null)
                {
                    _sortByUpdateCommand = new RelayCommand(param => this.OnSortByUpdate(param));
                }

                return _sortByUpdateCommand;
            }
        }

        public ICommand MovePurchaseHistoryViewCommand
        {
            get
            {
                if (_movePurchaseHistoryViewCommand == null)
                {
                    _movePurchaseHistoryViewCommand = new RelayCommand(param => this.OnMovePurchaseHistoryView(param));
                }

                return _movePurchaseHistoryViewCommand;
            }
        }

        public ICommand AsktheSellerCommand
        {
            get
            {
                if (_asktheSellerCommand == null)
                {
                    _asktheSellerCommand = new RelayCommand(param => this.OnAsktheSeller(param));
                }

                return _asktheSellerCommand;
            }
        }
        #endregion


        #region Properties
        private string _currentPageNumber;
        private string _currentSortingType;
        private string _currentFilteringType;
        private string _currentDeviceImei;
        private string _currentDeviceGroupId;

        private string _updateItemCount;
        private bool _isWindowsMobile;

        private List<AStoreListSortingType> _sortingTypes;
        private IEnumerable<PurchaseProduct> _purchaseProducts;
        private PurchaseProductList _purchaseProductList;
        private MyPageMenuControlViewModel _myPageMenuControlViewModel;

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

        public string CurrentDeviceGroupId
        {
            get { return _currentDeviceGroupId; }
            set
            {
                _currentDeviceGroupId = value;
                OnPropertyChanged("CurrentDeviceGroupId");
            }
        }

        public string CurrentSortingType
        {
            get { return _currentSortingType; }
        }

        public string CurrentFilteringType
        {
            get { return _currentFilteringType; }
        }

        /// <summary>
        /// Update 개수 지정
        /// </summary>
        public string UpdateItemCount
        {
            get { return _updateItemCount; }
            set
            {
                _updateItemCount = value;
                OnPropertyChanged("UpdateItemCount");
            }
        }


        public bool IsWindowsMobile
        {
            get { return _isWindowsMobile; }
            set
            {
                _isWindowsMobile = value;
                OnPropertyChanged("IsWindowsMobile");
            }
        }

        public List<AStoreListSortingType> SortingTypes
        {
            get { return _sortingTypes; }
        }

        public MyPageMenuControlViewModel MyPageMenuControlViewModel
        {
            get
            {
                // A new menu view model is made on every read, so each binding gets its own
                // instance.
                _myPageMenuControlViewModel = new MyPageMenuControlViewModel(PersonalizeInfo.PurchaseHistoryList);
                return _myPageMenuControlViewModel;
            }
        }


        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initialize the new PurchaseHistoryListViewModel class.
        /// </summary>
        public PurchaseHistoryListViewModel(AStorePurchaseHistoryListRequestArgs args, string pageTitle)
            : base(pageTitle)
        {
            // remind the current request arguemnts
            this._currentArgument = args;

            // initialize the list settings
            this.InitializeListSetting(args);
        }

        private void InitializeListSetting(AStorePurchaseHistoryListRequestArgs args)
        {
            List<AStoreListSortingType> sortingTypes = new List<AStoreListSortingType>();

            sortingTypes.Add(new AStoreListSortingType("08", StringResource.RecentPurchasedStr));
            sortingTypes.Add(new AStoreListSortingType("09", StringResource.RecentUpdateStr));
            sortingTypes.Add(new AStoreListSortingType("02", StringResource.AlphabetStr));

            this._sortingTypes = sortingTypes;

            this.CurrentPageNumber = args.PageNo;
            this._currentSortingType = args.Sortby;
            this._currentFilteringType = args.Status;
        }
        #endregion

        public override void Activate()
        {
            // Subscribed on Activate and removed on DeActivate, so phone changes reach only the
            // active page; delegates made from the same method compare equal, which lets -= remove
            // it.
            Manager.SelectedPhoneChanged += new EventHandler<SelectedPhoneChangedArgs>(Manager_SelectedPhoneChanged);
            base.Activate();
        }

        public override void DeActivate()
        {
            Manager.SelectedPhoneChanged -= new EventHandler<SelectedPhoneChangedArgs>(Manager_SelectedPhoneChanged);
            base.DeActivate();
        }

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            if ((e.ServiceType == AStoreServiceRequest.purchaseHistoryList) && (e.RequestID == _requestID))
            {
                if (e.Model != null)
                {
                    if (e.Model is PurchaseProductList)
                    {
                        PurchaseProductList purchaseProductList = e.Model as PurchaseProductList;

                        if (purchaseProductList != null)
                        {
                            this.PurchaseProductList = purchaseProductList;
                            this.PurchaseProducts = purchaseProductList.PurchaseProducts;
                            // The device info is refreshed with every loaded list, and the group
                            // id is blanked when no device is connected.
                            this.CurrentDeviceImei = Manager.GetDeviceIMEI();

                            if (Manager.IsDeviceConnected())
                            {
                                this.CurrentDeviceGroupId = Manager.CurrentSelectedDeviceGrpID;
                            }
                            else
                            {
                                this.CurrentDeviceGroupId = string.Empty;
                            }
                            UpdateItemCount = purchaseProductList.UpdateCount;
                        }
                    }
                }
                base.OnModelLoaded(sender, e);
            }
        }

        #region Methods

        private void OnListPagingChanged(object param)
        {
            // The cast throws if the parameter is not a string, and a null parameter is accepted
            // as it is.
            this.CurrentPageNumber = (string)param;

            // A direct cast is used, so _currentArgument must be purchase-history args.
            AStorePurchaseHistoryListRequestArgs args = (AStorePurchaseHistoryListRequestArgs)this._currentArgument;

            args.PageNo = this.CurrentPageNumber;

            this.LoadModel();
        }

        private void OnListSortingChanged(object param)
        {
            if (param == null)
                return;

            // Unlike filtering, a sort change keeps the current page.
            this._currentSortingType = param as string;

            AStorePurchaseHistoryListRequestArgs args = (AStorePurchaseHistoryListRequestArgs)this._currentArgument;

            args.Sortby = this._currentSortingType;

            this.LoadModel();
        }


        private void OnListFilteringChanged(object param)
        {
            this._currentFilteringType = param as string;

            AStorePurchaseHistoryListRequestArgs args = (AStorePurchaseHistoryListRequestArgs)this._currentArgument;

            args.Status = this._currentFilteringType;
            this.CurrentPageNumber = args.PageNo = "1";

            this.LoadModel();
        }


        private void OnSortByUpdate(object param)
        {
            // This switches to the update-only filter "04" and returns to page 1.
            this._currentFilteringType = "04";
            this._currentPageNumber = this.CurrentPageNumber = "1";

            AStorePurchaseHistoryListRequestArgs args = (AStorePurchaseHistoryListRequestArgs)this._currentArgument;

            args.Status = this._currentFilteringType;
            args.PageNo = this.CurrentPageNumber;

            this.LoadModel();
        }


        private void OnMovePurchaseHistoryView(object param)
        {
            PurchaseProduct selectedPurchaseProduct = param as PurchaseProduct;

            if (selectedPurchaseProduct != null)
            {
                AStorePurchaseDetailRequestArgs args = new AStorePurchaseDetailRequestArgs(selectedPurchaseProduct.OrderID, selectedPurchaseProduct.ProductID, selectedPurchaseProduct.ShopID);


                this.Navigate(PageName.PurchaseHistoryDetail, args);
            }
        }

        private void Manager_SelectedPhoneChanged(object sender, SelectedPhoneChangedArgs e)
        {
            this.CurrentDeviceImei = string.Empty;

            if (Manager.IsDeviceConnected())
            {
                this.CurrentDeviceImei = Manager.GetDeviceIMEI();
            }
        }

        private void OnAsktheSeller(object param)
        {
            string accessUrl = string.Empty;

            PurchaseProduct productDetail = param as PurchaseProduct;

            if (productDetail != null)
            {
                // The format string has no placeholder, so OrderID never appears in the URL.
                accessUrl = string.Format("http://www.appstore.example/mypage/myDownloadsReport.as", productDetail.OrderID);

                if (!string.IsNullOrEmpty(accessUrl))
                {
                    if (AStoreUtil.IsValidUrl(accessUrl))
                    {
                        // A failure to start the browser is only logged and never thrown to the
                        // caller.
                        try
                        {
                            Process.Start(accessUrl);
                        }
                        catch (Exception e)
                        {
                            AStoreLogger.Error("[PurchaseHistoryListViewModel] An exception has occurred while start process!", e);
                        }
                    }
                    else
                    {
                        AStoreLogger.Error(string.Format("[PurchaseHistoryListViewModel] Invalid URL : {0}", accessUrl));
                    }
                }
            }
        }
        #endregion


    }
}
