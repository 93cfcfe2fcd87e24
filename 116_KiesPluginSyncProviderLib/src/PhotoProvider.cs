/*
 * When backup mode is on, copies the photos found on each device connection into a new
 * time-stamped PC folder and then runs the normal device sync; otherwise, or when no photo was
 * collected, it defers to PCFileProvider. In backup mode, SetFileSyncInfo creates the
 * per-connection photo list, GetDeviceFileList requests each connection's file list, and
 * SetDeviceFileList keeps only photo paths. FileSyncDeviceToTransfer then starts
 * DevicePhotoPCBackup, which issues one transfer per connection. When the last transfer reports
 * completion, PhotoPCBackupCallBack clears the backup flag and calls FileSyncDeviceToTransfer
 * again, which now takes the base sync path.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Threading;
using Kies.Interface.Sync;
using Kies.Interface.Multimedia;
using Kies.Interface.Framework;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Interface.Device;

namespace Kies.Plugin.SyncProviderLib
{
    public class PhotoProvider : PCFileProvider
    {
        /// <summary>
        /// Photo paths gathered in backup mode, keyed by the connection they came from; it is
        /// created only by SetFileSyncInfo while backup mode is on, so it is read only under a
        /// PhotoBackupIsUse check.
        /// </summary>
        private Dictionary<IDeviceConnectionInfo, List<string>> DevicePhotoAllList;
        /// <summary>
        /// Selects backup mode; it turns false when the backup finishes or when
        /// FileSyncDeviceToTransfer finds nothing to back up, which sends later calls down the base
        /// sync path.
        /// </summary>
        private bool PhotoBackupIsUse;
        /// <summary>
        /// Number of backup transfers that have not yet reported completion.
        /// </summary>
        private int m_PendingBackupCount;

        /// <summary>
        /// TaskProvider taken from the job is the object whose Title shows progress messages during
        /// the backup.
        /// </summary>
        public PhotoProvider(IDeviceHelper device, IPluginHost pluginhost, Dictionary<FileSyncConnectionOrder, IDeviceConnectionInfo> connInfo, SyncJob job, bool photoBackupIsUse, int deviceID)
            : base(device, pluginhost, connInfo, deviceID)
        {
            LogType = SYNC_TYPE.Multimedia_Photo;
            SyncHelper.DebugPrint(" =====> Sync Start", LogType);
            CurrentMediaType = EMediaType.Multimedia_Photo;
            m_SyncInfo.SyncJob = job;
            m_SyncInfo.TaskProvider = job.provider;
            this.PhotoBackupIsUse = photoBackupIsUse;
        }

        /// <summary>
        /// Each call in backup mode starts a fresh photo list; the returned info filters photos and
        /// keeps metadata in Photo.xml under m_MetaDataPath.
        /// </summary>
        protected override PCFileBaseInfo.FileSyncBaseInfo SetFileSyncInfo()
        {
            // Photo Backup Mode Check
            if (this.PhotoBackupIsUse)
            {
                DevicePhotoAllList = new Dictionary<IDeviceConnectionInfo, List<string>>();
            }
            return new PCFileBaseInfo.FileSyncBaseInfo
            {
                Filter            = PCFileFilter.Photo,
                ContentsType      = EContentsType.Photo,
                MetaDataPath      = m_MetaDataPath + "Photo.xml",
                DefaultPath       = GetDeviceDefualtPath()
            };
        }

        protected override Dictionary<FileSyncConnectionOrder, string> GetDeviceDefualtPath()
        {
            return GetDeviceDefaultPath(String.Empty, EMediaType.Multimedia_Photo);
        }
        
        /// <summary>
        /// SYNC, SYNC_OK and SYNC_CANCEL use the backup wording while PhotoBackupIsUse is true and
        /// the device-sync wording otherwise; unknown stages give an empty string.
        /// </summary>
        protected override string GetProgressMessage(FileSyncProgressMessage flag)
        {
            switch ( flag )
            {
                case FileSyncProgressMessage.SYNC_READY:  // 0
                    {
	                    return string.Format(Locale.Resources.Res.MSG_SyncReady, m_DeviceHelper.DeviceName, Locale.Resources.Res.MNU_Photo); 
                    }
                case FileSyncProgressMessage.SYNC:           // 1
                    {
                        if ( !this.PhotoBackupIsUse )
                        {
                            return string.Format(Locale.Resources.Res.MSG_SyncPhotoDevice, m_DeviceHelper.DeviceName);
                        }
                        else
                        {
                            return string.Format(Locale.Resources.Res.MSG_SendToPC, m_DeviceHelper.DeviceName);
                        }
                    }
                case FileSyncProgressMessage.SYNC_OK:     // 2
                    {
                        if ( !this.PhotoBackupIsUse )
                        {
                            return string.Format(Locale.Resources.Res.MSG_CompleteSyncPhotoDevice, m_DeviceHelper.DeviceName);
                        }
                        else
                        {
                            return string.Format(Locale.Resources.Res.MSG_CompletePhoto, m_DeviceHelper.DeviceName);
                        }
                    }
                case FileSyncProgressMessage.SYNC_CANCEL: // 3
                    {
                        if ( !this.PhotoBackupIsUse )
                        {
                            return string.Format(Locale.Resources.Res.MSG_CancelSyncPhotoDevice, m_DeviceHelper.DeviceName);
                        }
                        else
                        {
                            return string.Format(Locale.Resources.Res.MSG_CancelPhoto, m_DeviceHelper.DeviceName);
                        }
                    }
                default:
                    {
                        return String.Empty;
                    }
            }
        }

        protected override void GetDeviceFileList()
        {
            if (this.PhotoBackupIsUse)
            {
                // Device file list
                foreach (KeyValuePair<FileSyncConnectionOrder, IDeviceConnectionInfo> vol in m_ConnInfoDict)
                {
                    SyncHelper.DebugPrint(" =====> Before ListFile", LogType);
                    // Each connection in m_ConnInfoDict is listed with DeviceFileListCallback
                    // instead of the base listing.
                    m_DeviceHelper.ListAllFiles(vol.Value, m_SyncInfo.ContentsType, DeviceFileListCallback);
                    SyncHelper.DebugPrint(" =====> After ListFile", LogType);
                }
            }
            else
            {
                base.GetDeviceFileList();
            }
        }

        protected override void SetDeviceFileList(CallbackInfo info)
        {
            // In backup mode entries whose type includes the photo flag are added to the list of
            // their connection; all other entries are dropped.
            if (this.PhotoBackupIsUse)
            {
                EMediaType fileMediaType = m_PluginHost.FileFormatManager.RetrieveFileMediaType(info.FileInfo.Path);
                if (
                    (fileMediaType & EMediaType.Multimedia_Photo) == EMediaType.Multimedia_Photo
                   )
                {
                    // A connection's list is created with its first photo, so connections without
                    // photos get no entry and no transfer later.
                    if (!DevicePhotoAllList.ContainsKey(info.FileInfo.ConInfo))
                    {
                        DevicePhotoAllList[info.FileInfo.ConInfo] = new List<string>();
                    }
                    DevicePhotoAllList[info.FileInfo.ConInfo].Add(info.FileInfo.Path);
                }
            }
            else
            {
                base.SetDeviceFileList(info);
            }
        }

        protected override void FileSyncDeviceToTransfer()
        {
            // The count is read only when backup mode is on. With nothing collected, backup mode
            // is switched off, so messages and later calls use the sync path.
            if (this.PhotoBackupIsUse && DevicePhotoAllList.Count > 0)
            {
                m_SyncInfo.TaskProvider.Title = GetProgressMessage(FileSyncProgressMessage.SYNC);
                DevicePhotoPCBackup();
            }
            else
            {
                this.PhotoBackupIsUse = false;
                base.FileSyncDeviceToTransfer();
            }
        }
        
        protected override List<FileObject> CheckDeleteList()
        {
            // 삭제 이전에 선택된 포토 경로가 확인되어야 하기 때문에 폴더 리스트를 얻어온다.
            SetDeviceFileInfoBySelectedFolder();

            return base.CheckDeleteList();
        }

        /// <summary>
        /// Creates the backup folder under the PC default photo folder, named from the current time
        /// as yyyyMMddhhmmss, then starts one TransferToPC per connection.
        /// </summary>
        private void DevicePhotoPCBackup()
        {
            // backup path = current date (base path = PC Path, Directory "yyyyMMddhhmmss"
            string defaultPath = String.Format(
                m_PluginHost.EnvironVar.DefaultPhotoFolder + @"\" + System.DateTime.Now.ToString("yyyyMMddhhmmss") );

            if (!Directory.Exists(defaultPath))
            {
                Directory.CreateDirectory(defaultPath);
            }

            string[] toBePhotoFileList;
            // Set before any transfer starts, so a completion arriving while the loop is still
            // issuing transfers cannot reach zero early. Example: two connections give 2; the
            // first completion leaves 1, and the second reaches 0 and ends the backup.
            m_PendingBackupCount = DevicePhotoAllList.Count;
            foreach (KeyValuePair<IDeviceConnectionInfo, List<string>> conInfo in DevicePhotoAllList)
            {
                toBePhotoFileList = ListToStringArry(conInfo.Value);
                SyncHelper.DebugPrint(" =====> Before Transfer To PC", LogType);
                m_DeviceHelper.TransferToPC(conInfo.Key, toBePhotoFileList, 0, defaultPath, PhotoPCBackupCallBack, TransferPCFlag.TRANSFER_PC_FLAG_IGNORE_RENAME_FOR_PHOTOBACKUP);
                SyncHelper.DebugPrint(" =====> After Transfer To PC", LogType);
            }
            // The path arrays handed to the transfers were built before this, so emptying the
            // dictionary does not change what is sent.
            DevicePhotoAllList.Clear();
        }
        
        // Multimedia Transfer CallBack
        protected bool PhotoPCBackupCallBack(CallbackInfo callInfo)
        {
            switch (callInfo.Status)
            {
	            case CallStatus.STATUS_DATA:
		            {
			            CallBackProgress((int)callInfo.Current);
			            return CallBackFlag;
		            }
	            case CallStatus.STATUS_JOB_COMPLETED:
		            {
			            // Decremented atomically so completions from several transfers count down
			            // correctly; a completion that leaves the count above zero only returns.
			            if (Interlocked.Decrement(ref m_PendingBackupCount) > 0)
			            {
				            return CallBackFlag;
			            }
			            // PHOTO BACKUP가 종료 되었음을 표시
			            this.PhotoBackupIsUse = false;
			            // The flag is cleared first because it selects the completion message here
			            // and makes the FileSyncDeviceToTransfer call below take the base branch
			            // instead of starting another backup.
			            m_SyncInfo.TaskProvider.Title = GetProgressMessage(FileSyncProgressMessage.SYNC_OK);
			            // 이부분은 PhotoBackup Job 진행이 종료된 후 다음단계(Sync Job)으로 넘어가는 부분
			            FileSyncDeviceToTransfer();
			            return CallBackFlag;
		            }
	        }
	        return CallBackFlag;
        }
    }
}
