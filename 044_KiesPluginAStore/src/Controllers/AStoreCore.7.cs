using Kies.Interface.Framework;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Engines;
using Kies.Plugin.AStore.Controllers.Engines.DeviceEngine;
using Kies.Plugin.AStore.Controllers.Engines.LocalDataEngine;
using Kies.Plugin.AStore.Controllers.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using Kies.Plugin.AStore.Models;
namespace Kies.Plugin.AStore.Controllers
{
    public abstract partial class AStoreCore
    {
        /// <summary>
        /// Marks every queued item as download complete and removes the ones that came from My
        /// Downloads from the download status list. The install list itself is left as is, and a
        /// null list does nothing.
        /// </summary>
        private void CloseWaitingInstallJobs()
        {
            if (this._installList != null)
            {
                // The count is read once. The loop never adds to or removes from the list, so
                // every index stays valid.
                int count = this._installList.Count;

                for (int i = 0; i < count; i++)
                {  
                    DownloadManager.DownloadComplete(this._installList[i].Key);

                    if (this._installList[i].IsFromMyDownloads)
                    {
                        DownloadManager.RemoveDownloadItem(this._installList[i].Key, DownloadManagerType.DownloadStatus, false);
                    }
                }
            }
        }

        /// <summary>
        /// Only a resultCode of "0" replaces the cached purchase history and refreshes My Downloads
        /// and the current page. Any other code, or a parse exception, clears the cache. A null
        /// document leaves the cache unchanged.
        /// </summary>
        private void CallbackPurchaseHistoryList(int requestID, XDocument xDoc, object obj)
        {
            string resultCode = string.Empty;

            try
            {
                if (xDoc != null)
                {
                    resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");

                    switch (resultCode)
                    {
                        case "0":
                            this._updatedPurchaseHistoryListXML = xDoc;
                            this.RefreshMyDownloads(this._updatedPurchaseHistoryListXML);
                            this.GetCurrentPageVM();
                            break;
                        default:
                            AStoreLogger.Error(string.Format("[AStoreCore] An unhandled resultCode for purchaseHistoryList.as - resultCode : {0}", resultCode));
                            this._updatedPurchaseHistoryListXML = null;
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                this._updatedPurchaseHistoryListXML = null;
                AStoreLogger.Error("[AStoreCore] An exception has occurred while parse response of purchaseHistoryList.as!", e);
            }
        }

        /// <summary>
        /// Unlike the unlimited variant, this has no null check on the document. A null response
        /// throws, the catch block handles it, and the limited cache is cleared.
        /// </summary>
        private void CallbackPurchaseHistoryListForLimited(int requestID, XDocument xDoc, object obj)
        {
            string resultCode = string.Empty;

            try
            {
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");

                switch (resultCode)
                {
                    case "0":
                        this._limitedPurchaseHistoryListXML = xDoc;
                        this.RefreshMyDownloads(this._updatedPurchaseHistoryListXML);
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[AStoreCore] An unhandled resultCode for purchaseHistoryList.as - resultCode : {0}", resultCode));
                        this._limitedPurchaseHistoryListXML = null;
                        break;
                }
            }
            catch (Exception e)
            {
                this._limitedPurchaseHistoryListXML = null;
                AStoreLogger.Error("[AStoreCore] An exception has occurred while parse response of purchaseHistoryList.as for Limited!", e);
            }
        }

        /// <summary>
        /// All notifications go into one NoticeRequestArgs, and one popup is opened for the whole
        /// list. Type "01" fills the notice fields and types "02"–"04" fill the promotion fields.
        /// When several entries share a kind, the last one wins.
        /// </summary>
        private void CallbackNotification(int requestID, XDocument xDoc, object obj)
        {
            string resultCode = string.Empty; // resultCode
            string notificationType = string.Empty; // Notice open condition
            string notificationValue = string.Empty; // Notice parameter
            string notificationTitle = string.Empty; // Notice title
            string notificationContent = string.Empty; // Notice content
            string notificationImgUrl = string.Empty; // Notice image
            var arg = new NoticeRequestArgs();
            try
            {
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
                switch (resultCode)
                {
                    case "0":
                        if (xDoc.Root != null)
                        {
                            var root = xDoc.Root.Element("notificationList");
                            if (xDoc.Root.Element("notificationList") != null)
                            {
                                if (root != null)
                                {
                                    foreach (var element in root.Elements("notification"))
                                    {
                                        // When an element is null, the values from the previous
                                        // entry are used again in the switch below.
                                        if (element != null)
                                        {
                                            notificationType = AStoreXmlUtil.GetElementValue(element, "notificationType");
                                            notificationValue = AStoreXmlUtil.GetElementValue(element, "notificationValue");
                                            notificationTitle = AStoreXmlUtil.GetElementValue(element, "notificationTitle");
                                            notificationContent = AStoreXmlUtil.GetElementValue(element, "notificationContent");
                                            notificationImgUrl = AStoreXmlUtil.GetValidUrl(element, "notificationImgUrl");
                                        }

                                        if (notificationType != null)
                                            switch (notificationType)
                                            {
                                                //Notice
                                                case "01":
                                                    arg.NotificationType = notificationType;
                                                    arg.NotificationTitle = notificationTitle;
                                                    arg.NotificationContent = notificationContent;
                                                    arg.NotificationImgUrl = notificationImgUrl;
                                                    break;
                                                //Promotion
                                                case "02":
                                                case "03":
                                                case "04":
                                                    arg.PromotionType = notificationType;
                                                    arg.PromotionValue = notificationValue;
                                                    arg.PromotionTitle = notificationTitle;
                                                    arg.PromotionContent = notificationContent;
                                                    arg.PromotionImgUrl = notificationImgUrl;
                                                    break;
                                                default:
                                                    AStoreLogger.Error(string.Format("[AStoreCore] Invalid notification Type!! {0}", notificationType));
                                                    break;
                                            }
                                    }
                                }
                                // Opens as long as a notificationList element exists, even when it
                                // has no entries, in which case the args are left empty.
                                this.OpenLayerPopup(LayerPopupName.Notification, arg);
                            }
                        }
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[AStoreCore] notification.as  resultCode : {0}", resultCode));
                        // A non-zero resultCode is shown to the user as a network error that
                        // includes the code.
                        this.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(resultCode), null);
                        break;
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreCore] Error was Occured at Notification.as\n", e);
                this.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError);
            }
        }

        /// <summary>
        /// The wish request is sent only when the item has an age restriction and its parsed limit
        /// is at or below UserRealAge. With a null restriction nothing is sent. After logout the
        /// age is 0, so only limits of 0 or less pass.
        /// </summary>
        protected void CallbackServiceAddWish(AStoreAddWishListRequestArgs addWishListArgs)
        {
            if ((addWishListArgs.RestrictedAge != null) && (AStoreUtil.ParseAgeLimit(addWishListArgs.RestrictedAge) <= UserRealAge))
            {
                this.RequestService(AStoreServiceRequest.addWishItem,
                    addWishListArgs.Callback,
                    addWishListArgs);
            }
        }

        protected void CallbackGotoDetail(AStoreProductDetailRequestArgs goDetailArgs)
        {
            if (goDetailArgs.RestrictedAge != null)
            {
                int iRestrictedAge = AStoreUtil.ParseAgeLimit(goDetailArgs.RestrictedAge);
            }
        }

        /// <summary>
        /// Handles the store startup handshake. resultCode "0" sets the shop ID, the device group
        /// list and the model, checks the random key, and then initializes the store. Any other
        /// code or exception shows the store-init error frame.
        /// </summary>
        private void CallbackStoreCommon(int requestID, XDocument xDoc, object obj)
        {
            string resultCode = string.Empty;
            try
            {
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
                switch (resultCode)
                {
                    case "0":
                        if (xDoc.Root != null)
                        {
                            XElement dataResource = xDoc.Root.Element("dataResource");
                            if (dataResource != null)
                            {
                                this.CurrentShopID = AStoreXmlUtil.GetElementValue(dataResource, "shopId");
                            }
                        }

                        if (xDoc.Root != null)
                        {
                            // Document returns the whole response document, not just the
                            // deviceGroupList subtree. SetSupportedDevice searches it for
                            // deviceGroup elements from the root. A missing deviceGroupList
                            // element throws here and ends in the error frame.
                            this._supportedDeviceGroupListXML = xDoc.Root.Element("deviceGroupList").Document;
                        }

                        if (this._supportedDeviceGroupListXML != null)
                        {
                            this.GetStoreDefaultDeviceId(this._supportedDeviceGroupListXML);
                        }

                        // AStoreModel Update
                        if (_modelFactory != null)
                        {
                            // The model is filled before the key check, because the response key
                            // is read from StoreCommon.
                            this._modelFactory.GetStoreCommonModel(requestID, xDoc);

                            // Check Signatrue
                            if (Kies.Plugin.AStore.Models.CommonResource.RandomKey != Kies.Plugin.AStore.Models.CommonResource.StoreCommon.RandKey)
                            {
                                // On a key mismatch the plugin is blocked and initialization stops
                                // before the store is opened.
                                this._isPluginBlocked = true;
                                AStoreLogger.CriticalError(String.Format("[AStoreMainViewModel] Random key mismatch!! request randKey : {0}, response randKey : {1}!",
                                    Kies.Plugin.AStore.Models.CommonResource.RandomKey, Kies.Plugin.AStore.Models.CommonResource.StoreCommon.RandKey));
                                Kies.Plugin.AStore.Models.CommonResource.RandomKey = Kies.Plugin.AStore.Models.CommonResource.StoreCommon.RandKey = string.Empty;
                                this.OpenFlashFrame(FlashFrameName.ErrorCase, new AStoreRollbackArgs(CommonResource.StringResource.AQuavilorApps642, AStoreRollbackType.PlguinInit));
                                return;
                            }
                            else
                            {
                                // Both keys are cleared on either path, so each key pair is
                                // compared only once.
                                Kies.Plugin.AStore.Models.CommonResource.RandomKey = Kies.Plugin.AStore.Models.CommonResource.StoreCommon.RandKey = string.Empty;
                            }
                            // Check Signatrue Finished

                            // StoreTheme 설정되었으면
                            string fakeStoreTheme = this._registryEngine.FakeStoreTheme;
                            // A theme set in the registry replaces the theme from the server
                            // response.
                            if (!string.IsNullOrEmpty(fakeStoreTheme))
                            {
                                Kies.Plugin.AStore.Models.CommonResource.StoreCommon.StoreThemeType = fakeStoreTheme;
                            }

                            // 마케팅 팝업에서 들어온 것인지 확인
                            if (this.MarketingWebArg != null)
                            {
                                this.InitializeStoreForMarketingDetail(this.MarketingWebArg.ProductID);
                            }

                            // 모델 초기화가 완료되면
                            Kies.Plugin.AStore.Models.CommonResource.StoreCommon.IsModelInitialized = true;
                            // IsModelInitialized is already true when this event fires, so
                            // handlers can rely on the model.
                            EventHandler<EventArgs> eventCaller = StoreModelInitialized;
                            if (eventCaller != null)
                            {
                                eventCaller(this, new System.EventArgs());
                            }

                            // The state becomes StoreInitialized before InitializeStore runs.
                            this._currentStoreState = StoreState.StoreInitialized;

                            //Store를 그대로 Display 하거나, view가 업데이트된 상태로 처리한다.
                            if (this.MarketingWebArg == null)
                            {
                                // 일반 실행의 경우는 Store를 바로 Open한다.
                                InitializeStore(true);
                            }
                            else
                            {
                                // 마케팅 팝업에서 들어온 경우는 Store를 바로 Open하지 않고, Store가 Open되면서 나머지 뷰를 업데이트 한다.
                                InitializeStore(false);
                                // The marketing argument is cleared after use, so a later
                                // handshake opens the store normally.
                                this.MarketingWebArg = null;
                            }
                        }
                    break;
                    default:
                        {
                            AStoreLogger.Error(string.Format("[AStoreCore] An unhandled resultCode for storeCommonEx2.as - resultCode : {0}", resultCode));
                            this.OpenFlashFrame(FlashFrameName.ErrorCase, new AStoreRollbackArgs(CommonResource.StringResource.AQuavilorApps642, AStoreRollbackType.StoreInit));
                            break;
                        }
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error(string.Format("[AStoreCore] An exception has occurred while parse response of storeCommonEx2.as!"), e);
                this.OpenFlashFrame(FlashFrameName.ErrorCase, new AStoreRollbackArgs(CommonResource.StringResource.AQuavilorApps642, AStoreRollbackType.StoreInit));
            }
        }
    }
}
