// Stand-in for the outside CabLib cabinet library (Extract): no registry serves it. It reads
// Microsoft cabinet files, stored or MSZIP compressed, with only the members that the
// update programs call.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace CabLib
{
    public class Extract
    {
        public delegate void delAfterCopyFile(string s_File, byte[] u8_ExtractMem);

        /// <summary>Raised after each file has been written; u8_ExtractMem is null for files on disk.</summary>
        public event delAfterCopyFile evAfterCopyFile;

        private volatile bool _abort;

        public void AbortOperation()
        {
            _abort = true;
        }

        /// <summary>Writes every file of the cabinet under s_TargetFolder, keeping its folders.</summary>
        public void ExtractFile(string s_CabFile, string s_TargetFolder)
        {
            _abort = false;
            byte[] cab = File.ReadAllBytes(s_CabFile);
            if (cab.Length < 36 || Encoding.ASCII.GetString(cab, 0, 4) != "MSCF")
                throw new IOException("Not a cabinet file: " + s_CabFile);

            int coffFiles = BitConverter.ToInt32(cab, 16);
            int cFolders = BitConverter.ToUInt16(cab, 26);
            int cFiles = BitConverter.ToUInt16(cab, 28);
            int flags = BitConverter.ToUInt16(cab, 30);
            int pos = 36, cbFolderReserve = 0, cbDataReserve = 0;
            if ((flags & 4) != 0)
            {
                int cbHeaderReserve = BitConverter.ToUInt16(cab, 36);
                cbFolderReserve = cab[38];
                cbDataReserve = cab[39];
                pos = 40 + cbHeaderReserve;
            }
            // This stub throws for a cabinet that belongs to a set spanning several files, while
            // CabLib, working through the Windows cabinet API, extracts across the whole set.
            if ((flags & 3) != 0)
                throw new NotSupportedException("Cabinets spanning several files are not supported: " + s_CabFile);

            var folders = new byte[cFolders][];
            for (int i = 0; i < cFolders; i++)
            {
                int coffCabStart = BitConverter.ToInt32(cab, pos);
                int cCFData = BitConverter.ToUInt16(cab, pos + 4);
                int typeCompress = BitConverter.ToUInt16(cab, pos + 6) & 0x0F;
                pos += 8 + cbFolderReserve;
                folders[i] = ReadFolder(cab, coffCabStart, cCFData, typeCompress, cbDataReserve);
            }

            pos = coffFiles;
            for (int i = 0; i < cFiles; i++)
            {
                if (_abort)
                    throw new OperationCanceledException("Extraction aborted");
                int cbFile = BitConverter.ToInt32(cab, pos);
                int uoffFolderStart = BitConverter.ToInt32(cab, pos + 4);
                int iFolder = BitConverter.ToUInt16(cab, pos + 8);
                int attribs = BitConverter.ToUInt16(cab, pos + 14);
                int end = Array.IndexOf(cab, (byte)0, pos + 16);
                Encoding nameEncoding = (attribs & 0x80) != 0 ? Encoding.UTF8 : Encoding.Default;
                string name = nameEncoding.GetString(cab, pos + 16, end - pos - 16);
                pos = end + 1;

                string target = s_TargetFolder;
                foreach (string part in name.Split('\\', '/'))
                    target = Path.Combine(target, part);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                using (var output = new FileStream(target, FileMode.Create, FileAccess.Write))
                    output.Write(folders[iFolder], uoffFolderStart, cbFile);

                if (evAfterCopyFile != null)
                    evAfterCopyFile(target, null);
            }
        }

        private static byte[] ReadFolder(byte[] cab, int pos, int cCFData, int typeCompress, int cbDataReserve)
        {
            // This stub reads only stored and MSZIP folders and throws NotSupportedException for
            // any other type, unlike CabLib, whose extraction through the Windows cabinet API also
            // decompresses Quantum and LZX folders.
            if (typeCompress != 0 && typeCompress != 1)
                throw new NotSupportedException("Unsupported cabinet compression type " + typeCompress);

            var output = new MemoryStream();
            for (int i = 0; i < cCFData; i++)
            {
                int cbData = BitConverter.ToUInt16(cab, pos + 4);
                int cbUncomp = BitConverter.ToUInt16(cab, pos + 6);
                int data = pos + 8 + cbDataReserve;
                pos = data + cbData;
                if (typeCompress == 0)
                {
                    output.Write(cab, data, cbData);
                    continue;
                }
                if (cab[data] != 'C' || cab[data + 1] != 'K')
                    throw new InvalidDataException("Bad MSZIP block");
                byte[] block = InflateBlock(output, cab, data + 2, cbData - 2, cbUncomp);
                output.Write(block, 0, block.Length);
            }
            return output.ToArray();
        }

        // Each MSZIP block is a deflate stream that may refer back into the last 32 KB of the
        // folder's output: that history goes in front of it as stored deflate blocks.
        private static byte[] InflateBlock(MemoryStream history, byte[] cab, int offset, int count, int cbUncomp)
        {
            int historyLength = (int)Math.Min(history.Length, 32768);
            byte[] previous = history.GetBuffer();
            int start = (int)history.Length - historyLength;

            var input = new MemoryStream();
            for (int done = 0; done < historyLength; )
            {
                int len = Math.Min(historyLength - done, 65535);
                input.WriteByte(0);
                input.Write(BitConverter.GetBytes((ushort)len), 0, 2);
                input.Write(BitConverter.GetBytes((ushort)~len), 0, 2);
                input.Write(previous, start + done, len);
                done += len;
            }
            input.Write(cab, offset, count);
            input.Position = 0;

            byte[] result = new byte[historyLength + cbUncomp];
            using (var inflater = new DeflateStream(input, CompressionMode.Decompress))
            {
                int read = 0, n;
                while (read < result.Length && (n = inflater.Read(result, read, result.Length - read)) > 0)
                    read += n;
                if (read != result.Length)
                    throw new InvalidDataException("Short MSZIP block");
            }
            byte[] block = new byte[cbUncomp];
            Array.Copy(result, historyLength, block, 0, cbUncomp);
            return block;
        }
    }
}
