/*
 * Keeps pending edits to PIM records in three lists (added, updated, deleted), merging repeated
 * edits so a record sits in the list for its net change. Each edit method ends in CheckIsChaned,
 * which raises the static Changed event with the recomputed IsChanged flag. Because the event is
 * static, one subscription hears every instance, and the sender names the log that fired.
 * InitChangeLog empties the lists without raising it.
 */
namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
	using System;
	using System.Collections.Generic;
	using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
	using Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook;
	using System.Xml.Serialization;

	/// <summary>
	/// Handlers of Changed receive this typed as EventArgs and must cast it to read Changed.
	/// </summary>
	public class PIMSChangeLogEventArgs : EventArgs
	{
		public bool Changed { get; set; }
		public PIMSChangeLogEventArgs(bool isChanged)
		{
			this.Changed = isChanged;
		}
	}
	

	
	public class PIMSChangeLog
	{

		private bool _isChanged;
		private List<object> _addChangedItemList;
		private List<object> _updateChangedItemList;
		private List<object> _deleteChangedItemList;
		/// <summary>
		/// Starts with an anonymous no-op handler that no caller can unsubscribe, so the field
		/// stays non-null. It is shared by all instances.
		/// </summary>
		private static EventHandler _Changed = new EventHandler(delegate(object o, EventArgs a) { return; });

		public PIMSChangeLog()
		{
			this._addChangedItemList = new List<object> { };
			this._updateChangedItemList = new List<object> { }; ;
			this._deleteChangedItemList = new List<object> { }; ;
		}

		public string ModelName { get; set; }
		public int DeviceID { get; set; }


		public List<object> AddChangedItemList
		{
			get { return this._addChangedItemList; }
		}
		public List<object> UpdateChangedItemList
		{
			get { return this._updateChangedItemList; }
		}
		public List<object> DeleteChangedItemList
		{
			get { return this._deleteChangedItemList; }
		}
		public bool IsChanged
		{
			get
			{
				// Recomputed from the three list counts on every read.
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

		public static event EventHandler Changed
		{
			add
			{
				// Locking keeps concurrent subscriptions from losing updates to the shared
				// delegate.
				lock (typeof(PIMSChangeLog))
				{
					_Changed += value;
				}
			}
			remove
			{
				lock (typeof(PIMSChangeLog))
				{
					_Changed -= value;
				}
			}
		}

		public void InitChangeLog()
		{
			_addChangedItemList.Clear();
			_updateChangedItemList.Clear();
			_deleteChangedItemList.Clear();
		}

		public void AddItem(object item)
		{
			_addChangedItemList.Add(item);
			this.CheckIsChaned();
		}

		/// <summary>
		/// Replaces beforeitem, matched by Equals, in the first list that holds it. A record that
		/// is still an addition stays an addition with the new value. A record in neither list gets
		/// newItem appended as an update.
		/// </summary>
		public void UpdateItem(object beforeitem, object newItem)
		{
			foreach (object _item in _addChangedItemList)
			{
				if (_item.Equals(beforeitem))
				{
					// Returning at once keeps the foreach from advancing over the modified list,
					// which would throw InvalidOperationException.
					this.AddChangedItemList.Remove(beforeitem);
					this.AddChangedItemList.Add(newItem);
					this.CheckIsChaned();
					return;
				}
			}

			foreach (object _item in _updateChangedItemList)
			{
				if(_item.Equals(beforeitem))
				{
					this.UpdateChangedItemList.Remove(beforeitem);
					this.UpdateChangedItemList.Add(newItem);
					this.CheckIsChaned();
					return;
				}
			}

			do
			{
				_updateChangedItemList.Add(newItem);
				this.CheckIsChaned();
			} while (false);
		}

		/// <summary>
		/// Every entry in both lists is cast to PhonebookItem, so any other type in the log throws
		/// InvalidCastException here; then the item is merged as UpdateItem does.
		/// </summary>
		public void UpdateItemA(PhonebookItem oldItem, PhonebookItem newitem)
		{

			foreach (object _item in _addChangedItemList)
			{
				PhonebookItem phoneitem = (PhonebookItem)_item;
			}
			foreach (object _item in _updateChangedItemList)
			{
				PhonebookItem phoneitem = (PhonebookItem)_item;
			}
			this.UpdateItem(oldItem, newitem);
		}

		/// <summary>
		/// A record added in this log is just dropped from the add list. Any other record loses its
		/// pending update and is logged as deleted.
		/// </summary>
		public void RemoveItem(object item)
		{
			foreach (object _item in _addChangedItemList)
			{
				if (_item.Equals(item))
				{
					this.AddChangedItemList.Remove(item);
					this.CheckIsChaned();
					return;
				}
			}

			_updateChangedItemList.Remove(item);
			_deleteChangedItemList.Add(item);
			this.CheckIsChaned();
		}

		public void CheckIsChaned()
		{
			PIMSChangeLogEventArgs args = new PIMSChangeLogEventArgs(this.IsChanged);
            if (_Changed != null)
            {
                _Changed(this, args);
            }
		}
	}
}
