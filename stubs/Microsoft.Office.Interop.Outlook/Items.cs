// Stand-in for Microsoft.Office.Interop.Outlook (Outlook's interop assembly): Outlook itself can't run here.
// The items of one folder; it raises ItemAdd, ItemChange and ItemRemove as items are saved, changed and moved out.
// Restrict takes filters of the form "[Field] = 'value' and [Field] = 'value'".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Outlook
{
    public delegate void ItemsEvents_ItemAddEventHandler(object Item);
    public delegate void ItemsEvents_ItemChangeEventHandler(object Item);
    public delegate void ItemsEvents_ItemRemoveEventHandler();

    public class Items : IEnumerable
    {
        private readonly List<object> _list = new List<object>();
        private readonly MAPIFolder _folder;

        internal Items()
        {
        }

        internal Items(MAPIFolder folder)
        {
            _folder = folder;
        }

        /// <summary>By 1-based position.</summary>
        public object this[object Index]
        {
            get { return _list[Convert.ToInt32(Index) - 1]; }
        }

        /// <summary>A new, unsaved item of the kind; its first Save puts it in this folder.</summary>
        public object Add(object Type)
        {
            OlItemType kind = Type is OlItemType ? (OlItemType)Type : _folder.DefaultItemType;
            OutlookItem item;
            switch (kind)
            {
                case OlItemType.olContactItem:
                    item = new ContactItem(_folder.NameSpace);
                    break;
                case OlItemType.olAppointmentItem:
                    item = new AppointmentItem(_folder.NameSpace);
                    break;
                case OlItemType.olTaskItem:
                    item = new TaskItem(_folder.NameSpace);
                    break;
                default:
                    throw new NotSupportedException(kind.ToString());
            }
            item.Target = _folder;
            return item;
        }

        /// <summary>Deletes the item at the 1-based position.</summary>
        public void Remove(int Index)
        {
            ((OutlookItem)_list[Index - 1]).Delete();
        }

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

        /// <summary>The items whose fields equal every value the filter names.</summary>
        public Items Restrict(string Filter)
        {
            Items result = new Items();
            MatchCollection terms = Regex.Matches(Filter, @"\[(\w+)\]\s*=\s*'((?:[^']|'')*)'");
            foreach (object item in _list)
            {
                bool match = true;
                foreach (Match term in terms)
                {
                    PropertyInfo field = item.GetType().GetProperty(term.Groups[1].Value);
                    object value = field == null ? null : field.GetValue(item, null);
                    if (Convert.ToString(value) != term.Groups[2].Value.Replace("''", "'"))
                    {
                        match = false;
                        break;
                    }
                }
                if (match)
                    result._list.Add(item);
            }
            return result;
        }

        internal void Put(object item)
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
