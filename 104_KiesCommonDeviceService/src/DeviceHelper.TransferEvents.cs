/*
 * Reacts to events from file-transfer jobs on a connected device: a task provider being aborted,
 * per-file progress, and a target file being created. It also has helpers for localized titles,
 * remaining-job counts, choosing a job's connection, disconnection checks, local file deletion and
 * failure/success logging. Each job carries its FileTaskProvider and an optional ExecCallback in
 * TemporaryDic under "provider" and "callback". The handlers read these entries to update the
 * provider's Title, UnitFormat and Current, to report status through the callback, and then to
 * update the file cache and raise FileEvent. On abort, the title is set at once and the rest of
 * the cleanup is queued on the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.DeviceManagement;
using Kies.Common.DeviceServiceLib.FileService;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.DeviceServiceLib.Interface.FileService;
using Kies.Common.DeviceServiceLib.Util;
using Kies.Common.Util;
using Kies.Interface;
using Kies.Interface.Device;
using Kies.Interface.MainUI;
using Kies.Interface.Multimedia;
using Kies.Interface.Util;
using Kies.Locale.Resources;
using Kies.UI.Dialogs;
using Kies.Common.Multimedia;
using DeviceJobEventArgs = Kies.Interface.Device.JobEventArgs;

namespace Kies.Common.DeviceService
{
    public partial class DeviceHelper : IDeviceHelper
    {
        /// <summary>
        /// Handles the Aborted event of a FileTaskProvider; other provider types are ignored.
        /// Unsubscribing right after setting TaskCanceled means this handler runs at most once for
        /// each subscription.
        /// </summary>
        private void provider_Aborted(ITaskProvider obj)
        {
            FileTaskProvider provider = obj as FileTaskProvider;
            if (provider == null)
                return;

            provider.TaskCanceled = true;
            provider.Aborted -= provider_Aborted;

            // The title is only rewritten when at least one job exists, because the to-PC message
            // needs the first job's source file name.
            if (provider.TransferInfo != null && provider.TransferInfo.FileJobList.Count > 0)
            {
                var fileJob = provider.TransferInfo.FileJobList[0];
                // A null Device means the device is gone, so the disconnected message takes
                // precedence over the direction-specific cancel texts.
                if (Device == null)
                {
                    provider.Title = string.Format(Res.MSG_DeviceDisconnected, AbbreviateDeviceName(DeviceName));
                }
                else
                {
                    // Device-to-device titles pass the Con display name first and the Src display
                    // name second, without abbreviation, unlike the progress handler.
                    if (provider.DeviceToDevice)
                        provider.Title = string.Format(DeviceToDeviceTaskMsg(provider.TransferInfo.Type, DeviceToDeviceMsgType.Canceled), provider.Con.Parent.DisplayName, provider.Src.Parent.DisplayName);
                    else if (provider.ToPC)
                        provider.Title = string.Format(Res.MSG_TransferToPCCancel2, AbbreviateDeviceName(DeviceName), System.IO.Path.GetFileName(fileJob.SourcePath));
                    else
                        provider.Title = string.Format(Res.MSG_CancelTransfer2, AbbreviateDeviceName(DeviceName));

                }
            }

            // The rest of the cleanup is posted at Normal priority to the current thread's
            // dispatcher, so it runs after this handler returns and sees the title set above.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Normal,
                (Action)(() =>
                {
                    // With no TransferInfo nothing below runs, so ProviderAborted stays unset and
                    // no callback or FileEvent is raised.
                    if (provider.TransferInfo != null)
                    {
                        if (provider.DeviceToDevice && provider.TransferInfo != null && provider.TransferInfo.FileJobList.Count > 0)
                        {
                            // A job that has a SrcConnection counts for the source side. Only jobs
                            // without one but with a DstConnection count for the destination side.
                            // Example: two jobs with sources and one with only a destination
                            // cancel 2 FILE operations on the source parent and 1 on the
                            // destination parent. The last connection seen on each side is the one
                            // used.
                            int src = 0, dst = 0;
                            IDeviceConnectionInfo srcConnection = null;
                            IDeviceConnectionInfo dstConnection = null;
                            for (int i = 0; i < provider.TransferInfo.FileJobList.Count; i++)
                            {
                                IFileJob_ fileJob = provider.TransferInfo.FileJobList[i];
                                if (fileJob != null)
                                {
                                    if (fileJob.SrcConnection != null)
                                    {
                                        srcConnection = fileJob.SrcConnection;
                                        src++;
                                    }
                                    else if (fileJob.DstConnection != null)
                                    {
                                        dstConnection = fileJob.DstConnection;
                                        dst++;
                                    }
                                }
                            }
                            if (srcConnection != null && srcConnection.Parent != null && src > 0)
                            {
                                srcConnection.Parent.CancelOperation(DeviceOperation.FILE, src);
                            }
                            if (dstConnection != null && dstConnection.Parent != null && dst > 0)
                            {
                                dstConnection.Parent.CancelOperation(DeviceOperation.FILE, dst);
                            }
                        }
                        else if (Device != null)
                        {
                            // For transfers that are not device-to-device, this helper's device
                            // cancels as many FILE operations as RemainedProviderCount estimates
                            // are still pending.
                            Device.CancelOperation(DeviceOperation.FILE, RemainedProviderCount(provider));
                        }

                        if (provider.TransferInfo.FileJobList.Count > 0)
                        {
                            // Set Status Cancel
                            CallStatus status = CallStatus.CANCEL;
                            // Only the first job's callback is told about the cancel. It reports
                            // CANCEL with error UNKNOWN and 100/100 progress, and passes
                            // "Disconnected" as the message when the helper is disconnected.
                            if (provider.TransferInfo.FileJobList[0].TemporaryDic.ContainsKey("callback"))
                            {
                                var cb = provider.TransferInfo.FileJobList[0].TemporaryDic["callback"] as ExecCallback;
                                if (cb != null)
                                {
                                    cb(new CallbackInfo(CallError.UNKNOWN, status, IsDisConnected ? "Disconnected" : "", 100, 100, null, provider));
                                }
                            }

                            if (FileEvent != null)
                            {
                                // A CANCEL event with a null FileInfo_ tells listeners the whole
                                // transfer stopped rather than one file.
                                FileEvent(this, new FileServiceEventArgs(EventMode.CANCEL, (FileInfo_)null));
                            }
                        }

                        // Jobs are walked from a snapshot array taken before the list is cleared
                        // further down.
                        FileJob_[] fileJobArray = new FileJob_[provider.TransferInfo.FileJobList.Count];
                        provider.TransferInfo.FileJobList.CopyTo(fileJobArray);

                        // Every job is canceled in this pass before any job is ended in the next
                        // one, which keeps Cancel ahead of End for all jobs.
                        for (int i = 0; i < fileJobArray.Length; i++)
                        {
                            IFileJob_ fileJob = fileJobArray[i];
                            if (fileJob != null)
                            {
                                fileJob.Cancel();

                                if (!provider.ToPC)
                                {
                                    // Uploads to a device may leave a half-written target, so its
                                    // cache entry is removed using the destination connection and
                                    // target path.
                                    var fileInfo = new FileInfo_(fileJob.DstConnection, fileJob.TargetPath, string.Empty, string.Empty, 0, DateTime.Now, DateTime.Now, true);
                                    fileInfo.SourcePath = fileJob.SourcePath;
                                    DeleteCacheFile(fileInfo, EMediaType.None, CompareDuplicateCache.Name);   // 생성하다 말았다면, 삭제.)
                                }
                            }
                        }

                        for (int i = 0; i < fileJobArray.Length; i++)
                        {
                            IFileJob_ fileJob = fileJobArray[i];
                            if (fileJob != null)
                            {
                                fileJob.End();
                            }
                        }

                        if (provider.TransferInfo.FileJobList.Count > 0)
                        {
                            var dstConnection = provider.TransferInfo.FileJobList[0].DstConnection;
                            // Signals the listed event kept for the first job's destination
                            // connection, if one is registered for it.
                            if (dstConnection != null && _dicListedEvent != null && _dicListedEvent.ContainsKey(dstConnection))
                            {
                                _dicListedEvent[dstConnection].Set();
                            }
                        }

                        // The job list is cleared and ProviderAborted is set only after every
                        // callback, event and job cleanup above has run.
                        provider.TransferInfo.FileJobList.Clear();
                        provider.ProviderAborted = true;

                        // Add-to-PC-library processing resumes only when its thread was already
                        // started and the device is still connected.
                        if (DeviceCenter != null && DeviceCenter.IsStartToPCLibThread && !IsDisConnected)
                        {
                            DeviceCenter.ExecuteAddToPCLibrary();
                        }
                    }
                }));
        }

        /// <summary>
        /// Estimates pending jobs as TotalCount minus GetCurrentCount, clamped to between 0 and the
        /// number of jobs in the list. Example: total 10, current 4, list of 3 gives 6, clamped to
        /// 3. Total 5 and current 7 give 0. A null provider or TransferInfo gives 0.
        /// </summary>
        private int RemainedProviderCount(FileTaskProvider provider)
        {
            if (provider == null || provider.TransferInfo == null)
            {
                return 0;
            }

            provider.TransferInfo.GetCurrentCount();
            int remainCount = provider.TransferInfo.TotalCount - provider.TransferInfo.GetCurrentCount();

            if (remainCount < 0)
            {
                remainCount = 0;
            }
            else if (remainCount > provider.TransferInfo.FileJobList.Count)
            {
                remainCount = provider.TransferInfo.FileJobList.Count;
            }

            return remainCount;
        }

        /// <summary>
        /// Returns the resource format string for a media type and message kind. Other media types
        /// (such as Ringtone or Unknown) give an empty string, so callers formatting it get an
        /// empty title.
        /// </summary>
        private string DeviceToDeviceTaskMsg(TransferInfo.MediaType mediaType, DeviceToDeviceMsgType msgType)
        {
            string title = string.Empty;

            switch (mediaType)
            {
                case TransferInfo.MediaType.Video:
                    if (msgType == DeviceToDeviceMsgType.Transfer)
                        title = Res.MSG_TransferVideoFromDeviceToDevice;
                    else if (msgType == DeviceToDeviceMsgType.Completed)
                        title = Res.MSG_CompleteTransferVideoFromDeviceToDevice;
                    else if (msgType == DeviceToDeviceMsgType.Canceled)
                        title = Res.MSG_CancelTransferVideoFromDeviceToDevice;
                    break;
                case TransferInfo.MediaType.Music:
                    if (msgType == DeviceToDeviceMsgType.Transfer)
                        title = Res.MSG_TransferMusicFromDeviceToDevice;
                    else if (msgType == DeviceToDeviceMsgType.Completed)
                        title = Res.MSG_CompleteTransferMusicFromDeviceToDevice;
                    else if (msgType == DeviceToDeviceMsgType.Canceled)
                        title = Res.MSG_CancelTransferMusicFromDeviceToDevice;
                    break;
                case TransferInfo.MediaType.Photo:
                    if (msgType == DeviceToDeviceMsgType.Transfer)
                        title = Res.MSG_TransferPhotoFromDeviceToDevice;
                    else if (msgType == DeviceToDeviceMsgType.Completed)
                        title = Res.MSG_CompleteTransferPhotoFromDeviceToDevice;
                    else if (msgType == DeviceToDeviceMsgType.Canceled)
                        title = Res.MSG_CancelTransferPhotoFromDeviceToDevice;
                    break;
                case TransferInfo.MediaType.Ebook:
                    if (msgType == DeviceToDeviceMsgType.Transfer)
                        title = Res.MSG_TransferEbookFromDeviceToDevice;
                    else if (msgType == DeviceToDeviceMsgType.Completed)
                        title = Res.MSG_CompleteTransferEbookFromDeviceToDevice;
                    else if (msgType == DeviceToDeviceMsgType.Canceled)
                        title = Res.MSG_CancelTransferEbookFromDeviceToDevice;
                    break;
            }
            return title;
        }

        /// <summary>
        /// Runs on every progress report of a job. It expects the sender to be a FileJob_ whose
        /// TemporaryDic holds the FileTaskProvider under "provider".
        /// </summary>
        private void Transfer_ProgressChanged(object sender, JobProgressEventArgs e)
        {
            FileJob_ fileJob = sender as FileJob_;

            FileTaskProvider provider = null;
            if (fileJob.TemporaryDic.ContainsKey("provider"))
            {
                provider = fileJob.TemporaryDic["provider"] as FileTaskProvider;
            }
            // Shows a one-based position: with 2 files counted and a total of 5 this gives "
            // 3/5". Jobs flagged IsIgnoreCount leave the counter unchanged.
            if (!fileJob.IsIgnoreCount)
                provider.UnitFormat = "  " + (provider.TransferInfo.GetCurrentCount() + 1).ToString() + "/" + provider.TransferInfo.TotalCount.ToString();

            fileJob.TargetFileSize = (ulong)e.ProgressInfo.Max;
            // Device-to-device and to-PC transfers get a title on each report; uploads to the
            // device keep their existing title.
            if (provider.DeviceToDevice)
                provider.Title = string.Format(DeviceToDeviceTaskMsg(provider.TransferInfo.Type, DeviceToDeviceMsgType.Transfer), AbbreviateDeviceName(provider.Con.Parent.DisplayName), AbbreviateDeviceName(provider.Src.Parent.DisplayName));
            else if (provider.ToPC)
                provider.Title = string.Format(Res.MSG_TransferToPC2, AbbreviateDeviceName(fileJob.SrcConnection.Parent.DisplayName), System.IO.Path.GetFileName(fileJob.SourcePath));

            fileJob.OldCurrent = e.ProgressInfo.Current;

            double currentItemProgress = 0;
            // A converted job is mapped onto the upper half of the range. At Current 0 it shows
            // 50, and at Current equal to Max it shows 100, the same as a plain job at its end.
            if (fileJob.IsConverted)
            {
                currentItemProgress = 50 + e.ProgressInfo.Current / e.ProgressInfo.Max * 100 / 2;
            }
            else
            {
                currentItemProgress = e.ProgressInfo.Current / e.ProgressInfo.Max * 100;
            }
            Trace.WriteLine("*********** Current : " + currentItemProgress);

            // Overall percent is (finished progress count × 100 + item percent) / total progress
            // count. Counted device-to-device jobs halve the item percent because this is only the
            // read half. Example: 1 of 4 done with the item at 50 gives 37, or 31 when halved.
            // Plugin transfers add IgnoreCount to the divisor.
            if (provider.DeviceToDevice && !fileJob.IsIgnoreCount)
            {   //Device to Device Transfer. (Read Part)
                if (provider.TransferInfo.TransferPlugin == false)
                    provider.Current = (int)((provider.TransferInfo.CurrentProgressCount * 100 + currentItemProgress / (double)2) / provider.TransferInfo.TotalProgressCount);
                else   //Device To Device Module Transfer. (Different progress weight. - Video, Audio, Photo, EBook)
                    provider.Current = (int)((provider.TransferInfo.CurrentProgressCount * 100 + currentItemProgress / (double)2) / (provider.TransferInfo.TotalProgressCount + provider.TransferInfo.IgnoreCount));
            }
            else
            {
                if (provider.TransferInfo.TransferPlugin == false)
                    provider.Current = (int)((provider.TransferInfo.CurrentProgressCount * 100 + currentItemProgress) / provider.TransferInfo.TotalProgressCount);
                else   //Device To Device Module Transfer. (Different progress weight. - Video, Audio, Photo, EBook)
                    provider.Current = (int)((provider.TransferInfo.CurrentProgressCount * 100 + currentItemProgress) / (provider.TransferInfo.TotalProgressCount + provider.TransferInfo.IgnoreCount));
            }

            // The callback gets the overall percent out of 100 and a FileInfo_ for the target. A
            // false return asks to stop, and Abort is posted to the dispatcher instead of being
            // called inside this handler.
            if (fileJob.TemporaryDic.ContainsKey("callback"))
            {
                var cb = fileJob.TemporaryDic["callback"] as ExecCallback;
                if (cb != null)
                {
                    CallError ce = e.JobInfo.Error == DeviceJobError.NO_ERROR ? CallError.NO_ERROR : CallError.UNKNOWN;
                    CallStatus cs = CallStatus.PROGRESS;
                    double cp = provider.Current;
                    var chi = new FileInfo_(fileJob.DstConnection, fileJob.TargetPath, string.Empty, string.Empty, 0, DateTime.Now, DateTime.Now, false);
                    if (!cb(new CallbackInfo(ce, cs, e.JobInfo.ErrorMessage, cp, 100, chi, provider)))
                    {
                        Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                        {
                            provider.Abort();
                        }));
                    }
                }
            }
        }

        /// <summary>
        /// Upload jobs report on their source connection and all other jobs on their destination
        /// connection. Returns null when that side has no connection.
        /// </summary>
        private IDeviceConnection GetTransferConnection(IFileJob_ fileJob)
        {
            IDeviceConnection deviceConnection = null;
            if (fileJob.IsUploadJob)
            {
                if (fileJob.SrcConnection != null)
                {
                    deviceConnection = fileJob.SrcConnection;
                }
            }
            else
            {
                if (fileJob.DstConnection != null)
                {
                    deviceConnection = fileJob.DstConnection;
                }
            }

            return deviceConnection;
        }

        /// <summary>
        /// Returns false for a null connection. For modes other than PHONE and VIRTUAL, it returns
        /// true only after at least one failure, when the job error is DEVICE_DISCONNECTED, or when
        /// a USB link gives NO_RESPONSE_FROM_DEVICE and the memory probe shows no free space. For
        /// PHONE and VIRTUAL, it checks the mounted drive instead.
        /// </summary>
        private bool IsDeviceDisconnected(IDeviceConnection connection, DeviceJobEventArgs e, TransferInfo info)
        {
            bool isDisconnected = false;

            if (connection != null && connection.ConnectionMode != ConnectionMode.PHONE && connection.ConnectionMode != ConnectionMode.VIRTUAL)
            {
                // Call a device when being transfered
                if (info.FailCount > 0)
                {
                    if (e.JobInfo.Error == DeviceJobError.DEVICE_DISCONNECTED)
                    {
                        isDisconnected = true;
                    }
                    else if (e.JobInfo.Error == DeviceJobError.NO_RESPONSE_FROM_DEVICE)
                    {
                        // USB: Disconnect cable(O), Plug cable again(X)
                        if (connection.ConnectionMode == ConnectionMode.USB || connection.ConnectionMode == ConnectionMode.USB_BUILD_IN)
                        {
                            // Check a detail state to be disconnected
                            long total = 0, free = 0;
                            // Without a FileService no probe is possible, so the result stays
                            // false. A free size of zero or less is read as the device being gone.
                            if (FileService != null)
                            {
                                FileService.GetMemorySize(connection, ref total, ref free);
                                if (free <= 0)
                                {
                                    isDisconnected = true;
                                }
                            }
                        }
                    }
                }
            }
            else if (connection != null)
            {
                if (connection.ConnectionMode == ConnectionMode.PHONE || connection.ConnectionMode == ConnectionMode.VIRTUAL)
                {
                    // Check whether a mounted drive is removed
                    if (!IsDriveReady(connection))
                    {
                        isDisconnected = true;
                        // When the drive is no longer ready, this helper is disposed before the
                        // method returns true.
                        Dispose();
                    }
                }
            }

            return isDisconnected;
        }

        /// <summary>
        /// Only IOException is caught and logged; other exceptions from File.Delete reach the
        /// caller.
        /// </summary>
        private void DeleteLocalFile(string filePath)
        {
            try
            {
                System.IO.File.Delete(filePath);
            }
            catch(System.IO.IOException e)
            {
                OBRARENLogger.Log(e.Message);
            }
            
        }

        /// <summary>
        /// Lets another helper report a file that arrived on this helper's device. It is used by
        /// Transfer_Created for device-to-device copies. With no FileEvent subscriber, the cache is
        /// not updated either.
        /// </summary>
        public void FileEventFromOutSide(object sender, FileServiceEventArgs arg)
        {
            if (FileEvent != null)
            {
                AddCacheFile(arg.FileInfo);
                FileEvent(sender, arg);
            }
        }

        /// <summary>
        /// Runs when a job has finished creating its target file, or has rolled it back. It reports
        /// the result to the callback and then updates the cache and FileEvent.
        /// </summary>
        private void Transfer_Created(object sender, FileEventArgs e)
        {
            FileJob_ fileJob = sender as FileJob_;

            FileTaskProvider provider = null;
            if (fileJob.TemporaryDic.ContainsKey("provider"))
            {
                provider = fileJob.TemporaryDic["provider"] as FileTaskProvider;
            }

            // Sets target file information into parameter.
            if (fileJob.ParameterList != null && fileJob.ParameterList.Count > 1)
            {
                IFile_ file = fileJob.ParameterList[1] as IFile_;
                if (file != null)
                {
                    file.PUOID = e.File.PUOID;
                }
            }

            FileInfo_ fileInfo = new FileInfo_(fileJob.DstConnection, e.File.FullName, e.File.PUOID, e.File.ObjectID, e.File.Size, e.File.CreatedTime, e.File.ModifiedTime, e.File.IsDirectory);
            fileInfo.SourcePath = fileJob.SourcePath;

            if (e.File.MetaDataInfo != null)
                fileInfo.MetaDataInfo = e.File.MetaDataInfo;

            // Any leftover copy with the same file name in the temp rename/convert folder is
            // removed once the target exists.
            string tempFolder = System.IO.Path.GetTempPath() + "tempChangeFileNameConvert\\";
            // remove temp file
            if (File.Exists(tempFolder + e.File.Name))
            {
                DeleteLocalFile(tempFolder + e.File.Name);
            }

            // WRITE_PROTECTION_ENABLED is reported as full storage and FILE_TRANSFER_UNAVAILABLE
            // as denied by the model; any other error becomes UNKNOWN.
            CallError callbackError;
            if (e.JobInfo.Error == DeviceJobError.NO_ERROR)
                callbackError = CallError.NO_ERROR;
            else if (e.JobInfo.Error == DeviceJobError.WRITE_PROTECTION_ENABLED)
                callbackError = CallError.ERR_FULL_STORAGE;
            else if (e.JobInfo.Error == DeviceJobError.FILE_TRANSFER_UNAVAILABLE)
                callbackError = CallError.ERR_DENIED_FROM_MODEL;
            else
                callbackError = CallError.UNKNOWN;

            if (fileJob.TemporaryDic.ContainsKey("callback"))
            {
                var cb = fileJob.TemporaryDic["callback"] as ExecCallback;
                if (cb != null)
                {
                    // The callback fires whatever the error is. A rollback reports CANCEL with no
                    // file, and anything else reports COMPLETE with the new file's info, even on
                    // error.
                    if (e.JobInfo.State == DeviceJobState.ROLLBACK)
                    {
                        CallStatus callbackStatus = CallStatus.CANCEL;
                        cb(new CallbackInfo(callbackError, callbackStatus, e.JobInfo.ErrorMessage, 100, 100, null, provider));
                    }
                    else
                    {
                        CallStatus callbackStatus = CallStatus.COMPLETE;
                        cb(new CallbackInfo(callbackError, callbackStatus, e.JobInfo.ErrorMessage, 100, 100, fileInfo, provider));
                    }
                    
                }
            }

            // Cache updates and events happen only on NO_ERROR. A device-to-device copy goes to
            // the destination device's helper, which caches it there and raises its own event;
            // this helper's cache is left as it is.
            if (e.JobInfo.Error == DeviceJobError.NO_ERROR)
            {
                bool isDeviceToDevice = false;
                if (provider != null)
                    isDeviceToDevice = provider.DeviceToDevice;
                if (isDeviceToDevice)
                {
                    IDeviceHelper hepler = this.DeviceCenter.GetDeviceHelper(fileJob.DstConnection.Parent);
                    if (hepler != null)
                        hepler.FileEventFromOutSide(this, new FileServiceEventArgs(e.JobInfo.State == DeviceJobState.ROLLBACK ? EventMode.CANCEL : EventMode.ADD, fileInfo));
                }
                else
                {
                    // The file is cached even when FileVisibility is false; only the event is
                    // suppressed.
                    AddCacheFile(fileInfo);
                    if (FileEvent != null && fileJob.FileVisibility)
                    {
                        // Backup-and-restore jobs raise REBUILD and return before the ADD or
                        // CANCEL event.
                        if ((fileJob.IsBnRCalled))
                        {
                            FileEvent(this, new FileServiceEventArgs(EventMode.REBUILD, fileInfo));
                            return;
                        }
                        FileEvent(this, new FileServiceEventArgs(e.JobInfo.State == DeviceJobState.ROLLBACK ? EventMode.CANCEL : EventMode.ADD, fileInfo));
                    }
                }
            }
        }
        /// <summary>
        /// Writes a CRM action only on failure, meaning an error that is not a rollback and
        /// IsSuccessCRM is false. Otherwise it handles a canceled conversion or logs a successful
        /// app package install to the device.
        /// </summary>
        private void WriteCRMLog(IFileJob_ fileJob, FileInfo_ fileInfo, FileTaskProvider provider, CallError error, JobInfo jobInfo, DeviceConnectMode deviceConMode, bool IsSuccessCRM)
        {
            OBRARENLogger.OutputDebugString("[jdoe]<DH> WriteCRMLog(+)");
            bool isAppProject = false;

            // Package extensions are compared in lower case, so ".APK" also counts as an app.
            string ext = System.IO.Path.GetExtension(fileInfo.SourcePath).ToLowerInvariant();

            if (ext == ".cab" || ext == ".oap" || ext == ".wgt" || ext == ".apk")
            {
                isAppProject = true;
            }
            if (error != CallError.NO_ERROR && !IsSuccessCRM && jobInfo.State != DeviceJobState.ROLLBACK)
            {
                string actionLog = string.Empty;
                if (!fileJob.IsBnRCalled && !fileJob.DisableCRMLog)
                {
                    string errorCode = jobInfo.Error.ToString();
                    string errorMsg = jobInfo.ErrorMessage;

                    // CRM error handling: an incoming call uses CRMErrorMessage. An in-call error
                    // in PC sync mode shows a notice on the UI dispatcher and logs the code in
                    // hex, for example 255 as "FF". Any other positive CRMError logs the hex code
                    // and its message with CRLF removed.
                    if (jobInfo.CRMError == (int)KiesErrorCode.KIES_MSGERR_INCOMMING_CALLED)
                    {
                        errorMsg = jobInfo.CRMErrorMessage;
                    }
                    else if (jobInfo.CRMError == (int)KiesErrorCode.KIES_MSGERR_IN_CALLING)
                    {
                        if (deviceConMode == DeviceConnectMode.PC_SYNC_MODE)
                        {
                            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(delegate()
                            {
                                KiesMessageBox.Show(Res.MSG_IncommingCalled1 + "\r\n" + Res.MSG_FWU_Complete_Desc4, Res.MNU_Notice);
                            }));

                            errorCode = jobInfo.CRMError.ToString("X");
                            errorMsg = Res.MSG_IncommingCalled1;
                        }
                    }
                    else if (jobInfo.CRMError > (uint)KiesErrorCode.NO_ERROR)
                    {
                        errorCode = jobInfo.CRMError.ToString("X");
                        errorMsg = jobInfo.CRMErrorMessage.Replace("\r\n", "");
                    }

                    // Music and Ringtone share one log text. For Unknown, only app packages sent
                    // to the device are logged, under the app-store category. Other media types
                    // write no log.
                    switch (provider.TransferInfo.Type)
                    {
                        case TransferInfo.MediaType.Music:
                        case TransferInfo.MediaType.Ringtone:
                            if (provider.ToPC)
                            {
                                actionLog = String.Format("DeviceTransfer - TransferToPC[Music] Err:[{0}] ErrMsg:{1} Model:{2}-{3}", errorCode, errorMsg, this.Device.ModelName, fileJob.SrcConnection != null ? fileJob.SrcConnection.ConnectionMode.ToString() : string.Empty);
                            }
                            else
                            {
                                actionLog = String.Format("DeviceTransfer - TransferToDevice[Music] Err:[{0}] ErrMsg:{1} Model:{2}", errorCode, errorMsg, this.Device.ModelName, fileJob.DstConnection != null ? fileJob.DstConnection.ConnectionMode.ToString() : string.Empty);
                            }
                            this.DeviceCenter.PluginHost.CRMManager.AddAction(CRM_Category.UX_CLICK_ACTION, MainAction.FILE, actionLog, true);
                            break;

                        case TransferInfo.MediaType.Photo:
                            if (provider.ToPC)
                            {
                                actionLog = String.Format("DeviceTransfer - TransferToPC[Photo] Err:[{0}] ErrMsg:{1} Model:{2}-{3}", errorCode, errorMsg, this.Device.ModelName, fileJob.SrcConnection != null ? fileJob.SrcConnection.ConnectionMode.ToString() : string.Empty);
                            }
                            else
                            {
                                actionLog = String.Format("DeviceTransfer - TransferToDevice[Photo] Err:[{0}] ErrMsg:{1} Model:{2}-{3}", errorCode, errorMsg, this.Device.ModelName, fileJob.DstConnection != null ? fileJob.DstConnection.ConnectionMode.ToString() : string.Empty);
                            }
                            this.DeviceCenter.PluginHost.CRMManager.AddAction(CRM_Category.UX_CLICK_ACTION, MainAction.FILE, actionLog, true);
                            break;

                        case TransferInfo.MediaType.Video:
                            if (provider.ToPC)
                            {
                                actionLog = String.Format("DeviceTransfer - TransferToPC[Video] Err:[{0}] ErrMsg:{1} Model:{2}-{3}", errorCode, errorMsg, this.Device.ModelName, fileJob.SrcConnection != null ? fileJob.SrcConnection.ConnectionMode.ToString() : string.Empty);
                            }
                            else
                            {
                                actionLog = String.Format("DeviceTransfer - TransferToDevice[Video] Err:[{0}] ErrMsg:{1} Model:{2}-{3}", errorCode, errorMsg, this.Device.ModelName, fileJob.DstConnection != null ? fileJob.DstConnection.ConnectionMode.ToString() : string.Empty);
                            }
                            this.DeviceCenter.PluginHost.CRMManager.AddAction(CRM_Category.UX_CLICK_ACTION, MainAction.FILE, actionLog, true);
                            break;

                        case TransferInfo.MediaType.Unknown:
                            {
                                if (isAppProject && !provider.ToPC)
                                {
                                    this.DeviceCenter.PluginHost.CRMManager.AddAction(CRM_Category.APPSTORE_ACTION, AppStoreAction.KIES_INTERNAL_FILE_TRANSFER_FAIL, ext, true);
                                }
                                break;
                            }

                    }
                }

                // The partial target's cache entry is deleted for uploads even when logging was
                // skipped for backup-and-restore or DisableCRMLog jobs.
                if (!provider.ToPC)
                {
                    DeleteCacheFile(fileInfo, EMediaType.None, CompareDuplicateCache.Name);   // 생성하다 말았다면, 삭제. - Full Storage에서 오류가 남.
                }
            }
            else
            {
                // This branch also covers successful jobs, rollbacks and IsSuccessCRM. A
                // description of exactly "convert canceled" only drops the cache entry and
                // returns.
                if (jobInfo.Description.Equals("convert canceled"))
                {
                    DeleteCacheFile(fileInfo, EMediaType.None, CompareDuplicateCache.Name);   // 생성하다 말았다면, 삭제.
                    return;
                }
                else if (provider.TransferInfo.Type == TransferInfo.MediaType.Unknown && !fileJob.IsBnRCalled) // IsBnRCalled 인지 확인
                {
                    // The app-transfer success is logged only when the job state is COMPLETED, and
                    // never for backup-and-restore jobs.
                    if (isAppProject && !provider.ToPC && jobInfo.State == DeviceJobState.COMPLETED)
                        this.DeviceCenter.PluginHost.CRMManager.AddAction(CRM_Category.APPSTORE_ACTION, AppStoreAction.KIES_INTERNAL_FILE_TRANSFER, ext, true);
                }
            }
        }

    }
}
