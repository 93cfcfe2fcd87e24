/*
 * Builds, for each media category, the list of device files that still need copying to a PC backup
 * folder. The MultimediaPreCheck constructor appends three MultimediaCategoryItem slots (audio,
 * image, document) to the caller's list. CheckDeviceConnection must run first to store a
 * connection. StartMultimediaBackup then asks the device helper to list files, and
 * FileListed_Callback handles each one. It classifies the file, skips it if a PC copy of the same
 * size exists, and otherwise adds it to the matching slot's lists and totals.
 * MultimediaPreCheck_Finished is raised when listing ends or reports an error.
 */
using Kies.Common.Util;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia;
using Kies.Plugin.DeviceHost;
using Kies.Plugin.DeviceHost.Popup;
using Kies.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Shell;
using Kies.Common.DeviceService;
using Kies.Interface.MainUI;
using Kies.Interface;
using Kies.Common.Multimedia;
using Kies.Common.DeviceServiceLib.Interface;
using Microsoft.Synchronization;

namespace Kies.Plugin.WifiAutoBackup
{
    /// <summary>
    /// Holds the results for one category. The pre-check writes the two file lists, their byte
    /// totals and _totalTransferCnt; the other fields keep their initial values here.
    /// </summary>
    public class MultimediaCategoryItem
    {
        public List<string> _internal_FileList;
        public List<string> _external_FileList;
        public List<XMLStoreInfo> _xmlStoreInfo;
        public ulong _internal_FileSize;
        public ulong _external_FileSize;
        public int _totalTransferCnt;
        public int _currentTransferCnt;
        public ITaskProvider _taskProvider;
        public Kies.Plugin.DeviceHost.Popup.WifiBackupItem _backupItem;
        public bool _taskCanceled;
        public bool _taskFailed;

        public MultimediaCategoryItem()
        {
            this._internal_FileList = new List<string>();
            this._external_FileList = new List<string>();
            this._xmlStoreInfo = new List<XMLStoreInfo>();
            this._taskProvider = new TaskProvider();
        }
    }

    public class MultimediaPreCheck
    {
        #region Delegates and Events
        public event MultimediaPreCheckEventHandler MultimediaPreCheck_Finished;
        public delegate void MultimediaPreCheckEventHandler();
        #endregion

        /// <summary>
        /// The default backup root sits under the user's Documents folder. The constructor replaces
        /// it when the host supplies a non-empty WifiAutoBackupFolder.
        /// </summary>
        public string PATH_PC = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Quavilor\Kies\AutoBackup";
        private IDeviceHost _deviceHost;
        private IDeviceConnectionInfo deviceConnection;

        List<MultimediaCategoryItem> _preCheckItem;
        MultimediaBackupCategory _backupCategory;

        /// <summary>
        /// The list is appended to, not replaced. If it already has entries, indexes 0 to 2 from
        /// GetCategoryIndex point at those earlier items rather than the three added here.
        /// </summary>
        public MultimediaPreCheck(IDeviceHost deviceHost, ref List<MultimediaCategoryItem> preCheckItem)
        {
            this._deviceHost = deviceHost;

            if (!String.IsNullOrEmpty(deviceHost.WifiAutoBackupFolder))
            {
                PATH_PC = deviceHost.WifiAutoBackupFolder;
            }

            this._preCheckItem = preCheckItem;

            for (int i = 0; i < 3; i++)
            {
                this._preCheckItem.Add(new MultimediaCategoryItem());
            }
        }

        /// <summary>
        /// Only a single category flag maps to a slot. None, or a combination such as Audio|Image,
        /// returns -1, and the file is then ignored.
        /// </summary>
        private int GetCategoryIndex(MultimediaBackupCategory category)
        {
            switch (category)
            {
                case MultimediaBackupCategory.Audio:
                    return 0;

                case MultimediaBackupCategory.Image:
                    return 1;

                case MultimediaBackupCategory.Document:
                    return 2;

                default:
                    return -1;
            }
        }

        private void StartCheckEqulFiles()
        {
            Log("StartCheckEqulFiles Start");

            // device browse
            if (deviceConnection != null)
            {
                // Nothing is listed if CheckDeviceConnection found no connection. In that case
                // MultimediaPreCheck_Finished is never raised.
                this._deviceHost.DeviceHelper.ListAllFiles(this.deviceConnection, EContentsType.External, new ExecCallback(this.FileListed_Callback));
            }
        }


        /// <summary>
        /// Returns 0 when the file cannot be read. Together with the pcFileSize &gt; 0 test, an
        /// unreadable or empty PC copy counts as absent.
        /// </summary>
        private long GetFilesSize(string path)
        {
            long result = 0;
            
            try
            {
                FileInfo info = new FileInfo(path);
                result += info.Length;
            }
            catch (Exception)
            {}

            return result;
        }

        public bool CheckDeviceConnection()
        {
            Log("CheckDeviceConnection Start");

            // Both branches break, so the first browsable connection whose volume is either
            // Internal or External wins. List order decides which one is chosen.
            foreach (IDeviceConnectionInfo dc in this._deviceHost.DeviceHelper.Device.DeviceConnectionList)
            {
                if (dc.CanBeBrowsed)
                {
                    if (dc.VolumeInfo == VolumeInfo.Internal)
                    {
                        deviceConnection = dc;
                        break;
                    }

                    if (dc.VolumeInfo == VolumeInfo.External)
                    {
                        deviceConnection = dc;
                        break;
                    }
                }
            }

            if (deviceConnection == null)
            {
                return false;
            }

            return true;
        }

        public void StartMultimediaBackup(MultimediaBackupCategory backupCategory)
        {
            this._backupCategory = backupCategory;

            StartCheckEqulFiles();
        }

        private bool FileListed_Callback(CallbackInfo info)
        {
            if (info != null)
            {
                // There is no return after raising the event, so the status checks below still run
                // for this callback.
                if(info.Error != CallError.None)
                {
                    if (MultimediaPreCheck_Finished != null)
                    {
                        MultimediaPreCheck_Finished();
                    }
                }

                if (info.Status == CallStatus.Update)
                {
                    if (info.FileInfo != null && !info.FileInfo.IsDirectory)
                    {
                        bool bMeidaTypeOn = false;
                        MultimediaBackupCategory backupCategory = MultimediaBackupCategory.None;

                        EMediaType realMediaType = EMediaType.TYPE_NONE;
                        
                        // media list check
                        bool bResultCorrect = this._deviceHost.IsAllowExportList(info, out realMediaType, false);

                        // The else-if order gives audio priority: a type carrying both the audio
                        // and image flags is treated only as audio. It is then dropped if Audio is
                        // not selected, even when Image is.
                        if ((realMediaType & EMediaType.TYPE_AUDIO) == EMediaType.TYPE_AUDIO)
                        {
                            if ((this._backupCategory & MultimediaBackupCategory.Audio) == MultimediaBackupCategory.Audio)
                            {
                                backupCategory = MultimediaBackupCategory.Audio;
                                bMeidaTypeOn = true;
                            }
                        }
                        else if ((realMediaType & EMediaType.TYPE_IMAGE) == EMediaType.TYPE_IMAGE)
                        {
                            if ((this._backupCategory & MultimediaBackupCategory.Image) == MultimediaBackupCategory.Image)
                            {
                                backupCategory = MultimediaBackupCategory.Image;
                                bMeidaTypeOn = true;
                            }
                        }
                        else if ((realMediaType & EMediaType.TYPE_STORY) == EMediaType.TYPE_STORY)
                        {
                            if ((this._backupCategory & MultimediaBackupCategory.Document) == MultimediaBackupCategory.Document)
                            {
                                backupCategory = MultimediaBackupCategory.Document;
                                bMeidaTypeOn = true;
                            }
                        }

                        if (bMeidaTypeOn)
                        {
                            // Only files in a selected category reach this check. A disallowed one
                            // returns false to the lister without being added, while files outside
                            // the selection still return true.
                            if (!bResultCorrect)
                            {
                                return false;
                            }

                            // The volume is decided by the text "External Memory" appearing
                            // anywhere in the device path.
                            this.AddListListedFile(info.FileInfo.Path.Contains("External Memory") ? VolumeInfo.External : VolumeInfo.Internal, backupCategory, info.FileInfo);
                        }
                    }                    
                }
                else if (info.Status == CallStatus.ListEnd)
                {
                    Log("FileListedFunction ListEnd");

                    if (MultimediaPreCheck_Finished != null)
                    {
                        MultimediaPreCheck_Finished();
                    }
                }
            }
            
            return true;
        }

        

        private void AddListListedFile(VolumeInfo volumeInfo, MultimediaBackupCategory category, FileInfo_ fileInfo)
        {
            if (fileInfo == null)
            {
                return;
            }

            int categoryIndex = this.GetCategoryIndex(category);
            if (categoryIndex == -1)
            {
                return;
            }

            // make pc full path
            string strPCFilePathAndName = string.Empty;
            // For example, with PATH_PC C:\B, model M1, hash ab12, Internal volume and Audio, this
            // gives C:\B\M1_ab12\Internal\Audio.
            string strPCFullDir = string.Format(@"{0}\{1}_{2}\{3}\{4}", new object[]
							{
								PATH_PC, this._deviceHost.DeviceHelper.Device.ModelName, 
								this._deviceHost.HashString(this.deviceConnection.Parent.IMEI), volumeInfo.ToString(), 
								category.ToString()
							});

            if (volumeInfo == VolumeInfo.External)
            {
                // The first 16 characters are removed whatever they are. For example, \External
                // Memory\Music\a.mp3 becomes \Music\a.mp3 under the target folder. Paths of 16
                // characters or fewer are skipped.
                int removeLength = "\\External Memory".Length;

                if (fileInfo.Path.Length <= removeLength)
                {
                    return;
                }
                
                strPCFilePathAndName = strPCFullDir + fileInfo.Path.Substring(removeLength);
            }
            else
            {
                strPCFilePathAndName = strPCFullDir + fileInfo.Path;
            }

            // equal check
            if (File.Exists(strPCFilePathAndName))
            {
                long pcFileSize = this.GetFilesSize(strPCFilePathAndName);

                // Only the size is compared. A PC copy with the same non-zero length counts as
                // already backed up, whatever its content.
                if (pcFileSize > 0 && pcFileSize == (long)fileInfo.Size)
                {
                    return;
                }
            }

            // Each new file counts once in the slot total, whichever volume list it then joins.
            this._preCheckItem[categoryIndex]._totalTransferCnt++;

            if (volumeInfo == VolumeInfo.Internal)
            {
                this._preCheckItem[categoryIndex]._internal_FileList.Add(fileInfo.Path);
                this._preCheckItem[categoryIndex]._internal_FileSize += fileInfo.Size;
            }
            else
            {
                this._preCheckItem[categoryIndex]._external_FileList.Add(fileInfo.Path);
                this._preCheckItem[categoryIndex]._external_FileSize += fileInfo.Size;
            }
        }

        private void Log(string strMsg)
        {
            // The fixed prefix tags every line of this pre-check in the debug output.
            OBRARENLogger.OutputDebugString("[PreCheckwifiAutoBackupMM] " + strMsg);
        }
    }
}
