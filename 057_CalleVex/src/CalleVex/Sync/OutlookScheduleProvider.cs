/*
 * Keeps Outlook calendar appointments, and Outlook tasks when task support is enabled, in step
 * with a phone through Sync Framework item metadata. The constructor opens Outlook over COM and
 * resolves the calendar, deleted-items and task folders. On x86 it also attaches a security
 * manager to a second Outlook instance. On sync sequence 1, FindLocalChanges scans Outlook and
 * stamps new or modified items with one tick-count snapshot, then tombstones stored entries whose
 * Outlook item has disappeared. LoadChangeData and ApplyChangeData carry data in both directions:
 * GetCalendarItem/GetTaskItem turn Outlook items into CalendarItem snapshots, and
 * ApplyChangeDataSchedule/Task write phone data back into Outlook. CheckDuplicate pairs phone
 * items with existing entries during a first sync, and Dispose saves and closes the shared
 * metadata store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Diagnostics;
using Microsoft.Synchronization;
using Outlook = Microsoft.Office.Interop.Outlook;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Data;


namespace CalleVex.Sync
{
    /// <summary>
    /// Schedule-specific provider built on OutlookProvider; the metadata store, tick count,
    /// counters, folder handles and Outlook objects it uses are inherited fields that this class
    /// reads and writes.
    /// </summary>
    public class OutlookScheduleProvider : OutlookProvider
    {
        /// <summary>
        /// Lower bound of the phone's date window. IsDateOverflow widens it by one second; if it is
        /// never set, it stays at DateTime's default.
        /// </summary>
        public DateTime PhoneMinDate { get; set; }
        /// <summary>
        /// Upper bound of the phone's date window. IsDateOverflow extends it to the last second of
        /// its day.
        /// </summary>
        public DateTime PhoneMaxDate { get; set; }


        /// <summary>
        /// DESCRIPTION:	constructor
        /// </summary>
        /// <param></param>
        /// <returns></returns>
        public OutlookScheduleProvider(Guid replicaId, string folderPath, string knowledgeFilePath, string metadataFilePath, string tickCountFilePath, IDeviceConnection connection)
            : base(replicaId, folderPath, knowledgeFilePath, metadataFilePath, tickCountFilePath, connection)
        {
            // Tags this provider as handling appointment data.
            _syncDataType = SyncDataType.Appointment;

            DebugPrint("constructor 1");
            // Outlook 클래스를 초기화한다.
            try
            {
                // Starts Outlook through COM and opens the MAPI namespace; every later folder and
                // EntryID lookup goes through oNS.
                outlook = new Outlook.ApplicationClass();
                oNS = outlook.GetNamespace("MAPI");
            }
            catch (COMException c)
            {
                // Outlook이 설치되지 않은 경우 등에 발생하는 오류
                if (c.ErrorCode == -2146959355)
                {
                    // Each recognised COM error code is logged and rethrown as a plain Exception
                    // with a localized message, so callers see only that text and not the COM
                    // exception.
                    DebugPrint(c.ToString());
                    throw new Exception(CalleVex.Common.Resources.Res.SYN_CannotConnectOutlook);
                }
                else if (c.ErrorCode == -2147467259)
                {
                    DebugPrint(c.ToString());
                    throw new Exception(CalleVex.Common.Resources.Res.SYN_UnknownErrorAccessOutlook);
                }
                else if (c.ErrorCode == -2147024156)
                {
                    DebugPrint(c.ToString());
                    throw new Exception(CalleVex.Common.Resources.Res.SYN_KiesUACError);
                }
                // Any other COM error is reported with its code formatted as eight hex digits; for
                // example, an ErrorCode of -1 appears as 0xFFFFFFFF.
                DebugPrint(c.ToString());
                throw new Exception(CalleVex.Common.Resources.Res.SYN_ERR_CannotUse + " (" + CalleVex.Common.Resources.Res.SYN_ErrorCode + " :0x" + c.ErrorCode.ToString("X8") + ")");
            }
            catch (Exception e)
            {
                // Non-COM failures while starting Outlook are logged and replaced by a generic
                // cannot-use message.
                DebugPrint(e.ToString());
                throw new Exception(CalleVex.Common.Resources.Res.SYN_ERR_CannotUse);
            }

            DebugPrint("constructor 2");
            // Outlook의 기본 폴더를 얻어온다.
            try
            {
            // The three default folders are resolved once. oDeletedFolder lets FindAppointmentItem
            // and FindTaskItem treat items sitting in Deleted Items as absent. initialized becomes
            // true only when all three lookups succeed.
            oFolder = oNS.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderCalendar);
            oDeletedFolder = oNS.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderDeletedItems); // 지운편지함
            oTaskFolder = oNS.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderTasks); // 작업목록
            initialized = true;
            }
            catch (Exception e)
            {
                DebugPrint(e.Message);

                // If any folder lookup fails, construction stops with a folder-load message and
                // initialized is left false.
                throw new Exception(CalleVex.Common.Resources.Res.SYN_FailToLoadFolder);
            }
            DebugPrint("constructor 3");
            // A separate Outlook application object is created for the security manager to connect
            // to; Dispose drops this reference.
            outlookSm = new Microsoft.Office.Interop.Outlook.ApplicationClass();
            
            // The security manager is set up only when getOSVersion reports x86. Failures are
            // logged and swallowed, so construction still succeeds and _secManager may stay null.
            if (getOSVersion() == "x86")
            {
                try
                {
                    _secManager = new AddinExpress.Outlook.SecurityManager();

                    _secManager.ConnectTo(outlookSm);
                    // Disables object-model warnings on the connected instance; Dispose turns them
                    // back on before disposing the manager.
                    _secManager.DisableOOMWarnings = true;
                }
                catch (Exception e)
                {
                    DebugPrint(e.ToString());
                }
            }
            DebugPrint("_secManager.ConnectTo");
        }
        
        /// <summary>
        /// Only sequence 1 does any work. For every other sequence number schedules report no local
        /// changes and raise no progress events.
        /// </summary>
        protected override void FindLocalChanges(int iSequence)
        {
            
            if (iSequence == 1)
            {
                FindLocalChangesNormal(iSequence);
            }

        }
        // 일정은 1번 싱크에서만 수행함..
        /// <summary>
        /// FindLocalChangesNormal : 일정의 경우 로컬변경항목찾기를 수행하는 함수
        /// </summary>
        /// <param name="iSequence">int : 동기화 단계</param>
        /// <returns></returns>
        private void FindLocalChangesNormal(int iSequence)
        {
            // A single tick-count snapshot is taken, so every insert, update and tombstone found
            // in this pass gets the same version.
            ulong currentLocalTickCount = tickCount;
            // The progress total counts calendar items, plus task items when tasks are supported.
            // For example, 40 appointments and 10 tasks give 50, and task progress then starts
            // after 40.
            int iTotalCount = oFolder.Items.Count;


            if (_bIsSupportTask)
                iTotalCount += oTaskFolder.Items.Count;

            // 1. 일정 
            FindLocalChangesSchedule(iSequence, ref currentLocalTickCount, iTotalCount);

            // 2. 작업
            if(_bIsSupportTask)
                FindLocalChangesTask(iSequence, ref currentLocalTickCount, iTotalCount, oFolder.Items.Count);

            // Call FindLocalChageEvent
            ProgressEventArgs args = new ProgressEventArgs(iTotalCount, iTotalCount, iSequence);
            // Raises a completed-progress event for the scan stage before the deletion pass
            // begins.
            CallFindLocalChangeEvent(args);

            // 이전에 가지고 있는 항목 카운트
            int totalCount = 0;

            // Delete 
            List<ItemMetadata> lstChangeData = new List<ItemMetadata>();

            // Without a metadata store there is nothing to compare Outlook against, so the
            // deletion pass is skipped.
            if (metadataStore == null)
            {
                // 정상 저장이 되지 않았다.
                return;
            }

            // shallow copy..
            object targetItem;
            // Deletion pass: each stored entry's EntryID is looked up first in the calendar and
            // then in tasks. An entry found in neither place, including one now in Deleted Items,
            // that is not already a tombstone is marked deleted at the current tick.
            foreach (ItemScheduleMetadata item in metadataStore)
            {
                // Cancelling ends the pass early; tombstones collected so far are still written
                // after the loop.
                if (IsSyncCancel == true)
                    break;

                DebugPrint(String.Format("{0} {1} {2} {3}", item.ItemId, item.Suid, item.ChangeVersion, item.Subject));


                // 이전에 가지고 있는 목록을 순회하며, 지워진 항목이 있는지 확인한다.

                targetItem = FindAppointmentItem(item.Suid);
                if (targetItem == null)
                {
                    targetItem = FindTaskItem(item.Suid);
                }
                if (targetItem == null && !item.IsTombstone)
                {
                    // The change is gathered in lstChangeData and written after the loop, so the
                    // store is not modified while it is being enumerated.
                    item.IsTombstone = true;
                    item.ChangeVersion = new SyncVersion(0, currentLocalTickCount);

                    lstChangeData.Add(item);
                }
                totalCount++;

                // call FindLocalChangeEvent.
                args = new ProgressEventArgs(totalCount,
                    metadataStore.NumEntries, 10 + iSequence);
                // The deletion pass reports progress under stage 10 + iSequence (stage 11 for
                // sequence 1), separate from the scan stage.
                CallFindLocalChangeEvent(args);
            }

            // call FindLocalChangeEvent.
            args = new ProgressEventArgs(totalCount, totalCount, 10 + iSequence);
            // Closes the deletion stage, using the number of entries actually visited as both
            // count and total.
            CallFindLocalChangeEvent(args);

            // Delete Change를 메타데이터 저장소에 적용한다.
            foreach (ItemMetadata item in lstChangeData)
            {
                // Persists each newly tombstoned entry so the next sync reports it as a deletion.
                metadataStore.SetItemInfo(item);
            }
        }

        /// <summary>
        ///  FindLocalChangesManualMerge : 일정인 경우 수동 싱크인 경우에 수행하는 함수
        /// </summary>
        /// <param name="iSequence">int : 동기화 단계</param>
        /// <returns></returns>
        private void FindLocalChangesManualMerge(int iSequence)
        {
        }

        /// <summary>
        ///  FindLocalChangesInsert : 일정인 경우 
        /// </summary>
        /// <param name="iSequence">int : 동기화 단계</param>
        /// <param name="currentLocalTickCount">ulong : Tick Count </param>
        /// <param name="iTotalCount">int : 전체 갯수</param>
        /// <returns></returns>
        private void FindLocalChangesSchedule(int iSequence, ref ulong currentLocalTickCount, int iTotalCount)
        {
            /*
             * 매번 Outlook을 돌면서 확인을 하는 방식이다.
             * 조사에 많은 시간이 걸리긴 하나 안정적일 것 같음.
             */
            try
            {
                // 아이템들에 관한 루프
                int iIndex = 0;

                // Walks every entry in the calendar folder. Entries that are not appointments fail
                // the as-cast and are skipped without advancing progress.
                foreach (object obj in oFolder.Items)
                {
                    if (IsSyncCancel == true)
                        break;


                    Outlook.AppointmentItem c = null;

                    try
                    {
                        c = obj as Outlook.AppointmentItem;
                    }
                    catch (Exception)
                    {
                    }


                    if (c != null)
                    {

                        ItemMetadata item;
                        // 기존의 저장소에 이 아이템이 있는가 
                        // 즉, 업데이트된 항목인가
                        // 아니면 새로운 항목인가를 찾는 루틴
                        if (metadataStore.TryGetItemCalendar(c.EntryID, out item, CalendarEnumType.CALENDARTYPE_SCHEDULE) == false)
                        {
                            // create metadata
                            ItemScheduleMetadata meta = new ItemScheduleMetadata();
                            // A new appointment gets a fresh global id and a creation version at
                            // the current tick, stores its EntryID as Suid, and keeps a full
                            // CalendarItem snapshot in ItemOldData for later diffs and for
                            // choosing the folder on delete.
                            meta.Subject = c.Subject;
                            meta.StartTime = c.Start;
                            meta.EndTime = c.End;
                            try
                            {
                                // Reading Body is guarded; if it throws, Detail becomes empty
                                // instead of aborting the scan.
                                meta.Detail = c.Body;
                            }
                            catch
                            {
                                meta.Detail = string.Empty;
                            }
                            meta.IsTombstone = false;
                            meta.ItemId = new SyncId(new SyncGlobalId(0, Guid.NewGuid()));
                            meta.CreationVersion = new SyncVersion(0, currentLocalTickCount);
                            // ChangeVersion equal to CreationVersion is the pattern LoadChangeData
                            // checks for when it counts additions against the phone's item limit.
                            meta.ChangeVersion = meta.CreationVersion;
                            // Outlook's LastModificationTime is stored unchanged; later scans
                            // compare it for exact equality to detect edits.
                            meta.LastWriteTimeUtc = c.LastModificationTime;
                            meta.Suid = c.EntryID;
                            meta.ItemOldData = GetCalendarItem(c);

                            metadataStore.SetItemInfo(meta);
                        }
                        else
                        {
                            // compare modification time
                            // outlook, wm와는 다르게 delete시 n번째에 있던 항목을 지우면 최초에 조회한
                            // object collection에서 참조가 null인 object가 나온다. 
                            // 그런데 opl에서는 n번째 항목이 지워졌음도 불구하고 n+1항목에 있어야할 데이터를 불러온다.
                            // 그래서 삭제하는 도중에 outlok을 조회하려할 때 엑세스 불가 처리가 발생되면서
                            // delete sync 직후 첫 번째 sync에서 2개의 항목이 동기화 시도되고, 올바르게 동기화되지 않았음.
                            // 이를 방지하기 위해서 기존 항목이 남아 있고 변경됐음에도 수정되지 않은 효과를 주어
                            // mapping 작업만 하도록 유도함..
                            if (c.LastModificationTime != item.LastWriteTimeUtc
                                || (lstFirstCustomSyncSuid.Count > 0
                                    && lstFirstCustomSyncSuid.Exists(suid => suid == c.EntryID)))
                            {
                                // An existing entry is bumped when its modification time differs,
                                // or when its EntryID is listed in lstFirstCustomSyncSuid. Only
                                // ChangeVersion moves, so the creation version stays and
                                // LoadChangeData no longer counts the entry as an addition.
                                item.ChangeVersion = new SyncVersion(0, currentLocalTickCount);

                                item.LastWriteTimeUtc = c.LastModificationTime;
                                metadataStore.SetItemInfo(item);
                            }
                        }
                        
                        iIndex++;
                        // Progress counts appointments only, measured against the combined total
                        // computed by the caller.
                        ProgressEventArgs args = new ProgressEventArgs(iIndex,
                            iTotalCount, iSequence);
                        CallFindLocalChangeEvent(args);


                    }
                }

                System.Diagnostics.Trace.WriteLine("[sync2] FindLocalChanges(Insert, Update) Schedule end");
            }
            catch (Exception e)
            {
                // Any exception ends the calendar scan and is only logged. Entries already written
                // stay in the store, and the task scan and deletion pass still run.
                DebugPrint(e.ToString());
            }
        }

        private void FindLocalChangesTask(int iSequence, ref ulong currentLocalTickCount, int iTotalCount, int iScheduleCount)
        {
            /*
             * 매번 Outlook을 돌면서 확인을 하는 방식이다.
             * 조사에 많은 시간이 걸리긴 하나 안정적일 것 같음.
             */
            try
            {
                // 아이템들에 관한 루프
                int iIndex = 0;

                // Same insert/update logic as the calendar scan, applied to TaskItem entries and
                // looked up in the store with CALENDARTYPE_TODO.
                foreach (object obj in oTaskFolder.Items)
                {
                    if (IsSyncCancel == true)
                        break;


                    Outlook.TaskItem c = null;

                    c = obj as Outlook.TaskItem;

                    if (c != null)
                    {

                        ItemMetadata item;
                        // 기존의 저장소에 이 아이템이 있는가 
                        // 즉, 업데이트된 항목인가
                        // 아니면 새로운 항목인가를 찾는 루틴
                        if (metadataStore.TryGetItemCalendar(c.EntryID, out item, CalendarEnumType.CALENDARTYPE_TODO) == false)
                        {
                            // create metadata
                            ItemScheduleMetadata meta = new ItemScheduleMetadata();
                            meta.Subject = c.Subject;
                            // A task's StartDate and DueDate fill the start and end fields of the
                            // metadata.
                            meta.StartTime = c.StartDate;
                            meta.EndTime = c.DueDate;
                            try
                            {
                                meta.Detail = c.Body;
                            }
                            catch
                            {
                                meta.Detail = string.Empty;
                            }
                            meta.IsTombstone = false;
                            meta.ItemId = new SyncId(new SyncGlobalId(0, Guid.NewGuid()));
                            meta.CreationVersion = new SyncVersion(0, currentLocalTickCount);
                            meta.ChangeVersion = meta.CreationVersion;
                            meta.LastWriteTimeUtc = c.LastModificationTime;
                            meta.Suid = c.EntryID;
                            meta.ItemOldData = GetTaskItem(c);

                            metadataStore.SetItemInfo(meta);
                        }
                        else
                        {
                            // Same change rule as for appointments: a different modification time,
                            // or an EntryID listed in lstFirstCustomSyncSuid.
                            if (c.LastModificationTime != item.LastWriteTimeUtc
                                || (lstFirstCustomSyncSuid.Count > 0
                                    && lstFirstCustomSyncSuid.Exists(suid => suid == c.EntryID)))
                            {
                                item.ChangeVersion = new SyncVersion(0, currentLocalTickCount);
                                item.LastWriteTimeUtc = c.LastModificationTime;
                                metadataStore.SetItemInfo(item);
                            }
                        }

                        iIndex++;
                        // Task progress continues after the appointments. With 40 appointments,
                        // the third task reports 43 of the total.
                        ProgressEventArgs args = new ProgressEventArgs(iIndex + iScheduleCount,
                            iTotalCount, iSequence);
                        CallFindLocalChangeEvent(args);
                    }
                }

                System.Diagnostics.Trace.WriteLine("[sync2] FindLocalChanges(Insert, Update) Task end");
            }
            catch (Exception e)
            {
                // As with the calendar scan, an exception ends the task scan and is only logged.
                DebugPrint(e.ToString());
            }
        }

        /// <summary>
        /// Builds the phone-side snapshot of an appointment. It is used for new metadata,
        /// LoadChangeData, merge comparisons and the ItemOldData stored after each save.
        /// </summary>
        private CalendarItem GetCalendarItem(Outlook.AppointmentItem c)
        {
            CalendarItem data = new CalendarItem();
            data.CalendarType = CalendarEnumType.CALENDARTYPE_SCHEDULE;

            // Outlook's category string is reduced to a category index and stored as decimal text
            // in Type; that text also selects the alarm type below.
            data.Type = ((int)CategoryItem.GetCategoryIndex(c.Categories)).ToString();

            if (c.Subject != null)
                data.Subject = c.Subject;

            DateTime dummy = c.Start;
            data.StartTime = c.Start;
            dummy = c.End;
            data.EndTime = c.End;

            // All-day events end one minute earlier. Outlook's end of midnight on the following
            // day becomes 23:59 of the event's own day.
            if (c.AllDayEvent == true)
                data.EndTime = data.EndTime.AddMinutes(-1);


            // The end is clamped to the start, so the snapshot never has a negative duration.
            if (data.StartTime > data.EndTime)
                data.EndTime = data.StartTime;


            // Dates are always marked as solar.
            data.DateType = "Solar";

            string body = null;
            try
            {
                // If reading Body throws, Detail keeps whatever default CalendarItem gives it.
                body = c.Body;
            }
            catch (Exception)
            {
            }
            if (body != null)
                data.Detail = body;

            if (c.Location != null)
                data.Location = c.Location;

            // With a reminder set, SyncHelper converts Outlook's minutes-before-start into phone
            // alarm fields using the alarm type derived from Type. Without one, the alarm is set
            // to 0 minutes and "None".
            if(c.ReminderSet == true)
            {
                EnumProfileAlarmTimeType alarmType = GetScheduleAlarmType(data.Type);

                SyncHelper.ConvertOutlookAlarm2PhoneAlarm(c.Start, c.ReminderMinutesBeforeStart, data, alarmType);              
            }
            else
            {
                data.AlarmMinutes = 0;
                data.AlarmType = "None";
            }

            data.IsAllDay = c.AllDayEvent;

            data.Status = SyncHelper.ConvertStatusOutlook2Phone(c.BusyStatus);

            data.PriorityType = SyncHelper.ConvertImportanceOutlook2Phone(c.Importance);

            // GetRecurrencePattern is called only for recurring items. Non-recurring ones pass
            // null, and SyncHelper fills the recurrence fields in both cases.
            Outlook.RecurrencePattern rp = (c.IsRecurring) ? c.GetRecurrencePattern() : null;
            SyncHelper.ConvertRecurrenceOutlook2Phone(c.IsRecurring, rp, data);

            DateTime f = c.LastModificationTime;
            // The snapshot carries the same modification time the local scan compares against.
            data.LastModificationTime = c.LastModificationTime;

            return data;
        }

        /// <summary>
        /// Task counterpart of GetCalendarItem. StartDate and DueDate become start and end, with no
        /// all-day adjustment or location; completion state, sensitivity and raw category names are
        /// added.
        /// </summary>
        private CalendarItem GetTaskItem(Outlook.TaskItem c)
        {
            CalendarItem data = new CalendarItem();
            data.CalendarType = CalendarEnumType.CALENDARTYPE_TODO;

            data.Type = ((int)CategoryItem.GetCategoryIndex(c.Categories)).ToString();

            if (c.Subject != null)
                data.Subject = c.Subject;

            DateTime dummy = c.StartDate;
            data.StartTime = c.StartDate;
            dummy = c.DueDate;
            data.EndTime = c.DueDate;

            if (data.StartTime > data.EndTime)
                data.EndTime = data.StartTime;

            data.DateType = "Solar";

            string body = null;
            try
            {
                body = c.Body;
            }
            catch
            {
            }
            if (body != null)
                data.Detail = body;
            
            if (c.ReminderSet == true)
            {
                EnumProfileAlarmTimeType alarmType = GetScheduleAlarmType(data.Type);

                // Tasks hold an absolute ReminderTime, so the lead time is derived from it.
                // StartDate 10:00 with ReminderTime 09:30 gives 30 minutes. A reminder after the
                // start gives a negative lead, and fractional minutes are truncated by the int
                // cast.
                TimeSpan timeDiff = c.StartDate - c.ReminderTime;

                SyncHelper.ConvertOutlookAlarm2PhoneAlarm(c.StartDate, (int)timeDiff.TotalMinutes, data, alarmType);
            }
            else
            {
                data.AlarmMinutes = 0;
                data.AlarmType = "None";
            }

            // Outlook task status is mapped to the phone's done state, and sensitivity and
            // importance are mapped likewise.
            data.DoneState = SyncHelper.ConvertTaskStatusOutlook2Phone(c.Status);  

            data.Sensitivity = SyncHelper.ConvertSensitiveOutlook2Phone(c.Sensitivity);

            data.PriorityType = SyncHelper.ConvertImportanceOutlook2Phone(c.Importance);

            if( c.Categories != null)
                data.CategoryNames = c.Categories;

            Outlook.RecurrencePattern rp = (c.IsRecurring) ? c.GetRecurrencePattern() : null;
            SyncHelper.ConvertRecurrenceOutlook2Phone(c.IsRecurring, rp, data);

            DateTime f = c.LastModificationTime;
            data.LastModificationTime = c.LastModificationTime;

            return data;

        }

        // MK : 일정은 충돌이 처음 발생하지 않는 곳에서 충돌이 발생할 수 있어서 로딩단계 Override
        public override object LoadChangeData(LoadChangeContext context)
        {
            // 한 가지 더 확실하게 하려면 Silverlight과 진행갯수를 맞추어 가면서....

            if (context.ItemChange.ChangeKind == ChangeKind.Update
                && context.ItemChange.ChangeVersion.ReplicaKey == context.ItemChange.CreationVersion.ReplicaKey 
                && context.ItemChange.ChangeVersion.TickCount == context.ItemChange.CreationVersion.TickCount)
            {
                // An Update whose change version equals its creation version (same replica key and
                // tick) is counted as an addition. Once the phone's previous count plus additions
                // made here reaches PhoneMaxItemCount, the metadata is deleted and null is
                // returned, so the item is not sent. With 995 existing items and a limit of 1000,
                // the sixth such item is dropped.
                if ((PhonePrevItemCount + PhoneRealAddedCount) >= PhoneMaxItemCount)
                {
                    // 폰에서 지원할 수 없는 스케쥴 데이터라서 Skip함.
                    // Delete 하지 않을 경우 하단부에서 버전 차이가 발생하고...
                    // 짧은 순간이지만 올바른 동기화를 유지하기 어려움..즉 보험...

                    metadataStore.DeleteItem(context.ItemChange.ItemId);

                    return null;
                }

                // PhoneRealAddedCount grows only for additions that pass the limit check.
                PhoneRealAddedCount++;
            }

            DebugPrint("Enter LoadChangeData Function...");
           
            ItemMetadata item;
            // Metadata is fetched by the change's item id to get the Outlook EntryID (Suid) and
            // the summary fields sent with the data.
            metadataStore.TryGetItem(context.ItemChange.ItemId, out item);

            ItemScheduleMetadata change = item as ItemScheduleMetadata;
            
            // A tombstone has no Outlook item to load, so loading one is rejected with an
            // exception.
            if (item.IsTombstone)
            {
                // this will inadvertently happen when someone turns off the sync
                // session in the middle.
                throw new InvalidOperationException("Cannot load change data for a deleted item.");
            }
            TransferScheduleMechanism data = null;
            // The EntryID is tried against the calendar store first, then against the task store.
            object j = oNS.GetItemFromID(item.Suid, oFolder.StoreID);
            if (j == null)
                j = oNS.GetItemFromID(item.Suid, oTaskFolder.StoreID);
                
            // When Outlook returns an item, it is converted according to its actual type, and the
            // transfer object carries the fresh snapshot plus the summary fields from metadata.
            // The first successful load marks the entry as mapped and saves it. If neither lookup
            // returns an item, null is returned.
            if (j != null)
            {
                CalendarItem c = null;
                if (j is Outlook.AppointmentItem)
                {
                    Outlook.AppointmentItem appt = j as Outlook.AppointmentItem;
                    if (appt != null)
                        c = GetCalendarItem(appt);
                }
                else if (j is Outlook.TaskItem)
                {
                    Outlook.TaskItem task = j as Outlook.TaskItem;
                    if (task != null)
                        c = GetTaskItem(task);
                }
                data = new TransferScheduleMechanism(c, change.Subject, change.StartTime, change.EndTime, change.Detail);
                if (item.MappedItem == false)
                {
                    item.MappedItem = true;
                    metadataStore.SetItemInfo(item);
                }


                // The last stored snapshot travels with the data as OldSchedule, next to the
                // current one.
                data.OldSchedule = change.ItemOldData;
            }
           

            DebugPrint("Leave LoadChangeData Function...");

            return data;
        }

        /// <summary>
        /// Resolves an EntryID to an appointment in the calendar's store. It returns null when the
        /// lookup throws, when the item is not an appointment, or when the item sits in Deleted
        /// Items, so callers treat all three cases as absent.
        /// </summary>
        private Outlook.AppointmentItem FindAppointmentItem(string entryID)
        {

            object outlookItem;
            try
            {
                outlookItem = oNS.GetItemFromID(entryID, oFolder.StoreID);
            }
            catch (Exception e)
            {
                DebugPrint(e.Message);

                return null;
            }

            Outlook.AppointmentItem appt = null;
            try
            {
                // A hard cast is used, so an item of another type throws and ends in the null
                // return.
                appt = (Outlook.AppointmentItem)outlookItem;
            }
            catch
            {
                return null;
            }

            if (appt != null)
            {
                
                DebugPrint(string.Format("Name = {0},{1}", appt.Subject, appt.Start.ToString()));
                // if this item is hard-deleted
                if (oDeletedFolder.EntryID == ((Outlook.MAPIFolder)appt.Parent).EntryID)
                {
                    // ignore this item because we'll have to treat it as
                    // a delete item, not an update item.
                    return null;
                }
            }
            // Items whose parent folder is anything other than Deleted Items are returned as
            // found.
            return appt;
        }

        /// <summary>
        /// Task version of FindAppointmentItem. It searches the task folder's store and applies the
        /// same null cases for lookup failure, wrong type and Deleted Items.
        /// </summary>
        private Outlook.TaskItem FindTaskItem(string entryID)
        {

            object outlookItem;
            try
            {
                outlookItem = oNS.GetItemFromID(entryID, oTaskFolder.StoreID);
            }
            catch (Exception e)
            {
                DebugPrint(e.Message);

                return null;
            }

            Outlook.TaskItem task = null;
            try
            {
                // A hard cast is used, so a non-task item throws and ends in the null return.
                task = (Outlook.TaskItem)outlookItem;
            }
            catch
            {
                return null;
            }

            if (task != null)
            {

                DebugPrint(string.Format("Name = {0},{1}", task.Subject, task.StartDate.ToString()));
                // if this item is hard-deleted
                if (oDeletedFolder.EntryID == ((Outlook.MAPIFolder)task.Parent).EntryID)
                {
                    // ignore this item because we'll have to treat it as
                    // a delete item, not an update item.
                    return null;
                }
            }
            return task;
        }

        // ApplyChangeData : 일정 동기화 로직
        //
        // 조건에 대한 세부 고려사항은 라쿤 동기화 원리.pdf를 읽어 보시면 됩니다.
        //
        public override void ApplyChangeData(
            SaveChangeAction saveAction, ItemChange change,
            ItemMetadata item, SaveChangeContext saveChangeContext)
        {

            DebugPrint("Enter ApplyChangeData Function...");           

            // Phone-side data for this change. The method chooses a merge, a create/update, or a
            // delete branch based on saveAction, the change kind and the tombstone state.
            TransferScheduleMechanism data = saveChangeContext.ChangeData as TransferScheduleMechanism;

            // Every applied change leaves the metadata marked as mapped.
            item.MappedItem = true;

            // Merge branch: the Outlook item is looked up as an appointment, and as a task only if
            // that fails. The phone and Outlook dictionaries are diffed, but only an appointment
            // with a non-null diff is written and saved here.
            if (saveAction == SaveChangeAction.UpdateVersionAndMergeData)
            {
                //폰에서 새로 추가한 항목에 대한 아웃룩 적용
                Outlook.AppointmentItem schedulefound = FindAppointmentItem(item.Suid) as
                    Outlook.AppointmentItem;
                Outlook.TaskItem taskfound = null;

                if (schedulefound == null)
                    taskfound = FindTaskItem(item.Suid);

                // 아웃룩에서 실제로 아이템 찾음.
                //
                CalendarItem foundItem = null;
                if (schedulefound != null)
                    foundItem = GetCalendarItem(schedulefound);
                else
                    foundItem = GetTaskItem(taskfound);

                // Applies each differing field. Upper-case keys write the diff's string value
                // directly; mixed-case keys copy the typed field from data.Schedule.
                var diff = PhonebookItem.GetMergeItemSource2Target(
                    data.Schedule.GetDataDictionary(false), foundItem.GetDataDictionary(false));

                if (schedulefound != null && diff != null)
                {
                    foreach (var row in diff)
                    {
                        // 대문자는 모수기(아웃룩)에서 우세한 항목이고,
                        // 앞에 소문자는 종수기(폰)에서 우세한 항목이다.
                        if (row.Key == "SUBJECT") {
                            schedulefound.Subject = row.Value;
                        }
                        else if (row.Key == "DETAIL") {
                            schedulefound.Body = row.Value;
                        }
                        else if (row.Key == "LOCATION") {
                            schedulefound.Location = row.Value;
                        }
                        else if (row.Key == "START_DATE") {
                            // A date string that cannot be parsed sets the field to
                            // DateTime.MinValue.
                            schedulefound.Start = DateTime.TryParse(row.Value, out DateTime tdt) ? tdt : DateTime.MinValue;
                        }
                        else if (row.Key == "END_DATE") {
                            schedulefound.End = DateTime.TryParse(row.Value, out DateTime  tdt) ? tdt : DateTime.MinValue;
                        }
                        else if (row.Key == "ALARM_VALUE") {
                            // An empty alarm value becomes 0 minutes; a non-numeric value throws
                            // from int.Parse.
                            schedulefound.ReminderMinutesBeforeStart = (int.Parse(string.IsNullOrEmpty(row.Value.ToString()) ? "0" : row.Value.ToString()));
                        }

                        if (row.Key == "Subject") {
                            schedulefound.Subject = data.Schedule.Subject;
                        }
                        else if (row.Key == "Detail") {
                            schedulefound.Body = data.Schedule.Detail;
                        }
                        else if (row.Key == "Location") {
                            schedulefound.Location = data.Schedule.Location;
                        }
                        else if (row.Key == "StartTime") {
                            schedulefound.Start = data.Schedule.StartTime;
                        }
                        else if (row.Key == "EndTime") {
                            schedulefound.End = data.Schedule.EndTime;
                        }
                        else if (row.Key == "AlarmValue") {
                            EnumProfileAlarmTimeType alarmType = GetScheduleAlarmType(data.Schedule.Type);

                            // A negative converted alarm turns the reminder off. Zero or more sets
                            // it as minutes before the start.
                            int tmAlarm = SyncHelper.ConvertPhoneAlarm2OutlookAlarm(data.Schedule, alarmType);
                            if (tmAlarm >= 0)
                            {
                                schedulefound.ReminderSet = true;
                                schedulefound.ReminderMinutesBeforeStart = tmAlarm;
                            }
                            else
                            {
                                schedulefound.ReminderSet = false;
                            }
                        }
                        else if (row.Key == "Category") {
                            schedulefound.Categories = data.Schedule.Type;
                        }
                        else if (row.Key == "IsAllDay") {
                            schedulefound.AllDayEvent = data.Schedule.IsAllDay;
                        }
                        else if (row.Key == "Status") {
                            schedulefound.BusyStatus = SyncHelper.ConvertStatusPhone2Outlook(data.Schedule.Status);
                        }
                        else if (row.Key == "Sensitivity") {
                            schedulefound.Sensitivity = SyncHelper.ConvertSensitivePhone2Outlook(data.Schedule.Sensitivity);
                        }
                        else if (row.Key == "RecurrenceEvery"
                                || row.Key == "RecurrenceEveryDate"
                                || row.Key == "RecurrenceExpireDate"
                                || row.Key == "RecurrenceExpireType"
                                || row.Key == "RecurrenceExpireValue"
                                || row.Key == "RecurrenceFlag"
                                || row.Key == "RecurrenceStartDate"
                                || row.Key == "RecurrenceType"
                                || row.Key == "RecurrenceExpireType")
                        {
                            // Any recurrence key rewrites the whole pattern from data.Schedule,
                            // once for each matching key in the diff.
                            SyncHelper.ConvertRecurrencePhone2Outlook(data.Schedule, schedulefound);
                        }
                    }

                    // After saving, the stored snapshot is refreshed from the saved appointment
                    // and the addition is counted before returning.
                    schedulefound.Save();

                    (item as ItemScheduleMetadata).ItemOldData = GetCalendarItem(schedulefound);
                    AddedCount++;
                    return;
                }
            }
            else if ((change.ChangeKind != ChangeKind.Deleted &&
                saveAction != SaveChangeAction.UpdateVersionOnly && !item.IsTombstone) ||
                (change.ChangeKind == ChangeKind.Update && saveAction == SaveChangeAction.Create && item.IsTombstone))
            {
                // Create/update branch. It runs for a non-delete change that is not version-only
                // on a live item, or for an Update arriving as Create on a tombstoned item, which
                // revives it. The phone item's CalendarType picks the appointment or task writer.
                DebugPrint("Applying changes..");
                // Clearing the tombstone lets a revived entry be treated as live from here on.
                item.IsTombstone = false;

                CalendarItem updatedSchedule = data.Schedule;

                //日程Created or Modified... 
                if (updatedSchedule.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                {
                    // 日程
                    ApplyChangeDataSchedule(item, data, updatedSchedule);
                }
                else if (updatedSchedule.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
                {
                    // 作業
                    ApplyChangeDataTask(item, data, updatedSchedule);
                }

            }
            else if (item.IsTombstone)
            {
                //日程 Deleted...
                CalendarEnumType criteria = ((ItemScheduleMetadata)item).ItemOldData.CalendarType;
                // Delete branch: the type recorded in the stored snapshot decides whether the
                // calendar or the task folder is searched.
                Outlook.AppointmentItem found = null;
                Outlook.TaskItem foundTask = null;
                if (criteria == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                {
                    found = FindAppointmentItem(item.Suid) as Outlook.AppointmentItem;
                    if (found != null)
                    {
                        found.Delete();
                    }
                }
                else if (criteria == CalendarEnumType.CALENDARTYPE_TODO)
                {
                    foundTask = FindTaskItem(item.Suid) as Outlook.TaskItem;
                    if (foundTask != null)
                    {
                        foundTask.Delete();
                    }
                }
                // Counted as deleted whether or not an Outlook item was still there to delete.
                DeletedCount++;
            }

            DebugPrint("Leave ApplyChangeData Function...");
        }


        /// <summary>
        /// Writes a phone schedule into Outlook. It reuses the appointment when a snapshot exists
        /// and the EntryID still resolves; otherwise it creates a new one. Afterwards the metadata
        /// takes the saved item's modification time, EntryID and snapshot.
        /// </summary>
        private void ApplyChangeDataSchedule(ItemMetadata item, TransferScheduleMechanism data, CalendarItem updatedSchedule)
        {
            Outlook.AppointmentItem found = null;
            // Without ItemOldData no lookup is attempted, so a new appointment is created.
            if ((item as ItemScheduleMetadata).ItemOldData != null)
            {
                found = FindAppointmentItem(item.Suid) as Outlook.AppointmentItem;
            }

            if (found == null)
            {
                DebugPrint("Creating new Appointment..");

                //renew.
                found = (Outlook.AppointmentItem)outlook.CreateItem(
                    Outlook.OlItemType.olAppointmentItem);

                DebugPrint("Created new Appointment..");
                this.AddedCount++;
            }
            else
            {
                this.UpdatedCount++;
            }

            // The existing recurrence is cleared first; ConvertRecurrencePhone2Outlook later
            // rebuilds it from the phone data.
            found.ClearRecurrencePattern();

            // An empty subject takes the detail text as the subject. The detail is then copied
            // into Body only when the body is empty, so an existing Outlook body is kept.
            if (string.IsNullOrEmpty(updatedSchedule.Subject))
            {
                found.Subject = updatedSchedule.Detail;

                string sBody = string.Empty;
                try
                {
                    sBody = found.Body;
                }
                catch
                {
                }
                if (string.IsNullOrEmpty(sBody))
                {
                    found.Body = updatedSchedule.Detail;

                }
            }
            else
            {
                found.Subject = updatedSchedule.Subject;
                found.Body = updatedSchedule.Detail;
            }
            found.Start = updatedSchedule.StartTime;
            found.Location = updatedSchedule.Location;
            // An end earlier than the start is clamped: start 10:00 with end 09:00 saves an end of
            // 10:00.
            if (updatedSchedule.EndTime < updatedSchedule.StartTime)
            {
                found.End = updatedSchedule.StartTime;
            }
            else
            {
                found.End = updatedSchedule.EndTime;
            }

            // set alarm
            EnumProfileAlarmTimeType alarmType = GetScheduleAlarmType(data.Schedule.Type);
            // A negative result from the conversion disables the reminder; zero or more is used as
            // minutes before the start.
            int alarmMinute = SyncHelper.ConvertPhoneAlarm2OutlookAlarm(updatedSchedule, alarmType);
            if (alarmMinute >= 0)
            {
                found.ReminderSet = true;
                found.ReminderMinutesBeforeStart = alarmMinute;
            }
            else
            {
                found.ReminderSet = false;
            }

            // An empty Type means category 0; otherwise Type must parse as an integer, which is
            // turned back into an Outlook category string.
            int nType = (string.IsNullOrEmpty(updatedSchedule.Type)) ? 0 : int.Parse(updatedSchedule.Type);
            found.Categories = CategoryItem.GetCategoryString(
                (ScheduleEnumType)nType);

            found.AllDayEvent = updatedSchedule.IsAllDay;
            found.BusyStatus = SyncHelper.ConvertStatusPhone2Outlook(
                updatedSchedule.Status);

            found.Sensitivity = SyncHelper.ConvertSensitivePhone2Outlook(updatedSchedule.Sensitivity);

            // Recurrence
            SyncHelper.ConvertRecurrencePhone2Outlook(updatedSchedule, found);

            DebugPrint("Saving...");
            // A failed Save is only logged; the metadata is still updated from the in-memory item.
            try
            {
                found.Save();
            }
            catch (Exception e)
            {
                DebugPrint(e.Message);
            }
            DebugPrint("Save");
            item.LastWriteTimeUtc = found.LastModificationTime;
            DebugPrint("LastModificationTime");
            // Suid is taken from the item after saving; for a newly created appointment this
            // records its EntryID for the first time.
            item.Suid = found.EntryID;
            DebugPrint("EntryID");
            (item as ItemScheduleMetadata).ItemOldData = GetCalendarItem(found);
            DebugPrint("END");

        }

        /// <summary>
        /// Task counterpart of ApplyChangeDataSchedule. It uses the same reuse-or-create rule, sets
        /// DueDate and an absolute ReminderTime, and adds importance and completion.
        /// </summary>
        private void ApplyChangeDataTask(ItemMetadata item, TransferScheduleMechanism data, CalendarItem updatedSchedule)
        {
            Outlook.TaskItem found = null;
            if ((item as ItemScheduleMetadata).ItemOldData != null)
            {
                found = FindTaskItem(item.Suid);
            }

            if (found == null)
            {
                //renew.
                found = (Outlook.TaskItem)outlook.CreateItem(Outlook.OlItemType.olTaskItem);

                DebugPrint("Created new Task..");

                this.AddedCount++;
            }
            else
            {
                this.UpdatedCount++;
            }

            found.ClearRecurrencePattern();

            if (string.IsNullOrEmpty(updatedSchedule.Subject))
            {
                found.Subject = updatedSchedule.Detail;

                string sBody = string.Empty;
                try
                {
                    sBody = found.Body;
                }
                catch
                {
                }
                if (string.IsNullOrEmpty(sBody))
                {
                    found.Body = updatedSchedule.Detail;

                }
            }
            else
            {
                found.Subject = updatedSchedule.Subject;
                found.Body = updatedSchedule.Detail;
            }
            found.StartDate = updatedSchedule.StartTime;
            if (updatedSchedule.EndTime < updatedSchedule.StartTime)
            {
                found.DueDate = updatedSchedule.StartTime;
            }
            else
            {
                found.DueDate = updatedSchedule.EndTime;
            }

            // set alarm
            EnumProfileAlarmTimeType alarmType = GetScheduleAlarmType(data.Schedule.Type);
            int alarmMinute = SyncHelper.ConvertPhoneAlarm2OutlookAlarm(updatedSchedule, alarmType);
            // Here only int.MinValue disables the reminder. Any other value sets ReminderTime that
            // many minutes before StartDate: 15 gives StartDate minus 15 minutes, and -15 gives 15
            // minutes after it.
            if (alarmMinute != int.MinValue)
            {
                found.ReminderSet = true;
                found.ReminderTime = found.StartDate.AddMinutes(-alarmMinute);
            }
            else
            {
                found.ReminderSet = false;
            }

            int nType = (string.IsNullOrEmpty(updatedSchedule.Type)) ? 0 : int.Parse(updatedSchedule.Type);
            found.Categories = CategoryItem.GetCategoryString(
                (ScheduleEnumType)nType);

            found.Importance = SyncHelper.ConvertImportancePhone2Outlook(updatedSchedule.PriorityType);

            // Complete is set only for DoneState "Done"; any other value clears it.
            found.Complete = (updatedSchedule.DoneState == "Done") ? true : false;

            // Recurrence
            SyncHelper.ConvertRecurrencePhone2Outlook(updatedSchedule, found);

            DebugPrint("Saving...");
            try
            {
                // As with appointments, a failed task Save is only logged.
                found.Save();
            }
            catch (Exception e)
            {
                DebugPrint(e.Message);
            }
            DebugPrint("Save");
            item.LastWriteTimeUtc = found.LastModificationTime;
            DebugPrint("LastModificationTime");
            item.Suid = found.EntryID;
            DebugPrint("EntryID");
            (item as ItemScheduleMetadata).ItemOldData = GetTaskItem(found);
            DebugPrint("END");
        }

        /// <summary>
        /// GetMetadataItem : 폰에서 추가된 변경된 항목에 대한 메타 데이터적용
        /// </summary>
        /// <param name="item">(REF) ItemMetadata : 아이템</param>
        /// <param name="data">TransferMechanism : 동기화 적용파일</param>
        /// <param name="change">ItemChange : 아이템 변경사항</param>
        /// <returns></returns>
        public override void GetMetadataItem(ref ItemMetadata item,
            TransferMechanism data, ItemChange change)
        {
            // Builds metadata for an incoming phone change. An unknown item always gets fresh
            // metadata with the change's id and the transfer summary. A known id keeps its stored
            // metadata. An id missing from the store gets fresh metadata, holding only an empty
            // subject when no data was sent.
            TransferScheduleMechanism syncData = data as TransferScheduleMechanism;

            // ChangeKind is tested as a flag, so UnknownItem is detected even when it is combined
            // with other bits.
            if ((change.ChangeKind & ChangeKind.UnknownItem) == ChangeKind.UnknownItem)
            {
                item = new ItemScheduleMetadata();
                ItemScheduleMetadata scheduleMeta = item as ItemScheduleMetadata;
                scheduleMeta.ItemId = change.ItemId;
                scheduleMeta.Subject = syncData.Subject;
                scheduleMeta.StartTime = syncData.StartTime;
                scheduleMeta.EndTime = syncData.EndTime;
                scheduleMeta.Detail = syncData.Detail;
            }
            else if (!metadataStore.TryGetItem(change.ItemId, out item))
            {
                item = new ItemScheduleMetadata();
                ItemScheduleMetadata scheduleMeta = item as ItemScheduleMetadata;
                item.ItemId = change.ItemId;
                if (data == null)
                {
                    scheduleMeta.Subject = string.Empty;
                }
                else
                {
                    scheduleMeta.Subject = syncData.Subject;
                    scheduleMeta.StartTime = syncData.StartTime;
                    scheduleMeta.EndTime = syncData.EndTime;
                    scheduleMeta.Detail = syncData.Detail;
                }
            }
        }

        /// <summary>
        /// First-sync duplicate check for a phone item whose id is not yet stored. A stored entry
        /// matching subject, times, detail, all-day flag and type within the type's length limits
        /// is adopted, and the result tells whether it is identical, mergeable or conflicting.
        /// </summary>
        public override FirstSyncDuplicateState CheckDuplicate(ref ItemMetadata item, object sourceItem, out object targetItem)
        {
            ItemScheduleMetadata schedule = item as ItemScheduleMetadata;
            CalendarItem data = sourceItem as CalendarItem;
            CalendarEnumType oldType = data.CalendarType;

            targetItem = null;

            // 불확실함.
            if (!metadataStore.Has(schedule.ItemId))
            {
                ItemMetadata oldItem;
                int iMaxLength = 0, iMaxLengthDetail = 0;
                // Tasks and schedules pass their own subject and detail length limits to the
                // duplicate search.
                if (oldType == CalendarEnumType.CALENDARTYPE_TODO)
                {
                    iMaxLength = _iMaxLengthTaskSubject;
                    iMaxLengthDetail = _iMaxLengthTaskDetail;
                }
                else
                {
                    iMaxLength = _iMaxLengthSubject;
                    iMaxLengthDetail = _iMaxLengthDetail;

                }

                if (metadataStore.TryGetDuplicateItem(schedule.Subject, schedule.StartTime,
                    schedule.EndTime, schedule.Detail, data.IsAllDay,
                    oldType, iMaxLength, iMaxLengthDetail, out oldItem))
                {
                    Dictionary<string, string> diff = null;

                    // The diff against the stored snapshot is computed only when both sides exist.
                    // An empty diff later returns TotallySame; a null diff skips that test.
                    if (data != null && (oldItem as ItemScheduleMetadata).ItemOldData != null)
                        diff = PhonebookItem.GetDataDiff((oldItem as ItemScheduleMetadata).ItemOldData.GetDataDictionary(true), data.GetDataDictionary(true));

                    // hash 값은 FIrstSyncProvider에서 계산하는 것임
                    // 지금 metadata는 폰으로부터 넘어온 것임

                    schedule.Suid = oldItem.Suid;
                    // The phone item takes over the matched entry's EntryID, timestamp, hash and
                    // snapshot, then replaces that entry in the store, so the phone's id now
                    // refers to the existing Outlook item.
                    schedule.LastWriteTimeUtc = oldItem.LastWriteTimeUtc;
                    schedule.Hash = oldItem.Hash;
                    // 중복확인 도중에는 혹시나 폰이 보내준 id와 다른 것일수 있으므로 replace시킨다

                    schedule.MappedItem = true;

                    schedule.ItemOldData = (oldItem as ItemScheduleMetadata).ItemOldData;

                    metadataStore.ChangeItemInfo(oldItem, schedule);

                    // The matched item is counted as added.
                    AddedCount++;

                    DebugPrint(
                        string.Format("Merged {0} {1} {2} {3}", 
                        schedule.ItemId, schedule.Suid, schedule.ChangeVersion, schedule.Subject));

                    // If nothing differs, no Outlook read is needed. Otherwise the live Outlook
                    // item is read and merged: a null merge gives SameButConflict, a non-empty
                    // merge gives SameCanMerge, and an empty one gives NoItemMerge.
                    if (diff != null && diff.Count == 0)
                        return FirstSyncDuplicateState.TotallySame;

                    CalendarItem realItem = null;
                    Outlook.TaskItem tmpTask;
                    Outlook.AppointmentItem tmpSchedule;
                    if (oldType == CalendarEnumType.CALENDARTYPE_TODO)
                    {
                        // item and schedule are the same object, so item.Suid already holds the
                        // EntryID adopted above.
                        tmpTask = FindTaskItem(item.Suid);
                        realItem = GetTaskItem(tmpTask);
                    }
                    else
                    {
                        tmpSchedule = FindAppointmentItem(item.Suid);
                        realItem = GetCalendarItem(tmpSchedule);
                    }
                    // The caller receives the live Outlook snapshot through targetItem.
                    targetItem = realItem;

                    Dictionary<string, string> merge = null;
                    merge = PhonebookItem.GetMergeItemSource2Target(data.GetDataDictionary(true), realItem.GetDataDictionary(true));
                    
                    if (merge == null)
                        return FirstSyncDuplicateState.SameButConflict;

                    if (merge.Count > 0)
                        return FirstSyncDuplicateState.SameCanMerge;

                    
                    return FirstSyncDuplicateState.NoItemMerge;
                }
            }

            // NoDuplicate covers both an id already present in the store and a search that finds
            // no match.
            return FirstSyncDuplicateState.NoDuplicate;
        }

        /// <summary>
        /// IsDateOverflow : 일정의 Overflow에 대한 검사
        /// </summary>
        /// <param name="appt">Outlook::AppointmentItem : 스케쥴정보</param>
        /// <returns></returns>
        private bool IsDateOverflow(Outlook.AppointmentItem appt)
        {
            // Reports whether an appointment falls outside the phone's date window. That happens
            // when the start or the reminder time is before PhoneMinDate plus one second, or the
            // end is after the last second of PhoneMaxDate's day. If PhoneMaxDate is day D at
            // 00:00, the limit is D at 23:59:59.
            DateTime start = DateTime.MinValue;
            DateTime end = DateTime.MinValue;
            int iReminderMinute = 0;

            DateTime dummy = appt.Start;
            start = appt.Start;
            dummy = appt.End;
            end = appt.End;
            
            if(appt.ReminderSet == true)
            {
                iReminderMinute = appt.ReminderMinutesBeforeStart;
            }

            // Reminder time is the start minus the reminder minutes; with no reminder it equals
            // the start.
            DateTime day12Before = start.AddMinutes(-iReminderMinute);

            DateTime StartOF2000OldYear = PhoneMinDate.AddSeconds(1);
            DateTime mayStartOfNextYear = PhoneMaxDate.AddDays(1).AddSeconds(-1);

            DebugPrint(String.Format("MinDate :{0}, MaxDate : {1}", StartOF2000OldYear.ToString(), mayStartOfNextYear.ToString()));

            if (start < StartOF2000OldYear || day12Before < StartOF2000OldYear ||
                end > mayStartOfNextYear)
            {
                return true;
            }

            return false;
        }
                        
        /// <summary>
        /// Teardown order: re-enable warnings and dispose the security manager, drop the Outlook
        /// references, save the store unless sync was cancelled, dispose both data providers, then
        /// close and null the store.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                // This is wrapped in try because _secManager may be null when the x86 setup was
                // skipped or failed; the exception is only logged.
                _secManager.DisableOOMWarnings = false;
            }
            catch (Exception e)
            {
                DebugPrint(e.ToString());
            }
            if (_secManager != null)
            {
                _secManager.Dispose();
                _secManager = null;
            }
            
            DebugPrint("_secManager.Disconnect");

            // Both Outlook application references are set to null.
            if (outlookSm != null)
            {
                outlookSm = null;
            }

            if (outlook != null)
            {
                outlook = null;
            }

            // A cancelled sync skips the save, so changes recorded during the session are not
            // saved here before the store is closed.
            if (!IsSyncCancel)
                metadataStore.Save();

            if (this._dataProvider != null)
            {
                // Each data provider is disposed and nulled if present.
                _dataProvider.Dispose();
                _dataProvider = null;
            }

            if (this._dataProvider2nd != null)
            {
                _dataProvider2nd.Dispose();
                _dataProvider2nd = null;
            }

            if (this._deviceConnection != null)
            {
                _deviceConnection = null;
            }

            if (this._deviceProfile != null)
            {
                _deviceProfile = null;
            }


            if (metadataStore != null)
            {
                // The store is closed and nulled after the optional save.
                metadataStore.CloseStore();
                metadataStore = null;
            }
        }
    }
}
