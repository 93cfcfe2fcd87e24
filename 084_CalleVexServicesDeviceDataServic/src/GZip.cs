/*
 * Compresses and decompresses streams with GZip, copying data in 100-byte chunks; one Zip overload
 * writes to a new temporary file and returns its path, the other writes to a caller's stream, and
 * unZip expands into a caller's stream and rewinds it.
 */
using System;
using System.IO.Compression;
using System.IO;
using CalleVex.Common.Util;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    public class GZip
    {
        /// <summary>
        /// The input must be seekable; it is rewound so the whole stream is compressed whatever its
        /// current position.
        /// </summary>
        public static string Zip(Stream inStream)
        {
            inStream.Seek(0, SeekOrigin.Begin);

            // GetTempFileName creates an empty file on disk; the caller gets its path and is left
            // to read and delete it.
            string outFile = Path.GetTempFileName();
            FileStream outStream = new FileStream(outFile, FileMode.Create);

 
            //gzip書込み用のStremを作成
            GZipStream gzipSt = new GZipStream(outStream, CompressionMode.Compress);

            //gzipする
            BinaryReader Br = new BinaryReader(inStream);
            int intReadBytes = 0;
            Byte[] byteReadData = new Byte[100];
 
            while ((intReadBytes = Br.Read(byteReadData, 0, byteReadData.Length)) != 0)
            {
                gzipSt.Write(byteReadData, 0, intReadBytes);
            }
            byteReadData = null;

            //後始末
            Br.Close();
            // Closing the GZip stream flushes its last block and also closes the FileStream, so
            // the file is complete before its path is returned; the reader's Close above has
            // already closed inStream.
            gzipSt.Close();       //gzip用ストリームを閉じる
            gzipSt.Dispose();       //gzip用ストリームを閉じる
            return outFile;
        }


        public static bool Zip(Stream inStream, Stream outStream)
        {
            inStream.Seek(0, SeekOrigin.Begin);

            // Leaving these using blocks closes both inStream and outStream, and the compressed
            // data is complete only once the GZip stream is disposed.
            using (BinaryReader Br = new BinaryReader(inStream))
            {
                using (GZipStream gzipSt = new GZipStream(outStream, CompressionMode.Compress))
                {
                    int intReadBytes = 0;
                    Byte[] byteReadData = new Byte[100];

                    while ((intReadBytes = Br.Read(byteReadData, 0, byteReadData.Length)) != 0)
                    {
                        gzipSt.Write(byteReadData, 0, intReadBytes);
                    }
                    byteReadData = null;
                }
            }

            // Always returns true; failures arrive as exceptions.
            return true;
        }

    
        public static bool unZip(Stream inStream, Stream outStream)
        {
            inStream.Seek(0, SeekOrigin.Begin);

            using (GZipStream gzipSt = new GZipStream(inStream, CompressionMode.Decompress))
            {
                //伸張する
                int intReadBytes;
                Byte[] byteReadData = new Byte[100];

                while ((intReadBytes = gzipSt.Read(byteReadData, 0, byteReadData.Length)) != 0)
                {
                    outStream.Write(byteReadData, 0, intReadBytes);
                }
                byteReadData = null;
            }
            // Disposing the GZip wrapper closes inStream, but outStream stays open and is rewound
            // so the caller reads the expanded data from its start.
            outStream.Seek(0, SeekOrigin.Begin);
            return true;
        }
    }
}
