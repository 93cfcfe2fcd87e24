/*
 * Tests the disc-ripping plug-in. Each test runs in its own temporary folder, created in the
 * constructor and deleted in Dispose. One test drives the options view model and reads the saved
 * settings back through a fresh Setting. The other writes CD track files into the folder, reads
 * them through DiscHelper as a drive would be read, and then checks that a missing drive is
 * reported through the failure event.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using Kies.Plugin.DiscRipping;
using Xunit;

namespace Kies.Plugin.DiscRipping.Tests
{
    public class RippingTests : IDisposable
    {
        /// <summary>
        /// The folder name carries a fresh GUID. xUnit builds a new instance for each test, so
        /// every test gets a folder of its own.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "discrip-" + Guid.NewGuid().ToString("N"));

        public RippingTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            // The delete is recursive so that the track files written by a test go with the
            // folder.
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// A CD track file as the system shows it: RIFF "CDDA" with the track number and its length
        /// in frames (75 a second).
        /// </summary>
        private string WriteTrackFile(string name, int track, uint frames)
        {
            // The header is 44 bytes: "RIFF" and its size, then "CDDAfmt " and a 24-byte chunk.
            // The RIFF size of 36 counts everything after its own 8 bytes.
            string path = Path.Combine(_dir, name);
            using (var w = new BinaryWriter(File.Create(path)))
            {
                w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(36);
                w.Write(Encoding.ASCII.GetBytes("CDDAfmt ")); w.Write(24);
                // The 24-byte chunk holds two ushorts and five uints: 2+2+4·5 = 24. The track
                // number sits in the second ushort and the frame count in the third uint.
                w.Write((ushort)1); w.Write((ushort)track); w.Write(0x1234u); w.Write(150u); w.Write(frames);
                w.Write(0u); w.Write(0u);
            }
            return path;
        }

        private static RippingItem Track(int number, string title, string artist)
        {
            return new RippingItem { TrackNumber = number, Title = title, Artist = artist, PathOnCDTrack = "D:\\Track0" + number + ".cda" };
        }

        [Fact]
        public void OptionsStoreNamePartsThatNameTheRippedFile()
        {
            var config = new Setting(null);
            // Confirming is what stores the options. Setting is then built again with the same
            // null argument to read what was saved.
            var options = new DiscRipping_OptionVM(null, config, null, null, null);
            var title = options.FileNameTypeList.Single(i => i.Type == FileNameType.Title);
            var trackNo = options.FileNameTypeList.Single(i => i.Type == FileNameType.TrackNo);
            options.FileNameTypeList.Remove(title);
            // Moves Title to the head of the list so that the saved order can be checked as well
            // as the checked flags.
            options.FileNameTypeList.Insert(0, title);
            foreach (var item in options.FileNameTypeList)
                item.IsChecked = item == title || item == trackNo;
            options.Delimiter = "_";
            options.ConfirmCommand_Execute();

            var reread = new Setting(null);
            Assert.Equal(FileNameType.Title, reread.FileNameTypeList[0].Type);
            Assert.Equal(new[] { FileNameType.Title, FileNameType.TrackNo }, reread.FileNameTypeList.Where(i => i.IsChecked).Select(i => i.Type).ToArray());
            Assert.Equal("_", reread.Delimiter);

        }

        [Fact]
        public void DriveTracksAreReadFromTheTrackFilesInOrder()
        {
            // The tracks are written out of order, track 2 first, so the read must sort by track
            // number. 75 · 200 frames is 200 seconds.
            WriteTrackFile("Track02.cda", 2, 75 * 200);
            WriteTrackFile("Track01.cda", 1, 75 * 61);

            var helper = new DiscHelper(null, _dir);
            Assert.True(helper.IsAudioCD(_dir));
            ObservableCollection<RippingItem> tracks = helper.ReadTracks(_dir);

            Assert.Equal(new[] { 1, 2 }, tracks.Select(t => t.TrackNumber));
            // PlayLength is frames / 75 seconds: 4575 frames give 61 s and 15000 give 200 s.
            Assert.Equal(new long[] { 61, 200 }, tracks.Select(t => t.PlayLength));
            // Size is frames × 2352 bytes per CD frame: 4575 × 2352 = 10,760,400.
            Assert.Equal(75L * 61 * 2352, tracks[0].Size);
            Assert.All(tracks, t => Assert.True(t.IsChecked));

            // One file that is not a RIFF track makes the whole ReadTracks call throw instead of
            // skipping that file.
            File.WriteAllText(Path.Combine(_dir, "Track03.cda"), "not a track");
            Assert.Throws<InvalidDataException>(() => helper.ReadTracks(_dir));

            // Asked on its worker thread, a drive that can't be read is reported as failed.
            var failed = new System.Threading.ManualResetEvent(false);
            Exception error = null;
            // The completion handler also releases the wait. A drive read that wrongly succeeds
            // then ends quickly, and the test fails with error still null.
            helper.RequestDiscInfoCompleted += tracksRead => failed.Set();
            helper.RequestDiscInfoFailed += e => { error = e; failed.Set(); };
            helper.RequestTracks(Path.Combine(_dir, "no-drive"));
            // WaitOne has a 10-second bound so that a worker which never reports cannot hang the
            // test.
            Assert.True(failed.WaitOne(10000));
            Assert.IsType<DirectoryNotFoundException>(error);
        }
    }
}
