using System;
using System.IO.Pipes;
using System.Threading;
using CalleVex.FirmwareUpdate.Common;

namespace CalleVex.FirmwareUpdate.Downloader
{
    /// <summary>
    /// The message channel between a downloader and the binary loader process (BinaryLoaderMgr):
    /// a named pipe that the loader connects to. Each 4096-byte message from the loader is handed
    /// to the callback as a SENDER message and read with Read; Write sends one packet to the loader.
    /// </summary>
    public class IPCLib
    {
        public enum MsgType
        {
            SENDER
        }

        public delegate void IPCEventCallback(object sender, MsgType msgType);

        public const string PipeName = "BinaryLoaderMgr";
        private const int MessageSize = 4096;
        private const int ConnectTimeout = 60000;

        private NamedPipeServerStream _pipe;
        private ManualResetEvent _connected = new ManualResetEvent(false);
        private IPCEventCallback _callback;
        private byte[] _message;

        public void StartIPC(IPCEventCallback callback)
        {
            EndIPC();
            _callback = callback;
            _connected.Reset();
            _pipe = new NamedPipeServerStream(PipeName, PipeDirection.InOut, 1);

            Thread readThread = new Thread(ReadThread);
            readThread.IsBackground = true;
            readThread.Start(_pipe);
        }

        private void ReadThread(object obj)
        {
            NamedPipeServerStream pipe = (NamedPipeServerStream)obj;
            try
            {
                pipe.WaitForConnection();
                _connected.Set();

                while (true)
                {
                    byte[] buffer = new byte[MessageSize];
                    int count = 0, read;
                    while (count < MessageSize && (read = pipe.Read(buffer, count, MessageSize - count)) > 0)
                        count += read;
                    if (count < MessageSize)
                        break;

                    lock (this)
                        _message = buffer;
                    if (_callback != null)
                        _callback(this, MsgType.SENDER);
                }
            }
            catch (Exception e)
            {
                // EndIPC closes the pipe under a waiting or reading thread.
                FirmwareUpdateInfo.WriteTraceNotUseReg(e.Message);
            }
        }

        /// <summary>Copies the last message from the loader into data.</summary>
        public void Read(ref byte[] data)
        {
            lock (this)
            {
                if (_message != null)
                    Array.Copy(_message, data, Math.Min(_message.Length, data.Length));
            }
        }

        /// <summary>Sends size bytes of data once the loader has connected; nothing is sent if it never does.</summary>
        public void Write(byte[] data, int size)
        {
            NamedPipeServerStream pipe = _pipe;
            if (pipe == null || !_connected.WaitOne(ConnectTimeout))
                return;

            try
            {
                pipe.Write(data, 0, size);
                pipe.Flush();
            }
            catch (Exception e)
            {
                FirmwareUpdateInfo.WriteTraceNotUseReg(e.Message);
            }
        }

        public void EndIPC()
        {
            if (_pipe != null)
            {
                _pipe.Dispose();
                _pipe = null;
            }
        }
    }
}
