/*
 * Coordinates the store plugin's user interface and its purchase flow. View models hand jobs to
 * DoManagerJob, which turns them into service requests, navigation through the navigation engine,
 * layer popups, dialog windows or flash frames, and these reach the shell only through the events
 * declared here. A purchase runs as a chain of asynchronous steps: CheckAgeLimit, an apiInfo
 * request answered by CallbackCheckAgeLimit, CheckAgeLimitForPurchase, DoPurchase,
 * CheckPlatfromVersion, a second apiInfo request answered by CallbackCheckPlatformVersion, then
 * DoPurchaseContinue and DoBuy, whose purchaseYn answer in CallbackPurchaseYn either queues a free
 * download or opens the payment popup. Re-downloads enter at DoReDownload and join the same
 * callbacks. These steps share the _isExistPreAddedItem gate and the download lists in
 * Commons.DownloadManager, and queued waiting items are processed through ShootWaitingItem.
 */
using Kies.Plugin.AStore.Models;
namespace Kies.Plugin.AStore.Controllers
{
    #region using
    using Kies.Interface.Framework;
    using Kies.Plugin.AStore.Controllers.Commons;
    using Kies.Plugin.AStore.Controllers.Engines.DeviceEngine;
    using Kies.Plugin.AStore.Controllers.Engines.NavigationEngine;
    using Kies.Plugin.AStore.Controllers.Utils;
    using Kies.Plugin.AStore.Interfaces;
    using static Kies.Plugin.AStore.Models.CommonResource;
    using Kies.Plugin.AStore.Properties;
    using Kies.Plugin.AStore.ViewModels;
    using Kies.Plugin.AStore.Views.Dialogs;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    #endregion
    public sealed partial class AStoreManager : AStoreCore
    {
        #region Events / Callbacks / Delegates
        /// <summary>
        /// Raised by ChangeTab with the requested tab type. This class only forwards the request
        /// and switches no tab itself.
        /// </summary>
        public event EventHandler<ChangingTabArgs> TabChanging;
        /// <summary>
        /// Raised by RefreshCategoryPanel, which ShootNavigated calls, with the category ID of each
        /// page that navigation lands on.
        /// </summary>
        public event EventHandler<ChangeCategoryArgs> CategoryChanged;
        /// <summary>
        /// Raised after each navigation that yields a PageViewModelBase. Its subscribers also
        /// decide whether CategoryChanged fires, because ShootNavigated raises both events only
        /// when this one has handlers.
        /// </summary>
        public event EventHandler<NavigatingPageArgs> PageNavigated;
        /// <summary>
        /// Carries the popup name together with a view model that is already configured.
        /// OpenLayerPopup raises it only when a view model was actually built.
        /// </summary>
        public event EventHandler<LayerPopupArgs> LayerPopupOpen;
        /// <summary>
        /// Carries only the LayerPopupType to close. BlockPlugin raises it once for each of four
        /// layer types.
        /// </summary>
        public event EventHandler<CloseLayerPopupArgs> LayerPopupClose;
        /// <summary>
        /// Carries the view model built by OpenFlashFrame for the requested frame name.
        /// </summary>
        public event EventHandler<FlashFrameArgs> FlashFrameOpen;
        /// <summary>
        /// Has no payload, because only one flash frame is addressed at a time.
        /// </summary>
        public event EventHandler<EventArgs> FlashFrameClose;
        /// <summary>
        /// Raised only after InitializeStore or InitializeStoreForMarketingDetail has navigated, so
        /// handlers find the first page already shown.
        /// </summary>
        public event EventHandler<EventArgs> StoreInitialzed;
        /// <summary>
        /// Raised by CallbackEnableRecommend and CallbackDisableRecommend with the status the
        /// server confirmed, or with ERROR for any result code other than "0".
        /// </summary>
        public event EventHandler<AppsForMeEventArgs> AppsForMeHandler;
        #endregion Events

        /// <summary>
        /// Purchase gate shared by the purchase steps. CheckAgeLimit starts a non-bulk flow only
        /// while the flag is false and sets it before its apiInfo request. It is cleared on every
        /// refusal or cancellation and once the download status entry has been added.
        /// CheckIsExistPreAddItem reports true while it is set.
        /// </summary>
        private bool _isExistPreAddedItem = false;
        /// <summary>
        /// Created in the constructor and set to null in Dispose. Navigation methods use it without
        /// a null check.
        /// </summary>
        private AStoreNavigationEngine _navigationEngine;

        /// <summary>
        /// Reports NONE instead of throwing while the navigation engine is null, which is the case
        /// until the constructor creates it and again after Dispose.
        /// </summary>
        public PageName CurrentPageName
        {
            get
            {
                if (this._navigationEngine == null)
                {
                    return PageName.NONE;
                }
                else
                {
                    return this._navigationEngine.CurrentPageName;
                }
            }
        }

        #region Public Methods
        /// <summary>
        /// Runs the base job first, then adds this class's handling for the job type, reusing the
        /// base result object. On every path except a refused PurchaseApp, the JobResult the base
        /// set is replaced by OK at the end. Job types without a case here, such as InstallApp used
        /// by DoReDownloadCheck, get only the log line and the base call.
        /// </summary>
        public override AStoreJobResultArgs DoManagerJob(AStoreManagerJob jobType, ManagedViewModelBase callerVM, AStoreManagedArgs args)
        {
            AStoreLogger.Information(string.Format("[AStoreManager] Start {0} job.", jobType.ToString()));
            AStoreJobResultArgs jobResult = base.DoManagerJob(jobType, callerVM, args);

            AStoreRequestArgs requestArgs = null;
            AStoreSimpleArgs simpleArgs = null;
            AStorePurchaseArgs purchaseArgs = null;
            AStorePurchaseArgs reDownloadArgs = null;
            AStoreObjectArgs objArgs = null;
            AStoreAvailablePlatformArgs availablePlatformArgs = null;

            switch (jobType)
            {
                // The disclaimer state decides the next step. Anything short of AllCheck opens the
                // terms popup, which receives that state. Once everything is accepted, the
                // notification request is sent, but only if StoreCommon reports a notification.
                case AStoreManagerJob.NeedCheckDisclaimer:
                    var discla = this.IsCurrentStoreCheckedDisclaimer;
                    if (discla != DisclaimerType.AllCheck)
                    {
                        this.OpenLayerPopup(LayerPopupName.TermsNConditions, new AStoreDisclaimerArgs(discla));
                    }
                    else
                    {
                        if (StoreCommon.ExistNotification)
                        {
                            RequestService(AStoreServiceRequest.notification, this.GetServiceCallBackFunction(AStoreServiceRequest.notification), new AStoreRequestArgs());
                        }
                    }
                    break;

                // The terms popup answers with a boolean. True records the agreement and then
                // takes the same notification step as NeedCheckDisclaimer. False runs
                // StoreBackProcess. Arguments of any other type are ignored.
                case AStoreManagerJob.CheckDisclaimer:
                    simpleArgs = args as AStoreSimpleArgs;
                    if (simpleArgs != null)
                    {
                        if (simpleArgs.SimpleBooleanValue)
                        {
                            this.AgreeStoreDisclaimer();
                            if (StoreCommon.ExistNotification)
                            {
                                RequestService(AStoreServiceRequest.notification, this.GetServiceCallBackFunction(AStoreServiceRequest.notification), new AStoreRequestArgs());
                            }
                        }
                        else
                        {
                            StoreBackProcess();
                        }
                    }
                    break;

                // View-model data loading goes through RequestModelService. Its result, carrying
                // RequestID and SubRequestID, replaces the base result before JobResult is set to
                // OK below.
                case AStoreManagerJob.LoadModel:
                    requestArgs = args as AStoreRequestArgs;
                    if (requestArgs != null)
                    {
                        jobResult = this.RequestModelService(callerVM, requestArgs);
                    }
                    break;
                // If sign-in completes while the temporary-password or find-account page is
                // current, the manager navigates home. On any other page nothing changes.
                case AStoreManagerJob.SignIn:
                    switch (this.CurrentPageName)
                    {
                        case PageName.ChangeTemporaryPassword:
                        case PageName.FindAccount:
                            this.NavigateHome();
                            break;
                    }
                    break;
                // This is the only path that returns before the final OK. When
                // CheckPrevPurchaseActionWM refuses, the job reports Failed and no age check
                // starts. Otherwise the product enters the purchase chain at CheckAgeLimit.
                case AStoreManagerJob.PurchaseApp:
                    purchaseArgs = args as AStorePurchaseArgs;
                    if (!this.CheckPrevPurchaseActionWM())
                    {
                        AStoreLogger.Error("[AStoreManager] Only one Windows Mobile app can be installed at a time!");
                        jobResult.JobResult = AStoreJobResult.Failed;
                        return jobResult;
                    }

                    if (purchaseArgs != null)
                    {
                        CheckAgeLimit(purchaseArgs.PurchaseProduct);
                    }
                    break;

                // After sign-in the purchase restarts at CheckAgeLimit, without the
                // CheckPrevPurchaseActionWM check that PurchaseApp applies.
                case AStoreManagerJob.PurchaseAppFromSignIn:
                    var purchaseFromSignInArgs = args as AStorePurchaseArgs;
                    if (purchaseFromSignInArgs != null)
                    {
                        CheckAgeLimit(purchaseFromSignInArgs.PurchaseProduct);
                    }
                    break;

                // Only a PurchaseProduct payload is re-downloaded. Any other product type skips
                // DoReDownload.
                case AStoreManagerJob.ReDownloadApp:
                    reDownloadArgs = args as AStorePurchaseArgs;
                    if (reDownloadArgs != null)
                    {
                        var purchaseProduct = reDownloadArgs.PurchaseProduct as PurchaseProduct;
                        if (purchaseProduct != null)
                        {
                            this.DoReDownload(purchaseProduct);
                        }
                    }
                    break;

                // The phone view model is updated only when the selection names a device other
                // than the current one, so reselecting the same phone does nothing.
                case AStoreManagerJob.PhoneSelected:
                    objArgs = args as AStoreObjectArgs;
                    if (objArgs != null)
                    {
                        if (objArgs.DeliveryObject is SelectedPhoneChangedArgs)
                        {
                            var phoneArgs = objArgs.DeliveryObject as SelectedPhoneChangedArgs;
                            if (phoneArgs != null)
                            {
                                if (phoneArgs.deviceId != this.CurrentSelectedDeviceID)
                                {
                                    this.UpdateSelectPhoneVM(phoneArgs);
                                }
                            }
                        }
                    }
                    break;

                // Reads the same argument type that DoPurchase and DoReDownload pass to the
                // AvailablePlatform popup for an unregistered phone. IsReDownload sends the
                // product back along the path it came from.
                case AStoreManagerJob.ContinueAvailPlatform:
                    availablePlatformArgs = args as AStoreAvailablePlatformArgs;
                    if (availablePlatformArgs != null)
                    {
                        if (availablePlatformArgs.IsReDownload)
                        {
                            this.DoReDownload(availablePlatformArgs.Product as PurchaseProduct);
                        }
                        else
                        {
                            CheckAgeLimit(availablePlatformArgs.Product);
                        }
                    }
                    break;

                // Both install jobs open a modal progress dialog over the main window with the job
                // arguments. Popup builds nothing when the arguments are not of the type its case
                // expects, and the web-download case also requires a connected device.
                case AStoreManagerJob.OneClickInstallWM:
                    this.Popup(PopupName.ProgressPopup, System.Windows.Application.Current.MainWindow, true, args);
                    break;
                case AStoreManagerJob.WebDownloadWM:
                    this.Popup(PopupName.ProgressPopupForWebDownload, System.Windows.Application.Current.MainWindow, true, args);
                    break;
                // The agreement status selects the enable or disable service. Each has its own
                // callback, which raises AppsForMeHandler with the server's answer.
                case AStoreManagerJob.AppsForMe:
                    AStoreAppsForMeRequestArgs appsForMeRequestArgs = args as AStoreAppsForMeRequestArgs;
                    if (appsForMeRequestArgs != null)
                    {
                        if (appsForMeRequestArgs.Status == AStoreAppsForMeStatus.AGREE_USE_APPS_FOR_ME)
                        {
                            this.RequestService(AStoreServiceRequest.enableRecommend,
                                new Action<int, System.Xml.Linq.XDocument, object>(this.CallbackEnableRecommend),
                                new AStoreRequestArgs());
                        }
                        else
                        {
                            this.RequestService(AStoreServiceRequest.disableRecommend,
                                new Action<int, System.Xml.Linq.XDocument, object>(this.CallbackDisableRecommend),
                                new AStoreRequestArgs());
                        }
                    }
                    break;
                // Opens the change-temporary-password page with the given arguments. Arguments of
                // another type are ignored.
                case AStoreManagerJob.ChangeTempPassword:
                    AStoreChangePasswordArgs changePasswordArgs = args as AStoreChangePasswordArgs;
                    if (changePasswordArgs != null)
                    {
                        this.Navigate(PageName.ChangeTemporaryPassword, changePasswordArgs);
                    }
                    break;
                // These jobs need nothing beyond the base handling and fall through to the OK
                // result.
                case AStoreManagerJob.PluginInit:
                case AStoreManagerJob.StoreInit:
                case AStoreManagerJob.StoreChange:
                case AStoreManagerJob.SignOut:
                case AStoreManagerJob.PurchaseCancel:
                case AStoreManagerJob.DeleteQna:
                case AStoreManagerJob.EligibleCouponList:
                default:
                    break;
            }

            jobResult.JobResult = AStoreJobResult.OK;
            return jobResult;
        }

        /// <summary>
        /// Overload for jobs whose answer goes to a callback supplied by the caller. The callback
        /// is either passed straight to RequestService or stored on the arguments, to be used after
        /// sign-in or name verification. The result is always RequestOK, even when the arguments
        /// had the wrong type and nothing was sent.
        /// </summary>
        public AStoreJobResultArgs DoManagerJob(AStoreManagerJob jobType, ManagedViewModelBase callerVM, AStoreManagedArgs args, Action<int, System.Xml.Linq.XDocument, Object> callback)
        {
            AStoreJobResultArgs jobResult = new AStoreJobResultArgs();

            switch (jobType)
            {
                // The password change is sent as given, and the caller's callback receives the
                // server's response.
                case AStoreManagerJob.ChangePassword:
                    MyProfileChangePasswordRequestArgs requestArgs = args as MyProfileChangePasswordRequestArgs;
                    if (requestArgs != null)
                    {
                        this.RequestService(AStoreServiceRequest.changePassword, callback, requestArgs);
                    }
                    break;
                // Decides whether a wish-list item is added now or waits for sign-in or name
                // verification. Arguments of another type send nothing.
                case AStoreManagerJob.AddWishList:
                    AStoreAddWishListRequestArgs requestWishListArgs = args as AStoreAddWishListRequestArgs;
                    if (requestWishListArgs != null)
                    {
                        // Age verification for adult-certified products in the Korean store
                        if (CurrentGALSAREN == AXMLSTRING.GALSAREN.Korea
                            && AStoreUtil.CheckAdultCertification(requestWishListArgs.RestrictedAge))
                        {
                            // A logged-out user is sent to sign-in with AddWishList as the next
                            // job. The callback is stored on the arguments first, so the request
                            // made after sign-in can still reach the caller.
                            if (CurrentUserLoginState == AStoreUserLoginState.Logout)
                            {
                                requestWishListArgs.Callback = callback;
                                this.OpenLayerPopup(LayerPopupName.SignIn, new AStoreSignInNextJobArgs(AStoreSignInNextJobType.AddWishList, requestWishListArgs));
                            }
                            else if (AStoreUtil.ParseAgeLimit(requestWishListArgs.RestrictedAge) <= UserRealAge)
                            {   // compare user age with product age limit
                                // A name-verified user's request is sent at once. Otherwise the
                                // name-check dialog opens and later calls CallbackServiceAddWish
                                // with the same arguments, which carry the callback. When the
                                // product's age limit is above UserRealAge, this block sends
                                // nothing.
                                if ((bool)UserNameAuthYn)
                                {
                                    this.RequestService(AStoreServiceRequest.addWishItem, callback, requestWishListArgs);
                                }
                                else
                                {
                                    requestWishListArgs.Callback = callback;
                                    this.Popup(PopupName.NameCheck, new AStoreNameAuthForAddWishListArgs(new Action<AStoreAddWishListRequestArgs>(this.CallbackServiceAddWish), requestWishListArgs));
                                }
                            }
                        }
                        else if (CurrentUserLoginState == AStoreUserLoginState.Logout)
                        {
                            // Products outside the Korean adult check need only a signed-in user.
                            // As above, the callback travels on the arguments through sign-in.
                            requestWishListArgs.Callback = callback;
                            this.OpenLayerPopup(LayerPopupName.SignIn, new AStoreSignInNextJobArgs(AStoreSignInNextJobType.AddWishList, requestWishListArgs));
                        }
                        else
                        {
                            this.RequestService(AStoreServiceRequest.addWishItem, callback, requestWishListArgs);
                        }
                    }
                    break;
            }

            jobResult.JobResult = AStoreJobResult.RequestOK;
            return jobResult;
        }

        /// <summary>
        /// Announces the home page only when the engine returns a page view model.
        /// </summary>
        public void NavigateHome()
        {
            PageViewModelBase homePageVM = this._navigationEngine.NavigateHome() as PageViewModelBase;
            if (homePageVM != null)
            {
                this.ShootNavigated(homePageVM);
            }
        }

        /// <summary>
        /// Opens the detail page for a product ID given by marketing content.
        /// InitializeStoreForMarketingDetail uses this as the store's first page.
        /// </summary>
        public void NavigateMarketingWebDetail(string marketingWebProductId)
        {
            PageViewModelBase marketingProductDetailPage = this._navigationEngine.NavigateMarketingDetailStart(marketingWebProductId) as PageViewModelBase;
            this.ShootNavigated(marketingProductDetailPage);
        }

        /// <summary>
        /// Clears the engine's history and announces the page it returns. NavigateHistoryReset, the
        /// base-class hook, forwards here.
        /// </summary>
        public void NavigateReset()
        {
            PageViewModelBase homePageVM = this._navigationEngine.NavigateReset() as PageViewModelBase;
            this.ShootNavigated(homePageVM);
        }

        /// <summary>
        /// Moves back through the engine's history and announces whatever page it returns.
        /// </summary>
        public void NavigateBack()
        {
            PageViewModelBase backPageVM = this._navigationEngine.NavigateBack() as PageViewModelBase;
            this.ShootNavigated(backPageVM);
        }

        public void NavigateForward()
        {
            // Moves forward through the engine's history and announces whatever page it returns.
            PageViewModelBase forwardPageVM = this._navigationEngine.NavigateForward() as PageViewModelBase;
            this.ShootNavigated(forwardPageVM);
        }

        public override void NavigateHistoryReset()
        {
            this.NavigateReset();
        }

        /// <summary>
        /// The engine refreshes the page, and this method itself raises no navigation event.
        /// </summary>
        public override void RefreshCurrentPage()
        {
            this._navigationEngine.RefreshCurrentPage();
        }

        /// <summary>
        /// Lets the current page clear its stored arguments when it implements IAStorePageArgsInit.
        /// Other pages are left as they are.
        /// </summary>
        public void PageArgsReset()
        {
            if (this.GetCurrentPageVM() is IAStorePageArgsInit)
            {
                (this.GetCurrentPageVM() as IAStorePageArgsInit).ArgsInit();
            }
        }

        /// <summary>
        /// Any exception while reading the active page is logged and turned into null, including
        /// the NullReferenceException thrown once Dispose has cleared the engine. Callers must
        /// therefore handle a null page.
        /// </summary>
        public override PageViewModelBase GetCurrentPageVM()
        {
            try
            {
                return this._navigationEngine.CurrentActivePageVM;
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreManager] An exception has occurred while get current active page view model!", e);
                return null;
            }
        }

        /// <summary>
        /// Chooses the request argument type the target page expects. Three list pages get their
        /// own argument subclasses and every other page gets a plain AStoreRequestArgs; for
        /// example, Navigate(PageName.MyQnaList) passes an AStoreQnaListRequestArgs.
        /// </summary>
        public void Navigate(PageName pageViewName)
        {
            AStoreRequestArgs requestArgs = null;
            switch (pageViewName)
            {
                case PageName.PurchaseHistoryList:
                    requestArgs = new AStorePurchaseHistoryListRequestArgs();
                    break;
                case PageName.MyQnaList:
                    requestArgs = new AStoreQnaListRequestArgs();
                    break;
                case PageName.MyVoucherList:
                    requestArgs = new AStoreMyCouponListRequestArgs();
                    break;
                default:
                    requestArgs = new AStoreRequestArgs();
                    break;
            }

            this.Navigate(pageViewName, requestArgs);
        }

        /// <summary>
        /// The engine returns an object, and only a PageViewModelBase result is announced. A
        /// navigation that yields nothing raises no event.
        /// </summary>
        public void Navigate(PageName pageViewName, AStoreManagedArgs args)
        {
            var pageVM = this._navigationEngine.Navigate(pageViewName, args) as PageViewModelBase;
            if (pageVM != null)
            {
                this.ShootNavigated(pageVM);
            }
        }

        /// <summary>
        /// Maps a message identifier to a title, a text, a button set and an icon taken from the
        /// string resources, then opens them as a MessageBox layer popup. The defaults are one OK
        /// button and the exclamation icon. An identifier without a case keeps an empty title and
        /// text but still opens a popup.
        /// </summary>
        public override void OpenMessageLayerPopup(AStoreMessageBoxNormal popupName, Action<MessageBoxResult> postAction = null)
        {
            string title = string.Empty;
            string message = string.Empty;
            MessageBoxButton msgBoxButton = MessageBoxButton.OK;
            MessageBoxImage msgBoxImage = MessageBoxImage.Exclamation;

            switch (popupName)
            {
                #region MyDown Related
                // Deleting from My Downloads is the only case in this group that offers OK and
                // Cancel.
                case AStoreMessageBoxNormal.DeleteMyDownApp:
                    title = StringResource.CDelAppsTitle;
                    message = StringResource.DeletePhone;
                    msgBoxButton = MessageBoxButton.OKCancel;
                    break;
                #endregion MyDown Related

                #region Network Related
                case AStoreMessageBoxNormal.NetworkError:
                    title = StringResource.CNetworkError;
                    message = StringResource.CNetworkErrorDesc;
                    break;
                case AStoreMessageBoxNormal.NormalError:
                    title = StringResource.ErrorStr;
                    message = StringResource.CNomalError;
                    break;
                #endregion Network Related

                #region InstallError
                case AStoreMessageBoxNormal.SessionDisconnect:
                    title = StringResource.Cwarning;
                    message = StringResource.AQuavilorApps102;
                    break;
                case AStoreMessageBoxNormal.InvalidConnection:
                    title = StringResource.ErrorStr;
                    message = StringResource.AQuavilorApps157;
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
                case AStoreMessageBoxNormal.DrmErrorWithRefund:
                    title = StringResource.CInstallError;
                    message = StringResource.AQuavilorApps137;
                    break;
                case AStoreMessageBoxNormal.InstallError:
                    title = StringResource.CInstallError;
                    message = StringResource.FailedToInstall;
                    break;
                case AStoreMessageBoxNormal.KillProcess:
                    title = StringResource.Cwarning;
                    message = StringResource.CPhoneIsInInstallationProcess;
                    msgBoxButton = MessageBoxButton.YesNo;
                    break;
                case AStoreMessageBoxNormal.NotSupportedApp:
                    title = StringResource.Cwarning;
                    message = StringResource.CNotSupportConnDevice;
                    break;
                case AStoreMessageBoxNormal.IncompatibleApp:
                    title = StringResource.Cwarning;
                    message = StringResource.InCompatibleMsg;
                    break;
                #endregion InstallError

                #region AlreadyBought and AlreadyPurchased
                // The already-bought cases share one title and use Yes/No with the asterisk icon.
                // MoveToPrevPurchasedItem opens the PurchaseHistory variants and navigates to
                // purchase history on Yes.
                case AStoreMessageBoxNormal.AlreadyBoughtMyDownloads:
                    title = StringResource.AQuavilorApps276;
                    message = StringResource.AQuavilorApps412;
                    msgBoxButton = MessageBoxButton.YesNo;
                    msgBoxImage = MessageBoxImage.Asterisk;
                    break;
                case AStoreMessageBoxNormal.AlreadyBoughtPurchaseHistory:
                    title = StringResource.AQuavilorApps276;
                    message = StringResource.AQuavilorApps617;
                    msgBoxButton = MessageBoxButton.YesNo;
                    msgBoxImage = MessageBoxImage.Asterisk;
                    break;
                case AStoreMessageBoxNormal.AlreadyBoughtMyDownloadsTnP:
                    title = StringResource.AQuavilorApps276;
                    message = StringResource.AQuavilorApps433;
                    msgBoxButton = MessageBoxButton.YesNo;
                    msgBoxImage = MessageBoxImage.Asterisk;
                    break;
                case AStoreMessageBoxNormal.AlreadyBoughtPurchaseHistoryTnP:
                    title = StringResource.AQuavilorApps276;
                    message = StringResource.AQuavilorApps618;
                    msgBoxButton = MessageBoxButton.YesNo;
                    msgBoxImage = MessageBoxImage.Asterisk;
                    break;
                case AStoreMessageBoxNormal.AlreadyBoughtMyDownloadsRnP:
                    title = StringResource.AQuavilorApps276;
                    message = StringResource.AQuavilorApps437;
                    msgBoxButton = MessageBoxButton.YesNo;
                    msgBoxImage = MessageBoxImage.Asterisk;
                    break;
                case AStoreMessageBoxNormal.AlreadyExpiredTnP:
                    title = StringResource.AQuavilorApps276;
                    message = StringResource.AQuavilorApps435;
                    msgBoxButton = MessageBoxButton.YesNo;
                    msgBoxImage = MessageBoxImage.Asterisk;
                    break;
                case AStoreMessageBoxNormal.AlreadyExpiredRnP:
                    title = StringResource.AQuavilorApps276;
                    message = StringResource.AQuavilorApps439;
                    msgBoxButton = MessageBoxButton.YesNo;
                    msgBoxImage = MessageBoxImage.Asterisk;
                    break;
                case AStoreMessageBoxNormal.AlreadyBoughtPurchaseHistoryRnP:
                    title = StringResource.AQuavilorApps276;
                    message = StringResource.AQuavilorApps619;
                    msgBoxButton = MessageBoxButton.YesNo;
                    msgBoxImage = MessageBoxImage.Asterisk;
                    break;
                case AStoreMessageBoxNormal.AlreadyMyDownloads:
                    title = StringResource.Cwarning;
                    message = StringResource.AQuavilorApps261;
                    break;
                #endregion AlreadyBought and AlreadyPurchased

                #region Confirm messagebox
                // The confirmation cases ask Yes/No with the question icon, and the answer reaches
                // postAction.
                case AStoreMessageBoxNormal.ConfirmModifyProfile:
                    title = StringResource.CConfirm;
                    message = StringResource.CModifyProfileConfirmMsg;
                    msgBoxButton = MessageBoxButton.YesNo;
                    msgBoxImage = MessageBoxImage.Question;
                    break;
                case AStoreMessageBoxNormal.ConfirmSubmitComment:
                    title = StringResource.AQuavilorApps390;
                    message = StringResource.CInsertComment;
                    msgBoxButton = MessageBoxButton.YesNo;
                    msgBoxImage = MessageBoxImage.Question;
                    break;
                case AStoreMessageBoxNormal.ConfirmModifyComment:
                    title = StringResource.AQuavilorApps390;
                    message = StringResource.CModifyComment;
                    msgBoxButton = MessageBoxButton.YesNo;
                    msgBoxImage = MessageBoxImage.Question;
                    break;
                case AStoreMessageBoxNormal.ConfirmDeleteComment:
                    title = StringResource.CConfirm;
                    message = StringResource.CDeleteCommentConfirm;
                    msgBoxButton = MessageBoxButton.YesNo;
                    msgBoxImage = MessageBoxImage.Question;
                    break;
                case AStoreMessageBoxNormal.ConfirmDeleteEasyBuy:
                    title = StringResource.AQuavilorApps390;
                    message = StringResource.AQuavilorApps190;
                    msgBoxButton = MessageBoxButton.YesNo;
                    msgBoxImage = MessageBoxImage.Question;
                    break;
                #endregion Confirm messagebox

                #region PatternCheck
                case AStoreMessageBoxNormal.AllFieldsRequired:
                    title = StringResource.Cwarning;
                    message = StringResource.CAllFieldMullFill;
                    break;
                case AStoreMessageBoxNormal.InvalidNameField:
                    title = StringResource.Cwarning;
                    message = StringResource.CCannotUseSpecialChars;
                    break;
                case AStoreMessageBoxNormal.PasswordChanged:
                    title = StringResource.ChangePasswdStr;
                    message = StringResource.PasswordChanged;
                    msgBoxImage = MessageBoxImage.Asterisk;
                    break;
                case AStoreMessageBoxNormal.LimitedAge:
                    title = StringResource.AQuavilorApps330;
                    message = StringResource.AQuavilorApps333;
                    break;
                #endregion PatternCheck

                case AStoreMessageBoxNormal.PSMSOnlyProduct:
                    title = StringResource.Cwarning;
                    message = StringResource.AQuavilorApps338;
                    break;
                case AStoreMessageBoxNormal.UnAppliedDRM:
                    title = StringResource.Cwarning;
                    message = StringResource.AQuavilorApps574;
                    break;
                case AStoreMessageBoxNormal.ExceedNDevices:
                    title = StringResource.CConfirm;
                    message = StringResource.AQuavilorApps582;
                    msgBoxButton = MessageBoxButton.YesNo;
                    break;
                case AStoreMessageBoxNormal.PurchaseInFreeStore:
                    title = StringResource.CConfirm;
                    message = StringResource.AQuavilorApps119;
                    msgBoxButton = MessageBoxButton.OK;
                    break;
                case AStoreMessageBoxNormal.MoveToWishList:
                    title = StringResource.AQuavilorApps276;
                    // The text joins two resource strings with one space.
                    message = StringResource.AQuavilorApps314 + " " + StringResource.AQuavilorApps609;
                    msgBoxButton = MessageBoxButton.OKCancel;
                    break;
            }

            // A no-op replaces a missing callback, so the lambda below can always call postAction.
            if (postAction == null)
            {
                postAction = delegate (MessageBoxResult result) { };
            }

            // The popup's answer is forwarded through a lambda that calls postAction with the
            // chosen MessageBoxResult. OpenLayerPopup ignores the call while the plugin is
            // blocked, and then postAction never runs.
            this.OpenLayerPopup(LayerPopupName.MessageBox, new AStoreMessageBoxLayerPopupArgs(title, message, msgBoxButton, msgBoxImage, result => { postAction(result); }));
        }

        /// <summary>
        /// Same flow for messages that need one string from messageArgs. SimpleStringValue is
        /// either the whole text or the {0} value of a resource format. messageArgs must not be
        /// null, because its value is read before the switch.
        /// </summary>
        public override void OpenMessageLayerPopup(AStoreMessageBoxNormal popupName, AStoreSimpleArgs messageArgs, Action<MessageBoxResult> postAction = null)
        {
            string title = string.Empty;
            string message = string.Empty;
            MessageBoxButton msgBoxButton = MessageBoxButton.OK;
            MessageBoxImage msgBoxImage = MessageBoxImage.Exclamation;

            string parameter1 = messageArgs.SimpleStringValue;

            switch (popupName)
            {
                #region MyDown Related
                case AStoreMessageBoxNormal.DeleteMyDownMultipleApp:
                    title = StringResource.CDelAppsTitle;
                    // Two resource strings joined by a line break form one format string, and
                    // parameter1 fills its {0}.
                    message = string.Format(StringResource.AQuavilorApps139 + "\r\n" + StringResource.AQuavilorApps140, parameter1);
                    msgBoxButton = MessageBoxButton.OKCancel;
                    break;
                #endregion MyDown Related

                #region General ErrorMessage
                // In these cases the caller's string is the whole message text.
                case AStoreMessageBoxNormal.ErrorMessage:
                    title = StringResource.ErrorStr;
                    message = parameter1;
                    msgBoxImage = MessageBoxImage.Hand;
                    break;
                case AStoreMessageBoxNormal.InfoMessage:
                    title = StringResource.AQuavilorApps276;
                    message = parameter1;
                    msgBoxImage = MessageBoxImage.Asterisk;
                    break;
                case AStoreMessageBoxNormal.YesNoQuestion:
                    title = StringResource.AQuavilorApps390;
                    message = parameter1;
                    msgBoxImage = MessageBoxImage.Question;
                    msgBoxButton = MessageBoxButton.YesNo;
                    break;
                case AStoreMessageBoxNormal.ConfirmAgeVerification:
                    title = StringResource.CConfirm;
                    message = parameter1;
                    msgBoxImage = MessageBoxImage.Question;
                    msgBoxButton = MessageBoxButton.OKCancel;
                    break;
                #endregion General ErrorMessage

                #region Network Related
                case AStoreMessageBoxNormal.NetworkErrorWithCode:
                    title = StringResource.CNetworkError;
                    // The caller's code is appended in brackets. With parameter1 "8002", the text
                    // becomes the network error description followed by " [8002]".
                    // CallbackCheckAgeLimit passes unhandled result codes this way.
                    message = string.Format(StringResource.CNetworkErrorDesc + " [{0}]", parameter1);
                    break;
                #endregion Network Related

                #region AndroidAPILevel Related
                case AStoreMessageBoxNormal.InvalidatedPlatformVer:
                    title = StringResource.AQuavilorApps276;
                    // parameter1 fills the resource format. CallbackCheckPlatformVersion passes
                    // the app's required platform version here.
                    message = string.Format(StringResource.AQuavilorApps257, parameter1);
                    break;
                #endregion AndroidAPILevel Related
            }

            if (postAction == null)
            {
                postAction = delegate (MessageBoxResult result) { };
            }

            this.OpenLayerPopup(LayerPopupName.MessageBox, new AStoreMessageBoxLayerPopupArgs(title, message, msgBoxButton, msgBoxImage, result => { postAction(result); }));
        }

        /// <summary>
        /// Variant with caller-chosen button text. It builds AStoreMessageBoxLayerPopupExArgs,
        /// which carries the button string instead of a MessageBoxButton set.
        /// </summary>
        public override void OpenMessageLayerPopup(AStoreMessageBoxNormal popupName, string buttonStr, Action<MessageBoxResult> postAction = null)
        {
            string title = string.Empty;
            string message = string.Empty;
            MessageBoxImage msgBoxImage = MessageBoxImage.Exclamation;

            switch (popupName)
            {
                #region Device Registration
                case AStoreMessageBoxNormal.NotSupportedDevice:
                    title = StringResource.AQuavilorApps276;
                    message = StringResource.AQuavilorApps321;
                    break;

                #endregion Device Registration

                #region AndroidAPILevel Related
                case AStoreMessageBoxNormal.NotSupportedAndroid:
                    title = StringResource.AQuavilorApps276;
                    message = StringResource.AQuavilorApps262;
                    break;
                #endregion AndroidAPILevel Related
            }

            if (postAction == null)
            {
                postAction = delegate (MessageBoxResult result) { };
            }

            this.OpenLayerPopup(LayerPopupName.MessageBox, new AStoreMessageBoxLayerPopupExArgs(title, message, buttonStr, msgBoxImage, result => { postAction(result); }));
        }
        /// <summary>
        /// Messages whose values come from typed argument objects. When args are not of the type a
        /// case expects, the title and text stay empty and the empty popup still opens.
        /// </summary>
        public override void OpenMessageLayerPopup(AStoreMessageBoxEx popupName, AStoreMessageBoxArgs args, Action<MessageBoxResult> postAction = null)
        {
            string title = string.Empty;
            string message = string.Empty;
            MessageBoxButton msgBoxButton = MessageBoxButton.OK;
            MessageBoxImage msgBoxImage = MessageBoxImage.Exclamation;

            switch (popupName)
            {
                #region Store Related
                case AStoreMessageBoxEx.ChangeStore:
                    var nextNationArgs = args as AStoreNextNationArgs;
                    if (nextNationArgs != null)
                    {
                        title = StringResource.AQuavilorApps276;
                        // The next nation's name fills the change-store format.
                        message = string.Format(StringResource.CChangeCountryMsg, nextNationArgs.NextNationName);
                        msgBoxImage = MessageBoxImage.Asterisk;
                    }
                    break;
                case AStoreMessageBoxEx.ConflictAcount:
                    var conflictArgs = args as AStoreCurrentAndNextNationArgs;
                    if (conflictArgs != null)
                    {
                        title = StringResource.AQuavilorApps276;
                        // The current and the next nation names fill the conflict format, in that
                        // order.
                        message = string.Format(StringResource.CStoreInformationDescription, conflictArgs.CurrentNationName, conflictArgs.NextNationName);
                        msgBoxImage = MessageBoxImage.Asterisk;
                    }
                    break;
                #endregion Store Related

                #region AndroidAPILevel Related
                // CallbackCheckPlatformVersion opens this case; OK continues the download and
                // Cancel removes it, which is why both buttons are offered.
                case AStoreMessageBoxEx.CheckPlatformVer:
                    var platformVerArgs = args as AStoreCheckPlatformVerArgs;
                    if (platformVerArgs != null)
                    {
                        title = StringResource.AQuavilorApps276;
                        message = string.Format(StringResource.AQuavilorApps258, platformVerArgs.PlatformName, platformVerArgs.PlatformVer);
                        msgBoxButton = MessageBoxButton.OKCancel;
                        msgBoxImage = MessageBoxImage.Asterisk;
                    }
                    break;
                    #endregion AndroidAPILevel Related
            }

            if (postAction == null)
            {
                postAction = delegate (MessageBoxResult result) { };
            }

            this.OpenLayerPopup(LayerPopupName.MessageBox, new AStoreMessageBoxLayerPopupArgs(title, message, msgBoxButton, msgBoxImage, result => { postAction(result); }));
        }

        /// <summary>
        /// Shortcut for popups that take no arguments.
        /// </summary>
        public override void OpenLayerPopup(LayerPopupName popupName)
        {
            OpenLayerPopup(popupName, null);
        }

        /// <summary>
        /// Builds the view model for the named layer popup, sets its layer (PopupType), its style
        /// and, where given, its title, then raises LayerPopupOpen. Nothing opens while the plugin
        /// is blocked, for a name without a case, or when a case needs arguments of a type it did
        /// not receive.
        /// </summary>
        public override void OpenLayerPopup(LayerPopupName popupName, AStoreManagedArgs args)
        {
            if (this._isPluginBlocked)
                return;

            LayerPopupViewModelBase viewModel = null;

            switch (popupName)
            {
                case LayerPopupName.MessageBox:
                    {
                        #region LayerPopup MessageBox
                        // The Ex type is tested first, so Ex arguments always get the constructor
                        // that takes button text, even if the Ex type derives from the plain one.
                        if (args is AStoreMessageBoxLayerPopupExArgs)
                        {
                            AStoreMessageBoxLayerPopupExArgs tmpArgs = args as AStoreMessageBoxLayerPopupExArgs;
                            if (tmpArgs != null)
                            {
                                viewModel = new MessageBoxLayerPopupViewModel(tmpArgs.Message, tmpArgs.ButtonText, tmpArgs.ButtonType, tmpArgs.IconType, tmpArgs.ResultCallback);
                                viewModel.LayerPopupTitle = tmpArgs.Title;
                            }
                        }
                        else if (args is AStoreMessageBoxLayerPopupArgs)
                        {
                            AStoreMessageBoxLayerPopupArgs tmpArgs = args as AStoreMessageBoxLayerPopupArgs;
                            if (tmpArgs != null)
                            {
                                viewModel = new MessageBoxLayerPopupViewModel(tmpArgs.Message, tmpArgs.ButtonType, tmpArgs.IconType, tmpArgs.ResultCallback);
                                viewModel.LayerPopupTitle = tmpArgs.Title;
                            }
                        }

                        // Both message-box kinds share the Top layer and the titled style.
                        if (viewModel != null)
                        {
                            viewModel.PopupType = LayerPopupType.Top;
                            viewModel.PopupStyle = LayerPopupStyle.Title;
                        }
                        #endregion LayerPopup MessageBox
                    }
                    break;
                case LayerPopupName.SourceCodeCopy:
                    {
                        #region LayerPopup SourceCodeCopy
                        var tmpArgs = args as AStoreSimpleArgs;
                        if (tmpArgs != null)
                        {
                            viewModel = new SourceCodeCopyViewModel(tmpArgs.SimpleStringValue);
                            viewModel.PopupType = LayerPopupType.Normal;
                            viewModel.PopupStyle = LayerPopupStyle.Title;
                        }
                        #endregion LayerPopup SourceCodeCopy
                    }
                    break;
                // The terms popup receives the disclaimer state and the current GALSAREN, and uses
                // the Cover layer with no title.
                case LayerPopupName.TermsNConditions:
                    {
                        #region LayerPopup TermsNConditions
                        var tmpArgs = args as AStoreDisclaimerArgs;
                        if (tmpArgs != null)
                        {
                            viewModel = new TermsNConditionsViewModel(tmpArgs.CheckType, CurrentGALSAREN);
                            viewModel.PopupType = LayerPopupType.Cover;
                            viewModel.PopupStyle = LayerPopupStyle.NonTitleFull;
                        }
                        #endregion LayerPopup TermsNConditions
                    }
                    break;
                case LayerPopupName.PropertiesWindow:
                    {
                        #region LayerPopup PropertiesWindow
                        AStoreMyDownPropArgs tmpArgs = args as AStoreMyDownPropArgs;
                        if (tmpArgs != null)
                        {
                            viewModel = new PropertiesWindowViewModel(tmpArgs);
                            viewModel.PopupType = LayerPopupType.Normal;
                            viewModel.PopupStyle = LayerPopupStyle.Title;
                        }
                        #endregion LayerPopup PropertiesWindow
                    }
                    break;
                // Uses the TitleNonClose style. Its arguments are of the same type that
                // DoManagerJob's ContinueAvailPlatform case reads.
                case LayerPopupName.AvailablePlatform:
                    {
                        #region LayerPopup AvailablePlatform
                        viewModel = new AvailablePlatformViewModel(args);
                        viewModel.PopupType = LayerPopupType.Middle;
                        viewModel.LayerPopupTitle = StringResource.SelectPhoneStr;
                        viewModel.PopupStyle = LayerPopupStyle.TitleNonClose;
                        #endregion LayerPopup AvailablePlatform
                    }
                    break;
                case LayerPopupName.Receipt:
                    {
                        #region LayerPopup Receipt
                        viewModel = new ReceiptViewModel(args);
                        viewModel.PopupType = LayerPopupType.Normal;
                        viewModel.PopupStyle = LayerPopupStyle.Title;
                        #endregion LayerPopup Receipt
                    }
                    break;
                case LayerPopupName.EmailRecommended:
                    {
                        #region LayerPopup EmailRecommended
                        viewModel = new EmailRecommendedViewModel(args);
                        viewModel.PopupType = LayerPopupType.Normal;
                        viewModel.PopupStyle = LayerPopupStyle.Title;
                        #endregion LayerPopup EmailRecommended
                    }
                    break;
                case LayerPopupName.EmailMessageBox:
                    {
                        #region LayerPopup EmailMessageBox
                        viewModel = new EmailMessageBoxViewModel(args);
                        viewModel.PopupType = LayerPopupType.Normal;
                        viewModel.PopupStyle = LayerPopupStyle.Title;
                        #endregion LayerPopup EmailMessageBox
                    }
                    break;
                case LayerPopupName.ViewEligibleItems:
                    {
                        #region LayerPopup ViewEligibleItems
                        viewModel = new ViewEligibleItemsViewModel(args);
                        viewModel.PopupType = LayerPopupType.Normal;
                        viewModel.PopupStyle = LayerPopupStyle.Title;
                        #endregion LayerPopup ViewEligibleItems
                    }
                    break;
                case LayerPopupName.SignIn:
                    {
                        #region LayerPopup SignIn
                        viewModel = new SignInViewModel(args);
                        viewModel.LayerPopupTitle = StringResource.SignInStr;
                        viewModel.PopupType = LayerPopupType.Normal;
                        viewModel.PopupStyle = LayerPopupStyle.Title;
                        #endregion LayerPopup SignIn
                    }
                    break;
                case LayerPopupName.CurrentStore:
                    {
                        #region LayerPopup CurrentStore
                        viewModel = new CurrentStoreViewModel();
                        viewModel.LayerPopupTitle = StringResource.SettingCurrentStoreStr;
                        viewModel.PopupType = LayerPopupType.Normal;
                        viewModel.PopupStyle = LayerPopupStyle.Title;
                        #endregion LayerPopup CurrentStore
                    }
                    break;

                // The name-verification view model is built from whichever of five argument types
                // arrived. Each supplies a callback plus its own payload: a product, an argument
                // object or a product list.
                case LayerPopupName.Authentication:
                    if (args is AStoreNameAuthForPurchaseArgs)
                    {
                        var tmpArgs = args as AStoreNameAuthForPurchaseArgs;
                        viewModel = new AuthenticationViewModel(tmpArgs.Callback, tmpArgs.CurrentProduct);
                    }
                    else if (args is AStoreNameAuthArgs)
                    {
                        var tmpArgs = args as AStoreNameAuthArgs;
                        viewModel = new AuthenticationViewModel(tmpArgs.Callback, tmpArgs.Arg);
                    }
                    else if (args is AStoreNameAuthForBulkDownloadArgs)
                    {
                        var tmpArgs = args as AStoreNameAuthForBulkDownloadArgs;
                        viewModel = new AuthenticationViewModel(tmpArgs.Callback, tmpArgs.ProductList);
                    }
                    else if (args is AStoreNameAuthForAddWishListArgs)
                    {
                        var tmpArgs = args as AStoreNameAuthForAddWishListArgs;
                        viewModel = new AuthenticationViewModel(tmpArgs.Callback, tmpArgs.Arg);
                    }
                    else if (args is AStoreNameAuthForGoDetailArgs)
                    {
                        var tmpArgs = args as AStoreNameAuthForGoDetailArgs;
                        viewModel = new AuthenticationViewModel(tmpArgs.Callback, tmpArgs.Arg);
                    }

                    viewModel.LayerPopupTitle = StringResource.AQuavilorApps330;
                    viewModel.PopupType = LayerPopupType.Middle;
                    viewModel.PopupStyle = LayerPopupStyle.Title;
                    break;

                // With an empty NotificationType, the same arguments go on to the Promotion popup
                // in a nested call. This call leaves its own view model null, so only one
                // LayerPopupOpen is raised.
                case LayerPopupName.Notification:
                    var noticeArgs = args as NoticeRequestArgs;
                    if (noticeArgs.NotificationType != string.Empty)
                    {
                        viewModel = new NoticeViewModel(noticeArgs);
                        viewModel.LayerPopupTitle = StringResource.NoticeStr;
                        viewModel.PopupStyle = LayerPopupStyle.Title;
                        viewModel.PopupType = LayerPopupType.Normal;
                    }
                    else
                    {
                        OpenLayerPopup(LayerPopupName.Promotion, noticeArgs);
                    }
                    break;

                // A promotion opens only when PromotionType is not empty; otherwise nothing is
                // shown.
                case LayerPopupName.Promotion:
                    var promotionArgs = args as NoticeRequestArgs;
                    if (promotionArgs.PromotionType != string.Empty)
                    {
                        viewModel = new PromotionViewModel(promotionArgs);
                        viewModel.PopupType = LayerPopupType.Normal;
                        viewModel.PopupStyle = LayerPopupStyle.Promotion;
                    }
                    break;

                case LayerPopupName.AboutAppsForMe:
                    viewModel = new AboutAppsForMeViewModel();
                    viewModel.LayerPopupTitle = StringResource.AQuavilorApps392;
                    viewModel.PopupType = LayerPopupType.Normal;
                    viewModel.PopupStyle = LayerPopupStyle.Title;
                    break;
                case LayerPopupName.AboutTnP:
                    viewModel = new AboutTnpViewModel();
                    viewModel.LayerPopupTitle = StringResource.AQuavilorApps378;
                    viewModel.PopupType = LayerPopupType.Normal;
                    viewModel.PopupStyle = LayerPopupStyle.Title;
                    break;
                case LayerPopupName.AppsForMe:
                    viewModel = new AppsForMeUseAgreeViewModel();
                    viewModel.LayerPopupTitle = StringResource.AQuavilorApps339;
                    viewModel.PopupType = LayerPopupType.Normal;
                    viewModel.PopupStyle = LayerPopupStyle.Title;
                    break;
                // The payment view model depends on the store: one class for the Korea constant,
                // one for China and a default one for every other GALSAREN. All three share the
                // same title, layer and style.
                case LayerPopupName.PurchasePayment:
                    switch (CurrentGALSAREN)
                    {
                        case AXMLSTRING.GALSAREN.Korea:
                            viewModel = new PurchasePaymentKrViewModel(args);
                            break;
                        case AXMLSTRING.GALSAREN.China:
                            viewModel = new PurchasePaymentCnViewModel(args);
                            break;
                        default:
                            viewModel = new PurchasePaymentViewModel(args);
                            break;
                    }
                    viewModel.LayerPopupTitle = StringResource.CPurchaseNPayment;
                    viewModel.PopupType = LayerPopupType.Normal;
                    viewModel.PopupStyle = LayerPopupStyle.Title;
                    break;
                case LayerPopupName.QrCodeGenerator:
                    viewModel = new QrCodeGeneratorViewModel(args);
                    viewModel.LayerPopupTitle = StringResource.AQuavilorApps494;
                    viewModel.PopupType = LayerPopupType.Normal;
                    viewModel.PopupStyle = LayerPopupStyle.Title;
                    break;
                // DeliveryObject is cast to AndroidGuidPopupType for the view model.
                // CheckAndroidVersionSetting passes DEVICE_CONNECTED.
                case LayerPopupName.AboutAndroidPhone:
                    var objArgs = args as AStoreObjectArgs;
                    if (objArgs != null && objArgs.DeliveryObject != null)
                    {
                        viewModel = new AboutAndroidPhoneViewModel((AndroidGuidPopupType)objArgs.DeliveryObject);
                        viewModel.LayerPopupTitle = StringResource.AQuavilorApps488;
                        viewModel.PopupType = LayerPopupType.Middle;
                        viewModel.PopupStyle = LayerPopupStyle.Title;
                    }
                    break;

                case LayerPopupName.AboutBulkDownload:
                    viewModel = new AboutBulkDownloadViewModel();
                    viewModel.LayerPopupTitle = StringResource.AQuavilorApps276;
                    viewModel.PopupType = LayerPopupType.Normal;
                    viewModel.PopupStyle = LayerPopupStyle.Title;
                    break;

                case LayerPopupName.AndroidVersionInput:
                    viewModel = new AndroidVersionInputViewModel(args);
                    viewModel.LayerPopupTitle = StringResource.AQuavilorApps516;
                    viewModel.PopupType = LayerPopupType.Middle;
                    viewModel.PopupStyle = LayerPopupStyle.TitleNonClose;
                    break;

                case LayerPopupName.EmailReSend:
                    var emailReSendArgs = args as AStoreSimpleArgs;
                    if (emailReSendArgs != null)
                    {
                        // The resend view model receives the string value and this manager.
                        viewModel = new EmailReSendViewModel(emailReSendArgs.SimpleStringValue, this);
                        viewModel.LayerPopupTitle = StringResource.AQuavilorApps594;
                        viewModel.PopupType = LayerPopupType.Normal;
                        viewModel.PopupStyle = LayerPopupStyle.Title;
                    }
                    break;

                case LayerPopupName.SellerInformation:
                    viewModel = new SellerInformationViewModel(args);
                    viewModel.PopupType = LayerPopupType.Normal;
                    viewModel.PopupStyle = LayerPopupStyle.Title;     
                    break;
            }

            // Only a view model that was actually built is announced.
            if (viewModel != null)
            {
                this.ShootLayerPopupOpened(new LayerPopupArgs(popupName, viewModel));
            }

        }

        /// <summary>
        /// Closing only raises LayerPopupClose with the layer type. Nothing about open popups is
        /// tracked here.
        /// </summary>
        public override void CloseLayerPopup(LayerPopupType popupType)
        {
            this.ShootLayerPopupClosed(popupType);
        }

        public override void OpenFlashFrame(FlashFrameName flashFrameName)
        {
            OpenFlashFrame(flashFrameName, null);
        }

        /// <summary>
        /// Maps a flash frame name to a new view model and raises FlashFrameOpen. Names without a
        /// case open nothing. Only ErrorCase and Parking use args.
        /// </summary>
        public override void OpenFlashFrame(FlashFrameName flashFrameName, AStoreManagedArgs args)
        {
            StoreViewModelBase viewModel = null;

            switch (flashFrameName)
            {
                case FlashFrameName.PluginUpdate:
                    viewModel = new AppsUpdateViewModel();
                    break;

                case FlashFrameName.PreparingService:
                    viewModel = new PreparingForServiceViewModel();
                    break;

                case FlashFrameName.SelectCountryStore:
                    viewModel = new InitCurrentStoreViewModel();
                    break;

                case FlashFrameName.ErrorCase:
                    viewModel = new ErrorCaseViewModel(args);
                    break;

                case FlashFrameName.Parking:
                    viewModel = new ParkingViewModel(args);
                    break;

                case FlashFrameName.CheckUpdate:
                    viewModel = new CheckUpdateViewModel();
                    break;
            }

            if (viewModel != null)
            {
                this.ShootFlashFrameOpened(viewModel);
            }
        }

        public override void CloseFlashFrame()
        {
            this.ShootFlashFrameClosed();
        }

        /// <summary>
        /// Overload chain: the main window is the default owner, and the dialog is modal with no
        /// arguments.
        /// </summary>
        public override void Popup(PopupName popupName)
        {
            this.Popup(popupName, Application.Current.MainWindow);
        }

        /// <summary>
        /// Arguments go to the main window with modal set to true.
        /// </summary>
        public override void Popup(PopupName popupName, AStoreManagedArgs args)
        {
            this.Popup(popupName, Application.Current.MainWindow, true, args);
        }

        public void Popup(PopupName popupName, FrameworkElement owner)
        {
            this.Popup(popupName, owner, true);
        }

        public void Popup(PopupName popupName, FrameworkElement owner, bool isModal)
        {
            this.Popup(popupName, owner, isModal, null);
        }

        /// <summary>
        /// Builds the dialog content for the named popup and shows it in a popup frame over the
        /// main window with the chosen title. Nothing opens when no control was built, as happens
        /// in each case whose arguments have the wrong type. isResizable starts true, and the
        /// progress, delete and device-selection dialogs turn it off.
        /// </summary>
        public void Popup(PopupName popupName, FrameworkElement owner, bool isModal, AStoreManagedArgs args)
        {
            System.Windows.Controls.UserControl popupControl = null;
            string popupTitleString = null;
            bool isResizable = true;

            switch (popupName)
            {
                case PopupName.SignInODCMember:
                    {
                        // The seller sign-up control needs AStoreOtherChannelArgs and receives
                        // this manager.
                        var tmpArgs = args as AStoreOtherChannelArgs;
                        if (tmpArgs != null)
                        {
                            var tmpControl = new Kies.Plugin.AStore.Views.Dialogs.SellerMemberSignUp(this, tmpArgs);
                            popupControl = tmpControl;
                            popupTitleString = StringResource.CAdditionalInfo;
                        }
                    }
                    break;
                case PopupName.CardSetting:
                    // The card-setting dialog is a browsing control that gets the current
                    // GALSAREN, the server domain and the session cookie. Two argument types lead
                    // to two different setups. Any exception, such as a malformed address given to
                    // new Uri, is logged and drops the dialog.
                    try
                    {
                        //CreditCardRegistration
                        var tmpArgs = args as AStoreUrlArgs;
                        if (tmpArgs != null)
                        {
                            var tmpControl = new Kies.Plugin.AStore.Views.Dialogs.AStorePopupBrowsing(CurrentGALSAREN, WebDataEngine.CurrentServerDomain, WebDataEngine.SessionCookie);
                            popupControl = tmpControl;
                            // Only the first non-null view model in this order is given to the
                            // control: member profile, purchase payment, Korean purchase payment,
                            // then modify profile.
                            if (tmpArgs.MemberProfileVM != null)
                            {
                                tmpControl.MemberProfileVM = tmpArgs.MemberProfileVM;
                            }
                            else if (tmpArgs.PurchasePaymentVM != null)
                            {
                                tmpControl.PurchasePaymentVM = tmpArgs.PurchasePaymentVM;
                            }
                            else if (tmpArgs.PurchasePaymentKrVM != null)
                            {
                                tmpControl.PurchaesPaymentKrVM = tmpArgs.PurchasePaymentKrVM;
                            }
                            else if (tmpArgs.ModifyMemberProfileVM != null)
                            {
                                tmpControl.ModifyMemberProfileVM = tmpArgs.ModifyMemberProfileVM;
                            }
                            string uriStr = tmpArgs.Url;
                            tmpControl.UriSource = new Uri(uriStr);
                            // The title depends on GALSAREN. The literal compared here, the Korea
                            // constant and every other store each get their own string.
                            if (CurrentGALSAREN == "432")
                            {
                                popupTitleString = StringResource.AQuavilorApps512;
                            }
                            else if (CurrentGALSAREN == AXMLSTRING.GALSAREN.Korea)
                            {
                                popupTitleString = StringResource.AQuavilorApps579;
                            }
                            else
                            {
                                popupTitleString = StringResource.CreditCardSettingStr;
                            }
                        }
                        //CreditCardRegistrationProcess
                        var processArgs = args as AStoreCreditCardSettingProcessArgs;
                        // Registration-process arguments add the request ID and the success and
                        // cancel callbacks, and load PGUri instead of Url. The Korea store gets an
                        // empty title in this variant.
                        if (processArgs != null)
                        {
                            var tmpControl = new Kies.Plugin.AStore.Views.Dialogs.AStorePopupBrowsing(CurrentGALSAREN, WebDataEngine.CurrentServerDomain, WebDataEngine.SessionCookie,
                                                                            processArgs.itemReqeustID, processArgs.SuccessCallback, processArgs.CancelCallback);
                            popupControl = tmpControl;

                            if (CurrentGALSAREN == "432")
                            {
                                popupTitleString = StringResource.AQuavilorApps512;
                            }
                            else if (CurrentGALSAREN == AXMLSTRING.GALSAREN.Korea)
                            {
                                popupTitleString = string.Empty; 
                            }
                            else
                            {
                                popupTitleString = StringResource.CreditCardSettingStr;
                            }
                            string uriStr = processArgs.PGUri;
                            tmpControl.UriSource = new Uri(uriStr);
                        }
                    }
                    catch (Exception e)
                    {
                        AStoreLogger.Error(String.Format("{0}\n{1}", e.Message, e.StackTrace));
                        popupControl = null;
                    }
                    break;
                case PopupName.ProgressPopup:
                    {
                        var tmpArgs = args as AStoreProgressPopupArgs;
                        if (tmpArgs != null)
                        {
                            // The install progress dialog also receives the device engine and has
                            // a fixed size.
                            var tmpControl = new ProgressPopup(this, tmpArgs, _deviceEngine);
                            popupControl = tmpControl;
                            popupTitleString = StringResource.InstallingStr;
                            isResizable = false;
                        }
                    }
                    break;
                case PopupName.ProgressPopupForWebDownload:
                    {
                        var tmpArgs = args as AStoreWebDownloadProgressPopupArgs;
                        // The web-download progress dialog opens only while a device is connected.
                        // Otherwise the job shows nothing.
                        if (tmpArgs != null && Utils.AStoreDeviceEngineUtil.IsDeviceConnected())
                        {
                            var tmpControl = new ProgressPopup(this, tmpArgs);
                            popupControl = tmpControl;
                            popupTitleString = StringResource.CDownloading;
                            isResizable = false;
                        }
                    }
                    break;
                case PopupName.MyDownDeleteApps:
                    {
                        var tmpArgs = args as AStoreMyDownDeleteArgs;
                        if (tmpArgs != null)
                        {
                            var tmpControl = new RemoveAppsProgressPopup(this, tmpArgs);
                            popupControl = tmpControl;
                            popupTitleString = StringResource.CDelAppsTitle;
                            isResizable = false;
                        }
                    }
                    break;
                case PopupName.DeviceSelection:
                    {
                        var tmpArgs = args as AStoreDeviceSelectionArgs;
                        if (tmpArgs != null)
                        {
                            var tmpControl = new SelectDefaultPhone(this, tmpArgs);
                            popupControl = tmpControl;
                            popupTitleString = StringResource.SelectPhoneStr;
                            isResizable = false;
                        }
                    }
                    break;
                case PopupName.CheckingAccount:
                    {
                        var tmpControl = new CheckingAccount(this, args);
                        popupControl = tmpControl;
                        popupTitleString = StringResource.AQuavilorApps181;
                    }
                    break;
                case PopupName.PrePaidCardSetting:
                    {
                        var tmpControl = new PrePaidCardSetting(this, args);
                        popupControl = tmpControl;
                        popupTitleString = StringResource.AQuavilorApps198;
                    }
                    break;
                // Name verification always uses a browsing control given the caller's callback and
                // loaded with the name-check page for a user email. The argument type picks the
                // payload. AStoreNameAuthArgs takes the email from its own Arg, and every other
                // type uses CurrentEMailID.
                case PopupName.NameCheck:
                    try
                    {
                        if (args is AStoreNameAuthForPurchaseArgs)
                        {
                            var tmpArgs = args as AStoreNameAuthForPurchaseArgs;
                            if (tmpArgs != null)
                            {
                                var tmpControl = new AStorePopupBrowsing(this, tmpArgs.Callback, tmpArgs.CurrentProduct);
                                popupControl = tmpControl;
                                tmpControl.UriSource = new Uri(string.Format("https://apps.store.example/mercury/nice/selectNice.as?COUNTRY_CODE=KOR&emailID={0}&channelCD=1", CurrentEMailID));
                            }
                        }
                        else if (args is AStoreNameAuthArgs)
                        {
                            var tmpArgs = args as AStoreNameAuthArgs;
                            if (tmpArgs != null)
                            {
                                var tmpControl = new AStorePopupBrowsing(this, tmpArgs.Callback, tmpArgs.Arg);
                                popupControl = tmpControl;
                                tmpControl.UriSource = new Uri(string.Format("https://apps.store.example/mercury/nice/selectNice.as?COUNTRY_CODE=KOR&emailID={0}&channelCD=1", tmpArgs.Arg.emailId));
                            }
                        }
                        else if (args is AStoreNameAuthForBulkDownloadArgs)
                        {
                            var tmpArgs = args as AStoreNameAuthForBulkDownloadArgs;
                            if (tmpArgs != null)
                            {
                                var tmpControl = new AStorePopupBrowsing(this, tmpArgs.Callback, tmpArgs.ProductList);
                                popupControl = tmpControl;
                                tmpControl.UriSource = new Uri(string.Format("https://apps.store.example/mercury/nice/selectNice.as?COUNTRY_CODE=KOR&emailID={0}&channelCD=1", CurrentEMailID));
                            }
                        }
                        else if (args is AStoreNameAuthForAddWishListArgs)
                        {
                            var tmpArgs = args as AStoreNameAuthForAddWishListArgs;
                            if (tmpArgs != null)
                            {
                                // The wish-list variant passes an extra false to the control.
                                var tmpControl = new AStorePopupBrowsing(this, tmpArgs.Callback, tmpArgs.Arg, false);
                                popupControl = tmpControl;
                                tmpControl.UriSource = new Uri(string.Format("https://apps.store.example/mercury/nice/selectNice.as?COUNTRY_CODE=KOR&emailID={0}&channelCD=1", CurrentEMailID));
                            }
                        }
                        else if (args is AStoreNameAuthForGoDetailArgs)
                        {
                            var tmpArgs = args as AStoreNameAuthForGoDetailArgs;
                            if (tmpArgs != null)
                            {
                                var tmpControl = new AStorePopupBrowsing(this, tmpArgs.Callback, tmpArgs.Arg);
                                popupControl = tmpControl;
                                tmpControl.UriSource = new Uri(string.Format("https://apps.store.example/mercury/nice/selectNice.as?COUNTRY_CODE=KOR&emailID={0}&channelCD=1", CurrentEMailID));
                            }
                        }
                        popupTitleString = StringResource.AQuavilorApps330;
                    }
                    catch (Exception e)
                    {
                        AStoreLogger.Error(String.Format("{0}\n{1}", e.Message, e.StackTrace));
                        popupControl = null;
                    }
                    break;
                case PopupName.NoRegisteredPhone:
                    // NoRegisteredPhone is listed but shows nothing.
                    break;
                default:
                    popupControl = null;
                    break;
            }

            if (popupControl != null)
            {
                Kies.UI.Dialogs.KiesPopupFrame.Show(Application.Current.MainWindow, popupControl, popupTitleString, isResizable);
            }
        }

        // Converts a device group to specific device ids
        public string GetAvailDeviceID(string availableDeviceGrp)
        {
            // Turns a product's group text into a readable device list.
            string retStr = string.Empty;

            // When the selected phone's group ID occurs in availableDeviceGrp, only that phone is
            // returned, as "Name(ID)". For example, with device D7 selected and no name stored for
            // D7, the result is "D7(D7)". Matching uses string Contains on the whole group text.
            if (!string.IsNullOrEmpty(this.CurrentSelectedDeviceGrpID) && availableDeviceGrp.Contains(this.CurrentSelectedDeviceGrpID))
            {
                retStr = string.Format("{0}({1})", GetDeviceNameFromDeviceID(this.CurrentSelectedDeviceID), this.CurrentSelectedDeviceID);
            }
            else
            {
                if (string.IsNullOrEmpty(availableDeviceGrp))
                {
                    return string.Empty;
                }

                // Otherwise, each known group whose ID occurs in the text adds every one of its
                // devices. A device with its own name is written as "Name(ID), ". A device without
                // one is written as the name looked up from its ID, followed by ", ". Any
                // exception stops the conversion, and the raw group text is used.
                try
                {
                    foreach (var item in this._deviceGroupList)
                    {
                        if (availableDeviceGrp.Contains(item.DeviceGroupId))
                        {
                            foreach (var device in item.DeviceList)
                            {
                                if (string.IsNullOrEmpty(device.DeviceName))
                                {
                                    retStr += string.Format("{0}, ", GetDeviceNameFromDeviceID(device.DeviceId));
                                }
                                else
                                {
                                    retStr += string.Format("{0}({1}), ", device.DeviceName, device.DeviceId);
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    AStoreLogger.Error("[AStoreManager] An exception has occurred while converting availableDeviceGrp!", e);
                    retStr = availableDeviceGrp;
                }
            }

            // Nothing matched, so the caller gets the group text unchanged.
            if (string.IsNullOrEmpty(retStr))
            {
                retStr = availableDeviceGrp;
            }

            // Removes the trailing separator. "Alpha(A1), Beta, " becomes "Alpha(A1), Beta," after
            // Trim, and then "Alpha(A1), Beta" once the last comma is removed.
            retStr = retStr.Trim();
            if (!string.IsNullOrEmpty(retStr) && retStr.EndsWith(","))
            {
                retStr = retStr.Remove(retStr.LastIndexOf(","), 1).Trim();
            }

            return retStr;
        }

        /// <summary>
        /// Returns the platform of the first device in the first group that has exactly this ID and
        /// a non-empty device list. An unknown ID, empty groups or an exception give an empty
        /// string.
        /// </summary>
        public string GetDevicePlatformFromDeviceGroupId(string deviceGroupId)
        {
            string retStr = string.Empty;

            try
            {
                foreach (var item in this._deviceGroupList)
                {
                    if (deviceGroupId == item.DeviceGroupId)
                    {
                        if (item.DeviceList != null && item.DeviceList.Count > 0)
                        {
                            retStr = item.DeviceList[0].DevicePlatform;
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreManager] An exception has occurred while find device platform!", e);
            }

            return retStr;
        }

        public void RefreshMyDownloads()
        {
            // RequestModelService also calls this for the My Downloads view model, instead of a
            // server request.
            base.RefreshMyDownloads();
        }

        public override void RefreshMyDownloadsForLimited()
        {
            base.RefreshMyDownloadsForLimited();
        }

        /// <summary>
        /// Falls back to the ID itself when no name is stored, so callers always get a printable
        /// value.
        /// </summary>
        public override string GetDeviceNameFromDeviceID(string deviceId)
        {
            string retStr = deviceId;

            if (this._deviceNameDic.ContainsKey(deviceId))
            {
                retStr = this._deviceNameDic[deviceId];
            }

            return retStr;
        }

        /// <summary>
        /// Both out values start empty and stay empty for a null or empty ID, an unknown ID or an
        /// exception. IDs are compared case-insensitively through ToUpperInvariant, and the first
        /// matching device wins.
        /// </summary>
        public override void GetDevicePlatformVerFromStoreCommon(string deviceId, out string platform, out string platformVer)
        {
            platform = string.Empty;
            platformVer = string.Empty;

            if (string.IsNullOrEmpty(deviceId))
                return;

            try
            {
                foreach (var group in this._deviceGroupList)
                {
                    foreach (var device in group.DeviceList)
                    {
                        if (device.DeviceId.ToUpperInvariant() == deviceId.ToUpperInvariant())
                        {
                            platform = device.DevicePlatform;
                            platformVer = device.DevicePlatformVer;
                            // A one-character version for the platform compared here is widened to
                            // one decimal place, so "2" becomes "2.0".
                            if (platform.ToLowerInvariant() == "BADA".ToLowerInvariant() && platformVer.Length == 1)
                                platformVer = platformVer + ".0";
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

        public string GetLanguageCodeFromKies()
        {
            return this.GetKiesLanguageCode;
        }

        public void DoSideloadingCancel()
        {
            // Cancels the current sideloading in the device engine.
            this._deviceEngine.SideloadingCancel();
        }

        /// <summary>
        /// True when any key in the download list or the install list belongs to a download status
        /// item whose status AStoreUtil.IsActiveItem accepts. Each key rescans the whole status
        /// list, so the cost grows with both list sizes.
        /// </summary>
        public bool IsExistProgressingItem()
        {
            foreach (var itemInDownloadList in this._downloadList)
            {
                foreach (var item in Commons.DownloadManager.GetAllItemList(DownloadManagerType.DownloadStatus))
                {
                    if (itemInDownloadList.Key == item.Key && AStoreUtil.IsActiveItem(item.Status))
                    {
                        return true;
                    }
                }
            }

            foreach (var itemInInstallList in this._installList)
            {
                foreach (var item in Commons.DownloadManager.GetAllItemList(DownloadManagerType.DownloadStatus))
                {
                    if (itemInInstallList.Key == item.Key && AStoreUtil.IsActiveItem(item.Status))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Only the first install item with the key is removed. Returning right away also ends the
        /// loop over _installList once the removal has happened.
        /// </summary>
        public void RemoveInstallItemFromKey(string key)
        {
            foreach (var item in this._installList)
            {
                if (item.Key == key)
                {
                    this.RemoveInstallItem(item);
                    return;
                }
            }
        }

        public string GetDeviceIMEI()
        {
            return Utils.AStoreDeviceEngineUtil.GetConnectedDeviceIMEI(true);
        }

        public string GetDeviceID()
        {
            return Utils.AStoreDeviceEngineUtil.GetConnectedDeviceID();
        }

        public bool IsDeviceConnected()
        {
            return Utils.AStoreDeviceEngineUtil.IsDeviceConnected();
        }

        public void AddDownloadItemFromPopup(DownloadStatusItem item, string downUri, bool isOnlyDownload)
        {
            this.AddDownloadItem(item, downUri, isOnlyDownload);
        }

        public void CancelDownloadPackage(string key)
        {
            base.CancelDownloadPackage(key);
        }

        public void CancelCurrentSideloadingItemFromProgressPopup()
        {
            this.CancelCurrentWmSideloadingItem();
        }

        /// <summary>
        /// Removes the first status item for this product that is still Ready, from both lists.
        /// Items past Ready are kept.
        /// </summary>
        public void RemoveDownloadStatusItemFromSignIn(string productId)
        {
            foreach (var item in Commons.DownloadManager.GetAllItemList(DownloadManagerType.DownloadStatus))
            {
                if (item.ProductId == productId && item.Status == SideLoadingStatus.Ready)
                {
                    Commons.DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.Both, false);
                    break;
                }
            }
        }

        /// <summary>
        /// Calls the base overload with the connected device's IMEI (requested with false), the
        /// current email ID, the device group and the platform version.
        /// </summary>
        public override void RefreshUpdateNotInstalledCount(out int updateCount, out int notInstalledCount)
        {
            this.RefreshUpdateNotInstalledCount(out updateCount, out notInstalledCount,
                                                Utils.AStoreDeviceEngineUtil.GetConnectedDeviceIMEI(false), CurrentEMailID,
                                                Utils.AStoreDeviceEngineUtil.GetConnectedDeviceGrpID(), Utils.AStoreDeviceEngineUtil.GetConnectedPlatformVersion());
        }

        /// <summary>
        /// Runs only when the device util reports an Android device, and makes sure such a device
        /// has a platform version. A version reported by the device is used as it is. A version
        /// stored earlier for the same IMEI is reused for under 90 days. Otherwise the
        /// AndroidVersionInput popup asks for it and carries postAction. The guide popup opens
        /// unless IsCheckedAndroidPopupConnect is set.
        /// </summary>
        public override void CheckAndroidVersionSetting(Action postAction)
        {
            if (Utils.AStoreDeviceEngineUtil.IsAndroidDevice())
            {
                if (!string.IsNullOrEmpty(Utils.AStoreDeviceEngineUtil.GetConnectedPlatformVersion()))
                {
                    AStoreLogger.Information(string.Format("[AStoreManager] API Level of connected device : {0}", Utils.AStoreDeviceEngineUtil.GetConnectedPlatformVersion()));
                    if (!Settings.Default.IsCheckedAndroidPopupConnect)
                    {
                        this.OpenLayerPopup(LayerPopupName.AboutAndroidPhone, new AStoreObjectArgs(AndroidGuidPopupType.DEVICE_CONNECTED));
                    }
                }

                else
                {
                    // The stored date is read as eight digits: four for the year, two for the
                    // month and two for the day. A shorter value or a different stored IMEI leads
                    // straight to the input popup.
                    if (Settings.Default.AndroidStoredIMEI == Utils.AStoreDeviceEngineUtil.GetConnectedDeviceIMEI() &&
                        !string.IsNullOrEmpty(Settings.Default.AndroidStoredDate) && Settings.Default.AndroidStoredDate.Length >= 8)
                    {
                        int year = int.Parse(Settings.Default.AndroidStoredDate.Substring(0, 4));
                        int month = int.Parse(Settings.Default.AndroidStoredDate.Substring(4, 2));
                        int day = int.Parse(Settings.Default.AndroidStoredDate.Substring(6, 2));

                        DateTime prevDate = new DateTime(year, month, day);
                        TimeSpan ts = DateTime.Now - prevDate;
                        // ts.Days counts whole days. An entry 89 days and some hours old is still
                        // reused, while one 90 days old sends the user back to the input popup.
                        if (ts.Days < 90)
                        {
                            // The stored API level becomes both the selected device's version and
                            // the device util's connected version. My Downloads is then refreshed
                            // with it.
                            this.CurrentSelectedDevicePlatformVer = Settings.Default.AndroidStoredApiLevel;
                            Utils.AStoreDeviceEngineUtil.SetConnectedPlatformVersion(this.CurrentSelectedDevicePlatformVer);
                            this.RefreshMyDownloads();

                            if (!Settings.Default.IsCheckedAndroidPopupConnect)
                            {
                                this.OpenLayerPopup(LayerPopupName.AboutAndroidPhone, new AStoreObjectArgs(AndroidGuidPopupType.DEVICE_CONNECTED));
                            }
                        }
                        else
                        {
                            this.OpenLayerPopup(LayerPopupName.AndroidVersionInput, new AStoreObjectArgs(postAction));
                        }
                    }

                    else
                    {
                        this.OpenLayerPopup(LayerPopupName.AndroidVersionInput, new AStoreObjectArgs(postAction));
                    }
                }
            }
        }

        /// <summary>
        /// Returns the request ID from RequestService. DoBuy stores the same kind of value on a
        /// download item as its hash code.
        /// </summary>
        public int RequestJob(AStoreServiceRequest requestType,
                        Action<int, System.Xml.Linq.XDocument, object> responseXDoc,
                        AStoreRequestArgs requestArgs)
        {
            return this.RequestJob(requestType, responseXDoc, requestArgs, null);
        }

        public int RequestJob(AStoreServiceRequest requestType,
                        Action<int, System.Xml.Linq.XDocument, object> responseXDoc,
                        AStoreRequestArgs requestArgs, object obj)
        {
            return this.RequestService(requestType, responseXDoc, requestArgs, obj);
        }

        /// <summary>
        /// Only the free argument subtype is handled. It becomes a FreeMode waiting item holding
        /// the status item found by its key, and ShootWaitingItem then processes the waiting list.
        /// </summary>
        public void DoTryPurchaseJob(AStorePurchaseCompleteRequestArgs args)
        {
            var freeRequestArgs = args as AStoreFreePurchaseCompleteRequestArgs;
            if (freeRequestArgs != null)
            {
                DownloadStatusItem item = Commons.DownloadManager.GetItemFromKey(freeRequestArgs.GetItemKey, DownloadManagerType.DownloadStatus);
                AStoreWaitingItem waitingItem = new AStoreWaitingItem(freeRequestArgs, WaitingItemMode.FreeMode, item);
                _downWaitingList2.Add(waitingItem);
                this.ShootWaitingItem();
            }
        }

        /// <summary>
        /// Queues a paid purchase as a PaidMode waiting item after the adjustments below. Other
        /// argument types are ignored.
        /// </summary>
        public void DoPaidPurchaseJob(AStorePurchaseCompleteRequestArgs args)
        {
            var paidRequestArgs = args as AStorePaidPurchaseCompleteRequestArgs;
            if (paidRequestArgs != null)
            {
                DownloadStatusItem item = Commons.DownloadManager.GetItemFromKey(paidRequestArgs.GetItemKey, DownloadManagerType.DownloadStatus);

                // Supports 100% discount
                if (paidRequestArgs.IsFullDiscounted)
                {
                    // A fully discounted purchase is downloaded as a free one: both the item's
                    // FreeYn and the arguments' FreeTrialDownYn are set.
                    item.FreeYn = true;
                    paidRequestArgs.FreeTrialDownYn = "true";
                }

                DownloadStatusItem retItem;
                // For a purchase with a rental term, a previous local record of the product is
                // deleted from local data and from both download lists before the new one is
                // queued.
                if (!String.IsNullOrEmpty(paidRequestArgs.RentalTerm))
                {
                    retItem = this._localDataEngine.GetDownloadItemFromLocalData(item, false, false);
                    if (retItem != null)
                    {
                        this._localDataEngine.DeleteAppFromLocalData(retItem);
                        Commons.DownloadManager.RemoveDownloadItem(retItem.Key, DownloadManagerType.Both, true);
                    }
                }

                // The arguments are also kept in __pendingPurchaseJobArg.
                this.__pendingPurchaseJobArg = paidRequestArgs;

                AStoreWaitingItem waitingItem = new AStoreWaitingItem(paidRequestArgs, WaitingItemMode.PaidMode, item);
                _downWaitingList2.Add(waitingItem);
                this.ShootWaitingItem();
            }
        }

        public void DoInicisPurchaseJob(string shopId, string orderId, string productId, string userId)
        {
            DoDownloadProcessInicis(shopId, orderId, productId, userId);
        }

        public void RequestQuavilorDRM(string url, string data, Action<int, System.Xml.Linq.XDocument, object> callback)
        {
            base.RequestQuavilorDRM(url, data, callback);
        }

        public override void ChangeTab(AStoreTabTypes tabType)
        {
            // Only raises TabChanging. Nothing changes here when no handler is attached.
            if (this.TabChanging != null)
            {
                this.TabChanging(this, new ChangingTabArgs(tabType));
            }
        }

        /// <summary>
        /// Sets the blocked flag first, then closes the four layer types. OpenLayerPopup checks the
        /// flag, so from here on no layer popup or message box opens. Popup dialogs and flash
        /// frames do not check it.
        /// </summary>
        public void BlockPlugin()
        {
            this._isPluginBlocked = true;
            CloseLayerPopup(LayerPopupType.Middle);
            CloseLayerPopup(LayerPopupType.Normal);
            CloseLayerPopup(LayerPopupType.Top);
            CloseLayerPopup(LayerPopupType.Cover);
        }

        public bool GetIsPluginBlocked()
        {
            return this._isPluginBlocked;
        }

        /// <summary>
        /// Tells whether a new item would clash with work already in progress. The answer is true
        /// while a purchase flow holds _isExistPreAddedItem, or when the download status list shows
        /// such work.
        /// </summary>
        public bool CheckIsExistPreAddItem(string productId)
        {
            bool retValue = false;

            if (_isExistPreAddedItem)
            {
                retValue = true;
            }
            else
            {
                var downloadList = Commons.DownloadManager.GetAllItemList(DownloadManagerType.DownloadStatus);
                if (downloadList != null)
                {
                    foreach (var item in downloadList)
                    {
                        // An entry for this same product counts only while active. Inactive ones
                        // are skipped with continue, so their price is never checked.
                        if (item.ProductId == productId)
                        {
                            if (AStoreUtil.IsActiveItem(item.Status))
                            {
                                retValue = true;
                                break;
                            }
                            continue;
                        }

                        // Any other product waiting in Ready state counts when it costs money or,
                        // at price 0, is a term or rental item. For example, another Ready item
                        // with SellingPrice "0" and RentalYn true makes the result true.
                        double addItemPrice = AStoreDataParsingUtil.ParseDoubleValue(item.SellingPrice);
                        if (item.Status == SideLoadingStatus.Ready)
                        {
                            if (addItemPrice > 0.0 || ((addItemPrice == 0.0) && (item.TnbYn || item.RentalYn)))
                            {
                                retValue = true;
                                break;
                            }
                        }
                    }
                }
            }
            return retValue;
        }
        #endregion Public Methods

        #region CTor
        /// <summary>
        /// The static references are set before the main view model is created and activated, so
        /// code running during its construction or Activate can already reach this instance. The
        /// navigation engine is created last, and until then CurrentPageName reports NONE.
        /// </summary>
        public AStoreManager(IPluginHost pluginHost)
            : base(pluginHost)
        {
            AStoreManager currentInstance = this;

            AStoreStatic.AStoreManagerRef = currentInstance;
            ManagedViewModelBase.Manager = currentInstance;
            this._mainShellVM = new AStoreMainViewModel();
            this._mainShellVM.Activate();
            this._navigationEngine = new AStoreNavigationEngine(10);
        }

        /// <summary>
        /// Only logs. Resources are released in Dispose.
        /// </summary>
        ~AStoreManager()
        {
            AStoreLogger.Information("AStoreManager is destroyed.");
        }
        #endregion CTor

        #region IDispose
        /// <summary>
        /// Releases the base resources first, then the main shell view model and the navigation
        /// engine, setting each to null. After that, CurrentPageName returns NONE and
        /// GetCurrentPageVM returns null. Handlers are removed from five of the events one by one
        /// through their invocation lists.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            if (this._mainShellVM != null)
            {
                this._mainShellVM.Dispose();
                this._mainShellVM = null;
            }
            
            if (this._navigationEngine != null)
            {
                this._navigationEngine.Dispose();
                this._navigationEngine = null;
            }

            if (this.PageNavigated != null)
            {
                foreach (EventHandler<NavigatingPageArgs> d in this.PageNavigated.GetInvocationList())
                {
                    this.PageNavigated -= d;
                }
            }
            if (this.TabChanging != null)
            {
                foreach (EventHandler<ChangingTabArgs> d in this.TabChanging.GetInvocationList())
                {
                    this.TabChanging -= d;
                }
            }
            if (this.StoreInitialzed != null)
            {
                foreach (EventHandler<EventArgs> d in this.StoreInitialzed.GetInvocationList())
                {
                    this.StoreInitialzed -= d;
                }
            }
            if (this.CategoryChanged != null)
            {
                foreach (EventHandler<ChangeCategoryArgs> d in this.CategoryChanged.GetInvocationList())
                {
                    this.CategoryChanged -= d;
                }
            }
            if (this.AppsForMeHandler != null)
            {
                foreach (EventHandler<AppsForMeEventArgs> d in this.AppsForMeHandler.GetInvocationList())
                {
                    this.AppsForMeHandler -= d;
                }
            }

            AStoreLogger.Information("AStoreManager is disposed");
        }
        #endregion IDispose

        #region Helpers
        /// <summary>
        /// Navigation runs before StoreInitialzed is raised. With isNavigateHome true, handlers
        /// therefore find the home page already announced through PageNavigated.
        /// </summary>
        protected override void InitializeStore(bool isNavigateHome)
        {
            if (isNavigateHome)
            {
                this.NavigateHome();
            }

            if (this.StoreInitialzed != null)
            {
                this.StoreInitialzed(this, new EventArgs());
            }
        }

        /// <summary>
        /// Same order for a store opened on a marketing product: the detail page first, then
        /// StoreInitialzed.
        /// </summary>
        protected override void InitializeStoreForMarketingDetail(string productID)
        {
            this.NavigateMarketingWebDetail(productID);

            if (this.StoreInitialzed != null)
            {
                this.StoreInitialzed(this, new EventArgs());
            }
        }

        protected override Action<int, System.Xml.Linq.XDocument, object> GetServiceCallBackFunction(AStoreServiceRequest serviceType)
        {
            // Returns the base callback unchanged.
            Action<int, System.Xml.Linq.XDocument, object> retAction = base.GetServiceCallBackFunction(serviceType);
            return retAction;
        }

        /// <summary>
        /// Maps the calling view model's type to a service request, and the first matching branch
        /// wins. WebServer requests go through RequestService with the standard callback and store
        /// their ID. My Downloads reads the local database through RefreshMyDownloads instead. A
        /// caller that matches no branch leaves ERROR, and nothing is sent, but the result still
        /// says RequestOK.
        /// </summary>
        private AStoreJobResultArgs RequestModelService(ManagedViewModelBase callerVM, AStoreRequestArgs args)
        {
            AStoreJobResultArgs jobResult = new AStoreJobResultArgs();

            AStoreServiceRequest requestService = AStoreServiceRequest.ERROR;
            AStoreDataRepository dataRepository = AStoreDataRepository.WebServer;

            if (callerVM is AStoreMainViewModel)
            {
                requestService = AStoreServiceRequest.storeInitDataEx;
            }
            else if (callerVM is CategoryViewModel)
            {
                requestService = AStoreServiceRequest.categoryList;
            }
            else if (callerVM is BannerControlViewModel || callerVM is PromotionBannerViewModel)
            {
                requestService = AStoreServiceRequest.mainBanner;
            }
            else if (callerVM is CoverFlowViewModel || callerVM is TopProductSubListViewModel)
            {
                requestService = AStoreServiceRequest.topProductList;
            }
            else if (callerVM is MainViewNewProductListViewModel)
            {
                requestService = AStoreServiceRequest.mainNewProduct;
            }
            else if (callerVM is MainViewFeaturedProductListViewModel)
            {
                requestService = AStoreServiceRequest.mainFeatured;
            }
            else if (callerVM is ProductListViewModel)
            {
                requestService = AStoreServiceRequest.categoryProductList;
            }
            else if (callerVM is SubProductListViewModel)
            {
                requestService = AStoreServiceRequest.subCategoryProductList;
            }
            else if (callerVM is ProductListViewProductListViewModel)
            {
                requestService = AStoreServiceRequest.categoryProductList;
            }
            else if (callerVM is SubProductListViewProductListViewModel)
            {
                requestService = AStoreServiceRequest.subCategoryProductList;
            }
            else if (callerVM is DetailInfoFrameViewModel && (args is AStoreProductDetailRequestArgs))
            {
                // The detail frame asks for product details only with
                // AStoreProductDetailRequestArgs. With search arguments it skips this branch and
                // reaches the search case further down.
                if (args is AStoreProductDetailRequestArgs)
                {
                    requestService = AStoreServiceRequest.productDetail;
                }
            }
            else if (callerVM is DetailTabDescriptionViewModel)
            {
                if (args is AStoreDetailDescriptionArgs)
                {
                    requestService = AStoreServiceRequest.description;
                }
            }
            else if (callerVM is DetailTabScreenShotViewModel)
            {
                if (args is AStoreDetailSubRequestArgs)
                {
                    requestService = AStoreServiceRequest.screenShot;
                }
            }
            else if (callerVM is DetailTabScreenMovieViewModel)
            {
                if (args is AStoreDetailSubRequestArgs)
                {
                    requestService = AStoreServiceRequest.screenMovie;
                }
            }
            else if (callerVM is DetailTabEventViewModel)
            {
                if (args is AStoreDetailSubRequestArgs)
                {
                    requestService = AStoreServiceRequest.productEvent;
                }
            }
            else if (callerVM is DetailTabCommentsViewModel)
            {
                if (args is AStoreDetailCommentListRequestArgs)
                {
                    requestService = AStoreServiceRequest.productCommentList;
                }
            }
            else if (callerVM is DetailTabRelatedAppsViewModel)
            {
                if (args is AStoreDetailRelatedAppsRequestArgs)
                {
                    requestService = AStoreServiceRequest.relatedApps;
                }
            }
            else if (callerVM is NormalListViewModel)
            {
                if (args is AStoreSeeAllListRequestArgs)
                {
                    var tmpArgs = args as AStoreSeeAllListRequestArgs;
                    if (tmpArgs != null)
                    {
                        // SeeAllType picks the list: "New" or "Hot". Any other value returns at
                        // once, before JobResult is set, so the caller gets a default result with
                        // no request ID.
                        switch (tmpArgs.SeeAllType)
                        {
                            case "New":
                                requestService = AStoreServiceRequest.mainNewProductSeeAll;
                                break;
                            case "Hot":
                                requestService = AStoreServiceRequest.mainFeaturedSeeAll;
                                break;
                            default:
                                return jobResult;
                        }
                    }
                }
            }
            else if (callerVM is EventListViewModel)
            {
                var tmpArgs = args as AStoreBannerProductListRequestArgs;
                if (tmpArgs != null)
                {
                    requestService = AStoreServiceRequest.bannerList;
                }
            }
            else if (callerVM is PersonalProfileViewModel)
            {
                requestService = AStoreServiceRequest.memberProfile;
            }
            else if (callerVM is MyDownloadsViewModel)
            {
                requestService = AStoreServiceRequest.localDonwloadData;
                dataRepository = AStoreDataRepository.LocalDB;
            }
            else if (callerVM is WishListViewModel)
            {
                requestService = AStoreServiceRequest.wishList;
            }
            else if (callerVM is SearchResultListViewModel ||
                    (callerVM is DetailInfoFrameViewModel && (args is AStoreSearchResultListRequestArgs)))
            {
                // A search also starts a second request for the result categories unless only the
                // product list is to be loaded. That request's ID goes to SubRequestID, and the
                // main request's ID goes to RequestID below.
                requestService = AStoreServiceRequest.searchResultIndexListEx;

                AStoreSearchResultListRequestArgs tmpArgs = args as AStoreSearchResultListRequestArgs;
                if (tmpArgs != null)
                {
                    if (tmpArgs.IsProductListLoadOnly == false)
                    {
                        SearchResultCategoryListRequestArgs requestCategoryArgs = new SearchResultCategoryListRequestArgs(tmpArgs.SearchKeyword);
                        jobResult.SubRequestID = this.RequestService(AStoreServiceRequest.searchResultCategoryList, this.GetServiceCallBackFunction(AStoreServiceRequest.searchResultCategoryList), requestCategoryArgs);
                    }
                }
            }
            else if (callerVM is PurchaseHistoryListViewModel)
            {
                requestService = AStoreServiceRequest.purchaseHistoryList;
            }
            else if (callerVM is QnaListViewModel)
            {
            }
            else if (callerVM is MyCouponListViewModel)
            {
                requestService = AStoreServiceRequest.myCouponList;
            }
            else if (callerVM is CurrentStoreViewModel)
            {
                requestService = AStoreServiceRequest.footerNationality;
            }
            else if (callerVM is InitCurrentStoreViewModel)
            {
                requestService = AStoreServiceRequest.footerNationality;
            }
            else if (callerVM is ViewEligibleItemsViewModel)
            {
                requestService = AStoreServiceRequest.eligibleCouponList;
            }
            else if (callerVM is TopNormalListViewModel)
            {
                requestService = AStoreServiceRequest.topProductList;
            }
            else if (callerVM is SellerMoreViewModel)
            {
                // Same pattern as search: the seller's product list is the main request, and the
                // seller detail is the sub-request unless only the list is wanted.
                requestService = AStoreServiceRequest.productListBySeller;
                AStoreProductListBySellerRequestArgs tmpArgs = args as AStoreProductListBySellerRequestArgs;
                if (tmpArgs != null)
                {
                    if (tmpArgs.IsProductListLoadOnly == false)
                    {
                        AStoreSellerDetailRequestArgs requestCategoryArgs = new AStoreSellerDetailRequestArgs(tmpArgs.SellerId);
                        jobResult.SubRequestID = this.RequestService(AStoreServiceRequest.sellerDetail, this.GetServiceCallBackFunction(AStoreServiceRequest.sellerDetail), requestCategoryArgs);
                    }
                }
            }
            else if (callerVM is SellerInformationViewModel)
            {
                requestService = AStoreServiceRequest.sellerInfoDetail;
            }
            else if (callerVM is CoolZoneListViewModel || callerVM is CoolZoneSubListViewModel)
            {
                requestService = AStoreServiceRequest.mainProductList;
            }
            else if (callerVM is AppsForMeSubListViewModel || callerVM is AppsForMeListViewModel)
            {
                requestService = AStoreServiceRequest.mainProductList;
            }
            else if (callerVM is StampEventViewModel)
            {
                requestService = AStoreServiceRequest.purchaseHistoryList;
            }

            if (requestService != AStoreServiceRequest.ERROR)
            {
                switch (dataRepository)
                {
                    case AStoreDataRepository.WebServer:
                        jobResult.RequestID = RequestService(requestService, GetServiceCallBackFunction(requestService), args);
                        break;

                    // Local data is refreshed rather than requested, so RequestID stays unset for
                    // My Downloads.
                    case AStoreDataRepository.LocalDB:
                        RefreshMyDownloads();
                        break;
                }
            }

            jobResult.JobResult = AStoreJobResult.RequestOK;
            return jobResult;
        }

        /// <summary>
        /// Last checks before a product is added for purchase. Each refusal clears
        /// _isExistPreAddedItem so that a new purchase can start. An unregistered phone gets the
        /// platform chooser with isReDownload false, and its answer returns through DoManagerJob's
        /// ContinueAvailPlatform case to CheckAgeLimit.
        /// </summary>
        private void DoPurchase(Product product)
        {
            if (this.CurrentSelectPhoneStatus == SelectedPhoneStatus.NotRegistered)
            {
                this.OpenLayerPopup(LayerPopupName.AvailablePlatform, new AStoreAvailablePlatformArgs(product, false));
                this._isExistPreAddedItem = false;
                return;
            }

            // A product without an AvailableDevice list cannot be matched to the phone and is
            // reported with the generic network-error popup.
            if (string.IsNullOrEmpty(product.AvailableDevice))
            {
                AStoreLogger.Error(string.Format("[AStoreManager] Cannot purchase because AvailableDevice property of {0} product is empty or null!", product.ProductName));
                this.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
                this._isExistPreAddedItem = false;
                return;
            }

            // The selected device group must occur in the product's AvailableDevice text, tested
            // with Contains. Bulk downloads are refused without the incompatible-app popup.
            if (!product.AvailableDevice.Contains(this.CurrentSelectedDeviceGrpID))
            {
                AStoreLogger.Error(string.Format("[AStoreManager] Cannot purchase because {0} is not compatible with {1}! {0} is appl for {2}",
                    product.ProductName, CurrentSelectedDeviceGrpID, product.AvailableDevice));

                if (!product.IsBulkDownload)
                {
                    this.OpenMessageLayerPopup(AStoreMessageBoxNormal.IncompatibleApp, null);
                }

                this._isExistPreAddedItem = false;
                return;
            }

            // Age verification check before purchase
            int productAgeLimit = AStoreUtil.ParseAgeLimit(product.AgeLimit);
            // Only an age limit of exactly 18 in the Korea store asks for confirmation, and never
            // for bulk downloads. OK continues to CheckPlatfromVersion, and any other answer ends
            // the flow and clears the gate. On the path through CallbackCheckAgeLimit, AgeLimit
            // holds the value from the apiInfo answer.
            if (CurrentGALSAREN == AXMLSTRING.GALSAREN.Korea && productAgeLimit == 18 && !product.IsBulkDownload)
            {
                this.OpenMessageLayerPopup(AStoreMessageBoxNormal.ConfirmAgeVerification, new AStoreSimpleArgs(StringResource.AQuavilorApps477), (result) =>
                {
                    if (result == MessageBoxResult.OK)
                    {
                        this.CheckPlatfromVersion(product);
                    }
                    else
                    {
                        this._isExistPreAddedItem = false;
                    }
                });
            }
            else
            {
                this.CheckPlatfromVersion(product);
            }
        }

        private void DoReDownloadCheck(Product product)
        {
            // Builds the download status entry for a re-download, then decides how to continue.
            // For a PurchaseProduct, any status entry with the same key is dropped first. Other
            // product types add no entry here.
            var item = AStoreModelConvUtil.Product2DownloadStatusItem(product);
            item.GALSAREN = CurrentGALSAREN;

            bool onlyDownload = false;
            PurchaseProduct myDownProduct = product as PurchaseProduct;
            if (myDownProduct != null)
            {
                foreach (var downItem in Commons.DownloadManager.GetAllItemList(DownloadManagerType.DownloadStatus))
                {
                    if (downItem.Key == item.Key)
                    {
                        Commons.DownloadManager.RemoveDownloadItem(downItem.Key, DownloadManagerType.DownloadStatus, false);
                        break;
                    }
                }

                DownloadStatusItem retItem = this._localDataEngine.GetDownloadItemFromLocalData(item, false, true);
                if (retItem != null)
                {
                    // The local record is reused, but the update flag, GALSAREN, age restriction and
                    // small image come from the catalogue item.
                    retItem.UpdateYn = item.UpdateYn;
                    retItem.GALSAREN = item.GALSAREN;
                    retItem.RestrictedAge = item.RestrictedAge;
                    retItem.TempContentImage = item.ContentImgSmall;

                    // The local record replaces the catalogue item and is marked NotInstalled.
                    item = retItem;
                    item.Status = SideLoadingStatus.NotInstalled;

                    // Without an update flag the item is marked onlyDownload, which below sends it
                    // straight to InstallApp instead of a new apiInfo request. SetUniqueKey
                    // changes the key, so the existence check that follows uses the new key.
                    if (!item.UpdateYn)
                    {
                        onlyDownload = true;
                        item.SetUniqueKey();
                        if (Commons.DownloadManager.IsItemExists(item.Key, DownloadManagerType.DownloadStatus))
                        {
                            Commons.DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.DownloadStatus, false);
                        }
                        Commons.DownloadManager.Add(item, DownloadManagerType.DownloadStatus);
                    }
                    else
                    {
                        // With an update, the download date is copied from the first My Downloads
                        // entry for the same product on the connected device (same IMEI) whose
                        // status is not Ready.
                        foreach (var d in Commons.DownloadManager.GetAllItemList(DownloadManagerType.MyDownloads))
                        {
                            if (d.ProductId.Equals(item.ProductId) &&
                                d.Imei.Equals(GetDeviceIMEI()) &&
                                d.Status != SideLoadingStatus.Ready)
                            {
                                item.DownloadDate = d.DownloadDate;
                                break;
                            }
                        }
                        item.SetUniqueKey();
                        if (Commons.DownloadManager.IsItemExists(item.Key, DownloadManagerType.DownloadStatus))
                        {
                            Commons.DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.DownloadStatus, false);
                        }
                        Commons.DownloadManager.Add(item, DownloadManagerType.DownloadStatus);
                    }
                }
                else
                {
                    // Without a local record the entry goes into both lists. For an update, the
                    // old download date is copied first, and any entry already holding the
                    // regenerated key is removed from both lists.
                    if (item.UpdateYn)
                    {
                        foreach (var d in Commons.DownloadManager.GetAllItemList(DownloadManagerType.MyDownloads))
                        {
                            if (d.ProductId.Equals(item.ProductId) &&
                                d.Imei.Equals(GetDeviceIMEI()) &&
                                d.Status != SideLoadingStatus.Ready)
                            {
                                item.DownloadDate = d.DownloadDate;
                                break;
                            }
                        }
                        item.SetUniqueKey();
                        if (Commons.DownloadManager.IsItemExists(item.Key, DownloadManagerType.DownloadStatus))
                        {
                            Commons.DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.Both, false);
                        }
                    }
                    Commons.DownloadManager.Add(item, DownloadManagerType.Both);
                }
            }

            // The gate is released once the status entry exists.
            this._isExistPreAddedItem = false;

            // Platforms are compared case-insensitively. For the platform named here, a
            // PurchaseProduct goes straight to DoReDownloadContinue without the apiInfo check.
            // Other product types are not continued on this platform.
            if (this.CurrentSelectedDevicePlatform.ToLowerInvariant() == "Windows Mobile".ToLowerInvariant())
            {
                if (product is PurchaseProduct)
                {
                    this.DoReDownloadContinue(product as PurchaseProduct);
                }
            }
            else
            {
                AStorePurchaseRequestArgs args = new AStorePurchaseRequestArgs(product.ProductID);

                // An onlyDownload item is passed to InstallApp as a one-item list, but only while
                // the selected phone is connected; otherwise nothing more happens now. Every other
                // re-download asks apiInfo, and the answer goes to CallbackCheckPlatformVersion
                // with the product as its state object.
                if (onlyDownload)
                {
                    if (CurrentSelectPhoneStatus == SelectedPhoneStatus.DeviceConnected)
                    {
                        var downInfo = new List<DownloadStatusItem>();
                        downInfo.Add(item);
                        this.DoManagerJob(AStoreManagerJob.InstallApp, null, new AStoreObjectArgs(downInfo));
                    }
                }
                else
                {
                    RequestService(AStoreServiceRequest.apiInfo, this.CallbackCheckPlatformVersion, args, product);
                }
            }
        }

        private void CheckPlatfromVersion(Product product)
        {
            // Adds the purchase's download status entry, then checks platform compatibility. A
            // plain Product simply goes into both lists. A PurchaseProduct first drops any status
            // entry with the same key, and copies the previous download date (as DoReDownloadCheck
            // does, but without the IMEI test) when local data knows the product or the item is an
            // update.
            var item = AStoreModelConvUtil.Product2DownloadStatusItem(product);
            item.GALSAREN = CurrentGALSAREN;

            PurchaseProduct myDownProduct = product as PurchaseProduct;
            if (myDownProduct != null)
            {
                foreach (var downItem in Commons.DownloadManager.GetAllItemList(DownloadManagerType.DownloadStatus))
                {
                    if (downItem.Key == item.Key)
                    {
                        Commons.DownloadManager.RemoveDownloadItem(downItem.Key, DownloadManagerType.DownloadStatus, false);
                        break;
                    }
                }

                if (this._localDataEngine.GetDownloadItemFromLocalData(item, false, false) != null)
                {
                    foreach (var d in Commons.DownloadManager.GetAllItemList(DownloadManagerType.MyDownloads))
                    {
                        if (d.ProductId.Equals(item.ProductId) &&
                            d.Status != SideLoadingStatus.Ready)
                        {
                            item.DownloadDate = d.DownloadDate;
                            break;
                        }
                    }

                    item.SetUniqueKey();
                    if (Commons.DownloadManager.IsItemExists(item.Key, DownloadManagerType.DownloadStatus))
                    {
                        Commons.DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.DownloadStatus, false);
                    }
                    // The product is known locally, so only the status list receives the entry.
                    Commons.DownloadManager.Add(item, DownloadManagerType.DownloadStatus);
                }
                else
                {
                    if (item.UpdateYn)
                    {
                        foreach (var d in Commons.DownloadManager.GetAllItemList(DownloadManagerType.MyDownloads))
                        {
                            if (d.ProductId.Equals(item.ProductId) &&
                                d.Status != SideLoadingStatus.Ready)
                            {
                                item.DownloadDate = d.DownloadDate;
                                break;
                            }
                        }
                        item.SetUniqueKey();
                        if (Commons.DownloadManager.IsItemExists(item.Key, DownloadManagerType.DownloadStatus))
                        {
                            Commons.DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.Both, false);
                        }
                    }
                    Commons.DownloadManager.Add(item, DownloadManagerType.Both);
                }
            }
            else
            {
                Commons.DownloadManager.Add(item, DownloadManagerType.Both);
            }

            this._isExistPreAddedItem = false;

            // On the platform compared here the apiInfo check is skipped: PurchaseProducts
            // continue as re-downloads, and other products go straight to DoPurchaseContinue. All
            // other platforms ask apiInfo first.
            if (this.CurrentSelectedDevicePlatform.ToLowerInvariant() == "Windows Mobile".ToLowerInvariant())
            {
                if (product is PurchaseProduct)
                {
                    this.DoReDownloadContinue(product as PurchaseProduct);
                }
                else
                {
                    this.DoPurchaseContinue(product);
                }
            }
            else
            {
                AStorePurchaseRequestArgs args = new AStorePurchaseRequestArgs(product.ProductID);
                RequestService(AStoreServiceRequest.apiInfo, this.CallbackCheckPlatformVersion, args, product);
            }
        }

        /// <summary>
        ///  To Select Device and Download RMCP Asynchronously
        /// </summary>
        /// <param name="product"></param>
        private void DoPurchaseContinue(Product product)
        {
            // When the product came from the wish list, its wish item ID is recorded by product
            // ID. An existing entry with the same value is removed first, so adding the same pair
            // again does not collide with it.
            if (!string.IsNullOrEmpty(product.WishListItemID))
            {
                if (this._dicWishItem.ContainsKey(product.ProductID) && this._dicWishItem[product.ProductID] == product.WishListItemID)
                {
                    this._dicWishItem.Remove(product.ProductID);
                }

                this._dicWishItem.Add(product.ProductID, product.WishListItemID);
            }

            this.DoBuy(product);
        }
        #region Purchase
        private void DoBuy(Product product)
        {
            // Sends purchaseYn with the connected device's IMEI, but only when the status entry
            // that CheckPlatfromVersion added for the product exists. A null product or a missing
            // entry sends nothing. The returned request ID is stored on that entry through
            // InsertHashCodeToItem.
            if (product != null)
            {
                DownloadStatusItem item = Commons.DownloadManager.GetItemFromProductId(product.ProductID, DownloadManagerType.DownloadStatus);

                if (item != null)
                {
                    AStorePurchaseRequestArgs args = new AStorePurchaseRequestArgs(product.ProductID, Utils.AStoreDeviceEngineUtil.GetConnectedDeviceIMEI());
                    int hashcode = RequestService(AStoreServiceRequest.purchaseYn, CallbackPurchaseYn, args, product);
                    Commons.DownloadManager.InsertHashCodeToItem(item.Key, hashcode, DownloadManagerType.DownloadStatus);
                }
            }
        }
        #endregion

        #region Free
        private void DoGet(Product product)
        {
            // Free path. The status item must exist because its key goes into the request. Instead
            // of opening payment, a FreeMode waiting item is queued with the category, free flag,
            // wish item id and the current GALSAREN, MNC and CSC.
            DownloadStatusItem item = Commons.DownloadManager.GetItemFromProductId(product.ProductID, DownloadManagerType.DownloadStatus);

            string mnc;
            string csc;
            this.GetMncCsc(out mnc, out csc);

            AStoreFreePurchaseCompleteRequestArgs data = new AStoreFreePurchaseCompleteRequestArgs(product.ProductID, product.CategoryID, product.FreeYN, item.Key,
                                                                CurrentGALSAREN, mnc, csc);
            data.WishItemId = product.WishListItemID;

            AStoreWaitingItem waitingItem = new AStoreWaitingItem(data, WaitingItemMode.FreeMode, item);

            _downWaitingList2.Add(waitingItem);

            this.ShootWaitingItem();
        }
        #endregion

        #region Delete app
        private void DoReDownload(PurchaseProduct product)
        {
            // Clears the product's IMEI before anything else.
            if (product != null && !string.IsNullOrEmpty(product.Imei))
            {
                product.Imei = string.Empty;
            }

            // An unregistered phone gets the platform chooser with isReDownload true, whose answer
            // comes back here through ContinueAvailPlatform. A refusal from
            // CheckPrevPurchaseActionWM ends the re-download without a message. Otherwise
            // DoReDownloadCheck prepares the entry.
            if (CurrentSelectPhoneStatus == SelectedPhoneStatus.NotRegistered)
            {
                this.OpenLayerPopup(LayerPopupName.AvailablePlatform, new AStoreAvailablePlatformArgs(product, true));
            }
            else if (!this.CheckPrevPurchaseActionWM())
            {
                return;
            }
            else
            {
                DoReDownloadCheck(product);
            }
        }

        private void DoReDownloadContinue(PurchaseProduct product)
        {
            // The download manager prepares the entry for the re-download. When it returns one, a
            // ReDownMode waiting item is queued with the shop, product, device, order, email, key,
            // GALSAREN and carrier values. ShootWaitingItem runs either way.
            DownloadStatusItem item = Commons.DownloadManager.SetSingleItemForReDownload(product, DownloadManagerType.DownloadStatus);

            if (item != null)
            {
                string mnc;
                string csc;
                this.GetMncCsc(out mnc, out csc);

                AStoreReDownloadCompleteRequestArgs data = new AStoreReDownloadCompleteRequestArgs(product.ShopID, item.ProductId, CurrentSelectedDeviceID, item.OrderID,
                                                                        CurrentEMailID, item.Key, CurrentGALSAREN, mnc, csc);

                AStoreWaitingItem waitingItem = new AStoreWaitingItem(data, WaitingItemMode.ReDownMode, item);
                _downWaitingList2.Add(waitingItem);
            }

            this.ShootWaitingItem();
        }
        #endregion

        #region Callback functions
        /// <summary>
        /// Handles the purchaseYn answer. buyYn, buyUri and the installed counts decide whether to
        /// queue a free download with DoGet, open the payment popup, or remove the entry and show
        /// the already-purchased message. ShootWaitingItem runs at the end, also after a parsing
        /// exception, but not after the free-store early returns.
        /// </summary>
        private void CallbackPurchaseYn(int requestID, System.Xml.Linq.XDocument xDoc, object obj)
        {
            string buyYn = string.Empty;
            string buyUri = string.Empty;
            string validDate = string.Empty;
            string installedYn = string.Empty;
            string installedCnt = string.Empty;
            string installableCnt = string.Empty;

            Product product = obj as Product;

            DownloadStatusItem retItem = Commons.DownloadManager.GetItemFromProductId(product.ProductID, DownloadManagerType.DownloadStatus);

            try
            {
                buyYn = AStoreXmlUtil.GetElementValue(xDoc.Root, "buyYn");
                buyUri = AStoreXmlUtil.GetElementValue(xDoc.Root, "buyUri");
                installedYn = AStoreXmlUtil.GetElementValue(xDoc.Root, "installedYn");
                installedCnt = AStoreXmlUtil.GetElementValue(xDoc.Root, "installedCount");
                installableCnt = AStoreXmlUtil.GetElementValue(xDoc.Root, "installableCount");

                // The payment address is rebuilt from the store address. Only the query between
                // the first '?' and any second '?' is kept; it is placed after the store's
                // order/purchasePayment.as path, and allCouponYn=true is appended. For example,
                // the query a=1&b=2 becomes a=1&b=2&allCouponYn=true on that path.
                if (!string.IsNullOrEmpty(buyUri) && buyUri.Contains("?"))
                {
                    string[] tokenArr = buyUri.Split('?');

                    string commonPart = tokenArr[1];
                    buyUri = string.Format("{0}{1}/order/purchasePayment.as?{2}&{3}={4}", "https://", base.GetCurrentStoreAddress, commonPart, "allCouponYn", "true");
                }

                // Term-limited and rental items also depend on the remaining time, computed from
                // the validDate in this answer.
                if (retItem.TnbYn || retItem.RentalYn)
                {
                    AStoreLogger.Information(String.Format("[AStoreManager] {0} is Term-Limited product!", retItem.ProductName));
                    AStoreLogger.Information(String.Format("[AStoreManager] Term Info : {0}, Price Info : {1}", retItem.GetTermPrice(true), retItem.GetTermPrice(false)));
                    AStoreLogger.Information(String.Format("[AStoreManager] ValidDate : {0}!", retItem.ValidDate));

                    validDate = AStoreXmlUtil.GetElementValue(xDoc.Root, "validDate");     // To avoid conflict at DataBinding
                    var prod = product.Clone();                                             // Product data from local data may hold null values
                    prod.ValidDate = validDate;
                    prod.IsProductLoaded = true;                                            // To Enable GetRemainTime
                    TimeSpan ts = prod.GetRemainTime();

                    // Only the exact string "true" counts here. An installed item goes to payment
                    // only when its term has expired. Otherwise, an installed count equal to the
                    // installable count, or an expired term, leads to payment. Everything else is
                    // removed and shown as already purchased. The free store refuses payment,
                    // removes the entry and returns.
                    if (buyYn == "true")
                    {
                        if (installedYn == "true")
                        {
                            if (ts.TotalSeconds < 0)
                            {
                                if (IsGlobalFreeStore)  // If current store is Free Store, purchase is limited!
                                {
                                    this.OpenMessageLayerPopup(AStoreMessageBoxNormal.PurchaseInFreeStore, null);
                                    Commons.DownloadManager.RemoveDownloadItem(retItem.Key, DownloadManagerType.Both, false);
                                    return;
                                }

                                AStorePurchaseNPaymentArgs purchaseNPaymentArgs = new AStorePurchaseNPaymentArgs(buyUri, retItem, product);
                                this.OpenLayerPopup(LayerPopupName.PurchasePayment, purchaseNPaymentArgs);
                            }
                            else
                            {
                                Commons.DownloadManager.RemoveDownloadItem(retItem.Key, DownloadManagerType.Both, false);
                                this.MoveToPrevPurchasedItem(retItem, retItem.BizType);
                            }
                        }
                        else if (!string.IsNullOrEmpty(installedYn) && (installedCnt == installableCnt))
                        {
                            if (IsGlobalFreeStore)  // If current store is Free Store, purchase is limited!
                            {
                                this.OpenMessageLayerPopup(AStoreMessageBoxNormal.PurchaseInFreeStore, null);
                                Commons.DownloadManager.RemoveDownloadItem(retItem.Key, DownloadManagerType.Both, false);
                                return;
                            }
                            AStorePurchaseNPaymentArgs purchaseNPaymentArgs = new AStorePurchaseNPaymentArgs(buyUri, retItem, product);
                            this.OpenLayerPopup(LayerPopupName.PurchasePayment, purchaseNPaymentArgs);
                        }
                        else if (ts.TotalSeconds < 0)
                        {
                            if (IsGlobalFreeStore)  // If current store is Free Store, purchase is limited!
                            {
                                this.OpenMessageLayerPopup(AStoreMessageBoxNormal.PurchaseInFreeStore, null);
                                Commons.DownloadManager.RemoveDownloadItem(retItem.Key, DownloadManagerType.Both, false);
                                return;
                            }
                            AStorePurchaseNPaymentArgs purchaseNPaymentArgs = new AStorePurchaseNPaymentArgs(buyUri, retItem, product);
                            this.OpenLayerPopup(LayerPopupName.PurchasePayment, purchaseNPaymentArgs);
                        }
                        else if (string.IsNullOrEmpty(installedYn))
                        {
                            Commons.DownloadManager.RemoveDownloadItem(retItem.Key, DownloadManagerType.Both, false);
                            this.MoveToPrevPurchasedItem(retItem, retItem.BizType);
                        }
                        else
                        {
                            Commons.DownloadManager.RemoveDownloadItem(retItem.Key, DownloadManagerType.Both, false);
                            this.MoveToPrevPurchasedItem(retItem, retItem.BizType);
                        }
                    }
                    else
                    {
                        // Any buyYn other than "true" goes straight to payment, without the
                        // free-store check.
                        AStorePurchaseNPaymentArgs purchaseNPaymentArgs = new AStorePurchaseNPaymentArgs(buyUri, retItem, product);
                        this.OpenLayerPopup(LayerPopupName.PurchasePayment, purchaseNPaymentArgs);
                    }
                }
                else
                {
                    // buyYn is lower-cased before matching here, and an unknown value drops the
                    // entry.
                    switch (buyYn.ToLowerInvariant())
                    {
                        case "true":
                            if (installedYn == "true")
                            {
                                AStoreLogger.Information(string.Format("[AStoreManager] {0} is already Installed! (installed {1} / installable {2})", retItem.ProductId, installedCnt, installableCnt));
                            }
                            else
                            {
                                AStoreLogger.Information(string.Format("[AStoreManager] {0} is not Installed! (installed {1} / installable {2})", retItem.ProductId, installedCnt, installableCnt));
                            }

                            // A product that was bought but not installed, with installed count
                            // equal to installable count, is handled like a new purchase. For
                            // example, installedYn "false" with installedCount "2" and
                            // installableCount "2" leads to DoGet for a free non-term product, and
                            // to payment otherwise. Anything else is an existing purchase and is
                            // shown as a PAID one.
                            if (installedYn == "false" && installedCnt == installableCnt)
                            {
                                if (product.FreeYN == "true" && product.TnbYn == "false")
                                {
                                    this.DoGet(product);
                                }
                                else
                                {
                                    AStorePurchaseNPaymentArgs purchaseNPaymentArgs = new AStorePurchaseNPaymentArgs(buyUri, retItem, product);
                                    this.OpenLayerPopup(LayerPopupName.PurchasePayment, purchaseNPaymentArgs);
                                }
                            }
                            else
                            {
                                AStoreLogger.Error(String.Format("[AStoreManager] {0} is already purchased!", retItem.ProductName));
                                Commons.DownloadManager.RemoveDownloadItem(retItem.Key, DownloadManagerType.Both, false);
                                this.MoveToPrevPurchasedItem(retItem, AStoreProductBizType.PAID);
                            }
                            break;

                        case "false":
                            // Never bought: free non-term products are queued by DoGet, and
                            // everything else opens payment.
                            AStoreLogger.Information(String.Format("[AStoreManager] {0} is not purchased ever!", retItem.ProductName));

                            if (product.FreeYN == "true" && product.TnbYn == "false")
                            {
                                DoGet(product);
                            }
                            else
                            {
                                AStorePurchaseNPaymentArgs purchaseNPaymentArgs = new AStorePurchaseNPaymentArgs(buyUri, retItem, product);
                                this.OpenLayerPopup(LayerPopupName.PurchasePayment, purchaseNPaymentArgs);
                            }
                            break;

                        default:
                            AStoreLogger.Error(string.Format("[AStoreManager] An unhandled buyYn value for purchaseYn.as - buyYn : {0}", buyYn));
                            Commons.DownloadManager.RemoveDownloadItem(retItem.Key, DownloadManagerType.Both, false);
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                // A parsing failure is only logged, together with any resultCode other than "0".
                // The status entry stays in place.
                AStoreLogger.Error("[AStoreManager] An exception has occurred while parse response of purchaseYn.as!", e);
                string resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
                switch (resultCode)
                {
                    case "0":
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[AStoreManager] An unhandled resultCode for purchaseYn.as - resultCode : {0}", resultCode));
                        break;
                }
            }

            this.ShootWaitingItem();
        }

        /// <summary>
        /// Handles the apiInfo answer for the platform check. The current page is refreshed before
        /// the answer is read. The app's required version is compared with the connected device, or
        /// with the selected device when none is connected. The flow continues with
        /// DoReDownloadContinue for a PurchaseProduct or DoPurchaseContinue otherwise, and a
        /// refused version removes the status entry.
        /// </summary>
        private void CallbackCheckPlatformVersion(int requestID, System.Xml.Linq.XDocument xDoc, object obj)
        {
            string resultCode = string.Empty;
            string platformName = string.Empty;
            string appPlatformVer = string.Empty;

            Product product = obj as Product;
            DownloadStatusItem item = Commons.DownloadManager.GetItemFromProductId(product.ProductID, DownloadManagerType.DownloadStatus);

            // When the status entry is gone, a fresh item built from the product still provides
            // the key and name used for removal and logging.
            if (item == null)
            {
                item = Utils.AStoreModelConvUtil.Product2DownloadStatusItem(product);
            }

            this.RefreshCurrentPage();

            try
            {
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
                switch (resultCode)
                {
                    case "0":
                        platformName = AStoreXmlUtil.GetElementValue(xDoc.Root, "osName");
                        appPlatformVer = AStoreXmlUtil.GetElementValue(xDoc.Root, "apiVer");
                        // The billing flags from the answer are stored on the product, which
                        // DoPurchaseContinue passes on toward payment.
                        product.PhoneBillingYn = AStoreDataParsingUtil.ParseBooleanValue(AStoreXmlUtil.GetElementValue(xDoc.Root, "phoneBillingYn"));
                        product.CreditCardBillingYn = AStoreDataParsingUtil.ParseBooleanValue(AStoreXmlUtil.GetElementValue(xDoc.Root, "creditCardBillingYn"));

                        AStoreLogger.Information(string.Format("[AStoreManager] {0} appl's platform : {1}, platform ver : {2}", item.ProductName, platformName, appPlatformVer));
                        if (Utils.AStoreDeviceEngineUtil.IsDeviceConnected())
                        {
                            var devicePlatform = Utils.AStoreDeviceEngineUtil.GetConnectedDevicePlatform();
                            var devicePlatformVer = Utils.AStoreDeviceEngineUtil.GetConnectedPlatformVersion();

                            // A result above zero means the device's version is below the app's,
                            // as the warning further down logs.
                            int compareRet = AStoreUtil.ComparePlatformVersion(devicePlatform.ToString(), appPlatformVer, devicePlatformVer);
                            if (compareRet > 0)
                            {
                                // For this platform a connected device that is too old is refused
                                // outright. The entry is removed from both lists and, except for
                                // bulk downloads, the required version is shown.
                                if (this.CurrentSelectedDevicePlatform.ToLowerInvariant() == "BADA".ToLowerInvariant())
                                {
                                    AStoreLogger.Information(string.Format("[AStoreManager] Cannot download {0} app! appl's platform ver : {1}, device's platform ver = {2}", item.ProductName, appPlatformVer, devicePlatformVer));
                                    Commons.DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.Both, true);

                                    if (!item.IsBulkDownload)
                                    {
                                        this.OpenMessageLayerPopup(AStoreMessageBoxNormal.InvalidatedPlatformVer, new AStoreSimpleArgs(appPlatformVer), null);
                                    }
                                }
                                else if (this.CurrentSelectedDevicePlatform.ToLowerInvariant() == "Android".ToLowerInvariant())
                                {
                                    // For this platform, paid, term and rental items ask first and
                                    // show the requirement converted by
                                    // ConvertAndroidApiVerToVersion; OK continues and Cancel
                                    // removes the entry. Free items continue without asking. Any
                                    // other platform with a higher requirement does not continue
                                    // in this block.
                                    if (AStoreDataParsingUtil.ParseDoubleValue(item.SellingPrice) != 0.0 || item.TnbYn || item.RentalYn)
                                    {
                                        string apiLevelStr = AStoreUtil.ConvertAndroidApiVerToVersion(appPlatformVer);
                                        this.OpenMessageLayerPopup(AStoreMessageBoxEx.CheckPlatformVer, new AStoreCheckPlatformVerArgs(platformName, apiLevelStr), (result) =>
                                        {
                                            if (result == MessageBoxResult.OK)
                                            {
                                                if (product is PurchaseProduct)
                                                {
                                                    this.DoReDownloadContinue(product as PurchaseProduct);
                                                }
                                                else
                                                {
                                                    this.DoPurchaseContinue(product);
                                                }
                                            }
                                            else
                                            {
                                                AStoreLogger.Information(string.Format("[AStoreManager] Cannot download {0} app! appl's platform ver : {1}, device's platform ver = {2}", item.ProductName, appPlatformVer, devicePlatformVer));
                                                Commons.DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.Both, true);
                                            }
                                        });
                                    }
                                    else if (product is PurchaseProduct)
                                    {
                                        this.DoReDownloadContinue(product as PurchaseProduct);
                                    }
                                    else
                                    {
                                        this.DoPurchaseContinue(product);
                                    }
                                }
                            }
                            else
                            {
                                // A device that meets the requirement continues at once.
                                if (product is PurchaseProduct)
                                {
                                    this.DoReDownloadContinue(product as PurchaseProduct);
                                }
                                else
                                {
                                    this.DoPurchaseContinue(product);
                                }
                            }
                        }
                        else
                        {
                            // Without a connected device, the selected device's stored platform
                            // and version are compared instead, and bulk downloads skip the check.
                            var selectedPlatform = this.CurrentSelectedDevicePlatform;
                            var selectedPlatformVer = this.CurrentSelectedDevicePlatformVer;
                            var selectedDeviceID = this.CurrentSelectedDeviceID;

                            int compareRet = AStoreUtil.ComparePlatformVersion(selectedPlatform, appPlatformVer, selectedPlatformVer);
                            if (compareRet > 0 && !item.IsBulkDownload)
                            {
                                AStoreLogger.Warning(string.Format("[AStoreManager] Device's platform version lower than appl's platform version! appl's platform ver : {0}, device's platform ver = {1}", appPlatformVer, selectedPlatformVer));
                                if (this.CurrentSelectedDevicePlatform.ToLowerInvariant() == "BADA".ToLowerInvariant())
                                {
                                    // This platform's prompt shows apiVer as received, while the
                                    // other platform's prompt converts it first.
                                    this.OpenMessageLayerPopup(AStoreMessageBoxEx.CheckPlatformVer, new AStoreCheckPlatformVerArgs(platformName, appPlatformVer), (result) =>
                                    {
                                        if (result == MessageBoxResult.OK)
                                        {
                                            if (product is PurchaseProduct)
                                            {
                                                this.DoReDownloadContinue(product as PurchaseProduct);
                                            }
                                            else
                                            {
                                                this.DoPurchaseContinue(product);
                                            }
                                        }
                                        else
                                        {
                                            Commons.DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.Both, true);
                                        }
                                    });
                                }
                                else if (this.CurrentSelectedDevicePlatform.ToLowerInvariant() == "Android".ToLowerInvariant())
                                {
                                    if (AStoreDataParsingUtil.ParseDoubleValue(item.SellingPrice) != 0.0 || item.TnbYn || item.RentalYn)
                                    {
                                        string apiLevelStr = AStoreUtil.ConvertAndroidApiVerToVersion(appPlatformVer);
                                        this.OpenMessageLayerPopup(AStoreMessageBoxEx.CheckPlatformVer, new AStoreCheckPlatformVerArgs(platformName, apiLevelStr), (result) =>
                                        {
                                            if (result == MessageBoxResult.OK)
                                            {
                                                if (product is PurchaseProduct)
                                                {
                                                    this.DoReDownloadContinue(product as PurchaseProduct);
                                                }
                                                else
                                                {
                                                    this.DoPurchaseContinue(product);
                                                }
                                            }
                                            else
                                            {
                                                Commons.DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.Both, true);
                                            }
                                        });
                                    }
                                    else if (product is PurchaseProduct)
                                    {
                                        this.DoReDownloadContinue(product as PurchaseProduct);
                                    }
                                    else
                                    {
                                        this.DoPurchaseContinue(product);
                                    }
                                }
                            }
                            else
                            {
                                if (product is PurchaseProduct)
                                {
                                    this.DoReDownloadContinue(product as PurchaseProduct);
                                }
                                else
                                {
                                    this.DoPurchaseContinue(product);
                                }
                            }
                        }
                        break;
                    // Result code 8002 shows the incompatible-app popup. As in the other failure
                    // cases, the entry is removed from My Downloads and the network error
                    // description with the code is recorded on the item.
                    case "8002":
                        this.OpenMessageLayerPopup(AStoreMessageBoxNormal.IncompatibleApp, null);
                        Commons.DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.MyDownloads, true);
                        Commons.DownloadManager.UpdateErrorMessage(item.Key, string.Format(StringResource.CNetworkErrorDesc + " [{0}]", resultCode));
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[AStoreManager] An unhandled resultCode for apiInfo.as - resultCode : {0}", resultCode));
                        Commons.DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.MyDownloads, true);
                        Commons.DownloadManager.UpdateErrorMessage(item.Key, string.Format(StringResource.CNetworkErrorDesc + " [{0}]", resultCode));
                        break;
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreManager] An exception has occurred while parse response of apiVer.as!", e);
                // After a parsing exception the entry is removed the same way, and the description
                // is recorded without a code.
                Commons.DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.MyDownloads, true);
                Commons.DownloadManager.UpdateErrorMessage(item.Key, StringResource.CNetworkErrorDesc);
            }
        }

        private void CallbackEnableRecommend(int requestID, System.Xml.Linq.XDocument xDoc, object obj)
        {
            string resultCode = string.Empty;
            AStoreAppsForMeStatus retStatus = AStoreAppsForMeStatus.AGREE_USE_APPS_FOR_ME;

            // "0" confirms AGREE_USE_APPS_FOR_ME, and any other value, including a missing code,
            // gives ERROR.
            resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
            switch (resultCode)
            {
                case "0":
                    retStatus = AStoreAppsForMeStatus.AGREE_USE_APPS_FOR_ME;
                    break;
                default:
                    retStatus = AStoreAppsForMeStatus.ERROR;
                    break;
            }

            if (this.AppsForMeHandler != null)
            {
                this.AppsForMeHandler(this, new AppsForMeEventArgs(retStatus));
            }
        }

        private void CallbackDisableRecommend(int requestID, System.Xml.Linq.XDocument xDoc, object obj)
        {
            string resultCode = string.Empty;
            AStoreAppsForMeStatus retStatus = AStoreAppsForMeStatus.DISAGREE_USE_APPS_FOR_ME;

            // Mirror of the enable callback: "0" confirms DISAGREE_USE_APPS_FOR_ME, and anything
            // else gives ERROR.
            resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
            switch (resultCode)
            {
                case "0":
                    retStatus = AStoreAppsForMeStatus.DISAGREE_USE_APPS_FOR_ME;
                    break;
                default:
                    retStatus = AStoreAppsForMeStatus.ERROR;
                    break;
            }

            if (this.AppsForMeHandler != null)
            {
                this.AppsForMeHandler(this, new AppsForMeEventArgs(retStatus));
            }
        }

        #endregion

        #region Prepare to Shoot Event
        private void RefreshCategoryPanel(PageViewModelBase pageVM)
        {
            if (this.CategoryChanged != null)
            {
                // Raises CategoryChanged with the page's CategoryID.
                this.CategoryChanged(this, new ChangeCategoryArgs(pageVM.CategoryID));
            }
        }

        /// <summary>
        /// CategoryChanged is raised before PageNavigated, and only when PageNavigated has
        /// subscribers. The page must not be null, because its CategoryID is read.
        /// </summary>
        private void ShootNavigated(PageViewModelBase navigatedPageVM)
        {
            if (PageNavigated != null)
            {
                this.RefreshCategoryPanel(navigatedPageVM);
                PageNavigated(this, new NavigatingPageArgs(navigatedPageVM));
            }
        }

        private void ShootLayerPopupOpened(LayerPopupArgs layerPopupArg)
        {
            // Each of these helpers raises its event only when it has subscribers, and otherwise
            // the call does nothing.
            if (this.LayerPopupOpen != null)
            {
                this.LayerPopupOpen(this, layerPopupArg);
            }
        }

        private void ShootLayerPopupClosed(LayerPopupType popupType)
        {
            if (this.LayerPopupClose != null)
            {
                this.LayerPopupClose(this, new CloseLayerPopupArgs(popupType));
            }
        }

        private void ShootFlashFrameOpened(StoreViewModelBase flashFrameVM)
        {
            if (this.FlashFrameOpen != null)
            {
                this.FlashFrameOpen(this, new FlashFrameArgs(flashFrameVM));
            }
        }

        private void ShootFlashFrameClosed()
        {
            if (this.FlashFrameClose != null)
            {
                this.FlashFrameClose(this, new EventArgs());
            }
        }
        #endregion

        /// <summary>
        /// First step of a purchase; a null product does nothing. A logged-out user is sent to
        /// sign-in with Purchase as the next job. In the Korea store, an adult-certified product
        /// needs name verification and a UserRealAge at least its RestrictedAge limit. A user
        /// without verification gets the name-check dialog, whose callback is
        /// CheckAgeLimitForPurchase, so that path skips the apiInfo request.
        /// </summary>
        private void CheckAgeLimit(Product product)
        {
            if (product != null)
            {
                if (this.CurrentUserLoginState == AStoreUserLoginState.Logout)
                {
                    this.OpenLayerPopup(LayerPopupName.SignIn, new AStoreSignInNextJobArgs(AStoreSignInNextJobType.Purchase, new AStorePurchaseArgs(product)));
                    return;
                }

                // Korean market age verification
                if (CurrentGALSAREN == AXMLSTRING.GALSAREN.Korea && AStoreUtil.CheckAdultCertification(product.RestrictedAge))
                {
                    if (UserNameAuthYn)
                    {
                        int ageLimit = AStoreUtil.ParseAgeLimit(product.RestrictedAge);
                        // The comparison is inclusive: with a limit of 19, a user aged 19
                        // continues, while a user aged 18 gets the general error popup.
                        if (ageLimit <= UserRealAge)
                        {
                            // blocks a second purchase flow while one is pending
                            if (!_isExistPreAddedItem || product.IsBulkDownload)
                            {
                                var requestArgs = new AStorePurchaseRequestArgs(product.ProductID);
                                // The gate is raised before the request, so a second non-bulk
                                // purchase is ignored during the round trip. Bulk downloads pass
                                // regardless.
                                _isExistPreAddedItem = true;
                                RequestService(AStoreServiceRequest.apiInfo, this.CallbackCheckAgeLimit, requestArgs, product);
                            }
                        }
                        else
                        {
                            AStoreLogger.Error("[AStoreCore] Failed to CheckAgeLimit  ");
                            this.OpenMessageLayerPopup(AStoreMessageBoxNormal.ErrorMessage, new AStoreSimpleArgs(StringResource.CNomalError), null);
                        }
                    }
                    else
                    {
                        this.Popup(PopupName.NameCheck, new AStoreNameAuthForPurchaseArgs(this.CheckAgeLimitForPurchase, product));
                        AStoreLogger.Error("[AStoreCore] Failed to CheckAgeLimit  ");
                    }
                }
                else
                {
                    // blocks a second purchase flow while one is pending
                    if (!_isExistPreAddedItem || product.IsBulkDownload)
                    {
                        AStorePurchaseRequestArgs requestArgs = new AStorePurchaseRequestArgs(product.ProductID);
                        _isExistPreAddedItem = true;
                        RequestService(AStoreServiceRequest.apiInfo, this.CallbackCheckAgeLimit, requestArgs, product);
                    }
                }
            }
        }

        /// <summary>
        /// Handles the apiInfo answer for the purchase gate. Result "0" checks the price and DRM
        /// rules before CheckAgeLimitForPurchase. Each refusal, every other result code and a null
        /// product show a popup or log and clear the gate.
        /// </summary>
        private void CallbackCheckAgeLimit(int requestID, System.Xml.Linq.XDocument xDoc, object obj)
        {
            Product product = obj as Product;

            if (product != null)
            {
                string resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
                switch (resultCode)
                {
                    case "0":

                        string drmYn = AStoreXmlUtil.GetElementValue(xDoc.Root, "drmYn");
                        double price = AStoreDataParsingUtil.ParseDoubleValue(product.SellingPrice);

                        bool cannotUse = false; // if true, this product can't be purchased
                        // Plain products are refused when paid but priced below
                        // StoreCommon.MinPrice: price "0.5" with MinPrice "1" is refused, while
                        // price 0 is never refused here. Term and rental products other than TRY
                        // need a term price list that CheckCanPurchaseByCreditCard accepts.
                        if (!AStoreDataParsingUtil.ParseBooleanValue(product.TnbYn) && !AStoreDataParsingUtil.ParseBooleanValue(product.RentalYn))
                        {
                            double minPrice = AStoreDataParsingUtil.ParseDoubleValue(StoreCommon.MinPrice);
                            if (price != 0) cannotUse = (price < minPrice);
                        }
                        else
                        {
                            if (product.BizType != AStoreProductBizType.TRY &&
                                !AStoreUtil.CheckCanPurchaseByCreditCard(product.TermPriceList))
                            {
                                cannotUse = true;
                            }
                        }

                        if (cannotUse)
                        {
                            this.OpenMessageLayerPopup(AStoreMessageBoxNormal.PSMSOnlyProduct, null);
                            _isExistPreAddedItem = false;
                        }
                        else
                        {
                            // DRM rules by store for the platform compared below. In Korea, any
                            // DRM-marked or paid product is refused. Elsewhere, a paid product
                            // whose drmYn is "false" is refused.
                            if (CurrentGALSAREN == AXMLSTRING.GALSAREN.Korea)
                            {
                                if (CurrentSelectedDevicePlatform.ToLowerInvariant() == "Android".ToLowerInvariant() && ((drmYn == "true") || (price != 0)))
                                {
                                    this.OpenMessageLayerPopup(AStoreMessageBoxNormal.UnAppliedDRM, null);
                                    _isExistPreAddedItem = false;
                                    return;
                                }
                            }
                            else
                            {
                                if (this.CurrentSelectedDevicePlatform.ToLowerInvariant() == "Android".ToLowerInvariant() && drmYn == "false" && price != 0)
                                {
                                    this.OpenMessageLayerPopup(AStoreMessageBoxNormal.UnAppliedDRM, null);
                                    _isExistPreAddedItem = false;
                                    return;
                                }
                            }

                            // The ageLimit from this answer replaces the product's own before the
                            // final age check.
                            product.AgeLimit = AStoreXmlUtil.GetElementValue(xDoc.Root, "ageLimit");
                            this.CheckAgeLimitForPurchase(product);
                        }
                        break;
                    case "8002":
                        this.OpenMessageLayerPopup(AStoreMessageBoxNormal.IncompatibleApp, null);
                        _isExistPreAddedItem = false;
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[AStoreManager] An unhandled resultCode for apiInfo.as - resultCode : {0}", resultCode));
                        // Any other result code is shown in brackets after the network error text.
                        this.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(resultCode), null);
                        _isExistPreAddedItem = false;
                        break;
                }
            }
            else
            {
                AStoreLogger.Error("[AStoreManager] product is NULL!! <CallbackCheckAgeLimit()>");
                _isExistPreAddedItem = false;
            }
        }

        //To check the result of nationality, age, category
        private void CheckAgeLimitForPurchase(Product product)
        {
            // Decides whether the product may be bought under the age and name rules; it is also
            // the callback given to the name-check dialog. Korea adult products compare
            // RestrictedAge inclusively. Products in _nameAuthCategoryIDList compare AgeLimit
            // strictly. Every other product goes straight to DoPurchase.
            try
            {
                if (CurrentGALSAREN == AXMLSTRING.GALSAREN.Korea && AStoreUtil.CheckAdultCertification(product.RestrictedAge))
                {
                    if (UserNameAuthYn)
                    {
                        int ageLimit = AStoreUtil.ParseAgeLimit(product.RestrictedAge);
                        if (ageLimit <= UserRealAge)
                        {
                            DoPurchase(product);
                        }
                        else
                        {
                            AStoreLogger.Information(string.Format("[AStoreManager] Cannot purchase {0} because of age limit! User age : {1}, Product Age Limit : {2} and Adult Certification Product",
                                                                            product.ProductName, UserRealAge, product.AgeLimit));
                            if (product != null && !product.IsBulkDownload)
                            {
                                this.OpenMessageLayerPopup(AStoreMessageBoxNormal.LimitedAge, null);
                            }

                            this._isExistPreAddedItem = false;
                        }
                    }
                    else
                    {
                        AStoreLogger.Information(string.Format("[AStoreManager] Cannot purchase {0} because user did not do name verification! and Adult Certification Product", product.ProductName));

                        if (product != null && !product.IsBulkDownload)
                        {
                            this.Popup(PopupName.NameCheck, new AStoreNameAuthForPurchaseArgs(this.CheckAgeLimitForPurchase, product));
                        }

                        this._isExistPreAddedItem = false;
                    }
                }
                else if (this._nameAuthCategoryIDList.Contains(product.CategoryID))
                {
                    AStoreLogger.Information(string.Format("[AStoreManager] {0} is required for name verification! Now name verification logic is begun!", product.ProductName));

                    if (UserNameAuthYn)
                    {
                        int ageLimit = AStoreUtil.ParseAgeLimit(product.AgeLimit);
                        // The comparison is strict: with AgeLimit 18, a user aged 18 is refused
                        // here, while the Korea adult branch above accepts the same pair.
                        if (UserRealAge > ageLimit)
                        {
                            DoPurchase(product);
                        }
                        else
                        {
                            AStoreLogger.Information(string.Format("[AStoreManager] Cannot purchase {0} because of age limit! User age : {1}, Product Age Limit : {2}",
                                                                            product.ProductName, UserRealAge, product.AgeLimit));
                            if (product != null && !product.IsBulkDownload)
                            {
                                this.OpenMessageLayerPopup(AStoreMessageBoxNormal.LimitedAge, null);
                            }

                            this._isExistPreAddedItem = false;
                        }
                    }
                    else
                    {
                        AStoreLogger.Information(string.Format("[AStoreManager] Cannot purchase {0} because user did not do name verification! Product category : {1}", product.ProductName, product.CategoryName));

                        // Bulk downloads get no dialog. The gate is cleared either way, so the
                        // check can start again after verification.
                        if (product != null && !product.IsBulkDownload)
                        {
                            this.Popup(PopupName.NameCheck, new AStoreNameAuthForPurchaseArgs(this.CheckAgeLimitForPurchase, product));
                        }

                        this._isExistPreAddedItem = false;
                    }
                }
                else
                {
                    DoPurchase(product);
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreManager] An exception has occurred while process CheckAgeLimitForPurchase()!", e);
                // Any exception ends the flow with the generic network-error popup and releases
                // the gate.
                this.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);

                this._isExistPreAddedItem = false;
            }
        }

        /// <summary>
        /// Shows the already-purchased popup, except when current item is a bulk download.
        /// </summary>
        /// <param name="retItem">pop application</param>
        /// <param name="bizType">Purchased bizType</param>
        private void MoveToPrevPurchasedItem(DownloadStatusItem retItem, AStoreProductBizType bizType)
        {
            // Bulk items return without any message. The business type picks the message: TRY and
            // RENT have their own PurchaseHistory variants, and every other type uses the plain
            // one. Answering Yes opens the purchase history list.
            if (retItem != null && retItem.IsBulkDownload) return;

            this._localDataEngine.GetDownloadItemFromLocalData(retItem, false, false);

            AStoreMessageBoxNormal aStoreMessageBoxNormal;

            switch (bizType)
            {
                case AStoreProductBizType.TRY:
                    aStoreMessageBoxNormal = AStoreMessageBoxNormal.AlreadyBoughtPurchaseHistoryTnP;
                    break;

                case AStoreProductBizType.RENT:
                    aStoreMessageBoxNormal = AStoreMessageBoxNormal.AlreadyBoughtPurchaseHistoryRnP;
                    break;

                default:
                    aStoreMessageBoxNormal = AStoreMessageBoxNormal.AlreadyBoughtPurchaseHistory;
                    break;
            }

            this.OpenMessageLayerPopup(aStoreMessageBoxNormal, (result) =>
            {
                if (result == MessageBoxResult.Yes)
                {
                    this.Navigate(PageName.PurchaseHistoryList);
                }
            });
        }
        #endregion
    }
}
