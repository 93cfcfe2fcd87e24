/*
 * Keeps the My Downloads list in step with the local download folder, where each stored app is a
 * .app file with a .img thumbnail beside it. GetLocalData reads every .app file through
 * AppFileInfo and turns it into a DownloadStatusItem with GetDownloadItemFromAppInfo. It then
 * marks updates from purchase history, filters, dims, sorts and copies live status from
 * DownloadStatusViewModel. InsertAppToLocalData, UpdateAppToLocalData and UpdateStatusToInstalled
 * write .app files, and ExtractPackage unpacks one into a platform package. Insert and extract do
 * their file work on a BackgroundWorker and report back through a callback. Construction and
 * Dispose both remove leftover files from the folder.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using CalleVex.Common.Data;
using CalleVex.Common.Util;
using CalleVex.Widget.AStore.Controllers.Commons;
using static CalleVex.Widget.AStore.Controllers.Commons.DownloadManager;
using CalleVex.Widget.AStore.Controllers.Utils;
using CalleVex.Widget.AStore.Models;

#endregion

namespace CalleVex.Widget.AStore.Controllers.Engines
{
    /// <summary>
    ///     This class is a data engine class for AStore.
    /// </summary>
    public sealed class AStoreLocalDataEngine
    {
        #region Members

        /// <summary>
        /// Download folder, read from the registry once when the engine is created. Every scan,
        /// write and cleanup in this class works only in this folder: Directory.GetFiles is called
        /// without a search option, so subfolders are not searched.
        /// </summary>
        private readonly string _localStorage = RegistryManager.GetDownloadAppFolderPath();
        /// <summary>
        /// Total size in megabytes from the last GetLocalData call, rounded to two places like
        /// DownloadStatusItems.TotalSize.
        /// </summary>
        private double _totalSize;

        #endregion

        #region Constructor / Destructor

        /// <summary>
        /// Cleans the folder before anything reads it, so a scan right after construction doesn't
        /// meet undersized .app files or thumbnails whose .app is gone.
        /// </summary>
        public AStoreLocalDataEngine ()
        {
            DeleteTemporaryFiles();
            AStoreLogger.Information("AStoreLocalDataEngine is created.");
        }

        /// <summary>
        /// The finalizer only logs; file cleanup happens in the constructor and in Dispose, not
        /// here.
        /// </summary>
        ~AStoreLocalDataEngine ()
        {
            AStoreLogger.Information("AStoreLocalDataEngine is destroyed.");
        }

        /// <summary>
        ///     Dispose is a function to explicitly frees up any resources used.
        /// </summary>
        public void Dispose ()
        {
            // Runs the same cleanup as the constructor, which also deletes package files left
            // beside the .app files by ExtractPackage or UpdateStatusToInstalled.
            DeleteTemporaryFiles();
        }

        #endregion

        #region GetLocalData

        /// <summary>
        ///     GetLocalData function is to initialize of My download screen.
        /// </summary>
        /// <returns> AStoreDisplayData is DownloadItems. </returns>
        public DownloadStatusItems GetLocalData ()
        {
            // With no purchase history, no item gets flagged as updatable.
            return GetLocalData(null);
        }

        /// <summary>
        ///     GetLocalData function is to initialize of My download screen.
        /// </summary>
        /// <returns> AStoreDisplayData is DownloadItems. </returns>
        public DownloadStatusItems GetLocalData (XDocument purchaseHistoryXDoc)
        {
            // Defaults are all items, newest download first and an empty search text. The empty
            // text matches every title, because every string contains the empty string.
            return GetLocalData(purchaseHistoryXDoc, new AStoreMyDownloadsArgs(AStoreMyDownFilter.All,
                                                                               AStoreMyDownSort.RecentlyDownloaded,
                                                                               string.Empty));
        }

        /// <summary>
        ///     GetLocalData function is to initialize of My download screen.
        /// </summary>
        /// <returns> AStoreDisplayData is DownloadItems. </returns>
        public DownloadStatusItems GetLocalData (XDocument purchaseHistoryXDoc, AStoreMyDownloadsArgs args)
        {
            // Without device info every item ends up dimmed, since IsDimmedStatus dims whenever
            // the device group is empty.
            return GetLocalData(purchaseHistoryXDoc, args, null, false);
        }

        /// <summary>
        ///     GetLocalData function is to initialize of My download screen.
        /// </summary>
        /// <returns> AStoreDisplayData is DownloadItems. </returns>
        public DownloadStatusItems GetLocalData (XDocument purchaseHistoryXDoc, AStoreMyDownloadsArgs args,
                                                 AStoreDeviceInfo info, bool isAllDimmed)
        {
            // A null device is turned into empty group and IMEI strings rather than null, because
            // IsDimmedStatus calls Equals on the group id and would throw on null.
            if (null == info)
            {
                return GetLocalData(purchaseHistoryXDoc, args, string.Empty, string.Empty, isAllDimmed);
            }
            return GetLocalData(purchaseHistoryXDoc, args, info.DeviceGroup, info.IMEI, isAllDimmed);
        }

        /// <summary>
        ///     GetLocalData function is to initialize of My download screen.
        /// </summary>
        /// <returns> AStoreDisplayData is DownloadItems. </returns>
        public DownloadStatusItems GetLocalData (XDocument purchaseHistoryXDoc, AStoreMyDownloadsArgs args,
                                                 string deviceID, string imei, bool isAllDimmed)
        {
            // totalCnt and totalSize count only the .app files that pass the filters; the
            // in-progress items appended later add to neither.
            var totalCnt = 0;
            var totalSize = 0.0;

            var itemsForSort = new ArrayList();
            var aStoreDisplayData = new DownloadStatusItems();

            Dictionary<string, SideLoadingStatus> currentItemDictionary = null;
            Dictionary<string, double> currentDownloadValueDictionary = null;
            Dictionary<string, string> currentErrorMsgDictionary = null;

            try
            {
                // The XDocument is turned into its string form and loaded into an XmlDocument, so
                // the SelectSingleNode XPath lookups below can run on it. If that parse fails, the
                // history is dropped and the scan goes on with no update flags.
                var purchaseHistoryXmlDoc = new XmlDocument();
                if (purchaseHistoryXDoc != null)
                {
                    try
                    {
                        purchaseHistoryXmlDoc.LoadXml(purchaseHistoryXDoc.ToString());
                    }
                    catch
                    {
                        purchaseHistoryXDoc = null;
                        AStoreLogger.Information("[AStoreLocalDataEngine] Failed to parsing purchaseHistoryList.as!");
                    }
                }

                // Each .app file in the folder becomes at most one list entry, in the order
                // Directory.GetFiles returns them.
                foreach (var file in Directory.GetFiles(_localStorage, "*.app"))
                {
                    // Hashing is requested here. If the file vanished or can't be read, info is
                    // null, GetDownloadItemFromAppInfo then fails inside its own catch and returns
                    // null, and the file is skipped below.
                    var info = GetAppFileInfo(file, true);
                    var item = GetDownloadItemFromAppInfo(info); //! Important. Get DownloadStatusItem object from AppFileInfo.
                    if (item == null)
                    {
                        AStoreLogger.Information(
                            string.Format("[AStoreLocalDataEngine] Failed to extract DownloadStatusItem from {0}.", file));
                        continue;
                    }

                    #region Check Updated App

                    // An item is marked updatable when some purchaseProduct child has updateYn
                    // equal to the text true and the same productId and orderId as the item. The
                    // first match also replaces the item's thumbnail field with the history's
                    // contentImgSmall.
                    if (purchaseHistoryXDoc != null)
                    {
                        XmlNode purchaseListNode = purchaseHistoryXmlDoc.SelectSingleNode("result/purchaseHistoryList");
                        if (purchaseListNode == null)
                        {
                            // A history without result/purchaseHistoryList counts as an error: the
                            // exception lands in the outer catch and the whole call returns null.
                            throw new NullReferenceException();
                        }

                        foreach (var product in purchaseListNode.ChildNodes)
                        {
                            var product1 = product as XmlNode;
                            // The conditions run left to right, so updateYn, productId and orderId
                            // are read only from purchaseProduct nodes. A purchaseProduct missing
                            // one of them makes SelectSingleNode return null and the next access
                            // throw, so the whole call returns null through the outer catch.
                            if (product1 != null &&
                                (product1.Name.Equals("purchaseProduct") &&
                                 product1.SelectSingleNode("updateYn").InnerText.Equals("true")) &&
                                ((product1.SelectSingleNode("productId").InnerText.Equals(item.ProductId) &&
                                  product1.SelectSingleNode("orderId").InnerText.Equals(item.OrderID))))
                            {
                                // UpdateYn set here drives the ReadToUpdate filter below and the
                                // first tie-break in RecentlyUpdatedComparer.
                                item.UpdateYn = true;
                                item.ContentImgSmall = product1.SelectSingleNode("contentImgSmall").InnerText;
                                break;
                            }
                        }
                    }

                    #endregion

                    #region Filter processing

                    // Not installed or Ready To Update
                    if (args.Filter == AStoreMyDownFilter.NotInstalled &&
                        item.Status == SideLoadingStatus.Installed)
                    {
                        continue;
                    }

                    // ReadToUpdate keeps only items flagged from purchase history, so without a
                    // history it yields an empty list.
                    if (args.Filter == AStoreMyDownFilter.ReadToUpdate && !item.UpdateYn)
                    {
                        continue;
                    }

                    // Case-insensitive title search done by upper-casing both sides: the search
                    // text cal keeps the title Calendar. A null SearchStr throws, and the call
                    // returns null.
                    if (!info.title.ToUpper().Contains(args.SearchStr.ToUpper()))
                    {
                        continue;
                    }

                    #endregion

                    #region Calculate Dimmed class

                    // Dimming is worked out before sorting, because every comparer puts undimmed
                    // items ahead of dimmed ones.
                    item.IsDimmed = IsDimmedStatus(item, deviceID, imei);

                    #endregion

                    // info.FileSize is in bytes here; it is turned into megabytes only after the
                    // loop.
                    itemsForSort.Add(item);
                    totalCnt++;
                    totalSize += info.FileSize;
                }

                // Items in DownloadStatusViewModel with Ready or Download status are appended
                // without the filter, search or dimming steps and without adding to the count or
                // size. Items flagged UpdateYn are not appended.
                foreach (var item in DownloadStatusViewModel.DownloadStatusItems)
                {
                    if (item.Status == SideLoadingStatus.Ready || item.Status == SideLoadingStatus.Download)
                    {
                        if (!item.UpdateYn)
                        {
                            itemsForSort.Add(item);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure in the scan, including a missing folder or malformed history, gives
                // null rather than a partial list, so callers must handle a null result.
                AStoreLogger.Error("[AStoreLocalDataEngine] Exception is occured while load app from local storage.");
                AStoreLogger.Information(e.StackTrace + "\r\n" + e.Message);
                AStoreLogger.Information("[AStoreLocalDataEngine] GetLocalData() is end.");
                return null;
            }

            #region Sorting

            // Any other Sort value leaves the list in scan order, followed by the appended
            // in-progress items.
            switch (args.Sort)
            {
                case AStoreMyDownSort.RecentlyDownloaded:
                    itemsForSort.Sort(new RecentlyDownloadedComparer());
                    break;

                case AStoreMyDownSort.Alphabetical:
                    itemsForSort.Sort(new AlphabeticalComparer());
                    break;

                case AStoreMyDownSort.RecentlyUpdated:
                    itemsForSort.Sort(new RecentlyUpdatedComparer());
                    break;
            }
            AStoreLogger.Information("[AStoreLocalDataEngine] sort is complete.");

            #endregion

            aStoreDisplayData.TotalCount = totalCnt;
            // Bytes become megabytes with two decimals through decimal rounding: 3,000,000 bytes
            // is 2.861 MB and is stored as 2.86.
            totalSize = (double)Math.Round(
                Convert.ToDecimal(totalSize / 1048576d), 2);
            aStoreDisplayData.TotalSize = totalSize;
            _totalSize = totalSize;


            #region Item Status Copy. (For maintain item status during refresh list.)

            // item status copy
            currentItemDictionary = new Dictionary<string, SideLoadingStatus>();
            currentDownloadValueDictionary = new Dictionary<string, double>();
            currentErrorMsgDictionary = new Dictionary<string, string>();
            // Takes a snapshot of the live Status, DownloadValue and ErrorMsg per Key from the
            // view model, so a list rebuilt from .app files keeps what the UI currently shows. The
            // three Adds share one try: a duplicate Key throws on the first Add, so the first
            // view-model entry with that Key wins in all three dictionaries.
            foreach (var downloadStatusItem in DownloadStatusViewModel.DownloadStatusItems)
            {
                try
                {
                    currentItemDictionary.Add(downloadStatusItem.Key, downloadStatusItem.Status);
                    currentDownloadValueDictionary.Add(downloadStatusItem.Key, downloadStatusItem.DownloadValue);
                    currentErrorMsgDictionary.Add(downloadStatusItem.Key, downloadStatusItem.ErrorMsg);
                }
                catch
                {
                }
            }

            #endregion

            foreach (DownloadStatusItem itemData in itemsForSort)
            {
                // isAllDimmed is applied after sorting, so the order still follows the per-device
                // dimming while every row is shown dimmed.
                if (isAllDimmed)
                {
                    itemData.IsDimmed = true;
                }

                #region Set CurrentStatus

                // An empty view model leaves the values read from the .app files. An item whose
                // Key isn't in the snapshot throws on the first lookup and keeps its own values.
                // Since the dictionaries are filled together, an item gets all three copied values
                // or none.
                if (currentItemDictionary != null && currentItemDictionary.Count != 0)
                {
                    try
                    {
                        itemData.Status = currentItemDictionary[itemData.Key];
                        itemData.DownloadValue = currentDownloadValueDictionary[itemData.Key];
                        itemData.ErrorMsg = currentErrorMsgDictionary[itemData.Key];
                    }
                    catch
                    {
                    }
                }

                #endregion

                aStoreDisplayData.Downloads.Add(itemData);
            }

            // Downloads holds the sorted rows; TotalCount can be lower than their number, because
            // in-progress items are not counted.
            return aStoreDisplayData;
        }

        #endregion

        #region GetLocalSingleItem / IsDimmedStatus / ExtractPackage

        /// <summary>
        /// Parses .app files in turn until one yields a DownloadStatusItem whose Key equals key,
        /// and returns null if none does. doHash is passed through to AppFileInfo for every file
        /// read.
        /// </summary>
        public DownloadStatusItem GetLocalSingleItem (string key, bool doHash = true)
        {
            foreach (var file in Directory.GetFiles(_localStorage, "*.app"))
            {
                var info = GetAppFileInfo(file, doHash);
                if (info == null)
                {
                    continue;
                }
                var item = GetDownloadItemFromAppInfo(info);
                if (item != null && item.Key.Equals(key))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// An item is dimmed unless the device group is known and equals the item's
        /// AvailableDevice, and, for an installed item, the IMEI equals the one it was installed
        /// on. Example: with group G, an item for G installed on another IMEI is dimmed, while the
        /// same item not yet installed is not.
        /// </summary>
        public bool IsDimmedStatus (DownloadStatusItem item, string deviceGroupId, string deviceImei)
        {
            var isDimmed = false;

            if (deviceGroupId.Equals(string.Empty))
            {
                isDimmed = true;
            }
            else if (!deviceGroupId.Equals(string.Empty) && !item.AvailableDevice.Equals(deviceGroupId))
            {
                isDimmed = true;
            }
            else if (item.Status == SideLoadingStatus.Installed && !item.Imei.Equals(deviceImei))
            {
                isDimmed = true;
            }
            else
            {
                isDimmed = false;
            }

            return isDimmed;
        }

        /// <summary>
        ///     Extract app package(*.zip>*.oap)
        /// </summary>
        /// <param name="item"> DownloadStatusItem </param>
        /// <param name="platform"> Device platform type </param>
        /// <param name="callback"> The function to be called by main thread after push install. </param>
        public void ExtractPackage (DownloadStatusItem item, AStorePlatformType platform, Action<string> callback)
        {
            try
            {
                // A missing .app file is reported right away by calling the callback with an empty
                // string, the same value used for a failed extraction.
                if (!File.Exists(item.AppPath))
                {
                    AStoreLogger.Information(string.Format("[AStoreLocalDataEngine] File not exist - {0}", item.AppPath));
                    callback(string.Empty);
                    return;
                }

                var info = GetAppFileInfo(item.AppPath, false);
                // The target is the .app path minus its last four characters plus a platform
                // extension: ...\Game.app on Symbian becomes ...\Game.sis.
                var targetPath = GetRawPath(item.AppPath);
                var ext = string.Empty;

                switch (platform)
                {
                    case AStorePlatformType.Windows_Mobile:
                        ext = ".cab";
                        break;
                    case AStorePlatformType.Symbian:
                        ext = ".sis";
                        break;
                    case AStorePlatformType.Bada:
                        // Bada gets .wgt only when the stored targetPlatform string equals the
                        // Native_Widget enum name. Every other Bada type, and every platform not
                        // listed, gets .oap.
                        if (info.targetPlatform.Equals(AStoreApplType.Native_Widget.ToString()))
                            ext = ".wgt";
                        else
                            ext = ".oap";
                        break;
                    default:
                        ext = ".oap";
                        break;
                }
                AStoreLogger.Information(
                    string.Format("[AStoreLocalDataEngine] Extension of extract package is {0}.", ext));
                targetPath += ext;

                // Extraction runs on a BackgroundWorker, and its completion handler calls the
                // callback with the target path on success or an empty string on failure. An
                // exception thrown before RunWorkerAsync is only logged, and the callback isn't
                // called.
                var worker = new BackgroundWorker();
                worker.DoWork += extractBw_DoWork;
                worker.RunWorkerCompleted += extractBw_RunWorkerCompleted;

                var model = new ExtractModel(targetPath, info, callback);
                worker.RunWorkerAsync(model);
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] Exception is occured while extract app package.");
                AStoreLogger.Error(e.StackTrace + "\r\n" + e.Message);
            }
        }

        /// <summary>
        /// Runs on the worker thread. ExtractModel carries the target path, the AppFileInfo and the
        /// callback between the two handlers, and ret records the boolean ExtractOriginalFile
        /// returned.
        /// </summary>
        private void extractBw_DoWork (object sender, DoWorkEventArgs e)
        {
            var model = e.Argument as ExtractModel;
            model.ret = model.Info.ExtractOriginalFile(model.TargetPath);
            e.Result = model;
        }

        /// <summary>
        /// BackgroundWorker raises RunWorkerCompleted on the synchronization context that was
        /// current when RunWorkerAsync was called, so when the extraction is started from the UI
        /// thread the callback runs there.
        /// </summary>
        private void extractBw_RunWorkerCompleted (object sender, RunWorkerCompletedEventArgs e)
        {
            var model = e.Result as ExtractModel;

            // Callers can tell success from failure only by whether the string they receive is
            // empty.
            if (model.ret == false)
            {
                AStoreLogger.Information(string.Format("[AStoreLocalDataEngine] Failed to extract original package - {0}",
                                                       model.TargetPath));
                model.Callback(string.Empty);
                return;
            }

            model.Callback(model.TargetPath);
        }

        #endregion

        #region InsertAppToLocalData

        /// <summary>
        ///     InsertAppToLocalData function is to change a downloaded data(*.zip) to app(*.app) and save in global resource
        ///     folder.
        /// </summary>
        /// <param name="item"> item type is DownloadStatusItem. </param>
        public void InsertAppToLocalData (DownloadStatusItem item, string userID, string fullPath, Action<DownloadStatusItem> callback)
        {
            var info = new AppFileInfo();
            FileInfo tempFileInfo = null;

            try
            {
                tempFileInfo = new FileInfo(fullPath);
                // A download under 512 bytes is treated as unusable: it is deleted and the
                // callback gets null at once. A missing file skips this check, fails at the
                // FileStream below, and the catch reports that as null as well.
                if (tempFileInfo != null && File.Exists(fullPath) && tempFileInfo.Length < 512)
                {
                    try
                    {
                        tempFileInfo.Delete();
                    }
                    catch
                    {
                    }

                    AStoreLogger.Error("[AStoreLocalDataEngine] Download file size is too small. Check 1-time URL issue.");
                    callback(null);
                    return;
                }

                // GetAppFileInfoFromItem downloads the thumbnail on this thread and picks a title
                // not yet used by the same product. If it returns null, the next line throws and
                // the callback gets null.
                info = this.GetAppFileInfoFromItem(item);
                info.userID = userID;
                var fs = new FileStream(fullPath, FileMode.Open, FileAccess.Read);
                // The size is stored in bytes; GetDownloadItemFromAppInfo divides by 1048576 when
                // it displays this value.
                info.FileSize = fs.Length;
                fs.Close();

                // Extract only thumbnail image before insert
                ExtractThumbnailImg(info);

                // CreateAppFile runs on the worker thread; insertBw_RunWorkerCompleted then builds
                // the DownloadStatusItem and passes it, or null, to the callback.
                var worker = new BackgroundWorker();
                worker.DoWork += insertBw_DoWork;
                worker.RunWorkerCompleted += insertBw_RunWorkerCompleted;

                var model = new InsertModel(info, fullPath, callback);
                worker.RunWorkerAsync(model);
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] Exception is occured while insert app to local storage.");
                AStoreLogger.Error(e.StackTrace + "\r\n" + e.Message);
                callback(null);
            }
        }

        private void insertBw_DoWork (object sender, DoWorkEventArgs e)
        {
            var ret = false;
            var model = e.Argument as InsertModel;

            // CreateAppFile gets the download's file name with its extension, taken from the last
            // backslash-separated part of FullPath. On failure the downloaded file is deleted,
            // with delete errors ignored, and ret tells the completion handler to report null.
            ret = model.Info.CreateAppFile(GetFilename(model.FullPath));

            if (ret == false)
            {
                AStoreLogger.Error(
                    string.Format("[AStoreLocalDataEngine] Failed to create .app file from {0}.", model.FullPath));

                try
                {
                    File.Delete(model.FullPath);
                }
                catch
                {
                }
                model.ret = false;
            }
            else
            {
                model.ret = true;
            }

            e.Result = model;
        }

        private void insertBw_RunWorkerCompleted (object sender, RunWorkerCompletedEventArgs e)
        {
            var model = e.Result as InsertModel;
            DownloadStatusItem item = null;

            if (model.ret == false)
            {
                model.Callback(item);
                return;
            }

            // The item is read back from the same AppFileInfo that the worker thread wrote out.
            item = GetDownloadItemFromAppInfo(model.Info);

            // If that conversion fails, both the download and FullPath plus .app are deleted, with
            // errors ignored, before the callback gets null.
            if (item == null)
            {
                try
                {
                    File.Delete(model.FullPath);
                    File.Delete(model.FullPath + ".app");
                }
                catch
                {
                }
                model.Callback(item);
                return;
            }

            // The callback runs before the success line is logged.
            model.Callback(item);
            AStoreLogger.Information("[AStoreLocalDataEngine] Succeed to insert app to local storage.");
        }

        #endregion insertAppToLocalData

        #region UpdateAppToLocalData

        /// <summary>
        ///     UpdateAppToLocalData function is to change .app data that downloaded from update.
        /// </summary>
        /// <param name="item"> item type is DownloadStatusItem. </param>
        public DownloadStatusItem UpdateAppToLocalData (DownloadStatusItem item)
        {
            // Returns the rebuilt item, or null when no stored .app has the same OrderID and
            // ProductId, when writing the new file fails, or on any exception.
            var newItemData = new DownloadStatusItem();
            var totalSize = string.Empty;

            try
            {
                const bool doHash = false;
                var appPath = FindAppFromLocalDataForUpdate(item.OrderID, item.ProductId);
                if (string.IsNullOrEmpty(appPath)) return null;

                // Only version and download date come from the incoming item; every other stored
                // field, install state included, carries over from the old .app file.
                var updateAppInfo = GetAppFileInfo(appPath, doHash);
                updateAppInfo.version = item.Version;
                updateAppInfo.downloadDate = item.DownloadDate;

                // The new .app file takes the name of the incoming item's path, not the old
                // file's name. The old .app file is deleted only after the new one is written.
                if (!updateAppInfo.CreateAppFile(GetRawFilename(item.AppPath)))
                {
                    AStoreLogger.Error(string.Format("[AStoreLocalDataEngine] Failed to create .app file for {0}.",
                                                     appPath));
                    return null;
                }

                // The paths are compared without regard to case. When the new file was written to
                // the same path as the old one, deleting the old path would remove the fresh file,
                // so the delete is skipped.
                if (!string.Equals(appPath, updateAppInfo.FilePath, StringComparison.OrdinalIgnoreCase))
                {
                    DeleteAppFromLocalData(appPath, out totalSize);
                }

                //Get downloadStatusItem from AppFileInfo.
                newItemData = GetDownloadItemFromAppInfo(updateAppInfo);
                // DownloadValue comes from the incoming item; everything else comes from the file
                // just written. A null conversion result throws here and ends in the catch with
                // null.
                newItemData.DownloadValue = item.DownloadValue;

                AStoreLogger.Information(string.Format("[AStoreLocalDataEngine] {0} app is updated successfully!",
                                                       newItemData.ProductName));
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] Exception is occured while update app from local storage.");
                AStoreLogger.Error(e.StackTrace + "\r\n" + e.Message);
                newItemData = null;
            }

            return newItemData;
        }

        #endregion updateAppToLocalData

        #region UpdateStatusToInstalled

        /// <summary>
        ///     UpdateStatusToInstalled is a function to change a install status.
        /// </summary>
        /// <param name="item"> item type is DownloadStatusItem. </param>
        public DownloadStatusItem UpdateStatusToInstalled (DownloadStatusItem item, string imei)
        {
            // A null item returns null without touching the folder.
            if (item == null) return null;

            DownloadStatusItem newItemData = null;

            try
            {
                // Looks for the .app file whose path equals item.AppPath exactly, using a
                // case-sensitive string comparison. If none matches, newItemData stays null and
                // the method returns null after writing the success log line.
                foreach (var fileFullPath in Directory.GetFiles(_localStorage, "*.app"))
                {
                    if (fileFullPath.Equals(item.AppPath))
                    {
                        var info = GetAppFileInfo(fileFullPath, true);

                        // If the item is already installed, the stored file is left alone and the
                        // incoming item is returned as it is, even when imei differs from the
                        // stored one.
                        if (info.installComplete == 1)
                        {
                            return item;
                        }

                        var updateInfo = info;
                        updateInfo.installComplete = 1;
                        // The install date uses the 14-digit yyyyMMddHHmmss form, the same form
                        // GetAppFileInfoFromItem pads shorter install dates to.
                        updateInfo.installDate = DateTime.Now.ToString("yyyyMMddHHmmss");
                        updateInfo.installDevIMEI = imei;

                        // Extracts the packaged file to the .app path without its extension, then
                        // calls CreateAppFile with the bare file name. For example, ...\Game.app
                        // gives the target ...\Game and then the name Game.
                        var targetPath = GetRawPath(updateInfo.FilePath);
                        info.ExtractOriginalFile(targetPath);

                        targetPath = GetRawFilename(updateInfo.FilePath);
                        updateInfo.CreateAppFile(targetPath);

                        newItemData = GetDownloadItemFromAppInfo(updateInfo);

                        break;
                    }
                }

                AStoreLogger.Information(
                    string.Format("[AStoreLocalDataEngine] {0} app status is changed to INSTALLED successfully!",
                                  item.ProductName));
            }
            catch (Exception e)
            {
                AStoreLogger.Error(
                    "[AStoreLocalDataEngine] Exception is occured while update app status to installed.");
                AStoreLogger.Error(e.StackTrace + "\r\n" + e.Message);
                newItemData = null;
            }

            return newItemData;
        }

        #endregion

        #region DeleteAppFromLocalData

        /// <summary>
        /// totalSize is always set to an empty string. Only the .app file is deleted; its .img
        /// thumbnail is removed later by DeleteTemporaryFiles once its .app is gone.
        /// </summary>
        public bool DeleteAppFromLocalData (DownloadStatusItem item, out string totalSize)
        {
            return DeleteAppFromLocalData(item.AppPath, out totalSize);
        }

        /// <summary>
        /// Deletes extracted package files and .xml files, chosen by their last four characters
        /// compared without regard to case, and leaves .app and .img files. A file that can't be
        /// deleted is logged and skipped.
        /// </summary>
        public void DeleteTempPackageFiles ()
        {
            string fileExtension;
            foreach (var fileFullPath in Directory.GetFiles(_localStorage))
            {
                fileExtension = fileFullPath.Substring(fileFullPath.Length - 4).ToLower();
                if (fileExtension.Equals(".oap") || fileExtension.Equals(".wgt") || fileExtension.Equals(".sis") ||
                    fileExtension.Equals(".cab") || fileExtension.Equals(".xml"))
                {
                    try
                    {
                        File.Delete(fileFullPath);
                    }
                    catch
                    {
                        AStoreLogger.Error(
                            string.Format("[AStoreLocalDataEngine] Failed to remove temporary package file - {0}",
                                          fileFullPath));
                    }
                }
            }
        }

        #endregion

        #region DeleteTemporaryFiles

        /// <summary>
        ///     Delete incomplete or noisy temporary file.
        /// </summary>
        private void DeleteTemporaryFiles ()
        {
            var ext = string.Empty;
            try
            {
                FileInfo info;
                // Three rules are checked in order for each file. An .app under 100 bytes is
                // deleted; any file that is neither .app nor .img, or is empty, is deleted; an
                // .img whose .app (the same path minus .img) is missing is deleted. Example:
                // Game.app and Game.app.img stay, while Game.oap, an empty Game.app.img, or
                // Game2.app.img without Game2.app are removed.
                foreach (var fileFullPath in Directory.GetFiles(_localStorage))
                {
                    info = new FileInfo(fileFullPath);
                    ext = fileFullPath.Substring(fileFullPath.Length - 4).ToLower();
                    if (ext.Equals(".app") && info.Length < 100) // if length is under 100byte, then *.app files are invalid.
                    {
                        try
                        {
                            File.Delete(fileFullPath);
                            AStoreLogger.Information(
                                string.Format("[AStoreLocalDataEngine] {0} file was removed - too small size file.",
                                              GetFilename(fileFullPath)));
                        }
                        catch
                        {
                            AStoreLogger.Information(string.Format("[AStoreLocalDataEngine] Failed to remove {0}",
                                                                   GetFilename(fileFullPath)));
                        }
                        continue;
                    }
                    if ((!ext.Equals(".app") && !ext.Equals(".img")) || info.Length == 0)
                    {
                        try
                        // if packaging error occured empty *.img, *.(sis / cab / oap / wgt) files remain.
                        {
                            File.Delete(fileFullPath);
                        }
                        catch
                        {
                            AStoreLogger.Information(string.Format("[AStoreLocalDataEngine] Failed to remove {0}",
                                                                   GetFilename(fileFullPath)));
                        }

                        continue;
                    }
                    if (ext.Equals(".img") && !File.Exists(fileFullPath.Substring(0, fileFullPath.Length - 4)))
                    {   // if *.app file removed, .img file that created at data extraction should be removed.
                        try
                        {
                            File.Delete(fileFullPath);
                        }
                        catch
                        {
                            AStoreLogger.Information(string.Format("[AStoreLocalDataEngine] Failed to remove {0}",
                                                                   GetFilename(fileFullPath)));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A missing folder or any other error ends the cleanup early and is only logged,
                // so neither the constructor nor Dispose fails because of it.
                AStoreLogger.Information(
                    "[AStoreLocalDataEngine] An exception is occured while delete temporary files.");
                AStoreLogger.Information(e.StackTrace + "\r\n" + e.Message);
            }
        }

        #endregion

        #region Extract app file information

        /// <summary>
        /// Returns null when the file doesn't exist or AppFileInfo throws while reading it; callers
        /// have to check for null before using the result.
        /// </summary>
        private AppFileInfo GetAppFileInfo (string fullPath, bool doHash)
        {
            AppFileInfo info = null;

            try
            {
                if (File.Exists(fullPath))
                    info = new AppFileInfo(fullPath, doHash);
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] Exception is occured while get app file info.");
                AStoreLogger.Error(e.StackTrace + "\r\n" + e.Message);
            }
            return info;
        }

        /// <summary>
        /// Builds the metadata for a new .app file from a finished download. Any exception, such as
        /// one from a null ProductName or Imei, is logged and gives null.
        /// </summary>
        private AppFileInfo GetAppFileInfoFromItem (DownloadStatusItem item)
        {
            var info = new AppFileInfo();

            try
            {
                info.productID = item.ProductId;
                info.downloadDate = item.DownloadDate;
                // Colons are replaced because the title becomes part of FileName, and ':' isn't
                // allowed in Windows file names. FileName is set before the duplicate suffix
                // below, so only title gets the suffix.
                info.title = item.ProductName.Replace(':', '_');
                info.FileName = info.downloadDate + info.title;
                var maxNum = 0;
                // When the same product is already stored under this title, the new title gets one
                // more than the highest (n) suffix found. Example: Game and Game (2) on disk give
                // a count of 2 and maxNum 2, so the new title is Game (3). With only Game on disk
                // the new title is Game (1). A count of -1 after an error leaves the title
                // unchanged.
                var sameNameCnt = CountAppWithSameName(info.title, info.productID, out maxNum);
                if (sameNameCnt > 0)
                {
                    info.title = info.title + string.Format(" ({0})", maxNum + 1);
                }
                info.category = item.CategoryName;
                info.sellerID = item.SellerName;
                info.sellingPrice = item.SellingPrice;
                info.version = item.Version;
                // A single supported model is stored, and GetDownloadItemFromAppInfo reads it back
                // as supportedModels[0].
                info.supportedModels = new ArrayList(1);
                info.supportedModels.Add(item.AvailableDevice);
                // reserveString1 holds the thumbnail URL, and ShopID holds the order id that
                // FindAppFromLocalDataForUpdate later matches on.
                info.reserveString1 = item.ContentImgSmall;
                info.ShopID = item.OrderID;
                info.targetPlatform = item.ApplType.ToString();
                // Downloads the thumbnail bytes over the network on the calling thread.
                info.Thumbnail = GetThumbnailArray(info.reserveString1);

                // A blank IMEI or the all-zero placeholder means not installed. InstallDate is
                // padded with "000000" to the same 14-digit yyyyMMddHHmmss form written by
                // UpdateStatusToInstalled; a date already 14 digits long is kept as it is.
                if (!item.Imei.Equals(string.Empty) && !item.Imei.Equals("000000000000000"))
                {
                    info.installDate = (item.InstallDate != null && item.InstallDate.Length == 14) ? item.InstallDate : item.InstallDate + "000000";
                    info.installDevIMEI = item.Imei;
                    info.installComplete = 1;
                }
                else
                {
                    info.installDate = "00000000000000";
                    info.installDevIMEI = "000000000000000";
                    info.installComplete = 0;
                }

                info.installURL = string.Empty;
                info.LCID = 0;
                info.rate = 0; // It has nothing
                info.ageLimit = 0; // It has nothing
                info.FileSize = 0; // It has nothing
                info.normalPrice = string.Empty; // It has nothing
                info.releaseDate = "00000000000000"; // It has nothing
                info.RealAppSize = item.RealAppSize;
            }
            catch (Exception e)
            {
                AStoreLogger.Error(
                    "[AStoreLocalDataEngine] Exception is occured while get AppFileInfo from DownloadStatusItem.");
                AStoreLogger.Error(e.StackTrace + "\r\n" + e.Message);
                info = null;
            }

            return info;
        }

        #endregion

        #region Private Members.

        /// <summary>
        /// Returns false when the file is missing or can't be deleted; totalSize stays empty in
        /// every case.
        /// </summary>
        private bool DeleteAppFromLocalData (string fullPath, out string totalSize)
        {
            totalSize = string.Empty;

            if (!File.Exists(fullPath))
            {
                AStoreLogger.Information(string.Format("[AStoreLocalDataEngine] File not exist - {0}", fullPath));
                return false;
            }

            try
            {
                File.Delete(fullPath);
            }
            catch
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] Exception is occured while delete app from local storage.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the path of the first .app file with the given order and product ids, or an
        /// empty string. A file whose info can't be read gives null here, the next line then
        /// throws, and the catch ends the search with the empty result.
        /// </summary>
        private string FindAppFromLocalDataForUpdate (string orderId, string productId)
        {
            AppFileInfo info;

            try
            {
                foreach (var fileFullPath in Directory.GetFiles(_localStorage, "*.app"))
                {
                    info = GetAppFileInfo(fileFullPath, false);
                    if (info.ShopID.Equals(orderId) && info.productID.Equals(productId))
                    {
                        AStoreLogger.Information(
                            string.Format("[AStoreLocalDataEngine] {0} is found from My Downloads to update!", productId));
                        return fileFullPath;
                    }
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] Exception is occured while find app from local storage for update.");
                AStoreLogger.Error(e.StackTrace + "\r\n" + e.Message);
            }

            return string.Empty;
        }

        /// <summary>
        /// Walks the .app files and stops at the first one whose AppFileInfo.FilePath equals the
        /// path it was read from, returning that info. It returns null when none matches or on an
        /// error.
        /// </summary>
        private AppFileInfo FindAppFromLocalData (string fullPath)
        {
            AppFileInfo info = null;

            try
            {
                foreach (var filePath in Directory.GetFiles(_localStorage, "*.app"))
                {
                    info = GetAppFileInfo(filePath, false);
                    if (info.FilePath.Equals(filePath))
                    {
                        AStoreLogger.Information(
                            string.Format("[AStoreLocalDataEngine] Find {0} from local storage.", filePath));
                        break;
                    }
                    info = null;
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] Exception is occured while find app from local storage.");
                AStoreLogger.Information(e.StackTrace + "\r\n" + e.Message);
            }
            return info;
        }

        /// <summary>
        /// Turns stored metadata into a list row. Any exception, including one from a null info,
        /// gives null, which GetLocalData and GetLocalSingleItem skip.
        /// </summary>
        private DownloadStatusItem GetDownloadItemFromAppInfo (AppFileInfo info)
        {
            var item = new DownloadStatusItem();

            try
            {
                item.AppPath = info.FilePath;
                item.CategoryName = info.category;
                item.UpdateYn = false;
                item.DownloadDate = info.downloadDate;
                item.ContentImgSmall = info.reserveString1;
                // The size is shown in megabytes with two decimals: 1,572,864 bytes gives 1.50.
                item.FileSize = string.Format("{0:0.00}", info.FileSize / 1048576d);
                item.RealAppSize = info.RealAppSize;
                item.ProductId = info.productID;
                item.ProductName = info.title;
                item.SellerName = info.sellerID;
                item.SellingPrice = info.sellingPrice;

                // The URL copied a few lines above is replaced by the local thumbnail path,
                // FilePath plus .img. If that file is missing, it is written from the stored
                // thumbnail bytes.
                item.ContentImgSmall = info.FilePath+".img";
                if(!File.Exists(item.ContentImgSmall))
                {
                    ExtractThumbnailImg(info);
                }

                // Only installComplete equal to 1 means Installed; any other value maps to
                // Unknown, which GetLocalData may then replace with the status from the view
                // model.
                item.Status = (info.installComplete == 1)
                                  ? SideLoadingStatus.Installed
                                  : SideLoadingStatus.Unknown;
                // targetPlatform is matched against the enum names as strings, and any other value
                // falls back to Native_App.
                if (info.targetPlatform.Equals(AStoreApplType.Native_Widget.ToString()))
                {
                    item.ApplType = AStoreApplType.Native_Widget;
                }
                else if (info.targetPlatform.Equals(AStoreApplType.Java_App.ToString()))
                {
                    item.ApplType = AStoreApplType.Java_App;
                }
                else if (info.targetPlatform.Equals(AStoreApplType.Agent_App.ToString()))
                {
                    item.ApplType = AStoreApplType.Agent_App;
                }
                else
                {
                    item.ApplType = AStoreApplType.Native_App;
                }
                item.Version = info.version;
                item.UserID = info.userID;
                item.InstallDate = info.installDate == null ? "" : info.installDate;
                // An empty supportedModels list throws here, and the whole conversion returns
                // null.
                item.AvailableDevice = info.supportedModels[0] as string;
                item.Imei = info.installDevIMEI;
                // With no stored order id, the id is taken from the install URL: the 19 characters
                // after its last '='. Example: ...?x=1234567890123456789 gives that 19-digit
                // string. Fewer than 19 characters after the '=' throws
                // ArgumentOutOfRangeException, and a fixed 19-character fallback is used. A URL
                // without '=' is read from index 0.
                if (info.ShopID.Equals(string.Empty))
                {
                    try
                    {
                        item.OrderID = info.installURL.Substring(info.installURL.LastIndexOf('=') + 1, 19);
                    }
                    catch (ArgumentOutOfRangeException argEx)
                    {
                        AStoreLogger.Warning(string.Format("[AStoreLocalDataEngine] {0}, " +
                                                           "The installURL have incorrect value. (installURL : {1})\n{2}",
                                                           argEx.Message, info.installURL, argEx.StackTrace));
                        item.OrderID = "0000000000000000000";
                    }
                }
                else
                {
                    item.OrderID = info.ShopID;
                }
                item.IsHashed = info.IsHashed;
                item.IsHacked = info.IsHacked;

                // Called after every field is set. GetLocalSingleItem and the status snapshot in
                // GetLocalData match items by the Key this call produces.
                item.SetUniqueKey();
            }
            catch (Exception e)
            {
                AStoreLogger.Error(string.Format("[AStoreLocalDataEngine] Catch the Exception : {0}\n{1}", e.Message,
                                                 e.StackTrace));
                item = null;
            }

            return item;
        }

        /// <summary>
        /// Drops the last four characters, which for .app, .img and similar names is the dot and
        /// the extension: ...\Game.app becomes ...\Game. Strings shorter than four characters give
        /// an empty string.
        /// </summary>
        private string GetRawPath (string path)
        {
            if (path.Length < 4) return string.Empty;
            return path.Substring(0, path.Length - 4);
        }

        /// <summary>
        /// Returns the last backslash-separated part without a four-character extension:
        /// C:\d\Game.app gives Game, and C:\d\README gives README. That last part must be at least
        /// four characters long, or the index check throws.
        /// </summary>
        private string GetRawFilename (string path)
        {
            if (path.Length < 4)
            {
                return string.Empty;
            }
            var tokens = path.Split(new[] { '\\' });
            var fileName = tokens[tokens.Length - 1];
            if (fileName[fileName.Length - 4].Equals('.'))
            {
                return fileName.Substring(0, fileName.Length - 4);
            }
            return fileName;
        }

        /// <summary>
        /// Returns the last backslash-separated part with its extension: C:\d\Game.zip gives
        /// Game.zip. Forward slashes are not treated as separators.
        /// </summary>
        private string GetFilename (string path)
        {
            if (path.Length < 4)
            {
                return string.Empty;
            }
            var tokens = path.Split(new[] { '\\' });
            var fileName = tokens[tokens.Length - 1];
            return fileName;
        }

        /// <summary>
        /// Writes the .img thumbnail beside the .app file only if it doesn't exist yet, so an
        /// existing thumbnail is never overwritten. With no thumbnail bytes an empty file is
        /// created, which DeleteTemporaryFiles later removes because it has zero length.
        /// FileShare.Delete lets another handle delete the file while it is open.
        /// </summary>
        private void ExtractThumbnailImg (AppFileInfo info)
        {
            var imagePath = info.FilePath + ".img";
            if (!File.Exists(imagePath))
            {
                try
                {
                    var fs = new FileStream(imagePath, FileMode.Create, FileAccess.Write, FileShare.Delete);

                    if (info.Thumbnail != null)
                        fs.Write(info.Thumbnail, 0, info.Thumbnail.Length);

                    fs.Close();
                }
                catch (Exception e)
                {
                    AStoreLogger.Error("[AStoreLocalDataEngine] Failed to create .img file!");
                    AStoreLogger.Error(e.StackTrace + "\r\n" + e.Message);
                }
            }
        }

        /// <summary>
        /// Downloads the thumbnail at the given URL. A WebException yields a zero-filled array of a
        /// fixed length instead. Any other failure, such as a null or malformed URL, is logged and
        /// gives null, and ExtractThumbnailImg then writes an empty .img.
        /// </summary>
        private byte[] GetThumbnailArray (string thumbnailUri)
        {
            var wc = new AStoreWebClient();
            byte[] thumbnailArray = null;

            try
            {
                thumbnailArray = wc.DownloadData(new Uri(thumbnailUri));
            }
            catch (System.Net.WebException)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] img URL is invalid! Return white thumbnail image.");
                thumbnailArray = new byte[18225];
            }
            catch (Exception e)
            {
                AStoreLogger.Error(
                    "[AStoreLocalDataEngine] Exception is occured while get thumbnail byte array data from img URL.");
                AStoreLogger.Error(e.StackTrace + "\r\n" + e.Message);
            }

            return thumbnailArray;
        }

        /// <summary>
        /// Counts .app files whose title contains productName and whose productID equals productId,
        /// and reports the largest number found in a trailing (n). Because the check uses Contains,
        /// a title Game Pro also counts toward Game. Each file is parsed without hashing, and any
        /// exception sets the count to -1.
        /// </summary>
        private int CountAppWithSameName (string productName, string productId, out int maxNum)
        {
            var cnt = 0;
            maxNum = 0;
            try
            {
                int maxNumNum;
                foreach (var fileFullPath in Directory.GetFiles(_localStorage))
                {
                    new FileInfo(fileFullPath);
                    var ext = fileFullPath.Substring(fileFullPath.Length - 4).ToLower();

                    if (ext.Equals(".app"))
                    {
                        var info = new AppFileInfo(fileFullPath, false);
                        if (info.title.Contains(productName) && info.productID.Equals(productId))
                        {
                            cnt++;
                            // Reads n from a title ending in ')': Game (12) loses its ')' and the
                            // text after the last '(' is parsed, giving 12. Text that isn't a
                            // number is ignored.
                            if (info.title[info.title.Length - 1].Equals(')'))
                            {
                                var titleStr = info.title.Remove(info.title.Length - 1, 1);
                                if (int.TryParse(titleStr.Substring(titleStr.LastIndexOf('(') + 1), out maxNumNum))
                                {
                                    if (maxNumNum > maxNum)
                                    {
                                        maxNum = maxNumNum;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] Exception is occured while count same named apps.");
                AStoreLogger.Error(e.StackTrace + "\r\n" + e.Message);
                cnt = -1;
            }
            return cnt;
        }

        #endregion

        #region comparer

        /// <summary>
        /// Comparers for ArrayList.Sort. In each of them undimmed items come first, because false
        /// compares below true.
        /// </summary>
        private class RecentlyDownloadedComparer : IComparer
        {
            int IComparer.Compare (object x, object y)
            {
                var b1 = (DownloadStatusItem)x;
                var b2 = (DownloadStatusItem)y;

                if (b1.IsDimmed == b2.IsDimmed)
                {
                    if (b1.DownloadDate.Equals(b2.DownloadDate))
                    {
                        return b1.ProductName.CompareTo(b2.ProductName);
                    }
                    // DownloadDate strings are compared in reverse, so the larger string comes
                    // first; equal dates fall back to ProductName in ascending order.
                    return b2.DownloadDate.CompareTo(b1.DownloadDate);
                }
                return b1.IsDimmed.CompareTo(b2.IsDimmed);
            }
        }

        /// <summary>
        /// Undimmed items come first, then ProductName in ascending order using the
        /// culture-sensitive string.CompareTo.
        /// </summary>
        private class AlphabeticalComparer : IComparer
        {
            int IComparer.Compare (object x, object y)
            {
                var b1 = (DownloadStatusItem)x;
                var b2 = (DownloadStatusItem)y;
                if (b1.IsDimmed == b2.IsDimmed)
                {
                    return b1.ProductName.CompareTo(b2.ProductName);
                }
                return b1.IsDimmed.CompareTo(b2.IsDimmed);
            }
        }

        private class RecentlyUpdatedComparer : IComparer
        {
            int IComparer.Compare (object x, object y)
            {
                var b1 = (DownloadStatusItem)x;
                var b2 = (DownloadStatusItem)y;
                if (b1.IsDimmed == b2.IsDimmed)
                {
                    if (b2.UpdateYn == b1.UpdateYn)
                    {
                        if (b1.DownloadDate.Equals(b2.DownloadDate))
                        {
                            return b1.ProductName.CompareTo(b2.ProductName);
                        }
                        return b2.DownloadDate.CompareTo(b1.DownloadDate);
                    }
                    // Within the same dimming, items with UpdateYn true come before the rest, then
                    // the larger DownloadDate string, then the name.
                    return b2.UpdateYn.CompareTo(b1.UpdateYn);
                }
                return b1.IsDimmed.CompareTo(b2.IsDimmed);
            }
        }

        /// <summary>
        /// Orders items the same way as RecentlyDownloadedComparer: undimmed first, then the larger
        /// DownloadDate string, then ProductName.
        /// </summary>
        private class DimmedComparer : IComparer
        {
            int IComparer.Compare (object x, object y)
            {
                var b1 = (DownloadStatusItem)x;
                var b2 = (DownloadStatusItem)y;

                if (b2.IsDimmed == b1.IsDimmed)
                {
                    if (b1.DownloadDate.Equals(b2.DownloadDate))
                    {
                        return b1.ProductName.CompareTo(b2.ProductName);
                    }
                    return b2.DownloadDate.CompareTo(b1.DownloadDate);
                }
                return b1.IsDimmed.CompareTo(b2.IsDimmed);
            }
        }

        #endregion
    }
}
