/*
 * Appends timestamped lines to a log file whose path is fixed at construction. Each WriteLog call
 * opens the file, writes one line and closes it again, so no handle stays open between calls. Any
 * failure to open or write is swallowed, so logging never throws to the caller.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Permissions;
using System.Security.Principal;

namespace CalleVex.Update.Util
{
    public class MyLog
    {

        //##################################################################
        //構成パラメータ
        private string                  _logFile            = "";





        private static FileStream       _gFS                = null;
        //##################################################################
        //コンストラクタ
        public MyLog( string strLogFilePath )
        {
            _logFile    = strLogFilePath;
        }

        //##################################################################
        //ログ出力
        public void WriteLog( string log )
        {

            //=========
            //変数定義
            string month   = null;
            string date    = null;
            string min     = null;
            string sec     = null;

            string writeLog    = "";
            //=========

            // 日時を取得する
            DateTime d = System.DateTime.Now;

            month = string.Format( "{0:00}", d.Month );
            date  = string.Format( "{0:00}", d.Day );
            min   = string.Format( "{0:00}", d.Minute );
            sec   = string.Format( "{0:00}", d.Second );

            // Month, day, minute and second are padded to two digits but the hour is not: 9:05:07
            // on 3 March gives "[03.03 9:05:07] msg".
            writeLog = "[" + month + "." + date + " " + d.Hour + ":" + min + ":" + sec + "] " + log;

            try
            {
                // Append creates a missing file and writes at its end, and ReadWrite sharing lets
                // other writers keep the file open at the same time.
                using (Stream stream = new FileStream( _logFile, FileMode.Append, FileAccess.Write, FileShare.ReadWrite ))
                {
                    using (StreamWriter streamWriter = new StreamWriter( stream ))
                    {
                        streamWriter.WriteLine( writeLog );
                    }
                }
            }
            catch
            {



            }

        }

    }//END Class

}//END Namespace
