/*
 * Event type of ICrashBrokerForTarget's progress event, which carries the sender, a file path and
 * a percentage.
 */
namespace Kies.Interface.DeviceDataService
{
    public delegate void CrashDataHandlerMore(object sender, string filePath, double percentage);
}
