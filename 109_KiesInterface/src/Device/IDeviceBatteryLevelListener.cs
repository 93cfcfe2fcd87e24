/*
 * Callback that receives a device's battery level as an unsigned integer.
 */
namespace Kies.Interface.Device
{
    public interface IDeviceBatteryLevelListener
    {
        void UpdateBatteryLevel(uint batteryLevel);
    }
}
