/*
 * Read-only pair for a drag-move. MoveItem takes the first constructor argument and PutDownItem
 * takes the second. PCView fills them from the event's old and new items.
 */
namespace CalleVex.Widget.Timetable.ViewModel
{
    using CalleVex.Common.Data;

    public class DragItems
    {
        public TimetableItem MoveItem { get; private set; }

        public TimetableItem PutDownItem { get; private set; }

        public DragItems(TimetableItem moveItem, TimetableItem item)
        {
            this.MoveItem = moveItem;
            this.PutDownItem = item;
        }
    }
}
