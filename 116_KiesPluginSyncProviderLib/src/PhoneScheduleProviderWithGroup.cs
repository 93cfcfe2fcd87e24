/*
 * Adds calendar groups, or task groups in task mode, to a Microsoft Sync Framework provider for
 * schedule and task items stored in a phone mirror database. Change detection first reads the
 * group table over OLE DB and records insert, rename and tombstone metadata, then runs the base
 * item scan. Loading, applying, duplicate checks and metadata lookup each pick a schedule, group
 * or task-group routine by the type of the metadata or transfer object. An applied group change is
 * written to the mirror table, sent to the phone and cached in _groupList or _taskGroupList. Each
 * one also advances _requestCount, and inserts advance _mAddGroupNum, which ApplyChangeData checks
 * before it writes schedule items.
 */
namespace Kies.Plugin.SyncProviderLib
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Data.OleDb;
    using Kies.Common.DeviceServiceLib.DeviceDataService;
    using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
    using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
    using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
    using Microsoft.Synchronization;
    using CalleVex.Sync;

    #endregion

    public class PhoneScheduleProviderWithGroup : PhoneScheduleProvider, IScheduleGroupProvider, IGroupProvider
    {
        public GroupInfo _groupInfo;

        /// <summary>
        /// Every argument goes unchanged to the base provider. The one added step turns
        /// SupportGroup on; the group scan, load, apply, duplicate-check and metadata routines here
        /// return early or do nothing while that flag is false.
        /// </summary>
        public PhoneScheduleProviderWithGroup(SYNC_DATASTORE datastore, Guid replicaId, string folderPath, string knowledgeFilePath,
                                string metadataFilePath, string tickCountFilePath, IDeviceConnection connection, ActionResultHandler actionHandler, string sAccount, bool rangSync, string startDate, string endDate, bool istask)
            : base(datastore, replicaId, folderPath, knowledgeFilePath, metadataFilePath, tickCountFilePath, connection, actionHandler, sAccount, rangSync, startDate, endDate, istask)
        {
            SupportGroup = true;
        }

        /// <summary>
        /// Since this class overrides FindLocalChanges, calling base here runs the parent's item
        /// scan rather than the override, so FindLocalChanges can call this without recursing into
        /// itself.
        /// </summary>
        public void FindLocalChangeForSchedule(int iSequence)
        {
            base.FindLocalChanges(iSequence);
        }

        /// <summary>
        /// Like the other ForSchedule wrappers, this calls the base implementation directly, so the
        /// type dispatch in the override is bypassed.
        /// </summary>
        public object LoadChangeDataForSchedule(LoadChangeContext context)
        {
            return base.LoadChangeData(context);
        }

        /// <summary>
        /// Builds the transfer object for one schedule item from the in-memory mirror table. It
        /// returns null when the metadata is not a schedule item, when Suid is not an unsigned
        /// number (for example "abc" or "-3"), or when no record has that SUID. Otherwise the
        /// record becomes a CalendarItem, its group name is filled in, and it is wrapped with the
        /// metadata's subject and times.
        /// </summary>
        public object LoadChangeDataForSchedule(ItemMetadata item)
        {
            SetLastProcessMethodInfo("Begin : LoadChangeDataFromMemDB");

            ItemScheduleMetadata currentItem = item as ItemScheduleMetadata;
            TransferScheduleMechanism tm = null;

            if (currentItem == null)
            {
                return null;
            }

            // This is read before the SUID check, so any schedule metadata passed here must
            // already carry ItemOldData.
            CalendarEnumType outlookItemType = currentItem.ItemOldData.CalendarType;

            // The mirror table is fetched once and kept in _table for later calls.
            // LoadChangeDataForTask fetches its table on every call and does not fill this cache.
            if (_table == null)
            {
                _table = _dataProvider.GetMemDBTable(this._mirrorDBTableName);
            }

            uint suid;
            if (!uint.TryParse(item.Suid, out suid))
            {
                return null;
            }

            Kies.Common.DeviceServiceLib.DeviceDataService.MemDBRecord record = _table.GetRecordBySuid(suid);
            if (record != null)
            {
                // The stored calendar type from the previous data is passed along with the record,
                // so the builder gets both.
                CalendarItem cItem = GetCalendarItemFromBuilder(record, outlookItemType);

                if (SupportGroup == true)
                {
                    // The item's CalendarGroup value is looked up as a group SUID. An unknown id
                    // leaves the name empty rather than null.
                    CalendarGroupItem groupItem = this.FindGroupItemBySUID(cItem.CalendarGroup);
                    if (groupItem == null)
                    {
                        cItem.CalendarGroupName = string.Empty;
                    }
                    else
                    {
                        cItem.CalendarGroupName = groupItem.Name;
                    }
                }

                // Subject and times come from the metadata, not from the record, and the previous
                // data rides along in OldSchedule so the receiver can compare.
                tm = new TransferScheduleMechanism(cItem, currentItem.Subject, currentItem.StartTime, currentItem.EndTime, currentItem.AlterEndTime);
                tm.OldSchedule = currentItem.ItemOldData;
            }

            SetLastProcessMethodInfo("End : LoadChangeDataFromMemDB");
            return tm;
        }

        public void ApplyChangeDataForSchedule(SaveChangeAction saveAction, ItemChange change, ItemMetadata item, SaveChangeContext saveChangeContext)
        {
            base.ApplyChangeData(saveAction, change, item, saveChangeContext);
        }

        public FirstSyncDuplicateState CheckDuplicateForSchedule(ref ItemMetadata item, object sourceItem, out object targetItem)
        {
            return base.CheckDuplicate(ref item, sourceItem, out targetItem);
        }

        public void GetMetadataItemForSchedule(ref ItemMetadata item, TransferMechanism data, ItemChange change)
        {
            base.GetMetadataItem(ref item, data, change);
        }

        #region group

        /// <summary>
        /// Reads every row of the category table and compares it with the metadata store. A SUID
        /// with no stored group gets insert metadata, unless its group reads back with SUID 1. A
        /// stored group whose Uri differs from the row's NAME gets update metadata. Every SUID seen
        /// is collected so that stored groups missing from the table can be tombstoned afterwards,
        /// and each row refreshes _groupList and raises a progress event.
        /// </summary>
        private void FindLocalChangeForGroup_MirrorDB(int iSequence, ref int iCurrent, int iTotal)
        {
            if (this.SupportGroup == false) return;

            DebugPrint("FindLocalChangeFromMirrorDB_forGroup", SYNC_TYPE.common);
            List<string> suidList = null;

            // _groupList is created on first use and is not cleared here, so entries from earlier
            // scans remain unless a row with the same SUID overwrites them.
            if (_groupList == null)
                _groupList = new Dictionary<int, CalendarGroupItem>();


            // Counting first avoids opening a reader on an empty table. In that case suidList
            // stays null and the delete pass below does nothing.
            if (GetLocalItemCount(getTableName(SYNC_TABLES.CATEGORY)) > 0)
            {
                using (OleDbConnection _connection = new OleDbConnection(this.getConnectionString))
                {
                    string query = "SELECT * FROM " + getTableName(SYNC_TABLES.CATEGORY);
                    OleDbCommand Command = new OleDbCommand(query, _connection);
                    _connection.Open();
                    OleDbDataReader reader = Command.ExecuteReader();

                    while (reader.Read())
                    {
                        // On cancel the loop stops early, and suidList then holds only part of the
                        // table. The delete pass that follows is skipped in that case.
                        if (this.IsSyncCancel == true)
                            break;

                        // The SUID is listed before the SUID-1 skip below, so a skipped row still
                        // counts as present and its stored metadata, if any, is not tombstoned.
                        string suid = reader["SUID"].ToString();
                        if (suidList == null)
                            suidList = new List<string>();
                        suidList.Add(suid);

                        string keyName = reader["NAME"].ToString();

                        // The row hash is only stored with new metadata. Existing groups are
                        // compared by name alone further down.
                        string hashString = this.GetHashString(reader);

                        ItemMetadata Ms;
                        if (metadataStore.TryGetItemScheduleGroup(suid, out Ms) == false)
                        {
                            #region new item 
                            CalendarGroupItem group2 = null;
                            group2 = this._sqlBuilder.GetCalendarGroup(reader);

                            // A new row whose group reads back with SUID 1 gets no metadata, no
                            // _groupList entry and no progress event, because continue jumps past
                            // all three.
                            if (group2.SUID == 1)
                                continue;

                            SetInsertMetaForGroup(SYNC_TABLES.CATEGORY, suid, keyName, hashString, group2);
                            // _dicChangedGroupNameForPhone holds each group name once. A repeated
                            // name, such as two rows both named "Work", is only logged the second
                            // time.
                            if (_dicChangedGroupNameForPhone.ContainsKey(keyName) == false)
                                _dicChangedGroupNameForPhone.Add(keyName, keyName);
                            else
                            {
                                DebugPrint(string.Format("FindLocalChangeCommon_forGroup IsLock=true, groupName='{0}'", keyName), SYNC_TYPE.common);
                            }
                            #endregion    
                        }
                        else
                        {
                            if (_dicChangedGroupNameForPhone.ContainsKey(keyName) == false)
                                _dicChangedGroupNameForPhone.Add(keyName, keyName);

                            // Only the name is compared here. A change in other columns of an
                            // existing row produces no update metadata, even though a hash was
                            // computed for it.
                            if (((ItemScheduleGroupMetadata)Ms).Uri != keyName)
                            {
                                // Example: the stored Uri is "Home" and the row's NAME is
                                // "Family". The metadata gets a change version at _tickCount and
                                // its Uri becomes "Family".
                                SetUpdateMetaForGroup(SYNC_TABLES.CATEGORY, suid, DateTime.Now, keyName);
                            }
                        }
                        CalendarGroupItem group = null;
                        if (this._groupList != null)
                        {
                            group = new CalendarGroupItem();
                            group.Name = keyName;
                            // int.Parse throws on a non-numeric SUID or ID, which ends the scan
                            // with an exception after the metadata steps above have already run
                            // for that row.
                            group.SUID = int.Parse(suid);
                            group.RecordID = int.Parse(reader["ID"].ToString());
                            // Keyed by SUID, so a second row with the same SUID replaces the first
                            // entry.
                            _groupList[int.Parse(suid)] = group;
                        }

                        // iCurrent arrives by reference, so the count carries back to
                        // FindLocalChanges. The total reported is whatever the caller passed,
                        // which is 0 from FindLocalChanges.
                        iCurrent++;
                        ProgressEventArgs e = new ProgressEventArgs(iCurrent, iTotal, iSequence);
                        CallFindLocalChangeEvent(e);
                    }

                    reader.Close();
                }

            }
            // This runs even when the table is empty, but not when the sync was cancelled. A null list
            // returns at once and nothing is tombstoned. A shorter list marks every known group
            // missing from it as deleted.
            if (this.IsSyncCancel == false)
                SetDeleteMetaForGroup(SYNC_TABLES.CATEGORY, suidList);
        }

        /// <summary>
        /// This public entry point only forwards to the mirror-database scan.
        /// </summary>
        public void FindLocalChangeForGroup(int iSequence, ref int iCurrent, int iTotal)
        {
            FindLocalChangeForGroup_MirrorDB(iSequence, ref iCurrent, iTotal);
        }

        /// <summary>
        /// Reads one category row for a group item and wraps it with the stored name and the
        /// previous data. It returns null when groups are off, when Suid is not an unsigned number,
        /// when the metadata is not a schedule group, when no row matches, or when the row cannot
        /// be turned into a group.
        /// </summary>
        public object LoadChangeDataForGroup(ItemMetadata item)
        {
            if (this.SupportGroup == false)
                return null;

            uint suid;
            if (!uint.TryParse(item.Suid, out suid))
            {
                return null;
            }

            ItemScheduleGroupMetadata currentItem = item as ItemScheduleGroupMetadata;
            if (currentItem == null)
            {
                return null;

            }

            TransferScheduleGroupMechanism tm = null;
            using (OleDbConnection myConnection = new OleDbConnection(this.getConnectionString))
            {
                // The parsed number is formatted back into the query, not the raw Suid text. TOP 1
                // takes the first row if several share the SUID.
                string query = string.Format("SELECT TOP 1 * FROM {0} WHERE SUID = {1}", this.getTableName(SYNC_TABLES.CATEGORY), suid);
                OleDbCommand myCommand = new OleDbCommand(query, myConnection);
                myConnection.Open();
                OleDbDataReader reader = myCommand.ExecuteReader();

                if (reader.Read())
                {
                    CalendarGroupItem cItem = this._sqlBuilder.GetCalendarGroup(reader);

                    // Returning from inside the using block still disposes the connection.
                    if (cItem == null)
                        return null;

                    // The transfer carries currentItem.Uri, the name from metadata, next to the
                    // freshly read row data.
                    tm = new TransferScheduleGroupMechanism(cItem, currentItem.Uri);
                    tm.OldItemData = currentItem.ItemOldData;
                }

                reader.Close();
            }

            return tm;
        }


        /// <summary>
        /// Applies one incoming group change. SupportGroup and USEMemDBEx must both be on, and the
        /// item must be schedule-group metadata. Create or UpdateVersionAndData on a live item
        /// takes the create/update path. An Update change whose save action is Create on a
        /// tombstoned item is revived through that same path. Any other tombstoned item takes the
        /// delete path. UpdateVersionAndMergeData, and UpdateVersionOnly on a live item, change
        /// nothing here.
        /// </summary>
        public void ApplyChangeDataForGroup(SaveChangeAction saveAction, ItemChange change, ItemMetadata item, SaveChangeContext saveChangeContext)
        {
            if (this.SupportGroup == false || this.USEMemDBEx == false)
                return;

            if (item == null)
            {
                return;
            }

            if (!(item is ItemScheduleGroupMetadata))
            {
                return;
            }
            SetLastProcessMethodInfo("Begin : ApplyChangeData_forGroup");
            TransferScheduleGroupMechanism contactTM = saveChangeContext.ChangeData as TransferScheduleGroupMechanism;
            // A create with no group payload has nothing to write, so it stops before the branches
            // below read contactTM.
            if (contactTM == null && saveAction == SaveChangeAction.Create)
            {
                return;
            }

            if (saveAction == SaveChangeAction.UpdateVersionAndMergeData)
            {
                return;
            }
            else if ((change.ChangeKind != ChangeKind.Deleted && saveAction != SaveChangeAction.UpdateVersionOnly && !item.IsTombstone)
                || (change.ChangeKind == ChangeKind.Update && saveAction == SaveChangeAction.Create && item.IsTombstone))
            {
                DebugPrint("Applying changes..", SYNC_TYPE.common);
                // Clearing the tombstone here is what revives a deleted group in the
                // Update-with-Create case.
                item.IsTombstone = false;
                CalendarGroupItem updatedData = contactTM.ItemData as CalendarGroupItem;
                // The hash becomes a fixed marker string and the item is flagged as mapped. The
                // applied data becomes ItemOldData, which later loads pass on as OldItemData and
                // duplicate merges copy across.
                item.Hash = "TempHash";
                item.MappedItem = true;
                (item as ItemScheduleGroupMetadata).ItemOldData = updatedData;
                ApplyChangeDataCUForGroup(saveAction, item, contactTM, updatedData);
            }
            else if (item.IsTombstone)
            {
                // Tombstoned metadata that did not match the revive case removes the group from
                // the phone.
                ApplyChangeDataDeleteForGroup(item);
            }

            SetLastProcessMethodInfo("End : ApplyChangeData_forGroup");
        }

        /// <summary>
        /// On first sync, matches an incoming group with an existing one by its Uri, which holds
        /// the group name. If the ItemId is already in the store, there is no duplicate. Otherwise
        /// a stored item with the same Uri hands its Suid, write time, hash and old data to the
        /// incoming metadata, which then replaces it in the store, and AddedCount grows by one.
        /// Example: incoming "Work" with a new ItemId and stored "Work" with Suid "4" leaves the
        /// incoming item with Suid "4" and returns TotallySame.
        /// </summary>
        public FirstSyncDuplicateState CheckDuplicateForGroup(ref ItemMetadata item, object sourceItem, out object targetItem)
        {
            SetLastProcessMethodInfo("Begin : CheckDuplicate_forGroup");
            targetItem = null;
            if (this.SupportGroup == false)
                return FirstSyncDuplicateState.NoDuplicate;

            // CheckDuplicate sends only schedule-group metadata here, so content is used without a
            // null check.
            ItemScheduleGroupMetadata content = item as ItemScheduleGroupMetadata;

            if (metadataStore.Has(content.ItemId))
            {
                return FirstSyncDuplicateState.NoDuplicate;
            }

            ItemMetadata dupItem;
            // An empty name skips the lookup and counts as no duplicate.
            if (content.Uri.Length > 0)
            {
                if (metadataStore.TryGetDuplicateItem(content.Uri, out dupItem))
                {
                    if (dupItem == null)
                        return FirstSyncDuplicateState.NoDuplicate;

                    content.Suid = dupItem.Suid;
                    content.LastWriteTimeUtc = dupItem.LastWriteTimeUtc;
                    content.Hash = dupItem.Hash;
                    content.MappedItem = true;
                    content.ItemOldData = (dupItem as ItemScheduleGroupMetadata).ItemOldData;
                    // The stored duplicate is swapped for the incoming metadata, so the incoming
                    // ItemId now maps to the existing phone record.
                    metadataStore.ChangeItemInfo(dupItem, content);
                    this.AddedCount++;

                    DebugPrint(string.Format("Merged {0} {1} {2} {3}",
                        content.ItemId.ToString(), content.Suid, content.ChangeVersion.ToString(), content.Uri), SYNC_TYPE.common);

                    return FirstSyncDuplicateState.TotallySame;
                }
            }

            return FirstSyncDuplicateState.NoDuplicate;
        }

        /// <summary>
        /// Finds or creates the metadata under which an incoming group change is saved. When the
        /// change carries the UnknownItem flag, fresh metadata is always made with the change's
        /// ItemId and the transfer's Uri, even if the store already has an entry. Otherwise the
        /// stored item is used, and only a miss creates fresh metadata, with an empty Uri when no
        /// transfer data came along.
        /// </summary>
        public void GetMetadataItemForGroup(ref ItemMetadata item, TransferMechanism data, ItemChange change)
        {
            SetLastProcessMethodInfo("Begin : GetMetadataItem_forGroup");

            if (this.SupportGroup == false)
                return;

            // ChangeKind is tested as a flag, so this branch also runs when other bits are set
            // alongside UnknownItem.
            if ((change.ChangeKind & ChangeKind.UnknownItem) == ChangeKind.UnknownItem)
            {
                item = new ItemScheduleGroupMetadata();
                ItemScheduleGroupMetadata currentItem = item as ItemScheduleGroupMetadata;
                if (currentItem != null)
                {
                    currentItem.ItemId = change.ItemId;
                    currentItem.Uri = (data as TransferScheduleGroupMechanism).Uri;
                }
            }
            else
            {
                if (!metadataStore.TryGetItem(change.ItemId, out item))
                {
                    item = new ItemScheduleGroupMetadata();
                    ItemScheduleGroupMetadata currentItem = item as ItemScheduleGroupMetadata;
                    if (currentItem != null)
                    {
                        item.ItemId = change.ItemId;
                        if (data == null)
                            currentItem.Uri = string.Empty;
                        else
                            currentItem.Uri = (data as TransferScheduleGroupMechanism).Uri;
                    }
                }
            }
        }


        public void SetInsertMetaForGroup(SYNC_TABLES type, string suid, string keyName, string hashString, object pimsitem)
        {
            ItemScheduleGroupMetadata currentItem = null;

            if (type == SYNC_TABLES.TODOGROUP)
                currentItem = new ItemTaskGroupMetadata();
            else
                currentItem = new ItemScheduleGroupMetadata();



            currentItem.Uri = keyName;
            currentItem.IsTombstone = false;
            // Each call makes a new Guid. A rescan of an already known SUID does not come here,
            // because the scans only call this when the store lookup misses.
            currentItem.ItemId = new SyncId(new SyncGlobalId(0, Guid.NewGuid()));

            // Creation and change versions start equal, so the new group is reported as a creation
            // at the current tick.
            currentItem.CreationVersion = new SyncVersion(0, _tickCount);
            currentItem.ChangeVersion = currentItem.CreationVersion;

            currentItem.LastWriteTimeUtc = DateTime.Now;

            currentItem.Hash = hashString;

            currentItem.Suid = suid;

            currentItem.ItemOldData = pimsitem as CalendarGroupItem;

            metadataStore.SetItemInfo(currentItem);
            DebugPrint(string.Format("setInsertMeta_Group name='{0}'", keyName), SYNC_TYPE.common);

            SetLastProcessMethodInfo("End : setInsertMeta_forGroup");
        }

        public void SetUpdateMetaForGroup(SYNC_TABLES type, string suid, DateTime lastModified, string ChangeGroupName)
        {
            SetUpdateMetaData(type, suid, lastModified, ChangeGroupName);
        }

        /// <summary>
        /// A list goes to the bulk comparison, which tombstones stored items whose SUIDs are
        /// missing from it. Anything else is treated as a single SUID string.
        /// </summary>
        public void SetDeleteMetaForGroup(SYNC_TABLES type, object suid)
        {
            if (suid == null)
                return;

            if (suid is List<string>)
                SetDeleteMetaData(type, suid as List<string>);
            else
                SetDeleteMetaData(type, suid as string);
        }

        #endregion

        /// <summary>
        /// Replaces the base scan. It resets iCurrent, scans the groups of the active kind (task
        /// groups when _IsTask is set, calendar groups otherwise), and then runs the base item
        /// scan. Groups are therefore recorded before items are examined. iTotal is passed as 0, so
        /// progress events carry a total of 0.
        /// </summary>
        protected override void FindLocalChanges(int iSequence)
        {
            int iTotal = 0;
            iCurrent = 0;

            if (_IsTask == true)
            {
                FindLocalChangeForTaskGroup(iSequence, ref iCurrent, iTotal);
            }
            else
            {
                FindLocalChangeForGroup(iSequence, ref iCurrent, iTotal);
            }

            FindLocalChangeForSchedule(iSequence);
        }

        /// <summary>
        /// Loads the payload for one change the sync session asks for. Missing metadata gives null,
        /// and tombstoned metadata throws. Schedule items go to the schedule or task loader
        /// according to _IsTask. Task-group metadata is tested before schedule-group metadata
        /// because every task group is also a schedule group and would otherwise fall into the
        /// later branch. Any other type yields null.
        /// </summary>
        public override object LoadChangeData(LoadChangeContext context)
        {
            DebugPrint("Enter LoadChangeData Function...", SYNC_TYPE.common);
            SetLastProcessMethodInfo("Begin : LoadChangeData");
            ItemMetadata item = null;
            metadataStore.TryGetItem(context.ItemChange.ItemId, out item);
            if (item == null)
                return null;

            if (item.IsTombstone)
            {
                throw new InvalidOperationException("Cannot load change data for a deleted item.");
            }

            object tm = null;

            if (item is ItemScheduleMetadata)
            {
                if (this._IsTask == false)
                    tm = LoadChangeDataForSchedule(item);
                else
                    tm = LoadChangeDataForTask(item);
            }
            else if (item is ItemTaskGroupMetadata)
            {
                tm = LoadChangeDataForTaskGroup(item);
            }
            else if (item is ItemScheduleGroupMetadata)
            {
                tm = LoadChangeDataForGroup(item);
            }

            DebugPrint("Leave LoadChangeData Function...", SYNC_TYPE.common);
            SetLastProcessMethodInfo("End : LoadChangeData");
            return tm;
        }

        /// <summary>
        /// Waits for the phone to catch up with group inserts. While _mAddGroupNum exceeds
        /// _mRealResponceNum, it sleeps 100 ms and recurses with recNum + 1. Below 10 is the cap,
        /// so starting from 0 it sleeps at most 10 times, about one second, and then returns
        /// whether or not the counts match. Equal counts return at once.
        /// </summary>
        private void waitSleepForGroupCreate(int recNum)
        {
            if (_mAddGroupNum > _mRealResponceNum)//means phone should add a group but not add yet.
            {
                if (recNum < 10) // make sure this method will return
                {
                    System.Threading.Thread.Sleep(100);
                    DebugPrint("Sleep 100 _mAddGroupNum = " + _mAddGroupNum + ", _mRealResponceNum =" + _mRealResponceNum, SYNC_TYPE.common);

                    waitSleepForGroupCreate(recNum + 1);
                }
            }
        }

        /// <summary>
        /// Routes an applied change by metadata type, testing task groups before schedule groups
        /// for the same reason as LoadChangeData. Types matching none of the branches are ignored.
        /// After any branch, TotalRequestCount is raised to _requestCount when that is larger.
        /// </summary>
        public override void ApplyChangeData(SaveChangeAction saveAction, ItemChange change, ItemMetadata item, SaveChangeContext saveChangeContext)
        {
            DebugPrint("Enter ApplyChangeData Function...", SYNC_TYPE.common);
            SetLastProcessMethodInfo("Begin : ApplyChangeData");
            if (item is ItemScheduleMetadata)
            {
                // Only creates and full updates of schedule items wait. Groups, deletes and
                // version-only saves go straight on.
                if (saveAction == SaveChangeAction.Create || saveAction == SaveChangeAction.UpdateVersionAndData)
                {
                    //even I do not create groups, I have to wait enough time for phone to creat them
                    //prevent schedule(pc->pc) create shedule between phone->pc schedule but group not be set in pc
                    waitSleepForGroupCreate(0);
                }
                ApplyChangeDataForSchedule(saveAction, change, item, saveChangeContext);
            }
            else if (item is ItemTaskGroupMetadata)
            {
                ApplyChangeDataForTaskGroup(saveAction, change, item, saveChangeContext);
            }
            else if (item is ItemScheduleGroupMetadata)
            {
                ApplyChangeDataForGroup(saveAction, change, item, saveChangeContext);
            }
            DebugPrint(string.Format("Request count = {0}", RequestCount), SYNC_TYPE.common);

            // This keeps the peak. Example: _requestCount 7 against TotalRequestCount 5 sets it to
            // 7, while 5 or less leaves it unchanged.
            if (_requestCount > TotalRequestCount)
            {
                TotalRequestCount = _requestCount;
            }
            DebugPrint("Leave ApplyChangeData Function...", SYNC_TYPE.common);
            SetLastProcessMethodInfo("End : ApplyChangeData");
        }

        /// <summary>
        /// Writes a created or updated calendar group to the category table and tells the phone. It
        /// returns quietly when groups are off, the payload is not group data, Suid is not numeric,
        /// or the insert, ID lookup or update yields -1. After a successful write, the item records
        /// the record id and name, the phone gets an insert or update action, and the request
        /// counters grow.
        /// </summary>
        private void ApplyChangeDataCUForGroup_MirrorDB(SaveChangeAction saveAction, ItemMetadata item, object tm, object updatedData)
        {

            if (this.SupportGroup == false)
            {
                return;
            }

            TransferScheduleGroupMechanism contactTM = tm as TransferScheduleGroupMechanism;
            if (contactTM == null)
            {
                return;
            }

            CalendarGroupItem updatedCategory = contactTM.ItemData as CalendarGroupItem;
            if (updatedCategory == null)
            {
                return;
            }

            using (OleDbConnection myConnection = new OleDbConnection(this.getConnectionString))
            {
                myConnection.Open();


                int suid = -1;
                // A null Suid or UnknownUri leaves suid at -1, which the create path ignores. An
                // update with such a Suid queries SUID=-1, finds no row and returns.
                if (item.Suid != null && item.Suid != UnknownUri)
                {
                    if (int.TryParse(item.Suid, out suid) == false)
                    {
                        return;
                    }
                }

                // After this assignment old_CalendarGroupItem and updatedCategory are the same
                // object, so the RecordID, SUID and colour set below also show up in the cached
                // entry.
                CalendarGroupItem old_CalendarGroupItem = new CalendarGroupItem();
                old_CalendarGroupItem = updatedCategory;
                old_CalendarGroupItem.Name = updatedCategory.Name;

                this.convertValideGroup(updatedCategory, suid);

                int recordId = -1;
                PhoneActionType actionType = PhoneActionType.Insert;
                if (saveAction == SaveChangeAction.Create)
                {
                    // A create always gets this display colour before the insert, whatever colour
                    // the payload had.
                    updatedCategory.CalendarDisplayColor = "#04b5ff";
                    // InsertData returns the new record id. A result of -1 ends the method before
                    // anything is cached or sent to the phone.
                    recordId = this._sqlBuilder.InsertData(myConnection, updatedCategory, this._dataProvider,string.Empty);
                    if (recordId == -1) return;

                    updatedCategory.RecordID = recordId;
                    old_CalendarGroupItem.SUID = recordId;
                    // The create path keys _groupList by the new record id, while the scan and
                    // update paths key it by SUID.
                    _groupList[recordId] = old_CalendarGroupItem;

                    DebugPrint(string.Format("New Group ID = {0}", recordId.ToString()), SYNC_TYPE.common);

                    // After the insert, Suid becomes UnknownUri rather than the record id. The
                    // record id is kept in InsertID below.
                    item.Suid = UnknownUri;
                }
                else
                {
                    // The record id is looked up by SUID because UpdateData and the phone action
                    // need it. No matching row leaves recordId at -1 and returns.
                    string query = string.Format("SELECT ID FROM {0} where SUID={1}",
                        this.getTableName(SYNC_TABLES.CATEGORY), suid);
                    OleDbCommand myCommand = new OleDbCommand(query, myConnection);
                    OleDbDataReader reader = myCommand.ExecuteReader();
                    if (reader.Read())
                    {
                        string sRecord = reader["ID"].ToString();
                        recordId = updatedCategory.RecordID = int.Parse(sRecord);
                    }
                    reader.Close();
                    if (recordId == -1) return;
                    // UpdateData receives the Suid text, and -1 aborts before the cache is touched
                    // or the phone is told.
                    if (this._sqlBuilder.UpdateData(myConnection, updatedCategory, item.Suid,this._dataProvider) == -1)
                        return;

                    System.Threading.Thread.Sleep(500);
                    _groupList[suid] = old_CalendarGroupItem;

                    actionType = PhoneActionType.Update;
                }

                if (recordId == -1)
                {
                    return;
                }

                // InsertID holds the record id on both paths, and Uri follows the applied name, so
                // a later scan that reads the same NAME sees no rename.
                item.InsertID = recordId.ToString();
                item.LastWriteTimeUtc = DateTime.Now;
                (item as ItemScheduleGroupMetadata).Uri = updatedCategory.Name;

                SendActionToPhoneImmediately_forGroup(actionType, (uint)recordId, OnDeviceResponse);
                // Only inserts count toward _mAddGroupNum. waitSleepForGroupCreate compares that
                // count with the phone's responses before schedule items are written.
                if (actionType == PhoneActionType.Insert)
                {
                    _mAddGroupNum++;
                }

                myConnection.Close();
                _requestCount++;
            }
        }

        public void ApplyChangeDataCUForGroup(SaveChangeAction saveAction, ItemMetadata item, object tm, object updatedData)
        {
            ApplyChangeDataCUForGroup_MirrorDB(saveAction, item, tm, updatedData);
        }

        /// <summary>
        /// Removes a calendar group on the phone for a tombstoned item. LastWriteTimeUtc is updated
        /// first, even if the method stops early. The record id comes from the cached group for the
        /// SUID or, failing that, from the category table. A non-numeric Suid, or neither source
        /// yielding a record id, ends the method without sending anything.
        /// </summary>
        public void ApplyChangeDataDeleteForGroup(ItemMetadata item)
        {
            if (this.SupportGroup == false)
                return;

            item.LastWriteTimeUtc = DateTime.Now;

            uint suid;
            if (!uint.TryParse(item.Suid, out suid))
            {
                return;
            }

            int recordId = -1;
            CalendarGroupItem group = FindGroupItemBySUID((int)suid);
            if(group != null)
            {
                recordId = group.RecordID;
            }
            else
            {
                using (OleDbConnection myConnection = new OleDbConnection(getConnectionString))
                {

                    myConnection.Open();
                    string query = string.Format("SELECT ID FROM {0} where SUID={1}",
                        this.getTableName(SYNC_TABLES.CATEGORY), suid);
                    OleDbCommand myCommand = new OleDbCommand(query, myConnection);
                    OleDbDataReader reader = myCommand.ExecuteReader();

                    if (reader.Read())
                    {
                        string sRecord = reader["ID"].ToString();
                        recordId = int.Parse(sRecord);
                    }
                    reader.Close();
                    myConnection.Close();
                }
            }

            if (recordId == -1)
            {
                return;
            }

            // Before the delete is sent, SendLastEndSessionAction runs when
            // SupportDirectSendAction is on, and SendAction2Phone runs otherwise.
            if (SupportDirectSendAction == true)
            {
                SendLastEndSessionAction();
            }
            else
            {
                SendAction2Phone();
            }

            SendActionToPhoneImmediately_forGroup(PhoneActionType.Delete, (uint)recordId, OnDeviceResponse);

            // The cache entry keyed by the record id is removed, and the request counter grows by
            // one for the delete.
            _groupList.Remove(recordId);
            _requestCount++;
        }

        /// <summary>
        /// Dispatches the first-sync duplicate check by metadata type, testing task groups before
        /// schedule groups. Other types never count as duplicates.
        /// </summary>
        public override FirstSyncDuplicateState CheckDuplicate(ref ItemMetadata item, object sourceItem, out object targetItem)
        {
            SetLastProcessMethodInfo("Begin : CheckDuplicate");
            targetItem = null;
            if (item is ItemScheduleMetadata)
            {
                return this.CheckDuplicateForSchedule(ref item, sourceItem, out targetItem);
            }
            else if (item is ItemTaskGroupMetadata)
            {
                return this.CheckDuplicateForTaskGroup(ref item, sourceItem, out targetItem);
            }
            else if (item is ItemScheduleGroupMetadata)
            {
                return this.CheckDuplicateForGroup(ref item, sourceItem, out targetItem);
            }


            return FirstSyncDuplicateState.NoDuplicate;
        }


        /// <summary>
        /// Picks metadata for an incoming change by transfer type. With no transfer data, the
        /// stored item for the ItemId is used, or new schedule-item metadata when none exists, so a
        /// data-less change for an unknown id is treated as a schedule item. An unknown transfer
        /// type leaves item as it came in.
        /// </summary>
        public override void GetMetadataItem(ref ItemMetadata item, TransferMechanism data, ItemChange change)
        {
            SetLastProcessMethodInfo("Begin : GetMetadataItem");

            if (data == null)
            {
                if (!metadataStore.TryGetItem(change.ItemId, out item))
                {
                    item = new ItemScheduleMetadata();
                    item.ItemId = change.ItemId;
                }
                return;
            }

            if (data is TransferScheduleMechanism)
            {
                GetMetadataItemForSchedule(ref item, data, change);

            }
            else if (data is TransferScheduleGroupMechanism)
            {
                this.GetMetadataItemForGroup(ref item, data, change);
            }
            else if (data is TransferTaskGroupMechanism)
            {
                this.GetMetadataItemForTaskGroup(ref item, data, change);
            }

            SetLastProcessMethodInfo("End : GetMetadataItem");
        }

        #region  Meta Store
        protected void SetInsertMetaData(SYNC_TABLES type, string suid, string keyName, string hashString, object pimsitem)
        {
        }

        /// <summary>
        /// Marks stored metadata as changed. The SUID is looked up among calendar, task-group or
        /// category items according to type; a miss, or any other type, does nothing. The change
        /// version becomes (0, _tickCount) and the write time becomes lastModified. A non-empty
        /// ChangeGroupName replaces the Uri of group metadata, while null or empty keeps the old
        /// name, and schedule items are never renamed here.
        /// </summary>
        protected void SetUpdateMetaData(SYNC_TABLES type, string suid, DateTime lastModified, string ChangeGroupName)
        {
            ItemMetadata currentItem = null;

            if (type == SYNC_TABLES.CALENDAR)
                metadataStore.TryGetItemCalendar(suid, out currentItem);
            else if (type == SYNC_TABLES.TODOGROUP)
                metadataStore.TryGetItemTaskGroup(suid, out currentItem);
            else if (type == SYNC_TABLES.CATEGORY)
                metadataStore.TryGetItemScheduleGroup(suid, out currentItem);

            if (currentItem == null)
                return;


            // A new change version at the current tick is what makes the sync session report this
            // item as changed.
            currentItem.ChangeVersion = new SyncVersion(0, _tickCount);

            currentItem.LastWriteTimeUtc = lastModified;
            if (currentItem is ItemTaskGroupMetadata)
            {
                if (!string.IsNullOrEmpty(ChangeGroupName))
                {
                    ItemTaskGroupMetadata taskGroupItem = currentItem as ItemTaskGroupMetadata;
                    if (taskGroupItem != null)
                        taskGroupItem.Uri = ChangeGroupName;
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(ChangeGroupName))
                {
                    ItemScheduleGroupMetadata scheduleGroupItem = currentItem as ItemScheduleGroupMetadata;
                    if (scheduleGroupItem != null)
                        scheduleGroupItem.Uri = ChangeGroupName;
                }
            }

            // The store is updated before logging, and the log reads the name after any rename.
            metadataStore.SetItemInfo(currentItem);
            string sUri = "";

            if (currentItem is ItemScheduleMetadata)
            {
                sUri = (currentItem as ItemScheduleMetadata).Subject;
            }
            else if (currentItem is ItemTaskGroupMetadata)
            {
                sUri = (currentItem as ItemTaskGroupMetadata).Uri;
            }
            else if (currentItem is ItemScheduleGroupMetadata)
            {
                sUri = (currentItem as ItemScheduleGroupMetadata).Uri;
            }

            if (sUri != null)
            {
                DebugPrint(string.Format("setUpdateMeta updated=True, name='{0}', pc='{1}', server='{2}'",
                    sUri, currentItem.LastWriteTimeUtc.ToString(), lastModified.ToString()), SYNC_TYPE.common);
            }

            SetLastProcessMethodInfo("End : setUpdateMeta");

        }

        public Dictionary<string, object> getHashTable(SYNC_TABLES type)
        {
            Dictionary<string, object> hashTable = new Dictionary<string, object>();
            foreach (ItemMetadata item in this.metadataStore)
            {
                if (!item.IsTombstone)
                {
                    if (type == SYNC_TABLES.CALENDAR)
                    {
                        if (!(item is ItemScheduleMetadata))
                            continue;
                    }
                    else if (type == SYNC_TABLES.CATEGORY)
                    {
                        if (!(item is ItemScheduleGroupMetadata))
                            continue;
                    }
                    else if (type == SYNC_TABLES.TODOGROUP)
                    {
                        if (!(item is ItemTaskGroupMetadata))
                            continue;
                    }
                    if (!string.IsNullOrEmpty(item.Suid))
                    {
                        if (!hashTable.ContainsKey(item.Suid))
                            hashTable.Add(item.Suid, item);
                    }
                }
            }
            return hashTable;
        }

        /// <summary>
        /// Tombstones every live stored item of the given kind whose Suid is missing from
        /// currentRecordId. Example: the store holds groups with Suids "3", "5" and "7", and the
        /// scan listed "3" and "7", so only "5" is marked deleted. SetDeleteMetaForGroup returns
        /// before this on null, but an empty list passed directly marks every live item of that
        /// kind.
        /// </summary>
        public void SetDeleteMetaData(SYNC_TABLES type, List<string> currentRecordId)
        {
            if (this.metadataStore == null)
            {
                return;
            }

            Dictionary<string, object> hashTable = getHashTable(type);

            List<string> deletedSuid = null;
            foreach (KeyValuePair<string, object> pair in hashTable)
            {

                if (type == SYNC_TABLES.CALENDAR)
                {
                    if (!(pair.Value is ItemScheduleMetadata))
                        continue;
                }
                else if (type == SYNC_TABLES.CATEGORY)
                {
                    if (!(pair.Value is ItemScheduleGroupMetadata))
                        continue;
                }
                else if (type == SYNC_TABLES.TODOGROUP)
                {
                    if (!(pair.Value is ItemTaskGroupMetadata))
                        continue;
                }

                // A null or empty list makes every entry a deletion candidate. Otherwise only keys
                // absent from the list are collected. The list lookup is linear, so large tables
                // cost list size times store size.
                if (currentRecordId == null || currentRecordId.Count == 0
                    || !currentRecordId.Contains(pair.Key))
                {
                    if (deletedSuid == null)
                        deletedSuid = new List<string>();

                    deletedSuid.Add(pair.Key);
                }
            }

            if (deletedSuid != null && deletedSuid.Count > 0)
            {
                foreach (string suid in deletedSuid)
                {
                    SetDeleteMetaData(type, suid);
                }
            }
            SetLastProcessMethodInfo("End : setDeleteMeta");
        }

        public void SetDeleteMetaData(SYNC_TABLES type, string suid)
        {
            ItemMetadata currentItem = null;
            string sName;
            string tempGroupName;
            if (type == SYNC_TABLES.CALENDAR)
                metadataStore.TryGetItemCalendar(suid, out currentItem);
            else if (type == SYNC_TABLES.CATEGORY)
            {
                metadataStore.TryGetItemScheduleGroup(suid, out currentItem);
                sName = (currentItem as ItemScheduleGroupMetadata).Uri;
                if (_dicChangedGroupNameForPhone.ContainsKey(sName) == false)
                    _dicChangedGroupNameForPhone.Add(sName, sName);
            }
            else if (type == SYNC_TABLES.TODOGROUP)
            {
                metadataStore.TryGetItemTaskGroup(suid, out currentItem);
                tempGroupName = (currentItem as ItemTaskGroupMetadata).Uri;
                if (_dicChangedGroupNameForPhone.ContainsKey(tempGroupName) == false)
                    _dicChangedGroupNameForPhone.Add(tempGroupName, tempGroupName);
            }

            if (currentItem == null)
                return;

            // Returning here keeps a repeated delete from bumping the version again, so the item
            // is not reported as a fresh deletion.
            if (currentItem.IsTombstone)
                return;

            currentItem.IsTombstone = true;
            currentItem.ChangeVersion = new SyncVersion(0, _tickCount);
            metadataStore.SetItemInfo(currentItem);

            string sName2 = "";

            if (currentItem is ItemScheduleMetadata)
            {
                sName2 = (currentItem as ItemScheduleMetadata).Subject;
            }
            else if (currentItem is ItemTaskGroupMetadata)
            {
                sName2 = (currentItem as ItemTaskGroupMetadata).Uri;
            }
            else if (currentItem is ItemScheduleGroupMetadata)
            {
                sName2 = (currentItem as ItemScheduleGroupMetadata).Uri;
            }


            if (sName2 != null)
            {
                DebugPrint(string.Format("setDeleteMeta name='{0}'", sName2), SYNC_TYPE.common);
            }
            SetLastProcessMethodInfo("End : setDeleteMeta");
        }

        #endregion

        /// <summary>
        /// Check valid or not for sync event 
        /// </summary>
        /// <param name="record"></param>
        /// <param name="deletedID"></param>
        /// <returns></returns>
        private bool checkCondition(MemDBRecord record, ref List<string> deletedID)
        {
            // Decides whether a mirror record takes part in sync. When recurrence exceptions are
            // supported, an EXTYPE of "1" or "2" rejects the record, and errors while reading that
            // field are only logged. A non-empty current account must equal the record's
            // SYNCACCOUNT; only the account is trimmed, not the field. Outside the first history
            // sync, a SYNC_MODIFIED_TYPE other than "0" rejects the record. Everything else
            // passes.
            try
            {
                if (SupportRecurrenceException == true && record.GetField("EXTYPE") != null)
                {
                    if (record.GetField("EXTYPE").ToString() == "1" || record.GetField("EXTYPE").ToString() == "2")
                    {
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                DebugPrint(e.ToString(), SYNC_TYPE.common);
            }

            if (!string.IsNullOrEmpty(_sCurrentAccount) && record.GetField("SYNCACCOUNT").ToString() != _sCurrentAccount.Trim())
            {
                return false;
            }
            if (SupportSyncHistory && !IsFirstSyncHistory)
            {
                if (record.GetField("SYNC_MODIFIED_TYPE") != null && record.GetField("SYNC_MODIFIED_TYPE").ToString() != "0")
                {
                    return false;
                }
            }
            return true;
        }

        #region Calendar group

        public void convertValideGroup(CalendarGroupItem group, int suid)
        {
            SetLastProcessMethodInfo("Begin : convertValideGroup");

            SetLastProcessMethodInfo("End : convertValideGroup");
        }

        public class GroupInfo
        {
            public int GroupMaxItemCount { get; set; }
            public bool MultiGroup { get; set; }
            public int MultiGroupMaxCount { get; set; }
            public int GroupNameLength { get; set; }
        }

        #endregion

        #region TaskGroup

        /// <summary>
        /// Follows the same rules as GetMetadataItemForGroup, using task-group metadata and the
        /// task-group transfer type.
        /// </summary>
        public void GetMetadataItemForTaskGroup(ref ItemMetadata item, TransferMechanism data, ItemChange change)
        {
            SetLastProcessMethodInfo("Begin : GetMetadataItemForTaskGroup");
            if (this.SupportGroup == false)
                return;

            if ((change.ChangeKind & ChangeKind.UnknownItem) == ChangeKind.UnknownItem)
            {
                item = new ItemTaskGroupMetadata();
                ItemTaskGroupMetadata currentItem = item as ItemTaskGroupMetadata;
                if (currentItem != null)
                {
                    currentItem.ItemId = change.ItemId;
                    currentItem.Uri = (data as TransferTaskGroupMechanism).Uri;
                }
            }
            else
            {
                if (!metadataStore.TryGetItem(change.ItemId, out item))
                {
                    item = new ItemTaskGroupMetadata();
                    ItemTaskGroupMetadata currentItem = item as ItemTaskGroupMetadata;
                    if (currentItem != null)
                    {
                        item.ItemId = change.ItemId;
                        if (data == null)
                            currentItem.Uri = string.Empty;
                        else
                            currentItem.Uri = (data as TransferTaskGroupMechanism).Uri;
                    }

                }
            }
            SetLastProcessMethodInfo("End : GetMetadataItemForTaskGroup");
        }

        /// <summary>
        /// Task-group version of CheckDuplicateForGroup. A known ItemId or an empty name means no
        /// duplicate. A stored task group with the same Uri gives its Suid, time, hash and old data
        /// to the incoming metadata, is replaced by it, raises AddedCount and yields TotallySame.
        /// </summary>
        public FirstSyncDuplicateState CheckDuplicateForTaskGroup(ref ItemMetadata item, object sourceItem, out object targetItem)
        {
            SetLastProcessMethodInfo("Begin : CheckDuplicateForTaskGroup");
            targetItem = null;
            if (this.SupportGroup == false)
                return FirstSyncDuplicateState.NoDuplicate;

            ItemTaskGroupMetadata content = item as ItemTaskGroupMetadata;

            if (metadataStore.Has(content.ItemId))
            {
                return FirstSyncDuplicateState.NoDuplicate;
            }

            ItemMetadata dupItem;
            if (content.Uri.Length > 0)
            {
                if (metadataStore.TryGetDuplicateItem(content.Uri, out dupItem))
                {
                    if (dupItem == null)
                        return FirstSyncDuplicateState.NoDuplicate;

                    content.Suid = dupItem.Suid;
                    content.LastWriteTimeUtc = dupItem.LastWriteTimeUtc;
                    content.Hash = dupItem.Hash;
                    content.MappedItem = true;
                    content.ItemOldData = (dupItem as ItemTaskGroupMetadata).ItemOldData;
                    metadataStore.ChangeItemInfo(dupItem, content);
                    this.AddedCount++;

                    DebugPrint(string.Format("Merged {0} {1} {2} {3}",
                        content.ItemId.ToString(), content.Suid, content.ChangeVersion.ToString(), content.Uri), SYNC_TYPE.common);

                    return FirstSyncDuplicateState.TotallySame;
                }
            }
            SetLastProcessMethodInfo("End : CheckDuplicateForTaskGroup");
            return FirstSyncDuplicateState.NoDuplicate;
        }

        /// <summary>
        /// group
        /// </summary>
        private void FindLocalChangeForTaskGroup(int iSequence, ref int iCurrent, int iTotal)
        {
            SetLastProcessMethodInfo("Start : FindLocalChangeForTaskGroup");
            if (this.SupportGroup == false)
                return;

            List<string> suidList = null;


            if (_taskGroupList == null)
                _taskGroupList = new Dictionary<int, TodoGroupItem>();

            if (GetLocalItemCount(getTableName(SYNC_TABLES.TODOGROUP)) > 0)
            {
                using (OleDbConnection _connection = new OleDbConnection(this.getConnectionString))
                {
                    string query = "SELECT * FROM " + getTableName(SYNC_TABLES.TODOGROUP);
                    OleDbCommand Command = new OleDbCommand(query, _connection);
                    _connection.Open();
                    OleDbDataReader reader = Command.ExecuteReader();

                    while (reader.Read())
                    {
                        if (this.IsSyncCancel == true)
                            break;

                        string suid = reader["SUID"].ToString();
                        if (suidList == null)
                            suidList = new List<string>();
                        // As in the category scan, the SUID is listed before the SUID-1 skip, so a
                        // skipped row is never tombstoned by the delete pass.
                        suidList.Add(suid);

                        string keyName = reader["NAME"].ToString();

                        string hashString = this.GetHashString(reader);

                        ItemMetadata Ms;
                        if (metadataStore.TryGetItemTaskGroup(suid, out Ms) == false)
                        {
                            #region new item 
                            TodoGroupItem group2 = null;
                            group2 = this._sqlBuilder.GetTaskGroup(reader);

                            if (group2.SUID == 1)
                                continue;

                            SetInsertMetaForGroup(SYNC_TABLES.TODOGROUP, suid, keyName, hashString, group2);
                            if (_dicChangedGroupNameForPhone.ContainsKey(keyName) == false)
                                _dicChangedGroupNameForPhone.Add(keyName, keyName);
                            else
                            {
                                DebugPrint(string.Format("FindLocalChangeCommon_forGroup IsLock=true, groupName='{0}'", keyName), SYNC_TYPE.common);
                            }
                            #endregion    
                        }
                        else
                        {
                            if (_dicChangedGroupNameForPhone.ContainsKey(keyName) == false)
                                _dicChangedGroupNameForPhone.Add(keyName, keyName);

                            // The stored Uri is compared with the row's NAME only. A mismatch
                            // bumps the version and stores the new name.
                            if (((ItemTaskGroupMetadata)Ms).Uri != keyName)
                            {
                                SetUpdateMetaForGroup(SYNC_TABLES.TODOGROUP, suid, DateTime.Now, keyName);
                            }
                        }
                        TodoGroupItem group = null;
                        if (this._taskGroupList != null)
                        {
                            group = new TodoGroupItem();
                            group.Name = keyName;
                            // int.Parse throws on a non-numeric SUID or ID, which ends the scan
                            // after this row's metadata step.
                            group.SUID = int.Parse(suid);
                            group.RecordID = int.Parse(reader["ID"].ToString());
                            _taskGroupList[int.Parse(suid)] = group;
                        }

                        iCurrent++;
                        ProgressEventArgs e = new ProgressEventArgs(iCurrent, iTotal, iSequence);
                        CallFindLocalChangeEvent(e);
                    }

                    reader.Close();
                }

            }
            // Like the calendar scan, a null list returns at once and nothing is deleted, and a
            // scan cut short by cancel skips the delete pass.
            if (this.IsSyncCancel == false)
                SetDeleteMetaForGroup(SYNC_TABLES.TODOGROUP, suidList);

            SetLastProcessMethodInfo("End : FindLocalChangeForTaskGroup");

        }

        /// <summary>
        /// Task-mode version of LoadChangeDataForSchedule. It fetches the mirror table on every
        /// call instead of caching it in _table, and it resolves the group name through the
        /// task-group lookup. It returns null in the same cases: non-schedule metadata, a
        /// non-numeric Suid, or a missing record.
        /// </summary>
        public object LoadChangeDataForTask(ItemMetadata item)
        {
            SetLastProcessMethodInfo("Begin : LoadChangeDataForTask");
            ItemScheduleMetadata currentItem = item as ItemScheduleMetadata;
            TransferScheduleMechanism tm = null;

            if (currentItem == null)
            {
                return null;
            }

            // As in the schedule loader, ItemOldData must be set before the SUID is checked.
            CalendarEnumType outlookItemType = currentItem.ItemOldData.CalendarType;
            MemDBTable table = _dataProvider.GetMemDBTable(this._mirrorDBTableName);

            uint suid;
            if (!uint.TryParse(item.Suid, out suid))
            {
                return null;
            }

            MemDBRecord record = table.GetRecordBySuid(suid);
            if (record != null)
            {
                CalendarItem cItem = GetCalendarItemFromBuilder(record, outlookItemType);

                if (SupportGroup == true)
                {
                    TodoGroupItem groupItem = this.FindTaskGroupItemBySUID(cItem.CalendarGroup);
                    if (groupItem == null)
                    {
                        cItem.CalendarGroupName = string.Empty;
                    }
                    else
                    {
                        cItem.CalendarGroupName = groupItem.Name;
                    }
                }

                tm = new TransferScheduleMechanism(cItem, currentItem.Subject, currentItem.StartTime, currentItem.EndTime, currentItem.AlterEndTime);
                tm.OldSchedule = currentItem.ItemOldData;
            }

            SetLastProcessMethodInfo("End : LoadChangeDataForTask");
            return tm;
        }

        public object LoadChangeDataForTaskGroup(ItemMetadata item)
        {
            SetLastProcessMethodInfo("Start : LoadChangeDataForTaskGroup");
            if (this.SupportGroup == false)
                return null;

            uint suid;

            if (!uint.TryParse(item.Suid, out suid))
            {
                return null;
            }

            ItemTaskGroupMetadata currentItem = item as ItemTaskGroupMetadata;
            if (currentItem == null)
            {
                return null;
            }

            TransferTaskGroupMechanism tm = null;
            using (OleDbConnection myConnection = new OleDbConnection(this.getConnectionString))
            {
                string query = string.Format("SELECT TOP 1 * FROM {0} WHERE SUID = {1}", this.getTableName(SYNC_TABLES.TODOGROUP), suid);
                OleDbCommand myCommand = new OleDbCommand(query, myConnection);
                myConnection.Open();
                OleDbDataReader reader = myCommand.ExecuteReader();

                if (reader.Read())
                {
                    TodoGroupItem cItem = this._sqlBuilder.GetTaskGroup(reader);

                    if (cItem == null)
                        return null;

                    tm = new TransferTaskGroupMechanism(cItem, currentItem.Uri);
                    tm.OldItemData = currentItem.ItemOldData;
                }

                reader.Close();
            }
            SetLastProcessMethodInfo("End : LoadChangeDataForTaskGroup");
            return tm;
        }

        /// <summary>
        /// Uses the same case table as ApplyChangeDataForGroup, except that USEMemDBEx is not
        /// checked, so task groups are written whenever SupportGroup is on.
        /// </summary>
        public void ApplyChangeDataForTaskGroup(SaveChangeAction saveAction, ItemChange change, ItemMetadata item, SaveChangeContext saveChangeContext)
        {
            if (this.SupportGroup == false)
                return;

            if (item == null)
            {
                return;
            }

            if (!(item is ItemTaskGroupMetadata))
            {
                return;
            }
            SetLastProcessMethodInfo("Begin : ApplyChangeDataForTaskGroup");
            TransferTaskGroupMechanism contactTM = saveChangeContext.ChangeData as TransferTaskGroupMechanism;
            if (contactTM == null && saveAction == SaveChangeAction.Create)
            {
                return;
            }

            if (saveAction == SaveChangeAction.UpdateVersionAndMergeData)
            {
                return;
            }
            else if ((change.ChangeKind != ChangeKind.Deleted && saveAction != SaveChangeAction.UpdateVersionOnly && !item.IsTombstone)
                || (change.ChangeKind == ChangeKind.Update && saveAction == SaveChangeAction.Create && item.IsTombstone))
            {
                DebugPrint("Applying changes..", SYNC_TYPE.common);
                item.IsTombstone = false;
                TodoGroupItem updatedData = contactTM.ItemData as TodoGroupItem;
                item.Hash = "TempHash";
                item.MappedItem = true;
                (item as ItemTaskGroupMetadata).ItemOldData = updatedData;
                this.ApplyChangeDataCUForTaskGroup(saveAction, item, contactTM, updatedData);
            }
            else if (item.IsTombstone)
            {
                this.ApplyChangeDataDeleteForTaskGroup(item);
            }
            SetLastProcessMethodInfo("End : ApplyChangeDataForTaskGroup");
        }

        /// <summary>
        /// Follows the calendar-group write with two differences: a create sets no display colour,
        /// and an update first copies SELECTED and ORDERED from the existing row, so those columns
        /// are written back with the phone's current values rather than the incoming ones.
        /// </summary>
        private void ApplyChangeDataCUForTaskGroup(SaveChangeAction saveAction, ItemMetadata item, object tm, object updatedData)
        {
            if (this.SupportGroup == false)
            {
                return;
            }

            TransferTaskGroupMechanism contactTM = tm as TransferTaskGroupMechanism;
            if (contactTM == null)
            {
                return;
            }

            TodoGroupItem updatedCategory = contactTM.ItemData as TodoGroupItem;
            if (updatedCategory == null)
            {
                return;
            }

            using (OleDbConnection myConnection = new OleDbConnection(this.getConnectionString))
            {
                myConnection.Open();


                int suid = -1;
                if (item.Suid != null && item.Suid != UnknownUri)
                {
                    if (int.TryParse(item.Suid, out suid) == false)
                    {
                        return;
                    }
                }

                TodoGroupItem old_TodoGroupItem = new TodoGroupItem();
                old_TodoGroupItem = updatedCategory;
                old_TodoGroupItem.Name = updatedCategory.Name;

                this.convertValideTaskGroup(updatedCategory, suid);

                int recordId = -1;
                PhoneActionType actionType = PhoneActionType.Insert;
                if (saveAction == SaveChangeAction.Create)
                {
                    recordId = this._sqlBuilder.InsertData(myConnection, updatedCategory, this._dataProvider, string.Empty);
                    if (recordId == -1) return;

                    updatedCategory.RecordID = recordId;
                    old_TodoGroupItem.SUID = recordId;
                    // Created task groups are cached by record id, while the scan and update paths
                    // key _taskGroupList by SUID.
                    _taskGroupList[recordId] = old_TodoGroupItem;

                    DebugPrint(string.Format("New Group ID = {0}", recordId.ToString()), SYNC_TYPE.common);

                    item.Suid = UnknownUri;
                }
                else
                {
                    string query = string.Format("SELECT * FROM {0} where SUID={1}",
                        this.getTableName(SYNC_TABLES.TODOGROUP), suid);
                    OleDbCommand myCommand = new OleDbCommand(query, myConnection);
                    OleDbDataReader reader = myCommand.ExecuteReader();
                    if (reader.Read())
                    {
                        int iParseOut = 0;
                        string sRecord = reader["ID"].ToString();
                        // Example: a SELECTED of "1" stays 1, while an empty or non-numeric value
                        // becomes 0. ORDERED follows the same rule.
                        if (int.TryParse(reader["SELECTED"].ToString(), out iParseOut) == true)
                            updatedCategory.Selected = iParseOut;
                        else
                            updatedCategory.Selected = 0;
                        if (int.TryParse(reader["ORDERED"].ToString(), out iParseOut) == true)
                            updatedCategory.Ordered = iParseOut;
                        else
                            updatedCategory.Ordered = 0;

                        recordId = updatedCategory.RecordID = int.Parse(sRecord);
                    }
                    reader.Close();
                    if (recordId == -1) return;
                    if (this._sqlBuilder.UpdateData(myConnection, updatedCategory, item.Suid, this._dataProvider) == -1)
                        return;

                    System.Threading.Thread.Sleep(500);
                    _taskGroupList[suid] = old_TodoGroupItem;

                    actionType = PhoneActionType.Update;
                }

                if (recordId == -1)
                {
                    return;
                }

                // As in the calendar version, Uri follows the applied name and only inserts raise
                // _mAddGroupNum.
                item.InsertID = recordId.ToString();
                item.LastWriteTimeUtc = DateTime.Now;
                (item as ItemTaskGroupMetadata).Uri = updatedCategory.Name;

                SendActionToPhoneImmediately_forGroup(actionType, (uint)recordId, OnDeviceResponse);
                if (actionType == PhoneActionType.Insert)
                {
                    _mAddGroupNum++;
                }

                myConnection.Close();
                _requestCount++;
            }
        }

        public void ApplyChangeDataDeleteForTaskGroup(ItemMetadata item)
        {
            if (this.SupportGroup == false)
                return;

            item.LastWriteTimeUtc = DateTime.Now;

            uint suid;
            if (!uint.TryParse(item.Suid, out suid))
            {
                return;
            }

            int recordId = -1;
            TodoGroupItem group = FindTaskGroupItemBySUID((int)suid);
            if (group != null)
            {
                recordId = group.RecordID;
            }
            else
            {
                using (OleDbConnection myConnection = new OleDbConnection(getConnectionString))
                {
                    myConnection.Open();
                    string query = string.Format("SELECT ID FROM {0} where SUID={1}",
                        this.getTableName(SYNC_TABLES.TODOGROUP), suid);
                    OleDbCommand myCommand = new OleDbCommand(query, myConnection);
                    OleDbDataReader reader = myCommand.ExecuteReader();

                    if (reader.Read())
                    {
                        string sRecord = reader["ID"].ToString();
                        recordId = int.Parse(sRecord);
                    }
                    reader.Close();
                    myConnection.Close();
                }
            }

            if (recordId == -1)
            {
                return;
            }

            SendAction2Phone();
            SendActionToPhoneImmediately_forGroup(PhoneActionType.Delete, (uint)recordId, OnDeviceResponse);

            // The cache entry keyed by the record id is removed, and the request counter grows for
            // the delete.
            _taskGroupList.Remove(recordId);
            _requestCount++;
        }

        public void convertValideTaskGroup(TodoGroupItem group, int suid)
        {
            SetLastProcessMethodInfo("Begin : convertValideTaskGroup");
            SetLastProcessMethodInfo("End : convertValideTaskGroup");
        }
        
        #endregion
    }
}
