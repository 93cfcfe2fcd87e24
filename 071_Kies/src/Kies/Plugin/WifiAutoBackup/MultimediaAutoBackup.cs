/*
 * Backs up a connected device's photos, music and videos into a folder for that device on the PC,
 * using three fixed category slots: index 0 for photos, 1 for music and 2 for videos.
 * StartMultimediaBackup picks a browsable volume, binds the caller's backup items to slots and
 * registers progress tasks for the selected flags. It then either lists the device files through
 * FileListed_Callback and AddListListedFile, or uses the lists supplied at construction.
 * BackupFiles then starts one TransferToPC for each category and volume that has bytes to copy.
 * The transfer callbacks update each slot's progress and status. _transfer_Count goes up when a
 * transfer starts and down when it ends, and at zero MultimediaBackup_Finished fires, unless a
 * cancel has already raised it with false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia;
using Kies.Interface.Device;
using System.Xml;
using Kies.Interface.MainUI;
using System.Windows;
using System.IO;
using Kies.Plugin.DeviceHost.Popup;
using Kies.Common.Util;
using System.Text;

namespace Kies.Plugin.WifiAutoBackup
{
    public class MultimediaAutoBackup
    {
        /// <summary>
        /// Default PC root under the user's Personal folder. The constructor replaces it with the
        /// host's configured folder when one is set. Every target path in AddListListedFile and
        /// BackupFiles is built from it, so changing it moves both the existence checks and the
        /// transfers.
        /// </summary>
        public string PATH_PC = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Quavilor\\Kies\\AutoBackup";

        /// <summary>
        /// The first argument is the outcome: true for a normal end or when there was nothing to
        /// do, false after a cancel. The second is the byte total from TotalTransferSize.
        /// </summary>
        public delegate void MultimediaBackupEventHandler(bool sender, ulong totalTransferSize);
        /// <summary>
        /// Backing delegate of MultimediaBackup_Finished, invoked directly from
        /// StartMultimediaBackup, FileTransfer_Callback and BackupFiles.
        /// </summary>
        private MultimediaBackupEventHandler abd;
        public event MultimediaBackupEventHandler MultimediaBackup_Finished
        {
            // Synchronized on an instance accessor locks the instance itself, so subscribing and
            // unsubscribing from different threads are serialized.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.abd += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.abd -= value;
            }
        }

        private IDeviceHost _deviceHost;
        /// <summary>
        /// Flag set of the requested categories. A slot is active only when its whole flag is
        /// contained in this value, tested as (flag &amp; _backupCategory) == flag.
        /// </summary>
        private MultimediaBackupCategory _backupCategory;       
        /// <summary>
        /// Three slots indexed through GetCategoryIndex. Each holds a progress task provider, the
        /// bound backup item, internal and external file lists with byte sums, the transfer
        /// counters, a cancel flag and the XML store list.
        /// </summary>
        private MultimediaCategoryItem[] _backupCategoryItem;
        /// <summary>
        /// Number of TransferToPC runs started by BackupFiles whose StatusEnded has not yet
        /// arrived. Reaching zero with no cancel raises the success event.
        /// </summary>
        private int _transfer_Count;
        private List<IWifiBackupItem> _listWifiBackup;
        /// <summary>
        /// Set after a cancel callback. It stops later progress callbacks from putting tasks back
        /// to Processing, and it suppresses the final success event so the false result raised at
        /// cancel stands.
        /// </summary>
        private bool _IsCreateAfterCancel;
        /// <summary>
        /// True when the constructor received a prepared slot list. Device listing is then skipped,
        /// the given slots and their file lists are kept, and StartMultimediaBackup calls
        /// BackupFiles directly.
        /// </summary>
        private bool _IsPreListing;
        /// <summary>
        /// Volume chosen in StartMultimediaBackup. It stays null when no browsable internal or
        /// external volume exists, which ends the run at once.
        /// </summary>
        private IDeviceConnectionInfo deviceConnection;
        private string _deviceIMEI = string.Empty;
        private string _deviceName = string.Empty;
        /// <summary>
        /// Sum of FileInfo.Size over files whose transfer reported _NoError, across all categories
        /// and volumes.
        /// </summary>
        private ulong _totalTransferSize;
        public ulong TotalTransferSize
        {
            get { return _totalTransferSize; }
        }

        /// <summary>
        /// preCheckItem replaces the three-slot array as given, and the loop below indexes it 0 to
        /// 2. A list with fewer than three items therefore throws IndexOutOfRangeException. Its
        /// order must be photo, music, video.
        /// </summary>
        public MultimediaAutoBackup(IDeviceHost deviceHost, List<MultimediaCategoryItem> preCheckItem)
        {
            _deviceHost = deviceHost;

            if (!string.IsNullOrEmpty(deviceHost.WifiAutoBackupFolder))
            {  
                PATH_PC = deviceHost.WifiAutoBackupFolder;              
            }

            // Fresh array for the non-prelisted case. The loop fills each element with a new
            // MultimediaCategoryItem.
            _backupCategoryItem = new MultimediaCategoryItem[3];

            if (preCheckItem != null)
            {
                _IsPreListing = true;
                _backupCategoryItem = preCheckItem.ToArray();
            }

            for (int i = 0; i < 3; ++i)
            {
                // Prelisted items are kept as given, so their queued file lists survive. Only
                // their task providers are reset below.
                if (!_IsPreListing)
                    _backupCategoryItem[i] = new MultimediaCategoryItem();

                string strType = string.Empty;
                switch (i)
                {
                    case 0:
                        strType = Kies.Locale.Resources.Res.MNU_Photo;
                        break;
                    case 1:
                        strType = Kies.Locale.Resources.Res.MNU_Music;
                        break;
                    case 2:
                        strType = Kies.Locale.Resources.Res.MNU_Video;
                        break;
                }

                // Each slot's progress task starts at 0 of 100 with status _None. It is labelled
                // with the same localized category name that StartMultimediaBackup compares item
                // resources against.
                _backupCategoryItem[i]._taskProvider.ItemType = strType;
                _backupCategoryItem[i]._taskProvider.Min = 0;
                _backupCategoryItem[i]._taskProvider.Max = 100;
                _backupCategoryItem[i]._taskProvider.Current = 0;
                _backupCategoryItem[i]._taskProvider.TaskStatus = TaskStatus._None;
            }
            _transfer_Count = 0;
            _totalTransferSize = 0;
        }

        ~MultimediaAutoBackup()
        {
        }

        /// <summary>
        /// A _None category returns without raising the finished event. Otherwise this method
        /// stores the request, binds items to slots, registers tasks, and starts either listing or
        /// transfer.
        /// </summary>
        public void StartMultimediaBackup(MultimediaBackupCategory backupCategory, List<IWifiBackupItem> listMultimedia)
        {
            Log(string.Format("StartMultimediaBackup category:{0}", backupCategory));

            if (backupCategory == MultimediaBackupCategory._None)
                return;

            _backupCategory = backupCategory;
            _listWifiBackup = listMultimedia;

            // The first browsable volume in list order is taken, whether internal or external.
            // Volumes of any other VolumeInfo are passed over. For example, a list of [external,
            // internal], both browsable, picks the external one.
            foreach (IDeviceConnectionInfo deviceConnectionInfo in _deviceHost.DeviceHelper.Device.DeviceConnectionList)
            {
                if (deviceConnectionInfo.CanBeBrowsed == false)
                    continue;

                if (deviceConnectionInfo.VolumeInfo == VolumeInfo.Internal)
                {
                    deviceConnection = deviceConnectionInfo;
                    break;
                }
                else if (deviceConnectionInfo.VolumeInfo == VolumeInfo.External)
                {
                    deviceConnection = deviceConnectionInfo;
                    break;
                }
            }

            // With no usable volume, the run reports success at once with the current total, which
            // is 0 for a new instance.
            if (deviceConnection == null)
            {
                abd(true, TotalTransferSize);
                return;
            }

            // If the connection's parent has no IMEI, the device's own IMEI is used. The IMEI
            // feeds the hashed folder name and the XML file name.
            _deviceIMEI = deviceConnection.Parent.IMEI;
            if (string.IsNullOrEmpty(_deviceIMEI))
                _deviceIMEI = _deviceHost.DeviceHelper.Device.IMEI;

            _deviceName = deviceConnection.Parent.DisplayName;

            // Each IWifiBackupItem is cast to WifiBackupItem by the foreach, so another
            // implementation throws InvalidCastException. Items are bound by comparing localized
            // resource text, and an item matching none of the three is ignored.
            foreach (WifiBackupItem item in listMultimedia)
            {
                if (item.ItemResource == Kies.Locale.Resources.Res.MNU_Photo)
                {
                    _backupCategoryItem[0]._backupItem = item;
                    _backupCategoryItem[0]._taskProvider.IMEI = _deviceIMEI;
                }
                else if (item.ItemResource == Kies.Locale.Resources.Res.MNU_Music)
                {
                    _backupCategoryItem[1]._backupItem = item;
                    _backupCategoryItem[1]._taskProvider.IMEI = _deviceIMEI;
                }
                else if (item.ItemResource == Kies.Locale.Resources.Res.MNU_Video)
                {
                    _backupCategoryItem[2]._backupItem = item;
                    _backupCategoryItem[2]._taskProvider.IMEI = _deviceIMEI;
                }
            }

            {
                // Only the first selected category, in photo, music, video order, is marked
                // Processing now. The others stay _None until their first progress callback in
                // FileTransfer_Callback.
                bool bFirst = false;
                int nFirstArrayIndex = -1;

                // For example, Images|Videos registers slots 0 and 2 with the progress manager,
                // and only slot 0 is marked Processing below.
                if ((_backupCategory & MultimediaBackupCategory.Images) == MultimediaBackupCategory.Images)
                {
                    if (!bFirst) { nFirstArrayIndex = 0; bFirst = true; }
                    ((IPlugin)_deviceHost).PluginHost.WifiProgressManager.RegisterTask(_backupCategoryItem[0]._taskProvider);
                }
                if ((_backupCategory & MultimediaBackupCategory.Musics) == MultimediaBackupCategory.Musics)
                {
                    if (!bFirst) { nFirstArrayIndex = 1; bFirst = true; }
                    ((IPlugin)_deviceHost).PluginHost.WifiProgressManager.RegisterTask(_backupCategoryItem[1]._taskProvider);
                }
                if ((_backupCategory & MultimediaBackupCategory.Videos) == MultimediaBackupCategory.Videos)
                {
                    if (!bFirst) { nFirstArrayIndex = 2; bFirst = true; }
                    ((IPlugin)_deviceHost).PluginHost.WifiProgressManager.RegisterTask(_backupCategoryItem[2]._taskProvider);
                }

                if (nFirstArrayIndex != -1)
                {
                    _backupCategoryItem[nFirstArrayIndex]._taskProvider.TaskStatus = TaskStatus.Processing;

                    if (_backupCategoryItem[nFirstArrayIndex]._backupItem != null)
                        _backupCategoryItem[nFirstArrayIndex]._backupItem.WifiBackupStatus = ItemStatus.Processing;
                }

                // ListAllFiles reports each file to FileListed_Callback. Its end status leads to
                // BackupFiles on the UI dispatcher. A prelisted run goes straight to BackupFiles
                // with the chosen volume.
                if (!_IsPreListing)
                {
                    Log(string.Format("StartMultimediaBackup ListAllFiles"));
                    _deviceHost.DeviceHelper.ListAllFiles(deviceConnection, EContentsType._Multimedia, FileListed_Callback);
                }
                else
                {
                    Log(string.Format("FileListedFunction ListEnd"));
                    BackupFiles(deviceConnection);
                }
            }
        }

        /// <summary>
        /// Does nothing when DeviceHelper is null. Otherwise it cancels pending device operations
        /// and then calls the host's SetAutoBackupInfo.
        /// </summary>
        public void StopMultimediaBackup()
        {
            if (_deviceHost.DeviceHelper != null)
            {
                _deviceHost.DeviceHelper.CancelOperations();
                _deviceHost.SetAutoBackupInfo();
            }
        }

        /// <summary>
        /// The three wrappers fix the slot index, so a single handler serves every category's
        /// TransferToPC callback.
        /// </summary>
        private bool PhotoTransfer_Callback(CallbackInfo info)
        {
            return FileTransfer_Callback(info, GetCategoryIndex(MultimediaBackupCategory.Images));
        }

        private bool MusicTransfer_Callback(CallbackInfo info)
        {
            return FileTransfer_Callback(info, GetCategoryIndex(MultimediaBackupCategory.Musics));
        }

        private bool VideoTransfer_Callback(CallbackInfo info)
        {
            return FileTransfer_Callback(info, GetCategoryIndex(MultimediaBackupCategory.Videos));
        }

        /// <summary>
        /// Handles every transfer event for one slot: file done, progress, cancel and end. It
        /// always returns true.
        /// </summary>
        private bool FileTransfer_Callback(CallbackInfo info, int nCategoryIndex)
        {
            // A finished file adds to the slot's count and to the byte total only when it has no
            // error. Failed files are just logged.
            if (info.Status == CallStatus.StatusTransferFile)
            {
                if (info.Error == CallError._NoError)
                {
                    _backupCategoryItem[nCategoryIndex]._currentTransferCnt++;
                    _totalTransferSize += info.FileInfo.Size;
                }

                Log(string.Format("Transfer || {0} || {1} ||", info.Error.ToString(), info.FileInfo.Path));
            }
            else if (info.Status == CallStatus.StatusProgress)
            {
                // Progress updates the task title with the abbreviated device name and the name of
                // the file now being copied.
                _backupCategoryItem[nCategoryIndex]._taskProvider.Title = string.Format(Kies.Locale.Resources.Res.MSG_TransferToPC2, AbbreviateDeviceName(_deviceName), Path.GetFileName(info.FileInfo.Path));

                if (_IsCreateAfterCancel == false)
                {
                    if (_backupCategoryItem[nCategoryIndex]._taskProvider.TaskStatus != TaskStatus.Processing)
                        _backupCategoryItem[nCategoryIndex]._taskProvider.TaskStatus = TaskStatus.Processing;

                    if (_backupCategoryItem[nCategoryIndex]._backupItem != null && _backupCategoryItem[nCategoryIndex]._backupItem.WifiBackupStatus != ItemStatus.Processing)
                        _backupCategoryItem[nCategoryIndex]._backupItem.WifiBackupStatus = ItemStatus.Processing;
                }

                // A negative provider value is clamped to 0, so the task shows 0 on the 0 to 100
                // scale instead of a value below Min.
                if (info.Provider != null)
                {
                    if (info.Provider.Current < 0)
                        _backupCategoryItem[nCategoryIndex]._taskProvider.Current = 0;
                    else
                        _backupCategoryItem[nCategoryIndex]._taskProvider.Current = info.Provider.Current;
                }
            }
            else if (info.Status == CallStatus.StatusUserCanceled)
            {
                // _taskCanceled stops the later StatusEnded for this slot from overwriting the
                // status with Error or Disconnected. The item becomes Stopped, then UserStopped
                // for an empty message or Disconnected for "Disconnected". Any other message
                // leaves Stopped on the item and the task status unchanged.
                _backupCategoryItem[nCategoryIndex]._taskCanceled = true;
                if (_backupCategoryItem[nCategoryIndex]._backupItem != null)
                    _backupCategoryItem[nCategoryIndex]._backupItem.WifiBackupStatus = ItemStatus.Stopped;

                if (string.IsNullOrEmpty(info.ErrorMessage))
                {
                    _backupCategoryItem[nCategoryIndex]._taskProvider.TaskStatus = TaskStatus.UserStopped;
                    if (_backupCategoryItem[nCategoryIndex]._backupItem != null)
                        _backupCategoryItem[nCategoryIndex]._backupItem.WifiBackupStatus = ItemStatus.UserStopped;
                }
                else if (info.ErrorMessage == "Disconnected")
                {
                    _backupCategoryItem[nCategoryIndex]._taskProvider.TaskStatus = TaskStatus.Disconnected;
                    if (_backupCategoryItem[nCategoryIndex]._backupItem != null)
                        _backupCategoryItem[nCategoryIndex]._backupItem.WifiBackupStatus = ItemStatus.Disconnected;
                }
                _backupCategoryItem[nCategoryIndex]._taskProvider.Abort();
                // The false result is raised on each cancel callback. The flag set next blocks the
                // true result when the remaining transfers end.
                abd(false, TotalTransferSize);
                _IsCreateAfterCancel = true;

                Log("FileTransfer Cancel!!");
            }
            else if (info.Status == CallStatus.StatusEnded)
            {
                // An end without a cancel sets Disconnected when the device reports no media
                // storage, and Error in every other case. The task is then deregistered either
                // way.
                if (_backupCategoryItem[nCategoryIndex]._taskCanceled == false)
                {
                    if (info.Error == CallError._ErrorHasNoMediaStorage)
                    {
                        _backupCategoryItem[nCategoryIndex]._taskProvider.TaskStatus = TaskStatus.Disconnected;
                        if (_backupCategoryItem[nCategoryIndex]._backupItem != null)
                            _backupCategoryItem[nCategoryIndex]._backupItem.WifiBackupStatus = ItemStatus.Disconnected;
                    }
                    else
                    {
                        _backupCategoryItem[nCategoryIndex]._taskProvider.TaskStatus = TaskStatus.Error;
                        if (_backupCategoryItem[nCategoryIndex]._backupItem != null)
                            _backupCategoryItem[nCategoryIndex]._backupItem.WifiBackupStatus = ItemStatus.Error;
                    }
                }

                ((IPlugin)_deviceHost).PluginHost.WifiProgressManager.DeRegisterTask(_backupCategoryItem[nCategoryIndex]._taskProvider);
                // One transfer run has ended. This mirrors the increment made in BackupFiles for
                // each TransferToPC started.
                _transfer_Count--;

                // Any other selected category that queued no files at all is marked Error on its
                // item, so it does not stay shown as waiting.
                for (int i = 0; i < 3; ++i)
                {
                    if (nCategoryIndex == i)
                        continue;

                    MultimediaBackupCategory index = GetIndexOfCategory(i);
                    if (index != MultimediaBackupCategory._None)
                    {
                        if (((index & _backupCategory) == index) && _backupCategoryItem[i]._totalTransferCnt <= 0)
                        {
                            if (_backupCategoryItem[i]._backupItem != null)
                                _backupCategoryItem[i]._backupItem.WifiBackupStatus = ItemStatus.Error;
                        }
                    }
                }

                // For example, Images with both internal and external files starts two runs, so
                // the count is 2. The first end leaves 1 and the second leaves 0, and only then
                // does the success event fire.
                if (_transfer_Count <= 0 && _IsCreateAfterCancel == false)
                {
                    abd(true, TotalTransferSize);

                    Log("All Process is ended!!");
                }
            }

            return true;
        }
        /// <summary>
        /// Returns the file length, or 0 when FileInfo throws for any reason. AddListListedFile
        /// treats 0 as not a match and requeues the file.
        /// </summary>
        private long GetFilesSize(string path)
        {
            long size = 0;

            try
            {
                FileInfo fInfo = new FileInfo(path);
                size += fInfo.Length;
            }
            catch (Exception)
            {
            }

            return size;
        }

        /// <summary>
        /// Returns false only for a file of a selected category that IsAllowExportList rejects.
        /// Every other event, including files of unselected categories and directories, returns
        /// true.
        /// </summary>
        private bool FileListed_Callback(CallbackInfo info)
        {
            if (info != null)
            {
                if (info.Status == CallStatus.StatusFileInfo)
                {
                    if (info.FileInfo != null && info.FileInfo.IsDirectory == false)
                    {
                        bool isTargetCategory = false;
                        MultimediaBackupCategory listCategory = MultimediaBackupCategory._None;
                        EMediaType listEMediaType = EMediaType._None;

                        // IsAllowExportList also returns the media type through its out argument.
                        // Its allowed result matters only for files that fall into a selected
                        // category.
                        var IsAllowed = this._deviceHost.IsAllowExportList(info, out listEMediaType, false);

                        // The checks form an else-if chain, so a type carrying several bits counts
                        // as picture first, then music, then video. A picture file with Images not
                        // selected is dropped even if a music bit is also set.
                        if ((EMediaType._PICTURE & listEMediaType) == EMediaType._PICTURE)
                        {
                            if ((MultimediaBackupCategory.Images & _backupCategory) == MultimediaBackupCategory.Images)
                            {
                                listCategory = MultimediaBackupCategory.Images;
                                isTargetCategory = true;
                            }
                        }
                        else if ((EMediaType._MUSIC & listEMediaType) == EMediaType._MUSIC)
                        {
                            if ((MultimediaBackupCategory.Musics & _backupCategory) == MultimediaBackupCategory.Musics)
                            {
                                listCategory = MultimediaBackupCategory.Musics;
                                isTargetCategory = true;
                            }
                        }
                        else if ((EMediaType._VIDEO & listEMediaType) == EMediaType._VIDEO)
                        {
                            if ((MultimediaBackupCategory.Videos & _backupCategory) == MultimediaBackupCategory.Videos)
                            {
                                listCategory = MultimediaBackupCategory.Videos;
                                isTargetCategory = true;
                            }
                        }

                        if (isTargetCategory == true)
                        {
                            if (IsAllowed == false)
                                return false;

                            // A device path containing "External Memory" anywhere is filed as
                            // external. Every other path counts as internal.
                            AddListListedFile(info.FileInfo.Path.Contains("External Memory") ? VolumeInfo.External : VolumeInfo.Internal, listCategory, info.FileInfo);
                        }
                    }
                }
                else if (info.Status == CallStatus.StatusEnded)
                {
                    // GUI Update
                    Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        // This runs later on the application's UI dispatcher, after the listing
                        // callback has returned, so BackupFiles and its transfers start on the UI
                        // thread.
                        Log(string.Format("FileListedFunction ListEnd"));
                        // The connection is taken from the end event's FileInfo.ConInfo, not from
                        // the deviceConnection field.
                        BackupFiles(info.FileInfo.ConInfo);
                    }));
                }
            }

            return true;
        }

        /// <summary>
        /// Queues one listed file for its slot and volume, unless an equal-size copy already sits
        /// at its target path. Nulls and unknown categories are ignored.
        /// </summary>
        private void AddListListedFile(VolumeInfo volumeInfo, MultimediaBackupCategory category, FileInfo_ fileInfo)
        {
            if (fileInfo == null)
                return;

            int nCategoryIndex = GetCategoryIndex(category);
            if (nCategoryIndex == -1)
                return;

            //Exclude existing files
            String fileName = String.Empty;
            // The target mirrors the device path under PATH_PC\Model_hash\Internal or
            // External\Category, the layout BackupFiles writes to. For example, an internal
            // "\DCIM\a.jpg" in Images maps to PATH_PC\Model_hash\Internal\Images\DCIM\a.jpg.
            String strPath = $@"{this.PATH_PC}\{_deviceHost.DeviceHelper.Device.ModelName}_{_deviceHost.HashString(_deviceIMEI)}\{volumeInfo}\{category}";
            if (volumeInfo == VolumeInfo.External)
            {
                // External paths lose their 16-character "\External Memory" prefix, which matches
                // the device base path BackupFiles sets for external transfers. For example,
                // "\External Memory\DCIM\b.jpg" becomes strPath plus "\DCIM\b.jpg". A path no
                // longer than the prefix is skipped.
                String delPath = "\\External Memory";
                int startPath = delPath.Length;
                if (fileInfo.Path.Length <= startPath)
                    return;

                fileName = strPath + fileInfo.Path.Substring(startPath);
            }
            else
            {
                fileName = strPath + fileInfo.Path;
            }

            // A candidate whose full path resolves outside strPath, for example through ".."
            // segments in the device path, is neither deleted nor queued.
            if (!IsInsideFolder(strPath, fileName))
                return;

            if (File.Exists(fileName))
            {
                long _fileSize = GetFilesSize(fileName);
                // An existing file of equal, nonzero size counts as already backed up. A
                // zero-length or different-size copy falls through to deletion and requeueing.
                if ((_fileSize > 0) && (_fileSize == (long)fileInfo.Size))
                    return;
                // The transfer skips files that already exist, so the damaged copy goes here and
                // the queued file is copied anew.
                File.Delete(fileName);
            }
            // _totalTransferCnt counts queued files. FileTransfer_Callback uses a zero value to
            // mark a selected category that found nothing.
            _backupCategoryItem[nCategoryIndex]._totalTransferCnt++;
            
            if (volumeInfo == VolumeInfo.Internal)
            {
                _backupCategoryItem[nCategoryIndex]._internal_FileList.Add(fileInfo.Path);
                _backupCategoryItem[nCategoryIndex]._internal_FileSize += fileInfo.Size;
            }
            else
            {
                _backupCategoryItem[nCategoryIndex]._external_FileList.Add(fileInfo.Path);
                _backupCategoryItem[nCategoryIndex]._external_FileSize += fileInfo.Size;
            }
        }

        /// <summary>
        /// Case-insensitive prefix test on full paths. A separator is appended to the base so that
        /// "...\Images2\x" does not match a base of "...\Images". Any exception from path
        /// resolution yields false.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string path)
        {
            try
            {
                string fullBase = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string fullPath = Path.GetFullPath(path);
                return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Starts up to two transfers per selected category, one for each volume with a nonzero
        /// byte sum. The lists and sums come from AddListListedFile or from the prelisted slots.
        /// </summary>
        private void BackupFiles(IDeviceConnectionInfo conInfo)
        {
            if (conInfo == null || _deviceHost.DeviceHelper == null)
                return;

            for (int i = 0; i < 3; ++i)
            {
                ExecCallback backupFunc = null;
                ulong nInternalSize = _backupCategoryItem[i]._internal_FileSize;
                ulong nExternalSize = _backupCategoryItem[i]._external_FileSize;

                MultimediaBackupCategory index = GetIndexOfCategory(i);
                if (index != MultimediaBackupCategory._None)
                {
                    if ((index & _backupCategory) == index)
                    {
                        switch (index)
                        {
                            case MultimediaBackupCategory.Images:
                                backupFunc = new ExecCallback(PhotoTransfer_Callback);
                                break;
                            case MultimediaBackupCategory.Musics:
                                backupFunc = new ExecCallback(MusicTransfer_Callback);
                                break;
                            case MultimediaBackupCategory.Videos:
                                backupFunc = new ExecCallback(VideoTransfer_Callback);
                                break;
                        }
                        // Existing PC files are skipped rather than overwritten. Listing has
                        // already deleted the damaged copies, so only good copies are skipped.
                        TransferPCFlag oldFlag = TransferPCFlag.SkipFileOnOverwrite | TransferPCFlag.IgnoreToMakeERROREND;

                        // The counter is raised before TransferToPC, so it already covers this run
                        // when the run's end callback decrements it.
                        if (nInternalSize > 0)
                        {
                            _transfer_Count++;
                            // Same folder layout as AddListListedFile, created when missing so the
                            // transfer has a destination.
                            string internalFolderPath = string.Format(@"{0}\{1}_{2}\Internal\{3}", PATH_PC, _deviceHost.DeviceHelper.Device.ModelName, _deviceHost.HashString(_deviceIMEI), index);

                            if (!Directory.Exists(internalFolderPath))
                                Directory.CreateDirectory(internalFolderPath);

                            TransferPCParam transferParam = new TransferPCParam(conInfo, _backupCategoryItem[i]._internal_FileList.ToArray(), nInternalSize, internalFolderPath, backupFunc);
                            // The base paths here match the prefixes that AddListListedFile strips
                            // when it builds PC names: the root for internal files and "\External
                            // Memory" for external files.
                            transferParam.SetDeviceBasePath("\\");
                            _deviceHost.DeviceHelper.TransferToPC(transferParam, oldFlag);
                        }

                        if (nExternalSize > 0)
                        {
                            _transfer_Count++;
                            string externalFolderPath = string.Format(@"{0}\{1}_{2}\External\{3}", PATH_PC, _deviceHost.DeviceHelper.Device.ModelName, _deviceHost.HashString(_deviceIMEI), index);

                            if (!Directory.Exists(externalFolderPath))
                                Directory.CreateDirectory(externalFolderPath);

                            TransferPCParam transferParam = new TransferPCParam(conInfo, _backupCategoryItem[i]._external_FileList.ToArray(), nExternalSize, externalFolderPath, backupFunc);
                            transferParam.SetDeviceBasePath("\\External Memory");
                            _deviceHost.DeviceHelper.TransferToPC(transferParam, oldFlag);
                        }

                        // A selected category with no bytes is marked Error here only if no
                        // transfer has been started yet in this loop. For example, Images with
                        // files followed by an empty Musics leaves Musics for
                        // FileTransfer_Callback to mark when Images ends.
                        if ((nInternalSize + nExternalSize) <= 0)
                        {
                            if (_transfer_Count <= 0)
                            {
                                if (_backupCategoryItem[i]._backupItem != null)
                                    _backupCategoryItem[i]._backupItem.WifiBackupStatus = ItemStatus.Error;
                            }
                        }
                    }
                }
            }

            // If nothing was started at all, success is reported at once with the current total.
            if (_transfer_Count == 0)
            {
                abd(true, TotalTransferSize);
            }
        }

        /// <summary>
        /// Maps a single category flag to its slot. Combined or unknown flags return -1, which
        /// callers check before indexing.
        /// </summary>
        private int GetCategoryIndex(MultimediaBackupCategory category)
        {
            switch (category)
            {
                case MultimediaBackupCategory.Images:
                    return 0;
                case MultimediaBackupCategory.Musics:
                    return 1;
                case MultimediaBackupCategory.Videos:
                    return 2;
                default:
                    break;
            }

            return -1;
        }

        /// <summary>
        /// Inverse of GetCategoryIndex. Any index outside 0 to 2 gives _None.
        /// </summary>
        private MultimediaBackupCategory GetIndexOfCategory(int index)
        {
            MultimediaBackupCategory category = MultimediaBackupCategory._None;

            switch (index)
            {
                case 0:
                    category = MultimediaBackupCategory.Images;
                    break;
                case 1:
                    category = MultimediaBackupCategory.Musics;
                    break;
                case 2:
                    category = MultimediaBackupCategory.Videos;
                    break;
                default:
                    break;
            }

            return category;
        }

        /// <summary>
        /// Hands back the slot's own list and byte sum for the chosen volume. If the category is
        /// not a single known one, both ref arguments are left unchanged.
        /// </summary>
        private void GetListContainter(MultimediaBackupCategory category, bool isExternal, ref List<string> fileList, ref ulong fileSize)
        {
            int nIndex = GetCategoryIndex(category);
            if (nIndex == -1)
                return;

            if (isExternal == true)
            {
                fileList = _backupCategoryItem[nIndex]._external_FileList;
                fileSize = _backupCategoryItem[nIndex]._external_FileSize;
            }
            else
            {
                fileList = _backupCategoryItem[nIndex]._internal_FileList;
                fileSize = _backupCategoryItem[nIndex]._internal_FileSize;
            }
        }

        /// <summary>
        /// Names longer than 20 bytes in the system default encoding are cut to about 17 bytes plus
        /// "...". A byte of 128 or more is decoded together with the next byte as one character.
        /// For example, a 25-character ASCII name becomes its first 17 characters followed by
        /// "...".
        /// </summary>
        private string AbbreviateDeviceName(string deviceName)
        {
            int bytesCnt = Encoding.Default.GetByteCount(deviceName);

            //Display count is 20
            if (bytesCnt > 0x14)
            {
                string shortName = string.Empty;
                byte[] byteOriginalStr = Encoding.Default.GetBytes(deviceName);
                for (int i = 0; 17 > i; i++)
                {
                    if (byteOriginalStr[i] < 128)
                    {
                        shortName += (char)byteOriginalStr[i];
                    }
                    else
                    {
                        shortName += Encoding.Default.GetString(new byte[] { byteOriginalStr[i], byteOriginalStr[i + 1] });
                        i += 1;
                    }

                    if (i == 80 || i == 81)
                    {
                        break;
                    }
                }

                deviceName = shortName + "...";
            }

            return deviceName;
        }

        /// <summary>
        /// Fills the outer and inner element names for a category and returns false for anything
        /// else. The false check relies on callers passing empty strings in.
        /// </summary>
        private bool MultimediaXMLDepth(MultimediaBackupCategory category, ref string depth1, ref string depth2)
        {
            switch (category)
            {
                case MultimediaBackupCategory.Images:
                    depth1 = "Images";
                    depth2 = "Image";
                    break;
                case MultimediaBackupCategory.Musics:
                    depth1 = "Musics";
                    depth2 = "Music";
                    break;
                case MultimediaBackupCategory.Videos:
                    depth1 = "Videos";
                    depth2 = "Video";
                    break;
                default:
                    break;
            }

            if (depth1 == string.Empty || depth2 == string.Empty)
                return false;

            return true;
        }

        /// <summary>
        /// Writes one category section as an outer element with one child per stored file, carrying
        /// pcfilepath, filesize, memtype and devfilepath. Only the three single categories reach
        /// the foreach, because MultimediaXMLDepth rejects the rest.
        /// </summary>
        private void CreateXMLElement(XmlTextWriter xmlWriter, MultimediaBackupCategory category)
        {
            if (xmlWriter == null)
                return;

            string strDepth_1 = string.Empty;
            string strDepth_2 = string.Empty;
            if (MultimediaXMLDepth(category, ref strDepth_1, ref strDepth_2) == false)
                return;

            xmlWriter.WriteStartElement(strDepth_1);
            int nIndex = GetCategoryIndex(category);
            if (nIndex == -1)
                return;

            foreach (XMLStoreInfo storeInfo in _backupCategoryItem[nIndex]._xmlStoreInfo)
            {
                xmlWriter.WriteStartElement(strDepth_2);
                xmlWriter.WriteAttributeString("pcfilepath", storeInfo.FilePathPC);
                xmlWriter.WriteAttributeString("filesize", storeInfo.FileSize.ToString());
                xmlWriter.WriteAttributeString("memtype", storeInfo.MemtypeDev.ToString());
                xmlWriter.WriteAttributeString("devfilepath", storeInfo.FilePathDev);
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Creates a new UTF-8, indented document with a Contents root holding the Images, Musics
        /// and Videos sections, in that order.
        /// </summary>
        private void CreateXMLFile(string xmlFilePath)
        {
            XmlTextWriter xmlWriter = new XmlTextWriter(xmlFilePath, Encoding.UTF8);

            xmlWriter.Formatting = Formatting.Indented;
            xmlWriter.WriteStartDocument();
            xmlWriter.WriteStartElement("Contents");
            CreateXMLElement(xmlWriter, MultimediaBackupCategory.Images);
            CreateXMLElement(xmlWriter, MultimediaBackupCategory.Musics);
            CreateXMLElement(xmlWriter, MultimediaBackupCategory.Videos);
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndDocument();
            xmlWriter.Close();
        }

        /// <summary>
        /// Merges a slot's store list into a loaded document. Entries are matched by pcfilepath: a
        /// match gets only its filesize updated, and an unmatched file is appended as a new child.
        /// Contents and the category element must already exist, as CreateXMLFile writes them.
        /// </summary>
        private void UpdateXMLElement(XDocument xdoc, MultimediaBackupCategory category)
        {
            if (xdoc == null)
                return;

            string strDepth_1 = string.Empty;
            string strDepth_2 = string.Empty;
            if (MultimediaXMLDepth(category, ref strDepth_1, ref strDepth_2) == false)
                return;

            XElement xContents = xdoc.Element("Contents");
            int nIndex = GetCategoryIndex(category);
            if (nIndex == -1)
                return;

            foreach (XMLStoreInfo storeInfo in _backupCategoryItem[nIndex]._xmlStoreInfo)
            {
                var elems = xContents.Element(strDepth_1).Descendants(strDepth_2).Where(c => c.Attribute("pcfilepath").Value.Equals(storeInfo.FilePathPC));
                XElement elem = elems.FirstOrDefault();

                if (elem != null)
                {
                    //when _backupCategoryItem[nIndex]._xmlStoreInfo.FilePath is existed
                    elem.SetAttributeValue("filesize", storeInfo.FileSize.ToString());
                }
                else
                {
                    //when _backupCategoryItem[nIndex]._xmlStoreInfo.FilePath is new
                    XElement newElement = new XElement(strDepth_2,
                                            new XAttribute("pcfilepath", storeInfo.FilePathPC),
                                            new XAttribute("filesize", storeInfo.FileSize),
                                            new XAttribute("memtype", storeInfo.MemtypeDev.ToString()),
                                            new XAttribute("devfilepath", storeInfo.FilePathDev));

                    xdoc.Element("Contents").Element(strDepth_1).Add(newElement);
                }
            }
        }

        /// <summary>
        /// Loads the document, merges all three categories, then writes it back to the same path.
        /// </summary>
        private void UpdateXMLFile(string xmlFilePath)
        {
            XDocument xDoc = XDocument.Load(xmlFilePath);

            UpdateXMLElement(xDoc, MultimediaBackupCategory.Images);
            UpdateXMLElement(xDoc, MultimediaBackupCategory.Musics);
            UpdateXMLElement(xDoc, MultimediaBackupCategory.Videos);
            //XDocument loaded from a file will not save implicitly.
            xDoc.Save(xmlFilePath);
        }

        /// <summary>
        /// Keeps one file per day per IMEI. The first write of the day creates it, and later writes
        /// merge into it. The finally block empties every store list even on failure, so the same
        /// entries are not written twice.
        /// </summary>
        private void WriteXMLFile()
        {
            Log("WriteXMLFile Start");

            // Without an IMEI nothing is written. The store lists are also left unchanged, because
            // this return comes before the try.
            if (_deviceIMEI == string.Empty)
                return;

            Log("CreateXMLFileStart IMEI = " + _deviceIMEI);
            string strFolderPath = @"C:\Temp\wifiautobackup";
            string strFilePath = string.Format(@"{0}\{1}_{2}.xml", strFolderPath, DateTime.Now.ToString("yyyyMMdd"), _deviceIMEI);

            try
            {
                //Sub Folder
                if (!Directory.Exists(strFolderPath))
                {
                    Directory.CreateDirectory(strFolderPath);
                }

                if (!File.Exists(strFilePath))
                {
                    CreateXMLFile(strFilePath);
                }
                else
                {
                    UpdateXMLFile(strFilePath);
                }
            }
            catch (ArgumentException e)
            {
                // Characters in the IMEI that are not allowed in a path make the path calls throw
                // ArgumentException, which is logged with the offending value.
                Log(string.Format("Incorrect IMEI Value = {0}, Errmsg = {1}", _deviceIMEI, e.Message));
            }
            catch (Exception e)
            {
                Log(string.Format("WriteXML IMEI Value = {0}, Errmsg = {1}", _deviceIMEI, e.Message));
            }
            finally
            {
                for (int i = 0; i < 3; ++i)
                {
                    _backupCategoryItem[i]._xmlStoreInfo.Clear();
                }

                Log("WriteXMLFile End");
            }
        }

        /// <summary>
        /// Every message is tagged with a fixed prefix so this class's lines can be found in the
        /// debug output.
        /// </summary>
        void Log(string strMsg)
        {
            OBRARENLogger.OutputDebugString("[wifiAutoBackupMM] " + strMsg);
        }
    }
}
