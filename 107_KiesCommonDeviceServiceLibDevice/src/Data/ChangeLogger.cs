/*
 * Records which timetable items were added, updated or removed since the last ClearLog, while
 * passing those edits on to the wrapped TimetableItems. Add, Update and Remove change the wrapped
 * list first, then file the item in one of three log lists matched by UniqueID, so an item added
 * and later removed in the same session cancels out instead of being reported twice. A handler on
 * the collection's CollectionChanged event applies the same bookkeeping to Remove notifications
 * raised by code outside this class. Dispose clears the logs and detaches that handler, and the
 * finalizer calls Dispose as well.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    public class ChangeLogger : IDisposable
    {
        /// <summary>
        /// The wrapped list that every edit goes through; the three logs only hold references to
        /// its items. Dispose sets it to null.
        /// </summary>
        private TimetableItems _originalList;
        private List<TimetableItem> _addedList;
        private List<TimetableItem> _updatedList;
        private List<TimetableItem> _removedList;

        public ChangeLogger(TimetableItems originalList)
        {
            _originalList = originalList;
            _addedList = new List<TimetableItem>();
            _updatedList = new List<TimetableItem>();
            _removedList = new List<TimetableItem>();

            // Guarded so a logger can still be built over a null list or a list without Items; no
            // removal tracking happens in that case.
            if (_originalList != null && _originalList.Items != null)
            {
                _originalList.Items.CollectionChanged +=new NotifyCollectionChangedEventHandler(_originalList_CollectionChanged);
            }
        }

        ~ChangeLogger()
        {
            Dispose();
        }

        /// <summary>
        /// Only Remove notifications are handled, and only the first removed item is looked at. The
        /// slot swap done by DeleteItemInOriginal goes through the collection indexer, which raises
        /// Replace, so that path is not counted a second time here.
        /// </summary>
        private void _originalList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                TimetableItem item = e.OldItems[0] as TimetableItem;
                if (item == null)
                {
                    return;
                }

                // An item added and removed in the same session nets out to no change. Example:
                // Add gives ID 7, then removing ID 7 takes it out of _addedList and leaves
                // _removedList unchanged.
                if (!IsContainInLog(_addedList, item.UniqueID))
                {
                    _removedList.Add(item);
                }
                else
                {
                    _addedList.Remove(item);
                }

                if (IsContainInLog(_updatedList, item.UniqueID))
                {
                    _updatedList.Remove(item);
                }
            }
        }

        public List<TimetableItem> AddedList
        {
            get { return _addedList; }
        }

        public List<TimetableItem> UpdatedList
        {
            get { return _updatedList; }
        }

        public List<TimetableItem> RemovedList
        {
            get { return _removedList; }
        }

        public TimetableTimeSettingItem TimeSettingItem { get; set; }

        /// <summary>
        /// True only when a new setting has been staged in TimeSettingItem and differs from the
        /// list's stored TimeSetting in some field that IsEqual compares; IsEqual ignores
        /// RecoredID.
        /// </summary>
        public bool IsTimetableSettingChanged
        {
            get
            {
                return TimeSettingItem != null && !_originalList.TimeSetting.IsEqual(TimeSettingItem);
            }
        }

        public bool IsChangedPassword { get; set; }

        /// <summary>
        /// Any logged item, a changed time setting or the password flag counts as a change.
        /// ClearLog does not reset IsChangedPassword.
        /// </summary>
        public bool IsChanged
        {
            get
            {
                return (_addedList.Count + _updatedList.Count + _removedList.Count) > 0 || IsTimetableSettingChanged || IsChangedPassword;
            }
        }

        public void ClearLog()
        {
            _addedList.Clear();
            _updatedList.Clear();
            _removedList.Clear();
            TimeSettingItem = null;
        }

        /// <summary>
        /// Goes through TimetableItems.Add, which assigns a fresh UniqueID when the item has 0 and
        /// puts it into the cell with the same RecordIndex. The item is logged as added even if no
        /// cell matched.
        /// </summary>
        public void Add(TimetableItem item)
        {
            _originalList.Add(item);
            _addedList.Add(item);
        }

        /// <summary>
        /// Items whose UniqueID is not already in the list are ignored, so Update never creates
        /// items.
        /// </summary>
        public void Update(TimetableItem item)
        {
            if (IsContainInOrginal(item.UniqueID))
            {
                ReplaceItemInOriginal(item);
            }
        }

        /// <summary>
        /// As with Update, an unknown UniqueID is ignored and nothing is logged.
        /// </summary>
        public void Remove(TimetableItem item)
        {
            if (IsContainInOrginal(item.UniqueID))
            {
                DeleteItemInOriginal(item);
            }
        }

        private bool IsContainInLog(List<TimetableItem> list, int uniqueID)
        {
            foreach (TimetableItem item in list)
            {
                if (item.UniqueID == uniqueID)
                {
                    return true;
                }
            }

            return false;
        }

        private bool IsContainInOrginal(int uniqueID)
        {
            foreach (TimetableItem item in _originalList.Items)
            {
                if (item.UniqueID == uniqueID)
                {
                    return true;
                }
            }

            return false;
        }

        private void ReplaceItemInLog(List<TimetableItem> list, TimetableItem newItem)
        {
            foreach (TimetableItem item in list)
            {
                if (item.UniqueID == newItem.UniqueID)
                {
                    item.Replace(newItem);
                    break;
                }
            }
        }

        /// <summary>
        /// Copies newItem's values into the existing entry through Replace, so the list keeps its
        /// own object. An item not yet logged goes to the updated log. An item already in either
        /// log is refreshed there instead, so an item that was added and then edited is still
        /// reported once, as added.
        /// </summary>
        private void ReplaceItemInOriginal(TimetableItem newItem)
        {
            foreach (TimetableItem item in _originalList.Items)
            {
                if (item.UniqueID == newItem.UniqueID)
                {
                    item.Replace(newItem);

                    if (!IsContainInLog(_addedList, item.UniqueID) && !IsContainInLog(_updatedList, item.UniqueID))
                    {
                        _updatedList.Add(item);
                    }
                    else if (IsContainInLog(_updatedList, item.UniqueID))
                    {
                        ReplaceItemInLog(_updatedList, item);
                    }
                    else if (IsContainInLog(_addedList, item.UniqueID))
                    {
                        ReplaceItemInLog(_addedList, item);
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Deleting means AddItem puts a new blank TimetableItem with the same RecordIndex into
        /// that cell, so the grid keeps its cell count. The log rules match the CollectionChanged
        /// handler, but here entries are removed by UniqueID rather than by reference.
        /// </summary>
        private void DeleteItemInOriginal(TimetableItem item)
        {
            if (item == null)
            {
                return;
            }

            _originalList.Items.AddItem(new TimetableItem(item.RecordIndex));

            if (!IsContainInLog(_addedList, item.UniqueID))
            {
                _removedList.Add(item);
            }
            else
            {
                _addedList.RemoveAll(x => x.UniqueID == item.UniqueID);
            }

            if (IsContainInLog(_updatedList, item.UniqueID))
            {
                _updatedList.RemoveAll(x => x.UniqueID == item.UniqueID);
            }
        }

        /// <summary>
        /// A new delegate over the same method and target compares equal, so the -= detaches the
        /// handler that the constructor attached.
        /// </summary>
        public void Dispose()
        {
            _addedList.Clear();
            _updatedList.Clear();
            _removedList.Clear();

            if (_originalList != null && _originalList.Items != null)
            {
                _originalList.Items.CollectionChanged -= new NotifyCollectionChangedEventHandler(_originalList_CollectionChanged);
            }
            _originalList = null;
        }

    }

}
