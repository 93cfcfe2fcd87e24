/*
 * Handles two server responses: the reply to a download request and the reply to deleting a
 * wish-list item. CallbackDownLoad reads resultCode. On "0" it walks every downInfo entry: the
 * first entry updates the DownloadStatusItem registered under the request ID, and each later entry
 * becomes a new bundled item. Each item is then handed on in install or download mode, depending
 * on the phone connection and the install checks. Other codes and exceptions remove the pending
 * item and record an error. CallbackDeleteWishItem refreshes the wish list or shows an error
 * popup, using the login, phone and page state shared across the partial class.
 */
using Kies.Plugin.AStore.Models;
namespace Kies.Plugin.AStore.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Threading;
    using System.Xml.Linq;
    using Kies.Plugin.AStore.Controllers.Commons;
    using Kies.Plugin.AStore.Controllers.Engines;
    using Kies.Plugin.AStore.Controllers.Engines.LocalDataEngine;
    using Kies.Plugin.AStore.Controllers.Utils;
    using static Kies.Plugin.AStore.Models.CommonResource;
    using Kies.Plugin.AStore.Properties;
    using Kies.Plugin.AStore.ViewModels;

    public abstract partial class AStoreCore
    {
        /// <summary>
        /// requestID is the key under which the request's item was registered, and xDoc is the
        /// parsed response.
        /// </summary>
        private void CallbackDownLoad(int requestID, XDocument xDoc)
        {
            string resultCode = string.Empty;
            DownloadStatusItem existItem = null;

            // The lookup happens before the try block so that the default and catch paths can
            // still clean up the item. When it returns null, those paths skip their cleanup.
            DownloadStatusItem addToMyDownloadsItem = DownloadManager.GetItemFromHashCode(requestID, DownloadManagerType.DownloadStatus);

            try
            {
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");

                switch (resultCode)
                {
                    case "0":   // 다운로드 요청 정상
                        // This value is replaced by each entry's downUri inside the loop. If the
                        // response has no downList element, calling Elements on the null result
                        // throws, and the catch path reports a network error.
                        string downUri = AStoreParserUtil.ParseSingleDownloadUri(xDoc);
                        // dupNumber is the 1-based position of the entry being processed. Position
                        // 1 is the requested product and positions 2 and up are extra products
                        // from the same response.
                        int dupNumber = 0;
                        string timeStamp = string.Empty, availableDevice = string.Empty;

                        // 다운로드 요청이 복수일 경우
                        foreach (XElement downInfo in xDoc.Root.Element("downList").Elements("downInfo"))
                        {
                            dupNumber++;

                            downUri = AStoreXmlUtil.GetElementValue(downInfo, "downUri");

                            timeStamp = string.Empty;

                            // 아이템의 시스템 정보
                            string productId = AStoreXmlUtil.GetElementValue(downInfo, "productId");
                            string appId = AStoreXmlUtil.GetElementValue(downInfo, "appId");
                            string appVersion = AStoreXmlUtil.GetElementValue(downInfo, "version");

                            // 상세 정보
                            string productName = AStoreXmlUtil.GetElementValue(downInfo, "productName");
                            string categoryName = AStoreXmlUtil.GetElementValue(downInfo, "categoryName");
                            string sellerName = AStoreXmlUtil.GetElementValue(downInfo, "sellerName");
                            string sellingPrice = AStoreXmlUtil.GetElementValue(downInfo, "sellingPrice");
                            string productVersion = AStoreXmlUtil.GetElementValue(downInfo, "productVersion");
                            string contentImgSmall = AStoreXmlUtil.GetElementValue(downInfo, "contentImgSmall");

                            // 다운로드 요청
                            string fileSize = AStoreXmlUtil.GetElementValue(downInfo, "fileSize");
                            string realAppSize = AStoreXmlUtil.GetElementValue(downInfo, "installSize");

                            string isTheme = AStoreXmlUtil.GetElementValue(downInfo, "isTheme");
                            string platformVer = AStoreXmlUtil.GetElementValue(downInfo, "apiVer");

                            // orderId is read from the root, so every entry in one response gets
                            // the same order ID.
                            string orderID = AStoreXmlUtil.GetElementValue(xDoc.Root, "orderId");

                            // Grouping - Device
                            if (dupNumber == 1)
                            {
                                // availableDevice is declared outside the loop and set only for
                                // the first entry, so later entries reuse the first entry's value.
                                // availableDeviceGroup replaces it when that element exists.
                                availableDevice = AStoreXmlUtil.GetElementValue(downInfo, "availableDevice");
                                if (downInfo.Element("availableDeviceGroup") != null)
                                {
                                    availableDevice = AStoreXmlUtil.GetElementValue(downInfo, "availableDeviceGroup");
                                }
                            }

                            // 다운로드 파일의 urn
                            if (dupNumber > 1)
                            {
                                // Only later entries get a timestamp: the current local time as 14
                                // digits. It becomes their DownloadDate, while the first entry
                                // keeps an empty timeStamp.
                                timeStamp = DateTime.Now.ToString("yyyyMMddHHmmss");
                            }

                            if (dupNumber == 1)
                            {
                                // The first entry reuses the item created when the request was
                                // sent, so the changes below land on the object the download lists
                                // already hold.
                                existItem = addToMyDownloadsItem;
                                if (existItem.UpdateYn == true)
                                {
                                    AStoreLogger.Information(string.Format("[AStoreCore] {0}({1}/{2}) is update item.", productName, productId, orderID));

                                    // The purchase history is fetched again only when the user is
                                    // logged in. The request runs through RequestService and its
                                    // own callback, so the current download does not wait for it.
                                    if (CurrentUserLoginState == AStoreUserLoginState.Login)
                                    {
                                        // 업데이트된 새 아이템의 구매정보를 갱신하기 위해 구매이력을 재요청
                                        this.RequestService(AStoreServiceRequest.purchaseHistoryList, new Action<int, XDocument, object>(this.CallbackPurchaseHistoryList), new AStorePurchaseHistoryListRequestArgs("50", "1", "04", "09"));
                                    }
                                }

                                // 다운로드 시점에 갱신된 주문 번호 (구매이력과 동일하도록)
                                existItem.OrderID = orderID;

                                // Product 정보 갱신
                                existItem.Version = productVersion;
                                // An existing icon path that ends in ".png" is kept. Any other
                                // value is replaced by the server's contentImgSmall.
                                if (!existItem.ContentImgSmall.EndsWith(".png"))
                                {
                                    existItem.ContentImgSmall = contentImgSmall;
                                }
                                existItem.FileSize = fileSize;
                                existItem.AvailableDevice = availableDevice;
                                existItem.AppId = appId;
                                existItem.AppVersion = appVersion;
                                // An empty apiVer leaves the stored PlatformVer unchanged.
                                if (!string.IsNullOrEmpty(platformVer))
                                {
                                    existItem.PlatformVer = platformVer;
                                }
                                existItem.RealAppSize = realAppSize;

                                // isTheme can only switch the type to Theme_App. Any other value
                                // leaves the current type as it is.
                                if (isTheme == "true")
                                {
                                    existItem.ApplType = AStoreApplType.Theme_App;
                                }

                                // The first time an item is processed, its image is overwritten
                                // even if it ends in ".png". Setting IsHashed makes the ".png"
                                // check above decide on later responses.
                                if (existItem.IsHashed == false)
                                {
                                    existItem.IsHashed = true;
                                    existItem.ContentImgSmall = contentImgSmall;
                                }

                                // Writes the updated item back into every DownloadStatus slot
                                // whose Key matches. The loop does not stop at the first match.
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
                                // Later entries become new items with no UpdateYn handling. They
                                // are always typed Native_App, even when isTheme is "true".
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

                                // The unique key is set before Add, so the item already has its
                                // Key when it enters both lists.
                                existItem.SetUniqueKey();
                                existItem.Status = SideLoadingStatus.Ready;

                                DownloadManager.Add(existItem, DownloadManagerType.Both);

                                AStoreLogger.Information(string.Format("[AStoreCore] {0}({1}/{2}) is bundled product.", productName, productId, orderID));
                            }

                            // With a phone connected, bundled entries go in download mode (true),
                            // and the first entry goes in install mode only if
                            // CheckInstallPossibility passes. Without a connection, every entry
                            // goes in download mode.
                            if (CurrentSelectPhoneStatus == SelectedPhoneStatus.DeviceConnected)
                            {
                                if (dupNumber > 1)
                                {
                                    AStoreLogger.Information(string.Format("[AStoreCore] {0}({1}/{2}) added to SideLoading Engine as download mode.", productName, productId, orderID));
                                    AddDownloadItem(existItem, downUri, true);
                                }
                                else if (CheckInstallPossibility(existItem))
                                {
                                    // Windows Mobile devices are routed to the WebDownloadWM
                                    // manager job with a progress popup instead of
                                    // AddDownloadItem.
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
                                    // When installation is not possible, the original item is
                                    // taken out of the download list and refreshed in MyDownloads
                                    // instead of being queued.
                                    RemoveDownloadListItem(addToMyDownloadsItem);
                                    DownloadManager.RefreshMyDownloadsItem(addToMyDownloadsItem, DownloadManagerType.MyDownloads);
                                }
                            }
                            else
                            {
                                AStoreLogger.Information(string.Format("[AStoreCore] {0}({1}/{2}) added to SideLoading Engine as download mode.", productName, productId, orderID));
                                AddDownloadItem(existItem, downUri, true);
                            }

                            // When the item just processed is marked as a re-download, the
                            // remaining downInfo entries are skipped. If the first entry is a
                            // re-download, only that entry is handled.
                            if (existItem.IsReDownload)
                            {
                                break;
                            }
                        }
                        break;

                    default:
                        AStoreLogger.Error(string.Format("[AStoreCore] An unhandled resultCode for downLoad.as - resultCode : {0}", resultCode));

                        // For an unrecognised code, the pending item is removed from the download
                        // list and from MyDownloads, and the code is added to its error text. For
                        // example, resultCode "3" gives the network error description followed by
                        // " [3]".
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

                // Same cleanup as the default case, but the message has no code. Entries already
                // queued before the exception stay queued, because only the original item is
                // removed.
                if (addToMyDownloadsItem != null)
                {
                    RemoveDownloadListItem(addToMyDownloadsItem);
                    DownloadManager.RemoveDownloadItem(addToMyDownloadsItem.Key, DownloadManagerType.MyDownloads, false);
                    DownloadManager.UpdateErrorMessage(addToMyDownloadsItem.Key, StringResource.CNetworkErrorDesc);
                }
            }

            // Runs after the try/catch, so it is reached on success, on an unknown code and after
            // an exception alike.
            ShootWaitingItem();
        }

        /// <summary>
        /// Handles the deleteWishItem reply. It never touches the download lists and works only on
        /// the current page or a popup.
        /// </summary>
        private void CallbackDeleteWishItem(int requestID, XDocument xDoc)
        {
            string resultCode = string.Empty;

            try
            {
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");

                switch (resultCode)
                {
                    // Code "1" is treated as success with nothing to do, so no refresh and no
                    // popup.
                    case "1":   // 삭제할 아이템 없음 - Do nothing
                        break;
                    case "0":   // 삭제완료
                        // 관심상품 페이지인 경우에 갱신 수행
                        if (GetCurrentPageVM() is WishListViewModel)
                        {
                            RefreshCurrentPage();
                        }
                        break;
                    // Any other code is logged and shown to the user in a network-error popup that
                    // includes the code.
                    default:
                        AStoreLogger.Error(string.Format("[WishListViewModel] An unhandled resultCode for deleteWishItem.as - resultCode : {0}", resultCode));
                        this.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(resultCode), null);
                        break;
                }
            }
            catch (Exception e)
            {
                // A missing root, or any other exception while reading the reply, ends here with a
                // generic network-error popup and no code.
                AStoreLogger.Error("[WishListViewModel] An exception has occurred while parse response of deleteWishItem.as!", e);
                this.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
            }
        }
    }
}
