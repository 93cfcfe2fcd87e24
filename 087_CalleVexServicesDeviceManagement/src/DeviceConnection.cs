/*
 * Represents one connection of a device, meaning one connection mode and volume, and turns
 * per-connection registry settings and device profiles into state for its parent IDevice. The
 * constructors read the connection's DeviceDB registry key. StartOperation and EndOperation keep
 * per-operation counters and a list that drive WorkingState events, while Open, Opened, Closing
 * and Close move OpenState and raise OpenStateEvent. Opened can call SetDeviceProfile, which
 * refreshes profile files through the parent chain and then runs SetDeviceInfo before
 * SetContentsProfile. Together they fill a shared DeviceProfileInfo with apps, service mode, media
 * formats, folders and conversion defaults, some of which are written back to the registry. The
 * lock methods compute lock states from registry values and store them on the parent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.IO;
using System.Windows;
using System.Diagnostics;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
using System.Linq;

using CalleVex.Common;

using CalleVex.Common.Data;
using CalleVex.Common.Util;
using CalleVex.Common.Resources;
using CalleVex.Common.Interfaces.DeviceManagement;


using CalleVex.Services.DeviceManagementImpl.CoreWraper;


namespace CalleVex.Services.DeviceManagementImpl
{
    /// <summary>
    /// Most members read or write the registry key DeviceDB\{id} under the current user, where id
    /// is this connection's ID. Calls that act on the device go through Parent.Parent, with that ID
    /// cast to uint.
    /// </summary>
    public class DeviceConnection : IDeviceConnection
    {

        /// <summary>
        /// Stays "" unless SetConnectionInfo reads USBHARDWAREID; the public setter can also
        /// replace it.
        /// </summary>
        private String _usbhwid = "";
        /// <summary>
        /// Connection ID. It forms the DeviceDB registry key and, cast to uint, is the handle
        /// passed to Parent.Parent calls. Only SetConnectionInfo sets it.
        /// </summary>
        private int _deviceID;
        private ConnectionMode _connectionMode;
        private ConnectedDeviceType _connectedDeviceType;
        private OpenState _openState;
        private String _displayName;
        private String _modelName;
        private String _drive;
        private String _phoneNumber;
        private String _phoneNumber2;
        private String _targetMarket;
        /// <summary>
        /// Starts true; SetCanbeBrowsed and SetDeviceInfo may clear it. Sibling connections read
        /// the modem connection's value through FindCanbeBrowsedModem, and GetDefaultConvertValue
        /// skips all of its work when this is false.
        /// </summary>
        private bool _canbebrowsed = true;
        private String _deviceType;
        private String _platform;
        /// <summary>
        /// Model database lookup for this connection ID, created in SetConnectionInfo.
        /// GetModelDBProperty depends on it, and the parameterless constructor leaves it null.
        /// </summary>
        private CDeviceInfo _devInfo;

        /// <summary>
        /// Holds one entry for each StartOperation call that has not yet ended; duplicates are
        /// allowed and EndOperation removes one matching entry at a time. The count of this list,
        /// not the counters below, decides when WorkingState reports idle.
        /// </summary>
        private List<DeviceConnectionOperation> _currentOperations = new List<DeviceConnectionOperation>();

        /// <summary>
        /// SetConnectionInfo resets these three flags to false; otherwise they only change through
        /// their public properties.
        /// </summary>
        private bool _closePhysically;
        private bool _saveAll;
        private bool _notsaveAll;

        /// <summary>
        /// Owning device. It is assigned before SetConnectionInfo runs, because that method already
        /// writes phone numbers, device sort and client type onto it.
        /// </summary>
        internal IDevice _parent;


        /// <summary>
        /// Seeded from the TwoPhoneSupport, TwoPhoneService and TWOPHONEMODE registry values, then
        /// replaced from profile fields in SetDeviceInfo when a device profile loads.
        /// </summary>
        private bool _twoPhoneSupport;
        private bool _twoPhoneService;
        private TwoPhoneMode _currentTwoPhoneMode;

        /// <summary>
        /// Position among the parent's connections that share this mode. In WM mode, SetVolumeInfo
        /// treats index 0 as the OSP volume and uses the index to build the IsInternalMemory{n}
        /// value name.
        /// </summary>
        private int _hardware_index;

        /// <summary>
        /// Starts with a no-op handler, so Open, Opened, Closing and Close can raise it without a
        /// null check.
        /// </summary>
        public event EventHandler<DeviceConnectionEventArgs> OpenStateEvent = (e, o) => { };

        /// <summary>
        /// One counter per DeviceConnectionOperation value. They are unsigned, and EndOperation
        /// stops them at 0, so an extra EndOperation cannot wrap them around to a huge value.
        /// </summary>
        private uint _syncCount;
        private uint _transCount;
        private uint _editCount;
        private uint _playCount;
        private uint _burnCount;
        private uint _ripCount;
        private uint _activeCount;
        private uint _firmwareUpdate;


        /// <summary>
        /// Raised with true on every StartOperation, and with false when the operation list is
        /// empty after an EndOperation.
        /// </summary>
        public event EventHandler<DeviceWorkingEventArgs> WorkingState = (e, o) => { };



        /// <summary>
        /// UNCLASSIFIED until SetServiceMode finds a matching profile mode. Its enum name is part
        /// of the key that CheckSupportAppEx builds when it is not checking all modes.
        /// </summary>
        private ServiceMode _serviceMode;
        private CompositeInfo _compositeInfo;
        /// <summary>
        /// Which storage this connection exposes: OSP, Internal or External. It selects the
        /// registry drive value in SetDrive, the card folder fields in GetFolderfromMemoryType, and
        /// several browse rules in SetCanbeBrowsed.
        /// </summary>
        private VolumeInfo _volumeinfo;

        /// <summary>
        /// Accumulates everything parsed from the profiles. GetSupportApp,
        /// GetPhoneFileSystemRigths, GetSupportDetailItem, GetDefaultFolder and
        /// GetBackupRestoreTarget add to its lists. Nothing in this class clears them, so another
        /// SetDeviceProfile run adds further entries.
        /// </summary>
        private DeviceProfileInfo _deviceProfileInfo = new DeviceProfileInfo();

        /// <summary>
        /// _pa and _deviceProfile are created on demand by CheckSupportAppEx and CheckSupportIC,
        /// and replaced by SetDeviceProfile. A null profile is looked up again on the next call.
        /// </summary>
        private ProfileAccessor _pa;
        private IDeviceProfile _deviceProfile;
        private IDeviceProfile _contentsProfile;

        /// <summary>
        /// Text label for the mode. SetConnectionInfo first sets it from CONNECTIONTYPE, and
        /// SetServiceMode overwrites it when a profile mode matches.
        /// </summary>
        private String _modeDesc = "";


        /// <summary>
        /// GetDefaultFolder sets this to true when the audio default folder is the literal
        /// DynamicRequest.
        /// </summary>
        private bool _originalWinMo;
        /// <summary>
        /// True only after SetDeviceProfile has loaded a device profile and run both info passes.
        /// UpdateDeviceProfile reads it on sibling connections to decide whether to reload them.
        /// </summary>
        private bool _isProfileLoadComplete;

        /// <summary>
        /// Only set to true here, from the NoConversion profile field; a later profile without that
        /// field does not reset it.
        /// </summary>
        private bool _isDisableAllFiles;


        /// <summary>
        /// Holds the last password passed to CheckPassword, whatever the device answered.
        /// </summary>
        private String _password = "";

        private bool _IsPopSecurityWindow;



        /// <summary>
        /// Leaves every field at its default. No registry read happens, and _parent and _devInfo
        /// stay null, so members that go through Parent or GetModelDBProperty need one of the other
        /// constructors.
        /// </summary>
        public DeviceConnection()
        {

        }

        /// <summary>
        /// SetConnectionInfo must run before SetHWIndex, because SetHWIndex compares sibling modes
        /// against the ConnectionMode that SetConnectionInfo reads from the registry.
        /// </summary>
        public DeviceConnection(int deviceID, IDevice device)
        {

            _parent = device;
            SetConnectionInfo(deviceID);
            SetHWIndex();
        }
        /// <summary>
        /// The mode and volume given by the caller override what SetConnectionInfo read, but the
        /// mode description derived from the registry mode stays. _volumeinfo is assigned before
        /// SetDrive because SetDrive chooses the registry drive value by volume. If that value is
        /// empty, the DRIVE-based text from SetConnectionInfo is kept.
        /// </summary>
        public DeviceConnection(IDevice device, int deviceID, ConnectionMode mode, VolumeInfo volumeinfo, int index)
        {

            _parent = device;
            SetConnectionInfo(deviceID);

            _connectionMode = mode;
            _volumeinfo = volumeinfo;
            _hardware_index = index;

            SetDrive(deviceID);


        }



        /// <summary>
        /// Looks only at the first connection of the parent whose mode is Modem and returns its
        /// CanBeBrowsed; with no modem connection it returns false. For example, a list of UMS,
        /// Modem (not browsable), Modem (browsable) gives false.
        /// </summary>
        private bool FindCanbeBrowsedModem()
        {
            foreach (IDeviceConnection conn in this.Parent.DeviceConnectionList)
            {
                if (conn.ConnectionMode == ConnectionMode.Modem)
                {
                    if (conn.CanBeBrowsed) return true;
                    else return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Name of the last podcast or datacast app listed in the profile, in the profile's letter
        /// case. It stays "" when none is listed.
        /// </summary>
        private String _supportCastType = "";


        /// <summary>
        /// Derives _volumeinfo from the registry in stages, where later stages override earlier
        /// ones. CONNECTIONTYPE MODEM sets OSP, then IsInternalMemory may change it, then MTP and
        /// WM modes decide again from their own values. For example, MODEM with IsInternalMemory
        /// "true" and a browsable modem connection ends as External. SetDeviceInfo calls this after
        /// parsing the profile.
        /// </summary>
        private void SetVolumeInfo(int deviceID)
        {

            // {0:D} prints the connection ID as a plain decimal number, so ID 12 reads key
            // DeviceDB\12. Registry.GetValue returns null when that key does not exist, and the ""
            // default when only the value is missing.
            String DeviceDB = String.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", deviceID);
            String isInternalMemory = (String)Microsoft.Win32.Registry.GetValue(DeviceDB, "IsInternalMemory", "");
            String ConnectMode = (String)Microsoft.Win32.Registry.GetValue(DeviceDB, "CONNECTIONTYPE", "");


            // UMS_MMDA connections keep whatever volume they already hold, such as the one passed
            // to the five-argument constructor.
            if (ConnectMode == "UMS_MMDA")
                return;

            if (ConnectMode == "MODEM")
            {
                _volumeinfo = VolumeInfo.OSP;
            }



            // A null here means the key is missing, and this block makes no change. An empty value
            // only counts as External for UMS; for other modes the earlier result stays.
            if (isInternalMemory != null)
            {
                if (isInternalMemory == "true") // Phone or Not supported (ex GH68-06271C)
                {
                    // A "true" value becomes External if the parent's modem connection can be
                    // browsed, and Internal otherwise.
                    if (FindCanbeBrowsedModem())
                        _volumeinfo = VolumeInfo.External;
                    else
                        _volumeinfo = VolumeInfo.Internal;

                }
                else if (isInternalMemory == "false")
                {
                    _volumeinfo = VolumeInfo.External;

                }


                else if ((isInternalMemory == "") && (ConnectMode == "UMS"))
                    _volumeinfo = VolumeInfo.External;



            }

            // For MTP the device NAME decides, tested in the order Card, Phone, OSP. A name
            // containing both Card and Phone becomes External, and a name matching none becomes
            // Internal. GetDeviceDBProperty maps a missing NAME to "", so a missing name also
            // gives Internal.
            if (ConnectMode == "MTP")
            {
                String deviceName = GetDeviceDBProperty("NAME");
                if (deviceName.Contains("Card"))
                {
                    _volumeinfo = VolumeInfo.External;
                }
                else if (deviceName.Contains("Phone"))
                {
                    _volumeinfo = VolumeInfo.Internal;
                }
                else if (deviceName.Contains("OSP"))
                {
                    _volumeinfo = VolumeInfo.OSP;
                }
                else
                    _volumeinfo = VolumeInfo.Internal;
            }

            if (ConnectMode == "WM")
            {
                // Builds the per-index value name; for example, index 2 reads IsInternalMemory2.
                // GetDeviceDBProperty turns a missing value into "", so the test below passes for
                // each WM connection, and a missing value ends as External unless the index is 0.
                String IsInternalMemory = String.Format("IsInternalMemory{0}", HarewareIndex);
                String hardew_isInternalMemeory = GetDeviceDBProperty(IsInternalMemory);
                if (hardew_isInternalMemeory != null)
                {
                    if (HarewareIndex == 0)
                    {
                        VolumeInfo = VolumeInfo.OSP;
                    }
                    else if (hardew_isInternalMemeory == "true")
                    {
                        VolumeInfo = VolumeInfo.Internal;
                    }
                    else
                        VolumeInfo = VolumeInfo.External;
                }
            }
        }


        /// <summary>
        /// Counts the parent's connections that share this connection's mode; an empty list leaves
        /// the index at 0. For example, if two MTP connections are already listed, a new MTP
        /// connection gets index 2. If this connection were already in the list, it would count
        /// itself too.
        /// </summary>
        private void SetHWIndex()
        {
            if (_parent.DeviceConnectionList.Count > 0)
            {
                int cnt = 0;
                foreach (IDeviceConnection dc in _parent.DeviceConnectionList)
                {
                    if (dc.ConnectionMode == this.ConnectionMode)
                        cnt++;
                }
                _hardware_index = cnt;
            }
        }
        /// <summary>
        /// Formats the drive letter for this volume as "(X:\)". OSP reads DRIVE, Internal reads
        /// InternalDrive and External reads ExternalDrive, so an ExternalDrive value of "F" gives
        /// "(F:\)". A missing or empty value leaves _drive as it was.
        /// </summary>
        private void SetDrive(int did)
        {

            String DeviceDB = String.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", did);

            if (_volumeinfo == VolumeInfo.OSP)
            {
                String currentDrive = (String)Microsoft.Win32.Registry.GetValue(DeviceDB, "DRIVE", "");
                if (currentDrive != null && currentDrive.Length > 0)
                {
                    _drive = String.Format(@"({0:s}:\)", currentDrive);
                }
            }
            else if (_volumeinfo == VolumeInfo.Internal)
            {
                String currentDrive = (String)Microsoft.Win32.Registry.GetValue(DeviceDB, "InternalDrive", "");
                if (currentDrive != null && currentDrive.Length > 0)
                {
                    _drive = String.Format(@"({0:s}:\)", currentDrive);
                }

            }
            else if (_volumeinfo == VolumeInfo.External)
            {
                String currentDrive = (String)Microsoft.Win32.Registry.GetValue(DeviceDB, "ExternalDrive", "");
                if (currentDrive != null && currentDrive.Length > 0)
                {
                    _drive = String.Format(@"({0:s}:\)", currentDrive);
                }

            }



        }


        private String _hardwareid = "";

        /// <summary>
        /// HARDWAREID is read as-is; when the key is missing, the field becomes null instead of "".
        /// </summary>
        private void SetHardwareID(int deviceID)
        {
            String DeviceDB = String.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", deviceID);
            _hardwareid = (String)Microsoft.Win32.Registry.GetValue(DeviceDB, "HARDWAREID", "");
        }


        /// <summary>
        /// Fills the connection from its DeviceDB key in one pass and pushes some values to the
        /// parent, so _parent must be set before this runs. A value with no match in a mapping
        /// leaves the corresponding field at its previous value.
        /// </summary>
        private void SetConnectionInfo(int deviceID)
        {


            this._deviceID = deviceID;
            // CDeviceInfo is created first because SetSortOfDevice and the DeviceType lookup at
            // the end both go through GetModelDBProperty.
            _devInfo = new CDeviceInfo(_deviceID);
            _closePhysically = false;
            _saveAll = false;
            _notsaveAll = false;

            _compositeInfo = CompositeInfo.None;
            _serviceMode = ServiceMode.UNCLASSIFIED;


            SetHardwareID(deviceID);

            String DeviceDB = String.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", deviceID);
            String ConnectMode = (String)Microsoft.Win32.Registry.GetValue(DeviceDB, "CONNECTIONTYPE", "");
            // Maps CONNECTIONTYPE to ConnectionMode; an unknown string leaves the mode unchanged.
            // Only UMS, SYMBIAN_S60 and WM set a mode description here.
            if (ConnectMode != null)
            {
                if (ConnectMode == "MODEM") _connectionMode = ConnectionMode.Modem;
                else if (ConnectMode == "MTP") _connectionMode = ConnectionMode.MTP;
                else if (ConnectMode == "UMS")
                {
                    _connectionMode = ConnectionMode.UMS;
                    _modeDesc = "Mass Storage"; // For PC Studio 4
                }
                else if (ConnectMode == "UMS_MMDA") _connectionMode = ConnectionMode.MMDA;
                else if (ConnectMode == "BLUETOOTH") _connectionMode = ConnectionMode.BLUETOOTH;
                else if (ConnectMode == "SYMBIAN_S60")
                {
                    _connectionMode = ConnectionMode.SYMBIAN_S60;
                    _modeDesc = "PC Studio";
                }
                else if (ConnectMode == "WM")
                {
                    _connectionMode = ConnectionMode.WINDOWS_MOBILE;
                    _modeDesc = "PC Studio";
                }
            }

            String DType = (String)Microsoft.Win32.Registry.GetValue(DeviceDB, "TYPE", "");
            // Any TYPE other than the four listed, including PHONEEXT, counts as PHONE. Only a
            // missing key (null) leaves the type unchanged.
            if (DType != null)
            {
                if (DType == "PHONE") _connectedDeviceType = ConnectedDeviceType.PHONE;
                else if (DType == "CAMERA") _connectedDeviceType = ConnectedDeviceType.CAMERA;
                else if (DType == "MP3") _connectedDeviceType = ConnectedDeviceType.MP3;
                else if (DType == "CAMCORDER") _connectedDeviceType = ConnectedDeviceType.CAMCORDER;
                else if (DType == "PHONEEXT") _connectedDeviceType = ConnectedDeviceType.PHONE;
                else _connectedDeviceType = ConnectedDeviceType.PHONE;
            }


            String dname = (String)Microsoft.Win32.Registry.GetValue(DeviceDB, "NAME", "");
            if (dname != null)
            {
                // An empty NAME falls back to the Model Name value.
                if (dname.Length == 0)
                {
                    dname = (String)Microsoft.Win32.Registry.GetValue(DeviceDB, "Model Name", "");
                }
                
                string _strTemp = dname; 
                // Removes the text from the first "(" through the first ")", but only when "(" is
                // not the first character and ")" comes after it. For "Name (Mode)", "(" is at 5
                // and ")" at 10, so 6 characters go and "Name " remains, trailing space included.
                // A name that starts with "(" or lacks ")" is kept whole.
                int ifindfirst = _strTemp.IndexOf('(');
                int ifindsecond = _strTemp.IndexOf(')');
                int iresult = ifindsecond - ifindfirst + 1;
                string strStrippedString = _strTemp;

                if (ifindfirst > 0 && iresult > 0)
                {
                    strStrippedString = _strTemp.Remove(ifindfirst, ifindsecond - ifindfirst + 1);
                }
                _displayName = strStrippedString;
            }

            // _modelName is taken from Model Name even when NAME supplied the display name.
            String model = (String)Microsoft.Win32.Registry.GetValue(DeviceDB, "Model Name", "");
            if (model != null)
            {
                _modelName = model;
            }


            // Initial drive text from DRIVE; the five-argument constructor may replace it through
            // SetDrive.
            String drv = (String)Microsoft.Win32.Registry.GetValue(DeviceDB, "DRIVE", "");
            if (drv != null)
            {
                if (drv.Length > 0)
                    _drive = String.Format(@"({0:s}:\)", drv);
            }
            // Runs after the connection mode is known and writes DeviceSort and PCStudioType onto
            // the parent.
            SetSortOfDevice(deviceID);

            String Phone = (String)Microsoft.Win32.Registry.GetValue(DeviceDB, "PhoneNumber", "");
            String Phone2 = (String)Microsoft.Win32.Registry.GetValue(DeviceDB, "PhoneNumber2", "");
            _phoneNumber = Phone;
            _phoneNumber2 = Phone2;
            // Phone numbers from UMS and MTP connections are kept locally but not copied to the
            // parent. An empty number does not overwrite the parent's value.
            if (!((ConnectionMode == ConnectionMode.UMS) || (ConnectionMode == ConnectionMode.MTP)))
            {
                if (_phoneNumber != "")
                    _parent.PhoneNumber = _phoneNumber;
                if (_phoneNumber2 != "")
                    _parent.PhoneNumber2 = _phoneNumber2;
            }

            DeviceDB = String.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", deviceID);
            String twoPhoneSupport = (String)Microsoft.Win32.Registry.GetValue(DeviceDB, "TwoPhoneSupport", "");
            String twoPhoneService = (String)Microsoft.Win32.Registry.GetValue(DeviceDB, "TwoPhoneService", "");
            String curTwoPhoneMode = (String)Microsoft.Win32.Registry.GetValue(DeviceDB, "TWOPHONEMODE", "");

            // Flags are matched by substring, so "yes" anywhere turns support on; nothing here
            // turns them off. A mode value containing "1" gives Home even if it also contains "2"
            // (for example "12"). A value with neither keeps the previous mode.
            if (twoPhoneSupport.Contains("yes"))
                _twoPhoneSupport = true;
            if (twoPhoneService.Contains("yes"))
                _twoPhoneService = true;
            if (curTwoPhoneMode.Contains("1"))
                _currentTwoPhoneMode = TwoPhoneMode.Home;
            else if (curTwoPhoneMode.Contains("2"))
                _currentTwoPhoneMode = TwoPhoneMode.Business;

            // For every mode other than BLUETOOTH and WM, USBHARDWAREID is read once. An absent
            // or empty value leaves it empty.
            if (!((ConnectionMode == ConnectionMode.BLUETOOTH) || (ConnectionMode == ConnectionMode.WINDOWS_MOBILE)))
            {
                _usbhwid = (String)Microsoft.Win32.Registry.GetValue(DeviceDB, "USBHARDWAREID", "");
            }

            try
            {
                // Goes through the DeviceType setter, which also writes the value back to this
                // connection's DeviceDB key. Any failure of the model DB lookup is ignored, so
                // construction still finishes.
                DeviceType = GetModelDBProperty("DeviceType");
            }
            catch (Exception) { }

        }
        /// <summary>
        /// Only the three listed DevicePlatform values change the parent's DeviceSort; any other
        /// value leaves it as it is. A DCAProgID containing "DU" marks the parent as PCManager, any
        /// other non-null value as PCStudio, and null leaves PCStudioType unchanged.
        /// </summary>
        private void SetSortOfDevice(int deviceID)
        {
            String DeviceDB = String.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", deviceID);
            String _sortName = (String)Microsoft.Win32.Registry.GetValue(DeviceDB, "DevicePlatform", "");
            if (_sortName != null)
            {
                if (_sortName == "Qualcomm_Korea")
                {
                    _parent.DeviceSort = SortOfDevice.MSM5XXX;
                }
                else if (_sortName == "Qualcomm")
                {
                    _parent.DeviceSort = SortOfDevice.MSM6XXX;
                }
                else if (_sortName == "BroadCom3G")
                {
                    _parent.DeviceSort = SortOfDevice.BCM21XXX;
                }
            }
            _sortName = GetModelDBProperty("DCAProgID");
            if (_sortName != null)
                if (_sortName.Contains("DU"))
                    this._parent.PCStudioType = TypeOfAppName.PCManager;
                else
                    this._parent.PCStudioType = TypeOfAppName.PCStudio;
        }

        /// <summary>
        /// Reads one string value from this connection's DeviceDB key. It returns "" rather than
        /// null when the key or value is missing, so callers can compare against "" directly. The
        /// cast expects a string-typed value.
        /// </summary>
        public String GetDeviceDBProperty(String property)
        {
            String DeviceDB = String.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", _deviceID);
            String value = (String)Microsoft.Win32.Registry.GetValue(DeviceDB, property, "");
            if (value == null)
                value = "";
            return value;
        }

        /// <summary>
        /// Writes a string value under this connection's DeviceDB key; Registry.SetValue creates
        /// the key when needed. A null value is ignored, so this method cannot clear a value.
        /// </summary>
        public void SetDeviceDBProperty(String property, String value)
        {
            String DeviceDB = String.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", _deviceID);
            if (value != null)
            {
                Microsoft.Win32.Registry.SetValue(DeviceDB, property, value);
            }
        }


        /// <summary>
        /// Counts the operation, records it in the list and raises WorkingState(true) on every
        /// call, even when the connection was already working. An operation value outside the
        /// switch is not counted but is still listed.
        /// </summary>
        public void StartOperation(DeviceConnectionOperation op)
        {
            switch (op)
            {
                case DeviceConnectionOperation.Synchronizing:
                    _syncCount++;
                    break;
                case DeviceConnectionOperation.Transferring:
                    _transCount++;
                    break;
                case DeviceConnectionOperation.Editing:
                    _editCount++;
                    break;
                case DeviceConnectionOperation.Playing:
                    _playCount++;
                    break;
                case DeviceConnectionOperation.Burning:
                    _burnCount++;
                    break;
                case DeviceConnectionOperation.Ripping:
                    _ripCount++;
                    break;
                case DeviceConnectionOperation.Activity:
                    _activeCount++;
                    break;
                case DeviceConnectionOperation.FirmwareUpdate:
                    _firmwareUpdate++;
                    break;

            }
            _currentOperations.Add(op);
            var ea = new DeviceWorkingEventArgs(Res.DMI_MSG_WORKING_DEVICE, true);
            this.WorkingState(this, ea);
        }

        /// <summary>
        /// Decrements the matching counter, but not below 0, and removes one matching list entry if
        /// there is one. WorkingState(false) is raised whenever the list is empty afterwards,
        /// including after an EndOperation with no matching start. Example: start Synchronizing,
        /// start Transferring, end Synchronizing raises nothing; ending Transferring then raises
        /// false.
        /// </summary>
        public void EndOperation(DeviceConnectionOperation op)
        {
            switch (op)
            {
                case DeviceConnectionOperation.Synchronizing:
                    // The pre-decrement already lowers the field, and assigning the result back
                    // keeps that same value, so each call lowers the counter by exactly one.
                    _syncCount = (_syncCount > 0) ? --_syncCount : _syncCount;
                    break;
                case DeviceConnectionOperation.Transferring:
                    _transCount = (_transCount > 0) ? --_transCount : _transCount;
                    break;
                case DeviceConnectionOperation.Editing:
                    _editCount = (_editCount > 0) ? --_editCount : _editCount;
                    break;
                case DeviceConnectionOperation.Playing:
                    _playCount = (_playCount > 0) ? --_playCount : _playCount;
                    break;
                case DeviceConnectionOperation.Burning:
                    _burnCount = (_burnCount > 0) ? --_burnCount : _burnCount;
                    break;
                case DeviceConnectionOperation.Ripping:
                    _ripCount = (_ripCount > 0) ? --_ripCount : _ripCount;
                    break;
                case DeviceConnectionOperation.Activity:
                    _activeCount = (_activeCount > 0) ? --_activeCount : _activeCount;
                    break;
                case DeviceConnectionOperation.FirmwareUpdate:
                    _firmwareUpdate = (_firmwareUpdate > 0) ? --_firmwareUpdate : _firmwareUpdate;
                    break;
            }

            _currentOperations.Remove(op);
            if (_currentOperations.Count == 0)
            {
                var ea = new DeviceWorkingEventArgs(Res.DMI_MSG_NO_WORKING, false);
                this.WorkingState(this, ea);
            }
        }

        /// <summary>
        /// Returns 0 for an operation value that the switch does not list.
        /// </summary>
        public uint GetOperationCount(DeviceConnectionOperation op)
        {
            uint count = 0;
            switch (op)
            {
                case DeviceConnectionOperation.Synchronizing:
                    count = _syncCount;
                    break;
                case DeviceConnectionOperation.Transferring:
                    count = _transCount;
                    break;

                case DeviceConnectionOperation.Editing:
                    count = _editCount;
                    break;

                case DeviceConnectionOperation.Playing:
                    count = _playCount;
                    break;

                case DeviceConnectionOperation.Burning:
                    count = _burnCount;
                    break;

                case DeviceConnectionOperation.Ripping:
                    count = _ripCount;
                    break;

                case DeviceConnectionOperation.Activity:
                    count = _activeCount;
                    break;

                case DeviceConnectionOperation.FirmwareUpdate:
                    count = _firmwareUpdate;
                    break;
            }
            return count;
        }
        /// <summary>
        /// Returns the live list, not a copy, so changes made by callers affect the idle check in
        /// EndOperation.
        /// </summary>
        public List<DeviceConnectionOperation> CurrentOperations
        {
            get { return _currentOperations; }
        }
        /// <summary>
        /// Converts the target mode to the text the parent expects; an unlisted mode sends "". The
        /// result comes straight from Parent.Parent.SetPhoneMode for this connection ID.
        /// </summary>
        public bool SetPhoneMode(TargetMode mode)
        {
            bool ret = false;
            String modeStr = "";
            if (mode == TargetMode.AT)
                modeStr = "AT";
            else if (mode == TargetMode.OBEX)
                modeStr = "OBEX";
            else if (mode == TargetMode.HSP)
                modeStr = "HSP";
            else if (mode == TargetMode.MTP)
                modeStr = "MTP";
            else if (mode == TargetMode.UMS)
                modeStr = "UMS";

            ret = Parent.Parent.SetPhoneMode((uint)DeviceConnectionID, modeStr);

            return ret;
        }

        /// <summary>
        /// Finishes opening once the connection exists. Composite devices only copy the model name
        /// from the modem connection and load no profile here. Otherwise, unless a firmware update
        /// is running, the model name is copied, modems are switched to AT or OBEX, and then
        /// SetDeviceProfile runs. Success sets Opened and raises OpenStateEvent. Failure leaves
        /// OpenState unchanged and reports E_6000 through the parent. Exceptions are shown in a
        /// message box.
        /// </summary>
        public void Opened()
        {
            bool success = true;

            try
            {
                if (_parent.IsCompositeDevice)
                {
                    if (ConnectionMode == ConnectionMode.Modem)
                    {
                        _parent.ModelName = ModelName;
                    }
                }
                else
                {
                    // While the parent reports a firmware update, no phone mode switch and no
                    // profile load happen, but the connection is still marked Opened below.
                    if (!Parent.Parent.ExecuteByFirmwareUpdate())
                    {
                        _parent.ModelName = ModelName;
                        if (ConnectionMode == ConnectionMode.Modem)
                        {
                            string ClientName = (GetModelDBProperty("DCAProgID") ?? "").ToUpper();
                            // ATOBEX also contains OBEX, so it has to be tested inside this branch
                            // first. The result of its switch is ignored, and success stays true.
                            if (ClientName.Contains("OBEX"))
                            {
                                if (ClientName.Contains("ATOBEX"))
                                {
                                    SetPhoneMode(TargetMode.AT);
                                }
                                else
                                {
                                    success = SetPhoneMode(TargetMode.OBEX);
                                    // A failed OBEX switch only counts when the parent is
                                    // IsForeignClassic; other devices continue as if the switch
                                    // had worked.
                                    if (!success && !_parent.IsForeignClassic)
                                    {
                                        success = true;
                                    }
                                }
                            }
                        }
                        if (success)
                            SetDeviceProfile();

                    }

                }
                if (success)
                {

                    _openState = OpenState.Opened;

                    DeviceConnectionEventArgs eArg = new DeviceConnectionEventArgs(DeviceConnectionErrorCode.Success,
                                                                                  "DeviceConnection Instance Opend");
                    this.OpenStateEvent(this, eArg);
                }
                else
                {
                    // On failure, a mode flag on the parent is turned off and a not-supported
                    // event is sent instead of OpenStateEvent.
                    _parent.IsKiesMode = false;
                    _parent.Parent.FireConnectionEvent2(_parent, new DeviceManagementEventArgs(DeviceManagementErrorCode.E_6000, "Not Support Mode"));
                }


            }
            catch (Exception e)
            {
                System.Windows.MessageBox.Show(e.Message + e.StackTrace);
            }
        }

        /// <summary>
        /// Marks the connection opened and raises the event without any mode switch or profile
        /// loading, unlike Opened.
        /// </summary>
        public void Open()
        {
            _openState = OpenState.Opened;
            DeviceConnectionEventArgs eArg = new DeviceConnectionEventArgs(DeviceConnectionErrorCode.Success,
                                                                          "DeviceConnection Instance Opend");
            this.OpenStateEvent(this, eArg);
        }

        /// <summary>
        /// Asks listeners whether the connection may close. Handlers receive InConfirmClosingStep
        /// and add entries to fromWidgets, and that list is returned to the caller. The list is
        /// cleared first, so the result holds only what this round's handlers added.
        /// </summary>
        public List<String> Closing()
        {
            _openState = OpenState.Closing;
            DeviceConnectionEventArgs eArg = new DeviceConnectionEventArgs(DeviceConnectionErrorCode.InConfirmClosingStep,
                                                                          "DeviceConnection Instance Closing");
            eArg.fromWidgets.Clear();
            this.OpenStateEvent(this, eArg);
            return eArg.fromWidgets;
        }

        /// <summary>
        /// A second call while Closed does nothing. The state becomes Closed before the parent's
        /// close call, so if that call throws, the event is not raised, the message is only traced,
        /// and the state still reads Closed.
        /// </summary>
        public void Close()
        {
            if (_openState != OpenState.Closed)
            {
                _openState = OpenState.Closed;

                DeviceConnectionEventArgs eArg = new DeviceConnectionEventArgs(DeviceConnectionErrorCode.ClosedNormal,
                                                                              "DeviceConnection Instance Closed");

                try
                {
                    _parent.Parent.TryToCloseReal(DeviceConnectionID);
                    this.OpenStateEvent(this, eArg);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            }
        }


        /// <summary>
        /// Passes this connection's ID and the target mode to the parent's mode change. Exceptions
        /// are shown to the user, not rethrown.
        /// </summary>
        public void ModeChange(ModechangeMode TARGET)
        {
            try
            {
                Parent.Parent.TryModeChange(this._deviceID, TARGET);
            }
            catch (Exception e)
            {
                System.Windows.MessageBox.Show(e.Message + "-------------------\r\n" + e.StackTrace);
            }
        }

        /// <summary>
        /// Same as ModeChange, but returns null in every case.
        /// </summary>
        public object ModeChange2(ModechangeMode TARGET)
        {
            try
            {
                Parent.Parent.TryModeChange(this._deviceID, TARGET);
            }
            catch (Exception e)
            {
                System.Windows.MessageBox.Show(e.Message + "-------------------\r\n" + e.StackTrace);
            }
            return null;
        }


        /// <summary>
        /// Reads a model database property through the CDeviceInfo built for this connection ID in
        /// SetConnectionInfo.
        /// </summary>
        public String GetModelDBProperty(String propName)
        {

            String value = _devInfo.GetModelDBProperty(propName);
            return value;
        }

        /// <summary>
        /// Both auto-connect methods only forward to the parent's parent; this connection's state
        /// is not used.
        /// </summary>
        public void EnableAutoConnect(String vid, String pid, uint processID)
        {
            Parent.Parent.EnableAutoConnect(vid, pid, processID);
        }

        public void DisableAutoConnect(String vid, String pid, uint processID)
        {
            Parent.Parent.DisableAutoConnect(vid, pid, processID);
        }

        /// <summary>
        /// True when the counter for op is above 0; the operation list is not consulted.
        /// </summary>
        public bool CheckWorking(DeviceConnectionOperation op)
        {

            bool checked_value = false;

            uint count = GetOperationCount(op);
            if (count > 0)
                checked_value = true;
            else
                checked_value = false;

            return checked_value;


        }




        public String TargetMarket
        {
            get { return _targetMarket; }
        }

        public bool IsProfileLoadComplete
        {
            get { return _isProfileLoadComplete; }
        }
        public bool isOriginalWindowMobile
        {
            get { return _originalWinMo; }
            set
            {
                _originalWinMo = value;
            }
        }
        /// <summary>
        /// SaveAll, NotSaveAll and ClosePhysically carry no logic in this class; SetConnectionInfo
        /// resets them to false.
        /// </summary>
        public bool SaveAll
        {
            get { return _saveAll; }
            set
            {
                _saveAll = value;
            }
        }
        public bool NotSaveAll
        {
            get { return _notsaveAll; }
            set
            {
                _notsaveAll = value;
            }

        }
        public bool ClosePhysically
        {
            get { return _closePhysically; }
            set
            {
                _closePhysically = value;
            }

        }
        /// <summary>
        /// Drive text in the form "(X:\)", or null if no drive value was found.
        /// SetDeviceInfoForNetsync strips the brackets, colon and backslash back off.
        /// </summary>
        public String Drive
        {
            get { return _drive; }
        }

        public String DeviceDisplayName
        {
            get { return _displayName; }
            set
            {
                _displayName = value;
            }
        }
        public String ModelName
        {
            get { return _modelName; }
            set
            {
                _modelName = value;
            }
        }

        /// <summary>
        /// Setting this changes which IsInternalMemory{n} value the next SetVolumeInfo reads in WM
        /// mode.
        /// </summary>
        public int HarewareIndex
        {
            get { return _hardware_index; }
            set
            {
                _hardware_index = value;
            }
        }

        public String Platform
        {
            get { return _platform; }
        }
        public String USBHWID
        {
            get { return _usbhwid; }
            set
            {
                _usbhwid = value;
            }
        }
        public OpenState OpenState
        {
            get { return _openState; }
        }
        public ConnectionMode ConnectionMode
        {
            get { return _connectionMode; }
        }

        public ServiceMode ServiceMode
        {
            get { return _serviceMode; }
        }

        public ConnectedDeviceType TypeOfDevice
        {
            get { return _connectedDeviceType; }
        }
        public CompositeInfo CompositeInfo
        {
            get { return _compositeInfo; }
            set
            {
                _compositeInfo = value;
            }
        }
        public VolumeInfo VolumeInfo
        {
            get { return _volumeinfo; }
            set
            {
                _volumeinfo = value;
            }
        }
        public int DeviceConnectionID
        {
            get { return _deviceID; }

        }

        public IDevice Parent
        {
            get { return _parent; }
        }

        public bool CanBeBrowsed
        {
            get { return _canbebrowsed; }
            set
            {
                _canbebrowsed = value;
            }
        }

        /// <summary>
        /// A non-empty number on the parent wins over the one read for this connection, so once any
        /// connection has set the parent's number, connections of the same device report it.
        /// </summary>
        public String PhoneNumber
        {
            get
            {
                if ((Parent.PhoneNumber != null) && (Parent.PhoneNumber != ""))
                    return Parent.PhoneNumber;
                return _phoneNumber;
            }
        }

        public String PhoneNumber2
        {
            get
            {

                if ((Parent.PhoneNumber2 != null) && (Parent.PhoneNumber2 != ""))
                    return Parent.PhoneNumber2;
                return _phoneNumber2;
            }

        }
        public String ModeDescription
        {
            get { return _modeDesc; }
            set
            {
                _modeDesc = value;
            }

        }
        public bool TwoPhoneSupport
        {
            get { return _twoPhoneSupport; }
            set
            {
                _twoPhoneSupport = value;
            }
        }
        public bool TwoPhoneService
        {
            get { return _twoPhoneService; }
            set
            {
                _twoPhoneService = value;
            }

        }
        public TwoPhoneMode CurrentTwoPhoneMode
        {
            get { return _currentTwoPhoneMode; }
            set
            {
                _currentTwoPhoneMode = value;
            }
        }

        /// <summary>
        /// Setting DeviceType also writes it to the DeviceType registry value. A null value updates
        /// the field but leaves the registry unchanged.
        /// </summary>
        public String DeviceType
        {
            get { return _deviceType; }
            set
            {
                _deviceType = value;
                SetDeviceDBProperty("DeviceType", _deviceType);
            }
        }

        public String Password
        {
            get { return _password; }
            set { _password = value; }
        }

        public bool IsDisableAllFiles
        {
            get { return _isDisableAllFiles; }
            set
            {
                _isDisableAllFiles = value;
            }
        }

        public String SupportCastType
        {
            get { return _supportCastType; }
            set { _supportCastType = value; }
        }



        /// <summary>
        /// Asks the parent to verify the password for this connection ID. A result of 0 maps to
        /// Success, 1 to PASSWORD_WRONG and 2 to Failed; any other code keeps the PASSWORD_WRONG
        /// default. The password is stored before the result is known.
        /// </summary>
        public LockResponseInfo CheckPassword(String password)
        {
            LockResponseInfo lsresponse = LockResponseInfo.PASSWORD_WRONG;

            int lockresponse = Parent.Parent.CheckPassword((uint)DeviceConnectionID, password);

            this.Password = password; // save the password.


            if (lockresponse == 0) // success
            {
                lsresponse = LockResponseInfo.Success;
            }
            else if (lockresponse == 1) // password does not match
            {
                lsresponse = LockResponseInfo.PASSWORD_WRONG;
            }
            else if (lockresponse == 2) // fail
            {
                lsresponse = LockResponseInfo.Failed;
            }

            return lsresponse;
        }

        /// <summary>
        /// Checks app support for the current service mode only.
        /// </summary>
        public bool CheckSupportApp(int appStringID)
        {
            return this.CheckSupportAppEx(appStringID, false);
        }

        /// <summary>
        /// Answers whether the device profile lists appStringID as supported, loading the profile
        /// on first use; without a profile the answer is false. With checkAllMode false, the key
        /// built from the app ID and the current service mode decides: a missing key gives false, a
        /// value of "false" in any case gives false, and any other value or no value gives true.
        /// With checkAllMode true, the four modes below are tried in order and the first present
        /// key decides.
        /// </summary>
        public bool CheckSupportAppEx(int appStringID, bool checkAllMode)
        {
            if (_pa == null)
            {
                _pa = new ProfileAccessor(this);
            }
            if (_deviceProfile == null)
            {
                _deviceProfile = _pa.GetDeviceProfile("Device");
            }
            if (_deviceProfile == null)
                return false;

            // A model-specific rule: for app ID 32 on models whose name contains that literal, the
            // QuickFixes EnableCalendar item must exist, or the app is reported as unsupported.
            if (Parent.ModelName.Contains("GT-S8500") && appStringID == 32)
            {
                if (_deviceProfile.CheckItem("Device/QuickFixes/EnableCalendar") == false)
                    return false;
            }
            String DeviceDB = @"HKEY_CURRENT_USER\Software\Quavilor\Kies\Connect";
            // The cast assumes DevMode is a DWORD. A missing value or Connect key yields 0.
            int SetDevMode = (int)(Microsoft.Win32.Registry.GetValue(DeviceDB, "DevMode", 0) ?? 0);
            // With DevMode 1, foreign classic devices support only apps whose profile key mentions
            // phonebook or calendar, compared case-insensitively. Other devices fall through to
            // the normal checks.
            if (SetDevMode == 1)
            {
                if (Parent.IsForeignClassic)
                {
                    string test = _pa.GetProfileConstantArgs(_deviceProfile, appStringID, _serviceMode.ToString(), this).ToLower();
                    if (test.Contains("phonebook") || test.Contains("calendar"))
                    {
                        return true;
                    }
                    return false;
                }
            }
            if (!checkAllMode)
            {
                String propName = _pa.GetProfileConstantArgs(_deviceProfile, appStringID, _serviceMode.ToString(), this);
                if (this._deviceProfile.CheckItem(propName))
                {
                    String support = _deviceProfile.GetPropertyValue(propName);
                    if (support == null)
                        return true;
                    else if (support.ToUpper() == "FALSE")
                        return false;
                    else return true;
                }
                return false;
            }

            // Order matters: an explicit "false" for MEDIASYNC stops the search before IC_SYNC is
            // looked at, even if IC_SYNC would say true.
            ServiceMode[] modes = { ServiceMode.MEDIASYNC, ServiceMode.IC_SYNC, ServiceMode.UMS, ServiceMode.MP_SYNC };

            foreach (ServiceMode mode in modes)
            {
                String propName = _pa.GetProfileConstantArgs(_deviceProfile, appStringID, mode.ToString(), this);

                if (this._deviceProfile.CheckItem(propName))
                {
                    String support = _deviceProfile.GetPropertyValue(propName);
                    if (support == null)
                        return true;
                    else if (support.ToUpper() == "FALSE")
                        return false;
                    else
                        return true;
                }

            }
            return false;
        }

        /// <summary>
        /// Same lookup as the all-mode path of CheckSupportAppEx, fixed to app ID 51, with one
        /// difference: when no mode has a key, the answer is true rather than false. A missing
        /// profile still gives false.
        /// </summary>
        public bool CheckSupportIC()
        {
            if (_pa == null)
            {
                _pa = new ProfileAccessor(this);
            }
            if (_deviceProfile == null)
            {
                _deviceProfile = _pa.GetDeviceProfile("Device");
            }
            if (_deviceProfile == null)
                return false;

            ServiceMode[] modes = { ServiceMode.MEDIASYNC, ServiceMode.IC_SYNC, ServiceMode.UMS, ServiceMode.MP_SYNC };

            foreach (ServiceMode mode in modes)
            {
                string key = _pa.GetProfileConstantArgs(_deviceProfile, 51, mode.ToString(), this);

                if (this._deviceProfile.CheckItem(key))
                {
                    String support = _deviceProfile.GetPropertyValue(key);
                    if (support == null)
                        return true;
                    else if (support.ToUpper() == "FALSE")
                        return false;
                    else
                        return true;
                }

            }
            return true;
        }

        /// <summary>
        /// Returns the CheckLock registry value for this connection; it is null when the
        /// connection's key is missing.
        /// </summary>
        private string GetCheckLock()
        {
            string checklock = "";
            String DeviceDB = String.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", this.DeviceConnectionID);
            checklock = (String)Microsoft.Win32.Registry.GetValue(DeviceDB, "CheckLock", "");
            return checklock;
        }

        /// <summary>
        /// Maps CheckLock straight to the parent's Lock. A null profile unlocks. For modems, TRUE
        /// locks, DEVICE sets ERROR and anything else unlocks. Other modes with a profile leave
        /// Lock unchanged.
        /// </summary>
        private void SetDeviceLockState(IDeviceProfile profile)
        {
            if (profile == null)
            {
                Parent.Lock = LockInfo.UNLOCK;
                return;
            }

            if (this._connectionMode == ConnectionMode.Modem)
            {
                string checklock = this.GetCheckLock().ToUpper();
                if (checklock == "TRUE")
                {
                    Parent.Lock = LockInfo.Locked;
                }
                else if (checklock == "DEVICE")
                {
                    Parent.Lock = LockInfo.ERROR;
                }
                else
                {
                    Parent.Lock = LockInfo.UNLOCK;
                }
            }
        }

        /// <summary>
        /// Decides whether a privacy lock is on. For DU clients, any non-empty UMSLockInfo value
        /// counts as locked. Otherwise PRIVACY_LOCK is read as a comma list and the first "1" makes
        /// it locked: "0,0,1,0" gives true, "0,0" gives false, and entries other than "0" and "1"
        /// are ignored.
        /// </summary>
        private bool CheckPrivacyValue()
        {
            bool value = false;

            string strClientName = GetModelDBProperty("DCAProgID");
            if (strClientName != null && strClientName.ToUpper().Contains("DU"))
            {
                string strUMSLock = this.GetDeviceDBProperty("UMSLockInfo");
                if (strUMSLock != "")
                {
                    value = true;
                }
            }
            else
            {
                String privacy_lock = this.GetDeviceDBProperty("PRIVACY_LOCK");
                if (privacy_lock != "")
                {
                    String[] lock_info = privacy_lock.Split(',');
                    for (int i = 0; i < lock_info.Length; i++)
                    {
                        if (lock_info.Length > 0)
                        {
                            string item = lock_info[i];
                            if (item == "1")
                            {
                                value = true;
                                break;
                            }
                            else if (item == "0")
                            {
                                value = false;
                            }
                        }
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Combines the two partial locks. The device is unlocked only when both ConnectionLock and
        /// PrivacyLock are UNLOCK; any other value, including UNLOCK_CHECK_FUNCTION or ERROR, makes
        /// it Locked. Call the two setters below first so this reads current values.
        /// </summary>
        public void SetDeviceLockState()
        {
            if ((Parent.ConnectionLock == LockInfo.UNLOCK) && (Parent.PrivacyLock == LockInfo.UNLOCK))
            {
                Parent.Lock = LockInfo.UNLOCK;
                return;
            }
            Parent.Lock = LockInfo.Locked;
        }

        /// <summary>
        /// Applies to modem connections only. TRUE becomes Locked, DEVICE becomes ERROR, NONE
        /// becomes UNLOCK_CHECK_FUNCTION, and any other text, including an empty value, becomes
        /// UNLOCK. ToUpper makes the comparison case-insensitive.
        /// </summary>
        public void SetDeviceConnectionLockState()
        {
            if (this._connectionMode != ConnectionMode.Modem)
            {
                return;
            }
            string checklock = this.GetCheckLock().ToUpper();
            if (checklock == "TRUE")
            {
                Parent.ConnectionLock = LockInfo.Locked;
            }
            else if (checklock == "DEVICE")
            {
                Parent.ConnectionLock = LockInfo.ERROR;
            }
            else if (checklock == "NONE")
            {
                Parent.ConnectionLock = LockInfo.UNLOCK_CHECK_FUNCTION;
            }
            else
            {
                Parent.ConnectionLock = LockInfo.UNLOCK;
            }
        }

        /// <summary>
        /// For modems, a CheckLock of FUNCTION or NONE decides directly and skips the privacy
        /// values. Every other case, including non-modem connections, uses CheckPrivacyValue:
        /// locked if it returns true, unlocked if not.
        /// </summary>
        public void SetDevicePrivacyLockState()
        {
            if (_connectionMode == ConnectionMode.Modem)
            {
                string checklock = this.GetCheckLock().ToUpper();
                if (checklock == "FUNCTION")
                {
                    Parent.PrivacyLock = LockInfo.LOCKED_CHECK_FUNCTION;
                    return;
                }

                if (checklock == "NONE")
                {
                    Parent.PrivacyLock = LockInfo.UNLOCK_CHECK_FUNCTION;
                    return;
                }
            }
            if (CheckPrivacyValue())
            {
                Parent.PrivacyLock = LockInfo.Locked;
            }
            else
            {
                Parent.PrivacyLock = LockInfo.UNLOCK;
            }
        }


        /// <summary>
        /// Collects the apps the profile lists for the active transport into
        /// _deviceProfileInfo._supportApp by walking the children of the Connectivity tag. A USB
        /// child uses the Portable or UMS tag, picked by connection mode, unless the parent is in
        /// Bluetooth mode. A Bluetooth child uses BluetoothPhoneNormal when in Bluetooth mode. Any
        /// missing tag returns at once, which also skips the final check.
        /// </summary>
        private void GetSupportApp(IDeviceProfile profile)
        {
            CalleVex.Common.Interfaces.DeviceManagement.IProfileItem root = profile.GetProfileItem((int)FirstTagIndex.Connectivity);
            if (root == null)
            {
                return;
            }

            String DeviceDB = String.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", _deviceID);
            // A stored Bluetooth address switches the parent into Bluetooth mode before the walk,
            // so the USB branches below are skipped for this device. The as-cast turns a missing
            // or non-string value into null.
            String BtAddr = Microsoft.Win32.Registry.GetValue(DeviceDB, "BTADDR", null) as String;
            if (!Parent.IsBluetoothMode && BtAddr != null && BtAddr != "")
            {
                Parent.IsBluetoothMode = true;
                Parent.BluetoothAddress = BtAddr;
            }

            // Set when the Connectivity tag has a Bluetooth child. A device in Bluetooth mode
            // without one is flagged as unsupported at the end.
            Boolean bras = false;
            // Bluetooth RAS support


            CalleVex.Common.Interfaces.DeviceManagement.IProfileItem item = root.FirstChild;
            while (item != null)
            {
                # region USB Portable
                if ((item.name == "USB") && !Parent.IsBluetoothMode)
                {

                    if ((ConnectionMode == ConnectionMode.MMDA) || (ConnectionMode == ConnectionMode.SYMBIAN_S60) || (ConnectionMode == ConnectionMode.WINDOWS_MOBILE))
                    {
                        IProfileItem tmp = profile.GetProfileItem((int)FirstTagIndex.Portable);
                        if (tmp == null)
                        {
                            return;
                        }
                        CalleVex.Common.Interfaces.DeviceManagement.IProfileItem Portable = tmp.FirstChild;
                        // Only the first child of the tag is examined. It must be named
                        // SupportApp, and each of its children becomes one supported app.
                        if (Portable != null && Portable.name == "SupportApp")
                        {
                            CalleVex.Common.Interfaces.DeviceManagement.IProfileItem sapp = Portable.FirstChild;
                            while (sapp != null)
                            {
                                // The podcast/datacast check is case-insensitive but stores the
                                // name in the profile's case; a later match overwrites an earlier
                                // one.
                                if (sapp.name.ToLower() == "podcast" || sapp.name.ToLower() == "datacast")
                                {
                                    SupportCastType = sapp.name;
                                }
                                SupportAppInfo _info = new SupportAppInfo();
                                _info.AppName = sapp.name;
                                _info.IsSupport = true;
                                _deviceProfileInfo._supportApp.Add(_info);

                                sapp = sapp.NextSibling;
                            }
                        }
                    }
                    else if (ConnectionMode == ConnectionMode.UMS)
                    {
                        IProfileItem tmp = profile.GetProfileItem((int)FirstTagIndex.UMS);
                        if (tmp == null)
                        {
                            return;
                        }
                        CalleVex.Common.Interfaces.DeviceManagement.IProfileItem ums = tmp.FirstChild;
                        if (ums != null && ums.name == "SupportApp")
                        {
                            CalleVex.Common.Interfaces.DeviceManagement.IProfileItem sapp = ums.FirstChild;
                            while (sapp != null)
                            {
                                if (sapp.name.ToLower() == "podcast" || sapp.name.ToLower() == "datacast")
                                {
                                    SupportCastType = sapp.name;
                                }
                                SupportAppInfo _info = new SupportAppInfo();
                                _info.AppName = sapp.name;
                                _info.IsSupport = true;
                                _deviceProfileInfo._supportApp.Add(_info);

                                sapp = sapp.NextSibling;
                            }
                        }
                    }
                    else if (ConnectionMode == ConnectionMode.Modem)
                    {
                        // Modem connections of DU clients add no apps here.
                        String ClientName = GetModelDBProperty("DCAProgID");

                        if (ClientName.Contains("DU") == false)
                        {
                            IProfileItem tmp = profile.GetProfileItem((int)FirstTagIndex.Portable);
                            if (tmp == null)
                            {
                                return;
                            }
                            CalleVex.Common.Interfaces.DeviceManagement.IProfileItem Portable = tmp.FirstChild;
                            if (Portable != null)
                            {
                                String DeviceDB2 = @"HKEY_CURRENT_USER\Software\Quavilor\Kies\Connect";
                                int SetDevMode = (int)(Microsoft.Win32.Registry.GetValue(DeviceDB2, "DevMode", 0) ?? 0);
                                // With DevMode 1, the profile's app list is replaced by two fixed
                                // entries, PhoneBook and Calendar, matching the DevMode rule in
                                // CheckSupportAppEx.
                                if (SetDevMode == 1)
                                {
                                    SupportAppInfo _info_phonebook = new SupportAppInfo();
                                    _info_phonebook.AppName = "PhoneBook";
                                    _info_phonebook.IsSupport = true;
                                    _deviceProfileInfo._supportApp.Add(_info_phonebook);

                                    SupportAppInfo _info_calendar = new SupportAppInfo();
                                    _info_calendar.AppName = "Calendar";
                                    _info_calendar.IsSupport = true;
                                    _deviceProfileInfo._supportApp.Add(_info_calendar);
                                }
                                else
                                {
                                    if (Portable.name == "SupportApp")
                                    {
                                        CalleVex.Common.Interfaces.DeviceManagement.IProfileItem sapp = Portable.FirstChild;
                                        while (sapp != null)
                                        {
                                            if (sapp.name.ToLower() == "podcast" || sapp.name.ToLower() == "datacast")
                                            {
                                                SupportCastType = sapp.name;
                                            }
                                            SupportAppInfo _info = new SupportAppInfo();
                                            _info.AppName = sapp.name;
                                            _info.IsSupport = true;
                                            _deviceProfileInfo._supportApp.Add(_info);

                                            sapp = sapp.NextSibling;
                                        }
                                    }
                                }

                            }
                        }
                    }




                }
                # endregion
                # region Bluetooth
                else if (item.name == "Bluetooth")
                {
                    // Recorded even outside Bluetooth mode; it only matters for the check after
                    // the loop.
                    bras = true;
                    if (Parent.IsBluetoothMode)
                    {
                        IProfileItem tmp = profile.GetProfileItem((int)FirstTagIndex.BluetoothPhoneNormal);
                        if (tmp == null)
                        {
                            return;
                        }
                        CalleVex.Common.Interfaces.DeviceManagement.IProfileItem BluetoothPhoneNormal = tmp.FirstChild;
                        if (BluetoothPhoneNormal != null && BluetoothPhoneNormal.name == "SupportApp")
                        {
                            CalleVex.Common.Interfaces.DeviceManagement.IProfileItem sapp = BluetoothPhoneNormal.FirstChild;
                            while (sapp != null)
                            {
                                if (sapp.name.ToLower() == "podcast" || sapp.name.ToLower() == "datacast")
                                {
                                    SupportCastType = sapp.name;
                                }
                                SupportAppInfo _info = new SupportAppInfo();
                                _info.AppName = sapp.name;
                                _info.IsSupport = true;
                                _deviceProfileInfo._supportApp.Add(_info);

                                sapp = sapp.NextSibling;
                            }
                        }
                    }
                }
                # endregion
                item = item.NextSibling;
            }

            // RAS is not supported.
            if (Parent.IsBluetoothMode && !bras)
                Parent.IsNotSupportDevice = true;

        }


        /// <summary>
        /// Picks the service mode by comparing the enum name of the connection mode, such as "MTP",
        /// with profile fields in a fixed order: DefaultMode, NMMMode, StorageMode, then ICMode.
        /// The first match sets both the mode and the description. The first three comparisons
        /// ignore case, while ICMode must match exactly. With no match, the service mode keeps its
        /// previous value.
        /// </summary>
        private void SetServiceMode(IDeviceProfile profile)
        {
            String connectmode = profile.GetPropertyValue((int)FieldIndex.DefaultMode);
            ConnectionMode.ToString();
            if (ConnectionMode.ToString().Equals(connectmode, StringComparison.InvariantCultureIgnoreCase))
            {
                // SYMBIAN_S60 and WM get MEDIASYNC only on the OSP volume. VolumeInfo here is the
                // value from before this profile pass, because SetDeviceInfo calls SetVolumeInfo
                // only after this method.
                if ((_connectionMode == ConnectionMode.SYMBIAN_S60) || (_connectionMode == ConnectionMode.WINDOWS_MOBILE))
                {
                    if (VolumeInfo == VolumeInfo.OSP)
                        _serviceMode = ServiceMode.MEDIASYNC;
                    else
                        _serviceMode = ServiceMode.UNCLASSIFIED;
                }
                else
                {
                    _serviceMode = ServiceMode.MEDIASYNC;
                }

                if (_serviceMode == ServiceMode.MEDIASYNC)
                {
                    // Default-mode connections take a mode description that depends on the
                    // parent's DeviceSort.
                    if (_parent.DeviceSort == SortOfDevice.MSM5XXX)
                    {
                        _modeDesc = "PC Manager";

                    }
                    else
                    {
                        _modeDesc = "PC Studio";
                    }
                }
                return;
            }

            connectmode = profile.GetPropertyValue((int)FieldIndex.NMMMode);

            if (ConnectionMode.ToString().Equals(connectmode, StringComparison.InvariantCultureIgnoreCase))
            {
                _serviceMode = ServiceMode.MP_SYNC;
                _modeDesc = "Media Player";
                return;
            }

            connectmode = profile.GetPropertyValue((int)FieldIndex.StorageMode);
            string ums = "UMS";

            // A StorageMode of "UMS" matches whatever the connection mode is. So a Modem
            // connection whose first two fields did not match still becomes ServiceMode.UMS.
            if (ConnectionMode.ToString().Equals(connectmode, StringComparison.InvariantCultureIgnoreCase) || ums.Equals(connectmode, StringComparison.InvariantCultureIgnoreCase))
            {
                _serviceMode = ServiceMode.UMS;
                _modeDesc = "Mass Storage";
                return;
            }

            connectmode = profile.GetPropertyValue((int)FieldIndex.ICMode);

            if (ConnectionMode.ToString() == connectmode)
            {
                _serviceMode = ServiceMode.IC_SYNC;
                _modeDesc = "Internet Connector";
            }

        }
        /// <summary>
        /// Formats the value as four uppercase hex digits; for example, 4660 gives "1234". A
        /// negative value shows its 16-bit two's-complement pattern.
        /// </summary>
        private String ConvertHEX(short num)
        {
            String strValue = "";
            strValue = String.Format("{0:X4}", num);
            return strValue;
        }


        /// <summary>
        /// Copies device-profile fields onto this connection and its parent. It then decides the
        /// transport type, service mode, software revision, memory and two-phone flags, and finally
        /// recomputes volume and browsability. Without a profile, only the volume is recomputed and
        /// a modem is marked not browsable.
        /// </summary>
        private void SetDeviceInfo(ProfileAccessor pa, IDeviceProfile profile)
        {
            if (profile == null)
            {
                if (ConnectionMode == ConnectionMode.Modem)
                    this.CanBeBrowsed = false;
                this.SetVolumeInfo(_deviceID);
                return;
            }

            //icon
            if (Parent.IconImage == null)
            {
                // The icon is decoded from base64 only if the parent has none yet and the profile
                // declares a base64 type; otherwise the existing icon stays.
                String type = profile.GetPropertyValue((int)FieldIndex.IconType);
                String iconImageStr = profile.GetPropertyValue((int)FieldIndex.IconImage);

                if ((type != null) && (type.ToLower().Contains("base64")) && (iconImageStr != null))
                {
                    byte[] byteArray = DataConverter.string2bytes(DataConverter.base64Decode(iconImageStr));
                    Parent.IconImage = ImageHelper.ByteToBitmapImage(byteArray);
                }
            }

            // A PasswdEx1 value containing "true" anywhere, in any case, sets IsNeedEnableDrive;
            // anything else clears it.
            String val = profile.GetPropertyValue((int)FieldIndex.PasswdEx1);
            if (val != null && val.ToLower().Contains("true"))
            {
                Parent.IsNeedEnableDrive = true;
            }
            else
            {
                Parent.IsNeedEnableDrive = false;
            }

            try
            {
                // Device Display
                val = profile.GetPropertyValue((int)FieldIndex.DisplayHorizontalResolution);
                // LCDSize is stored as "WxH", for example "240x320". A missing field still leaves
                // the separator, as in "x320"; GetSupportDetailItem and GetDefaultConvertValue
                // only split the value when the x is not at position 0.
                val += "x";
                val += profile.GetPropertyValue((int)FieldIndex.DisplayVerticalResolution);
                if (_deviceProfileInfo != null)
                {
                    _deviceProfileInfo.LCDSize = val;
                }
            }
            catch (Exception e)
            {

            }

            try
            {
                // Product and vendor IDs are parsed as decimal 16-bit numbers. "1234" gives 1234,
                // while text that is not a decimal number in the short range stores 0. A null
                // field leaves the previous value.
                String pidStr = profile.GetPropertyValue((int)FieldIndex.USBProductID);
                String vidStr = profile.GetPropertyValue((int)FieldIndex.USBVendorID);

                
                if (pidStr != null)
                {
                    short parseValue;
                    bool success = short.TryParse(pidStr, out parseValue);

                    if(success)
                        _deviceProfileInfo.devInfo.pid = parseValue;
                    else
                        _deviceProfileInfo.devInfo.pid = 0;
                        

                }

                if (vidStr != null)
                {
                    short parseValue;
                    bool success = short.TryParse(vidStr, out parseValue);

                    if (success)
                        _deviceProfileInfo.devInfo.vid = parseValue;
                    else
                        _deviceProfileInfo.devInfo.vid = 0;
                }

                
            }
            catch (Exception e)
            {
                e.Message.ToString();
            }


            // A non-empty Model field replaces the display name built from the registry, both here
            // and on the parent.
            _deviceProfileInfo.devInfo.deviceName = profile.GetPropertyValue((int)FieldIndex.Model);
            string devName = _deviceProfileInfo.devInfo.deviceName;
            if (devName != null && devName.Length > 0)
            {
                _displayName = devName;
                Parent.DisplayName = _displayName;
            }

            _targetMarket = profile.GetPropertyValue((int)FieldIndex.Destination);
            _platform = profile.GetPropertyValue((int)FieldIndex.Platform);

            _deviceProfileInfo.Operator = profile.GetPropertyValue((int)FieldIndex.CarrierSelection);
            String string_value = profile.GetPropertyValue((int)FieldIndex.DeviceDataTypeGroup);

            // DeviceDataTypeGroup selects the transport. MP3, MP3P and CAMCORDER set nConnectType
            // 1; HHP and 3G set 0; each of these runs GetSupportApp. Any other group skips app
            // collection and leaves nConnectType as it was. Only MP3P changes the type to MP3 (and
            // writes TYPE); MP3 and CAMCORDER change it to CAMCORDER. A type that is already MP3
            // or CAMCORDER is left alone.
            if (string_value != null)
            {
                if (string_value.ToUpper() == "MP3" || string_value.ToUpper() == "MP3P" || string_value.ToUpper() == "CAMCORDER")
                {
                    if (_connectedDeviceType != ConnectedDeviceType.MP3 && _connectedDeviceType != ConnectedDeviceType.CAMCORDER)
                    {
                        if (string_value.ToUpper() == "MP3P")
                        {
                            SetDeviceDBProperty("TYPE", "MP3");
                            _connectedDeviceType = ConnectedDeviceType.MP3;
						} 
						else
						{
                            _connectedDeviceType = ConnectedDeviceType.CAMCORDER;
						}
                    }
                    _deviceProfileInfo.devInfo.nConnectType = 1;
                    GetSupportApp(profile);
                }
                else if (string_value.ToUpper() == "HHP")
                {
                    _deviceProfileInfo.devInfo.nConnectType = 0;
                    GetSupportApp(profile);
                }
                else if (string_value.ToUpper() == "3G")
                {
                    _deviceProfileInfo.devInfo.nConnectType = 0;
                    GetSupportApp(profile);
                }
            }

            SetServiceMode(profile);

            // For an MP3 player on mass storage, the revision is read from SYSTEM\SYSTEM.VER on
            // its drive. The file is copied to the temp folder, and "VER " is removed from its
            // first line, so "VER 1.02" becomes "1.02"; the result is stored as SoftwareRevision.
            // Any failure, including a drive that is not ready, leaves the revision unchanged.
            if (TypeOfDevice == ConnectedDeviceType.MP3 && ConnectionMode == ConnectionMode.UMS)
            {
                try
                {
                    String currentDrive = GetDeviceDBProperty("DRIVE");
                    DriveInfo d_info = new DriveInfo(string.Format(@"{0}:\", currentDrive));

                    if (d_info.IsReady)
                    {
                        string path = String.Format(@"{0}:\SYSTEM\SYSTEM.VER", currentDrive);
                        string tempPath = System.IO.Path.GetTempPath().TrimEnd('\\');
                        System.IO.Directory.CreateDirectory(tempPath);

                        tempPath += @"\SYSTEM.VER";
                        // The temp copy is overwritten each time. Its attributes are then set to
                        // Normal, so a read-only source file does not make the next overwrite
                        // fail.
                        System.IO.File.Copy(path, tempPath, true);

                        System.IO.FileInfo sourceFileInfo = new System.IO.FileInfo(tempPath);
                            if(sourceFileInfo.Exists)
                            {
                                System.IO.File.SetAttributes(tempPath, System.IO.FileAttributes.Normal);

                                System.IO.FileStream sourceFS = System.IO.File.Open(tempPath, System.IO.FileMode.Open);

                                System.IO.StreamReader streamReader = new System.IO.StreamReader(sourceFS);

                                string read_version = streamReader.ReadLine();
                                read_version = read_version.Replace("VER ", "");
                                sourceFS.Close();
                                SetDeviceDBProperty("SoftwareRevision", read_version);
                            }
                    }
                }
                catch (Exception e)
                {
                    e.GetHashCode();
                }
            }
            else
            {
                // Other devices take the revision from the profile's ProductRevision, when it is
                // present.
                string_value = profile.GetPropertyValue((int)FieldIndex.ProductRevision);
                if (string_value != null)
                {
                    SetDeviceDBProperty("SoftwareRevision", string_value);
                }
            }

            // Only an exact "TRUE", in any case, enables external memory; a missing field disables
            // it.
            string_value = profile.GetPropertyValue((int)FieldIndex.SupportMemoryCard);
            if ((string_value != null) && (string_value.ToUpper() == "TRUE"))
            {
                Parent.IsSupportExternalMemory = true;
            }
            else
                Parent.IsSupportExternalMemory = false;

            string_value = profile.GetPropertyValue((int)FieldIndex.SupportMultimediaMode);
            if (string_value != null)
            {
                if (string_value.ToUpper() == "TRUE")
                {
                    _deviceProfileInfo.IsMediaSyncMode = true;
                }
                else
                {
                    _deviceProfileInfo.IsMediaSyncMode = false;
                }
            }
            else
                _deviceProfileInfo.IsMediaSyncMode = false;

            //두폰설정
            string_value = profile.GetPropertyValue((int)FieldIndex.TwinPhoneActiveState);
            // Profile two-phone values replace the registry-derived ones from SetConnectionInfo.
            // The active state only changes on a home or business match, while service and
            // hardware support become false when their field is missing.
            if (string_value != null && (string_value.ToLower().Contains("home")))
                _currentTwoPhoneMode = TwoPhoneMode.Home;
            else if (string_value != null && (string_value.ToLower().Contains("business")))
                _currentTwoPhoneMode = TwoPhoneMode.Business;

            string_value = profile.GetPropertyValue((int)FieldIndex.TwinPhoneServiceAvailability);
            if (string_value != null && string_value.ToLower().Contains("true"))
                TwoPhoneService = true;
            else
                TwoPhoneService = false;

            string_value = profile.GetPropertyValue((int)FieldIndex.TwinPhoneHardSupport);
            if (string_value != null && string_value.ToLower().Contains("true"))
                TwoPhoneSupport = true;
            else
                TwoPhoneSupport = false;

            // Volume must be final before SetCanbeBrowsed, which reads VolumeInfo for SYMBIAN_S60
            // and MTP.
            SetVolumeInfo(_deviceID);
            SetCanbeBrowsed(pa, profile);
        }

        /// <summary>
        /// Decides _canbebrowsed once volume and operator are known. A USBHARDWAREID containing
        /// BLUETOOTH is browsable. Otherwise: Modem needs UserBrowsable containing true; MMDA is
        /// browsable only for one operator and not for one model excluded by name; SYMBIAN_S60 is
        /// not browsable unless the volume is OSP or External; MTP is not browsable on OSP. Cases
        /// not named keep the current value.
        /// </summary>
        private void SetCanbeBrowsed(ProfileAccessor pa, IDeviceProfile profile)
        {

            String DeviceDB = String.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", this.DeviceConnectionID);
            String usbhwid = Microsoft.Win32.Registry.GetValue(DeviceDB, "USBHARDWAREID", null) as String;
            // Bluetooth phone default can be browsed.
            if (usbhwid != null && usbhwid.Contains(@"BLUETOOTH"))
            {
                this._canbebrowsed = true;
            }
            else
            {
            if (ConnectionMode == ConnectionMode.Modem)
            {
                // Modem device can be accessed only when user value is set in device profile. (GT-S3100GSI)
                try
                {
                    String browableString = profile.GetPropertyValue((int)FieldIndex.UserBrowsable);

                    if (browableString != null && browableString.ToLower().Contains("true"))
                    {
                        this._canbebrowsed = true;
                    }
                    else
                    {
                        this._canbebrowsed = false;
                    }
                }
                catch (Exception e)
                {
                    this._canbebrowsed = false;
                }

            }
            else if (ConnectionMode == ConnectionMode.MMDA)
            {
                // The operator text comes from the CarrierSelection field set earlier in
                // SetDeviceInfo; a null operator makes MMDA non-browsable.
                if (_deviceProfileInfo.Operator != null && (_deviceProfileInfo.Operator.ToLower().Contains("skt")))
                {
                    if (_modelName.Equals("SCH-W880", StringComparison.OrdinalIgnoreCase))
                    {
                        this._canbebrowsed = false;
                    }
                    else
                        this._canbebrowsed = true;
                }
                else
                    this._canbebrowsed = false;

            }
            else if (ConnectionMode == ConnectionMode.SYMBIAN_S60)
            {
                if ((VolumeInfo != VolumeInfo.OSP) && (VolumeInfo != VolumeInfo.External))
                {
                    this._canbebrowsed = false;
                }

            }
            else if (ConnectionMode == ConnectionMode.MTP)
            {
                if (VolumeInfo == VolumeInfo.OSP)
                    this._canbebrowsed = false;
            }
        }
        }

        /// <summary>
        /// Builds the license file path for an Internal volume from the Contents profile. It needs
        /// _pa from an earlier SetDeviceProfile or support check, and does nothing without it,
        /// without a Contents profile, or without a drive.
        /// </summary>
        public void SetDeviceInfoForNetsync()
        {
            if (_pa != null)
            {
                IDeviceProfile contents = _pa.GetDeviceProfile("Contents");
                if (contents == null)
                    return;

                // GetProfileConstant returns a path template; formatting it with NETSYNC fills in
                // its placeholder before the value is read.
                String pathPostFix = contents.GetPropertyValue(String.Format(_pa.GetProfileConstant(contents, (int)FeatureIndex.NETSYNCPATH), "NETSYNC"));

                char[] squrareBrackets = { '(', ')', ':', '\\' };

                String deviceDriver = null;
                if (VolumeInfo == VolumeInfo.Internal)
                {
                    if (Drive == null)
                    {
                        return;
                    }
                    // Trims brackets, colon and backslash from both ends, so "(E:\)" becomes "E".
                    // With a path postfix of "Data" the result is "E:\Data\NED_LIC.SYS"; without
                    // one it is "E:\NED_LIC.SYS".
                    string currentDrive = Drive.TrimStart(squrareBrackets);
                    deviceDriver = currentDrive.TrimEnd(squrareBrackets);
                    if (pathPostFix != null)
                        _deviceProfileInfo.devInfo.license_Path = String.Format(@"{0}:\{1}\NED_LIC.SYS", deviceDriver, pathPostFix);
                    else
                        _deviceProfileInfo.devInfo.license_Path = String.Format(@"{0}:\NED_LIC.SYS", deviceDriver);
                }
            }
        }
        /// <summary>
        /// Reads the Contents profile into _deviceProfileInfo: first DRM flags, then
        /// transport-specific fields chosen by the nConnectType that SetDeviceInfo set, then
        /// folders, media types, conversion defaults, lyric player data, file-system rights and
        /// backup targets. A null profile changes nothing.
        /// </summary>
        private void SetContentsProfile(ProfileAccessor pa, IDeviceProfile profile)
        {
            if (profile == null)
                return;
			// Domestic MMDA connections take DRM flags from the operator name and a temp download
			// name from the profile. Other connections clear tempFileName and take DRM flags from
			// SupportAppType.
			if (Parent.SDPBase != null && Parent.SDPBase.Contains("Domestic") && ConnectionMode == ConnectionMode.MMDA)
			{
				if (_deviceProfileInfo.Operator != null && _deviceProfileInfo.Operator != "")

				{
					if (_deviceProfileInfo.Operator.Contains("RENLENIX"))
					{
						_deviceProfileInfo.devInfo.supportDRM |= (int)DeviceStatusInfo.SUPPORT_KTFDRM;
					}
					else if (_deviceProfileInfo.Operator.Contains("LGT"))
					{
						_deviceProfileInfo.devInfo.supportDRM |= (int)DeviceStatusInfo.SUPPORT_LGTDRM;
					}
				}

				string strIPODConvert = profile.GetPropertyValue((int)FieldIndex.IPODConvert);
				if (strIPODConvert != null && strIPODConvert.ToLower() == "dcf")
				{
					_deviceProfileInfo.devInfo.supportDCF = true;
				}

				_deviceProfileInfo.devInfo.tempFileName = profile.GetPropertyValue((int)FieldIndex.TempDownload);
			}
			else
			{
				_deviceProfileInfo.devInfo.tempFileName = null;
				String str_value = profile.GetPropertyValue((int)FieldIndex.SupportAppType);
				if (str_value != null)
				{
					// Each keyword found sets its own bit with OR, so "NETSYNC,MSDRM" sets two
					// flags; flags set earlier are kept.
					if (str_value.IndexOf("NETSYNC", 0) >= 0)
					{
						_deviceProfileInfo.devInfo.supportDRM |= (int)DeviceStatusInfo.SUPPORT_NETSYNC;
					}
					if (str_value.IndexOf("MSDRM", 0) >= 0)
					{
						_deviceProfileInfo.devInfo.supportDRM |= (int)DeviceStatusInfo.SUPPORT_MSDRM;
					}
					if (str_value.IndexOf("KTFDRM", 0) >= 0)
					{
						_deviceProfileInfo.devInfo.supportDRM |= (int)DeviceStatusInfo.SUPPORT_KTFDRM;
					}
					if (str_value.IndexOf("LGTDRM", 0) >= 0)
					{
						_deviceProfileInfo.devInfo.supportDRM |= (int)DeviceStatusInfo.SUPPORT_LGTDRM;
					}

				}
			}
            // Player-type transports read their netsync fields through profile templates. Parse
            // errors in the serial length and device type values are not caught here, so they end
            // SetContentsProfile early and SetDeviceProfile does not reach its final step.
            if (_deviceProfileInfo.devInfo.nConnectType == 1) // MP3
            {
                _deviceProfileInfo.devInfo.netSync_NedVer = profile.GetPropertyValue(String.Format(pa.GetProfileConstant(profile, (int)FeatureIndex.NETSYNCVER), "NETSYNC"));
                _deviceProfileInfo.devInfo.netSync_KeyType = profile.GetPropertyValue(String.Format(pa.GetProfileConstant(profile, (int)FeatureIndex.NETSYNCKEY), "NETSYNC"));
                _deviceProfileInfo.devInfo.netSync_nEncFlag = profile.GetPropertyValue(String.Format(pa.GetProfileConstant(profile, (int)FeatureIndex.NETSYNCDRM), "NETSYNC"));
                _deviceProfileInfo.devInfo.netSync_nEncBlock = profile.GetPropertyValue(String.Format(pa.GetProfileConstant(profile, (int)FeatureIndex.NETSYNCDRMENCSIZE), "NETSYNC"));


                try
                {
                    if (TypeOfDevice == ConnectedDeviceType.MP3)
                    {
                        String pathValue = profile.GetPropertyValue(String.Format(pa.GetProfileConstant(profile, (int)FeatureIndex.NETSYNCPATH), "NETSYNC"));
                        char[] squrareBrackets = { '(', ')', ':', '\\' };
                        String deviceDriver = null;

                        if (VolumeInfo == VolumeInfo.Internal)
                        {
                            string currentDriver = Drive.TrimStart(squrareBrackets);
                            deviceDriver = currentDriver.TrimEnd(squrareBrackets);

                            if (pathValue != null)
                                _deviceProfileInfo.devInfo.license_Path = String.Format(@"{0}:\{1}\NED_LIC.SYS", deviceDriver, pathValue);
                            else
                                _deviceProfileInfo.devInfo.license_Path = String.Format(@"{0}:\NED_LIC.SYS", deviceDriver);
                        }
                    }
                }
                catch (Exception e)
                {

                }

                String minSize = profile.GetPropertyValue(String.Format(pa.GetProfileConstant(profile, (int)FeatureIndex.NETSYNCOEMID), "NETSYNC"));

                if (minSize != null)
                    _deviceProfileInfo.devInfo.nSerialLength = Int32.Parse(minSize);

                minSize = profile.GetPropertyValue(String.Format(pa.GetProfileConstant(profile, (int)FeatureIndex.NETSYNCDEVICETYPE), "NETSYNC"));
                if (minSize != null)
                    _deviceProfileInfo.devInfo.netSync_nDeviceType = Int32.Parse(minSize);

                String bStringValue = profile.GetPropertyValue(String.Format(pa.GetProfileConstant(profile, (int)FeatureIndex.NETSYNCMONTHLY), "NETSYNC"));

                // netSync_bMonthly is 1 only for "true" in any case. Any other present value gives
                // 0, and a missing value leaves it unchanged.
                if (bStringValue != null)
                {
                    if (bStringValue.ToLower().Equals("true"))
                    {
                        _deviceProfileInfo.devInfo.netSync_bMonthly = 1;
                    }
                    else
                    {
                        _deviceProfileInfo.devInfo.netSync_bMonthly = 0;
                    }
                }

                _deviceProfileInfo.modelCode = profile.GetPropertyValue(String.Format(pa.GetProfileConstant(profile, (int)FeatureIndex.NETSYNCMODELCODE), "NETSYNC"));
            }
            else if (_deviceProfileInfo.devInfo.nConnectType == 0) // 3G
            {
                // For nConnectType 0, an IPODConvert value of "TRUE" (any case) turns DCF support
                // on, and any other present value turns it off.
                string string_value = profile.GetPropertyValue((int)FeatureIndex.IPODConvert);
                if (string_value != null)
                {
                    string_value = string_value.ToUpper();
                    if (string_value == "TRUE")
                    {
                        _deviceProfileInfo.devInfo.supportDCF = true;
                    }
                    else
                    {
                        _deviceProfileInfo.devInfo.supportDCF = false;
                    }
                }
            }

            try
            {
                // From here on, each step may throw, and the catch below silently skips the
                // remaining steps.
                string disableall = profile.GetPropertyValue((int)FieldIndex.NoConversion);

                if (disableall != null && disableall != "" && disableall.ToLower().Contains("true"))
                    IsDisableAllFiles = true;


                // Order matters: GetSupportMediaType fills the video and image lists that
                // GetDefaultConvertValue searches for its default formats.
                GetDefaultFolder(profile);
                GetSupportMediaType(profile);
                GetDefaultConvertValue(profile);
                GetLyricPlayInfo(pa, profile);


                //For get all of PhoneFileSystem we call "GetPhoneFileSystemRigths" one time followed by each type.

                if (Parent.PhoneInfoHelper != null && Parent.PhoneInfoHelper.PhoneInfoElements.Count > 0)
                {
                    // File-system rights are only read when the parent's phone info has elements.
                    // Each FileNameLen call follows its base type because it updates the entry the
                    // base call created. The MP3 group is skipped for one operator.
                    string strOperator = ModeManager.GetOperatorFromModelName(_modelName);

                    GetPhoneMemory(pa, profile);
                    GetPhoneFileSystemRigths(pa, profile, (int)FirstTagIndex.FILESYSTEM, @"JPEG");
                    GetPhoneFileSystemRigths(pa, profile, (int)FirstTagIndex.FILESYSTEM, @"JPEG/FileNameLen");
                    GetPhoneFileSystemRigths(pa, profile, (int)FirstTagIndex.FILESYSTEM, @"JPEG_EXT");
                    GetPhoneFileSystemRigths(pa, profile, (int)FirstTagIndex.FILESYSTEM, @"JPEG_EXT/FileNameLen");
                    if (strOperator != "SKT")
                    {
                        GetPhoneFileSystemRigths(pa, profile, (int)FirstTagIndex.FILESYSTEM, @"MP3");
                        GetPhoneFileSystemRigths(pa, profile, (int)FirstTagIndex.FILESYSTEM, @"MP3/FileNameLen");
                        GetPhoneFileSystemRigths(pa, profile, (int)FirstTagIndex.FILESYSTEM, @"MP3_EXT");
                        GetPhoneFileSystemRigths(pa, profile, (int)FirstTagIndex.FILESYSTEM, @"MP3_EXT/FileNameLen");
                    }
                    GetPhoneFileSystemRigths(pa, profile, (int)FirstTagIndex.FILESYSTEM, @"MPEG");
                    GetPhoneFileSystemRigths(pa, profile, (int)FirstTagIndex.FILESYSTEM, @"MPEG/FileNameLen");
                    GetPhoneFileSystemRigths(pa, profile, (int)FirstTagIndex.FILESYSTEM, @"MPEG_EXT");
                    GetPhoneFileSystemRigths(pa, profile, (int)FirstTagIndex.FILESYSTEM, @"MPEG_EXT/FileNameLen");
                    GetPhoneFileSystemRigths(pa, profile, (int)FirstTagIndex.HIDDENFILES, null);
                    GetPhoneFileSystemRigths(pa, profile, (int)FirstTagIndex.HIDDENFOLDERS, null);
                    GetPhoneFileSystemRigths(pa, profile, (int)FirstTagIndex.FILESYSTEM, @"MELODY");
                    GetPhoneFileSystemRigths(pa, profile, (int)FirstTagIndex.FILESYSTEM, @"IMAGE");

                    //Save hidden file list in registry, only for phone object
                    if (_deviceProfileInfo._PhoneFileSystem._HiddenFiles.Count > 0)
                    {
                        // Hidden extensions are joined with no separator; for example, ".dat" and
                        // ".tmp" give ".dat.tmp".
                        String hiddens = null;
                        foreach (String hiddenFile in _deviceProfileInfo._PhoneFileSystem._HiddenFiles)
                            hiddens += hiddenFile;
                        SetDeviceDBProperty("HIDDENFILES", hiddens);
                    }

                }
                GetBackupRestoreTarget(profile);
            }
            catch (Exception e)
            {
                e.Message.ToString();
            }
        }
        /// <summary>
        /// Fills ldbPlayerInfo from the profile's LDBPlayerName template, formatting it with each
        /// field name. A missing or non-numeric value silently stops the rest, leaving the fields
        /// already set; without a Name, nothing is created.
        /// </summary>
        public void GetLyricPlayInfo(ProfileAccessor pa, IDeviceProfile profile)
        {
            string strValue = null;
            try
            {
                strValue = profile.GetPropertyValue(String.Format(pa.GetProfileConstant(profile, (int)FieldIndex.LDBPlayerName), "Name"));
                if (strValue != null)
                {
                    if (_deviceProfileInfo.ldbPlayerInfo == null)
                        _deviceProfileInfo.ldbPlayerInfo = new LDBPlayerInfo();
                    _deviceProfileInfo.ldbPlayerInfo.szName = strValue;
                    _deviceProfileInfo.ldbPlayerInfo.szUnicodeInfoFile = profile.GetPropertyValue(String.Format(pa.GetProfileConstant(profile, (int)FieldIndex.LDBPlayerName), "UnicodeInfoFile"));
                    _deviceProfileInfo.ldbPlayerInfo.nWidthsDot = int.Parse(profile.GetPropertyValue(String.Format(pa.GetProfileConstant(profile, (int)FieldIndex.LDBPlayerName), "WidthsDot")));
                    _deviceProfileInfo.ldbPlayerInfo.nDisplayLines = int.Parse(profile.GetPropertyValue(String.Format(pa.GetProfileConstant(profile, (int)FieldIndex.LDBPlayerName), "DisplayLines")));
                    _deviceProfileInfo.ldbPlayerInfo.nTwoByteDot = int.Parse(profile.GetPropertyValue(String.Format(pa.GetProfileConstant(profile, (int)FieldIndex.LDBPlayerName), "TwoByteDot")));
                    _deviceProfileInfo.ldbPlayerInfo.nOneByteDot = int.Parse(profile.GetPropertyValue(String.Format(pa.GetProfileConstant(profile, (int)FieldIndex.LDBPlayerName), "OneByteDot")));
                    _deviceProfileInfo.ldbPlayerInfo.nHiVersion = int.Parse(profile.GetPropertyValue(String.Format(pa.GetProfileConstant(profile, (int)FieldIndex.LDBPlayerName), "HiVersion")));
                    _deviceProfileInfo.ldbPlayerInfo.nLoVersion = int.Parse(profile.GetPropertyValue(String.Format(pa.GetProfileConstant(profile, (int)FieldIndex.LDBPlayerName), "LoVersion")));
                    _deviceProfileInfo.ldbPlayerInfo.nVBRSupport = int.Parse(profile.GetPropertyValue(String.Format(pa.GetProfileConstant(profile, (int)FieldIndex.LDBPlayerName), "VBRSupport")));
                    _deviceProfileInfo.ldbPlayerInfo.nWmDrm = int.Parse(profile.GetPropertyValue(String.Format(pa.GetProfileConstant(profile, (int)FieldIndex.LDBPlayerName), "WMDRM")));
                    _deviceProfileInfo.ldbPlayerInfo.szLDBMarkType = profile.GetPropertyValue(String.Format(pa.GetProfileConstant(profile, (int)FieldIndex.LDBPlayerName), "LDBMarkType"));
                }
            }
            catch (Exception e) { }
        }


        /// <summary>
        /// Adds one BnRTargetFolders entry for each field present among Contents, DefaultImages,
        /// DefaultSounds, Messages, VoiceMemos and Memo. The first three also carry type and
        /// version. Each file path has '/' turned into '\' and is then split, so
        /// "Data/Sounds/a.mid" gives folder "Data\Sounds" and file "a.mid". An entry is added even
        /// when its path is missing.
        /// </summary>
        public void GetBackupRestoreTarget(IDeviceProfile profile)
        {
            String strValue = null;
            DataFieldInfo item = null;

            item = profile.GetFieldInfo((int)FieldIndex.Contents);
            if (item != null)
            {
                BnRTargetFolders targetItem = new BnRTargetFolders();
                targetItem.Contents = item.name;
                targetItem.type = item.dataType;
                targetItem.version = profile.GetAttributeValue((int)FieldIndex.Contents, "version");
                _deviceProfileInfo._BackupRestoreTargetPath.Add(targetItem);
            }

            item = profile.GetFieldInfo((int)FieldIndex.DefaultImages);
            if (item != null)
            {
                BnRTargetFolders targetItem = new BnRTargetFolders();
                targetItem.Contents = item.name;
                targetItem.type = item.dataType;
                targetItem.version = profile.GetAttributeValue((int)FieldIndex.DefaultImages, "version");

                strValue = profile.GetPropertyValue((int)FieldIndex.DefaultImagesFilePath);
                if (strValue != null)
                {
                    strValue = strValue.Replace('/', '\\');
                    targetItem.FolderName = Path.GetDirectoryName(strValue);
                    targetItem.FileName = Path.GetFileName(strValue);
                }

                _deviceProfileInfo._BackupRestoreTargetPath.Add(targetItem);
            }

            item = profile.GetFieldInfo((int)FieldIndex.DefaultSounds);
            if (item != null)
            {
                BnRTargetFolders targetItem = new BnRTargetFolders();
                targetItem.Contents = item.name;
                targetItem.type = item.dataType;
                targetItem.version = profile.GetAttributeValue((int)FieldIndex.DefaultSounds, "version");

                strValue = profile.GetPropertyValue((int)FieldIndex.DefaultSoundsFilePath);
                if (strValue != null)
                {
                    strValue = strValue.Replace('/', '\\');
                    targetItem.FolderName = Path.GetDirectoryName(strValue);
                    targetItem.FileName = Path.GetFileName(strValue);
                }

                _deviceProfileInfo._BackupRestoreTargetPath.Add(targetItem);
            }

            item = profile.GetFieldInfo((int)FieldIndex.Messages);
            if (item != null)
            {
                BnRTargetFolders targetItem = new BnRTargetFolders();
                targetItem.Contents = item.name;

                strValue = profile.GetPropertyValue((int)FieldIndex.MessagesFilePath);
                if (strValue != null)
                {
                    strValue = strValue.Replace('/', '\\');
                    targetItem.FolderName = Path.GetDirectoryName(strValue);
                    targetItem.FileName = Path.GetFileName(strValue);
                    // The extension list is split on ';', so "msg;txt" gives two entries; it is
                    // read only when a path exists.
                    targetItem.FileExt = profile.GetPropertyValue((int)FieldIndex.MessagesFileExt).Split(';');
                }
                _deviceProfileInfo._BackupRestoreTargetPath.Add(targetItem);
            }

            item = profile.GetFieldInfo((int)FieldIndex.VoiceMemos);
            if (item != null)
            {
                BnRTargetFolders targetItem = new BnRTargetFolders();
                targetItem.Contents = item.name;

                strValue = profile.GetPropertyValue((int)FieldIndex.VoiceMemosFilePath);
                if (strValue != null)
                {
                    strValue = strValue.Replace('/', '\\');
                    targetItem.FolderName = Path.GetDirectoryName(strValue);
                    targetItem.FileName = Path.GetFileName(strValue);
                    targetItem.FileExt = profile.GetPropertyValue((int)FieldIndex.VoiceMemosFileExt).Split(';');
                }

                _deviceProfileInfo._BackupRestoreTargetPath.Add(targetItem);
            }

            item = profile.GetFieldInfo((int)FieldIndex.Memo);
            if (item != null)
            {
                BnRTargetFolders targetItem = new BnRTargetFolders();
                targetItem.Contents = item.name;

                strValue = profile.GetPropertyValue((int)FieldIndex.MemoFilePath);
                if (strValue != null)
                {
                    strValue = strValue.Replace('/', '\\');
                    targetItem.FolderName = Path.GetDirectoryName(strValue);
                    targetItem.FileName = Path.GetFileName(strValue);
                    targetItem.FileExt = profile.GetPropertyValue((int)FieldIndex.MemoFileExt).Split(';');
                }

                _deviceProfileInfo._BackupRestoreTargetPath.Add(targetItem);
            }
        }




        /// <summary>
        /// Reads one file-system section of the profile. For FILESYSTEM, the item type is appended
        /// to the converted path, and each enum element's value is copied into a Filesystem entry.
        /// HIDDENFILES and HIDDENFOLDERS instead collect extensions or folder names. Results go
        /// into _deviceProfileInfo, and all errors are swallowed.
        /// </summary>
        public void GetPhoneFileSystemRigths(ProfileAccessor pa, IDeviceProfile profile, int ePath, String itemType)
        {
            try
            {


                String newItemType = profile.ConvProfilePath(ePath);
                if (ePath == (int)FirstTagIndex.FILESYSTEM)
                {
                    newItemType += itemType;
                }

                CalleVex.Common.Interfaces.DeviceManagement.IProfileItem item = profile.GetProfileItem(newItemType);
                if (item == null)
                {
                    return;
                }

                CalleVex.Common.Interfaces.DeviceManagement.IProfileItem tempObj = item.FirstChild;

                EnumInfo profileInfo = profile.GetEnumInfo(newItemType);
                Filesystem filesystem = null;

                bool existMediaInfo = false;


                if (itemType != null)
                {
                    // A type of the form "X/FileNameLen" reuses the existing entry named X; for
                    // example, "JPEG/FileNameLen" updates "JPEG". If no such entry exists,
                    // filesystem stays null, the first FileSystem element throws, and the catch
                    // ends this call.
                    if ((itemType.IndexOf(@"/FileNameLen") > 0) && (ePath == (int)FirstTagIndex.FILESYSTEM))
                    {
                        foreach (Filesystem checkFS in _deviceProfileInfo._PhoneFileSystem._PhoneFileSystem)
                        {
                            if(checkFS.Name == itemType.Substring(0, itemType.IndexOf(@"/FileNameLen")))
                            {
                                filesystem = checkFS;
                                existMediaInfo = true;
                            }
                        }
                    }
					else
					{
						filesystem = new Filesystem();
						filesystem.Name = itemType;

					}


                }

				String propertyString = null;
                foreach (EnumElement element in profileInfo.elements)
                {
                    if (ePath != (int)FirstTagIndex.FILESYSTEM)
                    {
                        if (ePath == (int)FirstTagIndex.HIDDENFILES)
                        {
                            propertyString = null;
                            propertyString = profile.GetPropertyValue(String.Format(@"{0}/HiddenFile", newItemType), element.name);
                            if (propertyString != null)
                            {
                                propertyString = Path.GetExtension(propertyString);
                                _deviceProfileInfo._PhoneFileSystem._HiddenFiles.Add(propertyString);
                            }
                        }
                        else
                        {
                            propertyString = null;
                            propertyString = profile.GetPropertyValue(String.Format(@"{0}/HiddenFolder", newItemType), element.name);
                            if (propertyString != null)
                            {
                                _deviceProfileInfo._PhoneFileSystem._HiddenFolders.Add(propertyString);
                            }
                        }
                    }
                    else
                    {
                        propertyString = null;
                        propertyString = profile.GetPropertyValue(String.Format(@"{0}/FileSystem", newItemType), element.name);

                        // Three element names all map to Path. The three directory flags start as
                        // true and become false only for "no" or "false" in any case; a missing
                        // value leaves them true.
                        if ((element.name == "Path") || (element.name == "MelodyFilePath") || (element.name == "ImageFilePath"))
                        {
                            filesystem.Path = propertyString;
                        }
                        else if (element.name == "RW_Mode")
                        {
                            filesystem.RWMode = propertyString;
                        }
                        else if (element.name == "SUB_RW_MODE")
                        {
                            filesystem.Sub_RWMode = propertyString;
                        }
                        else if (element.name == "UseMakeDir")
                        {
                            filesystem.isUseMakeDir = true;
                            if (propertyString != null && (propertyString.ToLower() == "no" || propertyString.ToLower() == "false"))
                            {
                                filesystem.isUseMakeDir = false;
                            }
                        }
                        else if (element.name == "SUB_Make_Dir")
                        {
                            filesystem.isSubMakeDir = true;
                            if (propertyString != null && (propertyString.ToLower() == "no" || propertyString.ToLower() == "false"))
                            {
                                filesystem.isSubMakeDir = false;
                            }
                        }
                        else if (element.name == "SUB_SUB_DIR")
                        {
                            filesystem.isSubSubDir = true;
                            if (propertyString != null && (propertyString.ToLower() == "no" || propertyString.ToLower() == "false"))
                            {
                                filesystem.isSubSubDir = false;
                            }
                        }
                        else if ((element.name == "ExtractFileNameLen") || (element.name == "MaxFileNameLen"))
                        {
                            try
                            {
                                filesystem.FileMaxLen = int.Parse(propertyString);
                            }
                            catch (Exception e)
                            {

                            }
                        }
                    }
                }

                // MELODY and IMAGE also add a media format and a default folder taken from the
                // parsed path. The else belongs only to the IMAGE test, so a MELODY entry is also
                // added to the file-system list, while an IMAGE entry is not.
                if (itemType != null && itemType == "MELODY")
                {
                    //Add mp3 ringtone support info.
                    SupportMediaDetailInfo _telephonyMediaInfo = new SupportMediaDetailInfo();
                    _telephonyMediaInfo.mediaFormat = "mmf";
                    _deviceProfileInfo._supportMediaType._EtcInfo.Add(_telephonyMediaInfo);
                    DefalutFolders _mmfdefaultfolder = new DefalutFolders();
                    _mmfdefaultfolder.Contents = "melody";
                    _mmfdefaultfolder.FolderName = filesystem.Path;
                    _deviceProfileInfo._DefaultFolder.Add(_mmfdefaultfolder);
                }
                if (itemType != null && itemType == "IMAGE")
                {
                    SupportMediaDetailInfo _telephonyMediaInfo = new SupportMediaDetailInfo();
                    _telephonyMediaInfo.mediaFormat = "mgi";
                    _deviceProfileInfo._supportMediaType._EtcInfo.Add(_telephonyMediaInfo);
                    DefalutFolders _mmfdefaultfolder = new DefalutFolders();
                    _mmfdefaultfolder.Contents = "myImage";
                    _mmfdefaultfolder.FolderName = filesystem.Path;
                    _deviceProfileInfo._DefaultFolder.Add(_mmfdefaultfolder);
                }
                else if (ePath == (int)FirstTagIndex.FILESYSTEM && (existMediaInfo == false))
                {
                    _deviceProfileInfo._PhoneFileSystem._PhoneFileSystem.Add(filesystem);
                }
            }
            catch (Exception e)
            {
                e.Message.ToString();
            }
        }

        /// <summary>
        /// Case-insensitive test for "true"; a null value throws.
        /// </summary>
        public bool GetConvertValue(String value)
        {
            if (value.ToLower() == "true")
                return true;

            return false;
        }

        /// <summary>
        /// The type path is cut at the first '/' at or after index 10. So
        /// "Contents/Image/FileFormat/jpg" becomes "Contents/Image", and options are read from
        /// "Contents/Image/Transfer/Option". The children Force, AllIgnore, Disable and SizeIgnore
        /// set the matching flags; other children and failures are ignored.
        /// </summary>
        public void GetSupportTransferOption(IDeviceProfile profile, SupportMediaDetailInfo itemInfo, String path)
        {
            try
            {
                String convItemType = path.Substring(0, path.IndexOf('/', 10));
                String propName = String.Format(@"{0}/Transfer/Option", convItemType);
                CalleVex.Common.Interfaces.DeviceManagement.IProfileItem optionItem = profile.GetProfileItem(propName);
                if (optionItem != null)
                {
                    CalleVex.Common.Interfaces.DeviceManagement.IProfileItem tempObj = optionItem.FirstChild;
                    while (tempObj != null)
                    {
                        String itemName = String.Format(@"{0}/{1}", propName, tempObj.name);
                        String tempStr = profile.GetPropertyValue(itemName);
                        if (tempStr != null)
                        {
                            //Force, AllIgnore,Disable, SizeIgnore


                            if (tempObj.name == "Force")
                            {
                                itemInfo.isForceConvert = GetConvertValue(tempStr);
                            }
                            else if (tempObj.name == "AllIgnore")
                            {
                                itemInfo.isAllIgnore = GetConvertValue(tempStr);
                            }
                            else if (tempObj.name == "Disable")
                            {
                                itemInfo.isDisable = GetConvertValue(tempStr);
                            }
                            else if (tempObj.name == "SizeIgnore")
                            {
                                itemInfo.isSizeIgnore = GetConvertValue(tempStr);
                            }

                        }

                        tempObj = tempObj.NextSibling;
                    }

                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Joins the codec values of an enum. Each element adds its value, then its audio
        /// restriction in brackets when one is set, then a comma; for example, H264 restricted to
        /// AAC adds "H264[AAC],". Without such an enum the result is empty.
        /// </summary>
        public String GetSupportCodecs(String itemPath, IDeviceProfile profile)
        {
            String Codecs = String.Empty;
            EnumInfo profileInfo = profile.GetEnumInfo(itemPath);

            if (profileInfo != null)
            {
                foreach (EnumElement akAudio in profileInfo.elements)
                {
                    Codecs += akAudio.value;

                    String restrictedAudioFormat = String.Empty;
                    restrictedAudioFormat = profile.GetPropertyValue(String.Format(@"{0}/Codec:{1}/AudioRestriction", itemPath, akAudio.name));
                    if (restrictedAudioFormat != null && restrictedAudioFormat != String.Empty)
                    {
                        Codecs += @"[" + restrictedAudioFormat + @"]";
                    }

                    if (!String.IsNullOrEmpty(Codecs))
                    {
                        Codecs += @",";
                    }
                }

                Codecs.TrimEnd(',');

            }
            return Codecs;
        }

        /// <summary>
        /// Builds one SupportVideoCodecs per enum element, with its optional audio restriction,
        /// maximum size, frame rate and bitrate. Width and height are parsed as integers; the rest
        /// is kept as text.
        /// </summary>
        public ObservableCollection<SupportVideoCodecs> GetSupportVideoCodecs(String itemPath, IDeviceProfile profile, String itemName)
        {
            ObservableCollection<SupportVideoCodecs> supportVideoCodecs
                                    = new ObservableCollection<SupportVideoCodecs>();
            EnumInfo profileInfo = profile.GetEnumInfo(itemPath);

            if (profileInfo != null)
            {
                foreach (EnumElement akVideo in profileInfo.elements)
                {
                    SupportVideoCodecs _codec = new SupportVideoCodecs();
                    _codec.videoCodec = akVideo.value;

                    String restrictedAudioFormat = String.Empty;
                    restrictedAudioFormat = profile.GetPropertyValue(String.Format(@"{0}/Codec:{1}/AudioRestriction", itemPath, akVideo.name));
                    if (restrictedAudioFormat != null && restrictedAudioFormat != String.Empty)
                    {
                        _codec.restrictedAudio = restrictedAudioFormat;
                    }

                    String maxWidth = String.Empty;
                    maxWidth = profile.GetPropertyValue(String.Format(@"{0}/Codec:{1}/MaxWidth", itemPath, akVideo.name));
                    if (maxWidth != null && maxWidth != String.Empty)
                    {
                        _codec.width = Int32.Parse(maxWidth);
                    }

                    String maxHeight = String.Empty;
                    maxHeight = profile.GetPropertyValue(String.Format(@"{0}/Codec:{1}/MaxHeight", itemPath, akVideo.name));
                    if (maxHeight != null && maxHeight != String.Empty)
                    {
                        _codec.height = Int32.Parse(maxHeight);
                    }

                    String frameRate = String.Empty;
                    frameRate = profile.GetPropertyValue(String.Format(@"{0}/Codec:{1}/MaxFrameRate", itemPath, akVideo.name));
                    if (frameRate != null && frameRate != String.Empty)
                    {
                        _codec.framerates = frameRate;
                    }

                    String bitRate = String.Empty;
                    bitRate = profile.GetPropertyValue(String.Format(@"{0}/Codec:{1}/MaxBitrate", itemPath, akVideo.name));
                    if (bitRate != null && bitRate != String.Empty)
                    {
                        _codec.bitrates = bitRate;
                    }

                    supportVideoCodecs.Add(_codec);
                }
            }

            return supportVideoCodecs;
        }

        /// <summary>
        /// Audio counterpart: sampling rate and bitrate stay as text, and the channel count is
        /// parsed as an integer.
        /// </summary>
        public ObservableCollection<SupportAudioCodecs> GetSupportAudioCodecs(String itemPath, IDeviceProfile profile)
        {
            ObservableCollection<SupportAudioCodecs> supportAudiodecs
                                    = new ObservableCollection<SupportAudioCodecs>();

            EnumInfo profileInfo = profile.GetEnumInfo(itemPath);
            if (profileInfo != null)
            {
                foreach (EnumElement akAudio in profileInfo.elements)
                {
                    SupportAudioCodecs _codec = new SupportAudioCodecs();
                    _codec.audioCodec = akAudio.value;

                    String maxSamplingRate = String.Empty;
                    maxSamplingRate = profile.GetPropertyValue(String.Format(@"{0}/Codec:{1}/MaxSamplingRate", itemPath, akAudio.name));
                    if (maxSamplingRate != null && maxSamplingRate != String.Empty)
                    {
                        _codec.samplingrates = maxSamplingRate;
                    }

                    String bitRate = String.Empty;
                    bitRate = profile.GetPropertyValue(String.Format(@"{0}/Codec:{1}/MaxBitrate", itemPath, akAudio.name));
                    if (bitRate != null && bitRate != String.Empty)
                    {
                        _codec.bitrates = bitRate;
                    }

                    String channels = String.Empty;
                    channels = profile.GetPropertyValue(String.Format(@"{0}/Codec:{1}/MaxChannel", itemPath, akAudio.name));
                    if (channels != null && channels != String.Empty)
                    {
                        _codec.channels = Int32.Parse(channels);
                    }

                    supportAudiodecs.Add(_codec);
                }

            }
            return supportAudiodecs;
        }


        /// <summary>
        /// Turns one FileFormat child into a SupportMediaDetailInfo. For image, music and movie it
        /// inserts the entry at the front of that type's list; for flash it appends it. Items
        /// without children add nothing, and any parse error silently drops the item.
        /// </summary>
        public void GetSupportDetailItem(CalleVex.Common.Interfaces.DeviceManagement.IProfileItem item, IDeviceProfile profile, String newPath, String mediaType, String fileExt)
        {
            String fileType = item.name;

            try
            {
                if (item.FirstChild != null)
                {
                    String str_value;
                    SupportMediaDetailInfo itemInfo = new SupportMediaDetailInfo();
                    // The format name is the extension with underscores removed. k3g depends on
                    // the operator: two operators map it to skm or mp4, others keep k3g, and with
                    // no operator the item is skipped.
                    if (fileExt.ToLower() == "k3g")						
                    {
						if (_deviceProfileInfo.Operator == null)
							return;

                        if (_deviceProfileInfo.Operator.ToLower() == "skt")
                        {
                            itemInfo.mediaFormat = "skm";
                        }
						else if (_deviceProfileInfo.Operator.ToLower() == "renlenix")
						{
						    itemInfo.mediaFormat = "mp4";
						}
                        else
                        {
                            itemInfo.mediaFormat = fileExt.Replace("_", "");
                        }
                    }
                    else
                    {
                        itemInfo.mediaFormat = fileExt.Replace("_", "");
                    }
                    
                    String strForceConvertLCD = String.Format(@"\DeviceDB");
                    strForceConvertLCD = RegistryManager.GetValueEx(strForceConvertLCD, "ForceConvertLCD", Microsoft.Win32.RegistryValueKind.String) as String;
                    

                    if (mediaType == "image")
                    {
                        String tempStr = profile.GetPropertyValue((int)FieldIndex.ImageRichInfo);
                        if (tempStr != null && tempStr.ToUpper() == "TRUE")
                        {
                            itemInfo.isRichInfo = true;
                        }

						String propName = null;

                        // When the \DeviceDB ForceConvertLCD value is "true" and the parent's
                        // phone info has no elements, the image limits come from LCDSize, so
                        // "240x320" gives width 240 and height 320. Otherwise the per-format
                        // profile limits are used.
                        if (strForceConvertLCD != null && strForceConvertLCD.ToLower() == "true" && Parent.PhoneInfoHelper.PhoneInfoElements.Count == 0)
						{
							if (_deviceProfileInfo.LCDSize != null && _deviceProfileInfo.LCDSize.IndexOf('x') > 0)
							{
								String[] arrayTemp = _deviceProfileInfo.LCDSize.Split('x');
								itemInfo.width = Int32.Parse(arrayTemp[0]);
								itemInfo.height = Int32.Parse(arrayTemp[1]);
							}
						}
						else
						{

							// ConvProfilePath returns a template; formatting it with the file type
							// gives the per-format field path.
							propName = String.Format(profile.ConvProfilePath((int)FieldIndex.ImageSelectSize), fileType);
							str_value = profile.GetPropertyValue(propName);
							if (str_value != null && str_value.Length > 0)
							{
								itemInfo.supportSize = UInt64.Parse(str_value);
							}
							else
							{
								itemInfo.supportSize = 0;
							}


							propName = String.Format(profile.ConvProfilePath((int)FieldIndex.ImageMaxPixelHeight), fileType);
							str_value = profile.GetPropertyValue(propName);
							if (str_value != null && str_value.Length > 0)
							{
								itemInfo.height = Int32.Parse(str_value);
							}

							propName = String.Format(profile.ConvProfilePath((int)FieldIndex.ImageMaxPixelWidth), fileType);
							str_value = profile.GetPropertyValue(propName);
							if (str_value != null && str_value.Length > 0)
							{
								itemInfo.width = Int32.Parse(str_value);
							}
						}



                        propName = String.Format(profile.ConvProfilePath((int)FieldIndex.ImageThumbMaxPixelHeight), fileType);
                        str_value = profile.GetPropertyValue(propName);
                        if (str_value != null && str_value.Length > 0)
                        {
                            itemInfo.thunbnailHeight = Int32.Parse(str_value);
                        }

                        propName = String.Format(profile.ConvProfilePath((int)FieldIndex.ImageThumbMaxPixelWidth), fileType);
                        str_value = profile.GetPropertyValue(propName);
                        if (str_value != null && str_value.Length > 0)
                        {
                            itemInfo.thumbnailWidth = Int32.Parse(str_value);
                        }

                        propName = String.Format(profile.ConvProfilePath((int)FieldIndex.ImageSelectSizeTable), fileType);
                        str_value = profile.GetPropertyValue(propName);
                        if (str_value != null && str_value != "")// show fletable (width*height)
                            GetSizeTable(itemInfo, str_value);

                        GetSupportTransferOption(profile, itemInfo, newPath);

                        // Inserting at index 0 puts the most recently parsed format first.
                        _deviceProfileInfo._supportMediaType._ImageInfo.Insert(0, itemInfo);

                    }


                    else if (mediaType == "music")
                    {
                        String tempStr = profile.GetPropertyValue((int)FieldIndex.AudioRichInfo);
                        if (tempStr != null && tempStr.ToUpper() == "TRUE")
                        {
                            itemInfo.isRichInfo = true;
                        }

						// Music formats are skipped for one operator unless the connection is WM.
						if (ModeManager.GetOperatorFromModelName(ModelName) != "RENLENIX" || ConnectionMode == ConnectionMode.WINDOWS_MOBILE)
						{
						    String propName = String.Format(profile.ConvProfilePath((int)FieldIndex.AudioSelectBitrateEx), fileType);
						    str_value = profile.GetPropertyValue(propName);


						    itemInfo.supportBitrate = str_value;
						    GetSupportTransferOption(profile, itemInfo, newPath);
						    _deviceProfileInfo._supportMediaType._MusicInfo.Insert(0,itemInfo);
						}

                    }
                    else if (mediaType == "movie")
                    {
                        String tempStr = profile.GetPropertyValue((int)FieldIndex.VideoRichInfo);
                        if (tempStr != null && tempStr.ToUpper() == "TRUE")
                        {
                            itemInfo.isRichInfo = true;
                        }

                        // Movie entries collect size limits, codec text and codec lists, bitrate,
                        // frame rate, size table and audio codecs. The same codec path feeds both
                        // the text form and the list form.
                        String propName = String.Format(profile.ConvProfilePath((int)FieldIndex.VideoMaxPixelWidth), fileType);

                        str_value = profile.GetPropertyValue(propName);

                        if (str_value != null && str_value.Length > 0)
                        {
                            itemInfo.width = Int32.Parse(str_value);
                        }

                        propName = String.Format(profile.ConvProfilePath((int)FieldIndex.VideoMaxPixelHeight), fileType);
                        str_value = profile.GetPropertyValue(propName);
                        if (str_value != null && str_value.Length > 0)
                        {
                            itemInfo.height = Int32.Parse(str_value);
                        }

                        propName = String.Format(profile.ConvProfilePath((int)FieldIndex.VideoSelectCodecs2), fileType);


                        str_value = this.GetSupportCodecs(propName, profile);
                        itemInfo.codec = str_value;


                        itemInfo.videoCodecs = this.GetSupportVideoCodecs(propName, profile, fileType);

                        propName = String.Format(profile.ConvProfilePath((int)FieldIndex.VideoSelectBitrate2), fileType);
                        str_value = profile.GetPropertyValue(propName);
                        itemInfo.supportBitrate = str_value;

                        propName = String.Format(profile.ConvProfilePath((int)FieldIndex.VideoSelectFramerate2), fileType);
                        str_value = profile.GetPropertyValue(propName);

                        itemInfo.supportFrame = str_value;

                        propName = String.Format(profile.ConvProfilePath((int)FieldIndex.VideoSelectSizeTableEx), fileType);
                        str_value = profile.GetPropertyValue(propName);
                        if (str_value != null && str_value != "")// show fleTable (width*height)
                            GetSizeTable(itemInfo, str_value);

                        propName = String.Format(profile.ConvProfilePath((int)FieldIndex.AudioSelectCodecs2), fileType);
                        str_value = this.GetSupportCodecs(propName, profile);
                        itemInfo.audioCodec = str_value;


                        itemInfo.audioCodecs = this.GetSupportAudioCodecs(propName, profile);

                        GetSupportTransferOption(profile, itemInfo, newPath);


                        _deviceProfileInfo._supportMediaType._VideoInfo.Insert(0,itemInfo);

                    }
                    else if (mediaType == "flash")
                    {
                        // Flash entries are added only when a flash default folder is set, and no
                        // fields are filled.
                        String tempStr = profile.GetPropertyValue((int)FieldIndex.FlashDefaultFolder);
                        if (tempStr != null)
                        {
                            _deviceProfileInfo._supportMediaType._FlashInfo.Add(itemInfo);
                        }
                    }

                }

            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Parses "W*H" pairs separated by commas, so "176*144,320*240" adds two entries. A bad
        /// pair stops the parse, and the pairs before it stay added.
        /// </summary>
        public void GetSizeTable(SupportMediaDetailInfo iteminfo, String sizeTable)
        {
            try
            {
                String[] sizeArray = sizeTable.Split(',');

                foreach (String temp in sizeArray)
                {
                    SizeTable size = new SizeTable();
                    String[] widthHeight = temp.Split('*');					

                    size.width = int.Parse(widthHeight[0]);
                    size.height = int.Parse(widthHeight[1]);

                    iteminfo._SizeTable.Add(size);
                }
            }
            catch (Exception e)
            {

            }
        }


        /// <summary>
        /// Walks the Contents tag of the profile. It sets the disable flags and the raw video and
        /// image options. Then, for each content type other than DRM, it hands every FileFormat
        /// child to GetSupportDetailItem and records the Movie and Image transfer formats. Finally,
        /// the modem's model database can force the video option to preserve.
        /// </summary>
        public void GetSupportMediaType(IDeviceProfile profile)
        {
            try
            {
                CalleVex.Common.Interfaces.DeviceManagement.IProfileItem root = profile.GetProfileItem("Contents");
                if (root == null)
                {
                    return;
                }

                


                String tempPropName = String.Format(@"{0}/Disable", profile.ConvProfilePath((int)FieldIndex.ImageFile));
                String tempStr = profile.GetPropertyValue(tempPropName);
                // Each Disable field only sets its flag when it contains "true"; nothing here
                // clears a flag.
                if (tempStr != null && tempStr.ToLower().Contains("true"))
                {
                    _deviceProfileInfo._supportMediaType.isDisablePhoto = true;
                }

                tempPropName = String.Format(@"{0}/Disable", profile.ConvProfilePath((int)FieldIndex.AudioFile));
                tempStr = profile.GetPropertyValue(tempPropName);
                if (tempStr != null && tempStr.ToLower().Contains("true"))
                {
                    _deviceProfileInfo._supportMediaType.isDisableMusic = true;
                }

                tempPropName = String.Format(@"{0}/Disable", profile.ConvProfilePath((int)FieldIndex.VideoFile));
                tempStr = profile.GetPropertyValue(tempPropName);
                if (tempStr != null && tempStr.ToLower().Contains("true"))
                {
                    _deviceProfileInfo._supportMediaType.isDisableVideo = true;
                }

                _deviceProfileInfo._supportMediaType.videoOption = profile.GetPropertyValue((int)FieldIndex.VideoFile);
                _deviceProfileInfo._supportMediaType.imageOption = profile.GetPropertyValue((int)FieldIndex.ImageFile);

                int did = 0;

                // ID of the first modem connection, or 0 if there is none; it is used below for
                // the DisableTranscoding lookup.
                foreach (IDeviceConnection dc in _parent.DeviceConnectionList)
                {
                    if (dc.ConnectionMode == ConnectionMode.Modem) // modem
                    {
                        did = dc.DeviceConnectionID;
                        break;
                    }
                }

                // Contents MediaInfo
                CalleVex.Common.Interfaces.DeviceManagement.IProfileItem item = root.FirstChild;
                while (item != null)
                {
                    // Every content type except DRM has its FileFormat children parsed.
                    if (item.name != "DRM")
                    {
                        #region append MediaInfo

                        String tempString = String.Format(@"Contents/{0}/FileFormat", item.name);
                        CalleVex.Common.Interfaces.DeviceManagement.IProfileItem item_child = profile.GetProfileItem(tempString);
                        if (item_child != null)
                        {
                            try
                            {
                                CalleVex.Common.Interfaces.DeviceManagement.IProfileItem item_child_child = item_child.FirstChild;
                                // For uci, dnse, text and smi, when the matching default field is
                                // set, the first format's name is also listed as an extra media
                                // type.
                                if (item.name.ToLower() == "uci")
                                {
                                    String str_value = profile.GetPropertyValue((int)FieldIndex.DefaultUCI);
                                    if (str_value != null)
                                    {
                                        SupportMediaDetailInfo _att_uci_com_MediaInfo = new SupportMediaDetailInfo();
                                        _att_uci_com_MediaInfo.mediaFormat = item_child_child.name;
                                        _deviceProfileInfo._supportMediaType._EtcInfo.Add(_att_uci_com_MediaInfo);
                                    }
                                }
                                else if (item.name.ToLower() == "dnse")
                                {
                                    String str_value = profile.GetPropertyValue((int)FieldIndex.DefaultDNSE);
                                    if (str_value != null)
                                    {
                                        SupportMediaDetailInfo _att_dnse_com_MediaInfo = new SupportMediaDetailInfo();
                                        _att_dnse_com_MediaInfo.mediaFormat = item_child_child.name;
                                        _deviceProfileInfo._supportMediaType._EtcInfo.Add(_att_dnse_com_MediaInfo);
                                    }
                                }
                                else if (item.name.ToLower() == "text")
                                {
                                    String str_value = profile.GetPropertyValue((int)FieldIndex.DefaultText);
                                    if (str_value != null)
                                    {
                                        SupportMediaDetailInfo _telephonyMediaInfo = new SupportMediaDetailInfo();
                                        _telephonyMediaInfo.mediaFormat = item_child_child.name;
                                        _deviceProfileInfo._supportMediaType._EtcInfo.Add(_telephonyMediaInfo);
                                    }
                                }
                                else if (item.name.ToLower() == "smi")
                                {
                                    String str_value = profile.GetPropertyValue((int)FieldIndex.DefaultSMI);
                                    if (str_value != null)
                                    {
                                        SupportMediaDetailInfo _att_smi_com_MediaInfo = new SupportMediaDetailInfo();
                                        _att_smi_com_MediaInfo.mediaFormat = item_child_child.name;
                                        _deviceProfileInfo._supportMediaType._EtcInfo.Add(_att_smi_com_MediaInfo);
                                    }
                                }
                                while (item_child_child != null)// fileext
                                {
                                    String convItemType = String.Format(@"{0}/{1}", tempString, item_child_child.name);
                                    CalleVex.Common.Interfaces.DeviceManagement.IProfileItem mediaInfo_item = profile.GetProfileItem(convItemType);
                                    GetSupportDetailItem(mediaInfo_item, profile, convItemType, item.name.ToLower(), item_child_child.name.ToLower());

                                    item_child_child = item_child_child.NextSibling;
                                }
                            }
                            catch (Exception e)
                            {
                            }
                        }
                        #endregion append
                    }
                    // Movie and Image also carry a transfer file type, stored in lower case as the
                    // video or image transfer format.
                    if ((item.name == "Movie") || (item.name == "Image"))
                    {
                        String convItemType = String.Format(@"Contents/{0}/Transfer/FileType", item.name);
                        CalleVex.Common.Interfaces.DeviceManagement.IProfileItem item_child = profile.GetProfileItem(convItemType);
                        String str_value = profile.GetPropertyValue(convItemType);

                        if (str_value != null)
                        {

                            if (item.name == "Movie")
                            {
                                _deviceProfileInfo._supportMediaType.videoTransferFormat = str_value.ToLower();
                            }
                            else
                            {
                                _deviceProfileInfo._supportMediaType.imageTransferFormat = str_value.ToLower();
                            }
                        }
                    }
                    item = item.NextSibling;
                }

                //DDB value add
                CDeviceInfo ceviceinfo = new CDeviceInfo(did);
                String DisableTranscoding = ceviceinfo.GetModelDBProperty("DisableTranscoding");

                // With DisableTranscoding true, the video option becomes preserve, unless it is
                // "auto" and either no video info exists or the first entry has a codec. For
                // example, a null option becomes preserve, while "auto" with a first entry whose
                // codec is "H264," stays auto.
                if (DisableTranscoding != null && DisableTranscoding != "")
                {
                    if (DisableTranscoding.ToLower().Contains("true"))
                    {
                        if (_deviceProfileInfo._supportMediaType.videoOption == null || _deviceProfileInfo._supportMediaType.videoOption.ToLower() != "auto" ||
                            (_deviceProfileInfo._supportMediaType.videoOption.ToLower() == "auto" && _deviceProfileInfo._supportMediaType._VideoInfo.Count > 0 && string.IsNullOrEmpty(_deviceProfileInfo._supportMediaType._VideoInfo[0].codec)))
                        {
                            _deviceProfileInfo._supportMediaType.videoOption = "preserve";
                        }
                    }
                }



            }
            catch (Exception e)
            {
                e.Message.ToString();
            }
        }



        /// <summary>
        /// For External volumes, the field one index after category is tried first, falling back to
        /// category itself when that is null. Other volumes read category directly.
        /// </summary>
        public String GetFolderfromMemoryType(IDeviceProfile profile, int category)
        {
            String folder = null;
            if (_volumeinfo == VolumeInfo.External) // MSM
            {
                folder = profile.GetPropertyValue(category + 1);
            }
            if (folder == null)// MSM - no "card" tag
            {
                folder = profile.GetPropertyValue(category);
            }

            return folder;
        }

        /// <summary>
        /// Collects default folders per content type into _DefaultFolder, and builds a summary
        /// string devInfo.defaultFolder such as "music:A,playlist:B,video:C,picture:D". Without an
        /// audio folder, it returns before adding anything.
        /// </summary>
        public void GetDefaultFolder(IDeviceProfile profile)
        {
            String DefaultFolder = null;


            DefaultFolder = GetFolderfromMemoryType(profile, (int)FieldIndex.AudioDefaultFolder);
            if (DefaultFolder == null)
                return;
						
			DefaultFolder = DefaultFolder.Replace('/', '\\');

            bool EmptyDFolder = false;

            // DynamicRequest means the folder comes from the device registry. For WM with a source
            // of two parts separated by ':', the folder is read through IDeviceManagement; one
            // operator, or an empty result, falls back to the IfEmpty source. Afterwards,
            // EmptyDFolder keeps playlist, video, picture and flash on this same folder instead of
            // reading profile fields.
            if ("DynamicRequest" == DefaultFolder)
            {
                isOriginalWindowMobile = true;
                EmptyDFolder = true;

                string strSource = profile.GetAttributeValue((int)FieldIndex.AudioDefaultFolder, "source");

				string[] arrSource = strSource.Split(':');
				if (arrSource.Length >= 2 && ConnectionMode.WINDOWS_MOBILE == _connectionMode)
                {
                    
                    IDeviceManagement dev_man = ServiceManager.Resolve<IDeviceManagement>();
                    DefaultFolder = dev_man.GetValueFromCeReg(arrSource[0], arrSource[1]);

                    string strck = ModeManager.GetOperatorFromModelName(this.ModelName);
					if (strck != null && strck.Contains("LGT"))
					{
						strSource = profile.GetAttributeValue((int)FieldIndex.AudioDefaultFolderIfEmpty, "source");

						string[] arrCEFIeds = strSource.Split(':');
						dev_man = ServiceManager.Resolve<IDeviceManagement>();
						DefaultFolder = dev_man.GetValueFromCeReg(arrCEFIeds[0], arrCEFIeds[1]);
					}
                    else if(DefaultFolder == null || DefaultFolder.Length == 0)
                    {
						strSource = profile.GetAttributeValue((int)FieldIndex.AudioDefaultFolderIfEmpty, "source");

						string[] arrCEFIeds = strSource.Split(':');
						dev_man = ServiceManager.Resolve<IDeviceManagement>();
						DefaultFolder = dev_man.GetValueFromCeReg(arrCEFIeds[0], arrCEFIeds[1]);
                    }


                    // One model, identified by its device name, gets an empty folder.
                    if (_deviceProfileInfo.devInfo.deviceName == "SCH-M720")
                    {
                        DefaultFolder = "";
                    }
                }


            }


            // The music part is added to the summary even as "music:" when the folder is null, but
            // it is only listed in _DefaultFolder when non-null.
            _deviceProfileInfo.devInfo.defaultFolder = "music:" + DefaultFolder;

            if (DefaultFolder != null)
            {
                DefalutFolders _music = new DefalutFolders();
                _music.Contents = "music";
                _music.FolderName = DefaultFolder;
                _deviceProfileInfo._DefaultFolder.Add(_music);
            }


            //for playlist
            if (!EmptyDFolder)
                DefaultFolder = profile.GetPropertyValue((int)FieldIndex.PlaylistDefaultFolder);
            if (DefaultFolder != null)
            {
				DefaultFolder = DefaultFolder.Replace('/', '\\');
                _deviceProfileInfo.devInfo.defaultFolder += ",playlist:" + DefaultFolder;
            }


            //prev mov path
            if (!EmptyDFolder)
            {
                String strValue = profile.GetPropertyValue((int)FieldIndex.VideoDefaultFolderIfEmpty);
                if (strValue != null && strValue != "")
                {
                    // The option is matched by substring, with "yes" tested first; a missing or
                    // empty option uses the _Empty field.
                    if (strValue.ToLower().Contains("yes"))
                    {
                        DefaultFolder = GetFolderfromMemoryType(profile, (int)FieldIndex.VideoDefaultFolder);
                    }
                    else if (strValue.ToLower().Contains("no"))
                    {
                        DefaultFolder = GetFolderfromMemoryType(profile, (int)FieldIndex.VideoDefaultFolder_Empty);
                    }
                    else
                    {
                        DefaultFolder = GetFolderfromMemoryType(profile, (int)FieldIndex.VideoDefaultFolder);

                        // For any other option text, the folder from VideoDefaultFolder has a
                        // fixed literal replaced by that text.
                        DefaultFolder = DefaultFolder.Replace("기본폴더", strValue);
                    }


                }
                else
                {
                    DefaultFolder = GetFolderfromMemoryType(profile, (int)FieldIndex.VideoDefaultFolder_Empty);
                }
            }

            // Video and picture are appended to the summary before '/' is converted, so the
            // summary can keep '/' while the list entry uses '\'.
            _deviceProfileInfo.devInfo.defaultFolder += ",video:" + DefaultFolder;

            if (DefaultFolder != null)
            {
				DefaultFolder = DefaultFolder.Replace('/', '\\');
                DefalutFolders _video = new DefalutFolders();
                _video.Contents = "video";
                _video.FolderName = DefaultFolder;
                _deviceProfileInfo._DefaultFolder.Add(_video);
            }


            // prev , img path
            if (!EmptyDFolder)
            {
                String strValue = profile.GetPropertyValue((int)FieldIndex.ImageDefaultFolderIfEmpty);
                if (strValue != null && strValue != "")
                {
                    if (strValue.ToLower().Contains("yes"))
                    {
                        DefaultFolder = GetFolderfromMemoryType(profile, (int)FieldIndex.ImageDefaultFolder);
                    }
                    else if (strValue.ToLower().Contains("no"))
                    {
                        DefaultFolder = GetFolderfromMemoryType(profile, (int)FieldIndex.ImageDefaultFolder_Empty);
                    }
                    else
                    {
                        DefaultFolder = GetFolderfromMemoryType(profile, (int)FieldIndex.ImageDefaultFolder);
                        DefaultFolder = DefaultFolder.Replace("기본폴더", strValue);
                    }


                }
                else
                {
                    DefaultFolder = GetFolderfromMemoryType(profile, (int)FieldIndex.ImageDefaultFolder_Empty); ;

                }
            }


            _deviceProfileInfo.devInfo.defaultFolder += ",picture:" + DefaultFolder;

            if (DefaultFolder != null)
            {
				DefaultFolder = DefaultFolder.Replace('/', '\\');
                DefalutFolders _picture = new DefalutFolders();
                _picture.Contents = "photo";
                _picture.FolderName = DefaultFolder;
                _deviceProfileInfo._DefaultFolder.Add(_picture);
            }
            if (!EmptyDFolder)
                DefaultFolder = GetFolderfromMemoryType(profile, (int)FieldIndex.FlashDefaultFolder);

            if (DefaultFolder != null)
            {
				DefaultFolder = DefaultFolder.Replace('/', '\\');
                DefalutFolders _flash = new DefalutFolders();
                _flash.Contents = "flash";
                _flash.FolderName = DefaultFolder;
                _deviceProfileInfo._DefaultFolder.Add(_flash);
            }
            // MP3 players also get text, uci, dnse and datacast folders. Text is appended to the
            // summary even when null; the others are appended only when present.
            if (TypeOfDevice == ConnectedDeviceType.MP3)
            {
                DefaultFolder = profile.GetPropertyValue((int)FieldIndex.DefaultText);

                _deviceProfileInfo.devInfo.defaultFolder += ",text:" + DefaultFolder;

                if (DefaultFolder != null)
                {
					DefaultFolder = DefaultFolder.Replace('/', '\\');
                    DefalutFolders _text = new DefalutFolders();
                    _text.Contents = "text";
                    _text.FolderName = DefaultFolder;
                    _deviceProfileInfo._DefaultFolder.Add(_text);
                }

				DefaultFolder = profile.GetPropertyValue((int)FieldIndex.DefaultUCI);
                if (DefaultFolder != null)
                {
                    _deviceProfileInfo.devInfo.defaultFolder += ",uci:" + DefaultFolder;

					DefaultFolder = DefaultFolder.Replace('/', '\\');
                    DefalutFolders _uci = new DefalutFolders();
                    _uci.Contents = "uci";
                    _uci.FolderName = DefaultFolder;
                    _deviceProfileInfo._DefaultFolder.Add(_uci);
                }
                DefaultFolder = profile.GetPropertyValue((int)FieldIndex.DefaultDNSE);
                if (DefaultFolder != null)
                {
                    _deviceProfileInfo.devInfo.defaultFolder += ",dnse:" + DefaultFolder;


					DefaultFolder = DefaultFolder.Replace('/', '\\');
                    DefalutFolders _dnse = new DefalutFolders();
                    _dnse.Contents = "dnse";
                    _dnse.FolderName = DefaultFolder;
                    _deviceProfileInfo._DefaultFolder.Add(_dnse);
                }
                DefaultFolder = profile.GetPropertyValue((int)FieldIndex.DefaultDataCast);
                if (DefaultFolder != null)
                {
                    _deviceProfileInfo.devInfo.defaultFolder += ",datacast:" + DefaultFolder;

					DefaultFolder = DefaultFolder.Replace('/', '\\');
                    DefalutFolders _dnse = new DefalutFolders();
                    _dnse.Contents = "datacast";
                    _dnse.FolderName = DefaultFolder;
                    _deviceProfileInfo._DefaultFolder.Add(_dnse);
                }
            }
        }

        /// <summary>
        /// Based on this profile, writes conversion defaults to each sibling connection's
        /// \DeviceDB\{id}\Default key through RegistryManager: video extension, resolution, frame
        /// rate and bitrate, image and thumbnail resolution, and LCD resolution. It also stores
        /// album art limits in _deviceProfileInfo. The default formats are matched
        /// case-insensitively in the lists that GetSupportMediaType fills, so that method must run
        /// first. Non-browsable connections write nothing.
        /// </summary>
        public void GetDefaultConvertValue(IDeviceProfile profile)
        {

            // Ignore if it cannot be browsed
            if (this.CanBeBrowsed == false) return;

            String strOption = profile.GetPropertyValue((int)FieldIndex.VideoConvertFormat);
            String imageOption = profile.GetPropertyValue((int)FieldIndex.ImageConvertFormat);

            SupportMediaDetailInfo v_iteminfo = null;
            SupportMediaDetailInfo i_iteminfo = null;

            // Only the first entry whose format matches is used.
            if (strOption != null)
            {
                foreach (SupportMediaDetailInfo iteminfo in _deviceProfileInfo._supportMediaType._VideoInfo)
                {
                    if (iteminfo.mediaFormat.ToLower() == strOption.ToLower())
                    {
                        v_iteminfo = iteminfo;
                        break;
                    }
                }
            }

            if (imageOption != null)
            {
                foreach (SupportMediaDetailInfo iteminfo in _deviceProfileInfo._supportMediaType._ImageInfo)
                {
					if (iteminfo.mediaFormat.ToLower() == imageOption.ToLower())
					{
						i_iteminfo = iteminfo;
						break;
					}
                }
            }


            // The same values go to each connection of the parent, so siblings end up with this
            // connection's defaults.
            foreach (IDeviceConnection dc in _parent.DeviceConnectionList)
            {
                String DeviceDB = String.Format(@"\DeviceDB\{0:D}\Default", dc.DeviceConnectionID);
                String strReso = profile.GetPropertyValue((int)FieldIndex.ImageDisplayHorizontalResolution);
                if (strReso != null && strReso != "")
                {
                    strReso = strReso + "x" + profile.GetPropertyValue((int)FieldIndex.ImageDisplayVerticalResolution);
                    RegistryManager.SetValue(DeviceDB, "LCDRes", strReso);
                }
                try
                {
                    //albumart
                    String _width = (string)profile.GetPropertyValue((int)FieldIndex.AudioAlbumArtMaxWidth);
                    String _height = (string)profile.GetPropertyValue((int)FieldIndex.AudioAlbumArtMaxHeight);

                    if (_width != null)
                    {
                        _deviceProfileInfo._supportMediaType.albumArtWidth = Int32.Parse(_width);
                    }
                    if (_height != null)
                    {
                        _deviceProfileInfo._supportMediaType.albumArtHeight = Int32.Parse(_height);
                    }
                }
                catch (Exception e)
                {
                    e.Message.ToString();
                }

                //For Video item
                if (v_iteminfo == null)
                {
                    // With no matching video format, the fixed defaults are written: MP4, 128000
                    // bit/s, 15 fps and 320x240.
                    RegistryManager.SetValue(DeviceDB, "ConvExt", "MP4");
					RegistryManager.SetValue(DeviceDB, "DefaultBit", "128000");
					RegistryManager.SetValue(DeviceDB, "DefaultFR", "15");
                    RegistryManager.SetValue(DeviceDB, "VideoRes", "320x240");
                }
                else
                {
                    String strValue = null;
                    RegistryManager.SetValue(DeviceDB, "ConvExt", v_iteminfo.mediaFormat.ToUpper());

                    if (v_iteminfo.width > 0 && v_iteminfo.height > 0)
                    {
                        strValue = String.Format(@"{0}x{1}", v_iteminfo.width, v_iteminfo.height);
                        RegistryManager.SetValue(DeviceDB, "VideoRes", strValue);
                    }
                    else if (v_iteminfo._SizeTable.Count > 0)
                    {
                        WriteSizeTableForRegi(DeviceDB, "VideoRes", v_iteminfo._SizeTable);
                    }
                    else
						RegistryManager.SetValue(DeviceDB, "VideoRes", "320x240");


                    if ((v_iteminfo.supportFrame != null) && (v_iteminfo.supportFrame != ""))
                    {
                        RegistryManager.SetValue(DeviceDB, "DefaultFR", v_iteminfo.supportFrame);
                    }
                    else
                        RegistryManager.SetValue(DeviceDB, "DefaultFR", "15");

                    if ((v_iteminfo.supportBitrate != null) && (v_iteminfo.supportBitrate != ""))
                    {
                        RegistryManager.SetValue(DeviceDB, "DefaultBit", v_iteminfo.supportBitrate);
                    }
                    else
                    {
                        // Without a profile bitrate, the bitrate is estimated as
                        // width*height*frame/3, with a floor of 128000. 320x240 at 15 fps gives
                        // 1152000/3 = 384000; 176x144 at 10 fps gives 84480, which is raised to
                        // 128000. The size comes from the format, else from the first size table
                        // entry, else 320x240.
                        int width = 320, height = 240, frame = 15;
                        long bitrate;

                        if (v_iteminfo.width > 0 && v_iteminfo.height > 0)
                        {
                            height = v_iteminfo.height;
                            width = v_iteminfo.width;
                        }
                        else
                        {
                            if (v_iteminfo._SizeTable.Count > 0)
                            {
                                foreach (SizeTable table in v_iteminfo._SizeTable)
                                {
                                    width = table.width;
                                    height = table.height;
                                    break;
                                }
                            }
                            else
                            {
                                width = 320;
                                height = 240;
                            }
                        }

                        if (!string.IsNullOrEmpty(v_iteminfo.supportFrame))
                        {
                            frame = Int32.Parse(v_iteminfo.supportFrame);
                        }
                        else
                        {
                            frame = 15;
                        }

                        bitrate = (width * height * frame) / 3;
                        if (bitrate < 128000)
                        {
                            bitrate = 128000;
                        }

                        RegistryManager.SetValue(DeviceDB, "DefaultBit", bitrate.ToString());

                    }

                }

                //for image. begin
                String strType = String.Format(String.Format(@"\DeviceDB", "FixedImageSize"));
				// Both lookups read values from the \DeviceDB key itself; the outer String.Format
				// leaves the path unchanged. A non-empty FixedImageSize is written as ImageRes
				// as-is.
				String strForceConvertLCD = RegistryManager.GetValueEx(strType, "FixedImageSize",Microsoft.Win32.RegistryValueKind.String)as String;
                if ((strForceConvertLCD == null) || (strForceConvertLCD == ""))
                {
                    strType = String.Format(String.Format(@"\DeviceDB", "ForceConvertLCD"));
					strForceConvertLCD = RegistryManager.GetValueEx(strType, "ForceConvertLCD", Microsoft.Win32.RegistryValueKind.String) as String;
                
                    // ForceConvertLCD "true" with no phone info elements derives ImageRes from
                    // LCDSize in both orientations. For the market korea it writes "WxH;HxW;".
                    // Otherwise, a screen under 640 wide and under 480 high, such as 240x320, gets
                    // "640x480;480x640", while a larger one such as 480x800 gives
                    // "480x800;800x480;".
                    if (strForceConvertLCD != null && strForceConvertLCD.ToLower() == "true" && Parent.PhoneInfoHelper.PhoneInfoElements.Count <= 0)
                    {
                        RegistryManager.SetValue(DeviceDB, "ExifRes", "60x60");
                        strForceConvertLCD = _deviceProfileInfo.LCDSize;
                        if (strForceConvertLCD != null && strForceConvertLCD.IndexOf('x') > 0)
                        {
                            String[] arrayTemp = strForceConvertLCD.Split('x');

                            if (_targetMarket != null && _targetMarket.ToLower() == "korea")
                            {
                                strForceConvertLCD = arrayTemp[0] + "x" + arrayTemp[1] + ";" + arrayTemp[1] + "x" + arrayTemp[0]+";";
                                RegistryManager.SetValueEx(DeviceDB, "ImageRes", strForceConvertLCD, Microsoft.Win32.RegistryValueKind.String);
                            }
                            else
                            {
                                try
                                {
                                    int _tmpWith = Int32.Parse(arrayTemp[0]);
                                    int _tmpHeight = Int32.Parse(arrayTemp[1]);

                                    //In this case we use 4:3 resolution
                                    if (_tmpWith < 640 && _tmpHeight < 480)
                                    {
                                        strForceConvertLCD = "640x480;480x640";
                                        RegistryManager.SetValueEx(DeviceDB, "ImageRes", strForceConvertLCD, Microsoft.Win32.RegistryValueKind.String);

                                    }
                                    else
                                    {
                                        strForceConvertLCD = arrayTemp[0] + "x" + arrayTemp[1] + ";" + arrayTemp[1] + "x" + arrayTemp[0] + ";";
                                        RegistryManager.SetValueEx(DeviceDB, "ImageRes", strForceConvertLCD, Microsoft.Win32.RegistryValueKind.String);
                                    }
                                }
                                catch (Exception e) { }

                            }


                        }
                    }
                    else if (i_iteminfo == null)
                    {
                        // Without a matching image format, the fixed 60x60 thumbnail and 320x240
                        // image sizes are written.
                        RegistryManager.SetValue(DeviceDB, "ExifRes", "60x60");
                        RegistryManager.SetValue(DeviceDB, "ImageRes", "320x240");
                    }
                    else
                    {

                        // Image resolution follows the same fallback as video. The thumbnail size
                        // is written only when both sides are positive; otherwise 60x60 is
                        // written.
                        if (i_iteminfo.width > 0 && i_iteminfo.height > 0)
                        {
                            String ImageString2 = String.Format(@"{0}x{1}", i_iteminfo.width, i_iteminfo.height);
                            RegistryManager.SetValue(DeviceDB, "ImageRes", ImageString2);
                        }
                        else if (i_iteminfo._SizeTable.Count > 0)
                        {
                            WriteSizeTableForRegi(DeviceDB, "ImageRes", i_iteminfo._SizeTable);
                        }
                        else
                            RegistryManager.SetValue(DeviceDB, "ImageRes", "320x240");


                        if (i_iteminfo.thumbnailWidth > 0 && i_iteminfo.thunbnailHeight > 0)
                        {
                            String ImageString = String.Format(@"{0}x{1}", i_iteminfo.thumbnailWidth, i_iteminfo.thunbnailHeight);
                            RegistryManager.SetValue(DeviceDB, "ExifRes", ImageString);
                        }
                        else
                        {
                            RegistryManager.SetValue(DeviceDB, "ExifRes", "60x60");
                        }

                    }
                }else{
                    RegistryManager.SetValue(DeviceDB, "ExifRes", "60x60");
                    RegistryManager.SetValue(DeviceDB, "ImageRes", strForceConvertLCD);					


                }
            }
        }
        /// <summary>
        /// Writes each size as "WxH;", so two entries give "176x144;320x240;". An empty table
        /// passes null as the value.
        /// </summary>
        private void WriteSizeTableForRegi(String strKey, String strItem, ObservableCollection<SizeTable> sizeTalbes)
        {
            String result = null;
            foreach (SizeTable table in sizeTalbes)
            {
                result += String.Format(@"{0}x{1}", table.width, table.height);
                result += ";";
            }

            RegistryManager.SetValue(strKey, strItem, result);            
        }


        /// <summary>
        /// Refreshes the profile files before they are read. Modems (except MSM5XXX devices) and
        /// MMDA connections ask the parent to update the profile; with an embedded profile, the
        /// model's cache folder is deleted first. MMDA also parses phone info, MP3 and camcorder
        /// types copy profiles from the drive, UMS only enables the drive, and WM updates when a
        /// device profile is used. Type is checked before UMS mode, so an MP3 on UMS goes to the
        /// MP3 branch.
        /// </summary>
        private void UpdateDeviceProfile()
        {



            if ((ConnectionMode == ConnectionMode.Modem) && (Parent.DeviceSort != SortOfDevice.MSM5XXX))
            {

                if (Parent.SDP == SDPSTATE.DEVICEPROFILE)
                {
                    _parent.Parent.UpdateDeviceProfile((uint)DeviceConnectionID, false);

                    Parent.ProfilePath = GetDeviceDBProperty("ProfilePath");
                }
                else if (Parent.SDP == SDPSTATE.EMBEDED)
                {
                    String ModelName = Parent.ModelName;
                    String ProgramData = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
                    String CachePath = ProgramData + @"\Quavilor\DeviceProfile\Cache\";

                    CachePath += Parent.ModelName;

                    // Deleting the model's cache folder before an embedded update removes older
                    // copies of the profile files.
                    if (System.IO.Directory.Exists(CachePath))
                    {
                        System.IO.Directory.Delete(CachePath, true);
                    }

                    Parent.Parent.UpdateDeviceProfile((uint)DeviceConnectionID, true);

                    Parent.ProfilePath = GetDeviceDBProperty("ProfilePath");
                }
            }
            else if (ConnectionMode == ConnectionMode.MMDA)
            {
				// On composite devices, the drive must be enabled first; if EnableDrive fails,
				// nothing in this branch runs.
				if (!this.Parent.IsCompositeDevice || this._parent.Parent.EnableDrive((uint)this.DeviceConnectionID))
				{
					if (Parent.SDP == SDPSTATE.DEVICEPROFILE)
					{
						_parent.Parent.UpdateDeviceProfile((uint)DeviceConnectionID, false);
					}
					else if (Parent.SDP == SDPSTATE.EMBEDED)
					{
						String ModelName = Parent.ModelName;
						String ProgramData = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
						String CachePath = ProgramData + @"\Quavilor\DeviceProfile\Cache\";

						CachePath += Parent.ModelName;

						if (System.IO.Directory.Exists(CachePath))
						{
							System.IO.Directory.Delete(CachePath, true);
						}
						_parent.Parent.UpdateDeviceProfile((uint)DeviceConnectionID, true);

						Parent.ProfilePath = GetDeviceDBProperty("ProfilePath");
					}

                    try
                    {
                        _parent.Parent.UpdatePhoneInfo((uint)DeviceConnectionID);

                        string ProgramData = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
                        string CachePath = ProgramData + @"\Quavilor\DeviceProfile\Cache\";
                        CachePath += Parent.ModelName;

                        String dirpath = CachePath;

                        CachePath += @"\PhoneInfo.dat";


                        // PhoneInfo.dat is parsed, then deleted along with its folder unless the
                        // Debug value PhoneInfo is 1. A missing value makes the cast throw, which
                        // leaves 0, so the file is deleted.
                        Parent.PhoneInfoHelper.Parse(CachePath);
                        //Delete read only file
                        if (File.Exists(CachePath))
                        {
                            String DeviceDBkey = @"HKEY_CURRENT_USER\Software\Quavilor\Kies\Debug";
                            int iForcedRegdelete = 0;

                            try
                            {
                                iForcedRegdelete = (int)Microsoft.Win32.Registry.GetValue(DeviceDBkey, "PhoneInfo", null);
                            }
                            catch (Exception e) { }

                            if (iForcedRegdelete != 1)
                            {
                                File.Delete(CachePath);
                                Directory.Delete(dirpath);
                            }

                        }

                        //bug 86812
                        foreach (DeviceConnection conn in _parent.DeviceConnectionList)
                        {
                            // Sibling connections that finished loading with no default folders
                            // are loaded again, because SetContentsProfile reads file-system
                            // rights only when the parent's phone info has elements. The foreach
                            // cast requires every listed connection to be a DeviceConnection.
                            if (conn._isProfileLoadComplete && conn.ConnectionMode != ConnectionMode.MMDA)
                            {
                                DeviceProfileInfo devInfo = conn.GetDeviceProfileInfo() as DeviceProfileInfo;
                                if (devInfo._DefaultFolder.Count == 0)
                                    conn.SetDeviceProfile();
                            }

                        }
                    }
                    catch (Exception e)
                    {

                    }

				}
            }
            else if ((TypeOfDevice == ConnectedDeviceType.MP3)||(TypeOfDevice == ConnectedDeviceType.CAMCORDER))
            {
                if (Parent.SDP == SDPSTATE.DEVICEPROFILE)
                {
                    UpdateMp3Profile();
                }
            }
            else if (ConnectionMode == ConnectionMode.UMS)
            {
				_parent.Parent.EnableDrive((uint)this.DeviceConnectionID);

            }
            else if (ConnectionMode == ConnectionMode.WINDOWS_MOBILE)
			{
                if (Parent.SDP == SDPSTATE.DEVICEPROFILE)
                {
                    _parent.Parent.UpdateDeviceProfile((uint)DeviceConnectionID, false);
                    Parent.ProfilePath = GetDeviceDBProperty("ProfilePath");
                }
			}

        }

        /// <summary>
        /// Only for UMS with a DRIVE value: copies Device.xml and Contents.xml from the drive's
        /// System folder into the model's cache folder, overwriting older copies. Each copy can
        /// fail on its own without stopping the other.
        /// </summary>
        private void UpdateMp3Profile()
        {
            if (ConnectionMode == ConnectionMode.UMS)
            {
                try
                {
                    String DeviceDB = String.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}", _deviceID);
                    String currentDrive = (String)Microsoft.Win32.Registry.GetValue(DeviceDB, "DRIVE", "");
                    if (currentDrive != null && currentDrive.Length > 0)
                    {
                        String ModelName = Parent.ModelName;
                        String ProgramData = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
                        String ProfilePath = ProgramData + @"\Quavilor\DeviceProfile\Cache\";

                        ProfilePath += ModelName;
                        System.IO.Directory.CreateDirectory(ProfilePath);

                        // The source is the System folder on the DRIVE letter; for example, DRIVE
                        // "G" reads G:\System\Device.xml.
                        String srcProfilePath = String.Format(@"{0}:\System\", currentDrive);
                        try
                        {
                            System.IO.File.Copy(srcProfilePath + @"Device.xml", ProfilePath + @"\Device.xml", true);
                        }
                        catch (Exception e)
                        {
                            e.Message.ToString();
                        }
                        try
                        {
                            System.IO.File.Copy(srcProfilePath + @"Contents.xml", ProfilePath + @"\Contents.xml", true);
                        }
                        catch (Exception e)
                        {
                            e.Message.ToString();
                        }
                    }


                }
                catch (Exception e)
                {
                    e.ToString();
                }


            }

        }
        /// <summary>
        /// For each child of datastore whose accessibility attribute contains "all" and whose value
        /// contains "true", writes TRUE under DeviceDB\{id}\{datastore}. Nothing is written for
        /// false values, so an earlier TRUE is not cleared.
        /// </summary>
        private void CheckAccessibility(String datastore, IDeviceProfile profile, int deviceID)
        {
            String DeviceDB = String.Format(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\DeviceDB\{0:D}\{1}", deviceID, datastore);
            CalleVex.Common.Interfaces.DeviceManagement.IProfileItem root = profile.GetProfileItem(datastore);
            if (root == null)
            {
                return;
            }

            CalleVex.Common.Interfaces.DeviceManagement.IProfileItem item = root.FirstChild;

            while (item != null)
            {
                String convItemType = String.Format(@"{0}/{1}", datastore, item.name);
                String str = profile.GetAttributeValue(convItemType, "accessibility");
                if (!String.IsNullOrEmpty(str) && str.ToLower().Contains("all"))
                {                   
                    String value = profile.GetPropertyValue(convItemType);
                    if (!String.IsNullOrEmpty(value))
                    {
                        if (value.ToLower().Contains("true"))
                        {
							Microsoft.Win32.Registry.SetValue(DeviceDB, item.name, "TRUE", Microsoft.Win32.RegistryValueKind.String);
                        }
                    }
                }
                item = item.NextSibling;
            }
        }
        /// <summary>
        /// Loads the profiles for this connection. Non-modem parts of composite devices wait until
        /// the parent reports a complete connection, and MMDA waits while the connection lock is
        /// set. The files are refreshed, a new ProfileAccessor replaces any old one, and then the
        /// device profile is applied before the contents profile. A missing device profile clears
        /// the loaded flag; a missing contents profile does not.
        /// </summary>
        public void SetDeviceProfile()
        {
            if ((ConnectionMode != ConnectionMode.Modem) && Parent.IsCompositeDevice && (!Parent.CheckCompleteConnect()))
            {
                return;
            }
            if ((ConnectionMode == ConnectionMode.MMDA) && (Parent.ConnectionLock != LockInfo.UNLOCK))
            {
                return;
            }

            UpdateDeviceProfile();


            // The new accessor and profile also become the ones CheckSupportAppEx and
            // CheckSupportIC use afterwards.
            _pa = new ProfileAccessor(this);

            // set device profile
            this._deviceProfile = _pa.GetDeviceProfile(@"Device");
            if (this._deviceProfile == null)
            {
                _isProfileLoadComplete = false;
                return;
            }

            SetDeviceInfo(_pa, _deviceProfile);
            SetQuickFixesModelDB(_deviceProfile);

            if (ConnectionMode == ConnectionMode.Modem)
            {
                // Accessibility flags are copied to the registry only for modem connections.
                CheckAccessibility("Device", this._deviceProfile, this.DeviceConnectionID);
            }
            // set contents profile
            this._contentsProfile = _pa.GetDeviceProfile(@"Contents");
            SetContentsProfile(_pa, this._contentsProfile);

            _isProfileLoadComplete = true;
        }

        /// <summary>
        /// MMDA_AVAILABLE_CAPACITY is parsed into the parent's MMDAFreeSize; missing or invalid
        /// text leaves it unchanged.
        /// </summary>
        private void GetPhoneMemory(ProfileAccessor pa, IDeviceProfile profile)
        {
            String freeMemory = profile.GetPropertyValue((int)FieldIndex.MMDA_AVAILABLE_CAPACITY);
            try
            {
                Parent.MMDAFreeSize = Int32.Parse(freeMemory);
            }
            catch (Exception e) { }
        }

        /// <summary>
        /// Domestic UMS connections return the first MMDA sibling's profile info instead of their
        /// own. Otherwise, or when there is no MMDA sibling, this connection's data is returned.
        /// The foreach cast requires every listed connection to be a DeviceConnection.
        /// </summary>
        public Object GetDeviceProfileInfo()
        {
            
            if (Parent.SDPBase != null && Parent.SDPBase.Contains("Domestic") && ConnectionMode == ConnectionMode.UMS)
            {
                foreach (DeviceConnection devCon in Parent.DeviceConnectionList)
                {
                    if (devCon.ConnectionMode == ConnectionMode.MMDA)
                    {
                        return devCon.GetDeviceProfileInfo();
                    }
                }
            }

            return _deviceProfileInfo;
        }

        //BnRTargetFolders
        public Object GetBackupRestoreTarget()
        {
            // Backup targets are taken from the first modem connection's profile info; with no
            // modem connection, this connection's own info is returned.
            foreach (DeviceConnection devCon in Parent.DeviceConnectionList)
            {
                if (devCon.ConnectionMode == ConnectionMode.Modem)
                {
                    return devCon.GetDeviceProfileInfo();
                }
            }
            return _deviceProfileInfo;
        }

        /// <summary>
        /// Copies the unmanaged layout of a marshalable structure into a new byte array of
        /// Marshal.SizeOf bytes; any failure returns null.
        /// </summary>
        public byte[] StructSerialize(Object data)
        {

            byte[] buf = null;
            try
            {
                int nSize = Marshal.SizeOf(data);
                IntPtr ptr = Marshal.AllocHGlobal(nSize);
                Marshal.StructureToPtr(data, ptr, false);
                buf = new byte[nSize];
                Marshal.Copy(ptr, buf, 0, nSize);
                Marshal.FreeHGlobal(ptr);

            }
            catch (Exception e)
            {
                e.Message.ToString();
            }


            return buf;
        }

        /// <summary>
        /// Fixed numbering of modes: Modem 1, UMS 2, MTP 3, MMDA 4, WM 5, SYMBIAN_S60 6. Any other
        /// mode, such as BLUETOOTH, gives 0.
        /// </summary>
        public int GetConnectionModeIndex()
        {
            int modeindex = 0;


            switch (_connectionMode)
            {
                case ConnectionMode.Modem:
                    modeindex = 1; break;
                case ConnectionMode.UMS:
                    modeindex = 2; break;
                case ConnectionMode.MTP:
                    modeindex = 3; break;
                case ConnectionMode.MMDA:
                    modeindex = 4; break;
                case ConnectionMode.WINDOWS_MOBILE:
                    modeindex = 5; break;
				case ConnectionMode.SYMBIAN_S60:
                    modeindex = 6; break;
            }


            return modeindex;

        }

        /// <summary>
        /// Reports the file privacy lock from a sibling connection. DU clients read the UMSLockInfo
        /// of the first MMDA connection and test bit 1024, so "1025" is locked and "1" is not.
        /// Others read the fourth comma-separated entry of the first modem connection's
        /// PRIVACY_LOCK, so "0,0,0,1" is locked. Any exception leaves false.
        /// </summary>
        public bool IsPrivacyFileLock()
        {
            bool lockstate = false;
            try
            {
                string strClientName = GetModelDBProperty("DCAProgID");
                if (strClientName != null && strClientName.ToUpper().Contains("DU"))
                {
                    foreach (IDeviceConnection devCon in _parent.DeviceConnectionList)
                    {
                        if (devCon.ConnectionMode == ConnectionMode.MMDA)
                        {
                            string strUMSLock = devCon.GetDeviceDBProperty("UMSLockInfo");
                            if (strUMSLock != "")
                            {
                                int iState = int.Parse(strUMSLock);
                                if ((iState & 1024) > 0)
                                {
                                    lockstate = true;
                                }
                            }
                            break;
                        }
                    }
                }
                else
                {                    
                    foreach (IDeviceConnection devCon in this._parent.DeviceConnectionList)
                    {

                        if (devCon.ConnectionMode == ConnectionMode.Modem)
                        {
                            String privacy_lock = devCon.GetDeviceDBProperty("PRIVACY_LOCK");
                            if (privacy_lock != "")
                            {
                                String[] lock_info = privacy_lock.Split(',');
                                int index = 3;
                                if (lock_info.Length > 0)
                                {
                                    String item = lock_info[index];
                                    if (item == "1")
                                    {
                                        lockstate = true;
                                    }
                                    else if (item == "0")
                                    {
                                        lockstate = false;
                                    }
                                }
                            }

                            break;
                        }

                    }
                }
            }
            catch (Exception e)
            {

            }

            return lockstate;
        }

        /// <summary>
        /// Stored in the CERTKEY registry value. Reading gives "" when the value is absent, and
        /// setting null is ignored.
        /// </summary>
        public String CertifiedKey
        {
            get { return GetDeviceDBProperty("CERTKEY"); }
            set
            {
                SetDeviceDBProperty("CERTKEY", value);
            }
        }

        /// <summary>
        /// Asks the parent to check the key for this connection ID; only a result of 0 counts as
        /// valid.
        /// </summary>
        public bool CheckCertifiedKey(string key)
        {
            int ret = Parent.Parent.CheckCertifiedKey((uint)DeviceConnectionID, key);
            return ret == 0;
        }

        public String HardwareID
        {
            get { return _hardwareid; }
        }

        /// <summary>
        /// Only in Bluetooth mode with a stored BTADDR does it ask a DeviceSearch object to enable
        /// the dial-up service, which fills modemcid and modemname. It then returns true without
        /// looking at those results; otherwise it returns false and leaves the refs untouched.
        /// </summary>
        public bool EnableBluetoothDUNService(ref int modemcid, ref string modemname)
        {
            if (Parent.IsBluetoothMode)
            {
                String BtAddr = GetDeviceDBProperty("BTADDR");
                if (BtAddr.Length != 0)
                {
                    DeviceSearchLib.DeviceSearch dummy = new DeviceSearchLib.DeviceSearchClass();
                    dummy.EnableDUNService(BtAddr, out modemname, out modemcid);
                    return true;
                }
            }
            return false;
        }

        public bool IsPopSecurityWindow
        {
            get { return _IsPopSecurityWindow; }
            set { _IsPopSecurityWindow = value; }
        }

        /// <summary>
        /// Copies each element of the Device/QuickFixes/ModelDB enum into the registry under
        /// \Connect\DevModels\&lt;ModelName&gt;, one value per element name. Existing values with
        /// other names stay.
        /// </summary>
        private void SetQuickFixesModelDB(IDeviceProfile profile)
        {
            if (profile == null) { 
                System.Diagnostics.Trace.WriteLine("device profile null"); 
                return; 
            }

            String ModelDB_Path = @"\Connect\DevModels\" + ModelName;

            EnumInfo profileInfoQuickFix = profile.GetEnumInfo(@"Device/QuickFixes/ModelDB");

            if (profileInfoQuickFix != null)
            {
                foreach (EnumElement enumElem in profileInfoQuickFix.elements)
                {
                    RegistryManager.SetValue(ModelDB_Path, enumElem.name, enumElem.value);
                }
            }

        }



    }
}
