/*
 * Supports copying PC files to a connected device inside DeviceHelper. CheckIsTransVideoFiles
 * sorts the source paths into normal and convert lists, and it records each path's forced-convert
 * flag and any new name in dictionaries. ExeuteTransferToDevice reads those dictionaries for one
 * path at a time to work out the device path and save name, sends any subtitle or music rich-info
 * side file, caches the shadow entry and hands the main file to TransferToDeviceFunc. The dialog
 * helpers run their popups through Application.Current.Dispatcher.Invoke, so the caller waits
 * until the UI-thread code returns. Smaller helpers pick a free image name, test cache membership
 * and check AC3 support.
 */
#region Using Directives

using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.DeviceManagement;
using Kies.Common.DeviceServiceLib.FileService;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.DeviceServiceLib.Interface.FileService;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.Metadata;
using Kies.Locale.Resources;
using Kies.UI.Dialogs;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

#endregion Using Directives

namespace Kies.Common.DeviceService
{
    public partial class DeviceHelper : IDeviceHelper
    {
        #region same part
        /// <summary>
        /// Adds a three-digit counter to the original base name until File.Exists is false. For
        /// example, if C:\a\pic.jpg is taken it tries C:\a\pic001.jpg, then pic002.jpg, and so on.
        /// A free path is returned unchanged, and every candidate is built from the original name,
        /// so counters never stack up.
        /// </summary>
        private string GetMyImageFileName(string path)
        {
            var dir = Path.GetDirectoryName(path);
            var name = Path.GetFileNameWithoutExtension(path);
            var ext = Path.GetExtension(path);
            int i = 0;
            while (File.Exists(path))
            {
                string newName = string.Format("{0}{1:000}", name, ++i);
                path = dir + @"\" + newName + ext;
            }
            return path;
        }

        /// <summary>
        /// Conversion is on only when the device supports the VIDEO_CONVERT app and its transfer
        /// option does not contain "preserve". Either condition alone turns it off. The Contains
        /// check is case-sensitive.
        /// </summary>
        private bool CheckIsVideoTranslate()
        {
            bool ret = true;
            if (!CheckSupportApp(DeviceServiceEnum.VIDEO_CONVERT))
            {
                ret = false;
            }
            if (!string.IsNullOrEmpty(Device.VideoInfo.videoTrasferOption) && Device.VideoInfo.videoTrasferOption.Contains("preserve"))
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Shows nothing when DeviceCenter or PluginHost is null, or when the user has already
        /// opted out through IsNotAskConvertDelay.
        /// </summary>
        public void ShowTransDelayAlertDialog()
        {
            Action action = null;

            if (DeviceCenter != null && DeviceCenter.PluginHost != null && !DeviceCenter.PluginHost.EnvironVar.IsNotAskConvertDelay)
            {
                Dispatcher dispatcher = Application.Current.Dispatcher;
                var priority = DispatcherPriority.Normal;
                if (action == null)
                    action = delegate
                    {
                        TransDelayAlertDialog dialog = new TransDelayAlertDialog();
                        string message = Res.MSG_DelayAlert1.Trim() + "\n" + Res.MSG_DelayAlert2;
                        dialog.DataContext = new TransDelayDialogVM(message, DeviceCenter.PluginHost, false);
                        KiesPopupFrame.Show(Application.Current.MainWindow, dialog, Res.MNU_Notice);

                        if (DeviceCenter != null && DeviceCenter.PluginHost != null)
                        {
                            // The dialog's "do not ask later" state is written back, so later
                            // calls skip the popup once the user has ticked it.
                            DeviceCenter.PluginHost.EnvironVar.IsNotAskConvertDelay = dialog.IsDoNotAskLater;
                        }
                    };
                // Invoke is synchronous, so the method returns only after the dialog code and the
                // flag write have finished on the UI thread.
                dispatcher.Invoke(priority, action);
            }
        }

        /// <summary>
        /// Returns false without showing anything for a null or empty message. Otherwise it returns
        /// the dialog's DialogResult.
        /// </summary>
        public bool ShowConvertNoticeDialog(string message)
        {
            if (string.IsNullOrEmpty(message))
            {
                return false;
            }

            bool DialogResult = false;

            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                ImportConvertDialog importConvertDialog = new ImportConvertDialog();
                importConvertDialog.DataContext = new ImportConvertDialogVM(message);
                KiesPopupFrame.Show(Application.Current.MainWindow, importConvertDialog, Res.MNU_Notify);
                // DialogResult is a captured local variable. It is set inside the synchronous
                // Invoke, so it is already assigned when the method returns it.
                DialogResult = importConvertDialog.DialogResult;
            }));

            return DialogResult;
        }

        /// <summary>
        /// Clears the two lists and forceConvertFiles and resets result to NONE before filling
        /// them, but it adds to reNameSort without clearing it. Always returns true; the real
        /// output is in the ref parameters.
        /// </summary>
        private bool CheckIsTransVideoFiles(TransferToDeviceInfo info, ref List<string> listNormalFiles, ref List<string> listConvertFiles, ref Dictionary<string, bool> forceConvertFiles, ref ConvertPopupResult result, ref Dictionary<string, string> reNameSort)
        {
            bool isVideoTranslate = CheckIsVideoTranslate();
            listNormalFiles.Clear();
            listConvertFiles.Clear();
            forceConvertFiles.Clear();
            result = ConvertPopupResult.NONE;
            int convertFileCnt = 0;
            int preFileCountIndex = 0;
            // Renaming applies only when reName has exactly one entry per source path, matched by
            // index. For example, three sources with two names means no renaming at all.
            bool bReName = (info.reName != null && info.reName.Length == info.sourcePath.Length) ? true : false;
            string newName = string.Empty;
            
            // preFileCountIndex is advanced on every path, including skipped ones, so it stays
            // aligned with the reName array.
            foreach (string path in info.sourcePath)
            {
                if (bReName)
                {
                    newName = info.reName[preFileCountIndex];
                    reNameSort.Add(path, newName);
                }

                // A path that was already classified is skipped. Each path therefore lands in only
                // one of the two lists.
                if (forceConvertFiles.ContainsKey(path))    //이미 convert를 진행한 source는 skip해준다.
                {
                    preFileCountIndex++;
                    continue;
                }

                // Missing files are left out of both lists and out of forceConvertFiles.
                if (File.Exists(path) == false)
                {
                    preFileCountIndex++;
                    continue;
                }

                bool isforceVideoConvert = false;

                // The media type is read from the new name when renaming, so the target name's
                // extension decides the type. This check runs only when conversion is enabled or
                // the call comes through MDG.
                if (isVideoTranslate || info.transferOpt.IsMDGCalled)
                {
                    EMediaType type = EMediaType.NONE;
                    if (bReName)
                    {
                        type = RetrieveFileMediaType(newName);
                    }
                    else
                    {
                        type = RetrieveFileMediaType(path);
                    }
                    // All VIDEO_ALL bits must be set. convertFileCnt counts videos whether or not
                    // they end up needing conversion.
                    if ((type & EMediaType.VIDEO_ALL) == EMediaType.VIDEO_ALL)     //video 일경우 한번 필터~
                    {
                        convertFileCnt++;
                        // A non-empty name from CheckAfterTransferName marks the video as needing
                        // a forced conversion.
                        if (string.IsNullOrEmpty(CheckAfterTransferName(info.conInfo, type, path, info.transferOpt.IsMDGCalled, info.deviceBasePath, info.targetFolderPath,newName)) == false) //Video convert가 필요한 파일일 경우.
                        {
                            isforceVideoConvert = true;
                        }
                    }
                }
                if (isforceVideoConvert)
                {
                    listConvertFiles.Add(path);
                    forceConvertFiles.Add(path, true);
                }
                else
                {
                    listNormalFiles.Add(path);
                    forceConvertFiles.Add(path, false);
                }

                preFileCountIndex++;    //for rename File array
            }

            // result becomes YES only when videos were seen, the call is not MDG-driven,
            // IsShowFailMsgBox is set and at least one file is in the convert list. Otherwise it
            // stays NONE.
            if (convertFileCnt > 0)
            {
                if (!info.transferOpt.IsMDGCalled &&                       //if not MDGCalled
                    info.transferOpt.IsShowFailMsgBox &&                   //the fail msg box show option is true and
                    listConvertFiles.Count > 0)                            //the convert file count is bigger than 0
                {
                    result = ConvertPopupResult.YES;

                    if (result == ConvertPopupResult.NO) // if no
                    {
                        listConvertFiles.Clear();  // 기존 리스트를 비워준다.
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// With one file, MSG_NotSupportedFilePormat2 names the file and the model. With more,
        /// format 1 names the first file and the count of the others. For example,
        /// notSupportedCount 4 passes 3.
        /// </summary>
        private void ShowNotSupportedFileMsg(string modelName, string fileName, int notSupportedCount)
        {
            string message = string.Empty;
            if (notSupportedCount == 1)
            {
                message = string.Format(Res.MSG_NotSupportedFilePormat2, fileName, modelName);
            }
            else
            {
                message = string.Format(Res.MSG_NotSupportedFilePormat1, fileName, notSupportedCount - 1, modelName);
            }
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                KiesMessageBox.Show(message, Res.MNU_Notify, MessageBoxButton.OK, MessageBoxImage.Information);
            }));
        }

        /// <summary>
        /// Raises FileEvent with TransferNotInPCFile and a FileInfo_ that carries only the
        /// connection and playlist name, with empty IDs and zero size. Nothing happens when there
        /// is no subscriber.
        /// </summary>
        private void PlaylistUpdateEvent(TransferToDeviceInfo info)
        {

            if (FileEvent != null)
            {
                FileEvent.Invoke(this, new FileServiceEventArgs(EventMode.TransferNotInPCFile, new FileInfo_(info.conInfo, info.playlistName, string.Empty, string.Empty, 0, DateTime.Now, DateTime.Now, false)));
            }
        }

        /// <summary>
        /// Builds a default device file entry, replaces its PUOID with the existing one, and
        /// inserts that reference into the named playlist under EContentsType.VIDEO.
        /// </summary>
        private void ExistPlayListItems(IDeviceConnection con, TransferToDeviceInfo info, string fileName, int maxLength, string existPUOID)
        {
            IFile_ defaultFile = FileService.GetDefaultDeviceFile(con, fileName, maxLength, EMediaType.MUSIC_MP3, string.Empty);
            defaultFile.PUOID = existPUOID;
            InsertPlaylistItem(con, EContentsType.VIDEO, info.playlistName, ConvertPUOIDToSendType(defaultFile), null); //material id를 저장해준다.
        }

        /// <summary>
        /// Work order for one path: resolve the device name, check for cancellation, pick the save
        /// name, send side files, cache the entry, then transfer the main file. path stays the
        /// original source for lookups and for the actual transfer. transferSourcepath only shapes
        /// the device-side name.
        /// </summary>
        private void ExeuteTransferToDevice(IDeviceConnection con, TransferToDeviceInfo info, string path, EMediaType type, Dictionary<string, bool> forceConvertFiles, Dictionary<string, string> reNameSort, FileTaskProvider provider, int totalCnt)
        {
            IFile_ deviceFile = null;
            string transferSourcepath = path;
            string newname = string.Empty;
            //현재 path 에서 변환된 소스 path로 바뀐다.

            int maxNameLen = GetMaxNameLen(con, Path.GetFileName(transferSourcepath));
            // The name length is measured in bytes under Encoding.Default (the system ANSI code
            // page). When it exceeds the device maximum, ChangeFileName shortens the name and the
            // directory is kept.
            int bytesFileName = Encoding.Default.GetByteCount(Path.GetFileName(transferSourcepath));
            if (maxNameLen < bytesFileName)
            {
                var chgFileName = ChangeFileName(path, maxNameLen, bytesFileName);
                transferSourcepath = Path.GetDirectoryName(transferSourcepath).TrimEnd('\\').ToString() + "\\" + chgFileName;
            }

            // The rename is applied after shortening and replaces the file name part, so a
            // requested new name wins over the shortened one.
            if (reNameSort != null)
            {
                if (reNameSort.ContainsKey(path))
                {
                    newname = reNameSort[path];
                    transferSourcepath = Path.GetDirectoryName(transferSourcepath).TrimEnd('\\') + @"\" + newname;
                }
            }

            deviceFile = GetDevicePathFromPCPath(con, transferSourcepath, type, info.deviceBasePath, info.targetFolderPath);
            // For thumbnails, GetMyImageFileName checks the device full name with File.Exists and
            // appends a counter when a file with that name exists.
            if ((type & EMediaType.THUMBNAIL) == EMediaType.THUMBNAIL)
            {
                deviceFile.FullName = GetMyImageFileName(deviceFile.FullName);
                deviceFile.Name = Path.GetFileName(deviceFile.FullName);
            }

            // Cancellation is checked before any side file, cache entry or main transfer, so a
            // cancelled task sends nothing for this path.
            if (_isTaskCanceled || provider.TaskCanceled)
            {
                return;
            }

            bool isForceConvert = false;
            string transferSaveName = string.Empty;

            // Paths missing from forceConvertFiles default to no forced conversion.
            if (forceConvertFiles.ContainsKey(path))
            {
                isForceConvert = forceConvertFiles[path];
            }

            string rename = string.Empty;
            // For video, music or PROFILE_VIOLATION_SAFE types, a non-empty name from
            // CheckAfterTransferName replaces the file name in the device directory. All other
            // cases keep deviceFile.FullName.
            if ((type & EMediaType.VIDEO_ALL) == EMediaType.VIDEO_ALL ||
                (type & EMediaType.MUSIC_ALL) == EMediaType.MUSIC_ALL ||
                (type & EMediaType.PROFILE_VIOLATION_SAFE) == EMediaType.PROFILE_VIOLATION_SAFE)
            {
                rename = CheckAfterTransferName(deviceFile.Connection, type, path, info.transferOpt.IsMDGCalled, info.deviceBasePath, info.targetFolderPath,newname);
                if (string.IsNullOrEmpty(rename) == false)
                {
                    transferSaveName = Path.GetDirectoryName(deviceFile.FullName).TrimEnd('\\') + "\\" + rename;
                }
                else
                {
                    transferSaveName = deviceFile.FullName;
                }
            }
            else
            {
                transferSaveName = deviceFile.FullName;
            }

            // A rename takes the base name from newname but keeps the extension of the save name.
            // For example, dir\clip.mp4 with newname holiday.avi becomes dir\holiday.mp4.
            if (!string.IsNullOrEmpty(newname))
            {
                transferSaveName = string.Format("{0}\\{1}{2}", Path.GetDirectoryName(transferSaveName).TrimEnd('\\'), Path.GetFileNameWithoutExtension(newname), Path.GetExtension(transferSaveName));
            }

            if ((type & EMediaType.VIDEO_ALL) == EMediaType.VIDEO_ALL)
            {
                // The platform match is case-insensitive. The subtitle goes to the video's device
                // path with its extension changed by ChangeVideoExtensionToSMI. It is sent before
                // the main file, with a copy of the options and an empty playlist name.
                if (info.conInfo.Parent.Platform.ToLowerInvariant() == "bada" || info.conInfo.Parent.Platform.ToLowerInvariant() == "android")
                {
                    //kies10, subtitle sync 지원
                    string subfile = GetSubTitlePath(path);
                    if (string.IsNullOrEmpty(subfile) == false)
                    {
                        TransferToDeviceOpt optionOfSubfile = new TransferToDeviceOpt();
                        optionOfSubfile.SetOptionalInfo(info.transferOpt);
                        TransferToDeviceFunc(info.conInfo, subfile, ChangeVideoExtensionToSMI(deviceFile.FullName), info.callback, provider, string.Empty, totalCnt, optionOfSubfile);
                    }
                }
            }
            else if ((type & EMediaType.MUSIC_ALL) == EMediaType.MUSIC_ALL)
            {
                // The encrypted rich-info XML is sent only when the device reports isRichInfo and
                // generation returns a non-empty result.
                if (info.conInfo.Parent.MusicInfo.isRichInfo)
                {
                    var Make_Encrypted_SM_RichInfoXML = this.DeviceCenter.PluginHost.MusicDB.Make_Encrypted_SM_RichInfoXML(path);
                    if (string.IsNullOrEmpty(Make_Encrypted_SM_RichInfoXML) == false)
                    {
                        TransferToDeviceOpt optionOfMusicXML = new TransferToDeviceOpt();
                        optionOfMusicXML.SetOptionalInfo(info.transferOpt);
                        var musicxmlname = GetMusicXMLTitlePath(deviceFile.FullName);
                        TransferToDeviceFunc(info.conInfo, Make_Encrypted_SM_RichInfoXML, musicxmlname, info.callback, provider, string.Empty, totalCnt, optionOfMusicXML);
                    }
                }
            }

            // The cached entry uses transferSaveName and records the original source path. It is
            // skipped for device-to-device tasks.
            FileInfo_ dp = new FileInfo_(deviceFile.Connection, transferSaveName, deviceFile.PUOID, deviceFile.ObjectID, deviceFile.Size, deviceFile.CreatedTime, deviceFile.ModifiedTime, false);
            dp.SourcePath = path; //원래 sourcepath
            if (provider.DeviceToDevice == false)
            {
                AddCacheFile(dp);// shadowFile의 fullName을 저장해준다.
            }
            // transferOpt is part of info and is reused for every file, so this per-file convert
            // flag must be set just before the main transfer call.
            info.transferOpt.IsTempAvailVideoConvertOption = isForceConvert; // 강제 video 포맷이 강제됬는지유무에 따라서 convert여부를 파악함! 


            // The main transfer targets deviceFile.FullName and uses the original options and the
            // playlist name.
            TransferToDeviceFunc(info.conInfo, path, deviceFile.FullName, info.callback, provider, info.playlistName, totalCnt, info.transferOpt);
        }

        /// <summary>
        /// True when any of the photo, music or video caches holds an entry for this connection.
        /// </summary>
        private bool IsListed(IDeviceConnectionInfo conInfo)
        {
            if (_dicDevicePhotoCache.ContainsKey(conInfo) ||
                _dicDeviceMusicCache.ContainsKey(conInfo) ||
                _dicDeviceVideoCache.ContainsKey(conInfo))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns false for null inputs. Only the first format whose type matches the video's
        /// format (case-insensitive) is examined. If it lists AC3 and the video fits within
        /// maxWidth and maxHeight, the result is true. For example, 1920x1080 against a 1280x720
        /// limit gives false. A matching format without AC3 also gives false.
        /// </summary>
        private bool IsSupportDTSAC3AudioCodec(IDeviceInfo devInfo, VideoMetadata videoInfo)
        {
            bool isSupported = false;
            if (devInfo != null && videoInfo != null)
            {
                foreach (VideoFormatInfo videoFmt in devInfo.VideoInfo.FormatInfos)
                {
                    if (videoInfo.Format.ToLowerInvariant() == videoFmt.formatType.ToLowerInvariant())
                    {
                        foreach (AudioCodecInfo audioCodec in videoFmt.audioCodecInfos)
                        {
                            if (audioCodec.audioCodec.ToLowerInvariant() == "ac3")
                            {
                                if (videoInfo.Width <= videoFmt.maxWidth && videoInfo.Height <= videoFmt.maxHeight)
                                {
                                    isSupported = true;
                                }
                                else
                                {
                                    isSupported = false;
                                }

                                break;
                            }
                        }

                        // This break stops the search after the first matching format, even when
                        // that format lists no AC3 codec.
                        break;
                    }
                }
            }

            return isSupported;
        }
        #endregion
    }
}
