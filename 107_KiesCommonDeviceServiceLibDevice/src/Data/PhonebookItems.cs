/*
 * Holds phonebook contacts and hands out record IDs that avoid existing ones. It either scans for
 * a free number or, after FindHighestRecordID, counts up from the highest ID. Its Add and Remove
 * hide the List methods so that they also update each contact's groups when _needManageGroup is
 * set. Calls made through a List<PhonebookItem> reference bypass that.
 */
namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
	using Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml.Serialization;

	[Serializable]
	public class PhonebookItems : List<PhonebookItem>, ICloneable
	{
		[XmlIgnore]
		public bool _needManageGroup = true;

		[XmlIgnore]
		public int LastAllocatedID;

		[XmlIgnore]
		bool _sequtialAllocateID = false;

		public int AllocateNewRecordID()
		{
			int newId = LastAllocatedID;
			bool isNewIDDuplicated = false;

			// Scan mode starts at LastAllocatedID and steps up until no contact has the ID: with
			// contacts 5 and 6 and LastAllocatedID 5, this returns 7. LastAllocatedID is set to
			// the result itself, so the item must be added before the next call, or the same ID
			// comes back.
			if (!_sequtialAllocateID)
			{
				while(true)
				{
					foreach (PhonebookItem thisContact in this)
					{
						if (thisContact.RecordID == newId)
						{
							isNewIDDuplicated = true;
						}
					}
					if(!isNewIDDuplicated)
					{
						break;
					}
					else
					{
						isNewIDDuplicated = false;
						newId++;
					}
				}

				if ((newId + 1) < int.MaxValue)
				{
					LastAllocatedID = newId;
				}
				else if (LastAllocatedID > 1)
				{
					LastAllocatedID = 0;
				}
				else
				{
					throw new OverflowException();
				}
			}
			else
			{
				// Sequential mode returns the counter and post-increments it, with no scan.
				newId = LastAllocatedID++;
			}

			return newId;
		}

		internal void FindHighestRecordID()
		{
			// Sequential mode is switched on even for an empty list, where the counter keeps its
			// value. For example, a highest ID of 12 makes the next IDs 13, then 14.
			_sequtialAllocateID = true;

			if (this == null || Count == 0)
			{
				return;
			}

			int highestRecordID = 0;
			foreach(PhonebookItem item in this)
			{
				if (highestRecordID < item.RecordID) { highestRecordID = item.RecordID; }
			}

			this.LastAllocatedID = highestRecordID + 1;
		}

		public PhonebookItem GetItem(int recordID)
		{
			// Returns the first match, or null when no contact has the ID.
			return this.Find(delegate(PhonebookItem item)
			{
				return (item.RecordID == recordID);
			});
		}

		public bool Add(PhonebookItem item)
		{
			base.Add(item);

			// With group management off, the item is still added, but false is returned.
			if (this._needManageGroup == false)
			{
				return false;
			}

			foreach (var group in item.Groups)
			{
				if (false == group.Items.Contains(item))
				{
					group.Items.Add(item);
				}
			}

			return true;
		}

		public bool Remove(PhonebookItem item)
		{
			if (this._needManageGroup == true)
			{
				foreach (var group in item.Groups)
				{
					group.Items.Remove(item);
				}
			}

			base.Remove(item);
			return true;
		}

		public List<PhonebookItem> FindDuplicatedItems(PhonebookItem srcItem)
		{
			List<PhonebookItem> duplicatedItems = new List<PhonebookItem>();

			foreach (PhonebookItem tarItem in this)
			{
				if (tarItem.Compare(srcItem, PhonebookProfile._info.Name, PhonebookProfile._info.Tel, PhonebookProfile._info.Email, PhonebookProfile._info.Messenger) == 0)
				{
					duplicatedItems.Add(tarItem);
				}
			}

			return duplicatedItems;
		}

		public List<PhonebookItem> FindDuplicatedItems(PhonebookItem srcItem, String syncAccountName)
		{
			List<PhonebookItem> duplicatedItems = new List<PhonebookItem>();

			foreach (PhonebookItem tarItem in this)
			{
				if ((tarItem.Compare(srcItem, PhonebookProfile._info.Name, PhonebookProfile._info.Tel, PhonebookProfile._info.Email, PhonebookProfile._info.Messenger) == 0)
					&& tarItem.SyncAccountName.EndsWith(syncAccountName))
				{
					duplicatedItems.Add(tarItem);
				}
			}

			return duplicatedItems;
		}

		public object Clone()
		{
			PhonebookItems newItems = new PhonebookItems();
			newItems._needManageGroup = this._needManageGroup;
			newItems._sequtialAllocateID = this._sequtialAllocateID;
			newItems.LastAllocatedID = this.LastAllocatedID;

			foreach (PhonebookItem item in this)
			{
				newItems.Add(item);
			}

			return newItems;
		}
	}
}
