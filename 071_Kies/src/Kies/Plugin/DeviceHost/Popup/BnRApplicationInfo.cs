/*
 * Mutable record describing one application entry in the backup and restore popup. It holds path,
 * identifier, name, size, type, version, drive, category, data path and full path, plus UI flags,
 * a load counter, an icon and a status code. Properties store and return their fields directly and
 * raise no change notifications, so bound views do not refresh when values change. Two setters
 * ignore null, which keeps those strings from ever becoming null.
 */
namespace Kies.Plugin.DeviceHost.Popup
{
    public class BnRApplicationInfo
    {
        /// <summary>
        /// These fields stay null until assigned.
        /// </summary>
        private string _applicationPath;
        
        private string _applicationID;
        
        private string _applicationName;
        
        private uint _applicaionSize;
        
        private string _applicationType;
        
        private string _applicationVersion;
        
        /// <summary>
        /// Starts empty, and its setter ignores null, so it never becomes null.
        /// </summary>
        private string _applicationDriveName = string.Empty;
        
        private string _applicationTypeCategory = string.Empty;
        
        private string _applicationDataPath = string.Empty;
        
        private string _applicationFullPath = string.Empty;
        
        /// <summary>
        /// Public field with no property wrapper; callers read and write it directly.
        /// </summary>
        public bool IsTransferred = false;

        /// <summary>
        /// New entries start enabled and marked as existing.
        /// </summary>
        bool _isEnable = true;
        bool _isExist = true;

        private bool _isChecked = false;
        /// <summary>
        /// Public field read and written directly; nothing in this class changes it.
        /// </summary>
        public bool _isLoadingRequested = false;
        private int _loadCount = 0;
        /// <summary>
        /// The icon array is stored by reference, so later changes to the caller's array show
        /// through here.
        /// </summary>
        private byte[] _appIcon = null;
        /// <summary>
        /// Raw numeric status whose meaning is left to the code that sets it.
        /// </summary>
        private uint _status = 0;

        public string ApplicationPath
        {
            get
            {
                return _applicationPath;
            }
            set
            {
                _applicationPath = value;
            }
        }
        public string ApplicationID
        {
            get
            {
                return _applicationID;
            }
            set
            {
                _applicationID = value;
            }
        }
        public string ApplicationName
        {
            get
            {
                return _applicationName;
            }
            set
            {
                _applicationName = value;
            }
        }
        /// <summary>
        /// Unsigned 32-bit size, so it holds 0 to 4294967295 and cannot be negative.
        /// </summary>
        public uint ApplicaionSize
        {
            get
            {
                return _applicaionSize;
            }
            set
            {
                _applicaionSize = value;
            }
        }
        public string ApplicationType
        {
            get
            {
                return _applicationType;
            }
            set
            {
                _applicationType = value;
            }
        }
        public string ApplicationVersion
        {
            get
            {
                return _applicationVersion;
            }
            set
            {
                _applicationVersion = value;
            }
        }
        public string ApplicationDriveName
        {
            get
            {
                return _applicationDriveName;
            }
            set
            {
                // A null assignment is ignored and the previous value stays.
                if (value != null)
                {
                    _applicationDriveName = value;
                }
            }
        }
        public string ApplicationTypeCategory
        {
            get
            {
                return _applicationTypeCategory;
            }
            set
            {
                // Same rule as ApplicationDriveName: null keeps the previous category.
                if (value != null)
                {
                    _applicationTypeCategory = value;
                }
            }
        }
        public string ApplicationDataPath
        {
            get
            {
                return _applicationDataPath;
            }
            // Unlike the drive and category setters, this one accepts null.
            set
            {
                _applicationDataPath = value;
            }
        }
        public string ApplicationFullPath
        {
            get
            {
                return _applicationFullPath;
            }
            set
            {
                _applicationFullPath = value;
            }
        }
        public bool IsChecked
        {
            get { return _isChecked; }
            set { _isChecked = value; }
        }
        public bool IsEnable
        {
            get { return _isEnable; }
            set { _isEnable = value; }
        }
        public bool IsExist
        {
            get { return _isExist; }
            set { _isExist = value; }
        }
        
        /// <summary>
        /// Plain counter with no bounds or change notification.
        /// </summary>
        public int LoadCount
        {
            get { return _loadCount; }
            set { _loadCount = value; }
        }

        public byte[] AppIcon
        {
            get { return _appIcon; }
            set { _appIcon = value; }
        }

        public uint Status
        {
            get { return _status; }
            set { _status = value; }
        }
    }
}
