// Stand-in for DbMon.NET, the outside library that reads the Windows system-wide debug output
// (OutputDebugString). That channel does not exist off Windows: this replacement hands on the
// trace output of the running process (System.Diagnostics.Trace) instead.
using System;
using System.Diagnostics;

namespace DbMon.NET
{
    public delegate void OnOutputDebugStringHandler(int pid, string text);

    public static class DebugMonitor
    {
        private static MonitorListener listener;

        public static event OnOutputDebugStringHandler OnOutputDebugString;

        public static void Start()
        {
            lock (typeof(DebugMonitor))
            {
                if (listener != null)
                    throw new ApplicationException("This DebugMonitor is already started.");

                listener = new MonitorListener();
                Trace.Listeners.Add(listener);
            }
        }

        public static void Stop()
        {
            lock (typeof(DebugMonitor))
            {
                if (listener == null)
                    throw new ApplicationException("This DebugMonitor is not running.");

                Trace.Listeners.Remove(listener);
                listener = null;
            }
        }

        private class MonitorListener : TraceListener
        {
            private readonly int pid = Process.GetCurrentProcess().Id;

            public override void Write(string message)
            {
                OnOutputDebugStringHandler handler = OnOutputDebugString;
                if (handler != null)
                    handler(pid, message);
            }

            public override void WriteLine(string message)
            {
                Write(message + "\n");
            }
        }
    }
}
