/*
 * Keeps a replica of Outlook appointments or tasks in step with a phone. The constructor's isTask
 * flag picks which of the two kinds the instance handles, and it then never changes. The
 * constructor resolves the default folder and fills _listAllFolders. FindLocalChanges scans the
 * chosen folders and writes insert, update and tombstone records into metadataStore, all stamped
 * with _tickCount. For appointments it also caches converted CalendarItem objects in Dic_SyncData,
 * which LoadChangeData reads back to build the outgoing payload. ApplyChangeData, GetMetadataItem
 * and CheckDuplicate work the other way, writing phone data into Outlook by creating, merging,
 * moving or deleting items. Dispose saves and closes the metadata store at the end.
 */
using System;
using System.Collections.Generic;
using Microsoft.Synchronization;
using CalleVex.Sync;
using Microsoft.Office.Interop.Outlook;
using System.Globalization;
using ADODB;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using System.Collections;
using Category = Kies.Common.DeviceServiceLib.DeviceDataService.Data.CategoryItem;
using TaskItem = Microsoft.Office.Interop.Outlook.TaskItem;
using SYNC_DATASTORE = Kies.Common.DeviceServiceLib.Interface.DeviceDataService.SYNC_DATASTORE;
using Exception = System.Exception;
using Kies.Locale.Resources;
using System.Runtime.InteropServices;

namespace Kies.Plugin.SyncProviderLib
{
    #region OutlookScheduleProvider
    /// <summary>
    /// One provider class serves both appointments and tasks. Nearly every scan, lookup and apply
    /// path branches on _IsTask, so any new field must be handled in both the AppointmentItem and
    /// the TaskItem conversions.
    /// </summary>
    public class OutlookScheduleProvider : OutlookProvider
    {
        #region declaration
        /// <summary>
        /// Set once by the constructor. When true, the provider reads the Tasks default folder,
        /// enumerates task folders, and converts through GetTaskItem and FindTaskItem; otherwise it
        /// uses the calendar equivalents.
        /// </summary>
        protected bool _IsTask;

        /// <summary>
        /// Created by the first getAllEntryid_RC or getChangedItems_RC call. Later calls retarget
        /// it with SetFolderItem, so a single instance walks every folder in turn during
        /// FindLocalOnlyChangedItem.
        /// </summary>
        protected RedemptionControl _rc;

        /// <summary>
        /// When true, scans and tombstoning only consider items whose span overlaps the window from
        /// _dtRangeStart to _dtRangeEnd. It also turns off the fast change-only scan in
        /// FindLocalChanges.
        /// </summary>
        protected bool _rangeSync;

        /// <summary>
        /// Stays at today's midnight unless the constructor parses a start date while range sync is
        /// on.
        /// </summary>
        protected DateTime _dtRangeStart = DateTime.Today;

        /// <summary>
        /// The constructor moves this to the last second of the requested end day, so items on that
        /// day fall inside the window.
        /// </summary>
        protected DateTime _dtRangeEnd = DateTime.Today;

        /// <summary>
        /// Read only by getItemsTask when groups are supported. A task whose Categories string
        /// appears in this list is treated as changed even when its modification time is unchanged.
        /// </summary>
        protected List<string> _deleteGroupList = null;

        /// <summary>
        /// Collects suids that getChangedItems_RC recognised as birthday or anniversary entries.
        /// getChangedItems_RC_Sub checks this list so its second pass does not insert those items
        /// as new metadata.
        /// </summary>
        protected List<string> list_BirthdayAnniversary = null;

        /// <summary>
        /// Holds the Items collection of the folder that ApplyChangeDataCalendar last added a new
        /// appointment to.
        /// </summary>
        private Items _items = null;

        /// <summary>
        /// Lower date bound read by IsDateOverflow; one second is added to it before comparing.
        /// </summary>
        public DateTime PhoneMinDate
        {
            get;
            set;
        }

        /// <summary>
        /// Upper date bound read by IsDateOverflow, which extends it to the last second of that
        /// day.
        /// </summary>
        public DateTime PhoneMaxDate
        {
            get;
            set;
        }
        #endregion declaration

        /// <summary>
        /// Stores the folder choice and range settings, resolves the default folder, and then calls
        /// prepareProvider. Construction fails with CustomOutlookException when no folder can be
        /// loaded, so a provider object only exists with a non-empty folder list.
        /// </summary>
        public OutlookScheduleProvider(SYNC_DATASTORE datastore, Guid replicaId, string folderPath, string knowledgeFilePath,
                        string metadataFilePath, string tickCountFilePath, IDeviceConnection connection, bool allFolder, bool defaultFolder, bool selectedFolder,
                string selectedFolerPath, bool rangSync, string startDate, string endDate, bool isTask, ArrayList FolderList)
            : base(datastore, replicaId, folderPath, knowledgeFilePath, metadataFilePath, tickCountFilePath, connection)
        {
            this._IsTask = isTask;
            this._bAllFolders = allFolder;
            this._bSelectedFolder = selectedFolder;
            this._selectedFullFolderPath = selectedFolerPath;
            this._rangeSync = rangSync;
            // _folderList holds the keys of the user-selected folders. Scans and lookups compare
            // it against the keys of _listAllFolders, so both must use the same key format.
            this._folderList = FolderList;
            // Starts empty for every provider and is only filled during the fast change-only scan.
            this.list_BirthdayAnniversary = new List<string>();

            // The range is applied only when the flag is set and both strings are non-empty.
            // Otherwise both bounds stay at today, even if _rangeSync is true.
            if (_rangeSync && !(string.IsNullOrEmpty(startDate)) && !(string.IsNullOrEmpty(endDate)))
            {
                // DateTime.Parse uses the current culture and is outside the try block. Text that
                // cannot be parsed throws FormatException straight out of the constructor.
                this._dtRangeStart = DateTime.Parse(startDate);
                // Example: an end date parsed as midnight of day D becomes D plus one day minus
                // one second, i.e. D at 23:59:59, so the whole end day is included.
                this._dtRangeEnd = DateTime.Parse(endDate).AddDays(1).AddSeconds(-1);

                DebugPrint("Range Setting : True , Start : " + _dtRangeStart.ToShortDateString() + " , End : " + _dtRangeEnd.ToShortDateString(), SYNC_TYPE.Outlook_Schedule);
            }

            // Any failure to open the default Tasks or Calendar folder is logged and recorded as
            // FailToLoadFolder. It is then rethrown as a CustomOutlookException carrying only the
            // localized message, not the original exception.
            try
            {
                if (_IsTask)
                {
                    this._oDefaultFolder = _helper.GetNS().GetDefaultFolder(OlDefaultFolders.olFolderTasks);
                } else
                {
                    this._oDefaultFolder = _helper.GetNS().GetDefaultFolder(OlDefaultFolders.olFolderCalendar);
                }
            }
            catch (Exception e)
            {
                DebugPrint(e.Message, SYNC_TYPE.Outlook_Schedule);
                SetLastProcessMethodInfo("FailToLoadFolder");

                throw new CustomOutlookException(Res.MSG_SyncOutlookFolderLoadFail);
            }

            // Runs last because it reads _IsTask and _selectedFullFolderPath, both set above.
            prepareProvider();
        }

        /// <summary>
        /// Fills _listAllFolders with every folder holding the provider's item type, keyed by
        /// folder name. If a selected folder path was given, it also resolves _oSelectedFolder.
        /// Both failure cases throw the same localized folder-load exception that the constructor
        /// uses.
        /// </summary>
        protected override void prepareProvider()
        {
            if (_IsTask)
            {
                _helper.getFolderList(OlItemType.olTaskItem, this._listAllFolders);
            }
            else
            {
                _helper.getFolderList(OlItemType.olAppointmentItem, this._listAllFolders);
            }

            // An empty folder list aborts construction, so later code may assume at least one
            // folder entry.
            if (_listAllFolders.Count == 0)
            {
                SetLastProcessMethodInfo("FailToLoadFolder");
                throw new CustomOutlookException(Res.MSG_SyncOutlookFolderLoadFail);
            }

            if (this._listAllFolders.Count == 0)
            {
                SetLastProcessMethodInfo("FailToLoadFolder");
                throw new CustomOutlookException(Res.MSG_SyncOutlookFolderLoadFail);
            }

            // Select Folder
            if (!string.IsNullOrEmpty(this._selectedFullFolderPath))
            {
                // The selected path is resolved against the list just built. If nothing matches,
                // the error message shows the path the user picked.
                this._oSelectedFolder = _helper.getFolder(this._listAllFolders, this._selectedFullFolderPath);
                if (this._oSelectedFolder == null)
                {
                    SetLastProcessMethodInfo("FailToLoadFolder");
                    throw new CustomOutlookException(Res.MSG_SyncOutlookFolderLoadFail + "\n" + Res.MNU_SelectFolder + " : " + this._selectedFullFolderPath);
                }
            }

        }

        /// <summary>
        /// Dispatches the local scan by sequence. Sequence 1 is a fresh or existing replica and
        /// uses a full scan, or for calendars the recordset-based fast scan. Any other sequence
        /// only re-versions items queued in lstFirstCustomSyncSuid by earlier keep or duplicate
        /// handling.
        /// </summary>
        protected override void FindLocalChanges(int iSequence)
        {
            SetLastProcessMethodInfo("Begin : FindLocalChanges");

            // 1 : 초기화 또는 리셋 OR 기존 데이터 존재
            if (iSequence == 1)
            {
                // The fast path needs no range filter, an available recordset reader, and calendar
                // items. FindLocalOnlyChangedItem returns false only when the folder list is null
                // or an exception escapes. Any metadata it wrote before failing stays, and the
                // full scan then runs over the same items again.
                if (!_rangeSync && isUseRedemption() && !_IsTask)
                {
                    if (FindLocalOnlyChangedItem(iSequence) == false)
                    {
                        // 수정된 아이템이 없으면 기존의 방식으로 동기화 진행
                        FindLocalChangesNormal(iSequence);
                    }
                }
                else
                {
                    FindLocalChangesNormal(iSequence);
                }
            } // 2 : keep, duplication 등에 따른 기존 변경 존재
            else
            {
                // No folder enumeration happens here; only suids already listed in
                // lstFirstCustomSyncSuid get a new change version.
                FindLocalChangesManualMerge(iSequence);
            }
            SetLastProcessMethodInfo("End : FindLocalChanges");

        }

        /// <summary>
        /// Fast scan that visits only items changed since _lastSyncedDate. It first sums item
        /// counts for progress, then for each folder collects all suids and processes the changed
        /// rows. A second pass inserts suids still missing from metadata, and finally anything in
        /// metadata but absent from the collected suids is tombstoned. Returns true after a
        /// complete run, including when nothing changed.
        /// </summary>
        private bool FindLocalOnlyChangedItem(int iSequence)
        {
            DebugPrint("start FindLocalOnlyChangedItem==============================", SYNC_TYPE.Outlook_Schedule);
            SetLastProcessMethodInfo("Begin : FindLocalOnlyChangedItem");

            try
            {
                // 1. 타겟 폴더 전체 목록 가져오기
                int total = 0;
                int count = 0;

                // 2. metadata 목록 가져오기
                Dictionary<string, object> metaTables = metadataStore.GetTemporaryHashData();

                // 3. folder items 목록 가져오기
                List<string> entryidList = new List<string>();

                // 4. folder items 의 총합 확인
                if (this._bAllFolders)
                {
                    DebugPrint("<<< _bAllFolders=true =============================", SYNC_TYPE.Outlook_Schedule);

                    // A null folder list makes the method return false, so FindLocalChanges falls
                    // back to the full scan.
                    if (this._listAllFolders == null) return false;

                    foreach (KeyValuePair<string, MAPIFolder> folderInfo in this._listAllFolders)
                    {
                        MAPIFolder folder = folderInfo.Value;
                        total += folder.Items.Count;

                        DebugPrint(string.Format("foldername='{0}', folderitemcount='{1}'", folder.Name, folder.Items.Count), SYNC_TYPE.Outlook_Schedule);
                    }
                    DebugPrint(string.Format(">>> total='{0}' ==================", total), SYNC_TYPE.Outlook_Schedule);

                    // 5. folder 관련 
                    foreach (KeyValuePair<string, MAPIFolder> folderInfo in this._listAllFolders)
                    {
                        MAPIFolder folder = folderInfo.Value;
                        getAllEntryid_RC(folder, ref entryidList);
                        getChangedItems_RC(folder, ref metaTables, entryidList, total, ref count, iSequence);
                    }
                    // Runs once after all folders, so inserts are decided against the complete
                    // suid list.
                    getChangedItems_RC_Sub(ref metaTables, entryidList, total, ref count, iSequence);
                }
                else
                {
                    if (this._listAllFolders == null) return false;

                    foreach (KeyValuePair<string, MAPIFolder> folderInfo in this._listAllFolders)
                    {
                        // Only folders whose key is in the user's selection contribute to the
                        // total and to the suid list. Items in unselected folders are therefore
                        // missing from entryidList, and getDeletedItems tombstones any metadata
                        // entries that point at them.
                        if (_folderList.Contains(folderInfo.Key))
                        {
                            MAPIFolder folder = folderInfo.Value;
                            total += folder.Items.Count;

                            DebugPrint(string.Format("foldername='{0}', folderitemcount='{1}'", folder.Name, folder.Items.Count), SYNC_TYPE.Outlook_Contact);
                        }
                    }
                    DebugPrint(string.Format(">>> _bAllFolders=false, total='{0}' ==================", total), SYNC_TYPE.Outlook_Contact);

                    foreach (KeyValuePair<string, MAPIFolder> folderInfo in this._listAllFolders)
                    {
                        if (_folderList.Contains(folderInfo.Key))
                        {
                            MAPIFolder folder = folderInfo.Value;
                            getAllEntryid_RC(folder, ref entryidList);
                            getChangedItems_RC(folder, ref metaTables, entryidList, total, ref count, iSequence);
                        }
                    }
                    getChangedItems_RC_Sub(ref metaTables, entryidList, total, ref count, iSequence);
                }

                // 6. metadata 에는 존재하지만 folder 에 존재하지 않는 경우 (즉 삭제된 경우)
                this.getDeletedItems(metaTables, entryidList);

            }
            catch (Exception e)
            {
                DebugPrint(e.ToString(), SYNC_TYPE.common);
                return false;
            }

            DebugPrint("end FindLocalOnlyChangedItem==============================", SYNC_TYPE.Outlook_Schedule);
            return true;
        }

        /// <summary>
        /// Tombstones every schedule metadata entry whose suid is no longer in any scanned folder.
        /// Group entries and other metadata types are ignored. A null or empty table returns at
        /// once. Each lookup is a linear IList.Contains, so cost grows with metadata size times
        /// item count.
        /// </summary>
        private void getDeletedItems(Dictionary<string, object> metaTables, IList entryidList)
        {
            if (metaTables == null) return;
            if (metaTables.Count == 0) return;

            SetLastProcessMethodInfo("Begin : getDeletedItems");

            foreach (KeyValuePair<string, object> pair in metaTables)
            {
                if (pair.Value is ItemScheduleMetadata)
                {
                    // 실제본 데이터에 없을때
                    if (!entryidList.Contains(pair.Key))
                    {
                        // delete 처리
                        setDeleteMeta(pair.Key);
                    }
                }
            } // end of foreach
            SetLastProcessMethodInfo("End : getDeletedItems");
        }

        private void getAllEntryid_RC(MAPIFolder folder, ref List<string> entryidList)
        {
            // The shared reader is created lazily and then pointed at each folder in turn.
            if (_rc == null)
            {
                _rc = new RedemptionControl(folder.Items);
            }
            else
            {
                _rc.SetFolderItem(folder.Items);
            }

            // The as-cast yields null when GetAllEntryID returns another collection type; the
            // folder then adds nothing to entryidList.
            List<string> tempList = _rc.GetAllEntryID() as List<string>;
            if (tempList == null) return;

            string suid;
            foreach (string entryid in tempList)
            {
                // Raw entry ids are converted to the suid format used as metadata keys, so
                // comparisons with metaTables line up.
                suid = makeOL2SUID(entryid);
                entryidList.Add(suid);
            }
        }

        /// <summary>
        /// Walks the recordset of rows changed since _lastSyncedDate in one folder. Each
        /// non-birthday row is converted from the live appointment, cached in Dic_SyncData, and
        /// then inserted into or updated in metadata depending on whether its suid was in the
        /// snapshot. Per-row failures are logged and skipped. Progress counts only rows that
        /// complete.
        /// </summary>
        private void getChangedItems_RC(MAPIFolder folder, ref Dictionary<string, object> metaTables, IList entryidList, int total, ref int count, int iSequence)
        {
            if (metaTables == null) return;

            if (_rc == null)
            {
                _rc = new RedemptionControl(folder.Items);
            }
            else
            {
                _rc.SetFolderItem(folder.Items);
            }

            // The recordset is filtered by the last sync time, so unchanged items never reach this
            // loop; their metadata is left untouched.
            Recordset items = _rc.GetChangedRecordset(this._lastSyncedDate, Redemption_Type.Schedule);

            // Reminder 관련 Dictionary 설정 방법 수정..
            if (RedemptionScheduleParsing._dicAlarmProfile == null)
            {
                RedemptionScheduleParsing._dicAlarmProfile = this._dicAlarmProfile;
            }

            if (items != null)
            {
                // Every path through the loop body calls MoveNext, including the birthday skip and
                // the catch; a missed call would repeat the same row forever.
                while (!items.EOF)
                {
                    try
                    {
                        RedemptionScheduleParsing rp = new RedemptionScheduleParsing(items.Fields, null, this.SupportRecurrenceException, folder);
                        string suid = makeOL2SUID(rp.EntryID);

                        // 생일이면 Skip
                        if (rp.IsBirthdayOrAnniversary)
                        {
                            // Birthday suids are remembered so that getChangedItems_RC_Sub does
                            // not insert them later.
                            list_BirthdayAnniversary.Add(suid);
                            items.MoveNext();
                            continue;
                        }
                        DebugPrint("[JohnDoe] IsMemoExel255Char", SYNC_TYPE.Outlook_Schedule);
                        // FindAppointmentItem returns null for items in the deleted-items folder
                        // or outside the selected folders. GetCalendarItem then throws, and the
                        // catch below skips the row without counting it.
                        AppointmentItem schedule = FindAppointmentItem(suid);
                        CalendarItem calendar = this.GetCalendarItem(schedule);

                        if (this.SupportGroup == true)
                        {
                            // The group name comes from the folder being scanned, overriding
                            // whatever GetCalendarItem derived from the parent folder.
                            calendar.CalendarGroupName = this.GetFolderNameForGroup(folder);
                        }

                        Update_DicSyncData(suid, calendar);

                        // Decided against the snapshot taken at the start of the fast scan. A suid
                        // inserted earlier in this same pass still counts as absent here.
                        if (!metaTables.ContainsKey(suid))
                            setInsertMeta(suid, rp.Subject, rp.Start, rp.End, rp.LastModificationTime, rp.AllDayEvent, rp._Calendar);
                        else
                            setUpdateMeta(suid, rp.LastModificationTime);

                        items.MoveNext();

                        count++;
                        ProgressEventArgs e = new ProgressEventArgs(count, total, iSequence);
                        this.CallFindLocalChangeEvent(e);
                    }
                    catch (Exception e)
                    {
                        DebugPrint(e.ToString(), SYNC_TYPE.Outlook_Schedule);
                        items.MoveNext();
                        continue;
                    }
                } // end of while

            } // end of if

            // A (0, 0) progress event follows every folder, including folders with no changed
            // rows.
            ProgressEventArgs pgerr = new ProgressEventArgs(0, 0, iSequence);
            this.CallFindLocalChangeEvent(pgerr);
            return;
        }

        /// <summary>
        /// Second pass of the fast scan. It reloads metadata, then inserts every collected suid
        /// that still has no entry and is not a known birthday, converting from the live
        /// appointment. Progress uses phase id 10 + iSequence so listeners can tell this pass from
        /// the first, and count restarts from zero.
        /// </summary>
        private void getChangedItems_RC_Sub(ref Dictionary<string, object> metaTables, IList entryidList, int total, ref int count, int iSequence)
        {
            // metaTables is a ref parameter. Clearing and reassigning it replaces the caller's
            // dictionary, which getDeletedItems then uses.
            metaTables.Clear();
            metaTables = metadataStore.GetTemporaryHashData();
            count = 0;
            foreach (string suid in entryidList)
            {
                if (!metaTables.ContainsKey(suid) && !list_BirthdayAnniversary.Contains(suid))
                {
                    AppointmentItem task = this.FindAppointmentItem(suid);
                    // Suids whose appointment cannot be opened, or is filtered out by
                    // FindAppointmentItem, are skipped without a metadata entry.
                    if (task == null) continue;
                    CalendarItem calendar = this.GetCalendarItem(task);

                    if (this.SupportGroup == true)
                    {
                        calendar.CalendarGroupName = this.GetFolderNameForGroup((MAPIFolder)task.Parent);
                    }

                    // 생일이면 Skip
                    if (this.isBirthDayOrAnniversary(task))
                    {
                        continue;
                    }

                    // setInsertMeta can return without storing anything when range sync excludes
                    // the item. Update_DicSyncData below still caches the conversion either way.
                    setInsertMeta(suid, task.Subject, task.Start, task.End, task.LastModificationTime, task.AllDayEvent, calendar);
                    Update_DicSyncData(suid, calendar);

                    count++;
                    ProgressEventArgs e = new ProgressEventArgs(count, total, 10 + iSequence);
                    this.CallFindLocalChangeEvent(e);
                }

                // This (0, 0) event is raised once per suid in the list, whether or not it was
                // inserted.
                this.CallFindLocalChangeEvent(new ProgressEventArgs(0, 0, 10 + iSequence));
            } // end of foreach
        }

        /// <summary>
        /// Full scan used when the fast path is off or fails. Step 2 enumerates every item of the
        /// chosen folders through getItemsCalendar or getItemsTask to add or update metadata. Step
        /// 3 reports completion. Step 4 walks the metadata store and tombstones entries whose
        /// Outlook item can no longer be found. All changes use one tick so they share a version.
        /// </summary>
        private void FindLocalChangesNormal(int iSequence)
        {
            SetLastProcessMethodInfo("Begin : FindLocalChangesNormal");

            // Captured once; every insert, update and tombstone in this pass gets this tick as its
            // change version.
            ulong _tick = this._tickCount;
            string os = _helper.getOSVersion();
            string is64 = _helper.getOutlook2010Bitness();

            DebugPrint(string.Format("_sOutlookVersion={0}, _helper.getOSVersion()={1}, _lastSyncedDate={2}, _tickCount={3}", _sOutlookVersion, os, this._lastSyncedDate.ToString("yyyy-MM-dd HH:mm"), this._tickCount), SYNC_TYPE.Outlook_Schedule);
            // totalItem is summed before the item loops and is the denominator for every progress
            // event. _count is shared by reference across folders so progress keeps rising.
            int totalItem = 0, _count = 0;

            // 2. Finding Items
            if (this._bAllFolders)
            {
                // A null folder list returns before step 4, so no tombstones are produced on that
                // path.
                if (this._listAllFolders == null) return;
                foreach (KeyValuePair<string, MAPIFolder> folderInfo in this._listAllFolders)
                {
                    MAPIFolder folder = folderInfo.Value;
                    totalItem += folder.Items.Count;
                }

                foreach (KeyValuePair<string, MAPIFolder> folderInfo in this._listAllFolders)
                {
                    MAPIFolder folder = folderInfo.Value;
                    if (_IsTask)
                    {
                        getItemsTask(folder, _tick, totalItem, ref _count, iSequence);
                    } else
                    {
                        getItemsCalendar(folder, _tick, totalItem, ref _count, iSequence);
                    }
                }
            }
            else
            {
                // Without a folder selection only the default folder is scanned. The
                // selected-folder branch below is skipped.
                if (!this._bSelectedFolder && this._oDefaultFolder != null)
                {
                    totalItem += this._oDefaultFolder.Items.Count;

                    if (_IsTask)
                    {
                        getItemsTask(this._oDefaultFolder, _tick, totalItem, ref _count, iSequence);
                    }
                    else
                    {
                        getItemsCalendar(this._oDefaultFolder, _tick, totalItem, ref _count, iSequence);
                    }
                }

                if (this._bSelectedFolder)
                {
                    // Runs when either a single selected folder was resolved or a selection list
                    // exists. Only folders whose key is in _folderList are scanned, so a resolved
                    // _oSelectedFolder outside that list contributes nothing.
                    if (this._oSelectedFolder != null || _folderList.Count > 0)
                    {
                        foreach (KeyValuePair<string, MAPIFolder> folderInfo in this._listAllFolders)
                        {
                            if (_folderList.Contains(folderInfo.Key))
                            {
                                MAPIFolder folder = folderInfo.Value;
                                totalItem += folder.Items.Count;
                            }
                        }

                        foreach (KeyValuePair<string, MAPIFolder> folderInfo in this._listAllFolders)
                        {
                            if (_folderList.Contains(folderInfo.Key))
                            {
                                MAPIFolder folder = folderInfo.Value;
                                if (_IsTask)
                                {
                                    getItemsTask(folder, _tick, totalItem, ref _count, iSequence);
                                }
                                else
                                {
                                    getItemsCalendar(folder, _tick, totalItem, ref _count, iSequence);
                                }
                            }
                        }
                    }
                }
            }

            // 3. 결과 화면에 표시
            {
                // Sends totalItem of totalItem so the UI shows the add and update phase as
                // finished, even when cancellation stopped it early.
                ProgressEventArgs e = new ProgressEventArgs(totalItem, totalItem, iSequence);
                this.CallFindLocalChangeEvent(e);
            }

            // 4. 삭제된 아이템 찾아서 처리
            {
                // Tombstoned entries are collected first and written only after the enumeration of
                // metadataStore has finished.
                List<ItemMetadata> itemsToSave = new List<ItemMetadata>();
                {
                    int num_workDone = 0;
                    if (metadataStore == null) return;
                    foreach (ItemMetadata itemMetadata in metadataStore)
                    {
                        // Group records have no Outlook item behind them and must never be
                        // tombstoned by this loop.
                        if (itemMetadata is ItemScheduleGroupMetadata) continue;
                        ItemScheduleMetadata itemData = itemMetadata as ItemScheduleMetadata;

                        // Change filter folder
                        if (this._bSelectedFolder && SupportGroup && itemData != null && itemData.ItemOldData != null)
                        {
                            try
                            {
                                string groupName = itemData.ItemOldData.CalendarGroupName;
                                MAPIFolder folder = null;
                                if (!string.IsNullOrEmpty(groupName))
                                {
                                    // The return value is ignored. When the name only matches the
                                    // default folder's display name, GetMAPIFolderFromName returns
                                    // false but still sets folder, so that case passes the check.
                                    this.GetMAPIFolderFromName(groupName, out folder);
                                }
                                else
                                {
                                    folder = this._oDefaultFolder;
                                }

                                if (folder != null)
                                {
                                    if (!this._folderList.Contains(GetOutlookFolderName(folder.FullFolderPath)))
                                        continue;
                                }
                                else
                                    continue;
                            }
                            catch (Exception ex)
                            {
                                DebugPrint(ex.ToString(), SYNC_TYPE.Outlook_Schedule);
                                continue;
                            }

                        } // end of if

                        // Cancelling stops the walk, but tombstones already collected are still
                        // written below.
                        if (IsSyncCancel)
                        {
                            break;
                        }
                        DebugPrint(string.Format("{0} {1} {2} {3}",
                                        itemData.ItemId.ToString(), itemData.Suid, itemData.ChangeVersion.ToString(), itemData.Subject), SYNC_TYPE.Outlook_Schedule);
                        object schedule = null;
                        if (_IsTask)
                        {
                            schedule = this.FindTaskItem(itemData.Suid);
                        }
                        else
                        {
                            schedule = this.FindAppointmentItem(itemData.Suid);
                        }

                        // With range sync, entries whose span lies outside the window are left
                        // alone even if the Outlook item is gone. AlterEndTime takes the place of
                        // EndTime when it is set.
                        if (_rangeSync == true)
                        {
                            DateTime lastDt = DateTime.MinValue;

                            if (itemData.AlterEndTime == DateTime.MinValue)
                                lastDt = itemData.EndTime;
                            else
                                lastDt = itemData.AlterEndTime;

                            if (!SyncHelper.IsScheduleIncludeRange(this._dtRangeStart, this._dtRangeEnd, itemData.StartTime, lastDt))
                            {
                                continue;
                            }
                        }

                        // The Find methods also return null for items moved to the deleted-items
                        // folder or out of the selected folders, so those are tombstoned as well.
                        // Entries already tombstoned keep their version.
                        if (schedule == null && !itemData.IsTombstone)
                        {
                            itemData.IsTombstone = true;
                            itemData.ChangeVersion = new SyncVersion(0, _tick);
                            itemsToSave.Add(itemData);
                        }
                        num_workDone++;
                        // Progress in this phase is measured against the store's entry count,
                        // under phase id 10 + iSequence.
                        ProgressEventArgs e = new ProgressEventArgs(num_workDone, metadataStore.NumEntries, 10 + iSequence);
                        this.CallFindLocalChangeEvent(e);
                    }
                    {
                        ProgressEventArgs e = new ProgressEventArgs(num_workDone, num_workDone, 10 + iSequence);
                        this.CallFindLocalChangeEvent(e);
                    }

                    foreach (ItemMetadata item in itemsToSave)
                    {
                        metadataStore.SetItemInfo(item);
                    }
                }
            } // end of 4
            SetLastProcessMethodInfo("End : FindLocalChangesNormal");
        } // end of function

        /// <summary>
        /// Turns the escaped separators in a folder path back into characters, e.g.
        /// "Calendar%2FWork" becomes "Calendar/Work", so the result matches the keys stored in
        /// _folderList.
        /// </summary>
        private string GetOutlookFolderName(string source)
        {
            string temp = source.Replace("%5C", "\\").Replace("%2F", "/");
            return temp;
        }

        #region metadata change
        /// <summary>
        /// Builds a new metadata record for an Outlook item, with a fresh random item id and
        /// creation and change versions at the current tick. All-day end times are pulled back one
        /// minute: an all-day event ending at midnight after day D is stored as ending at D 23:59.
        /// With range sync, an out-of-range item returns before anything is stored.
        /// </summary>
        private void setInsertMeta(string suid, string Subject, DateTime StartTime, DateTime EndTime, DateTime lastModified, Boolean IsAllday, CalendarItem Calendar)
        {
            ItemScheduleMetadata metadata = new ItemScheduleMetadata();
            metadata.Subject = Subject;
            metadata.StartTime = StartTime;
            metadata.EndTime = EndTime;

            if (IsAllday) metadata.EndTime = metadata.EndTime.AddMinutes(-1);

            metadata.IsTombstone = false;
            metadata.ItemId = new SyncId(new SyncGlobalId(0, Guid.NewGuid()));
            metadata.CreationVersion = new SyncVersion(0, this._tickCount);
            metadata.ChangeVersion = metadata.CreationVersion;
            metadata.LastWriteTimeUtc = lastModified;
            metadata.Suid = suid;
            // ItemOldData keeps the full converted item. Later merges, duplicate checks and
            // deletes read it to learn the item's type and group.
            metadata.ItemOldData = Calendar;

            // Computed before the range test, because IsScheduleIncludeRange reads the converted
            // item.
            metadata.AlterEndTime = GetAlterEndTime(metadata.ItemOldData);

            if (_rangeSync && !SyncHelper.IsScheduleIncludeRange(this._dtRangeStart, this._dtRangeEnd, metadata.ItemOldData))
                return;

            metadataStore.SetItemInfo(metadata);

            SetLastProcessMethodInfo("End : setInsertMeta");
        }

        /// <summary>
        /// Re-versions an existing entry when its Outlook modification time differs from the stored
        /// one at one-second precision, or when the suid is queued in lstFirstCustomSyncSuid. An
        /// unknown suid is ignored.
        /// </summary>
        private void setUpdateMeta(string suid, DateTime lastModified)
        {
            ItemMetadata item = null;
            metadataStore.TryGetItem(suid, out item);
            if (item == null)
            {
                return;
            }

            DateTime destdt = item.LastWriteTimeUtc;
            // Both times are truncated to whole seconds. Example: stored 10:15:30.7 and Outlook
            // 10:15:30.2 both become 10:15:30, so no change is recorded unless the suid is queued.
            DateTime dtMetadata = new DateTime(destdt.Year, destdt.Month, destdt.Day, destdt.Hour, destdt.Minute, destdt.Second);
            dtMetadata = TimeZoneInfo.ConvertTimeBySystemTimeZoneId(dtMetadata, TimeZoneInfo.Local.Id);

            DebugPrint(string.Format("[setUpdateMeta] lastModified : {0} / dtMetadata : {1} /lstFirstCustomSyncSuid.Count : {2} / lstFirstCustomSyncSuid.Exists(item => item == suid) : {3}", lastModified.ToString(), dtMetadata.ToString(), lstFirstCustomSyncSuid.Count.ToString(), lstFirstCustomSyncSuid.Exists(id => id == suid).ToString()), SYNC_TYPE.Outlook_Schedule);

            DateTime lastModifiedTime = new DateTime(lastModified.Year, lastModified.Month, lastModified.Day, lastModified.Hour, lastModified.Minute, lastModified.Second);
            if (lastModifiedTime != dtMetadata || (lstFirstCustomSyncSuid.Count > 0 && lstFirstCustomSyncSuid.Exists(id => id == suid)))
            {
                item.ChangeVersion = new SyncVersion(0, this._tickCount);
                // The untruncated Outlook time is stored, so the next comparison starts from the
                // new value.
                item.LastWriteTimeUtc = lastModified;
                metadataStore.SetItemInfo(item);
            }
            SetLastProcessMethodInfo("End : setUpdateMeta");
        }

        /// <summary>
        /// Marks an existing entry deleted with a new change version. Unknown suids and entries
        /// already tombstoned are left unchanged, so repeated calls for the same suid write only
        /// once.
        /// </summary>
        private void setDeleteMeta(string suid)
        {
            ItemMetadata item = null;
            metadataStore.TryGetItem(suid, out item);
            if (item == null)
            {
                return;
            }
            if (item.IsTombstone)
            {
                return;
            }
            item.IsTombstone = true;

            item.ChangeVersion = new SyncVersion(0, this._tickCount);
            metadataStore.SetItemInfo(item);

            SetLastProcessMethodInfo("End : setDeleteMeta");
        }
        #endregion

        /// <summary>
        /// Handles sequences other than 1. Each suid queued in lstFirstCustomSyncSuid whose
        /// metadata and Outlook item both exist gets a new change version and the item's current
        /// modification time, so it is sent again. Suids without an Outlook item are skipped
        /// silently. The queue is emptied afterwards, so a second call does nothing.
        /// </summary>
        private void FindLocalChangesManualMerge(int iSequence)
        {
            ulong _tick = this._tickCount;
            {
                foreach (string suid in lstFirstCustomSyncSuid)
                {
                    SYNC_TYPE currentSyncType;
                    bool isFindInDB;
                    ItemMetadata itemData = null;
                    CalendarEnumType currentSchedule = CalendarEnumType.Schedule;
                    if (_IsTask)
                    {
                        // Both branches use the same calendar lookup; only the sync type and item
                        // kind differ.
                        isFindInDB = metadataStore.TryGetItemCalendar(suid, out itemData);
                        currentSyncType = SYNC_TYPE.Outlook_Todo;
                        currentSchedule = CalendarEnumType.Task;
                    }
                    else
                    {
                        isFindInDB = metadataStore.TryGetItemCalendar(suid, out itemData);
                        currentSyncType = SYNC_TYPE.Outlook_Schedule;
                        currentSchedule = CalendarEnumType.Schedule;
                    }

                    if (isFindInDB)
                    {
                        AppointmentItem schedule = null;
                        TaskItem task = null;
                        DateTime lastmodifytime = DateTime.Now;
                        if (currentSchedule == CalendarEnumType.Schedule)
                        {
                            schedule = this.FindAppointmentItem(suid);
                            // A missing Outlook item skips the suid without touching its metadata.
                            if (schedule == null) continue;
                            lastmodifytime = schedule.LastModificationTime;
                        }
                        else if (currentSchedule == CalendarEnumType.Task)
                        {
                            task = this.FindTaskItem(suid);
                            if (task == null) continue;
                            lastmodifytime = task.LastModificationTime;
                        }

                        itemData.ChangeVersion = new SyncVersion(0, _tick);
                        itemData.LastWriteTimeUtc = lastmodifytime;
                        metadataStore.SetItemInfo(itemData);
                    }

                } // end of foreach

                // Cleared after the loop, so skipped suids are dropped from the queue as well.
                lstFirstCustomSyncSuid.Clear();
            }
        } // end of function

        /// <summary>
        /// Reports whether the item carries the named MAPI property below. Any exception while
        /// reading it, typically an absent property, yields false; a successful read yields true
        /// whatever the value is.
        /// </summary>
        private bool isBirthDayOrAnniversary(AppointmentItem task)
        {
            string PR_BIRTHDAY_EVENT_ENTRYID = "http://schemas.microsoft.com/mapi/id/{00062008-0000-0000-C000-000000000046}/85840102";

            try
            {
                object value = task.PropertyAccessor.GetProperty(PR_BIRTHDAY_EVENT_ENTRYID);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        #region clear
        /// <summary>
        /// Full-scan worker for one calendar folder. New suids get metadata and a cache entry.
        /// Known suids are re-versioned only when Outlook's modification time is later than the
        /// stored one or the suid is queued in lstFirstCustomSyncSuid. Non-appointments and
        /// birthday entries are skipped without progress. Per-item errors are logged and skipped;
        /// an error in the enumeration itself ends this folder's scan.
        /// </summary>
        private void getItemsCalendar(MAPIFolder folder, ulong tickCount, int total, ref int count, int iSequence)
        {
            SetLastProcessMethodInfo("Begin : getItemsCalendar");

            try
            {
                // Changed, Added
                foreach (object item in folder.Items)
                {
                    if (IsSyncCancel)
                    {
                        break;
                    }

                    AppointmentItem schedule = null;
                    try
                    {
                        // The as-cast yields null for anything that is not an appointment, which
                        // the check below then skips.
                        schedule = item as AppointmentItem;
                    }
                    catch (Exception e)
                    {
                        DebugPrint(e.ToString(), SYNC_TYPE.Outlook_Schedule);
                    }

                    // 생일인 경우 성공으로 반환하나 전송하지 않고 넘어감.
                    if (schedule == null || isBirthDayOrAnniversary(schedule))
                    {
                        if (schedule != null)
                        {
                            if (!(string.IsNullOrEmpty(schedule.Subject)))
                            {
                                DebugPrint(schedule.Subject + " is Skipped, Because of Outlook Contact's Birthday or Aniversary.", SYNC_TYPE.Outlook_Schedule);
                            }
                            else
                            {
                                DebugPrint("One Scheule is Skipped, Because of Outlook Contact's Birthday or Aniversary.", SYNC_TYPE.Outlook_Schedule);
                            }
                        }
                        continue;
                    }

                    try
                    {
                        Predicate<string> IsDifferent = null;
                        ItemMetadata itemMetadata = null;
                        string suid = makeOL2SUID(schedule.EntryID);

                        // An item whose suid has no metadata entry is new to the replica.
                        if (!metadataStore.TryGetItemCalendar(suid, out itemMetadata))
                        {
                            ItemScheduleMetadata metadata = new ItemScheduleMetadata();
                            metadata.Subject = schedule.Subject;
                            metadata.StartTime = schedule.Start;
                            metadata.EndTime = schedule.End;

                            // Same one-minute pull-back as setInsertMeta, so all-day end times
                            // match whichever path created the entry.
                            if (schedule.AllDayEvent) metadata.EndTime = metadata.EndTime.AddMinutes(-1);

                            metadata.IsTombstone = false;
                            metadata.ItemId = new SyncId(new SyncGlobalId(0, Guid.NewGuid()));
                            metadata.CreationVersion = new SyncVersion(0, tickCount);
                            metadata.ChangeVersion = metadata.CreationVersion;
                            metadata.LastWriteTimeUtc = schedule.LastModificationTime;
                            metadata.Suid = suid;
                            metadata.ItemOldData = GetCalendarItem(schedule);
                            metadata.AlterEndTime = GetAlterEndTime(metadata.ItemOldData);

                            // Out-of-range items get no metadata and no cache entry. The continue
                            // also skips the progress count.
                            if (_rangeSync && !SyncHelper.IsScheduleIncludeRange(this._dtRangeStart, this._dtRangeEnd, metadata.ItemOldData))
                                continue; // skip

                            // Only items written here, or re-versioned below, are cached.
                            // LoadChangeData reads this cache when sending appointments.
                            Update_DicSyncData(suid, metadata.ItemOldData);
                            metadataStore.SetItemInfo(metadata);
                        }
                        else
                        {
                            string groupName = string.Empty;
                            string orgGroupName = string.Empty;

                            MAPIFolder folderOld = null;
                            // orgGroupName is the item's current folder expressed relative to the
                            // default calendar folder. It is copied into the stored old data only
                            // when the item is re-versioned below.
                            if (SupportGroup)
                            {
                                ItemScheduleMetadata scdInfo = itemMetadata as ItemScheduleMetadata;

                                if (scdInfo != null && scdInfo.ItemOldData != null)
                                    groupName = scdInfo.ItemOldData.CalendarGroupName;
                                folderOld = (MAPIFolder)schedule.Parent;

                                orgGroupName = GetNameFromFolder(folderOld, folderOld.FolderPath);
                            }

                            // A strict greater-than on full precision. Unlike setUpdateMeta, the
                            // times are not truncated, and a folder move alone does not trigger an
                            // update for appointments.
                            if (schedule.LastModificationTime > itemMetadata.LastWriteTimeUtc ||
                                (lstFirstCustomSyncSuid.Count > 0 && lstFirstCustomSyncSuid.Exists(IsDifferent = entry => entry == suid)))
                            {
                                itemMetadata.ChangeVersion = new SyncVersion(0, tickCount);
                                itemMetadata.LastWriteTimeUtc = schedule.LastModificationTime;

                                CalendarItem calendar = GetCalendarItem(schedule);

                                ((ItemScheduleMetadata)itemMetadata).AlterEndTime = GetAlterEndTime(calendar);

                                // The item has already been re-versioned in memory, but continue
                                // skips SetItemInfo, so the store keeps its old record.
                                if (_rangeSync && !SyncHelper.IsScheduleIncludeRange(this._dtRangeStart, this._dtRangeEnd, calendar))
                                    continue; // skip

                                if (SupportGroup)
                                {
                                    ItemScheduleMetadata scdInfo = itemMetadata as ItemScheduleMetadata;
                                    if (scdInfo != null && scdInfo.ItemOldData != null)
                                    {
                                        // Only the group name inside the existing ItemOldData is
                                        // updated; the rest of that snapshot keeps its earlier
                                        // values.
                                        scdInfo.ItemOldData.CalendarGroupName = orgGroupName;
                                    }
                                }
                                Update_DicSyncData(suid, calendar);

                                metadataStore.SetItemInfo(itemMetadata);
                            }
                        } // end of if else
                    }
                    catch (Exception e)
                    {
                        DebugPrint(e.ToString(), SYNC_TYPE.Outlook_Schedule);
                        continue;
                    }

                    // progress
                    count++;
                    ProgressEventArgs pg = new ProgressEventArgs(count, total, iSequence);
                    this.CallFindLocalChangeEvent(pg);
                }// end of foreach

                DebugPrint("FindLocalChanges(Insert, Update) Schedule end", SYNC_TYPE.Outlook_Schedule);
            }
            catch (Exception e)
            {
                DebugPrint(e.ToString(), SYNC_TYPE.Outlook_Schedule);
            }
            finally
            {
                SetLastProcessMethodInfo("End : getItemsCalendar");
            }
        } // end of function

        /// <summary>
        /// Full-scan worker for one task folder. Unlike the calendar version it has no birthday
        /// check and does not fill Dic_SyncData. With group support, a task is also re-versioned
        /// when its category is in _deleteGroupList or its folder-derived group differs from the
        /// stored one. Unchanged existing tasks still count toward progress.
        /// </summary>
        private void getItemsTask(MAPIFolder folder, ulong tickCount, int total, ref int count, int iSequence)
        {
            SetLastProcessMethodInfo("Begin : getItemsTask");

            try
            {
                // Changed, Added
                foreach (object item in folder.Items)
                {
                    if (IsSyncCancel)
                    {
                        break;
                    }

                    TaskItem task = null;
                    // Non-task items in the folder are skipped without counting progress.
                    task = item as TaskItem;
                    if (task != null)
                    {
                        string suid = makeOL2SUID(task.EntryID);
                        ItemMetadata itemMetadata = null;
                        if (!metadataStore.TryGetItemCalendar(suid, out itemMetadata))
                        {
                            try
                            {
                                ItemScheduleMetadata metadata = new ItemScheduleMetadata();
                                metadata.Subject = task.Subject;
                                // StartDate and DueDate are copied as Outlook reports them.
                                // ApplyChangeDataTask writes a far-future date for a phone task
                                // with no dates, and that value round-trips through here.
                                metadata.StartTime = task.StartDate;
                                metadata.EndTime = task.DueDate;
                                metadata.IsTombstone = false;
                                metadata.ItemId = new SyncId(new SyncGlobalId(0, Guid.NewGuid()));
                                metadata.CreationVersion = new SyncVersion(0, tickCount);
                                metadata.ChangeVersion = metadata.CreationVersion;
                                metadata.LastWriteTimeUtc = task.LastModificationTime;
                                metadata.Suid = suid;
                                metadata.ItemOldData = GetTaskItem(task);

                                metadata.AlterEndTime = GetAlterEndTime(metadata.ItemOldData);

                                // Out-of-range new tasks are not stored, and the continue also
                                // skips the progress count.
                                if (_rangeSync && !SyncHelper.IsScheduleIncludeRange(this._dtRangeStart, this._dtRangeEnd, metadata.ItemOldData))
                                    continue; // skip

                                metadataStore.SetItemInfo(metadata);
                            }
                            catch (Exception e)
                            {
                                DebugPrint(e.ToString(), SYNC_TYPE.Outlook_Schedule);
                                continue;
                            }
                        }
                        else
                        {
                            Predicate<string> IsDifferent = null;

                            string groupName = string.Empty;
                            string orgGroupName = string.Empty;

                            MAPIFolder folderOld = null;
                            if (SupportGroup)
                            {
                                ItemScheduleMetadata scdInfo = itemMetadata as ItemScheduleMetadata;

                                if (scdInfo != null && scdInfo.ItemOldData != null)
                                    groupName = scdInfo.ItemOldData.CalendarGroupName;
                                folderOld = (MAPIFolder)task.Parent;

                                orgGroupName = GetNameFromFolder(folderOld, folderOld.FolderPath);
                            }

                            if (task.LastModificationTime > itemMetadata.LastWriteTimeUtc ||
                                (lstFirstCustomSyncSuid.Count > 0 &&
                                 lstFirstCustomSyncSuid.Exists(IsDifferent = entry => entry == suid)) ||
                                 SupportGroup && (_deleteGroupList.Contains(task.Categories) || groupName != orgGroupName))
                            {
                                itemMetadata.ChangeVersion = new SyncVersion(0, tickCount);
                                itemMetadata.LastWriteTimeUtc = task.LastModificationTime;

                                CalendarItem calendar = GetTaskItem(task);

                                ((ItemScheduleMetadata)itemMetadata).AlterEndTime = GetAlterEndTime(calendar);

                                // As in the calendar path, an out-of-range task is versioned only
                                // in memory and not saved.
                                if (_rangeSync && !SyncHelper.IsScheduleIncludeRange(this._dtRangeStart, this._dtRangeEnd, calendar))
                                    continue; // skip

                                if (SupportGroup)
                                {
                                    ItemScheduleMetadata scdInfo = itemMetadata as ItemScheduleMetadata;
                                    if (scdInfo != null && scdInfo.ItemOldData != null)
                                    {
                                        scdInfo.ItemOldData.CalendarGroupName = orgGroupName;
                                    }
                                }

                                metadataStore.SetItemInfo(itemMetadata);
                            }
                        } // end of if else

                        // progress
                        count++;
                        ProgressEventArgs pg = new ProgressEventArgs(count, total, iSequence);
                        this.CallFindLocalChangeEvent(pg);
                    }
                } // end of foreach
                DebugPrint("FindLocalChanges(Insert, Update) Task end", SYNC_TYPE.Outlook_Schedule);
            }
            catch (Exception e)
            {
                DebugPrint(e.ToString(), SYNC_TYPE.Outlook_Schedule);
            }
            finally
            {
                SetLastProcessMethodInfo("End : getItemsTask");
            }
        } // end of function

        #endregion done

        #region convert item
        /// <summary>
        /// Copies the fields shared by a series and its modified occurrences into the phone model.
        /// The category string becomes a numeric type index, and all-day ends are pulled back one
        /// minute. The end is never earlier than the start, Body read failures leave Detail unset,
        /// and reminders are converted using the alarm profile for that type.
        /// </summary>
        private void GetCAlendarItemPublic(CalendarItem schedule, AppointmentItem appointment)
        {
            schedule.CalendarType = CalendarEnumType.Schedule;
            schedule.Type = ((int)Category.GetCategoryIndex(appointment.Categories)).ToString();

            if (appointment.Subject != null) schedule.Subject = appointment.Subject;
            if (appointment.Start != null) schedule.StartTime = appointment.Start;
            if (appointment.End != null) schedule.EndTime = appointment.End;
            if (appointment.AllDayEvent)
                schedule.EndTime = schedule.EndTime.AddMinutes(-1);

            // Example: a start of 10:00 with an end of 09:30 is stored as 10:00 to 10:00. An
            // all-day event whose start and end are the same midnight would otherwise end one
            // minute before it starts.
            if (schedule.StartTime > schedule.EndTime) schedule.EndTime = schedule.StartTime;

            schedule.DateType = "Solar";

            string strBody = null;
            try
            {
                strBody = appointment.Body;
            }
            catch (Exception) { }
            if (strBody != null) schedule.Detail = strBody;

            if (appointment.Location != null) schedule.Location = appointment.Location;

            // With no reminder, the phone alarm is set to none with zero minutes, so it does not
            // keep an earlier value.
            if (appointment.ReminderSet)
            {
                EnumProfileAlarmTimeType alarmType = GetScheduleAlarmType(schedule.Type);
                SyncHelper.ConvertOutlookAlarm2PhoneAlarm(appointment.Start, appointment.ReminderMinutesBeforeStart, schedule, alarmType);
            }
            else
            {
                schedule.AlarmMinutes = 0;
                schedule.AlarmType = "None";
            }

            schedule.IsAllDay = appointment.AllDayEvent;
            schedule.Status = SyncHelper.ConvertStatusOutlook2Phone(appointment.BusyStatus);
            schedule.Sensitivity = SyncHelper.ConvertSensitiveOutlook2Phone(appointment.Sensitivity);
            schedule.PriorityType = SyncHelper.ConvertImportanceOutlook2Phone(appointment.Importance);
        }

        /// <summary>
        /// Full conversion of an appointment, including recurrence and, when supported, its
        /// exception occurrences. ScanChanges, LoadChangeData, ApplyChangeData and CheckDuplicate
        /// all use it to compare or send Outlook state. The group name is set only when group
        /// support is on and the parent folder is in _listAllFolders.
        /// </summary>
        protected CalendarItem GetCalendarItem(AppointmentItem appointment)
        {
            SetLastProcessMethodInfo("Begin : GetCalendarItem");

            CalendarItem schedule = new CalendarItem();

            GetCAlendarItemPublic(schedule, appointment);

            // GetRecurrencePattern is called only for recurring items; the converter receives null
            // otherwise.
            RecurrencePattern recurrence = appointment.IsRecurring ? appointment.GetRecurrencePattern() : null;
            SyncHelper.ConvertRecurrenceOutlook2Phone(appointment.IsRecurring, recurrence, schedule);

            if (appointment.LastModificationTime != null)
                schedule.LastModificationTime = appointment.LastModificationTime;

            if (recurrence != null && SupportRecurrenceException)
            {
                if (recurrence.Exceptions.Count > 0)
                {
                    // UID is set only when the series has exceptions. The exception children copy
                    // it so the phone can tie them back to this series.
                    schedule.UID = appointment.EntryID;
                    schedule.ExType = RecurrenceExcptionType.None;

                    GetExceptionItem(schedule, recurrence.Exceptions);
                }
            }
            
            string groupName = string.Empty;
            // Group names come from matching the parent folder against _listAllFolders; a parent
            // not in the list yields an empty name, and CalendarGroupName is left unset.
            if (appointment != null && appointment.Parent != null && !string.IsNullOrEmpty(((MAPIFolder)appointment.Parent).Name))
            {
                groupName = GetFolderNameForGroup((MAPIFolder)appointment.Parent);
            }

            if (SupportGroup && !string.IsNullOrEmpty(groupName))
            {
                schedule.CalendarGroupName = groupName;
            }

            SetLastProcessMethodInfo("End : GetCalendarItem");
            return schedule;
        }

        /// <summary>
        /// Decodes escaped slashes and backslashes in a folder path. The Contains tests look at the
        /// original string, and each Replace is applied to the running result.
        /// </summary>
        private string GetValidFolderName(string folderPath)
        {
            string strPath = folderPath;

            if (folderPath.Contains("%2F")) strPath = strPath.Replace("%2F", "/");
            if (folderPath.Contains("%5C")) strPath = strPath.Replace("%5C", "\\");

            return strPath;
        }

        /// <summary>
        /// Expresses a folder relative to the default folder. The default folder itself yields its
        /// display name. A path containing the default path yields the remainder, e.g.
        /// "\\Store\\Calendar\\Work\\Team" under "\\Store\\Calendar" becomes "Work\\Team". Any
        /// other folder yields the decoded defaultString.
        /// </summary>
        protected string GetNameFromFolder(MAPIFolder folder, string defaultString)
        {
            string checkedFullPath = GetValidFolderName(folder.FolderPath);

            if (checkedFullPath.Equals(this._oDefaultFolder.FolderPath))
                return folder.Name;
            else if (checkedFullPath.Contains(this._oDefaultFolder.FolderPath))
                return checkedFullPath.Replace(this._oDefaultFolder.FolderPath + "\\", "");
            else
                return GetValidFolderName(defaultString);
        }

        /// <summary>
        /// Finds the list entry with the same FolderPath and names it with GetNameFromFolder, using
        /// the list key as the fallback. A folder not in _listAllFolders yields an empty string.
        /// </summary>
        protected string GetFolderNameForGroup(MAPIFolder folder)
        {
            foreach (KeyValuePair<string, MAPIFolder> item in this._listAllFolders)
            {
                if (folder.FolderPath == item.Value.FolderPath)
                    return GetNameFromFolder(item.Value, item.Key);
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the first non-empty token, e.g. "Work;Home" split on ";" gives "Work". When
        /// every character is a separator, no token remains and the original string is returned. A
        /// null input throws.
        /// </summary>
        public string MakeGroupNameFromCategory(string CurrValue, string[] separators)
        {
            string[] arr_basic;

            arr_basic = CurrValue.Split(separators, StringSplitOptions.RemoveEmptyEntries);

            if (arr_basic.Length > 0)
            {
                return arr_basic[0];
            }
            else
            {
                return CurrValue;
            }
        }

        /// <summary>
        /// Turns each Outlook exception of a series into a child CalendarItem. Deleted occurrences
        /// become Exception entries with type "0"; modified ones become Allocation entries with
        /// their own fields. For a moved occurrence, an extra Exception entry may be added at its
        /// new day, as traced below. Any failure stops the loop, keeping the children already
        /// added.
        /// </summary>
        private void GetExceptionItem(CalendarItem schedule, Microsoft.Office.Interop.Outlook.Exceptions exception)
        {
            try
            {
                foreach (Microsoft.Office.Interop.Outlook.Exception e in exception)
                {
                    CalendarItem item = new CalendarItem();

                    if (e.Deleted)
                    {
                        item.ExType = RecurrenceExcptionType.Exception;
                        item.CalendarType = CalendarEnumType.Schedule;
                        item.Type = "0";
                    }
                    else
                    {
                        item.ExType = RecurrenceExcptionType.Allocation;
                        AppointmentItem appointment = e.AppointmentItem;
                        this.GetCAlendarItemPublic(item, appointment);
                        // 일정변경시 Exception 오류 발생건,
                        // Start,End time 이 변경되었고, Orignal Time 의 Time 값이 다를때,
                        // item 의 List<CalendarItem> 의 , Exceptino 끝에 Extype = 1 인 값을 추가해준다. 
                        try
                        {
                            // Example: an occurrence of a 10:00 series on day D moved to day D+1
                            // at 14:00. The times differ, so newTime is D+1 at 10:00. No exception
                            // has that original date, so a deletion entry for D+1 10:00 is added,
                            // hiding the regular occurrence that day on the phone. Moving it
                            // within day D instead gives D 10:00, which matches its own
                            // OriginalDate, and nothing is added.
                            DateTime appEtime = appointment.Start;
                            DateTime newTime = DateTime.MinValue;
                            if (e.OriginalDate.Hour != appEtime.Hour || e.OriginalDate.Minute != appEtime.Minute)
                            {
                                newTime = new DateTime(appEtime.Year, appEtime.Month, appEtime.Day, e.OriginalDate.Hour, e.OriginalDate.Minute, appEtime.Second);
                            }
                            else
                            {
                                newTime = new DateTime(appEtime.Year, appEtime.Month, appEtime.Day, appEtime.Hour, appEtime.Minute, appEtime.Second);
                            }

                            // Stays true when no exception of the series has newTime as its
                            // original date; only then is the extra deletion entry added.
                            bool bFound = true;

                            foreach (Microsoft.Office.Interop.Outlook.Exception tmpExeption in exception)
                            {
                                if (tmpExeption.OriginalDate == newTime)
                                {
                                    bFound = false;
                                    break;
                                }

                            }

                            if (bFound == true)
                            {
                                CalendarItem tmpException = new CalendarItem();
                                tmpException.ExType = RecurrenceExcptionType.Exception;
                                tmpException.CalendarType = CalendarEnumType.Schedule;
                                tmpException.Type = "0";
                                tmpException.ExDate = newTime;
                                tmpException.UID = schedule.UID;
                                if (schedule.ExItems == null) schedule.ExItems = new List<CalendarItem>();
                                schedule.ExItems.Add(tmpException);
                            }
                        }
                        catch(Exception ex)
                        {
                            DebugPrint("[Outlook Bug Fix] " + ex.ToString(), SYNC_TYPE.Outlook_Schedule);
                        }
                    }

                    // For timed series, the exception date keeps the original day but takes the
                    // series start time. ApplyChangeDataCalendar uses the same day-plus-start-time
                    // form to find the occurrence again.
                    if (schedule.IsAllDay)
                    {
                        item.ExDate = e.OriginalDate;
                    }
                    else
                    {
                        item.ExDate = new DateTime(e.OriginalDate.Year, e.OriginalDate.Month, e.OriginalDate.Day, schedule.StartTime.Hour, schedule.StartTime.Minute, schedule.StartTime.Second);
                    }
                    item.UID = schedule.UID;
                    if (schedule.ExItems == null) schedule.ExItems = new List<CalendarItem>();
                    schedule.ExItems.Add(item);
                } // end of foreach        
            }
            catch (Exception e)
            {
                DebugPrint(e.ToString(), SYNC_TYPE.Outlook_Schedule);
            }
        }

        /// <summary>
        /// Converts a task into the phone model. Category becomes a type index and, separately,
        /// CategoryNames. Completion status, sensitivity, importance and recurrence are mapped, and
        /// the group comes from the parent folder when supported. Unlike appointments, there is no
        /// all-day adjustment and no handling of recurrence exceptions.
        /// </summary>
        protected CalendarItem GetTaskItem(TaskItem task)
        {
            SetLastProcessMethodInfo("Begin : GetTaskItem");

            CalendarItem schedule = new CalendarItem();

            schedule.CalendarType = CalendarEnumType.Task;
            schedule.Type = ((int)Category.GetCategoryIndex(task.Categories)).ToString();

            if (task.Subject != null) schedule.Subject = task.Subject;
            if (task.StartDate != null) schedule.StartTime = task.StartDate;
            if (task.DueDate != null) schedule.EndTime = task.DueDate;

            schedule.DateType = "Solar";

            string memo = null;
            try
            {
                memo = task.Body;
            }
            catch { }

            if (memo != null) schedule.Detail = memo;

            if (task.ReminderSet)
            {
                EnumProfileAlarmTimeType alarmType = GetScheduleAlarmType(schedule.Type);
                // Reminder lead time is derived from two dates, e.g. a 09:00 start with an 08:30
                // reminder gives 30 minutes. A reminder after the start gives a negative value.
                TimeSpan ts = task.StartDate - task.ReminderTime;
                SyncHelper.ConvertOutlookAlarm2PhoneAlarm(task.StartDate, (int)ts.TotalMinutes, schedule, alarmType);
            }
            else
            {
                schedule.AlarmMinutes = 0;
                schedule.AlarmType = "None";
            }

            schedule.DoneState = SyncHelper.ConvertTaskStatusOutlook2Phone(task.Status);
            schedule.Sensitivity = SyncHelper.ConvertSensitiveOutlook2Phone(task.Sensitivity);
            schedule.PriorityType = SyncHelper.ConvertImportanceOutlook2Phone(task.Importance);

            if (task.Categories != null)
                schedule.CategoryNames = task.Categories;

            RecurrencePattern recurrence = task.IsRecurring ? task.GetRecurrencePattern() : null;
            SyncHelper.ConvertRecurrenceOutlook2Phone(task.IsRecurring, recurrence, schedule);

            if (task.LastModificationTime != null)
                schedule.LastModificationTime = task.LastModificationTime;

            string groupName = string.Empty;
            if (task != null && task.Parent != null &&
                !string.IsNullOrEmpty(((MAPIFolder)task.Parent).Name))
            {
                groupName = GetFolderNameForGroup((MAPIFolder)task.Parent);
            }
            if (SupportGroup && !string.IsNullOrEmpty(groupName))
            {
                schedule.CalendarGroupName = groupName;
            }
            SetLastProcessMethodInfo("End : GetTaskItem");
            return schedule;
        }
        #endregion convert item

        #region Load/Apply/Get Data
        /// <summary>
        /// Builds the payload sent to the phone for one changed item. Appointments are taken from
        /// the Dic_SyncData cache filled during the scan; tasks are converted from the live Outlook
        /// item and also carry the previously stored version. Returns null when the phone is full,
        /// the cache has no entry, or the task cannot be found; throws for tombstones.
        /// </summary>
        public override object LoadChangeData(LoadChangeContext context)
        {
            SetLastProcessMethodInfo("Begin : LoadChangeData");

            // Equal creation and change versions mark an item never changed since it was created.
            // Sending it adds an item to the phone, so it counts against capacity.
            if (context.ItemChange.ChangeKind == ChangeKind.Update &&
                context.ItemChange.ChangeVersion.ReplicaKey == context.ItemChange.CreationVersion.ReplicaKey &&
                context.ItemChange.ChangeVersion.TickCount == context.ItemChange.CreationVersion.TickCount)
            {
                // Example: 990 items already on the phone, 10 added this session and a limit of
                // 1000 gives 1000 ≥ 1000. The item's metadata is deleted and nothing is sent, so
                // it is treated as new again on a later sync.
                if (this.PhonePrevItemCount + this.PhoneRealAddedCount >= this.PhoneMaxItemCount)
                {
                    metadataStore.DeleteItem(context.ItemChange.ItemId);
                    return null;
                }

                this.PhoneRealAddedCount += 1;
            }

            DebugPrint("Enter LoadChangeData Function...", SYNC_TYPE.Outlook_Schedule);

            ItemMetadata itemMetaData = null;
            metadataStore.TryGetItem(context.ItemChange.ItemId, out itemMetaData);

            ItemScheduleMetadata itemData = itemMetaData as ItemScheduleMetadata;

            if (itemMetaData.IsTombstone)
            {
                throw new InvalidOperationException("Cannot load change data for a deleted item.");
            }

            TransferScheduleMechanism retData = null;

            // Appointments rely on the cache. An appointment not converted during this session's
            // scan has no entry, and retData stays null.
            if (!_IsTask)
            {                
                object value = null;
                if (Dic_SyncData.TryGetValue(itemMetaData.Suid, out value))
                {
                    CalendarItem item = value as CalendarItem;
                    if (item != null)
                    {
                        retData = new TransferScheduleMechanism(item, itemData.Subject, itemData.StartTime, itemData.EndTime, itemData.AlterEndTime);
                    }
                }
            } // end of if
            else
            {
                // Apply 과정에서 Add 된 아이템의 경우 타입 구분이 안돼, 이를 사용하니 Memory Issue 때문에, 별도 방식으로 처리
                object value = null;
                if (_IsTask)
                    value = this.FindTaskItem(itemMetaData.Suid);
                else
                    value = this.FindAppointmentItem(itemMetaData.Suid);

                if (value != null)
                {
                    CalendarItem calendar = null;
                    if (value is AppointmentItem)
                    {
                        AppointmentItem appointment = value as AppointmentItem;
                        if (appointment != null)
                        {
                            calendar = this.GetCalendarItem(appointment);
                        }
                    }
                    else if (value is TaskItem)
                    {
                        TaskItem task = value as TaskItem;
                        if (task != null)
                        {
                            calendar = this.GetTaskItem(task);
                        }
                    }

                    // If the found object is neither kind, calendar stays null and the payload
                    // carries no item data.
                    retData = new TransferScheduleMechanism(calendar, itemData.Subject, itemData.StartTime, itemData.EndTime, itemData.AlterEndTime);
                    retData.OldSchedule = itemData.ItemOldData;
                }
            } // end of if

            DebugPrint("Leave LoadChangeData Function...", SYNC_TYPE.Outlook_Schedule);

            SetLastProcessMethodInfo("End : LoadChangeData");
            return retData;
        }

        /// <summary>
        /// Resolves a suid to a live appointment through the namespace's GetItemFromID. Returns
        /// null when the suid cannot be split, the lookup throws, or the object is not an
        /// appointment. It also returns null when the item sits in the deleted-items folder or a
        /// direct subfolder of it, compared by display name. Without group support, in
        /// selected-folder mode, it additionally returns null for items outside the selected
        /// folders. Scans treat every null as "gone".
        /// </summary>
        protected AppointmentItem FindAppointmentItem(string suid)
        {
            object eventObj = null;

            {
                string entryid;
                string storeid;

                try
                {
                    // When the suid cannot be split, eventObj stays null, the cast below yields
                    // null, and the method returns null.
                    if (getSUID2OL(suid, out entryid, out storeid))
                    {
                        eventObj = _helper.GetNS().GetItemFromID(entryid, storeid);
                    }
                }
                catch (Exception e)
                {
                    DebugPrint(e.Message, SYNC_TYPE.common);
                    return null;
                }
            }
            AppointmentItem schedule = null;

            try
            {
                schedule = (AppointmentItem)eventObj;
            }
            catch
            {
                return null;
            }
            
            // 해당 루틴이 없으면, Appoint를 찾았더라도 목록에서 Delete 됨
            if (schedule != null)
            {
                string strLog = "Name = {0},{1}";
                DebugPrint(string.Format(strLog, schedule.Subject, schedule.Start.ToString()), SYNC_TYPE.Outlook_Schedule);

                // 삭제된 데서는 수정 못함!!!
                if (this._oDeletedFolder.Name == ((MAPIFolder)schedule.Parent).Name)
                    return null;

                MAPIFolder parent = schedule.Parent as MAPIFolder;

                if (parent != null)
                {
                    // Checks one level up as well, covering subfolders directly inside the
                    // deleted-items folder.
                    parent = parent.Parent as MAPIFolder;
                    if (parent != null)
                    {
                        if (parent.Name == _oDeletedFolder.Name)
                            return null;
                    }
                }

                // Folders are compared by EntryID against each selected folder in turn; an item
                // outside them is reported as missing.
                if (this.SupportGroup == false && this._bSelectedFolder == true)
                {
                    bool checkFlag = false;
                    // 지정 폴더 여부 체크
                    foreach (KeyValuePair<string, MAPIFolder> folder in this._listAllFolders)
                    {
                        if (_folderList.Contains(folder.Key))
                        {
                            MAPIFolder temp = folder.Value;
                            if (((MAPIFolder)schedule.Parent).EntryID == temp.EntryID)
                            {
                                checkFlag = true;
                                break;
                            }
                        }
                    }

                    if (!checkFlag)
                        return null;
                }
            }
            
            return schedule;
        } // end of function

        /// <summary>
        /// Task counterpart of FindAppointmentItem with the same null rules: unparsable suid,
        /// failed lookup, wrong item type, deleted-items folder or its direct subfolder, or, in
        /// selected-folder mode without groups, a folder outside the selection.
        /// </summary>
        protected TaskItem FindTaskItem(string suid)
        {
            object eventObj = null;
            {
                string entryid;
                string storeid;

                try
                {
                    if (getSUID2OL(suid, out entryid, out storeid))
                    {
                        eventObj = _helper.GetNS().GetItemFromID(entryid, storeid);
                    }
                }
                catch (Exception e)
                {
                    DebugPrint(e.ToString(), SYNC_TYPE.common);
                    return null;
                }
            }

            TaskItem task = null;

            try
            {
                task = (TaskItem)eventObj;
            }
            catch
            {
                return null;
            }

            // 해당 루틴이 없으면, Appoint를 찾았더라도 목록에서 Delete 됨
            if (task != null)
            {
                string strLog = "Name = {0},{1}";
                DebugPrint(string.Format(strLog, task.Subject, task.StartDate.ToString()), SYNC_TYPE.Outlook_Schedule);

                // 삭제된 데서는 수정 못함!!!
                if (this._oDeletedFolder.Name == ((MAPIFolder)task.Parent).Name)
                    return null;

                MAPIFolder parent = task.Parent as MAPIFolder;

                if (parent != null)
                {
                    parent = parent.Parent as MAPIFolder;
                    if (parent != null)
                    {
                        if (parent.Name == _oDeletedFolder.Name)
                            return null;
                    }
                }

                if (this.SupportGroup == false && this._bSelectedFolder == true)
                {
                    bool checkFlag = false;
                    // 지정 폴더 여부 체크
                    foreach (KeyValuePair<string, MAPIFolder> folder in this._listAllFolders)
                    {
                        if (_folderList.Contains(folder.Key))
                        {
                            MAPIFolder temp = folder.Value;
                            if (((MAPIFolder)task.Parent).EntryID == temp.EntryID)
                            {
                                checkFlag = true;
                                break;
                            }
                        }
                    }

                    if (!checkFlag)
                        return null;
                }
            }

            return task;
        }

        /// <summary>
        /// Writes one incoming change into Outlook. A merge action updates only the fields that
        /// differ. A create or update (including one that revives a tombstone) writes the whole
        /// item through the calendar or task writer. A tombstoned item is deleted from Outlook.
        /// Missing data or items end the call quietly, without changing counters.
        /// </summary>
        public override void ApplyChangeData(SaveChangeAction saveAction, ItemChange change, ItemMetadata item, SaveChangeContext saveChangeContext)
        {
            DebugPrint("Enter ApplyChangeData Function...", SYNC_TYPE.Outlook_Schedule);

            SetLastProcessMethodInfo("Begin : ApplyChangeData");
            TransferScheduleMechanism dataSchedule = saveChangeContext.ChangeData as TransferScheduleMechanism;
            // Set before any path runs, so the entry counts as mapped even when the call returns
            // early.
            item.MappedItem = true;

            if (saveAction == SaveChangeAction.UpdateVersionAndMergeData)
            {
                object schedule = null;
                if (_IsTask)
                {
                    schedule = this.FindTaskItem(item.Suid);
                }
                else
                {
                    schedule = this.FindAppointmentItem(item.Suid);
                }

                // With no live item or no payload the merge is dropped without touching the
                // metadata.
                if (schedule == null)
                {
                    return;
                }

                if (dataSchedule == null)
                {
                    return;
                }

                CalendarItem oldSchedule = null;
                if (_IsTask)
                {
                    oldSchedule = this.GetTaskItem((TaskItem)schedule);
                }
                else
                {
                    // Calendars merge against the cached conversion when present, so the
                    // comparison uses the state seen during this session's scan rather than a
                    // fresh read.
                    object value = null;
                    if (Dic_SyncData.TryGetValue(item.Suid, out value))
                    {
                        oldSchedule = value as CalendarItem;
                    }
                    else
                    {
                        oldSchedule = this.GetCalendarItem((AppointmentItem)schedule);
                    }
                }

                // Both sides become field dictionaries. The result lists the fields to write into
                // Outlook, and the merge writers read each key as a field name.
                Dictionary<string, string> mergeInfo = SyncHelper.GetMergeItemSource2Target(dataSchedule.Schedule.GetDataDictionary(false), oldSchedule.GetDataDictionary(false));

                if (_IsTask)
                {
                    this.UpdateAndMergiDataTask((TaskItem)schedule, mergeInfo, dataSchedule);
                    ((ItemScheduleMetadata)item).ItemOldData = this.GetTaskItem((TaskItem)schedule);
                    item.LastWriteTimeUtc = ((TaskItem)schedule).LastModificationTime;
                }
                else
                {
                    this.UpdateAndMergiDataCalendar((AppointmentItem)schedule, mergeInfo, dataSchedule);
                    ((ItemScheduleMetadata)item).ItemOldData = oldSchedule;
                    item.LastWriteTimeUtc = ((AppointmentItem)schedule).LastModificationTime;

                    object value = null;
                    // The cache is refreshed only for suids already in it; a live-read merge does
                    // not add an entry.
                    if (Dic_SyncData.TryGetValue(item.Suid, out value))
                    {
                        Dic_SyncData[item.Suid] = this.GetCalendarItem((AppointmentItem)schedule);
                    }
                }
                // A merge counts as an addition, not as an update.
                this.AddedCount++;

                return;
            }

            // Covers ordinary creates and updates of live items, and also an update arriving as a
            // Create for an entry marked deleted, which revives it. Version-only actions and
            // deletions skip this block.
            if ((change.ChangeKind != ChangeKind.Deleted && saveAction != SaveChangeAction.UpdateVersionOnly && !item.IsTombstone) || (change.ChangeKind == ChangeKind.Update && saveAction == SaveChangeAction.Create && item.IsTombstone))
            {
                DebugPrint("Applying changes..", SYNC_TYPE.Outlook_Schedule);
                if (dataSchedule == null)
                {
                    return;
                }

                item.IsTombstone = false;

                // new item. create it....
                CalendarItem schedule = dataSchedule.Schedule;
                // The incoming payload's type, not _IsTask, picks the writer, so a payload of the
                // other kind is still written to the matching folder.
                if (schedule.CalendarType == CalendarEnumType.Schedule)
                {
                    ApplyChangeDataCalendar(item, schedule);
                }
                else if (schedule.CalendarType == CalendarEnumType.Task)
                {
                    ApplyChangeDataTask(item, schedule);
                }
            }
            else if (item.IsTombstone == true)
            {
                // The kind to delete comes from the stored old data, so an entry without old data
                // cannot be deleted here.
                CalendarEnumType type = ((ItemScheduleMetadata)item).ItemOldData.CalendarType;
                AppointmentItem schedule = null;
                TaskItem task = null;

                if (type == CalendarEnumType.Schedule)
                {
                    schedule = this.FindAppointmentItem(item.Suid);
                    if (schedule != null)
                    {
                        // Appointment deletion is not guarded, so an Outlook error here leaves the
                        // method by exception; the task deletion below is guarded.
                        schedule.Delete();
                    }
                }
                else if (type == CalendarEnumType.Task)
                {
                    task = this.FindTaskItem(item.Suid);
                    if (task != null)
                    {
                        try
                        {
                            task.Delete();
                        }
                        catch (Exception e)
                        {
                            DebugPrint(e.ToString(), SYNC_TYPE.Outlook_Schedule);
                        }
                    }
                }
                // Counted for every tombstone reaching this branch, even when no Outlook item was
                // found to delete.
                this.DeletedCount++;
            }

            DebugPrint("Leave ApplyChangeData Function...", SYNC_TYPE.Outlook_Schedule);
            SetLastProcessMethodInfo("End : ApplyChangeData");
        } // end of function
        #endregion

        #region Update Item
        /// <summary>
        /// Copies phone fields onto an appointment or one of its occurrences. When the phone has no
        /// separate subject, the phone's Detail becomes the Subject and also fills the Body only if
        /// the Body is empty. All-day events are forced to end at midnight after the end day. A
        /// negative reminder value turns the reminder off. Sensitivity is not written for
        /// occurrences.
        /// </summary>
        private void CalendarForAppointment(AppointmentItem oldAppoint, CalendarItem updatedSchedule, Boolean IsException)
        {
            SetLastProcessMethodInfo("Begin : CalendarForAppointment");

            if (!_isSupportSubjectField)
            { 
                oldAppoint.Subject = updatedSchedule.Detail;
                string strBody = string.Empty;
                try
                {
                    strBody = oldAppoint.Body;
                }catch{}

                if (string.IsNullOrEmpty(strBody))
                {
                    oldAppoint.Body = updatedSchedule.Detail;
                }

            }
            else
            {
                oldAppoint.Subject = updatedSchedule.Subject;
                if (!string.IsNullOrEmpty(updatedSchedule.Detail))
                {
                    oldAppoint.Body = updatedSchedule.Detail;
                }
            }
            

            // Busy status is taken from the phone only in PIM connection mode; otherwise the
            // existing value is captured here and written back after the time changes below.
            OlBusyStatus busyStatus;
            if (_deviceConnection.ConnectionMode == Kies.Interface.Device.ConnectionMode.PIM)
            {
                busyStatus = SyncHelper.ConvertStatusPhone2Outlook(updatedSchedule.Status);
            }
            else
            {
                busyStatus = oldAppoint.BusyStatus;
            }

            oldAppoint.AllDayEvent = updatedSchedule.IsAllDay;
            oldAppoint.Start = updatedSchedule.StartTime;
            oldAppoint.Location = updatedSchedule.Location;

            // 등록 시 All Day 가 설정되어 있고 Delete Date 와 Start 가 같은 경우,
            // End 의 값은, Start 가 같아지고, Start 의 값은 모르겠지만, 바뀔 수도 있슴.
            // 즉, All Day 의 값은 Start(DateTime) Duration 값으로 세팅되어짐.
            DateTime todayEndTime;
            // Example: an all-day item whose end is D 23:59 gets End set to D+1 00:00, undoing the
            // one-minute pull-back applied when reading. Outlook all-day items span whole days.
            if (updatedSchedule.IsAllDay)
            {
                if (updatedSchedule.EndTime < updatedSchedule.StartTime)
                {
                    oldAppoint.End = updatedSchedule.StartTime.AddMinutes(1);
                }
                else
                {
                    oldAppoint.End = updatedSchedule.EndTime;
                }
                oldAppoint.AllDayEvent = true;

                // Uses the phone end date even when the branch above substituted start plus one
                // minute.
                todayEndTime = new DateTime(updatedSchedule.EndTime.Year, updatedSchedule.EndTime.Month, updatedSchedule.EndTime.Day);
                if (oldAppoint.End != todayEndTime.AddDays(1))
                {
                    oldAppoint.End = todayEndTime.AddDays(1);
                }
            }
            else
            {
                // A timed item whose end precedes its start becomes zero-length at the start time.
                if (updatedSchedule.EndTime < updatedSchedule.StartTime)
                {
                    oldAppoint.End = updatedSchedule.StartTime;
                }
                else
                {
                    oldAppoint.End = updatedSchedule.EndTime;
                }
            }

            // Ticket #: 39927 Precedent Alarm Min; If nagative mean for User Custom Alarm.
            EnumProfileAlarmTimeType aType = GetScheduleAlarmType(updatedSchedule.Type);
            int reminderMinutesBeforeStart = SyncHelper.ConvertPhoneAlarm2OutlookAlarm(updatedSchedule, aType);
            if (reminderMinutesBeforeStart >= 0)
            {
                oldAppoint.ReminderSet = true;
                oldAppoint.ReminderMinutesBeforeStart = reminderMinutesBeforeStart;
            }
            else
                oldAppoint.ReminderSet = false;

            oldAppoint.BusyStatus = busyStatus;
            if (!IsException) oldAppoint.Sensitivity = SyncHelper.ConvertSensitivePhone2Outlook(updatedSchedule.Sensitivity);

            SetLastProcessMethodInfo("End : CalendarForAppointment");
        }

        /// <summary>
        /// Looks a group name up in _listAllFolders under four keys in order: as given; under the
        /// default folder's path; with "/" escaped as %2F; and under the default path with the
        /// escape. Example: "Work/Team" is also tried as "Work%2FTeam". A name equal to the default
        /// folder's own name sets folder to that folder but still returns false.
        /// </summary>
        public bool GetMAPIFolderFromName(string FolderName, out MAPIFolder folder)
        {
            if (_listAllFolders.TryGetValue(FolderName, out folder))
            {
                return true;
            }
            else if (_listAllFolders.TryGetValue(_oDefaultFolder.FolderPath + "\\" + FolderName, out folder))
            {
                return true;
            }
            else if (_listAllFolders.TryGetValue(FolderName.Replace("/", "%2F"), out folder))
            {
                return true;
            }

            else if (_listAllFolders.TryGetValue(_oDefaultFolder.FolderPath + "\\" + FolderName.Replace("/", "%2F"), out folder))
            {
                return true;
            }
            else if (_oDefaultFolder.Name.Equals(FolderName))
            {
                folder = _oDefaultFolder;
                return false;
            }
            return false;
        }

        /// <summary>
        /// Empty or unknown group names fall back to the default folder, so writers always get a
        /// target folder.
        /// </summary>
        protected MAPIFolder GetOutlookFolderByCalendarGroupName(string CalendarGroupName)
        {
            // find outlook folder.
            MAPIFolder selectedFolder;

            if (string.IsNullOrEmpty(CalendarGroupName) || !GetMAPIFolderFromName(CalendarGroupName, out selectedFolder))
            {
                selectedFolder = this._oDefaultFolder;
            }

            return selectedFolder;
        }

        /// <summary>
        /// Writes a full appointment from phone data. Existing items are looked up only when the
        /// metadata has old data. Missing items are created in the group folder (with groups) or in
        /// the selected or default folder (without). With groups, an existing item whose group
        /// changed is removed from its folder and a new blank item is created in the target folder.
        /// The recurrence is then rewritten, the item saved, phone exceptions applied, and the
        /// metadata refreshed.
        /// </summary>
        private void ApplyChangeDataCalendar(ItemMetadata item, CalendarItem updatedSchedule)
        {
            // check if this item already exists
            AppointmentItem schedule = null;
            // Entries without old data are new to Outlook, so no lookup is attempted and a new
            // item is always created.
            if (((ItemScheduleMetadata)item).ItemOldData != null)
            {
                schedule = this.FindAppointmentItem(item.Suid);
            }

            if (schedule == null)
            {                
                DebugPrint("Creating new Appointment..", SYNC_TYPE.Outlook_Schedule);
                try
                {
                    MAPIFolder selectedFolder = this._oDefaultFolder;

                    if (SupportGroup)
                    {
                        selectedFolder = GetOutlookFolderByCalendarGroupName(updatedSchedule.CalendarGroupName);
                    }
                    else
                    {
                        selectedFolder = this._oDefaultFolder;

                        if (this._oSelectedFolder != null)
                            selectedFolder = this._oSelectedFolder;
                    }

                    // items of the chosen folder
                    _items = selectedFolder.Items;
                    schedule = (AppointmentItem)_items.Add(OlItemType.olAppointmentItem);
                    DebugPrint("Created new Appointment..", SYNC_TYPE.Outlook_Schedule);

                    this.AddedCount++;
                }
                catch (Exception e)
                {
                    DebugPrint(e.ToString(), SYNC_TYPE.Outlook_Schedule);
                    return;
                }
            }
            else
            {
                // If old group and new group are different, it shoud be moved to new folder.
                if (SupportGroup)
                {
                    MAPIFolder srcFolder = (MAPIFolder)schedule.Parent;
                    MAPIFolder destFolder = GetOutlookFolderByCalendarGroupName(updatedSchedule.CalendarGroupName);

                    // No move happens when the paths match, or when the source is a "\Default"
                    // child of the target. Example: source "X\\Cal\\Default" with target "X\\Cal"
                    // leaves "\\Default" after Replace, which uppercases to "\\DEFAULT".
                    if (srcFolder.FolderPath != destFolder.FolderPath && !srcFolder.FullFolderPath.Replace(destFolder.FullFolderPath, "").ToUpperInvariant().Equals("\\DEFAULT"))
                    {
                        // Outlook Items collections are 1-based, so the loop runs from 1 through
                        // Count. Removal is matched by EntryID.
                        for (int i = 1; i < (srcFolder.Items.Count + 1); i++)
                        {
                            AppointmentItem tmpDetail = srcFolder.Items[i] as AppointmentItem;
                            if (tmpDetail != null && tmpDetail.EntryID == schedule.EntryID)
                            {
                                srcFolder.Items.Remove(i);
                                break;
                            }
                        }
                        // The replacement starts blank, apart from being busy, and gets a new
                        // EntryID; all other fields come from the phone data written below.
                        schedule = (AppointmentItem)destFolder.Items.Add(OlItemType.olAppointmentItem);
                        schedule.BusyStatus = OlBusyStatus.olBusy;
                        DebugPrint("Created new Appointment to NewFolder", SYNC_TYPE.Outlook_Schedule);
                    }
                }
                this.UpdatedCount++;
            } // end of if else
            
            // The item is made non-recurring first, so the recurrence present afterwards comes
            // from the phone data alone.
            schedule.ClearRecurrencePattern();
            try
            {
                this.CalendarForAppointment(schedule, updatedSchedule, false);
                SyncHelper.ConvertRecurrencePhone2Outlook(updatedSchedule, schedule);

                DebugPrint("Saving...", SYNC_TYPE.Outlook_Schedule);
                schedule.Save();               
            }
            catch (Exception e)
            {
                DebugPrint("Exception Occur when Basic Information of Schedule", SYNC_TYPE.Outlook_Schedule);
                DebugPrint(e.ToString(), SYNC_TYPE.Outlook_Schedule);
                // On a failed write the error flag is set and the method returns before updating
                // the metadata, so Suid and old data keep their previous values.
                this.HasErrorInApplyChnageData = true;                    
                return;
            }

            DebugPrint("Save", SYNC_TYPE.Outlook_Schedule);

            try
            {
                // Exception 처리 루틴
                if (SupportRecurrenceException)
                {
                    // 폰에서 넘어온 Recurrence 각 항목을 비교하여
                    // 1. 이미 존재하는 것이면 Exception Item을 찾아서 업데이트 해줌
                    // 2. Exception Item에는 있으나, 폰에서 넘어온 목록에는 없는 Item은 삭제해줌
                    // 3. 폰에서 넘어온 목록에 있으나, Exception Item에는 없는 Item은 추가함.
                    if (!string.IsNullOrEmpty(updatedSchedule.RecurrenceType) && !updatedSchedule.RecurrenceType.Equals("0"))
                    {
                        if (updatedSchedule.ExItems != null && updatedSchedule.ExItems.Count > 0)
                        {
                            RecurrencePattern recur = schedule.GetRecurrencePattern();

                            foreach (CalendarItem exItem in updatedSchedule.ExItems)
                            {
                                AppointmentItem exAppoint = null;

                                // The occurrence is addressed by date alone for all-day series and
                                // by date plus the series start time otherwise, matching how
                                // GetExceptionItem builds ExDate.
                                if (updatedSchedule.IsAllDay)
                                {
                                    exAppoint = this.GetExceptionAppointment(recur, new DateTime(exItem.ExDate.Year, exItem.ExDate.Month, exItem.ExDate.Day));
                                }
                                else
                                {
                                    exAppoint = this.GetExceptionAppointment(recur,
                                      new DateTime(exItem.ExDate.Year, exItem.ExDate.Month, exItem.ExDate.Day, updatedSchedule.StartTime.Hour, updatedSchedule.StartTime.Minute, updatedSchedule.StartTime.Second));
                                }

                                if (exAppoint != null)
                                {
                                    // Exception entries delete the occurrence; Allocation entries
                                    // rewrite its fields. Occurrences that cannot be found are
                                    // skipped.
                                    if (exItem.ExType == RecurrenceExcptionType.Exception)
                                    {
                                        exAppoint.Delete();
                                    }
                                    else if (exItem.ExType == RecurrenceExcptionType.Allocation)
                                    {
                                        this.CalendarForAppointment(exAppoint, exItem, true);
                                        exAppoint.Save();
                                    }
                                }
                            } // end of foreach
                        } // end of if
                    } // end of if
                } // end of if

                DebugPrint("Save", SYNC_TYPE.Outlook_Schedule);
                // Unlike the task path, the stored write time is the local clock, not Outlook's
                // modification time.
                item.LastWriteTimeUtc = DateTime.Now;
                // Re-derived because a new or moved appointment has a new EntryID, and the
                // metadata key must follow it.
                item.Suid = makeOL2SUID(schedule.EntryID);
                DebugPrint("EntryID", SYNC_TYPE.Outlook_Schedule);
                ((ItemScheduleMetadata)item).ItemOldData = updatedSchedule;
                DebugPrint("END", SYNC_TYPE.Outlook_Schedule);

                SetLastProcessMethodInfo("End : ApplyChangeDataCalendar");
            } 
            catch (System.Runtime.InteropServices.COMException e)
            {
                DebugPrint(e.ErrorCode.ToString(), SYNC_TYPE.Outlook_Schedule);
                DebugPrint(e.Message, SYNC_TYPE.Outlook_Schedule);
            }
            catch (Exception e)
            {
                DebugPrint(e.ToString(), SYNC_TYPE.Outlook_Schedule);
            }
        }

        /// <summary>
        /// Finds the occurrence of a series at an exact start time. Existing exceptions are checked
        /// first by OriginalDate: a deleted one gives null and a modified one gives its
        /// appointment. Otherwise GetOccurrence is asked, and a COM failure, such as no occurrence
        /// at that time, gives null. Matching is exact, so the time of day must agree to the
        /// second.
        /// </summary>
        private AppointmentItem GetExceptionAppointment(RecurrencePattern recur, DateTime ExDate)
        {
            AppointmentItem exceptionAppoint;
            try
            {
                Microsoft.Office.Interop.Outlook.Exceptions exList = recur.Exceptions;

                if (exList.Count > 0)
                {
                    foreach (Microsoft.Office.Interop.Outlook.Exception exception in exList)
                    {
                        // Phone 에서 요청한 ExDate 와 Exception List에 있는 이벤트가 있는 경우,
                        if (exception.OriginalDate == ExDate)
                        {
                            
                            if (exception.Deleted)
                            {
                                exceptionAppoint = null;
                            }
                            else
                            {
                                exceptionAppoint = exception.AppointmentItem;
                            }
                            return exceptionAppoint;
                        }
                    } // end of foreach
                } // end of if

                exceptionAppoint = recur.GetOccurrence(ExDate);

            }
            catch (System.Runtime.InteropServices.COMException e)
            {
                DebugPrint(e.ErrorCode.ToString(), SYNC_TYPE.Outlook_Schedule);
                DebugPrint(e.Message, SYNC_TYPE.Outlook_Schedule);
                exceptionAppoint = null;
            }
            return exceptionAppoint;
        }

        /// <summary>
        /// Task counterpart of ApplyChangeDataCalendar: it finds, creates, or moves the task
        /// between group folders, then writes subject, body, dates, reminder, importance,
        /// completion and recurrence, and saves. On a failed write it sets the error flag and
        /// leaves the metadata untouched. On success the metadata stores Outlook's modification
        /// time, the new suid and a fresh conversion.
        /// </summary>
        private void ApplyChangeDataTask(ItemMetadata item, CalendarItem updatedSchedule)
        {
            TaskItem schedule = null;
            if (((ItemScheduleMetadata)item).ItemOldData != null)
            {
                schedule = FindTaskItem(item.Suid);
            }
            if (schedule == null)
            {
                DebugPrint("Creating new Task..", SYNC_TYPE.Outlook_Todo);

                try
                {
                    MAPIFolder selectedFolder = this._oDefaultFolder;

                    if (SupportGroup)
                    {
                        selectedFolder = GetOutlookFolderByCalendarGroupName(updatedSchedule.CalendarGroupName);
                    }
                    else
                    {
                        selectedFolder = this._oDefaultFolder;

                        if (this._oSelectedFolder != null)
                            selectedFolder = this._oSelectedFolder;
                    }

                    schedule = (TaskItem)selectedFolder.Items.Add(OlItemType.olTaskItem);
                    DebugPrint("Created new Task..", SYNC_TYPE.Outlook_Todo);

                    this.AddedCount++;
                }
                catch (Exception e)
                {
                    DebugPrint(e.ToString(), SYNC_TYPE.Outlook_Todo);
                    return;
                }
            }
            else
            {
                // If old group and new group are different, it shoud be moved to new folder.
                if (SupportGroup)
                {
                    MAPIFolder srcFolder = (MAPIFolder)schedule.Parent;
                    MAPIFolder destFolder = GetOutlookFolderByCalendarGroupName(updatedSchedule.CalendarGroupName);

                    if (srcFolder.FolderPath != destFolder.FolderPath && !srcFolder.FullFolderPath.Replace(destFolder.FullFolderPath, "").ToUpperInvariant().Equals("\\DEFAULT"))
                    {
                        for (int i = 1; i < (srcFolder.Items.Count + 1); i++)
                        {
                            TaskItem tmpDetail = srcFolder.Items[i] as TaskItem;
                            if (tmpDetail != null && tmpDetail.EntryID == schedule.EntryID)
                            {
                                srcFolder.Items.Remove(i);
                                break;
                            }
                        }
                        schedule = (TaskItem)destFolder.Items.Add(OlItemType.olTaskItem);
                        DebugPrint("Created new Task to NewFolder", SYNC_TYPE.Outlook_Schedule);
                    }
                }
                this.UpdatedCount++;
            } // end of if else

            schedule.ClearRecurrencePattern();
            
            try
            {
                // Start Time과 DueDate가 0 일경우에는 Clear등의 작업을 수행한다. 
                if (updatedSchedule.StartTime == DateTime.MinValue)
                    updatedSchedule.StartTime = new DateTime(4501, 1, 1);

                if (updatedSchedule.EndTime == DateTime.MinValue)
                    updatedSchedule.EndTime = new DateTime(4501, 1, 1);

                // hack for outlook detail is disappeared
                if (string.IsNullOrEmpty(updatedSchedule.Subject))
                {                   
                    schedule.Subject = updatedSchedule.Detail;
                    string strBody = string.Empty;
                    try
                    {
                        strBody = schedule.Body;
                    }
                    catch { }

                    if (string.IsNullOrEmpty(strBody))
                        schedule.Body = updatedSchedule.Detail;
                }
                else
                {
                    schedule.Subject = updatedSchedule.Subject;
                    schedule.Body = updatedSchedule.Detail;
                }
                schedule.StartDate = updatedSchedule.StartTime;
                schedule.DueDate = updatedSchedule.EndTime;

                // Ticket #: 39927 Precedent Alarm Min; If nagative mean for User Custom Alarm.
                EnumProfileAlarmTimeType aType = GetScheduleAlarmType(updatedSchedule.Type);
                int reminderMinutesBeforeStart = SyncHelper.ConvertPhoneAlarm2OutlookAlarm(updatedSchedule, aType);
                // Any value except Int32.MinValue sets a reminder, including negative values;
                // these put the reminder after the start. Example: 15 gives StartDate minus 15
                // minutes.
                if (reminderMinutesBeforeStart != Int32.MinValue)
                {
                    schedule.ReminderSet = true;
                    schedule.ReminderTime = schedule.StartDate.AddMinutes(-reminderMinutesBeforeStart);
                }
                else
                    schedule.ReminderSet = false;

                schedule.Importance = SyncHelper.ConvertImportancePhone2Outlook(updatedSchedule.PriorityType);
                // Only the exact text "Done" marks the task complete; any other state clears it.
                schedule.Complete = updatedSchedule.DoneState == "Done" ? true : false;
                
                SyncHelper.ConvertRecurrencePhone2Outlook(updatedSchedule, schedule);

                DebugPrint("Saving...", SYNC_TYPE.Outlook_Todo);
                schedule.Save();
                
            }
            catch (Exception e)
            {
                DebugPrint(e.ToString(), SYNC_TYPE.Outlook_Todo);
                this.HasErrorInApplyChnageData = true;
                return;
            }
            DebugPrint("Save", SYNC_TYPE.Outlook_Todo);
            item.LastWriteTimeUtc = schedule.LastModificationTime;
            DebugPrint("LastModificationTime", SYNC_TYPE.Outlook_Todo);
            item.Suid = makeOL2SUID(schedule.EntryID);
            DebugPrint("EntryID", SYNC_TYPE.Outlook_Todo);
            ((ItemScheduleMetadata)item).ItemOldData = this.GetTaskItem(schedule);
            DebugPrint("END", SYNC_TYPE.Outlook_Todo);

            SetLastProcessMethodInfo("End : ApplyChangeDataTask");
        }

	    /// <summary>
	    /// Writes the merge dictionary's fields into an appointment and saves it. Upper-case keys
	    /// take their value from the dictionary string: an unparsable date becomes
	    /// DateTime.MinValue, an empty alarm becomes 0, and non-numeric alarm text throws.
	    /// Mixed-case keys take their value from the incoming schedule. Each key is checked against
	    /// both sets. ExItemDate only flags that phone exceptions are applied after saving.
	    /// </summary>
	    private void UpdateAndMergiDataCalendar(AppointmentItem oldSchedule, Dictionary<string, string> srcDic, TransferScheduleMechanism data)
        {
            bool bExFlag = false;

            if ((oldSchedule != null) && (srcDic != null))
            {
                foreach (KeyValuePair<string, string> item in srcDic)
                {
                    if (item.Key == ("SUBJECT"))
                    {
                        oldSchedule.Subject = item.Value;
                    }
                    else if (item.Key == ("DETAIL"))
                    {
                        oldSchedule.Body = item.Value;
                    }
                    else if (item.Key == ("LOCATION"))
                    {
                        oldSchedule.Location = item.Value;
                    }
                    else if (item.Key == ("START_DATE"))
                    {
                        DateTime tempDt;
                        oldSchedule.Start = DateTime.TryParse(item.Value, out tempDt) == true ? tempDt : DateTime.MinValue;
                    }
                    else if (item.Key == ("END_DATE"))
                    {
                        DateTime tempDt;
                        oldSchedule.End = DateTime.TryParse(item.Value, out tempDt) == true ? tempDt : DateTime.MinValue;
                    }
                    else if (item.Key == ("ALARM_VALUE"))
                    {
                        oldSchedule.ReminderMinutesBeforeStart = int.Parse(string.IsNullOrEmpty(item.Value.ToString()) == true ? "0" : item.Value.ToString());
                    }

                    if (item.Key == ("Subject"))
                    {
                        oldSchedule.Subject = (string)data.Schedule.Subject;
                    }
                    else if (item.Key == ("Detail"))
                    {
                        oldSchedule.Body = (string)data.Schedule.Detail;
                    }
                    else if (item.Key == ("Location"))
                    {
                        oldSchedule.Location = (string)data.Schedule.Location;
                    }
                    else if (item.Key == ("StartTime"))
                    {
                        oldSchedule.Start = (DateTime)data.Schedule.StartTime;
                    }
                    else if (item.Key == ("EndTime"))
                    {
                        oldSchedule.End = (DateTime)data.Schedule.EndTime;
                    }
                    else if (item.Key == ("AlarmValue"))
                    {
                        // Ticket #: 39927 Precedent Alarm Min; If nagative mean for User Custom Alarm.
                        EnumProfileAlarmTimeType aType = GetScheduleAlarmType(data.Schedule.Type);
                        int reminderMinutesBeforeStart = SyncHelper.ConvertPhoneAlarm2OutlookAlarm(data.Schedule, aType);
                        if (reminderMinutesBeforeStart >= 0)
                        {
                            oldSchedule.ReminderSet = true;
                            oldSchedule.ReminderMinutesBeforeStart = reminderMinutesBeforeStart;
                        }
                        else
                            oldSchedule.ReminderSet = false;
                    }
                    else if (item.Key == ("Category"))
                    {
                        // The phone's numeric Type string is written as the Outlook Categories
                        // text.
                        oldSchedule.Categories = (string)data.Schedule.Type;
                    }
                    else if (item.Key == ("IsAllDay"))
                    {
                        oldSchedule.AllDayEvent = (Boolean)data.Schedule.IsAllDay;
                    }
                    else if (item.Key == ("Status"))
                    {
                        oldSchedule.BusyStatus = SyncHelper.ConvertStatusPhone2Outlook(data.Schedule.Status);
                    }
                    else if (item.Key == ("Sensitivity"))
                    {
                        oldSchedule.Sensitivity = SyncHelper.ConvertSensitivePhone2Outlook(data.Schedule.Sensitivity);
                    }
                    else if (item.Key == ("RecurrenceEvery") || item.Key == ("RecurrenceEveryDate") || item.Key == ("RecurrenceExpireDate") || item.Key == ("RecurrenceExpireType")
                        || item.Key == ("RecurrenceFlag") || item.Key == ("RecurrenceStartDate") || item.Key == ("RecurrenceType") || item.Key == ("RecurrenceExpireType"))
                    {
                        // Any recurrence key rewrites the whole pattern from the phone schedule,
                        // so several recurrence keys in one merge rewrite it several times.
                        SyncHelper.ConvertRecurrencePhone2Outlook(data.Schedule, oldSchedule);
                    }
                    else if (item.Key == ("ExItemDate"))
                    {
                        bExFlag = true;
                    }
                }

                // The series is saved before its exception occurrences are looked up and changed
                // below.
                oldSchedule.Save();

                // 2012.03.07, Modified, Exception Event의 값을 처리하지 못해 Outlook에서 Duplication 발생.
                if (bExFlag == true && SupportRecurrenceException)
                {
                    // 폰에서 넘어온 Recurrence 각 항목을 비교하여
                    // 1. 이미 존재하는 것이면 Exception Item을 찾아서 업데이트 해줌
                    // 2. Exception Item에는 있으나, 폰에서 넘어온 목록에는 없는 Item은 삭제해줌
                    // 3. 폰에서 넘어온 목록에 있으나, Exception Item에는 없는 Item은 추가함.
                    if (!string.IsNullOrEmpty(data.Schedule.RecurrenceType) && !data.Schedule.RecurrenceType.Equals("0"))
                    {
                        if (data.Schedule.ExItems != null && data.Schedule.ExItems.Count > 0)
                        {
                            RecurrencePattern recur = oldSchedule.GetRecurrencePattern();

                            foreach (CalendarItem exItem in data.Schedule.ExItems)
                            {
                                AppointmentItem exAppoint = null;

                                if (data.Schedule.IsAllDay)
                                {
                                    exAppoint = this.GetExceptionAppointment(recur, new DateTime(exItem.ExDate.Year, exItem.ExDate.Month, exItem.ExDate.Day));
                                }
                                else
                                {
                                    exAppoint = this.GetExceptionAppointment(recur,
                                      new DateTime(exItem.ExDate.Year, exItem.ExDate.Month, exItem.ExDate.Day, data.Schedule.StartTime.Hour, data.Schedule.StartTime.Minute, data.Schedule.StartTime.Second));
                                }

                                if (exAppoint != null)
                                {
                                    if (exItem.ExType == RecurrenceExcptionType.Exception)
                                    {
                                        exAppoint.Delete();
                                    }
                                    else if (exItem.ExType == RecurrenceExcptionType.Allocation)
                                    {
                                        this.CalendarForAppointment(exAppoint, exItem, true);
                                        exAppoint.Save();
                                    }
                                }
                            } // end of foreach
                        } // end of if
                    } // end of if
                } // end of if
            } // end of if
        } // end of function

        /// <summary>
        /// Task counterpart of the merge writer. It only knows the mixed-case keys, always reads
        /// values from the incoming schedule, and ignores location, all-day and busy status. A
        /// negative alarm here turns the reminder off, unlike ApplyChangeDataTask.
        /// </summary>
        private void UpdateAndMergiDataTask(TaskItem oldSchedule, Dictionary<string, string> srcDic, TransferScheduleMechanism data)
        {
            if ((oldSchedule != null) && (srcDic != null))
            {
                foreach (KeyValuePair<string, string> item in srcDic)
                {
                    if (item.Key == ("Subject"))
                    {
                        oldSchedule.Subject = (string)data.Schedule.Subject;
                    }
                    else if (item.Key == ("Detail"))
                    {
                        oldSchedule.Body = (string)data.Schedule.Detail;
                    }
                    else if (item.Key == ("StartTime"))
                    {
                        oldSchedule.StartDate = (DateTime)data.Schedule.StartTime;
                    }
                    else if (item.Key == ("EndTime"))
                    {
                        oldSchedule.DueDate = (DateTime)data.Schedule.EndTime;
                    }
                    else if (item.Key == ("AlarmValue"))
                    {
                        // Ticket #: 39927 Precedent Alarm Min; If nagative mean for User Custom Alarm.
                        EnumProfileAlarmTimeType aType = GetScheduleAlarmType(data.Schedule.Type);
                        int reminderMinutesBeforeStart = SyncHelper.ConvertPhoneAlarm2OutlookAlarm(data.Schedule, aType);
                        if (reminderMinutesBeforeStart >= 0)
                        {
                            oldSchedule.ReminderSet = true;
                            oldSchedule.ReminderTime = oldSchedule.StartDate.AddMinutes(-reminderMinutesBeforeStart);
                        }
                        else
                            oldSchedule.ReminderSet = false;
                    }
                    else if (item.Key == ("Category"))
                    {
                        oldSchedule.Categories = (string)data.Schedule.Type;
                    }
                    else if (item.Key == ("Sensitivity"))
                    {
                        oldSchedule.Sensitivity = SyncHelper.ConvertSensitivePhone2Outlook(data.Schedule.Sensitivity);
                    }
                    else if (item.Key == ("RecurrenceEvery") || item.Key == ("RecurrenceEveryDate") || item.Key == ("RecurrenceExpireDate") || item.Key == ("RecurrenceExpireType")
                            || item.Key == ("RecurrenceFlag") || item.Key == ("RecurrenceStartDate") || item.Key == ("RecurrenceType") || item.Key == ("RecurrenceExpireType"))
                    {
                        SyncHelper.ConvertRecurrencePhone2Outlook(data.Schedule, oldSchedule);
                    }

                }
                oldSchedule.Save();
            }// end of if
        } // end of function

        #endregion update item

        #region GetMetadataItem
        /// <summary>
        /// Supplies the metadata record for an incoming change. Changes flagged UnknownItem get a
        /// new record filled from the payload. Otherwise the stored record is used, or a new one is
        /// filled from the payload when the store has none. A null payload leaves a new record with
        /// an empty subject.
        /// </summary>
        public override void GetMetadataItem(ref ItemMetadata item, TransferMechanism data, ItemChange change)
        {
            SetLastProcessMethodInfo("Begin : GetMetadataItem");

            TransferScheduleMechanism retData = data as TransferScheduleMechanism;
            // work around oddity: there's currently no way to get an ItemId for an item ADDED during sync session.
            // We have to rebuild any ADDED change.
            if ((change.ChangeKind & ChangeKind.UnknownItem) == ChangeKind.UnknownItem)
            {
                // If the payload is not a schedule payload, the new record keeps no ItemId or
                // fields.
                item = new ItemScheduleMetadata();
                ItemScheduleMetadata scheduleData = item as ItemScheduleMetadata;
                if (scheduleData != null && retData != null)
                {
                    scheduleData.ItemId = change.ItemId;
                    scheduleData.Subject = retData.Subject;
                    scheduleData.StartTime = (DateTime)retData.StartTime;
                    scheduleData.EndTime = (DateTime)retData.EndTime;
                    scheduleData.AlterEndTime = retData.AlterEndTime;
                }
            }
            else if (!metadataStore.TryGetItem(change.ItemId, out item))
            {
                item = new ItemScheduleMetadata();
                ItemScheduleMetadata scheduleData = ((ItemScheduleMetadata)item);

                if (scheduleData != null)
                {
                    item.ItemId = change.ItemId;

                    if (data == null)
                    {
                        scheduleData.Subject = string.Empty;
                    }
                    else if (retData != null)
                    {
                        scheduleData.Subject = retData.Subject;
                        scheduleData.StartTime = (DateTime)retData.StartTime;
                        scheduleData.EndTime = (DateTime)retData.EndTime;
                        scheduleData.AlterEndTime = retData.AlterEndTime;
                    }
                }
            }

            SetLastProcessMethodInfo("End : GetMetadataItem");
        }

        /// <summary>
        /// On first sync, decides whether an incoming phone item matches an existing Outlook item.
        /// Only items not yet in the store are checked, matching on subject, start, end, all-day
        /// and type within length limits. On a match, the incoming metadata takes the existing
        /// item's suid, hash and old data and replaces the existing entry. The result says whether
        /// the two are identical, can be merged, need no merge, or conflict; targetItem carries the
        /// Outlook version.
        /// </summary>
        public override FirstSyncDuplicateState CheckDuplicate(ref ItemMetadata item, Object sourceItem, out Object targetItem)
        {
            SetLastProcessMethodInfo("Begin : CheckDuplicate");

            ItemScheduleMetadata itemSchedule = item as ItemScheduleMetadata;
            CalendarItem phoneSchedule = sourceItem as CalendarItem;
            CalendarEnumType phoneCalendarType = phoneSchedule.CalendarType;

            targetItem = null;

            if (itemSchedule == null)
            {
                return FirstSyncDuplicateState.NoDuplicate;
            }

            // 폰에서 124바이트 Subject와 29K Detail의 스케줄 데이터가 추가로 넘어오면, 처리하지 못하는 버그 발견.
            // 만일, 메타데이타와 ID 가 같다면, 즉 이미 동일한 아이템이면 중복체크해줄 이유가 없다. 
            if (!metadataStore.Has(itemSchedule.ItemId))
            {
                ItemMetadata itemMetadata = null;
                int nSubjectMaxLen = 0, nDetailMaxLen = 0;

                // The length limits passed to the match depend on whether the phone item is a task
                // or an appointment.
                if (phoneCalendarType == CalendarEnumType.Task)
                {
                    nSubjectMaxLen = this._iMaxLengthTaskSubject;
                    nDetailMaxLen = this._iMaxLengthTaskDetail;
                }
                else
                {
                    nSubjectMaxLen = this._iMaxLengthSubject;
                    nDetailMaxLen = this._iMaxLengthDetail;
                }

                if (metadataStore.TryGetDuplicateItem(itemSchedule.Subject, itemSchedule.StartTime,
                                                    itemSchedule.EndTime, phoneSchedule.IsAllDay, phoneCalendarType, nSubjectMaxLen, nDetailMaxLen, out itemMetadata))
                {
                    TaskItem task;
                    AppointmentItem appointment;

                    // The matched entry's old data is refreshed from the live Outlook item before
                    // comparing. If the item cannot be found, the stored old data is used.
                    if (_IsTask)
                    {
                        task = this.FindTaskItem(itemMetadata.Suid);
                        if (task != null)
                        {
                            ((ItemScheduleMetadata)itemMetadata).ItemOldData = this.GetTaskItem(task);
                        }
                    }
                    else
                    {
                        appointment = this.FindAppointmentItem(itemMetadata.Suid);
                        if (appointment != null)
                        {
                            ((ItemScheduleMetadata)itemMetadata).ItemOldData = this.GetCalendarItem(appointment);
                        }
                    }

                    // 폰에 있는 아이템은 duplication 되는 경우가 없이 새롭게 추가되는 것들이다.
                    // 따라서 폰에 있던 아이템을 지우고 pc 항목만으로 sync를 해도 문제가 없음.
                    //(postconflict argument error를 해결하려면 antirecord에 기록을 해놔야 하는데 여기서는 불가)
                    Dictionary<string, string> resDictionary = null;

                    if (phoneSchedule != null &&
                        ((ItemScheduleMetadata)itemMetadata).ItemOldData != null)
                    {
                        // An empty difference means the phone and Outlook versions already agree
                        // field for field.
                        resDictionary =
                            CalendarItem.GetDataDiff(((ItemScheduleMetadata)itemMetadata).ItemOldData.GetDataDictionary(true), phoneSchedule.GetDataDictionary(true));
                    }

                    itemSchedule.Suid = itemMetadata.Suid;
                    itemSchedule.LastWriteTimeUtc = itemMetadata.LastWriteTimeUtc;
                    itemSchedule.Hash = itemMetadata.Hash;
                    itemSchedule.MappedItem = true;
                    itemSchedule.ItemOldData = ((ItemScheduleMetadata)itemMetadata).ItemOldData;
                    // The existing entry is replaced by the incoming one, which now carries the
                    // Outlook suid, so both sides map to one replica item.
                    metadataStore.ChangeItemInfo(itemMetadata, itemSchedule);

                    this.AddedCount += 1;

                    DebugPrint(string.Format("Merged {0} {1} {2} {3}",
                        itemSchedule.ItemId.ToString(), itemSchedule.Suid, itemSchedule.ChangeVersion.ToString(), itemSchedule.Subject), SYNC_TYPE.Outlook_Schedule);
                    // resDictionary is null when there is no phone item or no old data, and the
                    // code then goes on to the merge evaluation instead of reporting TotallySame.
                    if (resDictionary != null && resDictionary.Count == 0)
                    {
                        return FirstSyncDuplicateState.TotallySame;
                    }

                    CalendarItem oldSchedule = null;

                    // The re-read uses the phone item's type and the suid copied above, giving the
                    // Outlook version returned in targetItem.
                    if (phoneCalendarType == CalendarEnumType.Task)
                    {
                        task = this.FindTaskItem(item.Suid);
                        oldSchedule = this.GetTaskItem(task);

                    }
                    else
                    {
                        appointment = this.FindAppointmentItem(item.Suid);
                        oldSchedule = this.GetCalendarItem(appointment);
                    }
                    targetItem = oldSchedule;

                    Dictionary<string, string> mergeInfo = null;

                    mergeInfo = SyncHelper.GetMergeItemSource2Target(phoneSchedule.GetDataDictionary(true), oldSchedule.GetDataDictionary(true));

                    // A null merge result means the fields clash; a non-empty one lists fields
                    // that can be merged; an empty one means nothing needs merging.
                    if (mergeInfo == null)
                    {
                        return FirstSyncDuplicateState.SameButConflict;
                    }
                    else if (mergeInfo.Count > 0)
                    {
                        return FirstSyncDuplicateState.SameCanMerge;
                    }
                    else
                    {
                        return FirstSyncDuplicateState.NoItemMerge;
                    }
                }
            }
            return FirstSyncDuplicateState.NoDuplicate;
        }
        #endregion

        #region common function
        /// <summary>
        /// Reports whether an appointment falls outside the phone's date limits. It checks the
        /// start and the reminder time against PhoneMinDate plus one second, and the end against
        /// the last second of PhoneMaxDate's day. Example: a 09:00 start with a 30-minute reminder
        /// checks 08:30 against the lower bound.
        /// </summary>
        private bool IsDateOverflow(AppointmentItem appt)
        {
            DateTime dtStart = DateTime.MinValue;
            DateTime dtEnd = DateTime.MinValue;
            int alarmTime = 0;
            DateTime minDate = PhoneMinDate.AddSeconds(1);
            DateTime maxDate = PhoneMaxDate.AddDays(1).AddSeconds(-1);

            if (appt.Start != null) dtStart = appt.Start;
            if (appt.End != null) dtEnd = appt.End;
            if (appt.ReminderSet)
                alarmTime = appt.ReminderMinutesBeforeStart;
            DateTime checkAlarm = dtStart.AddMinutes(-1 * alarmTime);

            DebugPrint(string.Format("MinDate :{0}, MaxDate : {1}", minDate.ToString(), maxDate.ToString()), SYNC_TYPE.Outlook_Schedule);
            if ((dtStart < minDate) ||
                 (checkAlarm < minDate) ||
                 (dtEnd > maxDate))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Releases resources in order: the Outlook helper, then a metadata save (only when the
        /// sync was not cancelled), the data provider, the connection and profile references, then
        /// the store itself and the folder list. On cancel, the store is closed without this Save
        /// call.
        /// </summary>
        public override void Dispose()
        {
            if (_helper != null)
            {
                _helper.Dispose();
                _helper = null;
            }

            if (!IsSyncCancel)
            {
                metadataStore.Save();
            }

            if (this._dataProvider != null)
            {
                this._dataProvider.Dispose();
                this._dataProvider = null;
            }

            if (this._deviceConnection != null)
            {
                this._deviceConnection = null;
            }

            if (this._deviceProfile != null)
            {
                this._deviceProfile = null;
            }

            if (metadataStore != null)
            {
                metadataStore.CloseStore();
                metadataStore = null;
            }

            if (this._listAllFolders != null)
            {
                this._listAllFolders.Clear();
                this._listAllFolders = null;
            }
        }
        #endregion common function
    }
    #endregion
}
