/*
 * Keeps a pending change set in three lists: added, updated and deleted items, and callers may
 * also read and change these lists directly. AddItem, UpdateItem and RemoveItem sort an item by
 * where it already sits. An item still in the added list stays an add when edited and simply
 * vanishes when removed. Other edits go to the updated list, and other removals go to the deleted
 * list. After each of these calls, the static Changed event fires with whether any list is
 * non-empty.
 */
using System;
using System.Collections.Generic;

using CalleVex.Common.Util;

namespace CalleVex.Common.Data
{
    public class PIMSChangeLogEventArgs : EventArgs
    {
        public bool Changed { set; get; }

        public PIMSChangeLogEventArgs(bool isChanged)
        {
            Changed = isChanged;
        }
    }

    /// <summary>
    /// Example: AddItem(A), then UpdateItem(A, A2) leaves added as [A2]. RemoveItem(A2) then
    /// empties added, so every list is empty and IsChanged is false.
    /// </summary>
    public class PIMSChangeLog
    {
        public PIMSChangeLog()
        {
            _addChangedItemList = new List<object>();
            _updateChangedItemList = new List<object>();
            _deleteChangedItemList = new List<object>();
        }

        public string ModelName { get; set; }

        public int DeviceID { get; set; }

        private List<object> _addChangedItemList;
        public List<object> AddChangedItemList
        {
            get
            {
                return _addChangedItemList;
            }
        }

        private List<object> _updateChangedItemList;
        public List<object> UpdateChangedItemList
        {
            get
            {
                return _updateChangedItemList;
            }
        }

        private List<object> _deleteChangedItemList;
        public List<object> DeleteChangedItemList
        {
            get
            {
                return _deleteChangedItemList;
            }
        }

        private bool _isChanged;
        /// <summary>
        /// Recomputed from the three list counts on every read; _isChanged only keeps the last
        /// computed value.
        /// </summary>
        public bool IsChanged
        {
            get
            {
                if (_addChangedItemList.Count > 0 || _updateChangedItemList.Count > 0 || _deleteChangedItemList.Count > 0)
                {
                    _isChanged = true;
                }
                else
                {
                    _isChanged = false;
                }
                return _isChanged;
            }
        }

        /// <summary>
        /// Static, so every instance's changes reach the same subscribers, with the instance passed
        /// as sender.
        /// </summary>
        public static event EventHandler Changed = delegate { };


        /// <summary>
        /// Clears the lists without raising Changed, so subscribers keep their last reported state.
        /// </summary>
        public void InitChangeLog()
        {
            _addChangedItemList.Clear();
            _updateChangedItemList.Clear();
            _deleteChangedItemList.Clear();
        }
        
        public void AddItem(object item)
        {         
            _addChangedItemList.Add(item);
            CheckIsChaned();
        }

        public void UpdateItem(object beforeitem, object newItem)
        {
            // Removing inside the loop is followed by an immediate return, so enumeration never
            // resumes over the changed list.
            foreach (object listItem in _addChangedItemList)
            {
                if (listItem.Equals(beforeitem))
                {
                    AddChangedItemList.Remove(beforeitem);
                    AddChangedItemList.Add(newItem);
                    CheckIsChaned();
                    return;
                }
            }
            
            foreach (object listItem in _updateChangedItemList)
            {
                if (listItem.Equals(beforeitem))
                {
                    UpdateChangedItemList.Remove(beforeitem);
                    UpdateChangedItemList.Add(newItem);
                    CheckIsChaned();
                    return;
                }
            }

            // Not yet tracked anywhere, so the new value is recorded as an update; the old value
            // is not stored.
            _updateChangedItemList.Add(newItem);
            CheckIsChaned();
        }

        public void UpdateItemA(PhonebookItem oldItem, PhonebookItem newitem)
        {
            foreach (PhonebookItem listItem in _addChangedItemList)
            {
            }

            foreach (PhonebookItem listItem in _updateChangedItemList)
            {
            }
            // Forwards to UpdateItem for the actual bookkeeping.
            UpdateItem(oldItem, newitem);
        }

        public void RemoveItem(object item)
        {
            foreach (object listItem in _addChangedItemList)
            {
                if (listItem.Equals(item))
                {
                    AddChangedItemList.Remove(item);
                    CheckIsChaned();
                    return;
                }
            }
            // An item that was updated earlier drops its pending update, because the delete now
            // supersedes it; Remove does nothing if it is absent.
            _updateChangedItemList.Remove(item);
            _deleteChangedItemList.Add(item);
            CheckIsChaned();
        }

        public void CheckIsChaned()
        {
            // Builds the flag from IsChanged at call time, so handlers see the state after the
            // triggering change.
            PIMSChangeLogEventArgs e = new PIMSChangeLogEventArgs(IsChanged);
            if (Changed != null)
                Changed(this, e);
        }
    }
}
