using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Threading;
using System.Xml.Linq;
using Evvinor.Plugin.AStore.Controllers.Commons;
using Evvinor.Plugin.AStore.Controllers.Engines.DeviceEngine;
using Evvinor.Plugin.AStore.Controllers.Utils;
using Evvinor.Plugin.AStore.Models;
using Evvinor.Plugin.AStore.Properties;
using Evvinor.UI.Dialogs;

namespace Evvinor.Plugin.AStore.Controllers.Engines.LocalDataEngine
{
    public sealed class AStoreLocalDataEngine
    {
        private AStoreLocalDbManager _localDbManager;
        private PurchaseProductList _purchaseHistoryList;

        private string _localStorage = Settings.Default.DefaultAppDownloadFolder;
        public AStoreLocalDataEngine()
        {
            try
            {
                // If the storage folder cannot be created, the engine cannot work, so construction
                // fails after logging and queueing a message box on the current dispatcher.
                if (!Directory.Exists(_localStorage))
                {
                    Directory.CreateDirectory(_localStorage);
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while create Quavilor Apps local storage!", e);
                Dispatcher.CurrentDispatcher.BeginInvoke((Action)delegate 
                {
                    EvvinorMessageBox.Show(string.Format("Cannot create {0}", _localStorage), "Critical Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                });
                // The message box is only queued, so it appears after this exception has unwound
                // the constructor.
                throw new Exception();
            }

            // Delete temporary package files in local storage
            DeleteTempPackageFiles();

            // Delete Temporary files
            DeleteTemporaryFiles();

            _localDbManager = new AStoreLocalDbManager();

            // On first run the database is rebuilt from the .app files already in storage, and the
            // flag is set only after that scan.
            if (!_localDbManager.IsExistLocalDB())
            {
                InitLocalDB();
                _localDbManager.SetExistDB();
            }

            try
            {
                // Startup check that every database row still has a readable .app file whose
                // embedded metadata agrees with the row.
                var dataRows = (_localDbManager.LocalDataSet.Tables[AStoreLocalDataEngineUtil.GetLocalDbName()]).Rows;

                // Check Validation of local data
                List<DataRow> deleteRows = new List<DataRow>();
                foreach (DataRow row in dataRows)
                {
                    var appPath = row["App_File_Path"].ToString();
                    var fileInfo = GetAppFileInfo(appPath, false);
                    // A row whose file is gone or cannot be parsed is dropped at once.
                    if (fileInfo == null)
                    {
                        _localDbManager.DeleteWithDataRow(row);
                        continue;
                    }

                    // Rows whose metadata disagrees with the file are collected first and removed
                    // after the loop, so the row collection is not changed while it is enumerated.
                    if (!CheckLocalDataValidationWithDB(fileInfo, row))
                    {
                        deleteRows.Add(row);
                    }
                }

                foreach (DataRow row in deleteRows)
                {
                    _localDbManager.DeleteWithDataRow(row);
                }

                AStoreLogger.Information("AStoreLocalDataEngine is created.");
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while check validation of local data!", e);
            }
        }

        /// <summary>
        /// Registers every readable .app file in storage. Files that cannot be parsed, or whose
        /// insert is refused by the database, are deleted so the folder and database stay in step.
        /// </summary>
        private void InitLocalDB()
        {
            foreach (string appFilePath in Directory.GetFiles(_localStorage, "*.app"))
            {
                var appInfo = GetAppFileInfo(appFilePath, false);
                if (appInfo == null)
                {
                    AStoreLocalDataEngineUtil.DeleteFile(appFilePath);
                }
                else
                {
                    bool ret = _localDbManager.InsertFromAppInfo(appInfo);
                    if (!ret)
                    {
                        AStoreLocalDataEngineUtil.DeleteFile(appInfo.FilePath);
                    }
                }
            }
        }

        ~AStoreLocalDataEngine()
        {
            AStoreLogger.Information("AStoreLocalDataEngine is destroyed.");
        }

        /// <summary>
        /// Closes the database before cleanup, so the folder scan runs with no open handle on the
        /// database file.
        /// </summary>
        public void Dispose()
        {
            _localDbManager.closeLocalDB();

            // Delete temporary package files in local storage
            DeleteTempPackageFiles();

            // Delete Temporary files
            DeleteTemporaryFiles();
        }

        /// <summary>
        /// Builds the My Downloads list. Local rows are filtered and marked dimmed, active
        /// downloads are merged in, the list is sorted, and live download status is copied over
        /// each item. Any failure reading the data set returns an empty result rather than
        /// throwing.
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

            _purchaseHistoryList = AStoreUtil.ParsingPurchaseProductList(purchaseHistoryXDoc);
            DataRowCollection dataRows = null;
            try
            {
                // The data set may have been released, so it is reloaded before its rows are read.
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
                var appFilePath = Convert.ToString(row["App_File_Path"]);
                // Rows without a path are skipped but kept, unlike rows whose file is missing.
                if (string.IsNullOrEmpty(appFilePath))
                {
                    continue;
                }

                // Rows whose file has disappeared are removed after the loop so the enumeration
                // stays valid.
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

                // The purchase history can mark an item as updatable even when the stored row does
                // not.
                if (IsUpdatedItem(downloadItem))
                {
                    downloadItem.UpdateYn = true;
                }
                // Both counts are taken before the filter below, so they always describe the whole
                // library, not just the visible page.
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

                // Dimming is decided per item here but can still be forced on for every item by
                // isAllDimmed further down.
                downloadItem.IsDimmed = IsDimmedStatus(downloadItem, deviceGrpID, imei, devicePlatformVer);
                tempDownloadList.Add(downloadItem);
            }

            foreach (DataRow row in deleteRows)
            {
                _localDbManager.DeleteWithDataRow(row);
            }

            // Active downloads not yet in the local database are shown too. Matching is by Key, so
            // an item already listed from the database is not added twice.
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

            // An unknown sort value leaves items in database order followed by merged downloads.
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
            // Add throws on a repeated key; the empty catch skips that entry, so the first
            // download-manager entry for a key wins.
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
                if (isAllDimmed == true)
                    downloadItem.IsDimmed = true;

                // Items without a download-manager entry throw KeyNotFoundException here; the
                // catch leaves their database-derived status in place.
                if (dicStatusInfo != null && dicStatusInfo.Count > 0)
                {
                    try
                    {
                        // Live status, progress and error text from the download manager take
                        // priority over what the database row says.
                        downloadItem.Status = dicStatusInfo[downloadItem.Key];
                        downloadItem.DownloadValue = dicDownloadValueInfo[downloadItem.Key];
                        downloadItem.ErrorMsg = dicErrorMsgInfo[downloadItem.Key];
                    }
                    catch { }
                }

                downloadItems.Downloads.Add(downloadItem);
            }

            downloadItems.UpdateCount = updateCount;
            downloadItems.NotInstalledCount = notInstalledCount;

            return downloadItems;
        }

        /// <summary>
        /// Same counting rules as RefreshLocalData, without building a list. A null purchase
        /// history yields zero for both counts.
        /// </summary>
        public void RefreshUpdateNotInstalledCount(out int updateCount, out int notInstalledCount, XDocument purchaseHistoryXDoc)
        {
            updateCount = 0;
            notInstalledCount = 0;

            if (purchaseHistoryXDoc == null)
            {
                return;
            }

            _purchaseHistoryList = AStoreUtil.ParsingPurchaseProductList(purchaseHistoryXDoc);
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
        /// Without hashing the lookup goes through the database; with hashing the .app file is
        /// reparsed, and the result must match both the path and the Key of the given item.
        /// </summary>
        public DownloadStatusItem GetDownloadItemFromLocalData(DownloadStatusItem item, bool doHash)
        {
            if (!doHash)
            {
                return FindDownloadItemFromLocalData(item);
            }

            foreach (string fullPath in Directory.GetFiles(_localStorage, "*.app"))
            {
                if (item.AppPath.Equals(fullPath))
                {
                    AStoreAppFileInfo appInfo = GetAppFileInfo(fullPath, doHash);
                    if (appInfo != null)
                    {
                        DownloadStatusItem chkItem = GetDownloadItemFromAppInfo(appInfo);
                        // The file size is copied from the caller's item rather than taken from
                        // the reparsed file.
                        chkItem.FileSize = item.FileSize;

                        if (chkItem.Key.Equals(item.Key) == true)
                            return chkItem;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Decides whether an item is greyed out and records why in DimmedStatus. The checks run in
        /// priority order and the first that applies wins: no device, unsupported model, platform
        /// version, then installed on another phone.
        /// </summary>
        public bool IsDimmedStatus(DownloadStatusItem item, string deviceGroupId, string deviceImei, string devicePlatformVer)
        {
            bool bDimmed = false;

            item.DimmedStatus = AStoreItemDimmedStatus.None;

            // An empty group ID means no phone is connected.
            if (deviceGroupId.Equals(string.Empty))
            {
                bDimmed = true;
                item.DimmedStatus = AStoreItemDimmedStatus.DeviceNotConnected;
            }
            else if (deviceGroupId != string.Empty && item.AvailableDevice.Contains(deviceGroupId) == false)
            {
                bDimmed = true;
                item.DimmedStatus = AStoreItemDimmedStatus.NotCompatible;
            }
            else if (false == AStoreDeviceEngineUtil.IsWindowsMobileDevice()
                && AStoreDeviceEngineUtil.ComparePlatfromVersion(item.PlatformVer, devicePlatformVer) == 0)
            {
                bDimmed = true;
                item.DimmedStatus = AStoreItemDimmedStatus.NotCompatiblePlatformVer;
            }
            else
            {
                // IMEIs are compared in clipped form, so two values differing only in the part
                // GetClippedIMEI drops count as the same phone.
                var clippedItemIMEI = AStoreDeviceEngineUtil.GetClippedIMEI(item.Imei);
                var clippedDeviceIMEI = AStoreDeviceEngineUtil.GetClippedIMEI(deviceImei);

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
        /// Writes the raw package out of the .app container to downloadPath synchronously. It
        /// returns false when the file is missing or extraction throws.
        /// </summary>
        public bool ExtractPackageLocal(DownloadStatusItem item, string downloadPath)
        {
            try
            {
                if (!File.Exists(item.AppPath))
                {
                    AStoreLogger.Information(string.Format("[AStoreLocalDataEngine] File not exist - {0}", item.AppPath));
                    return false;
                }

                var appInfo = GetAppFileInfo(item.AppPath, false);
                bool ret = appInfo.ExtractOriginalFile(downloadPath);

                return ret;
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while extract package!", e);
            }

            return false;
        }

        /// <summary>
        /// Extracts the raw package on a background worker. The callback receives the extracted
        /// path on success and an empty string on failure. If an exception is thrown before the
        /// worker starts, only a log entry is written and the callback is not called.
        /// </summary>
        public void ExtractPackage(DownloadStatusItem item, AStorePlatformType platform, Action<string> callback)
        {
            try
            {
                if (!File.Exists(item.AppPath))
                {
                    AStoreLogger.Information(string.Format("[AStoreLocalDataEngine] File not exist - {0}", item.AppPath));
                    callback(string.Empty);
                    return;
                }

                var appInfo = GetAppFileInfo(item.AppPath, false);
                var rawFileName = AStoreLocalDataEngineUtil.GetRawPath(item.AppPath);
                var rawFileExt = string.Empty;
                // The raw file extension is chosen by platform and, for Bada and SLP, by the app
                // type stored in the package. Unknown platforms fall back to .oap.
                switch (platform)
                {
                    case AStorePlatformType.Windows_Mobile:
                        {
                            rawFileExt = ".cab";
                        } break;
                    case AStorePlatformType.Symbian:
                        {
                            rawFileExt = ".sis";
                        } break;
                    case AStorePlatformType.Bada:
                        {
                            if (appInfo.targetPlatform == AStoreApplType.Native_Widget.ToString())
                            {
                                rawFileExt = ".wgt";
                            }
                            else
                            {
                                rawFileExt = ".oap";
                            }
                        } break;
                    case AStorePlatformType.SLP:
                        {
                            if (appInfo.targetPlatform == AStoreApplType.Native_Widget.ToString())
                            {
                                rawFileExt = ".wgt";
                            }
                            else if (appInfo.targetPlatform == AStoreApplType.Java_App.ToString())
                            {
                                rawFileExt = ".jar";
                            }
                            else
                            {
                                rawFileExt = ".deb";
                            }
                        } break;
                    default:
                        {
                            rawFileExt = ".oap";
                        } break;
                }
                AStoreLogger.Information(string.Format("[AStoreLocalDataEngine] Extension of extract package is {0}.", rawFileExt));

                rawFileName += rawFileExt;

                // The completion handler runs on the context that started the worker, so the
                // callback is delivered there.
                BackgroundWorker extractBw = new BackgroundWorker();
                extractBw.DoWork += new DoWorkEventHandler(extractBw_DoWork);
                extractBw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(extractBw_RunWorkerCompleted);
                ExtractModel extractModel = new ExtractModel(rawFileName, appInfo, callback);
                extractBw.RunWorkerAsync(extractModel);
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] Exception is occured while extract app package.", e);
            }
        }

        /// <summary>
        /// Wraps a freshly downloaded raw package into an .app file on a background worker, then
        /// registers it in the database. The callback gets the new item and whether the database
        /// insert succeeded, or null and false on failure.
        /// </summary>
        public void InsertAppToLocalData(DownloadStatusItem item, string emailID, string fullPath, Action<DownloadStatusItem, bool> callback)
        {
            try
            {
                FileInfo rawFileInfo = new FileInfo(fullPath);
                // Any download under 512 bytes is treated as a failed download, not a package, and
                // is deleted before the callback reports failure.
                if (rawFileInfo != null && File.Exists(fullPath) && rawFileInfo.Length < 512)
                {
                    try
                    {
                        rawFileInfo.Delete();
                    }
                    catch {}

                    AStoreLogger.Error("[AStoreLocalDataEngine] Download file size is too small. Check 1-time URL issue.");
                    callback(null, false);
                    return;
                }

                var info = GetAppFileInfoFromItem(item);
                // A missing account is stored under the fixed guest ID so the User_ID column is
                // never empty.
                info.EMailID = string.IsNullOrEmpty(emailID) ? "ospguestid" : emailID;

                using (var fStream = new FileStream(fullPath, FileMode.Open, FileAccess.Read))
                {
                    info.FileSize = fStream.Length;
                }

                BackgroundWorker insertBw = new BackgroundWorker();
                insertBw.DoWork += new DoWorkEventHandler(insertBw_DoWork);
                insertBw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(insertBw_RunWorkerCompleted);
                InsertModel model = new InsertModel(info, fullPath, callback);
                insertBw.RunWorkerAsync(model);
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while insert app to local storage.", e);
                callback(null, false);
            }
        }

        /// <summary>
        /// Rewrites the stored .app file of an existing purchase, found by order ID and product ID,
        /// with the new version and download date, then updates its database row. It returns null
        /// when no stored file matches.
        /// </summary>
        public DownloadStatusItem UpdateAppToLocalData(DownloadStatusItem item)
        {
            var updateItem = new DownloadStatusItem();
            try
            {
                string oldAppPath = FindAppFromLocalDataForUpdate(item.OrderID, item.ProductId);
                if (string.IsNullOrEmpty(oldAppPath))
                    return null;

                AStoreAppFileInfo fileInfo = GetAppFileInfo(oldAppPath, false);
                fileInfo.version = item.Version;
                fileInfo.AppVersion = item.AppVersion;
                fileInfo.downloadDate = item.DownloadDate;

                // The path must end in .app before the extension is stripped; otherwise the
                // stripping would drop the package's own extension. For example, "x.oap" becomes
                // "x.oap.app", and the name passed on is "x.oap".
                if (Path.GetExtension(item.AppPath).ToLower() != ".app")
                {
                    item.AppPath = item.AppPath + ".app";
                }

                fileInfo.CreateAppFile(Path.GetFileNameWithoutExtension(item.AppPath));
                // The database row is updated from the item, so the item must carry the path of
                // the rewritten file first.
                item.AppPath = fileInfo.FilePath;

                _localDbManager.UpdateDataRowFromDownloadItem(item);

                updateItem = GetDownloadItemFromAppInfo(fileInfo);
                updateItem.DownloadValue = item.DownloadValue;

                AStoreLogger.Information(string.Format("[AStoreLocalDataEngine] {0} app is updated successfully!", updateItem.ProductName));
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while update app from local storage.", e);
                updateItem = null;
            }

            return item;
        }

        /// <summary>
        /// Marks the stored package as installed on the given phone by rewriting its .app file and
        /// database row. An already installed package returns the caller's item unchanged, and null
        /// is returned when no file matches or an error occurs.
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
                    if (!appFilePath.Equals(item.AppPath))
                    {
                        continue;
                    }

                    AStoreAppFileInfo appInfo = GetAppFileInfo(appFilePath, true);
                    if (appInfo.installComplete == 1)
                    {
                        return item;
                    }

                    appInfo.installComplete = 1;
                    // Install dates use the 14-digit yyyyMMddHHmmss form, the same width as the
                    // placeholder in GetAppFileInfoFromItem.
                    appInfo.installDate = DateTime.Now.ToString("yyyyMMddHHmmss");
                    appInfo.installDevIMEI = imei;

                    // The raw package is extracted first because CreateAppFile rebuilds the .app
                    // container from it.
                    var rawPath = AStoreLocalDataEngineUtil.GetRawPath(appInfo.FilePath);
                    appInfo.ExtractOriginalFile(rawPath);

                    var newAppName = Path.GetFileNameWithoutExtension(appInfo.FilePath);
                    appInfo.CreateAppFile(newAppName);

                    _localDbManager.UpdateDataRowFromAppInfo(appInfo);
                    updateItem = GetDownloadItemFromAppInfo(appInfo);

                    // An item still sideloading keeps that status so the list does not show it as
                    // finished early.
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

        /// <summary>
        /// Removes the package, its thumbnail and its database row. The row is removed even if
        /// deleting the file fails.
        /// </summary>
        public void DeleteAppFromLocalData(DownloadStatusItem item)
        {
            if (!AStoreLocalDataEngineUtil.DeleteFile(item.AppPath))
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] Exception has occurred while delete app from local storage.");
            }

            AStoreLocalDataEngineUtil.DeleteFile(item.AppPath + ".img");

            _localDbManager.DeleteWithKey(item.OrderID, item.ProductId);
        }

        /// <summary>
        /// Deletes the raw packages and side files left from extraction. .app and .img files are
        /// not touched, and a failure on one file does not stop the rest.
        /// </summary>
        public void DeleteTempPackageFiles()
        {
            foreach (string fileName in Directory.GetFiles(_localStorage))
            {
                try
                {
                    var fileExt = Path.GetExtension(fileName).ToLower();
                    if (fileExt == ".oap" || fileExt == ".wgt" || fileExt == ".cab"
                        || fileExt == ".deb" || fileExt == ".apk" || fileExt == ".jar"
                        || fileExt == ".sis" || fileExt == ".xml" || fileExt == ".png")
                    {
                        if (!AStoreLocalDataEngineUtil.DeleteFile(fileName))
                        {
                            AStoreLogger.Error(string.Format("[AStoreLocalDataEngine] Failed to remove temporary package file - {0}", fileName));
                        }
                    }
                }
                catch (Exception e)
                {
                    AStoreLogger.Error(string.Format("[AStoreLocalDataEngine] An exception has occurred while delete temporary package file : {0}", fileName), e);
                }
            }
        }

        #region Local Methods

        /// <summary>
        /// Returns null when the file is missing or cannot be parsed, never throwing. Callers treat
        /// null as an unusable package.
        /// </summary>
        AStoreAppFileInfo GetAppFileInfo(string fullPath, bool doHash)
        {
            AStoreAppFileInfo appInfo = null;
            try
            {
                if (File.Exists(fullPath))
                {
                    appInfo = new AStoreAppFileInfo(fullPath, doHash);
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while get app file info.", e);
            }
            return appInfo;
        }

        /// <summary>
        /// Builds the metadata for a new .app file from a store item. It returns null if any field
        /// cannot be read.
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
                // The storage file name is the download date followed by the product ID.
                appInfo.FileName = appInfo.downloadDate + appInfo.productID;
                int maxNum = 0;
                // A repeated purchase of the same product gets a numbered title one past the
                // highest number seen. For example, with "Foo" and "Foo (2)" stored, the new title
                // is "Foo (3)". If counting fails it returns -1 and no suffix is added.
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
                appInfo.supportedModels = new ArrayList(1);
                appInfo.supportedModels.Add(item.AvailableDevice);
                appInfo.reserveString1 = item.ContentImgSmall;
                appInfo.ShopID = item.OrderID;

                appInfo.targetPlatform = item.ApplType.ToString();
                appInfo.Thumbnail = AStoreLocalDataEngineUtil.GetThumbnailArray(appInfo.reserveString1);

                var clippedImei = AStoreDeviceEngineUtil.GetClippedIMEI(item.Imei);
                // A missing IMEI or the all-zero IMEI means not installed; the install fields are
                // then filled with zero placeholders of fixed width.
                if (clippedImei.Equals(string.Empty) || clippedImei.Equals("000000000000000"))
                {
                    appInfo.installDate = "00000000000000";
                    appInfo.installDevIMEI = "000000000000000";
                    appInfo.installComplete = 0;
                }
                else
                {
                    // The item carries only a date, so six zeros are appended for the time to
                    // reach the 14-digit form.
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
        /// Finds a stored package by order ID and product ID by reading every .app file. It returns
        /// an empty string when nothing matches or a scan fails.
        /// </summary>
        string FindAppFromLocalDataForUpdate(string orderId, string productId)
        {
            try
            {
                foreach (string appFilePath in Directory.GetFiles(_localStorage, "*.app"))
                {
                    AStoreAppFileInfo appInfo = GetAppFileInfo(appFilePath, false);
                    if (appInfo.ShopID == orderId && appInfo.productID == productId)
                    {
                        AStoreLogger.Information(string.Format("[AStoreLocalDataEngine] {0} is found from My Downloads to update!", productId));
                        return appFilePath;
                    }
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while find app from local storage for update.", e);
            }

            return string.Empty;
        }

        AStoreAppFileInfo FindAppFromLocalData(string fullPath)
        {
            AStoreAppFileInfo appInfo = null;
            try
            {
                foreach (string fileName in Directory.GetFiles(_localStorage, "*.app"))
                {
                    appInfo = GetAppFileInfo(fileName, false);
                    if (appInfo.FilePath == fileName)
                    {
                        AStoreLogger.Information(string.Format("[AStoreLocalDataEngine] Find {0} from local storage.", fileName));
                        break;
                    }
                    appInfo = null;
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while find app from local storage.", e);
            }
            return appInfo;
        }

        /// <summary>
        /// Prefers a row whose Key also matches. Otherwise it returns the last row with the same
        /// order and product IDs, or null if there is none.
        /// </summary>
        DownloadStatusItem FindDownloadItemFromLocalData(DownloadStatusItem item)
        {
            var dataRows = (_localDbManager.LocalDataSet.Tables[AStoreLocalDataEngineUtil.GetLocalDbName()]).Rows;
            DownloadStatusItem status = null;
            foreach (DataRow row in dataRows)
            {
                if (row["Order_ID"].ToString() == item.OrderID
                    && row["Product_ID"].ToString() == item.ProductId)
                {
                    status = GetDownloadItemFromDataRow(row);

                    if (status != null && status.Key == item.Key)
                        return status;
                }
            }

            return status;
        }

        /// <summary>
        /// Converts a database row into a list item. Any missing or unconvertible column makes it
        /// return null.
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
                // The thumbnail is expected next to the package as "<package path>.img".
                item.ContentImgSmall = row["App_File_Path"].ToString() + ".img";
                item.Status = (Convert.ToBoolean(row["Install_Complete"]) == true) ? SideLoadingStatus.Installed : SideLoadingStatus.NotInstalled;
                // Unrecognised application types are treated as native apps.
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
        /// Converts parsed .app metadata into a list item and writes the thumbnail file if it is
        /// missing. Any failure returns null.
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
                item.InstallDate = info.installDate == null ? "" : info.installDate;
                item.AvailableDevice = info.supportedModels[0] as string;
                item.Imei = info.installDevIMEI;

                // Older packages have no shop ID, so the order ID is taken as the 19 characters
                // after the last '=' in the install URL. A URL too short for that gets an all-zero
                // order ID of the same length.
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
        /// Runs on the worker thread. Failures are stored in the model rather than thrown, so the
        /// completion handler can always report through the callback.
        /// </summary>
        void extractBw_DoWork(object sender, DoWorkEventArgs e)
        {
            ExtractModel model = e.Argument as ExtractModel;
            if (model != null)
            {
                try
                {
                    model.ret = model.Info.ExtractOriginalFile(model.TargetPath);
                }
                catch (Exception exception)
                {
                    AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while extract raw package file!", exception);
                    model.ret = false;
                }
            }
            e.Result = model;
        }

        void extractBw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var model = e.Result as ExtractModel;
            if (model != null)
            {
                if (model.ret == false)
                {
                    AStoreLogger.Information(string.Format("[AStoreLocalDataEngine] Failed to extract original package - {0}",
                        model.TargetPath));
                    model.Callback(string.Empty);
                    return;
                }
                model.Callback(model.TargetPath);
                return;
            }
        }

        /// <summary>
        /// Runs on the worker thread. If the .app file cannot be created, the raw download is
        /// deleted so it is not retried or left behind.
        /// </summary>
        void insertBw_DoWork(object sender, DoWorkEventArgs e)
        {
            bool ret = false;
            InsertModel model = e.Argument as InsertModel;
            if (model != null)
            {
                try
                {
                    ret = model.Info.CreateAppFile(Path.GetFileName(model.FullPath));
                    ExtractThumbnailImg(model.Info);
                }
                catch (Exception exception)
                {
                    AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while insert app to local storage!", exception);
                    ret = false;
                }

                if (ret == false)
                {
                    AStoreLogger.Error(string.Format("[AStoreLocalDataEngine] Failed to create .app file from {0}.",
                        model.FullPath));
                    AStoreLocalDataEngineUtil.DeleteFile(model.FullPath);

                    model.ret = false;
                }
                else
                {
                    model.ret = true;
                }
            }
            e.Result = model;
        }

        /// <summary>
        /// Callbacks are posted through the dispatcher so they run after this handler returns. The
        /// database insert happens here, after the .app file exists.
        /// </summary>
        void insertBw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            InsertModel insert = e.Result as InsertModel;
            if (insert != null)
            {
                DownloadStatusItem item = null;
                if (insert.ret == false)
                {
                    Dispatcher.CurrentDispatcher.BeginInvoke((Action)delegate() { insert.Callback(item, false); });
                    return;
                }

                item = GetDownloadItemFromAppInfo(insert.Info);
                // If the new package cannot be converted, both the raw file and the .app built
                // from it are removed.
                if (item == null)
                {
                    AStoreLocalDataEngineUtil.DeleteFile(insert.FullPath);
                    AStoreLocalDataEngineUtil.DeleteFile(insert.FullPath + ".app");
                    Dispatcher.CurrentDispatcher.BeginInvoke((Action)delegate() { insert.Callback(item, false); });
                    return;
                }

                bool ret = _localDbManager.InsertFromAppInfo(insert.Info);
                Dispatcher.CurrentDispatcher.BeginInvoke((Action)delegate() { insert.Callback(item, ret); });
                AStoreLogger.Information("[AStoreLocalDataEngine] Succeed to insert app to local storage.");
            }
            else
            {
                Dispatcher.CurrentDispatcher.BeginInvoke((Action)delegate() { insert.Callback(null, false); });
            }
        }

        /// <summary>
        /// Startup and shutdown cleanup of storage. A failure part way stops the scan for the
        /// remaining files.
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
                    // Files whose names contain this marker are kept for 31 days after creation
                    // before the rules below apply to them.
                    if (fileName.Contains("_@_!_+_"))
                    {
                        TimeSpan span = DateTime.UtcNow - info.CreationTimeUtc;
                        if (span.Days < 31)
                            continue;
                    }

                    // An .app file under 100 bytes cannot hold a valid package.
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
                        // Zero-length files are removed, except the local database file itself.
                        if (!((fileExt == ".db3") && filePath.ToLower().Contains(AStoreLocalDataEngineUtil.GetLocalDbName().ToLower() + ".db3")))
                        {
                            AStoreLocalDataEngineUtil.DeleteFile(filePath);
                        }
                    }
                    else if (fileExt == ".img" && !File.Exists(filePath.Substring(0, filePath.Length - 4)))
                    {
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
        /// Writes the thumbnail only if none exists. A package without a thumbnail leaves an empty
        /// file, which the zero-length rule in DeleteTemporaryFiles removes on the next cleanup.
        /// </summary>
        void ExtractThumbnailImg(AStoreAppFileInfo info)
        {
            var thumbnailPath = info.FilePath + ".img";
            if (!File.Exists(thumbnailPath))
            {
                FileStream fStream = null;
                try
                {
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
        /// Counts stored rows with the same product ID, not the same title, and reports the highest
        /// "(n)" suffix found among their titles. It returns -1 if reading fails, for example on an
        /// empty title.
        /// </summary>
        int CountAppWithSameName(AStoreAppFileInfo info, out int maxNum)
        {
            string title = string.Empty;
            int sameNameCnt = 0;
            int number = 0;
            maxNum = 0;
            try
            {
                var dataRows = (_localDbManager.LocalDataSet.Tables[AStoreLocalDataEngineUtil.GetLocalDbName()]).Rows;
                foreach (DataRow row in dataRows)
                {
                    if (row["Product_ID"].ToString() == info.productID)
                    {
                        sameNameCnt++;
                        string curTitle = row["Title"].ToString();
                        if (curTitle[curTitle.Length - 1].Equals(')') == true)
                        {
                            title = curTitle.Remove(curTitle.Length - 1, 1);
                            if (int.TryParse(title.Substring(title.LastIndexOf('(') + 1), out number))
                            {
                                if (number > maxNum)
                                {
                                    maxNum = number;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while count same named apps.", e);
                sameNameCnt = -1;
            }
            return sameNameCnt;
        }

        /// <summary>
        /// The database row is kept only if every listed field matches the file exactly. The
        /// install flag is compared as the text "True" or "False".
        /// </summary>
        bool CheckLocalDataValidationWithDB(AStoreAppFileInfo fileInfo, DataRow row)
        {
            if (
                fileInfo.ageLimit.ToString() == row["Age_Limit"].ToString()
                && fileInfo.AppID == row["App_ID"].ToString()
                && fileInfo.AppVersion == row["App_Version"].ToString()
                && fileInfo.category == row["Category"].ToString())
            {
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
        /// True only when the purchase history marks the same product and order as updatable.
        /// UpdateYN must parse as a boolean; any other text counts as not updatable.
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
                bool.TryParse(purchaseProductItem.UpdateYN, out isUpdatePossible);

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
