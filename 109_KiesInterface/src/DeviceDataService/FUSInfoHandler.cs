/*
 * Callback type that ISystemMetadata.GetFUSInfo takes, handing back the whole answer as one
 * string.
 */
namespace Kies.Interface.DeviceDataService
{
    public delegate void FUSInfoHandler(string response);
}
