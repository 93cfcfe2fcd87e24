/*
 * Handles the server responses that gate a purchase or re-download, and turns manager jobs into
 * service requests. CallbackPurchaseYn, CallbackCheckPlatformVersion and CheckNameVerification
 * each take their pending Product out of one of the three dictionaries and remove the entry, so
 * each response is consumed at most once. _isPurchaseClicked is shared by these callbacks and is
 * cleared on their failure paths, mostly only for paid items. A successful check continues into
 * DoGet, DoPurchaseContinue, DoReDownloadContinue or CheckAgeLimitForPurchase. DoManagerJob maps
 * each AStoreManagerJob to one or more RequestService calls that share the caller's callback.
 */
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
using Kies.Plugin.AStore.ViewModels;
using Kies.Plugin.AStore.Views.Controls;
using Kies.Plugin.AStore.Views.Dialogs;
using Kies.UI.Dialogs;
#endregion

namespace Kies.Plugin.AStore.Controllers
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public sealed partial class AStoreManager
    {

#region Event member variables
        /// <summary>
        /// Raised only by CloseWidget. Subscribers get this manager as sender and an empty
        /// EventArgs.
        /// </summary>
        public event EventHandler<EventArgs> ClosePlugin;

#endregion
        /// <summary>
        /// Pending platform-version checks keyed by request id. CallbackCheckPlatformVersion
        /// indexes this directly, so a response whose id is absent throws before any cleanup.
        /// </summary>
        private Dictionary<int, Product> _platformVerCheckDic = new Dictionary<int, Product>();
        /// <summary>
        /// Keyed by product id rather than request id, so only one pending purchase-status entry
        /// per product can be held. CallbackPurchaseYn removes the entry as soon as the response
        /// arrives.
        /// </summary>
        private Dictionary<String, Product> _purchaseYnDic = new Dictionary<string, Product>();
        /// <summary>
        /// Pending name-verification checks keyed by request id. CheckNameVerification tests
        /// ContainsKey first, so an unknown id is only logged.
        /// </summary>
        private Dictionary<int, Product> _nameAuthCheckDic = new Dictionary<int, Product>();
        /// <summary>
        /// Guards the purchase button. In this code it is only ever reset to false, on failure or
        /// cancel paths and when a purchase-status response carries no free-product entry.
        /// </summary>
        private bool _isPurchaseClicked = false;
        /// <summary>
        /// Backing field for IsNotificationExist. Nothing in this code reads it except the
        /// property.
        /// </summary>
        private bool _isNotificationExist = false;

        protected override void InitializeStore()
        {
            // Home navigation is started before StoreInitialzed is raised, so handlers run after
            // the home view has been requested.
            NavigateHome();

            // The null test keeps the raise from throwing when nothing is subscribed.
            if (this.StoreInitialzed != null)
            {
                this.StoreInitialzed(this, new EventArgs());
            }
        }

        protected override void CloseWidget()
        {
            // With no subscriber, closing the widget does nothing here.
            if (this.ClosePlugin != null)
            {
                this.ClosePlugin(this, new EventArgs());
            }
        }

#region StoreCore overridden function

        private void CallbackPurchaseYn(int requestID, XDocument xDoc)
        {
            string resultCode = string.Empty;
            string buyYn = string.Empty;
            // The request id was stored on the status item in DoBuy with InsertHashCodeToItem,
            // which is how the response finds its item. If reqItem is null, each buyYn case throws
            // on reqItem, and the catch only logs.
            DownloadStatusItem reqItem = DownloadManager.GetItemFromHashCode(requestID, DownloadManagerType.DownloadStatus);
            
            // Stays null for paid products, which selects the payment-popup branch and clears
            // _isPurchaseClicked below.
            Product product = null;
            if (reqItem != null)
            {
                // Logged at Error level even though this is the normal start of the callback.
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
                    // This runs before buyYn is parsed, so the guard is released for paid items
                    // whether the answer is "true", "false" or unrecognised.
                    _isPurchaseClicked = false;
                }

                // The value is lowercased before the switch, so "True" and "TRUE" take the same
                // branch as "true".
                buyYn = AStoreXmlUtil.GetElementValue(xDoc.Root, "buyYn");

                // A missing buyYn element is expected to throw here and be handled by the catch,
                // which only logs resultCode. "true" means already bought, and the item is dropped
                // from both lists.
                switch (buyYn.ToLower())
                {
                    case "true":
                        AStoreLogger.Error(string.Format("[AStoreManager] {0} is already purchased!", reqItem.ProductName));
                        // DownloadManagerType.Both drops the item from the status list and from my
                        // downloads, so an already-bought product leaves no entry behind.
                        DownloadManager.RemoveDownloadItem(reqItem.Key, DownloadManagerType.Both, false);
                        OpenMessageLayerPopup(AStoreMessageBoxNormal.AlreadyBought, null);
                        break;
                    case "false":
                        AStoreLogger.Error(string.Format("[AStoreManager] {0} is not purchased ever!", reqItem.ProductName));
                        // The purchase URI is read only on this branch, because only the payment
                        // popup needs it.
                        string purchaseUri = AStoreXmlUtil.GetElementValue(xDoc.Root, "buyUri");

                        if (product != null)
                        {
                            DoGet(product);
                        }
                        else
                        {
                            // reqItem.Key goes with the URI so that the payment popup can address
                            // the same status item later. The popup is owned by the application
                            // main window.
                            Popup(PopupName.PurchaseNPayment, Application.Current.MainWindow, true, new AStorePurchaseNPaymentArgs(purchaseUri, reqItem.Key));
                        }
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[AStoreManager] An unhandled buyYn value for purchaseYn.as - buyYn : {0}", buyYn));
                        // An unknown answer, for example "n", removes the item from both lists
                        // without any popup, so the user sees it disappear silently.
                        DownloadManager.RemoveDownloadItem(reqItem.Key, DownloadManagerType.Both, false);
                        break;
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreManager] An exception has occurred while parse response of purchaseYn.as!", ex);

                // The catch reads resultCode only for logging. "0" is skipped because the failure
                // then lay in parsing buyYn rather than in a server error.
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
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
            // Handles the apiInfo response for a pending download. It compares the app's required
            // platform version with the device's version. The download then continues, asks the
            // user to confirm, or is removed with an error message. PurchaseProduct instances
            // continue as re-downloads, and every other Product continues as a new purchase.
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
                // Only resultCode "0" carries osName and apiVer. Any other code, such as "5", goes
                // to the default branch, which removes the item and shows the code in its error
                // text.
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");

                switch (resultCode)
                {
                    case "0":
                        appPlatform = AStoreXmlUtil.GetElementValue(xDoc.Root, "osName");
                        // When apiVer is missing or empty, the app's required version is taken as
                        // "1.0" before any comparison.
                        appPlatformVer = AStoreXmlUtil.GetElementValue(xDoc.Root, "apiVer");
                        AStoreLogger.Information(string.Format("[AStoreManager] {0} appl's platform : {1}, platform ver : {2}", item.ProductName, appPlatform, appPlatformVer));

                        // 폭폭-2257 AppVersion 체크(for Android)
                        appPlatformVer = string.IsNullOrEmpty(appPlatformVer) ? "1.0" : appPlatformVer;
                        // A connected device is checked against its live platform version, and a
                        // newer app requirement is refused outright. Without a connection, the
                        // version stored in storeCommon for the selected device is used instead,
                        // and the user may choose to continue.
                        if (AStoreDeviceEngineUtil.IsDeviceConnected())
                        {
                            // A connected device is compared using its live version. Higher means
                            // the app needs a newer platform than the device has, for example app
                            // "4.0" against a device on "2.3".
                            currentConnPlatformVer = AStoreDeviceEngineUtil.GetConnectedPlatformVersion();
                            AStorePlatformVersionComparision compResultConnDevice = AStoreDeviceEngineUtil.ComparePlatfromVersion(appPlatformVer, currentConnPlatformVer);
                            
                            if (compResultConnDevice == AStorePlatformVersionComparision.Higher)
                            {
                                AStoreLogger.Information(string.Format("[AStoreManager] Cannot download {0} app! appl's platform ver : {1}, device's platform ver = {2}", item.ProductName, appPlatformVer, currentConnPlatformVer));

                                // The item is removed first and the error message is then set on
                                // the same key. The user sees the required version formatted into
                                // the message as the reason.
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

                            // Reached when the versions are Same or Lower, meaning the connected
                            // device can run the app.
                            if (product is PurchaseProduct)
                            {
                                DoReDownloadContinue(product as PurchaseProduct);
                            }
                            else
                            {
                                DoPurchaseContinue(product);
                            }
                            // This return keeps a connected device from also falling into the
                            // stored-version check below.
                            return;
                        }

                        string Plat = string.Empty;
                        string platformVer = string.Empty;
                        string selectedDeviceID = this.CurrentSelectedDeviceID;
                        // Without a connection, the platform and version recorded for
                        // CurrentSelectedDeviceID are used. Plat is filled but is not used
                        // afterwards.
                        GetDevicePlatformVerFromStoreCommon(selectedDeviceID, out Plat, out platformVer);

                        // The same comparison as the connected case, but here a Higher result only
                        // warns the user instead of refusing the download.
                        AStorePlatformVersionComparision compResult = AStoreDeviceEngineUtil.ComparePlatfromVersion(appPlatformVer, platformVer);

                        //App의 목표 단말의 버전이 낮은 경우에 App을 다운로드 할 것인지 확인하도록 한다.
                        if (compResult == AStorePlatformVersionComparision.Higher)
                        {
                            AStoreLogger.Warning(string.Format("[AStoreManager] Device's platform version lower than appl's platform version! appl's platform ver : {0}, device's platform ver = {1}", appPlatformVer, platformVer));

                            // The continuation runs later inside the popup callback, so this
                            // method returns at the return below before the user has answered.
                            OpenMessageLayerPopup(AStoreMessageBoxEx.CheckPlatformVer, new AStoreCheckPlatformVerArgs(appPlatform, appPlatformVer), (MessageBoxResult result) =>
                            {
                                // Only OK continues. Any other result, such as closing the dialog,
                                // takes the cancel branch.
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
                                    // On cancel the item is removed from both lists, not only from
                                    // my downloads, so no partial entry or old size is left for
                                    // the next attempt.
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
                            // Same or Lower against the stored version continues with no prompt.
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
                        // The result code is appended in brackets after the error text, for
                        // example "... [5]".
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
                // Any throw inside the switch, including one from a continuation call, lands here.
                // The download is removed from my downloads with a network error.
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

        #endregion

#region Pop-up UIs
#region 폭폭-4065
#endregion
#region 마켓팅 기기 선택 관련 고도화 - 1차 개발
#endregion
#region #Description
#endregion
#region #Description
#endregion
#endregion

        #region AStorePluginService Request

        /// <summary>
        /// A plain get and set over _isNotificationExist with no change notification or side
        /// effect.
        /// </summary>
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

        /// <summary>
        /// The session's account was refused: the user is told, the caller's action runs, and
        /// sign-in opens for another account.
        /// </summary>
        public void ChangeAccountConfirm(Action postAction)
        {
            // postAction runs inside the popup callback, after the user has dismissed the message,
            // and always before the sign-in layer opens.
            OpenMessageLayerPopup(AStoreMessageBoxNormal.SessionDisconnect, (MessageBoxResult result) =>
            {
                if (postAction != null)
                {
                    postAction();
                }

                OpenLayerPopup(LayerPopupName.SignIn);
            });
        }

        /// <summary>
        /// Exposes RequestService to callers outside the manager. The int returned is whatever
        /// RequestService returns for this request.
        /// </summary>
        public int RequestJob(AStoreServiceRequest requestType, Action<int, System.Xml.Linq.XDocument> responseXDoc, AStoreRequestArgs requestArgs)
        {
            return RequestService(requestType, responseXDoc, requestArgs);
        }

#region "동태 헷"

        #endregion

        public void RequestQuavilorDRM(string url, string data, Action<int, System.Xml.Linq.XDocument> callback) 
        {
            // Forwards to the base implementation with the same url, data and callback. A public
            // member of the same name hides the base one.
            base.RequestQuavilorDRM(url, data, callback);
        }

        //NDC200
        public AStoreJobResultArgs DoManagerJob(AStoreManagerJob jobType, ManagedViewModelBase callerVM, AStoreManagedArgs args, Action<int, System.Xml.Linq.XDocument> callback)
        {
            // The result object is created up front and reports RequestOK for every job type. This
            // holds even when a type check fails and no request is sent.
            AStoreJobResultArgs retArg = new AStoreJobResultArgs();

            switch (jobType)
            {
                // This job needs no input, so empty request args are sent and the args parameter
                // is ignored.
                case AStoreManagerJob.DeleteEasyBuySetting:
                    RequestService(AStoreServiceRequest.resetEasyBuySetting, callback, new AStoreRequestArgs());
                    break;

                case AStoreManagerJob.ChangePassword:
                    // The as cast yields null when args is of another type. That null is passed to
                    // RequestService unchecked, unlike the detail-tab jobs below.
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
                        // Description, screenshot, movie and event jobs all send only the
                        // ProductId, wrapped in the same args type. Only the AStoreServiceRequest
                        // value differs between them.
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
                        // PageNo and PerPage pass straight through, so the caller chooses the page
                        // of comments to fetch.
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
                        // Modify and delete are keyed by CommentId, while submit is keyed by
                        // ProductId.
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
                        // MyRate is sent exactly as the caller set it. No range is checked here.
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
                    // The receipt args are sent unchanged. The job is skipped only when args is
                    // not an AStoreReceiptRequestArgs.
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
                            // The stored three-argument callback drops its extra object and
                            // forwards only the request id and document to the caller's callback.
                            addWishReq.Callback = (requestId, xDoc, obj) => callback(requestId, xDoc);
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
                    // Counts the ids already requested, compared after each request against the
                    // list's current count. Like DeleteQna, this job has no null check on its
                    // args.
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

            // RequestOK means only that the job was dispatched. The server outcome arrives later
            // through the callback.
            retArg.JobResult = AStoreJobResult.RequestOK;

            return retArg;
        }

#endregion
#region #Description
#endregion
#region UI Event callback

        // 버튼 클릭 이후 조회된 _nameAuthCheckDict으로 처리
        private void CheckNameVerification(int requestID, XDocument xDoc)
        {
            // A response whose request key was never stored, or was already removed, is only
            // logged, and the purchase flow stops there for that click.
            if (_nameAuthCheckDic.ContainsKey(requestID))
            {
                // Handles the apiInfo response requested for name verification. It refuses
                // PSMS-only products, refreshes the age limit and then passes the product on to
                // CheckAgeLimitForPurchase. The entry is removed before the response is parsed, so
                // a second response with the same id falls into the else branch.
                Product product = _nameAuthCheckDic[requestID];
                _nameAuthCheckDic.Remove(requestID);

                // Only "0" continues the purchase. Any other code is logged and nothing is shown
                // to the user.
                string result = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");

                switch (result)
                {
                    case "0":
                        bool isPsmsProduct = false;
                        // TryParse sets false when the element is missing or not a boolean, so
                        // such a product is treated as not PSMS-only.
                        bool.TryParse(AStoreXmlUtil.GetElementValue(xDoc.Root, "isPsmsProduct"), out isPsmsProduct);
            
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
                        product.AgeLimit = AStoreXmlUtil.GetElementValue(xDoc.Root, "ageLimit");
                        CheckAgeLimitForPurchase(product);
                        break;
                    default:
                        // The dictionary entry is already gone at this point, so a retry needs a
                        // fresh request and entry.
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
        private int GetProductAgeLimit(String ageLimit)
        {
            // Strips every '+' from the text before parsing, so "15+" is read as 15 and "+18" as
            // 18.
            string tempStr = ageLimit.Replace("+", String.Empty);
            // This initial 18 does not survive on its own, because TryParse sets limitAge to 0
            // when it fails. The explicit reset below is what makes 18 the fallback.
            int limitAge = 18;
            // A missing or unparsable limit falls back to 18 after the '+' is stripped, so "19+"
            // gives 19, "" gives 18 and "R" gives 18. A null ageLimit throws at Replace, and
            // CheckAgeLimitForPurchase catches that and shows the network error.
            if (!Int32.TryParse(tempStr, out limitAge))
            {
                limitAge = 18;
            }

            // Parsed values pass through unchanged, including 0 or a negative number such as "-1".
            return limitAge;
        }


#endregion
    }

}
