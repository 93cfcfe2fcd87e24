using System;
using System.Collections.ObjectModel;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.ViewModels;

namespace Kies.Plugin.AStore.Controllers.Commons
{
    /// <summary>
    /// Static hub that forwards download and install updates to two registered view models, the
    /// download status list and the my downloads list. Almost every method does nothing, or returns
    /// null, 0 or false, until both view models are set, so calls made before registration or after
    /// Dispose are dropped without error.
    /// </summary>
    public static class DownloadManager
    {
        /// <summary>
        /// Both references are cleared together by Dispose. A caller that sets only one of them
        /// still gets no-ops from the methods that check both.
        /// </summary>
        private static MyDownloadsViewModel MyDownloadsViewModel { get; set; }
        private static DownloadStatusViewModel DownloadStatusViewModel { get; set; }

        #region Register or Remove View Model

        public static void SetDownloadStatusViewModel(DownloadStatusViewModel downloadStatusViewMode)
        {
            DownloadStatusViewModel = downloadStatusViewMode;
        }

        public static void SetMyDownloadsViewModel(MyDownloadsViewModel myDownloadsViewMode)
        {
            MyDownloadsViewModel = myDownloadsViewMode;
        }

        /// <summary>
        /// Clears both view model references so later calls become no-ops. It does not touch the
        /// items already held by either view model.
        /// </summary>
        public static void Dispose()
        {
            MyDownloadsViewModel = null;
            DownloadStatusViewModel = null;
        }

        #endregion

        #region Add Download Item from manage download
        /// <summary>
        /// Both sends the same item instance to both lists, so changes to its properties show in
        /// both. The status list is always updated before my downloads.
        /// </summary>
        public static void Add(DownloadStatusItem item, DownloadManagerType type)
        {
            if (MyDownloadsViewModel == null || DownloadStatusViewModel == null)
            {
                return;
            }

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
        /// Marks the item as installing and adds it to the status list. Progress is reset to 0 in
        /// both lists because an item that comes back from my downloads may still hold the value of
        /// its finished download.
        /// </summary>
        public static void AddForInstall(DownloadStatusItem item)
        {
            if (MyDownloadsViewModel == null || DownloadStatusViewModel == null)
            {
                return;
            }

            // The status is set on the item itself before the updates by key, so the status list
            // gets an object that already says installing.
            item.Status = SideLoadingStatus.Sideloading;

            MyDownloadsViewModel.UpdateDownloadStatus(item.Key, item.Status);
            // It's starting. (Installing)
            MyDownloadsViewModel.UpdateDownloadValue(item.Key, 0);


            // The item is added before its value is reset, so the reset by key can find it in the
            // status list.
            DownloadStatusViewModel.AddItem(item);
            // If From MyDownloads, Reset Value from 0
            DownloadStatusViewModel.UpdateDownloadValue(item.Key, 0);
        }

        /// <summary>
        /// Switches an item that is already listed to installing in both lists. Progress is reset
        /// to 0 only for items that came from my downloads. Other items keep their current value.
        /// </summary>
        public static void ChangeStatusToInstall(DownloadStatusItem item)
        {
            if (MyDownloadsViewModel == null || DownloadStatusViewModel == null)
            {
                return;
            }

            item.Status = SideLoadingStatus.Sideloading;
            // Update Installing
            MyDownloadsViewModel.UpdateDownloadStatus(item.Key, item.Status);
            DownloadStatusViewModel.UpdateDownloadStatus(item.Key, item.Status);

            if (item.IsFromMyDownloads)
            {
                //Change value
                MyDownloadsViewModel.UpdateDownloadValue(item.Key, 0);
                DownloadStatusViewModel.UpdateDownloadValue(item.Key, 0);
            }
        }

        #endregion

        #region Update From AStoreManager, GalaxyApplication, Kies2WrapperAdvanced

        /// <summary>
        /// Pushes progress by key to both lists. A key that is missing from one list is handled by
        /// that view model's own method.
        /// </summary>
        public static void UpdateDownloadValue(string key, double value)
        {
            if (MyDownloadsViewModel == null || DownloadStatusViewModel == null)
            {
                return;
            }

            MyDownloadsViewModel.UpdateDownloadValue(key, value);
            DownloadStatusViewModel.UpdateDownloadValue(key, value);
        }

        public static void UpdateDownloadStatus(string key, SideLoadingStatus status, DownloadManagerType type)
        {
            if (MyDownloadsViewModel == null || DownloadStatusViewModel == null)
            {
                return;
            }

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
        /// The message is stored before the status changes to Error, so anything that reacts to the
        /// Error status already sees the text. The status change goes through UpdateDownloadStatus
        /// with Both, which checks the registration again.
        /// </summary>
        public static void UpdateErrorMessage(string key, string message)
        {
            if (MyDownloadsViewModel == null || DownloadStatusViewModel == null)
            {
                return;
            }

            MyDownloadsViewModel.UpdateErrorMessage(key, message);
            DownloadStatusViewModel.UpdateErrorMessage(key, message);
            UpdateDownloadStatus(key, SideLoadingStatus.Error, DownloadManagerType.Both);
        }

        public static void UpdateItemStatusToInstalled(DownloadStatusItem item)
        {
            if (MyDownloadsViewModel == null || DownloadStatusViewModel == null)
            {
                return;
            }

            DownloadStatusViewModel.UpdateItemStatusToInstalled(item);
            MyDownloadsViewModel.UpdateItemStatusToInstalled(item);
        }

        #endregion

        #region Remove Item
        /// <summary>
        /// isForced is passed only to my downloads. The status list removes by key alone.
        /// </summary>
        public static void RemoveDownloadItem(string key, DownloadManagerType type, bool isForced)
        {
            if (MyDownloadsViewModel == null || DownloadStatusViewModel == null)
            {
                return;
            }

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
        /// Only needs my downloads to be registered. Any type other than MyDownloads does nothing.
        /// </summary>
        public static void RemoveDownloadItemFromDeletePopup(string key, DownloadManagerType type)
        {
            if (MyDownloadsViewModel == null)
            {
                return;
            }

            if (type == DownloadManagerType.MyDownloads)
            {
                MyDownloadsViewModel.RemoveDownloadItemFromDeletePopup(key);
            }
        }
        #endregion

        #region Download Complete From Non-Connected Device

        /// <summary>
        /// Used when a download finishes while no device is connected. My downloads records it as
        /// complete, and the status list takes its own path for completion without a device.
        /// </summary>
        public static void DownloadComplete(string key)
        {
            if (MyDownloadsViewModel == null || DownloadStatusViewModel == null)
            {
                return;
            }

            MyDownloadsViewModel.DownloadComplete(key);
            DownloadStatusViewModel.NonConnectedDeviceDownloadCompleted(key);
        }
        #endregion

        #region Refresh MyDownloads Count
        public static void RefreshMyDownloadsCount()
        {
            if (MyDownloadsViewModel == null)
            {
                return;
            }
            MyDownloadsViewModel.RefreshUpdateNotInstalledCount();
        }
        #endregion

        #region Get Item or ItemIndex
        /// <summary>
        /// Only the status list can be searched by key or hash code here. Any other type returns
        /// null, even when my downloads is registered.
        /// </summary>
        public static DownloadStatusItem GetItemFromKey(string key, DownloadManagerType type)
        {
            if (DownloadStatusViewModel == null)
            {
                return null;
            }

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

        #endregion

        #region Get or Set Count of List Given Type


        /// <summary>
        /// Any type other than DownloadStatus, including Both, returns the my downloads display
        /// list. The live collection is returned, not a copy.
        /// </summary>
        public static ObservableCollection<DownloadStatusItem> GetAllItemList(DownloadManagerType type)
        {
            if (MyDownloadsViewModel == null || DownloadStatusViewModel == null)
            {
                return null;
            }
            if (type == DownloadManagerType.DownloadStatus)
            {
                return DownloadStatusViewModel.DownloadStatusItems;
            }
            return MyDownloadsViewModel.DisplayMyDownloadItems;
        }

        /// <summary>
        /// The index is not checked. A value outside the chosen list throws an out of range
        /// exception. As with GetAllItemList, Both means my downloads.
        /// </summary>
        public static DownloadStatusItem GetSingleItem(int index, DownloadManagerType type)
        {
            if (MyDownloadsViewModel == null || DownloadStatusViewModel == null)
            {
                return null;
            }
            if (type == DownloadManagerType.DownloadStatus)
            {
                return DownloadStatusViewModel.DownloadStatusItems[index];
            }
            return MyDownloadsViewModel.DisplayMyDownloadItems[index];
        }

        /// <summary>
        /// Replaces the entry at the index in the live collection. Any type other than
        /// DownloadStatus writes to my downloads.
        /// </summary>
        public static void SetSingleItem(int index, DownloadStatusItem item, DownloadManagerType type)
        {
            if (MyDownloadsViewModel == null || DownloadStatusViewModel == null)
            {
                return;
            }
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
        /// With Both, both lists are prepared, but only the item from my downloads is returned. The
        /// item from the status list is overwritten. Returns null when either view model is
        /// missing.
        /// </summary>
        public static DownloadStatusItem SetSingleItemForReDownload(PurchaseProduct product, DownloadManagerType type)
        {
            DownloadStatusItem item = null;
            if (MyDownloadsViewModel == null || DownloadStatusViewModel == null)
            {
                return item;
            }
            if (type == DownloadManagerType.Both || type == DownloadManagerType.DownloadStatus)
            {
                item = DownloadStatusViewModel.SetSingleItemForReDownload(product);
                if (type == DownloadManagerType.DownloadStatus)
                {
                    return item;
                }
            }
            if (type == DownloadManagerType.Both || type == DownloadManagerType.MyDownloads)
            {
                item = MyDownloadsViewModel.SetSingleItemForReDownload(product);
                if (type == DownloadManagerType.MyDownloads)
                {
                    return item;
                }
            }
            return item;
        }

        /// <summary>
        /// Returns 0 when either view model is missing, so 0 does not always mean an empty list.
        /// Both counts my downloads.
        /// </summary>
        public static int GetAllItemListCount(DownloadManagerType type)
        {
            if (MyDownloadsViewModel == null || DownloadStatusViewModel == null)
            {
                return 0;
            }
            if (type == DownloadManagerType.DownloadStatus)
            {
                return DownloadStatusViewModel.DownloadStatusItems.Count;
            }
            return MyDownloadsViewModel.DisplayMyDownloadItems.Count;
        }
        #endregion

        #region Send Notify Event to ViewModel
        /// <summary>
        /// There is no registration check here. Calling it with DownloadStatus after Dispose throws
        /// a NullReferenceException. Other types do nothing.
        /// </summary>
        public static void OnModelChanged(DownloadManagerType type)
        {
            if (type == DownloadManagerType.DownloadStatus)
            {
                DownloadStatusViewModel.OnModelChanged();
            }
        }
        #endregion

        #region Insert HashCode to DownloadItem
        /// <summary>
        /// Stores a hash code on an item in the status list, which GetItemFromHashCode can later
        /// search by.
        /// </summary>
        public static void InsertHashCodeToItem(string key, int hashCode, DownloadManagerType type)
        {
            if (DownloadStatusViewModel == null)
            {
                return;
            }

            if (type == DownloadManagerType.DownloadStatus)
            {
                DownloadStatusViewModel.InsertHashCodeToDownloadItem(key, hashCode);
            }
        }
        #endregion

        /// <summary>
        /// Only my downloads has a refresh, so DownloadStatus is ignored. Both and MyDownloads both
        /// refresh.
        /// </summary>
        public static void RefreshMyDownloadsItem(DownloadStatusItem item, DownloadManagerType type)
        {
            if (MyDownloadsViewModel == null)
            {
                return;
            }

            if (type == DownloadManagerType.DownloadStatus)
            {
                // Do Nothing
                return;
            }
            MyDownloadsViewModel.RefreshMyDownloadsItem(item);
        }


        /// <summary>
        /// Both is not supported and returns false even if the key exists in either list.
        /// </summary>
        public static bool IsItemExists(string key, DownloadManagerType type)
        {
            if (MyDownloadsViewModel == null || DownloadStatusViewModel == null)
            {
                return false;
            }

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
    }
}
