using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.Synchronization;
using CalleVex.Sync;
using System.ComponentModel;
using System.Globalization;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Interface.Device;


using DeviceDataService = Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Locale.Resources;

namespace Kies.Plugin.SyncProviderLib
{
    public abstract partial class GeneralProvider : KnowledgeSyncProvider, INotifyingChangeApplierTarget, IChangeDataRetriever
    {
        #region field
        /// <summary>
        /// Uses to Calendar profile name.
        /// </summary>
        private const string DEVICEPROFILE_EVENT_CATEGORY = "Calendar";
        /// <summary>
        /// Uses to keep tick count value of synced item.(If value is changed or added)
        /// This value is increased when item is synced. To do this, we use GetNextTickCount function in provider for memento data creation.
        /// </summary>
        protected ulong _tickCount = 1;
        /// <summary>
        /// Uses to the current sync categories.( ex. PHONEBOOK, MEMO ...)
        /// </summary>
        protected SYNC_DATASTORE _eSyncDatastore = 0;
        /// <summary>
        /// Uses to Connect phone with kies and fetch DataProvider.
        /// </summary>
        protected DeviceDataService.DeviceDataProvider _dataProvider;

        /// <summary>
        /// Uses to last synced time(kies startup time)
        /// </summary>
        protected DateTime _lastSyncedDate;
        /// <summary>
        /// This value represents to the item's sync version.
        /// </summary>
        protected SyncKnowledge myKnowledge;
        /// <summary>
        /// Uses to remove item when device version is old..
        /// </summary>
        protected ForgottenKnowledge myForgottenKnowledge;
        /// <summary>
        /// Identity of this replica inside every version and knowledge object; set from the Guid
        /// passed to the constructor, and LoadKnowledgeFile throws when a stored knowledge file
        /// carries a different replica id.
        /// </summary>
        protected SyncId replicaId;
        protected string folderPath;
        /// <summary>
        /// Paths of the three files kept per provider: metadata store, tick count plus last synced
        /// date, and knowledge plus forgotten knowledge. The constructor loads each file when it
        /// exists and creates it otherwise.
        /// </summary>
        protected string metadataFilePath;
        protected string tickCountFilePath;
        protected string knowledgeFilePath;
        /// <summary>
        /// Per-item sync metadata (item id, creation and change version, tombstone flag).
        /// DetectChanges enumerates it to decide what to send, ProcessChangeBatch reads it for
        /// destination versions, and SaveItemChange writes each applied item back into it.
        /// </summary>
        protected MetadataStore metadataStore;
        /// <summary>
        /// Captured in BeginSession and passed to the change applier in ProcessChangeBatch, so
        /// BeginSession has to run before any batch is processed.
        /// </summary>
        protected SyncSessionContext currentSessionContext;
        protected string providerName;
        /// <summary>
        /// Uses to get device property and this value is setted from context
        /// ex). Sync Start/Complete
        ///      Sync Complete/UnComplete/Cancel
        /// </summary>
        protected IDeviceConnection _deviceConnection;
        public int AddedCount { get; set; }
        public int UpdatedCount { get; set; }
        public int DeletedCount { get; set; }
        /// <summary>
        /// Reset to Error_Reason.NONE by the main constructor.
        /// </summary>
        public Error_Reason ErrorReason { get; set; }
        /// <summary>
        /// Uses to change conflict result by user selection.
        /// </summary>
        public ConflictResolutionAction CustomConflictMethod { get; set; }
        /// <summary>
        /// Uses to notify conflict item
        /// </summary>
        private ProviderEventHandler customConflictingHandler;
        /// <summary>
        /// Uses to notify sync progress value.
        /// </summary>
        private ProgressEventHandler findLocalChangeProgressHandler;
        /// <summary>
        /// Conflict notification signature. SaveItemChange passes the incoming item data and the
        /// matching local item, and swaps their order depending on which side is applying.
        /// </summary>
        public delegate void ProviderEventHandler(object sourceItem, object targetItem);
        /// <summary>
        /// Use to conflict item
        /// </summary>
        public event ProviderEventHandler CustomConflicting
        {
            // Synchronized accessors lock the instance, so subscribing and unsubscribing from
            // several threads can't lose an update to the delegate field.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { customConflictingHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { customConflictingHandler -= value; }
        }

        /// <summary>
        /// Progress callback raised through CallFindLocalChangeEvent with this provider as sender.
        /// </summary>
        public delegate void ProgressEventHandler(GeneralProvider provider, ProgressEventArgs eventArgs);
        /// <summary>
        /// Use to Check sync progress value.
        /// </summary>
        public event ProgressEventHandler FindLocalChangeProgress
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { findLocalChangeProgressHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { findLocalChangeProgressHandler -= value; }
        }
        public bool SupportLastModificationTime { get; set; }
        public string LastModificationField { get; set; }
        /// <summary>
        /// Set by EndSession when the session ends with a status object; GetChangeBatch checks it
        /// right after DetectChanges and returns a null batch when it is set.
        /// </summary>
        public bool IsSyncCancel;
        /// <summary>
        /// False selects first-sync detection in DetectChanges, FindLocalChanges(1) on every
        /// provider; true selects the later-sync path, FindLocalChanges(2) on one side only.
        /// </summary>
        public bool IsSyncStart;

        /// <summary>
        /// This dictionary use to get EnumProfileAlarmTimeType used in Schedule category
        /// </summary>
        protected Dictionary<string, EnumProfileAlarmTimeType> _dicAlarmProfile;

        /// <summary>
        /// Filled by GetMaxItemCount for MEMO from the device profile. A value of 2, or 1 together
        /// with MaxCallingTextCount of -1, sets ManageTextMemoIntegrated.
        /// </summary>
        public int MemoPhoneinfoVersion = 0;
        /// <summary>
        /// Item limit from the device profile. GetMaxItemCount turns a missing, zero or negative
        /// value (and, outside MEMO, text that isn't a number) into int.MaxValue, so the limit then
        /// never binds.
        /// </summary>
        public int PhoneMaxItemCount;
        public int MaxCallingTextCount;
        public int PhonePrevItemCount;
        protected int PhoneRealAddedCount;

        /// <summary>
        /// Decided once in GetMaxItemCount for MEMO; stays false for other data stores.
        /// </summary>
        public bool ManageTextMemoIntegrated;

        /// <summary>
        /// This value use to PB_S_DEVICE:Option node
        /// </summary>
        protected IDeviceProfile _deviceProfile;
        /// <summary>
        /// Profile of the "Device" category, loaded in the constructor beside the data-store
        /// profile and handed to PhonebookProfile in CheckDiffDataSupportedDevice.
        /// </summary>
        protected IDeviceProfile _deviceProfileForDevice;

        /// <summary>
        /// This value use to PB_S_DEVICE:UILimit node
        /// </summary>
        protected int _iMaxLengthSubject;
        /// <summary>
        /// For SCHEDULE this holds the event detail limit; for MEMO GetMemoMaxLength writes the
        /// memo content limit here. Task limits go to the Task fields below instead.
        /// </summary>
        protected int _iMaxLengthDetail;
        protected int _iMaxLengthLocation;
        protected int _iMaxLengthTaskSubject;
        protected int _iMaxLengthTaskDetail;
        /// <summary>
        /// Set true by GetScheduleMaxLengthInfo only when the profile returns subject field info;
        /// never set back to false here.
        /// </summary>
        protected bool _isSupportSubjectField;
        /// <summary>
        /// Field info keyed by profile enum path, filled by GetScheduleMaxLengthInfo and read by
        /// GetScheduleMaxLength; it starts empty so Add can be used for each path.
        /// </summary>
        protected Dictionary<int, DataFieldInfo> _dicItemMaxLengthInfo = new Dictionary<int, DataFieldInfo>();
        /// <summary>
        /// True when every structured address part has max length 0 while the extended address part
        /// has room; set by CheckContactSupportOnlyAddrExt for PHONEBOOK only.
        /// </summary>
        protected bool _bSupportOnlyAddrExt;

        //Description : This Setting infomation is colleted from model sync profile files.
        protected SettingInfo _pbSettingInfo;
        public SettingInfo PbSettingInfo
        {
            get { return _pbSettingInfo; }
            set { _pbSettingInfo = value; }
        }

        /// <summary>
        /// Use to support type. when phone profile does not support "Memo" field, target provider knwo that.
        /// </summary>
        public bool SupportSyncHistory { get; set; }
        public bool IsFirstSyncHistory { get; set; }
        public bool SupportRecurrenceException { get; set; }
        public bool SupportGroup { get; set; }

        protected bool _bIsTwoPhoneModeService = false;
        /// <summary>
        /// Stored lower-case, so any comparison against it needs a lower-case string.
        /// </summary>
        protected string _sCurrentTwoPhoneMode = TwoPhoneMode.NORMAL.ToString().ToLowerInvariant();
        public SYNC_TYPE _enSyncType = SYNC_TYPE.common;
        /// <summary>
        /// Names of PROFILECATEGORY_PHONEBOOK members the device supports, built by
        /// GetPhoneSupportField and queried by IsPhoneBookFieldSupport.
        /// </summary>
        protected List<string> _sSupportField = new List<string>();

        /// <summary>
        /// Read from the registry value PrintLastMethod in the constructor; a value of 1 makes
        /// SetLastProcessMethodInfo log every Begin and End marker.
        /// </summary>
        public int bPrintLastProcessMethod = 0;
        /// <summary>
        /// Most recent marker built by SetLastProcessMethodInfo, so it shows the last step a
        /// provider reached.
        /// </summary>
        public string _sLastProcessMethodName = String.Empty;
        /// <summary>
        /// Set lazily to "Phone" or "Target" on the first SetLastProcessMethodInfo call and reused
        /// afterwards.
        /// </summary>
        private string _sProviderType = String.Empty;
        /// <summary>
        /// Direction flag combined with the provider kind. In DetectChanges, true makes only
        /// PhoneProvider scan on later syncs and false only the other provider. In SaveItemChange
        /// it picks which side records suids and raises the conflict event.
        /// </summary>
        public bool _bToPhoneSyncFirst = false;

        /// <summary>
        /// Both group rename maps are created empty by the main constructor.
        /// </summary>
        protected Dictionary<string, string> _dicChangedGroupNameForOutlook;
        public Dictionary<string, string> _dicChangedGroupNameForPhone;
        private bool _bGroupSyncOptionChanged = false;
        public bool GroupSyncOptionChanged
        {
            get { return _bGroupSyncOptionChanged; }
            set { _bGroupSyncOptionChanged = value; }
        }

        /// <summary>
        /// Cast from the int given to the direction constructor. Nonzero values are compared with
        /// APPLY_ONLY_DEVICE and APPLY_ONLY_TARGET to decide which provider may write metadata and
        /// how one-way contact conflicts resolve.
        /// </summary>
        public SyncApplyDirection _SyncDirection { get; set; }
        public bool _isChangeSyncDirection { get; set; }

        /// <summary>
        /// In-memory copy of the metadata store made by the direction constructor for PhoneProvider
        /// under APPLY_ONLY_DEVICE or OutlookProvider under APPLY_ONLY_TARGET. When it exists,
        /// SaveItemChange writes each stored item into it as well.
        /// </summary>
        public MetadataStore tempMetaDataStoreForOneDirectionSync;

        public int TotalChangeCount;
        public int CurrentChangeCount;
        /// <summary>
        /// Cleared by SaveItemChange before each ApplyChangeData call; a subclass sets it there to
        /// keep metadata for a failed item from being written.
        /// </summary>
        protected bool HasErrorInApplyChnageData;

        /// <summary>
        /// Serializes writes of the tick count and knowledge files; the load methods don't take it.
        /// </summary>
        private object LockObjForSave = new object();
        protected List<string> skippedItems = new List<string>();
        /// <summary>
        /// Created on first access to IdFormats and reused afterwards.
        /// </summary>
        protected SyncIdFormatGroup idFormats;
        #endregion //field

        #region properties
        /// <summary>
        /// Uses to SyncID of KnowledgeSyncProvider.
        /// </summary>
        protected SyncId ReplicaId
        {
            get { return replicaId; }
            set { replicaId = value; }
        }

        /// <summary>
        /// Uses to folder path of saved file for each provider(ex. photonook, calendar...).
        /// If hasn't sync backup before, this value is created as "5.0\Phonebook" in %AppData%\Quavilor blah blah.
        /// </summary>
        protected string FolderPath
        {
            get { return folderPath; }
            set
            {
                // A null path throws ArgumentNullException and an empty one
                // ArgumentOutOfRangeException; the three file path setters below follow the same
                // rule, so the constructor fails before touching any file when a path is missing.
                if (value == null)
                {
                    throw new ArgumentNullException("value",
                        "FolderPath cannot be null.");
                }
                if (value == string.Empty)
                {
                    throw new ArgumentOutOfRangeException("value",
                        "FolderPath cannot be the empty String.");
                }
                folderPath = value;
            }
        }

        /// <summary>
        /// This value Uses to save metadata file path(*.meta) under "%AppData%\Quavilor\Kies\Backup\(Default)\5.0\Phonebook"
        /// </summary>
        protected string MetadataFilePath
        {
            get { return metadataFilePath; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value",
                        "MetadataFilePath cannot be null.");
                }
                if (value == string.Empty)
                {
                    throw new ArgumentOutOfRangeException("value",
                        "MetadataFilePath cannot be the empty String.");
                }
                metadataFilePath = value;
            }
        }

        /// <summary>
        /// This value Uses to save tickcount file path(*.tick) under "%AppData%\Quavilor\Kies\Backup\(Default)\5.0\Phonebook"
        /// </summary>
        protected string TickCountFilePath
        {
            get { return tickCountFilePath; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value",
                        "TickCountFilePath cannot be null.");
                }
                if (value == string.Empty)
                {
                    throw new ArgumentOutOfRangeException("value",
                        "TickCountFilePath cannot be the empty String.");
                }
                tickCountFilePath = value;
            }
        }

        /// <summary>
        /// This value Uses to save knowledge file path(*.cptkg) under "%AppData%\Quavilor\Kies\Backup\(Default)\5.0\Phonebook"
        /// </summary>
        protected string KnowledgeFilePath
        {
            get { return knowledgeFilePath; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value",
                        "KnowledgeFilePath cannot be null.");
                }
                if (value == string.Empty)
                {
                    throw new ArgumentOutOfRangeException("value",
                        "KnowledgeFilePath cannot be the empty String.");
                }
                knowledgeFilePath = value;
            }
        }

        /// <summary>
        /// Uses to setting provider name
        /// </summary>
        protected string ProviderName
        {
            get { return providerName; }
            set { providerName = value; }
        }

        /// <summary>
        /// Uses to save record name who has errors during sync.
        /// This value is setted in saveitemproc of OutlookProvider and PhoneProvider.
        /// </summary>
        public virtual List<string> SkippedItems
        {
            get { return skippedItems; }
        }

        /// <summary>
        /// This value use to Write message to log file.
        /// </summary>
        /// <param name="msg"></param>
        public void DebugPrint(string msg, SYNC_TYPE type)
        {
            // Appends the runtime type name, so each log line tells which concrete provider wrote
            // it.
            SyncHelper.DebugPrint(msg + "-" + this.GetType().ToString(), type);
        }

        /// <summary>
        /// SaveItemChange checks only the first entry: when its action is SourceWins and its item
        /// id equals the incoming item's id, the change is dropped and that entry removed.
        /// </summary>
        public List<ConflictData> ConflictDataList = new List<ConflictData>();
        /// <summary>
        /// Suids of items settled by first-sync duplicate handling on the recording side: totally
        /// same, no-merge, mergeable or destination-wins items.
        /// </summary>
        public List<string> lstFirstCustomSyncSuid = new List<string>();
        #endregion //properties

        #region Constructor
        /// <summary>
        /// Leaves files, knowledge and profiles unset; GetSyncBatchParameters throws until
        /// knowledge has been loaded by other means.
        /// </summary>
        public GeneralProvider()
        {

        }

        /// <summary>
        /// This Constructor is used to GoogleContactProvider
        /// </summary>
        /// <param name="datastore"></param>
        /// <param name="replicaId"></param>
        /// <param name="folderPath"></param>
        /// <param name="knowledgeFilePath"></param>
        /// <param name="metadataFilePath"></param>
        /// <param name="tickCountFilePath"></param>
        /// <param name="connection"></param>
        public GeneralProvider(SYNC_DATASTORE datastore, Guid replicaId,
                            string folderPath,
                            string knowledgeFilePath,
                            string metadataFilePath,
                            string tickCountFilePath,
                            IDeviceConnection connection, int SyncDirection)
            : this(datastore, replicaId, folderPath, knowledgeFilePath, metadataFilePath, tickCountFilePath ,connection)
        {
            // Runs after the main constructor, so metadataStore is already loaded when it is
            // copied below.
            this._SyncDirection = (SyncApplyDirection)SyncDirection;

            if ((int)this._SyncDirection != 0)
            {
                // Only PhoneProvider under APPLY_ONLY_DEVICE or OutlookProvider under
                // APPLY_ONLY_TARGET get the snapshot; every item's Clone() is added to a separate
                // store created under the name "temp".
                if (((this is PhoneProvider) && this._SyncDirection == SyncApplyDirection.APPLY_ONLY_DEVICE)
                    || ((this is OutlookProvider) && this._SyncDirection == SyncApplyDirection.APPLY_ONLY_TARGET))
                {
                    tempMetaDataStoreForOneDirectionSync = new MetadataStore();
                    tempMetaDataStoreForOneDirectionSync.Create("temp");

                    foreach (ItemMetadata item in this.metadataStore.Data)
                    {
                        ItemMetadata tempItemForOneWay = item.Clone();
                        tempMetaDataStoreForOneDirectionSync.Data.Add(tempItemForOneWay);
                    }
                }
            }
        }

        public GeneralProvider(SYNC_DATASTORE datastore, Guid replicaId,
                            string folderPath,
                            string knowledgeFilePath,
                            string metadataFilePath,
                            string tickCountFilePath,
                            IDeviceConnection connection)
        {
            // Order matters: the paths must be set before the files below are opened, and
            // ReplicaId before LoadKnowledgeFile compares against it.
            _eSyncDatastore = datastore;
            ReplicaId = new SyncId(replicaId);
            FolderPath = folderPath;
            KnowledgeFilePath = knowledgeFilePath;
            MetadataFilePath = metadataFilePath;
            TickCountFilePath = tickCountFilePath;
            ProviderName = providerName;
            _deviceConnection = connection;

            ErrorReason = Error_Reason.NONE;

            // create metadata
            metadataStore = new MetadataStore();
            // A fresh store is created at the same path when the file is missing or when Load
            // returns false for an existing file.
            if (File.Exists(this.MetadataFilePath))
            {
                if (!metadataStore.Load(MetadataFilePath))
                {
                    metadataStore.Create(MetadataFilePath);
                }
            }
            else
            {
                metadataStore.Create(MetadataFilePath);
            }

            // create tickcount file
            if (File.Exists(this.TickCountFilePath))
            {
                // The tick count must be loaded before CreateKnowledgeBlob, which seeds new
                // knowledge with _tickCount.
                LoadTickCountFile();
            }
            else
            {
                // First run writes the initial tick count of 1 and a default DateTime.
                SaveTickCountFile();
            }

            // create knowledge
            if (File.Exists(this.KnowledgeFilePath))
            {
                // LoadKnowledgeFile throws when the stored replica id differs from this one;
                // CreateKnowledgeBlob builds knowledge for this replica and writes it.
                LoadKnowledgeFile();
            }
            else
            {
                CreateKnowledgeBlob();
            }
            
            // A data store other than the four named below leaves the category empty, and the
            // profile is then requested with an empty name.
            string strCategory = String.Empty;

            //Initialize get max message count
            if (_eSyncDatastore == SYNC_DATASTORE.PHONEBOOK)
            {
                strCategory = "Phonebook";
            }
            else if (_eSyncDatastore == SYNC_DATASTORE.SCHEDULE ||
                _eSyncDatastore == SYNC_DATASTORE.TODO)
            {
                strCategory = DEVICEPROFILE_EVENT_CATEGORY;
            }
            else if (_eSyncDatastore == SYNC_DATASTORE.MEMO)
            {
                strCategory = "Memo";
            }
            // Both profiles are cached here; GetAlarmType and GetMaxItemCount look a profile up
            // again only when this one is null, while the max-length helpers read _deviceProfile
            // directly.
            _deviceProfile = _deviceConnection.Parent.GetDeviceProfile(strCategory);
            _deviceProfileForDevice = _deviceConnection.Parent.GetDeviceProfile("Device");

            // Runs for every data store, before the store-specific limits below.
            GetMaxItemCount();
            
            //Initialize get max length about sync data
            if (_eSyncDatastore == SYNC_DATASTORE.SCHEDULE ||
                _eSyncDatastore == SYNC_DATASTORE.TODO)
            {
                _dicAlarmProfile = new Dictionary<string, EnumProfileAlarmTimeType>();
                GetAlarmType();

                // GetScheduleMaxLengthInfo collects both event and task field paths;
                // GetScheduleMaxLength then keeps the set that fits this store.
                GetScheduleMaxLengthInfo();
                if (_eSyncDatastore == SYNC_DATASTORE.SCHEDULE)
                {
                    GetScheduleMaxLength(CalendarEnumType.Calendar);                    
                }
                else if (_eSyncDatastore == SYNC_DATASTORE.TODO)
                {
                    GetScheduleMaxLength(CalendarEnumType.Task);
                }
            }
            else if (_eSyncDatastore == SYNC_DATASTORE.PHONEBOOK)
            {
                //Check whether the current device supports "SelectExt" only. If so this is up to device.
                CheckContactSupportOnlyAddrExt();
            }
            else if (_eSyncDatastore == SYNC_DATASTORE.MEMO)
            {
                GetMemoMaxLength();
            }
            
            //This value is Value Data that want to check SyncLog. If value is 1, LogPrinting with metadata each item
            bPrintLastProcessMethod = (int)(Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies2.0\\", "PrintLastMethod", 0) ?? 0);

            // Group rename maps start empty for every provider instance.
            this._dicChangedGroupNameForOutlook = new Dictionary<string, string>();
            this._dicChangedGroupNameForPhone = new Dictionary<string, string>();

            // Created here when unset; Update_DicSyncData then adds or overwrites entries by suid.
            if (this.Dic_SyncData == null)
            {
                this.Dic_SyncData = new Dictionary<string, object>();
            }
        }
        #endregion //Constructor

        #region KnowledgeSyncProvider Member
        /// <summary>
        /// This value show on MemoProvider loadchange function and this value specify memo count, get data at a time from phone
        /// If you set 2, reqeust 2 memo entities and redevice send to kies full access(*.vcs ~ )
        /// </summary>
        protected uint requestedBatchSize = 1;
        /// <summary>
        /// Returned as batchSize by GetSyncBatchParameters; DetectChanges stops collecting once
        /// this many changes are in its list.
        /// </summary>
        public uint RequestedBatchSize
        {
            get { return requestedBatchSize; }
            set { requestedBatchSize = value; }
        }

        /// <summary>
        /// Pre-increments, so the first call after a fresh start (tick 1) returns 2. The value
        /// isn't written to disk here; callers follow it with SaveTickCountFile.
        /// </summary>
        public ulong GetNextTickCount()
        {
            return ++_tickCount;
        }

        #region function about ticCountFile
        /// <summary>
        /// This function use to Write "Tick file"
        /// </summary>
        protected void SaveTickCountFile()
        {
            // The tick count and the last synced date are serialized back to back, the order
            // LoadTickCountFile reads them in.
            lock (LockObjForSave)
            {
                FileStream fs = new FileStream(TickCountFilePath, FileMode.OpenOrCreate);
                // BinaryFormatter used "Binary Type" means deserializable binary
                BinaryFormatter fmt = new BinaryFormatter();
                fmt.Serialize(fs, _tickCount);
                fmt.Serialize(fs, _lastSyncedDate);
                fs.Close();
            }
        }

        /// <summary>
        /// Records the session time before persisting, so a later load restores it together with
        /// the tick count.
        /// </summary>
        public void SaveTickCountFile(DateTime dtLastSynced)
        {
            _lastSyncedDate = dtLastSynced;
            SaveTickCountFile();
        }

        /// <summary>
        /// This function use to LoadTickCloadTickCountFilekCountFile
        /// </summary>
        protected void LoadTickCountFile()
        {
            // Opened with OpenOrCreate; the constructor only calls this when the file exists.
            FileStream fs = new FileStream(TickCountFilePath, FileMode.OpenOrCreate);
            BinaryFormatter fmt = new BinaryFormatter();

            bool bLoad = false;
            try
            {
                _tickCount = (ulong)fmt.Deserialize(fs);
                _lastSyncedDate = (DateTime)fmt.Deserialize(fs);
                bLoad = true;
            }
            catch (Exception e)
            {
                DebugPrint(e.ToString(), SYNC_TYPE.common);
                DebugPrint("error LoadTickCountFile. maybe there is no _lastSyncedDate..", SYNC_TYPE.common);
            }

            // When deserializing fails the stream is rewound and its first 8 bytes are read as a
            // raw ulong; _lastSyncedDate keeps whatever value it had. A file shorter than 8 bytes
            // makes ReadUInt64 throw out of this method.
            if (bLoad == false)
            {
                fs.Position = 0;
                BinaryReader br = new BinaryReader(fs);
                _tickCount = br.ReadUInt64();
                br.Close();
            }
            fs.Close();
        }

        /// <summary>
        /// Use to Void Knowledge writing function
        /// </summary>
        protected void CreateKnowledgeBlob()
        {
            // New knowledge starts at the current tick count and forgotten knowledge is derived
            // from it; both are written at once so the file holds the pair LoadKnowledgeFile
            // expects.
            myKnowledge = new SyncKnowledge(IdFormats, ReplicaId, _tickCount);
            myForgottenKnowledge = new ForgottenKnowledge(IdFormats, myKnowledge);
            SaveKnowledgeFile();
        }
        /// <summary>
        /// Use to Write "Knowlege file" pattern "test_[AppDataPath]\Quavilor\Kies\Backup\(Default)\Phonebook\Contact.CPTKG.
        /// </summary>
        protected void SaveKnowledgeFile()
        {
            // Knowledge first, forgotten knowledge second, matching the read order in
            // LoadKnowledgeFile.
            lock (LockObjForSave)
            {
                FileStream fs = new FileStream(KnowledgeFilePath, FileMode.OpenOrCreate);
                // BinaryFormatter used "Binary Type" means deserializable binary
                BinaryFormatter fmt = new BinaryFormatter();
                fmt.Serialize(fs, myKnowledge); // serialize in binary format. This file is *.cptkg
                fmt.Serialize(fs, myForgottenKnowledge);
                fs.Close();
            }
        }

        /// <summary>
        /// Use to Open "Knowlege file" pattern "test_[AppDataPath]\Quavilor\Kies\Backup\(Default)\Phonebook\Contact.CPTKG".
        /// </summary>
        protected void LoadKnowledgeFile()
        {
            // Uses FileMode.Open, so a missing file throws; the constructor checks existence
            // first. Each object read is checked against ReplicaId and a mismatch throws.
            FileStream fs = new FileStream(KnowledgeFilePath, FileMode.Open);
            BinaryFormatter fmt = new BinaryFormatter();
            myKnowledge = (SyncKnowledge)fmt.Deserialize(fs);
            if (myKnowledge.ReplicaId != ReplicaId)
            {
                throw new Exception("Replica id of loaded knowledge doesn't match replica id provided in constructor.");
            }

            myForgottenKnowledge = (ForgottenKnowledge)fmt.Deserialize(fs);
            if (myForgottenKnowledge.ReplicaId != ReplicaId)
            {
                throw new Exception("Replica id of loaded forgotten knowledge doesn't match replica id provided in constructor.");
            }
            fs.Close();
        }
        #endregion

        #region GetChangeBatch function

        /// <summary>
        /// Use to detect the item is changed
        /// </summary>
        /// <param name="batchSize"></param>
        /// <param name="destinationKnowledge"></param>
        /// <param name="dataRetriever"></param>
        /// <returns></returns>
        public override ChangeBatch GetChangeBatch(uint batchSize, SyncKnowledge destinationKnowledge, out object dataRetriever)
        {
            // Begin and End markers bracket each framework callback, so the last recorded marker
            // tells where processing stopped.
            SetLastProcessMethodInfo("Begin : GetChangeBatch");
            try
            {
                // Before get items, requires local tickcount increasing for status checking of Items.
                GetNextTickCount();

                // Get modified info of existed Items
                List<ItemChange> changeList = DetectChanges(destinationKnowledge, batchSize);
                // A cancelled session yields a null batch; dataRetriever is assigned first because
                // the out parameter must be set on every return path.
                if (this.IsSyncCancel)
                {
                    dataRetriever = this;
                    return null;
                }

                // Knowledge's local tick is moved to the current count, which includes the
                // increment made above, and the count is persisted so the next session continues
                // from it.
                myKnowledge.SetLocalTickCount(_tickCount);
                SaveTickCountFile();

                // The batch is built against the destination's knowledge and this replica's
                // forgotten knowledge; all changes go into one unordered group that is closed with
                // myKnowledge as the knowledge learned.
                ChangeBatch changeBatch = new ChangeBatch(IdFormats, destinationKnowledge, myForgottenKnowledge);
                changeBatch.BeginUnorderedGroup();
                changeBatch.AddChanges(changeList);
                // Both work estimates equal the change count, e.g. 37 changes give 37 for the
                // batch and 37 for the session.
                changeBatch.BatchWorkEstimate = (uint)changeList.Count;
                changeBatch.RemainingSessionWorkEstimate = (uint)changeList.Count;
                bool lastBatch = false;
                // Fewer changes than requested marks the last batch, e.g. batchSize 100 with 37
                // changes. Exactly batchSize changes leave the batch open so the framework asks
                // for another one. The Count == 0 test matters only when batchSize is 0.
                if (changeList.Count < batchSize || changeList.Count == 0)
                {
                    changeBatch.SetLastBatch();
                    lastBatch = true;
                }
                changeBatch.EndUnorderedGroup(myKnowledge, lastBatch);

                dataRetriever = this;
                SetLastProcessMethodInfo("End : GetChangeBatch");
                return changeBatch;
            }
            catch (CustomOutlookException)
            {
                // Outlook folder failures are rethrown with a localized message and API loading
                // failures with their own message; any other exception is logged and turned into a
                // null batch.
                throw new CustomOutlookException(Kies.Locale.Resources.Res.MSG_SyncOutlookFolderLoadFail);
            }
            catch (CustomAPILoadingException e)
            {
                throw new CustomAPILoadingException(e.Message.ToString());
            }
            catch (Exception e)
            {
                // The out parameter is still assigned so the framework receives this provider as
                // retriever next to the null batch.
                DebugPrint(e.ToString(), SYNC_TYPE.common);
                dataRetriever = this;
                SetLastProcessMethodInfo("End : GetChangeBatch");
                return null;
            }
        }

        /// <summary>
        /// Destination side: reports a clone of its knowledge, moved to the current tick, so the
        /// source compares against what this replica holds now and later changes to myKnowledge
        /// don't alter the copy.
        /// </summary>
        public override void GetSyncBatchParameters(out uint batchSize, out SyncKnowledge destinationKnowledge)
        {
            if (myKnowledge == null)
            {
                throw new InvalidOperationException("Knowledge not yet loaded.");
            }

            myKnowledge.SetLocalTickCount(_tickCount);
            batchSize = RequestedBatchSize;
            destinationKnowledge = myKnowledge.Clone();
        }

        #endregion //GetChangeBatch function
        #region ProcessChangeBatch function
        /// <summary>
        /// 1. Get changed Item information on phone. this value is SourceChange. this loop are in change detect provider
        /// 2. Get changed Item information on kies. this value is MetadataItem. in PIMS provider
        /// 3. Compare above 1. and 2., then sync data.
        /// </summary>
        /// <param name="resolutionPolicy"></param>
        /// <param name="sourceChanges"></param>
        /// <param name="dataRetriever"></param>
        /// <param name="callbackProxy"></param>
        /// <param name="syncSessionStatistics"></param>
        public override void ProcessChangeBatch(ConflictResolutionPolicy resolutionPolicy, 
                                                       ChangeBatch sourceChanges, 
                                                       object dataRetriever, 
                                                       SyncCallbacks callbackProxy, 
                                                       SyncSessionStatistics syncSessionStatistics)
        {
            SetLastProcessMethodInfo("Begin : ProcessChangeBatch");
            // A new tick is taken and persisted before applying, so anything stamped during this
            // batch is newer than what is already stored.
            ulong tickCount = GetNextTickCount();
            myKnowledge.SetLocalTickCount(tickCount);
            SaveTickCountFile();

            // nothing to do with this value. Maybe use in FirstSync.
            List<ItemChange> destinationVersions = new List<ItemChange>();
            // Builds the destination version for each incoming item: a stored entry gives Deleted
            // or Update with its stored creation and change versions, an unknown id gives
            // UnknownItem with unknown versions. The applier compares these with the source
            // versions to spot conflicts.
            foreach (ItemChange sourceChange in sourceChanges)
            {
                ItemChange destVersion;
                ItemMetadata destMetadata;
                if (metadataStore.TryGetItem(sourceChange.ItemId, out destMetadata))
                {
                    destVersion = new ItemChange(IdFormats, ReplicaId, destMetadata.ItemId, destMetadata.IsTombstone ? ChangeKind.Deleted : ChangeKind.Update, destMetadata.CreationVersion, destMetadata.ChangeVersion);
                }
                else
                {
                    destVersion = new ItemChange(IdFormats, replicaId, sourceChange.ItemId, ChangeKind.UnknownItem, SyncVersion.UnknownVersion, SyncVersion.UnknownVersion);
                }
                destinationVersions.Add(destVersion);
            }

            // save forgotten knowledge
            ForgottenKnowledge forgottenKnowledge = new ForgottenKnowledge(IdFormats, myKnowledge);

            // save change append
            NotifyingChangeApplier notifyingChangeApplier = new NotifyingChangeApplier(IdFormats);

            // save change
            notifyingChangeApplier.ApplyChanges(resolutionPolicy,          // [SyncLog : can see conflict data]
                                                sourceChanges,             // [SyncLog : can not see]
                                                dataRetriever as IChangeDataRetriever,
                                                destinationVersions,       // [SyncLog : can not see]
                                                myKnowledge.Clone(),       // [SyncLog : can not see]
                                                forgottenKnowledge,        // [SyncLog : can not see]
                                                this,
                                                currentSessionContext,
                                                callbackProxy);

            // ApplyChanges has by now called back this object through
            // INotifyingChangeApplierTarget, SaveItemChange for each change and
            // StoreKnowledgeForScope for the knowledge; the forgotten knowledge it received was
            // rebuilt from current knowledge just before.
            SetLastProcessMethodInfo("End : ProcessChangeBatch");
        }
        #endregion

        #region SaveItemChange function
        /// <summary>
        /// This provider serves as its own data retriever, the same object GetChangeBatch hands
        /// out.
        /// </summary>
        public virtual IChangeDataRetriever GetDataRetriever()
        {
            return this;
        }

        public virtual void SaveItemChange(SaveChangeAction saveAction,
                                           ItemChange change,
                                           SaveChangeContext saveChangeContext)
        {
            SetLastProcessMethodInfo("Begin : SaveItemChange");

            DebugPrint("Enter SaveItemChange Function...", SYNC_TYPE.common);
            // ChangeData is what the source retriever's LoadChangeData returned; a value of
            // another type gives null here, which skips the duplicate checks below.
            TransferMechanism transferMechanism = saveChangeContext.ChangeData as TransferMechanism;

            ItemMetadata item = null;

            // This value makes metadata item
            GetMetadataItem(ref item, transferMechanism, change);

            // A subclass that leaves item null drops the change entirely, and knowledge isn't
            // updated for it.
            if (item == null)
            {
                DebugPrint("GetMetadataItem(ref item, data, change) is null", SYNC_TYPE.common);
                SetLastProcessMethodInfo("End : SaveItemChange");
                return;
            }

            //Description : This is the code to delete the data from metadata.
            if ((change.ChangeKind & ChangeKind.Deleted) == ChangeKind.Deleted)
            {
                // For SYNC_TYPE.Google or SYNC_TYPE.Yahoo on a non-phone provider, when not
                // phone-first and DestinationWins is chosen, a deletion is ignored and the local
                // item stays live.
                if (((_enSyncType == SYNC_TYPE.Google) || (_enSyncType == SYNC_TYPE.Yahoo)) &&
                    !(this is PhoneProvider) && !_bToPhoneSyncFirst &&
                    CustomConflictMethod == ConflictResolutionAction.DestinationWins)
                {
                    SetLastProcessMethodInfo("End : SaveItemChange");
                    return;
                }

                // Deleted items stay in the store as tombstones so DetectChanges can still report
                // the deletion to other replicas.
                item.IsTombstone = true;
            }
            // Versions are copied from the incoming change so this replica's metadata agrees with
            // the source's.
            item.CreationVersion = change.CreationVersion;
            item.ChangeVersion = change.ChangeVersion;

            //Description : In the Outlook to Phone Sync/Restore,Provider is OutlookProvider.In the case of phone to Outlook sync, The provider is PhoneProvider.
            //Get duplicate check state.
            object targetItem = null;
            
            // isPhone is false for PhoneProvider and true otherwise. The tests below pair it with
            // _bToPhoneSyncFirst so that only one side records suids and raises the conflict
            // event: any other provider when the flag is false, PhoneProvider when it is true.
            bool isPhone = true;
            if (this is PhoneProvider)
            {
                isPhone = false;
            }

            if (transferMechanism != null)
            {
                // CheckDuplicate may replace item through ref and returns the local counterpart in
                // targetItem.
                FirstSyncDuplicateState DupFlag = CheckDuplicate(ref item, transferMechanism.ItemData, out targetItem);

                // UpdateVersionAndData for an id that isn't in the store yet becomes Create.
                if (saveAction == SaveChangeAction.UpdateVersionAndData && !metadataStore.Has(item.ItemId))
                {
                    saveAction = SaveChangeAction.Create;
                }

                ItemMetadata targetMetaItem = null;
                // An existing entry is marked as mapped and written back before the duplicate
                // result is acted on.
                if (metadataStore.TryGetItem(item.ItemId, out targetMetaItem) == true)//pc가 binding이 안되어 있을 경우 예외가 발생하지 않음 
                {
                    targetMetaItem.MappedItem = true;
                    metadataStore.SetItemInfo(targetMetaItem);
                }

                DebugPrint(String.Format("CheckDuplicate:[{0}]", DupFlag.ToString()), SYNC_TYPE.common);
                // In one-way Outlook_Contact phonebook sync a mergeable duplicate is treated as a
                // conflict instead, and the mapped entry is also written into the snapshot store
                // when both exist.
                if((int)this._SyncDirection > 0 && DupFlag != FirstSyncDuplicateState.NoDuplicate
                    && this._enSyncType == SYNC_TYPE.Outlook_Contact && this._eSyncDatastore == SYNC_DATASTORE.PHONEBOOK)
                {
                    if (DupFlag == FirstSyncDuplicateState.SameCanMerge)
                    {
                        DupFlag = FirstSyncDuplicateState.SameButConflict;
                    }

                    if(this.tempMetaDataStoreForOneDirectionSync != null && targetMetaItem != null)
                    {
                        this.tempMetaDataStoreForOneDirectionSync.SetItemInfo(targetMetaItem);
                    }
                }

                // Totally same item: nothing is written and knowledge isn't updated; the suid is
                // only recorded on the recording side.
                if (DupFlag == FirstSyncDuplicateState.TotallySame)
                {
                    if ((!this._bToPhoneSyncFirst && isPhone != false) || (this._bToPhoneSyncFirst && isPhone == false))
                    { 
                        lstFirstCustomSyncSuid.Add(item.Suid);
                    }

                    SetLastProcessMethodInfo("End : SaveItemChange");
                    return;
                }
                else if (DupFlag == FirstSyncDuplicateState.NoItemMerge)
                {
                    // No-merge case behaves like the totally-same case: the suid is recorded on
                    // the recording side and the method returns without writing.
                    if ((!this._bToPhoneSyncFirst && isPhone != false) || (this._bToPhoneSyncFirst && isPhone == false))
                    { 
                    lstFirstCustomSyncSuid.Add(item.Suid);
                    }

                    SetLastProcessMethodInfo("End : SaveItemChange");
                    return;
                }
                else if (DupFlag == FirstSyncDuplicateState.SameCanMerge)
                {
                    // A mergeable duplicate continues to ApplyChangeData with a merge action.
                    saveAction = SaveChangeAction.UpdateVersionAndMergeData;
                    if ((!this._bToPhoneSyncFirst && isPhone != false) || (this._bToPhoneSyncFirst && isPhone == false))
                    {
                        lstFirstCustomSyncSuid.Add(item.Suid);
                    }
                }
                //conflict case.Kies message pop-up
                else if (DupFlag == FirstSyncDuplicateState.SameButConflict)
                {
                    // In one-way Outlook_Contact phonebook sync the direction picks the winner
                    // without asking: APPLY_ONLY_TARGET gives DestinationWins, APPLY_ONLY_DEVICE
                    // gives SourceWins. Otherwise the CustomConflicting handler is raised, and
                    // CustomConflictMethod is read right after it returns.
                    if ((int)this._SyncDirection > 0 && this._enSyncType == SYNC_TYPE.Outlook_Contact
                        && this._eSyncDatastore == SYNC_DATASTORE.PHONEBOOK)
                    {
                        if (this._SyncDirection == SyncApplyDirection.APPLY_ONLY_TARGET)
                        {
                            this.CustomConflictMethod = ConflictResolutionAction.DestinationWins;
                        }
                        else if (this._SyncDirection == SyncApplyDirection.APPLY_ONLY_DEVICE)
                        {
                            this.CustomConflictMethod = ConflictResolutionAction.SourceWins;
                        }
                    }
                    else
                    {
                        //it used to show conflict item's source and target information
                        if (customConflictingHandler != null)
                        {
                            if (!this._bToPhoneSyncFirst && isPhone != false)
                            { 
                            customConflictingHandler(transferMechanism.ItemData, targetItem);
                        }
                            else if (this._bToPhoneSyncFirst && isPhone == false)
                            { 
                                customConflictingHandler(targetItem, transferMechanism.ItemData);
                            }

                        }
                    }
                    // DestinationWins on the recording side records the suid and writes nothing;
                    // on the other side it becomes a full UpdateVersionAndData. SkipChange drops
                    // the change, SourceWins overwrites. Any other value keeps the current
                    // saveAction.
                    if (CustomConflictMethod == ConflictResolutionAction.DestinationWins)
                    {
                        if ((!this._bToPhoneSyncFirst && isPhone != false) || (this._bToPhoneSyncFirst && isPhone == false))
                        { 
                        lstFirstCustomSyncSuid.Add(item.Suid);
                        SetLastProcessMethodInfo("End : SaveItemChange");
                        return;
                    }
                        else
                        {
                            saveAction = SaveChangeAction.UpdateVersionAndData;
                        }
                    }
                    else if (CustomConflictMethod == ConflictResolutionAction.SkipChange)
                    {
                        // A skipped conflict returns before knowledge is updated, like the other
                        // early returns.
                        SetLastProcessMethodInfo("End : SaveItemChange");
                        return;
                    }
                    else if (CustomConflictMethod == ConflictResolutionAction.SourceWins)
                    {
                        saveAction = SaveChangeAction.UpdateVersionAndData;
                    }

                }
            }


            #region Apply ChangeData

            // [SyncLog : if you want to know changed data which are source and target, see code block]
            //if occur conflict, check metadata so user's selection about conflict
            if (this.ConflictDataList.Count > 0)
            {
                // Only the head of the list is consulted, so entries must be queued in the order
                // their items arrive; a matching SourceWins entry is consumed and the change
                // dropped without writing data or metadata.
                ConflictData curConflictData = this.ConflictDataList[0];
                if (curConflictData.Action == ConflictResolutionAction.SourceWins
                    && (item.ItemId == curConflictData.ItemId))
                {
                    SetLastProcessMethodInfo("End : SaveItemChange");
                    DebugPrint("Leave SaveItemChange Function...", SYNC_TYPE.common);
                    this.ConflictDataList.Remove(curConflictData);
                    return;
                }
            }
            // Reset before each apply so an error flagged for the previous item doesn't block this
            // one.
            this.HasErrorInApplyChnageData = false;
            ApplyChangeData(saveAction, change, item, saveChangeContext);

            // A Create without data writes no metadata; any other action, or a Create with data,
            // stores the item unless this provider is the read-only side of a one-way sync or
            // ApplyChangeData flagged an error. After this block knowledge is refreshed from the
            // save context even when the metadata write was skipped.
            if (saveAction != SaveChangeAction.Create || saveChangeContext.ChangeData != null)
            {
                if (this.isSyncableDirection() && !this.HasErrorInApplyChnageData)//ApplyChangeData에서 에러가 나면 setItemInfo하지 않음
                {
                metadataStore.SetItemInfo(item);

                if(this.tempMetaDataStoreForOneDirectionSync != null)
                {
                    this.tempMetaDataStoreForOneDirectionSync.SetItemInfo(item);
                }
            }
            }
            #endregion //apply change data

            // knowledge setting
            saveChangeContext.GetUpdatedDestinationKnowledge(out myKnowledge, out myForgottenKnowledge);

            SetLastProcessMethodInfo("End : SaveItemChange");
            DebugPrint("Leave SaveItemChange Function...", SYNC_TYPE.common);
            return;
        }

        /// <summary>
        /// The Outlook_Schedule, Outlook_Todo and Outlook_Memo sync types are always writable.
        /// Otherwise PhoneProvider is read-only under APPLY_ONLY_TARGET and every other provider
        /// under APPLY_ONLY_DEVICE; any other direction, 0 included, is writable.
        /// </summary>
        private bool isSyncableDirection()
        {
            if ((_enSyncType == SYNC_TYPE.Outlook_Schedule) || (_enSyncType == SYNC_TYPE.Outlook_Todo) || (_enSyncType == SYNC_TYPE.Outlook_Memo))
            {
                return true;
            }

            if (this is PhoneProvider)
            {
                if (this._SyncDirection == SyncApplyDirection.APPLY_ONLY_TARGET)
                {
                    return false;
                }
            }
            else
            {
                if (this._SyncDirection == SyncApplyDirection.APPLY_ONLY_DEVICE)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Hook where a subclass writes the item to its real store; empty here, so the base class
        /// writes only metadata. Setting HasErrorInApplyChnageData keeps the metadata unchanged.
        /// </summary>
        public virtual void ApplyChangeData(SaveChangeAction saveAction,
                                            ItemChange change,
                                            ItemMetadata item,
                                            SaveChangeContext saveChangeContext)
        {
        }

        /// <summary>
        /// Hook that must set item for the change; leaving it null makes SaveItemChange drop the
        /// change.
        /// </summary>
        public virtual void GetMetadataItem(ref ItemMetadata item, TransferMechanism data, ItemChange change)
        {
        }

        /// <summary>
        /// On a first sync, whether the item coming from the other side already stands here, and
        /// if so the matching item of this side.
        /// </summary>
        public abstract FirstSyncDuplicateState CheckDuplicate(ref ItemMetadata item, object sourceItem, out object targetItem);
        #endregion //save change

        #region Store knowlage for scope
        /// <summary>
        /// KnowledgeSyncProvider's abstract function.
        /// This function is called from filter or ProcessChangeBatch
        /// </summary>
        /// <param name="knowledge"></param>
        /// <param name="forgottenKnowledge"></param>
        public virtual void StoreKnowledgeForScope(SyncKnowledge knowledge, ForgottenKnowledge forgottenKnowledge)
        {
            // Replaces both knowledge objects and writes them to the knowledge file; the change
            // applier calls this after applying a batch.
            myKnowledge = knowledge;
            myForgottenKnowledge = forgottenKnowledge;

            this.SaveKnowledgeFile();
        }
        #endregion //Store knowlage for scope

        #endregion
        #region Change sync process function

        public override void BeginSession(SyncProviderPosition position, SyncSessionContext syncSessionContext)
        {
            DebugPrint("BeginSession ", SYNC_TYPE.common);
            // Only records the context; ProcessChangeBatch needs it for the change applier.
            currentSessionContext = syncSessionContext;
        }

        public override void EndSession(SyncSessionContext syncSessionContext)
        {
            // Any non-null session status, not only a cancellation, marks the provider as
            // cancelled.
            if (syncSessionContext.SyncSessionStatus != null)
            {
                IsSyncCancel = true;
            }

            string strMsg = syncSessionContext.SyncSessionStatus != null ? syncSessionContext.SyncSessionStatus.ToString() : string.Empty;
            DebugPrint("EndSession" + strMsg, SYNC_TYPE.common);
        }

        /// <summary>
        /// Hook run by DetectChanges before it reads metadataStore; receives 1 on first sync and 2
        /// on later syncs. Empty here.
        /// </summary>
        protected virtual void FindLocalChanges(int iSequence)
        {
        }

        /// <summary>
        /// Find data what changed item on both side(ex. Target->Phone)
        /// ojbect of finding is not subdivided type(ex. [Contact] [Schedule] .. )
        /// </summary>
        /// <param name="destinationKnowledge"></param>
        /// <param name="batchSize"></param>
        /// <returns></returns>
        protected List<ItemChange> DetectChanges(SyncKnowledge destinationKnowledge, uint batchSize)
        {
            SetLastProcessMethodInfo("Begin : DetectChanges");
            List<ItemChange> changeList = new List<ItemChange>();

            // Null destination knowledge is rejected before any scanning starts.
            if (destinationKnowledge == null)
            {
                throw new ArgumentNullException("destinationKnowledge");
            }

            if (batchSize < 0)
            {
                throw new ArgumentOutOfRangeException("batchSize");
            }

            // The tick is captured before FindLocalChanges, and knowledge is set to this captured
            // value after the scan; GetChangeBatch later moves it to the current _tickCount.
            ulong tickCount = this._tickCount;

            // First sync scans on every provider; later syncs scan only on one side, PhoneProvider
            // when _bToPhoneSyncFirst is true and any other provider when it is false.
            if (this.IsSyncStart == false)// [BRM 2nd][FirstSync]
            {
                FindLocalChanges(1);
            }
            else // [BRM 2nd][DailySync]
            {
                // This If item should be changed for both 
                // phone to device sync, phone to device restore, phone to device two side sync.
                if (this is PhoneProvider)
                {
                    if (this._bToPhoneSyncFirst == true) //from device to phone
                    {
                        FindLocalChanges(2);
                    }
                }
                else
                {
                    if (this._bToPhoneSyncFirst == false)//from phone to device
                    {
                        FindLocalChanges(2);
                    }
                }
            }

            // [BRM 2nd] because now it's all works in one session. tick counting issues
            myKnowledge.SetLocalTickCount(tickCount);

            // [BRM 2nd] true means to make change sync set in local
            // in backup/restore we need to consider tick count here
            SyncKnowledge temporaryKnowledge = myKnowledge.MapRemoteKnowledgeToLocal(destinationKnowledge);

            // Checked only after the knowledge mapping; a null store returns null rather than an
            // empty list.
            if (metadataStore == null)
            {
                SetLastProcessMethodInfo("End : DetectChanges");
                return null;
            }

            DebugPrint("Change List Begin", SYNC_TYPE.common);
            List<ItemChange> tombstoneChangeList = new List<ItemChange>();

            // An entry is sent when the destination knowledge, mapped to local ids, doesn't
            // contain its change version. Example: destination knows this replica up to tick 40;
            // an entry changed at tick 42 is sent, one changed at tick 35 is not.
            foreach (ItemMetadata il in metadataStore)// [SyncLog : if you want to know changed data, see code block]
            {
                if (!temporaryKnowledge.Contains(replicaId, il.ItemId, il.ChangeVersion))
                {
                    ItemChange src = new ItemChange(IdFormats, replicaId, il.ItemId, (il.IsTombstone ? ChangeKind.Deleted : ChangeKind.Update), il.CreationVersion, il.ChangeVersion);
                    // Tombstones of schedule groups are held aside and appended after the loop, so
                    // they aren't counted by the batchSize check below.
                    if (il is ItemScheduleGroupMetadata && il.IsTombstone)
                    {
                        src.WorkEstimate = 1;
                        tombstoneChangeList.Add(src);
                        continue;
                    }
                    else if (il is ItemGroupMetadata)
                    {
                        // Contact groups get estimate 2 and everything else 1;
                        // SortChangeInfoByChangeType uses this value to put group changes first.
                        src.WorkEstimate = 2;
                    }
                    else
                    {
                        src.WorkEstimate = 1;
                    }
                    changeList.Add(src);
                }

                // Stops once the list holds batchSize changes, e.g. with batchSize 1 the scan ends
                // at the first changed entry that isn't a held-aside tombstone.
                if (changeList.Count == batchSize) // if changeList as much as batchsize, more..
                {
                    break;
                }
            }

            //add schedule tombstone item
            foreach (ItemChange item in tombstoneChangeList)
            {
                changeList.Add(item);
            }
            DebugPrint("Change List End", SYNC_TYPE.common);

            // Final order: group creations, updates, deletions, then the same three for other
            // items.
            changeList = this.SortChangeInfoByChangeType(changeList);

            SetLastProcessMethodInfo("End : DetectChanges");
            return changeList;
        }


        /// <summary>
        /// Retriever hook returning the data for one change; the base returns null, which reaches
        /// the receiving SaveItemChange as null ChangeData.
        /// </summary>
        public virtual object LoadChangeData(LoadChangeContext context)
        {
            return null;
        }

        public void CallFindLocalChangeEvent(ProgressEventArgs args)
        {
            // Without subscribers nothing is raised.
            if (findLocalChangeProgressHandler != null)
            {
                findLocalChangeProgressHandler(this, args);
            }
        }

        /// <summary>
        /// Use to KnowledgeSyncProvider's abstract function.
        /// </summary>
        public override SyncIdFormatGroup IdFormats
        {
            get
            {
                // Fixed-length ids: 1-byte change units, 16-byte replica ids (the size of the
                // constructor's Guid) and 24-byte item ids. Every ItemChange, batch and knowledge
                // object built here uses these formats, so ids must match these sizes.
                if (idFormats == null)
                {
                    idFormats = new SyncIdFormatGroup();
                    idFormats.ChangeUnitIdFormat.IsVariableLength = false;
                    idFormats.ChangeUnitIdFormat.Length = 1;
                    idFormats.ReplicaIdFormat.IsVariableLength = false;
                    idFormats.ReplicaIdFormat.Length = 16;
                    idFormats.ItemIdFormat.IsVariableLength = false;
                    idFormats.ItemIdFormat.Length = 24;
                }

                return idFormats;
            }
        }
        public int GetPrevSyncItemCount()
        {
            int count = 0;
            // Counts live entries by index, skipping tombstones.
            for (int i = 0; i < metadataStore.NumEntries; ++i)
            {
                ItemMetadata il = metadataStore.GetItem(i);
                if (il.IsTombstone == false)
                {
                    count++;
                }
            }
            return count;
        }
        /// <summary>
        /// Get item count after apply syncdata on kies.
        /// ex). before sync : phone 10, after sync : phone 10
        ///      before sync : phone 10, after sync : phone 13
        /// </summary>
        /// <returns></returns>
        public int GetPrevSyncItemCount(SYNC_TABLES type)
        {
            // -contact group
            // -schedule group
            // -tcard
            int count = 0;
            // Same count filtered by metadata type for PHONEBOOK, GROUP, CAL_GROUP, CALENDAR_EVENT
            // and MEMOS; MEMOS counts ItemScheduleMetadata entries, and any other table value
            // counts every live entry.
            for (int i = 0; i < metadataStore.NumEntries; ++i)
            {
                ItemMetadata item = metadataStore.GetItem(i);
                if (item.IsTombstone == false)
                {
                    if (type == SYNC_TABLES.PHONEBOOK && !(item is ItemContactMetadata))
                    {
                        continue;
                    }
                    else if (type == SYNC_TABLES.GROUP && !(item is ItemGroupMetadata))
                    {
                        continue;
                    }
                    else if (type == SYNC_TABLES.CAL_GROUP && !(item is ItemScheduleGroupMetadata))
                    {
                        continue;
                    }
                    else if ((type == SYNC_TABLES.CALENDAR_EVENT || type == SYNC_TABLES.MEMOS) && !(item is ItemScheduleMetadata))
                    {
                        continue;
                    }
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Use to get metadata's data..
        /// </summary>
        /// <param name="itemId"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool SameMetadataType(SyncId itemId, SYNC_TABLES type)
        {
            ItemMetadata targetItem = null;
            // True only when the id exists and its metadata type matches the table; unknown ids
            // and any table not listed give false.
            if (metadataStore.TryGetItem(itemId, out targetItem)) //can log work
            {
                if (type == SYNC_TABLES.PHONEBOOK && (targetItem is ItemContactMetadata))
                {
                    return true;
                }
                else if (type == SYNC_TABLES.GROUP && (targetItem is ItemGroupMetadata))
                {
                    return true;
                }
                else if (type == SYNC_TABLES.CALENDAR_EVENT && (targetItem is ItemScheduleMetadata))
                {
                    return true;
                }
                else if (type == SYNC_TABLES.MEMO && (targetItem is ItemMemoMetadata))
                {
                    return true;
                }
            }
            return false;
        }

        protected EnumProfileAlarmTimeType GetScheduleAlarmType(string sCategoryEnum)
        {
            // The numeric category string is turned into the upper-cased suffix of its
            // ScheduleEnumType name, the form GetAlarmTypeDictionary uses for its keys.
            String sCategory = ConvertCategoryEnum2String(sCategoryEnum);

            if (_dicAlarmProfile == null)
            {
                return EnumProfileAlarmTimeType.None;
            }

            if (_dicAlarmProfile.ContainsKey(sCategory))
            {
                return _dicAlarmProfile[sCategory];
            }
            else
            {
                // An unknown category falls back to the value of whichever entry the dictionary
                // enumerates first; an empty table gives None below.
                foreach (KeyValuePair<string, EnumProfileAlarmTimeType> item in _dicAlarmProfile)
                {
                    return item.Value;
                }
            }

            return EnumProfileAlarmTimeType.None;
        }

        /// <summary>
        /// This function use to Convert ex). 1 - > Before_1Mon, 2 -> Before_2Mon ...
        /// </summary>
        /// <param name="sCategoryEnum"></param>
        /// <returns></returns>
        private string ConvertCategoryEnum2String(string sCategoryEnum)
        {
            int iCategoryEnum = 0;

            // Text that isn't an integer returns empty, which then misses the alarm table and
            // takes the fallback.
            if (!int.TryParse(sCategoryEnum, out iCategoryEnum))
            {
                return string.Empty;
            }

            ScheduleEnumType eType = (ScheduleEnumType)iCategoryEnum;
            string sEnum = eType.ToString().ToUpperInvariant();
            // Keeps what follows the first underscore, e.g. a name "A_B" gives "B"; a name without
            // underscore is kept whole because IndexOf returns -1. A number with no named member
            // yields its own digits.
            return sEnum.Substring(sEnum.IndexOf("_") + 1);
        }

        private void GetAlarmType()
        {
            // Rebuilds the table from scratch, so calling it again doesn't hit duplicate keys;
            // categories the profile lacks are simply left out.
            _dicAlarmProfile.Clear();
            IDeviceProfile deviceEventProfile = _deviceProfile;
            // Falls back to a fresh lookup of the event category when no profile was cached.
            if (deviceEventProfile == null)
            {
                deviceEventProfile = _deviceConnection.Parent.GetDeviceProfile(DEVICEPROFILE_EVENT_CATEGORY);
            }

            // Each name is stored upper-cased by GetAlarmTypeDictionary, matching the upper-cased
            // keys that ConvertCategoryEnum2String produces.
            GetAlarmTypeDictionary(_dicAlarmProfile, "Schedule", deviceEventProfile);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Appointment", deviceEventProfile);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Miscellaneous", deviceEventProfile);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Anniversary", deviceEventProfile);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Business", deviceEventProfile);
            GetAlarmTypeDictionary(_dicAlarmProfile, "BussinessTrip", deviceEventProfile);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Birthday", deviceEventProfile);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Crammer", deviceEventProfile);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Circle", deviceEventProfile);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Club", deviceEventProfile);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Drive", deviceEventProfile);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Dinner", deviceEventProfile);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Education", deviceEventProfile);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Examination", deviceEventProfile);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Feast", deviceEventProfile);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Famble", deviceEventProfile);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Holiday", deviceEventProfile);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Hobby", deviceEventProfile);
            GetAlarmTypeDictionary(_dicAlarmProfile, "HairSalon", deviceEventProfile);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Important", deviceEventProfile);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Karaoke", deviceEventProfile);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Lesson", deviceEventProfile);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Meeting", deviceEventProfile);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Personal", deviceEventProfile);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Private", deviceEventProfile);
            GetAlarmTypeDictionary(_dicAlarmProfile, "SpecialOccasion", deviceEventProfile);
            GetAlarmTypeDictionary(_dicAlarmProfile, "SideJob", deviceEventProfile);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Sports", deviceEventProfile);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Shopping", deviceEventProfile);
            GetAlarmTypeDictionary(_dicAlarmProfile, "SickDay", deviceEventProfile);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Travel", deviceEventProfile);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Training", deviceEventProfile);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Viewing", deviceEventProfile);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Wedding", deviceEventProfile);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Event", deviceEventProfile);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Memo", deviceEventProfile);
        }

        private void GetAlarmTypeDictionary(Dictionary<string, EnumProfileAlarmTimeType> dicResult, string sCategory, IDeviceProfile profileEvent)
        {
            DataFieldInfo dataFieldInfo = new DataFieldInfo();
            EnumProfileAlarmTimeType eAlarmType = EnumProfileAlarmTimeType.None;

            // Tries one profile path for the category and then a second one; when neither yields
            // field info the category is skipped.
            dataFieldInfo = profileEvent.GetFieldInfo(589855, sCategory);
            if (dataFieldInfo == null)
            {
                dataFieldInfo = profileEvent.GetFieldInfo(589854, sCategory);
                if (dataFieldInfo == null)
                {
                    return;
                }
            }

            try
            {
                // The field's dataType text must parse as an EnumProfileAlarmTimeType member; when
                // parsing throws, the category is skipped.
                eAlarmType = (EnumProfileAlarmTimeType)Enum.Parse(typeof(EnumProfileAlarmTimeType), dataFieldInfo.dataType);
            }
            catch
            {
                return;
            }

            // Add throws on a duplicate key, which GetAlarmType avoids by clearing first and
            // passing each name once.
            dicResult.Add(sCategory.ToUpperInvariant(), eAlarmType);
        }

        protected void GetMaxItemCount()
        {
            IDeviceProfile deviceProfile = _deviceProfile;
            // Falls back to a fresh profile lookup by category name when none was cached.
            if (deviceProfile == null)
            {
                string sCategory = string.Empty;

                if (_eSyncDatastore == SYNC_DATASTORE.PHONEBOOK)
                {
                    sCategory = "Phonebook";
                }
                else if (_eSyncDatastore == SYNC_DATASTORE.SCHEDULE ||
                         _eSyncDatastore == SYNC_DATASTORE.TODO)
                {
                    sCategory = DEVICEPROFILE_EVENT_CATEGORY;
                }
                else if (_eSyncDatastore == SYNC_DATASTORE.MEMO)
                {
                    sCategory = "Memo";
                }

                deviceProfile = _deviceConnection.Parent.GetDeviceProfile(sCategory);
            }

            // Data stores not listed keep path 0.
            int nEnumPath = 0;

            if (_eSyncDatastore == SYNC_DATASTORE.PHONEBOOK)
            {
                nEnumPath = 327690;
            }
            else if (_eSyncDatastore == SYNC_DATASTORE.SCHEDULE)
            {
                nEnumPath = 589825;
            }
            else if (_eSyncDatastore == SYNC_DATASTORE.TODO)
            {
                nEnumPath = 589830;
            }
            else if (_eSyncDatastore == SYNC_DATASTORE.MEMO)
            {
                nEnumPath = 1048576;
            }

            DataFieldInfo dataFieldInfo = deviceProfile.GetFieldInfo(nEnumPath);
            // apan sub all memo count should get from memo attribute in case of 2.0 Phone.
            if (_eSyncDatastore == SYNC_DATASTORE.MEMO)
            {
                // MEMO reads a primary count field and a secondary one when the first is missing
                // or empty; int.Parse throws on text that isn't a number. The calling-text limit
                // and the memo info version are read the same way.
                if (dataFieldInfo != null && dataFieldInfo.value.Length > 0)
                {
                    PhoneMaxItemCount = int.Parse(dataFieldInfo.value);
                }
                else
                {
                    dataFieldInfo = deviceProfile.GetFieldInfo(1048578);
                    if (dataFieldInfo != null && dataFieldInfo.value.Length > 0)
                    {
                        PhoneMaxItemCount = int.Parse(dataFieldInfo.value);
                    }
                }


                dataFieldInfo = deviceProfile.GetFieldInfo(1048577);
                if (dataFieldInfo != null && dataFieldInfo.value.Length > 0)
                {
                    MaxCallingTextCount = int.Parse(dataFieldInfo.value);
                }


                dataFieldInfo = deviceProfile.GetFieldInfo(1048584);
                if (dataFieldInfo != null && dataFieldInfo.value.Length > 0)
                {
                    MemoPhoneinfoVersion = int.Parse(dataFieldInfo.value);
                }

                //2.0 phone have both of calling and TMemo maxcount.
                //3.0 phone count is integrated.calling's max count is set is 1000. and TMemo's maxcount is sum of calling and TMemo.
                if (MemoPhoneinfoVersion == 2 || (MemoPhoneinfoVersion == 1 && MaxCallingTextCount == -1))
                {
                    // Example: version 1 with MaxCallingTextCount -1 counts text and calling memos
                    // together; version 1 with 500 keeps them apart.
                    ManageTextMemoIntegrated = true;
                }
                else
                {
                    ManageTextMemoIntegrated = false;
                }
            }
            else if (dataFieldInfo == null || !int.TryParse(dataFieldInfo.value, out PhoneMaxItemCount)) // Phonebook
            {
                // Other stores: a missing field or text that isn't a number means no limit.
                PhoneMaxItemCount = int.MaxValue;
            }

            // Zero or negative, including a MEMO profile that supplied nothing, also means no
            // limit.
            if (PhoneMaxItemCount <= 0)
                PhoneMaxItemCount = int.MaxValue;
        }

        protected string GetLastModificationFieldName(SYNC_DATASTORE datastore)
        {
            string LastRevision = string.Empty;
            string schema = null;
            string id = string.Empty;
            string[] items = null;
            if (datastore == SYNC_DATASTORE.PHONEBOOK)
            {
                id = "PhoneBook.schema.PHONEBOOK.createTable";
            }
            else if (datastore == SYNC_DATASTORE.SCHEDULE)
            {
                id = "Schedule.schema.CALENDAR_EVENT.createTable";
            }
            else if (datastore == SYNC_DATASTORE.MEMO)
            {
                id = "Memo.schema.MEMOS.createTable";
            }
            // The create-table schema text comes from the device's model DB properties and is
            // split into column names by SyncHelper.MakeSchemaArray.
            schema = _deviceConnection.Parent.GetModelDBProperty(id);
            items = SyncHelper.MakeSchemaArray(schema);

            if (items == null)
            {
                return LastRevision;
            }

            foreach (string item in items)
            {
                if (datastore == SYNC_DATASTORE.PHONEBOOK)
                {
                    if (item == "LAST_REVISION")
                    {
                        LastRevision = item;
                        break;
                    }
                }
                else if (datastore == SYNC_DATASTORE.SCHEDULE)
                {
                    // Schedules use LAST_MODIFIED only on WM70 or WM65 platforms, so _dataProvider
                    // must be set before this is called for SCHEDULE.
                    if ((item == "LAST_MODIFIED") &&
                        ((_dataProvider.DevicePlatformType == DeviceDataService.PlatformType.WM70 || _dataProvider.DevicePlatformType == DeviceDataService.PlatformType.WM65)))
                    {
                        LastRevision = item;
                        break;
                    }
                }
                else if (datastore == SYNC_DATASTORE.MEMO)
                {
                    if (item == "CREATE_DATE")
                    {
                        LastRevision = item;
                        break;
                    }
                }
            }

            return LastRevision;
        }
        ///<summary>Get Schedule MaxLength information</summary>
        protected bool GetScheduleMaxLengthInfo()
        {
            // Category starts as Schedule and switches to Appointment only when the first check
            // fails and the second passes.
            string sCategory = "Schedule";
            if (_deviceProfile.CheckItem(589863))
            {
                sCategory = "Schedule";
            }
            else if (_deviceProfile.CheckItem(589868))
            {
                sCategory = "Appointment";
            }

            DataFieldInfo dataFieldInfo = null;

            // Subject, detail and location are read under that category, the two task fields
            // without one; each field found is stored under its path. The dictionary must not
            // already hold these paths because Add throws on duplicates.
            dataFieldInfo = _deviceProfile.GetFieldInfo(589846, sCategory);
            if (dataFieldInfo != null)
            {
                _dicItemMaxLengthInfo.Add(589846, dataFieldInfo);
                _isSupportSubjectField = true;
            }

            dataFieldInfo = _deviceProfile.GetFieldInfo(589848, sCategory);
            if (dataFieldInfo != null)
            {
                _dicItemMaxLengthInfo.Add(589848, dataFieldInfo);
            }

            dataFieldInfo = _deviceProfile.GetFieldInfo(589847, sCategory);
            if (dataFieldInfo != null)
            {
                _dicItemMaxLengthInfo.Add(589847, dataFieldInfo);
            }

            dataFieldInfo = _deviceProfile.GetFieldInfo(589901);
            if (dataFieldInfo != null)
            {
                _dicItemMaxLengthInfo.Add(589901, dataFieldInfo);
            }

            dataFieldInfo = _deviceProfile.GetFieldInfo(589902);
            if (dataFieldInfo != null)
            {
                _dicItemMaxLengthInfo.Add(589902, dataFieldInfo);
            }

            // Returns true on every path.
            return true;
        }

        /// <summary>Get Schedule MaxLength information</summary>
        protected void GetScheduleMaxLength(CalendarEnumType calType)
        {
            // Picks task or event paths by calType; location applies to events only. Fields
            // missing from the dictionary leave their limit at 0.
            Dictionary<int, DataFieldInfo> dicItemInfo = _dicItemMaxLengthInfo;
            int codepage = 0;
            int maxLengthSubject = 0;
            int maxLengthDetail = 0;
            int maxLengthLocation = 0;
            bool bCheckIsTask = false;
            int path = 0;

            bCheckIsTask = (calType == CalendarEnumType.Task) ? true : false;

            //SUBJECT
            path = bCheckIsTask ? 589901 : 589846;
            if (dicItemInfo.ContainsKey(path))
            {
                DataFieldInfo df = dicItemInfo[path];
                if (df != null)
                {
                    maxLengthSubject = df.maxLength;
                    // The code page comes from the subject field's charset, or from the detail
                    // field's when the subject gave 0.
                    codepage = DeviceDataService.ImportPrePIMSData.Charset2CodePage(df.charset);
                }
            }
            //DETAIL
            path = bCheckIsTask ? 589902 : 589848;
            if (dicItemInfo.ContainsKey(path))
            {
                DataFieldInfo df = dicItemInfo[path];
                if (df != null)
                {
                    maxLengthDetail = df.maxLength;
                    if (codepage == 0)
                    {
                        codepage = DeviceDataService.ImportPrePIMSData.Charset2CodePage(df.charset);
                    }
                }
            }


            //LOCATION
            if (!bCheckIsTask)
            {
                if (dicItemInfo.ContainsKey(589847))
                {
                    DataFieldInfo df = dicItemInfo[589847];
                    if (df != null)
                    {
                        maxLengthLocation = df.maxLength;
                    }
                }
            }

            // Code page 1200 is UTF-16, two bytes per character, so each limit is halved with
            // integer division, e.g. 101 becomes 50.
            if (codepage == 1200)
            {
                maxLengthSubject = maxLengthSubject / 2;
                maxLengthDetail = maxLengthDetail / 2;
                maxLengthLocation = maxLengthLocation / 2;
            }

            // Only the limits for the given type are stored; the other type's fields keep their
            // values.
            if (calType == CalendarEnumType.Calendar)
            {
                _iMaxLengthSubject = maxLengthSubject;
                _iMaxLengthDetail = maxLengthDetail;
                _iMaxLengthLocation = maxLengthLocation;
            }
            else if (calType == CalendarEnumType.Task)
            {
                _iMaxLengthTaskSubject = maxLengthSubject;
                _iMaxLengthTaskDetail = maxLengthDetail;
            }
        }

        /// <summary>
        /// Get Memo MaxLength information
        /// </summary>
        private void GetMemoMaxLength()
        {
            string sCategory = "Memo";

            int codepage = 0;
            int userFieldMaxLength = 0;
            DataFieldInfo dataFieldInfo;

            // Reads the memo content field; a missing field leaves the limit at 0.
            dataFieldInfo = _deviceProfile.GetFieldInfo(1048579, sCategory);
            if (dataFieldInfo != null)
            {
                userFieldMaxLength = dataFieldInfo.maxLength;
            }
            if (codepage == 0 && dataFieldInfo != null)
            {
                codepage = DeviceDataService.ImportPrePIMSData.Charset2CodePage(dataFieldInfo.charset);
            }

            // Same UTF-16 halving as for schedules.
            if (codepage == 1200)
            {
                userFieldMaxLength = userFieldMaxLength / 2;
            }

            // Stored both here and in the static MemoItem.MaxLengthContent, which is shared by
            // every MemoItem in the process.
            Kies.Common.DeviceServiceLib.DeviceDataService.Data.MemoItem.MaxLengthContent = _iMaxLengthDetail = userFieldMaxLength;
        }
        #endregion // GetMaxLength for sync data

        #region private function

        /// <summary>
        /// Uses to Sort change data
        /// sequence NEW(create) -> UPDATE(exist metadata) -> DELETE(tombstone)
        /// </summary>
        /// <param name="changeInfo"></param>
        /// <returns></returns>
        private List<ItemChange> SortChangeInfoByChangeType(List<ItemChange> changeInfo)
        {
            // Six passes in order: estimate 2 creations, updates, deletions, then estimate 1
            // creations, updates, deletions. A creation is an Update whose creation and change
            // versions are equal. Example: [item update, group create, item delete] becomes [group
            // create, item update, item delete]. Changes matching no pass are left out.
            DebugPrint("Start SortChangeInfoByChangeType", SYNC_TYPE.common);
            int workEstimate0CreationCount = 0;
            int workEstimate0UpdateCount = 0;
            int workEstimate0DeleteCount = 0;
            List<ItemChange> retList = new List<ItemChange>();
            foreach (ItemChange item in changeInfo)
            {
                if (item.WorkEstimate == 2 && item.CreationVersion == item.ChangeVersion && item.ChangeKind == ChangeKind.Update)//Creation
                {
                    retList.Add(item);
                    workEstimate0CreationCount++;
                }
            }

            foreach (ItemChange item in changeInfo)
            {
                if (item.WorkEstimate == 2 && item.CreationVersion != item.ChangeVersion && item.ChangeKind == ChangeKind.Update)//Update
                {
                    retList.Add(item);
                    workEstimate0UpdateCount++;
                }
            }

            foreach (ItemChange item in changeInfo)
            {
                if (item.WorkEstimate == 2 && item.ChangeKind == ChangeKind.Deleted)//Delete
                {
                    retList.Add(item);
                    workEstimate0DeleteCount++;
                }
            }
            foreach (ItemChange item in changeInfo)
            {
                if (item.WorkEstimate == 1 && item.CreationVersion == item.ChangeVersion && item.ChangeKind == ChangeKind.Update)//Creation
                {
                    retList.Add(item);
                    workEstimate0CreationCount++;
                }
            }

            foreach (ItemChange item in changeInfo)
            {
                if (item.WorkEstimate == 1 && item.CreationVersion != item.ChangeVersion && item.ChangeKind == ChangeKind.Update)//Update
                {
                    retList.Add(item);
                    workEstimate0UpdateCount++;
                }
            }

            foreach (ItemChange item in changeInfo)
            {
                if (item.WorkEstimate == 1 && item.ChangeKind == ChangeKind.Deleted)//Delete
                {
                    retList.Add(item);
                    workEstimate0DeleteCount++;
                }
            }
            // The three counters total both estimate levels, despite the 0 in their names.
            DebugPrint(String.Format("End SortChangeInfoByChangeType : {0},{1},{2}", workEstimate0CreationCount, workEstimate0UpdateCount, workEstimate0DeleteCount), SYNC_TYPE.common);
            return retList;

        }

        /// <summary>
        /// This function uses to set End time restriction for sync data.
        /// This value will be use to schedule and memo sync provider. ex). if occur loop, duration of sync set infinity at first.
        /// </summary>
        /// <param name="calItem"></param>
        /// <returns></returns>
        protected DateTime GetAlterEndTime(DeviceDataService.Data.CalendarItem calItem)
        {
            // Expire type "2" gives a fixed far-future end whatever the date; no recurrence type,
            // type "0" or an unset expire date gives DateTime.MinValue; otherwise the recurrence
            // expire date is returned.
            DateTime alterEndTime = DateTime.MinValue;

            // End by date
            if (calItem.RecurrenceExpireType == "2")
            {
                alterEndTime = new DateTime(4501, 01, 01);
            }
            // No end time or invalid value
            else if (string.IsNullOrEmpty(calItem.RecurrenceType) ||
                     calItem.RecurrenceType == "0" ||
                     calItem.RecurrenceExpireDate == DateTime.MinValue)
            {
                alterEndTime = DateTime.MinValue;
            }
            else
            {
                alterEndTime = calItem.RecurrenceExpireDate;
            }

            return alterEndTime;
        }

        protected DateTime GetAlterEndTime(String RecurrenceType, DateTime RecurrenceExpireDate)
        {
            // Overload for text recurrence flags: empty, "False" or an unset date gives
            // DateTime.MinValue, anything else the expire date.
            DateTime alterEndTime = DateTime.MinValue;
            if (string.IsNullOrEmpty(RecurrenceType) ||
                     RecurrenceType == "False" ||
                     RecurrenceExpireDate == DateTime.MinValue)
            {
                alterEndTime = DateTime.MinValue;
            }
            else
            {
                alterEndTime = RecurrenceExpireDate;
            }
            return alterEndTime;
        }

        protected bool CheckDiffDataSupportedDevice(Dictionary<string, string> diffDic)
        {
            // A null connection passes null device info to the profile.
            var deviceInfo = _deviceConnection != null ? _deviceConnection.Parent : null;
            
            DeviceDataService.Phonebook.PhonebookProfile profile = new DeviceDataService.Phonebook.PhonebookProfile(_deviceProfile, null, SIMType.Gsm, _deviceProfileForDevice, deviceInfo, null);

            // Returns true at the first changed column the device can store, judged by the
            // phonebook profile's byte limits or flags; it returns false when nothing matches or
            // the dictionary is empty. Matching is by substring, so branch order decides which
            // test a column name meets first.
            foreach (KeyValuePair<string, string> item in diffDic)
            {
                string columnString = item.Key;
                if (columnString.Contains("FirstName"))
                {
                    if (profile.FirstNameMaxByte > 0)
                    {
                        return true;
                    }
                    else
                        continue;
                }
                else if (columnString.Contains("LastName"))
                {
                    if (profile.LastNameMaxByte > 0)
                    {
                        return true;
                    }
                    else
                        continue;
                }
                else if (columnString.Contains("MiddleName"))
                {
                    if (profile.MiddleNameMaxByte > 0)
                    {
                        return true;
                    }
                    else
                        continue;
                }
                else if (columnString.Contains("Suffix"))
                {
                    if (profile.IsSupportSuffixName)
                    {
                        return true;
                    }
                    else
                        continue;
                }
                else if (columnString.Contains("Title") && !columnString.Contains("JobTitle"))
                {
                    // Plain Title only; JobTitle columns are handled by their own branch further
                    // down.
                    if (profile.TitleNameMaxByte > 0)
                    {
                        return true;
                    }
                    else
                        continue;
                }
                else if (columnString.Contains("NickName"))
                {
                    if (profile.NicknameMaxByte > 0)
                    {
                        return true;
                    }
                    else
                        continue;
                }
                else if (columnString.Contains("JobTitle"))
                {
                    if (GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.JOBTITLE) > 0)
                    {
                        return true;
                    }
                    else
                        continue;
                }
                else if (columnString.Contains("Department"))
                {
                    if (GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.DEPARTMENT) > 0)
                    {
                        return true;
                    }
                    else
                        continue;
                }
                else if (columnString.Contains("CompanyName"))
                {
                    if (GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.COMPANYNAME) > 0)
                    {
                        return true;
                    }
                    else
                        continue;
                }
                else if (columnString.Contains("Memo"))
                {
                    if (GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.MEMO) > 0)
                    {
                        return true;
                    }
                    else
                        continue;
                }
                else if (columnString.Contains("ManagerName"))
                {
                    if (GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.MANAGERNAME) > 0)
                    {
                        return true;
                    }
                    else
                        continue;
                }
                else if (columnString.Contains("GovernmentIDNumber"))
                {
                    if (GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.ASSISTANTPHONE) > 0)
                    {
                        return true;
                    }
                    else
                        continue;
                }
                else if (columnString.Contains("CustomerID"))
                {
                    if (GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.COMPANYMAINPHONE) > 0)
                    {
                        return true;
                    }
                    else
                        continue;
                }
                else if (columnString.Contains("OfficeLocation"))
                {
                    if (GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.OFFICELOCATION) > 0)
                    {
                        return true;
                    }
                    else
                        continue;
                }
                else if (columnString.Contains("Hobby"))
                {
                    if (GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.HOBBY) > 0)
                    {
                        return true;
                    }
                    else
                        continue;
                }
                else if (columnString.Contains("Spouse"))
                {
                    if (GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.SPOUSE) > 0)
                    {
                        return true;
                    }
                    else
                        continue;
                }
                else if (columnString.Contains("Account"))
                {
                    if (GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.ACCOUNT) > 0)
                    {
                        return true;
                    }
                    else
                        continue;
                }
                else if (columnString.Contains("AssistantName"))
                {
                    if (GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.ASSISTANTNAME) > 0)
                    {
                        return true;
                    }
                    else
                        continue;
                }
                else if (columnString.Contains("IMAddress"))
                {
                    if (profile.MessengerMaxByte > 0)
                    {
                        return true;
                    }
                    else
                        continue;
                }
                else if (columnString.Contains("TelephoneNumber") || columnString.Contains("FaxNumber") ||
                        columnString.Contains("ISDNNumber") || columnString.Contains("PagerNumber") ||
                        columnString.Contains("TelexNumber"))
                {
                    // Telephone-type numbers and shortcut columns count as supported without a
                    // profile check.
                    return true;
                }
                else if (columnString.Contains("shortcut")) // favorite
                {
                    return true;
                }
                else if (columnString.Contains("Email") && columnString.Contains("Address"))
                {
                    // Tested before the general Address branch, since email column names also
                    // contain "Address".
                    if (profile.EmailMaxByte > 0)
                    {
                        return true;
                    }
                    else
                        continue;
                }
                else if (columnString.Contains("Address"))
                {
                    if (profile.IsSupportAddress)
                    {
                        return true;
                    }
                    else
                        continue;
                }
                else if (columnString.Contains("HomePage"))
                {
                    if (profile.UrlMaxByte > 0)
                    {
                        return true;
                    }
                    else
                        continue;
                }
                else if (columnString.Contains("Anniversary"))
                {
                    if (profile.IsAnniversarySupported)
                    {
                        return true;
                    }
                    else
                        continue;
                }
                else if (columnString.Contains("Birthday"))
                {
                    if (profile.IsBirthdaySupported)
                    {
                        return true;
                    }
                    else
                        continue;
                }
                else if (columnString.Contains("Group"))
                {
                    if (profile.GroupMaxByte > 0)
                    {
                        return true;
                    }
                    else
                        continue;
                }
                else if (columnString.Contains("Relation"))
                {
                    if (profile.RelationMaxByte > 0)
                    {
                        return true;
                    }
                    else
                        continue;
                }
            }

            return false;
        }

        protected void Update_DicSyncData(string suid, object data)
        {
            // Inserts or overwrites, so the last data written for a suid wins.
            if (!this.Dic_SyncData.ContainsKey(suid))
            {
                this.Dic_SyncData.Add(suid, data);
            }
            else
            {
                this.Dic_SyncData[suid] = data;
            }
        }

        private void CheckContactSupportOnlyAddrExt()
        {
            // Example: all six structured parts at 0 and the extended part at 60 sets the flag;
            // any structured part above 0 leaves it unchanged.
            if (AddressCountryMaxByte + AddressRegionMaxByte + AddressLocalityMaxByte +
                AddressStreetMaxByte + AddressZipMaxByte + AddressPostalCodeMaxByte == 0 && AddressExtendedMaxByte > 0)
            {
                _bSupportOnlyAddrExt = true;
            }
        }

        /// <summary>
        /// Cache of profile field info by enum path. A null result is cached too; a lookup that
        /// throws is not, so it is tried again next time.
        /// </summary>
        private Dictionary<int, DataFieldInfo> _infoCaches = new Dictionary<int, DataFieldInfo>();

        /// <summary>
        /// Each address property reads its max length through the cache and gives 0 when the
        /// profile lacks the field.
        /// </summary>
        private int AddressExtendedMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.EXTENDEDADDRESS);
            }
        }
        private int AddressCountryMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.COUNTRY);
            }
        }
        private int AddressRegionMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.REGION);
            }
        }
        private int AddressLocalityMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.LOCALITY);
            }
        }
        private int AddressStreetMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.STREET);
            }
        }
        private int AddressZipMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.ZIP);
            }
        }
        private int AddressPostalCodeMaxByte
        {
            get
            {
                return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.POSTALCODE);
            }
        }

        protected int GetProfileMaxLength(int enumPath)
        {
            // 0 means the field is missing or couldn't be read, which callers treat as
            // unsupported.
            DataFieldInfo info = this.GetFieldInfoFromDeviceProfileCache(enumPath);
            if (info != null)
            {
                return info.maxLength;
            }
            else
            {
                return 0;
            }
        }

        protected int GetProfileCountInfo(int enumPath)
        {
            // Same rule for the count value: a missing field gives 0.
            DataFieldInfo info = this.GetFieldInfoFromDeviceProfileCache(enumPath);
            if (info != null)
            {
                return info.count;
            }
            else
            {
                return 0;
            }
        }

        private DataFieldInfo GetFieldInfoFromDeviceProfileCache(int enumPath)
        {
            if (_infoCaches.ContainsKey(enumPath))
            {
                return _infoCaches[enumPath];
            }
            else
            {
                try
                {
                    // _deviceProfile is read here without a fallback lookup; if it is null, the
                    // exception is caught and null returned without caching.
                    _infoCaches[enumPath] = _deviceProfile.GetFieldInfo(enumPath);
                    return _infoCaches[enumPath];
                }
                catch
                {
                    return null;
                }
            }
        }

        protected void GetPhoneSupportField()
        {
            // Rebuilt from scratch each call: text fields count when their max length is above 0,
            // the group field when its count is above 0. Names are the enum member names that
            // IsPhoneBookFieldSupport compares with.
            _sSupportField.Clear();

            if (GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.COMPANYNAME) > 0)
            {
                _sSupportField.Add(PROFILECATEGORY_PHONEBOOK.COMPANYNAME.ToString());
            }

            if (GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.DEPARTMENT) > 0)
            {
                _sSupportField.Add(PROFILECATEGORY_PHONEBOOK.DEPARTMENT.ToString());
            }

            if (GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.YOMICOMPANYNAME) > 0)
            {
                _sSupportField.Add(PROFILECATEGORY_PHONEBOOK.YOMICOMPANYNAME.ToString());
            }

            if (GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.JOBTITLE) > 0)
            {
                _sSupportField.Add(PROFILECATEGORY_PHONEBOOK.JOBTITLE.ToString());
            }

            if (GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.ACCOUNT) > 0)
            {
                _sSupportField.Add(PROFILECATEGORY_PHONEBOOK.ACCOUNT.ToString());
            }

            if (GetProfileCountInfo((int)PROFILECATEGORY_PHONEBOOK.GROUP_FIELD) > 0)
            {
                _sSupportField.Add(PROFILECATEGORY_PHONEBOOK.GROUP_FIELD.ToString());
            }
        }

        /// <summary>
        /// Use to Check field of "***[File already made]/profile.xml" 
        /// This file saves DataType(ex, 5-> "Account", 6 -> "Jobtitle"), maxLength etc.
        /// </summary>
        /// <param name="sFieldName"></param>
        /// <returns></returns>
        protected bool IsPhoneBookFieldSupport(string sFieldName)
        {
            // Exact, case-sensitive match against the names from GetPhoneSupportField; every name
            // gives false until that method has run.
            string sValue = _sSupportField.Find(delegate(string listItem)
            {
                return listItem == sFieldName;
            });

            if (sValue != null)
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        protected void SetLastProcessMethodInfo(string sMethodInfo)
        {
            // The side label is fixed on the first call, since the provider's type doesn't change.
            if(String.IsNullOrEmpty(_sProviderType))
            {
                if(this is PhoneProvider)
                {
                    _sProviderType = "Phone";
                }
                else
                {
                    _sProviderType = "Target";
                }
            }

            //the format "eSyncType - *Phone or Target* - WorkingMethodName - lastModifiedDate"
            _sLastProcessMethodName = String.Format("{0} - {1} - {2} - 20110805", this._enSyncType.ToString(), _sProviderType, sMethodInfo);
            // The marker is always kept in _sLastProcessMethodName; it is logged only when the
            // registry flag is 1.
            if(bPrintLastProcessMethod == 1)
            {
                DebugPrint("[SYNC_LastProcessMethod] " + _sLastProcessMethodName, SYNC_TYPE.common);
            }
        }

        /// <summary>
        /// Per-suid sync payloads, created by the main constructor and updated through
        /// Update_DicSyncData.
        /// </summary>
        protected Dictionary<string, object> Dic_SyncData;
        #endregion //private functions
    }
}
