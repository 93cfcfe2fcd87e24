/*
 * Keeps locally stored downloaded-app records in step with the app files on disk and turns them
 * into DownloadStatusItem lists for the My Downloads view. RefreshLocalData and
 * RefreshUpdateNotInstalledCount both parse the purchase history into the shared
 * _purchaseHistoryList first, because IsUpdatedItem reads that field to flag items as updatable.
 * Rows of the local data set are converted with GetDownloadItemFromDataRow.
 * UpdateStatusToInstalled rewrites an .app file, updates its row and rebuilds the item through
 * GetDownloadItemFromAppInfo. IsDimmedStatus decides whether an item is greyed out for the
 * connected device, while DeleteTemporaryFiles and ExtractThumbnailImg manage the files in
 * _localStorage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Threading;
using System.Xml.Linq;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Engines.DeviceEngine;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Properties;
using Kies.UI.Dialogs;

namespace Kies.Plugin.AStore.Controllers.Engines.LocalDataEngine
{
    public sealed partial class AStoreLocalDataEngine
    {

        /// <summary>
        /// Builds one item per database row whose app file exists and filters these by args.Filter.
        /// It then adds active downloads that have no row yet, sorts the list by args.Sort and
        /// overlays live progress from DownloadManager. If the data set can't be reached, it
        /// returns an empty DownloadStatusItems.
        /// </summary>
        public DownloadStatusItems RefreshLocalData(XDocument purchaseHistoryXDoc, AStoreMyDownloadsArgs args,
            string deviceGrpID, string imei, string devicePlatformVer, bool isAllDimmed)
        {
            var tempDownloadList = new ArrayList();
            var downloadItems = new DownloadStatusItems();
            Dictionary<string, SideLoadingStatus> dicStatusInfo = null;
            Dictionary<string, double> dicDownloadValueInfo = null;
            Dictionary<string, string> dicErrorMsgInfo = null;
            var notInstalledCount = 0;
            var updateCount = 0;

            // Must run before the row loop, since IsUpdatedItem reads the parsed list for every
            // row.
            _purchaseHistoryList = AStoreModelParsingUtil.ParsingPurchaseProductList(purchaseHistoryXDoc);
            DataRowCollection dataRows = null;
            try
            {
                // The data set is loaded lazily; a missing table or any error here ends the
                // refresh with the empty result.
                if (_localDbManager.LocalDataSet == null)
                {
                    _localDbManager.RefreshDataSet();
                }
                dataRows = (_localDbManager.LocalDataSet.Tables[AStoreLocalDataEngineUtil.GetLocalDbName()]).Rows;
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while get DataRow from local DB!", e);
                return downloadItems;
            }

            var deleteRows = new List<DataRow>();
            foreach (DataRow row in dataRows)
            {
                // Rows without a path are skipped but kept in the database; only rows whose file
                // is gone are removed.
                var appFilePath = Convert.ToString(row["App_File_Path"]);
                if (string.IsNullOrEmpty(appFilePath))
                {
                    continue;
                }

                if (!File.Exists(appFilePath))
                {
                    // Deletion is deferred until after the loop so the row collection isn't
                    // changed while it is being enumerated.
                    deleteRows.Add(row);
                    continue;
                }

                DownloadStatusItem downloadItem = GetDownloadItemFromDataRow(row);
                if (downloadItem == null)
                {
                    AStoreLogger.Information(string.Format("[AStoreLocalDataEngine] Failed to extract DownloadStatusItem from {0}.", appFilePath));
                    continue;
                }

                // A purchase-history match only ever sets UpdateYn; GetDownloadItemFromDataRow
                // starts every item at false.
                if (IsUpdatedItem(downloadItem))
                {
                    downloadItem.UpdateYn = true;
                }
                // Both counters run before the filter checks, so they cover every valid row and
                // not just the ones shown. For example, with the NotInstalled filter, updateCount
                // still counts installed items that can be updated.
                if (downloadItem.UpdateYn)
                {
                    updateCount++;
                }
                if (downloadItem.Status == SideLoadingStatus.NotInstalled)
                {
                    notInstalledCount++;
                }

                if (args.Filter == AStoreMyDownFilter.NotInstalled && downloadItem.Status != SideLoadingStatus.NotInstalled)
                {
                    continue;
                }

                if (args.Filter == AStoreMyDownFilter.ReadToUpdate && !downloadItem.UpdateYn)
                {
                    continue;
                }

                // Dimming is computed only for rows that pass the filter; active downloads added
                // below keep whatever IsDimmed they already carry unless isAllDimmed is set.
                downloadItem.IsDimmed = IsDimmedStatus(downloadItem, deviceGrpID, imei, devicePlatformVer);
                tempDownloadList.Add(downloadItem);
            }

            foreach (DataRow row in deleteRows)
            {
                _localDbManager.DeleteWithDataRow(row);
            }

            // Adds in-progress downloads that have no database row yet. The duplicate check is a
            // linear scan by Key, so n rows and m active items cost up to n×m comparisons.
            foreach (DownloadStatusItem dItem in DownloadManager.GetAllItemList(DownloadManagerType.DownloadStatus))
            {
                if (AStoreUtil.IsActiveItem(dItem.Status) == true)
                {
                    bool isDuplicate = false;
                    for (int i = 0; i < tempDownloadList.Count; ++i)
                    {
                        if ((tempDownloadList[i] as DownloadStatusItem).Key == dItem.Key)
                        {
                            isDuplicate = true;
                            break;
                        }
                    }

                    if (isDuplicate == false)
                    {
                        tempDownloadList.Add(dItem);
                    }
                }
            }

            // Any other sort value keeps database order, with the appended active downloads at the
            // end.
            switch (args.Sort)
            {
                case AStoreMyDownSort.RecentlyDownloaded:
                    tempDownloadList.Sort(new RecentlyDownloadedComparer());
                    break;
                case AStoreMyDownSort.Alphabetical:
                    tempDownloadList.Sort(new AlphabeticalComparer());
                    break;
                case AStoreMyDownSort.RecentlyUpdated:
                    tempDownloadList.Sort(new RecentlyUpdatedComparer());
                    break;
                default:
                    break;
            }

            AStoreLogger.Information("[AStoreLocalDataEngine] sort is complete.");

            dicStatusInfo = new Dictionary<string, SideLoadingStatus>();
            dicDownloadValueInfo = new Dictionary<string, double>();
            dicErrorMsgInfo = new Dictionary<string, string>();
            // Takes a snapshot of live state keyed by item Key. If two manager items share a Key,
            // the second Add on dicStatusInfo throws before the other two dictionaries are
            // touched, so the first item's status, value and error stay together.
            foreach (DownloadStatusItem item in DownloadManager.GetAllItemList(DownloadManagerType.DownloadStatus))
            {
                try
                {
                    dicStatusInfo.Add(item.Key, item.Status);
                    dicDownloadValueInfo.Add(item.Key, item.DownloadValue);
                    dicErrorMsgInfo.Add(item.Key, item.ErrorMsg);
                }
                catch { }
            }

            foreach (DownloadStatusItem downloadItem in tempDownloadList)
            {
                // isAllDimmed forces IsDimmed but leaves DimmedStatus as IsDimmedStatus set it.
                if (isAllDimmed == true)
                    downloadItem.IsDimmed = true;

                // An item with no live entry raises KeyNotFoundException on the first lookup,
                // which is swallowed, so it keeps the status read from the database.
                if (dicStatusInfo != null && dicStatusInfo.Count > 0)
                {
                    try
                    {
                        downloadItem.Status = dicStatusInfo[downloadItem.Key];
                        downloadItem.DownloadValue = dicDownloadValueInfo[downloadItem.Key];
                        downloadItem.ErrorMsg = dicErrorMsgInfo[downloadItem.Key];
                    }
                    catch { }
                }

                downloadItems.Downloads.Add(downloadItem);
            }

            // The counts come from the row loop only, so active downloads merged from
            // DownloadManager are not included.
            downloadItems.UpdateCount = updateCount;
            downloadItems.NotInstalledCount = notInstalledCount;

            return downloadItems;
        }

        /// <summary>
        /// Runs the same per-row status and update checks as RefreshLocalData, without filtering,
        /// dimming or building a list. The two counts therefore match what RefreshLocalData reports
        /// for the same data and history. A null history gives 0 and 0 and leaves
        /// _purchaseHistoryList unchanged.
        /// </summary>
        public void RefreshUpdateNotInstalledCount(out int updateCount, out int notInstalledCount, XDocument purchaseHistoryXDoc)
        {
            updateCount = 0;
            notInstalledCount = 0;

            if (purchaseHistoryXDoc == null)
            {
                return;
            }

            _purchaseHistoryList = AStoreModelParsingUtil.ParsingPurchaseProductList(purchaseHistoryXDoc);
            // The data set is not loaded here if absent, so callers need LocalDataSet already
            // loaded; otherwise the null access throws to the caller.
            var dataRows = (_localDbManager.LocalDataSet.Tables[AStoreLocalDataEngineUtil.GetLocalDbName()]).Rows;
            var deleteRows = new List<DataRow>();
            foreach (DataRow row in dataRows)
            {
                var appFilePath = Convert.ToString(row["App_File_Path"]);
                if (string.IsNullOrEmpty(appFilePath))
                {
                    continue;
                }

                if (!File.Exists(appFilePath))
                {
                    deleteRows.Add(row);
                    continue;
                }

                DownloadStatusItem downloadItem = GetDownloadItemFromDataRow(row);
                if (downloadItem == null)
                {
                    AStoreLogger.Information(string.Format("[AStoreLocalDataEngine] Failed to extract DownloadStatusItem from {0}.", appFilePath));
                    continue;
                }

                if (IsUpdatedItem(downloadItem))
                {
                    downloadItem.UpdateYn = true;
                }
                if (downloadItem.UpdateYn)
                {
                    updateCount++;
                }
                if (downloadItem.Status == SideLoadingStatus.NotInstalled)
                {
                    notInstalledCount++;
                }
            }
        }

        /// <summary>
        /// Checks are tried in order, and the first one that holds sets both the return value and
        /// item.DimmedStatus. deviceGroupId must not be null, since Equals is called on it.
        /// </summary>
        public bool IsDimmedStatus(DownloadStatusItem item, string deviceGroupId, string deviceImei, string devicePlatformVer)
        {
            bool bDimmed = false;

            // Reset first so that an item refreshed again does not keep a reason from an earlier
            // device.
            item.DimmedStatus = AStoreItemDimmedStatus.None;

            // An empty group ID is treated as no device connected.
            if (deviceGroupId.Equals(string.Empty))
            {
                bDimmed = true;
                item.DimmedStatus = AStoreItemDimmedStatus.DeviceNotConnected;
            }
            else if (deviceGroupId != string.Empty && item.AvailableDevice.Contains(deviceGroupId) == false)
            {
                // Both converters store AvailableDevice as a single string, so this is a substring
                // test: group "AB" counts as supported by a value of "XABY".
                bDimmed = true;
                item.DimmedStatus = AStoreItemDimmedStatus.NotCompatible;
            }
            else if (false == AStoreDeviceEngineUtil.IsWindowsMobileDevice()
                && AStoreDeviceEngineUtil.ComparePlatfromVersion(item.PlatformVer, devicePlatformVer) == 0)
            {
                // The platform-version check is skipped for Windows Mobile devices; for others,
                // the item is dimmed when ComparePlatfromVersion returns 0.
                bDimmed = true;
                item.DimmedStatus = AStoreItemDimmedStatus.NotCompatiblePlatformVer;
            }
            else
            {
                // Both IMEIs are clipped the same way before comparing, so values differing only
                // in what GetClippedIMEI drops count as the same device.
                var clippedItemIMEI = AStoreDeviceEngineUtil.GetClippedIMEI(item.Imei);
                var clippedDeviceIMEI = AStoreDeviceEngineUtil.GetClippedIMEI(deviceImei);

                // Only installed items are tied to a device; a not-installed item on a compatible
                // device stays enabled.
                if (item.Status == SideLoadingStatus.Installed && clippedItemIMEI != clippedDeviceIMEI)
                {
                    bDimmed = true;
                    item.DimmedStatus = AStoreItemDimmedStatus.InstalledOtherDevice;
                }
                else
                {
                    bDimmed = false;
                }
            }

            return bDimmed;
        }

        /// <summary>
        /// Marks the local .app file behind item as installed on the device with the given IMEI,
        /// then returns a fresh item built from the rewritten file. It returns null for a null
        /// item, when no .app file path equals item.AppPath, or on any exception.
        /// </summary>
        public DownloadStatusItem UpdateStatusToInstalled(DownloadStatusItem item, string imei)
        {
            DownloadStatusItem updateItem = null;
            if (item == null)
            {
                return updateItem;
            }

            try
            {
                foreach (string appFilePath in Directory.GetFiles(_localStorage, "*.app"))
                {
                    // This is an exact ordinal match on the full path, so differences in case or
                    // separators leave the item unmatched.
                    if (!appFilePath.Equals(item.AppPath))
                    {
                        continue;
                    }

                    AStoreAppFileInfo appInfo = GetAppFileInfo(appFilePath, true);
                    // If the app is already installed, the caller's own item is returned unchanged
                    // and nothing is written.
                    if (appInfo.installComplete == 1)
                    {
                        return item;
                    }

                    appInfo.installComplete = 1;
                    // The 14-digit stamp has the same length as the "00000000000000" placeholder
                    // stored for uninstalled apps.
                    appInfo.installDate = DateTime.Now.ToString("yyyyMMddHHmmss");
                    appInfo.installDevIMEI = imei;

                    // The raw content is extracted before CreateAppFile is called with the file's
                    // base name. The database row is updated from appInfo only after that.
                    var rawPath = AStoreLocalDataEngineUtil.GetRawPath(appInfo.FilePath);
                    appInfo.ExtractOriginalFile(rawPath);

                    var newAppName = Path.GetFileNameWithoutExtension(appInfo.FilePath);
                    appInfo.CreateAppFile(newAppName);

                    _localDbManager.UpdateDataRowFromAppInfo(appInfo);
                    updateItem = GetDownloadItemFromAppInfo(appInfo);

                    // A sideloading item keeps its Sideloading status instead of the Installed
                    // status read back from the file, so an in-progress transfer is still shown as
                    // one.
                    if (item.Status == SideLoadingStatus.Sideloading)
                    {
                        updateItem.Status = item.Status;
                    }
                    break;
                }
                AStoreLogger.Information(string.Format("[AStoreLocalDataEngine] {0} app status is changed to INSTALLED successfully!", item.ProductName));

            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while update app status to installed.", e);
                updateItem = null;
            }

            return updateItem;
        }

#region Local Methods

        /// <summary>
        /// Builds the file-info record for a download from a DownloadStatusItem and returns null if
        /// any step throws.
        /// </summary>
        AStoreAppFileInfo GetAppFileInfoFromItem(DownloadStatusItem item)
        {
            AStoreAppFileInfo appInfo = new AStoreAppFileInfo();
            try
            {
                appInfo.productID = item.ProductId;
                appInfo.AppID = item.AppId;
                appInfo.downloadDate = item.DownloadDate;
                appInfo.title = item.ProductName;
                // The file name is the download date string followed directly by the product ID,
                // with no separator.
                appInfo.FileName = appInfo.downloadDate + appInfo.productID;
                int maxNum = 0;
                // When other apps share the title, a number one above the maxNum reported by
                // CountAppWithSameName is appended: with maxNum 2, "Name" becomes "Name (3)".
                int sameNameAppCount = CountAppWithSameName(appInfo, out maxNum);
                if (sameNameAppCount > 0)
                {
                    appInfo.title = appInfo.title + string.Format(" ({0})", maxNum + 1);
                }

                appInfo.category = item.CategoryName;
                appInfo.sellerID = item.SellerName;
                appInfo.sellingPrice = item.SellingPrice;
                appInfo.version = item.Version;
                appInfo.AppVersion = item.AppVersion;
                // This is a single-entry list; GetDownloadItemFromAppInfo and
                // CheckLocalDataValidationWithDB read only index 0.
                appInfo.supportedModels = new ArrayList(1);
                appInfo.supportedModels.Add(item.AvailableDevice);
                appInfo.reserveString1 = item.ContentImgSmall;
                appInfo.ShopID = item.OrderID;

                appInfo.targetPlatform = item.ApplType.ToString();
                // reserveString1 holds the small image reference and is the source of the
                // thumbnail bytes.
                appInfo.Thumbnail = AStoreLocalDataEngineUtil.GetThumbnailArray(appInfo.reserveString1);

                var clippedImei = AStoreDeviceEngineUtil.GetClippedIMEI(item.Imei);
                // An empty or all-zero clipped IMEI means the app was never installed, so
                // placeholder values with installComplete 0 are stored.
                if (clippedImei.Equals(string.Empty) || clippedImei.Equals("000000000000000"))
                {
                    appInfo.installDate = "00000000000000";
                    appInfo.installDevIMEI = "000000000000000";
                    appInfo.installComplete = 0;
                }
                else
                {
                    // Six zeros are appended as the time part, so an eight-digit InstallDate
                    // becomes a 14-digit stamp like the one UpdateStatusToInstalled writes.
                    appInfo.installDate = item.InstallDate + "000000";
                    appInfo.installDevIMEI = item.Imei;
                    appInfo.installComplete = 1;
                }

                appInfo.installURL = string.Empty;
                appInfo.LCID = 0;
                appInfo.rate = 0;
                appInfo.ageLimit = 0;
                appInfo.FileSize = 0;
                appInfo.normalPrice = string.Empty;
                appInfo.releaseDate = "00000000000000";
                appInfo.RealAppSize = item.RealAppSize;
                appInfo.PlatformVer = item.PlatformVer;
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while get AStoreAppFileInfo from DownloadStatusItem.", e);
                appInfo = null;
            }
            return appInfo;
        }

        /// <summary>
        /// Maps one local database row to an item by column name. A missing column or failed
        /// conversion logs the error and returns null, and the refresh loops skip that row.
        /// </summary>
        DownloadStatusItem GetDownloadItemFromDataRow(DataRow row)
        {
            DownloadStatusItem item = new DownloadStatusItem();

            try
            {
                item.AppPath = row["App_File_Path"].ToString();
                item.CategoryName = row["Category"].ToString();
                item.UpdateYn = false;
                item.DownloadDate = row["Download_Date"].ToString();
                item.ContentImgSmall = string.Empty;
                item.FileSize = row["App_File_Size"].ToString();
                item.RealAppSize = row["Real_App_Size"].ToString();
                item.ProductId = row["Product_ID"].ToString();
                item.AppId = row["App_ID"].ToString();
                item.ProductName = row["Title"].ToString();
                item.SellerName = row["Seller_ID"].ToString();
                item.SellingPrice = row["Selling_Price"].ToString();
                // The thumbnail path is the app file path plus ".img", the same naming
                // ExtractThumbnailImg uses when it writes the file.
                item.ContentImgSmall = row["App_File_Path"].ToString() + ".img";
                // Install_Complete is read as a boolean; true maps to Installed, and anything else
                // to NotInstalled.
                item.Status = (Convert.ToBoolean(row["Install_Complete"]) == true) ? SideLoadingStatus.Installed : SideLoadingStatus.NotInstalled;
                // Application_Type holds the enum name as text; any unrecognised name, including
                // an empty one, falls back to Native_App.
                if (row["Application_Type"].ToString() == AStoreApplType.Native_Widget.ToString())
                {
                    item.ApplType = AStoreApplType.Native_Widget;
                }
                else if (row["Application_Type"].ToString() == AStoreApplType.Java_App.ToString())
                {
                    item.ApplType = AStoreApplType.Java_App;
                }
                else if (row["Application_Type"].ToString() == AStoreApplType.Agent_App.ToString())
                {
                    item.ApplType = AStoreApplType.Agent_App;
                }
                else if (row["Application_Type"].ToString() == AStoreApplType.Theme_App.ToString())
                {
                    item.ApplType = AStoreApplType.Theme_App;
                }
                else
                {
                    item.ApplType = AStoreApplType.Native_App;
                }
                item.Version = row["Version"].ToString();
                item.AppVersion = row["App_Version"].ToString();
                item.EMailID = row["User_ID"].ToString();
                item.InstallDate = row["Install_Date"].ToString();
                item.AvailableDevice = row["Supported_Device"].ToString();
                item.Imei = row["IMEI"].ToString();
                item.OrderID = row["Order_ID"].ToString();
                item.IsHashed = Convert.ToBoolean(row["Is_Hashed_App"]);
                item.IsHacked = Convert.ToBoolean(row["Is_Hacked_App"]);
                item.LocalDataVer = Convert.ToInt32(row["Local_Data_Version"]);
                item.PlatformVer = Convert.ToString(row["Platform_Version"]);
                // SetUniqueKey is called only after every field has been assigned.
                item.SetUniqueKey();
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while convert DataRow to DownloadStatusItem!", e);
                item = null;
            }

            return item;
        }

        /// <summary>
        /// Performs the same mapping as GetDownloadItemFromDataRow but from a parsed .app file, and
        /// also writes the thumbnail file when it is missing. It returns null on any exception, for
        /// example an empty supportedModels list or a null ShopID.
        /// </summary>
        DownloadStatusItem GetDownloadItemFromAppInfo(AStoreAppFileInfo info)
        {
            DownloadStatusItem item = new DownloadStatusItem();
            try
            {
                item.AppPath = info.FilePath;
                item.CategoryName = info.category;
                item.UpdateYn = false;
                item.DownloadDate = info.downloadDate;
                item.ContentImgSmall = info.reserveString1;
                item.FileSize = info.FileSize.ToString();
                item.RealAppSize = info.RealAppSize;
                item.ProductId = info.productID;
                item.AppId = info.AppID;
                item.ProductName = info.title;
                item.SellerName = info.sellerID;
                item.SellingPrice = info.sellingPrice;
                item.ContentImgSmall = info.FilePath + ".img";
                // ExtractThumbnailImg repeats this existence check itself, so this guard only
                // saves the call.
                if (!File.Exists(item.ContentImgSmall))
                {
                    ExtractThumbnailImg(info);
                }
                item.Status = (info.installComplete == 1) ? SideLoadingStatus.Installed : SideLoadingStatus.NotInstalled;
                if (info.targetPlatform == AStoreApplType.Native_Widget.ToString())
                {
                    item.ApplType = AStoreApplType.Native_Widget;
                }
                else if (info.targetPlatform == AStoreApplType.Java_App.ToString())
                {
                    item.ApplType = AStoreApplType.Java_App;
                }
                else if (info.targetPlatform == AStoreApplType.Agent_App.ToString())
                {
                    item.ApplType = AStoreApplType.Agent_App;
                }
                else if (info.targetPlatform == AStoreApplType.Theme_App.ToString())
                {
                    item.ApplType = AStoreApplType.Theme_App;
                }
                else
                {
                    item.ApplType = AStoreApplType.Native_App;
                }
                item.Version = info.version;
                item.AppVersion = info.AppVersion;
                item.EMailID = info.EMailID;
                // A null installDate becomes an empty string; the other fields are copied as they
                // are.
                item.InstallDate = info.installDate == null ? "" : info.installDate;
                item.AvailableDevice = info.supportedModels[0] as string;
                item.Imei = info.installDevIMEI;

                // With no ShopID, the order ID is the 19 characters after the last '=' in
                // installURL. For example, a URL ending "=1234567890123456789" yields those
                // digits. Fewer than 19 characters after the '=' throws, and nineteen zeros are
                // used instead. With no '=' at all, LastIndexOf gives -1, so the first 19
                // characters are taken.
                if (info.ShopID.Equals(string.Empty))
                {
                    try
                    {
                        item.OrderID = info.installURL.Substring(info.installURL.LastIndexOf('=') + 1, 19);
                    }
                    catch (ArgumentOutOfRangeException e)
                    {
                        AStoreLogger.Warning(string.Format("[AStoreLocalDataEngine] {0}, The installURL have incorrect value. (installURL : {1})\n{2}",
                            e.Message, info.installURL, e.StackTrace));
                        item.OrderID = "0000000000000000000";
                    }
                }
                else
                {
                    item.OrderID = info.ShopID;
                }

                item.IsHashed = info.IsHashed;
                item.IsHacked = info.IsHacked;
                item.LocalDataVer = info.LocalDataVer;
                item.PlatformVer = info.PlatformVer;
                item.SetUniqueKey();
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while convert AStoreAppInfo to DownloadStatusItem!", e);
                item = null;
            }

            return item;
        }

        /// <summary>
        /// Scans every file in _localStorage and removes leftovers; the first exception stops the
        /// rest of the scan.
        /// </summary>
        void DeleteTemporaryFiles()
        {
            string fileExt = string.Empty;
            string fileName = string.Empty;
            try
            {
                foreach (string filePath in Directory.GetFiles(_localStorage))
                {
                    FileInfo info = new FileInfo(filePath);
                    fileExt = Path.GetExtension(filePath);
                    fileName = Path.GetFileName(filePath);
                    // Files whose name contains this marker are spared while less than 31 days old
                    // by UTC creation time. Older ones go through the checks below like any other
                    // file.
                    if (fileName.Contains("_@_!_+_"))
                    {
                        TimeSpan span = DateTime.UtcNow - info.CreationTimeUtc;
                        if (span.Days < 31)
                            continue;
                    }

                    // .app files smaller than 100 bytes are removed.
                    if (fileExt == ".app" && info.Length < 100)
                    {
                        if (AStoreLocalDataEngineUtil.DeleteFile(filePath))
                        {
                            AStoreLogger.Information(string.Format("[AStoreLocalDataEngine] {0} file was removed - too small size file.",
                                Path.GetFileName(filePath)));
                        }
                    }
                    else if (fileExt == ".app" && fileExt == ".img" || info.Length == 0)
                    {
                        // This branch is reached by zero-length files that aren't .app files. All
                        // of them are deleted except the local database's own .db3 file, whose
                        // name is matched case-insensitively.
                        if (!((fileExt == ".db3") && filePath.ToLower().Contains(AStoreLocalDataEngineUtil.GetLocalDbName().ToLower() + ".db3")))
                        {
                            AStoreLocalDataEngineUtil.DeleteFile(filePath);
                        }
                    }
                    else if (fileExt == ".img" && !File.Exists(filePath.Substring(0, filePath.Length - 4)))
                    {
                        // An .img file is removed when nothing exists at its path minus the last
                        // four characters, so "x.app.img" is kept only while "x.app" exists.
                        AStoreLocalDataEngineUtil.DeleteFile(filePath);
                    }
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while delete temporary files.", e);
            }
        }

        /// <summary>
        /// Writes info.Thumbnail to the app path plus ".img" only if that file doesn't exist yet. A
        /// null thumbnail leaves an empty file, which DeleteTemporaryFiles later removes as
        /// zero-length. Errors are logged rather than thrown, and the stream is closed in finally.
        /// </summary>
        void ExtractThumbnailImg(AStoreAppFileInfo info)
        {
            var thumbnailPath = info.FilePath + ".img";
            if (!File.Exists(thumbnailPath))
            {
                FileStream fStream = null;
                try
                {
                    // FileShare.Delete lets other code delete the file while this stream holds it
                    // open.
                    fStream = new FileStream(thumbnailPath, FileMode.Create, FileAccess.Write, FileShare.Delete);

                    byte[] data = info.Thumbnail;
                    if (data != null)
                    {
                        fStream.Write(data, 0, data.Length);
                    }
                }
                catch (Exception e)
                {
                    AStoreLogger.Error(string.Format("[AStoreLocalDataEngine] An exception has occurred while extract thumbnail image from local .img file : {0}!", thumbnailPath), e);
                }
                finally
                {
                    if (fStream != null)
                        fStream.Close();
                }
            }
        }

        /// <summary>
        /// Compares each parsed .app field with the matching database column as a string. It
        /// returns true only if every field matches, and otherwise logs an error and returns false.
        /// </summary>
        bool CheckLocalDataValidationWithDB(AStoreAppFileInfo fileInfo, DataRow row)
        {
            if (
                fileInfo.ageLimit.ToString() == row["Age_Limit"].ToString()
                && fileInfo.AppID == row["App_ID"].ToString()
                && fileInfo.AppVersion == row["App_Version"].ToString()
                && fileInfo.category == row["Category"].ToString())
            {
                // installComplete is converted to a bool first, so any non-zero value becomes
                // "True" and can equal the text of the Install_Complete column.
                if (
                    Convert.ToBoolean(fileInfo.installComplete).ToString() == row["Install_Complete"].ToString()
                    && fileInfo.installDate == row["Install_Date"].ToString()
                    && fileInfo.installDevIMEI == row["IMEI"].ToString())
                {
                    if (
                        fileInfo.LocalDataVer.ToString() == row["Local_Data_Version"].ToString()
                        && fileInfo.PlatformVer == row["Platform_Version"].ToString()
                        && fileInfo.productID == row["Product_ID"].ToString()
                        && fileInfo.sellerID == row["Seller_ID"].ToString()
                        && fileInfo.ShopID == row["Order_ID"].ToString()
                        && fileInfo.supportedModels[0].ToString() == row["Supported_Device"].ToString()
                        && fileInfo.title == row["Title"].ToString()
                        && fileInfo.EMailID == row["User_ID"].ToString()
                        && fileInfo.version == row["Version"].ToString())
                    {
                        return true;
                    }
                }
            }

            AStoreLogger.Error(string.Format("[AStoreLocalDataEngine] Local data info of {0} does not match with DB data info!", fileInfo.title));
            return false;
        }

        /// <summary>
        /// Reports whether the purchase history lists this product and order with UpdateYN true; it
        /// returns false when no history has been parsed yet.
        /// </summary>
        bool IsUpdatedItem(DownloadStatusItem item)
        {
            if (_purchaseHistoryList == null)
            {
                return false;
            }

            foreach (PurchaseProduct purchaseProductItem in _purchaseHistoryList.PurchaseProducts)
            {
                string id = purchaseProductItem.ProductID;
                string oId = purchaseProductItem.OrderID;
                bool isUpdatePossible = false;
                // bool.TryParse accepts only "true" or "false" in any letter case, so values like
                // "Y" or "1" leave isUpdatePossible false.
                bool.TryParse(purchaseProductItem.UpdateYN, out isUpdatePossible);

                // Both product ID and order ID must match, so a purchase of the same product under
                // another order ID is judged separately.
                if (isUpdatePossible == true && id == item.ProductId && oId == item.OrderID)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion
    }
}
