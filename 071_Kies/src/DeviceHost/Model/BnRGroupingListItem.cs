/*
 * Four grouping-list item types, for contacts, calendars, to-dos and memos, each add the same
 * FolderPath string to GroupingList. FolderPath starts empty rather than null. Every assignment
 * raises a FolderPath change notification, even when the value is unchanged, so bound views always
 * refresh.
 */
using Kies.UI.Controls;

namespace DeviceHost.Model
{
    public class ContactsGroupingListItem : GroupingList
    {
        public string FolderPath
        {
            get
            {
                return _folderPath;
            }
            set
            {
                _folderPath = value;
                OnPropertyChanged("FolderPath");
            }
        }

        /// <summary>
        /// Starts as an empty string, so a reader sees null only after null is assigned.
        /// </summary>
        string _folderPath = string.Empty;
    }

    public class CalendarsGroupingListItem : GroupingList
    {
        public string FolderPath
        {
            get
            {
                return _folderPath;
            }
            set
            {
                _folderPath = value;
                OnPropertyChanged("FolderPath");
            }
        }

        string _folderPath = string.Empty;
    }

    public class TodosGroupingListItem : GroupingList
    {
        public string FolderPath
        {
            get
            {
                return _folderPath;
            }
            set
            {
                _folderPath = value;
                OnPropertyChanged("FolderPath");
            }
        }

        string _folderPath = string.Empty;
    }

    public class MemosGroupingListItem : GroupingList
    {
        public string FolderPath
        {
            get
            {
                return _folderPath;
            }
            set
            {
                _folderPath = value;
                OnPropertyChanged("FolderPath");
            }
        }

        string _folderPath = string.Empty;
    }

}
