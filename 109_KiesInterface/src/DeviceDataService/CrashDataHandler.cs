/*
 * Event type of ICrashBrokerForTarget's transfer-finished event, which carries only the sender.
 */
namespace Kies.Interface.DeviceDataService
{
    public delegate void CrashDataHandler(object sender);
}
