using System.Collections.Generic;
using System.IO;
using CalleVex.Common.Data;
using Xunit;

namespace CalleVex.Common.Tests
{
    public class MTPSyncDBTests
    {
        // The MTP sync engine keeps a device's partnership and the playlists picked for it: only
        // the user's picks come back as the playlists to offer again, the default playlist takes
        // the files new on the device, and a playlist taken out of the sync is gone.
        [Fact]
        public void KeepsPartnershipAndSyncedPlayLists()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
                MTPSyncDB db = new MTPSyncDB(path);
                Assert.False(db.HasPartnership("p1"));
                db.MakePartnership("p1");
                Assert.True(db.HasPartnership("p1"));
                Assert.False(db.HasPartnership("p2"));

                db.InsertPlayList("p1", 5, "Road", MTPSyncDB.PlayListType.SelectMusic);
                db.InsertPlayList("p1", 9, "Phone", MTPSyncDB.PlayListType.SelectMusicDefault);
                db.InsertPlayList("p2", 7, "Other", MTPSyncDB.PlayListType.SelectMusic);

                List<int> picked = new List<int>();
                db.GetPlayLists("p1", ref picked);
                Assert.Equal(new[] { 5 }, picked);
                Assert.Equal("Road", db.GetPlayListName("p1", 5));
                Assert.Equal(9, db.GetDevicePlayList("p1", MTPSyncDB.SyncContentType.Music));
                Assert.Equal(-1, db.GetDevicePlayList("p1", MTPSyncDB.SyncContentType.Photo));

                db.DeletePlayList("p1", 5, MTPSyncDB.PlayListType.SelectMusic);
                picked.Clear();
                db.GetPlayLists("p1", ref picked);
                Assert.Empty(picked);
            }
            finally
            {
                File.Delete(path);
            }
        }

        // Changes found on the device wait in its log until they are taken to the PC; tidying
        // the log keeps a change logged twice once and drops changes of objects that hold no PC
        // file, and a change taken over is removed.
        [Fact]
        public void TidiesAndConsumesDeviceChangeLog()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
                MTPSyncDB db = new MTPSyncDB(path);
                db.MakePartnership("p1");
                db.InsertDeviceChangeLog("p1", "obj1", MTPSyncDB.SyncContentType.Music, MTPSyncDB.ChangeLogType.New);
                db.InsertDeviceChangeLog("p1", "obj1", MTPSyncDB.SyncContentType.Music, MTPSyncDB.ChangeLogType.New);
                db.InsertDeviceChangeLog("p1", "obj2", MTPSyncDB.SyncContentType.Music, MTPSyncDB.ChangeLogType.Update);
                db.InsertDeviceChangeLog("p1", "obj3", MTPSyncDB.SyncContentType.Photo, MTPSyncDB.ChangeLogType.New);

                db.AdjustChangeLog("p1");

                List<MTPSyncDB.DeviceItem> items = new List<MTPSyncDB.DeviceItem>();
                db.GetDeviceNewItems("p1", MTPSyncDB.SyncContentType.Music, ref items);
                Assert.Single(items);
                Assert.Equal("obj1", items[0].DevID);

                List<MTPSyncDB.DeviceItem> updates = new List<MTPSyncDB.DeviceItem>();
                db.GetDeviceUpdateItems("p1", MTPSyncDB.SyncContentType.Music, ref updates);
                Assert.Empty(updates);

                db.DeleteDeviceChangeLog("p1", items[0].LogID);
                items.Clear();
                db.GetDeviceNewItems("p1", MTPSyncDB.SyncContentType.Music, ref items);
                Assert.Empty(items);

                string localPath = null;
                db.GetLocalByDevice("p1", MTPSyncDB.SyncContentType.Photo, "obj3", ref localPath);
                Assert.Equal("", localPath);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
