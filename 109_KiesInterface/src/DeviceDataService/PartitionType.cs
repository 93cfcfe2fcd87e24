namespace Kies.Interface.DeviceDataService
{
    /// <summary>
    /// Picks which partition's sizes GetAppInstallPartitionMemorySize reports.
    /// </summary>
    public enum PartitionType
    {
        MediaPartition,
        AppInstallPartition,
        // Names that the device data service (024/107) uses.
        RESOURCE = AppInstallPartition,
        NORMAL = MediaPartition,
        // Name that the AStore plug-in (044) uses.
        App = AppInstallPartition,
    }
}
