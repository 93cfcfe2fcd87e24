/*
 * Keeps the music library's in-memory tables and the host database in step, and derives per-album,
 * per-artist and per-genre summary tables from them. Scanned files go through AddItem and
 * AddMusic, which write a row for each track and then recount the affected groups through
 * UpdateMusicGroupInfo and UpdateGroupInfo. Init wires row events so that committed edits to
 * Album, Artist, Genre or art also recount groups and set IsMusicDBChanged. Playlist readers check
 * that flag, mark every playlist for refresh, clear it, and rebuild group tables through
 * GetPlaylistMusicGroupTable. That rebuild starts a background thread to prebuild the other group
 * types, and when the thread finishes it marks the playlist refreshed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Media.Imaging;
using Kies.Common.Util;
using Kies.Interface.Database;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.Imaging;
using Kies.Interface.Multimedia.Metadata;
using System.Data;
using CalleVex.Common.Util;

namespace Kies.Common.MediaDB
{
    /// <summary>
    /// Music-specific media database layered on MediaDBManager. It adds the rich-info and artwork
    /// tables, group summary tables and playlist refresh tracking.
    /// </summary>
    public class MusicDB : MediaDBManager, IMusicDB
    {
        #region Constants

        /// <summary>
        /// Music 테이블의 이름을 정의한 상수
        /// </summary>
        public const string MUSIC_TABLE_NAME = "Music";

        /// <summary>
        /// MusicGroup 테이블의 이름을 정의한 상수
        /// </summary>
        public const string MUSIC_GROUPTABLE_NAME = "MusicGroupInfo";

        /// <summary>
        /// RichInfoXML 테이블의 이름을 정의한 상수
        /// </summary>
        public const string MUSIC_RICHINFOTABLE_NAME = "RichInfoXML";

        /// <summary>
        /// 음악파일 아트워크 사진이 저장되는 테이블의 이름을 정의한 상수
        /// </summary>
        public const string MUSIC_MUSICARTWORKSTABLE_NAME = "MusicArtworks";

        #endregion

        #region Fields

        /// <summary>
        /// In-memory copy of the rich-info XML table, keyed by ID. It is filled in Init and is null
        /// before Init runs.
        /// </summary>
        DataTable _richInfoXMLTable;

        /// <summary>
        /// In-memory copy of the artwork table, keyed by lowercased URI. It is filled in Init and
        /// is null before Init runs.
        /// </summary>
        DataTable _musicArtworksTable;

        /// <summary>
        /// Starts true, so the first playlist group request after construction marks every playlist
        /// for refresh. Row event handlers set it; GetSmartPlaylistMusicGroupTable and the public
        /// GetPlaylistMusicGroupTable clear it after using it.
        /// </summary>
        bool _isMusicDBChanged = true;

        #endregion

        /// <summary>
        /// RichInfoXML 이 저장되는 테이블의 DataTable 을 가져옵니다
        /// </summary>
        public DataTable RichInfoXMLTable
        {
            // Read-only access to the rich-info table; it stays null until Init has run.
            get { return _richInfoXMLTable; }
        }

        /// <summary>
        /// 앨범아트 이미지가 저장되는 테이블의 DataTable 을 가져옵니다.
        /// </summary>
        public DataTable MusicArtworksTable
        {
            // Read-only access to the artwork table; it stays null until Init has run.
            get { return _musicArtworksTable; }
        }

        /// <summary>
        /// 음악 DB 에 변경사항이 있는지 확인합니다.
        /// </summary>
        /// <remarks>플레이리스트 갱신에 사용됩니다.</remarks>
        public bool IsMusicDBChanged
        {
            // Read by the playlist group getters, which consume it by setting it back to false.
            get { return _isMusicDBChanged; }
            // Set to true by the row event handlers; any caller may also set it to force or
            // suppress a refresh.
            set { _isMusicDBChanged = value; }
        }


        /// <summary>
        /// Sets the content type before anything else. MyContentsType is the second key part in
        /// every PlaylistPropertyTable lookup below, so it must be Music before those lookups run.
        /// </summary>
        public MusicDB(IDBManager dbManager, IImageHelper imageHelper)
            : base(dbManager)
        {
            // Playlist property rows are matched on (name, (int)MyContentsType), so this value
            // limits them to music playlists.
            MyContentsType = EContentsType.Music;
            // Used by AddMusic to scale embedded album art down to thumbnail size.
            ImageHelper = imageHelper;
        }

        /// <summary>
        /// Base initialisation runs first. Then the two extra tables are built from schemas
        /// embedded in the assembly, every playlist is flagged for refresh, and the change handlers
        /// are attached last. Only edits made after Init finishes are tracked.
        /// </summary>
        public override void Init()
        {
            // Must come first: the handlers attached below depend on ContentsDataTable and
            // PlaylistItemsTable, which this class never creates itself.
            base.Init();

            System.IO.Stream musicRichInfoXMLTableStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Kies.Common.MediaDB.XML.RichInfoXMLTable.xml");
            // Creates the rich-info table from its embedded schema and stores it in
            // _richInfoXMLTable through the out parameter.
            CreateTable(musicRichInfoXMLTableStream, MUSIC_RICHINFOTABLE_NAME, out _richInfoXMLTable);

            System.IO.Stream musicArtworksTableStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Kies.Common.MediaDB.XML.MusicArtworksTable.xml");
            // Same pattern for the artwork table, stored in _musicArtworksTable.
            CreateTable(musicArtworksTableStream, MUSIC_MUSICARTWORKSTABLE_NAME, out _musicArtworksTable);

            // Flags every playlist for refresh, so that group tables left over from an earlier
            // session are rebuilt on first use.
            SetAllPlaylistNeedRefresh();

            // The handler runs while a row change is being committed, which lets it compare the
            // Original and Current values before they become equal.
            if (this.ContentsDataTable != null)
                this.ContentsDataTable.RowChanging += new DataRowChangeEventHandler(ContentsDataTable_RowChanging);

            // Any added, changed or deleted playlist item marks the music database as changed, so
            // playlist group tables are rebuilt on the next request.
            if (this.PlaylistItemsTable != null)
            {
                this.PlaylistItemsTable.RowChanged += new DataRowChangeEventHandler(PlaylistItemsTable_RowChanged);
                this.PlaylistItemsTable.RowDeleted += new DataRowChangeEventHandler(PlaylistItemsTable_RowDeleted);
            }
        }

        /// <summary>
        /// Fires after a playlist item row is deleted; it only raises the change flag.
        /// </summary>
        private void PlaylistItemsTable_RowDeleted(object sender, DataRowChangeEventArgs e)
        {
            IsMusicDBChanged = true;
        }

        /// <summary>
        /// Fires after a playlist item row is added or modified; it only raises the change flag.
        /// </summary>
        private void PlaylistItemsTable_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            IsMusicDBChanged = true;
        }

        /// <summary>
        /// Only commit actions are handled, which happen during AcceptChanges. At that point
        /// RowState still holds the pre-commit state, and both the Original and Current versions
        /// can still be read.
        /// </summary>
        private void ContentsDataTable_RowChanging(object sender, DataRowChangeEventArgs e)
        {
            // Other actions, such as Add or Change before commit, are ignored, so an edit is
            // counted only once, when it is accepted.
            if (e.Action == DataRowAction.Commit)
            {
                // Only a Modified row has both an Original and a Current version to compare.
                // Asking an Added row for its Original version would throw.
                if (e.Row.RowState == DataRowState.Modified)
                {
                    // The grouping fields and the two art fields are compared. A change to any of
                    // them can alter group membership, counts or art.
                    if (e.Row["Album", DataRowVersion.Original].ToString() != e.Row["Album", DataRowVersion.Current].ToString()
                         || e.Row["Artist", DataRowVersion.Original].ToString() != e.Row["Artist", DataRowVersion.Current].ToString()
                         || e.Row["Genre", DataRowVersion.Original].ToString() != e.Row["Genre", DataRowVersion.Current].ToString()
                         || e.Row["AlbumArt", DataRowVersion.Original] as byte[] != e.Row["AlbumArt", DataRowVersion.Current] as byte[]
                         || e.Row["AlbumArtLocalPath", DataRowVersion.Original].ToString() != e.Row["AlbumArtLocalPath", DataRowVersion.Current].ToString())
                    {
                        // The old grouping values are recounted first, so the group the track left
                        // loses a track, or is deleted once it reaches zero.
                        UpdateMusicGroupInfo(e.Row["Album", DataRowVersion.Original].ToString(),
                            e.Row["Artist", DataRowVersion.Original].ToString(),
                            e.Row["Genre", DataRowVersion.Original].ToString(),
                            e.Row["AlbumArt", DataRowVersion.Original] as byte[],
                            e.Row["AlbumArtLocalPath", DataRowVersion.Original].ToString());
                        // Then the new values are recounted, so the group the track joined is
                        // created or updated.
                        UpdateMusicGroupInfo(e.Row["Album", DataRowVersion.Current].ToString(),
                            e.Row["Artist", DataRowVersion.Current].ToString(),
                            e.Row["Genre", DataRowVersion.Current].ToString(),
                            e.Row["AlbumArt", DataRowVersion.Current] as byte[],
                            e.Row["AlbumArtLocalPath", DataRowVersion.Current].ToString());
                        IsMusicDBChanged = true;
                    }
                }

                // Added and deleted rows change playlist contents, so they raise the flag. Their
                // groups are not recounted here: AddMusic and DeleteItem do that themselves.
                if (e.Row.RowState == DataRowState.Added || e.Row.RowState == DataRowState.Deleted)
                {
                    IsMusicDBChanged = true;
                }
            }
        }

        /// <summary>
        /// 음악 컨텐츠의 테이블을 구성하는 XML 스트림을 정의합니다.
        /// </summary>
        public override void LoadTableSchemaXML()
        {
            // Points the base class at the music table schema embedded in the assembly. It also
            // sets the name that ContentsTableName, the group queries and the smart playlist SQL
            // use for the contents table.
            this.SchemaXMLStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Kies.Common.MediaDB.XML.MusicTable.xml");
            this.ContentsTableName = MusicDB.MUSIC_TABLE_NAME;
        }

        /// <summary>
        /// Reads the file's audio metadata and rejects it when reading fails. In auto-scan mode it
        /// also rejects durations of 10 or less; otherwise it rejects only a zero duration. The
        /// result is AddMusic's: true only when a new row was created.
        /// </summary>
        public override bool AddItem(string filePath)
        {
            AudioMetadata audioMetadata = null;
            bool metapull = MetadataManager.GetAudioMetadata(filePath, out audioMetadata);

            // Both the return flag and the out value are checked, so a call that returns true with
            // null metadata is still rejected.
            if (audioMetadata == null || !metapull)
                return false;

            if (IsAutoScanMode)
            {
                // TimeSpan.FromSeconds(10).Seconds equals 10, so in this mode short clips with a
                // Duration of 10 or less are skipped.
                if (audioMetadata.Duration <= TimeSpan.FromSeconds(10).Seconds)
                    return false;
            }
            else
            {

                // In manual mode any non-zero duration is accepted.
                if (audioMetadata.Duration == 0)
                    return false;
            }

            // Passing true marks the row as managed, which AddMusic stores in IsManaged.
            return AddMusic(audioMetadata, true);
        }

        /// <summary>
        /// Looks the row up by file path and keeps its grouping values before the base class
        /// deletes it. Afterwards it recounts those groups, so an album, artist or genre whose last
        /// track was removed is deleted from its group table.
        /// </summary>
        public override bool DeleteItem(string filePath)
        {
            DataRow dataRow = null;
            try
            {
                // Rows.Find throws when the table has no primary key. That case is logged and
                // reported as false instead of being thrown to the caller.
                dataRow = this.ContentsDataTable.Rows.Find(filePath);
            }
            catch (Exception e)
            {
                OBRARENLogger.Log(e.ToString());
                return false;
            }

            if (dataRow == null)
                return false;

            // These values are read before deletion because a deleted row's current values can no
            // longer be read.
            string album = dataRow.Field<string>("Album");
            string artist = dataRow.Field<string>("Artist");
            string genre = dataRow.Field<string>("Genre");

            // The base result is returned even when the group recount below fails, since
            // UpdateMusicGroupInfo catches its own exceptions and returns true.
            bool result = base.DeleteItem(filePath);

            // No art is passed. UpdateGroupInfo takes group art from the remaining contents rows
            // whenever a group still has tracks.
            UpdateMusicGroupInfo(album, artist, genre, null, string.Empty);

            return result;
        }

        /// <summary>
        /// Inserts or refreshes the row keyed by FilePath and pushes it to the host database, then
        /// recounts the row's album, artist and genre groups. Returns true only for a newly added
        /// row. An existing row whose DateModified ticks and FileSize both match the metadata is
        /// left untouched and returns false, so rescanning an unchanged file costs no database
        /// write.
        /// </summary>
        public bool AddMusic(AudioMetadata audioMetadata, bool IsManaged)
        {
            bool isNewRow = true;
            DataRow dataRow = null;

            // FilePath is the primary key, so an item without one cannot be stored.
            if (string.IsNullOrEmpty(audioMetadata.FilePath))
                return false;

            // Expired forward-locked content is never stored. Expired DRM-protected content is
            // stored and flagged further down.
            if (audioMetadata.IsLicenseExpired && audioMetadata.DRMProperty == EMediaProperty.MP_FORWARD_LOCK)
                return false;

            // Rows.Find below needs a primary key; without one the add is logged and refused.
            if (this.ContentsDataTable == null || this.ContentsDataTable.PrimaryKey == null || this.ContentsDataTable.PrimaryKey.Length <= 0)
            {
                OBRARENLogger.Log("[DBManager] AddMusic :  if (musicTable.PrimaryKey.Length <= 0)");
                return false;
            }

            dataRow = this.ContentsDataTable.Rows.Find(audioMetadata.FilePath);
            if (dataRow != null)
            {
                isNewRow = false;
            }

            if (dataRow == null)
            {
                dataRow = this.ContentsDataTable.NewRow();
            }

            // Fields written only on insert: the path, the date added, play counters, ratings and
            // flags. A rescan of a changed file keeps the user's PlayCount, Rating and DateAdded.
            if (isNewRow)
            {
                dataRow["FilePath"] = audioMetadata.FilePath;
                dataRow["FileName"] = audioMetadata.FileName;
                // DateAdded stores local-time ticks, the same unit used for DateModified and
                // DateLastPlayed.
                dataRow["DateAdded"] = DateTime.Now.Ticks;
                dataRow["PlayCount"] = 0;
                dataRow["Equalizer"] = audioMetadata.Equalizer;                
                dataRow["PlayState"] = PlayStates.Stop;
                dataRow["AlbumRating"] = audioMetadata.AlbumRating;
                dataRow["Rating"] = 0;
                dataRow["LinkError"] = false;
                dataRow["IsMoodAnalyzed"] = false;
            }
            else
            {
                //modify, delete dateonly when fileSize is same
                if (dataRow["DateModified"].ToString() == audioMetadata.ModifyDate.Ticks.ToString())
                {
                    // Both values are compared as strings. For example, stored ticks
                    // "638000000000000000" and size "4194304" equal to the new metadata means the
                    // file is unchanged and nothing is written.
                    if (dataRow["FileSize"].ToString() == audioMetadata.FileSize.ToString())
                    {
                        return false;
                    }
                }
            }

            // From here on the fields are refreshed on both insert and update.
            dataRow["IsManaged"] = IsManaged;
            dataRow["Title"] = audioMetadata.Title;
            // Album and Artist are stored as empty strings rather than null. This keeps the group
            // queries and LIKE counts working on text, and lets the '%%' search filter match every
            // row.
            dataRow["Album"] = string.IsNullOrEmpty(audioMetadata.Album) ? "" : audioMetadata.Album;
            dataRow["Artist"] = string.IsNullOrEmpty(audioMetadata.Artist) ? "" : audioMetadata.Artist;
            dataRow["AlbumArtist"] = audioMetadata.AlbumArtist;
            dataRow["Composer"] = audioMetadata.Composer;
            dataRow["Genre"] = audioMetadata.Genre;
            // The duration is truncated to int; AddItem compared the same Duration value against
            // its minimum.
            dataRow["PlayLength"] = (int)audioMetadata.Duration;
            dataRow["Bitrate"] = audioMetadata.BitRate;
            dataRow["TrackNo"] = audioMetadata.TrackNo;
            dataRow["DateReleased"] = audioMetadata.Year;
            dataRow["DateModified"] = audioMetadata.ModifyDate.Ticks;
            dataRow["FileSize"] = audioMetadata.FileSize;
            dataRow["MediaType"] = (int)audioMetadata.MediaType;
            dataRow["FileTypeString"] = FileFormatManger.GetMediaTypeString(audioMetadata.MediaType);                
            // Only the DRM-protected case sets the flag. The flag is never cleared here, so a row
            // flagged once stays flagged across rescans.
            if (audioMetadata.IsLicenseExpired && audioMetadata.DRMProperty == EMediaProperty.MP_DRM_PROTECTED)
            {
                dataRow["IsLicenseExpired"] = true;
            }
            dataRow["HasLyrics"] = audioMetadata.HasLyrics;

            // Thumbnails are made only for new rows that carry embedded art. Updated rows keep
            // whatever AlbumArtLocalPath or AlbumArt they already had.
            if (isNewRow && audioMetadata.AlbumArt != null && audioMetadata.AlbumArt.Length > 0)
            {
                // Thumbnails go into a fixed subfolder of the user's Personal folder, which is
                // created on first use.
                string thumbnailFolderPath = string.Format(@"{0}\Quavilor\Kies\thumbnail\music", Environment.GetFolderPath(Environment.SpecialFolder.Personal));

                try
                {
                    if (!System.IO.Directory.Exists(thumbnailFolderPath))
                        System.IO.Directory.CreateDirectory(thumbnailFolderPath);

                    // The thumbnail is named after the audio file with a .jpg extension, so two
                    // tracks with the same file name in different folders would collide.
                    string thumbnaiLocalPath = thumbnailFolderPath + @"\" + System.IO.Path.GetFileNameWithoutExtension(audioMetadata.FilePath) + ".jpg";
                    MemoryStream ms = new MemoryStream(audioMetadata.AlbumArt);
                    BitmapImage bmp = new BitmapImage();
                    bmp.BeginInit();
                    bmp.CacheOption = BitmapCacheOption.Default;
                    bmp.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                    bmp.StreamSource = ms;
                    // EndInit decodes the embedded image. If the bytes are not a readable image it
                    // throws, and the catch below stores the raw bytes instead.
                    bmp.EndInit();

                    // Collisions are resolved by adding an underscore before the extension until
                    // the name is free. For example, Song.jpg becomes Song_.jpg, then Song__.jpg.
                    while (File.Exists(thumbnaiLocalPath))
                    {
                        var ex = System.IO.Path.GetExtension(thumbnaiLocalPath);
                        thumbnaiLocalPath = thumbnaiLocalPath.Substring(0, thumbnaiLocalPath.Length - ex.Length) + "_" + ex;
                    }

                    // Scales the decoded image from its pixel size down to the default thumbnail
                    // size before encoding it.
                    var thumbnailImage = this.ImageHelper.LoadScaleDownImage(bmp, new Size(bmp.PixelWidth, bmp.PixelHeight), ImagingProperties.KiesDefaultThumbnailSize);
                    FileStream thumbnailStream = new FileStream(thumbnaiLocalPath, FileMode.Create);
                    JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                    // The encoder is set to maximum JPEG quality, since the image has already been
                    // reduced in size.
                    encoder.QualityLevel = 100;
                    encoder.Frames.Add(BitmapFrame.Create(thumbnailImage));
                    encoder.Save(thumbnailStream);
                    thumbnailStream.Close();
                    ms.Close();

                    ms = null;                    

                    // On success only the path is stored, not the art bytes, which keeps the
                    // contents row small.
                    dataRow["AlbumArtLocalPath"] = thumbnaiLocalPath;
                }
                catch
                {
                    // On any failure (folder, decode, scale or write) the original art bytes are
                    // kept in the row instead of a path.
                    dataRow["AlbumArt"] = audioMetadata.AlbumArt;
                }
            }

            dataRow["DRMProperty"] = audioMetadata.DRMProperty;
            dataRow["IsReadOnly"] = audioMetadata.IsReadOnly;

            if (isNewRow)
            {
                try
                {
                    // If the add throws, it is only logged. UpdateTable and the group recount
                    // below still run with the detached row.
                    this.ContentsDataTable.Rows.Add(dataRow);
                }
                catch (System.Exception e)
                {
                    OBRARENLogger.Log("[DBManager] AddMusic[Rows.Add(row)] : " + e.ToString());
                }
            }

            // Pushes this single row to the host database under the contents table name.
            HostDBManager.UpdateTable(ContentsTableName, dataRow);
            // Recounts the row's three groups so that track and album counts include this track.
            // The art passed along is whichever of bytes or path was set above.
            UpdateMusicGroupInfo(dataRow.Field<string>("Album"), dataRow.Field<string>("Artist"), dataRow.Field<string>("Genre"), dataRow["AlbumArt"] as byte[], dataRow.Field<string>("AlbumArtLocalPath"));
            return isNewRow;
        }

        /// <summary>
        /// Rebuilds the album, artist and genre summaries for one set of values. Each group's track
        /// count, and the artist and genre album counts, come from SQL over the Music table and are
        /// passed to UpdateGroupInfo. A count of zero removes that group's row. It always returns
        /// true; exceptions are only written to the console.
        /// </summary>
        public bool UpdateMusicGroupInfo(string album, string artist, string genre, byte[] albumArt, string albumartPath)
        {
            try
            {
                // The three values are prepared once by MakeArgumentForLikeStatement before being
                // placed inside LIKE patterns.
                string albumEqual = HostDBManager.MakeArgumentForLikeStatement(album);
                string artistEqual = HostDBManager.MakeArgumentForLikeStatement(artist);
                string genreEqual = HostDBManager.MakeArgumentForLikeStatement(genre);

                int trackCount = 0;
                // If the scalar cannot be parsed, TryParse leaves trackCount at 0, which
                // UpdateGroupInfo treats as an empty group and deletes.
                int.TryParse(HostDBManager.CommandExecuteScalar("select count(*) from Music where Album Like '" + albumEqual + "'").ToString(), out trackCount);

                // Album groups carry the artist argument; UpdateGroupInfo may replace it with the
                // artist of a contents row.
                MusicGroupInfo musicGroupInfo = new MusicGroupInfo(album, MusicGroupType.Album, artist, trackCount, 0, albumArt, albumartPath);
                UpdateGroupInfo(musicGroupInfo);

                // trackCount is reused for each group type in turn; every assignment is parsed
                // again from its own count query.
                int.TryParse(HostDBManager.CommandExecuteScalar("select count(*) from Music where Artist Like '" + artistEqual + "'").ToString(), out trackCount);

                int albumCount = 0;
                // Counting DISTINCT Upper(Album) means albums that differ only in letter case
                // count as one. For example, "Live" and "LIVE" by the same artist give an
                // albumCount of 1.
                int.TryParse(HostDBManager.CommandExecuteScalar("select count(*) from (select DISTINCT Upper(Album) from Music where Artist Like '" + artistEqual + "')").ToString(), out albumCount);

                musicGroupInfo = new MusicGroupInfo(artist, MusicGroupType.Artist, artist, trackCount, albumCount, albumArt, albumartPath);
                UpdateGroupInfo(musicGroupInfo);

                int.TryParse(HostDBManager.CommandExecuteScalar("select count(*) from Music where Genre Like '" + genreEqual + "'").ToString(), out trackCount);
                // Same counting for the genre: total tracks, and distinct albums ignoring case.
                int.TryParse(HostDBManager.CommandExecuteScalar("select count(*) from (select DISTINCT Upper(Album) from Music where Genre Like '" + genreEqual + "')").ToString(), out albumCount);

                musicGroupInfo = new MusicGroupInfo(genre, MusicGroupType.Genre, artist, trackCount, albumCount, albumArt, albumartPath);
                UpdateGroupInfo(musicGroupInfo);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return true;
        }

        /// <summary>
        /// Applies one recount to the cached group table for that group type. If TrackCount is
        /// positive, it finds or creates the row by GroupName, writes the counts, picks art and
        /// artist from matching contents rows, and adds the row if new. Otherwise it deletes the
        /// existing row. The row is accepted at the end so the change is not left pending.
        /// </summary>
        private bool UpdateGroupInfo(MusicGroupInfo musicGroupInfo)
        {
            object[] primaryKey = new object[2];
            primaryKey[0] = musicGroupInfo.GroupName;
            primaryKey[1] = (int)musicGroupInfo.GroupType;

            // Gets the global group table, built from the whole Music table, with no forced reload
            // and no background preloading. A cached table with rows is reused as is.
            DataTable dataTable = GetPlaylistMusicGroupTable("", MusicDB.MUSIC_TABLE_NAME, musicGroupInfo.GroupType, false, false);
            if (dataTable == null)
                return false;

            // The group name goes through MakeArgumentForEqualStatement before it is placed in the
            // filter. Only the first match is used.
            DataRow[] rows = dataTable.Select("GroupName='" + HostDBManager.MakeArgumentForEqualStatement(musicGroupInfo.GroupName) + "'");
            DataRow row = null;
            if (rows != null && rows.Length > 0)
            {
                row = rows[0];
            }

            // A positive count means the group should exist; zero or a failed count means it
            // should be removed.
            if (musicGroupInfo.TrackCount > 0)
            {
                bool isNewRow = false;

                if (row == null)
                {
                    isNewRow = true;
                    row = dataTable.NewRow();
                    row["GroupName"] = musicGroupInfo.GroupName;
                    row["GroupType"] = (int)musicGroupInfo.GroupType;
                    // New rows start in the Stop play state.
                    row["PlayState"] = (int)PlayStates.Stop;
                }

                // 대소문자만 다른 이름 처리
                if (row["GroupName"].ToString() != musicGroupInfo.GroupName && row["GroupName"].ToString().ToUpperInvariant() == musicGroupInfo.GroupName.ToUpperInvariant())
                {
                    row["GroupName"] = musicGroupInfo.GroupName;
                }


                row["TrackCount"] = musicGroupInfo.TrackCount;
                row["AlbumCount"] = musicGroupInfo.AlbumCount;

                // None has no matching contents column to filter on. The counts above stay on the
                // row, but it is neither added nor accepted.
                if (musicGroupInfo.GroupType == MusicGroupType.None)
                    return false;

                // The enum name doubles as the column name. For example, Album with "Blue" gives
                // Album='Blue' against the contents table.
                string stmt = musicGroupInfo.GroupType.ToString() + "='" + HostDBManager.MakeArgumentForEqualStatement(musicGroupInfo.GroupName) + "'";

                DataRow[] selectedRows = ContentsDataTable.Select(stmt);
                if (selectedRows != null && selectedRows.Length > 0)
                {
                    string writtenArtist = selectedRows[0]["Artist"].ToString();
                    // The first matching track's art is the default, even if it is null.
                    musicGroupInfo.AlbumArt = selectedRows[0]["AlbumArt"] as byte[];


                    // When there are several tracks, the first one that has art wins, and its
                    // artist is used with it. A group shows art whenever any of its tracks has
                    // some.
                    if (selectedRows.Length > 1)
                    {
                        for (int i = 0; i < selectedRows.Length; i++)
                        {
                            if (selectedRows[i]["AlbumArt"] as byte[] != null)
                            {
                                musicGroupInfo.AlbumArt = selectedRows[i]["AlbumArt"] as byte[];
                                writtenArtist = selectedRows[i]["Artist"].ToString();
                                break;
                            }
                        }
                    }


                    // Only album groups take a display artist from the contents rows; artist and
                    // genre groups keep the name passed in.
                    if (!string.IsNullOrEmpty(writtenArtist) && musicGroupInfo.GroupType == MusicGroupType.Album)
                    {
                        musicGroupInfo.ArtistName = writtenArtist;
                    }
                }
                if (!string.IsNullOrEmpty(musicGroupInfo.ArtistName) && musicGroupInfo.GroupType == MusicGroupType.Album)
                {
                    row["Artist"] = musicGroupInfo.ArtistName;
                }

                if (musicGroupInfo.AlbumArt != null)
                {
                    row["AlbumArt"] = musicGroupInfo.AlbumArt;
                }
                else
                {
                    // Missing art is written explicitly, so a group whose art-bearing tracks were
                    // removed loses its old picture.
                    row["AlbumArt"] = null;
                }

                if (isNewRow)
                {
                    try
                    {
                        // A failed add is only logged. The row stays detached, and AcceptChanges
                        // below then has nothing in the table to commit.
                        dataTable.Rows.Add(row);
                    }
                    catch (Exception e)
                    {
                        OBRARENLogger.Log("[DBManager] AddMusic[Rows.Add(row)] : " + e.ToString());
                    }
                }
            }
            else
            {
                if (row != null)
                {
                    // Marks the group row deleted; AcceptChanges below then removes it from the
                    // table.
                    row.Delete();
                }
            }


            if (row != null)
            {
                // Commits the row so it is Unchanged, or removes it from the table after Delete.
                row.AcceptChanges();
            }

            return true;
        }

        /// <summary>
        /// Music 콘텐츠의 PlayState를 초기화 합니다.
        /// 초기화 후 UpdateTable()을 호출하여, DB에 데이터를 업데이트 해야 합니다.
        /// </summary>
        public void ResetPlayState()
        {
            // Sets every track that is not in the Stop state back to Stop, then persists the whole
            // contents table through UpdateTable.
            if (this.ContentsDataTable != null)
            {
                // The enum is cast to int so the filter compares against the numeric value stored
                // in the column.
                DataRow[] playStateRows = this.ContentsDataTable.Select("PlayState<>" + (int)PlayStates.Stop);
                if (playStateRows != null)
                {
                    foreach (DataRow playStateRow in playStateRows)
                    {
                        if (playStateRow != null)
                            playStateRow["PlayState"] = PlayStates.Stop;
                    }
                }

                this.UpdateTable();
            }
        }

        /// <summary>
        /// 음악의 추가 정보(XML)을 DB에 추가합니다.
        /// </summary>
        /// <param name="amgID">음악의 AMGID</param>
        /// <param name="xmlString">음악의 정보가 담긴 XML 문자열</param>
        /// <returns>DB 테이블에 추가 여부</returns>
        public bool AddRichInfoXMLInfo(string amgID, string xmlString)
        {
            
            // Upserts one rich-info XML document by its ID and writes that single row to the host
            // database. Returns false only if adding a new row throws; otherwise it returns the
            // result of UpdateTable.
            bool isNewRow = true;

            // RichInfoXMLTable is null until Init has run, so this method must only be called
            // after Init.
            DataRow dataRow = RichInfoXMLTable.Rows.Find(amgID);
            if (dataRow != null)
            {
                isNewRow = false;
            }

            if (dataRow == null)
            {
                dataRow = RichInfoXMLTable.NewRow();
            }

            dataRow["AMG_ID"] = amgID;
            dataRow["XML_Info"] = xmlString;

            if (isNewRow)
            {
                try
                {
                    RichInfoXMLTable.Rows.Add(dataRow);
                }
                catch (System.Exception ex)
                {
                    OBRARENLogger.Log("[DBManager] XMLMusicRichInfo[Rows.Add(row)] : " + ex.ToString());
                    return false;
                }
            }


            return HostDBManager.UpdateTable(MUSIC_RICHINFOTABLE_NAME, dataRow);
        }

        /// <summary>
        /// 음악 아트워크를 DB에 추가합니다.
        /// </summary>
        /// <param name="amgUri">음악 아트워크의 URL</param>
        /// <param name="imageData">MIME_BMP 포맷의 앨범 이미지</param>
        /// <returns>DB테이블 추가 여부</returns>
        public bool AddMusicArtwork(string amgUri, byte[] imageData)
        {
            // Upserts artwork bytes keyed by URI. Returns false only if adding a new row throws;
            // otherwise it returns the result of UpdateTable.
            bool isNewRow = true;

            // Keys are stored lowercased, so different casings of one URI share a row, and lookups
            // must pass the lowercased form to find it.
            amgUri = amgUri.ToLowerInvariant();

            DataRow dataRow = MusicArtworksTable.Rows.Find(amgUri);
            if (dataRow != null)
            {
                isNewRow = false;
            }

            if (dataRow == null)
            {
                dataRow = MusicArtworksTable.NewRow();
            }


            dataRow["AMG_Uri"] = amgUri;
            // An existing row's image is overwritten with the new bytes.
            dataRow["Artwork"] = imageData;

            if (isNewRow)
            {
                try
                {
                    MusicArtworksTable.Rows.Add(dataRow);
                }
                catch (System.Exception ex)
                {
                    OBRARENLogger.Log("[DBManager] MusicArtworks[Rows.Add(row)] : " + ex.ToString());
                    return false;
                }
            }


            return HostDBManager.UpdateTable(MUSIC_MUSICARTWORKSTABLE_NAME, dataRow);
        }

        /// <summary>
        /// AMG ID를 이용하여 XML 정보를 가져옵니다.
        /// </summary>
        /// <param name="amgID">AMG ID </param>
        /// <returns>XML 정보</returns>
        public string GetRichInfoXML(string amgID)
        {
            
            // Returns null when the ID has no stored XML.
            DataRow dataRow = RichInfoXMLTable.Rows.Find(amgID);
            if (dataRow == null)
                return null;

            return dataRow.Field<string>("XML_Info");
        }

        /// <summary>
        /// 음악 AMG URL 을 이용하여 음악 아트워크 데이터를 가져옵니다.
        /// </summary>
        /// <param name="amgUri">음악의 Amg URL</param>
        /// <returns>음악 아트워크의 바이트 배열</returns>
        public byte[] GetMusicArtwork(string amgUri)
        {
            
            // The key is used exactly as given, so it must already be lowercased to match rows
            // written by AddMusicArtwork.
            DataRow dataRow = MusicArtworksTable.Rows.Find(amgUri);
            if (dataRow == null)
                return null;

            return dataRow.Field<byte[]>("Artwork");
        }

        /// <summary>
        /// 음악컨텐츠에 AlbumID를 가져옵니다
        /// </summary>
        /// <param name="path">음악 컨텐츠의 경로</param>
        /// <returns>음악 컨텐츠의 AlbumID</returns>
        public string GetAlbumID(string path)
        {
            // Returns null both for an unknown path and for a row whose AlbumID is empty in the
            // database.
            DataRow dataRow = ContentsDataTable.Rows.Find(path);
            if (dataRow == null)
                return null;

            return dataRow.Field<string>("AlbumID");
        }

        /// <summary>
        /// 음악컨텐츠에 TrackID를 가져옵니다
        /// </summary>
        /// <param name="path">음악 컨텐츠의 경로</param>
        /// <returns>음악 컨텐츠의 TrackID</returns>
        public string GetTrackID(string path)
        {
            DataRow dataRow = ContentsDataTable.Rows.Find(path);
            if (dataRow == null)
                return null;

            return dataRow.Field<string>("TrackID");
        }

        /// <summary>
        /// 음악컨텐츠에 PerformerID를 가져옵니다.
        /// </summary>
        /// <param name="path">음악 컨텐츠의 경로</param>
        /// <returns>음악 컨텐츠의 PerformerID</returns>
        public string GetPerformerID(string path)
        {
            DataRow dataRow = ContentsDataTable.Rows.Find(path);
            if (dataRow == null)
                return null;

            return dataRow.Field<string>("PerformerID");
        }

        /// <summary>
        /// Returns the contents row for a path, or null if there is none. Callers receive the live
        /// row, so any edit they make changes the in-memory table directly.
        /// </summary>
        public DataRow GetDataRow(string path)
        {
            return ContentsDataTable.Rows.Find(path);
        }

        /// <summary>
        /// Picks one stored XML document for a track: PerformerID first, then AlbumID, then
        /// TrackID. The first ID that is not an empty string is used. Returns an empty string when
        /// all three are empty, and null when the path is unknown.
        /// </summary>
        public string GetRichInfoXmlByPath(string path)
        {
            DataRow dataRow = ContentsDataTable.Rows.Find(path);
            if (dataRow == null)
                return null;

            string performerID = dataRow.Field<string>("PerformerID");
            string albumID = dataRow.Field<string>("AlbumID");
            string trackID = dataRow.Field<string>("TrackID");
            
            if (performerID != "")
            {
                return GetRichInfoXML(performerID);
            }
            else if (albumID != "")
            {
                return GetRichInfoXML(albumID);
            }
            else if (trackID != "")
            {
                return GetRichInfoXML(trackID);
            }

            return string.Empty;
        }

        /// <summary>
        /// TrackID, AlbumID, PerformerID 를 설정합니다.
        /// </summary>
        /// <param name="filePath">음악 파일 경로</param>
        /// <param name="trackID">Track ID</param>
        /// <param name="albumID">Album ID</param>
        /// <param name="performerID">Performer ID</param>
        public bool SetAMGID(string filePath, string trackID, string albumID, string performerID)
        {
            
            // Sets only the IDs that are non-empty, so passing an empty value keeps the stored
            // one. The row is persisted only if at least one ID was given; otherwise the method
            // returns false.
            DataRow dataRow = ContentsDataTable.Rows.Find(filePath);
            if (dataRow == null)
                return false;

            try
            {
                if (!string.IsNullOrEmpty(trackID))
                {
                    dataRow["TrackID"] = trackID;
                }

                if (!string.IsNullOrEmpty(albumID))
                {
                    dataRow["AlbumID"] = albumID;
                }

                if (!string.IsNullOrEmpty(performerID))
                {
                    dataRow["PerformerID"] = performerID;
                }

                if (!string.IsNullOrEmpty(trackID) || !string.IsNullOrEmpty(albumID) || !string.IsNullOrEmpty(performerID))
                    return HostDBManager.UpdateTable(MUSIC_TABLE_NAME, dataRow);
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("MuscDB Exception" + ex.ToString());
            }

            return false;
        }
        /// <summary>
        /// 음악파일에 대해 Mood 분석을 했는지 확인합니다.
        /// </summary>
        /// <param name="filePath">음악파일 경로</param>
        /// <returns>Mood 분석을 했는가</returns>
        public bool IsMoodAnalyzed(string filePath)
        {
            // Returns false for unknown paths as well as for tracks not yet analysed.
            DataRow dataRow = ContentsDataTable.Rows.Find(filePath);
            if (dataRow == null)
                return false;

            return dataRow.Field<bool>("IsMoodAnalyzed");
        }
        /// <summary>
        /// 음악파일에 대해 Mood 분석을 합니다.
        /// </summary>
        /// <param name="filePath">음악파일 경로</param>
        /// <returns>Mood 분석 결과</returns>
        public bool SetMoodScores(string filePath)
        {
            // Non-forced form: a track already analysed is reported as successful without being
            // analysed again.
            return SetMoodScores(filePath, false);
        }

        /// <summary>
        /// 음악파일에 대해 Mood 분석을 합니다.
        /// </summary>
        /// <param name="filePath">음악파일 경로</param>
        /// <param name="isForceAnalyze">이전에 했어도 다시 분석할지 여부</param>
        /// <returns>Mood 분석 결과</returns>
        public bool SetMoodScores(string filePath, bool isForceAnalyze)
        {
            // Analyses a file's mood unless it is already done and not forced. The genre comes
            // from the database row, or from freshly read metadata if the file is not in the
            // database. Scores are computed only for genres that allow mood analysis. Non-null
            // scores are stored both in the database and in the file itself.
            if (!File.Exists(filePath))
                return false;

            // An earlier analysis counts as success, so the file is not processed again.
            if (!isForceAnalyze && this.IsMoodAnalyzed(filePath))
            {
                return true;
            }

            string strGenre;
            DataRow dataRow = ContentsDataTable.Rows.Find(filePath);
            AudioMetadata songInfo = null;

            //데이터 베이스에 없으면 Metadata 불러옴
            if (dataRow == null)
            {
                // Metadata is read here only to get the genre; the file is not added to the
                // database.
                MetadataManager.GetAudioMetadata(filePath, out songInfo);
                if (songInfo == null)
                    return false;
                strGenre = songInfo.Genre;
            }
            else
            {
                strGenre = dataRow["Genre"].ToString();
            }

            //장르별로 mood score를 가져 옴.
            if (MetadataManager.GenreManager.IsMoodAnalysisAvaiableGenre(strGenre))
            {
                int[] moodScore = MetadataManager.MoodManager.GetMoodScores(filePath);

                if (moodScore != null)
                {
                    // The int[] overload rejects files not in the database, but the scores are
                    // still written to the file below and true is returned.
                    this.SetMoodScores(filePath, moodScore);
                    MetadataManager.MoodManager.SetMoodScoreToFile(filePath, moodScore);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 음악파일에 대해 Mood 분석 점수를 직접 설정합니다.
        /// </summary>
        /// <param name="filePath">음악파일 경로</param>
        /// <param name="musicScores">Mood 분석 점수</param>
        /// <returns>분석 점수 설정 성공 여부</returns>
        public bool SetMoodScores(string filePath, int[] musicScores)
        {
            
            // Requires exactly four scores and an existing row. They are written to MoodScore0
            // through MoodScore3, the row is flagged as analysed, and only this row is persisted.
            DataRow dataRow = ContentsDataTable.Rows.Find(filePath);
            if (dataRow == null || musicScores == null || musicScores.Length != 4)
                return false;

            try
            {
                for (int i = 0; i < 4; i++)
                {
                    dataRow["MoodScore" + i] = musicScores[i];
                }

                dataRow["IsMoodAnalyzed"] = true;
                return HostDBManager.UpdateTable(MUSIC_TABLE_NAME, dataRow);
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("MuscDB SetMusicScore Exception" + ex.ToString());
            }

            return false;
        }

        /// <summary>
        /// 음악파일에 대해 Mood 분석 점수를 가져옵니다.
        /// </summary>
        /// <param name="filePath">음악파일 경로</param>
        /// <returns>Mood 분석 점수</returns>
        public int[] GetMoodScores(string filePath)
        {
            
            // Returns null unless the row exists and IsMoodAnalyzed is true, so callers never
            // receive default zeros for a track that was never analysed.
            DataRow dataRow = ContentsDataTable.Rows.Find(filePath);
            if (dataRow == null)
                return null;

            if (!dataRow.Field<bool>("IsMoodAnalyzed"))
                return null;

            int[] moodScores = new int[4];

            for (int i = 0; i < 4; i++)
            {
                // The column names are built by index, matching the four columns written by the
                // int[] overload of SetMoodScores.
                moodScores[i] = dataRow.Field<int>("MoodScore" + i);
            }

            return moodScores;
        }

        /// <summary>
        /// 음악 파일에 대한 PlayCount 증가
        /// </summary>
        /// <param name="filePath">음악 파일 경로</param>
        /// <returns></returns>
        public bool IncreasePlayCount(string filePath)
        {
            
            // Reads PlayCount through its string form, adds one and persists only this row.
            DataRow dataRow = ContentsDataTable.Rows.Find(filePath);
            if (dataRow == null)
                return false;

            int playCount = int.Parse(dataRow["PlayCount"].ToString());
            playCount++;
            dataRow["PlayCount"] = playCount;

            return HostDBManager.UpdateTable(MUSIC_TABLE_NAME, dataRow);
        }

        /// <summary>
        /// 음악 파일에 대한 LastPlayed 시간 설정
        /// </summary>
        /// <param name="filePath">음악 파일 경로</param>
        /// <returns></returns>
        public bool SetLastPlayedDateTime(string filePath)
        {
            
            DataRow dataRow = ContentsDataTable.Rows.Find(filePath);
            if (dataRow == null)
                return false;

            // Stores local-time ticks, like DateAdded and DateModified.
            dataRow["DateLastPlayed"] = DateTime.Now.Ticks;

            return HostDBManager.UpdateTable(MUSIC_TABLE_NAME, dataRow);
        }

        #region
        /// <summary>
        /// 음악 그룹 타입에 따른 그룹 테이블 DataTable을 가져옵니다.
        /// </summary>
        /// <param name="musicGroupType">음악 Filter 타입</param>
        /// <param name="searchText">SearchText(SQL INJECTION 방어)</param>
        /// <param name="isForceLoading">이미 생성된 음악그룹정보 테이블이 존재할 경우 다시 생성을 할 지 여부</param>
        /// <returns></returns>
        public DataTable GetMusicGroupTable(MusicGroupType musicGroupType, string searchText, bool isForceLoading)
        {
            // Without search text, the whole table name goes in as the source query. With search
            // text, the source is a subquery that matches the text anywhere in Title, Album,
            // Artist or Genre. Both results are cached under the global group table name for the
            // given type, and background preloading of the other types is started.
            if(string.IsNullOrEmpty(searchText))
                return GetPlaylistMusicGroupTable("", MUSIC_TABLE_NAME, musicGroupType, isForceLoading, true);
            
            // The text is passed through MakeArgumentForLikeStatement and placed between % signs,
            // so it matches as a substring.
            string strHave = string.Format("(Title LIKE '%{0}%' OR Album LIKE '%{0}%' OR Artist LIKE '%{0}%' OR Genre LIKE '%{0}%' )", HostDBManager.MakeArgumentForLikeStatement(searchText));
            string query = "SELECT * from Music where " + strHave;

            return GetPlaylistMusicGroupTable("", query, musicGroupType, isForceLoading, true);

        }

        /// <summary>
        /// 음악 그룹 타입에 따른 그룹 테이블 DataTable을 가져옵니다.
        /// </summary>
        /// <param name="musicGroupType">음악 Filter 타입</param>
        /// <returns></returns>
        public DataTable GetMusicGroupTable(MusicGroupType musicGroupType)
        {
            // Same as the search overload with no text and no forced reload, so a cached table
            // with rows is returned if there is one.
            return GetPlaylistMusicGroupTable("", MUSIC_TABLE_NAME, musicGroupType, false, true);
        }

        /// <summary>
        /// 스마트 플레이리스트에 대한 그룹 테이블 DataTable을 가져옵니다.
        /// </summary>
        /// <param name="playlistName">플레이리스트 이름</param>
        /// <param name="filter">스마트 플레이리스트 필터내용</param>
        /// <param name="musicGroupType">음악 Filter 타입</param>
        /// <param name="limitedCount">스마트 플레이리스트 갯수 제한 개수</param>
        /// <param name="isForceLoading">이미 생성된 음악그룹정보 테이블이 존재할 경우 다시 생성을 할 지 여부</param>
        /// <returns></returns>
        public DataTable GetSmartPlaylistMusicGroupTable(string playlistName, string filter, MusicGroupType musicGroupType, int limitedCount, bool isForceLoading)
        {            
            // The filter is a ready-made SQL condition and is appended as is. A positive
            // limitedCount adds a Limit clause.
            string query = "SELECT * from " + this.ContentsTableName + " where " + filter;

            bool isLimitedQuary = false;
            if (limitedCount > 0)
            {
                query = query + " Limit " + limitedCount;
                // Limited queries always reload, since the cached group table may have been built
                // under a different limit.
                isLimitedQuary = true;
            }

            // Consumes the change flag: every playlist is marked for refresh once, then the flag
            // is cleared so the next call does not mark them again.
            if (IsMusicDBChanged)
            {
                SetAllPlaylistNeedRefresh();
                IsMusicDBChanged = false;
            }
            // The group table is reloaded when the playlist is marked for refresh or the query is
            // limited; otherwise the caller's isForceLoading decides.
            return GetPlaylistMusicGroupTable(playlistName, query, musicGroupType, IsNeedRefreshPlaylistTable(playlistName) || isLimitedQuary ? true : isForceLoading, true);
        }


        /// <summary>
        /// 스마트 플레이리스트에 대한 테이블의 DataTable을 가져옵니다.
        /// </summary>
        /// <param name="playlistName">플레이리스트 이름</param>
        /// <param name="limitedItemCount">제한된 갯수</param>
        /// <returns></returns>
        public DataTable GetSmartPlaylistTable(string playlistName, ref int limitedItemCount)
        {
            // Builds the track table for a music smart playlist from its stored SQL. When the
            // playlist has a limit, a Limit clause with the computed item count is appended and
            // that count is returned through limitedItemCount. Otherwise limitedItemCount keeps
            // the caller's value.
            SmartPlaylistProperty smartPlaylistProperty = GetSmartPlaylistProperty(playlistName);

            // Anything other than a music smart playlist returns null.
            if (smartPlaylistProperty == null
                || smartPlaylistProperty.PlaylistType != EPlaylistType.Smart
                || smartPlaylistProperty.ContentsType != EContentsType.Music)
                return null;

            string query = smartPlaylistProperty.GetSmartPlaylistSQL(EContentsType.Music);
            if (smartPlaylistProperty.IsCheckLimit)
            {
                limitedItemCount = GetLimitItemCount(smartPlaylistProperty);
                query = query + " Limit " + limitedItemCount;
            }

            // Named with the same scheme GetLimitItemCount uses, so both queries share one host
            // table name for this playlist.
            DataTable dataSource = HostDBManager.GetQueryTable(query, GetLimitedSmartPlaylistTableName(playlistName));

            if (dataSource != null)
            {
                // FilePath becomes the primary key so callers can use Rows.Find on the result.
                dataSource.PrimaryKey = new[] { dataSource.Columns["FilePath"] };
            }

            return dataSource;
        }

        /// <summary>
        /// Turns a smart playlist limit into an item count. Item limits are used directly; size and
        /// time limits walk the unlimited query in order and count the rows that fit. The row that
        /// first pushes the running total over the limit is excluded. An unparsable limit returns
        /// 0.
        /// </summary>
        private int GetLimitItemCount(SmartPlaylistProperty smartPlaylistProperty)
        {
            
            int nLimit = 0;
            if (!int.TryParse(smartPlaylistProperty.strDetailLimit, out nLimit))
            {
                return 0;
            }

            // A count limit needs no query; for example, strDetailLimit "25" returns 25.
            if (smartPlaylistProperty.propertyLimit == LimitProperty.NumOfItems)
            {
                return nLimit;
            }

            DataTable dataTable = HostDBManager.GetQueryTable(smartPlaylistProperty.GetSmartPlaylistSQL(EContentsType.Music),
                GetLimitedSmartPlaylistTableName(smartPlaylistProperty.Title));

            int nCount = 0;
            if (smartPlaylistProperty.propertyLimit == LimitProperty.GigaBytes
                || smartPlaylistProperty.propertyLimit == LimitProperty.MegaBytes)
            {
                long nLimitSize;
                if (smartPlaylistProperty.propertyLimit == LimitProperty.GigaBytes)
                {
                    // The long literal makes the multiplication 64-bit. For example, 2 GB gives
                    // 2147483648 bytes, which int arithmetic could not hold.
                    nLimitSize = nLimit * 1024L * 1024 * 1024;
                }
                else
                {
                    nLimitSize = nLimit * 1024L * 1024;
                }

                long nCurrentSize = 0;
                // For example, with a 1 MB limit (1048576) and file sizes 600000, 400000 and
                // 100000, the total passes the limit at index 2, so the count is 2. If every row
                // fits, the count is Rows.Count.
                for (nCount = 0; nCount < dataTable.Rows.Count; nCount++)
                {
                    long nFileSize = 0;
                    // A FileSize that does not parse adds nothing to the running total.
                    if (long.TryParse(dataTable.Rows[nCount]["FileSize"].ToString(), out nFileSize))
                    {
                        nCurrentSize = nCurrentSize + nFileSize;
                    }
                    if (nCurrentSize > nLimitSize)
                    {
                        break;
                    }
                }
            }
            else
            {
                // Hour limits are multiplied by 3600 and every other time limit by 60 before being
                // compared with the summed PlayLength values.
                if (smartPlaylistProperty.propertyLimit == LimitProperty.Hour)
                {
                    nLimit = nLimit * 60 * 60;
                }
                else
                {
                    nLimit = nLimit * 60;
                }

                int nCurrentTime = 0;
                for (nCount = 0; nCount < dataTable.Rows.Count; nCount++)
                {
                    int nPlayTime = 0;
                    if (int.TryParse(dataTable.Rows[nCount]["PlayLength"].ToString(), out nPlayTime))
                    {
                        nCurrentTime = nCurrentTime + nPlayTime;
                    }
                    // As with sizes, the row that crosses the limit is not counted; nCount is its
                    // index.
                    if (nCurrentTime > nLimit)
                    {
                        break;
                    }
                }
            }

            return nCount;
        }

        #endregion
        /// <summary>
        /// Looks up the playlist's property row by (name, music content type). Returns false when
        /// there is no such row, so an unknown playlist never forces a reload.
        /// </summary>
        public bool IsNeedRefreshPlaylistTable(string playlistName)
        {
            object[] playListKeys = new object[2];
            playListKeys[0] = playlistName;
            playListKeys[1] = (int)MyContentsType;
            DataRow playListPropertyDataRow = this.PlaylistPropertyTable.Rows.Find(playListKeys);


            if (playListPropertyDataRow == null)
                return false;

            return this.GetPlaylistNeedRefresh(playListPropertyDataRow);
        }



        /// <summary>
        /// 모든 플레이리스트의 IsNeedRefresh Field를 업데이트하여, 플레이리스트를 새로 고칠 수 있도록 합니다.
        /// </summary>
        public void SetAllPlaylistNeedRefresh()
        {
            // Flags every live playlist row that is not already flagged, then persists the
            // playlist table. Rows already flagged are skipped, which keeps them unmodified.
            if (this.PlaylistPropertyTable != null)
            {
                foreach (DataRow dataRow in PlaylistPropertyTable.Rows)
                {
                    if (!GetPlaylistNeedRefresh(dataRow) && dataRow != null)
                    {
                        dataRow["IsNeedRefresh"] = true;
                    }
                }
            }

            if (this.HostDBManager != null)
            {
                this.HostDBManager.UpdateTable(MediaDBManager.PLAYLIST_TABLE_NAME);
            }
        }

        /// <summary>
        /// Deleted or detached rows count as not needing refresh, since their fields can no longer
        /// be read. An empty value, including DBNull, counts as needing refresh, and so does any
        /// casing of "true".
        /// </summary>
        public bool GetPlaylistNeedRefresh(DataRow dataRow)
        {
            if (dataRow.RowState == DataRowState.Deleted || dataRow.RowState == DataRowState.Detached)
                return false;

            string result = dataRow["IsNeedRefresh"].ToString();

            if (string.IsNullOrEmpty(result) || result.ToLower() == "true")
                return true;

            return false;
        }


        /// <summary>
        /// 특정 플레이리스트를 새로 고쳐야 함을 표시합니다.
        /// </summary>
        /// <param name="playlistName"></param>
        public void SetPlaylistRefresh(string playlistName)
        {
            // Flags one playlist for refresh and persists only that row; unknown names are
            // ignored.
            object[] playListKeys = new object[2];
            playListKeys[0] = playlistName;
            playListKeys[1] = (int)MyContentsType;
            DataRow playListPropertyDataRow = this.PlaylistPropertyTable.Rows.Find(playListKeys);

            
            if (playListPropertyDataRow != null)
            {
                playListPropertyDataRow["IsNeedRefresh"] = true;
                HostDBManager.UpdateTable(MediaDBManager.PLAYLIST_TABLE_NAME, playListPropertyDataRow);
            }
        }


        /// <summary>
        /// 특정 플레이리스트가 새로고쳐졌음을 표시하여, UI쓰레드에서 플레이리스트 테이블을 가져오는 시도를 방해하지 않도록 합니다.
        /// </summary>
        /// <param name="playlistName"></param>
        public void SetPlaylistRefreshed(string playlistName)
        {
            // Clears the flag only when it is currently set, so an already-clear row is not
            // written again. The background preloader calls this when it finishes.
            object[] playListKeys = new object[2];
            playListKeys[0] = playlistName;
            playListKeys[1] = (int)MyContentsType;
            DataRow playListPropertyDataRow = this.PlaylistPropertyTable.Rows.Find(playListKeys);


            if (playListPropertyDataRow != null && GetPlaylistNeedRefresh(playListPropertyDataRow))
            {
                playListPropertyDataRow["IsNeedRefresh"] = false;
                HostDBManager.UpdateTable(MediaDBManager.PLAYLIST_TABLE_NAME, playListPropertyDataRow);
            }
        }

        #region PlaylistTable

        #region preloading playlisttable
        /// <summary>
        /// Preload jobs currently running, used to avoid starting a duplicate job for the same
        /// playlist and query. It is created lazily and read and written under _preLoadingLock.
        /// </summary>
        IList<PreLoadingMusicGroupTableItem> _preLoadingMusicGroupTableWorks;
        /// <summary>
        /// Guards both the duplicate check and the add as one step, and the later removal, across
        /// preload threads.
        /// </summary>
        private readonly object _preLoadingLock = new object();
        /// <summary>
        /// The lazy creation here is not itself locked; it is only reached inside _preLoadingLock
        /// in this class.
        /// </summary>
        public IList<PreLoadingMusicGroupTableItem> PreLoadingMusicGroupTableWorks
        {
            get
            {
                if (_preLoadingMusicGroupTableWorks == null)
                    _preLoadingMusicGroupTableWorks = new List<PreLoadingMusicGroupTableItem>();

                return _preLoadingMusicGroupTableWorks;
            }
        }

        /// <summary>
        /// Arguments for one background preload job: which playlist and source query to group,
        /// whether to force a reload, and which group type the caller has already built.
        /// </summary>
        public class PreLoadingMusicGroupTableItem
        {
            public string PlaylistName { get; set; }
            public string PlaylistQuery { get; set; }
            public bool IsForceLoading { get; set; }
            /// <summary>
            /// The type already built by the caller; the worker builds every other type except
            /// None.
            /// </summary>
            public MusicGroupType ExceptGroupType { get; set; }


            public PreLoadingMusicGroupTableItem(string playlistName, string playlistQuery, bool isForceLoading, MusicGroupType exceptGroupType)
            {
                this.PlaylistName = playlistName;
                this.PlaylistQuery = playlistQuery;
                this.IsForceLoading = isForceLoading;
                this.ExceptGroupType = exceptGroupType;
            }

        }

        #endregion

        /// <summary>
        /// Returns the group table for one type over a source query. Unless forced, a cached host
        /// table with rows is returned immediately. Otherwise a GROUP BY query is wrapped around
        /// the source and loaded into the host table. With isPreLoading set, a background thread
        /// then builds the other group types for the same source. An unsupported type returns null.
        /// </summary>
        private DataTable GetPlaylistMusicGroupTable(string playlistName, string playlistQuery, MusicGroupType musicGroupType, bool isForceLoading, bool isPreLoading)
        {
            OBRARENLogger.Log("[MusicDB] GetPlaylistMusicGroupTable Start /" + playlistName + "/" + playlistQuery + "/" + musicGroupType);
            //플레이리스트에 관련 데이터가 이미 있으면 그걸 리턴
            if (!isForceLoading)
            {
                // An empty cached table counts as missing and is rebuilt even without forcing.
                DataTable currentTable = HostDBManager.GetTable(GetMusicGroupTableName(playlistName, musicGroupType));
                if (currentTable != null && currentTable.Rows.Count > 0)
                {
                    OBRARENLogger.Log("[MusicDB] Return ExistTable /" + playlistName + "/" + playlistQuery + "/" + musicGroupType);
                    return currentTable;
                }
            }

            string query = "";
            
            switch (musicGroupType)
            {
                case MusicGroupType.Album:
                    // Grouping on Upper(Album) merges names that differ only in case. For example,
                    // "Blue" and "BLUE" become one row, whose name and artist come from one of the
                    // grouped rows. max(AlbumArt) gives the group any non-null art.
                    query = "SELECT 1 as GroupType, max(AlbumArt) as AlbumArt, AlbumArtLocalPath, Album as GroupName, Artist, Count(FilePath) as TrackCount, 0 as AlbumCount,2 as PlayState from (" + playlistQuery + ") GROUP BY Upper(Album)";
                    break;

                case MusicGroupType.Artist:
                     // Artist groups count tracks, and count albums case-insensitively.
                     query = "SELECT 2 as GroupType, max(AlbumArt) as AlbumArt, AlbumArtLocalPath, Artist as GroupName, Count(FilePath) as TrackCount, Count(Distinct Upper(Album)) as AlbumCount,2 as PlayState FROM (" + playlistQuery + ") GROUP BY Upper(Artist)";
                    break;

                case MusicGroupType.Genre:
                    // Genre groups use the same counts as artist groups, keyed on Upper(Genre).
                    query = "SELECT 3 as GroupType, max(AlbumArt) as AlbumArt, AlbumArtLocalPath, Genre as GroupName, Count(FilePath) as TrackCount, Count(Distinct Upper(Album)) as AlbumCount,2 as PlayState FROM (" + playlistQuery + ") GROUP BY Upper(Genre)";
                    break;

                default:
                    query = "";
                    break;
            }
            
            DataTable dataTable = null;
            if (!string.IsNullOrEmpty(query))
            {
                // The result is stored in the host database under the per-playlist or global group
                // table name, which is where the cached-table check above looks next time.
                dataTable = HostDBManager.GetQueryTable(query, GetMusicGroupTableName(playlistName, musicGroupType));
                // 현 playlist group table 제작 후 기존 playlist별 (X) 음악 종류별 정보 테이블(A) Regeneration
                if (isPreLoading)
                {
                    // Runs on a background thread, so it does not keep the process alive. The
                    // thread is set to STA before it starts, because the apartment state cannot be
                    // changed after the thread has started.
                    Thread workerThread = new Thread(MusicGroupTablePreLoadingFunc);
                    workerThread.IsBackground = true;
                    workerThread.SetApartmentState(ApartmentState.STA);
                    // The current type is passed as the one to skip, so the worker builds only the
                    // other types.
                    workerThread.Start(new PreLoadingMusicGroupTableItem (playlistName, playlistQuery, isForceLoading, musicGroupType));
                }
            }

            OBRARENLogger.Log("[MusicDB] Return GetPlaylistMusicGroupTable");            
            return dataTable;
        }

        /// <summary>
        /// Background worker for preloading. It registers the job under the lock and quits if an
        /// identical name-and-query job is already running. It builds each remaining group type
        /// with preloading off, so it never starts further threads, then unregisters and clears the
        /// playlist's refresh flag.
        /// </summary>
        public void MusicGroupTablePreLoadingFunc(object args)
        {
            var par = args as PreLoadingMusicGroupTableItem;
            if (par == null) return;
            
            string playlistName = par.PlaylistName;
            string playlistQuery = par.PlaylistQuery;

            lock (_preLoadingLock)
            {
                foreach (var work in PreLoadingMusicGroupTableWorks)
                {
                    // Only the name and query identify a job, so a second request for the same
                    // pair returns here even if it asked for a forced reload.
                    if (work.PlaylistName == par.PlaylistName && work.PlaylistQuery == par.PlaylistQuery)
                    {
                        OBRARENLogger.Log("[MusicDB] preloading already works  /" + playlistName + "/" + playlistQuery);
                        return;
                    }
                }
                PreLoadingMusicGroupTableWorks.Add(par);
            }

            OBRARENLogger.Log("[MusicDB] MusicGroupTablePreLoadingFunc Start");
            foreach (MusicGroupType otherMusicGroupType in Enum.GetValues(typeof(MusicGroupType)))
            {
                if (otherMusicGroupType != MusicGroupType.None && otherMusicGroupType != par.ExceptGroupType)
                {
                    OBRARENLogger.Log("[MusicDB] MusicGroupTablePreLoadingFunc Start /" + playlistName + "/" + playlistQuery + "/" + otherMusicGroupType);
                    // isPreLoading is false here so the build does not start a thread of its own.
                    GetPlaylistMusicGroupTable(playlistName, playlistQuery, otherMusicGroupType, par.IsForceLoading, false);
                    OBRARENLogger.Log("[MusicDB] MusicGroupTablePreLoadingFunc End / " + playlistName + "/" + playlistQuery + "/" + otherMusicGroupType);
                }
            }

            lock (_preLoadingLock)
            {
                // Removal is by reference, which matches the object this thread added.
                PreLoadingMusicGroupTableWorks.Remove(par);
            }

            // 플레이리스트 갱신의 Thread Blocking 방지
            SetPlaylistRefreshed(playlistName);
            OBRARENLogger.Log("[MusicDB] MusicGroupTablePreLoadingFunc End");
        }

        /// <summary>
        /// Builds the group table for a user playlist by joining the contents table with
        /// PlaylistItems on FilePath, limited to this playlist and optionally filtered by search
        /// text. The change flag is consumed the same way as for smart playlists, and the build is
        /// forced whenever the playlist is marked for refresh.
        /// </summary>
        public DataTable GetPlaylistMusicGroupTable(string playlistName, MusicGroupType musicGroupType, string searchText, bool isForceLoading)
        {
            DataTable musicGroupTable = HostDBManager.GetTable(GetMusicGroupTableName(playlistName, musicGroupType));

            string query = "";
            string filter = "";
            // With no search text the filter becomes LIKE '%%'. Album is never null for rows
            // written by AddMusic, so every playlist item still matches.
            string searchArgument = string.IsNullOrEmpty(searchText) ? searchText : HostDBManager.MakeArgumentForLikeStatement(searchText);
            query = "SELECT AlbumArt, AlbumArtLocalPath, Album, Artist, Genre, m.FilePath as FilePath";
            filter = string.Format(" AND (m.Title LIKE '%{0}%' OR m.Album LIKE '%{0}%' OR m.Artist LIKE '%{0}%' OR m.Genre LIKE '%{0}%' )", searchArgument);

            // The playlist name is passed through MakeArgumentForEqualStatement before it goes
            // inside the quotes.
            query += " FROM " + ContentsTableName + " m, PlaylistItems i WHERE i.FilePath = m.FilePath AND i.PlaylistName ='" + HostDBManager.MakeArgumentForEqualStatement(playlistName) + "'" + filter;
            if (IsMusicDBChanged)
            {
                SetAllPlaylistNeedRefresh();
                IsMusicDBChanged = false;
            }
            return GetPlaylistMusicGroupTable(playlistName, query, musicGroupType, IsNeedRefreshPlaylistTable(playlistName) ? true : isForceLoading, true);

        }

        /// <summary>
        /// Group table names follow a fixed scheme. For example, ("", Album) gives
        /// "MusicGroupInfo_Album", and ("Road", Genre) gives "_MUSICGROUPTABLE_Road_Genre".
        /// </summary>
        public string GetMusicGroupTableName(string playlistName, MusicGroupType musicGroupType)
        {
            if (string.IsNullOrEmpty(playlistName))
                return MUSIC_GROUPTABLE_NAME + "_" + musicGroupType;

            return "_MUSICGROUPTABLE_" + playlistName + "_" + musicGroupType;
        }

        /// <summary>
        /// For example, "Road" gives "_LIMITEDSMARTPLAYLIST_Road_". This name is shared by
        /// GetSmartPlaylistTable and GetLimitItemCount.
        /// </summary>
        public string GetLimitedSmartPlaylistTableName(string playlistName)
        {
            return "_LIMITEDSMARTPLAYLIST_" + playlistName + "_";
        }

        #endregion

        /// <summary>
        /// Requires the track to have all three IDs, with stored XML for each of them. If any is
        /// missing, it returns null. Otherwise it hands the three documents and the artwork table
        /// to RichInfoXMLManager and returns what MakeRichInfoXML builds.
        /// </summary>
        public string Make_Encrypted_SM_RichInfoXML(string filePath)
        {
            
            DataRow dataRow = this.ContentsDataTable.Rows.Find(filePath);
            if (dataRow == null)
                return null;

            string trackID = dataRow["TrackID"].ToString();
            string albumID = dataRow["AlbumID"].ToString();
            string performerID = dataRow["PerformerID"].ToString();

            if (string.IsNullOrEmpty(trackID) || string.IsNullOrEmpty(albumID) || string.IsNullOrEmpty(performerID))
                return null;

            DataRow trackRichInfoXMLRow = RichInfoXMLTable.Rows.Find(trackID);
            DataRow albumRichInfoXMLRow = RichInfoXMLTable.Rows.Find(albumID);
            DataRow performerRichInfoXMLRow = RichInfoXMLTable.Rows.Find(performerID);

            if (trackRichInfoXMLRow == null || albumRichInfoXMLRow == null || performerRichInfoXMLRow == null)
                return null;

            RichInfoXMLManager richInfoXMLManager = new RichInfoXMLManager(MusicArtworksTable); 

            return richInfoXMLManager.MakeRichInfoXML(filePath, trackRichInfoXMLRow["XML_Info"].ToString(), albumRichInfoXMLRow["XML_Info"].ToString(), performerRichInfoXMLRow["XML_Info"].ToString());
        }

        /// <summary>
        /// Detaches the handlers Init attached before base disposal, so events raised later cannot
        /// reach this object. A new delegate for the same method and target compares equal, so -=
        /// removes the original subscription.
        /// </summary>
        public override void Dispose()
        {
            if (this.ContentsDataTable != null)
                this.ContentsDataTable.RowChanging -= new DataRowChangeEventHandler(ContentsDataTable_RowChanging);

            if (this.PlaylistItemsTable != null)
            {
                this.PlaylistItemsTable.RowChanged -= new DataRowChangeEventHandler(PlaylistItemsTable_RowChanged);
                this.PlaylistItemsTable.RowDeleted -= new DataRowChangeEventHandler(PlaylistItemsTable_RowDeleted);
            }

            base.Dispose();
        }

        /// <summary>
        /// Value holder for one recomputed group: its name and type, display artist, track and
        /// album counts, and art. UpdateMusicGroupInfo fills it and UpdateGroupInfo writes it into
        /// a group row.
        /// </summary>
        public class MusicGroupInfo
        {
            #region Member
            public string GroupName { get; set; }

            public MusicGroupType GroupType { get; set; }

            /// <summary>
            /// For album groups, UpdateGroupInfo may replace this with the artist of the contents
            /// row that supplied the art.
            /// </summary>
            public string ArtistName {get; set;}

            public int TrackCount { get; set; }

            public int AlbumCount { get; set; }

            /// <summary>
            /// UpdateGroupInfo overwrites this with art taken from matching contents rows whenever
            /// any exist.
            /// </summary>
            public byte[] AlbumArt { get; set; }

            /// <summary>
            /// Set through the constructor, but UpdateGroupInfo does not write it to the group row.
            /// </summary>
            public string AlbumArtLocalPath { get; set; }

            #endregion

            #region Constructor

            public MusicGroupInfo()
            {
            }

            /// <summary>
            /// The title argument becomes GroupName.
            /// </summary>
            public MusicGroupInfo(string title, MusicGroupType groupType, string artistName, int trackCount, int albumCount, byte[] albumArt, string albumArtPath)
            {
                InitData(title, groupType, artistName, trackCount, albumCount, albumArt, albumArtPath);
            }

            #endregion

            #region Method


            /// <summary>
            /// Overwrites every property, so one instance could be reused for another group.
            /// </summary>
            public void InitData(string title, MusicGroupType groupType, string artistName, int trackCount, int albumCount, byte[] albumArt, string albumArtPath)
            {
                this.GroupName = title;
                this.GroupType = groupType;
                this.ArtistName = artistName;
                this.TrackCount = trackCount;
                this.AlbumCount = albumCount;
                this.AlbumArt = albumArt;
                this.AlbumArtLocalPath = albumArtPath;
            }

            #endregion
        }
    }


    
}
