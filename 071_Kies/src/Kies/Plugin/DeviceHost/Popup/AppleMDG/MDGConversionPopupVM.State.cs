using System.Collections.ObjectModel;
using System.Windows;
using Kies.Interface.Framework;
using Kies.MVVM;
using Kies.Plugin.MDGLib;
using Kies.Plugin.MDGLib.CommonForMDG;

namespace Kies.Plugin.DeviceHost.Popup.AppleMDG
{
    // The conversion popup's state that its pieces share (written from their uses).
    public partial class MDGConversionPopupVM : ViewModelBase
    {
        /// <summary>The popup's view (released when the popup closes).</summary>
        private MDGConversionPopup _View;

        /// <summary>
        /// Made by the host view model for the popup it shows: keeps the view, the device host, the
        /// backup's type and folder, and lists the backup's kinds.
        /// </summary>
        public MDGConversionPopupVM(MDGConversionPopup view, IDeviceHost deviceHost, BackupType backupType, string backupFolder)
        {
            _View = view;
            _deviceHost = deviceHost;
            _backupType = backupType;
            backupFolderPath = backupFolder;
            InitContentSizeInfo();
        }

        /// <summary>The device host that the conversion writes to (its sync-protocol support is asked per kind).</summary>
        private IDeviceHost _deviceHost;

        /// <summary>
        /// Whether the connected device takes this kind: asks the device helper for the device
        /// service that the kind is written into (false with no device or a kind it has none for).
        /// </summary>
        private bool CheckSupportApp(CONTENTTYPE type)
        {
            if (_deviceHost == null || _deviceHost.DeviceHelper == null)
                return false;
            DeviceServiceEnum service;
            switch (type)
            {
                case CONTENTTYPE.PHONE_BOOK: service = DeviceServiceEnum.Phonebook; break;
                case CONTENTTYPE.SCHEDULE: service = DeviceServiceEnum.Calendar; break;
                case CONTENTTYPE.MESSAGE:
                case CONTENTTYPE.BACKUPMESSAGE: service = DeviceServiceEnum.Message; break;
                case CONTENTTYPE.MEMO: service = DeviceServiceEnum.Memo; break;
                case CONTENTTYPE.PHOTO: service = DeviceServiceEnum.Photo; break;
                case CONTENTTYPE.VIDEO: service = DeviceServiceEnum.Video; break;
                case CONTENTTYPE.MUSIC: service = DeviceServiceEnum.Music; break;
                case CONTENTTYPE.PODCAST: service = DeviceServiceEnum.Podcast; break;
                default: return false;
            }
            return _deviceHost.DeviceHelper.CheckSupportApp(service);
        }

        /// <summary>The kind of backup converted and its folder (or file, for a BlackBerry backup).</summary>
        private BackupType _backupType;
        private string backupFolderPath;

        /// <summary>The manager that reads the backup (made by SimpleManagerFactory for the backup type), and what it read; null until read.</summary>
        private MDGCommonManager _manager;
        private BackupInfoApple_Import? _backupInfo;

        /// <summary>The file being converted now (named in the "file in use" notice).</summary>
        private string _currentTransferFilePath;

        /// <summary>The device takes the PIMS data over the asynchronous protocol (progress shows in percent).</summary>
        private bool IsAsyncobexSupport;

        /// <summary>The phonebook row's progress text.</summary>
        private string PhoneBooktrans;

        private ObservableCollection<ConversionItem> _ContentSizeInfos = new ObservableCollection<ConversionItem>();
        /// <summary>The kinds of the backup with their sizes and checks.</summary>
        public ObservableCollection<ConversionItem> ContentSizeInfos
        {
            get { return _ContentSizeInfos; }
        }

        private ObservableCollection<TransferItem> _TransferItems = new ObservableCollection<TransferItem>();
        /// <summary>The kinds being converted, with their progress.</summary>
        public ObservableCollection<TransferItem> TransferItems
        {
            get { return _TransferItems; }
        }

        private ObservableCollection<AppleFolderModel> _folderlist = new ObservableCollection<AppleFolderModel>();
        /// <summary>The backup folders found on this PC.</summary>
        public ObservableCollection<AppleFolderModel> Folderlist
        {
            get { return _folderlist; }
        }

        private AppleFolderModel _selectedBackUpFolder;
        /// <summary>The backup folder chosen in the list.</summary>
        public AppleFolderModel SelectedBackUpFolder
        {
            get { return _selectedBackUpFolder; }
            set
            {
                _selectedBackUpFolder = value;
                OnPropertyChanged("SelectedBackUpFolder");
            }
        }

        private Visibility _isSelectedBackUpFolderVisibility = Visibility.Collapsed;
        /// <summary>Shows the folder list (again) when the chosen backup can't be read.</summary>
        public Visibility IsSelectedBackUpFolderVisibility
        {
            get { return _isSelectedBackUpFolderVisibility; }
            set
            {
                _isSelectedBackUpFolderVisibility = value;
                OnPropertyChanged("IsSelectedBackUpFolderVisibility");
            }
        }

        private Visibility _isDataErroStringVisibility = Visibility.Collapsed;
        /// <summary>Shows the line telling that the backup's data could not be read.</summary>
        public Visibility IsDataErroStringVisibility
        {
            get { return _isDataErroStringVisibility; }
            set
            {
                _isDataErroStringVisibility = value;
                OnPropertyChanged("IsDataErroStringVisibility");
            }
        }
    }
}
