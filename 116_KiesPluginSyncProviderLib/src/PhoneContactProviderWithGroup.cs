/*
 * Synchronizes phonebook contacts and contact groups between a sync metadata store and a local
 * device database, which is read either from an in-memory table store (USEMemDB) or through OLE DB
 * queries on a mirror database. The Sync Framework entry points (FindLocalChanges, LoadChangeData,
 * ApplyChangeData, CheckDuplicate, GetMetadataItem) dispatch by metadata or transfer type to a
 * group path or a contact path. Each of those paths then splits into a MemDB variant and a
 * MirrorDB variant. Group support is decided once from device field info in the constructor; when
 * it is off, most group methods return early. During a scan, groups are read into _groupList and
 * memberships into _matchList first, so that contact hashes and contact group lists can be
 * resolved from them. Applied changes are written to the local tables and sent or buffered as
 * Insert, Update or Delete actions, and on Dispose newly inserted items get the SUID read back
 * from the table before the store is saved.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.OleDb;
using System.Threading;

using Microsoft.Synchronization;
using CalleVex.Sync;

using Kies.Interface.Device;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.Util;

namespace Kies.Plugin.SyncProviderLib
{
    /// <summary>
    /// Adds group handling to PhoneContactProvider. Dispose sets the data provider, SQL builder,
    /// metadata store and group list to null, so an instance is not usable after it has been
    /// disposed.
    /// </summary>
    public class PhoneContactProviderWithGroup : PhoneContactProvider, IContactGroupProvider, IGroupProvider
    {
        /// <summary>
        /// Device field IDs passed to _deviceProfile.GetFieldInfo. GetGroupInfo reads the group
        /// count, the multi-group flag, the multi-group limit and the name length through them.
        /// convertValideGroup reads the name field again to cap the length of group names.
        /// </summary>
        private const int FIELD_ID_GROUP_MAX_ITEM_COUNT = 327771;
        private const int FIELD_ID_GROUP_NAME = 327772;
        private const int FIELD_ID_MULTI_GROUP = 327775;
        private const int FIELD_ID_MULTI_GROUP_MAX_COUNT = 327776;

        /// <summary>
        /// Created by GetGroupInfo only when the device reports a group count above zero, so it
        /// stays null whenever SupportGroup is false. FindGroupList and saveGroupMembers test it
        /// for null before they read MultiGroup.
        /// </summary>
        public GroupInfo _groupInfo = null;
        /// <summary>
        /// Contact-to-group pairs (PB_ID, GROUP_ID) read from GROUP_MEMBERS by MakeMatchList.
        /// FindGroupList(int) and GetMatchedIDList use it to look up a contact's groups by PB_ID.
        /// </summary>
        public GroupMatchItems _matchList = null;
        /// <summary>
        /// Groups known in this session. The local scan keys each entry by the group's SUID, while
        /// a group created by ApplyChangeDataCUForGroup_* is keyed by its new record ID. Each value
        /// keeps OriginalName, the name the entry was stored under, and GroupItem, whose RecordID
        /// links it to the GROUP_ID values in _matchList.
        /// </summary>
        public Dictionary<int, PhoneBookGroupItem_Custom> _groupList = null;
        /// <summary>
        /// Set by ApplyChangeData right after the first contact change, so initGroupMemebers
        /// empties GROUP_MEMBERS at most once per instance.
        /// </summary>
        private bool _initGroupMembers = false;

        public PhoneContactProviderWithGroup(SYNC_DATASTORE datastore,
                                             Guid replicaId,
                                             string folderPath,
                                             string knowledgeFilePath,
                                             string metadataFilePath,
                                             string tickCountFilePath,
                                             IDeviceConnection connection,
                                             ActionResultHandler actionHandler,
                                             string sAccount,
                                             int SyncDirection
                                             )
            : base(datastore,
                   replicaId,
                   folderPath,
                   knowledgeFilePath,
                   metadataFilePath,
                   tickCountFilePath,
                   connection,
                   actionHandler,
                   sAccount,
                   SyncDirection)
        {
            // Set before GetGroupInfo, which may turn it on but never off.
            SupportGroup = false;
            GetGroupInfo();
        }

        /// <summary>
        /// Dispatches the group scan by storage mode. iCurrent is passed by reference and then
        /// handed on to the contact scan, so one progress counter runs across both scans.
        /// </summary>
        public void FindLocalChangeForGroup(int iSequence, ref int iCurrent, int iTotal)
        {
            if (USEMemDB)
            {
                FindLocalChangeForGroup_MemDB(iSequence, ref iCurrent, iTotal);
            }
            else
            {
                FindLocalChangeForGroup_MirrorDB(iSequence, ref iCurrent, iTotal);
            }
        }

        /// <summary>
        /// Returns null, not an exception, when group support is off, when the item is null or not
        /// group metadata, or when its SUID is not an unsigned integer, for example '' or '-3'.
        /// Otherwise it returns whatever the storage-specific loader builds, which is also null
        /// when the row is gone.
        /// </summary>
        public object LoadChangeDataForGroup(ItemMetadata item)
        {
            SetLastProcessMethodInfo("Begin : LoadChangeData_forGroup");
            if (!SupportGroup)
            {
                return null;
            }
            if (item == null)
            {
                return null;
            }

            if (!(item is ItemGroupMetadata))
            {
                return null;
            }
            uint suid;
            if (!uint.TryParse(item.Suid, out suid))
            {
                return null;
            }
            if (USEMemDB)
            {
                return LoadChangeDataForGroup_MemDB(item, suid);
            }
            else
            {
                return LoadChangeDataForGroup_MirrorDB(item, suid);
            }
        }

        /// <summary>
        /// Dispatcher only; the SupportGroup check and the item checks are done by the
        /// storage-specific method.
        /// </summary>
        public void ApplyChangeDataForGroup(SaveChangeAction saveAction, ItemChange change, ItemMetadata item, SaveChangeContext saveChangeContext)
        {
            if (USEMemDB)
            {
                ApplyChangeDataForGroup_MemDB(saveAction, change, item, saveChangeContext);
            }
            else
            {
                ApplyChangeDataForGroup_MirrorDB(saveAction, change, item, saveChangeContext);
            }
        }

        /// <summary>
        /// Matches an incoming group against local metadata by its Uri, which is the group name,
        /// during first sync. On a match the incoming metadata takes over the local SUID, time,
        /// hash and old data, replaces the existing entry, and TotallySame is returned, so no group
        /// data is merged.
        /// </summary>
        public FirstSyncDuplicateState CheckDuplicateForGroup(ref ItemMetadata item, object sourceItem, out object targetItem)
        {
            SetLastProcessMethodInfo("Begin : CheckDuplicate_forGroup");
            // targetItem is always null on return; callers learn the outcome only from the
            // returned state and from the updated item.
            targetItem = null;
            if (!SupportGroup)
            {
                return FirstSyncDuplicateState.NoDuplicate;
            }
            // If we already know about the item, no duplicate
            ItemGroupMetadata syncItem = item as ItemGroupMetadata;
            // An item ID that is already in the store means this item has synced before, so no
            // name matching is needed.
            if (metadataStore.Has(syncItem.ItemId))
            {
                return FirstSyncDuplicateState.NoDuplicate;
            }

            // Check if we have an item with the same UID from a previous sync
            ItemMetadata existingItem;
            // An empty Uri skips the lookup, so unnamed groups are never merged. For example, an
            // incoming group 'Family' matches a stored group whose Uri is 'Family'.
            if (syncItem.Uri.Length > 0 && metadataStore.TryGetDuplicateItem(syncItem.Uri, out existingItem))
            {
                if (existingItem == null)
                {
                    return FirstSyncDuplicateState.NoDuplicate;
                }

                // Update the metadata to match what we found in the local store
                syncItem.Suid = existingItem.Suid;
                // The copied Suid links the incoming sync ID to the existing local record. Later
                // loads and applies then address that record instead of creating a second one.
                syncItem.LastWriteTimeUtc = existingItem.LastWriteTimeUtc;
                syncItem.Hash = existingItem.Hash;
                syncItem.MappedItem = true;
                syncItem.ItemOldData = (existingItem as ItemGroupMetadata).ItemOldData;
                // ChangeItemInfo swaps the existing entry for syncItem, which now carries the
                // incoming ItemId together with the local SUID.
                metadataStore.ChangeItemInfo(existingItem, syncItem);
                // AddedCount is increased for a merged group as well as for new ones.
                AddedCount++;
                DebugPrint(string.Format("Merged {0} {1} {2} {3}", syncItem.ItemId.ToString(), syncItem.Suid, syncItem.ChangeVersion.ToString(), syncItem.Uri), SYNC_TYPE.common);
                return FirstSyncDuplicateState.TotallySame;
            }
            return FirstSyncDuplicateState.NoDuplicate;
        }

        /// <summary>
        /// Fills item for an incoming group change. An unknown item always gets fresh group
        /// metadata. A known ID is taken from the store, and fresh metadata is made only when that
        /// lookup fails, with an empty Uri when there is no transfer data.
        /// </summary>
        public void GetMetadataItemForGroup(ref ItemMetadata item, TransferMechanism data, ItemChange change)
        {
            SetLastProcessMethodInfo("Begin : GetMetadataItem_forGroup");
            if (!SupportGroup)
            {
                return;
            }
            // If this item is unknown, we have to recreate the item
            if ((change.ChangeKind & ChangeKind.UnknownItem) == ChangeKind.UnknownItem)
            {
                // For an unknown-item change, no lookup is done: a new ItemGroupMetadata is built
                // from the change's ItemId and the transfer's Uri.
                item = new ItemGroupMetadata();

                ItemGroupMetadata outlookItem = item as ItemGroupMetadata;
                if (outlookItem != null)
                {
                    outlookItem.ItemId = change.ItemId;
                    outlookItem.Uri = (data as TransferGroupMechanism).Uri;
                }
            }
            else
            {
                if (!metadataStore.TryGetItem(change.ItemId, out item))
                {
                    item = new ItemGroupMetadata();

                    ItemGroupMetadata outlookItem = item as ItemGroupMetadata;
                    if (outlookItem != null)
                    {
                        item.ItemId = change.ItemId;
                        if (data == null)
                        {
                            outlookItem.Uri = string.Empty;
                        }
                        else
                        {
                            outlookItem.Uri = (data as TransferGroupMechanism).Uri;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Creates metadata for a group first seen in the local table. It gets a new random global
        /// ID and creation and change versions at the current _tickCount. Its Uri is the group
        /// name, and the group object is kept as ItemOldData for later name comparisons.
        /// </summary>
        public void SetInsertMetaForGroup(SYNC_TABLES type, string suid, string keyName, string hashString, object pbitem)
        {
            ItemGroupMetadata syncItem = new ItemGroupMetadata();
            syncItem.Uri = keyName;
            syncItem.IsTombstone = false;
            syncItem.ItemId = new SyncId(new SyncGlobalId(0, Guid.NewGuid()));
            // Using the same SyncVersion for creation and change gives the item no change after
            // its creation.
            syncItem.CreationVersion = new SyncVersion(0, _tickCount);
            syncItem.ChangeVersion = syncItem.CreationVersion;
            // LastWriteTimeUtc is filled from DateTime.Now, the local clock, and is not converted
            // to UTC.
            syncItem.LastWriteTimeUtc = DateTime.Now;
            syncItem.Hash = hashString;
            syncItem.Suid = suid;
            // A pbitem that is not a PhoneBookGroupItem leaves ItemOldData null through the
            // as-cast.
            syncItem.ItemOldData = pbitem as PhoneBookGroupItem;
            metadataStore.SetItemInfo(syncItem);
            DebugPrint(string.Format("setInsertMeta_Group name='{0}'", keyName), SYNC_TYPE.common);
            SetLastProcessMethodInfo("End : setInsertMeta_forGroup");
        }

        /// <summary>
        /// Group updates go through the shared setUpdateMeta, which uses the group lookup when type
        /// is PB_GROUP.
        /// </summary>
        public void SetUpdateMetaForGroup(SYNC_TABLES type, string suid, DateTime lastModified, string hashString)
        {
            setUpdateMeta(type, suid, lastModified, hashString);
        }

        /// <summary>
        /// Accepts either a list of current SUIDs, which tombstones every stored group missing from
        /// the list, or a single SUID. Any other object type reaches the string overload as null.
        /// </summary>
        public void SetDeleteMetaForGroup(SYNC_TABLES type, object suid)
        {
            if (suid is List<string>)
            {
                setDeleteMeta(type, suid as List<string>);
            }
            else
            {
                setDeleteMeta(type, suid as string);
            }
        }

        /// <summary>
        /// Loads every row of GROUP_MEMBERS into _matchList. FindLocalChanges calls it before both
        /// scans, so that contact hashes and contact group lists can be resolved from it. Rows are
        /// appended to an existing list, which is not cleared first.
        /// </summary>
        public void MakeMatchList()
        {
            SetLastProcessMethodInfo("Begin : MakeMatchList() ");
            if (!SupportGroup)
            {
                return;
            }
            if (_matchList == null)
            {
                _matchList = new GroupMatchItems();
            }
            if (USEMemDB)
            {
                // A missing GROUP_MEMBERS table leaves _matchList empty but non-null, so later
                // lookups simply find no memberships.
                MemDBTable table = _dataProvider.GetMemDBTable(getTableName(SYNC_TABLES.GROUP_MEMBERS));
                if (table == null)
                {
                    return;
                }
                MemDBRecord record = table.LoadFirstRecord();
                while (record != null)
                {
                    // Rows with an empty ID, PB_ID or GROUP_ID are skipped. Non-empty values go
                    // through int.Parse, which throws on text that is not a whole number.
                    String id = record.GetField("ID").ToString();
                    if (!string.IsNullOrEmpty(id))
                    {
                        String pb_id = record.GetField("PB_ID").ToString();
                        if (!string.IsNullOrEmpty(pb_id))
                        {
                            String g_id = record.GetField("GROUP_ID").ToString();
                            if (!string.IsNullOrEmpty(g_id))
                            {
                                GroupMacthItem item = new GroupMacthItem();
                                item.RecordID = int.Parse(id);
                                item.PB_ID = int.Parse(pb_id);
                                item.GROUP_ID = int.Parse(g_id);
                                _matchList.Add(item);
                            }
                        }
                    }
                    record = table.LoadNextRecord();
                }
            }
            else
            {
                // The mirror path reads the same three columns through OLE DB. The reader is
                // closed explicitly, and the connection is closed by the using block.
                using (OleDbConnection connection = new OleDbConnection(getConnectionString))
                {
                    string storeSuid = string.Format("SELECT * FROM {0}", getTableName(SYNC_TABLES.GROUP_MEMBERS));
                    OleDbCommand cmdSuid = new OleDbCommand(storeSuid, connection);
                    connection.Open();
                    OleDbDataReader reader = cmdSuid.ExecuteReader();
                    while (reader.Read())
                    {
                        String id = reader["ID"].ToString();
                        if (!string.IsNullOrEmpty(id))
                        {
                            String pb_id = reader["PB_ID"].ToString();
                            if (!string.IsNullOrEmpty(pb_id))
                            {
                                String g_id = reader["GROUP_ID"].ToString();
                                if (!string.IsNullOrEmpty(g_id))
                                {
                                    GroupMacthItem item = new GroupMacthItem();
                                    item.RecordID = int.Parse(id);
                                    item.PB_ID = int.Parse(pb_id);
                                    item.GROUP_ID = int.Parse(g_id);
                                    _matchList.Add(item);
                                }
                            }
                        }
                    }
                    reader.Close();
                }
            }
        }
        #region contact - with group
        /// <summary>
        /// Scans PB_GROUP in the in-memory store. Each record that passes checkCondition is
        /// compared against group metadata, entered into _groupList and counted for progress.
        /// Afterwards every stored group whose SUID was not seen is tombstoned.
        /// </summary>
        private void FindLocalChangeForGroup_MemDB(int iSequence, ref int iCurrent, int iTotal)
        {
            if (!SupportGroup)
            {
                return;
            }

            // _dicChangedGroupNameForPhone is rebuilt by this scan. It collects the names of new,
            // known and deleted groups, and the contact scan later reads it through
            // IsGroupNameChanged.
            _dicChangedGroupNameForPhone.Clear();

            DebugPrint("FindLocalChange_forGroup", SYNC_TYPE.common);

            //set empty items to be deleted
            List<string> listCurrentSuid = null;

            // _groupList survives between calls; entries are overwritten by SUID, not cleared.
            if (_groupList == null)
            {
                _groupList = new Dictionary<int, PhoneBookGroupItem_Custom>();
            }

            MemDBTable table = _dataProvider.GetMemDBTable(getTableName(SYNC_TABLES.PB_GROUP));

            MemDBRecord record = table.LoadFirstRecord();
            while (record != null)
            {
                if (IsSyncCancel)
                {
                    break;
                }
                List<string> list = null;
                // Records rejected by checkCondition are left out of listCurrentSuid. They are
                // rejected for another account, another two-phone mode, or a sync-history flag.
                if (!checkCondition(record, ref list))
                {
                    record = table.LoadNextRecord();
                    continue;
                }
                string suid = record.GetField("SUID").ToString();
                if (listCurrentSuid == null)
                {
                    listCurrentSuid = new List<string>();
                }
                listCurrentSuid.Add(suid);
                // get Item Uri
                string Uri = string.Empty;
                // Uri is the group name used as the match key. For SYNC_TYPE.Outlook_Contact, a
                // READ_ONLY group with a non-empty DISPLAY_NAME uses that display name; every
                // other record uses NAME. For example, ATTRIBUTE 'READ_ONLY', NAME 'x' and
                // DISPLAY_NAME 'Coworkers' give Uri 'Coworkers'.
                if (_enSyncType == SYNC_TYPE.Outlook_Contact
                    && record.GetField("ATTRIBUTE").ToString().Equals("READ_ONLY")
                    && !string.IsNullOrEmpty(record.GetField("DISPLAY_NAME").ToString()))
                {
                    Uri = record.GetField("DISPLAY_NAME").ToString();
                }
                else
                {
                    Uri = record.GetField("NAME").ToString();
                }
               
                // The record hash is stored with new metadata. For known groups only the name
                // comparison in FindLocalChangeCommon_forGroup decides whether an update is
                // recorded.
                string hash = GetHashString(record);
                // compare local item and metadata items
                FindLocalChangeCommon_forGroup(suid, Uri, hash, record.GetField("ID").ToString(), record);

                iCurrent++;
                ProgressEventArgs e = new ProgressEventArgs(iCurrent, iTotal, iSequence);
                CallFindLocalChangeEvent(e);
                record = table.LoadNextRecord();
            }

            // When no record passed, listCurrentSuid is null, and setDeleteMeta then tombstones
            // every stored group.
            setDeleteMeta(SYNC_TABLES.PB_GROUP, listCurrentSuid);
        }

        /// <summary>
        /// Same scan over the mirror database. The account and two-phone filters are appended as a
        /// WHERE clause, the group name always comes from NAME, and the query runs only when the
        /// table has rows. Unlike the MemDB variant, it does not clear _dicChangedGroupNameForPhone
        /// first.
        /// </summary>
        private void FindLocalChangeForGroup_MirrorDB(int iSequence, ref int iCurrent, int iTotal)
        {
            if (!SupportGroup)
            {
                return;
            }

            DebugPrint("FindLocalChangeFromMirrorDB_forGroup", SYNC_TYPE.common);
            //set empty items to be deleted
            List<string> listCurrentSuid = null;

            if (_groupList == null)
            {
                _groupList = new Dictionary<int, PhoneBookGroupItem_Custom>();
            }

            // With an empty table no query runs, listCurrentSuid stays null, and the final
            // setDeleteMeta tombstones every stored group.
            if (GetLocalItemCount(getTableName(SYNC_TABLES.PB_GROUP)) > 0)
            {
                using (OleDbConnection connection = new OleDbConnection(getConnectionString))
                {
                    string storeSuid = "SELECT * FROM " + getTableName(SYNC_TABLES.PB_GROUP);
                    storeSuid += checkCondition();

                    OleDbCommand cmdSuid = new OleDbCommand(storeSuid, connection);
                    connection.Open();
                    OleDbDataReader reader = cmdSuid.ExecuteReader();

                    while (reader.Read())
                    {
                        if (IsSyncCancel)
                        {
                            break;
                        }
                        string suid = reader["SUID"].ToString();
                        if (listCurrentSuid == null)
                        {
                            listCurrentSuid = new List<string>();
                        }
                        listCurrentSuid.Add(suid);

                        string Uri = reader["NAME"].ToString();
                        string hash = GetHashString(reader);

                        FindLocalChangeCommon_forGroup(suid, Uri, hash, reader["ID"].ToString(), reader);
                        iCurrent++;

                        ProgressEventArgs e = new ProgressEventArgs(iCurrent, iTotal, iSequence);
                        CallFindLocalChangeEvent(e);
                    }
                    reader.Close();
                }
            }

            //Finally check and remove deleted items.
            setDeleteMeta(SYNC_TABLES.PB_GROUP, listCurrentSuid);
        }

        /// <summary>
        /// Shared by both group scans. A SUID without group metadata gets new metadata unless the
        /// group is locked. A known SUID gets an update only when the name differs from both the
        /// stored Uri and the stored display name. Every scanned group, locked or not, is then put
        /// into _groupList under its SUID with its record ID, so that contact and apply steps can
        /// resolve it.
        /// </summary>
        public void FindLocalChangeCommon_forGroup(string suid, string groupName, string hash, string recordID, object recordData)
        {
            SetLastProcessMethodInfo("Begin : FindLocalChangeCommon_forGroup");

            ItemMetadata itemMetadata;
            if (!metadataStore.TryGetItemGroup(suid, out itemMetadata))
            {
                PhoneBookGroupItem item = null;

                // recordData is either a MemDBRecord or an OleDbDataReader. Anything that is not a
                // MemDBRecord is cast to the reader type.
                if (recordData is MemDBRecord)
                {
                    item = _sqlBuilder.GetGroup(recordData as MemDBRecord);
                }
                else
                {
                    item = _sqlBuilder.GetGroup(recordData as OleDbDataReader);
                }

                // A locked group gets no metadata, so this scan reports no change for it, but it
                // still enters _groupList below.
                if (!item.IsLock)
                {
                    SetInsertMetaForGroup(SYNC_TABLES.PB_GROUP, suid, groupName, hash, item);

                    // Dictionary.Add throws on a duplicate key, so ContainsKey keeps two groups
                    // with the same name from failing the scan.
                    if (!_dicChangedGroupNameForPhone.ContainsKey(groupName))
                    {
                        _dicChangedGroupNameForPhone.Add(groupName, groupName);
                    }
                }
                else
                {
                    DebugPrint(string.Format("FindLocalChangeCommon_forGroup IsLock=true, groupName='{0}'", groupName), SYNC_TYPE.common);
                }
            }
            else
            {
                if (!_dicChangedGroupNameForPhone.ContainsKey(groupName))
                {
                    _dicChangedGroupNameForPhone.Add(groupName, groupName);
                }
                // Both names must differ for a rename to be recorded. Example: with stored Uri
                // 'Family' and display name 'Family', a scanned name 'Family' records nothing,
                // while a scanned name 'Home' records an update with the current hash.
                if (((ItemGroupMetadata)itemMetadata).Uri != groupName
                    && ((ItemGroupMetadata)itemMetadata).ItemOldData.DisplayGroupName != groupName)
                {
                    SetUpdateMetaForGroup(SYNC_TABLES.PB_GROUP, suid, System.DateTime.Now, hash);
                }
            }
            // The entry's OriginalName equals the scanned name, and FindGroupItemByName later
            // matches contact group names against it. int.Parse throws if the SUID or the ID is
            // not a whole number.
            if (_groupList != null)
            {
                PhoneBookGroupItem groupItem = new PhoneBookGroupItem();
                groupItem.GroupName = groupName;
                groupItem.RecordID = int.Parse(recordID);
                PhoneBookGroupItem_Custom phoneBookGroupItem_Custom = new PhoneBookGroupItem_Custom();
                phoneBookGroupItem_Custom.GroupItem = groupItem;
                phoneBookGroupItem_Custom.OriginalName = groupName;
                _groupList[int.Parse(suid)] = phoneBookGroupItem_Custom;
            }
            SetLastProcessMethodInfo("End : FindLocalChangeCommon_forGroup");
        }

        /// <summary>
        /// Reads the group row by SUID and wraps it in a TransferGroupMechanism whose Uri is the
        /// current name. The metadata's old data and Uri are refreshed from the row and saved
        /// before returning, so a rename on the device reaches the store. Returns null when no row
        /// matches or the builder returns null.
        /// </summary>
        public object LoadChangeDataForGroup_MirrorDB(ItemMetadata item, uint suid)
        {
            ItemGroupMetadata groupItem = item as ItemGroupMetadata;
            if (groupItem == null)
            {
                return null;
            }
            TransferGroupMechanism tm = null;
            using (OleDbConnection connection = new OleDbConnection(getConnectionString))
            {
                // suid is a uint, so formatting it into the SQL text yields only digits.
                string sql = string.Format("SELECT TOP 1 * FROM {0} WHERE SUID = {1}", getTableName(SYNC_TABLES.PB_GROUP), suid);
                OleDbCommand cmd = new OleDbCommand(sql, connection);
                connection.Open();
                OleDbDataReader reader = cmd.ExecuteReader();
                if (reader.Read())
                {
                    PhoneBookGroupItem updatedGroup = _sqlBuilder.GetGroup(reader);
                    if (updatedGroup != null)
                    {
                        tm = new TransferGroupMechanism(updatedGroup, updatedGroup.GroupName);
                        tm.OldItemData = updatedGroup;
                        groupItem.ItemOldData = updatedGroup;
                        groupItem.Uri = updatedGroup.GroupName;
                        metadataStore.SetItemInfo(item);
                    }
                }
                reader.Close();
            }
            return tm;
        }

        //MemDB
        public object LoadChangeDataForGroup_MemDB(ItemMetadata item, uint suid)
        {
            // MemDB counterpart of the mirror loader. It finds the record by SUID, builds the
            // transfer from it, and refreshes ItemOldData and Uri in the metadata store. A missing
            // table or record yields null.
            if (!SupportGroup)
            {
                return null;
            }

            MemDBTable table = _dataProvider.GetMemDBTable(getTableName(SYNC_TABLES.PB_GROUP));
            if (table == null)
            {
                return null;
            }
            MemDBRecord record = table.GetRecordBySuid(suid);

            if (record == null)
            {
                return null;
            }

            PhoneBookGroupItem updatedGroup = _sqlBuilder.GetGroup(record);

            TransferGroupMechanism tm = new TransferGroupMechanism(updatedGroup, updatedGroup.GroupName);

            tm.OldItemData = updatedGroup;
            (item as ItemGroupMetadata).ItemOldData = updatedGroup;
            (item as ItemGroupMetadata).Uri = updatedGroup.GroupName;

            metadataStore.SetItemInfo(item);

            return tm;
        }

        /// <summary>
        /// Applies one incoming group change. Create without transfer data and
        /// UpdateVersionAndMergeData are ignored. A live item that is neither deleted nor only
        /// version-updated goes to the create/update path. So does a tombstone being recreated,
        /// which is an Update kind with a Create action. Any other tombstone goes to the delete
        /// path, and a live item with UpdateVersionOnly changes nothing here.
        /// </summary>
        public void ApplyChangeDataForGroup_MemDB(SaveChangeAction saveAction, ItemChange change, ItemMetadata item, SaveChangeContext saveChangeContext)
        {
            if (!SupportGroup)
            {
                return;
            }

            // If we don't know about this item, we can't apply updates
            if (item == null)
            {
                return;
            }

            if (!(item is ItemGroupMetadata))
            {
                return;
            }

            SetLastProcessMethodInfo("Begin : ApplyChangeData_forGroup");
            TransferGroupMechanism tm = saveChangeContext.ChangeData as TransferGroupMechanism;

            // A Create with no transfer data has nothing to insert.
            if (saveAction == SaveChangeAction.Create
                    && tm == null)
            {
                return;
            }

            // Groups have no field merge, so a merge request leaves the local group as it is.
            if (saveAction == SaveChangeAction.UpdateVersionAndMergeData)
            {
                return;
            }

            if (
                    (((change.ChangeKind != ChangeKind.Deleted)
                    && (saveAction != SaveChangeAction.UpdateVersionOnly))
                    && (!item.IsTombstone)
                    )
                    ||
                    (
                        (change.ChangeKind == ChangeKind.Update)
                        && (saveAction == SaveChangeAction.Create)
                        && (item.IsTombstone)
                    )
                )
            {
                DebugPrint("Applying changes..", SYNC_TYPE.common);
                // IsTombstone is cleared first, so a recreated group is live again.
                item.IsTombstone = false;
                PhoneBookGroupItem updatedData = tm.ItemData as PhoneBookGroupItem;

                // Write back mapping info to temporary storage
                item.Hash = "TempHash";
                // MappedItem marks the item as linked to a local record. For an inserted group,
                // InvalidateMetadata_ContactwithGroup later reads the record back by InsertID and
                // replaces the 'TempHash' value when no modification time is available.
                item.MappedItem = true;
                (item as ItemGroupMetadata).ItemOldData = updatedData;

                // Writes the group to the local table and sends or buffers the Insert or Update
                // action.
                ApplyChangeDataCUForGroup_MemDB(saveAction, item, tm, updatedData);
            }
            else if (item.IsTombstone)
            {
                // Tombstones that are not being recreated are removed from the device through the
                // delete path.
                ApplyChangeDataDeleteForGroup_MemDB(item);
            }
            SetLastProcessMethodInfo("End : ApplyChangeData_forGroup");
        }

        /// <summary>
        /// Inserts or updates one group in the in-memory table. First the name is trimmed to the
        /// device limit and given a suffix when it clashes with another group. Then the _groupList
        /// entry is added or replaced, and the metadata gets the record ID in InsertID and the
        /// final name as Uri. Finally the action is sent at once or buffered.
        /// </summary>
        public void ApplyChangeDataCUForGroup_MemDB(SaveChangeAction saveAction, ItemMetadata item, object tm, object updatedData)
        {
            if (!SupportGroup)
            {
                return;
            }
            TransferGroupMechanism transferMechanism = tm as TransferGroupMechanism;
            if (transferMechanism == null)
            {
                return;
            }

            PhoneBookGroupItem group = transferMechanism.ItemData as PhoneBookGroupItem;
            if (group == null)
            {
                return;
            }

            // id stays -1 when Suid is null or UnknownUri, because the && chain stops before
            // TryParse. A non-numeric Suid ends the method. For example, Suid '17' gives id 17,
            // while Suid 'abc' returns.
            int id = -1;
            if (item.Suid != null
                    && item.Suid != UnknownUri
                    && !int.TryParse(item.Suid, out id))
            {
                return;
            }

            // OriginalName takes the incoming name before convertValideGroup may rename group.
            // Contacts that refer to the incoming name therefore still find this entry through
            // FindGroupItemByName, while GroupItem, which is the same object, carries the new
            // name.
            PhoneBookGroupItem_Custom phoneBookGroupItem = new PhoneBookGroupItem_Custom();
            phoneBookGroupItem.GroupItem = group;
            phoneBookGroupItem.OriginalName = group.GroupName;

            // Passing id keeps this group's own _groupList entry out of the clash check; with id
            // -1 every entry is compared.
            convertValideGroup(group, id);
            int recordID = -1;
            PhoneActionType type = PhoneActionType.Insert;
            if (saveAction == SaveChangeAction.Create)
            {
                // Capacity check: with GroupMaxItemCount 10 and 10 groups already in _groupList,
                // the insert is skipped and the metadata gets no InsertID.
                if (_groupList.Count >= _groupInfo.GroupMaxItemCount)
                {
                    return;
                }

                // InsertData returns -1 on failure. Otherwise it returns the new record ID, which
                // also becomes this group's key in _groupList.
                recordID = _sqlBuilder.InsertData(null, group, _dataProvider, "");
                if (recordID == -1)
                {
                    return;
                }
                group.RecordID = recordID;
                _groupList[recordID] = phoneBookGroupItem;
                DebugPrint(string.Format("New Group ID = {0}", recordID.ToString()), SYNC_TYPE.common);
                // Setting Suid to UnknownUri marks the item for
                // InvalidateMetadata_ContactwithGroup, which reads the real SUID back by InsertID
                // on Dispose.
                item.Suid = UnknownUri;
            }
            else
            {
                // for recordID
                PhoneBookGroupItem grpItem = FindGroupItemBySUID(id);
                // The record ID comes from _groupList when the SUID is a key there. Otherwise it
                // is the LUID of the table record with that SUID. A group found in neither place
                // is not updated.
                if (grpItem != null)
                {
                    recordID = group.RecordID = grpItem.RecordID;
                }
                else
                {
                    MemDBTable grpTable = _dataProvider.GetMemDBTable(getTableName(SYNC_TABLES.PB_GROUP));
                    if (grpTable == null)
                    {
                        return;
                    }
                    MemDBRecord grpRecord = grpTable.GetRecordBySuid((uint)id);
                    if (grpRecord == null)
                    {
                        return;
                    }
                    recordID = group.RecordID = (int)grpRecord.LUID;
                }
                // A failed lookup returns before UpdateData, and a failed UpdateData (-1) returns
                // before _groupList or the metadata change.
                if (recordID == -1)
                {
                    return;
                }
                //update
                if (_sqlBuilder.UpdateData(null, group, item.Suid, _dataProvider) == -1)
                {
                    return;
                }
                // The replaced entry stays keyed by SUID and now holds the incoming name as
                // OriginalName.
                _groupList[id] = phoneBookGroupItem;
                type = PhoneActionType.Update;
            }
            if (recordID == -1)
            {
                return;
            }
            // Update the metadata insert id
            item.InsertID = recordID.ToString();
            // InsertID, the time and the final name are stored only after the table write
            // succeeded.
            item.LastWriteTimeUtc = DateTime.Now;
            (item as ItemGroupMetadata).Uri = group.GroupName;

            // SupportDirectSendAction chooses between sending the action now, with
            // OnDeviceResponse as the callback, and adding it to phoneActionBuffer2nd. That buffer
            // holds group actions apart from the contact buffer phoneActionBuffer.
            if (SupportDirectSendAction)
            {
                SendActionToPhoneImmediately_forGroup(type, (uint)recordID, OnDeviceResponse);
            }
            else
            {
                // Save and send
                phoneActionBuffer2nd.Add(new PhoneActionArgs(type, (uint)recordID));
            }
            // _requestCount is a shared PhoneProvider counter, and ApplyChangeData copies its peak
            // into TotalRequestCount.
            PhoneProvider._requestCount++;
            
        }


        /// <summary>
        /// Sends a Delete for the group whose SUID is in the metadata. The record ID is resolved
        /// from _groupList or from the table LUID. The method then removes the _groupList entry
        /// keyed by that record ID. A non-numeric SUID or an unresolved record ends the method
        /// after only the timestamp has changed.
        /// </summary>
        public void ApplyChangeDataDeleteForGroup_MemDB(ItemMetadata item)
        {
            if (!SupportGroup)
            {
                return;
            }

            // Update the metadata timestamp
            item.LastWriteTimeUtc = DateTime.Now;
            uint suid;

            // A SUID that is not an unsigned integer fails TryParse, so no Delete is sent for it.
            if (!uint.TryParse(item.Suid, out suid))
            {
                return;
            }

            int recordid = -1;
            PhoneBookGroupItem grpItem = FindGroupItemBySUID((int)suid);
            if (grpItem != null)
            {
                recordid = grpItem.RecordID;
            }
            else
            {
                MemDBTable grpTable = _dataProvider.GetMemDBTable(getTableName(SYNC_TABLES.PB_GROUP));
                if (grpTable == null)
                {
                    return;
                }
                MemDBRecord grpRecord = grpTable.GetRecordBySuid(suid);
                if (grpRecord == null)
                {
                    return;
                }
                recordid = (int)grpRecord.LUID;
            }
            if (recordid == -1)
            {
                return;
            }

            // Send delete request to Kies
            if (SupportDirectSendAction)
            {
                SendActionToPhoneImmediately_forGroup(PhoneActionType.Delete, (uint)recordid, OnDeviceResponse);
            }
            else
            {
                // Save and send
                phoneActionBuffer2nd.Add(new PhoneActionArgs(PhoneActionType.Delete, (uint)recordid));
            }

            // Dictionary.Remove returns false without throwing when the key is absent.
            _groupList.Remove(recordid);
            PhoneProvider._requestCount++;
        }

        /// <summary>
        /// Mirror-database counterpart of ApplyChangeDataForGroup_MemDB, with the same guard order
        /// and the same create/update, delete and no-op cases.
        /// </summary>
        public void ApplyChangeDataForGroup_MirrorDB(SaveChangeAction saveAction, ItemChange change, ItemMetadata item, SaveChangeContext saveChangeContext)
        {
            if (!SupportGroup)
            {
                return;
            }
            // If we don't know about this item, we can't apply updates
            if (item == null)
            {
                return;
            }

            if (!(item is ItemGroupMetadata))
            {
                return;
            }

            SetLastProcessMethodInfo("Begin : ApplyChangeData_forGroup");
            TransferGroupMechanism tm = saveChangeContext.ChangeData as TransferGroupMechanism;

            if (saveAction == SaveChangeAction.Create
                    && tm == null)
            {
                return;
            }

            if (saveAction == SaveChangeAction.UpdateVersionAndMergeData)
            {
                return;
            }

            if (((change.ChangeKind != ChangeKind.Deleted)
                    && ((saveAction != SaveChangeAction.UpdateVersionOnly))
                    && (!item.IsTombstone))
                   ||
                   ((change.ChangeKind == ChangeKind.Update
                    && (saveAction == SaveChangeAction.Create))
                    && (item.IsTombstone)))
            {
                DebugPrint("Applying changes..", SYNC_TYPE.common);
                item.IsTombstone = false;

                PhoneBookGroupItem updatedData = tm.ItemData as PhoneBookGroupItem;
               
                // Write back mapping info to temporary storage
                item.Hash = "TempHash";
                item.MappedItem = true;
                (item as ItemGroupMetadata).ItemOldData = updatedData;

                ApplyChangeDataCUForGroup_MirrorDB(saveAction, item, tm, updatedData);
            }
            else if (item.IsTombstone)
            {
                ApplyChangeDataDeleteForGroup_MirrorDB(item);
            }
            SetLastProcessMethodInfo("End : ApplyChangeData_forGroup");
        }

        /// <summary>
        /// Same steps as the MemDB variant, over one open OLE DB connection shared by the insert,
        /// the ID lookup and the update. Here both the create path and the update path end with
        /// Suid set to UnknownUri, so InvalidateMetadata_ContactwithGroup re-reads the SUID of
        /// updated groups by InsertID as well.
        /// </summary>
        public void ApplyChangeDataCUForGroup_MirrorDB(SaveChangeAction saveAction, ItemMetadata item, object tm, object updatedData)
        {
            if (!SupportGroup)
            {
                return;
            }
            TransferGroupMechanism transferMechanism = tm as TransferGroupMechanism;
            if (transferMechanism == null)
            {
                return;
            }
            PhoneBookGroupItem group = transferMechanism.ItemData as PhoneBookGroupItem;
            if (group == null)
            {
                return;
            }
            using (OleDbConnection connection = new OleDbConnection(getConnectionString))
            {
                connection.Open();
                int id = -1;
                if (item.Suid != null
                        && item.Suid != UnknownUri
                        && !int.TryParse(item.Suid, out id))
                {
                    return;
                }
                PhoneBookGroupItem_Custom groupItem = new PhoneBookGroupItem_Custom();
                groupItem.GroupItem = group;
                groupItem.OriginalName = group.GroupName;
                convertValideGroup(group, id);
                int recordID = -1;
                PhoneActionType type = PhoneActionType.Insert;
                if (saveAction == SaveChangeAction.Create)
                {
                    if (_groupList.Count >= _groupInfo.GroupMaxItemCount)
                    {
                        return;
                    }

                    recordID = _sqlBuilder.InsertData(connection, group, _dataProvider, "");
                    if (recordID == -1)
                    {
                        return;
                    }
                    group.RecordID = recordID;
                    _groupList[recordID] = groupItem;
                    DebugPrint(string.Format("New Group ID = {0}", recordID), SYNC_TYPE.common);
                    item.Suid = UnknownUri;
                }
                else
                {
                    // for recordID
                    PhoneBookGroupItem grpItem = FindGroupItemBySUID(id);
                    if (grpItem != null)
                    {
                        recordID = group.RecordID = grpItem.RecordID;
                    }
                    else
                    {
                        // Falls back to reading the group's ID column by SUID when _groupList has
                        // no entry for it. When no row is found, recordID stays -1 and the method
                        // returns.
                        string storeSuid = string.Format("SELECT ID FROM {0} where SUID={1}", getTableName(SYNC_TABLES.PB_GROUP), item.Suid);
                        OleDbCommand cmdSuid = new OleDbCommand(storeSuid, connection);
                        OleDbDataReader readerForGroupId = cmdSuid.ExecuteReader();
                        if (readerForGroupId.Read())
                        {
                            String grpId = readerForGroupId["ID"].ToString();
                            recordID = group.RecordID = int.Parse(grpId);
                        }
                        readerForGroupId.Close();
                    }
                    if (recordID == -1)
                    {
                        return;
                    }
                    //update
                    if (_sqlBuilder.UpdateData(connection, group, item.Suid, _dataProvider) == -1)
                    {
                        return;
                    }
                    _groupList[id] = groupItem;
                    type = PhoneActionType.Update;
                }
                if (recordID == -1)
                {
                    return;
                }
                // Update the metadata insert id
                item.Suid = UnknownUri;
                item.InsertID = recordID.ToString();
                item.LastWriteTimeUtc = DateTime.Now;
                (item as ItemGroupMetadata).Uri = group.GroupName;
                if (SupportDirectSendAction)
                {
                    SendActionToPhoneImmediately_forGroup(type, (uint)recordID, OnDeviceResponse);
                }
                else
                {
                    // Save and send
                    phoneActionBuffer2nd.Add(new PhoneActionArgs(type, (uint)recordID));
                }
                PhoneProvider._requestCount++;
            }
        }


        /// <summary>
        /// Resolves the record ID through _groupList or through a SELECT on PB_GROUP by SUID. It
        /// then sends or buffers the Delete and removes the _groupList entry keyed by that record
        /// ID. Here int.Parse throws for a non-numeric SUID, where the MemDB variant returns
        /// instead.
        /// </summary>
        public void ApplyChangeDataDeleteForGroup_MirrorDB(ItemMetadata item)
        {
            if (!SupportGroup)
            {
                return;
            }

            // Update the metadata timestamp
            item.LastWriteTimeUtc = DateTime.Now;

            int recordid = -1;
            PhoneBookGroupItem grpItem = FindGroupItemBySUID(int.Parse(item.Suid));
            if (grpItem != null)
            {
                recordid = grpItem.RecordID;
            }
            else
            {
                using (OleDbConnection grpConnection = new OleDbConnection(getConnectionString))
                {
                    grpConnection.Open();
                    item.LastWriteTimeUtc = DateTime.Now;
                    string storeGrpSuid = string.Format("SELECT ID FROM {0} where SUID={1}", getTableName(SYNC_TABLES.PB_GROUP), item.Suid);
                    OleDbCommand cmdGrpSuid = new OleDbCommand(storeGrpSuid, grpConnection);
                
                    OleDbDataReader readerForGroupId = cmdGrpSuid.ExecuteReader();
                    if (readerForGroupId.Read())
                    {
                        String grpId = readerForGroupId["ID"].ToString();
                        recordid = int.Parse(grpId);
                    }
                    readerForGroupId.Close();
                }
            }
            if (recordid == -1)
            {
                return;
            }

            // Send delete request to Kies
            if (SupportDirectSendAction)
            {
                SendActionToPhoneImmediately_forGroup(PhoneActionType.Delete, (uint)recordid, OnDeviceResponse);
            }
            else
            {
                // Save and send
                phoneActionBuffer2nd.Add(new PhoneActionArgs(PhoneActionType.Delete, (uint)recordid));
            }

            _groupList.Remove(recordid);
            PhoneProvider._requestCount++;
        }

        #endregion

        #region ContactProvider - with group

        /// <summary>
        /// Has an empty body; FindLocalChanges uses the private overload below.
        /// </summary>
        public void FindLocalChangeForContact(int iSequence)
        {
        }

        /// <summary>
        /// Dispatches the contact scan; iCurrent continues from the value the group scan left.
        /// </summary>
        private void FindLocalChangeForContact(int iSequence, ref int iCurrent, int iTotal)
        {
            if (USEMemDB)
            {
                FindLocalChangeForContact_MemDB(iSequence, ref iCurrent, iTotal);
            }
            else
            {
                FindLocalChangeForContact_MirrorDB(iSequence, ref iCurrent, iTotal);
            }

        }

        /// <summary>
        /// Returns null for a null or non-contact item, or for a SUID that is not an unsigned
        /// integer. Otherwise the MemDB loader answers from data cached during the scan, and the
        /// mirror loader reads the table.
        /// </summary>
        public object LoadChangeDataForContact(ItemMetadata item)
        {
            SetLastProcessMethodInfo("Begin : LoadChangeData_forContact");
            if (item == null)
            {
                return null;
            }

            if (!(item is ItemContactMetadata))
            {
                return null;
            }
            uint suid;
            if (!uint.TryParse(item.Suid, out suid))
            {
                return null;
            }
            if (USEMemDB)
            {
                return LoadChangeDataForContact_MemDB(item, suid);
            }
            else
            {
                return LoadChangeDataForContact_MirrorDB(item, suid);
            }
        }

        public void ApplyChangeDataForContact(SaveChangeAction saveAction, ItemChange change, ItemMetadata item, SaveChangeContext saveChangeContext)
        {
            if (USEMemDB)
            {
                ApplyChangeDataForContact_MemDB(saveAction, change, item, saveChangeContext);
            }
            else
            {
                ApplyChangeDataForContact_MirrorDB(saveAction, change, item, saveChangeContext);
            }
        }

        /// <summary>
        /// Decides on first sync how an incoming contact relates to a local one. A stored item ID
        /// means no duplicate. Otherwise local metadata is searched by name, mobile, email and
        /// messenger keys. On a hit the incoming metadata adopts the local SUID and replaces the
        /// local entry. The data then decide the state: no field difference gives TotallySame;
        /// otherwise merging the incoming data into the current phone data gives SameButConflict
        /// (null result), SameCanMerge (some fields) or NoItemMerge (none).
        /// </summary>
        public FirstSyncDuplicateState CheckDuplicateForContact(ref ItemMetadata item, object sourceItem, out object targetItem)
        {
            SetLastProcessMethodInfo("Begin : CheckDuplicate_forContact");
            ItemContactMetadata syncItem = item as ItemContactMetadata;
            PhonebookItem srcPBItem = sourceItem as PhonebookItem;
            targetItem = null;
            // If we already know about the item, no duplicate
            if (metadataStore.Has(syncItem.ItemId))
            {
                return FirstSyncDuplicateState.NoDuplicate;
            }

            // Check if we have an item with the same UID from a previous sync
            ItemMetadata existingItem;
            // The lookup uses Uri, MobileNumberUri, EmailAddressUri and MessengerAddressUri
            // together with _pbSettingInfo.
            if (metadataStore.TryGetDuplicateItem(syncItem.Uri, syncItem.MobileNumberUri, syncItem.EmailAddressUri, syncItem.MessengerAddressUri, out existingItem, _pbSettingInfo))
            {
                if (existingItem == null)
                {
                    return FirstSyncDuplicateState.NoDuplicate;
                }

                Dictionary<string, string> dicDiff = null;
                // Diff Phonebook-Data
                if (srcPBItem != null && ((ItemContactMetadata)existingItem).ItemOldData != null)
                {
                    // The diff needs both the incoming PhonebookItem and the stored old data. If
                    // either is missing, dicDiff stays null and the method goes on to the merge
                    // check instead of returning TotallySame.
                    PhonebookItem previousPhoneData106 = ((ItemContactMetadata)existingItem).ItemOldData;
                    // Before the diff, the stored data gets its groups attached. For
                    // SYNC_TYPE.Outlook_Contact its telephone number types are also changed by
                    // SyncHelper.ChangeTelNumTypeForOutlook using _pbProfile.
                    getContactGroups(previousPhoneData106);
                    if (_enSyncType == SYNC_TYPE.Outlook_Contact)
                    {
                        SyncHelper.ChangeTelNumTypeForOutlook(ref previousPhoneData106, _pbProfile);
                    }
                    dicDiff = PhonebookSyncHelper.GetDataDiff(
                        PhonebookSyncHelper.GetDataDictionary(previousPhoneData106),
                        PhonebookSyncHelper.GetDataDictionary(srcPBItem));
                }
                // Update the metadata to match what we found in the local store 
                syncItem.Suid = existingItem.Suid;
                // item and syncItem are the same object, so from here on item carries the local
                // SUID, and the Dic_SyncData lookup below uses that SUID.
                syncItem.LastWriteTimeUtc = existingItem.LastWriteTimeUtc;
                syncItem.Hash = existingItem.Hash;
                syncItem.MappedItem = true;
                syncItem.ItemOldData = (existingItem as ItemContactMetadata).ItemOldData;
                metadataStore.ChangeItemInfo(existingItem, syncItem);
                AddedCount++; // increase device's added count
                DebugPrint(string.Format("Merged {0} {1} {2} {3}", syncItem.ItemId.ToString(), syncItem.Suid, syncItem.ChangeVersion.ToString(), syncItem.Uri), SYNC_TYPE.common);

                // When CheckDiffDataSupportedDevice returns false for a non-empty diff, the diff
                // is cleared and the pair is reported as TotallySame.
                if (dicDiff != null && dicDiff.Count > 0 && !CheckDiffDataSupportedDevice(dicDiff))
                {
                    dicDiff.Clear();
                }

                if (dicDiff != null && dicDiff.Count == 0)
                {
                    return FirstSyncDuplicateState.TotallySame;
                }

                //Second Phonebook-Data
                object tmp = null;
                PhonebookItem pbitem106 = null;
                // Dic_SyncData holds the contacts read during the MemDB contact scan, keyed by
                // SUID.
                if (Dic_SyncData.TryGetValue(item.Suid, out tmp))
                {
                    pbitem106 = tmp as PhonebookItem;
                }
                getContactGroups(pbitem106);
                Dictionary<string, string> dicMerge = null;

                // The merge takes the incoming item as source and the current phone item as
                // target, and its result selects the returned state.
                dicMerge = PhonebookSyncHelper.GetMergeItemSource2Target(
                    PhonebookSyncHelper.GetDataDictionary(srcPBItem),
                    PhonebookSyncHelper.GetDataDictionary(pbitem106));

                if (dicMerge == null)
                {
                    return FirstSyncDuplicateState.SameButConflict;
                }
                else if (dicMerge.Count > 0)
                {
                    return FirstSyncDuplicateState.SameCanMerge;
                }
                else
                {
                    return FirstSyncDuplicateState.NoItemMerge;
                }

            }
            return FirstSyncDuplicateState.NoDuplicate;
        }

        /// <summary>
        /// Fills item for an incoming contact. An unknown item gets new contact metadata with all
        /// four match keys from the transfer, or is left untouched when there is no transfer data.
        /// A known ID is taken from the store, and new metadata is created only when that lookup
        /// fails, with an empty Uri when data is null.
        /// </summary>
        public void GetMetadataItemForContact(ref ItemMetadata item, TransferMechanism data, ItemChange change)
        {
            // If this item is unknown, we have to recreate the item
            if ((change.ChangeKind & ChangeKind.UnknownItem) == ChangeKind.UnknownItem)
            {
                if (data == null)
                {
                    return;
                }
                TransferContactMechanism tm = data as TransferContactMechanism;
                item = new ItemContactMetadata();
                ItemContactMetadata outlookItem = item as ItemContactMetadata;
                outlookItem.ItemId = change.ItemId;
                outlookItem.Uri = tm.Uri;
                outlookItem.MobileNumberUri = tm.MobileNumberUri;
                outlookItem.EmailAddressUri = tm.EmailAddressUri;
                outlookItem.MessengerAddressUri = tm.MessengerAddressUri;
            }
            else
            {
                if (!metadataStore.TryGetItem(change.ItemId, out item))
                {
                    item = new ItemContactMetadata();
                    ItemContactMetadata outlookItem = item as ItemContactMetadata;
                    item.ItemId = change.ItemId;
                    if (data == null)
                    {
                        outlookItem.Uri = string.Empty;
                    }
                    else
                    {
                        TransferContactMechanism tm = data as TransferContactMechanism;
                        outlookItem.Uri = tm.Uri;
                        outlookItem.MobileNumberUri = tm.MobileNumberUri;
                        outlookItem.EmailAddressUri = tm.EmailAddressUri;
                        outlookItem.MessengerAddressUri = tm.MessengerAddressUri;
                    }
                }
            }
        }


        #endregion

        #region Sync event with group
        /// <summary>
        /// Sequence 1 is the full local scan, in a fixed order. Memberships are loaded, the
        /// combined total is counted, and groups are scanned into _groupList. Contacts come last,
        /// because their group-aware hashes and group lists depend on both collections. Sequence 2
        /// runs only the manual merge scan, and only when _bToPhoneSyncFirst is set; other sequence
        /// values do nothing.
        /// </summary>
        protected override void FindLocalChanges(int iSequence)
        {
            DebugPrint("FindLocalChanges", SYNC_TYPE.common);
            if (iSequence == 1)
            {
                if (SupportGroup)
                {
                    MakeMatchList();
                }

                int current = 0;
                int total = 0;
                // Example: 120 contacts and 5 groups give a total of 125. The group scan reports
                // progress 1 to 5 and the contact scan continues from 6. Without group support
                // only contacts are counted.
                GetiTotalCount(ref total);
                // getsetPhonePrevItemCount receives the combined count here, and the same value
                // again at the start of the contact scan.
                getsetPhonePrevItemCount = total;
                //Group
                FindLocalChangeForGroup(iSequence, ref current, total);
                //without Group
                FindLocalChangeForContact(iSequence, ref current, total);
            }
            else if (iSequence == 2)
            {
                if (_bToPhoneSyncFirst)
                {
                    FindLocalChangesManualMerge(iSequence);
                }
            }
        }
        #endregion

        #region phoneprovider - general with group overriding methods
        /// <summary>
        /// Looks up metadata by the change's item ID and dispatches by metadata type. Unknown IDs
        /// and other metadata types return null, while a tombstone throws
        /// InvalidOperationException.
        /// </summary>
        public override object LoadChangeData(LoadChangeContext context)
        {
            DebugPrint("Enter LoadChangeData Function...", SYNC_TYPE.common);
            SetLastProcessMethodInfo("Begin : LoadChangeData");
            ItemMetadata item = null;
            metadataStore.TryGetItem(context.ItemChange.ItemId, out item);

            if (item == null)
            {
                return null;
            }

            if (item.IsTombstone)
            {
                throw new InvalidOperationException("Cannot load change data for a deleted item.");
            }

            object tm = null;

            if (item is ItemContactMetadata)
            {
                tm = LoadChangeDataForContact(item);
            }
            else if (item is ItemGroupMetadata)
            {
                tm = LoadChangeDataForGroup(item);
            }
            DebugPrint("Leave LoadChangeData Function...", SYNC_TYPE.common);
            SetLastProcessMethodInfo("End : LoadChangeData");
            return tm;
        }

        /// <summary>
        /// Entry point for every incoming change. For an Outlook datastore with
        /// SYNC_TYPE.Outlook_Contact and direction APPLY_ONLY_TARGET, nothing is applied. Group
        /// changes do not touch GROUP_MEMBERS. After each change, TotalRequestCount keeps the
        /// highest value _requestCount has reached.
        /// </summary>
        public override void ApplyChangeData(SaveChangeAction saveAction, ItemChange change, ItemMetadata item, SaveChangeContext saveChangeContext)
        {
            if (_eSyncDatastore == SYNC_DATASTORE.OUTLOOK && _enSyncType == SYNC_TYPE.Outlook_Contact && _SyncDirection == SyncApplyDirection.APPLY_ONLY_TARGET)
            {
                DebugPrint("SyncDirection is Target Side Only. ApplyChangeData is skipped.", SYNC_TYPE.Outlook_Contact);
                return;
            }
            DebugPrint("Enter ApplyChangeData Function...", SYNC_TYPE.common);
            SetLastProcessMethodInfo("Begin : ApplyChangeData");
            if (item is ItemContactMetadata)
            {
                // The flag is set right after the call, so GROUP_MEMBERS is emptied only before
                // the first contact change. Memberships written afterwards by saveGroupMembers go
                // into the emptied table.
                if (!_initGroupMembers)
                {
                    initGroupMemebers();
                    _initGroupMembers = true;
                }
                ApplyChangeDataForContact(saveAction, change, item, saveChangeContext);
            }
            else if (item is ItemGroupMetadata)
            {
                ApplyChangeDataForGroup(saveAction, change, item, saveChangeContext);
            }
            DebugPrint(string.Format("Request count = {0}", RequestCount), SYNC_TYPE.common);
            if (PhoneProvider._requestCount > TotalRequestCount)
            {
                TotalRequestCount = PhoneProvider._requestCount;
            }

            DebugPrint("Leave ApplyChangeData Function...", SYNC_TYPE.common);
            SetLastProcessMethodInfo("End : ApplyChangeData");
            return;
        }

        /// <summary>
        /// Dispatches by metadata type. targetItem is null unless a typed check sets it, and other
        /// metadata types count as NoDuplicate.
        /// </summary>
        public override FirstSyncDuplicateState CheckDuplicate(ref ItemMetadata item, object sourceItem, out object targetItem)
        {
            SetLastProcessMethodInfo("Begin : CheckDuplicate");
            targetItem = null;
            if (item is ItemContactMetadata)
            {
                return CheckDuplicateForContact(ref item, sourceItem, out targetItem);
            }
            else if (item is ItemGroupMetadata)
            {
                return CheckDuplicateForGroup(ref item, sourceItem, out targetItem);
            }
            return FirstSyncDuplicateState.NoDuplicate;
        }

        /// <summary>
        /// Chooses the typed builder from the transfer type. With no transfer data, an ID missing
        /// from the store gets ItemContactMetadata with an empty Uri. Any other transfer type
        /// leaves item unchanged.
        /// </summary>
        public override void GetMetadataItem(ref ItemMetadata item, TransferMechanism data, ItemChange change)
        {
            SetLastProcessMethodInfo("Begin : GetMetadataItem");
            if (data == null)
            {
                if (!metadataStore.TryGetItem(change.ItemId, out item))
                {
                    item = new ItemContactMetadata();
                    item.ItemId = change.ItemId;
                    (item as ItemContactMetadata).Uri = string.Empty;
                }
            }
            else if (data is TransferContactMechanism)
            {
                GetMetadataItemForContact(ref item, data, change);
            }
            else if (data is TransferGroupMechanism)
            {
                GetMetadataItemForGroup(ref item, data, change);
            }
            SetLastProcessMethodInfo("End : GetMetadataItem");
        }

        /// <summary>
        /// The order matters: InvalidateMetadata_ContactwithGroup reads the local tables through
        /// _dataProvider and saves metadataStore, so it runs before either is released. A cancelled
        /// sync skips it, and the store is then closed without that save. Afterwards references are
        /// nulled, the group list is cleared and the phone action buffers are emptied.
        /// </summary>
        public override void Dispose()
        {
            //Push Metadata
            if (!IsSyncCancel)
            {
                InvalidateMetadata_ContactwithGroup();
            }

            if (_dataProvider != null)
            {
                _dataProvider.Dispose();
                _dataProvider = null;
            }

            if (_sqlBuilder != null)
            {
                _sqlBuilder = null;
            }

	        if (_actionHandler != null)
	        {
	            _actionHandler = null;
	        }
            
	        if (_deviceConnection != null)
	        {
	            _deviceConnection = null;
	        }

            if (_deviceProfile != null)
            {
                _deviceProfile = null;
            }

            if (metadataStore != null)
            {
                metadataStore.CloseStore();
                metadataStore = null;
            }
            if (_groupList != null)
            {
                _groupList.Clear();
                _groupList = null;
            }
            ClearPhoneActionBuffer();
        }
        #endregion

        #region Group Base Methods
        /// <summary>
        /// Completes the metadata of items inserted during this sync, which are the live items
        /// whose Suid equals UnknownUri. Each is looked up by its InsertID record ID, and its Suid
        /// is set from the SUID column. Then either LastWriteTimeUtc is taken from the modification
        /// field or Hash from the record. The whole store is saved afterwards.
        /// </summary>
        protected void InvalidateMetadata_ContactwithGroup()
        {
            DebugPrint("InvalidateMetadata start", SYNC_TYPE.common);
            SetLastProcessMethodInfo("Begin : InvalidateMetadata_ContactwithGroup");

            // For a one-way pass toward the device side with SYNC_TYPE.Outlook_Contact, the
            // store's data is replaced by that of tempMetaDataStoreForOneDirectionSync before the
            // loop. That store holds the items the contact scans marked with hash
            // 'OneWaySyncModifiedHash'.
            if (_SyncDirection == SyncApplyDirection.APPLY_ONLY_DEVICE && _eSyncDatastore == SYNC_DATASTORE.OUTLOOK && _enSyncType == SYNC_TYPE.Outlook_Contact)
            {
                DebugPrint("SyncDirection is Outlook Side Only. MetaDataStore is restored to MetadataStore made before Sync.", SYNC_TYPE.Outlook_Contact);
                metadataStore.Data = tempMetaDataStoreForOneDirectionSync.Data;
            }

            foreach (ItemMetadata item in metadataStore.Data)
            {
                // Items whose Suid is already known, and tombstones, are skipped.
                if (item.Suid != UnknownUri || item.IsTombstone)
                {
                    continue;
                }
                string tableName = string.Empty;
                if (item is ItemContactMetadata)
                {
                    tableName = getTableName(SYNC_TABLES.PHONEBOOK);
                }
                else if (item is ItemGroupMetadata)
                {
                    tableName = getTableName(SYNC_TABLES.PB_GROUP);
                }

                if (USEMemDB)
                {
                    MemDBTable table = _dataProvider.GetMemDBTable(tableName);
                    if (table == null)
                    {
                        // A missing table ends the method here, before metadataStore.Save().
                        return;
                    }

                    uint insertid = 0;
                    // An InsertID that is not an unsigned integer is skipped, and that item keeps
                    // Suid UnknownUri.
                    if (!uint.TryParse(item.InsertID, out insertid))
                    {
                        continue;
                    }
                    //현재는 삽입 후 getRecord를 할 경우 값이 존재 하지 않는 경우가 있는데 그럼 무한 루프가 됨(실제 add됐는지 확인 불가능)
                    for (int j=0;j<2;j++)
                    {
                        MemDBRecord getRecord = null;
                        string suid = null;
                        // Reads are bounded: ten tries 100 ms apart in each of two rounds. That is
                        // at most 20 reads and about 2 seconds of sleeping per item, after which
                        // the item is left with Suid UnknownUri.
                        for (int i = 0; i < 10; i++)
                        {
                            getRecord = table.GetRecord(insertid);
                            if (getRecord != null && getRecord.GetField("SUID") != null)
                            {
                                suid = getRecord.GetField("SUID").ToString();
                                break;
                            }
                            else
                            {
                                Thread.Sleep(100);
                            }
                        }
                        // On success the modification time is used when it is supported and
                        // present; otherwise the record hash is stored. Either branch ends the
                        // outer loop.
                        if (getRecord != null && !string.IsNullOrEmpty(suid))
                        {
                            item.Suid = suid;
                            if (SupportLastModificationTime && getRecord.GetField(LastModificationField) != null && !string.IsNullOrEmpty(getRecord.GetField(LastModificationField).ToString()))
                            {
                                item.LastWriteTimeUtc = (DateTime)getRecord.GetField(LastModificationField);
                                break;
                            }
                            else
                            {
                                item.Hash = GetHashString(getRecord);
                                break;
                            }
                        }
                        else
                        {
                            DebugPrint("Suid is null from InvalidateMetadata", SYNC_TYPE.common);
                        }
                    }
                }  
                else
                {
                    using (OleDbConnection connection = new OleDbConnection(connectionString))
                    {
                        try
                        {
                            if (string.IsNullOrEmpty(item.InsertID))
                            {
                                continue;
                            }
                            // The ID is bound as an OleDbType.Integer parameter from the InsertID
                            // string; an empty InsertID was skipped just above.
                            string sql = string.Format("SELECT * FROM {0} where ID=?", tableName);
                            OleDbCommand cmd = new OleDbCommand(sql, connection);
                            cmd.Parameters.Add("@ID", OleDbType.Integer).Value = item.InsertID;
                            connection.Open();
                            OleDbDataReader reader = cmd.ExecuteReader();
                            if (reader.Read())
                            {
                                // Same choice as in the MemDB branch: the modification time when
                                // supported and non-empty, otherwise the record hash.
                                item.Suid = reader["SUID"].ToString();
                                if (SupportLastModificationTime && !string.IsNullOrEmpty(reader[LastModificationField].ToString()))
                                {
                                    item.LastWriteTimeUtc = (DateTime)reader[LastModificationField];
                                }
                                else
                                {
                                    item.Hash = GetHashString(reader);
                                }
                            }
                            reader.Close();
                        }
                        finally
                        {
                            if (connection != null)
                            {
                                connection.Dispose();
                            }
                        }
                    }
                }
            }
            DebugPrint("InvalidateMetadata middle", SYNC_TYPE.common);
            // Save runs once after all items and persists the read-back SUIDs together with any
            // one-way data swapped in above.
            metadataStore.Save();
            DebugPrint("InvalidateMetadata end", SYNC_TYPE.common);
            SetLastProcessMethodInfo("End : InvalidateMetadata_ContactwithGroup");
        }

        #region FindLocalChange - with group

        /// <summary>
        /// Scans PHONEBOOK through OLE DB, with the account and two-phone filters in the WHERE
        /// clause. Unknown SUIDs get new contact metadata. Known SUIDs are compared by the one-way
        /// marker, the modification time or the hash; a difference, or a forced first-sync SUID,
        /// records an update. Every stored contact whose SUID was not read is tombstoned at the
        /// end.
        /// </summary>
        private void FindLocalChangeForContact_MirrorDB(int iSequence, ref int iCurrent, int iTotalCount)
        {
            getsetPhonePrevItemCount = iTotalCount;
            List<string> listCurrentSuid = null;

            // iTotalCount is the combined contact and group count, so the query is skipped only
            // when that sum is zero. In that case listCurrentSuid stays null and every stored
            // contact is tombstoned.
            if (iTotalCount > 0)
            {
                using (OleDbConnection connection = new OleDbConnection(getConnectionString))
                {
                    string storeSuid = "SELECT * FROM " + getTableName(SYNC_TABLES.PHONEBOOK);
                    storeSuid += checkCondition();

                    OleDbCommand cmdSuid = new OleDbCommand(storeSuid, connection);
                    connection.Open();
                    OleDbDataReader reader = cmdSuid.ExecuteReader();
                    while (reader.Read())
                    {
                        if (IsSyncCancel)
                        {
                            break;
                        }

                        string suid = reader["SUID"].ToString();
                        if (listCurrentSuid == null)
                        {
                            listCurrentSuid = new List<string>();
                        }
                        listCurrentSuid.Add(suid);

                        // GetItemUri supplies the name key that CheckDuplicateForContact later
                        // matches on.
                        string Uri = GetItemUri(reader);

                        ItemMetadata existingItem;
                        if (!metadataStore.TryGetItemContact(suid, out existingItem))
                        {
                            //pim디비에 있으면서 LastupdatedTime 지원할 경우 정상적 작동
                            //pim디비에 있으면서 LastupdatedTime 지원하지 않을 경우(메모장 등) - hash값 비교로 변경
                            //신규 추가할 경우 - hash array이전의 pim넘겨줌
                            PhonebookItem item = _sqlBuilder.GetContact(reader);
                            DateTime date = new DateTime();
                            string hash = null;
                            // With modification-time support, the item's LastModificationTime is
                            // stored and hash stays null, so SetInsertMetaForContact stores no
                            // hash. Without that support, the time is now and a hash is stored,
                            // group-aware when groups are supported.
                            if (SupportLastModificationTime)
                            {
                                date = item.LastModificationTime;
                            }
                            else
                            {
                                date = System.DateTime.Now;
                                if (SupportGroup)
                                {
                                    hash = GetHashString_withGroup(reader, reader["ID"].ToString());
                                }
                                else
                                {
                                    hash = GetHashString(reader);
                                }
                            }

                            // compare local item and metadata items
                            if (_enSyncType == SYNC_TYPE.Outlook_Contact)
                            {
                                // For SYNC_TYPE.Outlook_Contact the mobile number key is taken
                                // from the built PhonebookItem; other sync types read it from the
                                // raw row. The email and messenger keys always come from the row.
                                SetInsertMetaForContact(suid, Uri, GetMobileNumber(item), GetEmailAddress(reader), GetMessengerAddress(reader), date, hash, item);
                            }
                            else
                            {
                                SetInsertMetaForContact(suid, Uri, GetMobileNumber(reader), GetEmailAddress(reader), GetMessengerAddress(reader), date, hash, item);
                            }
                        }
                        else
                        {
                            string hash = string.Empty;
                            bool bEquals = false;   //수정여부
                            // With SupportSyncHistory set, bEquals stays false, so every known
                            // contact records an update.
                            if (!SupportSyncHistory)
                            {
                                // A contact marked 'OneWaySyncModifiedHash' by an earlier one-way
                                // pass counts as changed once the direction has changed. With
                                // modification-time support its hash is also reset to 'TempHash'.
                                if (_isChangeSyncDirection && !string.IsNullOrEmpty(existingItem.Hash) && existingItem.Hash.Equals("OneWaySyncModifiedHash"))
                                {
                                    if (SupportLastModificationTime){existingItem.Hash = "TempHash";hash = "TempHash";}
                                    else
                                    {
                                        if (SupportGroup){hash = GetHashString_withGroup(reader, reader["ID"].ToString());}
                                        else{hash = GetHashString(reader);}
                                    }
                                    bEquals = false;
                                }
                                else if (SupportLastModificationTime && !string.IsNullOrEmpty(reader[LastModificationField].ToString()))
                                {
                                    // A modification time equal to
                                    // PhoneProvider.LASTMODIFIEDTIME_UNCHANGE, or equal to the
                                    // stored LastWriteTimeUtc, means unchanged; any other time
                                    // leaves bEquals false.
                                    if ((DateTime)reader[LastModificationField] == PhoneProvider.LASTMODIFIEDTIME_UNCHANGE)
                                    {
                                        bEquals = true;
                                    }
                                    else if ((DateTime)reader[LastModificationField] == existingItem.LastWriteTimeUtc)
                                    {
                                        bEquals = true;
                                    }
                                }
                                else
                                {
                                    // The hash path is used when modification times are
                                    // unsupported or the field is empty. The group-aware hash
                                    // includes the contact's group keys, so joining or leaving a
                                    // group changes it.
                                    if (SupportGroup)
                                    {
                                        hash = GetHashString_withGroup(reader, reader["ID"].ToString());
                                    }
                                    else
                                    {
                                        hash = GetHashString(reader);
                                    }
                                    bEquals = ((hash.Equals((existingItem as ItemContactMetadata).Hash)));
                                }
                            }
                            
                            // Besides real changes, SUIDs listed in lstFirstCustomSyncSuid are
                            // forced to update when _bToPhoneSyncFirst is set.
                            if (!bEquals
                                || (_bToPhoneSyncFirst
                                && lstFirstCustomSyncSuid.Exists(item => item == existingItem.Suid)))
                            {
                                DateTime lastModified = new DateTime();
                                // lastModified is the row's modification time when it is
                                // available, and now otherwise. On the modification-time path hash
                                // is empty, and setUpdateMeta then keeps the stored hash.
                                if (SupportLastModificationTime && !string.IsNullOrEmpty(reader[LastModificationField].ToString()))
                                {
                                    lastModified = (DateTime)reader[LastModificationField];
                                }
                                else
                                {
                                    lastModified = System.DateTime.Now;
                                }
                                setUpdateMeta(SYNC_TABLES.PHONEBOOK, suid, lastModified, hash);

                                //ONE WAY Sync 시 변경사항이 없어도 Modified 된 것으로
                                if (_enSyncType == SYNC_TYPE.Outlook_Contact && _SyncDirection == SyncApplyDirection.APPLY_ONLY_DEVICE)
                                {
                                    // In a one-way pass toward the device side, the changed item
                                    // is marked 'OneWaySyncModifiedHash' and stored in
                                    // tempMetaDataStoreForOneDirectionSync.
                                    // InvalidateMetadata_ContactwithGroup puts that store's data
                                    // in place on Dispose.
                                    existingItem.Hash = "OneWaySyncModifiedHash";
                                    tempMetaDataStoreForOneDirectionSync.SetItemInfo(existingItem);
                                }
                            }
                        }
                        iCurrent++;

                        ProgressEventArgs e = new ProgressEventArgs(iCurrent, iTotalCount, iSequence);
                        CallFindLocalChangeEvent(e);
                    }

                    reader.Close();
                }
            }
            //Finally check and remove deleted items.
            setDeleteMeta(SYNC_TABLES.PHONEBOOK, listCurrentSuid);
        }

        /// <summary>
        /// MemDB counterpart of the contact scan. It also attaches groups to each contact and
        /// caches the contact in Dic_SyncData for the MemDB loader and the duplicate and merge
        /// code. When GroupSyncOptionChanged is set, a contact whose groups include a name in
        /// _dicChangedGroupNameForPhone records an update. How deletions are found depends on sync
        /// history.
        /// </summary>
        private void FindLocalChangeForContact_MemDB(int iSequence, ref int iCurrent, int iTotalCount)
        {
            getsetPhonePrevItemCount = iTotalCount;

            //set empty items to be deleted
            List<string> listCurrentSuid = null;
            List<string> deletedID = null;
            // _table is the phonebook table cached on the instance; the apply, delete and merge
            // methods reuse it.
            if (_table == null)
            {
                _table = _dataProvider.GetMemDBTable(_mirrorDBTableName);
            }
            MemDBRecord record = _table.LoadFirstRecord();
            while (record != null)
            {
                if (IsSyncCancel)
                {
                    break;
                }

                //sync ing, sync cancel 에 체크 안해서 삭제에러 되는 것.
                if (!checkCondition(record, ref deletedID))
                {
                    record = _table.LoadNextRecord();
                    continue;
                }

                string suid = record.GetField("SUID").ToString();
                if (listCurrentSuid == null)
                {
                    listCurrentSuid = new List<string>();
                }
                listCurrentSuid.Add(suid);

                string Uri = GetItemUri(record);

                ItemMetadata existingItem;

                if (!metadataStore.TryGetItemContact(suid, out existingItem))
                {
                    //pim디비에 있으면서 LastupdatedTime 지원할 경우 정상적 작동
                    //pim디비에 있으면서 LastupdatedTime 지원하지 않을 경우(메모장 등) - hash값 비교로 변경
                    //신규 추가할 경우 - hash array이전의 pim넘겨줌
                    PhonebookItem item = _sqlBuilder.GetContact(record);
                    // Groups are attached before the item is cached and stored as ItemOldData, so
                    // both carry the group membership.
                    getContactGroups(item);
                    DateTime date = new DateTime();
                    string hash = null;
                    if (SupportLastModificationTime)
                    {
                        date = item.LastModificationTime;
                    }
                    else
                    {
                        date = System.DateTime.Now;
                        if (SupportGroup)
                        {
                            hash = GetHashString_withGroup(record, record.GetField("ID").ToString());
                        }
                        else
                        {
                            hash = GetHashString(record);
                        }
                    }

                    // compare local item and metadata items
                    if (_enSyncType == SYNC_TYPE.Outlook_Contact)
                    {
                        SetInsertMetaForContact(suid, Uri, GetMobileNumber(item), GetEmailAddress(record), GetMessengerAddress(record), date, hash, item);
                    }
                    else
                    {
                        SetInsertMetaForContact(suid, Uri, GetMobileNumber(record), GetEmailAddress(record), GetMessengerAddress(record), date, hash, item);
                    }
                    Update_DicSyncData(suid, item);
                }
                else
                {
                    string hash = string.Empty;
                    bool bEquals = false;   //수정여부
                    if (!SupportSyncHistory)
                    {
                        if (_isChangeSyncDirection && !string.IsNullOrEmpty(existingItem.Hash) && existingItem.Hash.Equals("OneWaySyncModifiedHash"))
                        {
                            if (SupportLastModificationTime) { existingItem.Hash = "TempHash"; hash = "TempHash"; }
                            else
                            {
                                if (SupportGroup) { hash = GetHashString_withGroup(record, record.GetField("ID").ToString()); }
                                else { hash = GetHashString(record); }
                            }
                            bEquals = false;
                        }
                        else if (SupportLastModificationTime)
                        {
                            // A null modification field counts as unchanged here; the mirror scan
                            // falls to the hash path when the field is empty.
                            if (record.GetField(LastModificationField) == null)
                            {
                                bEquals = true;
                            }
                            else if ((DateTime)record.GetField(LastModificationField) == PhoneProvider.LASTMODIFIEDTIME_UNCHANGE)
                            {
                                bEquals = true;
                            }
                            else if ((DateTime)record.GetField(LastModificationField) == existingItem.LastWriteTimeUtc)
                            {
                                bEquals = true;
                            }
                        }
                        else
                        {
                            if (SupportGroup)
                            {
                                hash = GetHashString_withGroup(record, record.GetField("ID").ToString());
                            }
                            else
                            {
                                hash = GetHashString(record);
                            }
                            bEquals = ((hash.Equals((existingItem as ItemContactMetadata).Hash)));
                        }
                    }
                    
                    ItemContactMetadata item = existingItem as ItemContactMetadata;
                    // The cached copy is read by the stored SUID, which equals the scanned suid
                    // for a match found by TryGetItemContact.
                    PhonebookItem tmp = GetPhonebookItem(item.Suid);
                    getContactGroups(tmp);
                    Update_DicSyncData(suid, tmp);
                    // Example: GroupSyncOptionChanged is set, the contact is in group 'Work', and
                    // 'Work' was seen in this group scan. The contact then records an update even
                    // if its hash or time is equal.
                    if (!bEquals || (_bToPhoneSyncFirst && lstFirstCustomSyncSuid.Exists(item1 => item1 == existingItem.Suid)) 
                        || IsGroupNameChanged(tmp.Groups))
                    {
                        DateTime lastModified = new DateTime();
                        if (SupportLastModificationTime)
                        {
                            // On this path the update time is taken directly from the record's
                            // modification field.
                            lastModified = (DateTime)record.GetField(LastModificationField);
                        }
                        else
                        {
                            lastModified = System.DateTime.Now;
                        }
                        setUpdateMeta(SYNC_TABLES.PHONEBOOK, suid, lastModified, hash);

                        //ONE WAY Sync 시 변경사항이 없어도 Modified 된 것으로
                        if (_enSyncType == SYNC_TYPE.Outlook_Contact && _SyncDirection == SyncApplyDirection.APPLY_ONLY_DEVICE)
                        {
                            existingItem.Hash = "OneWaySyncModifiedHash";
                            tempMetaDataStoreForOneDirectionSync.SetItemInfo(existingItem);
                        }
                    }
                }

                iCurrent++;

                ProgressEventArgs e = new ProgressEventArgs(iCurrent, iTotalCount, iSequence);
                CallFindLocalChangeEvent(e);
                record = _table.LoadNextRecord();
            }
            // After the first history sync, only the records that checkCondition collected in
            // deletedID are tombstoned, one by one. Otherwise the set difference is used: stored
            // SUIDs {10, 11, 12} and read records {10, 12} tombstone 11.
            if (SupportSyncHistory && !IsFirstSyncHistory)
            {
                if (deletedID != null && deletedID.Count > 0)
                {
                    foreach (string id in deletedID)
                    {
                        setDeleteMeta(SYNC_TABLES.PHONEBOOK, id);
                    }
                }
            }
            else
            {
                //Finally check and remove deleted item
                setDeleteMeta(SYNC_TABLES.PHONEBOOK, listCurrentSuid);
            }
        }
        #endregion

        #region LoadChangeDataForContact
        //MemDB
        public object LoadChangeDataForContact_MemDB(ItemMetadata item, uint suid)
        {
            // Builds the transfer only from Dic_SyncData, which the MemDB contact scan fills.
            // OldContact carries the stored ItemOldData next to the current data.
            ItemContactMetadata outlookItem = item as ItemContactMetadata;
            if (outlookItem == null)
            {
                return null;
            }
            
            //sync시에 받아온 phonebookdata가 dictionary값에 존재할 경우 읽지 않는다
            object _PBObject = null;

            TransferContactMechanism tm = null;
            // A SUID that is not cached returns null without reading the table.
            if (Dic_SyncData.TryGetValue(item.Suid, out _PBObject))
            {
                tm = tm = new TransferContactMechanism((PhonebookItem)_PBObject, outlookItem.Uri, 
                    outlookItem.MobileNumberUri, outlookItem.EmailAddressUri, outlookItem.MessengerAddressUri);
                tm.OldContact = outlookItem.ItemOldData;
            }
            return tm;
        }

        //MirrorDB
        public object LoadChangeDataForContact_MirrorDB(ItemMetadata item, uint suid)
        {
            // Reads the contact row by SUID and attaches its groups through _matchList when groups
            // are supported. It then wraps the contact with the four match keys from the metadata;
            // no row returns null.
            ItemContactMetadata outlookItem = item as ItemContactMetadata;
            if (outlookItem == null)
            {
                return null;
            }
            TransferContactMechanism tm = null;
            using (OleDbConnection connection = new OleDbConnection(getConnectionString))
            {
                string sql = string.Format("SELECT TOP 1 * FROM {0} WHERE SUID = {1}", getTableName(SYNC_TABLES.PHONEBOOK), suid);
                OleDbCommand cmd = new OleDbCommand(sql, connection);
                connection.Open();
                OleDbDataReader reader = cmd.ExecuteReader();
                if (reader.Read())
                {
                    PhonebookItem phoneContact = _sqlBuilder.GetContact(reader);
                    if (phoneContact == null)
                    {
                        return null;
                    }
                    //Group
                    if (SupportGroup)
                    {
                        // FindGroupList(int) returns null when no membership matches, which leaves
                        // the contact's Groups as built from the row.
                        object retobj = FindGroupList(phoneContact.RecordID);
                        if (retobj != null)
                        {
                            List<PhoneBookGroupItem> grouplist = retobj as List<PhoneBookGroupItem>;
                            if (phoneContact.Groups == null)
                            {
                                phoneContact.Groups = new List<PhoneBookGroupItem>();
                            }
                            phoneContact.Groups = grouplist;
                        }
                    }

                    tm = new TransferContactMechanism(phoneContact, outlookItem.Uri, outlookItem.MobileNumberUri, outlookItem.EmailAddressUri, outlookItem.MessengerAddressUri);
                    tm.OldContact = outlookItem.ItemOldData;
                }
                reader.Close();
            }
            return tm;
        }
        #endregion

        #region ApplyChangeDataForContact
        /// <summary>
        /// Applies one incoming contact change to the in-memory table. A merge request combines the
        /// incoming data into the cached phone copy and updates the record. A live change, or a
        /// tombstone recreated by an Update kind with Create action, inserts or updates. Other
        /// tombstones are deleted only when at least one match key is not an empty string.
        /// </summary>
        public void ApplyChangeDataForContact_MemDB(SaveChangeAction saveAction, ItemChange change, ItemMetadata item, SaveChangeContext saveChangeContext)
        {
            SetLastProcessMethodInfo("Begin : ApplyChangeData_forContact");
            if (item == null)
            {
                return;
            }

            if (!(item is ItemContactMetadata))
            {
                return;
            }
            TransferContactMechanism tm = saveChangeContext.ChangeData as TransferContactMechanism;
            if (saveAction == SaveChangeAction.Create
                    && tm == null)
            {
                return;
            }

            if (saveAction == SaveChangeAction.UpdateVersionAndMergeData)
            {
                object _PBObject = null;
                PhonebookItem afterItem = null;

                // The phone copy comes from Dic_SyncData. It is converted with
                // ConvertValidTargetItem and gets its groups attached before the merge.
                if (Dic_SyncData.TryGetValue(item.Suid, out _PBObject))
                {
                    afterItem = _pbProfile.ConvertValidTargetItem((PhonebookItem)_PBObject);
                    getContactGroups(afterItem);
                }
                // Merge direction: the incoming tm.Contact is the source and the phone copy is the
                // target. A non-null diff is written into afterItem, which then replaces the
                // record.
                Dictionary<string, string> dicDiff = PhonebookSyncHelper.GetMergeItemSource2Target(
                    PhonebookSyncHelper.GetDataDictionary(tm.Contact),
                    PhonebookSyncHelper.GetDataDictionary(afterItem));

                if (dicDiff != null)
                {
                    SyncHelper.GetPhonebookItemFromDiffDic(dicDiff, afterItem);
                }
                ApplyChangeDataMergeForContact_MemDB(item, afterItem);
            }
            else if (!(item is ItemContactMetadata)
                  || (((change.ChangeKind != ChangeKind.Deleted)
                        && ((saveAction != SaveChangeAction.UpdateVersionOnly)))
                        && (!item.IsTombstone))
                   ||
                   ((change.ChangeKind == ChangeKind.Update
                        && (saveAction == SaveChangeAction.Create))
                        && (item.IsTombstone)))
            {
                // The incoming contact is converted by _pbProfile.ConvertValidTargetItem, and the
                // converted copy becomes the metadata's ItemOldData.
                object _PBObject = _pbProfile.ConvertValidTargetItem((PhonebookItem)tm.Contact);
                item.IsTombstone = false;

                // Write back mapping info to temporary storage
                item.Hash = "TempHash";
                item.MappedItem = true;
                (item as ItemContactMetadata).ItemOldData = (PhonebookItem)_PBObject;
                ApplyChangeDataCUForContact_MemDB(saveAction, item, tm, _PBObject);
            }
            else if (item.IsTombstone)
            {
                // A tombstone whose Uri, MobileNumberUri and EmailAddressUri all equal the empty
                // string sends no Delete.
                if ((item as ItemContactMetadata).Uri != string.Empty
                    || (item as ItemContactMetadata).MobileNumberUri != string.Empty
                    || (item as ItemContactMetadata).EmailAddressUri != string.Empty)
                {
                    ApplyChangeDataDeleteForContact_MemDB(item);
                }
            }
            SetLastProcessMethodInfo("End : ApplyChangeData_forContact");
        }

        /// <summary>
        /// Inserts or updates one contact in the phonebook table. It then writes the contact's
        /// group memberships, sets InsertID and LastWriteTimeUtc, and sends the Insert or Update or
        /// buffers it in phoneActionBuffer.
        /// </summary>
        public void ApplyChangeDataCUForContact_MemDB(SaveChangeAction saveAction, ItemMetadata item, object tm, object updatedData)
        {
            TransferContactMechanism transferMechanism = tm as TransferContactMechanism;
            if (transferMechanism == null)
            {
                return;
            }
            PhonebookItem pitem = transferMechanism.ItemData as PhonebookItem;
            if (pitem == null)
            {
                return;
            }

            if (_table == null)
            {
                _table = _dataProvider.GetMemDBTable(_mirrorDBTableName);
            }
            if (_table == null)
            {
                return;
            }
            // Every written contact gets the current account and, when two-phone mode is
            // supported, the current mode.
            pitem.SyncAccountName = getCurrentAccount;
            if (getSupportTwoPhoneMode)
            {
                pitem.TwophoneMode = getCurrentTwoPhoneMode;
            }
            int recordID = -1;
            PhoneActionType type = PhoneActionType.Insert;
            if (saveAction == SaveChangeAction.Create)
            {
                // Example: 995 contacts at scan time, 5 added during this sync and a maximum of
                // 1000 skip the insert.
                if (PhonePrevItemCount + PhoneRealAddedCount >= PhoneMaxItemCount)
                {
                    return;
                }
                // Suid becomes UnknownUri before the insert, so
                // InvalidateMetadata_ContactwithGroup later reads the SUID back through InsertID.
                item.Suid = UnknownUri;
                // Save the item
                FindGroupList(pitem);
                // FindGroupList has just replaced the contact's group names with matched
                // _groupList items that carry record IDs; saveGroupMembers uses those IDs for
                // GROUP_ID.
                recordID = _sqlBuilder.InsertData(null, pitem, _dataProvider, string.Empty);
                if (recordID == -1)
                {
                    return;
                }
                DebugPrint(string.Format("New Contact ID = {0}", recordID.ToString()), SYNC_TYPE.common);
                pitem.RecordID = recordID;
                //group
                saveGroupMembers(pitem);

                // PhoneRealAddedCount counts successful inserts and feeds the capacity check
                // above.
                PhoneRealAddedCount++;
            }
            else
            {
                //MemDB
                uint id;
                if (!uint.TryParse(item.Suid, out id))
                {
                    return;
                }

                FindGroupList(pitem);

                bool bChange = false;
                MemDBRecord getRecord = _table.GetRecordBySuid(id);
                // When no record has the SUID and a later history sync is active, the contact is
                // inserted under that same SUID and the update is skipped. Otherwise the change is
                // dropped.
                if (getRecord == null)
                {
                    //show 항목이 들어올 때
                    //비활성화된 Pim을 다시 활성화시켜야할 때
                    //single 항목이 들어올 때
                    if (SupportSyncHistory && !IsFirstSyncHistory)
                    {
                        recordID = _sqlBuilder.InsertData(null, pitem, _dataProvider, id.ToString());
                        bChange = true;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    recordID = (int)getRecord.LUID;
                }

                if (recordID == -1)
                {
                    return;
                }
                // Memberships are appended once the record ID is known, into a GROUP_MEMBERS table
                // that was emptied before the first contact change.
                pitem.RecordID = recordID;
                // Update the existing record
                saveGroupMembers(pitem);
                if (!bChange)
                {
                    if (_sqlBuilder.UpdateData(null, pitem, item.Suid, _dataProvider) == -1)
                    {
                        return;
                    }
                }
                type = PhoneActionType.Update;
            }
            if (recordID == -1)
            {
                return;
            }

            // Update the metadata insert id
            item.InsertID = recordID.ToString();
            // LastWriteTimeUtc takes the contact's own modification time when supported, and the
            // current time otherwise.
            if (SupportLastModificationTime)
            {
                item.LastWriteTimeUtc = pitem.LastModificationTime;
            }
            else
            {
                item.LastWriteTimeUtc = System.DateTime.Now;
            }
            if (SupportDirectSendAction)
            {
                SendActionToPhoneImmediately(type, (uint)recordID, OnDeviceResponse);
            }
            else
            {
                // Save and send
                phoneActionBuffer.Add(new PhoneActionArgs(type, (uint)recordID));
            }
            PhoneProvider._requestCount++;
            
        }

        /// <summary>
        /// Sends a Delete for the contact's record. When a later history sync is active and no
        /// record has the SUID, a minimal contact is inserted under the same SUID. It has first
        /// name 'DeletingItem' and one FIXED_NUM number, and the Delete then targets that record.
        /// In other cases a missing record ends the method.
        /// </summary>
        public void ApplyChangeDataDeleteForContact_MemDB(ItemMetadata item)
        {
            DateTime time = DateTime.Now;
            item.LastWriteTimeUtc = time;
            uint suid;
            if (!uint.TryParse(item.Suid, out suid))
            {
                return;
            }

            if (_table == null)
            {
                _table = _dataProvider.GetMemDBTable(_mirrorDBTableName);
            }
            if (_table == null)
            {
                return;
            }

            int recordid = -1;
            MemDBRecord record = _table.GetRecordBySuid(suid);

            if (record == null)
            {
                if (SupportSyncHistory && !IsFirstSyncHistory)
                {
                    PhonebookItem phItem = new PhonebookItem();
                    phItem.FirstName = "DeletingItem";
                    phItem.TelNum.Add(new TelNumbers());
                    phItem.TelNum[0].Type = TelNumbers.TEL_TYPE.FIXED_NUM;
                    phItem.TelNum[0].Value = "1234";
                    recordid = _sqlBuilder.InsertData(null, phItem, _dataProvider, suid.ToString());
                }
                else
                {
                    return;
                }
            }
            else
            {
                // A null SYNC_MODIFIED_TYPE reads as empty, so only an explicit '2' stops the
                // Delete.
                String type = record.GetField("SYNC_MODIFIED_TYPE") == null ? "" : record.GetField("SYNC_MODIFIED_TYPE").ToString();
                if (type == "2")
                {
                    return;
                }
                recordid = (int)record.LUID;
            }
            if (recordid == -1)
            {
                return;
            }

            // Send delete request to Kies
            if (SupportDirectSendAction)
            {
                SendActionToPhoneImmediately(PhoneActionType.Delete, (uint)recordid, OnDeviceResponse);
            }
            else
            {
                // Save and send
                phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Delete, (uint)recordid));
            }
            PhoneProvider._requestCount++;
        }

        /// <summary>
        /// Writes the merged item over the record with the metadata's SUID, then reads the record
        /// for its LUID to set InsertID. It rewrites the group memberships and sends or buffers an
        /// Update. A failed update or a missing record ends the method without any action.
        /// </summary>
        public void ApplyChangeDataMergeForContact_MemDB(ItemMetadata item, PhonebookItem updatedData)
        {
            int result = _sqlBuilder.UpdateData(null, updatedData, item.Suid, _dataProvider);
            if (result == -1)
            {
                return;
            }

            uint suid;
            if (!uint.TryParse(item.Suid, out suid))
            {
                return;
            }

            if (_table == null)
            {
                _table = _dataProvider.GetMemDBTable(_mirrorDBTableName);
            }
            if (_table == null)
            {
                return;
            }
            MemDBRecord record = _table.GetRecordBySuid(suid);
            if (record == null)
            {
                return;
            }
            item.InsertID = record.LUID.ToString();
            FindGroupList(updatedData);
            saveGroupMembers(updatedData);
            if (SupportDirectSendAction)
            {
                SendActionToPhoneImmediately(PhoneActionType.Update, (uint)record.LUID, OnDeviceResponse);
            }
            else
            {
                phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Update, (uint)record.LUID));
            }
            PhoneProvider._requestCount++;
        }

        /// <summary>
        /// Mirror counterpart of the contact apply. The merge target is read from the table through
        /// GetPhonebookItem instead of Dic_SyncData. The incoming contact is stored as ItemOldData
        /// and written without ConvertValidTargetItem.
        /// </summary>
        public void ApplyChangeDataForContact_MirrorDB(SaveChangeAction saveAction, ItemChange change, ItemMetadata item, SaveChangeContext saveChangeContext)
        {
            SetLastProcessMethodInfo("Begin : ApplyChangeData_forContact");
            if (item == null)
            {
                return;
            }

            if (!(item is ItemContactMetadata))
            {
                return;
            }
            TransferContactMechanism tm = saveChangeContext.ChangeData as TransferContactMechanism;
            if (saveAction == SaveChangeAction.Create
                    && tm == null)
            {
                return;
            }

            if (saveAction == SaveChangeAction.UpdateVersionAndMergeData)
            {
                PhonebookItem afterItem = GetPhonebookItem(item.Suid);
                getContactGroups(afterItem);

                Dictionary<string, string> dicDiff = PhonebookSyncHelper.GetMergeItemSource2Target(
                    PhonebookSyncHelper.GetDataDictionary(tm.Contact),
                    PhonebookSyncHelper.GetDataDictionary(afterItem));

                if (dicDiff != null)
                {
                    SyncHelper.GetPhonebookItemFromDiffDic(dicDiff, afterItem);
                }
                ApplyChangeDataMergeForContact_MirrorDB(item, afterItem);
            }
            else if (!(item is ItemContactMetadata)
                  || (((change.ChangeKind != ChangeKind.Deleted)
                        && ((saveAction != SaveChangeAction.UpdateVersionOnly)))
                        && (!item.IsTombstone))
                   ||
                   ((change.ChangeKind == ChangeKind.Update
                        && (saveAction == SaveChangeAction.Create))
                        && (item.IsTombstone)))
            {
                object _PBobj = tm.Contact;
                item.IsTombstone = false;
               
                // Write back mapping info to temporary storage
                item.Hash = "TempHash";
                item.MappedItem = true;
                (item as ItemContactMetadata).ItemOldData = (PhonebookItem)_PBobj;
                ApplyChangeDataCUForContact_MirrorDB(saveAction, item, tm, _PBobj);
            }
            else if (item.IsTombstone)
            {
                if ((item as ItemContactMetadata).Uri != string.Empty
                    || (item as ItemContactMetadata).MobileNumberUri != string.Empty
                    || (item as ItemContactMetadata).EmailAddressUri != string.Empty)
                {
                    ApplyChangeDataDeleteForContact_MirrorDB(item);
                }
            }
            SetLastProcessMethodInfo("End : ApplyChangeData_forContact");
        }

        /// <summary>
        /// Same insert and update rules as the MemDB variant, over one OLE DB connection. An update
        /// first reads the record's ID by SUID through a parameter. A failing lookup is only logged
        /// and leaves recordID at -1.
        /// </summary>
        public void ApplyChangeDataCUForContact_MirrorDB(SaveChangeAction saveAction, ItemMetadata item, object tm, object updatedData)
        {
            TransferContactMechanism transferMechanism = tm as TransferContactMechanism;
            if (transferMechanism == null)
            {
                return;
            }
            PhonebookItem pitem = transferMechanism.ItemData as PhonebookItem;
            if (pitem == null)
            {
                return;
            }
            using (OleDbConnection connection = new OleDbConnection(getConnectionString))
            {
                connection.Open();
                pitem.SyncAccountName = getCurrentAccount;
                if (getSupportTwoPhoneMode)
                {
                    pitem.TwophoneMode = getCurrentTwoPhoneMode;
                }
                int recordID = -1;
                PhoneActionType type = PhoneActionType.Insert;
                if (saveAction == SaveChangeAction.Create)
                {
                    if (PhonePrevItemCount + PhoneRealAddedCount >= PhoneMaxItemCount)
                    {
                        return;
                    }
                    item.Suid = UnknownUri;
                    // Save the item
                    FindGroupList(pitem);
                    recordID = _sqlBuilder.InsertData(connection, pitem, _dataProvider, string.Empty);
                    if (recordID == -1)
                    {
                        return;
                    }
                    DebugPrint(string.Format("New Contact ID = {0}", recordID), SYNC_TYPE.common);
                    pitem.RecordID = recordID;
                    //group
                    saveGroupMembers(pitem);
                    PhoneRealAddedCount++;
                }
                else
                {
                    // Update the existing record
                    string storeSuid = string.Format("SELECT ID FROM {0} where SUID=?", getTableName(SYNC_TABLES.PHONEBOOK));
                    OleDbCommand cmdSuid = new OleDbCommand(storeSuid, connection);
                    cmdSuid.Parameters.Add("@SUID", OleDbType.Integer).Value = item.Suid;
                    try
                    {
                        OleDbDataReader readerForPhonebookId = cmdSuid.ExecuteReader();
                        if (readerForPhonebookId.Read())
                        {
                            String pbId = readerForPhonebookId["ID"].ToString();
                            recordID = int.Parse(pbId);
                        }
                        readerForPhonebookId.Close();

                    }
                    catch (Exception ex)
                    {
                        DebugPrint(ex.Message, SYNC_TYPE.common);
                    }
                    pitem.RecordID = recordID;
                    FindGroupList(pitem);
                    saveGroupMembers(pitem);
                    if (_sqlBuilder.UpdateData(connection, pitem, item.Suid, _dataProvider) == -1)
                    {
                        return;
                    }
                    type = PhoneActionType.Update;
                }
                if (recordID == -1)
                {
                    return;
                }

                // Update the metadata insert id
                item.InsertID = recordID.ToString();
                if (SupportLastModificationTime)
                {
                    item.LastWriteTimeUtc = pitem.LastModificationTime;
                }
                else
                {
                    item.LastWriteTimeUtc = System.DateTime.Now;
                }
                if (SupportDirectSendAction)
                {
                    SendActionToPhoneImmediately(type, (uint)recordID, OnDeviceResponse);
                }
                else
                {
                    // Save and send
                    phoneActionBuffer.Add(new PhoneActionArgs(type, (uint)recordID));
                }
                PhoneProvider._requestCount++;
            }
        }

        /// <summary>
        /// Looks up the contact's ID by SUID through a parameterized query, then sends or buffers a
        /// Delete; no row means no action. Unlike the MemDB variant, there is no history-based
        /// reinsert and no SYNC_MODIFIED_TYPE check.
        /// </summary>
        public void ApplyChangeDataDeleteForContact_MirrorDB(ItemMetadata item)
        {
            DateTime time = DateTime.Now;
            item.LastWriteTimeUtc = time;
            int recordid = -1;
            using (OleDbConnection connection = new OleDbConnection(getConnectionString))
            {
                connection.Open();
                string storeSuid = string.Format("SELECT ID FROM {0} where SUID=?", getTableName(SYNC_TABLES.PHONEBOOK));
                OleDbCommand cmdSuid = new OleDbCommand(storeSuid, connection);
                cmdSuid.Parameters.Add("@SUID", OleDbType.Integer).Value = item.Suid;
                OleDbDataReader readerForPhonebookId = cmdSuid.ExecuteReader();
                if (readerForPhonebookId.Read())
                {
                    String pbId = readerForPhonebookId["ID"].ToString();
                    recordid = int.Parse(pbId);
                }
                readerForPhonebookId.Close();
            }
            if (recordid == -1)
            {
                return;
            }

            // Send delete request to Kies
            if (SupportDirectSendAction)
            {
                SendActionToPhoneImmediately(PhoneActionType.Delete, (uint)recordid, OnDeviceResponse);
            }
            else
            {
                // Save and send
                phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Delete, (uint)recordid));
            }
            PhoneProvider._requestCount++;
        }

        /// <summary>
        /// Updates the row by SUID, then reads its ID to set InsertID, rewrite the memberships and
        /// send the Update. Exceptions from the lookup and the steps after it are logged and not
        /// rethrown.
        /// </summary>
        public void ApplyChangeDataMergeForContact_MirrorDB(ItemMetadata item, PhonebookItem updatedData)
        {
            using (OleDbConnection connection = new OleDbConnection(getConnectionString))
            {
                connection.Open();
                _sqlBuilder.UpdateData(connection, updatedData, item.Suid, _dataProvider);
                string storeSuid = string.Format("SELECT ID FROM {0} where SUID=?", getTableName(SYNC_TABLES.PHONEBOOK));
                OleDbCommand cmdSuid = new OleDbCommand(storeSuid, connection);
                cmdSuid.Parameters.Add("@SUID", OleDbType.Integer).Value = item.Suid;
                try
                {
                    OleDbDataReader readerForPhonebookId = cmdSuid.ExecuteReader();
                    if (readerForPhonebookId.Read())
                    {
                        String pbId = readerForPhonebookId["ID"].ToString();
                        item.InsertID = pbId;
                        FindGroupList(updatedData);
                        saveGroupMembers(updatedData);
                        if (SupportDirectSendAction)
                        {
                            SendActionToPhoneImmediately(PhoneActionType.Update, (uint)int.Parse(pbId), OnDeviceResponse);
                        }
                        else
                        {
                            phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Update, (uint)int.Parse(pbId)));
                        }
                        PhoneProvider._requestCount++;
                    }
                    readerForPhonebookId.Close();
                }
                catch (Exception e)
                {
                    DebugPrint(e.Message, SYNC_TYPE.common);
                }
            }
        }
        #endregion

        #region setmeta methods - with group

        /// <summary>
        /// Creates contact metadata for a SUID first seen locally. It holds all four match keys
        /// used by CheckDuplicateForContact, a new random global ID, creation and change versions
        /// at _tickCount, and the row's old data. A null or empty hashString leaves Hash unset,
        /// which is the case on the modification-time path.
        /// </summary>
        public void SetInsertMetaForContact(string suid, string keyName, string keyPhone, string keyEmail, string keyMessener, DateTime lastModified, string hashString, PhonebookItem pbItem)
        {
            ItemContactMetadata syncItem = new ItemContactMetadata();
            syncItem.Uri = keyName;
            syncItem.MobileNumberUri = keyPhone;
            syncItem.EmailAddressUri = keyEmail;
            syncItem.MessengerAddressUri = keyMessener;
            syncItem.IsTombstone = false;
            syncItem.ItemId = new SyncId(new SyncGlobalId(0, Guid.NewGuid()));
            syncItem.CreationVersion = new SyncVersion(0, _tickCount);
            syncItem.ChangeVersion = syncItem.CreationVersion;
            syncItem.LastWriteTimeUtc = lastModified;
            if (!string.IsNullOrEmpty(hashString))
            {
                syncItem.Hash = hashString;
            }
            syncItem.Suid = suid;
            syncItem.ItemOldData = pbItem;
            metadataStore.SetItemInfo(syncItem);
            DebugPrint(string.Format("setInsertMeta name='{0}'", keyName), SYNC_TYPE.common);
            SetLastProcessMethodInfo("End : setInsertMeta_forContact");
        }

        /// <summary>
        /// Records a local change for a contact or a group by giving it a new change version at
        /// _tickCount and the new time. Unknown SUIDs and other table types do nothing.
        /// </summary>
        public void setUpdateMeta(SYNC_TABLES type, string suid, DateTime lastModified, string hashString)
        {
            ItemMetadata item = null;
            if (type == SYNC_TABLES.PHONEBOOK)
            {
                metadataStore.TryGetItemContact(suid, out item);
            }
            else if (type == SYNC_TABLES.PB_GROUP)
            {
                metadataStore.TryGetItemGroup(suid, out item);
            }
            
            if (item == null)
            {
                return;
            }
            item.ChangeVersion = new SyncVersion(0, _tickCount);
            item.LastWriteTimeUtc = lastModified;
            // An empty hash keeps the stored one; the modification-time paths pass an empty hash.
            if (!string.IsNullOrEmpty(hashString))
            {
                item.Hash = hashString;
            }
            metadataStore.SetItemInfo(item);
            string ss = "";
            if (item is ItemContactMetadata)
            {
                ss = (item as ItemContactMetadata).Uri;
            }
            else
            {
                ss = (item as ItemGroupMetadata).Uri;
            }
            DebugPrint(string.Format("setUpdateMeta updated=True, name='{0}', pc='{1}', server='{2}'", ss, item.LastWriteTimeUtc.ToString(), lastModified.ToString()), SYNC_TYPE.common);
            SetLastProcessMethodInfo("End : setUpdateMeta");
        }

        /// <summary>
        /// Tombstones each live stored item of the given type whose SUID is not in currentRecordId,
        /// and a null or empty list tombstones all of them. Example: stored SUIDs {10, 11, 12} and
        /// current ['10', '12'] tombstone only 11. SUIDs are collected first and tombstoned in a
        /// second loop.
        /// </summary>
        public void setDeleteMeta(SYNC_TABLES type, List<string> currentRecordId)
        {
            if (metadataStore == null)
            {
                return;
            }
            Dictionary<string, object> dicMeta = getHashTable(type);
            List<string> lstSuidsWatingForDeleting = null;
            foreach (KeyValuePair<string, object> pair in dicMeta)
            {
                if (type == SYNC_TABLES.PHONEBOOK)
                {
                    if (!(pair.Value is ItemContactMetadata))
                    {
                        continue;
                    }
                }
                else if (type == SYNC_TABLES.PB_GROUP)
                {
                    if (!(pair.Value is ItemGroupMetadata))
                    {
                        continue;
                    }
                }
                if (currentRecordId == null
                    || currentRecordId.Count == 0
                    || !currentRecordId.Contains(pair.Key))
                {
                    if(lstSuidsWatingForDeleting == null)
                    {
                        lstSuidsWatingForDeleting = new List<string>();
                    }
                    lstSuidsWatingForDeleting.Add(pair.Key);
                }
            }
            if(lstSuidsWatingForDeleting != null && lstSuidsWatingForDeleting.Count > 0)
            {
                foreach(string suid in lstSuidsWatingForDeleting)
                {
                    setDeleteMeta(type, suid);
                }
            }
            SetLastProcessMethodInfo("End : setDeleteMeta");
        }

        /// <summary>
        /// Tombstones one item by SUID with a new change version at _tickCount. For groups, the
        /// name is also put in _dicChangedGroupNameForPhone, so members of a deleted group are
        /// found by IsGroupNameChanged.
        /// </summary>
        public void setDeleteMeta(SYNC_TABLES type, string suid)
        {
            ItemMetadata item = null;
            
            if (type == SYNC_TABLES.PHONEBOOK)
            {
                metadataStore.TryGetItemContact(suid, out item);
            }
            else if (type == SYNC_TABLES.PB_GROUP)
            {
                metadataStore.TryGetItemGroup(suid, out item);
                string group = (item as ItemGroupMetadata).Uri;
                if (!_dicChangedGroupNameForPhone.ContainsKey(group))
                {
                    _dicChangedGroupNameForPhone.Add(group, group);
                }
            }
                    
            if (item == null)
            {
                return;
            }

            // An item that is already a tombstone keeps its version, so repeated calls count only
            // once.
            if (item.IsTombstone)
            {
                return;
            }
            item.IsTombstone = true;
            item.ChangeVersion = new SyncVersion(0, _tickCount);
            metadataStore.SetItemInfo(item);
            string groupname = "";
            if (item is ItemContactMetadata)
            {
                groupname = (item as ItemContactMetadata).Uri;
            }
            else
            {
                groupname = (item as ItemGroupMetadata).Uri;
            }
            DebugPrint(string.Format("setDeleteMeta name='{0}'", groupname), SYNC_TYPE.common);
            SetLastProcessMethodInfo("End : setDeleteMeta");
        }

        //DB로 바로 갱신
        public void initGroupMemebers()
        {
            // Empties GROUP_MEMBERS entirely, either in the MemDB table or by a DELETE on the
            // mirror database, without touching _matchList.
            if (!SupportGroup)
            {
                return;
            }
            if (USEMemDB)
            {
                MemDBTable table = _dataProvider.GetMemDBTable(getTableName(SYNC_TABLES.GROUP_MEMBERS));
                if (table == null)
                {
                    return;
                }
                table.DeleteTable();
            }
            else
            {
                using (OleDbConnection connection = new OleDbConnection(getConnectionString))
                {
                    string storeSuid = "Delete * From GROUP_MEMBERS";
                    OleDbCommand cmdSuid = new OleDbCommand(storeSuid, connection);
                    connection.Open();
                    cmdSuid.ExecuteNonQuery();
                }
            }
        }
        #endregion

        #region utility methods
        /// <summary>
        /// Counts PHONEBOOK rows plus, with group support, PB_GROUP rows, giving the shared
        /// progress total for both scans.
        /// </summary>
        private void GetiTotalCount(ref int iTotalCount)
        {
            if (USEMemDB)
            {
                iTotalCount = GetLocalItemCountAtMemDB(getTableName(SYNC_TABLES.PHONEBOOK));
                if (SupportGroup)
                {
                    iTotalCount += GetLocalItemCountAtMemDB(getTableName(SYNC_TABLES.PB_GROUP));
                }
            }
            else
            {
                iTotalCount = GetLocalItemCount(getTableName(SYNC_TABLES.PHONEBOOK));
                if (SupportGroup)
                {
                    iTotalCount += GetLocalItemCount(getTableName(SYNC_TABLES.PB_GROUP));
                }
            }
        }

        /// <summary>
        /// Maps the enum to table names; any other value falls back to PHONEBOOK.
        /// </summary>
        public string getTableName(SYNC_TABLES table)
        {
            switch (table)
            {
                case SYNC_TABLES.PHONEBOOK:         return "PHONEBOOK";
                case SYNC_TABLES.PB_GROUP:          return "PB_GROUP";
                case SYNC_TABLES.GROUP_MEMBERS:     return "GROUP_MEMBERS";
                default:                            return "PHONEBOOK";
            }
        }

        /// <summary>
        /// Decides whether a record belongs to this scan. During a later history sync, a record
        /// whose SYNC_MODIFIED_TYPE is set and is not '-1' or '0' is added to deletedID and
        /// excluded. A set account must match SYNCACCOUNT after the account is trimmed, so account
        /// 'a ' accepts SYNCACCOUNT 'a'. With two-phone support, TWOPHONE_MODE must also match the
        /// current mode.
        /// </summary>
        private bool checkCondition(MemDBRecord record, ref List<string> deletedID)
        {
            //우선 공통되는 최종 사용자 와의 조건만 수행
            //선 수행 조건 - pim 내 값이 삭제상태일 경우 제외. Sync.data 에 선별적으로
            if (SupportSyncHistory && !IsFirstSyncHistory)
            {
                if (record.GetField("SYNC_MODIFIED_TYPE") != null && record.GetField("SYNC_MODIFIED_TYPE").ToString() != "-1" && record.GetField("SYNC_MODIFIED_TYPE").ToString() != "0")
                {
                    if (deletedID == null)
                    {
                        deletedID = new List<string>();
                    }
                    deletedID.Add(record.GetField("SUID").ToString());
                    return false;
                }
            }
            if (!string.IsNullOrEmpty(getCurrentAccount))
            {
                if (record.GetField("SYNCACCOUNT").ToString() != getCurrentAccount.Trim())
                {
                    return false;
                }
            }
            if (getSupportTwoPhoneMode)
            {
                if (record.GetField("TWOPHONE_MODE").ToString() != getCurrentTwoPhoneMode)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds the SQL form of the account and two-phone filters, with single quotes doubled.
        /// Example: account x'y and mode 1 give WHERE SYNCACCOUNT = 'x''y' AND TWOPHONE_MODE = '1'.
        /// With no account and no two-phone support the result is an empty string.
        /// </summary>
        private string checkCondition()
        {
            string sql = "";
            if (!string.IsNullOrEmpty(getCurrentAccount))
            {
                sql += string.Format(" WHERE SYNCACCOUNT = '{0}'", getCurrentAccount.Trim().Replace("'", "''"));
            }
            if (getSupportTwoPhoneMode)
            {
                if (sql.Contains("WHERE"))
                {
                    sql += string.Format(" AND ");
                }
                else
                {
                    sql += string.Format(" WHERE ");
                }
                sql += string.Format("TWOPHONE_MODE = '{0}'", (getCurrentTwoPhoneMode ?? string.Empty).Replace("'", "''"));
            }
            return sql;
        }
        /// <summary>
        /// Group-aware hash: the row's plain hash string is joined with the contact's group keys
        /// and hashed again with HashString. A null record, or group support being off, returns an
        /// empty string.
        /// </summary>
        public string GetHashString_withGroup(object record, String recordID)
        {
            if (record == null)
            {
                return string.Empty;
            }

            if (!SupportGroup)
            {
                return string.Empty;
            }
            string hash = string.Empty;

            if (record is MemDBRecord)
            {
                hash = GetHashString(record as MemDBRecord);
            }
            else if (record is OleDbDataReader)
            {
                hash = GetHashString(record as OleDbDataReader);
            }

            // For a numeric recordID the appended text is at least 'Groups', so the final hash
            // changes whenever the contact's group keys change.
            hash += GetMatchedIDList(recordID);

            if (!string.IsNullOrEmpty(hash))
            {
                return HashString(hash);
            }
            return string.Empty;
        }

        /// <summary>
        /// For each _matchList row with this contact as PB_ID, finds the _groupList entry whose
        /// record ID equals GROUP_ID and appends that entry's key. Example: contact 5 with rows (5,
        /// 12) and (5, 14), and group keys 3 and 7 holding record IDs 12 and 14, gives 'Groups37'.
        /// A non-numeric recordID gives an empty string.
        /// </summary>
        private string GetMatchedIDList(String recordID)
        {
            int id = -1;
            if (!int.TryParse(recordID, out id))
            {
                return string.Empty;
            }

            StringBuilder matchedIDs = new StringBuilder();

            foreach (GroupMacthItem item in _matchList)
            {
                if (item.PB_ID != id)
                {
                    continue;
                }
                foreach (KeyValuePair<int, PhoneBookGroupItem_Custom> grp in _groupList)
                {
                    if (grp.Value.GroupItem == null)
                    {
                        continue;
                    }
                    if (grp.Value.GroupItem.RecordID == item.GROUP_ID)
                    {
                        matchedIDs.Append(grp.Key);
                        break;
                    }
                }
            }
            return "Groups" + matchedIDs.ToString();
        }

        /// <summary>
        /// Collects live metadata items of the given type, keyed by Suid. Empty SUIDs are left out,
        /// and for duplicate SUIDs the first item met is kept.
        /// </summary>
        public Dictionary<string, object> getHashTable(SYNC_TABLES type)
        {
            Dictionary<string, object> retHashTable = new Dictionary<string, object>();
            foreach (ItemMetadata item in metadataStore)
            {
                if (!item.IsTombstone)
                {
                    if (type == SYNC_TABLES.PHONEBOOK)
                    {
                        if (!(item is ItemContactMetadata))
                        {
                            continue;
                        }
                    }
                    else if (type == SYNC_TABLES.PB_GROUP)
                    {
                        if (!(item is ItemGroupMetadata))
                        {
                            continue;
                        }
                    }
                    if (!string.IsNullOrEmpty(item.Suid) && !retHashTable.ContainsKey(item.Suid))
                    {
                        retHashTable.Add(item.Suid, item as ItemMetadata);
                    }
                }
            }
            return retHashTable;
        }

		#region - phone side profile override method
        /// <summary>
        /// Replaces phitem.Groups with clones of its groups, found through _matchList and
        /// _groupList by record ID. With no match, or with group support off, Groups stays as it
        /// was.
        /// </summary>
        protected void getContactGroups(PhonebookItem phitem)
        {
            if (SupportGroup)
            {
                object retobj = FindGroupList(phitem.RecordID);
                if (retobj != null)
                {
                    List<PhoneBookGroupItem> grouplist = retobj as List<PhoneBookGroupItem>;
                    if (phitem.Groups == null)
                    {
                        phitem.Groups = new List<PhoneBookGroupItem>();
                    }
                    phitem.Groups = grouplist;
                }
            }
        }
        #endregion
        #region group
        /// <summary>
        /// Linear search of _groupList for the entry whose OriginalName equals groupName, returning
        /// that entry's GroupItem. Matching on OriginalName lets an incoming name find a group that
        /// convertValideGroup renamed. A null _groupList or an empty name gives null, and an entry
        /// with neither OriginalName nor GroupItem ends the search with null.
        /// </summary>
        public PhoneBookGroupItem FindGroupItemByName(String groupName)
        {
            if (_groupList == null)
            {
                return null;
            }
            if (string.IsNullOrEmpty(groupName))
            {
                return null;
            }
            foreach (KeyValuePair<int, PhoneBookGroupItem_Custom> grp in _groupList)
            {
                if (grp.Value.OriginalName != null)
                {
                    if (grp.Value.OriginalName != groupName)
                    {
                        continue;
                    }
                    return grp.Value.GroupItem;
                }
                else
                {
                    if (grp.Value.GroupItem == null)
                    {
                        return null;
                    }
                    if (grp.Value.OriginalName == groupName)
                    {
                        return grp.Value.GroupItem;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Rewrites the contact's group list before it is written. Each name is matched to a
        /// _groupList group by FindGroupItemByName; unknown names are dropped and matches are
        /// cloned. Without multi-group support only the first match is kept; with it, at most
        /// MultiGroupMaxCount. Example: groups [A, X, B, C], with X unknown, multi-group and a
        /// maximum of 2, give [A, B].
        /// </summary>
        public void FindGroupList(PhonebookItem pbItem)
        {
            if (!SupportGroup)
            {
                return;
            }
            if (pbItem == null)
            {
                return;
            }
            if (pbItem.Groups == null)
            {
                return;
            }
            if (pbItem.Groups.Count <= 0)
            {
                return;
            }

            string debugMessage = string.Format("FindGroupList : '{0} {1}' - grouplist : ", pbItem.LastName, pbItem.FirstName);
            List<PhoneBookGroupItem> newgrouplist = new List<PhoneBookGroupItem>();
            int count = 0;
            bool multi = (_groupInfo == null) ? false : _groupInfo.MultiGroup;
            foreach (PhoneBookGroupItem item in pbItem.Groups)
            {
                PhoneBookGroupItem grp = FindGroupItemByName(item.GroupName);
                if (grp != null)
                {
                    PhoneBookGroupItem groupCopy = (PhoneBookGroupItem)(grp).Clone();
                    newgrouplist.Add(groupCopy);
                    count++;
                    debugMessage += "'" + groupCopy.GroupName + "', ";
                    // !multi is tested first, so _groupInfo is not read when it is null. A
                    // MultiGroupMaxCount of 0 never equals count, which is at least 1 here, so in
                    // that case every match is kept.
                    if (!multi || count == _groupInfo.MultiGroupMaxCount)
                    {
                        break;
                    }
                }
            }
            pbItem.Groups = newgrouplist;
            DebugPrint(debugMessage, SYNC_TYPE.common);
        }

        /// <summary>
        /// Returns clones of the groups that the contact with record ID pbid belongs to, via
        /// _matchList and FindGroupItemByRecordID. It returns null, not an empty list, when there
        /// are none or groups are unsupported, and callers keep the contact's existing Groups on
        /// null.
        /// </summary>
        public object FindGroupList(int pbid)
        {
            if (!SupportGroup)
            {
                return null;
            }
            if (_groupList == null)
            {
                return null;
            }
            if (_matchList == null)
            {
                return null;
            }
            if (pbid < 0)
            {
                return null;
            }
            List<PhoneBookGroupItem> lstRetGroup = null;
            foreach (GroupMacthItem item in _matchList)
            {
                if (item.PB_ID != pbid)
                {
                    continue;
                }
                PhoneBookGroupItem group = FindGroupItemByRecordID(item.GROUP_ID);
                if (group != null)
                {
                    if (lstRetGroup == null)
                    {
                        lstRetGroup = new List<PhoneBookGroupItem>();
                    }
                    PhoneBookGroupItem groupCopy = (PhoneBookGroupItem)(group).Clone();
                    lstRetGroup.Add(groupCopy);
                }
            }
            return lstRetGroup;
        }

        /// <summary>
        /// Linear search by the group's record ID, the value stored as GROUP_ID; entries without a
        /// GroupItem are skipped.
        /// </summary>
        public PhoneBookGroupItem FindGroupItemByRecordID(int recordid)
        {
            if (!SupportGroup)
            {
                return null;
            }
            if (_groupList == null)
            {
                return null;
            }
            if (recordid < 0)
            {
                return null;
            }
            foreach (KeyValuePair<int, PhoneBookGroupItem_Custom> grp in _groupList)
            {
                if (grp.Value.GroupItem == null)
                {
                    continue;
                }
                if (grp.Value.GroupItem.RecordID == recordid)
                {
                    return grp.Value.GroupItem;
                }
            }
            return null;
        }

        /// <summary>
        /// True only when GroupSyncOptionChanged is set and one of the contact's group names was
        /// recorded in _dicChangedGroupNameForPhone, during the group scan or by a group deletion.
        /// </summary>
        private bool IsGroupNameChanged(List<PhoneBookGroupItem> categories)
        {
            if (!GroupSyncOptionChanged)
            {
                return false;
            }
            if (categories == null)
            {
                return false;
            }
            foreach (PhoneBookGroupItem item in categories)
            {
                if (_dicChangedGroupNameForPhone.ContainsKey(item.GroupName))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Writes one GROUP_MEMBERS row per group of the contact, pairing its RecordID with each
        /// group's RecordID. The same single-group or MultiGroupMaxCount limit as in FindGroupList
        /// applies. Rows are only added, and _matchList is not updated.
        /// </summary>
        public void saveGroupMembers(PhonebookItem item)
        {
            if (!SupportGroup)
            {
                return;
            }
            if (item == null)
            {
                return;
            }
            if (item.Groups == null || item.Groups.Count == 0)
            {
                return;
            }
            int count = 0;
            bool multi = (_groupInfo == null) ? false : _groupInfo.MultiGroup;

            foreach (PhoneBookGroupItem group in item.Groups)
            {
                GroupMacthItem match = new GroupMacthItem();
                match.PB_ID = item.RecordID;
                match.GROUP_ID = group.RecordID;
                DebugPrint(string.Format("saveGroupMembers - PB_ID:'{0}', GROUP_ID:'{1}'", item.RecordID, group.RecordID), SYNC_TYPE.common);
                this.saveGroupMembers(match);
                count++;
                if (!multi || count == _groupInfo.MultiGroupMaxCount)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// In MemDB mode the builder's result is returned. The mirror path inserts the two integers
        /// formatted into the SQL and returns 0.
        /// </summary>
        public int saveGroupMembers(GroupMacthItem match)
        {
            if (USEMemDB)
            {
                return _sqlBuilder.InsertData(null, match, _dataProvider, string.Empty);

            }
            using (OleDbConnection connection = new OleDbConnection(getConnectionString))
            {
                string sql = string.Format("INSERT INTO GROUP_MEMBERS (PB_ID, GROUP_ID ) VALUES ({0}, {1})", match.PB_ID, match.GROUP_ID);
                OleDbCommand cmd = new OleDbCommand(sql, connection);
                connection.Open();
                cmd.ExecuteNonQuery();
            }
            return 0;

        }
        #endregion
        /// <summary>
        /// Looks up _groupList by key; a negative value, a missing key or group support being off
        /// gives null.
        /// </summary>
        public PhoneBookGroupItem FindGroupItemBySUID(int suid)
        {
            if (!SupportGroup)
            {
                return null;
            }
            if (_groupList == null)
            {
                return null;
            }
            if (suid < 0)
            {
                return null;
            }
            if (_groupList.ContainsKey(suid))
            {
                return _groupList[suid].GroupItem;
            }
            return null;
        }

        /// <summary>
        /// Prepares an outgoing group. It stamps the account and two-phone mode, trims the name to
        /// the device limit, then makes the name unique among other _groupList entries by appending
        /// a counter in parentheses. The limit is the name field's maxLength, halved when its
        /// charset maps to CP_WINUNICODE, so a field of 40 allows 20 characters.
        /// </summary>
        public void convertValideGroup(PhoneBookGroupItem group, int suid)
        {
            SetLastProcessMethodInfo("Begin : convertValideGroup");
            group.SyncAccountName = _sCurrentAccount;
            if (_bIsTwoPhoneModeService)
            {
                group.TwoPhoneMode = _sCurrentTwoPhoneMode;
            }
            string newGroupName = group.GroupName;

            DataFieldInfo group_GroupInfo = _deviceProfile.GetFieldInfo(FIELD_ID_GROUP_NAME);
            if (group_GroupInfo != null)
            {
                int codePage = ImportPrePIMSData.Charset2CodePage(group_GroupInfo.charset);
                int maxLength = (codePage == Kies.Common.DeviceServiceLib.DeviceDataService.Common.Util.CP_WINUNICODE) ?
                    (int)group_GroupInfo.maxLength / 2 : (int)group_GroupInfo.maxLength;

                // Example: with a limit of 10, the name 'Friends and family' becomes 'Friends an'.
                if (maxLength > 0 && group.GroupName.Length > maxLength)
                {
                    newGroupName = newGroupName.Substring(0, maxLength);
                }
            }
            if (group.GroupName != newGroupName)
            {
                DebugPrint(string.Format("convertValideGroup - too long group name. so changed group name '{0}' to '{1}'.", group.GroupName, newGroupName), SYNC_TYPE.common);
                group.GroupName = newGroupName;
            }
            if (_groupList == null)
            {
                return;
            }
            bool bEquals = true;
            int cnt = 1;
            // Loops until no other entry has the candidate name; suid skips the group's own entry.
            // Example: 'Work' is taken, so 'Work(1)' is tried. If that is also taken, the text
            // from the last '(' is cut and 'Work(2)' is tried, with cnt counting up.
            while (bEquals)
            {
                bool equal = false;
                foreach (KeyValuePair<int, PhoneBookGroupItem_Custom> grp in _groupList)
                {
                    if (suid != -1 && suid == grp.Key)
                    {
                        continue;
                    }
                    if (grp.Value.GroupItem.GroupName == newGroupName)
                    {
                        if (group_GroupInfo != null)
                        {
                            int codePage = ImportPrePIMSData.Charset2CodePage(group_GroupInfo.charset);
                            int maxLength = (codePage == Kies.Common.DeviceServiceLib.DeviceDataService.Common.Util.CP_WINUNICODE) ?
                                (int)group_GroupInfo.maxLength / 2 : (int)group_GroupInfo.maxLength;

                            // Makes room for the suffix: when the name is longer than the limit
                            // minus 4, 3 characters are cut for a one-digit counter, or 4 once cnt
                            // has reached 10. Example: with limit 10, 'Friends an' becomes
                            // 'Friends', then 'Friends(1)'.
                            if (newGroupName.Length > maxLength - 4)
                            {
                                newGroupName = newGroupName.Substring(0, newGroupName.Length - (cnt >= 10 ? 4 : 3));
                            }
                        }
                        // Any name containing both '(' and ')' is cut at its last '(' before the
                        // counter is appended, so 'Team (A)' becomes 'Team (1)'.
                        if (newGroupName.Contains("(") && newGroupName.Contains(")"))
                        {
                            newGroupName = newGroupName.Substring(0, newGroupName.LastIndexOf('('));
                        }
                        newGroupName += string.Format("({0})", cnt++);
                        equal = true;
                        break;
                    }
                }
                if (!equal)
                {
                    bEquals = false;

                }
            }
            if (group.GroupName != newGroupName)
            {
                DebugPrint(string.Format("convertValideGroup - have same group name. so changed group name '{0}' to '{1}'.", group.GroupName, newGroupName), SYNC_TYPE.common);
                group.GroupName = newGroupName;
            }
            SetLastProcessMethodInfo("End : convertValideGroup");
        }

        /// <summary>
        /// Turns group support on only when the device's group-count field holds a value above
        /// zero; an empty value reads as 0. It then fills _groupInfo with that count, the
        /// multi-group flag, the multi-group maximum when above zero, and the raw name maxLength,
        /// and logs them.
        /// </summary>
        private void GetGroupInfo()
        {
            SetLastProcessMethodInfo("Begin : GetGroupInfo");
            DataFieldInfo fieldInfo = _deviceProfile.GetFieldInfo(FIELD_ID_GROUP_MAX_ITEM_COUNT);
            if (fieldInfo != null
                && Convert.ToInt32(string.IsNullOrEmpty(fieldInfo.value) ? "0" : fieldInfo.value) > 0)
            {
                SupportGroup = true;
                if (_groupInfo == null)
                {
                    _groupInfo = new GroupInfo();
                }
                _groupInfo.GroupMaxItemCount = Convert.ToInt32(fieldInfo.value);

                fieldInfo = _deviceProfile.GetFieldInfo(FIELD_ID_MULTI_GROUP);
                if (fieldInfo != null
                    && Convert.ToBoolean(string.IsNullOrEmpty(fieldInfo.value) ? "false" : fieldInfo.value))
                {
                    _groupInfo.MultiGroup = true;
                }

                fieldInfo = _deviceProfile.GetFieldInfo(FIELD_ID_MULTI_GROUP_MAX_COUNT);
                if (fieldInfo != null
                    && Convert.ToInt32(string.IsNullOrEmpty(fieldInfo.value) ? "0" : fieldInfo.value) > 0)
                {
                    _groupInfo.MultiGroupMaxCount = Convert.ToInt32(fieldInfo.value);
                }

                fieldInfo = _deviceProfile.GetFieldInfo(FIELD_ID_GROUP_NAME);
                if (fieldInfo != null)
                {
                    // GroupNameLength keeps the raw maxLength; convertValideGroup reads the field
                    // again and halves it for CP_WINUNICODE.
                    _groupInfo.GroupNameLength = fieldInfo.maxLength;
                }

                DebugPrint("=====================================", SYNC_TYPE.common);
                DebugPrint("SupportGroup : True ", SYNC_TYPE.common);
                DebugPrint(string.Format("PhonebookGroupMaxItemCount : {0} ", _groupInfo.GroupMaxItemCount.ToString()), SYNC_TYPE.common);
                DebugPrint(string.Format("MultiGroup : {0} ", _groupInfo.MultiGroup.ToString()), SYNC_TYPE.common);
                DebugPrint(string.Format("MultiGroupMaxCount : {0} ", _groupInfo.MultiGroupMaxCount.ToString()), SYNC_TYPE.common);
                DebugPrint(string.Format("PhonebookGroupNameLength : {0} ", _groupInfo.GroupNameLength.ToString()), SYNC_TYPE.common);
                DebugPrint("=====================================", SYNC_TYPE.common);
            }
            else
            {
                DebugPrint("SupportGroup : false ", SYNC_TYPE.common);
            }
            SetLastProcessMethodInfo("End : GetGroupInfo");
        }
        #endregion
        #endregion

    }
}
