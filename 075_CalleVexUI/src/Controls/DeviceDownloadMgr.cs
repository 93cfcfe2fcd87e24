/*
 * Routes transfer requests for a device connection to the DeviceIconCtrl in the device list that
 * holds that same connection object. When no icon matches, the request does nothing. The plain,
 * playlist and image-type overloads all end in PreTransferFilebyIFile with this manager as the
 * caller. Podcast requests are first wrapped into PodCastTransferItem arrays. Store transfers skip
 * the icons: they build file jobs directly and register each one in DeviceDownloadHelper's shared
 * pending list and with its static end and progress handlers.
 */
using System.Collections.Generic;
using System.IO;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Services.FileServiceImpl;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using static CalleVex.Common.Data.PhotoInfo;

namespace CalleVex.UI.DownLoadManager
{
    /// <summary>
    /// The download manager that DeviceDownloadHelper hands its requests to: it finds the device
    /// icon of the connection in the device list and lets the icon transfer the files.
    /// </summary>
    public class DeviceDownloadMgr
    {
        private readonly DeviceListStackPanel _deviceList;

        public DeviceDownloadMgr(DeviceListStackPanel deviceList)
        {
            _deviceList = deviceList;
        }

        /// <summary>
        /// Matches by reference equality on the connection object, and the first match wins. Null
        /// means the connection's device is not in the list, so every caller that gets null
        /// silently drops its request.
        /// </summary>
        private DeviceIconCtrl FindIcon(IDeviceConnection connection)
        {
            foreach (DeviceIconCtrl icon in _deviceList._deviceControlList)
            {
                if (icon.DeviceConnection == connection)
                    return icon;
            }
            return null;
        }

        public void RequestDownloads(IDeviceConnection connection, string[] filePathes)
        {
            // The short form sends no playlist and does not force an overwrite.
            RequestDownloads(connection, filePathes, null, false);
        }

        public void RequestDownloads(IDeviceConnection connection, string[] filePathes, string playListName, bool isForceOverwrite)
        {
            DeviceIconCtrl icon = FindIcon(connection);
            if (icon != null)
                icon.PreTransferFilebyIFile(this, filePathes, false, -1, playListName, null, MyImage.NoImage, null, isForceOverwrite);
        }

        public void RequestDownloads(IDeviceConnection connection, string[] filePathes, MyImage setType)
        {
            DeviceIconCtrl icon = FindIcon(connection);
            // The image set type is passed on, the playlist stays null, and the overwrite flag
            // takes the parameter's default.
            if (icon != null)
                icon.PreTransferFilebyIFile(this, filePathes, false, -1, null, null, setType);
        }

        public void RequestDownloadsPodCast(IDeviceConnection connection, string[] sourcePathes, PodCastFolderType folderType, string subFolder)
        {
            List<PodCastTransferItem> items = new List<PodCastTransferItem>();
            // Every path shares the same folder type and subfolder. An empty array still reaches
            // the overload below as an empty item list.
            foreach (string path in sourcePathes)
            {
                items.Add(new PodCastTransferItem { sourcePath = path, folderType = folderType, subFolder = subFolder });
            }
            RequestDownloadsPodCast(connection, items.ToArray());
        }

        public void RequestDownloadsPodCast(IDeviceConnection connection, PodCastTransferItem[] items)
        {
            DeviceIconCtrl icon = FindIcon(connection);
            if (icon != null)
                icon.PreTransferFileForPodCast(items);
        }

        /// <summary>
        /// Copies each store file into targetPath on the device; each job is kept in
        /// DeviceDownloadHelper's pending list until its end is reported.
        /// </summary>
        public void RequestDownloadForAStore(IDeviceConnection connection, string[] sourcePathes, string targetPath)
        {
            // One device folder node is built for all sources, so every file lands in the same
            // targetPath.
            DeviceFolder_ target = FileService_.CreateDeviceFolderNode(targetPath, connection);
            foreach (string source in sourcePathes)
            {
                IFile_ file = FileService_.CreateLocalFileNode(Path.GetDirectoryName(source), Path.GetFileName(source));
                IFileJob_ job = new FileJob_();
                // The handlers are attached and the item is listed before Begin, so the job's end
                // and progress reports have a handler and a pending entry to act on.
                job.JobEnd += DeviceDownloadHelper.FileTransferJobEnd;
                job.ProgressChanged += DeviceDownloadHelper.FileTransferProgress;
                DeviceDownloadHelper._AStoreTransferList.Add(new AStoreTransferItem { fileName = source, currentJob = job });
                file.CopyTo(target, ref job);
                // Begin runs only after CopyTo has tied the job to this file and the target
                // folder.
                job.Begin();
            }
        }
    }
}
