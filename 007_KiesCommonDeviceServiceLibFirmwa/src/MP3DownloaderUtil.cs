using Microsoft.Win32;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.Common;
using Kies.Locale.Resources;

namespace Kies.Common.DeviceServiceLib.FirmwareUpdate.Downloader
{
    // Do not rename this class. It should be named based on Device Name registered in CML
    public class MP3DownloaderUtil : DownloaderUtil
    {
        /// <summary>
        /// Only the model name is shown; no version formatting is done for this device type.
        /// </summary>
        protected override void GetDisplayInfo(UpdateDeviceInfo info)
        {
            info.DisplayModelName = info.ModelName;
        }

        protected override void ReadRecoveryInfo(RegistryKey regKey, string deviceID, out UpdateDeviceInfo info)
        {
            // No recovery record is kept for this device type, so callers always get null.
            info = null;
        }

        protected override void WriteRecoveryInfo(string deviceID, string downFilePath, bool isFail)
        {
        }
    }
}
