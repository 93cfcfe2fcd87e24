/*
 * Three tests share temp files. The first saves playlists from one PlaylistBnRManager and loads
 * them into a second. The second checks when a load counts as invalid. The third turns
 * PlayListManager entries into an XML-serialized List<string> file and one SBUFile record.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Kies.Common.MDG;
using Kies.Plugin.DeviceHost;
using Kies.Plugin.DeviceHost.Popup;
using Xunit;

namespace Kies.Plugin.DeviceHost.Tests
{
    // The music backup keeps the device's playlists beside the files (PlaylistBnRManager), and the
    // MDG conversion turns each playlist of the old phone into a list file of the SBU package
    // (PlayListManager).
    public class PlaylistBackupTests
    {
        [Fact]
        public void PlaylistsSavedWithABackupReadBackUnderTheirNames()
        {
            string path = Path.Combine(Path.GetTempPath(), "playlist_" + Path.GetRandomFileName() + ".xml");
            try
            {
                var backup = new PlaylistBnRManager();
                // The dictionary maps PUOIDs to device paths; AddPlayListItemFromPUOID looks its
                // ID up here.
                backup.SetPUOIDDic(new Dictionary<string, string> { { "0001", @"\Music\a.mp3" } });
                backup.AddPlayListItemFromPUOID("Road", "0001");
                // "9999" has no mapping and adds nothing: the loaded list holds only a.mp3 and
                // b.mp3.
                backup.AddPlayListItemFromPUOID("Road", "9999");
                backup.AddPlayListItem("Road", @"\Music\b.mp3");
                // Adding the same path a second time does not duplicate it.
                backup.AddPlayListItem("Road", @"\Music\b.mp3");
                // A playlist with no items still keeps its name, and names read back in the order
                // they were added.
                backup.AddPlayList("Empty");
                backup.SaveBackupData(path);

                var restore = new PlaylistBnRManager();
                restore.LoadBackupData(path);

                Assert.True(restore.IsValidLoaded);
                List<string> names = null;
                restore.GetPlayListName(ref names);
                Assert.Equal(new[] { "Road", "Empty" }, names);
                List<string> items = null;
                restore.GetPlayListItem("Road", ref items);
                Assert.Equal(new[] { @"\Music\a.mp3", @"\Music\b.mp3" }, items);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void FileWithoutPathsOrMissingIsNotAValidLoad()
        {
            string path = Path.Combine(Path.GetTempPath(), "playlist_" + Path.GetRandomFileName() + ".xml");
            try
            {
                var manager = new PlaylistBnRManager();
                manager.AddPlayList("Empty");
                manager.SaveBackupData(path);
                var restore = new PlaylistBnRManager();
                restore.LoadBackupData(path);
                // A file whose playlists hold no paths loads as invalid.
                Assert.False(restore.IsValidLoaded);

                // A missing file also leaves IsValidLoaded false, without an exception escaping.
                restore.LoadBackupData(path + ".missing");
                Assert.False(restore.IsValidLoaded);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void PlaylistEntriesBecomeAListFileOfThePackage()
        {
            string temp = Path.Combine(Path.GetTempPath(), "playlist_" + Path.GetRandomFileName());
            Directory.CreateDirectory(temp);
            var file = new SBUFile();
            try
            {
                var manager = new PlayListManager();
                manager.AddNewPlayListFileInfo("Road.m3u", @"C::\Music\Road.m3u");
                // "ROAD.M3U" joins the entries of "Road.m3u", so the playlist name is matched
                // without regard to case.
                manager.AddPlayListInfo("ROAD.M3U", @"\Music\a.mp3");
                manager.AddPlayListInfo("Other.m3u", @"\Music\b.mp3");

                // fileCount is the next package index. On success the file takes index 3 and the
                // count moves on to 4.
                int fileCount = 3;
                Assert.True(manager.GetSBUFileFromPlayList(0, ref fileCount, temp, ref file));

                Assert.Equal(4, fileCount);
                Assert.Equal(3, file.m_index);
                // @"C::\Music\Road.m3u" loses its "C::" prefix for the original path, while each
                // entry gains a "C:" prefix, giving @"C:\Music\a.mp3".
                Assert.Equal(@"\Music\Road.m3u", file.m_field.orginalPath);
                Assert.Equal(FILETYPE.PLAYLIST, file.m_field.efileType);
                using (var reader = new StreamReader(file.m_field.savePath))
                {
                    var entries = (List<string>)new XmlSerializer(typeof(List<string>)).Deserialize(reader);
                    Assert.Equal(new[] { @"C:\Music\a.mp3" }, entries);
                }

                // Only one playlist file was registered, so index 1 yields false and leaves the
                // count at 4.
                Assert.False(manager.GetSBUFileFromPlayList(1, ref fileCount, temp, ref file));
                Assert.Equal(4, fileCount);
            }
            finally
            {
                // savePath is null if no file was written, hence the check before deleting.
                if (file.m_field.savePath != null) File.Delete(file.m_field.savePath);
                Directory.Delete(temp, true);
            }
        }
    }
}
