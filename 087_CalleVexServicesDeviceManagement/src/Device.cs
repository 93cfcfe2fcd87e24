/*
 * Represents one physical device as a list of connections, with the device's identity, support
 * modes, lock and working state built up from per-connection registry entries under the DeviceDB
 * key in HKEY_CURRENT_USER. The parent management object attaches connections through
 * AddChildConnection, AddChildConnectionEx, AddChildConnectionForVolume or Opened(int). Each of
 * these parses CONMODES into the support-mode list, loads identity either from the registry or
 * from a connection's DB properties, and opens the connection. For composite devices,
 * CheckCompleteConnect compares the attached connections with the parsed modes, and DelayOpen then
 * reports the device to the parent. The order of the connection list matters: index 0 is read as
 * the FRONT or Modem connection by several members.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.ComponentModel;
using Microsoft.Win32;
using System.Resources;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common;
using CalleVex.Common.Util;
using System.Windows.Media.Imaging;
using CalleVex.Common.Resources;
using System.Runtime.CompilerServices;

namespace CalleVex.Services.DeviceManagementImpl
{
    public class Device : IDevice
    {
        private String _hardwareID;
        private String _imei;
        private String _modelName = "";
        private String _softwareRevision;
        private String _type;
        private String _name;
        private String _drive;
        /// <summary>
        /// Cached SDP state; the registry path of SetProperties refetches it only while it equals
        /// SDPSTATE.UNKNOWN, whereas the composite path overwrites it on every call.
        /// </summary>
        private SDPSTATE _sdp;
        private String _sdpBase;
        private String _displayname = "";
        private String _profilepath = "";
        private String _UID = "";
        private int _mmdaFreeSize;
        private bool _isNeedEnableDrive;
        private String _CompositeID = "";
        private String _phoneNumber = "";
        private String _phoneNumber2 = "";
        private String _timezoneVersion = "";
        /// <summary>
        /// Starts true, but SetSupportMode clears it, so once any connection has been attached
        /// through that method, IsKiesMode no longer returns the stored _isKiesMode flag.
        /// </summary>
        private bool _isForeignClassic = true;
        /// <summary>
        /// 属于此phone的Usb对象
        /// </summary>
        private List<IDeviceConnection> _deviceConnectionList = new List<IDeviceConnection>();

        /// <summary>
        /// 指向父对象的指针
        /// </summary>
        internal IDeviceManagement _parent;
        private Boolean _isCompositeDevice;
        private Boolean _isCompositeVolume;
        private Boolean _iswaiting;
        private Boolean _isKookpanModem;
        private Boolean _isKookpan;
        private Boolean _isBluetoothMode;
        private Boolean _isNotSupportDevice;
        private BitmapImage _iconImage;
        private int _unlockTryCount;
        /// <summary>
        /// Running counter that AddChildConnectionForVolume uses as each new volume connection's
        /// hardware index; it only ever increases, so removing a connection does not free its
        /// index.
        /// </summary>
        private int _wm_drive_count;

        private LockInfo _connectionLock;
        private LockInfo _privacyLock;
        private LockInfo _lockstate;
        private DisconnectionOrigin _disconnectvia;
        /// <summary>
        /// Filled by SetSupportMode from the comma-separated CONMODES registry value; entries are
        /// appended on each call and only ResetSupportMode empties the list.
        /// </summary>
        private List<ConnectionMode> _supportMode = new List<ConnectionMode>();
        private SortOfDevice _deviceSort;
        private Boolean _isWorking;
        private String _deviceStateMsg = "";
        private TypeOfAppName _pcstudioType = TypeOfAppName.PCStudio;
        private bool _isSupportPatternLock;
        private PhoneInfoParser _phoneInfoParser = new PhoneInfoParser();
        private bool _isKiesMode = true;
        private bool _isNotSupportMode;

        /// <summary>
        /// Initialised with an empty handler so the event can be raised without a null check.
        /// </summary>
        public event EventHandler ModeChangeEvent = delegate { };

        public PhoneInfoParser PhoneInfoHelper
        {
            get { return _phoneInfoParser; }
        }

        public bool IsForeignClassic
        {
            get { return _isForeignClassic; }
            set { _isForeignClassic = value; }
        }

        public Device() { }

        /// <summary>
        /// SetProperties runs here while _isCompositeDevice still has its default false, so
        /// identity is always read from this ID's registry key.
        /// </summary>
        public Device(int deviceID)
        {
            SetProperties(deviceID);
            String key = String.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", deviceID);
            _softwareRevision = (String)Registry.GetValue(key, "SoftwareRevision", (String)"");
            // When this ID's own key has no SoftwareRevision, the revision is borrowed from
            // another DeviceDB entry with the same model and IMEI, and SearchBinariVerForDU also
            // writes it back under this ID.
            if (_softwareRevision == "")
            {
                String modelName = (String)Registry.GetValue(key, "Model Name", (String)"");
                _softwareRevision = SearchBinariVerForDU(modelName, _imei, _CompositeID, deviceID);

            }
        }

        /// <summary>
        /// Returns the first connection in list order whose ConnectionMode is Modem, or null; since
        /// Opened(int) inserts new Modem connections at index 0, this is usually the front entry.
        /// </summary>
        public IDeviceConnection GetModemConnection()
        {
            foreach (IDeviceConnection con in DeviceConnectionList)
            {
                if (con.ConnectionMode == ConnectionMode.Modem)
                {
                    return con;
                }
            }
            return null;
        }

        /// <summary>
        /// phone의 Device DB Property를 GET
        /// </summary>
        /// <param name="property"></param>
        /// <returns></returns>
        private String GetDeviceDBProperty(String property)
        {
            // When a Modem connection exists it is the only source, even if its value is empty;
            // otherwise the first connection returning a non-empty string wins, and with no
            // connections the result is "".
            IDeviceConnection modemCon = GetModemConnection();

            if (modemCon != null)
            {
                return modemCon.GetDeviceDBProperty(property);
            }

            String retStr = "";
            foreach (IDeviceConnection con in DeviceConnectionList)
            {
                retStr = con.GetDeviceDBProperty(property);
                if (retStr.Length > 0)
                {
                    break;
                }
            }

            return retStr;
        }


        private void SetProperties(int deviceID)
        {
            // Composite path: values come from the connections' DB properties, not from the
            // registry key, and only when a Modem connection exists; without one, every field
            // keeps its previous value and only a debug line is written.
            if (_isCompositeDevice)
            {
                IDeviceConnection modemCon = GetModemConnection();

                if (modemCon != null)
                {
                    Debug.WriteLine("_isCompositeDevice : get Modem Connection");

                    _imei = GetDeviceDBProperty("IMEI");
                    _modelName = GetDeviceDBProperty("Model Name");
                    _name = GetDeviceDBProperty("NAME");
                    _hardwareID = GetDeviceDBProperty("HARDWAREID");
                    _type = GetDeviceDBProperty("TYPE");

                    Debug.WriteLine("_imei : " + _imei);
                    Debug.WriteLine("_modelName : " + _modelName);
                    Debug.WriteLine("_name : " + _name);
                    Debug.WriteLine("_hardwareID : " + _hardwareID);
                    Debug.WriteLine("_type : " + _type);

                    _drive = GetDeviceDBProperty("DRIVE");

                    // SDP is read for the modem connection's own ID, while SDPBase and the profile
                    // path use the deviceID passed in.
                    _sdp = GetSDP(modemCon.DeviceConnectionID);
                    _sdpBase = GetSDPBase(deviceID);
                    _profilepath = GetProfilepath(deviceID);

                    //FOTA를 위한 GGUID 
                    //Composite DEVICE_UID
                    //일반 Device는 자체의 regHash로 GGUID를 직접 만들기에 여기값이 설정되면 안됨
                    //대신 상위 에서 만들어서 넘긴다.
                    _UID = GetDeviceDBProperty("DEVICE_UID");

                    _CompositeID = GetDeviceDBProperty("USBHARDWAREID"); //DevicesetProperties USBHARDWAREID

                    _timezoneVersion = GetDeviceDBProperty("TZVER");
                }
                else
                {
                    Debug.WriteLine("_isCompositeDevice : Not modem Connection");
                }
                return;
            }

            // Non-composite path: each value is read directly from the DeviceDB key for deviceID,
            // and a missing value comes back as "".
            String key = String.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", deviceID);

            _hardwareID = (String)Registry.GetValue(key, "HARDWAREID", (String)"");
            _imei = (String)Registry.GetValue(key, "IMEI", (String)"");
            _modelName = (String)Registry.GetValue(key, "Model Name", (String)"");
            _name = (String)Registry.GetValue(key, "NAME", (String)"");
            _type = (String)Registry.GetValue(key, "TYPE", (String)"");
            _drive = (String)Registry.GetValue(key, "DRIVE", (String)"");

            // SDP and SDPBase are fetched only while the state is still UNKNOWN, so a state
            // already set through the SDP property or an earlier load survives later reloads.
            if (_sdp == SDPSTATE.UNKNOWN)
            {
                _sdp = GetSDP(deviceID);
                _sdpBase = GetSDPBase(deviceID);
            }
            _profilepath = GetProfilepath(deviceID);
            _UID = (String)Registry.GetValue(key, "DEVICE_UID", (String)"");
            _CompositeID = (String)Registry.GetValue(key, "USBHARDWAREID", (String)"");
            _timezoneVersion = (String)Registry.GetValue(key, "TZVER", (String)"");
        }

        public void SetSoftwareRevison()
        {
        }

        /// <summary>
        /// Parses the connection's DeviceDB entry. IsComposite must be exactly "true"
        /// (case-sensitive) to mark the device composite. CONMODES tokens map AT to Modem, UMS to
        /// UMS and MTP to MTP, and other tokens are ignored. Example: "AT,UMS,XYZ" appends Modem
        /// and UMS.
        /// </summary>
        private void SetSupportMode(int did)
        {
            // Any device whose modes are parsed here is treated as non-foreign-classic from now
            // on, which changes the branch IsKiesMode takes.
            IsForeignClassic = false;

            String key = String.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", did);
            String CompositeValue = (String)Registry.GetValue(key, "IsComposite", (String)"");
            if (CompositeValue == "true")
            {
                _isCompositeDevice = true;
            }
            else
            {
                _isCompositeDevice = false;
            }

            key = String.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", did);
            String ModeString = (String)Registry.GetValue(key, "CONMODES", (String)"");
            if (ModeString != null && ModeString != "")
            {
                // Tokens are not trimmed, so "AT, UMS" gives "AT" and " UMS", and only Modem is
                // added.
                String[] modes = ModeString.Split(',');
                foreach (String mode in modes)
                {
                    if (mode == "AT")
                        _supportMode.Add(ConnectionMode.Modem);
                    else if (mode == "UMS")
                        _supportMode.Add(ConnectionMode.UMS);
                    else if (mode == "MTP")
                        _supportMode.Add(ConnectionMode.MTP);
                }
            }
        }

        /// <summary>
        /// Device에 Connection 추가가 가능한 상태인지 확인
        /// </summary>
        /// <returns></returns>
        public Boolean IsAddableDevice()
        {
            // True only when more connections are attached than support modes were parsed; for
            // example, 3 connections against 2 modes gives true, and 2 against 2 gives false.
            if (_deviceConnectionList.Count > _supportMode.Count)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 이폰이 NotSupportMode인지 판단
        /// </summary>
        /// <returns></returns>
        public Boolean CheckNotSupportMode()
        {
            // True when no Modem entry is among the parsed support modes, including when the list
            // is empty.
            foreach (ConnectionMode mode in _supportMode)
            {
                if (mode == ConnectionMode.Modem)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Device에 Composite에 필요한 port가 모두 Connect 되었는지 확인
        /// </summary>
        /// <returns></returns>
        public Boolean CheckCompleteConnect()
        {
            Boolean ret = false;

            // Non-composite devices always get false. For composite devices the list must not be
            // empty, because index 0 is read directly, and the first connection must be tagged
            // FRONT.
            if (_isCompositeDevice)
            {
                if (CheckNotSupportMode())
                {
                    //NotSupportMode이면 무조건 Connect처리해서 popup띄운다
                    if (_deviceConnectionList[0].CompositeInfo == CompositeInfo.FRONT && _deviceConnectionList.Count == _supportMode.Count + 1)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // With a Modem mode, the counts must match exactly. Example: "AT,UMS" needs 2
                    // connections; at that point the modem port is copied to the MMDA connection
                    // before completion is reported.
                    if (_deviceConnectionList[0].CompositeInfo == CompositeInfo.FRONT && _deviceConnectionList.Count == _supportMode.Count)
                    {
                        SetModemPort();
                        ret = true;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Copies the ModemPort DB property from the first Modem connection to the first MMDA
        /// connection, and only for composite devices sorted as PHONE. If no Modem connection is
        /// attached, the MMDA connection receives "".
        /// </summary>
        private void SetModemPort()
        {
            if (IsCompositeDevice == false)
            {
                return;
            }

            if (DeviceSort != SortOfDevice.PHONE)
            {
                return;
            }

            String strModemPort = "";

            //get 
            foreach (IDeviceConnection conn in DeviceConnectionList)
            {
                if (conn.ConnectionMode == ConnectionMode.Modem)
                {
                    strModemPort = conn.GetDeviceDBProperty("ModemPort");
                    break;
                }
            }

            //set
            foreach (IDeviceConnection conn in DeviceConnectionList)
            {
                if (conn.ConnectionMode == ConnectionMode.MMDA)
                {
                    conn.SetDeviceDBProperty("ModemPort", strModemPort);
                    break;
                }
            }
        }

        /// <summary>
        /// Extracts the word inside "SDP(...)" from the DEVCONINFO registry value. Example:
        /// "A;SDP(Cache);B" leaves "SDP(Cache);B", whose ')' is at 9, so Substring(4, 5) gives
        /// "Cache", matched case-insensitively to CACHE. A missing "SDP", a missing ')' or an
        /// unrecognised word gives UNKNOWN.
        /// </summary>
        private SDPSTATE GetSDPFromDevConInfo(int did)
        {
            String key = String.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", did);
            String DESCON = (String)Registry.GetValue(key, "DEVCONINFO", (String)"");

            int index = DESCON.IndexOf("SDP");
            if (index < 0)
            {
                return SDPSTATE.UNKNOWN;
            }

            String buf = DESCON.Substring(index);
            index = buf.IndexOf(')');
            if (index < 0)
            {
                return SDPSTATE.UNKNOWN;
            }

            // Offset 4 skips "SDP(" and the length index - 4 stops just before the first ')' after
            // it.
            buf = buf.Substring(4, index - 4); // "SDP()" length

            if (buf.Equals("cache", StringComparison.OrdinalIgnoreCase))
            {
                return SDPSTATE.CACHE;
            }
            else if (buf.Equals("dynamic", StringComparison.OrdinalIgnoreCase))
            {
                return SDPSTATE.DYNAMIC;
            }
            else if (buf.Equals("static", StringComparison.OrdinalIgnoreCase))
            {
                return SDPSTATE.STATIC;
            }

            return SDPSTATE.UNKNOWN;
        }

        private SDPSTATE GetSDP(int did)
        {
            //get sdp from devconinfo

            //If there is sdp state from DeviceConnection, fill it
            //only Usb Type connection to join device list has SDP info
            //example CDMA Bada device
            SDPSTATE sdp = GetSDPFromDevConInfo(did);
            // A state named in DEVCONINFO takes precedence; the model DB is consulted only when
            // DEVCONINFO yields UNKNOWN.
            if (sdp != SDPSTATE.UNKNOWN)
            {
                return sdp;
            }

            sdp = SDPSTATE.STATIC;
            try
            {
                CoreWraper.CDeviceInfo devInfo = new CoreWraper.CDeviceInfo(did);
                String a = devInfo.GetModelDBProperty("SDP");

                // Unlike the DEVCONINFO parse, these comparisons are case-sensitive, so "static"
                // maps to UNKNOWN; the initial STATIC value is overwritten on every path before
                // returning.
                if (a == "Static")
                    sdp = SDPSTATE.STATIC;
                else if (a == "Cache")
                    sdp = SDPSTATE.CACHE;
                else if (a == "Dynamic")
                    sdp = SDPSTATE.DYNAMIC;
                else
                    sdp = SDPSTATE.UNKNOWN;

                return sdp;
            }
            catch (Exception)
            {
                // A failure creating or querying the device info yields UNKNOWN instead of
                // propagating to SetProperties.
                sdp = SDPSTATE.UNKNOWN;
            }
            return sdp;
        }

        /// <summary>
        /// Returns the model DB "SDPBase" value, or null if creating or querying the device info
        /// throws.
        /// </summary>
        private String GetSDPBase(int did)
        {
            String sdpbase = null;
            try
            {
                CoreWraper.CDeviceInfo devInfo = new CoreWraper.CDeviceInfo(did);
                sdpbase = devInfo.GetModelDBProperty("SDPBase");
                return sdpbase;
            }
            catch (Exception)
            {
                sdpbase = null;
            }
            return sdpbase;
        }

        /// <summary>
        /// There is no try block here, so a failure in the device info lookup propagates to
        /// SetProperties and its callers; only a null result is turned into "".
        /// </summary>
        private String GetProfilepath(int did)
        {
            CoreWraper.CDeviceInfo devInfo = new CoreWraper.CDeviceInfo(did);
            String profilepath = devInfo.GetModelDBProperty("ProfilePath");
            if (profilepath == null)
                profilepath = "";
            return profilepath;
        }

        /// <summary>
        /// Scans DeviceDB IDs 1 through MaxID for another entry (not deviceID) with an identical
        /// model name and an IMEI containing strIMEI. It copies that entry's SoftwareRevision into
        /// deviceID's key and returns it. It returns "" when nothing matches or when any registry
        /// access throws, in which case the exception message is traced.
        /// </summary>
        private String SearchBinariVerForDU(String strModelName, String strIMEI, String HWID, int deviceID)
        {
            try
            {
                String key1;
                String readIMEI;
                String readModelName;
                String readHWID;
                String readsw;
                String readSWRev = "";
                // MaxID sets the last ID scanned; when it is 0 or absent, the loop does not run
                // and "" is returned.
                int dummy = (int)Registry.GetValue(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB", "MaxID", 0);
                for (int i = 1; i <= dummy; ++i)
                {
                    key1 = String.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", i);

                    readIMEI = (String)Registry.GetValue(key1, "IMEI", (String)"");
                    readModelName = (String)Registry.GetValue(key1, "Model Name", (String)"");
                    readHWID = (String)Registry.GetValue(key1, "USBHARDWAREID", (String)"");
                    readsw = (String)Registry.GetValue(key1, "CONNECTIONTYPE", (String)"");
                    // The first match ends the scan, so when several entries match, the lowest ID
                    // supplies the revision.
                    if (i != deviceID && readModelName == strModelName && readIMEI.Contains(strIMEI))
                    {
                        readSWRev = (String)Registry.GetValue(key1, "SoftwareRevision", (String)"");
                        key1 = String.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", deviceID);
                        Registry.SetValue(key1, "SoftwareRevision", readSWRev, RegistryValueKind.String);
                        break;
                    }
                }
                return readSWRev;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                return "";
            }
        }

        /// <summary>
        /// device 아래에 맵핑된 connection을 찾아 return
        /// </summary>
        /// <param name="did"></param>
        /// <returns></returns>
        private IDeviceConnection FindChildConnection(int did)
        {
            // Linear search by DeviceConnectionID; returns null when no attached connection has
            // that ID.
            foreach (IDeviceConnection con in _deviceConnectionList)
            {
                if (con.DeviceConnectionID == did)
                {
                    return con;
                }
            }
            return null;
        }

        /// <summary>
        /// Support modes are parsed again on every call. A connection that is already attached is
        /// only reopened; a new one is appended at the end, given this device as parent and opened.
        /// </summary>
        public void AddChildConnection(int did)
        {
            SetSupportMode(did);

            IDeviceConnection con = FindChildConnection(did);
            if (con == null)
            {
                DeviceConnection con2 = new DeviceConnection(did, this);
                _deviceConnectionList.Add(con2);
                con2._parent = this;
                con2.Opened();

                con = con2;
            }
            con.Opened();
        }

        /// <summary>
        /// A new connection goes to index 0 when bFront is set, otherwise to the end, and is tagged
        /// with compInfo. An already attached connection is only reopened. Any exception is
        /// rethrown as a plain Exception that carries only the original message.
        /// </summary>
        public void AddChildConnectionEx(int did, Boolean bFront, CompositeInfo compInfo)
        {
            try
            {
                IDeviceConnection con = FindChildConnection(did);
                if (con == null)
                {
                    DeviceConnection con2 = new DeviceConnection(did, this);
                    con2._parent = this;

                    if (bFront)
                    {
                        _deviceConnectionList.Insert(0, con2);
                    }
                    else
                    {
                        _deviceConnectionList.Add(con2);
                    }
                    con2.CompositeInfo = compInfo;

                    if (compInfo == CompositeInfo.FRONT)
                    {
                        // Only a connection that is both tagged FRONT and inserted at the front
                        // loads the device identity, the phone numbers and the software revision.
                        if (bFront)
                        {
                            //Only Composite Device must fill this properties
                            //due to phone number

                            SetProperties(did);

                            //This part is switched from ConnectionManager to here
                            //due to handset cell phone number is display logitech user view
                            String str = String.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", did);
                            _phoneNumber = (String)Registry.GetValue(str, "PhoneNumber", (String)"");

                            _phoneNumber2 = (String)Registry.GetValue(str, "PhoneNumber2", (String)"");

                            // The revision is looked up in this order: the value already held,
                            // then this ID's registry SoftwareRevision, then a copy found by
                            // SearchBinariVerForDU.
                            if (_softwareRevision == "")
                            {
                                _softwareRevision = (String)Registry.GetValue(str, "SoftwareRevision", (String)"");

                                String modelName = (String)Registry.GetValue(str, "Model Name", (String)"");
                                Debug.WriteLine("modelName2 : " + modelName);
                                if (_softwareRevision == "")
                                    _softwareRevision = SearchBinariVerForDU(modelName, _imei, _CompositeID, did);
                            }
                        }
                    }


                    SetSupportMode(did);

                    //Netsync Usage
                    if (con2.ConnectionMode == ConnectionMode.MMDA)
                    {
                        String key = String.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", did);
                        _softwareRevision = (String)Registry.GetValue(key, "SoftwareRevision", (String)"");
                    }

                    con = con2;
                }

                con.Opened();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        public String BluetoothAddress
        {
            get { return _BluetoothAddress; }
            set { _BluetoothAddress = value; }

        }
        private String _BluetoothAddress = "";
        public bool IsNeedEnableDrive
        {
            get { return _isNeedEnableDrive; }
            set { _isNeedEnableDrive = value; }
        }

        /// <summary>
        /// ConnectionLock, PrivacyLock and Lock follow one rule: setting any of them to
        /// LockInfo.None clears all three, while setting any other value changes only that one.
        /// </summary>
        public LockInfo ConnectionLock
        {
            get { return _connectionLock; }
            set
            {
                _connectionLock = value;

                if (_connectionLock == LockInfo.None)
                {
                    _privacyLock = LockInfo.None;
                    _lockstate = LockInfo.None;
                }
            }
        }

        public LockInfo PrivacyLock
        {
            get { return _privacyLock; }
            set
            {
                _privacyLock = value;

                if (_privacyLock == LockInfo.None)
                {
                    _connectionLock = LockInfo.None;
                    _lockstate = LockInfo.None;
                }
            }
        }

        public int UnlockTryCount
        {
            get { return _unlockTryCount; }
            set { _unlockTryCount = value; }
        }

        /// <summary>
        /// MMDA대상만 지원
        /// </summary>
        public LockInfo Lock
        {
            get
            {
                return _lockstate;
            }

            set
            {
                _lockstate = value;

                if (_lockstate == LockInfo.None)
                {
                    _connectionLock = LockInfo.None;
                    _privacyLock = LockInfo.None;
                }

            }
        }

        public DisconnectionOrigin DisconnectVia
        {
            get { return _disconnectvia; }
            set { _disconnectvia = value; }
        }

        public bool IsSupportPatternLock
        {
            get { return _isSupportPatternLock; }
            set
            {
                _isSupportPatternLock = value;
            }
        }

        /// <summary>
        /// The connection is closed before it is removed, so it is released even though the list no
        /// longer refers to it.
        /// </summary>
        public void RemoveConnection(IDeviceConnection connection)
        {
            connection.Close();
            _deviceConnectionList.Remove(connection);
        }

        /// <summary>
        /// Predicate for Sweep's RemoveAll; returning true for every element empties the list.
        /// </summary>
        static bool PredicateConnection(IDeviceConnection con)
        {
            //always sweep
            return true;
        }

        /// <summary>
        /// Device 제거
        /// </summary>
        public void Sweep()
        {
            // Every connection is closed first and the list is emptied afterwards, because
            // removing items from a List inside its foreach would throw.
            foreach (IDeviceConnection con in _deviceConnectionList)
            {
                con.Close();
            }

            _deviceConnectionList.RemoveAll(PredicateConnection);
        }

        //----------------------------------------------------//
        //Update
        public void AddChildConnectionForVolume(int did, CompositeInfo compInfo, ConnectionMode conMode, VolumeInfo volumeinfo)
        {
            // Reloads identity and the software revision from did, parses the support modes again,
            // then builds a volume connection. Example: after two volumes _wm_drive_count is 2, so
            // the third volume gets hardware index 2 and the counter becomes 3.
            SetProperties(did);

            String str = String.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", did);
            _softwareRevision = (String)Registry.GetValue(str, "SoftwareRevision", (String)"");
            if (_softwareRevision == "")
            {
                String modelName = (String)Registry.GetValue(str, "Model Name", (String)"");
                _softwareRevision = SearchBinariVerForDU(modelName, _imei, _CompositeID, did);
            }

            SetSupportMode(did);

            DeviceConnection con = new DeviceConnection(this, did, conMode, volumeinfo, _wm_drive_count);
            _deviceConnectionList.Add(con);

            con.HarewareIndex = _wm_drive_count;
            _wm_drive_count++;

            con._parent = this;
            con.CompositeInfo = compInfo;

            con.Opened();
        }
        //----------------------------------------------------//
        private bool ExistUMSDrive(int did)
        {
            // True when no DRIVE value is recorded; otherwise the result is DriveInfo.IsReady for
            // the recorded drive.
            bool ret = true;
            String str = String.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", did);
            String drive = (String)Registry.GetValue(str, "DRIVE", (String)"");
            if (drive != "")
            {
                DriveInfo dInfo = new DriveInfo(drive);
                bool isReady = dInfo.IsReady;
                ret = isReady;
            }
            return ret;
        }

        private bool IsUMS(int did)
        {
            // True only when CONNECTIONTYPE is exactly "UMS".
            bool ret = false;
            String key = String.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", did);
            String mode = (String)Registry.GetValue(key, "CONNECTIONTYPE", (String)"");
            if (mode == "UMS")
                ret = true;

            return ret;
        }

        private bool IsMP3(int did)
        {
            bool ret = false;
            String key = String.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", did);
            String type = (String)Registry.GetValue(key, "TYPE", (String)"");
            if (type == "MP3")
                ret = true;

            return ret;
        }

        private bool IsExistConnection(int deviceID, ref DeviceConnection ret_connection)
        {
            // Reports whether a connection with deviceID is attached. ret_connection receives it
            // cast to DeviceConnection, which is null if the match is some other IDeviceConnection
            // type.
            bool isExist = false;
            ret_connection = null;
            foreach (IDeviceConnection i in _deviceConnectionList)
            {
                if (i.DeviceConnectionID == deviceID)
                {
                    isExist = true;
                    ret_connection = i as DeviceConnection;
                    break;
                }
            }
            return isExist;
        }

        public void Opened()
        {
            Debug.WriteLine("Device.Opened()");
            foreach (IDeviceConnection i in _deviceConnectionList)
            {
                i.Opened();
            }
        }

        /// <summary>
        /// UMS connections are always appended. For any other connection, a new Modem connection
        /// goes to index 0 when other connections already exist, and identity is reloaded from it;
        /// otherwise it is appended. Existing connections are reparented and reopened. Exceptions
        /// are rethrown as a plain Exception with only the message.
        /// </summary>
        public void Opened(int deviceID)
        {
            try
            {
                if (IsUMS(deviceID))
                {
                    DeviceConnection conn = null;
                    if (!IsExistConnection(deviceID, ref conn))
                    {
                        conn = new DeviceConnection(deviceID, this);
                        _deviceConnectionList.Add(conn);
                    }

                    conn._parent = this;
                    conn.Opened();
                }
                else
                {
                    DeviceConnection connection = null;
                    if (!IsExistConnection(deviceID, ref connection))
                    {
                        connection = new DeviceConnection(deviceID, this);

                        //Order MODEM Connection first in DeviceConnectionList
                        if ((connection.ConnectionMode == ConnectionMode.Modem) && _deviceConnectionList.Count > 0)
                        {
                            //Due to RNDIS connection don't have ModelName in DB
                            //i assume RNDIS connection is most next of MODEM
                            _deviceConnectionList.Insert(0, connection);

                            SetProperties(deviceID);
                        }
                        else
                        {
                            _deviceConnectionList.Add(connection);
                        }
                    }
                    connection._parent = this;
                    connection.Opened();
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Closes and removes only the first connection with this ID; the break is required,
        /// because continuing the foreach after Remove would throw.
        /// </summary>
        internal void Closed(int deviceID)
        {
            //ReBinding UMS Connection
            foreach (IDeviceConnection i in _deviceConnectionList)
            {
                if (i.DeviceConnectionID == deviceID)
                {
                    i.Close();
                    _deviceConnectionList.Remove(i);
                    break;
                }
            }
        }

        /// <summary>
        /// After CheckCompleteConnect return true
        /// maybe complete nested(composite) device
        /// </summary>
        public void DelayOpen()
        {
            // Reopens every connection and then reports the device as connected to the parent;
            // intended for use once CheckCompleteConnect has returned true.
            foreach (IDeviceConnection i in _deviceConnectionList)
            {
                i.Opened();
            }
            Trace.WriteLine("[DEVICE_EVENT_PREOPENED]DeviceManagementErrorCode.Connected");

            //connection manager에게 connected event 전파
            Parent.ConnectedEvent(this);
        }

        public void UnlockedByWidget()
        {
            Trace.WriteLine("[DEVICE_EVENT_PREOPENED]DeviceManagementErrorCode.Unlocked");

            //connection manager에게 일단 보냄.
            //그러면 다시 착안을 해서 usb밖으로 내보낸다
            DeviceManagementEventArgs eventArgs = new DeviceManagementEventArgs(DeviceManagementErrorCode.DeviceManageMent_Instance_Unlocked, "DeviceManageMent Instance Unlocked");
            // Forwards an Unlocked event to the parent together with this device.
            Parent.UnlockedByWidget(this, eventArgs);
        }

        public List<IDeviceConnection> DeviceConnectionList
        {
            // Returns the live list, so changes made by callers affect this device directly.
            get { return _deviceConnectionList; }
        }

        public List<ConnectionMode> SupportMode
        {
            get { return _supportMode; }
        }

        public String CompositeID
        {
            get { return _CompositeID; }
            set
            {
                _CompositeID = value;
            }
        }

        public String DeviceBinaryFullVersion
        {
            get { return _softwareRevision; }
        }

        public String ModelName
        {
            get { return _modelName; }
            set { _modelName = value; }
        }

        public String DisplayName
        {
            get { return _displayname; }
            set { _displayname = value; }
        }

        public String Name
        {
            get { return _name; }
        }

        public String SerialNumber
        {
            get { return _hardwareID; }
        }

        public String UID
        {
            get { return _UID; }
        }

        public SDPSTATE SDP
        {
            get { return _sdp; }
            set { _sdp = value; }
        }

        public String SDPBase
        {
            get { return _sdpBase; }
        }

        public String ProfilePath
        {
            get { return _profilepath; }
            set { _profilepath = value; }
        }

        public String IMEI { get { return _imei; } }

        public String PhoneNumber
        {
            get { return _phoneNumber; }
            set { _phoneNumber = value; }
        }

        public String PhoneNumber2
        {
            get { return _phoneNumber2; }
            set { _phoneNumber2 = value; }
        }

        /// <summary>
        /// 코드프로파일을 가져옴
        /// Composite이면 Service Mode를 가진 Connection의 프로파일을 가져옴
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        public IDeviceProfile GetDeviceProfile(String category)
        {
            IDeviceProfile profile = null;
            IDeviceConnection con = null;

            // For composite devices, the profile comes from the connection whose ServiceMode is
            // MODEM, but only when exactly one exists; zero or several fall back to the first
            // connection. In every case at least one connection must be attached, because index 0
            // is read directly.
            if (IsCompositeDevice)
            {
                List<IDeviceConnection> Connections = GetServiceModeConnection(ServiceMode.MODEM);
                if (Connections.Count == 1)
                {
                    con = Connections[0];
                }
                else
                {
                    Debug.WriteLine("Device.GetDeviceProfile Error!!!! : not found connection has modem.");
                    con = DeviceConnectionList[0];
                }
            }
            else
            {
                con = DeviceConnectionList[0];
            }
            if (con != null)
            {
                ProfileAccessor dbProfile = new ProfileAccessor(con);
                profile = dbProfile.GetDeviceProfile(category);
            }

            return profile;

        }

        /// <summary>
        /// Always false.
        /// </summary>
        public bool IsModeChanging
        {
            get
            {
                return false;
            }
        }

        public Boolean IsCompositeDevice
        {
            get { return _isCompositeDevice; }
            set { _isCompositeDevice = value; }
        }
        public Boolean IsCompositeVolume
        {
            get { return _isCompositeVolume; }
            set { _isCompositeVolume = value; }
        }
        public Boolean IsWaiting
        {
            get { return _iswaiting; }
            set { _iswaiting = value; }
        }
        public Boolean IsKookpanModem
        {
            get { return _isKookpanModem; }
            set { _isKookpanModem = value; }
        }
        public Boolean IsKookpan
        {
            get { return _isKookpan; }
            set { _isKookpan = value; }
        }

        public SortOfDevice DeviceSort
        {
            get { return _deviceSort; }
            set { _deviceSort = value; }
        }
        public IDeviceManagement Parent { get { return _parent; } }

        public String DriveLetter { get { return _drive; } }

        /// <summary>
        /// currently only pcstudio connection supported only
        /// </summary>
        /// <param name="app"></param>
        /// <returns></returns>
        public bool CheckSupportApp(PROFILECATEGORY_DEVICE app)
        {
            // True when any attached connection reports support for app; the enum is passed as its
            // int value.
            List<IDeviceConnection> cons = null;
            cons = GetSupportAppConnection(app);

            if (cons.Count > 0)
            {
                return true;
            }

            return false;
        }

        public List<IDeviceConnection> GetSupportAppConnection(PROFILECATEGORY_DEVICE app)
        {
            List<IDeviceConnection> list = new List<IDeviceConnection>();
            foreach (IDeviceConnection con in _deviceConnectionList)
            {
                if (con.CheckSupportApp((int)app))
                {
                    list.Add(con);
                }
            }
            return list;
        }

        /// <summary>
        /// Connection중에 checkAllMode인경우 KIES, PCSTUDIO 모두 지원하는 connection만 가능
        /// check
        /// </summary>
        /// <param name="app"></param>
        /// <param name="checkAllMode"></param>
        /// <returns></returns>
        public bool CheckSupportAppEx(PROFILECATEGORY_DEVICE app, Boolean checkAllMode)
        {
            // Works like CheckSupportApp, but each connection applies the checkAllMode restriction
            // itself.
            List<IDeviceConnection> cons = null;
            cons = GetSupportAppConnectionEx(app, checkAllMode);

            if (cons.Count > 0)
            {
                return true;
            }

            return false;
        }

        public List<IDeviceConnection> GetSupportAppConnectionEx(PROFILECATEGORY_DEVICE app, Boolean checkAllMode)
        {
            List<IDeviceConnection> list = new List<IDeviceConnection>();
            foreach (IDeviceConnection con in _deviceConnectionList)
            {
                if (con.CheckSupportAppEx((int)app, checkAllMode))
                {
                    list.Add(con);
                }
            }
            return list;
        }


        public Boolean CheckServiceMode(ServiceMode mode)
        {
            List<IDeviceConnection> cons = null;

            // True when at least one connection has exactly this ServiceMode.
            cons = GetServiceModeConnection(mode);

            if (cons.Count > 0)
            {
                return true;
            }

            return false;
        }

        public List<IDeviceConnection> GetServiceModeConnection(ServiceMode mode)
        {
            List<IDeviceConnection> list = new List<IDeviceConnection>();
            foreach (IDeviceConnection con in _deviceConnectionList)
            {
                if (con.ServiceMode == mode)
                {
                    list.Add(con);
                }
            }
            return list;
        }

        /// <summary>
        /// Adds up the CurrentOperations counts of all connections, and any non-zero total means
        /// working. Example: counts of 0 and 2 give 2, so the device is working.
        /// </summary>
        private void GetWorking()
        {
            int count = 0;

            foreach (IDeviceConnection connection in DeviceConnectionList)
            {
                count += connection.CurrentOperations.Count;
            }

            if (count == 0)
            {
                _isWorking = false;
            }
            else
            {
                _isWorking = true;
            }
        }

        public Boolean IsWorking
        {
            get
            {
                // The getter recomputes the value on each read, so a value stored through the
                // setter lasts only until the next read.
                GetWorking();
                return _isWorking;
            }

            set
            {
                _isWorking = value;
            }
        }

        public Boolean IsBluetoothMode
        {
            get { return _isBluetoothMode; }
            set
            {
                _isBluetoothMode = value;
            }
        }


        public String DeviceStateMsg
        {
            get
            {
                // The getter derives the message from IsWorking on every read, overwriting any
                // value set through the setter.
                if (IsWorking)
                {
                    _deviceStateMsg = Res.DMI_MSG_WORKING_DEVICE;
                }
                else
                {
                    _deviceStateMsg = Res.DMI_MSG_NO_WORKING;
                }

                return _deviceStateMsg;
            }
            set { _deviceStateMsg = value; }
        }

        /// <summary>
        /// Device Type of PCStudio or Application notify
        /// Application Device limited support UCS Connection Only
        /// If COnnected Application Devic Max = 1
        /// </summary>
        public TypeOfAppName PCStudioType
        {
            get { return _pcstudioType; }
            set { _pcstudioType = value; }
        }

        /// <summary>
        /// Not Support Device Guide
        /// </summary>
        public Boolean IsNotSupportDevice
        {
            get { return _isNotSupportDevice; }
            set { _isNotSupportDevice = value; }
        }

        public Boolean IsKiesMode
        {
            get
            {
                // The branches are checked in order. A composite device returns true only if Modem
                // is among the parsed support modes. A foreign-classic device returns the stored
                // flag. A device that is not a Kookpan modem returns true if any connection is
                // Modem, MMDA, BT_PAN, BT_SPP, MTP_BT, RNDIS or WIFI. A Kookpan modem returns
                // false. The setter only affects the foreign-classic branch.
                if (IsCompositeDevice)
                {
                    if (_supportMode.Count > 0)
                    {
                        for (int i = 0; i < _supportMode.Count; i++)
                        {
                            if (_supportMode[i] == ConnectionMode.Modem)
                            {
                                return true;
                            }
                        }
                    }
                    return false;
                }
                if (IsForeignClassic)
                {
                    return _isKiesMode;
                }
                if (!IsKookpanModem)
                {
                    Boolean ret = false;
                    foreach (IDeviceConnection connection in _deviceConnectionList)
                    {
                        if (connection.ConnectionMode == ConnectionMode.Modem)
                        {
                            ret = true;
                            break;
                        }
                        else if (connection.ConnectionMode == ConnectionMode.MMDA)
                        {
                            //Naked Type Bada Phone
                            ret = true;
                            break;
                        }
                        else if (connection.ConnectionMode == ConnectionMode.BT_PAN)
                        {
                            ret = true;
                            break;
                        }
                        else if (connection.ConnectionMode == ConnectionMode.BT_SPP)
                        {
                            ret = true;
                            break;
                        }
                        else if (connection.ConnectionMode == ConnectionMode.MTP_BT)
                        {
                            ret = true;
                            break;
                        }
                        else if (connection.ConnectionMode == ConnectionMode.RNDIS)
                        {
                            ret = true;
                            break;
                        }
                        else if (connection.ConnectionMode == ConnectionMode.WIFI)
                        {
                            ret = true;
                            break;
                        }
                    }
                    return ret;
                }
                return false;
            }

            set
            {
                _isKiesMode = value;
            }

        }

        public void ResetSupportMode(ConnectionMode mode, int count)
        {
            String key;

            // Rewrites CONMODES for the first connection's ID as "AT" followed by count copies of
            // the mode, then clears the list and parses it again. Example: MTP with count 2 gives
            // "AT,MTP,MTP", which becomes Modem, MTP, MTP. For modes other than MTP or UMS, each
            // added token is empty and parses to nothing, leaving only Modem. At least one
            // connection must be attached.
            int did = _deviceConnectionList[0].DeviceConnectionID;
            key = String.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", did);
            String ModeString = (String)Registry.GetValue(key, "CONMODES", (String)"");


            String mode2 = "";
            switch (mode)
            {
                case ConnectionMode.MTP:
                    mode2 = "MTP";
                    break;
                case ConnectionMode.UMS:
                    mode2 = "UMS";
                    break;
            }
            String md = "AT";
            for (int i = 0; i < count; i++)
            {
                md += ",";
                md += mode2;
            }

            Registry.SetValue(key, "CONMODES", md);
            // Clearing first matters because SetSupportMode only appends, so the old entries would
            // otherwise remain next to the new ones.
            _supportMode.RemoveAll(e => { return true; });

            SetSupportMode(did);
        }

        public void RefreshDevice(uint did)
        {
            // Forwards the refresh request for this ID to the parent.
            Parent.RefreshDevice(did);
        }

        public int RefreshDevice2(List<uint> dids)
        {
            return Parent.RefreshDevice2(dids);
        }

        /// <summary>
        /// change mode이전에 인증키를 반환
        /// Modem + UMS Mode에서만 사용한다
        /// </summary>
        /// <returns></returns>
        public String GetCertifiedKey()
        {
            // Kookpan devices take the key from the MMDA connection, which must exist because the
            // result is dereferenced. Other devices use the Modem connection's key, or get null
            // when none is attached.
            if (IsKookpan)
            {
                //KOOKPAN Mode
                return GetMMDAConnection().CertifiedKey;
            }
            else
            {
                IDeviceConnection modemCon = GetModemConnection();

                if (modemCon != null)
                {
                    return modemCon.CertifiedKey;
                }
            }
            return null;
        }

        public bool CheckCertifiedKey(String key)
        {
            // A null or empty key fails at once, and only Kookpan devices validate keys at all;
            // all others get false. After a successful check, every non-modem connection is marked
            // as unlocked.
            if (key == null || key == "")
                return false;

            if (IsKookpan)
            {
                bool result = GetMMDAConnection().CheckCertifiedKey(key);
                if (result)
                {
                    WriteUMSLockInfo();
                }
                return result;
            }
            return false;
        }

        private IDeviceConnection GetMMDAConnection()
        {
            foreach (IDeviceConnection con in DeviceConnectionList)
            {
                if (con.ConnectionMode == ConnectionMode.MMDA)
                {
                    return con;
                }
            }
            return null;
        }

        /// <summary>
        /// AT에 의해서 해제됨을 각 드라이브에 쓴다.
        /// </summary>
        private void WriteUMSLockInfo()
        {
            // Writes UMSLockInfo "0" both into each non-modem connection's registry key and
            // through the parent's SetConnectionProperty.
            String key;
            foreach (IDeviceConnection conn in DeviceConnectionList)
            {
                if (conn.ConnectionMode != ConnectionMode.Modem)
                {
                    key = String.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", conn.DeviceConnectionID);
                    Registry.SetValue(key, "UMSLockInfo", "0", RegistryValueKind.String);
                    Parent.SetConnectionProperty((uint)conn.DeviceConnectionID, "UMSLockInfo", "0");
                }
            }
        }

        public BitmapImage IconImage
        {
            get { return _iconImage; }
            set { _iconImage = value; }
        }

        public int MMDAFreeSize
        {
            get { return _mmdaFreeSize; }
            set { _mmdaFreeSize = value; }
        }

        public bool IsSupportExternalMemory
        {
            get; set;
        }

        public void CheckExternalMemory()
        {
            // CountInternal tallies volumes reported External, and CountExternal tallies those
            // reported Internal. When no Internal volume exists and more than one External one
            // does, the last External volume whose HardwareID lacks "CARD" is relabelled Internal
            // and the change is stored as IsInternalMemory. Example: volumes "CARD0" and "STORE"
            // both External leads to "STORE" becoming Internal. If every External volume contains
            // "CARD", nothing changes.
            int CountInternal = 0;
            int CountExternal = 0;
            IDeviceConnection FileOpenConnection = null;

            foreach (IDeviceConnection conn in DeviceConnectionList)
            {
                if (conn.VolumeInfo == VolumeInfo.External)
                {
                    CountInternal++;
                    if (!conn.HardwareID.Contains("CARD")) //internal storage isn't card!
                    {
                        FileOpenConnection = conn;
                    }
                }
                else if (conn.VolumeInfo == VolumeInfo.Internal)
                {
                    CountExternal++;
                }
            }

            if (CountExternal == 0 && CountInternal > 1)
            {
                foreach (IDeviceConnection conn in DeviceConnectionList)
                {
                    if (conn == FileOpenConnection && conn.VolumeInfo == VolumeInfo.External)
                    {
                        conn.VolumeInfo = VolumeInfo.Internal;

                        conn.SetDeviceDBProperty("IsInternalMemory", "true");

                        // Only a phone connection in UMS mode goes on to SetDeviceInfoForNetsync;
                        // any other connection stops after the flag has been stored.
                        if (conn.TypeOfDevice != ConnectedDeviceType.PHONE || conn.ConnectionMode != ConnectionMode.UMS) //v20n don't use netsync
                        {
                            //set blank from this connection 
                            break;
                        }

                        conn.SetDeviceInfoForNetsync();
                        break;
                    }
                }
            }
        }

        public bool IsPhone()
        {
            // Returns true as soon as any connection's TypeOfDevice is PHONE; it returns false
            // otherwise, including when no connections are attached.
            foreach (IDeviceConnection connection in DeviceConnectionList)
            {
                if (connection.TypeOfDevice == ConnectedDeviceType.PHONE)
                {
                    return true;
                }
                else if (connection.TypeOfDevice == ConnectedDeviceType.PHONE)
                {
                    //back compatiable
                    String sampleKey = connection.GetModelDBProperty("DCAProgID");
                    if (sampleKey != null)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public String TimeZoneVersion
        {
            get
            {
                return _timezoneVersion;
            }
        }

        public Boolean IsNotSupportMode
        {
            get { return _isNotSupportMode; }
            set { _isNotSupportMode = value; }
        }

        public bool CheckTimeZoneVer()
        {
            // True only when the global TimezoneVer value is numerically greater than the device's
            // TZVER. Example: "15" against "12" gives true. Equal, empty, missing or non-numeric
            // values give false, because parse errors are caught and ignored.
            String key = @"HKEY_CURRENT_USER\Software\Quavilor\Kies";
            String timezoneVer = (String)Registry.GetValue(key, "TimezoneVer", (String)"");
            try
            {
                if ((timezoneVer != null) && (timezoneVer != "") && (TimeZoneVersion != null) && (TimeZoneVersion != "") && (Int32.Parse(timezoneVer) > Int32.Parse(TimeZoneVersion)))
                {
                    return true;
                }
            }
            catch (Exception)
            {

            }
            return false;
        }

    };

}
