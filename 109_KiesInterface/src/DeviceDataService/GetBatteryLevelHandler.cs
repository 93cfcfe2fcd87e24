/*
 * Callback type that ISystemMetadata.GetBatteryLevel takes: a response code and the battery level.
 */
namespace Kies.Interface.DeviceDataService
{
    public delegate void GetBatteryLevelHandler(long response, uint batteryLevel);
}
