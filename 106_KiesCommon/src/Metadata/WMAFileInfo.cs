/*
 * Reads a Windows Media (ASF) file's header into a private Header object. The Header keeps every
 * header object as raw bytes in file order, along with the fields parsed from the objects it
 * knows. Every public call reads the file afresh through ReadHeader, which runs Parse on each
 * object. The writers then change the Header's text fields or its extended tag list through
 * Header.Set, and finish with WriteHeader. WriteHeader rebuilds the two description objects, keeps
 * every other header object, patches the file size in the file properties and copies everything
 * after the old header unchanged. No state is shared between calls besides the static object ids.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Kies.Interface.Multimedia;

namespace Kies.Common.Metadata
{
    /// <summary>
    /// Reads and writes the tags of Windows Media (ASF) files: WMA, ASF and PYA. The tags stand in
    /// the header's content description (title, author, description) and extended content
    /// description (WM/AlbumTitle, WM/Picture, ...) objects; writing rebuilds those two objects and
    /// keeps every other object as it was.
    /// </summary>
    public class WMAFileInfo
    {
        /// <summary>
        /// Each ASF object is a 16-byte id, a 64-bit size that counts its own 24 header bytes, then
        /// its data; these ids are compared in Parse and WriteHeader.
        /// </summary>
        private static readonly Guid HeaderId = new Guid("75B22630-668E-11CF-A6D9-00AA0062CE6C");
        private static readonly Guid FilePropertiesId = new Guid("8CABDCA1-A947-11CF-8EE4-00C00C205365");
        private static readonly Guid StreamPropertiesId = new Guid("B7DC0791-A9B7-11CF-8EE6-00C00C205365");
        private static readonly Guid ContentDescriptionId = new Guid("75B22633-668E-11CF-A6D9-00AA0062CE6C");
        private static readonly Guid ExtendedContentId = new Guid("D2D0A440-E307-11D2-97F0-00A0C95EA850");
        private static readonly Guid ContentEncryptionId = new Guid("2211B3FB-BD23-11D2-B4B7-00A0C955FC6E");
        private static readonly Guid AudioStreamId = new Guid("F8699E40-5B4D-11CF-A8FD-00805F5C442B");
        private static readonly Guid VideoStreamId = new Guid("BC19EFC0-5B4D-11CF-A8FD-00805F5C442B");

        /// <summary>
        /// Holds one parsed header; Objects keeps each header object's data, without its 24-byte id
        /// and size, in file order, so WriteHeader can write back the ones it does not rebuild.
        /// </summary>
        private class Header
        {
            public List<KeyValuePair<Guid, byte[]>> Objects = new List<KeyValuePair<Guid, byte[]>>();
            /// <summary>
            /// The header object's total size as read, which WriteHeader uses as the offset where
            /// the rest of the file starts.
            /// </summary>
            public long Size;
            public byte[] Reserved;
            public string Title = string.Empty, Author = string.Empty, Copyright = string.Empty, Description = string.Empty, Rating = string.Empty;
            /// <summary>
            /// Tags in file order; values are string, bool, uint, ulong, ushort or byte[] as Parse
            /// decoded them, and WriteHeader picks the stored type from the value's runtime type.
            /// </summary>
            public List<KeyValuePair<string, object>> Extended = new List<KeyValuePair<string, object>>();
            public bool HasAudio, HasVideo, Encrypted;
            public long PlayLength, Bitrate;
            public int SampleRate, Channels;

            /// <summary>
            /// Returns the first tag with that exact, case-sensitive name, or null when there is
            /// none.
            /// </summary>
            public object Get(string name)
            {
                foreach (KeyValuePair<string, object> e in Extended)
                    if (e.Key == name)
                        return e.Value;
                return null;
            }

            public void Set(string name, object value)
            {
                // Drops every tag of that name before adding, so a name is held at most once
                // afterward and the new value moves to the end of the list; a null or empty string
                // leaves the tag removed, which is how callers delete a tag.
                Extended.RemoveAll(e => e.Key == name);
                if (value != null && !(value is string && ((string)value).Length == 0))
                    Extended.Add(new KeyValuePair<string, object>(name, value));
            }
        }

        /// <summary>
        /// MT_VIDEO when the file carries a video stream, MT_AUDIO when it carries audio only, and
        /// MT_UNKNOWN when it is no ASF file.
        /// </summary>
        public EMediaType GetFileType(string filePath)
        {
            Header h = ReadHeader(filePath);
            if (h == null)
                return EMediaType.MT_UNKNOWN;
            // A file with both audio and video streams counts as video.
            if (h.HasVideo)
                return EMediaType.MT_VIDEO;
            return h.HasAudio ? EMediaType.MT_AUDIO : EMediaType.MT_UNKNOWN;
        }

        /// <summary>
        /// Fills the tags, the play length (seconds), the audio format and the album art; MediaProperty
        /// is 1 for a protected (encrypted) file. False when the file is no ASF file.
        /// </summary>
        public bool GetFileInfo(ref MusicInfo musicInfo)
        {
            Header h = ReadHeader(musicInfo.FilePath);
            if (h == null)
                return false;

            FileInfo file = new FileInfo(musicInfo.FilePath);
            musicInfo.FileName = file.Name;
            musicInfo.FileSize = (ulong)file.Length;
            musicInfo.Title = h.Title;
            musicInfo.Artist = h.Author;
            musicInfo.Comment = h.Description;
            // A missing tag gives an empty string through Text or 0 through Number, and Number
            // accepts both a stored uint and a text such as "2004".
            musicInfo.Album = Text(h.Get("WM/AlbumTitle"));
            musicInfo.AlbumArtist = Text(h.Get("WM/AlbumArtist"));
            musicInfo.Genre = Text(h.Get("WM/Genre"));
            musicInfo.Composer = Text(h.Get("WM/Composer"));
            musicInfo.Lyrics = Text(h.Get("WM/Lyrics"));
            musicInfo.TrackNo = Number(h.Get("WM/TrackNumber"));
            musicInfo.Year = Number(h.Get("WM/Year"));
            musicInfo.PlayLength = h.PlayLength;
            // Comes from the file properties object and is narrowed to int here.
            musicInfo.Bitrate = (int)h.Bitrate;
            musicInfo.SampleRate = h.SampleRate;
            musicInfo.StreamChannelCount = h.Channels;
            musicInfo.MediaProperty = h.Encrypted ? 1 : 0;
            musicInfo.AlbumArtBuffer = PictureData(h.Get("WM/Picture") as byte[]);
            return true;
        }

        /// <summary>
        /// Writes the tags back; the lyrics and the album art only when asked to.
        /// </summary>
        public bool SetFileInfo(MusicInfo musicInfo, bool updateLyrics, bool updateAlbumArt)
        {
            Header h = ReadHeader(musicInfo.FilePath);
            // Protected files are never rewritten.
            if (h == null || h.Encrypted)
                return false;

            h.Title = musicInfo.Title ?? string.Empty;
            h.Author = musicInfo.Artist ?? string.Empty;
            h.Description = musicInfo.Comment ?? string.Empty;
            h.Set("WM/AlbumTitle", musicInfo.Album);
            h.Set("WM/AlbumArtist", musicInfo.AlbumArtist);
            h.Set("WM/Genre", musicInfo.Genre);
            h.Set("WM/Composer", musicInfo.Composer);
            // A track number of 0 or less removes the tag; otherwise it is stored as a 32-bit
            // unsigned value (type 3), while the year is stored as text, e.g. 2004 becomes "2004".
            h.Set("WM/TrackNumber", musicInfo.TrackNo > 0 ? (object)(uint)musicInfo.TrackNo : null);
            h.Set("WM/Year", musicInfo.Year > 0 ? musicInfo.Year.ToString() : null);
            if (updateLyrics)
                h.Set("WM/Lyrics", musicInfo.Lyrics);
            // With updateAlbumArt true and a null AlbumArtBuffer, Picture returns null and the
            // picture tag is removed; a new picture is always written as front cover.
            if (updateAlbumArt)
                h.Set("WM/Picture", Picture(musicInfo.AlbumArtBuffer, ID3_PictureType.ID3PT_COVERFRONT));
            return WriteHeader(musicInfo.FilePath, h);
        }

        /// <summary>
        /// Replaces the picture of the file; a null buffer removes it.
        /// </summary>
        public bool UpdateAlbumArtEx(string filePath, byte[] imgBuffer, ID3_PictureType pictureType)
        {
            Header h = ReadHeader(filePath);
            if (h == null || h.Encrypted)
                return false;
            // Because Set drops every earlier WM/Picture, the file ends up with at most this one
            // picture.
            h.Set("WM/Picture", Picture(imgBuffer, pictureType));
            return WriteHeader(filePath, h);
        }

        public bool UpdateAlbumArt(string filePath, byte[] imgBuffer, ID3_PictureType pictureType)
        {
            return UpdateAlbumArtEx(filePath, imgBuffer, pictureType);
        }

        public bool GetAlbumArtEx(string filePath, out byte[] imgBuffer, ID3_PictureType pictureType)
        {
            Header h = ReadHeader(filePath);
            // Takes the image bytes of the first WM/Picture tag; false when the file is no ASF
            // file or has no picture that PictureData can unpack.
            imgBuffer = h == null ? null : PictureData(h.Get("WM/Picture") as byte[]);
            return imgBuffer != null;
        }

        /// <summary>
        /// Keeps the mood analysis of the track: the analyser's version and the four mood scores.
        /// </summary>
        public bool SetMoodEx(string filePath, short moodVer, int[] moodScores)
        {
            Header h = ReadHeader(filePath);
            // Fewer than four scores is refused, but when more are given all of them are stored.
            if (h == null || h.Encrypted || moodScores == null || moodScores.Length < 4)
                return false;
            h.Set("WM/MoodVersion", moodVer.ToString());
            // Scores are kept as one comma-joined text, e.g. {3, 0, 7, 1} becomes "3,0,7,1".
            h.Set("WM/Mood", string.Join(",", Array.ConvertAll(moodScores, s => s.ToString())));
            return WriteHeader(filePath, h);
        }

        /// <summary>
        /// The license state of a protected file is kept by the Windows Media DRM client; a file
        /// that is not protected has none.
        /// </summary>
        public bool TryGetLicenseState(string filePath, string propertyName, out string stateString)
        {
            stateString = string.Empty;
            return false;
        }

        #region ASF

        /// <summary>
        /// Returns null when the file is shorter than the header object's 30-byte fixed part, does
        /// not start with the header id, or when any read or Parse step throws, so a truncated or
        /// malformed header reads as no ASF file.
        /// </summary>
        private static Header ReadHeader(string filePath)
        {
            try
            {
                using (BinaryReader r = new BinaryReader(File.OpenRead(filePath)))
                {
                    if (r.BaseStream.Length < 30 || new Guid(r.ReadBytes(16)) != HeaderId)
                        return null;
                    Header h = new Header();
                    // Fixed part of the header object: size (8 bytes), object count (4) and two
                    // reserved bytes, which are kept to be written back as read.
                    h.Size = r.ReadInt64();
                    int count = r.ReadInt32();
                    h.Reserved = r.ReadBytes(2);
                    for (int i = 0; i < count; i++)
                    {
                        Guid id = new Guid(r.ReadBytes(16));
                        long size = r.ReadInt64();
                        // The object's size includes its own 16-byte id and 8-byte size, so 24 is
                        // taken off to get the data length.
                        byte[] data = r.ReadBytes((int)size - 24);
                        h.Objects.Add(new KeyValuePair<Guid, byte[]>(id, data));
                        Parse(h, id, data);
                    }
                    return h;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Reads fields from the objects it knows, with offsets counted after the 24-byte object
        /// header; other objects are only kept raw in Header.Objects.
        /// </summary>
        private static void Parse(Header h, Guid id, byte[] data)
        {
            if (id == FilePropertiesId)
            {
                // Play duration is in 100-nanosecond units and preroll in milliseconds: duration
                // 1,830,000,000 with preroll 3000 gives 183000 - 3000 = 180000 ms, so 180 seconds;
                // a negative difference is clamped to 0.
                long duration = BitConverter.ToInt64(data, 40);
                long preroll = BitConverter.ToInt64(data, 56);
                h.PlayLength = Math.Max(0, duration / 10000 - preroll) / 1000;
                // The 32-bit value at offset 76 is the file's maximum bitrate.
                h.Bitrate = BitConverter.ToUInt32(data, 76);
            }
            else if (id == StreamPropertiesId)
            {
                // The stream type id comes first. For audio, the type-specific data at offset 54
                // is a WAVEFORMATEX: the channel count follows its 2-byte format tag, and the
                // sample rate follows that.
                Guid type = new Guid(Sub(data, 0, 16));
                h.HasVideo |= type == VideoStreamId;
                if (type == AudioStreamId)
                {
                    h.HasAudio = true;
                    h.Channels = BitConverter.ToUInt16(data, 54 + 2);
                    h.SampleRate = BitConverter.ToInt32(data, 54 + 4);
                }
            }
            else if (id == ContentEncryptionId)
            {
                h.Encrypted = true;
            }
            else if (id == ContentDescriptionId)
            {
                int pos = 10;
                string[] texts = new string[5];
                for (int i = 0; i < 5; i++)
                {
                    int len = BitConverter.ToUInt16(data, i * 2);
                    // Trailing terminators are trimmed so the stored text has none; WriteHeader
                    // adds one back through Unicode.
                    texts[i] = Encoding.Unicode.GetString(data, pos, len).TrimEnd('\0');
                    pos += len;
                }
                h.Title = texts[0];
                h.Author = texts[1];
                h.Copyright = texts[2];
                h.Description = texts[3];
                h.Rating = texts[4];
            }
            else if (id == ExtendedContentId)
            {
                // Layout: a 16-bit descriptor count, then per descriptor a 16-bit name length, the
                // UTF-16 name, a 16-bit value type, a 16-bit value length and the value.
                int count = BitConverter.ToUInt16(data, 0);
                int pos = 2;
                for (int i = 0; i < count; i++)
                {
                    int nameLen = BitConverter.ToUInt16(data, pos);
                    string name = Encoding.Unicode.GetString(data, pos + 2, nameLen).TrimEnd('\0');
                    pos += 2 + nameLen;
                    int type = BitConverter.ToUInt16(data, pos);
                    int len = BitConverter.ToUInt16(data, pos + 2);
                    byte[] v = Sub(data, pos + 4, len);
                    pos += 4 + len;
                    object value;
                    // Types 0, 2, 3, 4 and 5 decode to string, bool, uint, ulong and ushort; any
                    // other type, byte arrays (type 1) included, is kept as raw bytes and is
                    // written back as type 1.
                    switch (type)
                    {
                        case 0: value = Encoding.Unicode.GetString(v).TrimEnd('\0'); break;
                        case 2: value = BitConverter.ToUInt32(v, 0) != 0; break;
                        case 3: value = BitConverter.ToUInt32(v, 0); break;
                        case 4: value = BitConverter.ToUInt64(v, 0); break;
                        case 5: value = BitConverter.ToUInt16(v, 0); break;
                        default: value = v; break;
                    }
                    h.Extended.Add(new KeyValuePair<string, object>(name, value));
                }
            }
        }

        /// <summary>
        /// Returns false if any step throws. The rest of the file after the old header is read
        /// whole into memory before the file is recreated, because File.Create truncates it.
        /// </summary>
        private static bool WriteHeader(string filePath, Header h)
        {
            try
            {
                MemoryStream cd = new MemoryStream();
                BinaryWriter w = new BinaryWriter(cd);
                // The content description object is rebuilt from the five texts: first all five
                // byte lengths, then the strings, each ending in the terminator Unicode appends.
                byte[][] texts = Array.ConvertAll(new[] { h.Title, h.Author, h.Copyright, h.Description, h.Rating }, Unicode);
                foreach (byte[] t in texts)
                    w.Write((ushort)t.Length);
                foreach (byte[] t in texts)
                    w.Write(t);

                MemoryStream ecd = new MemoryStream();
                w = new BinaryWriter(ecd);
                // Each value's type code comes from its runtime type, mirroring the decoding in
                // Parse, so tags read from the file go back with the type they came with, apart
                // from unknown types.
                w.Write((ushort)h.Extended.Count);
                foreach (KeyValuePair<string, object> e in h.Extended)
                {
                    byte[] name = Unicode(e.Key);
                    w.Write((ushort)name.Length);
                    w.Write(name);
                    object v = e.Value;
                    ushort type;
                    byte[] bytes;
                    if (v is string) { type = 0; bytes = Unicode((string)v); }
                    else if (v is bool) { type = 2; bytes = BitConverter.GetBytes((bool)v ? 1u : 0u); }
                    else if (v is uint) { type = 3; bytes = BitConverter.GetBytes((uint)v); }
                    else if (v is ulong) { type = 4; bytes = BitConverter.GetBytes((ulong)v); }
                    else if (v is ushort) { type = 5; bytes = BitConverter.GetBytes((ushort)v); }
                    else { type = 1; bytes = (byte[])v; }
                    w.Write(type);
                    w.Write((ushort)bytes.Length);
                    w.Write(bytes);
                }

                // The other objects keep their relative order, and the two rebuilt objects are
                // appended at the end of the header.
                List<KeyValuePair<Guid, byte[]>> objects = h.Objects.FindAll(o => o.Key != ContentDescriptionId && o.Key != ExtendedContentId);
                objects.Add(new KeyValuePair<Guid, byte[]>(ContentDescriptionId, cd.ToArray()));
                objects.Add(new KeyValuePair<Guid, byte[]>(ExtendedContentId, ecd.ToArray()));

                // 30 is the header object's fixed part (16-byte id, 8-byte size, 4-byte count, 2
                // reserved bytes), and each object adds its 24-byte header plus its data; e.g.
                // objects of 100 and 50 data bytes give 30 + 124 + 74 = 228.
                long headerSize = 30;
                foreach (KeyValuePair<Guid, byte[]> o in objects)
                    headerSize += 24 + o.Value.Length;

                byte[] rest;
                using (FileStream f = File.OpenRead(filePath))
                {
                    f.Position = h.Size;
                    rest = new byte[f.Length - h.Size];
                    f.Read(rest, 0, rest.Length);
                }

                using (BinaryWriter o = new BinaryWriter(File.Create(filePath)))
                {
                    o.Write(HeaderId.ToByteArray());
                    o.Write(headerSize);
                    o.Write(objects.Count);
                    o.Write(h.Reserved);
                    foreach (KeyValuePair<Guid, byte[]> obj in objects)
                    {
                        byte[] data = obj.Value;
                        // The file properties object stores the whole file size at data offset 16,
                        // so a copy is patched with the new header size plus the unchanged rest;
                        // the Header's own bytes stay as read.
                        if (obj.Key == FilePropertiesId)
                        {
                            data = (byte[])data.Clone();
                            Array.Copy(BitConverter.GetBytes(headerSize + rest.Length), 0, data, 16, 8);
                        }
                        o.Write(obj.Key.ToByteArray());
                        o.Write((long)(24 + data.Length));
                        o.Write(data);
                    }
                    o.Write(rest);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// WM/Picture: picture type, data length, MIME type, description, then the image bytes.
        /// </summary>
        private static byte[] Picture(byte[] image, ID3_PictureType pictureType)
        {
            // A null image gives null, which Header.Set turns into removing the tag. The MIME type
            // is always written as image/jpeg with an empty description, each as UTF-16 with a
            // terminator.
            if (image == null)
                return null;
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write((byte)pictureType);
            w.Write(image.Length);
            w.Write(Unicode("image/jpeg"));
            w.Write(Unicode(string.Empty));
            w.Write(image);
            return ms.ToArray();
        }

        private static byte[] PictureData(byte[] picture)
        {
            // Reverses Picture: a type byte, a 32-bit data length at offset 1, then the MIME type
            // and description as terminator-ended UTF-16 strings, which the loop skips by scanning
            // two bytes at a time for a zero pair.
            if (picture == null || picture.Length < 5)
                return null;
            int length = BitConverter.ToInt32(picture, 1);
            int pos = 5;
            for (int skipped = 0; skipped < 2; skipped++)
            {
                while (pos + 1 < picture.Length && (picture[pos] != 0 || picture[pos + 1] != 0))
                    pos += 2;
                pos += 2;
            }
            // Traced for a 100-byte image written by Picture: the MIME type fills bytes 5-26, with
            // its terminator at 25-26, so pos becomes 27; the empty description's terminator moves
            // it to 29, and 29 + 100 = 129 equals the tag length. A length that runs past the end
            // gives null.
            return pos + length <= picture.Length ? Sub(picture, pos, length) : null;
        }

        private static byte[] Unicode(string text)
        {
            // Always appends a UTF-16 terminator, so "Abc" gives 8 bytes and null or empty gives
            // 2; every length written into the header counts it.
            return Encoding.Unicode.GetBytes((text ?? string.Empty) + "\0");
        }

        private static byte[] Sub(byte[] data, int offset, int length)
        {
            byte[] part = new byte[length];
            // Throws when the range runs past the data; during a read that lands in ReadHeader's
            // catch and gives null.
            Array.Copy(data, offset, part, 0, length);
            return part;
        }

        private static string Text(object value)
        {
            return value == null ? string.Empty : value.ToString();
        }

        private static int Number(object value)
        {
            int n;
            // Gives 0 for a missing tag or for text that is not a whole number.
            return value != null && int.TryParse(value.ToString(), out n) ? n : 0;
        }

        #endregion
    }
}
