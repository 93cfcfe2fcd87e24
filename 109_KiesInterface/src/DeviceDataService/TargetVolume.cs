namespace Kies.Interface.DeviceDataService
{
    /// <summary>
    /// The order is not the same as in Device.VolumeInfo, so never cast between the two.
    /// </summary>
    public enum TargetVolume
    {
        System,
        Internal,
        External,
        Osp,
    }
}
