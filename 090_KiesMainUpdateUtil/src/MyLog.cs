/*
 * Writes a message to Trace, prefixed with the name of the method that called WriteLog, taken from
 * frame 1 of the current thread's stack trace.
 */
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace Kies.MainUpdate.Util
{
    public class MyLog
    {
        public void WriteLog(string log)
        {
            var st = new StackTrace(Thread.CurrentThread, true);
            var sf = st.GetFrame(1);
            var cbMethod = sf.GetMethod();
            log = "[" + cbMethod.Name + "] " + log;
            Trace.WriteLine(log);
        }
    }
}
