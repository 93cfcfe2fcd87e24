/*
 * Holds the links between phonebook records and groups as PB_ID and GROUP_ID pairs, and answers
 * lookups over them by linear scans. The filter methods return new collections that hold the same
 * link instances, while Clone copies each link. FindAllPhonebookItemsByGroupID joins the links
 * with a supplied phonebook collection to turn a group ID into records.
 */
using System;
using System.Collections.ObjectModel;

namespace CalleVex.Common.Data
{
    /// <summary>
    /// GroupMacthItems is an object collection that contains GroupMacthItem class.
    /// </summary>
    [Serializable()]
    public  class GroupMatchItems : ObservableCollection<GroupMacthItem>, ICloneable
    {
        /// <summary>
        /// Create duplicate object.
        /// </summary>
        public object Clone()
        {
            // Each link is copied through its MemberwiseClone, so changing the IDs or bChanged on
            // a copy does not reach this collection.
            GroupMatchItems gItems = new GroupMatchItems();
            if (this != null)
            {
                foreach (GroupMacthItem gd in this)
                {
                    gItems.Add(gd.Clone() as GroupMacthItem);
                }

                return gItems;
            }
            return null;
        }

        public bool HasExactItem (int groupID, int pbID)
        {
            foreach (GroupMacthItem matchItem in this)
             {
                 if ((matchItem.GROUP_ID == groupID) && (matchItem.PB_ID == pbID))
                     return true;
             }
            return false;
        }


        public bool HasPhonebookItem (int pbID)
        {
            foreach (GroupMacthItem matchItem in this)
            {
                if (matchItem.PB_ID == pbID)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns a new collection, empty when nothing matches, that holds the original link
        /// objects rather than copies.
        /// </summary>
        public GroupMatchItems GetItemsByPhonebookItem(int recordID)
        {
            GroupMatchItems matchedItems = new GroupMatchItems();
            if (this.Count > 0)
            {
                foreach (GroupMacthItem matchItem in this)
                { 
                    if (matchItem.PB_ID == recordID)
                    {
                        matchedItems.Add(matchItem);
                    }
                }
            }
            return matchedItems;
        }

        /// <summary>
        /// Counts links, not distinct records: two links with the same group ID and PB_ID count as
        /// 2.
        /// </summary>
        public int GetPhonebookCount(int groupID)
        {
            int numberInGroup = 0;

            foreach (GroupMacthItem ml in this)
            {
                if (ml.GROUP_ID == groupID)
                {
                    numberInGroup++;
                }
            }
            return numberInGroup;
        }

        public PhonebookItems FindAllPhonebookItemsByGroupID(PhonebookItems phonebookItems, int groupID)
        {
            PhonebookItems matchres = new PhonebookItems();
            // The result follows the order of the links. A PB_ID with no record in phonebookItems
            // is skipped, and a record linked twice to the group appears twice.
            foreach (GroupMacthItem phonebookitem in this)
            {
                if (groupID == phonebookitem.GROUP_ID)
                {
                    PhonebookItem pbitem = phonebookItems.GetItem(phonebookitem.PB_ID);
                    if (pbitem != null)
                    {
                        matchres.Add(phonebookItems.GetItem(phonebookitem.PB_ID));
                    }
                }
            }
            return matchres;
        }

        /// <summary>
        /// Only clears the flag on each link; no link is removed or reordered.
        /// </summary>
        public void ResetAllChangedValue()
        {
            foreach (GroupMacthItem gItem in this)
            {
                gItem.bChanged = false;
            }
        }
    }
}
