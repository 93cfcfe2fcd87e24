// Stand-in for the ZipStorer zip writer (namespace ZipStore) that no registry serves. Written from
// its callers: a zip archive is created on a stream, entries are added from streams, deflated or
// stored, and Close writes the central directory; an archive opened from a file for reading lists its
// central directory and extracts stored or deflated entries.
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

        /// <summary>
        /// One entry of the central directory, as ReadCentralDir lists it.
        /// </summary>
        public struct ZipFileEntry
        {
            public Compression Method;
            public string FilenameInZip;
            public uint FileSize, CompressedSize, HeaderOffset, Crc32;
        }

        public bool EncodeUTF8 = false;
        private FileAccess _access = FileAccess.Write;

        private Stream _stream;
        private string _comment;
        private readonly List<Entry> _entries = new List<Entry>();

        public static ZipStorer Create(Stream stream, string comment)
        {
            return new ZipStorer { _stream = stream, _comment = comment ?? string.Empty };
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

        public static ZipStorer Open(string filename, FileAccess access)
        {
            return new ZipStorer { _stream = new FileStream(filename, FileMode.Open, access), _access = access };
        }

        public List<ZipFileEntry> ReadCentralDir()
        {
            // The end record (22 bytes plus a comment) is searched for from the end of the file.
            BinaryReader r = new BinaryReader(_stream);
            long pos = _stream.Length - 22;
            for (; pos >= 0; pos--)
            {
                _stream.Position = pos;
                if (r.ReadUInt32() == 0x06054b50u)
                    break;
            }
            if (pos < 0)
                throw new InvalidDataException("no zip central directory");
            _stream.Position = pos + 10;
            int count = r.ReadUInt16();
            r.ReadUInt32();
            _stream.Position = r.ReadUInt32();

            List<ZipFileEntry> result = new List<ZipFileEntry>();
            for (int i = 0; i < count; i++)
            {
                if (r.ReadUInt32() != 0x02014b50u)
                    throw new InvalidDataException("bad zip central directory");
                r.ReadUInt16();
                r.ReadUInt16();
                ushort flags = r.ReadUInt16();
                ZipFileEntry e = new ZipFileEntry();
                e.Method = (Compression)r.ReadUInt16();
                r.ReadUInt32();
                e.Crc32 = r.ReadUInt32();
                e.CompressedSize = r.ReadUInt32();
                e.FileSize = r.ReadUInt32();
                int nameLen = r.ReadUInt16(), extraLen = r.ReadUInt16(), commentLen = r.ReadUInt16();
                _stream.Position += 8;
                e.HeaderOffset = r.ReadUInt32();
                Encoding enc = (flags & 0x0800) != 0 || EncodeUTF8 ? Encoding.UTF8 : Encoding.GetEncoding(437);
                e.FilenameInZip = enc.GetString(r.ReadBytes(nameLen));
                _stream.Position += extraLen + commentLen;
                result.Add(e);
            }
            return result;
        }

        /// <summary>
        /// Writes the entry to filename, creating its folder; a folder entry only creates the folder.
        /// </summary>
        public bool ExtractFile(ZipFileEntry entry, string filename)
        {
            string folder = Path.GetDirectoryName(filename);
            if (!string.IsNullOrEmpty(folder))
                Directory.CreateDirectory(folder);
            if (entry.FilenameInZip.EndsWith("/"))
                return true;

            BinaryReader r = new BinaryReader(_stream);
            _stream.Position = entry.HeaderOffset + 26;
            int skip = r.ReadUInt16() + r.ReadUInt16();
            _stream.Position += skip;
            byte[] packed = r.ReadBytes((int)entry.CompressedSize);

            using (FileStream output = new FileStream(filename, FileMode.Create, FileAccess.Write))
            {
                if (entry.Method == Compression.Store)
                    output.Write(packed, 0, packed.Length);
                else if (entry.Method == Compression.Deflate)
                    using (DeflateStream ds = new DeflateStream(new MemoryStream(packed), CompressionMode.Decompress))
                        ds.CopyTo(output);
                else
                    return false;
            }
            return true;
        }

        public void Close()
        {
            if (_stream == null)
                return;
            if (_access == FileAccess.Read)
            {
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
