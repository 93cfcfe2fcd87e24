/*
 * Merges calendar, to-do and D-Day items from a PC file or another device into a target, and
 * queues the load, merge and save steps for import and export on the shared task manager. Merge
 * clones the source and hands it to CheckDuplication, which compares each source item with the
 * remaining source items and with the target, asks the user how to settle conflicts, and adds
 * adjusted copies into the target. While that runs, _target points at the target collection, and
 * the CollectionChanged handlers record every add, replace and remove into its ChangeLog.
 * CheckOverflow then trims that log against the target's per-type limits, and Merge clears _target
 * before returning. _countItemInDevice is set in Merge and read and reset in CheckOverflow, so
 * those two must run in that order.
 */
using System;
using System.Windows.Controls;
using System.Collections.Generic;
using Kies.Interface.Framework;
using Kies.Interface.Device;
using Kies.Plugin.DeviceHost;
using System.IO;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using SupportType = Kies.Common.DeviceServiceLib.DeviceDataService.Data.SupportType;
using Kies.Locale.Resources;
using Kies.UI.Dialogs;
using Kies.Interface.Util;
using System.Windows.Forms;

using System.ComponentModel;
using System.Management;
using Kies.Plugin.DeviceHost.Popup;
using DeviceHost.Popup;

namespace DeviceHost.Pims
{
    /// <summary>
    /// Workspace view model for calendar data. It also serves to-do data through the isTask paths,
    /// and S Planner when IsSupportSPlanner is set.
    /// </summary>
    public class CalendarWorkspaceViewModel : PimsWorkspaceViewModel
    {
        /// <summary>
        /// Leaves every field at the base class defaults.
        /// </summary>
        public CalendarWorkspaceViewModel() : base() { }
        /// <summary>
        /// Uses the host's own DeviceHelper as the target helper.
        /// </summary>
        public CalendarWorkspaceViewModel(IDeviceHost deviceHost) : this(deviceHost, deviceHost.DeviceHelper) { }
        public CalendarWorkspaceViewModel(IDeviceHost deviceHost, IDeviceHelper targetHelper)
            : base(deviceHost, targetHelper, PROFILECATEGORY_DEVICE.SCHEDULE, Res.MNU_Calendar, "Calendar")
        {
            // The current service is flagged stand-alone only on this constructor path.
            CurrentService.IsStandAlone = true;
        }
        public CalendarWorkspaceViewModel(IDeviceHost deviceHost, bool isWifiAutoBackup)
            : base(deviceHost, deviceHost.DeviceHelper, PROFILECATEGORY_DEVICE.SCHEDULE, Res.MNU_Calendar, "Calendar", isWifiAutoBackup)
        {
            // Batch import/export mode is on exactly when Wi-Fi auto backup is off, so one
            // instance never runs both unattended modes.
            IsBatchImportExportMode = !IsWifiAutoBackup;
        }
        public CalendarWorkspaceViewModel(IDeviceHost deviceHost, bool isWifiAutoBackup, bool isBatchImportExport)
            : base(deviceHost, deviceHost.DeviceHelper, PROFILECATEGORY_DEVICE.SCHEDULE, Res.MNU_Calendar, "Calendar", isWifiAutoBackup, isBatchImportExport)
        {
            // Same rule as the previous constructor: Wi-Fi auto backup wins over batch mode.
            IsBatchImportExportMode = !IsWifiAutoBackup;
        }
        public CalendarWorkspaceViewModel(IDeviceHost deviceHost, bool isWifiAutoBackup, bool isBatchImportExport,bool isSupportSPlanner)
            : this(deviceHost, isWifiAutoBackup, isBatchImportExport)
        {
            // Runs after the chained constructor, so the S Planner label set here replaces the
            // Calendar label the base constructor received.
            IsSupportSPlanner = isSupportSPlanner;
        }

        private bool _isSupportSPlanner = false;

        /// <summary>
        /// The setter also rewrites PluginTypeString, which is passed to every queued task and
        /// picks the resource label shown for the workspace.
        /// </summary>
        public bool IsSupportSPlanner
        {
            get { return _isSupportSPlanner; }
            set {
                _isSupportSPlanner = value;
                if (_isSupportSPlanner)
                {
                    PluginTypeString = Res.MNU_SPlanner;
                }
                else {
                    PluginTypeString = Res.MNU_Calendar;
                }
            }
        }

        /// <summary>
        /// The collection whose change events are being logged. CheckDuplication sets it and Merge
        /// clears it, and all three CollectionChanged handlers do nothing while it is null.
        /// </summary>
        private CalendarItems _target = null;
        /// <summary>
        /// Target item count taken at the start of Merge, before any source items are added.
        /// CheckOverflow uses it to work out how many newly added items still fit, and resets it to
        /// 0.
        /// </summary>
        private int _countItemInDevice = 0;
        /// <summary>
        /// Treats the data as schedules; only the isTask overload below can request to-do group
        /// merging.
        /// </summary>
        private object CheckDuplication(CalendarItems source, CalendarItems target)
        {
            return CheckDuplication(source, target, false);
        }

        /// <summary>
        /// Finds a group name by a linear search on SUID. When no group matches it returns an empty
        /// string, so all unmatched items end up with the same group name when names are compared.
        /// </summary>
        private string UpdateItemGroupName(int index, ObservableCollection<CalendarGroupItem> groupInfo)
        {
            foreach (CalendarGroupItem item in groupInfo)
            {
                if (index == item.SUID)
                {
                    return item.Name;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Same lookup over to-do groups; the SUID spaces of the two group lists are searched
        /// separately.
        /// </summary>
        private string UpdateItemGroupName(int index, ObservableCollection<TodoGroupItem> groupInfo)
        {
            foreach (TodoGroupItem item in groupInfo)
            {
                if (index == item.SUID)
                {
                    return item.Name;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the target with a filled ChangeLog, or null when the user cancels a conflict
        /// prompt or the device disconnects. The source is changed in place: unsupported types are
        /// cleared and group names are filled in. For that reason Merge passes a clone. Items are
        /// added through target.AddItem and removed through target.Items, so the logging handlers
        /// subscribed below see every change.
        /// </summary>
        private object CheckDuplication(CalendarItems source, CalendarItems target, bool isTask)
        {
            List<CalendarItem> sourceList = new List<CalendarItem>();
            List<CalendarItem> targetList = new List<CalendarItem>();
            List<CalendarItem> addList = new List<CalendarItem>();

            // The source loses all its to-do items when the target cannot store them, so those
            // items are neither compared nor added.
            if (!target.IsSupportTask)
            {
                source.ClearByType(CalendarEnumType.TASK);
            }

            // D-Day items are cleared the same way when the target lacks D-Day support.
            if (!target.IsSupportDDay)
            {
                source.ClearByType(CalendarEnumType.D_DAY);
            }

            //source, target model을 List로 복사
            foreach (CalendarItem item in source.Items)
            {
                // Group names are resolved before comparing, because CheckDuplicationCalendarItem
                // compares CalendarGroupName text and not SUIDs, which can differ between source
                // and target.
                if (item.CalendarType == CalendarEnumType.TASK)
                {
                    if (source.IsSupportTodoGroup)
                    {
                        item.CalendarGroupName = UpdateItemGroupName(item.CalendarGroup, source.TodoGroupItems);
                    }
                }
                else
                {
                    if (source.IsSupportMultiLocalCalendar)
                    {
                        item.CalendarGroupName = UpdateItemGroupName(item.CalendarGroup, source.GroupItems);
                    }
                }

                // If the source keeps recurrence exceptions as separate items but the target does
                // not, only plain items (ExType NONE) are taken, and the exception instances are
                // dropped from the transfer.
                if (source.IsSupportExceptionRecurrence && !target.IsSupportExceptionRecurrence)
                {
                    if (item.ExType == RecurrenceExcptionType.SUPPORT_EXCEPTION_NONE)
                    {
                        item.IsChecked = false;
                        addList.Add(item);
                        sourceList.Add(item);
                    }
                }
                else
                {
                    // addList and sourceList start with the same items. sourceList drives the loop
                    // below, and addList shrinks as items are consumed by a conflict decision.
                    item.IsChecked = false;
                    addList.Add(item);
                    sourceList.Add(item);
                }
            }

            // Target items are prepared the same way. When the target keeps exceptions as separate
            // items, those instances are left out of targetList, so a source item never matches
            // one.
            foreach (CalendarItem item in target.Items)
            {
                if (item.CalendarType == CalendarEnumType.TASK)
                {
                    if (target.IsSupportTodoGroup)
                    {
                        item.CalendarGroupName = UpdateItemGroupName(item.CalendarGroup, target.TodoGroupItems);
                    }
                }
                else
                {
                    if (target.IsSupportMultiLocalCalendar)
                    {
                        item.CalendarGroupName = UpdateItemGroupName(item.CalendarGroup, target.GroupItems);
                    }
                }

                if (target.IsSupportExceptionRecurrence)
                {
                    if (item.ExType == RecurrenceExcptionType.SUPPORT_EXCEPTION_NONE)
                    {
                        targetList.Add(item);
                    }
                }
                else
                {
                    targetList.Add(item);
                }
            }

            // From here until the matching unsubscribe, every change to target.Items lands in the
            // fresh ChangeLog. A ChangeLog left from an earlier merge is replaced, not extended.
            _target = target as CalendarItems;
            _target.ChangeLog = new CalendarItems.ChangeLogClass();
            _target.Items.CollectionChanged += new NotifyCollectionChangedEventHandler(Items_CollectionChanged);

            // Both values carry across loop iterations. Once the user ticks apply-to-all, later
            // conflicts reuse the stored option without a prompt. Exclude is the starting option
            // shown in the first dialog.
            bool isApplyAll = false;
            DuplicateOption option = DuplicateOption.Exclude;
            // In MDG and BAT test runs every source item is added as is. This uses source.Items,
            // so there is no prompt, no subject/detail or path adjustment, and no exception
            // filtering from sourceList.
            if (IsForMDG || IsInBATTest)
            {
                foreach (CalendarItem item in source.Items)
                {
                    target.AddItem(item);
                }
            }
            else
            {
                // Collects the source event types that have no field with the same TypeValue in
                // the target. For example, if the source has ANNIVERSARY and IMPORTANT fields but
                // the target only ANNIVERSARY, IMPORTANT is listed, and AddjustSubjectDetail later
                // moves such items to the target's first field type.
                List<ScheduleEnumType> notSupportTypes = new List<ScheduleEnumType>();
                foreach (SupportDataFieldWrapper field in source.SupportDataFields)
                {
                    if (target.SupportDataFields.FindAll(item => item.TypeValue == field.TypeValue).Count == 0)
                    {
                        notSupportTypes.Add(field.TypeValue);
                    }
                }

                // UIDs of excluded source items that carry exception items; their entries are
                // stripped from ChangeLog.Added after the loop.
                List<string> addedItemUID = new List<string>();
                foreach (CalendarItem currentItem in sourceList)
                {
                    // A fresh dialog for every item, seeded with the last chosen option so the
                    // previous choice appears preselected.
                    PimsCommonDuplicationDlg dlg = new PimsCommonDuplicationDlg(option);
                    string headerString = Res.MNU_Notice;
                    if (IsCallFromMDG)
                    {
                        // When workspace is called from MDG manager, "Calendar" name is added on Popup title.
                        headerString = string.Format("{0} - {1}", Res.MNU_Notice, Res.MNU_Calendar);
                    }

                    // A device-to-device transfer gets its own title, which replaces both the
                    // plain and the MDG titles.
                    if (_theOther != null && _theOther.IsDevice)
                    {
                        headerString = Res.MNU_TransferAnotherDevice;
                    }

                    // When both sides store exceptions as separate items, exception instances skip
                    // duplicate checking and are added straight away after adjustment.
                    if (source.IsSupportExceptionRecurrence && target.IsSupportExceptionRecurrence)
                    {
                        if (currentItem.ExType != RecurrenceExcptionType.SUPPORT_EXCEPTION_NONE)
                        {
                            CalendarItem item = AddjustSubjectDetail(currentItem, source, target, notSupportTypes);
                            target.AddItem(item);
                            dlg = null;
                            continue;
                        }
                    }

                    // Finds source items still in addList that equal the current one. Normally
                    // this includes the current item itself. When the comparer rejects the item
                    // even against itself, for instance an exception instance or an unhandled
                    // calendar type, the list is empty and the item is skipped below.
                    List<CalendarItem> duplList = addList.FindAll(
                        calItem => CheckDuplicationCalendarItem(calItem, currentItem, source.IsSupportExceptionRecurrence, source.IsSupportMultiLocalCalendar && target.IsSupportMultiLocalCalendar,
                            source.IsSupportTodoGroup && target.IsSupportTodoGroup));

                    // The target comparison uses the adjusted copy, so it checks the item in the
                    // form it would take once stored, after subject/detail swap, type remap and
                    // path rewrite.
                    CalendarItem tempItem = AddjustSubjectDetail(currentItem, source, target, notSupportTypes);

                    if (IsCallFromMDG)
                    {
                        // From the MDG manager the target's exception-recurrence flag is
                        // overwritten with the source's before matching. This change stays on the
                        // target object after the merge.
                        target.IsSupportExceptionRecurrence = source.IsSupportExceptionRecurrence;
                    }

                    List<CalendarItem> targetDupList = targetList.FindAll(calItem => CheckDuplicationCalendarItem(calItem, tempItem, target.IsSupportExceptionRecurrence, 
                        source.IsSupportMultiLocalCalendar && target.IsSupportMultiLocalCalendar,
                            source.IsSupportTodoGroup && target.IsSupportTodoGroup));

                    // A conflict exists only when the item matches in both lists. An item with no
                    // equal in the target goes to the else branch and is added without a prompt.
                    if (duplList.Count >= 1 && targetDupList.Count >=1)
                    {
                        if (!isApplyAll)
                        {
                            // The dialog category follows the item's own calendar type when an
                            // item is available, and falls back to the isTask flag otherwise.
                            dlg.DeviceProfileCategory = isTask ? PROFILECATEGORY_DEVICE.TASK : PROFILECATEGORY_DEVICE.SCHEDULE;
                            if (tempItem != null)
                            {
                                dlg.DeviceProfileCategory = (tempItem.CalendarType == CalendarEnumType.TASK) ? PROFILECATEGORY_DEVICE.TASK : PROFILECATEGORY_DEVICE.SCHEDULE;
                                dlg.DataContentString = DuplicatePopupString(tempItem);
                            }
                            // The modal dialog blocks here. Its IsApplyAll and Option values are
                            // read back to drive this and later conflicts.
                            KiesPopupFrame.Show(System.Windows.Application.Current.MainWindow, dlg, headerString);
                            isApplyAll = dlg.IsApplyAll;
                            option = dlg.Option;

                            // Cancel, or a lost device connection, stops the whole merge: the item
                            // handler is detached and null goes back to Merge. Items already added
                            // stay in the target.
                            if (dlg.Result != System.Windows.MessageBoxResult.OK || (IsDevice && DeviceHelper != null && DeviceHelper.IsDisConnected))
                            {
                                // A new delegate instance still detaches the handler, because
                                // delegates compare equal by target object and method.
                                _target.Items.CollectionChanged -= new NotifyCollectionChangedEventHandler(Items_CollectionChanged);
                                return null;
                            }
                        }

                        switch (option)
                        {
                            // Removes the first matching target item, which logs a deletion or
                            // drops an unsaved addition. It then adds the adjusted source item.
                            // The added item is built from duplList[0], the first remaining equal
                            // source item, which can be an earlier one than currentItem.
                            case DuplicateOption.OverWrite:
                                {
                                    target.Items.RemoveAt(target.Items.IndexOf(targetDupList[0]));
                                    // Also taken out of targetList, so a later equal source item
                                    // no longer collides with the item just replaced.
                                    targetList.Remove(targetDupList[0]);
                                    target.AddItem(AddjustSubjectDetail(duplList[0], source, target, notSupportTypes));
                                    break;
                                }
                            // Keeps the target's copy and adds the source item as well, so the
                            // target then holds both.
                            case DuplicateOption.Add:
                                {
                                    target.AddItem(AddjustSubjectDetail(duplList[0], source, target, notSupportTypes));
                                    break;
                                }
                            // Consumes the source item without adding anything. The continue skips
                            // the shared removal at the end of the switch.
                            case DuplicateOption.Exclude:
                                {
                                    addList.Remove(duplList[0]);
                                    if (duplList[0].ExItems != null && duplList[0].ExItems.Count > 0)
                                    {
                                        // Only parents that have exception items are remembered.
                                        addedItemUID.Add(duplList[0].UID);
                                    }
                                    continue;
                                }
                        }
                        // Overwrite and Add both consume the matched source item here, so a later
                        // equal source item is compared again on its own.
                        addList.Remove(duplList[0]);
                    }
                    else
                    {
                        // With no target match, the item is added unless the comparer found
                        // nothing at all.
                        if(duplList.Count == 0)
                        {
                            continue;
                        }
                        target.AddItem(AddjustSubjectDetail(currentItem, source, target, notSupportTypes));
                        dlg = null;
                        continue;
                    }
                    dlg = null;
                }

                //sometimes constitution exception item uid changed
                foreach (var strUID in addedItemUID)
                {
                    // Removes every Added entry whose UID equals an excluded parent, so no entry
                    // that shares an excluded parent's UID is saved.
                    target.ChangeLog.Added.RemoveAll(p => p.UID == strUID);
                }
            }

            // Item logging stops before group merging; group additions are logged through their
            // own handlers into separate lists.
            _target.Items.CollectionChanged -= new NotifyCollectionChangedEventHandler(Items_CollectionChanged);

            // Calendar groups are merged only for schedule merges into a target with multiple
            // local calendars. All source groups are recorded in sourceGroupList first, whether or
            // not they turn out to be new.
            if (!isTask && target.IsSupportMultiLocalCalendar)
            {
                foreach (CalendarGroupItem gl in source.GroupItems)
                {
                    _target.ChangeLog.sourceGroupList.Add(gl);
                }

                _target.GroupItems.CollectionChanged += new NotifyCollectionChangedEventHandler(GroupItems_CollectionChanged);
                target = CheckDuplicationForGroup(source, target);
                _target.GroupItems.CollectionChanged -= new NotifyCollectionChangedEventHandler(GroupItems_CollectionChanged);
            }

            // A target with image-link support also gets to-do group merging, even when this call
            // is for schedules.
            if (target.IsImageLinkSupport)
            {
                isTask = true;
            }

            if ((isTask) && (target.IsSupportTodoGroup))
            {
                foreach (TodoGroupItem todoItem in source.TodoGroupItems)
                {
                    _target.ChangeLog.sourceTodoGroupList.Add(todoItem);
                }
                _target.TodoGroupItems.CollectionChanged += new NotifyCollectionChangedEventHandler(TodoGroupItems_CollectionChanged);
                target = CheckDuplicationForTodoGroup(source, target);
                _target.TodoGroupItems.CollectionChanged -= new NotifyCollectionChangedEventHandler(TodoGroupItems_CollectionChanged);
            }

            return target;
        }

        /// <summary>
        /// Adds to the target each source group that has no equal group (same account name, account
        /// type and name) in the target. For example, source {Home, Work} and target {Work} result
        /// in only Home being added. Additions go through target.GroupItems, so while subscribed
        /// they are logged in AddedGroup. The same target instance is returned.
        /// </summary>
        private CalendarItems CheckDuplicationForGroup(CalendarItems source, CalendarItems target)
        {
            List<CalendarGroupItem> itemsA = new List<CalendarGroupItem>();
            List<CalendarGroupItem> itemsB = new List<CalendarGroupItem>();
            List<CalendarGroupItem> addedListInSource = new List<CalendarGroupItem>();

            foreach (CalendarGroupItem item in source.GroupItems)
            {
                itemsA.Add(item);
                addedListInSource.Add(item);
            }
            foreach (CalendarGroupItem item in target.GroupItems)
            {
                itemsB.Add(item);
            }

            foreach (CalendarGroupItem item in itemsA)
            {
                // Compared against itemsB, a snapshot taken before any additions, so groups added
                // in this call are never compared against.
                List<CalendarGroupItem> duplItems = itemsB.FindAll(calItem => CheckDuplicationForGroupitem(calItem, item));

                foreach (CalendarGroupItem listItem in duplItems)
                {
                    // Drops the source entry that FindEqualItemInList matches for this target
                    // group, so only groups absent from the target remain.
                    addedListInSource.RemoveAll(duplItem => duplItem == FindEqualItemInList(addedListInSource, listItem));
                }
            }
            addedListInSource.ForEach((CalendarGroupItem item) => { target.GroupItems.Add(item); });

            return target;
        }

        /// <summary>
        /// To-do counterpart of CheckDuplicationForGroup. Groups are equal by name alone, and
        /// additions are logged in AddedTodoGroup while subscribed.
        /// </summary>
        private CalendarItems CheckDuplicationForTodoGroup(CalendarItems source, CalendarItems target)
        {
            List<TodoGroupItem> itemsA = new List<TodoGroupItem>();
            List<TodoGroupItem> itemsB = new List<TodoGroupItem>();
            List<TodoGroupItem> addedListInSource = new List<TodoGroupItem>();

            foreach (TodoGroupItem item in source.TodoGroupItems)
            {
                itemsA.Add(item);
                addedListInSource.Add(item);
            }
            foreach (TodoGroupItem item in target.TodoGroupItems)
            {
                itemsB.Add(item);
            }

            foreach (TodoGroupItem item in itemsA)
            {
                List<TodoGroupItem> duplItems = itemsB.FindAll(groupItem => CheckDuplicationForGroupitem(groupItem, item));

                foreach (TodoGroupItem listItem in duplItems)
                {
                    addedListInSource.RemoveAll(duplItem => duplItem == FindEqualItemInList(addedListInSource, listItem));
                }
            }
            addedListInSource.ForEach((TodoGroupItem item) => { target.TodoGroupItems.Add(item); });

            return target;
        }

        /// <summary>
        /// Returns the first list entry equal to item under the group equality rule, or null when
        /// none is equal.
        /// </summary>
        private CalendarGroupItem FindEqualItemInList(List<CalendarGroupItem> list, CalendarGroupItem item)
        {
            foreach (CalendarGroupItem compareItem in list)
            {
                if (CheckDuplicationForGroupitem(compareItem, item))
                {
                    return compareItem;
                }
            }

            return null;
        }

        /// <summary>
        /// Same search for to-do groups, where equality is by name only.
        /// </summary>
        private TodoGroupItem FindEqualItemInList(List<TodoGroupItem> list, TodoGroupItem item)
        {
            foreach (TodoGroupItem compareItem in list)
            {
                if (CheckDuplicationForGroupitem(compareItem, item))
                {
                    return compareItem;
                }
            }

            return null;
        }

        /// <summary>
        /// Calendar groups match when account name, account type and name are all equal. String ==
        /// is ordinal and case-sensitive, so "Work" and "work" differ.
        /// </summary>
        private bool CheckDuplicationForGroupitem(CalendarGroupItem itemA, CalendarGroupItem itemB)
        {
            return itemA.AccountName == itemB.AccountName
                && itemA.AccountType == itemB.AccountType
                && itemA.Name == itemB.Name;
        }

        /// <summary>
        /// To-do groups carry no account, so the name alone decides; the match is ordinal and
        /// case-sensitive.
        /// </summary>
        private bool CheckDuplicationForGroupitem(TodoGroupItem itemA, TodoGroupItem itemB)
        {
            return itemA.Name == itemB.Name;
        }

        /// <summary>
        /// Builds the item label for the conflict dialog. Subject is used, or Detail when Subject
        /// is empty. The start date is appended after a slash unless the start date equals the
        /// fixed 4501-01-01 value. For example, Subject "Lunch" gives "Lunch/" followed by
        /// StartDateString.
        /// </summary>
        private string DuplicatePopupString(CalendarItem item)
        {
            if (item.StartTime.Date.Equals(new DateTime(4501, 1, 1)))
            {
                return string.Format("{0}", item.Subject.Length > 0 ? item.Subject : item.Detail);
            }
            return string.Format("{0}/{1}", item.Subject.Length > 0 ? item.Subject : item.Detail, item.StartDateString);
        }

        /// <summary>
        /// Keeps ChangeLog in step with target.Items. Each event records only the first changed
        /// item, taken from the array behind SyncRoot, and Move events are ignored. Deleted entries
        /// for saved device items are what remove items on the device; unsaved ones simply leave
        /// Added.
        /// </summary>
        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (null == _target) return;
            object[] SyncArray;
            switch (e.Action)
            {
                // Every item inserted into the target, including those from AddItem during the
                // merge, becomes a pending addition.
                case NotifyCollectionChangedAction.Add:                         _target.ChangeLog.Added.Add((CalendarItem)((object[])e.NewItems.SyncRoot)[0]);
                    break;
                case NotifyCollectionChangedAction.Replace:                         SyncArray = (object[])e.OldItems.SyncRoot;                         object[] newObj = (object[])e.NewItems.SyncRoot;

                        // A replaced item that is still a pending addition stays an addition, with
                        // its entry swapped by UniqueID. Otherwise it becomes an update, and an
                        // existing update entry is swapped instead of duplicated.
                        int nReplace = _target.ChangeLog.Added.FindIndex(item => item.UniqueID == ((CalendarItem)newObj[0]).UniqueID);
                        if (nReplace != -1)
                        {
                            _target.ChangeLog.Added[nReplace] = ((CalendarItem)newObj[0]);
                        }
                        else
                        {
                            int nUpdated = _target.ChangeLog.Updated.FindIndex(item => item.UniqueID == ((CalendarItem)newObj[0]).UniqueID);
                            if (nUpdated != -1)
                            {
                                _target.ChangeLog.Updated[nUpdated] = ((CalendarItem)newObj[0]);
                            }
                            else
                            {
                                _target.ChangeLog.Updated.Add((CalendarItem)newObj[0]);
                            }
                        }
                    break;
                // How a removal is logged depends on where the target lives.
                case NotifyCollectionChangedAction.Remove:
                    SyncArray = (object[])e.OldItems.SyncRoot;
                    //device일 경우
                    if (IsDevice)
                    {
                        // On a device, only items already saved there need a deletion. Removing an
                        // unsaved item just cancels its pending addition, so the two steps cancel
                        // each other.
                        if (((CalendarItem)SyncArray[0]).IsSaved)
                        {
                            _target.ChangeLog.Deleted.Add((CalendarItem)SyncArray[0]);
                        }
                        else
                        {
                            _target.ChangeLog.Added.Remove((CalendarItem)SyncArray[0]);
                        }
                    }
                    else if(!IsDevice)
                    //pc일 경우
                    {
                        // On the PC every removal is logged as a deletion, whatever the item's
                        // IsSaved state.
                        _target.ChangeLog.Deleted.Add((CalendarItem)SyncArray[0]);
                    }
                    break;
                // A Reset, such as Items.Clear(), empties all three lists, because nothing earlier
                // can be applied to the rebuilt collection.
                case NotifyCollectionChangedAction.Reset:
                    _target.ChangeLog.Added.Clear();
                    _target.ChangeLog.Updated.Clear();
                    _target.ChangeLog.Deleted.Clear();
                    break;
            }
        }

        /// <summary>
        /// Logs calendar groups added to the target. Only Add and Reset are handled, so group
        /// removals and replacements are not recorded.
        /// </summary>
        private void GroupItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (null == _target) return;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    object[] SyncArray = (object[])e.NewItems.SyncRoot;
                    _target.ChangeLog.AddedGroup.Add((CalendarGroupItem)SyncArray[0]);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    _target.ChangeLog.AddedGroup.Clear();
                    break;
            }
        }

        /// <summary>
        /// Same logging for to-do groups, into AddedTodoGroup.
        /// </summary>
        private void TodoGroupItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (null == _target) return;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    object[] SyncArray = (object[])e.NewItems.SyncRoot;
                    _target.ChangeLog.AddedTodoGroup.Add((TodoGroupItem)SyncArray[0]);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    _target.ChangeLog.AddedTodoGroup.Clear();
                    break;
            }
        }

        /// <summary>
        /// Returns the object from sourceItem.Clone(), adjusted to fit the target. Subject and
        /// Detail are moved to fields the target supports, image and memo paths are rewritten from
        /// source roots to target roots, the end time of exception instances is clamped, and
        /// unsupported event types are remapped. pcItems is the source side and deviceItems the
        /// target side, whichever is which in the transfer.
        /// </summary>
        private CalendarItem AddjustSubjectDetail(CalendarItem sourceItem, CalendarItems pcItems, CalendarItems deviceItems, List<ScheduleEnumType> notSupportTypes)
        {
            CalendarItem clone = sourceItem.Clone() as CalendarItem;
            SupportType srcSupportType = null;
            SupportType dstSupportType = null;
            bool isSrcSupportSubject = false;
            bool isSrcSupportDetail = false;
            bool isDstSupportSubject = false;
            bool isDstSupportDetail = false;

            if (sourceItem.CalendarType == CalendarEnumType.TASK)   //source가 todoItems일 경우
            {
                // To-do support comes from SupportTodoType, where Title stands for subject and
                // Content for detail. A missing type object leaves both flags false.
                if (pcItems.SupportTodoType != null)
                {
                    isSrcSupportSubject = pcItems.SupportTodoType.Title;
                    isSrcSupportDetail = pcItems.SupportTodoType.Content;
                }

                if (deviceItems.SupportTodoType != null)
                {
                    isDstSupportSubject = deviceItems.SupportTodoType.Title;
                    isDstSupportDetail = deviceItems.SupportTodoType.Content;
                }
            }
            else if (sourceItem.CalendarType == CalendarEnumType.D_DAY)
            {
                if (pcItems.SupportDDayType != null)
                {
                    isSrcSupportSubject = false;
                    isSrcSupportDetail = pcItems.SupportDDayType.Content;
                }
            }
            else
            {
                // Picks the source field for the item's event type by comparing the numeric
                // TypeValue as text with item.Type; for example Type "5" matches the field whose
                // TypeValue converts to 5. If nothing matches, the first source field is used.
                foreach (SupportDataFieldWrapper field in pcItems.SupportDataFields)
                {
                    int typeNumber = (int)field.TypeValue;
                    if (typeNumber.ToString() == sourceItem.Type)
                    {
                        srcSupportType = field.SupportDataField;
                        break;
                    }
                }
                if (srcSupportType == null && pcItems.SupportDataFields.Count > 0)
                    srcSupportType = pcItems.SupportDataFields[0].SupportDataField;

                foreach (SupportDataFieldWrapper field in deviceItems.SupportDataFields)
                {
                    int typeNumber = (int)field.TypeValue;
                    if (typeNumber.ToString() == sourceItem.Type)
                    {
                        dstSupportType = field.SupportDataField;
                        break;
                    }
                }
                // The target side follows the same lookup and fallback.
                if (dstSupportType == null && deviceItems.SupportDataFields.Count > 0)
                    dstSupportType = deviceItems.SupportDataFields[0].SupportDataField;


                // With no source field at all, the source is assumed to support both subject and
                // detail.
                if (srcSupportType == null)
                {
                    isSrcSupportSubject = true;
                    isSrcSupportDetail = true;
                }
                else {
                    isSrcSupportSubject = srcSupportType.Subject;
                    isSrcSupportDetail = srcSupportType.Content;
                }

                isDstSupportSubject = dstSupportType.Subject;
                isDstSupportDetail = dstSupportType.Content;
            }

            // The source has both fields but the target stores detail only, so the visible text
            // moves into Detail. For example, Subject "Trip" and Detail "Pack bags" produce Detail
            // "Trip" and an empty Subject. When Subject is empty, Detail is kept.
            if (isSrcSupportSubject && isSrcSupportDetail != false && isDstSupportSubject == false && isDstSupportDetail != false)
            {
                clone.Detail = sourceItem.Subject.Length > 0 ? sourceItem.Subject : sourceItem.Detail;
                clone.Subject = "";
            }
            else if (isSrcSupportSubject == false && isSrcSupportDetail != false && isDstSupportSubject && isDstSupportDetail != false)
            {
                clone.Subject = sourceItem.Detail;
                clone.Detail = "";
            }

            // External image roots are rewritten first, then internal roots across images, S Note
            // and SMemo2 data. ReplaceSMemo2ToSnote runs afterwards, so its prefix replacement
            // sees paths that already use the target's internal root.
            ReplaceExternalFullPath(pcItems, deviceItems, clone.S_Image);
            ReplaceInternalFullPath(pcItems, deviceItems, clone);
            // For exception instances only, a start time later than the end time is corrected by
            // setting the end equal to the start. DateTime.Compare returns 1 in that case.
            if (clone.ExType != RecurrenceExcptionType.SUPPORT_EXCEPTION_NONE)
            {
                if (DateTime.Compare(clone.StartTime, clone.EndTime) == 1)
                {
                    Log("Case 6. start:" + clone.StartTime.ToString() + ", end:" + clone.EndTime.ToString());
                    clone.EndTime = clone.StartTime;
                }
            }
            ReplaceSMemo2ToSnote(pcItems, deviceItems, clone);

            // An item whose type the target lacks is moved to the target's first field type. For
            // example, Type "20" going to a target without IMPORTANT gets the number of
            // deviceItems.SupportDataFields[0].
            if (notSupportTypes != null && notSupportTypes.Count > 0)
            {
                if (notSupportTypes.FindAll(type => clone.Type == ((int)type).ToString()).Count > 0)
                {
                    clone.Type = ((int)deviceItems.SupportDataFields[0].TypeValue).ToString();
                }
            }

            return clone;
        }

        /// <summary>
        /// Moves handwritten-memo attachments between the two lists the target may use. If the
        /// target supports SMemo2, S_Note data is moved into S_SMemo; otherwise S_SMemo data is
        /// moved into S_Note. The list object itself is moved and the old property is set to null.
        /// Paths are rewritten only when both default paths are non-empty.
        /// </summary>
        private void ReplaceSMemo2ToSnote(CalendarItems pcItems, CalendarItems deviceItems, CalendarItem clone)
        {
            if (deviceItems.IsSupportSMemo2)
            {
                if (clone.S_Note != null && clone.S_Note.Count > 0)
                {
                    clone.S_SMemo = clone.S_Note;
                    clone.S_Note = null;
                    Log("pc SNote Path: " + pcItems.SNoteDefaultPath);
                    Log("device SMemo2 Path: " + deviceItems.SMemo2DefaultPath);
                    if (!String.IsNullOrEmpty(pcItems.SNoteDefaultPath) && !String.IsNullOrEmpty(deviceItems.SMemo2DefaultPath))
                    {
                        foreach (CalendarSNoteData data in clone.S_SMemo)
                        {
                            Log("case7-1 before replcase fullpath: " + data.FullImagePath);
                            // FullImagePath uses forward slashes and DeviceImagePath and
                            // DeviceThumbPath use backslashes, so the same root is matched in both
                            // forms. For example, with roots "a/b" and "c/d", "a/b/x.png" becomes
                            // "c/d/x.png" and "a\b\x.png" becomes "c\d\x.png". The trailing
                            // separator stops a partial folder name from matching.
                            data.FullImagePath = data.FullImagePath.Replace(pcItems.SNoteDefaultPath + "/", deviceItems.SMemo2DefaultPath + "/");
                            Log("case7-1 after replcase fullpath: " + data.FullImagePath);

                            Log("case7-1 before replace devicepath: " + data.DeviceImagePath);
                            data.DeviceImagePath = data.DeviceImagePath.Replace((pcItems.SNoteDefaultPath.Replace("/", "\\")) + "\\", (deviceItems.SMemo2DefaultPath.Replace("/", "\\")) + "\\");
                            Log("case7-1 after replace devicepath: " + data.DeviceImagePath);

                            Log("case7-1 before replace devicethumbpath: " + data.DeviceThumbPath);
                            data.DeviceThumbPath = data.DeviceThumbPath.Replace((pcItems.SNoteDefaultPath.Replace("/", "\\")) + "\\", (deviceItems.SMemo2DefaultPath.Replace("/", "\\")) + "\\");
                            Log("case7-1 after replace devicethumbpath: " + data.DeviceThumbPath);
                        }
                    }
                }
            }
            else
            {
                // Mirror of the branch above: SMemo2 data moves to S Note, with the same slash and
                // backslash handling.
                if (clone.S_SMemo != null && clone.S_SMemo.Count > 0)
                {
                    clone.S_Note = clone.S_SMemo;
                    clone.S_SMemo = null;
                    Log("pc SMemo2 Path: " + pcItems.SMemo2DefaultPath);
                    Log("device SNote Path: " + deviceItems.SNoteDefaultPath);
                    if (!String.IsNullOrEmpty(pcItems.SMemo2DefaultPath) && !String.IsNullOrEmpty(deviceItems.SNoteDefaultPath))
                    {
                        foreach (CalendarSNoteData data in clone.S_Note)
                        {
                            Log("case7-2 before replace fullpath: " + data.FullImagePath);
                            data.FullImagePath = data.FullImagePath.Replace(pcItems.SMemo2DefaultPath + "/", deviceItems.SNoteDefaultPath + "/");
                            Log("case7-2 after replace fullpath: " + data.FullImagePath);

                            Log("case7-2 before replace devicepath: " + data.DeviceImagePath);
                            data.DeviceImagePath = data.DeviceImagePath.Replace((pcItems.SMemo2DefaultPath.Replace("/", "\\")) + "\\", (deviceItems.SNoteDefaultPath.Replace("/", "\\")) + "\\");
                            Log("case7-2 after replace devicepath: " + data.DeviceImagePath);

                            Log("case7-2 before replace devicethumbpath: " + data.DeviceThumbPath);
                            data.DeviceThumbPath = data.DeviceThumbPath.Replace((pcItems.SMemo2DefaultPath.Replace("/", "\\")) + "\\", (deviceItems.SNoteDefaultPath.Replace("/", "\\")) + "\\");
                            Log("case7-2 after replace devicethumbpath: " + data.DeviceThumbPath);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites the internal storage root in FullImagePath for image, S Note and SMemo2 data.
        /// It acts only when the two roots differ. Both collections' InternalRootPath is normalized
        /// from null to empty as a side effect.
        /// </summary>
        private void ReplaceInternalFullPath(CalendarItems pcItems, CalendarItems deviceItems, CalendarItem clone)
        {
            if (null == clone) return;
            if(string.IsNullOrEmpty(pcItems.InternalRootPath))            {                 pcItems.InternalRootPath = string.Empty;            }
            if (string.IsNullOrEmpty(deviceItems.InternalRootPath))            {                 deviceItems.InternalRootPath = string.Empty;            }
            // Roots are compared first and then converted to forward slashes. An empty root
            // becomes the placeholder "Internal:", which is assumed to appear in stored paths. For
            // example, a PC root of "" and a device root of "R" turn "Internal:/a.jpg" into
            // "R/a.jpg". Replace changes every occurrence, not just a leading one.
            if (pcItems.InternalRootPath != deviceItems.InternalRootPath)            {                 string pcRoot = pcItems.InternalRootPath.Replace("\\", "/");                 string deviceRoot = deviceItems.InternalRootPath.Replace("\\", "/");                 if (string.IsNullOrEmpty(pcRoot))                {                     pcRoot = "Internal:";                }                 if (string.IsNullOrEmpty(deviceRoot))                {                     deviceRoot = "Internal:";                }                 if (clone.S_Image != null)
                {
                    foreach (CalendarSImageData data in clone.S_Image)
                    {
                        KiesLogger.Log(string.Format("case5 before fullpath: {0}", data.FullImagePath));
                        data.FullImagePath = data.FullImagePath.Replace(pcRoot, deviceRoot);
                        KiesLogger.Log(string.Format("case5 after fullpath: {0}", data.FullImagePath));
                    }
                }

                if (clone.S_Note != null)
                {
                    foreach (CalendarSNoteData data in clone.S_Note)
                    {
                        KiesLogger.Log(string.Format("case5 before SNote fullpath: {0}", data.FullImagePath));
                        data.FullImagePath = data.FullImagePath.Replace(pcRoot, deviceRoot);
                        KiesLogger.Log(string.Format("case5 after SNote fullpath: {0}", data.FullImagePath));
                    }
                }

                if (clone.S_SMemo != null)
                {
                    foreach (CalendarSNoteData data in clone.S_SMemo)
                    {
                        KiesLogger.Log(string.Format("case5 before SMemo2 fullpath: {0}", data.FullImagePath));
                        data.FullImagePath = data.FullImagePath.Replace(pcRoot, deviceRoot);
                        KiesLogger.Log(string.Format("case5 after SMemo2 fullpath: {0}", data.FullImagePath));
                    }
                }
            }
        }

        /// <summary>
        /// Same root rewrite for the external storage root, applied to one image list with the
        /// "External:" placeholder. A null list returns at once, before the root properties are
        /// normalized.
        /// </summary>
        private void ReplaceExternalFullPath(CalendarItems pcItems, CalendarItems deviceItems, List<CalendarSImageData> list)
        {
            if (list == null) return;
            if (string.IsNullOrEmpty(pcItems.ExternalRootPath))
            {
                pcItems.ExternalRootPath = string.Empty;
            }

            if (string.IsNullOrEmpty(deviceItems.ExternalRootPath))
            {
                deviceItems.ExternalRootPath = string.Empty;
            }

            if (pcItems.ExternalRootPath != deviceItems.ExternalRootPath)
            {
                string pcRoot = pcItems.ExternalRootPath.Replace("\\", "/");
                string deviceRoot = deviceItems.ExternalRootPath.Replace("\\", "/");

                if (string.IsNullOrEmpty(pcRoot))
                {
                    pcRoot = "External:";
                }

                if (string.IsNullOrEmpty(deviceRoot))
                {
                    deviceRoot = "External:";
                }

                foreach (CalendarSImageData data in list)
                {
                    KiesLogger.Log(string.Format("case4 before fullpath: {0}", data.FullImagePath));
                    data.FullImagePath = data.FullImagePath.Replace(pcRoot, deviceRoot);
                    KiesLogger.Log(string.Format("case4 after fullpath: {0}", data.FullImagePath));
                }
            }
        }

        /// <summary>
        /// Decides whether two items are duplicates. With exception support on, any exception
        /// instance never matches. Type "1" schedules (ANNIVERSARY in GetMaxCount) and to-dos
        /// compare subject, detail and calendar day only. Other schedules need exact start and end
        /// times. The group name counts for schedules with multi-local support outside MDG, and for
        /// to-dos with group support. Items of different calendar types never match.
        /// </summary>
        private bool CheckDuplicationCalendarItem(CalendarItem itemA, CalendarItem itemB, bool isSupportExceptionRecurrence, bool isSupportMultiLocalCalendar, bool isSupportTodoGroup)
        {
            if (isSupportExceptionRecurrence)
            {
                if (itemA.ExType != RecurrenceExcptionType.SUPPORT_EXCEPTION_NONE || itemB.ExType != RecurrenceExcptionType.SUPPORT_EXCEPTION_NONE)
                {
                    return false;
                }
            }

            // Both items must be type "1"; a type "1" item compared with any other schedule type
            // falls to the exact-time rule below.
            if (itemA.CalendarType == CalendarEnumType.SCHEDULE && itemA.Type == "1" && itemB.CalendarType == CalendarEnumType.SCHEDULE && itemB.Type == "1")
            {
                return itemA.Subject == itemB.Subject
                 && itemA.Detail == itemB.Detail
                 && IsSameDay(itemA.StartTime, itemB.StartTime)
                 && IsSameDay(itemA.EndTime, itemB.EndTime);
            }
            else if (itemA.CalendarType == CalendarEnumType.SCHEDULE && itemB.CalendarType == CalendarEnumType.SCHEDULE)
            {
                // Outside MDG, two events with the same text and times in different calendars stay
                // distinct; from MDG the group name is ignored.
                if (isSupportMultiLocalCalendar && !IsCallFromMDG)
                {
                    return itemA.Detail == itemB.Detail
                 && itemA.StartTime == itemB.StartTime
                 && itemA.EndTime == itemB.EndTime
                 && itemA.Subject == itemB.Subject
                 && itemA.CalendarGroupName == itemB.CalendarGroupName;
                }
                else {
                    return itemA.Detail == itemB.Detail
                    && itemA.StartTime == itemB.StartTime
                    && itemA.EndTime == itemB.EndTime
                    && itemA.Subject == itemB.Subject;
                }
            }
            else if (itemA.CalendarType == CalendarEnumType.TASK && itemB.CalendarType == CalendarEnumType.TASK)
            {
                if (isSupportTodoGroup)
                {
                    return itemA.Subject == itemB.Subject
                         && itemA.Detail == itemB.Detail
                         && IsSameDay(itemA.StartTime, itemB.StartTime)
                         && IsSameDay(itemA.EndTime, itemB.EndTime)
                         && itemA.CalendarGroupName == itemB.CalendarGroupName;
                }
                else
                {
                    return itemA.Subject == itemB.Subject
                         && itemA.Detail == itemB.Detail
                         && IsSameDay(itemA.StartTime, itemB.StartTime)
                         && IsSameDay(itemA.EndTime, itemB.EndTime);
                }
            }
            else if (itemA.CalendarType == CalendarEnumType.D_DAY && itemB.CalendarType == CalendarEnumType.D_DAY)
            {
                // D-Day items compare their BasicDate and EndTime by calendar day instead of
                // StartTime.
                return itemA.Subject == itemB.Subject
                 && itemA.Detail == itemB.Detail
                 && IsSameDay(itemA.BasicDate, itemB.BasicDate)
                 && IsSameDay(itemA.EndTime, itemB.EndTime);
            }

            return false;
        }

        /// <summary>
        /// Compares the calendar date only, ignoring the time of day and DateTime.Kind; 23:59 and
        /// 00:01 on the same date count as the same day.
        /// </summary>
        private bool IsSameDay(DateTime date1, DateTime date2)
        {
            return date1.Year == date2.Year
                && date1.Month == date2.Month
                && date1.Day == date2.Day;
        }

        /// <summary>
        /// Logs a CRM import action named after the file extension, for example ".ssc" becomes
        /// "SSC". A file service is created only for .SSC and .STD extensions. The password is
        /// stored on the service and, when non-empty, on this view model. Any exception in that
        /// step is swallowed, so for other extensions the method returns null.
        /// </summary>
        protected IService GetLocalService(PROFILECATEGORY_DEVICE category, string filePath, string password)
        {
            IService service = null;
            FileInfo file = new FileInfo(filePath);

            string extension = file.Extension.ToUpperInvariant();
            ((IPlugin)this.DeviceHost).PluginHost.CRMManager.AddAction(CRM_Category.USAGE, SyncAction.IMPORT, extension.ToUpperInvariant().Replace(".", ""), true);

            if (extension.Equals(".SSC") || extension.Equals(".STD"))
            {
                service = _serviceProvider.CreateLocalFileService(category, filePath, true, password);
            }

            try
            {
                if (!string.IsNullOrEmpty(password))
                {
                    this.Password = password;
                    service.InputPassword = password;
                }
                else
                {
                    password = string.Empty;
                    service.InputPassword = string.Empty;
                }
            }
            catch
            {

            }
            return service;
        }

        /// <summary>
        /// Returns how many items of the given kind the target device can hold, or 0 on the PC or
        /// on any exception. For schedules, a non-negative EventMaxCount is a single shared limit.
        /// Otherwise the MaxCount of the field for the item's type is used: for example Type "20"
        /// reads the IMPORTANT field, and an unknown type reads the APPOINTMENT field.
        /// </summary>
        public int GetMaxCount(CalendarItems items, CalendarItem addedItem, CalendarEnumType type)
        {
            try
            {
                int maxCount = 0;

                if (!IsDevice)
                {
                    return 0;
                }

                // Schedules can have a shared limit or per-type limits; to-do and D-Day each have
                // one limit.
                if (type == CalendarEnumType.SCHEDULE)
                {
                    if (items.EventMaxCount > -1)
                    {
                        maxCount = items.EventMaxCount;
                    }
                    else
                    {
						SupportDataFieldWrapper arrivedField = null;
                    	switch(addedItem.Type)
                    	{
							case "0": //CAL_EVENT_TYPE_SCHEDULE 
                    			arrivedField = items.SupportDataFields.Find(
		                            item => item.TypeValue == ScheduleEnumType.CAL_EVENT_TYPE_SCHEDULE);
                    			break;
							case "1": //CAL_EVENT_TYPE_ANNIVERSARY 
                    			arrivedField = items.SupportDataFields.Find(
		                            item => item.TypeValue == ScheduleEnumType.CAL_EVENT_TYPE_ANNIVERSARY);
                    			break;
							case "3": //CAL_EVENT_TYPE_MEMO 
                    			arrivedField = items.SupportDataFields.Find(
		                            item => item.TypeValue == ScheduleEnumType.CAL_EVENT_TYPE_MEMO);
                    			break;
							case "4": //CAL_EVENT_TYPE_HOLIDAY 
                    			arrivedField = items.SupportDataFields.Find(
		                            item => item.TypeValue == ScheduleEnumType.CAL_EVENT_TYPE_HOLIDAY);
                    			break;
							case "5": //CAL_EVENT_TYPE_APPOINTMENT 
                    			arrivedField = items.SupportDataFields.Find(
		                            item => item.TypeValue == ScheduleEnumType.CAL_EVENT_TYPE_APPOINTMENT);
                    			break;
							case "20": //CAL_EVENT_TYPE_IMPORTANT
                    			arrivedField = items.SupportDataFields.Find(
		                            item => item.TypeValue == ScheduleEnumType.CAL_EVENT_TYPE_IMPORTANT);
                    			break;
							case "25": //CAL_EVENT_TYPE_PRIVATE
                    			arrivedField = items.SupportDataFields.Find(
		                            item => item.TypeValue == ScheduleEnumType.CAL_EVENT_TYPE_PRIVATE);
                    			break;
							default:
                    			arrivedField = items.SupportDataFields.Find(
		                            item => item.TypeValue == ScheduleEnumType.CAL_EVENT_TYPE_APPOINTMENT);
                    			break;
                    	}

                        // A type the device does not list, or a field with no data, leaves the
                        // limit at 0.
                        if (arrivedField != null && arrivedField.SupportDataField != null)
                        {
                            maxCount = arrivedField.SupportDataField.MaxCount;
                        }
                    }
                }
                else if (type == CalendarEnumType.TASK)
                {
                    maxCount = items.TaskMaxCount;
                }
                else if (type == CalendarEnumType.D_DAY)
                {
                    maxCount = items.DDayMaxCount;
                }
                else
                {
                    maxCount = 0;
                }
                return maxCount;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Maps an event type to the resource string used for its overflow row. Unknown types get
        /// the schedule string.
        /// </summary>
        private string GetOverflowStringFromScheduleEnumType(ScheduleEnumType type)
        {
            string typeString = "";
            switch (type)
            {
                case ScheduleEnumType.CAL_EVENT_TYPE_ANNIVERSARY:
                    typeString = Res.MNU_OverflowAnniversary;
                    break;
                case ScheduleEnumType.CAL_EVENT_TYPE_APPOINTMENT:
                    typeString = Res.MNU_OverflowAppointment;
                    break;
                case ScheduleEnumType.CAL_EVENT_TYPE_HOLIDAY:
                    typeString = Res.MNU_OverflowHoliday;
                    break;
                case ScheduleEnumType.CAL_EVENT_TYPE_IMPORTANT:
                    typeString = Res.MNU_OverflowImportant;
                    break;
                case ScheduleEnumType.CAL_EVENT_TYPE_MEMO:
                    typeString = Res.MNU_OverflowMiscellaneous;
                    break;
                case ScheduleEnumType.CAL_EVENT_TYPE_PRIVATE:
                    typeString = Res.MNU_OverflowPrivate;
                    break;
                case ScheduleEnumType.CAL_EVENT_TYPE_SCHEDULE:
                    typeString = Res.MNU_OverflowSchedule;
                    break;
                default:
                    typeString = Res.MNU_OverflowSchedule;
                    break;
            }
            return typeString;
        }

        /// <summary>
        /// Maps an event type to the short type name listed in the overflow message, with the
        /// scheduler name as the fallback.
        /// </summary>
        private string GetOverflowTypeString(ScheduleEnumType type)
        {
            string typeString = "";
            switch (type)
            {
                case ScheduleEnumType.CAL_EVENT_TYPE_ANNIVERSARY:
                    typeString = Res.MNU_CalType_Anniversary;
                    break;
                case ScheduleEnumType.CAL_EVENT_TYPE_APPOINTMENT:
                    typeString = Res.MNU_CalType_Appointment;
                    break;
                case ScheduleEnumType.CAL_EVENT_TYPE_HOLIDAY:
                    typeString = Res.MNU_CalType_Holiday;
                    break;
                case ScheduleEnumType.CAL_EVENT_TYPE_IMPORTANT:
                    typeString = Res.MNU_CalType_Important;
                    break;
                case ScheduleEnumType.CAL_EVENT_TYPE_MEMO:
                    typeString = Res.MNU_CalType_Other;
                    break;
                case ScheduleEnumType.CAL_EVENT_TYPE_PRIVATE:
                    typeString = Res.MNU_OverflowPrivate;
                    break;
                case ScheduleEnumType.CAL_EVENT_TYPE_SCHEDULE:
                    typeString = Res.MNU_CalType_Scheduler;
                    break;
                default:
                    typeString = Res.MNU_CalType_Scheduler;
                    break;
            } 
            return typeString;
        }

        /// <summary>
        /// Trims pending additions that would exceed the target's limits and asks the user whether
        /// to continue. It returns false only when the user declines. MDG runs skip the check. Each
        /// exceeded type adds one row with its excess count, and ChangeLog.RemoveOverflowData trims
        /// that many entries.
        /// </summary>
        private bool CheckOverflow(CalendarItems targetData)
        {
            if (IsForMDG) return true;

            List<string> overflowScheduleType = new List<string>();
            Dictionary<ScheduleEnumType, int> maxCountTable = new Dictionary<ScheduleEnumType, int>();
            int nMaxTaskCount = 0;
            int nMaxDDayCount = 0;
            if (targetData != null && targetData.SupportDataFields != null)
            {
                foreach (SupportDataFieldWrapper temp in targetData.SupportDataFields)
                {
                    // TypeValues must be unique here, since Dictionary.Add throws on a repeated
                    // key.
                    maxCountTable.Add(temp.TypeValue, temp.SupportDataField.MaxCount);
                }
            }
            if (targetData.IsSupportTask)
            {
                nMaxTaskCount = targetData.TaskMaxCount;
            }

            if (targetData.IsSupportDDay)
            {
                nMaxDDayCount = targetData.DDayMaxCount;
            }

            ObservableCollection<PimsOverflowItem> overflowList = new ObservableCollection<PimsOverflowItem>();
                // A non-negative EventMaxCount means one limit covers all event types. An
                // EventMaxCount of 0 skips the check entirely, which also leaves
                // _countItemInDevice unreset.
                if (targetData.EventMaxCount > -1)
                {
                    if (targetData.EventMaxCount != 0)
                    {
                        int curEventItemCount = targetData.GetTypeCount(CalendarEnumType.SCHEDULE, ScheduleEnumType.CAL_EVENT_TYPE_MAX);

                        if (curEventItemCount > targetData.EventMaxCount)
                        {
                            // Trace with limit 100 and 105 events counted: del is 5 and 5 entries
                            // are trimmed. If the device already held 90 and Added still holds 15,
                            // then 105 is over 100, so del grows to 10, removeCount is 10, and
                            // RemoveRange(10, 5) keeps the first 10 additions.
                            int del = curEventItemCount - targetData.EventMaxCount;
                            if (targetData.ChangeLog != null)
                            {
                                targetData.ChangeLog.RemoveOverflowData(CalendarEnumType.SCHEDULE, ScheduleEnumType.CAL_EVENT_TYPE_MAX, curEventItemCount - targetData.EventMaxCount, targetData);
                            }

                            if (targetData.ChangeLog.Added.Count + _countItemInDevice > targetData.EventMaxCount)
                            {
                                del += (targetData.ChangeLog.Added.Count + _countItemInDevice) - targetData.EventMaxCount;
                                int removeCount = targetData.EventMaxCount - (_countItemInDevice);
                                targetData.ChangeLog.Added.RemoveRange(removeCount, (targetData.ChangeLog.Added.Count + _countItemInDevice) - targetData.EventMaxCount);
                            }

                            overflowList.Add(new PimsOverflowItem(Res.MNU_OverflowSchedule, del));
                            overflowScheduleType.Add(Res.MNU_Calendar);

                            // Marks the device helper as having hit a PIM overflow in this
                            // session.
                            this.DeviceHost.DeviceHelper.bIsPimsOverFlow = true;
                        }
                        // Cleared after the check so a later merge cannot reuse a stale device
                        // count.
                        _countItemInDevice = 0;
                    }
                }
                else
                {
                    // Per-type mode: every field with a non-zero MaxCount is checked against the
                    // number of items of its type, and fields with MaxCount 0 are not checked.
                    foreach (SupportDataFieldWrapper temp in targetData.SupportDataFields)
                    {
                        if (temp.SupportDataField.MaxCount != 0)
                        {
                            int currentItemCount = targetData.GetTypeCount(CalendarEnumType.SCHEDULE, temp.TypeValue);

                            if (currentItemCount > maxCountTable[temp.TypeValue])
                            {
                                overflowList.Add(new PimsOverflowItem(GetOverflowStringFromScheduleEnumType(temp.TypeValue), currentItemCount - maxCountTable[temp.TypeValue]));
                                overflowScheduleType.Add(GetOverflowTypeString(temp.TypeValue));

                                if (targetData.ChangeLog != null)
                                {
                                    targetData.ChangeLog.RemoveOverflowData(CalendarEnumType.SCHEDULE, temp.TypeValue, currentItemCount - maxCountTable[temp.TypeValue], targetData);
                                }
                            }
                        }
                    }
                }

                // To-do and D-Day are checked in both modes against the limits read at the top. A
                // support flag that is off skips the check.
                if (targetData.IsSupportTask)
                {
                    int currentItemCount = targetData.GetTypeCount(CalendarEnumType.TASK);
                    if (currentItemCount > nMaxTaskCount)
                    {
                        overflowList.Add(new PimsOverflowItem(Res.MNU_OverflowTodo, currentItemCount - nMaxTaskCount));
                        overflowScheduleType.Add(Res.MNU_TodoString);

                        if (targetData.ChangeLog != null)
                        {
                            targetData.ChangeLog.RemoveOverflowData(CalendarEnumType.TASK, ScheduleEnumType.CAL_EVENT_TYPE_MAX, currentItemCount - nMaxTaskCount, targetData);
                        }
                    }
                }

                if (targetData.IsSupportDDay)
                {
                    int currentItemCount = targetData.GetTypeCount(CalendarEnumType.D_DAY);
                    if (currentItemCount > nMaxDDayCount)
                    {
                        overflowList.Add(new PimsOverflowItem(Res.MNU_OverflowDDay, currentItemCount - nMaxDDayCount));
                        overflowScheduleType.Add("D-Day");

                        if (targetData.ChangeLog != null)
                        {
                            targetData.ChangeLog.RemoveOverflowData(CalendarEnumType.D_DAY, ScheduleEnumType.CAL_EVENT_TYPE_MAX, currentItemCount - nMaxDDayCount, targetData);
                        }
                    }
                }

                // Names are joined with ", "; for example types A and B give "A, B".
                // overflowList.Count serves as the bound because both lists grow together.
                if (overflowList.Count > 0)
                {
                    PimsItemOverflow dlg = new PimsItemOverflow();
                    PimsItemOverflowVM vm = new PimsItemOverflowVM(overflowList);
                    string strTypes = "";
                    int i = 0;
                    foreach (string overflowType in overflowScheduleType)
                    {
                        strTypes += overflowType;
                        if (++i < overflowList.Count)
                        {
                            strTypes += ", ";
                        }
                    }

                    vm.ModelNameString =  CurrentService.DisplayName;
                    // The message combines three sentences: what overflowed, which items will be
                    // sent first, and whether to continue.
                    vm.OverflowString = string.Format(Res.MSG_OverflowCalendar, strTypes) + " " + string.Format(Res.MSG_SendFastestCalendar, strTypes) + " " + string.Format(Res.MSG_WantContinueSending);

                    dlg.DataContext = vm;
                    KiesPopupFrame.Show(System.Windows.Application.Current.MainWindow, dlg, Res.MNU_Notice);

                    // Declining makes Merge return null, so nothing is saved.
                    if (!dlg.DialogResult)
                    {
                        return false;
                    }
                }

            return true;
        }

        protected string GetDefaultFileNameOfCurrentService(string folderPath)
        {
            return GetDefaultFileNameOfCurrentService(folderPath, false);
        }

        /// <summary>
        /// Finds the first unused default file name in folderPath and returns it without extension.
        /// The base name is the calendar, to-do or S Planner label with CRLF removed, followed by a
        /// three-digit index. For example, name N gives N001, or N002 if N001.ssc already exists.
        /// To-do files use the .std extension.
        /// </summary>
        protected string GetDefaultFileNameOfCurrentService(string folderPath, bool isTask)
        {
            string fileName = "";
            string defaultfileName = Res.MNU_Calendar;
            string defaultFileExt = ".ssc";

            if (isTask)
            {
                defaultfileName = Res.MNU_TodoString;
                defaultFileExt = ".std";
            }
            else if (IsSupportSPlanner)
            {
                defaultfileName = Res.MNU_SPlanner;
            }

            defaultfileName = defaultfileName.Replace("\r\n", "");

            int defaultIndex = 1;
            fileName = string.Format("{0}{1:d3}", defaultfileName, defaultIndex);
            while (File.Exists(folderPath + "\\" + fileName + defaultFileExt))
            {
                defaultIndex++;
                fileName = string.Format("{0}{1:d3}", defaultfileName, defaultIndex);
            }

            return fileName;
        }

        /// <summary>
        /// Builds a full path for Wi-Fi auto backup in the form name_YYYYMMDD_NNN.ext under
        /// DefaultPIMSFolderPath. The index goes up from 001 until the file does not exist. The
        /// date parts come from separate DateTime.Now reads.
        /// </summary>
        protected string GetDefaultFileNameForWifiAutoBackup(bool isTask)
        {
            string fileName = "";
            string folderPath = DefaultPIMSFolderPath;
            string defaultfileName = Res.MNU_Calendar;
            string defaultFileExt = ".ssc";

            if (isTask)
            {
                defaultfileName = Res.MNU_TodoString;
                defaultFileExt = ".std";
            }
            defaultfileName = defaultfileName.Replace("\r\n", "");

            int defaultIndex = 1;
            fileName = string.Format("{0}_{1}{2:d2}{3:d2}_{4:d3}{5}",
                defaultfileName, DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, defaultIndex, defaultFileExt);
            while (File.Exists(folderPath + "\\" + fileName))
            {
                defaultIndex++;
                fileName = string.Format("{0}_{1}{2:d2}{3:d2}_{4:d3}{5}",
                    defaultfileName, DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, defaultIndex, defaultFileExt);
            }

            return folderPath + "\\" + fileName;
        }

        /// <summary>
        /// Creates the local file service that receives exported data, or returns null when the
        /// user cancels or PC storage is too low. Wi-Fi auto backup uses a generated path and batch
        /// mode a preset path, both without prompts. The interactive path asks for a file and a
        /// date range, and may replace the contents of sourceData with the selected range.
        /// </summary>
        public override IService CreateLocalService(ref object sourceData)
        {
            if (IsWifiAutoBackup)
            {
                Log("enable wifiAutoBackup");
                string outFile = GetDefaultFileNameForWifiAutoBackup(false);
                // Free space is checked on the drive of the generated path before the service is
                // created.
                if (!CheckPCMemory(typeof(CalendarItems), GetDriveName(outFile), sourceData))
                {
                    return null;
                }
                return GetLocalService(_deviceProfileCategory, outFile, string.Empty);
            }
            else if (IsBatchImportExportMode)
            {
                return GetLocalService(_deviceProfileCategory, BatchImportExportFilePath, string.Empty);
            }
            PimsSaveFileDialog saveDialog = new PimsSaveFileDialog();
            saveDialog.Filter = this.GetFilter(PimsTask.DataProcessFlowEnum.Save);
            saveDialog.DefaultExt = "ssc";
            saveDialog.InitialDirectory = DefaultPIMSFolderPath;
            saveDialog.FileName = GetDefaultFileNameOfCurrentService(DefaultPIMSFolderPath);
            if (saveDialog.ShowDialog() == DialogResult.Cancel)
            {
                return null;
            }

            // The chosen location is remembered before the range dialog, so it is kept even if
            // that dialog is cancelled.
            SaveLastLocation(saveDialog.FileName);
            
            TransferPIMsDataToDevice dlg = new TransferPIMsDataToDevice();
            TransferPIMsDataToDeviceVM viewModel = new TransferPIMsDataToDeviceVM(sourceData as CalendarItems, null);
            viewModel.PimsType = PimsTypeEnum.Calendar;
            dlg.DataContext = viewModel;

            KiesPopupFrame.Show(System.Windows.Application.Current.MainWindow, dlg, Res.MNU_Export);
            // Cancelling the range dialog aborts the export after releasing the dialog and its
            // view model.
            if (dlg.Result != System.Windows.MessageBoxResult.OK)
            {
                dlg.DataContext = null;
                dlg = null;
                viewModel.Dispose();
                viewModel = null;
                return null;
            }

            CalendarItems sourceDataItems = (CalendarItems)sourceData;
            if (!viewModel.IsAllTransfer)
            {
                // DateTime.Parse uses the current culture, so the dates must be in the format the
                // dialog produces for that culture.
                DateTime start = DateTime.Parse(viewModel.StartDate);
                DateTime end = DateTime.Parse(viewModel.EndDate);
                
                List<CalendarItem> list = new List<CalendarItem>();
                ((CalendarItems)sourceData).GetItemsBetweenDate(start, end, CalendarEnumType.NONE, list);

                // sourceDataItems is the same object the caller passed by reference, so the
                // caller's data now holds only the selected range. The list is filled before
                // Clear, so the selected items are kept.
                sourceDataItems.Items.Clear();
                foreach (var item in list)
                {
                    sourceDataItems.AddItem(item);
                }
            }

            dlg.DataContext = null;
            dlg = null;
            viewModel.Dispose();
            viewModel = null;

            // The memory check runs on the possibly reduced data and the chosen file's drive.
            if (!CheckPCMemory(typeof(CalendarItems), GetDriveName(saveDialog.FileName), sourceData))
            {
                return null;
            }
            string _password = saveDialog.Password;           
            IService service = GetLocalService(_deviceProfileCategory, saveDialog.FileName, _password);
            FileInfo file = new FileInfo(saveDialog.FileName);


            return service;
        }

        /// <summary>
        /// Imports a user-chosen file into the current service. The steps are queued in the order
        /// load file, optionally load device, merge, and in easy-start mode save. It returns false
        /// when no file is chosen, no service can be created or started, or the file password check
        /// fails.
        /// </summary>
        public override bool Import()
        {
            string path = ShowOpenFileDialog(DefaultPIMSFolderPath);

            if (string.IsNullOrEmpty(path))
            {
                return false;
            }
            else
            {
                Log(String.Format("import file path: {0}", path));
            }

            IService sourceService = CreateLocalFileService(path);

            if (null == sourceService)
            {
                return false;
            }

            // Clearing the other device means the conflict dialog uses the normal notice title and
            // not the device-to-device one.
            _theOther = null;

            // After a cancelled run with no current service, the first available service is
            // reused.
            if (null == CurrentService && IsCanceled && (null != Services) && (Services.Count > 0))
            {
                CurrentService = Services[0];
            }

            if (null == CurrentService)
            {
                KiesMessageBox.Show(Res.MSG_CannotStartDeviceService, Res.MNU_Notice);
                return false;
            }

            if (null == sourceService)
            {
                KiesMessageBox.Show(System.Windows.Application.Current.MainWindow, "파일을 읽을 수 없어서, 작업을 수행할 수 없습니다.", Res.MNU_Error);
                return false;
            }

            if (!IsInBATTest)
            {
                // BAT test runs skip the password prompt for protected files.
                if (!CheckLocalFilePassword(sourceService))
                {
                    return false;
                }
            }

            // ( 1 ) Load
            TaskManager.Add(new PimsTaskLoad(sourceService, this, PluginTypeString, DeviceHelper));
            CurrentService.IsSupportAsyncObex = IsSupportAsyncObex;
            // Device data is loaded here only in easy-start mode and when the device does not use
            // async OBEX. Merge returns the cloned source unchanged for async OBEX devices.
            if (!CurrentService.IsSupportAsyncObex && _isEasyStartMode)
            {
                TaskManager.Add(new PimsTaskLoad(CurrentService, sourceService, this, PluginTypeString, DeviceHelper, false, IsSupportSPlanner));
            }

            // ( 3 ) Merge
            TaskManager.Add(new PimsTaskMergeTo(sourceService, this, CurrentService, null, PluginTypeString, DeviceHelper));
    
            // ( 4 ) Save
            if (_isEasyStartMode)
            {
                TaskManager.Add(new PimsTaskSave(CurrentService, null, null, PluginTypeString, DeviceHelper));
            }
            // A running task manager picks up the new tasks itself. In easy-start mode a new run
            // is wrapped in an import-from-PC task labelled with the device name.
            if (!TaskManager.IsStarted)
            {
                if (_isEasyStartMode)
                {
                    TaskManager.Start(new PimsTaskImportFromPC(CurrentService.DisplayName, PluginTypeString));
                }
                else
                {
                    TaskManager.Start();
                }
            }
            return true;
        }

        /// <summary>
        /// Queues the same load, merge and save sequence as Import for a given file, with no file
        /// dialog, null check or password check. In easy-start mode the device load is queued
        /// whatever the async OBEX setting. It always returns true once the tasks are queued.
        /// </summary>
        public override bool ImportBatchExportedFile(string filePath)
        {
            // Same fallback to the first service as in Import.
            if (null == CurrentService && IsCanceled && (null != Services) && (Services.Count > 0))
            {
                CurrentService = Services[0];
            }
            IService _themeService = CreateLocalFileService(filePath);
            // ( 1 ) Load
            TaskManager.Add(new PimsTaskLoad(_themeService, this, PluginTypeString, DeviceHelper));
            if (_isEasyStartMode)
            {
                TaskManager.Add(new PimsTaskLoad(CurrentService, _themeService, this, PluginTypeString, DeviceHelper, false, IsSupportSPlanner));
            }

            // ( 3 ) Merge (merge PIMS)
            TaskManager.Add(new PimsTaskMergeTo(_themeService, this, CurrentService, null, PluginTypeString, DeviceHelper));
            
            // ( 4 ) Save
            if (_isEasyStartMode)
            {
                TaskManager.Add(new PimsTaskSave(CurrentService, null, null, PluginTypeString, DeviceHelper));
            }
            if (!TaskManager.IsStarted)
            {
                if (_isEasyStartMode)
                {
                    TaskManager.Start(new PimsTaskImportFromPC(CurrentService.DisplayName, PluginTypeString));
                }
                else
                {
                    TaskManager.Start();
                }
            }
            return true;
        }

        /// <summary>
        /// Saves the current service's data to a PC file through the task manager. Each missing
        /// dependency is logged and returns false before anything is queued.
        /// </summary>
        public override bool ExportToFile()
        {
            if(TaskManager == null)
            {
                Log("TaskManager is null");
                return false;
            }
            if (CurrentService == null)
            {
                Log("CurrentService is null");
                return false;
            }
            if (DeviceHelper == null)
            {
                Log("DeviceHelper is null");
                return false;
            }
            if (DeviceHelper.Device == null)
            {
                Log("DeviceHelper.Device is null");
                return false;
            }
            if (_isEasyStartMode)
            {
                // ( 1 ) Load
                TaskManager.Add(new PimsTaskLoad(CurrentService, null, this, PluginTypeString, DeviceHelper, false, IsSupportSPlanner));
            }

            // ( 2 ) Save to file
            TaskManager.Add(new PimsTaskSave(null, this, CurrentService, (IPimsDataModel)null, PluginTypeString, true, DeviceHelper));
            if (_isEasyStartMode)
            {
                // The easy-start wrapper needs the device IMEI, which is why DeviceHelper.Device
                // is checked above.
                TaskManager.Start(new PimsTaskExportToPC(CurrentService.DisplayName, PluginTypeString, DeviceHelper.Device.IMEI));
            }
            else
            {
                TaskManager.Start();
            }
            return true;
        }

        /// <summary>
        /// Builds the file dialog filter as pipe-separated description and pattern pairs. Loading
        /// offers one combined entry for all six extensions, then one entry per format. Saving
        /// offers .ssc only.
        /// </summary>
        protected override string GetFilter(PimsTask.DataProcessFlowEnum type)
        {
            string filter = string.Empty;
            if (type == PimsTask.DataProcessFlowEnum.Load)
            {
                filter += string.Format("{0}|*.ssc;*.std;*.nsf;*.ntf;*.naf;*.dif;|", Res.MNU_ExtentionCalendarAll);
                filter += string.Format("{0}|*.ssc|", Res.MNU_ExtentionCalendarSSC);
                filter += string.Format("{0}|*.std|",Res.MNU_Task);
                filter += string.Format("{0}|*.nsf|", Res.MNU_ExtentionCalendarNSF);
                filter += string.Format("{0}|*.ntf|", Res.MNU_ExtentionCalendarNTF);
                filter += string.Format("{0}|*.naf|", Res.MNU_ExtentionCalendarNAT);
                filter += string.Format("{0}|*.dif", Res.MNU_ExtentionCalendarDIF);
            }
            else if (type == PimsTask.DataProcessFlowEnum.Save)
            {
                filter += string.Format("{0}|*.ssc", Res.MNU_ExtentionCalendarSSC);

            }
            return filter;
        }

        public override object Merge(object srcData, object dstData, object srcservice, object deviceservice, string displayName)
        {
            return this.Merge(srcData, dstData, srcservice, deviceservice, displayName, false);
        }

        /// <summary>
        /// Runs one merge and returns the target CalendarItems with its ChangeLog, or null when
        /// there is nothing to send, the user cancels, or the user declines the overflow trim.
        /// Async OBEX devices get an unmerged clone of the source. Otherwise the clone goes through
        /// CheckDuplication and then CheckOverflow.
        /// </summary>
        protected object Merge(object srcData, object dstData, object srcservice, object deviceservice, string displayName, bool isTask)
        {
            Log("Merge s");
            // Taken before CheckDuplication adds anything, so CheckOverflow sees the device's
            // original item count.
            _countItemInDevice = (dstData as CalendarItems).Items.Count;

            // Set optimistically; it goes false only when the merge produces no changes.
            areThereDatasToMerge = true;
            ImportingItemCount = 0;
            if (((CalendarItems)srcData).Items.Count == 0)
            {
                KiesMessageBox.Show(isTask ? Res.MNU_NoTaskItemInSource : Res.MNU_NoCalendarItemInSource, Res.MNU_SendToOtherDevice);
                return null;
            }
            // Working on a clone keeps the caller's source intact while CheckDuplication clears
            // types and fills group names.
            CalendarItems sourceCloned = (srcData as CalendarItems).Clone() as CalendarItems;
            IService deviceService = deviceservice as IService;
            if (deviceService.IsSupportAsyncObex)
            {
                return sourceCloned;
            }

            KiesLogger.Log("[CalendarWorkspaceViewModel] Enter into CheckDuplication()");
            Object otherData = this.CheckDuplication(sourceCloned, dstData as CalendarItems, isTask);
            if (null == otherData)
            {
                return null;
            }

            KiesLogger.Log("[CalendarWorkspaceViewModel] Leave from CheckDuplication()");
            KiesLogger.Log(string.Format("[CalendarWorkspaceViewModel] add: {0}, updated: {1}, deleted: {2}", (otherData as CalendarItems).ChangeLog.Added.Count,
                (otherData as CalendarItems).ChangeLog.Updated.Count, (otherData as CalendarItems).ChangeLog.Deleted.Count));
            // Counted before CheckOverflow trims, so this is the number of additions before the
            // limits are applied.
            ImportingItemCount = (otherData as CalendarItems).ChangeLog.Added.Count;
            // No additions, updates or deletions means every item was excluded or already present.
            // The user is told so unless running in batch mode.
            if ((otherData as CalendarItems).ChangeLog.Added.Count +
                (otherData as CalendarItems).ChangeLog.Updated.Count +
                (otherData as CalendarItems).ChangeLog.Deleted.Count == 0)
            {
                if (!IsBatchImportExportMode)
                {
                    string pluginName = Res.MNU_Calendar;
                    // The message names the to-do plugin for the to-do view model, S Planner for
                    // image-link targets outside MDG, and Calendar otherwise.
                    if (this is TaskWorkspaceViewModel)
                    {
                        pluginName = Res.MNU_Task;
                    }
                    else if ((dstData as CalendarItems).IsImageLinkSupport && !IsCallFromMDG)
                    {
                        pluginName = Res.MNU_SPlanner;
                    }

                    KiesMessageBox.Show(string.Format(Res.MSG_NoItemToSave, pluginName), Res.MNU_Notify);
                }
                areThereDatasToMerge = false;
                return null;
            }

            KiesLogger.Log("[CalendarWorkspaceViewModel] Enter into CheckOverflow()");
            //최대 갯수 초과일 경우
            if (!CheckOverflow(otherData as CalendarItems))
            {
                KiesLogger.Log("[CalendarWorkspaceViewModel] CheckOverflow return false");
                return null;
            }
            KiesLogger.Log("[CalendarWorkspaceViewModel] Leave from CheckOverflow()");


            CalendarItems target = otherData as CalendarItems;
            // Cleared so that changes made to this collection after the merge are ignored by the
            // logging handlers.
            _target = null;

            Log("Merge e");
            return target;
        }
       
        /// <summary>
        /// On a device whose service fails to become ready because of an invalid account while the
        /// connection is open only by MEID, the user is told to reconnect. The base handler runs in
        /// every case.
        /// </summary>
        public override void OnStateChangedHandler(IService service, ServiceState state, EventArgs e)
        {
            ServiceEventArgs serviceEventArgs = e as ServiceEventArgs;
            if (IsDevice && (state == ServiceState.READY_FAIL)
                && serviceEventArgs != null && serviceEventArgs.err == SerivceErrorReason.INVAILD_ACCOUNT_FAIL
                && ((IDeviceConnectionInfo)service.DeviceConnection).OpenState == OpenState.ONLY_MEID)
            {
                KiesMessageBox.Show(
                    string.Format(Res.MSG_Notify_InvalidAccount, CurrentService.DisplayName) + Res.MSG_Notify_InvalidAccountReconnect);
            }
            base.OnStateChangedHandler(service, state, e);
        }

        /// <summary>
        /// Handles ServiceDisposeEvent for device-to-device exports. Every service except
        /// CurrentService is disposed. The handler then removes itself, so it reacts to one event
        /// per subscription.
        /// </summary>
        private void DisposeService(IService service)
        {
            if (service != null)
            {
                if (service != CurrentService)
                {
                    Log(string.Format("Dispose: {0}, curruentService: {1}", service.DisplayName, CurrentService.DisplayName));
                    service.Dispose();
                }
                else
                {
                    Log(string.Format("Do not Dispose: {0}", service.DisplayName));
                }
            }
            if (_taskManager != null)
            {
                _taskManager.ServiceDisposeEvent -= DisposeService;
            }
        }
        
        /// <summary>
        /// Copies the current device's calendar into the other device's service. The other
        /// workspace shares this task manager, and the steps are queued as optionally load this
        /// device, load the other device, merge into it, and save it. Profile item 589928 selects
        /// which load constructor is used. Any exception, for example with no other workspace set,
        /// is logged and returns false.
        /// </summary>
        public override bool ExportToDevice(IDeviceHelper deviceHelper)
        {
            try
            {
                IService theOtherService = _theOther.CurrentService;
                _theOther.TaskManager = TaskManager;


                if (_isEasyStartMode)
                {
                    if (((IDeviceConnectionInfo)CurrentService.DeviceConnection).Parent.GetDeviceProfile("Calendar").CheckItem(589928))
                    {
                        _taskManager.Add(new PimsTaskLoad(CurrentService, null, _theOther, PluginTypeString, DeviceHelper, true, IsSupportSPlanner));
                    }
                    else
                    {
                        _taskManager.Add(new PimsTaskLoad(CurrentService, _theOther, PluginTypeString, DeviceHelper));
                    }
                }

                if (((IDeviceConnectionInfo)theOtherService.DeviceConnection).Parent.GetDeviceProfile("Calendar").CheckItem(589928))
                {
                    _taskManager.Add(new PimsTaskLoad(theOtherService, CurrentService, _theOther, PluginTypeString, DeviceHelper, true, IsSupportSPlanner));
                }
                else
                {
                    _taskManager.Add(new PimsTaskLoad(theOtherService, _theOther, PluginTypeString, DeviceHelper));
                }
                // Merge runs on this view model, so the conflict prompts and overflow checks apply
                // to the other device as target.
                _taskManager.Add(new PimsTaskMergeTo(CurrentService, this, theOtherService, null, PluginTypeString, DeviceHelper));

                _taskManager.Add(new PimsTaskSave(theOtherService, null, null, PluginTypeString, DeviceHelper));
                
                // Subscribed after queuing so that services the task manager releases are
                // disposed, except the current one.
                _taskManager.ServiceDisposeEvent += DisposeService;
                if (_isEasyStartMode)
                {
                    _taskManager.Start(new PimsTaskExportToDevice(CurrentService.DisplayName, theOtherService.DisplayName, PluginTypeString));
                }
                else
                {
                    _taskManager.Start();
                }
            }
            catch (Exception ex)
            {
                Log(ex.Message + ex.StackTrace);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Imports a file for BAT tests. A missing or empty file returns false before anything is
        /// queued, and any exception from queuing also becomes false.
        /// </summary>
        public override bool BATTest_Import(string fileName, string password, object option)
        {
            FileInfo file = new FileInfo(fileName);
            if (!file.Exists || file.Length == 0)
            {
                return false;
            }
            try
            {
                return this.ImportBatchExportedFile(fileName);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
