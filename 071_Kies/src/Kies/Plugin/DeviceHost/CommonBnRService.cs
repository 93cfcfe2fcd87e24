/*
 * Coordinates backup and restore of device content for one batch item: it reads the device's
 * "Contents" profile into _listBnRProfileInfo, builds a bitmask of selected items, runs the
 * ready/finish handshake with DeviceHelper, and turns the device's reported state into progress on
 * a task provider. Requests go out through DeviceHelper, and replies come back through
 * BackupRestoreEvent into BackupEventToListing. That handler posts its work to the WPF dispatcher,
 * and either ends the batch service or releases _waitReadyEvent for a waiting thread.
 * GetContentsProfile must fill _listBnRProfileInfo before the methods that read paths, sizes and
 * Bada entries from it, and InitTaskProvider must run before the UpdateWorkingStatus methods,
 * which do nothing without a provider. SetEndWorkingStatus is the common exit: it closes the task
 * and calls EndBatchService.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Threading;
using Kies.Interface.Device;
using Kies.Interface.MainUI;
using Kies.Interface.Framework;
using Kies.Common.Util;
using Kies.Locale.Resources;
using Kies.Plugin.DeviceHost.Popup;
using System.IO;

namespace Kies.Plugin.DeviceHost
{
    public partial class CommonBnRService : BatchService
    {
        /// <summary>
        /// Cached "Contents" profile of the device. IsExistInProfileList or GetContentsProfile
        /// fetches it on first use, and later profile lookups reuse it.
        /// </summary>
        private IDeviceProfile _deviceProfile;

        public bool bDRM = false;
        /// <summary>
        /// GetContentsProfile only fills this list when it already exists and is empty. The other
        /// readers loop over it without a null check, so it must be created before they run.
        /// </summary>
        public List<BnRProfileInfo> _listBnRProfileInfo = null;
        protected ITaskProvider _taskProvider = null;
        /// <summary>
        /// Set through SetListContainer, so this instance and its caller share one dictionary
        /// object.
        /// </summary>
        protected Dictionary<BatchServiceType, Dictionary<IDeviceConnectionInfo, MultimediaTransferItem>> _multimediaItems = null;
        protected Dictionary<IDeviceConnectionInfo, MultimediaTransferItem> OthersItemDic = null;
        /// <summary>
        /// Each entry has the form "prefix:path". GetBadaAdditionalPath returns the part after the
        /// first colon of the first entry that names this item's setting file.
        /// </summary>
        public List<string> _BadaAdditionalPathList = null;
        /// <summary>
        /// Bitmask that BackupReady computes. The busy retry in BackupEventToListing and the timer
        /// tick send it again unchanged.
        /// </summary>
        protected uint BackupReadyItems = 0;
        public uint tempRestoreItem = 0;
        protected string CurrentPlatformName = null;
        protected string CurrentExtension = null;
        public string RestoreModelName = "";
        protected bool bSupportBnR = false;
        protected bool bAppCountZero = false;
        /// <summary>
        /// Its Tick handler sends BackupReadyItems again and stops the timer once DeviceHelper is
        /// null.
        /// </summary>
        System.Windows.Threading.DispatcherTimer _busyTimer = new System.Windows.Threading.DispatcherTimer();
        /// <summary>
        /// UpdateWorkingStatus_Restore compares this with the current Type to decide whether the
        /// running restore item is the last one.
        /// </summary>
        public BatchServiceType LastBnRType = BatchServiceType.None;
        /// <summary>
        /// Passed to UpdateWorkingStatus_Restore when the device reports FINISH, where it fills the
        /// "restoring" title.
        /// </summary>
        protected string ItemType = string.Empty;
        protected Thread _exportThread;
        protected Thread _BackupThread;
        protected Thread _importThread;
        protected Thread _RestoreThread;
        /// <summary>
        /// Auto-reset, so each Set releases exactly one waiter. BackupReady sets it when no
        /// handshake is needed, and BackupEventToListing sets it when INITEX reports a state it
        /// passes on to DeviceHost.
        /// </summary>
        protected AutoResetEvent _waitReadyEvent = new AutoResetEvent(false);

        protected string DeviceName
        {
            get
            {
                // The shortened name is cached, but only when it is not empty, so a missing name
                // is looked up again on the next read.
                if (string.IsNullOrEmpty(_deviceName) && this.DeviceHelper != null)
                    _deviceName = AbbreviateDeviceName(this.DeviceHelper.DeviceName);
                return _deviceName;
            }
        }
        string _deviceName = string.Empty;

        protected string LocalSavedFolder
        {
            get
            {
                // Trailing backslashes are trimmed so exactly one separator joins the parts, e.g.
                // FolderPath "C:\Backup\" and FileName "Phone" give "C:\Backup\Phone". Every read
                // creates the directory if it is missing.
                string temp_path = FolderPath.TrimEnd('\\') + @"\" + FileName.TrimEnd('\\');
                if (!System.IO.Directory.Exists(temp_path))
                {
                    System.IO.Directory.CreateDirectory(temp_path);
                }
                return temp_path;
            }
        }

        /// <summary>
        /// Clears the backup metadata fields so a new instance starts with no item count, no size
        /// and empty type, version, platform and IMEI strings.
        /// </summary>
        public CommonBnRService()
            :
            base()
        {
            // generate events
            if (_waitReadyEvent == null)
                _waitReadyEvent = new AutoResetEvent(false);
            this.ItemsCount = 0;
            this.FileSize = 0;
            this.BnRType = "";
            this.BnRVersion = "";
            this.BnRPlatform = "";
            this.BnRIMEI = "";
        }

        /// <summary>
        /// Works only for Bada devices. The search key is the item type in lower case plus
        /// "setting.bk"; for Type Music that is "musicsetting.bk". A matching entry
        /// "Internal:\a\musicsetting.bk" yields "\a\musicsetting.bk". The match ignores case, but
        /// the returned text keeps its original case. The first match wins, and the result is an
        /// empty string when nothing matches.
        /// </summary>
        public string GetBadaAdditionalPath()
        {
            Log("GetBadaAdditionalPath(+)");
            string ret = string.Empty;
            if (DeviceHelper != null && IsBadaDevice(this.DeviceHelper.Device))
            {
                if (_BadaAdditionalPathList != null && _BadaAdditionalPathList.Count > 0)
                {
                    string suffix = this.Type.ToString().ToLower() + "setting.bk";
                    foreach (string pathItem in _BadaAdditionalPathList)
                    {
                        if (pathItem.ToLower().Contains(suffix))
                        {
                            int pos = pathItem.IndexOf(":") + 1;
                            ret = pathItem.Substring(pos, pathItem.Length - pos);
                            break;
                        }
                    }
                }
            }
            Log("Path : " + ret);
            return ret;
        }

        /// <summary>
        /// Keeps a reference to the caller's dictionary rather than a copy.
        /// </summary>
        public void SetListContainer(ref Dictionary<BatchServiceType, Dictionary<IDeviceConnectionInfo, MultimediaTransferItem>> multimediaContainer)
        {
            _multimediaItems = multimediaContainer;
        }

        /// <summary>
        /// Reuses an existing provider and resets it to a 0-100 range at 0 in PREPARING state, with
        /// its value hidden. The IMEI is filled only when a DeviceHelper exists. It is registered
        /// with ProgressManager on every call, if a manager is present.
        /// </summary>
        protected void InitTaskProvider()
        {
            Log("InitTaskProvider(+)");
            if (_taskProvider == null)
            {
                _taskProvider = new TaskProvider();
            }
            if (this.DeviceHelper != null)
            {
                _taskProvider.IMEI = this.DeviceHelper.Device.IMEI;

            }
            _taskProvider.ItemType = this.Type.ToString();
            _taskProvider.Min = 0;
            _taskProvider.Max = 100;
            _taskProvider.Current = 0;
            _taskProvider.TaskStatus = Kies.Interface.MainUI.TaskStatus.PREPARING;
            _taskProvider.IsShowValue = false;
            if (ProgressManager != null)
                ProgressManager.RegisterTask(_taskProvider);
        }

        /// <summary>
        /// Maps a backup item to its localized label. The three application kinds share one label,
        /// and any other item gives an empty string.
        /// </summary>
        protected string ConvertString(BackupRestoreItem BRItem)
        {
            Log("ConvertString(+)");
            string itemstring = string.Empty;
            switch ((BackupRestoreItem)BRItem)
            {
                case BackupRestoreItem.CONFIG:
                    itemstring = Res.MNU_ItemConfig;
                    break;
                case BackupRestoreItem.BOOKMARK:
                    itemstring = Res.MNU_ItemBookmark;
                    break;
                case BackupRestoreItem.MESSAGE:
                    itemstring = Res.MSG_Message;
                    break;
                case BackupRestoreItem.EMAIL:
                    itemstring = Res.MNU_Email;
                    break;
                case BackupRestoreItem.BOOKMARK_N_NETWORK:
                    itemstring = Res.MNU_NetworkSettingAndBookMark;
                    break;
                case BackupRestoreItem.MUSIC:
                    itemstring = Res.MNU_Music;
                    break;
                case BackupRestoreItem.IMAGE:
                    itemstring = Res.MNU_Image;
                    break;
                case BackupRestoreItem.VIDEO:
                    itemstring = Res.MNU_Video;
                    break;
                case BackupRestoreItem.OTHERS:
                    itemstring = Res.MSG_OtherContentFiles;
                    break;
                case BackupRestoreItem.CALL:
                    itemstring = Res.MNU_CallLog;
                    break;
                case BackupRestoreItem.MINIDIARY:
                    itemstring = Res.MNU_MINIDIARY;
                    break;
                case BackupRestoreItem.PENMEMO:
                    itemstring = Res.MNU_PENMEMO;
                    break;
                case BackupRestoreItem.NAVI:
                    itemstring = Res.MNU_Navigation;
                    break;
                case BackupRestoreItem.EBOOK:
                    itemstring = Res.MNU_EBOOK;
                    break;
                case BackupRestoreItem.NORMALAPPLICATION:
                case BackupRestoreItem.WIDGETAPPLICATION:
                case BackupRestoreItem.ATTACHEDAPPLICATION:
                    itemstring = Res.MSG_Applications;
                    break;
                default:
                    break;
            }
            if (string.IsNullOrEmpty(itemstring))
                return string.Empty;
            Log("itemstring : " + itemstring);
            return itemstring;
        }


        /// <summary>
        /// Reads the device's last backup state from DeviceHelper.BnRResultState and maps it onto
        /// the task provider. It returns true in every case, including when there is no provider.
        /// </summary>
        protected bool UpdateWorkingStatus_Backup(string itemType)
        {
            if (_taskProvider == null)
                return true;
            BnRState bnrState = DeviceHelper.BnRResultState;
            Log("UpdateWorkingStatus_Backup : " + bnrState.BnRContent + "/" + bnrState.BnRmode + "/" + bnrState.taskStatus + "/" + bnrState.progressValue);

            string title = string.Empty;
            Kies.Interface.MainUI.TaskStatus status = bnrState.taskStatus;
            BatchServiceResultState result = BatchServiceResultState.None;

            switch (bnrState.BnRmode)
            {
                case BackupRestoreMode.INITEX:
                    // Releases whoever waits on UpdateBnREvent; the GETLISTING branch below resets
                    // it.
                    if (this.DeviceHost.UpdateBnREvent != null)
                        DeviceHost.UpdateBnREvent.Set();
                    if (bnrState.taskStatus == Kies.Interface.MainUI.TaskStatus.FAIL)
                    {
                        title = Res.MNU_PrepareToSomething;
                        result = BatchServiceResultState.Fail;
                    }
                    else
                    {
                        title = Res.MNU_PrepareToSomething;
                        result = BatchServiceResultState.Successed;
                    }

                    // The memory-full flags take precedence over the reported result. A full
                    // device app memory ends with DeviceError and the flag is cleared so it does
                    // not leak into the next run. A full local disk ends with LocalMemoryFull.
                    if (_isMemoryFullBackupApp)
                    {
                        isMemoryFullBackupApp = true;
                        SetEndWorkingStatus(title, status, BatchServiceResultState.Fail, BatchServiceSaveFailReason.DeviceError);
                        _isMemoryFullBackupApp = false;
                    }
                    else if (_isLocalMemoryFull)
                    {
                        SetEndWorkingStatus(title, status, BatchServiceResultState.Fail, BatchServiceSaveFailReason.LocalMemoryFull);
                    }
                    else
                    {
                        SetEndWorkingStatus(title, status, result, BatchServiceSaveFailReason.None);
                    }
                    break;

                case BackupRestoreMode.SAVEAPP:
                    if (this.DeviceHelper.totalAppCount > 0)
                    {
                        // App progress becomes a percentage, e.g. 3 of 12 apps gives 25. The count
                        // check avoids dividing by zero.
                        this._taskProvider.Current = bnrState.progressValue * 100 / this.DeviceHelper.totalAppCount;
                    }
                    break;

                case BackupRestoreMode.GETLISTING:
                    // Reset here so that a waiter on UpdateBnREvent blocks until the INITEX state
                    // arrives.
                    DeviceHost.UpdateBnREvent.Reset();

                    if (bnrState.taskStatus == Kies.Interface.MainUI.TaskStatus.PREPARING)
                    {
                        _taskProvider.Title = string.Format(Res.MSG_ReadyToGetDeviceFileList);
                    }
                    else
                    {
                        _taskProvider.Title = string.Format(Res.MSG_BackupProgress, itemType);
                    }
                    break;

                default:
                    break;
            }

            return true;
        }


        /// <summary>
        /// Maps the device's restore state onto the task provider. It returns true exactly when it
        /// has posted SetEndWorkingStatus to the dispatcher. Whatever the mode, it signals
        /// UpdateInEEvent before returning.
        /// </summary>
        protected bool UpdateWorkingStatus_Restore(string ItemType)
        {
            if (_taskProvider == null)
                return true;

            BnRState bnrState = DeviceHelper.BnRResultState;
            Log("UpdateWorkingStatus_Restore : " + bnrState.BnRContent + "/" + bnrState.BnRmode + "/" + bnrState.taskStatus + "/" + bnrState.progressValue);

            bool retVal = false;
            string title = string.Empty;
            Kies.Interface.MainUI.TaskStatus status = bnrState.taskStatus;
            BatchServiceSaveFailReason reason = BatchServiceSaveFailReason.None;
            BatchServiceResultState result = BatchServiceResultState.None;

            // add retVal and status for restore update ItemWidget
            BackupRestoreItem LastRestoreItem = ConvertBatchServiceTypetoBnRItem(LastBnRType);
            BackupRestoreItem RestoreItem = ConvertBatchServiceTypetoBnRItem(this.Type);

            // ExceptAppRestore used & application only item : Fail
            if (RestoreItem == BackupRestoreItem.NORMALAPPLICATION && DeviceHelper.bExceptAppRestore)
            {
                status = Kies.Interface.MainUI.TaskStatus.FAIL;
                result = BatchServiceResultState.Fail;
                reason = BatchServiceSaveFailReason.NoDataToSave;
            }

            switch (bnrState.BnRmode)
            {
                case BackupRestoreMode.RESTORE:
                    {
                        if (status == Kies.Interface.MainUI.TaskStatus.FAIL)
                        {
                            result = BatchServiceResultState.Fail;
                        }
                        else
                        {
                            result = BatchServiceResultState.Successed;
                        }

                        // PREPARING marks the start of a restore run. While RestoreFirst is set, a
                        // RUNNING item that is not the last one is ended now. The last item stays
                        // open with a "completing" title until the FINISH state closes it.
                        if (status == Kies.Interface.MainUI.TaskStatus.PREPARING)
                        {
                            _taskProvider.Title = Res.MNU_PrepareToSomething;

                            DeviceHost.RestoreFirst = true;
                        }
                        else if (status == Kies.Interface.MainUI.TaskStatus.RUNNING)
                        {
                            if (DeviceHost.RestoreFirst)
                            {
                                if (LastRestoreItem != RestoreItem)
                                {
                                    Log("It's not a Last BnR Item : " + RestoreItem.ToString());
                                    title = Res.MNU_PrepareToSomething;
                                    retVal = true;

                                    // The end is posted at Send priority, so it runs on the UI
                                    // thread after this method has returned its value.
                                    System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new System.Action(() =>
                                    {
                                        SetEndWorkingStatus(title, status, result, reason);
                                    }));
                                }
                                else
                                {
                                    Log("It's the last BnR Item.");
                                    _taskProvider.Title = Res.MSG_RestoringCompleting;
                                }
                            }
                            else
                            {
                                // RUNNING after the run was closed by FINISH ends the item
                                // straight away with the status as reported.
                                retVal = true;
                                System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new System.Action(() =>
                                {
                                    SetEndWorkingStatus(title, status, result, reason);
                                }));
                            }
                        }
                        else
                        {
                            // Any other status, such as COMPLETE or FAIL, ends the item
                            // immediately.
                            retVal = true;
                            System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new System.Action(() =>
                            {
                                SetEndWorkingStatus(title, status, result, reason);
                            }));
                        }
                    }
                    break;

                case BackupRestoreMode.GETAPPBIN:
                    if (status == Kies.Interface.MainUI.TaskStatus.RUNNING)
                    {
                        _taskProvider.Current = bnrState.progressValue;
                    }
                    break;

                case BackupRestoreMode.RESTOREAPP:
                    {
                        _taskProvider.Title = string.Format(Res.MSG_RestoringContent, ItemType);
                        // Progress only moves while fewer apps than the total are reported, e.g. 5
                        // of 20 gives 25. A count at or above the total leaves the bar where it
                        // is.
                        if (DeviceHelper.totalAppCount > 0 && bnrState.progressValue < DeviceHelper.totalAppCount)
                            _taskProvider.Current = bnrState.progressValue * 100 / DeviceHelper.totalAppCount;
                    }
                    break;

                case BackupRestoreMode.FINISH:
                    {
                        // Clearing RestoreFirst lets the next run start again at PREPARING. Only
                        // COMPLETE counts as success here.
                        DeviceHost.RestoreFirst = false;

                        if (status == Kies.Interface.MainUI.TaskStatus.COMPLETE)
                        {
                            result = BatchServiceResultState.Successed;
                        }
                        else
                        {
                            result = BatchServiceResultState.Fail;
                        }

                        title = Res.MNU_PrepareToSomething;
                        retVal = true;
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new System.Action(() =>
                        {
                            SetEndWorkingStatus(title, status, result, reason);
                        }));
                    }
                    break;

                default:
                    break;
            }

            // Set on every call, whatever the mode was.
            DeviceHost.UpdateInEEvent.Set();

            return retVal;
        }

        /// <summary>
        /// Closes the task: the bar goes to 100, and the task is aborted for a cancel status or a
        /// Cancel result. It is completed for COMPLETE and aborted for any other status, then
        /// deregistered. EndBatchService runs even when there is no provider.
        /// </summary>
        protected void SetEndWorkingStatus(string title, Kies.Interface.MainUI.TaskStatus status, BatchServiceResultState result, BatchServiceSaveFailReason reason)
        {
            Log("SetEndWorkingStatus()");

            if (_taskProvider != null)
            {
                _taskProvider.Current = 100;
                _taskProvider.Title = title;
                _taskProvider.TaskStatus = status;
                if (status == Kies.Interface.MainUI.TaskStatus.CANCEL || result == BatchServiceResultState.Cancel)
                {
                    _taskProvider.Abort();
                }
                else if (status == Kies.Interface.MainUI.TaskStatus.COMPLETE)
                {
                    _taskProvider.Complete();
                }
                else
                {
                    _taskProvider.Abort();
                }

                if (ProgressManager != null)
                    ProgressManager.DeRegisterTask(_taskProvider);
            }

            EndBatchService(result, reason);
        }

        /// <summary>
        /// Clears from the mask every item that IsNeedBnR does not accept. For example, a mask
        /// holding MESSAGE and MUSIC keeps only MESSAGE.
        /// </summary>
        public uint GetRestoreCheckedItem(uint checkeditems)
        {
            foreach (BackupRestoreItem item in Enum.GetValues(typeof(BackupRestoreItem)))
            {
                if (IsCheckedItem(item, checkeditems))
                {
                    if (!IsNeedBnR(item))
                    {
                        // IsCheckedItem has just confirmed that all of the item's bits are set, so
                        // the XOR clears exactly those bits.
                        checkeditems = (uint)(checkeditems ^ (uint)item);
                    }
                }
            }
            return checkeditems;
        }

        /// <summary>
        /// Every message gets the "[BatchServiceModel]" prefix.
        /// </summary>
        public static void Log(string strMsg)
        {
            OBRARENLogger.Log("[BatchServiceModel] " + strMsg);
        }

        /// <summary>
        /// Sends two INITEX initialisations over the PC link connection, the second one with the
        /// BOOKMARK item value. Without a DeviceHelper it does nothing.
        /// </summary>
        protected void DeviceHelperInitialize()
        {
            if (DeviceHelper == null)
                return;

            Log("DeviceHelperInitialize(+)");
            GetModemDC();
            DeviceHelper.BackupRestoreInit(_modemDC, BackupRestoreMode.INITEX, 5u);
            DeviceHelper.BackupRestoreInit(_modemDC, BackupRestoreMode.INITEX, (uint)BackupRestoreItem.BOOKMARK);
        }

        protected void DeviceHelperDeInitialize()
        {
            // The de-initialisation is skipped for Wi-Fi connections, and when there is no helper
            // or device.
            if (DeviceHelper != null && DeviceHelper.Device != null && DeviceHelper.Device.DeviceConnectionMode != DeviceConnectMode.WIFI_CONNECTED)
            {
                Log("DeviceHelperDeInitialize(+)");
                DeviceHelper.BackupRestoreDeInit();
            }
        }

        protected IDeviceConnectionInfo _modemDC = null;

        /// <summary>
        /// Fetches the PC link connection once and caches it. It returns null without a device, and
        /// in that case the cache is left untouched.
        /// </summary>
        protected IDeviceConnectionInfo GetModemDC()
        {
            if (DeviceHelper == null || DeviceHelper.Device == null)
                return null;
            if (_modemDC == null)
            {
                _modemDC = DeviceHelper.Device.GetPCLinkConnection();
            }
            return _modemDC;
        }

        /// <summary>
        /// Names longer than 20 bytes in the system default encoding are rebuilt from their first
        /// 17 bytes, and "..." is appended. A byte below 128 is taken as one character. Any other
        /// byte is decoded together with the next byte as a pair, and the pair is skipped past. A
        /// 25-character ASCII name thus becomes its first 17 characters plus "...", 20 characters
        /// in all.
        /// </summary>
        protected string AbbreviateDeviceName(string deviceName)
        {
            string ret = deviceName;

            int byteT = System.Text.Encoding.Default.GetByteCount(deviceName);
            if (byteT > 20)
            {
                ret = string.Empty;
                byte[] tmepByte = System.Text.Encoding.Default.GetBytes(deviceName);
                for (int i = 0; i < 17; i++)
                {
                    if (tmepByte[i] < 128)
                    {
                        ret += (char)tmepByte[i];
                    }
                    else
                    {
                        ret += (System.Text.Encoding.Default.GetString(new byte[2] { tmepByte[i], tmepByte[i + 1] }));
                        i++;
                    }
                    if (i == 80 || i == 81) break;
                }
                ret += "...";
            }
            return ret;
        }

        /// <summary>
        /// Starts the backup handshake. When no handshake is needed (no helper, already ready, or
        /// BnR not supported), it only releases _waitReadyEvent so the waiter continues. Otherwise
        /// the device's answer arrives later in BackupEventToListing.
        /// </summary>
        protected void BackupReady()
        {
            Log("BackupReady(+)");

            if (DeviceHelper == null || DeviceHelper.bBnRReady || !bSupportBnR)
            {
                _waitReadyEvent.Set();
                return;
            }

            // Stores the target folder on the host before any device call.
            this.DeviceHost.ImportExportFolderPath = this.FolderPath;

            BackupReadyItems = this.GetCheckedItems();
            this.DeviceHelperInitialize();
            // The handler is attached before the request goes out, so the device's reply finds it
            // in place. It detaches itself on failure and final states.
            DeviceHelper.BackupRestoreEvent += BackupEventToListing;
            // The flag is set before the request, so a repeated call takes the early exit above.
            DeviceHelper.bBnRReady = true;
            DeviceHelper.BackupReady(BackupReadyItems);

            Log("BackupReady(-)");
        }

        public void BackupFinish()
        {
            Log("BackupFinish(+)");

            // Runs only while a handshake is active and the device is not on Wi-Fi. The ready flag
            // is cleared after the call.
            if (DeviceHelper == null || DeviceHelper.Device == null || !DeviceHelper.bBnRReady || DeviceHelper.Device.DeviceConnectionMode == DeviceConnectMode.WIFI_CONNECTED)
            {
                return;
            }

            DeviceHelper.BackupRestoreEvent += BackupEventToListing;
            DeviceHelper.BackupFinish();
            DeviceHelper.bBnRReady = false;

            Log("BackupFinish(-)");
        }

        /// <summary>
        /// Unlike BackupFinish it leaves bBnRReady set. The FINISH event in BackupEventToListing
        /// clears it and de-initialises.
        /// </summary>
        public void RestoreFinish()
        {
            Log("RestoreFinish(+)");

            if (DeviceHelper == null || !DeviceHelper.bBnRReady)
            {
                return;
            }

            DeviceHelper.BackupRestoreEvent += BackupEventToListing;
            DeviceHelper.RestoreFinish();

            Log("RestoreFinish(-)");
        }

        /// <summary>
        /// Sends the same backup mask again on each tick while a helper exists, and stops the timer
        /// once there is none.
        /// </summary>
        private void _busyTimer_Tick(object sender, EventArgs e)
        {
            if (DeviceHelper != null)
            {
                DeviceHelper.BackupReady(BackupReadyItems);
            }
            else
            {
                _busyTimer.Stop();
            }
        }

        /// <summary>
        /// Handles device replies to the ready and finish requests, and posts the work that changes
        /// state to the WPF dispatcher. Any exception is logged and swallowed, so the device caller
        /// never sees it.
        /// </summary>
        private void BackupEventToListing(object sender, BackupRestoreEventArgs e)
        {
            Log("BackupEventToListing(+)");
            try
            {
                switch (e.BnRmode)
                {
                    case BackupRestoreMode.INITEX:
                        switch (e.BnRState)
                        {
                            case BackupRestoreState.INITEX_SUCCESS:
                                break;

                            // On a busy reply, it waits one second on the dispatcher thread and
                            // then sends the same mask again. The handler stays attached to get
                            // the next reply.
                            case BackupRestoreState.INITEX_BUSY:
                                System.Windows.Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                                    {
                                        Log("BackupEventToListing : Busy");
                                        System.Threading.Thread.Sleep(1000);
                                        DeviceHelper.BackupReady(BackupReadyItems);
                                    }));
                                break;

                            // On failure, it detaches the handler and clears the ready flag so the
                            // next BackupReady starts over, then ends the batch with DeviceError.
                            case BackupRestoreState.INITEX_FAIL:
                            case BackupRestoreState.DRM_FAIL:
                                System.Windows.Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                                    {
                                        Log("BackupEventToListing : Failed");
                                        DeviceHelper.BackupRestoreEvent -= BackupEventToListing;
                                        DeviceHelper.bBnRReady = false;
                                        BatchServiceSaveFailReason reason = BatchServiceSaveFailReason.DeviceError;
                                        BatchServiceResultState result = BatchServiceResultState.Fail;
                                        this.EndBatchService(result, reason);
                                    }));
                                break;

                            case BackupRestoreState.UNSUPPORT_OSP_MODEL:
                                System.Windows.Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                                    {
                                        DeviceHelper.BackupRestoreEvent -= BackupEventToListing;
                                    }));
                                break;

                            default:
                                // Any other INITEX state detaches the handler. A "FINISH" message
                                // de-initialises the device. Anything else is handed to
                                // DeviceHost.EventArg, and one waiter is released.
                                System.Windows.Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                                {
                                    DeviceHelper.BackupRestoreEvent -= BackupEventToListing;

                                    if (e.EventStringMessage == "FINISH")
                                    {
                                        DeviceHelperDeInitialize();
                                    }
                                    else
                                    {
                                        Log("BackupEventToListing : " + e.BnRmode);
                                        this.DeviceHost.EventArg = e;
                                        _waitReadyEvent.Set();
                                    }
                                }));
                                break;
                        }
                        break;

                    case BackupRestoreMode.FINISH:
                        // The flag is cleared at once, before the posted work runs, so a repeated
                        // FINISH event is ignored.
                        if (DeviceHelper.bBnRReady)
                        {
                            DeviceHelper.bBnRReady = false;
                            System.Windows.Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                            {
                                Log("Restore Finish End");
                                DeviceHelper.BackupRestoreEvent -= BackupEventToListing;
                                this.DeviceHelperDeInitialize();
                                // The restore status is updated after de-initialisation, with the
                                // ItemType stored on this instance.
                                UpdateWorkingStatus_Restore(this.ItemType);
                            }));
                        }
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex) { Log(ex.Message + ex.StackTrace); }
        }

        /// <summary>
        /// Builds the bitmask for the device from CheckedItems. DRM is added when the profile lists
        /// it, and PIMS types are skipped. The bookmark-and-network item becomes the network and/or
        /// bookmark bits that the profile supports, and applications take their bits from
        /// DeviceHost.
        /// </summary>
        protected uint GetCheckedItems()
        {
            uint retVal = 0;
            if (IsExistInProfileList("drm"))
            {
                retVal |= (uint)BackupRestoreItem.DRM;
            }

            foreach (BatchServiceType item in Enum.GetValues(typeof(BatchServiceType)))
            {
                if (!IsPIMSType(item))
                {
                    BackupRestoreItem BnRItem = ConvertBatchServiceTypetoBnRItem(item);
                    if (IsCheckedItem(BnRItem, CheckedItems))
                    {
                        if (BnRItem == BackupRestoreItem.BOOKMARK_N_NETWORK)
                        {
                            if (IsExistInProfileList("network"))
                            {
                                retVal |= (uint)BackupRestoreItem.BOOKMARK_N_NETWORK;
                            }
                            if (IsExistInProfileList("bookmark"))
                            {
                                retVal |= (uint)BackupRestoreItem.BOOKMARK;
                            }
                        }
                        else if (BnRItem == BackupRestoreItem.NORMALAPPLICATION)
                        {
                            retVal |= this.DeviceHost.GetApplicationCheckvalue();
                        }
                        else
                        {
                            retVal |= (uint)BnRItem;
                        }
                    }
                }
            }
            return retVal;
        }
        /// <summary>
        /// These types are left out of the bitmask that GetCheckedItems builds.
        /// </summary>
        private bool IsPIMSType(BatchServiceType type)
        {
            switch(type)
            {
                case BatchServiceType.Contacts:
                case BatchServiceType.SPlanner:
                case BatchServiceType.Calendar:
                case BatchServiceType.Task:
                case BatchServiceType.Memo:
                case BatchServiceType.SMemo:
                case BatchServiceType.SMemo2:
                case BatchServiceType.TMemo2:
                case BatchServiceType.SNote:
                case BatchServiceType.Calllog:
                case BatchServiceType.Wallpaper:
                case BatchServiceType.Alarm:
                case BatchServiceType.SHealth:
                case BatchServiceType.Message:
                case BatchServiceType.StoryAlbum:
                case BatchServiceType.LocationServiceGartatra:
                case BatchServiceType.WIFI:
                case BatchServiceType.LockScreen:
                case BatchServiceType.AsyncRingtone:
                case BatchServiceType.Radio:
                case BatchServiceType.SNote3:
                case BatchServiceType.NMemo:
                    return true;
                default:
                     return false;
            }
        }

        /// <summary>
        /// Matches by enum name, ignoring case, after renaming three names: Contacts becomes
        /// PHONEBOOK, BnRMessage becomes MESSAGE and BnRCallLog becomes CALL. Any name with no
        /// match is logged, and the result stays NONE.
        /// </summary>
        public BackupRestoreItem ConvertBatchServiceTypetoBnRItem(BatchServiceType type)
        {
            BackupRestoreItem item = BackupRestoreItem.NONE;
            try
            {
                string string_type = type.ToString();
                
                if (string_type == "Contacts")
                    string_type = "PHONEBOOK";
                else if (string_type == "BnRMessage")
                    string_type = "MESSAGE";
                else if (string_type == "BnRCallLog")
                    string_type = "CALL";

                item = (BackupRestoreItem)Enum.Parse(typeof(BackupRestoreItem), string_type, true); //case insensitive
            }
            catch (Exception)
            {
                Log("ConvertBatchServiceTypetoBnRItem Fail : " + type.ToString());
            }
            Log("ConvertBatchServiceTypetoBnRItem : " + type.ToString() + "/" + item.ToString());
            return item;
        }

        /// <summary>
        /// True only when all bits of item are set in the mask. For example, item 0x6 against mask
        /// 0x4 gives false, and against 0xE gives true.
        /// </summary>
        public bool IsCheckedItem(BackupRestoreItem item, uint checkedItem)
        {
            if ((checkedItem & (uint)item) == (uint)item)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The set of items that go through the device backup-and-restore channel. Only positive
        /// results are logged.
        /// </summary>
        protected bool IsNeedBnR(BackupRestoreItem item)
        {
            if (item == BackupRestoreItem.EMAIL ||
                item == BackupRestoreItem.CONFIG ||
                item == BackupRestoreItem.BOOKMARK ||
                item == BackupRestoreItem.MINIDIARY ||
                item == BackupRestoreItem.BOOKMARK_N_NETWORK ||
                item == BackupRestoreItem.NAVI ||
                item == BackupRestoreItem.PENMEMO ||
                item == BackupRestoreItem.MESSAGE ||
                item == BackupRestoreItem.CALL ||
                item == BackupRestoreItem.NORMALAPPLICATION
                )
            {
                Log("IsNeedBnR " + item.ToString() + ": true");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gives the profile content name for a Bada setting index, and an empty string for any
        /// other index.
        /// </summary>
        private string GetBadaProfileCategory(BadaAdditionalIndex index)
        {
            string profileCategory = "";
            switch (index)
            {
                case BadaAdditionalIndex.Bada_PHOTO:
                    profileCategory = "PhotoSetting";
                    break;
                case BadaAdditionalIndex.Bada_MUSIC:
                    profileCategory = "MusicSetting";
                    break;
                case BadaAdditionalIndex.Bada_VIDEO:
                    profileCategory = "VideoSetting";
                    break;
                case BadaAdditionalIndex.Bada_EBOOK:
                    profileCategory = "EbookSetting";
                    break;
                case BadaAdditionalIndex.Bada_OTHERS:
                    profileCategory = "OthersSetting";
                    break;
                case BadaAdditionalIndex.Bada_MUSICPLAYLIST:
                    profileCategory = "MusicPlayList";
                    break;
            }
            return profileCategory;
        }

        /// <summary>
        /// Does nothing once the list has entries, so it fills the list only once. It needs both
        /// _BadaAdditionalPathList and _listBnRProfileInfo to exist.
        /// </summary>
        protected void GetBadaAdditionalInfo()
        {
            if (_BadaAdditionalPathList.Count() > 0)
            {
                return;
            }

            Log("GetBadaAdditionalInfo()");
            bool isExit = false;
            // For each profile it looks for the first Bada category whose name matches the
            // profile's Contents, ignoring case. It adds only that profile's first target path,
            // then moves on to the next profile.
            foreach (BnRProfileInfo profileInfo in _listBnRProfileInfo)
            {
                foreach (BadaAdditionalIndex index in Enum.GetValues(typeof(BadaAdditionalIndex)))
                {
                    string profileCategory = this.GetBadaProfileCategory(index);
                    if (string.Compare(profileCategory, profileInfo.Contents, true) == 0)
                    {
                        List<string> paths = profileInfo.TargetPaths;
                        foreach (string path in paths)
                        {
                            _BadaAdditionalPathList.Add(path);
                            isExit = true;
                            break;
                        }
                    }
                    if (isExit)
                    {
                        isExit = false;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Is exist Profilelist.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <returns></returns>
        protected bool IsExistInProfileList(string content) // e.g drm, network, bookmark, configuration
        {
            if (DeviceHelper == null || DeviceHelper.Device == null)
                return false;
            try
            {
                Log("IsExistInProfileList : " + content);
                string contentName;
                if (string.Compare("backuprestore", content, true) == 0)
                {
                    contentName = content;
                }
                else
                {
                    contentName = "Content" + content;
                }

                PROFILECATEGORY_BACKUPRESTORE profileCategory = (PROFILECATEGORY_BACKUPRESTORE)Enum.Parse(typeof(PROFILECATEGORY_BACKUPRESTORE), contentName, true);
                // Enum.Parse also accepts numeric text and gives a value outside the enum for it;
                // IsDefined rejects that.
                if (!Enum.IsDefined(typeof(PROFILECATEGORY_BACKUPRESTORE), profileCategory))
                {
                    Log("GetApplicationPaths fail");
                    return false;
                }
                if (_deviceProfile == null)
                {
                    _deviceProfile = DeviceHelper.Device.GetDeviceProfile("Contents");
                }
                IProfileItem deviceMenu = _deviceProfile.GetProfileItem((int)profileCategory);
                if (deviceMenu != null)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log("GetProfile EnumParse Exception :: " + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Gets the backup information.
        /// </summary>
        public void GetContentsProfile()
        {
            Log("GetContentsProfile(+)");

            if (_listBnRProfileInfo == null || _listBnRProfileInfo.Count > 0)
                return;

            if (_deviceProfile == null)
            {
                // Unlike IsExistInProfileList, this lookup does not check DeviceHelper or Device
                // for null.
                _deviceProfile = DeviceHelper.Device.GetDeviceProfile("Contents");
            }

            //get profile "platform".
            try
            {
                CurrentPlatformName = _deviceProfile.GetAttributeValue((int)PROFILECATEGORY_COMMON.PROFILECATEGORY_VERSION, "platform");
                if (CurrentPlatformName == null)
                    CurrentPlatformName = "";
            }
            catch (Exception e)
            {
                Log("GetProfileException. GetDevicePlatform Msg : " + e.Message);
                CurrentPlatformName = "";
            }

            //get profile "extension".
            try
            {
                CurrentExtension = _deviceProfile.GetAttributeValue((int)PROFILECATEGORY_COMMON.PROFILECATEGORY_VERSION, "extension");
                if (CurrentExtension == null)
                    CurrentExtension = "";
            }
            catch (Exception e)
            {
                Log("GetProfileException. GetDevicePlatform Msg : " + e.Message);
                CurrentExtension = "";
            }

            try
            {
                foreach (BnRIndex index in Enum.GetValues(typeof(BnRIndex)))
                {
                    // Each BnRIndex name must also exist in BackupRestoreItem. A name that does
                    // not makes Enum.Parse throw, and the catch below then skips all the entries
                    // that remain.
                    BackupRestoreItem eIndex = (BackupRestoreItem)Enum.Parse(typeof(BackupRestoreItem), index.ToString(), true);
                    if (IsNeedBnR(eIndex))
                    {
                        PROFILECATEGORY_BACKUPRESTORE profileCategory = (PROFILECATEGORY_BACKUPRESTORE)Enum.Parse(typeof(PROFILECATEGORY_BACKUPRESTORE), "Content" + index.ToString(), true);
                        if (!Enum.IsDefined(typeof(PROFILECATEGORY_BACKUPRESTORE), profileCategory))
                        {
                            Log("GetContentsProfile fail");
                            continue;
                        }
                        GetTargetPathsinProfile(profileCategory);
                    }
                }
                foreach (BadaAdditionalIndex index in Enum.GetValues(typeof(BadaAdditionalIndex)))
                {
                    string profileCategory = this.GetBadaProfileCategory(index);
                    PROFILECATEGORY_BACKUPRESTORE profileCategory2 = (PROFILECATEGORY_BACKUPRESTORE)Enum.Parse(typeof(PROFILECATEGORY_BACKUPRESTORE), "Content" + profileCategory, true);
                    if (!Enum.IsDefined(typeof(PROFILECATEGORY_BACKUPRESTORE), profileCategory2))
                    {
                        Log("GetContentsProfile fail");
                        continue;
                    }
                    GetTargetPathsinProfile(profileCategory2);
                }
            }
            catch (Exception ex)
            {
                Log("GetProfile EnumParse Exception :: " + ex.Message);
            }

            Log("GetContentsProfile(-)");
        }

        /// <summary>
        /// Adds one BnRProfileInfo for the category to _listBnRProfileInfo. Without field info,
        /// nothing is added, except the application category when DeviceHost.IsFusBackupforJ is
        /// set, which gets a fixed entry with "Internal:\restore\*".
        /// </summary>
        private void GetTargetPathsinProfile(PROFILECATEGORY_BACKUPRESTORE profileCategory)
        {
            if (DeviceHelper == null || DeviceHelper.Device == null)
                return;

            BnRProfileInfo profileInfo = new BnRProfileInfo();
            DataFieldInfo dataFieldInfo = _deviceProfile.GetFieldInfo((int)profileCategory);

            if (dataFieldInfo == null)
            {
                if (profileCategory == PROFILECATEGORY_BACKUPRESTORE.ContentAPPLICATION && this.DeviceHost.IsFusBackupforJ)
                {
                    profileInfo.contentValue = BackupRestoreItem.NORMALAPPLICATION;
                    profileInfo.Contents = "Application";
                    profileInfo.type = "Device";
                    profileInfo.version = "2.0";
                    profileInfo.supportversion = "2.0";
                    profileInfo.TargetPaths.Add(@"Internal:\restore\*");
                    _listBnRProfileInfo.Add(profileInfo); //to hold back j offical binary - Because of J has not profielist.
                }

                return;
            }

            string name = dataFieldInfo.name;
            // The profile calls the call log "Logs", so it is renamed "Call" to match the enum.
            if (string.Compare(dataFieldInfo.name, "Logs", true) == 0)
                name = "Call";

            // Stays 0 when the name has no enum match, because the parse error is ignored.
            BackupRestoreItem eItem = 0;
            try
            {
                eItem = (BackupRestoreItem)Enum.Parse(typeof(BackupRestoreItem), name, true);
            }
            catch (Exception)
            {
            }
            profileInfo.contentValue = eItem;
            profileInfo.Contents = name;
            profileInfo.type = dataFieldInfo.dataType;
            profileInfo.version = dataFieldInfo.version;
            profileInfo.supportversion = dataFieldInfo.supportVersion;

            // Contact, calendar, task and memo profiles carry only attributes, so no child items
            // are searched for paths.
            if(!IsAttributesOnlyProfile(eItem))
            {
                IProfileItem deviceMenu = _deviceProfile.GetProfileItem((int)profileCategory);
                if (deviceMenu != null && deviceMenu.ChildItemCount > 0)
                {
                    IProfileItem subItem = deviceMenu.FirstChild;
                    // Walks the direct children and keeps the value of every child named
                    // targetfilepath or bnrfolderpath, ignoring case.
                    while (subItem != null)
                    {
                        if (subItem.name != null && subItem.name != "")
                        {
                            if (subItem.name.ToLowerInvariant() == "targetfilepath" || subItem.name.ToLowerInvariant() == "bnrfolderpath")
                            {
                                string targetpath = subItem.GetItemValue();
                                // When there is no item value, the element text is used instead
                                // and the "Internal:\_QuavilorBnR_" prefix is rewritten to
                                // "system:".
                                if (targetpath == null)
                                {
                                    targetpath = subItem.GetText();
                                    targetpath = targetpath.Replace(@"Internal:\_QuavilorBnR_", @"system:");
                                }
                                if (targetpath != null)
                                {
                                    // Slashes are made backslashes, e.g. "Internal:/BR/a.bk"
                                    // becomes "Internal:\BR\a.bk", because later code splits on
                                    // '\\'.
                                    targetpath = targetpath.Replace('/', '\\');
                                    if (profileInfo.TargetPaths == null)
                                    {
                                        profileInfo.TargetPaths = new List<string>();
                                    }
                                    profileInfo.TargetPaths.Add(targetpath);
                                }
                            }
                        }
                        subItem = subItem.NextSibling;
                    }
                }
            }
            _listBnRProfileInfo.Add(profileInfo);
        }

        /// <summary>
        /// The item types whose profiles carry only attributes and no child items.
        /// </summary>
        private bool IsAttributesOnlyProfile(BackupRestoreItem index)
        {   // Profile Item has no subItem.
            switch (index)
            {
                case BackupRestoreItem.PHONEBOOK:
                case BackupRestoreItem.CALENDAR:
                case BackupRestoreItem.TASK:
                case BackupRestoreItem.MEMO:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Finds the profile whose contentValue equals CurrentIndex and takes its first target
        /// path. If that path is not under "system:\", it returns an empty string at once.
        /// Otherwise it strips the part up to the colon and the last segment, so
        /// "system:\BR\Call\call.bk" gives "\BR\Call". If no profile matches, the result is "\BR".
        /// If several match, the last one wins.
        /// </summary>
        protected string GetSystemListingPath()
        {
            String retVal = "";
            foreach (BnRProfileInfo profileInfo in _listBnRProfileInfo)
            {
                BackupRestoreItem contentsVal = profileInfo.contentValue;
                if ((uint)contentsVal == CurrentIndex)
                {
                    foreach (string path in profileInfo.TargetPaths)
                    {
                        if (!path.ToLowerInvariant().Contains("system:\\"))
                            return "";

                        int pos = path.IndexOf(":") + 1;
                        retVal = path.Substring(pos, path.Length - pos);
                        pos = retVal.LastIndexOf('\\');
                        retVal = retVal.Substring(0, pos);
                        break;
                    }
                }
            }
            if (string.IsNullOrEmpty(retVal))
            {
                retVal = @"\BR";
            }
            Log("ListPath : " + retVal);
            return retVal;
        }

        /// <summary>
        /// Copies the device platform and IMEI, and from each profile matching CurrentIndex the
        /// type and version, into the backup metadata. Sizes are added to FileSize, so the total
        /// grows across calls until it is reset.
        /// </summary>
        protected void GetBKProfileInfo()
        {
            if (this.DeviceHost == null || DeviceHelper == null || DeviceHelper.Device == null || DeviceHelper.Device.GetDeviceProfile("Contents") == null)
                return;

            BnRPlatform = DeviceHelper.Device.GetDeviceProfile("Contents").GetAttributeValue((int)PROFILECATEGORY_COMMON.PROFILECATEGORY_VERSION, "platform");
            BnRIMEI = DeviceHelper.Device.IMEI;

            foreach (BnRProfileInfo profileInfo in _listBnRProfileInfo)
            {
                BackupRestoreItem contentsVal = profileInfo.contentValue;
                if ((uint)contentsVal == CurrentIndex)
                {
                    BnRType = profileInfo.type;
                    BnRVersion = profileInfo.version;
                    FileSize = FileSize + (long)profileInfo.FileSize;
                }
            }
        }

        /// <summary>
        /// Records the size on the first profile path that equals filepath, ignoring case, after
        /// the text up to the first colon is stripped. For example, filepath "\BR\a.bk" matches
        /// "system:\BR\a.bk". Only that one entry is updated.
        /// </summary>
        protected void SetBKProfileFileSize(string filepath, UInt64 filesize)
        {
            bool retVal = false;
            foreach (BnRProfileInfo profileInfo in _listBnRProfileInfo)
            {
                foreach (string path in profileInfo.TargetPaths)
                {
                    int pos = path.IndexOf(":") + 1;
                    string targetpath = path.Substring(pos, path.Length - pos);
                    if (string.Compare(targetpath, filepath, true) == 0)
                    {
                        profileInfo.FileSize = filesize;
                        retVal = true;
                        break;
                    }
                }
                // Leaves the profile loop as well once a path has matched.
                if (retVal)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// A device counts as Bada when its DCAProgID contains one of two OBEX driver names,
        /// ignoring case, and its platform is "bada".
        /// </summary>
        protected bool IsBadaDevice(IDeviceInfo deviceInfo)
        {
            Log("IsBadaDevice()");
            bool isBadaDev = false;

            if (deviceInfo != null && !string.IsNullOrEmpty(deviceInfo.DCAProgID))
            {
                if ((deviceInfo.DCAProgID.ToLowerInvariant().Contains("DeviceDataParagonObex".ToLowerInvariant()))
                    || (deviceInfo.DCAProgID.ToLowerInvariant().Contains("DeviceDataKoreaFenriliaObex".ToLowerInvariant())))
                {
                    if (!string.IsNullOrEmpty(deviceInfo.Platform) && deviceInfo.Platform.ToLowerInvariant() == "bada")
                    {
                        isBadaDev = true;
                    }
                }
            }
            return isBadaDev;
        }
    }
}
