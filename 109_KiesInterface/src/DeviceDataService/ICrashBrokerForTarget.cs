/*
 * Crash-log access on the connected device: count, list and fetch logs into a path with a
 * callback. Two events report the finish and progress of the transfer to the PC.
 */
using System.Collections.Generic;
using Kies.Interface.Device;

namespace Kies.Interface.DeviceDataService
{
    public interface ICrashBrokerForTarget
    {
        int GetLogCountFromTarget();
        void GetLogFromTarget(string pathLog, ExecCallback callback);
        void StartCrashBroker();
        void GetCrashLogList(ref List<string> logList);

        event CrashDataHandler OnTransferPC_Finished;
        event CrashDataHandlerMore OnTransferPC_ProgressChanged;
    }
}
