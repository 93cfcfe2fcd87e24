using System;
using System.Collections.Generic;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;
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
    /// Written from its callers; only the members they name.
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
        }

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
