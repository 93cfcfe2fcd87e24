/*
 * Holds the device's contact groups, answers lookups by index, ID, name and sync account, and
 * hands out record IDs for new groups. ID allocation has two modes. After InitNewAllocateID it
 * picks the lowest free ID from a snapshot of existing IDs. Otherwise it counts up from
 * LastAllocatedID, skipping IDs already present in the list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text;
using System;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    [Serializable]
    public class PhoneBookGroupItems : List<PhoneBookGroupItem>,ICloneable
    {
        [System.Xml.Serialization.XmlIgnore]
        public int LastAllocatedID;

        [System.Xml.Serialization.XmlIgnore]
        private List<int> _listAllocateID;

        /// <summary>
        /// Adds the same group objects, so edits to a group through the copy show in the original.
        /// </summary>
        public object Clone()
        {
            var newList = new PhoneBookGroupItems();
            foreach (var item in this)
            {
                newList.Add(item);
            }
            return newList;
        }

        public int CountOfGroupWhichHasItems
        {
            get
            {
                int count = 0;
                foreach (var group in this)
                {
                    if (group.Items.Count > 0)
                    {
                        count++;
                    }
                }
                return count;
            }
        }

        /// <summary>
        /// Compares GroupName, not ValidName, with exact equality, and returns the first matching
        /// index or -1.
        /// </summary>
        public int GetIndexByName(string groupName)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].GroupName == groupName)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Takes a snapshot of the current RecordIDs. Groups added to the list later are not seen
        /// unless their IDs came from AllocateNewRecordID, which adds each ID it returns to the
        /// snapshot. If the list is empty, the snapshot is empty and allocation falls back to the
        /// counting mode.
        /// </summary>
        public void InitNewAllocateID()
        {
            _listAllocateID = new List<int>();
            foreach (PhoneBookGroupItem item in this)
                _listAllocateID.Add(item.RecordID);
        }

        public int AllocateNewRecordID()
        {
            if (_listAllocateID == null || _listAllocateID.Count == 0)
            {
                // Counting mode. Example: with LastAllocatedID 0 and groups holding IDs 1, 2 and
                // 4, IDs 1 and 2 are taken and 3 is free, so 3 is returned and stored in
                // LastAllocatedID. Every candidate rescans the whole list.
                bool alreadyExist = false;
                int allocateID = LastAllocatedID + 1;
                while (true)
                {
                    foreach (var item in this)
                    {
                        if (item.RecordID == allocateID)
                        {
                            alreadyExist = true;
                        }
                    }
                    if (alreadyExist)
                    {
                        alreadyExist = false;
                        allocateID++;
                    }
                    else
                    {
                        break;
                    }
                }
                //check overflow
                if (allocateID + 1 < int.MaxValue)
                {
                    LastAllocatedID = allocateID;
                }
                else
                {
                    if (LastAllocatedID > 1)
                    {
                        LastAllocatedID = 0;
                    }
                    else
                    {
                        throw new OverflowException();
                    }
                }
                return allocateID;
            }

            else
            {
                // check overflow and skip if there is a exist reco

                int allocID = 0;
                // Snapshot mode finds the smallest non-negative ID not in the snapshot. With IDs
                // 0, 1 and 3 it returns 2 and adds it, so the next call returns 4.
                for (;allocID + 1 < int.MaxValue && _listAllocateID.Contains(allocID); allocID++)
                {
                    // Nothing
                }
                if (allocID + 1 == int.MaxValue)
                {
                    throw new OverflowException();
                }
                _listAllocateID.Add(allocID);
                return allocID;
            }
        }

        public PhoneBookGroupItem GetItem(int groupID)
        {
            return this.Find( delegate(PhoneBookGroupItem group)
                {
                    return group.RecordID == groupID;
                }
                );
        }

        /// <summary>
        /// Compares against ValidName, so a display name hides the stored name. Returns the first
        /// match in list order, or null.
        /// </summary>
        public PhoneBookGroupItem GetItemByName(string groupName, bool ignoreCase)
        {
            StringComparison comparisonType = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            foreach (var item in this)
            {
                if (item.ValidName.Equals(groupName, comparisonType))
                    return item;
            }
            return null;
        }

        public PhoneBookGroupItem GetItemByName(string groupName, string accountName)
        {
            return GetItemByName(groupName, accountName, false);
        }

        /// <summary>
        /// if ignoreCase.
        /// PLAYLIST doesn't matter with Playlist. and consider as same one.
        /// </summary>
        /// <param name="groupName"></param>
        /// <param name="accountName"></param>
        /// <param name="ignoreCase"></param>
        /// <returns></returns>
        public PhoneBookGroupItem GetItemByName(string groupName, string accountName, bool ignoreCase)
        {
            StringComparison comparisonType = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            // For a local account name (PHONE_CONTACT_STRING or empty), only groups with a local
            // SyncAccountName match. For any other account, a group with an empty or null
            // SyncAccountName also matches, so such a group is found under every non-local
            // account.
            if (SyncAccountInfo.IsLocalName(accountName))
            {
                foreach (var item in this)
                {
                    if (item.ValidName.Equals(groupName, comparisonType) && SyncAccountInfo.IsLocalName(item.SyncAccountName))
                        return item;
                }
            }
            else
            {
                foreach (var item in this)
                {
                    if ((item.ValidName.Equals(groupName, comparisonType)))
                    {
                        if (string.IsNullOrEmpty(item.SyncAccountName) || accountName == item.SyncAccountName)
                            return item;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Each name is followed by a comma, so groups "A" and "B" give "A,B," and an empty list
        /// gives an empty string.
        /// </summary>
        public string GetAllGroupNames()
        {
            StringBuilder strBuilder = new StringBuilder();

            foreach (PhoneBookGroupItem item in this)
            {
                strBuilder.AppendFormat("{0},", item.GroupName);
            }

            return strBuilder.ToString();
        }
    }
}
