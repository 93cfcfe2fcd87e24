/*
 * Holds one exception and, on DoLog, writes its full ToString text to the console but only its
 * Message to the trace listeners.
 */
using System;
using System.Diagnostics;

namespace CalleVex.MainStage.DiskBrowser
{
    /// <summary>
    /// 예외 정보 로깅
    /// </summary>
    class ExceptionLogger
    {
         Exception _ex;
         public ExceptionLogger(Exception ex)
        {
            _ex = ex;
        }
        public void DoLog()
        {            
            Console.WriteLine(_ex.ToString());
            Trace.Write(_ex.Message);
        }
    }
}
