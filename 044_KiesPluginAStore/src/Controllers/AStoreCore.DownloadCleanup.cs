/*
 * Clears and checks the plugin's download state. One method drops queued entries and cancels
 * running downloads. One decides whether the download drive has room for a file. One picks the
 * store's default device id from an XML document. These private helpers of the partial AStoreCore
 * class are independent: they share its DownloadManager, _downloadList and StoreDefaultDeviceId
 * members but pass no data to each other.
 */
using System;
using System.Xml.Linq;
using System.Security;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Views;
using Kies.Plugin.AStore.Properties;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.ViewModels;
using System.Windows;

namespace Kies.Plugin.AStore.Controllers
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public abstract partial class AStoreCore
    {

        /// <summary>
        /// The scan only collects items, and removal and cancellation run after it, so the status
        /// list is not changed while it is enumerated. A Ready item is removed only when no
        /// _downloadList entry has the same Key. A Ready item with a null Key never matches, so it
        /// is always removed. Items in Download status are cancelled by key.
        /// </summary>
        private void RemoveAllReadyDownloadItems()
        {
            List<DownloadStatusItem> _removeFromDownladStatusList = new List<DownloadStatusItem>();
            List<DownloadStatusItem> _cancelDownloadStatusList = new List<DownloadStatusItem>();
            bool _isExistInternalDownloadItem;

            foreach (var item in DownloadManager.GetAllItemList(DownloadManagerType.DownloadStatus))
            {
                if (item != null && item.Status == SideLoadingStatus.Ready)
                {
                    _isExistInternalDownloadItem = false;
                    foreach (var downloadItem in _downloadList)
                    {
                        if (item.Key != null && item.Key == downloadItem.Key)
                        {
                            _isExistInternalDownloadItem = true;
                        }
                    }
                    if (!_isExistInternalDownloadItem)
                    {
                        _removeFromDownladStatusList.Add(item);
                    }
                }
                else if (item != null && item.Status == SideLoadingStatus.Download)
                {
                    _cancelDownloadStatusList.Add(item);
                }
            }

            foreach (var item in _removeFromDownladStatusList)
            {
                if (item != null)
                {
                    // Clears the key with DownloadManagerType.Both, then drops the item from the
                    // local download list as well.
                    DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.Both, true);
                    RemoveDownloadListItem(item);
                }
            }

            foreach (var item in _cancelDownloadStatusList)
            {
                if (item != null)
                {
                    CancelDownloadPackage(item.Key);
                }
            }
        }

        /// <summary>
        /// Parses fileSize as megabytes with en-GB rules and AllowDecimalPoint only, so group
        /// separators or a sign make parsing fail. It converts that to bytes and requires three
        /// times as much free space on the drive named by the first character of
        /// DefaultAppDownloadFolder. Example: "10.5" gives floor(10.5 × 1048576) = 11010048 bytes,
        /// so 33030144 bytes must be free. An unparsable size leaves res at 0, which always passes.
        /// </summary>
        private bool CheckRepositoryCapacity(string fileSize)
        {
            bool isEnough = true;

            double res = 0;
            try
            {
                if (Properties.Settings.Default.DefaultAppDownloadFolder != null)
                {
                    string rootDrive = Properties.Settings.Default.DefaultAppDownloadFolder.Substring(0, 1);
                    DriveInfo driveInfo = new DriveInfo(rootDrive);

                    if (driveInfo != null)
                    {
                        double freeSpace = driveInfo.TotalFreeSpace;
                        if (fileSize != null)
                            double.TryParse(fileSize, System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.CreateSpecificCulture("en-GB"), out res);

                        res = Math.Floor(res * 1024 * 1024);

                        if (freeSpace < (res * 3))
                        {
                            AStoreLogger.Information(string.Format("[AStoreCore] Total Free Space of {0} : {1}, fileSize : {2}. Cannot download app!!", rootDrive, freeSpace, res * 2.5));
                            isEnough = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error(string.Format("[AStoreCore] An exception has occurred while check local respository capacity! fileSize : {0}, Culture : {1}", fileSize, System.Globalization.CultureInfo.CurrentCulture), ex);
                // A null folder and any failure of the check itself, such as an empty folder
                // string or an invalid drive letter, report enough space.
                isEnough = true;
            }

            return isEnough;
        }


        /// <summary>
        /// Keeps the first deviceId under deviceGroupList/deviceGroup/deviceList/device, matched at
        /// any depth, that contains none of "TST", "TEST" or "VD-" (case-sensitive). Example: ids
        /// "TEST-01" then "ABC123" give "NoDevice", then "ABC123", which returns. With no devices
        /// the result is the empty string, and with every id rejected it is "NoDevice".
        /// </summary>
        private void GetStoreDefaultDeviceId(XDocument xDoc)
        {
            string strStoreDefaultDeviceId = string.Empty;
            try
            {
                if (xDoc != null && xDoc.Root != null)
                {
                    var deviceGrpList = xDoc.Root.Element("deviceGroupList");
                    if (deviceGrpList != null)
                    {
                        foreach (var deviceGrp in deviceGrpList.Descendants("deviceGroup"))
                        {
                            if (deviceGrp != null)
                            {
                                foreach (var deviceList in deviceGrp.Descendants("deviceList"))
                                {
                                    if (deviceList != null)
                                    {
                                        foreach (var device in deviceList.Descendants("device"))
                                        {
                                            if (device != null)
                                            {
                                                // A device without a deviceId element gives null
                                                // here, so Contains throws. The catch logs this, and
                                                // the null check at the end then leaves
                                                // StoreDefaultDeviceId unchanged.
                                                strStoreDefaultDeviceId = (string)device.Element("deviceId");
                                            }

                                            if (!strStoreDefaultDeviceId.Contains("TST") && !strStoreDefaultDeviceId.Contains("TEST") && !strStoreDefaultDeviceId.Contains("VD-"))
                                            {
                                                StoreDefaultDeviceId = strStoreDefaultDeviceId;
                                                return;
                                            }
                                            strStoreDefaultDeviceId = "NoDevice";
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                AStoreLogger.Error("[AStoreCore] Invalid DeviceList form in StoreInitDataEx!!");
            }

            if (strStoreDefaultDeviceId != null)
            {
                StoreDefaultDeviceId = strStoreDefaultDeviceId;
            }
        }
    }
}
