/*
 * Represents one connection or storage volume of a phone device, building its state from the
 * per-device DeviceDB registry key under HKEY_CURRENT_USER that is named by its device ID. The
 * constructors read the connection type, hardware ID and drive letter from that key and derive the
 * composite kind. SetVolumeInfo and SetCanbeBrowsed refine the volume kind and browsability later,
 * in part by looking at sibling connections in the parent's DeviceConnectionList. Open, Closing
 * and Close move OpenState along and raise OpenStateEvent. Lock, password, mode and key operations
 * either write lock levels onto the parent Device or forward the device ID to the parent's own
 * parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Interface.Device;
using Kies.Common.DeviceServiceLib.DeviceManagement.CoreWraper;
using System.Diagnostics;
using Kies.Locale.Resources;
using Kies.Common.Util;
using System.Windows;

namespace Kies.Common.DeviceServiceLib.DeviceManagement
{
    public class DeviceConnection : IDeviceConnection, IDeviceConnectionInfo, IComparable
    {
        /// <summary>
        /// Also used as the DeviceDB key suffix and as the unsigned ID passed to the parent's
        /// parent in SetPhoneMode, CheckPassword and CheckCertifiedKey.
        /// </summary>
        private int _deviceID;
        private ConnectionMode _connectionMode;
        private OpenState _openState;
        private CDeviceInfo _devInfo;
        private bool _closePhysically = false;
        private bool _saveAll = false;
        private bool _notsaveAll = false;
        /// <summary>
        /// Stays as a bare backslash until a registry drive letter is found; letters are stored as
        /// "X:\".
        /// </summary>
        private string _drive = @"\";
        /// <summary>
        /// Filled by casting the IDevice argument, so passing any other IDevice implementation
        /// throws InvalidCastException.
        /// </summary>
        internal Device _parent;
        private int _hardware_index;
        private CompositeInfo _compositeInfo;
        /// <summary>
        /// Starts as true; only SetVolumeInfo (MTP "OSP" storage), SetCanbeBrowsed and the
        /// CanBeBrowsed setter change it.
        /// </summary>
        private bool _canbebrowsed = true;
        private VolumeInfo _volumeinfo;
        private string _hardwareid = "";
        private string _displayVolumeName = "";
        private bool _isDriveReady;

        /// <summary>
        /// The order matters: SetConnectionInfo fills _connectionMode, which SetCompositeInfo
        /// switches on, and SetDrive picks its registry value from the volume kind as it stands at
        /// that point.
        /// </summary>
        public DeviceConnection(int deviceID, IDevice device)
        {
            this._deviceID = deviceID;
            this._parent = (Device)device;

            SetConnectionInfo();
            // Uses the parent's current connection count, so this must run before anything else
            // changes that list.
            SetHWIndex();
            SetCompositeInfo();
            SetDrive();
        }

        /// <summary>
        /// Unlike the other constructor, mode, volume kind and drive index come from the caller,
        /// and the drive is read only through SetDrive for the given volume kind.
        /// </summary>
        public DeviceConnection(int deviceID, int driveIndex, VolumeInfo volumeInfo, ConnectionMode conMode, IDevice device)
        {
            this._deviceID = deviceID;
            this._hardware_index = driveIndex;
            this._parent = (Device)device;
            this._volumeinfo = volumeInfo;
            this._connectionMode = conMode;

            this._devInfo = new CDeviceInfo(this._deviceID);
            this._closePhysically = false;
            this._saveAll = false;
            this._notsaveAll = false;
            _compositeInfo = CompositeInfo.QUAVILOR_MODEM;
            SetHardwareID(_deviceID);

            SetCompositeInfo();
            SetDrive();
        }

        public string DisplayVolumeName
        {
            get
            {
                return _displayVolumeName;
            }
        }

        public bool IsDriveReady
        {
            get
            {
                return _isDriveReady;
            }
            set
            {
                _isDriveReady = value;
            }
        }

        /// <summary>
        /// Every path assigns _compositeInfo. For a composite parent, a non-empty CONMODES value
        /// gives COMPOSITE; an empty or missing one gives COMPOSITE_EXCEPT_MODEM, since
        /// GetDeviceDBProperty returns "" for both.
        /// </summary>
        private void SetCompositeInfo()
        {
            if (this._parent.IsCompositeDevice)
            {
                if (GetDeviceDBProperty("CONMODES") != "")
                {
                    _compositeInfo = CompositeInfo.COMPOSITE;
                }
                else
                {
                    _compositeInfo = CompositeInfo.COMPOSITE_EXCEPT_MODEM;
                }
            }
            else
            {
                switch (this.ConnectionMode)
                {
                    case ConnectionMode.UMS_FENLEVEL:
                    case ConnectionMode.QUAVILOR_SYMBIAN:
                        {
                            _compositeInfo = CompositeInfo.QUAVILOR_MODEM;

                            break;
                        }
                    case ConnectionMode.WM:
                        {
                            _compositeInfo = CompositeInfo.QUAVILOR_MODEM;
                            // WM connections drop their volume kind, so a later SetDrive reads the
                            // plain DRIVE value.
                            _volumeinfo = VolumeInfo.NONE;
                            break;
                        }
                    default:
                        {
                            _compositeInfo = CompositeInfo.NONE;

                            break;
                        }
                }

            }
        }

        /// <summary>
        /// Locks the shared list so it cannot change during the scan. Only the first MODEM
        /// connection found decides the answer: if it is not browsable, the result is false even
        /// when a later modem is. No modem at all also gives false.
        /// </summary>
        private bool FindCanbeBrowsedModem()
        {
            lock (Parent.DeviceConnectionList)
            {
                foreach (IDeviceConnection ic in Parent.DeviceConnectionList)
                {
                    if (ic.ConnectionMode == ConnectionMode.MODEM)
                    {
                        if (ic.CanBeBrowsed)
                            return true;
                        else
                            return false;
                    }
                }

                return false;
            }

        }

        /// <summary>
        /// Works from CONNECTIONTYPE and IsInternalMemory, with later steps able to override
        /// earlier ones. GetDeviceDBProperty never returns null, so a missing IsInternalMemory
        /// reaches the empty-string branch. Values other than "true", "false" or "" leave the
        /// volume kind as it was.
        /// </summary>
        internal void SetVolumeInfo()
        {
            string isInternalMemory = GetDeviceDBProperty(@"IsInternalMemory");

            string modelname = this.GetDeviceDBProperty("CONNECTIONTYPE");
            // UMS_MMDA returns early and skips SetDisplayVolumeName. An existing EXTERNAL_MEMORY
            // kind is kept. An operator containing "SKT" or "S1" in any case gives internal
            // memory, and anything else gives NONE.
            if (modelname == "UMS_MMDA")
            {
                if (_volumeinfo == VolumeInfo.EXTERNAL_MEMORY)
                {
                    return;
                }
                if (!string.IsNullOrEmpty(_parent.Operator))
                {
                    if (_parent.Operator.ToUpper().Contains("SKT") || _parent.Operator.ToUpper().Contains("S1"))
                    {
                        _volumeinfo = VolumeInfo.INTERNAL_MEMORY;
                        return;
                    }
                }
                _volumeinfo = VolumeInfo.NONE;
                return;
            }
            else if (modelname == "MODEM")
            {
                // Modem connections start from NONE; the IsInternalMemory branches below may still
                // replace it.
                _volumeinfo = VolumeInfo.NONE;
            }


            if (isInternalMemory != null)
            {
                if (isInternalMemory == "true")
                {
                    // For example, if the first modem connection is browsable, a volume flagged as
                    // internal is treated as external memory; otherwise it stays internal.
                    if (FindCanbeBrowsedModem())
                    {
                        _volumeinfo = VolumeInfo.EXTERNAL_MEMORY;
                    }
                    else
                    {
                        _volumeinfo = VolumeInfo.INTERNAL_MEMORY;
                    }

                    
                }
                else if (isInternalMemory == "false")
                {
                    _volumeinfo = VolumeInfo.EXTERNAL_MEMORY;
                }
                else if (isInternalMemory == "")
                {
                    if (modelname == "MODEM")
                    {
                        // A modem with an empty flag becomes internal memory only when the first
                        // modem is browsable; otherwise it keeps the NONE set above.
                        if (FindCanbeBrowsedModem())
                        {
                            _volumeinfo = VolumeInfo.INTERNAL_MEMORY;
                        }

                    }
                    else if (modelname == "UMS")
                    {
                        _volumeinfo = VolumeInfo.EXTERNAL_MEMORY;
                    }
                    else
                    {
                        _volumeinfo = VolumeInfo.INTERNAL_MEMORY;
                    }
                }

            }

            // For MTP the storage NAME takes priority over the flag. The checks run in order
            // "OSP", "Card", "Phone", so a name containing both "OSP" and "Card" is treated as
            // OSP. OSP storage also stops browsing, and any other name defaults to internal
            // memory.
            if (modelname == "MTP")
            {
                string name = GetDeviceDBProperty("NAME");
                if(name.Contains("OSP"))
                {
                    _volumeinfo = VolumeInfo.OSP;
                    _canbebrowsed = false;
                }
                else if (name.Contains("Card"))
                {
                    _volumeinfo = VolumeInfo.EXTERNAL_MEMORY;
                } else if(name.Contains("Phone"))
                {
                    _volumeinfo = VolumeInfo.INTERNAL_MEMORY;
                }
                else
                {
                    _volumeinfo = VolumeInfo.INTERNAL_MEMORY;
                }
            }
            else if (modelname == "WM")
            {
                // The flag is read per drive, e.g. hardware index 2 reads "IsInternalMemory2".
                // Because the value is never null, a missing flag falls into the else branch and
                // gives external memory.
                string isInternalMemory_wm = string.Format("IsInternalMemory{0}", this.HardwareIndex);
                string isInternalMemory_wm_has = GetDeviceDBProperty(isInternalMemory_wm);

                if (isInternalMemory_wm_has != null)
                {
                    if (isInternalMemory_wm_has == "true")
                    {
                        this.VolumeInfo = VolumeInfo.INTERNAL_MEMORY;
                    }
                    else
                    {
                        this.VolumeInfo = VolumeInfo.EXTERNAL_MEMORY;
                    }
                }
            }

            // The display name is refreshed only on paths that reach the end, so it always matches
            // the final volume kind.
            SetDisplayVolumeName();
        }

        /// <summary>
        /// Internal and external memory get localized names. Any other kind uses its enum name only
        /// when no display name is set yet, so a name given through the overload below survives
        /// later calls.
        /// </summary>
        public void SetDisplayVolumeName()
        {
            if (VolumeInfo == VolumeInfo.INTERNAL_MEMORY)
            {
                _displayVolumeName = Res.MNU_InternalMemory;
            }else if(VolumeInfo == VolumeInfo.EXTERNAL_MEMORY)
            {
                _displayVolumeName = Res.MNU_ExteriorMemory;
            }else if((string.IsNullOrEmpty(_displayVolumeName)))
            {
                _displayVolumeName = VolumeInfo.ToString();
            }
        }

        public void SetDisplayVolumeName(string displayname)
        {
            _displayVolumeName = displayname;
        }

        #region DeviceConnectionInfoInterface

        /// <summary>
        /// With an empty list the index keeps its default of 0; otherwise it equals the count. For
        /// example, two existing connections give index 2.
        /// </summary>
        private void SetHWIndex()
        {
            if (_parent.DeviceConnectionList.Count > 0)
            {
                this._hardware_index = _parent.DeviceConnectionList.Count;
            }
        }

        /// <summary>
        /// NONE reads DRIVE, INTERNAL_MEMORY reads InternalDrive and EXTERNAL_MEMORY reads
        /// ExternalDrive. Any other volume kind, or an empty or missing value, leaves _drive
        /// unchanged. A value of "E" becomes "E:\".
        /// </summary>
        private void SetDrive()
        {
            String deviceDbKeyName = String.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", this._deviceID);

            if (_volumeinfo == VolumeInfo.NONE)
            {
                string driveLetter = (string)Registry.GetValue(deviceDbKeyName, "DRIVE", "");

                if (driveLetter != null && driveLetter.Length > 0)
                {
                    _drive = String.Format(@"{0:s}:\", driveLetter);
                }

            }
            else if (_volumeinfo == VolumeInfo.INTERNAL_MEMORY)
            {
                string driveLetter = (string)Registry.GetValue(deviceDbKeyName, "InternalDrive", "");

                if (driveLetter != null && driveLetter.Length > 0)
                {
                    _drive = String.Format(@"{0:s}:\", driveLetter);
                }
            }
            else if (_volumeinfo == VolumeInfo.EXTERNAL_MEMORY)
            {
                string driveLetter = (string)Registry.GetValue(deviceDbKeyName, "ExternalDrive", "");

                if (driveLetter != null && driveLetter.Length > 0)
                {
                    _drive = String.Format(@"{0:s}:\", driveLetter);
                }
            }
        }

        /// <summary>
        /// Registry.GetValue returns null when the key is missing and "" when only the value is
        /// missing, so _hardwareid can be either.
        /// </summary>
        private void SetHardwareID(int deviceID)
        {
            String deviceDbKeyName = String.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", deviceID);
            _hardwareid = (string)Registry.GetValue(deviceDbKeyName, "HARDWAREID", "");
        }

        /// <summary>
        /// Resets the save and close flags and creates a fresh CDeviceInfo for this ID before
        /// reading the registry.
        /// </summary>
        private void SetConnectionInfo()
        {
            this._devInfo = new CDeviceInfo(this._deviceID);
            this._closePhysically = false;
            this._saveAll = false;
            this._notsaveAll = false;

            _compositeInfo = CompositeInfo.NONE;

            SetHardwareID(_deviceID);

            string strDeviceDBKeyName = String.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", _deviceID);
            string mode = (string)Registry.GetValue(strDeviceDBKeyName, "CONNECTIONTYPE", "");

            if (mode != null)
            {
                // "WIFI" maps to MODEM, like "MODEM" itself. An unknown or missing type leaves
                // _connectionMode at its default enum value.
                if (mode == "MODEM")
                    this._connectionMode = ConnectionMode.MODEM;
                else if (mode == "MTP")
                    this._connectionMode = ConnectionMode.MTP;
                else if (mode == "UMS")
                    this._connectionMode = ConnectionMode.UMS;
                else if (mode == "UMS_MMDA")
                    this._connectionMode = ConnectionMode.UMS_FENLEVEL;
                else if (mode == "BLUETOOTH")
                    this._connectionMode = ConnectionMode.BLUETOOTH;
                else if (mode == "SYMBIAN_S60")
                    this._connectionMode = ConnectionMode.QUAVILOR_SYMBIAN;
                else if (mode == "WM")
                    this._connectionMode = ConnectionMode.WM;
                else if (mode == "WIFI")
                    this._connectionMode = ConnectionMode.MODEM;

            }

            // This sets _drive from DRIVE no matter what the volume kind is; SetDrive, called
            // later by the constructor, may replace it.
            string driveLetter = (string)Registry.GetValue(strDeviceDBKeyName, "DRIVE", "");
            if (driveLetter != null && driveLetter.Length > 0)
            {
                this._drive = String.Format(@"{0:s}:\", driveLetter);
            }

        }

        /// <summary>
        /// Returns "" when the key or value is missing, and never returns null. The "Not Exist"
        /// default is checked before GetValueKind, because GetValueKind throws for a value that
        /// does not exist. Binary values are passed through AES.Decrypt; all others are read as
        /// strings.
        /// </summary>
        public string GetDeviceDBProperty(string property)
        {
            String deviceDbKeyName = String.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", this._deviceID);
            string value = string.Empty;

            RegistryKey modelIDKey = Registry.CurrentUser.OpenSubKey(deviceDbKeyName.Replace(@"HKEY_CURRENT_USER\", string.Empty));
            if (modelIDKey == null)
                return value;

            if (Registry.GetValue(deviceDbKeyName, property, "Not Exist").ToString() != "Not Exist" &&
                modelIDKey.GetValueKind(property) == RegistryValueKind.Binary)
            {
                value = AES.Decrypt((byte[])Registry.GetValue(deviceDbKeyName, property, ""));
            }
            else
            {
                value = (string)Registry.GetValue(deviceDbKeyName, property, "");
            }

            modelIDKey.Close();

            if (value == null)
                value = "";

            return value;
        }

        /// <summary>
        /// A null value is ignored. Registry.SetValue creates the key if needed and writes the
        /// value as a plain string, even for properties that GetDeviceDBProperty would otherwise
        /// decrypt from binary.
        /// </summary>
        public void SetDeviceDBProperty(string property, string value)
        {
            String deviceDbKeyName = String.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", this._deviceID);

            if (value != null)
            {
                Registry.SetValue(deviceDbKeyName, property, value);
            }
        }

        /// <summary>
        /// Modes with no mapping, such as any TargetMode value not listed here, are still
        /// forwarded, with an empty mode name. The returned value is whatever the parent's parent
        /// reports.
        /// </summary>
        public bool SetPhoneMode(TargetMode mode)
        {
            bool bRet = false;

            string strModeName = "";

            if (TargetMode.MODEM == mode)
            {
                strModeName = "AT";
            }
            else if (TargetMode.OBEX == mode)
            {
                strModeName = "OBEX";
            }
            else if (TargetMode.HSP == mode)
            {
                strModeName = "HSP";
            }
            else if (TargetMode.MTP == mode)
            {
                strModeName = "MTP";
            }
            else if (TargetMode.MASS_STORAGE == mode)
            {
                strModeName = "UMS";
            }

            bRet = this._parent.Parent.SetPhoneMode((uint)this.DeviceConnectionID, strModeName);

            return bRet;
        }


        /// <summary>
        /// The empty delegate means the event can be raised without a null check, even when nobody
        /// has subscribed.
        /// </summary>
        public event EventHandler<DeviceConnectionEventArgs> OpenStateEvent = delegate { };

        /// <summary>
        /// Sets the same state and sends the same event as Open. The difference is that exceptions
        /// from handlers are shown in a message box instead of reaching the caller.
        /// </summary>
        public void Opened()
        {
            try
            {
                _openState = OpenState.OPENED;
                DeviceConnectionEventArgs evt = new DeviceConnectionEventArgs(DeviceConnectionErrorCode.SUCCESS, "DeviceConnection Instance Opend");
                this.OpenStateEvent(this, evt);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message + e.StackTrace);
            }

        }
        public void Open()
        {
            _openState = OpenState.OPENED;
            DeviceConnectionEventArgs evt = new DeviceConnectionEventArgs(DeviceConnectionErrorCode.SUCCESS, "DeviceConnection Instance Opend");

            this.OpenStateEvent(this, evt);
        }

        /// <summary>
        /// Handlers can add entries to evt.fromWidgets. The list is cleared first so the caller
        /// gets only what this round of handlers added.
        /// </summary>
        public List<string> Closing()
        {
            _openState = OpenState.CLOSING;
            DeviceConnectionEventArgs evt = new DeviceConnectionEventArgs(DeviceConnectionErrorCode.CLOSING, "DeviceConnection Instance Closing");
            evt.fromWidgets.Clear();

            OpenStateEvent(this, evt);

            return evt.fromWidgets;
        }

        /// <summary>
        /// Close can be called more than once: the event is raised only on the first move into
        /// CLOSED. Handler exceptions are traced and do not reach the caller.
        /// </summary>
        public void Close()
        {
            if (_openState != OpenState.CLOSED)
            {
                _openState = OpenState.CLOSED;

                DeviceConnectionEventArgs evt = new
                        DeviceConnectionEventArgs(DeviceConnectionErrorCode.SUCCESS_CLOSED, "DeviceConnection Instance Closed");
                try
                {

                    this.OpenStateEvent(this, evt);
                }
                catch (Exception e)
                {
                    Trace.WriteLine("[KIESDM] " + e.Message);
                }

            }
        }

        /// <summary>
        /// Reads model data through the CDeviceInfo created for this device ID, not through the
        /// DeviceDB key.
        /// </summary>
        public string GetModelDBProperty(string propName)
        {
            String modelValue = this._devInfo.GetModelDBProperty(propName);
            return modelValue;
        }


        public bool SaveAll
        {
            get
            {
                return _saveAll;
            }
            set
            {
                _saveAll = value;
            }
        }


        public bool NotSaveAll
        {
            get
            {
                return _notsaveAll;
            }
            set
            {
                _notsaveAll = value;
            }
        }


        public bool ClosePhysically
        {
            get
            {
                return _closePhysically;
            }
            set
            {
                _closePhysically = value;
            }
        }


        public string Drive
        {
            get
            {
                return _drive;
            }
        }

        public int HardwareIndex
        {
            get
            {
                return _hardware_index;
            }
            set
            {
                _hardware_index = value;
            }
        }

        public OpenState OpenState
        {
            get
            {
                return _openState;
            }
        }


        public ConnectionMode ConnectionMode
        {
            get
            {
                return _connectionMode;
            }
        }

        public CompositeInfo CompositeInfo
        {
            get
            {
                return _compositeInfo;
            }
            set
            {
                _compositeInfo = value;
            }
        }

        /// <summary>
        /// Setting this does not refresh Drive or the display name; SetDrive and
        /// SetDisplayVolumeName are not called again.
        /// </summary>
        public VolumeInfo VolumeInfo
        {
            get
            {
                return _volumeinfo;
            }
            set
            {
                _volumeinfo = value;
            }
        }

        public int DeviceConnectionID
        {
            get
            {
                return _deviceID;
            }

        }

        public IDeviceInfo Parent
        {
            get
            {
                return _parent;
            }
        }

        public bool CanBeBrowsed
        {
            get
            {
                return _canbebrowsed;
            }
            set
            {
                _canbebrowsed = value;
            }
        }

        /// <summary>
        /// The parent's parent returns 0 for success, 1 for failure and 2 for a timeout. Any other
        /// code stays at the default of failure.
        /// </summary>
        public LockResponseInfo CheckPassword(string password)
        {
            LockResponseInfo type = LockResponseInfo.LOCK_RESPONSE_FAIL;
            int ret = _parent.Parent.CheckPassword((uint)this.DeviceConnectionID, password);
            if (ret == 0) type = LockResponseInfo.LOCK_RESPONSE_SUCCESS;
            else if (ret == 1) type = LockResponseInfo.LOCK_RESPONSE_FAIL;
            else if (ret == 2) type = LockResponseInfo.LOCK_RESPONSE_TIMEOUT;
            return type;
        }

        private string GetCheckLock()
        {
            String checkLock = "";
            string deviceDbKeyName = String.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", this.DeviceConnectionID);
            checkLock = (string)Registry.GetValue(deviceDbKeyName, "CheckLock", "");
            return checkLock;
        }

        /// <summary>
        /// A DCAProgID containing "DU" (in any case) means locked when UMSLockInfo is non-empty.
        /// Otherwise PRIVACY_LOCK is a comma list: "0,1,0" stops at the "1" and returns true, while
        /// "0,0" or "" returns false. Entries other than "0" and "1" are skipped.
        /// </summary>
        private bool CheckPrivacyValue()
        {
            bool bRet = false;

            string bl = this.GetModelDBProperty(@"DCAProgID");

            if (bl != null && bl.ToUpper().Contains("DU"))
            {
                string userValue = this.GetDeviceDBProperty(@"UMSLockInfo");

                if (userValue != "")
                {
                    bRet = true;
                }
            }
            else
            {
                string privacyLock = this.GetDeviceDBProperty(@"PRIVACY_LOCK");

                if (privacyLock != "")
                {
                    string[] lockArray = privacyLock.Split(',');

                    for (int index = 0; index < lockArray.Length; index++)
                    {
                        if (lockArray.Length > 0)
                        {
                            string value = lockArray[index];

                            if (value == "1")
                            {
                                bRet = true;
                                break;
                            }
                            else if (value == "0")
                            {
                                bRet = false;
                            }
                        }
                    }
                }
            }
            return bRet;
        }

        /// <summary>
        /// Any ConnectionLock or PrivacyLock level other than NOT_LOCK, including the device- and
        /// function-level values, becomes a plain LOCK. It uses whatever
        /// SetDeviceConnectionLockState last stored.
        /// </summary>
        public void SetDeviceLockState()
        {

            if (_parent.ConnectionLock == LockInfo.NOT_LOCK && _parent.PrivacyLock == LockInfo.NOT_LOCK)
            {
                _parent.Lock = LockInfo.NOT_LOCK;
            }
            else
            {
                _parent.Lock = LockInfo.LOCK;
            }
        }

        /// <summary>
        /// Only modem connections update the parent. CheckLock is compared without regard to case,
        /// so "true" and "TRUE" both lock, and any other text clears the lock.
        /// </summary>
        public void SetDeviceConnectionLockState()
        {
            if (this.ConnectionMode != ConnectionMode.MODEM)
                return;

            string strCheckLock = this.GetCheckLock().ToUpperInvariant();

            if (strCheckLock == "TRUE")
            {
                _parent.ConnectionLock = LockInfo.LOCK;
            }
            else if (strCheckLock == "DEVICE")
            {
                _parent.ConnectionLock = LockInfo.DEVICE_LEVEL_LOCK;
            }
            else if (strCheckLock == "FUNCTION")
            {
                _parent.ConnectionLock = LockInfo.FUNCTION_LEVEL_LOCK;
            }
            else
            {
                _parent.ConnectionLock = LockInfo.NOT_LOCK;
            }
        }

        /// <summary>
        /// Gives four uppercase hex digits, e.g. 255 gives "00FF" and -1 gives "FFFF".
        /// </summary>
        private string ConvertHEX(short num)
        {
            string returnString = "";

            returnString = num.ToString("X4");

            return returnString;
        }

        /// <summary>
        /// A Bluetooth USBHARDWAREID always allows browsing. Otherwise the rule depends on the
        /// connection mode, and modes without a rule, or conditions that do not match below, keep
        /// the current value.
        /// </summary>
        internal void SetCanbeBrowsed(ProfileAccessor pa, IDeviceProfile profile)
        {
            string strDeviceDBKeyName = String.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", this.DeviceConnectionID);
            var hardware = Microsoft.Win32.Registry.GetValue(strDeviceDBKeyName, "USBHARDWAREID", null) as string;

            if (hardware != null && hardware.Contains("BLUETOOTH"))
            {
                this._canbebrowsed = true;
                return;
            }
            if (ConnectionMode == ConnectionMode.MODEM)
            {
                try
                {
                    string str = profile.GetPropertyValue((int)PropertyID.CAN_BE_BROWSED);

                    // Network-connected devices can always be browsed. A profile error counts as
                    // not browsable.
                    if ((str != null && str.ToLower().Contains("true")) || Parent.DeviceConnectionMode == DeviceConnectMode.NETWORK)
                    {
                        this._canbebrowsed = true;
                    }
                    else
                        this._canbebrowsed = false;
                }
                catch (Exception)
                {
                    this._canbebrowsed = false;
                }

            }
            else if (this.ConnectionMode == ConnectionMode.UMS_FENLEVEL)
            {
                // && binds tighter than ||, so this reads: operator contains "skt", or an
                // MmdaDevice parent with internal memory. Inside, SCH-W880 with no volume kind is
                // the one case that is refused.
                if ((_parent.Operator != null && _parent.Operator.ToLower().Contains("skt")) || this._parent is MmdaDevice
                    && this._volumeinfo == VolumeInfo.INTERNAL_MEMORY)
                {
                    if (Parent.ModelName.ToUpper().Equals("SCH-W880") && _volumeinfo == VolumeInfo.NONE)
                    {
                        _canbebrowsed = false;
                        return;
                    }
                    else
                    {
                        _canbebrowsed = true;
                        return;
                    }

                }
                else if (_parent.Operator != null && _parent.Operator.ToLower().Contains("s1"))
                {
                    _canbebrowsed = true;
                    return;
                }
                _canbebrowsed = false;
            }
            else if (ConnectionMode == ConnectionMode.QUAVILOR_SYMBIAN)
            {
                // Only volumes that are neither NONE nor external memory lose browsing; the others
                // keep their current value.
                if (VolumeInfo != VolumeInfo.NONE && VolumeInfo != VolumeInfo.EXTERNAL_MEMORY)
                {
                    _canbebrowsed = false;
                    return;
                }

            }
            else if (this.ConnectionMode == ConnectionMode.MTP)
            {
                // OSP, MTP_OSP and both MediaStore kinds cannot be browsed. Other MTP volumes keep
                // their current value.
                if (this.ConnectionMode == ConnectionMode.MTP && _volumeinfo == VolumeInfo.OSP ||
                (this.ConnectionMode == ConnectionMode.MTP && _volumeinfo == VolumeInfo.MTP_OSP) ||
                (this.ConnectionMode == ConnectionMode.MTP && _volumeinfo == VolumeInfo.MediaStore1) ||
                (this.ConnectionMode == ConnectionMode.MTP && _volumeinfo == VolumeInfo.MediaStore2))
                {
                    _canbebrowsed = false;
                }
            }

        }

        /// <summary>
        /// Compares without regard to case, so only "true" in any casing gives true. The value must
        /// not be null.
        /// </summary>
        public bool GetConvertValue(string value)
        {
            if (value.ToLower() == "true")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// External memory first tries the next property ID, e.g. category 10 reads property 11,
        /// and falls back to category itself when that is null. All other volume kinds read
        /// category directly.
        /// </summary>
        public string GetFolderfromMemoryType(IDeviceProfile profile, int category)
        {
            string returnStr = null;

            if (_volumeinfo == VolumeInfo.EXTERNAL_MEMORY)
            {
                returnStr = profile.GetPropertyValue(category + 1);
            }

            if (returnStr == null)
            {
                returnStr = profile.GetPropertyValue(category);
            }

            return returnStr;
        }

        /// <summary>
        /// BLUETOOTH and any unlisted mode give 0. MTP gives 7 instead of 3 when the parent uses
        /// WPD.
        /// </summary>
        public int GetConnectionModeIndex()
        {
            int index = 0;

            switch (_connectionMode)
            {
                case ConnectionMode.MODEM:
                    index = 1;
                    break;
                case ConnectionMode.UMS:
                    index = 2;
                    break;
                case ConnectionMode.MTP:
                    if (_parent.IsUsedWPD)
                    {
                        index = 7; //MTP_WPD
                    }
                    else
                    {
                        index = 3;  //MTP

                    }
                    break;
                case ConnectionMode.UMS_FENLEVEL:
                    index = 4;
                    break;
                case ConnectionMode.WM:
                    index = 5;
                    break;
                case ConnectionMode.QUAVILOR_SYMBIAN:
                    index = 6;
                    break;
            }

            return index;
        }
        /// <summary>
        /// Only a return code of 0 from the parent's parent counts as certified.
        /// </summary>
        public bool CheckCertifiedKey(string key)
        {
            UInt32 nOP = (UInt32)DeviceConnectionID;

            int ret_value;
            ret_value = _parent.Parent.CheckCertifiedKey(nOP, key);

            return (ret_value == 0 ? true : false);
        }

        public string HardwareID
        {
            get
            {
                return _hardwareid;
            }
        }

        #endregion

        /// <summary>
        /// Removes the storage name from the end of NAME, along with trailing spaces and dashes.
        /// For example, NAME "MyPhone - Card" with StorageName "Card" gives "MyPhone". A missing
        /// NAME gives "".
        /// </summary>
        public string GetPathName()
        {
            string name = this.GetDeviceDBProperty("NAME");
            string storagename = this.GetDeviceDBProperty("StorageName");
            if (string.IsNullOrEmpty(name))
                return string.Empty;

            if (!string.IsNullOrEmpty(storagename) && name.EndsWith(storagename))
            {
                name = name.Substring(0, name.LastIndexOf(storagename));
                char[] temp = new char[] { ' ', '-' };
                name = name.TrimEnd(temp);
            }
            return name;

        }

        #region IComparable Members

        /// <summary>
        /// Sorts by the VolumeInfo enum value, then by CanBeBrowsed with false before true. Objects
        /// that are not a DeviceConnection, and any exception, compare as equal.
        /// </summary>
        public int CompareTo(object obj)
        {
            DeviceConnection temp = obj as DeviceConnection;
            if (temp == null)
                return 0;

            int nResult = 0;
            try
            {
                nResult = this.VolumeInfo.CompareTo(temp.VolumeInfo);
                if (nResult == 0)
                {
                    nResult = this.CanBeBrowsed.CompareTo(temp.CanBeBrowsed);
                }
                return nResult;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        #endregion
    }
}
