/*
 * Keeps the phone's calendar events and tasks, held in two OleDb mirror tables, in step with
 * another replica through the Microsoft Sync Framework provider model. A scan (FindLocalChanges)
 * reads each table, creates or updates ItemScheduleMetadata entries in metadataStore, and
 * tombstones entries whose rows are gone, stamping every change with the tick count taken at the
 * start of the scan. Each row is judged changed either by its last-modification column or, when
 * that column is unusable, by a hash of selected columns. Outgoing changes are read back by
 * LoadChangeData, and incoming ones are written by ApplyChangeData, which also queues Insert,
 * Update or Delete actions with the row ID into one buffer for events and another for tasks.
 * First-sync duplicates are matched in CheckDuplicate, and Dispose closes the session, invalidates
 * metadata unless the sync was cancelled, and releases the providers and the store.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Data.OleDb;

using Microsoft.Synchronization;

using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceManagement;
using SyncProvider.SQLBuilder;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Services.DeviceDataServiceImpl;
using System.Diagnostics;

namespace CalleVex.Sync
{
    /// <summary>
    /// Sync provider for appointments and tasks; the base PhoneProvider supplies the connection
    /// string, metadata store, tick count, action buffers and sync-history flags used throughout.
    /// </summary>
    public class PhoneScheduleProvider : PhoneProvider
    {
        public DateTime PhoneMinDate { get; set; }
        public DateTime PhoneMaxDate { get; set; }

        #region public functions

        /// <summary>
        /// The table names are set before anything else because GetCalendarTableName returns them
        /// and every query here depends on it. The calendar data provider serves the event table
        /// and the second provider serves the task table; both are initialised on the same device
        /// connection.
        /// </summary>
        public PhoneScheduleProvider(Guid replicaId, string folderPath, string knowledgeFilePath, string metadataFilePath, string tickCountFilePath,
                              IDeviceConnection connection, SyncDataType syncDataType, ActionResultHandler actionHandler, string sAccount)
            : base(replicaId, folderPath, knowledgeFilePath, metadataFilePath, tickCountFilePath, connection, syncDataType, actionHandler, sAccount)
        {
            _mirrorDBTableName = "CALENDAR_EVENT";
            _mirrorDBTableNameTask = "TASK";
            _dataProvider = DeviceDataProvider.CreateCalendarInstance(_deviceConnection);
            _dataProvider.Init(_deviceConnection);
            _dataProvider2nd = DeviceDataProvider.CreateTaskInstance(_deviceConnection);
            _dataProvider2nd.Init(_deviceConnection);
            // The SQL builder is chosen from the calendar provider's platform type, and that one
            // builder reads and writes rows for both events and tasks.
            _sqlBuilder = SQLBuilderFactory.GetSQLBuidler(_dataProvider.DevicePlatformType, _deviceConnection);

            // Timestamp-based change detection is switched on only when the platform reports a
            // last-modification column for appointments; FindLocalChangesCU can still switch it
            // off later if a row's value in that column is unusable.
            LastModificationField = GetLastModificationFieldName(SyncDataType.Appointment);
            if (!string.IsNullOrEmpty(LastModificationField))
            {
                SupportLastModificationTime = true;
            }
        }

        /// <summary>
        /// Empty finalizer; all release work is done in Dispose.
        /// </summary>
        ~PhoneScheduleProvider()
        {
        }

        #endregion

        #region protected functions

        /// <summary>
        /// Runs one local change scan in a fixed order: count rows, find creations and updates,
        /// raise a final progress event, then find deletions. The tick count is read once so that
        /// every change found in this pass carries the same version.
        /// </summary>
        protected override void FindLocalChanges(int iSequence)
        {
            ulong currentLocalTickCount = tickCount;

            // The counts are taken first so progress can be reported against a known total; the
            // task count stays 0 when tasks are not supported.
            int schedultCount = GetLocalItemCount(GetCalendarTableName(CalendarEnumType.CALENDARTYPE_SCHEDULE));
            int taskCount = 0;
            if (_bIsSupportTask)
            {
                taskCount += GetLocalItemCount(GetCalendarTableName(CalendarEnumType.CALENDARTYPE_TODO));
            }
            int itemTotalCount = schedultCount + taskCount;

            // This count is kept so that ApplyChangeData can stop inserting once the device's item
            // limit is reached.
            PhonePrevItemCount = itemTotalCount;

            // The task pass starts its progress numbering after the events. For example, with 40
            // events and 10 tasks, the event rows report 1 to 40 of 50 and the task rows report 41
            // to 50 of 50.
            FindLocalChangesCU(iSequence, currentLocalTickCount, itemTotalCount, 0, CalendarEnumType.CALENDARTYPE_SCHEDULE);
            if (_bIsSupportTask)
            {
                FindLocalChangesCU(iSequence, currentLocalTickCount, itemTotalCount, schedultCount, CalendarEnumType.CALENDARTYPE_TODO);
            }
            // A closing event at total of total is raised even when a scan was cancelled before
            // reaching every row.
            ProgressEventArgs evt = new ProgressEventArgs(itemTotalCount, itemTotalCount, iSequence);
            CallFindLocalChangeEvent(evt);         

            // On a sync after the first one, with history support, event deletions come from rows
            // flagged in the table. Otherwise every stored event is checked against the rows
            // present. Tasks always take the full comparison.
            if (SupportSyncHistory && !IsFirstSyncHistory)
                FindLocalChangesDFastSync(currentLocalTickCount, false);
            else
                FindLocalChangesD(currentLocalTickCount, false);

            if (_bIsSupportTask)
            {
                FindLocalChangesD(currentLocalTickCount, true);
            }
        }

        /// <summary>
        /// Tombstones metadata for rows of the event table whose SYNC_MODIFIED_TYPE is 2, limited
        /// to the current account when one is set.
        /// </summary>
        private void FindLocalChangesDFastSync(ulong currentLocalTickCount, bool bIsTask)
        {
            CalendarEnumType calType = CalendarEnumType.CALENDARTYPE_SCHEDULE;
            string sTable = GetCalendarTableName(calType);
            using (OleDbConnection conn = new OleDbConnection(connectionString))
            {
               string sqlString = "SELECT * FROM " + sTable;
               // The account goes in as a positional OleDb parameter and is trimmed, so
               // surrounding spaces in the account name do not affect the match.
               if (!string.IsNullOrEmpty(_sCurrentAccount))
               {
                   sqlString += " WHERE SYNCACCOUNT = ?";
               }
               // Chooses AND or WHERE depending on whether the account filter is already there.
               // With an account set, the text becomes "SELECT * FROM CALENDAR_EVENT WHERE
               // SYNCACCOUNT = ? AND SYNC_MODIFIED_TYPE = 2".
               if (SupportSyncHistory && !IsFirstSyncHistory)
               {
                   if (sqlString.Contains("WHERE"))
                   {
                       sqlString += string.Format(@" AND SYNC_MODIFIED_TYPE = {0}", 2);
                   }
                   else
                   {
                       sqlString += string.Format(@" WHERE SYNC_MODIFIED_TYPE = {0}", 2);
                   }
               }
                OleDbCommand objCommand = new OleDbCommand(sqlString, conn);
                if (!string.IsNullOrEmpty(_sCurrentAccount))
                {
                    objCommand.Parameters.AddWithValue("@SYNCACCOUNT", _sCurrentAccount.Trim());
                }
                conn.Open();

                OleDbDataReader phoneReader = objCommand.ExecuteReader();
                while (phoneReader.Read())
                {
                    // Cancelling stops the read; items tombstoned before that point stay
                    // tombstoned.
                    if (IsSyncCancel) break;

                    //Get Data
                    var sSubject = GetItemSubject(phoneReader);

                    //compare
                    ItemMetadata item;
                    // Metadata is matched on the row's SUID together with the calendar type, so an
                    // event and a task with the same SUID stay distinct.
                    if (metadataStore.TryGetItemCalendar(phoneReader["SUID"].ToString(), out item, calType))
                    {
                        // An item that is already a tombstone is left alone, so its deletion
                        // version is not bumped again on every sync.
                        if (!item.IsTombstone)
                        {
                            item.IsTombstone = true;
                            // Replica key 0 with the scan's tick marks the deletion as a local
                            // change made in this pass.
                            item.ChangeVersion = new SyncVersion(0, currentLocalTickCount);
                            metadataStore.SetItemInfo(item);
                        }
                    }
                }
                phoneReader.Close();
            }
        }

        /// <summary>
        /// Finds deletions by difference: it collects the SUIDs currently held by the data provider
        /// for the chosen table, then tombstones every live metadata item of the same calendar type
        /// whose SUID is not among them.
        /// </summary>
        private void FindLocalChangesD(ulong currentLocalTickCount, bool bIsTask)
        {
            List<string> currentLocalItemSuids = new List<string>();
            if (!bIsTask)
                GetCurrentItems(_dataProvider, GetCalendarTableName(CalendarEnumType.CALENDARTYPE_SCHEDULE), ref currentLocalItemSuids);
            else
                GetCurrentItems(_dataProvider2nd, GetCalendarTableName(CalendarEnumType.CALENDARTYPE_TODO), ref currentLocalItemSuids);

            currentLocalItemSuids.Sort();

            // With no store there is nothing to compare against, so the collected SUIDs are simply
            // dropped.
            if (metadataStore == null)
                return;

            // Changed items are collected first and written after the loop, so the store is not
            // modified while it is being enumerated.
            List<ItemMetadata> updatedItems = new List<ItemMetadata>();

            var calType = CalendarEnumType.CALENDARTYPE_SCHEDULE;
            if (bIsTask) calType = CalendarEnumType.CALENDARTYPE_TODO;

            // The loop variable casts each stored item to ItemScheduleMetadata, so the store is
            // expected to hold only that type; any other type would throw InvalidCastException
            // here.
            foreach (ItemScheduleMetadata item in metadataStore)
            {
                if (IsSyncCancel) break;

                // The calendar type stored in the item's saved row snapshot decides whether it
                // belongs to this pass.
                if (item.ItemOldData.CalendarType == calType)
                {
                    DebugPrint(string.Format("{0} {1} {2} {3}", item.ItemId, item.Suid, item.ChangeVersion, item.Subject));

                    // Find returns null when the SUID is absent, and the null check below catches
                    // that case.
                    var itemFind = currentLocalItemSuids.Find(lstItem => lstItem == item.Suid);

                    if (string.IsNullOrEmpty(itemFind) && !item.IsTombstone)
                    {
                        item.IsTombstone = true;
                        item.ChangeVersion = new SyncVersion(0, currentLocalTickCount);
                        updatedItems.Add(item);
                    }
                }
            }

            foreach (ItemMetadata item in updatedItems)
            {
                metadataStore.SetItemInfo(item);
            }
        }

        /// <summary>
        /// Detects creations and updates in one table. Every row, or only rows with
        /// SYNC_MODIFIED_TYPE 0 after the first history sync, is either added as new metadata or
        /// compared with its stored metadata. A progress event is raised per row, offset by
        /// iScheduleCount so that tasks continue the event count.
        /// </summary>
        private void FindLocalChangesCU(int iSequence, ulong currentLocalTickCount, int iTotalCount, int iScheduleCount, CalendarEnumType calType)
        {
            string sTable = GetCalendarTableName(calType);
            using (OleDbConnection conn = new OleDbConnection(connectionString))
            {
                string sqlString = "SELECT * FROM " + sTable;
                if (!string.IsNullOrEmpty(_sCurrentAccount))
                {
                    sqlString += " WHERE SYNCACCOUNT = ?";
                }
                if (SupportSyncHistory && !IsFirstSyncHistory)
                {
                    if (sqlString.Contains("WHERE"))
                    {
                        sqlString += string.Format(@" AND SYNC_MODIFIED_TYPE = {0}", 0);
                    }
                    else
                    {
                        sqlString += string.Format(@" WHERE SYNC_MODIFIED_TYPE = {0}", 0);
                    }
                }
                OleDbCommand objCommand = new OleDbCommand(sqlString, conn);
                if (!string.IsNullOrEmpty(_sCurrentAccount))
                {
                    objCommand.Parameters.AddWithValue("@SYNCACCOUNT", _sCurrentAccount.Trim());
                }
                conn.Open();

                OleDbDataReader phoneReader = objCommand.ExecuteReader();
                int iCount = 0;
                while (phoneReader.Read())
                {
                    if (IsSyncCancel) break;
                    //Get Data
                    var sSubject = GetItemSubject(phoneReader);

                    //compare
                    ItemMetadata item;
                    // An unknown SUID for this calendar type means the row was created on the
                    // phone since the last scan.
                    if (metadataStore.TryGetItemCalendar(phoneReader["SUID"].ToString(), out item, calType) == false)
                    {
                        //Insert
                        ItemScheduleMetadata cm = new ItemScheduleMetadata();
                        cm.Subject = sSubject;
                        cm.StartTime = GetStartTime(phoneReader);
                        cm.EndTime = GetEndTime(phoneReader);
                        cm.Detail = GetContent(phoneReader);

                        cm.IsTombstone = false;
                        // A fresh GUID gives the new item a global sync ID; creation and change
                        // versions are both the scan's tick because the item is new in this pass.
                        cm.ItemId = new SyncId(new SyncGlobalId(0x00, Guid.NewGuid()));
                        cm.CreationVersion = new SyncVersion(0, currentLocalTickCount);
                        cm.ChangeVersion = cm.CreationVersion;
                        // DateTime.Now is only a default; it is replaced by the row's modification
                        // time when timestamps are in use.
                        cm.LastWriteTimeUtc = DateTime.Now;

                        // The full row is parsed into a CalendarItem and kept as ItemOldData,
                        // which later decides the item's calendar type and serves as the old side
                        // of merges.
                        CalendarItem calItem = _sqlBuilder.GetCalendarItem(phoneReader, calType);

                        // One bad row turns timestamp detection off for the rest of this
                        // provider's life, and every later row is judged by hash instead. A row
                        // fails when the column name is empty or when its value is null, empty,
                        // unparsable or earlier than 1900; a value of 1899-12-31 would fail the
                        // last test.
                        if (SupportLastModificationTime)
                        {
                            DateTime dtTemp;
                            if (string.IsNullOrEmpty(LastModificationField)
                                 || phoneReader[LastModificationField] == null
                                || phoneReader[LastModificationField].ToString() == string.Empty
                                || DateTime.TryParse(phoneReader[LastModificationField].ToString(), out dtTemp) == false
                                || dtTemp < new DateTime(1900, 1, 1))
                            {
                                SupportLastModificationTime = false;
                            }
                        }

                        // Only one of the two markers is recorded, matching whichever comparison
                        // the update branch below will use for this item.
                        if (SupportLastModificationTime)
                            cm.LastWriteTimeUtc = calItem.LastModificationTime;
                        else
                            cm.Hash = GetHashString(phoneReader);

                        // The SUID is what ties this metadata entry to its row in later scans and
                        // queries.
                        cm.Suid = phoneReader["SUID"].ToString();
                        cm.ItemOldData = calItem;
                        metadataStore.SetItemInfo(cm);

                    }
                    else
                    {
                        // Existing item: the same validity check runs first, so the comparison
                        // below uses the mode that is in force after this row.
                        CalendarItem itemCal = _sqlBuilder.GetCalendarItem(phoneReader, calType);

                        if (SupportLastModificationTime)
                        {
                            DateTime dtTemp;
                            if (string.IsNullOrEmpty(LastModificationField)
                                || phoneReader[LastModificationField] == null
                                || phoneReader[LastModificationField].ToString() == string.Empty
                                || DateTime.TryParse(phoneReader[LastModificationField].ToString(), out dtTemp) == false
                                || dtTemp < new DateTime(1900, 1, 1))
                            {
                                SupportLastModificationTime = false;
                            }
                        }

                        // When timestamps are in use the hash stays empty, and that empty value is
                        // what gets stored on an update.
                        String sHash = string.Empty;
                        if (!SupportLastModificationTime)
                            sHash = GetHashString(phoneReader);

                        bool isSameItem = false;
                        // Timestamp mode compares the column, cast directly to DateTime, for exact
                        // equality with the stored LastWriteTimeUtc; any difference, even in the
                        // smallest unit, counts as a change.
                        if (SupportLastModificationTime && !string.IsNullOrEmpty(phoneReader[LastModificationField].ToString()))
                        {
                            isSameItem = ((DateTime)phoneReader[LastModificationField] == item.LastWriteTimeUtc);
                        }
                        else
                        {
                            isSameItem = (sHash.Equals(item.Hash));
                        }

                        // A changed row gets a new change version at this scan's tick, together
                        // with a refreshed timestamp and hash, so the other replica will ask for
                        // it.
                        if (isSameItem == false)
                        {
                            item.ChangeVersion = new SyncVersion(0, currentLocalTickCount);
                            if (SupportLastModificationTime)
                                item.LastWriteTimeUtc = (DateTime)phoneReader[LastModificationField];
                            else
                                item.LastWriteTimeUtc = DateTime.Now;
                            item.Hash = sHash;
                            metadataStore.SetItemInfo(item);
                            DebugPrint(string.Format("[sync test] FindLocalChnage : Update : {0}, {1}, {2}", ((ItemScheduleMetadata)item).Subject, ((ItemScheduleMetadata)item).StartTime, ((ItemScheduleMetadata)item).EndTime));
                        }
                    }
                    // Counted for every row read, whether new, changed or unchanged, so progress
                    // advances evenly.
                    iCount++;
                    var evt = new ProgressEventArgs(iCount + iScheduleCount, iTotalCount, iSequence);
                    CallFindLocalChangeEvent(evt);
                }
                phoneReader.Close();
            }
        }

        /// <summary>
        /// Returns the parsed row with the given SUID from the table for calType, or null when no
        /// such row exists; TOP 1 limits the read to a single row.
        /// </summary>
        private CalendarItem GetCalendarItem(string sSuid, CalendarEnumType calType)
        {
            CalendarItem ret = null;
            using (OleDbConnection conn = new OleDbConnection(connectionString))
            {
                string sqlString = string.Format("SELECT TOP 1 * FROM {0} WHERE SUID = ?", GetCalendarTableName(calType));
                OleDbCommand objCommand = new OleDbCommand(sqlString, conn);
                objCommand.Parameters.AddWithValue("@SUID", sSuid);
                conn.Open();

                OleDbDataReader phoneReader = objCommand.ExecuteReader();
                while (phoneReader.Read())
                {
                    ret = _sqlBuilder.GetCalendarItem(phoneReader, calType);
                }

                phoneReader.Close();
            }
            return ret;
        }

        /// <summary>
        /// Falls back to DETAIL when SUBJECT is empty, so an item with only a body still gets a
        /// usable subject for metadata and duplicate matching.
        /// </summary>
        private string GetItemSubject(OleDbDataReader reader)
        {
            if (!string.IsNullOrEmpty(reader["SUBJECT"].ToString()))
            {
                return reader["SUBJECT"].ToString();
            }
            else
            {
                return reader["DETAIL"].ToString();
            }
        }

        /// <summary>
        /// Returns DateTime.MinValue when START_DATE is empty or unparsable, so a bad value never
        /// throws during a scan.
        /// </summary>
        private DateTime GetStartTime(OleDbDataReader reader)
        {
            DateTime dt;
            if (DateTime.TryParse(reader["START_DATE"].ToString(), out dt))
            {
                return dt;
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// Same fallback as GetStartTime, applied to END_DATE.
        /// </summary>
        private DateTime GetEndTime(OleDbDataReader reader)
        {
            DateTime dt;
            if (DateTime.TryParse(reader["END_DATE"].ToString(), out dt))
            {
                return dt;
            }
            return DateTime.MinValue;
        }

        private string GetContent(OleDbDataReader reader)
        {
            return reader["DETAIL"].ToString();
        }

        /// <summary>
        /// Called when a local change is sent to the other replica. It finds the metadata by sync
        /// item ID, reads the current row by SUID and wraps it in a TransferScheduleMechanism. Null
        /// is returned when the row no longer exists.
        /// </summary>
        public override object LoadChangeData(LoadChangeContext context)
        {
            DebugPrint("Enter LoadChangeData Function...");

            ItemMetadata item;
            metadataStore.TryGetItem(context.ItemChange.ItemId, out item);

            ItemScheduleMetadata data = item as ItemScheduleMetadata;

            // The calendar type comes from the stored row snapshot, so the right table is queried
            // for events and tasks alike.
            var calType = data.ItemOldData.CalendarType;
            string sTable = GetCalendarTableName(calType);

            // A tombstone has no row to load; the framework sends deletions without change data.
            if (item.IsTombstone)
                throw new InvalidOperationException("Cannot load change data for a deleted item.");

            TransferScheduleMechanism schedule = null;

            using (OleDbConnection conn = new OleDbConnection(connectionString))
            {
                string sqlString = string.Format("SELECT TOP 1 * FROM {0} WHERE SUID = ?", sTable);
                OleDbCommand objCommand = new OleDbCommand(sqlString, conn);
                objCommand.Parameters.AddWithValue("@SUID", item.Suid);
                conn.Open();

                OleDbDataReader phoneReader = objCommand.ExecuteReader();

                if (phoneReader.Read())
                {
                    CalendarItem calItem = _sqlBuilder.GetCalendarItem(phoneReader, calType);
                    // The transfer carries the current row, the stored subject, times and detail,
                    // and the stored old snapshot, so the receiving side can work out which fields
                    // changed.
                    schedule = new TransferScheduleMechanism(calItem, data.Subject, data.StartTime, data.EndTime, data.Detail);
                    schedule.OldSchedule = data.ItemOldData;

                    // Once its data has been sent, the item is flagged as mapped, and the metadata
                    // is saved whether or not the flag changed.
                    if (!item.MappedItem)
                    {
                        item.MappedItem = true;
                    }
                    metadataStore.SetItemInfo(item);
                }

                phoneReader.Close();
            }

            DebugPrint("Leave LoadChangeData Function...");
            return schedule;
        }

        /// <summary>
        /// Applies one incoming change to the mirror tables and queues the matching phone action
        /// with the row's ID, events in phoneActionBuffer and tasks in phoneActionBuffer2nd. The
        /// branches are: merge (UpdateVersionAndMergeData), write (create, or update including
        /// revival of a tombstone), and delete (local tombstone). Every branch that completes ends
        /// by raising the matching total request count.
        /// </summary>
        public override void ApplyChangeData(SaveChangeAction saveAction, ItemChange change, ItemMetadata item,
                                             SaveChangeContext saveChangeContext)
        {
            DebugPrint("Enter ApplyChangeData Function...");
            var data = saveChangeContext.ChangeData as TransferScheduleMechanism;

            // Incoming data decides the calendar type when present; otherwise the stored snapshot
            // of the existing item decides it.
            var calType = data != null ? data.Schedule.CalendarType : ((ItemScheduleMetadata)item).ItemOldData.CalendarType;
            string sTable = GetCalendarTableName(calType);

            // A create with no data has nothing to write, so it returns before any counter is
            // touched.
            if (saveAction == SaveChangeAction.Create && data == null)
            {
                return;
            }

            if (saveAction == SaveChangeAction.UpdateVersionAndMergeData)
            {
                // Merge: the current row is compared with the incoming schedule, and only the keys
                // returned by GetMergeItemSource2Target are copied from the incoming data into a
                // new CalendarItem. Fields whose key is not returned keep the values a new
                // CalendarItem has.
                CalendarItem oldCal = GetCalendarItem(item.Suid, calType);

                var mergedItemDict = PhonebookItem.GetMergeItemSource2Target(data.Schedule.GetDataDictionary(false), oldCal.GetDataDictionary(false));
                var updateCal = new CalendarItem();
                // A null merge result skips the copying, but the empty CalendarItem is still
                // passed to UpdateData below.
                if (mergedItemDict != null)
                {
                    // Keys are matched by exact name; any key not named in this chain is ignored.
                    foreach (KeyValuePair<string, string> kvp in mergedItemDict)
                    {
                        //Subject;Detail;Location;StartTime;EndTime;AlarmValue;Category;IsAllDay;Status;Sensitivity
                        if (kvp.Key == "Subject")
                        {
                            updateCal.Subject = data.Schedule.Subject;
                        }
                        else if (kvp.Key == "Detail")
                        {
                            updateCal.Detail = data.Schedule.Detail;
                        }
                        else if (kvp.Key == "Location")
                        {
                            updateCal.Location = data.Schedule.Location;
                        }
                        else if (kvp.Key == "StartTime")
                        {
                            updateCal.StartTime = data.Schedule.StartTime;
                        }
                        else if (kvp.Key == "EndTime")
                        {
                            updateCal.EndTime = data.Schedule.EndTime;
                        }
                        else if (kvp.Key == "AlarmValue")
                        {
                            updateCal.AlarmMinutes = data.Schedule.AlarmMinutes;
                            updateCal.AlarmType = data.Schedule.AlarmType;
                        }
                        else if (kvp.Key == "Category")
                        {
                            updateCal.Type = data.Schedule.Type;
                        }
                        else if (kvp.Key == "IsAllDay")
                        {
                            updateCal.IsAllDay = data.Schedule.IsAllDay;
                        }
                        else if (kvp.Key == "Status")
                        {
                            updateCal.Status = data.Schedule.Status;
                        }
                        else if (kvp.Key == "Sensitivity")
                        {
                            updateCal.Sensitivity = data.Schedule.Sensitivity;
                        }
                        else if (kvp.Key == "RecurrenceEvery")
                        {
                            updateCal.RecurrenceEvery = data.Schedule.RecurrenceEvery;
                        }
                        else if (kvp.Key == "RecurrenceEveryDate")
                        {
                            updateCal.RecurrenceEveryDate = data.Schedule.RecurrenceEveryDate;
                        }
                        else if (kvp.Key == "RecurrenceExpireDate")
                        {
                            updateCal.RecurrenceExpireDate = data.Schedule.RecurrenceExpireDate;
                        }
                        else if (kvp.Key == "RecurrenceExpireType")
                        {
                            updateCal.RecurrenceExpireType = data.Schedule.RecurrenceExpireType;
                        }
                        else if (kvp.Key == "RecurrenceExpireValue")
                        {
                            updateCal.RecurrenceExpireValue = data.Schedule.RecurrenceExpireValue;
                        }
                        else if (kvp.Key == "RecurrenceFlag")
                        {
                            updateCal.RecurrenceFlag = data.Schedule.RecurrenceFlag;
                        }
                        else if (kvp.Key == "RecurrenceStartDate")
                        {
                            updateCal.RecurrenceStartDate = data.Schedule.RecurrenceStartDate;
                        }
                        else if (kvp.Key == "RecurrenceType")
                        {
                            updateCal.RecurrenceType = data.Schedule.RecurrenceType;
                        }
                    }
                }

                using (OleDbConnection conn = new OleDbConnection(connectionString))
                {
                    conn.Open();

                    // The item is passed through GetAdjustedItem with the per-field length table
                    // before being written under the item's SUID.
                    _sqlBuilder.UpdateData(conn, ((CalendarItem)updateCal).GetAdjustedItem(_dicItemMaxLengthInfo), item.Suid, _dataProvider);

                    // After the write, the row's numeric ID is read back by SUID because the phone
                    // action is queued by ID, not by SUID.
                    string sqlString = string.Format("SELECT ID FROM {0} where SUID = ?", sTable);
                    OleDbCommand objCommand = new OleDbCommand(sqlString, conn);
                    objCommand.Parameters.AddWithValue("@SUID", item.Suid);
                    
                    // A failing read or a non-numeric ID (int.Parse throws) is written to Trace
                    // and not rethrown, so the change goes through without a queued action.
                    try
                    {
                        OleDbDataReader phoneReader = objCommand.ExecuteReader();
                        if (phoneReader.Read())
                        {
                            string sID = phoneReader["ID"].ToString();
                            // After a write, the metadata's Suid becomes UnknownUri and the row ID
                            // is kept in InsertID.
                            item.Suid = UnknownUri;
                            item.InsertID = sID;

                            if (calType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                            {
                                phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Update, (uint)int.Parse(sID)));
                                _requestCount++;
                            }
                            else if (calType == CalendarEnumType.CALENDARTYPE_TODO)
                            {
                                phoneActionBuffer2nd.Add(new PhoneActionArgs(PhoneActionType.Update, (uint)int.Parse(sID)));
                                _requestCount2nd++;
                            }
                        }

                        phoneReader.Close();
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                    }
                }
            }
            else if ((change.ChangeKind != ChangeKind.Deleted
                && saveAction != SaveChangeAction.UpdateVersionOnly
                && !item.IsTombstone)
                || (change.ChangeKind == ChangeKind.Update
                    && saveAction == SaveChangeAction.Create
                    && item.IsTombstone == true
                )
            )
            {
                // Write branch: taken for any change that is not a delete, not version-only and
                // whose item is live, and also for an update sent as Create for an item this
                // replica had tombstoned, which brings the item back.
                object scheduleData = data.Schedule;
                // The tombstone is cleared up front because the item is about to get a row again.
                item.IsTombstone = false;
                using (OleDbConnection conn = new OleDbConnection(connectionString))
                {
                    conn.Open();
                    item.Hash = "TempHash";
                    item.MappedItem = true;

                    (item as ItemScheduleMetadata).ItemOldData = (CalendarItem)scheduleData;

                    // Create path. Inserts stop once existing items plus those added this session
                    // reach the phone limit. For example, with 95 existing, 5 added and a limit of
                    // 100, 95 + 5 >= 100 returns here, before any insert and before the request
                    // totals are updated.
                    if (saveAction == SaveChangeAction.Create)
                    {
                        if (PhonePrevItemCount + PhoneRealAddedCount >= PhoneMaxItemCount)
                            return;

                        // The current account is stamped on the new row, which keeps it within the
                        // SYNCACCOUNT filter used by later scans.
                        data.Schedule.SyncAccountName = _sCurrentAccount;
                        _sqlBuilder.InsertData(conn, ((CalendarItem)scheduleData).GetAdjustedItem(_dicItemMaxLengthInfo), _dataProvider, "");
                        try
                        {
                            // The new row's ID is taken as the table's highest ID right after the
                            // insert on this connection, which assumes the insert produced the
                            // largest ID.
                            string sqlString = string.Format("SELECT MAX(ID) AS ID FROM {0}", sTable);
                            OleDbCommand objCommand = new OleDbCommand(sqlString, conn);

                            OleDbDataReader phoneReader = objCommand.ExecuteReader();
                            if (phoneReader.Read())
                            {
                                string sID = phoneReader["ID"].ToString();
                                DebugPrint(string.Format("[Sync] New Schedule ID = {0}", sID));
                                item.InsertID = sID;
                                item.Suid = UnknownUri;
                                if (SupportLastModificationTime)
                                    item.LastWriteTimeUtc = data.Schedule.LastModificationTime;
                                else
                                    item.LastWriteTimeUtc = DateTime.Now;

                                if (calType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                                {
                                    phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Insert, (uint)int.Parse(sID)));
                                    _requestCount++;
                                }
                                else if (calType == CalendarEnumType.CALENDARTYPE_TODO)
                                {
                                    phoneActionBuffer2nd.Add(new PhoneActionArgs(PhoneActionType.Insert, (uint)int.Parse(sID)));
                                    _requestCount2nd++;
                                }
                                // The added count rises only when an ID was read back, which is
                                // the count the capacity check above uses.
                                PhoneRealAddedCount++;
                            }
                            phoneReader.Close();
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                        }
                    }
                    else
                    {
                        (scheduleData as CalendarItem).CalendarType = calType;
                        // Update path: when no existing row is found by the item's SUID and sync
                        // history is in a later sync, the data is inserted under that SUID;
                        // otherwise the existing row is updated in place.
                        bool isInserted = false;
                        CalendarItem oldItem = GetCalendarItem(item.Suid, CalendarEnumType.CALENDARTYPE_SCHEDULE);
                        if (oldItem == null && SupportSyncHistory && !IsFirstSyncHistory)
                        {
                            _sqlBuilder.InsertData(conn, ((CalendarItem)scheduleData).GetAdjustedItem(_dicItemMaxLengthInfo), _dataProvider, item.Suid);
                            isInserted = true;
                        }

                        if (!isInserted)
                        {
                            _sqlBuilder.UpdateData(conn, ((CalendarItem)scheduleData).GetAdjustedItem(_dicItemMaxLengthInfo), item.Suid, _dataProvider);
                        }

                        // As in the merge branch, the ID is read back by SUID to queue an Update
                        // action, and the Suid is then replaced with UnknownUri.
                        string sqlString = string.Format("SELECT ID FROM {0} where SUID = ?", sTable);
                        OleDbCommand objCommand = new OleDbCommand(sqlString, conn);
                        objCommand.Parameters.AddWithValue("@SUID", item.Suid);
                        try
                        {
                            OleDbDataReader phoneReader = objCommand.ExecuteReader();
                            if (phoneReader.Read())
                            {
                                string sID = phoneReader["ID"].ToString();
                                item.Suid = UnknownUri;
                                item.InsertID = sID;

                                if (SupportLastModificationTime)
                                    item.LastWriteTimeUtc = data.Schedule.LastModificationTime;
                                else
                                    item.LastWriteTimeUtc = DateTime.Now;

                                if (calType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                                {
                                    phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Update, (uint)int.Parse(sID)));
                                    _requestCount++;
                                }
                                else if (calType == CalendarEnumType.CALENDARTYPE_TODO)
                                {
                                    phoneActionBuffer2nd.Add(new PhoneActionArgs(PhoneActionType.Update, (uint)int.Parse(sID)));
                                    _requestCount2nd++;
                                }
                            }
                            phoneReader.Close();
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.Message);
                        }
                    }
                }
            }
            else if (item.IsTombstone)
            {
                // Delete branch for a locally tombstoned item. It runs only if the stored subject
                // or detail is non-empty. The row itself is not removed here; a Delete action for
                // its ID is queued instead.
                if (((ItemScheduleMetadata)item).Subject != string.Empty || ((ItemScheduleMetadata)item).Detail != string.Empty)
                {
                    CalendarItem itemCal = GetCalendarItem(item.Suid, CalendarEnumType.CALENDARTYPE_SCHEDULE);
                    using (OleDbConnection conn = new OleDbConnection(connectionString))
                    {
                        conn.Open();
                        //if delete syncaccount record -> not records -> delete..., then skip remove record...
                        var lastModTime = DateTime.Now;
                        item.LastWriteTimeUtc = lastModTime;
                        // If the row is already gone during a later history sync, the stored
                        // snapshot is reinserted under the old SUID so that an ID exists for the
                        // Delete action to refer to.
                        if (itemCal == null && SupportSyncHistory && !IsFirstSyncHistory)
                        {
                            var emItemOldData = ((ItemScheduleMetadata)item).ItemOldData;
                            _sqlBuilder.InsertData(conn, ((CalendarItem)emItemOldData).GetAdjustedItem(_dicItemMaxLengthInfo), _dataProvider, item.Suid);
                        }

                        string sqlString = string.Format("SELECT ID FROM {0} where SUID = ?", sTable);
                        OleDbCommand objCommand = new OleDbCommand(sqlString, conn);
                        objCommand.Parameters.AddWithValue("@SUID", item.Suid);

                        OleDbDataReader phoneReader = objCommand.ExecuteReader();
                        if (phoneReader.Read())
                        {
                            string sID = phoneReader["ID"].ToString();
                            if (calType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                            {
                                phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Delete, (uint)int.Parse(sID)));
                                _requestCount++;
                            }
                            else if (calType == CalendarEnumType.CALENDARTYPE_TODO)
                            {
                                phoneActionBuffer2nd.Add(new PhoneActionArgs(PhoneActionType.Delete, (uint)int.Parse(sID)));
                                _requestCount2nd++;
                            }
                        }
                        phoneReader.Close();
                    }
                }
            }

            // The running request counters only ever raise the totals, so TotalRequestCount and
            // TotalRequestCount2nd hold the highest count reached so far.
            DebugPrint(string.Format("[Sync] Request count = {0}", RequestCount));
            if (calType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
            {
                if (_requestCount > TotalRequestCount)
                    TotalRequestCount = _requestCount;
            }
            else if (calType == CalendarEnumType.CALENDARTYPE_TODO)
            {
                if (_requestCount2nd > TotalRequestCount2nd)
                    TotalRequestCount2nd = _requestCount2nd;
            }

            DebugPrint("Leave ApplyChangeData Function...");
        }

        /// <summary>
        /// Supplies the metadata the framework works with for an incoming change. An unknown item
        /// always gets a fresh entry filled from the transfer data without looking at the store. A
        /// known ID returns the stored entry unchanged, and an ID that is not stored gets a fresh
        /// entry, with only an empty subject when no data came with the change.
        /// </summary>
        public override void GetMetadataItem(ref ItemMetadata item, TransferMechanism data, ItemChange change)
        {
            TransferScheduleMechanism scheduleData = data as TransferScheduleMechanism;

            // ChangeKind is tested as a bit flag, so UnknownItem is seen even when it is combined
            // with other kinds.
            if ((change.ChangeKind & ChangeKind.UnknownItem) == ChangeKind.UnknownItem)
            {
                item = new ItemScheduleMetadata();

                ItemScheduleMetadata dataItem = item as ItemScheduleMetadata;
                dataItem.ItemId = change.ItemId;
                dataItem.Subject = scheduleData.Subject;
                dataItem.StartTime = scheduleData.StartTime;
                dataItem.EndTime = scheduleData.EndTime;
                dataItem.Detail = scheduleData.Detail;

                return;
            }

            if (metadataStore.TryGetItem(change.ItemId, out item) == false)
            {
                item = new ItemScheduleMetadata();

                ItemScheduleMetadata dataItem = item as ItemScheduleMetadata;
                item.ItemId = change.ItemId;

                if (data == null)
                {
                    dataItem.Subject = string.Empty;
                    return;
                }

                dataItem.Subject = scheduleData.Subject;
                dataItem.StartTime = scheduleData.StartTime;
                dataItem.EndTime = scheduleData.EndTime;
                dataItem.Detail = scheduleData.Detail;
            }
        }

        /// <summary>
        /// Matches an incoming first-sync item against stored items that look the same, using
        /// subject, times, detail, the all-day flag and the type's maximum subject and detail
        /// lengths. On a match, the incoming item takes over the stored item's SUID, timestamp,
        /// hash and snapshot and replaces it in the store. The returned state then says how the two
        /// differ; targetItem is always null.
        /// </summary>
        public override FirstSyncDuplicateState CheckDuplicate(ref ItemMetadata item, object sourceItem, out object targetItem)
        {
            ItemScheduleMetadata data = item as ItemScheduleMetadata;
            CalendarItem schData = sourceItem as CalendarItem;
            var calType = schData.CalendarType;

            targetItem = null;

            // Items already in the store are never treated as duplicates and fall through to
            // NoDuplicate.
            if (metadataStore.Has(data.ItemId) == false)
            {
                ItemMetadata duplicateItem;
                int iSmaller_Subject = 0;
                int iSmaller_Detail = 0;
                // Tasks and events have separate maximum lengths, chosen here for the duplicate
                // lookup.
                if (calType == CalendarEnumType.CALENDARTYPE_TODO)
                {
                    iSmaller_Subject = _iMaxLengthTaskSubject;
                    iSmaller_Detail = _iMaxLengthTaskDetail;
                }
                else
                {
                    iSmaller_Subject = _iMaxLengthSubject;
                    iSmaller_Detail = _iMaxLengthDetail;
                }

                if (metadataStore.TryGetDuplicateItem(data.Subject == null ? "" : data.Subject, data.StartTime, data.EndTime, data.Detail == null ? "" : data.Detail, schData.IsAllDay, calType, iSmaller_Subject, iSmaller_Detail, out duplicateItem))
                {
                    Dictionary<string, string> dictChanges = null;

                    // The difference is computed only when a stored snapshot exists; a null
                    // dictionary does not count as identical and goes on to the merge check.
                    if (schData != null && ((ItemScheduleMetadata)duplicateItem).ItemOldData != null)
                    {
                        dictChanges = PhonebookItem.GetDataDiff(((ItemScheduleMetadata)duplicateItem).ItemOldData.GetDataDictionary(true), schData.GetDataDictionary(true));
                    }

                    data.Suid = duplicateItem.Suid;
                    data.LastWriteTimeUtc = duplicateItem.LastWriteTimeUtc;
                    data.Hash = duplicateItem.Hash;
                    data.MappedItem = true;

                    data.ItemOldData = ((ItemScheduleMetadata)duplicateItem).ItemOldData;
                    // The duplicate entry is replaced by the incoming item, which now points at
                    // the same row through the copied SUID.
                    metadataStore.ChangeItemInfo(duplicateItem, data);

                    AddedCount++;
                    DebugPrint(string.Format("Merged {0} {1} {2} {3}", data.ItemId, data.Suid, data.ChangeVersion, data.Subject));

                    // Zero differing fields means both sides already hold the same data.
                    if (dictChanges != null && dictChanges.Count == 0)
                    {
                        return FirstSyncDuplicateState.TotallySame;
                    }
                    else
                    {
                        //Same Subject.
                        CalendarItem targetCalendarItem = GetCalendarItem(item.Suid, schData.CalendarType);
                        Dictionary<string, string> mergeItems = null;

                        // A null merge set means the source side has less data than the phone row
                        // (a conflict); a non-empty set can be merged, and an empty one needs no
                        // merge.
                        mergeItems = PhonebookItem.GetMergeItemSource2Target(schData.GetDataDictionary(true), targetCalendarItem.GetDataDictionary(true));

                        if (mergeItems == null)
                        {
                            //Source is less than target.
                            return FirstSyncDuplicateState.SameButConflict;
                        }
                        else
                        {
                            if (mergeItems.Count > 0)
                            {
                                return FirstSyncDuplicateState.SameCanMerge;
                            }
                            else
                            {
                                return FirstSyncDuplicateState.NoItemMerge;
                            }
                        }
                    }
                }
            }

            return FirstSyncDuplicateState.NoDuplicate;
        }

        /// <summary>
        /// Builds the change-detection hash for one row from selected columns, read from index 1
        /// onward so column 0 is never included. Columns are chosen by substring match on the name,
        /// and empty or "0" values are skipped. The kept values are joined with no separator, in
        /// column order, and passed to HashString.
        /// </summary>
        public override string GetHashString(OleDbDataReader myReader)
        {
            StringBuilder hashBuilder = new StringBuilder();
            StringBuilder debugBuilder = new StringBuilder();
            debugBuilder.Append("[sync test] ");

            for (int iIndex = 1; iIndex < myReader.FieldCount; iIndex++)
            {
                if (myReader.GetName(iIndex).Contains("SUBJECT")
                    || myReader.GetName(iIndex).Contains("DETAIL")
                    || myReader.GetName(iIndex).Contains("LOCATION")
                    || myReader.GetName(iIndex).Contains("START_DATE")
                    || myReader.GetName(iIndex).Contains("END_DATE")
                    || myReader.GetName(iIndex).Contains("ALARM_TYPE")
                    || myReader.GetName(iIndex).Contains("ALARM_TARGET_DATE")
                    || myReader.GetName(iIndex).Contains("ALARM_BEFORETARGET_VALUE")
                    || myReader.GetName(iIndex).Contains("ALARM_BEFORETARGET_TIME")
                    || myReader.GetName(iIndex).Contains("ALARM_BEFORETARGET_VALUE")
                    || myReader.GetName(iIndex).Contains("ALARM_VALUE")
                    || myReader.GetName(iIndex).Contains("ISALLDAY")
                    || myReader.GetName(iIndex).Contains("PRIORITY")
                    || myReader.GetName(iIndex).Contains("ALARM_TIME")
                    || myReader.GetName(iIndex).Contains("DONE_STATE")
                    || myReader.GetName(iIndex).Contains("RECURRENCE_TYPE")
                    || myReader.GetName(iIndex).Contains("RECURRENCE_EVERY")
                    || myReader.GetName(iIndex).Contains("RECURRENCE_FLAG")
                    || myReader.GetName(iIndex).Contains("RECURRENCE_EXPIRE_TYPE")
                    || myReader.GetName(iIndex).Contains("RECURRENCE_EXPIRE_VALUE")
                    || myReader.GetName(iIndex).Contains("RECURRENCE_EXPIRE_DATE")
                )
                {
                    // Skipping "0" means that a flag or number of 0 adds nothing to the hash; for
                    // example SUBJECT "Lunch", ISALLDAY 0 and PRIORITY 2 give the text "Lunch2".
                    if (!string.IsNullOrEmpty(myReader.GetValue(iIndex).ToString())
                        && myReader.GetValue(iIndex).ToString() != "0")
                    {

                        object value = null;

                        value = myReader.GetValue(iIndex);

                        // Date columns are rewritten in the universal sortable format (yyyy-MM-dd
                        // HH:mm:ssZ), so the same moment gives the same text whatever format the
                        // column returns; unparsable values are kept as they are.
                        if (myReader.GetName(iIndex).Contains("START_DATE")
                        || myReader.GetName(iIndex).Contains("END_DATE")
                        || myReader.GetName(iIndex).Contains("ALARM_TARGET_DATE")
                        || myReader.GetName(iIndex).Contains("RECURRENCE_EXPIRE_DATE")
                        )
                        {
                            DateTime dt = DateTime.MinValue;
                            if (DateTime.TryParse(value.ToString(), out dt))
                            {
                                value = dt.ToString("u");
                            }
                        }

                        // DETAIL is passed through SyncHelper.SimpleString and all spaces are
                        // removed, so edits that only change spacing do not alter the hash.
                        if (myReader.GetName(iIndex).Contains("DETAIL"))
                        {
                            value = SyncHelper.SimpleString(value.ToString()).Replace(" ", "");
                        }
                        
                        hashBuilder.Append(value);
                        debugBuilder.Append(string.Format("[{0}]:{1},", myReader.GetName(iIndex), myReader.GetValue(iIndex)));
                    }
                }
            }
            DebugPrint("[sync2-test]" + debugBuilder.ToString());
            DebugPrint("[sync2]" + hashBuilder.ToString());
            return HashString(hashBuilder.ToString());
        }
        #endregion

        #region private functions
        /// <summary>
        /// In-memory records are not hashed by this provider; the empty string is returned for
        /// every record.
        /// </summary>
        public override string GetHashString(CalleVex.Services.DeviceDataServiceImpl.MemDBRecord record)
        {
            return string.Empty;
        }

        private string GetCalendarTableName(CalendarEnumType calType)
        {
            if (calType == CalendarEnumType.CALENDARTYPE_TODO)
                return _mirrorDBTableNameTask;

            return _mirrorDBTableName;
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Shutdown order: the end-of-sync status is sent first. Event and task metadata are
        /// invalidated only when the sync was not cancelled. Then the providers are disposed,
        /// references dropped, the store closed after invalidation, and finally the queued phone
        /// actions cleared.
        /// </summary>
        public override void Dispose()
        {
            SendSetSyncStatusEnd();

            if (!IsSyncCancel)
            {
                InvalidateMetadata(false);
                if (_bIsSupportTask)
                {
                    InvalidateMetadata(true);
                }
            }

            if (_dataProvider != null)
            {
                _dataProvider.Dispose();
                _dataProvider = null;
            }
            if (_dataProvider2nd != null)
            {
                _dataProvider2nd.Dispose();
                _dataProvider2nd = null;
            }

            if (_sqlBuilder != null)
                _sqlBuilder = null;

            if (_actionHandler != null)
                _actionHandler = null;

            if (_deviceConnection != null)
                _deviceConnection = null;

            if (_deviceProfile != null)
                _deviceProfile = null;

            if (metadataStore != null)
            {
                metadataStore.CloseStore();
                metadataStore = null;
            }

            ClearPhoneActionBuffer();
        }
        #endregion
    }
}
