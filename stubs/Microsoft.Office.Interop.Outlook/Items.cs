// Stand-in for Microsoft.Office.Interop.Outlook (Outlook's interop assembly): Outlook itself can't run here.
// The items of one folder; it raises ItemAdd, ItemChange and ItemRemove as items are saved, changed and moved out.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Outlook
{
    public delegate void ItemsEvents_ItemAddEventHandler(object Item);
    public delegate void ItemsEvents_ItemChangeEventHandler(object Item);
    public delegate void ItemsEvents_ItemRemoveEventHandler();

    public class Items : IEnumerable
    {
        private readonly List<object> _list = new List<object>();

        public int Count
        {
            get { return _list.Count; }
        }

        public event ItemsEvents_ItemAddEventHandler ItemAdd;
        public event ItemsEvents_ItemChangeEventHandler ItemChange;
        public event ItemsEvents_ItemRemoveEventHandler ItemRemove;

        public IEnumerator GetEnumerator()
        {
            return _list.ToArray().GetEnumerator();
        }

        internal void Add(object item)
        {
            _list.Add(item);
            if (ItemAdd != null)
                ItemAdd(item);
        }

        internal void Change(object item)
        {
            if (ItemChange != null)
                ItemChange(item);
        }

        internal void Remove(object item)
        {
            if (_list.Remove(item) && ItemRemove != null)
                ItemRemove();
        }
    }
}
