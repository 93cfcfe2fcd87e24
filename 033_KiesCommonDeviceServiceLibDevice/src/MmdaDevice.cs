/*
 * Handles a phone whose PC link runs over an ADB connection. That connection is found once and
 * cached, and every request to the parent manager goes through its ID. MakeUseableDevice rejects
 * devices not in Kies mode. Devices not flagged ForeignClassic then get, in order: a service-mode
 * check, profile download, phone info update, call-check enabling, profile loading and volume
 * relabelling. Flagged devices only update phone info and then run the base setup. An incoming
 * call records the device in the parent's calling list and closes the device.
 */
using System;
using System.Linq;
using System.Windows.Threading;
using DeviceManagerLib;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Interface.Device;
using Kies.Common.DeviceServiceLib.DeviceManagement.CoreWraper;
using DeviceDataServiceLib;

namespace Kies.Common.DeviceServiceLib.DeviceManagement
{
    internal class MmdaDevice : Device
    {
        /// <summary>
        /// Holds the first ADB connection found by GetMMDAConnection. Once set, it is reused and
        /// nothing in this class clears it.
        /// </summary>
        Kies.Common.DeviceServiceLib.Interface.DeviceManagement.IDeviceConnection _mmdaconnection;

        public MmdaDevice(int deviceID) :
            base(deviceID)
        {
            // Sets the connection mode used for the PC link to ADB before any base setup runs.
            _pcLinkConnectionMode = ConnectionMode.ADB;
        }

        public override void MakeUseableDevice()
        {
            if (IsKiesMode() == false)
            {
                throw new DeviceException(DeviceManagementErrorCode.ERR_NO_KIESMODE);
            }
            SetProperties();
            string foreignClassic = GetModelDBProperty("ForeignClassic");
            // Only the exact string "true" selects the classic path; null or any other value gets
            // the full setup.
            if (foreignClassic == null || foreignClassic != "true")
            {
                // SWS 대응으로 인해 Service mode를 제외해 주셔야 합니다
                if (CheckNotSupportServiceMode())
                {
                    throw new DeviceException(DeviceManagementErrorCode.ERR_NO_KIESMODE);
                }
                // ResetVolumeInfo runs last because it rewrites VolumeInfo labels on the
                // already-populated connection list.
                DownloadMMDADeviceProfile();
                UpdatePhoneInfo();
                EnableCallCheck();
                LoadProfiles();
                ResetVolumeInfo();
            }
            else
            {
                UpdatePhoneInfo();
                base.MakeUseableDevice();
            }
        }

        /// <summary>
        /// Applies only when Operator contains "RENLENIX". With no external SD card and at least two
        /// connections, the first connection is relabelled as the SD card and made non-browsable,
        /// and the second becomes internal storage.
        /// </summary>
        private void ResetVolumeInfo()
        {
            if (string.IsNullOrEmpty(Operator)
                || Operator.Contains("RENLENIX") == false)
                return;

            bool hasExternalSDCard = false;

            foreach (IDeviceConnection conn in DeviceConnectionList)
            {
                if (conn.VolumeInfo == VolumeInfo.External_SD_Card)
                {
                    hasExternalSDCard = true;
                    break;
                }
            }

            // Connection 0 must also be labelled internal. For example, [Internal, Internal]
            // becomes [External (not browsable), Internal]. A single connection, or any list that
            // already has an external card, is left unchanged.
            if (hasExternalSDCard == false
                && DeviceConnectionList.Count >= 2
                && DeviceConnectionList[0].VolumeInfo == VolumeInfo.Internal_USB_Storage)
            {
                DeviceConnectionList[0].VolumeInfo = VolumeInfo.External_SD_Card;
                DeviceConnectionList[0].CanBeBrowsed = false;
                DeviceConnectionList[1].VolumeInfo = VolumeInfo.Internal_USB_Storage;
            }
        }

        /// <summary>
        /// The GUID is added to the parent's list before Close, so the device is recorded as in a
        /// call when it disconnects with origin ENABLEDRIVE.
        /// </summary>
        public override void InCommingCall()
        {
            Parent.MMDACallingList.Add(DeviceGUID);
            Close(DisconnectionOrigin.ENABLEDRIVE);
        }

        /// <summary>
        /// This override has an empty body, so ending a call triggers nothing here.
        /// </summary>
        public override void EndCall()
        {
        }

        /// <summary>
        /// Returns the cached connection, or else the first ADB connection, which it then caches.
        /// It returns null if there is none. Callers in this class use the result without a null
        /// check, so an ADB connection must exist before they run.
        /// </summary>
        private IDeviceConnection GetMMDAConnection()
        {
            if (_mmdaconnection != null)
            {
                return _mmdaconnection;
            }
            foreach (IDeviceConnection conn in DeviceConnectionList)
            {
                if (conn.ConnectionMode == ConnectionMode.ADB)
                {
                    _mmdaconnection = conn;
                    return _mmdaconnection;
                }
            }
            return null;
        }

        private void EnableDrive()
        {
            // The ADB drive must be enabled first; each FENLEVEL drive is then enabled in list order,
            // and the first failure throws.
            if (_parent.EnableDrive((uint)GetMMDAConnection().DeviceConnectionID))
            {
                foreach (IDeviceConnection conn in DeviceConnectionList)
                {
                    if (conn.ConnectionMode == ConnectionMode.FENLEVEL)
                    {
                        if (_parent.EnableDrive((uint)conn.DeviceConnectionID))
                        {
                        }
                        else
                        {
                            throw new DeviceException(DeviceManagementErrorCode.ERR_ENABLEDRIVE_FAIL);
                        }
                    }
                }
            }
            else
            {
                throw new DeviceException(DeviceManagementErrorCode.ERR_ENABLEDRIVE_FAIL);
            }
        }

        private void EnableCallCheck()
        {
            // The parent is asked to enable call checking on the ADB connection's ID.
            _parent.EnableCallCheck((uint)GetMMDAConnection().DeviceConnectionID);
        }

        private void UpdatePhoneInfo()
        {
            // The parent refreshes phone info first; PhoneInfo.dat is then parsed from the model's
            // folder in the profile cache under CommonApplicationData.
            _parent.UpdatePhoneInfo((uint)GetMMDAConnection().DeviceConnectionID);

            string srcPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string fileName = srcPath + "\\Quavilor\\DeviceProfile\\Cache\\";
            fileName += ModelName;
            fileName += "\\PhoneInfo.dat";
            _phoneInfoParser.Parse(fileName);
        }

        private void DownloadMMDADeviceProfile()
        {
            _parent.UpdateDeviceProfile((uint)GetMMDAConnection().DeviceConnectionID,
                true, SDP.ToString());
        }

        /// <summary>
        /// Reports unlocked for every lock type, so no privacy-lock step applies to this device.
        /// </summary>
        public override LockInfo CheckPrivacyLock(PrivacyLockType locktype)
        {
            return LockInfo.STATUS_UNLOCK;
        }

        /// <summary>
        /// The password and save flag are ignored, and the result is always RESPONSE_CONNECTED.
        /// </summary>
        public override LockResponseInfo ConfirmPrivacyLock(string password, bool savePassword)
        {
            return LockResponseInfo.RESPONSE_CONNECTED;
        }
    }
}
