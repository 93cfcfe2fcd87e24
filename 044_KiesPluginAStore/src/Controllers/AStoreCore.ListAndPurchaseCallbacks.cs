/*
 * Turns service responses into app actions. Product-list and Q&A results are forwarded as
 * model-loaded notifications, each tagged with the request kind it answers. The purchase, download
 * and install responses are XML, and each one drives the next step. CallbackPurchaseComplete
 * either hands the same response straight to CallbackDoDownloadProcess or opens a credit-card
 * popup that later resumes or cancels the job. CallbackDoDownloadProcess asks for the download and
 * binds the new request ID to the same DownloadManager item. CallbackInstall finishes the job on
 * the device or records the error. The three XML callbacks find their item through the request ID
 * registered in DownloadManager, and they end with ShootWaitingItem unless they return early.
 */
using System;
using System.Windows;
using System.IO;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Windows.Forms;

using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Engines.DeviceEngine;
using Kies.Plugin.AStore.Controllers.Engines.LocalDataEngine;
using Kies.Plugin.AStore.Controllers.Engines;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;

namespace Kies.Plugin.AStore.Controllers
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    /// <summary>
    /// AStore의 공통적으로 관리되는 Data (Model)과 로직을 담당하는 클래스
    /// </summary>
    public abstract partial class AStoreCore
    {

#region ADS
#endregion
#region Service Callback Process Methods

        /// <summary>
        /// Each list handler wraps the request ID and result in ModelLoadedEventArgs with its own
        /// AStoreServiceRequest value, so that listeners can tell apart requests that all return
        /// the same ProductList type.
        /// </summary>
        private void _modelFactory_GetAlsoBoughtCompleted(object sender, ProductListArgs e)
        {
            ShootModelLoaded<ProductList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.alsoBoughtProduct));
        }

        private void _modelFactory_GetProductTop5ListCompleted(object sender, ProductListArgs e)
        {
            ShootModelLoaded<ProductList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.categoryProductTop5List));
        }

        private void _modelFactory_GetSubProductTop5ListCompleted(object sender, ProductListArgs e)
        {
            ShootModelLoaded<ProductList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.subCategoryProductTop5List));
        }

        private void _modelFactory_GetWishListPanelCompleted(object sender, ProductListArgs e)
        {
            ShootModelLoaded<ProductList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.wishListControl));
        }

        /// <summary>
        /// The Q&amp;A list and Q&amp;A detail handlers follow the same pattern but carry
        /// QuestionList and QnA models instead of ProductList.
        /// </summary>
        private void _modelFactory_GetQuestionListCompleted(object sender, QuestionListArgs e)
        {
            ShootModelLoaded<QuestionList>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.myQnaList));
        }

        private void _modelFactory_GetQnADetailCompleted(object sender, QnADetailArgs e)
        {
            ShootModelLoaded<QnA>(new ModelLoadedEventArgs(e.RequestID, e.Result, AStoreServiceRequest.myQnaView));
        }
        #endregion

        #region Callback Methods -  Essential for application operation

        /// <summary>
        /// 구매 완료 응답을 처리하여 다운로드 과정을 수행
        /// </summary>
        /// <param name="requestID">호출 RequestID</param>
        /// <param name="xDoc">API 응답 Response</param>
        private void CallbackPurchaseComplete(int requestID, XDocument xDoc)
        {
            string resultCode = string.Empty;
            // The item is looked up by the request ID that was registered against it when the
            // purchase request was sent.
            DownloadStatusItem retItem = DownloadManager.GetItemFromHashCode(requestID, DownloadManagerType.DownloadStatus);

            try
            {
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");

                // "0" means success, "5000" means the user was not logged in, and "5900" means a
                // direct-billing-only product; any other code gets a generic message with the code
                // attached.
                switch (resultCode)
                {
                    case "0":
                        bool tempEasyBuyYn = false;

                        // Free products need no payment check, so the same response goes straight
                        // to the download step and cj is raised with success.
                        if (retItem.FreeYn)
                        {
                            AStoreLogger.Information("[AStoreCore] Call CallbackDoDownloadProcess() for download job.");
                            CallbackDoDownloadProcess(requestID, xDoc);
                            if (cj != null)
                                cj(this, new PurchaseCompleteEventArgs(true));
                        }
                        else if (!bool.TryParse(AStoreXmlUtil.GetElementValue(xDoc.Root, "easyBuyYn", string.Empty), out tempEasyBuyYn))
                        {
                            // bool.TryParse accepts only "true" or "false", in any letter case, so
                            // a missing easyBuyYn element or a value such as "Y" cancels the job
                            // with a network-error popup.
                            OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
                            DoDownloadCancelProcess(requestID);
                        }
                        else if (tempEasyBuyYn)
                        {
                            // When easy buy is enabled the payment is already settled, so the
                            // download starts just as it does for a free product.
                            AStoreLogger.Information("[AStoreCore] Call CallbackDoDownloadProcess() for download job.");
                            CallbackDoDownloadProcess(requestID, xDoc);
                            if (cj != null)
                                cj(this, new PurchaseCompleteEventArgs(true));
                        }
                        else
                        {
                            // When easy buy is off, the user must first set up a card, so a
                            // payment page URI is built for the popup.
                            string easyBuyUri = string.Empty;

                            if ("1".Equals(StoreCommon.PGType))
                            {
                                // For PGType "1", pgUri2 gets a ticket built from the first 52
                                // characters of the session cookie and the shop ID; a cookie
                                // shorter than 52 characters makes Substring throw, which lands in
                                // the catch block.
                                easyBuyUri = AStoreXmlUtil.GetElementValue(xDoc.Root, "pgUri2") + "&ticket=" + AStoreCryptoUtil.GetPhrase(_webDataEngine.SessionCookie.Value.Substring(0, 52), StoreCommon.ShopID);
                            }
                            else
                            {
                                easyBuyUri = AStoreXmlUtil.GetElementValue(xDoc.Root, "pgUri");
                            }

                            AStoreLogger.Information("[AStoreCore] Credit card is not set. Popup credit card setting dialog.");
                            // The popup keeps the request ID and two callbacks, so that finishing
                            // card setup resumes DoPurchaseDownloadProcess for this job and
                            // abandoning it runs DoDownloadCancelProcess.
                            Popup(PopupName.CreditCardSetting, new AStoreCreditCardSettingProcessArgs(easyBuyUri, requestID, new Action<int>((keyParam) => DoPurchaseDownloadProcess(keyParam)), new Action<int>((keyParam) => DoDownloadCancelProcess(keyParam))));
                        }
                        break;
                    case "5000":
                        AStoreLogger.Error(string.Format("[AStoreCore] Cannot purchase product because user did not login before purchase! - resultCode : {0}", resultCode));
                        ProcessPurchaseCompleteCallbackError(retItem, CommonResource.StringResource.AQuavilorApps102);
                        // After the error is shown, the client is switched to its logged-out
                        // state, because the server rejected the session.
                        UserLogouted();
                        break;
                    case "5900":
                        AStoreLogger.Error(string.Format("[AStoreCore] Cannot purchase Direct Billing Only product! - resultCode : {0}", resultCode));
                        ProcessPurchaseCompleteCallbackError(retItem, CommonResource.StringResource.AQuavilorApps338);
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[AStoreCore] An unhandled resultCode for purchaseComplete.as - resultCode : {0}", resultCode));
                        // For example, resultCode "1234" produces the AQuavilorApps308 text
                        // followed by " [1234]".
                        var errMsg = String.Format(CommonResource.StringResource.AQuavilorApps308 + " [{0}]", resultCode);
                        ProcessPurchaseCompleteCallbackError(retItem, errMsg);
                        break;
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreCore] An exception has occurred while parse response of purchaseComplete.as!", e);
                // Exceptions, such as a missing element or a failed cookie substring, get the same
                // generic message but without a code, because no code may have been read.
                ProcessPurchaseCompleteCallbackError(retItem, CommonResource.StringResource.AQuavilorApps308);
            }

            // This runs after every outcome, including errors, so that the next waiting item is
            // always released.
            ShootWaitingItem();
        }

        private void CallbackDoDownloadProcess(int requestID, XDocument xDoc)
        {
            string resultCode = string.Empty;
            DownloadStatusItem retItem = DownloadManager.GetItemFromHashCode(requestID, DownloadManagerType.DownloadStatus);

            // Without an item there is nothing to update, so the method returns before
            // ShootWaitingItem.
            if (retItem == null)
            {
                AStoreLogger.Error("[AStoreCore] retItem is null! Cannot process CallbackDoDownloadProcess!");
                return;
            }

            try
            {
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");


                switch (resultCode)
                {
                    case "0":
                        // A product that was on the wish list leaves the local map, and its server
                        // entry is deleted only when the stored key is non-empty and not the "NULL
                        // ERROR" marker.
                        if (_dicWishItem.ContainsKey(retItem.ProductId))
                        {
                            var wishkey = _dicWishItem[retItem.ProductId];
                            _dicWishItem.Remove(retItem.ProductId);

                            if (!string.IsNullOrEmpty(wishkey) && !wishkey.Equals("NULL ERROR"))
                            {
                                List<string> wishList = new List<string>();
                                wishList.Add(wishkey);

                                DoManagerJob(AStoreManagerJob.DeleteWishList, null, new AStoreDeleteWishListRequestArgs(wishList));
                            }
                        }
                        //download.as에서 download key를 발급받아 호출
                        string strDownloadUri = AStoreParserUtil.ParseDownloadUri(xDoc);
                        // The download key is the query part after the first '?', so "a?k=1" gives
                        // "k=1"; a URI without '?' makes the index throw, which sends control to
                        // the catch block.
                        string strDownloadKey = strDownloadUri.Split('?')[1];
                        string strOrderID = AStoreXmlUtil.GetElementValue(xDoc.Root, "orderId");
                        string strProdName = string.Empty;
                        XElement elementComplete = xDoc.Root.Element("completeList");

                        if (elementComplete != null)
                        {
                            strProdName = AStoreXmlUtil.GetElementValue(elementComplete, "productName");
                        }

                        // The order ID is stored on the item before the download request goes out.
                        retItem.OrderID = strOrderID;

                        string countryMnc;
                        string countryGalsaren;
                        // GetMncCsc fills both out values, which are sent with the download
                        // request.
                        GetMncCsc(out countryMnc, out countryGalsaren);

                       // The download request gets a new request ID, and registering it on the
                       // item lets the download callback find this same item.
                       int downloadRequest =  RequestService(AStoreServiceRequest.downLoad, GetServiceCallBackFunction(AStoreServiceRequest.downLoad), new AStoreDownloadRequestArgs(strDownloadKey, retItem.Key, CurrentSelectedDeviceID, CurrentGALSAREN, countryMnc, countryGalsaren));
                       DownloadManager.InsertHashCodeToItem(retItem.Key, downloadRequest, DownloadManagerType.DownloadStatus);
                              AStoreLogger.Information("[AStoreCore] CallbackDoDownloadProcess() is complete successfully!");
                        break;
                    default:
                        // On failure the item leaves the visible list and MyDownloads, keeps an
                        // error message that includes the code, and any pending purchase job is
                        // dropped before the popup appears.
                        RemoveDownloadListItem(retItem);
                        DownloadManager.RemoveDownloadItem(retItem.Key, DownloadManagerType.MyDownloads, true);

                        var msg = String.Format(CommonResource.StringResource.AQuavilorApps308 + " [{0}]", resultCode);

                        DownloadManager.UpdateErrorMessage(retItem.Key, msg);

                        __pendingPurchaseJobArg = null;

                        AStoreLogger.Error(string.Format("[AStoreCore] An unhandled resultCode for purchaseComplete.as - resultCode : {0}", resultCode));

                        OpenMessageLayerPopup(AStoreMessageBoxNormal.ErrorMessage, new AStoreSimpleArgs(msg), null);
                        break;
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreCore] An exception has occurred while parse response of purchaseComplete.as!", e);
                // The exception path does the same cleanup as a failed result code, but its
                // message has no code.
                RemoveDownloadListItem(retItem);
                DownloadManager.RemoveDownloadItem(retItem.Key, DownloadManagerType.MyDownloads, true);
                DownloadManager.UpdateErrorMessage(retItem.Key, CommonResource.StringResource.AQuavilorApps308);

                __pendingPurchaseJobArg = null;

                OpenMessageLayerPopup(AStoreMessageBoxNormal.ErrorMessage, new AStoreSimpleArgs(CommonResource.StringResource.AQuavilorApps308), null);
            }

            ShootWaitingItem();
        }

        /// <summary>
        /// 설치를 후 설치 결과를 처리
        /// </summary>
        /// <param name="requestID">호출 RequestID</param>
        /// <param name="xDoc">API 응답 Response</param>
        private void CallbackInstall(int requestID, XDocument xDoc)
        {
            string resultCode = string.Empty;
            DownloadStatusItem retItem = DownloadManager.GetItemFromHashCode(requestID, DownloadManagerType.DownloadStatus);
            // The key is captured before the try block because retItem is reassigned further down;
            // error messages always use the original key.
            string strKey = retItem.Key;

            try
            {
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");

                switch (resultCode)
                {
                    case "0":
                        AStoreXmlUtil.GetElementValue(xDoc.Root, "orderId");

                        // If the user cancelled, the method returns at once and skips the refresh,
                        // ShootWaitingItem and DoNextInstallJob.
                        if (retItem.Status == SideLoadingStatus.Cancel)
                        {
                            return;
                        }

                        // The device can disconnect while the server call is in flight, so the
                        // remaining install jobs are closed and this item is removed with a
                        // disconnect message.
                        if (!AStoreDeviceEngineUtil.IsDeviceConnected())
                        {
                            // Install Process 도중 Device 연결이 끊김
                            AStoreLogger.Error("[AStoreCore] Device is disconnected while install process.");
                            CloseWaitingInstallJobs();
                            RemoveInstallItem(retItem);
                            DownloadManager.UpdateErrorMessage(strKey, CommonResource.StringResource.AQuavilorApps125);
                            OpenMessageLayerPopup(AStoreMessageBoxNormal.DisconnectError, null);
                            break;
                        }

                        // The check ignores letter case, so "Game.APP" is kept as it is, while
                        // "Game" becomes "Game.app".
                        if (!retItem.AppPath.ToLower().EndsWith(".app"))
                        {
                            retItem.AppPath += ".app";
                        }
                        // The local data engine returns the item updated for the connected
                        // device's IMEI and the current email, and that returned item replaces
                        // retItem for the rest of the method.
                        retItem = _localDataEngine.UpdateStatusToInstalled(retItem, AStoreDeviceEngineUtil.GetConnectedDeviceIMEI(), CurrentEMailID);

                        DownloadManager.UpdateItemStatusToInstalled(retItem);

                        // Slot 0 of _installList holds the current install job, so it is replaced
                        // with the updated item before package extraction, which continues in
                        // CallbackExtractPackage.
                        _installList[0] = retItem;

                        _localDataEngine.ExtractPackage(_installList[0], AStoreDeviceEngineUtil.GetConnectedDevicePlatform(), CallbackExtractPackage);
                        break;
                    // "2" means the app is already installed on another device, and "100" means
                    // the login session expired; both remove the current install item and show a
                    // matching popup.
                    case "2":
                        AStoreLogger.Error(string.Format("[AStoreCore] {0} is already installed other device!", retItem.ProductName));
                        RemoveCurrentInstallItem();
                        DownloadManager.UpdateErrorMessage(strKey, CommonResource.StringResource.CNotSupportConnDevice);
                        OpenMessageLayerPopup(AStoreMessageBoxNormal.NotSupportedApp, null);
                        break;
                    case "100":
                        AStoreLogger.Error(string.Format("[AStoreCore] Login session is expired when request installEx.as!"));
                        RemoveCurrentInstallItem();
                        DownloadManager.UpdateErrorMessage(strKey, CommonResource.StringResource.AQuavilorApps102);
                        OpenMessageLayerPopup(AStoreMessageBoxNormal.SessionDisconnect, null);
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[AStoreCore] An unhandled resultCode for install.as - resultCode : {0}", resultCode));
                        RemoveCurrentInstallItem();
                        // Unknown codes are appended to the network error text, for example "
                        // [7]".
                        DownloadManager.UpdateErrorMessage(strKey, CommonResource.StringResource.CNetworkErrorDesc + " [" + resultCode + "]");
                        OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(resultCode), null);
                        break;
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreCore] An exception has occurred while process install.as callback!", e);

                // The item is removed only when it exists, but the error is still recorded under
                // the captured key.
                if (retItem != null)
                {
                    RemoveInstallItem(retItem);
                }

                DownloadManager.UpdateErrorMessage(strKey, CommonResource.StringResource.CNetworkErrorDesc);
                OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
            }

            // Windows Mobile devices reload the whole My Downloads list, while other devices
            // refresh only this item without a full reload.
            if (AStoreDeviceEngineUtil.IsWindowsMobileDevice())
            {
                RefreshMyDownloads();
            }
            else
            {
                RefreshMyDownloadsItem(retItem, false);
            }

            ShootWaitingItem();
            // The next queued install starts after every outcome except a cancellation, so one
            // failure does not stall the rest of the queue.
            DoNextInstallJob();
        }
        #endregion
    }
}
