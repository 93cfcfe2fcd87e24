namespace Kies.Plugin.DeviceHost
{
    // The firmware update panel's state (set by SetFusStatus and the update check).
    public partial class DeviceHostVM
    {
        /// <summary>The update check's result code; SetFusStatus maps it to the panel (see there).</summary>
        private int _FusGetUpdateInfoResult = -1;

        private string _firmwareVersionDesc;
        /// <summary>The firmware panel's first description line.</summary>
        public string FirmwareVersionDesc
        {
            get { return _firmwareVersionDesc; }
            set
            {
                _firmwareVersionDesc = value;
                OnPropertyChanged("FirmwareVersionDesc");
            }
        }

        private string _firmwareVersionDesc2;
        /// <summary>The firmware panel's second description line.</summary>
        public string FirmwareVersionDesc2
        {
            get { return _firmwareVersionDesc2; }
            set
            {
                _firmwareVersionDesc2 = value;
                OnPropertyChanged("FirmwareVersionDesc2");
            }
        }

        // What the firmware update agent reports for the update check (display versions,
        // descriptions, the offered button type, the memory check flag it is sent back with).
        private string _FusLatestDisplayVersion;
        private string _FusMRLatestDisplayVersion;
        private string _FusCurrentDisplayVersion;
        private string _FusButtonType;
        private string _FusDescriptionString;
        private string _FusMRDescriptionString;
        private int _FusMemorySizeCheck;

        private string _modelName;
        /// <summary>The model the update check answered for (the firmware panel's title and the display-version rules).</summary>
        public string ModelName
        {
            get { return _modelName; }
            set
            {
                _modelName = value;
                OnPropertyChanged("ModelName");
            }
        }

        private string _currentFirmwareVersion;
        /// <summary>The device's current firmware version shown on the panel.</summary>
        public string CurrentFirmwareVersion
        {
            get { return _currentFirmwareVersion; }
            set
            {
                _currentFirmwareVersion = value;
                OnPropertyChanged("CurrentFirmwareVersion");
            }
        }

        private string _latestFirmwareVersion;
        /// <summary>The newest firmware version the update check found.</summary>
        public string LatestFirmwareVersion
        {
            get { return _latestFirmwareVersion; }
            set
            {
                _latestFirmwareVersion = value;
                OnPropertyChanged("LatestFirmwareVersion");
            }
        }

        private string _serviceName;
        /// <summary>The update's title (model name and service name).</summary>
        public string ServiceName
        {
            get { return _serviceName; }
            set
            {
                _serviceName = value;
                OnPropertyChanged("ServiceName");
            }
        }

        private string _serviceVersion;
        /// <summary>The update's version.</summary>
        public string ServiceVersion
        {
            get { return _serviceVersion; }
            set
            {
                _serviceVersion = value;
                OnPropertyChanged("ServiceVersion");
            }
        }

        private string _serviceContent;
        /// <summary>The update's description; the info button shows only when it has text.</summary>
        public string ServiceContent
        {
            get { return _serviceContent; }
            set
            {
                _serviceContent = value;
                OnPropertyChanged("ServiceContent");
            }
        }

        /// <summary>The OS major-release firmware's version.</summary>
        public string MRFirmwareVersion
        {
            get { return _mrFirmwareVersion; }
            set
            {
                _mrFirmwareVersion = value;
                OnPropertyChanged("MRFirmwareVersion");
            }
        }

        private string _mRFirmwareServiceName;
        /// <summary>The OS major-release update's title.</summary>
        public string MRFirmwareServiceName
        {
            get { return _mRFirmwareServiceName; }
            set
            {
                _mRFirmwareServiceName = value;
                OnPropertyChanged("MRFirmwareServiceName");
            }
        }

        private string _mRFirmwareServiceVersion;
        /// <summary>The OS major-release update's version.</summary>
        public string MRFirmwareServiceVersion
        {
            get { return _mRFirmwareServiceVersion; }
            set
            {
                _mRFirmwareServiceVersion = value;
                OnPropertyChanged("MRFirmwareServiceVersion");
            }
        }

        private string _mRFirmwareServiceContent;
        /// <summary>The OS major-release update's description.</summary>
        public string MRFirmwareServiceContent
        {
            get { return _mRFirmwareServiceContent; }
            set
            {
                _mRFirmwareServiceContent = value;
                OnPropertyChanged("MRFirmwareServiceContent");
            }
        }

        /// <summary>Shows the panel's alarm image.</summary>
        public bool IsShowFirmwareInfo
        {
            get { return _isShowFirmwareInfo; }
            set
            {
                _isShowFirmwareInfo = value;
                OnPropertyChanged("IsShowFirmwareInfo");
            }
        }

        /// <summary>Shows the button that opens the update's description.</summary>
        public bool IsShowFirmwareInfoButton
        {
            get { return _isShowFirmwareInfoButton; }
            set
            {
                _isShowFirmwareInfoButton = value;
                OnPropertyChanged("IsShowFirmwareInfoButton");
            }
        }

        /// <summary>A newer firmware exists (enables the update button).</summary>
        public bool ExistLatestVersion
        {
            get { return _existLatestVersion; }
            set
            {
                _existLatestVersion = value;
                OnPropertyChanged("ExistLatestVersion");
            }
        }

        /// <summary>The device can be upgraded.</summary>
        public bool IsValidVersion
        {
            get { return _isValidVersion; }
            set
            {
                _isValidVersion = value;
                OnPropertyChanged("IsValidVersion");
            }
        }

        private bool _firmwareUpdateButtonVisible;
        /// <summary>Shows the update button.</summary>
        public bool FirmwareUpdateButtonVisible
        {
            get { return _firmwareUpdateButtonVisible; }
            set
            {
                _firmwareUpdateButtonVisible = value;
                OnPropertyChanged("FirmwareUpdateButtonVisible");
            }
        }

        /// <summary>An OS major-release firmware exists beside the update.</summary>
        public bool IsExistMRFirmware
        {
            get { return _isExistMRFirmware; }
            set
            {
                _isExistMRFirmware = value;
                OnPropertyChanged("IsExistMRFirmware");
            }
        }

        /// <summary>The device already runs the newest firmware.</summary>
        public bool AlreadyLatestVersion
        {
            get { return _alreadyLatestVersion; }
            set
            {
                _alreadyLatestVersion = value;
                OnPropertyChanged("AlreadyLatestVersion");
            }
        }

        private bool _enableFirmwareUpdate;
        /// <summary>The update may be started now.</summary>
        public bool EnableFirmwareUpdate
        {
            get { return _enableFirmwareUpdate; }
            set
            {
                _enableFirmwareUpdate = value;
                OnPropertyChanged("EnableFirmwareUpdate");
            }
        }
    }
}
