/*
 * Keeps the application's media library, playlists, tags, grouping counts, conversion queue and
 * rich-info cache in one SQLite file, and mirrors every table in a shared in-memory DataSet. One
 * instance, built on first access, opens the file, creates any missing table, fills one DataTable
 * per table through its own SQLiteDataAdapter, and gives each adapter generated insert, update and
 * delete commands. Most public methods edit rows of those DataTables and then call UpdateTable,
 * which pushes pending changes through the adapter; some only change memory and leave saving to a
 * later UpdateTable, and a few run SQL directly through the one shared command. After an insert,
 * the adapter's RowUpdated hook copies the new row id into the row's NID, which later lookups by
 * NID rely on. On start-up, any table whose loaded columns lack a schema column is copied,
 * dropped, recreated and refilled while a progress window runs on its own thread.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Windows;
using System.Windows.Threading;
using CalleVex.Common.Util;
using CalleVex.Common.VideoConverter;
using System.Threading;
using System.Windows.Media;

namespace CalleVex.Common.Data
{
    /// <summary>
    /// Common content information management
    /// </summary>
    public sealed class DBManager
    {
        #region (NONE)-1-2차 Member(Singleton Instance, DB Connector, DataSet, DataTable)

        /// <summary>
        /// Guards the first creation of the instance in Instance; the lock is taken only while
        /// _instance is still null, so later reads never contend for it.
        /// </summary>
        private static object _singletonLock = new object();
        /// <summary>
        /// Shared in-memory copy of every table. Initialize fills tables in ascending enum order,
        /// so _dataSet.Tables[i] holds the table named _tableNames[i] for the 21 base indexes;
        /// scratch tables made by GetPlayListItemsTable and GetKeywordList are added after them and
        /// are reached by name.
        /// </summary>
        private static DataSet _dataSet = new DataSet();
        /// <summary>
        /// The one connection used by every adapter and command; Initialize opens it, and Dispose
        /// or a failed Initialize closes it.
        /// </summary>
        private static SQLiteConnection _dbConnect;
        /// <summary>
        /// One adapter per table index, built in Initialize. Its select fills the DataTable, and
        /// InitQuery gives it the insert, update and delete commands that UpdateTable uses. The
        /// array is sized by the number of _tableEnum names, which counts aliases, so only indexes
        /// 0 to 20 ever hold adapters.
        /// </summary>
        private static SQLiteDataAdapter[] _dataAdapter;
        /// <summary>
        /// Shared command for direct SQL. Every use overwrites CommandText before executing, so a
        /// command text stays valid only until the next call that uses this command.
        /// </summary>
        private static SQLiteCommand _dbCommand;
        /// <summary>
        /// Column lists for each table, read by CreateTable when building tables and by
        /// CheckDBSchemaChanged when comparing loaded columns.
        /// </summary>
        private static DBSchema _dbSchema;
        /// <summary>
        /// Progress window shown during a schema migration. The thread started by
        /// CheckDBSchemaChanged sets it; it stays null when no migration has run.
        /// </summary>
        private DBUpdatePopup _dbUpdatePopup;
        /// <summary>
        /// Number of rows copied for migration, summed by CopyMigrationTable and handed to the
        /// popup as the total.
        /// </summary>
        private long _dbDataTotalCount;
        /// <summary>
        /// Rows re-inserted so far during migration; the count is reported to the popup after each
        /// row.
        /// </summary>
        private long _dbUpdateCount;

        /// <summary>
        /// Database table names. Position i is the table for _tableEnum value i, so this order and
        /// the enum's base values 0 to 20 must change together.
        /// </summary>
        private static readonly string[] _tableNames = new[] { "Music", "Video", "Photo", "App", "PlayListProperty",
                                                "PlayListConditions", "PlayListItems", "TagInfo", "TagItems",
                                                "ConvertItems", "MusicRichInfo", "MusicXmlRichInfo",
                                                "MusicArtworks",
                                                "MusicGroupInfo", "PhotoGroupInfo", "VideoGroupInfo",
                                                "GenreArtworks", "PodCastChannels", "PodCastPosts", "PodCastMedias", "PodCastGroups"};
        
        /// <summary>
        /// Playlist NIDs up to this value fall in the range that MakeDefaultPlaylist uses up on a
        /// new table; HasCoverArt returns false for them.
        /// </summary>
        private readonly int _maxDefaultPlaylist = 10;

        /// <summary>
        /// Set by the Instance getter on first read and never replaced afterwards.
        /// </summary>
        private static DBManager _instance = null;
        /// <summary>
        /// Nesting depth of Begin calls not yet matched by Commit. ExecuteDBCommand issues SQL
        /// BEGIN only when the depth reaches 1 and COMMIT only when it returns to 0.
        /// </summary>
        private static int _transactionCount = 0;
        /// <summary>
        /// Full path of the database file. The constructor deletes this file and builds it again
        /// when the first Initialize fails.
        /// </summary>
        private string _dbFilePath = "";

        /// <summary>
        /// Singleton instance
        /// </summary>
        public static DBManager Instance
        {
            // Double-checked creation. The outer test skips the lock once the instance exists; the
            // inner test stops a second thread that waited on the lock from building another one.
            // The constructor opens the database and may migrate it, so the first read of Instance
            // can take time and may show a message box.
            get
            {
                if (_instance == null)
                {
                    lock (_singletonLock)
                    {
                        if (_instance == null)
                        {
                            _instance = new DBManager();
                        }
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// All tables
        /// </summary>
        public enum _tableEnum
        {
            /// <summary>
            /// Base values 0 to 20 index both _tableNames and _dataSet.Tables. Every other name
            /// below is an alias of one of them, and Enum.GetValues lists aliases too, so loops
            /// over it reach some indexes more than once.
            /// </summary>
            TableMusic = 0,
            TableVideo = 1,
            TablePhoto = 2,
            TableApp = 3,
            TablePlayListProperty = 4,
            TablePlayListConditions = 5,
            TablePlayListItems = 6,
            TableTagInfo = 7,
            TableTagItems = 8,
            TableConvertItems = 9,
            /// <summary>
            /// CONVERT is an alias. Declaring it between base members does not shift the members
            /// after it, because their values are given explicitly.
            /// </summary>
            CONVERT = TableConvertItems,
            TableMusicRichInfo = 10,
            TableMusicXMLRichInfo = 11,
            TableMusicArtworks = 12,
            TableMusicGroupInfo = 13,
            TablePhotoGroupInfo = 14,
            TableVideoGroupInfo = 15,
            TableGenreArtworks = 16,
            TablePodCastChannels = 17,
            TablePodCastPosts = 18,
            TablePodCastMedias = 19,
            TablePodCastGroups = 20,            
            // Names that the video player uses: its video table, from which its albums' items
            // are also read.
            VIDEO = TableVideo,
            PlayListResource = TableVideo,
            // Names that the image viewer uses: its photo table (also the table its albums' and
            // its temporary list's items are read from), the photo groups by folder and the
            // playlist items.
            PHOTO_TABLE = TablePhoto,
            PHOTO = TablePhoto,
            _t_Photo = TablePhoto,
            PHOTO_DETAIL = TablePhoto,
            MEDIAFILE_TABLE = TablePhoto,
            LIBRARY_ITEM = TablePhoto,
            File_List = TablePhoto,
            PLAYLIST_UNIT = TablePhoto,
            PhotoTempList = TablePhoto,
            FOLDER_PHOTO_COUNT = TablePhotoGroupInfo,
            Play_List_Items = TablePlayListItems,
            // Names that the contents manager uses for the same tables.
            Music = TableMusic,
            MUSIC = TableMusic,
            music = TableMusic,
            MUSICS = TableMusic,
            MusicMajor = TableMusic,
            MusicTable = TableMusic,
            MusicList = TableMusic,
            LocalMusic = TableMusic,
            AudioFiles = TableMusic,
            audiotable = TableMusic,
            MediaFile = TableMusic,
            FileTable = TableMusic,
            MEDIA_SCAN = TableMusic,
            MCCT_ContentsInfo = TableMusic,
            Video = TableVideo,
            VideoMajor = TableVideo,
            VideoTable = TableVideo,
            Photo = TablePhoto,
            PhotoMajor = TablePhoto,
            PhotoTable = TablePhoto,
            PlayList = TablePlayListProperty,
            Playlist = TablePlayListProperty,
            PlayListTable = TablePlayListProperty,
            PlaylistItems = TablePlayListItems,
            PLAYLISTITEM = TablePlayListItems,
            PLAYLIST_ITEM = TablePlayListItems,
            Merge = TablePlayListItems,
            LeftListDelLinkList = TablePlayListItems,
            TagInfo = TableTagInfo,
            TagMap = TableTagItems,
            E_ARTWORK_TABLE = TableMusicArtworks,
            E_MUSIC_RICHINFO = TableMusicRichInfo,
            // Names that the online shop's player (094) uses.
            _MUSICS_TABLE = TableMusic,
            _PLAYLISTITEMS_TABLE = TablePlayListItems
        }

        /// <summary>
        /// DB Statement
        /// </summary>
        public enum _dbCommandEnum
        {
            /// <summary>
            /// ExecuteDBCommand turns each member into one SQL statement; Begin and Commit also
            /// track nesting through _transactionCount.
            /// </summary>
            Begin = 0,
            Commit = 1,
            Vacuum = 2,
            CountChangesOn = 3,
            CountChangesOff = 4,
            SynchronousOn = 5,
            SynchronousOff = 6
        }

        /// <summary>
        /// DB result value
        /// </summary>
        public enum _enumDBResult
        {
            /// <summary>
            /// Negative so they never equal a real NID, which AUTOINCREMENT starts at 1. GetNID and
            /// GetNextPlayListOrder return these values cast to long or int.
            /// </summary>
            NotLocalFile = -3,
            ErrorPrimaryKey = -2,
            NotFound = -1
        }

        /// <summary>
        /// The ID that names no particular playlist or preset: the music player's own play list
        /// (playlist 0, the one it appends to) and an item without an equalizer preset.
        /// </summary>
        public const long _unknownNID = 0;

        /// <summary>
        /// Exposes the shared DataSet. Callers that change its rows must still call UpdateTable to
        /// write those changes to the file.
        /// </summary>
        public DataSet DataSet
        {
            get
            {
                return _dataSet;
            }
        }

        /// <summary>
        /// Exposes the shared command. Its CommandText is overwritten by later calls, so set it
        /// right before executing.
        /// </summary>
        public SQLiteCommand DBCommand
        {
            get
            {
                return _dbCommand;
            }
        }

        #endregion (END)

        #region (NONE)-4.MTP Sync Event

        /// <summary>
        /// Runs after each row an adapter sends to the database. The generated insert leaves NID
        /// out, so SQLite assigns it. Reading last_insert_rowid on the same connection right after
        /// the insert, and writing it into the row, keeps the in-memory NID equal to the stored
        /// one; NID filters and delete commands elsewhere depend on that.
        /// </summary>
        private static void Adapter_RowUpdated(object sender, System.Data.Common.RowUpdatedEventArgs e)
        {
            // Updates and deletes already carry a known NID, so only inserts need the id copied
            // back.
            if (e.StatementType == System.Data.StatementType.Insert)
            {
                _dbCommand.CommandText = "SELECT last_insert_rowid()";
                e.Row["NID"] = _dbCommand.ExecuteScalar();
            }
        }

        #endregion (END)

        #region (NONE)-5.1. Static

        /// <summary>
        /// Looks up each table name in sqlite_master, creates the missing tables and returns how
        /// many it created. Aliases repeat an index, but by the time an index comes up again its
        /// table exists, so no table is created twice.
        /// </summary>
        private static int CheckTables()
        {
            int nCreatedCount = 0;
            foreach (_tableEnum tableEnum in Enum.GetValues(typeof(_tableEnum)))
            {
                // Single quotes in the name are doubled so the SQL string literal stays closed.
                _dbCommand.CommandText = "select count(*) from sqlite_master where name='" + _tableNames[(int)tableEnum].Replace("'", "''") + "'";
                if (_dbCommand.ExecuteScalar().ToString().Equals("0"))
                {
                    CreateTable(tableEnum);
                    // A freshly created PlayListProperty table gets its reserved NID range right
                    // away, before any real playlist is inserted.
                    if (tableEnum == _tableEnum.TablePlayListProperty)
                    {
                        MakeDefaultPlaylist();
                    }
                    nCreatedCount++;
                }
            }
            return nCreatedCount;
        }

        /// <summary>
        /// Inserts and deletes ten placeholder rows so they take NIDs 1 to 10. CreateTable marks
        /// NID AUTOINCREMENT, so SQLite keeps the highest id used even after the rows are deleted;
        /// the first real playlist then gets 11, and ids up to _maxDefaultPlaylist are never handed
        /// out.
        /// </summary>
        private static void MakeDefaultPlaylist()
        {
            for (int i = 1; i <= 10; i++)
            {
                _dbCommand.CommandText = "insert into PlayListProperty (Title,ContentsType) values('TempMusic',0)";
                _dbCommand.ExecuteScalar();

                // Row i is the i-th insert into a new table, so its NID is i; deleting by that id
                // removes exactly the placeholder just inserted.
                _dbCommand.CommandText = "delete from PlayListProperty where nID = " + i.ToString();
                _dbCommand.ExecuteScalar();
            }
        }

        private static string MakeInsertString(int nTableID)
        {
            string str = "insert into " + _tableNames[(int)nTableID] + "(";
            foreach (DataColumn column in _dataSet.Tables[(int)nTableID].Columns)
            {
                if (!column.ColumnName.Equals("NID"))
                {
                    str += column.ColumnName + ", ";
                }
            }
            // Removes the trailing ", " (two characters) before closing the column list.
            str = str.Substring(0, str.Length - 2) + ") values(";
            foreach (DataColumn column in _dataSet.Tables[(int)nTableID].Columns)
            {
                if (!column.ColumnName.Equals("NID"))
                {
                    str += "@" + column.ColumnName + ",";
                }
            }
            // Removes the single trailing comma of the parameter list before closing it.
            str = str.Substring(0, str.Length - 1) + ")";
            return str;
        }

        private static string MakeModifyString(int nTableID)
        {
            string str = "update " + _tableNames[(int)nTableID] + " set ";
            foreach (DataColumn column in _dataSet.Tables[(int)nTableID].Columns)
            {
                if (!column.ColumnName.Equals("NID"))
                {
                    str = str + column.ColumnName + "=@" + column.ColumnName + ",";
                }
            }
            str = str.Substring(0, str.Length - 1) + " where NID=@NID";

            return str;
        }

        /// <summary>
        /// Maps a column's .NET type to the parameter DbType by its full type name. Any type not
        /// listed, such as Int32 or DateTime, falls back to String.
        /// </summary>
        private static DbType ConvertType(Type t)
        {
            if (t.FullName.Equals("System.String"))
            {
                return DbType.String;
            }
            if (t.FullName.Equals("System.Int64"))
            {
                return DbType.Int64;
            }
            if (t.FullName.Equals("System.Byte[]"))
            {
                return DbType.Binary;
            }
            if (t.FullName.Equals("System.Boolean"))
            {
                return DbType.Boolean;
            }
            return DbType.String;
        }

        private static SQLiteCommand SetParameter(SQLiteCommand command, int nTableID)
        {
            foreach (DataColumn column in _dataSet.Tables[(int)nTableID].Columns)
            {
                command.Parameters.Add("@" + column.ColumnName, DBManager.ConvertType(column.DataType), 0, column.ColumnName);
            }
            return command;
        }

        /// <summary>
        /// Initialize Query
        /// </summary>
        private static void InitQuery()
        {
            // Insert, Update, Delete
            foreach (_tableEnum tableEnum in Enum.GetValues(typeof(_tableEnum)))
            {
                // The commands are built from the columns that Fill loaded, so InitQuery must run
                // after the fills in Initialize. Alias values only rebuild the same index's
                // commands again.
                SQLiteCommand command = new SQLiteCommand(DBManager.MakeInsertString((int)tableEnum), _dbConnect);
                _dataAdapter[(int)tableEnum].InsertCommand = DBManager.SetParameter(command, (int)tableEnum);

                command = new SQLiteCommand(DBManager.MakeModifyString((int)tableEnum), _dbConnect);
                _dataAdapter[(int)tableEnum].UpdateCommand = DBManager.SetParameter(command, (int)tableEnum);

                // Deletes match on NID alone. A row must carry its stored NID, which
                // Adapter_RowUpdated sets on insert, for its delete to reach the database.
                command = new SQLiteCommand("delete from " + _tableNames[(int)tableEnum] + " where NID=@NID", _dbConnect);
                command.Parameters.Add("@NID", DbType.Int64, 0, "NID");
                _dataAdapter[(int)tableEnum].DeleteCommand = command;
            }
        }

        /// <summary>
        /// Create Table
        /// </summary>
        /// <param name="nTableID">table ID</param>
        private static void CreateTable(_tableEnum nTableID)
        {
            // Picks the schema column list for the table. Every base index has a case; anything
            // else leaves the command text empty and creates nothing.
            DBSchema.ColumnInfo[] m_ColumnInfo = null;
            int i;
            switch (nTableID)
            {
                case _tableEnum.TableMusic:
                    m_ColumnInfo = _dbSchema.MusicTableColumnInfo;
                    break;
                case _tableEnum.TableVideo:
                    m_ColumnInfo = _dbSchema.VideoTableColumnInfo;
                    break;
                case _tableEnum.TablePhoto:
                    m_ColumnInfo = _dbSchema.PhotoTableColumnInfo;
                    break;
                case _tableEnum.TablePlayListProperty:
                    m_ColumnInfo = _dbSchema.PlayListColumnInfo;
                    break;
                case _tableEnum.TablePlayListConditions:
                    m_ColumnInfo = _dbSchema.PlayListConditions;
                    break;
                case _tableEnum.TablePlayListItems:
                    m_ColumnInfo = _dbSchema.PlayListItemColumnInfo;
                    break;
                case _tableEnum.TableTagInfo:
                    m_ColumnInfo = _dbSchema.TagColumnInfo;
                    break;
                case _tableEnum.TableTagItems:
                    m_ColumnInfo = _dbSchema.TagItemColumnInfo;
                    break;
                case _tableEnum.TableConvertItems:
                    m_ColumnInfo = _dbSchema.ConvertItems;
                    break;
                case _tableEnum.TableApp:
                    m_ColumnInfo = _dbSchema.AppTableColumnInfo;
                    break;
                case _tableEnum.TableMusicRichInfo:
                    m_ColumnInfo = _dbSchema.MusicRichInfoColumnInfo;
                    break;
                case _tableEnum.TableMusicXMLRichInfo:
                    m_ColumnInfo = _dbSchema.MusicXMLRichInfoColumnInfo;
                    break;
                case _tableEnum.TableMusicArtworks:
                    m_ColumnInfo = _dbSchema.MusicArtworkColumnInfo;
                    break;
                case _tableEnum.TableMusicGroupInfo:
                    m_ColumnInfo = _dbSchema.MusicGroupInfoTableColumnInfo;
                    break;
                case _tableEnum.TablePhotoGroupInfo:
                    m_ColumnInfo = _dbSchema.PhotoGroupInfoTableColumnInfo;
                    break;
                case _tableEnum.TableVideoGroupInfo:
                    m_ColumnInfo = _dbSchema.VideoGroupInfoTableColumnInfo;
                    break;
                case _tableEnum.TableGenreArtworks:
                    m_ColumnInfo = _dbSchema.CustomGenreArtworkColumnInfo;
                    break;
                case _tableEnum.TablePodCastChannels:
                    m_ColumnInfo = _dbSchema.PodCastChannelColumnInfo;
                    break;
                case _tableEnum.TablePodCastPosts:
                    m_ColumnInfo = _dbSchema.PodCastPostColumnInfo;
                    break;
                case _tableEnum.TablePodCastMedias:
                    m_ColumnInfo = _dbSchema.PodCastMediaColumns;
                    break;
                case _tableEnum.TablePodCastGroups:
                    m_ColumnInfo = _dbSchema.PodCastGroupColumnInfo;
                    break;
                default:
                    _dbCommand.CommandText = string.Empty;
                    return;
            }

            // Builds "Create Table Name(col type, ...)" from the schema. A NID column gets
            // AUTOINCREMENT, which SQLite accepts only on an INTEGER PRIMARY KEY, so the schema
            // must mark NID primary. For example, an INTEGER primary NID and a unique TEXT
            // FilePath give "Create Table Music(NID INTEGER PRIMARY KEY AUTOINCREMENT, FilePath
            // TEXT UNIQUE)".
            _dbCommand.CommandText = "Create Table " + _tableNames[(int)nTableID] + "(";
            for (i = 0; i < m_ColumnInfo.Length; i++)
            {
                if (i > 0)
                    _dbCommand.CommandText += ", ";

                // Add Column
                _dbCommand.CommandText += m_ColumnInfo[i].Name + " " + m_ColumnInfo[i].Type;

                // Add Primary Key
                if (m_ColumnInfo[i].IsPrimary)
                    _dbCommand.CommandText += " PRIMARY KEY";

                // Add Auto Increments
                if (0 == m_ColumnInfo[i].Name.CompareTo("NID"))
                    _dbCommand.CommandText += " AUTOINCREMENT";

                // Add Unique
                if (m_ColumnInfo[i].IsUnique)
                    _dbCommand.CommandText += " UNIQUE";
            }
            _dbCommand.CommandText += ")";
            _dbCommand.ExecuteNonQuery();
        }

        private bool Initialize()
        {
            // DB Open
            try
            {
                _dbConnect.Open();
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("[DBManager]" + ex.ToString());
                return false;
            }

            //DataBase를 열었으면 Set를 초기화 하여준다.
            try
            {
                // The shared command must exist before CheckTables, which runs its queries through
                // it.
                _dbCommand = _dbConnect.CreateCommand();
                DBManager.CheckTables();
                // Sized by the number of enum names; only indexes 0 to 20 are filled below.
                _dataAdapter = new SQLiteDataAdapter[Enum.GetValues(typeof(_tableEnum)).Length];
                string[] sqlStatement = new string[Enum.GetValues(typeof(_tableEnum)).Length];
                sqlStatement[(int)_tableEnum.TableMusic] = "select * from " + _tableNames[(int)_tableEnum.TableMusic];
                sqlStatement[(int)_tableEnum.TableVideo] = "select * from " + _tableNames[(int)_tableEnum.TableVideo];
                sqlStatement[(int)_tableEnum.TablePhoto] = "select * from " + _tableNames[(int)_tableEnum.TablePhoto];
                sqlStatement[(int)_tableEnum.TableApp] = "select * from " + _tableNames[(int)_tableEnum.TableApp];
                sqlStatement[(int)_tableEnum.TablePlayListProperty] = "select * from " + _tableNames[(int)_tableEnum.TablePlayListProperty];
                sqlStatement[(int)_tableEnum.TablePlayListConditions] = "select * from " + _tableNames[(int)_tableEnum.TablePlayListConditions];
                sqlStatement[(int)_tableEnum.TablePlayListItems] = "select * from " + _tableNames[(int)_tableEnum.TablePlayListItems];
                sqlStatement[(int)_tableEnum.TableTagInfo] = "select * from " + _tableNames[(int)_tableEnum.TableTagInfo];
                sqlStatement[(int)_tableEnum.TableTagItems] = "select * from " + _tableNames[(int)_tableEnum.TableTagItems];
                sqlStatement[(int)_tableEnum.TableConvertItems] = "select * from " + _tableNames[(int)_tableEnum.TableConvertItems];
                sqlStatement[(int)_tableEnum.TableMusicRichInfo] = "select * from " + _tableNames[(int)_tableEnum.TableMusicRichInfo];
                sqlStatement[(int)_tableEnum.TableMusicXMLRichInfo] = "select * from " + _tableNames[(int)_tableEnum.TableMusicXMLRichInfo];
                sqlStatement[(int)_tableEnum.TableMusicArtworks] = "select * from " + _tableNames[(int)_tableEnum.TableMusicArtworks];
                sqlStatement[(int)_tableEnum.TableMusicGroupInfo] = "select * from " + _tableNames[(int)_tableEnum.TableMusicGroupInfo];
                sqlStatement[(int)_tableEnum.TableVideoGroupInfo] = "select * from " + _tableNames[(int)_tableEnum.TableVideoGroupInfo];
                sqlStatement[(int)_tableEnum.TablePhotoGroupInfo] = "select * from " + _tableNames[(int)_tableEnum.TablePhotoGroupInfo];
                sqlStatement[(int)_tableEnum.TableGenreArtworks] = "select * from " + _tableNames[(int)_tableEnum.TableGenreArtworks];
                sqlStatement[(int)_tableEnum.TablePodCastChannels] = "select * from " + _tableNames[(int)_tableEnum.TablePodCastChannels];
                sqlStatement[(int)_tableEnum.TablePodCastPosts] = "select * from " + _tableNames[(int)_tableEnum.TablePodCastPosts];
                sqlStatement[(int)_tableEnum.TablePodCastMedias] = "select * from " + _tableNames[(int)_tableEnum.TablePodCastMedias];
                sqlStatement[(int)_tableEnum.TablePodCastGroups] = "select * from " + _tableNames[(int)_tableEnum.TablePodCastGroups];

                // Each Fill creates the named DataTable on first use. The adapter is stored at its
                // table index so that InitQuery and UpdateTable can find it there.
                foreach (_tableEnum tableEnum in Enum.GetValues(typeof(_tableEnum)))
                {
                    //Update Adapter
                    _dataAdapter[(int)tableEnum] = new SQLiteDataAdapter(sqlStatement[(int)tableEnum] , _dbConnect);
                    _dataAdapter[(int)tableEnum].Fill(_dataSet, _tableNames[(int)tableEnum]);                    

                    // Adapter default Primary key
                    if (tableEnum < _tableEnum.TablePlayListProperty ||
                        tableEnum == _tableEnum.TableMusicRichInfo ||
                        tableEnum == _tableEnum.TableMusicXMLRichInfo ||
                        tableEnum == _tableEnum.TableMusicArtworks ||
                        tableEnum == _tableEnum.TableGenreArtworks)
                    {
                        // Music, Video, Photo, App, the two rich-info tables and both artwork
                        // tables are keyed on column 1 alone. Callers search the media tables by
                        // file path and the genre artwork table by lower-case name, so Rows.Find
                        // on these tables takes exactly one value.
                        DataColumn[] dpks = new DataColumn[1]; //Dimension 1.
                        dpks[0] = _dataSet.Tables[(int)tableEnum].Columns[1];
                        _dataSet.Tables[(int)tableEnum].PrimaryKey = dpks;
                    }
                    else if(tableEnum == _tableEnum.TablePlayListProperty ||
                            tableEnum == _tableEnum.TableTagInfo ||
                            tableEnum == _tableEnum.TableMusicGroupInfo ||
                            tableEnum == _tableEnum.TablePhotoGroupInfo ||
                            tableEnum == _tableEnum.TableVideoGroupInfo
                            )
                    {
                        // Playlist properties, tag info and the three group tables use columns 1
                        // and 2 together; AddGroupingInfo finds a group by (Title, GroupingType).
                        // Tables in neither list get no key, so Rows.Find on them throws, and
                        // methods that test PrimaryKey.Length skip their lookups.
                        DataColumn[] dpks = new DataColumn[2]; //Dimension 2.
                        dpks[0] = _dataSet.Tables[(int)tableEnum].Columns[1];
                        dpks[1] = _dataSet.Tables[(int)tableEnum].Columns[2];
                        _dataSet.Tables[(int)tableEnum].PrimaryKey = dpks;
                    }

                    if(_dataAdapter[(int)tableEnum] == null)
                    {
                        OBRARENLogger.Log("[DBManager] Initialize : if (_dataAdapter[(int)nTableID] == null)");
                        continue;
                    }
                    // Hooks the handler that writes new NIDs back after inserts; Dispose unhooks
                    // it.
                    _dataAdapter[(int)tableEnum].RowUpdated += Adapter_RowUpdated;
                }

                // Runs after the loop because the commands need every table's loaded columns.
                DBManager.InitQuery();

                // count_changes=OFF stops statements from returning a changed-row count.
                // synchronous=OFF lets SQLite continue without waiting for each write to reach the
                // disk.
                ExecuteDBCommand(_dbCommandEnum.CountChangesOff);
                ExecuteDBCommand(_dbCommandEnum.SynchronousOff);

            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("[DBManager]" + ex.ToString());
                // Clearing the set and closing the connection lets the constructor delete the file
                // and run Initialize again on the same connection object.
                _dataSet.Clear();
                _dbConnect.Close();
                return false;
            }
            return true;
        }

        #endregion (END)
        
        #region (NONE)-5.2.Constructor(Destructor), Function

        /// <summary>
        /// Constructs DBManager instance.
        /// </summary>
        private DBManager()
        {
            // Builds the folder path under the user's application data folder. Both folder levels
            // are created if missing; CreateDirectory does nothing when a folder already exists.
            string dbPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Quavilor";
            Directory.CreateDirectory(dbPath);
            dbPath += "\\Kies";
            Directory.CreateDirectory(dbPath);
            string dbSource = "Data Source=" + dbPath + "\\MSDB.db";

            // The connection object is only created here; Initialize opens it.
            _dbConnect = new SQLiteConnection(dbSource);
            _dbSchema = new DBSchema();

            _dbFilePath = dbPath + "\\MSDB.db";
            // On failure the database file is deleted, so the second Initialize starts from an
            // empty file and creates every table anew; a message box then tells the user.
            if (!Initialize())
            {
                File.Delete(_dbFilePath);
                Initialize();
                MessageBox.Show(Resources.Res.CMN_DBM_ERRORINIT);
            }

            // Runs after the tables are loaded, because it compares the loaded columns with the
            // schema.
            CheckDBSchemaChanged(_dbFilePath);
        }

        ~DBManager()
        {
        }

        /// <summary>
        /// Release resources
        /// </summary>
        public void Dispose()
        {
            // Deletes the playlists with NID 0 and 2 and saves, then unhooks the adapters, empties
            // the DataSet and closes the connection. CheckDBSchemaChanged also calls it before
            // reconnecting, so those playlists are removed during a migration as well.
            long[] deleteList = new long[2];
            deleteList[0] = 0;
            deleteList[1] = 2;
            DeletePlayList(deleteList);

            foreach (_tableEnum tableEnum in Enum.GetValues(typeof(_tableEnum)))
            {
                if (_dataAdapter[(int)tableEnum] == null)
                {
                    OBRARENLogger.Log("[DBManager] ~DBManager() : if (_dataAdapter[(int)nTableID] == null)");
                    continue;
                }
                _dataAdapter[(int)tableEnum].RowUpdated -= Adapter_RowUpdated;

                _dataSet.Tables.Clear();
                _dataSet.Clear();
                _dataSet.Dispose();
            }
            // The command and connection are released last, after the adapters no longer listen
            // for updates.
            _dbCommand.Dispose();
            _dbConnect.Close();
        }

        /// <summary>
        /// Returns the id SQLite gave the last row inserted on this connection, as a boxed long. It
        /// overwrites the shared command's text.
        /// </summary>
        public Object ExecuteScalar()
        {
            DBCommand.CommandText = "SELECT last_insert_rowid()";
            return DBCommand.ExecuteScalar();
        }

        #endregion (END)
                
        #region (NONE)-6.1.1. Update DataTable - Playlist Order, Is Managed, Is Play

        /// <summary>
        /// Writes NOrder 1, 2, 3 and so on into PlayListItems, in the order of the given table's
        /// rows, matching each row by PlayListID and ItemID, then saves. The playlist id is read
        /// from the first row, so every row must belong to one playlist. It returns false at the
        /// first row with no stored match and leaves the earlier NOrder changes unsaved in memory.
        /// </summary>
        public bool ReorderPlaylistItems(DataTable table, bool isSkipFirst)
        {
            if (table.Rows.Count <= 0)
            {
                OBRARENLogger.Log("[DBManager] ReorderPlaylistItems : if (table.Rows.Count <= 0)");
                return false;
            }
            string playListID = table.Rows[0]["PlayListID"].ToString();

            long nOrderIndex = 1;

            string filter;
            DataRow[] result;
            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TablePlayListItems];
            if (dataTable == null)
            {
                OBRARENLogger.Log("[DBManager] ReorderPlaylistItems : if (dataTable == null)");
                return false;
            }

            foreach (DataRow dataRow in table.Rows)
            {
                // With isSkipFirst the first row keeps its stored order but still uses up index 1,
                // so the next row gets 2. Rows A, B and C give B=2 and C=3, and A is left
                // untouched.
                if (isSkipFirst)
                {
                    isSkipFirst = false;
                    nOrderIndex++;
                    continue;
                }

                // Both filter values are numeric ids taken from row data, so they need no quoting.
                filter = "PlayListID=" + playListID + " and ItemID=" + dataRow["ItemID"].ToString();
                result = dataTable.Select(filter);
                if (result.Length <= 0)
                {
                    OBRARENLogger.Log("[DBManager] ReorderPlaylistItems : if (result.Length <= 0)");
                    return false;
                }
                result[0]["NOrder"] = nOrderIndex;

                nOrderIndex++;
            }

            UpdateTable(_tableEnum.TablePlayListItems);
            return true;
        }
        
        public bool ReorderPlaylistItems(DataTable table)
        {
            return ReorderPlaylistItems(table, false);
        }

        /// <summary>
        /// Finds the row by NID in the given table, sets IsManaged and saves the whole table, so
        /// any other pending changes in that table are saved too.
        /// </summary>
        public bool SetIsManaged(_tableEnum nTableID, long itemID, bool isManaged)
        {
            
            string filter = "NID=" + itemID.ToString();
            DataRow[] result;
            DataTable dataTable = _dataSet.Tables[(int)nTableID];
            if (dataTable == null)
            {
                OBRARENLogger.Log("[DBManager] SetIsManaged : if (dataTable == null)");
                return false;
            }

            result = dataTable.Select(filter);
            if (result.Length <= 0)
            {
                OBRARENLogger.Log("[DBManager] SetIsManaged : if (result.Length <= 0)");
                return false;
            }
            result[0]["IsManaged"] = isManaged;
            UpdateTable(nTableID);
            return true;
        }

        /// <summary>
        /// Sets IsPlay on the one PlayListItems row for this playlist and item, then saves that
        /// table. Returns false when no such row exists.
        /// </summary>
        public bool SetIsPlay(long playlistID, long itemID, bool isPlay)
        {
            string filter = "PlayListID = " + playlistID.ToString() + " and ItemID = " + itemID.ToString();
            DataRow[] result;
            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TablePlayListItems];
            if (dataTable == null)
            {
                OBRARENLogger.Log("[DBManager] SetIsPlay : if (dataTable == null)");
                return false;
            }

            result = dataTable.Select(filter);
            if (result.Length <= 0)
            {
                OBRARENLogger.Log("[DBManager] SetIsPlay : if (result.Length <= 0)");
                return false;
            }

            result[0]["IsPlay"] = isPlay;
            UpdateTable(_tableEnum.TablePlayListItems);
            return true;
        }

        /// <summary>
        /// Sets IsLicenseExpired on the Music row with this NID and saves; only the Music table is
        /// searched.
        /// </summary>
        public bool SetIsLicenseExpired(long itemID, bool isLicenseExpired)
        {

            string filter = "NID=" + itemID.ToString();
            DataRow[] result;
            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TableMusic];
            if (dataTable == null)
            {
                OBRARENLogger.Log("[DBManager] SetIsLicenseExpired : if (dataTable == null)");
                return false;
            }

            result = dataTable.Select(filter);
            if (result.Length <= 0)
            {
                OBRARENLogger.Log("[DBManager] SetIsLicenseExpired : if (result.Length <= 0)");
                return false;
            }
            result[0]["IsLicenseExpired"] = isLicenseExpired;
            UpdateTable(_tableEnum.TableMusic);
            return true;
        }

        #endregion (END)

        #region (NONE)-6.1.2. Update DataTable - Play List Item, Smart Playlist

        /// <summary>
        /// Adds to a playlist with the change log enabled; the isNew result is discarded.
        /// </summary>
        public bool AddPlayListItem(long playListID, long itemID)
        {
            bool assumeValue = false;
            return AddPlayListItem(playListID, itemID, false, ref assumeValue);
        }

        public bool AddPlayListItem(long playListID, long itemID, bool isCallByMTPSync)
        {
            bool assumeValue = false;
            // isCallByMTPSync is passed on, so sync-driven additions skip the change log.
            return AddPlayListItem(playListID, itemID, isCallByMTPSync, ref assumeValue);
        }

        /// <summary>
        /// Appends the item at the end of the playlist. The new NOrder is one more than the largest
        /// for that playlist, so orders 1, 2 and 5 give 6. Returns true only when a row is added.
        /// It returns false for a negative playlist id, leaving isNew as passed, or for an item
        /// already present, setting isNew false. The row is added in memory only; a later
        /// UpdateTable on PlayListItems saves it.
        /// </summary>
        public bool AddPlayListItem(long playListID, long itemID, bool isCallByMTPSync, ref bool isNew)
        {
            if (playListID < 0)
            {
                return false;
            }

            DataRow[] result = null;

            long nOrder = 0;

            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TablePlayListItems];
            if (dataTable == null)
            {
                OBRARENLogger.Log("[DBManager] AddPlayListItem : if (dataTable == null)");
                return false;
            }

            // MAX runs over this playlist's rows only. With no rows the result is DBNull, whose
            // text is empty, so the order starts at 1.
            object maxValue = dataTable.Compute("MAX(NOrder)", "PlaylistID = " + playListID);
            string orderStr = string.Empty;
            if (maxValue != null)
            {
                orderStr = maxValue.ToString();
            }

            if (orderStr.Length == 0)
            {
                nOrder = 1;
            }
            else
            {
                nOrder = Int64.Parse(orderStr) + 1;
            }

            string filter = "PlayListID=" + playListID + " and ItemID=" + itemID;
            result = dataTable.Select(filter);

            // Set before the lookup result is tested, so the duplicate branch below turns it back
            // to false.
            isNew = true;

            if (result.Length < 1)
            {
                DataRow row = dataTable.NewRow();
                row["PlayListID"] = playListID;
                row["ItemID"] = itemID;
                row["IsPlay"] = true;
                row["IsNowPlay"] = false;
                row["NOrder"] = nOrder;
                row["DNSeID"] = 0;

                try
                {
                    // An exception from Rows.Add, such as a constraint clash, is only logged, and
                    // the method still returns true.
                    dataTable.Rows.Add(row);
                }
                catch (Exception ex)
                {
                    OBRARENLogger.Log("[DBManager] AddPlayListItem[Rows.Add(row)] : " + ex.ToString());
                }

                if (!isCallByMTPSync)
                {
                    // A change-log Insert is written only when the playlist's property row exists
                    // and its ContentsType is Music; both ids are cast to int for the log.
                    DataRow[] list = _dataSet.Tables[(int)_tableEnum.TablePlayListProperty].Select("NID=" + playListID.ToString());
                    if (list.Length == 1 && Int32.Parse(list[0]["ContentsType"].ToString()) == (int)CalleVex.Common.Data.EContentsType.Music)
                    {
                        MTPSyncDB.Instance.InsertLocalChangeLog((int)playListID, (int)itemID, MTPSyncDB.SyncContentType.Music, MTPSyncDB.ChangeLogType.Insert);
                    }
                }

                return true;
            }
            else
            {
                isNew = false;
            }

            return false;
        }

        /// <summary>
        /// Marks the playlist entry deleted in memory without saving PlayListItems. Then, if the
        /// Music row with the same NID is not managed, it deletes that row too and saves the Music
        /// table. The item id is looked up in Music whatever the playlist's content type.
        /// </summary>
        public bool DeletePlayListItem(long playListID, long itemID)
        {
            DataRow[] result;
            string filter = "PlayListID=" + playListID + " and ItemID=" + itemID;

            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TablePlayListItems];
            if (dataTable == null)
            {
                OBRARENLogger.Log("[DBManager] RemovePlayListItem : if (dataTable == null)");
                return false;
            }

            result = dataTable.Select(filter);
            if (result.Length <= 0)
            {
                OBRARENLogger.Log("[DBManager] RemovePlayListItem : if (result.Length <= 0)");
                return false;
            }

            try
            {
                result[0].Delete();
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("[DBManager] RemovePlayListItem : " + ex.ToString());
                return false;
            }

            DataTable musicTable = _dataSet.Tables[(int)_tableEnum.TableMusic];
            DataRow[] musicResult = musicTable.Select("NID=" + itemID);
            // bool.Parse reads the IsManaged text ("True" or "False"); an empty value makes it
            // throw.
            if (musicResult != null && musicResult.Length > 0 && !(bool.Parse(musicResult[0]["IsManaged"].ToString())))
            {
                musicResult[0].Delete();
                DBManager.Instance.UpdateTable(_tableEnum.TableMusic);
            }

            return true;
        }

        /// <summary>
        /// Resolves the file path to the item's NID through the content table's key, then removes
        /// the item from the playlist. Returns false when the path is not in that table.
        /// </summary>
        public bool RemovePlayListItem(long playListID, string filePath, CalleVex.Common.Data.EContentsType contentsType)
        {
            // Get item ID.
            DataTable table = DBManager.Instance.GetTable(DBManager.Instance.GetTableEnum(contentsType));
            DataRow rowFound = table.Rows.Find(filePath);
            if (rowFound == null)
            {
                return false;
            }

            // Remove item from playlist.
            long itemID = GetLongValue(rowFound["NID"].ToString());
            return RemovePlayListItem(playListID, itemID);
        }

        /// <summary>
        /// Deletes the entry and closes the gap in the order: every later entry of the playlist
        /// moves up one, so orders 1, 2, 3, 4 with 2 removed become 1, 2, 3. Then it saves
        /// PlayListItems and logs a Delete for music playlists.
        /// </summary>
        public bool RemovePlayListItem(long playListID, long itemID)
        {
            DataRow[] result;
            string filter = "PlayListID=" + playListID + " and ItemID=" + itemID;

            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TablePlayListItems];
            if (dataTable == null)
            {
                OBRARENLogger.Log("[DBManager] RemovePlayListItem : if (dataTable == null)");
                return false;
            }

            // Select matched row
            result = dataTable.Select(filter);
            if (result.Length <= 0)
            {
                OBRARENLogger.Log("[DBManager] RemovePlayListItem : if (result.Length <= 0)");
                return false;
            }

            // The order is read before Delete, because a deleted row's current values can no
            // longer be read.
            string nOrderString = result[0]["NOrder"].ToString();
            // IndexOf gives the row's position in Rows so it can be deleted through the
            // collection.
            int rowIndex = dataTable.Rows.IndexOf(result[0]);
            if (rowIndex < 0)
            {
                OBRARENLogger.Log("[DBManager] RemovePlayListItem : if (_dataSet.Tables[(int) _tableEnum.TablePlayListItems].Rows.IndexOf(result[0]) < 0)");
                return false;
            }

            // Delete item
            dataTable.Rows[rowIndex].Delete();

            if (nOrderString.Length > 0)
            {
                long nOrder = Int64.Parse(nOrderString);

                // Only entries after the removed one move; earlier entries keep their numbers.
                filter = "PlayListID = " + playListID + " and NOrder > " + nOrder;

                result = dataTable.Select(filter);
                if (result != null && result.Length > 0)
                {
                    for (int i = 0; i < result.Length; i++)
                    {
                        string changeOrder = result[i]["NOrder"].ToString();
                        long newChangeOrder = Int64.Parse(changeOrder) - 1;
                        result[i]["NOrder"] = newChangeOrder;
                    }
                }
            }
            else
            {
                OBRARENLogger.Log("[DBManager] RemovePlayListItem : if (if(nOrderString.Length <= 0))");
            }

            UpdateTable(_tableEnum.TablePlayListItems);

            DataRow[] list = _dataSet.Tables[(int)_tableEnum.TablePlayListProperty].Select("NID=" + playListID.ToString());
            if (list.Length == 1 && Int32.Parse(list[0]["ContentsType"].ToString()) == (int)CalleVex.Common.Data.EContentsType.Music)
            {
                MTPSyncDB.Instance.InsertLocalChangeLog((int)playListID, (int)itemID, MTPSyncDB.SyncContentType.Music, MTPSyncDB.ChangeLogType.Delete);
            }

            return true;
        }

        /// <summary>
        /// Resolves the path to an NID, then removes that item from every playlist of the same
        /// content type.
        /// </summary>
        public bool RemovePlayListItems(string filePath, CalleVex.Common.Data.EContentsType contentsType)
        {
            // Get item ID.
            DataTable table = DBManager.Instance.GetTable(DBManager.Instance.GetTableEnum(contentsType));
            DataRow rowFound = table.Rows.Find(filePath);
            if (rowFound == null)
            {
                return false;
            }

            // Remove items from all playlist.
            long itemID = GetLongValue(rowFound["NID"].ToString());
            return RemovePlayListItems(itemID, contentsType);
        }

        /// <summary>
        /// Goes through every PlayListItems row with this ItemID and removes it only from playlists
        /// whose ContentsType matches. Item ids are NIDs of separate media tables, so the same
        /// number can name a different item in another table. Each removal renumbers and saves on
        /// its own. DataTable.Select returns an empty array rather than null, so this returns true
        /// whenever it runs.
        /// </summary>
        public bool RemovePlayListItems(long itemID, CalleVex.Common.Data.EContentsType contentsType)
        {
            DataRow[] result;

            result = _dataSet.Tables[(int)_tableEnum.TablePlayListItems].Select("ItemID = " + itemID);
            if (result != null)
            {
                foreach (var item in result)
                {
                    // The (long) unboxing casts require Int64 values in PlayListID and
                    // ContentsType; another stored type throws.
                    DataRow playlistProp = GetPlayListPropertyByNID((long)item["PlayListID"]);
                    if ((playlistProp != null) && ((long)playlistProp["ContentsType"] == (int)contentsType))
                    {
                        RemovePlayListItem((long)item["PlayListID"], itemID);
                    }
                }

                DBManager.Instance.UpdateTable(_tableEnum.TablePlayListItems);
                return true;
            }

            return false;
        }

        #endregion (END)
        #region (NONE)-6.1.3. Get DataTable -Check Property 

        /// <summary>
        /// Gives the display order for a new playlist of this type: one more than the largest
        /// NOrder among playlists of that type, so orders 1, 2 and 4 give 5, or 1 when there are
        /// none. Returns NotFound (-1) for an undefined type or when the table has no key.
        /// </summary>
        public int GetNextPlayListOrder(CalleVex.Common.Data.EContentsType contentType)
        {
            if (!Enum.IsDefined(typeof(EContentsType), contentType))
            {
                return (int)_enumDBResult.NotFound;
            }

            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TablePlayListProperty];
            if (dataTable.PrimaryKey.Length <= 0)
            {
                OBRARENLogger.Log("[DBManager] GetNextPlayListOrder :  if (playListTable.PrimaryKey.Length <= 0)");
                return (int)_enumDBResult.NotFound;
            }

            // Compute over no matching rows gives DBNull, whose text is empty; that is the case
            // that returns 1 below.
            string maxOrder = dataTable.Compute("MAX(NOrder)", "ContentsType = " + (int)contentType).ToString();
            if (maxOrder.Length == 0)
            {
                return 1;
            }
            return Int32.Parse(maxOrder) + 1;
        }

        #endregion (END)

        #region (NONE)-6.1.3.1. SmartPlayList

        /// <summary>
        /// Adds a playlist with its condition rows. Returns false for a blank title or when a
        /// playlist of the same type already has that title. Otherwise it saves the property row,
        /// reads its NID back into saveData.DBLinkID and stores each condition under it. It returns
        /// true even when the read-back finds nothing and no conditions are stored.
        /// </summary>
        public bool AddSmartPlayList(PlayListProperty saveData)
        {
            //Playlist 중복 검사
            bool isNewData = true;
            DataRow[] result = null;
            DataRow row = null;

            string title = saveData.Title.Trim();
            if (string.IsNullOrEmpty(title))
            {
                return false;
            }
            // The trimmed title is written back to the caller's object as well as stored.
            saveData.Title = title;

            // The filter is built from the trimmed title, which is the one stored, so the
            // duplicate check and the NID lookup match the saved row.
            string filter = "Title = '" + title.Replace("'", "''") + "' and ContentsType = " + (int)saveData.ContentsType;

            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TablePlayListProperty];
            // Without a key the duplicate check is skipped and the playlist is added anyway.
            if (dataTable.PrimaryKey.Length <= 0)
            {
                OBRARENLogger.Log("[DBManager] AddPlayList :  if (playListTable.PrimaryKey.Length <= 0)");
            }
            else
            {
                result = dataTable.Select(filter);
                if (result.Length != 0)
                {
                    isNewData = false;
                }
            }

            if (!isNewData)
            {
                return false;
            }

            row = dataTable.NewRow();
            row["ContentsType"] = saveData.ContentsType;
            row["PlayListType"] = saveData.PlayListType;
            row["AutoPlayListType"] = saveData.AutoPlayListType;            
            row["DateAdded"] = saveData.DateAdded;
            row["Title"] = saveData.Title;
            row["AutoUpdate"] = saveData.AutoUpdate;

            // AutoPlayListType 6 is hidden unless the registry region, compared in upper case, is
            // "KR"; every other playlist is shown.
            if (saveData.AutoPlayListType == 6 && RegistryManager.Region.ToUpper() != "KR")
            {
                row["IsDisplayed"] = false;
            }
            else
            {
                row["IsDisplayed"] = true;
            }

            // Called through Instance, which is this same object once construction has finished.
            int nextOrder = DBManager.Instance.GetNextPlayListOrder((EContentsType)saveData.ContentsType);
            if (nextOrder != (int)_enumDBResult.NotFound)
            {
                row["NOrder"] = nextOrder;
            }
            else
            {
                // When GetNextPlayListOrder returns NotFound, the order falls back to 0.
                row["NOrder"] = 0;
            }
            
            try
            {
                dataTable.Rows.Add(row);
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("[DBManager] AddPlayList[Rows.Add(row)] : " + ex.ToString());
            }
         
            // Saving assigns the NID through Adapter_RowUpdated, so the select below sees it.
            UpdateTable(_tableEnum.TablePlayListProperty);                        

            if (dataTable.PrimaryKey.Length <= 0)
            {
                OBRARENLogger.Log("[DBManager] AddPlayList :  if (playListTable.PrimaryKey.Length <= 0)");
            }
            else
            {
                // Looks the row up again by title and type; the duplicate check above makes that
                // pair unique.
                result = dataTable.Select(filter);
                if (result != null && result.Length > 0)
                {
                    saveData.DBLinkID = Int32.Parse(result[0]["NID"].ToString());

                    DataTable smartPlayListDataTable = _dataSet.Tables[(int)_tableEnum.TablePlayListConditions];

                    foreach (SmartPlayInfo item in saveData.SmartPlayList)
                    {
                        row = smartPlayListDataTable.NewRow();

                        row["PlayListID"] = saveData.DBLinkID;
                        row["ConditionType"] = item.ConditionType;
                        row["ConditionItem"] = item.ConditionItem;                        
                        row["ConditionDetail"] = item.ConditionDetail;
                        row["ConditionValue1"] = item.ConditionValue1;
                        row["ConditionValue2"] = item.ConditionValue2;

                        try
                        {
                            smartPlayListDataTable.Rows.Add(row);
                        }
                        catch (Exception ex)
                        {
                            OBRARENLogger.Log("[DBManager] AddPlayList[Rows.Add(row)] : " + ex.ToString());
                        }

                        // Saves after each condition, so each condition row gets its NID as it is
                        // inserted.
                        UpdateTable(_tableEnum.TablePlayListConditions);
                    }
                }
            }
            
            return true;
        }

        /// <summary>
        /// Renames the playlist and sets AutoUpdate, then replaces its conditions. All old
        /// condition rows are deleted and saved first, then the new list is added and saved; an
        /// empty new list leaves the playlist with no conditions.
        /// </summary>
        public bool UpdateSmartPlayList(PlayListProperty playListToUpdate)
        {
            string title = playListToUpdate.Title.Trim();
            if (string.IsNullOrEmpty(title))
            {
                return false;
            }
            playListToUpdate.Title = title;

            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TablePlayListProperty];
            DataRow[] result = null;

            // The playlist is found by DBLinkID, which holds its NID.
            string filter = "NID = " + playListToUpdate.DBLinkID;

            if (dataTable.PrimaryKey.Length <= 0)
            {
                OBRARENLogger.Log("[DBManager] AddPlayList :  if (playListTable.PrimaryKey.Length <= 0)");
            }
            else
            {
                result = dataTable.Select(filter);
                if (result.Length == 0)
                {                    
                    return false;
                }                
            }
            
            result[0]["Title"] = playListToUpdate.Title;
            result[0]["AutoUpdate"] = playListToUpdate.AutoUpdate;
            UpdateTable(_tableEnum.TablePlayListProperty);

            DataTable smartDataTable = _dataSet.Tables[(int)_tableEnum.TablePlayListConditions];
            filter = "PlayListID = " + playListToUpdate.DBLinkID;
            DataRow[] smartResult = smartDataTable.Select(filter);

            if (smartResult != null && smartResult.Length > 0)
            {
                for (int i = 0; i < smartResult.Length; i++)
                {
                    smartResult[i].Delete();
                }
                UpdateTable(_tableEnum.TablePlayListConditions);
            }

                        
            foreach (SmartPlayInfo item in playListToUpdate.SmartPlayList)
            {
                DataRow row = smartDataTable.NewRow();

                row["PlayListID"] = playListToUpdate.DBLinkID;
                row["ConditionType"] = item.ConditionType;
                row["ConditionItem"] = item.ConditionItem;                
                row["ConditionDetail"] = item.ConditionDetail;
                row["ConditionValue1"] = item.ConditionValue1;
                row["ConditionValue2"] = item.ConditionValue2;

                try
                {
                    smartDataTable.Rows.Add(row);
                }
                catch (Exception ex)
                {
                    OBRARENLogger.Log("[DBManager] AddPlayList[Rows.Add(row)] : " + ex.ToString());
                }
            }

            UpdateTable(_tableEnum.TablePlayListConditions);

            return true;
        }

        #endregion (END)

        #region (NONE)-6.1.4. Update DataTable - Play List

        /// <summary>
        /// Writes NOrder and IsDisplayed from each property object onto the row with its DBLinkID
        /// and saves after each one; objects without a row are skipped. isUpdateRow starts true, so
        /// the result is true whatever the saves return.
        /// </summary>
        public bool UpdatePlayListOrder(ObservableCollection<PlayListProperty> listToUpdate)
        {
            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TablePlayListProperty];
            DataRow[] result = null;

            bool isUpdateRow = true;
            foreach (PlayListProperty playListItem in listToUpdate)
            {
                result = dataTable.Select("NID = " + playListItem.DBLinkID);
                if (result != null && result.Length > 0)
                {
                    result[0]["NOrder"] = playListItem.NOrder;
                    result[0]["IsDisplayed"] = playListItem.IsDisplayed;
                    isUpdateRow |= UpdateTable(_tableEnum.TablePlayListProperty);
                }
            }

            return isUpdateRow;
        }

        #endregion (END)

        #region (NONE)-6.2.1. Get DataTable - Get Instance

        /// <summary>
        /// Get DB table ID from file path
        /// </summary>
        /// <param name="strFilePath">File Path</param>
        /// <param name="nTableID">Table ID</param>
        /// <returns></returns>
        public long GetNID(string strFilePath, _tableEnum nTableID)
        {
            // Looks the file up by the table's key and returns its NID. Returns ErrorPrimaryKey
            // (-2) when the table has no key, and NotFound (-1) when the file is missing or its
            // NID is empty.
            DataTable dataTable = GetTable(nTableID);
            if (dataTable.PrimaryKey.Length <= 0)
            {
                OBRARENLogger.Log("[DBManager] GetNID : if (table.PrimaryKey.Length <= 0)");
                return (long)_enumDBResult.ErrorPrimaryKey;
            }

            DataRow row = dataTable.Rows.Find(strFilePath);
            if (row == null || row["NID"].ToString().Equals(""))
            {
                OBRARENLogger.Log("[DBManager] GetNID : if (row == null || row[NID].ToString().Equals(''))");
                return (long)_enumDBResult.NotFound;
            }
            else
            {
                // int.Parse limits the id to the Int32 range before it is widened to long.
                return int.Parse(row["NID"].ToString());
            }
        }

        /// <summary>
        /// The content ID of a photo, as the image viewer keeps it: its NID in the photo table, or
        /// NotFound when the file is not there.
        /// </summary>
        public long GetCID(string strFilePath)
        {
            return GetNID(strFilePath, _tableEnum.TablePhoto);
        }

        /// <summary>
        /// How many rows of the table hold the content ID (NID) <paramref name="cid"/>.
        /// </summary>
        public int GetCountByCID(_tableEnum nTableID, long cid)
        {
            return _dataSet.Tables[(int)nTableID].Select("NID = " + cid).Length;
        }

        /// <summary>
        /// Drops the table's unsaved changes and reads it again from the database.
        /// </summary>
        public void InitDatabase(_tableEnum nTableID)
        {
            // Clear removes the rows but keeps the columns and key, so Fill reloads into the same
            // schema.
            DataTable dataTable = _dataSet.Tables[(int)nTableID];
            dataTable.Clear();
            if (_dataAdapter[(int)nTableID] != null)
            {
                _dataAdapter[(int)nTableID].Fill(dataTable);
            }
        }

        /// <summary>
        /// Check if local file
        /// </summary>
        /// <param name="nTableID"></param>
        /// <param name="nID"></param>
        /// <returns></returns>
        public bool IsLocalFile(_tableEnum nTableID, long nID)
        {
            // Finds the row by NID. Returns false when the row is missing or its FileStateValue
            // equals EMFileState.Remote, and true for every other state.
            DataTable dataTable = GetTable(nTableID);
            DataRow[] result = null;

            result = dataTable.Select("NID=" + nID);
            if (result.Length <= 0)
            {
                OBRARENLogger.Log("[DBManager] IsLocalFile : if (result.Length <= 0)");
                return false;
            }
            if (int.Parse(result[0]["FileStateValue"].ToString()) == (Int32)EMFileState.Remote)//the file isn't local file.   
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// True only when playlist nID exists, is above the reserved range 1 to
        /// _maxDefaultPlaylist, and has a non-empty CoverArt blob.
        /// </summary>
        public bool HasCoverArt(int nID)
        {
            DataRow[] result = null;

            if (nID <= _maxDefaultPlaylist)
            {
                return false;
            }

            string filter = "NID=" + nID;
            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TablePlayListProperty];
            if (dataTable == null)
            {
                OBRARENLogger.Log("[DBManager] HasCoverArt : if (dataTable == null)");
                return false;
            }

            result = dataTable.Select(filter);
            if (result.Length <= 0)
            {
                OBRARENLogger.Log("[DBManager] HasCoverArt : if (result.Length <= 0)");
                return false;
            }

            // The "as byte[]" cast turns DBNull into null, so a missing picture fails the test
            // below.
            byte[] image = result[0]["CoverArt"] as byte[];
            if (image != null && image.Length > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Walks the playlist's items in NOrder and returns the AlbumArt of the first item whose
        /// Music row has a picture, or null when none has one. Each item is looked up in the Music
        /// table, so this fits music playlists.
        /// </summary>
        public byte[] GetCoverArt(int nID)
        {
            DataRow[] itemResult = null;

            DataRow[] result = null;
            string filter = "PlayListID = " + nID;

            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TablePlayListItems];
            if (dataTable == null)
            {
                OBRARENLogger.Log("[DBManager] GetCoverArt : if (dataTable == null)");
                return null;
            }

            itemResult = dataTable.Select(filter, "NOrder");

            DataTable musicTable = _dataSet.Tables[(int)_tableEnum.TableMusic];
            if (musicTable == null)
            {
                OBRARENLogger.Log("[DBManager] GetCoverArt : if (musicTable == null)");
                return null;
            }

            foreach (DataRow row in itemResult)
            {
                result = musicTable.Select("NID = " + row["ItemID"]);
                if (result[0]["AlbumArt"] != System.DBNull.Value)
                {
                    return result[0]["AlbumArt"] as byte[];
                }
            }

            return null;
        }

        /// <summary>
        /// Loads the playlist's items into its scratch table, then takes the picture of the first
        /// managed item that has one.
        /// </summary>
        public byte[] GetCoverArtWithFirstItemImage(int nID, string playListTitle, EContentsType contentsType)
        {
            // Clear playlist table.
            _tableEnum tableEnum = GetTableEnum(contentsType);
            DataTable dataTable = GetPlayListItemsTable(nID, tableEnum, playListTitle);            

            return GetCoverArtWithFirstItemImage(dataTable, contentsType);
        }

        /// <summary>
        /// Returns the picture of the first managed row, in NOrder, whose picture column is not
        /// null. The column is AlbumArt for music and Image for photo and video. The table must
        /// have NOrder and IsManaged columns, as the joined scratch tables do.
        /// </summary>
        public byte[] GetCoverArtWithFirstItemImage(DataTable dataTable, EContentsType contentsType)
        {
            // Get first item image.
            string fieldName = GetImageFieldName(contentsType);            

            string filter = fieldName + " is not null and (IsManaged = true)";
            DataRow[] itemResult = dataTable.Select(filter, "NOrder");

            if (itemResult != null && itemResult.Length > 0)
            {
                return itemResult[0][fieldName] as byte[];
            }

            return null;
        }

        /// <summary>
        /// Any content type other than these three gives an empty name.
        /// </summary>
        public string GetImageFieldName(EContentsType contentsType)
        {
            string fieldName = string.Empty;
            switch (contentsType)
            {
                case EContentsType.Music:
                    fieldName = "AlbumArt";
                    break;
                case EContentsType.Photo:
                    fieldName = "Image";
                    break;
                case EContentsType.Video:
                    fieldName = "Image";
                    break;
            }
            return fieldName;
        }

        /// <summary>
        /// Maps a content type to its table; any type not listed falls back to Music.
        /// </summary>
        public DBManager._tableEnum GetTableEnum(EContentsType contentsType)
        {
            DBManager._tableEnum tableEnum = DBManager._tableEnum.TableMusic;
            switch (contentsType)
            {
                case EContentsType.Music:
                    tableEnum = DBManager._tableEnum.TableMusic;
                    break;
                case EContentsType.Photo:
                    tableEnum = DBManager._tableEnum.TablePhoto;
                    break;
                case EContentsType.Video:
                    tableEnum = DBManager._tableEnum.TableVideo;
                    break;
                case EContentsType.App:
                    tableEnum = DBManager._tableEnum.TableApp;
                    break;
            }
            return tableEnum;
        }

        /// <summary>
        /// Maps the type the same way as GetTableEnum and returns the FilePath of the row with that
        /// NID. Returns empty when the type is undefined or the row is missing.
        /// </summary>
        public string GetFilePath(long itemID, EContentsType contentType)
        {
            if (!Enum.IsDefined(typeof(EContentsType), contentType))
            {
                return string.Empty;
            }

            DataRow[] result = null;

            DBManager._tableEnum tableEnum = DBManager._tableEnum.TableMusic;
            switch (contentType)
            {
                case EContentsType.Music:
                    tableEnum = DBManager._tableEnum.TableMusic;
                    break;
                case EContentsType.Photo:
                    tableEnum = DBManager._tableEnum.TablePhoto;
                    break;
                case EContentsType.Video:
                    tableEnum = DBManager._tableEnum.TableVideo;
                    break;
                case EContentsType.App:
                    tableEnum = DBManager._tableEnum.TableApp;
                    break;
            }

            DataTable dataTable = _dataSet.Tables[(int)tableEnum];
            result = dataTable.Select("NID = " + itemID);
            if (result != null && result.Length > 0)
            {
                return result[0]["FilePath"].ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Every branch returns the same table from _dataSet by index. The returned DataTable is
        /// the shared one, so edits to it need UpdateTable to be saved.
        /// </summary>
        public DataTable GetTable(_tableEnum nTableID)
        {
            if (nTableID == _tableEnum.TableApp)
            {
                DataTable dataTable = _dataSet.Tables[(int)nTableID];
                return dataTable;
            }

            if (nTableID == _tableEnum.TableMusic)
            {
                DataTable dataTable = _dataSet.Tables[(int)nTableID];
                return dataTable;
            }

            return _dataSet.Tables[(int)nTableID];
        }
        
        #endregion (END)

        #region (NONE)-6.2.2. Get DataTable - Update Table

        /// <summary>
        /// Sends every added, modified and deleted row of the table to SQLite through the adapter's
        /// commands from InitQuery; the rows are then accepted as unchanged. Returns true when at
        /// least one row is written. Returns false when nothing is pending, the adapter is missing,
        /// or the update throws, in which case the exception is logged.
        /// </summary>
        public bool UpdateTable(_tableEnum nTableID)
        {
            if (_dataAdapter[(int)nTableID] == null)
            {
                OBRARENLogger.Log("[DBManager] UpdateTable : if (_dataAdapter[(int)nTableID] == null)");
                return false;
            }

            DataTable dataTable = _dataSet.Tables[(int)nTableID];
            if (dataTable == null)
            {
                OBRARENLogger.Log("[DBManager] UpdateTable : if (table == null)");
                return false;
            }

            OBRARENLogger.Log("[DBManager] UpdateTable = " + nTableID.ToString());
            try
            {
                int updateCount = _dataAdapter[(int)nTableID].Update(dataTable);
                if (updateCount > 0)
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("[DBManager] UpdateTable Error = " + ex.ToString());

                return false;
            }            
        }

        /// <summary>
        /// Saves just this row and leaves the table's other pending changes unsaved.
        /// </summary>
        public bool UpdateTable(_tableEnum nTableID, DataRow dataRow)
        {
            DataRow[] dataRows = new DataRow[1];
            dataRows[0] = dataRow;
            return UpdateTable(nTableID, dataRows);
        }

        /// <summary>
        /// Same as the table overload but limited to the given rows. Each row must come from this
        /// table's DataTable for the generated commands to fit its columns.
        /// </summary>
        public bool UpdateTable(_tableEnum nTableID, DataRow[] dataRows)
        {
            if (_dataAdapter[(int)nTableID] == null)
            {
                OBRARENLogger.Log("[DBManager] UpdateTable : if (_dataAdapter[(int)nTableID] == null)");
                return false;
            }

            OBRARENLogger.Log("[DBManager] UpdateTable = " + nTableID.ToString());
            try
            {
                int updateCount = _dataAdapter[(int)nTableID].Update(dataRows);
                if (updateCount > 0)
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("[DBManager] UpdateTable Error = " + ex.ToString());
                
                return false;
            }
        }

        #endregion (END)

        #region (NONE)-6.3.Etc

        /// <summary>
        /// Execute statement for DB
        /// </summary>
        /// <param name="dbCommandEnum">_dbCommandEnum value</param>
        public void ExecuteDBCommand(_dbCommandEnum dbCommandEnum)
        {

            // Begin and Commit nest: each Begin adds one to _transactionCount and only the outer
            // one runs BEGIN, and each Commit subtracts one and only the one that brings the count
            // to 0 runs COMMIT. For Begin, Begin, Commit, Commit the SQL sent is BEGIN and then
            // COMMIT. A Commit with no open Begin puts the count back to 0 and runs nothing. Every
            // other member runs its statement each time.
            switch (dbCommandEnum)
            {
                case _dbCommandEnum.Begin:
                    {
                        DBManager._dbCommand.CommandText = "BEGIN;";
                        System.Threading.Interlocked.Increment(ref _transactionCount);
                        OBRARENLogger.Log("DBManager> Begin : TransactionCount" + _transactionCount);
                        // An inner Begin returns before executing, because the outer transaction
                        // is already open.
                        if (_transactionCount > 1)
                            return;
                        break;
                    }
                case _dbCommandEnum.Commit:
                    {
                        DBManager._dbCommand.CommandText = "COMMIT;";
                        System.Threading.Interlocked.Decrement(ref _transactionCount);
                        OBRARENLogger.Log("DBManager> Commit : TransactionCount" + _transactionCount);
                        if (_transactionCount > 0)
                            return;
                        else if (_transactionCount < 0)
                        {
                            // Undoes the decrement so an unmatched Commit leaves the count at 0
                            // instead of negative.
                            System.Threading.Interlocked.Increment(ref _transactionCount);
                            return;
                        }
                        break;
                    }
                case _dbCommandEnum.Vacuum:
                    DBManager._dbCommand.CommandText = "VACUUM;";
                    break;
                case _dbCommandEnum.CountChangesOn:
                    DBManager._dbCommand.CommandText = "PRAGMA count_changes=ON;";
                    break;
                case _dbCommandEnum.CountChangesOff:
                    DBManager._dbCommand.CommandText = "PRAGMA count_changes=OFF;";
                    break;
                case _dbCommandEnum.SynchronousOn:
                    DBManager._dbCommand.CommandText = "PRAGMA synchronous=ON;";
                    break;
                case _dbCommandEnum.SynchronousOff:
                    DBManager._dbCommand.CommandText = "PRAGMA synchronous=OFF;";
                    break;
                default:
                    return;
            }

            DBManager._dbCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Finds the row by file path through the table's key, sets IsManaged and saves the table.
        /// A missing table or row is logged and nothing changes.
        /// </summary>
        public void MakeManaged(_tableEnum nTableID, string filePath, bool isManaged)
        {
            DataTable dataTable = _dataSet.Tables[(int)nTableID];
            if (dataTable == null)
            {
                OBRARENLogger.Log("[DBManager] MakeManaged : if (table == null)");
                return;
            }

            DataRow row = dataTable.Rows.Find(filePath);
            if (row == null)
            {
                OBRARENLogger.Log("[DBManager] MakeManaged : if (row == null)");
                return;
            }

            row["IsManaged"] = isManaged;
            UpdateTable(nTableID);
        }

        /// <summary>
        /// Adds one to PlayCount, treating empty as 0. Stamps DateLastPlayed with the current time
        /// in the current culture's format, saves the table and returns that stamp. Returns null
        /// when the table or row is missing.
        /// </summary>
        public string UpdatePlayedData(_tableEnum nTableID, string filePath)
        {
            DataTable dataTable = _dataSet.Tables[(int)nTableID];
            if (dataTable == null)
            {
                OBRARENLogger.Log("[DBManager] UpdatePlayedData : if (table == null)");
                return null;
            }

            DataRow row = dataTable.Rows.Find(filePath);
            if (row == null)
            {
                OBRARENLogger.Log("[DBManager] UpdatePlayedData : if (row == null)");
                return null;
            }


            string playCount = row["PlayCount"].ToString();
            if (playCount == string.Empty)
            {
                playCount = "0";
            }
            // uint.Parse rejects negative or non-numeric counts; a count of 4 becomes 5.
            row["PlayCount"] = (uint.Parse(playCount) + 1);

            row["DateLastPlayed"] = DateTime.Now.ToString();
            UpdateTable(nTableID);

            return row["DateLastPlayed"].ToString();
        }

        /// <summary>
        /// Check file exist in DB.
        /// </summary>
        /// <param name="filePath">File path to check</param>
        /// <param name="tableID">Type of file</param>
        public bool CheckFileExistAsManaged(string filePath, _tableEnum tableID)
        {
            // True only when the key finds the file and its IsManaged text parses as true. A
            // missing file, an unmanaged one, or a table without a key all give false.
            bool isNew = false;

            DataTable dataTable = _dataSet.Tables[(int)tableID];
            DataRow row = null;

            // DB configuration error
            if (dataTable.PrimaryKey.Length <= 0)
            {
                OBRARENLogger.Log("[DBManager] AddMusic :  if (table.PrimaryKey.Length <= 0)");
            }
            else // OK!! DB configuration is well
            {
                row = dataTable.Rows.Find(filePath);
                if (row != null)
                {
                    bool isManaged = false;
                    if (bool.TryParse(row["IsManaged"].ToString(), out isManaged))
                    {
                        if (isManaged)
                        {
                            isNew = true;
                        }
                    }                
                }
            }

            return isNew;
        }        
        #endregion (END)        

        #region (NONE)-7.1.1. Add Media Info - Add Music Info

        /// <summary>
        /// Adds or updates music with the artwork columns written and no grouping info.
        /// </summary>
        public bool AddMusic(MusicInfo musicInfo, bool isManaged)
        {
            return AddMusic(musicInfo, isManaged, true, false);
        }

        public bool AddMusic(MusicInfo musicInfo, bool isManaged, bool isUpdateArtwork)
        {
            return AddMusic(musicInfo, isManaged, isUpdateArtwork, false);
        }

        /// <summary>
        /// Adds a Music row for the file or refreshes the existing one, matched on file path
        /// through the table's key. New rows get zeroed counters and today's DateAdded; existing
        /// rows get today's Date instead and keep their play count and the other counters. Returns
        /// true when the row was new. When the table has no key, no lookup is done and a new row is
        /// always built.
        /// </summary>
        public bool AddMusic(MusicInfo musicInfo, bool isManaged, bool isUpdateArtwork, bool isGroupingInfoUpdate)
        {
            bool isNew = true;
            DataRow row = null;

            // DB configuration error
            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TableMusic];

            if (dataTable.PrimaryKey.Length <= 0)
            {
                OBRARENLogger.Log("[DBManager] AddMusic :  if (musicTable.PrimaryKey.Length <= 0)");
            }
            else // OK!! DB configuration is well
            {
                row = dataTable.Rows.Find(musicInfo.FilePath);
                if (row != null)// DB already contains it.
                {
                    isNew = false;
                }
            }

            // DB does not have it and does not meet error conditions.
            if( row == null )
            {
                row = dataTable.NewRow();                
            }

            // New
            if (isNew)
            {
                row["FilePath"] = musicInfo.FilePath;
                // Passes the current time through ConvertStringToDateTime to keep only the date,
                // which is stored in yyyy-MM-dd form.
                row["DateAdded"] = ConvertStringToDateTime(DateTime.Now.ToString()).ToString("yyyy-MM-dd");
                row["DateLastPlayed"] = "";
                row["PlayCount"] = 0;
                // The Rating and Equalizer defaults set here are overwritten below from musicInfo.
                row["Rating"] = 0;
                row["Theme"] = 0;
                row["Volume"] = 0;
                row["Equalizer"] = 0;
                row["Price"] = 0;
                row["IsLicenseExpired"] = false;
                row["Channel"] = "";
                row["Post"] = "";
                row["IsPlayChecked"] = true;
            }
            // Update
            else
            {
                row["Date"] = ConvertStringToDateTime(DateTime.Now.ToString()).ToString("yyyy-MM-dd");
            }

            row["SongID"] = musicInfo.SongID;
            row["AlbumID"] = musicInfo.AlubmID;
            row["ArtistID"] = musicInfo.ArtistID;
            row["LyricsURL"] = musicInfo.LyricsURL;
            row["FileSize"] = musicInfo.FileSize;
            row["MediaType"] = musicInfo.MediaType;
            row["MediaTypeName"] = musicInfo.MediaTypeName;
            row["MediaProperty"] = musicInfo.MediaProperty;
            row["FileStateValue"] = musicInfo.FileStateValue;
            row["HasLyrics"] = musicInfo.HasLyrics;
            row["IsReadOnly"] = musicInfo.IsReadOnly;
            row["Title"] = musicInfo.Title;
            row["Album"] = musicInfo.Album;
            row["Artist"] = musicInfo.Artist;
            row["AlbumArtist"] = musicInfo.AlbumArtist;
            row["Genre"] = musicInfo.Genre;
            row["Composer"] = musicInfo.Composer;
            row["DiscNo"] = musicInfo.DiscNum;
            row["TrackNo"] = musicInfo.TrackNo;
            row["TotalTrack"] = musicInfo.TotalTrack;
            row["Year"] = musicInfo.Year;
            row["Bitrate"] = musicInfo.Bitrate;
            row["PlayLength"] = musicInfo.PlayLength;
            row["MoodType"] = 0;
            row["IsManaged"] = isManaged;
            if (musicInfo.Albums != null && musicInfo.Albums.Count > 0)
            {
                row["AlbumRating"] = musicInfo.Albums[0].Rating;
            }
            // IsForAdult is true only for the exact text "Y"; null or any other text gives false.
            if (musicInfo.IsLimitedSong != null)
            {
                row["IsForAdult"] = musicInfo.IsLimitedSong.Equals("Y");
            }
            else
            {
                row["IsForAdult"] = false;
            }
            row["Equalizer"] = musicInfo.Equalizer;
            // The equalizer index is stored together with its localized name from
            // GetEqualizerStringFromIndex.
            row["EqualizerName"] = GetEqualizerStringFromIndex(musicInfo.Equalizer);
            row["Rating"] = musicInfo.Rating;

            // Without isUpdateArtwork, the three picture columns keep their stored values, or stay
            // empty on a new row.
            if (isUpdateArtwork)
            {
                row["AlbumArt"] = musicInfo.AlbumArtBuffer;
                row["AlbumArtistArtwork"] = musicInfo.AlbumArtistArtBuffer;
                row["TrackArtistArtwork"] = musicInfo.ArtistArtBuffer;
            }

            if (isNew)
            {
                try
                {
                    // The row is saved alone, so other pending Music edits stay unsaved. The NID
                    // is then read back with last_insert_rowid, the same value Adapter_RowUpdated
                    // has already written.
                    dataTable.Rows.Add(row);
                    UpdateTable(_tableEnum.TableMusic, row);

                    _dbCommand.CommandText = "SELECT last_insert_rowid()";
                    row["NID"] = _dbCommand.ExecuteScalar();
                }
                catch (Exception ex)
                {
                    OBRARENLogger.Log("[DBManager] AddMusic[Rows.Add(row)] : " + ex.ToString());
                }
            }
            else
            {
                UpdateTable(_tableEnum.TableMusic, row);
            }

            // Grouping counts are added after the save, so AddMusicGroupingInfo sees the final row
            // values; it skips unmanaged rows.
            if (isGroupingInfoUpdate)
            {
                AddMusicGroupingInfo(row);
            }

            return isNew;
        }

        /// <summary>
        /// Parses text as int and gives 0 for empty, DBNull or unparsable text, so grouping code
        /// adds and subtracts missing sizes as zero.
        /// </summary>
        private int GetIntValue(string stringValue)
        {
            int intValue = 0;
            Int32.TryParse(stringValue, out intValue);
            return intValue;
        }

        /// <summary>
        /// Same as GetIntValue for long; a failed parse leaves 0.
        /// </summary>
        private long GetLongValue(string stringValue)
        {
            long nValue = 0;
            Int64.TryParse(stringValue, out nValue);
            return nValue;
        }

        /// <summary>
        /// Counts a managed track into three groups, its album, its artist and its genre, each
        /// keyed by title and grouping type. One MusicGroupInfo object is reused, so the album's
        /// image, size and play length are added to the artist and genre groups as well. AlbumCount
        /// comes from Count(Album) over the Music table, which counts rows with that artist or
        /// genre whose Album is not null.
        /// </summary>
        public void AddMusicGroupingInfo(DataRow dataRow)
        {
            // Unmanaged rows are never counted; DeleteMediaItem likewise subtracts only managed
            // ones, so the group counts stay in step.
            if (!bool.Parse(dataRow["IsManaged"].ToString()))
            {
                return;
            }
            MusicGroupInfo musicGroupInfo = new MusicGroupInfo();
            musicGroupInfo.Title = dataRow["Album"].ToString();
            musicGroupInfo.CMGroupingType = CMGroupingType.Muisc_Album;
            musicGroupInfo.Image = dataRow["AlbumArt"] as byte[];
            musicGroupInfo.Size = GetIntValue(dataRow["FileSize"].ToString());
            musicGroupInfo.PlayLength = GetIntValue(dataRow["PlayLength"].ToString());
            musicGroupInfo.Rating = GetIntValue(dataRow["AlbumRating"].ToString());
            musicGroupInfo.AlbumArtistName = dataRow["Artist"].ToString();
            AddGroupingInfo(musicGroupInfo, _tableEnum.TableMusicGroupInfo);

            musicGroupInfo.CMGroupingType = CMGroupingType.Music_Artist;
            musicGroupInfo.Title = dataRow["Artist"].ToString();
            // Quotes in the artist name are doubled so the filter literal stays closed; O'Neil
            // becomes O''Neil.
            musicGroupInfo.AlbumCount = GetIntValue(DBManager.Instance.GetTable(DBManager._tableEnum.TableMusic).Compute("Count(Album)", "Artist='" + MakeArgumentForEqualStatement(dataRow["Artist"].ToString()) + "'").ToString());
            AddGroupingInfo(musicGroupInfo, _tableEnum.TableMusicGroupInfo);

            musicGroupInfo.CMGroupingType = CMGroupingType.Music_Genre;
            musicGroupInfo.Title = dataRow["Genre"].ToString();
            musicGroupInfo.AlbumCount = GetIntValue(DBManager.Instance.GetTable(DBManager._tableEnum.TableMusic).Compute("Count(Album)", "Genre='" + MakeArgumentForEqualStatement(dataRow["Genre"].ToString()) + "'").ToString());
            AddGroupingInfo(musicGroupInfo, _tableEnum.TableMusicGroupInfo);
            
        }

        /// <summary>
        /// Counts a managed photo into year, month, day, tag and folder groups of PhotoGroupInfo.
        /// The date titles come from DatePictured with zero padding, so year Y, month 3 and day 5
        /// give "YYYY", "YYYY-03" and "YYYY-03-05".
        /// </summary>
        public void AddPhotoGroupingInfo(DataRow dataRow)
        {
            if (!bool.Parse(dataRow["IsManaged"].ToString()))
            {
                return;
            }

            string datePictured = dataRow["DatePictured"].ToString();
            // An unparsable date falls back to today inside ConvertStringToDateTime, so the photo
            // is then grouped under the current day.
            DateTime dateTime = ConvertStringToDateTime(datePictured);

            PhotoGroupInfo photoGroupInfo = new PhotoGroupInfo();
            photoGroupInfo.Title = dateTime.Year.ToString("0000");
            photoGroupInfo.Image = dataRow["Image"] as byte[];
            photoGroupInfo.Size = GetIntValue(dataRow["FileSize"].ToString());
            photoGroupInfo.CMGroupingType = CMGroupingType.Photo_Year;
            AddGroupingInfo(photoGroupInfo, _tableEnum.TablePhotoGroupInfo);

            photoGroupInfo.Title = dateTime.Year.ToString("0000") + "-" + dateTime.Month.ToString("00");
            photoGroupInfo.CMGroupingType = CMGroupingType.Photo_Month;
            AddGroupingInfo(photoGroupInfo, _tableEnum.TablePhotoGroupInfo);

            photoGroupInfo.Title = dateTime.Year.ToString("0000") + "-" + dateTime.Month.ToString("00") + "-" + dateTime.Day.ToString("00");
            photoGroupInfo.CMGroupingType = CMGroupingType.Photo_Day;
            AddGroupingInfo(photoGroupInfo, _tableEnum.TablePhotoGroupInfo);

            // Every photo is counted into the tag group with an empty title.
            photoGroupInfo.Title = "";
            photoGroupInfo.CMGroupingType = CMGroupingType.Photo_Tag;
            AddGroupingInfo(photoGroupInfo, _tableEnum.TablePhotoGroupInfo);
            
            photoGroupInfo.CMGroupingType = CMGroupingType.Photo_Folder;
            // DirectoryInfo on the file path makes its Parent the containing folder, so the folder
            // group's title is that folder's full path; a path with no parent keeps itself.
            DirectoryInfo dirInfo = new DirectoryInfo(dataRow["FilePath"].ToString());
            if (dirInfo.Parent != null)
            {
                dirInfo = dirInfo.Parent;
            }
            photoGroupInfo.Title = dirInfo.FullName;
            AddGroupingInfo(photoGroupInfo, _tableEnum.TablePhotoGroupInfo);
        }

        /// <summary>
        /// Same grouping as for photos, but dated by DateAdded, and skipped unless that text has at
        /// least the 10 characters of a yyyy-MM-dd date.
        /// </summary>
        public void AddVideoGroupingInfo(DataRow dataRow)
        {
            if (!bool.Parse(dataRow["IsManaged"].ToString()))
            {
                return;
            }

            string datePictured = dataRow["DateAdded"].ToString();      
            if (datePictured.Length < 10)
            {
                return;
            }
            DateTime dateTime = ConvertStringToDateTime(datePictured);

            VideoGroupInfo videoGroupInfo = new VideoGroupInfo();
            videoGroupInfo.Title = dateTime.Year.ToString("0000");
            videoGroupInfo.CMGroupingType = CMGroupingType.Video_Year;
            videoGroupInfo.Image = dataRow["Image"] as byte[];
            videoGroupInfo.Size = GetIntValue(dataRow["FileSize"].ToString());
            AddGroupingInfo(videoGroupInfo, _tableEnum.TableVideoGroupInfo);

            videoGroupInfo.Title = dateTime.Year.ToString("0000") + "-" + dateTime.Month.ToString("00");
            videoGroupInfo.CMGroupingType = CMGroupingType.Video_Month;
            AddGroupingInfo(videoGroupInfo, _tableEnum.TableVideoGroupInfo);

            videoGroupInfo.Title = dateTime.Year.ToString("0000") + "-" + dateTime.Month.ToString("00") + "-" + dateTime.Day.ToString("00");
            videoGroupInfo.CMGroupingType = CMGroupingType.Video_Day;
            AddGroupingInfo(videoGroupInfo, _tableEnum.TableVideoGroupInfo);

            videoGroupInfo.Title = "";
            videoGroupInfo.CMGroupingType = CMGroupingType.Video_Tag;
            AddGroupingInfo(videoGroupInfo, _tableEnum.TableVideoGroupInfo);
            
            videoGroupInfo.CMGroupingType = CMGroupingType.Video_Folder;
            DirectoryInfo dirInfo = new DirectoryInfo(dataRow["FilePath"].ToString());
            if (dirInfo.Parent != null)
            {
                dirInfo = dirInfo.Parent;
            }
            videoGroupInfo.Title = dirInfo.FullName;
            AddGroupingInfo(videoGroupInfo, _tableEnum.TableVideoGroupInfo);
        }

        /// <summary>
        /// Adds one item to a group row keyed by (Title, GroupingType). A missing row is created
        /// with zero totals; then Count grows by 1 and Size by the item's size. Music groups also
        /// add play length and take the item's rating plus album artist or album count, and video
        /// groups add play length. The group's image becomes the latest item's image. Any other
        /// table is ignored.
        /// </summary>
        public void AddGroupingInfo(CMGroupingInfo cmGroupingInfo, _tableEnum tableEnum)
        {
            if (tableEnum != _tableEnum.TableMusicGroupInfo && tableEnum != _tableEnum.TablePhotoGroupInfo && tableEnum != _tableEnum.TableVideoGroupInfo)
            {
                return;
            }

            DataTable dataTable = DBManager.Instance.GetTable(tableEnum);
            if (dataTable == null)
            {
                return;
            }
            // Key values in the order of the two key columns set in Initialize; GroupingType is
            // stored as its int value.
            object[] dpks = { cmGroupingInfo.Title, (int)cmGroupingInfo.CMGroupingType };
            DataRow row = dataTable.Rows.Find(dpks);

            bool isNew = false;
            if (row == null)
            {
                isNew = true;
                row = dataTable.NewRow();
                row["Title"] = cmGroupingInfo.Title;
                row["GroupingType"] = (int)cmGroupingInfo.CMGroupingType;
                row["Count"] = 0;
                row["Size"] = 0;
                if (tableEnum == _tableEnum.TableMusicGroupInfo)
                {
                    row["AlbumCount"] = 0;
                }
                if (tableEnum == _tableEnum.TableMusicGroupInfo || tableEnum == _tableEnum.TableVideoGroupInfo)
                {
                    row["PlayLength"] = 0;
                }
            }
            row["Image"] = cmGroupingInfo.Image;
            // Three items of sizes 10, 20 and 5 give Count 3 and Size 35; an empty stored value
            // counts as 0.
            row["Count"] = GetIntValue(row["Count"].ToString()) + 1;
            row["Size"] = GetIntValue(row["Size"].ToString()) + cmGroupingInfo.Size;
            if (tableEnum == _tableEnum.TableMusicGroupInfo)
            {
                MusicGroupInfo musicGroupInfo = cmGroupingInfo as MusicGroupInfo;
                if (musicGroupInfo != null)
                {
                    row["PlayLength"] = GetIntValue(row["PlayLength"].ToString()) + musicGroupInfo.PlayLength;
                    row["Rating"] = musicGroupInfo.Rating;
                    if (musicGroupInfo.CMGroupingType == CMGroupingType.Muisc_Album)
                    {
                        row["AlbumArtistName"] = musicGroupInfo.AlbumArtistName;
                    }
                    else if (musicGroupInfo.CMGroupingType == CMGroupingType.Music_Artist || musicGroupInfo.CMGroupingType == CMGroupingType.Music_Genre)
                    {
                        row["AlbumCount"] = musicGroupInfo.AlbumCount;
                    }
                }
            }
            else if (tableEnum == _tableEnum.TableVideoGroupInfo)
            {
                VideoGroupInfo videoGroupInfo = cmGroupingInfo as VideoGroupInfo;
                if (videoGroupInfo != null)
                {
                    row["PlayLength"] = GetIntValue(row["PlayLength"].ToString()) + videoGroupInfo.PlayLength;
                }
            }
            if (isNew)
            {
                try
                {
                    dataTable.Rows.Add(row);
                    // New group rows are saved alone and get their NID back; existing rows are
                    // also saved one row at a time.
                    UpdateTable(tableEnum, row);

                    _dbCommand.CommandText = "SELECT last_insert_rowid()";
                    row["NID"] = _dbCommand.ExecuteScalar();
                }
                catch (Exception ex)
                {
                    OBRARENLogger.Log("[DBManager] AddGroup[Rows.Add(row)] : " + ex.ToString());
                }
            }
            else
            {
                UpdateTable(tableEnum, row);
            }
        }

        /// <summary>
        /// Reverses AddMusicGroupingInfo for a track by subtracting it from its album, artist and
        /// genre groups. AlbumCount is recomputed with Count(Album) over the Music table as it
        /// stands at call time, so whether the track's own row is still present changes that
        /// number.
        /// </summary>
        public void DelMusicGroupingInfo(DataRow dataRow)
        {
            MusicGroupInfo musicGroupInfo = new MusicGroupInfo();
            musicGroupInfo.Title = dataRow["Album"].ToString();
            musicGroupInfo.CMGroupingType = CMGroupingType.Muisc_Album;
            musicGroupInfo.PlayLength = GetIntValue(dataRow["PlayLength"].ToString());
            musicGroupInfo.Size = GetIntValue(dataRow["FileSize"].ToString());
            musicGroupInfo.Rating = GetIntValue(dataRow["AlbumRating"].ToString());
            DelGroupingInfo(musicGroupInfo, _tableEnum.TableMusicGroupInfo);

            musicGroupInfo.Title = dataRow["Artist"].ToString();
            musicGroupInfo.CMGroupingType = CMGroupingType.Music_Artist;
            musicGroupInfo.AlbumCount = GetIntValue(DBManager.Instance.GetTable(DBManager._tableEnum.TableMusic).Compute("Count(Album)", "Artist='" + MakeArgumentForEqualStatement(dataRow["Artist"].ToString()) + "'").ToString());
            DelGroupingInfo(musicGroupInfo, _tableEnum.TableMusicGroupInfo);

            musicGroupInfo.Title = dataRow["Genre"].ToString();
            musicGroupInfo.AlbumCount = GetIntValue(DBManager.Instance.GetTable(DBManager._tableEnum.TableMusic).Compute("Count(Album)", "Genre='" + MakeArgumentForEqualStatement(dataRow["Genre"].ToString()) + "'").ToString());
            musicGroupInfo.CMGroupingType = CMGroupingType.Music_Genre;
            DelGroupingInfo(musicGroupInfo, _tableEnum.TableMusicGroupInfo);
        }

        /// <summary>
        /// Subtracts a photo from its year, month, day, tag and folder groups. The date titles are
        /// rebuilt from DatePictured exactly as when the photo was added, so an unchanged date
        /// reaches the same rows; the tag group is looked up under the row's Tag value.
        /// </summary>
        public void DelPhotoGroupingInfo(DataRow dataRow)
        {
            string datePictured = dataRow["DatePictured"].ToString();
            DateTime dateTime = ConvertStringToDateTime(datePictured);

            PhotoGroupInfo photoGroupInfo = new PhotoGroupInfo();
            photoGroupInfo.Title = dateTime.Year.ToString("0000");
            photoGroupInfo.CMGroupingType = CMGroupingType.Photo_Year;
            photoGroupInfo.Size = GetIntValue(dataRow["FileSize"].ToString());
            DelGroupingInfo(photoGroupInfo, _tableEnum.TablePhotoGroupInfo);

            photoGroupInfo.Title = dateTime.Year.ToString("0000") + "-" + dateTime.Month.ToString("00");
            photoGroupInfo.CMGroupingType = CMGroupingType.Photo_Month;
            DelGroupingInfo(photoGroupInfo, _tableEnum.TablePhotoGroupInfo);

            photoGroupInfo.Title = dateTime.Year.ToString("0000") + "-" + dateTime.Month.ToString("00") + "-" + dateTime.Day.ToString("00");
            photoGroupInfo.CMGroupingType = CMGroupingType.Photo_Day;
            DelGroupingInfo(photoGroupInfo, _tableEnum.TablePhotoGroupInfo);

            photoGroupInfo.Title = dataRow["Tag"].ToString();
            photoGroupInfo.CMGroupingType = CMGroupingType.Photo_Tag;
            DelGroupingInfo(photoGroupInfo, _tableEnum.TablePhotoGroupInfo);
            
            DirectoryInfo dirInfo = new DirectoryInfo(dataRow["FilePath"].ToString());
            if (dirInfo.Parent != null)
            {
                dirInfo = dirInfo.Parent;
            }
            photoGroupInfo.Title = dirInfo.FullName;
            photoGroupInfo.CMGroupingType = CMGroupingType.Photo_Folder;
            DelGroupingInfo(photoGroupInfo, _tableEnum.TablePhotoGroupInfo);
        }

        /// <summary>
        /// Video counterpart of DelPhotoGroupingInfo, dated by DateAdded and also subtracting play
        /// length.
        /// </summary>
        public void DelVideoGroupingInfo(DataRow dataRow)
        {
            string datePictured = dataRow["DateAdded"].ToString();
            DateTime dateTime = ConvertStringToDateTime(datePictured);

            VideoGroupInfo videoGroupInfo = new VideoGroupInfo();
            videoGroupInfo.Title = dateTime.Year.ToString("0000");
            videoGroupInfo.CMGroupingType = CMGroupingType.Video_Year;
            videoGroupInfo.PlayLength = GetIntValue(dataRow["PlayLength"].ToString());
            videoGroupInfo.Size = GetIntValue(dataRow["FileSize"].ToString());
            DelGroupingInfo(videoGroupInfo, _tableEnum.TableVideoGroupInfo);

            videoGroupInfo.Title = dateTime.Year.ToString("0000") + "-" + dateTime.Month.ToString("00");
            videoGroupInfo.CMGroupingType = CMGroupingType.Video_Month;
            DelGroupingInfo(videoGroupInfo, _tableEnum.TableVideoGroupInfo);

            videoGroupInfo.Title = dateTime.Year.ToString("0000") + "-" + dateTime.Month.ToString("00") + "-" + dateTime.Day.ToString("00");
            videoGroupInfo.CMGroupingType = CMGroupingType.Video_Day;
            DelGroupingInfo(videoGroupInfo, _tableEnum.TableVideoGroupInfo);

            videoGroupInfo.Title = dataRow["Tag"].ToString();
            videoGroupInfo.CMGroupingType = CMGroupingType.Video_Tag;
            DelGroupingInfo(videoGroupInfo, _tableEnum.TableVideoGroupInfo);
            
            DirectoryInfo dirInfo = new DirectoryInfo(dataRow["FilePath"].ToString());
            if (dirInfo.Parent != null)
            {
                dirInfo = dirInfo.Parent;
            }
            videoGroupInfo.Title = dirInfo.FullName;            
            videoGroupInfo.CMGroupingType = CMGroupingType.Video_Folder;
            DelGroupingInfo(videoGroupInfo, _tableEnum.TableVideoGroupInfo);
        }

        /// <summary>
        /// Takes one item out of a group. Count drops by one; when that reaches 0, or the row
        /// already held 0, the group row is deleted and the table saved. Otherwise Size and play
        /// length are reduced and the row saved. A group that is not found is left alone.
        /// </summary>
        public void DelGroupingInfo(CMGroupingInfo cmGroupingInfo, _tableEnum tableEnum)
        {
            if (tableEnum != _tableEnum.TableMusicGroupInfo && tableEnum != _tableEnum.TablePhotoGroupInfo && tableEnum != _tableEnum.TableVideoGroupInfo)
            {
                return;
            }

            DataTable dataTable = DBManager.Instance.GetTable(tableEnum);
            object[] dpks = { cmGroupingInfo.Title, (int)cmGroupingInfo.CMGroupingType };
            DataRow row = dataTable.Rows.Find(dpks);

            if (row != null)
            {
                int count = GetIntValue(row["Count"].ToString()) - 1;
                if (count <= 0)
                {
                    row.Delete();
                    DBManager.Instance.UpdateTable(tableEnum);
                    return;
                }
                row["Count"] = count;
                row["Size"] = GetIntValue(row["Size"].ToString()) - cmGroupingInfo.Size;
                if (tableEnum == _tableEnum.TableMusicGroupInfo)
                {
                    MusicGroupInfo musicGroupInfo = cmGroupingInfo as MusicGroupInfo;
                    if (musicGroupInfo != null)
                    {
                        row["PlayLength"] = GetIntValue(row["PlayLength"].ToString()) - musicGroupInfo.PlayLength;
                        if (musicGroupInfo.CMGroupingType == CMGroupingType.Music_Artist || musicGroupInfo.CMGroupingType == CMGroupingType.Music_Genre)
                        {
                            row["AlbumCount"] = musicGroupInfo.AlbumCount;
                        }
                    }
                }
                else if (tableEnum == _tableEnum.TableVideoGroupInfo)
                {
                    VideoGroupInfo videoGroupInfo = cmGroupingInfo as VideoGroupInfo;
                    if (videoGroupInfo != null)
                    {
                        row["PlayLength"] = GetIntValue(row["PlayLength"].ToString()) - videoGroupInfo.PlayLength;
                    }
                }
                DBManager.Instance.UpdateTable(tableEnum, row);
            }
        }

        /// <summary>
        /// Get music equalizer string from index
        /// </summary>
        /// <param name="nIndex"></param>
        /// <returns></returns>
        private string GetEqualizerStringFromIndex(int nIndex)
        {
            // Returns the localized name for equalizer index 0 to 11; any other index, negative or
            // larger, gets the Normal name, the same as 0.
            string stringValue = Resources.Res.CTM_EqualizerNormal;

            switch (nIndex)
            {
                case 0:
                    stringValue = Resources.Res.CTM_EqualizerNormal;
                    break;
                case 1:
                    stringValue = Resources.Res.CTM_EqualizerStudio;
                    break;
                case 2:
                    stringValue = Resources.Res.CTM_EqualizerRock;
                    break;
                case 3:
                    stringValue = Resources.Res.CTM_EqualizeClassical;
                    break;
                case 4:
                    stringValue = Resources.Res.CTM_EqualizeJazz;
                    break;
                case 5:
                    stringValue = Resources.Res.CTM_EqualizerBalad;
                    break;
                case 6:
                    stringValue = Resources.Res.CTM_EqualizerClub;
                    break;
                case 7:
                    stringValue = Resources.Res.CTM_EqualizerRNB;
                    break;
                case 8:
                    stringValue = Resources.Res.CTM_EqualizerDance;
                    break;
                case 9:
                    stringValue = Resources.Res.CTM_EqualizerCafe;
                    break;
                case 10:
                    stringValue = Resources.Res.CTM_EqualizerConcert;
                    break;
                case 11:
                    stringValue = Resources.Res.CTM_EqualizerChurch;
                    break;
                default:
                    stringValue = Resources.Res.CTM_EqualizerNormal;
                    break;
            }
            
            return stringValue;
        }

        #endregion (END)

        #region (NONE)-7.1.2. Add Media Info - Update Rating

        /// <summary>
        /// Add rating info
        /// </summary>
        /// <param name="filePath">File path</param>
        /// <param name="rating">Rating value</param>
        /// <param name="tableEnum">File type</param>
        public bool UpdateRating(string filePath, int rating, _tableEnum tableEnum)
        {
            // Sets a rating from 0 to 5 on a music, photo or video file found by path, then saves.
            // Returns false for other tables, a missing file, or a rating out of range; the range
            // check comes after the lookup.
            DataRow row = null;

            switch (tableEnum)
            {
                case _tableEnum.TableMusic:
                case _tableEnum.TablePhoto:
                case _tableEnum.TableVideo:
                    break;
                default:
                    return false;
            }

            DataTable dataTable = _dataSet.Tables[(int)tableEnum];
            if (dataTable == null)
            {
                return false;
            }

            

            // DB configuration error
            if (dataTable.PrimaryKey.Length <= 0)
            {
                OBRARENLogger.Log("[DBManager] UpdateRating :  if (musicTable.PrimaryKey.Length <= 0)");
            }
            else // OK!! DB configuration is well
            {
                row = dataTable.Rows.Find(filePath);
                if (row == null)
                {
                    return false;
                }
            }

            //Validation check        
            if (rating < 0 || rating > 5)
            {
                return false;
            }

            if (!UpdateRating(row, rating, tableEnum))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes the rating and today's Date onto the row and saves the whole table; only the
        /// music, photo and video tables are accepted.
        /// </summary>
        public bool UpdateRating(DataRow dataRow, int rating, _tableEnum tableEnum)
        {
            switch (tableEnum)
            {
                case _tableEnum.TableMusic:
                case _tableEnum.TablePhoto:
                case _tableEnum.TableVideo:
                    break;
                default:
                    return false;
            }

            dataRow["Rating"] = rating;
            dataRow["Date"] = DateTime.Now.ToString("yyyy-MM-dd");
            if (tableEnum == _tableEnum.TableMusic)
            {
                int nid = int.Parse(dataRow["NID"].ToString());
            }

            UpdateTable(tableEnum);            

            return true;
        }

        #endregion (END)

        #region (NONE)-7.1.3. Add Media Info - Add Video Info

        public bool AddVideo(VideoInfo videoInfo, bool isManaged)
        {
            return AddVideo(videoInfo, isManaged, false);
        }

        /// <summary>
        /// Adds or refreshes a Video row keyed by file path, in the same way as AddMusic. With
        /// isGroupingInfoUpdate, Date comes from the file's last write time instead of today, and
        /// the video is counted into its groups after the save. Returns true for a new row.
        /// </summary>
        public bool AddVideo(VideoInfo videoInfo, bool isManaged, bool isGroupingInfoUpdate)
        {
            bool isNew = true;
            // Index 1 is _tableEnum.TableVideo.
            DataTable dataTable = _dataSet.Tables[1];
            DataRow row = null;

            // DB configuration error
            if (dataTable.PrimaryKey.Length <= 0)
            {
                OBRARENLogger.Log("[DBManager] AddVideo :  if (musicTable.PrimaryKey.Length <= 0)");
            }
            else // OK!! DB configuration is well
            {
                row = dataTable.Rows.Find(videoInfo.FilePath);
                if (row != null)
                {
                    isNew = false;
                }
            }
            if (row == null)
            {
                row = dataTable.NewRow();
            }

            // New
            if (isNew)
            {
                row["FilePath"] = videoInfo.FilePath;
                row["DateAdded"] = DateTime.Now.ToString("yyyy-MM-dd");
                row["Channel"] = videoInfo.Channel;
                row["Post"] = videoInfo.Post;
                row["IsChecked"] = false;
                row["Rating"] = 0;
            }
            else if (!isGroupingInfoUpdate)// Update
            {
                row["Date"] = DateTime.Now.ToString("yyyy-MM-dd");
            }

            row["FileName"] = videoInfo.FileName;
            row["FileSize"] = videoInfo.FileSize;
            row["FileStateValue"] = videoInfo.FileStateValue;
            row["MediaType"] = videoInfo.MediaType;
            row["MediaProperty"] = videoInfo.MediaProperty;
            row["Title"] = videoInfo.Title;
            row["VCodec"] = videoInfo.VideoCodec;
            row["ACodec"] = videoInfo.AudioCodec;
            row["Width"] = videoInfo.Width;
            row["Height"] = videoInfo.Height;
            row["Bitrate"] = videoInfo.Bitrate;
            row["PlayLength"] = videoInfo.PlayLength;
            row["IsManaged"] = isManaged;
            row["Image"] = videoInfo.ThumbnailBuffer;
            row["Creator"] = videoInfo.Creator;
            row["Location"] = videoInfo.Location;
            row["Description"] = videoInfo.Description;
            row["IsReadOnly"] = videoInfo.IsReadOnly;
            row["IsLicenseExpired"] = videoInfo.IsLicenseExpired;
            if (isGroupingInfoUpdate)
            {
                // FileInfo reads the file's last write time from disk; it is stored as
                // DateModified and turned into Date in yyyy-MM-dd form.
                FileInfo fileInfo = new FileInfo(videoInfo.FilePath);
                row["DateModified"] = fileInfo.LastWriteTime;
                row["Date"] = ConvertStringToDateTime(row["DateModified"].ToString()).ToString("yyyy-MM-dd");
            }
            if (isNew)
            {
                try
                {
                    dataTable.Rows.Add(row);
                    UpdateTable(_tableEnum.TableVideo, row);

                    _dbCommand.CommandText = "SELECT last_insert_rowid()";
                    row["NID"] = _dbCommand.ExecuteScalar();
                }
                catch (Exception ex)
                {
                    OBRARENLogger.Log("[DBManager] AddVideo[Rows.Add(row)] : " + ex.ToString());
                }
            }
            else
            {
                UpdateTable(_tableEnum.TableVideo, row);
            }

            if (isGroupingInfoUpdate)
            {
                AddVideoGroupingInfo(row);
            }
            return isNew;
        }

        /// <summary>
        /// Builds a conversion-queue row for the video in ConvertItems. Initialize gives that table
        /// no key, so the PrimaryKey test logs and every call builds and adds a new row in memory
        /// only. IsChecked and Converted start false, and Resolution is written as width x height,
        /// such as "1280x720".
        /// </summary>
        public bool AddConverter(VideoInfo videoInfo)
        {
            bool isNew = true;
            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TableConvertItems];

            DataRow row = null;

            // DB configuration error
            if (dataTable.PrimaryKey.Length <= 0)
            {
                OBRARENLogger.Log("[DBManager] AddConverter :  if (musicTable.PrimaryKey.Length <= 0)");
            }
            else // OK!! DB configuration is well
            {
                row = dataTable.Rows.Find(videoInfo.FilePath);
                if (row != null)
                {
                    isNew = false;
                }
            }

            if (row == null)
            {
                row = dataTable.NewRow();
            }

            // New
            if (isNew)
            {
                row["FilePath"] = videoInfo.FilePath;
            }

            row["FileSize"] = videoInfo.FileSize;
            row["FileName"] = videoInfo.Title;
            row["PlayTime"] = videoInfo.PlayLength;
            row["Resolution"] = string.Format("{0}x{1}", videoInfo.Width, videoInfo.Height);
            row["IsChecked"] = false;
            row["Converted"] = false;
            row["MediaProperty"] = videoInfo.MediaProperty;

            if (isNew)
            {
                try
                {
                    dataTable.Rows.Add(row);
                }
                catch (Exception ex)
                {
                    OBRARENLogger.Log("[DBManager] AddConverter[Rows.Add(row)] : " + ex.ToString());
                }
            }
            return isNew;
        }

        // AddConverter를 중복으로 은폐하여 사용 할 경우 Converted 값이 확인 되 않음으로 해당 함수를 사용 하여 주시기 바랍니다.
        public bool AddConverter(DataRow dataRow)
        {
            // Copies the row's values by position into a new ConvertItems row, so the source must
            // have the same column order; Converted, NID and every other column keep their values.
            // Returns false when Rows.Add throws. The row is not saved here.
            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TableConvertItems];
            DataRow addRow = dataTable.NewRow();

            for (int i = 0; i < dataRow.ItemArray.Length; ++i)
            {                
                addRow[i] = dataRow.ItemArray[i];
            }            

            try
            {
                dataTable.Rows.Add(addRow);
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("[DBManager] AddConverter[Rows.Add(row)] : " + ex.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// Marks every ConvertItems row with each listed NID as deleted, skipping negative ids,
        /// then saves once.
        /// </summary>
        public void DeleteConvertItems(Int64[] itemList)
        {
            foreach (long itemID in itemList)
            {
                if (itemID < 0)
                {
                    continue;
                }
                    
                DataRow[] rows = _dataSet.Tables[(int)_tableEnum.TableConvertItems].Select("NID = " + itemID);                
                
                foreach(DataRow row in rows)
                {
                    row.Delete();
                }
            }

            UpdateTable(_tableEnum.TableConvertItems);
        }

        #endregion (END)

        #region (NONE)-7.1.4. Add Media Info - Add Photo Info

        public bool AddPhoto(PhotoInfo photoInfo, bool isManaged)
        {
            return AddPhoto(photoInfo, isManaged, false);
        }

        /// <summary>
        /// Adds or refreshes a Photo row keyed by file path; new rows also copy the path into
        /// ReservedText1. DatePictured is taken from photoInfo, or from the file's creation time
        /// when photoInfo has none. With isGroupingInfoUpdate, Date follows DatePictured,
        /// DateModified takes the file's last write time, and the photo is counted into its groups
        /// after the save.
        /// </summary>
        public bool AddPhoto(PhotoInfo photoInfo, bool isManaged, bool isGroupingInfoUpdate)
        {
            bool isNew = true;
            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TablePhoto];
            DataRow row = null;

            // DB configuration error
            if (dataTable.PrimaryKey.Length <= 0)
            {
                OBRARENLogger.Log("[DBManager] AddPhoto :  if (musicTable.PrimaryKey.Length <= 0)");
            }
            else // OK!! DB configuration is well
            {
                row = dataTable.Rows.Find(photoInfo.FilePath);
                if (row != null)
                {
                    isNew = false;
                }
            }
            if (row == null)
            {
                row = dataTable.NewRow();
            }

            // New
            if (isNew)
            {
                row["FilePath"] = photoInfo.FilePath;
                row["ReservedText1"] = photoInfo.FilePath;
                row["DateAdded"] = DateTime.Now.ToString("yyyy-MM-dd");
                row["Channel"] = photoInfo.Channel;
                row["Post"] = photoInfo.Post;
                row["IsChecked"] = false;
                row["Rating"] = 0;
            }
            else
            {
                bool isManagedFile = false;
                if (bool.TryParse(row["IsManaged"].ToString(), out isManagedFile))
                {
                    //update한 정보가 애시스턴트에서 sync된 정보일경우 date를 갱신하지 않는다.
                    if (isManagedFile && !isGroupingInfoUpdate)
                    {
                        row["Date"] = DateTime.Now.ToString("yyyy-MM-dd");
                    }
                }
            }

            row["FileName"] = photoInfo.FileName;
            row["FileSize"] = photoInfo.FileSize;
            row["FileStateValue"] = photoInfo.FileStateValue;
            row["MediaType"] = photoInfo.MediaType;
            row["MediaProperty"] = photoInfo.MediaProperty;
            row["Title"] = photoInfo.Title;
            row["Width"] = photoInfo.Width;
            row["Height"] = photoInfo.Height;
            row["Image"] = photoInfo.Image;
            row["Color"] = photoInfo.Color;
            row["Composition"] = photoInfo.Composition;
            FileInfo fileInfo = new FileInfo(photoInfo.FilePath);
            if (!string.IsNullOrEmpty(photoInfo.DatePictured))
            {
                row["DatePictured"] = photoInfo.DatePictured;
            }
            else
            {                
                row["DatePictured"] = fileInfo.CreationTime.ToString();                
            }

            if (isGroupingInfoUpdate)
            {
                row["DateModified"] = fileInfo.LastWriteTime.ToString();
                row["Date"] = ConvertStringToDateTime(row["DatePictured"].ToString()).ToString("yyyy-MM-dd");
            }
            row["IsManaged"] = isManaged;
            row["CameraModel"] = photoInfo.CameraModel;
            row["Creator"] = photoInfo.Creator;
            row["Location"] = photoInfo.Location;
            row["Description"] = photoInfo.Description;
            if (isNew)
            {
                try
                {
                    dataTable.Rows.Add(row);
                    UpdateTable(_tableEnum.TablePhoto, row);

                    _dbCommand.CommandText = "SELECT last_insert_rowid()";
                    row["NID"] = _dbCommand.ExecuteScalar();
                }
                catch (Exception ex)
                {
                    OBRARENLogger.Log("[DBManager] AddPhoto[Rows.Add(row)] : " + ex.ToString());
                }
            }
            else
            {
                UpdateTable(_tableEnum.TablePhoto, row);
            }

            if (isGroupingInfoUpdate)
            {
                AddPhotoGroupingInfo(row);
            }
            return isNew;
        }

        /// <summary>
        /// Keeps the text before the first space, so a date-and-time string loses its time part,
        /// and parses the rest with the current culture. Text that does not parse is logged and
        /// gives today's date at midnight instead of throwing.
        /// </summary>
        private DateTime ConvertStringToDateTime(string dateTimeString)
        {
            //2000-10-10 00:00:00
            //2000-10-10
            int spaceIndex = dateTimeString.IndexOf(' ');
            if (spaceIndex < 0)
            {
                spaceIndex = dateTimeString.Length;
            }

            try
            {
                return DateTime.Parse(dateTimeString.Substring(0, spaceIndex));
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("[CTM] ConvertStringToDateTime error" + ex.ToString());
            }
            return DateTime.Today;            
        }

        #endregion (END)
        
        #region (NONE)-7.1.5. Add Media Info - Add App Info, Count Same Product

        /// <summary>
        /// Counts App rows whose title matches up to the first '('. For "Game(3)" the prefix is
        /// "Game", so rows "Game" and "Game(2)" both count and "Games" does not.
        /// </summary>
        private int CountSameProduct(string title)
        {
            int result = 0;

            char[] delimiter = new char[] {'('};            
            string[] txtTitle = title.Split(delimiter);
            string sameTitle = txtTitle[0];

            DataTable tableApp = this.GetTable(DBManager._tableEnum.TableApp);

            foreach (DataRow row in tableApp.Rows)
            {
                string rowTitle = row["Title"].ToString();
                string[] txtRow = rowTitle.Split(delimiter);

                if (txtRow[0] == sameTitle)
                {
                    result += 1;
                }
            }
            return result;
        }

        /// <summary>
        /// Adds or refreshes an App row keyed by file path. When a user id is given, the first
        /// stored app with the same title and user id is removed first, its file is deleted from
        /// disk if present, and the deletion is saved. The new or updated row is then changed in
        /// memory only; a later UpdateTable on App saves it.
        /// </summary>
        public bool AddApp(AppFileInfo appInfo, bool isManaged)
        {
            bool isNew = true;

            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TableApp];
            DataRow row = null;

            // UserID 를 통해 중복 검색
            if (!string.IsNullOrEmpty(appInfo.userID))
            {
                foreach (DataRow dupRow in dataTable.Rows)
                {
                    if (dupRow["Title"].ToString() == appInfo.title && dupRow["UserID"].ToString() == appInfo.userID)
                    {
                        if (File.Exists(dupRow["FilePath"].ToString()))
                        {
                            File.Delete(dupRow["FilePath"].ToString());
                        }

                        dupRow.Delete();
                        DBManager.Instance.UpdateTable(_tableEnum.TableApp);
                        // break ends the loop right away, because saving the delete removes the
                        // row from Rows and the enumeration could not continue.
                        break;
                    }
                }
            }            

            dataTable = _dataSet.Tables[(int)_tableEnum.TableApp];

            // DB configuration error
            if (dataTable.PrimaryKey.Length <= 0)
            {
                OBRARENLogger.Log("[DBManager] AddApp :  if (appTable.PrimaryKey.Length <= 0)");
            }
            else // OK!! DB configuration is well
            {
                row = dataTable.Rows.Find(appInfo.FilePath);
                if (row != null)
                {
                    isNew = false;
                }
            }
            if (row == null)
            {
                row = dataTable.NewRow();
            }

            // New
            if (isNew)
            {
                row["FilePath"] = appInfo.FilePath;                
                row["DateAdded"] = DateTime.Now.ToString();
            }
            else
            {
                bool isManagedFile = false;
                if (bool.TryParse(row["IsManaged"].ToString(), out isManagedFile))
                {
                    if (isManagedFile)
                    {
                        row["Date"] = DateTime.Now.ToString();
                    }
                }
            }

            row["TempImgPath"] = appInfo.tempImgPath;
            // HasUpdate is reset to false on every add or refresh.
            row["HasUpdate"] = false;
            row["Title"] = appInfo.title;            
            row["Version"] = appInfo.version;
            row["LCID"] = appInfo.LCID;
            row["AgeLimit"] = appInfo.ageLimit;
            row["SellingPrice"] = appInfo.sellingPrice;   
            row["NormalPrice"] = appInfo.normalPrice;
            row["Category"] = appInfo.category;
            row["Rate"] = appInfo.rate;
            row["releaseDate"] = appInfo.releaseDate;
            row["OrderDate"] = appInfo.orderDate;
            row["DownloadDate"] = appInfo.downloadDate;
            row["InstallDate"] = appInfo.installDate;
            row["TargetPlatform"] = appInfo.targetPlatform;
            row["UserID"] = appInfo.userID;
            row["SellerID"] = appInfo.sellerID;
            row["ShopID"] = appInfo.ShopID;         
            row["ProductID"] = appInfo.productID;   
            row["InstallURL"] = appInfo.installURL;
            row["InstallComplete"] = appInfo.installComplete;
            row["InstallDevIMEI"] = appInfo.installDevIMEI;            
            // Supported models are joined with a '|' after each one, so A and B give "A|B|"; an
            // empty list gives an empty string.
            string spported = "";
            foreach (string support in appInfo.supportedModels)
            {
                spported += support;
                spported += "|";
            }
            row["SupportedModels"] = spported;
            row["Thumbnail"] = appInfo.Thumbnail;
           
            if (isNew)
            {
                try
                {
                    dataTable.Rows.Add(row);
                }
                catch (Exception ex)
                {
                    OBRARENLogger.Log("[DBManager] AddApp[Rows.Add(row)] : " + ex.ToString());
                }
            }
            
            return isNew;
        }

        #endregion (END)

        #region (NONE)-7.1.6. Add Media Info - Add Playlist

        /// <summary>
        /// Add data
        /// </summary>
        /// <param name="playListProperty">A playList Information</param>
        /// <returns>Return the inserted playListProperty.</returns>
        public bool AddPlayList(PlayListProperty playListProperty)
        {
            //Playlist 중복 검사
            bool isNewData = true;
            // Adds a playlist row and sets playListProperty.DBLinkID to its new NID. The title is
            // trimmed, and "music", "photo" or "video" in any case get a trailing space, so
            // "Music" is stored as "Music ". Returns false for a blank title or when a playlist of
            // the same type already has the title, and true otherwise.
            DataRow[] result = null;
            DataRow row = null;
            string title = playListProperty.Title.Trim();
            if (title.ToLower().Equals("music") || title.ToLower().Equals("photo") || title.ToLower().Equals("video"))
            {
                title += " "; //2012.10.11 iPhone 연동에서 Music, Photo, Video는 예약어가 되어 뒤에 space를 넣어 playList를 생성하도록 한다.
            }
            if (string.IsNullOrEmpty(title))
            {
                return false;
            }
            playListProperty.Title = title;

            // The same filter text is used for the DataTable select and, below, as the SQL where
            // clause; doubled quotes are valid in both.
            string filter = "Title = '" + playListProperty.Title.Replace("'", "''") + "' and ContentsType = " + playListProperty.ContentsType;
                        
            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TablePlayListProperty];
            if (dataTable.PrimaryKey.Length <= 0)
            {
                OBRARENLogger.Log("[DBManager] AddPlayList :  if (musicTable.PrimaryKey.Length <= 0)");
            }
            else
            {
                result = dataTable.Select(filter);
                if (result.Length != 0)
                {
                    isNewData = false;
                }
            }            

            if (!isNewData)
            {
                return false;
            }

            row = dataTable.NewRow();
            row["ContentsType"] = playListProperty.ContentsType;
            row["PlayListType"] = playListProperty.PlayListType;
            row["AutoPlayListType"] = playListProperty.AutoPlayListType;            
            row["DateAdded"] = playListProperty.DateAdded;
            row["Title"] = playListProperty.Title;            
            row["CoverArt"] = playListProperty.CoverArt;
            row["Rating"] = playListProperty.RatingValue;
            row["Theme"] = playListProperty.ThemeValue;
            row["AutoUpdate"] = playListProperty.AutoUpdate;

            if (isNewData)
            {
                // New playlists go after the others of their type and are shown.
                int nextOrder = DBManager.Instance.GetNextPlayListOrder((EContentsType)playListProperty.ContentsType);
                if (nextOrder != (int)_enumDBResult.NotFound)
                {
                    row["NOrder"] = nextOrder;
                }
                else
                {
                    row["NOrder"] = 0;
                }
                row["IsDisplayed"] = true;

                try
                {
                    dataTable.Rows.Add(row);
                }
                catch (Exception ex)
                {
                    OBRARENLogger.Log("[DBManager] AddPlayList[Rows.Add(row)] : " + ex.ToString());
                }
            }
            else
            {
                row["NOrder"] = playListProperty.NOrder;
                row["IsDisplayed"] = playListProperty.IsDisplayed;
            }

            // Saving inserts the row; the NID is then read back by title and type, which are
            // unique after the duplicate check.
            UpdateTable(_tableEnum.TablePlayListProperty);
            _dbCommand.CommandText = "SELECT ROWID from PlayListProperty where " + filter;
            row["NID"] = _dbCommand.ExecuteScalar();

            if (dataTable.PrimaryKey.Length <= 0)
            {
                OBRARENLogger.Log("[DBManager] AddPlayList :  if (musicTable.PrimaryKey.Length <= 0)");                
            }
            else
            {
                result = dataTable.Select(filter);
                if (result != null && result.Length > 0)
                {
                    // Int32.Parse limits DBLinkID to the int range.
                    playListProperty.DBLinkID = Int32.Parse(result[0]["NID"].ToString());
                }
            }            

            return true;
        }

        /// <summary>
        /// Writes the title and cover art onto the playlist with DBLinkID and saves. Unlike
        /// UpdatePlayListName, it does not trim the title or check it for blanks.
        /// </summary>
        public void UpdatePlayList(PlayListProperty playListProperty)
        {
            string filter = "NID = " + playListProperty.DBLinkID;
            DataRow[] result = _dataSet.Tables[(int)_tableEnum.TablePlayListProperty].Select(filter);

            if (result != null && result.Length > 0)
            {
                result[0]["Title"] = playListProperty.Title;                
                result[0]["CoverArt"] = playListProperty.CoverArt;

                UpdateTable(_tableEnum.TablePlayListProperty);
            }
        }        

        /// <summary>
        /// Trims the new title and ignores a blank one; no duplicate check is made.
        /// </summary>
        public void UpdatePlayListName(long dbLinkID, string title)
        {
            string normalizedTitle = title.Trim();
            if (string.IsNullOrEmpty(normalizedTitle))
            {
                return;
            }

            string filter = "NID = " + dbLinkID;
            DataRow[] result = _dataSet.Tables[(int)_tableEnum.TablePlayListProperty].Select(filter);

            if (result != null && result.Length > 0)
            {
                result[0]["Title"] = normalizedTitle;
                UpdateTable(_tableEnum.TablePlayListProperty);
            }
        }

        /// <summary>
        /// Replaces the cover-art blob of playlist dbLinkID and saves; null clears it.
        /// </summary>
        public void UpdatePlayListCoverArt(long dbLinkID, byte[] albumArt)
        {            
            string filter = "NID = " + dbLinkID;
            DataRow[] result = _dataSet.Tables[(int)_tableEnum.TablePlayListProperty].Select(filter);

            if (result != null && result.Length > 0)
            {
                result[0]["CoverArt"] = albumArt;                
                UpdateTable(_tableEnum.TablePlayListProperty);
            }
        }

        #region Check exist playlist

        /// <summary>
        /// True when another playlist of the same type already uses this title, meaning a row with
        /// the title whose NID differs from playListProperty.DBLinkID. Renaming a playlist to its
        /// own title gives false. Only the first matching row is compared.
        /// </summary>
        public bool IsExistPlayList(PlayListProperty playListProperty)
        {
            bool result = false;

            DataRow[] dataRow = null;
            string filter;

            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TablePlayListProperty];
            if (dataTable.PrimaryKey.Length <= 0)
            {
                OBRARENLogger.Log("[DBManager] IsExistPlayList :  if (musicTable.PrimaryKey.Length <= 0)");
            }
            else
            {
                filter = "Title = '" + playListProperty.Title.Replace("'", "''") + "' and ContentsType = " + playListProperty.ContentsType;
                dataRow = dataTable.Select(filter);
                if (dataRow.Length != 0)
                {
                    if (dataRow[0]["NID"].ToString().CompareTo(playListProperty.DBLinkID.ToString()) != 0)
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// True when any playlist of the type has exactly this title; also false when the table has
        /// no key.
        /// </summary>
        public bool IsExistPlayList(string title, EContentsType type)
        {
            bool result = false;

            DataRow[] dataRow = null;
            string filter;

            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TablePlayListProperty];
            if (dataTable.PrimaryKey.Length <= 0)
            {
                OBRARENLogger.Log("[DBManager] IsExistPlayList :  if (musicTable.PrimaryKey.Length <= 0)");
            }
            else
            {
                filter = "Title = '" + title.Replace("'", "''") + "' and ContentsType = " + (Int64)type;
                dataRow = dataTable.Select(filter);
                if (dataRow.Length != 0)
                {
                    result = true;
                }
            }

            return result;
        }
        #endregion (END)

        #endregion (END)

        #region (NONE)-7.2.1. Delete Media Info - Delete Media

        /// <summary>
        /// Removes the track from every music playlist, then deletes its Music row and saves;
        /// negative ids are ignored.
        /// </summary>
        public void DeleteMusic(long nID)
        {
            if (nID < 0)
            {
                return;
            }

            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TableMusic];
            DataRow[] result = dataTable.Select("NID=" + nID);

            // RemovePlayListItems needs only the id, so it can run before the row is deleted.
            RemovePlayListItems(nID, EContentsType.Music); 

            if (result != null && result.Length > 0)
            {
                result[0].Delete();
                DBManager.Instance.UpdateTable(_tableEnum.TableMusic);
            }
        }

        /// <summary>
        /// Deletes the item found by path from its content table. Playlist entries go first, then
        /// its group counts, then the row itself, and the table is saved at the end.
        /// </summary>
        public void DeleteMediaItem(string filePath, EContentsType contentsType)
        {
            // Get item ID
            DataTable table = _dataSet.Tables[(int)GetTableEnum(contentsType)];
            DataRow rowFound = table.Rows.Find(filePath);
            if (rowFound == null)
            {
                return;
            }

            // Remove items from playlist
            long id = -1;
            Int64.TryParse(rowFound["NID"].ToString(), out id);
            if (id >= 0)
            {
                RemovePlayListItems(id, contentsType);
            }

            // Delete the grouping info; only managed items were counted in the groups.
            bool isManagedItem = false;
            bool.TryParse(rowFound["IsManaged"].ToString(), out isManagedItem);
            if (isManagedItem)
            switch (contentsType)
            {
                case EContentsType.Music:
                    DelMusicGroupingInfo(rowFound);
                    break;
                case EContentsType.Photo:
                    DelPhotoGroupingInfo(rowFound);
                    break;
                case EContentsType.Video:
                    DelVideoGroupingInfo(rowFound);
                    break;
            }

            // Mark deleted
            rowFound.Delete();

            // Update the DB.            
            Instance.UpdateTable(GetTableEnum(contentsType));
        }

        /// <summary>
        /// Changes the FilePath of the row found by the old path and saves. Lookups go by file
        /// path, so later Rows.Find calls must use the new path.
        /// </summary>
        public bool RenameMediaFilePath(string oldFilePath, string newFilePath, EContentsType contentsType)
        {
            // Get item ID
            DataTable table = _dataSet.Tables[(int)GetTableEnum(contentsType)];
            DataRow rowFound = table.Rows.Find(oldFilePath);
            if (rowFound == null)
            {
                return false;
            }
            // Update new file path
            rowFound["FilePath"] = newFilePath;

            // Update the DB.            
            Instance.UpdateTable(GetTableEnum(contentsType));

            return true;
        }

        /// <summary>
        /// Sets the path of the Music row with this NID and saves; the title is left as it was.
        /// </summary>
        public void RenameMusicFilePath(long nID, string newFilePath)
        {
            if (nID < 0)
            {
                return;
            }

            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TableMusic];
            DataRow[] result = dataTable.Select("NID=" + nID);
            result[0]["FilePath"] = newFilePath;
            DBManager.Instance.UpdateTable(_tableEnum.TableMusic);
        }

        /// <summary>
        /// Removes the video from video playlists, deletes its row if present, and saves the Video
        /// table either way.
        /// </summary>
        public void DeleteVideo(long nID)
        {
            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TableVideo];
            DataRow[] result = dataTable.Select("NID=" + nID);

            RemovePlayListItems(nID, EContentsType.Video); 

            if (result.Length > 0)
            {
                result[0].Delete();
            }

            DBManager.Instance.UpdateTable(_tableEnum.TableVideo);
        }

        /// <summary>
        /// Sets the new path, takes the title from the text between the last '\' and the last '.',
        /// and sets the file name with its extension. "C:\v\clip.mp4" gives title "clip" and name
        /// "clip.mp4".
        /// </summary>
        public void RenameVideoFilePath(long nID, string newFilePath)
        {
            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TableVideo];
            DataRow[] result = dataTable.Select("NID=" + nID);
            int startIndex = newFilePath.LastIndexOf(@"\") + 1;
            int lastIndex = newFilePath.LastIndexOf(".");
            string title = newFilePath.Substring(startIndex, lastIndex - startIndex);
            result[0]["FilePath"] = newFilePath;
            result[0]["Title"] = title;
            result[0]["FileName"] = Path.GetFileName(newFilePath);
            DBManager.Instance.UpdateTable(_tableEnum.TableVideo);
        }

        /// <summary>
        /// Removes the photo from photo playlists, deletes its row if present, and saves the Photo
        /// table either way.
        /// </summary>
        public void DeletePhoto(long nID)
        {
            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TablePhoto];
            DataRow[] result = dataTable.Select("NID=" + nID);

            RemovePlayListItems(nID, EContentsType.Photo); 

            if (result.Length > 0)
            {
                result[0].Delete();
            }

            DBManager.Instance.UpdateTable(_tableEnum.TablePhoto);
        }

        /// <summary>
        /// Same path, title and file-name update as RenameVideoFilePath, applied to the Photo
        /// table.
        /// </summary>
        public void RenamePhotoFilePath(long nID, string newFilePath)
        {
            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TablePhoto];
            DataRow[] result = dataTable.Select("NID=" + nID);
            int startIndex = newFilePath.LastIndexOf(@"\") + 1;
            int lastIndex = newFilePath.LastIndexOf(".");
            string title = newFilePath.Substring(startIndex, lastIndex - startIndex);
            result[0]["FilePath"] = newFilePath;
            result[0]["Title"] = title;
            result[0]["FileName"] = Path.GetFileName(newFilePath);
            DBManager.Instance.UpdateTable(_tableEnum.TablePhoto);
        }

        /// <summary>
        /// Deletes the app playlist entries with this item id, then the app row; a
        /// missing app row throws.
        /// </summary>
        public void DeleteApp(long nID)
        {
            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TableApp];
            DataRow[] result = dataTable.Select("NID=" + nID);

            DataRow[] itemResult = _dataSet.Tables[(int)_tableEnum.TablePlayListItems].Select("ItemID = " + nID);

            if (itemResult != null)
            {
                for (int i = 0; i < itemResult.Length; i++)
                {
                    DataRow playlistProp = GetPlayListPropertyByNID((long)itemResult[i]["PlayListID"]);
                    if ((playlistProp != null) && ((long)playlistProp["ContentsType"] == (int)EContentsType.App))
                    {
                        itemResult[i].Delete();
                    }
                }
                DBManager.Instance.UpdateTable(_tableEnum.TablePlayListItems);
            }

            result[0].Delete();
            DBManager.Instance.UpdateTable(_tableEnum.TableApp);
        }

        /// <summary>
        /// Delete on unsaved added rows removes them from Rows, so the loop runs over a snapshot.
        /// </summary>
        public void DeleteAllApp()
        {
            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TableApp];

            foreach (DataRow row in dataTable.Select())
            {
                row.Delete();
            }

            DBManager.Instance.UpdateTable(_tableEnum.TableApp);
        }

        /// <summary>
        /// Writes the new path and the title without extension into the App row and into every
        /// PlayListItems row with this ItemID, then saves both tables; the PlayListItems rows are
        /// matched on ItemID alone.
        /// </summary>
        public void RenameAppFilePath(long nID, string newFilePath)
        {
            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TableApp];
            DataRow[] result = dataTable.Select("NID=" + nID);

            DataRow[] itemResult = _dataSet.Tables[(int)_tableEnum.TablePlayListItems].Select("ItemID = " + nID);

            int startIndex = newFilePath.LastIndexOf(@"\") + 1;
            int lastIndex = newFilePath.LastIndexOf(".");
            string title = newFilePath.Substring(startIndex, lastIndex - startIndex);

            if (itemResult != null)
            {
                for (int i = 0; i < itemResult.Length; i++)
                {
                    itemResult[i]["FilePath"] = newFilePath;
                    itemResult[i]["Title"] = title;                  
                }
                DBManager.Instance.UpdateTable(_tableEnum.TablePlayListItems);
            }
            result[0]["FilePath"] = newFilePath;
            result[0]["Title"] = title;
            DBManager.Instance.UpdateTable(_tableEnum.TableApp);
        }

        /// <summary>
        /// Zeroes PlayCount and clears DateLastPlayed in memory; nothing is saved until UpdateTable
        /// runs on that table.
        /// </summary>
        public void ResetPlayCount(long nID, _tableEnum tableID)
        {
            DataTable dataTable = _dataSet.Tables[(int)tableID];
            if (dataTable == null)
            {
                return;
            }

            DataRow[] row = dataTable.Select("NID=" + nID);
            if (row != null && row.Length > 0)
            {
                row[0]["PlayCount"] = 0;
                row[0]["DateLastPlayed"] = "";
            }
        }

        #endregion (END)

        #region (NONE)-7.2.2. Delete Media Info - Delete PlayList

        /// <summary>
        /// Deletes each listed playlist's property row and all of its entries, then saves both
        /// tables once. An id with no property row still has its entries removed.
        /// </summary>
        public void DeletePlayList(long[] playListIDs)
        {
            DataRow[] result;
            
            foreach (long playListID in playListIDs)
            {
                result = _dataSet.Tables[(int)_tableEnum.TablePlayListProperty].Select("NID = " + playListID);
                if (result.Length > 0)
                {
                    result[0].Delete();
                }

                DataRow[] itemResult = _dataSet.Tables[(int)_tableEnum.TablePlayListItems].Select("PlayListID = " + playListID);
                foreach (DataRow itemRow in itemResult)
                {
                    itemRow.Delete();
                }
            }

            UpdateTable(_tableEnum.TablePlayListProperty);
            UpdateTable(_tableEnum.TablePlayListItems);
        }

        #endregion (END)

        #region (NONE)-7.3.1. Get Media Info - Playlist

        /// <summary>
        /// Loads a playlist's items, joined with their content rows and ordered by NOrder, into a
        /// scratch table of _dataSet named after the playlist title. The table is keyed on FilePath
        /// so rows can be found by path. Returns null for an empty title. The name is shared by
        /// every playlist with that title, so each call refills the same table.
        /// </summary>
        public DataTable GetPlayListItemsTable(long playListID, _tableEnum tableID, string tableName)
        {
            if (string.IsNullOrEmpty(tableName))
            {
                return null;
            }

            // A title of "music", "photo" or "video" in any case gets the same trailing space that
            // AddPlayList gives stored titles, so a stored "Music " and a passed "Music" reach the
            // same scratch table.
            if (tableName.ToLower().Equals("music") || tableName.ToLower().Equals("photo") || tableName.ToLower().Equals("video"))
            {
                tableName += " "; //2012.10.13 iPhone 연동에서 Music, Photo, Video 예약어 될 시 space 추가.
            }
            // A title equal to an internal table name also gets a trailing space so the scratch
            // table stays separate from it.
            if (Array.Exists(_tableNames, n => string.Equals(n, tableName, StringComparison.OrdinalIgnoreCase)))
            {
                tableName += " ";
            }
            // Joins the content table to PlayListItems on NID = ItemID for this playlist; an item
            // whose content row is missing drops out of the result.
            string sqlStatement = "select * from " + _tableNames[(int)tableID] + ", " + _tableNames[(int)_tableEnum.TablePlayListItems] +
                                    " where " + _tableNames[(int)tableID] + ".NID = PlayListItems.ItemID and " +
                                    "PlayListItems.PlayListID = " + playListID + " " + "order by PlayListItems.NOrder";

            SQLiteDataAdapter adapter = new SQLiteDataAdapter(sqlStatement, _dbConnect);
            
            try
            {
                // An existing scratch table is emptied of rows, key, columns and view filter, so
                // Fill rebuilds its columns for this join instead of merging them with an earlier
                // one.
                DataTable dt = _dataSet.Tables[tableName];
                if (dt != null)
                {
                    dt.Clear();
                    dt.PrimaryKey = null;
                    dt.Columns.Clear();
                    if (!string.IsNullOrEmpty(dt.DefaultView.RowFilter))
                    {
                        dt.DefaultView.RowFilter = null;
                    }
                }
                adapter.Fill(_dataSet, tableName);
            }
            catch (Exception ex)
            {
                // A failed fill is shown to the user in a message box together with its stack
                // trace.
                MessageBox.Show(ex.Message + ex.StackTrace);
            }

            DataTable dataTable = _dataSet.Tables[tableName];
            DataColumn[] dpks = new DataColumn[1];
            // Keying on FilePath lets callers use Rows.Find with a path on the result.
            dpks[0] = dataTable.Columns["FilePath"];
            if (dpks != null)
                dataTable.PrimaryKey = dpks;

            return dataTable;
        }

        /// <summary>
        /// Returns the rows of one content type and playlist type, taken straight from the shared
        /// table.
        /// </summary>
        public DataRow[] GetPlayListPropertyRows(EContentsType contentsType, PlayListProperty.EPlayListType playlistType)
        {
            DataTable playlistTable = DBManager.Instance.GetTable(DBManager._tableEnum.TablePlayListProperty);

            string strFilter = "ContentsType = " + (int)contentsType + " and PlayListType = " + (int)playlistType;
            DataRow[] rslt = playlistTable.Select(strFilter);

            return rslt;
        }

        /// <summary>
        /// Returns the property row with this NID, or null when there is none.
        /// </summary>
        public DataRow GetPlayListPropertyByNID(long playListNID)
        {
            DataTable playlistTable = DBManager.Instance.GetTable(DBManager._tableEnum.TablePlayListProperty);

            string strFilter = "NID = " + playListNID;
            DataRow[] rslt = playlistTable.Select(strFilter);

            if (rslt.Length > 0)
            {
                return rslt[0];
            }

            return null;
        }

        /// <summary>
        /// Finds the NID of the playlist with exactly this title and type; doubling the quotes
        /// keeps titles with apostrophes matching.
        /// </summary>
        public long GetPlaylistNID(EContentsType contentsType, string title)
        {
            DataTable playlistTable = DBManager.Instance.GetTable(DBManager._tableEnum.TablePlayListProperty);

            string strFilter = "ContentsType = " + (int)contentsType + " and Title = '" + MakeArgumentForEqualStatement(title) + "'";
            DataRow[] rslt = playlistTable.Select(strFilter);

            return (long)rslt[0]["NID"];
        }

        public void UpdateAlbumList(ObservableCollection<PlayListProperty> albumItem, EContentsType type)
        {
            UpdateAlbumList(albumItem, type, PlayListProperty.EPlayListType.All);
        }

        /// <summary>
        /// Refills albumItem with one PlayListProperty per stored playlist of the type, limited to
        /// playListType unless it is All or None. For each playlist the item table is loaded with
        /// GetPlayListItemsTable and used for totals: TotalSize sums FileSize and TotalItems counts
        /// FilePath over managed items only. A playlist without cover art takes the picture of its
        /// first managed item that has one, and smart conditions are loaded when present.
        /// </summary>
        public void UpdateAlbumList(ObservableCollection<PlayListProperty> albumItem, EContentsType type, PlayListProperty.EPlayListType playListType)
        {
            if (!Enum.IsDefined(typeof(PlayListProperty.EPlayListType), playListType))
            {
                return;
            }

            albumItem.Clear();
            DataRow[] plTables = null;            
            DataTable playListTable = _dataSet.Tables[(int)_tableEnum.TablePlayListProperty];
            DataTable playListConditionsTable = _dataSet.Tables[(int)_tableEnum.TablePlayListConditions];
            // The content type's int value is also the ContentsType stored in the table.
            int albumType = Convert.ToInt32(type);
            string pageData = string.Empty;
            DBManager._tableEnum table = DBManager._tableEnum.TableMusic;

            switch (type)
            {
                case EContentsType.Music:
                    table = DBManager._tableEnum.TableMusic;
                    pageData = "AlbumArt";
                    break;
                case EContentsType.Photo:
                    table = DBManager._tableEnum.TablePhoto;
                    pageData = "Image";
                    break;
                case EContentsType.Video:
                    table = DBManager._tableEnum.TableVideo;
                    pageData = "Image";
                    break;
            }
            string filter = "ContentsType = " + albumType;

            if (playListType != PlayListProperty.EPlayListType.All && playListType != PlayListProperty.EPlayListType.None) //Playlist 페이지 일 경우 PlayListType 선택
            {
                filter += " and PlayListType = " + (int)playListType;
            }
            
            plTables = playListTable.Select(filter);
            foreach (DataRow data in plTables)
            {
                PlayListProperty oneItem = new PlayListProperty(data["Title"].ToString());

                oneItem.ContentsType = albumType;

                oneItem.DBLinkID = Int32.Parse(data["NID"].ToString());
                oneItem.CoverArt = data["CoverArt"] as byte[];
                oneItem.PlayListType = Int32.Parse(data["PlayListType"].ToString());

                oneItem.AutoPlayListType = 0;
                int autoPlayListType = 0;
                // AutoPlayListType falls back to 0 when the stored value is empty or not a number.
                if (Int32.TryParse(data["AutoPlayListType"].ToString(), out autoPlayListType))
                {
                   oneItem.AutoPlayListType = autoPlayListType;    
                }             
                
                oneItem.AutoUpdate = Int32.Parse(data["AutoUpdate"].ToString());
                oneItem.NOrder = Int32.Parse(data["NOrder"].ToString());

                bool isDisplay = true;
                // TryParse sets isDisplay to false when the text does not parse, so an empty
                // IsDisplayed hides the playlist.
                bool.TryParse(data["IsDisplayed"].ToString(), out isDisplay);
                oneItem.IsDisplayed = isDisplay;

                DataTable musicTable = GetPlayListItemsTable(oneItem.DBLinkID, table, oneItem.Title);
                if (oneItem.CoverArt == null)
                {
                    DataRow[] itemResult = musicTable.Select(pageData + " is not null and (IsManaged=true)", "NOrder");
                    if (itemResult != null && itemResult.Length > 0)
                    {
                        oneItem.CoverArt = itemResult[0][pageData] as byte[];                        
                    }
                }

                // Sum over no rows gives DBNull and empty text, so TotalSize keeps its default.
                string strSize = musicTable.Compute("Sum(FileSize)", "IsManaged = true").ToString();

                if (strSize.Length > 0)
                {
                    oneItem.TotalSize = Int64.Parse(strSize);
                }

                // Count over no rows gives 0, so this parse always has digits to read.
                oneItem.TotalItems = Int64.Parse(musicTable.Compute("Count(FilePath)", "IsManaged = true").ToString());

                DataRow[] smartResult = playListConditionsTable.Select("PlayListID = " + data["NID"]);

                if (smartResult != null && smartResult.Length > 0)
                {
                    oneItem.SmartPlayList = new ObservableCollection<SmartPlayInfo>();

                    
                    foreach (DataRow itemRow in smartResult)
                    {
                        SmartPlayInfo item = new SmartPlayInfo();

                        item.NID = Int32.Parse(itemRow["NID"].ToString());
                        item.PlayListID = Int32.Parse(itemRow["PlayListID"].ToString());
                        item.ConditionType = Int32.Parse(itemRow["ConditionType"].ToString());
                        item.ConditionItem = Int32.Parse(itemRow["ConditionItem"].ToString());
                        item.ConditionDetail = Boolean.Parse(itemRow["ConditionDetail"].ToString());
                        item.ConditionValue1 = itemRow["ConditionValue1"].ToString();
                        item.ConditionValue2 = itemRow["ConditionValue2"].ToString();

                        oneItem.SmartPlayList.Add(item);
                    }
                }
                albumItem.Add(oneItem);
            }
        }

        /// <summary>
        /// Returns the localized untitled name followed by the first number, counting from 0, not
        /// yet taken by a playlist of that type. With "&lt;name&gt;0" and "&lt;name&gt;1" taken it
        /// returns "&lt;name&gt;2". Returns empty for an undefined type.
        /// </summary>
        public string GetDefaultAlbumName(EContentsType type)
        {
            if (!Enum.IsDefined(typeof(EContentsType), type))
            {
                return string.Empty;
            }

            string playlistDefaultName = Resources.Res.CMN_Untitled;
            int i = 0;
            while (IsExistPlayList(playlistDefaultName + i, type))
            {
                i++;

                if (Int32.MaxValue == i)//Infinity loop check
                    break;
            }

            return playlistDefaultName + i;
        }

        /// <summary>
        /// Returns the title of playlist dbLinkID, or empty for -1 or a missing row.
        /// </summary>
        public string GetAlbumName(long dbLinkID)
        {
            if (dbLinkID == -1)
            {
                return string.Empty;
            }

            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TablePlayListProperty];

            // Select the rows
            string filter = "NID = " + dbLinkID;
            DataRow[] dataRow = dataTable.Select(filter);

            if (dataRow != null && dataRow.Length > 0)
            {
                return dataRow[0]["Title"].ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Writes the playlist's ContentsType into contentType and returns true. Returns false for
        /// -1 or a missing row and leaves contentType unchanged.
        /// </summary>
        public bool GetAlbumCotentType(long dbLinkID, ref int contentType)
        {
            if (dbLinkID == -1)
            {
                return false;
            }

            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TablePlayListProperty];

            // Select the rows.
            string filter = "NID = " + dbLinkID;
            DataRow[] dataRow = dataTable.Select(filter);

            if (dataRow != null && dataRow.Length > 0)
            {
                contentType = Int32.Parse(dataRow[0]["ContentsType"].ToString());
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same lookup as the ref overload, with -1 standing for no playlist.
        /// </summary>
        public int GetAlbumCotentType(long dbLinkID)
        {
            if (dbLinkID == -1)
            {
                return -1;
            }

            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TablePlayListProperty];
            string filter = "NID = " + dbLinkID;
            DataRow[] dataRow = dataTable.Select(filter);

            if (dataRow != null && dataRow.Length > 0)
            {
                return Int32.Parse(dataRow[0]["ContentsType"].ToString());
            }

            return -1;
        }

        #endregion (END)

        #region (NONE)-7.3.2. Get Media Info - Keyword

        /// <summary>
        /// Refills the list with the tags of one content type, newest (highest NID) first, or
        /// alphabetically by keyword when sortByKeyword is set.
        /// </summary>
        public void GetKeywordList(TagInfoItems _tagInfoItems, CalleVex.Common.Data.EContentsType type, bool sortByKeyword)
        {
            _tagInfoItems.Clear();
            DataRow[] keywordTables = null;
            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TableTagInfo];
            int albumType = Convert.ToInt32(type);
            string sortColumn = "NID DESC";

            if (sortByKeyword)
            {
                sortColumn = "Keyword ASC";
            }

            string filter = "ContentsType = " + albumType;
            keywordTables = dataTable.Select(filter, sortColumn);

            foreach (DataRow data in keywordTables)
            {
                long _nid = Int64.Parse(data["NID"].ToString());
                string _keyword = data["Keyword"].ToString();

                TagInfo oneItem = new TagInfo(_nid, _keyword, albumType);

                _tagInfoItems.Add(oneItem);
            }
        }

        /// <summary>
        /// Refills the list with the tags of the type whose keyword contains selectKeyword, in
        /// keyword order. The text is escaped for a DataTable LIKE: quotes are doubled, '[' and ']'
        /// become "[[]" and "[]]", and '*' and '%' are wrapped in brackets so they match
        /// themselves. The result is wrapped in '*' for a contains match, so "a[1]*" becomes
        /// '*a[[]1[]][*]*'.
        /// </summary>
        public void GetKeywordList(TagInfoItems _tagInfoItems, CalleVex.Common.Data.EContentsType type, string selectKeyword)
        {
            _tagInfoItems.Clear();
            DataRow[] keywordTables = null;
            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TableTagInfo];
            int albumType = Convert.ToInt32(type);

            string ex_str = selectKeyword.Replace("'", "''");
            string bracketOpen = null;
            string bracketClose = null;
            int idx;
            // Finds two characters among codes 0 to 255 that do not occur in the text, to hold the
            // brackets while they are rewritten; replacing ']' directly would also hit the ']'
            // just written for '['. bracketClose gets the first free character and bracketOpen the
            // second.
            for (idx = 0; idx < 256; ++idx)
            {
                if (ex_str.IndexOf((char)idx) < 0)
                {
                    bracketClose = bracketOpen;
                    bracketOpen = new string((char)idx, 1);
                    if (bracketClose != null)
                        break;
                }
            }
            if (bracketClose != null)
            {
                ex_str = ex_str.Replace("[", bracketOpen).Replace("]", bracketClose).
                    Replace(bracketOpen, "[[]").Replace(bracketClose, "[]]");
            }
            else
            {
                // When fewer than two codes are free, the text is dropped and the pattern is left
                // with only the two wildcards.
                ex_str = "";
            }
            string[] ex_char = { "*", "%" };
            for (int i = 0; i < ex_char.Length; i++)
            {
                if (ex_str.Contains(ex_char[i]))
                {
                    ex_str = ex_str.Replace(ex_char[i], "[" + ex_char[i] + "]");
                }
            }
            ex_str = "'*" + ex_str + "*'";

            string filter = "ContentsType = " + albumType + " AND Keyword Like " + ex_str;

            keywordTables = dataTable.Select(filter, "Keyword ASC");

            foreach (DataRow data in keywordTables)
            {
               // NID을 Music, Photo, Video 별로 관리하면, AND 연산이 필요하다.
                long _nid = Int64.Parse(data["NID"].ToString());
                string _keyword = data["Keyword"].ToString();

                TagInfo oneItem = new TagInfo(_nid, _keyword, albumType);

                _tagInfoItems.Add(oneItem);
            }
        }

        /// <summary>
        /// Returns the keywords linked to one item for the content type, newest tag first, by
        /// running a join over TagInfo and TagItems into the scratch table "FileKeyword"; returns
        /// null when there are none. It reads SQLite directly, so links that were only added in
        /// memory are not seen.
        /// </summary>
        public string[] GetKeywordList(long itemID, CalleVex.Common.Data.EContentsType contentType)
        {
            string sqlStatement = "select Keyword from " + _tableNames[(int)_tableEnum.TableTagInfo] + ", " + _tableNames[(int)_tableEnum.TableTagItems] +
                        " where " + _tableNames[(int)_tableEnum.TableTagInfo] + ".NID = " + _tableNames[(int)_tableEnum.TableTagItems] + ".TagID and " +
                         _tableNames[(int)_tableEnum.TableTagItems] + ".ItemID = " + itemID + " and " + 
                         _tableNames[(int)_tableEnum.TableTagInfo] + ".ContentsType = " + (int)contentType + " " + 
                        "order by " + _tableNames[(int)_tableEnum.TableTagInfo] + ".NID DESC";

            SQLiteDataAdapter adapter = new SQLiteDataAdapter(sqlStatement, _dbConnect);
            String tableName = "FileKeyword";

            // Columns are cleared so Fill rebuilds the scratch table from this query's single
            // column.
            DataTable dataTable = _dataSet.Tables[tableName];
            if (dataTable != null)
            {
                dataTable.Clear();
                dataTable.Columns.Clear();                
            }
            adapter.Fill(_dataSet, tableName);

            dataTable = _dataSet.Tables[tableName];
            if (dataTable == null || dataTable.Rows.Count == 0)
            {
                return null;
            }

            string[] keywordArray = new string[dataTable.Rows.Count];
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                DataRow row = dataTable.Rows[i];

                keywordArray[i] = row["Keyword"].ToString();
            }
            return keywordArray;
        }

        /// <summary>
        /// Returns the ItemIDs linked to the tag, read from the in-memory TagItems table, so
        /// unsaved links are included.
        /// </summary>
        public long[] GetKeywordItemList(TagInfo tagInfo)
        {
            DataRow[] result = _dataSet.Tables[(int)_tableEnum.TableTagItems].Select("TagID = " + tagInfo.NID);

            long[] ret = new long[result.Length];

            int idx = 0;
            foreach (DataRow data in result)
            {
                ret[idx] = (long)data["ItemID"];
                idx++;
            }

            return ret;
        }

        /// <summary>
        /// Returns the NIDs of managed music, photo or video rows whose FileName contains fileName,
        /// with the text escaped by Make_GoodSQLStatement; returns null for other types.
        /// </summary>
        public long[] GetKeywordItemListByFileName(string fileName, EContentsType contentsType)
        {
            long[] retVal;
            switch (contentsType)
            {
                case EContentsType.Music:
                case EContentsType.Photo:
                case EContentsType.Video:
                    break;
                default:
                    return null;
            }

            DataTable dataTable = _dataSet.Tables[(int)GetTableEnum(contentsType)];
            string exStr = "'*" + Make_GoodSQLStatement(fileName) + "*'";
            string filter = "IsManaged = true AND FileName Like " + exStr;
            DataRow[] result = dataTable.Select(filter);

            retVal = new long[result.Length];
            int idx = 0;
            foreach (DataRow data in result)
            {
                retVal[idx] = (long)data["NID"];
                idx++;
            }

            return retVal;
        }

        #endregion (END)

        #region (NONE)-7.4.1. Add New Data - Keyword

        /// <summary>
        /// True when a tag with this exact keyword exists for the type; also false when TagInfo has
        /// no key.
        /// </summary>
        public bool IsKeywordExists(string keyword, EContentsType type)
        {
            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TableTagInfo];
            DataRow[] result = null;
            string filter = "Keyword = '" + keyword.Replace("'", "''") + "' and ContentsType = " + (int)type;

            if (dataTable.PrimaryKey.Length <= 0)
            {
                OBRARENLogger.Log("[DBManager] AddKeyword :  if (musicTable.PrimaryKey.Length <= 0)");
            }
            else
            {
                result = dataTable.Select(filter);
                if (result != null && result.Length > 0)
                {
                    return true;
                }
            }

            return false;
        }

        // Return value! false : already added,  true : new added.
        public bool AddKeyword(string keyword, EContentsType type)
        {
            // Adds the tag row in memory only; TagInfo must be saved later for the tag to get an
            // NID.
            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TableTagInfo];
            DataRow row = null;
            DataRow[] result = null;
            string filter = "Keyword = '" + keyword.Replace("'", "''") + "' and ContentsType = " + (int)type;

            if (dataTable.PrimaryKey.Length <= 0)
            {
                OBRARENLogger.Log("[DBManager] AddKeyword :  if (musicTable.PrimaryKey.Length <= 0)");
            }
            else
            {
                result = dataTable.Select(filter);
                if (result != null && result.Length > 0)
                {
                    return false;
                }
            }

            row = dataTable.NewRow();
            row["Keyword"] = keyword;
            row["ContentsType"] = (int)type;
            try
            {
                dataTable.Rows.Add(row);
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("[DBManager] AddKeyword[Rows.Add(row)] : " + ex.ToString());
            }

            return true;
        }

        /// <summary>
        /// Links (when checked) or unlinks (when unchecked) a tag and a file in TagItems. A check
        /// on an existing link returns false; everything else returns true, including an uncheck
        /// with no link. A change to a photo tag is logged as an Image update for the file.
        /// </summary>
        public bool UpdateFileKeyword(long tagNID, long fileNID, bool tickBoxChecked)
        {
            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TableTagItems];
            DataRow row = null;
            DataRow[] result = null;
            string filter = "TagID = " + tagNID + " and ItemID = " + fileNID;

            result = dataTable.Select(filter);
            if (tickBoxChecked)
            {
                if (result != null && result.Length > 0)
                {
                    return false;
                }
                else
                {
                    row = dataTable.NewRow();

                    row["TagID"] = tagNID;
                    row["ItemID"] = fileNID;

                    try
                    {
                        dataTable.Rows.Add(row);
                    }
                    catch (Exception ex)
                    {
                        OBRARENLogger.Log("[DBManager] UpdateFileKeyword[Rows.Add(row)] : " + ex.ToString());
                    }
                }
            }
            else
            {
                if (result != null && result.Length > 0)
                {
                    result[0].Delete();
                }
            }

            DataRow[] list = _dataSet.Tables[(int)_tableEnum.TableTagInfo].Select("NID=" + tagNID.ToString());

            if (list.Length == 1 && Int32.Parse(list[0]["ContentsType"].ToString()) == (int)CalleVex.Common.Data.EContentsType.Photo)
            {
                MTPSyncDB.Instance.InsertLocalChangeLog(-1, (int)fileNID, MTPSyncDB.SyncContentType.Image, MTPSyncDB.ChangeLogType.Update);
            }

            // Do not update in DB.
            return true;
        }

        #endregion (END)

        #region (NONE)-7.4.2. Delete New Data - Keyword

        /// <summary>
        /// Removes every TagItems link of the tag and saves, then removes the tag row itself and
        /// saves; negative NIDs are ignored.
        /// </summary>
        public void DeleteKeyword(TagInfo tagInfo)
        {
            if (tagInfo.NID < 0)
            {
                return;
            }

            string filter = "NID = " + tagInfo.NID + " and ContentsType = " + (int)tagInfo.ContentType;

            DataTable keywordDataTable = _dataSet.Tables[(int)_tableEnum.TableTagInfo];
            DataRow[] keywordResult = keywordDataTable.Select(filter);

            DataRow[] fileKeywordResult = _dataSet.Tables[(int)_tableEnum.TableTagItems].Select("TagID = " + tagInfo.NID);

            if (fileKeywordResult != null && fileKeywordResult.Length > 0)
            {
                for (int i = 0; i < fileKeywordResult.Length; i++)
                {
                    fileKeywordResult[i].Delete();
                }
                DBManager.Instance.UpdateTable(_tableEnum.TableTagItems);
            }

            if (keywordResult != null && keywordResult.Length > 0)
            {
                keywordResult[0].Delete();
                DBManager.Instance.UpdateTable(_tableEnum.TableTagInfo);
            }
        }

        /// <summary>
        /// Removes every tag link of the file and, when a tag is left with no links, removes that
        /// tag as well.
        /// </summary>
        public void DeleteFileKeyword(long fileID)
        {
            if (fileID < 0)
            {
                return;
            }

            string filter = "ItemID = " + fileID;

            DataTable fileKeywordDataTable = _dataSet.Tables[(int)_tableEnum.TableTagItems];
            DataRow[] fileKeywordResult = fileKeywordDataTable.Select(filter);

            if (fileKeywordResult != null && fileKeywordResult.Length > 0)
            {
                for (int i = 0; i < fileKeywordResult.Length; i++)
                {
                    string tagID = string.Empty;

                    if (fileKeywordResult[i]["TagID"] != null)
                    {
                        tagID = fileKeywordResult[i]["TagID"].ToString();
                    }

                    fileKeywordResult[i].Delete();

                    if (!string.IsNullOrEmpty(tagID))
                    {
                        // Select leaves out rows marked deleted, so the link just removed does not
                        // count; an empty result means no other file uses the tag.
                        DataRow[] tagResult = fileKeywordDataTable.Select("TagID = " + long.Parse(tagID));

                        //if no exist data in  PhotoKeywordItem
                        if (tagResult == null || tagResult.Length == 0)
                        {
                            DataTable keywordDataTable = _dataSet.Tables[(int)_tableEnum.TableTagInfo];
                            DataRow[] keywordResult = keywordDataTable.Select("NID = " + long.Parse(tagID));

                            keywordResult[0].Delete();
                            DBManager.Instance.UpdateTable(_tableEnum.TableTagInfo);
                        }
                    }
                }

                // The link deletions are saved once after the loop; each tag deletion was saved as
                // it happened.
                DBManager.Instance.UpdateTable(_tableEnum.TableTagItems);
            }
        }

        /// <summary>
        /// Splits the text on commas and trims each part, so "rock, jazz" gives "rock" and "jazz".
        /// A keyword with no tag yet gets one, saved at once so it has an NID to link to. The file
        /// is then linked through UpdateFileKeyword, which keeps the link in memory only.
        /// </summary>
        public void AddFileKeyword(long fileID, string keyword, EContentsType type)
        {
            if (string.IsNullOrEmpty(keyword))
            {
                return;
            }

            char[] delimiter = new char[] { ',' };
            foreach (string token in keyword.Split(delimiter))
            {
                string trimmedKeyword = token.Trim();
                string filter = "Keyword = '" + trimmedKeyword.Replace("'", "''") + "' and ContentsType = " + (int)type;
                DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TableTagInfo];
                long tagID = -1;

                DataRow[] result = dataTable.Select(filter);
                if (result == null || result.Length == 0)
                {
                    DataRow row = dataTable.NewRow();
                    row["Keyword"] = trimmedKeyword;
                    row["ContentsType"] = (int)type;
                    try
                    {
                        dataTable.Rows.Add(row);
                    }
                    catch (Exception ex)
                    {
                        OBRARENLogger.Log("[DBManager] AddFileKeyword[Rows.Add(row)] : " + ex.ToString());
                    }
                    // Saving gives the new tag its NID through Adapter_RowUpdated; the select
                    // below reads it back.
                    DBManager.Instance.UpdateTable(_tableEnum.TableTagInfo);

                    DataRow[] addedResult = dataTable.Select(filter);
                    if (addedResult != null && addedResult.Length > 0)
                    {
                        tagID = long.Parse(addedResult[0]["NID"].ToString());
                    }
                }
                else
                {
                    tagID = long.Parse(result[0]["NID"].ToString());
                }

                if (tagID >= 0)
                {
                    UpdateFileKeyword(tagID, fileID, true);
                }
            }
        }

        #endregion (END)

        #region (NONE)-7.5.1. Add Keyword,File Keyword

        /// <summary>
        /// Compares the loaded columns with the schema. A table missing a column is dropped and
        /// recreated, and its old rows for media, playlist, tag, app and group tables are copied back.
        /// Always returns false.
        /// </summary>
        public bool CheckDBSchemaChanged(string dbPath)
        {
            bool isSchemaChanged = false;

            // The copies are kept per table index until every table has been checked and
            // recreated.
            DataTable[] tempTable = new DataTable[Enum.GetValues(typeof(_tableEnum)).Length];

            foreach (_tableEnum tableEnum in Enum.GetValues(typeof(_tableEnum)))
            {
                DBSchema.ColumnInfo[] columnInfo = null;
                // The podcast tables have no case here, so they are never checked or migrated.
                switch (tableEnum)
                {
                    case _tableEnum.TableMusic:
                        columnInfo = _dbSchema.MusicTableColumnInfo;
                        break;
                    case _tableEnum.TableVideo:
                        columnInfo = _dbSchema.VideoTableColumnInfo;
                        break;
                    case _tableEnum.TablePhoto:
                        columnInfo = _dbSchema.PhotoTableColumnInfo;
                        break;
                    case _tableEnum.TablePlayListProperty:
                        columnInfo = _dbSchema.PlayListColumnInfo;
                        break;
                    case _tableEnum.TablePlayListConditions:
                        columnInfo = _dbSchema.PlayListConditions;
                        break;
                    case _tableEnum.TablePlayListItems:
                        columnInfo = _dbSchema.PlayListItemColumnInfo;
                        break;
                    case _tableEnum.TableConvertItems:
                        columnInfo = _dbSchema.ConvertItems;
                        break;
                    case _tableEnum.TableApp:
                        columnInfo = _dbSchema.AppTableColumnInfo;
                        break;
                    case _tableEnum.TableTagInfo:
                        columnInfo = _dbSchema.TagColumnInfo;
                        break;
                    case _tableEnum.TableTagItems:
                        columnInfo = _dbSchema.TagItemColumnInfo;
                        break;
                    case _tableEnum.TableMusicRichInfo:
                        columnInfo = _dbSchema.MusicRichInfoColumnInfo;
                        break;
                    case _tableEnum.TableMusicXMLRichInfo:
                        columnInfo = _dbSchema.MusicXMLRichInfoColumnInfo;
                        break;
                    case _tableEnum.TableMusicArtworks:
                        columnInfo = _dbSchema.MusicArtworkColumnInfo;
                        break;
                    case _tableEnum.TableMusicGroupInfo:
                        columnInfo = _dbSchema.MusicGroupInfoTableColumnInfo;
                        break;
                    case _tableEnum.TablePhotoGroupInfo:
                        columnInfo = _dbSchema.PhotoGroupInfoTableColumnInfo;
                        break;
                    case _tableEnum.TableVideoGroupInfo:
                        columnInfo = _dbSchema.VideoGroupInfoTableColumnInfo;
                        break;
                    case _tableEnum.TableGenreArtworks:
                        columnInfo = _dbSchema.CustomGenreArtworkColumnInfo;
                        break;
                }

                // 빠진 Column이 있는지를 확인 한다.
                bool updateDB = false;

                if (columnInfo != null)
                {
                    foreach (DBSchema.ColumnInfo col in columnInfo)
                    {
                        // The first missing column marks the table for rebuild and starts the
                        // progress window if none exists yet; break stops scanning the table's
                        // other columns.
                        if (!_dataSet.Tables[(int)tableEnum].Columns.Contains(col.Name))
                        {
                            try
                            {
                                updateDB = true;

                                if (null == _dbUpdatePopup)
                                {
                                    // The window runs on its own STA thread with its own
                                    // dispatcher, because WPF windows need an STA thread. The 300
                                    // ms pause gives that thread time to set _dbUpdatePopup, which
                                    // the later steps call.
                                    Thread thread = new Thread(DBUpdatePopupThread);
                                    thread.SetApartmentState(ApartmentState.STA);
                                    thread.Priority = ThreadPriority.Highest;
                                    thread.Start();
                                    System.Threading.Thread.Sleep(300);
                                }

                                break;
                            }

                            catch (Exception e)
                            {
                                string s = e.ToString();
                            }
                        }
                    }


                    if (updateDB)
                    {
                        // Rows are copied before DROP TABLE, while the old DataTable still holds
                        // them.
                        CopyMigrationTable(tableEnum, out tempTable[(int)tableEnum]);

                        _dbCommand.CommandText = "DROP TABLE " + _tableNames[(int)tableEnum];
                        _dbCommand.ExecuteNonQuery();

                        // The table is recreated from the schema; the in-memory DataTable keeps
                        // its old columns until the reload below.
                        CreateTable(tableEnum);

                        updateDB = false;

                        isSchemaChanged = true;
                    }

                }


            }

            if (isSchemaChanged)
            {
                // Hands the popup the total number of rows to restore, for its progress display.
                _dbUpdatePopup.SetTotalDataCount(this._dbDataTotalCount);

                // Dispose deletes playlists 0 and 2, empties the DataSet's tables and closes the
                // connection. Initialize then refills the tables with the recreated columns and
                // rebuilds the adapters and commands.
                this.Dispose();

                string dbSource = "Data Source=" + dbPath;
                _dbConnect = new SQLiteConnection(dbSource);

                _dbSchema = new DBSchema();

                this.Initialize();

                // Restores the copied rows into the new tables, after Initialize has built the new
                // adapters.
                InsertMigrationTable(tempTable);

                // Close Popup
                _dbUpdatePopup.Dispatcher.Invoke((Action)(() =>
                {
                    // Close runs on the popup's own dispatcher thread; its Closed handler then
                    // shuts that dispatcher down and the thread ends.
                    _dbUpdatePopup.Close();
                }));

            }

            return false;
        }

        /// <summary>
        /// Thread body: creates and shows the topmost progress window, then runs the dispatcher
        /// loop until the window closes. Exceptions are caught and dropped, so after a failure
        /// _dbUpdatePopup may still be null.
        /// </summary>
        private void DBUpdatePopupThread()
        {
            try
            {
                _dbUpdatePopup = new DBUpdatePopup();
                _dbUpdatePopup.Title = "Splash Window";
                _dbUpdatePopup.ShowInTaskbar = false;
                _dbUpdatePopup.Topmost = true;
                _dbUpdatePopup.Show();

                // Shutting the dispatcher down when the window closes makes Dispatcher.Run return,
                // which ends the thread.
                _dbUpdatePopup.Closed += (a, b) => _dbUpdatePopup.Dispatcher.InvokeShutdown();
                Dispatcher.Run();
            }
            catch (Exception e)
            {
                e.Message.ToString();
            }
        }

        /// <summary>
        /// Saves a copy of the rows of media, playlist, tag, app and group tables and adds their
        /// count to the migration total; other tables give null.
        /// </summary>
        private void CopyMigrationTable(DBManager._tableEnum tableID, out DataTable tempTable)
        {
            tempTable = null;

            // An empty table leaves the copy null, so InsertMigrationTable has nothing to restore
            // for it.
            if(_dataSet.Tables[(int)tableID].Rows.Count > 0)
            {
                switch (tableID)
                {
                    case _tableEnum.TableApp:
                    case _tableEnum.TablePlayListItems:
                    case _tableEnum.TableTagInfo:
                    case _tableEnum.TableTagItems:
                    case _tableEnum.TableMusicGroupInfo:
                    case _tableEnum.TablePhotoGroupInfo:
                    case _tableEnum.TableVideoGroupInfo:
                    case _tableEnum.TableMusic:
                        tempTable = _dataSet.Tables[(int)tableID].Copy();
                        _dbDataTotalCount += tempTable.Rows.Count;
                        break;
                    case _tableEnum.TableVideo:
                        tempTable = _dataSet.Tables[(int)tableID].Copy();
                        _dbDataTotalCount += tempTable.Rows.Count;
                        break;
                    case _tableEnum.TablePhoto:
                        tempTable = _dataSet.Tables[(int)tableID].Copy();
                        _dbDataTotalCount += tempTable.Rows.Count;
                        break;
                    case _tableEnum.TablePlayListProperty:                    
                        tempTable = _dataSet.Tables[(int)tableID].Copy();
                        _dbDataTotalCount += tempTable.Rows.Count;
                        break;
                }
            } 
        }

        /// <summary>
        /// Rebuilds each copied row in its recreated table and saves it alone, reporting progress
        /// after each row. Music, video, photo and playlist rows are copied field by field with
        /// conversions; the other tables copy the columns that both the old and new tables have.
        /// </summary>
        private void InsertMigrationTable(DataTable[] tempTable)
        {
            foreach (DBManager._tableEnum tableEnum in Enum.GetValues(typeof(DBManager._tableEnum)))
            {
                if (tempTable[(int)tableEnum] != null)
                {
                    if (tempTable[(int)tableEnum].Rows.Count == 0)
                    {
                        continue;
                    }

                    foreach (DataRow rows in tempTable[(int)tableEnum].Rows)
                    {
                        switch (tableEnum)
                        {
                            case _tableEnum.TableMusic:
                                {
                                    DataTable dataTable = _dataSet.Tables[(int)tableEnum];
                                    DataRow row = dataTable.NewRow();
                                    // NID is set on the new row, but the insert command leaves NID
                                    // out, so the database assigns one and Adapter_RowUpdated
                                    // writes it back over this value.
                                    row["NID"] = Int32.Parse(rows["NID"].ToString());
                                    row["FilePath"] = rows["FilePath"] as string;
                                    row["DateAdded"] = rows["DateAdded"] as string;
                                    row["DateLastPlayed"] = rows["DateLastPlayed"] as string;
                                    // Numbers are parsed from the old values' text, and the (bool)
                                    // unboxing casts need Boolean values in the old columns.
                                    row["PlayCount"] = UInt32.Parse(rows["PlayCount"].ToString());
                                    row["Rating"] = Int32.Parse(rows["Rating"].ToString());
                                    row["Theme"] = Int32.Parse(rows["Theme"].ToString());
                                    row["Volume"] = Int32.Parse(rows["Volume"].ToString());
                                    row["Equalizer"] = Int32.Parse(rows["Equalizer"].ToString());
                                    row["Price"] = Int32.Parse(rows["Price"].ToString());
                                    row["IsLicenseExpired"] = (bool)rows["IsLicenseExpired"];
                                    row["Channel"] = rows["Channel"] as string;
                                    row["Post"] = rows["Post"] as string;
                                    row["IsPlayChecked"] = true;

                                    row["Date"] = rows["Date"] as string;
                                    row["SongID"] = rows["SongID"] as string; 
                                    row["AlbumID"] = rows["AlbumID"] as string;
                                    row["ArtistID"] = rows["ArtistID"] as string;
                                    row["LyricsURL"] = rows["LyricsURL"] as string;
                                    row["FileSize"] = Int32.Parse(rows["FileSize"].ToString());
                                    row["MediaType"] = Int32.Parse(rows["MediaType"].ToString());
                                    // Columns without a copied value get fixed starting values:
                                    // empty MediaTypeName, AlbumArtist and EqualizerName, DiscNo
                                    // and AlbumRating 0, and no artist artwork.
                                    row["MediaTypeName"] = string.Empty;
                                    row["MediaProperty"] = Int32.Parse(rows["MediaProperty"].ToString());
                                    row["FileStateValue"] = Int32.Parse(rows["FileStateValue"].ToString());
                                    row["HasLyrics"] = (bool)rows["HasLyrics"];
                                    row["IsReadOnly"] = (bool)rows["IsReadOnly"];
                                    row["Title"] = rows["Title"] as string;
                                    row["Album"] = rows["Album"] as string; 
                                    row["Artist"] = rows["Artist"] as string;
                                    row["AlbumArtist"] = string.Empty;
                                    row["Genre"] = rows["Genre"] as string;
                                    row["Composer"] = rows["Composer"] as string;
                                    row["DiscNo"] = 0;
                                    row["TrackNo"] = Int32.Parse(rows["TrackNo"].ToString());
                                    row["TotalTrack"] = Int32.Parse(rows["TotalTrack"].ToString());
                                    row["Year"] = Int32.Parse(rows["Year"].ToString());
                                    row["Bitrate"] = Int32.Parse(rows["Bitrate"].ToString());
                                    row["PlayLength"] = Int32.Parse(rows["PlayLength"].ToString());
                                    row["MoodType"] = Int32.Parse(rows["MoodType"].ToString());
                                    row["IsManaged"] = (bool)rows["IsManaged"];
                                    row["AlbumRating"] = 0;
                                    row["IsForAdult"] = (bool)rows["IsForAdult"];
                                    row["Equalizer"] = Int32.Parse(rows["Equalizer"].ToString());
                                    row["EqualizerName"] = string.Empty;
                                    row["Rating"] = Int32.Parse(rows["Rating"].ToString());
                                    row["AlbumArt"] = rows["AlbumArt"] as byte[];
                                    row["AlbumArtistArtwork"] = null;
                                    row["TrackArtistArtwork"] = null;

                                    dataTable.Rows.Add(row);
                                    UpdateTable(tableEnum, row);

                                    break;
                                }
                            case _tableEnum.TableVideo:
                                {
                                    DataTable dataTable = _dataSet.Tables[(int)tableEnum];
                                    DataRow row = dataTable.NewRow();
                                    row["NID"] = Int32.Parse(rows["NID"].ToString());
                                    row["FilePath"] = rows["FilePath"] as string;
                                    row["DateAdded"] = rows["DateAdded"] as string;
                                    row["Channel"] = rows["Channel"] as string;
                                    row["Post"] = rows["Post"] as string;
                                    row["IsChecked"] = false;

                                    if (string.IsNullOrEmpty(rows["Rating"].ToString()))
                                    {
                                        row["Rating"] = 0;
                                    }
                                    else
                                    {
                                        row["Rating"] = Int32.Parse(rows["Rating"].ToString());
                                    }

                                    row["Date"] = rows["Date"] as string;
                                    string filePath = rows["FilePath"] as string;

                                    if (string.IsNullOrEmpty(filePath))
                                    {
                                        row["FileName"] = string.Empty;
                                    }
                                    else
                                    {
                                        // FileName is rebuilt from the path without its extension,
                                        // so "C:\v\clip.avi" gives "clip".
                                        row["FileName"] = filePath.Substring(filePath.LastIndexOf('\\') + 1, filePath.LastIndexOf('.') - filePath.LastIndexOf('\\') - 1);
                                    } 
                                    
                                    row["FileSize"] = Int32.Parse(rows["FileSize"].ToString());
                                    row["FileStateValue"] = Int32.Parse(rows["FileStateValue"].ToString());
                                    row["MediaType"] = Int32.Parse(rows["MediaType"].ToString());
                                    row["MediaProperty"] = Int32.Parse(rows["MediaProperty"].ToString());
                                    row["Title"] = rows["Title"] as string; 
                                    row["VCodec"] = rows["VCodec"] as string;
                                    row["ACodec"] = rows["ACodec"] as string;
                                    row["Width"] = Int32.Parse(rows["Width"].ToString());
                                    row["Height"] = Int32.Parse(rows["Height"].ToString());
                                    row["Bitrate"] = Int32.Parse(rows["Bitrate"].ToString());
                                    row["PlayLength"] = Int32.Parse(rows["PlayLength"].ToString());
                                    row["IsManaged"] = (bool)rows["IsManaged"];
                                    row["Image"] = rows["Image"] as byte[];
                                    row["Creator"] = rows["Creator"] as string;
                                    row["Location"] = rows["Location"] as string;
                                    row["Description"] = rows["Description"] as string;
                                    row["IsReadOnly"] = false;
                                    row["IsLicenseExpired"] = (bool)rows["IsLicenseExpired"];

                                    dataTable.Rows.Add(row);
                                    UpdateTable(tableEnum, row);

                                    break;
                                }
                            case _tableEnum.TablePhoto:
                                {
                                    DataTable dataTable = _dataSet.Tables[(int)tableEnum];
                                    DataRow row = null;
                                    {                                        
                                        row = dataTable.NewRow();
                                        row["NID"] = Int32.Parse(rows["NID"].ToString());
                                        row["FilePath"] = rows["FilePath"] as string;
                                        row["DateAdded"] = rows["DateAdded"] as string;
                                        row["Channel"] = rows["Channel"] as string;
                                        row["Post"] = rows["Post"] as string;
                                        row["IsChecked"] = false;

                                        if (string.IsNullOrEmpty(rows["Rating"].ToString()))
                                        {
                                            row["Rating"] = 0;
                                        }
                                        else
                                        {
                                            row["Rating"] = Int32.Parse(rows["Rating"].ToString());
                                        }

                                        row["Date"] = rows["Date"] as string;
                                        string filePath = rows["FilePath"] as string;

                                        if (string.IsNullOrEmpty(filePath))
                                        {
                                            row["FileName"] = string.Empty;
                                        }
                                        else
                                        {
                                            row["FileName"] = filePath.Substring(filePath.LastIndexOf('\\') + 1, filePath.LastIndexOf('.') - filePath.LastIndexOf('\\') - 1);
                                        }
                      
                                        row["FileSize"] = Int32.Parse(rows["FileSize"].ToString());
                                        row["FileStateValue"] = Int32.Parse(rows["FileStateValue"].ToString());
                                        row["MediaType"] = Int32.Parse(rows["MediaType"].ToString());
                                        row["MediaProperty"] = Int32.Parse(rows["MediaProperty"].ToString());
                                        row["Title"] = rows["Title"] as string; 
                                        row["Width"] = Int32.Parse(rows["Width"].ToString());
                                        row["Height"] = Int32.Parse(rows["Height"].ToString());
                                        row["Image"] = rows["Image"] as byte[];
                                        row["Color"] = rows["Color"] as string;
                                        row["Composition"] = rows["Composition"] as string;
                                        row["DatePictured"] = rows["DatePictured"] as string;
                                        row["IsManaged"] = (bool)rows["IsManaged"];
                                        row["CameraModel"] = rows["CameraModel"] as string;
                                        row["Creator"] = rows["Creator"] as string;
                                        row["Location"] = rows["Location"] as string;
                                        row["Description"] = rows["Description"] as string;

                                        dataTable.Rows.Add(row);
                                        UpdateTable(tableEnum, row);
                                    }
                                    break;
                                }
                            case _tableEnum.TablePlayListProperty:
                                {                                    
                                    DataTable dataTable = _dataSet.Tables[(int)tableEnum];
                                    DataRow row = dataTable.NewRow();
                                    row["NID"] = Int32.Parse(rows["NID"].ToString());
                                    row["Title"] = rows["Title"] as string; 
                                    row["ContentsType"] = Int32.Parse(rows["ContentsType"].ToString());
                                    row["CoverArt"] = rows["CoverArt"] as byte[];
                                    row["PlayListType"] = Int32.Parse(rows["PlayListType"].ToString());
                                    row["Rating"] = Int32.Parse(rows["Rating"].ToString());
                                    row["Theme"] = Int32.Parse(rows["Theme"].ToString());
                                    row["DateAdded"] = rows["DateAdded"] as string; 
                                    row["DateLastPlayed"] = rows["DateLastPlayed"] as string;
                                    row["AutoUpdate"] = Int32.Parse(rows["AutoUpdate"].ToString());
                                    row["NOrder"] = Int32.Parse(rows["NOrder"].ToString());
                                    // Every restored playlist is shown, whatever its stored
                                    // IsDisplayed value.
                                    row["IsDisplayed"] = true;
                                    
                                    dataTable.Rows.Add(row);
                                    UpdateTable(tableEnum, row);
                                    break;
                                }
                            default:
                                {
                                    DataTable dataTable = _dataSet.Tables[(int)tableEnum];
                                    DataRow row = dataTable.NewRow();
                                    foreach (DataColumn column in tempTable[(int)tableEnum].Columns)
                                    {
                                        // Only columns that the new table still has are copied.
                                        if (dataTable.Columns.Contains(column.ColumnName))
                                        {
                                            row[column.ColumnName] = rows[column];
                                        }
                                    }

                                    dataTable.Rows.Add(row);
                                    UpdateTable(tableEnum, row);
                                    break;
                                }
                        }

                        _dbUpdateCount++;
                        // Progress is sent to the popup after each row.
                        _dbUpdatePopup.SetProcessedData(_dbUpdateCount);
                    }
                }
            }
        }
        #endregion (END)

        #region (NONE)-7.5.2. Convert Item

        /// <summary>
        /// Reads the unconverted ConvertItems rows into a separate DataSet and returns the first
        /// one; the shared ConvertItems table is not touched. The table is filled, emptied and
        /// filled again with the same query.
        /// </summary>
        public DataRow GetConvertTarget()
        {
            string sqlStatement = "select * from ConvertItems where Converted = 0";
            SQLiteDataAdapter convertAdapter = new SQLiteDataAdapter(sqlStatement, _dbConnect);
            DataSet convertDataSet = new DataSet();
            convertAdapter.Fill(convertDataSet, _tableNames[(int)_tableEnum.TableConvertItems]);

            DataTable dt = convertDataSet.Tables[0];
            if (dt != null)
            {
                dt.Clear();
                dt.Columns.Clear();
            }

            convertAdapter.Fill(convertDataSet, _tableNames[(int)_tableEnum.TableConvertItems]);

            return convertDataSet.Tables[0].Rows[0];
        }

        /// <summary>
        /// Changes an item's NID directly in SQLite; the in-memory ConvertItems table keeps the old
        /// id until it is reloaded, for example by SetChangeData.
        /// </summary>
        public void UpdateConvertItemNID(int whereNID, int SetNID)
        {
            _dbCommand.CommandText = String.Format("Update {0} set NID = {1} where NID={2}", _tableNames[(int)_tableEnum.TableConvertItems], SetNID, whereNID);
            _dbCommand.ExecuteScalar();
        }

        /// <summary>
        /// Reloads ConvertItems from SQLite into the shared table, dropping its columns first so
        /// Fill rebuilds them; unsaved in-memory changes to that table are lost. Errors while
        /// clearing are ignored.
        /// </summary>
        public void SetChangeData()
        {
            string sqlStatement = "select * from ConvertItems";
            SQLiteDataAdapter convertAdapter = new SQLiteDataAdapter(sqlStatement, _dbConnect);

            DataTable dt = _dataSet.Tables[(int)_tableEnum.TableConvertItems];

            if (dt != null)
            {
                try
                {
                    dt.Clear();
                    dt.Columns.Clear();
                }
                catch (Exception)
                {
                	
                }
            }
            convertAdapter.Fill(_dataSet, _tableNames[(int)_tableEnum.TableConvertItems]);
        }

        /// <summary>
        /// Marks the item converted in SQLite, then reloads the shared ConvertItems table in the
        /// same way as SetChangeData.
        /// </summary>
        public void UpdateConvertCompleteItem(int NID)
        {
            _dbCommand.CommandText = String.Format("Update {0} set Converted = 1 where NID={1}", _tableNames[(int)_tableEnum.TableConvertItems], NID);
            _dbCommand.ExecuteScalar();

            string sqlStatement = "select * from ConvertItems";
            SQLiteDataAdapter convertAdapter = new SQLiteDataAdapter(sqlStatement, _dbConnect);

            DataTable dt = _dataSet.Tables[(int)_tableEnum.TableConvertItems];
            if (dt != null)
            {
                dt.Clear();
                dt.Columns.Clear();
            }
            convertAdapter.Fill(_dataSet, _tableNames[(int)_tableEnum.TableConvertItems]);
        }

        /// <summary>
        /// Deletes all converted items in SQLite and reloads ConvertItems. SQLite table names are
        /// case-insensitive, so Convertitems names the same table.
        /// </summary>
        public void DeleteConvertCompleteItem()
        {
            _dbCommand.CommandText = "Delete from Convertitems where Converted = 1";
            _dbCommand.ExecuteScalar();

            string sqlStatement = "select * from ConvertItems";
            SQLiteDataAdapter convertAdapter = new SQLiteDataAdapter(sqlStatement, _dbConnect);

            DataTable dt = _dataSet.Tables[(int)_tableEnum.TableConvertItems];
            if (dt != null)
            {
                dt.Clear();
                dt.Columns.Clear();
            }
            convertAdapter.Fill(_dataSet, _tableNames[(int)_tableEnum.TableConvertItems]);
        }

        #endregion (END)

        #region (NONE)-7.6.1. 비등록 DRM 데이터 보정

        /// <summary>
        /// Sets IsLicenseExpired to the text 'false' on every Music row directly in SQLite; the
        /// loaded Music table is not refreshed.
        /// </summary>
        public void InitLicenseExpired()
        {
            string updateLicenseExpired = string.Format("Update {0} set IsLicenseExpired='false'", _tableNames[(int)_tableEnum.TableMusic]);
            _dbCommand.CommandText = updateLicenseExpired;
            _dbCommand.ExecuteScalar();
        }

        #endregion (END)

        #region(NONE)-7.8.1. AMG 가사연동 - Update HasLyrics

        /// <summary>
        /// Sets HasLyrics on the track found by path and saves the Music table; the path must be
        /// present in the table.
        /// </summary>
        public void UpdateHasLyrics(string filePath, bool hasLyrics)
        {
            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TableMusic];
            DataRow row = dataTable.Rows.Find(filePath);
            row["HasLyrics"] = hasLyrics;
            UpdateTable(_tableEnum.TableMusic);
        }

        #endregion

        #region (NONE)-7.8.2. NeedToCreateAutoAlbum

        /// <summary>
        /// True when music, video or photo has no playlist of type Auto yet. False for any other or
        /// undefined type, and when such a playlist exists.
        /// </summary>
        public bool NeedToCreateAutoAlbum(CalleVex.Common.Data.EContentsType contentsType)
        {
            if (!Enum.IsDefined(typeof(EContentsType), contentsType))
            {
                return false;
            }
            else if (contentsType != EContentsType.Music &&
                contentsType != EContentsType.Video &&
                contentsType != EContentsType.Photo)
            {
                return false;
            }
                        
            // 1) Select item
            string filter = "PlayListType = " + (int)(PlayListProperty.EPlayListType.Auto) + " and ContentsType = " + (int)contentsType;            
            DataTable playlistProperty = _dataSet.Tables[(int)_tableEnum.TablePlayListProperty];
            DataRow[] listProperty = playlistProperty.Select(filter);

            if (listProperty == null || listProperty.Length == 0)
            {
                return true;
            }

            return false;
        }
        #endregion (END)        

        #region (NONE)-8.Rich Info

        /// <summary>
        /// Builds a rich-info XML for a track from three cached XML entries, found in
        /// MusicXmlRichInfo by the track's SongID, AlbumID and ArtistID. Returns null when any id
        /// is empty or any entry is missing. The file must be in the Music table.
        /// </summary>
        public string Make_Encrypted_SM_RichInfoXML(string filePath)
        {            
            DataRow musicInfoRow = _dataSet.Tables[(int)_tableEnum.TableMusic].Rows.Find(filePath);

            string song_ID = musicInfoRow["SongID"].ToString();
            string album_ID = musicInfoRow["AlbumID"].ToString();
            string performer_ID = musicInfoRow["ArtistID"].ToString();

            if (string.IsNullOrEmpty(song_ID) || string.IsNullOrEmpty(album_ID) || string.IsNullOrEmpty(performer_ID))
            {
                return null;
            }

            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TableMusicXMLRichInfo];
            DataRow rowSong = dataTable.Rows.Find(song_ID);
            DataRow rowAlbum = dataTable.Rows.Find(album_ID);
            DataRow rowPerformer = dataTable.Rows.Find(performer_ID);

            if (rowSong == null || rowAlbum == null || rowPerformer == null)
            {
                return null;
            }

            RichInfoXMLManager xmlManager = new RichInfoXMLManager();
            string retXML = xmlManager.MakeRichInfoXML(filePath, rowSong["XML_Info"].ToString(), rowAlbum["XML_Info"].ToString(), rowPerformer["XML_Info"].ToString());

            return retXML;
        }

        /// <summary>
        /// Writes the non-empty ids onto the track found by path and saves that row only when at
        /// least one id was given. Returns true whenever the track exists.
        /// </summary>
        public bool SetAMGIDtoMusicTable(string filePath, string songID, string albumID, string performerID)
        {
            DataTable musicTable = DBManager.Instance.GetTable(DBManager._tableEnum.TableMusic);
            DataRow md = musicTable.Rows.Find(filePath);
            if (md == null)
            {
                return false;
            }

            if (!(string.IsNullOrEmpty(songID)))
            {
                md["SongID"] = songID;
            }
            if (!(string.IsNullOrEmpty(albumID)))
            {
                md["AlbumID"] = albumID;
            }
            if (!(string.IsNullOrEmpty(performerID)))
            {
                md["ArtistID"] = performerID;
            }

            if (!(string.IsNullOrEmpty(songID)) || !(string.IsNullOrEmpty(albumID)) || !(string.IsNullOrEmpty(performerID)))
            {
                DBManager.Instance.UpdateTable(DBManager._tableEnum.TableMusic, md);
            }

            return true;
        }

        /// <summary>
        /// Stores or replaces the XML for an id, keyed by AMG_ID through the table's key. New rows
        /// are saved alone and get their NID back. Returns false only when adding a new row throws.
        /// </summary>
        public bool AddMusicRichInfoXML(string amgID, string xmlString)
        {
            bool isNew = true;
            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TableMusicXMLRichInfo];
            DataRow row = null;

            // DB configuration error
            if (dataTable.PrimaryKey.Length <= 0)
            {
                OBRARENLogger.Log("[DBManager] XMLMusicRichInfo :  if (richInfoTable.PrimaryKey.Length <= 0)");
            }
            else // OK!! DB configuration is well
            {
                row = dataTable.Rows.Find(amgID);
                if (row != null)
                {
                    isNew = false;
                }
            }
            if (row == null)
            {
                row = dataTable.NewRow();
            }

            row["AMG_ID"] = amgID;
            row["XML_Info"] = xmlString;

            if (isNew)
            {
                try
                {
                    dataTable.Rows.Add(row);
                    UpdateTable(_tableEnum.TableMusicXMLRichInfo, row);

                    _dbCommand.CommandText = "SELECT last_insert_rowid()";
                    row["NID"] = _dbCommand.ExecuteScalar();
                }
                catch (Exception ex)
                {
                    OBRARENLogger.Log("[DBManager] XMLMusicRichInfo[Rows.Add(row)] : " + ex.ToString());
                    return false;
                }
            }
            else
            {
                UpdateTable(_tableEnum.TableMusicXMLRichInfo, row);
            }

            return true;
        }

        /// <summary>
        /// Same upsert for artwork, keyed by the lower-cased URI, so URIs that differ only in case
        /// reach the same row.
        /// </summary>
        public bool AddMusicArtwork(string amgUri, byte[] imageData)
        {
            bool isNew = true;
            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TableMusicArtworks];
            DataRow row = null;
            amgUri = amgUri.ToLower();

            // DB configuration error
            if (dataTable.PrimaryKey.Length <= 0)
            {
                OBRARENLogger.Log("[DBManager] MusicArtworks :  if (musicArtworksTable.PrimaryKey.Length <= 0)");
            }
            else // OK!! DB configuration is well
            {
                row = dataTable.Rows.Find(amgUri);
                if (row != null)
                {
                    isNew = false;
                }
            }
            if (row == null)
            {
                row = dataTable.NewRow();
            }

            row["AMG_Uri"] = amgUri;
            row["Artwork"] = imageData;            

            if (isNew)
            {
                try
                {
                    dataTable.Rows.Add(row);
                    UpdateTable(_tableEnum.TableMusicArtworks, row);

                    _dbCommand.CommandText = "SELECT last_insert_rowid()";
                    row["NID"] = _dbCommand.ExecuteScalar();
                }
                catch (Exception ex)
                {
                    OBRARENLogger.Log("[DBManager] MusicArtworks[Rows.Add(row)] : " + ex.ToString());
                    return false;
                }
            }
            else
            {
                UpdateTable(_tableEnum.TableMusicArtworks, row);
            }
            return true;
        }

        /// <summary>
        /// Same upsert, keyed by the lower-cased genre name; GetCustomGenreArtwork and
        /// DeleteGenreArtwork lower-case the name too, so all three agree.
        /// </summary>
        public bool AddCustomGenreArtwork(string genreName, byte[] imageData)
        {
            bool isNew = true;
            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TableGenreArtworks];
            DataRow row = null;
            genreName = genreName.ToLower();

            // DB configuration error
            if (dataTable.PrimaryKey.Length <= 0)
            {
                OBRARENLogger.Log("[DBManager] GenreArtworks :  if (genreArtworksTable.PrimaryKey.Length <= 0)");
            }
            else // OK!! DB configuration is well
            {
                row = dataTable.Rows.Find(genreName);
                if (row != null)
                {
                    isNew = false;
                }
            }
            if (row == null)
            {
                row = dataTable.NewRow();
            }

            row["GenreName"] = genreName;
            row["Artwork"] = imageData;

            if (isNew)
            {
                try
                {
                    dataTable.Rows.Add(row);
                    UpdateTable(_tableEnum.TableGenreArtworks, row);

                    _dbCommand.CommandText = "SELECT last_insert_rowid()";
                    row["NID"] = _dbCommand.ExecuteScalar();
                }
                catch (Exception ex)
                {
                    OBRARENLogger.Log("[DBManager] GenreArtworks[Rows.Add(row)] : " + ex.ToString());
                    return false;
                }
            }
            else
            {
                UpdateTable(_tableEnum.TableGenreArtworks, row);
            }
            return true;
        }

        /// <summary>
        /// Returns the stored artwork, or null when the genre has no row or its Artwork is DBNull.
        /// </summary>
        public byte[] GetCustomGenreArtwork(string genreName)
        {
            DataTable dataTable = DBManager.Instance.GetTable(DBManager._tableEnum.TableGenreArtworks);
            DataRow row = dataTable.Rows.Find(genreName.ToLower());
            if (row == null)
            {
                return null;
            }

            return row["Artwork"] as byte[];
        }

        public void DeleteGenreArtwork(string genreName)
        {
            DataTable dataTable = DBManager.Instance.GetTable(DBManager._tableEnum.TableGenreArtworks);

            DataRow row = dataTable.Rows.Find(genreName.ToLower());
            if (row != null)
            {
                row.Delete();
                DBManager.Instance.UpdateTable(DBManager._tableEnum.TableGenreArtworks);
            }
        }

        /// <summary>
        /// Stores or replaces rich info keyed by MusicNID. Unlike the other upserts it saves the
        /// whole table, so any other pending rich-info changes are written too. Returns false when
        /// adding a new row throws.
        /// </summary>
        public bool AddMusicRichInfo(RichInfo richInfo)
        {
            bool isNew = true;
            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TableMusicRichInfo];
            DataRow row = null;

            // DB configuration error
            if (dataTable.PrimaryKey.Length <= 0)
            {
                OBRARENLogger.Log("[DBManager] AddMusicRichInfo :  if (richInfoTable.PrimaryKey.Length <= 0)");
            }
            else // OK!! DB configuration is well
            {
                row = dataTable.Rows.Find(richInfo.MusicNID);
                if (row != null)
                {
                    isNew = false;
                }
            }
            if (row == null)
            {
                row = dataTable.NewRow();
            }

            row["MusicNID"] = richInfo.MusicNID;
            row["TrackAMGId"] = richInfo.TrackAMGId;
            row["AlbumTitle"] = richInfo.AlbumTitle;
            row["AlbumArtist"] = richInfo.AlbumArtist;
            row["AlbumReleaseDate"] = richInfo.AlbumReleaseDate;
            row["AlbumLabel"] = richInfo.AlbumLabel;
            row["AlbumRating"] = richInfo.AlbumRating;
            row["AlbumGenre"] = richInfo.AlbumGenre;
            row["AlbumCredits"] = richInfo.AlbumCredits;
            row["AlbumArtwork"] = richInfo.AlbumArtwork;
            row["AbumAMGId"] = richInfo.AbumAMGId;
            row["ArtistName"] = richInfo.ArtistName;
            row["ArtistMembers"] = richInfo.ArtistMembers;
            row["ArtistActiveYear"] = richInfo.ArtistActiveYear;
            row["ArtistBrith"] = richInfo.ArtistBrith;
            row["ArtistDeath"] = richInfo.ArtistDeath;
            row["ArtistGenre"] = richInfo.ArtistGenre;
            row["ArtistStyles"] = richInfo.ArtistStyles;
            row["ArtistArtwork"] = richInfo.ArtistArtwork;
            row["ArtistAMGId"] = richInfo.ArtistAMGId;

            if (isNew)
            {
                try
                {
                    dataTable.Rows.Add(row);
                }
                catch (Exception ex)
                {
                    OBRARENLogger.Log("[DBManager] AddMusicRichInfo[Rows.Add(row)] : " + ex.ToString());
                    return false;
                }
            }
            UpdateTable(_tableEnum.TableMusicRichInfo);

            return true;
        }

        /// <summary>
        /// Deletes a track's rich info and saves. Returns true even when there was none, and false
        /// only for a negative id.
        /// </summary>
        public bool DeleteMusicRichInfo(long musicNID)
        {
            if (musicNID < 0)
            {
                return false;
            }

            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TableMusicRichInfo];
            DataRow row = dataTable.Rows.Find(musicNID);
            if (row != null)
            {
                row.Delete();
                UpdateTable(_tableEnum.TableMusicRichInfo);
            }

            return true;
        }

        /// <summary>
        /// Fills richInfo from the row keyed by its MusicNID and returns true, or returns false and
        /// leaves richInfo unchanged. AlbumRating is set only when the stored text parses as an
        /// int, and picture fields become null when empty.
        /// </summary>
        public bool GetMusicRichInfo(ref RichInfo richInfo)
        {
            DataTable dataTable = _dataSet.Tables[(int)_tableEnum.TableMusicRichInfo];
            DataRow row = dataTable.Rows.Find(richInfo.MusicNID);
            if (row == null)
            {
                return false;
            }

            richInfo.TrackAMGId = row["TrackAMGId"].ToString();
            richInfo.AlbumTitle = row["AlbumTitle"].ToString();
            richInfo.AlbumArtist = row["AlbumArtist"].ToString();
            richInfo.AlbumReleaseDate = row["AlbumReleaseDate"].ToString();
            richInfo.AlbumLabel = row["AlbumLabel"].ToString();
            int value = 0;
            if (Int32.TryParse(row["AlbumRating"].ToString(), out value))
            {
                richInfo.AlbumRating = value;
            }

            richInfo.AlbumGenre = row["AlbumGenre"].ToString();
            richInfo.AlbumCredits = row["AlbumCredits"].ToString();
            richInfo.AlbumArtwork = row["AlbumArtwork"] as byte[];
            richInfo.AbumAMGId = row["AbumAMGId"].ToString();
            richInfo.ArtistName = row["ArtistName"].ToString();
            richInfo.ArtistMembers = row["ArtistMembers"].ToString();
            richInfo.ArtistActiveYear = row["ArtistActiveYear"].ToString();
            richInfo.ArtistBrith = row["ArtistBrith"].ToString();
            richInfo.ArtistDeath = row["ArtistDeath"].ToString();
            richInfo.ArtistGenre = row["ArtistGenre"].ToString();
            richInfo.ArtistStyles = row["ArtistStyles"].ToString();
            richInfo.ArtistArtwork = row["ArtistArtwork"] as byte[];
            richInfo.ArtistAMGId = row["ArtistAMGId"].ToString();

            return true;
        }
        #endregion

        #region (NONE)-9. SQL Statement

        /// <summary>
        /// Doubles single quotes for use inside a quoted literal: O'Neil becomes O''Neil.
        /// </summary>
        public static string MakeArgumentForEqualStatement(string srcString)
        {
            return srcString.Replace("'", "''");
        }

        /// <summary>
        /// Static entry to Make_GoodSQLStatement. It goes through Instance, so the first call
        /// builds the manager.
        /// </summary>
        public static string MakeArgumentForLikeStatement(string srcString)
        {           
            return Instance.Make_GoodSQLStatement(srcString);
        }

        /// <summary>
        /// Escapes text for a LIKE pattern in DataTable expressions without adding wildcards;
        /// callers wrap the result, as in '*' + result + '*'. It applies the same escaping as the
        /// keyword search: quotes doubled, brackets rewritten through two unused characters, and
        /// '*' and '%' put in brackets. "50%" becomes "50[%]".
        /// </summary>
        public string Make_GoodSQLStatement(string sourceStatement)
        {
            sourceStatement = sourceStatement.Replace("'", "''");

            string ex_open = null;
            string ex_close = null;
            int idx;
            // The two free characters hold '[' and ']' while each is rewritten, so the '[' written
            // for one is not rewritten again.
            for (idx = 0; idx < 256; ++idx)
            {
                if (sourceStatement.IndexOf((char)idx) < 0)
                {
                    ex_close = ex_open;
                    ex_open = new string((char)idx, 1);
                    if (ex_close != null)
                        break;
                }
            }

            if (ex_close != null)
            {
                sourceStatement = sourceStatement.Replace("[", ex_open).Replace("]", ex_close).
                    Replace(ex_open, "[[]").Replace(ex_close, "[]]");
            }
            else
            {
                // With fewer than two free codes, the text is dropped and an empty string is
                // returned.
                sourceStatement = "";
            }

            string[] ex_chars = { "*", "%" };
            for (int i = 0; i < ex_chars.Length; i++)
            {
                if (sourceStatement.Contains(ex_chars[i]))
                {
                    sourceStatement = sourceStatement.Replace(ex_chars[i], "[" + ex_chars[i] + "]");
                }
            }

            return sourceStatement;
        }
        #endregion
    }
}
