using System.Windows;

namespace Kies.Plugin.DeviceHost
{
    // The device page's bound visibilities and enabled flags that its code sets.
    public partial class DeviceHostVM
    {
        /// <summary>The backing values of TransferTabVisibility and ImportOtherDeviceVisibility.</summary>
        private Visibility _transferTabVisibility;
        private Visibility _ImportOtherDeviceVisibility;

        /// <summary>The multimedia rows of the sync page, each shown when the device takes that kind.</summary>
        private Visibility _musicVisibility;
        public Visibility MusicVisibility
        {
            get { return _musicVisibility; }
            set { _musicVisibility = value; this.OnPropertyChanged("MusicVisibility"); }
        }

        private Visibility _photoVisibility;
        public Visibility PhotoVisibility
        {
            get { return _photoVisibility; }
            set { _photoVisibility = value; this.OnPropertyChanged("PhotoVisibility"); }
        }

        private Visibility _videoVisibility;
        public Visibility VideoVisibility
        {
            get { return _videoVisibility; }
            set { _videoVisibility = value; this.OnPropertyChanged("VideoVisibility"); }
        }

        private Visibility _podcastVisibility;
        public Visibility PodcastVisibility
        {
            get { return _podcastVisibility; }
            set { _podcastVisibility = value; this.OnPropertyChanged("PodcastVisibility"); }
        }

        private Visibility _ebookVisibility;
        public Visibility EbookVisibility
        {
            get { return _ebookVisibility; }
            set { _ebookVisibility = value; this.OnPropertyChanged("EbookVisibility"); }
        }

        /// <summary>The "all" playlist choices, disabled while a list of that kind is being read.</summary>
        private bool _isEnableAllMusicPlayList = true;
        public bool IsEnableAllMusicPlayList
        {
            get { return _isEnableAllMusicPlayList; }
            set { _isEnableAllMusicPlayList = value; this.OnPropertyChanged("IsEnableAllMusicPlayList"); }
        }

        private bool _isEnableAllPhotoPlayList = true;
        public bool IsEnableAllPhotoPlayList
        {
            get { return _isEnableAllPhotoPlayList; }
            set { _isEnableAllPhotoPlayList = value; this.OnPropertyChanged("IsEnableAllPhotoPlayList"); }
        }

        private bool _isEnableAllVideoPlayList = true;
        public bool IsEnableAllVideoPlayList
        {
            get { return _isEnableAllVideoPlayList; }
            set { _isEnableAllVideoPlayList = value; this.OnPropertyChanged("IsEnableAllVideoPlayList"); }
        }

        /// <summary>The message import button (disabled while an import runs or for a device that cannot take it).</summary>
        private bool _isEnableMessageImportButton = true;
        public bool IsEnableMessageImportButton
        {
            get { return _isEnableMessageImportButton; }
            set { _isEnableMessageImportButton = value; this.OnPropertyChanged("IsEnableMessageImportButton"); }
        }

        /// <summary>The phonebook import and export buttons (disabled while one runs).</summary>
        private bool _isEnablePhonebookButton = true;
        public bool IsEnablePhonebookButton
        {
            get { return _isEnablePhonebookButton; }
            set { _isEnablePhonebookButton = value; this.OnPropertyChanged("IsEnablePhonebookButton"); }
        }
    }
}
