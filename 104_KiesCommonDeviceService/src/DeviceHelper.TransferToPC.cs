/*
 * Copies files from a connected device into a PC folder through three TransferToPC overloads, and
 * also lists playlists. Each overload sets up one FileTaskProvider progress task, sets its media
 * type from the first file, checks free space on the target drive, and settles whether copied
 * files join the PC library, asking once through CheckDisableAddToPCLibrary. It then hands each
 * file to TransferToPCFunc. The array and param overloads also check for an existing local file
 * and ask PopupDuplicateMessageBox whether to overwrite it; skipped files count as successes, and
 * a run that queues nothing is aborted with a "Duplicated End" callback. The overloads share
 * IsDisConnected, _dicDeviceSMICache and the DeviceCenter.PluginHost.EnvironVar settings; the
 * TRACE define keeps the Trace call in ListPlaylist compiled in.
 */
#define TRACE
using System;
using System.Collections.Generic;
using System.Linq;
using Kies.Interface.Device;
using Kies.Common.DeviceServiceLib.Interface.FileService;
using Kies.Interface.MainUI;
using System.Windows;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using System.IO;
using Kies.Interface.Multimedia;
using Kies.Locale.Resources;
using Kies.Common.Util;
using Kies.UI.Dialogs;
using Evvinor.UI.Dialogs;
using System.Diagnostics;

namespace Kies.Common.DeviceService
{
    public partial class DeviceHelper : IDeviceHelper
    {
        /// <summary>
        /// Returns true when copied files should not be added to the PC library. The result is
        /// always the negation of the stored IsAddToPCLibrary setting; the prompt only refreshes
        /// that setting first, and only while IsNotAskAddToPCLib is false.
        /// </summary>
        private bool CheckDisableAddToPCLibrary()
        {
            bool isDisable = false;
            if (!this.DeviceCenter.PluginHost.EnvironVar.IsNotAskAddToPCLib)
            {
                // The two option messages are joined with CRLF into one prompt, and the second
                // string supplies the "don't show again" label; PopupResult is read as soon as
                // Show returns.
                ConfirmPopup popup = new ConfirmPopup(Res.MSG_AutoSaveOption1 + "\r\n" + Res.MSG_AutoSaveOption2, Res.MNU_DontShowAgain);
                KiesPopupFrame.Show(Application.Current.MainWindow, popup, Res.MNU_AutoSave);
                // OK stores true; every other result, including closing the popup, stores false.
                if (popup.PopupResult == MessageBoxResult.OK)
                {
                    this.DeviceCenter.PluginHost.EnvironVar.IsAddToPCLibrary = true;
                }
                else
                {
                    this.DeviceCenter.PluginHost.EnvironVar.IsAddToPCLibrary = false;
                }
                // The popup's DialogResult becomes the no-ask setting whichever button was
                // pressed. Once it is true, later calls skip the prompt and the stored
                // IsAddToPCLibrary decides alone.
                this.DeviceCenter.PluginHost.EnvironVar.IsNotAskAddToPCLib = popup.DialogResult;
            }

            // The stored setting is read even when no prompt appeared, so a choice saved in an
            // earlier session still applies.
            if (!this.DeviceCenter.PluginHost.EnvironVar.IsAddToPCLibrary)
            {
                isDisable = true;
            }
            return isDisable;
        }

        /// <summary>
        /// takes a metadata to a PC library.
        /// </summary>
        /// <param name="infos">information</param>
        /// <param name="totalFileSize">A total size of files.</param>
        /// <param name="localFolderPath">path of folder in PC.</param>
        /// <param name="callback">notification full path of callback file name.</param>
        /// <param name="flag">flag.</param>
        public void TransferToPC(DevFileInfo[] infos, ulong totalFileSize, string localFolderPath, ExecCallback callback, TransferPCFlag flag)
        {
            // A null or empty array returns before any provider is built, and no callback is made.
            if (infos == null || infos.Count() <= 0)
            {
                return;
            }
            // The first entry's connection is used only for the progress title, the free-space
            // dialog and TreatTransferError. Each file is transferred with its own
            // devInfo.conInfo. The "as" cast gives null when the object is not an
            // IDeviceConnection.
            IDeviceConnection conInfo = infos[0].conInfo as IDeviceConnection;
            #region Define

            // Flags are decoded by masking, so several may be set at once. The
            // TRANSFER_ONLY_DUPLCATE_DECISION bit fills isTransferAddPCLib here, and that value is
            // passed to TransferToPCFunc in the same argument slot that the param overload fills
            // with isTransferOnlyDupDecision.
            bool isTransferOnly = (flag & TransferPCFlag.TRANSFER_ONLY) == TransferPCFlag.TRANSFER_ONLY;
            bool isTransferAddPCLib = (flag & TransferPCFlag.TRANSFER_ONLY_DUPLCATE_DECISION) == TransferPCFlag.TRANSFER_ONLY_DUPLCATE_DECISION;
            bool isTransferAddPCLibOnly = (flag & TransferPCFlag.TRANSFER_FORCE_ADDTOPCLIB_ONLY) == TransferPCFlag.TRANSFER_FORCE_ADDTOPCLIB_ONLY;
            bool isForceExecuteAddToPCLib = (flag & TransferPCFlag.TRANSFER_FORCE_EXECUTE_ADDTOPCLIB) == TransferPCFlag.TRANSFER_FORCE_EXECUTE_ADDTOPCLIB;


            // One provider serves every file in this call. The Aborted handler is detached again
            // only on the nothing-queued path below, and Min/Max give Current a 0–100 percent
            // range.
            FileTaskProvider provider = new FileTaskProvider();
            provider.IsShowValue = false;
            provider.ToPC = true;
            provider.Aborted += new Action<ITaskProvider>(provider_Aborted);
            provider.Min = 0;
            provider.Max = 100;
            provider.UnitFormat = ""; // This whould be shown in balloon. therefore we don't need to show information now.
            // TransferPlugin is set here and in the param overload, but not in the path-array
            // overload.
            provider.TransferInfo = new TransferInfo();
            provider.TransferInfo.TransferPlugin = true;

        #endregion

            if (infos.Count() <= 0)
                return;

            // The media type comes from the first path only, so a mixed selection is labelled by
            // its first file. The bits are tested in the order music, video, photo, ebook, ETC,
            // and the first match wins: a type with both music and video bits becomes Music. If no
            // bit matches, Type keeps its default.
            EMediaType type = RetrieveFileMediaType(infos[0].devicePath);

            if ((type & EMediaType.MEDIA_TYPE_MUSIC) == EMediaType.MEDIA_TYPE_MUSIC)
            {
                provider.TransferInfo.Type = TransferInfo.MediaType.Music;
            }
            else if ((type & EMediaType.MEDIA_TYPE_VIDEO) == EMediaType.MEDIA_TYPE_VIDEO)
            {
                provider.TransferInfo.Type = TransferInfo.MediaType.Video;
            }
            else if ((type & EMediaType.MEDIA_TYPE_PHOTO) == EMediaType.MEDIA_TYPE_PHOTO)
            {
                provider.TransferInfo.Type = TransferInfo.MediaType.Photo;
            }
            else if ((type & EMediaType.MEDIA_TYPE_EBOOK) == EMediaType.MEDIA_TYPE_EBOOK)
            {
                provider.TransferInfo.Type = TransferInfo.MediaType.Ebook;
            } else if ((type & EMediaType.MEDIA_TYPE_ETC) == EMediaType.MEDIA_TYPE_ETC) {
                provider.TransferInfo.Type = TransferInfo.MediaType.MyImage;
            }

            try
            {
                #region Check free space in pc
                // A zero total skips the check. The drive is named by the first two characters of
                // the folder, so "D:\Media" checks "D:". A shorter or non-drive path makes
                // Substring or DriveInfo throw, which the catch below reports as
                // FILE_NOT_FOUND_ERROR.
                if (totalFileSize > 0)
                {
                    DriveInfo drive = new DriveInfo(localFolderPath.Substring(0, 2));
                    if (drive != null && drive.AvailableFreeSpace < (long)totalFileSize)
                    {
                        // On a shortage, the caller gets OPERATION_ERROR, the user sees a message
                        // naming the device, and nothing is queued or registered.
                        if (callback != null)
                        {
                            callback(new CallbackInfo(CallError.OPERATION_ERROR, CallStatus.UNKNOWN_ERROR, "", 0.0, 0.0, null, provider));
                        }
                        KiesMessageBox.Show(Res.MSG_NotEnoughPCSpace, conInfo.Parent.DisplayName);
                        return;
                    }
                }
                #endregion

                // A caller that already set the flag skips the library question; otherwise the
                // stored or newly asked setting decides.
                if (!isTransferAddPCLib)
                {
                    isTransferAddPCLib = CheckDisableAddToPCLibrary();
                }

                // Starts at the file count and is decremented only when an existing file is
                // skipped before anything has been queued. The current value is passed to every
                // TransferToPCFunc call.
                int leftDevicerecentFileCount = infos.Count();

                // existFileFlag is true while at least one job is queued and, for transfer-only
                // runs, the task is registered. job keeps the last queued job for the synthetic
                // completion below. The two "All" flags are passed by ref so answers from
                // PopupDuplicateMessageBox carry over to later files. isTransfer records that an
                // existing local file was handed to the PC library.
                bool existFileFlag = false;
                IFileJob_ job = null;
                bool isOverWriteAll = false;
                bool isSkipAll = false;
                bool isTransfer = false;

                foreach (DevFileInfo devInfo in infos)
                {
                    //===============================
                    // smi
                    //===============================
                    string filename = localFolderPath.TrimEnd('\\') + "\\" + Path.GetFileName(devInfo.devicePath);
                    // The target name is the folder with trailing backslashes trimmed, plus the
                    // device file name: "C:\Out\" and "\Video\a.mp4" give "C:\Out\a.mp4". For
                    // video from bada or android devices, a matching file from the SMI cache is
                    // queued first.
                    if ((type & EMediaType.MEDIA_TYPE_VIDEO) == EMediaType.MEDIA_TYPE_VIDEO)
                    {
                        // Platform names are compared case-insensitively through ToLowerInvariant.
                        if (devInfo.conInfo.Parent.Platform.ToLowerInvariant() == "bada" ||
                            devInfo.conInfo.Parent.Platform.ToLowerInvariant() == "android")
                        {
                            #region
                            if (_dicDeviceSMICache != null)
                            {
                                string devicepath = string.Empty;
                                // For a "[PUOID]" path, only the part from the first backslash is
                                // kept, so "[PUOID]X\Video\a.mp4" becomes "\Video\a.mp4". With no
                                // backslash the path stays empty and the lookup is skipped.
                                if (devInfo.devicePath.StartsWith("[PUOID]"))
                                {
                                    int findIndex = devInfo.devicePath.IndexOf("\\");
                                    if (findIndex > -1)
                                    {
                                        devicepath = devInfo.devicePath.Substring(findIndex);
                                    }
                                }
                                else
                                {
                                    devicepath = devInfo.devicePath;
                                }

                                // The lookup runs only when the cache holds a file list for this
                                // exact connection.
                                if (!string.IsNullOrEmpty(devicepath) && _dicDeviceSMICache.ContainsKey(devInfo.conInfo))
                                {
                                    List<FileInfo_> fileList = _dicDeviceSMICache[devInfo.conInfo];
                                    string existFile = ExistSMICache(devInfo.conInfo, fileList, devicepath);
                                    if (!string.IsNullOrEmpty(existFile))
                                    {
                                        // The companion is queued on the same provider, under the
                                        // name ChangeVideoExtensionToSMI gives. This does not set
                                        // existFileFlag or register the task.
                                        TransferToPCFunc(devInfo.conInfo, existFile, ChangeVideoExtensionToSMI(filename), provider, callback, isTransferOnly, true, false, false, false, false, true, leftDevicerecentFileCount);
                                    }
                                }
                            }
                            #endregion
                        }
                    }

                    // Checked before each local file operation. A disconnect returns at once,
                    // leaving the files not yet reached untouched.
                    if (IsDisConnected)
                        return;

                    // No local file: the task is registered once, before the first queued job,
                    // titled with this file's name. After queueing, an empty FileJobList clears
                    // existFileFlag and job, so the next queued file registers again; otherwise
                    // job tracks the newest entry.
                    if (!File.Exists(filename))
                    {
                        if (!existFileFlag)
                        {
                            if (isTransferOnly)
                            {
                                provider.Title = string.Format(Res.MSG_TransferToPC2, AbbreviateDeviceName(conInfo.Parent.DisplayName), Path.GetFileName(filename));
                                this.DeviceCenter.PluginHost.ProgressManager.RegisterTask(provider);
                            }
                            existFileFlag = true;
                        }
                        TransferToPCFunc(devInfo.conInfo, devInfo.devicePath, filename, provider, callback, isTransferOnly, false, false, false, false, isTransferAddPCLib, false, leftDevicerecentFileCount);
                        if (provider.TransferInfo.FileJobList.Count <= 0)
                        {
                            existFileFlag = false;
                            job = null;
                        }
                        else
                        {
                            job = provider.TransferInfo.FileJobList[provider.TransferInfo.FileJobList.Count - 1];
                        }

                        continue;
                    }

                    // A local file already exists: true means overwrite and false means skip. The
                    // ref flags let an earlier "all" answer decide without asking again.
                    if (PopupDuplicateMessageBox(filename, type, isTransferAddPCLibOnly, ref isOverWriteAll, ref isSkipAll))
                    {
                        if (IsDisConnected)
                            return;

                        if (!existFileFlag)
                        {
                            if (isTransferOnly)
                            {
                                provider.Title = string.Format(Res.MSG_TransferToPC2, AbbreviateDeviceName(conInfo.Parent.DisplayName), Path.GetFileName(filename));
                                this.DeviceCenter.PluginHost.ProgressManager.RegisterTask(provider);
                            }
                            existFileFlag = true;
                        }

                        // The old file is deleted only after the disconnect check, so a disconnect
                        // while the dialog was open leaves it in place. It is deleted before
                        // queueing so the transfer writes a fresh file.
                        File.Delete(filename);

                        TransferToPCFunc(devInfo.conInfo, devInfo.devicePath, filename, provider, callback, isTransferOnly, false, false, false, false, isTransferAddPCLib, false, leftDevicerecentFileCount);
                        if (provider.TransferInfo.FileJobList.Count <= 0)
                        {
                            existFileFlag = false;
                            job = null;
                        }
                        else
                        {
                            job = provider.TransferInfo.FileJobList[provider.TransferInfo.FileJobList.Count - 1];
                        }
                    }
                    else
                    {
                        if (IsDisConnected)
                            return;
                        // On a skip, when library adding is enabled and the run is transfer-only,
                        // an existing file whose own type is photo, music, video or ebook is still
                        // handed to the PC library.
                        if (!isTransferAddPCLib)
                        {
                            if (isTransferOnly)
                            {
                                EMediaType mediaType = FileService.FileFormatManager.RetrieveFileMediaType(filename);
                                if ((mediaType & EMediaType.MEDIA_TYPE_PHOTO) == EMediaType.MEDIA_TYPE_PHOTO
                                 || (mediaType & EMediaType.MEDIA_TYPE_MUSIC) == EMediaType.MEDIA_TYPE_MUSIC
                                 || (mediaType & EMediaType.MEDIA_TYPE_VIDEO) == EMediaType.MEDIA_TYPE_VIDEO
                                 || (mediaType & EMediaType.MEDIA_TYPE_EBOOK) == EMediaType.MEDIA_TYPE_EBOOK)
                                {
                                    this.DeviceCenter.AddImortablePCLibraryFile(filename, mediaType);
                                    isTransfer = true;
                                    // PC에는 동일한 파일이 존재하나, 단말에서만 이전한 경우 addpclib이 실행되지 않아서, 임시 폴더에 파일이 남아있게 됨.
                                    if (isTransferAddPCLib)
                                    {
                                        if (isForceExecuteAddToPCLib)
                                            provider.TransferInfo.ForceExecuteAddToPCLib = true;
                                    } 
                                }
                            }
                        }

                        // When jobs are already queued in this call, a skipped file counts as a
                        // finished success. With GetCurrentCount 3 and TotalCount 5, UnitFormat
                        // becomes "  3/5" and Current becomes 300/5 = 60, using integer division.
                        if (existFileFlag)
                        {
                            provider.TransferInfo.CurrentProgressCount++;
                            provider.TransferInfo.SuccessCount++;

                            provider.UnitFormat = "  " + provider.TransferInfo.GetCurrentCount() + "/" + provider.TransferInfo.TotalCount;
                            provider.Current = ((provider.TransferInfo.GetCurrentCount()) * 100) / provider.TransferInfo.TotalCount;

                            // When no jobs remain and the progress count has reached
                            // TotalProgressCount plus IgnoreCount, this skip is the last thing to
                            // finish. Completion is then driven here with a synthetic success
                            // result built from the last job's target.
                            if (provider.TransferInfo.FileJobList.Count == 0 && provider.TransferInfo.CurrentProgressCount == (provider.TransferInfo.TotalProgressCount + provider.TransferInfo.IgnoreCount))
                            {
                                FileInfo_ finfo = new FileInfo_(job.DstConnection, job.TargetPath, string.Empty, string.Empty, job.TargetFileSize, DateTime.Now, DateTime.Now, false);

                                JobEventArgs jobargs = new JobEventArgs(new JobInfo(DeviceJobState.ERROR, DeviceJobError.SUCCESS, string.Empty, string.Empty, 0, string.Empty));

                                // A true result from TreatTransferError continues the loop;
                                // otherwise the library add may start, and the method returns.
                                if (TreatTransferError(job, finfo, provider, CallError.NONE, jobargs, conInfo, callback))
                                {
                                    continue;
                                }

                                if (isTransfer && this.DeviceCenter != null && this.DeviceCenter.IsStartToPCLibThread && !IsDisConnected)
                                {
                                    this.DeviceCenter.ExecuteAddToPCLibrary();
                                }
                                return;
                            }
                            continue;
                        }
                        
                        // Only skips that happen before any job is queued reduce the remaining
                        // count.
                        leftDevicerecentFileCount--;
                    }
                }

                // Nothing was queued, because every file was skipped or finished without leaving a
                // job. The caller gets a 100% "Duplicated End" callback, and the provider is
                // aborted and its handler detached before the references are dropped.
                if (!existFileFlag)
                {
                    if (callback != null)
                    {
                        callback(new CallbackInfo(CallError.UNKNOWN_ERROR, CallStatus.UNKNOWN_ERROR, "Duplicated End", 100F, 100F, null, provider));
                    }
                    provider.Abort();
                    provider.Aborted -= new Action<ITaskProvider>(provider_Aborted);
                    provider.TransferInfo = null;
                    provider = null;

                    // The library add starts only if an existing file was registered, the
                    // DeviceCenter thread flag is set and the device is still connected.
                    if (isTransfer && this.DeviceCenter != null && this.DeviceCenter.IsStartToPCLibThread && !IsDisConnected)
                    {
                        this.DeviceCenter.ExecuteAddToPCLibrary();
                    }
                    return;
                }

                // Transfer-only runs already registered the task above; other runs hand the
                // provider to DisUseTaskProviderBegin instead.
                if (!isTransferOnly)
                {
                    DisUseTaskProviderBegin(provider);
                }
            }
            catch (Exception e)
            {
                // Any exception in the try block is reported as FILE_NOT_FOUND_ERROR with its
                // message and is not rethrown.
                if (callback != null)
                {
                    callback(new CallbackInfo(CallError.FILE_NOT_FOUND_ERROR, CallStatus.UNKNOWN_ERROR, e.Message, 0F, 0F, null, provider));
                }
            }
        }

        /// <summary>
        /// Copies device paths that share one connection. There is no local duplicate check or
        /// prompt here: every path goes to TransferToPCFunc with the force-skip and 2-level flags,
        /// and -1 stands in for the remaining-file count.
        /// </summary>
        public void TransferToPC(IDeviceConnectionInfo conInfo, string[] devicePath, ulong totalFileSize, string localFolderPath, ExecCallback callback, TransferPCFlag flag)
        {
            // The (-) marker at the end is not reached on the early returns.
            OBRARENLogger.OutputDebugString("[dana]<Helper> TransferToPC_Flag(+)");
            #region Define
            bool isForceSkip = (flag & TransferPCFlag.FORCE_SKIP) == TransferPCFlag.FORCE_SKIP;
            bool isTransferAddPCLib = (flag & TransferPCFlag.TRANSFER_FORCE_ADDTOPCLIB) == TransferPCFlag.TRANSFER_FORCE_ADDTOPCLIB;
            bool isTransferOnly = (flag & TransferPCFlag.TRANSFER_ONLY) == TransferPCFlag.TRANSFER_ONLY;
            bool isForce2Level = (flag & TransferPCFlag.TRANSFER_FORCE_2LEVEL) == TransferPCFlag.TRANSFER_FORCE_2LEVEL;
            bool isTransferOnlyDupDecision = (flag & TransferPCFlag.TRANSFER_ONLY_DUPLCATE_DECISION) == TransferPCFlag.TRANSFER_ONLY_DUPLCATE_DECISION;

            FileTaskProvider provider = new FileTaskProvider();
            provider.IsShowValue = false;
            provider.ToPC = true;
            provider.Aborted += new Action<ITaskProvider>(provider_Aborted);
            provider.Min = 0;
            provider.Max = 100;
            provider.UnitFormat = "";
            provider.TransferInfo = new TransferInfo();
      
            #endregion

           
            // An empty array returns before the try block, so no callback is made.
            if (devicePath.Count() <= 0)
                return;

            EMediaType type = RetrieveFileMediaType(devicePath[0]);

            if ((type & EMediaType.MEDIA_TYPE_MUSIC) == EMediaType.MEDIA_TYPE_MUSIC)
            {
                provider.TransferInfo.Type = TransferInfo.MediaType.Music;
            }
            else if ((type & EMediaType.MEDIA_TYPE_VIDEO) == EMediaType.MEDIA_TYPE_VIDEO)
            {
                provider.TransferInfo.Type = TransferInfo.MediaType.Video;
            }
            else if ((type & EMediaType.MEDIA_TYPE_PHOTO) == EMediaType.MEDIA_TYPE_PHOTO)
            {
                provider.TransferInfo.Type = TransferInfo.MediaType.Photo;
            }
            else if ((type & EMediaType.MEDIA_TYPE_EBOOK) == EMediaType.MEDIA_TYPE_EBOOK)
            {
                provider.TransferInfo.Type = TransferInfo.MediaType.Ebook;
            }else if((type & EMediaType.MEDIA_TYPE_ETC) == EMediaType.MEDIA_TYPE_ETC){
                provider.TransferInfo.Type = TransferInfo.MediaType.MyImage;
            }

            try
            {
                #region Check free space in pc
                if (totalFileSize > 0)
                {
                    DriveInfo drive = new DriveInfo(localFolderPath.Substring(0, 2));
                    if (drive != null && drive.AvailableFreeSpace < (long)totalFileSize)
                    {
                        if (callback != null)
                        {
                            callback(new CallbackInfo(CallError.OPERATION_ERROR, CallStatus.UNKNOWN_ERROR, "", 0.0, 0.0, null, provider));
                        }
                        KiesMessageBox.Show(Res.MSG_NotEnoughPCSpace, conInfo.Parent.DisplayName);
                        return;
                    }
                }
                #endregion
                // A transfer-only run registers the task up front, titled with the first path's
                // file name, before any file is queued.
                if (isTransferOnly)
                {
                    if (IsDisConnected)
                        return;

                    provider.Title = string.Format(Res.MSG_TransferToPC2, AbbreviateDeviceName(conInfo.Parent.DisplayName), Path.GetFileName(devicePath[0]));
                    this.DeviceCenter.PluginHost.ProgressManager.RegisterTask(provider);
                }
                // The library question is asked only for transfer-only runs without force-skip, or
                // when adding is forced, and only if the caller did not already set the
                // duplicate-decision flag.
                if ((isTransferOnly && !isForceSkip) || isTransferAddPCLib)
                {
                    if (!isTransferOnlyDupDecision)
                    {
                        isTransferOnlyDupDecision = CheckDisableAddToPCLibrary();
                    }
                }

                foreach (var path in devicePath)
                {
                    //===============================
                    // smi
                    //===============================
                    string filename = localFolderPath.TrimEnd('\\') + "\\" + Path.GetFileName(path);
                    // Force-skip also suppresses the SMI companion lookup.
                    if (!isForceSkip && (type & EMediaType.MEDIA_TYPE_VIDEO) == EMediaType.MEDIA_TYPE_VIDEO)
                    {
                        if (conInfo.Parent.Platform.ToLowerInvariant() == "bada" ||
                                conInfo.Parent.Platform.ToLowerInvariant() == "android")
                        {
                            #region
                            if (_dicDeviceSMICache != null)
                            {

                                string devicepath = string.Empty;
                                if (path.StartsWith("[PUOID]"))
                                {
                                    int findIndex = path.IndexOf("\\");
                                    if (findIndex > -1)
                                    {
                                        devicepath = path.Substring(findIndex);
                                    }
                                }
                                else
                                {
                                    devicepath = path;
                                }

                                if (!string.IsNullOrEmpty(devicepath) && _dicDeviceSMICache.ContainsKey(conInfo))
                                {
                                    List<FileInfo_> fileList = _dicDeviceSMICache[conInfo];
                                    string existFile = ExistSMICache(conInfo, fileList, devicepath);
                                    if (!string.IsNullOrEmpty(existFile))
                                    {
                                        TransferToPCFunc(conInfo, existFile, ChangeVideoExtensionToSMI(filename), provider, callback, isTransferOnly, true, false, false, false, false, true, -1);
                                    }
                                }
                            }
                            #endregion
                        }
                    }

                    OBRARENLogger.OutputDebugString(string.Format("[dana]<Helper> TransferToPC_Flag : {0} => {1} ", path, filename));
                    // Each path is queued with isForceSkip and isForce2Level, so any existing
                    // target file is handled inside TransferToPCFunc.
                    TransferToPCFunc(conInfo, path, filename, provider, callback, isTransferOnly, isForce2Level, isForceSkip, false, false, isTransferOnlyDupDecision, false, -1);
                }

                // Only runs that are not transfer-only go through DisUseTaskProviderBegin;
                // transfer-only runs were registered before the loop.
                if (!isTransferOnly)
                {
                    DisUseTaskProviderBegin(provider);
                }
            }
            catch (Exception e)
            {
                if (callback != null)
                {
                    callback(new CallbackInfo(CallError.FILE_NOT_FOUND_ERROR, CallStatus.UNKNOWN_ERROR, e.Message, 0F, 0F, null, provider));
                }
            }
            OBRARENLogger.OutputDebugString("[dana]<Helper> TransferToPC_Flag(-)");
        }

        /// <summary>
        /// Copies the files described by a TransferPCParam. It rebuilds each file's folder relative
        /// to DeviceBasePath under LocalFolderPath, applies optional renames, skips any target
        /// outside LocalFolderPath and creates missing folders. Duplicate handling and progress
        /// bookkeeping work as in the DevFileInfo overload, and the exclude-provider and
        /// music-player flags are passed on.
        /// </summary>
        public void TransferToPC(TransferPCParam param, TransferPCFlag flag)
        {
            // The cast connection is used for titles and TreatTransferError; transfers use
            // param.ConInfo directly.
            IDeviceConnection conInfo = param.ConInfo as IDeviceConnection;

            #region Define
            bool isTransferOnly = (flag & TransferPCFlag.TRANSFER_ONLY) == TransferPCFlag.TRANSFER_ONLY;
            bool excludeTaskProvider = (flag & TransferPCFlag.EXCLUDE_TASKPROVIDER) == TransferPCFlag.EXCLUDE_TASKPROVIDER;
            bool isTransferAddPCLibOnly = (flag & TransferPCFlag.TRANSFER_FORCE_ADDTOPCLIB_ONLY) == TransferPCFlag.TRANSFER_FORCE_ADDTOPCLIB_ONLY;
            bool isTransferAddPCLib = (flag & TransferPCFlag.TRANSFER_FORCE_ADDTOPCLIB) == TransferPCFlag.TRANSFER_FORCE_ADDTOPCLIB;
            bool isTransferOnlyDupDecision = (flag & TransferPCFlag.TRANSFER_ONLY_DUPLCATE_DECISION) == TransferPCFlag.TRANSFER_ONLY_DUPLCATE_DECISION;
            bool isMusicPlayer = (flag & TransferPCFlag.TRANSFER_MUSICPLAYER) == TransferPCFlag.TRANSFER_MUSICPLAYER;

            FileTaskProvider provider = new FileTaskProvider();
            provider.IsShowValue = false;
            provider.ToPC = true;
            provider.Aborted+=new Action<ITaskProvider>(provider_Aborted);
            provider.Min = 0;
            provider.Max = 100;
            provider.UnitFormat = "";
            provider.TransferInfo = new TransferInfo();
            provider.TransferInfo.TransferPlugin = true;

            #endregion


            if (param.DeviceFilePath.Count() <= 0)
                return;

            EMediaType type = RetrieveFileMediaType(param.DeviceFilePath[0]);

            if ((type & EMediaType.MEDIA_TYPE_MUSIC) == EMediaType.MEDIA_TYPE_MUSIC)
            {
                provider.TransferInfo.Type = TransferInfo.MediaType.Music;
            }
            else if ((type & EMediaType.MEDIA_TYPE_VIDEO) == EMediaType.MEDIA_TYPE_VIDEO)
            {
                provider.TransferInfo.Type = TransferInfo.MediaType.Video;
            }
            else if ((type & EMediaType.MEDIA_TYPE_PHOTO) == EMediaType.MEDIA_TYPE_PHOTO)
            {
                provider.TransferInfo.Type = TransferInfo.MediaType.Photo;
            }
            else if ((type & EMediaType.MEDIA_TYPE_EBOOK) == EMediaType.MEDIA_TYPE_EBOOK)
            {
                provider.TransferInfo.Type = TransferInfo.MediaType.Ebook;
            }
            else if ((type & EMediaType.MEDIA_TYPE_ETC) == EMediaType.MEDIA_TYPE_ETC)
            {
                provider.TransferInfo.Type = TransferInfo.MediaType.MyImage;
            }

            try
            {
                #region Check free space in pc
                if (param.TotalFileSize > 0)
                {
                    DriveInfo drive = new DriveInfo(param.LocalFolderPath.Substring(0, 2));
                    if (drive != null && drive.AvailableFreeSpace < (long)param.TotalFileSize)
                    {
                        if (param.Callback != null)
                        {
                            param.Callback(new CallbackInfo(CallError.OPERATION_ERROR, CallStatus.UNKNOWN_ERROR, "", 0.0, 0.0, null, provider));
                        }
                        KiesMessageBox.Show(Res.MSG_NotEnoughPCSpace, param.ConInfo.Parent.DisplayName);
                        return;
                    }
                }
                #endregion

                // The question is skipped when the caller already supplied the duplicate-decision
                // flag.
                if (isTransferOnly || isTransferAddPCLib)
                {
                    if (!isTransferOnlyDupDecision)
                    {
                        isTransferOnlyDupDecision = CheckDisableAddToPCLibrary();
                    }
                }

                int leftDevicerecentFileCount = param.DeviceFilePath.Length;

                bool existFileFlag = false;
                IFileJob_ job = null;
                bool isOverWriteAll = false;
                bool isSkipAll = false;
                bool isTransfer=false;

                // The target folder is recomputed for each file, because files can sit in
                // different device subfolders.
                string tempFolderPath = param.LocalFolderPath;
                for (int i = 0; i < param.DeviceFilePath.Length; i++)
                {
                    string path = param.DeviceFilePath[i];
                     
                    string devSubPath = string.Empty;
                    // The relative part is found by length, not by matching prefixes: with
                    // DeviceBasePath "\Music", the path "\Music\Pop\a.mp3" gives "Pop\a.mp3", then
                    // folder "Pop", so the target becomes "C:\Out\Pop\a.mp3".
                    if (!string.IsNullOrEmpty(param.DeviceBasePath))
                    {
                        string devPath = path;
                        // In accessory mode, a "[PUOID]" path with a backslash at index 45 loses
                        // its first 45 characters before the base path is removed.
                        if (param.ConInfo.ConnectionMode == ConnectionMode.ACCESSORY && devPath.StartsWith("[PUOID]"))
                        {
                            if (devPath.Length > 45 && devPath.IndexOf('\\') == 45)
                            {
                                devPath = devPath.Substring(45);
                            }
                        }
                        
                        // A path no longer than the base gets no subfolder and lands directly in
                        // LocalFolderPath.
                        if (devPath.Length > param.DeviceBasePath.Length)
                        {
                            devSubPath = devPath.Substring(param.DeviceBasePath.Length);
                            devSubPath = devSubPath.TrimStart('\\');
                        }
                    }

                    string folerPath = string.Empty;
                    if (!string.IsNullOrEmpty(devSubPath))
                    {
                        folerPath = Path.GetDirectoryName(devSubPath);
                    }

                    if (!string.IsNullOrEmpty(folerPath))
                    {
                        tempFolderPath = param.LocalFolderPath + "\\" + folerPath.TrimStart('\\');
                    }
                    else
                    {
                        tempFolderPath = param.LocalFolderPath;
                    }

                    string filename = tempFolderPath.TrimEnd('\\') + "\\" + Path.GetFileName(path);
                    
                    // Renames apply only when the ReName array matches DeviceFilePath in length;
                    // otherwise it is ignored and device names are kept.
                    if (param.ReName != null && param.ReName.Length == param.DeviceFilePath.Length)
                    {
                        filename = tempFolderPath.TrimEnd('\\') + "\\" + param.ReName[i];
                    }

                    // Targets that resolve outside LocalFolderPath, for example through a ".." in
                    // the relative folder or in a ReName entry, are skipped without any callback
                    // and reduce the remaining count.
                    if (!IsUnderFolder(tempFolderPath, param.LocalFolderPath) || !IsUnderFolder(filename, param.LocalFolderPath))
                    {
                        leftDevicerecentFileCount--;
                        continue;
                    }

                    // CreateDirectory also creates any missing parent folders.
                    if(!Directory.Exists(tempFolderPath)){
                        Directory.CreateDirectory(tempFolderPath);
                    }
                    
                    if (IsDisConnected)
                        return;

                    if (!File.Exists(filename))
                    {
                        if (!existFileFlag)
                        {
                            if (isTransferOnly)
                            {
                                provider.Title = string.Format(Res.MSG_TransferToPC2, AbbreviateDeviceName(conInfo.Parent.DisplayName), Path.GetFileName(filename));
                                this.DeviceCenter.PluginHost.ProgressManager.RegisterTask(provider);
                            }
                            existFileFlag = true;
                        }
                        // Unlike the DevFileInfo overload, this call passes the exclude-provider,
                        // force-add and music-player flags through to TransferToPCFunc.
                        TransferToPCFunc(param.ConInfo, path, filename, provider, param.Callback, isTransferOnly, false, false, excludeTaskProvider, isTransferAddPCLib, isTransferOnlyDupDecision, isMusicPlayer, leftDevicerecentFileCount);
                        if (provider.TransferInfo.FileJobList.Count <= 0)
                        {
                            existFileFlag = false;
                            job = null;
                        }
                        else
                        {
                            job = provider.TransferInfo.FileJobList[provider.TransferInfo.FileJobList.Count - 1];
                        }

                        continue;
                    }

                    if (PopupDuplicateMessageBox(filename, type, isTransferAddPCLibOnly, ref isOverWriteAll, ref isSkipAll))
                    {
                        if (IsDisConnected)
                            return;

                        if (!existFileFlag)
                        {
                            if (isTransferOnly)
                            {
                                provider.Title = string.Format(Res.MSG_TransferToPC2, AbbreviateDeviceName(conInfo.Parent.DisplayName), Path.GetFileName(filename));
                                this.DeviceCenter.PluginHost.ProgressManager.RegisterTask(provider);
                            }
                            existFileFlag = true;
                        }

                        File.Delete(filename);

                        TransferToPCFunc(param.ConInfo, path, filename, provider, param.Callback, isTransferOnly, false, false, excludeTaskProvider, isTransferAddPCLib, isTransferOnlyDupDecision, isMusicPlayer, leftDevicerecentFileCount);

                        if (provider.TransferInfo.FileJobList.Count <= 0)
                        {
                            existFileFlag = false;
                            job = null;
                        }
                        else
                        {
                            job = provider.TransferInfo.FileJobList[provider.TransferInfo.FileJobList.Count - 1];
                        }
                    }
                    else
                    {
                        if (IsDisConnected)
                            return;
                        // Here ForceExecuteAddToPCLib is set whenever an existing file is handed
                        // to the library, not only when a force flag asks for it.
                        if (!isTransferOnlyDupDecision)
                        {
                            if (isTransferOnly)
                            {
                                EMediaType mediaType = FileService.FileFormatManager.RetrieveFileMediaType(filename);
                                if ((mediaType & EMediaType.MEDIA_TYPE_PHOTO) == EMediaType.MEDIA_TYPE_PHOTO
                                 || (mediaType & EMediaType.MEDIA_TYPE_MUSIC) == EMediaType.MEDIA_TYPE_MUSIC
                                 || (mediaType & EMediaType.MEDIA_TYPE_VIDEO) == EMediaType.MEDIA_TYPE_VIDEO
                                 || (mediaType & EMediaType.MEDIA_TYPE_EBOOK) == EMediaType.MEDIA_TYPE_EBOOK)
                                {
                                    this.DeviceCenter.AddImortablePCLibraryFile(filename, mediaType);
                                    isTransfer=true;
                                    // PC에는 동일한 파일이 존재하나, 단말에서만 이전한 경우 addpclib이 실행되지 않아서, 임시 폴더에 파일이 남아있게 됨.
                                    provider.TransferInfo.ForceExecuteAddToPCLib = true;
                                }
                            }
                        }
                        if (existFileFlag)
                        {
                            provider.TransferInfo.CurrentProgressCount++;
                            provider.TransferInfo.SuccessCount++;

                            provider.UnitFormat = "  " + provider.TransferInfo.GetCurrentCount() + "/" + provider.TransferInfo.TotalCount;
                            provider.Current = ((provider.TransferInfo.GetCurrentCount()) * 100) / provider.TransferInfo.TotalCount;

                            if (provider.TransferInfo.FileJobList.Count == 0 && provider.TransferInfo.CurrentProgressCount == (provider.TransferInfo.TotalProgressCount + provider.TransferInfo.IgnoreCount))
                            {
                                FileInfo_ finfo = new FileInfo_(job.DstConnection, job.TargetPath, string.Empty, string.Empty, job.TargetFileSize, DateTime.Now, DateTime.Now, false);

                                JobEventArgs jobargs = new JobEventArgs(new JobInfo(DeviceJobState.ERROR, DeviceJobError.SUCCESS, string.Empty, string.Empty, 0, string.Empty));

                                if (TreatTransferError(job, finfo, provider, CallError.NONE, jobargs, conInfo, param.Callback))
                                {
                                    continue;
                                }

                                if (isTransfer && this.DeviceCenter != null && this.DeviceCenter.IsStartToPCLibThread && !IsDisConnected)
                                {
                                    this.DeviceCenter.ExecuteAddToPCLibrary();
                                }
                                return;
                            }
                            continue;
                        }
                        leftDevicerecentFileCount--;
                    }
                }

                if (!existFileFlag)
                {
                    if (param.Callback != null)
                    {
                        param.Callback(new CallbackInfo(CallError.UNKNOWN_ERROR, CallStatus.UNKNOWN_ERROR, "Duplicated End", 100F, 100F, null, provider));
                    }
                    provider.Abort();
                    provider.Aborted -= new Action<ITaskProvider>(provider_Aborted);
                    provider.TransferInfo = null;
                    provider = null;

                    if (isTransfer && this.DeviceCenter != null && this.DeviceCenter.IsStartToPCLibThread && !IsDisConnected)
                    {
                        this.DeviceCenter.ExecuteAddToPCLibrary();
                    }
                    return;
                }

                // With EXCLUDE_TASKPROVIDER set, the provider is not handed to
                // DisUseTaskProviderBegin either.
                if (!isTransferOnly && !excludeTaskProvider)
                {
                    DisUseTaskProviderBegin(provider);
                }
            }
            catch (Exception e)
            {
                if (param.Callback != null)
                {
                    param.Callback(new CallbackInfo(CallError.FILE_NOT_FOUND_ERROR, CallStatus.UNKNOWN_ERROR, e.Message, 0F, 0F, null, provider));
                }
            }
        }

        /// <summary>
        /// Both sides are made absolute with a trailing backslash before comparing, so "C:\Out"
        /// does not accept "C:\Outer\a" ("C:\Outer\a\" does not start with "C:\Out\"). The
        /// comparison ignores case, and relative inputs resolve against the current directory.
        /// </summary>
        private static bool IsUnderFolder(string path, string folderPath)
        {
            string basePath = Path.GetFullPath((folderPath ?? string.Empty).TrimEnd('\\') + "\\");
            string fullPath = Path.GetFullPath(path.TrimEnd('\\') + "\\");
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Builds the device path of the job's source file, taken from ParameterList[1]. It gives
        /// an empty string for a null job, a list with fewer than two entries, or an entry that is
        /// not an IFile_.
        /// </summary>
        private string ConvertPUOIDToSendType(IFileJob_ job)
        {
            string devicePath = string.Empty;

            if (job == null)
            {
                return devicePath;
            }

            if (job.ParameterList != null && job.ParameterList.Count > 1)
            {
                IFile_ srcDev = job.ParameterList[1] as IFile_; // 원본
                devicePath = ConvertPUOIDToSendType(srcDev);
            }

            return devicePath;
        }

        /// <summary>
        /// In accessory mode with a PUOID, the path is "[PUOID]" followed by the PUOID and
        /// FullName; otherwise it is FullName. A null file gives an empty string.
        /// </summary>
        private string ConvertPUOIDToSendType(IFile_ job)
        {
            string devicePath = string.Empty;

            if (job != null)
            {
                if (job.Connection.ConnectionMode == ConnectionMode.ACCESSORY && !string.IsNullOrEmpty(job.PUOID))
                {
                    devicePath = string.Format("[PUOID]{0}{1}", job.PUOID, job.FullName);
                }
                else {
                    devicePath = job.FullName;
                }
            }
            return devicePath;
        }


        /// <summary>
        /// Lists playlists on the first connection that is an IDeviceConnection, can be browsed and
        /// reports INTERNAL volume info, then stops. If no connection qualifies, nothing is listed
        /// and no callback is made.
        /// </summary>
        public void ListPlaylist(EContentsType type, ExecCallback callback)
        {
            try
            {
                for (int i = 0; i < this.Device.DeviceConnectionList.Count; i++)
                {
                    IDeviceConnection conInfo = this.Device.DeviceConnectionList[i] as IDeviceConnection;
                    if (conInfo != null && conInfo.CanBeBrowsed && conInfo.VolumeInfo==VolumeInfo.INTERNAL)
                    {
                        ListPlaylist(conInfo, callback);
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are only traced, never passed to the callback.
                Trace.WriteLine("errMsg : " + e.Message);
            }
        }
    }
}
