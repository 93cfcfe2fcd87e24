#region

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
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Properties;
using Kies.UI.Dialogs;

#endregion

namespace Kies.Plugin.AStore.Controllers.Engines.LocalDataEngine
{
    /// <summary>
    /// Keeps the local app-package folder and its database table in step, and builds the download
    /// lists with update, install and dimmed status from them.
    /// </summary>
    public sealed class AStoreLocalDataEngine
    {
        private string _localStorage = Settings.Default.DefaultAppDownloadFolder;
        private AStoreLocalDbManager _localDbManager;
        private PurchaseProductList _purchaseHistoryList;

        /// <summary>
        /// Creating the storage folder is the first step, because every later step reads from it.
        /// On failure a message is queued on the dispatcher and construction aborts.
        /// </summary>
        public AStoreLocalDataEngine()
        {
            try
            {
                if (!Directory.Exists(_localStorage))
                    Directory.CreateDirectory(_localStorage);
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while create Quavilor Apps local storage!", e);

                Dispatcher.CurrentDispatcher.BeginInvoke((Action) (() =>
                {
                    KiesMessageBox.Show(string.Format("Cannot create {0}", _localStorage), "Critical Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                }), null);
                throw new Exception();
            }

            // Leftover temporary and package files from an earlier run are cleared before the
            // database is checked against the files.
            AStoreLocalDataEngineUtil.DeleteTempPackageFiles(_localStorage);
            AStoreLocalDataEngineUtil.DeleteTemporaryFiles(_localStorage);

            _localDbManager = new AStoreLocalDbManager();

            // On first run the table is filled from the .app files already on disk. SetExistDB
            // marks the database so this is not repeated.
            if (!_localDbManager.IsExistLocalDB())
            {
                InitLocalDB();

                _localDbManager.SetExistDB();
            }

            try
            {
                DataRowCollection localRows = _localDbManager.LocalDataSet.Tables[AStoreLocalDataEngineUtil.GetLocalDbName()].Rows;
                var deleteRows = new List<DataRow>();
                // A row whose file is gone is deleted at once, while the loop is still
                // enumerating. A row that fails validation is only collected here and deleted
                // after the loop.
                foreach (DataRow row in localRows)
                {
                    AStoreAppFileInfo info = GetAppFileInfo(row["App_File_Path"].ToString(), false);

                    if (info == null)
                    {
                        _localDbManager.DeleteWithDataRow(row);
                    }
                    else
                    {
                        if (AStoreLocalDataEngineUtil.CheckLocalDataValidationWithDB(info, row) == false)
                        {
                            deleteRows.Add(row);
                        }
                    }
                }

                foreach (DataRow deleteRow in deleteRows)
                {
                    _localDbManager.DeleteWithDataRow(deleteRow);
                }

                AStoreLogger.Information("AStoreLocalDataEngine is created.");
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while check validation of local data!", e);
            }
        }

        private void InitLocalDB()
        {
            // Files that cannot be read, or that cannot be inserted into the database, are deleted
            // so that disk and database hold the same set of apps.
            string[] targetfileEntries = Directory.GetFiles(_localStorage, "*.app");

            foreach (string fileName in targetfileEntries)
            {
                AStoreAppFileInfo info = GetAppFileInfo(fileName);

                if (info == null)
                {
                    AStoreLocalDataEngineUtil.DeleteFile(fileName);
                    continue;
                }

                bool ret = _localDbManager.InsertFromAppInfo(info);
                if (ret == false)
                {
                    AStoreLocalDataEngineUtil.DeleteFile(info.FilePath);
                }
            }
        }

        ~AStoreLocalDataEngine()
        {
            AStoreLogger.Information("AStoreLocalDataEngine is destroyed.");
        }

        /// <summary>
        /// Closes the database first and then clears temporary files. The engine must not be used
        /// after this.
        /// </summary>
        public void Dispose()
        {
            _localDbManager.closeLocalDB();

            AStoreLocalDataEngineUtil.DeleteTempPackageFiles(_localStorage);
            AStoreLocalDataEngineUtil.DeleteTemporaryFiles(_localStorage);
        }

        /// <summary>
        /// Builds the My Downloads list. The update and not-installed counts cover every valid row,
        /// before the filter is applied, so the tab badges stay the same whichever filter is
        /// chosen.
        /// </summary>
        public DownloadStatusItems RefreshLocalData(XDocument purchaseHistoryXDoc, AStoreMyDownloadsArgs args, string deviceGrpID, string imei, string devicePlatformVer, string emailId, bool isAllDimmed)
        {
            var tempDownloadStatusItems = new ArrayList();
            var result = new DownloadStatusItems();
            Dictionary<string, SideLoadingStatus> appItemStatusMap = null;
            Dictionary<string, double> appItemDownloadValueMap = null;

            // errormessage mapping to install item
            Dictionary<string, string> appItemErrorMsgMap = null;

            int notInstalledCount = 0;
            int updateCount = 0;

            _purchaseHistoryList = AStoreUtil.ParsingPurchaseProductList(purchaseHistoryXDoc);

            DataRowCollection rows = null;
            try
            {
                if (_localDbManager.LocalDataSet == null)
                    _localDbManager.RefreshDataSet();

                rows = _localDbManager.LocalDataSet.Tables[AStoreLocalDataEngineUtil.GetLocalDbName()].Rows;
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while get DataRow from local DB!", e);
                return result;
            }

            var deleteRows = new List<DataRow>();
            foreach (DataRow row in rows)
            {
                // Rows deleted earlier in this data set are still enumerated, and reading their
                // columns would throw.
                if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
                {
                    AStoreLogger.Information(string.Format("[AStoreLocalDataEngine.RefreshLocalData] The status of DataRow is {0}! This DataRow will be skipped!", row.RowState));
                    continue;
                }

                string appFilePath = Convert.ToString(row["App_File_Path"]);
                if (string.IsNullOrEmpty(appFilePath))
                    continue;

                // Rows whose file is gone are collected here and deleted after the loop, because
                // deleting during enumeration of the row collection would break the foreach.
                if (File.Exists(appFilePath) == false)
                {
                    deleteRows.Add(row);
                    continue;
                }

                DownloadStatusItem downloadStatusItem = AStoreModelConvUtil.DataRow2DownloadStatusItem(row);

                if (downloadStatusItem == null)
                {
                    AStoreLogger.Information(string.Format("[AStoreLocalDataEngine] Failed to extract DownloadStatusItem from {0}.", appFilePath));
                    continue;
                }

                if (AStoreLocalDataEngineUtil.IsUpdatedItem(downloadStatusItem.ProductId, downloadStatusItem.OrderID, _purchaseHistoryList))
                    downloadStatusItem.UpdateYn = true;

                downloadStatusItem.IsDimmed = IsDimmedStatus(downloadStatusItem, deviceGrpID, imei, devicePlatformVer, emailId);

                if (downloadStatusItem.UpdateYn)
                    updateCount++;

                if (downloadStatusItem.Status == SideLoadingStatus.NotInstalled)
                    notInstalledCount++;

                if (args.Filter == AStoreMyDownFilter.NotInstalled && downloadStatusItem.Status != SideLoadingStatus.NotInstalled)
                    continue;

                if (args.Filter == AStoreMyDownFilter.ReadToUpdate && !downloadStatusItem.UpdateYn)
                    continue;

                tempDownloadStatusItems.Add(downloadStatusItem);
            }

            foreach (DataRow deleteRow in deleteRows)
            {
                _localDbManager.DeleteWithDataRow(deleteRow);
            }

            // Active downloads that have no database row yet are appended, so in-progress items
            // show up. They bypass the filter and are not included in the counts.
            foreach (DownloadStatusItem item in DownloadManager.GetAllItemList(DownloadManagerType.DownloadStatus))
            {
                if (!AStoreUtil.IsActiveItem(item.Status))
                    continue;

                bool exist = false;

                for (int n = 0; n < tempDownloadStatusItems.Count; n++)
                {
                    DownloadStatusItem temp = tempDownloadStatusItems[n] as DownloadStatusItem;

                    if (temp.Key == item.Key)
                    {
                        exist = true;
                        break;
                    }
                }

                if (!exist)
                    tempDownloadStatusItems.Add(item);
            }

            switch (args.Sort)
            {
                case AStoreMyDownSort.RecentlyDownloaded:
                    tempDownloadStatusItems.Sort(new RecentlyDownloadedComparer());
                    break;
                case AStoreMyDownSort.Alphabetical:
                    tempDownloadStatusItems.Sort(new AlphabeticalComparer());
                    break;
                case AStoreMyDownSort.RecentlyUpdated:
                    tempDownloadStatusItems.Sort(new RecentlyUpdatedComparer());
                    break;
            }

            AStoreLogger.Information("[AStoreLocalDataEngine] sort is complete.");

            // Live status, progress and error text from the download manager override the values
            // read from the database. A duplicate key makes Add throw, and the empty catch keeps
            // the first entry.
            appItemStatusMap = new Dictionary<string, SideLoadingStatus>();
            appItemDownloadValueMap = new Dictionary<string, double>();
            appItemErrorMsgMap = new Dictionary<string, string>();

            foreach (DownloadStatusItem item in DownloadManager.GetAllItemList(DownloadManagerType.DownloadStatus))
            {
                try
                {
                    appItemStatusMap.Add(item.Key, item.Status);
                    appItemDownloadValueMap.Add(item.Key, item.DownloadValue);
                    appItemErrorMsgMap.Add(item.Key, item.ErrorMsg);
                }
                catch
                {
                }
            }

            foreach (DownloadStatusItem item in tempDownloadStatusItems)
            {
                // isAllDimmed overrides the compatibility result but leaves DimmedStatus as
                // IsDimmedStatus set it.
                if (isAllDimmed)
                    item.IsDimmed = true;

                // Items with no live entry throw KeyNotFoundException in the lookup below. The
                // empty catch leaves their database values as they are.
                if (appItemStatusMap != null && appItemStatusMap.Count > 0)
                {
                    try
                    {
                        item.Status = appItemStatusMap[item.Key];
                        item.DownloadValue = appItemDownloadValueMap[item.Key];
                        item.ErrorMsg = appItemErrorMsgMap[item.Key];
                    }
                    catch
                    {
                    }
                }

                result.Downloads.Add(item);
            }

            result.UpdateCount = updateCount;
            result.NotInstalledCount = notInstalledCount;

            return result;
        }

        /// <summary>
        /// Counts from the download manager's MyDownloads list, not from database rows. A null
        /// document keeps the previously parsed purchase history.
        /// </summary>
        public void RefreshUpdateNotInstalledCount(out int updateCount, out int notInstalledCount, XDocument purchaseHistoryXDoc, string imei, string emailId)
        {
            updateCount = 0;
            notInstalledCount = 0;
            if (purchaseHistoryXDoc != null)
            {
                _purchaseHistoryList = AStoreUtil.ParsingPurchaseProductList(purchaseHistoryXDoc);
            }

            DataRowCollection rows = _localDbManager.LocalDataSet.Tables[AStoreLocalDataEngineUtil.GetLocalDbName()].Rows;

            foreach (DownloadStatusItem item in DownloadManager.GetAllItemList(DownloadManagerType.MyDownloads))
            {
                if (AStoreLocalDataEngineUtil.IsUpdatedItem(item.ProductId, item.OrderID, _purchaseHistoryList))
                    item.UpdateYn = true;

                if (item.UpdateYn)
                    updateCount++;

                if (item.Status == SideLoadingStatus.NotInstalled)
                    notInstalledCount++;
            }
        }

        /// <summary>
        /// Without doHash the item is looked up in the database. With doHash the matching file on
        /// disk is re-read and hashed instead.
        /// </summary>
        public DownloadStatusItem GetDownloadItemFromLocalData(DownloadStatusItem item, bool doHash)
        {
            if (!doHash)
                return FindDownloadItemFromLocalData(item);

            string[] targetfileEntries = Directory.GetFiles(_localStorage, "*.app");

            foreach (string fileName in targetfileEntries)
            {
                if (!item.AppPath.Equals(fileName))
                    continue;

                AStoreAppFileInfo info = GetAppFileInfo(fileName, doHash);
                if (info == null)
                    continue;

                DownloadStatusItem downloadStatusItem = AStoreModelConvUtil.AppFileInfo2DownloadStatusItem(info);
                // File size is carried over from the caller's item instead of being taken from the
                // re-read file.
                downloadStatusItem.FileSize = item.FileSize;

                if (downloadStatusItem.Key.Equals(item.Key))
                    return downloadStatusItem;
            }

            return null;
        }

        /// <summary>
        /// Checks run in a fixed order and the first match sets DimmedStatus: no device, other
        /// account, unsupported device group, platform too old, then installed on another handset.
        /// An empty group id means no device is connected.
        /// </summary>
        public bool IsDimmedStatus(DownloadStatusItem item, string deviceGroupId, string deviceImei, string devicePlatformVer, string emailId)
        {
            bool bDimmed = false;

            item.DimmedStatus = AStoreItemDimmedStatus.None;

            if (deviceGroupId.Equals(string.Empty))
            {
                bDimmed = true;
                item.DimmedStatus = AStoreItemDimmedStatus.DeviceNotConnected;
            }
            else if ((!string.IsNullOrEmpty(emailId) && item.EMailID != "ospguestid") && (item.EMailID != emailId))
            {
                bDimmed = true;
                item.DimmedStatus = AStoreItemDimmedStatus.NotCompatibleAccount;
            }
            else if ((deviceGroupId != string.Empty) && !item.AvailableDevice.Contains(deviceGroupId))
            {
                bDimmed = true;
                item.DimmedStatus = AStoreItemDimmedStatus.NotCompatible;
            }
            else if (!AStoreDeviceEngineUtil.IsWindowsMobileDevice() && AStoreDeviceEngineUtil.ComparePlatfromVersion(item.PlatformVer, devicePlatformVer) == VERSIONCHECK.LOWER)
            {
                bDimmed = true;
                item.DimmedStatus = AStoreItemDimmedStatus.NotCompatiblePlatformVer;
            }
            else
            {
                // Only clipped IMEIs are compared, so two IMEIs that differ only in the clipped
                // part count as the same device.
                string itemClippedImei = AStoreDeviceEngineUtil.GetClippedIMEI(item.Imei);
                string deviceClippedImei = AStoreDeviceEngineUtil.GetClippedIMEI(deviceImei);

                if (item.Status == SideLoadingStatus.Installed && itemClippedImei != deviceClippedImei)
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

        public bool ExtractPackageLocal(DownloadStatusItem item, string downloadPath)
        {
            try
            {
                if (!File.Exists(item.AppPath))
                {
                    AStoreLogger.Information(string.Format("[AStoreLocalDataEngine] File not exist - {0}", item.AppPath));
                    return false;
                }

                AStoreAppFileInfo info = GetAppFileInfo(item.AppPath);

                bool ret = info.ExtractOriginalFile(downloadPath);

                return ret;
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while extract package!", e);
            }

            return false;
        }

        public void ExtractPackage(DownloadStatusItem item, AStorePlatformType platform, Action<string> callback)
        {
            try
            {
                if (!File.Exists(item.AppPath))
                {
                    AStoreLogger.Information(string.Format("[AStoreLocalDataEngine] File not exist - {0}", item.AppPath));
                    // The callback gets an empty string for every failure reported through it,
                    // including a missing file and a failed extraction.
                    callback.Invoke(string.Empty);
                    return;
                }

                AStoreAppFileInfo info = GetAppFileInfo(item.AppPath);

                string targetPath = AStoreLocalDataEngineUtil.GetRawPath(item.AppPath);

                string fileExtension = string.Empty;

                // The package extension follows the target platform and app type, and any unlisted
                // platform uses ".oap". The extracted file is the raw path plus this extension.
                switch (platform)
                {
                    case AStorePlatformType.Windows_Mobile:
                        fileExtension = ".cab";
                        break;
                    case AStorePlatformType.Symbian:
                        fileExtension = ".sis";
                        break;
                    case AStorePlatformType.Bada:
                        if (info.targetPlatform == AStoreApplType.Native_Widget.ToString())
                        {
                            fileExtension = ".wgt";
                        }
                        else
                        {
                            fileExtension = ".oap";
                        }
                        break;
                    case AStorePlatformType.SLP:
                        if (info.targetPlatform == AStoreApplType.Native_Widget.ToString())
                        {
                            fileExtension = ".wgt";
                        }
                        else if (info.targetPlatform == AStoreApplType.Java_App.ToString())
                        {
                            fileExtension = ".jar";
                        }
                        else
                        {
                            fileExtension = ".deb";
                        }
                        break;
                    default:
                        fileExtension = ".oap";
                        break;
                }

                AStoreLogger.Information(string.Format("[AStoreLocalDataEngine] Extension of extract package is {0}.", fileExtension));

                targetPath += fileExtension;

                var worker = new BackgroundWorker();
                worker.DoWork += extractBw_DoWork;
                worker.RunWorkerCompleted += extractBw_RunWorkerCompleted;
                var model = new ExtractModel(targetPath, info, callback);
                worker.RunWorkerAsync(model);
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] Exception is occured while extract app package.", e);
            }
        }

        /// <summary>
        /// Runs the slow .app file creation on a background worker. The callback is always invoked
        /// exactly once, with either the new item or null and false.
        /// </summary>
        public void InsertAppToLocalData(DownloadStatusItem item, string emailID, string fullPath, Action<DownloadStatusItem, bool> callback)
        {
            AStoreAppFileInfo appInfo = new AStoreAppFileInfo();
            FileInfo fileInfo = null;
            FileStream fs = null;

            try
            {
                fileInfo = new FileInfo(fullPath);

                // A download under 512 bytes is treated as a failed fetch. The file is removed and
                // the callback gets null and false, and nothing reaches the database.
                if ((fileInfo != null) && File.Exists(fullPath) && (fileInfo.Length < 512))
                {
                    try
                    {
                        fileInfo.Delete();
                    }
                    catch
                    {
                    }

                    AStoreLogger.Error("[AStoreLocalDataEngine] Download file size is too small. Check 1-time URL issue.");
                    callback.Invoke(null, false);
                    return;
                }

                appInfo = AStoreModelConvUtil.DownluadStatusItem2AppFileInfo(item);

                int maxNum;
                // A -1 from a failed count is not above zero, so the title is then left without a
                // suffix.
                int cnt = CountAppWithSameName(appInfo, out maxNum);
                if (cnt > 0)
                {
                    // With existing titles "Maps" and "Maps (2)", cnt is 2 and maxNum is 2, so the
                    // new title becomes "Maps (3)". If no existing title has a number, the suffix
                    // is " (1)".
                    appInfo.title = appInfo.title + string.Format(" ({0})", maxNum + 1);
                }

                // Items saved with no account are tagged "ospguestid". The dimming check and
                // UpdateStatusToInstalled treat that tag as belonging to any account.
                appInfo.EMailID = string.IsNullOrEmpty(emailID) ? "ospguestid" : emailID;

                // The stream exists only to read the length. It is closed in the catch as well so
                // the file is not left locked when a later step throws.
                fs = new FileStream(fullPath, FileMode.Open, FileAccess.Read);
                appInfo.FileSize = fs.Length;
                fs.Close();

                var worker = new BackgroundWorker();
                worker.DoWork += insertBw_DoWork;
                worker.RunWorkerCompleted += insertBw_RunWorkerCompleted;
                var model = new InsertModel(appInfo, fullPath, callback);
                worker.RunWorkerAsync(model);
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while insert app to local storage.", e);
                if (fs != null)
                {
                    fs.Close();
                }
                callback.Invoke(null, false);
            }
        }

        public DownloadStatusItem UpdateAppToLocalData(DownloadStatusItem item)
        {
            DownloadStatusItem result = new DownloadStatusItem();

            try
            {
                // Finds the existing .app by order id and product id. Only the version and
                // download date fields are replaced before the file is rewritten.
                string beforeUpdate = FindAppFromLocalDataForUpdate(item.OrderID, item.ProductId);
                if (string.IsNullOrEmpty(beforeUpdate))
                    return null;

                AStoreAppFileInfo beforeInfo = GetAppFileInfo(beforeUpdate);
                beforeInfo.version = item.Version;
                beforeInfo.AppVersion = item.AppVersion;
                beforeInfo.downloadDate = item.DownloadDate;

                // Ensures the name has a .app extension, so the file name without extension is the
                // base used for the rewritten file.
                if (Path.GetExtension(item.AppPath).ToLower() != ".app")
                    item.AppPath += ".app";

                beforeInfo.CreateAppFile(Path.GetFileNameWithoutExtension(item.AppPath));

                item.AppPath = beforeInfo.FilePath;

                _localDbManager.UpdateDataRowFromDownloadItem(item);

                result = AStoreModelConvUtil.AppFileInfo2DownloadStatusItem(beforeInfo);
                result.DownloadValue = item.DownloadValue;

                AStoreLogger.Information(string.Format("[AStoreLocalDataEngine] {0} app is updated successfully!", result.ProductName));
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while update app from local storage.", e);
                result = null;
            }

            // Returns the caller's item with the new path. The result built above is not what gets
            // returned.
            return item;
        }

        public DownloadStatusItem UpdateStatusToInstalled(DownloadStatusItem item, string imei, string currentEmailId)
        {
            if (item == null)
                return null;

            DownloadStatusItem result = null;
            AStoreAppFileInfo info = null;
            bool changed = false;

            try
            {
                // A file is rewritten only when its install flag is still 0 or it is still
                // guest-tagged. Otherwise the item is returned unchanged.
                string[] targetfileEntries = Directory.GetFiles(_localStorage, "*.app");

                foreach (string fileName in targetfileEntries)
                {
                    if (!fileName.Equals(item.AppPath))
                        continue;

                    var tempInfo = GetAppFileInfo(fileName, true);
                    info = tempInfo;
                    if (tempInfo.installComplete == 0)
                    {
                        info.installComplete = 1;
                        // The install time is stored as a 14-digit local timestamp, for example
                        // 20240131235959.
                        info.installDate = DateTime.Now.ToString("yyyyMMddHHmmss");
                        info.installDevIMEI = imei;

                        changed = true;
                    }

                    if (tempInfo.EMailID == "ospguestid")
                    {
                        info.EMailID = currentEmailId;
                        changed = true;
                    }

                    if (changed == false)
                    {
                        return item;
                    }

                    // The original package is extracted next to the .app before the .app is
                    // rebuilt with the new install fields.
                    string targetPath = AStoreLocalDataEngineUtil.GetRawPath(info.FilePath);
                    tempInfo.ExtractOriginalFile(targetPath);

                    targetPath = Path.GetFileNameWithoutExtension(info.FilePath);
                    info.CreateAppFile(targetPath);
                    _localDbManager.UpdateDataRowFromAppInfo(info);

                    result = AStoreModelConvUtil.AppFileInfo2DownloadStatusItem(info);

                    // A Sideloading status from the caller is kept in the result instead of the
                    // status rebuilt from the file.
                    if (item.Status == SideLoadingStatus.Sideloading)
                        result.Status = item.Status;

                    break;
                }

                AStoreLogger.Information(string.Format("[AStoreLocalDataEngine] {0} app status is changed to INSTALLED successfully!", item.ProductName));
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while update app status to installed.", e);
                result = null;
            }

            return result;
        }

        public void DeleteAppFromLocalData(DownloadStatusItem item)
        {
            if (AStoreLocalDataEngineUtil.DeleteFile(item.AppPath) == false)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] Exception has occurred while delete app from local storage.");
            }

            // The thumbnail image sits beside the package as "<path>.img" and is removed with it.
            AStoreLocalDataEngineUtil.DeleteFile(item.AppPath + ".img");

            _localDbManager.DeleteWithKey(item.OrderID, item.ProductId);
        }

        public void DeleteTempPackageFiles()
        {
            AStoreLocalDataEngineUtil.DeleteTempPackageFiles(_localStorage);
        }

        /// <summary>
        /// Returns null when the file is missing or cannot be parsed. The exception is logged and
        /// not rethrown.
        /// </summary>
        private AStoreAppFileInfo GetAppFileInfo(string fullPath, bool doHash = false)
        {
            AStoreAppFileInfo appFileInfo = null;

            try
            {
                if (File.Exists(fullPath))
                {
                    appFileInfo = new AStoreAppFileInfo(fullPath, doHash);
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while get app file info.", e);
            }

            return appFileInfo;
        }

        private string FindAppFromLocalDataForUpdate(string orderId, string productId)
        {
            try
            {
                string[] targetfileEntries = Directory.GetFiles(_localStorage, "*.app");

                foreach (string fileName in targetfileEntries)
                {
                    AStoreAppFileInfo appInfo = GetAppFileInfo(fileName);

                    // A file that cannot be read gives a null here, which throws; the catch then
                    // ends the whole search with an empty result.
                    if (appInfo.ShopID == orderId && appInfo.productID == productId)
                    {
                        AStoreLogger.Information(string.Format("[AStoreLocalDataEngine] {0} is found from My Downloads to update!", productId));

                        return fileName;
                    }
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while find app from local storage for update.", e);
            }

            return string.Empty;
        }

        private AStoreAppFileInfo FindAppFromLocalData(string fullPath)
        {
            AStoreAppFileInfo appInfo = null;

            try
            {
                string[] targetfileEntries = Directory.GetFiles(_localStorage, "*.app");

                foreach (string fileName in targetfileEntries)
                {
                    appInfo = GetAppFileInfo(fileName);

                    if (appInfo.FilePath == fileName)
                    {
                        AStoreLogger.Information(string.Format("[AStoreLocalDataEngine] Find {0} from local storage.", fileName));

                        break;
                    }
                    else
                    {
                        appInfo = null;
                    }
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while find app from local storage.", e);
            }

            return appInfo;
        }

        private DownloadStatusItem FindDownloadItemFromLocalData(DownloadStatusItem item)
        {
            if (item == null)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] Received item is null when process FindDownloadItemFromLocalData()!");
                return null;
            }

            try
            {
                DataRowCollection rows = _localDbManager.LocalDataSet.Tables[AStoreLocalDataEngineUtil.GetLocalDbName()].Rows;

                DownloadStatusItem compareItem = null;

                foreach (DataRow row in rows)
                {
                    if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
                    {
                        AStoreLogger.Information(string.Format("[AStoreLocalDataEngine.FindDownloadItemFromLocalData] The status of DataRow is {0}! This DataRow will be skipped!", row.RowState));
                        continue;
                    }

                    // The first row with the same order and product ids is kept as a fallback when
                    // no row also has a matching Key.
                    if (!row["Order_ID"].ToString().Equals(item.OrderID) || !row["Product_ID"].ToString().Equals(item.ProductId))
                    {
                        continue;
                    }

                    compareItem = AStoreModelConvUtil.DataRow2DownloadStatusItem(row);

                    if (compareItem.Key == item.Key)
                    {
                        return compareItem;
                    }
                }

                return compareItem;
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while process FindDownloadItemFromLocalData()!", e);
                return null;
            }
        }

        private void extractBw_DoWork(object sender, DoWorkEventArgs e)
        {
            var model = e.Argument as ExtractModel;

            if (model != null)
            {
                try
                {
                    model.ret = model.Info.ExtractOriginalFile(model.TargetPath);
                }
                catch (Exception ee)
                {
                    AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while extract raw package file!", ee);
                    model.ret = false;
                }
            }

            e.Result = model;
        }

        private void extractBw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var model = e.Result as ExtractModel;
            if (model != null)
            {
                if (!model.ret)
                {
                    AStoreLogger.Information(string.Format("[AStoreLocalDataEngine] Failed to extract original package - {0}", model.TargetPath));
                    model.Callback.Invoke(string.Empty);
                    return;
                }
                model.Callback.Invoke(model.TargetPath);
            }
        }

        private void insertBw_DoWork(object sender, DoWorkEventArgs e)
        {
            bool ret = false;
            var model = e.Argument as InsertModel;

            if (model != null)
            {
                try
                {
                    // Builds the .app file from the downloaded file name. On failure the
                    // downloaded file is deleted so it is not left in storage without a database
                    // row.
                    ret = model.Info.CreateAppFile(Path.GetFileName(model.FullPath));
                    AStoreLocalDataEngineUtil.ExtractThumbnailImg(model.Info.Thumbnail, model.Info.FilePath);
                }
                catch (Exception ee)
                {
                    AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while insert app to local storage!", ee);
                    ret = false;
                }

                if (!ret)
                {
                    AStoreLogger.Error(string.Format("[AStoreLocalDataEngine] Failed to create .app file from {0}.", model.FullPath));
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

        private void insertBw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var model = e.Result as InsertModel;
            if (model != null)
            {
                if (!model.ret)
                {
                    // Completion of a BackgroundWorker is raised on the thread that started it
                    // when that thread has a dispatcher. The callback is queued there rather than
                    // run inline.
                    Dispatcher.CurrentDispatcher.BeginInvoke((Action) delegate()
                    {
                        model.Callback.Invoke(null, false);
                    }, null);
                    return;
                }

                DownloadStatusItem item = AStoreModelConvUtil.AppFileInfo2DownloadStatusItem(model.Info);

                if (item == null)
                {
                    // If conversion fails, both the raw download and its .app counterpart are
                    // removed, so no file stays on disk without a database row.
                    AStoreLocalDataEngineUtil.DeleteFile(model.FullPath);
                    AStoreLocalDataEngineUtil.DeleteFile(model.FullPath + ".app");
                    Dispatcher.CurrentDispatcher.BeginInvoke((Action) delegate()
                    {
                        model.Callback.Invoke(null, false);
                    }, null);
                    return;
                }

                // The database insert happens only after the .app file exists. The callback
                // receives the item even when the insert result is false.
                bool ret = _localDbManager.InsertFromAppInfo(model.Info);
                Dispatcher.CurrentDispatcher.BeginInvoke((Action) delegate()
                {
                    model.Callback.Invoke(item, ret); 
                }, null);
                AStoreLogger.Information("[AStoreLocalDataEngine] Succeed to insert app to local storage.");
                return;
            }

            // Reached only when the result is not an InsertModel, so model is null here and this
            // delegate would throw when it runs.
            Dispatcher.CurrentDispatcher.BeginInvoke((Action) delegate() { 
                model.Callback.Invoke(null, false); 
            }, null);
        }

        /// <summary>
        /// Counts database rows with the same product id and reports the highest "(n)" suffix found
        /// in their titles, so a new copy can be titled one higher. Returns -1 if any row makes the
        /// scan throw.
        /// </summary>
        private int CountAppWithSameName(AStoreAppFileInfo info, out int maxNum)
        {
            string resultName = string.Empty;
            int count = 0;
            int num = 0;
            maxNum = 0;

            try
            {
                DataRowCollection rows = _localDbManager.LocalDataSet.Tables[AStoreLocalDataEngineUtil.GetLocalDbName()].Rows;

                foreach (DataRow row in rows)
                {
                    if (row["Product_ID"].ToString() != info.productID)
                    {
                        continue;
                    }

                    count++;

                    string compareName = row["Title"].ToString();

                    // Check whether the string is ends with )
                    if (compareName[compareName.Length - 1].Equals(')'))
                    {
                        // Delete ) character
                        resultName = compareName.Remove(compareName.Length - 1, 1);

                        // Takes the text after the last '(' with the closing ')' already removed.
                        // For a title "Maps (3)" the remainder is "Maps (3" and the parsed number
                        // is 3. A title with no '(' gives LastIndexOf -1, so the whole remainder
                        // is parsed and usually fails.
                        if (int.TryParse(resultName.Substring(resultName.LastIndexOf('(') + 1), out num))
                        {
                            if (num > maxNum)
                            {
                                maxNum = num;
                            }
                        }
                    }
                }

                return count;
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while count same named apps.", e);
                return -1;
            }
        }
    }
}
