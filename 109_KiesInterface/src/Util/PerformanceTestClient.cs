/*
 * Sends 12-byte timing markers over TCP to a performance test server whose address and port come
 * from the HKCU Performance Test registry key. SendMessage and SendTestObject build a MessageDEF
 * and hand it to a BackgroundWorker. The worker connects, writes the buffer from makeBuffer and
 * closes, so each message uses its own connection. A static ManualResetEvent shared by all
 * instances orders them: each constructor waits for the previous instance's worker to signal, then
 * resets the event for its own send.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net.Sockets;
using Microsoft.Win32;
using System.Threading;

namespace Kies.Interface.Util
{
    public class PerformanceTestClient
    {
        #region Declare field

        /// <summary>
        /// PERFORMANCE TEST에 사용될 Type 정의
        /// </summary>
        public enum PERFORMANCE_TYPE : int
        {
            /// <summary>
            /// Each finish code is its start code plus 0x10 (Photo_Transfer_Start_PC2Device is
            /// 0x02, its finish 0x12). Every value fits in one byte, which makeBuffer needs when it
            /// casts the type into byte 10.
            /// </summary>
            PhoneBook_Transfer_Start_PC2Device = 0x00,
            PhoneBook_Transfer_Start_Device2PC = 0x01,
            Photo_Transfer_Start_PC2Device = 0x02,
            Music_Transfer_Start_PC2Device = 0x03,
            Video_Transfer_Start_PC2Device = 0x04,
            Photo_Transfer_Start_Device2PC = 0x05,
            Music_Transfer_Start_Device2PC = 0x06,
            Video_Transfer_Start_Device2PC = 0x07,
            Photo_Delete_Start = 0x08,
            Music_Delete_Start = 0x09,
            Video_Delete_Start = 0x0A,
            PhoneBook_Transfer_Finish_PC2Device = 0x10,
            PhoneBook_Transfer_Finish_Device2PC = 0x11,
            Photo_Transfer_Finish_PC2Device = 0x12,
            Music_Transfer_Finish_PC2Device = 0x13,
            Video_Transfer_Finish_PC2Device = 0x14,
            Photo_Transfer_Finish_Device2PC = 0x15,
            Music_Transfer_Finish_Device2PC = 0x16,
            Video_Transfer_Finish_Device2PC = 0x17,
            Photo_Delete_Finish = 0x18,
            Music_Delete_Finish = 0x19,
            Video_Delete_Finish = 0x1A,
        };

        /// <summary>
        /// Holds the four fields of one message. Each char array is fixed at five chars, its width
        /// in the buffer, and starts all '\0', so "SPTP" leaves char 4 zero.
        /// </summary>
        public class MessageDEF
        {
            private PERFORMANCE_TYPE byType;
            private byte byOption;
            private char[] chszIndentification = new char[5];
            private char[] chszVersion = new char[5];

            public MessageDEF()
            {
                this.SetIndentification("SPTP");
                this.SetVersion("1.00");
                this.byType = PERFORMANCE_TYPE.PhoneBook_Transfer_Start_PC2Device;
                this.byOption = 0x00;
            }

            public MessageDEF(PERFORMANCE_TYPE Type, byte Option)
            {
                this.SetIndentification("SPTP");
                this.SetVersion("1.00");
                this.SetType(Type);
                this.SetOption(Option);
            }

            public MessageDEF(string Indentification, string Version, PERFORMANCE_TYPE Type, byte Option)
            {
                this.SetIndentification(Indentification);
                this.SetVersion(Version);
                this.SetType(Type);
                this.SetOption(Option);
            }

            /// <summary>
            /// Overwrites the defaults with fixed test values. "appleeee" is cut to "apple", and
            /// "2.1" written over "1.00" gives "2.10", because chars past the copied length keep
            /// their old values. SendTestObject thus sends
            /// 'a','p','p','l','e','2','.','1','0',0,0x15,0x00.
            /// </summary>
            public void MakeInputValue()
            {
                this.SetIndentification("appleeee");
                this.SetVersion("2.1");
                this.byType = PERFORMANCE_TYPE.Photo_Transfer_Finish_Device2PC;
                this.byOption = 0x00;
            }

            /// <summary>
            /// Returns the field array itself, so changes a caller makes show up in the next buffer
            /// built from this object.
            /// </summary>
            public char[] GetIndentification()
            {
                return this.chszIndentification;
            }

            public void SetIndentification(string Indentification)
            {
                CheckArrayValue(this.chszIndentification, Indentification);
            }

            public char[] GetVersion()
            {
                return this.chszVersion;
            }

            public void SetVersion(string Version)
            {
                CheckArrayValue(this.chszVersion, Version);
            }

            /// <summary>
            /// Has the signature of object.GetType and hides it, so GetType() on a MessageDEF
            /// reference yields the PERFORMANCE_TYPE.
            /// </summary>
            public PERFORMANCE_TYPE GetType()
            {
                return this.byType;
            }

            public void SetType(PERFORMANCE_TYPE Type)
            {
                this.byType = Type;
            }

            public byte GetOption()
            {
                return this.byOption;
            }

            public void SetOption(byte Option)
            {
                this.byOption = Option;
            }

            /// <summary>
            /// Copies min(source.Length, target.Length) chars from the start and leaves the rest of
            /// target as it was; a null source throws.
            /// </summary>
            private void CheckArrayValue(char[] target, string source)
            {
                Array.Copy(source.ToCharArray(), target, Math.Min(source.Length, target.Length));
            }
        }

        private NetworkStream stream;
        private TcpClient Client;
        private StreamWriter Writer;
        /// <summary>
        /// Static and shared by all instances: it is reset while an instance's send is pending and
        /// set when that worker finishes.
        /// </summary>
        private static ManualResetEvent CheckPreviousWorkerFinish;
        /// <summary>
        /// RunWorkerAsync throws InvalidOperationException while this worker is busy, so one
        /// instance sends one message at a time.
        /// </summary>
        private BackgroundWorker SendMessageWorker = new BackgroundWorker();

        #endregion

        #region Constructors

        public PerformanceTestClient()
        {
            if (this.IsPerformanceTest())
            {
                if (CheckPreviousWorkerFinish == null)
                {
                    CheckPreviousWorkerFinish = new ManualResetEvent(true);
                    CheckPreviousWorkerFinish.Set();
                }

                // Waits at most 2000 ms and goes on after a timeout, so a stuck worker delays
                // construction but does not block it. The Reset marks this instance as pending. An
                // instance that never sends leaves the event reset, and the next constructor waits
                // the full 2 seconds.
                CheckPreviousWorkerFinish.WaitOne(2000); // previous thread end wait
                CheckPreviousWorkerFinish.Reset();

                // Attached only in test mode; outside it, neither send method starts the worker.
                this.SendMessageWorker.DoWork += new DoWorkEventHandler(SendMessageWorker_DoWork);
            }
        }

        /// <summary>
        /// Runs on the worker thread and signals the shared event on each normal return, including
        /// when test mode was switched off after construction.
        /// </summary>
        private void SendMessageWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (!this.IsPerformanceTest())
            {
                CheckPreviousWorkerFinish.Set();
                return;
            }

            this.Connect();

            // Connect logs and swallows its own errors, so this check is where a failed connection
            // is caught.
            if (this.Client == null || this.stream == null || !this.stream.CanWrite)
            {
                KiesLogger.Log("[PerformanceTestClient] The Connection with Server is Abnormal. Sending Message is Fail");
            }
            else
            {
                MessageDEF temp = e.Argument as MessageDEF;
                this.SendMessageDEFObj(temp);
            }

            CheckPreviousWorkerFinish.Set();
        }

        #endregion

        #region Connect with Server with TcpIp

        private bool IsPerformanceTest()
        {
            string strIpAddress = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies2.0\\Performance Test", "IP Address", "127.0.0.1");
            if (strIpAddress == null)
            {
                KiesLogger.Log("[PerformanceTestClient] Registry Setting Is Wrong. ");
                return false;
            }

            return true;
        }

        private void Connect()
        {
            try
            {
                this.Client = new TcpClient();

                string strIpAddress = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies2.0\\Performance Test", "IP Address", "127.0.0.1");
                // Port defaults to "10001". A non-string or non-numeric value throws here and
                // lands in the catch, so no new stream is assigned.
                int nPort = Int32.Parse((string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies2.0\\Performance Test", "Port", "10001"));

                this.Client.Connect(strIpAddress, nPort);
                this.stream = this.Client.GetStream();

                KiesLogger.Log("[PerformanceTestClient] The Connection with Server Is Complete.");
            }
            catch (Exception e)
            {
                KiesLogger.Log("[PerformanceTestClient] The Connection with Server Is Fail.");
                KiesLogger.Log(e.ToString());
            }
        }

        /// <summary>
        /// Closes the writer, then the client, and logs exceptions rather than throwing them; the
        /// next send gets a fresh client from Connect.
        /// </summary>
        private void Close()
        {
            try
            {
                if (this.Writer != null)
                {
                    this.Writer.Close();
                }

                if (this.Client != null)
                {
                    this.Client.Close();
                }
            }
            catch (Exception e)
            {
                KiesLogger.Log("[PerformanceTestClient] Closing Connection Is Fail.");
                KiesLogger.Log(e.ToString());
            }

            KiesLogger.Log("[PerformanceTestClient] Connection with Server close Successfully.");
        }

        #endregion

        #region Send Message to Server

        public void SendTestObject()
        {
            if (IsPerformanceTest())
            {
                MessageDEF temp = new MessageDEF();
                temp.MakeInputValue();

                this.SendMessageWorker.RunWorkerAsync(temp);
            }
        }

        /// <summary>
        /// Example: SendMessage(Music_Transfer_Start_PC2Device, 0) sends
        /// 'S','P','T','P',0,'1','.','0','0',0,0x03,0x00.
        /// </summary>
        public void SendMessage(PERFORMANCE_TYPE Type, byte Option)
        {
            if (IsPerformanceTest())
            {
                MessageDEF temp = new MessageDEF(Type, Option);
                this.SendMessageWorker.RunWorkerAsync(temp);
            }
        }

        private void SendMessageDEFObj(MessageDEF message)
        {
            if (IsPerformanceTest())
            {
                try
                {
                    if (this.stream == null)
                        this.stream = this.Client.GetStream();
                    if (this.Writer == null)
                        this.Writer = new StreamWriter(this.stream);

                    byte[] buf = makeBuffer(message);

                    // Writes exactly the 12 buffer bytes and flushes; the connection is closed
                    // right after.
                    this.stream.Write(buf, 0, 12);
                    this.stream.Flush();
                }
                catch (Exception e)
                {
                    KiesLogger.Log("[PerformanceTestClient] The Object Sending to Server Is Fail.");
                    KiesLogger.Log(e.ToString());
                }

                KiesLogger.Log("[PerformanceTestClient] Send Server the Object Successfully.");
                this.Close();
            }
        }

        /// <summary>
        /// Layout: bytes 0-4 identification, 5-9 version, 10 type, 11 option; the two five-char
        /// arrays fill bytes 0-9 exactly.
        /// </summary>
        private byte[] makeBuffer(MessageDEF temp)
        {
            byte[] buf = new byte[12];

            this.changeChar2Byte(ref buf, temp.GetIndentification(), 0);
            this.changeChar2Byte(ref buf, temp.GetVersion(), 5);

            buf[10] = (byte)temp.GetType();
            buf[11] = temp.GetOption();

            return buf;
        }

        /// <summary>
        /// Writes source.Length bytes from offset, keeping the low 8 bits of each char, so ASCII
        /// maps one to one. A source longer than the space left throws IndexOutOfRangeException.
        /// </summary>
        private void changeChar2Byte(ref byte[] buf, char[] source, int offset)
        {
            for (int i = 0; i < source.Length; ++i)
            {
                buf[offset + i] = (byte)source[i];
            }
        }

        #endregion
    }
}
