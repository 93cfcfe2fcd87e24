/*
 * Keeps two view models, the downloads list and the download status list, in step: each method
 * other than Dispose passes the same change to both, naming entries by a string key. The two
 * static properties are process-wide shared state and must be assigned before any other call,
 * because every method dereferences both without a null check and would throw
 * NullReferenceException. Dispose sets both to null, so later calls throw until new view models
 * are assigned. Most methods update the downloads list first; UpdateItemStatusToInstalled and
 * DownloadComplete touch the status list first.
 */
using CalleVex.Widget.AStore.Models;
using CalleVex.Widget.AStore.ViewModels;

namespace CalleVex.Widget.AStore.Controllers.Commons
{
    public static class DownloadManager
    {
        public static MyDownloadsViewModel MyDownloadsViewModel { get; set; }
        public static DownloadStatusViewModel DownloadStatusViewModel { get; set; }

        public static void Dispose()
        {
            MyDownloadsViewModel = null;
            DownloadStatusViewModel = null;
        }

        public static void Add(SideLoadingStatus status, string productId, string productName, string sellingPrice,
                                string categoryName, string contentImgSmall, string fileSize, string sellerName,
                                int downloadValue, bool updateYn, string availableDevice, string orderId,
                                string downloadDate)
        {
            // One item is built from the parameters, and that same instance is passed to both view
            // models.
            DownloadStatusItem item = new DownloadStatusItem(status, productId, productName, sellingPrice, categoryName,
                                                        contentImgSmall, fileSize, sellerName, downloadValue, updateYn,
                                                        availableDevice, orderId, downloadDate);

            MyDownloadsViewModel.AddItem(item);
            DownloadStatusViewModel.AddItem(item);
        }

        public static void Add(DownloadStatusItem item)
        {
            MyDownloadsViewModel.AddItem(item);
            DownloadStatusViewModel.AddItem(item);
        }

        public static void AddForInstall(DownloadStatusItem item)
        {
            // Status is written on the item before the key-based calls, so the item and both lists
            // agree on Sideloading.
            item.Status = SideLoadingStatus.Sideloading;

            // The downloads list is updated by key and not added to; only the status list receives
            // the item, and both progress values start at 0.
            MyDownloadsViewModel.UpdateDownloadStatus(item.Key, item.Status);
            MyDownloadsViewModel.UpdateDownloadValue(item.Key, 0);

            DownloadStatusViewModel.AddItem(item);
            DownloadStatusViewModel.UpdateDownloadValue(item.Key, 0);
        }

        public static void ChangeStatusToInstall(DownloadStatusItem item)
        {
            item.Status = SideLoadingStatus.Sideloading;

            MyDownloadsViewModel.UpdateDownloadStatus(item.Key, item.Status);
            DownloadStatusViewModel.UpdateDownloadStatus(item.Key, item.Status);

            // Progress resets to 0 only when IsFromMyDownloads is true; otherwise both lists keep
            // their current value.
            if (item.IsFromMyDownloads)
            {
                MyDownloadsViewModel.UpdateDownloadValue(item.Key, 0);
                DownloadStatusViewModel.UpdateDownloadValue(item.Key, 0);
            }
        }

        public static void UpdateDownloadValue(string key, double value)
        {
            MyDownloadsViewModel.UpdateDownloadValue(key, value);
            DownloadStatusViewModel.UpdateDownloadValue(key, value);
        }

        public static void UpdateDownloadStatus(string key, SideLoadingStatus status)
        {
            MyDownloadsViewModel.UpdateDownloadStatus(key, status);
            DownloadStatusViewModel.UpdateDownloadStatus(key, status);
        }

        public static void UpdateErrorMessage(string key, string message)
        {
            MyDownloadsViewModel.UpdateErrorMessage(key, message);
            DownloadStatusViewModel.UpdateErrorMessage(key, message);
            // Runs after both messages are set, marking the entry Error in both lists through the
            // shared status path.
            UpdateDownloadStatus(key, SideLoadingStatus.Error);
        }

        public static void UpdateItemStatusToInstalled(DownloadStatusItem item)
        {
            DownloadStatusViewModel.UpdateItemStatusToInstalled(item);
            MyDownloadsViewModel.UpdateItemStatusToInstalled(item);
        }

        public static void RemoveDownloadItem(string key)
        {
            MyDownloadsViewModel.RemoveDownloadItem(key);
            DownloadStatusViewModel.RemoveDownloadItem(key);
        }

        /// <summary>
        /// Each list gets a differently named completion call: NonConnectedDeviceDownloadCompleted
        /// on the status list, then DownloadComplete on the downloads list.
        /// </summary>
        public static void DownloadComplete(string key)
        {
            DownloadStatusViewModel.NonConnectedDeviceDownloadCompleted(key);
            MyDownloadsViewModel.DownloadComplete(key);
        }
    }
}
