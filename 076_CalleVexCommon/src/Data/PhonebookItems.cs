/*
 * Collection of phonebook records with an in-place FirstName sort, a lookup by RecordID, and
 * allocation of record IDs. Allocation has two modes that share LastAllocatedID. Calling
 * FindHighestRecordID switches for good to sequential counting from above the highest existing ID;
 * until then, each call scans the items for the first unused ID.
 */
using System;
using System.Xml.Serialization;
using CalleVex.Common.Util;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceDataService;

namespace CalleVex.Common.Data
{
    /// <summary>
    /// PhonebookItems is an object collection that contain PhonebookItem class.
    /// </summary>
    [Serializable()]
    public class PhonebookItems : System.Collections.ObjectModel.ObservableCollection<PhonebookItem>
    {
        /// <summary>
        /// Last allocated RecordID.
        /// </summary>
        [XmlIgnore()]
        public int LastAllocatedID = 0;
        /// <summary>
        /// Set only by FindHighestRecordID. Once it is true, AllocateNewRecordID no longer checks
        /// the existing items.
        /// </summary>
        private bool _sequtialAllocateID = false;

        /// <summary>
        /// Sorts PhoneBook by family or given name.
        /// </summary>
        public void Sort(bool _sortWay)
        {
            //Bubble - sorting method is used
            PhonebookItems temp = this;
            PhonebookItem temp2;
            string item1RecordID;
            string item2RecordID;

            if (_sortWay)
            {
                // Both loops cover the full range, and swapping whenever temp[i] <= temp[j] leaves
                // the list ascending by FirstName. Example: for b, a, the step i=1, j=0 swaps them
                // to give a, b. String.Compare here is culture-aware and case-sensitive.
                for (int i = 0; (i < temp.Count); i++)
                {
                    for (int j = 0; (j < temp.Count); j++)
                    {
                        item1RecordID = temp[i].FirstName;
                        item2RecordID = temp[j].FirstName;
                        if (string.Compare(item1RecordID, item2RecordID) <= 0)
                        {
                            temp2 = temp[i];
                            temp[i] = temp[j];
                            temp[j] = temp2;
                        }
                    }
                }
            }
            else
            {
                // Swapping when temp[i] > temp[j] gives descending order. Example: a, b becomes b,
                // a at i=1, j=0.
                for (int i = 0; (i < temp.Count); i++)
                {
                    for (int j = 0; (j < temp.Count); j++)
                    {
                        item1RecordID = temp[i].FirstName;
                        item2RecordID = temp[j].FirstName;
                        if (string.Compare(item1RecordID, item2RecordID) > 0)
                        {
                            temp2 = temp[i];
                            temp[i] = temp[j];
                            temp[j] = temp2;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Alocate new RecordID for new BookItem
        /// </summary>
        public int AllocateNewRecordID()
        {
            int iRecord = LastAllocatedID;
            bool bIDExist = false;

            // Sequential mode returns the current value and then increments it. After
            // FindHighestRecordID on records with IDs 3 and 7, calls return 8, 9 and 10.
            if (_sequtialAllocateID)
                LastAllocatedID += 1;
            else
            {
                //Check if RecordID already exist
                do
                {
                    // Scanning starts at LastAllocatedID itself, not one above, and begins again
                    // after each collision. Example: with LastAllocatedID 2 and records 2 and 3,
                    // the call returns 4 and stores 4, so 4 keeps coming back until a record with
                    // that ID is added.
                    bIDExist = false;
                    foreach (PhonebookItem pbItem in Items)
                    {
                        if (pbItem.RecordID == iRecord)
                        {
                            bIDExist = true;
                            iRecord += 1;
                            break;
                        }
                    }
                } while (bIDExist == true);

                //Store last allocaion RecordID
                if (iRecord + 1 < System.Int32.MaxValue)
                    LastAllocatedID = iRecord;
                else
                {
                    // As in the group collection, the counter is reset to 0 near Int32.MaxValue,
                    // and the call throws only when the counter is already 1 or less.
                    if (LastAllocatedID > 1)
                        LastAllocatedID = 0;
                    else
                        throw new System.OverflowException();
                }
            }

            return iRecord;
        }

        public void FindHighestRecordID()
        {
            _sequtialAllocateID = true;

            // Even an empty list switches to sequential mode, which leaves LastAllocatedID
            // unchanged.
            if (Items == null || Items.Count == 0)
                return;

            int maxRecordID = 0;
            foreach (PhonebookItem pbItem in Items)
            {
                maxRecordID = Math.Max(maxRecordID, pbItem.RecordID);
            }
            LastAllocatedID = maxRecordID + 1;
        }

        /// <summary>
        /// Returns the first record with that RecordID, or null.
        /// </summary>
        public PhonebookItem GetItem(int recordID)
        {
            foreach (PhonebookItem pbItem in this)
            {
                if (pbItem.RecordID == recordID)
                    return pbItem;
            }

            return null;
        }
    }
}
