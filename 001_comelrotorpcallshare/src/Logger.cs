/*
 * A static switchable logger that either appends messages to ApiStubLog.txt in the working
 * directory or writes them to the console. StartLog takes effect only while logging is off.
 */
using System;
using System.IO;

namespace com.elrotor.pc.allshare
{
	// stub log class
	class Logger
	{
		private static bool log = false;
		private static LogMethod logM = LogMethod.DEFAULT;

		public static void StartLog(LogMethod logM)
		{
			// A second StartLog while logging is on keeps the first output method; EndLog must run
			// before the method can change.
			if(!Logger.log)
			{
				Logger.log = true;
				Logger.logM = logM;
				
				if(LogMethod.FILE == logM)
				{
					StreamWriter sw1 = File.AppendText(@"ApiStubLog.txt");
					sw1.WriteLine("");
					sw1.Write("=================================== {0}", DateTime.Now);
					sw1.Close();
				}
			}
		}

		public static void EndLog()
		{
			Logger.log = false;
		}
		
		public static void Log(String logMsg)
		{
			if(true == log)
			{
				switch(Logger.logM)
				{
					case LogMethod.FILE:
						{
							// Each message opens and closes the file, so nothing is held open
							// between calls.
							StreamWriter sw1 = File.AppendText(@"ApiStubLog.txt");
							sw1.WriteLine("");
							sw1.Write(logMsg);
							sw1.Close();
							break;
						}
					case LogMethod.DEFAULT:
					case LogMethod.CONSOLE:
						{
							Console.WriteLine("");
							Console.Write(logMsg);
							break;
						}
				}
			}
		}
	}
}
