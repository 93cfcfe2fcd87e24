using System;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Web;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Diagnostics;
using System.Management;

using Kies.Interface.Framework;
using Kies.UI.Dialogs;
using Kies.MVVM.Command;

using Kies.Plugin.AStore.Views;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Models.CommonResource;
using Kies.Plugin.AStore.ViewModels;
using Kies.Plugin.AStore.Views.Dialogs;
using Kies.Plugin.AStore.Controllers.Engines.DeviceEngine;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Engines;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Views.Controls;

namespace Kies.Plugin.AStore.Controllers
{
    /// <summary>
    /// Store controller for the plugin. It turns view-model jobs into service requests, page
    /// navigation, layer popups, flash frames and dialogs. It also runs the purchase pipeline:
    /// pending-check, age limit, device match, platform version, then get, buy or re-download.
    /// </summary>
    public sealed class AStoreManager : AStoreCore
    {
        public event EventHandler<ChangingTabArgs> TabChanging;
        public event EventHandler<ChangeCategoryArgs> CategoryChanged;
        public event EventHandler<NavigatingPageArgs> PageNavigated;
        public event EventHandler<LayerPopupArgs> LayerPopupOpen;
        public event EventHandler<CloseLayerPopupArgs> LayerPopupClose;
        public event EventHandler<FlashFrameArgs> FlashFrameOpen;
        public event EventHandler<EventArgs> FlashFrameClose;
        public event EventHandler<EventArgs> StoreInitialzed;
        public event EventHandler<EventArgs> ClosePlugin;

        #region - Definition -

        /// <summary>
        /// Owns the page history. It is disposed and set to null in Dispose, so nothing may
        /// navigate after that.
        /// </summary>
        private AStoreNavigationEngine _navigationEngine;
        /// <summary>
        /// Re-entry guard for paid purchases. DoBuy sets it and CallbackPurchaseYn clears it, so
        /// only one purchaseYn request is open at a time.
        /// </summary>
        private bool _isPurchaseClicked = false;
        /// <summary>
        /// Products waiting for the apiInfo age-limit reply, keyed by the request key from
        /// WebDataEngine.Request. Dictionary.Add throws if the same key is registered twice.
        /// </summary>
        private Dictionary<int, Product> _nameAuthCheckDic = new Dictionary<int, Product>();
        /// <summary>
        /// Products waiting for the apiInfo platform-version reply, keyed the same way as the
        /// age-limit map.
        /// </summary>
        private Dictionary<int, Product> _platformVerCheckDic = new Dictionary<int, Product>();

        #endregion

        #region - Constructors -

        /// <summary>
        /// The static references are set before the main shell view model is built and activated,
        /// so that view model can already reach the manager through ManagedViewModelBase.Manager.
        /// </summary>
        public AStoreManager(IPluginHost pluginHost)
            : base(pluginHost)
        {
            AStoreManager me = this;

            AStoreStatic.AStoreManagerRef = me;
            ManagedViewModelBase.Manager = me;

            _mainShellVM = new AStoreMainViewModel();
            _mainShellVM.Activate();

            _navigationEngine = new AStoreNavigationEngine(10);
        }

        /// <summary>
        /// The finalizer only logs. All real cleanup is in Dispose.
        /// </summary>
        ~AStoreManager()
        {
            AStoreLogger.Information("AStoreManager is destroyed.");
        }

        #endregion

        #region - Public Method -

        /// <summary>
        /// The base is disposed first, then the owned view models and engines, then the subscribers
        /// of four events are detached. Later raises of PageNavigated, TabChanging, StoreInitialzed
        /// and CategoryChanged then reach no listener.
        /// </summary>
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

            if (PageNavigated != null)
            {
                // Each handler is removed through GetInvocationList. The loop walks a snapshot, so
                // removing entries while iterating is allowed.
                foreach (Delegate d in PageNavigated.GetInvocationList())
                {
                    EventHandler<NavigatingPageArgs> del = (EventHandler<NavigatingPageArgs>)d;

                    PageNavigated -= del;
                }
            }

            if (TabChanging != null)
            {
                foreach (Delegate d in TabChanging.GetInvocationList())
                {
                    EventHandler<ChangingTabArgs> del = (EventHandler<ChangingTabArgs>)d;

                    TabChanging -= del;
                }
            }

            if (StoreInitialzed != null)
            {
                foreach (Delegate d in StoreInitialzed.GetInvocationList())
                {
                    EventHandler<EventArgs> del = (EventHandler<EventArgs>)d;

                    StoreInitialzed -= del;
                }
            }

            if (CategoryChanged != null)
            {
                foreach (Delegate d in CategoryChanged.GetInvocationList())
                {
                    EventHandler<ChangeCategoryArgs> del = (EventHandler<ChangeCategoryArgs>)d;

                    CategoryChanged -= del;
                }
            }

            AStoreLogger.Information("AStoreManager is disposed");
        }

        #endregion

        #region - Protected Method -

        /// <summary>
        /// Home is navigated before StoreInitialzed is raised, so listeners see a current page when
        /// they react.
        /// </summary>
        protected override void InitializeStore()
        {
            NavigateHome();

            if (this.StoreInitialzed != null)
            {
                this.StoreInitialzed(this, new EventArgs());
            }
        }

        /// <summary>
        /// Same order as InitializeStore, but the first page is the marketing detail for the given
        /// product.
        /// </summary>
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

        /// <summary>
        /// Only logOut gets a local callback here. Every other request type uses the base mapping.
        /// </summary>
        protected override Action<int, XDocument> GetServiceCallBackFunction(AStoreServiceRequest serviceType)
        {
            Action<int, XDocument> serviceCallback = null;

            switch (serviceType)
            {
                case AStoreServiceRequest.logOut:
                    serviceCallback = (requestID, param) => { CallbackLogOut(requestID, param); };
                    break;

                default:
                    serviceCallback = base.GetServiceCallBackFunction(serviceType);
                    break;
            }

            return serviceCallback;
        }

        public override void NavigateHistoryReset()
        {
            NavigateReset();
        }

        #endregion

        #region - Job Methods -

        /// <summary>
        /// The base job runs first and its result is reused. The switch then adds this class's
        /// handling. Every case except a blocked PurchaseApp returns OK.
        /// </summary>
        public override AStoreJobResultArgs DoManagerJob(AStoreManagerJob jobType, ManagedViewModelBase callerVM, AStoreManagedArgs args)
        {
            AStoreLogger.Information(string.Format("[AStoreManager] Start {0} job.", jobType.ToString()));

            AStoreJobResultArgs result = base.DoManagerJob(jobType, callerVM, args);

            switch (jobType)
            {
                case AStoreManagerJob.NavigateProfileModify:
                    // Profile modification goes through a Yes/No confirmation. Any other answer
                    // leaves the page as it is.
                    OpenMessageLayerPopup(AStoreMessageBoxNormal.ConfirmModifyProfile, (messageResult) =>
                    {
                        if (messageResult == MessageBoxResult.Yes)
                        {
                            // Navigation is queued on the dispatcher rather than run inside the
                            // message-box callback, so it runs after the popup has finished
                            // closing.
                            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => { Navigate(PageName.ProfileModify, args); }));
                        }
                    });
                    break;

                case AStoreManagerJob.NeedCheckDisclaimer:
                    DisclaimerType disclaimerType = IsCurrentStoreCheckedDisclaimer;

                    // None means no disclaimer is pending for the current store, so no terms popup
                    // is shown.
                    if (disclaimerType != DisclaimerType.None)
                    {
                        OpenLayerPopup(LayerPopupName.TermsNConditions, new AStoreDisclaimerArgs(disclaimerType));
                    }
                    break;

                case AStoreManagerJob.CheckDisclaimer:
                    AStoreSimpleArgs simpleArgs = args as AStoreSimpleArgs;

                    if (simpleArgs != null)
                    {
                        // True means the user agreed. False runs the store back process instead of
                        // recording agreement.
                        if (simpleArgs.SimpleBooleanValue)
                        {
                            AgreeStoreDisclaimer();
                        }
                        else
                        {
                            StoreBackProcess();
                        }
                    }
                    break;

                case AStoreManagerJob.LoadModel:
                    AStoreRequestArgs loadArgs = args as AStoreRequestArgs;

                    if (loadArgs != null)
                    {
                        result = RequestModelService(callerVM, loadArgs);
                    }
                    break;

                case AStoreManagerJob.SignIn:
                    // After sign-in the history is reset, so pages cached while signed out are
                    // rebuilt.
                    NavigateReset();
                    break;

                case AStoreManagerJob.SignOut:
                    AStoreRequestArgs signOutArgs = args as AStoreRequestArgs;

                    if (signOutArgs != null)
                    {
                        RequestService(AStoreServiceRequest.logOut, GetServiceCallBackFunction(AStoreServiceRequest.logOut), signOutArgs);
                    }
                    break;

                case AStoreManagerJob.SignUpSuccess:
                    AStoreSignUpPopupArgs signUpArgs = args as AStoreSignUpPopupArgs;
                    Navigate(PageName.SignUpSuccess, signUpArgs);
                    break;

                case AStoreManagerJob.PurchaseApp:
                    AStorePurchaseArgs purchaseArgs = args as AStorePurchaseArgs;

                    // A product still waiting for its apiInfo age-limit reply cannot be bought
                    // again. The user gets an info message and the job returns Failed, which is
                    // the only early return in this method.
                    foreach (Product checkingProduct in _nameAuthCheckDic.Values)
                    {
                        if (purchaseArgs.PurchaseProduct.ProductID == checkingProduct.ProductID)
                        {
                            OpenMessageLayerPopup(AStoreMessageBoxNormal.InfoMessage, new AStoreSimpleArgs(Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps287), null);
                            return new AStoreJobResultArgs(AStoreJobResult.Failed);
                        }
                    }

                    if (purchaseArgs != null)
                    {
                        // Purchase starts with the age-limit check. The device and platform checks
                        // come after it in DoPurchase.
                        CheckAgeLimit(purchaseArgs.PurchaseProduct);
                    }
                    break;

                case AStoreManagerJob.PurchaseAppFromSignIn:
                    AStorePurchaseArgs signInPurchaseArgs = args as AStorePurchaseArgs;

                    if (signInPurchaseArgs != null)
                    {
                        // Returning from sign-in skips the age and device checks and goes straight
                        // to get or buy.
                        DoPurchaseContinue(signInPurchaseArgs.PurchaseProduct);
                    }
                    break;

                case AStoreManagerJob.ReDownloadApp:
                    AStorePurchaseArgs reDownloadArgs = args as AStorePurchaseArgs;

                    if (reDownloadArgs != null)
                    {
                        PurchaseProduct reDownloadProduct = reDownloadArgs.PurchaseProduct as PurchaseProduct;

                        if (reDownloadProduct != null)
                        {
                            DoReDownload(reDownloadProduct);
                        }
                    }
                    break;

                case AStoreManagerJob.PhoneSelected:
                    AStoreObjectArgs objectArgs = args as AStoreObjectArgs;

                    if (objectArgs != null && objectArgs.DeliveryObject is SelectedPhoneChangedArgs)
                    {
                        SelectedPhoneChangedArgs phoneArgs = objectArgs.DeliveryObject as SelectedPhoneChangedArgs;

                        // Only a change to a different device refreshes the phone view model.
                        // Reselecting the current device does nothing.
                        if (phoneArgs != null && phoneArgs.deviceId != CurrentSelectedDeviceID)
                        {
                            UpdateSelectPhoneVM(phoneArgs);
                        }
                    }
                    break;

                case AStoreManagerJob.ContinueAvailPlatform:
                    AStoreAvailablePlatformArgs platformArgs = args as AStoreAvailablePlatformArgs;

                    // The platform picker reports whether the flow began as a re-download. A
                    // re-download goes back to DoReDownload. Otherwise the purchase restarts at
                    // the age check.
                    if (platformArgs.IsReDownload)
                    {
                        DoReDownload(platformArgs.Product as PurchaseProduct);
                    }
                    else
                    {
                        CheckAgeLimit(platformArgs.Product);
                    }
                    break;

                case AStoreManagerJob.PropertyMyDownApp:
                    Popup(PopupName.MyDownProperties, Application.Current.MainWindow, true, args);
                    break;

                case AStoreManagerJob.OneClickInstallWM:
                    // The My Downloads tab is shown first, so the progress dialog opens over that
                    // tab.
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
                    MemberProfileModifyArgs profileArgs = args as MemberProfileModifyArgs;

                    if (profileArgs != null)
                    {
                        RequestService(AStoreServiceRequest.updateProfile, profileArgs.Callback, profileArgs);
                    }
                    break;

                case AStoreManagerJob.SendEMail:
                    AStoreReceiptRequestArgs receiptArgs = args as AStoreReceiptRequestArgs;

                    if (receiptArgs != null)
                    {
                        RequestService(AStoreServiceRequest.receiptEmailSend, receiptArgs.Callback, receiptArgs);
                    }
                    break;
            }

            result.JobResult = AStoreJobResult.OK;

            return result;
        }

        /// <summary>
        /// Overload for jobs whose reply goes to the caller's own callback. All cases only start
        /// requests, so the result is always RequestOK and never reflects the server answer.
        /// </summary>
        public AStoreJobResultArgs DoManagerJob(AStoreManagerJob jobType, ManagedViewModelBase callerVM, AStoreManagedArgs args, Action<int, XDocument> callback)
        {
            AStoreJobResultArgs result = new AStoreJobResultArgs();
            // Used by the product detail tab cases. Each of those does nothing when the args are
            // of another type.
            AStoreDetailTabRequestArgs tabArgs = args as AStoreDetailTabRequestArgs;

            switch (jobType)
            {
                case AStoreManagerJob.DeleteEasyBuySetting:
                    RequestService(AStoreServiceRequest.resetEasyBuySetting, callback, new AStoreRequestArgs());
                    break;

                case AStoreManagerJob.ChangePassword:
                    MyProfileChangePasswordRequestArgs passwordArgs = args as MyProfileChangePasswordRequestArgs;
                    RequestService(AStoreServiceRequest.changePassword, callback, passwordArgs);
                    break;

                case AStoreManagerJob.CreateIssue:
                    AStoreCreateIssueReqeustArgs issueArgs = args as AStoreCreateIssueReqeustArgs;
                    RequestService(AStoreServiceRequest.createIssue, callback, issueArgs);
                    break;

                case AStoreManagerJob.ProductDesc:
                    if (tabArgs != null)
                    {
                        RequestService(AStoreServiceRequest.description, callback, new AStoreDetailDescriptionRequestArgs(tabArgs.ProductId));
                    }
                    break;

                case AStoreManagerJob.ProductScreenShot:
                    if (tabArgs != null)
                    {
                        RequestService(AStoreServiceRequest.screenShot, callback, new AStoreDetailDescriptionRequestArgs(tabArgs.ProductId));
                    }
                    break;

                case AStoreManagerJob.ProductScreenMovie:
                    if (tabArgs != null)
                    {
                        RequestService(AStoreServiceRequest.screenMovie, callback, new AStoreDetailDescriptionRequestArgs(tabArgs.ProductId));
                    }
                    break;

                case AStoreManagerJob.ProductCommentList:
                    if (tabArgs != null)
                    {
                        RequestService(AStoreServiceRequest.productCommentList, callback, new AStoreDetailCommentListRequestArgs(tabArgs.ProductId, tabArgs.PageNo, tabArgs.PerPage));
                    }
                    break;

                case AStoreManagerJob.SubmitComment:
                    if (tabArgs != null)
                    {
                        RequestService(AStoreServiceRequest.createProductComment, callback, new AStoreDetailSubmitCommentRequestArgs(tabArgs.ProductId, tabArgs.Comment));
                    }
                    break;

                case AStoreManagerJob.ModifyComment:
                    if (tabArgs != null)
                    {
                        RequestService(AStoreServiceRequest.updateProductComment, callback, new AStoreDetailModifyCommentRequestArgs(tabArgs.CommentId, tabArgs.Comment));
                    }
                    break;

                case AStoreManagerJob.DeleteComment:
                    if (tabArgs != null)
                    {
                        RequestService(AStoreServiceRequest.deleteProductComment, callback, new AStoreDetailDeleteCommentRequestArgs(tabArgs.CommentId));
                    }
                    break;

                case AStoreManagerJob.SubmitMyRate:
                    if (tabArgs != null)
                    {
                        RequestService(AStoreServiceRequest.ratingRegister, callback, new AStoreDetailRatingRequestArgs(tabArgs.ProductId, tabArgs.MyRate));
                    }
                    break;

                case AStoreManagerJob.ProductEvent:
                    if (tabArgs != null)
                    {
                        RequestService(AStoreServiceRequest.productEvent, callback, new AStoreDetailDescriptionRequestArgs(tabArgs.ProductId));
                    }
                    break;

                case AStoreManagerJob.DeleteQna:
                    AStoreMyQnaDeleteRequestArgs qnaDeleteArgs = args as AStoreMyQnaDeleteRequestArgs;

                    // One myQnaDelete request is sent per id. The callback therefore runs once per
                    // deleted item.
                    foreach (string qnaId in qnaDeleteArgs.QnaIdList)
                    {
                        RequestService(AStoreServiceRequest.myQnaDelete, callback, new AStoreMyQnaDeleteItemRequestArgs(qnaId));
                    }
                    break;

                case AStoreManagerJob.ReceiptInfo:
                    AStoreReceiptRequestArgs receiptArgs = args as AStoreReceiptRequestArgs;

                    if (receiptArgs != null)
                    {
                        RequestService(AStoreServiceRequest.receiptInfo, callback, receiptArgs);
                    }
                    break;

                case AStoreManagerJob.SearchDeviceStyle:
                    RequestService(AStoreServiceRequest.searchDeviceStyle, callback, new AStoreRequestArgs());
                    break;

                case AStoreManagerJob.SendRecommendEmail:
                    AStoreRecommendEmailRequestArgs recommendArgs = args as AStoreRecommendEmailRequestArgs;

                    if (recommendArgs != null)
                    {
                        RequestService(AStoreServiceRequest.recommendEmail, callback, recommendArgs);
                    }
                    break;

                case AStoreManagerJob.AddWishList:
                    AStoreAddWishListRequestArgs addWishArgs = args as AStoreAddWishListRequestArgs;

                    if (addWishArgs != null)
                    {
                        // A logged-out user gets the sign-in popup instead. The callback is stored
                        // on the args so the wish-list request can be sent once sign-in completes.
                        if (this.CurrentUserLoginState == AStoreUserLoginState.Logout)
                        {
                            addWishArgs.Callback = callback;
                            OpenLayerPopup(LayerPopupName.SignIn, new AStoreSignInNextJobArgs(AStoreSignInNextJobType.AddWishList, addWishArgs));
                        }
                        else
                        {
                            RequestService(AStoreServiceRequest.addWishItem, callback, addWishArgs);
                        }
                    }
                    break;

                case AStoreManagerJob.DeleteWishList:
                    AStoreDeleteWishListRequestArgs deleteWishArgs = args as AStoreDeleteWishListRequestArgs;
                    int requestedCount = 0;

                    foreach (string wishItemId in deleteWishArgs.WishItemIdList)
                    {
                        AStoreDeleteWishItemRequestArgs itemArgs = new AStoreDeleteWishItemRequestArgs(wishItemId);
                        RequestService(AStoreServiceRequest.deleteWishItem, callback, itemArgs);
                        requestedCount++;

                        if (deleteWishArgs.WishItemIdList.Count == requestedCount)
                        {
                            RequestService(AStoreServiceRequest.deleteWishItem, callback, itemArgs);
                        }
                    }
                    break;
            }

            result.JobResult = AStoreJobResult.RequestOK;

            return result;
        }

        #endregion

        #region - Request Methods -

        /// <summary>
        /// Chooses the service request from the calling view model's runtime type. The first
        /// matching branch wins, so a type that derives from another listed type must stay above
        /// it.
        /// </summary>
        private AStoreJobResultArgs RequestModelService(ManagedViewModelBase callerVM, AStoreRequestArgs args)
        {
            AStoreJobResultArgs result = new AStoreJobResultArgs();
            // ERROR marks "no match". In that case nothing is requested, but RequestOK is still
            // returned.
            AStoreServiceRequest requtestType = AStoreServiceRequest.ERROR;
            AStoreDataRepository repo = AStoreDataRepository.WebServer;

            #region - Main Tab -

            if (callerVM is AStoreMainViewModel)
            {
                requtestType = AStoreServiceRequest.storeCommonEx2;
            }
            else if (callerVM is CategoryViewModel)
            {
                requtestType = AStoreServiceRequest.categoryList;
            }
            else if (callerVM is BannerControlViewModel)
            {
                requtestType = AStoreServiceRequest.mainBanner;
            }
            else if (callerVM is CoverFlowViewModel)
            {
                requtestType = AStoreServiceRequest.topProductList;
            }
            else if (callerVM is MainViewBannerViewModel)
            {
                requtestType = AStoreServiceRequest.mainBanner;
            }
            else if (callerVM is MainViewNewProductListViewModel)
            {
                requtestType = AStoreServiceRequest.mainNewProduct;
            }
            else if (callerVM is MainViewFeaturedProductListViewModel)
            {
                requtestType = AStoreServiceRequest.mainFeatured;
            }
            else if (callerVM is ProductListViewModel)
            {
                requtestType = AStoreServiceRequest.categoryProductList;
            }
            else if (callerVM is SubProductListViewModel)
            {
                requtestType = AStoreServiceRequest.subCategoryProductList;
            }
            else if (callerVM is ProductListViewProductListViewModel)
            {
                requtestType = AStoreServiceRequest.categoryProductList;
            }
            else if (callerVM is SubProductListViewProductListViewModel)
            {
                requtestType = AStoreServiceRequest.subCategoryProductList;
            }
            else if (callerVM is DetailInfoFrameViewModel && args is AStoreProductDetailRequestArgs)
            {
                if (args is AStoreProductDetailRequestArgs)
                {
                    requtestType = AStoreServiceRequest.productDetail;
                    result.SubRequestID = RequestService(AStoreServiceRequest.alsoBoughtProduct, GetServiceCallBackFunction(AStoreServiceRequest.alsoBoughtProduct), args);
                }
            }
            else if (callerVM is NormalListViewModel)
            {
                if (args is AStoreSeeAllListRequestArgs)
                {
                    AStoreSeeAllListRequestArgs seeAllArg = args as AStoreSeeAllListRequestArgs;

                    if (seeAllArg != null)
                    {
                        // Only "New" and "Hot" are known. Any other value returns at once without
                        // a request and without setting JobResult.
                        switch (seeAllArg.SeeAllType)
                        {
                            case "New":
                                requtestType = AStoreServiceRequest.mainNewProductSeeAll;
                                break;

                            case "Hot":
                                requtestType = AStoreServiceRequest.mainFeaturedSeeAll;
                                break;

                            default:
                                return result;
                        }
                    }
                }
                else
                {
                    AStoreBannerProductListRequestArgs bannerArg = args as AStoreBannerProductListRequestArgs;

                    if (bannerArg != null)
                    {
                        requtestType = AStoreServiceRequest.bannerList;
                    }
                }
            }

            #endregion

            #region - My Tab -

            else if (callerVM is PersonalProfileViewModel)
            {
                requtestType = AStoreServiceRequest.memberProfile;
            }
            else if (callerVM is MyDownloadsViewModel)
            {
                requtestType = AStoreServiceRequest.localDonwloadData;
                // My Downloads is filled from the local store, not the web server. See the
                // repository switch below.
                repo = AStoreDataRepository.LocalDB;
            }
            else if (callerVM is WishListViewModel)
            {
                requtestType = AStoreServiceRequest.wishList;
            }

            #endregion

            #region - Search Tab -

            else if (callerVM is SearchResultListViewModel || (callerVM is DetailInfoFrameViewModel && args is AStoreSearchResultListRequestArgs))
            {
                requtestType = AStoreServiceRequest.searchResultIndexList;

                AStoreSearchResultListRequestArgs arg = args as AStoreSearchResultListRequestArgs;

                if (arg != null)
                {
                    SearchResultCategoryListRequestArgs newArg = new SearchResultCategoryListRequestArgs(arg.SearchKeyword);

                    // The category breakdown is requested only on the first load of a keyword. A
                    // reload keeps the existing categories.
                    if (arg.IsReload == false)
                    {
                        result.SubRequestID = RequestService(AStoreServiceRequest.searchResultCategoryList, GetServiceCallBackFunction(AStoreServiceRequest.searchResultCategoryList), newArg);
                    }
                }
            }

            #endregion

            #region - Purchase History Tab -

            else if (callerVM is PurchaseHistoryListViewModel)
            {
                requtestType = AStoreServiceRequest.purchaseHistoryList;
            }
            else if (callerVM is PurchaseHistoryViewModel)
            {
                requtestType = AStoreServiceRequest.purchaseHistoryDetail;
            }

            #endregion

            #region - Q & A Tab -

            else if (callerVM is QnaListViewModel)
            {
                requtestType = AStoreServiceRequest.myQnaList;
            }
            else if (callerVM is QnaDetailViewModel)
            {
                requtestType = AStoreServiceRequest.myQnaView;
            }

            #endregion

            #region - Coupons -

            else if (callerVM is MyCouponListViewModel)
            {
                requtestType = AStoreServiceRequest.myCouponList;
            }

            #endregion

            #region - General -
            else if (callerVM is CurrentStoreViewModel)
            {
                requtestType = AStoreServiceRequest.footerNationality;
            }
            else if (callerVM is InitCurrentStoreViewModel)
            {
                requtestType = AStoreServiceRequest.footerNationality;
            }
            else if (callerVM is ViewEligibleItemsViewModel)
            {
                requtestType = AStoreServiceRequest.eligibleCouponList;
            }
            else if (callerVM is TopNormalListViewModel)
            {
                requtestType = AStoreServiceRequest.topProductList;
            }

            #endregion

            if (requtestType != AStoreServiceRequest.ERROR)
            {
                switch (repo)
                {
                    case AStoreDataRepository.WebServer:
                        // Only web requests return a request id. The local path gives RequestID no
                        // value.
                        result.RequestID = RequestService(requtestType, GetServiceCallBackFunction(requtestType), args);
                        break;

                    case AStoreDataRepository.LocalDB:
                        // The local path refreshes My Downloads directly, with no callback.
                        RefreshMyDownloads();
                        break;
                }
            }

            result.JobResult = AStoreJobResult.RequestOK;

            return result;
        }
        #endregion

        #region - Service Callback Functions -

        /// <summary>
        /// First step of a purchase. It asks apiInfo for the product's age limit and remembers the
        /// product under the request key until CheckNameVerification runs.
        /// </summary>
        private void CheckAgeLimit(Product product)
        {
            int hashCode = WebDataEngine.Request(AStoreServiceRequest.apiInfo, CheckNameVerification, string.Format("?{0}={1}", "productId", product.ProductID));
            _nameAuthCheckDic.Add(hashCode, product);

            AStoreLogger.Information(string.Format("ageLimit 비교를 위한 apiInfo 호출. Request Key : {0}", hashCode.ToString()));
        }

        /// <summary>
        /// apiInfo reply for the age check. The entry is removed before the reply is read, so a
        /// failed or non-zero result also clears the pending block in the PurchaseApp job.
        /// </summary>
        private void CheckNameVerification(int requestID, XDocument xDoc)
        {
            if (_nameAuthCheckDic.ContainsKey(requestID))
            {
                Product product = _nameAuthCheckDic[requestID];
                _nameAuthCheckDic.Remove(requestID);

                string resultCode = AStoreUtil.GetElementValue(xDoc.Root, "resultCode");
                // AgeLimit is copied onto the product before the result code is checked, so it is
                // set even on failure.
                product.AgeLimit = AStoreUtil.GetElementValue(xDoc.Root, "ageLimit");

                switch (resultCode)
                {
                    // Only result code "0" continues the purchase. Other codes are logged and the
                    // purchase stops with no popup.
                    case "0":
                        CheckAgeLimitForPurchase(product);
                        break;

                    default:
                        AStoreLogger.Error("apiInfo 에러");
                        break;
                }
            }
            else
            {
                AStoreLogger.Failure(string.Format("apiInfo를 통해 ageLimit을 비교하는것을 실패하였습니다. Dictionary에 {0} Request Key가 없습니다.", requestID.ToString()));
            }
        }

        /// <summary>
        /// Age gate. Only products whose category is in _nameAuthCategoryIDList need a login and a
        /// verified real name. All other products go straight to DoPurchase.
        /// </summary>
        private void CheckAgeLimitForPurchase(Product product)
        {
            if (_nameAuthCategoryIDList.Contains(product.CategoryID))
            {
                if (this.CurrentUserLoginState != AStoreUserLoginState.Login)
                {
                    OpenLayerPopup(LayerPopupName.SignIn, new AStoreSignInNextJobArgs(AStoreSignInNextJobType.PurchaseNameVerification, new AStorePurchaseArgs(product)));
                }
                else if (UserNameAuthYn)
                {
                    // The comparison is strict. With ageLimit "18+" a user aged 18 is refused and
                    // a user aged 19 may buy.
                    if (UserRealAge > GetProductAgeLimit(product.AgeLimit))
                    {
                        DoPurchase(product);
                    }
                    else
                    {
                        // The refusal popup is queued at Background priority on the application
                        // dispatcher, so it opens after work already queued on the UI thread has
                        // run.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            OpenMessageLayerPopup(AStoreMessageBoxNormal.LimitedAge);
                        }), DispatcherPriority.Background);
                    }
                }
                else
                {
                    // After authentication the popup calls this same method with the same product,
                    // so the whole check runs again with the new verification state.
                    OpenLayerPopup(LayerPopupName.Authentication, new AStoreNameAuthForPurchaseArgs(new Action<Product>(CheckAgeLimitForPurchase), product));
                }
            }
            else
            {
                DoPurchase(product);
            }
        }

        /// <summary>
        /// Turns an age label into a number by dropping "+". For example "15+" becomes 15.
        /// </summary>
        private int GetProductAgeLimit(string ageLimit)
        {
            string ageLimitValue = ageLimit.Replace("+", string.Empty);
            int result = 18;

            int.TryParse(ageLimitValue, out result);

            return result;
        }

        /// <summary>
        /// Device step of a purchase. Without a registered phone the user picks a platform first,
        /// and that choice re-enters through ContinueAvailPlatform.
        /// </summary>
        private void DoPurchase(Product product)
        {
            if (CurrentSelectPhoneStatus == AStoreCommonEnum.DefaultPhoneSettingStep.NotRegisteredPhone)
            {
                OpenLayerPopup(LayerPopupName.AvailablePlatform, new AStoreAvailablePlatformArgs(product));
            }
            else
            {
                // An empty AvailableDevice is reported to the user as a network error, since the
                // product data came back incomplete.
                if (string.IsNullOrEmpty(product.AvailableDevice))
                {
                    AStoreLogger.Error(string.Format("[AStoreManager] AvailableDevice property of {0} product is empty or null!", product.ProductName));

                    OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError);
                }
                else if (product.AvailableDevice.Contains(CurrentSelectedDeviceGrpID) == false)
                {
                    AStoreLogger.Error(string.Format("[AStoreManager] {0} is not compatible with {1}! {0} is appl for {2}", product.ProductName, CurrentSelectedDeviceGrpID, product.AvailableDevice));

                    OpenMessageLayerPopup(AStoreMessageBoxNormal.IncompatibleApp);
                }
                else
                {
                    // A false result from the earlier-action check ends the purchase here with
                    // nothing added to the download lists.
                    if (!CheckPrevPurchaseActionWM())
                    {
                        return;
                    }

                    CheckPlatfromVersion(product);
                }
            }
        }

        /// <summary>
        /// Last step before get or buy. It records the wish-list item for the product, then sends a
        /// free product to DoGet and a paid one to DoBuy, or to sign-in when logged out.
        /// </summary>
        private void DoPurchaseContinue(Product product)
        {
            if (!string.IsNullOrEmpty(product.WishListItemID))
            {
                // An entry with the same product and the same wish item is removed first, so the
                // Add below does not throw for a repeated purchase of that item.
                if (_dicWishItem.ContainsKey(product.ProductID) && _dicWishItem[product.ProductID] == product.WishListItemID)
                {
                    _dicWishItem.Remove(product.ProductID);
                }

                _dicWishItem.Add(product.ProductID, product.WishListItemID);
            }

            // Free products skip the login check. Only paid products need a signed-in user.
            if (AStoreUtil.IsFreeProduct(product))
            {
                DoGet(product);
            }
            else
            {
                if (this.CurrentUserLoginState == AStoreUserLoginState.Logout)
                {
                    OpenLayerPopup(LayerPopupName.SignIn, new AStoreSignInNextJobArgs(AStoreSignInNextJobType.Purchase, new AStorePurchaseArgs(product)));
                }
                else
                {
                    DoBuy(product);
                }
            }
        }

        /// <summary>
        /// Free download. The purchase-complete job is sent first, then a FreeMode waiting item is
        /// queued and the queue is advanced.
        /// </summary>
        private void DoGet(Product product)
        {
            DownloadStatusItem item = DownloadManager.GetItemFromProductId(product.ProductID);
            string MNC = string.Empty;
            string CSC = string.Empty;

            GetMncCsc(out MNC, out CSC);
            // MNC and CSC come from GetMncCsc. GALSAREN comes from the current store state.
            AStoreFreePurchaseCompleteRequestArgs args = new AStoreFreePurchaseCompleteRequestArgs(product.ProductID, product.CategoryID, product.FreeYN, item.Key, CurrentGALSAREN, MNC, CSC);
            args.WishItemId = product.WishListItemID;

            this.DoManagerJob(AStoreManagerJob.PurchaseCompleteApp, null, args);
            AStoreWaitingItem waitingItem = new AStoreWaitingItem(args, WaitingItemMode.FreeMode, item);
            _downWaitingList2.Add(waitingItem);

            ShootWaitingItem();
        }

        /// <summary>
        /// Re-download entry point. It needs a registered phone and passes the earlier-action
        /// check, then goes through the platform version check like a purchase.
        /// </summary>
        private void DoReDownload(PurchaseProduct product)
        {
            if (CurrentSelectPhoneStatus == AStoreCommonEnum.DefaultPhoneSettingStep.NotRegisteredPhone)
            {
                OpenLayerPopup(LayerPopupName.AvailablePlatform, new AStoreAvailablePlatformArgs(product, true));
            }
            else
            {
                if (!CheckPrevPurchaseActionWM())
                {
                    return;
                }

                CheckPlatfromVersion(product);
            }
        }

        /// <summary>
        /// A waiting item is queued only when the download manager returns a status item.
        /// ShootWaitingItem still runs either way, so any earlier queued items keep moving.
        /// </summary>
        private void DoReDownloadContinue(PurchaseProduct product)
        {
            DownloadStatusItem item = DownloadManager.SetSingleItemForReDownload(product, DownloadManagerType.DownloadStatus);

            if (item != null)
            {
                string MNC = string.Empty;
                string CSC = string.Empty;

                GetMncCsc(out MNC, out CSC);

                AStoreReDownloadCompleteRequestArgs args = new AStoreReDownloadCompleteRequestArgs(product.ShopID, item.ProductId, this.CurrentSelectedDeviceID, item.OrderID, CurrentEMailID, item.Key, CurrentGALSAREN, MNC, CSC);
                AStoreWaitingItem waitingItem = new AStoreWaitingItem(args, WaitingItemMode.ReDownMode, item);

                _downWaitingList2.Add(waitingItem);
            }

            ShootWaitingItem();
        }

        /// <summary>
        /// Paid purchase. It asks purchaseYn whether the user already owns the product. Repeated
        /// clicks are ignored until the reply arrives.
        /// </summary>
        private void DoBuy(Product product)
        {
            if (_isPurchaseClicked)
            {
                return;
            }
            else
            {
                _isPurchaseClicked = true;
            }

            DownloadStatusItem item = DownloadManager.GetItemFromProductId(product.ProductID);

            AStorePurchaseRequestArgs args = new AStorePurchaseRequestArgs(product.ProductID);
            // The request key is stored on the download item, so CallbackPurchaseYn can find the
            // item from its requestID.
            int hashCode = RequestService(AStoreServiceRequest.purchaseYn, CallbackPurchaseYn, args);

            DownloadManager.InsertHashCodeToItem(item.Key, hashCode);
        }

        /// <summary>
        /// purchaseYn reply. "true" means the product is already owned and its download entry is
        /// dropped. "false" opens the payment page at buyUri. Any other value drops the entry.
        /// </summary>
        private void CallbackPurchaseYn(int requestID, XDocument xDoc)
        {
            string resultCode = string.Empty;
            string buyYN = string.Empty;
            DownloadStatusItem item = DownloadManager.GetItemFromHashCode(requestID);

            try
            {
                // The click guard is cleared before parsing, so a bad reply cannot block later
                // purchases.
                _isPurchaseClicked = false;
                buyYN = AStoreUtil.GetElementValue(xDoc.Root, "buyYn");

                switch (buyYN.ToLower())
                {
                    case "true":
                        DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.Both);
                        OpenMessageLayerPopup(AStoreMessageBoxNormal.AlreadyBought);
                        break;

                    case "false":
                        string buyUri = AStoreUtil.GetElementValue(xDoc.Root, "buyUri");
                        Popup(PopupName.PurchaseNPayment, Application.Current.MainWindow, true, new AStorePurchaseNPaymentArgs(buyUri, item.Key));
                        break;

                    default:
                        DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.Both);

                        AStoreLogger.Error(string.Format("[AStoreManager] An unhandled buyYn value for purchaseYn.as - buyYn : {0}", buyYN));
                        break;
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreManager] An exception has occurred while parse response of purchaseYn.as!", e);

                resultCode = AStoreUtil.GetElementValue(xDoc.Root, "resultCode");

                switch (resultCode)
                {
                    case "0":
                        // OK
                        break;

                    default:
                        DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.Both);

                        AStoreLogger.Error(string.Format("[AStoreManager] An unhandled resultCode for purchaseYn.as - resultCode : {0}", resultCode));
                        break;
                }
            }

            // The waiting queue is advanced on every path, including the error paths.
            ShootWaitingItem();
        }

        /// <summary>
        /// Registers the download item and then checks the app's platform version against the
        /// phone. Windows Mobile devices skip the server check and continue at once.
        /// </summary>
        private void CheckPlatfromVersion(Product product)
        {
            // A new status item is built from the product. Its key comes from SetUniqueKey, so it
            // can match an existing entry in the lists below.
            DownloadStatusItem item = GetDownloadStatusItemFromProduct(product);

            if (product is PurchaseProduct)
            {
                // For a re-download, a pending status entry with the same key is dropped first, so
                // the item can be added again without a duplicate.
                foreach (var i in DownloadManager.GetAllItemList(DownloadManagerType.DownloadStatus))
                {
                    if (i.Key.Equals(item.Key))
                    {
                        DownloadManager.RemoveDownloadItem(i.Key, DownloadManagerType.DownloadStatus);
                        break;
                    }
                }

                if (_localDataEngine.GetDownloadItemFromLocalData(item) != null)
                {
                    // HashCode를 제외하고 모두 동일한 경우 - 이미 다운로드 된 경우
                    if (!item.UpdateYn)
                    {
                        AStoreLogger.Warning(string.Format("[AStoreManager] Cannot redownload {0} app because {0} is already exists in My Downloads!", item.ProductName) );
                        DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.Both, true);
                        OpenMessageLayerPopup(AStoreMessageBoxNormal.AlreadyMyDownloads);
                        return;
                    }
                    else 
                    {
                        foreach (var i in DownloadManager.GetAllItemList(DownloadManagerType.MyDownloads))
                        {
                            // For an update, the download date is taken from a My Downloads entry
                            // with the same product and order that has already left Ready. The key
                            // is generated again after that.
                            if (i.ProductId.Equals(item.ProductId) && i.OrderID.Equals(item.OrderID))
                            {
                                if (i.Status != SideLoadingStatus.Ready)
                                {
                                    item.DownloadDate = i.DownloadDate;
                                    break;
                                }
                            }
                        }

                        item.SetUniqueKey();

                        if (DownloadManager.IsItemExists(item.Key, DownloadManagerType.DownloadStatus))
                        {
                            DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.DownloadStatus);
                        }

                        DownloadManager.Add(item, DownloadManagerType.DownloadStatus);
                    }
                }
                else
                {
                    // Not stored locally. An update still takes the date from My Downloads and
                    // clears an entry with the regenerated key from both lists before it is added
                    // again.
                    if (item.UpdateYn)
                    {
                        foreach (DownloadStatusItem i in DownloadManager.GetAllItemList(DownloadManagerType.MyDownloads))
                        {
                            if (i.ProductId.Equals(item.ProductId) && i.OrderID.Equals(item.OrderID))
                            {
                                if (i.Status != SideLoadingStatus.Ready)
                                {
                                    item.DownloadDate = i.DownloadDate;
                                    break;
                                }
                            }
                        }

                        item.SetUniqueKey();

                        if (DownloadManager.IsItemExists(item.Key, DownloadManagerType.DownloadStatus))
                        {
                            DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.Both);
                        }
                    }

                    DownloadManager.Add(item, DownloadManagerType.Both);
                }
            }
            else
            {
                // A product that is not a re-download is always added to both lists without these
                // checks.
                DownloadManager.Add(item, DownloadManagerType.Both);
            }

            if (AStoreDeviceEngineUtil.IsWindowsMobileDevice())
            {
                if (product is PurchaseProduct)
                    DoReDownloadContinue(product as PurchaseProduct);
                else
                    DoPurchaseContinue(product);
            }
            else
            {
                // The product is remembered under the request key until
                // CallbackCheckPlatformVersion reads it.
                int hashCode = WebDataEngine.Request(AStoreServiceRequest.apiInfo, CallbackCheckPlatformVersion, string.Format("?{0}={1}", "productId", product.ProductID));
                _platformVerCheckDic.Add(hashCode, product);
            }
        }

        /// <summary>
        /// apiInfo reply for the platform check. The requestID must have been registered by
        /// CheckPlatfromVersion, because the indexer throws for an unknown key.
        /// </summary>
        private void CallbackCheckPlatformVersion(int requestID, XDocument xDoc)
        {
            string resultCode = string.Empty;
            string platform = string.Empty;
            string platformVer = string.Empty;

            Product product = _platformVerCheckDic[requestID];
            _platformVerCheckDic.Remove(requestID);

            // An item already held by the download manager is preferred. A fresh one is built from
            // the product only when none exists, so removals and error messages below reach the
            // listed entry.
            DownloadStatusItem item = DownloadManager.GetItemFromProductId(product.ProductID);
            if (item == null)
            {
                item = GetDownloadStatusItemFromProduct(product);
            }

            try
            {
                resultCode = AStoreUtil.GetElementValue(xDoc.Root, "resultCode");

                switch (resultCode)
                {
                    case "0":
                        platform = AStoreUtil.GetElementValue(xDoc.Root, "osName");
                        platformVer = AStoreUtil.GetElementValue(xDoc.Root, "apiVer");

                        AStoreLogger.Information(string.Format( "[AStoreManager] {0} appl's platform : {1}, platform ver : {2}", item.ProductName, platform, platformVer) );

                        #region - Platform Ver Check -
                        // An empty apiVer is treated as "1.0", so apps with no stated minimum pass
                        // any comparison that accepts 1.0.
                        platformVer = string.IsNullOrEmpty(platformVer) ? "1.0" : platformVer;

                        // With a phone connected, the live platform version decides and a lower
                        // version blocks the download. Without one, the version registered for the
                        // selected device is used and the user may continue with OK.
                        if (AStoreDeviceEngineUtil.IsDeviceConnected())
                        {
                            string deviceConnectedPlatfromVer = AStoreDeviceEngineUtil.GetConnectedPlatfromVersion();

                            AStoreLogger.Information(string.Format("[AStoreManager] {0} appl's platform : {1}, platform ver : {2}", item.ProductName, platform, platformVer));

                            AStorePlatformVersionComparision result = AStoreDeviceEngineUtil.ComparePlatfromVersion(platformVer, deviceConnectedPlatfromVer);

                            if (result == AStorePlatformVersionComparision.MinimumVersionIsLarger)
                            {
                                AStoreLogger.Information(string.Format("[AStoreManager] Cannot download {0} app! appl's platform ver : {1}, device's platform ver = {2}", item.ProductName, platformVer, deviceConnectedPlatfromVer));

                                // Removed only from My Downloads. The status entry stays so it can
                                // show the error message set next.
                                DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.MyDownloads, true);
                                DownloadManager.UpdateErrorMessage(item.Key, string.Format(Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps257, platformVer));

                                OpenMessageLayerPopup(AStoreMessageBoxNormal.InvalidatedPlatformVer, new AStoreSimpleArgs(platformVer));
                            }
                            else if (result == AStorePlatformVersionComparision.Error)
                            {
                                DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.MyDownloads, true);
                                DownloadManager.UpdateErrorMessage(item.Key, string.Format(Kies.Plugin.AStore.Models.CommonResource.StringResource.CNetworkErrorDesc, platformVer));

                                OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError);
                            }
                            else
                            {
                                if (product is PurchaseProduct)
                                    DoReDownloadContinue(product as PurchaseProduct);
                                else
                                    DoPurchaseContinue(product);
                            }
                        }
                        else
                        {
                            string prevRigesterID = string.Empty;
                            string prevRegisterIDPlatfromVer = string.Empty;
                            string currentDeviceID = CurrentSelectedDeviceID;

                            GetDevicePlatformVerFromStoreCommon(currentDeviceID, out prevRigesterID, out prevRegisterIDPlatfromVer);

                            AStoreLogger.Information(string.Format("[AStoreManager] {0} appl's platform : {1}, platform ver : {2}", item.ProductName, platform, platformVer));

                            AStorePlatformVersionComparision result = AStoreDeviceEngineUtil.ComparePlatfromVersion(platformVer, prevRegisterIDPlatfromVer);

                            if (result == AStorePlatformVersionComparision.MinimumVersionIsLarger)
                            {
                                AStoreLogger.Warning(string.Format("[AStoreManager] Device's platform version lower than appl's platform version! appl's platform ver : {0}, device's platform ver = {1}", platformVer, prevRegisterIDPlatfromVer));

                                // OK continues the download despite the lower version. Cancel
                                // removes the item from both lists.
                                OpenMessageLayerPopup(AStoreMessageBoxEx.CheckPlatformVer, new AStoreCheckPlatformVerArgs(platform, platformVer), (result2) =>
                                {
                                    if (result2 == System.Windows.MessageBoxResult.OK)
                                    {
                                        if (product is PurchaseProduct)
                                            DoReDownloadContinue(product as PurchaseProduct);
                                        else
                                            DoPurchaseContinue(product);
                                    }
                                    else
                                    {
                                        DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.Both, true);
                                    }
                                });
                            }
                            else if (result == AStorePlatformVersionComparision.Error)
                            {
                                DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.MyDownloads, true);
                                DownloadManager.UpdateErrorMessage(item.Key, string.Format(Kies.Plugin.AStore.Models.CommonResource.StringResource.CNetworkErrorDesc, platformVer));

                                OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError);
                            }
                            else
                            {
                                if (product is PurchaseProduct)
                                    DoReDownloadContinue(product as PurchaseProduct);
                                else
                                    DoPurchaseContinue(product);
                            }
                        }
                        #endregion
                        break;

                    // An unknown result code is logged and the item gets the network error text
                    // with the code in brackets, for example "... [3]".
                    default:
                        AStoreLogger.Error(string.Format("[AStoreManager] An unhandled resultCode for apiInfo.as - resultCode : {0}", resultCode));

                        DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.MyDownloads, true);
                        DownloadManager.UpdateErrorMessage(item.Key, string.Format(Kies.Plugin.AStore.Models.CommonResource.StringResource.CNetworkErrorDesc + " [{0}]", resultCode));

                        _platformVerCheckDic.Remove(requestID);
                        break;
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreManager] An exception has occurred while parse response of apiVer.as!", e);

                DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.MyDownloads, true);
                DownloadManager.UpdateErrorMessage(item.Key, Kies.Plugin.AStore.Models.CommonResource.StringResource.CNetworkErrorDesc);

                _platformVerCheckDic.Remove(requestID);
            }
        }

        /// <summary>
        /// Logout reply. Pages that show account data send the user home. Any other page resets the
        /// history so it reloads in the logged-out state. With no active page nothing happens.
        /// </summary>
        private void CallbackLogOut(int requestID, XDocument xDoc)
        {
            PageViewModelBase currentPage = _navigationEngine.CurrentActivePageVM;

            if (currentPage != null)
            {
                Type currentPageType = currentPage.GetType();

                if (currentPageType.Equals(typeof(PersonalProfileViewModel)) ||
                    currentPageType.Equals(typeof(ProfileModifyViewModel)) ||
                    currentPageType.Equals(typeof(PurchaseHistoryListViewModel)) ||
                    currentPageType.Equals(typeof(PurchaseHistoryViewModel)) ||
                    currentPageType.Equals(typeof(ReportAnIssueViewModel)) ||
                    currentPageType.Equals(typeof(WishListViewModel)) ||
                    currentPageType.Equals(typeof(QnaListViewModel)) ||
                    currentPageType.Equals(typeof(QnaDetailViewModel)) ||
                    currentPageType.Equals(typeof(MyCouponListViewModel)))
                {
                    NavigateHome();
                }
                else
                {
                    NavigateReset();
                }
            }
        }

        #endregion

        #region - Misc -
        /// <summary>
        /// Builds a Ready status item from a product. The download date is the local time as
        /// yyyyMMddHHmmss, for example 20240101093000.
        /// </summary>
        private DownloadStatusItem GetDownloadStatusItemFromProduct(Product product)
        {
            DownloadStatusItem result = new DownloadStatusItem();

            result.ProductId = product.ProductID;
            result.ProductName = product.ProductName;
            result.CategoryName = product.CategoryName;
            // An empty small image falls back to the big one. A null small image is copied as it
            // is.
            result.ContentImgSmall = product.ContentImgSmall == string.Empty ? product.ContentImgBig : product.ContentImgSmall;
            result.SellerName = product.SellerName;
            result.Version = product.ProductVersion;
            result.DownloadDate = DateTime.Now.ToString("yyyyMMddHHmmss");
            result.SellingPrice = product.SellingPrice;
            result.FileSize = product.FileSize;

            // Everything from "MB" on is cut off. For example "12.5MB" becomes "12.5", and any
            // whitespace before "MB" is kept.
            if (result.FileSize.Contains("MB"))
            {
                // "238.7\n                        MB" 와 같은 파일 사이즈도 존재
                result.FileSize = result.FileSize.Remove(result.FileSize.IndexOf("MB"));
            }

            result.AvailableDevice = product.AvailableDevice;

            // Content types 6 and 7 map to the same kinds as 1 and 2. Unknown or missing types
            // become Native_App.
            switch (product.ContentType)
            {
                case "1":
                    result.ApplType = AStoreApplType.Native_App;
                    break;
                case "2":
                    result.ApplType = AStoreApplType.Native_Widget;
                    break;
                case "3":
                    result.ApplType = AStoreApplType.Java_App;
                    break;
                case "4":
                    result.ApplType = AStoreApplType.Agent_App;
                    break;
                case "5":
                    result.ApplType = AStoreApplType.Theme_App;
                    break;
                case "6":
                    result.ApplType = AStoreApplType.Native_App;
                    break;
                case "7":
                    result.ApplType = AStoreApplType.Native_Widget;
                    break;
                default:
                    result.ApplType = AStoreApplType.Native_App;
                    break;
            }

            if (product is PurchaseProduct)
            {
                result.OrderID = (product as PurchaseProduct).OrderID;
                result.Imei = (product as PurchaseProduct).Imei;

                bool updateYN = false;
                // bool.TryParse accepts only "true" or "false" in any case. "Y" or an empty value
                // gives false, so the item is not treated as an update.
                bool.TryParse((product as PurchaseProduct).UpdateYN, out updateYN);

                result.UpdateYn = updateYN;
            }

            result.SetUniqueKey();
            result.Status = SideLoadingStatus.Ready;

            return result;
        }
        #endregion

        #region - FaćadeⅢ -

        #region - Common -

        /// <summary>
        /// Tells listeners which category the page belongs to, so the category panel can follow
        /// navigation.
        /// </summary>
        private void RefreshCategoryPanel(PageViewModelBase pageVM)
        {
            if (this.CategoryChanged != null)
            {
                this.CategoryChanged(this, new ChangeCategoryArgs(pageVM.CategoryID));
            }
        }

        #endregion

        #region - Navigation -

        public void NavigateHome()
        {
            PageViewModelBase navigatedPageVM = _navigationEngine.NavigateHome();
            ShootNavigated(navigatedPageVM);
        }

        public void NavigateMarketingWebDetail(string marketingWebProductId)
        {
            PageViewModelBase navigatedPageVM = _navigationEngine.NavigateMarketingDetailStart(marketingWebProductId);
            ShootNavigated(navigatedPageVM);
        }

        public void NavigateReset()
        {
            PageViewModelBase navigatedPageVM = _navigationEngine.NavigateReset();
            ShootNavigated(navigatedPageVM);
        }

        public void NavigateBack()
        {
            PageViewModelBase navigatedPageVM = _navigationEngine.NavigateBack();
            ShootNavigated(navigatedPageVM);
        }

        public void NavigateForward()
        {
            PageViewModelBase navigatedPageVM = _navigationEngine.NavigateForward();
            ShootNavigated(navigatedPageVM);
        }

        public override void RefreshCurrentPage()
        {
            this._navigationEngine.RefreshCurrentPage();
        }

        public override PageViewModelBase GetCurrentPageVM()
        {
            return this._navigationEngine.CurrentActivePageVM;
        }

        /// <summary>
        /// Three list pages need their own request args type. Every other page gets plain
        /// AStoreRequestArgs.
        /// </summary>
        public void Navigate(PageName pageViewName)
        {
            AStoreRequestArgs args = null;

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

            Navigate(pageViewName, args);
        }

        public void Navigate(PageName pageViewName, AStoreManagedArgs args)
        {
            PageViewModelBase navigatedPageVM = _navigationEngine.Navigate(pageViewName, args);
            // A null page from the engine raises no events, so the category panel and listeners
            // keep the previous page.
            if (navigatedPageVM != null)
            {
                ShootNavigated(navigatedPageVM);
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

        #region - Message Box -
        /// <summary>
        /// Fills title, message, buttons and icon for a fixed message box, then opens it as a
        /// MessageBox layer popup. A name not listed gives an empty title and message with OK and
        /// the exclamation icon.
        /// </summary>
        public override void OpenMessageLayerPopup(AStoreMessageBoxNormal popupName, Action<MessageBoxResult> postAction)
        {
            string title = string.Empty;
            string message = string.Empty;
            MessageBoxButton buttonType = MessageBoxButton.OK;
            MessageBoxImage iconType = MessageBoxImage.Exclamation;

            switch (popupName)
            {
                case AStoreMessageBoxNormal.DeleteMyDownApp:
                    title = Kies.Plugin.AStore.Models.CommonResource.StringResource.CDelAppsTitle;
                    message = Kies.Plugin.AStore.Models.CommonResource.StringResource.DeletePhone;
                    buttonType = MessageBoxButton.OKCancel;
                    break;
                case AStoreMessageBoxNormal.NetworkError:
                    title = Kies.Plugin.AStore.Models.CommonResource.StringResource.CNetworkError;
                    message = Kies.Plugin.AStore.Models.CommonResource.StringResource.CNetworkErrorDesc;

                    break;
                
                case AStoreMessageBoxNormal.NormalError:
                    title = Kies.Plugin.AStore.Models.CommonResource.StringResource.ErrorStr;
                    message = Kies.Plugin.AStore.Models.CommonResource.StringResource.CNomalError;
                    break;
                case AStoreMessageBoxNormal.SessionDisconnect:
                    title = Kies.Plugin.AStore.Models.CommonResource.StringResource.Cwarning;
                    message = Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps102;
                    break;

                case AStoreMessageBoxNormal.InvalidConnection:
                    title = Kies.Plugin.AStore.Models.CommonResource.StringResource.ErrorStr;
                    message = Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps157;
                    break;

                case AStoreMessageBoxNormal.AirPlaneModeError:
                    title = Kies.Plugin.AStore.Models.CommonResource.StringResource.Cwarning;
                    message = Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps158;
                    break;

                case AStoreMessageBoxNormal.DisconnectError:
                    title = Kies.Plugin.AStore.Models.CommonResource.StringResource.CInstallError;
                    message = Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps125;
                    break;

                case AStoreMessageBoxNormal.DeviceNotConnected:
                    title = Kies.Plugin.AStore.Models.CommonResource.StringResource.CInstallError;
                    message = Kies.Plugin.AStore.Models.CommonResource.StringResource.CConnectPhoneToInstall;
                    break;

                case AStoreMessageBoxNormal.UserCancelError:
                    title = Kies.Plugin.AStore.Models.CommonResource.StringResource.CInstallError;
                    message = Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps126;
                    break;

                case AStoreMessageBoxNormal.InsufficientMemoryError:
                    title = Kies.Plugin.AStore.Models.CommonResource.StringResource.CInstallError;
                    message = Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps127;
                    break;

                case AStoreMessageBoxNormal.ExceedMaxAppCountError:
                    title = Kies.Plugin.AStore.Models.CommonResource.StringResource.CInstallError;
                    message = Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps128;
                    break;

                case AStoreMessageBoxNormal.InstallingOtherAppError:
                    title = Kies.Plugin.AStore.Models.CommonResource.StringResource.CInstallError;
                    message = Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps129;
                    break;

                case AStoreMessageBoxNormal.UnsablePackageError:
                    title = Kies.Plugin.AStore.Models.CommonResource.StringResource.CInstallError;
                    message = Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps135;
                    break;

                case AStoreMessageBoxNormal.LicenseFileError:
                    title = Kies.Plugin.AStore.Models.CommonResource.StringResource.CInstallError;
                    message = Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps137;
                    break;

                case AStoreMessageBoxNormal.InstallError:
                    title = Kies.Plugin.AStore.Models.CommonResource.StringResource.CInstallError;
                    message = Kies.Plugin.AStore.Models.CommonResource.StringResource.FailedToInstall;
                    break;

                case AStoreMessageBoxNormal.KillProcess:
                    // The tab is switched before the box opens, so the install progress is visible
                    // behind the question.
                    ChangeTab(TabTypes.MyDownloads);

                    title = Kies.Plugin.AStore.Models.CommonResource.StringResource.Cwarning;
                    message = Kies.Plugin.AStore.Models.CommonResource.StringResource.CPhoneIsInInstallationProcess;
                    buttonType = MessageBoxButton.YesNo;
                    break;

                case AStoreMessageBoxNormal.NotSupportedApp:
                    title = Kies.Plugin.AStore.Models.CommonResource.StringResource.Cwarning;
                    message = Kies.Plugin.AStore.Models.CommonResource.StringResource.CNotSupportConnDevice;
                    break;

                case AStoreMessageBoxNormal.IncompatibleApp:
                    title = Kies.Plugin.AStore.Models.CommonResource.StringResource.Cwarning;
                    message = Kies.Plugin.AStore.Models.CommonResource.StringResource.InCompatibleMsg;
                    break;

                case AStoreMessageBoxNormal.AlreadyBought:
                    title = Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps276;
                    message = Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps246;
                    iconType = MessageBoxImage.Asterisk;
                    break;

                case AStoreMessageBoxNormal.AlreadyMyDownloads:
                    title = Kies.Plugin.AStore.Models.CommonResource.StringResource.Cwarning;
                    message = Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps261;
                    break;

                case AStoreMessageBoxNormal.WinMobileMultiInstall:
                    title = Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps276;
                    message = Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps274;
                    iconType = MessageBoxImage.Asterisk;
                    break;

                case AStoreMessageBoxNormal.ConfirmModifyProfile:
                    title = Kies.Plugin.AStore.Models.CommonResource.StringResource.CConfirm;
                    message = Kies.Plugin.AStore.Models.CommonResource.StringResource.CModifyProfileConfirmMsg;
                    buttonType = MessageBoxButton.YesNo;
                    iconType = MessageBoxImage.Question;
                    break;

                case AStoreMessageBoxNormal.NotSupportedProduct:
                    title = Kies.Plugin.AStore.Models.CommonResource.StringResource.CConfirm;
                    message = Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps154;
                    iconType = MessageBoxImage.Question;
                    break;

                case AStoreMessageBoxNormal.ConfirmSubmitComment:
                    title = Kies.Plugin.AStore.Models.CommonResource.StringResource.CConfirm;
                    message = Kies.Plugin.AStore.Models.CommonResource.StringResource.CInsertComment;
                    buttonType = MessageBoxButton.YesNo;
                    iconType = MessageBoxImage.Question;
                    break;

                case AStoreMessageBoxNormal.ConfirmModifyComment:
                    title = Kies.Plugin.AStore.Models.CommonResource.StringResource.CConfirm;
                    message = Kies.Plugin.AStore.Models.CommonResource.StringResource.CModifyComment;
                    buttonType = MessageBoxButton.YesNo;
                    iconType = MessageBoxImage.Question;
                    break;

                case AStoreMessageBoxNormal.ConfirmDeleteComment:
                    title = Kies.Plugin.AStore.Models.CommonResource.StringResource.CConfirm;
                    message = Kies.Plugin.AStore.Models.CommonResource.StringResource.CDeleteCommentConfirm;
                    buttonType = MessageBoxButton.YesNo;
                    iconType = MessageBoxImage.Question;
                    break;

                case AStoreMessageBoxNormal.ConfirmDeleteEasyBuy:
                    title = Kies.Plugin.AStore.Models.CommonResource.StringResource.CConfirm;
                    message = Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps190;
                    buttonType = MessageBoxButton.YesNo;
                    iconType = MessageBoxImage.Question;
                    break;

                case AStoreMessageBoxNormal.ReceiptPrintError:
                    message = Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps116;
                    break;

                case AStoreMessageBoxNormal.ReceiptEmailSend:
                    message = Kies.Plugin.AStore.Models.CommonResource.StringResource.CReceiptSentEmail;
                    iconType = MessageBoxImage.Asterisk;
                    break;
                
                case AStoreMessageBoxNormal.RegisterSuccess:
                    title = Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps276;
                    message = Kies.Plugin.AStore.Models.CommonResource.StringResource.CSuccessfullyRegistered;
                    iconType = MessageBoxImage.Asterisk;
                    break;

                case AStoreMessageBoxNormal.ConfirmSourceCodeCopy:
                    title = Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps276;
                    message = Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps245;
                    iconType = MessageBoxImage.Asterisk;
                    break;

                case AStoreMessageBoxNormal.AllFieldsRequired:
                    title = Kies.Plugin.AStore.Models.CommonResource.StringResource.Cwarning;
                    message = Kies.Plugin.AStore.Models.CommonResource.StringResource.CAllFieldMullFill;
                    break;

                case AStoreMessageBoxNormal.InvalidNameField:
                    title = Kies.Plugin.AStore.Models.CommonResource.StringResource.Cwarning;
                    message = Kies.Plugin.AStore.Models.CommonResource.StringResource.CCannotUseSpecialChars;
                    break;

                case AStoreMessageBoxNormal.PasswordChanged:
                    title = Kies.Plugin.AStore.Models.CommonResource.StringResource.ChangePasswdStr;
                    message = Kies.Plugin.AStore.Models.CommonResource.StringResource.PasswordChanged;
                    iconType = MessageBoxImage.Asterisk;
                    break;

                case AStoreMessageBoxNormal.AlreadyInWishlist:
                    title = Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps276;
                    message = Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps054;
                    break;

                case AStoreMessageBoxNormal.LimitedAge:
                    title = Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps330;
                    message = Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps333;
                    buttonType = MessageBoxButton.OK;
                    break;
            }

            // A null postAction is replaced by a no-op, so the result handler can call it without
            // a check.
            if (postAction == null)
            {
                postAction = (result) => { };
            }

            OpenLayerPopup(LayerPopupName.MessageBox, new AStoreMessageBoxLayerPopupArgs(title, message, buttonType, iconType, new MessageBoxLayerPopupResultEventHandler((result) => 
            {
                postAction(result);
            })));
        }

        /// <summary>
        /// Variant whose text is filled from messageArgs.SimpleStringValue, for example an error
        /// code or a platform version. messageArgs is read before any case is chosen.
        /// </summary>
        public override void OpenMessageLayerPopup(AStoreMessageBoxNormal popupName, AStoreSimpleArgs messageArgs, Action<MessageBoxResult> postAction)
        {
            string detail = messageArgs.SimpleStringValue;

            string title = string.Empty;
            string message = string.Empty;
            MessageBoxButton buttonType = MessageBoxButton.OK;
            MessageBoxImage iconType = MessageBoxImage.Exclamation;

            switch (popupName)
            {
                #region - Manage Tab -

                case AStoreMessageBoxNormal.DeleteMyDownMultipleApp:
                    title = Kies.Plugin.AStore.Models.CommonResource.StringResource.CDelAppsTitle;
                    message = string.Format(Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps139 + "\r\n" + Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps140, detail);
                    buttonType = MessageBoxButton.OKCancel;
                    break;

                case AStoreMessageBoxNormal.NetworkErrorWithCode:
                    title = Kies.Plugin.AStore.Models.CommonResource.StringResource.CNetworkError;
                    message = string.Format(Kies.Plugin.AStore.Models.CommonResource.StringResource.CNetworkErrorDesc + " [{0}]", detail);
                    break;

                case AStoreMessageBoxNormal.ErrorMessage:
                    title = Kies.Plugin.AStore.Models.CommonResource.StringResource.ErrorStr;
                    message = detail;
                    break;

                case AStoreMessageBoxNormal.InfoMessage:
                    title = Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps276;
                    message = detail;
                    iconType = MessageBoxImage.Asterisk;
                    break;

                case AStoreMessageBoxNormal.InvalidatedPlatformVer:
                    title = Kies.Plugin.AStore.Models.CommonResource.StringResource.ErrorStr;
                    message = string.Format(Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps257, detail);
                    break;
                #endregion
            }
            if (postAction == null)
            {
                postAction = (result) => { };
            }

            OpenLayerPopup(LayerPopupName.MessageBox, new AStoreMessageBoxLayerPopupArgs(title, message, buttonType, iconType, new MessageBoxLayerPopupResultEventHandler((result) =>
            {
                postAction(result);
            })));
        }

        /// <summary>
        /// Variant with a custom button caption. It uses the Ex args, which carry button text
        /// instead of a button type.
        /// </summary>
        public override void OpenMessageLayerPopup(AStoreMessageBoxNormal popupName, string buttonStr, Action<MessageBoxResult> postAction)
        {
            string title = string.Empty;
            string message = string.Empty;
            MessageBoxImage iconType = MessageBoxImage.Exclamation;

            switch (popupName)
            {
                case AStoreMessageBoxNormal.NotSupportedDevice:
                    title = Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps276;
                    message = Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps321;
                    break;

                case AStoreMessageBoxNormal.NotSupportedAndroid:
                    title = Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps276;
                    message = Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps262;
                    break;
            }

            if (postAction == null)
            {
                postAction = (result) => { };
            }

            OpenLayerPopup(LayerPopupName.MessageBox, new AStoreMessageBoxLayerPopupExArgs(title, message, buttonStr, iconType, new MessageBoxLayerPopupResultEventHandler((result) =>
            {
                postAction(result);
            })));
        }

        /// <summary>
        /// Variant whose placeholders are filled with Replace instead of string.Format. A name
        /// containing braces therefore cannot break the formatting.
        /// </summary>
        public override void OpenMessageLayerPopup(AStoreMessageBoxEx popupName, AStoreMessageBoxArgs args, Action<MessageBoxResult> postAction)
        {
            string title = string.Empty;
            string message = string.Empty;
            MessageBoxButton buttonType = MessageBoxButton.OK;
            MessageBoxImage iconType = MessageBoxImage.Exclamation;

            switch (popupName)
            {
                case AStoreMessageBoxEx.ChangeStore:
                    AStoreNextNationArgs changeStoreArgs = args as AStoreNextNationArgs;

                    if (changeStoreArgs != null)
                    {
                        title = Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps276;
                        message = Kies.Plugin.AStore.Models.CommonResource.StringResource.CChangeCountryMsg;
                        message = message.Replace("{0}", changeStoreArgs.NextNationName);
                        iconType = MessageBoxImage.Asterisk;
                    }
                    break;

                case AStoreMessageBoxEx.ConflictAcount:
                    AStoreCurrentAndNextNationArgs currentAndNextNationArgs = args as AStoreCurrentAndNextNationArgs;

                    if (currentAndNextNationArgs != null)
                    {
                        title = Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps276;
                        message = Kies.Plugin.AStore.Models.CommonResource.StringResource.CStoreInformationDescription;
                        message = message.Replace("{0}", currentAndNextNationArgs.CurrentNationName);
                        message = message.Replace("{1}", currentAndNextNationArgs.NextNationName);
                        iconType = MessageBoxImage.Asterisk;
                    }
                    break;

                case AStoreMessageBoxEx.CheckPlatformVer:
                    AStoreCheckPlatformVerArgs checkPlatformArgs = args as AStoreCheckPlatformVerArgs;

                    if (checkPlatformArgs != null)
                    {
                        title = Kies.Plugin.AStore.Models.CommonResource.StringResource.Cwarning;
                        message = Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps258;
                        message = message.Replace("{0}", checkPlatformArgs.PlatformName);
                        message = message.Replace("{1}", checkPlatformArgs.PlatformVer);
                        buttonType = MessageBoxButton.OKCancel;
                        iconType = MessageBoxImage.Exclamation;
                    }
                    break;
            }

            if (postAction == null)
            {
                postAction = (result) => { };
            }

            OpenLayerPopup(LayerPopupName.MessageBox, new AStoreMessageBoxLayerPopupArgs(title, message, buttonType, iconType, new MessageBoxLayerPopupResultEventHandler((result) =>
            {
                postAction(result);
            })));
        }

        #endregion

        #region - Layer Popup -

        public override void OpenLayerPopup(LayerPopupName popupName)
        {
            OpenLayerPopup(popupName, null);
        }

        /// <summary>
        /// Builds the view model for the named layer popup and raises LayerPopupOpen. Names with
        /// missing or mismatched args produce no event.
        /// </summary>
        public override void OpenLayerPopup(LayerPopupName popupName, AStoreManagedArgs args)
        {
            LayerPopupViewModelBase newCustomPopup = null;

            switch (popupName)
            {
                case LayerPopupName.MessageBox:
                    // The Ex args are tested first. If the Ex type derives from the plain args
                    // type, the plain branch would otherwise catch it and drop the button text.
                    if (args is AStoreMessageBoxLayerPopupExArgs)
                    {
                        AStoreMessageBoxLayerPopupExArgs typedArgs = args as AStoreMessageBoxLayerPopupExArgs;
                        if (typedArgs != null)
                        {
                            newCustomPopup = new MessageBoxLayerPopupViewModel(typedArgs.Message, typedArgs.ButtonText, typedArgs.ButtonType, typedArgs.IconType, typedArgs.ResultCallback);
                            newCustomPopup.LayerPopupTitle = typedArgs.Title;
                        }
                    }
                    else if (args is AStoreMessageBoxLayerPopupArgs)
                    {
                        AStoreMessageBoxLayerPopupArgs typedArgs = args as AStoreMessageBoxLayerPopupArgs;
                        if (typedArgs != null)
                        {
                            newCustomPopup = new MessageBoxLayerPopupViewModel(typedArgs.Message, typedArgs.ButtonType, typedArgs.IconType, typedArgs.ResultCallback);
                            newCustomPopup.LayerPopupTitle = typedArgs.Title;
                        }
                    }

                    if (newCustomPopup != null)
                    {
                        // Message boxes open on the Top layer, above any Normal popup that is
                        // already open.
                        newCustomPopup.PopupType = LayerPopupType.Top;
                    }

                    break;

                case LayerPopupName.SourceCodeCopy:
                    AStoreSimpleArgs argsSCC = args as AStoreSimpleArgs;
                    if (argsSCC != null)
                    {
                        newCustomPopup = new SourceCodeCopyViewModel(argsSCC.SimpleStringValue);
                        newCustomPopup.PopupType = LayerPopupType.Normal;
                    }

                    break;

                case LayerPopupName.TermsNConditions:
                    AStoreDisclaimerArgs disArgs = args as AStoreDisclaimerArgs;
                    if (disArgs != null)
                    {
                        newCustomPopup = new TermsNConditionsViewModel(disArgs.CheckType);
                        newCustomPopup.PopupType = LayerPopupType.Normal;
                    }

                    break;

                case LayerPopupName.PropertiesWindow:
                    newCustomPopup = new PropertiesWindowViewModel();
                    newCustomPopup.PopupType = LayerPopupType.Normal;
                    break;

                case LayerPopupName.ServiceAvailability:
                    newCustomPopup = new ServiceAvailabilityViewModel();
                    newCustomPopup.PopupType = LayerPopupType.Normal;
                    break;

                case LayerPopupName.SelectDefaultPhone:
                    newCustomPopup = new SelectDefaultPhoneViewModel();
                    newCustomPopup.PopupType = LayerPopupType.Normal;
                    break;

                case LayerPopupName.AvailablePlatform:
                    // The platform picker is skipped while the dummy device is connected.
                    if (_isDummyDeviceConnect == false)
                    {
                        newCustomPopup = new AvailablePlatformViewModel(args);
                        newCustomPopup.PopupType = LayerPopupType.Normal;
                    }

                    break;

                case LayerPopupName.PlatformConfirm:
                    newCustomPopup = new PlatformConfirmViewModel();
                    newCustomPopup.PopupType = LayerPopupType.Normal;
                    break;

                case LayerPopupName.SupportPhoneCorfirm:
                    newCustomPopup = new SupportPhoneCorfirmViewModel();
                    newCustomPopup.PopupType = LayerPopupType.Normal;
                    break;

                case LayerPopupName.ReportAnIssue:
                    // The issue report opens for an empty product, not the one being viewed.
                    PurchaseProduct reportProduct = new PurchaseProduct();
                    AskTheSellerArgs askArg = new AskTheSellerArgs(reportProduct);

                    newCustomPopup = new ReportAnIssueViewModel(askArg);
                    newCustomPopup.PopupType = LayerPopupType.Normal;
                    break;

                case LayerPopupName.Receipt:
                    newCustomPopup = new ReceiptViewModel(args);
                    newCustomPopup.PopupType = LayerPopupType.Normal;
                    break;

                case LayerPopupName.EmailRecommended:
                    newCustomPopup = new EmailRecommendedViewModel(args);
                    newCustomPopup.PopupType = LayerPopupType.Normal;
                    break;

                case LayerPopupName.EmailMessageBox:
                    newCustomPopup = new EmailMessageBoxViewModel(args);
                    newCustomPopup.PopupType = LayerPopupType.Normal;
                    break;

                case LayerPopupName.ViewEligibleItems:
                    newCustomPopup = new ViewEligibleItemsViewModel(args);
                    newCustomPopup.PopupType = LayerPopupType.Normal;
                    break;

                case LayerPopupName.SellerMoreProduct:
                    newCustomPopup = new SellerMoreProductViewModel(args);
                    newCustomPopup.PopupType = LayerPopupType.Normal;
                    break;

                case LayerPopupName.SignIn:
                    newCustomPopup = new SignInViewModel(args);
                    newCustomPopup.LayerPopupTitle = Kies.Plugin.AStore.Models.CommonResource.StringResource.SignInStr;
                    newCustomPopup.PopupType = LayerPopupType.Normal;
                    break;

                case LayerPopupName.CurrentStore:
                    newCustomPopup = new CurrentStoreViewModel();
                    newCustomPopup.LayerPopupTitle = Kies.Plugin.AStore.Models.CommonResource.StringResource.CurrentStoreHeader;
                    newCustomPopup.PopupType = LayerPopupType.Normal;
                    break;

                case LayerPopupName.Authentication:
                    // Authentication needs one of these two args types. Both give a callback that
                    // runs after verification.
                    if (args is AStoreNameAuthForPurchaseArgs)
                    {
                        AStoreNameAuthForPurchaseArgs arg = args as AStoreNameAuthForPurchaseArgs;

                        newCustomPopup = new AuthenticationViewModel(arg.Callback, arg.CurrentProduct);
                    }
                    else if (args is AStoreNameAuthArgs)
                    {
                        AStoreNameAuthArgs arg = args as AStoreNameAuthArgs;

                        newCustomPopup = new AuthenticationViewModel(arg.Callback, arg.Arg);
                    }

                    newCustomPopup.LayerPopupTitle = Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps330;
                    // Authentication is a Top-layer popup, so it can open over the sign-in or
                    // purchase popups.
                    newCustomPopup.PopupType = LayerPopupType.Top;
                    break;
            }

            if (newCustomPopup != null)
            {
                ShootLayerPopupOpened(new LayerPopupArgs(popupName, newCustomPopup));
            }
        }

        public override void CloseLayerPopup(LayerPopupType popupType)
        {
            ShootLayerPopupClosed(popupType);
        }

        #endregion

        #region - Flash Frame -

        public override void OpenFlashFrame(FlashFrameName flashFrameName)
        {
            OpenFlashFrame(flashFrameName, null);
        }

        public override void OpenFlashFrame(FlashFrameName flashFrameName, AStoreManagedArgs args)
        {
            StoreViewModelBase newCustomFlashFrame = null;

            switch (flashFrameName)
            {
                case FlashFrameName.PluginUpdate:
                    newCustomFlashFrame = new AppsUpdateViewModel();
                    break;

                case FlashFrameName.PreparingService:
                    newCustomFlashFrame = new PreparingForServiceViewModel();
                    break;

                case FlashFrameName.SelectCountryStore:
                    newCustomFlashFrame = new InitCurrentStoreViewModel();
                    break;

                #region - Error Case -

                case FlashFrameName.EmergencyServerStop:
                    newCustomFlashFrame = new ErrorCaseViewModel(args);
                    break;

                case FlashFrameName.ErrorCase:
                    newCustomFlashFrame = new ErrorCaseViewModel(args);
                    break;
                #endregion
            }

            if (newCustomFlashFrame != null)
            {
                ShootFlashFrameOpened(newCustomFlashFrame);
            }
        }

        public override void CloseFlashFrame()
        {
            ShootFlashFrameClosed();
        }
        #endregion

        #region - Dialog -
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

        /// <summary>
        /// Builds the dialog control and shows it modally in a popup frame owned by the main
        /// window. The owner and isModal parameters are not used here.
        /// </summary>
        public void Popup(PopupName popupName, FrameworkElement owner, bool isModal, AStoreManagedArgs args)
        {
            UserControl control = null;
            string headerTitle = null;
            bool isPopupBoxBackClosable = true;

            switch (popupName)
            {
                case PopupName.CurrentStore:
                    CurrentStoreControlListView currentStorePopup = new CurrentStoreControlListView(new CurrentStoreViewModel());

                    control = currentStorePopup;
                    headerTitle = Kies.Plugin.AStore.Models.CommonResource.StringResource.SettingCurrentStoreStr;

                    break;

                case PopupName.SignInODCMember:
                    AStoreOtherChannelArgs odcArgs = args as AStoreOtherChannelArgs;

                    if (odcArgs != null)
                    {
                        SellerMemberSignUp odcPopup = new SellerMemberSignUp(this, odcArgs);

                        control = odcPopup;
                        headerTitle = Kies.Plugin.AStore.Models.CommonResource.StringResource.CAdditionalInfo;
                    }

                    break;

                case PopupName.CardSetting:
                    // Both args types are tried in turn. A bad URL is caught by the catch below,
                    // and the dialog is then skipped.
                    try
                    {
                        AStoreUrlArgs arg = args as AStoreUrlArgs;
                        
                        if (arg != null)
                        {
                            AStorePopupBrowsing browsePopup = new AStorePopupBrowsing(WebDataEngine.CurrentServerDomain, WebDataEngine.SessionCookie);

                            control = browsePopup;

                            if (arg.MemberProfileVM != null)
                            {
                                browsePopup.MemberProfileVM = arg.MemberProfileVM;
                            }

                            if (arg.ModifyMemberProfileVM != null)
                            {
                                browsePopup.ModifyMemberProfileVM = arg.ModifyMemberProfileVM;
                            }

                            string url = arg.Url;

                            browsePopup.UriSource = new Uri(url);
                            headerTitle = Kies.Plugin.AStore.Models.CommonResource.StringResource.CreditCardSettingStr;
                        }

                        AStoreCreditCardSettingProcessArgs arg2 = args as AStoreCreditCardSettingProcessArgs;
                        
                        if (arg2 != null)
                        {
                            AStorePopupBrowsing browsePopup = new AStorePopupBrowsing(WebDataEngine.CurrentServerDomain, WebDataEngine.SessionCookie, arg2.itemReqeustID, arg2.SuccessCallback, arg2.CancelCallback);

                            control = browsePopup;
                            headerTitle = Kies.Plugin.AStore.Models.CommonResource.StringResource.CreditCardSettingStr;

                            string pgUri = arg2.PGUri;

                            browsePopup.UriSource = new Uri(pgUri);
                        }
                    }
                    catch (Exception e)
                    {
                        AStoreLogger.Error(string.Format("{0}\n{1}", e.Message, e.StackTrace));

                        control = null;
                    }

                    break;

                case PopupName.PurchaseNPayment:
                    AStorePurchaseNPaymentArgs purchaseArgs = args as AStorePurchaseNPaymentArgs;

                    if (purchaseArgs != null)
                    {
                        PurchaseNPayment popup = new PurchaseNPayment(this, purchaseArgs);
                        
                        control = popup;
                        headerTitle = Kies.Plugin.AStore.Models.CommonResource.StringResource.CPurchaseNPayment;
                        // Payment, progress and delete dialogs cannot be closed from the frame, so
                        // a running transaction or install is not cut off.
                        isPopupBoxBackClosable = false;
                    }

                    break;

                case PopupName.ProgressPopup:
                    AStoreProgressPopupArgs progressArgs = args as AStoreProgressPopupArgs;

                    if (progressArgs != null)
                    {
                        ProgressPopup popup = new ProgressPopup(this, progressArgs, _deviceEngine);

                        control = popup;
                        headerTitle = Kies.Plugin.AStore.Models.CommonResource.StringResource.InstallingStr;
                        isPopupBoxBackClosable = false;
                    }

                    break;

                case PopupName.ProgressPopupForWebDownload:
                    AStoreWebDownloadProgressPopupArgs wdProgressArgs = args as AStoreWebDownloadProgressPopupArgs;

                    if (wdProgressArgs != null)
                    {
                        // The web-download progress dialog opens only while a phone is connected.
                        // Otherwise nothing is shown.
                        if (AStoreDeviceEngineUtil.IsDeviceConnected() == true)
                        {
                            ProgressPopup popup = new ProgressPopup(this, wdProgressArgs);

                            control = popup;
                            headerTitle = Kies.Plugin.AStore.Models.CommonResource.StringResource.CDownloading;
                            isPopupBoxBackClosable = false;
                        }
                    }

                    break;

                case PopupName.MyDownProperties:
                    AStoreMyDownPropArgs propArgs = args as AStoreMyDownPropArgs;

                    if (propArgs != null)
                    {
                        Kies.Plugin.AStore.Views.Dialogs.PropertiesWindow popup = new Kies.Plugin.AStore.Views.Dialogs.PropertiesWindow(this, propArgs);

                        control = popup;
                        headerTitle = Kies.Plugin.AStore.Models.CommonResource.StringResource.PropertyStr;
                    }

                    break;

                case PopupName.MyDownDeleteApps:
                    AStoreMyDownDeleteArgs deleteArgs = args as AStoreMyDownDeleteArgs;

                    if (deleteArgs != null)
                    {
                        RemoveAppsProgressPopup popup = new RemoveAppsProgressPopup(this, deleteArgs);

                        control = popup;
                        headerTitle = Kies.Plugin.AStore.Models.CommonResource.StringResource.CDelAppsTitle;
                        isPopupBoxBackClosable = false;
                    }

                    break;

                case PopupName.DeviceSelection:
                    AStoreDeviceSelectionArgs devArgs = args as AStoreDeviceSelectionArgs; ;

                    if (devArgs != null)
                    {
                        SelectDefaultPhone popup = new SelectDefaultPhone(this, devArgs);

                        control = popup;
                        headerTitle = Kies.Plugin.AStore.Models.CommonResource.StringResource.SelectPhoneStr;
                    }

                    break;

                case PopupName.CheckingAccount:
                    CheckingAccount account = new CheckingAccount(this, args);

                    control = account;
                    headerTitle = Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps181;
                    break;

                case PopupName.PrePaidCardSetting:
                    PrePaidCardSetting cardSetting = new PrePaidCardSetting(this, args);

                    control = cardSetting;
                    headerTitle = Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps198;
                    break;

                // No dialog exists for this name. It falls through to the no-control case.
                case PopupName.NoRegisteredPhone:
                    break;

                default:
                    control = null;
                    break;
            }

            if (control != null)
            {
                KiesPopupFrame.Show(Application.Current.MainWindow, control, headerTitle, isPopupBoxBackClosable);
            }
        }
        #endregion

        #region - External - 
        /// <summary>
        /// Text listing the devices an app supports. With no selected group it lists the names of
        /// devices in matching groups, or their ids when a name is empty. With a selected group it
        /// gives the current device or the raw list.
        /// </summary>
        public string GetAvailDeviceID(string availableDeviceGrp)
        {
            string result = string.Empty;

            if (string.IsNullOrEmpty(this.CurrentSelectedDeviceGrpID))
            {
                if (string.IsNullOrEmpty(availableDeviceGrp))
                {
                    return string.Empty;
                }

                try
                {
                    foreach (AStoreDeviceGroup ag in this._deviceGroupList)
                    {
                        if (availableDeviceGrp.Contains(ag.DeviceGroupId))
                        {
                            foreach (AStoreDevice ad in ag.DeviceList)
                            {
                                if (string.IsNullOrEmpty(ad.DeviceName))
                                {
                                    result += string.Format("{0}, ", ad.DeviceId);
                                }
                                else
                                {
                                    result += string.Format("{0}, ", ad.DeviceName);
                                }
                            }
                        }
                    }

                    // Drops the trailing ", ", so "A, B, " becomes "A, B". With no match
                    // LastIndexOf returns -1, Remove throws, and the catch returns the raw group
                    // string.
                    result = result.Remove(result.LastIndexOf(","), 2);
                }
                catch (Exception e)
                {
                    AStoreLogger.Error("[AStoreManager] An exception has occurred while converting availableDeviceGrp!", e);
                    result = availableDeviceGrp;
                }
            }
            else
            {
                if (availableDeviceGrp.Contains(this.CurrentSelectedDeviceGrpID))
                {
                    result = CurrentSelectedDeviceID;
                }
                else
                {
                    // Only the separators are spaced. For example "g1,g2" becomes "g1, g2".
                    result = availableDeviceGrp.Replace(",", ", ");
                }
            }
            

            return result;
        }

        public void DoSideloadingCancel()
        {
            this._deviceEngine.SideloadingCancel();
        }

        /// <summary>
        /// True when any download or install item still has an active status in the download-status
        /// list.
        /// </summary>
        public bool IsExistProgressingItem()
        {
            foreach (var downItem in _downloadList)
            {
                var allDownItems = DownloadManager.GetAllItemList(DownloadManagerType.DownloadStatus);

                foreach (var item in allDownItems)
                {
                    if (downItem.Key == item.Key)
                    {
                        if (AStoreUtil.IsActiveItem(item.Status) == true)
                        {
                            return true;
                        }
                    }
                }
            }

            foreach (var installItem in _installList)
            {
                var allInstallItems = DownloadManager.GetAllItemList(DownloadManagerType.DownloadStatus);

                foreach (var item in allInstallItems)
                {
                    if (installItem.Key == item.Key)
                    {
                        if (AStoreUtil.IsActiveItem(item.Status) == true)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public void RemoveInstallItemFromKey(string key)
        {
            foreach (var item in _installList)
            {
                if (item.Key == key)
                {
                    RemoveInstallItem(item);
                    break;
                }
            }
        }

        public string GetDeviceIMEI()
        {
            return AStoreDeviceEngineUtil.GetConnectedDeviceIMEI();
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

        /// <summary>
        /// Removes the first Ready status entry for the product only. Entries already in progress
        /// are kept.
        /// </summary>
        public void RemoveDownloadStatusItemFromSignIn(string productId)
        {
            foreach (DownloadStatusItem item in DownloadManager.GetAllItemList(DownloadManagerType.DownloadStatus))
            {
                if (item.ProductId == productId && item.Status == SideLoadingStatus.Ready)
                {
                    DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.Both, false);
                    break;
                }
            }
        }

        public void RefreshUpdateNotInstalledCount(out int updateCount, out int notInstalledCount)
        {
            base.RefreshUpdateNotInstalledCount(out updateCount, out notInstalledCount);
        }

        public void ChangeTab(TabTypes tabType)
        {
            if (this.TabChanging != null)
            {
                this.TabChanging(this, new ChangingTabArgs(tabType));
            }
        }

        public int RequestJob(AStoreServiceRequest requestType, Action<int, XDocument> responseXDoc, AStoreRequestArgs requestArgs)
        {
            return RequestService(requestType, responseXDoc, requestArgs);
        }

        /// <summary>
        /// Queues a paid purchase after payment. The args are also kept as the pending purchase job
        /// before the queue is advanced. Args of another type are ignored.
        /// </summary>
        public void DoPaidPurchaseJob(AStorePurchaseCompleteRequestArgs args)
        {
            AStorePaidPurchaseCompleteRequestArgs paidArgs = args as AStorePaidPurchaseCompleteRequestArgs;

            if (paidArgs != null)
            {
                __pendingPurchaseJobArg = paidArgs;

                DownloadStatusItem item = DownloadManager.GetItemFromKey(paidArgs.GetItemKey);
                AStoreWaitingItem waitingItem = new AStoreWaitingItem(paidArgs, WaitingItemMode.PaidMode, item);

                this._downWaitingList2.Add(waitingItem);

                ShootWaitingItem();
            }
        }

        /// <summary>
        /// Looks up the platform and version of a registered device in the store device groups.
        /// Both outputs stay empty when the id is empty or not found.
        /// </summary>
        public void GetDevicePlatformVerFromStoreCommon(string deviceId, out string platform, out string platformVer)
        {
            platform = string.Empty;
            platformVer = string.Empty;

            if (string.IsNullOrEmpty(deviceId))
            {
                return;
            }

            try
            {
                foreach (AStoreDeviceGroup deviceGroup in this._deviceGroupList)
                {
                    foreach (AStoreDevice device in deviceGroup.DeviceList)
                    {
                        if (device.DeviceId == deviceId)
                        {
                            platform = device.DevicePlatform;
                            platformVer = device.DevicePlatformVer;

                            // A single-character version gets ".0" added, for example "4" becomes
                            // "4.0", to match the form used by apiVer.
                            if(platformVer.Length == 1)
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

        public void RequestQuavilorDRM(string url, string data, Action<int, XDocument> callback)
        {
            base.RequestQuavilorDRM(url, data, callback);
        }

        #endregion

        #endregion

        private void ShootNavigated(PageViewModelBase navigatedPageVM)
        {
            // The category panel is refreshed only when someone listens to PageNavigated, and
            // always before that event is raised.
            if (this.PageNavigated != null)
            {
                RefreshCategoryPanel(navigatedPageVM);
                this.PageNavigated(this, new NavigatingPageArgs(navigatedPageVM));
            }
        }

        private void ShootLayerPopupOpened(LayerPopupArgs layerPopupArg)
        {
            // The handler is copied to a local first, so removing a subscriber between the check
            // and the call cannot cause a null call.
            EventHandler<LayerPopupArgs> layerPopupOpenHandler = this.LayerPopupOpen;
            if (layerPopupOpenHandler != null)
            {
                layerPopupOpenHandler(this, layerPopupArg);
            }
        }

        private void ShootLayerPopupClosed(LayerPopupType popupType)
        {
            EventHandler<CloseLayerPopupArgs> layerPopupOpenHandler = this.LayerPopupClose;
            if (layerPopupOpenHandler != null)
            {
                layerPopupOpenHandler(this, new CloseLayerPopupArgs(popupType));
            }
        }

        private void ShootFlashFrameOpened(StoreViewModelBase flashFrameVM)
        {
            EventHandler<FlashFrameArgs> flashFrameOpenHandler = this.FlashFrameOpen;
            if (flashFrameOpenHandler != null)
            {
                flashFrameOpenHandler(this, new FlashFrameArgs(flashFrameVM));
            }
        }

        private void ShootFlashFrameClosed()
        {
            EventHandler<EventArgs> flashFrameCloseHandler = this.FlashFrameClose;
            if (flashFrameCloseHandler != null)
            {
                flashFrameCloseHandler(this, new EventArgs());
            }
        }
    }
}
