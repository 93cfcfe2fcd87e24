/*
 * Supplies the device-specific hooks for DownloaderUtil. It sets the display model name from the
 * device's WPD profile and passes recovery-info reads and writes to the common routines.
 */
using System;
using Microsoft.Win32;
using CalleVex.Common;
using CalleVex.Common.Util;
using CalleVex.FirmwareUpdate.Common;

namespace CalleVex.FirmwareUpdate.Downloader
{
    public class SymbianDownloaderUtil : DownloaderUtil
    {
        #region Protected Members

        /// <summary>
        /// Each WPD connection's model ID overwrites DisplayModelName, so the last such connection
        /// wins, and an empty ID gives "GT-" plus ModelName. Example: ModelName "X100" with no ID
        /// yields "GT-X100". Exceptions are logged and leave whatever name was already set.
        /// </summary>
        protected override void GetDisplayInfo(UpdateDeviceInfo info)
        {
            try
            {
                foreach (CalleVex.Common.Interfaces.DeviceManagement.IDeviceConnection conn in info.Device.DeviceConnectionList)
                {
                    if (conn.ConnectionMode == CalleVex.Common.Interfaces.DeviceManagement.ConnectionMode.WPD)
                    {
                        ProfileAccessor accessor = new ProfileAccessor(conn);

                        CalleVex.Common.Interfaces.DeviceManagement.IDeviceProfile profile = accessor.GetDeviceProfile("Device");


                        String Product_Name = profile.GetPropertyValue((int)CalleVex.Common.Util.WPDDeviceProfileProperty.PTPDP_MODEL_ID);

                        if (Product_Name != null && Product_Name.Length > 0)
                        {
                            info.DisplayModelName = Product_Name;
                        }
                        else
                        {
                            info.DisplayModelName = "GT-" + info.ModelName;
                        }
                    }
                }

                // Fallback for when no WPD connection set a name.
                if (info.DisplayModelName == null || info.DisplayModelName == "")
                {
                    info.DisplayModelName = "GT-" + info.ModelName; ;
                }
            }
            catch (Exception e)
            {
                FirmwareUpdateInfo.WriteTraceNotUseReg(e.Message);
                FirmwareUpdateInfo.WriteTraceNotUseReg(e.StackTrace);
            }
        }

        protected override void ReadRecoveryInfo(RegistryKey regKey, string deviceID, out UpdateDeviceInfo info)
        {
            ReadCommonRecoveryInfo(regKey, deviceID, out info);
        }

        protected override void WriteRecoveryInfo(string deviceID, string downFilePath, bool isFail)
        {
            WriteCommonRecoveryInfo(deviceID, downFilePath, isFail);
        }

        #endregion
    }
}
