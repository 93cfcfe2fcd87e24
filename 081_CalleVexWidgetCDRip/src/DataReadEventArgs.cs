/*
 * Carries a chunk of read data as a byte array plus a separate size. CDBufferFiller copies only
 * DataSize bytes from Data, so the array may be longer than the payload.
 */
using System;

namespace CalleVex.Widget.CDRip
{
    public class DataReadEventArgs : EventArgs
    {
        private byte[] m_Data;
        private uint m_DataSize;

        public DataReadEventArgs(byte[] data, uint size)
        {
            this.m_Data = data;
            this.m_DataSize = size;
        }

        public byte[] Data
        {
            get { return m_Data; }
        }

        public uint DataSize
        {
            get { return m_DataSize; }
        }

    }
}
