/*
 * Synchronizes Outlook calendar or task folders as groups, alongside the schedule items handled by
 * the base Outlook provider. A local scan turns each folder in _listAllFolders into a group
 * record. It compares the records with the group metadata table, which is keyed by folder EntryID,
 * and writes inserts, renames or tombstones into metadataStore. The overridden LoadChangeData,
 * ApplyChangeData, CheckDuplicate and GetMetadataItem check the metadata or transfer type and hand
 * off to the schedule, calendar-group or task-group handler. Applying a group change renames,
 * creates or deletes an Outlook folder. The inherited _IsTask flag picks the task-group path or
 * the calendar-group path. Groups are scanned only in sequence 1, and always before schedule
 * items.
 */
using System;
using System.Runtime.InteropServices;
using MGOutlookProvider = Microsoft.Office.Interop.Outlook;
using Microsoft.Synchronization;
using CalleVex.Sync;

using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using System.Collections;
using System.Collections.Generic;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using System.Windows;
using Kies.Common.Util;

namespace Kies.Plugin.SyncProviderLib
{
    /// <summary>
    /// Adds group handling on top of OutlookScheduleProvider. Schedule work still goes to the base
    /// class, through the explicit base calls in the wrapper methods.
    /// </summary>
    public class OutlookScheduleProviderWithGroup : OutlookScheduleProvider, IScheduleGroupProvider, IGroupProvider
    {
        /// <summary>
        /// Maps folder display name to a generated calendar group record. It is rebuilt by
        /// GetGroupInfo on every calendar group scan.
        /// </summary>
        private Dictionary<string, CalendarGroupItem> GroupInfo = null;
        /// <summary>
        /// Maps folder display name to Outlook EntryID. It is created on first use and only ever
        /// added to, so names seen in earlier scans keep their first EntryID. Its values decide
        /// which group metadata entries count as deleted.
        /// </summary>
        private Dictionary<string, string> GroupSUIDInfo = null;

        /// <summary>
        /// Record id counter shared by both ConvertTargetGroup2Kies overloads and by
        /// ConvertTargetGroup2KiesForTask. Each new record takes the current value and then
        /// increments it: the first group gets 0, the next 1, and so on, across calendar and task
        /// groups alike.
        /// </summary>
        private int group_recordid = 0;

        /// <summary>
        /// Task-mode counterpart of GroupInfo, rebuilt by GetGroupInfoForTask on every task group
        /// scan.
        /// </summary>
        private Dictionary<string, TodoGroupItem> TaskGroupInfo = null;
        /// <summary>
        /// Task-mode counterpart of GroupSUIDInfo: folder name to EntryID, created on first use and
        /// only added to.
        /// </summary>
        private Dictionary<string, string> TaskGroupSUIDInfo = null;

        #region Constructor
        /// <summary>
        /// Passes every argument to the base provider unchanged, then turns on group support.
        /// </summary>
        public OutlookScheduleProviderWithGroup(SYNC_DATASTORE datastore, System.Guid replicaId, string folderPath, string knowledgeFilePath, string metadataFilePath, string tickCountFilePath, IDeviceConnection connection, bool allFolder, bool defaultFolder, bool selectedFolder, string selectedFolerPath, bool rangSync, string startDate, string endDate, bool isTask, ArrayList FolderList)
            : base(datastore, replicaId, folderPath, knowledgeFilePath, metadataFilePath, tickCountFilePath, connection, allFolder, defaultFolder, selectedFolder, selectedFolerPath, rangSync, startDate, endDate, isTask, FolderList)
        {
            // The group scans append removed group names to _deleteGroupList, so the list must
            // exist before the first FindLocalChanges call.
            SupportGroup = true;
            _deleteGroupList = new List<string>();
        }
        #endregion Constructor

        #region Schedule Remote Unit
        /// <summary>
        /// Calls the base FindLocalChanges explicitly. The override in this class calls back into
        /// this method, so a virtual call here would recurse.
        /// </summary>
        public void FindLocalChangeForSchedule(int iSequence)
        {

            base.FindLocalChanges(iSequence);

        }
        /// <summary>
        /// Builds the transfer object for one schedule item. In calendar mode it reads the cached
        /// CalendarItem from Dic_SyncData by Suid. Otherwise it fetches the Outlook item by Suid
        /// and converts it. The result is null when nothing is found.
        /// </summary>
        public object LoadChangeDataForSchedule(ItemMetadata item)
        {
            SetLastProcessMethodInfo("Begin : LoadChangeDataForSchedule");
            TransferScheduleMechanism data = null;
            ItemScheduleMetadata itemSchedule = item as ItemScheduleMetadata;
            if (!(_IsTask))
            {
                // get item data
                object itemData = null;
                // A Suid missing from Dic_SyncData, or a cached value that is not a CalendarItem,
                // leaves data null.
                if (Dic_SyncData.TryGetValue(item.Suid, out itemData))
                {
                    // get schedule
                    CalendarItem sj = itemData as CalendarItem;

                    // create transfer data
                    if (null != sj)
                    {
                        // Subject, start and end come from the stored metadata, not from the
                        // cached item, so the transfer carries both views.
                        data = new TransferScheduleMechanism(sj, itemSchedule.Subject, itemSchedule.StartTime, itemSchedule.EndTime, itemSchedule.AlterEndTime);
                    }
                }
            }
            else
            {
                object OutlookItem = null;

                if (_IsTask)
                {
                    OutlookItem = FindTaskItem(item.Suid);
                }
                else
                {
                    OutlookItem = FindAppointmentItem(item.Suid);
                }
                if (OutlookItem != null)
                {
                    CalendarItem targetSchedule = null;
                    // The Outlook lookup returns a plain object. Its runtime type picks the
                    // converter: appointments go to GetCalendarItem and tasks to GetTaskItem. Any
                    // other type leaves targetSchedule null, and it is still wrapped.
                    if (OutlookItem is MGOutlookProvider.AppointmentItem)
                    {
                        MGOutlookProvider.AppointmentItem AptItem = (OutlookItem as MGOutlookProvider.AppointmentItem);
                        if (AptItem != null)
                        {
                            targetSchedule = GetCalendarItem(AptItem);
                        }
                    }
                    else if (OutlookItem is MGOutlookProvider.TaskItem)
                    {
                        MGOutlookProvider.TaskItem AptItem = (OutlookItem as MGOutlookProvider.TaskItem);
                        if (AptItem != null)
                        {
                            targetSchedule = GetTaskItem(AptItem);
                        }
                    }
                    // create transfer data
                    data = new TransferScheduleMechanism(targetSchedule, itemSchedule.Subject, itemSchedule.StartTime, itemSchedule.EndTime, itemSchedule.AlterEndTime);
                    // Attaches the previous snapshot kept in metadata to the transfer object, next
                    // to the freshly converted item.
                    data.OldSchedule = itemSchedule.ItemOldData;
                }
            }
            SetLastProcessMethodInfo("End : LoadChangeDataForSchedule");
            return data;
        }

        /// <summary>
        /// Passes straight to the base implementation. The ApplyChangeData override sends schedule
        /// items here, and calling base avoids looping back into that override.
        /// </summary>
        public void ApplyChangeDataForSchedule(SaveChangeAction saveAction, ItemChange change, ItemMetadata item,
                                      SaveChangeContext saveChangeContext)
        {
            base.ApplyChangeData(saveAction, change, item, saveChangeContext);
        }

        /// <summary>
        /// Explicit base call for schedule duplicates; a virtual call would re-enter the
        /// CheckDuplicate override.
        /// </summary>
        public FirstSyncDuplicateState CheckDuplicateForSchedule(ref ItemMetadata item, object sourceItem, out object targetItem)
        {
            return base.CheckDuplicate(ref item, sourceItem, out targetItem);
        }
        /// <summary>
        /// Explicit base call for schedule metadata; a virtual call would re-enter the
        /// GetMetadataItem override.
        /// </summary>
        public void GetMetadataItemForSchedule(ref ItemMetadata item, TransferMechanism data, ItemChange change)
        {
            base.GetMetadataItem(ref item, data, change);
        }
        #endregion Schedule Remote Unit
        #region Group Remote unit
        /// <summary>
        /// Builds outgoing data for a calendar group without reading Outlook. A fresh group record
        /// is made from the stored Uri (the folder name), saved as the item's old data and written
        /// back to metadataStore. Non-group metadata and a null Suid give null.
        /// </summary>
        public object LoadChangeDataForGroup(ItemMetadata item)
        {
            SetLastProcessMethodInfo("Begin : LoadChangeDataForGroup");
            TransferScheduleGroupMechanism data = null;
            ItemScheduleGroupMetadata itemGroup = item as ItemScheduleGroupMetadata;

            if (itemGroup == null)
                return null;

            if (null != item.Suid)
            {
                // get group
                CalendarGroupItem Group = ConvertTargetGroup2Kies(itemGroup.Uri);
                if (null == Group)
                    return null;
                // create transfer data
                data = new TransferScheduleGroupMechanism(Group, Group.Name);

                // The new record becomes the stored snapshot, and metadata is saved before
                // returning, so the store holds the same old data that the transfer object
                // carries.
                itemGroup.ItemOldData = Group;
                itemGroup.Uri = Group.Name;
                metadataStore.SetItemInfo(item);
                data.OldItemData = Group;
                return data;
            }

            SetLastProcessMethodInfo("End : LoadChangeDataForGroup");
            return data;
        }

        /// <summary>
        /// Applies an incoming calendar group change to Outlook folders. Live changes rename the
        /// folder known from existing metadata, or create a subfolder of the default calendar, and
        /// then store the new name and EntryID. Tombstoned items delete the folder named by their
        /// last Uri. UpdateVersionAndMergeData touches no folder.
        /// </summary>
        public void ApplyChangeDataForGroup(SaveChangeAction saveAction, ItemChange change, ItemMetadata item, SaveChangeContext saveChangeContext)
        {
            SetLastProcessMethodInfo("Begin : ApplyChangeDataForGroup");
            if (item == null)
                return;

            if (!(item is ItemScheduleGroupMetadata))
                return;

            TransferScheduleGroupMechanism mechanismChange = saveChangeContext.ChangeData as TransferScheduleGroupMechanism;

            // Set before any branch, so merge-only calls and early returns on failure still leave
            // the item marked as mapped.
            item.MappedItem = true;
            if (mechanismChange != null && !string.IsNullOrEmpty(mechanismChange.Uri))
                DebugPrint("Calendar Group = " + mechanismChange.Uri, SYNC_TYPE.Outlook_Schedule);
            if (saveAction != SaveChangeAction.UpdateVersionAndMergeData)
            {
                // Example: a new group arrives as ChangeKind Update with saveAction Create on a
                // live item, so the first clause holds and the group is created or renamed. A
                // Deleted change, or UpdateVersionOnly, falls to the delete branch. A tombstoned
                // item with Update plus Create is revived through the second clause.
                if ((change.ChangeKind != ChangeKind.Deleted && saveAction != SaveChangeAction.UpdateVersionOnly) && !item.IsTombstone ||
                    (change.ChangeKind == ChangeKind.Update && saveAction == SaveChangeAction.Create && item.IsTombstone))
                {
                    // 1. Restore metadata
                    item.IsTombstone = false;

                    // 2. Convert data
                    CalendarGroupItem Group = mechanismChange.ItemData as CalendarGroupItem;

                    // 3. Apply data
                    MGOutlookProvider.MAPIFolder EventGroup = null;
                    object existing = null;

                    // The group table is keyed by Suid, which is the folder EntryID. A hit means
                    // the folder already exists and only its name changes; a miss means a folder
                    // must be created.
                    Dictionary<string, object> targetTable = MakeTargetMetadataHash(SYNC_TABLES.Group);
                    DebugPrint("MakeTargetMetadataHash Finished.", SYNC_TYPE.Outlook_Todo);
                    if ((null != item.Suid) && (targetTable.TryGetValue(item.Suid, out existing)))
                    {
                        // if item has metadata and same item, update it.
                        try
                        {
                            ItemScheduleGroupMetadata i = existing as ItemScheduleGroupMetadata;
                            // The folder is found by the name stored in the existing metadata,
                            // then renamed to the incoming name. If no folder has that name,
                            // nothing is renamed and EventGroup stays null, so the metadata update
                            // below is skipped.
                            if (i != null && GetMAPIFolderFromName(i.Uri, out EventGroup))
                            {
                                EventGroup.Name = Group.Name;
                            }
                            // The update counter rises whether the rename worked or threw.
                            UpdatedCount++;
                        }
                        catch (Exception ex)
                        {
                            UpdatedCount++;
                            DebugPrint(ex.ToString(), SYNC_TYPE.Outlook_Schedule);
                            // On an exception the method returns before the remote metadata step,
                            // so Uri and Suid keep their previous values.
                            return;
                        }
                    }
                    else
                    {
                        // else create new item
                        try
                        {
                            OutlookProvider_Helper Helper = new OutlookProvider_Helper();
                            MGOutlookProvider.NameSpace mapiNamespace = Helper.GetNS();
                            // New groups always become calendar-type subfolders directly under the
                            // default calendar folder, whichever folder the sync was set up for.
                            MGOutlookProvider.MAPIFolder tempCalendar = mapiNamespace.GetDefaultFolder(MGOutlookProvider.OlDefaultFolders.olFolderCalendar);

                            //Folders.Add(name, defaultItemType)
                            EventGroup = tempCalendar.Folders.Add(Group.Name, MGOutlookProvider.OlDefaultFolders.olFolderCalendar);
                            // Registers the new folder under the default folder path plus its
                            // name, so later scans of _listAllFolders include it. Dictionary.Add
                            // throws if that key is already present, which sends control to the
                            // catch below.
                            _listAllFolders.Add(_oDefaultFolder.FolderPath + "\\" + Group.Name, EventGroup);
                            AddedCount++;
                        }
                        catch (Exception ex)
                        {
                            AddedCount++;
                            // A failed create leaves the item tombstoned, so it is not treated as
                            // a live mapped group.
                            item.IsTombstone = true;
                            DebugPrint(ex.ToString(), SYNC_TYPE.Outlook_Schedule);
                            return;
                        }
                    }
                    // 4. Update remote metadata
                    if (EventGroup != null)
                    {
                        try
                        {
                            (item as ItemScheduleGroupMetadata).Uri = Group.Name;
                            // Using the folder EntryID as Suid matches the key that the local scan
                            // looks up in the group table. The next scan therefore sees this
                            // folder as known and does not insert it again.
                            item.Suid = EventGroup.EntryID;
                            (item as ItemScheduleGroupMetadata).ItemOldData = Group;
                        }
                        catch (Exception COMex)
                        {
                            DebugPrint("Other Error", SYNC_TYPE.Outlook_Todo);
                            DebugPrint(COMex.ToString(), SYNC_TYPE.Outlook_Todo);
                        }
                    }

                }
                else
                {
                    // 1. Delete Item.
                    try
                    {
                        // Only tombstoned metadata removes a folder, looked up by its last known
                        // name. The other non-create cases, such as UpdateVersionOnly on a live
                        // item, do nothing.
                        if (item.IsTombstone)
                        {
                            ItemScheduleGroupMetadata ig = item as ItemScheduleGroupMetadata;
                            MGOutlookProvider.MAPIFolder EventGroup = null;
                            if (GetMAPIFolderFromName(ig.Uri, out EventGroup))
                            {
                                EventGroup.Delete();
                            }
                            // Counted as deleted even when no folder with that name was found.
                            DeletedCount++;
                        }
                    }
                    catch (Exception ex)
                    {
                        DeletedCount++;
                        DebugPrint(ex.ToString(), SYNC_TYPE.Outlook_Schedule);
                        return;
                    }
                }
            }
            DebugPrint("Leave ApplyChangeDataForGroup Function...", SYNC_TYPE.Outlook_Contact);
            SetLastProcessMethodInfo("End : ApplyChangeDataForGroup");
        }

        /// <summary>
        /// First-sync matching for calendar groups, by name. Items that already have metadata are
        /// never merged. Otherwise an existing group entry with the same Uri lends its Suid and old
        /// data to the incoming item, the store swaps the entries, and TotallySame is returned so
        /// no data needs to be transferred.
        /// </summary>
        public FirstSyncDuplicateState CheckDuplicateForGroup(ref ItemMetadata item, object sourceItem, out object targetItem)
        {
            SetLastProcessMethodInfo("Begin : CheckDuplicateForGroup");
            ItemScheduleGroupMetadata target = item as ItemScheduleGroupMetadata;
            targetItem = null;
            if (target == null)
            {
                return FirstSyncDuplicateState.NoDuplicate;
            }

            if (metadataStore.Has(target.ItemId))
            {
                return FirstSyncDuplicateState.NoDuplicate;
            }

            ItemMetadata existing;
            // An empty name never matches, so such groups are always reported as NoDuplicate.
            if ((target.Uri.Length > 0) && (metadataStore.TryGetDuplicateItem(target.Uri, out existing)))
            {
                // A name match that belongs to a non-group entry, such as a schedule item, is not
                // merged.
                if (existing == null || !(existing is ItemScheduleGroupMetadata))
                    return FirstSyncDuplicateState.NoDuplicate;
                target.Suid = existing.Suid;
                target.MappedItem = true;
                target.ItemOldData = (existing as ItemScheduleGroupMetadata).ItemOldData;
                // At this point target carries the local folder's Suid and snapshot; the store
                // receives both the old local entry and this target.
                metadataStore.ChangeItemInfo(existing, target);
                // A merge counts as an added item in the sync statistics.
                AddedCount++;
                DebugPrint(string.Format("Merged {0} {1} {2} {3}",
                                                      target.ItemId.ToString(),
                                                      target.Suid,
                                                      target.ChangeVersion.ToString(), target.Uri), SYNC_TYPE.Outlook_Contact);

                return FirstSyncDuplicateState.TotallySame;
            }

            return FirstSyncDuplicateState.NoDuplicate;
        }

        /// <summary>
        /// Supplies the metadata entry for an incoming calendar group change. Unknown items always
        /// get a fresh entry. Known ItemIds come from the store. An ItemId missing from the store
        /// gets a fresh entry with the Uri taken from the transfer data, or an empty Uri when there
        /// is no data.
        /// </summary>
        public void GetMetadataItemForGroup(ref ItemMetadata item, TransferMechanism data, ItemChange change)
        {
            TransferScheduleGroupMechanism tmpChangeData = data as TransferScheduleGroupMechanism;
            // ChangeKind is tested as a flag, so any kind that carries the UnknownItem bit takes
            // this branch.
            if ((change.ChangeKind & ChangeKind.UnknownItem) == ChangeKind.UnknownItem)
            {
                item = new ItemScheduleGroupMetadata();
                ItemScheduleGroupMetadata itemScheduleMetadata = item as ItemScheduleGroupMetadata;
                if (itemScheduleMetadata != null && tmpChangeData != null)
                {
                    itemScheduleMetadata.ItemId = change.ItemId;

                    itemScheduleMetadata.Uri = tmpChangeData.Uri;
                }
            }
            else if (!metadataStore.TryGetItem(change.ItemId, out item))
            {
                item = new ItemScheduleGroupMetadata();
                ItemScheduleGroupMetadata itemScheduleMetadata = item as ItemScheduleGroupMetadata;
                if (itemScheduleMetadata != null)
                {
                    item.ItemId = change.ItemId;

                    if (data == null)
                    {
                        itemScheduleMetadata.Uri = string.Empty;
                    }
                    else if (tmpChangeData != null)
                    {
                        itemScheduleMetadata.Uri = tmpChangeData.Uri;
                    }
                }
            }
        }
        #endregion Group Remote Unit

        #region Group Local Unit
        /// <summary>
        /// Turns each folder in _listAllFolders into a calendar group keyed by the name from
        /// GetNameFromFolder. Example: two folders both resolving to "Work" yield a single group,
        /// and GroupSUIDInfo keeps the EntryID of the first one met. Folders with no name, or named
        /// "default" in any letter case, are left out.
        /// </summary>
        private Dictionary<string, CalendarGroupItem> GetGroupInfo()
        {
            Dictionary<string, MGOutlookProvider.MAPIFolder>.Enumerator enumerator = _listAllFolders.GetEnumerator();
            Dictionary<string, CalendarGroupItem> dic = new Dictionary<string, CalendarGroupItem>();
            while (enumerator.MoveNext())
            {
                var currentfolder = enumerator.Current.Value;
                string strFolderFullName = GetNameFromFolder(currentfolder, enumerator.Current.Key);

                // The case-insensitive test excludes "Default", "DEFAULT" and "default" alike.
                if (strFolderFullName != null && (!strFolderFullName.ToUpperInvariant().Equals("DEFAULT")))
                {
                    if (!dic.ContainsKey(strFolderFullName))
                    {
                        // One record id is used per distinct name, in dictionary enumeration
                        // order.
                        dic.Add(strFolderFullName, ConvertTargetGroup2Kies(strFolderFullName));
                    }

                    if (GroupSUIDInfo == null)
                        GroupSUIDInfo = new Dictionary<string, string>();

                    // A name already present keeps its original EntryID, even if the folder now
                    // found under that name is a different one.
                    if (!GroupSUIDInfo.ContainsKey(strFolderFullName))
                    {
                        GroupSUIDInfo.Add(strFolderFullName, enumerator.Current.Value.EntryID);
                    }


                }
            }
            return dic;
        }

        /// <summary>
        /// Calendar group change detection. It rebuilds GroupInfo from the folder list and loads
        /// the group table keyed by EntryID. It inserts metadata for unseen EntryIDs and updates
        /// entries whose stored name differs. Table entries whose EntryID no longer appears among
        /// the GroupSUIDInfo values are tombstoned. Every touched name goes into
        /// _dicChangedGroupNameForOutlook, and deleted names also go into _deleteGroupList.
        /// </summary>
        protected void FindLocalChangeForCalendarGroup(int iSequence, ref int iCurrent, int iTotal)
        {
            SetLastProcessMethodInfo("Begin : FindLocalChangeForCalendarGroup");
            // Cleared first, so the dictionary lists only the group names met in this scan.
            _dicChangedGroupNameForOutlook.Clear();

            GroupInfo = GetGroupInfo();
            if (null == GroupInfo)
                return;

            Dictionary<string, object> groupHash = MakeTargetMetadataHash(SYNC_TABLES.Group);

            foreach (KeyValuePair<string, CalendarGroupItem> gname in GroupInfo)
            {
                MGOutlookProvider.MAPIFolder EventGroup = null;

                // if this is new group.
                if (GetMAPIFolderFromName(gname.Key, out EventGroup))
                {
                    // The EntryID is the key shared by the group table and the metadata Suid.
                    string EventGroupId = EventGroup.EntryID;
                    CalendarGroupItem Group = gname.Value;

                    if (!groupHash.ContainsKey(EventGroupId))
                    {
                        SetInsertMetaForGroup(SYNC_TABLES.CalendarGroup, EventGroupId, Group.Name, null, null);
                    }
                    // check change group
                    else if (((ItemScheduleGroupMetadata)groupHash[EventGroupId]).Uri != Group.Name)
                    {
                        SetUpdateMetaForGroup(SYNC_TABLES.CalendarGroup, EventGroupId, DateTime.MinValue, Group.Name);
                    }

                    // Every live group name is recorded, changed or not; a name is stored as both
                    // key and value.
                    if (!_dicChangedGroupNameForOutlook.ContainsKey(Group.Name))
                        _dicChangedGroupNameForOutlook.Add(Group.Name, Group.Name);
                }
            }

            // Keys are gathered during the pass over groupHash, and the tombstone calls run only
            // after that enumeration ends. Example: the table holds A and B while the
            // GroupSUIDInfo values hold only A, so B is tombstoned and its Uri is added to
            // _deleteGroupList.
            List<string> deletedList = null;
            foreach (var data in groupHash)
            {
                // ContainsValue scans every stored EntryID, so this check is linear in the number
                // of groups seen.
                if (GroupSUIDInfo == null || !GroupSUIDInfo.ContainsValue(data.Key))
                {
                    if (deletedList == null)
                        deletedList = new List<string>();

                    deletedList.Add(data.Key);

                    // Entries that are already tombstoned are collected too. SetDeleteMetaForGroup
                    // leaves them unchanged, but their names are still appended to
                    // _deleteGroupList.
                    if (data.Value != null && data.Value is ItemScheduleGroupMetadata)
                    {
                        ItemScheduleGroupMetadata it = data.Value as ItemScheduleGroupMetadata;
                        _deleteGroupList.Add(it.Uri);

                        if (!(_dicChangedGroupNameForOutlook.ContainsKey(it.Uri)))
                            _dicChangedGroupNameForOutlook.Add(it.Uri, it.Uri);
                    }
                }
            }
            if (deletedList != null && deletedList.Count > 0)
            {
                foreach (string strDeletedData in deletedList)
                {
                    SetDeleteMetaForGroup(SYNC_TABLES.CalendarGroup, strDeletedData);
                }
            }
            SetLastProcessMethodInfo("End : FindLocalChangeForCalendarGroup");

        }

        /// <summary>
        /// Picks the task-group or the calendar-group scan from the provider's mode flag.
        /// </summary>
        public void FindLocalChangeForGroup(int iSequence, ref int iCurrent, int iTotal)
        {
            SetLastProcessMethodInfo("Begin : FindLocalChangeForGroup");
            if (_IsTask)
                FindLocalChangeForTaskGroup(iSequence, ref iCurrent, iTotal);
            else
                FindLocalChangeForCalendarGroup(iSequence, ref iCurrent, iTotal);

            SetLastProcessMethodInfo("End : FindLocalChangeForGroup");
        }

        /// <summary>
        /// Convenience overload that starts both counters at zero.
        /// </summary>
        public void FindLocalChangeForGroup(int iSequence)
        {
            int iCurrent = 0;
            int iTotal = 0;

            FindLocalChangeForGroup(iSequence, ref iCurrent, iTotal);
        }

        /// <summary>
        /// Writes a brand-new group entry. Its type is ItemScheduleGroupMetadata or
        /// ItemTaskGroupMetadata, chosen by the table argument. It gets a random global id, both
        /// versions at the current tick of replica 0, and the folder EntryID as Suid.
        /// </summary>
        public void SetInsertMetaForGroup(SYNC_TABLES type, string suid, string keyName, string hashString, object pimsitem)
        {
            SetLastProcessMethodInfo("Begin : SetInsertMetaForGroup");
            ItemScheduleGroupMetadata ig = null;
            // ig is declared as ItemScheduleGroupMetadata yet receives an ItemTaskGroupMetadata,
            // so task group metadata derives from the calendar group type.
            if (type == SYNC_TABLES.CalendarGroup)
                ig = new ItemScheduleGroupMetadata();
            else if (type == SYNC_TABLES.TaskGroup)
                ig = new ItemTaskGroupMetadata();

            ig.Uri = keyName;
            ig.IsTombstone = false;
            // The prefix is zero and the GUID is random, so every insert produces a new item id
            // even for a name seen before.
            ig.ItemId = new SyncId(new SyncGlobalId(0, Guid.NewGuid()));
            // Replica key 0 refers to the local replica. Creation and change versions start equal,
            // which LoadChangeData later reads as "never modified since creation".
            ig.CreationVersion = new SyncVersion(0, _tickCount);
            ig.ChangeVersion = ig.CreationVersion;
            ig.Suid = suid;

            metadataStore.SetItemInfo(ig);
            DebugPrint(string.Format("SetInsertMetaForGroup name='{0}'", keyName), SYNC_TYPE.Outlook_Contact);
            SetLastProcessMethodInfo("End : SetInsertMetaForGroup");
        }

        /// <summary>
        /// Renames an existing group entry found by Suid in the table for the given type, then
        /// stamps a new change version at the current tick and saves it. An unknown Suid leaves the
        /// store untouched.
        /// </summary>
        public void SetUpdateMetaForGroup(SYNC_TABLES type, string suid, DateTime lastModified, string groupName)
        {
            SetLastProcessMethodInfo("Begin : SetUpdateMetaForGroup");
            ItemMetadata itemToUpdate = null;
            if (type == SYNC_TABLES.CalendarGroup)
            {
                metadataStore.TryGetItemScheduleGroup(suid, out itemToUpdate);
                if (itemToUpdate == null)
                    return;
                (itemToUpdate as ItemScheduleGroupMetadata).Uri = groupName;
            }
            else if (type == SYNC_TABLES.TaskGroup)
            {
                metadataStore.TryGetItemTaskGroup(suid, out itemToUpdate);
                if (itemToUpdate == null)
                    return;
                (itemToUpdate as ItemTaskGroupMetadata).Uri = groupName;
            }
            // A new change version is what makes the sync runtime report this group as changed.
            itemToUpdate.ChangeVersion = new SyncVersion(0, _tickCount);
            itemToUpdate.LastWriteTimeUtc = System.DateTime.Now;

            metadataStore.SetItemInfo(itemToUpdate);
            SetLastProcessMethodInfo("End : SetUpdateMetaForGroup");
        }
        /// <summary>
        /// Tombstones a group entry found by Suid. A missing or already tombstoned entry is left
        /// alone, so repeated calls with the same Suid change the store only once.
        /// </summary>
        public void SetDeleteMetaForGroup(SYNC_TABLES type, object suid)
        {
            ItemMetadata mi = null;
            if (type == SYNC_TABLES.CalendarGroup)
                metadataStore.TryGetItemScheduleGroup(suid as string, out mi);
            else if (type == SYNC_TABLES.TaskGroup)
                metadataStore.TryGetItemTaskGroup(suid as string, out mi);

            if (mi == null) return;
            if (mi.IsTombstone)
                return;

            mi.IsTombstone = true;
            // Bumping the change version along with the tombstone lets the deletion be enumerated
            // as a change.
            mi.ChangeVersion = new SyncVersion(0, _tickCount);
            metadataStore.SetItemInfo(mi);
            if (type == SYNC_TABLES.CalendarGroup)
                DebugPrint(string.Format("SetDeleteMetaForGroup name='{0}'", (mi as ItemScheduleGroupMetadata).Uri), SYNC_TYPE.Outlook_Schedule);
            else if (type == SYNC_TABLES.TaskGroup)
                DebugPrint(string.Format("SetDeleteMetaForGroup name='{0}'", (mi as ItemTaskGroupMetadata).Uri), SYNC_TYPE.Outlook_Todo);
            SetLastProcessMethodInfo("End : SetDeleteMetaForGroup");
        }

        /// <summary>
        /// Groups are scanned only when the sequence is 1, and before schedule items, so the group
        /// metadata for that pass is written first. Schedule items are scanned on every sequence.
        /// </summary>
        protected override void FindLocalChanges(int iSequence)
        {
            if (iSequence == 1)
            {
                FindLocalChangeForGroup(iSequence);
            }
            FindLocalChangeForSchedule(iSequence);
        }
        #endregion Group Local Unit

        #region Category
        /// <summary>
        /// Collects category-based group info from either every known folder or only the selected
        /// one. Selection compares the folder key, with its two leading characters removed and
        /// backslashes replaced by '&gt;', against _selectedFullFolderPath. Example: a key of
        /// \\Mailbox\Calendar becomes Mailbox&gt;Calendar.
        /// </summary>
        protected Dictionary<string, CalendarGroupItem> GetUsedCategoryInfo()
        {
            Dictionary<string, CalendarGroupItem> dicGroupInfo = new Dictionary<string, CalendarGroupItem>();

            if (_bAllFolders)
            {
                foreach (KeyValuePair<string, MGOutlookProvider.MAPIFolder> folder in _listAllFolders)
                {
                    MGOutlookProvider.MAPIFolder _Folder = folder.Value;
                    GetUsedCategoryInfoFromFolder(_Folder, dicGroupInfo);
                }
            }
            else
            {
                foreach (KeyValuePair<string, MGOutlookProvider.MAPIFolder> folder in _listAllFolders)
                {
                    string folderPath = folder.Key.Remove(0, 2).Replace(@"\", ">");
                    if (folderPath.Equals(_selectedFullFolderPath))
                    {
                        MGOutlookProvider.MAPIFolder _Folder = folder.Value;
                        GetUsedCategoryInfoFromFolder(_Folder, dicGroupInfo);
                    }
                }
            }


            return dicGroupInfo;
        }

        private void GetUsedCategoryInfoFromFolder(MGOutlookProvider.MAPIFolder folder, Dictionary<string, CalendarGroupItem> dicGroupInfo)
        {
        }

        /// <summary>
        /// Makes a calendar group record from a folder name. The account name, account type and
        /// display colour are fixed literals, and the record id comes from the shared counter. Any
        /// exception results in null.
        /// </summary>
        protected CalendarGroupItem ConvertTargetGroup2Kies(string group)
        {
            CalendarGroupItem newGroup;
            try
            {
                newGroup = new CalendarGroupItem()
                {
                    RecordID = group_recordid++,
                    AccountName = "My calendar",
                    AccountType = "LOCAL",
                    Name = group,
                    CalendarDisplayColor = "#04b5ff"
                };
                return newGroup;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Makes a calendar group record from an Outlook category. A null category, or one with no
        /// name, gives null before any record id is used. The category colour is translated by
        /// SyncHelper.ConvertColorOutlook2Kies.
        /// </summary>
        protected CalendarGroupItem ConvertTargetGroup2Kies(MGOutlookProvider.Category cat)
        {
            CalendarGroupItem newGroup;

            try
            {
                if (cat == null || cat.Name == null)
                    return null;

                newGroup = new CalendarGroupItem()
                {
                    RecordID = group_recordid++,
                    AccountName = "My calendar",
                    AccountType = "LOCAL",
                    Name = cat.Name,
                    CalendarDisplayColor = SyncHelper.ConvertColorOutlook2Kies(cat.Color)
                };
                return newGroup;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Entry point for outgoing data. It first enforces the device item cap on newly created
        /// items, then hands off by metadata type to the schedule, task-group or calendar-group
        /// loader. Any other type yields null.
        /// </summary>
        public override object LoadChangeData(LoadChangeContext context)
        {
            SetLastProcessMethodInfo("Begin : LoadChangeData");

            #region Cut data under MAX..
            // Equal creation and change versions (same replica key and tick count) on an Update
            // mark an item never modified since it was created, which is the only case the cap
            // applies to.
            if (context.ItemChange.ChangeKind == ChangeKind.Update &&
                context.ItemChange.ChangeVersion.ReplicaKey == context.ItemChange.CreationVersion.ReplicaKey &&
                context.ItemChange.ChangeVersion.TickCount == context.ItemChange.CreationVersion.TickCount
                )
            {
                // Example: with 990 items already on the phone, 10 added in this run and a maximum
                // of 1000, 990 + 10 ≥ 1000, so the new item's metadata is deleted and nothing is
                // sent. With 9 added it is sent and the added count becomes 10.
                if (PhonePrevItemCount + PhoneRealAddedCount >= PhoneMaxItemCount)
                {
                    metadataStore.DeleteItem(context.ItemChange.ItemId);
                    return null;
                }
                else
                {
                    PhoneRealAddedCount++;
                }

            }

            #endregion
            DebugPrint("Enter LoadChangeData Function...", SYNC_TYPE.Outlook_Schedule);

            ItemMetadata item = null;

            metadataStore.TryGetItem(context.ItemChange.ItemId, out item);

            // Tombstones have no data to load, so asking for one throws.
            if (item.IsTombstone)
            {
                throw new InvalidOperationException("Cannot load change data for a deleted item.");
            }

            object data = null;
            if (item is ItemScheduleMetadata)
            {
                return LoadChangeDataForSchedule(item);
            }
            else if (item is ItemTaskGroupMetadata)
            {
                return LoadChangeDataForTaskGroup(item);
            }
            else if (item is ItemScheduleGroupMetadata)
            {
                return LoadChangeDataForGroup(item);
            }

            DebugPrint("Leave LoadChangeData Function with NULL !!", SYNC_TYPE.Outlook_Contact);
            SetLastProcessMethodInfo("End : LoadChangeData");
            return data;
        }


        /// <summary>
        /// Removes the category sName from appointments, using the same choice between all folders
        /// and the selected folder as GetUsedCategoryInfo.
        /// </summary>
        protected void DeleteCategoryForAllSchedule(string sName)
        {
            if (_bAllFolders)
            {
                foreach (KeyValuePair<string, MGOutlookProvider.MAPIFolder> folder in _listAllFolders)
                {
                    MGOutlookProvider.MAPIFolder _Folder = folder.Value;
                    DeleteCategoryForAllSchedule(_Folder, sName);
                }
            }
            else
            {
                foreach (KeyValuePair<string, MGOutlookProvider.MAPIFolder> folder in _listAllFolders)
                {
                    string folderPath = folder.Key.Remove(0, 2).Replace(@"\", ">");
                    if (folderPath.Equals(_selectedFullFolderPath))
                    {
                        MGOutlookProvider.MAPIFolder _Folder = folder.Value;
                        DeleteCategoryForAllSchedule(_Folder, sName);
                    }
                }
            }
        }

        /// <summary>
        /// For each appointment in the folder that has categories, the comma-separated list is
        /// rebuilt without sName and saved. Matching happens after leading spaces are trimmed and
        /// is case-sensitive. Example: "Work, Home, Gym" with sName "Home" becomes "Work;Gym".
        /// Items other than appointments are skipped.
        /// </summary>
        private void DeleteCategoryForAllSchedule(MGOutlookProvider.MAPIFolder folder, string sName)
        {
            foreach (object item in folder.Items)
            {
                // only appointments carry the category
                if (item is MGOutlookProvider.AppointmentItem)
                {
                    MGOutlookProvider.AppointmentItem aptitem = item as MGOutlookProvider.AppointmentItem;
                    if (!string.IsNullOrEmpty(aptitem.Categories))
                    {
                        string[] tempCategory = aptitem.Categories.Split(new char[] { ',' });
                        string newCategory = string.Empty;
                        foreach (string temp in tempCategory)
                        {
                            string strTemp = temp.TrimStart(new char[] { ' ' });
                            if (strTemp == sName)
                                continue;
                            if (!string.IsNullOrEmpty(newCategory))
                                newCategory += ";";
                            newCategory += strTemp;
                        }
                        aptitem.Categories = newCategory;
                        // Save runs for every appointment with categories, whether or not sName
                        // was present.
                        aptitem.Save();
                    }
                }
            }
        }
        #endregion Category
        #region ScheduleGroup origout
        /// <summary>
        /// Hands an incoming change to the schedule, task-group or calendar-group applier, chosen
        /// by metadata type. Other metadata types are ignored. As in LoadChangeData, the task-group
        /// test precedes the calendar-group test.
        /// </summary>
        public override void ApplyChangeData(SaveChangeAction saveAction, ItemChange change, ItemMetadata item, SaveChangeContext saveChangeContext)
        {
            DebugPrint("Enter ApplyChangeData Function...", SYNC_TYPE.Outlook_Contact);
            SetLastProcessMethodInfo("Begin : ApplyChangeData");

            if (item is ItemScheduleMetadata)
            {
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

            DebugPrint("Leave ApplyChangeData Function...", SYNC_TYPE.Outlook_Contact);
            SetLastProcessMethodInfo("End : ApplyChangeData");
        }

        /// <summary>
        /// Hands first-sync duplicate checks to the matching handler by metadata type. The early
        /// null assignment covers the final NoDuplicate path, since an out parameter must be set
        /// before returning.
        /// </summary>
        public override FirstSyncDuplicateState CheckDuplicate(ref ItemMetadata item, object sourceItem, out object targetItem)
        {
            SetLastProcessMethodInfo("Begin : CheckDuplicate");
            targetItem = null;
            if (item is ItemScheduleMetadata)
            {
                return CheckDuplicateForSchedule(ref item, sourceItem, out targetItem);

            }
            else if (item is ItemTaskGroupMetadata)
            {
                return CheckDuplicateForTaskGroup(ref item, sourceItem, out targetItem);

            }
            else if (item is ItemScheduleGroupMetadata)
            {
                return CheckDuplicateForGroup(ref item, sourceItem, out targetItem);

            }
            return FirstSyncDuplicateState.NoDuplicate;
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// Chooses the metadata handler from the transfer object's runtime type. With no data, the
        /// stored entry is used if one exists; otherwise a fresh schedule entry with an empty
        /// subject is created. An unrecognised transfer type leaves item as passed in.
        /// </summary>
        public override void GetMetadataItem(ref ItemMetadata item, TransferMechanism data, ItemChange change)
        {
            if (data is TransferScheduleMechanism)
            {
                GetMetadataItemForSchedule(ref item, data, change);
            }
            else if (data is TransferScheduleGroupMechanism)
            {
                GetMetadataItemForGroup(ref item, data, change);
            }
            else if (data is TransferTaskGroupMechanism)
            {
                GetMetadataItemForTaskGroup(ref item, data, change);
            }
            else if (data == null && !metadataStore.TryGetItem(change.ItemId, out item))
            {
                item = new ItemScheduleMetadata();
                ItemScheduleMetadata itemScheduleMetadata = item as ItemScheduleMetadata;
                if (null != itemScheduleMetadata)
                {
                    item.ItemId = change.ItemId;

                    if (data == null)
                    {
                        itemScheduleMetadata.Subject = string.Empty;
                    }
                    else
                    {
                        TransferScheduleMechanism tData = data as TransferScheduleMechanism;
                        itemScheduleMetadata.Subject = tData.Subject;
                        itemScheduleMetadata.StartTime = tData.StartTime;
                        itemScheduleMetadata.EndTime = tData.EndTime;
                    }

                }
            }
        }
        #endregion Group Orgin
        #region TaskGroup
        #region Task Group Local Unit
        /// <summary>
        /// Task-mode copy of the calendar group scan. It uses TaskGroupInfo, TaskGroupSUIDInfo and
        /// the TaskGroup metadata types, but reads the same Group table through
        /// MakeTargetMetadataHash.
        /// </summary>
        protected void FindLocalChangeForTaskGroup(int iSequence, ref int iCurrent, int iTotal)
        {
            SetLastProcessMethodInfo("Begin : FindLocalChangeForGroup");
            // Shares _dicChangedGroupNameForOutlook with the calendar scan, so whichever scan runs
            // resets the names left by the other.
            _dicChangedGroupNameForOutlook.Clear();

            TaskGroupInfo = GetGroupInfoForTask();
            if (null == TaskGroupInfo)
                return;

            Dictionary<string, object> groupHash = MakeTargetMetadataHash(SYNC_TABLES.Group);

            foreach (KeyValuePair<string, TodoGroupItem> gname in TaskGroupInfo)
            {
                MGOutlookProvider.MAPIFolder EventGroup = null;

                // if this is new group.
                if (GetMAPIFolderFromName(gname.Key, out EventGroup))
                {
                    string EventGroupId = EventGroup.EntryID;
                    TodoGroupItem Group = gname.Value;

                    if (!groupHash.ContainsKey(EventGroupId))
                    {
                        SetInsertMetaForGroup(SYNC_TABLES.TaskGroup, EventGroupId, Group.Name, null, null);
                    }
                    // check change group
                    else if (((ItemTaskGroupMetadata)groupHash[EventGroupId]).Uri != Group.Name)
                    {
                        SetUpdateMetaForGroup(SYNC_TABLES.TaskGroup, EventGroupId, DateTime.MinValue, Group.Name);
                    }

                    if (!_dicChangedGroupNameForOutlook.ContainsKey(Group.Name))
                        _dicChangedGroupNameForOutlook.Add(Group.Name, Group.Name);
                }
            }

            List<string> deletedList = null;
            foreach (var data in groupHash)
            {
                // Same deletion rule as the calendar scan: an EntryID absent from the
                // TaskGroupSUIDInfo values is tombstoned.
                if (TaskGroupSUIDInfo == null || !TaskGroupSUIDInfo.ContainsValue(data.Key))
                {
                    if (deletedList == null)
                        deletedList = new List<string>();

                    deletedList.Add(data.Key);

                    if (data.Value != null && data.Value is ItemTaskGroupMetadata)
                    {
                        ItemTaskGroupMetadata it = data.Value as ItemTaskGroupMetadata;
                        _deleteGroupList.Add(it.Uri);

                        if (!(_dicChangedGroupNameForOutlook.ContainsKey(it.Uri)))
                            _dicChangedGroupNameForOutlook.Add(it.Uri, it.Uri);
                    }
                }
            }
            if (deletedList != null && deletedList.Count > 0)
            {
                foreach (string strDeletedData in deletedList)
                {
                    SetDeleteMetaForGroup(SYNC_TABLES.TaskGroup, strDeletedData);
                }
            }
            SetLastProcessMethodInfo("End : FindLocalChangeForTaskGroup");
        }
        #endregion Task Group Local Unit
        #region Task Remote Unit
        /// <summary>
        /// Builds transfer data for an appointment found by Suid. Any non-null categories set
        /// CalendarGroup to -1. The group name is cleared only when the whole category string
        /// equals a name in _deleteGroupList, so "Work, Home" does not match a deleted "Work".
        /// </summary>
        public object LoadChangeDataForTask(ItemMetadata item)
        {
            SetLastProcessMethodInfo("Begin : LoadChangeDataForTask");
            TransferScheduleMechanism data = null;
            ItemScheduleMetadata itemSchedule = item as ItemScheduleMetadata;

            MGOutlookProvider.AppointmentItem targetAppointment = FindAppointmentItem(item.Suid);
            if (targetAppointment != null)
            {
                CalendarItem targetSchedule = GetCalendarItem(targetAppointment);
                if (targetAppointment.Categories != null)
                {
                    targetSchedule.CalendarGroup = -1;
                    if (_deleteGroupList.Contains(targetAppointment.Categories))
                    {
                        targetSchedule.CalendarGroupName = "";
                    }
                }
                if (null != targetSchedule)
                {
                    data = new TransferScheduleMechanism(targetSchedule, itemSchedule.Subject, itemSchedule.StartTime, itemSchedule.EndTime, itemSchedule.AlterEndTime);
                    // The stored snapshot travels with the transfer object, next to the freshly
                    // read appointment.
                    data.OldItemData = itemSchedule.ItemOldData;
                }
            }
            SetLastProcessMethodInfo("End : LoadChangeDataForSchedule");
            return data;
        }
        public object LoadChangeDataForTaskGroup(ItemMetadata item)
        {
            SetLastProcessMethodInfo("Begin : LoadChangeDataForTaskGroup");
            TransferTaskGroupMechanism data = null;
            ItemTaskGroupMetadata itemGroup = item as ItemTaskGroupMetadata;

            if (itemGroup == null)
                return null;

            if (null != item.Suid)
            {
                // get group
                TodoGroupItem Group = ConvertTargetGroup2KiesForTask(itemGroup.Uri);
                if (null == Group)
                    return null;
                // create transfer data
                data = new TransferTaskGroupMechanism(Group, Group.Name);

                itemGroup.ItemOldData = Group;
                itemGroup.Uri = Group.Name;
                metadataStore.SetItemInfo(item);
                data.OldItemData = Group;
                return data;
            }

            SetLastProcessMethodInfo("End : LoadChangeDataForTaskGroup");
            return data;
        }

        /// <summary>
        /// Task-group counterpart of the calendar group applier, working under the default Tasks
        /// folder. Failures are logged without returning early, the counters rise after each try
        /// block, and a failed create does not tombstone the item.
        /// </summary>
        public void ApplyChangeDataForTaskGroup(SaveChangeAction saveAction, ItemChange change, ItemMetadata item, SaveChangeContext saveChangeContext)
        {
            SetLastProcessMethodInfo("Begin : ApplyChangeDataForTaskGroup");
            if (item == null)
                return;

            if (!(item is ItemTaskGroupMetadata))
                return;

            TransferTaskGroupMechanism mechanismChange = saveChangeContext.ChangeData as TransferTaskGroupMechanism;

            item.MappedItem = true;
            if (mechanismChange != null && !string.IsNullOrEmpty(mechanismChange.Uri))
                DebugPrint("TaskGroup = " + mechanismChange.Uri, SYNC_TYPE.Outlook_Todo);
            if (saveAction != SaveChangeAction.UpdateVersionAndMergeData)
            {
                // Same branch rule as the calendar applier: live non-delete changes rename or
                // create, and a tombstone is revived only by Update with Create.
                if ((change.ChangeKind != ChangeKind.Deleted && saveAction != SaveChangeAction.UpdateVersionOnly) && !item.IsTombstone ||
                    (change.ChangeKind == ChangeKind.Update && saveAction == SaveChangeAction.Create && item.IsTombstone))
                {
                    // 1. Restore metadata
                    item.IsTombstone = false;

                    // 2. Convert data
                    TodoGroupItem Group = mechanismChange.ItemData as TodoGroupItem;

                    // 3. Apply data
                    MGOutlookProvider.MAPIFolder TodoGroup = null;
                    object existing = null;

                    Dictionary<string, object> targetTable = MakeTargetMetadataHash(SYNC_TABLES.Group);
                    DebugPrint("MakeTargetMetadataHash Finished.", SYNC_TYPE.Outlook_Todo);
                    if ((null != item.Suid) && (targetTable.TryGetValue(item.Suid, out existing)))
                    {
                        DebugPrint("Updating ToDoGroup", SYNC_TYPE.Outlook_Todo);
                        // if item has metadata and same item, update it.
                        try
                        {
                            ItemTaskGroupMetadata i = existing as ItemTaskGroupMetadata;
                            if (i != null && GetMAPIFolderFromName(i.Uri, out TodoGroup))
                            {
                                TodoGroup.Name = Group.Name;
                            }
                        }
                        catch (Exception ex)
                        {
                            DebugPrint("Updating ToDoGroup is Fail", SYNC_TYPE.Outlook_Todo);
                            DebugPrint(ex.ToString(), SYNC_TYPE.Outlook_Todo);
                        }
                        // Counted whether the rename succeeded or threw.
                        UpdatedCount++;
                    }
                    else
                    {
                        DebugPrint("Creating ToDoGroup", SYNC_TYPE.Outlook_Todo);
                        // else create new item
                        try
                        {
                            OutlookProvider_Helper Helper = new OutlookProvider_Helper();
                            MGOutlookProvider.NameSpace mapiNamespace = Helper.GetNS();
                            // New task groups are created as task-type subfolders of the default
                            // Tasks folder.
                            MGOutlookProvider.MAPIFolder tempCalendar = mapiNamespace.GetDefaultFolder(MGOutlookProvider.OlDefaultFolders.olFolderTasks);

                            //Folders.Add(name, defaultItemType)
                            TodoGroup = tempCalendar.Folders.Add(Group.Name, MGOutlookProvider.OlDefaultFolders.olFolderTasks);
                            // Registers the folder under the default folder path plus its name. A
                            // duplicate key makes Add throw, and the catch below only logs it.
                            _listAllFolders.Add(_oDefaultFolder.FolderPath + "\\" + Group.Name, TodoGroup);
                        }
                        catch (Exception ex)
                        {
                            DebugPrint("Creating ToDoGroup is Fail", SYNC_TYPE.Outlook_Todo);
                            DebugPrint(ex.ToString(), SYNC_TYPE.Outlook_Todo);
                        }
                        // Counted as added even when the create threw.
                        AddedCount++;
                    }
                    // 4. Update remote metadata
                    if (TodoGroup != null)
                    {
                        try
                        {
                            // A successful rename or create stores the folder EntryID as Suid, the
                            // key the task group scan uses for its lookup.
                            item.Suid = TodoGroup.EntryID;
                            (item as ItemTaskGroupMetadata).Uri = Group.Name;
                            (item as ItemTaskGroupMetadata).ItemOldData = Group;
                        }
                        catch (Exception COMex)
                        {
                            DebugPrint("Other Error", SYNC_TYPE.Outlook_Todo);
                            DebugPrint(COMex.ToString(), SYNC_TYPE.Outlook_Todo);
                        }
                    }

                }
                else
                {
                    // 1. Delete Item.
                    try
                    {
                        // Only tombstoned entries delete a folder, found by the last stored name;
                        // the counter rises even if no folder matched.
                        if (item.IsTombstone)
                        {
                            ItemTaskGroupMetadata ig = item as ItemTaskGroupMetadata;
                            MGOutlookProvider.MAPIFolder TodoGroup = null;
                            if (GetMAPIFolderFromName(ig.Uri, out TodoGroup))
                            {
                                TodoGroup.Delete();
                            }
                            DeletedCount++;
                        }
                    }
                    catch (Exception ex)
                    {
                        DebugPrint("Other Error", SYNC_TYPE.Outlook_Todo);
                        DebugPrint(ex.ToString(), SYNC_TYPE.Outlook_Todo);
                    }
                }
            }
            DebugPrint("Leave ApplyChangeDataForTaskGroup Function...", SYNC_TYPE.Outlook_Todo);
            SetLastProcessMethodInfo("End : ApplyChangeDataForTaskGroup");
        }

        /// <summary>
        /// Task-group counterpart of the calendar duplicate check. It merges with an existing task
        /// group entry of the same name and returns TotallySame; otherwise, and for any
        /// non-task-group match, it returns NoDuplicate.
        /// </summary>
        public FirstSyncDuplicateState CheckDuplicateForTaskGroup(ref ItemMetadata item, object sourceItem, out object targetItem)
        {
            SetLastProcessMethodInfo("Begin : CheckDuplicateForGroup");
            ItemTaskGroupMetadata target = item as ItemTaskGroupMetadata;
            targetItem = null;
            if (target == null)
            {
                return FirstSyncDuplicateState.NoDuplicate;
            }

            if (metadataStore.Has(target.ItemId))
            {
                return FirstSyncDuplicateState.NoDuplicate;
            }

            ItemMetadata existing;
            if ((target.Uri.Length > 0) && (metadataStore.TryGetDuplicateItem(target.Uri, out existing)))
            {
                if (existing == null || !(existing is ItemTaskGroupMetadata))
                    return FirstSyncDuplicateState.NoDuplicate;
                target.Suid = existing.Suid;
                target.MappedItem = true;
                // The local entry's old data is carried over, so later comparisons start from what
                // the local side already held.
                target.ItemOldData = ((existing)as ItemTaskGroupMetadata).ItemOldData;
                metadataStore.ChangeItemInfo(existing, target);
                AddedCount++;
                DebugPrint(string.Format("Merged {0} {1} {2} {3}",
                                                      target.ItemId.ToString(),
                                                      target.Suid,
                                                      target.ChangeVersion.ToString(), target.Uri), SYNC_TYPE.Outlook_Todo);

                return FirstSyncDuplicateState.TotallySame;
            }

            return FirstSyncDuplicateState.NoDuplicate;
        }

        /// <summary>
        /// Task-group counterpart of GetMetadataItemForGroup. Unknown items get a fresh
        /// ItemTaskGroupMetadata. Stored ItemIds come from metadataStore. Missing ones get a fresh
        /// entry whose Uri comes from the transfer data, or is empty when there is no data.
        /// </summary>
        public void GetMetadataItemForTaskGroup(ref ItemMetadata item, TransferMechanism data, ItemChange change)
        {
            TransferTaskGroupMechanism tmpChangeData = data as TransferTaskGroupMechanism;
            if ((change.ChangeKind & ChangeKind.UnknownItem) == ChangeKind.UnknownItem)
            {
                item = new ItemTaskGroupMetadata();
                ItemTaskGroupMetadata itemScheduleMetadata = item as ItemTaskGroupMetadata;
                if (itemScheduleMetadata != null && tmpChangeData != null)
                {
                    itemScheduleMetadata.ItemId = change.ItemId;

                    itemScheduleMetadata.Uri = tmpChangeData.Uri;
                }
            }
            else if (!metadataStore.TryGetItem(change.ItemId, out item))
            {
                item = new ItemTaskGroupMetadata();
                ItemTaskGroupMetadata itemScheduleMetadata = item as ItemTaskGroupMetadata;
                if (itemScheduleMetadata != null)
                {
                    item.ItemId = change.ItemId;

                    if (data == null)
                    {
                        itemScheduleMetadata.Uri = string.Empty;
                    }
                    else if (tmpChangeData != null)
                    {
                        itemScheduleMetadata.Uri = tmpChangeData.Uri;
                    }
                }
            }
        }
        #endregion Task Remote Unit
        # region TaskGroup Orgin

        private Dictionary<string, TodoGroupItem> GetGroupInfoForTask()
        {
            Dictionary<string, MGOutlookProvider.MAPIFolder>.Enumerator enumerator = _listAllFolders.GetEnumerator();
            Dictionary<string, TodoGroupItem> dic = new Dictionary<string, TodoGroupItem>();
            while (enumerator.MoveNext())
            {
                var currentfolder = enumerator.Current.Value;
                string strFolderFullName = GetNameFromFolder(currentfolder, enumerator.Current.Key);

                if (strFolderFullName != null && (!strFolderFullName.ToUpperInvariant().Equals("DEFAULT")))
                {
                    if (!dic.ContainsKey(strFolderFullName))
                    {
                        dic.Add(strFolderFullName, ConvertTargetGroup2KiesForTask(strFolderFullName));
                    }

                    if (TaskGroupSUIDInfo == null)
                        TaskGroupSUIDInfo = new Dictionary<string, string>();

                    if (!TaskGroupSUIDInfo.ContainsKey(strFolderFullName))
                    {
                        TaskGroupSUIDInfo.Add(strFolderFullName, enumerator.Current.Value.EntryID);
                    }


                }
            }
            return dic;
        }

        /// <summary>
        /// Makes a task group record from a folder name, marked with Selected set to 1. Its record
        /// id comes from the counter shared with calendar groups, and any exception results in
        /// null.
        /// </summary>
        protected TodoGroupItem ConvertTargetGroup2KiesForTask(string group)
        {
            TodoGroupItem newGroup;
            try
            {
                newGroup = new TodoGroupItem()
                {
                    RecordID = group_recordid++,
                    Name = group,
                    Selected = 1
                };
                return newGroup;
            }
            catch
            {
                return null;
            }
        }
        #endregion TaskGroup Orgin
        #endregion TaskGroup
    }
}
