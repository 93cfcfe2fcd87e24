/*
 * Detects and applies changes between a phone's calendar events or tasks and the
 * Microsoft.Synchronization metadata held in metadataStore. The constructor flag binds each
 * instance to either the CALENDAR_EVENT or the TASK table. FindLocalChanges walks the phone
 * records, through an in-memory MemDB table or an OleDb mirror database, and creates or
 * re-versions ItemScheduleMetadata entries whose hash or last-modification time has moved; it then
 * tombstones entries whose SUID has vanished. LoadChangeData turns a stored record back into a
 * TransferScheduleMechanism, and ApplyChangeData writes incoming creates, updates, merges and
 * deletes, then sends or buffers the matching phone actions. Recurrence exceptions share their
 * master's UID and are hashed, loaded and rewritten along with it; on the MemDB path they are
 * found through _exDateList, which ExtractExceptionDate fills.
 */
using System;
using System.IO;
using System.Data;
using System.Globalization;
using System.Data.OleDb;
using System.Text;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Synchronization;
using CalleVex.Sync;
using Kies.Common.DeviceServiceLib;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.Util;
using RegistryManager = Kies.Common.Util.RegistryManager;
using Outlook = Microsoft.Office.Interop.Outlook;
namespace Kies.Plugin.SyncProviderLib
{
    /// <summary>
    /// Calendar and task provider built on PhoneProvider; members used here but not declared, such
    /// as metadataStore, phoneActionBuffer, USEMemDBEx and the Support flags, come from the base
    /// class and steer most branches below.
    /// </summary>
    public class PhoneScheduleProvider : PhoneProvider
    {
        /// <summary>
        /// When true, scans and tombstoning only consider items whose span overlaps _dtRangeStart
        /// to _dtRangeEnd; items outside the window are skipped, so they are neither re-versioned
        /// nor marked deleted.
        /// </summary>
        protected bool _rangeSync = false;
        /// <summary>
        /// Fixed by the constructor. It selects the TASK table and the task data provider, the
        /// CAL_TYPE_TODO code paths, end times cut to midnight, and the hash rule that drops task
        /// dates at or past 4501-01-01, the value the date readers return when a task date is
        /// unreadable or zero.
        /// </summary>
        protected bool _IsTask;
        /// <summary>
        /// Both bounds start as today at midnight and are replaced only when range sync is on and
        /// both date strings are non-empty; with either string missing, the window collapses to
        /// that single instant.
        /// </summary>
        protected DateTime _dtRangeStart = DateTime.Today;
        protected DateTime _dtRangeEnd = DateTime.Today;
        /// <summary>
        /// Calendar groups keyed by SUID for FindGroupItemBySUID; while the dictionary is null
        /// every lookup returns null.
        /// </summary>
        public Dictionary<int, CalendarGroupItem> _groupList = null;
        /// <summary>
        /// Task groups keyed by SUID for FindTaskGroupItemBySUID; while the dictionary is null
        /// every lookup returns null.
        /// </summary>
        public Dictionary<int, TodoGroupItem> _taskGroupList = null;
        /// <summary>
        /// Progress position shared by both MemDB scans, incremented once for each record that gets
        /// through the loop body; records skipped with continue do not advance it.
        /// </summary>
        protected int iCurrent;
        public DateTime PhoneMinDate { get; set; }
        public DateTime PhoneMaxDate { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public PhoneScheduleProvider(SYNC_DATASTORE datastore, Guid replicaId, string folderPath, string knowledgeFilePath, string metadataFilePath, string tickCountFilePath,
                     IDeviceConnection connection, ActionResultHandler actionHandler, string sAccount,
                     bool rangSync, string startDate, string endDate,
                     bool istask)
            : base(datastore, replicaId, folderPath, knowledgeFilePath, metadataFilePath, tickCountFilePath, connection, actionHandler, sAccount)
        {
            // The task flag must be set first, because the table name, the data provider factory
            // and many later branches read it.
            _IsTask = istask;

            if (_IsTask)
                _mirrorDBTableName = "TASK";
            else
                _mirrorDBTableName = "CALENDAR_EVENT";

            // Range parsing uses DateTime.Parse, so malformed date text throws FormatException out
            // of the constructor.
            _rangeSync = rangSync;
            if (_rangeSync)
            {
                if (!String.IsNullOrEmpty(startDate) && !String.IsNullOrEmpty(endDate))
                {
                    _dtRangeStart = DateTime.Parse(startDate);
                    // The end bound moves to the last second of its day so items on the final day
                    // are included: an end date parsed as day D at 00:00:00 becomes day D at
                    // 23:59:59.
                    _dtRangeEnd = DateTime.Parse(endDate).AddDays(1).AddSeconds(-1);
                }
            }

            // Task and calendar data providers come from separate factories on the same device
            // connection; the result is checked for null below before Init is called.
            if (_IsTask)
            {
                _dataProvider = DeviceDataProvider.CreateTaskInstance(_deviceConnection);
            }
            else
            {
                _dataProvider = DeviceDataProvider.CreateCalendarInstance(_deviceConnection);
            }

            // A missing provider is fatal: the failure is recorded through
            // SetLastProcessMethodInfo and raised as CustomPhoneException, so no half-built
            // provider is returned.
            if (_dataProvider == null)
            {
                SetLastProcessMethodInfo("Data Provider is NULL");
                throw new CustomPhoneException("Data Provider is NULL!");
            }

            try
            {
                // Any Init failure is rethrown as CustomPhoneException carrying only the original
                // message, so the inner exception type and stack trace are not kept.
                _dataProvider.Init(_deviceConnection); 
            }
            catch (Exception e)
            {
                SetLastProcessMethodInfo("Data Provider Init Fail");
                throw new CustomPhoneException(e.Message);
            }

            // The SQL builder is chosen per device connection and is used for every CalendarItem
            // read, insert and update in this class.
            _sqlBuilder = SQLBuilder.SQLBuilderFactory.GetSQLBuidler(_deviceConnection);

            // QueryHelper fields are static, so each construction overwrites the connection and
            // DCA ProgID seen by every other user of QueryHelper.
            QueryHelper._connection = _deviceConnection;
            QueryHelper.dcaTypeString = _deviceConnection.Parent.GetModelDBProperty("DCAProgID");

            // Only a profile value equal to "true", ignoring case, turns recurrence-exception
            // support on; an empty or other value leaves the static flag as it was rather than
            // resetting it to false.
            string sExceptionOnMirrorDB = _deviceConnection.Parent.GetDeviceProfile("Calendar").GetPropertyValue("Calendar/SupportRecurrenceException");
            if (!String.IsNullOrEmpty(sExceptionOnMirrorDB))
            {
                if (sExceptionOnMirrorDB.ToLowerInvariant() == "true")
                {
                    QueryHelper.IsSupportExceptionRecurrence = true;
                }
            }

            // The calendar datastore's modification field is looked up for events and tasks alike;
            // a non-empty name switches change detection from content hashes to last-modification
            // timestamps for this instance.
            LastModificationField = GetLastModificationFieldName(SYNC_DATASTORE.CALENDAR);
            if (!string.IsNullOrEmpty(LastModificationField))
                SupportLastModificationTime = true;

            // Maps a master's UID to its exception entries: MemDBRecord objects added by
            // ExtractExceptionDate and inserted exception IDs as strings added by the MemDB apply
            // path.
            _exDateList = new Dictionary<object, List<object>>();
        }

        ~PhoneScheduleProvider()
        {
        }

        /// <summary>
        /// Runs one local change pass: counts items, scans for creates and updates through MemDB or
        /// the mirror database, reports final progress, then tombstones metadata whose records are
        /// gone and saves those tombstones.
        /// </summary>
        protected override void FindLocalChanges(int iSequence)
        {
            SetLastProcessMethodInfo("Begin : FindLocalChanges");

            // One tick count is captured for the whole pass, so every item created, changed or
            // tombstoned in this pass gets the same change version.
            ulong currentLocalTickCount = _tickCount;
            
            int iTotalCount = 0;
            // The item count is only taken on the MemDB path; on the mirror path it stays 0 and
            // the mirror scan reports progress against that value.
            if (USEMemDBEx)
            {
                iTotalCount = GetLocalItemCount(_mirrorDBTableName); 
            }

            int iScheduleCount = iTotalCount;

            PhonePrevItemCount = iScheduleCount;

            // For tasks the MemDB switch is set here from the device's DCA ProgID, after the count
            // above was taken with the previous setting; events keep whatever value the base class
            // holds.
            if (_IsTask && _deviceConnection != null && _deviceConnection.Parent != null)
            {
                if (_deviceConnection.Parent.DCAProgID == "QUAVILOR.DEVICESERVICE.DCA.DEVICEDATAKOREAMITSOBEX")
                {
                    _bUseMemDBEx = true;
                }
                else
                {
                    _bUseMemDBEx = false;
                }
            }

            // Both MemDB scans take the tick count by reference while the mirror scan gets a copy;
            // the scans here read it but do not change it.
            if (USEMemDBEx)
            {
                DebugPrint("UseMemDBEx : True ", SYNC_TYPE.common);
                if (!_IsTask)
                    FindLocalChangeCUFromMemDB(iSequence, ref currentLocalTickCount, CalendarEnumType.CAL_TYPE_SINGLE_MEETING);
                else
                    FindLocalChangeCUFromMemDBForTask(iSequence, ref currentLocalTickCount, CalendarEnumType.CAL_TYPE_TODO);
            }
            else
            {
                DebugPrint("UseMemDBEx : False ", SYNC_TYPE.common);
                if (_IsTask)
                    FindLocalChangesCUMirrorDB(iSequence, currentLocalTickCount, iScheduleCount, iTotalCount, CalendarEnumType.CAL_TYPE_TODO);
                else
                    FindLocalChangesCUMirrorDB(iSequence, currentLocalTickCount, iScheduleCount, iTotalCount, CalendarEnumType.CAL_TYPE_SINGLE_MEETING);
            }

            // Completion is reported as count-of-count before deletions are checked, using the
            // count taken at the start of the pass.
            ProgressEventArgs progress = new ProgressEventArgs(iScheduleCount, iScheduleCount, iSequence);
            CallFindLocalChangeEvent(progress);

            // Delete changes
            List<ItemMetadata> metaDataList = new List<ItemMetadata>();
            // After the first sync-history pass, events use the fast deletion check; tasks and
            // every other case use FindLocalChangesD, which compares each stored entry against the
            // current SUID list.
            if (SupportSyncHistory && !IsFirstSyncHistory && !_IsTask)
                FindLocalChangeDFastSync(currentLocalTickCount, metaDataList);
            else
                FindLocalChangesD(currentLocalTickCount, metaDataList);

            // Tombstones are collected first and written only after the metadata store has been
            // enumerated, so the store is not changed while FindLocalChangesD walks it.
            foreach (ItemMetadata item in metaDataList)
            {
                metadataStore.SetItemInfo(item);
            }

            SetLastProcessMethodInfo("End : FindLocalChanges");
        }

        /// <summary>
        /// Finds deletions by checking each non-group metadata entry of this provider's calendar
        /// type against the SUIDs now on the phone; entries whose SUID is absent and that are not
        /// yet tombstones are marked deleted and added to toUpdate for the caller to save.
        /// </summary>
        protected void FindLocalChangesD(ulong currentLocalTickCount, List<ItemMetadata> toUpdate)
        {
            SetLastProcessMethodInfo("Begin : FindLocalChangesD");

            // get all todos from database..
            List<string> uidsList = new List<string>();
            // The SUID list is read before the null check below, so the phone is queried even when
            // there is no store to compare against.
            GetCurrentItems(_dataProvider, _mirrorDBTableName, ref uidsList);
            uidsList.Sort();

            // Without a metadata store no deletions can be found and toUpdate is left as it was.
            if (metadataStore == null)
                return;

            CalendarEnumType caltype;
            if (_IsTask)
                caltype = CalendarEnumType.CAL_TYPE_TODO;
            else
                caltype = CalendarEnumType.CAL_TYPE_SINGLE_MEETING;

            foreach (ItemMetadata meta in metadataStore)
            {
                // Group entries have their own metadata type and are never tombstoned here.
                if (meta is ItemScheduleGroupMetadata)
                    continue;

                ItemScheduleMetadata item = meta as ItemScheduleMetadata;
                // Cancelling stops the walk, but tombstones already added to toUpdate are still
                // saved by the caller.
                if (IsSyncCancel)
                    break;

                // Events and tasks can share the store, so entries of the other calendar type are
                // left alone.
                if (item.ItemOldData.CalendarType != caltype)
                    continue;

                // Outside the sync window an entry is skipped even if its record is gone, so range
                // sync does not delete items it did not scan; AlterEndTime is used instead of
                // EndTime once it has been set.
                if (_rangeSync)
                {
                    DateTime endTime = DateTime.MinValue;

                    if (item.AlterEndTime == DateTime.MinValue)
                        endTime = item.EndTime;
                    else
                        endTime = item.AlterEndTime;

                    if (!SyncHelper.IsScheduleIncludeRange(_dtRangeStart, _dtRangeEnd, item.StartTime, endTime))
                    {
                        continue;
                    }
                }

                DebugPrint(String.Format("{0} {1} {2} {3}" , item.ItemId, item.Suid, item.ChangeVersion, item.Subject), SYNC_TYPE.common);
                // Exact, case-sensitive string match against the phone's SUIDs; a null result
                // means the record no longer exists.
                string sUID = uidsList.Find(delegate(string lstItem) { return lstItem == item.Suid; });
               
                if (string.IsNullOrEmpty(sUID))
                {
                    // Existing tombstones are left untouched so their change version is not bumped
                    // again on every pass; new ones get version (0, current tick).
                    if (!item.IsTombstone)
                    {
                        item.IsTombstone = true;
                        item.ChangeVersion = new SyncVersion(0, currentLocalTickCount);
                        toUpdate.Add(item);
                    }                    
                }
            }

            SetLastProcessMethodInfo("End : FindLocalChangesD");
        }

        /// <summary>
        /// Reads one record by SUID into a CalendarItem, including its recurrence exceptions, from
        /// whichever store is active; returns null when the SUID is not numeric on the MemDB path
        /// or when no row matches on the mirror path.
        /// </summary>
        private CalendarItem GetCalendarItem(string sSuid, CalendarEnumType calType)
        {
            SetLastProcessMethodInfo("Begin : GetCalendarItem");
            
            CalendarItem itemCal = null;

            if (USEMemDBEx)
            {
                MemDBTable tableMem = _dataProvider.GetMemDBTable(_mirrorDBTableName);
                uint uSuid;
                // MemDB records are keyed by an unsigned SUID, so any SUID text that is not an
                // unsigned integer makes the method return null before the table is searched.
                if (!uint.TryParse(sSuid, out uSuid))
                {
                    return null;
                }

                MemDBRecord recordOld = tableMem.GetRecordBySuid(uSuid);
                itemCal = GetCalendarItemFromBuilder(recordOld, calType);
            }
            else
            {
                // A fresh connection is opened for this single lookup and disposed by the using
                // block; the SUID is placed in the SQL unquoted, so it must be numeric text.
                using (var newConn = new OleDbConnection(connectionString))
                {
                    string sQuery = String.Format("SELECT TOP 1 * FROM {0} WHERE SUID={1}", _mirrorDBTableName, sSuid);
                    OleDbCommand cmd = new OleDbCommand(sQuery, newConn);
                    newConn.Open();

                    OleDbDataReader reader = cmd.ExecuteReader();

                    // TOP 1 limits the result to one row; if none matches, itemCal stays null.
                    while (reader.Read())
                    {
                        itemCal = GetCalendarItemFromBuilder(reader, calType, newConn, sSuid);
                    }

                    reader.Close();
                }
            }

            SetLastProcessMethodInfo("End : GetCalendarItem");
            return itemCal;
        }

        /// <summary>
        /// The phone may lack a SUBJECT column, in which case the DETAIL text stands in as the
        /// subject stored in metadata.
        /// </summary>
        private string GetItemSubject(OleDbDataReader reader)
        {
            if (_isSupportSubjectField)
                return reader["SUBJECT"].ToString();
            else
                return reader["DETAIL"].ToString();
        }

        /// <summary>
        /// Parses START_DATE from its text form with the current culture; unreadable text yields
        /// 4501-01-01 for tasks and DateTime.MinValue for events, and these values become the
        /// metadata's StartTime.
        /// </summary>
        private DateTime GetStartTime(OleDbDataReader reader, CalendarEnumType calType)
        {
            DateTime dt;
            string sDate = reader["START_DATE"].ToString();

            if (calType == CalendarEnumType.CAL_TYPE_TODO)
                if (DateTime.TryParse(sDate, out dt))
                    return dt;
                else
                    return new DateTime(4501, 1, 1);
            else
                if (DateTime.TryParse(sDate, out dt))
                    return dt;
                else
                    return DateTime.MinValue;
        }

        /// <summary>
        /// Same rule as GetStartTime applied to END_DATE: unreadable text gives 4501-01-01 for
        /// tasks and DateTime.MinValue for events.
        /// </summary>
        private DateTime GetEndTime(OleDbDataReader reader, CalendarEnumType calType)
        {
            DateTime dt;
            string sDate = reader["END_DATE"].ToString();

            if (calType == CalendarEnumType.CAL_TYPE_TODO)
                if (DateTime.TryParse(sDate, out dt))
                    return dt;
                else
                    return new DateTime(4501, 1, 1);
            else
                if (DateTime.TryParse(sDate, out dt))
                    return dt;
                else
                    return DateTime.MinValue;

        }

        /// <summary>
        /// Returns the raw DETAIL column as text.
        /// </summary>
        private string GetContent(OleDbDataReader reader)
        {
            return reader["DETAIL"].ToString();
        }

        /// <summary>
        /// Gets a data change from a phone phone item.
        /// </summary>
        public override object LoadChangeData(LoadChangeContext context)
        {
            DebugPrint("Enter LoadChangeData Function...", SYNC_TYPE.common);
            SetLastProcessMethodInfo("Begin : LoadChangeData");

            ItemMetadata item;
            // The outcome of TryGetItem is not checked: an unknown id leaves item null, the
            // as-cast below gives null, and the method returns null.
            metadataStore.TryGetItem(context.ItemChange.ItemId, out item);

            ItemScheduleMetadata itemLocal = item as ItemScheduleMetadata;
            if (itemLocal == null)
                return null;

            CalendarEnumType calType = itemLocal.ItemOldData.CalendarType;
            string strTableName = _mirrorDBTableName;
            // Tombstones are rejected with InvalidOperationException because there is no record
            // left to read.
            if (item.IsTombstone)
                throw new InvalidOperationException("Cannot load change data for a deleted item.");

            TransferScheduleMechanism transferMechanism = null;
            // Either loader returns null when the SUID finds no record, and that null is what the
            // caller receives.
            if (USEMemDBEx)
            {
                transferMechanism = LoadChangeDataFromMemDB(item, itemLocal, transferMechanism, calType);
            }
            else
            {
                transferMechanism = LoadChangeDataFromMirrorDB(item, itemLocal, transferMechanism, calType);
            }

            DebugPrint("Leave LoadChangeData Function...", SYNC_TYPE.common);
            SetLastProcessMethodInfo("End : LoadChangeData");

            return transferMechanism;
        }
        
        /// <summary>
        /// Applies an incoming phone change to a phone phone item.
        /// </summary>
        public override void ApplyChangeData(SaveChangeAction saveAction, ItemChange change, ItemMetadata item, SaveChangeContext saveChangeContext)
        {
            DebugPrint("Enter ApplyChangeData Function...", SYNC_TYPE.common);
            SetLastProcessMethodInfo("Begin : ApplyChangeData");

            // ChangeData is null for deletions; a non-deleted item without
            // TransferScheduleMechanism data is ignored by the check below.
            TransferScheduleMechanism data = saveChangeContext.ChangeData as TransferScheduleMechanism;
            if (item == null || (!item.IsTombstone && data == null))
            {
                return;
            }
            // The calendar type comes from the incoming schedule when there is one, otherwise from
            // the old data kept in the metadata, which is the only source for deletions.
            CalendarEnumType calType = data != null ? data.Schedule.CalendarType : (item as ItemScheduleMetadata).ItemOldData.CalendarType;
            string strTableName = _mirrorDBTableName;

            // Merge path: read the phone's current record, find which properties the incoming
            // schedule would change, copy only those onto the current record, then write it back.
            if (saveAction == SaveChangeAction.UpdateVersionAndMergeData)
            {
                CalendarItem updatedData = GetCalendarItem(item.Suid, calType);

                Dictionary<string, string> dicModifiedItemProp = null;
                if (data != null)
                {
                    // The merge dictionary lists property keys to take from the incoming side; it
                    // stays null without incoming data, and the current record is then written
                    // back unchanged.
                    dicModifiedItemProp = SyncHelper.GetMergeItemSource2Target(data.Schedule.GetDataDictionary(), updatedData.GetDataDictionary());
                }

                CalendarItem updatedDataMerged = updatedData;
                if (dicModifiedItemProp != null)
                    GetCalendarItemFromDiffDic(dicModifiedItemProp, updatedDataMerged, data);

                // Only single-meeting merges use MemDB; task merges go through the mirror database
                // path even when MemDB is enabled.
                if (USEMemDBEx && (calType == CalendarEnumType.CAL_TYPE_SINGLE_MEETING))
                {
                    ApplyChangeDataMergeFromMemDB(item, updatedDataMerged);
                }
                else
                {
                    ApplyChangeDataMergeFromMirrorDB(item, updatedDataMerged, calType);
                }
            }
            else if (change.ChangeKind != ChangeKind.Deleted &&
                     saveAction != SaveChangeAction.UpdateVersionOnly &&
                     !item.IsTombstone || 
                     (change.ChangeKind == ChangeKind.Update && saveAction == SaveChangeAction.Create) &&
                     item.IsTombstone
                     )
            {
                if (data == null)
                    return;

                object oUpdatedData = data.Schedule;
                // Group names are mapped to phone group SUIDs: an unknown task group falls back to
                // group 1, while an unknown calendar group leaves the schedule's CalendarGroup as
                // it arrived.
                if (SupportGroup)
                {
                    if (_IsTask)
                    {
                        TodoGroupItem item_group = FindTaskGroupItemByName(data.Schedule.CalendarGroupName);
                        if (item_group != null)
                        {
                            (oUpdatedData as CalendarItem).CalendarGroup = item_group.SUID;
                        }
                        else
                        {
                            (oUpdatedData as CalendarItem).CalendarGroup = 1; // default
                        }
                    }
                    else
                    {
                        CalendarGroupItem item_group = FindGroupItemByName(data.Schedule.CalendarGroupName);
                        if (item_group != null)
                        {
                            (oUpdatedData as CalendarItem).CalendarGroup = item_group.SUID;
                        }
                    }

                }

                // The tombstone flag is cleared before writing, so an item revived by the
                // Update-with-Create case is live again in metadata.
                item.IsTombstone = false;

                if (USEMemDBEx)
                {
                    ApplyChangeDataCUFromMemDB(saveAction, item, data, oUpdatedData);
                }
                else
                {
                    ApplyChangeDataCUFromMirrorDB(saveAction, item, data, oUpdatedData, calType);
                }
            }
            else if (item.IsTombstone)
                {
                    if (USEMemDBEx)
                    {
                        ApplyChangeDataDeleteFromMemDB(item, calType);
                    }
                    else
                    {
                        ApplyChangeDataDeleteFromMirrorDB(item, calType);
                    }

                }



            DebugPrint(String.Format("Request count = {0}", RequestCount), SYNC_TYPE.common);
            // TotalRequestCount keeps the highest request count seen across calls, not a running
            // total.
            if (_requestCount > TotalRequestCount)
            {
                TotalRequestCount = _requestCount;
            }

            DebugPrint("Leave ApplyChangeData Function...", SYNC_TYPE.common);
            SetLastProcessMethodInfo("End : ApplyChangeData");
        }
        
        /// <summary>
        /// Supplies the metadata entry for an incoming change: a fresh ItemScheduleMetadata for
        /// unknown items or for ids missing from the store, otherwise the stored entry found by
        /// TryGetItem.
        /// </summary>
        public override void GetMetadataItem(ref ItemMetadata item, TransferMechanism data, ItemChange change)
        {
            SetLastProcessMethodInfo("Begin : GetMetadataItem");
            TransferScheduleMechanism _data = data as TransferScheduleMechanism;

            // UnknownItem is tested as a flag bit; the new entry gets the change's id and the
            // transfer's subject and times only when data is a TransferScheduleMechanism,
            // otherwise it comes back with no id set.
            if ((change.ChangeKind & ChangeKind.UnknownItem) == ChangeKind.UnknownItem)
            {
                item = new ItemScheduleMetadata();
                var _item = item as ItemScheduleMetadata;
                if (_item != null && _data != null)
                {
                    _item.ItemId = change.ItemId;

                    _item.Subject = _data.Subject;
                    _item.StartTime = _data.StartTime;
                    _item.EndTime = _data.EndTime;
                    _item.AlterEndTime = _data.AlterEndTime;
                }
            }
            else if (!metadataStore.TryGetItem(change.ItemId, out item))
            {
                // Plugin + Provider conflict
                item = new ItemScheduleMetadata();
                var _item = item as ItemScheduleMetadata;
                if (_item != null)
                {
                    item.ItemId = change.ItemId;

                    // A null transfer gives an empty subject; data of another TransferMechanism
                    // type leaves subject and times unset.
                    if (data == null)
                    {
                        _item.Subject = String.Empty;
                    }else if (_data != null)
                    {
                        _item.Subject = _data.Subject;
                        _item.StartTime = _data.StartTime;
                        _item.EndTime = _data.EndTime;
                        _item.AlterEndTime = _data.AlterEndTime;
                    }
                }
            }

            SetLastProcessMethodInfo("End : GetMetadataItem");
        }

        /// <summary>
        /// On first sync, looks for a stored item matching the incoming one by subject, times,
        /// all-day flag and type; a match hands the stored SUID and state to the incoming metadata
        /// and reports how far the two agree.
        /// </summary>
        public override FirstSyncDuplicateState CheckDuplicate(ref ItemMetadata item, object sourceItem, out object targetItem)
        {
            SetLastProcessMethodInfo("Begin : CheckDuplicate");

            ItemScheduleMetadata itemPhone = item as ItemScheduleMetadata;
            CalendarItem oldItemPhone = sourceItem as CalendarItem;
            CalendarEnumType calendarType = oldItemPhone.CalendarType;

            targetItem = null;

            // Non-schedule metadata, or an id already in the store, cannot be a first-sync
            // duplicate.
            if (itemPhone == null)
                return FirstSyncDuplicateState.NoDuplicate;

            if (metadataStore.Has(itemPhone.ItemId))
                return FirstSyncDuplicateState.NoDuplicate;

            ItemMetadata item_dup;

            int iSubjectLength = 0;
            int iDetailLength = 0;
            // Tasks and events have separate subject and detail length limits, and the pair for
            // this item's type goes to the duplicate search.
            if (calendarType == CalendarEnumType.CAL_TYPE_TODO)
            {
                iSubjectLength = _iMaxLengthTaskSubject;
                iDetailLength = _iMaxLengthTaskDetail;
            }
            else
            {
                iSubjectLength = _iMaxLengthSubject;
                iDetailLength = _iMaxLengthDetail;
            }

            // A null subject is searched as an empty string.
            if (metadataStore.TryGetDuplicateItem((itemPhone.Subject == null) ? "" : itemPhone.Subject, itemPhone.StartTime, itemPhone.EndTime, oldItemPhone.IsAllDay, calendarType, iSubjectLength, iDetailLength, out item_dup))
            {
                if (item_dup == null)
                {
                    return FirstSyncDuplicateState.NoDuplicate;
                }

                // The diff compares the stored copy of the duplicate with the incoming item; an
                // empty diff returns TotallySame below, while a null diff, which occurs when the
                // duplicate has no stored old data, goes on to the merge check.
                Dictionary<string, string> dicItemDiff = null;
                if (oldItemPhone != null && (item_dup as ItemScheduleMetadata).ItemOldData != null)
                {
                    dicItemDiff = CalendarItem.GetDataDiff((item_dup as ItemScheduleMetadata).ItemOldData.GetDataDictionary(true), oldItemPhone.GetDataDictionary(true));
                }
              
                // The incoming metadata adopts the duplicate's SUID, write time, hash and old
                // data, is marked as mapped, and replaces the duplicate entry in the store, so the
                // phone record is not created a second time.
                itemPhone.Suid = item_dup.Suid;
                itemPhone.LastWriteTimeUtc = item_dup.LastWriteTimeUtc;
                itemPhone.Hash = item_dup.Hash;
                itemPhone.MappedItem = true;
                itemPhone.ItemOldData = (item_dup as ItemScheduleMetadata).ItemOldData;

                metadataStore.ChangeItemInfo(item_dup, itemPhone);

                // AddedCount grows for every mapped duplicate, whatever state is returned below.
                AddedCount++;

                DebugPrint(String.Format("Merged {0} {1} {2} {3}", itemPhone.ItemId, itemPhone.Suid, itemPhone.ChangeVersion, itemPhone.Subject), SYNC_TYPE.common);
               
                if (dicItemDiff != null && dicItemDiff.Count == 0)
                {
                    return FirstSyncDuplicateState.TotallySame;
                }

                // item and itemPhone are the same object, so this reads the phone record under the
                // SUID just copied from the duplicate.
                CalendarItem updatedData = GetCalendarItem(item.Suid, oldItemPhone.CalendarType);

                Dictionary<string, string> dicModifiedItemProp = null;
                // Merge result: null means SameButConflict, a non-empty dictionary means
                // SameCanMerge, and an empty one means NoItemMerge.
                dicModifiedItemProp = SyncHelper.GetMergeItemSource2Target(oldItemPhone.GetDataDictionary(true), updatedData.GetDataDictionary(true));
                
                if (dicModifiedItemProp == null)
                {
                    return FirstSyncDuplicateState.SameButConflict;
                }

                if (dicModifiedItemProp.Count > 0)
                {
                    return FirstSyncDuplicateState.SameCanMerge;
                }

                return FirstSyncDuplicateState.NoItemMerge;
            }

            return FirstSyncDuplicateState.NoDuplicate;
        }

        /// <summary>
        /// Builds a change-detection hash from selected mirror-database columns, concatenated in
        /// column order without separators and passed to HashString; a change in any listed value,
        /// or in column order, changes the hash.
        /// </summary>
        public override string GetHashString(OleDbDataReader myReader)
        {
            StringBuilder sb = new StringBuilder();

            // The loop starts at column 1, so column 0 never contributes; names are mostly matched
            // by substring, but START_DATE and END_DATE must match exactly.
            for (int i = 1; i < myReader.FieldCount; i++)
            {
                if (myReader.GetName(i).Contains("SUBJECT") ||
                    myReader.GetName(i).Contains("DETAIL") ||
                    myReader.GetName(i).Contains("LOCATION") ||
                    myReader.GetName(i) == "START_DATE" ||
                    myReader.GetName(i) == "END_DATE" ||
                    myReader.GetName(i).Contains("ALARM_TYPE") ||
                    myReader.GetName(i).Contains("ALARM_TARGET_DATE") ||
                    myReader.GetName(i).Contains("ALARM_BEFORETARGET_VALUE") ||
                    myReader.GetName(i).Contains("ALARM_BEFORETARGET_TIME") ||
                    myReader.GetName(i).Contains("ALARM_BEFORETARGET_VALUE") ||
                    myReader.GetName(i).Contains("ALARM_VALUE") ||
                    myReader.GetName(i).Contains("ISALLDAY") ||
                    myReader.GetName(i).Contains("PRIORITY") ||
					myReader.GetName(i).Contains("ALARM_TIME") ||
                    myReader.GetName(i).Contains("DONE_STATE") ||
                    myReader.GetName(i).Contains("RECURRENCE_TYPE") ||
                    myReader.GetName(i).Contains("RECURRENCE_EVERY") ||
                    myReader.GetName(i).Contains("RECURRENCE_FLAG") ||
                    myReader.GetName(i).Contains("RECURRENCE_EXPIRE_TYPE") ||
                    myReader.GetName(i).Contains("RECURRENCE_EXPIRE_DATE") ||
                    myReader.GetName(i).Contains("TASK_GROUP_ID")
                    )
                {
                    // Empty values and the text "0" add nothing, so a field that is blank, zero or
                    // absent hashes the same.
                    if (!string.IsNullOrEmpty(myReader.GetValue(i).ToString())
                        && myReader.GetValue(i).ToString() != "0")
                    {
                        object objValue = null;
                        objValue = myReader.GetValue(i);

                        // Date format vaule should be modified as a unique format.
                        if (myReader.GetName(i).Contains("START_DATE") ||
                            myReader.GetName(i).Contains("END_DATE") ||
                            myReader.GetName(i).Contains("ALARM_TARGET_DATE") ||
                            myReader.GetName(i).Contains("RECURRENCE_EXPIRE_DATE"))
                        {
                            DateTime dtValue = DateTime.MinValue;
                            if (DateTime.TryParse(objValue.ToString(), out dtValue))
                            {
                                if (_IsTask && dtValue >= new DateTime(4501, 1, 1))
                                {
                                    continue;
                                }

                                objValue = dtValue.ToString("u");
                            }
                        }

                        // DETAIL is simplified by SyncHelper.SimpleString and all spaces are
                        // removed, so spacing differences in the body do not change the hash.
                        if (myReader.GetName(i).Contains("DETAIL"))
                        {
                            // handle line break tag(&#10;)
                            objValue = SyncHelper.SimpleString(objValue.ToString()).Replace(" ", "");
                        }

                        // Alarm type is compared case-insensitively, and NONE is treated like an
                        // absent alarm.
                        if (myReader.GetName(i).Contains("ALARM_TYPE"))
                        {
                            objValue = objValue.ToString().ToUpperInvariant();
                            if (objValue.Equals("NONE"))
                                continue;
                        }

                        // TASK_GROUP_ID contributes only when the device supports groups;
                        // otherwise the group id is left out of the hash.
                        if ((myReader.GetName(i).Contains("TASK_GROUP_ID")) && !SupportGroup)
                        {
                        }
                        else
                        {
                            sb.Append(objValue);
                        }
                    }
			   }
            }

            return HashString(sb.ToString());
        }

        /// <summary>
        /// Chooses how MakeFieldHashString normalizes a field before appending it.
        /// </summary>
        private enum FieldType
        {
            Date, String, Value
        }

        /// <summary>
        /// Appends one field of a MemDB record to sb in normalized form; null fields read as empty,
        /// and empty values add nothing.
        /// </summary>
        private void MakeFieldHashString(MemDBRecord record, string fieldname, FieldType type, ref StringBuilder sb)
        {
            string value = null;

            switch (type)
            {
                case FieldType.Date:
                    value = (record.GetField(fieldname) == null ? string.Empty : record.GetField(fieldname).ToString());
                    // EXDATE is cut to its date part before formatting, so its hash form always
                    // ends in 00:00:00 and the time of day cannot change the hash.
                    if (fieldname.Equals("EXDATE"))
                    {
                        DateTime dt = new DateTime();
                        if (DateTime.TryParse(value, out dt))
                        {
                            dt = new DateTime(dt.Year, dt.Month, dt.Day);
                            value = dt.ToString();
                        }
                    }
                    // Dates that are blank or "0" are skipped; parsable ones are written in the
                    // "u" pattern and unparsable ones are appended as they are.
                    if (!string.IsNullOrEmpty(value) && value != "0")
                    {
                        DateTime dtValue = DateTime.MinValue;
                        if (DateTime.TryParse(value, out dtValue))
                        {
                            value = dtValue.ToString("u");
                        }

                        sb.Append(value);
                    }
                    break;
                // Non-empty text values are appended; empty text contributes nothing.
                case FieldType.String:

                    value = (record.GetField(fieldname) == null ? string.Empty : record.GetField(fieldname).ToString());
                    if (!string.IsNullOrEmpty(value))
                    {
                        if (fieldname.Equals("DETAIL"))
                        {
                            // handle line break tag(&#10;)
                            SyncHelper.SimpleString(value.ToString()).Replace(" ", "");
                        }

                        sb.Append(value);
                    }
                    break;
                case FieldType.Value:
                    value = (record.GetField(fieldname) == null ? string.Empty : record.GetField(fieldname).ToString());
                    // ISALLDAY is upper-cased so "True" and "TRUE" hash alike; as with dates, "0"
                    // and empty values add nothing.
                    if (fieldname.Equals("ISALLDAY"))
                    {
                        value = value.ToString().ToUpperInvariant();
                    }

                    if (!string.IsNullOrEmpty(value) && value != "0")
                    {
                        sb.Append(value);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Hashes one recurrence exception record from a fixed list of fields in a fixed order, so
        /// the field order inside the record cannot change the result.
        /// </summary>
        public override string GetExceptionHashString(MemDBRecord record)
        {
            StringBuilder sb = new StringBuilder();

            bool bIsDeletedException = false;

            MakeFieldHashString(record, "EXTYPE", FieldType.Value, ref sb);
            // EXTYPE is the first field written, so sb is exactly "1" when EXTYPE is 1 and empty
            // when EXTYPE is missing or 0; in the case flagged as a deleted exception, START_DATE
            // and END_DATE are left out, and EXDATE, text and alarm fields identify it.
            bIsDeletedException = (sb.ToString() == "1" ? true : false);
            MakeFieldHashString(record, "EXDATE", FieldType.Date, ref sb);
            MakeFieldHashString(record, "SUBJECT", FieldType.String, ref sb);
            MakeFieldHashString(record, "DETAIL", FieldType.String, ref sb);
            MakeFieldHashString(record, "LOCATION", FieldType.String, ref sb);
            if (!bIsDeletedException)
            {
                MakeFieldHashString(record, "START_DATE", FieldType.Date, ref sb);
                MakeFieldHashString(record, "END_DATE", FieldType.Date, ref sb);
            }
            MakeFieldHashString(record, "ALARM_TARGET_DATE", FieldType.Date, ref sb);
            MakeFieldHashString(record, "RECURRENCE_EXPIRE_DATE", FieldType.Date, ref sb);
            MakeFieldHashString(record, "ALARM_BEFORETARGET_VALUE", FieldType.Value, ref sb);
            MakeFieldHashString(record, "ALARM_BEFORETARGET_TIME", FieldType.Value, ref sb);
            MakeFieldHashString(record, "ALARM_VALUE", FieldType.Value, ref sb);
            MakeFieldHashString(record, "ISALLDAY", FieldType.Value, ref sb);

            DebugPrint("[Exception Schedule Hash]" + sb.ToString(), SYNC_TYPE.common);
            return HashString(sb.ToString());
        }

        /// <summary>
        /// Mirror-database counterpart of the record-based exception hash: the same column scan as
        /// GetHashString but including EXTYPE, without the task date cutoff or group handling, and
        /// without task and recurrence fields.
        /// </summary>
        public override string GetExceptionHashString(OleDbDataReader myReader)
        {
            StringBuilder sb = new StringBuilder();

            for (int i = 1; i < myReader.FieldCount; i++)
            {
                if (myReader.GetName(i).Contains("SUBJECT") ||
                    myReader.GetName(i).Contains("DETAIL") ||
                    myReader.GetName(i).Contains("LOCATION") ||
                    myReader.GetName(i) == "START_DATE" ||
                    myReader.GetName(i) == "END_DATE" ||
                    myReader.GetName(i).Contains("ALARM_TYPE") ||
                    myReader.GetName(i).Contains("ALARM_TARGET_DATE") ||
                    myReader.GetName(i).Contains("ALARM_BEFORETARGET_VALUE") ||
                    myReader.GetName(i).Contains("ALARM_BEFORETARGET_TIME") ||
                    myReader.GetName(i).Contains("ALARM_BEFORETARGET_VALUE") ||
                    myReader.GetName(i).Contains("ALARM_VALUE") ||
                    myReader.GetName(i).Contains("ISALLDAY") ||
                    myReader.GetName(i).Contains("EXTYPE")
                    )
                {
                    // Blank and "0" values are skipped here too, so an EXTYPE of 0 contributes
                    // nothing.
                    if (!string.IsNullOrEmpty(myReader.GetValue(i).ToString())
                        && myReader.GetValue(i).ToString() != "0")
                    {
                        object objValue = null;
                        objValue = myReader.GetValue(i);

                        // Date format vaule should be modified as a unique format.
                        if (myReader.GetName(i).Contains("START_DATE") ||
                            myReader.GetName(i).Contains("END_DATE") ||
                            myReader.GetName(i).Contains("ALARM_TARGET_DATE") ||
                            myReader.GetName(i).Contains("RECURRENCE_EXPIRE_DATE"))
                        {
                            DateTime dtValue = DateTime.MinValue;
                            if (DateTime.TryParse(objValue.ToString(), out dtValue))
                            {
                                objValue = dtValue.ToString("u");
                            }
                        }

                        if (myReader.GetName(i).Contains("DETAIL"))
                        {
                            // handle line break tag(&#10;)
                            objValue = SyncHelper.SimpleString(objValue.ToString()).Replace(" ", "");
                        }

                        if (myReader.GetName(i).Contains("ALARM_TYPE"))
                        {
                            objValue = objValue.ToString().ToUpperInvariant();
                            if (objValue.Equals("NONE"))
                                continue;
                        }

                        sb.Append(objValue);
                    }
                }
            }

            return HashString(sb.ToString());
        }

        /// <summary>
        /// Record-based hash: walks record.Fields in the record's own order and keeps the listed
        /// keys, compared in upper case, with the same blank-or-zero skipping and the same date,
        /// DETAIL and alarm rules as the reader version.
        /// </summary>
        public override string GetHashString(MemDBRecord record)
        {
            StringBuilder sb = new StringBuilder();

            StringBuilder sbf = new StringBuilder();

            foreach (KeyValuePair<string, object> kv in record.Fields)
            {
                if (kv.Key.ToUpperInvariant().Equals("SUBJECT") ||
                    kv.Key.ToUpperInvariant().Equals("DETAIL") ||
                    kv.Key.ToUpperInvariant().Equals("LOCATION") ||
                    kv.Key.ToUpperInvariant().Equals("START_DATE") ||
                    kv.Key.ToUpperInvariant().Equals("END_DATE") ||
                    kv.Key.ToUpperInvariant().Equals("ALARM_TYPE") ||
                    kv.Key.ToUpperInvariant().Equals("ALARM_TARGET_DATE") ||
                    kv.Key.ToUpperInvariant().Equals("ALARM_BEFORETARGET_VALUE") ||
                    kv.Key.ToUpperInvariant().Equals("ALARM_BEFORETARGET_TIME") ||
                    kv.Key.ToUpperInvariant().Equals("ALARM_BEFORETARGET_VALUE") ||
                    kv.Key.ToUpperInvariant().Equals("ALARM_VALUE") ||
                    kv.Key.ToUpperInvariant().Equals("ISALLDAY") ||
                    kv.Key.ToUpperInvariant().Equals("PRIORITY") ||
                    kv.Key.ToUpperInvariant().Equals("ALARM_TIME") ||
                    kv.Key.ToUpperInvariant().Equals("DONE_STATE") ||
                    kv.Key.ToUpperInvariant().Equals("RECURRENCE_TYPE") ||
                    kv.Key.ToUpperInvariant().Equals("RECURRENCE_EVERY") ||
                    kv.Key.ToUpperInvariant().Equals("RECURRENCE_FLAG") ||
                    kv.Key.ToUpperInvariant().Equals("RECURRENCE_EXPIRE_TYPE") ||
                    kv.Key.ToUpperInvariant().Equals("RECURRENCE_EXPIRE_DATE") ||
                    kv.Key.ToUpperInvariant().Equals("CALENDARGROUP_ID_0")
                    )
                {
                    if (kv.Value != null && !string.IsNullOrEmpty(kv.Value.ToString())
                        && kv.Value.ToString() != "0")
                    {
                        object objValue = null;
                        objValue = kv.Value;

                        string strValue = kv.Value.ToString();

                        // Date format vaule should be modified as a unique format.
                        if (kv.Key.ToUpperInvariant().Contains("START_DATE") ||
                            kv.Key.ToUpperInvariant().Contains("END_DATE") ||
                            kv.Key.ToUpperInvariant().Contains("ALARM_TARGET_DATE") ||
                            kv.Key.ToUpperInvariant().Contains("RECURRENCE_EXPIRE_DATE"))
                        {
                            DateTime dtValue = DateTime.MinValue;
                            if (DateTime.TryParse(kv.Value.ToString(), out dtValue))
                            {
                                // if task and 4501/1/1 date is converted value
                                if (_IsTask && dtValue == new DateTime(4501, 1, 1))
                                {
                                    continue;
                                }
                                strValue = dtValue.ToString("u");
                            }
                        }

                        if (kv.Key.ToUpperInvariant().Contains("DETAIL"))
                        {
                            // handle line break tag(&#10;)
                            strValue = SyncHelper.SimpleString(kv.Value.ToString()).Replace(" ", "");
                        }

                        // ISALLDAY is upper-cased so its letter case cannot change the hash.
                        if (kv.Key.ToUpperInvariant().Contains("ISALLDAY"))
                        {
                            strValue = kv.Value.ToString().ToUpperInvariant();
                        }

                        if (kv.Key.ToUpperInvariant().Equals("ALARM_TYPE"))
                        {
                            strValue = kv.Value.ToString().ToUpperInvariant();
                            if (strValue.Equals("NONE"))
                                continue;
                        }

                        // The first calendar group id counts only with group support; otherwise it
                        // is skipped so group data cannot affect the hash.
                        if (kv.Key.ToUpperInvariant().Contains("CALENDARGROUP_ID_0"))
                        {
                            if (!SupportGroup)
                                continue;
                            else
                                strValue = kv.Value.ToString().ToUpperInvariant();
                        }

                        sb.Append(strValue);
                        sbf.Append(String.Format("[{0}]:{1},", kv.Key , strValue));
                    }
                }

            }

            // A non-zero ViewHashString registry value under RegistryManager.Root logs the
            // pre-hash string; a missing value reads as the default 0, and a missing key gives
            // null, which Convert.ToInt32 also turns into 0.
            string K_HKEY_CURRENT_USER = RegistryManager.Root;

            if (Convert.ToInt32(Microsoft.Win32.Registry.GetValue(K_HKEY_CURRENT_USER, "ViewHashString", 0)) != 0)
            {
                DebugPrint(sb.ToString(), SYNC_TYPE.common);
            }
            return HashString(sb.ToString());
        }

        /// <summary>
        /// Mirror-database scan for creates and updates: reads the table rows for the current
        /// account, skips exception rows, creates metadata for unknown SUIDs, and gives a new
        /// change version to known ones whose hash or modification time differs.
        /// </summary>
        private void FindLocalChangesCUMirrorDB(int iSequence, ulong currentLocalTickCount, int iTotalCount, int iScheduleCount, CalendarEnumType calType)
        {
            SetLastProcessMethodInfo("Begin : FindLocalChangesCUMirrorDB");

            string strTableName = _mirrorDBTableName;

            using (var newConn = new OleDbConnection(connectionString))
            {
                // The account filter doubles single quotes through MakeInsertableString, so a name
                // such as it's stays inside the SQL string literal.
                string strSelect = "SELECT * FROM " + strTableName;
                if (!string.IsNullOrEmpty(_sCurrentAccount))
                {
                    strSelect += string.Format(" WHERE SYNCACCOUNT = '{0}'", MakeInsertableString(_sCurrentAccount.Trim()));
                }

                // After the first sync-history pass, events read only rows whose
                // SYNC_MODIFIED_TYPE is 0; tasks always read every row of the account.
                if (SupportSyncHistory && !IsFirstSyncHistory && calType != CalendarEnumType.CAL_TYPE_TODO)
                {
                    // The history filter joins with AND when an account WHERE clause is already
                    // there, and starts its own WHERE otherwise.
                    if (strSelect.Contains("WHERE"))
                    {
                        strSelect += String.Format(" AND SYNC_MODIFIED_TYPE = {0}", 0);
                    }
                    else
                    {
                        strSelect += String.Format(" WHERE SYNC_MODIFIED_TYPE = {0}", 0);
                    }
                }

                OleDbCommand cmd = new OleDbCommand(strSelect, newConn);
                newConn.Open();

                // This reader stays open while nested commands on the same connection load
                // exceptions and build CalendarItems for each row.
                OleDbDataReader myReader = cmd.ExecuteReader();
                int i = 0;

                while (myReader.Read())
                {
                    if (IsSyncCancel)
                        break;

                    string sSubject = GetItemSubject(myReader);

                            // Rows with EXTYPE 1 or 2 are exceptions of a recurring master; they
                            // get no metadata of their own and are folded into the master's hash
                            // and ExItems instead.
                            if (SupportRecurrenceException && myReader["EXTYPE"] != null && 
                                (myReader["EXTYPE"].ToString() == "1" || myReader["EXTYPE"].ToString() == "2"))
                            {
                                continue;
                            }

                    ItemMetadata item;

                    // The store lookup is by SUID text; a miss means the record is new to the
                    // metadata store.
                    if (!metadataStore.TryGetItemCalendar(myReader["SUID"].ToString(), out item))
                    {
                        var newItem = new ItemScheduleMetadata();
                        newItem.Subject = sSubject;
                        newItem.StartTime = GetStartTime(myReader, calType);
                        newItem.EndTime = GetEndTime(myReader, calType);
                        newItem.IsTombstone = false;
                        // New items get a random Guid id with prefix 0 and use the pass's tick for
                        // both creation and change version.
                        newItem.ItemId = new SyncId(new SyncGlobalId(0, Guid.NewGuid()));
                        newItem.CreationVersion = new SyncVersion(0, currentLocalTickCount);
                        newItem.ChangeVersion = newItem.CreationVersion;
                        newItem.LastWriteTimeUtc = DateTime.Now;

                        // The full CalendarItem, with exceptions, is built before the range check
                        // because the check needs the item's own dates; out-of-range rows are
                        // dropped without metadata.
                        CalendarItem cal = GetCalendarItemFromBuilder(myReader, calType, newConn, myReader["SUID"].ToString());
                        newItem.AlterEndTime = GetAlterEndTime(cal);
                        if (_rangeSync)
                        {
                            if (!SyncHelper.IsScheduleIncludeRange(_dtRangeStart, _dtRangeEnd, cal))
                            {
                                continue;
                            }
                        }

                        // One change baseline is stored per item: the record's modification time
                        // when the device supports it, otherwise the content hash.
                        if (SupportLastModificationTime)
                        {
                            newItem.LastWriteTimeUtc = cal.LastModificationTime;
                        }
                        else
                        {
                            newItem.Hash = GetHashString(myReader);

                            // With exception support, each other row of the same account sharing
                            // this UID adds its exception hash, so hash H with exceptions E1 and
                            // E2 is stored as H + E1 + E2, and a change to any exception changes
                            // the stored value.
                            if (SupportRecurrenceException)
                            {
                                if (!string.IsNullOrEmpty(myReader["UID"].ToString()))
                                {
                                    string strSelectExceptionRecurrence = "SELECT * FROM " + strTableName;

                                    if (!string.IsNullOrEmpty(_sCurrentAccount))
                                    {
                                        strSelectExceptionRecurrence += string.Format(" WHERE SYNCACCOUNT = '{0}'", MakeInsertableString(_sCurrentAccount.Trim()));
                                    }

                                    if (strSelectExceptionRecurrence.Contains("WHERE"))
                                    {
                                        strSelectExceptionRecurrence += string.Format(" AND NOT ID = {0} AND UID = '{1}'", myReader["ID"].ToString(), MakeInsertableString(myReader["UID"].ToString()));
                                    }
                                    else
                                    {
                                        strSelectExceptionRecurrence += string.Format(" WHERE NOT ID = {0} AND UID = '{1}'", myReader["ID"].ToString(), MakeInsertableString(myReader["UID"].ToString()));
                                    }
                                    OleDbCommand cmdException = new OleDbCommand(strSelectExceptionRecurrence, newConn);
                                    OleDbDataReader readerException = cmdException.ExecuteReader();
                                    while (readerException.Read())
                                    {
                                        if (IsSyncCancel)
                                            break; 
                                        
                                        newItem.Hash += GetExceptionHashString(readerException);
                                    }
                                }
                            }
                        }

                        // ItemOldData keeps the phone's version of the item for later merges and
                        // duplicate checks.
                        newItem.Suid = myReader["SUID"].ToString();
                        newItem.ItemOldData = cal;

                        metadataStore.SetItemInfo(newItem);
                    }
                    else
                    {
                        // Known items are rebuilt fresh for the range check; out-of-range rows
                        // keep their old metadata untouched.
                        CalendarItem curData = GetCalendarItemFromBuilder(myReader, calType, newConn, myReader["SUID"].ToString());
                        if (_rangeSync)
                        {
                            if (!SyncHelper.IsScheduleIncludeRange(_dtRangeStart, _dtRangeEnd, curData))
                            {
                                continue;
                            }
                        }
                          
                        // The hash is recomputed the same way as for new items, exception hashes
                        // included, so unchanged content gives an equal string.
                        string sHashTemp = string.Empty;
                        if (!SupportLastModificationTime)
                        {
                            sHashTemp = GetHashString(myReader);
                            if (SupportRecurrenceException)
                            {
                                if (!string.IsNullOrEmpty(myReader["UID"].ToString()))
                                {
                                    string strSelectExceptionRecurrence = "SELECT * FROM " + strTableName;

                                    if (!string.IsNullOrEmpty(_sCurrentAccount))
                                    {
                                        strSelectExceptionRecurrence += string.Format(" WHERE SYNCACCOUNT = '{0}'", MakeInsertableString(_sCurrentAccount.Trim()));
                                    }

                                    if (strSelectExceptionRecurrence.Contains("WHERE"))
                                    {
                                        strSelectExceptionRecurrence += string.Format(" AND NOT ID = {0} AND UID = '{1}'", myReader["ID"].ToString(), MakeInsertableString(myReader["UID"].ToString()));
                                    }
                                    else
                                    {
                                        strSelectExceptionRecurrence += string.Format(" WHERE NOT ID = {0} AND UID = '{1}'", myReader["ID"].ToString(), MakeInsertableString(myReader["UID"].ToString()));
                                    }
                                    OleDbCommand cmdException = new OleDbCommand(strSelectExceptionRecurrence, newConn);
                                    OleDbDataReader readerException = cmdException.ExecuteReader();
                                    while (readerException.Read())
                                    {
                                        if (IsSyncCancel)
                                            break;

                                        sHashTemp += GetExceptionHashString(readerException);
                                    }
                                }
                            }
                        }
                     
                        // With sync-history support bEqual stays false, so every known row that
                        // gets this far is re-versioned.
                        bool bEqual = false;
                        if (!SupportSyncHistory)
                        {
                            if (SupportLastModificationTime)
                            {
                                // An empty modification field or the LASTMODIFIEDTIME_UNCHANGE
                                // value counts as unchanged; otherwise the time must equal the
                                // stored LastWriteTimeUtc exactly.
                                if (String.IsNullOrEmpty(myReader[LastModificationField].ToString()))
                                {
                                    bEqual = true;
                                }
                                else if ((DateTime)myReader[LastModificationField] == LASTMODIFIEDTIME_UNCHANGE)
                                {
                                    bEqual = true;
                                }
                                else
                                {
                                    bEqual = ((DateTime)myReader[LastModificationField] == item.LastWriteTimeUtc ? true : false);
                                }
                            }
                            else
                            {
                                bEqual = sHashTemp.Equals(item.Hash);
                            }
                        }

                        // A changed item gets the pass's tick as change version, the record's
                        // modification time or the current time as LastWriteTimeUtc, the new hash
                        // and a refreshed AlterEndTime, and is then saved.
                        if (!bEqual)
                        {
                            item.ChangeVersion = new SyncVersion(0, currentLocalTickCount);
                            if (SupportLastModificationTime &&
                                myReader[LastModificationField] != null && !String.IsNullOrEmpty(myReader[LastModificationField].ToString()))
                            {
                                item.LastWriteTimeUtc = (DateTime)myReader[LastModificationField];
                            }
                            else
                            {
                                item.LastWriteTimeUtc = DateTime.Now;
                            }
                            item.Hash = sHashTemp;
                            (item as ItemScheduleMetadata).AlterEndTime = GetAlterEndTime(curData);

                            metadataStore.SetItemInfo(item);
                        }
                    }

                    // Progress advances only for rows that reach here; skipped exception and
                    // out-of-range rows are not counted.
                    i++;
                    ProgressEventArgs progress = new ProgressEventArgs(i, iTotalCount, iSequence);
                    CallFindLocalChangeEvent(progress);
                }

                if (myReader != null)
                {
                    myReader.Close();
                    myReader = null;
                }
            }
            SetLastProcessMethodInfo("End : FindLocalChangesCUMirrorDB");
        }

        /// <summary>
        /// Appends a value to the list kept for UID, creating the list on first use; values are
        /// MemDBRecords from ExtractExceptionDate or ID strings from the MemDB apply path, and
        /// nothing is removed here.
        /// </summary>
        private void AddRecordtoExDateList(object UID, object record)
        {
            List<object> innerList = new List<object>();

            if (!_exDateList.TryGetValue(UID, out innerList))
            {
                innerList = new List<object>();
                innerList.Add(record);
                _exDateList.Add(UID, innerList);
            }
            else
            {
                innerList.Add(record);
            }
        }

        /// <summary>
        /// Walks the whole MemDB table once and groups every exception record, EXTYPE 1 or 2, under
        /// its UID in _exDateList, so the later scan and item builders can find a master's
        /// exceptions without searching the table again.
        /// </summary>
        private void ExtractExceptionDate()
        {
            MemDBTable table = _dataProvider.GetMemDBTable(_mirrorDBTableName);

            MemDBRecord record = table.LoadFirstRecord();
            
            if (record != null)
            {
                while (record != null)
                {
                    // A failure on one record is logged and the walk moves to the next record, so
                    // one bad record does not stop the grouping.
                    try
                    {
                        // Without exception support nothing is collected and _exDateList keeps
                        // whatever it already held.
                        if (SupportRecurrenceException && record.GetField("EXTYPE") != null)
                        {
                            if (record.GetField("EXTYPE").ToString() == "1" ||
                                record.GetField("EXTYPE").ToString() == "2")
                            {
                                object UID = record.GetField("UID");
                                AddRecordtoExDateList(UID, record);
                            }
                        }
                        record = table.LoadNextRecord();
                    }
                    catch (Exception ex)
                    {
                        DebugPrint("[exception] Make _exDateList Part" + ex.ToString(), SYNC_TYPE.common);
                        record = table.LoadNextRecord();
                    } 
                }
            }
        }

        /// <summary>
        /// MemDB scan for tasks: like the event scan but without exception grouping or sync-history
        /// filtering, and the account filter applies only in hash mode.
        /// </summary>
        protected void FindLocalChangeCUFromMemDBForTask(int iSequence, ref ulong currentLocalTickCount, CalendarEnumType calType)
        {
            DebugPrint("FindLocalChangeCUFromMemDBForTask", SYNC_TYPE.common);
            SetLastProcessMethodInfo("Begin : FindLocalChangeCUFromMemDBForTask");

            MemDBTable table = _dataProvider.GetMemDBTable(_mirrorDBTableName);

            // The table is written to its XML file before the scan starts.
            if (table != null)
                table.SaveToXmlFile();
            
            int iTotalCount = GetLocalItemCountAtMemDB(_mirrorDBTableName); 
            
            PhonePrevItemCount = iTotalCount;

            // Every continue in this loop first loads the next record; leaving that step out would
            // process the same record forever.
            MemDBRecord record = table.LoadFirstRecord();

            if (record != null)
            {
                while (record != null)
                {
                    if (IsSyncCancel)
                        break;

                    string sSubject = GetItemSubject(record);

                    ItemMetadata item;

                    if (!metadataStore.TryGetItemCalendar(record.GetField("SUID").ToString(), out item))
                    {
                        var newItem = new ItemScheduleMetadata();
                        newItem.Subject = sSubject;
                        newItem.StartTime = GetStartTime(record);
                        newItem.EndTime = GetEndTime(record);
                        newItem.IsTombstone = false;
                        newItem.ItemId = new SyncId(new SyncGlobalId(0, Guid.NewGuid()));

                        newItem.CreationVersion = new SyncVersion(0, currentLocalTickCount);
                        newItem.ChangeVersion = newItem.CreationVersion;

                        newItem.LastWriteTimeUtc = DateTime.Now;

                        // Out-of-range tasks are skipped before any metadata is stored.
                        CalendarItem cal = GetCalendarItemFromBuilder(record, calType);
                        newItem.AlterEndTime = GetAlterEndTime(cal);
                        if (_rangeSync)
                        {
                            if (!SyncHelper.IsScheduleIncludeRange(_dtRangeStart, _dtRangeEnd, cal))
                            {
                                record = table.LoadNextRecord();
                                continue;
                            }
                        }

                        if (SupportLastModificationTime)
                        {
                            newItem.LastWriteTimeUtc = cal.LastModificationTime;
                        }
                        else
                        {
                            newItem.Hash = GetHashString(record);
                            // For new tasks the account check runs only in hash mode, with
                            // exception support on and a non-empty UID; a record of another
                            // account is then skipped with no metadata.
                            if (SupportRecurrenceException)
                            {
                                if (record.GetField("UID") != null 
                                    && !string.IsNullOrEmpty(record.GetField("UID").ToString()))
                                {
                                    if (!string.IsNullOrEmpty(_sCurrentAccount))
                                    {
                                        if (record.GetField("SYNCACCOUNT").ToString() != _sCurrentAccount.Trim())
                                        {
                                            record = table.LoadNextRecord();
                                            continue;
                                        }
                                    }
                                }
                            }
                        }

                        newItem.Suid = record.GetField("SUID").ToString();
                        newItem.ItemOldData = cal;

                        metadataStore.SetItemInfo(newItem);
                    }
                    else
                    {
                        // Known tasks are read straight from the SQL builder, so the range check
                        // sees the end time without the midnight cut that
                        // GetCalendarItemFromBuilder applies.
                        CalendarItem curData = _sqlBuilder.GetCalendarItem(record, calType);
                        if (_rangeSync)
                        {
                            if (!SyncHelper.IsScheduleIncludeRange(_dtRangeStart, _dtRangeEnd, curData))
                            {
                                record = table.LoadNextRecord();
                                continue;
                            }
                        }

                        string sHashTemp = string.Empty;
                        if (!SupportLastModificationTime)
                        {
                            sHashTemp = GetHashString(record);
                            // Known tasks of another account are skipped only in hash mode, after
                            // their hash is computed.
                            if (!string.IsNullOrEmpty(_sCurrentAccount))
                            {
                                if (record.GetField("SYNCACCOUNT").ToString() != _sCurrentAccount.Trim())
                                {
                                    record = table.LoadNextRecord();
                                    continue;
                                }
                            }
                        }

                        // Same unchanged test as the mirror scan; with sync-history support every
                        // scanned task is re-versioned.
                        bool bEqual = false;
                        if (!SupportSyncHistory)
                        {
                            if (SupportLastModificationTime)
                            {
                                if (String.IsNullOrEmpty(record.GetField(LastModificationField).ToString()))
                                {
                                    bEqual = true;
                                }
                                else if ((DateTime)record.GetField(LastModificationField) == LASTMODIFIEDTIME_UNCHANGE)
                                {
                                    bEqual = true;
                                }
                                else
                                {
                                    bEqual = ((DateTime)record.GetField(LastModificationField) == item.LastWriteTimeUtc ? true : false);
                                }
                            }
                            else
                            {
                                bEqual = item.Hash.Equals(sHashTemp);
                            }
                        }

                        // For a changed task only the change version, write time and hash are
                        // refreshed before saving.
                        if (!bEqual)
                        {
                            item.ChangeVersion = new SyncVersion(0, currentLocalTickCount);
                            if (SupportLastModificationTime && 
                                record.GetField(LastModificationField) != null && !String.IsNullOrEmpty(record.GetField(LastModificationField).ToString()))
                            {
                                item.LastWriteTimeUtc = (DateTime)record.GetField(LastModificationField);
                            }
                            else
                            {
                                item.LastWriteTimeUtc = DateTime.Now;
                            }
                            item.Hash = sHashTemp;
                            metadataStore.SetItemInfo(item);
                        }
                    }
                    iCurrent++;
                    ProgressEventArgs progress = new ProgressEventArgs(iCurrent, iTotalCount, iSequence);
                    CallFindLocalChangeEvent(progress);

                    record = table.LoadNextRecord();
                }
            }

            // A final 0-of-0 progress event follows the loop, also when the walk was cancelled.
            ProgressEventArgs pr = new ProgressEventArgs(0, 0, iSequence);
            CallFindLocalChangeEvent(pr);

            SetLastProcessMethodInfo("End : FindLocalChangeCUFromMemDB");
        }

        /// <summary>
        /// MemDB scan for events: groups exceptions by UID first, then walks the table skipping
        /// exception rows, other accounts and, after the first sync-history pass, rows whose
        /// SYNC_MODIFIED_TYPE is not 0, creating or re-versioning metadata as the mirror scan does.
        /// </summary>
        protected void FindLocalChangeCUFromMemDB(int iSequence, ref ulong currentLocalTickCount, CalendarEnumType calType)
        {
            DebugPrint("FindLocalChangeFromMemDB", SYNC_TYPE.common);
            SetLastProcessMethodInfo("Begin : FindLocalChangeCUFromMemDB");

            MemDBTable table = _dataProvider.GetMemDBTable(_mirrorDBTableName);

            int iTotalCount = GetLocalItemCountAtMemDB(_mirrorDBTableName);

            PhonePrevItemCount = iTotalCount;

            // Exceptions must be grouped before the walk, because new and known masters both read
            // their exceptions from _exDateList.
            ExtractExceptionDate();

            MemDBRecord record = table.LoadFirstRecord();

            if (record != null)
            {
                while (record != null)
                {
                    if (IsSyncCancel)
                        break;

                            // An error while reading EXTYPE is only logged, and the record is then
                            // treated as an ordinary item.
                            try
                            {
                                if (SupportRecurrenceException && record.GetField("EXTYPE") != null)
                                {
                                    if (record.GetField("EXTYPE").ToString() == "1" ||
                                        record.GetField("EXTYPE").ToString() == "2")
                                    {
                                        record = table.LoadNextRecord();
                                        continue;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                DebugPrint(ex.ToString(), SYNC_TYPE.common);
                            }


                    // Records are matched to the account by exact string comparison against the
                    // trimmed account name.
                    if (!string.IsNullOrEmpty(_sCurrentAccount))
                    {
                        if (record.GetField("SYNCACCOUNT").ToString() != _sCurrentAccount.Trim())
                        {
                            record = table.LoadNextRecord();
                            continue;
                        }
                    }

                    // A missing SYNC_MODIFIED_TYPE field does not skip the record; only a present
                    // value other than "0" does.
                    if (SupportSyncHistory && !IsFirstSyncHistory &&
                        record.GetField("SYNC_MODIFIED_TYPE") != null && record.GetField("SYNC_MODIFIED_TYPE").ToString() != "0")
                    {
                        record = table.LoadNextRecord();
                        continue;
                    }

                    string sSubject = GetItemSubject(record);

                    ItemMetadata item;

                    if (!metadataStore.TryGetItemCalendar(record.GetField("SUID").ToString(), out item))
                    {
                        var newItem = new ItemScheduleMetadata();
                        newItem.Subject = sSubject;
                        newItem.StartTime = GetStartTime(record);
                        newItem.EndTime = GetEndTime(record);
                        newItem.IsTombstone = false;
                        newItem.ItemId = new SyncId(new SyncGlobalId(0, Guid.NewGuid()));

                        newItem.CreationVersion = new SyncVersion(0, currentLocalTickCount);
                        newItem.ChangeVersion = newItem.CreationVersion;

                        newItem.LastWriteTimeUtc = DateTime.Now;

                        CalendarItem cal = GetCalendarItemFromBuilder(record, calType);
                        newItem.AlterEndTime = GetAlterEndTime(cal);
                        if (_rangeSync)
                        {
                            if (!SyncHelper.IsScheduleIncludeRange(_dtRangeStart, _dtRangeEnd, cal))
                            {
                                record = table.LoadNextRecord();
                                continue;
                            }
                        }

                        if (SupportLastModificationTime)
                        {
                            newItem.LastWriteTimeUtc = cal.LastModificationTime;
                        }
                        else
                        {
                            newItem.Hash = GetHashString(record);

                            // Exception hashes are appended in _exDateList order, the order in
                            // which ExtractExceptionDate met them in the table.
                            if (SupportRecurrenceException)
                            {
                                if (record.GetField("UID") != null &&
                                    !string.IsNullOrEmpty(record.GetField("UID").ToString()))
                                {
                                    if (!string.IsNullOrEmpty(_sCurrentAccount))
                                    {
                                        if (record.GetField("SYNCACCOUNT").ToString() != _sCurrentAccount.Trim())
                                        {
                                            record = table.LoadNextRecord();
                                            continue;
                                        }
                                    }

                                    List<object> innerListEx;

                                    object UID = record.GetField("UID");

                                    if (_exDateList.TryGetValue(UID, out innerListEx))
                                    {
                                        foreach (object _recordEx in innerListEx)
                                        {
                                            newItem.Hash += GetExceptionHashString((MemDBRecord)_recordEx);
                                        }
                                    }
                                }
                            }
                        }

                        newItem.Suid = record.GetField("SUID").ToString();
                        newItem.ItemOldData = cal;

                        metadataStore.SetItemInfo(newItem);
                    }
                    else
                    {
                        CalendarItem curData = _sqlBuilder.GetCalendarItem(record, calType);
                        if (_rangeSync)
                        {
                            if (!SyncHelper.IsScheduleIncludeRange(_dtRangeStart, _dtRangeEnd, curData))
                            {
                                record = table.LoadNextRecord();
                                continue;
                            }
                        }

                        // The master and exception hashes are kept apart so the comparison below
                        // can check each piece on its own.
                        string sHashTemp = string.Empty;
                        List<string> sHashTempExlist = new List<string>();
                        if (!SupportLastModificationTime)
                        {
                            sHashTemp = GetHashString(record);
                            if (!string.IsNullOrEmpty(_sCurrentAccount))
                            {
                                if (record.GetField("SYNCACCOUNT").ToString() != _sCurrentAccount.Trim())
                                {
                                    record = table.LoadNextRecord();
                                    continue;
                                }
                            }

                            object UID = record.GetField("UID");

                            List<object> innerListEx;

                            if (_exDateList.TryGetValue(UID, out innerListEx))
                            {
                                foreach (object _recordEx in innerListEx)
                                {
                                    sHashTempExlist.Add(GetExceptionHashString((MemDBRecord)_recordEx));
                                }
                            }
                        }

                        bool bEqual = false;
                        if (!SupportSyncHistory)
                        {
                            if (SupportLastModificationTime)
                            {
                                if (String.IsNullOrEmpty(record.GetField(LastModificationField).ToString()))
                                {
                                    bEqual = true;
                                }
                                else if ((DateTime)record.GetField(LastModificationField) == LASTMODIFIEDTIME_UNCHANGE)
                                {
                                    bEqual = true;
                                }
                                else
                                {
                                    bEqual = ((DateTime)record.GetField(LastModificationField) == item.LastWriteTimeUtc ? true : false);
                                }
                            }
                            else
                            {
                                // The stored hash only has to contain the master hash and each
                                // exception hash as substrings, so order does not matter: stored
                                // "H1E1E2" with master "H1" and exceptions E2 then E1 counts as
                                // equal, but an exception that now hashes to E3 does not.
                                bEqual = item.Hash.Contains(sHashTemp);
                                if (bEqual)
                                {
                                    if (sHashTempExlist.Count > 0)
                                    {
                                        foreach (string tString in sHashTempExlist)
                                        {
                                            bEqual = item.Hash.Contains(tString);
                                            if (!bEqual)
                                                break;
                                        }
                                    }
                                }
                            }
                        }

                        if (!bEqual)
                        {
                            item.ChangeVersion = new SyncVersion(0, currentLocalTickCount);
                            if (SupportLastModificationTime &&
                                record.GetField(LastModificationField) != null && !String.IsNullOrEmpty(record.GetField(LastModificationField).ToString()))
                            {
                                item.LastWriteTimeUtc = (DateTime)record.GetField(LastModificationField);
                            }
                            else
                            {
                                item.LastWriteTimeUtc = DateTime.Now;
                            }
                            // The stored hash is rebuilt as the master hash followed by the
                            // exception hashes in their current order.
                            item.Hash = sHashTemp + string.Concat(sHashTempExlist.ToArray());
                            metadataStore.SetItemInfo(item);
                        }
                    }
                    iCurrent++;
                    ProgressEventArgs progress = new ProgressEventArgs(iCurrent, iTotalCount, iSequence);
                    CallFindLocalChangeEvent(progress);

                    record = table.LoadNextRecord();
                }
            }
            ProgressEventArgs pr = new ProgressEventArgs(0, 0, iSequence);
            CallFindLocalChangeEvent(pr);

            SetLastProcessMethodInfo("End : FindLocalChangeCUFromMemDB");
        }

        /// <summary>
        /// Loads a MemDB record by SUID and pairs its CalendarItem with the metadata's subject and
        /// times; when the SUID is not numeric or no record exists it returns the passed-in
        /// transferMechanism, which LoadChangeData passes as null.
        /// </summary>
        private TransferScheduleMechanism LoadChangeDataFromMemDB(ItemMetadata item, ItemScheduleMetadata itemLocal, TransferScheduleMechanism transferMechanism, CalendarEnumType calType)
        {
            SetLastProcessMethodInfo("Begin : LoadChangeDataFromMemDB");

            MemDBTable table = _dataProvider.GetMemDBTable(_mirrorDBTableName);

            uint uSuid;
            if (!uint.TryParse(item.Suid, out uSuid))
            {
                return null;
            }

            MemDBRecord record = table.GetRecordBySuid(uSuid);

            if (record != null)
            {
                CalendarItem cal = GetCalendarItemFromBuilder(record, calType);

                transferMechanism = new TransferScheduleMechanism(cal, itemLocal.Subject, itemLocal.StartTime, itemLocal.EndTime, itemLocal.AlterEndTime);
                // OldSchedule is set to the phone version stored in metadata at the last scan,
                // next to the freshly read item.
                transferMechanism.OldSchedule = itemLocal.ItemOldData;
            }

            SetLastProcessMethodInfo("End : LoadChangeDataFromMemDB");
            return transferMechanism;
        }

        /// <summary>
        /// Builds a CalendarItem from the current reader row and attaches every other row sharing
        /// its UID as an ExItems entry, using the caller's open connection.
        /// </summary>
        protected CalendarItem GetCalendarItemFromBuilder(OleDbDataReader myDataReader, CalendarEnumType calType, OleDbConnection connection, string Suid)
        {
            CalendarItem cal = _sqlBuilder.GetCalendarItem(myDataReader, calType);

            // Task end times are cut to midnight of their day, so 23:30 on day D becomes 00:00 on
            // day D and the time of day is dropped from the item.
            if (_IsTask)
                cal.EndTime = new DateTime(cal.EndTime.Year, cal.EndTime.Month, cal.EndTime.Day);
            try
            {
                // Exceptions are queried by UID while excluding this row's SUID; any failure is
                // logged and the item is returned with the exceptions read so far.
                if (cal.UID != "" && SupportRecurrenceException)
                {
                    string strQuery = string.Format("SELECT * FROM {0} WHERE UID = '{1}' AND NOT SUID = {2}", _mirrorDBTableName, MakeInsertableString(cal.UID), Suid);
                    OleDbCommand cmd = new OleDbCommand(strQuery, connection);
                    OleDbDataReader reader = cmd.ExecuteReader();

                    while (reader.Read())
                    {
                        CalendarItem calEx = _sqlBuilder.GetCalendarItem(reader, calType);

                        if (cal.ExItems == null)
                            cal.ExItems = new List<CalendarItem>();

                        cal.ExItems.Add(calEx);
                    }

                    reader.Close();
                }
            }
            catch (System.Exception ex)
            {
                DebugPrint(ex.ToString(), SYNC_TYPE.common);
            }

            return cal;
        }

        /// <summary>
        /// MemDB form of the builder: exceptions come from _exDateList rather than a query, so they
        /// appear only after ExtractExceptionDate has grouped them; entries are cast to
        /// MemDBRecord, and any error is logged with the item returned as built so far.
        /// </summary>
        protected CalendarItem GetCalendarItemFromBuilder(MemDBRecord record, CalendarEnumType calType)
        {
            CalendarItem cal = _sqlBuilder.GetCalendarItem(record, calType);

            if (_IsTask)
                cal.EndTime = new DateTime(cal.EndTime.Year, cal.EndTime.Month, cal.EndTime.Day);
            try
            {
                if (cal.UID != "" && SupportRecurrenceException)
                {
                    object UID = record.GetField("UID");
                    List<object> innerListEx;

                    if (_exDateList.TryGetValue(UID, out innerListEx))
                    {
                        foreach (object _recordEx in innerListEx)
                        {
                            CalendarItem calEx = _sqlBuilder.GetCalendarItem((MemDBRecord)_recordEx, calType);

                            if (cal.ExItems == null)
                                cal.ExItems = new List<CalendarItem>();

                            cal.ExItems.Add(calEx);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                DebugPrint(ex.ToString(), SYNC_TYPE.common);
            }

            return cal;
        }

        /// <summary>
        /// Mirror-database form of LoadChangeDataFromMemDB: reads the row with the SUID, builds its
        /// item with exceptions, and returns the passed-in value when no row matches.
        /// </summary>
        private TransferScheduleMechanism LoadChangeDataFromMirrorDB(ItemMetadata item, ItemScheduleMetadata itemLocal, TransferScheduleMechanism transferMechanism, CalendarEnumType calType)
        {
            SetLastProcessMethodInfo("Begin : LoadChangeDataFromMirrorDB");

            using (var newConn = new OleDbConnection(connectionString))
            {
                string strQuery = string.Format("SELECT TOP 1 * FROM {0} WHERE SUID = {1}", _mirrorDBTableName, item.Suid);
                OleDbCommand cmd = new OleDbCommand(strQuery, newConn);
                newConn.Open();

                OleDbDataReader reader = cmd.ExecuteReader();

                if (reader.Read())
                {
                    CalendarItem cal = GetCalendarItemFromBuilder(reader, calType, newConn, item.Suid);

                    transferMechanism = new TransferScheduleMechanism(cal, itemLocal.Subject, itemLocal.StartTime, itemLocal.EndTime, itemLocal.AlterEndTime);
                    transferMechanism.OldSchedule = itemLocal.ItemOldData;
                }

                reader.Close();
            }

            SetLastProcessMethodInfo("End : LoadChangeDataFromMirrorDB");
            return transferMechanism;
        }

        /// <summary>
        /// Writes a merged event to MemDB and notifies the phone: updates the master, rewrites each
        /// exception, then sends or buffers an update for the master followed by inserts for the
        /// exceptions.
        /// </summary>
        private void ApplyChangeDataMergeFromMemDB(ItemMetadata item, CalendarItem updatedData)
        {
            SetLastProcessMethodInfo("Begin : ApplyChangeDataMergeFromMemDB");

            int result = _sqlBuilder.UpdateData(null, updatedData, item.Suid, _dataProvider);
            // UpdateData returns -1 on failure; the metadata is then left unchanged and no phone
            // action is produced.
            if (result == -1)
                return;

            MemDBTable table = _dataProvider.GetMemDBTable(_mirrorDBTableName);
            uint uSuid;
            if (!uint.TryParse(item.Suid, out uSuid))
            {
                return;
            }

            MemDBRecord recordUpdated = table.GetRecordBySuid(uSuid);

            if (recordUpdated != null)
            {
                // On success the metadata's SUID becomes UnknownUri and InsertID holds the record
                // LUID, the same pair set after each successful write in this class.
                item.Suid = UnknownUri;
                item.InsertID = recordUpdated.LUID.ToString();

                List<string> recordExceptionInsertedList = new List<string>();
                if (updatedData.ExItems != null && SupportRecurrenceException)
                {
                    object NEW_ID = recordUpdated.GetField("ID");
                    object UID = recordUpdated.GetField("UID");

                    // Exceptions marked as deleted are written as they are, others go through
                    // GetAdjustedItem with the field length limits first; each UpdateData result
                    // is kept as text and later used as a record id.
                    foreach (CalendarItem calEx in updatedData.ExItems)
                    {
                        if (calEx.ExType == RecurrenceExcptionType.DeletedException)
                        {
                            recordExceptionInsertedList.Add(_sqlBuilder.UpdateData(null, calEx, calEx.SUID.ToString(), _dataProvider).ToString());
                        }
                        else
                        {
                            recordExceptionInsertedList.Add(_sqlBuilder.UpdateData(null, calEx.GetAdjustedItem(_dicItemMaxLengthInfo), calEx.SUID.ToString(), _dataProvider).ToString());
                        }
                    }
                }

                // Direct send issues the master update first, then one insert per exception, and
                // the inserts only for events.
                if (SupportDirectSendAction)
                {
                    SendActionToPhoneImmediately(PhoneActionType.Update, (uint)recordUpdated.LUID, OnDeviceResponse);
                    if (recordExceptionInsertedList.Count != 0 && SupportRecurrenceException && !_IsTask)
                    {
                        foreach (string newRecordID in recordExceptionInsertedList)
                        {
                            SendActionToPhoneImmediately(PhoneActionType.Insert, (uint)int.Parse(newRecordID), OnDeviceResponse);
                        }
                    }
                }
                else
                {
                    if (recordExceptionInsertedList.Count != 0 && SupportRecurrenceException && !_IsTask)
                    {
                        // phoneActionBuffer needs updated items first except deleted items.
                        // So, we added this logic.
                        List<PhoneActionArgs> actionArgs = new List<PhoneActionArgs>();
                        // Buffered mode with exceptions hands the master update and exception
                        // inserts together to SendAction2Phone_recurException in that order;
                        // without exceptions only the update goes into phoneActionBuffer.
                        actionArgs.Add(new PhoneActionArgs(PhoneActionType.Update, (uint)recordUpdated.LUID));
                        foreach (string newRecordID in recordExceptionInsertedList)
                        {
                            actionArgs.Add(new PhoneActionArgs(PhoneActionType.Insert, (uint)int.Parse(newRecordID)));
                        }

                        SendAction2Phone_recurException(actionArgs);
                    }
                    else
                    {
                        phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Update, (uint)recordUpdated.LUID));
                    }
                }
                // One request is counted per merged item, however many exception actions were
                // produced.
                _requestCount++;
            }

            SetLastProcessMethodInfo("End : ApplyChangeDataMergeFromMemDB");
        }

        /// <summary>
        /// Mirror-database merge: updates the row, replaces all of the master's exception rows, and
        /// sends or buffers an update for the master and an insert for each exception row.
        /// </summary>
        private void ApplyChangeDataMergeFromMirrorDB(ItemMetadata item, CalendarItem updatedData, CalendarEnumType calType)
        {
            SetLastProcessMethodInfo("Begin : ApplyChangeDataMergeFromMirrorDB");

            using (var newConn = new OleDbConnection(connectionString))
            {
                newConn.Open();
                // The merged item is length-adjusted before the update, and its row ID is then
                // read back by SUID.
                _sqlBuilder.UpdateData(newConn, updatedData.GetAdjustedItem(_dicItemMaxLengthInfo), item.Suid, _dataProvider);

                string strQuery = string.Format("SELECT ID FROM {0} where SUID={1}", _mirrorDBTableName, item.Suid);
                OleDbCommand cmd = new OleDbCommand(strQuery, newConn);

                try
                {
                    OleDbDataReader reader = cmd.ExecuteReader();

                    if (reader.Read())
                    {
                        string strRecordValue = reader["ID"].ToString();
                        item.Suid = UnknownUri;
                        item.InsertID = strRecordValue;

                        List<string> recordExceptionInsertedList = new List<string>();
                        // Exception rows are found by UID while excluding the master's ID; after
                        // re-inserting, the same query collects their new IDs for the insert
                        // actions.
                        if (updatedData.ExItems != null && SupportRecurrenceException)
                        {
                            // Because recurrence data is changed, all exceptions are removed and re-added.
                            string strQueryException = string.Format("DELETE FROM {0} WHERE NOT ID = {1} AND UID = '{2}'", _mirrorDBTableName, strRecordValue, MakeInsertableString(updatedData.UID));
                            OleDbCommand cmdException = new OleDbCommand(strQueryException, newConn);
                            cmdException.ExecuteNonQuery();

                            foreach (CalendarItem calEx in updatedData.ExItems)
                            {
                                _sqlBuilder.InsertData(newConn, calEx.GetAdjustedItem(_dicItemMaxLengthInfo), _dataProvider);
                            }

                            strQueryException = string.Format("SELECT ID FROM {0} WHERE NOT ID = {1} AND UID = '{2}'", _mirrorDBTableName, strRecordValue, MakeInsertableString(updatedData.UID));
                            cmdException = new OleDbCommand(strQueryException, newConn);
                            OleDbDataReader readerException = cmdException.ExecuteReader();

                            while (readerException.Read())
                            {
                                recordExceptionInsertedList.Add(readerException["ID"].ToString());
                            }
                        }

                        if (SupportDirectSendAction)
                        {
                            SendActionToPhoneImmediately(PhoneActionType.Update, (uint)int.Parse(strRecordValue), OnDeviceResponse);
                            if (recordExceptionInsertedList.Count != 0 && SupportRecurrenceException && !_IsTask)
                            {
                                foreach (string newRecordID in recordExceptionInsertedList)
                                {
                                    SendActionToPhoneImmediately(PhoneActionType.Insert, (uint)int.Parse(newRecordID), OnDeviceResponse);
                                }
                            }
                        }
                        else
                        {
                            // Buffered mode here queues the master update and then the exception
                            // inserts directly in phoneActionBuffer.
                            phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Update, (uint)int.Parse(strRecordValue)));
                            if (recordExceptionInsertedList.Count != 0 && SupportRecurrenceException && !_IsTask)
                            {
                                foreach (string newRecordID in recordExceptionInsertedList)
                                {
                                    phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Insert, (uint)int.Parse(newRecordID)));
                                }
                            }
                        }
                        _requestCount++;
                    }
                    reader.Close();
                }
                catch (System.Exception ex)
                {
                    DebugPrint(ex.Message, SYNC_TYPE.common);
                }
            }

            SetLastProcessMethodInfo("End : ApplyChangeDataMergeFromMirrorDB");
        }

        /// <summary>
        /// Copies onto updatedData only the properties whose keys appear in srcDic, taking each
        /// value from the incoming schedule, and ignores other keys; ApplyChangeData only builds
        /// srcDic when incoming data exists, so data is non-null here.
        /// </summary>
        private void GetCalendarItemFromDiffDic(Dictionary<string, string> srcDic, CalendarItem updatedData, TransferScheduleMechanism data)
        {
            foreach (KeyValuePair<String, String> pair in srcDic)
            {
                if (pair.Key == "Subject")
                {
                    updatedData.Subject = data.Schedule.Subject;
                }

                if (pair.Key == "Detail")
                {
                    updatedData.Detail = data.Schedule.Detail;
                }
                if (pair.Key == "Location")
                {
                    updatedData.Location = data.Schedule.Location;
                }
                if (pair.Key == "StartTime")
                {
                    updatedData.StartTime = data.Schedule.StartTime;
                }
                if (pair.Key == "EndTime")
                {
                    updatedData.EndTime = data.Schedule.EndTime;
                }
                // AlarmValue carries both alarm minutes and alarm type, and Category maps onto
                // Type.
                if (pair.Key == "AlarmValue")
                {
                    updatedData.AlarmMinutes = data.Schedule.AlarmMinutes;
                    updatedData.AlarmType = data.Schedule.AlarmType;
                }
                if (pair.Key == "Category")
                {
                    updatedData.Type = data.Schedule.Type;
                }
                if (pair.Key == "IsAllDay")
                {
                    updatedData.IsAllDay = data.Schedule.IsAllDay;
                }
                if (pair.Key == "Status")
                {
                    updatedData.Status = data.Schedule.Status;
                }
                if (pair.Key == "Sensitivity")
                {
                    updatedData.Sensitivity = data.Schedule.Sensitivity;
                }
                if (pair.Key == "RecurrenceEvery")
                {
                    updatedData.RecurrenceEvery = data.Schedule.RecurrenceEvery;
                }
                if (pair.Key == "RecurrenceExpireDate")
                {
                    updatedData.RecurrenceExpireDate = data.Schedule.RecurrenceExpireDate;
                }
                if (pair.Key == "RecurrenceExpireType")
                {
                    updatedData.RecurrenceExpireType = data.Schedule.RecurrenceExpireType;
                }
                if (pair.Key == "RecurrenceFlag")
                {
                    updatedData.RecurrenceFlag = data.Schedule.RecurrenceFlag;
                }
                if (pair.Key == "RecurrenceStartDate")
                {
                    updatedData.RecurrenceStartDate = data.Schedule.RecurrenceStartDate;
                }
                if (pair.Key == "RecurrenceType")
                {
                    updatedData.RecurrenceType = data.Schedule.RecurrenceType;
                }
                if (pair.Key == "RecurrenceExpireType")
                {
                    updatedData.RecurrenceExpireType = data.Schedule.RecurrenceExpireType;
                }
            }
        }


        /// <summary>
        /// Record form of GetItemSubject: SUBJECT when the device supports it, otherwise DETAIL.
        /// </summary>
        private string GetItemSubject(MemDBRecord reader)
        {
            if (_isSupportSubjectField)
                return reader.GetField("SUBJECT").ToString();
            else
                return reader.GetField("DETAIL").ToString();
        }

        /// <summary>
        /// A START_DATE of "0" yields 4501-01-01; any other value must hold a DateTime, and
        /// formatting it to whole seconds then parsing it back drops fractions, so 10:15:30.750
        /// becomes 10:15:30.
        /// </summary>
        private DateTime GetStartTime(MemDBRecord reader)
        {
            if (reader.GetField("START_DATE").ToString() == "0")
                return new DateTime(4501, 1, 1);
            else
            {
                DateTime dt;
                if (DateTime.TryParse(((DateTime)reader.GetField("START_DATE")).ToString("yyyy-MM-dd HH:mm:ss"), out dt))
                    return dt;
                else
                    return DateTime.MinValue;
            }
        }

        /// <summary>
        /// END_DATE follows the same rule: "0" gives 4501-01-01 and other values lose sub-second
        /// precision.
        /// </summary>
        private DateTime GetEndTime(MemDBRecord reader)
        {
            if (reader.GetField("END_DATE").ToString() == "0")
                return new DateTime(4501, 1, 1);
            else
            {
                DateTime dt;
                if (DateTime.TryParse(((DateTime)reader.GetField("END_DATE")).ToString("yyyy-MM-dd HH:mm:ss"), out dt))
                    return dt;
                else
                    return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Writes an incoming create or update to the mirror database and tells the phone: inserts
        /// or updates the row, rewrites recurrence exceptions, and records the row ID and write
        /// time in the metadata.
        /// </summary>
        private void ApplyChangeDataCUFromMirrorDB(SaveChangeAction saveAction, ItemMetadata item, TransferScheduleMechanism data, object updatedData, CalendarEnumType calType)
        {
            SetLastProcessMethodInfo("Begin : ApplyChangeDataCUFromMirrorDB");

            if (item == null)
                return;

            using (var newConn = new OleDbConnection(connectionString))
            {
                newConn.Open();

                // A placeholder hash is stored because the row's real hash is computed only when a
                // scan reads it back; the incoming schedule becomes ItemOldData.
                item.Hash = "TempHash";
                item.MappedItem = true;
                (item as ItemScheduleMetadata).ItemOldData = updatedData as CalendarItem;

                string strQuery;
                OleDbCommand cmd;
                OleDbDataReader reader;
                if (saveAction == SaveChangeAction.Create)
                {
                    // Prevent create overcount..
                        if (PhonePrevItemCount + PhoneRealAddedCount >= PhoneMaxItemCount)
                            return;

                    // updatedData is data.Schedule as passed in by ApplyChangeData, so stamping
                    // the account name here also stamps the row being inserted.
                    data.Schedule.SyncAccountName = _sCurrentAccount;

                    _sqlBuilder.InsertData(newConn, (updatedData as CalendarItem).GetAdjustedItem(_dicItemMaxLengthInfo), _dataProvider);

                    try
                    {
                        // The new row's ID is taken as the highest ID in the table.
                        strQuery = string.Format("SELECT MAX(ID) AS ID FROM {0}", _mirrorDBTableName);
                        cmd = new OleDbCommand(strQuery, newConn);
                        reader = cmd.ExecuteReader();

                        if (reader.Read())
                        {
                            string strRecordValue = reader["ID"].ToString();
                            DebugPrint(String.Format("New Schedule ID = {0}", strRecordValue), SYNC_TYPE.common);
                            item.InsertID = strRecordValue;
                            item.Suid = UnknownUri;

                            if (SupportLastModificationTime)
                            {
                                item.LastWriteTimeUtc = data.Schedule.LastModificationTime;
                            }
                            else
                            {
                                item.LastWriteTimeUtc = DateTime.Now;
                            }

                            List<string> recordExceptionInsertedList = new List<string>();
                            // Exceptions are inserted after the master so they can be read back by
                            // the master's UID, and their new IDs become insert actions.
                            if ((updatedData as CalendarItem).ExItems != null && SupportRecurrenceException)
                            {
                                foreach (CalendarItem calEx in (updatedData as CalendarItem).ExItems)
                                {
                                    // deleted exceptions data inserted as a CalendarItem data type
                                    // modified exceptions data inserted as a Adjusted CalendarItem data type
                                    if (calEx.ExType == RecurrenceExcptionType.DeletedException)
                                    {
                                        _sqlBuilder.InsertData(newConn, calEx, _dataProvider);
                                    }
                                    else
                                    {
                                        _sqlBuilder.InsertData(newConn, calEx.GetAdjustedItem(_dicItemMaxLengthInfo), _dataProvider);
                                    }
                                }

                                strQuery = string.Format("SELECT ID FROM {0} WHERE NOT ID = {1} AND UID = '{2}'", _mirrorDBTableName, strRecordValue, MakeInsertableString((updatedData as CalendarItem).UID));
                                cmd = new OleDbCommand(strQuery, newConn);
                                OleDbDataReader readerException = cmd.ExecuteReader();

                                while (readerException.Read())
                                {
                                    recordExceptionInsertedList.Add(readerException["ID"].ToString());
                                }
                            }

                            if (SupportDirectSendAction)
                            {
                                SendActionToPhoneImmediately(PhoneActionType.Insert, (uint)int.Parse(strRecordValue), OnDeviceResponse);
                                if (recordExceptionInsertedList.Count != 0 && SupportRecurrenceException && !_IsTask)
                                {
                                    foreach (string newRecordID in recordExceptionInsertedList)
                                    {
                                        SendActionToPhoneImmediately(PhoneActionType.Insert, (uint)int.Parse(newRecordID), OnDeviceResponse);
                                    }
                                }
                            }
                            else
                            {
                                if (recordExceptionInsertedList.Count != 0 && SupportRecurrenceException && !_IsTask)
                                {
                                    // phoneActionBuffer needs updated items first except deleted items.
                                    // So, we added this logic.
                                    List<PhoneActionArgs> actionArgs = new List<PhoneActionArgs>();
                                    actionArgs.Add(new PhoneActionArgs(PhoneActionType.Insert, (uint)int.Parse(strRecordValue)));
                                    foreach (string newRecordID in recordExceptionInsertedList)
                                    {
                                        actionArgs.Add(new PhoneActionArgs(PhoneActionType.Insert, (uint)int.Parse(newRecordID)));
                                    }

                                    SendAction2Phone_recurException(actionArgs);
                                    // The grouped send counts as one request: this decrement and
                                    // the increment below leave _requestCount unchanged for the
                                    // item.
                                    _requestCount--;
                                }
                                else
                                {
                                    phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Insert, (uint)int.Parse(strRecordValue)));
                                }
                            }
                            _requestCount++;
                            // Each successful create raises PhoneRealAddedCount, which the
                            // capacity check above reads.
                            PhoneRealAddedCount++;
                        }
                        reader.Close();
                    }
                    catch (System.Exception ex)
                    {
                        DebugPrint(ex.ToString(), SYNC_TYPE.common);
                    }
                }
                else
                {
                    (updatedData as CalendarItem).CalendarType = calType;

                    bool bInsertNeed = false;
                    // The existence check always asks for the single-meeting type, whatever
                    // calType is; a null result means no row with this SUID.
                    CalendarItem calColl = GetCalendarItem(item.Suid, CalendarEnumType.CAL_TYPE_SINGLE_MEETING);
                    
                    // After the first sync-history pass, an event whose row has vanished is
                    // re-inserted under the same SUID instead of updated.
                    if (calColl == null && SupportSyncHistory && !IsFirstSyncHistory && calType != CalendarEnumType.CAL_TYPE_TODO)
                    {
                        _sqlBuilder.InsertData(newConn, (updatedData as CalendarItem).GetAdjustedItem(_dicItemMaxLengthInfo), _dataProvider, item.Suid);
                        bInsertNeed = true;
                    }

                    if (!bInsertNeed)
                    {
                        _sqlBuilder.UpdateData(newConn, (updatedData as CalendarItem).GetAdjustedItem(_dicItemMaxLengthInfo), item.Suid, _dataProvider);
                    } 

                    strQuery = string.Format("SELECT ID FROM {0} where SUID={1}", _mirrorDBTableName, item.Suid);
                    cmd = new OleDbCommand(strQuery, newConn);

                    try
                    {
                        reader = cmd.ExecuteReader();

                        if (reader.Read())
                        {
                            string strRecordValue = reader["ID"].ToString();
                            item.Suid = UnknownUri;
                            item.InsertID = strRecordValue;

                            if (SupportLastModificationTime)
                            {
                                item.LastWriteTimeUtc = data.Schedule.LastModificationTime;
                            }
                            else
                            {
                                item.LastWriteTimeUtc = DateTime.Now;
                            }

                            List<string> recordExceptionInsertedList = new List<string>();
                            if ((updatedData as CalendarItem).ExItems != null && SupportRecurrenceException)
                            {
                                // Because recurrence data is changed, all exceptions are removed and re-added.
                                string strQueryException = string.Format("DELETE FROM {0} WHERE NOT ID = {1} AND UID = '{2}'", _mirrorDBTableName, strRecordValue, MakeInsertableString((updatedData as CalendarItem).UID));
                                OleDbCommand cmdException = new OleDbCommand(strQueryException, newConn);
                                cmdException.ExecuteNonQuery();

                                foreach (CalendarItem calEx in (updatedData as CalendarItem).ExItems)
                                {
                                    _sqlBuilder.InsertData(newConn, calEx.GetAdjustedItem(_dicItemMaxLengthInfo), _dataProvider);
                                }

                                strQueryException = string.Format("SELECT ID FROM {0} WHERE NOT ID = {1} AND UID = '{2}'", _mirrorDBTableName, strRecordValue, MakeInsertableString((updatedData as CalendarItem).UID));
                                cmdException = new OleDbCommand(strQueryException, newConn);
                                OleDbDataReader readerException = cmdException.ExecuteReader();

                                while (readerException.Read())
                                {
                                    recordExceptionInsertedList.Add(readerException["ID"].ToString());
                                }
                            }

                            if (SupportDirectSendAction)
                            {
                                SendActionToPhoneImmediately(PhoneActionType.Update, (uint)int.Parse(strRecordValue), OnDeviceResponse);
                                if (recordExceptionInsertedList.Count != 0 && SupportRecurrenceException && !_IsTask)
                                {
                                    foreach (string newRecordID in recordExceptionInsertedList)
                                    {
                                        SendActionToPhoneImmediately(PhoneActionType.Insert, (uint)int.Parse(newRecordID), OnDeviceResponse);
                                    }
                                }
                            }
                            else
                            {
                                if (recordExceptionInsertedList.Count != 0 && SupportRecurrenceException && !_IsTask)
                                {
                                    // phoneActionBuffer needs updated items first except deleted items.
                                    // So, we added this logic.
                                    List<PhoneActionArgs> actionArgs = new List<PhoneActionArgs>();
                                    actionArgs.Add(new PhoneActionArgs(PhoneActionType.Update, (uint)int.Parse(strRecordValue)));
                                    foreach (string newRecordID in recordExceptionInsertedList)
                                    {
                                        actionArgs.Add(new PhoneActionArgs(PhoneActionType.Insert, (uint)int.Parse(newRecordID)));
                                    }

                                    SendAction2Phone_recurException(actionArgs);
                                    // As for creates, the grouped send and the increment below net
                                    // to zero.
                                    _requestCount--;
                                }
                                else
                                {
                                    phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Update, (uint)int.Parse(strRecordValue)));
                                }
                            }
                            _requestCount++;
                        }
                        reader.Close();
                    }
                    catch (System.Exception ex)
                    {
                        // Errors while reading back the ID are logged and swallowed; the row write
                        // has already happened by then.
                        DebugPrint(ex.ToString(), SYNC_TYPE.common);
                    }
                }
            }

            SetLastProcessMethodInfo("End : ApplyChangeDataCUFromMirrorDB");
        }

        /// <summary>
        /// MemDB counterpart of ApplyChangeDataCUFromMirrorDB: inserts or updates the record,
        /// inserts recurrence exceptions and records them in _exDateList, then sends or buffers the
        /// phone actions.
        /// </summary>
        private void ApplyChangeDataCUFromMemDB(SaveChangeAction saveAction, ItemMetadata item, TransferScheduleMechanism data, object updatedData)
        {
            SetLastProcessMethodInfo("Begin : ApplyChangeDataCUFromMemDB");

            if (item == null)
                return;

            // Only schedule metadata is handled; other metadata is ignored.
            if (!(item is ItemScheduleMetadata))
                return;

            item.Hash = "TempHash";
            item.MappedItem = true;
            (item as ItemScheduleMetadata).ItemOldData = updatedData as CalendarItem;

            MemDBTable table = _dataProvider.GetMemDBTable(_mirrorDBTableName);

            if (saveAction == SaveChangeAction.Create)
            {
                // Prevent create overcount..
                if (PhonePrevItemCount + PhoneRealAddedCount >= PhoneMaxItemCount)
                    return;
                data.Schedule.SyncAccountName = _sCurrentAccount;

                // InsertData returns the new record id, or -1 on failure, in which case nothing
                // further happens.
                int NEW_ID = _sqlBuilder.InsertData(null, updatedData, _dataProvider);

                if (NEW_ID > -1)
                {
                    DebugPrint(String.Format("New Contact ID = {0}", NEW_ID.ToString()), SYNC_TYPE.common);
                    item.InsertID = NEW_ID.ToString();
                    item.Suid = UnknownUri;
                    object UID = (updatedData as CalendarItem).UID;

                    if (SupportLastModificationTime)
                    {
                        item.LastWriteTimeUtc = data.Schedule.LastModificationTime;
                    }
                    else
                    {
                        item.LastWriteTimeUtc = DateTime.Now;
                    }

                    List<string> recordExceptionInsertedList = new List<string>();
                    if ((updatedData as CalendarItem).ExItems != null && SupportRecurrenceException)
                    {
                        foreach (CalendarItem calEx in (updatedData as CalendarItem).ExItems)
                        {
                            // deleted exceptions data inserted as a CalendarItem data type
                            // modified exceptions data inserted as a Adjusted CalendarItem data type
                                if (calEx.ExType == RecurrenceExcptionType.DeletedException)
                                {
                                    int EXCEPTION_ID = _sqlBuilder.InsertData(null, calEx, _dataProvider);
                                    string strExceptionRecords = EXCEPTION_ID.ToString();
                                    // Inserted exception IDs are added to _exDateList as strings
                                    // under the exception's UID.
                                    AddRecordtoExDateList(calEx.UID, strExceptionRecords);

                                    recordExceptionInsertedList.Add(strExceptionRecords);
                                }
                                else
                                {
                                    int EXCEPTION_ID = _sqlBuilder.InsertData(null, calEx.GetAdjustedItem(_dicItemMaxLengthInfo), _dataProvider);
                                    string strExceptionRecords = EXCEPTION_ID.ToString();
                                    AddRecordtoExDateList(calEx.UID, strExceptionRecords);

                                    recordExceptionInsertedList.Add(strExceptionRecords);
                                }
                        }
                    }

                    if (SupportDirectSendAction)
                    {
                        SendActionToPhoneImmediately(PhoneActionType.Insert, (uint)NEW_ID, OnDeviceResponse);
                        if (recordExceptionInsertedList.Count != 0 && SupportRecurrenceException && !_IsTask)
                        {
                            foreach (string newRecordID in recordExceptionInsertedList)
                            {
                                SendActionToPhoneImmediately(PhoneActionType.Insert, uint.Parse(newRecordID), OnDeviceResponse);
                                // In direct-send mode each exception insert counts as a request of
                                // its own, in addition to the master's.
                                _requestCount++;
                            }
                        }
                    }
                    else
                    {
                        if (recordExceptionInsertedList.Count != 0 && SupportRecurrenceException && !_IsTask)
                        {
                            // phoneActionBuffer needs updated items first except deleted items.
                            // So, we added this logic.
                            List<PhoneActionArgs> actionArgs = new List<PhoneActionArgs>();
                            actionArgs.Add(new PhoneActionArgs(PhoneActionType.Insert, (uint)NEW_ID));
                            foreach (string newRecordID in recordExceptionInsertedList)
                            {
                                actionArgs.Add(new PhoneActionArgs(PhoneActionType.Insert, (uint)int.Parse(newRecordID)));
                            }
                            SendAction2Phone_recurException(actionArgs);
                            // Grouped sends count once: this decrement offsets the increment that
                            // follows.
                            _requestCount--;
                        }
                        else
                        {
                            phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Insert, (uint)NEW_ID));
                        }
                    }
                    _requestCount++;
                    PhoneRealAddedCount++;
                }
            }
            else
            {
                uint uSuid;
                if (!uint.TryParse(item.Suid, out uSuid))
                {
                    return;
                }

                MemDBRecord record = table.GetRecordBySuid(uSuid);
                int NEW_ID = -1;

                bool bInsertNeed = false;
                // A record missing from MemDB is re-inserted under its old SUID after the first
                // sync-history pass; otherwise the update is dropped.
                if (record == null)
                {
                    if (SupportSyncHistory && !IsFirstSyncHistory)
                    {
                        NEW_ID = _sqlBuilder.InsertData(null, updatedData, _dataProvider, uSuid.ToString());
                        if (NEW_ID == -1)
                            return;

                        bInsertNeed = true;
                    }
                    else
                        return;
                }
                else
                {
                    NEW_ID = (int)record.LUID;
                }

                (updatedData as CalendarItem).RecordID = NEW_ID;

                int result = -1;
                // The update is skipped when the record was just re-inserted, and a failed update
                // returns with no action.
                if (!bInsertNeed)
                {
                    result = _sqlBuilder.UpdateData(null, updatedData, item.Suid, _dataProvider);
                    if (result == -1)
                        return;
                }

                // By this point NEW_ID is either the existing LUID or a successful insert id.
                if (NEW_ID != -1)
                {
                    item.Suid = UnknownUri;
                    item.InsertID = NEW_ID.ToString();
                    object UID = (updatedData as CalendarItem).UID;

                    if (SupportLastModificationTime)
                    {
                        item.LastWriteTimeUtc = data.Schedule.LastModificationTime;
                    }
                    else
                    {
                        item.LastWriteTimeUtc = DateTime.Now;
                    }

                    List<string> recordExceptionInsertedList = new List<string>();
                    if ((updatedData as CalendarItem).ExItems != null && SupportRecurrenceException)
                    {
                        // Each exception is inserted as a new record, and its id is added to
                        // _exDateList and to the action list.
                        foreach (CalendarItem calEx in (updatedData as CalendarItem).ExItems)
                        {
                                // deleted exceptions data inserted as a CalendarItem data type
                                // modified exceptions data inserted as a Adjusted CalendarItem data type
                                if (calEx.ExType == RecurrenceExcptionType.DeletedException)
                                {
                                    int EXCEPTION_ID = _sqlBuilder.InsertData(null, calEx, _dataProvider);
                                    string strExceptionRecords = EXCEPTION_ID.ToString();
                                    AddRecordtoExDateList(calEx.UID, strExceptionRecords);

                                    recordExceptionInsertedList.Add(strExceptionRecords);
                                }
                                else
                                {
                                    int EXCEPTION_ID = _sqlBuilder.InsertData(null, calEx.GetAdjustedItem(_dicItemMaxLengthInfo), _dataProvider);
                                    string strExceptionRecords = EXCEPTION_ID.ToString();
                                    AddRecordtoExDateList(calEx.UID, strExceptionRecords);

                                    recordExceptionInsertedList.Add(strExceptionRecords);
                                }
                        }
                    }

                    if (SupportDirectSendAction)
                    {
                        SendActionToPhoneImmediately(PhoneActionType.Update, (uint)NEW_ID, OnDeviceResponse);
                        if (recordExceptionInsertedList.Count != 0 && SupportRecurrenceException && !_IsTask)
                        {
                            foreach (string newRecordID in recordExceptionInsertedList)
                            {
                                SendActionToPhoneImmediately(PhoneActionType.Insert, uint.Parse(newRecordID), OnDeviceResponse);
                                _requestCount++;
                            }
                        }
                    }
                    else
                    {

                        if (recordExceptionInsertedList.Count != 0 && SupportRecurrenceException && !_IsTask)
                        {
                            // phoneActionBuffer needs updated items first except deleted items.
                            // So, we added this logic.
                            List<PhoneActionArgs> actionArgs = new List<PhoneActionArgs>();
                            actionArgs.Add(new PhoneActionArgs(PhoneActionType.Update, (uint)NEW_ID));
                            foreach (string newRecordID in recordExceptionInsertedList)
                            {
                                actionArgs.Add(new PhoneActionArgs(PhoneActionType.Insert, (uint)int.Parse(newRecordID)));
                            }
                            SendAction2Phone_recurException(actionArgs);
                            _requestCount--;
                        }
                        else
                        {
                            phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Update, (uint)NEW_ID));
                        }
                    }
                    _requestCount++;
                }
            }

            SetLastProcessMethodInfo("End : ApplyChangeDataCUFromMemDB");
        }

        /// <summary>
        /// Deletes an item on the phone through the mirror database: finds the row ID by SUID and
        /// sends or buffers a delete action for it.
        /// </summary>
        private void ApplyChangeDataDeleteFromMirrorDB(ItemMetadata item, CalendarEnumType calType)
        {
            SetLastProcessMethodInfo("Begin : ApplyChangeDataDeleteFromMirrorDB");

            if (item == null)
            {
                return;
            }

            string tableName = _mirrorDBTableName;

            CalendarItem calColl = GetCalendarItem(item.Suid, CalendarEnumType.CAL_TYPE_SINGLE_MEETING);

            using (var newConn = new OleDbConnection(connectionString))
            {
                newConn.Open();

                // LastWriteTimeUtc is set to local now first, even when no delete ends up being
                // sent.
                DateTime dtTemp = DateTime.Now;
                item.LastWriteTimeUtc = dtTemp;

                // a.If original data has been removed then CC has 
                //   to insert a dummy schedule by using modified data after a schedule is modified.
                // b.If modified data has been removed then CC has 
                //   to insert a dummy schedule by using original data before a schedule is modified. 
                if (calColl == null && SupportSyncHistory && !IsFirstSyncHistory)
                {
                    // The placeholder is a one-hour item named DeletingItem starting now, with the
                    // old item's type or the default event type, inserted under the deleted SUID
                    // so the following query finds a row ID to delete.
                    CalendarItem updatedData = new CalendarItem();
                    updatedData.CalendarType = CalendarEnumType.CAL_TYPE_SINGLE_MEETING;

                    if ((item as ItemScheduleMetadata).ItemOldData.Type == null)
                        updatedData.Type = Convert.ToInt32(CalendarItem.EventType.Scedule).ToString();
                    else
                        updatedData.Type = (item as ItemScheduleMetadata).ItemOldData.Type;

                    updatedData.Subject = "DeletingItem";
                    updatedData.StartTime = DateTime.Now;
                    updatedData.EndTime = updatedData.StartTime.AddHours(1.0);

                    _sqlBuilder.InsertData(newConn, updatedData, _dataProvider, item.Suid);
                }

                string strQuery = string.Empty;
                if (SupportSyncHistory)
                {
                    strQuery = string.Format("SELECT ID, SYNC_MODIFIED_TYPE FROM {0} where SUID={1}", tableName, item.Suid);
                }
                else
                {
                    strQuery = string.Format("SELECT ID FROM {0} where SUID={1}", tableName, item.Suid);
                }

                OleDbCommand cmd = new OleDbCommand(strQuery, newConn);

                OleDbDataReader reader = cmd.ExecuteReader();

                // No matching row means no action and no request counted.
                if (reader.Read())
                {
                    string strRecordValue = reader["ID"].ToString();
                    if (SupportDirectSendAction)
                    {
                        SendActionToPhoneImmediately(PhoneActionType.Delete, (uint)int.Parse(strRecordValue), OnDeviceResponse);
                    }
                    else
                    {
                        phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Delete, (uint)int.Parse(strRecordValue)));
                    }
                    _requestCount++;
                }
                reader.Close();
            }

            SetLastProcessMethodInfo("End : ApplyChangeDataDeleteFromMirrorDB");
        }

        /// <summary>
        /// MemDB delete: resolves the record id by SUID, inserting a placeholder record after the
        /// first sync-history pass when the record is gone, and sends or buffers a delete unless
        /// SYNC_MODIFIED_TYPE is "2".
        /// </summary>
        private void ApplyChangeDataDeleteFromMemDB(ItemMetadata item, CalendarEnumType calType)
        {
            SetLastProcessMethodInfo("Begin : ApplyChangeDataDeleteFromMemDB");

            if (item == null)
            {
                return;
            }

            DateTime dtTemp = DateTime.Now;
            item.LastWriteTimeUtc = dtTemp;
            MemDBTable table = _dataProvider.GetMemDBTable(_mirrorDBTableName);
            
            uint uSuid;
            if (!uint.TryParse(item.Suid, out uSuid))
            {
                // A non-numeric SUID ends the method without any action.
                return;
            }
            MemDBRecord record = table.GetRecordBySuid(uSuid);
            int NEW_ID;
            if (record == null)
            {
                if (SupportSyncHistory && !IsFirstSyncHistory)
                {
                    CalendarItem updatedData = new CalendarItem();
                    updatedData.CalendarType = CalendarEnumType.CAL_TYPE_SINGLE_MEETING;

                    if ((item as ItemScheduleMetadata).ItemOldData.Type == null)
                        updatedData.Type = Convert.ToInt32(CalendarItem.EventType.Scedule).ToString();
                    else
                        updatedData.Type = (item as ItemScheduleMetadata).ItemOldData.Type;

                    updatedData.Subject = "DeletingItem";
                    updatedData.StartTime = DateTime.Now;
                    updatedData.EndTime = updatedData.StartTime.AddHours(1.0);

                    NEW_ID = _sqlBuilder.InsertData(null, updatedData, _dataProvider, uSuid.ToString());
                    if (NEW_ID == -1)
                        return;
                }
                else
                {
                    return;
                }
            }
            else
            {
                NEW_ID = (int)record.LUID;
            }

            string syncMergeType = string.Empty;
            // SYNC_MODIFIED_TYPE is read only from an existing record; a placeholder leaves it
            // empty, so its delete is always sent.
            if (record != null)
                syncMergeType = record.GetField("SYNC_MODIFIED_TYPE") == null ? "" : record.GetField("SYNC_MODIFIED_TYPE").ToString();

            if (NEW_ID != -1)
            {
                // A record whose SYNC_MODIFIED_TYPE is "2" gets no delete action and is not
                // counted.
                if ( syncMergeType != "2")
                {
                    if (SupportDirectSendAction)
                    {
                        SendActionToPhoneImmediately(PhoneActionType.Delete, (uint)NEW_ID, OnDeviceResponse);
                    }
                    else
                    {
                        phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Delete, (uint)NEW_ID));
                    }
                    _requestCount++;
                }
            }

            SetLastProcessMethodInfo("End : ApplyChangeDataDeleteFromMemDB");
        }

        /// <summary>
        /// Releases unmanaged resources and optionally releases managed resources
        /// </summary>
        public override void Dispose()
        {
            // Metadata is invalidated unless the sync was cancelled; then the MemDB table is saved
            // to XML before its provider is disposed, references are dropped, the store is closed
            // and pending phone actions are cleared.
            if (!IsSyncCancel)
                InvalidateMetadata();
            if (_dataProvider != null)
            {
                if (USEMemDBEx)
                {
                    _dataProvider.GetMemDBTable(_mirrorDBTableName).SaveToXmlFile();
                }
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
            ClearPhoneActionBuffer();
        }

        /// <summary>
        /// Maps a sync table to its table name; any value other than the two group tables,
        /// including unknown ones, gives CALENDAR_EVENT.
        /// </summary>
        public string getTableName(SYNC_TABLES table)
        {
            SYNC_TABLES table2 = table;
            switch (table2)
            {
                case SYNC_TABLES.CALENDAR_EVENT:
                    return "CALENDAR_EVENT";
                case SYNC_TABLES.CALENDAR_GROUP:
                    return "CALENDAR_GROUP";
                case SYNC_TABLES.TASK_GROUP:
                    return "TASK_GROUP";
                default:
                    return "CALENDAR_EVENT";
            }
        }

        /// <summary>
        /// SUIDs of 1 or less return null, as do disabled group support and a missing cache.
        /// </summary>
        public CalendarGroupItem FindGroupItemBySUID(int suid)
        {
            if (!SupportGroup)
                return null;

            if (_groupList == null)
                return null;

            if (suid <= 1)
                return null;

            if (_groupList.ContainsKey(suid))
            {
                return _groupList[suid];
            }

            return null;
        }

        /// <summary>
        /// Task form of the SUID lookup: the group 1 that ApplyChangeData assigns as the default
        /// task group always returns null here.
        /// </summary>
        public TodoGroupItem FindTaskGroupItemBySUID(int suid)
        {
            if (!SupportGroup)
                return null;

            if (_taskGroupList == null)
                return null;

            if (suid <= 1)
                return null;

            if (_taskGroupList.ContainsKey(suid))
            {
                return _taskGroupList[suid];
            }

            return null;
        }

        /// <summary>
        /// Doubles single quotes so text can sit inside a SQL string literal, turning it's into
        /// it''s; null or empty input comes back as it is.
        /// </summary>
        private string MakeInsertableString(string strString)
        {
            if (String.IsNullOrEmpty(strString))
                return strString;

            int index = strString.IndexOf("'");
            if (index == -1)
                return strString;

            string strReplaced = strString;
            strReplaced = strString.Replace("'", "''");
            return strReplaced;
        }

        /// <summary>
        /// Looks up a task group by exact name on a connection built from getConnectionString; the
        /// first row's SUID is used, and an unparsable SUID or no row gives null; the name on the
        /// result is the argument, not the stored value.
        /// </summary>
        public TodoGroupItem FindTaskGroupItemByName(string groupName)
        {
            if (!SupportGroup)
                return null;

            if (String.IsNullOrEmpty(groupName))
                return null;

            TodoGroupItem foundItem = null;
            using (var newConn = new OleDbConnection(getConnectionString))
            {
                newConn.Open();

                string strQuery = string.Format("SELECT * FROM {0} where NAME='{1}'", getTableName(SYNC_TABLES.TASK_GROUP), MakeInsertableString(groupName));
                OleDbCommand cmd = new OleDbCommand(strQuery, newConn);

                OleDbDataReader reader = cmd.ExecuteReader();
                int iSUID = 0;
                if (reader.Read())
                {
                    if (int.TryParse(reader["SUID"].ToString(), out iSUID))
                    {
                        foundItem = new TodoGroupItem();

                        foundItem.SUID = iSUID;
                        foundItem.Name = groupName;
                    }
                }
                reader.Close();
            }

            return foundItem;
        }

        /// <summary>
        /// Calendar-group version of FindTaskGroupItemByName, reading the CALENDAR_GROUP table with
        /// the same first-row and null rules.
        /// </summary>
        public CalendarGroupItem FindGroupItemByName(string groupName)
        {
            if (!SupportGroup)
                return null;

            if (String.IsNullOrEmpty(groupName))
                return null;

            CalendarGroupItem foundItem = null;
            using (var newConn = new OleDbConnection(getConnectionString))
            {
                newConn.Open();

                string strQuery = string.Format("SELECT * FROM {0} where NAME='{1}'", getTableName(SYNC_TABLES.CALENDAR_GROUP), MakeInsertableString(groupName));
                OleDbCommand cmd = new OleDbCommand(strQuery, newConn);

                OleDbDataReader reader = cmd.ExecuteReader();
                int iSUID = 0;
                if (reader.Read())
                {
                    if (int.TryParse(reader["SUID"].ToString(), out iSUID))
                    {
                        foundItem = new CalendarGroupItem();

                        foundItem.SUID = iSUID;
                        foundItem.Name = groupName;
                    }
                }
                reader.Close();
            }

            return foundItem;
        }
    }
}
