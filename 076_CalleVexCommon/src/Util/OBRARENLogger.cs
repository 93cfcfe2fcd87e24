/*
 * Writes log lines to the Windows debug output, filtered by a level read from the registry. Each
 * line gets a tag, a timestamp, the message, and the method name, line number and file of a chosen
 * stack frame.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;

namespace CalleVex.Common.Util
{
    public class OBRARENLogger
    {
        [DllImport("kernel32", EntryPoint = "OutputDebugStringA")]
        public static extern int OutputDebugString(string lpOutputString);

        /// <summary>
        /// Read once when the type is first used, so later registry changes take effect only in a
        /// new process.
        /// </summary>
        private static LOG_LEVEL _logLevel = RegistryManager.GetLogLevel();

        /// <summary>
        /// log
        /// </summary>
        /// <param name="logMessage"></param>
        public static void Log(String logMessage)
        {
            // Depth 2 skips this overload and the four-argument Log: frame 0 is the four-argument
            // Log, frame 1 is this overload, and frame 2 is its caller.
            Log(logMessage, LOG_LEVEL.INFO, 2);
        }

        public static void Log(String logMessage, int callDepth)
        {
            Log(logMessage, LOG_LEVEL.INFO, callDepth);
        }
        
        public static void Log(String logMessage, LOG_LEVEL logLevel)
        {
            Log(logMessage, logLevel, 2);
        }

        public static void Log(String logMessage, LOG_LEVEL logLevel, int callDepth)
        {
            // A message is written only when the configured level compares less than or equal to
            // its own level.
            if (_logLevel <= logLevel)
            {
                string logmassageLine = null;

                // True requests file and line data, which needs debug symbols; without them the
                // file name is null and the line is 0.
                System.Diagnostics.StackTrace tempStackTrace
                    = new System.Diagnostics.StackTrace(true);

                System.Diagnostics.StackFrame sFrame = tempStackTrace.GetFrame(callDepth);

                string FileName = System.IO.Path.GetFileName(sFrame.GetFileName());

                try
                {
                    logmassageLine = "[KIES]" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " "
                            + logMessage + " <----- "
                            + sFrame.GetMethod().Name + "() Line:" + sFrame.GetFileLineNumber() + " " + FileName;
                }
                catch
                {

                }
                // If formatting failed, the line is still null here and null is what gets sent.
                OutputDebugString(logmassageLine);
            }
        }
    }
}
