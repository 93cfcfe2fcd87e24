/*
 * Tests WMPHelper against a music folder built in the temp directory for each test. xUnit creates
 * a new class instance for every test, so the constructor and Dispose run around each one. The
 * constructor creates the folder with an empty Playlists subfolder and points XDG_MUSIC_DIR at it;
 * Dispose restores the variable and deletes the folder. WriteWpl puts minimal .wpl files into
 * Playlists before a helper is built.
 */
using System;
using System.IO;
using System.Linq;
using Kies.Plugin.ContentsManagerLib;
using Xunit;

namespace Kies.Plugin.ContentsManagerLib.Tests
{
    // Importing Windows Media Player playlists: the .wpl files of the first Music subfolder that
    // holds any, named by their title, entries resolved against the playlist's folder.
    public class WMPHelperTests : IDisposable
    {
        /// <summary>
        /// A new 32-hex-digit Guid for each instance keeps tests from sharing a folder or seeing
        /// each other's playlists.
        /// </summary>
        private readonly string _music = Path.Combine(Path.GetTempPath(), "music-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Saved so Dispose can put back the previous value; if the variable was unset this is
        /// null, and setting null removes it again.
        /// </summary>
        private readonly string _oldMusic = Environment.GetEnvironmentVariable("XDG_MUSIC_DIR");

        public WMPHelperTests()
        {
            Directory.CreateDirectory(Path.Combine(_music, "Playlists"));
            // On Unix, .NET reads SpecialFolder.MyMusic from XDG_MUSIC_DIR, so this redirects the
            // helper to the temp folder, as checked at the start of the first test.
            Environment.SetEnvironmentVariable("XDG_MUSIC_DIR", _music);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_MUSIC_DIR", _oldMusic);
            Directory.Delete(_music, true);
        }

        private void WriteWpl(string fileName, string title, params string[] sources)
        {
            // Each source becomes one self-closing media element; with no sources the seq stays
            // empty.
            string media = string.Concat(sources.Select(s => "<media src=\"" + s + "\"/>"));
            File.WriteAllText(Path.Combine(_music, "Playlists", fileName),
                "<?wpl version=\"1.0\"?>\n<smil><head><meta name=\"Generator\" content=\"WMP\"/><title>" + title + "</title></head>"
                + "<body><seq>" + media + "</seq></body></smil>");
        }

        [Fact]
        public void PlaylistsTakeTheirTitleAndFilesRelativeToTheirFolder()
        {
            Assert.Equal(_music, Environment.GetFolderPath(Environment.SpecialFolder.MyMusic));
            // "../Songs/a.mp3" is relative to Playlists, so it resolves to <music>/Songs/a.mp3,
            // while the absolute "/data/b.wma" is kept as written.
            WriteWpl("trip.wpl", "Road Trip", "../Songs/a.mp3", "/data/b.wma");
            // This playlist has no entries, and Assert.Single below shows it is left out of the
            // result.
            WriteWpl("empty.wpl", "Nothing");
            // Captured to show that reading playlists leaves the process's working directory as it
            // was.
            string currentDir = Directory.GetCurrentDirectory();

            WMPHelper helper = new WMPHelper();
            Assert.True(helper.IsAvailable());
            var playlists = helper.GetPlayList();

            var trip = Assert.Single(playlists);
            Assert.Equal("Road Trip", trip.Name);
            Assert.Equal(new[] { Path.Combine(_music, "Songs", "a.mp3"), "/data/b.wma" }, trip.ToArray());
            Assert.Equal(currentDir, Directory.GetCurrentDirectory());
        }

        [Fact]
        public void WithoutPlaylistFilesNothingIsImported()
        {
            WMPHelper helper = new WMPHelper();
            // Playlists exists but holds no .wpl file, so there is nothing to import.
            Assert.False(helper.IsAvailable());
            Assert.Null(helper.GetPlayList());
        }
    }
}
