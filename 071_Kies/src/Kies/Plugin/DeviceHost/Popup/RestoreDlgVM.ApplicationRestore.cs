/*
 * Restores the backed-up applications a user checked, one app at a time, as part of the restore
 * dialog's view model. It also maps backup index values to content types, releases the dialog's
 * resources on dispose and defines the nested data classes for backup files.
 * ApplicationRestoreStart collects the checked apps and subscribes RestoreApplicationEvent. Each
 * app is then copied to the device by TrnasferApplicationFileToDevice, installed there after
 * ApplicationTransferCallBack asks for it, and its copied file removed by DeleteApplication.
 * ApplicationDeleteCallBack then moves the shared index _numberOfApp on, starting the next app or
 * finishing the step. The shared state is checkApplicationInfoList, _numberOfApp and the failure
 * counters, and most steps are queued onto the WPF dispatcher.
 */
using Kies.Common.Util;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;
using Kies.Interface.Util;
using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.Plugin.DeviceHost.Popup;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Interop;
using System.Linq;

namespace Kies.Plugin.DeviceHost.Popup
{
    public partial class RestoreDlgVM : ViewModelBase, IShowLoadingAnimation
    {
        #region Function Part.

        /// <summary>
        /// Translates a BnRIndex value into the BackupRestoreItem with the same member name, one
        /// case per value; callers use it to turn an index into the content type the restore code
        /// reports on.
        /// </summary>
        internal static BackupRestoreItem GetBnRContentsByBnRIndex(BnRIndex index)
        {

            // Any index without a case, for example a value added to BnRIndex later, falls through
            // the default branch and returns None.
            BackupRestoreItem retvalue = BackupRestoreItem.None;

            switch (index)
            {
                case BnRIndex.Account:
                    retvalue = BackupRestoreItem.Account;
                    break;
                case BnRIndex.Application:
                    retvalue = BackupRestoreItem.Application;
                    break;
                case BnRIndex.Bookmark:
                    retvalue = BackupRestoreItem.Bookmark;
                    break;
                case BnRIndex.Calendar:
                    retvalue = BackupRestoreItem.Calendar;
                    break;
                case BnRIndex.Call:
                    retvalue = BackupRestoreItem.Call;
                    break;
                case BnRIndex.Configuration:
                    retvalue = BackupRestoreItem.Configuration;
                    break;
                case BnRIndex.DRM:
                    retvalue = BackupRestoreItem.DRM;
                    break;
                case BnRIndex.Email:
                    retvalue = BackupRestoreItem.Email;
                    break;
                case BnRIndex.Memo:
                    retvalue = BackupRestoreItem.Memo;
                    break;
                case BnRIndex.Message:
                    retvalue = BackupRestoreItem.Message;
                    break;
                case BnRIndex.Music:
                    retvalue = BackupRestoreItem.Music;
                    break;
                case BnRIndex.Navigation:
                    retvalue = BackupRestoreItem.Navigation;
                    break;
                case BnRIndex.Network:
                    retvalue = BackupRestoreItem.Network;
                    break;
                case BnRIndex.Others:
                    retvalue = BackupRestoreItem.Others;
                    break;
                case BnRIndex.Phonebook:
                    retvalue = BackupRestoreItem.Phonebook;
                    break;
                case BnRIndex.Photo:
                    retvalue = BackupRestoreItem.Photo;
                    break;
                case BnRIndex.Task:
                    retvalue = BackupRestoreItem.Task;
                    break;
                case BnRIndex.Video:
                    retvalue = BackupRestoreItem.Video;
                    break;
                case BnRIndex.Minidiary:
                    retvalue = BackupRestoreItem.Minidiary;
                    break;
                case BnRIndex.PenMemo:
                    retvalue = BackupRestoreItem.PenMemo;
                    break;
                case BnRIndex.EBook:
                    retvalue = BackupRestoreItem.EBook;
                    break;
                case BnRIndex.SMemo:
                    retvalue = BackupRestoreItem.SMemo;
                    break;
                case BnRIndex.SNote:
                    retvalue = BackupRestoreItem.SNote;
                    break;
                case BnRIndex.SMemo2:
                    retvalue = BackupRestoreItem.SMemo2;
                    break;
                case BnRIndex.TMemo2:
                    retvalue = BackupRestoreItem.TMemo2;
                    break;
                default:
                    break;
            }

            return retvalue;
        }

        /// <summary>
        /// Picks a RestoreAction by its position in the enum's value list, not by its numeric
        /// value, so the two enums must list matching members in the same order.
        /// </summary>
        private RestoreAction GetSubCategory(BnRIndex index)
        {
            var values = Enum.GetValues(typeof(RestoreAction));
            // An index at or past the number of RestoreAction values makes Array.GetValue throw
            // IndexOutOfRangeException; with three values, index 3 throws.
            return (RestoreAction)values.GetValue((int)index);
        }

        #region Restore App..
        /// <summary>
        /// Entry point for the application step: builds the work list, resets the loop state and
        /// starts the first transfer, or reports the step as failed when nothing is checked.
        /// </summary>
        private void ApplicationRestoreStart() {
            // Restore Start..
            OBRARENLogger.Log("[RestoreDlgVM] : ApplicationRestore (+)");

            // Clearing first keeps apps from an earlier run from being restored again, since
            // _numberOfApp indexes into this list.
            checkApplicationInfoList.Clear();

            // Only apps the user checked in the backup file's app list are restored; their order
            // here sets the order of the restores.
            var tmpCheckedlist = CurrentSBUFileInfo._appListManager._ListAppListInfo.FindAll(delegate (BnRApplicationInfo m) { return m.IsChecked == true; });
            checkApplicationInfoList.AddRange(tmpCheckedlist);

            // Counters are reset before any device event can arrive, because
            // RestoreApplicationEvent and the callbacks read and increment them.
            _restoreStartCount = 0;
            // Device results for each app arrive through this handler; it stays subscribed until
            // ApplicationDeleteCallBack swaps it back for RestoreEvent after the last app.
            _deviceHelper.BackupRestoreEvent += new EventHandler<BackupRestoreEventArgs>(RestoreApplicationEvent);
            _numberOfApp = 0;
            _restoreFailCountOfApp = 0; // for Fail Count..

            // In import/export mode the current content type is recorded as Application for the
            // shared result reporting.
            if (_bImportExport)
            {
                _contentTypeState = BackupRestoreItem.Application;
            }

            // With no checked apps the loop never starts, so the handler swap and the final status
            // normally done by ApplicationDeleteCallBack happen here.
            if (checkApplicationInfoList.Count == 0)
            {
                // Need to finish progress ui.
                _deviceHelper.BackupRestoreEvent -= new EventHandler<BackupRestoreEventArgs>(RestoreApplicationEvent);
                _deviceHelper.BackupRestoreEvent += new EventHandler<BackupRestoreEventArgs>(RestoreEvent);

                // The result updates are queued on the dispatcher so the UI-bound properties
                // change on the UI thread.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    SetItemStatus(BackupRestoreItem.Application, RestoreState.Failed);
                    ChangeStep4(_Restorefailitems, _countOverItems, _capacityOverItems, _unstableItems);
                    SetRestoreResult(true, BackupRestoreMode.Application, RestoreState.Failed);
                    // RestoreFinish is skipped in import/export mode, where the session is ended
                    // elsewhere.
                    if (!_bImportExport)
                    {
                        _deviceHelper.RestoreFinish();
                    }
                }));
            }
            else
            {
                // _numberOfApp was just set to zero, so this always shows 0%; for 4 apps the title
                // then reads "(0/4)".
                ProgressString = ((_numberOfApp * 100) / checkApplicationInfoList.Count).ToString() + "%";
                ProgressValue = (_numberOfApp * 100) / checkApplicationInfoList.Count;

                TransferTitle = string.Format(Res.MSG_RestoringContent, Res.MNU_ItemApplication) + " (" + _numberOfApp.ToString() + @"/" + checkApplicationInfoList.Count.ToString() + ")";
                // Starts the chain for the first app; the remaining apps are started from
                // ApplicationDeleteCallBack.
                TrnasferApplicationFileToDevice();
            }
            OBRARENLogger.Log("[RestoreDlgVM] : ApplicationRestore (-)");
        }

        /// <summary>
        /// Copies the package of the app at _numberOfApp to the device and, on success, leaves
        /// ApplicationTransferCallBack to carry on. Each path that cannot start a copy counts a
        /// failure and calls ApplicationDeleteCallBack with a made-up Fail result, which skips the
        /// app and moves the loop on.
        /// </summary>
        private void TrnasferApplicationFileToDevice()
        {
            // Without profile info no folder can be resolved, so the method returns without
            // counting the app or moving the loop on.
            if (_listBnRProfileInfo == null)
            {
                return;
            }

            bool resultFlag = true;

            // Launch restoring UI..
            RestoreFileInfo fileinfo = _listRestoreAppInfo.Find(delegate (RestoreFileInfo m) { return m._devicePath.Contains(checkApplicationInfoList[_numberOfApp].ApplicationID); });

            // The backed-up file is matched by whether its device path contains the app's ID; the
            // first match wins.
            if (fileinfo != null)
            {
                // In import/export mode the device helper is given the total app count and the
                // current position so the external progress display can follow.
                if (_bImportExport == true)
                {
                    _deviceHelper.totalAppCount = checkApplicationInfoList.Count;
                    _deviceHelper.BnRResultState.progressValue = _numberOfApp;
                    SetRestoreResult(false, BackupRestoreMode.Restoring, RestoreState.Restoring);
                }

                SetItemStatus(BackupRestoreItem.Application, RestoreState.Restoring);

                // The volume name is the text before the first colon of the app's path; for
                // "Internal:\Apps\x" it is "Internal". A path with no colon, or one starting with
                // a colon, gives -1 or 0 and the app is counted as failed.
                int colonLength = checkApplicationInfoList[_numberOfApp].ApplicationPath.IndexOf(":");

                if (colonLength > 0)
                {
                    string driveName = checkApplicationInfoList[_numberOfApp].ApplicationPath.Substring(0, colonLength);
                    IDeviceConnectionInfo connectionInfo = null;

                    // Checks run in order and are case-insensitive, so a name holding both
                    // "internal" and "external" goes to the internal connection.
                    if (driveName.ToLowerInvariant().Contains("internal"))
                    {
                        connectionInfo = _deviceConnectionInfoInternal;
                    }
                    else if (driveName.ToLowerInvariant().Contains("external"))
                    {
                        connectionInfo = _deviceConnectionInfoExternal;
                    }
                    else if (driveName.ToLowerInvariant().Contains("system") || string.IsNullOrEmpty(driveName))
                    {
                        connectionInfo = _deviceConnectionInfoModem;
                    }
                    else
                    {
                        // Any other name must exactly equal the DisplayVolumeName of one of the
                        // hidden volumes; with no match the connection stays null and the app
                        // fails.
                        connectionInfo = _deviceConnectionListHidden.Find(obj => obj.DisplayVolumeName.Equals(driveName));
                    }

                    if (connectionInfo != null)
                    {
                        List<string> devicePathList = new List<string>();

                        // The target folder comes from the backup profile for the file's content
                        // type, not from the app's own path.
                        string devicepath = GetTargetFolder(fileinfo._contentType);

                        OBRARENLogger.Log(string.Format("{0} transfers to device({1})", checkApplicationInfoList[_numberOfApp].ApplicationName, devicepath));

                        // One local file per transfer: the package saved in the backup.
                        devicePathList.Add(fileinfo._localPath);

                        // The app ID is passed with the copy, and ApplicationTransferCallBack
                        // receives the progress and result.
                        _deviceHelper.TransferToDevice(connectionInfo, devicePathList.ToArray(), devicepath,
                            checkApplicationInfoList[_numberOfApp].ApplicationID,
                            ApplicationTransferCallBack, TransferDeviceSyncFlag.CryptManage);
                    }
                    else
                    {
                        resultFlag = false;
                    }
                }
                else
                {
                    resultFlag = false;
                }
            }
            else
            {
                resultFlag = false;
            }

            // Skips the app without a delete: the synthetic GetMsgFileCount result makes
            // ApplicationDeleteCallBack advance _numberOfApp and either start the next app or
            // finish.
            if (resultFlag == false)
            {
                _restoreFailCountOfApp++;
                ApplicationDeleteCallBack(new CallbackInfo(CallError.Fail, CallStatus.GetMsgFileCount, "", 0, 0, null, null));
            }
        }

        /// <summary>
        /// Returns the device folder for a content type: the profile whose Contents mentions
        /// "widget", "java" or "application", with the text up to and including the first backslash
        /// cut off. A matching profile must exist, since its FolderName is read without a null
        /// check.
        /// </summary>
        private string GetTargetFolder(BackupRestoreItem content)
        {
            BnRProfileInfo bnrProfileInfo = null;

            if (content == BackupRestoreItem.Widget)
            {
                bnrProfileInfo = _listBnRProfileInfo.Find(delegate (BnRProfileInfo obj) { return obj.Contents.ToLowerInvariant().Contains("widget"); });
            }
            else if (content == BackupRestoreItem.JavaApp)
            {
                bnrProfileInfo = _listBnRProfileInfo.Find(delegate (BnRProfileInfo obj) { return obj.Contents.ToLowerInvariant().Contains("java"); });
            }
            else
            {
                bnrProfileInfo = _listBnRProfileInfo.Find(delegate (BnRProfileInfo obj) { return obj.Contents.ToLowerInvariant().Contains("application"); });
            }

            // For "Internal:\Apps" the backslash is at index 9, so the result is "Apps"; with no
            // backslash IndexOf gives -1 and the whole name is returned.
            return bnrProfileInfo.FolderName.Substring(bnrProfileInfo.FolderName.IndexOf(@"\") + 1);
        }

        /// <summary>
        /// Receives transfer progress for the current app. Only the GetMsgFileCount status acts: a
        /// failure skips the app, and a success starts the on-device restore whose outcome arrives
        /// through RestoreApplicationEvent.
        /// </summary>
        private bool ApplicationTransferCallBack(CallbackInfo info)
        {
            // Once the user cancels, the callback returns false at once and starts no further step
            // for this app.
            if (bCancel)
            {
                return false;
            }

            switch (info.Status)
            {
                case CallStatus.GetMsgFileCount:
                    // A failed copy is counted and the loop moves to the next app without any
                    // delete on the device.
                    if (info.Error == CallError.Fail)
                    {
                        OBRARENLogger.Log(string.Format("{0} is not transfer.", checkApplicationInfoList[_numberOfApp].ApplicationName));
                        _restoreFailCountOfApp++;

                        ApplicationDeleteCallBack(new CallbackInfo(CallError.Fail, CallStatus.GetMsgFileCount, "", 0, 0, null, null));
                    }
                    else
                    {
                        OBRARENLogger.Log(string.Format("{0} is sent.", checkApplicationInfoList[_numberOfApp].ApplicationName));

                        // change thread.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // The index is checked again inside the queued action because it runs
                            // later on the UI thread; an index out of range counts as a failure
                            // and moves the loop on.
                            if ((_numberOfApp >= 0) && (_numberOfApp < checkApplicationInfoList.Count))
                            {
                                // Waits one second before asking the device to restore; the wait
                                // runs on the dispatcher thread, so the UI is blocked for that
                                // second.
                                System.Threading.Thread.Sleep(1000);
                                // The request carries the length-prefixed app ID built by
                                // GetApplicationRestoreStartParam.
                                _deviceHelper.RestoreApplicationStart(GetApplicationRestoreStartParam());
                            }
                            else
                            {
                                OBRARENLogger.Log(string.Format("[Error] ApplicationList : {0}, Number of App : {1}", checkApplicationInfoList.Count, _numberOfApp));

                                _restoreFailCountOfApp++;
                                ApplicationDeleteCallBack(new CallbackInfo(CallError.Fail, CallStatus.GetMsgFileCount, "", 0, 0, null, null));
                            }
                        }));
                    }
                    break;
                // The other statuses need no action and report true.
                case CallStatus.Complete:
                    break;
                case CallStatus.Idle:
                    break;
                case CallStatus.Ready:
                    break;
                case CallStatus.RequestApi:
                    break;
                case CallStatus.Running:
                    break;
                case CallStatus.SwitchingProcess:
                    break;
                default:
                    break;
            }
            return true;
        }

        /// <summary>
        /// Moves the loop on after each app, whether the device deleted the copied file or a
        /// failure path sent a synthetic result. It advances _numberOfApp, updates progress, then
        /// either queues the next transfer or finishes the application step.
        /// </summary>
        private bool ApplicationDeleteCallBack(CallbackInfo info)
        {
            switch (info.Status)
            {
                case CallStatus.GetMsgFileCount:
                    // Only a real delete with no error is logged; the synthetic results carry Fail
                    // and are not.
                    if (info.Error == CallError.None)
                    {
                        OBRARENLogger.Log(string.Format("{0} is deleted.", checkApplicationInfoList[_numberOfApp].ApplicationName));
                    }

                    // The log above reads the finished app before the index moves on.
                    _numberOfApp++;

                    // The count check guards the percentage against division by zero.
                    if (this.checkApplicationInfoList.Count > 0)
                    {
                        // Integer division rounds down: after 1 of 3 apps the bar shows 33%, after
                        // 3 of 4 it shows 75%.
                        ProgressString = ((_numberOfApp * 100) / this.checkApplicationInfoList.Count).ToString() + "%";
                        ProgressValue = (_numberOfApp * 100) / this.checkApplicationInfoList.Count;
                    }

                    TransferTitle = string.Format(Res.MSG_RestoringContent, Res.MNU_ItemApplication) + " (" + _numberOfApp.ToString() + @"/" + checkApplicationInfoList.Count.ToString() + ")";

                    // The step ends when every app has been handled, or as soon as any app reached
                    // the NEM failure, in which case the apps after it are not attempted.
                    if (_numberOfApp >= checkApplicationInfoList.Count || _restoreFailed_NEM.Count > 0)
                    {
                        // Swaps the app handler back for the general RestoreEvent handler so later
                        // device events reach the rest of the restore flow.
                        _deviceHelper.BackupRestoreEvent -= new EventHandler<BackupRestoreEventArgs>(RestoreApplicationEvent);
                        _deviceHelper.BackupRestoreEvent += new EventHandler<BackupRestoreEventArgs>(RestoreEvent);

                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // If every app failed, the whole item is Failed and added to the
                            // failed list; with 2 failures out of 2 apps this branch runs.
                            if (_restoreFailCountOfApp > 0 && _restoreFailCountOfApp == checkApplicationInfoList.Count)
                            {
                                SetItemStatus(BackupRestoreItem.Application, RestoreState.Failed);
                                _Restorefailitems += Res.MSG_Applications;
                            }
                            else if (_restoreFailCountOfApp > 0)
                            {
                                // Some but not all apps failed, for example 1 of 3: the item is
                                // marked ItemOverFlow, listed among the capacity-over items and
                                // flagged as partly complete.
                                SetItemStatus(BackupRestoreItem.Application, RestoreState.ItemOverFlow);
                                _capacityOverItems += Res.MSG_Applications;
                                this.bRestorePartComliete = true;
                                this.bRestoreappPartComliete = true;
                            }
                            else
                            {
                                SetItemStatus(BackupRestoreItem.Application, RestoreState.Success);
                            }

                            ChangeStep4(_Restorefailitems, _countOverItems, _capacityOverItems, _unstableItems);

                            // The step result is reported with Success in every branch; the
                            // per-item status set above carries the failure detail.
                            SetRestoreResult(true, BackupRestoreMode.Application, RestoreState.Success);

                            // As at the start, RestoreFinish is called only outside import/export
                            // mode.
                            if (!_bImportExport)
                            {
                                _deviceHelper.RestoreFinish();
                            }
                        }));
                    }
                    else
                    {
                        // Queuing the next transfer on the dispatcher lets the current callback
                        // return before the next app starts.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            TrnasferApplicationFileToDevice();
                        }));
                    }
                    break;
                case CallStatus.Complete:
                    break;
                case CallStatus.Idle:
                    break;
                case CallStatus.Ready:
                    break;
                case CallStatus.RequestApi:
                    break;
                case CallStatus.Running:
                    break;
                case CallStatus.SwitchingProcess:
                    break;
                default:
                    break;
            }
            return true;
        }

        /// <summary>
        /// Builds the restore request for the current app as the ID's length, a comma, the ID and a
        /// semicolon; for ID "a.b.c" the result is "5,a.b.c;".
        /// </summary>
        private string GetApplicationRestoreStartParam()
        {
            OBRARENLogger.Log(string.Format("[RestoreDlgVM] : RestoreApplicationStart(app is {0})", checkApplicationInfoList[_numberOfApp].ApplicationName));

            return string.Format("{0},{1};", checkApplicationInfoList[_numberOfApp].ApplicationID.Length, checkApplicationInfoList[_numberOfApp].ApplicationID);
        }

        /// <summary>
        /// Handles the device's restore result for the current app while the application step is
        /// running. Each final result records the outcome and queues DeleteApplication, whose
        /// callback moves the loop on. Retry results restart the request, and exceptions are logged
        /// rather than thrown back to the sender.
        /// </summary>
        private void RestoreApplicationEvent(object sender, BackupRestoreEventArgs e)
        {
            try
            {
                // Only the Restoring mode is acted on; events in other modes are ignored.
                switch (e.BnRmode)
                {
                    case BackupRestoreMode.Restoring:
                        switch (e.BnRState)
                        {
                            // A retry from the device queues a one-second wait and then a new
                            // restore request for the same app.
                            case BackupRestoreState.Retry:
                                OBRARENLogger.Log("[RestoreDlgVM] : RestoreApplicationEvent Retry #01");

                                // The wait runs in one queued action and the new request in a
                                // second one, so other queued UI work can run between them.
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    OBRARENLogger.Log("[RestoreDlgVM] : RestoreApplicationEvent Retry #02");
                                    System.Threading.Thread.Sleep(1000);
                                    OBRARENLogger.Log("[RestoreDlgVM] : RestoreApplicationEvent Retry #03");
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        // _restoreStartCount caps the retries: it goes from 0 to
                                        // 300, so an app gets 300 extra requests before it is
                                        // counted as failed and skipped.
                                        if ((_numberOfApp >= 0) && (_numberOfApp < checkApplicationInfoList.Count) && (_restoreStartCount < 300))
                                        {
                                            _restoreStartCount++;
                                            _deviceHelper.RestoreApplicationStart(GetApplicationRestoreStartParam());
                                        }
                                        else
                                        {
                                            OBRARENLogger.Log(string.Format("[Error] ApplicationList : {0}, Number of App : {1}", checkApplicationInfoList.Count, _numberOfApp));

                                            _restoreFailCountOfApp++;
                                            // The retry counter is reset so the next app gets its
                                            // full 300 retries.
                                            _restoreStartCount = 0;
                                            ApplicationDeleteCallBack(new CallbackInfo(CallError.Fail, CallStatus.GetMsgFileCount, "", 0, 0, null, null));
                                        }
                                    }));
                                    OBRARENLogger.Log("[RestoreDlgVM] : RestoreApplicationEvent Retry #04");
                                }));
                                break;
                            // A success resets the retry counter, records the app name and adds
                            // the app's size to the restored total before its copied file is
                            // deleted.
                            case BackupRestoreState.Success:
                                _restoreStartCount = 0;
                                _restoreSucceed.Add(checkApplicationInfoList[_numberOfApp].ApplicationName);
                                fileTotalSize += checkApplicationInfoList[_numberOfApp].ApplicaionSize;
                                OBRARENLogger.Log(string.Format("[RestoreDlgVM] : {0} is restored success.", checkApplicationInfoList[_numberOfApp].ApplicationName));
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    DeleteApplication();
                                }));
                                break;
                            case BackupRestoreState.Fail:
                                _restoreStartCount = 0;
                                // Codes "1", "5" and "6" are handled specially. Any other code
                                // counts the app as failed and deletes the file, so the loop
                                // moves on.
                                switch (e.EventStringMessage)
                                {
                                    case "1":
                                        OBRARENLogger.Log(string.Format("[RestoreDlgVM] : {0} is restored fail.", checkApplicationInfoList[_numberOfApp].ApplicationName));
                                        _restoreFailCountOfApp++;
                                        _restoreFailed.Add(checkApplicationInfoList[_numberOfApp].ApplicationName);

                                        // Builds a comma-separated list of unstable apps: from
                                        // null the first name is added alone, so "A" then "A,B".
                                        if (this._unstableItems == null)
                                        {
                                            this._unstableItems += checkApplicationInfoList[_numberOfApp].ApplicationName;
                                        }
                                        else
                                        {
                                            this._unstableItems += "," + checkApplicationInfoList[_numberOfApp].ApplicationName;
                                        }

                                        // Both partial-completion flags are set so the final
                                        // result shows that only part of the apps were restored.
                                        bRestoreappPartComliete = true;
                                        bRestorePartComliete = true;
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            DeleteApplication();
                                        }));
                                        break;
                                    // Code "5" adds the app's size like a success, but does not
                                    // add the name to _restoreSucceed and does not count a
                                    // failure.
                                    case "5":
                                        // use update apk version means restoring success.
                                        fileTotalSize += checkApplicationInfoList[_numberOfApp].ApplicaionSize;
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            DeleteApplication();
                                        }));
                                        break;
                                    // Code "6" is counted as a failure and listed both as unstable
                                    // and in _restoreFailed_NEM; a non-empty NEM list makes
                                    // ApplicationDeleteCallBack end the step after this app.
                                    case "6":
                                        OBRARENLogger.Log(string.Format("[RestoreDlgVM] : {0} is restored critically fail - NEM.", checkApplicationInfoList[_numberOfApp].ApplicationName));
                                        _restoreFailCountOfApp++;
                                        _restoreFailed_NEM.Add(checkApplicationInfoList[_numberOfApp].ApplicationName);

                                        if (this._unstableItems == null)
                                        {
                                            this._unstableItems += checkApplicationInfoList[_numberOfApp].ApplicationName;
                                        }
                                        else
                                        {
                                            this._unstableItems += "," + checkApplicationInfoList[_numberOfApp].ApplicationName;
                                        }

                                        bRestoreappPartComliete = true;
                                        bRestorePartComliete = true;
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            DeleteApplication();
                                        }));
                                        break;
                                    // An unknown failure code only counts the failure; the app is
                                    // not added to any name list.
                                    default:
                                        OBRARENLogger.Log(string.Format("[RestoreDlgVM] : {0} is restored fail.", checkApplicationInfoList[_numberOfApp].ApplicationName));
                                        _restoreFailCountOfApp++;
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            DeleteApplication();
                                        }));
                                        break;
                                }
                                break;
                            // Any other state ends the dialog: the failure is counted, the copied
                            // file deleted, and then the view model is uninitialized and the
                            // window closed in the same queued action.
                            default:
                                OBRARENLogger.Log(string.Format("[RestoreDlgVM] : {0} is restored fail.", checkApplicationInfoList[_numberOfApp].ApplicationName));
                                _restoreFailCountOfApp++;
                                bRestoreappPartComliete = true;
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    DeleteApplication();

                                    UnInitialize();
                                    RestoreUI.Close();
                                }));
                                break;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the handler are only logged, so a bad event does not reach the
                // device helper.
                OBRARENLogger.Log("[BackUpDlgVM] : " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Deletes the copied package of the current app from the device; ApplicationDeleteCallBack
        /// then receives the result and moves the loop on. When no file, colon or connection is
        /// found, no delete is sent and that callback is not called.
        /// </summary>
        private void DeleteApplication()
        {
            // Uses the same ID match as TrnasferApplicationFileToDevice, so it finds the file that
            // was copied for this app.
            RestoreFileInfo fileinfo = _listRestoreAppInfo.Find(delegate (RestoreFileInfo m) { return m._devicePath.Contains(checkApplicationInfoList[_numberOfApp].ApplicationID); });

            if (fileinfo != null)
            {
                BnRProfileInfo bnrProfileInfo = null;

                // Profile choice mirrors GetTargetFolder so the delete targets the folder the
                // package was copied to.
                if (fileinfo._contentType == BackupRestoreItem.Widget)
                {
                    bnrProfileInfo = _listBnRProfileInfo.Find(delegate (BnRProfileInfo obj) { return obj.Contents.ToLowerInvariant().Contains("widget"); });
                }
                else if (fileinfo._contentType == BackupRestoreItem.JavaApp)
                {
                    bnrProfileInfo = _listBnRProfileInfo.Find(delegate (BnRProfileInfo obj) { return obj.Contents.ToLowerInvariant().Contains("java"); });
                }
                else
                {
                    bnrProfileInfo = _listBnRProfileInfo.Find(delegate (BnRProfileInfo obj) { return obj.Contents.ToLowerInvariant().Contains("application"); });
                }

                string folderPath = bnrProfileInfo.FolderName;

                // Unlike the transfer, the volume here is taken from the profile's folder name,
                // not from the app's own path.
                int colonLength = folderPath.IndexOf(":");

                if (colonLength > 0)
                {
                    string driveName = folderPath.Substring(0, colonLength);
                    IDeviceConnectionInfo connectionInfo = null;

                    if (driveName.ToLowerInvariant().Contains("internal"))
                    {
                        connectionInfo = _deviceConnectionInfoInternal;
                    }
                    else if (driveName.ToLowerInvariant().Contains("external"))
                    {
                        connectionInfo = _deviceConnectionInfoExternal;
                    }
                    else if (driveName.ToLowerInvariant().Contains("system") || string.IsNullOrEmpty(driveName))
                    {
                        connectionInfo = _deviceConnectionInfoModem;
                    }
                    else
                    {
                        // As in the transfer, other names must exactly equal a hidden volume's
                        // DisplayVolumeName.
                        connectionInfo = _deviceConnectionListHidden.Find(obj => obj.DisplayVolumeName.Equals(driveName));
                    }

                    if (connectionInfo != null)
                    {
                        // Skips the colon and the backslash after it, then appends the app ID; for
                        // "Internal:\Apps" and ID "a.b.c" the path is "Apps\a.b.c".
                        string devicepath = folderPath.Substring(colonLength + 2) + @"\" + checkApplicationInfoList[_numberOfApp].ApplicationID;

                        OBRARENLogger.Log(string.Format("{0} delete to device({1})", checkApplicationInfoList[_numberOfApp].ApplicationName, devicepath));

                        // No local files are passed; only the device path is deleted.
                        _deviceHelper.Delete(connectionInfo, devicepath, null, ApplicationDeleteCallBack);
                    }
                }
            }
        }
        #endregion

        #region Native..
        /// <summary>
        /// Releases the view model's resources: lists, the restore item property, the current
        /// backup file, the file list and the window hook, before the base class cleans up last.
        /// </summary>
        protected override void OnDispose()
        {
            // Lists are cleared before the objects they may refer to are disposed.
            ListClear();

            if (RestoreItemProperty != null)
            {
                RestoreItemProperty.Dispose();
                RestoreItemProperty = null;
            }

            if (CurrentSBUFileInfo != null)
            {
                CurrentSBUFileInfo.Dispose();
                CurrentSBUFileInfo = null;
            }

            // Each file entry is disposed before the collection handler is removed and the list is
            // dropped.
            foreach (var item in FileList)
            {
                item.Dispose();
            }

            // A new delegate on the same method and target compares equal, so this removes the
            // handler added earlier.
            FileList.CollectionChanged -= new NotifyCollectionChangedEventHandler(_FileList_CollectionChanged);
            FileList.Clear();
            FileList = null;

            if (_hWndSource != null)
            {
                // Removes the WndProc message hook so the window source stops calling into this
                // disposed object.
                _hWndSource.RemoveHook(new HwndSourceHook(WndProc));
                _hWndSource = null;
            }

            versionList = null;
            restoreTransferFileinfo = null;

            _listBackupedSBUInfo = null;

            _eachItemFinish = null;

            RestoreUI = null;

            // The base cleanup runs after the derived fields are released.
            base.OnDispose();
        }
        #endregion

        #region Internal class

        /// <summary>
        /// Wraps one BackupRestoreItem so a list bound to the UI is notified when the item changes.
        /// </summary>
        public class BackupItem: ViewModelBase
        {
            private BackupRestoreItem _Items;
            public BackupRestoreItem Items
            {
                get { return _Items; }
                set { _Items = value; OnPropertyChanged("Items"); }
            }
        }

        public partial class BackupedSBUFileInfo : ViewModelBase
        {
            /// <summary>
            /// Content types stored in this backup file.
            /// </summary>
            public List<BackupRestoreItem> _listBackedContent;
            /// <summary>
            /// Holds the backup's app list; ApplicationRestoreStart reads the checked entries from
            /// it.
            /// </summary>
            public BnRApplicationListManager _appListManager;

            private string _imei;
            private string _fullPath;
            private string _fileName;
            private string _modelName;
            private string _platformName;
            private string _displayName;
            private string _backupDate;
            private string _finishDate;
            private string _backupSize;
            private string _phoneNumber;

            private ObservableCollection<BackupItem> _BackedItemList;

            /// <summary>
            /// IMEI, FullPath, ModelName and PlatformName raise no change notification, so bound
            /// views only see their values when first read.
            /// </summary>
            public string IMEI
            {
                get { return _imei; }
                set { _imei = value; }
            }

            public string FullPath
            {
                get { return _fullPath; }
                set { _fullPath = value; }
            }

            public string FileName
            {
                get { return _fileName; }
                set
                {
                    _fileName = value;
                    OnPropertyChanged("FileName");
                }
            }

            public string ModelName
            {
                get { return _modelName; }
                set { _modelName = value; }
            }

            public string PlatformName
            {
                get { return _platformName; }
                set { _platformName = value; }
            }

            public override string DisplayName
            {
                get { return _displayName; }
                set
                {
                    _displayName = value;
                    OnPropertyChanged("DisplayName");
                }
            }

            /// <summary>
            /// Stores the raw value, then tries to parse it with the current culture and reformat
            /// it with the resource culture. Text that cannot be parsed, null included, is kept as
            /// given and logged.
            /// </summary>
            public string BackupDate
            {
                get { return _backupDate; }
                set
                {
                    _backupDate = value;

                    var dt = new DateTime();

                    try
                    {
                        // DateTime.Parse throws FormatException on unreadable text, caught below.
                        dt = DateTime.Parse(_backupDate);
                        _backupDate = dt.ToString(Res.Culture);
                    }
                    catch
                    {
                        OBRARENLogger.Log("[RestoreDlgVM]BackupDate is wrong.", LOG_LEVEL.ERROR);
                    }

                    // The change is raised whether or not the reformat worked.
                    OnPropertyChanged("BackupDate");
                }
            }

            /// <summary>
            /// Same parse and reformat rule as BackupDate.
            /// </summary>
            public string FinishDate
            {
                get { return _finishDate; }
                set
                {
                    _finishDate = value;

                    var dt = new DateTime();

                    try
                    {
                        dt = DateTime.Parse(_finishDate);
                        _finishDate = dt.ToString(Res.Culture);
                    }
                    catch
                    {
                        OBRARENLogger.Log("[RestoreDlgVM]FinishDate is wrong.", LOG_LEVEL.ERROR);
                    }

                    OnPropertyChanged("FinishDate");
                }
            }

            /// <summary>
            /// Joins the model name with the phone number in brackets when one is set: model "X"
            /// and number "123" give "X(123)"; an empty number gives only "X".
            /// </summary>
            public string ModelnNuumber
            {
                get
                {
                    if (PhoneNumber.Length > 0)
                        return ModelName + "(" + PhoneNumber + ")";
                    return ModelName;
                }
            }
        }

        #endregion
    }

    #endregion
}
