using System;
using System.Windows;
using System.IO.Packaging;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;

using Kies.Interface.Framework;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.ViewModels;
using Kies.Plugin.AStore.Views;
using Kies.Plugin.AStore.Controllers.Engines.DeviceEngine;
using Kies.Plugin.AStore.Controllers.Engines;
using Kies.Plugin.AStore.Controllers.Engines.LocalDataEngine;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Interfaces;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models.CommonResource;

namespace Kies.Plugin.AStore.Controllers {
    public abstract partial class AStoreCore {
        /*********************************************************
         * private parts
        *********************************************************/
        #region Common Service Callback
        #region DeviceList
        private void CallbackMyPhoneList(int requestID, XDocument xDoc) {
            string strResultCode = string.Empty;

            try {
                strResultCode = AStoreUtil.GetElementValue(xDoc.Root, "resultCode");

                // Code 0 needs nothing more. Code 1099 is a web engine error and is shown to the
                // user with its code. Any other code is only logged.
                switch (strResultCode) {
                    case "0":
                        break;
                    case "1099":
                        #region WebDataEngine Exception : NetworkErrorWithCode
                        AStoreLogger.Error(string.Format("[AStorLogger] WebDataEnginge exception was occur at myPhoneList.as - resultCode : {0}", strResultCode));
                        OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(strResultCode));
                        #endregion
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[AStoreLogger] An unhandled resultCode for myPhoneList.as - resultCode : {0}", strResultCode));
                        break;
                }
            } catch (Exception ex) {
                AStoreLogger.Error("[AStoreCore] An exception has occurred while parse response of myPhoneList.as!", ex);
            }
        }
        private void CallbackInsertMyDeviceToMyPhoneList(int requestID, XDocument xDoc) {
            // The reply may arrive after the user has logged out. It is dropped so the phone
            // selection is not changed for a session that no longer exists.
            if (CurrentUserLoginState == AStoreUserLoginState.Logout) {
                #region the user has logged out while myPhoneList update.
                return;
                #endregion
            }

            string strResultCode = string.Empty;
            string devieId = string.Empty;

            try {
                strResultCode = AStoreUtil.GetElementValue(xDoc.Root, "resultCode");

                switch (strResultCode) {
                    case "0":
                        #region success
                        XElement xeDeviceID = xDoc.Root.Element("default");

                        if (xeDeviceID != null) {
                            devieId = AStoreUtil.GetElementValue(xeDeviceID, "deviceId");
                        }

                        // this case the MyPhoneList has updated. it is necessary to update device information.
                        if (CurrentSelectPhoneStatus == SelectedPhoneStatus.DeviceConnected || CurrentSelectPhoneStatus == SelectedPhoneStatus.UserSelected) {
                            #region Different DeviceID
                            // This only runs when the service's default device differs from the
                            // phone selected here. Every device in the reply is deleted and the
                            // selected one is inserted again, but only if it is in the supported
                            // list.
                            if (devieId != CurrentSelectedDeviceID) {
                                DeviceList deviceList = AStoreUtil.ParsingDeviceList(_supportedDeviceListXML);

                                foreach (Device device in deviceList.Devices) {
                                    if (device.DeviceID == CurrentSelectedDeviceID) {
                                        // Each delete and the insert are separate async requests,
                                        // so the order in which they finish depends on the
                                        // service.
                                        foreach (XElement xeItem in xDoc.Root.Elements("device")) {
                                            string strDeviceID = AStoreUtil.GetElementValue(xeItem, "deviceId");
                                            RequestService(AStoreServiceRequest.deleteDevice, CallbackDeleteDevice, new AStoreDeleteDeviceRequestArgs(strDeviceID));
                                        }

                                        RequestService(AStoreServiceRequest.insertDevice, CallbackInsertDevice, new AStoreDeviceInfoRequstArgs(CurrentSelectedDeviceID));
                                        break;
                                    }
                                }
                            } // if (devieId != CurrentSelectedDeviceID) {
                            #endregion
                        } else if (CurrentSelectPhoneStatus == SelectedPhoneStatus.None) {
                            string strDeviceGroupID = string.Empty;

                            #region MyPhoneList has only one item. notify phone selection to PhoneSelectView
                            // With no phone selected yet, the default device becomes the user's
                            // choice. The group ID stays empty if the device is not in any built
                            // group.
                            if (string.IsNullOrEmpty(devieId) == false) {
                                foreach (AStoreDeviceGroup deviceGroup in _deviceGroupList) {
                                    foreach (AStoreDevice groupDevice in deviceGroup.DeviceList) {
                                        if (groupDevice.DeviceId == devieId) {
                                            strDeviceGroupID = groupDevice.DeviceGroupId;
                                            break;
                                        }
                                    }

                                    // Stops the outer loop as soon as a group is found. The inner
                                    // break only leaves the device loop.
                                    if (string.IsNullOrEmpty(strDeviceGroupID) == false) {
                                        break;
                                    }
                                }

                                UpdateSelectPhoneVM(new SelectedPhoneChangedArgs(devieId, strDeviceGroupID, string.Empty, string.Empty, SelectedPhoneStatus.UserSelected));
                            }
                            #endregion
                        }
                        #endregion
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[AStoreCore] An unhandled resultCode for myPhoneList.as - resultCode : {0}", strResultCode));
                        break;
                }
            } catch (Exception ex) {
                AStoreLogger.Error("[AStoreCore] An exception has occurred while parse response of myPhoneList.as!", ex);
            }
        }
        private void CallbackDeleteMyDeviceFromMyPhoneList(int requestID, XDocument xDoc) {
            string strResultCode = string.Empty;
            string devieId = string.Empty;

            try {
                strResultCode = AStoreUtil.GetElementValue(xDoc.Root, "resultCode");

                switch (strResultCode) {
                    case "0":
                        foreach (XElement xeItem in xDoc.Root.Elements("device")) {
                            devieId = AStoreUtil.GetElementValue(xeItem, "deviceId");
                            RequestService(AStoreServiceRequest.deleteDevice, CallbackDeleteDevice, new AStoreDeleteDeviceRequestArgs(devieId));
                        }
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[AStoreCore] An unhandled resultCode for myPhoneList.as - resultCode : {0}", strResultCode));
                        break;
                }
            } catch (Exception ex) {
                AStoreLogger.Error("[AStoreCore] An exception has occurred while parse response of myPhoneList.as!", ex);
            }
        }
        private void CallbackDeleteDevice(int requestID, XDocument xDoc) {
            string strResultCode = string.Empty;

            try {
                strResultCode = AStoreUtil.GetElementValue(xDoc.Root, "resultCode");

                switch (strResultCode) {
                    case "0":
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[AStoreCore] An unhandled resultCode for deleteDevice.as - resultCode : {0}", strResultCode));
                        break;
                }
            } catch (Exception ex) {
                AStoreLogger.Error("[AStoreCore] An exception has occurred while parse response of deleteDevice.as!", ex);
            }
        }
        private void CallbackInsertDevice(int requestID, XDocument xDoc) {
            string strResultCode = string.Empty;

            try {
                strResultCode = AStoreUtil.GetElementValue(xDoc.Root, "resultCode");

                switch (strResultCode) {
                    case "0":
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[AStoreCore] An unhandled resultCode for insertDevice.as - resultCode : {0}", strResultCode));
                        break;
                }
            } catch (Exception ex) {
                AStoreLogger.Error("[AStoreCore] An exception has occurred while parse response of insertDevice.as!", ex);
            }
        }
        #endregion
        #region PurchaseHistory
        private void CallbackPurchaseHistoryList(int requestID, XDocument xDoc) {
            string strResultCode = string.Empty;

            try {
                strResultCode = AStoreUtil.GetElementValue(xDoc.Root, "resultCode");

                switch (strResultCode) {
                    case "0":
                        // The last good purchase-history reply is kept. A failed or unreadable
                        // reply sets it to null, so callers never see stale history after an
                        // error.
                        _updatedPurchaseHistoryListXML = xDoc;

                        // update my downloads list
                        RefreshMyDownloads(_updatedPurchaseHistoryListXML);

                        PageViewModelBase currentPageVM = GetCurrentPageVM();

                        // The visible page is redrawn only if it is the purchase-history page.
                        // Other pages pick up the data when they are opened.
                        if (currentPageVM is PurchaseHistoryListViewModel) {
                            RefreshCurrentPage();
                        }
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[AStoreCore] An unhandled resultCode for purchaseHistoryList.as - resultCode : {0}", strResultCode));
                        _updatedPurchaseHistoryListXML = null;
                        break;
                }
            } catch (Exception ex) {
                _updatedPurchaseHistoryListXML = null;
                AStoreLogger.Error("[AStoreCore] An exception has occurred while parse response of purchaseHistoryList.as!", ex);
            }
        }
        #endregion
        #region SignIn
        private void CallbackAutoLogin(int requestID, XDocument xDoc) {
            string strResultCode = string.Empty;

            try {
                strResultCode = AStoreUtil.GetElementValue(xDoc.Root, "resultCode");

                switch (strResultCode) {
                    case "0":
                        Action action = null;

                        if (action == null) {
                            // Sign-in is queued on the current dispatcher rather than run inside
                            // this reply handler.
                            action = new Action(() => {
                                string userID = AStoreUtil.GetElementValue(xDoc.Root, "userId");
                                // The password is not in the reply. The stored UserPassword is
                                // passed on as it is.
                                string password = UserPassword;

                                bool blNameAuthYn = false;
                                int intRealage = 0;

                                try {
                                    // A missing nameAuthYn or realAge falls back to "False" or
                                    // "0". A value that does not parse also gives false and 0, so
                                    // sign-in still goes ahead.
                                    blNameAuthYn = Boolean.Parse(AStoreUtil.GetElementValue(xDoc.Root, "nameAuthYn", Boolean.FalseString));
                                    intRealage = int.Parse(AStoreUtil.GetElementValue(xDoc.Root, "realAge", "0"));
                                } catch (Exception ex) {
                                    AStoreLogger.Error("[SignIn]Parsing Error",ex);

                                    blNameAuthYn = false;
                                    intRealage = 0;
                                }
                                    
                                DoManagerJob(AStoreManagerJob.SignIn, null, new UserLoginRequestArgs(UserEmail, userID, password, blNameAuthYn, intRealage));
                                return;
                            });
                        }

                        Dispatcher.CurrentDispatcher.BeginInvoke(action);
                        break;
                    case "1":
                        // Code 1 clears the stored password, so a wrong password is not used again
                        // for auto sign-in.
                        UserPassword = string.Empty;
                        OpenMessageLayerPopup(AStoreMessageBoxNormal.ErrorMessage, new AStoreSimpleArgs(StringResource.AQuavilorApps141));
                        break;
                    case "20":
                        string strReturnURL = string.Empty;
                        string strNation = string.Empty;
                        strReturnURL = AStoreUtil.GetElementValue(xDoc.Root, "returnUri");
                        // The part of returnUri before the first '-' is read as a store nation
                        // code. It is turned into an GALSAREN and then a country name, and that name is
                        // used for both the current and next nation in the popup.
                        String[] split = strReturnURL.Split(new Char[] { '-' });
                        string strResultCode20 = string.Empty;
                        
                        if (0 < split.Length) { strResultCode20 = split[0]; }
                        else { strResultCode20 = strReturnURL.Substring(0, 2); }

                        strNation = GalsarenConverter.GALSARENToCountryName(GalsarenConverter.AStoreNationCodeToGALSAREN(strResultCode20));

                        // The conflict popup needs a returnUri, but the password is cleared
                        // whether or not the popup is shown.
                        if ((string.IsNullOrEmpty(strReturnURL) == false)) {
                            AStoreCurrentAndNextNationArgs arg = new AStoreCurrentAndNextNationArgs(strNation, strNation);
                            OpenMessageLayerPopup(AStoreMessageBoxEx.ConflictAcount, arg);
                        }

                        UserPassword = string.Empty;
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[AStoreCore] An unhandled resultCode for login.as - resultCode : {0}", strResultCode));
                        OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(strResultCode));
                        break;
                }
            } catch (Exception ex) {
                AStoreLogger.Error("[AStoreCore] An exception has occurred while parse response of login.as! Cannot progress auto sign-in!", ex);
                OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError);
            }
        }
        #endregion
        #region Notification
        private void CallbackNotification(int requestID, XDocument xDoc) {
            string strResultCode = string.Empty;

            string strNotificationType = string.Empty;
            string strNotificationValue = string.Empty;
            string strNotificationTitle = string.Empty;
            string strNotificationContent = string.Empty;
            string strNotificationImgUrl = string.Empty;

            // One args object gathers the whole list. For each kind, a later notification
            // overwrites an earlier one, so only the last notice (type 01) and the last promotion
            // (02–04) are shown.
            var notificationItem = new NoticeRequestArgs();

            try {
                // 결과값, Notification
                strResultCode = AStoreUtil.GetElementValue(xDoc.Root, "resultCode");
                switch (strResultCode) {
                    case "0":
                        XElement xNotifications = xDoc.Root.Element("notificationList");

                        if (xDoc.Root.Element("notificationList") != null) {
                            foreach (XElement xeItem in xNotifications.Elements("notification")) {
                                // 타입.
                                strNotificationType = AStoreUtil.GetElementValue(xeItem, "notificationType");
                                strNotificationValue = AStoreUtil.GetElementValue(xeItem, "notificationValue");
                                strNotificationTitle = AStoreUtil.GetElementValue(xeItem, "notificationTitle");
                                strNotificationContent = AStoreUtil.GetElementValue(xeItem, "notificationContent");
                                strNotificationImgUrl = AStoreUtil.GetElementValue(xeItem, "notificationImgUrl");


                                // 리스트를 돌면서 타입별로 보내줌.
                                switch (strNotificationType) {
                                    case "01":
                                        notificationItem.NotificationType = strNotificationType;
                                        notificationItem.NotificationTitle = strNotificationTitle;
                                        notificationItem.NotificationContent = strNotificationContent;
                                        notificationItem.NotificationImgUrl = strNotificationImgUrl;
                                        break;
                                    case "02":
                                    case "03":
                                    case "04":
                                        notificationItem.PromotionType = strNotificationType;
                                        notificationItem.PromotionValue = strNotificationValue;
                                        notificationItem.PromotionTitle = strNotificationTitle;
                                        notificationItem.PromotionContent = strNotificationContent;
                                        notificationItem.PromotionImgUrl = strNotificationImgUrl;
                                        break;
                                    default:
                                        AStoreLogger.Error(string.Format("[AStoreCore] Invalid notification Type!! {0}", strNotificationType));
                                        break;
                                }
                            }
                            // The popup is opened once after the loop, even if no item had a known
                            // type. If notificationList is missing, nothing is shown.
                            OpenLayerPopup(LayerPopupName.Notification, notificationItem);
                        }
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[AStoreCore] notification.as  resultCode : {0}", strResultCode));
                        OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(strResultCode));
                        break;
                }
            } catch (Exception ex) {
                AStoreLogger.Error("[AStoreCore] Error was Occured at Notification.as\n", ex);
                OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError);
            }
        }
        #endregion
        #endregion /* Common Service Callback */
        /*********************************************************
         * internal parts
        *********************************************************/
        #region Common
        internal void SetSupportedDevice(int requestID, XDocument xDoc) {
            // The device list is stored and the group list is rebuilt from scratch before the
            // device engine is told to connect. The engine matches the connected phone against
            // these groups.
            _supportedDeviceListXML = xDoc;
            _deviceGroupList.Clear();

            // _supportedDeviceGroupListXML must already be loaded; only its Root is checked for
            // the group list. A group with no devices is still added, with an empty list.
            if (_supportedDeviceGroupListXML.Root.Element("deviceGroupList") != null) {
                foreach (XElement deviceGroup in _supportedDeviceGroupListXML.Root.Element("deviceGroupList").Elements("deviceGroup")) {
                    string deviceGroupId = AStoreUtil.GetElementValue(deviceGroup, "deviceGroupId");
                    List<AStoreDevice> deviceList = new List<AStoreDevice>();

                    foreach (XElement device in deviceGroup.Elements("deviceList")) {
                        foreach (XElement details in device.Elements("device")) {
                            string deviceID = AStoreUtil.GetElementValue(details, "deviceId");
                            string deviceName = AStoreUtil.GetElementValue(details, "deviceName");
                            string osName = AStoreUtil.GetElementValue(details, "osName");
                            string apiVer = AStoreUtil.GetElementValue(details, "apiVer");

                            deviceList.Add(new AStoreDevice(deviceID, deviceGroupId, deviceName, osName, apiVer));
                        }
                    }

                    _deviceGroupList.Add(new AStoreDeviceGroup(deviceList, deviceGroupId));
                }
            }
            _deviceEngine.ConnectDevice(_deviceGroupList);
        }

        internal void GetMncCsc(out string mnc, out string csc) {
            // Both values are empty when no device is connected, so callers must expect empty
            // strings rather than null.
            mnc = csc = string.Empty;

            if (AStoreDeviceEngineUtil.IsDeviceConnected()) {
                mnc = AStoreDeviceEngineUtil.GetConnectedDeviceMNC();
                csc = AStoreDeviceEngineUtil.GetConnectedDeviceCSC();
            }
        }
        #endregion
        #region Download Process
        internal bool RemoveDownloadListItem(DownloadStatusItem item) {
            // The return value tells the caller whether the item was in the list. A missing item
            // is not logged.
            bool ret = _downloadList.Contains(item);

            if (ret) {
                _downloadList.Remove(item);
                AStoreLogger.Information(string.Format("[AStoreCore] {0} has been removed from _downloadList!", item.ProductName));
                AStoreLogger.Information(string.Format("[AStoreCore] Current item count of _downloadList : {0}", _downloadList.Count));
            }

            return ret;
        }
        #endregion
        /*********************************************************
         * private EventHandler processor
        *********************************************************/
        #region Singleton instance and Event handler delegate
        private void StartEngines(IPluginHost pluginHost) {
            // The registry engine is created first because it decides whether logging starts.
            // Engines built after it can then write to the logger.
            _registryEngine = new AStoreRegistryEngine(pluginHost);

            if (_registryEngine.IsLogging == true) {
                AStoreLogger.InitializeLogger();
                AStoreLogger.Information("AStoreLogger Initialized.");
            }

            _localDataEngine = new AStoreLocalDataEngine();
            _deviceEngine = new AStoreDeviceEngine(pluginHost);
            _webDataEngine = new AStoreWebDataEngine();
           
            _modelFactory = new AStoreModelFactory();
        }

        /// <summary>
        /// Call only after StartEngines. Every engine and the model factory must exist before their
        /// events can be hooked.
        /// </summary>
        private void InitializeHandlers() {
            _deviceEngine.AstoreDeviceChangedHandler += new AStoreDeviceChangedEventHandler(_deviceEngine_AstoreDeviceChangedHandler);
            _deviceEngine.RequestPopup += new AStorePopupEventHandler(_deviceEngine_RequestPopup);
            _deviceEngine.AStoreInstallHandler += new AStoreInstallEventHandler(_deviceEngine_AStoreInstallHandler);
            _deviceEngine.AStoreSideloadingHandler += new AStoreSideloadingEventHandler(_deviceEngine_AStoreSideloadingHandler);

            _webDataEngine.SessionDisconnected += new EventHandler<EventArgs>(_webDataEngine_SessionDisconnected);

            _modelFactory.GetContinentListCompleted += new EventHandler<ContinentListArgs>(_modelFactory_GetContinentListCompleted);
            _modelFactory.GetStringResourceCompleted += new EventHandler<StringResourceArgs>(_modelFactory_GetStringResourceCompleted);
            _modelFactory.GetStoreCommonCompleted += new EventHandler<StoreCommonArgs>(_modelFactory_GetStoreCommonCompleted);

            _modelFactory.GetCategoryListCompleted += new EventHandler<CategoryListArgs>(_modelFactory_GetCategoryListCompleted);
            _modelFactory.GetWishListCompleted += new EventHandler<ProductListArgs>(_modelFactory_GetWishListCompleted);
            _modelFactory.GetWishListPanelCompleted += new EventHandler<ProductListArgs>(_modelFactory_GetWishListPanelCompleted);
            _modelFactory.GetMainTopProductCompleted += new EventHandler<ProductListArgs>(_modelFactory_GetMainTopProductCompleted);
            _modelFactory.GetBannerListCompleted += new EventHandler<BannerListArgs>(_modelFactory_GetBannerListCompleted);
            _modelFactory.GetMainNewProductListCompleted += new EventHandler<ProductListArgs>(_modelFactory_GetMainNewProductListCompleted);
            _modelFactory.GetMainHotProductListCompleted += new EventHandler<ProductListArgs>(_modelFactory_GetMainHotProductListCompleted);
            _modelFactory.GetProductTop5ListCompleted += new EventHandler<ProductListArgs>(_modelFactory_GetProductTop5ListCompleted);


            _modelFactory.GetProductListCompleted += new EventHandler<ProductListArgs>(_modelFactory_GetProductListCompleted);
            _modelFactory.GetSubProductTop5ListCompleted += new EventHandler<ProductListArgs>(_modelFactory_GetSubProductTop5ListCompleted);
            _modelFactory.GetSubProductListCompleted += new EventHandler<ProductListArgs>(_modelFactory_GetSubProductListCompleted);
            _modelFactory.GetNewSeeAllListCompleted += new EventHandler<ProductListArgs>(_modelFactory_GetNewSeeAllListCompleted);
            _modelFactory.GetHotSeeAllListCompleted += new EventHandler<ProductListArgs>(_modelFactory_GetHotSeeAllListCompleted);
            _modelFactory.GetBannerProductListCompleted += new EventHandler<ProductListArgs>(_modelFactory_GetBannerProductListCompleted);
            _modelFactory.GetProductCompleted += new EventHandler<ProductArgs>(_modelFactory_GetProductCompleted);
            _modelFactory.GetAlsoBoughtCompleted += new EventHandler<ProductListArgs>(_modelFactory_GetAlsoBoughtCompleted);
            _modelFactory.GetSearchResultListCompleted += new EventHandler<ProductListArgs>(_modelFactory_GetSearchResultListCompleted);
            _modelFactory.GetSearchResultCategoryListCompleted += new EventHandler<CategoryListArgs>(_modelFactory_GetSearchResultCategoryListCompleted);
            _modelFactory.GetPurchaseProductListCompleted += new EventHandler<PurchaseProductListArgs>(_modelFactory_GetPurchaseProductListCompleted);
            _modelFactory.GetPurchaseProductCompleted += new EventHandler<PurchaseProductArgs>(_modelFactory_GetPurchaseProductCompleted);

            _modelFactory.GetQuestionListCompleted += new EventHandler<QuestionListArgs>(_modelFactory_GetQuestionListCompleted);
            _modelFactory.GetQnADetailCompleted += new EventHandler<QnADetailArgs>(_modelFactory_GetQnADetailCompleted);
            _modelFactory.GetCouponListCompleted += new EventHandler<CouponListArgs>(_modelFactory_GetCouponListCompleted);
            _modelFactory.GetEligibleCouponProductListCompleted += new EventHandler<EligibleCouponProductListArgs>(_modelFactory_GetEligibleCouponProductListCompleted);

            _modelFactory.GetProductListBySellerCompleted += new EventHandler<ProductListArgs>(_modelFactory_GetProductListBySellerCompleted);
            _modelFactory.GetMemberProfileArgsCompleted += new EventHandler<MemberProfileArgs>(_modelFactory_GetMemberProfileArgsCompleted);
        }
        #endregion
        #region Engine Control
        private void SetServiceCountryList(XElement xEl) {
            List<Country> countryList = new List<Country>();
            IEnumerable<XElement> countrys = xEl.Elements("country");

            foreach (XElement country in countrys) {
                countryList.Add(new Country() {
                    GALSAREN = AStoreUtil.GetElementValue(country, "countryCode"),
                    Domain = AStoreUtil.GetElementValue(country, "countryDomain"),
                    StoreType = AStoreUtil.GetElementValue(country, "storeType")
                });
            }

            // Country entries are passed to the registry engine as read, with empty strings for
            // missing fields.
            _registryEngine.SetStoreInfo(countryList);
        }
        private void ChangeStore(string newGALSAREN) {
            // The registry switches to the new store first. If the new store has no address, the
            // user sees a network error, and closing it runs BackStore to restore the previous
            // store and request URI.
            _registryEngine.ChangeStoreInfo(newGALSAREN);

            //store information null check
            if (string.IsNullOrEmpty(GetCurrentStoreAddress)) {
                OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, (res) => {
                    BackStore();
                });
                return;
            } else {
                _webDataEngine.InitializeRequestUri(GetCurrentStoreAddress);
            }
        }
        private void BackStore() {
            _registryEngine.BackStoreInfo();
            // The request URI is rebuilt from the restored store, so web requests go back to the
            // old address.
            _webDataEngine.InitializeRequestUri(GetCurrentStoreAddress);
        }
        private void UserLogined(string email, string userId, string password) {
            // The credentials are set before the Login state is sent, so listeners can read them.
            CurrentUserID = userId;
            CurrentEMailID = email;
            CurrentUserPW = password;

            SendLoginStateChanged(AStoreUserLoginState.Login);
        }
        private void UserLogouted() {
            // The credentials are cleared before listeners hear about the logout.
            CurrentUserID = string.Empty;
            CurrentEMailID = string.Empty;
            CurrentUserPW = string.Empty;

            SendLoginStateChanged(AStoreUserLoginState.Logout);
        }
        #endregion
        /*********************************************************
         * etc
        *********************************************************/
        #region EventHandling
        private void SendLoginStateChanged(AStoreUserLoginState loginState) {
            // The handler is copied before it is invoked, so a listener that unsubscribes in
            // between cannot cause a null call.
            EventHandler<LoginStateArgs> handler = CheckLoginState;

            // The state is set before listeners are told, so a handler that reads
            // CurrentUserLoginState sees the new value.
            CurrentUserLoginState = loginState;
            LoginStateArgs arg = new LoginStateArgs(loginState);

            if (handler != null) {
                handler(this, arg);
            }
        }

        /// <summary>
        /// Works the head of _installList only. Finished items at the head are dropped first. A
        /// head that is ready is either rejected and skipped, sent to the service for install, or
        /// marked download-complete when no phone is connected. An empty list is logged and left
        /// alone.
        /// </summary>
        private void DoNextInstallJob() {
            if (_installList.Count == 0) {
                AStoreLogger.Error("[AStoreCore] Failed to start install next job because installList is empty!");
                return;
            }

            try {
                //1. 가장 상위 item의 설치 상태가 이미 완료인경우 노티도 띄우지 말고 바로 삭제해버림.
                while (true) {
                    // Both Installed and NotInstalled count as finished here, so such items are
                    // removed without showing any notice.
                    if (_installList[0].Status == SideLoadingStatus.Installed || _installList[0].Status == SideLoadingStatus.NotInstalled) {
                        AStoreLogger.Information(string.Format("[AStoreCore] {0} install job is already complete! Now it will be removed from installList!", _installList[0].ProductName));
                        RemoveCurrentInstallItem();
                    } else {
                        break;
                    }

                    // Leaving here keeps the next pass from reading _installList[0] on a list that
                    // has just been emptied.
                    if (_installList.Count == 0) {
                        break;
                    }
                }

                //2. Main UI에서 Install progress로 이동.
                ShootWaitingItem();

                //3. 현재 Install list의 가장 상위 Item이 준비 상태 일때,
                if (_installList[0].IsReadyToInstall == true) {
                    //디바이스가 연결되어 있으면
                    if (AStoreDeviceEngineUtil.IsDeviceConnected()) {
                        // An item that cannot be installed is removed and the method calls itself
                        // for the new head. Each call shortens the list by one, so the recursion
                        // ends when a usable item is found or the queue runs out.
                        if (!CheckInstallPossibility(_installList[0])) {
                            AStoreLogger.Error(string.Format("[AStoreCore] Failed to install {0} because it is not possible to install!", _installList[0].ProductName));

                            RemoveCurrentInstallItem();
                            DoNextInstallJob();
                            return;
                        }

                        //5. 설치가 진행가능한 상태면 service로 http통신 시작, 응답에 hashcode가 온다.
                        _installList[0].IsReadyToInstall = false;
                        DownloadManager.ChangeStatusToInstall(_installList[0]);
                        AStoreInstallRequestArgs inginRequestArgs = new AStoreInstallRequestArgs(_installList[0].OrderID, AStoreDeviceEngineUtil.GetConnectedDeviceIMEI(), CurrentUserID, _installList[0].Key);

                        int intRequestID = 0;
                        // RequestService returns the request ID at once. The hash code is linked
                        // to the item by that ID, so the reply handler can find the item again.
                        intRequestID = RequestService(AStoreServiceRequest.installEx, GetServiceCallBackFunction(AStoreServiceRequest.installEx), inginRequestArgs);

                        //7. response로 온 Hash Code update!!
                        DownloadManager.InsertHashCodeToItem(_installList[0].Key, intRequestID, DownloadManagerType.DownloadStatus);
                    } else {
                        AStoreLogger.Information(string.Format("[AStoreCore] {0}'s status is changed to Download Complete because device is not connected currently!", _installList[0].ProductName));
                        // The item stays in _installList with IsReadyToInstall still set, so it
                        // can be tried again once a device connects.
                        DownloadManager.DownloadComplete(_installList[0].Key);
                    }
                }
            } catch (Exception ex) {
                AStoreLogger.Error("[AStoreCore] An exception has occurred while DoNextInstallJob()!", ex);
            }
        }
        #endregion
    }
}
