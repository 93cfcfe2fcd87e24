/*
 * Syncs video files from the PC to the device on top of PCFileProvider. CheckUpdateList asks the
 * device helper whether each updatable file would need conversion and flags it. CheckDeleteList
 * picks metadata entries whose file is gone from the PC but still on the device. DeviceUpdate
 * sends each file, plus a matching subtitle on bada or android, with transfer flags set from the
 * test mode and the format check. The format helpers find a file's connection by matching its
 * device file info against each connection's volume info.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Kies.Locale.Resources;
using Kies.Interface.Sync;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia;
using Kies.Common.DeviceServiceLib.DeviceDataService;

namespace Kies.Plugin.SyncProviderLib
{
    public class VideoProvider : PCFileProvider
    {
        /// <summary>
        /// Set once from the constructor; in DeviceUpdate it toggles the TO_DEVICE bit of the
        /// transfer flags.
        /// </summary>
        private bool _isBAT_TestMode;
        private bool IsBAT_TestMode
        {
            get { return _isBAT_TestMode; }
            set { _isBAT_TestMode = value; }
        }
        /// <summary>
        /// Reset to false at the start of CheckUpdateList; while it is false, DeviceUpdate treats
        /// every file as supported.
        /// </summary>
        private bool VideoForceToConvertByDialog { get; set; }

        public VideoProvider(IDeviceHelper device, IPluginHost pluginhost, Dictionary<FileSyncConnectionOrder, IDeviceConnectionInfo> connInfo, SyncJob job, int deviceID, bool isBAT_TestMode)
            : base(device, pluginhost, connInfo, deviceID)
        {
            LogType = SYNC_TYPE.Multimedia_Video;
            SyncHelper.DebugPrint(" =====> Sync Start", LogType);
            CurrentMediaType = EMediaType.Multimedia_Video;
            m_SyncInfo.SyncJob = job;
            m_SyncInfo.TaskProvider = job.provider;
            this.IsBAT_TestMode = isBAT_TestMode;
        }

        /// <summary>
        /// The returned info uses the video filter and content type, keeps metadata in Video.xml
        /// under m_MetaDataPath, and takes the device default paths for video.
        /// </summary>
        protected override PCFileBaseInfo.FileSyncBaseInfo SetFileSyncInfo()
        {
            return new PCFileBaseInfo.FileSyncBaseInfo
            {
                Filter            = PCFileFilter.Video,
                ContentsType      = EContentsType.Video,
                MetaDataPath      = m_MetaDataPath + "Video.xml",
                DefaultPath       = GetDeviceDefualtPath()
            };
        }

        protected override Dictionary<FileSyncConnectionOrder, string> GetDeviceDefualtPath()
        {
            return GetDeviceDefaultPath(String.Empty, EMediaType.Multimedia_Video);
        }

        /// <summary>
        /// Each stage maps to one device-sync message with the device name; SYNC_READY also names
        /// the video menu, and other stages return an empty string.
        /// </summary>
        protected override string GetProgressMessage(FileSyncProgressMessage flag)
        {
            switch ( flag )
            {
                case FileSyncProgressMessage.SYNC_READY:  // 0
                    {
                        return string.Format(Res.MSG_SyncReady, m_DeviceHelper.DeviceName, Res.MNU_Video); 
                    }
                case FileSyncProgressMessage.SYNC:           // 1
                    {
                        return string.Format(Res.MSG_SyncVideoDevice, m_DeviceHelper.DeviceName);
                    }
                case FileSyncProgressMessage.SYNC_OK:     // 2
                    {
                        return string.Format(Res.MSG_CompleteSyncVideoDevice, m_DeviceHelper.DeviceName);
                    }
                case FileSyncProgressMessage.SYNC_CANCEL: // 3
                    {
                        return string.Format(Res.MSG_CancelSyncVideoDevice, m_DeviceHelper.DeviceName);
                    }
                default:
                    {
                        return String.Empty;
                    }
            }
        }

        /// <summary>
        /// Starts from the base update list and sets NeedConvert on each file that
        /// IsSupportedMultimediaFormat rejects.
        /// </summary>
        protected override List<FileObject> CheckUpdateList()
        {
            VideoForceToConvertByDialog = false;

            List<FileObject> updatableFileList = base.CheckUpdateList();
            // An empty list returns at once, so no format checks are made.
            if (updatableFileList.Count == 0) return updatableFileList;

            int needConvertFileCount = 0;
            foreach (FileObject file in updatableFileList)
            {
                if (IsSupportedMultimediaFormat(file) == false)
                {
                    file.NeedConvert = true;
                    needConvertFileCount++;
                }
            }

            if (needConvertFileCount == 0)
            {
                return updatableFileList;
            } 

            // Without a device, the flagged list is returned as it stands.
            if (m_DeviceHelper == null || m_DeviceHelper.Device == null)
            {
                return updatableFileList;
            }

            // With the result fixed to CONVERT_ALL_SYNC, the first case runs and every file is
            // returned, flagged ones included. SYNC_EXCEPT_FORMAT_CONVERT keeps only files with
            // NeedConvert false, and any other value empties the list.
            ConvertPopupResult result = ConvertPopupResult.CONVERT_ALL_SYNC;

            switch (result)
            {
                case ConvertPopupResult.CONVERT_ALL_SYNC:
                    {
                        return updatableFileList;
                    }
                case ConvertPopupResult.SYNC_EXCEPT_FORMAT_CONVERT: 
                    {
                        List<FileObject> returnFileList = new List<FileObject>();
                        foreach (FileObject file in updatableFileList)
                        {
                            if (file.NeedConvert == false) // except the file must be converted
                                returnFileList.Add(file);
                        }

                        return returnFileList;
                    }
                default:
                    {
                        updatableFileList.Clear();
                        return updatableFileList;
                    }
            }
        }

        /// <summary>
        /// Returns false without showing anything when the host, its environment or the device
        /// helper is null, or when the user has turned the alert off. It returns true after the
        /// device helper shows the dialog.
        /// </summary>
        private bool ShowTransDelayAlertDialog()
        {
            if (null == m_PluginHost || null == m_PluginHost.EnvironVar || null == m_DeviceHelper)
            {
                SyncHelper.DebugPrint("Null reference is found", LogType);
                return false;
            }

            // Check user's property option (ON/OFF of alert dialog) 
            if (m_PluginHost.EnvironVar.IsNotAskConvertDelay)
                return false;

            SyncHelper.DebugPrint("Before Show TransDelayAlertDialog", LogType);
            m_DeviceHelper.ShowTransDelayAlertDialog();
            SyncHelper.DebugPrint("After Show TransDelayAlertDialog", LogType);
            return true;
        }

        /// <summary>
        /// One file uses the single-file message; more files use a message that also gives the
        /// count of the others, so 3 files give 2. The device helper's dialog answer is returned.
        /// </summary>
        private bool ShowConvertNoticeDialog(int toBeConvertFileCount, string toBeConvertFileName, string modelName)
        {
            string strConvertMessage = String.Empty;
            if (toBeConvertFileCount == 1)
            {
                strConvertMessage = string.Format(Res.MSG_NotSupportedFilePormat2, toBeConvertFileName, modelName);
            }
            else
            {
                strConvertMessage = string.Format(Res.MSG_NotSupportedFilePormat1, toBeConvertFileName, toBeConvertFileCount - 1, modelName);
            }

            SyncHelper.DebugPrint("Before Show ConvertNoticeDialog", LogType);
            bool ret = m_DeviceHelper.ShowConvertNoticeDialog(strConvertMessage);
            SyncHelper.DebugPrint("After Show ConvertNoticeDialog", LogType);
            return ret;
        }


        protected override List<FileObject> CheckDeleteList()
        {
            SyncHelper.DebugPrint(" =====> ChkDelLst", LogType);

            // Early returns: an empty device list gives an empty list. An empty PC list, or a
            // missing device or connection dictionary, gives MetaFileList itself, the same list
            // object and not a copy.
            List<FileObject> deleteList = new List<FileObject>();

            int count = 0;
            // Read before the device list is refreshed; it is the divisor of the progress value
            // below.
            int sizeOfMetaFileList = m_FileSyncBaseData.MetaFileList.Count;

            // 비디오는 device 상위폴더가 변경되거나 다른 빌드에 있는지 확인이 필요함으로 디바이스의 파일 리스트를 얻어온다.
            SetDeviceFileInfoBySelectedFolder();

            // Device file list is empty
            if (m_FileSyncBaseData.DeviceFileList.Count == 0) return deleteList;

            // Local PC has no file
            if (m_FileSyncBaseData.LocalFileList.Count == 0) return m_FileSyncBaseData.MetaFileList;;

            // Device or connection is none
            if (m_DeviceHelper == null || m_DeviceHelper.Device == null || m_ConnInfoDict == null)
                return m_FileSyncBaseData.MetaFileList;

            // The platform is lowercased with spaces turned to underscores to match the enum name,
            // so "Windows Mobile" becomes windows_mobile and selects the _VM comparers; every
            // other platform uses the default comparers.
            if (m_DeviceHelper.Device.Platform.ToLowerInvariant().Replace(" ", "_") == PCFileBaseInfo.FileSyncDevicePlatform.windows_mobile.ToString())
            {
                PCFileBaseInfo.DeviceFileComparer_VM deviceFileCompare = new PCFileBaseInfo.DeviceFileComparer_VM();
                PCFileBaseInfo.PCFileComparer_VM PCFileCompare = new PCFileBaseInfo.PCFileComparer_VM();

                foreach ( var metadata in m_FileSyncBaseData.MetaFileList )
                {
                    // An entry is deleted when its file is no longer in the PC list but is still
                    // in the device list.
                    if (!m_FileSyncBaseData.LocalFileList.Contains(metadata, PCFileCompare) &&
                         m_FileSyncBaseData.DeviceFileList.Contains(metadata, deviceFileCompare) )
                    {
                        deleteList.Add(metadata);
                    }

                    //progress
                    if (false == PreProgress(20 + (int)(10 * ((double)count / (double)sizeOfMetaFileList))))
                    {
                        // Progress moves from 20 toward 30 over the loop: with 4 entries, count 2
                        // gives 20 + 10*2/4 = 25. When PreProgress returns false, the entries
                        // found so far are returned.
                        return deleteList;
                    }
                    count++;
                }
            }
            else
            {
                // Same rule and progress as the branch above, using the default comparers.
                PCFileBaseInfo.DeviceFileComparer deviceFileCompare = new PCFileBaseInfo.DeviceFileComparer();
                PCFileBaseInfo.PCFileComparer PCFileCompare = new PCFileBaseInfo.PCFileComparer();
                
                foreach ( var metadata in m_FileSyncBaseData.MetaFileList )
                {
                    if ( !m_FileSyncBaseData.LocalFileList.Contains(metadata, PCFileCompare) &&
                          m_FileSyncBaseData.DeviceFileList.Contains(metadata, deviceFileCompare) )
                    {
                            deleteList.Add(metadata);
                    }
                    //progress
                    if (false == PreProgress(20 + (int)(10 * ((double)count / (double)sizeOfMetaFileList))))
                    {
                        return deleteList;
                    }
                    count++;
                }
            }

            return deleteList;
        }

        /// <summary>
        /// Returns the device's video extensions as ".ext|" entries. It falls back to the fixed
        /// list when the file's connection, its parent or its format list is missing, or when the
        /// loop builds nothing.
        /// </summary>
        private string GetSupportedMultimediaFormatList(FileObject fileInfo)
        {
            IDeviceConnectionInfo connInfo = null;
            foreach (var vol in m_ConnInfoDict)
            {
                // There is no break, so when several volumes match, the last one wins.
                if (vol.Value.VolumeInfo == fileInfo.DeviceFileInfo)
                {
                    connInfo = vol.Value;
                }
            }

            string result = string.Format(".mpg|.mpeg|.avi|.svi|.wmv|.asf|.mp4|.m4v|.3gp|.rm|.rmvb|.mov|.mkv|.skm|.k3g|.flv|.swf|.pyv|");

            if (null == connInfo) return result;
            if (null == connInfo.Parent) return result;
            if (0 == connInfo.Parent.VideoInfo.FormatInfos.Count) return result;

            string retValue = string.Empty;
            foreach (VideoFormatInfo format in connInfo.Parent.VideoInfo.FormatInfos)
            {
                // Example: a format type "_MP4" becomes ".mp4|" after lowercasing and trimming
                // leading underscores.
                string tempPath = format.formatType.ToLowerInvariant().TrimStart(new char[] { '_' });
                retValue += "." + tempPath + "|";
            }

            if (string.IsNullOrEmpty(retValue))
            {
                return result;
            }

            return retValue;
        }

        /// <summary>
        /// Asks the device helper for the name the PC file would take after transfer. A non-empty
        /// answer marks the file as needing conversion, so the method returns false. If no volume
        /// matches, connInfo stays null and is passed on as null.
        /// </summary>
        private bool IsSupportedMultimediaFormat(FileObject fileInfo)
        {
            IDeviceConnectionInfo connInfo = null;
            foreach (var vol in m_ConnInfoDict)
            {
                if (vol.Value.VolumeInfo == fileInfo.DeviceFileInfo)
                {
                    connInfo = vol.Value;
                }
            }


            string checkName = string.Empty;
            bool needToConvert = false;

            // For Media Db Scan, pass PC path
            checkName = m_DeviceHelper.CheckAfterTransferName(connInfo, EMediaType.Multimedia_Video, fileInfo.FilePath + @"\" + fileInfo.FileName, false, String.Empty, String.Empty, String.Empty);
            if (!String.IsNullOrEmpty(checkName))
            {
                needToConvert = true;
            }

            return !needToConvert;
        }


        protected override void DeviceUpdate(FileObject fileInfo)
        {
            TransferDeviceSyncFlag flag = TransferDeviceSyncFlag.TRANSFER_DEVICE_FLAG_GROUP |
                                                TransferDeviceSyncFlag.TRANSFER_DEVICE_FLAG_IGNORE_SLACKSPACE |
                                                TransferDeviceSyncFlag.TRANSFER_DEVICE_FLAG_COPY_CHECK;
            // The base flags lack TO_DEVICE, so the XOR adds it in test mode.
            if (this.IsBAT_TestMode)
            {
                flag = flag ^ TransferDeviceSyncFlag.TRANSFER_DEVICE_FLAG_TO_DEVICE;
            }

            bool IsSupported = false;
            // IsSupported is true when the format needs no conversion or when
            // VideoForceToConvertByDialog is false.
            if (IsSupportedMultimediaFormat(fileInfo) || !VideoForceToConvertByDialog)
                IsSupported = true;

            string defaultPath = TransferConnInfo.DefaultPath;
            // defaultPath is passed by ref, so the lookup can replace it with the path used by
            // every transfer below.
            IDeviceConnectionInfo connInfo = GetConnInfoByDefaultPath(ref defaultPath);

            // Without a device file name, the file keeps its PC name and its main transfer uses
            // the base flags. The subtitle transfer drops IGNORE_SLACKSPACE when IsSupported.
            if (String.IsNullOrEmpty(fileInfo.DeviceFileName))
            {
                m_DeviceHelper.TransferToDevice(connInfo, new string[] { fileInfo.FilePath + @"\" + fileInfo.FileName }, defaultPath, String.Empty, UpdateSyncCallback, flag);
                Log("IsNullOrEmpty TransferToDevice UPDATE [" + TransferConnInfo.ConnInfo.VolumeInfo + "][" + TransferConnInfo.DefaultPath + "] Local Path: " + fileInfo.FilePath + @"\" + fileInfo.FileName);

                if (fileInfo.FileType == EContentsType.Video && (TransferConnInfo.ConnInfo.Parent.Platform.ToLowerInvariant() == "bada" ||
                    TransferConnInfo.ConnInfo.Parent.Platform.ToLowerInvariant() == "android"))
                {
                    string subTitle = m_DeviceHelper.GetSubTitlePath(fileInfo.FilePath + @"\" + fileInfo.FileName);
                    if (!String.IsNullOrEmpty(subTitle))
                    {
                        m_DeviceHelper.TransferToDevice(connInfo, new string[] { subTitle }, defaultPath, String.Empty, null,
                            IsSupported ? flag ^ TransferDeviceSyncFlag.TRANSFER_DEVICE_FLAG_IGNORE_SLACKSPACE : flag);
                        Log("IsNullOrEmpty TransferToDevice smi e: " + subTitle);
                    }
                }
            }
            else
            {
                // With a device file name, the file is renamed on transfer. When IsSupported, the
                // XOR removes IGNORE_SLACKSPACE, which the base flags contain.
                m_DeviceHelper.TransferToDevice(connInfo, new string[] { fileInfo.FilePath + @"\" + fileInfo.FileName }, defaultPath,
                    fileInfo.DeviceFileName, UpdateSyncCallback,
                    IsSupported ? flag ^ TransferDeviceSyncFlag.TRANSFER_DEVICE_FLAG_IGNORE_SLACKSPACE : flag);
                Log("TransferToDevice UPDATE [" + TransferConnInfo.ConnInfo.VolumeInfo + "][" + TransferConnInfo.DefaultPath + "] Local Path: " + fileInfo.FilePath + @"\" + fileInfo.FileName + " Rename: " + fileInfo.DeviceFileName);


                if (fileInfo.FileType == EContentsType.Video)
                {
                    if (TransferConnInfo.ConnInfo.Parent.Platform.ToLowerInvariant() == "bada" ||
                        TransferConnInfo.ConnInfo.Parent.Platform.ToLowerInvariant() == "android")
                    {
                        string subTitle = m_DeviceHelper.GetSubTitlePath(fileInfo.FilePath + @"\" + fileInfo.FileName);
                        if (!String.IsNullOrEmpty(subTitle))
                        {
                            // The subtitle takes the device name's stem plus .smi, so clip.mp4
                            // gives clip.smi. It has no callback, so only the main transfer
                            // reports through UpdateSyncCallback.
                            m_DeviceHelper.TransferToDevice(connInfo, new string[] { subTitle }, defaultPath,
                                Path.GetFileNameWithoutExtension(fileInfo.DeviceFileName) + ".smi", null,
                               IsSupported ? flag ^ TransferDeviceSyncFlag.TRANSFER_DEVICE_FLAG_IGNORE_SLACKSPACE : flag);
                            Log("TransferToDevice smi e: " + Path.GetFileNameWithoutExtension(fileInfo.DeviceFileName) + ".smi");
                        }
                    }
                }
            }
        }
    }
}
