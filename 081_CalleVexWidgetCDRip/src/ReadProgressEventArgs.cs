/*
 * Reports read progress as a target byte count and the count read so far. CancelRead is the only
 * settable property; it starts false, so a handler can flag cancellation on the object it
 * receives.
 */
using System;

namespace CalleVex.Widget.CDRip
{
    public class ReadProgressEventArgs : EventArgs
    {
        private uint m_Bytes2Read;

        private uint m_BytesRead;

        private bool m_CancelRead;

        public ReadProgressEventArgs(uint bytes2read, uint bytesread)
        {
            this.m_Bytes2Read = bytes2read;
            this.m_BytesRead = bytesread;
        }
        public uint Bytes2Read
        {
            get { return m_Bytes2Read; }
        }

        public uint BytesRead
        {
            get { return m_BytesRead; }
        }

        public bool CancelRead
        {
            get { return m_CancelRead; }
            set { m_CancelRead = value; }
        }
    }
}
