/*
 * Ordered collection of phonebook groups. It offers lookups by ID or name, an in-place name sort
 * that keeps the default group first, and allocation of unused group RecordIDs. LastAllocatedID is
 * the only state besides the items; it is left out of XML serialization and is not copied by
 * Clone, whose result shares the same group objects.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceDataService;


namespace CalleVex.Common.Data
{
    /// <summary>
    ///  PhoneBookGroupItems is an object collection that contain PhoneBookGroupItem class.
    /// </summary>
    [Serializable()]
    public class PhoneBookGroupItems : ObservableCollection<PhoneBookGroupItem>,
                                       ICloneable
    {
        #region public properties

        /// <summary>
        /// Last allocated RecordID used for new Group.
        /// </summary>
        [XmlIgnore()]
        public int LastAllocatedID = 0;

        #endregion // public properties


        #region interface ICloneable

        /// <summary>
        /// Copies references only: the new collection holds the same PhoneBookGroupItem instances,
        /// so a change to a group made through either collection shows in both.
        /// </summary>
        public object Clone()
        {
            PhoneBookGroupItems oGrpItems = new PhoneBookGroupItems();

            if (this != null && this.Count > 0)
            {
                foreach (var oGrpItem in this)
                {
                    oGrpItems.Add(oGrpItem);
                }
            }

            return oGrpItems;
        }

        #endregion // interface ICloneable


        #region public Method

        /// <summary>
        /// Sorts group list by name.
        /// </summary>
        public void Sort(bool _sortWay)
        {
            if (this.Count == 0)
                return;

            PhoneBookGroupItems temp = this;
            PhoneBookGroupItem temp2 = null;
            foreach (PhoneBookGroupItem item in temp)
            {
                // Only the first group whose Attribute contains "DEFAULT" is set aside. Any other
                // default group is sorted with the rest.
                if (item.IsDefault)
                {
                    temp2 = item;
                    break;
                }
            }
            if (temp2 != null)
                temp.Remove(temp2);
            {
                // GroupName is compared case-insensitively. With _sortWay true, a pair is swapped
                // when the earlier name is smaller, which gives Z to A. With false, a pair is
                // swapped when the earlier name is larger or equal, which gives A to Z. Example
                // with true on b, a, c: i=0 swaps with c to give c, a, b, then i=1 swaps a and b
                // to give c, b, a.
                string item1Name;
                string item2Name;
                //Bubble - sorting method is used
                for (int i = 0; i < temp.Count; i++)
                {
                    for (int j = i + 1; j < temp.Count; j++)
                    {
                        item1Name = temp[i].GroupName;
                        item2Name = temp[j].GroupName;
                        //string compare not case sensitive
                        if (_sortWay)
                        {
                            if (string.Compare(item1Name, item2Name, true) < 0)
                            {
                                PhoneBookGroupItem temp3 = temp[i];
                                temp[i] = temp[j];
                                temp[j] = temp3;
                            }
                        }
                        else
                        {
                            if (string.Compare(item1Name, item2Name, true) >= 0)
                            {
                                PhoneBookGroupItem temp3 = temp[i];
                                temp[i] = temp[j];
                                temp[j] = temp3;
                            }
                        }
                    }
                }
                if (temp2 != null)
                {
                    // The set-aside default group goes back to index 0 whichever direction was
                    // chosen. Each swap, remove and insert raises a collection-changed event.
                    temp.Insert(0, temp2);
                }
            }
        }

        /// <summary>
        /// Looks for an exact, case-sensitive match on GroupName, not on DisplayGroupName, and
        /// returns -1 when there is none.
        /// </summary>
        public int GetIndexByName(string groupName)
        {
            PhoneBookGroupItems tmpGrpItems = this;

            for (int i = 0; i < tmpGrpItems.Count; i++)
            {
                if (tmpGrpItems[i].GroupName == groupName)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Starts one above LastAllocatedID and steps up past every ID already in use, scanning all
        /// groups again after each collision. Example: with LastAllocatedID 0 and groups 1 and 2,
        /// it returns 3 and stores 3.
        /// </summary>
        public int AllocateNewRecordID()
        {
            bool bIDExist = false;
            int iRecord = LastAllocatedID + 1;

            do
            {
                foreach (PhoneBookGroupItem grpItem in Items)
                {
                    if (grpItem.RecordID == iRecord)
                        bIDExist = true;
                }
                if (bIDExist == true)
                {
                    bIDExist = false;
                    iRecord += 1;
                }
                else
                    break;
            } while (true);

            //Store last allocaion RecordID
            if ((iRecord + 1) < Int32.MaxValue)
                LastAllocatedID = iRecord;
            else
            {
                // Near Int32.MaxValue the counter is reset to 0, so the next call scans from 1
                // again. An OverflowException is thrown only when LastAllocatedID is already 1 or
                // less. Either way, the ID found is returned.
                if (LastAllocatedID > 1)
                    LastAllocatedID = 0;
                else
                    throw new System.OverflowException();
            }

            return iRecord;
        }

        /// <summary>
        /// Returns the first group with that RecordID, or null.
        /// </summary>
        public PhoneBookGroupItem GetItem(int groupID)
        {
            foreach (PhoneBookGroupItem grpItem in this)
            {
                if (grpItem.RecordID == groupID)
                    return grpItem;
            }

            return null;
        }


        /// <summary>
        /// Looks for an exact, case-sensitive match on GroupName and returns the first such group,
        /// or null.
        /// </summary>
        public PhoneBookGroupItem GetItemByName(string groupName)
        {
            foreach (PhoneBookGroupItem grpItem in this)
            {
                if (grpItem.GroupName == groupName)
                    return grpItem;
            }

            return null;
        }

        #endregion // public Method
    }
}
