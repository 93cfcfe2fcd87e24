/*
 * Models one physical device as a list of connections (USB, modem and MTP volumes) and derives
 * from them the device's identity, its capabilities and a per-kind count of running operations. A
 * device manager creates it with a device ID and adds connections through AddChildConnection and
 * AddChildConnectionForVolume. MakeUseableDevice then calls SetProperties, which reads identity,
 * SDP state and device type through GetDBProperty and GetMainConnection. It then calls
 * LoadProfiles, which loads the Device or DeviceInfo profile and fills display, firmware, media,
 * folder and netsync data. Nearly every method scans the shared _deviceConnectionList.
 * Per-connection state is kept in registry entries under the current user's DeviceDB key, indexed
 * by connection ID, and profile XML files live in a folder resolved from the SDP state and model
 * name. Call SetProperties before LoadProfiles, because model name, SDP and device type feed the
 * later steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.Util;
using Microsoft.Win32;
using Kies.Interface.Device;
using Kies.Interface.Multimedia;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.DeviceServiceLib.DeviceManagement.CoreWraper;
using Kies.Common.Util;
using System.Xml;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using System.Security.Cryptography;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Threading;
using Kies.Locale.Resources;

namespace Kies.Common.DeviceServiceLib.DeviceManagement
{
    /// <summary>
    /// One device with all of its connections. The connection list, the loaded device profile and
    /// the registry DeviceDB entries of its connections are the state that the methods below share.
    /// Subclasses set _pcLinkConnectionMode and can override the virtual hooks for lock checks,
    /// calls and closing.
    /// </summary>
    public class Device : IDevice, Kies.Interface.Device.IDeviceInfo
    {
        /// <summary>
        /// Win32 INI reader; IsExistLyricInfo uses it to see whether a model section already exists
        /// in the lyrics INI file.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetPrivateProfileString")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// Win32 INI writer; UpdateLyricInfoini uses it to add a model section with name, version
        /// and mark-type keys.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "WritePrivateProfileString")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        /// <summary>
        /// Subscriptions go to a private delegate that starts with an empty lambda, so
        /// SetLoadingAnimation can invoke it without a null check even when nobody has subscribed.
        /// </summary>
        public event EventHandler DeviceLoadingEvent
        {
            add
            {
                this.DeviceLoadingEventNotifier += value;
            }
            remove
            {
                this.DeviceLoadingEventNotifier -= value;
            }
        }

        /// <summary>
        /// Holds one entry per StartOperation call, duplicates included. EndOperation and
        /// CancelOperation remove entries, and IsWorking is true while the list is non-empty. This
        /// list is kept apart from the per-kind counters below.
        /// </summary>
        private List<DeviceOperation> _currentOperations = new List<DeviceOperation>(); // for normal op list
        public List<DeviceOperation> CurrentOperations
        { 
            get
            {
                return this._currentOperations;
            }
        }

        /// <summary>
        /// Starts as an empty handler so that raising the event never needs a null check;
        /// SetLoadingAnimation raises it with this device as sender and null arguments.
        /// </summary>
        private EventHandler DeviceLoadingEventNotifier = new EventHandler((sender, e) => { });

        /// <summary>
        /// Raised by AddChildConnection with the new connection as sender, and only for connections
        /// added after IsCheckCompleted was set, that is, after the first setup pass.
        /// </summary>
        public event EventHandler AddableConnectionEvent
        {
            add
            {
                this.AddableConnectionEventNotifier += value;
            }
            remove
            {
                this.AddableConnectionEventNotifier -= value;
            }
        }

        /// <summary>
        /// Starts as an empty handler, so AddChildConnection can raise it without a null check.
        /// </summary>
        private EventHandler AddableConnectionEventNotifier = new EventHandler((sender, e) => { });

        #region [Global Variables]

        private const int CurrentSessionKyeIndex = 0;
        /// <summary>
        /// Candidate keys. GetCurrentSessionKeyFunc hashes each entry with MD5, converts it to
        /// Base64 and returns the first one whose result equals the HashedKey stored in the
        /// registry.
        /// </summary>
        public string[] CurrentSessionKey = { "SESSION_KEY_PLACEHOLDER" }; // 보안강화(암호화 알고리즘확장)
        private bool _isSupportNetsync = false;
        private bool _isFirmwareOnly = false;
        private bool _isFileManagementOnly = false;
        private bool _isForeignClassic = false;

        /// <summary>
        /// Per-kind operation counters. StartOperation increments one, EndOperation decrements it
        /// but never below zero, CancelOperation sets it to zero, and GetOperationCount and
        /// CheckWorking read it.
        /// </summary>
        private uint _syncCount = 0x0;
        private uint _transCount = 0x0;
        private uint _editCount = 0x0;
        private uint _playCount = 0x0;
        private uint _burnCount = 0x0;
        private uint _ripCount = 0x0;
        private uint _activeCount = 0x0;
        private uint _firmwareUpdate = 0x0;

        /// <summary>
        /// Read by LoadProfiles, SetContentItem, SetFirmwareOnly, CheckHiddenVolume and the photo
        /// and video force-convert logic. MEMORY_ROM and NO_MEMORY_ROM change which profile steps
        /// run.
        /// </summary>
        private DeviceConnectMode _deviceConnectionMode;

        //LOCK INFORMATION
        protected Kies.Interface.Device.ConnectionMode _pcLinkConnectionMode;

        /// <summary>
        /// CheckWPD sets this to true whenever SetProperties runs, and nothing shown sets it back.
        /// </summary>
        private bool _IsUsedWPD = false;
        private bool _isProfileLoaded = false;
        // LCD INFORMATION
        private int _lcdWidth;
        private int _lcdHeight;
        /// <summary>
        /// Path of the license file on the device; SetDeviceInfoForNetsync fills it for internal
        /// MTP volumes and clears it again when the upload fails.
        /// </summary>
        private string _MTPNEDLicPath = string.Empty;

        protected bool _twoPhoneSupport = false;
        protected bool _twoPhoneService = false;
        protected Kies.Interface.Device.TwoPhoneMode _currentTwoPhoneMode = Kies.Interface.Device.TwoPhoneMode.UNDEFINED;
        /// <summary>
        /// Created at construction. SetDefaultFolder and GetPhoneFileSystemRigths append to its
        /// DefaultFolders, and SetETCInfo sets its DRM and subscription flags.
        /// </summary>
        private DeviceFileSystemInfo _devFileSystemInfo = new DeviceFileSystemInfo();
        /// <summary>
        /// The media info objects are created here; the deviceID constructor gives each a fresh
        /// FormatInfos list, which SetPhotoInfo, SetMusicInfo and SetVideoInfo then append to.
        /// </summary>
        private SupportPhotoInfo _PhotoInfo = new SupportPhotoInfo();
        private SupportVideoInfo _VideoInfo = new SupportVideoInfo();
        private SupportMusicInfo _MusicInfo = new SupportMusicInfo();
        //S1 Installation
        private string _PID = string.Empty;
        private string _VID = string.Empty;
        private string _LicensePath = string.Empty;
        /// <summary>
        /// The USB hardware ID read in the constructor. SetProperties copies it into _usbhwid, and
        /// SetDeviceInfoForNetsync takes its last backslash segment as a fallback UID.
        /// </summary>
        private string _CompositeID = "";
        private string _usbhwid = "";

        /// <summary>
        /// Stays null until SetProperties reads the IMEI property; _serialNumber is filled from the
        /// same property.
        /// </summary>
        private string _imei = null;
        private string _displayName = "";
        private string _modelName = "";
        private string _softwareRevision;
        private string _phoneNumber = "";
        private string _phoneNumber2 = "";
        private string _phoneNumber3 = "";
        private string _serialNumber = "";
        /// <summary>
        /// The text inside the SN(...) segment of DEVCONINFO. SetETCInfo copies it into _UID when
        /// the profile names AT commands.
        /// </summary>
        private string _realSerialNumber = "";

        private string _type = null;
        private string _name;
        private string _platform = String.Empty;
        private string _operator = string.Empty;

        /// <summary>
        /// The Device (or DeviceInfo) profile that LoadProfiles sets. CheckSupportApp and
        /// CheckRuntimeMode return false while it is null, and SetDeviceInfo returns early.
        /// </summary>
        private IDeviceProfile _deviceProfile = null;
        private string _profilepath = "";
        /// <summary>
        /// Backing field of the lazy _profileAccessor property. SetETCInfo, SetDeviceInfoForNetsync
        /// and CheckContentsProfileItem read _pa directly, so they depend on that property having
        /// been read first; LoadProfiles does this through GetDeviceProfile.
        /// </summary>
        private ProfileAccessor _pa = null;
        private string _UID = "";

        /// <summary>
        /// Three states: -1 means not yet computed, 1 Bluetooth, 0 USB. IsBluetoothMode fills it on
        /// its first read.
        /// </summary>
        private int _isBluetoothMode = -1;
        private DeviceType _deviceType = DeviceType.UNKNOWN;
        private bool _IsNeedEnableDrive = false;
        /// <summary>
        /// All connections of this device, in insertion order except SINGLE composite connections,
        /// which go to the front. GetMainConnection, GetDBProperty and most scans depend on this
        /// order, and some callers lock on the list object.
        /// </summary>
        private List<IDeviceConnectionInfo> _deviceConnectionList = new List<IDeviceConnectionInfo>();
        private EventHandler ModeChangeEventNotifier = new EventHandler((sender, e) => { });
        /// <summary>
        /// Same add/remove forwarding as the other events: handlers go to a private delegate that
        /// starts with an empty lambda.
        /// </summary>
        public event EventHandler ModeChangeEvent
        {
            add
            {
                this.ModeChangeEventNotifier += value;
            }
            remove
            {
                this.ModeChangeEventNotifier -= value;
            }
        }
        private string _deviceStateMsg = "";
        /// <summary>
        /// NULL_SDP means not yet computed. SetProperties calls GetSDP and GetSDPBase only while it
        /// is still NULL_SDP, so a value given through the SDP setter survives later SetProperties
        /// calls.
        /// </summary>
        private SDPSTATE _sdp = SDPSTATE.NULL_SDP;
        private string _sdpBase = null;
        private string _DCAProgID;
        /// <summary>
        /// Parsed phone-info data. Many media and folder methods check whether PhoneInfoElements is
        /// non-empty to choose between phone-info and profile-only behavior.
        /// </summary>
        protected PhoneInfoParser _phoneInfoParser = new PhoneInfoParser();
        private int _mmdaFreeSize;
        private string _targetMarket = string.Empty;
        /// <summary>
        /// The device manager that owns this device. Open, close, refresh, upload and data-service
        /// calls go through it, so it must be set before those paths run.
        /// </summary>
        internal IDeviceManagement _parent = null;
        protected bool _isCompositeDevice = false;
        private string _supportCastType = "";
        /// <summary>
        /// Created when AllProfiledownload runs, then DeInit and set to null at its end. Close
        /// calls DeInit if an instance is still held.
        /// </summary>
        private Kies.Interface.DeviceDataService.ISystemMetadata _systemMetadata;
        private bool _isCheckCompleted;
        private bool _isDummyDevice;
        private bool _IsAutoConnection;
        private IDeviceConnection _userSelectedConnection;
        private bool _IsLoadComplete;
        /// <summary>
        /// Caches the podcast lookup for IsSupportPodcast; after a negative result it holds
        /// "false", so the model DB is not read again.
        /// </summary>
        private string _podcastSupport = string.Empty;
        #endregion
        #region [Constructor]

        public Device() { }
        /// <summary>
        /// Reads the USB hardware ID of the given DeviceDB entry as the composite ID and makes sure
        /// every media info object has an empty format list before profiles are parsed.
        /// </summary>
        public Device(int deviceID)
        {
            this._CompositeID = CDeviceInfo.GetDBProperty(deviceID, "USBHARDWAREID");
            // DefaultFolders is created only when missing, while the three FormatInfos lists are
            // always replaced with new empty lists.
            if (this._devFileSystemInfo.DefaultFolders == null)
                this._devFileSystemInfo.DefaultFolders = new List<Kies.Interface.Device.DefaultFolder>();
            this._PhotoInfo.FormatInfos = new List<PhotoFormatInfo>();

            this._VideoInfo.FormatInfos = new List<VideoFormatInfo>();

            this._MusicInfo.FormatInfos = new List<MusicFormatInfo>();
        }                
        #endregion

        #region [Properties]

        public string MTPNEDLicPath
        {
            get { return this._MTPNEDLicPath; }
            set { this._MTPNEDLicPath = value; }
        }

        public bool IsProfileLoaded
        {
            get { return this._isProfileLoaded; }
            set { this._isProfileLoaded = value; }
        }

        public string DCAProgID
        {
            get { return this._DCAProgID; }
        }

        public PhoneInfoParser PhoneInfoHelper
        {
            get { return this._phoneInfoParser; }
        }

        public int MMDAFreeSize
        {
            get { return this._mmdaFreeSize; }
            set { this._mmdaFreeSize = value; }
        }

        public bool IsCheckCompleted
        {
            get { return this._isCheckCompleted; }
            set { this._isCheckCompleted = value; }
        }

        public DeviceFileSystemInfo DevFileSystemInfo
        {
            get { return this._devFileSystemInfo; }
        }

        public SupportPhotoInfo PhotoInfo
        {
            get { return this._PhotoInfo; }
        }

        public SupportVideoInfo VideoInfo
        {
            get { return this._VideoInfo; }
        }

        public SupportMusicInfo MusicInfo
        {
            get { return this._MusicInfo; }
        }

        /// <summary>
        /// Filled by SetDeviceInfoForNetsync with PID, VID, netsync fields and the license path,
        /// and only for profiles that report netsync support.
        /// </summary>
        public Kies.Common.DeviceServiceLib.Interface.DeviceManagement.DeviceInfo DevInfo
        {
            get { return this._devInfo; }
        }

        /// <summary>
        /// Null until SetDeviceInfoForNetsync reads the model-code field of a netsync profile.
        /// </summary>
        public string ModelCode
        {
            get { return this._modelCode; }
        }

        public Kies.Interface.Device.TwoPhoneMode CurrentTwoPhoneMode
        {
            get { return this._currentTwoPhoneMode; }
            set { this._currentTwoPhoneMode = value; }
        }

        /// <summary>
        /// Set by SetDeviceInfo from profile field 0x0A, with a default when the field is missing.
        /// </summary>
        public string TargetMarket
        {
            get { return this._targetMarket; }
        }

        /// <summary>
        /// SetProperties sets this from the composite ID. IsBluetoothMode and DeviceGUID read it.
        /// </summary>
        public string USBHWID
        {
            get { return this._usbhwid; }
            set { this._usbhwid = value; }
        }

        public string Platform
        {
            get { return this._platform; }
        }

        public string Operator
        {
            get { return this._operator; }
        }

        public string SupportCastType
        {
            get { return this._supportCastType; }
            set { this._supportCastType = value; }
        }

        public DeviceType Type
        {
            get { return this._deviceType; }
            set { this._deviceType = value; }
        }

        public bool TwoPhoneSupport
        {
            get { return this._twoPhoneSupport; }
            set { this._twoPhoneSupport = value; }
        }

        public bool TwoPhoneService
        {
            get { return this._twoPhoneService; }
            set { this._twoPhoneService = value; }
        }

        /// <summary>
        /// Set by SetDeviceInfo: true only when the profile flag 0x4A contains "true" and the
        /// device has no BaseModel property.
        /// </summary>
        public bool IsNeedEnableDrive
        {
            get { return this._IsNeedEnableDrive; }
        }

        public string DisplayName
        {
            get { return this._displayName; }
            set { this._displayName = value; }
        }

        public bool IsDummyDevice
        {
            get { return this._isDummyDevice; }
            set { this._isDummyDevice = value; }
        }

        public bool IsAutoConnection
        {
            get { return this._IsAutoConnection; }
            set { this._IsAutoConnection = value; }
        }

        public IDeviceConnectionInfo UserSelectedConnection
        {
            get { return this._userSelectedConnection; }
            // The setter casts to IDeviceConnection, so an IDeviceConnectionInfo that does not
            // implement IDeviceConnection throws InvalidCastException here.
            set { this._userSelectedConnection = (IDeviceConnection)value; }
        }

        #endregion

        #region [Device Operation Functions]
        private bool _iswaiting = false;
        private bool _isKookpanModem = false;
        private bool _isKookpan = false;
        private bool _isNotSupportDevice = false;
        private BitmapImage _iconImage = null;

        /// <summary>
        /// Checks whether the phone info contains an element including 'strInfo'.
        /// </summary>
        /// <param name="strInfo">string for searching to ignore</param>
        /// <returns>false if such an element is found</returns>
        public bool CheckDeviceSupportMultimedia(string strInfo)
        {
            // Searches the phone-info elements of the main connection's parent for a name that
            // contains strInfo once upper-cased, so strInfo must be given in upper case to match.
            // It needs at least one connection, because the main connection is dereferenced.
            DeviceConnection mainConnection = this.GetMainConnection();
            PhoneInfoElement result = ((Kies.Common.DeviceServiceLib.Interface.DeviceManagement.IDevice)mainConnection.Parent).PhoneInfoHelper.PhoneInfoElements.Find(x => x.ElementName.ToUpperInvariant().Contains(strInfo));
            if (result != null)
            {
                // found ignore string
                return false;
            }
            return true;
        }

        protected void SetLoadingAnimation()
        {
            // Raises DeviceLoadingEvent with this device as sender and no event arguments.
            this.DeviceLoadingEventNotifier(this, null);
        }

        /// <summary>
        /// Maps the TYPE property to a DeviceType. PHONEEXT and any unknown value map to PHONE, and
        /// a null TYPE leaves the current value, UNKNOWN by default. A StorageName of "Camera"
        /// overrides the result afterwards.
        /// </summary>
        private void SetDeviceType()
        {
            _type = GetDBProperty("TYPE");
            if (_type != null)
            {
                if (_type.Equals("PHONE"))
                {
                    _deviceType = DeviceType.PHONE;
                }
                else if (_type.Equals("CAMERA"))
                {
                    _deviceType = DeviceType.CAMERA;
                }
                else if (_type.Equals("WATCH"))
                {
                    _deviceType = DeviceType.WATCH;
                }
                else if (_type.Equals("MP3"))
                {
                    _deviceType = DeviceType.PMP;
                    //modem연결이 있으면 SUBTYPE을 MID로
                    IDeviceConnectionInfo connection = GetPCLinkConnection();
                    if (connection != null)
                    {
                        if (GetModemConnection() != null)
                        {
                            connection.SetDeviceDBProperty("SUBTYPE", "MID");
                        }
                        else
                        {
                            connection.SetDeviceDBProperty("SUBTYPE", "MP3P");
                        }
                    }

                }
                else if (_type.Equals("CAMCORDER"))
                {
                    _deviceType = DeviceType.CAMCORDER;
                }
                else if (_type.Equals("PHONEEXT"))
                {
                    _deviceType = DeviceType.PHONE;
                }
                else
                {
                    _deviceType = DeviceType.PHONE;
                }
            }
            // This check runs whatever TYPE said, so a storage named Camera turns even a
            // PHONE-typed device into CAMERA.
            string strStorageName = GetDBProperty("StorageName");

            if (strStorageName == "Camera")
                _deviceType = DeviceType.CAMERA;
        }


        /// <summary>
        /// Reads identity fields from the device DB and derives display name, DCA ProgID, SDP
        /// state, profile path, two-phone flags, device type and UID. Model name and IMEI are read
        /// before SearchBinariVerForDU needs them, and the composite ID is copied to USBHWID before
        /// SetDeviceType and later IsBluetoothMode reads.
        /// </summary>
        protected void SetProperties()
        {
            this._imei = GetDBProperty("IMEI");
            this._modelName = GetDBProperty("Model Name");
            this._name = GetDBProperty("NAME");
            this._softwareRevision = GetDBProperty("SoftwareRevision");
            this._serialNumber = GetDBProperty("IMEI");
            this._phoneNumber = GetDBProperty("PhoneNumber");
            this._phoneNumber2 = GetDBProperty("PhoneNumber2");
            this._phoneNumber3 = GetDBProperty("PhoneNumber3");

            // Extracts the serial number from DEVCONINFO. For example, "MN(X);SN(R58);" gives
            // "R58": the text after "SN(" is cut at the next ')'. Because the check is index > 0,
            // an "SN(" at the very start of the string is not extracted.
            _realSerialNumber = GetDBProperty("DEVCONINFO");
            int index = _realSerialNumber.IndexOf("SN(");
            if (index > 0)
            {
                _realSerialNumber = _realSerialNumber.Substring(index + 3);
                _realSerialNumber = _realSerialNumber.Substring(0, _realSerialNumber.IndexOf(")"));
            }

            // Display name priority: a name already set on this object, then the DB DisplayName,
            // then the model name.
            string strDisplayName = GetDBProperty("DisplayName");

            if (string.IsNullOrEmpty(this._displayName))
                this._displayName = strDisplayName;

            if (string.IsNullOrEmpty(this._displayName))
                this._displayName = this._modelName;

            this._DCAProgID = this.GetDCAProgID();

            int iDeviceid = -1;
            DeviceConnection connection = this.GetMainConnection();
            // An empty firmware version is filled from another DeviceDB entry with the same model
            // and IMEI, which needs a main connection to know which entry to skip.
            if (_softwareRevision == "")
            {
                if (connection != null)
                    _softwareRevision = SearchBinariVerForDU(_modelName, _imei, _CompositeID, connection.DeviceConnectionID);
            }

            if (connection != null)
                iDeviceid = connection.DeviceConnectionID;

            // SDP state and SDP base are computed only once; a later SetProperties call keeps the
            // state already found.
            if (this._sdp == SDPSTATE.NULL_SDP)
            {
                this._sdp = GetSDP(iDeviceid);
                this._sdpBase = GetSDPBase();
            }

            this._profilepath = GetProfilepath();

            string strTwoPhoneSupport = GetDBProperty("TwoPhoneSupport");
            string strTwoPhoneService = GetDBProperty("TwoPhoneService");
            string strTwoPhoneMode = GetDBProperty("TWOPHONEMODE");

            // Substring checks: any value containing "yes" enables support or service. For the
            // mode, a value containing "1" gives HOME and otherwise one containing "2" gives
            // BUSINESS, so "12" gives HOME.
            if (!string.IsNullOrEmpty(strTwoPhoneSupport) && strTwoPhoneSupport.Contains("yes"))
                this._twoPhoneSupport = true;

            if (!string.IsNullOrEmpty(strTwoPhoneService) && strTwoPhoneService.Contains("yes"))
                this._twoPhoneService = true;

            if (!string.IsNullOrEmpty(strTwoPhoneMode) && strTwoPhoneMode.Contains("1"))
                this._currentTwoPhoneMode = Kies.Interface.Device.TwoPhoneMode.HOME;
            else if (!string.IsNullOrEmpty(strTwoPhoneMode) && strTwoPhoneMode.Contains("2"))
                this._currentTwoPhoneMode = Kies.Interface.Device.TwoPhoneMode.BUSINESS;

            this._usbhwid = this._CompositeID;
            this.SetDeviceType();

            this.CheckWPD();

            // For PMP devices built as ObexCompositeDevice, the UID comes from the first MAIN-mode
            // connection; all others use GetDBProperty with its main-connection preference.
            if (_deviceType == DeviceType.PMP && this is ObexCompositeDevice)
            {
                foreach (IDeviceConnection conTmp in this.DeviceConnectionList)
                {
                    if (conTmp.ConnectionMode == Kies.Interface.Device.ConnectionMode.MAIN) //Device MainDB
                    {
                        _UID = conTmp.GetDeviceDBProperty("DEVICE_UID");
                        break;
                    }
                }
            }
            else
            {
                _UID = GetDBProperty("DEVICE_UID");
            }


        }

        public void SetSoftwareRevison()
        {

        }

        /// <summary>
        /// Reads the SDP state from DEVCONINFO. For "A(1);SDP(cache);", the substring from "SDP("
        /// is "SDP(cache);", the first ')' is at index 9, and Substring(4, 5) gives "cache". The
        /// match ignores case; a missing segment, a missing ')' or an unknown word gives NULL_SDP.
        /// </summary>
        private SDPSTATE GetSDPFromDevConInfo(int did)
        {
            string devConInfo = GetDBProperty("DEVCONINFO");
            int nIdx = devConInfo.IndexOf("SDP(");
            if (nIdx < 0)
                return SDPSTATE.NULL_SDP;

            string strValue = devConInfo.Substring(nIdx);

            nIdx = strValue.IndexOf(')');
            if (nIdx < 0)
                return SDPSTATE.NULL_SDP;

            strValue = strValue.Substring(4, nIdx - 4);
            if (strValue.Equals("cache", StringComparison.OrdinalIgnoreCase))
                return SDPSTATE.cache;
            else if (strValue.Equals("dynamic", StringComparison.OrdinalIgnoreCase))
                return SDPSTATE.dynamic;
            else if (strValue.Equals("static", StringComparison.OrdinalIgnoreCase))
                return SDPSTATE.STATIC;
            else if (strValue.Equals("runtime", StringComparison.OrdinalIgnoreCase))
                return SDPSTATE.Runtime;
            return SDPSTATE.NULL_SDP;
        }

        /// <summary>
        /// Returns the text inside FIELD(...) of DEVCONINFO, or "" when the field or its ')' is
        /// missing. It always skips four characters, so it fits three-letter names followed by '(',
        /// such as PRD and VER: "PRD(ABC12)" gives "ABC12".
        /// </summary>
        private String GetFieldFromDevConInfo(int did, string devField)
        {
            string devConInfo = GetDBProperty("DEVCONINFO");
            int nIdx = devConInfo.IndexOf(devField);
            if (nIdx < 0)
                return "";
            string strValue = devConInfo.Substring(nIdx);

            nIdx = strValue.IndexOf(')');
            if (nIdx < 0)
                return "";

            strValue = strValue.Substring(4, nIdx - 4);
            if (!strValue.Equals(""))
                return strValue;
            return "";
        }

        /// <summary>
        /// Both lists are comma-separated "prefix:value" pairs. The first SDP entry whose prefix
        /// occurs in PRD (ignoring case) supplies the SDP; then the first version entry whose
        /// prefix occurs in PRD must have its value occur in VER. Example: SDP "ABC:cache", version
        /// "ABC:K01", PRD "ABC9", VER "ABC9K01" gives "cache"; if either check fails, the result is
        /// empty.
        /// </summary>
        private String GetSDPException(int did, string sdpException, string sdpExceptionBinaryVersion)
        {

            bool bFindException = false;
            bool bFindVersion = false;
            int semiIndex = 0;
            string sExceptedSDP = null;
            string stempExceptonSdp = null;
            string stempBinaryVersion = null;
            String strPRD = GetFieldFromDevConInfo(did, "PRD");
            String strVER = GetFieldFromDevConInfo(did, "VER");
            String[] arTempMultiExceptonSdp = sdpException.Split(',');
            String[] arTempMultiExceptonBinary = sdpExceptionBinaryVersion.Split(',');
            foreach (String strExSDP in arTempMultiExceptonSdp)
            {
                stempExceptonSdp = null;
                semiIndex = strExSDP.IndexOf(':');
                if (semiIndex > 0)
                {
                    stempExceptonSdp = strExSDP.Substring(0, semiIndex);
                    if (strPRD.ToUpper().Contains(stempExceptonSdp.ToUpper()))
                    {
                        sExceptedSDP = strExSDP.Substring(semiIndex + 1);
                        bFindException = true;
                        break;
                    }
                }
            }

            if (bFindException)
            {

                foreach (String strExBin in arTempMultiExceptonBinary)
                {
                    stempBinaryVersion = null;
                    semiIndex = strExBin.IndexOf(':');
                    if (semiIndex > 0)
                    {
                        stempBinaryVersion = strExBin.Substring(0, semiIndex);
                        if (strPRD.ToUpper().Contains(stempBinaryVersion.ToUpper()))
                        {
                            stempBinaryVersion = strExBin.Substring(semiIndex + 1);
                            if (strVER.ToUpper().Contains(stempBinaryVersion.ToUpper()))
                            {
                                bFindVersion = true;
                                break;
                            }
                        }
                    }
                }
            }


            if (bFindException)
            {
                if (bFindVersion)
                {
                    return sExceptedSDP;
                }
            }
            return string.Empty;

        }
        /// <summary>
        /// Resolves the SDP state of a DeviceDB entry. IDs below 1 give NULL_SDP. DEVCONINFO is
        /// checked first, then the model DB's SDPException pair, then the model's plain SDP value.
        /// Any exception, including a null SDP value reaching ToUpperInvariant, gives NULL_SDP.
        /// </summary>
        private SDPSTATE GetSDP(int nDeviceID)
        {
            if (nDeviceID < 1)
                return SDPSTATE.NULL_SDP;

            SDPSTATE sdp;

            sdp = GetSDPFromDevConInfo(nDeviceID);
            if (sdp != SDPSTATE.NULL_SDP)
                return sdp;
            sdp = SDPSTATE.STATIC;

            try

            {
                CDeviceInfo di = new CDeviceInfo(nDeviceID);
                string strSDP = null;
                string sdpExceptionValue = di.GetModelDBProperty("SDPException");
                string sdpExceptionBinaryVersionValue = di.GetModelDBProperty("SDPExceptionBinaryVersion");
                if (!String.IsNullOrEmpty(sdpExceptionValue) && !String.IsNullOrEmpty(sdpExceptionBinaryVersionValue))
                {
                    strSDP = GetSDPException(nDeviceID, sdpExceptionValue, sdpExceptionBinaryVersionValue);
                    if (!String.IsNullOrEmpty(strSDP))
                    {
                        // For the three model names listed, a matching exception also sets
                        // S2Exception on the MAIN-mode connection, while the plain-SDP path below
                        // clears it. Callers such as GetSDPState therefore also change this flag.
                        if (this.ModelName == "SHW-M250S" || this.ModelName == "SHW-M250K" || this.ModelName == "SHW-M250L")
                        {
                            IDeviceConnection modemConnect = GetModemConnection();
                            if (modemConnect != null)
                            {
                                modemConnect.SetDeviceDBProperty("S2Exception", "true");
                            }
                        }
                    }
                }
                if (String.IsNullOrEmpty(strSDP))
                {
                    strSDP = di.GetModelDBProperty("SDP");
                    IDeviceConnection modemConnect = GetModemConnection();
                    if (modemConnect != null)
                    {
                        modemConnect.SetDeviceDBProperty("S2Exception", string.Empty);
                    }
                }

                // The stored word is matched case-insensitively against the four known states; any
                // other text gives NULL_SDP.
                if (strSDP.ToUpperInvariant().Equals("STATIC"))
                    sdp = SDPSTATE.STATIC;
                else if (strSDP.ToUpperInvariant().Equals("CACHE"))
                    sdp = SDPSTATE.cache;
                else if (strSDP.ToUpperInvariant().Equals("DYNAMIC"))
                    sdp = SDPSTATE.dynamic;
                else if (strSDP.ToUpperInvariant().Equals("RUNTIME"))
                    sdp = SDPSTATE.Runtime;
                else
                    sdp = SDPSTATE.NULL_SDP;

                return sdp;
            }
            catch (Exception)
            {
                sdp = SDPSTATE.NULL_SDP;
            }
            return sdp;
        }

        /// <summary>
        /// Returns the model DB's SDPBase as text, or null when it is missing or the lookup throws.
        /// </summary>
        private string GetSDPBase()
        {
            object obj = null;

            string sdpBase = null;
            try
            {
                obj = GetModelDBProperty("SDPBase");
                if (obj != null)
                    sdpBase = obj.ToString();

                return sdpBase;
            }
            catch (Exception)
            {
                sdpBase = null;
            }
            return sdpBase;
        }

        /// <summary>
        /// Returns the model DB's ProfilePath, or "" when it is missing.
        /// </summary>
        private string GetProfilepath()
        {
            object obj = GetModelDBProperty("ProfilePath");

            string strPath = "";
            if (obj != null)
                strPath = obj.ToString();

            return strPath;
        }

        /// <summary>
        /// Scans DeviceDB entries 1..MaxID, skipping deviceID, for the first entry with the same
        /// model name whose stored IMEI contains strIMEI, and returns its SoftwareRevision. A
        /// missing MaxID value gives 0 and no scan; any exception is logged and gives "".
        /// </summary>
        private string SearchBinariVerForDU(string strModelName, string strIMEI, string HWID, int deviceID)
        {
            try
            {
                //ModelName, IMEI 검색해서 

                string strRet = "";
                string strPath;
                string strRegPath;
                int MaxID = (int)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB", "MaxID", 0);
                for (int i = 1; i <= MaxID; i++)
                {
                    strRegPath = string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", i);
                    string strModel = (string)Microsoft.Win32.Registry.GetValue(strRegPath, "Model Name", "");
                    string strHWID = (string)Microsoft.Win32.Registry.GetValue(strRegPath, "USBHARDWAREID", "");
                    string strModemType = (string)Microsoft.Win32.Registry.GetValue(strRegPath, "CONNECTIONTYPE", "");

                    string strInternalIMEI = string.Empty;
                    RegistryKey DeviceKey = Registry.CurrentUser.OpenSubKey(strRegPath.Replace(@"HKEY_CURRENT_USER\", string.Empty));
                    // The IMEI can be stored either as a binary value, which is decrypted with the
                    // AES helper, or as a plain string. The value kind is checked before the
                    // byte[] cast.
                    if (Microsoft.Win32.Registry.GetValue(strRegPath, "IMEI", "Not Exist").ToString() != "Not Exist" && (DeviceKey.GetValueKind("IMEI") == RegistryValueKind.Binary))
                    {
                        strInternalIMEI = Kies.Common.Util.AES.Decrypt((byte[])Microsoft.Win32.Registry.GetValue(strRegPath, "IMEI", ""));
                    }
                    else
                    {
                        strInternalIMEI = (string)Microsoft.Win32.Registry.GetValue(strRegPath, "IMEI", "");
                    }


                    if (i != deviceID)
                    {
                        // A Contains match, so a stored IMEI string holding extra text around
                        // strIMEI still counts. An empty strIMEI matches any entry with the same
                        // model.
                        if (strModel == strModelName && strInternalIMEI.Contains(strIMEI))
                        {
                            string strVersion = (string)Microsoft.Win32.Registry.GetValue(strRegPath, "SoftwareRevision", "");
                            strRet = strVersion;
                            //그전에 등록한 소프트웨어 버전을 읽었음..
                            strPath = string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", i);
                            Microsoft.Win32.Registry.SetValue(strPath, "SoftwareRevision", strRet);
                            break;
                        }
                    }
                }



                return strRet;
            }

            catch (Exception exp)
            {
                Trace.WriteLine("[KIESDM] " + exp.Message);
                return "";
            }



        }


        /// <summary>
        /// Wraps a DeviceDB entry in a DeviceConnection. A SINGLE composite connection always goes
        /// to the front, without a duplicate check, so GetMainConnection and GetDBProperty prefer
        /// it. Other connections are ignored when their ID is already present, and then Opened is
        /// not called either.
        /// </summary>
        public void AddChildConnection(int did)
        {
            DeviceConnection connection = new DeviceConnection(did, this);
            connection._parent = this;

            if (connection.CompositeInfo == CompositeInfo.SINGLE) // Single mode에서는 어떠한 경우도 Main으로 인식해라
            {
                this._deviceConnectionList.Insert(0, connection);
            }
            else
            {

                foreach (IDeviceConnection con in _deviceConnectionList)
                {
                    if (con.DeviceConnectionID == did) return;
                }

                this._deviceConnectionList.Add(connection);
            }

            // After setup has finished, a late connection gets its browse and volume info right
            // away and AddableConnectionEvent is raised, before Opened is called on it.
            if (this.IsCheckCompleted)
            {
                connection.SetCanbeBrowsed(this._profileAccessor, this._deviceProfile);
                connection.SetVolumeInfo();
                this.AddableConnectionEventNotifier(connection, null);
            }

            connection.Opened();
        }

        private uint _drive_count = 0;

        /// <summary>
        /// _drive_count gives each volume connection a running index. It is bumped after every add
        /// and also once more before a MAIN external volume. Example: from 0, an INTERNAL volume
        /// gets 0 (count 1); a MAIN EXTERNAL then makes it 2, gets 2, and leaves 3. Hidden system
        /// volumes are marked as not browsable.
        /// </summary>
        public void AddChildConnectionForVolume(int did, ConnectionMode conMode, VolumeInfo volumeinfo, string volumeName)
        {
            if (conMode == ConnectionMode.MAIN && volumeinfo == VolumeInfo.EXTERNAL)
            {
                _drive_count++;
            }

            DeviceConnection connection = new DeviceConnection(did, (int)_drive_count, volumeinfo, conMode, this);
            connection._parent = this;
            if (volumeinfo == VolumeInfo.HIDDEN_GALAXY_APPS
                || volumeinfo == VolumeInfo.HIDDEN_OSP
                || volumeinfo == VolumeInfo.HIDDEN_JRE
                || volumeinfo == VolumeInfo.HIDDEN_WIDGET
                || volumeinfo == VolumeInfo.HIDDEN_BADA)
            {
                connection.CanBeBrowsed = false;
            }
            this._deviceConnectionList.Add(connection);
            connection.Opened();

            // An empty name lets the connection choose its own display name; otherwise the given
            // name is shown.
            if (string.IsNullOrEmpty(volumeName))
                connection.SetDisplayVolumeName();
            else
                connection.SetDisplayVolumeName(volumeName);

            _drive_count++;
        }

        public void AddChildConnectionForVolume(int did, ConnectionMode conMode, VolumeInfo volumeinfo)
        {
            this.AddChildConnectionForVolume(did, conMode, volumeinfo, string.Empty);
        }

        /// <summary>
        /// Closes and removes the first connection with this ID; returning right after Remove ends
        /// the enumeration before the changed list is read again. It returns false when no ID
        /// matches.
        /// </summary>
        public bool RemoveConnection(int did)
        {
            foreach (DeviceConnection con in this._deviceConnectionList)
            {
                if (con.DeviceConnectionID == did)
                {
                    con.Close();
                    this._deviceConnectionList.Remove(con);
                    return true;
                }
            }

            return false;
        }

        protected Kies.Interface.Device.LockInfo _connectionLock = Kies.Interface.Device.LockInfo.NOT_LOCKED;

        public Kies.Interface.Device.LockInfo ConnectionLock
        {
            get { return _connectionLock; }
            set { _connectionLock = value; }
        }

        protected Kies.Interface.Device.LockInfo _privacyLock = Kies.Interface.Device.LockInfo.NOT_LOCKED;

        public Kies.Interface.Device.LockInfo PrivacyLock
        {
            get { return _privacyLock; }
            set
            { 
                // Setting NOT_LOCKED also marks the privacy-lock confirmation as OK, which makes
                // CheckPrivacyLock report NOT_LOCKED from then on.
                if (value == Kies.Interface.Device.LockInfo.NOT_LOCKED)
                {
                    _confirmPrivacyLock = Kies.Interface.Device.LockResponseInfo.OK;
                }

                _privacyLock = value; 
            }
        }

        /// <summary>
        /// UNDEFINED while no answer has arrived. ConfirmPrivacyLockResultHandler sets OK or Lock,
        /// and ConfirmPrivacyLock polls for that change.
        /// </summary>
        protected Kies.Interface.Device.LockResponseInfo _confirmPrivacyLock = Kies.Interface.Device.LockResponseInfo.UNDEFINED;

        private Kies.Interface.Device.LockInfo _lockstate = Kies.Interface.Device.LockInfo.NOT_LOCKED;
        public Kies.Interface.Device.LockInfo Lock
        {
            get { return _lockstate; }
            set { _lockstate = value; }
        }

        /// <summary>
        /// Set by SetFirmwareType from the DCA ProgID, the operator and the model DB's
        /// DevicePlatform.
        /// </summary>
        protected string _firmwareType = "";

        private Kies.Common.DeviceServiceLib.Interface.DeviceManagement.DeviceInfo _devInfo = new Kies.Common.DeviceServiceLib.Interface.DeviceManagement.DeviceInfo();
        private string _modelCode = null;

        private Kies.Interface.Device.DisconnectionOrigin _disconnectvia;

        public Kies.Interface.Device.DisconnectionOrigin DisconnectVia
        {
            get { return _disconnectvia; }
            set { _disconnectvia = value; }
        }

        private bool _isWorking = false;

        private bool _isSupportPatternLock = false;
        public bool IsSupportPatternLock
        {
            get { return _isSupportPatternLock; }
        }

        /// <summary>
        /// Closes the connection before taking it out of the list; a connection that is not in the
        /// list is still closed.
        /// </summary>
        public virtual void RemoveConnection(IDeviceConnection connection)
        {
            connection.Close();
            this._deviceConnectionList.Remove(connection);
        }

        /// <summary>
        /// Matches every connection, so RemoveAll with it empties the list.
        /// </summary>
        private static bool PredicateConnection(IDeviceConnectionInfo con)
        {
            return true;
        }
        /// <summary>
        /// Closes every connection first, then empties the list, so no connection leaves the list
        /// still open.
        /// </summary>
        public void Sweep()
        {
            //Connection을 닫는다
            foreach (IDeviceConnection connection in this._deviceConnectionList)
            {
                connection.Close();
            }
            this._deviceConnectionList.RemoveAll(PredicateConnection);
        }

        /// <summary>
        /// Returns whether a connection with this ID exists. The out value is that connection cast
        /// to DeviceConnection, or null when it is missing or of another type.
        /// </summary>
        private bool IsExistConnection(int deviceID, ref DeviceConnection ret_connection)
        {
            bool retEx = false;
            ret_connection = null;
            foreach (IDeviceConnection con in _deviceConnectionList)
            {
                if (con.DeviceConnectionID == deviceID)
                {
                    retEx = true;
                    ret_connection = con as DeviceConnection;
                    break;
                }
            }
            return retEx;
        }



        /// <summary>
        /// Calls Opened on every connection in list order.
        /// </summary>
        public void Opened()
        {
            foreach (IDeviceConnection con in this._deviceConnectionList)
            {
                con.Opened();
            }
        }

        /// <summary>
        /// Reuses an existing connection with this ID or creates and appends a new one, then
        /// re-points its parent here and opens it. Any failure is rethrown as a plain Exception
        /// that carries only the message.
        /// </summary>
        public void Opened(int deviceID)
        {
            try
            {
                DeviceConnection devCon = null;
                if (!IsExistConnection(deviceID, ref devCon))
                {
                    devCon = new DeviceConnection(deviceID, this);
                    this._deviceConnectionList.Add(devCon);
                }
                devCon._parent = this;
                devCon.Opened();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Locks the list object, which other code here also locks, and closes and removes the
        /// first connection with this ID; the break right after Remove stops the enumeration.
        /// </summary>
        internal void Closed(int deviceID)
        {
            lock (_deviceConnectionList)
            {
                foreach (IDeviceConnection con in this._deviceConnectionList)
                {
                    if (con.DeviceConnectionID == deviceID)
                    {
                        con.Close();
                        this._deviceConnectionList.Remove(con);
                        break;
                    }
                }
            }
        }

        //Device Open
        public void DelayOpen()
        {
            // Opens every connection, then tells the parent manager that this device is connected,
            // so the parent must already be set.
            foreach (IDeviceConnection con in this._deviceConnectionList)
            {
                con.Opened();
            }

            Trace.WriteLine("[KIESDM] [DEVICE_EVENT_PREOPENED]DeviceManagementErrorCode.Connected");

            DeviceManagementEventArgs e = new DeviceManagementEventArgs(DeviceManagementErrorCode.Connected, "DeviceManageMent Instance Connected");
            this.Parent.RaiseConnectEvent(this, e);
        }

        /// <summary>
        /// Returns the live list, not a copy, so callers that add or remove entries change this
        /// device. Several methods lock on this object while they scan it.
        /// </summary>
        public List<IDeviceConnectionInfo> DeviceConnectionList
        {
            get
            {
                return this._deviceConnectionList;
            }
        }
        #endregion

        /// <summary>
        /// The same value as USBHWID; Close adds it to the parent's CanceledList for dummy devices.
        /// </summary>
        public string DeviceGUID
        {
            get
            {
                return USBHWID;
            }
        }

        public string CompositeID
        {
            get
            {
                return this._CompositeID;
            }
            set
            {
                this._CompositeID = value;
            }
        }


        /// <summary>
        /// The SoftwareRevision read by SetProperties, which may have been taken from another
        /// DeviceDB entry of the same phone.
        /// </summary>
        public string FirmwareVersion
        {
            get
            {
                return this._softwareRevision;
            }
        }

        public string ModelName
        {
            get
            {
                return this._modelName;
            }
            set
            {
                this._modelName = value;
            }
        }

        public string Name
        {
            get
            {
                return this._name;
            }
        }

        //IMEI

        public string SerialNumber
        {
            // Holds the IMEI property. The SN(...) serial from DEVCONINFO is exposed separately as
            // RealSerialNumber.
            get
            {
                return this._serialNumber;
            }
        }

        public string RealSerialNumber
        {
            get
            {
                return this._realSerialNumber;
            }
        }

        public string PID
        {
            get
            {
                return this._PID;
            }
        }

        public string VID
        {
            get
            {
                return this._VID;
            }
        }

        public string LicensePath
        {
            get
            {
                return this._LicensePath;
            }
        }

        public string UID
        {
            get
            {
                return this._UID;
            }
        }

        public int LCDWidth
        {
            get
            {
                return this._lcdWidth;
            }
        }

        public int LCDHeight
        {
            get
            {
                return this._lcdHeight;
            }
        }

        /// <summary>
        /// Setting a value other than NULL_SDP stops SetProperties from computing the state again,
        /// and it changes which profile folder the version and profile-file helpers resolve.
        /// </summary>
        public Kies.Common.DeviceServiceLib.Interface.DeviceManagement.SDPSTATE SDP
        {
            get
            {
                return this._sdp;
            }
            set
            {
                this._sdp = value;
            }
        }

        public string SDPBase
        {
            get
            {
                return this._sdpBase;
            }
        }

        public string ProfilePath
        {
            get
            {
                return this._profilepath;
            }
            set
            {
                this._profilepath = value;
            }
        }

        public string IMEI
        {
            get
            {
                return this._imei;
            }
        }

        public string PhoneNumber
        {
            get
            {
                return this._phoneNumber;
            }
            set
            {
                this._phoneNumber = value;
            }
        }

        public string PhoneNumber2
        {
            get
            {
                return this._phoneNumber2;
            }
            set
            {
                this._phoneNumber2 = value;
            }
        }

        public string PhoneNumber3
        {
            get
            {
                return this._phoneNumber3;
            }
            set
            {
                this._phoneNumber3 = value;
            }
        }

        public DeviceConnectMode DeviceConnectionMode
        {
            get
            {
                return this._deviceConnectionMode;
            }
            set
            {
                this._deviceConnectionMode = value;
            }
        }

        public Kies.Interface.Device.ConnectionMode PCLinkConnectionMode
        {
            get
            {
                return this._pcLinkConnectionMode;
            }
        }

        public bool IsForeignClassic
        {
            get { return this._isForeignClassic; }
        }

        public bool IsUsedWPD
        {
            get { return this._IsUsedWPD; }
        }

        public bool IsFirmwareOnly
        {
            get { return this._isFirmwareOnly; }
        }

        public bool IsFileManagementOnly
        {
            get { return this._isFileManagementOnly; }
        }

        public bool IsSupportNetsync
        {
            get { return this._isSupportNetsync; }
        }

        /// <summary>
        /// Creates the ProfileAccessor on first use and keeps it in _pa; methods that read _pa
        /// directly depend on this having run.
        /// </summary>
        private ProfileAccessor _profileAccessor
        {
            get
            {
                if (this._pa == null)
                    this._pa = new ProfileAccessor(this);
                return this._pa;

            }
        }

        /// <summary>
        /// Writes the main connection's current SoftwareRevision into version.dat in the resolved
        /// profile folder, as UTF-16 little-endian without a byte-order mark. NeedToUpdata reads
        /// that file with Encoding.Unicode, so the two agree on the format.
        /// </summary>
        public void UpdateVersion()
        {
            try
            {
                DeviceConnection mainConnection = this.GetMainConnection();
                string OldVersion = mainConnection.GetDeviceDBProperty("SoftwareRevision");
                string foldername = string.Empty;
                string commpath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                string strSDP = ((SDPSTATE)this.SDP).ToString();
                int iModemid = -1;
                IDeviceConnection modemConnection = this.GetModemConnection();
                if (modemConnection != null)
                    iModemid = modemConnection.DeviceConnectionID;
                // Resolves the profile folder from the modem connection's ProfilePath. If that is
                // empty, it uses CommonApplicationData\Quavilor\DeviceProfile\<SDP>\<model>, with
                // RUNTIME mapped to the cache folder. UpdateVersion, NeedToUpdata, DeleteProfile
                // and isDeviceProfile must resolve the same folder, or the version file and
                // profiles drift apart.
                string strDeviceKey = string.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", iModemid);
                string CommPath = (string)Microsoft.Win32.Registry.GetValue(strDeviceKey, "ProfilePath", null);
                if (String.IsNullOrEmpty(CommPath))
                {
                    if (strSDP == "RUNTIME")
                        strSDP = ((SDPSTATE)SDPSTATE.cache).ToString();

                    CommPath = commpath + "\\Quavilor\\DeviceProfile\\" + strSDP + "\\" + this.ModelName;
                }

                CommPath += "\\";
                foldername += "version.dat";
                CommPath += foldername;

                // FileMode.Create replaces any older file. Only UnauthorizedAccessException is
                // caught, so a missing folder or other IO errors reach the caller.
                using (FileStream file = new FileStream(CommPath, FileMode.Create, FileAccess.Write))
                using (StreamWriter writer = new StreamWriter(file, new UnicodeEncoding(false, false)))
                {
                    writer.Write(OldVersion);
                    writer.Close();
                }
            }

            catch (UnauthorizedAccessException e)
            {
                OBRARENLogger.Log(e.Message);
            }
        }

        /// <summary>
        /// Returns true only when version.dat exists and its first line differs from the
        /// connection's SoftwareRevision. Example: file "K01", connection "K02" gives true. A
        /// missing file or a denied access gives false.
        /// </summary>
        public bool NeedToUpdata(IDeviceConnection connection)
        {
            try
            {
                string NewVersion = connection.GetDeviceDBProperty("SoftwareRevision");
                string foldername = string.Empty;
                string commpath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                string strSDP = ((SDPSTATE)this.SDP).ToString();
                int iModemid = -1;
                IDeviceConnection modemConnection = this.GetModemConnection();
                if (modemConnection != null)
                    iModemid = modemConnection.DeviceConnectionID;
                string strDeviceKey = string.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", iModemid);
                string CommPath = (string)Microsoft.Win32.Registry.GetValue(strDeviceKey, "ProfilePath", null);
                if (String.IsNullOrEmpty(CommPath))
                {
                    if (strSDP == "RUNTIME")
                        strSDP = ((SDPSTATE)SDPSTATE.cache).ToString();

                    CommPath = commpath + "\\Quavilor\\DeviceProfile\\" + strSDP + "\\" + this.ModelName;
                }

                CommPath += "\\";
                foldername += "version.dat";
                CommPath += foldername;

                if (File.Exists(CommPath))
                {
                    string OldVersion = string.Empty;

                    using (FileStream file = new FileStream(CommPath, FileMode.Open, FileAccess.Read))
                    using (StreamReader reader = new StreamReader(file, Encoding.Unicode))
                    {
                        OldVersion = reader.ReadLine();
                        reader.Close();
                    }

                    if (OldVersion == NewVersion)
                    {
                        return false;

                    }

                    else
                    {
                        return true;
                    }
                }
            }

            catch (UnauthorizedAccessException e)
            {
                OBRARENLogger.Log(e.Message);
            }

            return false;
        }

        /// <summary>
        /// Deletes &lt;category&gt;.xml from the resolved profile folder. A missing file and every
        /// exception are ignored, so the caller learns nothing about the outcome.
        /// </summary>
        public void DeleteProfile(string category)
        {
            try
            {
                string foldername = string.Empty;
                string commpath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                string strSDP = ((SDPSTATE)this.SDP).ToString();
                int iModemid = -1;
                IDeviceConnection modemConnection = this.GetModemConnection();
                if (modemConnection != null)
                    iModemid = modemConnection.DeviceConnectionID;
                string strDeviceKey = string.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", iModemid);
                string CommPath = (string)Microsoft.Win32.Registry.GetValue(strDeviceKey, "ProfilePath", null);
                if (String.IsNullOrEmpty(CommPath))
                {
                    if (strSDP == "RUNTIME")
                        strSDP = ((SDPSTATE)SDPSTATE.cache).ToString();

                    CommPath = commpath + "\\Quavilor\\DeviceProfile\\" + strSDP + "\\" + this.ModelName;
                }

                CommPath += "\\";
                foldername += category;
                foldername += ".xml";
                CommPath += foldername;
                File.Delete(CommPath);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Tells whether &lt;category&gt;.xml exists in the resolved profile folder. For upgrade
        /// models the category is renamed by substring match: "Phonebook" is found in the service
        /// list and becomes ServiceInfo, while "hk" matches neither list and stays as it is. This
        /// list has no BackupRestore, unlike GetDeviceProfile and GetDeviceProfilePath.
        /// </summary>
        public bool isDeviceProfile(string category)
        {
            string foldername = string.Empty;
            string commpath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string strSDP = ((SDPSTATE)this.SDP).ToString();
            int iModemid = -1;
            IDeviceConnection modemConnection = this.GetModemConnection();
            if (modemConnection != null)
                iModemid = modemConnection.DeviceConnectionID;
            string strDeviceKey = string.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", iModemid);
            string CommPath = (string)Microsoft.Win32.Registry.GetValue(strDeviceKey, "ProfilePath", null);
            if (String.IsNullOrEmpty(CommPath))
            {
                if (strSDP == "RUNTIME")
                    strSDP = ((SDPSTATE)SDPSTATE.cache).ToString();

                CommPath = commpath + "\\Quavilor\\DeviceProfile\\" + strSDP + "\\" + this.ModelName;
            }
            CommPath += "\\";
            if (IsSupportUpgrageModel())
            {
                string strCategory1 = "device";
                string strCategory2 = "phonebook,calendar,message,memo,contents";
                if (strCategory1.ToLower().Contains(category.ToLower()))
                {
                    category = "DeviceInfo";
                }

                if (strCategory2.ToLower().Contains(category.ToLower()))
                {
                    category = "ServiceInfo";
                }


            }
            foldername += category;
            foldername += ".xml";
            CommPath += foldername;
            return File.Exists(CommPath);
        }


        /// <summary>
        /// Reads a raw registry value from the main connection's DeviceDB entry and trims it. With
        /// no connection, a missing value or a value that is not a string, it returns null.
        /// </summary>
        public string GetDeviceDBValue(string Field)
        {
            string strValue = null;
            IDeviceConnection connection = this.GetMainConnection();
            if (connection != null)
            {
                string strGUID = string.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", connection.DeviceConnectionID);
                strValue = Microsoft.Win32.Registry.GetValue(strGUID, Field, null) as string;
                if (strValue != null)
                {
                    strValue = strValue.Trim();
                }
            }
            return strValue;
        }

        /// <summary>
        /// Loads the DeviceInfo profile XML and returns the text of the first top-level
        /// UserFriendlyDisplayName element. A missing path, a missing element or any load error
        /// gives null.
        /// </summary>
        public string GetDisplayName()
        {
            try
            {
                string strFilePath = this.GetDeviceProfilePath("DeviceInfo", true);
                System.Xml.XmlDocument document = new XmlDocument();

                if (strFilePath != null)
                {
                    document.Load(strFilePath);
                    System.Xml.XmlElement documentElement = document.DocumentElement;
                    System.Xml.XmlNodeList documentChildren = documentElement.ChildNodes;
                    String strTempDisplayName = null;
                    foreach (System.Xml.XmlNode documentChild in documentChildren)
                    {
                        switch (documentChild.Name)
                        {
                            case "UserFriendlyDisplayName":
                                strTempDisplayName = documentChild.InnerText;
                                return strTempDisplayName;
                        }
                    }
                    return null;
                }
                else
                    return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the first non-empty value of field 0x00015003. The fallback field 0x00250000 is
        /// tried only when the first field is absent; a present but empty first field gives null
        /// without trying it.
        /// </summary>
        public string GetAsyncPimsSupport()
        {
            Kies.Interface.Device.IDeviceProfile deviceinfoProfile = this.GetDeviceProfile("DeviceInfo");
            Kies.Interface.Device.DataFieldInfo asyncPimsSupport = null;
            if (deviceinfoProfile != null)
            {
                asyncPimsSupport = deviceinfoProfile.GetFieldInfo(0x00015003);
                if (asyncPimsSupport != null)
                {
                    if (asyncPimsSupport.value.Length > 0)
                        return asyncPimsSupport.value;
                }
                else
                {
                    asyncPimsSupport = deviceinfoProfile.GetFieldInfo(0x00250000);
                    if (asyncPimsSupport != null)
                    {
                        if (asyncPimsSupport.value.Length > 0)
                            return asyncPimsSupport.value;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// MD5 of the UTF-8 bytes of the text: always 16 bytes, which Base64 turns into a
        /// 24-character string.
        /// </summary>
        private byte[] GetHashValue(string srcString)
        {
            OBRARENLogger.Log("[AsyncImport]GetHashValue");

            MD5 md5 = MD5.Create();
            md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(srcString));

            return md5.Hash;
        }



        /// <summary>
        /// Reads the whole "hk" profile file as ASCII text. It gives "" when the path is null or
        /// reading fails; failures are only logged.
        /// </summary>
        private string GetHKFiles()
        {
            string strHKFile = "";

            string hkPath = GetDeviceProfilePath("hk", true);

            if (hkPath != null)
            {
                try
                {
                    using (FileStream fstream = new FileStream(hkPath, FileMode.Open, FileAccess.Read))
                    {
                        byte[] content = new byte[fstream.Length];
                        fstream.Read(content, 0, (int)fstream.Length);
                        fstream.Close();

                        System.Text.Encoding encoding = System.Text.Encoding.ASCII;
                        strHKFile = encoding.GetString(content);

                    }
                }
                catch (System.Exception e)
                {
                    OBRARENLogger.Log(e.Message);
                }
            }

            return strHKFile;
        }

        /// <summary>
        /// Stores the hk file text as the HashedKey string value under the main connection's
        /// DeviceDB entry. It returns false only when there is no main connection; an empty hk read
        /// still writes "".
        /// </summary>
        public bool SetRegistHashedKey()
        {
            DeviceConnection mainConnection = this.GetMainConnection();

            if (mainConnection == null)
                return false;

            int deviceID = mainConnection.DeviceConnectionID;

            string strDeviceKey = string.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", deviceID);

            Microsoft.Win32.Registry.SetValue(strDeviceKey, "HashedKey", this.GetHKFiles(), Microsoft.Win32.RegistryValueKind.String);
            return true;
        }

        /// <summary>
        /// Reads back the HashedKey value that SetRegistHashedKey wrote; null without a main
        /// connection or without that value.
        /// </summary>
        public string GetRegistHashedKey()
        {
            OBRARENLogger.Log("[AsyncImport]GetRegistHashedKey");

            DeviceConnection mainConnection = this.GetMainConnection();

            if (mainConnection == null)
                return null;

            int deviceID = mainConnection.DeviceConnectionID;
            string strDeviceKey = string.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", deviceID);

            return (string)Microsoft.Win32.Registry.GetValue(strDeviceKey, "HashedKey", null);
        }

        /// <summary>
        /// Returns the first candidate whose Base64 MD5 equals the stored HashedKey. The registry
        /// is read again for each candidate, and a missing stored value makes every CompareTo
        /// nonzero, so the result is null.
        /// </summary>
        public string GetCurrentSessionKeyFunc()
        {
            OBRARENLogger.Log("[AsyncImport]GetCurrentSessionKeyFunce");

            foreach (string currentSessionKey in CurrentSessionKey)
            {
                string strSHA = System.Convert.ToBase64String(this.GetHashValue(currentSessionKey));
                if (strSHA.CompareTo(this.GetRegistHashedKey()) == 0)
                {
                    return currentSessionKey;
                }
            }
            return null;
        }

        /// <summary>
        /// Produces the same Base64 MD5 form that GetCurrentSessionKeyFunc compares against the
        /// stored value.
        /// </summary>
        public string MakeHashedKey(string key)
        {
            string strHashedKey = System.Convert.ToBase64String(this.GetHashValue(key));
            return strHashedKey;
        }

        /// <summary>
        /// Recomputes the SDP state for the PC-link connection instead of using the cached SDP
        /// property and returns true only for Runtime. GetSDP may also set or clear S2Exception on
        /// the MAIN-mode connection.
        /// </summary>
        public bool GetSDPState()
        {
            IDeviceConnectionInfo conn = this.GetPCLinkConnection();
            if (conn != null)
            {
                SDPSTATE sdpState = this.GetSDP(conn.DeviceConnectionID);
                if (sdpState == SDPSTATE.Runtime)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Loads a profile by category through the ProfileAccessor. For upgrade models the category
        /// is renamed by substring match: "device" gives DeviceInfo, and "Contents" or "message"
        /// give ServiceInfo. Mmda devices pass their phone-info parser to the profile. Any failure,
        /// including a null profile or one that is not a DeviceProfile, returns null.
        /// </summary>
        public Kies.Interface.Device.IDeviceProfile GetDeviceProfile(string category)
        {
            DeviceProfile retProfile;
            try
            {
                string strCategory1 = "device";
                string strCategory2 = "phonebook,calendar,message,memo,contents,BackupRestore";

                if (IsSupportUpgrageModel())
                {
                    if (strCategory1.ToLower().Contains(category.ToLower()))
                    {
                        category = "DeviceInfo";
                    }

                    if (strCategory2.ToLower().Contains(category.ToLower()))
                    {
                        category = "ServiceInfo";
                    }

                }


                retProfile = (DeviceProfile)this._profileAccessor.GetDeviceProfile(category);
                if (this is MmdaCompositeDevice || this is MmdaDevice)
                {
                    if (retProfile != null)
                        retProfile.SetPhoneInfoHelper(this._phoneInfoParser);
                }



                DeviceConnection connection = this.GetMainConnection();
                // Accessibility values are copied to the registry only when the category is
                // exactly "Device" after the renaming, which upgrade models never keep.
                if (connection != null && category.CompareTo("Device") == 0)
                    this.CheckAccessibility("Device", retProfile, connection.DeviceConnectionID);
                retProfile.SupportUpgradeModel = IsSupportUpgrageModel();
            }
            catch (Exception)
            {
                retProfile = null;
            }
            return retProfile;
        }


        /// <summary>
        /// Parses a profile XML at an explicit path through the parent manager with ID -1. It
        /// returns null for a null or missing path.
        /// </summary>
        public Kies.Interface.Device.IDeviceProfile GetDeviceProfileFromFile(string path)
        {
            Kies.Interface.Device.IDeviceProfile retProfile = null;
            if (path != null && File.Exists(path))
            {
                this._parent.GetDeviceProfile(-1, path, out retProfile);
            }
            if (retProfile != null)
                retProfile.SupportUpgradeModel = IsSupportUpgrageModel();
            return retProfile;
        }

        /// <summary>
        /// Renames the category by the same rules as GetDeviceProfile, then asks the accessor for
        /// the file path by model name; checkExist is passed on unchanged.
        /// </summary>
        public string GetDeviceProfilePath(string category, bool checkExist)
        {
            string retPath = string.Empty;
            string strCategory1 = "device";
            string strCategory2 = "phonebook,calendar,message,memo,contents,BackupRestore";

            if (IsSupportUpgrageModel())
            {
                if (strCategory1.ToLower().Contains(category.ToLower()))
                {
                    category = "DeviceInfo";
                }

                if (strCategory2.ToLower().Contains(category.ToLower()))
                {
                    category = "ServiceInfo";
                }

            }
            retPath = this._profileAccessor.GetDeviceProfilePathByModelName(this.ModelName, category, checkExist);
            return retPath;
        }

        #region [Some Status Functions]

        public bool IsCompositeDevice
        {
            get
            {
                return _isCompositeDevice;
            }
            set
            {
                _isCompositeDevice = value;
            }
        }
        public bool IsWaiting
        {
            get
            {
                return _iswaiting;
            }
            set
            {
                _iswaiting = value;
            }
        }
        public bool IsKookpanModem
        {
            get
            {
                return _isKookpanModem;
            }
            set
            {
                _isKookpanModem = value;
            }
        }
        public bool IsKookpan
        {
            get
            {
                return _isKookpan;
            }
            set
            {
                _isKookpan = value;
            }
        }
        public Kies.Common.DeviceServiceLib.Interface.DeviceManagement.IDeviceManagement Parent
        {
            get
            {
                return this._parent;
            }

        }

        /// <summary>
        /// Classifies the link as Bluetooth or USB from the cached IsBluetoothMode.
        /// </summary>
        private string GetCableMode()
        {
            if (IsBluetoothMode)
                return "Bluetooth";
            return "USB";
        }

        /// <summary>
        /// Builds the profile path for this app under the current service mode. A missing item
        /// gives false; an item with no value or any value other than "FALSE" (ignoring case) gives
        /// true. It returns false until LoadProfiles has set the device profile.
        /// </summary>
        public bool CheckSupportApp(PROFILECATEGORY_DEVICE app)
        {
            if (this._deviceProfile == null) return false;

            string strArgs = this._profileAccessor.GetProfileConstantArgs(this._deviceProfile, (int)app, this.GetServiceMode().ToString(), this);
            if (_deviceProfile.CheckItem(strArgs))
            {
                string strValue = this._deviceProfile.GetPropertyValue(strArgs);
                if (strValue == null) return true;
                if (strValue.ToUpper() == "FALSE") return false;

                return true;
            }
            return false;
        }


        /// <summary>
        /// States 1 to 5 each map to one Message-profile flag and are true only when that flag
        /// reads "TRUE" in any case; any other state gives false.
        /// </summary>
        public Boolean CheckSupportMessageBoxState(int State)
        {
            switch (State)
            {
                case 1:
                    // A null or empty property value gives false.
                    if ((this.GetPropertyValueFromProfile("Message", (int)Kies.Interface.Device.PROFILECATEGORY_MESSAGE.SUPPORT_CALLREJECTWITHMSG_UNLOCK) ?? string.Empty).ToUpperInvariant() == "TRUE")
                        return true;
                    return false;
                case 2:
                    if ((this.GetPropertyValueFromProfile("Message", (int)Kies.Interface.Device.PROFILECATEGORY_MESSAGE.SUPPORT_SENDWITHNUMBER_LOCK) ?? string.Empty).ToUpperInvariant() == "TRUE")
                        return true;
                    return false;
                case 3:
                    if ((this.GetPropertyValueFromProfile("Message", (int)Kies.Interface.Device.PROFILECATEGORY_MESSAGE.SUPPORT_SENDWITHNUMBER_UNLOCK) ?? string.Empty).ToUpperInvariant() == "TRUE")
                        return true;
                    return false;
                case 4:
                    if ((this.GetPropertyValueFromProfile("Message", (int)Kies.Interface.Device.PROFILECATEGORY_MESSAGE.SUPPORT_SENDWITHMSG_LOCK) ?? string.Empty).ToUpperInvariant() == "TRUE")
                        return true;
                    return false;
                case 5:
                    if ((this.GetPropertyValueFromProfile("Message", (int)Kies.Interface.Device.PROFILECATEGORY_MESSAGE.SUPPORT_MSGCONTENTCASESENSITIVITY) ?? string.Empty).ToUpperInvariant() == "TRUE")
                        return true;
                    return false;
            }
            return false;
        }

        /// <summary>
        /// True only when the device profile's Device/LoadingMode reads RUNTIME in any case; a
        /// missing profile or value gives false.
        /// </summary>
        public bool CheckRuntimeMode()
        {
            if (this._deviceProfile == null)
                return false;

            string strValue = _deviceProfile.GetPropertyValue("Device/LoadingMode");
            if (strValue != null)
            {
                if (strValue.ToUpper() == "RUNTIME")
                    return true;
                return false;
            }
            return false;
        }

        /// <summary>
        /// Recomputes _isWorking from whether _currentOperations holds any entry; IsWorking calls
        /// it on every read.
        /// </summary>
        private void GetWorking()
        {
            int cnt = CurrentOperations.Count;
            if (cnt == 0)
            {
                this._isWorking = false;
                return;
            }
            this._isWorking = true;
        }

        public bool IsWorking
        {
            get
            {
                GetWorking();
                return this._isWorking;
            }
        }
        public bool IsBluetoothMode
        {
            get
            {
                // The first read decides for good: a USBHWID containing "BLUETOOTH" caches 1,
                // anything else caches 0. A read before SetProperties has copied the composite ID
                // therefore caches false.
                if (this._isBluetoothMode == -1)
                {
                    if (this.USBHWID.Contains("BLUETOOTH"))
                    {
                        this._isBluetoothMode = 1;
                    }
                    else
                    {
                        this._isBluetoothMode = 0;
                    }
                }
                return this._isBluetoothMode == 1;
            }
        }

        public String DeviceStateMsg
        {
            get
            {
                // The getter always recomputes the resource key from IsWorking, so a value given
                // to the setter is replaced on the next read.
                if (IsWorking)
                {
                    this._deviceStateMsg = "DMI_MSG_WORKING_DEVICE";
                }
                else
                {
                    this._deviceStateMsg = "DMI_MSG_NO_WORKING";
                }
                return _deviceStateMsg;
            }
            set
            {
                this._deviceStateMsg = value;
            }
        }

        public bool IsNotSupportDevice
        {
            get
            {
                return _isNotSupportDevice;
            }
            set
            {
                _isNotSupportDevice = value;
            }
        }

        /// <summary>
        /// Returns false for Kookpan modem devices. Otherwise the first connection in list order
        /// with one of the seven listed modes decides: true, except that an MMDA connection counts
        /// only when its CONNECTIONTYPE contains "MMDA". A device with none of these modes gives
        /// false.
        /// </summary>
        public virtual Boolean IsKiesMode()
        {
            if (this.IsKookpanModem)
            {
                return false;
            }
            Boolean isActive = false;

            foreach (IDeviceConnection connection in this._deviceConnectionList)
            {
                if (connection.ConnectionMode == ConnectionMode.MAIN ||
                    connection.ConnectionMode == ConnectionMode.MMDA ||
                    connection.ConnectionMode == ConnectionMode.CDROM ||
                    connection.ConnectionMode == ConnectionMode.MOUNTED ||
                    connection.ConnectionMode == ConnectionMode.MODEM ||
                    connection.ConnectionMode == ConnectionMode.MMDB ||
                    connection.ConnectionMode == ConnectionMode.A_UMS)
                {
                    isActive = true;
                    if (connection.ConnectionMode == ConnectionMode.MMDA)
                    {
                        String GeneralPropertyString = connection.GetDeviceDBProperty("CONNECTIONTYPE");

                        if (GeneralPropertyString.Contains("MMDA") == true)
                            break;

                        isActive = false;
                    }
                    break;
                }

            }
            return isActive;
        }

        public virtual void RefreshDevice()
        {
            RefreshMTPDevice();
        }

        /// <summary>
        /// Collects the IDs of all browsable MTP connections and asks the parent to refresh them,
        /// returning the parent's result code. An empty list is passed on as it is.
        /// </summary>
        protected int RefreshMTPDevice()
        {
            List<uint> nTranLogonList = new List<uint>();

            foreach (IDeviceConnection connection in this._deviceConnectionList)
            {
                if (connection.CanBeBrowsed
                    && connection.ConnectionMode == ConnectionMode.MTP)
                    nTranLogonList.Add((uint)connection.DeviceConnectionID);
            }
            int ret = this.Parent.RefreshDevice2(nTranLogonList);
            return ret;
        }

        /// <summary>
        /// For Mmda devices only, every non-MAIN connection gets UMSLockInfo "0", both in its
        /// registry entry and through the parent's connection property, so the two stores agree.
        /// </summary>
        public void WriteUMSLockInfo()
        {
            if (this is MmdaCompositeDevice || this is MmdaDevice)
            {
                string strDevKeyPath = string.Empty;
                foreach (IDeviceConnection connection in this.DeviceConnectionList)
                {
                    if (connection.ConnectionMode != ConnectionMode.MAIN)
                    {
                        strDevKeyPath = string.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", connection.DeviceConnectionID);
                        Microsoft.Win32.Registry.SetValue(strDevKeyPath, "UMSLockInfo", "0");
                        this.Parent.SetConnectionProperty((uint)connection.DeviceConnectionID, "UMSLockInfo", "0");
                    }
                }
            }
        }

        public BitmapImage IconImage
        {
            get
            {
                return _iconImage;
            }
            set
            {
                _iconImage = value;
            }
        }

        /// <summary>
        /// Counts INTERNAL and EXTERNAL volumes under the list lock. When no INTERNAL volume exists
        /// and there are at least two EXTERNAL ones, the last EXTERNAL volume whose hardware ID
        /// lacks "CARD" is relabelled INTERNAL and flagged in its DB. If every external ID contains
        /// CARD, nothing changes.
        /// </summary>
        public void CheckExternalMemory()
        {
            int ExternalCnt = 0;
            int InternalCnt = 0;
            IDeviceConnection HardwareIDMTP = null;
            lock (this.DeviceConnectionList)
            {
                foreach (IDeviceConnection connection in this.DeviceConnectionList)
                {
                    if (connection.VolumeInfo == VolumeInfo.EXTERNAL)
                    {
                        ExternalCnt++;
                        if (!connection.HardwareID.Contains("CARD"))
                        {
                            // Keep the external connection whose Hardware ID has no CARD string
                            HardwareIDMTP = connection;
                        }
                    }
                    else if (connection.VolumeInfo == VolumeInfo.INTERNAL)
                    {
                        InternalCnt++;
                    }
                }
            }

            if (InternalCnt == 0 && ExternalCnt > 1)
            {
                lock (this.DeviceConnectionList)
                {
                    foreach (IDeviceConnection connection in this.DeviceConnectionList)
                    {
                        if ((connection == HardwareIDMTP) && ( connection.VolumeInfo == VolumeInfo.EXTERNAL) )
                        {
                            //No internal volume was reported, so treat the non-CARD volume as internal.
                            connection.VolumeInfo = VolumeInfo.INTERNAL;
                            connection.SetDeviceDBProperty("IsInternalMemory", "true");
                            break;
                        }
                    }
                }
            }
        }

        private string GetDCAProgID()
        {
            DeviceConnection connection = this.GetMainConnection();
            if (connection == null)
                return "";
            string progID = connection.GetModelDBProperty("DCAProgID");
            // The ProgID is upper-cased so that callers can use plain Contains checks. A missing
            // main connection or value gives "".
            if (progID != null)
                progID = progID.ToUpper();
            return progID ?? "";
        }

        /// <summary>
        /// Asks the main connection to switch the phone's mode and returns its result; false when
        /// there is no connection at all.
        /// </summary>
        public bool SetPhoneMode(TargetMode mode)
        {
            DeviceConnection connection = this.GetMainConnection();
            if (connection == null)
                return false;

            return connection.SetPhoneMode(mode);
        }
        #endregion

        /// <summary>
        /// Empty by default; subclasses override it for MTP certification.
        /// </summary>
        public virtual void CertifyForMTPDevice(bool isNotSupportDevauth)
        { }

        //I/F for DM to control device.
        public virtual void MakeUseableDevice()
        {
            // Setup order: identity from the DB, then rejection of phones that are not in PC-link
            // mode, the foreign-classic flag, profile loading, and finally the memory-mode switch.
            // LoadProfiles must come before the switch, because it sets _isFileManagementOnly
            // through SetFirmwareOnly.
            this.SetProperties();
            if (this.CheckNotSupportServiceMode())
                throw new DeviceException(DeviceManagementErrorCode.PCCONNECTIONMODE_NOT_SUPPORTED_DEVICE);

            this.SetForeignClassic();

            string strProgID = this.GetDCAProgID();
            this.LoadProfiles();

            // Only OBEX ProgIDs that are not ATOBEX switch to MEMORY mode, and only when the
            // device is not file-management-only. A failed switch throws only for foreign-classic
            // devices; otherwise it is ignored.
            if (!strProgID.Contains("ATOBEX"))
            {
                if (strProgID.Contains("OBEX"))
                {
                    if (!this._isFileManagementOnly && !this.SetPhoneMode(TargetMode.MEMORY))
                    {
                        if (this._isForeignClassic)
                            throw new DeviceException(DeviceManagementErrorCode.MEMORYMOD_SWITCH_FAIL);
                    }
                }
            }

        }

        /// <summary>
        /// Returns the connection with 'MAIN' mode. If there is none, a secondary connection is chosen,
        /// and otherwise the first connection.
        /// </summary>
        /// <returns>DeviceConnection instance</returns>
        protected virtual DeviceConnection GetMainConnection()
        {
            // A single connection is returned whatever its mode. With several, the first MAIN
            // connection wins, then the first CDROM, MMDA, MODEM, A_UMS or MMDB connection in list
            // order, and otherwise the first entry.
            if (_deviceConnectionList.Count == 0) return null;
            if (_deviceConnectionList.Count == 1) return (DeviceConnection)_deviceConnectionList[0];

            DeviceConnection connection = null;

            foreach (DeviceConnection con in _deviceConnectionList)
            {
                if (con.ConnectionMode == Kies.Interface.Device.ConnectionMode.MAIN)
                {
                    connection = con;
                    break;
                }
            }
            if (connection == null)
            {
                foreach (DeviceConnection con in _deviceConnectionList)
                {
                    if (con.ConnectionMode == Kies.Interface.Device.ConnectionMode.CDROM ||
                        con.ConnectionMode == Kies.Interface.Device.ConnectionMode.MMDA ||
                        con.ConnectionMode == Kies.Interface.Device.ConnectionMode.MODEM ||
                        con.ConnectionMode == Kies.Interface.Device.ConnectionMode.A_UMS ||
                        con.ConnectionMode == Kies.Interface.Device.ConnectionMode.MMDB
                        )
                    {
                        connection = con;
                        break;
                    }
                }

                if (connection == null)
                    connection = ((DeviceConnection)_deviceConnectionList[0]);
            }
            return connection;
        }

        /// <summary>
        /// Reads a device db property, preferring the main connection and falling back to the other connections.
        /// </summary>
        /// <param name="property">Device db key</param>
        /// <returns>Return matched value with key/property in device db </returns>
        protected string GetDBProperty(string property)
        {
            // No connections gives null, and one connection gives its value as it is. With
            // several, the main connection is asked first, and only an empty string from it, not
            // null, starts a scan for the first non-empty value in list order. If all are empty,
            // the last value read is returned.
            if (_deviceConnectionList.Count == 0) return null;
            if (_deviceConnectionList.Count == 1) return _deviceConnectionList[0].GetDeviceDBProperty(property);

            string propertyValue = "";

            DeviceConnection connection = GetMainConnection();
            if (connection != null)
                propertyValue = connection.GetDeviceDBProperty(property);
            if (propertyValue == "") // MTP 장치라면..
            {
                foreach (DeviceConnection con in _deviceConnectionList)
                {
                    propertyValue = con.GetDeviceDBProperty(property);
                    if (propertyValue != "")
                        break;
                }
            }
            return propertyValue;
        }

        public virtual bool CheckCompleteConnect()
        {
            return true;
        }


        /// <summary>
        /// Looks up the model DB under the BaseModel of the main connection when one is set,
        /// otherwise under ModelName. Example: ModelName "X-100" with BaseModel "X-000" reads the
        /// X-000 entry.
        /// </summary>
        public string GetModelDBProperty(string property)
        {
            IDeviceConnection connection = this.GetMainConnection();
            string baseModelName = this.ModelName;
            if (connection != null)
            {
                string tempBaseModelName = connection.GetDeviceDBProperty("BaseModel");
                if (!string.IsNullOrEmpty(tempBaseModelName))
                    baseModelName = tempBaseModelName;
            }
            return this.GetModelDBProperty(baseModelName, property);
        }

        public string GetModelDBProperty(string modelName, string property)
        {
            return CDeviceInfo.GetModelDBProperty(modelName, property);
        }

        /// <summary>
        /// Reads USBHARDWAREID of a DeviceDB entry, or "" when it is missing.
        /// </summary>
        private string GetCompositeID(int did)
        {
            string strGUID = string.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", did);
            string usbID = (string)Microsoft.Win32.Registry.GetValue(strGUID, "USBHARDWAREID", "");

            return usbID;
        }

        /// <summary>
        /// By default every password is rejected with Error; subclasses that support locks override
        /// this.
        /// </summary>
        public virtual Kies.Interface.Device.LockResponseInfo ConfirmPassword(string key, bool savePassword)
        {
            return Kies.Interface.Device.LockResponseInfo.Error;
        }

        /// <summary>
        /// Loads the main profile, DeviceInfo for upgrade models and Device otherwise, and throws
        /// PROFILE_LOAD_FAIL when that fails. It then runs the firmware-only check, the MEMORY_ROM
        /// check, SetDeviceInfo, the quick-fix registry export, the FSIF flag and contents setup,
        /// in that order.
        /// </summary>
        public void LoadProfiles()
        {
            if (IsSupportUpgrageModel())
            {

                this._deviceProfile = GetDeviceProfile("DeviceInfo");

            } 
            else {
           
            this._deviceProfile = GetDeviceProfile("Device");
            }
            if (this._deviceProfile == null) // Device 프로파일 로딩에 실패한 경우는 실패!
                throw new DeviceException(DeviceManagementErrorCode.PROFILE_LOAD_FAIL);

            // The firmware-only and file-management-only flags are computed only for devices
            // without phone-info data.
            if (this.IsUsedPhoneinfo() == false)
                this.SetFirmwareOnly();


            // In MEMORY_ROM mode, profile field 0x1F must have a value, otherwise loading fails
            // with its own error code.
            if (this.DeviceConnectionMode == DeviceConnectMode.MEMORY_ROM && string.IsNullOrEmpty(this._deviceProfile.GetPropertyValue(0x0000001F)))
            {
                throw new DeviceException(DeviceManagementErrorCode.MEMORYROM_PROFILE_LOAD_FAIL);
            }

            SetDeviceInfo();
            this.SetQuickFixesModelDB(this._deviceProfile);
            // For ProgIDs containing DEVICEDATAPARAGONATGM, FSIF is set on the MAIN-mode
            // connection, which must exist at this point.
            if (!string.IsNullOrEmpty(this.DCAProgID))
            {
                if (this.DCAProgID.ToUpperInvariant().Contains("DEVICEDATAPARAGONATGM"))
                {
                    this.GetModemConnection().SetDeviceDBProperty("FSIF", "true");
                }
            }

            // Contents and netsync setup run for every mode except NO_MEMORY_ROM.
            if (this.DeviceConnectionMode != DeviceConnectMode.NO_MEMORY_ROM)
                this.SetContentItem();
        }

        /// <summary>
        /// Returns the text inside CATEGORY(...) of the main connection's DEVCONINFO, or null when
        /// it is absent. Example: "BASE(X-1);MN(X-2);" with "BASE" gives "X-1". The segment must be
        /// followed by ';', because its index ends the substring.
        /// </summary>
        public string GetDevconinfoValue(string Category)
        {
            DeviceConnection connection = this.GetMainConnection();
            string devconString = connection.GetDeviceDBProperty("DEVCONINFO");
            int startIndex = devconString.IndexOf(Category + "(");
            if (startIndex == -1)
            {
                return null;
            }
            int stopIndex = devconString.IndexOf(";", startIndex);
            string result = devconString.Substring(startIndex, stopIndex - startIndex);
            result = result.Replace(Category + "(", "");
            result = result.Replace(")", "");
            return result;
        }

        /// <summary>
        /// Reads SupportModel.txt from the install path in the registry and joins all of its lines
        /// with no separator, so the model names must carry their own commas. An empty or missing
        /// file gives the built-in comma list.
        /// </summary>
        public string GetSupportUpgradeModelName()
        {
            string strPath = string.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies2.0\");
            string strInstallPath = (string)Microsoft.Win32.Registry.GetValue(strPath, "InstallPath", null);
            string strReType = "";
            if (File.Exists(strInstallPath + @"\SupportModel.txt"))
            {                
                StreamReader sr = new StreamReader(strInstallPath+@"\SupportModel.txt", Encoding.Default);
                while (!sr.EndOfStream)
                {
                    strReType += sr.ReadLine();
                }
                sr.Close();
            }
            if (strReType.Length == 0)
            {
                strReType = "SHV-E210S,SHV-E210K,SHV-E210L,SHV-E300S,SHV-E300K,SHV-E300L,SHV-E330S,SHV-E330L,SHV-E330K,SHV-E250S,SHV-E250L,SHV-E250K,SHW-M440S";
            }
            return strReType;

        }

        /// <summary>
        /// True only when the DEVCONINFO BASE value equals one fixed base model (ignoring case) and
        /// the MN value exactly equals an entry of the supported list. Each call reads the DB again
        /// and may read the file again.
        /// </summary>
        public bool IsSupportUpgrageModel()
        {
            if (GetMainConnection() == null)
            {
                return false;
            }

            string strModel = GetDevconinfoValue("BASE");
            if (strModel == null)
            {
                return false;
            }

            string strModel1 = GetDevconinfoValue("MN");

            if (strModel.ToUpper() == "SM-N900")
            {
                string[] SupportModels;
                string strSupportType = GetSupportUpgradeModelName();
                SupportModels = strSupportType.Split(',');
                foreach (string tSupport in SupportModels)
                {
                    if (tSupport.CompareTo(strModel1) == 0)
                    {
                        return true;
                    }
                }
                return false;
            }

            return false;

        }

        /// <summary>
        /// InnerXml parses the given markup as children of the new element, so malformed content
        /// throws an XmlException.
        /// </summary>
        public XmlNode CreateNode(XmlDocument xmlDoc, string name, string innerXml)
        {
            XmlNode node = xmlDoc.CreateElement(string.Empty, name, string.Empty);
            node.InnerXml = innerXml;
            return node;

        }

        /// <summary>
        /// Loads the profile XML, reads the matching default text from the application's
        /// Common\Resource folder, and appends it as a new element named nodename. "DeviceInfo.xml"
        /// gives "StringDefaultDeviceInfo.txt". For ServiceInfo.xml some models also get a memo
        /// fragment. Each call appends one more element; nothing checks for an earlier one.
        /// </summary>
        public void AppendUpgrageProfileString(string path, string filename, string nodename)
        {
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.Load(path + filename);
            XmlNode xmlnode = xmldoc.DocumentElement;
            
            string appendFileName = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Common\\Resource"), "StringDefault" + filename.Replace("xml", "txt"));
            string content = File.ReadAllText(appendFileName);
            string strSmemoRoot = null;
            if (filename == "ServiceInfo.xml")
            {
                switch (this.ModelName)
                {
                    case "SHV-E300S":
                    case "SHV-E300L":
                    case "SHV-E300K":
                    case "SHV-E330S":
                    case "SHV-E330L":
                    case "SHV-E330K":
                        strSmemoRoot = "<SMemo2 Version=\"1.0\"> <DefaultFolder> <Internal value=\"/SMemo\" /> <External value=\"\" />  </DefaultFolder> <ConvertSmemo1 value=\"TRUE\" />  </SMemo2>";
                        break;
                    case "SHV-E250S":
                    case "SHV-E250L":
                    case "SHV-E250K":
                        strSmemoRoot = "<SNote Version=\"1.0\"><DefaultFolder><Internal value=\"/S Note\" /><External value=\"\" /></DefaultFolder> </SNote>";
                        break;
                }
            }

            if (strSmemoRoot != null)
            {
                content += strSmemoRoot;
            }

            xmlnode.AppendChild(CreateNode(xmldoc, nodename, content));
            xmldoc.Save(path + filename);
        }

        /// <summary>
        /// Resolves the connection's ProfilePath from its DeviceDB entry and appends QuickFixes to
        /// DeviceInfo.xml and OldProfiles to ServiceInfo.xml.
        /// </summary>
        public void AppendUpgrageProfileString(IDeviceConnection connection)
        {
            string devKeyPath = string.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", connection.DeviceConnectionID);
            string ProfilePath = (string)Microsoft.Win32.Registry.GetValue(devKeyPath, "ProfilePath", null);
            ProfilePath += "\\";
            AppendUpgrageProfileString(ProfilePath, "DeviceInfo.xml", "QuickFixes");
            AppendUpgrageProfileString(ProfilePath, "ServiceInfo.xml", "OldProfiles");

        }

        public void AllProfiledownload()
        {
            IDeviceConnection connection = this.GetMainConnection();

            // The whole download runs synchronously on the WPF dispatcher, so it blocks the
            // calling thread until every category file exists.
            System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
            {
                string strProfileNames = "";
                if (this.IsSupportUpgrageModel())
                {
                    strProfileNames = "DeviceInfo,ServiceInfo,hk";
                }
                else
                {
                    strProfileNames = this.GetDeviceDBValue("ProfileNames");
                }

                // Nothing is fetched for STATIC SDP devices or when there is no category list.
                // Upgrade models always use the fixed DeviceInfo, ServiceInfo and hk list; others
                // use ProfileNames from the registry.
                if (!string.IsNullOrEmpty(strProfileNames) && this.SDP != SDPSTATE.STATIC)
                {
                    if (_systemMetadata == null)
                        this._systemMetadata = this._parent.DeviceDataService.SystemMetadata(connection);

                    string[] categories = strProfileNames.Split(',');
                    for (int i = 0; i < categories.Length; ++i)
                    {
                        // A category file is deleted before fetching when the firmware version
                        // changed, and always for hk, deviceinfo, backuprestore and serviceinfo,
                        // so those are fetched on every run.
                        if (this.NeedToUpdata(connection) || categories[i].ToLower() == "hk" || categories[i].ToLower() == "deviceinfo" || categories[i].ToLower() == "backuprestore" || categories[i].ToLower() == "serviceinfo")
                        {
                            if (this.isDeviceProfile(categories[i]))
                            {
                                this.DeleteProfile(categories[i]);
                            }
                        }
                        // This loop always ends with break, so it works as an if: one fetch
                        // request when the file is missing.
                        while (this.isDeviceProfile(categories[i]) == false)
                        {
                            string strDevKeyPath = string.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", connection.DeviceConnectionID);
                            string CommPath = (string)Microsoft.Win32.Registry.GetValue(strDevKeyPath, "ProfilePath", null);
                            CommPath += "\\";
                            this._systemMetadata.GetDeviceProfile(CommPath, categories[i] + ".xml");
                            break;
                        }
                        // Waits for the file by posting 100 ms sleeps at ApplicationIdle priority.
                        // The loop has no limit; it ends only when the file appears.
                        while (this.isDeviceProfile(categories[i]) == false)
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, (Action)(() =>
                            {
                                System.Threading.Thread.Sleep(100);
                            }));
                        }

                        // Once the hk file exists, its content is stored as the HashedKey, which
                        // GetCurrentSessionKeyFunc compares against.
                        if (categories[i].ToLower() == "hk")
                        {
                            this.SetRegistHashedKey();
                        }
                    }
                    // Upgrade-model profiles get the default strings appended after all downloads,
                    // and the metadata service is released and set to null so that Close does not
                    // release it again.
                    if (this.IsSupportUpgrageModel())
                    {
                        this.AppendUpgrageProfileString(connection);
                    }
                    this._systemMetadata.DeInit();
                    this._systemMetadata = null;
                }
            }));
        }

        public void SetContentItem()
        {
            DeviceConnection connection = this.GetMainConnection();

            // Contents are loaded for non-foreign-classic devices that are composite with a
            // calendar profile, media-type devices, ROM modes, phone-info devices or MMDB PC-link
            // devices. A missing Contents profile then fails with PROFILE_LOAD_FAIL.
            if (this.IsForeignClassic == false
                && ((this._deviceConnectionList.Count > 1 && this.isDeviceProfile("calendar"))
                || this._deviceType == DeviceType.PMP
                || this._deviceType == DeviceType.CAMERA
                || this._deviceType == DeviceType.CAMCORDER
                || this._deviceConnectionMode == DeviceConnectMode.MEMORY_ROM
                || this._deviceConnectionMode == DeviceConnectMode.NO_MEMORY_ROM
                || this._phoneInfoParser.PhoneInfoElements.Count > 0
                || this.PCLinkConnectionMode == ConnectionMode.MMDB))
            {
                Kies.Interface.Device.IDeviceProfile contents_DeviceProfile = this.GetDeviceProfile("Contents");
                if (contents_DeviceProfile == null)
                {
                    throw new DeviceException(DeviceManagementErrorCode.PROFILE_LOAD_FAIL);
                }

                SetContentsProfile(contents_DeviceProfile);

                SetDeviceInfoForNetsync(connection, contents_DeviceProfile);
            }
        }

        /// <summary>
        /// Chooses the profile for a data store by uppercase substring and copies its accessibility
        /// values to the registry. Upgrade models always read ServiceInfo. The order matters:
        /// PHONEBOOK, CALENDAR, SMEMO, MEMO, MESSAGE.
        /// </summary>
        public void CheckAccessibility(string dataStore)
        {
            if (string.IsNullOrEmpty(dataStore) || this._profileAccessor == null)
            {
                return;
            }

            Kies.Interface.Device.IDeviceProfile profile = null;


            DeviceConnection connection = this.GetMainConnection();
            if (connection == null)
                return;

            int deviceID = connection.DeviceConnectionID;


            string strCategory = null;
            if (IsSupportUpgrageModel())
            {
                strCategory = "ServiceInfo";
            }
            else
            {
                strCategory = dataStore;
            }

            if (dataStore.Contains("PHONEBOOK"))
            {
                if (strCategory != "ServiceInfo")
                {
                    strCategory = "Phonebook";
                }
                profile = this._profileAccessor.GetDeviceProfile(strCategory);
                this.CheckAccessibility("Phonebook", profile, deviceID);

                return;
            }
            if (dataStore.Contains("CALENDAR"))
            {
                if (strCategory != "ServiceInfo")
                {
                    strCategory = "Calendar";
                }
                profile = this._profileAccessor.GetDeviceProfile(strCategory);
                this.CheckAccessibility("Calendar", profile, deviceID);
                return;
            }

            // SMEMO is tested before MEMO because "SMEMO" also contains "MEMO"; SMEMO stores are
            // skipped.
            if (dataStore.Contains("SMEMO"))
            {
                return;
            }
            else if (dataStore.Contains("MEMO"))
            {
                if (strCategory != "ServiceInfo")
                {
                    strCategory = "Memo";
                }
                profile = this._profileAccessor.GetDeviceProfile(strCategory);
                if (profile != null)
                {
                    this.CheckAccessibility("Memo", profile, deviceID);
                }
                return;
            }
            if (dataStore.Contains("MESSAGE"))
            {
                if (strCategory != "ServiceInfo")
                {
                    strCategory = "Message";
                }
                profile = this._profileAccessor.GetDeviceProfile(strCategory);
                this.CheckAccessibility("Message", profile, deviceID);
                return;
            }

        }

        /// <summary>
        /// Writes into the registry subkey DeviceDB\&lt;id&gt;\&lt;datastore&gt;, starting from the
        /// profile item named after the data store. Nothing is written when that item is missing.
        /// </summary>
        private void CheckAccessibility(string datastore, IDeviceProfile profile, int deviceID)
        {
            string strKey = string.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}\{1}", deviceID, datastore);
            IProfileItem item = profile.GetProfileItem(datastore);
            if (item == null) return;
            List<string> listName = new List<string>();
            Device.CheckAccessibilityOfChildAndSetRegistry(datastore, profile, strKey, item, listName);
        }

        /// <summary>
        /// Depth-first walk over the child items. A child whose accessibility attribute contains
        /// "all" has its value written (when non-empty) and its own children visited; children
        /// without that mark are skipped with their whole subtree. parentNames acts as the path
        /// stack: a name is pushed on entry and removed on exit.
        /// </summary>
        static private void CheckAccessibilityOfChildAndSetRegistry(string datastore, IDeviceProfile profile, string strKey, IProfileItem item, List<string> parentNames)
        {
            try
            {
                IProfileItem xmlCurNode = item.FirstChild;

                parentNames.Add(item.name);
                for (; xmlCurNode != null; xmlCurNode = xmlCurNode.NextSibling)
                {
                    string path = GetPath(parentNames, xmlCurNode);

                    string strAccessibility = profile.GetAttributeValue(path, "accessibility");
                    if (!string.IsNullOrEmpty(strAccessibility) && strAccessibility.ToLower().Contains("all"))
                    {
                        string strValue = profile.GetPropertyValue(path);
                        if (!string.IsNullOrEmpty(strValue))
                        {
                            string valueName = GetAccessibilityValueNameForRegistry(parentNames, xmlCurNode);
                            Microsoft.Win32.Registry.SetValue(strKey, valueName, strValue, Microsoft.Win32.RegistryValueKind.String);
                        }
                        try
                        {
                            if (xmlCurNode.ChildItemCount > 0)
                                Device.CheckAccessibilityOfChildAndSetRegistry(datastore, profile, strKey, xmlCurNode, parentNames);
                        }
                        catch { }
                    }
                }
                parentNames.Remove(item.name);
            }
            catch (Exception exp)
            {
                OBRARENLogger.Log(exp.Message);
            }
        }

        /// <summary>
        /// Joins the stack and the child with '/'. Example: ["Phonebook","Contact"] and child
        /// "Name" give "Phonebook/Contact/Name".
        /// </summary>
        static private string GetPath(List<string> parentNames, IProfileItem child)
        {
            string strPath = string.Empty;
            foreach (string strParentName in parentNames)
            {
                if (strPath != string.Empty)
                    strPath += "/";
                strPath += strParentName;
            }
            strPath = string.Format(@"{0}/{1}", strPath, child.name);
            return strPath;
        }

        /// <summary>
        /// Builds the registry value name without the root data-store name. Example: ["Phonebook"]
        /// with "Name" gives "Name", and ["Phonebook","Contact"] with "Name" gives "Contact.Name".
        /// </summary>
        static private string GetAccessibilityValueNameForRegistry(List<string> parentNames, IProfileItem child)
        {
            string ret = string.Empty;
            if (parentNames.Count > 1)
            {
                for (int i = 1; i < parentNames.Count; ++i)
                {
                    if (i > 2)
                        ret += ".";

                    ret += parentNames[i];
                }
            }

            if (ret != string.Empty)
                ret += ".";
            ret += child.name;
            return ret;
        }


        /// <summary>
        /// Copies each named ModelDB enum element of the profile's QuickFixes into the registry
        /// under DevModels\&lt;ModelName&gt;; upgrade models read it under Deviceinfo. TargetMarket
        /// is written too, defaulting to "Korea". A failed write is logged and rethrown.
        /// </summary>
        private void SetQuickFixesModelDB(Kies.Interface.Device.IDeviceProfile profile)
        {
            if (profile == null) return;

            string strDevModelPath = @"HKEY_CURRENT_USER\Software\Quavilor\Kies\Connect\DevModels\" + this.ModelName;
            Kies.Interface.Device.EnumInfo enumInfo;
            if (this.IsSupportUpgrageModel())
            {
                enumInfo = profile.GetEnumInfo("Deviceinfo/QuickFixes/ModelDB");
            }
            else
            {
                enumInfo = profile.GetEnumInfo("Device/QuickFixes/ModelDB");
            }


            if (enumInfo != null)
            {
                foreach (Kies.Interface.Device.EnumElement element in enumInfo.elements)
                {
                    if (element.name != null && element.value != null)
                        Microsoft.Win32.Registry.SetValue(strDevModelPath, element.name, element.value);
                }
            }

            string targetMarket;
            try
            {
                targetMarket = profile.GetPropertyValue(0x0000000A);//targetmarket
                if (targetMarket == null)
                    targetMarket = "Korea"; // Default
                Microsoft.Win32.Registry.SetValue(strDevModelPath, "TargetMarket", targetMarket); // for write operation
            }
            catch (Exception e)
            {
                OBRARENLogger.Log("on TargetMarket Writring : " + e.Message);
                throw;
            }
        }

        /// <summary>
        /// Decodes Base64 and then UTF-8 into a string; invalid input returns null instead of
        /// throwing.
        /// </summary>
        private string base64Decode(string data)
        {
            string result = null;
            try
            {
                UTF8Encoding encoding = new UTF8Encoding();
                Decoder utf8Decode = encoding.GetDecoder();
                byte[] todecode_byte = Convert.FromBase64String(data);
                int charCount = utf8Decode.GetCharCount(todecode_byte, 0, todecode_byte.Length);
                char[] decoded_char = new char[charCount];
                utf8Decode.GetChars(todecode_byte, 0, todecode_byte.Length, decoded_char, 0);
                result = new String(decoded_char);
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Reads fixed three-digit decimal groups: "255010" gives bytes 255 and 10. Conversion
        /// stops at the first group that is too short or out of range, keeping the bytes parsed so
        /// far; null input gives an empty array.
        /// </summary>
        private static byte[] string2bytes(string data)
        {
            List<byte> array = new List<byte>();
            try
            {
                for (int i = 0; i < data.Length; i = i + 3)
                {
                    string strByte = data.Substring(i, 3);
                    byte bye = Convert.ToByte(strByte);
                    array.Add(bye);
                }
            }
            catch (Exception)
            {

            }
            return array.ToArray();

        }

        /// <summary>
        /// Builds a WPF image from the bytes, ignoring embedded colour profiles. An empty array
        /// gives null, and decode errors are only traced.
        /// </summary>
        private static BitmapImage ByteToBitmapImage(byte[] bytes)
        {
            BitmapImage result = null;
            try
            {
                if (bytes.Length > 0)
                {
                    result = new BitmapImage();
                    MemoryStream stream = new MemoryStream(bytes);
                    stream.Write(bytes, 0, bytes.Length);
                    stream.Position = 0;
                    result.BeginInit();
                    result.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                    result.StreamSource = stream;
                    result.EndInit();
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("[KIESDM] " + e.Message);
            }
            return result;
        }

        /// <summary>
        /// Decodes the icon only once. Field 0x46 is Base64 text of three-digit decimal byte codes,
        /// used only when field 0x45 names base64; the result is Base64-decoded, split into bytes,
        /// then loaded as an image.
        /// </summary>
        private void SetDevicIconImage()
        {
            if (this.IconImage == null)
            {
                string isDecode = this._deviceProfile.GetPropertyValue(0x00000045);
                string DeviceIcon = this._deviceProfile.GetPropertyValue(0x00000046);
                if (isDecode != null && isDecode.ToLower().Contains("base64") && DeviceIcon != null)
                {
                    byte[] picBytes = string2bytes(this.base64Decode(DeviceIcon));
                    this.IconImage = Device.ByteToBitmapImage(picBytes);
                }
            }
        }

        /// <summary>
        /// Writes the profile's firmware version (field 68) into the main connection's DB when
        /// present, then derives the firmware type.
        /// </summary>
        protected virtual void SetFirmwareInfo()
        {
            string strFirmwareVersion = this._deviceProfile.GetPropertyValue(68); //SoftwareRevisionRequest
            if (strFirmwareVersion != null)
            {
                DeviceConnection connection = this.GetMainConnection();
                if (connection != null)
                {
                    connection.SetDeviceDBProperty("SoftwareRevision", strFirmwareVersion);
                }
            }

            this.SetFirmwareType();
        }

        /// <summary>
        /// The order of tests matters: MITSOBEX is checked before the general OBEX test, because it
        /// also contains OBEX. For it, three operator name fragments give ADKR, otherwise
        /// DevicePlatform or ADGSM. Other OBEX (but not ATOBEX) uses DevicePlatform or Qualcomm, DU
        /// gives Qualcomm_Korea, and WM gives WinCE or, for some model prefixes, WinKR.
        /// </summary>
        private void SetFirmwareType()
        {
            if (this._DCAProgID.ToUpperInvariant().Contains("MITSOBEX"))
            {
                if (this.Operator.ToLower().Contains("skt") || this.Operator.ToLower().Contains("kt") || this.Operator.ToLower().Contains("lgt"))
                {
                    _firmwareType = "ADKR";
                }
                else
                {
                    string value = GetModelDBProperty("DevicePlatform");
                    if (value != null)
                        _firmwareType = value;
                    else
                        _firmwareType = "ADGSM";

                }
            }
            else if (this._DCAProgID.ToUpper().Contains("OBEX") && !this._DCAProgID.ToUpper().Contains("ATOBEX"))
            {
                string value = GetModelDBProperty("DevicePlatform");
                if (value != null)
                    _firmwareType = value;
                else
                    _firmwareType = "Qualcomm";
            }
            else if (this._DCAProgID.ToUpper().Contains("DU"))
            {
                _firmwareType = "Qualcomm_Korea";
            }
            else if (this._DCAProgID.ToUpper().Contains("WM"))
            {
                _firmwareType = "WinCE";
                if (_modelName != null && (_modelName.Substring(0, 3) == "SCH" || _modelName.Substring(0, 3) == "SPH" || _modelName.Substring(0, 2) == "SH" && _modelName.Substring(3, 1) == "-"))
                {
                    _firmwareType = "WinKR";
                }
            }
            else
            {
                string value = GetModelDBProperty("DevicePlatform");
                if (value != null)
                    _firmwareType = value;
            }
        }

        /// <summary>
        /// Fills PID, VID, display name, LCD size, target market, platform, operator, pattern-lock
        /// and drive flags from the device profile. It then runs the two-phone, firmware and icon
        /// steps. Any exception skips the rest of these steps, but SetConnectionInfo still runs
        /// afterwards.
        /// </summary>
        public virtual void SetDeviceInfo()
        {
            if (this._deviceProfile == null) return;

            try
            {
                this._PID = this._deviceProfile.GetPropertyValue(8);
                this._VID = this._deviceProfile.GetPropertyValue(9);

                bool isUserDisplayNameSetted = false;
                string strDisplayName = string.Empty;


                // A UserDisplayName in the PC-link DB wins. Otherwise profile field 0 is used and
                // also written back as DisplayName, so later SetProperties calls find it.
                IDeviceConnection tCon = (IDeviceConnection)this.GetPCLinkConnection();
                if (tCon != null)
                {
                    strDisplayName = tCon.GetDeviceDBProperty("UserDisplayName");

                    if (!string.IsNullOrEmpty(strDisplayName))
                    {
                        isUserDisplayNameSetted = true;
                        this._displayName = strDisplayName;
                    }
                }
                if (!isUserDisplayNameSetted)
                {
                    strDisplayName = this._deviceProfile.GetPropertyValue(0);
                    if (!string.IsNullOrEmpty(strDisplayName))
                    {
                        this._displayName = strDisplayName;
                        if (tCon != null)
                        {
                            tCon.SetDeviceDBProperty("DisplayName", this._displayName);
                        }
                    }
                }

                string strLcdWidth = this._deviceProfile.GetPropertyValue(0x0000000C);
                string strLcdHeight = this._deviceProfile.GetPropertyValue(0x0000000D);

                // Either value missing gives 320x240; an unparsable one falls back alone. Example:
                // "480" and "abc" give 480x240.
                if (!string.IsNullOrEmpty(strLcdWidth) && !string.IsNullOrEmpty(strLcdHeight))
                {
                    if (!int.TryParse(strLcdWidth, out this._lcdWidth))
                        this._lcdWidth = 320;

                    if (!int.TryParse(strLcdHeight, out this._lcdHeight))
                        this._lcdHeight = 240;
                }
                else
                {
                    this._lcdWidth = 320;
                    this._lcdHeight = 240;
                }

                this._targetMarket = this._deviceProfile.GetPropertyValue(0x0000000A);//targetmarket
                if (this._targetMarket == null)
                    this._targetMarket = "KOREA"; // Default


                this._platform = this._deviceProfile.GetPropertyValue(5);
                string tempOperator = this._deviceProfile.GetPropertyValue(7);

                string baseModel;
                baseModel = this.GetDBProperty("BaseModel");
                // A missing operator field gives an empty operator, except that a BaseModel or
                // ModelName containing one fixed model code gets a fixed operator value.
                if (tempOperator == null)
                {
                    this._operator = string.Empty;
                    if (baseModel.Contains("SM-B510S"))
                    {
                        _operator = "S1";
                    }
                    if (ModelName.Contains("SM-B510S"))
                    {
                        _operator = "S1";
                    }
                }
                else
                {
                    this._operator = tempOperator;
                }

                this._isSupportPatternLock = this._deviceProfile.GetPropertyValueBoolean(0x00000047, false);

                string strSupportVideoConvCheck = this._deviceProfile.GetPropertyValue(0x0000004A);
                if (!string.IsNullOrEmpty(strSupportVideoConvCheck) && strSupportVideoConvCheck.ToLower().Contains("true")
                    && string.IsNullOrEmpty(GetDBProperty("BaseModel"))
                    )
                {
                    this._IsNeedEnableDrive = true;
                }
                else
                    this._IsNeedEnableDrive = false;

                this.SetTwoPhoneInfo();
                this.SetFirmwareInfo();
                this.SetDevicIconImage();
            }
            catch (Exception)
            {
                //Ignore error
            }

            this.SetConnectionInfo();
        }

        /// <summary>
        /// Profile values here replace the two-phone flags that SetProperties read from the DB. The
        /// mode changes only when the text contains "home" or "business".
        /// </summary>
        private void SetTwoPhoneInfo()
        {
            this._twoPhoneService = this._deviceProfile.GetPropertyValueBoolean(0x00000015, false);
            this._twoPhoneSupport = this._deviceProfile.GetPropertyValueBoolean(0x00000013, false);

            string strPhoneMode = this._deviceProfile.GetPropertyValue(0x00000014);

            if (!string.IsNullOrEmpty(strPhoneMode) && strPhoneMode.ToLower().Contains("home"))
                this._currentTwoPhoneMode = Kies.Interface.Device.TwoPhoneMode.HOME;
            else if (!string.IsNullOrEmpty(strPhoneMode) && strPhoneMode.ToLower().Contains("business"))
                this._currentTwoPhoneMode = Kies.Interface.Device.TwoPhoneMode.BUSINESS;
        }

        /// <summary>
        /// Gives every connection its browse flag from the loaded profile; volume info is set for
        /// every device type except MmdaDevice.
        /// </summary>
        private void SetConnectionInfo()
        {
            foreach (IDeviceConnectionInfo info in this._deviceConnectionList)
            {
                DeviceConnection connection = (DeviceConnection)info;
                connection.SetCanbeBrowsed(this._profileAccessor, this._deviceProfile);

                if (!(this is MmdaDevice))
                {
                    connection.SetVolumeInfo();
                }
            }
        }

        /// <summary>
        /// Order matters: SetVideoInfo fills VideoInfo.transferType before the MMDA branch writes
        /// it as ConvExt. The MMDA branch also stores the free size, the default MP4 resolution (in
        /// the registry subkey Default) and the JPG size table.
        /// </summary>
        public void SetContentsProfile(Kies.Interface.Device.IDeviceProfile profile)
        {
            if (profile == null) return;

            this.SetDefaultFolder(profile);

            this.SetMusicInfo(profile);
            this.SetPhotoInfo(profile);
            this.SetVideoInfo(profile);
            this.SetETCInfo(profile);
            DeviceConnection connection = this.GetMainConnection();
            if (PCLinkConnectionMode == ConnectionMode.MMDA)
            {
                string mmda_freesize = profile.GetPropertyValue(0x00120003);
                int.TryParse(mmda_freesize, out this._mmdaFreeSize);
                string strDeviceKey = string.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}\Default", connection.DeviceConnectionID);          
                string sPath = string.Format(profile.ConvProfilePath(0x00030025), "MP4");
                string mmda_default_resolution = profile.GetPropertyValue(sPath);
                if (!string.IsNullOrEmpty(mmda_default_resolution))
                {
                    Microsoft.Win32.Registry.SetValue(strDeviceKey, "VideoRes", mmda_default_resolution);
                    this._VideoInfo.sizeTable = mmda_default_resolution;
                }

                if (!string.IsNullOrEmpty(this.VideoInfo.transferType))
                    Microsoft.Win32.Registry.SetValue(strDeviceKey, "ConvExt", this.VideoInfo.transferType);

                sPath = string.Format(profile.ConvProfilePath(0x00010018), "JPG");
                string mmda_lcdinfos = profile.GetPropertyValue(sPath);
                if (!string.IsNullOrEmpty(mmda_lcdinfos))
                {
                    this._PhotoInfo.sizeTable = mmda_lcdinfos;
                }
            }

            // When the playlist field mentions Base64, every connection of the main connection's
            // parent gets Base64Encode "T". This needs a main connection and runs under that
            // list's lock.
            string strPlayListSupport = string.Format(profile.ConvProfilePath(0x00020022), "PlayList");
            string strTemp = null;
            if (strPlayListSupport != null)
            {
                strTemp = profile.GetPropertyValue(strPlayListSupport);
            }


            lock (connection.Parent.DeviceConnectionList)
            {
                foreach (IDeviceConnection additionalDeviceConnection in connection.Parent.DeviceConnectionList)
                {
                    if (!string.IsNullOrEmpty(strTemp) && strTemp.Contains("Base64"))
                    {
                        additionalDeviceConnection.SetDeviceDBProperty("Base64Encode", "T");
                    }
                }
            }
        }

        /// <summary>
        /// Sets the DRM support string and the subscription flag: true when the netsync monthly
        /// field reads true or when phone-info data exists. A profile naming AT commands in field
        /// 393230 (0x0006000E) makes the real serial number the UID.
        /// </summary>
        private void SetETCInfo(Kies.Interface.Device.IDeviceProfile profile)
        {
            string strDRMSupport = profile.GetPropertyValue(0x00060001);
            if (!string.IsNullOrEmpty(strDRMSupport))
            {
                this._devFileSystemInfo.SupportDRMs = strDRMSupport;
            }
            string strPath = this._pa.GetProfileConstant(profile, 0x0006000C);
            if (strPath != null)
            {
                strDRMSupport = profile.GetPropertyValue(string.Format(strPath, "NETSYNC"));
                if ((!string.IsNullOrEmpty(strDRMSupport) && strDRMSupport.ToUpper().Contains("TRUE")) || this._phoneInfoParser.PhoneInfoElements.Count > 0)
                    this._devFileSystemInfo.IsSupportSubcription = true;
                else
                    this._devFileSystemInfo.IsSupportSubcription = false;
            }

            strDRMSupport = profile.GetPropertyValue(393230);
            if (!string.IsNullOrEmpty(strDRMSupport) && strDRMSupport.ToUpper().Equals("ATCOMMAND"))
            {
                this._UID = this._realSerialNumber;
            }

        }

        /// <summary>
        /// Decides ForceConvertLCD. Mmda devices never convert. Otherwise a stored "true" converts,
        /// and any other stored value does not. With no stored value, the first UMS, MTP/MMDB or
        /// MAIN connection in list order decides and "false" is persisted. Other combinations leave
        /// the flag unchanged.
        /// </summary>
        private void SetPhotoInfo(Kies.Interface.Device.IDeviceProfile profile)
        {

            if (this is MmdaDevice || this is MmdaCompositeDevice)
            {
                this._PhotoInfo.ForceConvertLCD = false;
            }
            else
            {
                DeviceConnection connection = this.GetMainConnection();
                if (connection != null)
                {
                    string runtimeResult = connection.GetDeviceDBProperty("ForceConvertImage");
                    if (!string.IsNullOrEmpty(runtimeResult) && runtimeResult == "true")
                    {

                        this._PhotoInfo.ForceConvertLCD = true;
                    }
                    else if (string.IsNullOrEmpty(runtimeResult))
                    {
                        var hasUMS = false;
                        var hasMTP = false;
                        var hasMMC = false;
                        foreach (IDeviceConnection connectionTmp in this.DeviceConnectionList)
                        {
                            if (connectionTmp.ConnectionMode == ConnectionMode.UMS)
                            {
                                hasUMS = true;
                                break;
                            }
                            else if (connectionTmp.ConnectionMode == ConnectionMode.MTP || connectionTmp.ConnectionMode == ConnectionMode.MMDB)
                            {
                                hasMTP = true;
                                break;
                            }
                            else if (connectionTmp.ConnectionMode == ConnectionMode.MAIN)
                            {
                                hasMMC = true; break;
                            }
                        }
                        if (hasUMS)
                        {
                            this._PhotoInfo.ForceConvertLCD = false;
                            connection.SetDeviceDBProperty("ForceConvertImage", "false");
                        }
                        else
                        {
                            if (hasMTP || hasMMC || this.DeviceConnectionMode == DeviceConnectMode.MEMORY_ROM || this.DeviceConnectionMode == DeviceConnectMode.NO_MEMORY_ROM)
                            {
                                this._PhotoInfo.ForceConvertLCD = false;
                                connection.SetDeviceDBProperty("ForceConvertImage", "false");
                            }
                        }
                    }
                    else
                        this._PhotoInfo.ForceConvertLCD = false;
                }
                else
                    this._PhotoInfo.ForceConvertLCD = false;
            }
            // DisablePhotoTranscoding gives "preserve", but a profile transfer option read next
            // replaces it. sizeignore is checked before allignore.
            string str = GetModelDBProperty("DisablePhotoTranscoding");
            if (str != null && str != "" && str.ToLower().Contains("true"))
            {
                this._PhotoInfo.photoTrasferOption = "preserve";
            }
            else
            {
                this._PhotoInfo.photoTrasferOption = String.Empty;
            }

            str = String.Empty;
            str = profile.GetPropertyValue(0x0001000A);
            if (!string.IsNullOrEmpty(str))
            {
                this._PhotoInfo.photoTrasferOption = str;
                string strPhotoID = (string)str;
                if (strPhotoID.ToLowerInvariant().Contains("sizeignore"))
                    this._PhotoInfo.SizeIgnore = true;
                else if (strPhotoID.ToLowerInvariant().Contains("allignore"))
                    this._PhotoInfo.isAllIgnore = true;
            }

            this._PhotoInfo.transferType = (string)(profile.GetPropertyValue(0x00010007));

            // Each child of the photo format list that has fields becomes one PhotoFormatInfo with
            // maximum file size, width and height. Unparsable numbers leave the field at its
            // default, and an entry is skipped when the list already Contains an equal one.
            IProfileItem item = profile.GetProfileItem(0x00010014);
            if (item == null)
                return;
            for (item = item.FirstChild; item != null; item = item.NextSibling)
            {
                if (item.FirstChild == null)
                {
                    continue;
                }
                IProfileItem fieldItem = item.FirstChild;
                PhotoFormatInfo info = new PhotoFormatInfo();
                while (fieldItem != null)
                {
                    info.formatType = item.name;
                    string propertyPath = string.Format("{0}/{1}/{2}", profile.ConvProfilePath(0x00010014), item.name, fieldItem.name);
                    if (fieldItem.name.ToLowerInvariant().Contains("maxfilesize"))
                    {
                        str = profile.GetPropertyValue(propertyPath);
                        if (!string.IsNullOrEmpty(str))
                        {
                            ulong.TryParse(str, out info.maxFileSize);
                        }
                    }
                    else if (fieldItem.name.ToLowerInvariant().Contains("maxwidth"))
                    {
                        str = profile.GetPropertyValue(propertyPath);
                        if (!string.IsNullOrEmpty(str))
                        {
                            int.TryParse(str, out info.width);
                        }
                    }
                    else if (fieldItem.name.ToLowerInvariant().Contains("maxheight"))
                    {
                        str = profile.GetPropertyValue(propertyPath);
                        if (!string.IsNullOrEmpty(str))
                        {
                            int.TryParse(str, out info.height);
                        }
                    }
                    fieldItem = fieldItem.NextSibling;
                }
                if (!this._PhotoInfo.FormatInfos.Contains(info))
                {
                    this._PhotoInfo.FormatInfos.Add(info);
                }
            }
        }

        /// <summary>
        /// Sets the rich-info flag and transfer type. With NOTSUPPORTDRM in phone info, only an MP3
        /// entry is added, without a duplicate check. Otherwise each profile format that has fields
        /// gets maximum file size, bitrate and sampling rate.
        /// </summary>
        private void SetMusicInfo(Kies.Interface.Device.IDeviceProfile profile)
        {
            string strTemp = profile.GetPropertyValue(0x0002000A);
            if (!string.IsNullOrEmpty(strTemp) && strTemp.ToLower().Contains("true"))
            {
                this._MusicInfo.isRichInfo = true;
            }
            else
            {
                this._MusicInfo.isRichInfo = false;
            }

            this._MusicInfo.transferType = profile.GetPropertyValue(0x00020009);

            DeviceConnection connection = this.GetMainConnection();
            var item = ((Kies.Common.DeviceServiceLib.Interface.DeviceManagement.IDevice)connection.Parent).PhoneInfoHelper.PhoneInfoElements.Find(x => x.ElementName.ToUpperInvariant().Contains("NOTSUPPORTDRM"));
            if (item != null)
            {
                // If not supported, just support only 'mp3'

                MusicFormatInfo supportMusicFormat = new MusicFormatInfo();
                supportMusicFormat.formatType = "MP3";
                this._MusicInfo.FormatInfos.Add(supportMusicFormat);
            }
            else
            {
                // supported
                IProfileItem formatItem = profile.GetProfileItem(0x0002000F);
                if (formatItem == null)
                    return;
                for (formatItem = formatItem.FirstChild; formatItem != null; formatItem = formatItem.NextSibling)
                {
                    string path = string.Format("{0}/{1}", profile.ConvProfilePath(0x0002000F), formatItem.name);
                    IProfileItem fieldItem = formatItem.FirstChild;
                    if (fieldItem != null)
                    {
                        MusicFormatInfo info = new MusicFormatInfo();
                        info.formatType = formatItem.name;
                        for (fieldItem = formatItem.FirstChild; fieldItem != null; fieldItem = fieldItem.NextSibling)
                        {
                            string propertyPath = string.Format("{0}/{1}", path, fieldItem.name);
                            if (fieldItem.name.ToLowerInvariant().Contains("maxfilesize"))
                            {
                                strTemp = profile.GetPropertyValue(propertyPath);
                                if (!string.IsNullOrEmpty(strTemp))
                                {
                                    ulong.TryParse(strTemp, out info.maxFileSize);
                                }
                            }
                            else if (fieldItem.name.ToLowerInvariant().Contains("maxbitrate"))
                            {
                                strTemp = profile.GetPropertyValue(propertyPath);
                                if (!string.IsNullOrEmpty(strTemp))
                                {
                                    int.TryParse(strTemp, out info.maxBitrate);
                                }
                            }
                            else if (fieldItem.name.ToLowerInvariant().Contains("maxsamplingrate"))
                            {
                                strTemp = profile.GetPropertyValue(propertyPath);
                                if (!string.IsNullOrEmpty(strTemp))
                                {
                                    int.TryParse(strTemp, out info.maxSamplingRate);
                                }
                            }
                        }
                        if (!this._MusicInfo.FormatInfos.Contains(info))
                            this._MusicInfo.FormatInfos.Add(info);
                    }
                }
            }
        }

        /// <summary>
        /// One VideoCodecInfo per enum element, with limits read from Codec:&lt;name&gt;/... paths.
        /// int.Parse throws on a non-numeric value, so the caller's try/catch handles bad data.
        /// </summary>
        public List<VideoCodecInfo> GetSupportVideoCodecs(string itemPath, Kies.Interface.Device.IDeviceProfile profile)
        {
            List<VideoCodecInfo> info = new List<VideoCodecInfo>();
            Kies.Interface.Device.EnumInfo ksdVideoCodecs = profile.GetEnumInfo(itemPath);
            if (ksdVideoCodecs != null)
            {
                foreach (Kies.Interface.Device.EnumElement ksd in ksdVideoCodecs.elements)
                {
                    VideoCodecInfo codecInfo = new VideoCodecInfo();
                    codecInfo.videoCodec = ksd.value;
                    string strTemp = string.Empty;
                    strTemp = profile.GetPropertyValue(string.Format("{0}/Codec:{1}/AudioRestriction", itemPath, ksd.name));
                    if (!string.IsNullOrEmpty(strTemp))
                    {
                        codecInfo.restrictedAudio = strTemp;
                    }

                    strTemp = string.Empty;
                    strTemp = profile.GetPropertyValue(string.Format("{0}/Codec:{1}/MaxWidth", itemPath, ksd.name));
                    if (!string.IsNullOrEmpty(strTemp))
                    {
                        codecInfo.width = int.Parse(strTemp);
                    }

                    strTemp = string.Empty;
                    strTemp = profile.GetPropertyValue(string.Format("{0}/Codec:{1}/MaxHeight", itemPath, ksd.name));
                    if (!string.IsNullOrEmpty(strTemp))
                    {
                        codecInfo.height = int.Parse(strTemp);
                    }

                    strTemp = string.Empty;
                    strTemp = profile.GetPropertyValue(string.Format("{0}/Codec:{1}/MaxFrameRate", itemPath, ksd.name));
                    if (!string.IsNullOrEmpty(strTemp))
                    {
                        codecInfo.framerates = int.Parse(strTemp);
                    }

                    strTemp = string.Empty;
                    strTemp = profile.GetPropertyValue(string.Format("{0}/Codec:{1}/MaxBitrate", itemPath, ksd.name));
                    if (!string.IsNullOrEmpty(strTemp))
                    {
                        codecInfo.bitrates = int.Parse(strTemp);
                    }

                    info.Add(codecInfo);
                }
            }
            return info;
        }
        /// <summary>
        /// Like the video version, except that MaxChannel also accepts decimals, truncated: "5.1"
        /// fails int parsing, then double parsing gives 5.1, stored as 5.
        /// </summary>
        public List<AudioCodecInfo> GetSupportAudioCodecs(string itemPath, Kies.Interface.Device.IDeviceProfile profile)
        {
            List<AudioCodecInfo> info = new List<AudioCodecInfo>();
            Kies.Interface.Device.EnumInfo ksdAudioCodecs = profile.GetEnumInfo(itemPath);
            if (ksdAudioCodecs != null)
            {
                foreach (Kies.Interface.Device.EnumElement ksd in ksdAudioCodecs.elements)
                {
                    AudioCodecInfo codecInfo = new AudioCodecInfo();
                    codecInfo.audioCodec = ksd.value;
                    string strTemp = string.Empty;
                    strTemp = profile.GetPropertyValue(string.Format("{0}/Codec:{1}/MaxSamplingRate", itemPath, ksd.name));
                    if (!string.IsNullOrEmpty(strTemp))
                    {
                        codecInfo.samplingrates = int.Parse(strTemp);
                    }

                    strTemp = string.Empty;
                    strTemp = profile.GetPropertyValue(string.Format("{0}/Codec:{1}/MaxBitrate", itemPath, ksd.name));
                    if (!string.IsNullOrEmpty(strTemp))
                    {
                        codecInfo.bitrates = int.Parse(strTemp);
                    }

                    strTemp = string.Empty;
                    strTemp = profile.GetPropertyValue(string.Format("{0}/Codec:{1}/MaxChannel", itemPath, ksd.name));
                    if (!string.IsNullOrEmpty(strTemp))
                    {
                        bool isSuccess = int.TryParse(strTemp, out codecInfo.channels);
                        if (isSuccess == false)
                        {
                            double doublechannel = 0;
                            double.TryParse(strTemp, out doublechannel);
                            codecInfo.channels = (int)doublechannel;
                        }
                    }

                    info.Add(codecInfo);
                }
            }
            return info;
        }

        /// <summary>
        /// Resets and sets the transfer options from field 0x30008, checked in the order force,
        /// allignore, disable, sizeignore. It then decides force conversion, reads format limits
        /// and codecs, and finally applies the model DB's transcoding overrides.
        /// </summary>
        private void SetVideoInfo(Kies.Interface.Device.IDeviceProfile profile)
        {
            string strTemp;
            strTemp = profile.GetPropertyValue(0x00030009);
            if (!string.IsNullOrEmpty(strTemp) && strTemp.ToLower().Contains("true"))
            {
                this._VideoInfo.isRichInfo = true;
            }
            else
            {
                this._VideoInfo.isRichInfo = false;
            }


            strTemp = profile.GetPropertyValue(0x00030008);
            this._VideoInfo.isForceConvert = false;
            this._VideoInfo.isAllIgnore = false;
            this._VideoInfo.isDisable = false;
            this._VideoInfo.isSizeIgnore = false;
            this._VideoInfo.videoTrasferOption = String.Empty;
            if (!string.IsNullOrEmpty(strTemp))
            {
                this._VideoInfo.videoTrasferOption = strTemp;
                if (strTemp.ToLower().Contains("force"))
                {
                    this._VideoInfo.isForceConvert = true;
                }
                else if (strTemp.ToLowerInvariant().Contains("allignore"))
                    this._VideoInfo.isAllIgnore = true;
                else if (strTemp.ToLowerInvariant().Contains("disable"))
                    this._VideoInfo.isDisable = true;
                else if (strTemp.ToLowerInvariant().Contains("sizeignore"))
                    this._VideoInfo.isSizeIgnore = true;
            }

            // Mmda devices and PMP devices without a MAIN connection always convert. Otherwise the
            // decision mirrors SetPhotoInfo, except that MTP, MAIN or ROM modes persist and use
            // "true".
            if (this is MmdaDevice || this is MmdaCompositeDevice || (this._deviceType == DeviceType.PMP && this.GetModemConnection() == null))
            {
                this._VideoInfo.isForceConvert = true;
            }
            else
            {
                DeviceConnection connection = this.GetMainConnection();
                if (connection != null)
                {
                    string runtimeResult = connection.GetDeviceDBProperty("ForceConvertMovie");
                    if (!string.IsNullOrEmpty(runtimeResult) && runtimeResult == "true")
                    {

                        this._VideoInfo.isForceConvert = true;
                    }
                    else if (string.IsNullOrEmpty(runtimeResult))
                    {
                        bool hasUMS = false;
                        bool hasMTP = false;
                        bool hasMMC = false;
                        foreach (IDeviceConnection connectionTmp in this.DeviceConnectionList)
                        {
                            if (connectionTmp.ConnectionMode == ConnectionMode.UMS)
                            {
                                hasUMS = true;
                                break;
                            }
                            else if (connectionTmp.ConnectionMode == ConnectionMode.MTP || connectionTmp.ConnectionMode == ConnectionMode.MMDB)
                            {
                                hasMTP = true;
                                break;
                            }
                            else if (connectionTmp.ConnectionMode == ConnectionMode.MAIN)
                            {
                                hasMMC = true; break;
                            }
                        }

                        if (hasUMS == true)
                        {
                            this._VideoInfo.isForceConvert = false;
                            connection.SetDeviceDBProperty("ForceConvertMovie", "false");
                        }
                        else
                        {
                            if (hasMTP || hasMMC || this.DeviceConnectionMode == DeviceConnectMode.MEMORY_ROM || this.DeviceConnectionMode == DeviceConnectMode.NO_MEMORY_ROM)
                            {
                                this._VideoInfo.isForceConvert = true;
                                connection.SetDeviceDBProperty("ForceConvertMovie", "true");
                            }
                        }
                    }
                    else
                        this._VideoInfo.isForceConvert = false;
                }
                else
                    this._VideoInfo.isForceConvert = false;
            }

            this._VideoInfo.transferType = profile.GetPropertyValue(0x00030007);

            string strPhoneInfoFileType = strTemp;

            // With phone info, the [Mpeg] FileFormat list is reduced to the text inside the
            // parentheses. "3GP(3gp),MP4(mp4)" gives "3gp,mp4"; entries without '(' are dropped.
            if (this.PhoneInfoHelper.PhoneInfoElements.Count > 0)
            {
                strPhoneInfoFileType = this.PhoneInfoHelper.GetProperty("[Mpeg]", "FileFormat");
                string[] arFileFormats = strPhoneInfoFileType.Split(',');
                strPhoneInfoFileType = "";
                foreach (string strFileFormat in arFileFormats)
                {
                    int nStart = strFileFormat.IndexOf('(') + 1;
                    int nEnd = strFileFormat.IndexOf(')');
                    if (nStart != 0 && nEnd != 0)
                        strPhoneInfoFileType = strPhoneInfoFileType + strFileFormat.Substring(nStart, nEnd - nStart) + ",";
                }
                strPhoneInfoFileType = strPhoneInfoFileType.TrimEnd(',');
            }
            {
                IProfileItem item = profile.GetProfileItem(0x00030019);
                if (item != null)
                {
                    for (item = item.FirstChild; item != null; item = item.NextSibling)
                    {
                        string path = string.Format("{0}/{1}", profile.ConvProfilePath(0x00030019), item.name);
                        IProfileItem fieldItem = item.FirstChild;
                        if (fieldItem != null)
                        {
                            VideoFormatInfo formatInfo = new VideoFormatInfo();
                            // With phone info, every format entry takes the whole joined list as
                            // its format type instead of its own item name.
                            if (this.PhoneInfoHelper.PhoneInfoElements.Count > 0 && !String.IsNullOrEmpty(strPhoneInfoFileType))
                            {
                                formatInfo.formatType = strPhoneInfoFileType;
                            }
                            else
                            {
                                formatInfo.formatType = item.name;
                            }
                            for (; fieldItem != null; fieldItem = fieldItem.NextSibling)
                            {
                                string propertyPath = string.Format("{0}/{1}", path, fieldItem.name);
                                if (fieldItem.name.ToLowerInvariant().Contains("maxfilesize"))
                                {
                                    strTemp = profile.GetPropertyValue(propertyPath);
                                    if (!string.IsNullOrEmpty(strTemp))
                                    {
                                        ulong.TryParse(strTemp, out formatInfo.maxFileSize);
                                    }
                                }
                                // A non-numeric codec value makes int.Parse throw inside
                                // GetSupport*Codecs, which drops the remaining sub-items of that
                                // field but keeps the format entry.
                                try
                                {
                                    if (fieldItem.FirstChild != null)
                                    {
                                        for (IProfileItem subFieldItem = fieldItem.FirstChild; subFieldItem != null; subFieldItem = subFieldItem.NextSibling)
                                        {
                                            propertyPath = string.Format("{0}/{1}/{2}", path, fieldItem.name, subFieldItem.name);
                                            if (fieldItem.name.ToLowerInvariant().Contains("audio"))
                                            {
                                                if (subFieldItem.name.ToLower().Contains("maxchannel"))
                                                {
                                                    strTemp = profile.GetPropertyValue(propertyPath);
                                                    if (!string.IsNullOrEmpty(strTemp))
                                                    {
                                                        int.TryParse(strTemp, out formatInfo.maxChannel);
                                                    }
                                                }
                                                else if (subFieldItem.name.ToLowerInvariant().Contains("maxbitrate"))
                                                {
                                                    strTemp = profile.GetPropertyValue(propertyPath);
                                                    if (!string.IsNullOrEmpty(strTemp))
                                                    {
                                                        int.TryParse(strTemp, out formatInfo.maxAudioBitrate);
                                                    }
                                                }
                                                else if (subFieldItem.name.ToLowerInvariant().Contains("maxsamplingrate"))
                                                {
                                                    strTemp = profile.GetPropertyValue(propertyPath);
                                                    if (!string.IsNullOrEmpty(strTemp))
                                                    {
                                                        int.TryParse(strTemp, out formatInfo.maxSamplingRate);
                                                    }
                                                }
                                                else if (subFieldItem.name.ToLower().Contains("codecs"))
                                                {
                                                    formatInfo.audioCodecInfos = this.GetSupportAudioCodecs(propertyPath, profile);
                                                }
                                            }
                                            else if (fieldItem.name.ToLowerInvariant().Contains("video"))
                                            {
                                                if (subFieldItem.name.ToLowerInvariant().Contains("maxwidth"))
                                                {
                                                    strTemp = profile.GetPropertyValue(propertyPath);
                                                    if (!string.IsNullOrEmpty(strTemp))
                                                    {
                                                        int.TryParse(strTemp, out formatInfo.maxWidth);
                                                    }
                                                }
                                                else if (subFieldItem.name.ToLowerInvariant().Contains("maxheight"))
                                                {
                                                    strTemp = profile.GetPropertyValue(propertyPath);
                                                    if (!string.IsNullOrEmpty(strTemp))
                                                    {
                                                        int.TryParse(strTemp, out formatInfo.maxHeight);
                                                    }
                                                }
                                                else if (subFieldItem.name.ToLower().Contains("maxframerate"))
                                                {
                                                    strTemp = profile.GetPropertyValue(propertyPath);
                                                    if (!string.IsNullOrEmpty(strTemp))
                                                    {
                                                        int.TryParse(strTemp, out formatInfo.maxFrameRate);
                                                    }
                                                }
                                                else if (subFieldItem.name.ToLowerInvariant().Contains("maxbitrate"))
                                                {
                                                    strTemp = profile.GetPropertyValue(propertyPath);
                                                    if (!string.IsNullOrEmpty(strTemp))
                                                    {
                                                        int.TryParse(strTemp, out formatInfo.maxVideoBitrate);
                                                    }
                                                }
                                                else if (subFieldItem.name.ToLower().Contains("codecs"))
                                                {
                                                    formatInfo.videoCodecInfos = this.GetSupportVideoCodecs(propertyPath, profile);
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                            if (!this._VideoInfo.FormatInfos.Contains(formatInfo))
                            {
                                this._VideoInfo.FormatInfos.Add(formatInfo);
                            }
                            // In MMDA PC-link mode only the first format that has fields is kept.
                            if (this.PCLinkConnectionMode == ConnectionMode.MMDA) // MMDA case only needs one format for mp4, default
                                break;
                        }
                    }
                }
            }

            // DisableTranscoding forces "preserve" unless the option is "auto" and the first
            // format has video codecs. Example: "auto" with two codecs on the first format keeps
            // "auto".
            strPhoneInfoFileType = GetModelDBProperty("DisableTranscoding");
            if (strPhoneInfoFileType != null && strPhoneInfoFileType != "" && strPhoneInfoFileType.ToLower().Contains("true"))
            {
                if (string.IsNullOrEmpty(_VideoInfo.videoTrasferOption) ||
                    _VideoInfo.videoTrasferOption.ToLower() != "auto" ||
                    (_VideoInfo.videoTrasferOption.ToLower() == "auto" &&
                    _VideoInfo.FormatInfos.Count > 0 && (_VideoInfo.FormatInfos[0].videoCodecInfos == null || _VideoInfo.FormatInfos[0].videoCodecInfos.Count == 0)))
                {
                    this._VideoInfo.videoTrasferOption = "preserve";
                }
            }
            // ForceDisableTranscoding applies after the check above and forces "preserve" in every
            // case.
            strPhoneInfoFileType = GetModelDBProperty("ForceDisableTranscoding");
            if (!string.IsNullOrEmpty(strPhoneInfoFileType) && strPhoneInfoFileType.ToLower().Contains("true"))
            {
                this._VideoInfo.videoTrasferOption = "preserve";
            }
        }

        /// <summary>
        /// Music folders are skipped only for phone-info devices whose operator starts with one
        /// fixed prefix. Playlist and ALL folders read only an internal path. Phone-info devices
        /// also get melody and image file-system entries.
        /// </summary>
        private void SetDefaultFolder(Kies.Interface.Device.IDeviceProfile profile)
        {
            if (string.IsNullOrEmpty(Operator) || !Operator.ToUpper().StartsWith("SKT") || this.PhoneInfoHelper.PhoneInfoElements.Count == 0)
            {
                this.GetFolderfromMemoryType(profile, 0x00020001, EMediaType.MUSIC, true);
            }
            this.GetFolderfromMemoryType(profile, 0x00010000, EMediaType.PHOTO, true);
            this.GetFolderfromMemoryType(profile, 0x00030001, EMediaType.VIDEO, true);
            this.GetFolderfromMemoryType(profile, 0x00040003, EMediaType.PLAYLISTS, false);
            this.GetFolderfromMemoryType(profile, 0x00180000, EMediaType.UPDATEPACKAGE, true);
            this.GetFolderfromMemoryType(profile, 0x00020003, EMediaType.ALL, false);

            if (this.PhoneInfoHelper.PhoneInfoElements.Count > 0)
            {
                this.GetPhoneFileSystemRigths(profile, 0x00120000, "MELODY");
                this.GetPhoneFileSystemRigths(profile, 0x00120000, "IMAGE");
            }
        }

        /// <summary>
        /// For 0x120000 the item type is appended to the base path. Each enum element fills one
        /// field of a PhoneFileSystem, with the three directory flags on unless set to "no" or
        /// "false". A default folder is added only when a path was found; its media type is set
        /// only for MELODY and IMAGE.
        /// </summary>
        public void GetPhoneFileSystemRigths(Kies.Interface.Device.IDeviceProfile profile, int ePath, string itemType)
        {
            string path = profile.ConvProfilePath(ePath);

            if (ePath == 0x00120000)
                path += itemType;

            Kies.Interface.Device.IProfileItem item = profile.GetProfileItem(path);
            if (item == null)
            {
                return;
            }
            IProfileItem firstChild = item.FirstChild;
            Kies.Interface.Device.EnumInfo enumInfo = profile.GetEnumInfo(path);
            PhoneFileSystem info = new PhoneFileSystem();
            info.Name = itemType;
            foreach (Kies.Interface.Device.EnumElement element in enumInfo.elements)
            {
                string strTemp = null;
                strTemp = profile.GetPropertyValue(string.Format("{0}/FileSystem", path), element.name);
                if (element.name == "Path" || element.name == "MelodyFilePath" || element.name == "ImageFilePath")
                {
                    info.Path = strTemp;
                }
                else if (element.name == "RW_Mode")
                {
                    info.RWMode = strTemp;
                }
                else if (element.name == "SUB_RW_MODE")
                {
                    info.Sub_RWMode = strTemp;
                }
                else if (element.name == "UseMakeDir")
                {
                    info.isUseMakeDir = true;
                    if (strTemp != null && (strTemp.ToLower() == "no" || strTemp.ToLower() == "false"))
                    {
                        info.isUseMakeDir = false;
                    }
                }
                else if (element.name == "SUB_Make_Dir")
                {
                    info.isSubMakeDir = true;
                    if (strTemp != null && (strTemp.ToLower() == "no" || strTemp.ToLower() == "false"))
                    {
                        info.isSubMakeDir = false;
                    }
                }
                else if (element.name == "SUB_SUB_DIR")
                {
                    info.isSubSubDir = true;
                    if (strTemp != null && (strTemp.ToLower() == "no" || strTemp.ToLower() == "false"))
                    {
                        info.isSubSubDir = false;
                    }
                }
                else if (element.name == "ExtractFileNameLen" || element.name == "MaxFileNameLen")
                {
                    int.TryParse(strTemp, out info.MaxNameLen);
                }
            }
            if (!string.IsNullOrEmpty(info.Path))
            {
                Kies.Interface.Device.DefaultFolder newFolder = new Kies.Interface.Device.DefaultFolder();
                newFolder.InternalDefaultFolder = info.Path;


                if (itemType == "MELODY")
                    newFolder.MediaType = EMediaType.MUSIC;
                else if (itemType == "IMAGE")
                    newFolder.MediaType = EMediaType.PHOTO;

                this._devFileSystemInfo.DefaultFolders.Add(newFolder);
            }
        }

        /// <summary>
        /// Dynamic-request folders are not resolved here; both paths are cleared.
        /// </summary>
        private void GetDefaultFolderDynamicRequest(Kies.Interface.Device.IDeviceProfile profile, ref string strInternal, ref string strExternal)
        {
            strInternal = strExternal = "";
        }

        /// <summary>
        /// The external path ID is the internal one plus one, so 0x10000 reads 0x10001. Nothing is
        /// added when both are empty; a DynamicRequest entry is still added, with empty paths.
        /// </summary>
        public void GetFolderfromMemoryType(Kies.Interface.Device.IDeviceProfile profile, int category, EMediaType mediaType, bool isNeedExtfolder)
        {
            string strInternalDefault = string.Empty;
            string strExternalDefault = string.Empty;

            strInternalDefault = profile.GetPropertyValue(category);
            if (isNeedExtfolder)
                strExternalDefault = profile.GetPropertyValue(category + 1);
            if (string.IsNullOrEmpty(strInternalDefault) && string.IsNullOrEmpty(strExternalDefault))
                return;
            if ((!string.IsNullOrEmpty(strInternalDefault) && strInternalDefault.Contains("DynamicRequest")) ||
                (!string.IsNullOrEmpty(strExternalDefault) && strExternalDefault.Contains("DynamicRequest")))
            {
                GetDefaultFolderDynamicRequest(profile, ref strInternalDefault, ref strExternalDefault);
            }
            else if (mediaType == EMediaType.PHOTO || mediaType == EMediaType.VIDEO)
            {
                // For phone-info photo and video folders, MemoryType "yes" uses the 0x30003 path
                // and "no" uses 0x30001. Any other text replaces the localized default-folder name
                // in the 0x30003 path with that text, and both paths get the same result.
                if (this.PhoneInfoHelper.PhoneInfoElements.Count > 0)
                {
                    string external = null;
                    external = profile.GetPropertyValue(0x00030005); //MemoryType

                    string path;
                    if (!string.IsNullOrEmpty(external))
                    {
                        if (external.ToLower().Contains("yes"))
                        {
                            path = profile.GetPropertyValue(0x00030003);
                            strExternalDefault = strInternalDefault = path;
                        }
                        else if (external.ToLower().Contains("no"))
                        {
                            path = profile.GetPropertyValue(0x00030001);
                            strExternalDefault = strInternalDefault = path;
                        }
                        else
                        {
                            path = profile.GetPropertyValue(0x00030003);
                            strExternalDefault = strInternalDefault = path.Replace(Kies.Locale.Resources.Res.MNU_Device_DefaultFolder, external);
                        }
                    }
                }
            }
            DefaultFolder info = new DefaultFolder();
            info.InternalDefaultFolder = strInternalDefault;
            info.ExternalDefaultFolder = strExternalDefault;
            info.MediaType = mediaType;
            this._devFileSystemInfo.DefaultFolders.Add(info);
        }

        /// <summary>
        /// Runs the netsync setup only when the DRM field mentions netsync: PID and VID (0 when
        /// unparsable), encryption and key fields, license path, serial length, device type,
        /// monthly flag and model code. It also registers lyric-sync data and stores playlist and
        /// header-model values.
        /// </summary>
        public void SetDeviceInfoForNetsync(IDeviceConnection dc, Kies.Interface.Device.IDeviceProfile profile)
        {
            string strNetsyncSupport = profile.GetPropertyValue(0x00060001);
            if (!string.IsNullOrEmpty(strNetsyncSupport) && strNetsyncSupport.ToLower().Contains("netsync"))
            {
                short pid;
                short.TryParse(this._PID, out pid);
                this._devInfo.pid = pid;
                short vid;
                short.TryParse(this._VID, out vid);
                this._devInfo.vid = vid;
                string strPath = string.Format(profile.ConvProfilePath(0x00060004), "NETSYNC");
                if (strPath != null)
                    this._devInfo.netSync_NedVer = profile.GetPropertyValue(strPath);

                strPath = string.Format(profile.ConvProfilePath(0x00060007), "NETSYNC");
                if (strPath != null)
                    this._devInfo.netSync_KeyType = profile.GetPropertyValue(strPath);

                strPath = string.Format(profile.ConvProfilePath(0x00060005), "NETSYNC");
                if (strPath != null)
                    this._devInfo.netSync_nEncFlag = profile.GetPropertyValue(strPath);

                strPath = string.Format(profile.ConvProfilePath(0x00060006), "NETSYNC");
                if (strPath != null)
                    this._devInfo.netSync_nEncBlock = profile.GetPropertyValue(strPath);

                // The drive comes from the last INTERNAL connection of the parent list, trimmed of
                // brackets, colon and backslash: "(E:\)" gives "E".
                char[] chars = { '(', ')', ':', '\\' };
                string drive = null;
                lock (dc.Parent.DeviceConnectionList)
                {
                    foreach (IDeviceConnection connection in dc.Parent.DeviceConnectionList)
                    {
                        if (connection.VolumeInfo == VolumeInfo.INTERNAL)
                            drive = connection.Drive.TrimStart(chars).TrimEnd(chars);
                    }
                }

                //for MTP NED LICENSE
                strPath = string.Format(profile.ConvProfilePath(0x0006000D), "NETSYNC");

                if (strPath != null)
                {
                    bool isMTPExist = false;
                    int MTPID = 0;
                    foreach (IDeviceConnection connection in this._deviceConnectionList)
                    {
                        if (connection.ConnectionMode == ConnectionMode.MTP && connection.VolumeInfo == VolumeInfo.INTERNAL)
                        {
                            isMTPExist = true;
                            MTPID = connection.DeviceConnectionID;
                            break;
                        }
                    }
                    string strIPLPath = profile.GetPropertyValue(strPath);

                    // For an internal MTP volume, the license file is copied from the device into
                    // a new temp folder <model>\<UID>, which is first deleted if it exists. When
                    // the upload fails, both license paths are cleared. Other devices get a path
                    // on the internal drive instead.
                    if (isMTPExist)
                    {
                        Kies.Common.Util.OBRARENLogger.Log("[KIESDM] [Kies20] NED License update for MTP!");
                        if (strIPLPath != null)
                            this._MTPNEDLicPath = string.Format(@"{0}\NED_LIC.SYS", strIPLPath);
                        else
                            this._MTPNEDLicPath = string.Format(@"NED_LIC.SYS");

                        // Without a UID, the last backslash segment of the composite ID is used:
                        // "USB\VID_1\ABC" gives "ABC".
                        if (string.IsNullOrEmpty(this.UID) && (!string.IsNullOrEmpty(this._CompositeID)))
                            _UID = this._CompositeID.Substring(this._CompositeID.LastIndexOf(@"\") + 1);

                        _devInfo.license_Path = string.Format(@"{0}{1}\{2}", Path.GetTempPath(), this.ModelName, this.UID);
                        if (Directory.Exists(_devInfo.license_Path))
                            Directory.Delete(_devInfo.license_Path, true);
                        Directory.CreateDirectory(_devInfo.license_Path);

                        _devInfo.license_Path += @"\NED_LIC.SYS";
                        if (File.Exists(_devInfo.license_Path))
                            File.Delete(_devInfo.license_Path);

                        try
                        {
                            if (!this.Parent.UploadFileByDeviceManager(@"\" + _MTPNEDLicPath, _devInfo.license_Path, MTPID))
                            {
                                _devInfo.license_Path = string.Empty;
                                _MTPNEDLicPath = string.Empty;
                            }
                        }
                        catch (Exception exp)
                        {
                            OBRARENLogger.Log("[KIESDM] " + exp.Message);
                        }
                    }

                    else if (strIPLPath != null)
                        _devInfo.license_Path = string.Format(@"{0}:\{1}\NED_LIC.SYS", drive, strIPLPath);
                    else
                        _devInfo.license_Path = string.Format(@"{0}:\NED_LIC.SYS", drive);
                }

                strPath = string.Format(profile.ConvProfilePath(0x00060008), "NETSYNC");
                if (strPath != null)
                    int.TryParse(profile.GetPropertyValue(strPath), out this._devInfo.nSerialLength);

                strPath = string.Format(profile.ConvProfilePath(0x0006000B), "NETSYNC");
                if (strPath != null)
                    int.TryParse(profile.GetPropertyValue(strPath), out this._devInfo.netSync_nDeviceType);

                strPath = string.Format(profile.ConvProfilePath(0x0006000C), "NETSYNC");
                if (strPath != null)
                {
                    string strGetMonthBased = profile.GetPropertyValue(strPath);

                    if (strGetMonthBased != null)
                    {
                        if (strGetMonthBased.ToLower().Equals("true"))
                        {
                            this._devInfo.netSync_bMonthly = 1;
                        }
                        else
                        {
                            this._devInfo.netSync_bMonthly = 0;
                        }
                    }
                }

                strPath = string.Format(profile.ConvProfilePath(0x0006000A), "NETSYNC");
                if (strPath != null)
                    this._modelCode = profile.GetPropertyValue(strPath);

                this._isSupportNetsync = true;
                try
                {
                    // Lyric-sync data needs every numeric field. One missing or bad value throws
                    // in int.Parse, which is only traced, but the model name has already been
                    // replaced before that point.
                    if (profile.GetPropertyValue(string.Format(this._pa.GetProfileConstant(profile, 0x00020020), "Name")) != null)
                    {
                        string strModelName = profile.GetPropertyValue(string.Format(this._pa.GetProfileConstant(profile, 0x00020020), "Name"));
                        if (!string.IsNullOrEmpty(strModelName))
                            _modelName = strModelName;

                        string strUnicodeInfoFile = profile.GetPropertyValue(string.Format(this._pa.GetProfileConstant(profile, 0x00020020), "UnicodeInfoFile"));
                        int nWidthDot = int.Parse(profile.GetPropertyValue(string.Format(this._pa.GetProfileConstant(profile, 0x00020020), "WidthsDot")));
                        int nDisplayLines = int.Parse(profile.GetPropertyValue(string.Format(this._pa.GetProfileConstant(profile, 0x00020020), "DisplayLines")));
                        int nMultiByteDot = int.Parse(profile.GetPropertyValue(string.Format(this._pa.GetProfileConstant(profile, 0x00020020), "TwoByteDot")));
                        int nSingleByteDot = int.Parse(profile.GetPropertyValue(string.Format(this._pa.GetProfileConstant(profile, 0x00020020), "OneByteDot")));
                        int nHiVersion = int.Parse(profile.GetPropertyValue(string.Format(this._pa.GetProfileConstant(profile, 0x00020020), "HiVersion")));
                        int nLoVersion = int.Parse(profile.GetPropertyValue(string.Format(this._pa.GetProfileConstant(profile, 0x00020020), "LoVersion")));
                        int vbrSupport = int.Parse(profile.GetPropertyValue(string.Format(this._pa.GetProfileConstant(profile, 0x00020020), "VBRSupport")));
                        int wmdrmSupport = int.Parse(profile.GetPropertyValue(string.Format(this._pa.GetProfileConstant(profile, 0x00020020), "WMDRM")));
                        string ldbMarkType = profile.GetPropertyValue(string.Format(this._pa.GetProfileConstant(profile, 0x00020020), "LDBMarkType"));

                        //Manually making related files for lyric sync.
                        Kies.Common.Metadata.Lyrics.PlayerInfoPartialAddW(strModelName, strUnicodeInfoFile, nWidthDot,
                                                nDisplayLines, nMultiByteDot, nSingleByteDot,
                                                nHiVersion, nLoVersion,
                                                vbrSupport, wmdrmSupport, ldbMarkType);

                        UpdateLyricInfoini(strModelName, nHiVersion, nLoVersion, ldbMarkType);
                    }
                }
                catch (Exception exp)
                {
                    Trace.WriteLine("[KIESDM] " + exp.Message);
                }
            }

            //for SPL SYNC
            string strValue = string.Format(profile.ConvProfilePath(0x00020021), "PlayList");
            if (!string.IsNullOrEmpty(strValue))
            {
                lock (dc.Parent.DeviceConnectionList)
                {
                    foreach (IDeviceConnection connection in dc.Parent.DeviceConnectionList)
                    {
                        if (connection.ConnectionMode == ConnectionMode.UMS)
                            connection.SetDeviceDBProperty("SPL", profile.GetPropertyValue(strValue));
                    }
                }
            }

            strValue = string.Format(profile.ConvProfilePath(0x00030024));
            if (strValue != null)
                this._devInfo.headerModelName = profile.GetPropertyValue(strValue);
        }
        #region [Connection Information For Some Modes]

        /// <summary>
        /// For DU ProgIDs, bit 0x0400 of UMSLockInfo is tested: 1024 gives true, 1023 false. Other
        /// devices read the fourth comma-separated PRIVACY_LOCK value, where "1" means locked.
        /// Short lists, parse errors and any other exception give false.
        /// </summary>
        public bool IsPrivacyFileLock()
        {
            bool ret = false;
            try
            {
                string strDC = this.GetModelDBProperty("DCAProgID");
                if (!string.IsNullOrEmpty(strDC) && strDC.ToUpper().Contains("DU"))
                {
                    string isPrivacyLock = this.GetDBProperty("UMSLockInfo");
                    if (isPrivacyLock != "")
                    {
                        int val_isUMSLock = int.Parse(isPrivacyLock);
                        if ((val_isUMSLock & 0x0400) > 0)
                            ret = true;
                    }
                }
                else
                {
                    string isPrivacyLock = this.GetDBProperty("PRIVACY_LOCK");
                    if (isPrivacyLock != "")
                    {
                        string[] strArrayPL = isPrivacyLock.Split(',');
                        int idxForPrivacyFileLock = 3;
                        if (strArrayPL.Length > 0)
                        {
                            string strRetPrivacyFileLock = strArrayPL[idxForPrivacyFileLock];
                            if (strRetPrivacyFileLock == "1")
                                ret = true;
                            else if (strRetPrivacyFileLock == "0")
                                ret = false;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return ret;
        }

        /// <summary>
        /// Returns the first connection whose mode equals the mode a subclass stored in
        /// _pcLinkConnectionMode, or null.
        /// </summary>
        public virtual Kies.Interface.Device.IDeviceConnectionInfo GetPCLinkConnection()
        {
            foreach (DeviceConnection conn in this._deviceConnectionList)
            {
                if (conn.ConnectionMode == this._pcLinkConnectionMode)
                {
                    return conn;
                }
            }
            return null;
        }

        /// <summary>
        /// Releases the metadata service. A dummy device is added to the parent's cancel list and
        /// its close is queued at ContextIdle; it returns early and leaves the privacy lock and
        /// connections as they are. Otherwise the privacy lock is released and the parent is asked
        /// to close each connection by ID.
        /// </summary>
        public virtual void Close(Kies.Interface.Device.DisconnectionOrigin orgin)
        {
            int count = 0;

            if (this._systemMetadata != null)
            {
                this._systemMetadata.DeInit();
            }

            if (this.IsDummyDevice)
            {
                this.Parent.CanceledList.Add(this.DeviceGUID);
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
                {
                    this._parent.TryToCloseDummy(this);
                }));
                return;
            }

            if (this._iPrivacyLock != null)
            {
                this._iPrivacyLock.DeInit();
            }

            for (count = 0; count < DeviceConnectionList.Count; count++)
            {
                IDeviceConnection conn = this.DeviceConnectionList[count] as IDeviceConnection;
                if (conn != null)
                {
                    this._parent.TryToCloseReal(conn.DeviceConnectionID);
                }
            }
        }

        /// <summary>
        /// A PC-link connection gives PCLINK. Otherwise the main connection's mode decides: UMS
        /// gives FILEMANAGEMENT, MTP gives UPGRADE, anything else NOT_AVAILABLE.
        /// </summary>
        public virtual Kies.Interface.Device.ServiceMode GetServiceMode()
        {
            if (this.GetPCLinkConnection() != null)
                return ServiceMode.PCLINK;
            DeviceConnection connection = this.GetMainConnection();
            if (connection != null)
            {
                if (connection.ConnectionMode == Kies.Interface.Device.ConnectionMode.UMS)
                    return ServiceMode.FILEMANAGEMENT;
                if (connection.ConnectionMode == Kies.Interface.Device.ConnectionMode.MTP)
                    return ServiceMode.UPGRADE;
            }

            return ServiceMode.NOT_AVAILABLE;
        }
        /// <summary>
        /// Phones are only supported in PCLINK mode; MakeUseableDevice throws when this returns
        /// true.
        /// </summary>
        protected bool CheckNotSupportServiceMode()
        {
            if (_deviceType == DeviceType.PHONE && GetServiceMode() != ServiceMode.PCLINK)
                return true;
            return false;
        }
        #endregion

        public virtual void InCommingCall()
        {
        }

        public virtual void EndCall()
        {
        }

        #region [DeviceConnection Access from each device instances]

        /// <summary>
        /// Returns the first connection in MAIN mode, or null when there is none.
        /// </summary>
        public IDeviceConnection GetModemConnection()
        {
            if (DeviceConnectionList != null)
            {
                foreach (IDeviceConnection conn in this.DeviceConnectionList)
                {
                    if (conn.ConnectionMode == Kies.Interface.Device.ConnectionMode.MAIN)
                    {
                        return (DeviceConnection)conn;
                    }
                }
            }
            return null;
        }
        #endregion

        #region [Lock State Functions]

        protected Kies.Common.DeviceServiceLib.Interface.DeviceDataService.IPrivacyLock _iPrivacyLock;


        /// <summary>
        /// Created once from the parent's data service for the MAIN-mode connection and initialized
        /// synchronously on the UI dispatcher. It stays null, and is retried on the next call,
        /// while no MAIN connection exists.
        /// </summary>
        protected IPrivacyLock GetPrivacyLock()
        {
            if (this._iPrivacyLock == null)
            {
                var modem = this.GetModemConnection();
                if (modem != null)
                {
                    _iPrivacyLock = _parent.DeviceDataService.PrivacyLock(modem);

                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        this._iPrivacyLock.Init(modem);
                    }));
                }
            }
            return _iPrivacyLock;
        }

        /// <summary>
        /// A confirmed password reports NOT_LOCKED at once. Otherwise the comma-separated
        /// PRIVACY_LOCK value is indexed by the lock type's number: "0,1,0" with type value 1 gives
        /// LOCKED. An index past the list, or any value other than "1", gives NOT_LOCKED.
        /// </summary>
        public virtual Kies.Interface.Device.LockInfo CheckPrivacyLock(PrivacyLockType locktype)
        {
            if (_confirmPrivacyLock == Kies.Interface.Device.LockResponseInfo.OK)
            {
                return Kies.Interface.Device.LockInfo.NOT_LOCKED;
            }

            string isPrivacyLock = "";
            IDeviceConnection modem = GetModemConnection();
            // For a MAIN connection that cannot be browsed, the privacy-lock service is created
            // here; the returned instance itself is not used.
            if (modem != null && !modem.CanBeBrowsed)
            {
                IPrivacyLock privacyLcok = this.GetPrivacyLock();
            }

            if (modem != null)
            {
                isPrivacyLock = modem.GetDeviceDBProperty("PRIVACY_LOCK");
            }
            if (isPrivacyLock != "")
            {
                string[] strArrayPL = isPrivacyLock.Split(',');
                int curIndexPLCheck = (int)locktype;
                if (strArrayPL.Length > 0)
                {
                    if (curIndexPLCheck >= strArrayPL.Length)
                        return Kies.Interface.Device.LockInfo.NOT_LOCKED;

                    string strRetCurCheck = strArrayPL[curIndexPLCheck];
                    if (strRetCurCheck == "1")
                        return Kies.Interface.Device.LockInfo.LOCKED;//RESIZE_LOCK or SECURITY_LOCK
                    else if (strRetCurCheck == "0")
                        return Kies.Interface.Device.LockInfo.NOT_LOCKED;
                }

            }
            return Kies.Interface.Device.LockInfo.NOT_LOCKED;
        }

        /// <summary>
        /// Starts the asynchronous check, then polls up to 30 times, each pass sleeping 500 ms on
        /// the UI dispatcher, so it waits at most about 15 seconds. With no answer by then it
        /// returns UNDEFINED.
        /// </summary>
        public virtual Kies.Interface.Device.LockResponseInfo ConfirmPrivacyLock(string password, bool savePassword)
        {
            this._confirmPrivacyLock = Kies.Interface.Device.LockResponseInfo.UNDEFINED;

            this.GetPrivacyLock().ConfirmPrivacyLock(password, new Kies.Common.DeviceServiceLib.Interface.DeviceDataService.ActionResultHandler(this.ConfirmPrivacyLockResultHandler));

            for (int i = 0; i < 30; i++)
            {
                if (this._confirmPrivacyLock != Kies.Interface.Device.LockResponseInfo.UNDEFINED)
                    break;

                System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)(() =>
                {
                    System.Threading.Thread.Sleep(500);
                }));
            }

            return this._confirmPrivacyLock;
        }

        /// <summary>
        /// The callback's flag maps true to OK and false to Lock; ConfirmPrivacyLock's polling loop
        /// sees this change.
        /// </summary>
        private void ConfirmPrivacyLockResultHandler(bool isEnd)
        {
            if (isEnd)
                this._confirmPrivacyLock = Kies.Interface.Device.LockResponseInfo.OK;
            else
                this._confirmPrivacyLock = Kies.Interface.Device.LockResponseInfo.Lock;
        }
        #endregion

        public string FirmwareType
        {
            get
            {
                return this._firmwareType;
            }
        }

        /// <summary>
        /// Reads the Contents profile through _pa directly, so the accessor must already exist.
        /// </summary>
        public bool CheckContentsProfileItem(int profilePath)
        {
            IDeviceProfile profile = this._pa.GetDeviceProfile("Contents");
            return profile.CheckItem(profilePath);
        }

        /// <summary>
        /// True while the counter for this kind is above zero, whatever _currentOperations holds.
        /// </summary>
        public bool CheckWorking(DeviceOperation op)
        {
            bool flag = false;
            uint count = this.GetOperationCount(op);
            if (count > 0x0)
                flag = true;
            else
                flag = false;
            return flag;
        }

        /// <summary>
        /// Raises the matching counter and records the operation in _currentOperations. An
        /// operation kind without a counter is still recorded.
        /// </summary>
        public void StartOperation(DeviceOperation op)
        {

            switch (op)
            {
                case DeviceOperation.Synchronization:
                    this._syncCount++;
                    break;
                case DeviceOperation.Transfer:
                    this._transCount++;
                    break;
                case DeviceOperation.Edit:
                    this._editCount++;
                    break;
                case DeviceOperation.Play:
                    this._playCount++;
                    break;
                case DeviceOperation.Burn:
                    this._burnCount++;
                    break;
                case DeviceOperation.Rip:
                    this._ripCount++;
                    break;
                case DeviceOperation.Active:
                    this._activeCount++;
                    break;
                case DeviceOperation.FirmwareUpdate:
                    this._firmwareUpdate++;
                    break;
            }

            this._currentOperations.Add(op);
        }

        public void EndOperation(DeviceOperation op)
        {
            EndOperation(op, DeviceJobState.JOB_FINISH);
        }

        /// <summary>
        /// Lowers the counter but never below zero. JOB_KEEP leaves the list entry in place; any
        /// other state removes one occurrence of the operation.
        /// </summary>
        public void EndOperation(DeviceOperation op, DeviceJobState status)
        {
            switch (op)
            {
                case DeviceOperation.Synchronization:
                    this._syncCount = (this._syncCount > 0x0) ? (this._syncCount - 0x1) : this._syncCount;
                    break;
                case DeviceOperation.Transfer:
                    this._transCount = (this._transCount > 0x0) ? (this._transCount - 0x1) : this._transCount;
                    break;
                case DeviceOperation.Edit:
                    this._editCount = (this._editCount > 0x0) ? (this._editCount - 0x1) : this._editCount;
                    break;
                case DeviceOperation.Play:
                    this._playCount = (this._playCount > 0x0) ? (this._playCount - 0x1) : this._playCount;
                    break;
                case DeviceOperation.Burn:
                    this._burnCount = (this._burnCount > 0x0) ? (this._burnCount - 0x1) : this._burnCount;
                    break;
                case DeviceOperation.Rip:
                    this._ripCount = (this._ripCount > 0x0) ? (this._ripCount - 0x1) : this._ripCount;
                    break;
                case DeviceOperation.Active:
                    this._activeCount = (this._activeCount > 0x0) ? (this._activeCount - 0x1) : this._activeCount;
                    break;
                case DeviceOperation.FirmwareUpdate:
                    this._firmwareUpdate = (this._firmwareUpdate > 0x0) ? (this._firmwareUpdate - 0x1) : this._firmwareUpdate;
                    break;
            }

            if (status != DeviceJobState.JOB_KEEP)
                this._currentOperations.Remove(op);
        }

        /// <summary>
        /// Sets the counter to zero and removes up to remainOper list entries, stopping early when
        /// none are left. Example: [Play, Play, Play] with 2 leaves one Play.
        /// </summary>
        public void CancelOperation(DeviceOperation op, int remainOper)
        {

            switch (op)
            {
                case DeviceOperation.Synchronization:
                    this._syncCount = 0x0;
                    break;
                case DeviceOperation.Transfer:
                    this._transCount = 0x0;
                    break;
                case DeviceOperation.Edit:
                    this._editCount = 0x0;
                    break;
                case DeviceOperation.Play:
                    this._playCount = 0x0;
                    break;
                case DeviceOperation.Burn:
                    this._burnCount = 0x0;
                    break;
                case DeviceOperation.Rip:
                    this._ripCount = 0x0;
                    break;
                case DeviceOperation.Active:
                    this._activeCount = 0x0;
                    break;
                case DeviceOperation.FirmwareUpdate:
                    this._firmwareUpdate = 0x0;
                    break;
            }


            for (int i = 0; i < remainOper; i++)
            {
                if (!this._currentOperations.Contains(op))
                    break;
                this._currentOperations.Remove(op);
            }
        }

        /// <summary>
        /// Kinds without a counter give 0.
        /// </summary>
        public uint GetOperationCount(DeviceOperation op)
        {
            uint retCount = 0x0;
            switch (op)
            {
                case DeviceOperation.Synchronization:
                    retCount = this._syncCount;
                    break;
                case DeviceOperation.Transfer:
                    retCount = this._transCount;
                    break;
                case DeviceOperation.Edit:
                    retCount = this._editCount;
                    break;
                case DeviceOperation.Play:
                    retCount = this._playCount;
                    break;
                case DeviceOperation.Burn:
                    retCount = this._burnCount;
                    break;
                case DeviceOperation.Rip:
                    retCount = this._ripCount;
                    break;
                case DeviceOperation.Active:
                    retCount = this._activeCount;
                    break;
                case DeviceOperation.FirmwareUpdate:
                    retCount = this._firmwareUpdate;
                    break;
            }
            return retCount;
        }
        /// <summary>
        /// True only when the parser and its element list exist and the list is not empty.
        /// </summary>
        public bool IsUsedPhoneinfo()
        {
            if (this._phoneInfoParser == null || this._phoneInfoParser.PhoneInfoElements == null)
                return false;
            if (this._phoneInfoParser.PhoneInfoElements.Count > 0)
                return true;
            return false;
        }

        /// <summary>
        /// A device of the Sprint operator (the operator name that the device reports).
        /// </summary>
        public bool IsSprint()
        {
            // Upper-cases the operator text from SetDeviceInfo and searches it for the fixed name,
            // so any operator text containing it matches. It is false while the operator is still
            // empty.
            return !string.IsNullOrEmpty(this._operator) && this._operator.ToUpperInvariant().Contains("SPRINT");
        }

        #region [Hidden Volume]

        /// <summary>
        /// Returns the HVID(...) contents of DEVCONINFO. The +1 and the later Substring(4, ...)
        /// together skip "HVID(", so "HVID(a,b);" gives "a,b". A missing tag or ')' gives "".
        /// </summary>
        private string GetHVID(int did)
        {
            string devConInfo = GetDBProperty("DEVCONINFO");
            int nIdx = devConInfo.IndexOf("HVID");
            if (nIdx < 0)
                return string.Empty;

            string strValue = devConInfo.Substring(nIdx + 1);
            nIdx = strValue.IndexOf(')');
            if (nIdx < 0)
                return string.Empty;

            strValue = strValue.Substring(4, nIdx - 4);
            return strValue;
        }

        /// <summary>
        /// Cuts the hardware ID at its last '$', then collects DeviceDB IDs from did to MaxID that
        /// have an HVID and a HARDWAREID containing that prefix (ignoring case). A MaxID of 0 gives
        /// an empty list.
        /// </summary>
        private IList<int> FindHVIDdeviceDB(string hwid, int did, out int maxID)
        {
            IList<int> listID = new List<int>();
            int nIdx = hwid.LastIndexOf('$');
            if (nIdx > 0)
                hwid = hwid.Substring(0, nIdx);

            string strRegPath = "HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB";
            maxID = (int)Microsoft.Win32.Registry.GetValue(strRegPath, "MaxID", "");
            if (maxID == 0)
                return listID;

            for (int i = did; i <= maxID; i++)
            {
                strRegPath = string.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", i);
                string strHVID = (string)Microsoft.Win32.Registry.GetValue(strRegPath, "HVID", "");
                if (!string.IsNullOrEmpty(strHVID))
                {
                    string strHWID = (string)Microsoft.Win32.Registry.GetValue(strRegPath, "HARDWAREID", "");
                    if (!string.IsNullOrEmpty(strHWID) && strHWID.ToLower().Contains(hwid.ToLower()))
                        listID.Add(i);
                }
            }
            return listID;
        }

        /// <summary>
        /// Skipped for ROM modes or without HVID data. It finds the internal MTP hardware ID,
        /// searches DeviceDB entries past the highest connection ID, creates new entries for the
        /// HVIDs when none match, and attaches each entry as a hidden MTP volume. The entries and
        /// HVIDs are paired in order.
        /// </summary>
        public void CheckHiddenVolume()
        {
            IDeviceConnection connection = this.GetMainConnection();
            if (connection == null)
                return;

            if (this._deviceConnectionMode == DeviceConnectMode.MEMORY_ROM || this._deviceConnectionMode == DeviceConnectMode.NO_MEMORY_ROM)
                return;

            string strHVID = GetHVID(connection.DeviceConnectionID);
            if (string.IsNullOrEmpty(strHVID))
                return;

            string[] arHVID = strHVID.Split(',');
            if (arHVID.Length == 0)
                return;

            string strHardwareID = string.Empty;
            int nMaxConnectionID = 0;
            foreach (IDeviceConnection con in this.DeviceConnectionList)
            {
                if (con.VolumeInfo == VolumeInfo.INTERNAL && con.ConnectionMode == ConnectionMode.MTP)
                    strHardwareID = con.HardwareID;

                if (con.DeviceConnectionID > nMaxConnectionID)
                    nMaxConnectionID = con.DeviceConnectionID;
            }

            // Strips a trailing '$' and the digits 0 to 5, then cuts at "#{": "ABC#{X}$01" gives
            // "ABC#{X}" and then "ABC".
            char[] trimChars = { '$', '0', '1', '2', '3', '4', '5' };
            if (strHardwareID != null)
            {
                strHardwareID = strHardwareID.TrimEnd(trimChars);
                int nIdx = strHardwareID.IndexOf("#{");
                if (nIdx > 0)
                    strHardwareID = strHardwareID.Substring(0, nIdx);
            }

            int maxID = 0;
            IList<int> listID = FindHVIDdeviceDB(strHardwareID, nMaxConnectionID + 1, out maxID);
            if (maxID == 0)
                return;

            if (listID.Count == 0)
            {
                foreach (string hvid in arHVID)
                {
                    // New entries take the IDs after MaxID in order, and CreateDeviceDB raises
                    // MaxID each time, so the IDs stay unique.
                    listID.Add(++maxID);
                    CreateDeviceDB(maxID, hvid, strHardwareID);
                }
            }

            int index = 0;
            VolumeInfo volumeInfo = VolumeInfo.HIDDEN_GALAXY_APPS;
            foreach (int did in listID)
            {
                if (arHVID.Length <= index)
                    break;

                // Keywords osp, bada, java and widget choose the hidden type. Any other HVID uses
                // the first hidden type listed, with a display name taken from the text before ':'
                // and upper-cased.
                if (arHVID[index].ToLower().Contains("osp"))
                    volumeInfo = VolumeInfo.HIDDEN_OSP;
                else if (arHVID[index].ToLower().Contains("bada"))
                    volumeInfo = VolumeInfo.HIDDEN_BADA;
                else if (arHVID[index].ToLower().Contains("java"))
                    volumeInfo = VolumeInfo.HIDDEN_JRE;
                else if (arHVID[index].ToLower().Contains("widget"))
                    volumeInfo = VolumeInfo.HIDDEN_WIDGET;
                else
                {
                    string volumeName = arHVID[index];
                    if (volumeName.Contains(":"))
                        volumeName = volumeName.Split(':')[0];

                    AddChildConnectionForVolume(did, ConnectionMode.MTP, VolumeInfo.HIDDEN_GALAXY_APPS, volumeName.ToUpper());
                    index++;
                    continue;
                }

                AddChildConnectionForVolume(did, ConnectionMode.MTP, volumeInfo);
                index++;
            }
        }

        /// <summary>
        /// An HVID of the form "name:value" stores the name as Volume and the value as HVID:
        /// "apps:77" gives Volume "apps" and HVID "77". It writes the entry's fields and sets MaxID
        /// to this ID as a DWORD.
        /// </summary>
        public void CreateDeviceDB(int nDeviceID, string strHVID, string strHWID)
        {
            string strRegPath = string.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", nDeviceID);
            if (strHVID.IndexOf(':') > 0)
            {
                string[] arHVID = strHVID.Split(':');
                strHVID = arHVID[1];
                Microsoft.Win32.Registry.SetValue(strRegPath, "Volume", arHVID[0]);
            }
            Microsoft.Win32.Registry.SetValue(strRegPath, "HVID", strHVID);
            Microsoft.Win32.Registry.SetValue(strRegPath, "HARDWAREID", strHWID);
            Microsoft.Win32.Registry.SetValue(strRegPath, "CONNECTIONTYPE", "MTP_HV");
            Microsoft.Win32.Registry.SetValue(strRegPath, "Model Name", this.ModelName);
            Microsoft.Win32.Registry.SetValue(strRegPath, "DEVICEKEY", "HiddenVolume");
            Microsoft.Win32.Registry.SetValue(strRegPath, "IMEI", strHWID);

            strRegPath = "HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB";
            Microsoft.Win32.Registry.SetValue(strRegPath, "MaxID", nDeviceID, Microsoft.Win32.RegistryValueKind.DWord);
        }

        #endregion

        private void SetForeignClassic()
        {
            // Only the exact, case-sensitive text "true" enables foreign-classic mode.
            string strValue = GetModelDBProperty("ForeignClassic");
            if (strValue == "true")
                this._isForeignClassic = true;
            else
                this._isForeignClassic = false;
        }

        /// <summary>
        /// Runs only in NORMAL_ONLY mode. It counts the app list's children that are not firmware:
        /// none means firmware-only, and all file-management means file-management-only. Example:
        /// [Firmware, FileManagement] gives one app, which is file management. Without an app list,
        /// the FIRMWARE_ONLY flag decides, and firmware-only makes every connection unbrowsable.
        /// </summary>
        private void SetFirmwareOnly()
        {
            if (this._deviceConnectionMode != DeviceConnectMode.NORMAL_ONLY)
                return;

            string strArgs = this._profileAccessor.GetProfileConstantArgs(this._deviceProfile, 76, this.GetServiceMode().ToString(), this);
            IProfileItem item = this._deviceProfile.GetProfileItem(strArgs);
            if (item != null)
            {
                int appCount = 0;
                int fileManagementCount = 0;
                try
                {
                    for (item = item.FirstChild; item != null; item = item.NextSibling)
                    {
                        if (!string.IsNullOrEmpty(item.name) && !item.name.ToLowerInvariant().Contains("firmware"))
                        {
                            if (item.name.ToLowerInvariant().Contains("filemanagement"))
                                fileManagementCount++;
                            appCount++;
                        }
                    }
                }
                catch (Exception)
                {
                }

                if (appCount == 0)
                    this._isFirmwareOnly = true;
                else if (appCount == fileManagementCount)
                    this._isFileManagementOnly = true;
            }
            else if (this.CheckSupportApp(PROFILECATEGORY_DEVICE.FIRMWARE_ONLY))
            {
                this._isFirmwareOnly = true;
            }

            if (this._isFirmwareOnly)
            {
                foreach (IDeviceConnection connection in this._deviceConnectionList)
                {
                    connection.CanBeBrowsed = false;
                }
            }
        }

        /// <summary>
        /// Stores the choice as lowercase "true" or "false" in ForceConvertMovie, which
        /// SetVideoInfo reads on the next profile load.
        /// </summary>
        public void SetVideoForceConvertOption(bool value)
        {
            this._VideoInfo.isForceConvert = value;
            IDeviceConnection connection = this.GetMainConnection();
            if (connection != null)
                connection.SetDeviceDBProperty("ForceConvertMovie", value.ToString().ToLower());
        }

        /// <summary>
        /// Stores the choice in ForceConvertImage for SetPhotoInfo; a stored "false" takes
        /// SetPhotoInfo's other-value branch and gives no conversion.
        /// </summary>
        public void SetImageForceConvertOption(bool value)
        {
            this._PhotoInfo.ForceConvertLCD = value;
            IDeviceConnection connection = this.GetMainConnection();
            if (connection != null)
                connection.SetDeviceDBProperty("ForceConvertImage", value.ToString().ToLower());
        }

        /// <summary>
        /// Always sets the WPD flag, whatever the device or its connections.
        /// </summary>
        public void CheckWPD()
        {
            this._IsUsedWPD = true;
        }

        public bool IsSupportPodcast
        {
            get
            {
                // Reads Application.podcast only while the cache is empty. A value containing
                // "true" is kept and gives true; anything else is cached as "false", so it is
                // never read again.
                if (string.IsNullOrEmpty(this._podcastSupport))
                    this._podcastSupport = GetModelDBProperty("Application.podcast");

                if (!string.IsNullOrEmpty(this._podcastSupport) && this._podcastSupport.ToLower().Contains("true"))
                    return true;

                this._podcastSupport = "false";
                return false;
            }
        }

        public bool IsLoadComplete
        {
            get { return this._IsLoadComplete; }
            set { this._IsLoadComplete = value; }
        }

        /// <summary>
        /// Adds a section for the model to LyricsInfo.ini in the user's roaming application data
        /// folder, with name, versions and an optional mark type. An empty model name or an
        /// existing section skips the write.
        /// </summary>
        private void UpdateLyricInfoini(string modelName, int nHiVersion, int nLoVersion, string ldbMarkType)
        {
            string lyricPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Quavilor\\Kies\\LyricsInfo.ini";
            if (modelName == null || string.IsNullOrEmpty(modelName))
                return;

            if (IsExistLyricInfo(modelName, lyricPath))
                return;

            WritePrivateProfileString(modelName, "Name", modelName, lyricPath);
            WritePrivateProfileString(modelName, "HiVersion", nHiVersion.ToString(), lyricPath);
            WritePrivateProfileString(modelName, "LoVersion", nLoVersion.ToString(), lyricPath);
            if (ldbMarkType != null && !string.IsNullOrEmpty(ldbMarkType))
                WritePrivateProfileString(modelName, "LDBMarkType", ldbMarkType, lyricPath);
        }

        /// <summary>
        /// Reads the Name key into a 20-character buffer; any non-empty result means the section
        /// already exists.
        /// </summary>
        private bool IsExistLyricInfo(string modelName, string lyricPath)
        {
            StringBuilder sbName = new StringBuilder(20);
            GetPrivateProfileString(modelName, "Name", "", sbName, 20, lyricPath);
            if (sbName.Length > 0)
                return true;
            return false;
        }

        /// <summary>
        /// Returns string.Empty when the category's profile cannot be loaded; otherwise it returns
        /// the profile's value, which may be null.
        /// </summary>
        public string GetPropertyValueFromProfile(string category, int ePath)
        {
            Kies.Interface.Device.IDeviceProfile profile = this.GetDeviceProfile(category);
            string strValue = string.Empty;
            if (profile != null)
                strValue = profile.GetPropertyValue(ePath);
            return strValue;
        }

        public string GetPropertyValueFromProfile(string category, uint ePath)
        {
            return GetPropertyValueFromProfile(category, (int)ePath);
        }

        /// <summary>
        /// The opposite of CheckDeviceSupportMultimedia: true when some phone-info element name,
        /// upper-cased, contains strInfo.
        /// </summary>
        public bool GetDeviceSupportMultimedia(string strInfo)
        {
            DeviceConnection mainConnection = this.GetMainConnection();
            PhoneInfoElement result = ((Kies.Common.DeviceServiceLib.Interface.DeviceManagement.IDevice)mainConnection.Parent).PhoneInfoHelper.PhoneInfoElements.Find(x => x.ElementName.ToUpperInvariant().Contains(strInfo));
            if (result != null)
            {
                return true;
            }
            return false;
        }

    }
}
