namespace KiesLogger_CoreLibrary
{
    public delegate void KiesLoggerDebugStringHandler(int pid, string processName, string text);

    /// <summary>
    /// One line of captured debug output, as it is kept in the monitor's list and written to the
    /// log file.
    /// </summary>
    public class DebugInfo
    {
        public string Time;
        public int    Pid;
        public string ProcessName;
        public string DebugMessage;

        public DebugInfo(string time, int pid, string processName, string debugMessage)
        {
            Time         = time;
            Pid          = pid;
            ProcessName  = processName;
            DebugMessage = debugMessage;
        }

        public override string ToString()
        {
            return string.Format("[{0}][{1}:{2}] {3}", Time, Pid, ProcessName, DebugMessage);
        }
    }
}
