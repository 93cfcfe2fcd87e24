/*
 * Handles the store server's reply to a download request, gets each product's package, tracks its
 * progress, records the result in local data and, when a device is connected, queues it for
 * install. CallbackDownLoad sends each product to AddDownloadItem. AddDownloadItem either starts a
 * web download or reuses an existing local package of the same version. It registers the item in
 * _downloadTable under a request key, which lets CallbackDownloadPackage or CallbackInstallPackage
 * find the item again. Those callbacks pass finished items to InsertAppForDownload or
 * InsertAppForInstall, whose local-data callbacks update My Downloads, _downloadList and
 * _installList. Most end points call ShootWaitingItem to start the next queued item.
 * CallbackDeleteWishItem separately handles a wish-item deletion reply.
 */
using Kies.Plugin.AStore.ViewModels;
using Kies.Plugin.AStore.Controllers.Utils;

#region System Default NameSpace
using System;
using System.Xml.Linq;
using System.Linq;
using System.Windows;
using System.Timers;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Engines;
using Kies.Plugin.AStore.Controllers.Engines.LocalDataEngine;
#endregion

namespace Kies.Plugin.AStore.Controllers
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public abstract partial class AStoreCore
    {
        #region CallBack Methods

        /// <summary>
        /// Handles the server reply to a download request, with requestID matched to a pending
        /// DownloadStatus entry. On resultCode "0", each downInfo element is processed in order.
        /// The first element describes the requested product and updates its existing entry. Each
        /// later element is a bundled product and becomes a new entry. Every entry is then sent to
        /// download-only or install mode. ShootWaitingItem runs at the end, except when the first
        /// element fails the storage check, which returns early.
        /// </summary>
        private void CallbackDownLoad(int requestID, XDocument xDoc, object obj)
        {
            string resultCode = string.Empty;
            DownloadStatusItem item = null;
            // This lookup happens before the try, so the default branch and the catch block can
            // still clean up this entry. Both check it for null first.
            DownloadStatusItem itemFromHashCode = DownloadManager.GetItemFromHashCode(requestID, DownloadManagerType.DownloadStatus);
            
            try
            {
                resultCode = Utils.AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
                switch (resultCode)
                {
                    case "0":
                        // This value comes from the first downInfo, but the loop reassigns it for
                        // each element, so each AddDownloadItem call gets its own element's URI.
                        string downUri = Utils.AStoreXmlUtil.GetFirstElementValue(xDoc.Descendants("downInfo"), "downUri");
                        // counter is the 1-based position of the current downInfo element.
                        // Position 1 takes the requested-product path and positions 2 and up take
                        // the bundled path.
                        int counter = 0;
                        // This is filled only while counter is 1 and then reused, so every bundled
                        // entry gets the first element's device list.
                        string availableDeviceList = string.Empty;

                        if (xDoc.Root != null)
                            foreach (XElement xElem in xDoc.Root.Descendants("downInfo"))
                            {
                                counter++;

                                downUri = Utils.AStoreXmlUtil.GetElementValue(xElem, "downUri");

                                string downloadDate = string.Empty;
                                string productId = Utils.AStoreXmlUtil.GetElementValue(xElem, "productId");
                                string appId = Utils.AStoreXmlUtil.GetElementValue(xElem, "appId");
                                string version = Utils.AStoreXmlUtil.GetElementValue(xElem, "version");
                                string productName = Utils.AStoreXmlUtil.GetElementValue(xElem, "productName");
                                string categoryName = Utils.AStoreXmlUtil.GetElementValue(xElem, "categoryName");
                                string sellerName = Utils.AStoreXmlUtil.GetElementValue(xElem, "sellerName");
                                string price = Utils.AStoreXmlUtil.GetElementValue(xElem, "sellingPrice");
                                string prodVer = Utils.AStoreXmlUtil.GetElementValue(xElem, "productVersion");
                                string contentImgSmall = Utils.AStoreXmlUtil.GetValidUrl(xElem, "contentImgSmall");
                                string fileSize = Utils.AStoreXmlUtil.GetElementValue(xElem, "fileSize");
                                string installSize = Utils.AStoreXmlUtil.GetElementValue(xElem, "installSize");
                                string isTheme = Utils.AStoreXmlUtil.GetElementValue(xElem, "isTheme");
                                string apiVer = Utils.AStoreXmlUtil.GetElementValue(xElem, "apiVer");
                                // orderId is read from the document root, not from the element, so
                                // all entries built from one reply share one order ID.
                                string orderID = Utils.AStoreXmlUtil.GetElementValue(xDoc.Root, "orderId");
                                string fileSize2 = Utils.AStoreXmlUtil.GetElementValue(xElem, "fileSize2");
                                // The size is recorded for every element, including bundled ones,
                                // and for the first element this happens before the storage check.
                                DownloadManager.InsertFileDownloadSize(fileSize2);

                                if (counter == 1)
                                {
                                    // When availableDeviceGroup is present, it overrides
                                    // availableDevice.
                                    availableDeviceList = Utils.AStoreXmlUtil.GetElementValue(xElem, "availableDevice");
                                    if(xElem.Element("availableDeviceGroup") != null)
                                    {
                                        availableDeviceList = Utils.AStoreXmlUtil.GetElementValue(xElem, "availableDeviceGroup");
                                    }
                                }
                                if (counter > 1)
                                {
                                    // Only bundled items get a yyyyMMddHHmmss timestamp; the first
                                    // element keeps an empty downloadDate. AddDownloadItem later
                                    // reads characters from index 8 of this value as a request
                                    // key.
                                    downloadDate = DateTime.Now.ToString("yyyyMMddHHmmss");
                                }

                                if (counter == 1)
                                {
                                    /* 2.2 FR BTS ID : 48685 Begin */
                                    if (!CheckRepositoryCapacity(fileSize))
                                    {
                                        // The storage check failed for the requested product. Its
                                        // entry is removed from the download list and My Downloads
                                        // and tagged with an error. All ready items and the
                                        // waiting list are then cleared and a popup is shown. The
                                        // return skips any bundled elements and the final
                                        // ShootWaitingItem.
                                        RemoveDownloadListItem(itemFromHashCode);
                                        DownloadManager.RemoveDownloadItem(itemFromHashCode.Key, DownloadManagerType.MyDownloads, true);
                                        DownloadManager.UpdateErrorMessage(itemFromHashCode.Key, StringResource.AQuavilorApps616);
                                        /* Background no space error : Remove all waiting items in waiting list and ready items in download item list */
                                        RemoveAllReadyDownloadItems();
                                        _downWaitingList2.Clear();
                                        OpenMessageLayerPopup(AStoreMessageBoxNormal.ErrorMessage, new AStoreSimpleArgs(StringResource.AQuavilorApps164), null);
                                        return;
                                    }
                                    /* 2.2 FR BTS ID : 48685 End */

                                    item = itemFromHashCode;
                                    // For an update item with a signed-in user, the purchase
                                    // history is requested again. That request has its own
                                    // callback and does not hold up the download started below.
                                    if (item.UpdateYn)
                                    {
                                        AStoreLogger.Information(string.Format("[AStoreCore] {0}({1}/{2}) is update item.", productName, productId, orderID));
                                        if (CurrentUserLoginState == AStoreUserLoginState.SignedIn)
                                        {
                                            RequestService(AStoreServiceRequest.purchaseHistoryList, new Action<int, XDocument, object>(CallbackPurchaseHistoryList), new AStorePurchaseHistoryListRequestArgs("150", "1", "04", "09"));
                                        }
                                    }
                                    item.OrderID = orderID;
                                    item.Version = prodVer;

                                    // A thumbnail that already ends in ".png" is kept; otherwise
                                    // the URL from the reply replaces it.
                                    if (!item.ContentImgSmall.EndsWith(".png"))
                                        item.ContentImgSmall = contentImgSmall;

                                    item.FileSize = fileSize;
                                    item.AvailableDevice = availableDeviceList;
                                    item.AppId = appId;
                                    item.AppVersion = version;

                                    // The platform name is compared case-insensitively, so
                                    // "ANDROID" maps to Android. Any name that matches none of the
                                    // three gives Unknown.
                                    string platformVersion = AStoreUtil.GetDevicePlatformFromDeviceGroupIdList(item.AvailableDevice);

                                    if (platformVersion.ToLowerInvariant() == "Windows Mobile".ToLowerInvariant())
                                        item.Platform = AStorePlatformType.Windows_Mobile;
                                    else if (platformVersion.ToLowerInvariant() == "Android".ToLowerInvariant())
                                        item.Platform = AStorePlatformType.Android;
                                    else if (platformVersion.ToLowerInvariant() == "BADA".ToLowerInvariant())
                                        item.Platform = AStorePlatformType.Bada;
                                    else
                                        item.Platform = AStorePlatformType.Unknown;

                                    /* Add app version validation for current device */
                                    if (!string.IsNullOrEmpty(apiVer))
                                    {
                                        // An empty apiVer leaves the entry's existing PlatformVer
                                        // unchanged. Bundled items below assign apiVer without
                                        // this check.
                                        item.PlatformVer = apiVer;
                                    }
                                    item.RealAppSize = installSize;

                                    // Only the exact lowercase string "true" marks a theme. Any
                                    // other value leaves ApplType as it was.
                                    if (isTheme == "true")
                                        item.ApplType = AStoreApplType.Theme_App;

                                    // The first time an item passes here it is flagged as hashed,
                                    // and its thumbnail is overwritten with the reply URL even if
                                    // the ".png" check above kept the old one.
                                    if (!item.IsHashed)
                                    {
                                        item.IsHashed = true;
                                        item.ContentImgSmall = contentImgSmall;
                                    }

                                    // This linear scan over the DownloadStatus list writes the
                                    // updated item back into every slot whose key matches.
                                    for (int i = 0; i < DownloadManager.GetAllItemListCount(DownloadManagerType.DownloadStatus); i++)
                                    {
                                        if (DownloadManager.GetSingleItem(i, DownloadManagerType.DownloadStatus).Key.Equals(item.Key))
                                        {
                                            DownloadManager.SetSingleItem(i, item, DownloadManagerType.DownloadStatus);
                                        }
                                    }
                                }
                                else
                                {
                                    // A bundled product is built from scratch from the element's
                                    // fields and gets its own key from SetUniqueKey. It is marked
                                    // Ready and added to both manager lists.
                                    item = new DownloadStatusItem();
                                    item.ProductId = productId;
                                    item.AppId = appId;
                                    item.AppVersion = version;
                                    item.ProductName = productName;
                                    item.CategoryName = categoryName;
                                    item.ContentImgSmall = contentImgSmall;
                                    item.SellerName = sellerName;
                                    item.Version = prodVer;
                                    item.DownloadDate = downloadDate;
                                    item.SellingPrice = price;
                                    item.FileSize = fileSize;
                                    item.AvailableDevice = availableDeviceList;
                                    item.OrderID = orderID;
                                    item.RealAppSize = installSize;

                                    string t = AStoreUtil.GetDevicePlatformFromDeviceGroupIdList(item.AvailableDevice);
                                    if (t.ToLowerInvariant() == "Windows Mobile".ToLowerInvariant())
                                        item.Platform = AStorePlatformType.Windows_Mobile;
                                    else if (t.ToLowerInvariant() == "Android".ToLowerInvariant())
                                        item.Platform = AStorePlatformType.Android;
                                    else if (t.ToLowerInvariant() == "BADA".ToLowerInvariant())
                                        item.Platform = AStorePlatformType.Bada;
                                    else
                                        item.Platform = AStorePlatformType.Unknown;

                                    item.PlatformVer = apiVer;
                                    // Bundled items are always Native_App; isTheme is not
                                    // consulted here.
                                    item.ApplType = AStoreApplType.Native_App;

                                    item.SetUniqueKey();
                                    item.Status = SideLoadingStatus.Ready;

                                    DownloadManager.Add(item, DownloadManagerType.Both);
                                    AStoreLogger.Information(string.Format("[AStoreCore] {0}({1}/{2}) is bundled product.", productName, productId, orderID));
                                }

                                // With a device connected, a bundled item is only downloaded. The
                                // requested product goes to install mode if
                                // CheckInstallPossibility passes, and on Windows Mobile devices
                                // that means the WebDownloadWM manager job instead of
                                // AddDownloadItem. If the check fails, the product is dropped from
                                // the download list and its My Downloads entry is refreshed.
                                // Without a connected device, every element is only downloaded.
                                if (CurrentSelectPhoneStatus == SelectedPhoneStatus.DeviceConnected)
                                {
                                    if (counter > 1)
                                    {
                                        AStoreLogger.Information(string.Format("[AStoreCore] {0}({1}/{2}) added to SideLoading Engine as download mode.", productName, productId, orderID));
                                        AddDownloadItem(item, downUri, true);
                                    }
                                    else if (CheckInstallPossibility(item))
                                    {
                                        AStoreLogger.Information(string.Format("[AStoreCore] {0}({1}/{2}) added to SideLoading Engine as install mode.", productName, productId, orderID));

                                        if (AStoreDeviceEngineUtil.IsWindowsMobileDevice())
                                        {
                                            DoManagerJob(AStoreManagerJob.WebDownloadWM, null, new AStoreWebDownloadProgressPopupArgs(item, downUri));
                                        }
                                        else
                                        {
                                            AddDownloadItem(item, downUri, false);
                                        }
                                    }
                                    else
                                    {
                                        RemoveDownloadListItem(itemFromHashCode);
                                        DownloadManager.RefreshMyDownloadsItem(itemFromHashCode, DownloadManagerType.MyDownloads);
                                    }
                                }
                                else
                                {
                                    AStoreLogger.Information(string.Format("[AStoreCore] {0}({1}/{2}) added to SideLoading Engine as download mode.", productName, productId, orderID));
                                    AddDownloadItem(item, downUri, true);
                                }


                                // If the current item is a re-download, the loop stops after it.
                                // When the requested product is a re-download, no bundled element
                                // is processed.
                                if (item.IsReDownload)
                                    break;
                            }
                        break;
                    // For any other resultCode, the entry is removed and its error text ends with
                    // the code in brackets, e.g. resultCode "3" appends " [3]". The My Downloads
                    // removal here passes false, while the storage-failure path passes true.
                    default:
                        AStoreLogger.Error(string.Format("[AStoreCore] An unhandled resultCode for downLoad.as - resultCode : {0}", resultCode));
                        if (itemFromHashCode != null)
                        {
                            RemoveDownloadListItem(itemFromHashCode);
                            DownloadManager.RemoveDownloadItem(itemFromHashCode.Key, DownloadManagerType.MyDownloads, false);
                            DownloadManager.UpdateErrorMessage(itemFromHashCode.Key, string.Format(StringResource.CNetworkErrorDesc + " [{0}]", resultCode));
                        }
                        break;
                }

            } catch(Exception ex)
            {
                // A parse or processing exception gets the same cleanup as an unhandled code but
                // without the code suffix. ShootWaitingItem still runs afterwards because it sits
                // outside the try.
                AStoreLogger.Error("[AStoreCore] An exception has occurred while process response of downLoad.as!", ex);
                if (itemFromHashCode != null)
                {
                    RemoveDownloadListItem(itemFromHashCode);
                    DownloadManager.RemoveDownloadItem(itemFromHashCode.Key, DownloadManagerType.MyDownloads, false);
                    DownloadManager.UpdateErrorMessage(itemFromHashCode.Key, StringResource.CNetworkErrorDesc);
                }
            }

            // This starts the next queued item after success, an unhandled code or an exception.
            ShootWaitingItem();
        }
        /// <summary>
        /// Handles the reply to a wish-item deletion. Code "0" refreshes the current page, but only
        /// when that page is the wish list view. Code "1" does nothing. Any other code shows a
        /// network-error popup that includes the code, and an exception shows the plain
        /// network-error popup.
        /// </summary>
        private void CallbackDeleteWishItem(int requestID, XDocument xDoc, object obj)
        {
            string resultCode = string.Empty;

            try
            {
                resultCode = Utils.AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");

                switch (resultCode)
                {
                    case "0":
                        if (GetCurrentPageVM() is WishListViewModel)
                        {
                            RefreshCurrentPage();
                        }
                        break;
                    case "1":
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[WishListViewModel] An unhandled resultCode for deleteWishItem.as - resultCode : {0}", resultCode));
                        OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(resultCode), null);
                        break;
                }


            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[WishListViewModel] An exception has occurred while parse response of deleteWishItem.as!", ex);
                OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
            }
        }
        #endregion

        #region Download Methods

        /// <summary>
        /// Cancels the in-flight download whose item has the given key. The scan of _downloadTable
        /// finds the web request key of the first matching item. If no item matches, the -1
        /// sentinel is left, so nothing is removed or cancelled. ShootWaitingItem runs in every
        /// case, including after a caught exception.
        /// </summary>
        protected void CancelDownloadPackage(string key)
        {
            int requestKeyInWebDataEngine = -1;

            try
            {
                for (int i = 0; i < _downloadTable.Count; i++)
                {
                    DownloadStatusItem dItem = _downloadTable.Values.ElementAt(i);

                    if (dItem != null)
                    {
                        if (dItem.Key == key)
                        {
                            requestKeyInWebDataEngine = _downloadTable.Keys.ElementAt(i);
                            break;
                        }
                    }
                }

                if (requestKeyInWebDataEngine != -1)
                {
                    // The entry leaves My Downloads before the web request is cancelled.
                    DownloadManager.RemoveDownloadItem(key, DownloadManagerType.MyDownloads, true);
                    _webDataEngine.CancelRequest(requestKeyInWebDataEngine);
                }
            }
            catch
            {
                // The catch block takes every exception and only logs it, so the caller never sees
                // a cancel failure.
                AStoreLogger.CriticalError("[AStoreCore] An error occurred while cancel download package from downUri.");
            }

            /* Background no space error : Check waiting item list */
            ShootWaitingItem();
        }
        /// <summary>
        /// Starts getting the package for item: it marks the item as Download in both lists and
        /// picks a target path. If My Downloads already holds the same product at the same version,
        /// that package is extracted locally. Otherwise a web download is started. isOnlyDownload
        /// picks the completion handler: true uses CallbackDownloadPackage and false uses
        /// CallbackInstallPackage. The request key stored in _downloadTable links later callbacks
        /// back to this item.
        /// </summary>
        protected void AddDownloadItem(DownloadStatusItem item, string downUri, bool isOnlyDownload)
        {
            string path = string.Empty;
            // The settings folder gets a trailing backslash so the file name can be appended
            // directly.
            string tempPath = string.Format(@"{0}\", Properties.Settings.Default.DefaultAppDownloadFolder);
            // requestKey starts at 0, so if an exception occurs before a key is assigned, the
            // catch block checks _downloadTable for key 0.
            int requestKey = 0;

            try
            {
                DownloadManager.UpdateDownloadStatus(item.Key, SideLoadingStatus.Download, DownloadManagerType.Both);

                /* 2.2 FR - BTS ID : 55681 Update case in anonymous */
                if (!string.IsNullOrEmpty(item.AppPath) && item.UpdateYn)
                {
                    // For an update with a known AppPath, the existing path is reused minus its
                    // last four characters, e.g. a 20-character path keeps its first 16. Otherwise
                    // a new path is built from the folder, a fixed marker, the version and the
                    // product ID, and stored on the item.
                    path = item.AppPath.Remove(item.AppPath.Length - 4);
                }
                else
                {
                    // BTS ID : 60745
                    path = string.Format("{0}{1}_{2}_{3}", tempPath, "_@_!_+_", item.Version, item.ProductId);
                    item.AppPath = path;
                }

                // BTS ID : 63312 : Download already exist package before check device is connected.
                DownloadStatusItem existLocalItem = DownloadManager.GetItemFromProductId(item.ProductId, DownloadManagerType.MyDownloads);

                // A web download happens when My Downloads has no entry for the product or its
                // entry has a different version. An equal version reuses the local package
                // instead.
                if (existLocalItem == null || (existLocalItem != null && item.Version != existLocalItem.Version))
                {
                    if (isOnlyDownload)
                    {
                        requestKey = _webDataEngine.DownloadPackage(downUri, path, CallbackDownloadPackage);
                    }
                    else
                    {
                        requestKey = _webDataEngine.DownloadPackage(downUri, path, CallbackInstallPackage);
                    }

                    // The key returned by the web engine is what the progress and completion
                    // callbacks later look up.
                    _downloadTable.Add(requestKey, item);
                }
                else
                {
                    bool isSuccessToExtract = _localDataEngine.ExtractPackageLocal(existLocalItem, path);
                    if (isSuccessToExtract)
                    {
                        DownArgs args = new DownArgs(100, DownStatus.success);
                        // For the local path, a request key is made from DownloadDate from index 8
                        // on. For a yyyyMMddHHmmss value that is HHmmss, so a time of 12:30:45
                        // gives key 123045. If parsing fails, TryParse leaves the key at 0. A
                        // DownloadDate shorter than 8 characters makes Substring throw, which
                        // sends control to the catch block.
                        int.TryParse(item.DownloadDate.Substring(8), out requestKey);
                        _downloadTable.Add(requestKey, item);
                        if (isOnlyDownload)
                            CallbackDownloadPackage(args, requestKey);
                        else
                            CallbackInstallPackage(args, requestKey);
                    }
                    else
                    {
                        // A failed extraction is turned into an exception so the catch block's
                        // cleanup and popup apply.
                        throw new Exception("Cannot extract exist local package!");
                    } 
                }
            }
            catch(Exception ex)
            {
                AStoreLogger.Error(string.Format("[AStoreCore] An exception has occurred while start downloading package file!"), ex);

                // The entry registered under requestKey is dropped, so any later callback for that
                // key is ignored by the ContainsKey guards.
                if (_downloadTable.ContainsKey(requestKey))
                    _downloadTable.Remove(requestKey);

                if (item != null)
                {
                    RemoveDownloadListItem(item);
                    DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.MyDownloads, true);
                    DownloadManager.UpdateErrorMessage(item.Key, StringResource.CNetworkErrorDesc);
                }
                
                OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
            }
        }
        /// <summary>
        /// Handles progress and completion in download-only mode. Keys not in _downloadTable are
        /// ignored. A holding status only reports progress, and the entry stays in the table. Any
        /// other status removes the entry. Success marks the download complete and moves on to
        /// InsertAppForDownload. Any other result drops the item from the download list and marks
        /// it Error. Only DownStatus.error also removes it from My Downloads, sets the message and
        /// shows a popup.
        /// </summary>
        private void CallbackDownloadPackage(DownArgs args, int requestKey)
        {
            if (!_downloadTable.ContainsKey(requestKey))
                return;

            if (args.status == DownStatus.holding)
            {
                DownloadManager.UpdateDownloadValue(_downloadTable[requestKey].Key, args.progress);
                return;
            }
            else
            {
                DownloadStatusItem item = _downloadTable[requestKey];
                _downloadTable.Remove(requestKey);
                // Every finished download-only item is dimmed as DeviceNotConnected, whether it
                // succeeded or not.
                item.DimmedStatus = AStoreItemDimmedStatus.DeviceNotConnected;

                if (args.status == DownStatus.success)
                {
                    DownloadManager.DownloadComplete(item.Key);
                    InsertAppForDownload(item);
                }
                else
                {
                    RemoveDownloadListItem(item);

                    string errMessage = string.Empty;
                    if (args.status == DownStatus.error)
                    {
                        // Invoke runs the removal on the application's UI dispatcher thread and
                        // waits until it finishes before the error message is set.
                        Application.Current.Dispatcher.Invoke(delegate
                        {
                            DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.MyDownloads, true);
                        });
                        errMessage = StringResource.CNetworkErrorDesc;
                        DownloadManager.UpdateErrorMessage(item.Key, errMessage);
                        OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
                    }

                    // A status other than holding, success or error reaches only the list removal
                    // and this line, with no popup.
                    item.Status = SideLoadingStatus.Error;
                }
            }
            /* Background no space error */
            ShootWaitingItem();
        }
        /// <summary>
        /// Install-mode counterpart of CallbackDownloadPackage, where the download fills the first
        /// half of the progress bar. Holding progress is halved with integer division, e.g. 75
        /// becomes 37, and success fixes it at 50 before InsertAppForInstall runs. If
        /// _webDownloadHandler is set, it receives the same values with the status Downloading,
        /// DownloadSuccess or DownloadFail.
        /// </summary>
        private void CallbackInstallPackage(DownArgs args, int requestKey)
        {
            if (!_downloadTable.ContainsKey(requestKey))
                return;

            if (args.status == DownStatus.holding)
            {
                if (_webDownloadHandler != null)
                {
                    _webDownloadHandler(this, new AStoreWebDownloadEventArgs(args.progress / 2, AStoreWebDownloadStatus.Downloading));
                }
                DownloadManager.UpdateDownloadValue(_downloadTable[requestKey].Key, args.progress / 2);
                return;
            }
            else
            {
                DownloadStatusItem item = _downloadTable[requestKey];
                _downloadTable.Remove(requestKey);

                if (args.status == DownStatus.success)
                {
                    DownloadManager.UpdateDownloadValue(item.Key, 50);

                    if (_webDownloadHandler != null)
                    {
                        _webDownloadHandler(this, new AStoreWebDownloadEventArgs(50, AStoreWebDownloadStatus.DownloadSuccess));
                    }
                    // The item has already left _downloadTable, so any further callbacks for this
                    // request key are ignored.
                    InsertAppForInstall(item);
                }
                else
                {
                    RemoveDownloadListItem(item);

                    string errMessage = string.Empty;
                    if (args.status == DownStatus.error)
                    {
                        Application.Current.Dispatcher.Invoke(delegate
                        {
                            DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.MyDownloads, true);
                        });
                        errMessage = StringResource.CNetworkErrorDesc;
                        DownloadManager.UpdateErrorMessage(item.Key, errMessage);
                        OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
                    }

                    item.Status = SideLoadingStatus.Error;
                    if (_webDownloadHandler != null)
                    {
                        // On failure, the handler receives the last reported progress halved, as
                        // with the holding updates.
                        _webDownloadHandler(this, new AStoreWebDownloadEventArgs(args.progress / 2, AStoreWebDownloadStatus.DownloadFail));
                    }
                }
            }

            /* Background no space error */
            ShootWaitingItem();
        }
        #endregion

        #region Local DB Insert Methods

        /// <summary>
        /// Records a finished download-only item in local data. A null item, an Error status and a
        /// Cancel status each end early with cleanup and a popup. For an update,
        /// UpdateAppToLocalData returns the previous local entry. If there is none, the item is
        /// inserted with CallbackInsertToLocalDBFromDownload as its completion handler. If there is
        /// one, the purchase history is requested for a signed-in user and the callback is invoked
        /// directly.
        /// </summary>
        private void InsertAppForDownload(DownloadStatusItem item)
        {
            if (item == null)
            {
                AStoreLogger.Error("[AStoreCore] Received SideLoadingJob is null!");
                OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
                return;
            }

            if (item.Status == SideLoadingStatus.Error)
            {
                DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.MyDownloads, true);
                RemoveDownloadListItem(item);
                AStoreLogger.Error(string.Format("[AStoreCore] {0} is terminated by network error.", item.ProductName));
                OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
                /* Background no space error */
                ShootWaitingItem();
                return;
            }

            if (item.Status == SideLoadingStatus.Cancel)
            {
                DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.MyDownloads, true);
                RemoveDownloadListItem(item);

                // A cancelled item is marked Error after it has been removed from both lists.
                item.Status = SideLoadingStatus.Error;
                AStoreLogger.Information(string.Format("[AStoreCore] {0} is canceled by user.", item.ProductName));
                OpenMessageLayerPopup(AStoreMessageBoxNormal.UserCancelError, null);
                /* Background no space error */
                ShootWaitingItem();
                return;
            }

            if (item.UpdateYn)
            {
                DownloadStatusItem oldLocalItem = _localDataEngine.UpdateAppToLocalData(item);
                if (oldLocalItem != null)
                {
                    // UpdateYn is cleared on the returned entry before that entry is passed to the
                    // callback as a successful result.
                    oldLocalItem.UpdateYn = false;
                }

                if (oldLocalItem == null)
                {
                    _localDataEngine.InsertAppToLocalData(item, CurrentEMailID, item.AppPath, CallbackInsertToLocalDBFromDownload);
                    return;
                }
                else
                {
                    if (CurrentUserLoginState == AStoreUserLoginState.SignedIn)
                    {
                        RequestService(AStoreServiceRequest.purchaseHistoryList, new Action<int, XDocument, object>(CallbackPurchaseHistoryList), new AStorePurchaseHistoryListRequestArgs("150", "1", "04", "09"));
                    }
                }

                // The old local entry is passed instead of item, so the list lookup and the My
                // Downloads refresh in the callback use that entry.
                CallbackInsertToLocalDBFromDownload(oldLocalItem, true);
            }
            else
            {
                _localDataEngine.InsertAppToLocalData(item, CurrentEMailID, item.AppPath, CallbackInsertToLocalDBFromDownload);
            }
        }

        /// <summary>
        /// Completion handler for the local-data insert in download mode. It finds the first
        /// _downloadList entry with the same key, reads that entry's TnbYn and RentalYn flags, and
        /// removes it. Both flags stay false if no entry matches. On success, the item's My
        /// Downloads entry is refreshed, and RefreshMyDownloadsForLimited also runs when either
        /// flag is set. On failure, the item leaves My Downloads, gets the failure message and is
        /// deleted from local data. ShootWaitingItem runs even when item is null.
        /// </summary>
        private void CallbackInsertToLocalDBFromDownload(DownloadStatusItem item, bool isSuccess)
        {
            if (item != null)
            {
                bool isTenbillCompletedItem = false;
                bool isRentalItem = false;

                if (_downloadList != null)
                {
                    // The break right after RemoveDownloadListItem stops the foreach at once, so
                    // the enumeration does not continue over a list that the call may have
                    // changed.
                    foreach (DownloadStatusItem dItem in _downloadList)
                    {
                        if (dItem.Key == item.Key)
                        {
                            isTenbillCompletedItem = dItem.TnbYn;
                            isRentalItem = dItem.RentalYn;
                            RemoveDownloadListItem(dItem);
                            break;
                        }
                    }
                }
                if (isSuccess)
                {
                    RefreshMyDownloadsItem(item, false);

                    /* BTS #125057 - Update limitation of my downloads */
                    if (isTenbillCompletedItem || isRentalItem)
                    {
                        RefreshMyDownloadsForLimited();
                    }
                }
                else
                {
                    AStoreLogger.Information(string.Format("[AStoreCore] Failed to create and insert local data! Now delete {0}!", item.ProductName));
                    DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.MyDownloads, true);
                    DownloadManager.UpdateErrorMessage(item.Key, StringResource.AQuavilorApps036);
                    _localDataEngine.DeleteAppFromLocalData(item);
                }
            }

            /* Background no space error */
            ShootWaitingItem();
        }

        /// <summary>
        /// Install-mode counterpart of InsertAppForDownload, with the same early exits, except that
        /// the Cancel branch returns without calling ShootWaitingItem. For an update with a
        /// previous local entry, item takes that entry's AppPath and InstallDate and the callback
        /// receives the old entry. No purchase-history request is made here.
        /// </summary>
        private void InsertAppForInstall(DownloadStatusItem item)
        {
            if (item == null)
            {
                AStoreLogger.Error("[AStoreCore] Received SideLoadingJob is null!");
                OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
                /* Background no space error */
                ShootWaitingItem();
                return;
            }

            if (item.Status == SideLoadingStatus.Error)
            {
                DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.MyDownloads, true);
                RemoveDownloadListItem(item);
                AStoreLogger.Error(string.Format("[AStoreCore] {0} is terminated by network error.", item.ProductName));
                OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
                /* Background no space error */
                ShootWaitingItem();
                return;
            }

            if (item.Status == SideLoadingStatus.Cancel)
            {
                DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.MyDownloads, true);
                RemoveDownloadListItem(item);

                item.Status = SideLoadingStatus.Error;
                AStoreLogger.Information(string.Format("[AStoreCore] {0} is canceled by user.", item.ProductName));
                OpenMessageLayerPopup(AStoreMessageBoxNormal.UserCancelError, null);
                return;
            }

            if (item.UpdateYn)
            {
                DownloadStatusItem oldLocalItem = _localDataEngine.UpdateAppToLocalData(item);
                if (oldLocalItem != null)
                {
                    oldLocalItem.UpdateYn = false;
                }

                if (oldLocalItem == null)
                {
                    _localDataEngine.InsertAppToLocalData(item, CurrentEMailID, item.AppPath, CallbackInsertToLocalDBFromInstall);
                    return;
                }
                // These fields are copied onto item, while the callback works with oldLocalItem,
                // whose UpdateYn has just been cleared.
                item.AppPath = oldLocalItem.AppPath;
                item.InstallDate = oldLocalItem.InstallDate;
                CallbackInsertToLocalDBFromInstall(oldLocalItem, true);
            }
            else
            {
                _localDataEngine.InsertAppToLocalData(item, CurrentEMailID, item.AppPath, CallbackInsertToLocalDBFromInstall);
            }
        }

        /// <summary>
        /// Completion handler for the local-data insert in install mode. It first removes the first
        /// _downloadList entry with the same key. On success with a device connected, the matching
        /// DownloadStatus entry is used, or the item itself if there is none. It is marked ready to
        /// install, set to Sideloading in both lists, appended to _installList and followed by
        /// DoNextInstallJob. Without a device, the item is only marked complete. On failure, or for
        /// a null item, ShootWaitingItem is not called.
        /// </summary>
        private void CallbackInsertToLocalDBFromInstall(DownloadStatusItem item, bool isSuccess)
        {
            if (item != null)
            {
                if (_downloadList != null)
                {
                    if (_downloadList.Count > 0)
                    {
                        foreach (DownloadStatusItem dItem in _downloadList)
                        {
                            if (dItem != null)
                            {
                                if (dItem.Key == item.Key)
                                {
                                    RemoveDownloadListItem(dItem);
                                    break;
                                }
                            }
                        }
                    }
                }

                if (isSuccess)
                {
                    RefreshMyDownloadsItem(item, false);

                    if (AStoreDeviceEngineUtil.IsDeviceConnected())
                    {
                        // The path is read from the item passed in because dItem may be a separate
                        // object from the DownloadStatus list, and it must carry this path for the
                        // install.
                        string filePath = item.AppPath;
                        DownloadStatusItem dItem = DownloadManager.GetItemFromKey(item.Key, DownloadManagerType.DownloadStatus);

                        if (dItem == null)
                            dItem = item;

                        dItem.IsReadyToInstall = true;
                        dItem.AppPath = filePath;
                        DownloadManager.UpdateDownloadStatus(dItem.Key, SideLoadingStatus.Sideloading, DownloadManagerType.Both);

                        // If _installList is null, the item is not queued, but DoNextInstallJob is
                        // still called.
                        if (_installList != null)
                            _installList.Add(dItem);

                        AStoreLogger.Information(string.Format("[AStoreCore] {0} has been added to _installList", dItem.ProductName));
                        DoNextInstallJob();
                    }
                    else
                    {
                        AStoreLogger.Information(string.Format("[AStoreCore] {0} is removed from _downloadList because local data insertion is failed.", item.ProductName));
                        // With no connected device, the item finishes as a plain download and
                        // stays in local data.
                        DownloadManager.DownloadComplete(item.Key);
                    }

                    /* Background no space error */
                    ShootWaitingItem();
                }
                else
                {
                    // When the local-data insert fails, the item is removed from My Downloads,
                    // tagged with the failure message, and its local data is deleted only if the
                    // engine exists.
                    AStoreLogger.Information(string.Format("[AStoreCore] Failed to create and insert local data! Now delete {0}!", item.ProductName));
                    DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.MyDownloads, true);
                    DownloadManager.UpdateErrorMessage(item.Key, StringResource.AQuavilorApps036);

                    if (_localDataEngine != null)
                    {
                        _localDataEngine.DeleteAppFromLocalData(item);
                    }
                }
            }
        }
        #endregion
    }
}
