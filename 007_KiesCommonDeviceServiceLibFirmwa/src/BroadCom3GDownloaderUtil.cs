/*
 * Fills in the device-specific hooks of the downloader utility. The display model name is the
 * plain model name, and recovery info is read and written only through the shared common routines.
 */
using Microsoft.Win32;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.Common;

namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.Downloader
{
    public class BroadCom3GDownloaderUtil : DownloaderUtil
    {
        protected override void GetDisplayInfo(UpdateDeviceInfo info)
        {
            info.DisplayModelName = info.ModelName;
        }

        protected override void ReadRecoveryInfo(RegistryKey regKey, string deviceID, out UpdateDeviceInfo info)
        {
            this.ReadCommonRecoveryInfo(regKey, deviceID, out info);
        }

        protected override void WriteRecoveryInfo(string deviceID, string downFilePath, bool isFail)
        {
            this.WriteCommonRecoveryInfo(deviceID, downFilePath, isFail);
        }
    }
}
