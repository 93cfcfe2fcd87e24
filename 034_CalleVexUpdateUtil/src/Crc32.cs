using System.IO;

namespace CalleVex.Update.Util
{
    /// <summary>
    /// CRC-32 (the zip polynomial) of a file, in three steps as BackgroundProcess.GetFileCrc
    /// takes them; the result is compared with the CRC that the update list gives each file.
    /// </summary>
    public static class Crc32
    {
        private static readonly uint[] _table = MakeTable();

        private static uint[] MakeTable()
        {
            uint[] table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                table[n] = c;
            }
            return table;
        }

        public static uint BeginChecksum()
        {
            return 0xFFFFFFFF;
        }

        /// <summary>A missing file adds nothing: the caller checks File.Exists itself.</summary>
        public static uint GetChecksum(uint crc, string filePath)
        {
            if (!File.Exists(filePath))
                return crc;
            byte[] buffer = new byte[65536];
            using (FileStream stream = File.OpenRead(filePath))
            {
                int read;
                while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    for (int i = 0; i < read; i++)
                        crc = _table[(crc ^ buffer[i]) & 0xFF] ^ (crc >> 8);
                }
            }
            return crc;
        }

        public static uint EndChecksum(uint crc)
        {
            return ~crc;
        }
    }
}
