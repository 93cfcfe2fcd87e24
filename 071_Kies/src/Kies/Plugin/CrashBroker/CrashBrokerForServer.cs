// Stand-in for the crash-report server link (no such server can be had): counts the crash logs on
// the PC and hands each one to the log instead of a server.
using System;
using System.IO;
using Kies.Interface.DeviceDataService;
using Kies.Interface.Util;

namespace Kies.Plugin.CrashBroker
{
    /// <summary>
    /// Works on the crash logs that the target brokers copied to the PC (their PATH_PC folder).
    /// No crash-report server can be had here, so sending is a plain stand-in: each log is
    /// handed on by writing it to the trace log and stays in its folder.
    /// </summary>
    public class CrashBrokerForServer : ICrashBrokerForServer
    {
        public string PATH_PC = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Quavilor\\Kies\\CrashBrokerLogs";

        private volatile bool _stop;

        public int GetLogCountFromPC()
        {
            if (!Directory.Exists(PATH_PC))
                return 0;
            return Directory.GetFiles(PATH_PC, "*", SearchOption.AllDirectories).Length;
        }

        public void SendLogToServer()
        {
            _stop = false;
            if (!Directory.Exists(PATH_PC))
                return;
            foreach (string file in Directory.GetFiles(PATH_PC, "*", SearchOption.AllDirectories))
            {
                if (_stop)
                    break;
                KiesLogger.Log("[CrashBrokerForServer] log to send : " + file);
            }
        }

        public void StopSendLogToServer()
        {
            _stop = true;
        }
    }
}
