/*
 * Models one device that is reached through several connections at once, such as modem (AT),
 * mass-storage and MTP links. It decides when that set of connections is complete, and whether the
 * device is locked. The CONMODES device-database value drives the connection side: SetSupportMode
 * parses it into the expected modes, CheckCompleteConnect compares them with the live connection
 * list, and RefreshDevice rewrites it from a fresh MTP count. The lock path runs from
 * MakeUseableDevice or CertifyForMTPDevice through SetProperties into CheckLockProcess.
 * CheckLockProcess reads CheckLock, may queue certification on the WPF dispatcher, and ends in
 * AfterUnlockedProcess to load profiles. Subclasses override the password, key and profile hooks.
 */
using Kies.Common.Util;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Threading;

namespace Kies.Common.DeviceServiceLib.DeviceManagement
{
    using System.Windows;

    using Kies.Interface.Device;
    using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
    using Kies.Locale.Resources;
    
    using ConnectionMode = Kies.Interface.Device.ConnectionMode;

    /// <summary>
    /// Sets the inherited composite flag so that CheckCompleteConnect runs its mode check. The main
    /// connection is taken to be the modem connection, whose ID the lock and certify steps pass to
    /// the parent.
    /// </summary>
    class CompositeDevice : Device
    {
        /// <summary>
        /// Holds the expected connection modes parsed from CONMODES. SetSupportMode clears and
        /// refills it, and SupportMode hands out this same list, so callers see later changes.
        /// </summary>
        private readonly List<ConnectionMode> _supportMode = new List<ConnectionMode>();
        public List<ConnectionMode> SupportMode
        {
            get { return _supportMode; }
        }
        readonly string CERTKEY = "CERTKEY";

        public CompositeDevice(int deviceID)
            : base(deviceID)
        {
            _isCompositeDevice = true;
        }

        public override void RemoveConnection(IDeviceConnection connection)
        {
            base.RemoveConnection(connection);
        }

        protected override DeviceConnection GetMainConnection()
        {
            return (DeviceConnection)GetModemConnection();
        }

        /// <summary>
        /// Reports whether every expected connection has arrived. It returns true only when the
        /// first connection is the composite source and the list count equals the number of parsed
        /// modes. For example, CONMODES "AT,MTP" with a source connection plus one MTP connection
        /// gives 2 == 2 and true.
        /// </summary>
        public override bool CheckCompleteConnect()
        {
            if (!IsCompositeDevice)
                return true;
            // Reparsed on every call because CONMODES can change, for example through
            // ResetSupportMode.
            SetSupportMode();

            // Only the index is recorded inside the loop, because removing from the list during
            // the foreach would invalidate the enumerator, so removal waits until after it.
            int removeCount = -1;

            foreach (var connection in DeviceConnectionList)
            {
                if (connection != null)
                {
                    OBRARENLogger.Log("[devuser] HID - " + connection.HardwareID);
                    // A connection that identifies as the storage gadget by hardware ID, model
                    // name or USB storage ID is dropped, so it is not counted against the expected
                    // modes.
                    if (connection.HardwareID.Contains("FILE-STOR_GADGET") ||
                        connection.GetDeviceDBProperty("Model Name").ToUpperInvariant().Contains("FILE-STOR GADGET") ||
                        connection.GetDeviceDBProperty("USBSTORID").ToUpperInvariant().Contains("FILE-STOR_GADGET"))
                    {
                        removeCount = DeviceConnectionList.IndexOf(connection);
                    }
                }
            }

            if(removeCount != -1)
                DeviceConnectionList.RemoveAt(removeCount);

            // Requires at least one connection to remain after the removal, since index 0 is read
            // before the counts are compared.
            if (((IDeviceConnection)DeviceConnectionList[0]).CompositeInfo == CompositeInfo.SOURCE && DeviceConnectionList.Count == _supportMode.Count)
                return true;
            return false;
        }

        /// <summary>
        /// Maps each comma-separated CONMODES token: AT to OBEX_MODE, UMS to MASS_STORAGE, MTP to
        /// MTP, so "AT,UMS,MTP" gives three modes. Tokens are neither trimmed nor case-folded, so "
        /// UMS" or "ums" is skipped. A null or empty value leaves the previous list untouched.
        /// </summary>
        void SetSupportMode()
        {
            string _strModes = GetDBProperty("CONMODES");
            if (_strModes != null && _strModes != "")
            {
                _supportMode.RemoveAll(e => true);
                string[] data_string = _strModes.Split(',');
                foreach (string st in data_string)
                {
                    if (st == "AT")
                        _supportMode.Add(ConnectionMode.OBEX_MODE);
                    else if (st == "UMS")
                        _supportMode.Add(ConnectionMode.MASS_STORAGE);
                    else if (st == "MTP")
                        _supportMode.Add(ConnectionMode.MTP);
                }
            }
        }

        /// <summary>
        /// Takes the MTP count from RefreshMTPDevice and stores it as the number of MTP modes
        /// expected after the single AT mode.
        /// </summary>
        public override void RefreshDevice()
        {
            int modeCount = RefreshMTPDevice();
            ResetSupportMode(ConnectionMode.MTP, modeCount);
        }

        /// <summary>
        /// Rewrites CONMODES as AT followed by count copies of the mode token, then reparses it
        /// into _supportMode. For example, MTP with count 2 gives "AT,MTP,MTP", and count 0 gives
        /// just "AT".
        /// </summary>
        private void ResetSupportMode(ConnectionMode mode, int count)
        {
            int deviceID;
            string keypath;
            string mtpMode = "";

            deviceID = DeviceConnectionList[0].DeviceConnectionID;
            // The key is per user and named by the first connection's ID in decimal, so the
            // connection list must not be empty here.
            keypath = string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", deviceID);

            String conModes = (String)Microsoft.Win32.Registry.GetValue(keypath, "CONMODES", "");

            switch (mode)
            {
                case ConnectionMode.MTP:
                    {
                        mtpMode = "MTP";
                        break;
                    }
                case ConnectionMode.MASS_STORAGE:
                    {
                        mtpMode = "UMS";
                        break;
                    }
            }

            String setMode = "AT";

            for (int i = 0; i < count; i++)
            {
                setMode = setMode + ",";
                setMode = setMode + mtpMode;
            }
            Microsoft.Win32.Registry.SetValue(keypath, "CONMODES", setMode);

            // Cleared here as well, because SetSupportMode only clears when it reads a non-empty
            // value, so a null or empty reread still leaves no stale modes.
            _supportMode.RemoveAll(e => true);

            SetSupportMode();
        }

        /// <summary>
        /// True when OBEX_MODE, which only an AT token produces, is among the parsed modes; an
        /// empty list gives false.
        /// </summary>
        public override bool IsKiesMode()
        {
            if (_supportMode.Count > 0)
            {
                for (int iCount = 0; iCount < _supportMode.Count; iCount++)
                {
                    if (_supportMode[iCount] == ConnectionMode.OBEX_MODE)
                    {
                        return true;
                    }
                }
            }
            return false; 
        }

        /// <summary>
        /// Reads CheckLock case-insensitively: TRUE gives MDM_LOCKED, DEVICE gives
        /// DM_LOCK_MODE_DEVICE and FUNCTION gives DM_LOCK_MODE_FUNCTION. Any other value, such as
        /// "" or the "NONE" written by MakeUseableDevice, gives UNLOCKED.
        /// </summary>
        protected LockInfo IsConnectionLocked()
        {
            LockInfo result = LockInfo.UNLOCKED;

            if (GetDBProperty("CheckLock").ToUpperInvariant() == "TRUE")
            {
                result = LockInfo.MDM_LOCKED;
            }

            if (GetDBProperty("CheckLock").ToUpperInvariant() == "DEVICE")
            {
                result = LockInfo.DM_LOCK_MODE_DEVICE;
            }

            if (GetDBProperty("CheckLock").ToUpperInvariant() == "FUNCTION")
            {
                result = LockInfo.DM_LOCK_MODE_FUNCTION;
            }

            return result;
        }

        /// <summary>
        /// Hook for checking MDM-lock keys; the base never accepts a key.
        /// </summary>
        protected virtual bool CheckCertifiedKey(string key)
        {
            return false;
        }

        protected bool ConfirmCertifiedKey(LockInfo lockInfo)
        {
            string key = "";

            if (key == "")
                return false;

            bool result = false;
            // An MDM lock is checked by the virtual hook. Device and function locks are checked by
            // the parent against the main connection ID, where 0 means accepted. Any other lock
            // value leaves the result false.
            if (lockInfo == LockInfo.MDM_LOCKED)
            {
                result = CheckCertifiedKey(key);
            }
            else if (lockInfo == LockInfo.DM_LOCK_MODE_DEVICE || lockInfo == LockInfo.DM_LOCK_MODE_FUNCTION)
            {
                IDeviceConnection connection = GetMainConnection();
                if (connection != null)
                {
                    if (Parent.CheckCertifiedKey((uint)connection.DeviceConnectionID, key) == 0)
                    {
                        result = true;
                    }
                    else
                        result = false;
                }
                else
                    return false;
            }
            return result;
        }

        /// <summary>
        /// Asks the parent to update the profile for the modem connection, passing false and the
        /// current SDP state as text. Failures are logged and swallowed so that unlocking goes on;
        /// with no modem connection nothing happens.
        /// </summary>
        protected virtual void DownloadDeviceProfile()
        {
            bool download = false;

            IDeviceConnection connection = GetModemConnection();
            if (connection != null)
            {
                try
                {
                    Parent.UpdateDeviceProfile((uint)connection.DeviceConnectionID, download, SDP.ToString());                      
                }
                catch (Exception exception)
                {
                    OBRARENLogger.Log("DownloadDeviceProfile - Exception : " + exception.Message);
                }
            }

        }

        /// <summary>
        /// RESTORE gives true; BACKUP and every other SDP state give false.
        /// </summary>
        protected bool GetDeviceProfileOption()
        {
            if (SDP == SDPSTATE.BACKUP)
            {
                return false;
            }
            else if (SDP == SDPSTATE.RESTORE)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs before profiles are loaded at unlock; subclasses override it to add steps around
        /// the profile download.
        /// </summary>
        virtual protected void PreUnlockProcess()
        {
            DownloadDeviceProfile();
        }

        /// <summary>
        /// Marks the modem connection as not browsable while the device is locked. If there is no
        /// modem connection it falls back to GetMainConnection, which a subclass may override, and
        /// with neither it does nothing.
        /// </summary>
        void SetCanbebrowsedForce()
        {
            IDeviceConnection connection = GetModemConnection();
            if (connection == null)
                if ((connection = GetMainConnection()) == null)
                    return;
            connection.CanBeBrowsed = false;
        }

        /// <summary>
        /// UNLOCKED does nothing here. For any other lock it either starts certification and then
        /// reports waiting or throws, or, once the key is confirmed, clears the lock and loads
        /// profiles.
        /// </summary>
        virtual protected void CheckLockProcess(bool isNotSupportDevauth)
        {
            LockInfo checkLock = IsConnectionLocked();

            if (checkLock != LockInfo.UNLOCKED) // device locked
            {
                // Stored so that later steps, including the queued Certify, see which lock
                // applies.
                _connectionLock = checkLock;

                // An MTP device with a device lock is told early that its lock is being handled.
                if (GetDBProperty("CONMODES").Contains("MTP") && _connectionLock == LockInfo.DM_LOCK_MODE_DEVICE)
                {
                    DeviceManagementEventArgs deviceArgs = new DeviceManagementEventArgs(DeviceManagementErrorCode.DEVICE_PASSWORD_MANAGE_NONE, "DeviceManageMent Instance Connected");
                    _parent.FireConnectionEvent(this, deviceArgs);
                }
                if (!ConfirmCertifiedKey(checkLock))    // DEVICE LOCKED
                {
                    // Device and function locks queue certification on the UI dispatcher at
                    // ContextIdle priority. BeginInvoke returns at once, so the event or throw
                    // below happens before this work runs.
                    if (_connectionLock == LockInfo.DM_LOCK_MODE_DEVICE || _connectionLock == LockInfo.DM_LOCK_MODE_FUNCTION)
                    {
                        Dispatcher currentDispatcher = Application.Current.Dispatcher;
                        DispatcherPriority priority = DispatcherPriority.ContextIdle;
                        currentDispatcher.BeginInvoke(priority, (Action)(() =>
                        {
                            try
                            {
                                SetCanbebrowsedForce();
                                if (!isNotSupportDevauth)
                                    Certify(GetMainConnection());
                            }
                            catch (Exception e)
                            {
                                // Only three listed COM error codes are reported as
                                // AUTO_CONNECTION_DEVICE_ERROR; any other exception in the queued
                                // work is swallowed.
                                if (e is COMException)
                                {
                                    uint ErrorCode = unchecked((uint)((COMException)e).ErrorCode);
                                    if (ErrorCode == 0x800706BA || ErrorCode == 0x80070490 || ErrorCode == 0x800706BE)
                                    {
                                        DeviceManagementEventArgs deviceArgs = new DeviceManagementEventArgs(DeviceManagementErrorCode.AUTO_CONNECTION_DEVICE_ERROR, "DeviceManageMent error");
                                        _parent.FireConnectionEvent(this, deviceArgs);
                                    }
                                }
                            }
                        }
                        ));
                    }

                    // MTP with a device lock reports that it is waiting for the queued
                    // certification. Every other locked case, MDM locks included, ends in
                    // DEVICE_PASSWORD_MANAGE_FAIL.
                    if (GetDBProperty("CONMODES").Contains("MTP") && _connectionLock == LockInfo.DM_LOCK_MODE_DEVICE)
                    {
                        DeviceManagementEventArgs deviceArgs = new DeviceManagementEventArgs(DeviceManagementErrorCode.DEVICE_PASSWORD_MANAGE_NONE_WAITING, "DeviceManageMent Instance Connected");
                        _parent.FireConnectionEvent(this, deviceArgs);
                    }
                    else
                        throw new DeviceException(DeviceManagementErrorCode.DEVICE_PASSWORD_MANAGE_FAIL);
                }
                else    // DEVICE UNLOCKED
                {
                    // Clearing CheckLock makes a later IsConnectionLocked read UNLOCKED.
                    GetModemConnection().SetDeviceDBProperty("CheckLock", "");
                    PrivacyLock = LockInfo.UNLOCKED;

                    // MTP with a device lock stops here without running the profile steps.
                    if (GetDBProperty("CONMODES").Contains("MTP") && _connectionLock == LockInfo.DM_LOCK_MODE_DEVICE)
                    {
                        _connectionLock = LockInfo.UNLOCKED;                        
                        return;
                    }
                    if (_connectionLock == LockInfo.DM_LOCK_MODE_DEVICE || _connectionLock == LockInfo.DM_LOCK_MODE_FUNCTION)
                    {
                        _connectionLock = LockInfo.UNLOCKED;

                        // after unlock, device had bring sdp db change information.
                        PreUnlockProcess();
                    }

                    // MmdaCompositeDevice loads profiles and writes its UMS lock info, and its
                    // caller still receives DEVICE_PASSWORD_MANAGE_FAIL afterwards.
                    if (this is MmdaCompositeDevice)
                    {
                        _connectionLock = LockInfo.UNLOCKED;
                        AfterUnlockedProcess();
                        WriteUMSLockInfo();
                        throw new DeviceException(DeviceManagementErrorCode.DEVICE_PASSWORD_MANAGE_FAIL);
                    }
                    else
                        AfterUnlockedProcess();
                }
            }
        }

        /// <summary>
        /// Asks the parent to check device authentication for the connection. A result of 0 queues
        /// the unlock work on the dispatcher, and 1 reports no response when a modem connection
        /// exists. Any other result, or a null connection, does nothing.
        /// </summary>
        void Certify(IDeviceConnection con)
        {
            int result = 0;
            IDeviceConnection modemConnection = null;
            
            if (con != null)
            {
                result = _parent.CheckDevAuth((uint)con.DeviceConnectionID);

                if (result == 0) // Cert OK
                {
                    SetLoadingAnimation();

                    Dispatcher currentDispatcher = Application.Current.Dispatcher;
                    DispatcherPriority priority = DispatcherPriority.ContextIdle;
                    currentDispatcher.BeginInvoke(priority, (Action)(() =>
                    {
                        try
                        {
                            modemConnection = GetModemConnection();
                            if (modemConnection == null)
                                return;

                            // A null CONMODES skips the unlock entirely, leaving the lock state as
                            // it was.
                            String _strModes = GetDBProperty("CONMODES");
                            if (_strModes != null)
                            {
                                modemConnection.SetDeviceDBProperty("CheckLock", "");
                                PrivacyLock = LockInfo.UNLOCKED;

                                // For MTP with a device lock, the connection is finished through
                                // ConnectedCompleteProcess only once IsCheckCompleted is set.
                                // Other locks run the full unlock path and raise the unlocked
                                // event.
                                if (_strModes.Contains("MTP") && _connectionLock == LockInfo.DM_LOCK_MODE_DEVICE)
                                {
                                    _connectionLock = LockInfo.UNLOCKED;

                                    if (IsCheckCompleted)
                                        Parent.ConnectedCompleteProcess(this, true);
                                }
                                else
                                {
                                    _connectionLock = LockInfo.UNLOCKED;
                                    PreUnlockProcess();
                                    AfterUnlockedProcess();
                                    _parent.Fire_DeviceUnlocked(this);
                                }
                            }
                        }
                        catch (DeviceException dException)
                        {
                            // A DeviceException from the unlock steps becomes a connect event
                            // carrying its error code, since no caller is left on the dispatcher
                            // to catch it.
                            DeviceManagementEventArgs deviceArgs = new DeviceManagementEventArgs(dException.GetDeviceManagementErrorCode(), "DeviceManageMent Instance Connected");
                            _parent.RaiseConnectEvent(this, deviceArgs);
                        }
                    }));
                }
                else if (1 == result)
                {
                    if (GetModemConnection() != null)
                    {
                        // The message joins two localized strings on separate lines.
                        DeviceManagementEventArgs deviceArgs = new DeviceManagementEventArgs(DeviceManagementErrorCode.DEVICE_NO_RESPONSE_ERROR, Res.MSG_DeviceNoResponse + "\r\n" + Res.MSG_PasswordError3);
                        _parent.FireConnectionEvent(this, deviceArgs);
                    }
                }
            }
        }

        /// <summary>
        /// Loads profiles; ConfirmPassword, Certify, CheckLockProcess and MakeUseableDevice all end
        /// here once the device counts as unlocked.
        /// </summary>
        virtual protected void AfterUnlockedProcess()
        {
            LoadProfiles();
        }

        /// <summary>
        /// Same lock handling as MakeUseableDevice, but the caller decides whether device
        /// certification is skipped.
        /// </summary>
        public override void CertifyForMTPDevice(bool isNotSupportDevauth)
        {
            this.SetProperties();

            this.CheckLockProcess(isNotSupportDevauth);
        }

        /// <summary>
        /// Prepares the device for use: it reads properties, resolves the lock and downloads the
        /// profile when no device or function lock is pending. Unless the device is firmware-only,
        /// it then runs the lock process and loads profiles.
        /// </summary>
        public override void MakeUseableDevice()
        {
            this.SetProperties();

            LockInfo checkLock = IsConnectionLocked();
            if (checkLock == LockInfo.DM_LOCK_MODE_DEVICE)
            {
                IDeviceConnection modemConnection = GetModemConnection();
                if (modemConnection != null)
                {
                    string hardwareId = modemConnection.GetDeviceDBProperty("CONMODES");
                    // An MTP device reconnecting with a device lock gets CheckLock set to "NONE".
                    // IsConnectionLocked reads that as UNLOCKED, so the lock is treated as already
                    // handled.
                    if(hardwareId.ToUpper().Contains("MTP") &&  modemConnection.GetDeviceDBProperty("RECONNECT").ToUpper().Contains("TRUE"))
                    { 
                    modemConnection.SetDeviceDBProperty("CheckLock", "NONE");
                    checkLock = IsConnectionLocked();
                }
            }
            }
            // The profile download runs now only when no device or function lock remains; locked
            // devices download it after unlocking.
            if (checkLock != LockInfo.DM_LOCK_MODE_DEVICE &&
                checkLock != LockInfo.DM_LOCK_MODE_FUNCTION)
                PreUnlockProcess();

            if (IsFirmwareOnly)
                return;

            // Throws for locked cases that cannot go on, so the next line runs only when this
            // returns.
            this.CheckLockProcess(false);

            this.AfterUnlockedProcess();
        }

        /// <summary>
        /// The base accepts any key; subclasses override this to check the key with the device.
        /// </summary>
        virtual protected LockResponseInfo CheckPassword(string key)
        {
            return LockResponseInfo.SUCCESS;             
        }

        /// <summary>
        /// The base has no key to offer.
        /// </summary>
        virtual protected string RequestCertifiedKey()
        {
            return "";
        }
              
        /// <summary>
        /// Only SUCCESS changes state: the lock is cleared, profiles load and the unlocked event
        /// fires. Other results are returned with no side effects.
        /// </summary>
        public override LockResponseInfo ConfirmPassword(string key, bool savePassword)
        {
            LockResponseInfo result = CheckPassword(key);
            DeviceManagementEventArgs deviceArgs;

            switch (result)
            {
                case LockResponseInfo.SUCCESS:
                    ConnectionLock = LockInfo.UNLOCKED;
                    try
                    {
                        if (savePassword)
                        {
                            GetModemConnection();
                        }
                        
                        AfterUnlockedProcess();

                        _parent.Fire_DeviceUnlocked(this);
                    }
                    catch (DeviceException dException)
                    {
                        // Profile errors are reported as a connect event rather than thrown, so
                        // the caller still gets SUCCESS.
                        deviceArgs = new DeviceManagementEventArgs(dException.GetDeviceManagementErrorCode(), "DeviceManageMent Instance Connected");
                        _parent.RaiseConnectEvent(this, deviceArgs);
                    }
                    break;
                default:
                    break;
            }
            return result;
        }
    }
}
