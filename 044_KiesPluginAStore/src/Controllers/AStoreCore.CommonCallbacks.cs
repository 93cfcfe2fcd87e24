/*
 * Handles the XML responses the store web services send back for the phone list, device
 * registration, purchase history, auto sign-in and notifications. Each handler reads the root
 * "resultCode" inside a try block, acts on the codes it knows, and logs any other code or
 * exception instead of letting it escape. The phone-list handlers can issue further deleteDevice
 * and insertDevice requests through RequestService, with CallbackDeleteDevice and
 * CallbackInsertDevice as their completion handlers. The handlers read and update shared core
 * state such as the login state, the selected phone status and device ID, UserPassword and the
 * cached purchase history document.
 */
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
using Kies.Plugin.AStore.Controllers.Utils;

namespace Kies.Plugin.AStore.Controllers {
    using static Kies.Plugin.AStore.Models.CommonResource;
    public abstract partial class AStoreCore {
        /*********************************************************
         * private parts
        *********************************************************/
        #region Common Service Callback
        #region DeviceList
        private void CallbackMyPhoneList(int requestID, XDocument xDoc) {
            string strResultCode = string.Empty;

            // Only code "1099" leads to a popup, which shows the code to the user. Code "0" needs
            // nothing further, and any other code is only logged.
            try {
                strResultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");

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
        /// <summary>
        /// Reconciles the server's phone list with the phone currently selected in the client. The
        /// server's default device ID is compared with CurrentSelectedDeviceID, and depending on
        /// the selection status this either re-registers the selected device or adopts the server's
        /// default as a user selection.
        /// </summary>
        private void CallbackInsertMyDeviceToMyPhoneList(int requestID, XDocument xDoc) {
            // A logout that happens while the list is being updated makes the response stale, so
            // it is dropped before any parsing or follow-up request.
            if (CurrentUserLoginState == AStoreUserLoginState.Logout) {
                #region the user has logged out while myPhoneList update.
                return;
                #endregion
            }

            string strResultCode = string.Empty;
            string devieId = string.Empty;

            try {
                strResultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");

                switch (strResultCode) {
                    case "0":
                        #region success
                        // With no "default" element, devieId stays empty. An empty ID never equals
                        // a non-empty selected ID, so it counts as a different device below.
                        XElement xeDeviceID = xDoc.Root.Element("default");

                        if (xeDeviceID != null) {
                            devieId = AStoreXmlUtil.GetElementValue(xeDeviceID, "deviceId");
                        }

                        // this case the MyPhoneList has updated. it is necessary to update device information.
                        if (CurrentSelectPhoneStatus == SelectedPhoneStatus.DeviceConnected || CurrentSelectPhoneStatus == SelectedPhoneStatus.UserSelected) {
                            #region Different DeviceID
                            // When the server's default already matches the selection, no request
                            // is sent.
                            if (devieId != CurrentSelectedDeviceID) {
                                DeviceList deviceList = AStoreModelParsingUtil.ParsingDeviceList(_supportedDeviceListXML);

                                // Re-registration happens only if the selected device appears in
                                // the supported device list. If it is not found there, the
                                // mismatch is left as it is.
                                foreach (Device device in deviceList.Devices) {
                                    if (device.DeviceID == CurrentSelectedDeviceID) {
                                        // Every device the response lists gets its own
                                        // deleteDevice request, and then the selected device is
                                        // inserted. The requests are queued in this order, but
                                        // whether the deletes complete before the insert depends
                                        // on RequestService.
                                        foreach (XElement xeItem in xDoc.Root.Elements("device")) {
                                            string strDeviceID = AStoreXmlUtil.GetElementValue(xeItem, "deviceId");
                                            RequestService(AStoreServiceRequest.deleteDevice, CallbackDeleteDevice, new AStoreDeleteDeviceRequestArgs(strDeviceID));
                                        }

                                        RequestService(AStoreServiceRequest.insertDevice, CallbackInsertDevice, new AStoreDeviceInfoRequstArgs(CurrentSelectedDeviceID));
                                        // Ends the scan at the first supported device whose ID
                                        // matches, so the requests are queued only once.
                                        break;
                                    }
                                }
                            } // if (devieId != CurrentSelectedDeviceID) {
                            #endregion
                        } else if (CurrentSelectPhoneStatus == SelectedPhoneStatus.None) {
                            string strDeviceGroupID = string.Empty;

                            #region MyPhoneList has only one item. notify phone selection to PhoneSelectView
                            // With no selection yet, a non-empty default device is treated as if
                            // the user had picked it. An empty default leaves the selection
                            // untouched.
                            if (string.IsNullOrEmpty(devieId) == false) {
                                foreach (AStoreDeviceGroup deviceGroup in _deviceGroupList) {
                                    foreach (AStoreDevice groupDevice in deviceGroup.DeviceList) {
                                        if (groupDevice.DeviceId == devieId) {
                                            strDeviceGroupID = groupDevice.DeviceGroupId;
                                            break;
                                        }
                                    }

                                    // The inner break only leaves the group's device loop, so this
                                    // check stops the outer loop once a group has been found.
                                    if (string.IsNullOrEmpty(strDeviceGroupID) == false) {
                                        break;
                                    }
                                }

                                // If no group contains the device, the group ID stays empty and
                                // the selection is still applied with that empty group ID.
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
        /// <summary>
        /// Sends a separate deleteDevice request for each "device" element in a successful
        /// response. A response with no such elements sends nothing, and a non-zero code is only
        /// logged.
        /// </summary>
        private void CallbackDeleteMyDeviceFromMyPhoneList(int requestID, XDocument xDoc) {
            string strResultCode = string.Empty;
            string devieId = string.Empty;

            try {
                strResultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");

                switch (strResultCode) {
                    case "0":
                        foreach (XElement xeItem in xDoc.Root.Elements("device")) {
                            devieId = AStoreXmlUtil.GetElementValue(xeItem, "deviceId");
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
        /// <summary>
        /// Completion handler for the deleteDevice requests queued by the phone-list handlers. A
        /// non-zero code or a parse failure is only logged, and nothing is retried.
        /// </summary>
        private void CallbackDeleteDevice(int requestID, XDocument xDoc) {
            string strResultCode = string.Empty;

            try {
                strResultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");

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
        /// <summary>
        /// Completion handler for the insertDevice request queued during re-registration. Like the
        /// delete handler, it only logs failures.
        /// </summary>
        private void CallbackInsertDevice(int requestID, XDocument xDoc) {
            string strResultCode = string.Empty;

            try {
                strResultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");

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
        /// <summary>
        /// Caches a successful purchase history response and pushes it into the downloads list,
        /// then refreshes the page only if purchase history is the page being shown.
        /// </summary>
        private void CallbackPurchaseHistoryList(int requestID, XDocument xDoc) {
            string strResultCode = string.Empty;

            try {
                strResultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");

                switch (strResultCode) {
                    case "0":
                        // The document is stored before the refresh calls run. If either refresh
                        // throws, the catch below clears it again.
                        _updatedPurchaseHistoryListXML = xDoc;

                        // update my downloads list
                        RefreshMyDownloads(_updatedPurchaseHistoryListXML);

                        PageViewModelBase currentPageVM = GetCurrentPageVM();

                        if (currentPageVM is PurchaseHistoryListViewModel) {
                            RefreshCurrentPage();
                        }
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[AStoreCore] An unhandled resultCode for purchaseHistoryList.as - resultCode : {0}", strResultCode));
                        // Clearing the cache on a bad code or an exception means the field never
                        // keeps a response that failed.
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
        /// <summary>
        /// Handles the login response used for automatic sign-in. Code "0" queues the actual
        /// sign-in, code "1" rejects the credentials, code "20" reports an account bound to another
        /// store nation, and any other code shows a network error that includes the code.
        /// </summary>
        private void CallbackAutoLogin(int requestID, XDocument xDoc) {
            string strResultCode = string.Empty;

            try {
                strResultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");

                switch (strResultCode) {
                    case "0":
                        Action action = null;

                        if (action == null) {
                            // The lambda captures xDoc and reads it when the dispatcher runs it,
                            // not when this callback parses the response.
                            action = new Action(() => {
                                string userID = AStoreXmlUtil.GetElementValue(xDoc.Root, "userId");
                                // UserPassword is read when the action executes, so any change
                                // made between queuing and execution is what gets signed in.
                                string password = UserPassword;

                                bool blNameAuthYn = false;
                                int intRealage = 0;

                                // Missing values fall back to "False" and "0". A value that cannot
                                // be parsed resets both to false and 0, and sign-in still goes
                                // ahead.
                                try {
                                    blNameAuthYn = Boolean.Parse(AStoreXmlUtil.GetElementValue(xDoc.Root, "nameAuthYn", Boolean.FalseString));
                                    intRealage = int.Parse(AStoreXmlUtil.GetElementValue(xDoc.Root, "realAge", "0"));
                                } catch (Exception ex) {
                                    AStoreLogger.Error("[SignIn]Parsing Error",ex);

                                    blNameAuthYn = false;
                                    intRealage = 0;
                                }
                                    
                                DoManagerJob(AStoreManagerJob.SignIn, null, new UserLoginRequestArgs(UserEmail, userID, password, blNameAuthYn, intRealage));
                                return;
                            });
                        }

                        // BeginInvoke queues the sign-in on the dispatcher of the thread running
                        // this callback and returns at once, so DoManagerJob runs after this
                        // callback has finished.
                        Dispatcher.CurrentDispatcher.BeginInvoke(action);
                        break;
                    case "1":
                        // The stored password is cleared so that a rejected password is not
                        // reused.
                        UserPassword = string.Empty;
                        OpenMessageLayerPopup(AStoreMessageBoxNormal.ErrorMessage, new AStoreSimpleArgs(StringResource.AQuavilorApps141));
                        break;
                    case "20":
                        string strReturnURL = string.Empty;
                        string strNation = string.Empty;
                        strReturnURL = AStoreXmlUtil.GetElementValue(xDoc.Root, "returnUri");
                        // The part of returnUri before the first '-' is read as a store nation
                        // code. It is turned into an GALSAREN and then a country name, and that name is
                        // used for both the current and next nation in the popup.
                        String[] split = strReturnURL.Split(new Char[] { '-' });
                        string strResultCode20 = string.Empty;
                        
                        // Split always yields at least one element: the text before the first '-',
                        // or the whole string when there is none. For example, "XX-abc" gives "XX"
                        // and "XX" gives "XX".
                        if (0 < split.Length) { strResultCode20 = split[0]; }
                        else { strResultCode20 = strReturnURL.Substring(0, 2); }

                        strNation = GalsarenConverter.GALSARENToCountryName(GalsarenConverter.AStoreNationCodeToGALSAREN(strResultCode20));

                        // For an empty returnUri the code is still converted but no popup opens.
                        // The password is cleared in either case.
                        if ((string.IsNullOrEmpty(strReturnURL) == false)) {
                            AStoreCurrentAndNextNationArgs arg = new AStoreCurrentAndNextNationArgs(strNation, strNation);
                            OpenMessageLayerPopup(AStoreMessageBoxEx.ConflictAcount, arg);
                        }

                        UserPassword = string.Empty;
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[AStoreCore] An unhandled resultCode for login.as - resultCode : {0}", strResultCode));
                        // Unknown codes are both logged and shown to the user with the code. A
                        // parse failure in the catch below shows the generic network error without
                        // a code.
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
        /// <summary>
        /// Collects the entries of a successful notification response into one NoticeRequestArgs
        /// and opens a single Notification popup with it. Notice-type and promotion-type entries
        /// fill separate sets of fields, so one popup can carry one of each.
        /// </summary>
        private void CallbackNotification(int requestID, XDocument xDoc) {
            string strResultCode = string.Empty;

            string strNotificationType = string.Empty;
            string strNotificationValue = string.Empty;
            string strNotificationTitle = string.Empty;
            string strNotificationContent = string.Empty;
            string strNotificationImgUrl = string.Empty;

            // Created once, outside the loop, so each entry writes into the same object.
            var notificationItem = new NoticeRequestArgs();

            try {
                // 결과값, Notification
                strResultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
                switch (strResultCode) {
                    case "0":
                        XElement xNotifications = xDoc.Root.Element("notificationList");

                        if (xDoc.Root.Element("notificationList") != null) {
                            // Later entries of the same category overwrite earlier ones. For
                            // example, entries typed "02" and then "04" leave only the "04"
                            // promotion in the popup.
                            foreach (XElement xeItem in xNotifications.Elements("notification")) {
                                // 타입.
                                strNotificationType = AStoreXmlUtil.GetElementValue(xeItem, "notificationType");
                                strNotificationValue = AStoreXmlUtil.GetElementValue(xeItem, "notificationValue");
                                strNotificationTitle = AStoreXmlUtil.GetElementValue(xeItem, "notificationTitle");
                                strNotificationContent = AStoreXmlUtil.GetElementValue(xeItem, "notificationContent");
                                strNotificationImgUrl = AStoreXmlUtil.GetElementValue(xeItem, "notificationImgUrl");


                                // 리스트를 돌면서 타입별로 보내줌.
                                switch (strNotificationType) {
                                    // Type "01" fills the notice fields. notificationValue is not
                                    // copied for this type.
                                    case "01":
                                        notificationItem.NotificationType = strNotificationType;
                                        notificationItem.NotificationTitle = strNotificationTitle;
                                        notificationItem.NotificationContent = strNotificationContent;
                                        notificationItem.NotificationImgUrl = strNotificationImgUrl;
                                        break;
                                    // Types "02", "03" and "04" share the promotion fields, and
                                    // only these types carry notificationValue.
                                    case "02":
                                    case "03":
                                    case "04":
                                        notificationItem.PromotionType = strNotificationType;
                                        notificationItem.PromotionValue = strNotificationValue;
                                        notificationItem.PromotionTitle = strNotificationTitle;
                                        notificationItem.PromotionContent = strNotificationContent;
                                        notificationItem.PromotionImgUrl = strNotificationImgUrl;
                                        break;
                                    // Entries of any other type are logged and skipped, and the
                                    // loop moves on to the next entry.
                                    default:
                                        AStoreLogger.Error(string.Format("[AStoreCore] Invalid notification Type!! {0}", strNotificationType));
                                        break;
                                }
                            }
                            // The popup opens whenever a notificationList element exists, even if
                            // no entry matched a known type. When the list element is missing, no
                            // popup opens.
                            OpenLayerPopup(LayerPopupName.Notification, notificationItem);
                        }
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[AStoreCore] notification.as  resultCode : {0}", strResultCode));
                        // A failing result code is shown to the user with the code, in the same
                        // way as the sign-in handler.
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
#region Common
#endregion
#region Download Process
#endregion
#region Singleton instance and Event handler delegate
#endregion
#region Engine Control
#endregion
#region EventHandling
        #endregion
    }
}
