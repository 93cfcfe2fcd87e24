/*
 * Keeps one replica's sync state on disk and exposes it to the Sync Framework as both source and
 * destination. The constructor loads or creates the metadata store, the tick count and the
 * knowledge pair, then reads the device profile to fix the data type, item limit, alarm types and
 * field length limits. As source, GetChangeBatch calls DetectChanges, which lets a subclass scan
 * local data through FindLocalChanges and then lists the metadata entries the destination lacks.
 * As destination, ProcessChangeBatch hands incoming changes to NotifyingChangeApplier, which calls
 * back SaveItemChange and StoreKnowledgeForScope, while subclasses supply the data hooks. Each
 * batch raises the shared tick count and saves it before the knowledge is stamped with it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.AccessControl;
using Microsoft.Synchronization;
using CalleVex.Common;
using System.Windows.Threading;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using CalleVex.Common.Data;
using CalleVex.Services.DeviceDataServiceImpl;
using System.Diagnostics;


namespace CalleVex.Sync
{
    public abstract partial class GeneralProvider : KnowledgeSyncProvider, INotifyingChangeApplierTarget, IChangeDataRetriever
    {
        #region members
        //
        // Custom conflict resolution events and members
        //
        private const string DEVICEPROFILE_EVENT_CATEGORY = "Calendar";
        /// <summary>
        /// The device-side data provider; GetLastModificationFieldName reads its
        /// DevicePlatformType, so it must be set before that method runs for appointments.
        /// </summary>
        protected DeviceDataProvider _dataProvider;
        protected DeviceDataProvider _dataProvider2nd;
        /// <summary>
        /// Local logical clock of this replica. It starts at 1, is replaced by the persisted value
        /// when the tick count file exists, is raised by GetNextTickCount and written back by
        /// SaveTickCountFile, and the knowledge is stamped with it as its local tick count. For
        /// example, a stored value of 7 becomes 8 at the next GetChangeBatch, and 8 is saved.
        /// </summary>
        protected ulong tickCount = 1;
        /// <summary>
        /// Knowledge and forgotten knowledge form a pair: they are created, saved and loaded
        /// together, and SaveItemChange and StoreKnowledgeForScope replace both at once.
        /// </summary>
        protected SyncKnowledge myKnowledge;
        protected ForgottenKnowledge myForgottenKnowledge;
        protected SyncId replicaId;
        /// <summary>
        /// Batch size this replica asks for when it is the destination; with the default of 1, each
        /// ChangeBatch from the source carries at most one change.
        /// </summary>
        protected uint requestedBatchSize = 1;
        
        protected string folderPath;
        protected string metadataFilePath;
        protected string tickCountFilePath;
        protected string knowledgeFilePath;


        /// <summary>
        /// Per-item metadata (ids, versions, tombstones) that DetectChanges enumerates and
        /// SaveItemChange updates; the constructor loads it from MetadataFilePath or creates it
        /// there.
        /// </summary>
        protected MetadataStore metadataStore;
        /// <summary>
        /// Set by BeginSession and handed to the change applier in ProcessChangeBatch, so
        /// BeginSession must run before the first batch is processed.
        /// </summary>
        protected SyncSessionContext currentSessionContext;

        public int AddedCount { get; set; }
        public int UpdatedCount { get; set; }
        public int DeletedCount { get; set; }

        protected string providerName;
        protected IDeviceConnection _deviceConnection;

        /// <summary>
        /// Handlers receive the incoming item data and the local item matched by CheckDuplicate;
        /// SaveItemChange raises it only for the SameButConflict state.
        /// </summary>
        public delegate void ProviderEventHandler(object sourceItem, object targetItem);
        private ProviderEventHandler customConflicting;
        /// <summary>
        /// Raised when a custom conflict is encountered
        /// </summary>
        /// <remarks>
        /// Arguments hold the source and destination items
        /// </remarks>
        public event ProviderEventHandler CustomConflicting
        {
            add { customConflicting += value; }
            remove { customConflicting -= value; }
        }

        /// <summary>
        /// Gets or sets the method used to resolve custom conflicts.
        /// </summary>
        public ConflictResolutionAction CustomConflictMethod { get; set; }
        /// <summary>
        /// Progress callback for subclasses that scan local changes; it is raised through
        /// CallFindLocalChangeEvent.
        /// </summary>
        public delegate void ProgressEventHandler(GeneralProvider provider, ProgressEventArgs eventArgs);
        private ProgressEventHandler findLocalChangeProgress;

        public event ProgressEventHandler FindLocalChangeProgress
        {
            add { this.findLocalChangeProgress += value; }
            remove { this.findLocalChangeProgress -= value; }
        }

        /// <summary>
        /// IsSyncCancel is set by EndSession when the session has a status, and it makes
        /// GetChangeBatch return null. IsSyncStart selects the sequence number DetectChanges passes
        /// to FindLocalChanges and, for a PhoneProvider, whether the scan runs at all.
        /// </summary>
        public bool IsSyncCancel = false;
        public bool IsSyncStart = false;
        /// <summary>
        /// Alarm type per calendar category, keyed by the category name in upper case; created
        /// empty in the constructor and filled by GetAlarmType for appointment providers.
        /// </summary>
        protected Dictionary<string, EnumProfileAlarmTimeType> _dicAlarmProfile = null;

        /// <summary>
        /// Maximum item count the device accepts; GetMaxItemCount sets it and falls back to
        /// Int32.MaxValue when the profile gives no positive number.
        /// </summary>
        protected int PhoneMaxItemCount;
        public int PhonePrevItemCount;
        protected int PhoneRealAddedCount;
        /// <summary>
        /// Chosen from the runtime type in GetMaxItemCount; it decides which profile category and
        /// which length limits the constructor loads.
        /// </summary>
        protected SyncDataType _syncType;
        protected IDeviceProfile _deviceProfile;
        /// <summary>
        /// Length limits in characters, filled by GetScheduleMaxLength; for code page 1200 they are
        /// half the byte limits given in the profile.
        /// </summary>
        protected int _iMaxLengthSubject;
        protected int _iMaxLengthDetail;
        protected int _iMaxLengthLocation;
        protected int _iMaxLengthTaskSubject;
        protected int _iMaxLengthTaskDetail;
        /// <summary>
        /// True only when the contact profile supports the extended address part and none of the
        /// other address parts; set by CheckContactSupportOnlyAddrExt.
        /// </summary>
        protected bool _bSupportOnlyAddrExt;
        protected SettingInfo _pbSettingInfo;
        protected bool _bIsSupportTask;
        public Dispatcher uiDispatcher;

        /// <summary>
        /// Suids of items that SaveItemChange kept or merged on the Outlook side, for the
        /// NoItemMerge, SameCanMerge and DestinationWins conflict cases.
        /// </summary>
        protected List<string> lstFirstCustomSyncSuid = new List<string>();
        /// <summary>
        /// Calendar field info keyed by the PROFILECATEGORY_CALENDAR value cast to int.
        /// GetScheduleMaxLengthInfo fills it with Add, so it runs once per instance from the
        /// constructor; a repeated key would throw ArgumentException.
        /// </summary>
        protected Dictionary<int, DataFieldInfo> _dicItemMaxLengthInfo = new Dictionary<int, DataFieldInfo>();
        /// <summary>
        /// Names of PROFILECATEGORY_PHONEBOOK tags the device supports, built by
        /// GetPhoneSupportField and searched by IsPhoneBookFieldSupport.
        /// </summary>
        protected List<string> _sSupportField = new List<string>();
        protected List<string> skippedItems = new List<string>();
        /// <summary>
        /// Memo of device profile lookups by field id, used by GetFieldInfoFromDeviceProfileCache;
        /// a null result is stored too, so a missing field is asked for only once.
        /// </summary>
        private Dictionary<int, DataFieldInfo> _infoCaches = new Dictionary<int, DataFieldInfo>();

        public bool SupportLastModificationTime { get; set; }
        public string LastModificationField { get; set; }

        public SettingInfo PbSettingInfo
        {
            get { return _pbSettingInfo; }
            set { _pbSettingInfo = value; }
        }

        public bool IsSupportTask
        {
            get { return _bIsSupportTask; }
            set { _bIsSupportTask = value; }
        }

        public bool SupportSyncHistory { get; set; }
        public bool IsFirstSyncHistory { get; set; }

        protected SyncId ReplicaId
        {
            get { return replicaId; }
            set { replicaId = value; }
        }

        /// <summary>
        /// The four path setters reject null with ArgumentNullException and the empty string with
        /// ArgumentOutOfRangeException, so a bad path stops the constructor before any file is
        /// opened.
        /// </summary>
        protected string FolderPath
        {
            get { return folderPath; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value", "FolderPath cannot be null.");
                }
                if (value == string.Empty)
                {
                    throw new ArgumentOutOfRangeException("value", "FolderPath cannot be the empty string.");
                }
                folderPath = value;
            }
        }

        protected string MetadataFilePath
        {
            get { return metadataFilePath; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value", "MetadataFilePath cannot be null.");
                }
                if (value == string.Empty)
                {
                    throw new ArgumentOutOfRangeException("value", "MetadataFilePath cannot be the empty string.");
                }
                metadataFilePath = value;
            }
        }

        protected string TickCountFilePath
        {
            get { return tickCountFilePath; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value", "TickCountFilePath cannot be null.");
                }
                if (value == string.Empty)
                {
                    throw new ArgumentOutOfRangeException("value", "TickCountFilePath cannot be the empty string.");
                }
                tickCountFilePath = value;
            }
        }

        protected string KnowledgeFilePath
        {
            get { return knowledgeFilePath; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value", "KnowledgeFilePath cannot be null.");
                }
                if (value == string.Empty)
                {
                    throw new ArgumentOutOfRangeException("value", "KnowledgeFilePath cannot be the empty string.");
                }
                knowledgeFilePath = value;
            }
        }

        protected string ProviderName
        {
            get { return providerName; }
            set { providerName = value; }
        }

        /// <summary>
        /// Returns the list itself rather than a copy, so callers see later additions and their own
        /// changes reach the provider.
        /// </summary>
        public virtual List<string> SkippedItems
        {
            get { return skippedItems; }
        }
        #endregion

        #region init
        /// <summary>
        /// Prefixes the message and appends the runtime type name, so output from several
        /// subclasses can be told apart; a message "x" becomes "[Sync] x-" followed by the full
        /// type name.
        /// </summary>
        public void DebugPrint(string msg)
        {
            SyncHelper.DebugPrint("[Sync] " + msg + "-" + this.GetType().ToString());
        }
        /// <summary>
        /// Order matters here. The paths are validated first. The tick count is loaded before the
        /// knowledge, because CreateKnowledgeBlob stamps new knowledge with it. _deviceConnection
        /// is stored before GetMaxItemCount and the profile reads that need it.
        /// </summary>
        public GeneralProvider(Guid replicaId, string folderPath, string knowledgeFilePath, string metadataFilePath, string tickCountFilePath, IDeviceConnection connection)
        {
            this.ReplicaId = new SyncId(replicaId);
            this.FolderPath = folderPath;
            this.KnowledgeFilePath = knowledgeFilePath;
            this.MetadataFilePath = metadataFilePath;
            this.TickCountFilePath = tickCountFilePath;
            this.ProviderName = providerName;

            metadataStore = new MetadataStore();
            // A metadata file that exists but fails to load is replaced by a new, empty store at
            // the same path, so all earlier item metadata is dropped.
            if (File.Exists(MetadataFilePath))//load old metadata here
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
            
            

            // On the first run the tick count file is written with the initial value 1.
            if (File.Exists(TickCountFilePath))
            {
                this.LoadTickCountFile();
            }
            else
            {
                this.SaveTickCountFile();
            }

            // A knowledge file whose replica id differs from replicaId makes LoadKnowledgeFile
            // throw, and the constructor fails with that exception.
            if (File.Exists(KnowledgeFilePath))
            {
                this.LoadKnowledgeFile();
            }
            else
            {
                this.CreateKnowledgeBlob();
            }


            _deviceConnection = connection;

            _dicAlarmProfile = new Dictionary<string, EnumProfileAlarmTimeType>();
            // GetMaxItemCount also sets _syncType, which every branch below depends on, so it must
            // come first.
            GetMaxItemCount();
            if (_syncType == SyncDataType.Appointment)
                GetAlarmType();

            // For a provider that is neither a contact nor a schedule provider, the category stays
            // empty and is passed to the profile lookup as it is.
            string category = string.Empty;
            if( _syncType == SyncDataType.Contact )
                category = "Phonebook";
            else if( _syncType == SyncDataType.Appointment )
                category = DEVICEPROFILE_EVENT_CATEGORY;
            // _deviceProfile serves the length lookups below and, later, every lookup in
            // GetFieldInfoFromDeviceProfileCache.
            CalleVex.Common.Util.ProfileAccessor profile = new CalleVex.Common.Util.ProfileAccessor(_deviceConnection);
            _deviceProfile = profile.GetDeviceProfile(category);

            if ( _syncType == SyncDataType.Appointment)
            {
                GetScheduleMaxLengthInfo();
                GetScheduleMaxLength(CalendarEnumType.CALENDARTYPE_SCHEDULE);
                GetScheduleMaxLength(CalendarEnumType.CALENDARTYPE_TODO);
            }
            else if ( _syncType == SyncDataType.Contact)
            {
                CheckContactSupportOnlyAddrExt();
            }
        }
        #endregion

        #region working with for sync
        public uint RequestedBatchSize
        {
            get { return this.requestedBatchSize; }
            set { this.requestedBatchSize = value; }
        }

        /// <summary>
        /// Raises the clock before returning it, so a count of 5 yields 6. It does not persist the
        /// value; callers do that with SaveTickCountFile.
        /// </summary>
        public ulong GetNextTickCount()
        {
            tickCount++;

            return tickCount;
        }

        /// <summary>
        /// Writes the count as eight bytes at the start of the file; LoadTickCountFile reads the
        /// same eight bytes back.
        /// </summary>
        protected void SaveTickCountFile()
        {
            FileStream syncFile = new FileStream(this.TickCountFilePath, FileMode.OpenOrCreate);
            BinaryWriter bw = new BinaryWriter(syncFile);
            bw.Write(tickCount);

            bw.Close();
        }


        /// <summary>
        /// A file shorter than eight bytes makes ReadUInt64 throw EndOfStreamException.
        /// </summary>
        protected void LoadTickCountFile()
        {
            FileStream syncFile = new FileStream(this.TickCountFilePath, FileMode.OpenOrCreate);
            BinaryReader br = new BinaryReader(syncFile);
            tickCount = br.ReadUInt64();
            br.Close();
        }

        /// <summary>
        /// Starts fresh knowledge for this replica at the current tick count, bases the forgotten
        /// knowledge on it, and saves both together.
        /// </summary>
        protected void CreateKnowledgeBlob()
        {
            myKnowledge = new SyncKnowledge(this.IdFormats, this.ReplicaId, tickCount);
            myForgottenKnowledge = new ForgottenKnowledge(this.IdFormats, myKnowledge);
            SaveKnowledgeFile();
        }

        /// <summary>
        /// Both objects go into one stream with BinaryFormatter, knowledge first; LoadKnowledgeFile
        /// must deserialize them in the same order.
        /// </summary>
        protected void SaveKnowledgeFile()
        {
            FileStream syncFile = new FileStream(this.KnowledgeFilePath, FileMode.OpenOrCreate);
            BinaryFormatter bf = new BinaryFormatter();

            bf.Serialize(syncFile, myKnowledge);
            bf.Serialize(syncFile, myForgottenKnowledge);
            syncFile.Close();
        }

        /// <summary>
        /// Each object read is checked against the replica id from the constructor, so a file from
        /// another replica raises an exception instead of being used.
        /// </summary>
        protected void LoadKnowledgeFile()
        {
            FileStream syncFile = new FileStream(this.KnowledgeFilePath, FileMode.Open);
            BinaryFormatter bf = new BinaryFormatter();
            myKnowledge = (SyncKnowledge)bf.Deserialize(syncFile);
            if (myKnowledge.ReplicaId != this.ReplicaId)
            {
                throw new Exception("Replica id of loaded knowledge doesn't match replica id provided in constructor.");
            }

            myForgottenKnowledge = (ForgottenKnowledge)bf.Deserialize(syncFile);
            if (myForgottenKnowledge.ReplicaId != this.ReplicaId)
            {
                throw new Exception("Replica id of loaded forgotten knowledge doesn't match replica id provided in constructor.");
            }

            syncFile.Close();
        }
        #endregion


        /// <summary>
        /// Source side of a session. It raises the clock, collects up to batchSize changes the
        /// destination lacks, stamps the knowledge with the new tick count and saves it, then wraps
        /// the changes in one unordered group. The batch is marked last when fewer changes than
        /// requested were found: with batchSize 10 and 3 changes it is last, while with batchSize 1
        /// and one change the framework asks again. When IsSyncCancel is set, null is returned
        /// instead of a batch.
        /// </summary>
        public override ChangeBatch GetChangeBatch(uint batchSize, SyncKnowledge destinationKnowledge, out object dataRetriever)
        {
            GetNextTickCount();

            List<ItemChange> itemComes = DetectChanges(destinationKnowledge, batchSize);

            if (IsSyncCancel == true)
            {
                dataRetriever = this;
                return null;
            }

            myKnowledge.SetLocalTickCount(tickCount);
            this.SaveTickCountFile();

            //
            // Create changeBatch here.
            //

            ChangeBatch changeBatch = new ChangeBatch(this.IdFormats, destinationKnowledge, myForgottenKnowledge);
            changeBatch.BeginUnorderedGroup();
            changeBatch.AddChanges(itemComes);
            // Both estimates equal the change count, because DetectChanges gives every change a
            // WorkEstimate of 1.
            changeBatch.BatchWorkEstimate = (uint)itemComes.Count;
            changeBatch.RemainingSessionWorkEstimate = (uint)itemComes.Count;

            bool lastBatch = false;
            if (itemComes.Count < batchSize || itemComes.Count == 0)
            {
                changeBatch.SetLastBatch();
                lastBatch = true;
            }

            changeBatch.EndUnorderedGroup(myKnowledge, lastBatch);

            // The provider is its own data retriever, so the destination calls LoadChangeData on
            // this instance.
            dataRetriever = this;

            return changeBatch;
        }

        /// <summary>
        /// Destination side. It hands the framework the requested batch size and a clone of the
        /// knowledge stamped with the current tick count, so the framework never holds the live
        /// object. It throws InvalidOperationException when no knowledge has been loaded.
        /// </summary>
        public override void GetSyncBatchParameters(out uint batchSize, out SyncKnowledge destinationKnowledge)
        {


            if (this.myKnowledge == null)
            {
                throw new InvalidOperationException("Knowledge not yet loaded.");
            }

            this.myKnowledge.SetLocalTickCount(tickCount);

            batchSize = this.RequestedBatchSize;
            destinationKnowledge = this.myKnowledge.Clone();

        }

        /// <summary>
        /// Destination side. It raises and saves the clock, then builds the local view of each
        /// incoming change. An id the metadata store knows becomes Update, or Deleted for a
        /// tombstone, with the stored versions; any other id becomes UnknownItem with unknown
        /// versions. The list follows the order of sourceChanges, one entry per change.
        /// NotifyingChangeApplier compares it with the source versions to find conflicts, then
        /// calls back SaveItemChange and StoreKnowledgeForScope on this instance.
        /// </summary>
        public override void ProcessChangeBatch(ConflictResolutionPolicy resolutionPolicy, ChangeBatch sourceChanges, object dataRetriever, SyncCallbacks callbackProxy, SyncSessionStatistics syncSessionStatistics)
        {
            ulong currentTickCount = this.GetNextTickCount();
            myKnowledge.SetLocalTickCount(currentTickCount);
            this.SaveTickCountFile();

            List<ItemChange> writeOldDataChanges = new List<ItemChange>(); // creating new (to be local) old data retriever

            ItemMetadata oldMetadata;
            ItemChange currentItemChange;

            foreach (ItemChange change in sourceChanges)
            {
                if (metadataStore.TryGetItem(change.ItemId, out oldMetadata))
                {// if file existed
                    currentItemChange = new ItemChange(this.IdFormats, this.ReplicaId, oldMetadata.ItemId, oldMetadata.IsTombstone ? ChangeKind.Deleted : ChangeKind.Update, oldMetadata.CreationVersion, oldMetadata.ChangeVersion);
                }
                else
                {
                    currentItemChange = new ItemChange(this.IdFormats,
                        this.replicaId, change.ItemId, ChangeKind.UnknownItem,
                        SyncVersion.UnknownVersion, SyncVersion.UnknownVersion);
                }
                writeOldDataChanges.Add(currentItemChange);
            }

            // The forgotten knowledge given to the applier is built fresh from the current
            // knowledge, not taken from myForgottenKnowledge.
            ForgottenKnowledge bulkForgottenKnowledge = new ForgottenKnowledge(this.IdFormats, this.myKnowledge);

            NotifyingChangeApplier bulkChangeApplier = new NotifyingChangeApplier(this.IdFormats);
            // Apply changes.
            bulkChangeApplier.ApplyChanges(
                resolutionPolicy,
                sourceChanges,
                dataRetriever as IChangeDataRetriever,
                writeOldDataChanges,
                myKnowledge.Clone(),
                bulkForgottenKnowledge,
                this,
                currentSessionContext,
                callbackProxy);
        }

        /// <summary>
        /// Comparison that orders changes by the numeric value of their ChangeKind and treats a
        /// null on either side as equal.
        /// </summary>
        private int SortedByChangeKind(ItemChange item1, ItemChange item2)
        {
            if (item1 == null || item2 == null)
                return 0;
            int result = ((Enum)item1.ChangeKind).CompareTo(item2.ChangeKind);
            return result;
        }

        /// <summary>
        /// Returns this instance, the same retriever GetChangeBatch hands out.
        /// </summary>
        public virtual IChangeDataRetriever GetDataRetriever()
        {
            return this;
        }

        /// <summary>
        /// Called by the change applier for each change it accepts. Subclasses supply the metadata
        /// entry through GetMetadataItem and the data write through ApplyChangeData, and
        /// CheckDuplicate decides whether the incoming item matches one already on this side.
        /// Metadata and knowledge are updated only when the method runs to its end; the early
        /// returns leave both as they were.
        /// </summary>
        public virtual void SaveItemChange(SaveChangeAction saveAction, ItemChange change, SaveChangeContext saveChangeContext)
        {
            DebugPrint("Enter SaveItemChange Function...");


            //First, update MetadataStore
            TransferMechanism transData = saveChangeContext.ChangeData as TransferMechanism;

            ItemMetadata item = null;
            // GetMetadataItem has to set item, since the lines below dereference it.
            GetMetadataItem(ref item, transData, change);

            // ChangeKind is tested as a flag, so any kind carrying the Deleted bit turns the item
            // into a tombstone.
            if ((change.ChangeKind & ChangeKind.Deleted) == ChangeKind.Deleted)
            {
                item.IsTombstone = true;
            }


            // The stored versions become those of the incoming change, so the metadata store
            // records the source's versions for this item.
            item.CreationVersion = change.CreationVersion;
            item.ChangeVersion = change.ChangeVersion;

            //We do check duplicates by searching through the metadata store
            object outItem = null;

            // Only an OutlookProvider, or a subclass of it, records Suids in
            // lstFirstCustomSyncSuid.
            bool bFirstSync = false;
            if (this is OutlookProvider)
                bFirstSync = true;

            // The duplicate check runs only when the change data is a TransferMechanism; otherwise
            // the change goes straight to ApplyChangeData with the action the applier chose.
            if (transData != null)
            {


                FirstSyncDuplicateState state = CheckDuplicate(ref item, transData.ItemData, out outItem);
                DebugPrint(string.Format("[Sync] : CheckDuplicate:[{0}]", state.ToString()));


                // An identical item is not written, and neither the metadata store nor the
                // knowledge is updated for it.
                if (state == FirstSyncDuplicateState.TotallySame)
                {
                    return;
                }
                else if (state == FirstSyncDuplicateState.NoItemMerge)
                {
                    // The item stays as it is on this side; on the Outlook side only its Suid is
                    // noted.
                    if (bFirstSync)
                        lstFirstCustomSyncSuid.Add(item.Suid);
                    return;
                }
                else if (state == FirstSyncDuplicateState.SameCanMerge)
                {
                    // A mergeable duplicate is applied with data merging instead of the action the
                    // applier chose, and the method continues to the write.
                    saveAction = SaveChangeAction.UpdateVersionAndMergeData;
                    if (bFirstSync)
                        lstFirstCustomSyncSuid.Add(item.Suid);
                }
                else if (state == FirstSyncDuplicateState.SameButConflict)
                {
                    // custom conflict event raise
                    if (customConflicting != null)
                    {
                        // Handlers run before CustomConflictMethod is read, so a handler that sets
                        // it decides the outcome for this item.
                        customConflicting(transData.ItemData, outItem);
                    }
                    // DestinationWins and SkipChange both leave this side untouched, and only
                    // DestinationWins notes the Suid. SourceWins overwrites with the incoming
                    // data. Any other value keeps the applier's action.
                    if (CustomConflictMethod == ConflictResolutionAction.DestinationWins)
                    {
                        if (bFirstSync)
                            lstFirstCustomSyncSuid.Add(item.Suid);
                        return;
                    }
                    else if (CustomConflictMethod == ConflictResolutionAction.SkipChange)
                    {
                        return;
                    }
                    else if (CustomConflictMethod == ConflictResolutionAction.SourceWins)
                    {
                        saveAction = SaveChangeAction.UpdateVersionAndData;
                    }
                }
            }

            ApplyChangeData(saveAction, change, item, saveChangeContext);

            // Metadata is written for every action except a Create that carries no data, which
            // leaves the store unchanged.
            if (saveAction != SaveChangeAction.Create || saveChangeContext.ChangeData != null)
            {
                metadataStore.SetItemInfo(item);
            }

            // The updated knowledge replaces both fields in memory; it reaches the knowledge file
            // only when StoreKnowledgeForScope runs.
            saveChangeContext.GetUpdatedDestinationKnowledge(out this.myKnowledge, out this.myForgottenKnowledge);
            DebugPrint("Leave SaveItemChange Function...");
        }

        /// <summary>
        /// Hook for subclasses to write the item to their own store; the base version does nothing.
        /// </summary>
        public virtual void ApplyChangeData(SaveChangeAction saveAction, ItemChange change, ItemMetadata item, SaveChangeContext saveChangeContext)
        {
        }

        /// <summary>
        /// Hook for subclasses to find or create the metadata entry for the change; the base
        /// version leaves item unchanged.
        /// </summary>
        public virtual void GetMetadataItem(ref ItemMetadata item, TransferMechanism data, ItemChange change)
        {
        }

        /// <summary>
        /// Compares an incoming item with the items of this side; the state tells SaveItemChange
        /// whether to skip, merge or write it, and targetItem is the matching local item.
        /// </summary>
        public abstract FirstSyncDuplicateState CheckDuplicate(ref ItemMetadata item, object sourceItem, out object targetItem);

        /// <summary>
        /// Called by the change applier when it stores knowledge; it replaces both fields and
        /// writes them to the knowledge file together.
        /// </summary>
        public virtual void StoreKnowledgeForScope(SyncKnowledge knowledge, ForgottenKnowledge forgottenKnowledge)
        {
            myKnowledge = knowledge;
            myForgottenKnowledge = forgottenKnowledge;

            this.SaveKnowledgeFile();
        }

        /// <summary>
        /// Keeps the session context that ProcessChangeBatch passes to the change applier.
        /// </summary>
        public override void BeginSession(SyncProviderPosition position, SyncSessionContext syncSessionContext)
        {
            DebugPrint("[Sync] BeginSession ");
            currentSessionContext = syncSessionContext;
        }

        /// <summary>
        /// Any non-null session status marks the provider as cancelled; the flag is not cleared
        /// here.
        /// </summary>
        public override void EndSession(SyncSessionContext syncSessionContext)
        {
            if (syncSessionContext.SyncSessionStatus != null)
            {
                IsSyncCancel = true;
            }
            string str = (syncSessionContext.SyncSessionStatus != null) ? syncSessionContext.SyncSessionStatus.ToString() : string.Empty;
            DebugPrint("[Sync] EndSession" + str);
        }

        /// <summary>
        /// Hook where subclasses scan their own data and update the metadata store before changes
        /// are enumerated; DetectChanges passes 1 before the sync has started and 2 after it has.
        /// </summary>
        protected virtual void FindLocalChanges(int iSequence)
        {
           
        }

        /// <summary>
        /// Enumerate changes from metadata store and Knowledge.
        /// </summary>
        /// <param name="destinationKnowledge">Knowledge used to enumerate changes patch.</param>
        /// <param name="batchSize">A requested size of changes batch.</param>
        /// <returns>List of changes. </returns>
        protected List<ItemChange> DetectChanges(SyncKnowledge destinationKnowledge, uint batchSize)
        {
            List<ItemChange> changes = new List<ItemChange>();


            if (destinationKnowledge == null)
            {
                throw new ArgumentNullException("destinationKnowledge");
            }

            if (batchSize < 0)
            {
                throw new System.ArgumentOutOfRangeException("batchSize");
            }

            // The clock is read before the local scan, and the knowledge is stamped with that
            // value once the scan is done.
            ulong newTickCount = this.tickCount;
            // Find changes in local PIM
            if (IsSyncStart && this is PhoneProvider)
            {
                // A PhoneProvider skips the scan once the sync has started and enumerates only
                // what is already in the metadata store.
                DebugPrint("This is PhoneProvider Not call FindLocalChanges...");
            }
            else
            {
                if (IsSyncStart == false)
                {
                    this.FindLocalChanges(1);
                }
                else
                {
                    this.FindLocalChanges(2);
                }
            }
                


            // The destination's knowledge is then mapped into this replica's terms so it can be
            // tested against local item versions.
            myKnowledge.SetLocalTickCount(newTickCount);

            // Which data do I need to sync according to the destination knowledge?
            SyncKnowledge knowledgeForDataRetrieval = myKnowledge.MapRemoteKnowledgeToLocal(destinationKnowledge);

            if (metadataStore == null)
                return null;

          
            // An item is reported when the destination knowledge lacks its change version, as
            // Deleted for a tombstone and as Update otherwise. Enumeration stops once batchSize
            // changes are collected: with batchSize 1 and items A (known) and B (unknown), only B
            // is returned.
            foreach (ItemMetadata item in metadataStore)
            {
                DebugPrint("Change List Begin -->");
                if (!knowledgeForDataRetrieval.Contains(replicaId, item.ItemId, item.ChangeVersion))
                {
                    ItemChange change = new ItemChange(this.IdFormats, replicaId, item.ItemId, item.IsTombstone ? ChangeKind.Deleted : ChangeKind.Update, item.CreationVersion, item.ChangeVersion);
                    change.WorkEstimate = 1;
                    changes.Add(change);
                    DebugPrint(string.Format("{0} : {1}", item.ItemId.ToString(), item.ChangeVersion.ToString()));
                }
                    
                DebugPrint("Change List End -->");
                if (changes.Count == batchSize)
                {
                    break;
                }
            }

            return changes;
        }

        /// <summary>
        /// Load detail change data. Usually this is in a entry's full information.
        /// </summary>
        /// <param name="context">
        /// Methods called during retrieving data and exceptions need data entry's id, version so Sync Framework defines default parameter, "context." </param>
        /// <returns>
        /// Current data for the item with the change patch.
        /// Null may be returned by implementer.
        /// In that case, the destination provider will not be able to save this change.s
        /// </returns>
        public virtual object LoadChangeData(LoadChangeContext context)
        {
            // The base version returns no data; subclasses override it to supply the item data the
            // destination saves.
            return null;
        }

        /// <summary>
        /// Raises the progress event when there are subscribers and does nothing otherwise.
        /// </summary>
        protected void CallFindLocalChangeEvent(ProgressEventArgs args)
        {
            if (this.findLocalChangeProgress != null)
                findLocalChangeProgress(this, args);
        }

        protected SyncIdFormatGroup idFormats = null;

        /// <summary>
        /// Created once, on first use, which happens inside the constructor when new knowledge is
        /// made. Ids are fixed length: 1-byte change units, 16-byte replica ids to hold a GUID, and
        /// 24-byte item ids. Knowledge and metadata files are written with these formats, so the
        /// lengths must stay as they are for those files to match.
        /// </summary>
        public override SyncIdFormatGroup IdFormats
        {
            get
            {
                if (idFormats == null)
                {
                    idFormats = new SyncIdFormatGroup();

                    idFormats.ChangeUnitIdFormat.IsVariableLength = false;
                    idFormats.ChangeUnitIdFormat.Length = 1;

                    idFormats.ReplicaIdFormat.IsVariableLength = false;
                    idFormats.ReplicaIdFormat.Length = 16; // GUID's Length is 16

                    idFormats.ItemIdFormat.IsVariableLength = false;
                    idFormats.ItemIdFormat.Length = 24;
                }
                return idFormats;
            }
        }
        

        /// <summary>
        /// Counts live items by index and skips tombstones: a store with five entries, two of them
        /// tombstones, gives 3.
        /// </summary>
        public int GetPrevSyncItemCount()
        {
            int itemCount = 0;
            for (int i = 0; i < metadataStore.NumEntries; i++)
            {
                ItemMetadata item = metadataStore.GetItem(i);
                if ( !item.IsTombstone )
                    itemCount++;
            }
            return itemCount;
        }


        /// <summary>
        /// Looks up the alarm type for a numeric schedule category. When the category is not in the
        /// dictionary, it returns the value of the first entry the dictionary enumerates. It
        /// returns DEFAULT only when the dictionary is empty or null.
        /// </summary>
        protected EnumProfileAlarmTimeType GetScheduleAlarmType(string sCategoryEnum)
        {
            string sConverted = ConvertCategoryEnum2String(sCategoryEnum);
            if (this._dicAlarmProfile == null)
                return EnumProfileAlarmTimeType.DEFAULT;


            if (_dicAlarmProfile.ContainsKey(sConverted) == true)
                return _dicAlarmProfile[sConverted];

            foreach (KeyValuePair<string, EnumProfileAlarmTimeType> entry in _dicAlarmProfile)
            {
                return entry.Value;
            }
            return EnumProfileAlarmTimeType.DEFAULT;
        }
        /// <summary>
        /// A numeric string is cast to ScheduleEnumType and its name upper-cased, and the part
        /// after the first underscore is kept. A name of the form PREFIX_NAME therefore yields
        /// NAME, which matches the upper-cased keys in _dicAlarmProfile. A name with no underscore
        /// is kept whole, because IndexOf returns -1 and Substring(0) returns the full string. A
        /// non-numeric string gives an empty string, which matches no key.
        /// </summary>
        private string ConvertCategoryEnum2String(string sCategoryEnum)
        {
            int num;
            //scheduleType
            if (int.TryParse(sCategoryEnum, out num))
            {
                ScheduleEnumType ctype = (ScheduleEnumType)num;

                string tmp = ctype.ToString().ToUpper();
                return tmp.Substring(tmp.IndexOf("_") + 1);

            }

            return string.Empty;
        }
        /// <summary>
        /// Rebuilds the dictionary from the calendar profile, with one lookup for each category
        /// name below; a category with no alarm field or an unparsable type is left out. Clear must
        /// come first because GetAlarmTypeDictionary adds entries with Add.
        /// </summary>
        private void GetAlarmType()
        {
            CalleVex.Common.Util.ProfileAccessor profile = new CalleVex.Common.Util.ProfileAccessor(_deviceConnection);
            _dicAlarmProfile.Clear();
            IDeviceProfile profileEvent1 = profile.GetDeviceProfile(DEVICEPROFILE_EVENT_CATEGORY);

            GetAlarmTypeDictionary(_dicAlarmProfile, "Schedule", profileEvent1);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Appointment", profileEvent1);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Miscellaneous", profileEvent1);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Anniversary", profileEvent1);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Business", profileEvent1);
            GetAlarmTypeDictionary(_dicAlarmProfile, "BussinessTrip", profileEvent1);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Birthday", profileEvent1);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Crammer", profileEvent1);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Circle", profileEvent1);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Club", profileEvent1);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Drive", profileEvent1);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Dinner", profileEvent1);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Education", profileEvent1);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Examination", profileEvent1);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Feast", profileEvent1);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Famble", profileEvent1);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Holiday", profileEvent1);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Hobby", profileEvent1);
            GetAlarmTypeDictionary(_dicAlarmProfile, "HairSalon", profileEvent1);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Important", profileEvent1);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Karaoke", profileEvent1);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Lesson", profileEvent1);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Meeting", profileEvent1);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Personal", profileEvent1);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Private", profileEvent1);
            GetAlarmTypeDictionary(_dicAlarmProfile, "SpecialOccasion", profileEvent1);
            GetAlarmTypeDictionary(_dicAlarmProfile, "SideJob", profileEvent1);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Sports", profileEvent1);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Shopping", profileEvent1);
            GetAlarmTypeDictionary(_dicAlarmProfile, "SickDay", profileEvent1);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Travel", profileEvent1);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Training", profileEvent1);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Viewing", profileEvent1);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Wedding", profileEvent1);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Event", profileEvent1);
            GetAlarmTypeDictionary(_dicAlarmProfile, "Memo", profileEvent1);
        }
        /// <summary>
        /// Prefers the alarm-value field and falls back to the alarm field for the category. The
        /// field's dataType must name an EnumProfileAlarmTimeType member, and Enum.Parse is
        /// case-sensitive in this form; otherwise the category is skipped. The key is the category
        /// name in upper case.
        /// </summary>
        private void GetAlarmTypeDictionary(Dictionary<string, EnumProfileAlarmTimeType> dicResult, string sCategory, IDeviceProfile profileEvent)
        {
            DataFieldInfo fieldInfo = new DataFieldInfo();
            EnumProfileAlarmTimeType alarmtype = EnumProfileAlarmTimeType.DEFAULT;
            fieldInfo = profileEvent.GetFieldInfo((int)PROFILECATEGORY_CALENDAR.CalendarDataFieldAlarmValue, sCategory);
            if (fieldInfo == null)
            {
                fieldInfo = profileEvent.GetFieldInfo((int)PROFILECATEGORY_CALENDAR.CalendarDataFieldAlarm, sCategory);
                if (fieldInfo == null)
                    return;
            }

            try
            {
                alarmtype = (EnumProfileAlarmTimeType)Enum.Parse(typeof(EnumProfileAlarmTimeType), fieldInfo.dataType);
            }
            catch
            {
                return;
            }

            dicResult.Add(sCategory.ToUpper(), alarmtype);
        }
        /// <summary>
        /// Picks _syncType from the runtime type, then reads the device's maximum item count from
        /// the phonebook or calendar profile. A missing field, a non-numeric value or a value of
        /// zero or less all give Int32.MaxValue: "500" gives 500, while "0" or "abc" give
        /// Int32.MaxValue. Other provider types leave _syncType as it is and, when that is None,
        /// return without reading the profile.
        /// </summary>
        protected void GetMaxItemCount()
        {
            if (this is PhoneContactProvider || this is OutlookContactProvider)
            {
                this._syncType = SyncDataType.Contact;
            }
            else if (this is PhoneScheduleProvider || this is OutlookScheduleProvider)
            {
                this._syncType = SyncDataType.Appointment;
            }

            if (_syncType == SyncDataType.None) return;


            string category = string.Empty;
            if (_syncType == SyncDataType.Contact)
                category = "Phonebook";
            else if (_syncType == SyncDataType.Appointment)
                category = DEVICEPROFILE_EVENT_CATEGORY;

            CalleVex.Common.Util.ProfileAccessor profile = new CalleVex.Common.Util.ProfileAccessor(_deviceConnection);
            IDeviceProfile deviceProfile = profile.GetDeviceProfile(category);
            DataFieldInfo fieldInfo = null;
            if (_syncType == SyncDataType.Contact)
            {
                fieldInfo = deviceProfile.GetFieldInfo((int)PROFILECATEGORY_PHONEBOOK.MemberMaxItemCount);
            }
            else if (_syncType == SyncDataType.Appointment)
            {
                fieldInfo = deviceProfile.GetFieldInfo((int)PROFILECATEGORY_CALENDAR.TotalMaxItemCount);
            }

            if (fieldInfo == null || !int.TryParse(fieldInfo.value, out PhoneMaxItemCount))
            {
                PhoneMaxItemCount = Int32.MaxValue;
            }

            if (PhoneMaxItemCount <= 0)
            {
                PhoneMaxItemCount = Int32.MaxValue;
            }
        }
        /// <summary>
        /// Reads the device's create-table schema for the data type and returns the revision field
        /// when present. That is LAST_REVISION for contacts, or LAST_MODIFIED for appointments on
        /// the DeviceDataWM platform only. It returns an empty string when no such field is found.
        /// </summary>
        protected string GetLastModificationFieldName(SyncDataType widgetType)
        {
            string sFieldName = string.Empty;
            string strSchema = null;
            string categoryName = string.Empty;
            string[] arrSchema = null;

            if (widgetType == SyncDataType.Contact)
            {
                categoryName = "PhoneBook.schema.PHONEBOOK.createTable";
            }
            else if (widgetType == SyncDataType.Appointment)
            {
                categoryName = "Schedule.schema.CALENDAR_EVENT.createTable";
            }

            strSchema = _deviceConnection.GetModelDBProperty(categoryName);
            arrSchema = SyncHelper.MakeSchemaArray(strSchema);
            foreach (string field in arrSchema)
            {


                if (widgetType == SyncDataType.Contact && field == "LAST_REVISION")
                {
                    sFieldName = field;
                    break;
                }
                else if (widgetType == SyncDataType.Appointment && field == "LAST_MODIFIED")
                {
                    if (_dataProvider.DevicePlatformType == PlatformType.DeviceDataWM || _dataProvider.DevicePlatformType == PlatformType.DeviceDataWM)
                    {
                        sFieldName = field;
                        break;
                    }
                }
            }//end foreach


            return sFieldName;
        }

        protected bool GetScheduleMaxLengthInfo()
        {
            string sCategory = "Schedule";
            if (_deviceProfile.CheckItem((int)(PROFILECATEGORY_CALENDAR.SupportSchedule)))
            {
                sCategory = "Schedule";
            }
            else if (_deviceProfile.CheckItem((int)(PROFILECATEGORY_CALENDAR.SupportAppointment)))
            {
                sCategory = "Appointment";
            }

            DataFieldInfo fieldInfo = null;

            fieldInfo = _deviceProfile.GetFieldInfo((int)(PROFILECATEGORY_CALENDAR.CalendarDataFieldTitle), sCategory);
            if (fieldInfo != null)
            {
                _dicItemMaxLengthInfo.Add((int)(PROFILECATEGORY_CALENDAR.CalendarDataFieldTitle), fieldInfo);
            }

            fieldInfo = _deviceProfile.GetFieldInfo((int)(PROFILECATEGORY_CALENDAR.CalendarDataFieldContent), sCategory);
            if (fieldInfo != null)
            {
                _dicItemMaxLengthInfo.Add((int)(PROFILECATEGORY_CALENDAR.CalendarDataFieldContent), fieldInfo);
            }

            fieldInfo = _deviceProfile.GetFieldInfo((int)(PROFILECATEGORY_CALENDAR.CalendarDataFieldLocation), sCategory);
            if (fieldInfo != null)
            {
                _dicItemMaxLengthInfo.Add((int)(PROFILECATEGORY_CALENDAR.CalendarDataFieldLocation), fieldInfo);
            }

            fieldInfo = _deviceProfile.GetFieldInfo((int)(PROFILECATEGORY_CALENDAR.TodoTitle));
            if (fieldInfo != null)
            {
                _dicItemMaxLengthInfo.Add((int)(PROFILECATEGORY_CALENDAR.TodoTitle), fieldInfo);
            }

            fieldInfo = _deviceProfile.GetFieldInfo((int)(PROFILECATEGORY_CALENDAR.TodoContent));
            if (fieldInfo != null)
            {
                _dicItemMaxLengthInfo.Add((int)(PROFILECATEGORY_CALENDAR.TodoContent), fieldInfo);
            }

            return true;
        }


        protected void GetScheduleMaxLength(CalendarEnumType calType)
        {
            Dictionary<int, DataFieldInfo> dicItemMaxLengthInfo = _dicItemMaxLengthInfo;

            int nCodePage = 0;
            int nSubjectLength = 0;
            int nDetailLength = 0;
            int nLocationLength = 0;
            int nType = 0;
            bool bIsTask = (calType == CalendarEnumType.CALENDARTYPE_TODO ? true : false);


            nType = (bIsTask ? (int)(PROFILECATEGORY_CALENDAR.TodoTitle) : (int)(PROFILECATEGORY_CALENDAR.CalendarDataFieldTitle));

            if (dicItemMaxLengthInfo.ContainsKey(nType))
            {
                DataFieldInfo fieldInfo = dicItemMaxLengthInfo[nType];
                nSubjectLength = fieldInfo.maxLength;

                nCodePage = ImportPrePIMSData.Charset2CodePage(fieldInfo.charset);
            }


            nType = (bIsTask ? (int)(PROFILECATEGORY_CALENDAR.TodoContent) : (int)(PROFILECATEGORY_CALENDAR.CalendarDataFieldContent));

            if (dicItemMaxLengthInfo.ContainsKey(nType))
            {
                DataFieldInfo fieldInfo = dicItemMaxLengthInfo[nType];
                nDetailLength = fieldInfo.maxLength;

                if (nCodePage == 0)
                {
                    nCodePage = ImportPrePIMSData.Charset2CodePage(fieldInfo.charset);
                }
            }


            if (bIsTask == false)
            {
                if (dicItemMaxLengthInfo.ContainsKey((int)(PROFILECATEGORY_CALENDAR.CalendarDataFieldLocation)))
                {
                    DataFieldInfo fieldInfo = dicItemMaxLengthInfo[(int)(PROFILECATEGORY_CALENDAR.CalendarDataFieldLocation)];

                    nLocationLength = fieldInfo.maxLength;
                }

            }


            if (calType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
            {
                _iMaxLengthSubject = (nCodePage == 1200 ? nSubjectLength / 2 : nSubjectLength);
                _iMaxLengthDetail = (nCodePage == 1200 ? nDetailLength / 2 : nDetailLength);
                _iMaxLengthLocation = (nCodePage == 1200 ? nLocationLength / 2 : nLocationLength);
            }
            if (bIsTask == true)
            {
                _iMaxLengthTaskSubject = (nCodePage == 1200 ? nSubjectLength / 2 : nSubjectLength);
                _iMaxLengthTaskDetail = (nCodePage == 1200 ? nDetailLength / 2 : nDetailLength);
            }
        }

        /// <summary>
        /// Rebuilds the list with new items first, then updates, then deletions, keeping the
        /// original order within each kind; changes of any other kind are not in the result.
        /// </summary>
        private List<ItemChange> SortChangeInfoByChangeType(List<ItemChange> changeInfo)
        {
            Trace.WriteLine("[sync2] Start SortChangeInfoByChangeType");
            int nCreateCount = 0;
            int nUpdateCount = 0;
            int nDeleteCount = 0;

            List<ItemChange> sortByChangeTypes = new List<ItemChange>();

            foreach (ItemChange change in changeInfo)
            {

                if (change.ChangeKind == ChangeKind.UnknownItem)
                {
                    sortByChangeTypes.Add(change);
                    nCreateCount++;
                }

            }
            foreach (ItemChange change in changeInfo)
            {
                if (change.ChangeKind == ChangeKind.Update)
                {

                    sortByChangeTypes.Add(change);
                    nUpdateCount++;
                }

            }
            foreach (ItemChange change in changeInfo)
            {
                if (change.ChangeKind == ChangeKind.Deleted)
                {

                    sortByChangeTypes.Add(change);
                    nDeleteCount++;
                }

            }

            Trace.WriteLine(string.Format("[sync2] End SortChangeInfoByChangeType : {0},{1},{2}", nCreateCount, nUpdateCount, nDeleteCount));
            return sortByChangeTypes;
        }

        /// <summary>
        /// A field missing from the profile counts as a limit of 0. For example, an extended part
        /// of 100 bytes with all six other parts at 0 sets the flag. This method only sets the flag
        /// to true and does not clear it.
        /// </summary>
        private void CheckContactSupportOnlyAddrExt()
        {
            if (this.AddressCountryMaxByte + this.AddressRegionMaxByte + this.AddressLocalityMaxByte + this.AddressStreetMaxByte + this.AddressZipMaxByte + this.AddressPostalCodeMaxByte == 0
                && this.AddressExtendedMaxByte > 0)
            {
                _bSupportOnlyAddrExt = true;
            }
        }

        /// <summary>
        /// Each of these reads goes through the profile cache, so repeated reads do not query the
        /// device profile again.
        /// </summary>
        private int AddressExtendedMaxByte
        {
            get { return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.AddressExtended); }
        }
        private int AddressCountryMaxByte
        {
            get { return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.AddressCountry); }
        }
        private int AddressRegionMaxByte
        {
            get { return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.AddressRegion); }
        }
        private int AddressLocalityMaxByte
        {
            get { return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.AddressLocality); }
        }
        private int AddressStreetMaxByte
        {
            get { return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.AddressStreet); }
        }
        private int AddressZipMaxByte
        {
            get { return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.AddressZip); }
        }
        private int AddressPostalCodeMaxByte
        {
            get { return GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.AddressPostalCode); }
        }

        /// <summary>
        /// Returns 0 when the profile has no such field, so callers can test for a value above 0 to
        /// check support.
        /// </summary>
        protected int GetProfileMaxLength(int enumPath)
        {
            DataFieldInfo fieldInfo = null;
            fieldInfo = GetFieldInfoFromDeviceProfileCache(enumPath);
            if (fieldInfo != null)
                return fieldInfo.maxLength;
            return 0;
        }
        /// <summary>
        /// Works like GetProfileMaxLength but returns the field's count instead of its maximum
        /// length.
        /// </summary>
        protected int GetProfileCountInfo(int enumPath)
        {
            DataFieldInfo fieldInfo = null;
            fieldInfo = GetFieldInfoFromDeviceProfileCache(enumPath);
            if (fieldInfo != null)
                return fieldInfo.count;
            return 0;


        }
        /// <summary>
        /// Whatever GetFieldInfo returns, null included, is cached. If the lookup throws, null is
        /// returned and nothing is cached, so the next call tries again.
        /// </summary>
        private DataFieldInfo GetFieldInfoFromDeviceProfileCache(int enumPath)
        {
            if (_infoCaches.ContainsKey(enumPath))
                return _infoCaches[enumPath];

            try
            {
                _infoCaches[enumPath] = _deviceProfile.GetFieldInfo(enumPath);
                return _infoCaches[enumPath];
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Rebuilds the supported tag list, clearing it first so repeated calls leave no
        /// duplicates. A tag counts as supported when its profile field has a positive maximum
        /// length, or, for categories, a positive group count.
        /// </summary>
        protected void GetPhoneSupportField()
        {
            _sSupportField.Clear();

            if (GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.GroupMultipleAccount) > 0)
                _sSupportField.Add(PROFILECATEGORY_PHONEBOOK.PB_TAG_GROUP_ID.ToString());
            if (GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.MultipleAccount) > 0)
                _sSupportField.Add(PROFILECATEGORY_PHONEBOOK.PB_TAG_ACCOUNT_TYPE_ID.ToString());
            if (GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.Account) > 0)
                _sSupportField.Add(PROFILECATEGORY_PHONEBOOK.PB_TAG_ACCOUNT_NAME.ToString());
            if (GetProfileMaxLength((int)PROFILECATEGORY_PHONEBOOK.Birthday) > 0)
                _sSupportField.Add(PROFILECATEGORY_PHONEBOOK.PB_TAG_BIRTHDAY_TYPE_ID.ToString());
            if (GetProfileCountInfo((int)PROFILECATEGORY_PHONEBOOK.PhonebookGroupMaxItemCount) > 0)
                _sSupportField.Add(PROFILECATEGORY_PHONEBOOK.PB_TAG_CATEGORYIDS.ToString());
        }
        /// <summary>
        /// Looks for an exact, case-sensitive match among the tag names from GetPhoneSupportField,
        /// such as the name of PB_TAG_BIRTHDAY_TYPE_ID; Find returns null when nothing matches,
        /// which yields false.
        /// </summary>
        protected bool IsPhoneBookFieldSupport(string sFieldName)
        {
            string sResult = _sSupportField.Find(
                      delegate(string listItem)
                      {
                          return listItem == sFieldName;
                      });
            if (sResult != null)
                return true;

            return false;
        }
    }
}
