/*
 * Formats a message with a timestamp and the calling method, line and source file name, then sends
 * it either to the debugger output or to a file under the startup folder. Debugger output is
 * filtered by a minimum level; file output is not. Every Log overload funnels into the
 * level-and-depth version.
 */
using Kies.Interface.Util;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Kies.Common.Util
{
	public class OBRARENLogger
	{
		/// <summary>
		/// Captured once at type initialization, so later changes to RegistryManager.LogLevel do
		/// not affect filtering.
		/// </summary>
		private static LOG_LEVEL _logLevel = RegistryManager.LogLevel;

		[DllImport("kernel32", EntryPoint = "OutputDebugStringA")]
		public static extern int OutputDebugString(string lpOutputString);

		public static void Log(string logMessage)
		{
			OBRARENLogger.Log(logMessage, LOG_LEVEL.INFO, 2);
		}

		public static void Log(string logMessage, int callDepth)
		{
			OBRARENLogger.Log(logMessage, LOG_LEVEL.INFO, callDepth);
		}

		public static void Log(string logMessage, LOG_LEVEL logLevel)
		{
			OBRARENLogger.Log(logMessage, logLevel, 2);
		}

		/// <summary>
		/// Frame 0 is this method, so the default depth of 2 skips it and the overload, reporting
		/// the overload's caller.
		/// </summary>
		public static void Log(string logMessage, LOG_LEVEL logLevel, int callDepth)
		{
			// A message passes when its level is at or above the configured one, per LOG_LEVEL's
			// numeric order.
			if (OBRARENLogger._logLevel <= logLevel)
			{
				string logLine = null;
				StackTrace stackTrace = new StackTrace(true);
				// GetFrame yields null when the depth exceeds the stack, and the raw message is
				// sent without caller details.
				StackFrame frame = (stackTrace != null ? stackTrace.GetFrame(callDepth) : null);
				try
				{
					if (frame != null)
					{
						string fileName = Path.GetFileName(frame.GetFileName());
						logLine = string.Concat(new object[] { "[KIES] ", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), " ", logMessage, " <----- ", frame.GetMethod().Name, "() Line:", frame.GetFileLineNumber(), " ", fileName });
					}
					else
					{
						logLine = logMessage;
					}
				}
				catch
				{
				}
				// If building the text throws, logLine stays null and null is passed out.
				OBRARENLogger.OutputDebugString(logLine);
			}
		}

		public static void WriteLog(string logMessage, string logFilePath)
		{
			string logstring = null;
			StackTrace stackTrace = new StackTrace(true);
			// Frame 2 here is the caller of whoever called WriteLog.
			StackFrame frame = stackTrace.GetFrame(2);
			string fileName = Path.GetFileName(frame.GetFileName());
			logstring = string.Concat(new object[] { DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), " ", logMessage, " <----- ", frame.GetMethod().Name, "() Line:", frame.GetFileLineNumber(), " ", fileName });
			OBRARENLogger.SetWriteLog(logstring, logFilePath);
		}

		private static void SetWriteLog(string logstring, string logFilePath)
		{
			string logPath = Application.StartupPath + "\\" + logFilePath;
			new FileInfo(logPath);
			try
			{
				// Append creates the file when missing; any failure is swallowed and the entry is
				// dropped.
				FileStream stream = File.Open(logPath, FileMode.Append);
				StreamWriter writer = new StreamWriter(stream);
				writer.WriteLine(logstring);
				writer.Close();
			}
			catch
			{
			}
		}
	}
}
