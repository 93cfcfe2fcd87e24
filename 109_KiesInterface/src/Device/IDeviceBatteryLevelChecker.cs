/*
 * Registers battery-level listeners, each with an interval and a device host, and starts or stops
 * the check timer.
 */
using Kies.Interface.Framework;

namespace Kies.Interface.Device
{
    public interface IDeviceBatteryLevelChecker
    {
        void AddBatteryLevelListener(IDeviceBatteryLevelListener batteryLevelListener, long interval, IDeviceHost deviceHost);
        void RemoveBatteryLevelListener(IDeviceBatteryLevelListener batteryLevelListener);
        void SetBatterCheckTimer(bool isStart);
    }
}
