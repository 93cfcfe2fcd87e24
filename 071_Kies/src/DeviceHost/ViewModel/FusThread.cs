/*
 * Creates threads and records each one in a static list so that AbortAll can abort them all
 * together.
 */
using System.Collections.Generic;
using System.Threading;

namespace DeviceHost.ViewModel
{
    public static class FusThread
    {
        static List<Thread> listThread = new List<Thread>();
        public static Thread Create(ParameterizedThreadStart start, string name)
        {
            // The thread is returned unstarted, so the caller must call Start itself.
            Thread thread = new Thread(start);
            listThread.Add(thread);
            return thread;
        }

        public static void AbortAll()
        {
            foreach (var thread in listThread)
                thread.Abort();
        }
    }
}
