/*
 * Compresses a seekable stream with GZip either into a new temporary file or into a
 * caller-supplied stream, and decompresses a GZip stream into another stream. Each method rewinds
 * its input first and copies in 100-byte chunks until Read returns 0.
 */
using System.IO;
using System.IO.Compression;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public class GZip
    {
        /// <summary>
        /// 가져온 데이터 압축.
        /// </summary>
        public static string Zip(Stream inStream)
        {
            // Rewinding makes the whole stream get compressed even if the caller already read from
            // it, so inStream must support seeking.
            inStream.Seek(0, SeekOrigin.Begin);
            // The caller owns the returned temporary file.
            string tmpPath = System.IO.Path.GetTempFileName();
            FileStream outStream = new FileStream(tmpPath, FileMode.Create);
            GZipStream compressedZipStream = new GZipStream(outStream, CompressionMode.Compress);

            BinaryReader reader = new BinaryReader(inStream);
            int bytesRead = 0;
            byte[] buffer = new byte[100];
            while ((bytesRead = reader.Read(buffer, 0, buffer.Length)) != 0)
            {
                compressedZipStream.Write(buffer, 0, bytesRead);
            }
            buffer = null;

            // Closing the reader also closes inStream; closing the GZipStream writes the GZip
            // footer and closes the file, so the file is complete only after this point.
            reader.Close();
            compressedZipStream.Close();
            compressedZipStream.Dispose();
            return tmpPath;
        }

        public static bool Zip(Stream inStream, Stream outStream)
        {
            inStream.Seek(0, SeekOrigin.Begin);
            using (BinaryReader reader = new BinaryReader(inStream))
            {
                // Disposing the GZipStream also closes outStream, and disposing the reader closes
                // inStream, so neither stream is usable after the call.
                using (GZipStream compressedZipStream = new GZipStream(outStream, CompressionMode.Compress))
                {
                    int bytesRead = 0;
                    byte[] buffer = new byte[100];
                    while ((bytesRead = reader.Read(buffer, 0, buffer.Length)) != 0)
                    {
                        compressedZipStream.Write(buffer, 0, bytesRead);
                    }
                    buffer = null;
                }
            }
            return true;
        }

        public static bool unZip(Stream inStream, Stream outStream)
        {
            inStream.Seek(0, SeekOrigin.Begin);
            // Disposing gzstream closes inStream; outStream stays open and is rewound below so the
            // caller reads the result from the start.
            using (GZipStream gzstream = new GZipStream(inStream, CompressionMode.Decompress))
            {
                int bytesRead = 0;
                byte[] buffer = new byte[100];
                while ((bytesRead = gzstream.Read(buffer, 0, buffer.Length)) != 0)
                {
                    outStream.Write(buffer, 0, bytesRead);
                }
                buffer = null;
            }
            outStream.Seek(0, SeekOrigin.Begin);
            return true;
        }
    }
}
