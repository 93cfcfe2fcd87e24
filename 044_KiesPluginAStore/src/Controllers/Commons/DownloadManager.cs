/*
 * Keeps two view models, the download status panel and the My Downloads list, in step by sending
 * each download event to one or both of them. The view models are registered through the two
 * setters and cleared by Dispose. Until both are registered, nearly every method returns early or
 * returns null, false or 0, and changes nothing, so registration must come before any item is
 * added or updated. A DownloadManagerType argument picks which view model a call reaches, and Both
 * means each in turn. A separate static list of size strings is kept apart from the view models,
 * and Dispose leaves it alone.
 */
using System;
using System.Collections.Generic;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.ViewModels;
using System.Collections.ObjectModel;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Controllers.Utils;

namespace Kies.Plugin.AStore.Controllers.Commons
{
    public static partial class DownloadManager
    {
        /// <summary>
        /// Size strings recorded by InsertFileDownloadSize and queried by CheckFileDownloadSize.
        /// Duplicates are allowed, and the keyed remove drops only the first match.
        /// </summary>
        public static List<string> _fileDownloadSizeList = new List<string>();

        /// <summary>
        /// Null until SetMyDownloadsViewModel runs, and null again after Dispose.
        /// </summary>
        private static MyDownloadsViewModel MyDownloadsViewModel { get; set; }

        /// <summary>
        /// Null until SetDownloadStatusViewModel runs, and null again after Dispose.
        /// </summary>
        private static DownloadStatusViewModel DownloadStatusViewModel { get; set; }

        public static void SetDownloadStatusViewModel(DownloadStatusViewModel downloadStatusViewMode)
        {
            DownloadStatusViewModel = downloadStatusViewMode;
        }

        public static void SetMyDownloadsViewModel(MyDownloadsViewModel myDownloadsViewMode)
        {
            MyDownloadsViewModel = myDownloadsViewMode;
        }

        /// <summary>
        /// After this, the guarded methods become no-ops until both setters are called again. The
        /// size list is not cleared here.
        /// </summary>
        public static void Dispose()
        {
            MyDownloadsViewModel = null;
            DownloadStatusViewModel = null;
        }

        #region Common Method

        /// <summary>
        /// Add the new item to download manager
        /// </summary>
        /// <param name="item"></param>
        public static void Add(DownloadStatusItem item, DownloadManagerType type)
        {
            // Both view models must be registered even when type names only one of them. Otherwise
            // the item is dropped without any notice.
            if (MyDownloadsViewModel == null || DownloadStatusViewModel == null)
            {
                return;
            }

            // The status panel gets the item first, then My Downloads. With Both, the same item
            // object is passed to each.
            if (type == DownloadManagerType.Both || type == DownloadManagerType.DownloadStatus)
            {
                DownloadStatusViewModel.AddItem(item);
            }

            if (type == DownloadManagerType.Both || type == DownloadManagerType.MyDownloads)
            {
                MyDownloadsViewModel.AddItem(item);
            }
        }

        /// <summary>
        /// Add the item to do install only
        /// </summary>
        /// <param name="item"></param>
        public static void AddForInstall(DownloadStatusItem item)
        {
            if (MyDownloadsViewModel == null || DownloadStatusViewModel == null)
            {
                return;
            }

            // The item skips straight to Sideloading. My Downloads is only updated by key and is
            // not given the item, while the status panel has it added. Both progress values start
            // at 0.
            item.Status = SideLoadingStatus.Sideloading;
            MyDownloadsViewModel.UpdateDownloadStatus(item.Key, item.Status);
            MyDownloadsViewModel.UpdateDownloadValue(item.Key, 0);

            DownloadStatusViewModel.AddItem(item);
            DownloadStatusViewModel.UpdateDownloadValue(item.Key, 0);
        }

        public static void ChangeStatusToInstall(DownloadStatusItem item)
        {
            if (MyDownloadsViewModel == null || DownloadStatusViewModel == null)
            {
                return;
            }

            item.Status = SideLoadingStatus.Sideloading;
            
            MyDownloadsViewModel.UpdateDownloadStatus(item.Key, item.Status);
            DownloadStatusViewModel.UpdateDownloadStatus(item.Key, item.Status);

            // Progress is reset to 0 only for items that came from My Downloads. Other items
            // change status but keep their current progress value.
            if (item.IsFromMyDownloads)
            {
                MyDownloadsViewModel.UpdateDownloadValue(item.Key, 0);
                DownloadStatusViewModel.UpdateDownloadValue(item.Key, 0);
            }
        }

        /// <summary>
        /// Update the download progress
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public static void UpdateDownloadValue(string key, double value)
        {
            if (MyDownloadsViewModel == null || DownloadStatusViewModel == null)
            {
                return;
            }

            // Progress always goes to both lists under the same key, with no DownloadManagerType
            // choice.
            MyDownloadsViewModel.UpdateDownloadValue(key, value);
            DownloadStatusViewModel.UpdateDownloadValue(key, value);
        }

        /// <summary>
        /// Update the ui (since there are 3 phase in download :Downloading, Sideloading, Completed)
        /// </summary>
        /// <param name="key"></param>
        /// <param name="status"></param>
        /// <param name="type"></param>
        public static void UpdateDownloadStatus(string key, SideLoadingStatus status, DownloadManagerType type)
        {
            if (MyDownloadsViewModel == null || DownloadStatusViewModel == null)
            {
                return;
            }

            // The status panel is updated before My Downloads. With a single type, the other list
            // keeps its old status.
            if (type == DownloadManagerType.Both || type == DownloadManagerType.DownloadStatus)
            {
                DownloadStatusViewModel.UpdateDownloadStatus(key, status);
            }
            if (type == DownloadManagerType.Both || type == DownloadManagerType.MyDownloads)
            {
                MyDownloadsViewModel.UpdateDownloadStatus(key, status);
            }
        }

        /// <summary>
        /// Update the download status to error
        /// </summary>
        /// <param name="key"></param>
        /// <param name="message"></param>
        public static void UpdateErrorMessage(string key, string message)
        {
            if (MyDownloadsViewModel == null || DownloadStatusViewModel == null)
            {
                return;
            }

            // The message is stored in both lists first, and then the status switches to Error in
            // both through UpdateDownloadStatus with Both.
            MyDownloadsViewModel.UpdateErrorMessage(key, message);
            DownloadStatusViewModel.UpdateErrorMessage(key, message);
            UpdateDownloadStatus(key, SideLoadingStatus.Error, DownloadManagerType.Both);
        }

        /// <summary>
        /// Update the item status into installed
        /// </summary>
        /// <param name="item"></param>
        public static void UpdateItemStatusToInstalled(DownloadStatusItem item)
        {
            if (MyDownloadsViewModel == null || DownloadStatusViewModel == null)
            {
                return;
            }

            DownloadStatusViewModel.UpdateItemStatusToInstalled(item);
            MyDownloadsViewModel.UpdateItemStatusToInstalled(item);
        }

        /// <summary>
        /// Remove the item from the download manager list
        /// </summary>
        /// <param name="key"></param>
        public static void RemoveDownloadItem(string key, DownloadManagerType type, bool isForced = false)
        {
            if (MyDownloadsViewModel == null || DownloadStatusViewModel == null)
            {
                return;
            }

            // The status panel removes by key alone. The isForced flag reaches only the My
            // Downloads removal.
            if (type == DownloadManagerType.Both || type == DownloadManagerType.DownloadStatus)
            {
                DownloadStatusViewModel.RemoveDownloadItem(key);
            }
            if (type == DownloadManagerType.Both || type == DownloadManagerType.MyDownloads)
            {
                MyDownloadsViewModel.RemoveDownloadItem(key, isForced);
            }
        }

        /// <summary>
        /// Remove the item from the download manager list
        /// </summary>
        /// <param name="key"></param>
        public static void RemoveDownloadItemFromDeletePopup(string key, DownloadManagerType type)
        {
            // Unlike most methods, only My Downloads must be registered here. Only the MyDownloads
            // type does anything, so Both and DownloadStatus are ignored.
            if (MyDownloadsViewModel == null)
            {
                return;
            }
            if (type == DownloadManagerType.MyDownloads)
            {
                MyDownloadsViewModel.RemoveDownloadItemFromDeletePopup(key);
            }
        }

        /// <summary>
        /// Download the download process. used when update the itemstatus into complete
        /// </summary>
        /// <param name="key"></param>
        public static void DownloadComplete(string key)
        {
            if (MyDownloadsViewModel == null || DownloadStatusViewModel == null)
            {
                return;
            }

            // My Downloads marks the key complete, while the status panel receives
            // NonConnectedDeviceDownloadCompleted for the same key.
            MyDownloadsViewModel.DownloadComplete(key);
            DownloadStatusViewModel.NonConnectedDeviceDownloadCompleted(key);
        }

        /// <summary>
        /// Refresh the update item into view
        /// </summary>
        public static void RefreshMyDownloadsCount()
        {
            if (MyDownloadsViewModel == null)
            {
                return;
            }

            MyDownloadsViewModel.RefreshUpdateNotInstalledCount();
        }

        /// <summary>
        /// Set My Downloads Item Count
        /// </summary>
        /// <param name="updateCnt"></param>
        /// <param name="notInstalledCnt"></param>
        public static void SetMyDownloadsCount(int updateCnt, int notInstalledCnt)
        {
            if (MyDownloadsViewModel == null)
            {
                return;
            }
            // Counts are stored as strings, so 3 and 0 become "3" and "0".
            MyDownloadsViewModel.UpdateItemCount = updateCnt.ToString();
            MyDownloadsViewModel.NotInstalledItemCount = notInstalledCnt.ToString();
        }

        /// <summary>
        /// Return the DownloadStatusItem from key
        /// </summary>
        /// <param name="key"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static DownloadStatusItem GetItemFromKey(string key, DownloadManagerType type)
        {
            if (DownloadStatusViewModel == null)
            {
                return null;
            }

            // Only the DownloadStatus type is searched. MyDownloads and Both return null.
            if (type == DownloadManagerType.DownloadStatus)
            {
                return DownloadStatusViewModel.GetItemFromKey(key);
            }

            return null;
        }

        public static DownloadStatusItem GetItemFromHashCode(int hashCode, DownloadManagerType type)
        {
            if (DownloadStatusViewModel == null)
            {
                return null;
            }
            
            // Hash codes are stored only by the status panel through InsertHashCodeToItem, so any
            // other type returns null.
            if (type == DownloadManagerType.DownloadStatus)
            {
                return DownloadStatusViewModel.GetItemFromHashCode(hashCode);
            }

            return null;
        }

        public static DownloadStatusItem GetItemFromProductId(string productId, DownloadManagerType type)
        {
            if (MyDownloadsViewModel == null || DownloadStatusViewModel == null)
            {
                return null;
            }

            // Only one named list is searched. Both falls through to null.
            if (type == DownloadManagerType.DownloadStatus)
            {
                return DownloadStatusViewModel.GetItemFromProductId(productId);
            }
            
            if (type == DownloadManagerType.MyDownloads)
            {
                return MyDownloadsViewModel.GetItemFromProductId(productId);
            }

            return null;
        }

        public static ObservableCollection<DownloadStatusItem> GetAllItemList(DownloadManagerType type)
        {
            if (MyDownloadsViewModel == null || DownloadStatusViewModel == null)
            {
                return null;
            }
            // Any type other than DownloadStatus, Both included, returns the My Downloads display
            // collection.
            if (type == DownloadManagerType.DownloadStatus)
            {
                return DownloadStatusViewModel.DownloadStatusItems;
            }
             
            return MyDownloadsViewModel.DisplayMyDownloadItems;
        }

        public static DownloadStatusItem GetSingleItem(int index, DownloadManagerType type)
        {
            if (MyDownloadsViewModel == null || DownloadStatusViewModel == null)
            {
                return null;
            }
            if (type == DownloadManagerType.DownloadStatus)
            {
                // The index is not checked here. Following ObservableCollection rules, an index
                // outside 0 to Count-1 throws ArgumentOutOfRangeException.
                return DownloadStatusViewModel.DownloadStatusItems[index];
            }

            return MyDownloadsViewModel.DisplayMyDownloadItems[index];
        }

        public static void SetSingleItem(int index, DownloadStatusItem item, DownloadManagerType type)
        {
            if (MyDownloadsViewModel == null || DownloadStatusViewModel == null)
            {
                return;
            }

            // Any type other than DownloadStatus, Both included, writes into the My Downloads
            // display collection at that index.
            if (type == DownloadManagerType.DownloadStatus)
            {
                DownloadStatusViewModel.DownloadStatusItems[index] = item;
            }
            else
            {
                MyDownloadsViewModel.DisplayMyDownloadItems[index] = item;
            }
        }

        /// <summary>
        /// Set the Item in the download manager list for re-download
        /// </summary>
        /// <param name="product"></param>
        /// <param name="type"></param>
        public static DownloadStatusItem SetSingleItemForReDownload(PurchaseProduct product, DownloadManagerType type)
        {
            DownloadStatusItem statusItem = null;

            if (MyDownloadsViewModel == null || DownloadStatusViewModel == null)
            {
                return statusItem;
            }

            // With Both, the status panel is prepared first and its result is then overwritten by
            // the My Downloads result, so the caller receives the My Downloads item.
            if (type == DownloadManagerType.Both || type == DownloadManagerType.DownloadStatus)
            {
                statusItem = DownloadStatusViewModel.SetSingleItemForReDownload(product);

                if (type == DownloadManagerType.DownloadStatus)
                {
                    return statusItem;
                }
            }

            if (type == DownloadManagerType.Both || type == DownloadManagerType.MyDownloads)
            {
                statusItem = MyDownloadsViewModel.SetSingleItemForReDownload(product);
                
                if (type == DownloadManagerType.MyDownloads)
                {
                    return statusItem;
                }
            }

            return statusItem;
        }

        public static int GetAllItemListCount(DownloadManagerType type)
        {
            if (MyDownloadsViewModel == null || DownloadStatusViewModel == null)
            {
                // A missing view model reports 0, the same as an empty list.
                return 0;
            }
            // Both counts the My Downloads display collection.
            if (type == DownloadManagerType.DownloadStatus)
            {
                return DownloadStatusViewModel.DownloadStatusItems.Count;
            }

            return MyDownloadsViewModel.DisplayMyDownloadItems.Count;
        }

        /// <summary>
        /// Insert the hashcode val into particular item
        /// </summary>
        /// <param name="key"></param>
        /// <param name="hashCode"></param>
        public static void InsertHashCodeToItem(string key, int hashCode, DownloadManagerType type)
        {
            if (DownloadStatusViewModel == null)
            {
                return;
            }
            // Hash codes are kept only by the status panel, which is where GetItemFromHashCode
            // later looks for them.
            if (type == DownloadManagerType.DownloadStatus)
            {
                DownloadStatusViewModel.InsertHashCodeToDownloadItem(key, hashCode);
            }
        }

        public static void RefreshMyDownloadsItem(DownloadStatusItem item, DownloadManagerType type)
        {
            if (MyDownloadsViewModel == null)
            {
                return;
            }

            // DownloadStatus does nothing here. MyDownloads and Both refresh the item in My
            // Downloads.
            if (type == DownloadManagerType.DownloadStatus)
            {
                return;
            }

            MyDownloadsViewModel.RefreshMyDownloadsItem(item);
        }

        public static void RefreshMyDownloadStatusItem()
        {
            // Needs only the status panel to be registered, not both view models.
            if (DownloadStatusViewModel != null)
            {
                DownloadStatusViewModel.RefreshDownloadStatusItems();
            }
        }

        /// <summary>
        /// check whether the item in the download manager list
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static bool IsItemExists(string key, DownloadManagerType type)
        {
            if (MyDownloadsViewModel == null || DownloadStatusViewModel == null)
            {
                return false;
            }

            // Both returns false even when the key is present. Callers must name one list.
            if (type == DownloadManagerType.DownloadStatus)
            {
                return DownloadStatusViewModel.IsItemExists(key);
            }
            if (type == DownloadManagerType.MyDownloads)
            {
                return MyDownloadsViewModel.IsItemExists(key);
            }

            return false;
        }

        public static void InsertFileDownloadSize(string fileSize)
        {
            try
            {
                // Null sizes are skipped, and the same string can be added more than once.
                if (fileSize != null)
                {
                    _fileDownloadSizeList.Add(fileSize);
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error(string.Format("[DownloadManager] InsertFileDownloadSize Exception Occur. FileSise :{1}, \n{2}", fileSize, ex.Message));
            }
        }

        public static bool CheckFileDownloadSize(string fileSize)
        {
            // Matching uses string equality, so "1024" and "1,024" count as different entries.
            if (fileSize != null && _fileDownloadSizeList != null && _fileDownloadSizeList.Contains(fileSize))
            {
                return true;
            }
            return false;
        }

        public static void RemoveFileDownloadSize(string fileSize)
        {
            try
            {
                if (_fileDownloadSizeList != null && fileSize != null)
                {
                    // Only one occurrence is removed. If a value was inserted twice,
                    // CheckFileDownloadSize still finds it after one removal.
                    _fileDownloadSizeList.Remove(fileSize);
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error(string.Format("[DownloadManager] RemoveFileDownloadSize Exception Occur. FileSise :{1}, \n{2}", fileSize, ex.Message));
            }
        }

        /// <summary>
        /// This parameterless overload empties the whole list.
        /// </summary>
        public static void RemoveFileDownloadSize()
        {
            try
            {
                if (_fileDownloadSizeList != null)
                {
                    _fileDownloadSizeList.Clear();
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error(string.Format("[DownloadManager] RemoveFileDownloadSize Exception Occur. \n{1}", ex.Message));
            }
        }


        #endregion
    }
}
