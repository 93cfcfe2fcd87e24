namespace CalleVex.Common.Interfaces.DeviceDataService
{
    /// <summary>
    /// The PIMS capabilities of a device (field support and limits), as a device or local service
    /// hands them out through IService.PIMSProfile.
    /// </summary>
    public interface IPimsProfile
    {
    }
}
