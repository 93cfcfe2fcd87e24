// Stand-in for the ZipStorer zip writer and reader (namespace ZipStore) that no registry serves.
// Written from its callers: a zip archive is created on a stream or a file, entries are added from
// streams or files, deflated or stored, and Close writes the central directory; an archive opened
// for reading lists its central directory and extracts entries to files.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace ZipStore
{
    public class ZipStorer : IDisposable
    {
        public enum Compression : ushort { Store = 0, Deflate = 8 }

        private class Entry
        {
            public Compression Method;
            public byte[] Name;
            public byte[] Comment;
            public uint Crc, CompressedSize, Size, HeaderOffset, DosTime;
        }

        /// <summary>An entry of the central directory of an archive opened for reading.</summary>
        public struct ZipFileEntry
        {
            public Compression Method;
            public string FilenameInZip;
            public uint FileSize;
            public uint CompressedSize;
            public uint HeaderOffset;
            public uint Crc32;
            public string Comment;
        }

        public bool EncodeUTF8 = false;

        private Stream _stream;
        private bool _readOnly;
        private bool _ownsStream;
        private string _comment;
        private readonly List<Entry> _entries = new List<Entry>();

        public static ZipStorer Create(Stream stream, string comment)
        {
            return new ZipStorer { _stream = stream, _comment = comment ?? string.Empty };
        }

        public static ZipStorer Create(string filename, string comment)
        {
            ZipStorer zip = Create(new FileStream(filename, FileMode.Create, FileAccess.ReadWrite), comment);
            zip._ownsStream = true;
            return zip;
        }

        public static ZipStorer Open(string filename, FileAccess access)
        {
            ZipStorer zip = Open(new FileStream(filename, FileMode.Open, access == FileAccess.Read ? FileAccess.Read : FileAccess.ReadWrite), access);
            zip._ownsStream = true;
            return zip;
        }

        /// <summary>Opens an existing archive; only reading is supported.</summary>
        public static ZipStorer Open(Stream stream, FileAccess access)
        {
            if (access != FileAccess.Read)
                throw new NotSupportedException("Only reading an existing archive is supported.");
            return new ZipStorer { _stream = stream, _readOnly = true, _comment = string.Empty };
        }

        public void AddFile(Compression method, string pathname, string filenameInZip, string comment)
        {
            using (FileStream source = new FileStream(pathname, FileMode.Open, FileAccess.Read))
                AddStream(method, filenameInZip, source, File.GetLastWriteTime(pathname), comment);
        }

        /// <summary>Reads the entries from the end-of-central-directory record of the archive.</summary>
        public List<ZipFileEntry> ReadCentralDir()
        {
            byte[] all = new byte[_stream.Length];
            _stream.Seek(0, SeekOrigin.Begin);
            int read = 0;
            while (read < all.Length)
            {
                int n = _stream.Read(all, read, all.Length - read);
                if (n <= 0) break;
                read += n;
            }
            int eocd = -1;
            for (int i = all.Length - 22; i >= 0; i--)
            {
                if (BitConverter.ToUInt32(all, i) == 0x06054b50u) { eocd = i; break; }
            }
            if (eocd < 0)
                throw new InvalidDataException("The archive has no central directory.");
            int count = BitConverter.ToUInt16(all, eocd + 10);
            int pos = (int)BitConverter.ToUInt32(all, eocd + 16);
            List<ZipFileEntry> result = new List<ZipFileEntry>();
            for (int k = 0; k < count; k++)
            {
                ushort flags = BitConverter.ToUInt16(all, pos + 8);
                Encoding enc = (flags & 0x0800) != 0 ? Encoding.UTF8 : Encoding.GetEncoding(437);
                int nameLen = BitConverter.ToUInt16(all, pos + 28);
                int extraLen = BitConverter.ToUInt16(all, pos + 30);
                int commentLen = BitConverter.ToUInt16(all, pos + 32);
                result.Add(new ZipFileEntry
                {
                    Method = (Compression)BitConverter.ToUInt16(all, pos + 10),
                    Crc32 = BitConverter.ToUInt32(all, pos + 16),
                    CompressedSize = BitConverter.ToUInt32(all, pos + 20),
                    FileSize = BitConverter.ToUInt32(all, pos + 24),
                    HeaderOffset = BitConverter.ToUInt32(all, pos + 42),
                    FilenameInZip = enc.GetString(all, pos + 46, nameLen),
                    Comment = enc.GetString(all, pos + 46 + nameLen + extraLen, commentLen),
                });
                pos += 46 + nameLen + extraLen + commentLen;
            }
            return result;
        }

        /// <summary>Writes the entry's data to a file, creating its folder; false when the method is unknown.</summary>
        public bool ExtractFile(ZipFileEntry entry, string filename)
        {
            string folder = Path.GetDirectoryName(filename);
            if (!string.IsNullOrEmpty(folder) && !Directory.Exists(folder))
                Directory.CreateDirectory(folder);
            if (entry.FilenameInZip.EndsWith("/"))
                return true;
            if (entry.Method != Compression.Store && entry.Method != Compression.Deflate)
                return false;

            byte[] header = new byte[30];
            _stream.Seek(entry.HeaderOffset, SeekOrigin.Begin);
            _stream.Read(header, 0, 30);
            long dataStart = entry.HeaderOffset + 30 + BitConverter.ToUInt16(header, 26) + BitConverter.ToUInt16(header, 28);
            byte[] packed = new byte[entry.CompressedSize];
            _stream.Seek(dataStart, SeekOrigin.Begin);
            int read = 0;
            while (read < packed.Length)
            {
                int n = _stream.Read(packed, read, packed.Length - read);
                if (n <= 0) break;
                read += n;
            }
            using (FileStream output = new FileStream(filename, FileMode.Create, FileAccess.Write))
            {
                if (entry.Method == Compression.Store)
                {
                    output.Write(packed, 0, packed.Length);
                }
                else
                {
                    using (DeflateStream ds = new DeflateStream(new MemoryStream(packed), CompressionMode.Decompress))
                        ds.CopyTo(output);
                }
            }
            return true;
        }

        public void AddStream(Compression method, string filenameInZip, Stream source, DateTime modTime, string comment)
        {
            Encoding enc = EncodeUTF8 ? Encoding.UTF8 : Encoding.GetEncoding(437);
            byte[] data;
            using (MemoryStream ms = new MemoryStream())
            {
                source.CopyTo(ms);
                data = ms.ToArray();
            }

            byte[] packed = data;
            if (method == Compression.Deflate)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    using (DeflateStream ds = new DeflateStream(ms, CompressionMode.Compress, true))
                        ds.Write(data, 0, data.Length);
                    packed = ms.ToArray();
                }
            }

            Entry e = new Entry
            {
                Method = method,
                Name = enc.GetBytes(filenameInZip.Replace('\\', '/')),
                Comment = enc.GetBytes(comment ?? string.Empty),
                Crc = Crc32(data),
                CompressedSize = (uint)packed.Length,
                Size = (uint)data.Length,
                HeaderOffset = (uint)_stream.Position,
                DosTime = (uint)(((modTime.Year - 1980) << 25) | (modTime.Month << 21) | (modTime.Day << 16)
                    | (modTime.Hour << 11) | (modTime.Minute << 5) | (modTime.Second / 2)),
            };

            BinaryWriter w = new BinaryWriter(_stream);
            w.Write(0x04034b50u);
            w.Write((ushort)20);
            w.Write((ushort)(EncodeUTF8 ? 0x0800 : 0));
            w.Write((ushort)e.Method);
            w.Write(e.DosTime);
            w.Write(e.Crc);
            w.Write(e.CompressedSize);
            w.Write(e.Size);
            w.Write((ushort)e.Name.Length);
            w.Write((ushort)0);
            w.Write(e.Name);
            w.Write(packed);
            w.Flush();
            _entries.Add(e);
        }

        public void Close()
        {
            if (_stream == null)
                return;
            if (_readOnly)
            {
                if (_ownsStream)
                    _stream.Dispose();
                _stream = null;
                return;
            }

            Encoding enc = EncodeUTF8 ? Encoding.UTF8 : Encoding.GetEncoding(437);
            BinaryWriter w = new BinaryWriter(_stream);
            uint dirOffset = (uint)_stream.Position;
            foreach (Entry e in _entries)
            {
                w.Write(0x02014b50u);
                w.Write((ushort)20);
                w.Write((ushort)20);
                w.Write((ushort)(EncodeUTF8 ? 0x0800 : 0));
                w.Write((ushort)e.Method);
                w.Write(e.DosTime);
                w.Write(e.Crc);
                w.Write(e.CompressedSize);
                w.Write(e.Size);
                w.Write((ushort)e.Name.Length);
                w.Write((ushort)0);
                w.Write((ushort)e.Comment.Length);
                w.Write((ushort)0);
                w.Write((ushort)0);
                w.Write(0u);
                w.Write(e.HeaderOffset);
                w.Write(e.Name);
                w.Write(e.Comment);
            }
            uint dirSize = (uint)_stream.Position - dirOffset;
            byte[] comment = enc.GetBytes(_comment);
            w.Write(0x06054b50u);
            w.Write((ushort)0);
            w.Write((ushort)0);
            w.Write((ushort)_entries.Count);
            w.Write((ushort)_entries.Count);
            w.Write(dirSize);
            w.Write(dirOffset);
            w.Write((ushort)comment.Length);
            w.Write(comment);
            w.Flush();
            if (_ownsStream)
                _stream.Dispose();
            _stream = null;
        }

        public void Dispose()
        {
            Close();
        }

        private static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            return ~crc;
        }
    }
}
