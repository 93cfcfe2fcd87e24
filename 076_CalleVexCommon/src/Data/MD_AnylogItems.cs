/*
 * Keeps a device's anylog entries together with model, name, serial number and a sync flag, and
 * hands out integer ids. AddItem and MyInsertItem give any entry whose Id is 0 a free id. They
 * find it by copying the current ids, sorting the copy with an in-place iterative quicksort and
 * scanning for the first gap. GetItemByUniqueID hands back copies, so changes to the returned
 * entries do not reach the stored ones.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace CalleVex.Common.Data
{
    [System.Serializable]
    public class MD_AnylogItems
    {
        public System.Collections.ObjectModel.ObservableCollection<MD_AnylogItem> Items
        {
            get;
            set;
        }

        public string ModelName
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public string SerialNumber
        {
            get;
            set;
        }

        public bool IsSynced
        {
            get;
            set;
        }

        public MD_AnylogItems()
        {
            Items = new System.Collections.ObjectModel.ObservableCollection<MD_AnylogItem>();
        }

        /// <summary>
        /// With the ids sorted ascending, newUniqueID moves to one past each id until an id jumps
        /// past it, which leaves the first gap. Example: ids 3, 1, 2, 5 sort to 1, 2, 3, 5, and the
        /// candidate goes to 2, 3 and 4 until 5 &gt; 4 stops it, so 4 is returned. Duplicates do no
        /// harm (1, 1, 2 gives 3), an empty list gives 1, and a stored 0 leaves the candidate at 1.
        /// </summary>
        private int MakeUniqueID()
        {
            int i = 0;
            int[] ID = new int[Items.Count];
	    foreach(MD_AnylogItem item in Items)
	    {
		ID[i++] = item.Id;
	    }
	
            if (ID.Length > 1)
            {
                Sort(ref ID);
            }
            int newUniqueID = 1;
            foreach (int ele in ID)
            {
                if (ele > newUniqueID)
                    break;
                else
                    newUniqueID = ele + 1;
            }
            return newUniqueID;
        }

        /// <summary>
        /// The middle element is swapped to the front as pivot. left scans forward for a value
        /// greater than the pivot, right scans back for a smaller one, and these pairs are swapped
        /// until the scans cross. The pivot then moves to position right. The larger of the two
        /// remaining ranges is pushed on the left_array/right_array stack and the smaller is sorted
        /// next, which keeps the stack depth to about log2 of the length.
        /// </summary>
        private void Sort(ref int[] uniqueIDArray)
        {
            int leftEndPointer, rightEndPointer, mid, left, right;
            int[] left_array = new int[1000];
            int[] right_array = new int[1000];
            int stackPointer = 0;            

            leftEndPointer = 0;
            rightEndPointer = uniqueIDArray.Length - 1;

            while (true)
            {
                mid = leftEndPointer + (rightEndPointer - leftEndPointer + 1) / 2;
                Swap(ref uniqueIDArray[mid], ref uniqueIDArray[leftEndPointer]);

                left = leftEndPointer;
                right = rightEndPointer + 1;

                while (true)
                {
                    while (true)
                    {
                        left++;

                        if (left > rightEndPointer || uniqueIDArray[left] > uniqueIDArray[leftEndPointer])
                            break;
                    }
                    while (true)
                    {
                        right--;
                        if (right <= leftEndPointer || uniqueIDArray[right] < uniqueIDArray[leftEndPointer])
                            break;
                    }

                    if (right < left) break;

                    Swap(ref uniqueIDArray[left], ref uniqueIDArray[right]);
                }
                Swap(ref uniqueIDArray[leftEndPointer], ref uniqueIDArray[right]);

                if (right - 1 - leftEndPointer >= rightEndPointer - left)
                {
                    if (leftEndPointer + 1 < right)
                    {
                        left_array[stackPointer] = leftEndPointer;
                        right_array[stackPointer] = right - 1;
                        stackPointer++;
                    }
                    if (left < rightEndPointer)
                    {
                        leftEndPointer = left;
                        continue;
                    }
                }
                else
                {
                    if (left < rightEndPointer)
                    {
                        left_array[stackPointer] = left;
                        right_array[stackPointer] = rightEndPointer;
                        stackPointer++;
                    }
                    if (leftEndPointer + 1 < right)
                    {
                        rightEndPointer = right - 1;
                        continue;
                    }
                }
               

                // Reached when neither remaining range needs work; pop the next pending range, and
                // finish once the stack is empty.
                stackPointer--;

                if (stackPointer < 0)
                    break;

                leftEndPointer = left_array[stackPointer];
                rightEndPointer = right_array[stackPointer];
            }
        }

        private void Swap(ref int first, ref int second)
        {
            int temp = first;
            first = second;
            second = temp;
        }
        public void AddItem(MD_AnylogItem item)
        {
            // An Id of 0 marks an entry with no id yet; a nonzero Id is kept even when another
            // entry already uses it.
            if (item.Id == 0)
            {
                item.Id = MakeUniqueID();
            }
            Items.Add(item);
        }

	public void MyInsertItem(int nIndex, MD_AnylogItem item)
	{
	    // Follows the same id rule as AddItem; nIndex must be from 0 to Items.Count or Insert
	    // throws.
	    if (item.Id == 0)
            {
                item.Id = MakeUniqueID();
            }
	    Items.Insert(nIndex, item);
	}
        /// <summary>
        /// Adds a clone of the first entry with a matching Id to selecteditems, or adds nothing
        /// when none matches.
        /// </summary>
        public void GetItemByUniqueID(int uniqueID, List<MD_AnylogItem> selecteditems)
        {
            foreach (MD_AnylogItem item in Items)
            {
                if (item.Id == uniqueID)
                {
                    selecteditems.Add((MD_AnylogItem)item.Clone());
                    break;
                }
            }
        }

    }

    [System.Serializable]
    public class MD_AnylogItem : System.ICloneable
    {
        private int id;
        private ANYLOG_CATEGORY category;
        private string strTitle;
        private string strMemo;
        private int nScore;
        private string strImagePath;
        private string strThumbPath;        
        private DateTime date;
        private string strPrice;

        public int Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        public ANYLOG_CATEGORY Category
        {
            get { return this.category; }
            set { this.category = value; }
        }
        public string Title
        {
            get { return this.strTitle; }
            set { this.strTitle = value; }
        }
        public string Memo        {
            get { return this.strMemo; }
            set { this.strMemo = value; }
        }
        public int Score
        {
            get { return this.nScore; }
            set { this.nScore = value; }
        }
        public string ImagePath
        {
            get { return this.strImagePath; }
            set { this.strImagePath = value; }
        }
        public string ThumbnailPath
        {
            get { return this.strThumbPath; }
            set { this.strThumbPath = value; }
        }        
        public DateTime Date {
            get { return date; }
            set { date = value; }
        }

        public string Price
        {
            get { return this.strPrice; }
            set { this.strPrice = value; }
        }

        /// <summary>
        /// Copies every stored field into a new entry, Id included, so the copy carries the same id
        /// as the original.
        /// </summary>
        public Object Clone()
	{
	    MD_AnylogItem item = new MD_AnylogItem()
				 {
						Category = this.Category,
						Date = this.Date,
						Id = this.Id,
						ImagePath = this.ImagePath,
						Memo = this.Memo,
						Price = this.Price,
						Score = this.Score,
						ThumbnailPath = this.ThumbnailPath,
						Title = this.Title
				};

	    return item;
	}
    }
}
