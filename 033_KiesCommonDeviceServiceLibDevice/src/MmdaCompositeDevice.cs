/*
 * Extends CompositeDevice for phones reached through a storage-mode connection, the one whose
 * ConnectionMode is DEVICE_SENDONLY, which is located once and then cached. Unlocking is a fixed
 * sequence. PreUnlockProcess checks idle and ready states on the modem connection.
 * AfterUnlockedProcess then enables drives, downloads the profile, reparses the phone info file,
 * starts call checking and runs the base step. Privacy checks read the UMSLockInfo bitmask and
 * accept a saved CERTKEY before testing the bit for the requested operation; a confirmed password
 * or key makes later checks unlock at once.
 */
using System;
using System.Linq;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Interface.Device;
using DeviceManagerLib;
using Kies.Common.DeviceServiceLib.Util;
using System.Windows;
using System.Runtime.InteropServices;
using Kies.Interface;
using System.Diagnostics;

namespace Kies.Common.DeviceServiceLib.DeviceManagement
{
    /// <summary>
    /// Depends : CompositeDevice
    /// Description : CompositeDevice's subclass that has been added new feature - MMDA
    /// </summary>
    sealed class MmdaCompositeDevice : CompositeDevice
    {
        /// <summary>
        /// Cached result of GetMMDAConnection; once found, it is kept even if DeviceConnectionList
        /// changes later.
        /// </summary>
        private IDeviceConnection _mmdaconnection = null;

        /// <summary>
        /// Class instance constructor 
        /// </summary>
        /// <param name="deviceID">device id</param>
        public MmdaCompositeDevice(int deviceID): base(deviceID)
        {
            // Sets the base's _pcLinkConnectionMode to DEVICE_SENDONLY, the same mode
            // GetMMDAConnection searches for.
            _pcLinkConnectionMode = ConnectionMode.DEVICE_SENDONLY;
        }

        /// <summary>
        /// Get MMDA Connection
        /// </summary>
        private IDeviceConnection GetMMDAConnection()
        {
            // Returns the cached connection, or else the first DEVICE_SENDONLY entry in
            // DeviceConnectionList. A null result is not cached, so later calls search again.
            if(_mmdaconnection != null)
            {
                return _mmdaconnection;
            }

            foreach(IDeviceConnection connection in DeviceConnectionList)
            {
                if(connection.ConnectionMode == ConnectionMode.DEVICE_SENDONLY)
                {
                    _mmdaconnection = connection;
                    return connection;
                }
            }

            return null;
        }

        #region override check password from UMS/MMDA mode

        /// <summary>
        /// Check certified key from device
        /// </summary>
        /// <param name="key">certified key</param>
        /// <returns>matched or not</returns>
        protected override bool CheckCertifiedKey(string key)
        {
            bool result = GetMMDAConnection().CheckCertifiedKey(key);
            if (result == true)
            {
                // Setting this makes CheckPrivacyLock return UNLOCK on its first test from now on.
                _confirmPrivacyLock = LockResponseInfo.CHECK_OK;
            }

            return result;
        }

        #endregion

        #region Check Idle, Ready
        //for checking idle state(not in call stat)
        private void CheckIdle()
        {
            // CheckIdle and CheckReady both ask the parent about the modem connection and turn a
            // false answer into ERR_CALL or ERR_BUSY, which aborts the unlock or EndCall.
            if (_parent.CheckIdle((uint)GetModemConnection().DeviceConnectionID) == false)
            {
                throw new DeviceException(DeviceManagementErrorCode.ERR_CALL);
            }
        }
        //for checking ready state(in detecting process)
        private void CheckReady()
        {
            if (_parent.CheckReady((uint)GetModemConnection().DeviceConnectionID) == false)
            {
                throw new DeviceException(DeviceManagementErrorCode.ERR_BUSY);
            }
        }
        #endregion

        #region Additional process after authorized
        /// <summary>
        /// Enable access to UMS/MMDA mode
        /// </summary>
        private void EnableDrive()
        {
            // With no storage connection this silently does nothing. A refused enable, on it or on
            // any QUAVILOR_MODE connection, throws ERR_BUSY.
            IDeviceConnection mmda = GetMMDAConnection();
            if(mmda == null)
            {
                return;
            }

            if (_parent.EnableDrive((uint)mmda.DeviceConnectionID) == false)
            {
                throw new DeviceException(DeviceManagementErrorCode.ERR_BUSY);
            }

            // After the storage connection, each QUAVILOR_MODE connection is enabled in list
            // order; the first refusal throws and leaves the earlier ones enabled.
            foreach (IDeviceConnection connection in DeviceConnectionList)
            {
                if (connection.ConnectionMode == ConnectionMode.QUAVILOR_MODE)
                {
                    if (_parent.EnableDrive((uint)connection.DeviceConnectionID) == false)
                    {
                        throw new DeviceException(DeviceManagementErrorCode.ERR_BUSY);
                    }
                }
            }
        }

        /// <summary>
        /// Enable call check
        /// </summary>
        private void EnableCallCheck()
        {
            _parent.EnableCallCheck((uint)GetModemConnection().DeviceConnectionID);
        }

        /// <summary>
        /// Update PhoneInfo file
        /// </summary>
        private void UpdatePhoneInfo()
        {
            // The parent refreshes the phone info for the storage connection, and the file is then
            // reparsed from the cache path built below, which uses CommonApplicationData and
            // ModelName.
            _parent.UpdatePhoneInfo((uint)GetMMDAConnection().DeviceConnectionID);

            string commonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string path = commonAppData + "\\Quavilor\\DeviceProfile\\Cache\\";
            path += ModelName;
            path += "\\PhoneInfo.dat";
            _phoneInfoParser.Parse(path);
        }

        /// <summary>
        /// Update MMDA Device Profile
        /// </summary>
        private void DownloadMMDADeviceProfile()
        {
            IDeviceConnection mmda = GetMMDAConnection();

            if (mmda != null)
            {
                // Skipped when there is no storage connection; passes the base's profile option
                // and SDP as text.
                _parent.UpdateDeviceProfile((uint)mmda.DeviceConnectionID, GetDeviceProfileOption(), SDP.ToString());
            }
        }
        #endregion

        #region I / O Process
        protected override void PreUnlockProcess()
        {
            // Both checks run before any unlock work, so a call in progress or an ongoing
            // detection stops the unlock early.
            CheckIdle();
            CheckReady();
        }

        protected override void AfterUnlockedProcess()
        {
            // The steps run in this order, and an exception ends the sequence, so the remaining
            // steps, including the base step, are skipped.
            try
            {
                //to enable access
                EnableDrive();
                //to get device profile from device in UMS/MMDA
                DownloadMMDADeviceProfile();
                //to update phone information
                UpdatePhoneInfo();
                //to start checking calling state
                EnableCallCheck();
                //base class job
                base.AfterUnlockedProcess();
            }
            catch(Exception error)
            {
                // Only these COM codes and cast failures become ERR_MMDA_CONNECTION. A
                // DeviceException, such as ERR_BUSY from EnableDrive, is rethrown; any other
                // exception is swallowed here.
                if (error is COMException)
                {
                    // The HRESULT is cast to uint so it can be compared with the two hex literals
                    // below.
                    uint errcode = (uint)((COMException)error).ErrorCode;
                    if (errcode == 0x800706BA
                        || errcode == 0x80070490)
                    {
                        throw new DeviceException(DeviceManagementErrorCode.ERR_MMDA_CONNECTION);
                    }
                }
                else if (error is InvalidCastException)
                {
                    throw new DeviceException(DeviceManagementErrorCode.ERR_MMDA_CONNECTION);
                }
                else if (error is DeviceException)
                {
                    throw;
                }
            }
        }

        #endregion

        #region Authorize
        protected override LockResponseInfo CheckPassword(string key)
        {
            IDeviceConnection connection = GetMMDAConnection();
            // Stays CHECK_FAIL when there is no storage connection; CHECK_OK also sets
            // _confirmPrivacyLock.
            LockResponseInfo result = LockResponseInfo.CHECK_FAIL;

            if (connection != null)
            {
                result = connection.CheckPassword(key);
                if (result == LockResponseInfo.CHECK_OK)
                {
                    _confirmPrivacyLock = LockResponseInfo.CHECK_OK;
                }
            }
            
            return result;
        }

        protected override string RequestCertifiedKey()
        {           
            // The key obtained here is what ConfirmPrivacyLock stores on the device as CERTKEY.
            return _parent.RequestCertKey((uint)GetMMDAConnection().DeviceConnectionID);
        }
        #endregion
        
        #region Additional Features
        public override void InCommingCall()
        {
            IDeviceConnection connection = GetMMDAConnection();
            
            // Disables the storage drive during the call; EndCall enables it again once the idle
            // and ready checks pass.
            _parent.DisableDrive((uint)connection.DeviceConnectionID);
        }

        public override void EndCall()
        {
            CheckIdle();
            CheckReady();
            EnableDrive();
        }
        #endregion

        #region Privacy Lock

        /// <summary>
        /// Tests only the bits of lockinfo that apply to the given operation: adding contacts, call
        /// logs or schedules, storage writes, MMS, and SMS (where either of two masks locks).
        /// Remove, copy and push operations, and any unlisted type, are reported unlocked. Example:
        /// for ADD_CONTACT the lock holds when lockinfo &amp; CONTACTLOCK_SAVEMASK is nonzero.
        /// </summary>
        private bool CheckDULock(int lockinfo, PrivacyLockType widget)
        {
            bool isLocked = false;

            if (widget == PrivacyLockType.ADD_CONTACT)
            {
                if ((lockinfo & (int)ContactLockInfo.CONTACTLOCK_SAVEMASK) > 0)
                {
                    isLocked = true;
                }
            }
            else if (widget == PrivacyLockType.REMOVE_CONTACT)
            {
                isLocked = false;
            }
            else if (widget == PrivacyLockType.ADD_CALL_LOG)
            {
                if ((lockinfo & (int)CallLogLockInfo.CALLLOGLOCK_SAVEMASK) > 0)
                {
                    isLocked = true;
                }
            }
            else if (widget == PrivacyLockType.ADD_CALL_LOG)
            {
                isLocked = false;
            }
            else if (widget == PrivacyLockType.ADD_SCHEDULE)
            {
                if ((lockinfo & (int)ScheduleLockInfo.SCHEDULELOCK_SAVEMASK) > 0)
                {
                    isLocked = true;
                }
            }
            else if (widget == PrivacyLockType.REMOVE_SCHEDULE)
            {
                isLocked = false;
            }
            else if (widget == PrivacyLockType.SMS_OUT)
            {
                if ((lockinfo & (int)MessageLockInfo.MESSAGESENDLOCK_IN_MASK) > 0 || (lockinfo & (int)MessageLockInfo.MESSAGESENDLOCK_OUT_MASK) > 0)
                {
                    isLocked = true;
                }
            }
            else if (widget == PrivacyLockType.MMS_OUT)
            {
                if ((lockinfo & (int)MessageLockInfo.MESSAGESENDLOCK_MMS_MASK) > 0)
                {
                    isLocked = true;
                }
            }
            else if (widget == PrivacyLockType.STORAGE_WRITE)
            {
                if ((lockinfo & (int)StorageLockInfo.STORAGELOCK_SAVE_MASK) > 0)
                {
                    isLocked = true;
                }
            }
            else if (widget == PrivacyLockType.STORAGE_COPY)
            {
                isLocked = false;
            }
            else if (widget == PrivacyLockType.PUSH_DEL)
            {
                isLocked = false;
            }
            else if (widget == PrivacyLockType.PUSH_INSTALL)
            {
                isLocked = false;
            }

            return isLocked;
        }

        public override LockInfo CheckPrivacyLock(PrivacyLockType locktype)
        {
            if(_confirmPrivacyLock == LockResponseInfo.CHECK_OK)
            {
                return LockInfo.UNLOCK;
            }

            // An empty UMSLockInfo means no lock at all; otherwise the value is parsed as an int
            // bitmask further down.
            string lockinfo = GetDBProperty("UMSLockInfo");
            
            if (lockinfo != "")
            {
                string certKey = string.Empty;
                foreach (IDeviceConnection conn in DeviceConnectionList)
                {
                    if (conn.ConnectionMode == ConnectionMode.DEVICE_SENDONLY)
                    {
                        certKey = conn.GetDeviceDBProperty("CERTKEY");
                        break;
                    }
                }
            
                // A saved CERTKEY that the device accepts unlocks immediately and rewrites the
                // lock info; CheckCertifiedKey also sets _confirmPrivacyLock on success.
                if (!string.IsNullOrEmpty(certKey) && CheckCertifiedKey(certKey))
                {
                    WriteUMSLockInfo();
                    return LockInfo.UNLOCK;
                }

                // int.Parse throws on a non-numeric value, and this method does not catch it.
                int lockmask = int.Parse(lockinfo);
                
                if (CheckDULock(lockmask, locktype) == false)
                {
                    return LockInfo.UNLOCK;
                }
                
                return LockInfo.LOCK;
            }
            
            return LockInfo.UNLOCK;
        }

        public override LockResponseInfo ConfirmPrivacyLock(string password, bool savePassword)
        {
            // The check result replaces _confirmPrivacyLock even when it fails, so a wrong
            // password clears an earlier CHECK_OK.
            _confirmPrivacyLock = CheckPassword(password);

            // The key is requested and saved only when the password check passed.
            if (savePassword && _confirmPrivacyLock == LockResponseInfo.CHECK_OK)
            {
                string certKey = RequestCertifiedKey();
                GetMMDAConnection().SetDeviceDBProperty("CERTKEY", certKey);
            }

            return _confirmPrivacyLock;
        }

        #endregion
    }
}
