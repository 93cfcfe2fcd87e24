/*
 * Holds a device's timetable: the cell collection, the time setting, the device identity and the
 * text byte limits. Add gives a new item the lowest unused positive UniqueID, then places it into
 * its cell by RecordIndex. That ID is found by copying all current IDs, sorting them with an
 * in-place iterative quicksort and scanning for the first gap. ClearFlags and CloneItems reset or
 * copy the whole set, and ItemsCount counts only cells that have a UniqueID.
 */
using System;
using System.Collections.Generic;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using System.Xml.Serialization;
using Kies.Common.Multimedia;
using Kies.Interface.Device;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    [Serializable]
    public class TimetableItems : IPimsDataModel
    {
        /// <summary>
        /// Per-kind change lists plus a staged setting; all of them are excluded from XML
        /// serialization.
        /// </summary>
        public class ChangeLogClass
        {
            [XmlIgnore]
            public TimetableTimeSettingItem setting;
            [XmlIgnore]
            public List<TimetableItem> Added = new List<TimetableItem>();
            [XmlIgnore]
            public List<TimetableItem> Deleted = new List<TimetableItem>();
            [XmlIgnore]
            public List<TimetableItem> Updated = new List<TimetableItem>();

            public void Clear()
            {
                setting = null;
                Added.Clear();
                Deleted.Clear();
                Updated.Clear();
            }
        }

        public TimetableItemCollection Items { get; set; }
        public ChangeLogClass ChangeLog;

        public TimetableItems()
        {
            Items = new TimetableItemCollection();
            SupportTimetable = new SupportTimetableType();
        }

        public string ModelName { get; set; }
        public string Name { get; set; }
        public string SerialNumber { get; set; }

        public TimetableTimeSettingItem TimeSetting { get; set; }

        public int CodePage { get; set; }

        public int SubjectMaxBytes { get; set; }

        public int ContentMaxBytes { get; set; }

        public int TeacherMaxBytes { get; set; }

        public int ClassRoomMaxBytes { get; set; }

        public SupportTimetableType SupportTimetable { get; set; }
            
        /// <summary>
        /// Returns every cell to an empty, saved state. Setting UniqueID to 0 drops the cell from
        /// NonEmptyItems and makes its old ID free for MakeUniqueID again.
        /// </summary>
        public void ClearFlags()
        {
            foreach (TimetableItem item in Items)
            {
                item.IsChecked = false;
                item.IsNewItem = false;
                item.IsSaved = true;
                item.IsUpdate = false;
                item.UniqueID = 0;
                item.IsEmpty = true;
            }
        }

        /// <summary>
        /// A shallow copy: the new collection holds the same item objects, so editing a cell
        /// through it edits this list too.
        /// </summary>
        public TimetableItemCollection Clone
        {
            get
            {
                TimetableItemCollection newItems = new TimetableItemCollection();

                foreach (TimetableItem item in Items)
                {
                    newItems.Add(item);
                }
                
                return newItems;
            }
        }


        /// <summary>
        /// Finds the smallest positive ID not in use. With the IDs sorted ascending, each ID no
        /// greater than the candidate moves the candidate to ID + 1, and the first ID above the
        /// candidate marks a gap. Example: IDs 0,0,1,2,4 move the candidate 1,1,2,3, then stop at 4
        /// and return 3. Zeros and duplicates do no harm, and an empty list returns 1.
        /// </summary>
        private int MakeUniqueID()
        {
            int idx = 0;
            int[] uniqueIDArray = new int[Items.Count];

            foreach (TimetableItem item in Items)
            {
                uniqueIDArray[idx++] = item.UniqueID;
            }

            // An array of one ID is already sorted.
            if (uniqueIDArray.Length > 1)
            {
                Sort(ref uniqueIDArray);
            }

            int uniqueID = 1;

            foreach (int nKey in uniqueIDArray)
            {
                if (nKey > uniqueID)
                {
                    break;
                }
                uniqueID = nKey + 1;
            }

            return uniqueID;
        }

        /// <summary>
        /// Iterative quicksort in ascending order. The middle element is moved to lp as the pivot,
        /// i and j scan toward each other swapping out-of-place pairs, and the pivot is then
        /// swapped into position j. The larger side goes on lstack/rstack while the loop carries on
        /// with the smaller side, which keeps the stack depth logarithmic. A range is popped
        /// whenever the kept side has fewer than two elements, and the sort ends when the stack is
        /// empty.
        /// </summary>
        private void Sort(ref int[] uniqueIDArray)
        {
            int i, j, k, lp, rp;
            int[] lstack = new int[1000], rstack = new int[1000];
            int sp = 0;

            lp = 0;
            rp = uniqueIDArray.Length - 1;

            while (true)
            {
                k = lp + (rp - lp + 1) / 2;
                Swap(ref uniqueIDArray[k], ref uniqueIDArray[lp]);

                i = lp;
                j = rp + 1;

                while (true)
                {
                    do
                    {
                        i++;
                    } while (i <= rp && uniqueIDArray[i] <= uniqueIDArray[lp]);
                    do
                    {
                        j--;
                    } while (j > lp && uniqueIDArray[j] >= uniqueIDArray[lp]);
                    if (j < i)
                    {
                        break;
                    }
                    Swap(ref uniqueIDArray[i], ref uniqueIDArray[j]);
                }
                Swap(ref uniqueIDArray[lp], ref uniqueIDArray[j]); /* 기준키의 교환 */

                // Compares the sizes of lp..j-1 and i..rp to choose which side to push and which
                // to keep sorting.
                if ((j - 1 - lp) >= (rp - i))
                {
                    if (lp + 1 < j)
                    {
                        lstack[sp] = lp;
                        rstack[sp] = j - 1;
                        sp++;
                    }
                    if (i < rp)
                    {
                        lp = i;
                        continue;
                    }
                }
                else
                {
                    if (i < rp)
                    {
                        lstack[sp] = i;
                        rstack[sp] = rp;
                        sp++;
                    }

                    if (lp + 1 < j)
                    {
                        rp = j - 1;
                        continue;
                    }
                }

                sp--;
                if (sp < 0)
                    break;
                lp = lstack[sp];
                rp = rstack[sp];
            }
        }

        private void Swap(ref int first, ref int second)
        {
            int temp = first;

            first = second;
            second = temp;
        }

        
        /// <summary>
        /// An item with UniqueID 0 is treated as new and gets an ID; a nonzero ID is kept as given.
        /// The item only lands in the grid if a cell with its RecordIndex exists.
        /// </summary>
        public void Add(TimetableItem item)
        {
            if (item.UniqueID == 0)
            {
                item.UniqueID = MakeUniqueID();
            }

            Items.AddItem(item);            
        }
         
        /// <summary>
        /// Copies the list shell only: items, TimeSetting and SupportTimetable are shared
        /// references with this instance, and ChangeLog is not copied. Items.Add appends directly,
        /// skipping AddItem's RecordIndex matching.
        /// </summary>
        public object CloneItems()
        {
            TimetableItems items = new TimetableItems();
            foreach (TimetableItem item in this.Items)
            {
                items.Items.Add(item);
            }

            items.TimeSetting = this.TimeSetting;
            items.SupportTimetable = this.SupportTimetable;
            items.ModelName = ModelName;
            items.Name = this.Name;
            items.SerialNumber = SerialNumber;
            items.CodePage = CodePage;
            items.ClassRoomMaxBytes = ClassRoomMaxBytes;
            items.ContentMaxBytes = ContentMaxBytes;
            items.SubjectMaxBytes = SubjectMaxBytes;
            items.TeacherMaxBytes = TeacherMaxBytes;

            return items;
        }

        public void SetProfileContent(IDeviceProfile deviceProfile, string path)
        {

        }


        /// <summary>
        /// Rebuilds NonEmptyItems on every read, so the cost grows with the grid size.
        /// </summary>
        public int ItemsCount
        {
            get
            {
                return Items.NonEmptyItems.Count;
            }
        }

        
    }
}
