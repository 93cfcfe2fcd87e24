/*
 * Builds a small library with the columns the playlist builder reads and passes it only
 * mood-analysed rows, so new.mp3 is never offered. Mode 0 asks for a track count and mode 1 for
 * minutes. In both, the seed comes first.
 */
using System.Data;
using Quavilor.WitchPlaylist;
using Xunit;

namespace Quavilor.WitchPlaylist.Tests
{
    public class WitchPlaylistTests
    {
        // The columns the music library's contents table hands to WitchPlaylist.
        private static DataRow[] Library()
        {
            DataTable table = new DataTable();
            foreach (string name in new[] { "FilePath", "Genre", "Artist", "Album" })
                table.Columns.Add(name, typeof(string));
            foreach (string name in new[] { "FileSize", "PlayLength", "MoodScore0", "MoodScore1", "MoodScore2", "MoodScore3" })
                table.Columns.Add(name, typeof(long));
            table.Columns.Add("IsMoodAnalyzed", typeof(bool));
            table.Rows.Add("seed.mp3", "Pop", "X", "One", 3145728, 180, 50, 50, 50, 50, true);
            table.Rows.Add("a.mp3", "POP", "Y", "Two", 1048576, 100, 52, 50, 50, 50, true);
            table.Rows.Add("b.mp3", "Rock", "Y", "Two", 1048576, 120, 48, 51, 49, 50, true);
            // far.mp3 differs from the seed by 20 on MoodScore0 and is the one analysed track left
            // out of the count-mode list.
            table.Rows.Add("far.mp3", "Pop", "Y", "Two", 1048576, 60, 70, 50, 50, 50, true);
            table.Rows.Add("d.mp3", "Jazz", "Y", "Two", 1048576, 200, 50, 50, 50, 53, true);
            table.Rows.Add("new.mp3", "Pop", "Y", "Two", 1048576, 60, 50, 50, 50, 50, false);
            return table.Select("IsMoodAnalyzed=true");
        }

        [Fact]
        public void CountModeKeepsSimilarMoodsAndPutsTheSeedGenreFirst()
        {
            int result = 0;
            string[] list = new WitchPlaylist(Library()).BeWitchedPlaylist("seed.mp3", 4, ref result, 0, false);

            // a.mp3, whose genre POP matches the seed's Pop despite the case, comes before b.mp3
            // and d.mp3.
            Assert.Equal(new[] { "seed.mp3", "a.mp3", "b.mp3", "d.mp3" }, list);
            Assert.Equal(4, result);
        }

        [Fact]
        public void MinuteModeStopsBeforeTheLimitAndRefusesWhatCannotBeBuilt()
        {
            int result = 0;
            // Six minutes: the seed's 180 plus a.mp3's 100 make 280, and adding b.mp3's 120 would
            // reach 400, past 360, so the list stops at two.
            string[] list = new WitchPlaylist(Library()).BeWitchedPlaylist("seed.mp3", 6, ref result, 1, false);
            Assert.Equal(new[] { "seed.mp3", "a.mp3" }, list);
            Assert.Equal(4, result);

            result = -1;
            // A seed that is not in the library gives null and sets result to 0.
            Assert.Null(new WitchPlaylist(Library()).BeWitchedPlaylist("missing.mp3", 6, ref result, 1, false));
            Assert.Equal(0, result);

            result = -1;
            // A two-minute limit is shorter than the seed's 180 alone, so no list is built.
            Assert.Null(new WitchPlaylist(Library()).BeWitchedPlaylist("seed.mp3", 2, ref result, 1, false));
            Assert.Equal(0, result);
        }
    }
}
