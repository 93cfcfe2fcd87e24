using System.Diagnostics;
using Microsoft.Win32;

namespace FirmwareUpdate.Agent.Common
{
    /// <summary>
    /// Trace output of the update agent tools.
    /// </summary>
    public static class FUSDebug
    {
        public static void WriteTrace(string trace)
        {
            WriteTrace(trace, true);
        }

        /// <summary>
        /// With useRegistry the line is written only when the debug level
        /// (HKEY_CURRENT_USER\Software\Quavilor\Kies\Debug, Level) is 3; without, always.
        /// </summary>
        public static void WriteTrace(string trace, bool useRegistry)
        {
            if (useRegistry)
            {
                object level = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Quavilor\Kies\Debug", "Level", 0);
                if (level == null || level.ToString() != "3")
                    return;
            }
            Trace.WriteLine("[FirmwareUpdate] : " + trace);
        }
    }
}
