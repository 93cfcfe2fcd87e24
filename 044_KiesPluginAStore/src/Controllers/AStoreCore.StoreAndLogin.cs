/*
 * Runs the store core's install queue, handles the server responses for purchase history,
 * notifications and store common data, builds the supported device groups, and manages store
 * switching and login state. Install work flows through _installList: DoNextInstallJob drops
 * finished entries, checks the head item and sends an installEx request whose request ID is stored
 * against the download item, while CloseWaitingInstallJobs settles whatever is still queued.
 * CallbackStoreCommon is the startup path: it stores the device group document, updates the shared
 * models, compares the random keys and then marks the store initialized and opens it.
 * SetSupportedDevice joins that group document with the device list response and hands the result
 * to the device engine. StartEngines must run before InitializeHandlers, which subscribes to the
 * engine and model factory instances that StartEngines creates.
 */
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
        /// Settles every entry still queued in _installList. Each download is marked complete, and
        /// entries that came from My Downloads are also taken out of the download status list. The
        /// queue itself is not emptied here, and a null queue is skipped.
        /// </summary>
        private void CloseWaitingInstallJobs()
        {
            if (this._installList != null)
            {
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
        /// Starts the install for the item at the head of _installList. Finished entries are
        /// dropped first. A ready head item is then checked and sent to the server as an installEx
        /// request, or put back to the download-complete state when no device is attached. Items
        /// that fail the install check are removed and the method calls itself, so one call can
        /// walk past several unusable items.
        /// </summary>
        private void DoNextInstallJob()
        {
            // An empty queue has no head item to work on, so the call is logged and ends here.
            if (this._installList != null && this._installList.Count == 0)
            {
                AStoreLogger.Error("[AStoreCore] Failed to start install next job because installList is empty!");
                return;
            }

            try
            {
                // Pops entries off the front while their status is Installed or NotInstalled,
                // since both mean the job is already over. Example: statuses [Installed,
                // NotInstalled, Waiting] leave only the Waiting item at the head. The loop stops
                // at the first other status or when the list runs empty.
                do
                {
                    if (this._installList[0].Status == SideLoadingStatus.Installed || this._installList[0].Status == SideLoadingStatus.NotInstalled)
                    {
                       AStoreLogger.Information(string.Format("[AStoreCore] {0} install job is already complete! Now it will be removed from installList!", this._installList[0].ProductName));
                       this.RemoveCurrentInstallItem();
                    }
                    else
                    {
                        break;
                    }
                }
                while (this._installList.Count != 0);
                this.ShootWaitingItem();

                // Only a head item flagged ready is started. Otherwise the call ends and the item
                // stays queued for a later call.
                if (this._installList[0].IsReadyToInstall == true)
                {
                    // With no device connected there is no phone to install to, so the else branch
                    // marks the download complete instead of sending a request.
                    if (AStoreDeviceEngineUtil.IsDeviceConnected())
                    {
                        //설치 전 설치 조건 검사
                        if (this.CheckInstallPossibility(this._installList[0]) == false)
                        {
                            AStoreLogger.Error(string.Format("[AStoreCore] Failed to install {0} because it is not possible to install!", this._installList[0].ProductName));
                            this.RemoveCurrentInstallItem();
                            // After the rejected item has been removed, the recursive call moves
                            // on to the new head, so the queue does not stall on an item that
                            // cannot be installed.
                            this.DoNextInstallJob();
                            return;
                        }

                        // The ready flag is cleared before the request goes out, so a repeated
                        // call while this install is in flight will not start the same item again.
                        this._installList[0].IsReadyToInstall = false;
                        DownloadManager.ChangeStatusToInstall(this._installList[0]);
                        // The request carries the head item's order ID, the connected device's
                        // IMEI, the current user ID, and the item's download key and product ID.
                        var arg = new AStoreInstallRequestArgs(this._installList[0].OrderID, AStoreDeviceEngineUtil.GetConnectedDeviceIMEI(), this.CurrentUserID, this._installList[0].Key, this._installList[0].ProductId);
                        int requestID = 0;
                        requestID = this.RequestService(AStoreServiceRequest.installEx, this.GetServiceCallBackFunction(AStoreServiceRequest.installEx), arg);
                        // The request ID returned by RequestService is stored on the download item
                        // under its key, which ties the item to this request.
                        DownloadManager.InsertHashCodeToItem(this._installList[0].Key, requestID, DownloadManagerType.DownloadStatus);
                    }
                    else
                    {
                        AStoreLogger.Information(string.Format("[AStoreCore] {0}'s status is changed to Download Complete because device is not connected currently!", this._installList[0].ProductName));
                        DownloadManager.DownloadComplete(this._installList[0].Key);
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are logged and swallowed, so callers never see an exception from this
                // method.
                AStoreLogger.Error("[AStoreCore] An exception has occurred while DoNextInstallJob()!", e);
            }
        }

        /// <summary>
        /// Handles the purchase history response. Result code 0 caches the document, rebuilds My
        /// Downloads from it and refreshes the current page view model. Any other code clears the
        /// cache. A null document skips all of this and leaves the cache as it was.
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
                            // The error-code path and the exception path both leave the cache
                            // null, so it never holds a response that failed.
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
        /// Handles the purchase history response for the limited list. This method has no null
        /// check on the document, so a null response reaches the catch block, which clears
        /// _limitedPurchaseHistoryListXML and logs the error.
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
        /// Parses the notification response into one NoticeRequestArgs and opens the notification
        /// popup with it. Type 01 fills the notice fields, and types 02, 03 and 04 fill the
        /// promotion fields, so one popup can carry both a notice and a promotion. When several
        /// elements fall into the same group, the last one wins. Example: elements of type 01 and
        /// then 03 give a popup whose notice comes from the first element and whose promotion comes
        /// from the second.
        /// </summary>
        private void CallbackNotification(int requestID, XDocument xDoc, object obj)
        {
            string resultCode = string.Empty; // resultCode
            string notificationType = string.Empty; // Notice open condition
            string notificationValue = string.Empty; // Notice parameter
            string notificationTitle = string.Empty; // Notice title
            string notificationContent = string.Empty; // Notice content
            string notificationImgUrl = string.Empty; // Notice image
            // Created before the loop and filled across all notification elements, so it gathers
            // values from the whole list.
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
                                        if (element != null)
                                        {
                                            notificationType = AStoreXmlUtil.GetElementValue(element, "notificationType");
                                            notificationValue = AStoreXmlUtil.GetElementValue(element, "notificationValue");
                                            notificationTitle = AStoreXmlUtil.GetElementValue(element, "notificationTitle");
                                            notificationContent = AStoreXmlUtil.GetElementValue(element, "notificationContent");
                                            // The image URL is read through GetValidUrl, unlike
                                            // the other fields, which use GetElementValue.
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
                                                    // Unknown types are only logged. They change neither
                                                    // the notice fields nor the promotion fields.
                                                    AStoreLogger.Error(string.Format("[AStoreCore] Invalid notification Type!! {0}", notificationType));
                                                    break;
                                            }
                                    }
                                }
                                // The popup opens once, after the loop, whenever notificationList
                                // exists. If the list held no notification elements, the args keep
                                // their default values.
                                this.OpenLayerPopup(LayerPopupName.Notification, arg);
                            }
                        }
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[AStoreCore] notification.as  resultCode : {0}", resultCode));
                        // A non-zero result code is shown to the user as a network error that
                        // carries that code.
                        this.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(resultCode), null);
                        break;
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreCore] Error was Occured at Notification.as\n", e);
                // Parse failures show the plain network error, without a code.
                this.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError);
            }
        }

        /// <summary>
        /// Sends addWishItem only when the product has a restricted age and its parsed limit does
        /// not exceed UserRealAge. Example: a parsed limit of 18 with UserRealAge 20 sends the
        /// request. After logout UserRealAge is 0, so the same product sends nothing. A null
        /// RestrictedAge also sends nothing.
        /// </summary>
        protected void CallbackServiceAddWish(AStoreAddWishListRequestArgs addWishListArgs)
        {
            if ((addWishListArgs.RestrictedAge != null) && (AStoreUtil.ParseAgeLimit(addWishListArgs.RestrictedAge) <= UserRealAge))
            {
                // The callback comes from the caller's args rather than from
                // GetServiceCallBackFunction.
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
        /// Combines the device group document from store common with the supported device list in
        /// xDoc into _deviceGroupList, then connects devices against it. The groups are rebuilt
        /// only when both documents exist and the device list has at least one device element.
        /// Otherwise the cleared, empty list is passed on, and ConnectDevice is called in every
        /// case.
        /// </summary>
        internal void SetSupportedDevice(int requestID, XDocument xDoc)
        {
            this._supportedDeviceListXML = xDoc;
            // Cleared up front, so the result never mixes groups from an earlier call with this
            // one.
            this._deviceGroupList.Clear();

            if (this._supportedDeviceGroupListXML != null && this._supportedDeviceListXML != null && this._supportedDeviceListXML.Descendants("device").Count<XElement>() != 0)
            {
                // The parsed device list supplies the test flag, type and platform. These come
                // from here rather than from the group entries, and are matched to devices by ID
                // below.
                var models = AStoreCollectionUtil.ToObservableCollection(AStoreModelParsingUtil.ParsingDeviceList(this._supportedDeviceListXML).Devices);
                string groupId, deviceId, apiVer, deviceType, devicePlatform;
                bool isTestDevice;
                foreach (var deviceGroup in this._supportedDeviceGroupListXML.Root.Descendants("deviceGroup"))
                {
                    groupId = AStoreXmlUtil.GetElementValue(deviceGroup, "deviceGroupId");
                    var deviceList = new List<AStoreDevice>();

                    foreach (var device in deviceGroup.Descendants("device"))
                    {
                        deviceId = AStoreXmlUtil.GetElementValue(device, "deviceId");
                        apiVer = AStoreXmlUtil.GetElementValue(device, "apiVer");

                        isTestDevice = false;
                        deviceType = string.Empty;
                        devicePlatform = string.Empty;

                        // A linear search that takes the first model with the same ID. A device
                        // with no match keeps the defaults set above, so it counts as a non-test
                        // device with an empty type and platform.
                        foreach (var modelDevice in models)
                        {
                            if (modelDevice.DeviceID == deviceId)
                            {
                                isTestDevice = AStoreDataParsingUtil.ParseBooleanValue(modelDevice.IsTestDevice);
                                deviceType = modelDevice.DeviceType;
                                devicePlatform = modelDevice.DevicePlatform;
                                break;
                            }
                        }

                        // Test devices are added only when the registry engine allows test
                        // devices. Every non-test device passes this check.
                        if (!isTestDevice || this._registryEngine.IsAllowTestDevice)
                        {
                            // Case-insensitive comparison with Android. For any other platform
                            // apiVer is kept as received.
                            if (devicePlatform.ToLowerInvariant() == "Android".ToLowerInvariant()) // Android Api Level Check
                            {
                                // Converts an Android version string into its API level; for
                                // example, 4.1 becomes 16 and 4.4 becomes 19. Any version not
                                // listed, such as 5.0 or an empty value, falls back to 7, the same
                                // as 2.1.
                                switch (apiVer)
                                {
                                    case "2.1":
                                        apiVer = "7";
                                        break;
                                    case "2.2":
                                        apiVer = "8";
                                        break;
                                    case "2.3":
                                        apiVer = "9";
                                        break;
                                    case "3":
                                        apiVer = "11";
                                        break;
                                    case "4":
                                        apiVer = "14";
                                        break;
                                    case "4.1":
                                        apiVer = "16";
                                        break;
                                    case "4.2":
                                        apiVer = "17";
                                        break;
                                    case "4.3":
                                        apiVer = "18";
                                        break;
                                    case "4.4":
                                        apiVer = "19";
                                        break;
                                    default:
                                        apiVer = "7";
                                        break;
                                }
                            }

                            string deviceName = AStoreXmlUtil.GetElementValue(device, "deviceName");
                            // A missing or empty name is filled in from the device ID.
                            if (string.IsNullOrEmpty(deviceName))
                            {
                                deviceName = GetDeviceNameFromDeviceID(deviceId);
                            }
                            deviceList.Add(new AStoreDevice(deviceId, groupId, deviceName, devicePlatform, apiVer, isTestDevice, deviceType));
                        }
                    }
                    // Each group is added even when all its devices were filtered out, so a group
                    // can have an empty device list.
                    this._deviceGroupList.Add(new AStoreDeviceGroup(deviceList, groupId));
                }
            }
            this._deviceEngine.ConnectDevice(this._deviceGroupList);
        }

        internal void GetMncCsc(out string mnc, out string csc)
        {
            // Both outputs start as empty strings and stay that way when no device is connected.
            mnc = csc = string.Empty;
            if (AStoreDeviceEngineUtil.IsDeviceConnected())
            {
                mnc = AStoreDeviceEngineUtil.GetConnectedDeviceMNC();
                csc = AStoreDeviceEngineUtil.GetConnectedDeviceCSC();
            }
        }

        /// <summary>
        /// Returns true only when the item was in _downloadList and has now been removed. A missing
        /// item leaves the list alone and returns false. Membership uses the list's own equality
        /// for DownloadStatusItem.
        /// </summary>
        internal bool RemoveDownloadListItem(DownloadStatusItem item)
        {
            bool isItemRemoved = this._downloadList.Contains(item);
            if (isItemRemoved)
            {
                this._downloadList.Remove(item);
                AStoreLogger.Information(string.Format("[AStoreCore] {0} has been removed from _downloadList!", item.ProductName));
                AStoreLogger.Information(string.Format("[AStoreCore] Current item count of _downloadList : {0}", this._downloadList.Count));
            }
            return isItemRemoved;
        }

        /// <summary>
        /// Creates the engines and the model factory. The registry engine comes first because its
        /// IsLogging setting decides whether the logger is initialized. The other engines are
        /// created after that.
        /// </summary>
        private void StartEngines(IPluginHost pluginHost)
        {
            this._registryEngine = new AStoreRegistryEngine(pluginHost);

            if (this._registryEngine.IsLogging)
            {
                AStoreLogger.InitializeLogger();
                AStoreLogger.Information("AStoreLogger Initialized.");
            }

            this._localDataEngine = new AStoreLocalDataEngine();
            this._deviceEngine = new AStoreDeviceEngine(pluginHost);
            this._webDataEngine = new AStoreWebDataEngine();
            this._modelFactory = new AStoreModelFactory();
        }

        /// <summary>
        /// Subscribes the core to events of the engines and the model factory created in
        /// StartEngines, so it must run after that method. Calling it twice would subscribe each
        /// handler twice.
        /// </summary>
        private void InitializeHandlers()
        {
            this._deviceEngine.AstoreDeviceChangedHandler += new AStoreDeviceChangedEventHandler(_deviceEngine_AstoreDeviceChangedHandler);
            this._deviceEngine.RequestPopup += new AStorePopupEventHandler(_deviceEngine_RequestPopup);
            this._deviceEngine.AStoreInstallHandler += new AStoreInstallEventHandler(_deviceEngine_AStoreInstallHandler);
            this._deviceEngine.AStoreSideloadingHandler += new AStoreSideloadingEventHandler(_deviceEngine_AStoreSideloadingHandler);

            this._webDataEngine.SessionDisconnected += new EventHandler<EventArgs>(_webDataEngine_SessionDisconnected);

            // Each model factory completion event gets its own handler, one for each kind of data
            // the store loads.
            this._modelFactory.GetContinentListCompleted += new EventHandler<ContinentListArgs>(_modelFactory_GetContinentListCompleted);
            this._modelFactory.GetStringResourceCompleted += new EventHandler<StringResourceArgs>(_modelFactory_GetStringResourceCompleted);
            this._modelFactory.GetStoreCommonCompleted += new EventHandler<StoreCommonArgs>(_modelFactory_GetStoreCommonCompleted);
            this._modelFactory.GetCategoryListCompleted += new EventHandler<CategoryListArgs>(_modelFactory_GetCategoryListCompleted);
            this._modelFactory.GetWishListCompleted += new EventHandler<ProductListArgs>(_modelFactory_GetWishListCompleted);
            this._modelFactory.GetMainTopProductCompleted += new EventHandler<ProductListArgs>(_modelFactory_GetMainTopProductCompleted);
            this._modelFactory.GetBannerListCompleted += new EventHandler<BannerListArgs>(_modelFactory_GetBannerListCompleted);
            this._modelFactory.GetMainNewProductListCompleted += new EventHandler<ProductListArgs>(_modelFactory_GetMainNewProductListCompleted);
            this._modelFactory.GetMainHotProductListCompleted += new EventHandler<ProductListArgs>(_modelFactory_GetMainHotProductListCompleted);
            this._modelFactory.GetProductListCompleted += new EventHandler<ProductListArgs>(_modelFactory_GetProductListCompleted);
            this._modelFactory.GetSubProductListCompleted += new EventHandler<ProductListArgs>(_modelFactory_GetSubProductListCompleted);
            this._modelFactory.GetNewSeeAllListCompleted += new EventHandler<ProductListArgs>(_modelFactory_GetNewSeeAllListCompleted);
            this._modelFactory.GetHotSeeAllListCompleted += new EventHandler<ProductListArgs>(_modelFactory_GetHotSeeAllListCompleted);
            this._modelFactory.GetBannerProductListCompleted += new EventHandler<ProductListArgs>(_modelFactory_GetBannerProductListCompleted);
            this._modelFactory.GetProductCompleted += new EventHandler<ProductArgs>(_modelFactory_GetProductCompleted);
            this._modelFactory.GetSellerCompleted += new EventHandler<SellerArgs>(_modelFactory_GetSellerCompleted);
            this._modelFactory.GetSellerInformationCompleted += new EventHandler<SellerArgs>(_modelFactory_GetSellerInformationCompleted);
            this._modelFactory.GetSearchResultListCompleted += new EventHandler<ProductListArgs>(_modelFactory_GetSearchResultListCompleted);
            this._modelFactory.GetSearchResultCategoryListCompleted += new EventHandler<CategoryListArgs>(_modelFactory_GetSearchResultCategoryListCompleted);
            this._modelFactory.GetPurchaseProductListCompleted += new EventHandler<PurchaseProductListArgs>(_modelFactory_GetPurchaseProductListCompleted);
            this._modelFactory.GetPurchaseProductCompleted += new EventHandler<PurchaseProductArgs>(_modelFactory_GetPurchaseProductCompleted);
            this._modelFactory.GetCouponListCompleted += new EventHandler<CouponListArgs>(_modelFactory_GetCouponListCompleted);
            this._modelFactory.GetEligibleCouponProductListCompleted += new EventHandler<EligibleCouponProductListArgs>(_modelFactory_GetEligibleCouponProductListCompleted);
            this._modelFactory.GetProductListBySellerCompleted += new EventHandler<ProductListArgs>(_modelFactory_GetProductListBySellerCompleted);
            this._modelFactory.GetMainProductListCompleted += new EventHandler<ProductListArgs>(_modelFactory_GetMainProductListCompleted);
            this._modelFactory.GetMemberProfileArgsCompleted += new EventHandler<MemberProfileArgs>(_modelFactory_GetMemberProfileArgsCompleted);
            this._modelFactory.GetProductDetailDescCompleted += new EventHandler<ProductDetailDescArgs>(_modelFactory_GetProductDetailDescCompleted);
            this._modelFactory.GetProductDetailSShotCompleted += new EventHandler<ScreenShotArgs>(_modelFactory_GetProductDetailSShotCompleted);
            this._modelFactory.GetProductDetailMovieCompleted += new EventHandler<ScreenMovieArgs>(_modelFactory_GetProductDetailMovieCompleted);
            this._modelFactory.GetProductDetailEventCompleted += new EventHandler<ProductEventArgs>(_modelFactory_GetProductDetailEventCompleted);
            this._modelFactory.GetProductDetailCommentCompleted += new EventHandler<CommentListArgs>(_modelFactory_GetProductDetailCommentCompleted);
            this._modelFactory.GetRelatedAppsCompleted += new EventHandler<ProductListArgs>(_modelFactory_GetRelatedAppsCompleted);
        }

        private void SetServiceCountryList(XElement xEl)
        {
            // The query is deferred. Elements are read only when SetStoreInfo enumerates
            // countryList. countryCode is stored as GALSAREN.
            var countryList = from item in xEl.Descendants("country")
                              select new Country
                              {
                                  GALSAREN = AStoreXmlUtil.GetElementValue(item, "countryCode"),
                                  Domain = AStoreXmlUtil.GetElementValue(item, "countryDomain"),
                                  StoreType = AStoreXmlUtil.GetElementValue(item, "storeType")
                              };

            this._registryEngine.SetStoreInfo(countryList);
        }

        /// <summary>
        /// A null GALSAREN keeps the current store info and just reloads the address. When the resulting
        /// address is empty, the user is told and BackStore restores the previous store once the
        /// popup is dismissed.
        /// </summary>
        private void ChangeStore(string newGALSAREN)
        {
            //Store Type 갱신
            if (newGALSAREN != null)
                this._registryEngine.ChangeStoreInfo(newGALSAREN);

            // Read after the store info may have changed, so it gives the address for the new
            // store.
            string newStoreAddress = GetCurrentStoreAddress;
            // Only an empty string triggers the failure popup. A null address passes this check
            // and goes on to the request URI below.
            if (newStoreAddress != null && string.IsNullOrEmpty(newStoreAddress))
            {
                this.OpenMessageLayerPopup(AStoreMessageBoxNormal.StoreSettingFailed, result => BackStore());
                return;
            }

            this._webDataEngine.InitializeRequestUri(this.GetCurrentStoreAddress);
            // Download status items are refreshed only after the web engine points at the new
            // store address.
            this.RefreshDownLoadStatusItems();
        }

        /// <summary>
        /// Undoes a failed store change. The registry engine returns to the previous store info,
        /// and the web engine is pointed at that store's address again. Unlike ChangeStore, this
        /// method does not refresh the download status items.
        /// </summary>
        private void BackStore()
        {
            //Store Type 갱신
            this._registryEngine.BackStoreInfo();

            //WebAddress 가리키는 것 갱신
            this._webDataEngine.InitializeRequestUri(this.GetCurrentStoreAddress);
        }

        /// <summary>
        /// Collects the IDs of categories and subcategories whose NameAuthYn flag is set.
        /// Subcategories are checked even when their parent is not flagged. Example: a category C1
        /// without the flag, holding a flagged S1 and an unflagged S2, yields [S1]. If C1 were
        /// flagged, the result would be [C1, S1].
        /// </summary>
        private List<string> SetNameAuthCategoryList(IEnumerable<Category> categories)
        {
            var nameAuthCategories = new List<string>();
            foreach (var category in categories)
            {
                if (category != null && category.NameAuthYn && category.CategoryID != null)
                {
                    nameAuthCategories.Add(category.CategoryID);
                }

                foreach (var subCategory in category.SubCategories)
                {
                    if (subCategory != null && subCategory.NameAuthYn && subCategory.SubCategoryID != null)
                    {
                        nameAuthCategories.Add(subCategory.SubCategoryID);
                    }
                }
            }
            return nameAuthCategories;
        }

        /// <summary>
        /// Null arguments keep the current user and email IDs, so a call can update one without
        /// clearing the other. The login event is raised either way.
        /// </summary>
        private void UserLogined(string email, string userId, string password)
        {
            if (userId != null)
                this.CurrentUserID = userId;
            if (email != null)
                this.CurrentEMailID = email;
            this.SendLoginStateChanged(AStoreUserLoginState.Login);
        }

        /// <summary>
        /// Resets the user identity, age and name-auth flag before raising the logout event, so
        /// handlers already see the cleared values. A UserRealAge of 0 also stops age-restricted
        /// wish list requests in CallbackServiceAddWish.
        /// </summary>
        private void UserLogouted()
        {
            this.CurrentUserID = string.Empty;
            this.CurrentEMailID = string.Empty;
            this.UserRealAge = 0;
            this.UserNameAuthYn = false;
            this.SendLoginStateChanged(AStoreUserLoginState.Logout);
        }

        /// <summary>
        /// Copies the handler to a local first, so an unsubscribe between the null check and the
        /// call cannot leave it null. CurrentUserLoginState is assigned inside the null check, so
        /// it changes only when a handler is subscribed.
        /// </summary>
        private void SendLoginStateChanged(AStoreUserLoginState loginState)
        {
            var eventHandler = this._loginStateChangedHandler;
            if (eventHandler != null)
            {
                var loginStateForEvent = this.CurrentUserLoginState = loginState;
                var args = new LoginStateArgs(loginStateForEvent);
                eventHandler(this, args);
            }
        }

        /// <summary>
        /// Handles the store common response, which is the step that initializes the store. On
        /// result code 0 it records the shop ID and the device group document, updates the shared
        /// models, compares the random keys, applies the registry theme override and raises the
        /// store common event before opening the store. Any other code, or an exception, opens the
        /// error frame with a StoreInit rollback.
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
                            // Document returns the owning XDocument, so the field holds the whole
                            // response. A missing deviceGroupList element throws here, and control
                            // ends in the catch block.
                            this._supportedDeviceGroupListXML = xDoc.Root.Element("deviceGroupList").Document;
                        }

                        if (this._supportedDeviceGroupListXML != null)
                        {
                            // The default device ID is derived from the group document before the
                            // models are updated.
                            this.GetStoreDefaultDeviceId(this._supportedDeviceGroupListXML);
                        }

                        // AStoreModel Update
                        if (_modelFactory != null)
                        {
                            // Updates the shared model data from the same response before the key
                            // comparison below reads CommonResource.StoreCommon.
                            this._modelFactory.GetStoreCommonModel(requestID, xDoc);

                            // Check Signatrue
                            if (Kies.Plugin.AStore.Models.CommonResource.RandomKey != Kies.Plugin.AStore.Models.CommonResource.StoreCommon.RandKey)
                            {
                                // When CommonResource.RandomKey differs from the key in
                                // StoreCommon, the plugin is blocked, both keys are cleared and
                                // the error frame opens with a PlguinInit rollback. The method
                                // returns before the store is initialized.
                                this._isPluginBlocked = true;
                                AStoreLogger.CriticalError(String.Format("[AStoreMainViewModel] Random key mismatch!! request randKey : {0}, response randKey : {1}!",
                                    Kies.Plugin.AStore.Models.CommonResource.RandomKey, Kies.Plugin.AStore.Models.CommonResource.StoreCommon.RandKey));
                                Kies.Plugin.AStore.Models.CommonResource.RandomKey = Kies.Plugin.AStore.Models.CommonResource.StoreCommon.RandKey = string.Empty;
                                this.OpenFlashFrame(FlashFrameName.ErrorCase, new AStoreRollbackArgs(CommonResource.StringResource.AQuavilorApps642, AStoreRollbackType.PlguinInit));
                                return;
                            }
                            else
                            {
                                // Both keys are also emptied on the matching path, so neither
                                // value outlasts this check.
                                Kies.Plugin.AStore.Models.CommonResource.RandomKey = Kies.Plugin.AStore.Models.CommonResource.StoreCommon.RandKey = string.Empty;
                            }
                            // Check Signatrue Finished

                            // StoreTheme 설정되었으면
                            string fakeStoreTheme = this._registryEngine.FakeStoreTheme;
                            // A non-empty FakeStoreTheme from the registry overrides the theme
                            // type the server sent.
                            if (!string.IsNullOrEmpty(fakeStoreTheme))
                            {
                                Kies.Plugin.AStore.Models.CommonResource.StoreCommon.StoreThemeType = fakeStoreTheme;
                            }

                            // 마케팅 팝업에서 들어온 것인지 확인
                            if (this.MarketingWebArg != null)
                            {
                                // When the store was entered from a marketing popup, the product
                                // detail is prepared here, before the store opens.
                                this.InitializeStoreForMarketingDetail(this.MarketingWebArg.ProductID);
                            }

                            // 모델 초기화가 완료되면
                            Kies.Plugin.AStore.Models.CommonResource.StoreCommon.IsModelInitialized = true;
                            // IsModelInitialized is set before the event is raised, so subscribers
                            // already see initialized models.
                            EventHandler<EventArgs> eventCaller = _storeCommonReceivedHandler;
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
                                // MarketingWebArg is cleared only after InitializeStore(false).
                                // The marketing entry is therefore handled once, and later store
                                // common responses open the store directly.
                                this.MarketingWebArg = null;
                            }
                        }
                    break;
                    default:
                        {
                            AStoreLogger.Error(string.Format("[AStoreCore] An unhandled resultCode for storeCommonEx2.as - resultCode : {0}", resultCode));
                            // Any other result code rolls back with StoreInit, while the random
                            // key mismatch uses PlguinInit.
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
