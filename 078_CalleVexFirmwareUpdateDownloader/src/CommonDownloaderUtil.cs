using Microsoft.Win32;
using CalleVex.FirmwareUpdate.Common;

namespace CalleVex.FirmwareUpdate.Downloader
{
    /// <summary>
    /// The platforms that need no steps of their own: recovery info uses the shared read and
    /// write, the version text is the one UpdateDeviceInfo and the server give, and the display
    /// name is the model name.
    /// </summary>
    public class CommonDownloaderUtil : DownloaderUtil
    {
        protected override void GetDisplayInfo(UpdateDeviceInfo info)
        {
            if (string.IsNullOrEmpty(info.DisplayModelName))
                info.DisplayModelName = info.ModelName;
        }

        protected override void ReadRecoveryInfo(RegistryKey regKey, string deviceID, out UpdateDeviceInfo info)
        {
            ReadCommonRecoveryInfo(regKey, deviceID, out info);
        }

        protected override void WriteRecoveryInfo(string deviceID, string downFilePath, bool isFail)
        {
            WriteCommonRecoveryInfo(deviceID, downFilePath, isFail);
        }
    }

    public class WMDownloaderUtil : CommonDownloaderUtil { }

    public class BroadCom3GDownloaderUtil : CommonDownloaderUtil { }

    public class AndroidDownloaderUtil : CommonDownloaderUtil { }

    public class NXPDownloaderUtil : CommonDownloaderUtil { }
}
