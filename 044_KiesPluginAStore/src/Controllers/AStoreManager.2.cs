#region Reference
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml.Linq;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Engines;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Models.CommonResource;
using Kies.Plugin.AStore.ViewModels;
using Kies.Plugin.AStore.Views.Controls;
using Kies.Plugin.AStore.Views.Dialogs;
using Kies.UI.Dialogs;
#endregion

namespace Kies.Plugin.AStore.Controllers
{
    public sealed class AStoreManager : AStoreCore
    {
        #region Event member variables
        public event EventHandler<ChangingTabArgs> TabChanging;
        public event EventHandler<ChangeCategoryArgs> CategoryChanged;
        public event EventHandler<NavigatingPageArgs> PageNavigated;
        public event EventHandler<LayerPopupArgs> LayerPopupOpen;
        public event EventHandler<CloseLayerPopupArgs> LayerPopupClose;
        public event EventHandler<FlashFrameArgs> FlashFrameOpen;
        public event EventHandler<EventArgs> FlashFrameClose;
        public event EventHandler<EventArgs> StoreInitialzed;//WidgetView에서 Home 으로 초기화 해야함
        public event EventHandler<EventArgs> ClosePlugin;
        #endregion

        private Engines.AStoreNavigationEngine _navigationEngine;
        private Dictionary<int, Product> _platformVerCheckDic = new Dictionary<int, Product>();
        private Dictionary<String, Product> _purchaseYnDic = new Dictionary<string, Product>();
        private Dictionary<int, Product> _nameAuthCheckDic = new Dictionary<int, Product>();
        private bool _isPurchaseClicked = false;
        private bool _isNotificationExist = false;

        public AStoreManager(Kies.Interface.Framework.IPluginHost pluginHost) :
            base(pluginHost)
        {
            // Registering this instance statically lets view models reach the manager; it must
            // happen before the main view model is created and activated.
            AStoreManager oThis = this;
            AStoreStatic.AStoreManagerRef = oThis;
            ManagedViewModelBase.Manager = oThis;
            _mainShellVM = new AStoreMainViewModel();
            _mainShellVM.Activate();
            _navigationEngine = new Engines.AStoreNavigationEngine(10);
        }

        ~AStoreManager()
        {
            AStoreLogger.Information("AStoreManager is destroyed.");
        }

        public override void Dispose()
        {
            base.Dispose();
            _platformVerCheckDic.Clear();

            if (_mainShellVM != null)
            {
                _mainShellVM.Dispose();
                _mainShellVM = null;
            }

            if (_navigationEngine != null)
            {
                _navigationEngine.Dispose();
                _navigationEngine = null;
            }

            // Handlers are unsubscribed one by one so subscribers are not kept alive after
            // dispose. LayerPopup, FlashFrame and ClosePlugin handlers are left attached.
            if (this.PageNavigated != null)
            {
                foreach (Delegate del in this.PageNavigated.GetInvocationList())
                {
                    EventHandler<NavigatingPageArgs> tempDel = (EventHandler<NavigatingPageArgs>)del;
                    this.PageNavigated -= tempDel;
                }
            }

            if (this.TabChanging != null)
            {
                foreach (Delegate del in this.TabChanging.GetInvocationList())
                {
                    EventHandler<ChangingTabArgs> tempDel = (EventHandler<ChangingTabArgs>)del;
                    this.TabChanging -= tempDel;
                }
            }

            if (this.StoreInitialzed != null)
            {
                foreach (Delegate del in this.StoreInitialzed.GetInvocationList())
                {
                    EventHandler<EventArgs> tempDel = (EventHandler<EventArgs>)del;
                    this.StoreInitialzed -= tempDel;
                }
            }

            if (this.CategoryChanged != null)
            {
                foreach (Delegate del in this.CategoryChanged.GetInvocationList())
                {
                    EventHandler<ChangeCategoryArgs> tempDel = (EventHandler<ChangeCategoryArgs>)del;
                    this.CategoryChanged -= tempDel;
                }
            }

            AStoreLogger.Information("AStoreManager is disposed");
        }

        protected override void InitializeStore()
        {
            NavigateHome();

            if (this.StoreInitialzed != null)
            {
                this.StoreInitialzed(this, new EventArgs());
            }
        }

        protected override void InitializeStoreForMarketingDetail(string productID)
        {
            NavigateMarketingWebDetail(productID);

            if (this.StoreInitialzed != null)
            {
                this.StoreInitialzed(this, new EventArgs());
            }
        }

        protected override void CloseWidget()
        {
            if (this.ClosePlugin != null)
            {
                this.ClosePlugin(this, new EventArgs());
            }
        }

        protected override Action<int, System.Xml.Linq.XDocument> GetServiceCallBackFunction(AStoreServiceRequest serviceType)
        {
            Action<int, System.Xml.Linq.XDocument> ret = null;

            ret = base.GetServiceCallBackFunction(serviceType);

            return ret;
        }

        #region StoreCore overridden function

        public override void NavigateHistoryReset()
        {
            NavigateReset();
        }

        private AStoreJobResultArgs RequestModelService(ManagedViewModelBase callerVM, AStoreRequestArgs args)
        {
            AStoreJobResultArgs ret = new AStoreJobResultArgs();
            AStoreServiceRequest type = AStoreServiceRequest.ERROR;
            AStoreDataRepository repo = AStoreDataRepository.WebServer;

            // The caller view model's type decides which service is requested. Order matters for
            // DetailInfoFrameViewModel, which is tested twice with different argument types. A
            // type that matches nothing leaves ERROR, and no request is sent.
            if (callerVM is AStoreMainViewModel)
            {
                type = AStoreServiceRequest.storeCommonEx2;
            }
            else if (callerVM is CategoryViewModel)
            {
                type = AStoreServiceRequest.categoryList;
            }
            else if (callerVM is BannerControlViewModel)
            {
                type = AStoreServiceRequest.mainBanner;
            }
            else if (callerVM is CoverFlowViewModel)
            {
                type = AStoreServiceRequest.topProductList;
            }
            else if (callerVM is MainViewBannerViewModel)
            {
                type = AStoreServiceRequest.mainBanner;
            }
            else if (callerVM is MainViewNewProductListViewModel)
            {
                type = AStoreServiceRequest.mainNewProduct;
            }
            else if (callerVM is MainViewFeaturedProductListViewModel)
            {
                type = AStoreServiceRequest.mainFeatured;
            }
            else if (callerVM is ProductListViewModel)
            {
                type = AStoreServiceRequest.categoryProductList;
            }
            else if (callerVM is SubProductListViewModel)
            {
                type = AStoreServiceRequest.subCategoryProductList;
            }
            else if (callerVM is ProductListViewProductListViewModel)
            {
                type = AStoreServiceRequest.categoryProductList;
            }
            else if (callerVM is SubProductListViewProductListViewModel)
            {
                type = AStoreServiceRequest.subCategoryProductList;
            }
            else if (callerVM is DetailInfoFrameViewModel && args is AStoreProductDetailRequestArgs)
            {
                if (args is AStoreProductDetailRequestArgs)
                {
                    type = AStoreServiceRequest.productDetail;

                    // NDC200 ProductDetailPage
                    ret.SubRequestID = RequestService(AStoreServiceRequest.alsoBoughtProduct, this.GetServiceCallBackFunction(AStoreServiceRequest.alsoBoughtProduct), args);
                }
            }
            else if (callerVM is NormalListViewModel)
            {
                if (args is AStoreSeeAllListRequestArgs)
                {
                    AStoreSeeAllListRequestArgs seeallInfo = args as AStoreSeeAllListRequestArgs;
                    if (seeallInfo != null)
                    {
                        switch (seeallInfo.SeeAllType)
                        {
                            case "New":
                                type = AStoreServiceRequest.mainNewProductSeeAll;
                                break;

                            case "Hot":
                                type = AStoreServiceRequest.mainFeaturedSeeAll;
                                break;

                            default:
                                // An unknown see-all type returns RequestOK with no request id.
                                return ret;
                        }
                    }
                }
                else
                {
                    var bannerInfo = args as AStoreBannerProductListRequestArgs;
                    if (bannerInfo != null)
                    {
                        type = AStoreServiceRequest.bannerList;
                    }
                }
            }
            else if (callerVM is PersonalProfileViewModel)
            {
                type = AStoreServiceRequest.memberProfile;
            }
            else if (callerVM is MyDownloadsViewModel)
            {
                type = AStoreServiceRequest.localDonwloadData;
                repo = AStoreDataRepository.LocalDB;
            }
            else if (callerVM is ViewModels.WishListViewModel)
            {
                type = AStoreServiceRequest.wishList;
            }
            else if (callerVM is SearchResultListViewModel || (callerVM is DetailInfoFrameViewModel && args is AStoreSearchResultListRequestArgs))
            {
                type = AStoreServiceRequest.searchResultIndexList;

                var searchArgs = args as AStoreSearchResultListRequestArgs;
                if (searchArgs != null)
                {
                    var searchCategoryArgs = new SearchResultCategoryListRequestArgs(searchArgs.SearchKeyword);
                    // The category list is not requested again on reload, so SubRequestID stays
                    // unset.
                    if (!searchArgs.IsReload)
                        ret.SubRequestID = RequestService(AStoreServiceRequest.searchResultCategoryList, this.GetServiceCallBackFunction(AStoreServiceRequest.searchResultCategoryList), searchCategoryArgs);
                }
            }
            else if (callerVM is PurchaseHistoryListViewModel)
            {
                type = AStoreServiceRequest.purchaseHistoryList;
            }
            else if (callerVM is PurchaseHistoryViewModel)
            {
                type = AStoreServiceRequest.purchaseHistoryDetail;
            }
            else if (callerVM is QnaListViewModel)
            {
                type = AStoreServiceRequest.myQnaList;
            }
            else if (callerVM is QnaDetailViewModel)
            {
                type = AStoreServiceRequest.myQnaView;
            }
            else if (callerVM is MyCouponListViewModel)
            {
                type = AStoreServiceRequest.myCouponList;
            }
            else if (callerVM is CurrentStoreViewModel)
            {
                type = AStoreServiceRequest.footerNationality;
            }
            else if (callerVM is InitCurrentStoreViewModel)
            {
                type = AStoreServiceRequest.footerNationality;
            }
            else if (callerVM is ViewEligibleItemsViewModel)
            {
                type = AStoreServiceRequest.eligibleCouponList;
            }
            else if (callerVM is TopNormalListViewModel)
            {
                type = AStoreServiceRequest.topProductList;
            }

            if (type != AStoreServiceRequest.ERROR)
            {
                switch (repo)
                {
                    case AStoreDataRepository.WebServer:
                        ret.RequestID = RequestService(type, this.GetServiceCallBackFunction(type), args);
                        break;
                    case AStoreDataRepository.LocalDB:
                        // My Downloads is loaded from the local store, and RequestID stays unset.
                        RefreshMyDownloads();
                        break;
                }
            }

            ret.JobResult = AStoreJobResult.RequestOK;

            return ret;
        }

        private void DoPurchase(Product product)
        {
            if (CurrentSelectPhoneStatus == AStorePhoneStatus.NonRegistered)
            {
                OpenLayerPopup(LayerPopupName.AvailablePlatform, new AStoreAvailablePlatformArgs(product, false));
                return;
            }

            // An empty AvailableDevice cannot be matched against a device group, so it is reported
            // as a network error instead of an incompatibility.
            if (string.IsNullOrEmpty(product.AvailableDevice))
            {
                AStoreLogger.Error(string.Format("[AStoreManager] AvailableDevice property of {0} product is empty or null!", product.ProductName));
                OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
                return;
            }

            // Matching is a substring test on the group id list, so a group id contained in a
            // longer id also passes.
            if (!product.AvailableDevice.Contains(this.CurrentSelectedDeviceGrpID))
            {
                AStoreLogger.Error(string.Format("[AStoreManager] {0} is not compatible with {1}! {0} is appl for {2}", product.ProductName, this.CurrentSelectedDeviceGrpID, product.AvailableDevice));
                OpenMessageLayerPopup(AStoreMessageBoxNormal.IncompatibleApp, null);
                return;
            }

            if (CheckPrevPurchaseActionWM() == false)
                return;

            bool isFree = false;
            // An unparsable FreeYN counts as paid, so the guard applies to it.
            bool.TryParse(product.FreeYN, out isFree);

            //동테헷 레이어 팝업이 내려 가기 전에 구매 버튼을 여러번 누르는 경우 1번만 처리 하도록 조취
            if (!isFree)
            {
                // Only paid purchases are guarded against repeat clicks until the flow ends; free
                // downloads may be requested again.
                if (_isPurchaseClicked)
                {
                    return;
                }
                _isPurchaseClicked = true; 
            }

            this.CheckPlatfromVersion(product);
        }

        //폭스테스트에서 플랫폼 여러개의 다운로드 상태가 활성화되는 문제 수정
        private void CheckPlatfromVersion(Product product)
        {
            DownloadStatusItem downloadItem = AStoreModelConvUtil.Product2DownloadStatusItem(product);
            if (product is PurchaseProduct)
            {
                // Any earlier status entry for the same key is removed first, so that a
                // re-download does not show a second active row.
                foreach (var item in DownloadManager.GetAllItemList(DownloadManagerType.DownloadStatus))
                {
                    if (item.Key.Equals(downloadItem.Key))
                    {
                        DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.DownloadStatus, false);
                        break;
                    }
                }

                // A re-download of an app already in local My Downloads is refused unless it is an
                // update.
                if (_localDataEngine.GetDownloadItemFromLocalData(downloadItem, false) != null)
                {
                    if (!downloadItem.UpdateYn)
                    {
                        AStoreLogger.Warning(string.Format("[AStoreManager] Cannot redownload {0} app because {0} is already exists in My Downloads!", downloadItem.ProductName));

                        DownloadManager.RemoveDownloadItem(downloadItem.Key, DownloadManagerType.Both, true);
                        OpenMessageLayerPopup(AStoreMessageBoxNormal.AlreadyMyDownloads, null);
                        return;
                    }

                    foreach (var item in DownloadManager.GetAllItemList(DownloadManagerType.MyDownloads))
                    {
                        // The earlier download date of a non-Ready row with the same product and
                        // order is carried over before SetUniqueKey, since the key may depend on
                        // it.
                        if (item.ProductId.Equals(downloadItem.ProductId) && item.OrderID.Equals(downloadItem.OrderID) && item.Status != SideLoadingStatus.Ready)
                        {
                            downloadItem.DownloadDate = item.DownloadDate;
                            break;
                        }
                    }
                    downloadItem.SetUniqueKey();
                    if (DownloadManager.IsItemExists(downloadItem.Key, DownloadManagerType.DownloadStatus))
                    {
                        DownloadManager.RemoveDownloadItem(downloadItem.Key, DownloadManagerType.DownloadStatus, false);
                    }
                    DownloadManager.Add(downloadItem, DownloadManagerType.DownloadStatus);
                }
                else
                {
                    if (downloadItem.UpdateYn)
                    {
                        foreach (var item in DownloadManager.GetAllItemList(DownloadManagerType.MyDownloads))
                        {
                            if (item.ProductId.Equals(downloadItem.ProductId) && item.OrderID.Equals(downloadItem.OrderID) && item.Status != SideLoadingStatus.Ready)
                            {
                                downloadItem.DownloadDate = item.DownloadDate;
                                break;
                            }
                        }
                        downloadItem.SetUniqueKey();
                        if (DownloadManager.IsItemExists(downloadItem.Key, DownloadManagerType.DownloadStatus))
                        {
                            DownloadManager.RemoveDownloadItem(downloadItem.Key, DownloadManagerType.Both, false);
                        }
                    }

                    DownloadManager.Add(downloadItem, DownloadManagerType.Both);
                }
            }
            else
            {
                DownloadManager.Add(downloadItem, DownloadManagerType.Both);
            }
            // Windows Mobile devices skip the server platform-version check and continue at once.
            // For other devices, the product is held in _platformVerCheckDic until apiInfo
            // answers.
            if (AStoreDeviceEngineUtil.IsWindowsMobileDevice())
            {
                if (product is PurchaseProduct)
                {
                    DoReDownloadContinue(product as PurchaseProduct);
                }
                else
                {
                    DoPurchaseContinue(product);
                }
            }
            else
            {
                int reqKey = this.WebDataEngine.Request(AStoreServiceRequest.apiInfo, this.CallbackCheckPlatformVersion, string.Format("?{0}={1}", "productId", product.ProductID));
                _platformVerCheckDic.Add(reqKey, product);
            }
        }

        private void DoPurchaseContinue(Product product)
        {
            if (!string.IsNullOrEmpty(product.WishListItemID))
            {
                //DoPurchase을 하는 Product를 보관했다가 회신을 받아 해당 Wish 아이템을 삭제한다.
                if (_dicWishItem.ContainsKey(product.ProductID) && _dicWishItem[product.ProductID] == product.WishListItemID)
                {
                    _dicWishItem.Remove(product.ProductID);
                }

                _dicWishItem.Add(product.ProductID, product.WishListItemID);
            }

            //동테헷 무료제품 체크
            if(StoreCommon.IsGlobalFree)
            {
                DoGet(product);
            }
            else
            {
                DoBuy(product);
            }

        }

        private void DoBuy(Product product)
        {
            // The status item must already exist; CheckPlatfromVersion adds it before this runs,
            // and a null item throws at InsertHashCodeToItem.
            DownloadStatusItem downloadItem = DownloadManager.GetItemFromProductId(product.ProductID, DownloadManagerType.DownloadStatus);

            AStorePurchaseRequestArgs args = new AStorePurchaseRequestArgs(product.ProductID);

            if (IsFreeProduct(product))
            {
                // Removing before Add keeps a repeat purchase of the same free product from
                // throwing on a duplicate key.
                if (_purchaseYnDic.ContainsKey(product.ProductID))
                {
                    _purchaseYnDic.Remove(product.ProductID);
                }

                _purchaseYnDic.Add(product.ProductID, product); 
            }

            int reqID = this.RequestService(AStoreServiceRequest.purchaseYn, this.CallbackPurchaseYn, args);
            DownloadManager.InsertHashCodeToItem(downloadItem.Key, reqID, DownloadManagerType.DownloadStatus);
        }
        
        private void DoGet(Product product)
        {
            DownloadStatusItem downloadItem = DownloadManager.GetItemFromProductId(product.ProductID, DownloadManagerType.DownloadStatus);

            string mnc, csc;
            GetMncCsc(out mnc, out csc);
            // The item key is passed with the completion request so that the response can find
            // this status item.
            AStoreFreePurchaseCompleteRequestArgs args = new AStoreFreePurchaseCompleteRequestArgs(
                                                                                                    product.ProductID, 
                                                                                                    product.CategoryID, 
                                                                                                    product.FreeYN, 
                                                                                                    downloadItem.Key, 
                                                                                                    this.CurrentGALSAREN,
                                                                                                    mnc,
                                                                                                    csc);
            args.WishItemId = product.WishListItemID;

            // The completion job is requested first, and the waiting item is then queued for the
            // download step.
            this.DoManagerJob(AStoreManagerJob.PurchaseCompleteApp, null, args);

            AStoreWaitingItem item = new AStoreWaitingItem(args, WaitingItemMode.FreeMode, downloadItem);
            this._downWaitingList2.Add(item);
            ShootWaitingItem();
        }

        private void DoReDownload(PurchaseProduct product)
        {
            if (CurrentSelectPhoneStatus == AStorePhoneStatus.NonRegistered)
            {
                OpenLayerPopup(LayerPopupName.AvailablePlatform, new AStoreAvailablePlatformArgs(product, true));
                return;
            }

            if (CheckPrevPurchaseActionWM() == false)
                return;

            CheckPlatfromVersion(product);
        }

        private void DoReDownloadContinue(PurchaseProduct product)
        {
            // A null item means there is nothing to re-download. The queue is still advanced so
            // that earlier waiting items proceed.
            DownloadStatusItem downloadItem = DownloadManager.SetSingleItemForReDownload(product, DownloadManagerType.DownloadStatus);
            if (downloadItem != null)
            {
                string mnc, csc;
                GetMncCsc(out mnc, out csc);
                AStoreReDownloadCompleteRequestArgs reDownCompArgs = new AStoreReDownloadCompleteRequestArgs(
                                                                                            product.ShopID,
                                                                                            downloadItem.ProductId,
                                                                                            this.CurrentSelectedDeviceID,
                                                                                            downloadItem.OrderID,
                                                                                            this.CurrentEMailID,
                                                                                            downloadItem.Key,
                                                                                            this.CurrentGALSAREN,
                                                                                            mnc,
                                                                                            csc);
                AStoreWaitingItem item = new AStoreWaitingItem(reDownCompArgs, WaitingItemMode.ReDownMode, downloadItem);
                this._downWaitingList2.Add(item);
            }
            ShootWaitingItem();
        }

        private void CallbackPurchaseYn(int requestID, XDocument xDoc)
        {
            string resultCode = string.Empty;
            string buyYn = string.Empty;
            // The request id was stored on the status item in DoBuy with InsertHashCodeToItem,
            // which is how the response finds its item. If reqItem is null, each buyYn case throws
            // on reqItem, and the catch only logs.
            DownloadStatusItem reqItem = DownloadManager.GetItemFromHashCode(requestID, DownloadManagerType.DownloadStatus);
            
            Product product = null;
            if (reqItem != null)
            {
                AStoreLogger.Error(string.Format("[AStoreManager] CallbackPurchaseYn() is start! Received item : {0}", reqItem.ProductName));

                // An entry in _purchaseYnDic marks a free product. It continues through DoGet
                // instead of the payment popup, and the guard is cleared only for paid products.
                if (_purchaseYnDic.ContainsKey(reqItem.ProductId))
                {
                    product = _purchaseYnDic[reqItem.ProductId];
                    _purchaseYnDic.Remove(reqItem.ProductId);
                }
            }

            try
            {
                if (product == null)
                {
                    _isPurchaseClicked = false;
                }

                buyYn = AStoreUtil.GetElementValue(xDoc.Root, "buyYn");

                // A missing buyYn element is expected to throw here and be handled by the catch,
                // which only logs resultCode. "true" means already bought, and the item is dropped
                // from both lists.
                switch (buyYn.ToLower())
                {
                    case "true":
                        AStoreLogger.Error(string.Format("[AStoreManager] {0} is already purchased!", reqItem.ProductName));
                        DownloadManager.RemoveDownloadItem(reqItem.Key, DownloadManagerType.Both, false);
                        OpenMessageLayerPopup(AStoreMessageBoxNormal.AlreadyBought, null);
                        break;
                    case "false":
                        AStoreLogger.Error(string.Format("[AStoreManager] {0} is not purchased ever!", reqItem.ProductName));
                        string purchaseUri = AStoreUtil.GetElementValue(xDoc.Root, "buyUri");

                        if (product != null)
                        {
                            DoGet(product);
                        }
                        else
                        {
                            Popup(PopupName.PurchaseNPayment, Application.Current.MainWindow, true, new AStorePurchaseNPaymentArgs(purchaseUri, reqItem.Key));
                        }
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[AStoreManager] An unhandled buyYn value for purchaseYn.as - buyYn : {0}", buyYn));
                        DownloadManager.RemoveDownloadItem(reqItem.Key, DownloadManagerType.Both, false);
                        break;
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreManager] An exception has occurred while parse response of purchaseYn.as!", ex);

                resultCode = AStoreUtil.GetElementValue(xDoc.Root, "resultCode");
                switch (resultCode)
                {
                    case "0":
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[AStoreManager] An unhandled resultCode for purchaseYn.as - resultCode : {0}", resultCode));
                        break;
                }
            }

            // The waiting queue is advanced on every outcome, success or failure.
            ShootWaitingItem();
        }

        // 동태헷 - CallbackCheckPlatformVersion
        private void CallbackCheckPlatformVersion(int requestID, XDocument xDoc)
        {
            string resultCode = string.Empty;
            string appPlatform = string.Empty;
            string appPlatformVer = string.Empty;
            // The request key is removed from the dictionary right after lookup. An unknown key
            // makes the indexer throw before the try block, and no download item gets cleaned up.
            string currentConnPlatformVer = string.Empty;

            Product product = _platformVerCheckDic[requestID];
            _platformVerCheckDic.Remove(requestID);

            // If the status item was already removed, a fresh item is built from the product so
            // that the cleanup calls below always have a key.
            DownloadStatusItem item = DownloadManager.GetItemFromProductId(product.ProductID, DownloadManagerType.DownloadStatus);
            if (item == null)
            {
                item = AStoreModelConvUtil.Product2DownloadStatusItem(product);
            }
            
            try
            {
                resultCode = AStoreUtil.GetElementValue(xDoc.Root, "resultCode");

                switch (resultCode)
                {
                    case "0":
                        appPlatform = AStoreUtil.GetElementValue(xDoc.Root, "osName");
                        appPlatformVer = AStoreUtil.GetElementValue(xDoc.Root, "apiVer");
                        AStoreLogger.Information(string.Format("[AStoreManager] {0} appl's platform : {1}, platform ver : {2}", item.ProductName, appPlatform, appPlatformVer));

                        // 폭폭-2257 AppVersion 체크(for Android)
                        appPlatformVer = string.IsNullOrEmpty(appPlatformVer) ? "1.0" : appPlatformVer;
                        // A connected device is checked against its live platform version, and a
                        // newer app requirement is refused outright. Without a connection, the
                        // version stored in storeCommon for the selected device is used instead,
                        // and the user may choose to continue.
                        if (AStoreDeviceEngineUtil.IsDeviceConnected())
                        {
                            currentConnPlatformVer = AStoreDeviceEngineUtil.GetConnectedPlatfromVersion();
                            AStorePlatformVersionComparision compResultConnDevice = AStoreDeviceEngineUtil.ComparePlatfromVersion(appPlatformVer, currentConnPlatformVer);
                            
                            if (compResultConnDevice == AStorePlatformVersionComparision.Higher)
                            {
                                AStoreLogger.Information(string.Format("[AStoreManager] Cannot download {0} app! appl's platform ver : {1}, device's platform ver = {2}", item.ProductName, appPlatformVer, currentConnPlatformVer));

                                DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.MyDownloads, true);
                                DownloadManager.UpdateErrorMessage(item.Key, string.Format(StringResource.AQuavilorApps257, appPlatformVer));
                                //폭폭 3264
                                OpenMessageLayerPopup(AStoreMessageBoxNormal.InvalidatedPlatformVer, new AStoreSimpleArgs(appPlatformVer), null);
                                //폭폭-3397 구매중 통신 에러가 발생했을 때, 메뉴의 경우 구매 불가
                                if (!item.FreeYn)
                                {
                                    _isPurchaseClicked = false;
                                }
                                return;
                            }
                            else if (compResultConnDevice == AStorePlatformVersionComparision.Error)
                            {
                                DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.MyDownloads, true);
                                DownloadManager.UpdateErrorMessage(item.Key, string.Format(StringResource.CNetworkErrorDesc, appPlatformVer));
                                OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
                                //폭폭-3397 구매중 통신 에러가 발생했을 때, 메뉴의 경우 구매 불가
                                if (!item.FreeYn)
                                {
                                    _isPurchaseClicked = false;
                                }
                                return;
                            }

                            if (product is PurchaseProduct)
                            {
                                DoReDownloadContinue(product as PurchaseProduct);
                            }
                            else
                            {
                                DoPurchaseContinue(product);
                            }
                            return;
                        }

                        string Plat = string.Empty;
                        string platformVer = string.Empty;
                        string selectedDeviceID = this.CurrentSelectedDeviceID;
                        GetDevicePlatformVerFromStoreCommon(selectedDeviceID, out Plat, out platformVer);

                        AStorePlatformVersionComparision compResult = AStoreDeviceEngineUtil.ComparePlatfromVersion(appPlatformVer, platformVer);

                        //App의 목표 단말의 버전이 낮은 경우에 App을 다운로드 할 것인지 확인하도록 한다.
                        if (compResult == AStorePlatformVersionComparision.Higher)
                        {
                            AStoreLogger.Warning(string.Format("[AStoreManager] Device's platform version lower than appl's platform version! appl's platform ver : {0}, device's platform ver = {1}", appPlatformVer, platformVer));

                            OpenMessageLayerPopup(AStoreMessageBoxEx.CheckPlatformVer, new AStoreCheckPlatformVerArgs(appPlatform, appPlatformVer), (MessageBoxResult result) =>
                            {
                                if (result == MessageBoxResult.OK)
                                {
                                    if (product is PurchaseProduct)
                                    {
                                        DoReDownloadContinue(product as PurchaseProduct);
                                    }
                                    else
                                    {
                                        DoPurchaseContinue(product);
                                    }
                                }
                                else
                                {
                                    //폭폭-3394 App 설치 중단 후 다시 설치 시도시 중단 전의 Size가 표시되는 문제 테스트 후 수정
                                    if (!item.FreeYn)
                                    {
                                        _isPurchaseClicked = false;
                                    }
                                    DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.Both, true);
                                }
                            });
                        }
                        else if (compResult == AStorePlatformVersionComparision.Error)
                        {
                            DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.MyDownloads, true);
                            DownloadManager.UpdateErrorMessage(item.Key, string.Format(StringResource.CNetworkErrorDesc, appPlatformVer));
                            OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
                            //폭폭-3397 구매중 통신 에러가 발생했을 때, 메뉴의 경우 구매 불가
                            if (!item.FreeYn)
                            {
                                _isPurchaseClicked = false;
                            }
                            return;
                        }
                        else
                        {
                            if (product is PurchaseProduct)
                            {
                                DoReDownloadContinue(product as PurchaseProduct);
                            }
                            else
                            {
                                DoPurchaseContinue(product);
                            }
                        }
                        return;
                    default:
                        AStoreLogger.Error(string.Format("[AStoreManager] An unhandled resultCode for apiInfo.as - resultCode : {0}", resultCode));
                        DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.MyDownloads, true);
                        DownloadManager.UpdateErrorMessage(item.Key, string.Format(StringResource.CNetworkErrorDesc + " [{0}]", resultCode));
                        // The key was already removed above, so this Remove does nothing.
                        _platformVerCheckDic.Remove(requestID);
                        //폭폭-3397 구매중 통신 에러가 발생했을 때, 메뉴의 경우 구매 불가
                        if (!item.FreeYn)
                        {
                            _isPurchaseClicked = false;
                        }
                        break;
                }
            }
            catch(Exception ex)
            {
                AStoreLogger.Error("[AStoreManager] An exception has occurred while parse response of apiVer.as!", ex);
                if(item != null)
                {
                    DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.MyDownloads, true);
                    DownloadManager.UpdateErrorMessage(item.Key, StringResource.CNetworkErrorDesc);
                    _platformVerCheckDic.Remove(requestID);
                    //폭폭-3397 구매중 통신 에러가 발생했을 때, 메뉴의 경우 구매 불가
                    if (!item.FreeYn)
                    {
                        _isPurchaseClicked = false;
                    }
                }
            }
        }

        #endregion

        #region UI Navigation

        public void NavigateHome()
        {
            PageViewModelBase selectedPageVM = this._navigationEngine.NavigateHome();
            ShootNavigated(selectedPageVM);
        }

        public void NavigateMarketingWebDetail(string marketingWebProductId)
        {
            PageViewModelBase selectedPageVM = this._navigationEngine.NavigateMarketingDetailStart(marketingWebProductId);
            ShootNavigated(selectedPageVM);
        }

        public void NavigateReset()
        {
            PageViewModelBase selectedPageVM = this._navigationEngine.NavigateReset();
            ShootNavigated(selectedPageVM);
        }

        public void NavigateBack()
        {
            PageViewModelBase selectedPageVM = this._navigationEngine.NavigateBack();
            ShootNavigated(selectedPageVM);
        }

        public void NavigateForward()
        {
            PageViewModelBase selectedPageVM = this._navigationEngine.NavigateForward();
            ShootNavigated(selectedPageVM);
        }

        public override void RefreshCurrentPage()
        {
            _navigationEngine.RefreshCurrentPage();
        }

        public override PageViewModelBase GetCurrentPageVM()
        {
            try
            {
                return _navigationEngine.CurrentActivePageVM;
            }
            catch(Exception e)
            {
                AStoreLogger.Error("[AStoreManager] An exception has occurred while get current active page view model!", e);
            }

            return null;
        }

        private void RefreshCategoryPanel(PageViewModelBase pageVM)
        {
            if (this.CategoryChanged != null)
            {
                this.CategoryChanged(this, new ChangeCategoryArgs(pageVM.CategoryID));
            }
        }

        /// <summary>
        /// With no PageNavigated subscriber, the category panel is not refreshed either.
        /// </summary>
        private void ShootNavigated(PageViewModelBase navigatedPageVM)
        {
            if (this.PageNavigated != null)
            {
                RefreshCategoryPanel(navigatedPageVM);
                this.PageNavigated(this, new NavigatingPageArgs(navigatedPageVM));
            }
        }

        public void Navigate(PageName pageViewName)
        {
            AStoreRequestArgs args = null;

            // Static Resource
            switch (pageViewName)
            {
                case PageName.PurchaseHistoryList:
                    args = new AStorePurchaseHistoryListRequestArgs();
                    break;
                case PageName.MyQnaList:
                    args = new AStoreQnaListRequestArgs();
                    break;
                case PageName.MyVoucherList:
                    args = new AStoreMyCouponListRequestArgs();
                    break;
                default:
                    args = new AStoreRequestArgs();
                    break;
            }

            this.Navigate(pageViewName, args);
        }

        public void Navigate(PageName pageViewName, AStoreManagedArgs args)
        {
            var selectedPageVM = this._navigationEngine.Navigate(pageViewName, args);

            // A null page from the engine means no navigation happened, so no event is raised.
            if (selectedPageVM != null)
            {
                ShootNavigated(selectedPageVM);
            }
        }

        public PageName CurrentPageName
        {
            get
            {
                return _navigationEngine.CurrentPageName;
            }
        }

        #endregion

        public void ChangeTab(TabTypes tabType)
        {
            if (this.TabChanging != null)
            {
                this.TabChanging(this, new ChangingTabArgs(tabType));
            }
        }

        #region Pop-up UIs

        public override void OpenMessageLayerPopup(AStoreMessageBoxNormal popupName, Action<MessageBoxResult> postAction)
        {
            string title = string.Empty;
            string message = string.Empty;
            MessageBoxButton buttonType = MessageBoxButton.OK;
            MessageBoxImage iconType = MessageBoxImage.Exclamation;

            switch (popupName)
            {
                case AStoreMessageBoxNormal.DeleteMyDownApp:
                    title = StringResource.CDelAppsTitle;
                    message = StringResource.DeletePhone;
                    buttonType = MessageBoxButton.OKCancel;
                    break;
                case AStoreMessageBoxNormal.NetworkError:
                    title = StringResource.CNetworkError;
                    message = StringResource.CNetworkErrorDesc;
                    break;
                case AStoreMessageBoxNormal.NormalError:
                    title = StringResource.ErrorStr;
                    message = StringResource.CNomalError;
                    break;
                case AStoreMessageBoxNormal.SessionDisconnect:
                    title = StringResource.Cwarning;
                    message = StringResource.AQuavilorApps102;
                    break;
                case AStoreMessageBoxNormal.InvalidConnection:
                    title = StringResource.ErrorStr;
                    message = StringResource.AQuavilorApps157;
                    break;
                case AStoreMessageBoxNormal.AirPlaneModeError:
                    title = StringResource.Cwarning;
                    message = StringResource.AQuavilorApps158;
                    break;
                case AStoreMessageBoxNormal.DisconnectError:
                    title = StringResource.CInstallError;
                    message = StringResource.AQuavilorApps125;
                    break;
                case AStoreMessageBoxNormal.DeviceNotConnected:
                    title = StringResource.CInstallError;
                    message = StringResource.CConnectPhoneToInstall;
                    break;
                case AStoreMessageBoxNormal.UserCancelError:
                    title = StringResource.CInstallError;
                    message = StringResource.AQuavilorApps126;
                    break;
                case AStoreMessageBoxNormal.InsufficientMemoryError:
                    title = StringResource.CInstallError;
                    message = StringResource.AQuavilorApps127;
                    break;
                case AStoreMessageBoxNormal.ExceedMaxAppCountError:
                    title = StringResource.CInstallError;
                    message = StringResource.AQuavilorApps128;
                    break;
                case AStoreMessageBoxNormal.InstallingOtherAppError:
                    title = StringResource.CInstallError;
                    message = StringResource.AQuavilorApps129;
                    break;
                case AStoreMessageBoxNormal.UnsablePackageError:
                    title = StringResource.CInstallError;
                    message = StringResource.AQuavilorApps135;
                    break;
                case AStoreMessageBoxNormal.LicenseFileError:
                    title = StringResource.CInstallError;
                    message = StringResource.AQuavilorApps137;
                    break;
                case AStoreMessageBoxNormal.InstallError:
                    title = StringResource.CInstallError;
                    message = StringResource.FailedToInstall;
                    break;
                case AStoreMessageBoxNormal.KillProcess:
                    // The KillProcess message first switches to the My Downloads tab, so the
                    // install in progress is visible behind the prompt.
                    ChangeTab(TabTypes.MyDownloads);
                    title = StringResource.Cwarning;
                    message = StringResource.CPhoneIsInInstallationProcess;
                    buttonType = MessageBoxButton.YesNo;
                    break;
                case AStoreMessageBoxNormal.NotSupportedApp:
                    title = StringResource.Cwarning;
                    message = StringResource.CNotSupportConnDevice;
                    break;
                case AStoreMessageBoxNormal.IncompatibleApp:
                    title = StringResource.Cwarning;
                    message = StringResource.InCompatibleMsg;
                    break;
                case AStoreMessageBoxNormal.AlreadyBought:
                    title = StringResource.AQuavilorApps276;
                    message = StringResource.AQuavilorApps246;
                    iconType = MessageBoxImage.Asterisk;
                    break;
                case AStoreMessageBoxNormal.AlreadyMyDownloads:
                    title = StringResource.Cwarning;
                    message = StringResource.AQuavilorApps261;
                    break;
                case AStoreMessageBoxNormal.WinMobileMultiInstall:
                    title = StringResource.AQuavilorApps276;
                    message = StringResource.AQuavilorApps274;
                    iconType = MessageBoxImage.Asterisk;
                    break;
                case AStoreMessageBoxNormal.ConfirmModifyProfile:
                    title = StringResource.CConfirm;
                    message = StringResource.CModifyProfileConfirmMsg;
                    buttonType = MessageBoxButton.YesNo;
                    iconType = MessageBoxImage.Question;
                    break;
                case AStoreMessageBoxNormal.NotSupportedProduct:
                    title = StringResource.CConfirm;
                    message = StringResource.AQuavilorApps154;
                    iconType = MessageBoxImage.Question;
                    break;
                case AStoreMessageBoxNormal.ConfirmSubmitComment:
                    title = StringResource.CConfirm;
                    message = StringResource.CInsertComment;
                    buttonType = MessageBoxButton.YesNo;
                    iconType = MessageBoxImage.Question;
                    break;
                case AStoreMessageBoxNormal.ConfirmModifyComment:
                    title = StringResource.CConfirm;
                    message = StringResource.CModifyComment;
                    buttonType = MessageBoxButton.YesNo;
                    iconType = MessageBoxImage.Question;
                    break;
                case AStoreMessageBoxNormal.ConfirmDeleteComment:
                    title = StringResource.CConfirm;
                    message = StringResource.CDeleteCommentConfirm;
                    buttonType = MessageBoxButton.YesNo;
                    iconType = MessageBoxImage.Question;
                    break;
                case AStoreMessageBoxNormal.ConfirmDeleteEasyBuy:
                    title = StringResource.CConfirm;
                    message = StringResource.AQuavilorApps190;
                    buttonType = MessageBoxButton.YesNo;
                    iconType = MessageBoxImage.Question;
                    break;
                case AStoreMessageBoxNormal.ReceiptPrintError:
                    message = StringResource.AQuavilorApps116;
                    break;
                case AStoreMessageBoxNormal.ReceiptEmailSend:
                    message = StringResource.CReceiptSentEmail;
                    iconType = MessageBoxImage.Asterisk;
                    break;
                case AStoreMessageBoxNormal.RegisterSuccess:
                    title = StringResource.AQuavilorApps276;
                    message = StringResource.CSuccessfullyRegistered;
                    iconType = MessageBoxImage.Asterisk;
                    break;
                case AStoreMessageBoxNormal.ConfirmSourceCodeCopy:
                    title = StringResource.AQuavilorApps276;
                    message = StringResource.AQuavilorApps245;
                    iconType = MessageBoxImage.Asterisk;
                    break;
                case AStoreMessageBoxNormal.AllFieldsRequired:
                    title = StringResource.Cwarning;
                    message = StringResource.CAllFieldMullFill;
                    break;
                #region 폭폭-4065
                case AStoreMessageBoxNormal.InvalidNameField:
                    title = StringResource.Cwarning;
                    message = StringResource.CCannotUseSpecialChars;
                    break;
                #endregion
                case AStoreMessageBoxNormal.PasswordChanged:
                    title = StringResource.ChangePasswdStr;
                    message = StringResource.PasswordChanged;
                    iconType = MessageBoxImage.Asterisk;
                    break;
                case AStoreMessageBoxNormal.AlreadyInWishlist:
                    title = StringResource.AQuavilorApps276;
                    message = StringResource.AQuavilorApps054;
                    break;
                case AStoreMessageBoxNormal.LimitedAge:
                    title = StringResource.AQuavilorApps330;
                    message = StringResource.AQuavilorApps333;
                    break;
                case AStoreMessageBoxNormal.PSMSOnlyProduct:
                    title = StringResource.Cwarning;
                    message = StringResource.AQuavilorApps338;
                    break;
                default:
                    break;
            }

            // A null postAction is replaced with a no-op, so the popup's result callback can
            // always invoke it without a null check.
            if (postAction == null)
            {
                postAction = (MessageBoxResult result) => { };
            }

            OpenLayerPopup(LayerPopupName.MessageBox, new AStoreMessageBoxLayerPopupArgs(
                title,
                message,
                buttonType,
                iconType,
                new MessageBoxLayerPopupResultEventHandler((MessageBoxResult result) =>
                {
                    postAction(result);
                })));
        }

        public override void OpenMessageLayerPopup(AStoreMessageBoxNormal popupName, AStoreSimpleArgs messageArgs, Action<MessageBoxResult> postAction)
        {
            // messageArgs is dereferenced without a null check, so every caller of this overload
            // must pass args.
            string message = messageArgs.SimpleStringValue;

            string title = string.Empty;
            string messageContent = string.Empty;
            MessageBoxButton buttonType = MessageBoxButton.OK;
            MessageBoxImage iconType = MessageBoxImage.Exclamation;

            switch (popupName)
            {
                case AStoreMessageBoxNormal.ErrorMessage:
                    title = StringResource.ErrorStr;
                    messageContent = message;
                    break;
                case AStoreMessageBoxNormal.InfoMessage:
                    title = StringResource.AQuavilorApps276;
                    messageContent = message;
                    iconType = MessageBoxImage.Asterisk;
                    break;
                case AStoreMessageBoxNormal.NetworkErrorWithCode:
                    title = StringResource.CNetworkError;
                    messageContent = string.Format(StringResource.CNetworkErrorDesc + " [{0}]", message);
                    break;
                case AStoreMessageBoxNormal.DeleteMyDownMultipleApp:
                    title = StringResource.CDelAppsTitle;
                    messageContent = string.Format(StringResource.AQuavilorApps139 + "\r\n" + StringResource.AQuavilorApps140, message);
                    buttonType = MessageBoxButton.OKCancel;
                    break;
                case AStoreMessageBoxNormal.InvalidatedPlatformVer:
                    //폭폭 3264 : 앱의 플랫폼 버전이 높아서 구매가 불가능 합니다.
                    title = StringResource.ErrorStr;
                    messageContent = String.Format(StringResource.AQuavilorApps257, message);
                    break;
                default:
                    break;
            }
            if (postAction == null)
            {
                postAction = (MessageBoxResult result) => { };
            }

            OpenLayerPopup(LayerPopupName.MessageBox, new AStoreMessageBoxLayerPopupArgs(
                title,
                messageContent,
                buttonType,
                iconType,
                new MessageBoxLayerPopupResultEventHandler((MessageBoxResult result) =>
                {
                    postAction(result);
                })));
        }

#region 마켓팅 기기 선택 관련 고도화 - 1차 개발
        // 마켓팅 기기 선택 관련 고도화 - 1차 개발 : 팝업을 이 곳에서 생성함
        public override void OpenMessageLayerPopup(AStoreMessageBoxNormal popupName, String buttonStr, Action<MessageBoxResult> postAction)
        {
            string title = string.Empty;
            string message = string.Empty;
            MessageBoxImage iconType = MessageBoxImage.Exclamation;

            switch (popupName)
            {
                case AStoreMessageBoxNormal.NotSupportedDevice:
                    title = StringResource.AQuavilorApps276;
                    message = StringResource.AQuavilorApps321;
                    break;

                case AStoreMessageBoxNormal.NotSupportedAndroid:
                    title = StringResource.AQuavilorApps276;
                    message = StringResource.AQuavilorApps262;
                    break;

                default:
                    break;
            }

            if (postAction == null)
            {
                postAction = (MessageBoxResult result) => { };
            }

            OpenLayerPopup(LayerPopupName.MessageBox, new AStoreMessageBoxLayerPopupExArgs(
                title,
                message,
                buttonStr,
                iconType,
                new MessageBoxLayerPopupResultEventHandler((MessageBoxResult result) =>
                {
                    postAction(result);
                })));
        }

        // 마켓팅 기기 선택 관련 고도화 - 1차 개발
        public override void OpenMessageLayerPopup(AStoreMessageBoxEx popupName, AStoreMessageBoxArgs args, Action<MessageBoxResult> postAction)
        {
            string title = string.Empty;
            string message = string.Empty;
            MessageBoxButton buttonType = MessageBoxButton.OK;
            MessageBoxImage iconType = MessageBoxImage.Exclamation;

            switch (popupName)
            {
                case AStoreMessageBoxEx.ChangeStore:
                    AStoreNextNationArgs preArgs = args as AStoreNextNationArgs;
                    if (preArgs != null)
                    {
                        title = StringResource.AQuavilorApps276;
                        message = StringResource.CChangeCountryMsg;
                        // The placeholders are filled with Replace instead of string.Format, so
                        // braces in the resource text or the nation names cannot cause a format
                        // exception.
                        message = message.Replace("{0}", preArgs.NextNationName);
                        iconType = MessageBoxImage.Asterisk;
                    }
                    break;

                case AStoreMessageBoxEx.ConflictAcount:
                    AStoreCurrentAndNextNationArgs conArgs = args as AStoreCurrentAndNextNationArgs;
                    if (conArgs != null)
                    {
                        title = StringResource.AQuavilorApps276;
                        message = StringResource.CStoreInformationDescription;
                        message = message.Replace("{0}", conArgs.CurrentNationName);
                        message = message.Replace("{1}", conArgs.NextNationName);
                        iconType = MessageBoxImage.Asterisk;
                    }
                    break;
                case AStoreMessageBoxEx.CheckPlatformVer:
                    AStoreCheckPlatformVerArgs platformArgs = args as AStoreCheckPlatformVerArgs;
                    if (platformArgs != null)
                    {
                        title = StringResource.Cwarning;
                        message = StringResource.AQuavilorApps258;
                        message = message.Replace("{0}", platformArgs.PlatformName);
                        message = message.Replace("{1}", platformArgs.PlatformVer);
                        buttonType = MessageBoxButton.OKCancel;
                        iconType = MessageBoxImage.Exclamation;
                    }
                    break;
            }

            if (postAction == null)
            {
                postAction = (MessageBoxResult result) => { };
            }

            OpenLayerPopup(LayerPopupName.MessageBox, new AStoreMessageBoxLayerPopupArgs(
                title,
                message,
                buttonType,
                iconType,
                new MessageBoxLayerPopupResultEventHandler((MessageBoxResult result) =>
                {
                    postAction(result);
                })));
        }
#endregion

        public override void OpenLayerPopup(LayerPopupName popupName)
        {
            OpenLayerPopup(popupName, null);
        }

        public override void OpenLayerPopup(LayerPopupName popupName, AStoreManagedArgs args)
        {
            LayerPopupViewModelBase selectedLayerPopupVM = null;

            switch (popupName)
            {
                case LayerPopupName.MessageBox:
                    // The Ex args type is tested first. The Ex args may derive from the plain
                    // type, and if so the plain branch would catch them first and lose the custom
                    // button text.
                    if (args is AStoreMessageBoxLayerPopupExArgs)
                    {
                        var msgArgs = args as AStoreMessageBoxLayerPopupExArgs;
                        if (msgArgs != null)
                        {
                            selectedLayerPopupVM = new MessageBoxLayerPopupViewModel(msgArgs.Message, msgArgs.ButtonText, msgArgs.ButtonType, msgArgs.IconType, msgArgs.ResultCallback);
                            selectedLayerPopupVM.LayerPopupTitle = msgArgs.Title;
                        }
                    }
                    else if (args is AStoreMessageBoxLayerPopupArgs)
                    {
                        var msgArgs = args as AStoreMessageBoxLayerPopupArgs;
                        if (msgArgs != null)
                        {
                            selectedLayerPopupVM = new MessageBoxLayerPopupViewModel(msgArgs.Message, msgArgs.ButtonType, msgArgs.IconType, msgArgs.ResultCallback);
                            selectedLayerPopupVM.LayerPopupTitle = msgArgs.Title;
                        }
                    }

                    if (selectedLayerPopupVM != null)
                    {
                        selectedLayerPopupVM.PopupType = LayerPopupType.Top;
                        selectedLayerPopupVM.PopupStyle = LayerPopupStyle.Title;
                    }
                    break;
                case LayerPopupName.SourceCodeCopy:
                    var sourceArgs = args as AStoreSimpleArgs;
                    if (sourceArgs != null)
                    {
                        selectedLayerPopupVM = new SourceCodeCopyViewModel(sourceArgs.SimpleStringValue);
                        selectedLayerPopupVM.PopupType = LayerPopupType.Normal;
                        selectedLayerPopupVM.PopupStyle = LayerPopupStyle.Title;
                    }
                    break;
                case LayerPopupName.TermsNConditions:
                    var disArgs = args as AStoreDisclaimerArgs;
                    if (disArgs != null)
                    {
                        selectedLayerPopupVM = new TermsNConditionsViewModel(disArgs.CheckType);
                        selectedLayerPopupVM.PopupType = LayerPopupType.Normal;
                        selectedLayerPopupVM.PopupStyle = LayerPopupStyle.NonTitleFull;
                    }
                    break;
                case LayerPopupName.PropertiesWindow:
                    selectedLayerPopupVM = new PropertiesWindowViewModel();
                    selectedLayerPopupVM.PopupType = LayerPopupType.Normal;
                    selectedLayerPopupVM.PopupStyle = LayerPopupStyle.Title;
                    break;
                case LayerPopupName.ServiceAvailability:
                    selectedLayerPopupVM = new ServiceAvailabilityViewModel();
                    selectedLayerPopupVM.PopupType = LayerPopupType.Normal;
                    selectedLayerPopupVM.PopupStyle = LayerPopupStyle.Title;
                    break;
                case LayerPopupName.SelectDefaultPhone:
                    selectedLayerPopupVM = new SelectDefaultPhoneViewModel();
                    selectedLayerPopupVM.PopupType = LayerPopupType.Normal;
                    selectedLayerPopupVM.PopupStyle = LayerPopupStyle.Title;
                    break;
                case LayerPopupName.AvailablePlatform:
                    // When a dummy device is connected, no AvailablePlatform popup is built and
                    // the call does nothing.
                    if (!this._isDummyDeviceConnect)
                    {
                        selectedLayerPopupVM = new AvailablePlatformViewModel(args);
                        selectedLayerPopupVM.PopupType = LayerPopupType.Normal;
                        selectedLayerPopupVM.PopupStyle = LayerPopupStyle.Title;
                    }
                    break;
                case LayerPopupName.PlatformConfirm:
                    //PlatformVM
                    selectedLayerPopupVM = new PlatformConfirmViewModel();
                    selectedLayerPopupVM.PopupType = LayerPopupType.Normal;
                    selectedLayerPopupVM.PopupStyle = LayerPopupStyle.Title;
                    break;
                case LayerPopupName.SupportPhoneCorfirm:
                    //SupportPhoneCorfirmVM
                    selectedLayerPopupVM = new SupportPhoneCorfirmViewModel();
                    selectedLayerPopupVM.PopupType = LayerPopupType.Normal;
                    selectedLayerPopupVM.PopupStyle = LayerPopupStyle.Title;
                    break;
                case LayerPopupName.ReportAnIssue:
                    PurchaseProduct pro = new PurchaseProduct();
                    AskTheSellerArgs resultArgs = new AskTheSellerArgs(pro);
                    selectedLayerPopupVM = new ReportAnIssueViewModel(resultArgs);
                    selectedLayerPopupVM.PopupType = LayerPopupType.Normal;
                    selectedLayerPopupVM.PopupStyle = LayerPopupStyle.Title;
                    break;
                case LayerPopupName.Receipt:
                    selectedLayerPopupVM = new ReceiptViewModel(args);
                    selectedLayerPopupVM.PopupType = LayerPopupType.Normal;
                    selectedLayerPopupVM.PopupStyle = LayerPopupStyle.Title;
                    break;
                case LayerPopupName.EmailRecommended:
                    selectedLayerPopupVM = new EmailRecommendedViewModel(args);
                    selectedLayerPopupVM.PopupType = LayerPopupType.Normal;
                    selectedLayerPopupVM.PopupStyle = LayerPopupStyle.Title;
                    break;
                case LayerPopupName.EmailMessageBox:
                    selectedLayerPopupVM = new EmailMessageBoxViewModel(args);
                    selectedLayerPopupVM.PopupType = LayerPopupType.Normal;
                    selectedLayerPopupVM.PopupStyle = LayerPopupStyle.Title;
                    break;
                case LayerPopupName.ViewEligibleItems:
                    selectedLayerPopupVM = new ViewEligibleItemsViewModel(args);
                    selectedLayerPopupVM.PopupType = LayerPopupType.Normal;
                    selectedLayerPopupVM.PopupStyle = LayerPopupStyle.Title;
                    break;
                case LayerPopupName.SellerMoreProduct:
                    selectedLayerPopupVM = new SellerMoreProductViewModel(args);
                    selectedLayerPopupVM.PopupType = LayerPopupType.Normal;
                    selectedLayerPopupVM.PopupStyle = LayerPopupStyle.Title;
                    break;
                case LayerPopupName.SignIn:
                    selectedLayerPopupVM = new SignInViewModel(args);
                    selectedLayerPopupVM.LayerPopupTitle = StringResource.SignInStr;
                    selectedLayerPopupVM.PopupType = LayerPopupType.Normal;
                    selectedLayerPopupVM.PopupStyle = LayerPopupStyle.Title;
                    break;
                case LayerPopupName.CurrentStore:
                    selectedLayerPopupVM = new CurrentStoreViewModel();
                    selectedLayerPopupVM.LayerPopupTitle = StringResource.CurrentStoreHeader;
                    selectedLayerPopupVM.PopupType = LayerPopupType.Normal;
                    selectedLayerPopupVM.PopupStyle = LayerPopupStyle.Title;
                    break;
                case LayerPopupName.Welcome:
                    AStoreSignUpPopupArgs welArgs = new AStoreSignUpPopupArgs(string.Empty, string.Empty, string.Empty);
                    selectedLayerPopupVM = new WelcomeViewModel(welArgs);
                    selectedLayerPopupVM.LayerPopupTitle = StringResource.CWelcome;
                    selectedLayerPopupVM.PopupType = LayerPopupType.Normal;
                    selectedLayerPopupVM.PopupStyle = LayerPopupStyle.Title;
                    break;
                case LayerPopupName.Authentication:
                    // Name Auth for Purchase
                    if (args is AStoreNameAuthForPurchaseArgs)
                    {
                        var praArgs = args as AStoreNameAuthForPurchaseArgs;
                        selectedLayerPopupVM = new AuthenticationViewModel(praArgs.Callback, praArgs.CurrentProduct);
                    }
                    else if (args is AStoreNameAuthArgs)
                    {
                        var preArgs = args as AStoreNameAuthArgs;
                        selectedLayerPopupVM = new AuthenticationViewModel(preArgs.Callback, preArgs.Arg);
                    }
                    selectedLayerPopupVM.LayerPopupTitle = StringResource.AQuavilorApps330; // - Authentication
                    selectedLayerPopupVM.PopupType = LayerPopupType.Top;
                    selectedLayerPopupVM.PopupStyle = LayerPopupStyle.Title;
                    break;
                case LayerPopupName.Notification:
                    var noticeArgs = args as NoticeRequestArgs;
                    // noticeArgs is not null-checked. When there is no notification type, the same
                    // args are handed on to the Promotion popup, which opens only when
                    // PromotionType is not empty.
                    if (noticeArgs.NotificationType != string.Empty)
                    {
                        selectedLayerPopupVM = new NoticeViewModel(noticeArgs);
                        selectedLayerPopupVM.LayerPopupTitle = StringResource.NoticeStr;
                        selectedLayerPopupVM.PopupStyle = LayerPopupStyle.Title;
                        selectedLayerPopupVM.PopupType = LayerPopupType.Normal;
                    }
                    else
                    {
                        OpenLayerPopup(LayerPopupName.Promotion, noticeArgs);
                    }
                    break;
                case LayerPopupName.Promotion:
                    var promotionArgs = args as NoticeRequestArgs;
                    if (promotionArgs.PromotionType != string.Empty)
                    {
                        selectedLayerPopupVM = new PromotionViewModel(promotionArgs);
                        selectedLayerPopupVM.PopupType = LayerPopupType.Normal;
                        selectedLayerPopupVM.PopupStyle = LayerPopupStyle.Promotion;
                    }
                    break;
                default:
                    break;
            }

            if (selectedLayerPopupVM != null)
            {
                ShootLayerPopupOpened(new LayerPopupArgs(popupName, selectedLayerPopupVM));
            }
        }

        private void ShootLayerPopupOpened(LayerPopupArgs layerPopupArg)
        {
            if (this.LayerPopupOpen != null)
            {
                this.LayerPopupOpen(this, layerPopupArg);
            }
        }

        public override void CloseLayerPopup(LayerPopupType popupType)
        {
            ShootLayerPopupClosed(popupType);
        }

        private void ShootLayerPopupClosed(LayerPopupType popupType)
        {
            if (this.LayerPopupClose != null)
            {
                this.LayerPopupClose(this, new CloseLayerPopupArgs(popupType));
            }
        }

        public override void OpenFlashFrame(FlashFrameName flashFrameName)
        {
            OpenFlashFrame(flashFrameName, null);
        }

        public override void OpenFlashFrame(FlashFrameName flashFrameName, AStoreManagedArgs args)
        {
            StoreViewModelBase flashFrameVM = null;

            switch (flashFrameName)
            {
                case FlashFrameName.PluginUpdate:
                    //StartUpdate
                    flashFrameVM = new AppsUpdateViewModel();
                    break;
                case FlashFrameName.PreparingService:
                    //Preparing
                    flashFrameVM = new PreparingForServiceViewModel();
                    break;
                case FlashFrameName.SelectCountryStore:
                    flashFrameVM = new InitCurrentStoreViewModel();
                    break;
                case FlashFrameName.ErrorCase:
                    flashFrameVM = new ErrorCaseViewModel(args);
                    break;
                case FlashFrameName.Parking:
                    flashFrameVM = new ParkingViewModel(args);
                    break;
                default:
                    break;
            }

            if (flashFrameVM != null)
            {
                ShootFlashFrameOpened(flashFrameVM);
            }
        }

        private void ShootFlashFrameOpened(StoreViewModelBase flashFrameVM)
        {
            if (this.FlashFrameOpen != null)
            {
                this.FlashFrameOpen(this, new FlashFrameArgs(flashFrameVM));
            }
        }

        public override void CloseFlashFrame()
        {
            ShootFlashFrameClosed();
        }

        private void ShootFlashFrameClosed()
        {
            if (this.FlashFrameClose != null)
            {
                this.FlashFrameClose(this, new EventArgs());
            }
        }

        public override void Popup(PopupName popupName)
        {
            Popup(popupName, Application.Current.MainWindow);
        }

        public override void Popup(PopupName popupName, AStoreManagedArgs args)
        {
            Popup(popupName, Application.Current.MainWindow, true, args);
        }

        public void Popup(PopupName popupName, FrameworkElement owner)
        {
            Popup(popupName, owner, true);
        }

        public void Popup(PopupName popupName, FrameworkElement owner, bool isModal)
        {
            Popup(popupName, owner, isModal, null);
        }

        //NDC200
        public void Popup(PopupName popupName, FrameworkElement owner, bool isModal, AStoreManagedArgs args)
        {
            UserControl psedoFrame = null;
            string title = null;
            bool isCancelButtonVisible = true;

            switch (popupName)
            {
                case PopupName.CurrentStore:
                    psedoFrame = new CurrentStoreControlListView(new CurrentStoreViewModel());
                    title = StringResource.SettingCurrentStoreStr;
                    break;
                case PopupName.SignInODCMember:
                    //ODC member signin - 폭폭-3786 [AI6 T7505][Android][웹개발] Popup 창 내에서 Cancel 버튼 Show가 잘못 됨
                    var odcArgs = args as AStoreOtherChannelArgs;
                    if (odcArgs != null)
                    {
                        psedoFrame = new SellerMemberSignUp(this, odcArgs);
                        title = StringResource.CAdditionalInfo;
                    }
                    break;
                case PopupName.CardSetting:
                    #region #Description
                    // NDC201
                    #endregion
                    try
                    {
                        var setArgs = args as AStoreUrlArgs;
                        if (setArgs != null)
                        {
                            // The embedded browser is created with the current server domain and
                            // session cookie so the card-setting page opens in the same logged-in
                            // session.
                            AStorePopupBrowsing dlg = new AStorePopupBrowsing(WebDataEngine.CurrentServerDomain, this.WebDataEngine.SessionCookie);
                            psedoFrame = dlg;

                            if (setArgs.MemberProfileVM != null)
                                dlg.MemberProfileVM = setArgs.MemberProfileVM;

                            if (setArgs.ModifyMemberProfileVM != null)
                                dlg.ModifyMemberProfileVM = setArgs.ModifyMemberProfileVM;

                            string singupUri = setArgs.Url;
                            dlg.UriSource = new Uri(singupUri);
                            title = StringResource.CreditCardSettingStr;
                        }

                        //Credit Card setting : for KOR Credit Card mobile setting
                        var ccArgs = args as AStoreCreditCardSettingProcessArgs;
                        if (ccArgs != null)
                        {
                            AStorePopupBrowsing dlg = new AStorePopupBrowsing(WebDataEngine.CurrentServerDomain, this.WebDataEngine.SessionCookie, ccArgs.itemReqeustID, ccArgs.SuccessCallback, ccArgs.CancelCallback);
                            psedoFrame = dlg;

                            title = StringResource.CreditCardSettingStr;

                            var origianlUri = ccArgs.PGUri;

                            dlg.UriSource = new Uri(origianlUri);
                        }
                    }
                    catch (Exception ex)
                    {
                        AStoreLogger.Error(string.Format("{0}\n{1}", ex.Message, ex.StackTrace));
                        psedoFrame = null;
                    }
                    break;
                case PopupName.PurchaseNPayment:
                    var popupArgs = args as AStorePurchaseNPaymentArgs;
                    if (popupArgs != null)
                    {
                        var purNpay = new PurchaseNPayment(this, popupArgs);
                        psedoFrame = purNpay;
                        title = StringResource.CPurchaseNPayment;
                        isCancelButtonVisible = false;
                    }
                    break;
                case PopupName.ProgressPopup:
                    var progressPopupArgs = args as AStoreProgressPopupArgs;
                    if (progressPopupArgs == null)
                        break;
                    var prgPopup = new ProgressPopup(this, progressPopupArgs, this._deviceEngine);
                    psedoFrame = prgPopup;
                    title = StringResource.InstallingStr;
                    isCancelButtonVisible = false;
                    break;
                case PopupName.ProgressPopupForWebDownload:
                    var webProgressPopupArgs = args as AStoreWebDownloadProgressPopupArgs;
                    if (webProgressPopupArgs == null)
                        break;
                    #region #Description
                    //폭폭-3183 Web Download: 디바이스 선택하지 않고 Install 클릭 > 다운로드 화면 > 뒤로 가기 버튼 클릭하면 팝업 닫힘에도 불구하고 설치 진행됨
                    #endregion
                    if (!AStoreDeviceEngineUtil.IsDeviceConnected())
                        break;
                    var webPrgPopup = new ProgressPopup(this, webProgressPopupArgs);
                    psedoFrame = webPrgPopup;
                    title = StringResource.CDownloading;
                    isCancelButtonVisible = false;
                    break;
                case PopupName.MyDownProperties:
                    var propArgs = args as AStoreMyDownPropArgs;
                    if (propArgs == null)
                        break;

                    var propertiesPopup = new PropertiesWindow(this, propArgs);
                    psedoFrame = propertiesPopup;
                    title = StringResource.PropertyStr;
                    break;
                case PopupName.MyDownDeleteApps:
                    var deleteArgs = args as AStoreMyDownDeleteArgs;
                    if (deleteArgs == null)
                        break;
                    var removeAppsPopup = new RemoveAppsProgressPopup(this, deleteArgs);
                    psedoFrame = removeAppsPopup;
                    title = StringResource.CDelAppsTitle;
                    isCancelButtonVisible = false;
                    break;
                case PopupName.DeviceSelection:
                    var localResArg = args as AStoreDeviceSelectionArgs;
                    if (localResArg == null)
                        break;
                    var selectDefaultPhone = new SelectDefaultPhone(this, localResArg);
                    psedoFrame = selectDefaultPhone;
                    title = StringResource.SelectPhoneStr;
                    break;
                case PopupName.CheckingAccount:
                    var checkingAccount = new CheckingAccount(this, args);
                    psedoFrame = checkingAccount;
                    title = StringResource.AQuavilorApps181;
                    break;
                case PopupName.PrePaidCardSetting:
                    var prePaidCardSetting = new PrePaidCardSetting(this, args);
                    psedoFrame = prePaidCardSetting;
                    title = StringResource.AQuavilorApps198;
                    break;
                case PopupName.NoRegisteredPhone:
                    break;
                default:
                    psedoFrame = null;
                    break;
            }

            if (psedoFrame != null)
            {
                // Every popup is shown with the application main window as owner, whatever owner
                // was passed in; isModal is not used here.
                KiesPopupFrame.Show(Application.Current.MainWindow, psedoFrame, title, isCancelButtonVisible);
            }
        }

        #endregion

        public string GetAvailDeviceID(string availableDeviceGrp)
        {
            string availDeviceIds = string.Empty;

            if (string.IsNullOrEmpty(this.CurrentSelectedDeviceGrpID))
            {
                if (string.IsNullOrEmpty(availableDeviceGrp))
                {
                    return string.Empty;
                }

                try
                {
                    foreach (AStoreDeviceGroup deviceGroup in _deviceGroupList)
                    {
                        if (!availableDeviceGrp.Contains(deviceGroup.DeviceGroupId))
                            continue;

                        foreach (AStoreDevice device in deviceGroup.DeviceList)
                        {
                            string deviceText = string.IsNullOrEmpty(device.DeviceName) ? device.DeviceId : device.DeviceName;
                            availDeviceIds += string.Format("{0}, ", deviceText);
                        }
                    }

                    // This strips the trailing ", " left by the loop, so "A, B, " becomes "A, B".
                    // If no group matched, LastIndexOf returns -1 and Remove throws, and the catch
                    // then falls back to the raw group string.
                    availDeviceIds = availDeviceIds.Remove(availDeviceIds.LastIndexOf(","), 2);
                }
                catch (Exception ex)
                {
                    AStoreLogger.Error("[AStoreManager] An exception has occurred while converting availableDeviceGrp!", ex);
                    availDeviceIds = availableDeviceGrp;
                }
            }
            else if (availableDeviceGrp.Contains(this.CurrentSelectedDeviceGrpID))
            {
                availDeviceIds = this.CurrentSelectedDeviceID;
            }
            else
            {
                availDeviceIds = availableDeviceGrp.Replace(",", ", ");
            }

            return availDeviceIds;
        }

        public void DoSideloadingCancel()
        {
            _deviceEngine.SideloadingCancel();
        }

        public bool IsExistProgressingItem()
        {
            var statusItems = DownloadManager.GetAllItemList(DownloadManagerType.DownloadStatus);

            // An item counts as in progress only if it is in the download or install list and its
            // DownloadStatus entry is active. Items in only one of the two places are ignored.
            foreach (DownloadStatusItem downloadItem in _downloadList)
            {
                foreach (DownloadStatusItem statusItem in statusItems)
                {
                    if (downloadItem.Key == statusItem.Key && AStoreUtil.IsActiveItem(statusItem.Status))
                    {
                        return true;
                    }
                }
            }

            foreach (DownloadStatusItem installItem in _installList)
            {
                foreach (DownloadStatusItem statusItem in DownloadManager.GetAllItemList(DownloadManagerType.DownloadStatus))
                {
                    if (installItem.Key == statusItem.Key && AStoreUtil.IsActiveItem(statusItem.Status))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public void RemoveInstallItemFromKey(string key)
        {
            foreach (DownloadStatusItem installItem in _installList)
            {
                if (installItem.Key == key)
                {
                    RemoveInstallItem(installItem);
                    return;
                }
            }
        }

        public string GetDeviceIMEI()
        {
            return AStoreDeviceEngineUtil.GetConnectedDeviceIMEI(true);
        }

        public string GetDeviceID()
        {
            return AStoreDeviceEngineUtil.GetConnectedDeviceID();
        }

        public bool IsDeviceConnected()
        {
            return AStoreDeviceEngineUtil.IsDeviceConnected();
        }

        public void AddDownloadItemFromPopup(DownloadStatusItem item, string downUri, bool isOnlyDownload)
        {
            AddDownloadItem(item, downUri, isOnlyDownload);
        }

        public void CancelDownloadPackage(string key)
        {
            base.CancelDownloadPackage(key);
        }

        public void RemoveDownloadStatusItemFromSignIn(string productId)
        {
            foreach (DownloadStatusItem statusItem in DownloadManager.GetAllItemList(DownloadManagerType.DownloadStatus))
            {
                if (statusItem.ProductId == productId && statusItem.Status == SideLoadingStatus.Ready)
                {
                    DownloadManager.RemoveDownloadItem(statusItem.Key, DownloadManagerType.Both, false);
                    return;
                }
            }
        }

        public void RefreshUpdateNotInstalledCount(out int updateCount, out int notInstalledCount)
        {
            // The IMEI is read with the false flag here, unlike GetDeviceIMEI.
            RefreshUpdateNotInstalledCount(out updateCount, out notInstalledCount, AStoreDeviceEngineUtil.GetConnectedDeviceIMEI(false), this.CurrentEMailID);
        }

        #region AStorePluginService Request

        public bool IsNotificationExist
        {
            get
            {
                return _isNotificationExist;
            }
            set
            {
                _isNotificationExist = value;
            }
        }

        public int RequestJob(AStoreServiceRequest requestType, Action<int, System.Xml.Linq.XDocument> responseXDoc, AStoreRequestArgs requestArgs)
        {
            return RequestService(requestType, responseXDoc, requestArgs);
        }

        // NDC200 - ProductPanel에서의 구매처리
        public void DoPaidPurchaseJob(AStorePurchaseCompleteRequestArgs args)
        {
            AStorePaidPurchaseCompleteRequestArgs paidArgs = args as AStorePaidPurchaseCompleteRequestArgs;

            if (paidArgs != null)
            {
                // The paid args are kept in __pendingPurchaseJobArg before the waiting item is
                // queued and ShootWaitingItem dispatches the queue.
                __pendingPurchaseJobArg = paidArgs;

                DownloadStatusItem item = DownloadManager.GetItemFromKey(paidArgs.GetItemKey, DownloadManagerType.DownloadStatus);
                AStoreWaitingItem waitItem = new AStoreWaitingItem(paidArgs, WaitingItemMode.PaidMode, item);

                this._downWaitingList2.Add(waitItem);
                ShootWaitingItem();
            }
        }

        #region "동태 헷"
        public void GetDevicePlatformVerFromStoreCommon(string deviceId, out string platform, out string platformVer)
        {
            platform = string.Empty;
            platformVer = string.Empty;
            // Both out values stay empty when no device id is given or no device matches.
            // CallbackCheckPlatformVersion then compares the app version against an empty string.
            if (string.IsNullOrEmpty(deviceId))
            {
                return;
            }

            try
            {
                foreach (var item in _deviceGroupList)
                {
                    foreach (AStoreDevice device in item.DeviceList)
                    {
                        if (device.DeviceId == deviceId)
                        {
                            platform = device.DevicePlatform;
                            platformVer = device.DevicePlatformVer;
                            //x.x로 넘어옴
                            if (platformVer.Length == 1)
                            {
                                platformVer = platformVer + ".0";
                            }
                            return;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreManager] An exception has occurred while get device platform and platform version from storeCommon model!", e);
            }
        }

        #endregion

        public void RequestQuavilorDRM(string url, string data, Action<int, System.Xml.Linq.XDocument> callback) 
        {
            base.RequestQuavilorDRM(url, data, callback);
        }

        //NDC200
        public AStoreJobResultArgs DoManagerJob(AStoreManagerJob jobType, ManagedViewModelBase callerVM, AStoreManagedArgs args, Action<int, System.Xml.Linq.XDocument> callback)
        {
            AStoreJobResultArgs retArg = new AStoreJobResultArgs();

            switch (jobType)
            {
                case AStoreManagerJob.DeleteEasyBuySetting:
                    RequestService(AStoreServiceRequest.resetEasyBuySetting, callback, new AStoreRequestArgs());
                    break;

                case AStoreManagerJob.ChangePassword:
                    MyProfileChangePasswordRequestArgs passArgs = args as MyProfileChangePasswordRequestArgs;
                    RequestService(AStoreServiceRequest.changePassword, callback, passArgs);
                    break;

                case AStoreManagerJob.CreateIssue:
                    AStoreCreateIssueReqeustArgs issueArgs = args as AStoreCreateIssueReqeustArgs;
                    RequestService(AStoreServiceRequest.createIssue, callback, issueArgs);
                    break;

                case AStoreManagerJob.ProductDesc:
                    AStoreDetailTabRequestArgs descArgs = args as AStoreDetailTabRequestArgs;
                    if (descArgs != null)
                    {
                        AStoreDetailDescriptionRequestArgs desc = new AStoreDetailDescriptionRequestArgs(descArgs.ProductId);
                        RequestService(AStoreServiceRequest.description, callback, desc);
                    }
                    break;

                case AStoreManagerJob.ProductScreenShot:
                    AStoreDetailTabRequestArgs screenArgs = args as AStoreDetailTabRequestArgs;
                    if (screenArgs != null)
                    {
                        AStoreDetailDescriptionRequestArgs screnShot = new AStoreDetailDescriptionRequestArgs(screenArgs.ProductId);
                        RequestService(AStoreServiceRequest.screenShot, callback, screnShot);
                    }
                    break;

                case AStoreManagerJob.ProductScreenMovie:
                    AStoreDetailTabRequestArgs movieArgs = args as AStoreDetailTabRequestArgs;
                    if (movieArgs != null)
                    {
                        AStoreDetailDescriptionRequestArgs scnMovie = new AStoreDetailDescriptionRequestArgs(movieArgs.ProductId);
                        RequestService(AStoreServiceRequest.screenMovie, callback, scnMovie);
                    }
                    break;

                case AStoreManagerJob.ProductCommentList:
                    AStoreDetailTabRequestArgs commentArgs = args as AStoreDetailTabRequestArgs;
                    if (commentArgs != null)
                    {
                        AStoreDetailCommentListRequestArgs cl = new AStoreDetailCommentListRequestArgs(commentArgs.ProductId, commentArgs.PageNo, commentArgs.PerPage);
                        RequestService(AStoreServiceRequest.productCommentList, callback, cl);
                    }
                    break;

                case AStoreManagerJob.SubmitComment:
                    AStoreDetailTabRequestArgs createCmtArgs = args as AStoreDetailTabRequestArgs;
                    if (createCmtArgs != null)
                    {
                        AStoreDetailSubmitCommentRequestArgs createCmt = new AStoreDetailSubmitCommentRequestArgs(createCmtArgs.ProductId, createCmtArgs.Comment);
                        RequestService(AStoreServiceRequest.createProductComment, callback, createCmt);
                    }
                    break;

                case AStoreManagerJob.ModifyComment:
                    AStoreDetailTabRequestArgs modifyCommentArgs = args as AStoreDetailTabRequestArgs;
                    if (modifyCommentArgs != null)
                    {
                        AStoreDetailModifyCommentRequestArgs modifyCmt = new AStoreDetailModifyCommentRequestArgs(modifyCommentArgs.CommentId, modifyCommentArgs.Comment);
                        RequestService(AStoreServiceRequest.updateProductComment, callback, modifyCmt);
                    }
                    break;

                case AStoreManagerJob.DeleteComment:
                    AStoreDetailTabRequestArgs deleteCommentArgs = args as AStoreDetailTabRequestArgs;
                    if (deleteCommentArgs != null)
                    {
                        AStoreDetailDeleteCommentRequestArgs deleteCmt = new AStoreDetailDeleteCommentRequestArgs(deleteCommentArgs.CommentId);
                        RequestService(AStoreServiceRequest.deleteProductComment, callback, deleteCmt);
                    }
                    break;

                case AStoreManagerJob.SubmitMyRate:
                    AStoreDetailTabRequestArgs rateArgs = args as AStoreDetailTabRequestArgs;
                    if (rateArgs != null)
                    {
                        AStoreDetailRatingRequestArgs rateCmt = new AStoreDetailRatingRequestArgs(rateArgs.ProductId, rateArgs.MyRate);
                        RequestService(AStoreServiceRequest.ratingRegister, callback, rateCmt);
                    }
                    break;

                case AStoreManagerJob.ProductEvent:
                    AStoreDetailTabRequestArgs eventArgs = args as AStoreDetailTabRequestArgs;
                    if (eventArgs != null)
                    {
                        AStoreDetailDescriptionRequestArgs eventCmt = new AStoreDetailDescriptionRequestArgs(eventArgs.ProductId);
                        RequestService(AStoreServiceRequest.productEvent, callback, eventCmt);
                    }
                    break;

                case AStoreManagerJob.DeleteQna:
                    AStoreMyQnaDeleteRequestArgs deleteQnaArgs = args as AStoreMyQnaDeleteRequestArgs;
                    // deleteQnaArgs is not null-checked, so this job requires
                    // AStoreMyQnaDeleteRequestArgs. One myQnaDelete request is sent for each id,
                    // all sharing the same callback.
                    foreach (string id in deleteQnaArgs.QnaIdList)
                    {
                        AStoreMyQnaDeleteItemRequestArgs item = new AStoreMyQnaDeleteItemRequestArgs(id);
                        RequestService(AStoreServiceRequest.myQnaDelete, callback, item);
                    }
                    break;

                case AStoreManagerJob.ReceiptInfo:
                    AStoreReceiptRequestArgs receiptCheckReq = args as AStoreReceiptRequestArgs;
                    if (receiptCheckReq != null)
                    {
                        RequestService(AStoreServiceRequest.receiptInfo, callback, receiptCheckReq);
                    }
                    break;

                case AStoreManagerJob.SearchDeviceStyle:
                    RequestService(AStoreServiceRequest.searchDeviceStyle, callback, new AStoreRequestArgs());
                    break;

                case AStoreManagerJob.SendRecommendEmail:
                    AStoreRecommendEmailRequestArgs reqRecommendMail = args as AStoreRecommendEmailRequestArgs;
                    if (reqRecommendMail != null)
                    {
                        RequestService(AStoreServiceRequest.recommendEmail, callback, reqRecommendMail);
                    }
                    break;

                case AStoreManagerJob.AddWishList:
                    AStoreAddWishListRequestArgs addWishReq = args as AStoreAddWishListRequestArgs;
                    if (addWishReq != null)
                    {
                        // While logged out, the callback is stored on the request args and the add
                        // is deferred to the AddWishList next job after sign-in; no request is
                        // sent now.
                        if (CurrentUserLoginState == AStoreUserLoginState.Logout)
                        {
                            addWishReq.Callback = callback;
                            OpenLayerPopup(LayerPopupName.SignIn, new AStoreSignInNextJobArgs(AStoreSignInNextJobType.AddWishList, addWishReq));
                        }
                        else
                        {
                           RequestService(AStoreServiceRequest.addWishItem, callback, addWishReq);
                        }
                    }
                    break;

                case AStoreManagerJob.DeleteWishList:
                    AStoreDeleteWishListRequestArgs delWishList = args as AStoreDeleteWishListRequestArgs;
                    int itemCount = 0;
                    // itemCount reaches the list count only on the last id, so the last wish item
                    // gets a second deleteWishItem request with the same arguments. Every earlier
                    // id is requested once.
                    foreach (string wishItemId in delWishList.WishItemIdList)
                    {
                        AStoreDeleteWishItemRequestArgs delArg = new AStoreDeleteWishItemRequestArgs(wishItemId);
                        RequestService(AStoreServiceRequest.deleteWishItem, callback, delArg);

                        itemCount++;
                        if (delWishList.WishItemIdList.Count == itemCount)
                        {
                            RequestService(AStoreServiceRequest.deleteWishItem, callback, delArg);
                        }
                    }
                    break;

                default:
                    break;
            }

            retArg.JobResult = AStoreJobResult.RequestOK;

            return retArg;
        }

#endregion


        public override AStoreJobResultArgs DoManagerJob(AStoreManagerJob jobType, ManagedViewModelBase callerVM, AStoreManagedArgs args)
        {
            AStoreLogger.Information(string.Format("[AStoreManager] Start {0} job.", jobType.ToString()));

            // The base job runs first, and this switch then adds the manager-specific handling.
            // JobResult is forced to OK afterwards, which overwrites whatever the base or
            // RequestModelService set, except for the early Failed return in PurchaseApp.
            AStoreJobResultArgs retArg = base.DoManagerJob(jobType, callerVM, args);
            AStoreRequestArgs reqArgs = null;

            switch (jobType)
            {
                case AStoreManagerJob.NavigateProfileModify:
                    Navigate(PageName.ProfileModify, args);
                    break;
                case AStoreManagerJob.NeedCheckDisclaimer:
                    // The disclaimer takes priority over notifications. When a disclaimer is
                    // needed, the notification request is left to the CheckDisclaimer path after
                    // the user agrees.
                    var disType = IsCurrentStoreCheckedDisclaimer;
                    if (disType != DisclaimerType.None)
                    {
                        OpenLayerPopup(LayerPopupName.TermsNConditions, new AStoreDisclaimerArgs(disType));
                    }
                    else if (IsNotificationExist)
                    {
                        RequestService(AStoreServiceRequest.notification, GetServiceCallBackFunction(AStoreServiceRequest.notification), new AStoreRequestArgs());
                    }
                    break;
                case AStoreManagerJob.CheckDisclaimer:
                    var checkDisAgrs = args as AStoreSimpleArgs;
                    if (checkDisAgrs != null)
                    {
                        if (checkDisAgrs.SimpleBooleanValue)
                        {
                            AgreeStoreDisclaimer();
                            //폭폭3983 이슈 처리, disclaimer show-dismiss 후 팝업 노티 바로 호출
                            if (IsNotificationExist)
                            {
                                RequestService(AStoreServiceRequest.notification, GetServiceCallBackFunction(AStoreServiceRequest.notification), new AStoreRequestArgs());
                            }
                          
                        }
                        else
                        {
                            // Declining the disclaimer calls StoreBackProcess and skips the
                            // notification request.
                            StoreBackProcess();
                        }
                    }
                    break;

                case AStoreManagerJob.LoadModel:
                    reqArgs = args as AStoreRequestArgs;
                    if (reqArgs != null)
                    {
                        retArg = RequestModelService(callerVM, reqArgs);
                    }
                    break;

                case AStoreManagerJob.SignIn:
                    //폭폭-5126 Default로 표시됨.
                    NavigateReset();
                    break;

                case AStoreManagerJob.SignUpSuccess:
                    var signUpArgs = args as AStoreSignUpPopupArgs;
                    Navigate(PageName.SignUpSuccess, signUpArgs);
                    break;

                case AStoreManagerJob.PurchaseApp:
                    var purchaseApp = args as AStorePurchaseArgs;

                    // A product that still has an unanswered name-auth apiInfo request blocks a
                    // second purchase of the same product, and the job returns Failed. purchaseApp
                    // is used here before the null check below, so a null args object throws at
                    // this point.
                    foreach (Product item in _nameAuthCheckDic.Values)
                    {
                        if (purchaseApp.PurchaseProduct.ProductID == item.ProductID)
                        {
                            OpenMessageLayerPopup(AStoreMessageBoxNormal.InfoMessage, new AStoreSimpleArgs(StringResource.AQuavilorApps287), null);
                            return new AStoreJobResultArgs(AStoreJobResult.Failed);
                        }
                    }
                    if (purchaseApp != null)
                    {
                        CheckAgeLimit(purchaseApp.PurchaseProduct);
                    }
                    break;

                case AStoreManagerJob.PurchaseAppFromSignIn:
                    var purFromSignArgs = args as AStorePurchaseArgs;
                    if (purFromSignArgs != null)
                    {
                        CheckAgeLimit(purFromSignArgs.PurchaseProduct);
                    }
                    break;

                case AStoreManagerJob.ReDownloadApp:
                    var reDownArgs = args as AStorePurchaseArgs;
                    if (reDownArgs != null)
                    {
                        var product = reDownArgs.PurchaseProduct as PurchaseProduct;
                        if (product != null)
                        {
                            DoReDownload(product);
                        }
                    }
                    break;

                case AStoreManagerJob.PhoneSelected:
                    var phnSelectedArgs = args as AStoreObjectArgs;
                    if (phnSelectedArgs != null)
                    {
                        if (phnSelectedArgs.DeliveryObject is SelectedPhoneChangedArgs)
                        {
                            var selectArgs = phnSelectedArgs.DeliveryObject as SelectedPhoneChangedArgs;
                            // Selecting the phone that is already selected is ignored, so the view
                            // model is rebuilt only on an actual change.
                            if (selectArgs != null && selectArgs.deviceId != this.CurrentSelectedDeviceID)
                            {
                                UpdateSelectPhoneVM(selectArgs);
                            }
                        }
                    }
                    break;

                case AStoreManagerJob.ContinueAvailPlatform:
                    var yesArgs = args as AStoreAvailablePlatformArgs;
                    // yesArgs is not null-checked, so this job requires
                    // AStoreAvailablePlatformArgs. A re-download goes back through DoReDownload,
                    // and a purchase restarts at the age check.
                    if (yesArgs.IsReDownload)
                    {
                        DoReDownload(yesArgs.Product as PurchaseProduct);
                    }
                    else
                    {
                        CheckAgeLimit(yesArgs.Product);
                    }
                    break;

                case AStoreManagerJob.PropertyMyDownApp:
                    Popup(PopupName.MyDownProperties, Application.Current.MainWindow, true, args);
                    break;

                case AStoreManagerJob.OneClickInstallWM:
                    ChangeTab(TabTypes.MyDownloads);
                    Popup(PopupName.ProgressPopup, Application.Current.MainWindow, true, args);
                    break;

                case AStoreManagerJob.WebDownloadWM:
                    ChangeTab(TabTypes.MyDownloads);
                    Popup(PopupName.ProgressPopupForWebDownload, Application.Current.MainWindow, true, args);
                    break;

                case AStoreManagerJob.MemberProfile:
                    Navigate(PageName.MyProfile);
                    break;

                case AStoreManagerJob.UpdateProfile:
                    var updtArgs = args as MemberProfileModifyArgs;
                    if (updtArgs != null)
                    {
                        RequestService(AStoreServiceRequest.updateProfile, updtArgs.Callback, updtArgs);
                    }
                    break;

                case AStoreManagerJob.SendEMail:
                    var mailArgs = args as AStoreReceiptRequestArgs;
                    if (mailArgs != null)
                    {
                        RequestService(AStoreServiceRequest.receiptEmailSend, mailArgs.Callback, mailArgs);
                    }
                    break;

                case AStoreManagerJob.PluginInit:
                    #region #Description
                    // 폭폭-7837 Solution : 240x320 device app banner solution 
                    // ?= InitRunTime() 에서, StoreCommonEx2를 호출하는 것으로 변경
                    #endregion
                    break;
                case AStoreManagerJob.StoreInit:
                    break;
                case AStoreManagerJob.StoreChange:
                    break;
                case AStoreManagerJob.ReloadModel:
                    break;

                case AStoreManagerJob.SignOut:
                    break;
                case AStoreManagerJob.PurchaseCompleteApp:
                    break;
                case AStoreManagerJob.PurchaseCancel:
                    break;
                case AStoreManagerJob.InstallApp:
                    break;
                case AStoreManagerJob.DeleteApp:
                    break;
                case AStoreManagerJob.SortMyDownApp:
                    break;
                case AStoreManagerJob.FilterMyDownApp:
                    break;
                case AStoreManagerJob.SearchMyDownApp:
                    break;
                case AStoreManagerJob.SearchDeviceStyle:
                    break;
                case AStoreManagerJob.LoadWishListPanel:
                    break;
                case AStoreManagerJob.AddWishList:
                    break;
                case AStoreManagerJob.DeleteWishList:
                    break;
                case AStoreManagerJob.ChangePassword:
                    break;
                case AStoreManagerJob.ReceiptInfo:
                    break;
                default:
                    break;
            }

            retArg.JobResult = AStoreJobResult.OK;

            return retArg;
        }


#region UI Event callback
        private void CheckAgeLimit(Product product)
        {
            // 19금 구매 처리 플로우
            // NameAuthorization이 어떻게 걸리더라도, 로그인 이후에는 Name Authorization 관련 추가 액션 없이 기존 로직대로 타게 됨
            // " 비로그인 상태 구매 요청 -> 로그인 -> 구매(플랫폼 버전 비교 등 ...후속 동작) "

            // 1. Login A/S가 되었는지를 체크하여 미로그인 상태면 로그인
            if (CurrentUserLoginState == AStoreUserLoginState.Logout)
            {
                OpenLayerPopup(LayerPopupName.SignIn, new AStoreSignInNextJobArgs(AStoreSignInNextJobType.Purchase, new AStorePurchaseArgs(product)));
                return;
            }
            // 2. AgeLimit과 관련된 제품이 아닌 경우는 기존처럼 구매동작 수행
            // 3. AgeLimit과 관련된 제품인 경우
            //      -> NameAuthorization에 따른 비교 수행해야 함. 로그인 직후 강제로 apiInfo.as를 호출하는 이유는, 로그인 직후 수행할 후속 동작이 필요한 팝업 표시 때문.
            int reqKey = this.WebDataEngine.Request(AStoreServiceRequest.apiInfo, this.CheckNameVerification, string.Format("?{0}={1}", "productId", product.ProductID));
            this._nameAuthCheckDic.Add(reqKey, product);

            AStoreLogger.Information(string.Format("ageLimit 비교를 위한 apiInfo 호출. Request Key : {0}", reqKey.ToString()));
        }

        // 버튼 클릭 이후 조회된 _nameAuthCheckDict으로 처리
        private void CheckNameVerification(int requestID, XDocument xDoc)
        {
            // A response whose request key was never stored, or was already removed, is only
            // logged, and the purchase flow stops there for that click.
            if (_nameAuthCheckDic.ContainsKey(requestID))
            {
                Product product = _nameAuthCheckDic[requestID];
                _nameAuthCheckDic.Remove(requestID);

                string result = AStoreUtil.GetElementValue(xDoc.Root, "resultCode");

                switch (result)
                {
                    case "0":
                        bool isPsmsProduct = false;
                        bool.TryParse(AStoreUtil.GetElementValue(xDoc.Root, "isPsmsProduct"), out isPsmsProduct);
            
                        // A PSMS-only product ends the flow here, before the age limit is read, so
                        // DoPurchase is never reached for it.
                        if (isPsmsProduct)
                        {
                            OpenMessageLayerPopup(AStoreMessageBoxNormal.PSMSOnlyProduct, null);
                            return;
                        }

                        // The product's AgeLimit is overwritten from the apiInfo response before
                        // the check, so CheckAgeLimitForPurchase always sees the server value and
                        // not the one the list or detail page carried.
                        product.AgeLimit = AStoreUtil.GetElementValue(xDoc.Root, "ageLimit");
                        CheckAgeLimitForPurchase(product);
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[AStoreManager] An unhandled resultCode for apiInfo.as - resultCode : {0}", result));
                        break;
                }
            }
            else
            {
                AStoreLogger.Error(string.Format("[AStoreManager] Cannot find Product from _nameAuthCheckDic with key : {0}", requestID));
            }
        }
       
        // 구매 버튼 이벤트에만 연결됨
        private void CheckAgeLimitForPurchase(Product product)
        {
            // ageLimit를 체크하여 Authentication 팝업을 띄우거나, Purchase 한다.
            try
            {
                // Only products whose category is in _nameAuthCategoryIDList need name
                // authentication and an age check; every other product goes straight to
                // DoPurchase.
                if (_nameAuthCategoryIDList.Contains(product.CategoryID))
                {
                    if (this.UserNameAuthYn)
                    {
                        // 만 나이 기준으로 구매 가능 여부 판단
                        if (this.UserRealAge > GetProductAgeLimit(product.AgeLimit))
                        {
                            DoPurchase(product);
                        }
                        else
                        {
                            // 폭폭-5847/5848 Dispatch - UI Thread 방식으로 구매 시도시 로그인 메세지 크래쉬
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                OpenMessageLayerPopup(AStoreMessageBoxNormal.LimitedAge, null);
                            }), DispatcherPriority.Background);
                        }
                    }
                    else
                    {
                        // 폭폭-5847 Authentication이 안된 상태에서 ageLimit 상품 구매시에 띄운 요청 로그인 메세지 문자 수정
                        OpenLayerPopup(LayerPopupName.Authentication, new AStoreNameAuthForPurchaseArgs(CheckAgeLimitForPurchase, product));
                    }
                }
                //폭폭-3782 in 16:9, Software 항목이 On 상태에서 Age limit이 없는 어플 Purchase 시에 Login 할 것을 요구하는 팝업 노출
                else
                {
                    DoPurchase(product);
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreManager] An exception has occurred while process CheckAgeLimitForPurchase()!", ex);
                OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
            }
        }

        // 구매 버튼 이벤트에만 연결됨
        private int GetProductAgeLimit(String ageLimit)
        {
            string tempStr = ageLimit.Replace("+", String.Empty);
            int limitAge = 18;
            // A missing or unparsable limit falls back to 18 after the '+' is stripped, so "19+"
            // gives 19, "" gives 18 and "R" gives 18. A null ageLimit throws at Replace, and
            // CheckAgeLimitForPurchase catches that and shows the network error.
            if (!Int32.TryParse(tempStr, out limitAge))
            {
                limitAge = 18;
            }

            return limitAge;
        }


#endregion
    }

}
