/*
 * Downloads one file over HTTP into a local path, streaming it in 1024-byte chunks. Progress is
 * raised after every chunk and Complete with the final result. The WinINet connectivity check runs
 * once before the request and again before every read, so a lost connection ends the download as a
 * failure. The size announced by the server can be checked against an expected size, and a run of
 * ten empty reads in a row also ends the download as a failure.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Diagnostics;
using System.Net;
using System.Windows;
using Kies.MainUpdate.Util;

namespace Kies.Updater.Util
{
    /// <summary>
    /// Progress gets the bytes written so far and the server's Content-Length, which is -1 when the
    /// server sends none.
    /// </summary>
    public delegate void downloadProgressEvent(long current, long total);
    public delegate void downloadCompleteEvent(bool result);
	public class HttpClient
    {
        public event downloadProgressEvent Progress;
        public event downloadCompleteEvent Complete;

        [Flags]
        private enum InternetConnectionState : int
        {
            INTERNET_CONNECTION_MODEM = 0x1,
            INTERNET_CONNECTION_LAN = 0x2,
            INTERNET_CONNECTION_PROXY = 0x4,
            INTERNET_RAS_INSTALLED = 0x10,
            INTERNET_CONNECTION_OFFLINE = 0x20,
            INTERNET_CONNECTION_CONFIGURED = 0x40
        }

        [DllImport("WININET", CharSet = CharSet.Auto)]
        private static extern bool InternetGetConnectedState(
        ref InternetConnectionState lpdwFlags,
        int dwReserved);

        /// <summary>
        /// Returns only WinINet's connected/not-connected result; the connection-type flags it
        /// fills in are ignored.
        /// </summary>
        public bool IsNetworkAvailable()
        {
            InternetConnectionState flags = 0;
            return InternetGetConnectedState(ref flags, 0);
        }

	
        private MyLog _log = new MyLog();														 

        private const int BUF_LENGTH = 1024;
        private const int OFFSET = 0;

        /// <summary>
        /// Limit on consecutive zero-byte reads; the counter resets whenever data arrives.
        /// </summary>
        private const int MAX_TRYCOUNT = 10;

        public HttpClient()
        {

        }

        /// <summary>
        /// Returns true only when the whole body was written, and raises Complete with the same
        /// result before returning. A checkFileSize of 0 turns off the size check.
        /// </summary>
        public bool DownloadFile(string serverFilePath
                                    , string localFilePath
                                    , uint checkFileSize
                 )
        {
            _log.WriteLog("serverFilePath = " + serverFilePath);
            _log.WriteLog("saveFilePath = " + localFilePath);

            long totalReceived = 0;
            long length;
            int received = 0;
            FileStream fs = null;
            HttpWebResponse response = null;
            try
            {

                if (false == IsNetworkAvailable())
                {
                    Complete(false);
                    return false;
                }

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(serverFilePath);
                // Timeout bounds getting the response (20 s); ReadWriteTimeout bounds each stream
                // read (30 s).
                request.Timeout = 20000;
                request.ReadWriteTimeout = 30000;
                request.UserAgent = "QUAVILOR_KIES";
                response = (HttpWebResponse)request.GetResponse();
                Stream st = response.GetResponseStream();
                // FileMode.Create makes or empties the target before the size check, so a rejected
                // download still leaves an empty file behind.
                fs = new FileStream(localFilePath, FileMode.Create);

                length = response.ContentLength;
                // The expected size is compared with Content-Length. For example, 5000 against
                // 4096 fails. When the server sends no length (-1) and an expected size is given,
                // the download also fails.
                if (length != checkFileSize && checkFileSize != 0)
                {
                    _log.WriteLog("FileSize error serv_file_size : " + length + " fileSize = " + checkFileSize);
                    if (fs != null)
                        fs.Close();
                    Complete(false);
                    return false;
                }

                int tryCount = 0;

                // Loop example: with Content-Length 2500 the reads return 1024, 1024 and 452, the
                // total reaches 2500, and the loop stops. With length -1 the loop stops at the
                // first read that returns 0.
                byte[] buffer = new byte[BUF_LENGTH];
                do
                {
                    if (false == IsNetworkAvailable())
                    {
                        if (fs != null)
                        {
                            fs.Close();
                        }
                        Complete(false);
                        return false;
                    }

                    received = st.Read(buffer, OFFSET, BUF_LENGTH);

                    if (received > 0)
                    {
                        fs.Write(buffer, OFFSET, received);

                        totalReceived += received;
                        Progress(totalReceived, length);

                        tryCount = 0;
                    }
                    else
                    {
                        // With a known length, a zero read before the total is reached is retried.
                        // The tenth one in a row shows a message box and fails.
                        if (++tryCount >= HttpClient.MAX_TRYCOUNT)
                        {
                            MessageBox.Show("작업진행 횟수를 초과했습니다.");
                            if (fs != null)
                            {
                                fs.Close();
                            }
                            Complete(false);
                            return false;
                        }
                    }
                } while (length < 0 ? received > 0 : totalReceived < length);

                // Setting fs to null after closing means the catch block will not close it a
                // second time.
                fs.Close();
                fs = null;

            }
            catch (Exception e)
            {
                Trace.WriteLine((e.ToString()));
                if (fs != null)
                {
                    fs.Close();
                }
                Complete(false);
                return false;
            }
            finally
            {
                // Runs on every exit, including the early returns, so the response is always
                // released.
                if (response != null)
                {
                    response.Close();
                }
            }

            Complete(true);

            return true;
        }
    }
}
