/*
 * Counts the crash logs kept on the PC, and starts or stops sending them to a server.
 */
namespace Kies.Interface.DeviceDataService
{
    public interface ICrashBrokerForServer
    {
        int GetLogCountFromPC();
        void SendLogToServer();
        void StopSendLogToServer();
    }
}
