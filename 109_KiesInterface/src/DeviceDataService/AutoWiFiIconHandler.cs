/*
 * Callback type that ISystemMetadata's auto Wi-Fi icon enable, disable and status requests all
 * take.
 */
namespace Kies.Interface.DeviceDataService
{
    public delegate void AutoWiFiIconHandler(long response, byte[] body, uint Param, uint actionType);
}
