/*
 * Records which timetable cells were added, updated or removed against a TimetableItems set, so
 * the changes can be read back as three lists. Callers edit through Add, Update and Remove, which
 * change the wrapped set and the logs together. A CollectionChanged handler also logs items taken
 * out of the set's collection by Remove actions. An item added in the same session and then
 * removed is dropped from the added log instead of being logged as removed, and any update entry
 * for it goes too. IsChanged combines the three logs with a pending time setting and a password
 * flag.
 */
#region Using directive

using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;
#endregion Using directive

namespace CalleVex.Common.Data
{
	public class ChangeLogger
	{
		#region Declaration
		private TimetableItems _originalList;
        private List<TimetableItem> _addedList;
        private List<TimetableItem> _updatedList;
        private List<TimetableItem> _removedList;
		#endregion Declaration

		#region constructor

		/// <summary>
		/// The handler is hooked only when both the set and its Items collection exist.
		/// </summary>
		public ChangeLogger(TimetableItems originalList)
		{
			_originalList = originalList;
            _addedList = new List<TimetableItem>();
            _updatedList = new List<TimetableItem>();
            _removedList = new List<TimetableItem>();

			if (_originalList != null && _originalList.Items != null)
			{
				//*** CollectionChanged 핸들러 추가
				_originalList.Items.CollectionChanged += new NotifyCollectionChangedEventHandler(_originalList_CollectionChanged);
			}
		}

		#endregion
		#region private methods
		//*** _originalList에서 데이터를 지웠을 경우, 로그에도 추가시켜주는 핸들러
		private void _originalList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.Action == NotifyCollectionChangedAction.Remove)
			{
				// Only the first removed item is logged; ObservableCollection raises one Remove
				// action per removed element, so a single item is the usual case.
				TimetableItem item = e.OldItems[0] as TimetableItem;

				if (item == null) return;

				if (!IsContainInLog(_addedList, item.UniqueID))
					_removedList.Add(item);
				else
					_addedList.Remove(item);

				// List.Remove matches by Equals, and TimetableItem shows no override of it, so
				// this takes out the entry only if it is the same object.
				if (IsContainInLog(_updatedList, item.UniqueID))
					_updatedList.Remove(item);
			}
		}

		#endregion

		#region properties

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

        public bool IsTimetableSettingChanged
        {
            get
            {
                // A null pending setting counts as unchanged; otherwise it differs when any field
                // compared by IsEqual differs from the set's current TimeSetting.
                return (TimeSettingItem == null || _originalList.TimeSetting.IsEqual(TimeSettingItem)) ? false : true;
            }
        }

        public bool IsChangedPassword { get; set; }

		public bool IsChanged
		{
            get
            {
                return ((_addedList.Count + _updatedList.Count + _removedList.Count) > 0 || IsTimetableSettingChanged || IsChangedPassword);
            }
		}

		#endregion properties

		/// <summary>
		/// IsChangedPassword is not reset here, so IsChanged can remain true after clearing.
		/// </summary>
		public void ClearLog()
		{
			_addedList.Clear();
			_updatedList.Clear();
			_removedList.Clear();
			TimeSettingItem = null;
		}

		/// <summary>
		/// TimetableItems.Add assigns a UniqueID when it is 0 and puts the item into the cell with
		/// the same RecordIndex; the same object then goes into the added log.
		/// </summary>
		public void Add(TimetableItem item)
		{
			_originalList.Add(item);
			_addedList.Add(item);
		}


		/// <summary>
		/// Only an item whose UniqueID already occurs in the set is applied; any other item is
		/// ignored and nothing is logged.
		/// </summary>
		public void Update(TimetableItem item)
		{
			//*** update된 타임테이블 아이템은 모두 id값을 가지고 있어야 함.
			if (IsContainInOrginal(item.UniqueID))
				ReplaceItemInOriginal(item);
		}

        /// <summary>
        /// 타임테이블 삭제
        /// </summary>
        /// <param name="item"></param>

		public void Remove(TimetableItem item)
		{
            //*** remove된 타임테이블 아이템은 모두 id값을 가지고 있어야 함.
            if (IsContainInOrginal(item.UniqueID))
				DeleteItemInOriginal(item);
		}

        //unique id가 comparelist에 있는지 확인
		private bool IsContainInLog(List<TimetableItem> list, int uniqueID)
		{
			foreach (TimetableItem item in list)
			{
				if (item.UniqueID == uniqueID)
					return true;
			}

			return false;
		}

		private bool IsContainInOrginal(int uniqueID)
		{
			foreach (TimetableItem item in _originalList.Items)
			{
				if (item.UniqueID == uniqueID)
					return true;
			}

			return false;
		}
    
        /// <summary>
        /// 선택된 것 list에 있으면 바꿔준다.
        /// </summary>
        /// <param name="list"></param>
        /// <param name="newItem"></param>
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
        /// updated 아이템에 속하지 않으면 updated 아이템에서 addeditem 에 속하면 /addeditem에서
        /// </summary>
        /// <param name="newItem"></param>
		private void ReplaceItemInOriginal(TimetableItem newItem)
		{
			// The matching cell is overwritten field by field, so bindings to that cell object see
			// the new values. The log then records the change once: an ID that is new to the log
			// goes to the updated list, while an ID already in the updated or added list only has
			// that entry refreshed, so an added item stays classed as added.
			foreach (TimetableItem item in _originalList.Items)
			{
				if (item.UniqueID == newItem.UniqueID)
				{
					item.Replace(newItem);
				    if(!(IsContainInLog(_addedList, item.UniqueID)) && !(IsContainInLog(_updatedList,item.UniqueID)))
                    {
                        _updatedList.Add(item);                       
                         break;
                    }                   
                    else if(IsContainInLog(_updatedList, item.UniqueID))
                    {
                        ReplaceItemInLog(_updatedList, item);                      
                        break;
                    }
					else if (IsContainInLog(_addedList, item.UniqueID))
					{
						ReplaceItemInLog(_addedList, item);
						break;
					}
                    	
				}
			}
		}
        /// <summary>
        /// 타임테이블 삭제시
        /// </summary>
        /// <param name="item"></param>
		private void DeleteItemInOriginal(TimetableItem item)
		{
			// The cell is swapped for a blank TimetableItem at the same RecordIndex. Assigning
			// through the indexer raises a Replace action rather than Remove, so the
			// CollectionChanged handler does not log it and the bookkeeping below does it instead.
			_originalList.Items.AddItem(new TimetableItem(item.RecordIndex));

			if (item == null) return;

            //새로 추가된 것이 없다면
			if (!IsContainInLog(_addedList, item.UniqueID))
				_removedList.Add(item);
            //새로 추가된 것이 있다면
			else
				_addedList.RemoveAll(x => x.UniqueID == item.UniqueID);

            //수정된게 있다면
			if (IsContainInLog(_updatedList, item.UniqueID))
				_updatedList.RemoveAll(x => x.UniqueID == item.UniqueID);
		}       
	}
}
