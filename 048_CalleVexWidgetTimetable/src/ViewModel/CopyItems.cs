/*
 * Holds the source timetable item of a drag-copy and the list of target items. The list is stored
 * as the same instance the caller passed.
 */
namespace CalleVex.Widget.Timetable.ViewModel
{
    using System.Collections.Generic;
    using CalleVex.Common.Data;

    public class CopyItems
    {
        public TimetableItem CopySourceItem { get; private set; }

        public List<TimetableItem> Items { get; private set; }

        public CopyItems(TimetableItem sourceItem, List<TimetableItem> itemList)
        {
            this.CopySourceItem = sourceItem;
            this.Items = itemList;
        }
    }
}
