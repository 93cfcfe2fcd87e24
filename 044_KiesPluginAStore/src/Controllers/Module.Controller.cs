/*
 * Part of the store core that turns the store-common server response into an initialized store,
 * fills device and shop fields on outgoing request arguments, and gates, tracks and cleans up app
 * installs and purchase errors. CheckAndLoadStoreCommon reads CurrentShopID from the response, and
 * SetShopInfo later copies it onto requests. The install check reports each failure through the
 * download manager's error text and a popup. Install items live in _installList and are removed by
 * reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Timers;

using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.ViewModels;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Controllers.Commons;

namespace Kies.Plugin.AStore.Controllers
{
	using static Kies.Plugin.AStore.Models.CommonResource;
	public abstract partial class AStoreCore
	{
        /// <summary>
        /// Only resultCode "0" initializes the store. Any other code, and any exception while
        /// reading the response or during initialization, opens the error frame with a StoreInit
        /// rollback and leaves _currentStoreState unchanged.
        /// </summary>
        private void CheckAndLoadStoreCommon(int requestID, System.Xml.Linq.XDocument xDoc)
        {
            bool bInializeStore = false;

            string resultCode = string.Empty;

            try
            {
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
                switch (resultCode)
                {
                    case "0":
                        // The do/while(false) runs its body exactly once.
                        do
                        {
                            // Without a dataResource element, CurrentShopID keeps its previous
                            // value. If deviceGroupList is missing, Element returns null and
                            // reading its Document a few lines below throws, and the catch then
                            // opens the error frame. When it is present, the whole response
                            // document is saved, not only that element.
                            System.Xml.Linq.XElement dataResEle = xDoc.Root.Element("dataResource");
                            if (dataResEle != null)
                            {
                                CurrentShopID = AStoreXmlUtil.GetElementValue(dataResEle, "shopId");
                            }

                            // save the server-provided supported device group xml value, :  used when clicked request with product list only deviceid (i.e. new arrival)
                            _supportedDeviceGroupListXML = xDoc.Root.Element("deviceGroupList").Document;

                            // With no model factory nothing fails, but bInializeStore stays false,
                            // so the store is not initialized and no error frame opens either.
                            if (_modelFactory != null)
                            {
                                _modelFactory.GetStoreCommonModel(requestID, xDoc);
                                bInializeStore = true;
                            }

                        } while (false);
                        break;

                    default:
                        AStoreLogger.Error("[AStoreCore] An unhandled resultCode for storeCommonEx2.as - resultCode : " + resultCode);
                        OpenFlashFrame(FlashFrameName.ErrorCase, new AStoreRollbackArgs(StringResource.AQuavilorApps298, AStoreRollbackType.StoreInit));
                        break;
                }

                if (bInializeStore == true)
                {
                    // A pending marketing argument sends the first initialization to that
                    // product's detail. It is then cleared, so later loads take the normal path.
                    if (this.MarketingWebArg != null)
                    {
                        InitializeStoreForMarketingDetail(this.MarketingWebArg.ProductID);
                        this.MarketingWebArg = null;
                    }
                    else
                    {
                        InitializeStore();
                    }
                    _currentStoreState = StoreState.StoreInitialized;
                }
            }

            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreCore] An exception has occurred while parse response of storeCommonEx2.as!", ex);
                OpenFlashFrame(FlashFrameName.ErrorCase, new AStoreRollbackArgs(StringResource.AQuavilorApps298, AStoreRollbackType.StoreInit));
            }
        }

        /// <summary>
        /// Only device-info request arguments are changed. A banner product list opened from a
        /// promotion gets an empty DeviceId, and every other one gets CurrentSelectedDeviceID,
        /// overwriting any value the caller set.
        /// </summary>
        private void SetSelectedDeviceInfo(AStoreRequestArgs args)
        {
            AStoreDeviceInfoRequstArgs deviceArgs = args as AStoreDeviceInfoRequstArgs;
            if (deviceArgs != null)
            {
                if (deviceArgs is AStoreBannerProductListRequestArgs &&
                    ((AStoreBannerProductListRequestArgs)deviceArgs).FromPromotion == true)
                {
                    deviceArgs.DeviceId = string.Empty;
                    return;
                }

                deviceArgs.DeviceId = CurrentSelectedDeviceID;
            }
        }

        private void SetShopInfo(AStoreRequestArgs args)
        {
            AStoreShopInfoRequestArgs shopInfoArgs = args as AStoreShopInfoRequestArgs;
            if (shopInfoArgs != null)
            {
                // For all other shop-info arguments the ShopId is overwritten unconditionally;
                // only these two types keep a non-empty value they already carry.
                if (args is AStoreReceiptRequestArgs || args is AStorePurchaseDetailRequestArgs)
                {
                    // Receipt request and purchase detail request have ShopId value itself 
                    // So, this have to be only assigned when this value's null or empty.
                    if (!string.IsNullOrEmpty(shopInfoArgs.ShopId))
                    {
                        return;
                    }
                }

                shopInfoArgs.ShopId = CurrentShopID;
            }
        }

        /// <summary>
        /// Runs the install checks in order. An empty Key fails with no message; then device
        /// connection, device group compatibility, IMEI binding and platform version each fail with
        /// an error text on the download item and a popup.
        /// </summary>
        private bool CheckInstallPossibility(DownloadStatusItem item)
        {
            bool result = true;
            string connIMEI;
            string deviceGrpID = AStoreDeviceEngineUtil.GetConnectedDeviceGrpID();
            string itemIMEI;

            if (item != null)
            {
                // key becomes emtpy when StartInstall was invoked from web download event.
                if (string.IsNullOrEmpty(item.Key))
                {
                    result = false;
                }

                // The result == true guards stop the connection, group and IMEI checks at the
                // first failure, so only one of their popups is shown.
                if (result == true && !AStoreDeviceEngineUtil.IsDeviceConnected())
                {
                    AStoreLogger.Error("[AStoreCore] Failed to install " + item.ProductName + " because device is not connected!");

                    DownloadManager.UpdateErrorMessage(item.Key, StringResource.CConnectPhoneToInstall);
                    OpenMessageLayerPopup(AStoreMessageBoxNormal.DeviceNotConnected, null);
                    result = false;
                }
                // Got connected device group Id then compare
                else if (result == true && !item.AvailableDevice.Contains(deviceGrpID))
                {
                    AStoreLogger.Error("[AStoreCore] Failed to install " + item.ProductName + " because appl is not compatible with connected device : " + deviceGrpID + "!");

                    DownloadManager.UpdateErrorMessage(item.Key, StringResource.InCompatibleMsg);
                    OpenMessageLayerPopup(AStoreMessageBoxNormal.IncompatibleApp, null);
                    result = false;
                }

                // Both IMEIs are read even after an earlier failure. The comparison below is
                // skipped when the item's IMEI is empty or fifteen zeros, so such items pass this
                // check on any device.
                connIMEI = AStoreDeviceEngineUtil.GetConnectedDeviceIMEI(true);
                itemIMEI = AStoreDeviceEngineUtil.GetClippedIMEI(item.Imei);

                // got IMEI info from App Detail info
                if (result == true && !string.IsNullOrEmpty(itemIMEI) && !itemIMEI.Equals("000000000000000") && !connIMEI.Equals(itemIMEI))
                {
                    AStoreLogger.Error("[AStoreCore] Failed to install " + item.ProductName + " because IMEI bound with appl does not match with connected device's IMEI!");

                    DownloadManager.UpdateErrorMessage(item.Key, StringResource.CNotSupportConnDevice);
                    OpenMessageLayerPopup(AStoreMessageBoxNormal.NotSupportedApp, null);
                    result = false;
                }

                // compare platform version requirement with device
                string devicePlatformVer = AStoreDeviceEngineUtil.GetConnectedPlatformVersion();

                // To serve the windows platform version, compare only Android device ver
                // For AAS devices only
                if (AStoreDeviceEngineUtil.IsWindowsMobileDevice() == false)
                {
                    // Going by the log text, a comparison result whose int value is 0 means the
                    // app needs a newer platform than the device reports. This check runs only for
                    // devices that are not Windows Mobile.
                    if ((int)AStoreDeviceEngineUtil.ComparePlatfromVersion(item.PlatformVer, devicePlatformVer) == 0)
                    {
                        AStoreLogger.Error("[AStoreCore] Failed to install " + item.ProductName + " because appl's platfrom version " + item.PlatformVer + " is higher than device's platform version " + devicePlatformVer);

                        DownloadManager.UpdateErrorMessage(item.Key, string.Format(StringResource.AQuavilorApps257, item.PlatformVer));
                        OpenMessageLayerPopup(AStoreMessageBoxNormal.ErrorMessage, new AStoreSimpleArgs(string.Format(StringResource.AQuavilorApps257, item.PlatformVer)), null);
                        result = false;
                    }
                }

                // After a failed check, only Windows Mobile devices get a My Downloads refresh.
                if (result == false)
                {
                    if (AStoreDeviceEngineUtil.IsWindowsMobileDevice())
                    {
                        RefreshMyDownloads();
                    }
                }
                else
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Treats the first entry of _installList as the current install; an empty list is a no-op.
        /// </summary>
        private void RemoveCurrentInstallItem()
        {
            if (_installList.Count > 0)
            {
                RemoveInstallItem(_installList[0]);
            }
        }

        /// <summary>
        /// Removal uses Contains and Remove, so only the first matching entry goes, and an item
        /// that is not in the list is ignored without logging.
        /// </summary>
        protected void RemoveInstallItem(DownloadStatusItem item)
        {
            if (_installList.Contains(item))
            {
                _installList.Remove(item);
                AStoreLogger.Information("[AStoreCore] " + item.ProductName + " is removed from _installList!");
            }
        }

        #region AStoreCore: Private Methods: Download & Install

        /// <summary>
        /// Cleans up a failed purchase: the item leaves the download list and the My Downloads
        /// manager, gets the error text, the pending purchase job is dropped and a popup shows the
        /// message. A null item still clears the pending job and shows the popup.
        /// </summary>
        private void ProcessPurchaseCompleteCallbackError(DownloadStatusItem item, string errorMsg)
        {
            if (item != null)
            {
                RemoveDownloadListItem(item);
                DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.MyDownloads, true);
                DownloadManager.UpdateErrorMessage(item.Key, errorMsg);
            }

            __pendingPurchaseJobArg = null;
            OpenMessageLayerPopup(AStoreMessageBoxNormal.ErrorMessage, new AStoreSimpleArgs(errorMsg), null);
        }

        #endregion 

        private void ShootModelLoaded<TModel>(ModelLoadedEventArgs e)
        {
            // Copying the event to a local before the null check means that a handler removed
            // between the check and the call cannot cause a null invocation.
            EventHandler<ModelLoadedEventArgs> handler = ModelLoaded;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #region AStoreCore: Internal Class
        public delegate void AStoreWebDownloadEventHandler(object sender, AStoreWebDownloadEventArgs args);
        #endregion
	}
}
