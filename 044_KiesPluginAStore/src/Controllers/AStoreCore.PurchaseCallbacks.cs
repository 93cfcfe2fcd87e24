/*
 * Handles the server replies that follow a purchase, and the download, install and
 * package-extraction steps after it, as part of AStoreCore. Each service callback receives the
 * request id, the parsed XML reply and an optional state object. It reads resultCode, then either
 * moves the job to its next stage or reports an error through DownloadManager, a popup and the
 * log. The request id links the stages: each new RequestService id here is stored on its item with
 * DownloadManager.InsertHashCodeToItem, and the next callback finds the item again with
 * GetItemFromHashCode. Install jobs pass through _installList, where element 0 is the item being
 * installed, from CallbackInstall through ExtractPackage to CallbackExtractPackage and the device
 * engine.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Xml.Linq;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Engines.DeviceEngine;
using Kies.Plugin.AStore.Controllers.Engines.LocalDataEngine;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;

#endregion

// ReSharper disable once CheckNamespace
namespace Kies.Plugin.AStore.Controllers
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public abstract partial class AStoreCore
    {
        #region callback functions

        /// <summary>
        /// Reads resultCode from the purchase reply and acts on it. obj is used only as the
        /// DownloadStatusItem that the error paths update. The cases and their effects match
        /// CallbackPurchaseComplete case for case.
        /// </summary>
        private void CallbackCyberPpcPurchaseComplete(int requestID, XDocument xDoc, object obj)
        {
            var resultCode = string.Empty;
            // The as-cast yields null rather than throwing when obj is not a DownloadStatusItem,
            // so ProcessPurchaseCompleteCallbackError can receive null here.
            var errorItem = obj as DownloadStatusItem;

            // Any exception while reading the reply or running a case lands in the catch below.
            // This includes one raised when cj is invoked. The catch reports AQuavilorApps308
            // without a code.
            try
            {
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");

                switch (resultCode)
                {
                    case "0":

                        AStoreLogger.Information("[AStoreCore] Call CallbackDoDownloadProcess() for download job.");
                        // On success, the same request id and reply go to
                        // CallbackDoDownloadProcess. That method reads completeList/downLoadUri
                        // from this reply and looks the item up under this request id. If the id
                        // is not registered, it logs and returns without downloading.
                        CallbackDoDownloadProcess(requestID, xDoc, null);
                        // cj is invoked only when it is not null, always with true. This happens
                        // after CallbackDoDownloadProcess returns, whatever that method's own
                        // outcome was.
                        if (cj != null)
                        {
                            cj(this, new PurchaseCompleteEventArgs(true));
                        }
                        break;
                    // 5000 is logged as a missing login. The item is failed with AQuavilorApps102,
                    // and UserLogouted is called only after that.
                    case "5000":
                        AStoreLogger.Error(
                            string.Format(
                                "[AStoreCore] Cannot purchase product because user did not login before purchase! - resultCode : {0}",
                                resultCode));
                        ProcessPurchaseCompleteCallbackError(errorItem, StringResource.AQuavilorApps102);

                        UserLogouted();
                        break;
                    // 5900 is logged as a Direct Billing Only product and fails the item with
                    // AQuavilorApps338.
                    case "5900":
                        AStoreLogger.Error(
                            string.Format("[AStoreCore] Cannot purchase Direct Billing Only product! - resultCode : {0}",
                                resultCode));
                        ProcessPurchaseCompleteCallbackError(errorItem, StringResource.AQuavilorApps338);

                        break;
                    default:

                        AStoreLogger.Error(
                            string.Format("[AStoreCore] An unhandled resultCode for purchaseComplete.as - resultCode : {0}",
                                resultCode));
                        // Unknown codes are appended in brackets. For example, resultCode 1234
                        // gives AQuavilorApps308 + " [1234]".
                        ProcessPurchaseCompleteCallbackError(errorItem,
                            StringResource.AQuavilorApps308 + " [" + resultCode + "]");

                        break;
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreCore] An exception has occurred while parse response of purchaseComplete.as!",
                    ex);
                ProcessPurchaseCompleteCallbackError(errorItem, StringResource.AQuavilorApps308);
            }

            // Runs after every outcome, including the catch. On success it also runs inside
            // CallbackDoDownloadProcess when that method finds its item.
            ShootWaitingItem();
        }

        /// <summary>
        /// Same dispatch as CallbackCyberPpcPurchaseComplete, plus codes 5800 to 5804. For those,
        /// danalCode is shown in brackets after the message.
        /// </summary>
        private void CallbackMicroPurchaseComplete(int requestID, XDocument xDoc, object obj)
        {
            var resultCode = string.Empty;
            var danalCode = string.Empty;
            var errorItem = obj as DownloadStatusItem;

            try
            {
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
                // danalCode is read before the switch so every failure case, the default included,
                // can show it.
                danalCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "danalCode");


                switch (resultCode)
                {
                    case "0":

                        AStoreLogger.Information("[AStoreCore] Call CallbackDoDownloadProcess() for download job.");
                        CallbackDoDownloadProcess(requestID, xDoc, null);
                        if (cj != null)
                        {
                            cj(this, new PurchaseCompleteEventArgs(true));
                        }
                        break;
                    case "5000":
                        AStoreLogger.Error(
                            string.Format(
                                "[AStoreCore] Cannot purchase product because user did not login before purchase! - resultCode : {0}",
                                resultCode));
                        ProcessPurchaseCompleteCallbackError(errorItem, StringResource.AQuavilorApps102);

                        UserLogouted();
                        break;
                    case "5900":
                        AStoreLogger.Error(
                            string.Format("[AStoreCore] Cannot purchase Direct Billing Only product! - resultCode : {0}",
                                resultCode));
                        ProcessPurchaseCompleteCallbackError(errorItem, StringResource.AQuavilorApps338);

                        break;
                    // Each code from 5800 to 5804 maps to its own message string. For example,
                    // 5802 with danalCode 17 shows AQuavilorApps538 + " [17]".
                    case "5800":
                        AStoreLogger.Error(
                            string.Format(
                                "[AStoreCore] Micro purchase has been failed! - resultCode : {0}, danalCode : {1}",
                                resultCode, danalCode));
                        ProcessPurchaseCompleteCallbackError(errorItem,
                            StringResource.AQuavilorApps542 + " [" + danalCode + "]");
                        break;
                    case "5801":
                        AStoreLogger.Error(
                            string.Format(
                                "[PurchasePaymentKrViewModel] An error has occurred while purchase with micro payment! resultCode : {0}, danalCode : {1}",
                                resultCode, danalCode));
                        ProcessPurchaseCompleteCallbackError(errorItem,
                            StringResource.AQuavilorApps548 + " [" + danalCode + "]");
                        break;
                    case "5802":
                        AStoreLogger.Error(
                            string.Format(
                                "[PurchasePaymentKrViewModel] An error has occurred while purchase with micro payment! resultCode : {0}, danalCode : {1}",
                                resultCode, danalCode));
                        ProcessPurchaseCompleteCallbackError(errorItem,
                            StringResource.AQuavilorApps538 + " [" + danalCode + "]");
                        break;
                    case "5803":
                        AStoreLogger.Error(
                            string.Format(
                                "[PurchasePaymentKrViewModel] An error has occurred while purchase with micro payment! resultCode : {0}, danalCode : {1}",
                                resultCode, danalCode));
                        ProcessPurchaseCompleteCallbackError(errorItem,
                            StringResource.AQuavilorApps537 + " [" + danalCode + "]");
                        break;
                    case "5804":
                        AStoreLogger.Error(
                            string.Format(
                                "[AStoreCore] Micro purchase has been failed! - resultCode : {0}, danalCode : {1}",
                                resultCode, danalCode));
                        ProcessPurchaseCompleteCallbackError(errorItem,
                            StringResource.AQuavilorApps550 + " [" + danalCode + "]");
                        break;
                    default:

                        AStoreLogger.Error(
                            string.Format("[AStoreCore] An unhandled resultCode for purchaseComplete.as - resultCode : {0}",
                                resultCode));
                        // Unknown codes show both values joined by a dash. For example, resultCode
                        // 1234 with danalCode 77 gives AQuavilorApps308 + " [1234-77]".
                        ProcessPurchaseCompleteCallbackError(errorItem,
                            StringResource.AQuavilorApps308 + " [" + resultCode + "-" + danalCode + "]");

                        break;
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreCore] An exception has occurred while parse response of purchaseComplete.as!",
                    ex);
                // The catch shows AQuavilorApps308 with neither code, even when resultCode was
                // already read.
                ProcessPurchaseCompleteCallbackError(errorItem, StringResource.AQuavilorApps308);
            }

            ShootWaitingItem();
        }

        /// <summary>
        /// Plain purchase reply handler. Its cases, including the hand-off to
        /// CallbackDoDownloadProcess on 0, match CallbackCyberPpcPurchaseComplete.
        /// </summary>
        private void CallbackPurchaseComplete(int requestID, XDocument xDoc, object obj)
        {
            var resultCode = string.Empty;
            var errorItem = obj as DownloadStatusItem;

            try
            {
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");

                switch (resultCode)
                {
                    case "0":

                        AStoreLogger.Information("[AStoreCore] Call CallbackDoDownloadProcess() for download job.");
                        CallbackDoDownloadProcess(requestID, xDoc, null);
                        if (cj != null)
                        {
                            cj(this, new PurchaseCompleteEventArgs(true));
                        }
                        break;
                    case "5000":
                        AStoreLogger.Error(
                            string.Format(
                                "[AStoreCore] Cannot purchase product because user did not login before purchase! - resultCode : {0}",
                                resultCode));
                        ProcessPurchaseCompleteCallbackError(errorItem, StringResource.AQuavilorApps102);

                        UserLogouted();
                        break;
                    case "5900":
                        AStoreLogger.Error(
                            string.Format("[AStoreCore] Cannot purchase Direct Billing Only product! - resultCode : {0}",
                                resultCode));
                        ProcessPurchaseCompleteCallbackError(errorItem, StringResource.AQuavilorApps338);

                        break;
                    default:

                        AStoreLogger.Error(
                            string.Format("[AStoreCore] An unhandled resultCode for purchaseComplete.as - resultCode : {0}",
                                resultCode));
                        ProcessPurchaseCompleteCallbackError(errorItem,
                            StringResource.AQuavilorApps308 + " [" + resultCode + "]");

                        break;
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreCore] An exception has occurred while parse response of purchaseComplete.as!",
                    ex);
                ProcessPurchaseCompleteCallbackError(errorItem, StringResource.AQuavilorApps308);
            }

            // Called on every path, as in the other purchase callbacks.
            ShootWaitingItem();
        }

        /// <summary>
        /// Cancels a pending purchase download. It finds the item registered under requestID,
        /// removes it from the shown list, and removes it from DownloadManager with
        /// DownloadManagerType.Both.
        /// </summary>
        private void DoDownloadCancelProcess(int requestID)
        {
            var retItem = DownloadManager.GetItemFromHashCode(requestID, DownloadManagerType.DownloadStatus);

            if (retItem != null)
            {
                RemoveDownloadListItem(retItem);
                DownloadManager.RemoveDownloadItem(retItem.Key, DownloadManagerType.Both, true);
            }
            // Cleared even when no item was found, so a later DoPurchaseDownloadProcess takes its
            // cancel branch.
            __pendingPurchaseJobArg = null;
        }


        /// <summary>
        /// Continues a purchase held in __pendingPurchaseJobArg by sending purchaseCompleteEx with
        /// CallbackDoDownloadProcess as its reply handler. With nothing pending, the item is
        /// cancelled instead.
        /// </summary>
        private void DoPurchaseDownloadProcess(int requestID)
        {
            var item = DownloadManager.GetItemFromHashCode(requestID, DownloadManagerType.DownloadStatus);

            if (__pendingPurchaseJobArg != null)
            {
                // The pending arguments are changed in place before sending: easy-buy settlement
                // is set to "true" and PGType is taken from StoreCommon.
                __pendingPurchaseJobArg.EasyBuySettlement = "true";
                __pendingPurchaseJobArg.PGType = StoreCommon.PGType;

                var id = RequestService(AStoreServiceRequest.purchaseCompleteEx, new Action<int, XDocument, object>(CallbackDoDownloadProcess),
                    __pendingPurchaseJobArg);
                // Re-keys the item under the new request id, so CallbackDoDownloadProcess can find
                // it from its requestID.
                DownloadManager.InsertHashCodeToItem(item.Key, id, DownloadManagerType.DownloadStatus);
            }
            else
            {
                DoDownloadCancelProcess(requestID);
            }
        }

        /// <summary>
        /// Starts the download after an Inicis payment. The item is looked up by productId rather
        /// than by request id, and an unknown productId only logs an error.
        /// </summary>
        protected void DoDownloadProcessInicis(string shopId, string orderId, string productId, string userId)
        {
            var retItem = DownloadManager.GetItemFromProductId(productId, DownloadManagerType.DownloadStatus);
            if (retItem != null)
            {
                // A product on the wish list is removed from _dicWishItem at once. A
                // DeleteWishList job is issued only when its key is neither empty nor the literal
                // "NULL ERROR".
                if (_dicWishItem.ContainsKey(retItem.ProductId))
                {
                    var itemKey = _dicWishItem[retItem.ProductId];
                    _dicWishItem.Remove(retItem.ProductId);

                    if (!string.IsNullOrEmpty(itemKey) && !itemKey.Equals("NULL ERROR"))
                    {
                        var deleteList = new List<string> {itemKey};
                        DoManagerJob(AStoreManagerJob.DeleteWishList, null, new AStoreDeleteWishListRequestArgs(deleteList));
                    }
                }

                // Builds the query from the four arguments with a leading '?'. For example, S, O,
                // P and U give "?shopId=S&orderId=O&productId=P&userId=U". Values are concatenated
                // as given, without URL encoding.
                var urlParam = string.Concat("?shopId=", shopId, "&orderId=", orderId, "&productId=", productId,
                    "&userId=", userId);

                retItem.OrderID = orderId;

                // mnc and csc come from GetMncCsc and go into the download request along with the
                // selected device id and CurrentGALSAREN.
                string mnc, csc;
                GetMncCsc(out mnc, out csc);
                var downloadArg = new AStoreDownloadRequestArgs(urlParam, retItem.Key, CurrentSelectedDeviceID,
                    CurrentGALSAREN, mnc, csc);

                // The downLoad reply handler comes from GetServiceCallBackFunction. The new
                // request id is then stored on the item so that handler can find it.
                var id = RequestService(AStoreServiceRequest.downLoad, GetServiceCallBackFunction(AStoreServiceRequest.downLoad),
                    downloadArg);
                DownloadManager.InsertHashCodeToItem(retItem.Key, id, DownloadManagerType.DownloadStatus);
                
                AStoreLogger.Information("[AStoreCore] DoDownloadProcessInicis() is complete successfully!");
            }
            else
            {
                AStoreLogger.Error("[AStoreCore] DoDownloadProcessInicis() has been failed because retItem is null!");
            }
        }

        /// <summary>
        /// Handles a reply that carries download details: a purchaseCompleteEx reply, or a purchase
        /// reply forwarded by the purchase callbacks. On resultCode 0 it issues the actual downLoad
        /// request.
        /// </summary>
        private void CallbackDoDownloadProcess(int requestID, XDocument xDoc, object obj)
        {
            var resultCode = string.Empty;
            var retItem = DownloadManager.GetItemFromHashCode(requestID, DownloadManagerType.DownloadStatus);

            // With no item registered under requestID, nothing is updated and ShootWaitingItem is
            // not called.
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

                        //Wish 리스트에 있는 상품일 경우 해당 상품 wish 해제

                        if (_dicWishItem.ContainsKey(retItem.ProductId))
                        {
                            // Same wish-list rule as in DoDownloadProcessInicis: the local entry
                            // goes first, and the server deletion is skipped for an empty key or
                            // "NULL ERROR".
                            var itemKey = _dicWishItem[retItem.ProductId];
                            _dicWishItem.Remove(retItem.ProductId);

                            if (!string.IsNullOrEmpty(itemKey) && !itemKey.Equals("NULL ERROR"))
                            {
                                var deleteList = new List<string> {itemKey};
                                DoManagerJob(AStoreManagerJob.DeleteWishList, null,
                                    new AStoreDeleteWishListRequestArgs(deleteList));
                            }
                        }

                        // downLoadUri comes from the first completeList descendant.
                        var uriStr =
                            AStoreXmlUtil.GetFirstElementValue(
                                xDoc.Descendants("completeList"), "downLoadUri");
                        // Keeps the segment after the first '?', up to any next '?'. For example,
                        // "file?a=1&b=2" gives "a=1&b=2". A URI with no '?' makes index 1 throw
                        // into the catch below.
                        var urlParam = uriStr.Split('?')[1];
                        
                        var orderId = AStoreXmlUtil.GetElementValue(xDoc.Root, "orderId");

                        var productName = string.Empty;

                       

                        if (xDoc.Root != null)
                        {
                            var completeListElement = xDoc.Root.Element("completeList");

                            if (completeListElement != null)
                            {
                                productName =
                                AStoreXmlUtil.GetElementValue(completeListElement,
                                        "productName");
                            }
                        }

                     
                        // The reply's orderId is stored on the item before the download request is
                        // built from it.
                        retItem.OrderID = orderId;

                        string mnc, csc;
                        GetMncCsc(out mnc, out csc);
                        var downloadArg = new AStoreDownloadRequestArgs(urlParam, retItem.Key, CurrentSelectedDeviceID,
                            CurrentGALSAREN, mnc, csc);

                        var id = RequestService(AStoreServiceRequest.downLoad,
                            GetServiceCallBackFunction(AStoreServiceRequest.downLoad), downloadArg);
                        DownloadManager.InsertHashCodeToItem(retItem.Key, id, DownloadManagerType.DownloadStatus);
                        AStoreLogger.Information("[AStoreCore] CallbackDoDownloadProcess() is complete successfully!");

                        break;
                    default:

                        // Any non-zero resultCode removes the item from the shown list and removes
                        // it with DownloadManagerType.MyDownloads, not Both. It then records the
                        // error text under the same key.
                        RemoveDownloadListItem(retItem);

                        DownloadManager.RemoveDownloadItem(retItem.Key, DownloadManagerType.MyDownloads, true);
                        DownloadManager.UpdateErrorMessage(retItem.Key, StringResource.AQuavilorApps308 + " [" + resultCode + "]");
                        // Dropping the pending arguments makes a later DoPurchaseDownloadProcess
                        // take its cancel branch.
                        __pendingPurchaseJobArg = null;

                        AStoreLogger.Error(
                            string.Format("[AStoreCore] An unhandled resultCode for purchaseComplete.as - resultCode : {0}",
                                resultCode));
                        OpenMessageLayerPopup(AStoreMessageBoxNormal.ErrorMessage,
                            new AStoreSimpleArgs(StringResource.AQuavilorApps308 + " [" + resultCode + "]"), null);

                        break;
                }
            }
            catch (Exception ex)
            {
                // Repeats the default case's cleanup, but the error text and popup use
                // AQuavilorApps308 without a code.
                AStoreLogger.Error("[AStoreCore] An exception has occurred while parse response of purchaseComplete.as!",
                    ex);
                RemoveDownloadListItem(retItem);

                DownloadManager.RemoveDownloadItem(retItem.Key, DownloadManagerType.MyDownloads, true);
                DownloadManager.UpdateErrorMessage(retItem.Key, StringResource.AQuavilorApps308);
                __pendingPurchaseJobArg = null;

                OpenMessageLayerPopup(AStoreMessageBoxNormal.ErrorMessage, new AStoreSimpleArgs(StringResource.AQuavilorApps308),
                    null);
            }

            // Reached after success, failure and exceptions, but not after the early return for a
            // missing item.
            ShootWaitingItem();
        }

        /// <summary>
        /// Handles the install reply. On resultCode 0 it marks the item installed and starts
        /// package extraction, which continues in CallbackExtractPackage. Other codes drop the
        /// current install item, record an error on it and show a matching popup.
        /// </summary>
        private void CallbackInstall(int requestID, XDocument xDoc, object obj)
        {
            var resultCode = string.Empty;
            var retItem = DownloadManager.GetItemFromHashCode(requestID, DownloadManagerType.DownloadStatus);
            // itemSeqID falls back to an empty string, so error text can still be passed on when
            // no item is registered under requestID.
            var itemSeqID = retItem != null ? retItem.Key : string.Empty;

            try
            {
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");

                switch (resultCode)
                {
                    case "0":

                        var orderId = AStoreXmlUtil.GetElementValue(xDoc.Root, "orderId");


                        // A cancelled item returns at once. The RefreshMyDownloadsItem,
                        // ShootWaitingItem and DoNextInstallJob calls at the end of the method are
                        // then skipped.
                        if (retItem.Status == SideLoadingStatus.Cancel)
                        {
                            return;
                        }

                        // If no device is connected when the reply arrives, the waiting install
                        // jobs are closed, this item is removed, and the disconnect popup is
                        // shown.
                        if (!AStoreDeviceEngineUtil.IsDeviceConnected())
                        {
                            AStoreLogger.Error("[AStoreCore] Device is disconnected while install process.");

                            CloseWaitingInstallJobs();
                            RemoveInstallItem(retItem);

                            DownloadManager.UpdateErrorMessage(itemSeqID, StringResource.AQuavilorApps125);
                            OpenMessageLayerPopup(AStoreMessageBoxNormal.DisconnectError, null);
                        }
                        else
                        {
                            // Makes AppPath end in ".app", checked case-insensitively. For
                            // example, "Game" becomes "Game.app", while "Game.APP" is left as it
                            // is.
                            if (!retItem.AppPath.ToLowerInvariant().EndsWith(".app"))
                            {
                                retItem.AppPath += ".app";
                            }
                            // UpdateStatusToInstalled is given the connected device's IMEI and
                            // CurrentEMailID. Its return value replaces retItem and is then passed
                            // to DownloadManager.
                            retItem = _localDataEngine.UpdateStatusToInstalled(retItem,
                                AStoreDeviceEngineUtil.GetConnectedDeviceIMEI(),
                                CurrentEMailID);
                            DownloadManager.UpdateItemStatusToInstalled(retItem);

                            // Slot 0 of _installList is overwritten with the updated item.
                            // CallbackExtractPackage takes its install data from _installList[0],
                            // since it receives only a path.
                            _installList[0] = retItem;
                           _localDataEngine.ExtractPackage(_installList[0], AStoreDeviceEngineUtil.GetConnectedDevicePlatform(),CallbackExtractPackage);
                        }
                        break;
                    // 2 is logged as the product being installed on another device. It records
                    // CNotSupportConnDevice and shows NotSupportedApp.
                    case "2":
                        AStoreLogger.Error(
                            string.Format("[AStoreCore] {0} is already installed other device!",
                                retItem.ProductName));

                        RemoveCurrentInstallItem();
                        DownloadManager.UpdateErrorMessage(itemSeqID, StringResource.CNotSupportConnDevice);

                        OpenMessageLayerPopup(AStoreMessageBoxNormal.NotSupportedApp, null);

                        break;
                    // 100 is logged as an expired session. It records AQuavilorApps102 and shows
                    // SessionDisconnect.
                    case "100":
                        AStoreLogger.Error("[AStoreCore] Login session is expired when request installEx.as!");

                        RemoveCurrentInstallItem();
                        DownloadManager.UpdateErrorMessage(itemSeqID, StringResource.AQuavilorApps102);

                        OpenMessageLayerPopup(AStoreMessageBoxNormal.SessionDisconnect, null);
                        break;
                    // 1000 is shown to the user as a network error with its code, e.g.
                    // CNetworkErrorDesc + " [1000]".
                    case "1000":
                        AStoreLogger.Error(
                            string.Format("[AStoreCore] {0} is already installed with other account!",
                                retItem.ProductName));

                        RemoveCurrentInstallItem();
                        DownloadManager.UpdateErrorMessage(itemSeqID, StringResource.CNetworkErrorDesc + " [" + resultCode + "]");

                        OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(resultCode),
                            null);

                        break;
                    // 8002 is logged as an app incompatible with the selected device. It records
                    // InCompatibleMsg and shows IncompatibleApp.
                    case "8002":
                        AStoreLogger.Error(
                            string.Format(
                                    "[AStoreCore]  Failed to install {0} because appl is not compatible with connected device : {1}!",
                                retItem.ProductName, CurrentSelectedDeviceID));

                        RemoveCurrentInstallItem();
                        DownloadManager.UpdateErrorMessage(itemSeqID, StringResource.InCompatibleMsg);

                        OpenMessageLayerPopup(AStoreMessageBoxNormal.IncompatibleApp, null);

                        break;

                    // 50 is logged as the order having reached its device limit. The popup's
                    // callback runs when the user answers, and only Yes opens the direct product
                    // detail page built from fields of retItem.
                    case "50":
                        AStoreLogger.Error(
                            string.Format(
                                    "[AStoreCode] Failed to install {0} because orderId {1} was already installed N devices !! ",retItem.ProductName, retItem.OrderID));

                        RemoveCurrentInstallItem();
                        DownloadManager.UpdateErrorMessage(itemSeqID, StringResource.AQuavilorApps582);
                       
                        OpenMessageLayerPopup(AStoreMessageBoxNormal.PurchaseAppllOutOfIMEI, result =>
                        {
                            if (result == MessageBoxResult.Yes)
                            {
                                var arg = new AStoreProductDetailRequestArgs(retItem.ProductId, retItem.ProductName,
                                    string.Empty, retItem.CategoryName, retItem.RestrictedAge);
                                Kies.Plugin.AStore.Controllers.AStoreStatic.AStoreManagerRef.Navigate(PageName.DirectProductDetail, arg);
                            }
                        });



                        break;


                    // Unknown codes get the same network-error text and popup as 1000, with their
                    // own code in brackets.
                    default:
                        AStoreLogger.Error(
                            string.Format("[AStoreCore] An unhandled resultCode for install.as - resultCode : {0}",
                                resultCode));

                        RemoveCurrentInstallItem();
                        DownloadManager.UpdateErrorMessage(itemSeqID, StringResource.CNetworkErrorDesc + " [" + resultCode + "]");
                        OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(resultCode),
                            null);

                        break;
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreCore] An exception has occurred while process install.as callback!", ex);
                // Unlike the switch cases, the catch checks retItem for null before removing it.
                // The error is still recorded under itemSeqID.
                if (retItem != null)
                {
                    RemoveInstallItem(retItem);
                }
                DownloadManager.UpdateErrorMessage(itemSeqID, StringResource.CNetworkErrorDesc);
                OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
            }

            // These three calls run after every outcome except the cancelled-item return, so
            // DoNextInstallJob is reached after failures as well as success.
            RefreshMyDownloadsItem(retItem, false);
            ShootWaitingItem();
            DoNextInstallJob();
        }

        /// <summary>
        /// Continues an install once ExtractPackage reports a path. It checks that the file exists,
        /// hashes it, and hands it to _deviceEngine.DoInstall together with fields of
        /// _installList[0].
        /// </summary>
        private void CallbackExtractPackage(string path)
        {
            // An empty _installList means there is no current item. In that case it logs a
            // critical error and returns without calling ShootWaitingItem.
            if (_installList.Count == 0)
            {
                AStoreLogger.CriticalError("[AStoreCore] _installList is empty after extract package!");
                    return;
            }

            var item = _installList[0];
            var key = item.Key;


            try
            {
                // A missing file is turned into an exception so the catch can do the error work:
                // record CFileError under the item's key, remove the current install item and call
                // DoNextInstallJob.
                if (!File.Exists(path))
                {
                    throw new Exception("Extracted package file not found!");
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreCore] An exception has occurred while process CallbackExtractPackage!", ex);
                DownloadManager.UpdateErrorMessage(key, StringResource.CFileError);
                RemoveCurrentInstallItem();
                OpenMessageLayerPopup(AStoreMessageBoxNormal.ErrorMessage, new AStoreSimpleArgs(StringResource.CFileError),
                    null);

                DoNextInstallJob();
            }

            try
            {
                // The hash is computed from the extracted file and passed to DoInstall with the
                // item's name, type, size, app id and version.
                var hash = AStoreCryptoUtil.GetRawPackageHash(path);
                if (!string.IsNullOrEmpty(path))
                {
                    _deviceEngine.DoInstall(path, item.ProductName, item.ApplType, item.RealAppSize, item.AppId,
                        item.AppVersion, hash);
                }
                
            }
            catch (Exception ex)
            {
                AStoreLogger.Error(
                    "[AStoreCore] An exception has occurred while process DoInstall in CallbackExtractPackage!", ex);
                // Any exception from hashing or DoInstall is recorded as CInstallError. The
                // current install item is then removed before the next job is started.
                DownloadManager.UpdateErrorMessage(key, StringResource.CInstallError);
                RemoveCurrentInstallItem();
                OpenMessageLayerPopup(AStoreMessageBoxNormal.ErrorMessage,
                    new AStoreSimpleArgs(StringResource.CInstallError), null);

                DoNextInstallJob();
            }
            
            // Runs after both try blocks, whether or not either one failed.
            ShootWaitingItem();
        }

        #endregion
    }
}
