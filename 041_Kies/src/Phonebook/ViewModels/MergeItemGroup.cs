using Kies.MVVM;

namespace Phonebook.ViewModels
{
    /// <summary>
    /// One group of the merge list: the contacts whose display names are the same. The list groups
    /// its rows by this object and its header selects or clears the whole group.
    /// </summary>
    public class MergeItemGroup : ViewModelBase
    {
        private string _name;
        private int _totalCount;
        private int _selectedCount;
        private bool _isAllChecked;

        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("Name"); }
        }

        public int TotalCount
        {
            get { return _totalCount; }
            set { _totalCount = value; OnPropertyChanged("TotalCount"); }
        }

        public int SelectedCount
        {
            get { return _selectedCount; }
            set { _selectedCount = value; OnPropertyChanged("SelectedCount"); }
        }

        public bool IsAllChecked
        {
            get { return _isAllChecked; }
            set { _isAllChecked = value; OnPropertyChanged("IsAllChecked"); }
        }
    }
}
