/*
 * Wraps phone book groups as view-model entries that each carry a checked flag. GroupVMs builds
 * one GroupVM per group and checks it when matchItems holds that group's RecordID. Each GroupVM
 * keeps the parent view model, so toggling Checked makes the parent re-raise GroupDisplayText.
 */
using CalleVex.Common.Data;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using System.Windows;



namespace CalleVex.Widget.PhoneBook.ViewModel
{
    // group item display VM
    public class GroupVM : DetailEntryViewModelBase
    {
        public PhoneBookGroupItem _item;
        private bool _checked;
        private ViewModelBase _parentVM;


        public bool Checked
        {
            get { return _checked; }
            set
            {
                _checked = value;
                // The change is raised on the parent so its GroupDisplayText binding is re-read;
                // no change notification is raised for Checked itself.
                _parentVM.OnPropertyChanged("GroupDisplayText");
            }
        }

        public override string Text
        {
            get { return _item.GroupName; }
            set { _item.GroupName = value; }
        }

        public GroupVM(ViewModelBase parentVM, PhoneBookGroupItem item, bool isChecked)
        {
            if (item != null)
                _item = item;

            _parentVM = parentVM;
            _checked = isChecked;
        }
    }


    // items collection.
    public class GroupVMs : DetailEntryViewModelBaseCollection
    {
        PhoneBookGroupItems _items;

        public GroupVMs(ViewModelBase parentVM, PhoneBookGroupItems items, GroupMatchItems matchItems)
        {
            // A null group list leaves the collection empty.
            if (items == null)
                return;

            this._items = items;

            foreach (var item in _items)
            {
                bool isMatch = matchItems.HasPhonebookItem(item.RecordID);

                GroupVM vm = new GroupVM(parentVM, item, isMatch);
                base.Add(vm);
            }
        }
    }
}
