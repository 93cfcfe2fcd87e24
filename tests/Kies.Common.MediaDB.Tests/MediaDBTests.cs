/*
 * Checks the media database classes against a real SQLite file. The OldDatabase fixture points the
 * application data folder at a temporary directory, quiets the logger, writes a database in the
 * old layout and runs DBMigrationManager once through an IPluginHost built from the Answers proxy;
 * Dispose restores the environment and log level and deletes the directory. Because MediaDBTests
 * takes it as a class fixture, every test works on the same migrated file. The tests use the
 * manager classes and direct SQL to check the migration, disc albums, playlists, device copies,
 * rich information, smart playlists and e-book groups.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Kies.Common.Util;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia;
using Kies.Interface.Util;
using Microsoft.Win32;
using Xunit;

namespace Kies.Common.MediaDB.Tests
{
    /// <summary>
    /// An interface as far as the media database uses it: the named members answer, every other
    /// member answers null.
    /// </summary>
    class Answers : RealProxy
    {
        /// <summary>
        /// Answers are keyed by method name, and property getters are asked under names such as
        /// get_CoreDBManager.
        /// </summary>
        private readonly Dictionary<string, object> _answers;

        public Answers(Type type, Dictionary<string, object> answers) : base(type) { _answers = answers; }

        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage call = (IMethodCallMessage)msg;
            object result;
            // A method with no entry leaves result null, so every unnamed member answers null.
            _answers.TryGetValue(call.MethodName, out result);
            return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
        }
    }

    /// <summary>
    /// A database file of the old layout (playlists by number, music with string dates), opened by
    /// the host's database manager and migrated once, as the host does at its start.
    /// </summary>
    public class OldDatabase : IDisposable
    {
        private readonly string _home;
        /// <summary>
        /// These values are found before the run and put back in Dispose.
        /// </summary>
        private readonly string _previous;
        private readonly object _logLevel;

        public Kies.Common.DBManager.DBManager DB { get; private set; }
        public string DBPath { get; private set; }
        public string Home { get { return _home; } }
        public bool Migrated { get; private set; }

        public OldDatabase()
        {
            // Mono takes the application data folder, where MSDB.db goes, from XDG_CONFIG_HOME.
            _home = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "MediaDBTest" + Guid.NewGuid().ToString("N"))).FullName;
            // The previous value is kept so Dispose can restore it; if the variable was unset,
            // restoring null removes it again.
            _previous = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(_home, "config"));
            // The logger writes through kernel32, which Mono lacks: its level is FATAL for this run.
            _logLevel = Registry.GetValue(RegistryManager.Root, "LogLevel", null);
            Registry.SetValue(RegistryManager.Root, "LogLevel", (int)LOG_LEVEL.FATAL);
            OBRARENLogger.Log(string.Empty, LOG_LEVEL.DEBUG);

            // ApplicationData now lies under _home, so the database file and its folders are
            // removed together with _home in Dispose.
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Quavilor";
            Directory.CreateDirectory(folder);
            Directory.CreateDirectory(folder + "\\Kies");
            DBPath = folder + "\\Kies\\MSDB.db";
            // In the old layout, playlist 1 'Favourites' is a User list and playlist 2 'Most
            // played' is a Smart one, and PlayListItems puts music row 7 on both by its number.
            Execute(
                "create table PlayListProperty(NID integer primary key, Title text, ContentsType integer, PlayListType integer)",
                "create table PlayListItems(NID integer primary key, PlayListID integer, ItemID integer)",
                "create table Music(NID integer primary key, FilePath text, DateAdded text, FileSize integer, MediaType integer, MediaProperty integer, HasLyrics bool, Title text, Album text, Artist text, AlbumArtist text, Genre text, Composer text, TrackNo integer, AlbumArt blob, DiscNo integer, AlbumRating integer, Bitrate integer, PlayLength integer, DateLastPlayed text, PlayCount integer, Rating integer, Equalizer integer, SongID text, AlbumID text, ArtistID text, IsLicenseExpired bool, Date text, IsReadOnly bool)",
                "insert into PlayListProperty values(1, 'Favourites', 0, " + (int)EPlaylistType.User + ")",
                "insert into PlayListProperty values(2, 'Most played', 0, " + (int)EPlaylistType.Smart + ")",
                "insert into Music(NID, FilePath, DateAdded, FileSize, Title, Artist, SongID, AlbumID, ArtistID, Date, PlayCount) values(7, '/music/a.mp3', '2011-05-04', 1234, 'Song A', 'Band', 'T1', 'A1', 'P1', '2009', 3)",
                "insert into PlayListItems values(1, 1, 7)",
                "insert into PlayListItems values(2, 2, 7)");

            DB = new Kies.Common.DBManager.DBManager();
            // The file format manager answers nothing, and the host answers only CoreDBManager and
            // FileFormatManager, so any other member the migration reads comes back null.
            var formats = new Answers(typeof(IFileFormatManager), new Dictionary<string, object>());
            var host = new Answers(typeof(IPluginHost), new Dictionary<string, object> { { "get_CoreDBManager", DB }, { "get_FileFormatManager", formats.GetTransparentProxy() } });
            // Migrate runs once per fixture, and its result is kept for the first test to check.
            using (var migration = new DBMigrationManager((IPluginHost)host.GetTransparentProxy()))
                Migrated = migration.Migrate();
        }

        /// <summary>
        /// Each call opens its own connection and runs the statements in order without a
        /// transaction, so statements before a failing one stay applied.
        /// </summary>
        public void Execute(params string[] statements)
        {
            using (var connection = new SQLiteConnection("Data Source=" + DBPath))
            {
                connection.Open();
                foreach (string statement in statements)
                    using (var command = new SQLiteCommand(statement, connection))
                        command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns the first column of the first row; SQLite integers come back as long, which is
        /// why the tests compare with 1L and similar values.
        /// </summary>
        public object Scalar(string query)
        {
            using (var connection = new SQLiteConnection("Data Source=" + DBPath))
            {
                connection.Open();
                using (var command = new SQLiteCommand(query, connection))
                    return command.ExecuteScalar();
            }
        }

        public void Dispose()
        {
            // The log level is written back only if one existed before the run.
            if (_logLevel != null)
                Registry.SetValue(RegistryManager.Root, "LogLevel", _logLevel);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _previous);
            // An IOException while deleting the folder is ignored, and the folder then stays in
            // the temporary directory.
            try { Directory.Delete(_home, true); } catch (IOException) { }
        }
    }

    /// <summary>
    /// xUnit builds one OldDatabase for the class and runs its tests one after another on it, so
    /// rows added by one test remain for the others.
    /// </summary>
    public class MediaDBTests : IClassFixture<OldDatabase>
    {
        private readonly OldDatabase _db;

        public MediaDBTests(OldDatabase db) { _db = db; }

        [Fact]
        public void OldTablesAreMigratedKeepingUserPlaylistsAndMusic()
        {
            Assert.True(_db.Migrated);

            // User playlists keep their title as name; smart ones are left behind.
            Assert.Equal(1L, _db.Scalar("select count(*) from PlaylistProperty where PlaylistName='Favourites' and ContentsType=0"));
            Assert.Equal(0L, _db.Scalar("select count(*) from PlaylistProperty where PlaylistName='Most played'"));
            // Items point at the file of the music row, no longer at its number.
            Assert.Equal("/music/a.mp3", _db.Scalar("select FilePath from PlaylistItems where PlaylistName='Favourites'"));
            Assert.Equal(1L, _db.Scalar("select count(*) from PlaylistItems where FilePath='/music/a.mp3'"));

            // The music table is rebuilt in the new layout: renamed columns carried over, string dates as ticks.
            Assert.Equal(0L, _db.Scalar("select count(*) from pragma_table_info('Music') where name='SongID'"));
            // SongID T1 moves to TrackID, and ArtistID P1 moves to PerformerID.
            Assert.Equal("T1", _db.Scalar("select TrackID from Music where FilePath='/music/a.mp3'"));
            Assert.Equal("P1", _db.Scalar("select PerformerID from Music where FilePath='/music/a.mp3'"));
            Assert.Equal("2009", _db.Scalar("select DateReleased from Music where FilePath='/music/a.mp3'"));
            // DateAdded '2011-05-04' becomes the ticks of that date at midnight, and the old Date
            // value '2009' moves to DateReleased as text.
            Assert.Equal(new DateTime(2011, 5, 4).Ticks, _db.Scalar("select DateAdded from Music where FilePath='/music/a.mp3'"));
        }

        [Fact]
        public void MediaTablesAreCreatedAndKeepTheirRowsInTheFile()
        {
            // Constructing DiscAlbumDB on the shared manager is enough for its tables to exist
            // before the first add.
            var discs = new DiscAlbumDB(_db.DB);

            Assert.True(discs.AddDiscAlbumXMLInfo("TOC-1", "<album>one</album>"));
            // A second add for the same TOC still succeeds and replaces the stored XML, as both
            // the read and the direct query show; an unknown TOC reads as null.
            Assert.True(discs.AddDiscAlbumXMLInfo("TOC-1", "<album>two</album>"));
            Assert.Equal("<album>two</album>", discs.GetDiscAlbumXML("TOC-1"));
            Assert.Null(discs.GetDiscAlbumXML("TOC-2"));
            Assert.Equal("<album>two</album>", _db.Scalar("select XML_Info from DiscAlbumXML where TOC_ID='TOC-1'"));

            // A file is put on a playlist once, however often it is added.
            Assert.True(discs.AddToPlaylist("Road", "/music/b.mp3"));
            Assert.True(discs.AddToPlaylist("Road", "/music/b.mp3"));
            Assert.Equal(1L, _db.Scalar("select count(*) from PlaylistItems where PlaylistName='Road' and FilePath='/music/b.mp3'"));
        }
    
        [Fact]
        public void DeviceCopiesAreKeptPerDeviceAndDroppedWithTheirPCFile()
        {
            // A copy is identified by device ID, device path and memory type, and one PC file may
            // have a copy on each device.
            var copies = new DeviceMediaDBManager(_db.DB);
            // metaWidth is stored in the Width column of DeviceMediaFile.
            var photo = new DeviceMediaFileInfo { PCFilePath = "/pc/a.jpg", PCFileSize = 10, DeviceSpecificID = "DEV1", DeviceFilePath = "/sd/a.jpg", DeviceMemType = "External", metaWidth = "640" };
            Assert.True(copies.AddDeviceMediaFileItem(photo));
            // The same copy again updates its row.
            photo.metaWidth = "800";
            Assert.True(copies.AddDeviceMediaFileItem(photo));
            Assert.True(copies.AddDeviceMediaFileItem(new DeviceMediaFileInfo { PCFilePath = "/pc/a.jpg", DeviceSpecificID = "DEV2", DeviceFilePath = "/sd/a.jpg", DeviceMemType = "External" }));

            Assert.Equal("800", copies.GetDataRowFromDB("DEV1", "/sd/a.jpg", "External")["Width"]);
            // The same device and path with memory type Internal matches no row.
            Assert.Null(copies.GetDataRowFromDB("DEV1", "/sd/a.jpg", "Internal"));
            Assert.Equal(1, copies.GetSpecificIDTable("DEV2").Rows.Count);
            Assert.Equal(2L, _db.Scalar("select count(*) from DeviceMediaFile where FilePath='/pc/a.jpg'"));

            Assert.True(copies.DeleteDeviceMediaFileItem("DEV2", "/sd/a.jpg", "External"));
            // Deleting a copy that is already gone returns false, and deleting by PC path alone
            // removes every remaining copy of that file.
            Assert.False(copies.DeleteDeviceMediaFileItem("DEV2", "/sd/a.jpg", "External"));
            Assert.Equal(1L, _db.Scalar("select count(*) from DeviceMediaFile"));
            Assert.True(copies.DeleteDeviceMediaFileItem("/pc/a.jpg"));
            Assert.Equal(0L, _db.Scalar("select count(*) from DeviceMediaFile"));
        }

        [Fact]
        public void RichInfoFileIsWrittenBesideTheTrack()
        {
            var music = new MusicDB(_db.DB, null);
            string track = Path.Combine(_db.Home, "b.mp3");
            // The row links the track file to the IDs T2, A2 and P2, under which the
            // rich-information entries below are stored.
            DataRow row = music.ContentsDataTable.NewRow();
            row["FilePath"] = track;
            row["TrackID"] = "T2";
            row["AlbumID"] = "A2";
            row["PerformerID"] = "P2";
            music.ContentsDataTable.Rows.Add(row);

            Assert.True(music.AddRichInfoXMLInfo("T2", "<Track><GenreDesc>none</GenreDesc></Track>"));
            Assert.True(music.AddRichInfoXMLInfo("A2", "<Album><GenreDesc>Jazz</GenreDesc><AlbumSimpleInfo><Artwork uri='art:1'/></AlbumSimpleInfo></Album>"));
            // With only the track and album entries stored, the writer returns null.
            Assert.Null(music.Make_Encrypted_SM_RichInfoXML(track));
            Assert.True(music.AddRichInfoXMLInfo("P2", "<Performer><Albums><Album><Artwork uri='art:1'/></Album></Albums></Performer>"));
            // The Artwork uri 'art:1' in the performer and album entries refers to the artwork
            // stored here.
            Assert.True(music.AddMusicArtwork("art:1", new byte[] { 1, 2, 3 }));

            // The writer puts the encrypted rich information beside the track, never as plain text.
            string written = music.Make_Encrypted_SM_RichInfoXML(track);
            // The file takes the track's name with .xml in the track's folder: b.mp3 gives b.xml.
            Assert.Equal(Path.Combine(_db.Home, "b.xml"), written);
            byte[] content = File.ReadAllBytes(written);
            // Its length is a whole number of 16-byte blocks, and the genre text does not appear
            // in it.
            Assert.True(content.Length > 0 && content.Length % 16 == 0);
            Assert.DoesNotContain("Jazz", System.Text.Encoding.UTF8.GetString(content));
        }

        [Fact]
        public void SmartPlaylistConditionsStayWithTheirContentsType()
        {
            var music = new MusicDB(_db.DB, null);
            var video = new VideoDB(_db.DB, null);
            foreach (var db in new MediaDBManager[] { music, video })
            {
                // The music and video lists share the name 'Often played' and differ only in
                // ContentsType.
                var playlist = new SmartPlaylistProperty("Often played", db.MyContentsType, true);
                playlist.Init();
                // Music gets the PlayCount bound 5 and video gets 2, so the stored Detail1 shows
                // which list a condition belongs to.
                playlist.SmartPlaylistConditionList.Add(new SmartPlaylistInfo(SmartPlayCondition.PlayCount, ConditionCompare.Bigger, false, db.MyContentsType == EContentsType.Music ? "5" : "2", ""));
                Assert.True(db.AddSmartPlaylist(playlist));
            }

            // Saving and deleting the video list of the same name keeps the music list's condition.
            string musicConditions = "select group_concat(Detail1) from SmartPlaylistCondition where PlaylistName='Often played' and ContentsType=" + (int)EContentsType.Music;
            Assert.Equal("5", _db.Scalar(musicConditions));
            Assert.True(video.DeletePlaylist("Often played"));
            Assert.Equal("5", _db.Scalar(musicConditions));

            // Read back, the music list still holds its condition.
            SmartPlaylistInfo condition = Assert.Single(music.GetSmartPlaylistProperty("Often played").SmartPlaylistConditionList);
            Assert.Equal("5", condition.ConditionValue1);
            Assert.False(condition.ConditionDetail);
        }

        [Fact]
        public void BookGroupsOfAListHoldTheBooksOfThatList()
        {
            // Constructing EBookDB makes the EBook table available for the inserts that follow.
            var books = new EBookDB(_db.DB);
            _db.Execute(
                "insert into EBook(FilePath, Title, Author, Category) values('/books/a.epub', 'Alpha', 'Ann', 'Novel')",
                "insert into EBook(FilePath, Title, Author, Category) values('/books/b.epub', 'Beta', 'Bob', 'Poem')",
                "insert into PlaylistItems(PlaylistName, ContentsType, FilePath) values('Shelf', " + (int)EContentsType.Ebook + ", '/books/a.epub')");

            // Only a.epub is on the 'Shelf' list, so grouping by Title gives just 'Alpha' and
            // grouping by Author gives just 'Ann'; b.epub, which is not on the list, forms no
            // group.
            DataTable groups = books.GetlistEBookGroupTable("Shelf", Kies.Interface.Database.EBookGroupType.Title);
            Assert.Equal("Alpha", Assert.Single(groups.Rows.Cast<DataRow>())["GroupName"]);
            groups = books.GetlistEBookGroupTable("Shelf", Kies.Interface.Database.EBookGroupType.Author);
            Assert.Equal("Ann", Assert.Single(groups.Rows.Cast<DataRow>())["GroupName"]);
        }
    }
}
