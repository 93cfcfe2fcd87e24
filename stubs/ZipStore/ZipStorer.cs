// Stand-in for the ZipStorer zip writer (namespace ZipStore) that no registry serves. Written from
// its callers: a zip archive is created on a stream, entries are added from streams, deflated or
// stored, and Close writes the central directory.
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

        public bool EncodeUTF8 = false;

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

        public void Close()
        {
            if (_stream == null)
                return;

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
