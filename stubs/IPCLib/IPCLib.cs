// Stand-in for IPCLib, the message link between the firmware downloaders and the native binary
// loader process that writes a firmware image to the phone. That loader (and the phone) are not
// here: a written message waits for a loader that never reads it, and no loader message arrives,
// so the callback given to StartIPC is never called.
using System;

public class IPCLib
{
    public enum MsgType
    {
        receive,
        send
    }

    public delegate void EventCallback(object sender, MsgType msgType);

    private EventCallback _callback;
    private byte[] _sent;

    public void StartIPC(EventCallback callback)
    {
        _callback = callback;
    }

    public void EndIPC()
    {
        _callback = null;
        _sent = null;
    }

    /// <summary>
    /// Sends the first length bytes of data to the loader.
    /// </summary>
    public void Write(byte[] data, int length)
    {
        _sent = new byte[length];
        Array.Copy(data, _sent, Math.Min(length, data.Length));
    }

    /// <summary>
    /// Copies the loader's last message into data; nothing when none came.
    /// </summary>
    public void Read(ref byte[] data)
    {
    }
}
