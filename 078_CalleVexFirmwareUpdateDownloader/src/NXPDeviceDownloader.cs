using CalleVex.FirmwareUpdate.Common;
using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.FirmwareUpdate.Downloader
{
    /// <summary>
    /// The NXP phones go through the same steps as the Android ones; the loader is started for
    /// the NXP platform.
    /// </summary>
    public class NXPDeviceDownloader : AndroidDeviceDownloader
    {
        public NXPDeviceDownloader(UpdateDeviceInfo Info, IDeviceManagement deviceManagement)
            : base(Info, deviceManagement)
        {
        }

        public override void SetEmergencyKeyType()
        {
            emergencyKeyType = EmergencyKeyType.NORMAL;
        }

        protected override void StartBinaryLoaderMgr()
        {
            StartBinaryLoaderMgr("NXP");
        }
    }
}
