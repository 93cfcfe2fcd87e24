/*
 * Keeps a phone address book and a Google Contacts account in step through the Sync Framework
 * provider callbacks, converting Google Contact and Group entries to and from PhonebookItem and
 * PhoneBookGroupItem. A scan pass (FindLocalChanges, or loadContacts) reads the Google feeds,
 * records feed and batch URIs, rebuilds the group cache keyed by entry Self URI and finds the
 * "Contacts" default group, and later inserts, updates and lookups depend on that state. Load and
 * apply callbacks then fetch entries by Self URI, map their fields and write changes back through
 * the inherited request object. Contact photos are downloaded inline through an asynchronous HTTP
 * read that blocks on a static event, and uploaded on background threads that EndSession waits
 * for. In batch mode, contact deletes are queued and flushed in groups of up to 100 or at session
 * end.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Drawing;
using System.Drawing.Imaging;

using System.Text;
using System.IO;

using System.Reflection.Emit;
using System.Net;

using Microsoft.Synchronization;
using CalleVex.Sync;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook;
using Kies.Common.DeviceServiceLib.DeviceDataService;

using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Interface.Device;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;

using Google.Contacts;
using Google.GData.Contacts;
using Google.GData.Extensions;
using Google.GData.Client;
using System.Net.Mail;
using E = Google.GData.Extensions;
using PhoneNumber = Google.GData.Extensions.PhoneNumber;
using Name = Google.GData.Extensions.Name;
using Organization = Kies.Common.DeviceServiceLib.DeviceDataService.Data.Organization;

namespace Kies.Plugin.SyncProviderLib
{
    /// <summary>
    /// Google side of the contact and group sync. Most Google calls go through the inherited
    /// request object; contact lookups fetch the whole feed and match by Self URI. Feed URIs, the
    /// group cache and groupdefaultId are filled by the scanning methods, so a scan has to run
    /// before changes are applied or contacts are converted with group memberships.
    /// </summary>
    public class GoogleProvider_Contact : GoogleProvider
    {
        /// <summary>
        /// Chunk size for each asynchronous read of a photo response; RequestState allocates a
        /// buffer of this size and ReadCallBack copies at most this many bytes per round.
        /// </summary>
        private const int BUFFER_SIZE = 1024;
        /// <summary>
        /// Milliseconds (120 seconds) a photo download may wait for its response before
        /// TimeoutCallback aborts the request.
        /// </summary>
        private const int DefaultTimeout = 120000;
        /// <summary>
        /// Milliseconds used as the start delay by the three-argument addContactPhoto and as the
        /// pause before re-checking whether an uploaded photo has appeared on the server.
        /// </summary>
        private const int PHOTO_UPLOAD_SLEEP = 15000;
        private const int MODIFY_WAIT_SLEEP = 5000;

        /// <summary>
        /// Set whenever a group feed is fetched. groupfeedUri is the insert target for insertGroup,
        /// so it stays null until a group feed has been read in this instance.
        /// </summary>
        private Uri groupfeedUri;
        /// <summary>
        /// Set whenever a contact feed is fetched. insertContact posts to contactfeedUri, and
        /// docontact_BatchProcess sends batches to contactbatchUri.
        /// </summary>
        private Uri contactfeedUri;
        private Uri groupbatchUri;
        private Uri contactbatchUri;
        /// <summary>
        /// Atom Id (not Self) of the group whose key name is "Contacts". New memberships use it as
        /// HRef, targetContact2kies leaves it out of PhonebookItem.Groups, and it stays empty until
        /// a scan or setDefaultGroup finds that group.
        /// </summary>
        private string groupdefaultId;
        /// <summary>
        /// Running operation id written into each queued batch entry's BatchData;
        /// docontact_BatchProcess resets it to 0 after a flush.
        /// </summary>
        private int contactBatchId;
        /// <summary>
        /// Group cache keyed by the group's Self URI. Each value carries the converted item, the
        /// name it had when cached (used by the lookups by name) and the Id used as a contact
        /// membership HRef.
        /// </summary>
        private Dictionary<string, PhoneBookGroupItem_Custom> _groupList;
        /// <summary>
        /// Contacts converted by makePhonbookList, keyed by Self URI; FindContactEntrySelf maps a
        /// PhonebookItem.RecordID back to that key.
        /// </summary>
        private Dictionary<string, PhonebookItem> _phonbookList;
        /// <summary>
        /// Counter behind PhoneBookGroupItem.RecordID. targetGroup2kies increments it on each
        /// conversion and makeGroupList resets it to 0.
        /// </summary>
        private int group_recordid;
        /// <summary>
        /// Counter behind PhonebookItem.RecordID. targetContact2kies increments it on each
        /// conversion and makePhonbookList resets it to 0.
        /// </summary>
        private int pb_recordid;
        /// <summary>
        /// Device phonebook profile consulted for name keys, name-field limits, relation support,
        /// address handling and photo support.
        /// </summary>
        private PhonebookProfile _pbProfile;
        /// <summary>
        /// Set by addContactPhotoThread once _addContactPhotoList drains; EndSession waits on it
        /// for pending photo uploads.
        /// </summary>
        protected ManualResetEvent _photoWaitEvent;
        /// <summary>
        /// Characters accepted so far for the contact being written by kiesContact2target;
        /// checkStringLength compares it with the 26000-character budget.
        /// </summary>
        private int _fulllength;
        /// <summary>
        /// Contacts queued for the batch endpoint, each carrying its BatchData operation; flushed
        /// by docontact_BatchProcess.
        /// </summary>
        private List<Contact> contactBatchList = new List<Contact>();
        private readonly string groupDefaultName = "Contacts";
        /// <summary>
        /// Turned false by checkStringLength once the per-contact budget is used up; the field
        /// loops in kiesContact2target stop adding fields while it is false.
        /// </summary>
        private bool _addfield = true;
        /// <summary>
        /// Contacts whose photo upload threads were started by the two-argument addContactPhoto and
        /// have not yet been confirmed on the server.
        /// </summary>
        private List<Contact> _addContactPhotoList = new List<Contact>();

        /// <summary>
        /// One static event for every instance and every photo download: getGooglePhoto resets it
        /// before starting a request, and the response callbacks set it when the download finishes
        /// or fails.
        /// </summary>
        public static ManualResetEvent allDone = new ManualResetEvent(false);

        /// <summary>
        /// Carries one photo download's state through BeginGetResponse and BeginRead as the
        /// AsyncState, so the static callbacks can find the request, the stream, the target file
        /// and the bytes read so far.
        /// </summary>
        public class RequestState
        {
            /// <summary>
            /// ASCII text of the same bytes as TotalBuff; ReadCallBack uses only its length to
            /// decide whether to write the file, while TotalBuff holds the exact bytes that are
            /// written.
            /// </summary>
            public StringBuilder requestData = null;
            public byte[] BufferRead = null;
            public HttpWebRequest request = null;
            public HttpWebResponse response = null;
            public Stream streamResponse = null;
            public List<byte> TotalBuff = null;
            public string FilePath = null;
            public PhonebookItem item = null;
            public RequestState()
            {
                BufferRead = new byte[BUFFER_SIZE];
                requestData = new StringBuilder("");
                request = null;
                streamResponse = null;
                TotalBuff = new List<byte>();
                FilePath = "";
                item = null;
            }
        }

        /// <summary>
        /// Signature shared by the two scan strategies that FindLocalChanges picks between by
        /// sequence number.
        /// </summary>
        private delegate void findLocalChange(int seq);

        /// <summary>
        /// Builds the phonebook profile from the device profiles and turns group support on for
        /// this provider.
        /// </summary>
        public GoogleProvider_Contact(SYNC_DATASTORE datastore
            , Guid replicaId
            , string folderPath, string knowledgeFilePath, string metadataFilePath, string tickCountFilePath
            , Kies.Common.DeviceServiceLib.Interface.DeviceManagement.IDeviceConnection connection)
            : base(datastore, replicaId, folderPath, knowledgeFilePath, metadataFilePath, tickCountFilePath, connection)
        {
            // With no connection, the profile is built without parent device info.
            IDeviceInfo parent = connection != null ? connection.Parent : null;

            _pbProfile = new PhonebookProfile(this._deviceProfile, null, SIMType.SIM_ERR, this._deviceProfileForDevice, parent, null);

            // Group support makes the scan read group feeds and makes the contact conversions map
            // group memberships.
            base.SupportGroup = true;
            _photoWaitEvent = new ManualResetEvent(false);
        }

        /// <summary>
        /// Flushes any queued batch operations (noCount true sends a partial batch), then waits up
        /// to 30 seconds for outstanding photo uploads to finish.
        /// </summary>
        public override void EndSession(SyncSessionContext syncSessionContext)
        {
            if (processType == PROCESS_TYPE.BATCH)
                docontact_BatchProcess(true);

            if (_addContactPhotoList.Count > 0)
            {
                DebugLog("Wait for Upload Contact Photo.");
                // Resets the event and then waits on it; addContactPhotoThread sets it when the
                // last tracked upload is confirmed.
                _photoWaitEvent.Reset();
                _photoWaitEvent.WaitOne(30000);
            }
        }

        /// <summary>
        /// Saves the metadata store (unless the sync was cancelled) before closing it, then empties
        /// and drops the caches and the batch queue.
        /// </summary>
        public override void Dispose()
        {
            if (metadataStore != null)
            {
                // A cancelled sync closes the store without saving the metadata of this session.
                if (!IsSyncCancel)
                    metadataStore.Save();
                metadataStore.CloseStore();
                metadataStore = null;
            }

            if (_groupList != null)
            {
                _groupList.Clear();
                _groupList = null;
            }

            if (_phonbookList != null)
            {
                _phonbookList.Clear();
                _phonbookList = null;
            }

            if (contactBatchList != null)
            {
                contactBatchList.Clear();
                contactBatchList = null;
            }
        }

        //local data -> create local change list.           
        protected override void FindLocalChanges(int iSequence)
        {
            SetLastProcessMethodInfo("Begin : FindLocalChanges");

            // Every path below calls the Google service, so the scan fails fast with a retry
            // message when the provider is not logged in.
            if (!IsLogin)
                throw new Exception(Kies.Locale.Resources.Res.MSG_WebSyncLoginConnectFailRetry);

            findLocalChange proc = null;
            // Sequence 1 runs the full scan of contacts and groups; any other sequence only forces
            // the manually merged items to sync.
            if (iSequence == 1)
                proc = new findLocalChange(FindLocalChange_forContact);
            else
                proc = new findLocalChange(FindLocalChangesManualMerge);

            proc(iSequence);

            // Insert and group-membership code uses groupdefaultId, so the default group is looked
            // up if the scan did not find it.
            if (String.IsNullOrEmpty(groupdefaultId))
                setDefaultGroup();

            SetLastProcessMethodInfo("End : FindLocalChanges");
        }

        /// <summary>
        /// Scans the Google contact feed (and the group feed first, when groups are supported) and
        /// records each entry in the metadata store as inserted or updated. Progress counts groups
        /// and contacts together, and the Self URIs seen are passed to setDeleteMeta at the end.
        /// </summary>
        public override void FindLocalChange_forContact(int iSequence)
        {
            SetLastProcessMethodInfo("Begin : FindLocalChange_forContact");

            ulong tickcount = this._tickCount;
            int requestCnt = 0;
            int offset = 0;
            List<string> lstCurrentUid = null;

            DebugLog("<===========start phonebook list. (FindLocalChanges)");
            try
            {
                // The feed is fetched once; the feed and batch URIs taken from it are what
                // insertContact and docontact_BatchProcess use later.
                Feed<Contact> feed = request.GetContacts();

                if (feed.AtomFeed != null)
                {
                    contactfeedUri = new Uri(feed.AtomFeed.Feed);
                    contactbatchUri = new Uri(feed.AtomFeed.Batch);
                }

                // requestCnt is the progress total: with groups supported it is contacts plus
                // groups, e.g. 40 contacts and 5 groups give 45 steps.
                requestCnt = feed.TotalResults;
                if (SupportGroup)
                {
                    Feed<Group> groupfeed = request.GetGroups();
                    requestCnt += groupfeed.TotalResults;
                    // Groups are scanned first, and offset is passed by reference so contact
                    // progress continues from where group progress stopped.
                    FindLocalChange_forGroup(iSequence, requestCnt, ref offset, null);
                }

                if (feed != null && feed.TotalResults > 0)
                {
                    DebugLog(string.Format("get Feed<Contact>.Entries={0}", (feed.TotalResults)));
                    // Current metadata rows keyed by Self URI; an entry missing from this table is
                    // new on the Google side.
                    Dictionary<string, object> dicMetadata = getHashTable(SYNC_TABLES.Contact);

                    if (lstCurrentUid == null)
                        lstCurrentUid = new List<string>();
                    foreach (Contact entry in feed.Entries)
                    {
                        if (IsSyncCancel)
                            break;
                        ContactEntry googleEntry = entry.ContactEntry;

                        if (googleEntry != null)
                        {
                            string entrySelf = entry.Self;
                            // Every entry with a ContactEntry is remembered, whether new or
                            // updated, so setDeleteMeta receives the full set of Self URIs present
                            // on Google.
                            lstCurrentUid.Add(entrySelf);

                            // New entries get metadata keyed by name, first phone number,
                            // preferred email and first IM address, which
                            // CheckDuplicate_forContact later matches on. Known entries get their
                            // Google Updated time passed to setUpdateMeta.
                            if (!dicMetadata.ContainsKey(entrySelf))
                            {
                                setInsertMeta(entrySelf, GetKeyName(entry), GetKeyPhoneNumber(googleEntry), GetKeyEmailAddress(googleEntry), GetKeyMessengerAddress(googleEntry), googleEntry.Updated);
                            }
                            else
                            {
                                setUpdateMeta(SYNC_TABLES.Contact, entrySelf, googleEntry.Updated, false);
                            }
                            // Progress advances only for entries that carry a ContactEntry.
                            offset++;
                            callProgressEvent(offset, requestCnt, iSequence);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                DebugLog(exc.ToString());

                // The error category comes from the exception text, and "502" is tested first
                // because it also contains "50"; e.g. a 503 failure contains "50" and becomes
                // SERVERERROR, while a 502 becomes NETWORKERROR.
                if (exc.ToString().Contains("502"))
                    ErrorReason = Error_Reason.NETWORKERROR;
                else if (exc.ToString().Contains("50") || exc.ToString().Contains("202") || exc.ToString().Contains("Server internal error"))
                    ErrorReason = Error_Reason.SERVERERROR;
                else
                    ErrorReason = Error_Reason.OTHERERROR;

                // The exception is rethrown with its full text as the message, so the scan stops
                // and the caller sees the cause.
                throw new Exception(exc.ToString());
            }

            // Runs after the loop, including after a cancel break. When the feed had no results,
            // lstCurrentUid is still null and that null is what setDeleteMeta receives.
            setDeleteMeta(SYNC_TABLES.Contact, lstCurrentUid);
            DebugLog("<===========end phonebook list.");

            // With nothing to scan, a single progress event is raised with sequence code 10 +
            // iSequence and zero counts.
            if (requestCnt == 0)
            {
                callProgressEvent(0, 0, 10 + iSequence);
            }
            SetLastProcessMethodInfo("End : FindLocalChange_forContact");
        }


        /// <summary>
        /// Rebuilds the group cache from the group feed and records groups in the metadata store
        /// under their key names. The default "Contacts" group is cached but gets no metadata row
        /// and no progress step. iCurrent is shared with the contact scan so both advance one
        /// progress bar.
        /// </summary>
        public override void FindLocalChange_forGroup(int iSequence, int iTotal, ref int iCurrent, object obj)
        {
            SetLastProcessMethodInfo("Begin : FindLocalChange_forGroup");

            ulong tickcount = _tickCount;
            List<string> lstCurrentUid = null;

            DebugLog("<===========start group list. (FindLocalChange_forGroup)");
            try
            {
                Feed<Group> feed = request.GetGroups();

                if (feed.AtomFeed != null)
                {
                    groupfeedUri = new Uri(feed.AtomFeed.Feed);
                    groupbatchUri = new Uri(feed.AtomFeed.Batch);
                }

                // The cache is emptied before refilling, so it mirrors exactly the groups kept
                // from this feed.
                if (_groupList == null)
                {
                    _groupList = new Dictionary<string, PhoneBookGroupItem_Custom>();
                }
                else
                {
                    _groupList.Clear();
                }

                if (feed != null && feed.TotalResults > 0)
                {
                    DebugLog(string.Format("get Feed<Group>.Entries={0}", (feed.TotalResults)));
                    Dictionary<string, object> dicMetaData = getHashTable(SYNC_TABLES.Group);
                    if (lstCurrentUid == null)
                        lstCurrentUid = new List<string>();

                    foreach (Group entry in feed.Entries)
                    {
                        // System groups with no contacts are skipped entirely; each system group
                        // costs an extra query in FindGroupContacts to find this out.
                        if (entry.Content.Contains("System Group:") && FindGroupContacts(entry) == null)
                            continue;

                        if (IsSyncCancel)
                            break;

                        PhoneBookGroupItem_Custom groupItem = new PhoneBookGroupItem_Custom();
                        // targetGroup2kies also advances group_recordid, so RecordIDs follow the
                        // order of the groups kept here.
                        groupItem.GroupItem = targetGroup2kies(entry);
                        groupItem.OriginalName = groupItem.GroupItem.GroupName;
                        groupItem.GroupId = entry.Id;
                        // Dictionary.Add throws on a repeated Self key; the outer catch turns that
                        // into the login-retry exception.
                        _groupList.Add(entry.Self, groupItem);

                        string metaName = GetKeyName(entry);
                        // Stays cached so memberships can resolve it, but is kept out of
                        // lstCurrentUid and the metadata, so it is not offered as a syncable
                        // group.
                        if (metaName == groupDefaultName)
                        {
                            groupdefaultId = entry.Id;
                            continue;
                        }

                        string entrySelf = entry.Self;
                        lstCurrentUid.Add(entrySelf);

                        // The metadata Uri holds the group name, so a differing name means the
                        // group was renamed on Google and is marked updated with the current time.
                        if (!dicMetaData.ContainsKey(entrySelf))
                        {
                            setInsertMeta_Group(entrySelf, metaName, entry.Updated);
                        }
                        else if (((ItemGroupMetadata)dicMetaData[entrySelf]).Uri != metaName)
                        {
                            setUpdateMeta(SYNC_TABLES.Group, entrySelf, DateTime.Now, true);
                        }
                        iCurrent += 1;
                        callProgressEvent(iCurrent, iTotal, iSequence);
                    }
                }
            }
            catch (Exception exc)
            {
                DebugLog(exc.ToString());
                // Any failure in the group scan, not only a login problem, is reported with the
                // login-retry message.
                throw new Exception(Kies.Locale.Resources.Res.MSG_WebSyncLoginConnectFailRetry);
            }

            // Receives null when the group feed had no results.
            setDeleteMeta(SYNC_TABLES.Group, lstCurrentUid);

            DebugLog("<===========end group list.");

            SetLastProcessMethodInfo("End : FindLocalChange_forGroup");
        }

        /// <summary>
        /// For each Suid that was manually merged in the first custom sync, gives its metadata a
        /// fresh change version and the Google update time, then empties that list so the forcing
        /// happens once.
        /// </summary>
        void FindLocalChangesManualMerge(int iSequence)
        {
            SetLastProcessMethodInfo("Begin : FindLocalChangesManualMerge");

            ulong tickcount = _tickCount;

            bool isHave = false;
            ItemMetadata meta = null;

            #region Custom Force Sync

            //manualmerge 되었을 경우 강제로 sync 진행
            foreach (string suid in lstFirstCustomSyncSuid)
            {
                isHave = metadataStore.TryGetItem(suid, out meta);
                if (isHave)
                {
                    Contact googleContact = FindContact(suid);
                    if (googleContact != null && googleContact.ContactEntry != null)
                    {
                        // Replica key 0 with the current tick count is what lets the framework
                        // treat the item as changed in this pass; LastWriteTimeUtc follows the
                        // Google entry.
                        meta.ChangeVersion = new SyncVersion(0, tickcount);
                        meta.LastWriteTimeUtc = googleContact.ContactEntry.Updated;
                        metadataStore.SetItemInfo(meta);
                    }
                }
            }

            //clear
            lstFirstCustomSyncSuid.Clear();
            #endregion

            SetLastProcessMethodInfo("End : FindLocalChangesManualMerge");
        }
        /// <summary>
        /// Returns the current Google contact, converted to a PhonebookItem, wrapped with the
        /// metadata's matching keys and the previously stored item data. The result is null for a
        /// missing or non-contact item, or when the contact is no longer on Google.
        /// </summary>
        public override object LoadChangeData_forContact(ItemMetadata item)
        {
            SetLastProcessMethodInfo("Begin : LoadChangeData_forContact");

            if (item == null)
                return null;

            if (!(item is ItemContactMetadata))
                return null;

            ItemContactMetadata cmeta = item as ItemContactMetadata;
            Contact entry = FindContact(item.Suid);
            if (entry == null)
                return null;

            PhonebookItem sourceItem = targetContact2kies(entry);
            // The key fields come from the metadata, not from the fresh entry, so the receiver
            // matches on the values recorded at scan time.
            TransferContactMechanism changedData = new TransferContactMechanism(sourceItem, cmeta.Uri, cmeta.MobileNumberUri, cmeta.EmailAddressUri, cmeta.MessengerAddressUri);

            changedData.OldItemData = cmeta.ItemOldData;

            SetLastProcessMethodInfo("End : LoadChangeData_forContact");
            return changedData;
        }


        /// <summary>
        /// Like the contact version, but it also stores the converted group and its name back into
        /// the metadata and saves it before returning the transfer object.
        /// </summary>
        public override object LoadChangeData_forGroup(ItemMetadata item)
        {
            SetLastProcessMethodInfo("Begin : LoadChangeData_forGroup");

            if (item == null)
                return null;

            if (!(item is ItemGroupMetadata))
                return null;

            ItemGroupMetadata gmeta = item as ItemGroupMetadata;

            Group googleGroup = FindGroup(item.Suid);
            if (googleGroup == null)
                return null;

            PhoneBookGroupItem sourceItem = targetGroup2kies(googleGroup);

            // Uri is kept equal to the group name, which is what FindLocalChange_forGroup compares
            // to detect renames.
            gmeta.ItemOldData = sourceItem;
            gmeta.Uri = sourceItem.GroupName;
            metadataStore.SetItemInfo(item);

            TransferGroupMechanism changedData = new TransferGroupMechanism(sourceItem, sourceItem.GroupName);
            changedData.OldItemData = sourceItem;

            SetLastProcessMethodInfo("End : LoadChangeData_forGroup");
            return changedData;
        }


        /// <summary>
        /// Writes one incoming change to Google. Merge requests combine the incoming item into the
        /// existing contact; create or update requests insert or modify; tombstones delete. The
        /// metadata Suid, write time and old data are updated to match the server result, and
        /// failures throw the SYN_ERR_CannotUse message.
        /// </summary>
        public override void ApplyChangeData_forContact(SaveChangeAction saveAction, ItemChange change, ItemMetadata item, SaveChangeContext saveChangeContext)
        {
            if (item == null)
                return;

            if (!(item is ItemContactMetadata))
                return;

            SetLastProcessMethodInfo("Begin : ApplyChangeData_forContact");

            TransferContactMechanism transferMachanism = saveChangeContext.ChangeData as TransferContactMechanism;

            // Marks the metadata as mapped to a Google entry before any branch runs.
            item.MappedItem = true;

            // duplicate
            if (saveAction == SaveChangeAction.UpdateVersionAndMergeData)
            {
                // Merge path for a duplicate found during first sync: the Google contact is
                // fetched and the incoming fields are merged into its converted copy.
                Contact googleContact = FindContact(item.Suid);
                PhonebookItem sourceItem = targetContact2kies(googleContact);

                Dictionary<string, string> mergeData = null;
                // Without a transfer object, no merge data is built and nothing is written.
                if (transferMachanism != null)
                    mergeData = PhonebookSyncHelper.GetMergeItemSource2Target(PhonebookSyncHelper.GetDataDictionary(transferMachanism.Contact), PhonebookSyncHelper.GetDataDictionary(sourceItem));

                // When the contact is missing or there is nothing to merge, control falls through
                // to the end with no counter change.
                if (googleContact != null && mergeData != null)
                {
                    SyncHelper.GetPhonebookItemFromDiffDic(mergeData, sourceItem);
                    // The Suid stays the same here, because an existing contact is modified in
                    // place.
                    Contact modifyEntry = modifyContact(item.Suid, sourceItem);
                    if (modifyEntry == null)
                    {
                        SetLastProcessMethodInfo("End : ApplyChangeData_forContact");
                        throw new Exception("Res.SYN_ERR_CannotUse");
                    }

                    (item as ItemContactMetadata).LastWriteTimeUtc = modifyEntry.Updated;
                    (item as ItemContactMetadata).ItemOldData = targetContact2kies(modifyEntry);
                    AddedCount++;
                    SetLastProcessMethodInfo("End : ApplyChangeData_forContact");
                    return;
                }
            }
            else
            {
                // 0/3 :  Create/Update
                if (change.ChangeKind != ChangeKind.Deleted && saveAction != SaveChangeAction.UpdateVersionOnly && !item.IsTombstone || change.ChangeKind == ChangeKind.Update && saveAction == SaveChangeAction.Create && item.IsTombstone)
                {
                    // Reached for non-deleted changes that are not version-only on live items, or
                    // for an update arriving as Create on a tombstoned item, which revives it (the
                    // && pairs bind before the ||).
                    DebugLog("Applying changes..");
                    // The item is live again before any write, so a revived tombstone is written
                    // as a normal contact.
                    item.IsTombstone = false;
                    PhonebookItem sourceItem = transferMachanism.Contact;
                    Contact googleContact = FindContact(item.Suid);

                    // Insert New Contact
                    if (googleContact == null)
                    {
                        // No Google entry under the Suid means the contact is new, or was deleted
                        // on Google, and it is inserted.
                        googleContact = insertContact(sourceItem);
                        AddedCount++;
                    }
                    else
                    {
                        // Change or Converting New Contact
                        googleContact = modifyContact(item.Suid, sourceItem);
                        UpdatedCount++;
                    }

                    // Insert and modify return null on any failure, which ends the change with an
                    // exception.
                    if (googleContact == null)
                    {
                        SetLastProcessMethodInfo("End : ApplyChangeData_forContact");
                        throw new Exception("Res.SYN_ERR_CannotUse");
                    }
                    // The Suid is replaced with the Self URI of the returned entry, so an inserted
                    // contact is found under its new Google address from now on.
                    item.LastWriteTimeUtc = googleContact.Updated;
                    item.Suid = googleContact.Self;
                    (item as ItemContactMetadata).ItemOldData = targetContact2kies(googleContact);
                    DebugLog("END");
                }

                // Delete
                else if (item.IsTombstone)
                {
                    // Covers tombstones not caught above; in batch mode deleteContact only queues
                    // the delete and reports success.
                    if (!deleteContact(item.Suid))
                        throw new Exception("Res.SYN_ERR_CannotUse");

                    DeletedCount++;
                }
            }
            SetLastProcessMethodInfo("End : ApplyChangeData_forContact");
        }

        /// <summary>
        /// Group counterpart of ApplyChangeData_forContact: inserts, renames or deletes a Google
        /// group, and on delete first moves its contacts out. Merge requests return early without
        /// changes. Failures throw SYN_ERR_CannotUse.
        /// </summary>
        public override void ApplyChangeData_forGroup(SaveChangeAction saveAction, ItemChange change, ItemMetadata item, SaveChangeContext saveChangeContext)
        {
            if (item == null)
                return;

            if (!(item is ItemGroupMetadata))
                return;

            SetLastProcessMethodInfo("Begin : ApplyChangeData_forGroup");

            TransferGroupMechanism transferMachanism = saveChangeContext.ChangeData as TransferGroupMechanism;

            item.MappedItem = true;

            // A merge leaves the Google group as it is; CheckDuplicate_forGroup already mapped the
            // metadata to it.
            if (saveAction == SaveChangeAction.UpdateVersionAndMergeData)
                return;

            // 0/3 :  Create/Update    
            if (change.ChangeKind != ChangeKind.Deleted && saveAction != SaveChangeAction.UpdateVersionOnly && !item.IsTombstone || change.ChangeKind == ChangeKind.Update && saveAction == SaveChangeAction.Create && item.IsTombstone)
            {
                DebugLog("Applying changes..");
                item.IsTombstone = false;
                // Taken from ItemData and cast, so a transfer object without a group item fails at
                // the name check below.
                PhoneBookGroupItem sourceItem = transferMachanism.ItemData as PhoneBookGroupItem;

                Group googleGroup = FindGroup(item.Suid);
                if (googleGroup == null)
                {
                    // A blank or all-space name cannot become a Google group, so the change is
                    // counted as added and skipped, leaving the metadata Suid unchanged.
                    if (String.IsNullOrEmpty(sourceItem.GroupName.Trim()))
                    {
                        AddedCount++;
                        DebugLog("Group Name is Empty(or Space)->Skipped.:");
                        SetLastProcessMethodInfo("End : ApplyChangeData_forGroup");
                        return;

                    }
                    // validGroupName inside kiesGroup2target may truncate the name or add "(n)",
                    // so the created group's title can differ from sourceItem.GroupName.
                    googleGroup = insertGroup(sourceItem);
                    AddedCount++;
                }
                else
                {
                    // modifyGroup returns the unchanged group for system groups, which counts as a
                    // successful update.
                    googleGroup = modifyGroup(item.Suid, sourceItem);
                    UpdatedCount++;
                }

                if (googleGroup == null)
                {
                    SetLastProcessMethodInfo("Begin : ApplyChangeData_forGroup");
                    throw new Exception("Res.SYN_ERR_CannotUse");
                }

                // The metadata takes the server's title and time; Uri is the name compared by the
                // next group scan.
                item.LastWriteTimeUtc = googleGroup.Updated;
                item.Suid = googleGroup.Self;
                (item as ItemGroupMetadata).Uri = googleGroup.Title;
                (item as ItemGroupMetadata).ItemOldData = targetGroup2kies(googleGroup);
                DebugLog("END");
            }

            // Delete
            else if (item.IsTombstone)
            {
                #region Delete Group -> Update Contact
                // Before deleting the group, each of its contacts loses its membership, and
                // contacts left with no group are put into the default group.
                Group googleGroup = FindGroup(item.Suid);
                Feed<Contact> groupContactList = googleGroup != null ? FindGroupContacts(googleGroup) : null;
                if (groupContactList != null)
                {
                    try
                    {
                        DebugLog(String.Format("Group[{0}] has Contact Count = {1:d}", googleGroup.Title, groupContactList.TotalResults));

                        foreach (Contact contact in groupContactList.Entries)
                        {
                            if (contact != null && contact.ContactEntry != null && contact.ContactEntry.GroupMembership != null)
                            {
                                DebugLog(String.Format("Group[{0}] Contact Name = {1}", googleGroup.Title, contact.Name));


                                bool isModify = false;
                                ExtensionCollection<GroupMembership> contactGroupMems = contact.ContactEntry.GroupMembership;
                                // .List will not update the wrapper section but the extendscollection will.				
                                List<GroupMembership> itemToRemove = new List<GroupMembership>();
                                // Memberships are matched against the group's Self URI (item.Suid)
                                // and only the first match is taken.
                                foreach (GroupMembership aux in contact.ContactEntry.GroupMembership)
                                {
                                    if (aux.HRef == item.Suid)
                                    {
                                        itemToRemove.Add(aux);
                                        break;
                                    }
                                }

                                // Removal runs after the scan so the membership collection is not
                                // changed while it is being enumerated.
                                foreach (GroupMembership aux in itemToRemove)
                                {
                                    contact.ContactEntry.GroupMembership.Remove(aux);
                                    isModify = true;
                                }

                                if (isModify == true)
                                {
                                    // Only contacts left with no membership are saved here, after
                                    // being given the default group.
                                    if (contact.ContactEntry.GroupMembership.Count == 0)
                                    {
                                        GroupMembership groupMem = new GroupMembership();
                                        groupMem.HRef = groupdefaultId;
                                        contact.ContactEntry.GroupMembership.Add(groupMem);
                                        modifyContact(contact);
                                        DebugLog(String.Format("update contact='{0}' unassigned group for deleted group..", GetKeyName(googleGroup)));
                                    }
                                }
                            }
                        }

                    }
                    catch (Exception exc)
                    {
                        // Membership cleanup errors are logged and the group delete still goes
                        // ahead.
                        DebugLog(exc.ToString());
                    }
                }
                #endregion

                // Returns true for a system group or one already gone from Google, so only a
                // failed delete call throws.
                if (!deleteGroup(item.Suid))
                {
                    SetLastProcessMethodInfo("End : ApplyChangeData_forGroup");
                    throw new Exception("Res.SYN_ERR_CannotUse");
                }
                DeletedCount++;
            }
            SetLastProcessMethodInfo("End : ApplyChangeData_forGroup");
        }

        /// <summary>
        /// First-sync duplicate check for a contact: finds existing metadata with the same name,
        /// phone, email or messenger keys, re-maps the incoming metadata onto that Google contact,
        /// and reports how the two differ. Example: no field differences give TotallySame,
        /// mergeable differences give SameCanMerge, and a null merge result gives SameButConflict.
        /// </summary>
        public override FirstSyncDuplicateState CheckDuplicate_forContact(ref ItemMetadata item, object sourceItem, out object targetItem)
        {
            SetLastProcessMethodInfo("Begin : CheckDuplicate_forContact");

            ItemContactMetadata cmeta = item as ItemContactMetadata;
            PhonebookItem pitem = sourceItem as PhonebookItem;
            targetItem = null;

            // Metadata already holding this ItemId was mapped earlier, so no duplicate search is
            // needed.
            if (metadataStore.Has(cmeta.ItemId))
                return FirstSyncDuplicateState.NoDuplicate;

            ItemMetadata targetMeta;
            // Returns false when no match on the keys exists under the phonebook settings, which
            // leads to NoDuplicate at the end.
            if (metadataStore.TryGetDuplicateItem(cmeta.Uri, cmeta.MobileNumberUri, cmeta.EmailAddressUri, cmeta.MessengerAddressUri, out targetMeta, _pbSettingInfo))
            {
                if (targetMeta == null)
                    return FirstSyncDuplicateState.NoDuplicate;

                // The stored old data is refreshed from Google when the contact still exists, so
                // the diff below uses current values.
                Contact googleContact = FindContact(targetMeta.Suid);

                if (googleContact != null)
                {
                    (targetMeta as ItemContactMetadata).ItemOldData = targetContact2kies(googleContact);
                }

                Dictionary<string, string> diffDic = null;


                // With no incoming item or no old data, diffDic stays null and the merge
                // comparison below decides the result.
                if (pitem != null && (targetMeta as ItemContactMetadata).ItemOldData != null)
                {
                    diffDic = PhonebookSyncHelper.GetDataDiff(PhonebookSyncHelper.GetDataDictionary((targetMeta as ItemContactMetadata).ItemOldData)
                                                           , PhonebookSyncHelper.GetDataDictionary(pitem));
                }

                // The incoming metadata takes over the target's Suid, time and hash, and
                // ChangeItemInfo swaps it in for the target row.
                cmeta.Suid = targetMeta.Suid;
                cmeta.LastWriteTimeUtc = targetMeta.LastWriteTimeUtc;
                cmeta.Hash = targetMeta.Hash;
                cmeta.MappedItem = true;

                cmeta.ItemOldData = ((ItemContactMetadata)targetMeta).ItemOldData;
                metadataStore.ChangeItemInfo(targetMeta, cmeta);
                AddedCount++;

                DebugLog(String.Format("Merged {0} {1} {2} {3}", cmeta.ItemId.ToString(), cmeta.Suid, cmeta.ChangeVersion.ToString(), cmeta.Uri));

                // An empty diff means every field matches, so nothing needs merging.
                if (diffDic != null && diffDic.Count == 0)
                {
                    return FirstSyncDuplicateState.TotallySame;
                }
                else
                {
                    // The contact is fetched again by the adopted Suid to produce targetItem for
                    // the caller.
                    Contact googleContact1 = FindContact(cmeta.Suid);

                    PhonebookItem targetItem_tmp = targetContact2kies(googleContact1);

                    targetItem = targetItem_tmp;

                    Dictionary<string, string> mergeDic = null;
                    mergeDic = PhonebookSyncHelper.GetMergeItemSource2Target(PhonebookSyncHelper.GetDataDictionary(pitem), PhonebookSyncHelper.GetDataDictionary(targetItem_tmp));


                    // A null merge result is a conflict, a non-empty one lists fields that can be
                    // merged, and an empty one means nothing to merge.
                    if (mergeDic == null)
                        return FirstSyncDuplicateState.SameButConflict;
                    else if (mergeDic.Count > 0)
                        return FirstSyncDuplicateState.SameCanMerge;
                    else
                        return FirstSyncDuplicateState.NoItemMerge;
                }
            }
            SetLastProcessMethodInfo("End : CheckDuplicate_forContact");
            return FirstSyncDuplicateState.NoDuplicate;
        }

        /// <summary>
        /// First-sync duplicate check for a group: a group name equal to an existing metadata name
        /// adopts that row's Suid and data. Any match is reported as TotallySame, since the name is
        /// the whole comparison.
        /// </summary>
        public override FirstSyncDuplicateState CheckDuplicate_forGroup(ref ItemMetadata item, object sourceItem, out object targetItem)
        {
            SetLastProcessMethodInfo("Begin : CheckDuplicate_forGroup");

            ItemGroupMetadata gmeta = item as ItemGroupMetadata;

            targetItem = null;

            if (metadataStore.Has(gmeta.ItemId))
                return FirstSyncDuplicateState.NoDuplicate;

            ItemMetadata targetMeta;
            // An empty name never matches, so unnamed groups are not merged with each other.
            if (gmeta.Uri.Length > 0 && metadataStore.TryGetDuplicateItem(gmeta.Uri, out targetMeta))
            {
                if (targetMeta == null)
                    return FirstSyncDuplicateState.NoDuplicate;

                Group googleGroup = FindGroup(targetMeta.Suid);
                if (googleGroup != null)
                {
                    (targetMeta as ItemGroupMetadata).ItemOldData = targetGroup2kies(googleGroup);
                }

                gmeta.Suid = targetMeta.Suid;
                gmeta.LastWriteTimeUtc = targetMeta.LastWriteTimeUtc;
                gmeta.Hash = targetMeta.Hash;
                gmeta.MappedItem = true;
                gmeta.ItemOldData = ((ItemGroupMetadata)targetMeta).ItemOldData;

                metadataStore.ChangeItemInfo(targetMeta, gmeta);
                AddedCount++;

                DebugLog(String.Format("Merged {0} {1} {2} {3}", gmeta.ItemId.ToString(), gmeta.Suid, gmeta.ChangeVersion.ToString(), gmeta.Uri));
                return FirstSyncDuplicateState.TotallySame;
            }
            SetLastProcessMethodInfo("End : CheckDuplicate_forGroup");
            return FirstSyncDuplicateState.NoDuplicate;
        }

        /// <summary>
        /// Turns null into "" so string comparisons and Length checks on mapped fields do not need
        /// null checks.
        /// </summary>
        protected string checkNullString(string value)
        {
            if (string.IsNullOrEmpty(value))
                return "";
            return value;
        }

        /// <summary>
        /// Builds the name key used in contact metadata: the profile-formatted family and given
        /// names first, then full name, nickname and maiden name, returning the first non-empty
        /// one, or "" when all are empty.
        /// </summary>
        private string GetKeyName(Contact contact)
        {
            if (contact == null)
                return string.Empty;

            if (contact.ContactEntry == null)
                return string.Empty;

            if (contact.ContactEntry.Name == null)
                return string.Empty;

            ContactEntry googleEntry = contact.ContactEntry;

            string retString = SyncHelper.MakeMataDataName(googleEntry.Name.FamilyName, googleEntry.Name.GivenName, _pbProfile);

            if (retString.Length > 0)
                return retString;

            retString = checkNullString(googleEntry.Name.FullName);

            if (retString.Length > 0)
                return retString;

            retString = checkNullString(googleEntry.Nickname);

            if (retString.Length > 0)
                return retString;

            retString = checkNullString(googleEntry.MaidenName);

            if (retString.Length > 0)
                return retString;

            return string.Empty;
        }

        /// <summary>
        /// Returns the first non-empty phone number in entry order, used as the phone key in
        /// metadata.
        /// </summary>
        private string GetKeyPhoneNumber(ContactEntry entry)
        {
            if (entry == null)
                return string.Empty;

            if (entry.Phonenumbers == null)
                return string.Empty;

            if (entry.Phonenumbers.Count == 0)
                return string.Empty;

            foreach (var item in entry.Phonenumbers)
            {
                if (!string.IsNullOrEmpty(item.Value))
                    return item.Value;
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the email key, preferring home, then work, then other. Example: [work a, home b]
        /// gives b. Addresses with no Rel map to custom and are never chosen; unknown Rels count as
        /// other.
        /// </summary>
        private string GetKeyEmailAddress(ContactEntry entry)
        {
            if (entry == null)
                return string.Empty;

            if (entry.Emails == null)
                return string.Empty;

            if (entry.Emails.Count == 0)
                return string.Empty;

            string[] emails = new string[3];
            foreach (var item in entry.Emails)
            {
                if (string.IsNullOrEmpty(item.Address)) continue;

                string rel = item.Address;
                CommonTypeElement.TYPE type = normalType_GoogleToPhonebook(item.Rel);

                if (type == CommonTypeElement.TYPE.TYPE_HOME && string.IsNullOrEmpty(emails[0]))
                    emails[0] = item.Address;
                if (type == CommonTypeElement.TYPE.TYPE_WORK && string.IsNullOrEmpty(emails[1]))
                    emails[1] = item.Address;
                if (type == CommonTypeElement.TYPE.TYPE_OTHER && string.IsNullOrEmpty(emails[2]))
                    emails[2] = item.Address;
            }

            // Slots are checked in home, work, other order and the first filled one wins.
            for (int i = 0; i < emails.Length; i++)
            {
                if (!string.IsNullOrEmpty(emails[i]))
                    return emails[i];
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the first non-empty IM address, used as the messenger key in metadata.
        /// </summary>
        private string GetKeyMessengerAddress(ContactEntry entry)
        {
            if (entry == null)
                return string.Empty;

            if (entry.IMs == null)
                return string.Empty;

            if (entry.IMs.Count == 0)
                return string.Empty;

            foreach (var item in entry.IMs)
            {
                if (!String.IsNullOrEmpty(item.Address))
                    return item.Address;
            }

            return String.Empty;
        }


        /// <summary>
        /// A system group is named by its SystemGroup value, a normal group by its title; this is
        /// the name compared with "Contacts" and stored as the metadata Uri.
        /// </summary>
        private string GetKeyName(Group group)
        {
            if (group == null)
                return string.Empty;

            string retname = "";
            if (IsSystemGroup(group) == false)
            {
                if (group.GroupEntry != null)
                    retname = checkNullString(group.Title);
            }
            else
                retname = getSystemGroupName(group);

            return retname;
        }

        /// <summary>
        /// A group counts as a system group when its SystemGroup value is non-empty.
        /// </summary>
        private bool IsSystemGroup(Group group)
        {
            if (group == null)
                return false;

            if (group.GroupEntry == null)
                return false;

            if (!String.IsNullOrEmpty(group.SystemGroup))
                return true;

            return false;
        }
        private string getSystemGroupName(Group group)
        {
            if (group == null)
                return string.Empty;
            if (group.GroupEntry == null)
                return string.Empty;
            if (!String.IsNullOrEmpty(group.SystemGroup))
            {
                string groupStr = group.SystemGroup;
                return groupStr;
            }

            return string.Empty;
        }

        /// <summary>
        /// Converts a Google group to a PhoneBookGroupItem with a new RecordID. The name comes from
        /// the same rule as GetKeyName(Group); a non-Group argument returns null.
        /// </summary>
        public override PhoneBookGroupItem targetGroup2kies(object obj)
        {
            Group googleGroup = obj as Group;
            PhoneBookGroupItem item = new PhoneBookGroupItem();

            if (googleGroup == null)
                return null;

            // Each call advances group_recordid, including repeat conversions of the same group.
            item.RecordID = group_recordid++;
            if (IsSystemGroup(googleGroup) == false)
            {
                if (googleGroup.GroupEntry != null)
                {
                    item.GroupName = checkNullString(googleGroup.Title);
                    item.DisplayGroupName = checkNullString(googleGroup.Title);
                }
            }
            else
            {
                string groupStr = getSystemGroupName(googleGroup);
                item.GroupName = checkNullString(groupStr);
                item.DisplayGroupName = checkNullString(groupStr);
            }

            return item;
        }

        /// <summary>
        /// Returns the value of the first relation with the given Rel and a non-empty value, or ""
        /// when there is none.
        /// </summary>
        protected string relation_GoogleToPhonebook(ExtensionCollection<Relation> members, string type)
        {
            foreach (Relation aux in members)
            {
                if (!string.IsNullOrEmpty(aux.Value))
                {
                    if (aux.Rel == type)
                        return checkNullString(aux.Value);
                }
            }
            return "";
        }

        /// <summary>
        /// Maps a Google phone number to the device type. With a Rel, it is looked up below; with
        /// only a label, the type is custom, except a label spelling TYPE_SATELLITE, which restores
        /// satellite.
        /// </summary>
        protected TelNumbers.TEL_TYPE telType_GoogleToPhonebook(PhoneNumber tel)
        {
            // Pairs with telType_PhonebookToGoogle, which writes satellite as a Rel-less number
            // labelled "TYPE_SATELLITE", so satellite numbers come back with their type.
            if ((tel.Rel == null) && (!string.IsNullOrEmpty(tel.Label)) && (tel.Label == TelNumbers.TEL_TYPE.TYPE_SATELLITE.ToString()))
                return TelNumbers.TEL_TYPE.TYPE_SATELLITE;

            if (string.IsNullOrEmpty(tel.Rel) && !string.IsNullOrEmpty(tel.Label))
                return TelNumbers.TEL_TYPE.TYPE_CUSTOM;

            // The mapping is not symmetric in every case: "#other_fax" becomes TYPE_WORK_FAX,
            // "#main" becomes TYPE_MMS, and general, internal-extension, netmeeting and unknown
            // Rels all become TYPE_OTHER_custom.
            switch (tel.Rel)
            {
                case "http://schemas.google.com/g/2005#assistant":
                    return TelNumbers.TEL_TYPE.TYPE_ASSISTANT;
                case "http://schemas.google.com/g/2005#callback":
                    return TelNumbers.TEL_TYPE.TYPE_CALLBACK;
                case "http://schemas.google.com/g/2005#car":
                    return TelNumbers.TEL_TYPE.TYPE_CAR;
                case "http://schemas.google.com/g/2005#company_main":
                    return TelNumbers.TEL_TYPE.TYPE_COMPANY_MAIN;
                case "http://schemas.google.com/g/2005#fax":
                    return TelNumbers.TEL_TYPE.TYPE_FAX;
                case "http://schemas.google.com/g/2005#home":
                    return TelNumbers.TEL_TYPE.TYPE_HOME;
                case "http://schemas.google.com/g/2005#home_fax":
                    return TelNumbers.TEL_TYPE.TYPE_HOME_FAX;
                case "http://schemas.google.com/g/2005#isdn":
                    return TelNumbers.TEL_TYPE.TYPE_ISDN;
                case "http://schemas.google.com/g/2005#main":
                    return TelNumbers.TEL_TYPE.TYPE_MMS;
                case "http://schemas.google.com/g/2005#mobile":
                    return TelNumbers.TEL_TYPE.TYPE_MOBILE;
                case "http://schemas.google.com/g/2005#other":
                    return TelNumbers.TEL_TYPE.TYPE_OTHER_custom;
                case "http://schemas.google.com/g/2005#other_fax":
                    return TelNumbers.TEL_TYPE.TYPE_WORK_FAX;
                case "http://schemas.google.com/g/2005#pager":
                    return TelNumbers.TEL_TYPE.TYPE_PAGER;
                case "http://schemas.google.com/g/2005#radio":
                    return TelNumbers.TEL_TYPE.TYPE_RADIO;
                case "http://schemas.google.com/g/2005#satellite":
                    return TelNumbers.TEL_TYPE.TYPE_SATELLITE;
                case "http://schemas.google.com/g/2005#telex":
                    return TelNumbers.TEL_TYPE.TYPE_TELEX;
                case "http://schemas.google.com/g/2005#tty_tdd":
                    return TelNumbers.TEL_TYPE.TYPE_TTY_TDD;
                case "http://schemas.google.com/g/2005#voip":
                    return TelNumbers.TEL_TYPE.TYPE_VIOCE_IP;
                case "http://schemas.google.com/g/2005#work":
                    return TelNumbers.TEL_TYPE.TYPE_WORK;
                case "http://schemas.google.com/g/2005#work_fax":
                    return TelNumbers.TEL_TYPE.TYPE_WORK_FAX;
                case "http://schemas.google.com/g/2005#work_mobile":
                    return TelNumbers.TEL_TYPE.TYPE_WORK_MOBILE;
                case "http://schemas.google.com/g/2005#work_pager":
                    return TelNumbers.TEL_TYPE.TYPE_WORK_PAGER;
                case "http://schemas.google.com/g/2005#general":
                    return TelNumbers.TEL_TYPE.TYPE_OTHER_custom;
                case "http://schemas.google.com/g/2005#internal-extension":
                    return TelNumbers.TEL_TYPE.TYPE_OTHER_custom;
                case "http://schemas.google.com/g/2005#netmeeting":
                    return TelNumbers.TEL_TYPE.TYPE_OTHER_custom;
                default:
                    return TelNumbers.TEL_TYPE.TYPE_OTHER_custom;
            }
        }

        /// <summary>
        /// Strips hyphens and spaces, e.g. "12-34 56" becomes "123456"; a null argument throws.
        /// </summary>
        protected string NomalizeTelephoneNumber(string sTelNumber)
        {
            string strNomalizedString = string.Empty;

            strNomalizedString = sTelNumber.Replace("-", "");
            strNomalizedString = strNomalizedString.Replace(" ", "");
            return strNomalizedString;
        }

        /// <summary>
        /// Website Rels are plain words rather than schema URIs. Example: "home-page" maps to home,
        /// "ftp" to other, an empty Rel to custom and an unknown word to none.
        /// </summary>
        protected CommonTypeElement.TYPE urlType_GoogleToPhonebook(string rel)
        {
            if (String.IsNullOrEmpty(rel))
                return CommonTypeElement.TYPE.TYPE_CUSTOM;

            if (rel == "home")
                return CommonTypeElement.TYPE.TYPE_HOME;
            else if (rel == "work")
                return CommonTypeElement.TYPE.TYPE_WORK;
            else if (rel == "home-page")
                return CommonTypeElement.TYPE.TYPE_HOME;
            else if (rel == "blog")
                return CommonTypeElement.TYPE.TYPE_BLOG;
            else if (rel == "profile")
                return CommonTypeElement.TYPE.TYPE_PROFILE;
            else if (rel == "ftp")
                return CommonTypeElement.TYPE.TYPE_OTHER;
            else if (rel == "other")
                return CommonTypeElement.TYPE.TYPE_OTHER;
            else return CommonTypeElement.TYPE.TYPE_NONE;
        }
        /// <summary>
        /// Used for email, address and IM Rels: empty gives custom, the three known schema Rels
        /// give home, work and other, and anything else gives other.
        /// </summary>
        protected CommonTypeElement.TYPE normalType_GoogleToPhonebook(string rel)
        {
            if (String.IsNullOrEmpty(rel))
                return CommonTypeElement.TYPE.TYPE_CUSTOM;

            switch (rel)
            {
                case "http://schemas.google.com/g/2005#home":
                    return CommonTypeElement.TYPE.TYPE_HOME;
                case "http://schemas.google.com/g/2005#work":
                    return CommonTypeElement.TYPE.TYPE_WORK;
                case "http://schemas.google.com/g/2005#other":
                    return CommonTypeElement.TYPE.TYPE_OTHER;
            }

            return CommonTypeElement.TYPE.TYPE_OTHER;
        }

        /// <summary>
        /// Wraps a label as "Custom(label)", e.g. "Gym" gives "Custom(Gym)" and "" gives
        /// "Custom(Custom)"; null stays null. customType_GetValue reverses this.
        /// </summary>
        protected string customType_TypeValue(string text)
        {
            if (text == null)
                return null;

            if (String.IsNullOrEmpty(text))
                text = "Custom";

            return "Custom(" + text + ")";
        }

        /// <summary>
        /// Maps an IM protocol: empty or non-URI values such as a plain protocol name are custom,
        /// the known schema URIs map to their types, and any other URI is other.
        /// </summary>
        protected CommonTypeElement.TYPE messengerType_GoogleToPhonebook(string rel)
        {
            if (String.IsNullOrEmpty(rel))
                return CommonTypeElement.TYPE.TYPE_CUSTOM;

            if (rel.IndexOf("http://") == -1)
                return CommonTypeElement.TYPE.TYPE_CUSTOM;

            switch (rel)
            {
                case "http://schemas.google.com/g/2005#GOOGLE_TALK":
                    return CommonTypeElement.TYPE.TYPE_TALK;
                case "http://schemas.google.com/g/2005#AIM":
                    return CommonTypeElement.TYPE.TYPE_AIM;
                case "http://schemas.google.com/g/2005#YAHOO":
                    return CommonTypeElement.TYPE.TYPE_YAHOO;
                case "http://schemas.google.com/g/2005#SKYPE":
                    return CommonTypeElement.TYPE.TYPE_SKYPE;
                case "http://schemas.google.com/g/2005#QQ":
                    return CommonTypeElement.TYPE.TYPE_QQ;
                case "http://schemas.google.com/g/2005#MSN":
                    return CommonTypeElement.TYPE.TYPE_MSN;
                case "http://schemas.google.com/g/2005#ICQ":
                    return CommonTypeElement.TYPE.TYPE_ICQ;
                case "http://schemas.google.com/g/2005#JABBER":
                    return CommonTypeElement.TYPE.TYPE_JABBER;
            }
            return CommonTypeElement.TYPE.TYPE_OTHER;
        }

        /// <summary>
        /// Converts a Google contact into a PhonebookItem with a new RecordID: group memberships
        /// through the cache, names, relations, photo, numbers, URLs, addresses, IMs, dates,
        /// companies, emails, memo and the user-defined fields. Lists are capped as they are
        /// filled, and the result is finally passed through the profile's ConvertValidTargetItem.
        /// </summary>
        public override PhonebookItem targetContact2kies(object obj)
        {
            Contact contact = obj as Contact;
            DebugLog(String.Format("kiesGroup2target entry.Name='{0}'", GetKeyName(contact)));

            // The argument has to be a Contact with a ContactEntry; anything else throws here.
            ContactEntry googleEntry = contact.ContactEntry;
            PhonebookItem retItem = new PhonebookItem();

            retItem.RecordID = pb_recordid++;
            if (SupportGroup == true)
            {
                ExtensionCollection<GroupMembership> groupMembers = googleEntry.GroupMembership;
                if (groupMembers != null && groupMembers.Count > 0)
                {
                    string msg = String.Format("SupportGroup : '{0}' - grouplist : ", GetKeyName(contact));

                    foreach (GroupMembership component in groupMembers)
                    {
                        // Deleted memberships and the default "Contacts" group are left out of the
                        // item's groups.
                        if (component.HRef != null && component.Deleted != "true" && component.HRef != groupdefaultId)
                        {
                            if (retItem.Groups == null)
                                retItem.Groups = new List<PhoneBookGroupItem>();

                            // Memberships only resolve when the group cache is filled, so groups
                            // have to be scanned before contacts are converted.
                            PhoneBookGroupItem item = FindGroupItem(component.HRef);

                            if (item != null)
                            {
                                retItem.Groups.Add(item);
                                msg += "'" + item.GroupName + "', ";
                            }
                        }
                    }
                    DebugLog(msg);
                }
            }
            if (googleEntry.Name != null)
            {
                retItem.FirstName = checkNullString(googleEntry.Name.GivenName);
                retItem.LastName = checkNullString(googleEntry.Name.FamilyName);
                retItem.SuffixName = checkNullString(googleEntry.Name.NameSuffix);
                retItem.TitleName = checkNullString(googleEntry.Name.NamePrefix);

                // For a profile with a single name field (first name only), the full name goes
                // into the first name when it differs from the given name, and the other name
                // parts are blanked.
                if (_pbProfile != null && _pbProfile.FirstNameMaxByte > 0 && _pbProfile.LastNameMaxByte == 0 &&
                    _pbProfile.SuffixNameMaxByte == 0 && _pbProfile.TitleNameMaxByte == 0)
                {
                    if (!String.IsNullOrEmpty(googleEntry.Name.FullName) && checkNullString(googleEntry.Name.GivenName) != checkNullString(googleEntry.Name.FullName))
                    {
                        retItem.FirstName = checkNullString(googleEntry.Name.FullName);
                    }
                    retItem.LastName = "";
                    retItem.SuffixName = "";
                    retItem.TitleName = "";
                }

            }
            retItem.NickName = checkNullString(googleEntry.Nickname);

            {
                // A profile without relation entries gets five fixed fields from the matching
                // Rels; otherwise every relation with a value goes into RelationList.
                if (_pbProfile.RelationMaxCount < 1)
                {
                    string[] strType = { "spouse", "child", "manager", "assistant", "partner" };

                    retItem.Spouse = relation_GoogleToPhonebook(googleEntry.Relations, strType[0]);
                    retItem.Children = relation_GoogleToPhonebook(googleEntry.Relations, strType[1]);
                    retItem.Manager = relation_GoogleToPhonebook(googleEntry.Relations, strType[2]);
                    retItem.AssistantName = relation_GoogleToPhonebook(googleEntry.Relations, strType[3]);
                    // The "partner" relation is stored in CustomerID, the field kiesContact2target
                    // reads back as "partner".
                    retItem.CustomerID = relation_GoogleToPhonebook(googleEntry.Relations, strType[4]);
                }
                else
                {
                    foreach (Relation aux in googleEntry.Relations)
                    {
                        if (!string.IsNullOrEmpty(aux.Value))
                        {
                            NormalData temp = new NormalData();
                            switch (aux.Rel)
                            {
                                case "spouse":
                                    {
                                        temp.Type = CommonTypeElement.TYPE.TYPE_SPOUSE;
                                        temp.Value = aux.Value;
                                        retItem.RelationList.Add(temp);
                                    }
                                    break;
                                case "child":
                                    {
                                        temp.Type = CommonTypeElement.TYPE.TYPE_CHILDREN;
                                        temp.Value = aux.Value;
                                        retItem.RelationList.Add(temp);
                                    }
                                    break;
                                case "mother":
                                    {
                                        temp.Type = CommonTypeElement.TYPE.TYPE_MOTHER;
                                        temp.Value = aux.Value;
                                        retItem.RelationList.Add(temp);
                                    }
                                    break;
                                case "father":
                                    {
                                        temp.Type = CommonTypeElement.TYPE.TYPE_FATHER;
                                        temp.Value = aux.Value;
                                        retItem.RelationList.Add(temp);
                                    }
                                    break;
                                case "parent":
                                    {
                                        temp.Type = CommonTypeElement.TYPE.TYPE_PARENT;
                                        temp.Value = aux.Value;
                                        retItem.RelationList.Add(temp);
                                    }
                                    break;
                                case "brother":
                                    {
                                        temp.Type = CommonTypeElement.TYPE.TYPE_BROTHER;
                                        temp.Value = aux.Value;
                                        retItem.RelationList.Add(temp);
                                    }
                                    break;
                                case "sister":
                                    {
                                        temp.Type = CommonTypeElement.TYPE.TYPE_SISTER;
                                        temp.Value = aux.Value;
                                        retItem.RelationList.Add(temp);
                                    }
                                    break;
                                case "friend":
                                    {
                                        temp.Type = CommonTypeElement.TYPE.TYPE_FRIEND;
                                        temp.Value = aux.Value;
                                        retItem.RelationList.Add(temp);
                                    }
                                    break;
                                case "manager":
                                    {
                                        temp.Type = CommonTypeElement.TYPE.TYPE_MANAGER;
                                        temp.Value = aux.Value;
                                        retItem.RelationList.Add(temp);
                                    }
                                    break;
                                case "assistant":
                                    {
                                        temp.Type = CommonTypeElement.TYPE.TYPE_ASSISTANT;
                                        temp.Value = aux.Value;
                                        retItem.RelationList.Add(temp);
                                    }
                                    break;
                                case "partner":
                                    {
                                        temp.Type = CommonTypeElement.TYPE.TYPE_PARTNER;
                                        temp.Value = aux.Value;
                                        retItem.RelationList.Add(temp);
                                    }
                                    break;
                                case "domestic-partner":
                                    {
                                        temp.Type = CommonTypeElement.TYPE.TYPE_DOMESTIC_PARTNER;
                                        temp.Value = aux.Value;
                                        retItem.RelationList.Add(temp);
                                    }
                                    break;
                                case "referred-by":
                                    {
                                        temp.Type = CommonTypeElement.TYPE.TYPE_REFFERED_BY;
                                        temp.Value = aux.Value;
                                        retItem.RelationList.Add(temp);
                                    }
                                    break;
                                case "relative":
                                    {
                                        temp.Type = CommonTypeElement.TYPE.TYPE_RELATIVE;
                                        temp.Value = aux.Value;
                                        retItem.RelationList.Add(temp);
                                    }
                                    break;
                                default:
                                    {
                                        // An unrecognised Rel becomes a custom relation whose type
                                        // string wraps the label, e.g. label "Coach" gives
                                        // "Custom(Coach)".
                                        temp.Type = CommonTypeElement.TYPE.TYPE_CUSTOM;
                                        temp.TypeString = customType_TypeValue(aux.Label);
                                        temp.Value = aux.Value;
                                        retItem.RelationList.Add(temp);
                                    }
                                    break;
                            }
                        }
                    }
                }
                // Downloads the photo synchronously to the Photo folder when it exists and the
                // profile allows photos; the item points at that file.
                string googlePhotoPath = getGooglePhoto(contact, retItem);
                if (!string.IsNullOrEmpty(googlePhotoPath))
                {
                    retItem.Photo_Type = "IMAGE_PHOTO";
                    retItem.ThumbNailPath = googlePhotoPath;

                    DebugLog("googleContact2kiesPhonbookItem getGooglePhoto completed!");
                }

                // Up to 14 phone numbers are taken; empty values are skipped and not counted.
                foreach (PhoneNumber component in googleEntry.Phonenumbers)
                {
                    if (!string.IsNullOrEmpty(component.Value))
                    {
                        TelNumbers telNumData = new TelNumbers();
                        telNumData.Type = telType_GoogleToPhonebook(component);
                        telNumData.TypeString = customType_TypeValue(component.Label);

                        telNumData.Value = component.Value;

                        retItem.TelNum.Add(telNumData);
                    }
                    // The cap check sits outside the value test but counts only added numbers, so
                    // the loop ends right after the 14th one is stored.
                    if (retItem.TelNum.Count == 14)
                        break;
                }

                // Up to 10 URLs, each typed by urlType_GoogleToPhonebook with its label wrapped as
                // a custom type string.
                foreach (Website website in googleEntry.Websites)
                {
                    if (!string.IsNullOrEmpty(website.Href))
                    {
                        NormalData normalData = new NormalData();
                        normalData.Type = urlType_GoogleToPhonebook(website.Rel);
                        normalData.TypeString = customType_TypeValue(website.Label);
                        normalData.Value = website.Href;
                        retItem.Url.Add(normalData);
                    }

                    if (retItem.Url.Count == 10)
                        break;
                }

                // Up to 10 postal addresses that have a formatted address; the structured parts
                // are copied as they are.
                foreach (E.StructuredPostalAddress component in googleEntry.PostalAddresses)
                {
                    if (!string.IsNullOrEmpty(component.FormattedAddress))
                    {
                        Addresses aux = new Addresses();
                        aux.Type = normalType_GoogleToPhonebook(component.Rel);
                        aux.TypeString = customType_TypeValue(component.Label);
                        aux.DomesticType = Addresses.DOMESTIC_TYPE.DOMESTIC;
                        aux.AddrCountry = checkNullString(component.Country);
                        aux.AddrRegion = checkNullString(component.Region);
                        aux.AddrLocality = checkNullString(component.City);
                        aux.AddrStreet = checkNullString(component.Street);
                        aux.AddrPobox = checkNullString(component.Pobox);
                        aux.AddrPostalCode = checkNullString(component.Postcode);
                        string fulladdress = component.FormattedAddress;

                        // Profiles that do not accept line breaks in the extended address get the
                        // formatted address on one line, with each CRLF turned into a space.
                        if (_pbProfile != null && !string.IsNullOrEmpty(fulladdress) && (!_pbProfile.AddressExtendedAcceptReturn)) // google not used.
                            fulladdress = fulladdress.Replace("\r\n", " ");

                        // When the device profile has field 0x50002 and _bSupportOnlyAddrExt is
                        // set, the whole formatted address goes into AddrStreet if the relevant
                        // street fields (0x50030, and 0x50033 when the value is not "DOMESTIC")
                        // are missing or have no positive maxLength.
                        DataFieldInfo dataField = this._deviceProfile.GetFieldInfo(0x50002);

                        if (dataField != null && _bSupportOnlyAddrExt)
                        {
                            if (dataField.value.ToUpperInvariant() == "DOMESTIC")
                            {
                                DataFieldInfo exAddrStreet = this._deviceProfile.GetFieldInfo(0x50030);
                                if (exAddrStreet == null || exAddrStreet.maxLength <= 0)
                                    aux.AddrStreet = checkNullString(fulladdress);
                            }
                            else
                            {
                                DataFieldInfo intlSTREET = this._deviceProfile.GetFieldInfo(0x50033);
                                DataFieldInfo exAddrStreet = this._deviceProfile.GetFieldInfo(0x50030);

                                if (intlSTREET == null || intlSTREET.maxLength <= 0)
                                {
                                    if (exAddrStreet == null || exAddrStreet.maxLength <= 0)
                                        aux.AddrStreet = checkNullString(fulladdress);
                                }

                            }
                        }
                        retItem.Address.Add(aux);

                    }
                    if (retItem.Address.Count == 10)
                        break;
                }

                // Up to 10 IM addresses; only custom protocols get a type string, e.g. protocol
                // "Foo" gives "Custom(Foo)".
                foreach (E.IMAddress it in googleEntry.IMs)
                {
                    if (!string.IsNullOrEmpty(it.Address))
                    {
                        NormalData aux = new NormalData();
                        aux.Type = messengerType_GoogleToPhonebook(it.Protocol);
                        if (aux.Type == CommonTypeElement.TYPE.TYPE_CUSTOM)
                            aux.TypeString = customType_TypeValue(it.Protocol == null ? string.Empty : it.Protocol);
                        aux.Value = it.Address;
                        retItem.Messenger.Add(aux);
                    }
                    if (retItem.Messenger.Count == 10)
                        break;
                }

                // A birthday that cannot be parsed is logged and left unset rather than failing
                // the conversion.
                try
                {
                    if (!string.IsNullOrEmpty(googleEntry.Birthday))
                    {
                        DateTime birthday = DateTime.Parse(googleEntry.Birthday);
                        // Only years 1 through 4500 are kept.
                        if (birthday.Year < 4501 && birthday.Year >= 1)
                        {
                            retItem.Birthday = birthday;
                            retItem.BirthdayType = PhonebookItem.EVENT_DATE_TYPE.EVENT_FIXED;
                        }
                    }
                }
                catch (System.FormatException exc)
                {
                    DebugLog(exc.Message);
                    DebugLog("googleContact2kies - birthday has invalid value!");
                }
                {
                    // Anniversary takes each event with a relation and a year below 4501 in turn,
                    // stopping at the first "anniversary". With no such event, the last event with
                    // a relation is kept.
                    foreach (Event ev in googleEntry.Events)
                    {
                        if (ev.Relation != null)
                        {
                            DateTime t_datetime = ev.When.StartTime;
                            if (t_datetime.Year < 4501)
                            {
                                retItem.Anniversary = ev.When.StartTime;
                                retItem.AnniversaryType = PhonebookItem.EVENT_DATE_TYPE.EVENT_FIXED;

                                if (ev.Relation == "anniversary")
                                    break;
                            }
                        }
                    }

                    // Every event with a year below 4501 becomes an EventDay: an unlabelled one is
                    // typed by its relation, a labelled one is custom with the wrapped label.
                    foreach (Event ev in googleEntry.Events)
                    {
                        DateTime t_datetime = ev.When.StartTime;
                        if (t_datetime.Year < 4501)
                        {
                            EventDay aux = new EventDay();
                            aux.Date = ev.When.StartTime;
                            aux.DateType = PhonebookItem.EVENT_DATE_TYPE.EVENT_FIXED;

                            if (string.IsNullOrEmpty(ev.Label))
                                aux.TypeString = ev.Relation;
                            else
                            {
                                aux.Type = CommonTypeElement.TYPE.TYPE_CUSTOM;
                                aux.TypeString = customType_TypeValue(ev.Label);
                            }

                            // An anniversary on the same date as Anniversary is removed again, so
                            // it is not listed twice; other anniversaries and all other events go
                            // to their lists.
                            if (aux.TypeString == "anniversary")
                            {
                                retItem.Anniversarys.Add(aux);
                                if (aux.Date == retItem.Anniversary)
                                {
                                    retItem.Anniversarys.Remove(aux);
                                }
                            }
                            else
                            {
                                retItem.EventList.Add(aux);
                            }
                        }
                    }
                }

                // Up to 10 organizations go into CompanyList. The first non-empty department,
                // company name, location and title also fill the item's single fields.
                foreach (E.Organization it in googleEntry.Organizations)
                {
                    Organization aux = new Organization();
                    aux.Name = checkNullString(it.Name);
                    aux.Department = checkNullString(it.Department);
                    aux.Position = checkNullString(it.Title);
                    retItem.CompanyList.Add(aux);
                    if (retItem.Department.Length == 0)
                        retItem.Department = checkNullString(it.Department);
                    if (retItem.CompanyName.Length == 0)
                        retItem.CompanyName = checkNullString(it.Name);

                    if (retItem.OfficeLocation.Length == 0)
                        retItem.OfficeLocation = checkNullString(it.Location);

                    if (retItem.JobTitle.Length == 0)
                        retItem.JobTitle = checkNullString(it.Title);

                    if (retItem.CompanyList.Count == 10)
                        break;
                }

                // Up to 10 non-empty emails, typed by normalType_GoogleToPhonebook with the label
                // wrapped as a custom type.
                foreach (E.EMail it in googleEntry.Emails)
                {
                    if (!string.IsNullOrEmpty(it.Address))
                    {
                        NormalData aux = new NormalData();
                        aux.Type = normalType_GoogleToPhonebook(it.Rel);
                        aux.TypeString = customType_TypeValue(it.Label);
                        aux.Value = it.Address;
                        retItem.Email.Add(aux);
                    }
                    if (retItem.Email.Count == 10)
                        break;
                }
                //hobby
                foreach (Hobby it in googleEntry.Hobbies)
                {
                    // Only the first non-empty hobby is kept.
                    if (!string.IsNullOrEmpty(it.Value))
                    {
                        retItem.Hobby = it.Value;
                        break;
                    }
                }

                // Plain-text entry content becomes a single memo of type home.
                if (googleEntry.Content.Type != null && googleEntry.Content.Type == "text" && !string.IsNullOrEmpty(googleEntry.Content.Content))
                {
                    NormalData aux = new NormalData();
                    aux.Type = CommonTypeElement.TYPE.TYPE_HOME;
                    aux.Value = googleEntry.Content.Content;
                    retItem.MemoList.Add(aux);
                }
                
                {
                    // Fields kiesContact2target stores as user-defined fields are read back by
                    // key, with case ignored; other keys are ignored.
                    string[] strGooglePB = { "MiddleName", "ReadingFirstName", "ReadingLastName", "ReadingMiddleName", "FilterName", "GovermentID", "Account", "AsisstantNumber", "BloodType" };

                    foreach (UserDefinedField aux in googleEntry.UserDefinedFields)
                    {
                        if (string.Compare(aux.Key, strGooglePB[0], true) == 0)
                            retItem.MiddleName = checkNullString(aux.Value);
                        else if (string.Compare(aux.Key, strGooglePB[1], true) == 0)
                            retItem.ReadingFirstName = checkNullString(aux.Value);
                        else if (string.Compare(aux.Key, strGooglePB[2], true) == 0)
                            retItem.ReadingLastName = checkNullString(aux.Value);
                        else if (string.Compare(aux.Key, strGooglePB[3], true) == 0)
                            retItem.ReadingMiddleName = checkNullString(aux.Value);
                        else if (string.Compare(aux.Key, strGooglePB[4], true) == 0)
                            retItem.FilterName = checkNullString(aux.Value);
                        else if (string.Compare(aux.Key, strGooglePB[5], true) == 0)
                            retItem.GovermentID = checkNullString(aux.Value);
                        else if (string.Compare(aux.Key, strGooglePB[6], true) == 0)
                            retItem.Account = checkNullString(aux.Value);
                        else if (string.Compare(aux.Key, strGooglePB[7], true) == 0)
                            retItem.AsisstantNumber = checkNullString(aux.Value);
                        else if (string.Compare(aux.Key, strGooglePB[8], true) == 0)
                            retItem.BloodType = checkNullString(aux.Value);
                    }
                }

                DateTime modifyDate = googleEntry.Updated;
                retItem.LastModificationTime = googleEntry.Updated;//possible to cause time difference between google and local
                DebugLog("googleContact2kiesPhonbookItem field mapping completed!");

                // Runs after every list is filled, before the profile conversion, so the profile
                // sees the trimmed item.
                retItem.RemoveExcessTelNumbers();
                retItem.RemoveExcessUrls();
                retItem.RemoveExcessAddresses();
                retItem.RemoveExcessMessengers();
                retItem.RemoveExcessCompanies();
                retItem.RemoveExcessEmails();

                // The profile returns the item to use, which replaces retItem.
                if (_pbProfile != null)
                    retItem = _pbProfile.ConvertValidTargetItem(retItem);
            }

            return retItem;
        }

        /// <summary>
        /// Returns the text after the last "/", e.g. "a/b/c" gives "c"; with no "/" or a
        /// leading-only one it returns "".
        /// </summary>
        protected string makeUniqueID(string entrySelf)
        {
            int index = entrySelf.LastIndexOf("/");
            string retString = "";
            if (index > 0)
            {
                retString = entrySelf.Substring(index + 1, entrySelf.Length - index - 1);
            }
            return retString;
        }

        /// <summary>
        /// Downloads a contact photo into folderPath\Photo\&lt;last Self segment&gt;.jpg and
        /// returns that path. Every precondition returns null: profile, modification-time support,
        /// photo support, login token, and a photo URI and etag on the entry. The call blocks until
        /// a callback signals allDone.
        /// </summary>
        private string getGooglePhoto(Contact entry, PhonebookItem item)
        {
            if (_pbProfile == null)
                return null;

            if (base.SupportLastModificationTime == false)
                return null;

            if (_pbProfile.IsPhotoSupported == false)
                return null;

            if (AuthToken.Length == 0)
                return null;

            if (entry == null)
                return null;

            if (entry.PhotoUri == null)
                return null;

            if (string.IsNullOrEmpty(entry.PhotoUri.AbsoluteUri))
                return null;

            if (string.IsNullOrEmpty(entry.PhotoEtag))
                return null;

            DebugLog(String.Format("start getGooglePhoto entry.Name.FullName='{0}', entry.PhotoUri='{1}'", checkNullString(entry.Name.FullName), entry.PhotoUri));
            // The directory is created before the request; CreateDirectory does nothing when it
            // already exists.
            string strPath = folderPath + "\\Photo\\";

            Directory.CreateDirectory(strPath);

            string Uniq_ID = makeUniqueID(entry.Self);
            strPath = strPath + Uniq_ID + ".jpg";

            try
            {
                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(entry.PhotoUri);
                // The ClientLogin token goes in the Authorization header, since the photo is
                // fetched outside the GData request object.
                request.Headers.Add("Authorization", "GoogleLogin auth=" + AuthToken);
                request.UserAgent = "QUAVILOR_KIES"; //must

                RequestState state = new RequestState();
                state.request = request;
                state.FilePath = strPath;
                state.item = item;


                allDone.Reset();
                IAsyncResult result = request.BeginGetResponse(new AsyncCallback(ReadRespCallback), state);
                // Watches the pending response and aborts the request if it is still waiting after
                // DefaultTimeout; executeOnlyOnce is true, so the callback runs once.
                ThreadPool.RegisterWaitForSingleObject(result.AsyncWaitHandle, new WaitOrTimerCallback(TimeoutCallback), request, GoogleProvider_Contact.DefaultTimeout, true);

                // allDone is static and shared by every instance; it is reset before the request
                // starts and waited on with no timeout, so the method returns only when
                // ReadRespCallback or ReadCallBack sets it.
                allDone.WaitOne();


                return strPath;
            }
            catch (System.Exception exc)
            {
                DebugLog(exc.ToString());
            }
            return null;
        }

        /// <summary>
        /// When the wait times out, aborting the request makes EndGetResponse in ReadRespCallback
        /// throw a WebException, which sets allDone and releases getGooglePhoto.
        /// </summary>
        private static void TimeoutCallback(object state, bool timedOut)
        {
            if (timedOut)
            {
                HttpWebRequest request = state as HttpWebRequest;
                if (request != null)
                {
                    request.Abort();
                }
            }
        }

        /// <summary>
        /// Finishes the response and starts the first chunk read; a WebException here (including
        /// one from an abort) sets allDone so the waiting thread can continue.
        /// </summary>
        private static void ReadRespCallback(IAsyncResult asynchronousResult)
        {
            try
            {
                GoogleProvider_Contact.RequestState state = (GoogleProvider_Contact.RequestState)asynchronousResult.AsyncState;
                HttpWebRequest request = state.request;

                state.response = (HttpWebResponse)request.EndGetResponse(asynchronousResult);

                Stream responseStream = state.response.GetResponseStream();
                state.streamResponse = responseStream;


                responseStream.BeginRead(state.BufferRead, 0, BUFFER_SIZE,
                   new AsyncCallback(ReadCallBack), state);
            }
            catch (WebException ex)
            {
                SyncHelper.DebugPrint(ex.Message, SYNC_TYPE.Google);
                SyncHelper.DebugPrint(ex.StackTrace, SYNC_TYPE.Google);
                allDone.Set();
            }
        }

        /// <summary>
        /// Reads the response in BUFFER_SIZE chunks, chaining itself until a read returns 0. It
        /// then writes the collected bytes to the file, closes the stream and response and sets
        /// allDone. Any exception also closes what is open and sets allDone.
        /// </summary>
        private static void ReadCallBack(IAsyncResult asyncResult)
        {
            try
            {
                GoogleProvider_Contact.RequestState state = (GoogleProvider_Contact.RequestState)asyncResult.AsyncState;
                Stream responseStream = state.streamResponse;
                int read = responseStream.EndRead(asyncResult);
                // Read the HTML into a buffer
                if (read > 0)
                {
                    // The raw bytes are kept separately from the ASCII text, because image bytes
                    // do not survive an ASCII round trip.
                    for (int i = 0; i < read; i++)
                        state.TotalBuff.Add(state.BufferRead[i]);

                    state.requestData.Append(Encoding.ASCII.GetString(state.BufferRead, 0, read));

                    responseStream.BeginRead(state.BufferRead, 0, BUFFER_SIZE,
                   new AsyncCallback(ReadCallBack), state);
                }
                else
                {
                    // A body of one byte or less is not written, so no file is created and the
                    // caller still receives the planned path.
                    if (state.requestData.Length > 1)
                    {
                        string stringContent;
                        stringContent = state.requestData.ToString();

                        FileInfo fi = new FileInfo(state.FilePath);
                        FileStream cs = fi.Create();
                        if (cs == null) return;

                        try
                        {
                            cs.Write(state.TotalBuff.ToArray(), 0, state.TotalBuff.Count);
                        }
                        finally
                        {
                            cs.Close();
                        }

                        SyncHelper.DebugPrint(string.Format("[ReadCallBack] buffer info : length : {0}, FilePath : {1}", state.TotalBuff.Count, state.FilePath), SYNC_TYPE.Google);
                    }
                    // Close down the response stream.
                    responseStream.Close();

                    // Release the HttpWebResponse
                    state.response.Close();
                    allDone.Set();
                }
            }
            catch (WebException ex)
            {
                SyncHelper.DebugPrint(ex.Message, SYNC_TYPE.Google);
                SyncHelper.DebugPrint(ex.StackTrace, SYNC_TYPE.Google);
                allDone.Set();
            }
            catch (Exception ex)
            {
                SyncHelper.DebugPrint(ex.Message, SYNC_TYPE.Google);
                SyncHelper.DebugPrint(ex.StackTrace, SYNC_TYPE.Google);
                GoogleProvider_Contact.RequestState state = asyncResult.AsyncState as GoogleProvider_Contact.RequestState;
                if (state != null)
                {
                    if (state.streamResponse != null)
                        state.streamResponse.Close();
                    if (state.response != null)
                        state.response.Close();
                }
                allDone.Set();
            }
        }
        /// <summary>
        /// Makes a group name fit and unique among the cached groups: it truncates to 40
        /// characters, then appends "(n)" until no other group has the name. Example: "Family" next
        /// to "Family" and "Family(1)" becomes "Family(1)", then "Family(2)".
        /// </summary>
        private string validGroupName(string groupName, string suid)
        {

            if (_groupList == null)
                return groupName;

            //step1 : 40바이트 컷
            string validName = groupName;
            // Step one keeps at most the first 40 characters.
            if (validName.Length > 40)
            {
                validName = validName.Substring(0, 40);
            }

            if (groupName != validName)
            {
                DebugLog(string.Format("convertValideGroup - too long group name. so changed group name '{0}' to '{1}'.", groupName, validName));
                groupName = validName;
            }


            // step2 : 컨플릭 체크
            bool isLoop = true;
            int no = 1;

            // Rescans from the start after each rename, because the new name may collide with
            // another group.
            while (isLoop)
            {
                bool isSame = false;
                foreach (var item in _groupList)
                {
                    // The group's own entry (same Self) is skipped, so renaming a group to its
                    // current name does not add a suffix.
                    if (string.IsNullOrEmpty(suid) || suid != item.Key)
                    {
                        if (item.Value.GroupItem.GroupName == validName)
                        {
                            // Names over 36 characters lose 3 characters (4 once n reaches 10) to
                            // make room for the suffix, e.g. a 40-character name becomes 37 plus
                            // "(1)".
                            if (validName.Length > 36) // too long group name.
                                validName = validName.Substring(0, validName.Length - (no >= 10 ? 4 : 3));
                            // An earlier suffix is removed from the last "(" before the next
                            // number is added; this also cuts a name that itself contains
                            // parentheses.
                            if (validName.Contains("(") && validName.Contains(")"))
                                validName = validName.Substring(0, validName.LastIndexOf('('));
                            validName += string.Format("({0})", no++);
                            isSame = true;
                            break;
                        }
                    }
                }

                if (!isSame)
                    isLoop = false;
            }

            if (groupName != validName)
                DebugLog(string.Format("convertValideGroup - have same group name. so changed group name '{0}' to '{1}'.", groupName, validName));

            return validName;
        }
        /// <summary>
        /// Writes the phonebook group's name to a Google group after validGroupName adjusts it. It
        /// returns false for system groups, which cannot be renamed, and for wrong argument types.
        /// </summary>
        public override bool kiesGroup2target(object obj1, object obj2)
        {
            Group googleGroup = obj1 as Group;
            PhoneBookGroupItem kiesGroup = obj2 as PhoneBookGroupItem;

            if (googleGroup == null)
                return false;
            if (kiesGroup == null)
                return false;

            DebugLog(String.Format("kiesGroup2target item.GroupName='{0}'", checkNullString(kiesGroup.GroupName)));

            if (IsSystemGroup(googleGroup) == false)
            {
                if (googleGroup.GroupEntry != null)
                {
                    string changeGroupName = validGroupName(kiesGroup.GroupName, googleGroup.Self);

                    // One validated name goes to the Google title, the content and back into the
                    // phonebook item, so both sides carry the adjusted name.
                    kiesGroup.GroupName = googleGroup.Title = googleGroup.Content = checkNullString(changeGroupName);
                }
            }
            else
            {
                DebugLog(String.Format("group='{0}' is system group. so can't change.", googleGroup.Title));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Maps device phone types to Google Rels. Home, main and other share "#home", and
        /// work-auto shares "#work". Satellite and custom return null, so the caller writes a label
        /// instead, and unknown types become "#other".
        /// </summary>
        protected string telType_PhonebookToGoogle(TelNumbers.TEL_TYPE type)
        {
            switch (type)
            {
                case TelNumbers.TEL_TYPE.TYPE_ASSISTANT:
                    return "http://schemas.google.com/g/2005#assistant";
                case TelNumbers.TEL_TYPE.TYPE_CALLBACK:
                    return "http://schemas.google.com/g/2005#callback";
                case TelNumbers.TEL_TYPE.TYPE_CAR:
                    return "http://schemas.google.com/g/2005#car";
                case TelNumbers.TEL_TYPE.TYPE_COMPANY_MAIN:
                    return "http://schemas.google.com/g/2005#company_main";
                case TelNumbers.TEL_TYPE.TYPE_FAX:
                    return "http://schemas.google.com/g/2005#fax";
                case TelNumbers.TEL_TYPE.TYPE_HOME:
                case TelNumbers.TEL_TYPE.TYPE_MAIN:
                case TelNumbers.TEL_TYPE.TYPE_OTHER:
                    return "http://schemas.google.com/g/2005#home";
                case TelNumbers.TEL_TYPE.TYPE_HOME_FAX:
                    return "http://schemas.google.com/g/2005#home_fax";
                case TelNumbers.TEL_TYPE.TYPE_ISDN:
                    return "http://schemas.google.com/g/2005#isdn";
                case TelNumbers.TEL_TYPE.TYPE_MMS:
                    return "http://schemas.google.com/g/2005#main";
                case TelNumbers.TEL_TYPE.TYPE_MOBILE:
                    return "http://schemas.google.com/g/2005#mobile";
                case TelNumbers.TEL_TYPE.TYPE_OTHER_custom:
                    return "http://schemas.google.com/g/2005#other";
                case TelNumbers.TEL_TYPE.TYPE_HOME_MOBILE:
                    return "http://schemas.google.com/g/2005#mobile";
                case TelNumbers.TEL_TYPE.TYPE_PAGER:
                    return "http://schemas.google.com/g/2005#pager";
                case TelNumbers.TEL_TYPE.TYPE_RADIO:
                    return "http://schemas.google.com/g/2005#radio";
                case TelNumbers.TEL_TYPE.TYPE_SATELLITE:
                    return null;
                case TelNumbers.TEL_TYPE.TYPE_TELEX:
                    return "http://schemas.google.com/g/2005#telex";
                case TelNumbers.TEL_TYPE.TYPE_TTY_TDD:
                    return "http://schemas.google.com/g/2005#tty_tdd";
                case TelNumbers.TEL_TYPE.TYPE_VIOCE_IP:
                    return "http://schemas.google.com/g/2005#voip";
                case TelNumbers.TEL_TYPE.TYPE_WORK:
                case TelNumbers.TEL_TYPE.TYPE_WORK_AUTO:
                    return "http://schemas.google.com/g/2005#work";
                case TelNumbers.TEL_TYPE.TYPE_WORK_FAX:
                    return "http://schemas.google.com/g/2005#work_fax";
                case TelNumbers.TEL_TYPE.TYPE_WORK_MOBILE:
                    return "http://schemas.google.com/g/2005#work_mobile";
                case TelNumbers.TEL_TYPE.TYPE_WORK_PAGER:
                    return "http://schemas.google.com/g/2005#work_pager";
                case TelNumbers.TEL_TYPE.TYPE_CUSTOM:
                    {
                        return null;
                    }
                default:
                    return "http://schemas.google.com/g/2005#other";
            }
        }

        /// <summary>
        /// Reverse of urlType_GoogleToPhonebook for websites; callback maps to home and radio to
        /// work, custom returns null so a label is written, and everything else is "other".
        /// </summary>
        protected string urlType_PhonebookToGoogle(CommonTypeElement.TYPE type)
        {
            switch (type)
            {
                case CommonTypeElement.TYPE.TYPE_HOME:
                case CommonTypeElement.TYPE.TYPE_CALLBACK:
                    return "home";

                case CommonTypeElement.TYPE.TYPE_WORK:
                case CommonTypeElement.TYPE.TYPE_RADIO:
                    return "work";

                case CommonTypeElement.TYPE.TYPE_BLOG:
                    return "blog";

                case CommonTypeElement.TYPE.TYPE_PROFILE:
                    return "profile";

                case CommonTypeElement.TYPE.TYPE_CUSTOM:
                    return null;

                default:
                    return "other";
            }
        }


        /// <summary>
        /// Rel for emails, addresses and IMs: callback shares home, radio shares work, custom
        /// returns null so the caller writes a label, and anything else is "#other".
        /// </summary>
        protected string normalType_PhonebookToGoogle(CommonTypeElement.TYPE type)
        {

            switch (type)
            {
                case CommonTypeElement.TYPE.TYPE_HOME:
                case CommonTypeElement.TYPE.TYPE_CALLBACK:
                    return "http://schemas.google.com/g/2005#home";

                case CommonTypeElement.TYPE.TYPE_WORK:
                case CommonTypeElement.TYPE.TYPE_RADIO:
                    return "http://schemas.google.com/g/2005#work";

                case CommonTypeElement.TYPE.TYPE_OTHER:
                    return "http://schemas.google.com/g/2005#other";

                case CommonTypeElement.TYPE.TYPE_CUSTOM:
                    return null;

                default:
                    return "http://schemas.google.com/g/2005#other";
            }
        }

        /// <summary>
        /// Undoes customType_TypeValue by removing "Custom(", "custom(", ")" and ":". Example:
        /// "Custom(Gym)" gives "Gym", "Custom(Custom)" gives "", "Custom()" gives the MNU_Empty
        /// resource text, and null or "" gives null.
        /// </summary>
        protected string customType_GetValue(string text)
        {
            if (string.IsNullOrEmpty(text))
                return null;

            text = text.Replace("Custom(", "");
            text = text.Replace("custom(", "");
            text = text.Replace(")", "");
            text = text.Replace(":", "");

            if (string.IsNullOrEmpty(text))
                text = Kies.Locale.Resources.Res.MNU_Empty;
            else if (text == "Custom")
                return "";

            return text;
        }

        /// <summary>
        /// Protocol URI for IM types; custom returns null so the caller uses the type string, and
        /// unmapped types fall back to the MSN protocol.
        /// </summary>
        protected string messengerType_PhonebookToGoogle(CommonTypeElement.TYPE type)
        {
            switch (type)
            {
                case CommonTypeElement.TYPE.TYPE_TALK:
                    return "http://schemas.google.com/g/2005#GOOGLE_TALK";

                case CommonTypeElement.TYPE.TYPE_AIM:
                    return "http://schemas.google.com/g/2005#AIM";

                case CommonTypeElement.TYPE.TYPE_YAHOO:
                    return "http://schemas.google.com/g/2005#YAHOO";

                case CommonTypeElement.TYPE.TYPE_SKYPE:
                    return "http://schemas.google.com/g/2005#SKYPE";

                case CommonTypeElement.TYPE.TYPE_QQ:
                    return "http://schemas.google.com/g/2005#QQ";

                case CommonTypeElement.TYPE.TYPE_MSN:
                    return "http://schemas.google.com/g/2005#MSN";

                case CommonTypeElement.TYPE.TYPE_ICQ:
                    return "http://schemas.google.com/g/2005#ICQ";

                case CommonTypeElement.TYPE.TYPE_JABBER:
                    return "http://schemas.google.com/g/2005#JABBER";
                case CommonTypeElement.TYPE.TYPE_CUSTOM:
                    return null;
                default:
                    return "http://schemas.google.com/g/2005#MSN";
            }
        }

        /// <summary>
        /// Adds a relation only when the value is non-empty, so blank phonebook fields create no
        /// relation entries.
        /// </summary>
        protected void relation_PhonebookToGoogle(ExtensionCollection<Relation> memebers, string type, string value)
        {
            if (string.IsNullOrEmpty(value))
                return;

            Relation aux = new Relation();
            aux.Rel = type;
            aux.Value = value;

            memebers.Add(aux);
        }

        /// <summary>
        /// Adds a user-defined field only when the value is non-empty.
        /// </summary>
        protected void userdefined_PhonebookToGoogle(ExtensionCollection<UserDefinedField> fields, string type, string value)
        {
            if (string.IsNullOrEmpty(value))
                return;

            UserDefinedField aux = new UserDefinedField();
            aux.Key = type;
            aux.Value = value;

            fields.Add(aux);
        }

        /// <summary>
        /// Enforces a 26000-character budget per contact. A value is returned when it still fits,
        /// otherwise "" is returned and the value is dropped. Example: at 25990 used, a 5-character
        /// value is kept (25995), then a 10-character one is dropped because 26005 is not below
        /// 26000. Reaching 26000 turns _addfield off.
        /// </summary>
        protected string checkStringLength(string value)
        {
            if (_fulllength >= 26000)
            {
                _addfield = false;
                // Once the total is at the limit, every later field is refused and _addfield stops
                // the remaining loops.
                return string.Empty;
            }
            if (string.IsNullOrEmpty(value))
                return value;

            if (_fulllength + value.Length < 26000)
            {
                _fulllength += value.Length;
                return value;
            }
            else
            {

                string subValue = value;
                // Only the logged preview is shortened, to 47 characters plus "..."; the total
                // stays unchanged, so a shorter later value can still fit.
                if (subValue.Length > 50)
                    subValue = subValue.Substring(0, 47) + "...";

                DebugLog(string.Format("checkStringLength length={0}, value='{1}' except this data. because of too large for each contact.", value.Length, subValue));
                return string.Empty;
            }
        }

        /// <summary>
        /// Copies a PhonebookItem onto a Google contact entry in place, replacing each mapped
        /// collection: group memberships, names, relations, numbers, URLs, addresses, IMs, dates,
        /// companies, emails, hobby, memo and user-defined fields. Text fields count against the
        /// per-contact budget, and each field loop stops at the first empty or over-budget value.
        /// It returns false only when the entry is missing.
        /// </summary>
        public override bool kiesContact2target(object obj1, object obj2)
        {

            Contact contact = obj1 as Contact;
            PhonebookItem kiesPhonebook = obj2 as PhonebookItem;

            DebugLog(String.Format("kiesContact2target item.FirstName='{0}', item.LastName='{1}'", checkNullString(kiesPhonebook.FirstName), checkNullString(kiesPhonebook.LastName)));

            ContactEntry googleEntry = contact.ContactEntry;

            if (googleEntry == null)
                return false;

            bool atLeastOneItem = false;
            // The budget state starts fresh for each contact written.
            _fulllength = 0;
            _addfield = true;

            /* GroupMembership group */
            #region GroupMembership

            ExtensionCollection<GroupMembership> groupMembership = googleEntry.GroupMembership;
            // Without group support, memberships are left as they are, except that a contact with
            // none is put into the default group.
            if (!SupportGroup) //supportgroup is false
            {
                if (groupMembership != null && groupMembership.Count == 0 && !string.IsNullOrEmpty(groupdefaultId))
                {
                    GroupMembership aux = new GroupMembership();
                    aux.HRef = groupdefaultId;
                    groupMembership.Add(aux);
                }
            }
            else
            {
                //supportgroup is true...
                if (kiesPhonebook.Groups != null)
                {
                    // A non-null group list replaces all memberships, with groups that cannot be
                    // resolved in the cache left out; a null list keeps the existing memberships.
                    groupMembership.Clear();
                    if (kiesPhonebook.Groups.Count > 0)
                    {
                        string msg = String.Format("SupportGroup : '{0} {1}' - grouplist : ", checkNullString(kiesPhonebook.FirstName), checkNullString(kiesPhonebook.LastName));

                        foreach (PhoneBookGroupItem groupKiesItem in kiesPhonebook.Groups)
                        {
                            string entryID = FindGroupID(groupKiesItem);
                            if (!string.IsNullOrEmpty(entryID))
                            {
                                GroupMembership item = new GroupMembership();
                                item.HRef = entryID;
                                groupMembership.Add(item);

                                msg += "'" + groupKiesItem.GroupName +"', ";
                            }
                        }

                        DebugLog(msg);
                    }

                }

                bool findDefaultGroup = false;
                // Membership in the default group is detected by substring, and it is added when
                // missing, so every written contact stays in "Contacts" once groupdefaultId is
                // known.
                for (int i = 0; i < groupMembership.Count; i++)
                {
                    if (groupMembership[i].HRef != null && !string.IsNullOrEmpty(groupdefaultId) 
                        && groupMembership[i].HRef.Contains(groupdefaultId))
                        findDefaultGroup = true;
                }
                if (!findDefaultGroup && !String.IsNullOrEmpty(groupdefaultId))
                {
                    GroupMembership item = new GroupMembership();
                    item.HRef = groupdefaultId;
                    groupMembership.Add(item);
                }
            }

            #endregion

            #region Name
            // The single-first-name profile replaces Name with a new instance so no stale name
            // parts from Google remain.
            if (googleEntry.Name == null)
                googleEntry.Name = new Name();
            else if (_pbProfile != null && _pbProfile.FirstNameMaxByte > 0 && _pbProfile.LastNameMaxByte == 0 &&
                    _pbProfile.SuffixNameMaxByte == 0 && _pbProfile.TitleNameMaxByte == 0)
            {
                googleEntry.Name = null;
                googleEntry.Name = new Name();                    
            }

            googleEntry.Name.GivenName = checkStringLength(kiesPhonebook.FirstName);
            googleEntry.Name.FamilyName = checkStringLength(kiesPhonebook.LastName);
            googleEntry.Name.NameSuffix = checkStringLength(kiesPhonebook.SuffixName);
            googleEntry.Name.NamePrefix = checkStringLength(kiesPhonebook.TitleName);
            // When DisplayName equals that exact literal placeholder string, FullName is not
            // written and keeps its current value.
            if(kiesPhonebook.DisplayName != "<이름 없음>")
                googleEntry.Name.FullName = checkStringLength(kiesPhonebook.DisplayName);

            #endregion

            googleEntry.Nickname = checkStringLength(kiesPhonebook.NickName);//for Maiden = googleEntry.Name.MaidenName

            // Counts name parts, maiden name and nickname (not full name or prefix) toward
            // atLeastOneItem, which decides the "No name" fallback.
            if (!string.IsNullOrEmpty(googleEntry.Name.GivenName)
                || !string.IsNullOrEmpty(googleEntry.Name.FamilyName)
                || !string.IsNullOrEmpty(googleEntry.Name.NameSuffix)
                || !string.IsNullOrEmpty(googleEntry.MaidenName)
                || !string.IsNullOrEmpty(googleEntry.Nickname))
                atLeastOneItem = true;

            #region relation
            // The five fixed fields are written first, and a non-empty RelationList below replaces
            // them.
            string[] relations = { "spouse", "child", "manager", "assistant", "partner" };
            if (googleEntry.Relations != null)
                googleEntry.Relations.Clear();
            relation_PhonebookToGoogle(googleEntry.Relations, relations[0], kiesPhonebook.Spouse);
            relation_PhonebookToGoogle(googleEntry.Relations, relations[1], kiesPhonebook.Children);
            relation_PhonebookToGoogle(googleEntry.Relations, relations[2], kiesPhonebook.Manager);
            relation_PhonebookToGoogle(googleEntry.Relations, relations[3], kiesPhonebook.AssistantName);
            relation_PhonebookToGoogle(googleEntry.Relations, relations[4], kiesPhonebook.CustomerID);

            // The list is authoritative when present, so the fixed-field relations are cleared
            // before it is written.
            if (kiesPhonebook.RelationList.Count != 0)
            {
                if (googleEntry.Relations != null)
                    googleEntry.Relations.Clear();
                foreach (NormalData temp in kiesPhonebook.RelationList)
                {
                    if (!string.IsNullOrEmpty(temp.Value))
                    {
                        Relation aux = new Relation();
                        switch (temp.Type)
                        {
                            case CommonTypeElement.TYPE.TYPE_SPOUSE:
                                {
                                    aux.Rel = "spouse";
                                }
                                break;
                            case CommonTypeElement.TYPE.TYPE_CHILDREN:
                                {
                                    aux.Rel = "child";
                                }
                                break;
                            case CommonTypeElement.TYPE.TYPE_MOTHER:
                                {
                                    aux.Rel = "mother";
                                }
                                break;
                            case CommonTypeElement.TYPE.TYPE_FATHER:
                                {
                                    aux.Rel = "father";
                                }
                                break;
                            case CommonTypeElement.TYPE.TYPE_PARENT:
                                {
                                    aux.Rel = "parent";
                                }
                                break;
                            case CommonTypeElement.TYPE.TYPE_BROTHER:
                                {
                                    aux.Rel = "brother";
                                }
                                break;
                            case CommonTypeElement.TYPE.TYPE_SISTER:
                                {
                                    aux.Rel = "sister";
                                }
                                break;
                            case CommonTypeElement.TYPE.TYPE_FRIEND:
                                {
                                    aux.Rel = "friend";
                                }
                                break;
                            case CommonTypeElement.TYPE.TYPE_MANAGER:
                                {
                                    aux.Rel = "manager";
                                }
                                break;
                            case CommonTypeElement.TYPE.TYPE_ASSISTANT:
                                {
                                    aux.Rel = "assistant";
                                }
                                break;
                            case CommonTypeElement.TYPE.TYPE_PARTNER:
                                {
                                    aux.Rel = "partner";
                                }
                                break;
                            case CommonTypeElement.TYPE.TYPE_DOMESTIC_PARTNER:
                                {
                                    aux.Rel = "domestic-partner";
                                }
                                break;
                            case CommonTypeElement.TYPE.TYPE_REFFERED_BY:
                                {
                                    aux.Rel = "referred-by";
                                }
                                break;
                            case CommonTypeElement.TYPE.TYPE_RELATIVE:
                                {
                                    aux.Rel = "relative";
                                }
                                break;
                            case CommonTypeElement.TYPE.TYPE_CUSTOM:
                                {
                                    // A custom relation has a label and no Rel; types not listed
                                    // here get neither.
                                    aux.Label = customType_GetValue(temp.TypeString);
                                }
                                break;
                        }
                        aux.Value = temp.Value;
                        googleEntry.Relations.Add(aux);
                    }
                }
            }
            #endregion

            #region telNum
            {
                // Numbers stop at the first empty or over-budget value, so later numbers in the
                // list are not written.
                if (googleEntry.Phonenumbers != null)
                    googleEntry.Phonenumbers.Clear();

                foreach (TelNumbers kiesData in kiesPhonebook.TelNum)
                {
                    if (string.IsNullOrEmpty(kiesData.Value) || _addfield == false || checkStringLength(kiesData.Value) == string.Empty) break;

                    PhoneNumber phoneNum = new PhoneNumber();
                    phoneNum.Rel = telType_PhonebookToGoogle(kiesData.Type);
                    // Satellite and custom types get a label in place of a Rel: custom uses the
                    // parsed custom name, others their type string or enum name (e.g.
                    // "TYPE_SATELLITE").
                    if (phoneNum.Rel == null)
                    {
                        if (kiesData.Type == TelNumbers.TEL_TYPE.TYPE_CUSTOM)
                            phoneNum.Label = PhonebookParseHelper.GetCustomTypeName(kiesData.TypeString);
                        else
                            phoneNum.Label = string.IsNullOrEmpty(kiesData.TypeString) ? kiesData.Type.ToString() : kiesData.TypeString;
                    }

                    phoneNum.Value = kiesData.Value;

                    googleEntry.Phonenumbers.Add(phoneNum);
                    atLeastOneItem = true;
                }
            }
            #endregion

            #region url
            {
                // Websites follow the same stop rule; a custom type writes its label from the type
                // string.
                if (googleEntry.Websites != null)
                    googleEntry.Websites.Clear();

                foreach (NormalData kiesData in kiesPhonebook.Url)
                {
                    if (string.IsNullOrEmpty(kiesData.Value) || _addfield == false || checkStringLength(kiesData.Value) == string.Empty) break;

                    Website website = new Website();
                    website.Rel = urlType_PhonebookToGoogle(kiesData.Type);
                    if (website.Rel == null)
                        website.Label = customType_GetValue(kiesData.TypeString);
                    website.Href = kiesData.Value;

                    googleEntry.Websites.Add(website);
                    atLeastOneItem = true;
                }
            }
            #endregion

            #region address
            {

                if (googleEntry.PostalAddresses != null)
                    googleEntry.PostalAddresses.Clear();

                foreach (Addresses kiesData in kiesPhonebook.Address)
                {
                    // Stops at an address with no parts and no composed text, when the budget is
                    // off, or when the composed address does not fit the budget.
                    if (string.IsNullOrEmpty(kiesData.AddrCountry) &&
                        string.IsNullOrEmpty(kiesData.AddrRegion) &&
                        string.IsNullOrEmpty(kiesData.AddrLocality) &&
                        string.IsNullOrEmpty(kiesData.AddrStreet) &&
                        string.IsNullOrEmpty(kiesData.AddrExt) &&
                        string.IsNullOrEmpty(kiesData.AddrPobox) &&
                        string.IsNullOrEmpty(kiesData.AddrPostalCode) &&
                        string.IsNullOrEmpty(PhonebookItemHelper.ComposeFullAddressFromAddress(kiesData)) ||
                        _addfield == false ||
                        (!string.IsNullOrEmpty(PhonebookItemHelper.ComposeFullAddressFromAddress(kiesData)) && checkStringLength(PhonebookItemHelper.ComposeFullAddressFromAddress(kiesData)) == string.Empty))
                        break;

                    E.StructuredPostalAddress address = new E.StructuredPostalAddress();
                    address.Rel = normalType_PhonebookToGoogle(kiesData.Type);

                    if (address.Rel == null)
                        address.Label = customType_GetValue(kiesData.TypeString);

                    DataFieldInfo dataField = this._deviceProfile.GetFieldInfo(0x50002);

                    // With that device field present and _bSupportOnlyAddrExt set, only the
                    // composed formatted address is written; otherwise the structured parts are
                    // written, with AddrExt as the neighborhood.
                    if (dataField != null && _bSupportOnlyAddrExt)
                    {
                        address.FormattedAddress = checkNullString(PhonebookItemHelper.ComposeFullAddressFromAddress(kiesData));
                    }
                    else
                    {
                        address.Country = checkNullString(kiesData.AddrCountry);
                        address.Region = checkNullString(kiesData.AddrRegion);
                        address.City = checkNullString(kiesData.AddrLocality);
                        address.Street = checkNullString(kiesData.AddrStreet);
                        address.Pobox = checkNullString(kiesData.AddrPobox);
                        address.Postcode = checkNullString(kiesData.AddrPostalCode);
                        address.Neighborhood = checkNullString(kiesData.AddrExt);
                    }


                    googleEntry.PostalAddresses.Add(address);
                    atLeastOneItem = true;
                }
            }
            #endregion

            #region messenger
            {
                if (googleEntry.IMs != null)
                    googleEntry.IMs.Clear();

                // IMs get both a protocol and a Rel from the same type; unmapped types therefore
                // get the MSN protocol with Rel "#other".
                foreach (NormalData kiesData in kiesPhonebook.Messenger)
                {
                    if (string.IsNullOrEmpty(kiesData.Value) || _addfield == false || checkStringLength(kiesData.Value) == string.Empty) break;

                    E.IMAddress msg = new E.IMAddress();
                    msg.Protocol = messengerType_PhonebookToGoogle(kiesData.Type);
                    msg.Rel = normalType_PhonebookToGoogle(kiesData.Type);

                    // A custom type takes its protocol from the type string and is filed as
                    // "#other".
                    if (msg.Protocol == null)
                    {
                        msg.Protocol = customType_GetValue(kiesData.TypeString);
                        msg.Rel = "http://schemas.google.com/g/2005#other";
                    }

                    msg.Address = kiesData.Value;

                    googleEntry.IMs.Add(msg);
                    atLeastOneItem = true;
                }
            }
            #endregion

            #region birthday anniversary event

            {
                // The birthday is written as yyyy-MM-dd.
                if (kiesPhonebook.Birthday.ToString() != null && !string.IsNullOrEmpty(kiesPhonebook.Birthday.ToString()))
                {
                    // Year 1 marks an unset DateTime (default value), so any existing birthday is
                    // cleared for it.
                    if (kiesPhonebook.Birthday.Year != 1)
                        googleEntry.Birthday = kiesPhonebook.Birthday.ToString("yyyy-MM-dd");
                    else
                        googleEntry.Birthday = null;
                }

                // Events are rebuilt from scratch: the single Anniversary, then extra
                // anniversaries, then other events.
                if (googleEntry.Events != null)
                    googleEntry.Events.Clear();
                if (kiesPhonebook.Anniversary.ToString() != null && !string.IsNullOrEmpty(kiesPhonebook.Anniversary.ToString()))
                {
                    if (kiesPhonebook.Anniversary.Year != 1)
                    {
                        // Round-tripping through the short date string drops the time of day
                        // before it is stored as an all-day event.
                        DateTime date = DateTime.Parse(kiesPhonebook.Anniversary.ToShortDateString());
                        Event goolgeev = new Event();
                        goolgeev.Relation = "anniversary";
                        goolgeev.When = new When();
                        goolgeev.When.StartTime = date;
                        goolgeev.When.AllDay = true;
                        googleEntry.Events.Add(goolgeev);
                    }
                }

                if (kiesPhonebook.Anniversarys != null)
                {
                    foreach (EventDay annivers in kiesPhonebook.Anniversarys)
                    {
                        DateTime date = DateTime.Parse(annivers.Date.ToString());
                        Event goolgeev = new Event();
                        goolgeev.Relation = "anniversary";
                        goolgeev.When = new When();
                        goolgeev.When.StartTime = date;
                        goolgeev.When.AllDay = true;

                        // An anniversary on the same date as Anniversary is not added, since that
                        // date is already written above.
                        if (date == DateTime.Parse(kiesPhonebook.Anniversary.ToShortDateString()))
                            googleEntry.Events.Remove(goolgeev);
                        else
                            googleEntry.Events.Add(goolgeev);
                    }
                }

                // Other events with no type string get relation "other"; typed ones get the
                // decoded custom label.
                if (kiesPhonebook.EventList.Count != 0)
                {
                    foreach (EventDay aux in kiesPhonebook.EventList)
                    {
                        DateTime date = DateTime.Parse(aux.Date.ToString());
                        aux.DateType = PhonebookItem.EVENT_DATE_TYPE.EVENT_FIXED;

                        Event goolgeev = new Event();
                        if (string.IsNullOrEmpty(aux.TypeString))
                            goolgeev.Relation = "other";
                        else
                        {
                            goolgeev.Label = customType_GetValue(aux.TypeString);
                        }

                        goolgeev.When = new When();
                        goolgeev.When.StartTime = date;
                        goolgeev.When.AllDay = true;
                        googleEntry.Events.Add(goolgeev);
                    }
                }

            }
            #endregion

            #region company
            {
                // Companies do not count toward the text budget or atLeastOneItem. Each one
                // carries the item's single OfficeLocation, and the loop stops at the first fully
                // empty company.
                if (googleEntry.Organizations != null)
                    googleEntry.Organizations.Clear();

                foreach (Organization kiesData in kiesPhonebook.CompanyList)
                {
                    if (string.IsNullOrEmpty(kiesData.Name) &&
                        string.IsNullOrEmpty(kiesData.Department) &&
                        string.IsNullOrEmpty(kiesData.Position) || _addfield == false) break;

                    E.Organization org = new E.Organization();

                    org.Rel = "http://schemas.google.com/g/2005#work";
                    org.Name = checkNullString(kiesData.Name);
                    org.Department = checkNullString(kiesData.Department);
                    org.Title = checkNullString(kiesData.Position);
                    org.Location = checkNullString(kiesPhonebook.OfficeLocation);

                    googleEntry.Organizations.Add(org);
                }
            }

            #endregion

            #region email
            {
                if (googleEntry.Emails != null)
                    googleEntry.Emails.Clear();

                // Emails stop at the first empty value or when the budget is off.
                foreach (NormalData kiesData in kiesPhonebook.Email)
                {
                    if (string.IsNullOrEmpty(kiesData.Value) || _addfield == false) break;

                    // The budget is charged for at most the first 530 characters, the same limit
                    // applied to the stored address below.
                    string address =
                        kiesData.Value.Length > 530
                        ? kiesData.Value.Substring(0, 530)
                        : kiesData.Value;

                    if (this.checkStringLength(address) == string.Empty) break;

                    EMail mail = new EMail();
                    mail.Rel = normalType_PhonebookToGoogle(kiesData.Type);
                    if (mail.Rel == null)
                        mail.Label = customType_GetValue(kiesData.TypeString);
                    mail.Address = checkNullString(kiesData.Value);
                    if (mail.Address.Length > 530)
                        mail.Address = mail.Address.Substring(0, 530);

                    googleEntry.Emails.Add(mail);
                    atLeastOneItem = true;
                }
            }
            #endregion


            #region hobby
            {
                if (googleEntry.Hobbies != null)
                    googleEntry.Hobbies.Clear();

                // At most one hobby is written, and only when it fits the budget.
                if (!String.IsNullOrEmpty(kiesPhonebook.Hobby) && _addfield != false && checkStringLength(kiesPhonebook.Hobby) != string.Empty)
                {
                    Hobby custom = new Hobby();
                    custom.Value = checkNullString(kiesPhonebook.Hobby);
                    googleEntry.Hobbies.Add(custom);
                }
            }
            #endregion

            #region memo
            {
                // Only the first usable memo is written, as plain-text entry content; an empty
                // list leaves the existing content as it is.
                foreach (NormalData kiesData in kiesPhonebook.MemoList)
                {
                    if (string.IsNullOrEmpty(kiesData.Value) || _addfield == false || checkStringLength(kiesData.Value) == string.Empty) break;

                    if (googleEntry.Content == null)
                        googleEntry.Content = new AtomContent();
                    googleEntry.Content.Type = "text";
                    googleEntry.Content.Content = kiesData.Value;
                    atLeastOneItem = true;
                    break;
                }
            }
            #endregion

            #region user defined
            {


                string[] strGooglePB = {"MiddleName",
										"ReadingFirstName",
										"ReadingLastName",
										"ReadingMiddleName",
										"FilterName",
										"GovermentID",
										"Account",
										"AsisstantNumber",
										"BloodType"};

                // Keys here match the ones targetContact2kies reads, so these fields survive the
                // round trip.
                if (googleEntry.UserDefinedFields != null)
                    googleEntry.UserDefinedFields.Clear();

                userdefined_PhonebookToGoogle(googleEntry.UserDefinedFields, strGooglePB[0], kiesPhonebook.MiddleName);
                userdefined_PhonebookToGoogle(googleEntry.UserDefinedFields, strGooglePB[1], kiesPhonebook.ReadingFirstName);
                userdefined_PhonebookToGoogle(googleEntry.UserDefinedFields, strGooglePB[2], kiesPhonebook.ReadingLastName);
                userdefined_PhonebookToGoogle(googleEntry.UserDefinedFields, strGooglePB[3], kiesPhonebook.ReadingMiddleName);
                userdefined_PhonebookToGoogle(googleEntry.UserDefinedFields, strGooglePB[4], kiesPhonebook.FilterName);
                userdefined_PhonebookToGoogle(googleEntry.UserDefinedFields, strGooglePB[5], kiesPhonebook.GovermentID);
                userdefined_PhonebookToGoogle(googleEntry.UserDefinedFields, strGooglePB[6], kiesPhonebook.Account);
                userdefined_PhonebookToGoogle(googleEntry.UserDefinedFields, strGooglePB[7], kiesPhonebook.AsisstantNumber);
                userdefined_PhonebookToGoogle(googleEntry.UserDefinedFields, strGooglePB[8], kiesPhonebook.BloodType);
            }
            #endregion

            // A contact with no name, number, URL, address, IM, email or memo gets the nickname
            // "No name", so it is not saved blank.
            if (atLeastOneItem == false)
                googleEntry.Nickname = "No name";

            DebugLog("kiesPhonebook2goolecontact item mapping completed!");


            return true;

        }

        /// <summary>
        /// Returns the text after the last backslash, or the whole path when there is none (index
        /// -1 becomes 0).
        /// </summary>
        private string ExtractFileName(string filePath)
        {
            int index = 0;
            string retString = "";
            index = filePath.LastIndexOf("\\");
            retString = filePath.Substring(index + 1);

            return retString;
        }

        /// <summary>
        /// Uploads a phonebook photo to a Google contact as a 96-dpi JPEG. The file is looked up in
        /// the Local\Photo folder next to folderPath, then at ThumbNailPath itself. It returns the
        /// contact's full name on success and null on any failed precondition or error.
        /// </summary>
        private string setGooglePhoto(Contact entry, PhonebookItem item)
        {
            if (entry == null)
                return null;

            if (_pbProfile == null)
                return null;

            if (SupportLastModificationTime == false)
                return null;

            if (_pbProfile.IsPhotoSupported == false)
                return null;

            if (string.IsNullOrEmpty(item.ThumbNailPath))
                return null;

            if (item.Photo_Type != "IMAGE_PHOTO")
                return null;

            DebugLog(String.Format("[Google_Photo] start setGooglePhoto entry.Name.FullName='{0}', item.ThumbNailPath='{1}'", checkNullString(entry.Name.FullName), item.ThumbNailPath));

            FileStream imageStream = null;

            try
            {
                // new 추가된 연락처 사진은 PC저장소에 Local 폴더에 위치하고 Remote 폴더에서 Local 폴더에 위치된 사진을 copy 해서 사용해야 한다.   
                string filePath = folderPath.Substring(0, folderPath.LastIndexOf("\\")) + "\\Local\\Photo\\" + ExtractFileName(item.ThumbNailPath);

                // The Local\Photo path is tried first; when that file is missing, ThumbNailPath is
                // used if it exists, otherwise null is returned.
                FileInfo fi = new FileInfo(filePath);

                if (fi == null || !fi.Exists)
                {
                    // 실제 Remote 폴더에서 가져오려는 시도
                    DebugLog(string.Format("[Google_Photo] setGooglePhoto file not found!! localpath='{0}'", filePath));
                    filePath = item.ThumbNailPath;

                    FileInfo fiRemote = new FileInfo(item.ThumbNailPath);
                    if (fiRemote == null || !fiRemote.Exists)
                    {
                        DebugLog(string.Format("[Google_Photo] setGooglePhoto file not found!! localpath='{0}'", filePath));
                        return null;
                    }
                }

                // The image is loaded and re-encoded as JPEG whatever its file format, with the
                // resolution set to 96 dpi.
                Bitmap bitmap = new Bitmap(filePath);
                bitmap.SetResolution(96, 96);

                MemoryStream ms = new MemoryStream();
                bitmap.Save(ms, ImageFormat.Jpeg);
                ms.Seek(0, SeekOrigin.Begin);



                // A fresh ContactsRequest sends the photo to the entry's photo link.
                ContactsRequest cr = new ContactsRequest(requestSetting);
                cr.SetPhoto(entry, ms);

                ms.Close();
                bitmap.Dispose();

                DebugLog(String.Format("[Google_Photo] end setGooglePhoto localpath='{0}'", filePath));

                return entry.Name.FullName;
            }
            catch (System.Exception exc)
            {
                if (imageStream != null && imageStream.CanRead)
                    imageStream.Close();

                DebugLog(exc.ToString());
            }
            return null;
        }

        /// <summary>
        /// Starts the upload on a background thread after a 10-second delay and tracks the contact
        /// in _addContactPhotoList, which EndSession waits on.
        /// </summary>
        private void addContactPhoto(Contact googleContact, PhonebookItem kiesContact)
        {
            Thread start = new Thread(new ParameterizedThreadStart(addContactPhotoThread));
            start.IsBackground = true;
            start.Start(new object[] { googleContact, kiesContact, 10000 });
            _addContactPhotoList.Add(googleContact);
        }
        /// <summary>
        /// Starts the same worker with PHOTO_UPLOAD_SLEEP as its delay and does not add the contact
        /// to _addContactPhotoList.
        /// </summary>
        private void addContactPhoto(Contact googleContact, PhonebookItem kiesContact, int sleep)
        {
            Thread start = new Thread(new ParameterizedThreadStart(addContactPhotoThread));
            start.IsBackground = true;
            start.Start(new object[] { googleContact, kiesContact, PHOTO_UPLOAD_SLEEP });
        }

        /// <summary>
        /// Worker that waits, uploads the photo, then re-reads the contact to confirm a photo etag
        /// and URI exist. If the first check fails it waits and checks again, and uploads a second
        /// time when still missing. On confirmation it updates the metadata write time and releases
        /// EndSession when the last tracked upload is done.
        /// </summary>
        private void addContactPhotoThread(object param)
        {
            object[] objs = param as object[];

            Contact googleContact = objs[0] as Contact;
            PhonebookItem kiesContact = objs[1] as PhonebookItem;
            int sleep = (int)objs[2];
            Contact remoteContact = null;


            try
            {
                // The delay gives the newly inserted contact time to settle before the photo is
                // sent.
                Thread.Sleep(sleep);
                setGooglePhoto(googleContact, kiesContact);

                // 완료 여부를 파악하기 위해 파일 전송 완료를 알려주고 있는 PhotoEtag를 체크함.
                remoteContact = request.Retrieve<Contact>(new Uri(googleContact.Self));
                // An etag and URI on the re-read contact are taken as proof that the upload
                // arrived.
                if (remoteContact == null || string.IsNullOrEmpty(remoteContact.PhotoEtag) || remoteContact.PhotoUri == null)
                {
                    Thread.Sleep(PHOTO_UPLOAD_SLEEP);
                    remoteContact = request.Retrieve<Contact>(new Uri(googleContact.Self));
                    if (remoteContact == null || string.IsNullOrEmpty(remoteContact.PhotoEtag) || remoteContact.PhotoUri == null)
                    {
                        DebugLog(String.Format("[Google_Photo] Retry GoogleContact Photo Upload -> [Name={0},Path={1}]",
                            kiesContact.DisplayName, kiesContact.ThumbNailPath));
                        setGooglePhoto(googleContact, kiesContact);
                    }
                }


            }
            catch (Exception exc)
            {
                DebugLog(exc.ToString());
            }
            finally
            {
                // Runs after errors too; a contact that was never confirmed is logged as failed
                // and stays in _addContactPhotoList.
                if (remoteContact == null || string.IsNullOrEmpty(remoteContact.PhotoEtag) || remoteContact.PhotoUri == null)
                {
                    DebugLog(String.Format("[Google_Photo] GoogleContact Photo Upload ->Fail [Name={0},Path={1}]",
                        kiesContact.DisplayName, kiesContact.ThumbNailPath));
                }
                else
                {
                    ItemMetadata meta = null;
                    // The stored write time moves to the server's Updated time after the photo
                    // change.
                    metadataStore.TryGetItemContact(remoteContact.Self, out meta);
                    DebugLog(String.Format("[Google_Photo] addContactPhotoThread - Name={0}, oldLastWriteTimeUtc={1},newLastWriteTimeUtc={2},_addContactPhotoList.Count={3:d}"
                        , remoteContact.Name, meta.LastWriteTimeUtc.ToString("yyyy-MM-dd HH:mm:ss"), remoteContact.ContactEntry.Updated.ToString("yyyy-MM-dd HH:mm:ss")
                        , _addContactPhotoList.Count));

                    meta.LastWriteTimeUtc = remoteContact.ContactEntry.Updated;
                    metadataStore.SetItemInfo(meta);

                    // _photoWaitEvent is set only when the tracked list becomes empty through a
                    // confirmed upload.
                    _addContactPhotoList.Remove(googleContact);
                    if (_addContactPhotoList.Count == 0)
                    {
                        _photoWaitEvent.Set();
                        DebugLog("[Google_Photo] all addContactPhotoThread is Done!!!!!");
                    }

                }
            }
        }

        /// <summary>
        /// Deletes the contact's photo using its etag, then stores the contact's new Updated time
        /// in its metadata. It returns false and logs when any step throws, including when no
        /// metadata is found.
        /// </summary>
        private bool deleteContactPhoto(Contact contact)
        {

            try
            {
                ContactsRequest cr = new ContactsRequest(requestSetting);
                cr.Service.Delete(contact.PhotoUri, contact.PhotoEtag);

                Contact remote = request.Retrieve<Contact>(new Uri(contact.Self));
                ItemMetadata meta = null;
                metadataStore.TryGetItemContact(remote.Self, out meta);
                DebugLog(String.Format("deleteContactPhoto - UpdateMetadata.LastWriteUTC - Name={0}, oldLastWriteTimeUtc={1},newLastWriteTimeUtc={2}"
                    , remote.Name, meta.LastWriteTimeUtc.ToString("yyyy-MM-dd HH:mm:ss"), remote.ContactEntry.Updated.ToString("yyyy-MM-dd HH:mm:ss")));

                meta.LastWriteTimeUtc = remote.ContactEntry.Updated;
                metadataStore.SetItemInfo(meta);
            }
            catch (System.Exception exc)
            {
                DebugLog(exc.ToString());
                return false;
            }

            return true;
        }


        /// <summary>
        /// Finds a group by Self URI by fetching the whole group feed. A second attempt runs only
        /// after an exception; a fetch without a match returns null at once.
        /// </summary>
        protected Group FindGroup(string entryID)
        {
            if (string.IsNullOrEmpty(entryID))
                return null;

            for (int i = 0; i < 2; i++)
            {
                try
                {
                    Feed<Group> grouplist;
                    grouplist = request.GetGroups();

                    if (grouplist != null && grouplist.AtomFeed != null)
                    {
                        foreach (Group item in grouplist.Entries)
                        {
                            if (item.Self == entryID)
                                return item;
                        }
                    }
                    return null;
                }
                catch (System.Exception exc)
                {
                    DebugLog(exc.ToString());
                }
            }
            return null;
        }

        /// <summary>
        /// Queries the contacts of one group by its Id and returns null when there are none, which
        /// is how empty system groups are recognised during the scan.
        /// </summary>
        protected Feed<Contact> FindGroupContacts(Group googleGroup)
        {
            ContactsQuery query = new ContactsQuery(ContactsQuery.CreateContactsUri("default"));
            query.Group = googleGroup.Id;
            ContactsRequest cr = new ContactsRequest(requestSetting);
            Feed<Contact> testFeed = cr.Get<Contact>(query);

            if (testFeed.TotalResults == 0)
                return null;

            return testFeed;
        }

        /// <summary>
        /// Finds a contact by Self URI by fetching the whole contact feed, with one retry after an
        /// exception. Every caller that looks up a contact by Suid pays for a full feed read.
        /// </summary>
        protected Contact FindContact(string entrySelf)
        {

            if (string.IsNullOrEmpty(entrySelf))
                return null;

            for (int i = 0; i < 2; i++)
            {
                try
                {
                    Feed<Contact> feed;
                    feed = request.GetContacts();

                    if (feed != null && feed.AtomFeed != null)
                    {
                        foreach (Contact item in feed.Entries)
                        {
                            if (item.Self == entrySelf)
                                return item;
                        }
                    }
                    return null;
                }
                catch (System.Exception exc)
                {
                    DebugLog(exc.ToString());
                }
            }
            return null;
        }

        /// <summary>
        /// Resolves a membership HRef to a cached group. An HRef starting with "http:" is rewritten
        /// to "https:" and "/base/" to "/full/", to match the Self keys of the cache.
        /// </summary>
        protected PhoneBookGroupItem FindGroupItem(string entryID)
        {
            try
            {
                if (_groupList == null)
                    return null;

                PhoneBookGroupItem_Custom item = null;
                string compareStr = entryID;
                if (compareStr.Length > 5 && compareStr.Substring(0, 5) == "http:")
                {
                    compareStr = compareStr.Replace("http:", "https:");
                    compareStr = compareStr.Replace("/base/", "/full/");
                }
                if (_groupList.TryGetValue(compareStr, out item))
                {
                    return item.GroupItem;
                }
            }
            catch (System.Exception exc)
            {
                DebugLog(exc.ToString());
            }
            return null;
        }

        /// <summary>
        /// Looks up a converted contact by Self URI; null when the list is not built or has no such
        /// key.
        /// </summary>
        protected PhonebookItem FindPhonbookItem(string entrySelf)
        {
            try
            {
                if (_phonbookList == null)
                    return null;

                PhonebookItem pitem = null;
                if (_phonbookList.TryGetValue(entrySelf, out pitem))
                {
                    return pitem;
                }
            }
            catch (System.Exception exc)
            {
                DebugLog(exc.ToString());
            }
            return null;
        }

        /// <summary>
        /// Finds a group's cache key (Self URI) by the name it had when cached. An entry with a
        /// null OriginalName matches only a null name, and one with a null GroupItem ends the
        /// search with null.
        /// </summary>
        protected string FindGroupEntryID(PhoneBookGroupItem item)
        {
            try
            {
                if (_groupList == null)
                    return null;

                foreach (var group in _groupList)
                {
                    if (group.Value.OriginalName != null)
                    {
                        if (group.Value.OriginalName == item.GroupName)
                            return group.Key;
                    }
                    else
                    {
                        if (group.Value.GroupItem == null)
                            return null;

                        if (group.Value.OriginalName == item.GroupName)
                            return group.Key;
                    }
                }
            }
            catch (System.Exception exc)
            {
                DebugLog(exc.ToString());
            }
            return null;
        }
        /// <summary>
        /// Same name matching as FindGroupEntryID, but returns the group's Id, the value written as
        /// a contact membership HRef.
        /// </summary>
        protected string FindGroupID(PhoneBookGroupItem item)
        {
            try
            {
                if (_groupList == null)
                    return null;

                foreach (var group in _groupList)
                {
                    if (group.Value.OriginalName != null)
                    {
                        if (group.Value.OriginalName == item.GroupName)
                        {
                            return group.Value.GroupId;//Atom Link in feed
                        }
                    }
                    else
                    {
                        if (group.Value.GroupItem == null)
                            return null;

                        if (group.Value.OriginalName == item.GroupName)
                        {
                            return group.Value.GroupId;//Atom Link in feed
                        }
                    }
                }
            }
            catch (System.Exception exc)
            {
                DebugLog(exc.ToString());
            }
            return null;
        }

        /// <summary>
        /// Maps a PhonebookItem back to its Google Self URI through RecordID, so it works only for
        /// items made by makePhonbookList in this load.
        /// </summary>
        protected string FindContactEntrySelf(PhonebookItem item)
        {
            try
            {
                if (_phonbookList == null)
                    return null;

                foreach (var pitem in _phonbookList)
                {
                    if (pitem.Value.RecordID == item.RecordID)
                        return pitem.Key;
                }
            }
            catch (System.Exception exc)
            {
                DebugLog(exc.ToString());
            }
            return null;
        }

        /// <summary>
        /// Fills the group cache and then the contact list. The order matters, since contact
        /// conversion resolves group memberships through the cache. Nothing happens without a login
        /// token, and errors are logged, not thrown.
        /// </summary>
        public override void loadContacts()
        {
            try
            {
                if (AuthToken.Length == 0)
                {
                    DebugLog("not login..please login first.");
                    return;
                }

                query = new ContactsQuery(ContactsQuery.CreateContactsUri("default"));
                DebugLog("<===========start group and phonebook list.");
                makeGroupList();
                makePhonbookList();
                DebugLog("<===========end group and phonebook list.");
                return;
            }
            catch (System.Exception exc)
            {
                DebugLog(exc.ToString());
                return;
            }
        }

        /// <summary>
        /// Rebuilds the group cache from the group feed with RecordIDs starting at 0 in feed order,
        /// and sets groupdefaultId from the first group named "Contacts" if none is known yet.
        /// Unlike the scan, it keeps system groups and does not fill GroupId.
        /// </summary>
        protected void makeGroupList()
        {
            Feed<Group> feed = request.GetGroups();

            if (feed.AtomFeed != null)
            {
                groupfeedUri = new Uri(feed.AtomFeed.Feed);
                groupbatchUri = new Uri(feed.AtomFeed.Batch);
            }

            if (_groupList == null)
            {
                _groupList = new Dictionary<string, PhoneBookGroupItem_Custom>();
            }

            _groupList.Clear();
            group_recordid = 0;

            if (feed != null && feed.TotalResults > 0)
            {
                DebugLog(string.Format("get Feed<Group>.Entries={0}", (feed.TotalResults)));
                foreach (Group entry in feed.Entries)
                {
                    PhoneBookGroupItem_Custom groupItem = new PhoneBookGroupItem_Custom();
                    groupItem.GroupItem = targetGroup2kies(entry);
                    groupItem.OriginalName = groupItem.GroupItem.GroupName;
                    _groupList.Add(entry.Self, groupItem);

                    if (String.IsNullOrEmpty(groupdefaultId))
                    {
                        string name = "";
                        if (IsSystemGroup(entry) == false)
                        {
                            if (entry.GroupEntry != null)
                            {
                                name = checkNullString(entry.Title);
                            }
                        }
                        else
                        {
                            name = getSystemGroupName(entry);
                        }
                        if (name == groupDefaultName)
                        {
                            groupdefaultId = entry.Id;
                        }
                    }
                    DebugLog(String.Format(" get PhoneBookGroupItem.RecordID={0}, entry.Id={1}",
                                           groupItem.GroupItem.RecordID, entry.Id));
                }
            }
        }

        /// <summary>
        /// Looks up the default group only when none is known, taking the first group whose key
        /// name is "Contacts"; groupdefaultId stays empty when there is no such group.
        /// </summary>
        protected void setDefaultGroup()
        {
            if (!String.IsNullOrEmpty(groupdefaultId))
                return;

            Feed<Group> feed = request.GetGroups();

            if (feed.AtomFeed != null)
            {
                groupfeedUri = new Uri(feed.AtomFeed.Feed);
                groupbatchUri = new Uri(feed.AtomFeed.Batch);
            }

            if (feed != null && feed.TotalResults > 0)
            {
                DebugLog(string.Format("get Feed<Group>.Entries={0}", (feed.TotalResults)));
                foreach (Group entry in feed.Entries)
                {
                    string groupTitle = GetKeyName(entry);
                    DebugLog(String.Format("get Feed<Group>.Entries.GroupTitle='{0}', path={1}", groupTitle, entry.Id));

                    if (groupTitle == groupDefaultName)
                    {
                        groupdefaultId = entry.Id;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Converts every contact in the feed into a fresh _phonbookList with RecordIDs starting at
        /// 0. A repeated Self key throws out of Dictionary.Add.
        /// </summary>
        protected void makePhonbookList()
        {
            Feed<Contact> feed = request.GetContacts();

            if (feed.AtomFeed != null)
            {
                contactfeedUri = new Uri(feed.AtomFeed.Feed);
                contactbatchUri = new Uri(feed.AtomFeed.Batch);
            }

            _phonbookList = new Dictionary<string, PhonebookItem>();
            pb_recordid = 0;

            if (feed != null && feed.TotalResults > 0)
            {
                DebugLog(string.Format("get Feed<Contact>.Entries={0}", (feed.TotalResults)));
                foreach (Contact entry in feed.Entries)
                {
                    PhonebookItem item = targetContact2kies(entry);

                    _phonbookList.Add(entry.Self, item);

                    DebugLog(String.Format("get PhonebookItem.RecordID={0}, entry.Self={1}",
                                           item.RecordID, entry.Self));
                }
            }
        }

        /// <summary>
        /// Updates a group found in the cache by its original name; null when no cached group has
        /// that name.
        /// </summary>
        private Group modifyGroup(PhoneBookGroupItem item)
        {
            if (item == null)
                return null;

            string entryID = FindGroupEntryID(item);

            return modifyGroup(entryID, item);
        }

        /// <summary>
        /// Renames a Google group from the phonebook item and replaces its cache entry. A system
        /// group is returned unchanged as success. The update counts only when the returned title
        /// equals the title sent; otherwise null.
        /// </summary>
        private Group modifyGroup(string entryID, PhoneBookGroupItem item)
        {
            if (item == null)
                return null;

            if (string.IsNullOrEmpty(entryID))
                return null;

            try
            {
                DebugLog(String.Format("modify group='{0}' start.", (item.GroupName)));
                Group googleGroup = FindGroup(entryID);

                if (googleGroup == null)
                    return null;

                if (IsSystemGroup(googleGroup))
                {
                    DebugLog(String.Format("modify group='{0}' failed. system group can't change. but it's ok...", (googleGroup.SystemGroup)));
                    return googleGroup;
                }

                PhoneBookGroupItem_Custom newGroupItem = new PhoneBookGroupItem_Custom();
                newGroupItem.GroupItem = item;
                newGroupItem.OriginalName = item.GroupName;

                if (kiesGroup2target(googleGroup, item))
                {
                    Group newGroup = null;
                    newGroup = request.Update<Group>(googleGroup);
                    if (newGroup != null)
                    {
                        // The cache entry is replaced only after the server confirms the new
                        // title, so lookups by name keep using the old entry after a failed
                        // rename.
                        if (newGroup.Title == googleGroup.Title)
                        {
                            newGroupItem.GroupId = newGroup.Id;
                            _groupList[entryID] = newGroupItem;
                            DebugLog(string.Format("modify group='{0}' succeed.", (newGroup.Title)));
                            return newGroup;
                        }
                    }

                }
            }
            catch (System.Exception exc)
            {
                DebugLog(exc.ToString());
            }
            DebugLog(String.Format("update group='{0}' failed.", (item.GroupName)));
            return null;
        }


        /// <summary>
        /// Creates a Google group from the phonebook item in the group feed and caches it under the
        /// new Self URI. The Google title may be an adjusted name from validGroupName, while the
        /// cached OriginalName keeps the requested one.
        /// </summary>
        private Group insertGroup(PhoneBookGroupItem item)
        {
            if (item == null)
                return null;

            try
            {
                DebugLog(String.Format("insert group='{0}' start.", (item.GroupName)));
                Group googleGroup = new Group();
                googleGroup.AtomEntry = new GroupEntry();

                PhoneBookGroupItem_Custom groupItem = new PhoneBookGroupItem_Custom();
                groupItem.GroupItem = item;
                groupItem.OriginalName = item.GroupName;

                if (kiesGroup2target(googleGroup, item))
                {
                    Group newGroup = null;
                    newGroup = request.Insert<Group>(groupfeedUri, googleGroup);

                    if (newGroup != null)
                    {
                        if (groupItem.GroupId == null) //이경우가 있나? 일단 대비만..
                        {
                            // GroupId is derived from Self by switching "https:" to "http:" and
                            // "/full/" to "/base/", the reverse of the rewrite in FindGroupItem.
                            string groupId = newGroup.Self.Replace("https:", "http:");
                            groupId = groupId.Replace("/full/", "/base/");
                            groupItem.GroupId = groupId;
                        }

                        _groupList.Add(newGroup.Self, groupItem);
                        DebugLog(string.Format("insert group='{0}' succeed.", (newGroup.Title)));
                        return newGroup;
                    }
                }
            }
            catch (System.Exception exc)
            {
                DebugLog(exc.ToString());
            }
            DebugLog(String.Format("insert group='{0}' failed.", (item.GroupName)));
            return null;
        }

        /// <summary>
        /// Deletes the group matching the item's original name and drops it from the cache. A
        /// system group or one already gone from Google counts as success; only an unmatched name
        /// or an exception returns false.
        /// </summary>
        private bool deleteGroup(PhoneBookGroupItem item)
        {
            if (item == null)
                return false;

            try
            {
                string entryID = FindGroupEntryID(item);
                if (string.IsNullOrEmpty(entryID))
                    return false;

                DebugLog(String.Format("delete group='{0}' start.", (item.GroupName)));
                Group googleGroup = FindGroup(entryID);

                if (googleGroup != null)
                {
                    if (IsSystemGroup(googleGroup))
                    {
                        DebugLog(String.Format("delete group='{0}' failed. system group can't delete. but it's ok...", (googleGroup.SystemGroup)));
                        return true;
                    }
                    request.Delete<Group>(googleGroup);
                    _groupList.Remove(entryID);
                    DebugLog(String.Format("delete group='{0}' succeed.", (item.GroupName)));
                    return true;
                }
                else
                {
                    _groupList.Remove(entryID);
                    DebugLog(String.Format("delete group='{0}' succeed. - already deleted item in google site.", (entryID)));
                    return true;
                }
            }
            catch (System.Exception exc)
            {
                DebugLog(exc.ToString());
            }
            DebugLog(String.Format("delete group='{0}' failed.", (item.GroupName)));
            return false;
        }

        /// <summary>
        /// Deletes a group by Self URI without touching the cache. A system group or a group
        /// missing on Google still returns true.
        /// </summary>
        private bool deleteGroup(string entryID)
        {
            if (string.IsNullOrEmpty(entryID))
                return false;

            try
            {
                DebugLog(String.Format("delete group='{0}' start.", (entryID)));
                Group googleGroup = FindGroup(entryID);

                if (googleGroup != null)
                {
                    if (IsSystemGroup(googleGroup))
                    {
                        DebugLog(String.Format("delete group='{0}' failed. system group can't delete.", (googleGroup.Title)));
                        return true;
                    }
                    request.Delete<Group>(googleGroup);
                    DebugLog(String.Format("delete group='{0}' succeed.", (entryID)));
                    return true;
                }
                else
                {
                    DebugLog(string.Format("delete group='{0}' succeed. - already deleted item in google site.", (entryID)));
                    return true;
                }
            }
            catch (System.Exception exc)
            {
                DebugLog(exc.ToString());
            }
            DebugLog(String.Format("delete group='{0}' failed.", (entryID)));
            return false;
        }

        /// <summary>
        /// Modifies the contact whose RecordID matches in _phonbookList; null when none does.
        /// </summary>
        private Contact modifyContact(PhonebookItem item)
        {
            if (item == null)
                return null;

            string entrySelf = FindContactEntrySelf(item);

            return modifyContact(entrySelf, item);
        }


        /// <summary>
        /// Writes a phonebook item over an existing Google contact and then syncs the photo. A
        /// thumbnail path uploads the photo on the calling thread; no path removes a photo the
        /// contact has. It returns the updated contact, or null on any failure.
        /// </summary>
        private Contact modifyContact(string entrySelf, PhonebookItem item)
        {
            if (item == null)
                return null;
            if (string.IsNullOrEmpty(entrySelf))
                return null;

            string logname = item.LastName + item.FirstName;
            try
            {
                DebugLog(String.Format("update contact='{0}' start.", (logname)));
                Contact googleContact = FindContact(entrySelf);

                if (googleContact == null)
                    return null;

                Contact retContact;
                if (kiesContact2target(googleContact, item))
                {
                    retContact = modifyContact(googleContact);
                    if (retContact != null)
                    {
                        // Photo results do not change the return value; a failed upload or delete
                        // is only logged.
                        if (!string.IsNullOrEmpty(item.ThumbNailPath))
                            setGooglePhoto(retContact, item);
                        else if (string.IsNullOrEmpty(item.ThumbNailPath) && !string.IsNullOrEmpty(retContact.PhotoEtag))
                            deleteContactPhoto(retContact);

                        DebugLog(String.Format("update contact='{0}' succeed.", (logname)));
                        return retContact;
                    }
                }
            }
            catch (System.Exception exc)
            {
                DebugLog(exc.ToString());
            }
            DebugLog(String.Format("update contact='{0}' failed.", (logname)));
            return null;
        }

        /// <summary>
        /// Sends the modified entry to Google and returns the server's copy, or null after logging
        /// an error.
        /// </summary>
        private Contact modifyContact(Contact modify)
        {

            if (modify == null)
                return null;
            try
            {
                return request.Update<Contact>(modify);
            }
            catch (System.Exception exc)
            {
                DebugLog(exc.ToString());
            }
            return null;
        }

        /// <summary>
        /// Creates a Google contact from a phonebook item in the contact feed, so contactfeedUri
        /// has to be set by a scan first. A photo is uploaded afterwards on a tracked background
        /// thread.
        /// </summary>
        private Contact insertContact(PhonebookItem item)
        {

            if (item == null)
                return null;

            string logname = item.LastName + item.FirstName;

            try
            {

                DebugLog(String.Format("insert contact='{0}' start.", (logname)));
                Contact googleContact = new Contact();
                googleContact.AtomEntry = new ContactEntry();

                if (kiesContact2target(googleContact, item))
                {
                    // Only a non-null result counts as inserted; the returned entry carries the
                    // Self URI and Updated time that ApplyChangeData_forContact stores.
                    Contact newGoogleContact = request.Insert<Contact>(contactfeedUri, googleContact);

                    if (newGoogleContact != null)
                    {
                        if (!string.IsNullOrEmpty(item.ThumbNailPath))
                        {
                            addContactPhoto(newGoogleContact, item);
                        }
                        DebugLog(String.Format("insert contact='{0}' succeed.", (logname)));
                        return newGoogleContact;
                    }
                }
            }
            catch (System.Exception exc)
            {
                DebugLog(exc.ToString());
            }
            DebugLog(String.Format("insert contact='{0}' failed.", (logname)));
            return null;
        }

        /// <summary>
        /// Deletes the contact whose RecordID matches in _phonbookList; false when none does.
        /// </summary>
        private bool deleteContact(PhonebookItem item)
        {
            if (item == null)
                return false;

            try
            {
                string entrySelf = FindContactEntrySelf(item);
                if (String.IsNullOrEmpty(entrySelf))
                    return false;

                return deleteContact(entrySelf);
            }
            catch (System.Exception exc)
            {
                DebugLog(exc.ToString());
            }
            return false;
        }

        /// <summary>
        /// Deletes a contact by Self URI. A contact already gone from Google counts as deleted, and
        /// in batch mode the delete is only queued.
        /// </summary>
        private bool deleteContact(string entrySelf)
        {
            if (String.IsNullOrEmpty(entrySelf))
                return false;

            try
            {
                DebugLog(String.Format("delete contact='{0}' start.", (entrySelf)));
                Contact googleContact = FindContact(entrySelf);

                if (googleContact != null)
                {
                    // In batch mode the delete is queued and reported as succeeded before the
                    // server has processed it.
                    if (processType == PROCESS_TYPE.BATCH)
                    {
                        return addcontact_BatchProcess(googleContact, GDataBatchOperationType.delete);
                    }
                    request.Delete<Contact>(googleContact);
                    DebugLog(String.Format("delete contact='{0}' succeed.", (entrySelf)));
                    return true;
                }
                else
                {
                    DebugLog(string.Format("delete contact='{0}' succeed. - already deleted item in google site.", (entrySelf)));
                    return true;
                }
            }
            catch (System.Exception exc)
            {
                DebugLog(exc.ToString());
            }
            DebugLog(String.Format("delete contact='{0}' failed.", (entrySelf)));

            return false;
        }


        /// <summary>
        /// Tags the entry with the next operation id and type, queues it and lets
        /// docontact_BatchProcess flush when the queue reaches 100.
        /// </summary>
        private bool addcontact_BatchProcess(Contact entry, GDataBatchOperationType type)
        {
            DebugLog(string.Format("addcontact_BatchProcess type={0}, entry.Name='{1}'", type.ToString(), GetKeyName(entry)));

            GDataBatchEntryData data = new GDataBatchEntryData();
            data.Id = contactBatchId.ToString();
            data.Type = type;

            entry.BatchData = data;

            contactBatchList.Add(entry);
            contactBatchId++;

            docontact_BatchProcess(false);
            return true;
        }

        /// <summary>
        /// Sends the queued entries when there are 100, or when noCount is set and any are queued.
        /// Each entry goes out as its own one-entry batch request. Successful results have their
        /// metadata write time set to now; a "Fatal Error" result throws a server error. It returns
        /// 0 in every case.
        /// </summary>
        private int docontact_BatchProcess(bool noCount)
        {
            if (processType != PROCESS_TYPE.BATCH)
                return 0;

            // Example: with 37 queued, a call from addcontact_BatchProcess does nothing, and the
            // EndSession call with noCount true sends all 37.
            if ((noCount && contactBatchList.Count > 0) || contactBatchList.Count == 100)
            {
                DebugLog(string.Format("<===========start contact batch count={0}", contactBatchList.Count));

                List<Contact> contacts = new List<Contact>();

                // The list is reused for one entry at a time, so a failing entry does not take
                // others in the same request with it.
                foreach (Contact entry in contactBatchList)
                {
                    contacts.Clear();
                    contacts.Add(entry);
                    Feed<Contact> feed = request.Batch(contacts, contactbatchUri, GDataBatchOperationType.Default);

                    // A null feed returns at once, leaving the queue and batch id as they are.
                    if (feed == null)
                        return 0;

                    int cnt = 0;
                    foreach (Contact aux in feed.Entries)
                    {
                        //error delete..
                        if (aux.ToString() == "Fatal Error")
                        {
                            // A fatal batch result marks a server error and aborts the flush with
                            // an exception.
                            ErrorReason = Error_Reason.SERVERERROR;
                            DebugLog(String.Format("contact batch error - server error, delete contact not complete(Fatal Error)"));
                            throw new Exception();
                        }
                        else if (aux.BatchData.Status.Errors != null && aux.BatchData.Status.Errors.Count > 0)
                        {

                            string msg = "contact batch error - ";
                            foreach (Google.GData.Client.GDataBatchError error in aux.BatchData.Status.Errors)
                            {
                                msg = msg + aux.Name.FullName + ":";
                                msg += error.Reason;
                            }

                            cnt++;
                            continue;
                        }

                        //current time (because it's deleted aux.Updated.toString());
                        ItemMetadata meta = null;
                        // Deleted entries have no useful Updated time, so the current time is
                        // recorded in their metadata.
                        if (metadataStore.TryGetItem(aux.Self, out meta))
                        {
                            meta.LastWriteTimeUtc = DateTime.Now;
                            metadataStore.SetItemInfo(meta);
                        }

                        cnt++;
                    }
                    // Each one-entry request is logged as all succeeded only when its count of
                    // processed results equals the whole queue length.
                    DebugLog(string.Format("<===========end contact batch count={0}, {1}", feed.TotalResults, contactBatchList.Count == cnt ? "all succeed!!" : "some item failed!!"));
                }

                // The queue and the batch id counter are reset only after the whole queue has been
                // sent.
                contactBatchList.Clear();
                contactBatchId = 0;
            }
            return 0;
        }
    }
}
