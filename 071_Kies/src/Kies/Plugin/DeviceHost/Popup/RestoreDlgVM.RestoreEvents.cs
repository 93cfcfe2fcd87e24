/*
 * Runs the restore dialog's side of a device restore. RestoreEvent receives state and mode
 * notifications from the device helper and handles retries, a missing SD card, the
 * application-verification path, other failures, and the success steps for ready, start, finish
 * and cancel. A successful ready starts a worker thread that can block on AppReadyEvent until the
 * verification popup's Retry or Skip releases it; the thread then continues on the UI dispatcher.
 * PIMSRestore runs one stage per call in a fixed order (contacts, calendar, tasks, memos, then
 * files), using the bFinish* flags as shared progress state. RestoreEventFail and SetRestoreResult
 * record failures and results, and SetRestoreResult publishes them to the device host only in
 * import/export mode.
 */
using Kies.Interface.Device;
using Kies.Interface.MainUI;
using Kies.Locale.Resources;
using Kies.MVVM;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows;

namespace Kies.Plugin.DeviceHost.Popup
{
    public partial class RestoreDlgVM : ViewModelBase, IShowLoadingAnimation
    {
        /// <summary>
        /// Creates the verification popup when none exists and shows it once. bAppPopup records
        /// that it has been shown and AppPopupResult holds the user's last choice. A Retry choice
        /// lets a later call rebuild and show the popup again.
        /// </summary>
        private void AppVerifyOptionPopup(BackupRestoreEventArgs BREvent)
        {
            // Returns when the popup is already up and the last result was not Retry, so repeated
            // timer ticks or events do not open a second popup.
            if (this.AppPopupResult != ApplicationRestoreVerifyPopupResult.Retry && this.bAppPopup)
            {
                return;
            }

            if (this.AppVerifyPopup == null)
            {
                // After a Retry the popup is rebuilt with true as its first argument, and
                // bAppPopup is cleared so the show step further down runs again.
                if (this.AppPopupResult == ApplicationRestoreVerifyPopupResult.Retry)
                {
                    this.Log("[RestoreApp] Create App Popup1");
                    this.bAppPopup = false;
                    this.AppVerifyPopup = new ApplicationRestoreVerifyPopup(true, this.AppVerificationType);
                }
                else
                {
                    this.Log("[RestoreApp] Create App Popup2");
                    this.AppVerifyPopup = new ApplicationRestoreVerifyPopup(false, this.AppVerificationType);
                }
            }

            // The handler captures BREvent so that Cancel and Skip can report failure with the
            // event that led to the popup. Nulling AppVerifyPopup makes the next call build a
            // fresh popup.
            this.AppVerifyPopup.PopupClosed += new ApplicationRestoreVerifyPopupClosed((ApplicationRestoreVerifyPopupResult result) => {
                if (this.AppVerifyPopup != null)
                {
                    this.AppVerifyPopup = null;
                }

                this.AppPopupResult = result;
                switch (result)
                {
                    // Setting bCancel makes RestoreEvent ignore every later device event. The
                    // restore is then failed and the helper deinitialized.
                    case ApplicationRestoreVerifyPopupResult.Cancel:
                        {
                            this.Log("[RestoreApp Popup] Press X button to close");
                            this.bCancel = true;
                            this.bAppVerification = false;
                            this.RestoreEventFail(BREvent);
                            this._deviceHelper.BackupRestoreDeInit();
                            break;
                        }
                    case ApplicationRestoreVerifyPopupResult.Retry:
                        {
                            this.Log("[RestoreApp Popup] Retry");
                            // AppReadyEvent is released only when bAppVerification is false, that
                            // is, after BackupReadyThreadFunc has cleared it and is waiting. While
                            // _ReadyTimer's ready request is still pending, Retry only stores the
                            // result.
                            if (!this.bAppVerification)
                            {
                                this.AppReadyEvent.Set();
                            }

                            break;
                        }
                    case ApplicationRestoreVerifyPopupResult.Skip:
                        {
                            this.Log("[RestoreApp Popup] Skip");
                            // This is a Skip while a verification ready request is pending. Apps
                            // are excluded and 65536 is subtracted from selectedItems. If anything
                            // remains, the ready command is reissued for the rest. If nothing
                            // remains (for example, selectedItems was exactly 65536 and becomes
                            // 0), the restore ends the same way as Cancel.
                            if (this.bAppVerification)
                            {
                                this.bAppVerification = false;
                                this._deviceHelper.bExceptAppRestore = true;
                                this.selectedItems = this.selectedItems - 65536;
                                if (this.selectedItems != 0)
                                {
                                    this.GetReadyCommand();
                                }
                                else
                                {
                                    this.bCancel = true;
                                    this.bAppVerification = false;
                                    this.RestoreEventFail(BREvent);
                                    this._deviceHelper.BackupRestoreDeInit();
                                }
                            }
                            else
                            {
                                // This is a Skip after the ready step has succeeded. Apps are
                                // excluded and the worker thread blocked in BackupReadyThreadFunc
                                // is released to continue without them.
                                this._deviceHelper.bExceptAppRestore = true;
                                this.AppReadyEvent.Set();
                            }

                            break;
                        }
                }
            });
            // Only the first call, or a call after a Retry has cleared bAppPopup, gets past this
            // point to show the popup.
            if (this.bAppPopup)
            {
                return;
            }

            if (this.bAppPopup && this.AppPopupResult != ApplicationRestoreVerifyPopupResult.Retry)
            {
                return;
            }

            // The flag is set before showing, so any later call made while the popup exists
            // returns at the checks above.
            this.bAppPopup = true;
            this.Log("[RestoreApp] Show Application Verification Popup!!");
            Kies.UI.Dialogs.KiesPopupFrame.Show(null, this.AppVerifyPopup, Res.MSG_AppVerification_PopupTitle, true, false, true, true, base.GetHashCode().ToString());
        }

        /// <summary>
        /// Runs on the worker thread started by a successful ModeRestoreReady event. It marks the
        /// helper ready and, when a verification popup exists, waits there instead of on the UI
        /// thread. It then hands the rest of the work to the dispatcher.
        /// </summary>
        private void BackupReadyThreadFunc(object obj)
        {
            this.Log("BackupReadyThreadFunc(+)");
            this._deviceHelper.bBnRReady = true;
            if (this.AppVerifyPopup != null)
            {
                // Clearing bAppVerification switches the popup's Retry and Skip handlers to the
                // branches that set AppReadyEvent, which ends this wait.
                this.bAppVerification = false;
                this.AppReadyEvent.WaitOne();
            }

            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Uses the event stored by RestoreEvent. If CheckDetailItemEnable rejects it, the
                // dialog cancels with the cancel warning suppressed; otherwise ModemListing
                // continues the flow.
                if (!CheckDetailItemEnable(_BREvent))
                {
                    _skipShowCancelWarning = true;
                    this.CancelCommand_Execute();
                    return;
                }
                ModemListing();
            }), new object[0]);
        }

        /// <summary>
        /// Handler for the device helper's BackupRestoreEvent. It dispatches on BnRState first and
        /// then on BnRmode. Once bCancel is set, all events are dropped.
        /// </summary>
        private void RestoreEvent(object sender, BackupRestoreEventArgs BREvent)
        {
            if (this.bCancel)
            {
                return;
            }

            string str;
            string str1;
            // _BREvent is read later by _ReadyTimer and BackupReadyThreadFunc, so it must hold the
            // latest event before any of them runs.
            this._BREvent = BREvent;
            this.Log("RestoreEvent Param = " + BREvent.EventStringParams);
            this.Log("RestoreEvent State : " + BREvent.BnRState.ToString() + " / Mode : " + BREvent.BnRmode.ToString());
            BackupRestoreState bnRState = BREvent.BnRState;
            if (bnRState != BackupRestoreState.Success)
            {
                if (bnRState == BackupRestoreState.Retry)
                {
                    switch (BREvent.BnRmode)
                    {
                        case BackupRestoreMode.ModeRestoreReady:
                            {
                                // A ready retry waits one second on the dispatcher and then
                                // resends RestoreReady with the same _command.
                                this.Log("RestoreReady Retry #01");
                                Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                                    this.Log("RestoreReady Retry #02");
                                    System.Threading.Thread.Sleep(1000);
                                    this.Log("RestoreReady Retry #03");
                                    this._deviceHelper.RestoreReady(this._command);
                                    this.Log("RestoreReady Retry #04");
                                }), new object[0]);
                                break;
                            }
                        case BackupRestoreMode.ModeRestoreStart:
                            {
                                this.Log("RestoreStart Retry #01");
                                Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                                    // bRestoreStart is set when the start step succeeds with no
                                    // further app restore. A retry event that arrives after that
                                    // does not send RestoreStart again.
                                    if (!this.bRestoreStart)
                                    {
                                        this.Log("RestoreStart Retry #02");
                                        System.Threading.Thread.Sleep(1000);
                                        this.Log("RestoreStart Retry #03");
                                        this._deviceHelper.RestoreStart(2);
                                        this.Log("RestoreStart Retry #04");
                                    }
                                }), new object[0]);
                                break;
                            }
                    }
                }
                else if (bnRState == BackupRestoreState.NoSDCard)
                {
                    // With no SD card, the user is told, the dialog is torn down and closed, and
                    // in BAT mode a failure is reported together with _Restorefailitems.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                        Kies.UI.Dialogs.KiesMessageBox.Show(Res.MSG_NotSDCard, "BnR");
                        this.UnInitialize();
                        this.RestoreUI.Close();
                        if (this.isBATMode)
                        {
                            this.ReturnBATResult(false, string.Concat("No Restore Items. FailItem : ", this._Restorefailitems), 0, false);
                        }
                    }), new object[0]);
                }
                else
                {
                    // Any other failure state whose parameters contain "401" takes the
                    // verification path. The one-second timer is created once, reused, and fires
                    // _ReadyTimer.
                    if (BREvent.EventStringParams.Contains("401"))
                    {
                        this.Log("RestoreReady : AppVerifyOn");
                        if (this._Timer == null)
                        {
                            this._Timer = new System.Windows.Threading.DispatcherTimer()
                            {
                                Interval = new TimeSpan(0, 0, 1)
                            };
                            this._Timer.Tick += new EventHandler(this._ReadyTimer);
                        }

                        this._Timer.Start();
                    }
                    else if (BREvent.BnRContent == BackupRestoreItem.PIMS && BREvent.EventStringParams.Contains("7;pg"))
                    {
                        // A PIMS failure carrying "7;pg" writes 7 to BnRGroupExceptRecovery and
                        // clears bFinishPIMs. As a result, the next PIMSRestore call retries
                        // contacts with only the contacts path and resets the value to 0.
                        Common.Util.RegistryManager.SetValue<int>(string.Empty, "BnRGroupExceptRecovery", 7, RegistryValueKind.DWord);
                        this.bFinishPIMs = false;
                        ModemListing();
                    }
                    else
                    {
                        // Remaining failures end the restore. In BAT mode the state, mode and
                        // message are reported and the dialog is completed.
                        this.RestoreEventFail(BREvent);
                        if (this.isBATMode)
                        {
                            this.ReturnBATResult(false, string.Concat(
                                "RestoreEventFail. ",
                                string.Format("State : {0}, Mode : {1}, Msg : {2}", BREvent.BnRState.ToString(),
                                    BREvent.BnRmode.ToString(), BREvent.EventStringMessage)), 0, true);
                            this.CompleteCommand_Execute();
                        }
                    }
                }
            }
            else
            {
                this.Log("BackupRestoreState.Success");
                switch (BREvent.BnRmode)
                {
                    case BackupRestoreMode.ModeRestoreReady:
                        {
                            this.Log("ModeRestoreReady");
                            // Stops the verification timer so that a pending tick does not resend
                            // RestoreReady after ready has already succeeded.
                            if (this._Timer != null)
                            {
                                this._Timer.Stop();
                            }

                            // The continuation runs on its own thread because
                            // BackupReadyThreadFunc may block on AppReadyEvent until the popup is
                            // answered.
                            this._BackupReadyThread = new System.Threading.Thread(new ParameterizedThreadStart(this.BackupReadyThreadFunc));
                            this._BackupReadyThread.Start(this);
                            break;
                        }
                    case BackupRestoreMode.ModeRestoreStart:
                        {
                            this.Log("ModeRestoreStart #01");
                            // Only a start event with content None is acted on. Start events for
                            // individual items fall through with no action.
                            if (BREvent.BnRContent == BackupRestoreItem.None)
                            {
                                this.Log("ModeRestoreStart NONE");
                                this.RestoreStartCheckStatus(BREvent);
                                // With no queued app entries, or when Platform contains "bada",
                                // the restore finishes now: step 4 is shown, the result is
                                // Success, and RestoreFinish is sent only outside import/export
                                // mode.
                                if (this._listRestoreAppInfo.Count <= 0 || this._deviceHelper.Device.Platform.ToLowerInvariant().Contains("bada"))
                                {
                                    this.bRestoreStart = true;
                                    this.ChangeStep4(this._Restorefailitems, this._countOverItems, this._capacityOverItems,
                                        this._unstableItems);
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        this.SetRestoreResult(true, BackupRestoreMode.ModeRestoreFinish, RestoreState.Success);
                                        if (!this._bImportExport)
                                        {
                                            this._deviceHelper.RestoreFinish();
                                        }
                                    }), new object[0]);
                                }
                                else
                                {
                                    // This handler is detached before ApplicationRestoreStart
                                    // takes over, so app-restore events are not processed here. A
                                    // new delegate for the same target and method removes the
                                    // existing subscription.
                                    this._deviceHelper.BackupRestoreEvent -=
                                        new EventHandler<BackupRestoreEventArgs>(this.RestoreEvent);
                                    Application.Current.Dispatcher.BeginInvoke(
                                        (Action) (this.ApplicationRestoreStart), new object[0]);
                                }
                            }

                            break;
                        }
                    case BackupRestoreMode.ModeRestoreFinish:
                        {
                            this.Log("ModeRestoreFinish");
                            // The finish step stores the size and time, detaches this handler,
                            // deinitializes the helper, shows step 4 and reloads the device
                            // plugin. In BAT mode it returns after reporting success with
                            // selectedItems and fileTotalSize.
                            this.CurrentSBUFileInfo.BackupSize = fileTotalSize.ToString();
                            str = "RestoreSize : " + this.CurrentSBUFileInfo.BackupSize;
                            this.Log(str);
                            str = "RestoreSize : " + fileTotalSize.ToString();
                            this.Log(str);
                            this.CurrentSBUFileInfo.FinishDate = DateTime.Now.ToString();
                            this._deviceHelper.BackupRestoreEvent -= new EventHandler<BackupRestoreEventArgs>(this.RestoreEvent);
                            this._deviceHelper.BackupRestoreDeInit();
                            this.CurrentStep = RestoreStep.Step4;
                            this._devicehost.DevicePluginReload();
                            if (this.isBATMode)
                            {
                                str1 = string.Format("Success!. contents : {0}", selectedItems);
                                this.ReturnBATResult(true, str1, fileTotalSize, true);
                                return;
                            }
                            break;
                        }
                    case BackupRestoreMode.ModeRestoreCancel:
                        {
                            this.Log("ModeRestoreCancel");
                            // A device-side cancel is recorded as fail mode with the Cancel state,
                            // which SetRestoreResult maps to ERROR.
                            this.SetRestoreResult(false, BackupRestoreMode.ModeRestoreFail, RestoreState.Cancel);
                            break;
                        }
                    case BackupRestoreMode.ModeBackup:
                        {
                            this.Log("ModeBackup");
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Fires once per Start, because it stops the timer itself. It marks a verification ready
        /// request as pending, resends RestoreReady and opens or reuses the verification popup for
        /// the stored event.
        /// </summary>
        private void _ReadyTimer(object sender, EventArgs e)
        {
            this.Log("_ReadyTimer");
            this.bAppVerification = true;
            this._deviceHelper.RestoreReady(this._command);
            this.AppVerifyOptionPopup(this._BREvent);
            this._Timer.Stop();
        }

        /// <summary>
        /// Records a failed event: it flags the host as all-failed, stops the verification timer
        /// and reports Failed. Non-PIMS content ends the restore at step 4, while a PIMS failure
        /// lets the remaining file items continue.
        /// </summary>
        private void RestoreEventFail(BackupRestoreEventArgs BREvent)
        {
            this.Log("RestoreEvent FAIL Event StringMessage = " + BREvent.EventStringMessage);
            this.Log("RestoreEvent FAIL Event State = " + BREvent.BnRState.ToString());
            this._devicehost.BnRAllFail = true;
            if (this._Timer != null)
            {
                this._Timer.Stop();
            }

            this.SetRestoreResult(false, BackupRestoreMode.ModeRestoreFail, RestoreState.Failed);
            CurrentContentToLog(BREvent.BnRContent);
            if (BREvent.BnRContent != BackupRestoreItem.PIMS)
            {
                // Content None means the whole command failed. This branch and the other non-PIMS
                // branch below update the screen in the same way and differ only in the log line.
                if (BREvent.BnRContent == BackupRestoreItem.None)
                {
                    this.Log("RestoreEvent command fail");
                    this.CurrentSBUFileInfo.BackupSize = this.fileTotalSize.ToString();
                    string str = "RestoreSize : " + this.CurrentSBUFileInfo.BackupSize;
                    this.Log(str);
                    str = "RestoreSize : " + this.fileTotalSize.ToString();
                    this.Log(str);
                    this.CurrentSBUFileInfo.FinishDate = DateTime.Now.ToString();
                    this.SetRestoreResultVisibility(RestoreOrder.Fail);
                    this.CurrentStep = RestoreStep.Step4;
                    this.CancelItems = this.DisplayAllChangeStatus(RestoreState.Failed);
                    return;
                }
                this.Log("RestoreEvent DisplayAllFail");
                this.CurrentSBUFileInfo.BackupSize = this.fileTotalSize.ToString();
                string str1 = "RestoreSize : " + this.CurrentSBUFileInfo.BackupSize;
                this.Log(str1);
                str1 = "RestoreSize : " + this.fileTotalSize.ToString();
                this.Log(str1);
                this.CurrentSBUFileInfo.FinishDate = DateTime.Now.ToString();
                this.SetRestoreResultVisibility(RestoreOrder.Fail);
                this.CurrentStep = RestoreStep.Step4;
                this.CancelItems = this.DisplayAllChangeStatus(RestoreState.Failed);
                return;
            }
            // Contacts count as finished. Unless the file stage has already run, it is started
            // here so that files still get restored after the contacts failure.
            this.bFinishPIMs = true;
            if (!this.bFinishFiles)
            {
                this.bFinishFiles = true;
                bool flag = false;
                if (this.RestoreItemProperty != null && this.RestoreItemProperty.RestoreContentList != null)
                {
                    // The list order decides the outcome: every checked PIM-type entry before the
                    // first checked other entry is marked Failed, then the file restore starts and
                    // the loop stops, leaving later entries unchanged.
                    foreach (RestoreContent restoreContent in this.RestoreItemProperty.RestoreContentList)
                    {
                        if (!restoreContent.IsChecked)
                        {
                            continue;
                        }

                        if (restoreContent.BnRContentType == BackupRestoreItem.PIMS)
                        {
                            this.SetItemStatus(BackupRestoreItem.PIMS, RestoreState.Failed);
                        }
                        else if (restoreContent.BnRContentType == BackupRestoreItem.PersonalCalendar)
                        {
                            this.SetItemStatus(BackupRestoreItem.PersonalCalendar, RestoreState.Failed);
                        }
                        else if (restoreContent.BnRContentType == BackupRestoreItem.Memo)
                        {
                            this.SetItemStatus(BackupRestoreItem.Memo, RestoreState.Failed);
                        }
                        else if (restoreContent.BnRContentType == BackupRestoreItem.ToDoList)
                        {
                            this.SetItemStatus(BackupRestoreItem.ToDoList, RestoreState.Failed);
                        }
                        else
                        {
                            this.FilesRestoreStart();
                            flag = true;
                            break;
                        }
                    }
                }

                // When no file item started, a finished callback at 100 of 100 is issued so the
                // dialog reaches its completion path.
                if (!flag)
                {
                    this.TransferToDeviceCallBack(new CallbackInfo(CallError.False, CallStatus.Send_Finished, "", 100, 100, null));
                    return;
                }
            }
            else
            {
                // The file stage has already run, so only the finished callback is sent.
                this.TransferToDeviceCallBack(new CallbackInfo(CallError.False, CallStatus.Send_Finished, "", 100, 100, null));
                return;
            }
        }

        /// <summary>
        /// Publishes the result to the device host, and only in import/export mode. Ready maps to
        /// NOT_STARTED, Restoring to RUNNING and Success to OK; every other state, such as Failed
        /// or Cancel, maps to ERROR.
        /// </summary>
        private void SetRestoreResult(bool bFinish, BackupRestoreMode mode, RestoreState state)
        {
            if (!this._bImportExport)
            {
                return;
            }

            // Without a result object, UpdateBnREvent is still set so that whatever waits on it is
            // released.
            if (this._deviceHelper == null || this._deviceHelper.BnRResultState == null)
            {
                this._devicehost.UpdateBnREvent.Set();
                return;
            }

            this._deviceHelper.BnRResultState.BnRmode = mode;
            this._deviceHelper.BnRResultState.BnRContent = this._contentTypeState;
            this.Log(string.Concat("SetRestoreResult ", this._contentTypeState.ToString(), " : ", mode.ToString(), " - ", state.ToString()));
            if (state == RestoreState.Ready)
            {
                this._deviceHelper.BnRResultState.taskStatus = Kies.Interface.MainUI.TaskStatus.NOT_STARTED;
            }
            else if (state == RestoreState.Restoring)
            {
                this._deviceHelper.BnRResultState.taskStatus = Kies.Interface.MainUI.TaskStatus.RUNNING;
            }
            else if (state == RestoreState.Success)
            {
                this._deviceHelper.BnRResultState.taskStatus = Kies.Interface.MainUI.TaskStatus.OK;
            }
            else
            {
                this._deviceHelper.BnRResultState.taskStatus = Kies.Interface.MainUI.TaskStatus.ERROR;
            }

            this._devicehost.UpdateBnREvent.Set();
            // On finish, the folder two levels above the target file is deleted. For example,
            // "C:\t\a\b\f" becomes "C:\t\a\b" and then "C:\t\a", which is removed. The path needs
            // at least two backslashes for this.
            if (mode == BackupRestoreMode.ModeRestoreFinish && this._targetPath != "" && this._targetPath != null)
            {
                string str = this._targetPath.Substring(0, this._targetPath.LastIndexOf("\\"));
                str = str.Substring(0, str.LastIndexOf("\\"));
                if (!this.DeleteFolder(str))
                {
                    this.Log("DeleteFolder Temp Fail_1");
                }
            }

            // For a non-final result that is not an error, this blocks until UpdateInEEvent is
            // signalled, then resets it for the next wait. Final and error results return without
            // waiting.
            if (!bFinish && this._deviceHelper.BnRResultState.taskStatus != Kies.Interface.MainUI.TaskStatus.ERROR)
            {
                this._devicehost.UpdateInEEvent.WaitOne();
                this._devicehost.UpdateInEEvent.Reset();
            }
        }

        /// <summary>
        /// Called once per stage. It first marks any newly finished category as Success, then
        /// starts the first unfinished, checked category in the order contacts, calendar, tasks,
        /// memos, files. When everything is done it sends the finished callback.
        /// </summary>
        private void PIMSRestore()
        {
            this.Log("PIMSRestore");
            // A category turns Success only when both its finished flag and its Temp flag are set.
            // Clearing the Temp flag stops the status from being set again on later calls.
            if (this.bFinishPIMs && this.bFinishPIMsTemp)
            {
                this.SetItemStatus(BackupRestoreItem.PIMS, RestoreState.Success);
                this.bFinishPIMsTemp = false;
            }

            if (this.bFinishCals && this.bFinishCalsTemp)
            {
                this.SetItemStatus(BackupRestoreItem.PersonalCalendar, RestoreState.Success);
                // When _bSupportSplanner is set, calendar and tasks both also update the combined
                // CalendarTask item.
                if (RestoreDlgVM._bSupportSplanner)
                {
                    this.SetItemStatus(BackupRestoreItem.CalendarTask, RestoreState.Success);
                }

                this.bFinishCalsTemp = false;
            }

            if (this.bFinishMemos && this.bFinishMemosTemp)
            {
                this.SetItemStatus(BackupRestoreItem.Memo, RestoreState.Success);
                if (this._bSupportTmemo2)
                {
                    this.SetItemStatus(BackupRestoreItem.TouchMemo, RestoreState.Success);
                }

                this.bFinishMemosTemp = false;
            }

            if (this.bFinishTasks && this.bFinishTasksTemp)
            {
                this.SetItemStatus(BackupRestoreItem.ToDoList, RestoreState.Success);
                if (RestoreDlgVM._bSupportSplanner)
                {
                    this.SetItemStatus(BackupRestoreItem.CalendarTask, RestoreState.Success);
                }

                this.bFinishTasksTemp = false;
            }

            // bFinishPIMs is set before the request, so the next call moves on to the following
            // category. If several entries share a type, the last PIMS or Wallpaper path in the
            // list wins.
            if (!this.bFinishPIMs && this.GetCategoryIsChecked(BackupRestoreItem.PIMS))
            {
                this.bFinishPIMs = true;
                string str = "";
                string str1 = "";
                foreach (RestoreFileInfo _listRestoreFileInfo in this._listRestoreFileInfo)
                {
                    if (_listRestoreFileInfo._contentType == BackupRestoreItem.PIMS)
                    {
                        str = _listRestoreFileInfo._localPath;
                    }
                    else if (_listRestoreFileInfo._contentType == BackupRestoreItem.Wallpaper)
                    {
                        str1 = _listRestoreFileInfo._localPath;
                    }
                }

                // Cancel is disabled while the phonebook restore is sent.
                this.CancelEnable = false;
                this.CancelBtnVisibility = Visibility.Visible;
                this.ProgressString = "";
                this.ProgressValue = 0;
                this.SetItemStatus(BackupRestoreItem.PIMS, RestoreState.Restoring);
                this.TransferTitle = string.Format(Res.MSG_RestoringContent, Res.MNU_Phonebook);
                this.TransferFileName = Res.MNU_Contact;
                try
                {
                    // A stored 7 comes from RestoreEvent's "7;pg" branch. In that case only ";"
                    // plus the contacts path is sent and the value is reset to 0; otherwise
                    // "wallpaper;contacts" is sent. Exceptions are traced and swallowed, leaving
                    // bFinishPIMs true.
                    uint value = (uint)Common.Util.RegistryManager.GetValue(string.Empty, "BnRGroupExceptRecovery", 0);
                    if (value != 7)
                    {
                        this._deviceHelper.PhonebookRestroeReady(string.Concat(str1, ";", str));
                        this.Log(string.Concat("PHONEBOOK FILE PATH = [ ", str1, ";", str, " ]"));
                    }
                    else
                    {
                        Common.Util.RegistryManager.SetValue<int>(string.Empty, "BnRGroupExceptRecovery", 0, RegistryValueKind.DWord);
                        this._deviceHelper.PhonebookRestroeReady(string.Concat(";", str));
                        this.Log("PHONEBOOK FILE PATH = [ " + str + " ]");
                    }
                }
                catch (Exception exception)
                {
                    Trace.WriteLine(string.Concat("[Kies2.0][BnR] PhonebookRestroeReady : ", exception.Message, exception.StackTrace));
                }
            }
            else if (!this.bFinishCals && this.GetCategoryIsChecked(BackupRestoreItem.PersonalCalendar))
            {
                this.ProgressString = "";
                this.ProgressValue = 0;
                // Calendar, tasks and memos go through CalendarRestorReady with commands 1, 7 and
                // 8, and that method sets the passed finished flag.
                this.CalendarRestorReady(BackupRestoreItem.PersonalCalendar, Res.MNU_Calendar, 1, ref this.bFinishCals);
            }
            else if (!this.bFinishTasks && this.GetCategoryIsChecked(BackupRestoreItem.ToDoList))
            {
                this.ProgressString = "";
                this.ProgressValue = 0;
                this.CalendarRestorReady(BackupRestoreItem.ToDoList, Res.MNU_Task, 7, ref this.bFinishTasks);
            }
            else if (!this.bFinishMemos && (this.GetCategoryIsChecked(BackupRestoreItem.Memo) || (this._bSupportTmemo2 && this._bMemo)))
            {
                // Memos are attempted even when Memo is unchecked, provided TouchMemo support and
                // _bMemo are both set.
                this.ProgressString = "";
                this.ProgressValue = 0;
                this.CalendarRestorReady(BackupRestoreItem.Memo, Res.MNU_Memo, 8, ref this.bFinishMemos);
            }
            else if (!this.bFinishFiles)
            {
                // The file stage runs once. On devices whose Platform lacks "bada", entries of the
                // first selected type among Apps, Widget and App_Settings move to
                // _listRestoreAppInfo. They are then excluded from the file transfer and left for
                // the application restore after the start step.
                this.bFinishFiles = true;
                bool flag = false;
                if (!this._deviceHelper.Device.Platform.ToLowerInvariant().Contains("bada"))
                {
                    if (this.IsSelecetedItem(BackupRestoreItem.Apps))
                    {
                        this._listRestoreAppInfo.AddRange(this._listRestoreFileInfo.FindAll((RestoreFileInfo m) => m._contentType == BackupRestoreItem.Apps));
                        this._listRestoreFileInfo.RemoveAll((RestoreFileInfo m) => m._contentType == BackupRestoreItem.Apps);
                    }
                    else if (this.IsSelecetedItem(BackupRestoreItem.Widget))
                    {
                        this._listRestoreAppInfo.AddRange(this._listRestoreFileInfo.FindAll((RestoreFileInfo m) => m._contentType == BackupRestoreItem.Widget));
                        this._listRestoreFileInfo.RemoveAll((RestoreFileInfo m) => m._contentType == BackupRestoreItem.Widget);
                    }
                    else if (this.IsSelecetedItem(BackupRestoreItem.App_Settings))
                    {
                        this._listRestoreAppInfo.AddRange(this._listRestoreFileInfo.FindAll((RestoreFileInfo m) => m._contentType == BackupRestoreItem.App_Settings));
                        this._listRestoreFileInfo.RemoveAll((RestoreFileInfo m) => m._contentType == BackupRestoreItem.App_Settings);
                    }
                }

                if (this.RestoreItemProperty != null && this.RestoreItemProperty.RestoreContentList != null)
                {
                    if (this._bImportExport)
                    {
                        // In import/export mode, files start unless the device is not "bada" and
                        // selectedItems is exactly 65536.
                        if (this._deviceHelper.Device.Platform.ToLowerInvariant().Contains("bada") || this.selectedItems != 65536)
                        {
                            this.FilesRestoreStart();
                            flag = true;
                        }
                    }
                    else
                    {
                        foreach (RestoreContent restoreContent1 in this.RestoreItemProperty.RestoreContentList)
                        {
                            // Skips unchecked entries, PIM-type entries, and app-type entries on
                            // devices that are not "bada". The first remaining entry resets the
                            // progress, enables Cancel and starts the file restore.
                            if (!restoreContent1.IsChecked || restoreContent1.BnRContentType == BackupRestoreItem.PIMS || restoreContent1.BnRContentType == BackupRestoreItem.PersonalCalendar || restoreContent1.BnRContentType == BackupRestoreItem.Memo || restoreContent1.BnRContentType == BackupRestoreItem.ToDoList || restoreContent1.BnRContentType == BackupRestoreItem.CalendarTask || (restoreContent1.BnRContentType == BackupRestoreItem.Apps || restoreContent1.BnRContentType == BackupRestoreItem.Widget || restoreContent1.BnRContentType == BackupRestoreItem.App_Settings) && !this._deviceHelper.Device.Platform.ToLowerInvariant().Contains("bada"))
                            {
                                continue;
                            }

                            this.TransferProgressMax = 0;
                            this._tempProgressValue = 0;
                            this.ProgressString = "";
                            this.ProgressValue = 0;
                            this.CancelEnable = true;
                            this.CancelBtnVisibility = Visibility.Visible;
                            this.FilesRestoreStart();
                            flag = true;
                            break;
                        }
                    }
                }

                // When nothing started, the completing title is shown and the finished callback is
                // sent directly.
                if (!flag)
                {
                    this.ProgressString = "";
                    this.ProgressValue = 0;
                    this.TransferTitle = string.Format(Res.MSG_RestoringCompleting, new object[0]);
                    this.TransferToDeviceCallBack(new CallbackInfo(CallError.False, CallStatus.Send_Finished, "", 100, 100, null));
                }
            }
            else
            {
                // Every stage has already finished, so the completing title and the finished
                // callback end the sequence.
                this.ProgressString = "";
                this.ProgressValue = 0;
                this.TransferTitle = string.Format(Res.MSG_RestoringCompleting, new object[0]);
                this.TransferToDeviceCallBack(new CallbackInfo(CallError.False, CallStatus.Send_Finished, "", 100, 100, null));
            }
        }

        /// <summary>
        /// Finds the backup file for Item and, for calendar or tasks, its attachment file; memos
        /// have no attachment match. It marks the matching item as Restoring and sends the restore
        /// request. The ref flag ends up true whether or not a request was sent.
        /// </summary>
        private void CalendarRestorReady(BackupRestoreItem Item, string itemname, uint command, ref bool itemfinish)
        {
            string str = "";
            string str1 = "";
            foreach (RestoreFileInfo _listRestoreFileInfo in this._listRestoreFileInfo)
            {
                if (_listRestoreFileInfo._contentType == Item)
                {
                    str = _listRestoreFileInfo._localPath;
                }
                else if (Item == BackupRestoreItem.PersonalCalendar && _listRestoreFileInfo._contentType == BackupRestoreItem.CalendarAttach || Item == BackupRestoreItem.ToDoList && _listRestoreFileInfo._contentType == BackupRestoreItem.TaskAttach)
                {
                    str1 = _listRestoreFileInfo._localPath;
                }
            }

            this.CancelEnable = false;
            this.CancelBtnVisibility = Visibility.Visible;
            // An empty path means no backup file of this type exists. The item is marked finished
            // and no request or status change is made.
            if (str == "")
            {
                itemfinish = true;
                return;
            }

            // On supporting devices, calendar or task items update the combined CalendarTask item,
            // and memos update TouchMemo instead of Item.
            if (RestoreDlgVM._bSupportSplanner && this.isCalendarTask(Item))
            {
                this.SetItemStatus(BackupRestoreItem.CalendarTask, RestoreState.Restoring);
            }
            else if (this._bSupportTmemo2 && this._bMemo && Item == BackupRestoreItem.Memo)
            {
                this.SetItemStatus(BackupRestoreItem.TouchMemo, RestoreState.Restoring);
            }
            else
            {
                this.SetItemStatus(Item, RestoreState.Restoring);
            }

            this.TransferTitle = string.Format(Res.MSG_RestoringContent, itemname);
            this.TransferFileName = itemname;
            // The attachment is appended only when the matching support string equals "TRUE",
            // ignoring case. For example, "c" and "a" become "c;a". Otherwise the attachment path
            // is not sent.
            if (Item == BackupRestoreItem.PersonalCalendar && this.SupportMultiLocalCalendar.ToUpperInvariant() == "TRUE" || Item == BackupRestoreItem.ToDoList && this.SupportTodoGroup.ToUpperInvariant() == "TRUE")
            {
                str = string.Concat(str, ";", str1);
            }

            try
            {
                // A failed request is logged and swallowed, and PIMSRestore is not told about it.
                this._deviceHelper.CalendarRestroeReady(command, str);
            }
            catch (Exception exception)
            {
                this.Log(str);
                Trace.WriteLine(string.Concat("CalendarRestorReady : ", exception.Message, exception.StackTrace));
            }

            // The flag is set even after an exception, so the next PIMSRestore call moves on to
            // the following category instead of retrying this one.
            itemfinish = true;
        }
    }
}
