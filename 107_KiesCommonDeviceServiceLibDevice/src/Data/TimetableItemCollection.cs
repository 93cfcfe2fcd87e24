/*
 * An observable grid of timetable cells, each identified by RecordIndex, with helpers to build the
 * grid, fill a cell and query the selection. InitializeItems creates the cells once; after that,
 * AddItem only swaps an existing cell and never grows the collection. A cell counts as filled when
 * its UniqueID is above 0.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    public class TimetableItemCollection : ObservableCollection<TimetableItem>
    {

        /// <summary>
        /// Public backing field for bitemMinus. When it is true, AddItem shifts each incoming
        /// RecordIndex up by 6.
        /// </summary>
        public bool _bitemMinus = false;

        public TimetableItemCollection()
        {

        }

        /// <summary>
        /// The list is built fresh on every read, so changing the returned list does not change
        /// which cells are selected.
        /// </summary>
        public List<TimetableItem> SelectedItems
        {
            get
            {
                List<TimetableItem> items = new List<TimetableItem>();
                foreach (TimetableItem item in this)
                {
                    if (item.IsSelected == true)
                    {
                        items.Add(item);
                    }
                }
                return items;
            }
            // The setter replaces each item whose RecordIndex matches an incoming item with a clone of it.
            set
            {
                for (int i=0; i<this.Count; i++)
                {
                    TimetableItem timetableItem = this[i];
                    foreach (TimetableItem item in value)
                    {
                        if (timetableItem.RecordIndex == item.RecordIndex)
                        {
                            this[i] = (item.Clone()) as TimetableItem;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True for two or more selected cells; every read scans all cells.
        /// </summary>
        public bool IsMultiSelected
        {
            get
            {
                int nSelectedItem = 0;

                foreach (TimetableItem item in this)
                {
                    if (item.IsSelected == true)
                    {
                        nSelectedItem++;
                    }
                }
                        
                if (nSelectedItem > 1)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Returns a new collection that shares the item objects. Cells with a UniqueID of 0 or
        /// below are left out.
        /// </summary>
        public TimetableItemCollection NonEmptyItems
        {
            get
            {
                TimetableItemCollection items = new TimetableItemCollection();
                foreach (TimetableItem item in this)
                {
                    if (item.UniqueID > 0)
                    {
                        items.Add(item);
                    }
                }
                return items;
            }
        }

        /// <summary>
        /// Clears the grid and creates ItemsCount blank cells numbered from startClass * 6.
        /// Example: ItemsCount 36 and startClass 1 give RecordIndex 6 to 41. startClass is
        /// truncated to int before the multiply, so 1.5 also starts at 6.
        /// </summary>
        public void InitializeItems(double ItemsCount, double startClass)
        {
            this.Clear();

            int i = (int)startClass * 6;

            for (int nRecordIndex = i; nRecordIndex < ItemsCount + i; nRecordIndex += 1)
            {
                this.Add(new TimetableItem((double)nRecordIndex));
            }
        }
        
        public bool bitemMinus
        {
            get { return _bitemMinus; }
            set { _bitemMinus = value; }
        }
        
        /// <summary>
        /// When bitemMinus is set, this changes the caller's item. Every cell whose RecordIndex
        /// matches is replaced through the indexer, which raises a Replace notification. If no cell
        /// matches, the item is not added at all.
        /// </summary>
        public void AddItem(TimetableItem item)
        {
            if (bitemMinus == true)
            {
                item.RecordIndex = item.RecordIndex + 6;
            }
            
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].RecordIndex == item.RecordIndex)
                {
                    this[i] = item; // 기존 Item(Timetable Cell) 을 교체한다.
                    this[i].IsEmpty = false;
                }
            }
        }

    }
}
