/*
 * Handles a device on a WinMo PC link. It adds one child connection for each storage beyond the
 * first before running the base setup, and always reports its privacy lock as unlocked.
 */
using Kies.Common.DeviceServiceLib.DeviceManagement.CoreWraper;
using Kies.Interface.Device;

namespace Kies.Common.DeviceServiceLib.DeviceManagement
{
    internal class WindowMobileDevice : Device
    {
        int _deviceID;

        public WindowMobileDevice(int deviceID) :
            base(deviceID)
        {
            _deviceID = deviceID; 
            _pcLinkConnectionMode = ConnectionMode.WinMo;
        }

        private int GetDriveCount()
        {
            int driveCount = 0;

            string tmp = GetDBProperty("StorageCount");
            if (tmp != null)
            {
                driveCount = int.Parse(tmp);
            }
            return driveCount;
        }

        public override void MakeUseableDevice()
        {
            // The loop starts at 1, so a StorageCount of 3 adds two child connections. A missing
            // count gives 0 and adds none. The count is re-read on every pass.
            for (int i = 1; i < GetDriveCount(); i++)
            {
                AddChildConnection(_deviceID);
            }

            base.MakeUseableDevice();
        }

        /// <summary>
        /// Every lock type is reported as unlocked.
        /// </summary>
        public override LockInfo CheckPrivacyLock(PrivacyLockType locktype)
        {
            return LockInfo.STATUS_UNLOCK;
        }

    }
}
