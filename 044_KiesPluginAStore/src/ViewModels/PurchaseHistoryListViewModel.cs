/*
 * Runs the purchase history page: the constructor seeds paging, sort and filter state from the
 * request args, and LoadModel clears the previous results before the base loader runs.
 * OnModelLoaded accepts only the purchaseHistoryList reply whose id matches the base _requestID.
 * Selecting an item sends a separate purchaseHistoryDetail request, and its id is kept in
 * _currentRequestId so late replies for earlier selections are dropped. A receipt request is
 * guarded by _isReceiptClicked until its callback clears it. Paging and sorting commands write
 * into the shared _currentArgument and reload, and while active the model follows phone changes to
 * refresh the IMEI and the Android flag.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Windows.Input;
using System.Windows;
using System.Windows.Controls;

using Kies.MVVM;

using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public partial class PurchaseHistoryListViewModel : PageViewModelBase
    {
        #region Members
        /// <summary>
        /// Sort options built in InitializeListSetting; stays null when the constructor received
        /// null args.
        /// </summary>
        private List<AStoreListSortingType> _sortingTypes = null;
        /// <summary>
        /// Id returned by RequestJob for the latest detail request, -1 before any.
        /// CallbackPurchaseHistoryDetail drops replies with any other id. For example, if item A is
        /// sent as id 5 and then item B as id 6, a late reply for 5 is ignored, so only B's detail
        /// fills PurchaseProductItem.
        /// </summary>
        private int _currentRequestId = -1;

        private IEnumerable<PurchaseProduct> _purchaseProducts = null;
        private PurchaseProduct _purchaseProductItem = null;
        private PurchaseProductList _purchaseProductList = null;

        /// <summary>
        /// Set when a receipt request goes out and cleared by CallbackReceiptInfo on every path, so
        /// clicks made while a receipt is pending are ignored.
        /// </summary>
        private bool _isReceiptClicked = false;
        private bool _isDetailLoading = false;

        /// <summary>
        /// Page number, sort code and filter status are kept as strings, exactly as they appear in
        /// AStorePurchaseHistoryListRequestArgs.
        /// </summary>
        private string _currentPageNumber = string.Empty;
        private string _currentSortingType = string.Empty;
        private string _currentFilteringType = string.Empty;
        private string _currentDeviceImei = string.Empty;
        private string _currentDeviceGroupId = string.Empty;

        private MyPageMenuControlViewModel _myPageMenuControlViewModel = null;

        private bool _isConnectedAndroid = false;

        private RelayCommand _listPagingChangedCommand = null;
        private RelayCommand _listSortingChangedCommand = null;

        private RelayCommand _asktheSellerCommand = null;
        private RelayCommand _viewReceiptViewCommand = null;
        private RelayCommand _viewPurchaseDetailCommand = null;

        private RelayCommand _gotoMyDownloadsClickCommand = null;

        private RelayCommand _howToInstallCommand = null;

        private RelayCommand _expiredProductPurchaseCommand = null; 
        #endregion

        #region Commands
        /// <summary>
        /// Each command property builds its RelayCommand on first read and returns the same
        /// instance afterwards.
        /// </summary>
        public ICommand ViewReceiptViewCommand
        {
            get
            {
                if (_viewReceiptViewCommand == null)
                {
                    _viewReceiptViewCommand = new RelayCommand(param => OnReceiptView(param));
                }

                return _viewReceiptViewCommand;
            }
        }

        public ICommand ViewPurchaseDetailCommand
        {
            get
            {
                if (_viewPurchaseDetailCommand == null)
                {
                    _viewPurchaseDetailCommand = new RelayCommand(param => OnViewPurchaseDetail(param));
                }

                return _viewPurchaseDetailCommand;
            }
        }

        public ICommand ListPagingChangedCommand
        {
            get
            {
                if (_listPagingChangedCommand == null)
                {
                    _listPagingChangedCommand = new RelayCommand(param => OnListPagingChanged(param));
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
                    _listSortingChangedCommand = new RelayCommand(param => OnListSortingChanged(param));
                }

                return _listSortingChangedCommand;
            }
        }

        public ICommand AsktheSellerCommand
        {
            get
            {
                if (_asktheSellerCommand == null)
                {
                    _asktheSellerCommand = new RelayCommand(param => OnAsktheSeller(param));
                }

                return _asktheSellerCommand;
            }
        }

        public ICommand GotoMyDownloadsClickCommand
        {
            get
            {
                // This command is built only once Manager is non-null, so the getter returns null
                // until a Manager exists.
                if (_gotoMyDownloadsClickCommand == null && Manager != null)
                {
                    _gotoMyDownloadsClickCommand = new RelayCommand(param => OnGotoMyDownloadsClicked());
                }

                return _gotoMyDownloadsClickCommand;
            }
        }

        public ICommand HowToInstallCommand
        {
            get
            {
                if (_howToInstallCommand == null)
                {
                    _howToInstallCommand = new RelayCommand(param => OnHowToInstall(param));
                }

                return _howToInstallCommand;
            }
        }


        public ICommand ExpiredProductPurchaseCommand
        {
            get
            {
                if (_expiredProductPurchaseCommand == null)
                {
                    _expiredProductPurchaseCommand = new RelayCommand(param => OnExpiredProductPurchase(param));
                }

                return _expiredProductPurchaseCommand;
            }
        } 
        #endregion

        #region Properties

        /// <summary>
        /// Purchase History(구매요청) 관련 선택된 단일 아이템.
        /// </summary>
        public PurchaseProduct PurchaseProductItem
        {
            get
            {
                return this._purchaseProductItem;
            }

            set
            {
                this._purchaseProductItem = value;
                OnPropertyChanged("PurchaseProductItem");
            }
        }

        public IEnumerable<PurchaseProduct> PurchaseProducts
        {
            get
            {
                return this._purchaseProducts;
            }

            set
            {
                this._purchaseProducts = value;
                OnPropertyChanged("PurchaseProducts");
            }
        }

        public PurchaseProductList PurchaseProductList
        {
            get
            {
                return this._purchaseProductList;
            }

            set
            {
                this._purchaseProductList = value;
                OnPropertyChanged("PurchaseProductList");
            }
        }

        public bool IsDetailLoading
        {
            get
            {
                return this._isDetailLoading;
            }

            set
            {
                this._isDetailLoading = value;
                OnPropertyChanged("IsDetailLoading");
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
                OnPropertyChanged("CurrentPageNumber");
            }
        }

        public string CurrentDeviceImei
        {
            get
            {
                return this._currentDeviceImei;
            }

            set
            {
                this._currentDeviceImei = value;
                OnPropertyChanged("CurrentDeviceImei");
            }
        }

        public string CurrentDeviceGroupId
        {
            get
            {
                return this._currentDeviceGroupId;
            }

            set
            {
                this._currentDeviceGroupId = value;
                OnPropertyChanged("CurrentDeviceGroupId");
            }
        }

        /// <summary>
        /// These two properties have no setter and raise no change notification; the fields are
        /// written directly by InitializeListSetting and OnListSortingChanged.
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
        }

        public List<AStoreListSortingType> SortingTypes
        {
            get
            {
                return this._sortingTypes;
            }
        }

        public MyPageMenuControlViewModel MyPageMenuControlViewModel
        {
            get
            {
                // A new menu view model with PurchaseHistoryList selected is built on every read,
                // so two reads give two different instances.
                _myPageMenuControlViewModel = new MyPageMenuControlViewModel(PersonalizeInfo.PurchaseHistoryList);
                return _myPageMenuControlViewModel;
            }
        }

        public bool IsConnectedAndroid
        {
            get
            {
                return this._isConnectedAndroid;
            }

            set
            {
                this._isConnectedAndroid = value;
                OnPropertyChanged("IsConnectedAndroid");
            }
        } 
        #endregion

        #region C-Tors
        public PurchaseHistoryListViewModel(AStorePurchaseHistoryListRequestArgs args, string pageTitle)
            : base(pageTitle)
        {
            // The argument is stored even when null. In that case the paging and sorting handlers
            // do nothing, because their cast to AStorePurchaseHistoryListRequestArgs yields null.
            this._currentArgument = args;

            if (args != null)
            {
                InitializeListSetting(args);
            }
        } 
        #endregion

        #region Overrides
        public override void LoadModel()
        {
            // The list, the selected item and the item sequence are cleared before the base loader
            // runs, so the view never shows the old page next to the new loading state.
            IsLoading = true;
            PurchaseProductItem = null;
            PurchaseProductList = null;
            PurchaseProducts = null;

            base.LoadModel();
        }

        public override void Activate()
        {
            // The handler is added only when _canActivate is set, while DeActivate removes it
            // unconditionally. Removing a handler that was never added leaves the event unchanged.
            if (_canActivate && Manager != null)
            {
                Manager.SelectedPhoneChanged += new EventHandler<SelectedPhoneChangedArgs>(Manager_SelectedPhoneChanged);
            }

            base.Activate();
        }

        public override void DeActivate()
        {
            if (Manager != null)
            {
                // A fresh delegate still removes the one added in Activate, because delegates
                // compare equal by target and method.
                Manager.SelectedPhoneChanged -= new EventHandler<SelectedPhoneChangedArgs>(Manager_SelectedPhoneChanged);
            }

            base.DeActivate();
        }
        #endregion

        #region Callbacks
        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Replies for another service type, or for an older list request id, are ignored
            // completely, and the base handler is not called for them.
            if (e.ServiceType == AStoreServiceRequest.purchaseHistoryList && e.RequestID == _requestID)
            { 
                // If the model is not a PurchaseProductList, the values cleared by LoadModel stay
                // null, but the Android flag is still refreshed and the base handler still runs.
                if (e.Model != null && e.Model is PurchaseProductList)
                {
                    PurchaseProductList obj = e.Model as PurchaseProductList;

                    if (obj != null)
                    {
                        PurchaseProductList = obj;
                        PurchaseProducts = (obj as PurchaseProductList).PurchaseProducts;

                        CurrentDeviceImei = Manager.GetDeviceIMEI();

                        // The group id is taken only while a device is connected; otherwise it is
                        // reset to empty.
                        if (Manager != null && Manager.IsDeviceConnected())
                        {
                            CurrentDeviceGroupId = Manager.CurrentSelectedDeviceGrpID;
                        }
                        else
                        {
                            CurrentDeviceGroupId = string.Empty;
                        }
                    }
                }

                IsConnectedAndroid = AStoreDeviceEngineUtil.GetConnectedDevicePlatform() == AStorePlatformType.Android;

                base.OnModelLoaded(sender, e);
            }
        }

        protected override void GoToDetailView(object param)
        {
            // A parameter that is not a Product is ignored. Otherwise the detail page is opened
            // for that product, using the IMEI of the device connected at that moment.
            if (param != null && param is Product)
            {
                Product product = param as Product;
                AStoreProductDetailRequestArgs args = new AStoreProductDetailRequestArgs(
                    product.ProductID,
                    product.ProductName,
                    product.CategoryID,
                    product.CategoryName,
                    product.RestrictedAge,
                    AStoreDeviceEngineUtil.GetConnectedDeviceIMEI());
                Navigate(PageName.DirectProductDetail, args);
            }
        }

        // PurchaseDetail 페이지를 열었을 때 서버에 요청함.
        private void CallbackPurchaseHistoryDetail(int requestID, XDocument xDoc, object obj)
        {
            // The reply is dropped unless it answers the most recent detail request.
            // IsDetailLoading is then left as set by the newer request.
            if (requestID != _currentRequestId)
                return;

            string resultCode = string.Empty;

            try
            {
                // Only resultCode "0" is treated as success. Any other value, including one that
                // is missing, is logged and clears the item.
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");

                switch (resultCode)
                {
                    case "0":
                        {
                            PurchaseProduct retPP = AStoreModelParsingUtil.ParsingFirstPurchaseProduct(xDoc);

                            // A null parse result leaves PurchaseProductItem null, which
                            // OnViewPurchaseDetail already set before sending the request.
                            if (retPP != null)
                            {
                                this.PurchaseProductItem = retPP;
                            }

                            break;
                        }
                    default:
                        {
                            AStoreLogger.Error(string.Format("[PurchaseHistoryListViewModel] An unhandled resultCode for purchaseHistoryDetail.as - resultCode : {0}",
                                resultCode));

                            this.PurchaseProductItem = null;

                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[PurchaseHistoryListViewModel] An exception has occurred while parse response of purchaseHistoryDetail.as!", ex);
                // Any exception while parsing also clears the item, so the view shows nothing
                // rather than stale detail.
                this.PurchaseProductItem = null;
            }

            // The loading flag is cleared on every path that passes the request-id check,
            // including errors.
            IsDetailLoading = false;
        }

        // Receipt.as 서버에 요청
        private void CallbackReceiptInfo(int requestID, XDocument xDoc, object obj)
        {
            // There is no request-id check here; the _isReceiptClicked guard in OnReceiptView
            // allows only one receipt request at a time.
            string resultCode = string.Empty;

            try
            {
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");

                switch (resultCode)
                {
                    case "0":
                        {
                            string bannerUrl = string.Empty;

                            // The popup needs the selected detail item for the shop id and banner.
                            // If no item is selected, a successful reply opens nothing.
                            if (PurchaseProductItem != null)
                            {
                                // The big image is used as the banner, falling back to the small
                                // one when the big one is null or empty.
                                bannerUrl = string.IsNullOrEmpty(PurchaseProductItem.ContentImgBig) ? PurchaseProductItem.ContentImgSmall : PurchaseProductItem.ContentImgBig;
                                // The product type is chosen in order: TnbYn first, then RentalYn,
                                // then a NormalPrice of zero, otherwise PAID. For example, an item
                                // with both TnbYn and RentalYn true is TRY, and one with neither
                                // flag and price "0" is FREE.
                                AStoreProductBizType productType = AStoreProductBizType.FREE;

                                if (AStoreDataParsingUtil.ParseBooleanValue(PurchaseProductItem.TnbYn))
                                {
                                    productType = AStoreProductBizType.TRY;
                                }
                                else if (AStoreDataParsingUtil.ParseBooleanValue(PurchaseProductItem.RentalYn))
                                {
                                    productType = AStoreProductBizType.RENT;
                                }
                                else if (AStoreDataParsingUtil.ParseDoubleValue(PurchaseProductItem.NormalPrice) == 0)
                                {
                                    productType = AStoreProductBizType.FREE;
                                }
                                else
                                {
                                    productType = AStoreProductBizType.PAID;
                                }

                                // The whole response document goes to the receipt popup along with
                                // the shop id, banner and type.
                                OpenLayerPopup(LayerPopupName.Receipt, new AStoreReceiptArgs(xDoc, PurchaseProductItem.ShopID, bannerUrl, productType));
                            }
                            break;
                        }
                    default:
                        {

                            AStoreLogger.Error(string.Format("[PurchaseHistoryListViewModel] An unhandled resultCode for receipt.as - resultCode : {0}",
                                resultCode));
                            break;
                        }
                }
            }
            catch (Exception exception)
            {
                AStoreLogger.Error("[PurchaseHistoryListViewModel]An exception has occurred while parse response of receiptInfo.as!", exception);
            }

            // Both flags are reset on every path, including failure, which re-enables the receipt
            // button.
            IsLoading = false;
            this._isReceiptClicked = false;
        }
        #endregion

        #region PrivateMethods
        private void InitializeListSetting(AStorePurchaseHistoryListRequestArgs args)
        {
            List<AStoreListSortingType> sortingTypes = new List<AStoreListSortingType>();
            // There are three sort options, with codes "08", "09" and "02" paired with their label
            // strings. OnListSortingChanged sends whichever code the view passes back.
            sortingTypes.Add(new AStoreListSortingType("08", StringResource.RecentPurchasedStr));
            sortingTypes.Add(new AStoreListSortingType("09", StringResource.RecentUpdateStr));
            sortingTypes.Add(new AStoreListSortingType("02", StringResource.AlphabetStr));

            this._sortingTypes = sortingTypes;
            // The page number goes through its property so the view is notified; the sort and
            // filter fields are set directly.
            CurrentPageNumber = args.PageNo;
            this._currentSortingType = args.Sortby;
            this._currentFilteringType = args.Status;
        }
        #endregion

        #region EventHandlers
        private void Manager_SelectedPhoneChanged(object sender, SelectedPhoneChangedArgs e)
        {
            // The IMEI is cleared first so that it stays empty when the newly selected phone is
            // not connected.
            CurrentDeviceImei = string.Empty;

            if (Manager != null && Manager.IsDeviceConnected())
            {
                CurrentDeviceImei = Manager.GetDeviceIMEI();
            }

            IsConnectedAndroid = AStoreDeviceEngineUtil.GetConnectedDevicePlatform() == AStorePlatformType.Android;
        }
        #endregion

        #region Command Events

        /// <summary>
        /// '영수증보기' 버튼인 ViewReceiptView의 이벤트 처리부.
        /// </summary>
        /// <param name="param"></param>
        private void OnReceiptView(object param)
        {
            // This ignores repeat clicks while a receipt request is still pending.
            if (_isReceiptClicked == true)
                return;

            // A parameter that is not a PurchaseProduct is ignored, and the flags are not set.
            PurchaseProduct purchaseProduct = param as PurchaseProduct;

            if (purchaseProduct != null)
            {
                // Both flags are set before the request is sent; CallbackReceiptInfo clears them.
                this.IsLoading = true;
                this._isReceiptClicked = true;

                AStoreReceiptRequestArgs args = new AStoreReceiptRequestArgs(purchaseProduct.OrderID,
                    purchaseProduct.ShopID);
                RequestJob(AStoreServiceRequest.receiptInfo, CallbackReceiptInfo, args);
            }
        }

        /// <summary>
        /// 하위 구매요청 상세 정보를 보여줌.
        /// </summary>
        /// <param name="param"></param>
        private void OnViewPurchaseDetail(object param)
        {
            // Two parameter forms are accepted: selection-change args from a list, or a
            // PurchaseProduct passed directly. Anything else is ignored.
            if (param is SelectionChangedEventArgs)
            {
                //  PurchaseHistory 리스트에서 선택된 Index 가 바뀌었을 때
                SelectionChangedEventArgs args = param as SelectionChangedEventArgs;
                PurchaseProduct purchaseProductInfo = null;

                // Only the first added item is used. A change that only removes a selection adds
                // nothing, so no request is made.
                if (args != null && args.AddedItems.Count > 0)
                {
                    purchaseProductInfo = args.AddedItems[0] as PurchaseProduct;

                    if (purchaseProductInfo != null)
                    {
                        // The old detail is cleared and the loading flag set before the request,
                        // so the previous item's detail is not shown while the new one loads.
                        this.PurchaseProductItem = null;
                        this.IsDetailLoading = true;

                        // The returned id replaces the previous one, which makes any earlier
                        // pending reply stale.
                        _currentRequestId = RequestJob(AStoreServiceRequest.purchaseHistoryDetail,
                            CallbackPurchaseHistoryDetail,
                            new AStorePurchaseDetailRequestArgs(purchaseProductInfo.OrderID,
                            purchaseProductInfo.ProductID,
                            purchaseProductInfo.ShopID));
                    }
                }
            }
            else if (param is PurchaseProduct)
            {
                //  new template ( does not need selection changed )
                PurchaseProduct purchaseProductInfo = param as PurchaseProduct; 

                if (purchaseProductInfo != null)
                {
                    this.PurchaseProductItem = null;
                    this.IsDetailLoading = true;

                    _currentRequestId = RequestJob(AStoreServiceRequest.purchaseHistoryDetail,
                        CallbackPurchaseHistoryDetail,
                        new AStorePurchaseDetailRequestArgs(purchaseProductInfo.OrderID,
                        purchaseProductInfo.ProductID,
                        purchaseProductInfo.ShopID));
                }
            }
        }

        /// <summary>
        /// 구매요청 페이지를 옮겨가 항목 리스트를 업데이트함
        /// </summary>
        /// <param name="param"></param>
        private void OnListPagingChanged(object param)
        {
            // A null or empty page value is ignored. For "3", both the request argument and the
            // bound CurrentPageNumber become "3" before the reload.
            string pageNo = param as string;
            AStorePurchaseHistoryListRequestArgs currentArgument = this._currentArgument as AStorePurchaseHistoryListRequestArgs;

            if (currentArgument != null && !string.IsNullOrEmpty(pageNo))
            {
                currentArgument.PageNo = CurrentPageNumber = pageNo;
                // LoadModel clears the current list and reloads with the updated shared argument.
                LoadModel();
            }
        }

        /// <summary>
        /// 구매요청 항목이 정렬되는 조건을 바꿔 리스트를 업데이트함
        /// </summary>
        /// <param name="param"></param>
        private void OnListSortingChanged(object param)
        {
            string sortingType = param as string;
            AStorePurchaseHistoryListRequestArgs currentArgument = this._currentArgument as AStorePurchaseHistoryListRequestArgs;

            if (currentArgument != null && !string.IsNullOrEmpty(sortingType))
            {
                // The chained assignment updates both the request argument and the exposed sort
                // code before the list reloads.
                currentArgument.Sortby = this._currentSortingType = sortingType;
                LoadModel();
            }
        }

        /// <summary>
        /// 구매 항목에 대한 문의 페이지를 웹에서 엶
        /// </summary>
        /// <param name="param"></param>
        private void OnAsktheSeller(object param)
        {
            PurchaseProduct product = param as PurchaseProduct;

            if (product != null)
            {
                // The page URL is built from the product id and order id.
                string url = string.Format("http://www.appstore.example/mypage/myDownloadsReport.as?productId={0}&orderId={1}",
                    product.ProductID, product.OrderID);

                // Only GALSAREN "262" gets https. Every other GALSAREN is forced to http, whatever scheme
                // the template above uses.
                if (Manager.CurrentGALSAREN == "262")
                {
                    url = url.Replace("http://", "https://");
                }
                else
                {
                    url = url.Replace("https://", "http://");
                }                

                // The URL opens outside the application.
                AStoreUtil.LaunchWebUrl(url);
            }
        }

        /// <summary>
        /// 좌측 메뉴의 '다운로드 관리페이지로 이동' 버튼
        /// </summary>
        private void OnGotoMyDownloadsClicked()
        {            
        }

        /// <summary>
        /// Android 단말 설치 안내 팝업을 엶
        /// </summary>
        private void OnHowToInstall(object param)
        {
            // The parameter is ignored; the Android install guide opens in its user-selected mode.
            OpenLayerPopup(LayerPopupName.AboutAndroidPhone, new AStoreObjectArgs(AndroidGuidPopupType.USER_SELECTED));
        }

        private void OnExpiredProductPurchase(object param)
        {
            // In the global free store, no navigation happens and a message popup is shown
            // instead.
            if (!this.IsGlobalFreeStore)
            {
                if (param != null && param is Product)
                {
                    // For a Product, this takes the same navigation as GoToDetailView; any other
                    // parameter does nothing.
                    Product product = param as Product;

                    AStoreProductDetailRequestArgs args = new AStoreProductDetailRequestArgs(
                        product.ProductID,
                        product.ProductName,
                        product.CategoryID,
                        product.CategoryName,
                        product.RestrictedAge,
                        AStoreDeviceEngineUtil.GetConnectedDeviceIMEI());
                    Navigate(PageName.DirectProductDetail, args);
                }
            }
            else
            {
                OpenMessageLayerPopup(AStoreMessageBoxNormal.PurchaseInFreeStore);
            }
        }
        #endregion
    }
}
