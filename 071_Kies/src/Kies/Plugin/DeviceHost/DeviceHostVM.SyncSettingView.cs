using System.Collections;
using System.Windows;

namespace Kies.Plugin.DeviceHost
{
    // The sync settings page's bound values that the settings load fills.
    public partial class DeviceHostVM
    {
        /// <summary>The PIMS sync section (collapsed for a device without any PIMS item).</summary>
        private Visibility _pimsVisibility = Visibility.Visible;
        public Visibility PimsVisibility
        {
            get { return _pimsVisibility; }
            set { _pimsVisibility = value; this.OnPropertyChanged("PimsVisibility"); }
        }

        /// <summary>The to-do sync row (shown when the device supports to-dos).</summary>
        private Visibility _todoSyncVisibility = Visibility.Collapsed;
        public Visibility TodoSyncVisibility
        {
            get { return _todoSyncVisibility; }
            set { _todoSyncVisibility = value; this.OnPropertyChanged("TodoSyncVisibility"); }
        }

        /// <summary>The help icon beside the contacts sync row.</summary>
        private Visibility _contactsHelpIconVisibility = Visibility.Collapsed;
        public Visibility ContactsHelpIconVisibility
        {
            get { return _contactsHelpIconVisibility; }
            set { _contactsHelpIconVisibility = value; this.OnPropertyChanged("ContactsHelpIconVisibility"); }
        }

        /// <summary>The Outlook folders offered for the contacts sync; "" until the settings or Outlook fill it.</summary>
        private IEnumerable _contactsFoldersSource = "";
        public IEnumerable ContactsFoldersSource
        {
            get { return _contactsFoldersSource; }
            set { _contactsFoldersSource = value; this.OnPropertyChanged("ContactsFoldersSource"); }
        }

        /// <summary>The Outlook folders offered for the calendar sync; "" until filled.</summary>
        private IEnumerable _calendarFoldersSource = "";
        public IEnumerable CalendarFoldersSource
        {
            get { return _calendarFoldersSource; }
            set { _calendarFoldersSource = value; this.OnPropertyChanged("CalendarFoldersSource"); }
        }

        /// <summary>The Outlook folders offered for the to-do sync; "" until filled.</summary>
        private IEnumerable _todoFoldersSource = "";
        public IEnumerable TodoFoldersSource
        {
            get { return _todoFoldersSource; }
            set { _todoFoldersSource = value; this.OnPropertyChanged("TodoFoldersSource"); }
        }

        /// <summary>The Outlook folders offered for the memo sync; "" until filled.</summary>
        private IEnumerable _memoFoldersSource = "";
        public IEnumerable MemoFoldersSource
        {
            get { return _memoFoldersSource; }
            set { _memoFoldersSource = value; this.OnPropertyChanged("MemoFoldersSource"); }
        }

        /// <summary>The chosen calendar folder's path.</summary>
        private string _calendarFolderSelectItem = string.Empty;
        public string CalendarFolderSelectItem
        {
            get { return _calendarFolderSelectItem; }
            set { _calendarFolderSelectItem = value; this.OnPropertyChanged("CalendarFolderSelectItem"); }
        }

        /// <summary>The chosen to-do folder's path.</summary>
        private string _todoFolderSelectItem = string.Empty;
        public string TodoFolderSelectItem
        {
            get { return _todoFolderSelectItem; }
            set { _todoFolderSelectItem = value; this.OnPropertyChanged("TodoFolderSelectItem"); }
        }

        /// <summary>The chosen memo folder's path.</summary>
        private string _memoFolderSelectItem = string.Empty;
        public string MemoFolderSelectItem
        {
            get { return _memoFolderSelectItem; }
            set { _memoFolderSelectItem = value; this.OnPropertyChanged("MemoFolderSelectItem"); }
        }

        /// <summary>The calendar sync's date range (short dates).</summary>
        private string _calenderStartDate = string.Empty;
        public string CalenderStartDate
        {
            get { return _calenderStartDate; }
            set { _calenderStartDate = value; this.OnPropertyChanged("CalenderStartDate"); }
        }

        private string _calenderEndDate = string.Empty;
        public string CalenderEndDate
        {
            get { return _calenderEndDate; }
            set { _calenderEndDate = value; this.OnPropertyChanged("CalenderEndDate"); }
        }

        /// <summary>The to-do sync's date range (short dates).</summary>
        private string _todoStartDate = string.Empty;
        public string TodoStartDate
        {
            get { return _todoStartDate; }
            set { _todoStartDate = value; this.OnPropertyChanged("TodoStartDate"); }
        }

        private string _todoEndDate = string.Empty;
        public string TodoEndDate
        {
            get { return _todoEndDate; }
            set { _todoEndDate = value; this.OnPropertyChanged("TodoEndDate"); }
        }

        /// <summary>The device folders chosen for the music, photo, video and podcast sync.</summary>
        private string _selectedDeviceFolderPath = string.Empty;
        public string SelectedDeviceFolderPath
        {
            get { return _selectedDeviceFolderPath; }
            set { _selectedDeviceFolderPath = value; this.OnPropertyChanged("SelectedDeviceFolderPath"); }
        }

        private string _selectedDevicePhotoFolderPath = string.Empty;
        public string SelectedDevicePhotoFolderPath
        {
            get { return _selectedDevicePhotoFolderPath; }
            set { _selectedDevicePhotoFolderPath = value; this.OnPropertyChanged("SelectedDevicePhotoFolderPath"); }
        }

        private string _selectedDeviceVideoFolderPath = string.Empty;
        public string SelectedDeviceVideoFolderPath
        {
            get { return _selectedDeviceVideoFolderPath; }
            set { _selectedDeviceVideoFolderPath = value; this.OnPropertyChanged("SelectedDeviceVideoFolderPath"); }
        }

        private string _selectedDevicePodcastFolderPath = string.Empty;
        public string SelectedDevicePodcastFolderPath
        {
            get { return _selectedDevicePodcastFolderPath; }
            set { _selectedDevicePodcastFolderPath = value; this.OnPropertyChanged("SelectedDevicePodcastFolderPath"); }
        }
    }
}
