/*
 * Builds small WMA, MP4, MP3, WAV and Ogg Vorbis files and EPUB books byte by byte in a temporary
 * folder, then reads their tags through the program's metadata readers. Several tests also write a
 * changed tag back and read it again. The write helpers share only the folder field. They lay out
 * each container's headers so that the lengths, sizes and sample rates the tests assert follow
 * from the written numbers. The static constructor quiets the program's logger before any test
 * runs, and Dispose removes the folder after each test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Kies.Common.Metadata;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.Metadata;
using Kies.Interface.Util;
using Microsoft.Win32;
using Xunit;

namespace Kies.Common.Multimedia.Tests
{
    public class MetadataTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID in the name keeps folders apart; xUnit builds one instance per test, so
        /// each test writes into its own folder.
        /// </summary>
        private readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "MultimediaTest" + Guid.NewGuid().ToString("N"))).FullName;

        static MetadataTests()
        {
            // The program's logger writes through OutputDebugString in kernel32, which Mono lacks:
            // its level, read once from the registry, is set to FATAL for this run, so that it
            // writes nothing; the setting is then put back as it was.
            string root = Kies.Common.Util.RegistryManager.Root;
            // Kept so that the user's own level can be restored once the logger has taken FATAL.
            object previous = Registry.GetValue(root, "LogLevel", null);
            Registry.SetValue(root, "LogLevel", (int)LOG_LEVEL.FATAL);
            // Logging once here makes the logger take its level now, while FATAL is set, so the
            // restore below no longer reaches it.
            Kies.Common.Util.OBRARENLogger.Log(string.Empty, LOG_LEVEL.DEBUG);
            if (previous != null)
                Registry.SetValue(root, "LogLevel", previous);
            else
                Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\Kies2.0", true).DeleteValue("LogLevel", false);
        }

        public void Dispose()
        {
            // The recursive delete removes every file the test wrote, rewritten ones included.
            Directory.Delete(_folder, true);
        }

        #region files the tests write

        /// <summary>
        /// UTF-16 little-endian text with a two-byte null terminator; the length fields written
        /// before these strings count those bytes, so "ab" gives 6.
        /// </summary>
        private static byte[] Unicode(string s) { return Encoding.Unicode.GetBytes(s + "\0"); }

        private static void AsfObject(BinaryWriter w, string guid, byte[] data)
        {
            // An ASF object is its GUID, then a 64-bit size that counts these 24 bytes of GUID and
            // size as well as the data; 26 data bytes give a size of 50.
            w.Write(new Guid(guid).ToByteArray());
            w.Write((long)(24 + data.Length));
            w.Write(data);
        }

        /// <summary>
        /// A WMA file: header with file and audio stream properties, title/author and extended
        /// tags, then an empty data object.
        /// </summary>
        private string WriteWma(string title, string author, string album, uint track, double seconds)
        {
            // Each entry pairs an object's GUID with its body; the header object written below
            // needs their count and summed sizes, so all bodies are built first.
            var objects = new List<KeyValuePair<string, byte[]>>();
            var ms = new MemoryStream(); var w = new BinaryWriter(ms);
            // File properties body: file ID, file size, creation date and packet count are left
            // zero.
            w.Write(new byte[16]); w.Write(0L); w.Write(0L); w.Write(0L);
            // Play duration is in 100-nanosecond units and includes the 3000 ms preroll written
            // two fields later; 5 seconds gives 5e7 + 3e7 = 80,000,000, and taking the preroll off
            // gives back the 5 the test asserts. The last field is a 128000 bit/s maximum bitrate.
            w.Write((long)(seconds * 1e7) + 30000000L); w.Write(0L); w.Write(3000L); w.Write(2); w.Write(0); w.Write(0); w.Write(128000);
            objects.Add(new KeyValuePair<string, byte[]>("8CABDCA1-A947-11CF-8EE4-00C00C205365", ms.ToArray()));

            ms = new MemoryStream(); w = new BinaryWriter(ms);
            // Stream properties body: the stream type GUID, a zeroed error-correction type and a
            // zero time offset.
            w.Write(new Guid("F8699E40-5B4D-11CF-A8FD-00805F5C442B").ToByteArray()); w.Write(new byte[16]); w.Write(0L);
            // 18 is the byte length of the format structure on the next line (2+2+4+4+2+2+2);
            // there is no error-correction data, and the stream number is 1.
            w.Write(18); w.Write(0); w.Write((short)1); w.Write(0);
            // Audio format: tag, 2 channels, 44100 Hz, 16000 bytes per second (128000 bit/s
            // divided by 8), block align 1, 16 bits and no extra bytes; the 44100 is the
            // SampleRate the test reads.
            w.Write((short)0x161); w.Write((short)2); w.Write(44100); w.Write(16000); w.Write((short)1); w.Write((short)16); w.Write((short)0);
            objects.Add(new KeyValuePair<string, byte[]>("B7DC0791-A9B7-11CF-8EE6-00C00C205365", ms.ToArray()));

            ms = new MemoryStream(); w = new BinaryWriter(ms);
            // The content description holds five strings in fixed order; only title and author are
            // filled, and the other three are empty but still take their two-byte terminator.
            byte[][] texts = { Unicode(title), Unicode(author), Unicode(""), Unicode(""), Unicode("") };
            // All five byte lengths come before all five strings, so the two loops can't be
            // merged.
            foreach (byte[] t in texts) w.Write((short)t.Length);
            foreach (byte[] t in texts) w.Write(t);
            objects.Add(new KeyValuePair<string, byte[]>("75B22633-668E-11CF-A6D9-00AA0062CE6C", ms.ToArray()));

            ms = new MemoryStream(); w = new BinaryWriter(ms);
            // Extended content description: two descriptors, each written as name length, name,
            // value type, value length and value.
            w.Write((short)2);
            // Value type 0 marks a UTF-16 string value.
            w.Write((short)Unicode("WM/AlbumTitle").Length); w.Write(Unicode("WM/AlbumTitle")); w.Write((short)0); w.Write((short)Unicode(album).Length); w.Write(Unicode(album));
            // Value type 3 marks a 32-bit number, hence the length 4 and the uint track written as
            // four bytes.
            w.Write((short)Unicode("WM/TrackNumber").Length); w.Write(Unicode("WM/TrackNumber")); w.Write((short)3); w.Write((short)4); w.Write(track);
            objects.Add(new KeyValuePair<string, byte[]>("D2D0A440-E307-11D2-97F0-00A0C95EA850", ms.ToArray()));

            string path = Path.Combine(_folder, "song.wma");
            using (var f = new BinaryWriter(File.Create(path)))
            {
                // The header object's own fixed part is 30 bytes (16 GUID, 8 size, 4 object count,
                // 2 reserved); its size then adds every child object with its 24-byte header.
                long size = 30;
                foreach (var o in objects) size += 24 + o.Value.Length;
                // The count covers only the children in objects; the two reserved bytes are
                // written as 1 and 2.
                f.Write(new Guid("75B22630-668E-11CF-A6D9-00AA0062CE6C").ToByteArray()); f.Write(size); f.Write(objects.Count); f.Write((byte)1); f.Write((byte)2);
                foreach (var o in objects) AsfObject(f, o.Key, o.Value);
                // The data object follows the header object and is left out of its size and count;
                // its 26 zero bytes are file ID, packet count and two reserved bytes, so the file
                // holds no packets.
                AsfObject(f, "75B22636-668E-11CF-A6D9-00AA0062CE6C", new byte[26]);
            }
            return path;
        }

        private static byte[] Box(string type, params byte[][] parts)
        {
            // An MP4 box is a 32-bit big-endian size that counts its own 8-byte header plus all
            // parts, then a four-character type; a box with no parts, such as the empty mdat, is
            // just 8 bytes.
            var ms = new MemoryStream();
            int size = 8;
            foreach (byte[] p in parts) size += p.Length;
            ms.Write(new[] { (byte)(size >> 24), (byte)(size >> 16), (byte)(size >> 8), (byte)size }, 0, 4);
            ms.Write(Encoding.GetEncoding(28591).GetBytes(type), 0, 4);
            foreach (byte[] p in parts) ms.Write(p, 0, p.Length);
            return ms.ToArray();
        }

        private static byte[] Big(int value, int bytes)
        {
            // Big-endian encoding of value's low bytes: Big(1000, 4) gives 00 00 03 E8, and
            // Big(640, 2) gives 02 80.
            byte[] b = new byte[bytes];
            for (int i = 0; i < bytes; i++) b[bytes - 1 - i] = (byte)(value >> (8 * i));
            return b;
        }

        /// <summary>
        /// An MP4 file: a movie of the given length with one video track of the given size and
        /// a title tag.
        /// </summary>
        private string WriteMp4(int width, int height, int seconds, string title)
        {
            // Movie header body: 12 zero bytes for version, flags and the two dates, a timescale
            // of 1000 per second, and a duration in those units, so 12 seconds is 12000; the 80
            // bytes pad the body to its 100-byte version-0 length.
            byte[] mvhd = Box("mvhd", new byte[12], Big(1000, 4), Big(seconds * 1000, 4), new byte[80]);
            // Handler type "vide" follows version, flags and a predefined field; the 13 bytes are
            // reserved fields and an empty name's terminator.
            byte[] hdlr = Box("hdlr", new byte[8], Encoding.ASCII.GetBytes("vide"), new byte[13]);
            // Visual sample entry: 24 bytes of reserved fields and data reference index come
            // before the 16-bit width and height the test asserts, and 50 bytes of the remaining
            // fields follow.
            byte[] avc1 = Box("avc1", new byte[24], Big(width, 2), Big(height, 2), new byte[50]);
            // Sample description: version and flags, then an entry count of 1 for the single avc1
            // entry.
            byte[] stsd = Box("stsd", new byte[4], Big(1, 4), avc1);
            // The trak, mdia, minf, stbl, stsd nesting puts the handler and the sample entry where
            // a reader looks for track type and frame size.
            byte[] trak = Box("trak", Box("mdia", hdlr, Box("minf", Box("stbl", stsd))));
            // Title item: a data box whose type field 1 marks UTF-8 text, a four-byte zero locale,
            // then the title bytes.
            byte[] nam = Box("\u00a9nam", Box("data", Big(1, 4), new byte[4], Encoding.UTF8.GetBytes(title)));
            // meta is a full box, so four version and flag bytes come before its ilst child.
            byte[] udta = Box("udta", Box("meta", new byte[4], Box("ilst", nam)));
            string path = Path.Combine(_folder, "clip.mp4");
            using (var f = File.Create(path))
            {
                // ftyp with brand isom and a zero minor version, then the movie box, then an empty
                // mdat, so the file holds no media samples.
                foreach (byte[] b in new[] { Box("ftyp", Encoding.ASCII.GetBytes("isom"), new byte[4]), Box("moov", mvhd, trak, udta), Box("mdat") })
                    f.Write(b, 0, b.Length);
            }
            return path;
        }

        private static byte[] Concat(params byte[][] parts)
        {
            var ms = new MemoryStream();
            foreach (byte[] b in parts) ms.Write(b, 0, b.Length);
            return ms.ToArray();
        }

        /// <summary>
        /// An MP3 file: an ID3v2.3 tag with the given text frames (none: no tag), then twenty
        /// silent MPEG-1 layer III frames (128 kbit/s, 44.1 kHz).
        /// </summary>
        private string WriteMp3(string name, params string[] frames)
        {
            var tag = new MemoryStream();
            // frames holds ID and text pairs; the i + 1 bound drops a trailing ID that has no
            // text.
            for (int i = 0; i + 1 < frames.Length; i += 2)
            {
                byte[] text = Encoding.ASCII.GetBytes(frames[i + 1]);
                // ID3v2.3 frame: four-char ID, then a big-endian size that counts the text plus
                // one encoding byte, then the two flag bytes and encoding byte 0, then the text;
                // "Morning" gives size 8.
                byte[] frame = Concat(Encoding.ASCII.GetBytes(frames[i]), Big(text.Length + 1, 4), new byte[3], text);
                tag.Write(frame, 0, frame.Length);
            }
            // Tag header: "ID3", version 3.0, no flags, then a size in four 7-bit bytes of which
            // only the last two are filled, which holds for tags under 16384 bytes. With no frames
            // no header is written, so the file is untagged.
            byte[] header = frames.Length == 0 ? new byte[0] : Concat(Encoding.ASCII.GetBytes("ID3"), new byte[] { 3, 0, 0, 0, 0, (byte)(tag.Length >> 7), (byte)(tag.Length & 0x7f) });
            string path = Path.Combine(_folder, name);
            using (var f = File.Create(path))
            {
                f.Write(header, 0, header.Length);
                tag.WriteTo(f);
                // Each frame is one MPEG-1 layer III frame at 128 kbit/s and 44.1 kHz without
                // padding: 144 × 128000 / 44100 = 417.96, cut to 417 bytes. The bytes after the
                // four header bytes stay zero.
                for (int i = 0; i < 20; i++)
                {
                    byte[] audio = new byte[417];
                    audio[0] = 0xFF; audio[1] = 0xFB; audio[2] = 0x90; audio[3] = 0x64;
                    f.Write(audio, 0, audio.Length);
                }
            }
            return path;
        }

        /// <summary>
        /// A WAV file: a tenth of a second of silence, 44.1 kHz stereo, 16 bits.
        /// </summary>
        private string WriteWav(string name)
        {
            string path = Path.Combine(_folder, name);
            // A tenth of a second of 44100 Hz stereo 16-bit audio is 4410 × 2 × 2 = 17640 bytes.
            byte[] data = new byte[17640];
            // The RIFF size counts everything after its own 8 bytes: 4 for WAVE, 24 for the fmt
            // chunk with its header and 8 for the data header, hence 36 plus the data. fmt holds
            // PCM format 1, 2 channels, 44100 Hz, 176400 bytes per second (44100 × 4), block align
            // 4 and 16 bits.
            File.WriteAllBytes(path, Concat(Encoding.ASCII.GetBytes("RIFF"), Little((uint)(36 + data.Length)), Encoding.ASCII.GetBytes("WAVEfmt "),
                Little(16), new byte[] { 1, 0, 2, 0 }, Little(44100), Little(176400), new byte[] { 4, 0, 16, 0 }, Encoding.ASCII.GetBytes("data"), Little((uint)data.Length), data));
            return path;
        }

        private static byte[] Little(uint value)
        {
            // Four bytes in BitConverter's machine order, which the RIFF, Vorbis and Ogg fields
            // here take as little-endian.
            return BitConverter.GetBytes(value);
        }

        private static byte[] VorbisString(string s)
        {
            byte[] b = Encoding.UTF8.GetBytes(s);
            // A Vorbis comment string is a 32-bit length in bytes, not chars, followed by the
            // UTF-8 bytes with no terminator.
            return Concat(Little((uint)b.Length), b);
        }

        /// <summary>
        /// One Ogg page holding whole packets, with its CRC.
        /// </summary>
        private static byte[] OggPage(byte flags, long granule, uint sequence, params byte[][] packets)
        {
            var lacing = new List<byte>();
            foreach (byte[] p in packets)
            {
                // Ogg lacing: one 255 for each full 255 bytes, then the remainder, so a 300-byte
                // packet gives 255, 45. A 255-byte packet gives 255, 0, where the 0 marks its end.
                for (int n = p.Length; n >= 255; n -= 255) lacing.Add(255);
                lacing.Add((byte)(p.Length % 255));
            }
            // Page header: capture pattern, version 0, header flags, 64-bit granule position,
            // stream serial 1, page sequence, a zeroed CRC field, the segment count and the lacing
            // table, then the packets' data. The segment count is one byte, so a page holds at
            // most 255 lacing values.
            byte[] page = Concat(Encoding.ASCII.GetBytes("OggS"), new byte[] { 0, flags }, BitConverter.GetBytes(granule), Little(1), Little(sequence), new byte[4], new[] { (byte)lacing.Count }, lacing.ToArray(), Concat(packets));
            // CRC-32 with polynomial 04C11DB7, initial value 0, no bit reflection and no final
            // inversion, taken over the whole page while its CRC field is still zero.
            uint crc = 0;
            foreach (byte b in page)
            {
                crc ^= (uint)b << 24;
                for (int i = 0; i < 8; i++) crc = (crc & 0x80000000) != 0 ? (crc << 1) ^ 0x04C11DB7 : crc << 1;
            }
            // The CRC field starts at byte 22: 4 + 1 + 1 + 8 + 4 + 4.
            Array.Copy(Little(crc), 0, page, 22, 4);
            return page;
        }

        /// <summary>
        /// An Ogg Vorbis file of two seconds (44.1 kHz stereo, 128 kbit/s nominal) whose comment
        /// header holds the given FIELD=value comments.
        /// </summary>
        private string WriteOgg(params string[] comments)
        {
            byte[] vorbis = Encoding.ASCII.GetBytes("vorbis");
            // Identification header: packet type 1, "vorbis", version 0, 2 channels, 44100 Hz,
            // bitrates of maximum 0, nominal 128000 and minimum 0, then the block size byte and
            // the framing byte.
            byte[] id = Concat(new byte[] { 1 }, vorbis, Little(0), new byte[] { 2 }, Little(44100), Little(0), Little(128000), Little(0), new byte[] { 0xB8, 1 });
            // Comment header: packet type 3, "vorbis", the vendor string and the comment count,
            // then each FIELD=value string and the framing byte 1 added after the loop.
            var list = new List<byte[]> { new byte[] { 3 }, vorbis, VorbisString("test"), Little((uint)comments.Length) };
            foreach (string c in comments) list.Add(VorbisString(c));
            list.Add(new byte[] { 1 });
            // Setup header: packet type 5 and "vorbis", followed by eight zero bytes.
            byte[] setup = Concat(new byte[] { 5 }, vorbis, new byte[8]);
            string path = Path.Combine(_folder, "song.ogg");
            // Flag 2 marks the first page, which holds the identification header alone, and the
            // second page carries the comment and setup headers. Flag 4 marks the last page, whose
            // granule 88200 is 2 s × 44100 samples. Sequence numbers run 0, 1, 2.
            File.WriteAllBytes(path, Concat(OggPage(2, 0, 0, id), OggPage(0, 0, 1, Concat(list.ToArray()), setup), OggPage(4, 88200, 2, new byte[16])));
            return path;
        }

        #endregion

        /// <summary>
        /// WMAMetadataManager, which the metadata facade picks for .wma, implements the artwork
        /// interface with WPF image types that Mono cannot load, so the tags are read and written
        /// through the reader it uses.
        /// </summary>
        [Fact]
        public void WmaTagsAreReadAndWrittenBack()
        {
            // Five seconds, track 3 and a 44100 Hz stream, so each assert below follows from a
            // written field.
            string path = WriteWma("First Song", "The Band", "The Album", 3, 5);
            var wma = new WMAFileInfo();

            Assert.Equal(EMediaType.MT_AUDIO, wma.GetFileType(path));
            MusicInfo music = new MusicInfo(path);
            Assert.True(wma.GetFileInfo(ref music));
            Assert.Equal("First Song", music.Title);
            Assert.Equal("The Band", music.Artist);
            Assert.Equal("The Album", music.Album);
            Assert.Equal(3, music.TrackNo);
            Assert.Equal(5, music.PlayLength);
            Assert.Equal(44100f, music.SampleRate);

            music.Title = "Renamed";
            music.Album = "Other Album";
            music.AlbumArtBuffer = new byte[] { 1, 2, 3 };
            // The new title, album and artwork bytes are written into the same file; the reread
            // checks that artist and length survive the rewrite.
            Assert.True(wma.SetFileInfo(music, false, true));

            MusicInfo again = new MusicInfo(path);
            Assert.True(wma.GetFileInfo(ref again));
            Assert.Equal("Renamed", again.Title);
            Assert.Equal("Other Album", again.Album);
            Assert.Equal("The Band", again.Artist);
            Assert.Equal(5, again.PlayLength);
            Assert.Equal(new byte[] { 1, 2, 3 }, again.AlbumArtBuffer);
        }

        [Fact]
        public void Mp4VideoFormatAndTitleAreRead()
        {
            string path = WriteMp4(640, 360, 12, "Holiday");

            VideoMetadata video;
            Assert.True(new MetadataManagerFacade().GetVideoMetadata(path, out video));
            Assert.Equal(640, video.Width);
            Assert.Equal(360, video.Height);
            Assert.Equal(12, video.Duration);
            Assert.Equal("Holiday", video.Title);
        }

        [Fact]
        public void FilesThatAreNotWhatTheirExtensionSaysAreRefused()
        {
            string wma = Path.Combine(_folder, "fake.wma");
            // Text where the ASF header should be: the reader refuses the file even though its
            // extension is .wma.
            File.WriteAllText(wma, "not an asf file");
            string mp4 = Path.Combine(_folder, "fake.mp4");
            File.WriteAllText(mp4, "not an mp4 file either");
            MusicInfo music = new MusicInfo(wma);
            Assert.False(new WMAFileInfo().GetFileInfo(ref music));
            Assert.Equal(EMediaType.MT_UNKNOWN, new WMAFileInfo().GetFileType(wma));
            VideoMetadata video;
            Assert.False(new MetadataManagerFacade().GetVideoMetadata(mp4, out video));
        }

        [Fact]
        public void Mp3TagsAreReadAndATitleWrittenBack()
        {
            // Year and track come back as the numbers 2009 and 4, taken from their text frames.
            string path = WriteMp3("song.mp3", "TIT2", "Morning", "TPE1", "The Band", "TALB", "The Album", "TCON", "Jazz", "TYER", "2009", "TRCK", "4");
            var mp3 = new MP3FileInfo();
            MusicInfo music = new MusicInfo(path);
            Assert.True(mp3.GetFileInfo(ref music));
            Assert.Equal(new object[] { "Morning", "The Band", "The Album", "Jazz", 2009, 4 }, new object[] { music.Title, music.Artist, music.Album, music.Genre, music.Year, music.TrackNo });

            music.Title = "Evening";
            // Writing the title rewrites the tag; a new MP3FileInfo reads the file again, so
            // nothing comes from the first reader's state.
            Assert.True(mp3.SetFileInfo(music, false));
            MusicInfo again = new MusicInfo(path);
            Assert.True(new MP3FileInfo().GetFileInfo(ref again));
            Assert.Equal("Evening", again.Title);
            Assert.Equal("The Band", again.Artist);

            // plain.mp3 has audio frames but no ID3 tag, and GetFileInfo returns false for it, as
            // it does for a missing file.
            MusicInfo untagged = new MusicInfo(WriteMp3("plain.mp3"));
            Assert.False(mp3.GetFileInfo(ref untagged));
            MusicInfo missing = new MusicInfo(Path.Combine(_folder, "missing.mp3"));
            Assert.False(mp3.GetFileInfo(ref missing));
        }

        /// <summary>
        /// The music library's import (040 MusicDB.AddItem through the metadata facade) asks the
        /// manager of the file's extension whether it takes the file, then reads it. The facade's
        /// audio map also makes WMAMetadataManager, whose artwork members carry WPF types that Mono
        /// cannot load, so the MP3 and WAV managers are made here as the map makes them.
        /// </summary>
        [Fact]
        public void ImportReadsMp3TitlesAndAWavFileAndNothingOfAMissingFile()
        {
            // Creates a manager from its type name in the assembly that holds MP3FileInfo; true
            // lets Activator use a non-public constructor.
            Func<string, Kies.Common.Metadata.Manager.MetadataManagerBase> manager = name =>
                (Kies.Common.Metadata.Manager.MetadataManagerBase)Activator.CreateInstance(typeof(MP3FileInfo).Assembly.GetType("Kies.Common.Metadata.Manager." + name), true);
            var mp3 = manager("MP3MetadataManager");
            var wav = manager("WAVMetadataManager");

            string first = WriteMp3("first.mp3", "TIT2", "Morning");
            string second = WriteMp3("second.mp3", "TIT2", "Evening");
            Assert.True(mp3.IsSupported(first));
            // Two files read through one manager give their own titles, so no title is carried
            // over from an earlier read.
            Assert.Equal("Morning", ((AudioMetadata)mp3.Read(first, true)).Title);
            Assert.Equal("Evening", ((AudioMetadata)mp3.Read(second, true)).Title);

            // The WAV manager opens the file through the Bass library, which asks the DRM client first.
            string take = WriteWav("take.wav");
            Assert.True(wav.IsSupported(take));
            AudioMetadata song = (AudioMetadata)wav.Read(take, true);
            // The WAV file has no title tag, and the title read is the file name without
            // extension.
            Assert.Equal(new object[] { "take", EMediaType.MT_AUDIO_WAV, EMediaProperty.MP_NON_DRM }, new object[] { song.Title, song.MediaType, song.DRMProperty });

            // IsSupported answers false for a file that isn't there, for both managers.
            Assert.False(mp3.IsSupported(Path.Combine(_folder, "missing.mp3")));
            Assert.False(wav.IsSupported(Path.Combine(_folder, "missing.wav")));
        }

        [Fact]
        public void OggTagsAreReadAndATitleWrittenBack()
        {
            string path = WriteOgg("TITLE=Morning", "ARTIST=The Band", "ALBUM=The Album", "GENRE=Jazz", "DATE=2009", "TRACKNUMBER=4");
            MusicInfo music = new MusicInfo(path);
            // OGGFileInfo is disposable, and the using disposes it after the reads and the write.
            using (var ogg = new OGGFileInfo())
            {
                Assert.True(ogg.GetFileInfo(ref music));
                Assert.Equal(new object[] { "Morning", "The Band", "The Album", "Jazz", 2009, 4 }, new object[] { music.Title, music.Artist, music.Album, music.Genre, music.Year, music.TrackNo });

                music.Title = "Evening";
                // The rewrite has to keep the other comments, which is why the artist is checked
                // after the new title.
                Assert.True(ogg.SetFileInfo(music, false));
                MusicInfo again = new MusicInfo(path);
                Assert.True(ogg.GetFileInfo(ref again));
                Assert.Equal("Evening", again.Title);
                Assert.Equal("The Band", again.Artist);

                MusicInfo missing = new MusicInfo(Path.Combine(_folder, "missing.ogg"));
                Assert.False(ogg.GetFileInfo(ref missing));
            }
        }

        /// <summary>
        /// A meta element with text content before the title, as EPUB 3 books have: the title and
        /// author after it are read, and saving writes each meta back once.
        /// </summary>
        [Fact]
        public void EPubDetailsAfterAMetaWithTextAreReadAndSavedWithoutRepeatedMeta()
        {
            // A unique book name gives the extracted copy its own folder under the program's EBook
            // metadata folder.
            string name = "book" + Guid.NewGuid().ToString("N");
            // The program keeps extracted books under a lower-case "quavilor" folder; one this test
            // makes is removed whole, so that no second spelling of the suite's folder stays behind.
            string root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "quavilor");
            // Whether the root was there before decides how much the finally block removes.
            bool hadRoot = Directory.Exists(root);
            string path = Path.Combine(_folder, name + ".epub");
            using (var zip = System.IO.Compression.ZipFile.Open(path, System.IO.Compression.ZipArchiveMode.Create))
            {
                using (var w = new StreamWriter(zip.CreateEntry("META-INF/container.xml").Open()))
                    w.Write("<container><rootfiles><rootfile full-path=\"OEBPS/content.opf\"/></rootfiles></container>");
                using (var w = new StreamWriter(zip.CreateEntry("OEBPS/content.opf").Open()))
                    w.Write("<package version=\"3.0\"><metadata xmlns:dc=\"http://purl.org/dc/elements/1.1/\"><meta property=\"dcterms:modified\">2013-04-05</meta>" +
                            "<dc:title>Night Train</dc:title><dc:creator>Ann Lee</dc:creator></metadata>" +
                            "<manifest><item id=\"ncx\" href=\"toc.ncx\" media-type=\"application/x-dtbncx+xml\"/></manifest><spine/></package>");
            }
            try
            {
                var facade = new MetadataManagerFacade();
                EBookMetadata book;
                Assert.True(facade.GetEBookMetadata(path, out book));
                Assert.Equal("Night Train", book.Title);
                Assert.Equal("Ann Lee", book.Author);

                book.Title = "Day Train";
                Assert.True(facade.SetMetadata(path, book));
                using (var zip = System.IO.Compression.ZipFile.OpenRead(path))
                using (var r = new StreamReader(zip.GetEntry("OEBPS/content.opf").Open()))
                {
                    // Exactly one meta element comes before the new title, so the save writes it
                    // back once.
                    Assert.Contains("<metadata xmlns:dc=\"http://purl.org/dc/elements/1.1/\"><meta property=\"dcterms:modified\" /><dc:title>Day Train</dc:title>", r.ReadToEnd());
                }
                Assert.True(facade.GetEBookMetadata(path, out book));
                Assert.Equal("Day Train", book.Title);
                Assert.Equal("Ann Lee", book.Author);
            }
            finally
            {
                // A root that existed before is kept and only this book's folder goes; a root this
                // test made is deleted whole.
                string extracted = hadRoot ? Path.Combine(root, "Kies", "EBook", "metadatas", name) : root;
                if (Directory.Exists(extracted))
                    Directory.Delete(extracted, true);
            }
        }

        /// <summary>
        /// A book with a date, read and saved with a new title: the date it had is written back.
        /// </summary>
        [Fact]
        public void EPubDateIsKeptWhenTheDetailsAreSaved()
        {
            string name = "book" + Guid.NewGuid().ToString("N");
            string root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "quavilor");
            bool hadRoot = Directory.Exists(root);
            string path = Path.Combine(_folder, name + ".epub");
            using (var zip = System.IO.Compression.ZipFile.Open(path, System.IO.Compression.ZipArchiveMode.Create))
            {
                using (var w = new StreamWriter(zip.CreateEntry("META-INF/container.xml").Open()))
                    w.Write("<container><rootfiles><rootfile full-path=\"OEBPS/content.opf\"/></rootfiles></container>");
                using (var w = new StreamWriter(zip.CreateEntry("OEBPS/content.opf").Open()))
                    w.Write("<package version=\"2.0\"><metadata xmlns:dc=\"http://purl.org/dc/elements/1.1/\"><dc:title>Night Train</dc:title><dc:date>2013-04-05</dc:date></metadata>" +
                            "<manifest><item id=\"ncx\" href=\"toc.ncx\" media-type=\"application/x-dtbncx+xml\"/></manifest><spine/></package>");
            }
            try
            {
                var facade = new MetadataManagerFacade();
                EBookMetadata book;
                Assert.True(facade.GetEBookMetadata(path, out book));
                // dc:date 2013-04-05 is read as that date at midnight.
                Assert.Equal(new DateTime(2013, 4, 5), book.Date);

                book.Title = "Day Train";
                Assert.True(facade.SetMetadata(path, book));
                Assert.True(facade.GetEBookMetadata(path, out book));
                Assert.Equal("Day Train", book.Title);
                // After a save that changed only the title, the reread date is still the one the
                // book had.
                Assert.Equal(new DateTime(2013, 4, 5), book.Date);
            }
            finally
            {
                string extracted = hadRoot ? Path.Combine(root, "Kies", "EBook", "metadatas", name) : root;
                if (Directory.Exists(extracted))
                    Directory.Delete(extracted, true);
            }
        }

        /// <summary>
        /// Album details kept as XML, as disc ripping reads them back: the artist's name and a
        /// disc track's title come back as written, ampersand included.
        /// </summary>
        [Fact]
        public void AlbumXmlGivesNamesAndTitlesUnescaped()
        {
            // &amp; in the XML comes back as a plain ampersand in both the artist's name and the
            // track's title.
            var album = new Kies.Common.Metadata.AMG.AMGWrapHelper().GetAlbumInfo(
                "<Album><AlbumSimpleInfo><AlbumID>R1</AlbumID><Artist><ID>P1</ID><Name>Simon &amp; Garfunkel</Name></Artist></AlbumSimpleInfo>" +
                "<Discs><Disc><Tracks><Track><TrackID>T1</TrackID><Title>Cecilia &amp; Me</Title></Track></Tracks></Disc></Discs></Album>");

            Assert.Equal("Simon & Garfunkel", album.Artist.Name);
            Assert.Equal("Cecilia & Me", album.Discs[0].Tracks[0].Title);
        }

        [Fact]
        public void FormatsAreKnownByExtension()
        {
            var formats = new FileFormat();

            // The extension is matched without regard to case, and the folder in the path plays no
            // part.
            Assert.Equal(EMediaType.MT_AUDIO_MP3, formats.RetrieveFileMediaType(@"C:\Music\a.MP3"));
            Assert.Equal(EMediaType.MT_AUDIO_ASF, formats.RetrieveFileMediaType("b.asf"));
            Assert.Equal("MP3", formats.GetMediaTypeString("a.mp3"));
            Assert.Equal(EMediaType.MT_UNKNOWN, formats.RetrieveFileMediaType("notes.xyz"));
            Assert.Null(formats.GetFileFormatInfo("notes.xyz"));
            // KiesSupportFileFormat is given the extension with its dot.
            Assert.False(formats.KiesSupportFileFormat(".xyz"));
        }
    }
}
