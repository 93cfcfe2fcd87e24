/*
 * Downloads one HTTP file per call, in two variants that share one loop: one passes each chunk to
 * AdminCmdAgent.FileWrite, the other writes it with a FileStream. Each call checks connectivity
 * through WinINet, sends a GET, then reads 1024-byte chunks until the received count equals the
 * response Content-Length. Before each read it re-checks the static stop flag and connectivity,
 * and after each chunk it raises fileDownloadEvent. A stop request, lost connection or exception
 * ends in a false return, and a response once obtained is closed in finally.
 */
using System;
using System.Net;
using System.IO;
using System.Runtime.InteropServices;
using System.Diagnostics;

using CmdAgentLib;

namespace Kies.MainUpdate.Util
{
    class HttpClient
    {
        /// <summary>
        /// Limit on consecutive zero-byte reads; any read that returns data resets the counter, so
        /// nine empty reads, one data read and nine more empty reads do not fail.
        /// </summary>
        private static int TRYCOUNT = 10;

        /// <summary>
        /// Raised once per chunk with that chunk's byte count, not a running total, so a subscriber
        /// must add the values up itself: for a 2500-byte file it receives 1024, 1024 and 452.
        /// Handlers run synchronously on the downloading thread.
        /// </summary>
        public event FileDownloadEventHandler fileDownloadEvent = null;

        /// <summary>
        /// Describes the status of the Internet connection on the local system.
        /// </summary>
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
        private static extern bool InternetGetConnectedState(ref InternetConnectionState lpdwFlags, int dwReserved);

        /// <summary>
        /// Returns only the boolean result of InternetGetConnectedState; the connection-type flags
        /// it writes back are discarded.
        /// </summary>
        public bool IsNetworkAvailable()
        {
            InternetConnectionState flags = 0;
            return InternetGetConnectedState(ref flags, 0);
        }

        private MyLog _log = new MyLog();
        public HttpClient() { }

        /// <summary>
        /// Static, so it is shared by every HttpClient: setting IsThreadStop on any instance stops
        /// all running downloads at their next chunk. Nothing in this class sets it back to false,
        /// so once it is set, later downloads return false on their first loop pass.
        /// </summary>
        private static bool _IsThreadStop = false;
        public bool IsThreadStop
        {
            set { _IsThreadStop = value; }
        }
        /// <summary>
        /// HTTP 파일다운로드 (Uac관련 폴더 하위 " C:\\Program Files \\Common Files", "C:\\Program Files", "%USERPROFILE%\\AppData\\Local", "C:\\Windows", "C:\\WINDOWS"; 다운로드 가능)
        /// </summary>
        public bool DownloadOneFile(string serverFilePath, string saveFilePath)
        {
            // Returns true only when exactly Content-Length bytes were read and passed to
            // FileWrite and the finishing FileWrite call returned normally; every other outcome is
            // traced and returns false.
            _log.WriteLog("serverFilePath = " + serverFilePath);
            _log.WriteLog("saveFilePath = " + saveFilePath);
            long totalDownloadSize = 0, downloadSize = 0, downTotalSpeed = 0;
            int iCount, tryCount = 0;
            uint fileVirtualKey = 0;
            try
            {
                // The throw only routes the offline case into the catch below, which traces it and
                // returns false before any request is made.
                if (!this.IsNetworkAvailable())
                {
                    throw new NotImplementedException("DownloadOneFile : IsNetworkAvailable() return false");
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                return false;
            }

            HttpWebRequest HttpWebReq;
            HttpWebResponse HttpWebRes = null;
            Stream HttpWebStream;
            // fileVirtualKey starts at 0 and is passed by ref to every FileWrite; the finishing
            // call with an empty path, null buffer and zero length is issued on stop or failure
            // only when the key is above zero.
            AdminCmdAgent adminCmdAgent = new AdminCmdAgent();

            string fileName = System.IO.Path.GetFileName(saveFilePath);

            try
            {
                HttpWebReq = (HttpWebRequest)WebRequest.Create(serverFilePath);
                // Timeout limits the wait for GetResponse to 20 s and ReadWriteTimeout limits each
                // stream Read to 30 s; exceeding either throws into the catch, which returns
                // false.
                HttpWebReq.Timeout = 20000;
                HttpWebReq.ReadWriteTimeout = 30000;
                HttpWebReq.UserAgent = "QUAVILOR_KIES";
                HttpWebRes = (HttpWebResponse)HttpWebReq.GetResponse();
                HttpWebStream = HttpWebRes.GetResponseStream();

                long timer = System.DateTime.Now.Ticks * 100 / 1000000000;

                long totalFileSize = HttpWebRes.ContentLength;

                // ContentLength is -1 when the server sends no length and 0 for an empty body;
                // both are refused because the loop can end only when the received count equals
                // this value.
                if (totalFileSize <= 0)
                {
                    return false;
                }

                totalDownloadSize = 0;

                do
                {
                    // 강제 중지명령 
                    if (_IsThreadStop)
                    {
                        try
                        {
                            // On a stop request the pending write is finished the same way as on
                            // completion; a failure during that call is only traced, and false is
                            // returned either way.
                            if (fileVirtualKey > 0)
                            {
                                adminCmdAgent.FileWrite(ref fileVirtualKey, "", null, 0);
                            }

                        }
                        catch (Exception e)
                        {
                            Trace.WriteLine(e.Message);
                        }
                        return false;
                    }

                    if (!this.IsNetworkAvailable())
                    {
                        throw new NotImplementedException("DownloadOneFile : IsNetworkAvailable() in loop return false");
                    }

                    iCount = 0;
                    byte[] rBytes = new byte[1024];

                    // Read may return fewer than 1024 bytes, and only iCount bytes are forwarded,
                    // so the last chunk of a 2500-byte file writes 452 bytes.
                    iCount = HttpWebStream.Read(rBytes, 0, 1024);
                    if (iCount > 0)
                    {
                        adminCmdAgent.FileWrite(ref fileVirtualKey, saveFilePath, rBytes, (uint)iCount);

                        // Download Total Size
                        downloadSize += iCount;
                        downTotalSpeed += iCount;

                        // Download Speed
                        long timer2 = System.DateTime.Now.Ticks * 100 / 1000000000;
                        long timer3 = timer2 - timer;		//얼마나 지났나요?

                        if (timer3 > 0)		//1초 지났니
                        {
                            timer = System.DateTime.Now.Ticks * 100 / 1000000000;
                        }

                        // This count drives the loop condition: with Content-Length 2500 it goes
                        // 1024, 2048, 2500, and the loop stops after the third chunk.
                        totalDownloadSize += iCount;

                        // Status bar update
                        if (fileDownloadEvent != null)
                        {
                            fileDownloadEvent(iCount, fileName);
                        }

                        tryCount = 0; // reset
                    }
                    else
                    {
                        // A zero-byte read is counted rather than treated as end of stream; the
                        // tenth consecutive one throws into the catch.
                        if (++tryCount >= TRYCOUNT)
                        {
                            throw new Exception("DownloadOneFile() failed.. (Read size = 0 ten times)");
                        }
                    }
                } while (totalFileSize != totalDownloadSize);

                if (totalFileSize > totalDownloadSize)
                {
                    return false;
                }

                // 마지막 write 명령 내림 
                adminCmdAgent.FileWrite(ref fileVirtualKey, "", null, 0);
                // Clearing the key after the finishing call means no second finishing call is made
                // for this file.
                fileVirtualKey = 0;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);

                // The finishing call is made only if a key was obtained, so a failure before the
                // first chunk makes no agent call; an exception thrown by this call itself leaves
                // the method after finally runs.
                if (fileVirtualKey > 0)
                {
                    adminCmdAgent.FileWrite(ref fileVirtualKey, "", null, 0);
                }
                return false;
            }
            finally
            {
                // Runs on every exit from the try, including the early returns for a rejected
                // Content-Length or a stop request, so the response is released on each of them.
                if (HttpWebRes != null)
                {
                    HttpWebRes.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// Runs the same loop as DownloadOneFile but writes the chunks itself through a FileStream,
        /// so the running process needs write access to saveFilePath.
        /// </summary>
        public bool DownloadOneFileNonUac(string serverFilePath, string saveFilePath)
        {
            _log.WriteLog("serverFilePath = " + serverFilePath);
            _log.WriteLog("saveFilePath = " + saveFilePath);
            long totalDownloadSize = 0, downloadSize = 0, downTotalSpeed = 0;
            int iCount, tryCount = 0;
            try
            {
                if (!this.IsNetworkAvailable())
                {
                    throw new NotImplementedException("DownloadOneFileNonUac : IsNetworkAvailable() return false");
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                return false;
            }

            HttpWebRequest HttpWebReq;
            HttpWebResponse HttpWebRes = null;
            Stream HttpWebStream;
            FileStream writeStream = null;

            string fileName = System.IO.Path.GetFileName(saveFilePath);

            try
            {
                HttpWebReq = (HttpWebRequest)WebRequest.Create(serverFilePath);
                HttpWebReq.Timeout = 20000;
                HttpWebReq.ReadWriteTimeout = 30000;
                HttpWebReq.UserAgent = "QUAVILOR_KIES";
                HttpWebRes = (HttpWebResponse)HttpWebReq.GetResponse();
                HttpWebStream = HttpWebRes.GetResponseStream();

                // The file is opened only after GetResponse succeeds. FileMode.Create then
                // truncates or creates it, so a later stop or failure leaves a partial file in
                // place of the earlier contents.
                writeStream = new FileStream(saveFilePath, FileMode.Create);

                long timer = System.DateTime.Now.Ticks * 100 / 1000000000;

                long totalFileSize = HttpWebRes.ContentLength;
                totalDownloadSize = 0;

                do
                {
                    // 강제 중지명령 
                    if (_IsThreadStop)
                    {
                        try
                        {
                            // On a stop request the file is closed with the bytes written so far
                            // kept, and false is returned.
                            if (writeStream != null)
                            {
                                writeStream.Close();
                            }
                        }
                        catch (Exception e)
                        {
                            Trace.WriteLine(e.Message);
                        }
                        return false;
                    }

                    if (!this.IsNetworkAvailable())
                    {
                        throw new NotImplementedException("DownloadOneFileNonUac : IsNetworkAvailable() in loop return false");
                    }

                    iCount = 0;
                    byte[] rBytes = new byte[1024];

                    iCount = HttpWebStream.Read(rBytes, 0, 1024);
                    if (iCount > 0)
                    {
                        // Writing only iCount bytes keeps the unfilled tail of the 1024-byte
                        // buffer out of the file on a short read.
                        writeStream.Write(rBytes, 0, iCount);

                        // Download Total Size
                        downloadSize += iCount;
                        downTotalSpeed += iCount;

                        // Download Speed
                        long timer2 = System.DateTime.Now.Ticks * 100 / 1000000000;
                        long timer3 = timer2 - timer;		//얼마나 지났나요?

                        if (timer3 > 0)		//1초 지났니
                        {
                            timer = System.DateTime.Now.Ticks * 100 / 1000000000;
                        }

                        totalDownloadSize += iCount;

                        // Status bar update
                        if (fileDownloadEvent != null)
                        {
                            fileDownloadEvent(iCount, fileName);
                        }

                        tryCount = 0; // reset
                    }
                    else
                    {
                        if (++tryCount >= TRYCOUNT)
                        {
                            throw new Exception("DownloadOneFile() failed.. (Read size = 0 ten times)");
                        }
                    }
                } while (totalFileSize != totalDownloadSize);

                // Nulling the reference after closing keeps the catch from closing the stream a
                // second time.
                writeStream.Close();
                writeStream = null;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);

                if (writeStream != null)
                {
                    writeStream.Close();
                }
                return false;
            }
            finally
            {
                if (HttpWebRes != null)
                {
                    HttpWebRes.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// Sends a separate GET just to read Content-Length, which is -1 when the server gives no
        /// length; a request failure propagates to the caller as an exception.
        /// </summary>
        private long GetURLSize(string serverFilePath)
        {
            HttpWebRequest HttpWebReq;
            HttpWebResponse HttpWebRes;

            HttpWebReq = (HttpWebRequest)WebRequest.Create(serverFilePath);
            HttpWebRes = (HttpWebResponse)HttpWebReq.GetResponse();

            return HttpWebRes.ContentLength;
        }
    }
}
