/*
 * Checks the lyrics reader on an MP3 built in memory with only a title frame, and checks the
 * search's Marking call with a two-digit bitrate.
 */
using System;
using System.IO;
using System.Text;
using CalleVex.Media.MetaData;
using Xunit;

namespace CalleVex.Media.Tests
{
    public class LyricsTests
    {
        [Fact]
        public void MusicWithoutLyricsHasNone()
        {
            // An MP3 whose ID3v2 tag holds a title only, then one silent MPEG frame.
            string path = Path.Combine(Path.GetTempPath(), "cvlyrics-" + Guid.NewGuid().ToString("N") + ".mp3");
            var mp3 = new MemoryStream();
            byte[] title = Encoding.ASCII.GetBytes("\0No Words");
            // ID3v2.3 header with zero flags and a four-byte synchsafe size; only the last byte is
            // set, to the 10-byte TIT2 frame header plus the title.
            mp3.Write(new byte[] { (byte)'I', (byte)'D', (byte)'3', 3, 0, 0, 0, 0, 0, (byte)(10 + title.Length) }, 0, 10);
            // TIT2 frame header: a four-byte big-endian size equal to the title length, then two
            // flag bytes. The title's leading zero byte is the ID3 text encoding byte for
            // ISO-8859-1.
            mp3.Write(new byte[] { (byte)'T', (byte)'I', (byte)'T', (byte)'2', 0, 0, 0, (byte)title.Length, 0, 0 }, 0, 10);
            mp3.Write(title, 0, title.Length);
            mp3.Write(new byte[] { 0xFF, 0xFB, 0x90, 0x64 }, 0, 4);
            mp3.Write(new byte[413], 0, 413);
            File.WriteAllBytes(path, mp3.ToArray());
            try
            {
                var lyrics = new Lyrics();
                string text = "unchanged";

                Assert.False(lyrics.HasLyrics(path));
                // When no lyrics are found, GetFullLyrics answers false and leaves its ref
                // argument as it was.
                Assert.False(lyrics.GetFullLyrics(path, ref text));
                Assert.Equal("unchanged", text);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void MarkingTakesATwoDigitBitrate()
        {
            // The lyrics server's stand-in refuses the licence, so marking answers ERROR_LICENSE.
            var search = new LyricsSearch();

            // The last argument, "96", is the two-digit bitrate; the call returns the licence
            // error as an int.
            Assert.Equal((int)LyricsSearch._enumError.ERROR_LICENSE,
                search.Marking("Artist", "Title", "1", Path.Combine(Path.GetTempPath(), "song.mp3"), "180", "96"));
        }
    }
}
