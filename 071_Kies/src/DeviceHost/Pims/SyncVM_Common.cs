using System;
using System.Collections.Generic;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Plugin.SyncProviderLib;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;

namespace DeviceHost.Pims
{
    /// <summary>The other side of a PIMS sync; SyncVM_Phonebook picks its provider by it.</summary>
    public enum SyncTarget
    {
        SYNC_TARGET_OUTLOOK,
        SYNC_TARGET_GOOGLE,
        SYNC_TARGET_YAHOO,
        SYNC_TARGET_LOTUS,
        SYNC_TARGET_WINDOWSADDRESS,
        SYNC_TARGET_WINDOWSCONTACT
    }

    /// <summary>Where a PIMS sync stands.</summary>
    public enum SyncStatus
    {
        SYNC_STATUS_READY,
        SYNC_STATUS_SYNCING,
        SYNC_STATUS_CONFLICT
    }

    /// <summary>
    /// Common base of the PIMS sync view models (SyncVM_Phonebook, SyncVM_Schedule): it holds the
    /// device, the plug-in host, the account and the host view model, the sync job that the batch
    /// services build around it, and the steps that each data type fills in.
    /// It holds only the members its callers name.
    /// </summary>
    public abstract class SyncVM_Common
    {
        protected IDeviceHelper _deviceHelper;
        protected IPluginHost _pluginHost;
        protected string _sCurrentAccount;
        protected Kies.Plugin.DeviceHost.DeviceHostVM _deviceHostVM;
        protected IDeviceConnection _deviceConnection;
        protected IDeviceProfile _phoneProfile;
        protected IDeviceProfile _targetProfile;

        /// <summary>The phone's side and the other side of the sync.</summary>
        protected PhoneProvider _providerPhone;
        protected GeneralProvider _providerTarget;

        protected SyncTarget _eSyncTarget;
        protected SyncStatus _eSyncStatus = SyncStatus.SYNC_STATUS_READY;
        protected SYNC_DATASTORE _eSyncDatastore;
        protected string _targetName;
        protected string _datastoreName;

        /// <summary>Sync folders: the kept metadata (local/remote) and the work copies of this run.</summary>
        protected string _folderLocal;
        protected string _folderRemote;
        protected string _tempFolderLocal;
        protected string _tempFolderRemote;
        protected string _tempFolderUri;

        protected bool _IsTask;
        protected bool _bToPhoneSyncFirst;
        protected bool _bSupportSyncHistory;
        protected bool _bSupportSyncHistoryInDevice;
        protected bool _bFirstSyncHistory;
        protected bool _bSupportLastModificationTime;
        protected bool _bSupportRecurrenceException;
        protected bool _bGroupSyncOptionChanged;
        protected bool _bDirectSendAction;
        protected bool _bCancelPhoneAction;
        protected bool _bIsSyncCompleteToTarget;
        protected bool _bIsStartedOutlookSyncCount;
        protected bool _isRequestSyncID;

        protected int _totalPhonedataCount;
        protected int _loadedPhonedataCount;
        protected int _iOutlookTotalCount;
        protected int _iOutlookCompleteCount;

        /// <summary>Ends the sync (timer_SyncEnd) off the provider's thread.</summary>
        protected System.Threading.Timer _timer;

        /// <summary>The last step entered, kept for the crash report.</summary>
        public string LastProcessMethodInfo { get; private set; }

        /// <summary>The job the batch service hands to the progress manager (ContactSyncBatchService and the like).</summary>
        public SyncJob _SyncJob;
        /// <summary>The task the job runs; the sync services put it on the job as its provider.</summary>
        public ITaskProvider _taskProvider;

        /// <summary>Runs a step on the UI thread (prepareSync, makeConflictDialog).</summary>
        public delegate void NoArgDelegate();

        /// <summary>The phone's data store that the sync reads from and writes to (phonebook, calendar or task).</summary>
        protected Kies.Common.DeviceServiceLib.DeviceDataService.DeviceDataProvider _dataProvider;

        /// <summary>Set while the phone data is being loaded for this run; the load handler clears it once used.</summary>
        protected bool _loadPhonedata;

        /// <summary>The group state and direction of the last sync (read back from the local metadata folder).</summary>
        protected PrevSettingInfo _PrevSettingInfo;

        /// <summary>The two sides of the item in conflict (the phone's and the target's data), read by getConflictInfo.</summary>
        protected object _phoneConflictData;
        protected object _targetConflictData;

        /// <summary>The side the user chose in the conflict dialog.</summary>
        protected Microsoft.Synchronization.ConflictResolutionAction _resolutionAction = Microsoft.Synchronization.ConflictResolutionAction.SkipChange;

        /// <summary>The sync thread waits on it while the conflict dialog is open; the dialog sets it.</summary>
        protected System.Threading.ManualResetEvent _conflictEvent = new System.Threading.ManualResetEvent(false);

        /// <summary>The rows of the conflict dialog: field name, phone value, target value.</summary>
        protected List<ConflictFieldData> _conflictFieldList = new List<ConflictFieldData>();

        /// <summary>
        /// Adds one field to the conflict dialog's rows when either side has a value; returns whether
        /// it was added.
        /// </summary>
        protected bool addConflictData(string fieldName, string phoneValue, string targetValue)
        {
            if (string.IsNullOrEmpty(phoneValue) && string.IsNullOrEmpty(targetValue))
            {
                return false;
            }
            _conflictFieldList.Add(new ConflictFieldData(fieldName, phoneValue, targetValue));
            return true;
        }

        /// <summary>
        /// Runs on the UI thread while the sync thread waits: shows the conflict popup with the
        /// rows that addConflictData collected, keeps the side the user chose (a skip when the
        /// popup is closed otherwise), clears the rows for the next conflict and lets the sync
        /// thread go on.
        /// </summary>
        protected void makeConflictDialog()
        {
            try
            {
                string deviceName = (_deviceHelper != null && _deviceHelper.Device != null) ? _deviceHelper.Device.DisplayName : string.Empty;
                var vm = new Kies.Plugin.DeviceHost.Popup.SyncConflictPopupVM(_targetName, deviceName, _datastoreName);
                vm.SetConflictList(new List<ConflictFieldData>(_conflictFieldList));
                var popup = new Kies.Plugin.DeviceHost.Popup.SyncConflictPopup();
                popup.DataContext = vm;
                Kies.UI.Dialogs.KiesPopupFrame.Show(System.Windows.Application.Current.MainWindow, popup, vm.bindtxt_Title);
                _resolutionAction = vm.ConflictAction;
            }
            finally
            {
                _conflictFieldList.Clear();
                _conflictEvent.Set();
            }
        }

        private const string PrevSettingInfoFileName = "PrevSettingInfo.xml";

        /// <summary>
        /// Drops the kept sync knowledge and metadata (every file of the local and remote folders
        /// but the last sync's settings), so the next run syncs everything anew; the folders stay
        /// for the providers.
        /// </summary>
        protected void DeleteMetadata()
        {
            foreach (string folder in new string[] { _folderLocal, _folderRemote })
            {
                if (string.IsNullOrEmpty(folder) || !System.IO.Directory.Exists(folder))
                    continue;
                foreach (string file in System.IO.Directory.GetFiles(folder))
                {
                    if (string.Equals(System.IO.Path.GetFileName(file), PrevSettingInfoFileName, StringComparison.OrdinalIgnoreCase))
                        continue;
                    System.IO.File.Delete(file);
                }
            }
        }


        /// <summary>Reads the settings of the last sync kept in the folder; false (and null) when none were kept.</summary>
        public static bool TryGetPrevSettingInfo(string folder, out PrevSettingInfo info)
        {
            info = null;
            string path = System.IO.Path.Combine(folder, PrevSettingInfoFileName);
            if (!System.IO.File.Exists(path))
            {
                return false;
            }
            try
            {
                using (System.IO.FileStream fs = System.IO.File.OpenRead(path))
                {
                    info = new System.Xml.Serialization.XmlSerializer(typeof(PrevSettingInfo)).Deserialize(fs) as PrevSettingInfo;
                }
            }
            catch (InvalidOperationException)
            {
                info = null;
            }
            return info != null;
        }

        /// <summary>Keeps the settings of this sync in the folder for the next run to compare against.</summary>
        public static void SetPrevSettingInfo(string folder, PrevSettingInfo info)
        {
            System.IO.Directory.CreateDirectory(folder);
            using (System.IO.FileStream fs = System.IO.File.Create(System.IO.Path.Combine(folder, PrevSettingInfoFileName)))
            {
                new System.Xml.Serialization.XmlSerializer(typeof(PrevSettingInfo)).Serialize(fs, info);
            }
        }

        protected SyncVM_Common(IDeviceHelper deviceHelper, IPluginHost pluginHost, string sAccount, Kies.Plugin.DeviceHost.DeviceHostVM deviceHostVM)
        {
            _deviceHelper = deviceHelper;
            _pluginHost = pluginHost;
            _sCurrentAccount = sAccount;
            _deviceHostVM = deviceHostVM;

            // The sync talks to the phone over its PC-link connection; the work folders of a run
            // sit under the PIMS temp folder.
            if (_deviceHelper != null && _deviceHelper.Device != null)
            {
                _deviceConnection = _deviceHelper.Device.GetPCLinkConnection() as IDeviceConnection;
            }
            _tempFolderUri = System.IO.Path.Combine(Kies.Common.DeviceServiceLib.DeviceDataService.PimsEnvironment._defaultTempFolderPath, "Sync");

            // The job's progress; an abort from the progress view cancels the running sync.
            _taskProvider = new TaskProvider();
            _taskProvider.Aborted += new Action<ITaskProvider>(taskProvider_Aborted);
        }

        private void taskProvider_Aborted(ITaskProvider provider)
        {
            _bCancelPhoneAction = true;
            cancelProviders();
        }

        /// <summary>Tells both providers to stop the sync.</summary>
        private void cancelProviders()
        {
            if (_providerPhone != null)
            {
                _providerPhone.IsSyncCancel = true;
            }
            if (_providerTarget != null)
            {
                _providerTarget.IsSyncCancel = true;
            }
        }

        #region Sync run
        /// <summary>
        /// Starts a sync run (for the job's begin routine, DeviceHostVM.ContactSyncStart and its
        /// siblings): the phone data is loaded first, and the run goes on from its callbacks.
        /// </summary>
        public void StartSync()
        {
            _taskProvider.Current = 0;
            _taskProvider.TaskStatus = TaskStatus.Working;
            loadPhonedata();
        }

        private const string SyncIdFileName = "SyncId.Sync";

        /// <summary>
        /// Reads the sync ID kept beside the local metadata at the last sync (the ID the phone was
        /// given then). With none kept, a new random ID is returned, which never equals the phone's,
        /// so the caller takes the full-load path.
        /// </summary>
        public static bool TryGetSyncId(string folder, out string syncId)
        {
            string path = System.IO.Path.Combine(folder, SyncIdFileName);
            if (!System.IO.File.Exists(path))
            {
                syncId = Guid.NewGuid().ToString();
                return false;
            }
            syncId = System.IO.File.ReadAllText(path).Trim();
            return true;
        }

        /// <summary>Keeps the sync ID that was sent to the phone beside the local metadata.</summary>
        public static void SetSyncId(string folder, string syncId)
        {
            System.IO.Directory.CreateDirectory(folder);
            System.IO.File.WriteAllText(System.IO.Path.Combine(folder, SyncIdFileName), syncId);
        }

        /// <summary>
        /// Runs after the phone data is loaded, on a thread-pool thread: makes the replicas of both
        /// sides, builds the providers, runs the sync sessions both ways (target to phone first when
        /// the reverse order is on) and hands the phone's queued actions to finalizeSync.
        /// </summary>
        protected void prepareSync()
        {
            SetLastProcessMethodInfo("Begin : prepareSync");
            try
            {
                Guid localReplicaId;
                if (!SyncHelper.TryGetReplicaId(_folderLocal, out localReplicaId))
                {
                    localReplicaId = Guid.NewGuid();
                    SyncHelper.SetReplicaId(_folderLocal, localReplicaId);
                }
                Guid remoteReplicaId;
                if (!SyncHelper.TryGetReplicaId(_folderRemote, out remoteReplicaId))
                {
                    remoteReplicaId = Guid.NewGuid();
                    SyncHelper.SetReplicaId(_folderRemote, remoteReplicaId);
                }
                if (!string.IsNullOrEmpty(_tempFolderLocal))
                {
                    System.IO.Directory.CreateDirectory(_tempFolderLocal);
                }
                if (!string.IsNullOrEmpty(_tempFolderRemote))
                {
                    System.IO.Directory.CreateDirectory(_tempFolderRemote);
                }

                // Providers left from an earlier run are released before new ones are made; a
                // failed createProvider has already closed everything.
                initProvider();
                if (!createProvider(localReplicaId, remoteReplicaId))
                {
                    return;
                }

                _eSyncStatus = SyncStatus.SYNC_STATUS_SYNCING;
                _providerPhone.DestinationCallbacks.ItemConflicting += new EventHandler<Microsoft.Synchronization.ItemConflictingEventArgs>(item_conflictHandler);
                _providerTarget.DestinationCallbacks.ItemConflicting += new EventHandler<Microsoft.Synchronization.ItemConflictingEventArgs>(item_conflictHandler);

                GeneralProvider firstSource = _bToPhoneSyncFirst ? _providerTarget : _providerPhone;
                GeneralProvider firstDestination = _bToPhoneSyncFirst ? _providerPhone : _providerTarget;

                SyncController controller = new SyncController();
                controller.Synchronize(firstSource, firstDestination, SyncBatchSize, SyncScopeName);

                // A cancelled batch cancels its job: the sync stops as a user cancel would, and
                // timer_SyncEnd closes it.
                if (_SyncJob != null && _SyncJob.IsCanceled)
                {
                    _bCancelPhoneAction = true;
                    cancelProviders();
                }
                if (!_bCancelPhoneAction)
                {
                    controller.Synchronize(firstDestination, firstSource, SyncBatchSize, SyncScopeName);
                }

                // The target applies its changes inside the sessions, so it is done here; the
                // phone's changes are still queued for finalizeSync.
                _bIsSyncCompleteToTarget = true;
                _eSyncStatus = SyncStatus.SYNC_STATUS_READY;
                _taskProvider.Current = 70;
                finalizeSync();
            }
            catch (Exception ex)
            {
                DebugPrint("[prepareSync] " + ex.ToString());
                cancelProviders();
                showMessage(2);
                CloseAllInstance();
            }
            SetLastProcessMethodInfo("End : prepareSync");
        }

        private const uint SyncBatchSize = 10000;
        private const string SyncScopeName = "GENERIC_SCOPE";

        /// <summary>
        /// Checks the last answer of the phone: a failed action (a call coming in, the phone gone)
        /// cancels both providers, reports the device error and closes the sync; false then.
        /// </summary>
        protected bool PhoneErrorChk()
        {
            if (_dataProvider == null)
            {
                return false;
            }
            if (_dataProvider.LastActionResponse.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_CANCEL_FAIL
                && !_dataProvider.IsLastActionSuccessed)
            {
                DebugPrint(String.Format("[PhoneErrorChk] Phone action failed : {0}", _dataProvider.GetLastErrorCode()));
                cancelProviders();
                showMessage(6);
                CloseAllInstance();
                return false;
            }
            return true;
        }

        /// <summary>
        /// The phone side finds its changes in the sync sessions: the bar moves from 40 to 55.
        /// </summary>
        protected void phone_changeProgressHandler(GeneralProvider provider, ProgressEventArgs eventArgs)
        {
            if (_taskProvider == null || eventArgs.iTotal <= 0)
            {
                return;
            }
            _taskProvider.Current = 40 + (int)(15 * Math.Min(1.0, (double)eventArgs.iCurrent / eventArgs.iTotal));
        }

        /// <summary>
        /// The target side finds its changes: 55 to 70 of the bar. In the reverse order the target's
        /// reports are counted instead (two passes, each item once a pass) for timer_SyncEnd, which
        /// measures the whole run by them.
        /// </summary>
        protected void target_changeProgressHandler(GeneralProvider provider, ProgressEventArgs eventArgs)
        {
            if (eventArgs.iTotal <= 0)
            {
                return;
            }
            if (_bToPhoneSyncFirst)
            {
                _bIsStartedOutlookSyncCount = true;
                _iOutlookTotalCount = Math.Max(_iOutlookTotalCount, eventArgs.iTotal);
                _iOutlookCompleteCount++;
                return;
            }
            if (_taskProvider != null)
            {
                _taskProvider.Current = 55 + (int)(15 * Math.Min(1.0, (double)eventArgs.iCurrent / eventArgs.iTotal));
            }
        }

        /// <summary>
        /// Gives the phone a new sync ID at the end of a sync, and keeps the same ID beside the
        /// local metadata: the next run finds them equal and loads only the phone's history.
        /// </summary>
        protected void SendSetSyncIDAction2Phone(DeviceDataServiceLib.tagDATATYPE dataType)
        {
            string syncId = Guid.NewGuid().ToString();
            _dataProvider.SetSyncID(syncId, dataType, new ActionResultHandler(SetSyncIDActionHandler));
            SetSyncId(_folderLocal, syncId);
        }

        /// <summary>The phone took the sync ID: the sync is done and closes.</summary>
        private void SetSyncIDActionHandler(bool isEnd)
        {
            if (!isEnd)
            {
                return;
            }
            if (_timer != null)
            {
                _timer.Dispose();
            }
            showMessage(0);
            CloseAllInstance();
        }

        /// <summary>Logs what was applied to the phone and to the target in this run.</summary>
        protected void updateApplyPhoneCount()
        {
            if (_providerPhone != null)
            {
                DebugPrint(String.Format("[Applied to phone] added {0}, updated {1}, deleted {2}", _providerPhone.AddedCount, _providerPhone.UpdatedCount, _providerPhone.DeletedCount));
            }
            if (_providerTarget != null)
            {
                DebugPrint(String.Format("[Applied to {0}] added {1}, updated {2}, deleted {3}", _targetName, _providerTarget.AddedCount, _providerTarget.UpdatedCount, _providerTarget.DeletedCount));
            }
        }

        /// <summary>
        /// Reports how the sync ended: 0 done (the settings of this sync are kept for the next),
        /// 1 cancelled, 2 failed, 5 the target (Outlook) failed, 6 the phone failed. The automated
        /// test gets the result; a user sees the end of a done or cancelled sync.
        /// </summary>
        protected void showMessage(int messageType)
        {
            DebugPrint(String.Format("[showMessage] {0}", messageType));
            if (messageType == 0)
            {
                saveSyncLog();
            }
            if (_taskProvider != null)
            {
                _taskProvider.TaskStatus = messageType == 0 ? TaskStatus.Complete : (messageType == 1 ? TaskStatus.Cancel : TaskStatus.Fail);
            }

            if (_deviceHostVM != null && _deviceHostVM.DeviceHost != null && _deviceHostVM.DeviceHost.isBAT_TestMode)
            {
                Endtest(messageType == 0 ? BATErrorCode.Success : (messageType == 1 ? BATErrorCode.Cancelled : BATErrorCode.Fail), _datastoreName);
                return;
            }

            string message = null;
            if (messageType == 0)
            {
                message = Kies.Locale.Resources.Res.MSG_CompleteSynchronization;
            }
            else if (messageType == 1)
            {
                message = Kies.Locale.Resources.Res.MSG_CancelSynchronization;
            }
            if (message != null && System.Windows.Application.Current != null)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => Kies.UI.Dialogs.KiesMessageBox.Show(message, _datastoreName)));
            }
        }

        /// <summary>Sends the automated test's result through the host view model.</summary>
        protected void Endtest(BATErrorCode errorCode, string errorDescription)
        {
            if (_deviceHostVM != null)
            {
                _deviceHostVM.Endtest(errorCode, errorDescription);
            }
        }

        /// <summary>
        /// Ends the phone's sync state and clears the state of this run, so the view model can run
        /// the next sync; the data provider itself is kept for the next load.
        /// </summary>
        protected void deConstruct()
        {
            if (_dataProvider != null)
            {
                _dataProvider.SetSyncStatusEnd();
            }
            _eSyncStatus = SyncStatus.SYNC_STATUS_READY;
            _bCancelPhoneAction = false;
            _isRequestSyncID = false;
            _bIsSyncCompleteToTarget = false;
            _bIsStartedOutlookSyncCount = false;
            _bGroupSyncOptionChanged = false;
            _iOutlookTotalCount = 0;
            _iOutlookCompleteCount = 0;
            _totalPhonedataCount = 0;
            _loadedPhonedataCount = 0;
        }
        #endregion

        protected void SetLastProcessMethodInfo(string info)
        {
            this.LastProcessMethodInfo = info;
        }

        protected void DebugPrint(string message)
        {
            System.Diagnostics.Debug.WriteLine("[SyncVM] " + message);
        }

        protected abstract void loadPhonedata();
        protected abstract bool createProvider(Guid folder1ReplicaId, Guid folder2ReplicaId);
        protected abstract void initProvider();
        protected abstract void item_conflictHandler(object sender, Microsoft.Synchronization.ItemConflictingEventArgs e);
        protected abstract bool canMerge(object src, object tgt);
        protected abstract void getConflictInfo(out Dictionary<string, string> srcDic, out Dictionary<string, string> tarDic, out Dictionary<string, string> diffDic, out List<string> basicKey);
        protected abstract void finalizeSync();
        protected abstract void timer_SyncEnd(object state);
        public abstract void CloseAllInstance();
        protected virtual void saveSyncLog()
        {
        }
    }

    /// <summary>
    /// Signs in to a web sync site (Google, Yahoo, ...) off the UI thread for the login popup and
    /// the host view model, and hands the result code and the full account id to the callback.
    /// </summary>
    public class SyncVM_Helper
    {
        public void WebSyncLogin(string siteName, string loginID, string password, Action<int, string> loginResult)
        {
            // No web sync site can be reached from here: the sign-in is refused.
            if (loginResult != null)
                loginResult(-1, loginID);
        }

        /// <summary>The tokens a Yahoo sign-in handed back (token, secret, session handle, user GUID).</summary>
        private List<string> _authInfos = new List<string>();

        /// <summary>The verification code the user typed for the site.</summary>
        private string _verifier;

        public object GetAuthInfos()
        {
            return _authInfos;
        }

        public void SetVerifier(string verifier)
        {
            _verifier = verifier;
        }
    }

    /// <summary>The group-sync choices and the direction of the last PIMS sync, kept beside its metadata.</summary>
    public class PrevSettingInfo
    {
        public bool PrevGroupSync { get; set; }
        public bool PrevGroupSyncForSchedule { get; set; }
        public int SyncDirection { get; set; }

        public PrevSettingInfo()
        {
        }

        public PrevSettingInfo(bool groupSync, bool groupSyncForSchedule, int syncDirection)
        {
            PrevGroupSync = groupSync;
            PrevGroupSyncForSchedule = groupSyncForSchedule;
            SyncDirection = syncDirection;
        }
    }

    /// <summary>One row of the sync conflict dialog.</summary>
    public class ConflictFieldData
    {
        public string FieldName { get; private set; }
        public string PhoneValue { get; private set; }
        public string TargetValue { get; private set; }

        public ConflictFieldData(string fieldName, string phoneValue, string targetValue)
        {
            FieldName = fieldName;
            PhoneValue = phoneValue;
            TargetValue = targetValue;
        }

        public override string ToString()
        {
            return FieldName + ": " + PhoneValue + " / " + TargetValue;
        }
    }

    /// <summary>
    /// Keeps the web sync accounts and tokens in the settings encrypted for the current Windows
    /// user (DPAPI), as Base64 text.
    /// </summary>
    public static class WebSync_CryptSettings
    {
        public static string Protect(string plain)
        {
            if (string.IsNullOrEmpty(plain))
            {
                return string.Empty;
            }
            byte[] data = System.Security.Cryptography.ProtectedData.Protect(System.Text.Encoding.UTF8.GetBytes(plain), null, System.Security.Cryptography.DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(data);
        }

        public static string Unprotect(string cipher)
        {
            if (string.IsNullOrEmpty(cipher))
            {
                return string.Empty;
            }
            byte[] data = System.Security.Cryptography.ProtectedData.Unprotect(Convert.FromBase64String(cipher), null, System.Security.Cryptography.DataProtectionScope.CurrentUser);
            return System.Text.Encoding.UTF8.GetString(data);
        }
    }
}
