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
        // Names that the device data service (024/107) uses.
        TARGET_INTERNAL = Internal,
        TARGET_EXTERNAL = External,
        TARGET_SYSTEM = System,
        TARGET_OSP = Osp,
        // Name that the AStore plug-in (044) uses.
        OSP = Osp,
    }
}
