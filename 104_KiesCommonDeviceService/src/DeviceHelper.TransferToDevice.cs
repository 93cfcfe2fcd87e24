/*
 * Copies files from the PC to a connected device by wrapping each file in a job that is either
 * queued or handed to a progress provider. The async TransferToDevice checks the privacy lock and
 * the subscription, then starts a background thread with a bundled TransferToDeviceInfo. The sync
 * overload checks for duplicates, the subscription and free space, builds one shared
 * FileTaskProvider and calls TransferToDeviceFunc once per source file. TransferToDeviceFunc
 * creates the file job, wires its progress, end and creation events, and updates the shared
 * provider's counters; when queuing is enabled it also enqueues any video conversion sub job ahead
 * of the copy job. Helpers show the overwrite prompt on the UI thread, build device target paths
 * with names shortened to the device limit, delete matching e-books from the cached device listing
 * and derive subtitle paths. TransferToDeviceOpt carries the per-transfer switches from the flag
 * enums down to each job.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

using Kies.Interface.MainUI;
using Kies.Interface.Device;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.Metadata;
using Kies.Common.Util;

using Kies.Common.DeviceService.Popup;

using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.DeviceServiceLib.DeviceManagement;
using Kies.Common.DeviceServiceLib.Interface.FileService;
using Kies.Common.DeviceServiceLib.FileService;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;

using Kies.UI.Dialogs.CommonPopup;
using Kies.UI.Dialogs;
using Kies.Locale.Resources;


namespace Kies.Common.DeviceService
{
    public partial class DeviceHelper : IDeviceHelper
    {
        #region Transfer
        /// <summary>
        /// Decides whether an existing file at filePath is overwritten and returns true for
        /// overwrite. The caller carries IsAllFile and IsAllSelectOverWrite from one call to the
        /// next: once IsAllFile is true, later calls return the saved IsAllSelectOverWrite without
        /// showing anything. When IsShowPopup is false the method returns false and leaves both ref
        /// values untouched.
        /// </summary>
        private bool PopupDuplicateMessageBox(string filePath, EMediaType type, bool IsShowPopup, MetadataBase metaData, ref bool IsAllFile, ref bool IsAllSelectOverWrite)
        {
            bool returnVal = false;
            // Ref parameters cannot be captured by the dispatcher delegate below, so they are
            // copied into locals here and written back at the end.
            bool IsTempAllFile = IsAllFile;
            bool IsTempAllSelectOverWrite = IsAllSelectOverWrite;

            if (IsShowPopup == false) return returnVal;

            if (IsTempAllFile == true)
            {
                returnVal = IsTempAllSelectOverWrite;
            }
            else
            {
                // Dispatcher.Invoke is synchronous, so the calling thread waits here until the
                // delegate finishes; the popup is built on the UI thread because it creates WPF
                // controls. If anything inside throws, the exception is only logged, and the
                // method then returns false with the ref values as they came in.
                System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new Action(delegate
                    {
                        byte[] thumbnail = null;
                        bool isHavePhoto = false;
                        string type_string = string.Empty;
                        try
                        {
                            #region metadata,preview
                            // Flags are tested in the order image, video, audio, so a type
                            // carrying more than one flag is handled by the first match. Each
                            // branch copies the preview bytes into a new array before they are
                            // handed to the popup model.
                            if (((type & Kies.Interface.Multimedia.EMediaType.ImageMediaFilterFlag) == Kies.Interface.Multimedia.EMediaType.ImageMediaFilterFlag))
                            {
                                type_string = "photo";
                                //for getting the thumbnail from file
                                ImageMetadata imageMetadata = null;
                                this.MetadataManager.GetImageMetadata(filePath, out imageMetadata);
                                if (imageMetadata != null)
                                {
                                    if (imageMetadata.Image != null)
                                    {
                                        isHavePhoto = true;
                                        thumbnail = new byte[imageMetadata.Image.Length];
                                        Array.Copy(imageMetadata.Image, thumbnail, thumbnail.Length);
                                    }

                                }
                            }
                            else if (((type & Kies.Interface.Multimedia.EMediaType.VideoMediaFilterFlag) == Kies.Interface.Multimedia.EMediaType.VideoMediaFilterFlag))
                            {
                                type_string = "video";
                                VideoMetadata videoMetadata = null;
                                // A VideoMetadata passed in by the caller is reused so the file is
                                // not read again; metadata of any other type is ignored and the
                                // file is read.
                                if ((metaData != null) && (metaData is Kies.Interface.Multimedia.Metadata.VideoMetadata))
                                {
                                    videoMetadata = metaData as VideoMetadata;
                                }
                                else
                                {
                                    this.MetadataManager.GetVideoMetadata(filePath, out videoMetadata);
                                }
                                if (videoMetadata != null)
                                {
                                    if (videoMetadata.Thumbnail != null)
                                    {
                                        isHavePhoto = true;
                                        thumbnail = new byte[videoMetadata.Thumbnail.Length];
                                        Array.Copy(videoMetadata.Thumbnail, thumbnail, thumbnail.Length);
                                    }
                                }
                            }
                            else if (((type & Kies.Interface.Multimedia.EMediaType.AudioMediaFilterFlag) == Kies.Interface.Multimedia.EMediaType.AudioMediaFilterFlag))
                            {
                                type_string = "music";
                                AudioMetadata audioMetadata = null;
                                this.MetadataManager.GetAudioMetadata(filePath, out audioMetadata);

                                if (audioMetadata != null)
                                {
                                    if (audioMetadata.AlbumArt != null)
                                    {
                                        isHavePhoto = true;
                                        thumbnail = new byte[audioMetadata.AlbumArt.Length];
                                        Array.Copy(audioMetadata.AlbumArt, thumbnail, thumbnail.Length);
                                    }
                                }
                            }
                            else
                            {
                                // No preview is looked up here, so isHavePhoto stays false and the
                                // popup gets no thumbnail.
                                type_string = "none";
                            }
                            #endregion

                            #region getting of file value for popup
                            FileDuplicateAlertPopupVM dataContext = null;
                            // A path whose root is empty or a lone backslash, such as
                            // "\Music\a.mp3", is never opened with FileInfo, and the popup shows
                            // name and folder with blank size and date. Any other path, such as
                            // "C:\Music\a.mp3", must exist locally, because FileInfo.Length throws
                            // for a missing file and that ends in the catch below.
                            if (System.IO.Path.GetPathRoot(filePath) == "" || System.IO.Path.GetPathRoot(filePath) == "\\")
                            {
                                dataContext = new FileDuplicateAlertPopupVM(Path.GetFileName(filePath), Path.GetDirectoryName(filePath), string.Empty, string.Empty, type_string);
                            }
                            else
                            {
                                FileInfo info = new FileInfo(filePath);
                                // The thumbnail overload is used only when preview bytes were
                                // found.
                                if (!isHavePhoto)
                                {
                                    dataContext = new FileDuplicateAlertPopupVM(Path.GetFileName(filePath), Path.GetDirectoryName(filePath), FormatByteSize(info.Length),
                                        info.LastWriteTime.ToString(), type_string); ;
                                }
                                else
                                {
                                    dataContext = new FileDuplicateAlertPopupVM(Path.GetFileName(filePath), Path.GetDirectoryName(filePath), FormatByteSize(info.Length),
                                        info.LastWriteTime.ToString(), type_string, thumbnail);
                                }
                            }
                            #endregion

                            // show popup for file overwrite
                            FileDuplicateAlertPopup fileDuplicateAlertPopup = new FileDuplicateAlertPopup();
                            fileDuplicateAlertPopup.DataContext = dataContext;
                            KiesPopupFrame.Show(System.Windows.Application.Current.MainWindow, fileDuplicateAlertPopup, Res.MNU_Notice);
                            // OK means the user answered: the popup's all-files choice becomes
                            // IsAllFile, and a DialogResult of true selects overwrite while
                            // anything else means skip. That answer is reused by later calls only
                            // if the all-files choice was set.
                            if (fileDuplicateAlertPopup.PopupResult == System.Windows.MessageBoxResult.OK)
                            {
                                IsTempAllFile = dataContext.IsAllFile;
                                if (fileDuplicateAlertPopup.DialogResult == true)
                                {
                                    returnVal = true;
                                    IsTempAllSelectOverWrite = true;
                                }
                                else
                                {
                                    returnVal = false;
                                    IsTempAllSelectOverWrite = false;
                                }
                            }
                            else
                            {
                                // Any other way of closing counts as skip for this file and every
                                // remaining one: IsAllFile becomes true with overwrite false, so
                                // later calls return false without a popup.
                                IsTempAllFile = true;
                                IsTempAllSelectOverWrite = false;
                                returnVal = false;
                            }
                        }
                        catch (Exception ex)
                        {
                            OBRARENLogger.Log(ex.Message);
                        }
                    }));
            }

            // Written back even when the popup was not shown, in which case the values are
            // unchanged.
            IsAllFile = IsTempAllFile;
            IsAllSelectOverWrite = IsTempAllSelectOverWrite;

            return returnVal;
        }

        /// <summary>
        /// Same as the full overload with no metadata, so a video's thumbnail is always read from
        /// the file.
        /// </summary>
        private bool PopupDuplicateMessageBox(string filePath, EMediaType type, bool IsShowPopup, ref bool IsAllFile, ref bool IsAllSelectOverWrite)
        {
            return PopupDuplicateMessageBox(filePath, type, IsShowPopup, null, ref IsAllFile, ref IsAllSelectOverWrite);
        }

        /// <summary>
        /// Builds the device file for a PC path. With a target folder, the full name is the folder
        /// with trailing backslashes removed, plus a backslash and the name; for example "\Music\\"
        /// and "a.mp3" give "\Music\a.mp3". Without a target folder, FileService picks the default
        /// device location from the media type and deviceBasePath, passing the same name limit.
        /// </summary>
        private IFile_ GetDevicePathFromPCPath(IDeviceConnection con, string path, EMediaType mediaType, string deviceBasePath, string targetFolderPath)
        {
            int maxLen = this.GetMaxNameLen(con, Path.GetFileName(path));
            IFile_ file = null;
            if (!string.IsNullOrEmpty(targetFolderPath))
            {
                file = new File_();
                // The limit is looked up with the full file name, but it is compared with the
                // Encoding.Default byte count of the name without its extension; only when that
                // count is larger does ChangeFileName shorten the name.
                int len = Encoding.Default.GetByteCount(Path.GetFileNameWithoutExtension(path));
                if (maxLen < len)
                {
                    file.Name = ChangeFileName(path, maxLen, len);
                }
                else
                {
                    file.Name = Path.GetFileName(path);
                }

                file.Connection = con;
                file.FullName = targetFolderPath.TrimEnd(new char[] { '\\' }) + "\\" + file.Name;
            }
            else
            {
                file = FileService.GetDefaultDeviceFile(con, path, maxLen, mediaType, deviceBasePath);
            }
            return file;
        }

        /// <summary>
        /// Deletes from the device every cached e-book entry whose file name matches filePath's
        /// file name, ignoring case, so "Book.EPUB" on the PC matches "book.epub" in any device
        /// folder. If several entries match, all of them are deleted.
        /// </summary>
        private void DeleteOriginalFile(IDeviceConnectionInfo conInfo, string filePath)
        {
            List<FileInfo_> list = null;
            
            // The cache dictionary is locked only while the list for this connection is fetched;
            // the list itself is walked outside the lock.
            lock (_dicDeviceEbookCache)
            {
                list = _dicDeviceEbookCache[conInfo];
            }

            foreach (FileInfo_ df in list)
            {
                string deviceFileName = Path.GetFileName(df.Path);
                string pcFileName = Path.GetFileName(filePath);
                if (deviceFileName.ToLowerInvariant().Equals(pcFileName.ToLowerInvariant()))
                {
                    this.Delete(conInfo, df.Path, null, null);
                }
            }
        }

        /// <summary>
        /// True when the extension contains "epub" anywhere, compared with case: ".epub" matches
        /// and ".EPUB" does not. FileInfo is used only for its Extension, so the file does not need
        /// to exist.
        /// </summary>
        private bool IsEpubFile(string filePath)
        {
            FileInfo dInfo = new FileInfo(filePath);
            if(dInfo.Extension.Contains("epub"))
                return true;
            return false;

        }

        /// <summary>
        /// When the device's UMS privacy lock is on, shows the locked-function popup, labelled as
        /// album or file depending on IsUsedPhoneinfo. A DialogResult of false returns Locked; any
        /// other result writes the UMS lock info to the device and returns OK. With the lock off,
        /// OK is returned without a popup.
        /// </summary>
        private LockResponseInfo CheckPrivacyLock(IDevice device)
        {
            if (device.CheckPrivacyLock(PrivacyLockType.UMS) == LockInfo.On)
            {
                string lockType = string.Empty;

                if (device.IsUsedPhoneinfo())
                {
                    lockType = Res.MNU_Album;
                }
                else
                {
                    lockType = Res.MNU_File;
                }

                var popup = new LockedFunction(lockType);
                popup.DataContext = this;
                KiesPopupFrame.Show(System.Windows.Application.Current.MainWindow, popup, Res.MNU_FunctionLock1, true);
                if (popup.DialogResult == false)
                    return LockResponseInfo.Locked;

                device.WriteUMSLockInfo();
            }

            return LockResponseInfo.OK;
        }

        /// <summary>
        /// Returns true only when a UMS lock is on and the user declined the unlock popup, meaning
        /// the transfer must stop. sourcePath must not be empty, because its first entry decides
        /// whether the check is skipped for the whole batch.
        /// </summary>
        private bool IsPrivacyLock(IDeviceConnectionInfo conInfo, string[] sourcePath)
        {
            bool isUMSLock = false;
            bool Currawong_Transfer = false;

            // If the first path's extension contains "mgi" in any case, no lock check is made for
            // any file in the batch.
            if (Path.GetExtension(sourcePath[0]).ToLowerInvariant().Contains("mgi"))
            {
                Currawong_Transfer = true;
            }

            if (Currawong_Transfer == false)
            {
                bool tmpIsPhotoOnlyTransfer = true;

                // On devices where IsUsedPhoneinfo is true, the lock check is skipped when every
                // source file carries the audio flag. A single file without it, such as one .jpg
                // among .mp3 files, keeps the check; on other devices the check runs for any
                // batch.
                if ((conInfo.Parent.IsUsedPhoneinfo()))
                {
                    //need to type checking.
                    bool isOnlyPhoto = true;

                    foreach (string tmpList in sourcePath)
                    {
                        // The loop stops at the first file without the audio flag, so the
                        // remaining files are not inspected.
                        EMediaType ft = this.FileService.FileFormatManager.RetrieveFileMediaType(tmpList);
                        if ((ft & EMediaType.AudioMediaFilterFlag) != EMediaType.AudioMediaFilterFlag)
                        {
                            isOnlyPhoto = false;
                            break;
                        }
                    }

                    if (isOnlyPhoto)
                    {
                        tmpIsPhotoOnlyTransfer = false;
                    }
                }

                if (tmpIsPhotoOnlyTransfer)
                {
                    if (conInfo.Parent.CheckPrivacyLock(PrivacyLockType.UMS) == LockInfo.On)
                    {
                        isUMSLock = true;
                    }
                }
            }

            if (isUMSLock)
            {
                // CheckPrivacyLock reads the lock state again and shows the popup; only a Locked
                // answer stops the transfer.
                var result = this.CheckPrivacyLock((IDevice)conInfo.Parent);
                if (result != LockResponseInfo.OK)
                {
                    return true;
                }
            }

            return false;
        }
        #region Async

        /// <summary>
        /// Validates the request, then starts TransferToDeviceThread on a new background thread
        /// with a TransferToDeviceInfo and returns before any file is copied. It returns without
        /// calling the callback when param, its connection, the connection's device or the sources
        /// are missing, or when the user keeps the privacy lock. A failed subscription check is
        /// reported through the callback with the text "NotSupportUnlimitPackage" and 100 of 100.
        /// </summary>
        public void TransferToDevice(TransferDeviceASyncParam param, TransferDeviceASyncFlag flag)
        {
            OBRARENLogger.OutputDebugString("[jdoe]<DH> Async TransferToDevice (+)");
            if (param == null) return;

            if (param.ConInfo == null || param.ConInfo.Parent == null || param.SourcePath == null || param.SourcePath.Length <= 0) return;

            if (IsPrivacyLock(param.ConInfo, param.SourcePath) == true) return;

            // Each flag bit is turned into a bool and copied into the options below; the sync
            // overload reads a separate flag enum with its own bits.
            bool useTaskProvider = (flag & TransferDeviceASyncFlag.UseTaskProvider) == TransferDeviceASyncFlag.UseTaskProvider ? true : false;
            bool isShowFailMsgBox = (flag & TransferDeviceASyncFlag.ShowFailMsgBox) == TransferDeviceASyncFlag.ShowFailMsgBox ? true : false;
            bool isShowCodecInstall = (flag & TransferDeviceASyncFlag.IsShowCodecInstall) == TransferDeviceASyncFlag.IsShowCodecInstall ? true : false;
            bool isMDGCalled = (flag & TransferDeviceASyncFlag.IsMDGCalled) == TransferDeviceASyncFlag.IsMDGCalled ? true : false;
            bool useJobQueue = (flag & TransferDeviceASyncFlag.UseJobQueue) == TransferDeviceASyncFlag.UseJobQueue ? true : false;

            bool isBnRCalled = (flag & TransferDeviceASyncFlag.IsBnRCalled) == TransferDeviceASyncFlag.IsBnRCalled ? true : false;
            bool disableCRMLog = (flag & TransferDeviceASyncFlag.DisableCRMLog) == TransferDeviceASyncFlag.DisableCRMLog ? true : false;

            // For Android devices whose model name contains "R2", every audio source is passed to
            // the music database's SetMoodScores before the transfer starts.
            if (this.Device.Type == DeviceType.Android && this.Device.ModelName != null &&
                    this.Device.ModelName.Contains("R2"))
            {
                foreach (var sourceItem in param.SourcePath)
                {
                    EMediaType ft = this.FileService.FileFormatManager.RetrieveFileMediaType(sourceItem);
                    if ((ft & EMediaType.AudioMediaFilterFlag) == EMediaType.AudioMediaFilterFlag)
                        this.DeviceCenter.PluginHost.MusicDB.SetMoodScores(sourceItem);
                }
            }

            // The subscription check covers the whole source list, so one file that fails it stops
            // the whole batch.
            if (param.ConInfo != null && !CheckSubscription(param.ConInfo.Parent, param.SourcePath))
            {
                if (param.Callback != null)
                {
                    param.Callback.Invoke(new CallbackInfo(CallError.Fail, CallStatus.Fail, "NotSupportUnlimitPackage", 100, 100, null, null));
                }
                return;
            }

            // Duplicate sources are collapsed with FileNameComparer only for requests not marked
            // MDG and with no device base path.
            if (isMDGCalled == false)
            {
                if (string.IsNullOrEmpty(param.DeviceBasePath))
                {
                    //Kies 2.0, MusicList 관련 사항 때문에 sourcePath에서 Duplicate field 제거한 Set를 전송 후보로 함.
                    param.DuplicateFilesToSingleFile(new FileNameComparer());
                }
            }

            if (param.ConInfo != null)
            {
                // One AutoResetEvent per connection is created, unsignaled, the first time that
                // connection is seen, and is reused by later transfers on the same connection.
                if (!_dicListedEvent.ContainsKey(param.ConInfo))
                {
                    _dicListedEvent.Add(param.ConInfo, new AutoResetEvent(false));
                }
            }

            TransferToDeviceInfo info = new TransferToDeviceInfo();
            info.conInfo = param.ConInfo;
            info.sourcePath = param.SourcePath;
            info.callback = param.Callback;
            // The string passed to GetMakeTrimString is the set of characters Windows forbids in
            // file names; it is applied to the playlist name before the name is stored.
            info.playlistName = GetMakeTrimString("\"\\/:*?<>|", param.PlaylistName);
            info.deviceBasePath = param.DeviceBasePath;
            info.targetFolderPath = param.TargetFolderPath;
            info.reName = param.ReName;

            // A new info object normally has no options, so one is created here to receive the
            // flags below.
            if (info.transferOpt == null) info.transferOpt = new TransferToDeviceOpt();
            info.transferOpt.UseTaskProvider = useTaskProvider;
            info.transferOpt.IsShowFailMsgBox = isShowFailMsgBox;
            info.transferOpt.IsShowCodecInstall = isShowCodecInstall;
            info.transferOpt.IsBnRCalled = isBnRCalled;
            info.transferOpt.IsMDGCalled = isMDGCalled;
            info.transferOpt.UseJobQueue = useJobQueue;
            info.transferOpt.DisableCRMLog = disableCRMLog;

            // Only this overload sets UseSubJobQueue, which TransferToDeviceFunc requires before
            // it splits a video transfer into a conversion sub job and a copy job; the sync
            // overload leaves it false.
            info.transferOpt.UseSubJobQueue = true;

            Thread transferThread = new Thread(new ParameterizedThreadStart(TransferToDeviceThread));
            // A background thread does not keep the process alive if the application exits during
            // a transfer.
            transferThread.IsBackground = true;
            transferThread.Start(info);
            OBRARENLogger.OutputDebugString("[jdoe]<DH> Async TransferToDevice (-)");
        }

        /// <summary>
        /// Copies each source file into targetFolderPath. All files share one FileTaskProvider, and
        /// each is passed to TransferToDeviceFunc with totalCnt -1, so the provider counts the
        /// files one by one. Failures found before the loop are reported through the callback and
        /// stop the whole batch; these are all files duplicated, a subscription failure, zero total
        /// size or too little free space.
        /// </summary>
        public void TransferToDevice(IDeviceConnectionInfo conInfo, string[] sourcePath, string targetFolderPath, string newName, ExecCallback callback, TransferDeviceSyncFlag flag)
        {
            bool isBnRCalled = (flag & TransferDeviceSyncFlag.IsBnRCalled) == TransferDeviceSyncFlag.IsBnRCalled ? true : false;
            bool useTaskProvider = (flag & TransferDeviceSyncFlag.UseTaskProvider) == TransferDeviceSyncFlag.UseTaskProvider ? true : false;
            bool isShowFailMsgBox = (flag & TransferDeviceSyncFlag.ShowFailMsgBox) == TransferDeviceSyncFlag.ShowFailMsgBox ? true : false;
            bool isShowCodecInstall = (flag & TransferDeviceSyncFlag.IsShowCodecInstall) == TransferDeviceSyncFlag.IsShowCodecInstall ? true : false;
            // This bit is inverted: files are visible unless DisableFileVisibility is set.
            bool fileVisibility = (flag & TransferDeviceSyncFlag.DisableFileVisibility) == TransferDeviceSyncFlag.DisableFileVisibility ? false : true;
            bool useJobQueue = (flag & TransferDeviceSyncFlag.UseJobQueue) == TransferDeviceSyncFlag.UseJobQueue ? true : false;

            bool isTempAvailVideoConvertOption = (flag & TransferDeviceSyncFlag.IsTempAvailVideoConvertOption) == TransferDeviceSyncFlag.IsTempAvailVideoConvertOption ? true : false;
            bool disableCRMLog = (flag & TransferDeviceSyncFlag.DisableCRMLog) == TransferDeviceSyncFlag.DisableCRMLog ? true : false;

            // Each source whose name already exists in the target folder is blanked in the
            // caller's own array, and the copy loop skips blank entries. Blanking happens only
            // when ShowFailMsgBox is also set; otherwise duplicates stay in the batch.
            if ((flag & TransferDeviceSyncFlag.IgnoreDuplication) == TransferDeviceSyncFlag.IgnoreDuplication)
            {
                int cnt = 0;
                for (int i = 0; i < sourcePath.Length; ++i)
                {
                    String fileName = System.IO.Path.GetFileName(sourcePath[i]);
                    string duplicatedPath = this.IsExistFileInDevice(conInfo, targetFolderPath, fileName, false, false);
                    if (!string.IsNullOrEmpty(duplicatedPath))
                    {
                        if (isShowFailMsgBox)
                        {
                            sourcePath[i] = string.Empty;
                            ++cnt;
                        }
                    }
                }

                // If every entry was blanked, for example 3 of 3, a notice is shown and the
                // callback gets a Fail status with no error code.
                if (cnt == sourcePath.Length)
                {
                    KiesMessageBox.Show(Res.MSG_ExistDuplicatedItem, Res.MNU_Notice);
                    CallbackInfo cInfo = new CallbackInfo(CallError.None, CallStatus.Fail, string.Empty, 0, 0, null, null);
                    if (callback != null)
                        callback.Invoke(cInfo);
                    return;
                }
            }

            // Audio is only a starting value; it is replaced below by the first source file's
            // type.
            EMediaType type = EMediaType.AudioMediaFilterFlag;

            if (this.Device.Type == DeviceType.Android && this.Device.ModelName != null &&
                    this.Device.ModelName.Contains("R2"))
            {
                foreach (var sourceItem in sourcePath)
                {
                    type = this.FileService.FileFormatManager.RetrieveFileMediaType(sourceItem);
                    if ((type & EMediaType.AudioMediaFilterFlag) == EMediaType.AudioMediaFilterFlag)
                        this.DeviceCenter.PluginHost.MusicDB.SetMoodScores(sourceItem);
                }
            }

            // Returning here does not call the callback.
            if (conInfo == null || sourcePath == null || sourcePath.Length <= 0 || string.IsNullOrEmpty(targetFolderPath))
                return;

            if (conInfo != null && !CheckSubscription(conInfo.Parent, sourcePath))
            {
                if (callback != null)
                {
                    callback.Invoke(new CallbackInfo(CallError.Fail, CallStatus.Fail, "NotSupportUnlimitPackage", 100, 100, null, null));
                }
                return;
            }

            FileTaskProvider provider = new FileTaskProvider();
            // The provider is filled by TransferToDeviceFunc; TransferInfo collects every file job
            // and the counts for the batch.
            provider.IsShowValue = false;
            provider.ToPC = false;
            provider.Aborted += new Action<ITaskProvider>(provider_Aborted);
            provider.UnitFormat = "";
            provider.TransferInfo = new TransferInfo();

            if (sourcePath.Count() <= 0) return;

            long iFreeSize = 0;
            long iTotalSize = 0;
            // A total size of zero or less is treated as unreadable memory info, and the callback
            // gets AlreadyExistError with a text about free size.
            this.FileService.GetMemorySize(conInfo as IDeviceConnection, ref iFreeSize, ref iTotalSize);
            if (iTotalSize <= 0)
            {
                if (callback != null)
                {
                    callback.Invoke(new CallbackInfo(CallError.AlreadyExistError, CallStatus.Fail, "Device free size is 0", 100, 100, null, provider));
                }
                return;
            }

            // The summed size of the sources must fit in the free space; for example, 600 MB of
            // files against 500 MB free fails the whole batch before any copy starts.
            long filesSize = GetFilesSize(sourcePath);
            if (filesSize > iFreeSize)
            {
                // The notice is shown through the UI dispatcher, and isDeviceMemoryFull is set
                // there before the callback reports FreeSizeInteralError.
                if (isShowFailMsgBox)
                {
                    //popup alert
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(delegate()
                    {
                        KiesMessageBox.Show(Res.MSG_MDGFileSizeInteralNoty1, conInfo.Parent.DisplayName);
                        isDeviceMemoryFull = true;
                    }));
                }

                if (callback != null)
                {
                    callback.Invoke(new CallbackInfo(CallError.FreeSizeInteralError, CallStatus.Fail, "", 100, 100, null, provider));
                }
                return;
            }

            // The provider's media type comes from the first source only. It is tested in the
            // order audio, video, image, e-book, MyImage, and a type matching none of them leaves
            // TransferInfo.Type unchanged.
            type = RetrieveFileMediaType(sourcePath[0]);
            if ((type & EMediaType.AudioMediaFilterFlag) == EMediaType.AudioMediaFilterFlag)
            {
                provider.TransferInfo.Type = TransferInfo.MediaType.Music;
            }
            else if ((type & EMediaType.VideoMediaFilterFlag) == EMediaType.VideoMediaFilterFlag)
            {
                provider.TransferInfo.Type = TransferInfo.MediaType.Video;
            }
            else if ((type & EMediaType.ImageMediaFilterFlag) == EMediaType.ImageMediaFilterFlag)
            {
                provider.TransferInfo.Type = TransferInfo.MediaType.Photo;
            }
            else if ((type & EMediaType.EbookMediaFilterFlag) == EMediaType.EbookMediaFilterFlag)
            {
                provider.TransferInfo.Type = TransferInfo.MediaType.Ebook;
            }
            else if ((type & EMediaType.MyImageFlag) == EMediaType.MyImageFlag)
            {
                provider.TransferInfo.Type = TransferInfo.MediaType.MyImage;
            }

            // With a task provider the transfer appears in the progress manager. If the device is
            // already disconnected, the method returns without registering the provider or calling
            // the callback.
            if (useTaskProvider)
            {
                if (IsDisConnected) return;
                provider.Title = string.Format(Res.MSG_TransferFileToDevice2, AbbreviateDeviceName(conInfo.Parent.DisplayName));
                this.DeviceCenter.PluginHost.ProgressManager.RegisterTask(provider);
            }

            // Progress is reported as a percentage from 0 to 100.
            provider.Min = 0;
            provider.Max = 100;

            for (int sdsI = 0; sdsI < sourcePath.Length; ++sdsI)
            {
                String SelectedPCPath = sourcePath[sdsI];

                if (!string.IsNullOrEmpty(SelectedPCPath))
                {
                    string fileName = string.Empty;
                    String SelectedPCFileFullName = SelectedPCPath;

                    fileName = Path.GetFileName(SelectedPCFileFullName);
                    // When newName is given it replaces the name of every file in the batch, so
                    // two sources with a newName would get the same target path.
                    if (!string.IsNullOrEmpty(newName))
                    {
                        fileName = newName;
                    }

                    int maxLen = this.GetMaxNameLen(conInfo as IDeviceConnection, Path.GetFileName(fileName));
                    // Unlike in GetDevicePathFromPCPath, the byte count here includes the
                    // extension.
                    int len = Encoding.Default.GetByteCount(Path.GetFileName(fileName));
                    if (maxLen < len)
                    {
                        fileName = ChangeFileName(fileName, maxLen, len);
                    }

                    // A fresh option object is made per file, and UseSubJobQueue keeps its default
                    // of false.
                    TransferToDeviceOpt opt = new TransferToDeviceOpt();
                    opt.UseTaskProvider = useTaskProvider;
                    opt.IsShowFailMsgBox = isShowFailMsgBox;
                    opt.IsShowCodecInstall = isShowCodecInstall;
                    opt.IsTempAvailVideoConvertOption = isTempAvailVideoConvertOption;
                    opt.IsBnRCalled = isBnRCalled;
                    opt.FileVisibility = fileVisibility;
                    opt.DisableCRMLog = disableCRMLog;
                    opt.UseJobQueue = useJobQueue;

                    // totalCnt -1 makes TransferToDeviceFunc increase the provider's counts on
                    // each call instead of setting them.
                    TransferToDeviceFunc(conInfo, SelectedPCFileFullName, targetFolderPath.TrimEnd(new char[] { '\\' }) + "\\" + fileName, callback, provider, string.Empty, -1, opt);
                }
            }

            // When neither a task provider nor the job queue is used, TransferToDeviceFunc
            // enqueued nothing, and DisUseTaskProviderBegin gets the provider holding all created
            // jobs in TransferInfo.FileJobList.
            if (!useTaskProvider && !useJobQueue)
            {
                DisUseTaskProviderBegin(provider);
            }
        }
        #endregion

        /// <summary>
        /// Creates and configures one file job that copies SelectedPCPath to targetPath on the
        /// device, and adds it to the shared provider. The job is enqueued only when
        /// UseTaskProvider or UseJobQueue is set; otherwise it stays in
        /// provider.TransferInfo.FileJobList for the caller. A playlistName that is still non-empty
        /// after trimming makes a successful job add the file to that music playlist.
        /// </summary>
        private void TransferToDeviceFunc(IDeviceConnectionInfo conInfo, String SelectedPCPath, string targetPath, ExecCallback callback, FileTaskProvider provider, string playlistName, int totalCnt, TransferToDeviceOpt opt)
        {
            OBRARENLogger.OutputDebugString(string.Format("[jdoe]<DH> TransferToDeviceFunc(+) => {0}", Path.GetFileName(SelectedPCPath)));

            IDeviceConnection dev = conInfo as IDeviceConnection;
            // Without a FileService no job is created and the provider's counts do not change.
            if (FileService == null)
            {
                return;
            }

            IFile_ df = FileService.GetDeviceFile(dev, targetPath);

            IFileJob_ fileJob = new FileJob_();
            this.SetOperationBatteryLevelChecker(true, conInfo);
            // FileService fills the job through the ref parameter, and the settings below are
            // applied to whatever job it leaves there.
            FileService.TransferToDevice(SelectedPCPath, df, ref fileJob);
            // The callback and provider are stored on the job under the keys "callback" and
            // "provider".
            fileJob.TemporaryDic.Add("callback", callback);
            fileJob.TemporaryDic.Add("provider", provider);
            fileJob.OldCurrent = 0;
            fileJob.SourcePath = SelectedPCPath;
            fileJob.TargetPath = df.FullName;
            fileJob.IsIgnoreCount = opt.IgnoreCount;
            fileJob.IsShowFailMsgBox = opt.IsShowFailMsgBox;
            fileJob.IsShowCodecInstall = opt.IsShowCodecInstall;
            fileJob.IsTempAvailVideoConvertOption = opt.IsTempAvailVideoConvertOption;
            fileJob.IsBnRCalled = opt.IsBnRCalled;
            fileJob.IsMDGCalled = opt.IsMDGCalled;
            fileJob.FileVisibility = opt.FileVisibility;
            fileJob.DisableCRMLog = opt.DisableCRMLog;
            fileJob.IsAdditionalFile = opt.IsAdditionalFile;
            // Auto transcoding is only switched on here, never off; the job keeps whatever value
            // it had otherwise.
            if (this.DeviceCenter.PluginHost.EnvironVar.EnableVideoAutoTranscoding == true)
            {
                fileJob.EnableAutoTransCoding = true;
            }

            fileJob.JobTitle = provider.Title;

            // Additional files get no ProgressChanged handler, so they do not move the provider's
            // progress through Transfer_ProgressChanged.
            if (opt.IsAdditionalFile == false)
                fileJob.ProgressChanged += new EventHandler<JobProgressEventArgs>(Transfer_ProgressChanged);

            // Transfer_JobEnd is attached before the playlist handler, so it runs first when the
            // job ends.
            fileJob.JobEnd += new EventHandler<JobEventArgs>(Transfer_JobEnd);
            playlistName = GetMakeTrimString("\"\\/:*?<>|", playlistName);
            if (!string.IsNullOrEmpty(playlistName))
                fileJob.JobEnd += delegate(object obj, JobEventArgs e)
                                    {
                                        // The file is added to the playlist only when the job
                                        // finished with no error and still has a destination
                                        // connection.
                                        if ((e.JobInfo.State == DeviceJobState.Finished) && (e.JobInfo.Error == DeviceJobError.None) && (fileJob.DstConnection != null))
                                        {
                                            InsertPlaylistItem(fileJob.DstConnection, EContentsType.Music, playlistName, ConvertPUOIDToSendType(fileJob), null);
                                        }
                                    };
            fileJob.Created += new EventHandler<FileEventArgs>(Transfer_Created);
            fileJob.FilterProgress += new EventHandler<FilterProgressEventArgs>(fileJob_FilterProgress);
            fileJob.SrcConnection = null;  // it's not wrong, all functions with job queue must have null srcconnection 
            fileJob.DstConnection = conInfo as IDeviceConnection;
            if (conInfo != null)
            {
                // Marks the device as transferring and records it as the job's operation target.
                conInfo.Parent.StartOperation(DeviceOperation.Transferring);
                fileJob.OperationTarget = conInfo.Parent;
            }

            // Every job joins the shared list, whether or not it is enqueued below.
            provider.TransferInfo.FileJobList.Add(fileJob);

            // With totalCnt -1 (the sync path), each call adds one to TotalProgressCount and,
            // unless IgnoreCount is set, one to TotalCount, so 3 files give 3 and 3. With a real
            // total, both counts are set to it on every call, and ignored files that are not
            // additional raise IgnoreCount instead.
            if (totalCnt == -1)
            {
                ++provider.TransferInfo.TotalProgressCount;

                if (!opt.IgnoreCount)
                {
                    ++provider.TransferInfo.TotalCount;
                }
            }
            else
            {
                provider.TransferInfo.TotalProgressCount = totalCnt;
                provider.TransferInfo.TotalCount = totalCnt;

                if (opt.IgnoreCount && !opt.IsAdditionalFile)
                {
                    ++provider.TransferInfo.IgnoreCount;
                }
            }

            if (opt.UseTaskProvider || opt.UseJobQueue)
            {
                // A video with the convert option and UseSubJobQueue becomes two jobs. A
                // ConvertJob wraps the file job, and ConvertVideoFile sets up the conversion
                // toward the same device file. FilterProgress is detached from the file job in
                // this case.
                if (provider.TransferInfo.Type == TransferInfo.MediaType.Video && opt.IsTempAvailVideoConvertOption && opt.UseSubJobQueue)
                {
                    fileJob.FilterProgress -= fileJob_FilterProgress;
                    IConvertJob convertJob = new ConvertJob(fileJob);
                    convertJob.CreateProvider(this.DeviceCenter.PluginHost);
                    this.FileService.ConvertVideoFile(SelectedPCPath, df, ref convertJob);

                    fileJob.SubJob = convertJob;
                    // SubJobEndEvent is reset to unsignaled, so a wait on it does not pass until
                    // the event is set again.
                    fileJob.SubJobEndEvent.Reset();
                }

                // The sub job is queued before the file job it was created for.
                if (fileJob.SubJob != null)
                    SubJobEnQueue(fileJob.SubJob);
                JobEnQueue(fileJob);
            }
        }
        #endregion

        #region Subtitle
        /// <summary>
        /// Returns the .smi file next to the movie with the same base name, or empty if that file
        /// does not exist. The path is cut at its last '.', so "C:\v\movie.avi" gives
        /// "C:\v\movie.smi". A path with no '.' makes Substring throw, which is caught and also
        /// gives empty.
        /// </summary>
        public string GetSubTitlePath(string moviePath)
        {
            string subTitlePath = string.Empty;

            try
            {
                string smiSubtitlePath = moviePath.Substring(0, moviePath.LastIndexOf('.')) + ".smi";

                if (File.Exists(smiSubtitlePath))
                    subTitlePath = smiSubtitlePath;

            }
            catch (Exception)
            {
                subTitlePath = string.Empty;
            }

            return subTitlePath;

        }

        /// <summary>
        /// Does the same name swap with ".xml", but without an existence check or exception
        /// handling, so a path with no '.' throws ArgumentOutOfRangeException to the caller.
        /// </summary>
        private string GetMusicXMLTitlePath(string moviePath)
        {
            string subTitlePath = moviePath.Substring(0, moviePath.LastIndexOf('.')) + ".xml";
            return subTitlePath;

        }
        #endregion

        #region Define

        public partial class TransferToDeviceOpt
        {
            /// <summary>
            /// Every switch defaults to false except _fileVisibility, so a new object describes a
            /// visible transfer that is not queued and not counted as ignored.
            /// </summary>
            bool _useTaskProvider = false;
            bool _ignoreCount = false;
            bool _isShowFailMsgBox = false;
            bool _isMDGCalled = false;
            bool _isShowCodecsInstall = false;
            bool _availVideoConvertOption = false;
            bool _isBnRCalled = false;
            /// <summary>
            /// Defaults to true, matching the sync overload, where only DisableFileVisibility turns
            /// it off.
            /// </summary>
            bool _fileVisibility = true;
            bool _isAdditionalFile = false;
            bool _disableCRMLog = false;
            bool _useJobQueue = false;
            bool _useSubJobQueue = false;

            public bool UseTaskProvider
            {
                set
                {
                    _useTaskProvider = value;
                }
                get
                {
                    return _useTaskProvider;
                }
            }

            /// <summary>
            /// Copied to the job's IsIgnoreCount. In TransferToDeviceFunc it keeps the file out of
            /// TotalCount when counting per call, or raises IgnoreCount when a total is given.
            /// </summary>
            public bool IgnoreCount
            {
                set
                {
                    _ignoreCount = value;
                }
                get
                {
                    return _ignoreCount;
                }
            }

            public bool IsShowFailMsgBox
            {
                set
                {
                    _isShowFailMsgBox = value;
                }
                get
                {
                    return _isShowFailMsgBox;
                }
            }

            /// <summary>
            /// In the async overload, when set, the duplicate collapse is skipped; the value is
            /// also copied onto the file job.
            /// </summary>
            public bool IsMDGCalled
            {
                set
                {
                    _isMDGCalled = value;
                }
                get
                {
                    return _isMDGCalled;
                }
            }

            public bool IsShowCodecInstall
            {
                set
                {
                    _isShowCodecsInstall = value;
                }
                get
                {
                    return _isShowCodecsInstall;
                }
            }

            /// <summary>
            /// Only a video transfer with both this and UseSubJobQueue set gets a conversion sub
            /// job.
            /// </summary>
            public bool IsTempAvailVideoConvertOption
            {
                set
                {
                    _availVideoConvertOption = value;
                }
                get
                {
                    return _availVideoConvertOption;
                }
            }

            public bool IsBnRCalled
            {
                set
                {
                    _isBnRCalled = value;
                }
                get
                {
                    return _isBnRCalled;
                }
            }

            public bool FileVisibility
            {
                set
                {
                    _fileVisibility = value;
                }
                get
                {
                    return _fileVisibility;
                }
            }

            /// <summary>
            /// When set, the job gets no ProgressChanged hookup and is not added to IgnoreCount in
            /// TransferToDeviceFunc.
            /// </summary>
            public bool IsAdditionalFile
            {
                set
                {
                    _isAdditionalFile = value;
                }
                get
                {
                    return _isAdditionalFile;
                }
            }

            public bool DisableCRMLog
            {
                set
                {
                    _disableCRMLog = value;
                }
                get
                {
                    return _disableCRMLog;
                }
            }

            /// <summary>
            /// Either this or UseTaskProvider makes TransferToDeviceFunc enqueue the job.
            /// </summary>
            public bool UseJobQueue
            {
                set
                {
                    _useJobQueue = value;
                }
                get
                {
                    return _useJobQueue;
                }
            }

            /// <summary>
            /// Set to true only by the async overload; everywhere else it stays false.
            /// </summary>
            public bool UseSubJobQueue
            {
                set
                {
                    _useSubJobQueue = value;
                }
                get
                {
                    return _useSubJobQueue;
                }
            }
        };

        #endregion
    }
}
