/*
 * Keeps static, process-wide lists of browsable device storage entries for the download widgets,
 * and forwards transfer requests to the shared DeviceDownloadMgr in _manager, which must be
 * assigned before any request call. AddDevice turns each browsable connection into a DeviceItemMgr
 * with a composed display name and files it into flat, podcast, music-bell and per-device parent
 * lists. The RemoveDevice overloads and RemoveAll take entries back out of those lists.
 * FileTransferJobEnd and FileTransferProgress turn job results into DownloadEvent notifications,
 * and _AStoreTransferList lets CancelAStoreSideloading stop tracked jobs together.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.UI.Controls;
using CalleVex.UI.DownLoadManager;
using System.Windows.Controls;
using static CalleVex.Common.Data.PhotoInfo;
using CalleVex.Services.FileServiceImpl;
using CalleVex.Common.Interfaces.FileService;
using System.Windows;
using CalleVex.Common;
using System.IO;
using System.Windows.Forms;
using CalleVex.Common.Resources;
using System.Data.Common;
using CalleVex.Services.DeviceDataServiceImpl;
using CalleVex.Media;
using CalleVex.Common.Util;


namespace CalleVex.UI.Common
{
    /// <summary>
    /// DeviceDownloadHelper 에 대한 요약 설명입니다.
    /// </summary>
    public static class DeviceDownloadHelper
    {
        #region Public Methods/Events

        /// <summary>
        /// FileTransferJobEnd removes entries from this list by file name, and
        /// CancelAStoreSideloading cancels and clears all of them.
        /// </summary>
        public static List<AStoreTransferItem> _AStoreTransferList = new List<AStoreTransferItem>();

        /// <summary>
		/// 	current download event, it is called when AddDevice function called and progressed download actions.
		/// </summary>
		public static event EventHandler<DeviceDownloadEventArgs> DownloadEvent
		{
			// The Synchronized attribute locks on the type for add and remove, so concurrent
			// subscriptions do not lose handlers.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_DownloadEvent += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_DownloadEvent -= value; }
		}
        /// <summary>
        /// Starting from an empty delegate means m_DownloadEvent can be invoked without a null
        /// check, even when nobody has subscribed.
        /// </summary>
        private static EventHandler<DeviceDownloadEventArgs> m_DownloadEvent = delegate { };
        #endregion
        #region Private Members
        
        /// <summary>
		/// 	single device item list
		/// </summary>
		static List<DeviceItemMgr> m_deviceList = new List<DeviceItemMgr>();
        /// <summary>
        /// Holds at most one item per physical device (see AddDeviceListForMusicBell).
        /// GetDeviceListForMyImage also returns this list.
        /// </summary>
        static List<DeviceItemMgr> m_deviceListForMusicBell = new List<DeviceItemMgr>();
        /// <summary>
        /// This is an ObservableCollection, so a UI bound to it sees parents added and removed.
        /// Each parent holds its own DeviceList of items.
        /// </summary>
        static ObservableCollection<DeviceItemParentMgr> m_deviceListParentForPodCast = new ObservableCollection<DeviceItemParentMgr>();
        static ObservableCollection<DeviceItemMgr> m_deviceListForPodCast = new ObservableCollection<DeviceItemMgr>();

		/// <summary>
        /// 	common downloadmanager of thunder and folder navigator widget.
		/// </summary>
        public static DeviceDownloadMgr _manager;

        /// <summary>
        /// Reset to 0 by RequestDownload and RequestDownloadForBell. Incremented once for each file
        /// the bell filter rejects.
        /// </summary>
        public static int _NotsupportFileCount = 0;
        /// <summary>
        /// Set to true by RequestDownloadForBell. Nothing in this class sets it back.
        /// </summary>
        public static bool _IsMusicBellTransferMode = false;

        #endregion

        #region Service Method

        /// <summary>
        /// Remove all device items by the device.
        /// </summary>
        /// <param name="device"></param>
        public static void RemoveDevice(IDevice device)
        {
            // The loop walks backward so that RemoveAt does not shift the indices still to be
            // visited. Every entry whose connection belongs to the device is removed.
            for (int i = m_deviceList.Count - 1; i >= 0; i--)
            {
                if (m_deviceList[i] != null && m_deviceList[i].DeviceConnection.Parent == device)
                {
                    m_deviceList.RemoveAt(i);
                }
            }

            for (int i = m_deviceListForMusicBell.Count - 1; i >= 0; i--)
            {
                if (m_deviceListForMusicBell[i] != null && m_deviceListForMusicBell[i].DeviceConnection.Parent == device)
                {
                    m_deviceListForMusicBell.RemoveAt(i);
                }
            }
            for (int i = m_deviceListForPodCast.Count - 1; i >= 0; i--)
            {
                if (m_deviceListForPodCast[i] != null && m_deviceListForPodCast[i].DeviceConnection.Parent == device)
                {
                    m_deviceListForPodCast.RemoveAt(i);
                }
            }
            // At most one parent exists per device, so the loop stops after clearing and removing
            // the first match.
            for (int i = m_deviceListParentForPodCast.Count - 1; i >= 0; i--)
            {
                if (m_deviceListParentForPodCast[i] != null && m_deviceListParentForPodCast[i].Device == device)
                {
                    m_deviceListParentForPodCast[i].DeviceList.Clear();
                    m_deviceListParentForPodCast.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Remove device item by the deviceConnection.
        /// </summary>
        /// <param name="deviceConnection"></param>
        public static void RemoveDevice(IDeviceConnection deviceConnection)
        {
            // In each list, only the first match from the end is removed, because the loop breaks
            // after it.
            for (int i = m_deviceList.Count - 1; i >= 0; i--)
            {
                if (m_deviceList[i] != null && m_deviceList[i].DeviceConnection == deviceConnection)
                {
                    m_deviceList.RemoveAt(i);
                    break;
                }
            }

            for (int i = m_deviceListForMusicBell.Count - 1; i >= 0; i--)
            {
                if (m_deviceListForMusicBell[i] != null && m_deviceListForMusicBell[i].DeviceConnection == deviceConnection)
                {
                    m_deviceListForMusicBell.RemoveAt(i);
                    break;
                }
            }

            for (int i = m_deviceListForPodCast.Count - 1; i >= 0; i--)
            {
                if (m_deviceListForPodCast[i] != null && m_deviceListForPodCast[i].DeviceConnection == deviceConnection)
                {
                    m_deviceListForPodCast.RemoveAt(i);
                    break;
                }
            }

            // Finds the parent through the connection's device, then removes only that
            // connection's item from the parent's DeviceList. The parent itself stays, even if its
            // DeviceList becomes empty.
            for (int i = m_deviceListParentForPodCast.Count - 1; i >= 0; i--)
            {
                if (m_deviceListParentForPodCast[i] != null && m_deviceListParentForPodCast[i].Device == deviceConnection.Parent)
                {
                    for (int j = m_deviceListParentForPodCast[i].DeviceList.Count - 1; j >= 0; j--)
                    {
                        if (m_deviceListParentForPodCast[i].DeviceList[j].DeviceConnection == deviceConnection)
                        {
                            m_deviceListParentForPodCast[i].DeviceList.RemoveAt(j);
                            break;
                        }
                    }
                    break;
                }
            }  
        }

        /// <summary>
        /// Remove all device items.
        /// </summary>
        public static void RemoveAll()
        {
            // Empties the three flat lists and clears the parent collection. The child DeviceList
            // of each parent is not cleared.
            for (int i = m_deviceList.Count - 1; i >= 0; i--)
            {
                if (m_deviceList[i] != null)
                {
                    m_deviceList.RemoveAt(i);
                }
            }
            for (int i = m_deviceListForMusicBell.Count - 1; i >= 0; i--)
            {
                if (m_deviceListForMusicBell[i] != null)
                {
                    m_deviceListForMusicBell.RemoveAt(i);
                }
            }
            for (int i = m_deviceListForPodCast.Count - 1; i >= 0; i--)
            {
                if (m_deviceListForPodCast[i] != null)
                {
                    m_deviceListForPodCast.RemoveAt(i);
                }
            }
            m_deviceListParentForPodCast.Clear();
        }

        /// <summary>
        /// Appends the memory label in parentheses, and trims trailing spaces from the label before
        /// closing. For example, "Phone" becomes "Phone ( Internal Memory )". Volumes other than
        /// Internal, None or External leave the name unchanged.
        /// </summary>
        private static void SetItemDisplayName(DeviceItemMgr item, VolumeInfo vol)
        {
            if (vol == VolumeInfo.Internal || vol == VolumeInfo.None)
            {
                item.DisplayName = item.DisplayName + " ( " + Res.DLS_INTERNAL_MEMORY;
                item.DisplayName = item.DisplayName.TrimEnd(' ');
                item.DisplayName = item.DisplayName + " )";
            }
            else if (vol == VolumeInfo.External)
            {
                item.DisplayName = item.DisplayName + " ( " + Res.DLS_EXTERNAL_MEMORY;
                item.DisplayName = item.DisplayName.TrimEnd(' ');
                item.DisplayName = item.DisplayName + " )";
            }
        }

        /// <summary>
        /// Returns the position of the device's parent in m_deviceListParentForPodCast, or -1 when
        /// the device has none yet. AddDevice uses -1 to decide whether to register a new parent.
        /// </summary>
        public static int GetParentManager(IDevice device)
        {
            int nRet = 0;
            foreach (DeviceItemParentMgr parent in m_deviceListParentForPodCast)
            {
                if (parent.Device == device)
                {
                    return nRet;
                }
                nRet++;
            }
            return -1;
        }

        /// <summary>
        /// Rebuilds the device's entries: it reuses or creates the parent, clears the parent's
        /// children, then builds one item per browsable connection. A name suffix is chosen by
        /// connection mode, then a phone number is appended, and the item is filed into the lists.
        /// </summary>
        public static void AddDevice(IDevice device)
        {
            try
            {
                DeviceItemParentMgr parent = null;
                int nIndex = GetParentManager(device);
                if (nIndex < 0)
                {
                    parent = new DeviceItemParentMgr();
                }
                else
                {
                    parent = m_deviceListParentForPodCast[nIndex];
                }
                // These fields are overwritten even on a reused parent. isSupportDatacast is reset
                // here and set again below if any item supports datacast.
                parent.Device = device;
                parent.ModelName = device.DisplayName;
                parent.isSupportDatacast = false;
                if (parent.DeviceList.Count > 0)
                {
                    parent.DeviceList.Clear();
                }
                for (int i = 0; i < device.DeviceConnectionList.Count; i++)
                {
                    // Connections that cannot be browsed get no item in any list.
                    if (device.DeviceConnectionList[i].CanBeBrowsed == false) continue;

                    DeviceItemMgr item = new DeviceItemMgr();
                    item.DeviceConnection = device.DeviceConnectionList[i];
                    item.ModelName = item.DisplayName = device.DeviceConnectionList[i].Parent.DisplayName;
                    item.SupportCastType = device.DeviceConnectionList[i].SupportCastType;
                    try
                    {
                        // If the privacy-lock query throws, the item is treated as not locked
                        // instead of being dropped.
                        item.IsPrivacyLock = device.DeviceConnectionList[i].IsPrivacyFileLock();
                    }
                    catch (Exception)
                    {
                        item.IsPrivacyLock = false;
                    }
                    // For battery-pack connections, the hardware index picks the storage label. A
                    // continue inside this switch skips the rest of the for loop body, so that
                    // connection is left out of every list. Indexes outside 0 to 3 keep the plain
                    // name.
                    if (device.DeviceConnectionList[i].ConnectionMode == ConnectionMode.GARTATRA_Battery_Pack)
                    {
                        switch (device.DeviceConnectionList[i].HarewareIndex)
                        {
                            case 0:
                                {
                                    // Index 0 gets the internal-memory label only for model names
                                    // containing B7350, M7200 or M720. Other models get no entry
                                    // for index 0.
                                    if (device.DeviceConnectionList[i].ModelName.Contains("B7350") || device.DeviceConnectionList[i].ModelName.Contains("M7200") || device.DeviceConnectionList[i].ModelName.Contains("M720"))
                                    {
                                        item.DisplayName = string.Format("{0} ({1})", item.DisplayName, Res.DLS_INTERNAL_MEMORY);
                                    }
                                    else
                                    {
                                        continue;
                                    }
                                }
                                break;
                            case 1:
                                {
                                    // Index 1 always uses the StorageName1 property. Indexes 2 and
                                    // 3 are kept only for external volumes.
                                    item.DisplayName = string.Format("{0} ({1})", item.DisplayName, device.DeviceConnectionList[i].GetDeviceDBProperty("StorageName1"));
                                }
                                break;
                            case 2:
                                {
                                    if (device.DeviceConnectionList[i].VolumeInfo == VolumeInfo.External)
                                    {
                                        item.DisplayName = string.Format("{0} ({1})", item.DisplayName, device.DeviceConnectionList[i].GetDeviceDBProperty("StorageName2"));
                                    }
                                    else
                                    {
                                        continue;
                                    }
                                }
                                break;
                            case 3:
                                {
                                    if (device.DeviceConnectionList[i].VolumeInfo == VolumeInfo.External)
                                    {
                                        item.DisplayName = string.Format("{0} ({1})", item.DisplayName, device.DeviceConnectionList[i].GetDeviceDBProperty("StorageName3"));
                                    }
                                    else
                                    {
                                        continue;
                                    }
                                }
                                break;
                        }
                    }
                    else if (device.DeviceConnectionList[i].ConnectionMode == ConnectionMode.FENLEVELStorage && device.IsCompositeDevice == false)
                    {
                        // Forcely added 2010.12.29
                        string strRegParameter = string.Format("\\DeviceDB\\{0}", device.DeviceConnectionList[i].DeviceConnectionID);
                        // A storage name stored under the connection's DeviceDB registry key takes
                        // precedence. When it is null or empty, the volume-based label from
                        // SetItemDisplayName is used.
                        string storageName = RegistryManager.GetData(strRegParameter, "NAME");
                        if (storageName == null || storageName == "")
                        {
                            SetItemDisplayName( item, device.DeviceConnectionList[i].VolumeInfo);
                        }
                        else
                        {
                            item.DisplayName = item.DisplayName + " ( " + storageName;
                            item.DisplayName = item.DisplayName + " )";
                        }
                    }
                    else
                    {
                        SetItemDisplayName(item, device.DeviceConnectionList[i].VolumeInfo);
                    }

                    // Tracks whether the device's first CoreConnection supplied a phone number. If
                    // it did, that number is used for every item of the device; otherwise the
                    // item's own connection numbers are tried.
                    bool bIsCoreAndAppPhoneNumber = false;

                    // The loop stops at the first CoreConnection even if that connection has no
                    // number. PhoneNumber is preferred over PhoneNumber2.
                    foreach (IDeviceConnection connection in device.DeviceConnectionList)
                    {
                        if (connection.ConnectionMode == ConnectionMode.CoreConnection)
                        {
                            if (connection.PhoneNumber != null && connection.PhoneNumber.Length > 0)
                            {
                                // Example: "Phone ( Internal Memory )" becomes "Phone ( Internal
                                // Memory ) [number]".
                                item.DisplayName = item.DisplayName + " [" + connection.PhoneNumber + "]";
                                bIsCoreAndAppPhoneNumber = true;
                            }
                            else if (connection.PhoneNumber2 != null && connection.PhoneNumber2.Length > 0)
                            {
                                item.DisplayName = item.DisplayName + " [" + connection.PhoneNumber2 + "]";
                                bIsCoreAndAppPhoneNumber = true;
                            }
                            break;
                        }
                    }

                    if (!bIsCoreAndAppPhoneNumber)
                    {
                        if (device.DeviceConnectionList[i].PhoneNumber != null && device.DeviceConnectionList[i].PhoneNumber.Length > 0)
                        {
                            item.DisplayName = item.DisplayName + " [" + device.DeviceConnectionList[i].PhoneNumber + "]";
                        }
                        else if (device.DeviceConnectionList[i].PhoneNumber2 != null && device.DeviceConnectionList[i].PhoneNumber2.Length > 0)
                        {
                            item.DisplayName = item.DisplayName + " [" + device.DeviceConnectionList[i].PhoneNumber2 + "]";
                        }
                    }
                    
                    // An item counts as a duplicate only when both the connection reference and
                    // the full display name match.
                    if (IsExistItem(item) == false)
                    {
                        bool bIsInserted = false;
                        // If the last entry is an external volume of the same device, the new item
                        // goes just before it, so external storage stays last. For example,
                        // [A-int, A-ext] plus A-x gives [A-int, A-x, A-ext].
                        if (m_deviceList.Count > 0
                            && m_deviceList[m_deviceList.Count - 1].DeviceConnection.Parent == item.DeviceConnection.Parent
                            && m_deviceList[m_deviceList.Count - 1].DeviceConnection.VolumeInfo == VolumeInfo.External)
                        {
                            m_deviceList.Insert(m_deviceList.Count - 1, item);
                            bIsInserted = true;
                        }
                        if (!bIsInserted)
                        {
                            m_deviceList.Add(item);
                        }
                    }

                    // for parentManager
                    // The datacast flag is reset once per device, so the parent is marked when any
                    // browsable connection supports datacast.
                    if (item.SupportCastType != null && item.SupportCastType != "")
                    {
                        // Only items with a non-empty SupportCastType enter the podcast list, and
                        // duplicates are checked the same way as in IsExistItem.
                        if (!IsExistItemPodCast(item))
                        {
                            m_deviceListForPodCast.Add(item);
                        }
                        // The datacast check lowercases the cast type and looks for "datacast"
                        // anywhere in it.
                        if (item.SupportCastType.ToLower().Contains("datacast"))
                        {
                            parent.isSupportDatacast = true;
                        }
                    }
                    // Every item that gets this far goes into the parent's DeviceList, whether or
                    // not it supports a cast type or was already in m_deviceList.
                    parent.DeviceList.Add(item);

                    // for music bell
                    AddDeviceListForMusicBell(item);
                }

                // A new parent is added to the observable collection only after all its children
                // are built. An exception anywhere above ends the remaining connections silently;
                // a new parent is then not added, while items already placed in the flat lists
                // remain.
                if (nIndex < 0)
                    m_deviceListParentForPodCast.Add(parent);
            }catch (Exception ex){}
        }

        /// <summary>
        /// Keeps at most one item per device: if any item of the same device is already listed, the
        /// new one is ignored.
        /// </summary>
        private static void AddDeviceListForMusicBell(DeviceItemMgr item)
        {
            foreach (DeviceItemMgr dev in m_deviceListForMusicBell)
            {
                if (dev.DeviceConnection.Parent == item.DeviceConnection.Parent)
                {
                    return;
                }
            }
            // Qualifying requires all of these: a target market containing "korea"
            // (case-insensitive), a phone device type, a non-external volume and at least one
            // phone info element.
            if (item.DeviceConnection.TargetMarket != null && item.DeviceConnection.TargetMarket.ToLower().Contains("korea") && item.DeviceConnection.TypeOfDevice == ConnectedDeviceType.PHONE && item.DeviceConnection.VolumeInfo != VolumeInfo.External && item.DeviceConnection.Parent.PhoneInfoHelper.PhoneInfoElements.Count > 0)
            {
                m_deviceListForMusicBell.Add(item);
            }
        }

        /// <summary>
        /// Equality is by connection reference plus display name, so two items for one connection
        /// with different labels both count as distinct.
        /// </summary>
        private static bool IsExistItemPodCast(DeviceItemMgr item)
        {
            foreach (DeviceItemMgr localItem in m_deviceListForPodCast)
            {
                if (item.DeviceConnection == localItem.DeviceConnection && item.DisplayName == localItem.DisplayName)
                {
                    return true;
                }
            }
            return false;
        }

        private static bool IsExistItem(DeviceItemMgr item)
        {
            foreach (DeviceItemMgr localItem in m_deviceList)
            {
                if (item.DeviceConnection == localItem.DeviceConnection && item.DisplayName == localItem.DisplayName)
                {
                    return true;
                }
            }
            return false;
        }


        #endregion

        /// <summary>
        /// Gets device parent list by the widgetName
        /// </summary>
        /// <param name="widgetName"></param>
        /// <returns></returns>
        public static object GetDeviceParentList(string widgetName)
        {
            // Only widget names containing "podcast" (case-insensitive) get the parent collection;
            // any other name gets null. A null name throws.
            if (widgetName.ToLower().Contains("podcast"))
                return m_deviceListParentForPodCast;

            return null;
        }
        /// <summary>
        /// Gets device items
        /// </summary>
        /// <returns></returns>
        public static object GetDeviceList()
        {
            // Returns a new list each call. MMC entries are kept only when their drive reports
            // ready; all other entries are copied as is.
            List<DeviceItemMgr> localDeviceList = new List<DeviceItemMgr>();
            foreach (DeviceItemMgr item in m_deviceList)
            {
                if (item.DeviceConnection.ConnectionMode == ConnectionMode.MMC)
                {
                    if (IsDriveReady(item.DeviceConnection))
                        localDeviceList.Add(item);
                }
                else
                {
                    localDeviceList.Add(item);
                }
            }
            return localDeviceList;
        }

        /// <summary>
        /// Gets device items for bell
        /// </summary>
        /// <returns></returns>
        public static object GetDeviceListForMusicBell()
        {
            // Unlike GetDeviceList, this returns the live internal list, not a copy.
            return m_deviceListForMusicBell;
        }

        public static object GetDeviceListForPodCast()
        {
            return m_deviceListForPodCast;
        }

        public static object GetDeviceListForMyImage()
        {
            // Returns the same list object as GetDeviceListForMusicBell.
            return m_deviceListForMusicBell;
        }

        /// <summary>
        /// Device download, Only used by Custom Image view.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="filepathes"></param>
        public static void RequestDownloadForMyImage(IDeviceConnection connection, string[] filepathes, MyImage setType)
        {
            _manager.RequestDownloads(connection, filepathes, setType);
        }

        public static bool CheckMyfreeCodec(string filePath)
        {
            // The file path is placed into the resource text through string.Format before the
            // codec check shows it.
            string msg = string.Format(Res.DTR_MYFREE_INSTALL, filePath);

            return MyFreeCheck.CheckMyfreeCodec(null, msg);            
        }

        /// <summary>
        /// Checks the codec only once per request: at the first M4A file found by media-type flag.
        /// A failed check abandons the whole request. A passed check stops the scan and proceeds.
        /// </summary>
        public static void RequestDownload(IDeviceConnection connection, string[] filepathes)
        {

            FileFormat fileformat = new FileFormat();
            EMediaType type;

            foreach (string file in filepathes)
            {
                type = fileformat.RetrieveFileMediaType(file);
                if ((type & EMediaType.MT_AUDIO_M4A) > 0)
                {
                    if (!CheckMyfreeCodec(file))
                    {
                        return;
                    }
                    else
                    {
                        break;
                    }
                }

            }

            // The two-argument form adds the codec check, then passes a null playlist name.
            RequestDownload(connection, filepathes, null);
        }
        public static void RequestDownload(IDeviceConnection connection, string[] filepathes, string playlistName)
        {
            RequestDownload(connection, filepathes, playlistName, false);
        }
        public static void RequestDownload(IDeviceConnection connection, string[] filepathes, string playlistName, bool isForceOverwrite)
        {
            // Resets the unsupported-file counter left over from an earlier bell transfer before
            // queuing.
            _NotsupportFileCount = 0;
            _manager.RequestDownloads(connection, filepathes, playlistName, isForceOverwrite);
        }
        /// <summary>
        /// Only files whose lowercased extension contains mmf, ma5, ma3 or ma2 are sent. For
        /// example, "a.mmf" is queued and "b.mp3" only raises _NotsupportFileCount.
        /// </summary>
        public static void RequestDownloadForBell(IDeviceConnection connection, string[] filepathes)
        {
            _IsMusicBellTransferMode = true;
            _NotsupportFileCount = 0;
            List<string> filteredFiles = new List<string>();
            string extension;
            foreach (string item in filepathes)
            {
                extension = Path.GetExtension(item);
                if (extension != null && (extension.ToLower().Contains(("mmf")) || extension.ToLower().Contains(("ma5")) || extension.ToLower().Contains(("ma3")) || extension.ToLower().Contains(("ma2"))))
                {
                    filteredFiles.Add(item);
                }
                else
                {
                    _NotsupportFileCount++;
                }
            }
            _manager.RequestDownloads(connection, filteredFiles.ToArray());
        }
        public static void RequestDownloadForAStore(IDeviceConnection connection, string[] sourcePathes, string targetPath)
        {
            // A null source list or target path returns quietly without reaching _manager.
            if (sourcePathes == null || targetPath == null)
                return;
            _manager.RequestDownloadForAStore(connection, sourcePathes, targetPath);
        }

        public static bool IsEnableDownload(IDeviceConnection connection, string[] filepaths)
        {
            return false;
        }

        /// <summary>
        /// Strips parentheses from the connection's drive string before querying DriveInfo; for
        /// example, "(E:)" becomes "E:". A null drive counts as not ready.
        /// </summary>
        public static bool IsDriveReady(IDeviceConnection connection)
        {
            char[] trimChars = { '(', ')' };
            string drive = connection.Drive;
            if (drive != null)
            {
                drive = drive.Trim(trimChars);
                DriveInfo dInfo = new DriveInfo(drive);
                return dInfo.IsReady;
            }
            return false;
        }

        #region Podcast Method

        public static void RequestDownloadPodCast(IDeviceConnection connection, string[] sourcePathes, PodCastFolderType folderType, string subFolder)
        {
            // Both podcast overloads forward unchanged to _manager, so _manager must already be
            // set.
            _manager.RequestDownloadsPodCast(connection, sourcePathes, folderType, subFolder);
        }

		public static void RequestDownloadPodCast(IDeviceConnection connection, PodCastTransferItem[] items)
		{
			_manager.RequestDownloadsPodCast(connection, items);
		}

        #endregion

		/// <summary>
		/// Maps a finished job to a DownloadStateCode. A Done job that skipped a file is reported
		/// as Failed, and one without enough disk as NotenoughDisk. A plain Done becomes Complete,
		/// and Canceled becomes Cancel.
		/// </summary>
		public static void FileTransferJobEnd(object sender, JobEndEventArgs e)
		{
            DeviceDownloadEventArgs deviceDownloadEventArgs = new DeviceDownloadEventArgs();
			// A job that is done but skipped a file or ran out of disk is reported as failed.
			if ((e.JobInfo.Error == JobError.SkippedFile || e.JobInfo.Error == JobError.NotEnoughDisk) && e.JobInfo.State == JobState.Done)
			{
                if (e.JobInfo.Error == JobError.NotEnoughDisk)
                {
                    deviceDownloadEventArgs.state = DownloadStateCode.NotenoughDisk;
                }
                else
                {
                    deviceDownloadEventArgs.state = DownloadStateCode.Failed;
                }
			}
            else if (e.JobInfo.State == JobState.Done)
            {
                deviceDownloadEventArgs.state = DownloadStateCode.Complete;
            }
            else if (e.JobInfo.State == JobState.Canceled)
            {
                deviceDownloadEventArgs.state = DownloadStateCode.Cancel;
            }
           
            deviceDownloadEventArgs.fileName = e.JobInfo.FileName;
            // Drops the first tracked AStore item whose name contains the finished file's name,
            // ignoring case. The break is needed because removing an item during foreach would
            // otherwise break the enumeration.
            foreach (AStoreTransferItem item in _AStoreTransferList)
            {
                if (item.fileName.ToLower().Contains(Path.GetFileName(deviceDownloadEventArgs.fileName).ToLower()))
                {
                    _AStoreTransferList.Remove(item);
                    break;
                }
            }
			// Subscribers always receive a null sender; the state and file name travel in the
			// event args.
			m_DownloadEvent(null, deviceDownloadEventArgs);
		}

		public static void FileTransferProgress(object sender, ProgressChangedEventArgs e)
		{
            DeviceDownloadEventArgs deviceDownloadEventArgs = new DeviceDownloadEventArgs();
            // Progress events carry only the percentage, truncated to int, and the Transferring
            // state. No file name is set.
            double per = e.JobInfo.Current / e.JobInfo.Max * 100;

			deviceDownloadEventArgs.nProgress = (int)per;
            deviceDownloadEventArgs.state = DownloadStateCode.Transferring;
			m_DownloadEvent(null, deviceDownloadEventArgs);
		}

        public static void RemoveFolder(IDeviceConnection connection, string targetPath)
        {
            // The folder node is built for the given path on that connection. Delete adds its work
            // to the job passed by ref, and nothing runs until Begin starts the job.
            DeviceFolder_ fol = FileService_.CreateDeviceFolderNode(targetPath, connection);

            IFileJob_ job = new FileJob_();

            fol.Delete(ref job);

            job.Begin();
        }

        public static void CancelAStoreSideloading()
        {
            foreach (AStoreTransferItem item in _AStoreTransferList)
            {
                // The handlers are detached before CancelTransfer, so a JobEnd raised by
                // cancelling does not reach FileTransferJobEnd, which removes items from the list
                // being iterated here.
                item.currentJob.JobEnd -= FileTransferJobEnd;
                item.currentJob.ProgressChanged -= FileTransferProgress;
                item.currentJob.CancelTransfer();
            }
            _AStoreTransferList.Clear();
            DeviceDownloadEventArgs deviceDownloadEventArgs = new DeviceDownloadEventArgs();
            // After all tracked jobs are cancelled, a single Cancel event is raised, with no file
            // name.
            deviceDownloadEventArgs.state = DownloadStateCode.Cancel;
            m_DownloadEvent(null, deviceDownloadEventArgs);

        }

        public static void SetAddDeviceAfterEnable(IDevice device)
        {
            // Re-runs the full AddDevice rebuild for the device, which replaces its parent's
            // children.
            AddDevice(device); //no reference for widget download helepr
        }
    }
}
