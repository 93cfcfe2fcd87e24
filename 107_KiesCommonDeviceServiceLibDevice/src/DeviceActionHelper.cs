using System;
using System.Collections.Generic;
using Kies.Interface.Util;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using System.Threading;
using System.Linq;
using System.Collections.ObjectModel;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    /// <summary>
    /// Generic only so it can hold a store of the same T; no member here uses T directly.
    /// </summary>
    class DeviceActionHelper<T>
    {
        PimsDeviceDataStoreBase<T> _dataStore;
        /// <summary>
        /// Set by OnResponseSaveGroup once every queued group creation has answered; the save
        /// methods block on it before remapping group ids. It is created lazily on first use.
        /// </summary>
        protected AutoResetEvent _calednarGroupCreateEndEvent;
        ActionResultHandler _onResponseSaveInternal;
        /// <summary>
        /// Number of group-creation callbacks still outstanding; set to the batch size before
        /// queuing and decremented once per callback.
        /// </summary>
        protected int _totalCreategroupCount;
        /// <summary>
        /// Group lists as they were before the save, searched by SUID to find an item's old group.
        /// They are replaced only when a caller passes a non-empty list, so an empty list keeps the
        /// previous one.
        /// </summary>
        List<TodoGroupItem> oldTodoGroupList = new List<TodoGroupItem>();
        List<CalendarGroupItem> oldGroupList = new List<CalendarGroupItem>();

        public DeviceActionHelper( PimsDeviceDataStoreBase<T> dataStore, ActionResultHandler onResponseSaveInternal)
        {
            _dataStore = dataStore;
            _onResponseSaveInternal = onResponseSaveInternal;
        }



        /// <summary>
        /// Calendar-only save with no group work. The single empty list serves as both the added
        /// groups and the old groups, so the calendar overload creates no groups, skips the wait
        /// and leaves group ids untouched.
        /// </summary>
        public bool SaveToDevice(List<CalendarItem> added, List<CalendarItem> updated, List<CalendarItem> deleted, CalendarEnumType typeFilter)
        {
            List<CalendarGroupItem> list = new List<CalendarGroupItem>();
            return this.SaveToDevice(added, updated, deleted, list, list, typeFilter);
        }
        public bool SaveToDevice(List<CalendarItem> added, List<CalendarItem> updated, List<CalendarItem> deleted, List<TodoGroupItem> addedGroup, List<TodoGroupItem> groupList, CalendarEnumType typeFilter)
        {
            if (groupList.Count > 0)
            {
                oldTodoGroupList = groupList;
            }

            if (_calednarGroupCreateEndEvent == null)
            {
                _calednarGroupCreateEndEvent = new AutoResetEvent(false);
            }
            // The event is set before group creation so that, when addedGroup is empty and nothing
            // resets it, the WaitOne below returns at once and its auto-reset clears the signal.
            // With groups, CreateGroupToDevice resets it, and the wait lasts until the last
            // callback.
            _calednarGroupCreateEndEvent.Set();

            CreateGroupToDevice(addedGroup);

            if (_calednarGroupCreateEndEvent != null)
            {
                KiesLogger.Log("CreateGroupToDevice wait event start");
                _calednarGroupCreateEndEvent.WaitOne();
                KiesLogger.Log("CreateGroupToDevice wait event end");
            }

            // Remapping runs only when old groups were supplied, because group ids are resolved
            // through oldTodoGroupList.
            if (groupList.Count > 0)
            {
                List<CalendarItem> updatelist = UpdateTodoGroupId(added);
                KiesLogger.Log(string.Format("SaveToDevice updatelist count:{0}", updatelist.Count));
                if (updatelist.Count > 0)
                {
                    // The store writes the changed items and returns its own copies, which replace
                    // the matching entries in added so that later steps send them.
                    object updated2 = _dataStore.UpdateDataToDB(updatelist);
                    added = UpdateAddedList(added, updated2);
                }
            }

            List < string> addedExUID = new List<string>();

            // Collects the UIDs of recurring master items (no exception type) that carry
            // exceptions. These series are held back from the plain create batch and are sent with
            // their exceptions below.
            added.FindAll(item => item.CalendarType == typeFilter && item.ExType == RecurrenceExcptionType.None && item.ExItems != null && item.ExItems.Count > 0)
                .ForEach(item => addedExUID.Add(item.UID));

            // Deletions run in their own session, before any item is created.
            DeleteItemsFromDevice(deleted, typeFilter);

            // Excluding by UID drops both the master and all of its exception items from this
            // batch, so none of them is created twice.
            List<CalendarItem> list = added.FindAll(item => item.CalendarType == typeFilter && !addedExUID.Contains(item.UID));

            if (list.Count > 0)
            {
                // Session kind 0 is the same one used for group creation; the count sizes the
                // session to the items sent.
                ulong sessionID = _dataStore.StartSession(0, (uint)list.Count);
                list.ForEach(item => this._dataStore.CreateItem((uint)item.RecordID));;
                this._dataStore.EndSession(sessionID);
            }

            foreach (string UID in addedExUID)
            {
                // For each UID, Find returns the first matching master, or null if none matches;
                // the exceptions are every other added item with that UID and type.
                CalendarItem addedItem = added.Find(item => item.CalendarType == typeFilter && item.UID == UID && item.ExType == RecurrenceExcptionType.None);
                List<CalendarItem> exceptionItems = added.FindAll(item => item.CalendarType == typeFilter && item.UID == UID && item.ExType != RecurrenceExcptionType.None);

                AddExceptionRecurrenceToDevice(addedItem, exceptionItems);
            }

            // Updated items are sent last, filtered to the same type, under session kind 1.
            list = updated.FindAll(item => item.CalendarType == typeFilter);
                       
            if (list.Count > 0)
            {
                ulong sessionID = _dataStore.StartSession(1, (uint)list.Count);
                list.ForEach(item => this._dataStore.UpdateItem((uint)item.RecordID));
                this._dataStore.EndSession(sessionID);
            }

            return true;
        }

        /// <summary>
        /// Rewrites each added item's CalendarGroup from the id it had in oldTodoGroupList to the
        /// id of the database group with the same Name and Selected value. Example: an item in old
        /// group 5 named Home, whose database copy has SUID 9, becomes 9 and is returned. If no
        /// database group matches, it becomes 0. Items whose old group is unknown are left alone.
        /// </summary>
        private List<CalendarItem> UpdateTodoGroupId(List<CalendarItem> added)
        {
            List<CalendarItem> updatelist = new List<CalendarItem>();
            ObservableCollection<TodoGroupItem> observableCollection = this._dataStore.GetGroupItemFromDB() as ObservableCollection<TodoGroupItem>;
            if (observableCollection != null && observableCollection.Count > -1)
            {
                foreach (CalendarItem item in added)
                {
                    TodoGroupItem groupItem = this.FindTodoGroupItemById(item.CalendarGroup);
                    if (groupItem != null)
                    {
                        int newGroupId = this.FindGroupIDByName(groupItem, observableCollection);
                        if (item.CalendarGroup != newGroupId)
                        {
                            KiesLogger.Log(string.Format("Updated Item id: {0} -> {1}", item.CalendarGroup, newGroupId));
                            // The item is changed in place, so the caller's added list already
                            // holds the new id before the database write.
                            item.CalendarGroup = newGroupId;
                            updatelist.Add(item);
                        }
                    }
                }
            }
            return updatelist;
        }
        void CreateGroupToDevice(List<TodoGroupItem> Items)
        {
            if (Items.Count > 0)
            {
                KiesLogger.Log(string.Format("createTaskGroup count:{0}", Items.Count));
                // The counter is set and the event reset before any create is issued, so that a
                // callback arriving during the loop counts down from the right total.
                _totalCreategroupCount = Items.Count;
                if (_calednarGroupCreateEndEvent == null)
                {
                    _calednarGroupCreateEndEvent = new AutoResetEvent(false);
                }
                _calednarGroupCreateEndEvent.Reset();
                UInt64 sessionID = this._dataStore.StartSession(0, (uint)Items.Count);
                foreach (TodoGroupItem item in Items)
                {
                    this._dataStore.CreateGroupItem((uint)item.RecordID, new ActionResultHandler(this.OnResponseSaveGroup));
                }
                this._dataStore.EndSession(sessionID);
            }
        }

        protected void OnResponseSaveGroup(bool isEnd)
        {
            this._dataStore.OnResponseSaveGroupInternal(isEnd);

            _totalCreategroupCount--;
            KiesLogger.Log(string.Format("_totalCreategroup count:{0}", _totalCreategroupCount));
            if (_totalCreategroupCount == 0)
            {
                _calednarGroupCreateEndEvent.Set();
            }
        }


        public bool SaveToDevice(List<CalendarItem> added, List<CalendarItem> updated, List<CalendarItem> deleted, List<CalendarGroupItem> addedGroup, List<CalendarGroupItem> groupList, CalendarEnumType typeFilter)
        {
            if (groupList.Count > 0)
            {
                oldGroupList = groupList;
            }

            if (CreateGroupToDevice(addedGroup) && _calednarGroupCreateEndEvent != null)
            {
                KiesLogger.Log("CreateGroupToDevice AutoResetEvent start");
                _calednarGroupCreateEndEvent.WaitOne();
                KiesLogger.Log("CreateGroupToDevice AutoResetEvent end");
            }

            if (groupList.Count > 0)
            {
                // Remaps group ids through oldGroupList, matching by name and display color.
                List<CalendarItem> updatelist = UpdateGroupId(added);
                KiesLogger.Log(string.Format("[Kies] SaveToDevice() updatelist count:{0}", updatelist.Count));
                if (updatelist.Count > 0)
                {
                    object updated2 = _dataStore.UpdateDataToDB(updatelist);
                    added = UpdateAddedList(added, updated2);
                }
            }

            List<string> addedExUID = new List<string>();

            added.FindAll(item => item.CalendarType == typeFilter && item.ExType == RecurrenceExcptionType.None && item.ExItems != null && item.ExItems.Count > 0)
                .ForEach(item => addedExUID.Add(item.UID));

            DeleteItemsFromDevice(deleted, typeFilter);

            List<CalendarItem> list = added.FindAll(item => item.CalendarType == typeFilter && !addedExUID.Contains(item.UID));

            if (list.Count > 0)
            {
                ulong sessionID = _dataStore.StartSession(0, (uint)list.Count);
                list.ForEach(item => this._dataStore.CreateItem((uint)item.RecordID)); ;
                this._dataStore.EndSession(sessionID);
            }

            foreach (string UID in addedExUID)
            {
                CalendarItem addedItem = added.Find(item => item.CalendarType == typeFilter && item.UID == UID && item.ExType == RecurrenceExcptionType.None);
                List<CalendarItem> exceptionItems = added.FindAll(item => item.CalendarType == typeFilter && item.UID == UID && item.ExType != RecurrenceExcptionType.None);

                AddExceptionRecurrenceToDevice(addedItem, exceptionItems);
            }

            list = updated.FindAll(item => item.CalendarType == typeFilter);

            if (list.Count > 0)
            {
                ulong sessionID = _dataStore.StartSession(1, (uint)list.Count);
                list.ForEach(item => this._dataStore.UpdateItem((uint)item.RecordID));
                this._dataStore.EndSession(sessionID);
            }

            return true;
        }





        /// <summary>
        /// Swaps in the store's returned items for the entries of added with equal Subject, Detail,
        /// StartTime, EndTime and CalendarGroupName. updated must be a List&lt;CalendarItem&gt;, or
        /// the cast throws. Each returned item replaces only the first match. added is changed in
        /// place and returned. Matching ignores CalendarGroup, which the remap has just changed.
        /// </summary>
        private List<CalendarItem> UpdateAddedList(List<CalendarItem> added, object updated)
        {
            List<CalendarItem> data = (List<CalendarItem>)updated;
            foreach (var i in data)
            {
                for (var n = 0; n < added.Count; n++) 
	            {
                    if (i.Subject == added[n].Subject && i.Detail == added[n].Detail && i.StartTime == added[n].StartTime && i.EndTime == added[n].EndTime && i.CalendarGroupName == added[n].CalendarGroupName)
                    {
                        added[n] = i;
                        break;
                    }
	            }
            }
            return added;
        }
        /// <summary>
        /// Calendar counterpart of UpdateTodoGroupId. The old group is found by SUID in
        /// oldGroupList and the new id by matching Name and CalendarDisplayColor. Items with no
        /// known old group are unchanged, and an unmatched group yields 0.
        /// </summary>
        private List<CalendarItem> UpdateGroupId(List<CalendarItem> added)
        {
            List<CalendarItem> updatelist = new List<CalendarItem>();
            ObservableCollection<CalendarGroupItem> observableCollection = this._dataStore.GetGroupItemFromDB() as ObservableCollection<CalendarGroupItem>;
            if (observableCollection != null && observableCollection.Count > -1)
            {
                foreach (CalendarItem item in added)
                {
                    CalendarGroupItem groupItem = this.FindGroupItemById(item.CalendarGroup);
                    if (groupItem != null)
                    {
                        int newGroupId = this.FindGroupIDByName(groupItem, observableCollection);
                        if (item.CalendarGroup != newGroupId)
                        {
                            KiesLogger.Log(string.Format("Updated Item id: {0} -> {1}", item.CalendarGroup, newGroupId));
                            item.CalendarGroup = newGroupId;
                            updatelist.Add(item);
                        }
                    }
                }
            }
            return updatelist;
        }

        /// <summary>
        /// Linear search of the pre-save list; returns the first group whose SUID equals id, or
        /// null.
        /// </summary>
        private CalendarGroupItem FindGroupItemById(int id)
        {
            foreach (CalendarGroupItem item in this.oldGroupList)
            {
                if (item.SUID == id)
                {
                    return item;
                }
            }
            return null;
        }

        private TodoGroupItem FindTodoGroupItemById(int id)
        {
            foreach (TodoGroupItem item in this.oldTodoGroupList)
            {
                if (item.SUID == id)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the SUID of the first database group with the same name and display color, or 0
        /// when none matches; callers store that 0 as the item's group.
        /// </summary>
        private int FindGroupIDByName(CalendarGroupItem gItem, ObservableCollection<CalendarGroupItem> list)
        {
            foreach (CalendarGroupItem item in list)
            {
                if ((gItem.Name == item.Name) && (gItem.CalendarDisplayColor == item.CalendarDisplayColor))
                {
                    return item.SUID;
                }
            }
            return 0;
        }
        private int FindGroupIDByName(TodoGroupItem gItem, ObservableCollection<TodoGroupItem> list)
        {
            foreach (TodoGroupItem item in list)
            {
                if ((gItem.Name == item.Name) && (gItem.Selected == item.Selected))
                {
                    return item.SUID;
                }
            }
            return 0;
        }

        private bool CreateGroupToDevice(List<CalendarGroupItem> Items)
        {
            if (Items.Count > 0)
            {
                KiesLogger.Log(string.Format("createGroup count:{0}", Items.Count));
                _totalCreategroupCount = Items.Count;
                if (_calednarGroupCreateEndEvent == null)
                {
                    _calednarGroupCreateEndEvent = new AutoResetEvent(false);
                }
                _calednarGroupCreateEndEvent.Reset();
                UInt64 sessionID = this._dataStore.StartSession(0, (uint)Items.Count);
                foreach (CalendarGroupItem item in Items)
                {
                    this._dataStore.CreateGroupItem((uint)item.RecordID, new ActionResultHandler(this.OnResponseSaveGroup));
                }
                this._dataStore.EndSession(sessionID);
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Deletes every item of the filtered type in one session sized to their count; it opens no
        /// session when none match.
        /// </summary>
        private void DeleteItemsFromDevice(List<CalendarItem> deleteItems, CalendarEnumType typeFilter)
        {
            int num = deleteItems.Count(item => item.CalendarType == typeFilter);
            if (num > 0)
            {
                KiesLogger.Log(string.Format("DeleteItem count:{0}", num));
                UInt64 sessionID = this._dataStore.StartSession(2, (uint)num);
                deleteItems.FindAll(item => item.CalendarType == typeFilter).ForEach(item => this._dataStore.DeleteItem((uint)item.RecordID));
                this._dataStore.EndSession(sessionID);
            }
        }


         /// <summary>
         /// Sends one recurring series: the master first, then each exception, in a session sized
         /// for all of them. addedItem must not be null, since its RecordID is read
         /// unconditionally.
         /// </summary>
         private void AddExceptionRecurrenceToDevice(CalendarItem addedItem, List<CalendarItem> exceptionItems)
        {
            UInt64 sessionID = this._dataStore.StartSession(1, (uint)(exceptionItems.Count + 1));

            this._dataStore.CreateItem((uint)addedItem.RecordID);

            if (exceptionItems.Count > 0)
	        {
                exceptionItems.ForEach(item => this._dataStore.CreateItem((uint)item.RecordID));
                this._dataStore.EndSession(sessionID);
	        }

            
        }
    }
}
