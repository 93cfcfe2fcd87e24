/*
 * Finishes file transfer jobs and sets up new device-to-PC jobs. TransferToPCFunc creates a job,
 * stores the provider and callback in the job's TemporaryDic, subscribes Transfer_JobEnd, adds the
 * job to the provider's FileJobList and grows the provider's totals. When a job ends,
 * Transfer_JobEnd adds its outcome to the provider's TransferInfo counters, maps the job error to
 * a CallError and removes the job from FileJobList. When that list empties, it calls
 * TreatTransferError to show dialogs, write the CRM log and complete or abort the task.
 * ReleaseFileJobEvent then detaches the handlers. _dosirakErrorCnt is shared: Transfer_JobEnd
 * increments it and TreatTransferError consumes and resets it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Kies.Interface.Device;
using Kies.Interface.Multimedia;
using Kies.Interface.MainUI;
using Kies.UI.Dialogs;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Locale.Resources;
using Kies.Locale;
using Kies.Interface.Util;
using Kies.Common.DeviceServiceLib.Interface.FileService;
using Kies.Common.DeviceService;
using System.Security.Cryptography;
using System.Net.Cache;
using Kies.Common.Util;
using Kies.Common.DeviceServiceLib.FileService;




namespace Kies.Common.DeviceService
{
    public partial class DeviceHelper : IDeviceHelper
    {
        /// <summary>
        /// Records the provider's final success and failure totals as CRM actions, choosing the
        /// action by media type and direction. A count of zero adds no action. For example, 3
        /// successes and 0 failures to the PC writes only Music_Transfer_ToPCSuccess with "3".
        /// Media types other than Music, Ringtone, Photo and Video write nothing.
        /// </summary>
        private void WriteTransferCRMLog(FileTaskProvider provider)
        {
            OBRARENLogger.OutputDebugString("[dev]<DH> WriteTransferCRMLog(+)");
            switch (provider.TransferInfo.Type)
            {
                // Ringtone transfers fall through and are recorded under the same music actions.
                case TransferInfo.MediaType.Music:
                case TransferInfo.MediaType.Ringtone:
                    if (provider.ToPC)
                    {
                        // Music addToPCLibary
                        if (provider.TransferInfo.FailCount > 0)
                        {
                            DeviceCenter.PluginHost.CRMManager.AddAction(CRM_Category.CRM_188_Transfer, TransferAction.Music_Transfer_ToPCFail, provider.TransferInfo.FailCount.ToString(), true);
                        }

                        if (provider.TransferInfo.SuccessCount > 0)
                        {
                            DeviceCenter.PluginHost.CRMManager.AddAction(CRM_Category.CRM_188_Transfer, TransferAction.Music_Transfer_ToPCSuccess, provider.TransferInfo.SuccessCount.ToString(), true);
                        }
                    }
                    else // Music addToDevice
                    {
                        if (provider.TransferInfo.FailCount > 0)
                        {
                            DeviceCenter.PluginHost.CRMManager.AddAction(CRM_Category.CRM_188_Transfer, TransferAction.Music_Transfer_ToDeviceFail, provider.TransferInfo.FailCount.ToString(), true);
                        }

                        if (provider.TransferInfo.SuccessCount > 0)
                        {
                            DeviceCenter.PluginHost.CRMManager.AddAction(CRM_Category.CRM_188_Transfer, TransferAction.Music_Transfer_ToDeviceSuccess, provider.TransferInfo.SuccessCount.ToString(), true);
                        }
                    }
                    break;
                case TransferInfo.MediaType.Photo:
                    if (provider.ToPC)
                    {
                        // photo addToPCLibrary
                        if (provider.TransferInfo.FailCount > 0)
                        {
                            DeviceCenter.PluginHost.CRMManager.AddAction(CRM_Category.CRM_188_Transfer, TransferAction.Photo_Transfer_ToPCFail, provider.TransferInfo.FailCount.ToString(), true);
                        }

                        if (provider.TransferInfo.SuccessCount > 0)
                        {
                            DeviceCenter.PluginHost.CRMManager.AddAction(CRM_Category.CRM_188_Transfer, TransferAction.Photo_Transfer_ToPCSuccess, provider.TransferInfo.SuccessCount.ToString(), true);
                        }
                    }
                    else // photo addToDevice
                    {
                        if (provider.TransferInfo.FailCount > 0)
                        {
                            DeviceCenter.PluginHost.CRMManager.AddAction(CRM_Category.CRM_188_Transfer, TransferAction.Photo_Transfer_ToDeviceFail, provider.TransferInfo.FailCount.ToString(), true);
                        }

                        if (provider.TransferInfo.SuccessCount > 0)
                        {
                            DeviceCenter.PluginHost.CRMManager.AddAction(CRM_Category.CRM_188_Transfer, TransferAction.Photo_Transfer_ToDeviceSuccess, provider.TransferInfo.SuccessCount.ToString(), true);
                        }
                    }
                    break;
                // Video transfers are recorded under the Etc actions; there is no video-specific
                // action here.
                case TransferInfo.MediaType.Video:
                    if (provider.ToPC)
                    {
                        // etc addtoPC
                        if (provider.TransferInfo.FailCount > 0)
                        {
                            DeviceCenter.PluginHost.CRMManager.AddAction(CRM_Category.CRM_188_Transfer, TransferAction.Etc_Transfer_ToPCFail, provider.TransferInfo.FailCount.ToString(), true);
                        }

                        if (provider.TransferInfo.SuccessCount > 0)
                        {
                            DeviceCenter.PluginHost.CRMManager.AddAction(CRM_Category.CRM_188_Transfer, TransferAction.Etc_Transfer_ToPCSuccess, provider.TransferInfo.SuccessCount.ToString(), true);
                        }
                    }
                    else
                    {
                        // etc addtoDevive
                        if (provider.TransferInfo.FailCount > 0)
                        {
                            DeviceCenter.PluginHost.CRMManager.AddAction(CRM_Category.CRM_188_Transfer, TransferAction.Etc_Transfer_ToDeviceFail, provider.TransferInfo.FailCount.ToString(), true);
                        }

                        if (provider.TransferInfo.SuccessCount > 0)
                        {
                            DeviceCenter.PluginHost.CRMManager.AddAction(CRM_Category.CRM_188_Transfer, TransferAction.Etc_Transfer_ToDeviceSuccess, provider.TransferInfo.SuccessCount.ToString(), true);
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        #region treatError(오류 처리)
        /// <summary>
        /// Finalizes a provider after its last file job has ended; Transfer_JobEnd calls it only
        /// when FileJobList is empty, on success as well as on error. It returns false when
        /// IsDisConnected is set after the callback has run, and the caller then releases the job
        /// and stops. Otherwise it deregisters the task, sets the final title and completes or
        /// aborts the provider, then returns true.
        /// </summary>
        private bool TreatTransferError(Kies.Common.DeviceServiceLib.Interface.FileService.IFileJob_ fileJob, FileInfo_ fileInfo, FileTaskProvider provider, CallError error, JobEventArgs e, IDeviceConnection connection, ExecCallback callback)
        {
            OBRARENLogger.OutputDebugString("[dev]<DH> TreatTransferError(+)");
            // Stays empty when the connection or its parent is null; this name is used in titles
            // and in the disconnection dialog.
            string deviceDisplayName = "";
            if (connection != null && connection.Parent != null)
            {
                deviceDisplayName = connection.Parent.DisplayName;
            }
            // Turns off the battery level checking that TransferToPCFunc turned on when the job
            // was created.
            SetOperationBatteryLevelChecker(false, connection);
            // The counter is reset before the dialog is queued, so one dialog appears per finished
            // provider however many jobs reported the error. The dialog is queued on the
            // application dispatcher so that it runs on the UI thread.
            if (_dosirakErrorCnt > 0)
            {
                _dosirakErrorCnt = 0;
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                {
                    Kies.UI.Dialogs.KiesMessageBox.Show("인증되지 않은 번호입니다.\r\ndosirak 사이트에서 기기인증을 하신후 다시 시도하시기 바랍니다.", Kies.Locale.Resources.Res.MNU_Error, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                }));
            }
            else if (e.JobInfo.Error == DeviceJobError.DisableOperation && provider.TransferInfo.SuccessCount == 0 && e.JobInfo.Error == DeviceJobError.DisableOperation)
            {
                error = CallError.MessageBox_Disable_Operation;
            }

            // The dialog appears only when the job opts in and at least one file failed or lacked
            // space; NotSupportedCount alone never triggers it.
            if (fileJob.IsShowFailMsgBox && provider.TransferInfo.FailCount + provider.TransferInfo.NotEnoughCount > 0)
            {
                TreatErrorMsgBox(provider, e, connection, deviceDisplayName);
            }

            if (callback != null)
            {
                // The callback is invoked with CallStatus.Error whatever the outcome; the mapped
                // error, which is NoError on success, tells callers the result. Progress is
                // reported as 100 of 100.
                callback(new CallbackInfo(error, CallStatus.Error, e.JobInfo.ErrorMessage, 100, 100, fileInfo, provider, fileJob.SrcConnection));
            }

            // After a disconnection, the listing event, CRM log, task deregistration and title
            // update are all skipped.
            if (IsDisConnected)
            {
                return false;
            }

            // Announces ListingFinished for the triggering file only when the job is marked
            // visible.
            if (FileEvent != null && fileJob.FileVisibility)
            {
                FileEvent(this, new FileServiceEventArgs(EventMode.ListingFinished, fileInfo));
            }

            // Jobs started for backup and restore, or with CRM logging disabled, write no transfer
            // totals.
            if (!fileJob.IsBnRCalled && !fileJob.DisableCRMLog)
            {
                WriteTransferCRMLog(provider);
            }

            // Only device-bound transfers set the wait handle stored for this connection in
            // _dicListedEvent, and only if one is stored.
            if ((provider.ToPC == false) && (provider.DeviceToDevice == false))
            {
                if (_dicListedEvent.ContainsKey(connection))
                {
                    _dicListedEvent[connection].Set();
                }
            }

            // The provider leaves the progress manager and loses its Aborted handler before
            // Complete or Abort is called below.
            DeviceCenter.PluginHost.ProgressManager.DeRegisterTask(provider);
            provider.Aborted -= provider_Aborted;

            // On success, a device-to-device title names the destination device first and the
            // source device second. A PC-bound title names the source device and the file name of
            // the job that ended last.
            if (e.JobInfo.Error == DeviceJobError.NoError)
            {
                if (provider.DeviceToDevice)
                {
                    provider.Title = string.Format(DeviceToDeviceTaskMsg(provider.TransferInfo.Type, DeviceToDeviceMsgType.Completed), AbbreviateDeviceName(provider.Con.Parent.DisplayName), AbbreviateDeviceName(provider.Src.Parent.DisplayName));
                }
                else if (provider.ToPC)
                {
                    provider.Title = string.Format(Kies.Locale.Resources.Res.MSG_TransferToPCComplete2, AbbreviateDeviceName(fileJob.SrcConnection.Parent.DisplayName), Path.GetFileName(fileJob.SourcePath));
                }
                else
                {
                    provider.Title = string.Format(Kies.Locale.Resources.Res.MSG_ComleteTransfer2, AbbreviateDeviceName(deviceDisplayName));
                }
                ((ITaskProvider)provider).Complete();
            }
            else if (e.JobInfo.State != DeviceJobState.UserCanceled)
            {
                if (e.JobInfo.Error == DeviceJobError.FailToConvert)
                {
                    provider.Title = string.Format(Kies.Locale.Resources.Res.MSG_FileSizeExceed, AbbreviateDeviceName(deviceDisplayName));
                }
                else if (provider.DeviceToDevice)
                {
                    provider.Title = string.Format(DeviceToDeviceTaskMsg(provider.TransferInfo.Type, DeviceToDeviceMsgType.Canceled), AbbreviateDeviceName(provider.Con.Parent.DisplayName), AbbreviateDeviceName(provider.Src.Parent.DisplayName));
                }
                else if (provider.ToPC)
                {
                    provider.Title = string.Format(Res.MSG_TransferToPCFail, AbbreviateDeviceName(fileJob.SrcConnection.Parent.DisplayName), Path.GetFileName(fileJob.SourcePath));
                }
                else
                {
                    provider.Title = string.Format(Res.MSG_TransferStop2, AbbreviateDeviceName(deviceDisplayName));
                }
                ((ITaskProvider)provider).Abort();
            }
            else if (e.JobInfo.State == DeviceJobState.UserCanceled)
            {
                if (e.JobInfo.Description == "convert canceled")
                {
                    provider.Title = string.Format(Res.MSG_CancelTransfer2, AbbreviateDeviceName(DeviceName));
                    ((ITaskProvider)provider).Abort();
                }
            }
            return true;
        }

        /// <summary>
        /// Decides which dialog explains the failures. If IsDeviceDisconnected judges the device
        /// gone, it cancels pending operations and the device's remaining Transfer operations,
        /// shows the disconnection dialog and clears the current job tracking. Otherwise a dialog
        /// appears only when some files lacked space and the connection is still open.
        /// </summary>
        private void TreatErrorMsgBox(FileTaskProvider provider, JobEventArgs e, IDeviceConnection connection, string deviceDisplayName)
        {
            OBRARENLogger.OutputDebugString("[dev]<DH> TreatErrorMsgBox(+)");
            bool isDisConnected = IsDeviceDisconnected(connection, e, provider.TransferInfo);
            if (isDisConnected)
            {
                CancelOperations();
                // The device is told to cancel its Transfer operations, using the count returned
                // by RemainedProviderCount.
                connection.Parent.CancelOperation(DeviceOperation.Transfer, RemainedProviderCount(provider));
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() => { KiesMessageBox.Show(Kies.Locale.Resources.Res.MSG_DeviceDisconnect + "\r\n" + Kies.Locale.Resources.Res.MSG_DeviceDisconnect2, deviceDisplayName); }));
                // Clearing the current job tracking means nothing refers to the job that was
                // running when the device went away.
                _currentJobTask = "";
                _currentJob = null;
            }
            else
            {
                if (!isDisConnected)
                {
                    if (provider.TransferInfo.NotEnoughCount > 0)
                    {
                        // A connection that is closing or closed gets no dialog, only a debug log
                        // line.
                        if (connection.OpenState == OpenState.CloseStarted || connection.OpenState == OpenState.CloseCompleted)
                        {
                            OBRARENLogger.OutputDebugString("[dev] Connection closed! Do not shown any message");
                            return;
                        }
                        else
                        {
                            if (provider.TransferInfo.NotEnoughCount > 0)
                            {
                                // If nothing succeeded, a short notice is shown. Otherwise a
                                // summary gives the successful count against the total and the
                                // failed count.
                                if (provider.TransferInfo.SuccessCount == 0)
                                {
                                    Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                                    {
                                        Kies.UI.Dialogs.KiesMessageBox.Show(Kies.Locale.Resources.Res.MSG_MDGFileSizeInteralNoty1, Kies.Locale.Resources.Res.MNU_Notice, System.Windows.MessageBoxButton.OK);
                                    }));
                                }
                                else
                                {
                                    string mLan_Total = string.Empty;
                                    string mLan_Fail = string.Empty;

                                    // In the KR region, counts are formatted with N0 digit
                                    // grouping, so a TotalCount of 1200 becomes "1,200" before it
                                    // goes into MSG_Unit_Multi. A count of exactly 1 uses MSG_Unit
                                    // alone, with no number.
                                    if (DeviceCenter.PluginHost.EnvironVar.Region == "KR")
                                    {
                                        if (provider.TransferInfo.TotalCount == 1)
                                        {
                                            mLan_Total = Kies.Locale.Resources.Res.MSG_Unit; /*개*/
                                        }
                                        else
                                        {
                                            mLan_Total = String.Format(Kies.Locale.Resources.Res.MSG_Unit_Multi, String.Format("{0:N0}", provider.TransferInfo.TotalCount));
                                        }

                                        // The failed figure comes from GetFailedCount rather than
                                        // FailCount, so it may include more than plain failures.
                                        if (provider.TransferInfo.GetFailedCount() == 1)
                                        {
                                            mLan_Fail = Kies.Locale.Resources.Res.MSG_Unit; /*개*/
                                        }
                                        else
                                        {
                                            mLan_Fail = String.Format(Kies.Locale.Resources.Res.MSG_Unit_Multi, String.Format("{0:N0}", provider.TransferInfo.GetFailedCount()));
                                        }
                                        Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                                        {
                                            // The layout is the stop message, a blank line,
                                            // "success label:count/total unit", then
                                            // "cannot-transfer label:failed unit". With 3
                                            // successes out of 5, the second line reads the
                                            // success label, ":3/", then the MSG_Unit_Multi text
                                            // for 5.
                                            Kies.UI.Dialogs.KiesMessageBox.Show(String.Format("{0}\n\n{1}:{2}/{3}\n{4}:{5}",
                                            Kies.Locale.Resources.Res.MSG_StopFileTransport,
                                            Kies.Locale.Resources.Res.MNU_SuccessTransport,
                                            String.Format("{0:N0}", provider.TransferInfo.SuccessCount), mLan_Total,
                                            Kies.Locale.Resources.Res.MNU_CannotTransport, mLan_Fail),
                                            Kies.Locale.Resources.Res.MNU_Notice, System.Windows.MessageBoxButton.OK);
                                        }));
                                    }
                                    else
                                    {
                                        // Other regions build the same summary but pass the raw
                                        // integers, so there is no digit grouping.
                                        if (provider.TransferInfo.TotalCount == 1)
                                        {
                                            mLan_Total = Kies.Locale.Resources.Res.MSG_Unit; /*개*/
                                        }
                                        else
                                        {
                                            mLan_Total = String.Format(Kies.Locale.Resources.Res.MSG_Unit_Multi, provider.TransferInfo.TotalCount);
                                        }

                                        if (provider.TransferInfo.GetFailedCount() == 1)
                                        {
                                            mLan_Fail = Kies.Locale.Resources.Res.MSG_Unit; /*개*/
                                        }
                                        else
                                        {
                                            mLan_Fail = String.Format(Kies.Locale.Resources.Res.MSG_Unit_Multi, provider.TransferInfo.GetFailedCount());
                                        }

                                        Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                                        {
                                            Kies.UI.Dialogs.KiesMessageBox.Show(String.Format("{0}\n\n{1}:{2}/{3}\n{4}:{5}",
                                                Kies.Locale.Resources.Res.MSG_StopFileTransport,
                                                Kies.Locale.Resources.Res.MNU_SuccessTransport,
                                                provider.TransferInfo.SuccessCount, mLan_Total,
                                                Kies.Locale.Resources.Res.MNU_CannotTransport, mLan_Fail),
                                                Kies.Locale.Resources.Res.MNU_Notice, System.Windows.MessageBoxButton.OK);
                                        }));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region job end
        /// <summary>
        /// Handles JobEnd for each file job that TransferToPCFunc subscribed. It validates the job
        /// and provider, ends the device operation, updates the counters and UnitFormat, and queues
        /// PC-library files. It then removes the job from FileJobList, maps the error and invokes
        /// the per-job callback. When the provider's last job ends, it calls TreatTransferError.
        /// Finally it deletes temporary files for device-bound jobs and releases the job's
        /// handlers.
        /// </summary>
        private void Transfer_JobEnd(object sender, JobEventArgs e)
        {
            OBRARENLogger.OutputDebugString("[dev]<DH> >>>>> Transfer_JobEnd(+) <<<<<");
            bool success = false;
            // A sender that is not an IFileJob_ becomes null and causes an immediate return.
            Kies.Common.DeviceServiceLib.Interface.FileService.IFileJob_ fileJob = sender as Kies.Common.DeviceServiceLib.Interface.FileService.IFileJob_;
            bool isNeedAddToPCLibrary = false;
            if (fileJob == null || e.JobInfo == null)
            {
                OBRARENLogger.OutputDebugString("[dev]<DH> Transfer_JobEnd(-)[1] : fileJob, e.JobInfo => null");
                return;
            }
            var op = fileJob.OperationTarget;

            // Pairs with the StartOperation call made when the job was set up; a
            // MessageBoxDisableOperation error skips EndOperation.
            if (op != null && e.JobInfo.Error != DeviceJobError.MessageBoxDisableOperation)
            {
                op.EndOperation(DeviceOperation.Transfer, e.JobInfo.State);
            }
            FileTaskProvider provider = null;
            // The provider stored by TransferToPCFunc under "provider"; a missing key or another
            // type leaves it null and the method returns.
            if (fileJob.TemporaryDic.ContainsKey("provider"))
            {
                provider = fileJob.TemporaryDic["provider"] as FileTaskProvider;
            }
            if (provider == null || provider.TransferInfo == null)
            {
                OBRARENLogger.OutputDebugString("[dev]<DH> Transfer_JobEnd(-)[2] : provider, TransferInfo => null");
                return;
            }
            #region count

            // Device-to-device jobs for .smi files change no counter at all. Other files always
            // advance CurrentProgressCount, but their outcome is counted only when DstConnection
            // is set and IsIgnoreCount is true.
            if (provider.DeviceToDevice)
            {
                if (Path.GetExtension(fileJob.SourcePath).ToLower() != ".smi")
                {
                    provider.TransferInfo.CurrentProgressCount += 1;

                    if (fileJob.DstConnection != null && fileJob.IsIgnoreCount)
                    {
                        if (e.JobInfo.Error == DeviceJobError.NoError)
                        {
                            success = true;
                            provider.TransferInfo.SuccessCount += 1;
                        }
                        else if (e.JobInfo.Error == DeviceJobError.NotEnoughSpace)
                        {
                            provider.TransferInfo.NotEnoughCount += 1;
                        }
                        else if (e.JobInfo.Error == DeviceJobError.NoDeviceSupport)
                        {
                            provider.TransferInfo.NotSupportedCount += 1;
                        }
                        else if (e.JobInfo.Error == DeviceJobError.NoRightError)
                        {
                            // A NoRightError that is a user cancel is treated as success.
                            // SuccessCount grows only when the description is "convert canceled";
                            // any other NoRightError counts as a failure.
                            if (e.JobInfo.State == DeviceJobState.UserCanceled)
                            {
                                success = true;
                                if (e.JobInfo.Description == "convert canceled")
                                {
                                    provider.TransferInfo.SuccessCount += 1;
                                }
                            }
                            else
                            {
                                provider.TransferInfo.FailCount += 1;
                            }
                        }
                        else if (e.JobInfo.Error == DeviceJobError.MessageBoxDisableOperation)
                        {
                            success = true;
                        }
                        else if (e.JobInfo.Error == DeviceJobError.NotExist || e.JobInfo.Error == DeviceJobError.DeviceError)
                        {
                            provider.TransferInfo.FailCount += 1;
                        }
                        // UnitFormat holds two spaces, then "current/total", for example "  3/10"
                        // from GetCurrentCount and TotalCount.
                        provider.UnitFormat = "  " + provider.TransferInfo.GetCurrentCount() + "/" + provider.TransferInfo.TotalCount;
                    }
                    else
                    {
                        // When the outcome is not counted, the display shows the next index,
                        // current plus one, instead.
                        provider.UnitFormat = "  " + (provider.TransferInfo.GetCurrentCount() + 1) + "/" + provider.TransferInfo.TotalCount;
                    }
                }
            }
            else
            {
                // For other transfers, a job marked IsIgnoreCount changes no counter, but
                // UnitFormat is still refreshed below.
                if (fileJob.IsIgnoreCount == false)
                {
                    provider.TransferInfo.CurrentProgressCount += 1;

                    if (e.JobInfo.Error == DeviceJobError.NoError)
                    {
                        success = true;
                        provider.TransferInfo.SuccessCount += 1;
                        // Only successful PC-bound jobs flagged IsAddToPCLib are later offered to
                        // the PC library.
                        if (fileJob.IsAddToPCLib && provider.ToPC)
                        {
                            isNeedAddToPCLibrary = true;
                        }
                    }
                    else if (e.JobInfo.Error == DeviceJobError.NotEnoughSpace)
                    {
                        provider.TransferInfo.NotEnoughCount += 1;
                    }
                    else if (e.JobInfo.Error == DeviceJobError.NoDeviceSupport)
                    {
                        provider.TransferInfo.NotSupportedCount += 1;
                    }
                    else if (e.JobInfo.Error == DeviceJobError.NoRightError)
                    {
                        if (e.JobInfo.State == DeviceJobState.UserCanceled)
                        {
                            success = true;
                            if (e.JobInfo.Description == "convert canceled")
                            {
                                provider.TransferInfo.SuccessCount += 1;
                            }
                        }
                        else
                        {
                            provider.TransferInfo.FailCount += 1;
                        }
                    }
                    else if (e.JobInfo.Error == DeviceJobError.MessageBoxDisableOperation)
                    {
                        success = true;
                    }
                    else if (e.JobInfo.Error == DeviceJobError.NotExist || e.JobInfo.Error == DeviceJobError.DeviceError || e.JobInfo.Error == DeviceJobError.FailToConvert)
                    {
                        provider.TransferInfo.FailCount += 1;
                    }
                }

                provider.UnitFormat = "  " + provider.TransferInfo.GetCurrentCount() + "/" + provider.TransferInfo.TotalCount;
            }


            // This check happens after the counters have been updated, so the return leaves the
            // job in place and its handlers attached.
            if (provider.TransferInfo.FileJobList == null)
            {
                OBRARENLogger.OutputDebugString("[dev]<DH> Transfer_JobEnd(-)[3] : FileJobList => null");
                return;
            }
            #endregion

            // The media type is tested as flags, so a combined value passes if it contains Music,
            // Photo, Video or HandwritingMemo.
            if (isNeedAddToPCLibrary)
            {
                string targetPath = fileJob.TargetPath;
                Kies.Interface.Multimedia.EMediaType mType = FileService.FileFormatManager.RetrieveFileMediaType(targetPath);

                if (((mType & EMediaType.Music) == EMediaType.Music) ||
                    ((mType & EMediaType.Photo) == EMediaType.Photo) ||
                    ((mType & EMediaType.Video) == EMediaType.Video) ||
                    ((mType & EMediaType.HandwritingMemo) == EMediaType.HandwritingMemo))
                {
                    DeviceCenter.AddImortablePCLibraryFile(targetPath, mType);
                }
            }
            // Removing the job lets FileJobList.Count reach zero after the final job, which is
            // what gates TreatTransferError below.
            provider.TransferInfo.FileJobList.Remove(fileJob);

            // NoError maps to NoError, NotEnoughSpace to TargetMemoryFull and NotSupportedFile to
            // NotSupportedFile. Every other error stays Unknown and is logged.
            CallError error = CallError.Unknown;

            if (e.JobInfo.Error == DeviceJobError.NoError)
            {
                error = CallError.NoError;
            }
            else if (e.JobInfo.Error == DeviceJobError.NotEnoughSpace)
            {
                error = CallError.TargetMemoryFull;
            }
            else if (e.JobInfo.Error == DeviceJobError.NotSupportedFile)
            {
                error = CallError.NotSupportedFile;
            }
            else
            {
                OBRARENLogger.OutputDebugString(string.Format("[dev] There is a Unknown error : {0}", e.JobInfo.Error.ToString()));
            }

            // ConvertFile 등 file jobinfo 정보가 없는 경우가 있다. 
            FileInfo_ fileInfo = new FileInfo_(fileJob.DstConnection, fileJob.TargetPath, string.Empty, string.Empty, fileJob.TargetFileSize, DateTime.Now, DateTime.Now, false);
            // SourcePath is not a constructor argument, so it is assigned separately for the
            // callback and the CRM log.
            fileInfo.SourcePath = fileJob.SourcePath;

            ExecCallback callback = null;

            // The callback stored by TransferToPCFunc under "callback"; a null entry or another
            // type skips the callbacks.
            if (fileJob.TemporaryDic.ContainsKey("callback"))
            {
                callback = fileJob.TemporaryDic["callback"] as ExecCallback;
                if (callback != null)
                {
                    if (e.JobInfo == null)
                    {
                        OBRARENLogger.OutputDebugString("[dev]<DH> Transfer_JobEnd(-)[4] : e.JobInfo => null");
                        return;
                    }
                    if (e.JobInfo.State == DeviceJobState.UserCanceled && provider == null)
                    {
                        callback(new CallbackInfo(error, CallStatus.Canceled, e.JobInfo.ErrorMessage, 100, 100, null, provider));
                    }
                    
                    // TransferToPCFunc always leaves DstConnection null, so every PC-bound job
                    // reports CallStatus.End here. The provider's final job then also reports
                    // CallStatus.Error from TreatTransferError.
                    if (fileJob.DstConnection == null)
                    {
                        callback(new CallbackInfo(error, CallStatus.End, e.JobInfo.ErrorMessage, 100, 100, fileInfo, provider, fileJob.SrcConnection));
                    }
                }
            }



            // Counts ended jobs whose description is "dosirakError"; TreatTransferError shows one
            // dialog for them and resets the count.
            if (e.JobInfo.State == DeviceJobState.End)
            {
                if (e.JobInfo.Description != null && e.JobInfo.Description == "dosirakError")
                {
                    _dosirakErrorCnt++;
                }
            }
            // A missing connection or device parent stops processing here, before the CRM log and
            // before the handlers are released.
            IDeviceConnection connection = GetTransferConnection(fileJob);

            if ((connection == null) || (connection.Parent == null))
            {
                OBRARENLogger.OutputDebugString("[dev]<DH> Transfer_JobEnd(-)[5] : connection, connection.Parent => null");
                return;
            }

            if (DeviceCenter == null || DeviceCenter.PluginHost == null)
            {
                OBRARENLogger.OutputDebugString("[dev]<DH> Transfer_JobEnd(-)[6] : PluginHost => null");
                return;
            }

            // Writes the per-job CRM entry; the provider-wide totals are written later by
            // WriteTransferCRMLog.
            WriteCRMLog(fileJob, fileInfo, provider, error, e.JobInfo, connection.Parent.DeviceConnectionMode, success);

            // Without TransferPlugin, finalization runs as soon as FileJobList is empty. With
            // TransferPlugin it also needs CurrentProgressCount to equal TotalProgressCount plus
            // IgnoreCount. For example, a total of 4 with 1 ignored needs a progress count of 5.
            if (!provider.TransferInfo.TransferPlugin)
            {
                if (provider.TransferInfo.FileJobList.Count == 0)
                {
                    // A false return means the device was found disconnected, so the PC library
                    // update and temporary file deletion are skipped.
                    if (!TreatTransferError(fileJob, fileInfo, provider, error, e, connection, callback))
                    {
                        ReleaseFileJobEvent(fileJob);
                        return;
                    }

                    // Runs the PC library import once, after the final job, for the files added by
                    // AddImortablePCLibraryFile. Only the final job's own flag is checked here.
                    if (isNeedAddToPCLibrary && DeviceCenter != null)
                    {
                        DeviceCenter.ExecuteAddToPCLibrary();
                    }
                }
            }
            else
            {
                if (provider.TransferInfo.FileJobList.Count == 0 && provider.TransferInfo.CurrentProgressCount == provider.TransferInfo.TotalProgressCount + provider.TransferInfo.IgnoreCount)
                {
                    if (!TreatTransferError(fileJob, fileInfo, provider, error, e, connection, callback))
                    {
                        ReleaseFileJobEvent(fileJob);
                        return;
                    }

                    // In the plugin path, ForceExecuteAddToPCLib runs the import even when the
                    // final job itself added nothing.
                    if ((isNeedAddToPCLibrary || provider.TransferInfo.ForceExecuteAddToPCLib) && DeviceCenter != null)
                    {
                        DeviceCenter.ExecuteAddToPCLibrary();
                    }
                }
            }

            // Device-bound jobs delete the local .xml additional file created for rich music info,
            // and any converted copy, after the transfer.
            if (provider.ToPC == false)
            {
                if (connection.Parent.MusicInfo.isRichInfo && fileJob.IsAdditionalFile && Path.GetExtension(fileJob.SourcePath).ToLower() == ".xml")
                {
                    DeleteLocalFile(fileJob.SourcePath);
                }

                if (!string.IsNullOrEmpty(fileJob.ConvertedPath))
                {
                    try
                    {
                        // A failure to delete the converted copy is logged and not rethrown, so
                        // the handlers are still released below.
                        if (File.Exists(fileJob.ConvertedPath))
                        {
                            File.Delete(fileJob.ConvertedPath);
                        }
                    }
                    catch (Exception ex)
                    {
                        OBRARENLogger.OutputDebugString("[dev]<DH> Transfer_JobEnd cannot Delete converted file error => " + ex.Message);
                    }
                }
            }

            // Releasing the handlers here means this job raises no further events to this helper.
            ReleaseFileJobEvent(fileJob);
            OBRARENLogger.OutputDebugString("[dev]<DH> <<<<< Transfer_JobEnd(-) >>>>>");
        }

        /// <summary>
        /// Drops the provider and callback references held in TemporaryDic and detaches both
        /// handlers that TransferToPCFunc attached. A null job does nothing.
        /// </summary>
        private void ReleaseFileJobEvent(Kies.Common.DeviceServiceLib.Interface.FileService.IFileJob_ fileJob)
        {
            if (fileJob == null)
            {
                return;
            }
            fileJob.TemporaryDic.Clear();
            fileJob.ProgressChanged -= Transfer_ProgressChanged;
            fileJob.JobEnd -= Transfer_JobEnd;
            fileJob = null;
        }
        #endregion

        #region pc part(pc로 전송하는 경우)
        /// <summary>
        /// Paths longer than 256 characters are cut to 255 characters with the extension kept. A
        /// 300-character path ending ".mp3" becomes its first 251 characters plus ".mp3". A path of
        /// exactly 256 characters is left as it is.
        /// </summary>
        private string MakePcFullPath(string path)
        {
            string ext = Path.GetExtension(path);
            if (path.Length > 256) //foldurtype max path 
            {
                return path.Remove(255 - ext.Length) + ext;
            }
            return path;
        }

        /// <summary>
        /// Creates and registers one device-to-PC file job. It shortens the target path, lets
        /// FileService build the job, and stores the callback and provider for Transfer_JobEnd. It
        /// sets the job flags, subscribes the handlers, starts the device operation, adds the job
        /// to FileJobList and updates the totals. It enqueues the job only when asked to. A null
        /// FileService does nothing.
        /// </summary>
        private void TransferToPCFunc(IDeviceConnectionInfo conInfo, string devicePath, string localTargetPath, FileTaskProvider provider, ExecCallback callback, bool useTaskProvider, bool ignoreCount, bool IsBnR, bool useJobQueue, bool IsWifiAutoBackupCalled, bool disableAddToPCLib, bool disableCRMLog, int totalCnt)
        {
            IDeviceConnection con = conInfo as IDeviceConnection;
            if (FileService != null)
            {
                localTargetPath = MakePcFullPath(localTargetPath);
                IFile_ deviceFile = FileService.GetDeviceFile(con, devicePath);
                Kies.Common.DeviceServiceLib.Interface.FileService.IFileJob_ fileJob = new Common.DeviceServiceLib.FileService.FileJob_();

                // The checker is turned off again in TreatTransferError when the provider
                // finishes.
                SetOperationBatteryLevelChecker(true, conInfo);

                // The job is passed by ref, so FileService may replace the instance created above;
                // all settings below apply to the instance it leaves.
                FileService.TransferToPC(deviceFile, localTargetPath, ref fileJob);
                fileJob.TemporaryDic.Add("callback", callback);
                fileJob.TemporaryDic.Add("provider", provider);

                fileJob.OldCurrent = 0;

                fileJob.SourcePath = devicePath;
                fileJob.TargetPath = localTargetPath;
                // Marks the job as PC-bound.
                fileJob.IsUploadJob = true;
                fileJob.IsIgnoreCount = ignoreCount;
                fileJob.IsBnRCalled = IsBnR;
                fileJob.DisableCRMLog = disableCRMLog;
                // Library import is enabled for task-provider transfers that are not backup and
                // restore, and for automatic Wi-Fi backups. disableAddToPCLib always overrides it.
                // For example, useTaskProvider and IsBnR both true, without Wi-Fi backup, gives
                // false.
                if ((useTaskProvider && !IsBnR) || IsWifiAutoBackupCalled)
                {
                    fileJob.IsAddToPCLib = true;
                }
                else
                {
                    fileJob.IsAddToPCLib = false;
                }
                if (disableAddToPCLib)
                {
                    fileJob.IsAddToPCLib = false;
                }
                // .smi jobs get no progress handler and are never added to IgnoreCount.
                bool isSMI = Path.GetExtension(devicePath).ToLower() == ".smi" ? true : false;
                fileJob.JobTitle = provider.Title;
                if (!isSMI)
                   fileJob.ProgressChanged += new EventHandler<JobProgressEventArgs>(Transfer_ProgressChanged);

                fileJob.JobEnd += new EventHandler<JobEventArgs>(Transfer_JobEnd);
                // OperationTarget keeps this device so that Transfer_JobEnd can call the matching
                // EndOperation.
                con.Parent.StartOperation(DeviceOperation.Transfer);

                fileJob.OperationTarget = con.Parent;
                fileJob.SrcConnection = (Kies.Common.DeviceServiceLib.Interface.DeviceManagement.IDeviceConnection)conInfo;
                // A null destination is what makes Transfer_JobEnd send the per-job CallStatus.End
                // callback.
                fileJob.DstConnection = null;
                provider.TransferInfo.FileJobList.Add(fileJob);

                // A totalCnt of -1 means the totals grow by one per call, and TotalCount grows
                // only for counted jobs. Otherwise both totals are set to totalCnt on every call,
                // and each ignored non-.smi job raises IgnoreCount. For example, totalCnt 5 with 2
                // ignored jobs gives a plugin completion target of 7.
                if (totalCnt == -1)
                {
                    provider.TransferInfo.TotalProgressCount += 1;

                    if (!ignoreCount)
                    {
                        provider.TransferInfo.TotalCount += 1;
                    }
                }
                else
                {
                    provider.TransferInfo.TotalProgressCount = totalCnt;
                    provider.TransferInfo.TotalCount = totalCnt;
                    if (ignoreCount)
                    {
                        if (!isSMI)
                            provider.TransferInfo.IgnoreCount += 1;
                    }
                }

                // Without a task provider or the job queue, the job is not enqueued and this
                // method does not start it.
                if (useTaskProvider || useJobQueue)
                {
                    JobEnQueue(fileJob);
                }
            }
        }
        #endregion
    }
}
