/*
 * Holds one row of the device's link table between a contact and a group, filled from a device
 * data item by matching property names. It also collects such rows in a list that answers
 * membership questions by contact ID and group ID. Each row carries a bChanged flag that callers
 * set and that ResetAllChangedValue clears for the whole list.
 */
using System;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    /// <summary>
    /// item for group match table in device
    /// </summary>
    [Serializable]
    public class GroupMacthItem : ICloneable
    {
        public int RecordID { get; set; }
        public int PB_ID { get; set; }
        public int GROUP_ID { get; set; }

        public bool bChanged
        {
            get;
            set;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        #region functions
        /// <summary>
        /// Reads only the properties named "ID", "PB_ID" and "GROUP_ID". Any other name is ignored,
        /// and a missing one leaves its field unchanged. Each value is cast to string and parsed
        /// with int.Parse, so a non-string value or non-numeric text throws instead of being
        /// skipped.
        /// </summary>
        public void MakeDevGroupMatchitem(IDataItem item)
        {
            foreach (IProperty prop in item.PropertyList)
            {
                switch (prop.Name)
                {
                    case "ID":
                        RecordID = int.Parse((string)prop.Value);
                        break;
                    case "PB_ID":
                        PB_ID = int.Parse((string)prop.Value);
                        break;
                    case "GROUP_ID":
                        GROUP_ID = int.Parse((string)prop.Value);
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion
    }

    #region GroupMatchItems

    [Serializable]
    public class GroupMatchItems : System.Collections.Generic.List<GroupMacthItem>, ICloneable
    {
        /// <summary>
        /// Each row is copied with MemberwiseClone, so changing bChanged or an ID on the copy
        /// leaves the source rows unchanged.
        /// </summary>
        public object Clone()
        {
            var newList = new GroupMatchItems();

            foreach(var item in this)
            {
                newList.Add(item.Clone() as GroupMacthItem);
            }

            return newList;
        }

        public bool HasExactItem(int groupID, int pbID)
        {
            foreach(GroupMacthItem item in this)
            {
                if (item.GROUP_ID == groupID && item.PB_ID == pbID)
                {
                    return true;
                }
            }
            return false;
        }

        public bool HasPhonebookItem(int pbID)
        {
            foreach (GroupMacthItem item in this)
            {
                if (item.PB_ID == pbID)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Compares the argument with PB_ID. The returned list holds the same row objects, so
        /// setting bChanged on them changes this list too.
        /// </summary>
        public GroupMatchItems GetItemsByPhonebookItem(int recordID)
        {
            GroupMatchItems list = new GroupMatchItems();

            foreach (GroupMacthItem item in this)
            {
                if (item.PB_ID == recordID)
                    list.Add(item);
            }

            return list;
        }

        public void ResetAllChangedValue()
        {
            foreach (GroupMacthItem item in this)
            {
                item.bChanged = false;
            }
        }
    }

    #endregion
}
