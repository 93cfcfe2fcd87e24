namespace Evvinor.Plugin.AStore.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Threading;
    using System.Xml.Linq;
    using Evvinor.Plugin.AStore.Controllers.Commons;
    using Evvinor.Plugin.AStore.Controllers.Engines;
    using Evvinor.Plugin.AStore.Controllers.Engines.LocalDataEngine;
    using Evvinor.Plugin.AStore.Controllers.Utils;
    using Evvinor.Plugin.AStore.Models;
    using Evvinor.Plugin.AStore.Models.CommonResource;
    using Evvinor.Plugin.AStore.Properties;
    using Evvinor.Plugin.AStore.ViewModels;
    using Evvinor.MVVM.Controls;
    using Evvinor.MVVM.Core;

    public abstract partial class AStoreCore
    {
        /// <summary>
        /// Handles the store's download response. The first downInfo is the product the user asked
        /// for and updates that existing status entry. Every later downInfo is a bundled product
        /// that gets a new entry. ShootWaitingItem runs at the end on every path, including after
        /// an exception.
        /// </summary>
        private void CallbackDownLoad(int requestID, XDocument xDoc)
        {
            string resultCode = string.Empty;
            DownloadStatusItem existItem = null;

            // This may be null. The default branch and the catch check for that, but the first
            // loop iteration reads existItem.UpdateYn directly, so a null here throws and ends in
            // the catch.
            DownloadStatusItem addToMyDownloadsItem = DownloadManager.GetItemFromHashCode(requestID, DownloadManagerType.DownloadStatus);

            try
            {
                resultCode = AStoreUtil.GetElementValue(xDoc.Root, "resultCode");

                switch (resultCode)
                {
                    case "0":   // 다운로드 요청 정상
                        string downUri = AStoreParserUtil.ParseSingleDownloadUri(xDoc);
                        int dupNumber = 0;
                        string timeStamp = string.Empty, availableDevice = string.Empty;

                        // 다운로드 요청이 복수일 경우
                        foreach (XElement downInfo in xDoc.Root.Element("downList").Elements("downInfo"))
                        {
                            // Counts from 1, so dupNumber == 1 always marks the requested product
                            // and anything above 1 marks a bundled one.
                            dupNumber++;

                            downUri = AStoreUtil.GetElementValue(downInfo, "downUri");

                            timeStamp = string.Empty;

                            // 아이템의 시스템 정보
                            string productId = AStoreUtil.GetElementValue(downInfo, "productId");
                            string appId = AStoreUtil.GetElementValue(downInfo, "appId");
                            string appVersion = AStoreUtil.GetElementValue(downInfo, "version");

                            // 상세 정보
                            string productName = AStoreUtil.GetElementValue(downInfo, "productName");
                            string categoryName = AStoreUtil.GetElementValue(downInfo, "categoryName");
                            string sellerName = AStoreUtil.GetElementValue(downInfo, "sellerName");
                            string sellingPrice = AStoreUtil.GetElementValue(downInfo, "sellingPrice");
                            string productVersion = AStoreUtil.GetElementValue(downInfo, "productVersion");
                            string contentImgSmall = AStoreUtil.GetElementValue(downInfo, "contentImgSmall");

                            // 다운로드 요청
                            string fileSize = AStoreUtil.GetElementValue(downInfo, "fileSize");
                            string realAppSize = AStoreUtil.GetElementValue(downInfo, "installSize");

                            string isTheme = AStoreUtil.GetElementValue(downInfo, "isTheme");
                            string platformVer = AStoreUtil.GetElementValue(downInfo, "apiVer");

                            // The order number comes from the root, so every item in one response,
                            // bundled ones included, gets the same OrderID.
                            string orderID = AStoreUtil.GetElementValue(xDoc.Root, "orderId");

                            // Grouping - Device
                            if (dupNumber == 1)
                            {
                                // The device list is read only from the first item and carried
                                // over to the bundled items. When a group element is present, it
                                // replaces the single-device value.
                                availableDevice = AStoreUtil.GetElementValue(downInfo, "availableDevice");
                                if (downInfo.Element("availableDeviceGroup") != null)
                                {
                                    availableDevice = AStoreUtil.GetElementValue(downInfo, "availableDeviceGroup");
                                }
                            }

                            // 다운로드 파일의 urn
                            if (dupNumber > 1)
                            {
                                // Only bundled items get a timestamp, in yyyyMMddHHmmss form. Its
                                // resolution is one second, so bundled items handled in the same
                                // second share the same DownloadDate.
                                timeStamp = DateTime.Now.ToString("yyyyMMddHHmmss");
                            }

                            if (dupNumber == 1)
                            {
                                existItem = addToMyDownloadsItem;
                                if (existItem.UpdateYn == true)
                                {
                                    AStoreLogger.Information(string.Format("[AStoreCore] {0}({1}/{2}) is update item.", productName, productId, orderID));

                                    if (CurrentUserLoginState == AStoreUserLoginState.Login)
                                    {
                                        // 업데이트된 새 아이템의 구매정보를 갱신하기 위해 구매이력을 재요청
                                        this.RequestService(AStoreServiceRequest.purchaseHistoryList, this.CallbackPurchaseHistoryList, new AStorePurchaseHistoryListRequestArgs("50", "1", "04", "09"));
                                    }
                                }

                                // 다운로드 시점에 갱신된 주문 번호 (구매이력과 동일하도록)
                                existItem.OrderID = orderID;

                                // Product 정보 갱신
                                existItem.Version = productVersion;
                                // An image path that already ends in ".png" is kept. Only other
                                // values are replaced with the server's image.
                                if (!existItem.ContentImgSmall.EndsWith(".png"))
                                {
                                    existItem.ContentImgSmall = contentImgSmall;
                                }
                                existItem.FileSize = fileSize;
                                existItem.AvailableDevice = availableDevice;
                                existItem.AppId = appId;
                                existItem.AppVersion = appVersion;
                                if (!string.IsNullOrEmpty(platformVer))
                                {
                                    existItem.PlatformVer = platformVer;
                                }
                                existItem.RealAppSize = realAppSize;

                                if (isTheme == "true")
                                {
                                    existItem.ApplType = AStoreApplType.Theme_App;
                                }

                                // The first time an item passes through here it is marked as
                                // hashed, and its image is overwritten even if the check above
                                // kept it.
                                if (existItem.IsHashed == false)
                                {
                                    existItem.IsHashed = true;
                                    existItem.ContentImgSmall = contentImgSmall;
                                }

                                // Every status entry with the same Key is overwritten with the
                                // updated item, not just the first match.
                                for (int idx = 0; idx < DownloadManager.GetAllItemListCount(DownloadManagerType.DownloadStatus); idx++)
                                {
                                    if (DownloadManager.GetSingleItem(idx, DownloadManagerType.DownloadStatus).Key.Equals(existItem.Key))
                                    {
                                        DownloadManager.SetSingleItem(idx, existItem, DownloadManagerType.DownloadStatus);
                                    }
                                }
                            }
                            else
                            {
                                existItem = new DownloadStatusItem();

                                existItem.ProductId = productId;
                                existItem.AppId = appId;
                                existItem.AppVersion = appVersion;

                                existItem.ProductName = productName;
                                existItem.CategoryName = categoryName;
                                existItem.ContentImgSmall = contentImgSmall;
                                existItem.SellerName = sellerName;

                                existItem.Version = productVersion;
                                existItem.DownloadDate = timeStamp;

                                existItem.SellingPrice = sellingPrice;
                                existItem.FileSize = fileSize;
                                existItem.AvailableDevice = availableDevice;

                                existItem.OrderID = orderID;
                                existItem.RealAppSize = realAppSize;
                                existItem.PlatformVer = platformVer;

                                existItem.ApplType = AStoreApplType.Native_App;

                                existItem.SetUniqueKey();
                                existItem.Status = SideLoadingStatus.Ready;

                                DownloadManager.Add(existItem, DownloadManagerType.Both);

                                AStoreLogger.Information(string.Format("[AStoreCore] {0}({1}/{2}) is bundled product.", productName, productId, orderID));
                            }

                            // Bundled items are always queued as download only, even with a phone
                            // connected. Only the requested product can go to install mode.
                            if (CurrentSelectPhoneStatus == SelectedPhoneStatus.DeviceConnected)
                            {
                                if (dupNumber > 1)
                                {
                                    AStoreLogger.Information(string.Format("[AStoreCore] {0}({1}/{2}) added to SideLoading Engine as download mode.", productName, productId, orderID));
                                    AddDownloadItem(existItem, downUri, true);
                                }
                                else if (CheckInstallPossibility(existItem))
                                {
                                    if (AStoreDeviceEngineUtil.IsWindowsMobileDevice())
                                    {
                                        AStoreLogger.Information(string.Format("[AStoreCore] {0}({1}/{2}) added to SideLoading Engine as install mode.", productName, productId, orderID));
                                        DoManagerJob(AStoreManagerJob.WebDownloadWM, null, new AStoreWebDownloadProgressPopupArgs(existItem, downUri));
                                    }
                                    else
                                    {
                                        AStoreLogger.Information(string.Format("[AStoreCore] {0}({1}/{2}) added to SideLoading Engine as install mode.", productName, productId, orderID));
                                        AddDownloadItem(existItem, downUri, false);
                                    }
                                }
                                else
                                {
                                    // The phone can't take this item, so it is taken out of the
                                    // pending list and its My Downloads entry is refreshed instead
                                    // of being queued.
                                    RemoveDownloadListItem(addToMyDownloadsItem);
                                    DownloadManager.RefreshMyDownloadsItem(addToMyDownloadsItem, DownloadManagerType.MyDownloads);
                                }
                            }
                            else
                            {
                                AStoreLogger.Information(string.Format("[AStoreCore] {0}({1}/{2}) added to SideLoading Engine as download mode.", productName, productId, orderID));
                                AddDownloadItem(existItem, downUri, true);
                            }

                            // A re-download stops after the requested product, so its bundled
                            // products are not added again.
                            if (existItem.IsReDownload)
                            {
                                break;
                            }
                        }
                        break;

                    default:
                        AStoreLogger.Error(string.Format("[AStoreCore] An unhandled resultCode for downLoad.as - resultCode : {0}", resultCode));

                        // A status entry exists only when the request was registered. Without one
                        // there is nothing to roll back.
                        if (addToMyDownloadsItem != null)
                        {
                            RemoveDownloadListItem(addToMyDownloadsItem);
                            DownloadManager.RemoveDownloadItem(addToMyDownloadsItem.Key, DownloadManagerType.MyDownloads, false);
                            DownloadManager.UpdateErrorMessage(addToMyDownloadsItem.Key, string.Format(StringResource.CNetworkErrorDesc + " [{0}]", resultCode));
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreCore] An exception has occurred while process response of downLoad.as!", e);

                if (addToMyDownloadsItem != null)
                {
                    RemoveDownloadListItem(addToMyDownloadsItem);
                    DownloadManager.RemoveDownloadItem(addToMyDownloadsItem.Key, DownloadManagerType.MyDownloads, false);
                    DownloadManager.UpdateErrorMessage(addToMyDownloadsItem.Key, StringResource.CNetworkErrorDesc);
                }
            }

            ShootWaitingItem();
        }

        /// <summary>
        /// A "1" result means there was nothing to delete and is not an error. The page is
        /// refreshed only when the wish list is the page on screen.
        /// </summary>
        private void CallbackDeleteWishItem(int requestID, XDocument xDoc)
        {
            string resultCode = string.Empty;

            try
            {
                resultCode = AStoreUtil.GetElementValue(xDoc.Root, "resultCode");

                switch (resultCode)
                {
                    case "1":   // 삭제할 아이템 없음 - Do nothing
                        break;
                    case "0":   // 삭제완료
                        // 관심상품 페이지인 경우에 갱신 수행
                        if (GetCurrentPageVM() is WishListViewModel)
                        {
                            RefreshCurrentPage();
                        }
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[WishListViewModel] An unhandled resultCode for deleteWishItem.as - resultCode : {0}", resultCode));
                        this.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(resultCode), null);
                        break;
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[WishListViewModel] An exception has occurred while parse response of deleteWishItem.as!", e);
                this.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
            }
        }

        /// <summary>
        /// Finds the request key whose entry has the given Key. Only then does it drop the My
        /// Downloads entry and cancel the web request. Later callbacks for that key then return at
        /// their table check.
        /// </summary>
        protected void CancelDownloadPackage(string key)
        {
            int requestKey = -1;

            try
            {
                // Each ElementAt walks the collection again, so this search is quadratic in the
                // table size. It also assumes Keys and Values enumerate in the same order.
                for (int tableIndex = 0; tableIndex < _downloadTable.Count; tableIndex++)
                {
                    DownloadStatusItem item = _downloadTable.Values.ElementAt(tableIndex);

                    if (item != null && item.Key == key)
                    {
                        requestKey = _downloadTable.Keys.ElementAt(tableIndex);
                        break;
                    }
                }

                // -1 means no running download matched the key, so nothing is cancelled.
                // ShootWaitingItem still runs.
                if (requestKey != -1)
                {
                    DownloadManager.RemoveDownloadItem(key, DownloadManagerType.MyDownloads, true);

                    // Download 엔진에만 Cancel 처리 요청
                    _webDataEngine.CancelRequest(requestKey);
                }
            }
            catch
            {
                AStoreLogger.CriticalError("[AStoreCore] An error occurred while cancel download package from downUri.");
            }

            ShootWaitingItem();
        }

        /// <summary>
        /// Starts a package download, or reuses a package already stored locally for the same
        /// ProductId. isOnlyDownload picks the callback: download only, or download followed by
        /// install.
        /// </summary>
        protected void AddDownloadItem(DownloadStatusItem item, string downUri, Boolean isOnlyDownload)
        {
            string downloadPath = string.Empty;
            string targetPath = Settings.Default.DefaultAppDownloadFolder + "\\";

            int requestKey = 0;

            try
            {
                DownloadManager.UpdateDownloadStatus(item.Key, SideLoadingStatus.Download, DownloadManagerType.Both);

                if (string.IsNullOrEmpty(item.AppPath) == false && item.UpdateYn == true)
                {
                    // An update reuses the stored package path minus its last four characters. For
                    // example, "C:\\a\\b.zip" becomes "C:\\a\\b". A path shorter than four
                    // characters throws here and goes to the catch.
                    downloadPath = item.AppPath.Remove(item.AppPath.Length - 4);
                }
                else
                {
                    // Builds targetPath + "_@_!_+_" + "_" + Version + "_" + ProductId. For
                    // example, version 1.2 and product 0001 give "...\\_@_!_+__1.2_0001". The path
                    // is stored on the item so later steps find the package.
                    downloadPath = string.Format(@"{0}{1}_{2}_{3}", targetPath, "_@_!_+_", item.Version, item.ProductId);
                    item.AppPath = downloadPath;
                }

                // A local copy under the same ProductId means the package is extracted from disk,
                // not fetched from the network.
                DownloadStatusItem prevItem = DownloadManager.GetItemFromProductId(item.ProductId, DownloadManagerType.MyDownloads);

                if (prevItem == null)
                {
                    if (isOnlyDownload == true)
                    {
                        requestKey = _webDataEngine.DownloadPackage(downUri, downloadPath, CallbackDownloadPackage);
                    }
                    else
                    {
                        requestKey = _webDataEngine.DownloadPackage(downUri, downloadPath, CallbackInstallPackage);
                    }

                    // The key is the one the web engine returned. Its callbacks look the item up
                    // by this key, so it must be in the table before any callback arrives.
                    _downloadTable.Add(requestKey, item);
                }
                else
                {
                    bool isSuccessExtract = _localDataEngine.ExtractPackageLocal(prevItem, downloadPath);

                    if (isSuccessExtract == true)
                    {
                        // The local path fakes a finished download at 100% and calls the same
                        // callback synchronously, so both paths finish the same way.
                        DownArgs args = new DownArgs(100, DownStatus.success);

                        // Takes the HHmmss part of a yyyyMMddHHmmss date as the table key. For
                        // example, "...143005" gives 143005. A date shorter than 8 characters
                        // throws. A non-numeric date leaves the key at 0. A key already in the
                        // table makes Add throw, and the catch handles it.
                        int.TryParse(item.DownloadDate.Substring(8), out requestKey);

                        _downloadTable.Add(requestKey, item);

                        if (isOnlyDownload == true)
                        {
                            CallbackDownloadPackage(args, requestKey);
                        }
                        else
                        {
                            CallbackInstallPackage(args, requestKey);
                        }
                    }
                    else
                    {
                        throw new Exception("Cannot extract exist local package!");
                    }
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error(string.Format("[AStoreCore] An exception has occurred while start downloading package file!"), e);

                // requestKey is still 0 when the failure came before a key was assigned.
                if (_downloadTable.ContainsKey(requestKey) == true)
                {
                    _downloadTable.Remove(requestKey);
                }

                DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.MyDownloads, true);
                DownloadManager.UpdateErrorMessage(item.Key, StringResource.CNetworkErrorDesc);

                this.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
            }
        }

        /// <summary>
        /// Callback for download-only requests. Progress reports only move the bar. A final status
        /// removes the table entry, then either records the app locally or tears the item down.
        /// </summary>
        private void CallbackDownloadPackage(DownArgs args, int requestKey)
        {
            // Cancelled or already-finished requests can still call back from a running thread.
            // The missing key filters those calls out.
            if (_downloadTable.ContainsKey(requestKey) == false)
            {
                // 취소 버튼을 누르거나, 이미 DownloadManger에서 해당 key가 삭제되었으나 같은 App의 쓰레드가 죽지않은 상태라 Callback이 한번 더 호출된 경우
                return;
            }

            if (args.status == DownStatus.progress)
            {
                DownloadManager.UpdateDownloadValue(_downloadTable[requestKey].Key, args.progress);
                return;
            }
            else
            {
                DownloadStatusItem item = _downloadTable[requestKey];

                // Removing the entry before anything else makes any repeated final callback for
                // this key return at the check above.
                _downloadTable.Remove(requestKey);

                // The package is only downloaded, not installed, so the item is shown as waiting
                // for a device.
                item.DimmedStatus = AStoreItemDimmedStatus.DeviceNotConnected;

                if (args.status == DownStatus.success)
                {
                    DownloadManager.DownloadComplete(item.Key);

                    InsertAppForDownload(item);
                }
                else
                {
                    RemoveDownloadListItem(item);

                    string errorMessage = string.Empty;

                    if (args.status == DownStatus.error)
                    {
                        // Runs the removal on the UI thread and waits for it to finish before the
                        // error message is set.
                        Application.Current.Dispatcher.Invoke(new Action(() => DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.MyDownloads, true)));

                        errorMessage = StringResource.CNetworkErrorDesc;
                        DownloadManager.UpdateErrorMessage(item.Key, errorMessage);

                        this.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
                    }

                    // Statuses other than success and error skip the popup but still leave the
                    // item in Error.
                    item.Status = SideLoadingStatus.Error;
                }
            }

            ShootWaitingItem();
        }

        /// <summary>
        /// Callback for download-then-install requests. The download fills the first half of the
        /// progress bar and the install the second.
        /// </summary>
        private void CallbackInstallPackage(DownArgs args, int requestKey)
        {
            if (_downloadTable.ContainsKey(requestKey) == false)
            {
                // 취소 버튼을 누르거나, 이미 DownloadManger에서 해당 key가 삭제되었으나 같은 App의 쓰레드가 죽지않은 상태라 Callback이 한번 더 호출된 경우
                return;
            }

            if (args.status == DownStatus.progress)
            {
                if (bu != null)
                {
                    // Scales download progress to 0–50. For example, 80 becomes 40. If progress is
                    // an integer, odd values are rounded down.
                    bu(this, new AStoreWebDownloadEventArgs(args.progress / 2, AStoreWebDownloadStatus.Downloading));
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
                    // A finished download puts the bar at exactly the halfway point before
                    // installing begins.
                    DownloadManager.UpdateDownloadValue(item.Key, 50d);

                    if (bu != null)
                    {
                        bu(this, new AStoreWebDownloadEventArgs(50, AStoreWebDownloadStatus.DownloadSuccess));
                    }

                    InsertAppForInstall(item);
                }
                else
                {
                    RemoveDownloadListItem(item);

                    string errorMessage = string.Empty;

                    if (args.status == DownStatus.error)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() => DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.MyDownloads, true)));

                        errorMessage = StringResource.CNetworkErrorDesc;
                        DownloadManager.UpdateErrorMessage(item.Key, errorMessage);

                        this.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
                    }

                    item.Status = SideLoadingStatus.Error;

                    if (bu != null)
                    {
                        bu(this, new AStoreWebDownloadEventArgs(args.progress / 2, AStoreWebDownloadStatus.DownloadFail));
                    }
                }
            }

            ShootWaitingItem();
        }

        /// <summary>
        /// Records a finished download in local data. Items already in Error or Cancel are removed
        /// with a popup, and the next waiting item is started instead.
        /// </summary>
        private void InsertAppForDownload(DownloadStatusItem item)
        {
            if (item == null)
            {
                AStoreLogger.Error("[AStoreCore] Received SideLoadingJob is null!");
                this.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
                return;
            }

            // 네트워크 에러, 오류 입력과 같이 다운로드에 실패하여 Error상태로 변한 Item은 그냥 삭제하고 넘어감.
            if (item.Status == SideLoadingStatus.Error)
            {
                DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.MyDownloads, true);
                RemoveDownloadListItem(item);

                AStoreLogger.Error(string.Format("[AStoreCore] {0} is terminated by network error.", item.ProductName));

                this.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
                ShootWaitingItem();
                return;
            }
            else if (item.Status == SideLoadingStatus.Cancel)
            {
                DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.MyDownloads, true);
                RemoveDownloadListItem(item);

                // A cancelled item is moved to Error so that later status checks treat it as
                // finished.
                item.Status = SideLoadingStatus.Error;

                AStoreLogger.Information(string.Format("[AStoreCore] {0} is canceled by user.", item.ProductName));

                this.OpenMessageLayerPopup(AStoreMessageBoxNormal.UserCancelError, null);
                ShootWaitingItem();
                return;
            }

            if (item.UpdateYn)
            {
                // Updates an existing local record. A null result means there was no record to
                // update, so the app is inserted as new instead.
                DownloadStatusItem dItem = _localDataEngine.UpdateAppToLocalData(item);
                if (dItem != null)
                {
                    dItem.UpdateYn = false;
                }
                if (dItem == null)
                {
                    _localDataEngine.InsertAppToLocalData(item, this.CurrentEMailID, item.AppPath, this.CallbackInsertToLocalDBFromDownload);
                }
                else
                {
                    if (CurrentUserLoginState == AStoreUserLoginState.Login)
                    {
                        // 업데이트된 새 아이템의 구매정보를 갱신하기 위해 구매이력을 재요청
                        this.RequestService(AStoreServiceRequest.purchaseHistoryList, this.CallbackPurchaseHistoryList, new AStorePurchaseHistoryListRequestArgs("50", "1", "04", "09"));
                    }

                    // The local update ran synchronously, so the completion callback is called
                    // directly with success.
                    CallbackInsertToLocalDBFromDownload(dItem, true);
                }
            }
            else
            {
                _localDataEngine.InsertAppToLocalData(item, this.CurrentEMailID, item.AppPath, this.CallbackInsertToLocalDBFromDownload);
            }
        }

        /// <summary>
        /// Removes the item from the pending list. On failure it also drops the My Downloads entry
        /// and deletes the partly written local record. A null item only triggers ShootWaitingItem.
        /// </summary>
        private void CallbackInsertToLocalDBFromDownload(DownloadStatusItem item, bool isSuccess)
        {
            if (item != null)
            {
                foreach (DownloadStatusItem dItem in _downloadList)
                {
                    if (dItem.Key == item.Key)
                    {
                        RemoveDownloadListItem(dItem);
                        break;
                    }
                }

                if (isSuccess == true)
                {
                    RefreshMyDownloadsItem(item, false);
                }
                else
                {
                    AStoreLogger.Information(string.Format("[AStoreCore] Failed to create and insert local data! Now delete {0}!", item.ProductName));
                    DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.MyDownloads, true);
                    DownloadManager.UpdateErrorMessage(item.Key, StringResource.AQuavilorApps036);
                    _localDataEngine.DeleteAppFromLocalData(item);
                }
            }

            ShootWaitingItem();
        }

        /// <summary>
        /// Same as InsertAppForDownload, but on success the item goes to the install queue. On a
        /// Windows Mobile device, My Downloads is refreshed on the UI thread after a failure.
        /// </summary>
        private void InsertAppForInstall(DownloadStatusItem item)
        {
            if (item == null)
            {
                AStoreLogger.Error("[AStoreCore] Received SideLoadingJob is null!");
                this.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
                ShootWaitingItem();
                return;
            }

            // 네트워크 에러, 오류 입력과 같이 다운로드에 실패하여 Error상태로 변한 Item은 그냥 삭제하고 넘어감.
            if (item.Status == SideLoadingStatus.Error)
            {
                DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.MyDownloads, true);
                RemoveDownloadListItem(item);

                AStoreLogger.Error(string.Format("[AStoreCore] {0} is terminated by network error.", item.ProductName));

                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (AStoreDeviceEngineUtil.IsWindowsMobileDevice())
                    {
                        this.RefreshMyDownloads();
                    }
                }));

                this.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
                ShootWaitingItem();
                return;
            }
            else if (item.Status == SideLoadingStatus.Cancel)
            {
                DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.MyDownloads, true);
                RemoveDownloadListItem(item);

                item.Status = SideLoadingStatus.Error;

                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (AStoreDeviceEngineUtil.IsWindowsMobileDevice())
                    {
                        this.RefreshMyDownloads();
                    }
                }));

                AStoreLogger.Information(string.Format("[AStoreCore] {0} is canceled by user.", item.ProductName));

                this.OpenMessageLayerPopup(AStoreMessageBoxNormal.UserCancelError, null);
                return;
            }

            if (item.UpdateYn)
            {
                DownloadStatusItem dItem = _localDataEngine.UpdateAppToLocalData(item);
                if (dItem != null)
                {
                    dItem.UpdateYn = false;
                }
                if (dItem == null)
                {
                    _localDataEngine.InsertAppToLocalData(item, this.CurrentEMailID, item.AppPath, this.CallbackInsertToLocalDBFromInstall);
                }
                else
                {
                    // Takes the stored path and install date from the updated local record so the
                    // install uses the existing package.
                    item.AppPath = dItem.AppPath;
                    item.InstallDate = dItem.InstallDate;
                    CallbackInsertToLocalDBFromInstall(dItem, true);
                }
            }
            else
            {
                _localDataEngine.InsertAppToLocalData(item, this.CurrentEMailID, item.AppPath, this.CallbackInsertToLocalDBFromInstall);
            }
        }

        /// <summary>
        /// After the local record is written, queues the install when a phone is connected.
        /// Otherwise it just marks the download complete.
        /// </summary>
        private void CallbackInsertToLocalDBFromInstall(DownloadStatusItem item, bool isSuccess)
        {
            foreach (DownloadStatusItem dItem in _downloadList)
            {
                if (dItem.Key == item.Key)
                {
                    RemoveDownloadListItem(dItem);
                    break;
                }
            }

            if (isSuccess == true)
            {
                RefreshMyDownloadsItem(item, false);

                if (AStoreDeviceEngineUtil.IsDeviceConnected())
                {
                    string appPath = item.AppPath;
                    // Prefers the live status entry so the flags set below show in the list. If
                    // that entry is gone, it falls back to the item that was passed in.
                    DownloadStatusItem currentItem = DownloadManager.GetItemFromKey(item.Key, DownloadManagerType.DownloadStatus);
                    if (currentItem == null)
                    {
                        currentItem = item;
                    }
                    currentItem.IsReadyToInstall = true;
                    // The path is saved before the lookup because currentItem may be a different
                    // object whose path is not set.
                    currentItem.AppPath = appPath;

                    DownloadManager.UpdateDownloadStatus(currentItem.Key, SideLoadingStatus.Sideloading, DownloadManagerType.Both);

                    _installList.Add(currentItem);

                    AStoreLogger.Information(string.Format("[AStoreCore] {0} has been added to _installList", currentItem.ProductName));

                    this.DoNextInstallJob();
                }
                else
                {
                    AStoreLogger.Information(string.Format("[AStoreCore] {0} is removed from _downloadList because local data insertion is failed.", item.ProductName));

                    DownloadManager.DownloadComplete(item.Key);
                }

                ShootWaitingItem();
            }
            else
            {
                AStoreLogger.Information(string.Format("[AStoreCore] Failed to create and insert local data! Now delete {0}!", item.ProductName));
                DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.MyDownloads, true);
                DownloadManager.UpdateErrorMessage(item.Key, StringResource.AQuavilorApps036);
                _localDataEngine.DeleteAppFromLocalData(item);
            }
        }

        /// <summary>
        /// Marks every queued install as complete and removes the entries that did not come from My
        /// Downloads. The count is taken once, and _installList itself is not cleared.
        /// </summary>
        private void CloseWaitingInstallJobs()
        {
            int listCount = _installList.Count;

            for (int idx = 0; idx < listCount; idx++)
            {
                DownloadManager.DownloadComplete(_installList[idx].Key);

                if (_installList[idx].IsFromMyDownloads == true)
                {
                    DownloadManager.RemoveDownloadItem(_installList[idx].Key, DownloadManagerType.DownloadStatus, false);
                }
            }
        }
    }
}
