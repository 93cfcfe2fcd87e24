namespace Kies.Interface.DeviceDataService
{
    /// <summary>
    /// Picks which partition's sizes GetAppInstallPartitionMemorySize reports.
    /// </summary>
    public enum PartitionType
    {
        MediaPartition,
        AppInstallPartition
    }
}
