/*
 * Handles the device-side events of a backup run and the bookkeeping around them. The application
 * phase first analyses the ready response and marks the flagged applications in the list manager,
 * then handles each start event by copying one application to the PC. Application listing walks
 * the category lists and, on bada platforms, the detail requests, then may start the pending
 * backup. Other members record excluded items and decode item-status strings. The handlers share
 * state: memoryLack, _applicationTotalSize, _numberOfApp and the entries' Status, so the ready
 * analysis has to run before GetNextApplicationInfo selects applications.
 */
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;
using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.UI.Dialogs;
using Kies.Common.Util;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace Kies.Plugin.DeviceHost.Popup
{
    public partial class BackUpDlgVM : ViewModelBase
    {
        /// <summary>
        /// Device events can arrive off the UI thread, so every branch that touches view-model
        /// state or shows a message box posts its work through Dispatcher.BeginInvoke. Each branch
        /// that ends the application phase detaches this handler before it leaves.
        /// </summary>
        private void BackupApplicationEvent(object sender, BackupRestoreEventArgs e)
        {
            try
            {
                // Modes other than application_Ready and application_start are ignored here.
                switch (e.BnRmode)
                {
                    case BackupRestoreMode.application_Ready:
                        switch (e.BnRState)
                        {
                            // A Retry state re-sends the ready request with the same parameter.
                            // The one-second pause runs inside the posted action, so it blocks the
                            // dispatcher thread while it waits.
                            case BackupRestoreState.Retry:
                                OBRARENLogger.Log("[BackUpDlgVM] : BackupApplicationReady Retry #01");
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    OBRARENLogger.Log("[BackUpDlgVM] : BackupApplicationReady Retry #02");
                                    Thread.Sleep(1000);
                                    OBRARENLogger.Log("[BackUpDlgVM] : BackupApplicationReady Retry #03");
                                    _deviceHelper.BackupApplicationReady(BackupApplicationReadyParam);
                                    OBRARENLogger.Log("[BackUpDlgVM] : BackupApplicationReady Retry #04");
                                }));
                                break;
                            // A ready failure ends the run: the handler is detached, the operation
                            // is flagged cancelled and failed, and the dialog moves to Step3 to
                            // show the result.
                            case BackupRestoreState.Failed:
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    SetBackupResult(0, BackupRestoreState.Failed, 0);
                                    _deviceHelper.BackupRestoreEvent -= new EventHandler<BackupRestoreEventArgs>(BackupApplicationEvent);
                                    OBRARENLogger.Log("[BackUpDlgVM] : ApplicationReady is fail");
                                    bCancelOperation = true;
                                    IsBackupFailed = true;
                                    CurrentStep = StepLevel.Step3;
                                    uiChangeStep(CurrentStep);
                                }));
                                break;
                            // Result and any state not listed above are treated as the ready
                            // response. That response carries the per-application status string
                            // parsed by the helpers below.
                            case BackupRestoreState.Result:
                            default:
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    // An empty response carries no application statuses to act on,
                                    // so the backup is closed as failed.
                                    if(string.IsNullOrEmpty(e.EventStringMessage))
                                    {
                                        _deviceHelper.BackupRestoreEvent -= new EventHandler<BackupRestoreEventArgs>(BackupApplicationEvent);
                                        OBRARENLogger.Log("[BackUpDlgVM] : EventStringMessage is null");
                                        bCancelOperation = true;
                                        IsBackupFailed = true;
                                        CurrentStep = StepLevel.Step3;
                                        uiChangeStep(CurrentStep);
                                        SetBackupResult(0, BackupRestoreState.Failed, 0);
                                        return;
                                    }
                                    // A memory-full entry in the response aborts before any status
                                    // is written, and it sets the shared memory-full flag on
                                    // BatchService.
                                    if (CheckApplicationMemoryFullReadyResponse(e.EventStringMessage))
                                    {
                                        KiesMessageBox.Show(Res.MSG_MDGFileSizeInteralNoty1, Res.MNU_Notice);
                                        BatchService._isMemoryFullBackupApp = true;
                                        _deviceHelper.BackupRestoreEvent -= new EventHandler<BackupRestoreEventArgs>(BackupApplicationEvent);
                                        OBRARENLogger.Log("[BackUpDlgVM] : Device is not ready to backup.");
                                        bCancelOperation = true;
                                        IsBackupFailed = true;
                                        CurrentStep = StepLevel.Step3;
                                        uiChangeStep(CurrentStep);
                                        SetBackupResult(0, BackupRestoreState.Failed, 0);
                                        return;
                                    }
                        
                                    OBRARENLogger.Log(string.Format("[BackUpDlgVM] : Response of application/ready  is {0}.", e.EventStringMessage));
                                    // Analysis writes a Status into each flagged application entry
                                    // and returns the total excluded bytes. The stored value is
                                    // reused by the start handler's failure branch to decide
                                    // whether to show the memory notice.
                                    uint bytesizeExcluded = AnalyzeOfApplicationReadyResponse(e.EventStringMessage);
                                    memoryLack = bytesizeExcluded;
                                    // AnalyzeOfApplicationReadyResponse sets _applicationTotalSize
                                    // to 1 when the sizes of the flagged applications add up to
                                    // the whole total. This check therefore aborts when nothing is
                                    // left to back up.
                                    if(_applicationTotalSize == 1)
                                    {
                                        _deviceHelper.BackupRestoreEvent -= new EventHandler<BackupRestoreEventArgs>(BackupApplicationEvent);
                                        OBRARENLogger.Log("[BackUpDlgVM] : Device is not ready to backup.");
                                        bCancelOperation = true;
                                        IsBackupFailed = true;
                                        CurrentStep = StepLevel.Step3;
                                        uiChangeStep(CurrentStep);
                                        SetBackupResult(0, BackupRestoreState.Failed, 0);
                                        return;
                                    }
                                    // Some applications were excluded but others remain, so the
                                    // user is told and the backup continues.
                                    if (bytesizeExcluded > 0)
                                    {
                                        KiesMessageBox.Show(string.Format(Res.MSG_BackupItemsExcluded, Res.MNU_ItemApplication), Res.MNU_Backup, MessageBoxButton.OK);
                                    }
                                    // The handler is detached before the listing step begins, so
                                    // CallListAllFiles runs with this handler no longer attached.
                                    _deviceHelper.BackupRestoreEvent -= new EventHandler<BackupRestoreEventArgs>(BackupApplicationEvent);
                                    CallListAllFiles(e);
                                }));
                                break;
                        }
                        break;
                    case BackupRestoreMode.application_start:
                        // The retry re-sends the start command in the form "length,id;". For
                        // example, an ID of "com.x" produces "5,com.x;".
                        if (e.BnRState == BackupRestoreState.Retry)
                        {
                            OBRARENLogger.Log("[BackUpDlgVM] : BackupApplicationStart Retry #01");
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                OBRARENLogger.Log("[BackUpDlgVM] : BackupApplicationStart Retry #02");
                                Thread.Sleep(1000);
                                OBRARENLogger.Log("[BackUpDlgVM] : BackupApplicationStart Retry #03");
                                _deviceHelper.BackupApplicationStart(string.Format("{0},{1};", _currentapplication.ApplicationID.Length, _currentapplication.ApplicationID));
                                OBRARENLogger.Log(string.Format("[BackUpDlgVM] : BackupApplicationStart(app is {0})", _currentapplication.ApplicationName));
                                OBRARENLogger.Log("[BackUpDlgVM] : BackupApplicationStart Retry #04");
                            }));
                        }
                        else
                        {
                            // A failure is counted, and the memory notice is shown when the ready
                            // phase reported excluded bytes. memoryLack is reset so that notice
                            // appears at most once per ready response. Execution then continues to
                            // the transfer step below.
                            if(e.BnRState == BackupRestoreState.Failed)
                            {
                                _numberOfAppFail++;
                                OBRARENLogger.Log(string.Format("[BackUpDlgVM] : {0} app is failed.", _currentapplication.ApplicationName));
                                if (memoryLack > 0)
                                {
                                    BatchService._isMemoryFullBackupApp = true;
                                    KiesMessageBox.Show(Res.MSG_MDGFileSizeInteralNoty1, Res.MNU_Notice);
                                    memoryLack = 0;
                                }
                            }
                            // memory_Only stops the whole run rather than skipping a single
                            // application.
                            if(e.BnRState == BackupRestoreState.memory_Only)
                            {
                                KiesMessageBox.Show(Res.MSG_MDGFileSizeInteralNoty1, Res.MNU_Notice);
                                _deviceHelper.BackupRestoreEvent -= new EventHandler<BackupRestoreEventArgs>(BackupApplicationEvent);
                                OBRARENLogger.Log("[BackUpDlgVM] : It is not enough memory for backup app start");
                                BatchService._isMemoryFullBackupApp = true;
                                bCancelOperation = true;
                                IsBackupFailed = true;
                                CurrentStep = StepLevel.Step3;
                                uiChangeStep(CurrentStep);
                                SetBackupResult(0, BackupRestoreState.Failed, 0);
                                return;
                            }

                            string driveletter;
                            string drivePath;
                            // PrepareForTransfer returns the connection for the hidden drive,
                            // along with that drive's letter and a local target path. A null
                            // connection means the drive was not found.
                            IDeviceConnectionInfo hiddenConnectionInfo = PrepareForTransfer(out driveletter, out drivePath);

                            CreateTargetFolderIfNotExist(drivePath);
                            if (hiddenConnectionInfo != null)
                            {
                                _applicationStartRetry++;
                                // Everything after the first ':' of the full path is kept. For
                                // example, "X:/apps/a" becomes "/apps/a". If the path has no ':',
                                // IndexOf returns -1, the start index becomes 0, and the whole
                                // path is used.
                                FileInfo_ fileinfo = new FileInfo_(
                                                                hiddenConnectionInfo,
                                                                _currentapplication.ApplicationFullPath.Substring(
                                                                _currentapplication.ApplicationFullPath.IndexOf(":") + 1),
                                                                string.Empty,
                                                                string.Empty,
                                                                _currentapplication.ApplicaionSize,
                                                                DateTime.MinValue,
                                                                DateTime.MaxValue,
                                                                false);

                                // A Start callback carrying this file is reported through
                                // ListCallBack before the transfer begins.
                                CallbackInfo info = new CallbackInfo(
                                    CallError.None,
                                    CallStatus.Start,
                                    string.Empty,
                                    0,
                                    0,
                                    fileinfo,
                                    null
                                );

                                ListCallBack(info);


                                List<string> list = new List<string>();
                                list.Add(driveletter);
                                // Only the one drive letter is transferred. Progress and
                                // completion are reported through
                                // BackupTransferProcCallBackApplication with the application sync
                                // flag.
                                _deviceHelper.TransferToPC(hiddenConnectionInfo, list.ToArray(), _configurationTotalSize, drivePath,
                                    new ExecCallback(BackupTransferProcCallBackApplication), TransferPCFlag.Files_sync_Application);
                            }
                            else
                            {
                                // Without a hidden drive nothing can be copied, so the run is
                                // closed as failed.
                                _deviceHelper.BackupRestoreEvent -= new EventHandler<BackupRestoreEventArgs>(BackupApplicationEvent);
                                OBRARENLogger.Log("[BackUpDlgVM] : It is not found hidden drive in device.");
                                bCancelOperation = true;
                                IsBackupFailed = true;
                                CurrentStep = StepLevel.Step3;
                                uiChangeStep(CurrentStep);
                                SetBackupResult(0, BackupRestoreState.Failed, 0);
                                return;
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only logged, and the dialog state is left as it was.
                OBRARENLogger.Log("[BackUpDlgVM] : " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Scans forward from _numberOfApp and returns the next entry that is checked and has
        /// Status 0. Entries flagged by the ready analysis have a non-zero Status, so they are
        /// skipped. The index is advanced past every entry read, including the one returned, so the
        /// next call continues after it.
        /// </summary>
        private BnRApplicationInfo GetNextApplicationInfo()
        {
            BnRApplicationInfo info = null;

            do
            {
                info = _appListManager.GetApplicationElement(_numberOfApp);

                // At the end of the list the method returns null. _numberOfApp stays at that
                // index, so later calls also return null.
                if (info == null) break;

                _numberOfApp++;

            } while (!info.IsChecked || info.Status != 0);

            return info;
        }

        /// <summary>
        /// Uses the same entry layout as AnalyzeOfApplicationReadyResponse. The first two non-empty
        /// ';' entries are skipped, and the rest are split on ','. The method returns true as soon
        /// as the third field of any entry equals 6.
        /// </summary>
        private bool CheckApplicationMemoryFullReadyResponse(string param)
        {
            string[] appitems = param.Split(';');
            bool fullmemory = false;
            int idx = 0;
            foreach (string appitem in appitems)
            {
                if (string.IsNullOrEmpty(appitem)) continue;

                // Empty entries are skipped before this counter is checked, so only non-empty
                // entries count toward the two that are skipped.
                if (idx < 2)
                {
                    idx++;
                    continue;
                }

                string[] info = appitem.Split(',');
                uint appiDx = Convert.ToUInt32(info[0]);
                uint downloadstate = Convert.ToUInt32(info[2]);
                if (downloadstate ==6)
                {
                    fullmemory = true;
                    break;
                }  
            }
            return fullmemory;
        }
        
        /// <summary>
        /// For each entry after the first two non-empty ones, the second field selects the
        /// application and the third field is its state. When the state is non-zero, that state is
        /// stored in the entry's Status, the fourth field is added to the excluded total, and the
        /// app's own size is added to bytesize. Example: for "h1;h2;3,X,0,0;4,Y,2,500;", X is left
        /// untouched, while Y gets Status 2 and contributes 500 excluded bytes.
        /// </summary>
        private uint AnalyzeOfApplicationReadyResponse(string param)
        {
            string[] appitems = param.Split(';');
            int idx = 0;
            uint bytesizuExcluded = 0;
            uint bytesize = 0;
            foreach (string appitem in appitems)
            {
                if (string.IsNullOrEmpty(appitem)) continue;

                if (idx < 2)
                {
                    idx++;
                    continue;
                }

                string[] info = appitem.Split(',');
                uint appiDx = Convert.ToUInt32(info[0]);
                uint downloadstate = Convert.ToUInt32(info[2]);
                // Entries whose key is not in the list manager are ignored, and they add nothing
                // to either sum.
                BnRApplicationInfo appinfo = _appListManager.GetApplicationElement(info[1]);
                if (appinfo != null)
                {
                    if(downloadstate != 0)
                    {
                        appinfo.Status = downloadstate;
                        bytesizuExcluded+= Convert.ToUInt32(info[3]);
                        bytesize+= appinfo.ApplicaionSize;
                    }
                }
            }
            // When the flagged applications account for the whole total size,
            // _applicationTotalSize is replaced with 1. The ready handler checks for that value to
            // abort.
            if(_applicationTotalSize == bytesize)
            {
                _applicationTotalSize = 1;
            }
            return bytesizuExcluded;
        }

        /// <summary>
        /// The message is "APPLIST:" followed by the kind, a ':', and the payload. For example,
        /// "APPLIST:2:&lt;data&gt;" gives kind 2. If the kind does not parse, nKind stays 0 and the
        /// payload is treated as the first list.
        /// </summary>
        private void ApplicationListingEvent(BackupRestoreEventArgs e)
        {
            string appdata = e.EventStringMessage.Replace("APPLIST:", "");
            int nKind = 0;
            int.TryParse(appdata.Substring(0, appdata.IndexOf(":")), out nKind);
            // The listing handler is detached on every response, including the last one.
            _deviceHelper.BackupRestoreEvent -= BackupEventToListing;
            // Kind 0 is parsed as "APP" entries. If bit 2 of ApplicationDriveList is set, list 2
            // is requested next and this method returns until that response arrives.
            if (nKind == 0)
            {
                appdata = appdata.Substring(appdata.IndexOf(":") + 1);
                ParseXMLDataToApplicationInfo(appdata, "app".ToUpperInvariant());
                if ((_appListManager.ApplicationDriveList & 2) == 2)
                {
                    LoadApplicationListXML(2);
                    return;
                }
                NextDoFinishApplicationListting();
            }
            else if (nKind == 2)
            {
                appdata = appdata.Substring(appdata.IndexOf(":") + 1);
                ParseXMLDataToApplicationInfo(appdata, "java".ToUpperInvariant());
                if ((_appListManager.ApplicationDriveList & 4) == 4)
                {
                    LoadApplicationListXML(4);
                    return ;
                }
                NextDoFinishApplicationListting();
            }
            else if (nKind == 4)
            {
                appdata = appdata.Substring(appdata.IndexOf(":") + 1); 
                ParseXMLDataToApplicationInfo(appdata, "widget".ToUpperInvariant());  
                NextDoFinishApplicationListting();  
            }  
            else if (nKind == 1 || nKind == 3 || nKind == 5)
            {
                appdata = appdata.Substring(appdata.IndexOf(":") + 1);
                _appListManager.AddApplicationDetailInfo(appdata);
                NextDoFinishApplicationListting();
            }
        }

        /// <summary>
        /// Detail requests are issued one application at a time, and only when the platform string
        /// contains "bada". On other platforms, or once no ID is left, listing is marked finished
        /// and the checked-count and checked-size bindings are refreshed. A backup that was
        /// requested while listing was still running is then started.
        /// </summary>
        private void NextDoFinishApplicationListting()
        {
            int ncount = 0;
            string nextApp = _appListManager.GetNextApplicationID(ref ncount);
            if (nextApp != null)
            {
                if (_appListManager.PlatForm.Contains("bada"))
                {
                    LoadApplicationInfoDetail(nextApp, ncount);
                    return;
                }
            }
            _appListManager.IsListingFinished = true;
            IsAppListLoading = false;
            OnPropertyChanged("CheckedAppSize");
            OnPropertyChanged("CheckedAppCount");
            if (_bBackupRequested)
            {
                StartBackup();
            }
        }

        /// <summary>
        /// Rebuilds the comma-separated list of excluded item names from _discardItem and marks
        /// each matching content Excluded, except DRM. Enum.GetValues returns values in ascending
        /// order, so the Bookmark flag only affects Network when Bookmark has the lower value.
        /// </summary>
        public void SetDiscardItemStatus()
        {
            bool mptrchecked = false;
            _discardItemstr = "";
            foreach (BnRIndex item in Enum.GetValues(typeof(BnRIndex)))
            {
                BackupRestoreItem cont = GetBnRContentsByBnRIndex(item);
                if (IsContainContentInItem(cont, _discardItem))
                {
                    if (item != BnRIndex.DRM)
                        ChangeContentState(cont, BackupState.Excluded);
                    _discardItemstr += GetResourceStringByBnRIndex(item) + ",";
                    if (item == BnRIndex.Bookmark)
                    {
                        mptrchecked = true;
                    }
                    else if (item == BnRIndex.Network)
                    {
                        if (mptrchecked == true)
                        {
                            // When both Bookmark and Network are discarded, the bookmark name text
                            // is removed from the string built so far.
                            _discardItemstr = _discardItemstr.Replace(Res.MNU_ItemBookmark, "");
                        }
                    }
                }
            }
            // The trailing comma is removed by cutting the string at its last ','.
            _discardItemstr = _discardItemstr.Remove(_discardItemstr.LastIndexOf(','));
            DiscardBackupItemsString = _discardItemstr;
        }

        /// <summary>
        /// For each discarded item that is not multimedia, Application or EBook, the value "FALSE"
        /// is written under the item's enum name in the key _regRoot.
        /// </summary>
        public void SetDiscardItemRegistryStatus()
        {
            _discardItemstr = "";
            foreach (BnRIndex item in Enum.GetValues(typeof(BnRIndex)))
            {
                BackupRestoreItem cont = GetBnRContentsByBnRIndex(item);
                if (!IsMultimediaFiles(cont) && item != BnRIndex.Application && item != BnRIndex.EBook)
                {
                    if (IsContainContentInItem(cont, _discardItem))
                    {
                        RegistryManager.SetValue<string>(_regRoot, item.ToString(), "FALSE", Microsoft.Win32.RegistryValueKind.String);
                    }
                }
            }
        }

        public MessageBoxResult ShowContinuePopup()
        {
            MessageBoxResult nResult = KiesMessageBox.Show(Res.MSG_BackupCannotAllItemWarning, Res.MNU_Backup, MessageBoxButton.YesNo);
            return nResult;
        }

        /// <summary>
        /// Decodes a status string where the first two ';' entries are skipped and each later entry
        /// has the form "hexItem,result". The item bits of every entry whose result is 0 are OR-ed
        /// together. A null or empty input returns 0, and an input with no entries past the first
        /// two returns -1.
        /// </summary>
        private int GetAvailableBackupItemStatus(string itemstring)
        {
            int nRet = 0;
            bool bNoItem = false;
            if (itemstring == null || itemstring == "") return nRet;
            int idx = 0;
            String[] items = itemstring.Split(';');
            foreach (string item in items)
            {
                // Empty entries also advance idx here. For example, in "a;b;1A,0;4,1;", "1A" adds
                // 26 and "4" is skipped because its result is 1, so the method returns 26.
                if (idx < 2 || item == null || item == "")
                {
                    idx++;
                    continue;
                }
                bNoItem = true;
                String[] status = item.Split(',');
                int nItem = Convert.ToInt32(status[0], 16);
                int nResult = Convert.ToInt32(status[1]);
                if (nResult == 0)
                {
                    nRet = nRet | nItem;
                }
            }
            if (bNoItem == false)
                nRet = -1;
            return nRet;
        }

        /// <summary>
        /// Only the Default mode is acted on, and events in any other mode are logged and then
        /// dropped.
        /// </summary>
        private void BackupEvent(object sender, BackupRestoreEventArgs e)
        {
            try
            {
                Log(string.Format("[EvvinorBnR][BackupEvent] e.BnRMode is {0}, e.BnRState is {1}", e.BnRmode.ToString(), e.BnRState.ToString()));
                switch (e.BnRmode)
                {
                    case BackupRestoreMode.Default:
                        {
                            // The raw message is stored per content type. The calendar, task and
                            // memo messages get a trailing ';', while the phonebook message is
                            // stored as it arrives.
                            if (_currentContent == BackupRestoreItem.PhoneBook)
                            {
                                _stBnREventMsg._phonebookEventMsg = e.EventStringMessage;
                            }
                            else if (_currentContent == BackupRestoreItem.Calendar)
                            {
                                _stBnREventMsg._calendarEventMsg = e.EventStringMessage + ";";
                            }
                            else if (_currentContent == BackupRestoreItem.Todo)
                            {
                                _stBnREventMsg._taskEventMsg = e.EventStringMessage + ";";
                            }
                            else if (_currentContent == BackupRestoreItem.Memo)
                            {
                                _stBnREventMsg._memoEventMsg = e.EventStringMessage + ";";
                            }

                            switch (e.BnRState)
                            {
                                // A Retry re-issues BackupReady for the same checked items after a
                                // one-second pause on the dispatcher thread.
                                case BackupRestoreState.Retry:
                                    {
                                        Log("BackupReady Retry #01");
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                Log("BackupReady Retry #02");
                                                Thread.Sleep(1000);
                                                Log("BackupReady Retry #03");
                                                _deviceHelper.BackupReady(_checkedItem);
                                                Log("BackupReady Retry #04");
                                            }));
                                    }
                                    break;
                                // ReadOnly and Failed show the same failure popup. For each
                                // checked item, a CRM action is logged as Backup_ready_FAIL when
                                // the state is Failed and as UnExpectedError_FAIL when it is
                                // ReadOnly.
                                case BackupRestoreState.ReadOnly:
                                case BackupRestoreState.Failed:
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            DisplayFailPopup(Res.MSG_BackupFailByUnexprectedErrorMessage, false);
                                            foreach(BnRIndex index in Enum.GetValues(typeof(BnRIndex)))
                                            {
                                                if(IsContainContentInItem(GetBnRContentsByBnRIndex(index), _checkedItem))
                                                {
                                                    if (e.BnRState == BackupRestoreState.Failed)
                                                    {
                                                        _devicehost.PluginHost.CRMManager.AddAction((Kies.Interface.Util.CRM_Category)Kies.Interface.Util.CRM_Category.OptimizedBackup,
                                                        GetSubCategory(index), BackUpFailList.Backup_ready_FAIL.ToString(), false);
                                                    }
                                                    else
                                                    {
                                                        _devicehost.PluginHost.CRMManager.AddAction((Kies.Interface.Util.CRM_Category)Kies.Interface.Util.CRM_Category.OptimizedBackup,
                                                        GetSubCategory(index), BackUpFailList.UnExpectedError_FAIL.ToString(), false);
                                                    }
                                                }
                                            }
                                        }));
                                    break;
                                // Waiting needs no action, and the next event for this operation
                                // is handled when it arrives.
                                case BackupRestoreState.Waiting:
                                    break;
                                // Every other state is passed to BackupEventDefault along with the
                                // already-stored message.
                                default:
                                    BackupEventDefault(e);
                                    break;
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Failures are written to the trace output only, so the backup state is left
                // unchanged.
                Trace.WriteLine("[Evvinor2.0][BnR] BackupEvent : " + ex.Message + ex.StackTrace);
            }
        }
    }
}
