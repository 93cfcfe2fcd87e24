/*
 * Checks whether a PC file already exists on a connected device, predicts the name a file will
 * have after conversion, and handles the events of device file jobs. CheckExistFile picks a
 * per-connection list of device files from one of the shared media caches, either directly by
 * media type or through SelectCurrentCache. It then asks CheckAfterTransferName for the converted
 * name and GetDefaultFolderFromMediaType for the default folder, and walks the list under a lock
 * to return New, Same or Overwrite. The job handlers read a delegate and a FileTaskProvider stored
 * in the job's TemporaryDic under "callback" and "provider", report through them, then clear the
 * dictionary and detach handlers. UploadFolder builds a provider and an upload job, stores those
 * keys, and either queues the job or starts it at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kies.Interface.Device;
using Kies.Common.Util;
using Kies.Common.DeviceServiceLib.FileService;
using Kies.Common.DeviceServiceLib.Interface.FileService;
using Kies.Interface.Multimedia;
using Kies.Interface.MainUI;
using ZipStore;
using System.IO;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Locale.Resources;
using Kies.UI.Dialogs;
using System.Windows.Threading;
using System.Windows;
using Kies.Common.DeviceServiceLib.Util;

namespace Kies.Common.DeviceService
{
    public partial class DeviceHelper : IDeviceHelper
    {
        /// <summary>
        /// Returns the shared cache for a file, or null when no cache applies. Any ".smi" file goes
        /// to the SMI cache whatever asfType is. Otherwise the file's own media type is used unless
        /// asfType is not EContentsNone, in which case asfType wins. Flags are tested in the order
        /// music, video, photo, ebook and the first match decides, so a type with both music and
        /// video bits maps to the music cache.
        /// </summary>
        private Dictionary<IDeviceConnectionInfo, List<Kies.Interface.Device.FileInfo_>> SelectCurrentCache(string filePath, EMediaType asfType)
        {
            try
            {
                Dictionary<IDeviceConnectionInfo, List<Kies.Interface.Device.FileInfo_>> cacheData = null;

                if (System.IO.Path.GetExtension(filePath).ToLowerInvariant() == ".smi")
                {
                    cacheData = _dicDeviceSMICache;
                    return cacheData;
                }

                // The detected type is only a fallback; a caller-supplied type replaces it
                // completely instead of being combined with it.
                EMediaType mediaType = RetrieveFileMediaType(filePath);
                if (asfType != EMediaType.EContentsNone)
                {
                    mediaType = asfType;
                }

                if ((mediaType & EMediaType.EContentsMusic) == EMediaType.EContentsMusic)
                {
                    cacheData = _dicDeviceMusicCache;
                }
                else if ((mediaType & EMediaType.EContentsVideo) == EMediaType.EContentsVideo)
                {
                    cacheData = _dicDeviceVideoCache;
                }
                else if ((mediaType & EMediaType.EContentsPhoto) == EMediaType.EContentsPhoto)
                {
                    cacheData = _dicDevicePhotoCache;
                }
                else if ((mediaType & EMediaType.EContentsEbook) == EMediaType.EContentsEbook)
                {
                    cacheData = _dicDeviceEbookCache;
                }
                return cacheData;
            }
            catch (Exception ex)
            {
                // Any exception is logged and turned into null, which CheckExistFile treats as "no
                // cache", so the file is reported as New.
                OBRARENLogger.Log(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Decides how copying filePath to the device relates to files already there. It returns
        /// Same when a same-named file with equal size exists and no conversion is predicted. It
        /// returns Overwrite when the size differs, or when a device file matches the predicted
        /// converted name. It returns New otherwise. On a match, the ref outputs receive the device
        /// file's PUOID and path, and transformFileName receives the converted name if one was
        /// used. On New, the ref outputs are left unchanged.
        /// </summary>
        private OverrapEnum CheckExistFile(IDeviceConnectionInfo conInfo, EMediaType type, string filePath, bool IsMDGCalled, string selectedFolderPath, string targetFolderPath, Dictionary<string, string> reName, ref string transformFileName, ref string PUOID, ref string devfilePath)
        {
            string rename = string.Empty;
            string orgFilePath = filePath;

            // reName maps an original PC path to a new file name. orgFilePath keeps the folder but
            // takes the new name, for example C:\a\b.avi with "c.smi" becomes C:\a\c.smi, and is
            // used only to choose the cache by extension.
            if (reName != null && reName.ContainsKey(filePath))
            {
                rename = reName[filePath];
                orgFilePath = System.IO.Path.GetDirectoryName(filePath).TrimEnd('\\') + "\\" + rename;
            }
            else
            {
                rename = System.IO.Path.GetFileName(filePath);
            }

            // The source size is what later tells Same from Overwrite for a same-named device
            // file.
            long orgFileSize = GetFileSize(filePath);

            List<FileInfo_> targetList = null;
            // For these devices the cache is chosen from the type argument, and the connection
            // must already have an entry in it because the indexer is used without a check. The
            // order is music, photo, video, ebook, which differs from SelectCurrentCache for types
            // with several flags.
            if (IsMobilePhoneForListAllFiles(conInfo) == false)
            {
                if ((type & EMediaType.EContentsMusic) == EMediaType.EContentsMusic)
                {
                    lock (_dicDeviceMusicCache)
                    {
                        targetList = _dicDeviceMusicCache[conInfo];
                    }
                }
                else if ((type & EMediaType.EContentsPhoto) == EMediaType.EContentsPhoto)
                {
                    lock (_dicDevicePhotoCache)
                    {
                        targetList = _dicDevicePhotoCache[conInfo];
                    }
                }
                else if ((type & EMediaType.EContentsVideo) == EMediaType.EContentsVideo)
                {
                    lock (_dicDeviceVideoCache)
                    {
                        targetList = _dicDeviceVideoCache[conInfo];
                    }
                }
                else if ((type & EMediaType.EContentsEbook) == EMediaType.EContentsEbook)
                {
                    lock (this._dicDeviceEbookCache)
                    {
                        targetList = this._dicDeviceEbookCache[conInfo];
                    }
                }
                else
                {
                    // A type with none of the four media flags is never compared against device
                    // files.
                    return OverrapEnum.New;
                }
            }
            else
            {
                // For the other devices the cache follows the renamed file's extension and type. A
                // missing connection gets an empty list, which simply yields New.
                var cacheData = SelectCurrentCache(orgFilePath, EMediaType.EContentsNone);

                if (cacheData != null)
                {
                    lock (cacheData)
                    {
                        if (!cacheData.ContainsKey(conInfo))
                        {
                            cacheData.Add(conInfo, new List<FileInfo_>());
                        }

                        targetList = cacheData[conInfo];
                    }
                }

            }

            if (targetList == null)
            {
                return OverrapEnum.New;
            }
            // Empty when no conversion applies, the connection or file is missing, or no
            // FileService exists. It is lowercased so every name comparison below ignores case.
            string transferedFile = CheckAfterTransferName(conInfo, type, filePath, IsMDGCalled, selectedFolderPath, targetFolderPath, rename).ToLowerInvariant();
            string targetDefPath = GetDefaultFolderFromMediaType(conInfo, type, VolumeInfo.Internel).ToLowerInvariant();

            // In mass storage mode entries belong to a volume by path: those starting with
            // "\External Memory" are external, all others internal. Entries on the other volume
            // are skipped.
            bool isUSBMS = conInfo.Parent.DeviceConnectionMode == DeviceConnectMode.MS;
            // Normalised for comparison with device folders, for example "\Music\Pop\" becomes
            // "music\pop".
            targetFolderPath = targetFolderPath.TrimStart('\\').TrimEnd('\\').ToLowerInvariant();

            // Enumeration holds the list's lock so that code changing the list under the same lock
            // cannot alter it mid-loop.
            lock (targetList)
            {

                foreach (FileInfo_ devFile in targetList)
                {
                    if (isUSBMS)
                    {
                        if (devFile.Path.StartsWith("\\External Memory"))
                        {
                            if (conInfo.VolumeInfo == VolumeInfo.Internel)
                            {
                                continue;
                            }
                        }
                        else
                        {
                            if (conInfo.VolumeInfo == VolumeInfo.External)
                            {
                                continue;
                            }
                        }
                    }

                    // One of three matching modes applies, in priority order: an explicit target
                    // folder, a selected source folder whose structure is kept, or the default
                    // media folder. Each mode sets devRelativePath and rename as lowercase strings
                    // to compare.
                    string devRelativePath = string.Empty;
                    if (!string.IsNullOrEmpty(targetFolderPath) == true)
                    {
                        // Only files directly inside the target folder are compared, by file name
                        // alone.
                        string condition = System.IO.Path.GetDirectoryName(devFile.Path).TrimStart('\\').ToLowerInvariant();

                        if (condition != targetFolderPath)
                        {
                            continue;
                        }
                        else
                        {
                            devRelativePath = System.IO.Path.GetFileName(devFile.Path).ToLowerInvariant();
                            if (reName != null && reName.ContainsKey(filePath))
                            {
                                rename = reName[filePath].ToLowerInvariant();
                            }
                            else
                            {
                                rename = System.IO.Path.GetFileName(filePath).ToLowerInvariant();
                            }
                        }
                    }
                    else if (!string.IsNullOrEmpty(selectedFolderPath) == true)
                    {
                        // This strips as many leading characters as the default folder path has,
                        // without checking the prefix. For example, with "\music" (6 chars),
                        // "\Music\Album\a.mp3" becomes "album\a.mp3". A path no longer than the
                        // default folder is only trimmed and lowercased.
                        if (devFile.Path.Length > targetDefPath.Length)
                        {
                            devRelativePath = devFile.Path.Substring(targetDefPath.Length).TrimStart('\\').ToLowerInvariant();
                        }
                        else
                        {
                            devRelativePath = devFile.Path.TrimStart('\\').ToLowerInvariant();
                        }

                        // Cutting at the selected folder's parent keeps the selected folder's own
                        // name in rename. For "C:\Media\Album" the index is 8, so
                        // "C:\Media\Album\a.mp3" becomes "album\a.mp3", matching the device side
                        // above. With no backslash the whole path is used.
                        int deviceBaseFolderIndex = selectedFolderPath.LastIndexOf('\\');
                        int deviceBaseFolderLength = 0;

                        if (deviceBaseFolderIndex != -1)
                        {
                            deviceBaseFolderLength = selectedFolderPath.Substring(0, deviceBaseFolderIndex).Length;
                        }

                        rename = filePath.Substring(deviceBaseFolderLength).TrimStart('\\').ToLowerInvariant();
                        if (reName != null && reName.ContainsKey(filePath))
                        {
                            // Swaps the file name part for its new name. Replace acts on every
                            // occurrence of the lowercased original name in the relative path.
                            rename = rename.Replace(System.IO.Path.GetFileName(filePath).ToLowerInvariant(), reName[filePath]).ToLowerInvariant();
                        }

                    }
                    else
                    {
                        // Default-folder mode compares only files whose parent folder equals the
                        // lowercased default folder exactly.
                        string devPath = System.IO.Path.GetDirectoryName(devFile.Path).ToLowerInvariant();

                        if (targetDefPath != devPath)
                        {
                            continue;
                        }
                        else
                        {
                            devRelativePath = System.IO.Path.GetFileName(devFile.Path).ToLowerInvariant();
                            if (reName != null && reName.ContainsKey(filePath))
                            {
                                rename = reName[filePath].ToLowerInvariant();
                            }
                            else
                            {
                                rename = System.IO.Path.GetFileName(filePath).ToLowerInvariant();
                            }
                        }
                    }

                    if (devRelativePath.CompareTo(rename) == 0)
                    {
                        //same name
                        if (string.IsNullOrEmpty(transferedFile) == true)
                        {
                            PUOID = devFile.PUOID;
                            devfilePath = devFile.Path;
                            if ((long)devFile.Size == orgFileSize)
                            {
                                return OverrapEnum.Same;
                            }
                            else
                            {
                                return OverrapEnum.Overwrite;
                            }
                        }
                        else
                        {
                            // With a predicted conversion, a same-named device file counts only if
                            // its base name and its extension both equal those of the converted
                            // name; otherwise the search continues.
                            if (System.IO.Path.GetFileNameWithoutExtension(devRelativePath).CompareTo(System.IO.Path.GetFileNameWithoutExtension(transferedFile)) != 0)
                            {
                                continue;
                            }

                            transformFileName = transferedFile;

                            PUOID = devFile.PUOID;
                            devfilePath = devFile.Path;
                            if (System.IO.Path.GetExtension(devRelativePath).ToLowerInvariant().Equals(System.IO.Path.GetExtension(transferedFile)))
                            {
                                return OverrapEnum.Overwrite;
                            }
                            else
                            {
                                continue;
                            }
                        }
                    }
                    else
                    {
                        // Names differ, but a device file can still be the converted result. For
                        // rename "clip.avi", converted "clip.mp4" and device "clip.mp4", the base
                        // names and extensions match, so Overwrite is returned with
                        // transformFileName "clip.mp4".
                        if (System.IO.Path.GetFileNameWithoutExtension(devRelativePath).CompareTo(System.IO.Path.GetFileNameWithoutExtension(rename)) == 0 && !string.IsNullOrEmpty(transferedFile) && System.IO.Path.GetExtension(devRelativePath).CompareTo(System.IO.Path.GetExtension(transferedFile)) == 0)
                        {
                            transformFileName = transferedFile;

                            PUOID = devFile.PUOID;
                            devfilePath = devFile.Path;
                            return OverrapEnum.Overwrite;
                        }
                        else
                        {
                            continue;
                        }
                    }
                }
            }
            return OverrapEnum.New;
        }

        /// <summary>
        /// Predicts the device file name after conversion. It builds a transfer job with
        /// FileService.TransferToDevice and hands it, with the device-side file object, to
        /// filterMgr. Video is tested before music. Music is predicted only when the phone info has
        /// no "NOTSUPPORTDRM" element. An empty string means there is no connection or parent, the
        /// file is missing, FileService is null, or no branch applied.
        /// </summary>
        public string CheckAfterTransferName(IDeviceConnectionInfo conInfo, EMediaType type, string filePath, bool IsMDGCalled, string deviceBasePath, string targetFolderPath, string reName)
        {
            if (conInfo == null || conInfo.Parent == null)
            {
                return string.Empty;
            }

            if (!File.Exists(filePath))
            {
                return String.Empty;
            }

            string transferName = "";
            // Finds the first phone info element whose uppercased name contains "NOTSUPPORTDRM".
            // When one exists, a music-only type falls through to the photo test and usually
            // yields an empty name.
            PhoneInfoElement drmInfoElement = ((IDevice)conInfo.Parent).PhoneInfoHelper.PhoneInfoElements.Find(x => x.ElementName.ToUpperInvariant().Contains("NOTSUPPORTDRM"));

            if (FileService != null)
            {

                if (!string.IsNullOrEmpty(reName))
                {
                    // File.Exists was checked on the original path; from here on the renamed path
                    // is used for the device path and the prediction.
                    filePath = System.IO.Path.GetDirectoryName(filePath).TrimEnd('\\') + "\\" + reName;
                }

                IFile_ orgFile = GetDevicePathFromPCPath((IDeviceConnection)conInfo, filePath, type, deviceBasePath, targetFolderPath);

                IFileJob_ fileJobInTran = new FileJob_();

                FileService.TransferToDevice(filePath, orgFile, ref fileJobInTran);

                // Set after TransferToDevice fills the job through the ref argument, so the value
                // is not overwritten by that call.
                fileJobInTran.IsMDGCalled = IsMDGCalled;

                if ((type & EMediaType.EContentsVideo) == EMediaType.EContentsVideo)
                {
                    transferName = filterMgr.GetAfterConvertedVideoName(filePath, conInfo, (FileJob_)fileJobInTran, (File_)orgFile, true, type, reName);
                }
                else if ((type & EMediaType.EContentsMusic) == EMediaType.EContentsMusic && drmInfoElement == null)
                {
                    transferName = filterMgr.GetAfterConvertedMusicName(filePath, conInfo, (FileJob_)fileJobInTran, (File_)orgFile);
                }
                else if ((type & EMediaType.EContentsPhoto) == EMediaType.EContentsPhoto)
                {
                    transferName = filterMgr.GetAfterConvertedPhotoName(filePath, conInfo, (FileJob_)fileJobInTran, (File_)orgFile);
                }
            }
            return transferName;
        }

        /// <summary>
        /// Job-end handler for deletions. A Failed job maps to CallError.Write, and the job's first
        /// parameter is rebuilt as a FileInfo_ and passed to DeleteCacheFile. Any other non-None
        /// error maps to Device. The callback then receives the error, the file info (null unless
        /// failed) and any provider.
        /// </summary>
        private void Delete_JobEnd(object sender, JobEventArgs e)
        {
            IFileJob_ job = sender as IFileJob_;

            if (job.TemporaryDic.ContainsKey("callback"))
            {
                ExecCallback callback = job.TemporaryDic["callback"] as ExecCallback;

                if (callback != null)
                {
                    CallStatus status = CallStatus.OperationCompleted;
                    CallError error = CallError.None;

                    FileInfo_ fileInfo = null;

                    if (e.JobInfo.Error == DeviceJobError.Failed)
                    {
                        error = CallError.Write;

                        Kies.Common.DeviceServiceLib.Interface.FileService.IFile_ file = job.ParameterList[0] as Kies.Common.DeviceServiceLib.Interface.FileService.IFile_;

                        if (file != null)
                        {
                            string devPath = string.Empty;

                            // A "[PUOID]"-prefixed name keeps only the text from its first
                            // backslash, for example "[PUOID]x\Music\a.mp3" becomes
                            // "\Music\a.mp3". With no backslash the path stays empty.
                            if (file.FullName.StartsWith("[PUOID]"))
                            {
                                int firstDepthIndex = file.FullName.IndexOf("\\");
                                if (firstDepthIndex > -1)
                                {
                                    devPath = file.FullName.Substring(firstDepthIndex);
                                }
                            }
                            else
                            {
                                devPath = file.FullName;
                            }

                            fileInfo = new FileInfo_((IDeviceConnectionInfo)file.Connection, devPath, file.PUOID, file.ObjectID, file.Size, file.CreatedTime, file.ModifiedTime, file.IsDirectory);

                            DeleteCacheFile(fileInfo);
                        }
                    }
                    else
                    {
                        error = e.JobInfo.Error == DeviceJobError.None ? CallError.None : CallError.Device;
                    }

                    ITaskProvider provider = null;

                    if (job.TemporaryDic.ContainsKey("provider"))
                    {
                        provider = job.TemporaryDic["provider"] as ITaskProvider;
                    }

                    callback(new CallbackInfo(error, status, e.JobInfo.ErrorMessage, 0, 0, fileInfo, provider));
                }
            }

            // For this CRMError value on a mass storage connection, the notice is posted with
            // BeginInvoke to the application dispatcher, so it shows on the UI thread without
            // blocking the job thread.
            if (e.JobInfo.CRMError == 8 && job.SrcConnection != null && ((IDeviceConnectionInfo)job.SrcConnection).Parent.DeviceConnectionMode == DeviceConnectMode.MS)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    KiesMessageBox.Show(Res.MSG_IncommingCalled1 + "\r\n" + Res.MSG_FWU_Complete_Desc4, Res.MNU_Notice);
                }));

            }

            // Clearing the dictionary drops the job's references to the callback and the provider
            // once reporting is finished.
            job.TemporaryDic.Clear();
            job.Deleted -= fileJob_Deleted;
            job.JobEnd -= List_JobEnd;
            job = null;
        }

        /// <summary>
        /// Completion handler for exec jobs. It maps None to CallError.None and anything else to
        /// Device, reports with no file info and zero progress, then clears the job's dictionary
        /// and detaches itself.
        /// </summary>
        private void Exec_JobEnd(object sender, JobEventArgs e)
        {
            IFileJob_ job = sender as IFileJob_;

            if (job.TemporaryDic.ContainsKey("callback"))
            {
                ExecCallback callback = job.TemporaryDic["callback"] as ExecCallback;

                if (callback != null)
                {
                    CallError error = e.JobInfo.Error == DeviceJobError.None ? CallError.None : CallError.Device;
                    CallStatus status = CallStatus.OperationCompleted;
                    FileTaskProvider provider = null;

                    if (job.TemporaryDic.ContainsKey("provider"))
                    {
                        provider = job.TemporaryDic["provider"] as FileTaskProvider;
                    }

                    callback(new CallbackInfo(error, status, e.JobInfo.ErrorMessage, 0, 0, null, provider));
                }
            }

            job.TemporaryDic.Clear();
            job.JobEnd -= Exec_JobEnd;
            job = null;
        }

        private void CreatePlaylist_JobEnd(object sender, JobEventArgs e)
        {
            IFileJob_ job = sender as IFileJob_;

            if (job.TemporaryDic.ContainsKey("callback"))
            {
                ExecCallback callback = job.TemporaryDic["callback"] as ExecCallback;

                if (callback != null)
                {
                    CallError error = e.JobInfo.Error == DeviceJobError.None ? CallError.None : CallError.Device;
                    CallStatus status = CallStatus.OperationCompleted;
                    FileTaskProvider provider = null;

                    if (job.TemporaryDic.ContainsKey("provider"))
                    {
                        provider = job.TemporaryDic["provider"] as FileTaskProvider;
                    }

                    // Playlist completion carries only the source connection, with an empty path
                    // and IDs and the current time as a placeholder file info.
                    FileInfo_ fileinfo = new FileInfo_((IDeviceConnectionInfo)job.SrcConnection, string.Empty, string.Empty, string.Empty, 0, DateTime.Now, DateTime.Now, false);
                    callback(new CallbackInfo(error, status, e.JobInfo.ErrorMessage, 0, 0, fileinfo, provider));
                }
            }

            job.TemporaryDic.Clear();
            // Both playlist handlers are detached here, so no Created event is reported after the
            // job has ended.
            job.Created -= CreatePlaylist_Created;
            job.JobEnd -= CreatePlaylist_JobEnd;
            job = null;
        }

        /// <summary>
        /// Reports each created playlist item. When no callback delegate is stored under
        /// "callback", the item is raised through CreatePlayListEvent instead.
        /// </summary>
        private void CreatePlaylist_Created(object sender, Kies.Common.DeviceServiceLib.Interface.FileService.FileEventArgs e)
        {
            IFileJob_ job = sender as IFileJob_;

            // If the job has no "callback" key at all, a created item is neither sent to a
            // callback nor raised as an event.
            if (job.TemporaryDic.ContainsKey("callback"))
            {
                ExecCallback callback = job.TemporaryDic["callback"] as ExecCallback;

                if (callback != null)
                {
                    CallError error = e.JobInfo.Error == DeviceJobError.None ? CallError.None : CallError.Device;
                    CallStatus status = CallStatus.TransferredCount;
                    FileTaskProvider provider = null;

                    if (job.TemporaryDic.ContainsKey("provider"))
                    {
                        provider = job.TemporaryDic["provider"] as FileTaskProvider;
                    }

                    FileInfo_ fileinfo = new FileInfo_((IDeviceConnectionInfo)job.SrcConnection, e.File.FullName, e.File.PUOID, e.File.ObjectID, e.File.Size, e.File.CreatedTime, e.File.ModifiedTime, e.File.IsDirectory);
                    callback(new CallbackInfo(error, status, e.JobInfo.ErrorMessage, 0, 0, fileinfo, null));
                }
                else
                {
                    PlayListEventArgs args = new PlayListEventArgs(e.File.Name, e.File.FullName, e.File.ObjectID, e.File.PUOID);
                    CreatePlayListEvent(this, args);
                }
            }
        }

        /// <summary>
        /// Returns the text before the last backslash: "\Music\a.mp3" gives "\Music", "\a.mp3"
        /// gives an empty string, and a path with no backslash is returned unchanged.
        /// </summary>
        private string GetFolderPath(string fullPath)
        {
            string folderPath = fullPath;

            int folderIndex = fullPath.LastIndexOf('\\');

            if (folderIndex != -1)
            {
                folderPath = fullPath.Substring(0, folderIndex);
            }

            return folderPath;
        }

        /// <summary>
        /// Returns the FullName of the folder FileService reports for this media type, or an empty
        /// string when it returns none.
        /// </summary>
        public string GetDefaultFolderFromMediaType(IDeviceConnectionInfo conInfo, EMediaType mediaType, VolumeInfo volume)
        {
            string defaultFolderPath = string.Empty;

            IFile_ mediaDefaultFile = FileService.GetMediaDefaultFolder((IDeviceConnection)conInfo, mediaType);

            if (mediaDefaultFile != null)
            {
                defaultFolderPath = mediaDefaultFile.FullName;
            }

            return defaultFolderPath;
        }

        /// <summary>
        /// Conversion progress handler. Senders that are not FileJob_ and jobs without a provider
        /// are ignored. It marks the job as converted, updates the provider's "n/total" label and
        /// percentage, and forwards a Progress callback.
        /// </summary>
        private void fileJob_FilterProgress(object sender, FilterProgressEventArgs e)
        {
            if (sender is FileJob_)
            {
                FileJob_ fileJob = sender as FileJob_;

                if (fileJob == null)
                {
                    return;
                }

                FileTaskProvider provider = null;

                if (fileJob.TemporaryDic.ContainsKey("provider"))
                {
                    provider = fileJob.TemporaryDic["provider"] as FileTaskProvider;
                }

                if (provider == null)
                {
                    return;
                }

                if (!(fileJob.IsIgnoreCount))
                {
                    // The label shows the item being worked on, one past the finished count, for
                    // example "  3/10". Jobs flagged IsIgnoreCount keep their old label.
                    provider.UnitFormat = "  " + (provider.TransferInfo.GetCurrentCount() + 1) + "/" + provider.TransferInfo.TotalCount;
                }
                fileJob.IsConverted = true;

                if (!provider.TransferInfo.TransferPlugin)
                {
                    // Conversion adds half of e.Current to the finished units. For example, 1
                    // finished of 4 with e.Current 60 gives (100 + 30) / 4, which the int cast
                    // makes 32. In plugin transfers IgnoreCount is added to the divisor.
                    provider.Current = ((int)((provider.TransferInfo.CurrentProgressCount * 100 + e.Current / 2) / provider.TransferInfo.TotalProgressCount));
                }
                else
                {
                    provider.Current = ((int)((provider.TransferInfo.CurrentProgressCount * 100 + e.Current / 2) / (provider.TransferInfo.TotalProgressCount + provider.TransferInfo.IgnoreCount)));
                }

                if (fileJob.TemporaryDic.ContainsKey("callback")) //callback
                {
                    ExecCallback callback = fileJob.TemporaryDic["callback"] as ExecCallback;

                    if (callback != null)
                    {
                        CallError error = e.JobInfo.Error == DeviceJobError.None ? CallError.None : CallError.Device;
                        CallStatus status = CallStatus.Progress;

                        double current = provider.Current;
                        FileInfo_ fileinfo = new FileInfo_((IDeviceConnectionInfo)fileJob.DstConnection, fileJob.TargetPath, string.Empty, string.Empty, 0, DateTime.Now, DateTime.Now, false);

                        if (!callback(new CallbackInfo(error, status, e.JobInfo.ErrorMessage, current, 100, fileinfo, provider)))
                        {
                            // The callback return value that meaning user aborts
                            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(delegate()
                            {
                                provider.Abort();
                            }));


                        }
                    }
                }
            }

            return;
        }

        /// <summary>
        /// Copies a device folder to the PC as a single job. A 0–100 FileTaskProvider tracks it.
        /// With useTaskProvider the provider is titled and registered with the progress manager,
        /// and the job is queued. Without it, the job starts immediately with Begin.
        /// </summary>
        public void UploadFolder(IDeviceConnectionInfo conInfo, string sourcePath, string targetPath, string filterExt, ExecCallback callback, bool useTaskProvider)
        {
            IDeviceConnection devConnection = conInfo as IDeviceConnection;
            FileTaskProvider provider = new FileTaskProvider();
            provider.IsShowValue = false;
            provider.ToPC = true;
            provider.Aborted += provider_Aborted;
            provider.Min = 0;
            provider.Max = 100;
            provider.UnitFormat = "";
            provider.TransferInfo = new TransferInfo();

            if (useTaskProvider)
            {
                provider.Title = string.Format(Res.MSG_TransferToPC2, AbbreviateDeviceName(conInfo.Parent.DisplayName), sourcePath);
                this.DeviceCenter.PluginHost.ProgressManager.RegisterTask(provider);
            }

            if (FileService != null)
            {
                IFileJob_ fileJobInTran = new FileJob_();
                this.SetOperationBatteryLevelChecker(true, conInfo);
                FileService.UploadToPC(conInfo, sourcePath, targetPath, filterExt, ref fileJobInTran);
                // The delegate and provider are stored under the same "callback" and "provider"
                // keys that the job handlers in this class read back.
                fileJobInTran.TemporaryDic.Add("callback", callback);
                fileJobInTran.ProgressChanged += Transfer_ProgressChanged;
                fileJobInTran.JobEnd += Transfer_JobEnd;
                fileJobInTran.JobTitle = provider.Title;
                fileJobInTran.TemporaryDic.Add("provider", provider);
                fileJobInTran.OldCurrent = 0;
                fileJobInTran.SourcePath = sourcePath;
                fileJobInTran.TargetPath = targetPath;
                fileJobInTran.IsUploadJob = true;
                fileJobInTran.SrcConnection = devConnection;
                fileJobInTran.DstConnection = null;
                provider.TransferInfo.FileJobList.Add(fileJobInTran);
                // The whole folder counts as one unit, so TotalProgressCount is 1 and the
                // percentage maps directly to this job's progress.
                provider.TransferInfo.TotalCount += 1;
                provider.TransferInfo.TotalProgressCount += 1;
                if (useTaskProvider)
                {
                    this.JobEnQueue(fileJobInTran);
                }
                else
                {
                    fileJobInTran.Begin();
                }
            }
        }

        /// <summary>
        /// Forwards TransferredCount, WriteToDevice, Progress and OperationCompleted reports to the
        /// provider's own Callback, if it has one. It returns false only when info.Provider is not
        /// a FileTaskProvider; fileJob_FilterProgress reads a false return as a request to abort.
        /// </summary>
        public bool PCToDeviceCallback(CallbackInfo info)
        {
            FileTaskProvider provider = info.Provider as FileTaskProvider;

            if (provider == null)
            {
                return false;
            }

            if (info.Status == CallStatus.TransferredCount || info.Status == CallStatus.WriteToDevice || info.Status == CallStatus.Progress || info.Status == CallStatus.OperationCompleted)
            {
                if (provider.Callback != null)
                {
                    provider.Callback(info);
                }
            }
            return true;
        }
    }
}
