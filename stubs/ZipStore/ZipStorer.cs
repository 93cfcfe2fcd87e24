// Stand-in for the ZipStorer zip writer (namespace ZipStore) that no registry serves. Written from
// its callers: a zip archive is created on a stream, entries are added from streams, deflated or
// stored, and Close writes the central directory; an archive opened for reading lists its central
// directory and extracts entries.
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
        }

        public bool EncodeUTF8 = false;
        private bool _reading, _ownsStream;

        private Stream _stream;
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

        public void AddFile(Compression method, string pathname, string filenameInZip, string comment)
        {
            using (FileStream source = new FileStream(pathname, FileMode.Open, FileAccess.Read))
            {
                AddStream(method, filenameInZip, source, File.GetLastWriteTime(pathname), comment);
            }
        }

        /// <summary>
        /// Unlike ZipStorer, which throws InvalidOperationException when a file is added to an
        /// archive opened for reading, this stub makes no such check.
        /// </summary>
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
            ZipStorer zip = Open(new FileStream(filename, FileMode.Open, access == FileAccess.Read ? FileAccess.Read : FileAccess.ReadWrite), access);
            zip._ownsStream = true;
            return zip;
        }

        /// <summary>
        /// Unlike ZipStorer, which reads the central directory as soon as it opens a stream and
        /// throws InvalidDataException when that fails, this stub reads nothing here;
        /// ReadCentralDir later gives an empty list when no end record is found.
        /// </summary>
        public static ZipStorer Open(Stream stream, FileAccess access)
        {
            return new ZipStorer { _stream = stream, _reading = true };
        }

        public List<ZipFileEntry> ReadCentralDir()
        {
            BinaryReader r = new BinaryReader(_stream);
            // the end record is the last signature 0x06054b50 (a comment may follow it)
            long pos = _stream.Length - 22;
            for (; pos >= 0; pos--)
            {
                _stream.Position = pos;
                if (r.ReadUInt32() == 0x06054b50u)
                    break;
            }
            List<ZipFileEntry> result = new List<ZipFileEntry>();
            if (pos < 0)
                return result;
            _stream.Position = pos + 10;
            int count = r.ReadUInt16();
            r.ReadUInt32();
            _stream.Position = r.ReadUInt32();
            for (int i = 0; i < count; i++)
            {
                if (r.ReadUInt32() != 0x02014b50u)
                    break;
                r.ReadBytes(4);
                ushort flags = r.ReadUInt16();
                ZipFileEntry e = new ZipFileEntry();
                e.Method = (Compression)r.ReadUInt16();
                r.ReadBytes(8);
                e.CompressedSize = r.ReadUInt32();
                e.FileSize = r.ReadUInt32();
                int nameLen = r.ReadUInt16(), extraLen = r.ReadUInt16(), commentLen = r.ReadUInt16();
                r.ReadBytes(8);
                e.HeaderOffset = r.ReadUInt32();
                Encoding enc = (flags & 0x0800) != 0 ? Encoding.UTF8 : Encoding.GetEncoding(437);
                e.FilenameInZip = enc.GetString(r.ReadBytes(nameLen));
                r.ReadBytes(extraLen + commentLen);
                result.Add(e);
            }
            return result;
        }

        public bool ExtractFile(ZipFileEntry entry, Stream target)
        {
            BinaryReader r = new BinaryReader(_stream);
            _stream.Position = entry.HeaderOffset;
            if (r.ReadUInt32() != 0x04034b50u)
                return false;
            _stream.Position = entry.HeaderOffset + 26;
            int skip = r.ReadUInt16() + r.ReadUInt16();
            _stream.Position += skip;
            byte[] packed = r.ReadBytes((int)entry.CompressedSize);
            if (entry.Method == Compression.Store)
            {
                target.Write(packed, 0, packed.Length);
                return true;
            }
            if (entry.Method != Compression.Deflate)
                return false;
            using (DeflateStream ds = new DeflateStream(new MemoryStream(packed), CompressionMode.Decompress))
                ds.CopyTo(target);
            return true;
        }

        public bool ExtractFile(ZipFileEntry entry, string filename)
        {
            string dir = Path.GetDirectoryName(filename);
            if (!string.IsNullOrEmpty(dir))
                Directory.CreateDirectory(dir);
            using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write))
                return ExtractFile(entry, fs);
        }

        public void Close()
        {
            if (_stream == null)
                return;
            if (_reading)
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
