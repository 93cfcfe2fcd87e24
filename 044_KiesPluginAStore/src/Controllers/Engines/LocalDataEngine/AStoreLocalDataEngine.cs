/*
 * Keeps a local folder of packaged .app files in step with the rows of a local database, and turns
 * those rows into DownloadStatusItem lists with update, dimming and count information for a My
 * Downloads view. The constructor makes sure the folder exists, clears temporary files, rebuilds
 * the rows from the .app files when no database exists yet, and drops rows whose file is missing
 * or fails validation. RefreshLocalData and RefreshUpdateNotInstalledCount read the rows against
 * the connected device and account. RefreshLocalData also merges active DownloadManager items,
 * sorts the result and restores live download state. Insert and extract do their file work on
 * BackgroundWorker threads and report through callbacks. _updateList and _limitedList are set by
 * the refresh calls and read by later ones.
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
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Properties;
using Kies.UI.Dialogs;

namespace Kies.Plugin.AStore.Controllers.Engines.LocalDataEngine
{
    /// <summary>
    /// AStore LocalDB를 관리한다.
    /// AStoreLocalDbManager를 이용하여 LocalDB에 대한 Read/Insert/Update/Delete를 수행한다.
    /// </summary>
    public sealed partial class AStoreLocalDataEngine
    {
        #region Fields (2)

        /// <summary>
        /// Folder that holds every .app file, taken from the default settings. Every .app scan and
        /// every temp-file cleanup in this class uses it, and the constructor creates it when it is
        /// missing.
        /// </summary>
        private string _localStorage = Settings.Default.DefaultAppDownloadFolder;
        /// <summary>
        /// Owns the DataSet that mirrors the .app files. It is created in the constructor and
        /// closed in Dispose, so no method may be called after Dispose.
        /// </summary>
        private AStoreLocalDbManager _localDbManager;
        /// <summary>
        /// Parsed update list. It is replaced only when a refresh gets a non-null document, so a
        /// null document reuses the previous list; it stays null until some document is supplied.
        /// </summary>
        private PurchaseProductList _updateList;
        /// <summary>
        /// Parsed limited list, used to detect Tnp and rent items. Only RefreshLocalData sets it,
        /// and a null document there keeps the earlier list.
        /// </summary>
        private PurchaseProductList _limitedList;

        #endregion Fields

        #region Constructors (2)

        /// <summary>
        /// AStoreLocalDataEngine을 생성한다.
        /// </summary>
        public AStoreLocalDataEngine()
        {
            // The folder has to exist before any Directory.GetFiles call on it. If creating it
            // fails, the error is logged, a message box is queued and construction is aborted.
            try
            {
                if (!Directory.Exists(_localStorage))
                    Directory.CreateDirectory(_localStorage);
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while create Quavilor Apps local storage!", ex);

                // BeginInvoke only queues the message box on the current thread's dispatcher, so
                // the constructor throws at once instead of waiting for the user to close it.
                Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
                dispatcher.BeginInvoke((Action) (() => KiesMessageBox.Show(string.Format("Cannot create {0}", _localStorage), "Critical Error", MessageBoxButton.OK, MessageBoxImage.Error)));
                // A plain Exception with no message is thrown, so callers learn only that
                // construction failed; the details are in the log entry above.
                throw new Exception();
            }

            // Leftover package and temporary files from earlier runs are removed before the
            // database is read.
            AStoreLocalDataEngineUtil.DeleteTempPackageFiles(_localStorage);
            AStoreLocalDataEngineUtil.DeleteTemporaryFiles(_localStorage);

            // When the manager reports no existing database, InitLocalDB fills it from the .app
            // files found on disk. SetExistDB then marks it as present, so the next start skips
            // the rebuild.
            _localDbManager = new AStoreLocalDbManager();
            if (!_localDbManager.IsExistLocalDB())
            {
                InitLocalDB();
                _localDbManager.SetExistDB();
            }
            // Validation pass over existing rows. Failures here are only logged, so the engine is
            // still built even if this check breaks partway.
            try
            {
                DataRowCollection rowCollection = _localDbManager.LocalDataSet.Tables[AStoreLocalDataEngineUtil.GetLocalDbName()].Rows;
                // Rows that fail validation are gathered here and removed only once the loop over
                // the collection has finished.
                List<DataRow> delList = new List<DataRow>();
                foreach (DataRow row in rowCollection)
                {
                    // Reading a column of a Deleted row throws in ADO.NET, so such rows and
                    // Detached ones are logged and skipped.
                    if (row.RowState == DataRowState.Deleted ||
                        row.RowState == DataRowState.Detached)
                    {
                        AStoreLogger.Information(string.Format(
                            "[AStoreLocalDataEngine.AStoreLocalDataEngine] The status of DataRow is {0}! " +
                            "This DataRow will be skipped!", row.RowState));
                        continue;
                    }
                    // GetAppFileInfo returns null when the file is missing or unreadable; in that
                    // case the row is removed right away.
                    AStoreAppFileInfo info = this.GetAppFileInfo(row["App_File_Path"].ToString(), false);
                    if (info == null)
                    {
                        _localDbManager.DeleteWithDataRow(row);
                        continue;
                    }
                    // The file info and the row are compared; a row that does not match its file
                    // is queued for deletion below.
                    if (!AStoreLocalDataEngineUtil.CheckLocalDataValidationWithDB(info, row))
                    {
                        delList.Add(row);
                    }
                }

                foreach (DataRow row in delList)
                {
                    this._localDbManager.DeleteWithDataRow(row);
                }

                AStoreLogger.Information("AStoreLocalDataEngine is created.");
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while check validation of local data!", ex);
            }
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="AStoreLocalDataEngine"/> class.
        /// </summary>
        ~AStoreLocalDataEngine()
        {
            AStoreLogger.Information("AStoreLocalDataEngine is destroyed.");
        }

        #endregion Constructors

        #region Methods (12)
        // Public Methods (9) 

        /// <summary>
        /// 주어진 AStore Item의 Dimmed 여부를 계산한다.
        /// </summary>
        /// <param name="item">item to be calculated</param>
        /// <returns>true if dimmed</returns>
        public bool IsDimmedStatus(DownloadStatusItem item, string emailId)
        {
            // The state is reset to None first, so a DimmedStatus left by an earlier call never
            // remains. The item is dimmed only when an account is given and the item's account is
            // neither that account nor "ospguestid". Example: emailId "a" with item account "b"
            // gives true and NotCompatibleAccount; an item account of "ospguestid" or an empty
            // emailId gives false.
            bool result = false;

            item.DimmedStatus = AStoreItemDimmedStatus.None;

            if (!String.IsNullOrEmpty(emailId) &&
                item.EMailID != "ospguestid" && item.EMailID != emailId)
            {
                result = true;
                item.DimmedStatus = AStoreItemDimmedStatus.NotCompatibleAccount;
            }

            return result;
        }

        /// <summary>
        /// 주어진 AStore Item의 Dimmed 여부를 계산한다.
        /// </summary>
        /// <param name="item">item to be calculated</param>
        /// <returns>true if dimmed</returns>
        public bool IsDimmedStatus(DownloadStatusItem item, string deviceGroupId, string deviceImei, string devicePlatformVer, string emailId)
        {
            // The checks run in a fixed order and the first match sets the result: no device
            // group, then wrong account, then device group not in AvailableDevice, then platform
            // version. An item therefore reports only one DimmedStatus even when several
            // conditions hold.
            bool result = false;

            item.DimmedStatus = AStoreItemDimmedStatus.None;

            // An empty deviceGroupId means no device is connected. Equals is called on the
            // argument, so it must not be null.
            if (deviceGroupId.Equals(string.Empty))
            {
                result = true;
                item.DimmedStatus = AStoreItemDimmedStatus.DeviceNotConnected;
            }
            else if (!String.IsNullOrEmpty(emailId) &&
                item.EMailID != "ospguestid" && item.EMailID != emailId)
            {
                result = true;
                item.DimmedStatus = AStoreItemDimmedStatus.NotCompatibleAccount;
            }
            else if (deviceGroupId != String.Empty && !item.AvailableDevice.Contains(deviceGroupId))
            {
                result = true;
                item.DimmedStatus = AStoreItemDimmedStatus.NotCompatible;
            }
            else if (AStoreUtil.ComparePlatformVersion(item.Platform.ToString(), item.PlatformVer, devicePlatformVer) > 0)
            {
                result = true;
                item.DimmedStatus = AStoreItemDimmedStatus.NotCompatiblePlatformVer;
            }

            return result;
        }

        /// <summary>
        /// Builds the My Downloads list from the database rows. It marks updates, dimming, Tnp and
        /// rent state, applies the filter, appends active downloads, sorts, and copies live status
        /// from DownloadManager. Null documents keep the previously parsed lists.
        /// </summary>
        public DownloadStatusItems RefreshLocalData(XDocument updateListXDoc, XDocument limitedListXDoc, AStoreMyDownloadsArgs args, string deviceGrpID, string imei, string devicePlatformVer,
            string emailId, bool isAllDimmed)
        {
            ArrayList allItemList = new ArrayList();
            
            DownloadStatusItems items = new DownloadStatusItems();

            Dictionary<string, SideLoadingStatus> curCache = null;
            Dictionary<string, double> curCacheValue = null;
            Dictionary<string, string> curCacheErrorMsg = null;

            // Despite its name, notUpdatable counts non-active items whose status is NotInstalled,
            // and it becomes NotInstalledCount.
            int notUpdatable = 0;
            int updatableCount = 0;

            if (null != updateListXDoc)
            {
                this._updateList = AStoreModelParsingUtil.ParsingPurchaseProductList(updateListXDoc, false);
            }

            if (limitedListXDoc != null)
            {
                this._limitedList = AStoreModelParsingUtil.ParsingPurchaseProductList(limitedListXDoc, false);
            }

            DataRowCollection rowCollection = null;
            try
            {
                // A null DataSet is reloaded before use. If reading the table still fails, an
                // empty DownloadStatusItems with zero counts is returned.
                if (_localDbManager.LocalDataSet == null)
                {
                    _localDbManager.RefreshDataSet();
                }
                rowCollection = _localDbManager.LocalDataSet.Tables[AStoreLocalDataEngineUtil.GetLocalDbName()].Rows;
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while get DataRow from local DB!", ex);

                return items;
            }

            // Rows whose .app file no longer exists are gathered and deleted after the loop. Rows
            // with an empty path, or rows that fail to convert, are skipped but kept.
            var delList = new List<DataRow>();
            foreach (DataRow row in rowCollection)
            {
                if (row.RowState == DataRowState.Deleted ||
                    row.RowState == DataRowState.Detached)
                {
                    AStoreLogger.Information(string.Format(
                        "[AStoreLocalDataEngine.RefreshLocalData] The status of DataRow is {0}! " +
                        "This DataRow will be skipped!", row.RowState));
                    continue;
                }

                string appFilePath = Convert.ToString(row["App_File_Path"]);

                if (String.IsNullOrEmpty(appFilePath))
                    continue;

                if (false == File.Exists(appFilePath))
                {
                    delList.Add(row);
                    continue;
                }

                DownloadStatusItem allItem = AStoreModelConvUtil.DataRow2DownloadStatusItem(row);

                if (null == allItem)
                {
                    AStoreLogger.Information(string.Format("[AStoreLocalDataEngine] Failed to extract DownloadStatusItem from {0}.", appFilePath));
                    continue;
                }
                // The update flag comes from matching product and order IDs against _updateList
                // for the given device platform version, and it switches the button to UPDATE.
                if (AStoreLocalDataEngineUtil.IsUpdatedItem(allItem.ProductId, allItem.OrderID, devicePlatformVer, _updateList))
                {
                    allItem.UpdateYn = true;
                    allItem.ButtonStatus = AStoreItemButtonStatus.UPDATE;
                }

                allItem.IsDimmed = IsDimmedStatus(allItem, deviceGrpID, imei, devicePlatformVer, emailId);

                // With no IMEI, dimmed items and items of another non-guest account are left out
                // of the list entirely. With an IMEI they stay in the list as dimmed items.
                if ((string.IsNullOrEmpty(imei)) && allItem.IsDimmed)
                {
                    continue;
                }
                else if ((string.IsNullOrEmpty(imei)) && (!string.IsNullOrEmpty(emailId)) && (allItem.EMailID != "ospguestid") && (allItem.EMailID != emailId))
                {
                    continue;
                }

                // Active items are left out of both counts. Counting happens before the filter
                // checks below, so the counts cover every item that passed dimming, not only the
                // ones the filter keeps.
                if (true == AStoreUtil.IsActiveItem(allItem.Status))
                {
                    // OK
                }
                else
                {
                    if (allItem.UpdateYn)
                    {
                        updatableCount++;
                    }

                    if (allItem.Status == SideLoadingStatus.NotInstalled)
                    {
                        notUpdatable++;
                    }
                }

                // The NotInstalled filter keeps only NotInstalled items, and the ReadToUpdate
                // filter keeps only items flagged for update. Other filters keep all items.
                if ((args.Filter == AStoreMyDownFilter.NotInstalled) && (allItem.Status != SideLoadingStatus.NotInstalled))
                    continue;

                if ((args.Filter == AStoreMyDownFilter.ReadToUpdate) && (allItem.UpdateYn == false))
                    continue;

                // For a Tnp item, the validity dates are copied from the limited-list entry with
                // the same order and product IDs, and BizType becomes TRY. If no entry matches,
                // the dates are left as they were.
                if (AStoreLocalDataEngineUtil.IsTnpItem(allItem.ProductId, _limitedList))
                {
                    foreach (var tnpItem in _limitedList.PurchaseProducts)
                    {
                        if (allItem.OrderID == tnpItem.OrderID && allItem.ProductId == tnpItem.ProductID)
                        {
                            allItem.ValidDate = tnpItem.ValidDate;
                            allItem.ValidDateStart = tnpItem.ValidDateStart;
                            allItem.ValidDateEnd = tnpItem.ValidDateEnd;
                            allItem.ValidDateCurrent = tnpItem.ValidDateCurrent;
                            allItem.IsValidDateExpired = tnpItem.IsValidDateExpired;
                            break;
                        }
                    }
                    allItem.TnbYn = true;
                    allItem.BizType = AStoreProductBizType.TRY;
                }
                else
                {
                    allItem.TnbYn = false;
                }

                // Rent is checked after Tnp. For an item that is both, the rent entry's dates and
                // BizType RENT overwrite the Tnp values, while TnbYn stays true.
                if (AStoreLocalDataEngineUtil.IsRentItem(allItem.ProductId, _limitedList))
                {
                    foreach (var rentItem in _limitedList.PurchaseProducts)
                    {
                        if (allItem.OrderID == rentItem.OrderID && allItem.ProductId == rentItem.ProductID)
                        {
                            allItem.ValidDate = rentItem.ValidDate;
                            allItem.ValidDateStart = rentItem.ValidDateStart;
                            allItem.ValidDateEnd = rentItem.ValidDateEnd;
                            allItem.ValidDateCurrent = rentItem.ValidDateCurrent;
                            allItem.IsValidDateExpired = rentItem.IsValidDateExpired;
                            break;
                        }
                    }
                    allItem.RentalYn = true;
                    allItem.BizType = AStoreProductBizType.RENT;
                }
                else
                {
                    allItem.RentalYn = false;
                }

                // An unknown platform is derived from the item's device group list. Both sides are
                // lowercased, so "android" and "Android" both map to Android; any other value
                // stays Unknown.
                if (allItem.Platform == AStorePlatformType.Unknown)
                {
                    string devicePlatform = AStoreUtil.GetDevicePlatformFromDeviceGroupIdList(allItem.AvailableDevice);
                    if (devicePlatform.ToLowerInvariant() == "Windows Mobile".ToLowerInvariant())
                        allItem.Platform = AStorePlatformType.Windows_Mobile;
                    else if (devicePlatform.ToLowerInvariant() == "Android".ToLowerInvariant())
                        allItem.Platform = AStorePlatformType.Android;
                    else if (devicePlatform.ToLowerInvariant() == "BADA".ToLowerInvariant())
                        allItem.Platform = AStorePlatformType.Bada;
                    else
                        allItem.Platform = AStorePlatformType.Unknown;
                }

                allItemList.Add(allItem);
            }
            foreach (DataRow row in delList)
            {
                this._localDbManager.DeleteWithDataRow(row);
            }

            // Active DownloadManager items that are missing from the list, compared by Key, are
            // appended without filter, dimming or counting. Example: local keys A and B with
            // active manager items B and C add only C.
            List<DownloadStatusItem> curDownList = new List<DownloadStatusItem>(DownloadManager.GetAllItemList(DownloadManagerType.DownloadStatus));
            foreach (var item in curDownList)
            {
                if (!AStoreUtil.IsActiveItem(item.Status)) continue;
                bool isExist = false;
                for (int i = 0; i < allItemList.Count; i++)
                {
                    if ((allItemList[i] as DownloadStatusItem).Key == item.Key)
                    {
                        isExist = true;
                        break;
                    }
                }
                if (!isExist)
                {
                    allItemList.Add(item);
                }
            }

            #region Sort
            // Sort modes other than the three listed leave the list in row order with the appended
            // downloads at the end.
            switch (args.Sort)
            {
                case AStoreMyDownSort.RecentlyDownloaded:
                    allItemList.Sort(new RecentlyDownloadedComparer());
                    break;
                case AStoreMyDownSort.Alphabetical:
                    allItemList.Sort(new AlphabeticalComparer());
                    break;
                case AStoreMyDownSort.RecentlyUpdated:
                    allItemList.Sort(new RecentlyUpdatedComparer());
                    break;
            }
            AStoreLogger.Information("[AStoreLocalDataEngine] sort is complete.");
            #endregion

            #region Recover Cache
            // Snapshot of status, progress and error message per Key from DownloadManager. These
            // values override what was read from the database, so running downloads show their
            // live state.
            curCache = new Dictionary<string, SideLoadingStatus>();
            curCacheValue = new Dictionary<string, double>();
            curCacheErrorMsg = new Dictionary<string, string>();

            foreach (DownloadStatusItem temp in DownloadManager.GetAllItemList(DownloadManagerType.DownloadStatus))
            {
                // A duplicate Key makes the first Add throw, and the empty catch skips the whole
                // entry, so the first item with a given Key wins in all three dictionaries.
                try
                {
                    curCache.Add(temp.Key, temp.Status);
                    curCacheValue.Add(temp.Key, temp.DownloadValue);
                    curCacheErrorMsg.Add(temp.Key, temp.ErrorMsg);
                }
                catch { }
            }

            foreach (DownloadStatusItem temp in allItemList)
            {
                // isAllDimmed dims every item, appended downloads included, but leaves
                // DimmedStatus unchanged.
                if (isAllDimmed)
                {
                    temp.IsDimmed = true;
                }

                // Items absent from the snapshot throw KeyNotFoundException on the first lookup,
                // which is swallowed, so they keep their database status. The three dictionaries
                // share keys, so either all three values are copied or none is.
                try
                {
                    if (curCache != null && curCache.Count != 0)
                    {
                        temp.Status = curCache[temp.Key];
                        temp.DownloadValue = curCacheValue[temp.Key];
                        temp.ErrorMsg = curCacheErrorMsg[temp.Key];
                    }
                }
                catch { }
                items.Downloads.Add(temp);
            }
            #endregion

            items.UpdateCount = updatableCount;
            items.NotInstalledCount = notUpdatable;

            return items;
        }

        /// <summary>
        /// Computes only the update and not-installed counts from the database rows, using the same
        /// exclusions as RefreshLocalData. It does not check whether the files exist and does not
        /// touch _limitedList.
        /// </summary>
        public void RefreshUpdateNotInstalledCount(out int updateCount, out int notInstalledCount, XDocument purchaseHistoryXDoc, string imei, string emailId, string deviceGrpId, string devicePlatformVer)
        {
            updateCount = 0;
            notInstalledCount = 0;
            if (purchaseHistoryXDoc != null)
            {
                _updateList = AStoreModelParsingUtil.ParsingPurchaseProductList(purchaseHistoryXDoc, false);
            }
         
            // This read is not wrapped in a try block, so an exception while reading the table
            // reaches the caller, with both out values already set to 0.
            DataRowCollection rowCollection = _localDbManager.LocalDataSet.Tables[AStoreLocalDataEngineUtil.GetLocalDbName()].Rows;

            if (rowCollection.Count > 0)
            {
                foreach (DataRow row in rowCollection)
                {
                    if (row.RowState == DataRowState.Deleted ||
                        row.RowState == DataRowState.Detached)
                    {
                        AStoreLogger.Information(string.Format(
                            "[AStoreLocalDataEngine.AStoreLocalDataEngine] The status of DataRow is {0}! " +
                            "This DataRow will be skipped!", row.RowState));
                        continue;
                    }

                    DownloadStatusItem item = AStoreModelConvUtil.DataRow2DownloadStatusItem(row);
                    
                    // With neither a device group nor an IMEI, only the account check can dim an
                    // item. Otherwise the full device check runs, and any dimmed item is left out
                    // of the counts.
                    if (string.IsNullOrEmpty(deviceGrpId) && string.IsNullOrEmpty(imei))
                    {
                        if (IsDimmedStatus(item, emailId))
                        {
                            continue;
                        }
                    }
                    else
                    {
                        if (IsDimmedStatus(item, deviceGrpId, imei, devicePlatformVer, emailId))
                        {
                            continue;
                        }
                    }

                    if ((String.IsNullOrEmpty(imei)) && !String.IsNullOrEmpty(emailId) && (item.EMailID != "ospguestid") && (item.EMailID != emailId))
                        continue;

                    // The update check here uses the platform version read from the connected
                    // device rather than the devicePlatformVer argument.
                    if (AStoreLocalDataEngineUtil.IsUpdatedItem(item.ProductId, item.OrderID, AStoreDeviceEngineUtil.GetConnectedPlatformVersion(), _updateList))
                    {
                        item.UpdateYn = true;
                        item.ButtonStatus = AStoreItemButtonStatus.UPDATE;
                    }

                    if (true == AStoreUtil.IsActiveItem(item.Status))
                    {
                        // Sideloading은 update Count, Install Count에 포함시키지 않음
                    }
                    else
                    {
                        if (item.UpdateYn)
                        {
                            updateCount++;
                        }

                        if (item.Status == SideLoadingStatus.NotInstalled)
                        {
                            notInstalledCount++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// My Download에 추가 시키기 위해 Local Storage에 저장된 .app 또는 .cab 파일에서 정보를 가져와 AStoreItem 형태로 반환한다.
        /// </summary>
        /// <param name="item">download or sideloading item</param>
        /// <param name="doHash">doHash = True -> sideloading, False -> download</param>
        /// <returns>OUT Parameter AStore Item Model</returns>
        public DownloadStatusItem GetDownloadItemFromLocalData(DownloadStatusItem item, bool doHash, bool fromDownloadManagement)
        {
            // With doHash false, the item is looked up in the database and dimmed against the
            // connected device and current account. With doHash true, the matching .app file is
            // read again with hashing, and the result is returned only if its Key equals the
            // item's Key.
            if (!doHash)
            {
                DownloadStatusItem targetItem = FindDownloadItemFromLocalData(item, fromDownloadManagement);

                if (targetItem != null)
                {
                    // Local data내에 있는 정보를 현재 연결된 장치와 비교하여 대상이 다를 경우 Dimming.
                    String deviceGroupId = AStoreDeviceEngineUtil.GetConnectedDeviceGrpID();
                    String devicePlatformVer = AStoreDeviceEngineUtil.GetConnectedPlatformVersion();
                    String emailId = AStoreStatic.AStoreManagerRef.CurrentEMailID;
                    String deviceImei = AStoreDeviceEngineUtil.GetConnectedDeviceIMEI();

                    // With no device group and no IMEI, the item is dimmed without calling
                    // IsDimmedStatus, so DimmedStatus keeps whatever the conversion set.
                    if ((string.IsNullOrEmpty(deviceGroupId)) && (string.IsNullOrEmpty(deviceImei)))
                    {
                        targetItem.IsDimmed = true;
                    }
                    else
                    {
                        targetItem.IsDimmed = IsDimmedStatus(targetItem, deviceGroupId, deviceImei, devicePlatformVer, emailId);
                    }
                }

                return targetItem;
            }
            else
            {
                // The path comparison is an exact, case-sensitive string match against
                // item.AppPath. If no file matches, or the Key differs, null is returned.
                foreach (var filePath in Directory.GetFiles(_localStorage, "*.app"))
                {
                    if (item.AppPath.Equals(filePath))
                    {
                        AStoreAppFileInfo info = GetAppFileInfo(filePath, doHash);
                        if (info != null)
                        {
                            DownloadStatusItem localItem = AStoreModelConvUtil.AppFileInfo2DownloadStatusItem(info);
                            // The file size is taken from the incoming item instead of from the
                            // .app file info.
                            localItem.FileSize = item.FileSize;
                            if (localItem.Key.Equals(item.Key))
                                return localItem;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Extracts the original package synchronously to downloadPath. It returns false when the
        /// file is missing or extraction fails; an unreadable file gives a null info, and the
        /// resulting exception is caught and also yields false.
        /// </summary>
        public bool ExtractPackageLocal(DownloadStatusItem item, string downloadPath)
        {
            try
            {
                if (File.Exists(item.AppPath) == false)
                {
                    AStoreLogger.Information(string.Format("[AStoreLocalDataEngine] File not exist - {0}", item.AppPath));
                    return false;
                }

                AStoreAppFileInfo info = this.GetAppFileInfo(item.AppPath, false);

                if (info.ExtractOriginalFile(downloadPath))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while extract package!", ex);
            }

            return false;
        }

        /// <summary>
        /// My Download에서 sideloading을 위해 Local Storage에 저장된 .app 파일에서 Package 파일을 꺼낸다.
        /// </summary>
        /// <param name="item">AStore Item Model</param>
        /// <param name="platform">Target Platform에 따라 확장자가 .wgt, .apk와 같이 변경된다.</param>
        public void ExtractPackage(DownloadStatusItem item, AStorePlatformType platform, Action<string>  callback)
        {            
            // The callback receives string.Empty on any failure, or the extracted file's path on
            // success. The success case is reported from the worker's completed handler, not from
            // this call.
            try
            {
                if (File.Exists(item.AppPath) == false)
                {
                    AStoreLogger.Information(string.Format("[AStoreLocalDataEngine] File not exist - {0}", item.AppPath));
                    callback.Invoke(string.Empty);
                    return;
                }

                AStoreAppFileInfo info = this.GetAppFileInfo(item.AppPath, false);
                // The output path is the raw path of the .app plus an extension chosen by
                // platform. Example: Android gives raw path + ".apk"; Bada gives ".wgt" when the
                // target platform is Native_Widget, otherwise ".oap".
                string targetPath = AStoreLocalDataEngineUtil.GetRawPath(item.AppPath);

                string ext = string.Empty;
                switch (platform)
                {
                    case AStorePlatformType.Windows_Mobile:
                        ext = ".cab";
                        break;
                    case AStorePlatformType.Bada:
                        if (info.targetPlatform == AStoreApplType.Native_Widget.ToString())
                            ext = ".wgt";
                        else
                            ext = ".oap";
                        break;
                    case AStorePlatformType.SLP:
                        if (info.targetPlatform == AStoreApplType.Native_Widget.ToString())
                            ext = ".wgt";
                        else if (info.targetPlatform == AStoreApplType.Java_App.ToString())
                            ext = ".jar";
                        else
                            ext = ".deb";
                        break;
                    case AStorePlatformType.Android:
                        ext = ".apk";
                        break;
                    default:
                        ext = ".oap";
                        break;
                }

                AStoreLogger.Information(string.Format("[AStoreLocalDataEngine] Extension of extract package is {0}.", ext));

                targetPath += ext;
                // RunWorkerCompleted is raised through the synchronization context that was
                // current when RunWorkerAsync was called. So when this starts on a WPF dispatcher
                // thread, the callback runs back on that thread.
                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += new DoWorkEventHandler(extractBw_DoWork);
                bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(extractBw_RunWorkerCompleted);
                ExtractModel extract = new ExtractModel(targetPath, info, callback);
                bw.RunWorkerAsync(extract);
             
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] Exception is occured while extract app package.", ex);
                callback.Invoke(string.Empty);
            }
        }

        /// <summary>
        /// IP Store Item을 Local Storage와 AStore Local DB에 저장한다.
        /// .aar 또는 zip화 된 .app, .cab 파일은 복사한 뒤 확장자를 .app 및 .cab으로 변경하고 App File Info를 추가하여 Local Storage 에 저장한다.
        /// 추가적으로 Local DB에 해당 항목을 추가한다.
        /// </summary>
        /// <param name="item">IP Store item Info</param>
        /// <param name="fullPath">aar 또는 zip화 된 Package 파일</param>
        public void InsertAppToLocalData(DownloadStatusItem item, string emailID, string fullPath, Action<DownloadStatusItem, bool> callback)
        {
            AStoreAppFileInfo info = new AStoreAppFileInfo();
            FileInfo fi = null;
            FileStream chkFs = null;
            try
            {
                fi = new FileInfo(fullPath);
                if (fi != null && File.Exists(fullPath) )
                {
                    // A file under 512 bytes is deleted and reported at once as callback(null,
                    // false), and no worker is started.
                    if (fi.Length < 512) {
                        try
                        {
                            fi.Delete();
                        }
                        catch { }
                        AStoreLogger.Error("[AStoreLocalDataEngine] Download file size is too small. Check 1-time URL issue.");
                        callback(null, false);
                        return;
                    }
                }

                info = AStoreModelConvUtil.DownluadStatusItem2AppFileInfo(item);

                int maxNum;
                // Existing rows with the same product and account decide the title suffix.
                // Example: titles "Foo" and "Foo (2)" give a count of 2 and maxNum 2, so the new
                // title becomes "Foo (3)". A count of -1 after an error adds no suffix.
                int sameNamedAppCount = CountAppWithSameName(info, out maxNum);

                if (sameNamedAppCount > 0)
                {
                    info.title += string.Format(" ({0})", maxNum + 1);
                }

                // An empty account is stored as "ospguestid". UpdateStatusToInstalled later gives
                // such items the current account.
                info.EMailID = String.IsNullOrEmpty(emailID) ? "ospguestid" : emailID;

                // The size is read through an opened stream. If an exception occurs, it is closed
                // in the catch block below.
                chkFs = new FileStream(fullPath, FileMode.Open, FileAccess.Read);
                info.FileSize = chkFs.Length;
                chkFs.Close();

                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += new DoWorkEventHandler(insertBw_DoWork);
                bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(insertBw_RunWorkerCompleted);
                InsertModel insert = new InsertModel(info, fullPath, callback);
                // Creating the .app file and extracting the thumbnail run on the worker. The
                // database insert and the callback follow in insertBw_RunWorkerCompleted.
                bw.RunWorkerAsync(insert);
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while insert app to local storage.", ex);
                if (chkFs != null)
                {
                    chkFs.Close();
                }
                callback(null, false);
            }
        }

        /// <summary>
        /// Local DB에 있는 item을 갱신한다. 
        /// </summary>
        /// <param name="item">item to be updated</param>
        /// <returns>item that updated in Local DB</returns>
        public DownloadStatusItem UpdateAppToLocalData(DownloadStatusItem item)
        {
            // Finds the stored .app by order and product ID, writes the new version, app version
            // and download date into it, recreates the file and updates the row. It returns null
            // when no file matches or any step throws. On success the incoming item is returned
            // with AppPath pointing to the rewritten file.
            DownloadStatusItem storeItem = new DownloadStatusItem();

            try
            {
                string targetAppFilePath = FindAppFromLocalDataForUpdate(item.OrderID, item.ProductId);

                if (string.IsNullOrEmpty(targetAppFilePath))
                {
                    return null;
                }

                AStoreAppFileInfo info = GetAppFileInfo(targetAppFilePath, false);

                info.version = item.Version;
                info.AppVersion = item.AppVersion;
                info.downloadDate = item.DownloadDate;

                // The .app extension is ensured so that GetFileNameWithoutExtension strips exactly
                // it. Example: "x.zip" becomes "x.zip.app" and yields "x.zip", while "x.app"
                // yields "x".
                if (Path.GetExtension(item.AppPath).ToLowerInvariant() != ".app")
                {
                    item.AppPath = item.AppPath + ".app";
                }
                info.CreateAppFile(Path.GetFileNameWithoutExtension(item.AppPath));
                item.AppPath = info.FilePath;

                _localDbManager.UpdateDataRowFromDownloadItem(item);
              
                storeItem = AStoreModelConvUtil.AppFileInfo2DownloadStatusItem(info);
                storeItem.DownloadValue = item.DownloadValue;

                AStoreLogger.Information(string.Format("[AStoreLocalDataEngine] {0} app is updated successfully!", storeItem.ProductName));
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while update app from local storage.", ex);
                return null;
            }
            return item;
        }

        /// <summary>
        /// 주어진 App Item을 Installed 상태로 바꾼다.
        /// </summary>
        /// <param name="item">item to be updated</param>
        /// <returns>item that updated</returns>
        public DownloadStatusItem UpdateStatusToInstalled(DownloadStatusItem item, string imei, string currentEmailId)
        {
            // Marks the stored .app as installed and, if it belongs to "ospguestid", gives it the
            // current account, then rewrites the file and row. It returns null for a null item,
            // when no file path matches, or on error. It returns the input item unchanged when
            // nothing needed changing.
            if (item == null)
            {
                return null;
            }

            DownloadStatusItem storeItem = null;
            AStoreAppFileInfo info = null;
            bool hasChange = false;

            try
            {
                foreach (var filePath in Directory.GetFiles(_localStorage, "*.app"))
                {
                    if (filePath.Equals(item.AppPath))
                    {
                        // info and tempInfo are the same object, so the checks below read fields
                        // that earlier lines in this block may already have set.
                        AStoreAppFileInfo tempInfo = GetAppFileInfo(filePath, true);
                        info = tempInfo;

                        if (tempInfo.installComplete == 0)
                        {
                            info.installComplete = 1;
                            info.installDate = DateTime.Now.ToString("yyyyMMddHHmmss");
                            info.installDevIMEI = imei;
                            hasChange = true;
                        }

                        if (tempInfo.EMailID == "ospguestid")
                        {
                            info.EMailID = currentEmailId;
                            hasChange = true;
                        }

                        if (!hasChange)
                        {
                            return item;
                        }

                        // If the current account is empty, the guest value is restored so the file
                        // never stores an empty account.
                        if (string.IsNullOrEmpty(info.EMailID))
                        {
                            info.EMailID = "ospguestid";
                        }

                        // The original package is extracted next to the .app, and the .app is then
                        // recreated under the same base name so it carries the changed install and
                        // account fields.
                        string targetPath = AStoreLocalDataEngineUtil.GetRawPath(info.FilePath);
                        tempInfo.ExtractOriginalFile(targetPath);
                        targetPath = Path.GetFileNameWithoutExtension(info.FilePath);
                        info.CreateAppFile(targetPath);

                        _localDbManager.UpdateDataRowFromAppInfo(info);

                        storeItem = AStoreModelConvUtil.AppFileInfo2DownloadStatusItem(info);

                        // The business-type, validity, price and recommendation fields are copied
                        // from the incoming item onto the item converted from file info.
                        storeItem.TnbYn = item.TnbYn;
                        storeItem.RentalYn = item.RentalYn;
                        storeItem.BizType = item.BizType;
                        storeItem.ValidDate = item.ValidDate;
                        storeItem.ValidDateStart = item.ValidDateStart;
                        storeItem.ValidDateEnd = item.ValidDateEnd;
                        storeItem.ValidDateCurrent = item.ValidDateCurrent;
                        storeItem.TermPriceList = item.TermPriceList;
                        storeItem.RecommendReasonType = item.RecommendReasonType;

                        // A Sideloading status on the incoming item is kept; any other status
                        // comes from the converted file info.
                        if (item.Status == SideLoadingStatus.Sideloading)
                        {
                            storeItem.Status = item.Status;
                        }

                        break;
                    }
                }

                AStoreLogger.Information(string.Format("[AStoreLocalDataEngine] {0} app status is changed to INSTALLED successfully!", item.ProductName));
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while update app status to installed.", ex);
                storeItem = null;
            }

            return storeItem;
        }

        /// <summary>
        /// AStore Item을 Local Storage와 Local DB로부터 삭제한다.
        /// </summary>
        /// <param name="item">item to be deleted</param>
        public void DeleteAppFromLocalData(DownloadStatusItem item)
        {
            // Deletes the .app file and its .img thumbnail, then the database row by order and
            // product ID. The row is deleted even if deleting the file fails.
            if (!AStoreLocalDataEngineUtil.DeleteFile(item.AppPath))
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] Exception has occurred while delete app from local storage.");
            }

            AStoreLocalDataEngineUtil.DeleteFile(item.AppPath + ".img");
            _localDbManager.DeleteWithKey(item.OrderID, item.ProductId);
        }

        /// <summary>
        /// My Download에 있는 Download Package 파일을 삭제한다.
        /// </summary>
        public void DeleteTempPackageFiles()
        {
            AStoreLocalDataEngineUtil.DeleteTempPackageFiles(_localStorage);
        }

        /// <summary>
        /// Closes the database and then removes package and temporary files, so the engine must not
        /// be used after this call.
        /// </summary>
        public void Dispose()
        {
            _localDbManager.closeLocalDB();
            AStoreLocalDataEngineUtil.DeleteTempPackageFiles(_localStorage);
            AStoreLocalDataEngineUtil.DeleteTemporaryFiles(_localStorage);
        }

        // Private Methods (9) 

        private void InitLocalDB()
        {
            // Rebuilds the rows from the .app files on disk. A file that cannot be read, or whose
            // row insert fails, is deleted, so every file left afterwards has a row.
            foreach (var filePath in Directory.GetFiles(_localStorage, "*.app"))
            {
                AStoreAppFileInfo info = GetAppFileInfo(filePath, false);
                if (info == null)
                {
                    AStoreLocalDataEngineUtil.DeleteFile(filePath);
                    continue;
                }

                bool insertRes = _localDbManager.InsertFromAppInfo(info);
                if (!insertRes)
                {
                    AStoreLocalDataEngineUtil.DeleteFile(info.FilePath);
                }
            }
        }

        /// <summary>
        /// Runs on the worker thread. The outcome is stored in the model, with false on exception,
        /// and the model is passed to the completed handler through e.Result.
        /// </summary>
        private void extractBw_DoWork(object sender, DoWorkEventArgs e)
        {
            ExtractModel extract = e.Argument as ExtractModel;
            if (extract != null)
            {
                try
                {
                    extract.ret = extract.Info.ExtractOriginalFile(extract.TargetPath);
                }
                catch (Exception ex)
                {
                    AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while extract raw package file!", ex);
                    extract.ret = false;
                }
            }
            e.Result = extract;
        }

        /// <summary>
        /// Calls the caller's callback with string.Empty on failure or with the target path on
        /// success. Nothing is called when the result is not an ExtractModel.
        /// </summary>
        private void extractBw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ExtractModel extract = e.Result as ExtractModel;
            if (extract != null)
            {
                if (!extract.ret)
                {
                    AStoreLogger.Information(string.Format("[AStoreLocalDataEngine] Failed to extract original package - {0}", extract.TargetPath));
                    extract.Callback(string.Empty);
                }
                else
                {
                    extract.Callback(extract.TargetPath);
                }
            }
        }

        /// <summary>
        /// Creates the .app file named after the downloaded file, then extracts its thumbnail. If
        /// either fails, the downloaded file is deleted and the model is marked as failed.
        /// </summary>
        private void insertBw_DoWork(object sender, DoWorkEventArgs e)
        {
            bool ret = false;
            InsertModel insert = e.Argument as InsertModel;
            if (insert != null)
            {
                try
                {
                    ret = insert.Info.CreateAppFile(Path.GetFileName(insert.FullPath));
                    AStoreLocalDataEngineUtil.ExtractThumbnailImg(insert.Info.Thumbnail, insert.Info.FilePath);
                }
                catch (Exception ex)
                {
                    AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while insert app to local storage!", ex);
                    ret = false;
                }

                if (!ret)
                {
                    AStoreLogger.Error(string.Format("[AStoreLocalDataEngine] Failed to create .app file from {0}.", insert.FullPath));
                    AStoreLocalDataEngineUtil.DeleteFile(insert.FullPath);
                    insert.ret = false;
                }
                else
                {
                    insert.ret = true;
                }
            }
            e.Result = insert;
        }

        /// <summary>
        /// Converts the created file info to an item and inserts it into the database. Each outcome
        /// is reported by queuing the callback on the current thread's dispatcher, with the
        /// database insert result as the success flag.
        /// </summary>
        private void insertBw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            DownloadStatusItem item = null;
            InsertModel insert = e.Result as InsertModel;
            if (insert != null)
            {
                if (!insert.ret)
                {
                    Dispatcher.CurrentDispatcher.BeginInvoke((Action) (() => insert.Callback(item, false)));
                    return;
                }

                item = AStoreModelConvUtil.AppFileInfo2DownloadStatusItem(insert.Info);
                if (item == null)
                {
                    // When the conversion fails, both the downloaded file and the .app built from
                    // its path are deleted before failure is reported.
                    AStoreLocalDataEngineUtil.DeleteFile(insert.FullPath);
                    AStoreLocalDataEngineUtil.DeleteFile(insert.FullPath + ".app");
                    Dispatcher.CurrentDispatcher.BeginInvoke((Action) (() => insert.Callback(item, false)));
                    return;
                }

                bool ret = _localDbManager.InsertFromAppInfo(insert.Info);
                Dispatcher.CurrentDispatcher.BeginInvoke((Action) (() => insert.Callback(item, ret)));

                AStoreLogger.Information("[AStoreLocalDataEngine] Succeed to insert app to local storage.");
            }
            else
            {
                Dispatcher.CurrentDispatcher.BeginInvoke((Action) (() => insert.Callback(null, false)));
            }
        }

        /// <summary>
        /// 주어진 경로를 이용하여 AStore AppFile의 Information을 가져온다.
        /// </summary>
        /// <param name="fullPath">file path</param>
        /// <returns>OUT Parameter AstoreAPPFileInfo</returns>
        private AStoreAppFileInfo GetAppFileInfo(string fullPath, bool doHash)
        {
            // Returns null when the file does not exist or when reading it throws; the exception
            // is logged. doHash is passed straight to the AStoreAppFileInfo constructor.
            AStoreAppFileInfo info = null;
            try
            {
                if (File.Exists(fullPath))
                {
                    info = new AStoreAppFileInfo(fullPath, doHash);
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while get app file info.", ex);
            }
            return info;
        }

        /// <summary>
        /// 주어진 Info와 동일한 Product ID를 가진 항목의 개수를 센다.
        /// </summary>
        /// <param name="info">filename or productId</param>
        /// <returns>count of apps with same name</returns>
        private int CountAppWithSameName(AStoreAppFileInfo info, out int maxNum)
        {
            // Counts rows with the same Product_ID and User_ID and finds the highest trailing
            // "(n)" in their titles. Example: "Foo (3)" loses its ")" to become "Foo (3", the text
            // after the last "(" parses to 3, and maxNum becomes 3. A title without a number is
            // counted but leaves maxNum alone. Any exception returns -1.
            string name = string.Empty;
            int count = 0;
            int titleNumber = 0;
            maxNum = 0;

            try
            {
                DataRowCollection rowCollection = _localDbManager.LocalDataSet.Tables[AStoreLocalDataEngineUtil.GetLocalDbName()].Rows;
                foreach (DataRow row in rowCollection)
                {
                    if (row.RowState == DataRowState.Deleted ||
                        row.RowState == DataRowState.Detached)
                    {
                        AStoreLogger.Information(string.Format(
                            "[AStoreLocalDataEngine.CountAppWithSameName] The status of DataRow is {0}! " +
                            "This DataRow will be skipped!", row.RowState));
                        continue;
                    }

                    if ((row["Product_ID"].ToString() == info.productID) && (row["User_ID"].ToString() == info.EMailID))
                    {
                        count++;
                        name = row["Title"].ToString() as String;
                        if (name[name.Length - 1].Equals(')'))
                        {
                            name = name.Remove(name.Length - 1, 1);

                            if (Int32.TryParse(name.Substring(name.LastIndexOf('(') + 1), out titleNumber) && titleNumber > maxNum)
                            {
                                maxNum = titleNumber;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while count same named apps.", ex);
                count = -1;
            }
            return count;
        }

        /// <summary>
        /// 주어진 Order ID와 Product ID를 사용하여 Local Storage로부터 이미 다운로드 된 app 파일을 찾는다.
        /// </summary>
        /// <param name="orderId">order id</param>
        /// <param name="productId">product id</param>
        /// <returns>file path of app file</returns>
        private string FindAppFromLocalDataForUpdate(string orderId, string productId)
        {
            // Reads each .app file in turn and returns the path of the first whose ShopID equals
            // the order ID and whose productID matches. It returns an empty string when none
            // matches or when reading throws.
            try
            {
                foreach (var filePath in Directory.GetFiles(_localStorage, "*.app"))
                {
                    AStoreAppFileInfo info = GetAppFileInfo(filePath, false);
                    if (info.ShopID == orderId && info.productID == productId)
                    {
                        AStoreLogger.Information(string.Format("[AStoreLocalDataEngine] {0} is found from My Downloads to update!", productId));
                        return filePath;
                    }
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while find app from local storage for update.", ex);
            }
            return string.Empty;
        }

        /// <summary>
        /// Local Storage로부터 이미 다운로드 된 app 파일을 찾는다.
        /// </summary>
        /// <param name="fullPath">app file path</param>
        /// <returns>app file info</returns>
        private AStoreAppFileInfo FindAppFromLocalData(string fullPath)
        {
            // Returns the info of the first .app file whose stored FilePath equals the path it was
            // read from, or null if none matches or an error occurs.
            AStoreAppFileInfo info = null;
            try
            {
                foreach (var filePath in Directory.GetFiles(_localStorage, "*.app"))
                {
                    info = GetAppFileInfo(filePath, false);
                    if (info.FilePath == filePath)
                    {
                        AStoreLogger.Information(string.Format("[AStoreLocalDataEngine] Find {0} from local storage.", filePath));
                        break;
                    }
                    info = null;
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while find app from local storage.", ex);
            }
            return info;
        }

        /// <summary>
        /// Local DB에서 Product ID와 Order ID(Order ID가 없으면 현재 계정)가 일치하는 AStoreItem을 가져온다.
        /// </summary>
        /// <returns>AStoreItem</returns>
#pragma warning disable 162
        private DownloadStatusItem FindDownloadItemFromLocalData(DownloadStatusItem item, bool fromDownloadManagement)
        {
            string deviceImei = AStoreDeviceEngineUtil.GetConnectedDeviceIMEI();

            if (item == null)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] Received item is null when process FindDownloadItemFromLocalData()!");
                return null;
            }

            try
            {
                DataRowCollection rowCollection = _localDbManager.LocalDataSet.Tables[AStoreLocalDataEngineUtil.GetLocalDbName()].Rows;
                DownloadStatusItem result = null;
                foreach (DataRow row in rowCollection)
                {
                    if (row.RowState == DataRowState.Deleted ||
                        row.RowState == DataRowState.Detached)
                    {
                        AStoreLogger.Information(string.Format(
                            "[AStoreLocalDataEngine.FindDownloadItemFromLocalData] The status of DataRow is {0}! " +
                            "This DataRow will be skipped!", row.RowState));
                        continue;
                    }

                    // Returns the first row with the same Product_ID that also matches the item's
                    // OrderID. When the item has no OrderID, the row must match the current
                    // account instead. Rows that match the product but fail this test are passed
                    // over.
                    if (row["Product_ID"].ToString() == item.ProductId)
                    {
                        result = AStoreModelConvUtil.DataRow2DownloadStatusItem(row);

                        // Order ID가 있으면 Order ID를 비교해본다.
                        if (!string.IsNullOrEmpty(item.OrderID))
                        {
                            if (result.OrderID == item.OrderID)
                            {
                                return result;
                            }
                        }
                        else// Order ID가 없는 경우 Order ID를 비교하지 않는다.
                        {
                            if (result.EMailID == AStoreStatic.AStoreManagerRef.CurrentEMailID)
                            {
                                return result;
                            }
                        }
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while process FindDownloadItemFromLocalData()!", ex);
                return null;
            }
        }
#pragma warning restore
        #endregion Methods
    }
}
