using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using Kies.Plugin.AStore.Common;
using Kies.Plugin.AStore.Common.DeviceManager;
using Kies.Plugin.AStore.Common.Utils;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Engines;
using Kies.Plugin.AStore.Controllers.Parsers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Controllers.Web.Auth;
using Kies.Plugin.AStore.Controllers.Web.Common;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Models.CommonResource;
using Kies.Plugin.AStore.Models.MyQNA;

namespace Kies.Plugin.AStore.Controllers
{
    public abstract partial class AStoreCore
    {

        #region Service Callback
        #region Common
        /// <summary>
        /// Maps a service type to the handler that turns its reply into a model. Unlisted types are
        /// logged as a critical error and yield null, so callers must handle a null callback.
        /// Several types share one handler, for example the paid purchase variants reuse the
        /// purchaseCompleteEx handler.
        /// </summary>
        protected virtual Action<int, XDocument> GetServiceCallBackFunction(AStoreServiceRequest serviceType)
        {
            Action<int, XDocument> callback = null;

            switch (serviceType)
            {
                case AStoreServiceRequest.storeCommonEx2:
                    // Store-wide settings go through CheckAndLoadStoreCommon rather than the model
                    // factory, because they configure the store itself rather than a page.
                    callback = (requestID, param) =>
                    {
                        CheckAndLoadStoreCommon(requestID, param);
                    };
                    break;

                #region Main Page
                case AStoreServiceRequest.footerNationality:
                    callback = (requestID, param) =>
                    {
                        // The factory is checked when the reply arrives, not when the request is
                        // sent. Dispose can clear it while a request is still in flight, and a
                        // late reply is then dropped.
                        if (this._modelFactory != null)
                            this._modelFactory.GetContinentListModel(requestID, param);
                    };
                    break;

                case AStoreServiceRequest.categoryList:
                    callback = (requestID, param) =>
                    {
                        if (this._modelFactory != null)
                            this._modelFactory.GetCategoryListModel(requestID, param);
                    };
                    break;

                case AStoreServiceRequest.topProductList:
                    callback = (requestID, param) =>
                    {
                        if (this._modelFactory != null)
                            this._modelFactory.GetMainTopProductModel(requestID, param);
                    };
                    break;

                case AStoreServiceRequest.mainBanner:
                    callback = (requestID, param) =>
                    {
                        if (this._modelFactory != null)
                            this._modelFactory.GetBannerListModel(requestID, param);
                    };
                    break;

                case AStoreServiceRequest.mainNewProduct:
                    callback = (requestID, param) =>
                    {
                        if (this._modelFactory != null)
                            this._modelFactory.GetMainNewProductModel(requestID, param);
                    };
                    break;

                case AStoreServiceRequest.mainFeatured:
                    callback = (requestID, param) =>
                    {
                        if (this._modelFactory != null)
                            this._modelFactory.GetMainHotProductListModel(requestID, param);
                    };
                    break;
                #endregion

                #region Product Detail
                case AStoreServiceRequest.productDetail:
                    callback = (requestID, param) =>
                    {
                        if (this._modelFactory != null)
                            this._modelFactory.GetProductDetailModel(requestID, param);
                    };
                    break;

                case AStoreServiceRequest.alsoBoughtProduct:
                    callback = (requestID, param) =>
                    {
                        if (this._modelFactory != null)
                            this._modelFactory.GetAlsoBoughtModel(requestID, param);
                    };
                    break;
                #endregion

                #region Category
                case AStoreServiceRequest.categoryProductTop5List:
                    callback = (requestID, param) =>
                    {
                        if (this._modelFactory != null)
                            this._modelFactory.GetProductTop5ListModel(requestID, param);
                    };
                    break;

                case AStoreServiceRequest.categoryProductList:
                    callback = (requestID, param) =>
                    {
                        if (this._modelFactory != null)
                            this._modelFactory.GetProductListModel(requestID, param);
                    };
                    break;

                case AStoreServiceRequest.subCategoryProductTop5List:
                    callback = (requestID, param) =>
                    {
                        if (this._modelFactory != null)
                            this._modelFactory.GetSubProductTop5ListModel(requestID, param);
                    };
                    break;

                case AStoreServiceRequest.subCategoryProductList:
                    callback = (requestID, param) =>
                    {
                        if (this._modelFactory != null)
                            this._modelFactory.GetSubProductListModel(requestID, param);
                    };
                    break;
                #endregion

                #region New
                case AStoreServiceRequest.mainNewProductSeeAll:
                    callback = (requestID, param) =>
                    {
                        if (this._modelFactory != null)
                            this._modelFactory.GetNewSeeAllListModel(requestID, param);
                    };
                    break;
                #endregion

                #region Featured
                case AStoreServiceRequest.mainFeaturedSeeAll:
                    callback = (requestID, param) =>
                    {
                        if (this._modelFactory != null)
                            this._modelFactory.GetHotSeeAllListModel(requestID, param);
                    };
                    break;
                #endregion

                #region Banner
                case AStoreServiceRequest.bannerList:
                    callback = (requestID, param) =>
                    {
                        if (this._modelFactory != null)
                            this._modelFactory.GetBannerProductListModel(requestID, param);
                    };
                    break;
                #endregion

                #region Purchage History
                case AStoreServiceRequest.purchaseHistoryList:
                    callback = (requestID, param) =>
                    {
                        if (this._modelFactory != null)
                            this._modelFactory.GetPurchaseProductListModel(requestID, param);
                    };
                    break;
                case AStoreServiceRequest.purchaseHistoryDetail:
                    callback = (requestID, param) =>
                    {
                        if (this._modelFactory != null)
                            this._modelFactory.GetPurchaseProductModel(requestID, param);
                    };
                    break;
                #endregion

                #region QNA
                case AStoreServiceRequest.myQnaList:
                    callback = (requestID, param) =>
                    {
                        if (this._modelFactory != null)
                            this._modelFactory.GetQuestionListModel(requestID, param);
                    };
                    break;
                case AStoreServiceRequest.myQnaView:
                    callback = (requestID, param) =>
                    {
                        if (this._modelFactory != null)
                            this._modelFactory.GetQnaDetailModel(requestID, param);
                    };
                    break;
                #endregion

                #region Search Result
                case AStoreServiceRequest.searchResultIndexList:
                    callback = (requestID, param) =>
                    {
                        if (this._modelFactory != null)
                            this._modelFactory.GetSearchResultListModel(requestID, param);
                    };
                    break;

                case AStoreServiceRequest.searchResultCategoryList:
                    callback = (requestID, param) =>
                    {
                        if (this._modelFactory != null)
                            this._modelFactory.GetSearchResultCategoryListModel(requestID, param);
                    };
                    break;
                #endregion

                #region Settings

                case AStoreServiceRequest.memberProfile:
                    callback = (requestID, param) =>
                    {
                        if (this._modelFactory != null)
                            this._modelFactory.GetMemberProfileModel(requestID, param);
                    };
                    break;

                #endregion

                #region My Wish List

                case AStoreServiceRequest.wishList:
                    callback = (requestID, param) =>
                    {
                        if (this._modelFactory != null)
                            this._modelFactory.GetWishListModel(requestID, param);
                    };
                    break;

                case AStoreServiceRequest.wishListControl:
                    callback = (requestID, param) =>
                    {
                        if (this._modelFactory != null)
                            this._modelFactory.GetWishListPanelModel(requestID, param);
                    };
                    break;

                #endregion

                #region Coupon

                case AStoreServiceRequest.myCouponList:
                    callback = (requestID, param) =>
                    {
                        if (this._modelFactory != null)
                            this._modelFactory.GetCouponListModel(requestID, param);
                    };
                    break;

                case AStoreServiceRequest.eligibleCouponList:
                    callback = (requestID, param) =>
                    {
                        if (this._modelFactory != null)
                            this._modelFactory.GetEligibleCouponProductListModel(requestID, param);
                    };
                    break;

                #endregion

                #region Purchase / Download

                case AStoreServiceRequest.purchaseCompleteEx:
                    callback = (requestID, param) =>
                    {
                        // Purchase, download, install, phone list and notification replies go to
                        // handlers on this class, since they change queue, device or login state
                        // rather than build a page model. These lambdas do not check the model
                        // factory.
                        CallbackPurchaseComplete(requestID, param);
                    };
                    break;

                case AStoreServiceRequest.downLoad:
                    callback = (requestID, param) =>
                    {
                        CallbackDownLoad(requestID, param);
                    };
                    break;

                case AStoreServiceRequest.installEx:
                    callback = (requestID, param) =>
                    {
                        CallbackInstall(requestID, param);
                    };
                    break;

                #endregion

                #region Select Phone
                case AStoreServiceRequest.myPhoneList:
                    callback = (requestID, param) =>
                    {
                        CallbackMyPhoneList(requestID, param);
                    };
                    break;
                #endregion

                #region Others
                case AStoreServiceRequest.productListBySeller:
                    callback = (requestID, param) =>
                    {
                        if (this._modelFactory != null)
                            this._modelFactory.GetProductListBySellerModel(requestID, param);
                    };
                    break;

                #endregion

                #region Notification

                case AStoreServiceRequest.notification:
                    callback = (requestID, param) =>
                    {
                        CallbackNotification(requestID, param);
                    };
                    break;

                #endregion

                #region Default
                // Leaving callback null here makes RequestService send the request with no handler
                // for its reply.
                default:
                    AStoreLogger.CriticalError(@"[AStoreCore] GetServiceCallBackFunction default process!!");
                    break;
                #endregion
            }

            return callback;
        }
        #endregion
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Teardown releases the engines first, then detaches every subscriber so no listener is
        /// called after disposal. The registry engine is only dropped, not disposed. Members that
        /// read it without a null check cannot be used after this runs.
        /// </summary>
        public virtual void Dispose()
        {
            if (this._registryEngine != null)
            {
                this._registryEngine = null;
            }

            if (this._localDataEngine != null)
            {
                this._localDataEngine.Dispose();
                this._localDataEngine = null;
            }

            if (this._deviceEngine != null)
            {
                this._deviceEngine.Dispose();
                this._deviceEngine = null;
            }

            if (this._webDataEngine != null)
            {
                this._webDataEngine.Dispose();
                this._webDataEngine = null;
            }

            if (this._modelFactory != null)
            {
                this._modelFactory.Dispose();
                this._modelFactory = null;
            }

            if (ModelLoaded != null)
            {
                // Each delegate in the invocation list is removed one at a time. This empties the
                // event from inside the class without replacing it.
                foreach (var handler in ModelLoaded.GetInvocationList())
                {
                    ModelLoaded -= (handler as EventHandler<ModelLoadedEventArgs>);
                }
            }

            if (LoginStateChanged != null)
            {
                foreach (var handler in LoginStateChanged.GetInvocationList())
                {
                    LoginStateChanged -= (handler as EventHandler<LoginStateArgs>);
                }
            }

            if (SelectedPhoneChanged != null)
            {
                foreach (var handler in SelectedPhoneChanged.GetInvocationList())
                {
                    SelectedPhoneChanged -= (handler as EventHandler<SelectedPhoneChangedArgs>);
                }
            }

            // DummyDeviceConnected uses the same argument type as SelectedPhoneChanged, so the
            // same cast applies.
            if (DummyDeviceConnected != null)
            {
                foreach (var handler in DummyDeviceConnected.GetInvocationList())
                {
                    DummyDeviceConnected -= (handler as EventHandler<SelectedPhoneChangedArgs>);
                }
            }

            AStoreLogger.Information(@"AStoreCore is disposed");
        }

        #endregion

        /// <summary>
        /// It is called when the plugin is initialized.
        /// </summary>
        public event EventHandler<EventArgs> PlguinInitialized;

        /// <summary>
        /// It is called when the user login state is changed.
        /// </summary>
        public event EventHandler<LoginStateArgs> LoginStateChanged;

        /// <summary>
        /// It is called when selecting or unselecting a phone.
        /// </summary>
        public event EventHandler<SelectedPhoneChangedArgs> SelectedPhoneChanged;

        public event EventHandler<PurchaseCompleteEventArgs> PurchaseCompleted;

        public event EventHandler<SelectedPhoneChangedArgs> DummyDeviceConnected;

        public event AStoreWebDownloadEventHandler AStoreWebDownloadHandler;

        #region Properties

        /// <summary>
        /// Gets the web engine. (Internally used only)
        /// </summary>
        internal AStoreWebDataEngine WebDataEngine
        {
            get
            {
                return this._webDataEngine;
            }
        }

        /// <summary>
        /// Checks whether the store is for QA.
        /// </summary>
        public bool IsQA
        {
            // Returns false once the registry engine is gone, so the check is harmless after
            // Dispose.
            get
            {
                if (this._registryEngine == null)
                    return false;
                return this._registryEngine.IsQA;
            }
        }

        /// <summary>
        /// Checks whether payment testing is enabled.
        /// </summary>
        public bool IsPaymentTesting
        {
            get
            {
                if (this._registryEngine == null)
                    return false;
                return this._registryEngine.IsPaymentTesting;
            }
        }

        public bool IsGlobalFreeStore
        {
            get
            {
                return this._registryEngine.IsGlobalFreeStore;
            }
        }

        public string GetCurrentStoreAddress
        {
            get
            {
                return this._registryEngine.GetCurrentStoreUri;
            }
        }

        protected string GetCurrentStoreNation
        {
            get
            {
                return this._registryEngine.GetCurrentStoreNationCode;
            }
        }

        protected string GetKiesLanguage
        {
            get
            {
                return this._registryEngine.KiesLanguage;
            }
        }

        /// <summary>
        /// Checks whether user has agreed upon the current store disclaimer.
        /// </summary>
        protected DisclaimerType IsCurrentStoreCheckedDisclaimer
        {
            // An agreement is recorded per store GALSAREN and disclaimer version. A store whose
            // agreement was stored under another version reads as UnChecked until the user agrees
            // again.
            get
            {
                if (this._registryEngine == null)
                    return DisclaimerType.UnChecked;
                return this._registryEngine.IsDisclaimerCheckedStore(this.CurrentGALSAREN, StoreCommon.disclaimerVersion);
            }
        }

        /// <summary>
        /// Gets the previous store GALSAREN.
        /// </summary>
        public string PreviousGALSAREN
        {
            get
            {
                return this._registryEngine.GetPreviousStoreGALSAREN;
            }
        }

        /// <summary>
        /// Gets the current store GALSAREN.
        /// </summary>
        public string CurrentGALSAREN
        {
            get
            {
                return this._registryEngine.GetCurrentStoreGALSAREN;
            }
        }

        /// <summary>
        /// Gets the cached user e-mail address.
        /// </summary>
        public string UserEmail
        {
            get
            {
                return this._registryEngine.CachedEmail;
            }
            set
            {
                this._registryEngine.CachedEmail = value;
            }
        }

        /// <summary>
        /// Gets the cached user password.
        /// </summary>
        public string UserPassword
        {
            get
            {
                return this._registryEngine.CachedPassword;
            }
            set
            {
                this._registryEngine.CachedPassword = value;
            }
        }

        /// <summary>
        /// Gets the current user ID.
        /// </summary>
        public string CurrentUserID
        { get; internal set; }

        /// <summary>
        /// Gets the current server e-mail address.
        /// This may not be always same to the cached e-mail.
        /// </summary>
        public string CurrentEMailID
        { get; private set; }

        /// <summary>
        /// Gets the current server user password.
        /// This may not be always same to the cached password.
        /// </summary>
        public string CurrentUserPW
        { get; private set; }

        /// <summary>
        /// Gets the current shop ID.
        /// </summary>
        public string CurrentShopID
        { get; set; }

        /// <summary>
        /// Gets the current selected device ID.
        /// </summary>
        public string CurrentSelectedDeviceID
        { get; set; }

        /// <summary>
        /// Gets the current selected device Group ID.
        /// </summary>
        public string CurrentSelectedDeviceGrpID
        { get; set; }

        /// <summary>
        /// Gets the current selected device name.
        /// </summary>
        public string CurrentSelectedDeviceName
        { get; set; }

        /// <summary>
        /// Checks whether CyberCash is ready to be used.
        /// </summary>
        public bool IsEnableCyberCash
        { get; private set; }

        /// <summary>
        /// Checks whether prepaid card is ready to be used.
        /// </summary>
        public bool IsEnablePrepaidCard
        { get; private set; }

        /// <summary>
        /// Checks whether credit card is ready to be used.
        /// </summary>
        public bool IsEnableCreditCard
        { get; private set; }

        /// <summary>
        /// Gets the current phone select status.
        /// </summary>
        public SelectedPhoneStatus CurrentSelectPhoneStatus
        {
            get
            {
                return _currentSelectPhoneStatus;
            }
            set
            {
                _currentSelectPhoneStatus = value;
            }
        }

        /// <summary>
        /// Gets or sets the person's AStoreUserLoginState.
        /// </summary>
        public AStoreUserLoginState CurrentUserLoginState
        {
            get { return _userLoginState; }
            set { _userLoginState = value; }
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// Agree the current store's using disclaimer.
        /// </summary>
        protected void AgreeStoreDisclaimer()
        {
            if (this._registryEngine != null)
            {
                // This must use the same GALSAREN and version pair that IsCurrentStoreCheckedDisclaimer
                // reads, or the agreement will never be seen.
                this._registryEngine.AddDisclaimerCheckedStore(this.CurrentGALSAREN, StoreCommon.disclaimerVersion);
            }
        }

        /// <summary>
        /// Sends a web request.
        /// </summary>
        /// <param name="serviceType">The type of the service.</param>
        /// <param name="callback">The callback function.</param>
        /// <param name="args">The arguments.</param>
        /// <returns>The request ID.</returns>
        protected int RequestService(AStoreServiceRequest serviceType, Action<int, XDocument> callback, AStoreRequestArgs args)
        {
            // Stays 0 when there is no web engine, so a return of 0 means nothing was sent.
            int requestID = 0;

            // Configure the request.
            this.SetSelectedDeviceInfo(args);
            this.SetShopInfo(args);

            // Send the request.
            if (this._webDataEngine != null)
            {
                requestID = this._webDataEngine.Request(serviceType, callback, args.GetArgumentStrings);
            }

            return requestID;
        }

        /// <summary>
        /// Updates phone viewmodel.
        /// </summary>
        /// <param name="args">The arguments.</param>
        protected void UpdateSelectPhoneVM(SelectedPhoneChangedArgs args)
        {
            // Applies a phone selection, connection or cancellation, and then tells listeners
            // through SelectedPhoneChanged.
            string DeviceImg = string.Empty;
            SelectedPhoneChangedArgs resultArg = null;

            this.CurrentSelectPhoneStatus = args.SelectType;
            this.CurrentSelectedDeviceID = args.deviceId;
            // The group ID starts as the device ID and is replaced only when the device is found
            // in the supported list.
            this.CurrentSelectedDeviceGrpID = args.deviceId;

            // The supported device list is parsed again from the cached XML on every call.
            DeviceList deviceList = AStoreUtil.ParsingDeviceList(this._supportedDeviceListXML);

            if (args.SelectType == SelectedPhoneStatus.UserSelected)
            {
                foreach (Device ele in deviceList.Devices)
                {
                    if (ele.DeviceID == args.deviceId)
                    {
                        this.CurrentSelectedDeviceName = ele.DeviceName;
                        this.CurrentSelectedDeviceGrpID = ele.DeviceGroupID;
                        DeviceImg = ele.DeviceImg;
                        break;
                    }
                }
                // Both the image and the name must be empty to treat the device as unknown. The
                // name is not reset before the search, so a value left by an earlier selection
                // prevents this branch.
                if (DeviceImg == string.Empty && this.CurrentSelectedDeviceName == string.Empty)
                {
                    // The device-changed handler is told the device is not supported, and the
                    // method returns before SelectedPhoneChanged is raised.
                    this._deviceEngine_AstoreDeviceChangedHandler(null, new AStoreDeviceEventArgs(AStoreDeviceIs.NotSupported, null));
                    resultArg = new SelectedPhoneChangedArgs(string.Empty, string.Empty, StringResource.AllSearchStr, @"pack://application:,,,/AStorePlugin;component/Images/DefaultPhone_03.png", args.SelectType);
                    return;
                }
                else
                {
                    resultArg = new SelectedPhoneChangedArgs(args.deviceId, args.deviceGroupId, this.CurrentSelectedDeviceName, DeviceImg, args.SelectType);
                // Navigation history is reset only when a real device is chosen, because pages
                // from the earlier device no longer apply.
                this.NavigateHistoryReset();
                }

            }
            else if (args.SelectType == SelectedPhoneStatus.DeviceConnected)
            {
                foreach (Device ele in deviceList.Devices)
                {
                    if (ele.DeviceID == args.deviceId)
                    {
                        this.CurrentSelectedDeviceName = ele.DeviceName;
                        this.CurrentSelectedDeviceGrpID = ele.DeviceGroupID;
                        DeviceImg = ele.DeviceImg;
                        break;
                    }
                }
                if (DeviceImg == string.Empty && this.CurrentSelectedDeviceName == string.Empty)
                {
                    // For a connected device that is not registered, the user is told first. The
                    // disconnect is reported only after the popup closes. The method returns
                    // straight away, and this path never raises SelectedPhoneChanged.
                    this.OpenMessageLayerPopup(AStoreMessageBoxNormal.DeviceIsNotRegistered, (result) =>
                    {
                        this._deviceEngine_AstoreDeviceChangedHandler(null, new AStoreDeviceEventArgs(AStoreDeviceIs.Disconnected, null));
                        resultArg = new SelectedPhoneChangedArgs(string.Empty, string.Empty, StringResource.AllSearchStr, @"pack://application:,,,/AStorePlugin;component/Images/DefaultPhone_03.png", args.SelectType);
                    });
                    return;
                }
                else
                {
                    // The group ID here comes from the device list rather than from args, unlike
                    // the user-selected path.
                    resultArg = new SelectedPhoneChangedArgs(args.deviceId, this.CurrentSelectedDeviceGrpID, this.CurrentSelectedDeviceName, DeviceImg, args.SelectType);
                this.NavigateHistoryReset();
                }
            }
            else if (args.SelectType == SelectedPhoneStatus.UserCancelled) // Select All deivce
            {
                // Cancelling means "all devices": IDs are empty and the default phone image is
                // shown. _needReload is passed on so listeners can decide whether to reload.
                resultArg = new SelectedPhoneChangedArgs(string.Empty, string.Empty, StringResource.AllSearchStr, @"pack://application:,,,/AStorePlugin;component/Images/DefaultPhone_03.png", args.SelectType,
                                                            args._needReload);
                // The current page is refreshed instead of resetting history, because the store
                // view stays the same and only the device filter changes.
                this.RefreshCurrentPage();
            }

            // Only the user-selected, device-connected and cancelled paths reach this point with a
            // result built.
            if (this.SelectedPhoneChanged != null)
            {
                this.SelectedPhoneChanged(this, resultArg);
            }
        }

        /// <summary>
        /// Check if prepurchase action is needed in Windows Mobile
        /// </summary>
        protected bool CheckPrevPurchaseActionWM()
        {
            // Returns false while a connected Windows Mobile device already has work in progress:
            // a queued purchase or an active re-download. Any other device state returns true.
            if (AStoreDeviceEngineUtil.IsDeviceConnected() &&
               this.CurrentSelectPhoneStatus == SelectedPhoneStatus.DeviceConnected &&
               AStoreDeviceEngineUtil.IsWindowsMobileDevice())
            {
                // Purchage
                if (this._downloadTable.Count > 0)
                {
                    // Any entry in the purchase download table counts as busy, whatever its state.
                    return false;
                }

                // ReDownload
                foreach (DownloadStatusItem ele in DownloadManager.GetAllItemList(DownloadManagerType.DownloadStatus))
                {
                    if (AStoreUtil.IsActiveItem(ele.Status))
                    {
                        return false;
                    }
                }

            }
            return true;
        }

        /// <summary>
        /// Checks if waiting item will be invoked right away.
        /// </summary>
        protected void ShootWaitingItem()
        {
            // Starts the next waiting download if there is room. Items leave the waiting list in
            // FIFO order from index 0.
            if (this._downWaitingList2.Count == 0)
                return;

            int hasCode = 0;
            int tmpDownloadListCount = 0;

            AStoreRequestArgs arg = null;
            WaitingItemMode mode = WaitingItemMode.ReDownMode;
            DownloadStatusItem tmpDownDataItem = null;

            tmpDownloadListCount = this._downloadList.Count;
            // At most two downloads run at once. With 0 or 1 items in _downloadList the head of
            // the waiting list is started; with 2 it keeps waiting.
            if (tmpDownloadListCount > 1)
                return;

            mode = this._downWaitingList2[0].Mode;
            tmpDownDataItem = this._downWaitingList2[0].Item;
            arg = this._downWaitingList2[0].Arg;

            // The item moves to the active list before its request is sent, so a re-entrant call
            // sees the slot as taken.
            this._downloadList.Add(tmpDownDataItem);
            this._downWaitingList2.RemoveAt(0);

            AStoreLogger.Information(string.Format("[AStoreCore] {0} has been added to _downloadList. Download Mode : {1}", tmpDownDataItem.ProductName, mode.ToString())); // For Log
            AStoreLogger.Information(string.Format("[AStoreCore] Current item count of _downloadList : {0}", this._downloadList.Count));

            switch (mode)
            {

                case WaitingItemMode.FreeMode:
                    var arg_freeMode = arg as AStoreFreePurchaseCompleteRequestArgs;
                    if (arg_freeMode != null)
                    {
                        hasCode = RequestService(AStoreServiceRequest.purchaseCompleteEx,
                                                    GetServiceCallBackFunction(AStoreServiceRequest.purchaseCompleteEx),
                                                        arg_freeMode);
                        // The request ID is stored on the download entry so the purchase reply can
                        // be matched back to this item.
                        DownloadManager.InsertHashCodeToItem(arg_freeMode.GetItemKey, hasCode, DownloadManagerType.DownloadStatus);
                    }
                    break;

                case WaitingItemMode.PaidMode:
                    var arg_paidMode = arg as AStorePaidPurchaseCompleteRequestArgs;
                    if (arg_paidMode != null)
                    {
                        // CyberCash and prepaid card purchases each have their own request type.
                        // All paid variants share the purchaseCompleteEx reply handler.
                        if (arg_paidMode is AStoreCyberCashPurchaseCompleteRequestArgs)
                        {
                            hasCode = RequestService(AStoreServiceRequest.purchaseCyberCashComplete,
                                                        GetServiceCallBackFunction(AStoreServiceRequest.purchaseCompleteEx),
                                                        arg_paidMode);
                        }
                        else if (arg_paidMode is AStorePrePaidPurchaseCompleteRequestArgs)
                        {
                            hasCode = RequestService(AStoreServiceRequest.purchasePPCComplete,
                                                        GetServiceCallBackFunction(AStoreServiceRequest.purchaseCompleteEx),
                                                        arg_paidMode);
                        }
                        else if (arg_paidMode != null)
                        {
                            // The payment gateway type is set from store settings only for the
                            // generic paid purchase.
                            arg_paidMode.PGType = StoreCommon.PGType;
                            hasCode = RequestService(AStoreServiceRequest.purchaseCompleteEx,
                                                        GetServiceCallBackFunction(AStoreServiceRequest.purchaseCompleteEx),
                                                            arg_paidMode);
                        }
                        else
                        {
                            AStoreLogger.Error(string.Format("[AStoreCore] Undefined paid product download event! Received argument type is {0}", arg_paidMode));
                            // When the paid argument type is not recognised, the item is dropped
                            // from My Downloads, given a general error message, and the user sees
                            // an error popup.
                            DownloadManager.RemoveDownloadItem(tmpDownDataItem.Key, DownloadManagerType.MyDownloads, true);
                            DownloadManager.UpdateErrorMessage(tmpDownDataItem.Key, StringResource.CNomalError);
                            this.OpenMessageLayerPopup(AStoreMessageBoxNormal.NormalError, null);
                            return;
                        }
                            DownloadManager.InsertHashCodeToItem(arg_paidMode.GetItemKey, hasCode, DownloadManagerType.DownloadStatus);
                    }
                    break;

                case WaitingItemMode.ReDownMode:
                    var arg_redownMode = arg as AStoreReDownloadCompleteRequestArgs;
                    if (arg_redownMode != null)
                    {
                        // Re-downloads of items already bought go through the download service
                        // rather than a purchase-complete service.
                        hasCode = RequestService(AStoreServiceRequest.downLoad,
                                                    GetServiceCallBackFunction(AStoreServiceRequest.downLoad),
                                                        arg_redownMode);
                        DownloadManager.InsertHashCodeToItem(arg_redownMode.GetItemKey, hasCode, DownloadManagerType.DownloadStatus);
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Refreshes the update and not-installed count from local data
        /// </summary>
        protected void RefreshUpdateNotInstalledCount(out int updateCount, out int notInstalledCount, string imei = "", string emailId = "")
        {
            // Counts come from the cached purchase history XML. Empty IMEI and e-mail values are
            // passed through unchanged to the local data engine.
            this._localDataEngine.RefreshUpdateNotInstalledCount(out updateCount, out notInstalledCount, this._updatedPurchaseHistoryListXML, imei, emailId);
        }

        protected void RefreshMyDownloads()
        {
            // Uses the purchase history last cached on this instance, not a fresh server reply.
            RefreshMyDownloads(this._updatedPurchaseHistoryListXML);
        }

        #endregion
    }
}
