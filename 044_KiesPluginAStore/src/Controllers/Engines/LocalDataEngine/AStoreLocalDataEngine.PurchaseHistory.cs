/*
 * Builds the download list by merging rows of the local database table with parsed purchase
 * history and with active entries from the download manager, then filtering, sorting and
 * overlaying live progress. RefreshLocalData parses purchase history into a shared field that
 * RefreshUpdateNotInstalledCount reads and may replace. Rows whose app file no longer exists are
 * collected during the scan and deleted afterwards. GetDownloadItemFromLocalData finds a single
 * item either by order and product ID in the table or by rescanning .app files with hashing.
 */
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
    public sealed partial class AStoreLocalDataEngine
    {
        /// <summary>
        /// Purchase history from the latest parse; RefreshUpdateNotInstalledCount keeps the
        /// previous value when given a null document, so its result depends on which refresh ran
        /// before.
        /// </summary>
        private PurchaseProductList _purchaseHistoryList;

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

            // Parsed before the row scan because IsUpdatedItem compares each row against this
            // list.
            _purchaseHistoryList = AStoreModelParsingUtil.ParsingPurchaseProductList(purchaseHistoryXDoc);

            DataRowCollection rows = null;
            try
            {
                // The data set is loaded on first use; any failure here, such as a missing table,
                // logs and returns an empty result with both counts zero.
                if (_localDbManager.LocalDataSet == null)
                    _localDbManager.RefreshDataSet();

                rows = _localDbManager.LocalDataSet.Tables[AStoreLocalDataEngineUtil.GetLocalDbName()].Rows;
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while get DataRow from local DB!", e);
                return result;
            }

            // Rows are only collected here and removed after the loop, since deleting during the
            // foreach would change the collection being enumerated.
            var deleteRows = new List<DataRow>();
            foreach (DataRow row in rows)
            {
                // Reading current values of a deleted row throws, so such rows are skipped before
                // any field access.
                if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
                {
                    AStoreLogger.Information(string.Format("[AStoreLocalDataEngine.RefreshLocalData] The status of DataRow is {0}! This DataRow will be skipped!", row.RowState));
                    continue;
                }

                string appFilePath = Convert.ToString(row["App_File_Path"]);
                // Rows without a path are skipped but kept; only rows whose path points to a
                // missing file are deleted.
                if (string.IsNullOrEmpty(appFilePath))
                    continue;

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

                // UpdateYn is only ever set to true here, so a true value coming from the row is
                // never cleared.
                if (AStoreLocalDataEngineUtil.IsUpdatedItem(downloadStatusItem.ProductId, downloadStatusItem.OrderID, _purchaseHistoryList))
                    downloadStatusItem.UpdateYn = true;

                downloadStatusItem.IsDimmed = IsDimmedStatus(downloadStatusItem, deviceGrpID, imei, devicePlatformVer, emailId);

                // Counting happens before the filter checks, so the counts cover every usable row.
                // Example: filter ReadToUpdate over three rows with one updatable gives a list of
                // one item, UpdateCount 1, and NotInstalledCount taken over all three rows.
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

            // Active download-manager items not already present by Key are appended whatever the
            // filter is, so an in-progress item always shows.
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

            // Any other sort value leaves the order as built: table rows in table order, then
            // appended active items.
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

            appItemStatusMap = new Dictionary<string, SideLoadingStatus>();
            appItemDownloadValueMap = new Dictionary<string, double>();
            appItemErrorMsgMap = new Dictionary<string, string>();

            // Maps each Key to the manager's status, progress and error. On a duplicate Key the
            // first Add throws and the catch skips the other two, so all three maps keep the first
            // entry and share the same keys.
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
                // isAllDimmed overrides the per-item result of IsDimmedStatus.
                if (isAllDimmed)
                    item.IsDimmed = true;

                if (appItemStatusMap != null && appItemStatusMap.Count > 0)
                {
                    // A Key missing from the maps throws on the first lookup, so the item keeps
                    // its table values; because the maps share keys, an item is never updated only
                    // partly.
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
        /// Counts over the download manager's MyDownloads list rather than the table, and marks
        /// matching items as updatable on those shared objects.
        /// </summary>
        public void RefreshUpdateNotInstalledCount(out int updateCount, out int notInstalledCount, XDocument purchaseHistoryXDoc, string imei, string emailId)
        {
            updateCount = 0;
            notInstalledCount = 0;
            if (purchaseHistoryXDoc != null)
            {
                _purchaseHistoryList = AStoreModelParsingUtil.ParsingPurchaseProductList(purchaseHistoryXDoc);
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
        /// With doHash false the item is looked up in the table. Otherwise each .app file in local
        /// storage is checked: the path must equal AppPath exactly, the file info is read with
        /// hashing, FileSize is copied from the input, and the item is returned only if its Key
        /// matches; otherwise null.
        /// </summary>
        public DownloadStatusItem GetDownloadItemFromLocalData(DownloadStatusItem item, bool doHash)
        {
            if (!doHash)
                return FindDownloadItemFromLocalData(item);

            // GetFiles returns paths that include _localStorage, so AppPath must be in the same
            // form for the ordinal Equals to match.
            string[] targetfileEntries = Directory.GetFiles(_localStorage, "*.app");

            foreach (string fileName in targetfileEntries)
            {
                if (!item.AppPath.Equals(fileName))
                    continue;

                AStoreAppFileInfo info = GetAppFileInfo(fileName, doHash);
                if (info == null)
                    continue;

                DownloadStatusItem downloadStatusItem = AStoreModelConvUtil.AppFileInfo2DownloadStatusItem(info);
                downloadStatusItem.FileSize = item.FileSize;

                if (downloadStatusItem.Key.Equals(item.Key))
                    return downloadStatusItem;
            }

            return null;
        }

        /// <summary>
        /// Returns the row whose Key matches the item. If rows match on order and product but none
        /// on Key, the last such row is returned; null if nothing matches, the input is null, or
        /// reading fails.
        /// </summary>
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

                // Reached when no Key matched; compareItem then holds the last order and product
                // match, or null.
                return compareItem;
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[AStoreLocalDataEngine] An exception has occurred while process FindDownloadItemFromLocalData()!", e);
                return null;
            }
        }
    }
}
