/*
 * Writes log lines to the Windows debugger output through OutputDebugStringA. Lines are filtered
 * by a process-wide threshold that starts at WARN and is changed by InitLogLevel. The short Log
 * overloads supply INFO and a frame depth of 2, then forward to the full overload, which builds
 * the line.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Kies.Interface.Util
{
    public class KiesLogger
    {
        private static LOG_LEVEL _logLevel = LOG_LEVEL.WARN;

        [DllImport("kernel32", EntryPoint = "OutputDebugStringA")]
        public static extern int OutputDebugString(string lpOutputString);

        public static void InitLogLevel(LOG_LEVEL logLevel)
        {
            _logLevel = logLevel;

        }


        public static void Log(string logMessage)
        {
            Log(logMessage, LOG_LEVEL.INFO, 2);
        }

        public static void Log(string logMessage,int callDepth)
        {
            Log(logMessage, LOG_LEVEL.INFO, callDepth);
        }

        public static void Log(string logMessage, LOG_LEVEL logLevel)
        {
            Log(logMessage, logLevel, 2);
        }

        /// <summary>
        /// A message is written when the threshold is at or below its level in LOG_LEVEL order.
        /// callDepth indexes the stack trace taken here, where frame 0 is this method. The default
        /// of 2 therefore names whoever called a short overload, and a direct call should pass 1.
        /// The line holds a timestamp, the message, the method name, its line number and its file
        /// name.
        /// </summary>
        public static void Log(string logMessage, LOG_LEVEL logLevel, int callDepth)
        {
            if (_logLevel <= logLevel)
            {
                string debugMsg = null;
                System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
                System.Diagnostics.StackFrame sf = st.GetFrame(callDepth);
                String fileName = Path.GetFileName(sf.GetFileName());

                try
                {
                    debugMsg = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + logMessage + " <----- " + sf.GetMethod().Name + "() Line:" + sf.GetFileLineNumber() + " " + fileName;
                }
                catch { }
                OutputDebugString(debugMsg);
            }

        }



    }
}
