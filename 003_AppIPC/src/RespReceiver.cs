/*
 * Listens on loopback for TCP connections and turns the incoming byte stream into framed XML
 * messages. InitReceiver binds the first free port in the range and starts an accept thread. Each
 * accepted socket gets its own read thread, which replaces and aborts any earlier one. That thread
 * collects UTF-8 text, splits it into packets using the Content-Length header, and queues each
 * body in RespMsgQueue; it also prints the body and appends it to a log file. All state is static,
 * so there is one receiver per process.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace App_IPC
{
    /// <summary>
    /// This class creates a listener on the available port and waits for connection.
    /// On connection request from a sender it accepts the the connection nad priform 
    /// read operation to accept responce data.
    /// </summary>
    public class RespReceiver
    {
        private static TcpListener listener = null;
        /// <summary>
        /// -1 means not listening. The accept thread also sets it back to -1 when the listener
        /// stops, so a later InitReceiver binds again.
        /// </summary>
        private static int listen_port = -1;
        private static Thread listenThread = null;
        private static Thread readThread = null;

        #region CONSTRUCTOR_SECTION
        /// <summary>
        /// Constructor, prevents object creation
        /// </summary>
        private RespReceiver() { }
        #endregion

        #region PUBLIC_APIS_SECTION
        /// <summary>
        /// This function initiates the the receiver to kick of the respective
        /// threads defined in this class to receive the responces from the
        /// service application.
        /// @return : returns the port on which the receiver started listening
        ///        -1 on failure
        /// </summary>
        public static int InitReceiver()
        {
            // Repeated calls return the port already in use without binding again.
            int port = listen_port;

            if (listen_port == -1)
            {
                port = IPC_Constants.PORT_RANGE_MIN;
                // If a port is taken, Start throws and the empty catch swallows the error.
                // listen_port stays -1 and the next port is tried; if all 100 fail, the method
                // returns -1.
                while (port <= IPC_Constants.PORT_RANGE_MAX)
                {
                    try
                    {
                        listener = new TcpListener(IPAddress.Parse(IPC_Constants.LOCAL_IP), port);

                        listener.Start();
                        listenThread = new Thread(new ThreadStart(AcceptConnThread));
                        listenThread.SetApartmentState(ApartmentState.STA);
                        listenThread.IsBackground = true;
                        listenThread.Start();
                        // This is set last, so any exception earlier in the try leaves it at -1.
                        listen_port = port;
                    }
                    catch { }

                    if (listen_port != -1)
                        break;

                    port++;
                }
                return listen_port;
            }
            else
                return listen_port;
        }

        /// <summary>
        /// This function deinitaites the the receiver to kill of the respective
        /// threads defined in this class to stop the receiption of the responces
        /// from the service application.
        /// </summary>
        public static void DeinitReceiver()
        {
            // DeinitReceiver requires a successful InitReceiver first, because listenThread and
            // listener are used without null checks.
            listenThread.Abort();
            if (readThread != null)
                readThread.Abort();
            listener.Pending();
            listener.Stop();
            listener = null;
            listen_port = -1;
            listenThread = null;
            readThread = null;
        }
        #endregion

        #region PRIVATE_FUNCTION_SECTION
        /// <summary>
        /// Only one connection is read at a time, since each new socket aborts the previous read
        /// thread. An InvalidOperationException from the listener resets the port; any other
        /// exception ends the thread silently.
        /// </summary>
        private static void AcceptConnThread()
        {
            Socket soc;

            try
            {
                while (true)
                {
                    soc = listener.AcceptSocket();
                    if (readThread != null)
                    {
                        readThread.Abort();
                    }
                    readThread = new Thread(new ParameterizedThreadStart(ReadRespDataThread));
                    readThread.SetApartmentState(ApartmentState.STA);
                    readThread.IsBackground = true;
                    // The accepted socket is passed to the read thread as its start argument.
                    readThread.Start(soc);
                }
            }
            catch (System.Exception ex)
            {
                if (ex is System.InvalidOperationException)
                {
                    listen_port = -1;
                }
            }
        }

        private static void ReadRespDataThread(object socObj)
        {
            Socket soc = (Socket)socObj;
            // str holds decoded text that has not yet been split into packets; strLen is used only
            // to decide whether buffered text remains.
            string str = "";
            int strLen = 0;
            int bytesAvailable = 0;
            byte[] arry;
            bool isMore = false;
            // One Decoder is kept across reads, so a multi-byte character split between two
            // 1000-byte reads is still decoded correctly.
            Decoder utf8Decoder = Encoding.UTF8.GetDecoder();

            try
            {
                Stream socStrm = new NetworkStream(soc);
                StreamReader strmReader = new StreamReader(socStrm);

                while (true)
                {
                    bytesAvailable = 0;
                    isMore = false;
                    arry = new byte[1000];
                    // A read of 0 bytes means the peer closed the connection. The loop ends and
                    // the streams and socket are closed.
                    if (0 == (bytesAvailable = socStrm.Read(arry, 0, 1000)))
                    {
                        break;
                    }
                    char[] chunkChars = new char[utf8Decoder.GetCharCount(arry, 0, bytesAvailable)];
                    utf8Decoder.GetChars(arry, 0, bytesAvailable, chunkChars, 0);
                    str += new string(chunkChars);
                    strLen += bytesAvailable;
                    do
                    {
                        isMore = false;
                        if (0 <= str.IndexOf(IPC_Constants.XML_HEADER_END))
                        {
                            // For example, "ASF\r\nContent-Length: 42\r\n\r\n" yields " 42", which
                            // trims to 42. A non-numeric length throws FormatException; the outer
                            // catch swallows it, reading stops and the socket is closed.
                            int size = Convert.ToInt32(str.Substring(str.IndexOf(':') + 1, (str.IndexOf(IPC_Constants.XML_HEADER_END) -
                                    (str.IndexOf(':') + 1))).Trim());

                            // The body is re-encoded so its byte length can be compared with the
                            // declared byte count. If fewer bytes have arrived than declared, the
                            // thread waits for more reads.
                            byte[] body = Encoding.UTF8.GetBytes(str.Substring(str.IndexOf(
                                    IPC_Constants.XML_HEADER_END) + IPC_Constants.XML_HEADER_END.Length));
                            if (size <= body.Length)
                            {
                                // This converts the byte count to a character count for Substring.
                                // For example, a body of "é" is 2 bytes but 1 character, so size 2
                                // becomes 1.
                                size = Encoding.UTF8.GetCharCount(body, 0, size);
                                RespMsgQueue respMsgQue = new RespMsgQueue();
                                //Enqueue the whole XML packet
                                respMsgQue.Enqueue(str.Substring(
                                    str.IndexOf(IPC_Constants.XML_HEADER_END) + IPC_Constants.XML_HEADER_END.Length, size));

                                System.Console.WriteLine("APP_IPC : Recieved Data is {0}", str.Substring(
                                    str.IndexOf(IPC_Constants.XML_HEADER_END) + IPC_Constants.XML_HEADER_END.Length, size));
                                // Appends each body to App_IPC_log.txt in the working directory,
                                // prefixed with the port, opening and closing the file for every
                                // packet.
                                StreamWriter log = File.AppendText("App_IPC_log.txt");
                                log.Write("Res : (");
                                log.Write(listen_port);
                                log.Write(") : ");
                                log.WriteLine(str.Substring(
                                    str.IndexOf(IPC_Constants.XML_HEADER_END) + IPC_Constants.XML_HEADER_END.Length, size));
                                log.WriteLine("");
                                log.Close();

                                strLen -= str.IndexOf(IPC_Constants.XML_HEADER_END) + IPC_Constants.XML_HEADER_END.Length + size;

                                // Drops the header and body so str starts at the next packet.
                                str = str.Substring(str.IndexOf(IPC_Constants.XML_HEADER_END) + IPC_Constants.XML_HEADER_END.Length + size);
                                size = 0;

                                // Leftover text sends the loop round again to take out packets
                                // that are already buffered; a partial packet stays in str until
                                // more bytes arrive.
                                if (0 < strLen)
                                    isMore = true;
                            }
                        }
                    }
                    while (isMore);
                }

                strmReader.Close();
                socStrm.Close();
            }
            catch (System.Exception ex)
            {
                if (ex is System.IO.IOException)
                {
                }
            }

            // The socket is closed when reading ends, whether the peer closed the connection or an
            // exception stopped the loop.
            soc.Close();
        }
        #endregion
    }
}
