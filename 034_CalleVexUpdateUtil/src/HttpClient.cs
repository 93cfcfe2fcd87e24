/*
 * Downloads one file over HTTP to a local path and reports each chunk written through an event.
 * Writes go either through an AdminCmdAgent's FileWrite or through a FileStream this process
 * opens. Both download methods follow the same path: check connectivity with WinINet, send a
 * request with 15-second timeouts, then read 1024-byte chunks until the stream ends, rechecking
 * connectivity and a shared stop flag before each read. Every exception is swallowed, so callers
 * only get a bool: true when the stream was read to its end, false on stop, lost connection or any
 * error.
 */
using System;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;

namespace CalleVex.Update.Util
{
    internal class HttpClient
    {
        /// <summary>
        /// Raised once per chunk with that chunk's byte count, not a running total, plus the file
        /// name without its directory; subscribers must add the counts up themselves.
        /// </summary>
        public event FileDownloadEventHandler fileDownloadEvent;
        public HttpClient()
        {
        }

        /// <summary>
        /// Static, so setting IsThreadStop on any instance stops downloads running in every
        /// instance; the shown code never sets it back to false, so later downloads return false at
        /// their first read.
        /// </summary>
        private static bool _IsThreadStop = false;
        public bool IsThreadStop { set { _IsThreadStop = value; } }

        [DllImport("WININET", CharSet = CharSet.Auto)]
        private static extern bool InternetGetConnectedState(ref InternetConnectionState lpdwFlags, int dwReserved);

        [Flags]
        enum InternetConnectionState : int
        {
            INTERNET_CONNECTION_MODEM = 0x1,
            INTERNET_CONNECTION_LAN = 0x2,
            INTERNET_CONNECTION_PROXY = 0x4,
            INTERNET_RAS_INSTALLED = 0x10,
            INTERNET_CONNECTION_OFFLINE = 0x20,
            INTERNET_CONNECTION_CONFIGURED = 0x40,
        }

        /// <summary>
        /// Returns only the WinINet call's bool result; the connection-type flags it fills in are
        /// discarded.
        /// </summary>
        public bool IsNetworkAvailable()
        {
            InternetConnectionState state = 0;
            return InternetGetConnectedState(ref state, 0);

        }


        /// <summary>
        /// The file is never opened here: the agent receives the save path and the handle on every
        /// write, with the handle passed by ref so the agent can set it.
        /// </summary>
        public bool DownloadOneFile(string serverFilePath, string saveFilePath)
        {

            long nStart = 0, nEnd = 0, contentLength, nStartRecord, nMaxBytesSend, nStartTicks, nCurrTicks, nBytesSent, nFileSize, nFileNCurrTicks, nTicksCount;
            string displayFileName = Path.GetFileName(saveFilePath);
            byte[] bBuffer = new byte[1024];
            int bytesRead = 0;
            // Zero means no write has gone through the agent yet, and it is the test for whether
            // the closing call is needed on stop or error.
            uint hndDstFile = 0;

            CmdAgentLib.AdminCmdAgent cmd = new CmdAgentLib.AdminCmdAgent();
            HttpWebResponse response = null;



            try
            {

                // This WebException is caught by the method's own catch, so a missing connection
                // yields false rather than an exception.
                if (IsNetworkAvailable() == false)
                    throw new WebException("Network is not available.");

                HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(serverFilePath);
                // Timeout bounds getting the response and ReadWriteTimeout bounds each later Read,
                // both in milliseconds.
                req.Timeout = 15000;
                req.ReadWriteTimeout = 15000;
                req.UserAgent = "QUAVILOR_KIES";
                response = (HttpWebResponse)req.GetResponse();
                Stream fileStream = response.GetResponseStream();

                nStartTicks = System.DateTime.Now.Ticks * 100 / 1000000000;
                nFileSize = response.ContentLength;
                nBytesSent = 0;


                // Ends only when Read returns 0, on stop, or through an exception.
                while (true)
                {
                    // Returning here still runs the finally block, so the response is closed on a
                    // stop too.
                    if (_IsThreadStop)
                    {
                        try
                        {
                            // A write with an empty path, null buffer and zero length is the same
                            // call used after the final chunk to end the agent's writing.
                            if (hndDstFile != 0)
                                cmd.FileWrite(ref hndDstFile, "", null, 0);

                        }
                        catch (Exception ignored) { };
                        return false;
                    }

                    if (IsNetworkAvailable() == false)
                        throw new WebException("Network is not available.");

                    bytesRead = 0;
                    bBuffer = new byte[1024];
                    // Read may return fewer than 1024 bytes before the end, so only bytesRead
                    // bytes are written and reported.
                    bytesRead = fileStream.Read(bBuffer, 0, 1024);
                    if (bytesRead > 0)
                    {
                        cmd.FileWrite(ref hndDstFile, saveFilePath, bBuffer, (uint)bytesRead);
                        nStart = nStart + bytesRead;
                        nEnd = nEnd + bytesRead;
                        nCurrTicks = System.DateTime.Now.Ticks * 100 / 1000000000;
                        nTicksCount = nCurrTicks - nStartTicks;

                        if (nTicksCount > 0)
                        {
                            nStartTicks = System.DateTime.Now.Ticks * 100 / 1000000000;
                        }
                        nBytesSent = nBytesSent + bytesRead;

                        if (fileDownloadEvent != null)
                            fileDownloadEvent(bytesRead, displayFileName);
                    }
                    else
                    { 
                        break; 
                    }

                }


                // Reached only when the stream ended normally; clearing the handle keeps the catch
                // from repeating the closing call if anything after this throws.
                cmd.FileWrite(ref hndDstFile, "", null, 0);
                hndDstFile = 0;
            }
            catch (Exception ignored)
            {
                if (hndDstFile != 0)
                    cmd.FileWrite(ref hndDstFile, "", null, 0);
                return false;
            }
            finally
            {
                // Runs on every exit path, including the early stop return and errors.
                if (response != null)
                    response.Close();
            }
            return true;
        }

        /// <summary>
        /// Same flow as DownloadOneFile, except that the file is opened and written directly in
        /// this process.
        /// </summary>
        public bool DownloadOneFileNonUac(string serverFilePath, string saveFilePath)
        {

            long nStart = 0, nEnd = 0, contentLength, nStartRecord, nMaxBytesSend, nStartTicks, nCurrTicks, nBytesSent, nFileSize, nFileNCurrTicks, nTicksCount;
            string displayFileName = Path.GetFileName(saveFilePath);
            byte[] bBuffer = new byte[1024];
            int bytesRead = 0;

            FileStream dest = null;
            HttpWebResponse response = null;

            try
            {

                if (IsNetworkAvailable() == false)
                    throw new WebException("Network is not available.");

                HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(serverFilePath);
                req.Timeout = 15000;
                req.ReadWriteTimeout = 15000;
                req.UserAgent = "QUAVILOR_KIES";
                response = (HttpWebResponse)req.GetResponse();
                Stream fileStream = response.GetResponseStream();

                // FileMode.Create truncates an existing file, so a failed or stopped download
                // leaves a partial file in place of the old one.
                dest = new FileStream(saveFilePath, FileMode.Create);
                nStartTicks = System.DateTime.Now.Ticks * 100 / 1000000000;
                nFileSize = response.ContentLength;
                nBytesSent = 0;
                uint hndDstFile = 0;

                while (true)
                {
                    // Closes the partial file but leaves it on disk; the caller only sees false.
                    if (_IsThreadStop)
                    {
                        try
                        {
                            if (dest != null)
                                dest.Close();

                        }
                        catch (Exception ignored) { };
                        return false;
                    }

                    if (IsNetworkAvailable() == false)
                        throw new WebException("Network is not available.");

                    bytesRead = 0;
                    bBuffer = new byte[1024];
                    bytesRead = fileStream.Read(bBuffer, 0, 1024);
                    if (bytesRead > 0)
                    {
                        dest.Write(bBuffer, 0, bytesRead);
                        nStart = nStart + bytesRead;
                        nEnd = nEnd + bytesRead;
                        nCurrTicks = System.DateTime.Now.Ticks * 100 / 1000000000;
                        nTicksCount = nCurrTicks - nStartTicks;

                        if (nTicksCount > 0)
                        {
                            nStartTicks = System.DateTime.Now.Ticks * 100 / 1000000000;
                        }
                        nBytesSent = nBytesSent + bytesRead;

                        if (fileDownloadEvent != null)
                            fileDownloadEvent(bytesRead, displayFileName);
                    }
                    else
                    {
                        // Setting dest to null after closing keeps the catch block from closing it
                        // a second time.
                        dest.Close();
                        dest = null;
                        break;
                    }

                }

            }
            catch (Exception ignored)
            {
                // The file opened above may still be open if the error came mid-transfer, so it is
                // closed here.
                if (dest != null)
                    dest.Close();
                return false;
            }
            finally
            {
                if (response != null)
                    response.Close();
            }
            return true;
        }
        /// <summary>
        /// ContentLength comes from the response's Content-Length header and is -1 when the server
        /// sends none.
        /// </summary>
        private long GetURLSize(string serverFilePath)
        {
            HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(serverFilePath);
            HttpWebResponse response = (HttpWebResponse)req.GetResponse();
            return response.ContentLength;
        }

    }
}
