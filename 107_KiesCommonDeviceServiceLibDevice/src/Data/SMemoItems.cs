/*
 * Wraps an observable collection of memos and allocates record IDs for new ones. It either scans
 * upward from the last ID for one that no memo uses or, after FindHighestRecordID, counts up from
 * one past the highest existing ID.
 */
namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
	using System;
	using Kies.Interface.Device;
	using System.Collections.ObjectModel;
	using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
	using Kies.Common.Util;

	[Serializable]
	public class SMemoItems : ICloneable, IPimsDataModel
	{
		private bool _sequtialAllocateID = false;

		private int _lastAllocatedID = 0;

		public ObservableCollection<SMemoItem> Items { get; set; }

		public int MaxItemCount { get; set; }



		// Call this function to set Highest Record ID to avoid Primary Key Collision
		public void FindHighestRecordID()
		{
			// Sequential mode is switched on even when there are no memos.
			this._sequtialAllocateID = true;

			if (this.Items == null || this.Items.Count == 0)
			{
				return;
			}

			int highestRecordID = 0;

			for (int i = 0; i < this.Items.Count; i++)
			{
				if (highestRecordID < Items[i].RecordID)
				{
					highestRecordID = Items[i].RecordID;
				}
			}

			this._lastAllocatedID = highestRecordID + 1;
		}

		public int AllocateNewRecordID()
		{
			int newId = this._lastAllocatedID;
			bool isNewIDDuplicated = false; ;

			if (!this._sequtialAllocateID)
			{
				
				// In scan mode the counter is set to the result, not past it. A memo must
				// therefore be added with that ID before the next call, or the call returns the
				// same ID again.
				while (true)	// check availability
				{
					foreach (SMemoItem memoInfo in this.Items)
					{
						if (memoInfo.RecordID == newId)
						{
							isNewIDDuplicated = true;
						}
					}

					if (!isNewIDDuplicated)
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
					this._lastAllocatedID = newId;
				}
				else if (this._lastAllocatedID > 1)
				{
					this._lastAllocatedID = 0;
				}
				else
				{
					throw new OverflowException();
				}

			}
			else
			{
				newId = this._lastAllocatedID++;
			}

			return newId;

		}

		public SMemoItems()
		{
			Items = new ObservableCollection<SMemoItem>();
		}

		~SMemoItems()
		{
			this.Items = null;
		}

		public object Clone()
		{

			// Items are deep-copied, but MaxItemCount, the allocation mode and the counter keep
			// their defaults, so the clone scans from 0.
			SMemoItems cloneItems = new SMemoItems();
			foreach (SMemoItem item in this.Items)
			{
				cloneItems.Items.Add(item.Clone() as SMemoItem);
			}

			return cloneItems;

		}

		public void SetProfileContent(IDeviceProfile deviceProfile, string path) { }

		public int ItemsCount
		{
			get
			{
				return this.Items.Count;
			}
		}
	}

}
