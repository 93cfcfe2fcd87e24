/*
 * Copies each data chunk from a read event into a caller-supplied byte array, advancing
 * WritePosition so that the chunks land back to back.
 */
using System;

namespace CalleVex.Widget.CDRip
{
    public class CDBufferFiller
    {
        private byte[] BufferArray;
        private Int32 WritePosition;

        public CDBufferFiller(byte[] aBuffer)
        {
            BufferArray = aBuffer;
        }

        public void OnCdDataRead(object sender, DataReadEventArgs ea)
        {
            // The array needs room for WritePosition plus DataSize bytes, or Buffer.BlockCopy
            // throws.
            Buffer.BlockCopy(ea.Data, 0, BufferArray, WritePosition, (int)ea.DataSize);
            WritePosition += (int)ea.DataSize;
        }
    }
}
