/*
 * Manages the playlist, smart-playlist condition, tag and contents tables for one media type on
 * top of a host database manager. Constructing with a host calls Init. Init builds each table from
 * an embedded XML schema through CreateTable, then lets a subclass supply the contents schema
 * through LoadTableSchemaXML. It also hooks RowChanged on the contents table so that a changed
 * FilePath is carried into playlist items. Most write methods edit in-memory DataTable rows and
 * then push them through HostDBManager.UpdateTable, while read methods build query text and fetch
 * a new table through GetQueryTable. Playlist and condition lookups are scoped by MyContentsType,
 * so that property must hold the manager's media type before they run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Threading;
using Kies.Common.Metadata;
using Kies.Common.Util;
using Kies.Interface.Database;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.Imaging;
using Kies.Interface.Multimedia.Metadata;
using Kies.Interface.Util;
using System.Data;

namespace Kies.Common.MediaDB
{
    /// <summary>
    /// Base manager for one media type. Subclasses supply the contents schema and table name, and
    /// can override the item hooks.
    /// </summary>
    public class MediaDBManager : IMediaDB, IDisposable
    {
        /// <summary>
        /// CreateTable looks up the created table by these names, and UpdateTable uses them to
        /// choose which table to write. Each name has to match the table its embedded XML schema
        /// creates.
        /// </summary>
        public const String PLAYLIST_TABLE_NAME = "PlaylistProperty";

        public const String PLAYLISTITEM_TABLE_NAME = "PlaylistItems";

        public const String TAGINFO_TABLE_NAME = "TagInfo";

        public const String TAGITEM_TABLE_NAME = "TagItems";

        public const String SMARTPLAYLIST_CONDITION_TABLE_NAME = "SmartPlaylistCondition";

        #region private members
        /// <summary>
        /// Created on first read of FileFormatManger.
        /// </summary>
        private IFileFormatManager _fileFormatManager;
        private IMetadataManager _metadataManager; 
        /// <summary>
        /// Set by CreateTagInfoTable and also exposed as TagInfoDataTable. It stays null if
        /// creation fails.
        /// </summary>
        private DataTable _tagInfoTable;
        private DataTable _tagItemsTable;
        #endregion

        #region public properties
        /// <summary>
        /// Every table operation goes through this host. It must be set before Init runs.
        /// </summary>
        public IDBManager HostDBManager { get; set; }

        /// <summary>
        /// Lazily creates a FileFormat on first access and returns the same instance after that.
        /// </summary>
        public IFileFormatManager FileFormatManger
        {
            get
            {
                if (_fileFormatManager == null)
                    _fileFormatManager = new global::Kies.Common.Metadata.FileFormat();
                return _fileFormatManager;
            }
        }

        /// <summary>
        /// Lazily creates a MetadataManagerFacade on first access.
        /// </summary>
        public IMetadataManager MetadataManager
        {
            get
            {
                if (_metadataManager == null)
                    _metadataManager = new MetadataManagerFacade();
                return _metadataManager;
            }
        } 
        #endregion

        #region static members
        /// <summary>
        /// These are static fields, so they are shared by every MediaDBManager instance.
        /// </summary>
        private static bool _isAutoScanMode = false;
        private static bool _isAddItemWork = false;
        #endregion

        #region auto scan mode, isAddItem etc...
        /// <summary>
        /// The instance properties read and write the shared static fields, so a value set through
        /// one manager is seen by all of them.
        /// </summary>
        public bool IsAutoScanMode { get { return _isAutoScanMode; } set { _isAutoScanMode = value; } }
        public bool IsAddItemWork { get { return _isAddItemWork; } set { _isAddItemWork = value; } }
        #endregion

        /// <summary>
        /// Leaves HostDBManager null and does not call Init. The caller has to set the host and
        /// call Init before any table is available.
        /// </summary>
        public MediaDBManager()
        {
        }

        /// <summary>
        /// Init is virtual, so a subclass override, including its LoadTableSchemaXML, runs here
        /// before the subclass constructor body. Such code cannot depend on fields that the
        /// subclass constructor sets.
        /// </summary>
        public MediaDBManager(IDBManager hostDBManager)
        {
            HostDBManager = hostDBManager;

            Init();
        }

        /// <summary>
        /// Loads a schema from the stream, asks the host to create the table, fetches it by
        /// tableName and applies the schema's primary key. It returns false when the stream or host
        /// is null, when the schema fails to load, when creation reports CreateFailed, or when the
        /// table cannot be fetched. The out table is null in every failing case except the last.
        /// </summary>
        protected bool CreateTable(Stream xmlStream, string tableName, out DataTable dataTable)
        {
            dataTable = null;

            if (xmlStream == null)
                return false;

            if (HostDBManager == null)
                return false;

            DBSchema tableScheme;

            ExecuteResult result;

            if (HostDBManager.LoadTableSchemaFromXML(xmlStream, out tableScheme))
            {
                // Only CreateFailed stops here. Any other result goes on to fetch and use the
                // table by name.
                result = HostDBManager.CreateTable(tableScheme);

                if (result == ExecuteResult.CreateFailed)
                {
                    OBRARENLogger.Log("[## DB ##] Failed to Create Table : " + tableScheme.TableName);
                    return false;
                }
            }
            else
                return false;

            dataTable = HostDBManager.GetTable(tableName);

            if (dataTable == null)
                return false;

            // The primary key is what lets Rows.Find work in UpdateLinkError, DeleteItem,
            // GetPlaylistItem, DeleteTag and the other key lookups.
            HostDBManager.SetPrimaryKey(dataTable, tableScheme);

            return true;
        }

        /// <summary>
        /// Check column in DB.dbchema if new column is added
        /// </summary>
        /// <returns>true if new column is detected</returns>
        public bool CheckDBSchemaChanged(DBSchema dbSchema)
        {
            // Compares in both directions and returns true on the first mismatch. If the table has
            // A,B and the schema has A,B,C, the second loop returns true. If the table has A,B,C
            // and the schema has A,B, the first loop returns true.
            DataTable table = HostDBManager.GetTable(dbSchema.TableName);

            foreach (DataColumn column in table.Columns)
            {
                if (!FindColumnInSchema(column.ColumnName, dbSchema))
                    return true;
            }

            foreach (TableColumnInfo field in dbSchema.columns)
            {
                if (!table.Columns.Contains(field.Name))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Uses string.Equals, an ordinal and case-sensitive comparison of the column name against
        /// each schema column.
        /// </summary>
        private bool FindColumnInSchema(string columnName, DBSchema dbSchema)
        {
            foreach (TableColumnInfo field in dbSchema.columns)
            {
                if (field.Name.Equals(columnName))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// The CreateTable results are ignored. If a resource is missing or creation fails, the
        /// field is left null.
        /// </summary>
        private void CreatePlaylistTables()
        {
            var propertyStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Kies.Common.MediaDB.XML.PlaylistPropertyTable.xml");

            CreateTable(propertyStream, PLAYLIST_TABLE_NAME, out _playlistPropertyTable);

            var itemStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Kies.Common.MediaDB.XML.PlaylistItemsTable.xml");

            CreateTable(itemStream, PLAYLISTITEM_TABLE_NAME, out _playlistItemsTable);
        }

        private void CreateSmartPlayListConditionTable()
        {
            var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Kies.Common.MediaDB.XML.SmartPlaylistConditionTable.xml");

            CreateTable(stream, SMARTPLAYLIST_CONDITION_TABLE_NAME, out _smartPlaylistPropertyTable);
        }

        /// <summary>
        /// The public TagInfoDataTable and TagItemsDataTable properties are set to the same objects
        /// as the private fields.
        /// </summary>
        private void CreateTagInfoTable()
        {
            var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Kies.Common.MediaDB.XML.TagInfoTable.xml");

            CreateTable(stream, TAGINFO_TABLE_NAME, out _tagInfoTable);

            TagInfoDataTable = _tagInfoTable;

            var itemsStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Kies.Common.MediaDB.XML.TagItemsTable.xml");

            CreateTable(itemsStream, TAGITEM_TABLE_NAME, out _tagItemsTable);

            TagItemsDataTable = _tagItemsTable;
        }

        /// <summary>
        /// Order matters. The support tables come first. Then LoadTableSchemaXML must set
        /// SchemaXMLStream and ContentsTableName before the contents table is created. With the
        /// base no-op, the stream stays null, CreateTable returns false, and ContentsDataTable is
        /// null.
        /// </summary>
        public virtual void Init()
        {
            #region Create playlist tables
            CreatePlaylistTables(); 
            #endregion

            #region Create Tag Table
            CreateTagInfoTable(); 
            #endregion

            CreateSmartPlayListConditionTable();

            LoadTableSchemaXML();

            DataTable table;
            CreateTable(SchemaXMLStream, ContentsTableName, out table);
            ContentsDataTable = table;

            #region dataRow event
            // The handler is attached only when the contents table exists. Dispose removes it.
            if (ContentsDataTable != null)
            {
                ContentsDataTable.RowChanged += new DataRowChangeEventHandler(ContentsDataTable_RowChanged);
            } 
            #endregion
        }

        /// <summary>
        /// Only edits of an already-stored row are handled, because only a Modified row has an
        /// Original version to compare. For example, a FilePath that changes from "a.mp3" to
        /// "b.mp3" renames the matching playlist items of this contents type. Changes to any other
        /// column are ignored.
        /// </summary>
        private void ContentsDataTable_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            if (e.Action == DataRowAction.Change && e.Row.RowState == DataRowState.Modified)
            {
                if (e.Row["FilePath", DataRowVersion.Original].ToString() != e.Row["FilePath", DataRowVersion.Current].ToString())
                {
                    RenamePlaylistItem(e.Row["FilePath", DataRowVersion.Original].ToString(), e.Row["FilePath", DataRowVersion.Current].ToString());
                }
            }
        }

        /// <summary>
        /// Base hooks do nothing. The AddItem overloads report success without adding anything.
        /// </summary>
        public virtual void LoadTableSchemaXML() { }

        public virtual bool AddItem(string filePath) { return true; }

        public virtual bool AddItem(string filePath, VideoInfo vInfo) { return true; }

        /// <summary>
        /// Writes LinkError for the row keyed by filePath. A null LinkError reads as empty text and
        /// is always written. A stored value is rewritten only when it differs from bExist. The
        /// method returns false for an empty path, a lookup exception, a missing row, or a value
        /// that is already equal.
        /// </summary>
        public virtual bool UpdateLinkError(string filePath, bool bExist)
        {
            if (string.IsNullOrEmpty(filePath))
                return false;

            DataRow row;

            try
            {
                // Rows.Find throws when the table has no primary key, and accessing Rows throws
                // when ContentsDataTable is null. Both cases are logged and return false.
                row = ContentsDataTable.Rows.Find(filePath);
            }
            catch (Exception e)
            {
                KiesLogger.Log(e.Message);
                return false;
            }

            if (row != null)
            {
                if(string.IsNullOrEmpty(row["LinkError"].ToString()))
                {
                    row.BeginEdit();
                    row["LinkError"] = bExist;
                    row.EndEdit();

                    return HostDBManager.UpdateTable(ContentsTableName, row);
                }
                else
                {
                    // bool.Parse accepts only "True" or "False" text, which is what a stored bool
                    // gives through ToString.
                    if(bExist != bool.Parse(row["LinkError"].ToString()))
                    {
                        row.BeginEdit();
                        row["LinkError"] = bExist;
                        row.EndEdit();

                        return HostDBManager.UpdateTable(ContentsTableName, row);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Removes one contents row together with its tags, its playlist memberships and, later,
        /// its thumbnail file. The result reflects only the final contents-table update.
        /// </summary>
        public virtual bool DeleteItem(string filePath)
        {
            DataRow row;

            try
            {
                row = ContentsDataTable.Rows.Find(filePath);
            }
            catch (Exception e)
            {
                KiesLogger.Log(e.Message);
                return false;
            }

            if (row == null)
                return false;

            // Delete on an Added row removes it from the table outright instead of marking it
            // Deleted. Accepting first turns it into an Unchanged row, which Delete then marks for
            // removal. Pending edits on a Modified row are dropped.
            if (row.RowState != DataRowState.Unchanged)
                row.AcceptChanges();

            // Values must be read before row.Delete, because a Deleted row's current values can no
            // longer be read.
            string thumbnailPath = string.Empty;

            if (MyContentsType == EContentsType.Music)
            {
                thumbnailPath = row["AlbumArtLocalPath"].ToString();
            }
            else if (MyContentsType == EContentsType.Video || MyContentsType == EContentsType.Photo)
            {
                thumbnailPath = row["ThumbnailPath"].ToString();
            }
            else if (MyContentsType == EContentsType.Ebook)
            {
                thumbnailPath = row["CoverImagePath"].ToString();
            }

            #region [Tags] TagItems Remove
            // Music rows are excluded here, so their TagItems rows are not removed.
            if (MyContentsType == EContentsType.Video || MyContentsType == EContentsType.Photo || MyContentsType == EContentsType.Ebook)
            {
                DeleteTagItems(row.Field<string>("FilePath"));
            } 
            #endregion

            row.Delete();

            #region File Delete
            // The file delete is queued on the calling thread's dispatcher at ApplicationIdle. It
            // runs only when that dispatcher processes its queue, and errors there are only
            // logged. Ebook cover images are never deleted.
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    if(MyContentsType != EContentsType.Ebook)
                    {
                        if (!string.IsNullOrEmpty(thumbnailPath))
                        {
                            if (System.IO.File.Exists(thumbnailPath))
                            {
                                System.IO.File.Delete(thumbnailPath);
                            }
                        }
                    }                   
                }
                catch (Exception exception)
                {
                    OBRARENLogger.Log(exception.Message + exception.InnerException);
                }
            }), DispatcherPriority.ApplicationIdle);

            #endregion

            #region [PlaylistItems Table]           
            // Removes the file from every playlist of this contents type before the contents row
            // is written.
            DeletePlaylistItemFromAllPlaylist(filePath);
            #endregion

            return HostDBManager.UpdateTable(ContentsTableName, row);
        }

        /// <summary>
        /// MediaDB가 관리하는 컨텐츠가 변경이 되면 UserPlaylist에도 반영이 되어야 함
        /// </summary>
        /// <param name="filePath"></param>
        public virtual void DeletePlaylistItemFromAllPlaylist(string filePath)
        {
            // DataTable.Select returns an empty array when nothing matches, so in that case the
            // loop does nothing and only the table update runs.
            DataRow[] selectRow = PlaylistItemsTable.Select("ContentsType=" + (int)MyContentsType + " AND FilePath='" + HostDBManager.MakeArgumentForEqualStatement(filePath) + "'");

            if (selectRow == null)
                return;

            foreach (DataRow row in selectRow)
            {
                // Accepting first keeps Added rows in the table as Deleted rows, so the following
                // table update can see them.
                if (row.RowState != DataRowState.Unchanged)
                    row.AcceptChanges();
                row.Delete();
            }

            HostDBManager.UpdateTable(PLAYLISTITEM_TABLE_NAME);
        }

        /// <summary>
        /// Finds the item by its composite key and deletes it. It returns false when the item is
        /// not in the table.
        /// </summary>
        public virtual bool DeletePlaylistItem(string playlistName, string filePath)
        {
            DataRow row = GetPlaylistItem(playlistName, filePath);

            if (row == null)
                return false;

            if (row.RowState != DataRowState.Unchanged)
                row.AcceptChanges();

            row.Delete();

            return HostDBManager.UpdateTable(PLAYLISTITEM_TABLE_NAME, row);
        }

        #region SmartPlayListConditionTable property
        private DataTable _smartPlaylistPropertyTable;

        public DataTable SmartPlaylistConditionTable
        {
            get { return _smartPlaylistPropertyTable; }
        }
        #endregion

        #region PlaylistPropertyTable property
        private DataTable _playlistPropertyTable;

        public DataTable PlaylistPropertyTable
        {
            get { return _playlistPropertyTable; }
        }
        #endregion

        #region PlaylistItemsTable property
        private DataTable _playlistItemsTable;

        public DataTable PlaylistItemsTable
        {
            get { return _playlistItemsTable; }
        }
        #endregion

        /// <summary>
        /// Raised by ExternalAddItemsComplete.
        /// </summary>
        public event OnExternalAddItemsCompleted ExternalAddItemsCompleted;

        public bool UpdateTagInfoDataTable()
        {
            return HostDBManager.UpdateTable(TAGINFO_TABLE_NAME);
        }

        public bool UpdatePlaylistTable()
        {
            return HostDBManager.UpdateTable(PLAYLIST_TABLE_NAME);
        }

        /// <summary>
        /// Writes every pending change in the contents table. The DataRow overload writes just that
        /// row.
        /// </summary>
        public bool UpdateTable()
        {
            return HostDBManager.UpdateTable(ContentsTableName);
        }

        public bool UpdateTable(DataRow dataRow)
        {
            return HostDBManager.UpdateTable(ContentsTableName, dataRow);
        }

        /// <summary>
        /// Writes any table by name. AddTag and the tag delete methods use this overload for the
        /// tag tables.
        /// </summary>
        public bool UpdateTable(string tableName)
        {
            return HostDBManager.UpdateTable(tableName);
        }

        /// <summary>
        /// Creates the item row only if the composite key is not found. An existing row is
        /// rewritten with the same values. A failure in Rows.Add is only logged, the row is still
        /// passed to UpdateTable, and the method always returns true.
        /// </summary>
        public bool AddToPlaylist(string playlistName, string filePath)
        {
            bool isNewRow = false;

            DataRow row = GetPlaylistItem(playlistName, filePath);

            if (row == null)
            {
                row = PlaylistItemsTable.NewRow();
                isNewRow = true;
            }

            row["PlaylistName"] = playlistName;
            row["ContentsType"] = (int)MyContentsType;
            row["FilePath"] = filePath;

            if (isNewRow)
            {
                try
                {
                    PlaylistItemsTable.Rows.Add(row);
                }
                catch (Exception ex)
                {
                    OBRARENLogger.Log("[## DB ##] AddPlayList[Rows.Add(row)] : " + ex.ToString());
                }
            }

            HostDBManager.UpdateTable(PLAYLISTITEM_TABLE_NAME, row);

            return true;
        }

        private DataRow GetPlaylistItem(string playlistName, string filePath)
        {
            // Key values are in PlaylistName, ContentsType, FilePath order, which has to match the
            // primary key order defined by the PlaylistItems schema.
            Object[] key = { playlistName, (int)MyContentsType, filePath };

            DataRow returnRow = null;

            try
            {
                // Find throws when the key count or types do not fit. The exception is logged and
                // the method returns null.
                returnRow = PlaylistItemsTable.Rows.Find(key);
            }
            catch (Exception e)
            {
                OBRARENLogger.Log(e.ToString());
            }

            return returnRow;
        }

        /// <summary>
        /// Called from ContentsDataTable_RowChanged. The rows become Modified, and the whole
        /// PlaylistItems table is then written.
        /// </summary>
        private bool RenamePlaylistItem(string oldFilePath, string newFilePath)
        {
            DataRow[] selectRow = PlaylistItemsTable.Select("ContentsType=" + (int)MyContentsType + " AND FilePath='" + HostDBManager.MakeArgumentForEqualStatement(oldFilePath) + "'");

            if (selectRow == null)
                return false;

            foreach (DataRow row in selectRow)
            {
                row["FilePath"] = newFilePath;
            }

            return HostDBManager.UpdateTable(PLAYLISTITEM_TABLE_NAME);
        }

        /// <summary>
        /// An empty Title returns false. Otherwise the property row is looked up by title and
        /// MyContentsType. ContentsType is then written from the playlist object, and IsNeedRefresh
        /// is set to true on both new and existing rows. Like AddToPlaylist, a Rows.Add failure is
        /// only logged and the method still returns true.
        /// </summary>
        public bool AddPlaylist(PlaylistProperty playlist)
        {
            if (string.IsNullOrEmpty(playlist.Title))
                return false;

            bool isNewRow = false;

            DataRow row = GetPlaylistDataRow(playlist.Title);

            if (row == null)
            {
                row = _playlistPropertyTable.NewRow();
                isNewRow = true;
            }

            row["ContentsType"] = playlist.ContentsType;
            row["PlaylistType"] = playlist.PlaylistType;
            row["PlaylistName"] = playlist.Title;
            row["IsNeedRefresh"] = true;

            if (isNewRow)
            {
                try
                {
                    _playlistPropertyTable.Rows.Add(row);
                }
                catch (Exception ex)
                {
                    OBRARENLogger.Log("[## DB ##] AddPlayList[Rows.Add(row)] : " + ex.ToString());
                }
            }

            HostDBManager.UpdateTable(PLAYLIST_TABLE_NAME, row);

            return true;
        }

        /// <summary>
        /// Removal follows this order: condition rows for Smart or Auto playlists, then the
        /// playlist's items, then the property row. Each step writes its own table. Any exception,
        /// including a non-numeric PlayListType, is logged and returns false.
        /// </summary>
        public bool DeletePlaylist(string playlistName)
        {
            bool result = false;

            try
            {
                DataRow row = GetPlaylistDataRow(playlistName);

                if (row == null)
                    return false;

                EPlaylistType type = (EPlaylistType)int.Parse(row["PlayListType"].ToString());

                if (type == EPlaylistType.Smart || type == EPlaylistType.Auto)
                    DeleteSmartPlaylistCondition(playlistName);

                DeleteAllPlaylistItem(playlistName);

                row.Delete();

                result = HostDBManager.UpdateTable(PLAYLIST_TABLE_NAME);
            }
            catch (Exception e)
            {
                OBRARENLogger.Log(e.ToString());
            }

            return result;
        }

        /// <summary>
        /// There is no AcceptChanges before Delete here. Rows still in the Added state disappear
        /// from the table instead of being marked Deleted.
        /// </summary>
        private bool DeleteAllPlaylistItem(string playlistName)
        {
            string strFilter;

            strFilter = "PlaylistName='" + HostDBManager.MakeArgumentForEqualStatement(playlistName) + "' AND ContentsType=" + (int)MyContentsType;

            DataRow[] selectedRows = _playlistItemsTable.Select(strFilter);

            if (selectedRows == null)
                return false;

            foreach (DataRow row in selectedRows)
            {
                row.Delete();
            }
            return HostDBManager.UpdateTable(PLAYLISTITEM_TABLE_NAME);
        }

        /// <summary>
        /// Only User and Smart playlists can be renamed. Auto or any other type returns false. The
        /// property row's name is changed in memory first, then the items or conditions are
        /// renamed. An exception returns false without writing the property row.
        /// </summary>
        public bool RenamePlaylist(string oldPlaylistName, string newPlaylistName)
        {
            DataRow row = GetPlaylistDataRow(oldPlaylistName);

            if (row == null)
                return false;

            // Field<Int64> requires the PlaylistType column to hold Int64 values. Any other stored
            // type throws here, and this call is outside the try block.
            EPlaylistType type = (EPlaylistType)(int)row.Field<Int64>("PlaylistType");

            if (type != EPlaylistType.User && type != EPlaylistType.Smart)
                return false;

            try
            {
                row["PlaylistName"] = newPlaylistName;

                if (type == EPlaylistType.User)
                {
                    RenameUserPlaylist(oldPlaylistName, newPlaylistName);
                }
                else if (type == EPlaylistType.Smart)
                {
                    RenameSmartPlaylist(oldPlaylistName, newPlaylistName);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
                return false;
            }

            return HostDBManager.UpdateTable(PLAYLIST_TABLE_NAME, row);
        }

        /// <summary>
        /// Looks up the row by the (name, contents type) key. Rows.Find exceptions are not caught
        /// here. DeletePlaylist catches them, but AddPlaylist, RenamePlaylist and
        /// GetSmartPlaylistProperty pass them on.
        /// </summary>
        public DataRow GetPlaylistDataRow(string playlistName)
        {
            Object[] findKey = { playlistName, MyContentsType };

            return PlaylistPropertyTable.Rows.Find(findKey);
        }

        /// <summary>
        /// Joins contents rows with this playlist's PlaylistItems rows of the current contents
        /// type. A file appears at most once per playlist and contents type because of the
        /// PlaylistItems key, so FilePath alone can serve as the result's primary key.
        /// </summary>
        public DataTable GetPlaylistItemsTable(string playlistName)
        {
            String tableAlias = playlistName + "_" + ContentsTableName;

            string query = "select * from " + ContentsTableName + ", PlaylistItems where "
                + ContentsTableName + ".FilePath = PlaylistItems.FilePath "
                + "and PlaylistItems.PlaylistName = '" + HostDBManager.MakeArgumentForEqualStatement(playlistName) + "' and PlaylistItems.ContentsType = " + (int)MyContentsType;

            OBRARENLogger.Log("[CTM] GetPlaylistItemsTable Query Start");

            DataTable table = HostDBManager.GetQueryTable(query, tableAlias);

            OBRARENLogger.Log("[CTM] GetPlaylistItemsTable Query End");

            if (table != null)
            {
                table.PrimaryKey = new DataColumn[] { table.Columns["FilePath"] };
            }

            return table;
        }

        public DataTable GetDuplicateItemsTable()
        {
            // Duplicates are found by joining a few columns with ||. For example, an image with
            // FileSize 1024, Width 64 and Height 48 gives the key "10246448". Different values can
            // therefore join into the same text, and any other type leaves the query
            // empty.
            String tableAlias = "duple_" + ContentsTableName;

            string query = "";

            // Video duplicates are grouped by Title alone. Every branch returns all rows of each
            // duplicate group, ordered by Title.
            if (MyContentsType == EContentsType.Photo)
            {
                query = "select * from " + ContentsTableName + " where (FileSize || Width || Height) in (select FileSize || Width || Height from " + ContentsTableName + " group by FileSize || Width || Height having count(*)  > 1) order by Title";
            }
            else if (MyContentsType == EContentsType.Video)
            {
                query = "select * from " + ContentsTableName + " where Title in (select Title from " + ContentsTableName + " group by Title having count(*)  > 1) order by Title";
            }
            else if (MyContentsType == EContentsType.Music)
            {
                query = "select * from " + ContentsTableName + " where (Title || Artist) in (select Title || Artist from " + ContentsTableName + " group by Title || Artist having count(*)  > 1) order by Title";
            }
            else if (MyContentsType == EContentsType.Ebook)
            {
                query = "select * from " + ContentsTableName + " where (Title || Author) in (select Title || Author from " + ContentsTableName + " group by Title || Author having count(*)  > 1) order by Title";
            }

            DataTable table = HostDBManager.GetQueryTable(query, tableAlias);

            if (table != null)
            {
                // FilePath is the key of the result so that callers can use Rows.Find on it.
                table.PrimaryKey = new DataColumn[] { table.Columns["FilePath"] };
            }

            return table;
        }

        public DataTable GetTagItemsTable()
        {
            return GetTagItemsTable(null, false);
        }

        /// <summary>
        /// Only Photo and Video return a table; any other type returns null. The left outer join
        /// gives one row per file and keyword, and untagged files get Keyword ''. For example, a
        /// file tagged "sea" and "sun" gives two rows, and an untagged file gives one row. This is
        /// why the key is FilePath plus Keyword. isNeedTempTagInfo only changes the result table
        /// name.
        /// </summary>
        public DataTable GetTagItemsTable(string playlistName, bool isNeedTempTagInfo)
        {
            if (MyContentsType != EContentsType.Photo && MyContentsType != EContentsType.Video)
            {
                return null;
            }

            string query = "";

            if (string.IsNullOrEmpty(playlistName))
            {
                query = "select ifnull(t.Keyword , '') as Keyword,* from " + ContentsTableName + " p left outer join TagItems t on t.FilePath = p.FilePath order by t.keyword";
            }
            else
            {
                // When a playlist name is given, only files that appear in that playlist are
                // joined with their tags.
                query = "select ifnull(t.Keyword , '') as Keyword, * "
                        + "from (select p.FilePath as FilePath, * from " + ContentsTableName + " p, PlaylistItems s where s.FilePath = p.FilePath and s.PlaylistName = '" + HostDBManager.MakeArgumentForEqualStatement(playlistName) + "') i " +
                          "Left outer join TagItems t on i.FilePath = t.FilePath "
                         + "Order by Keyword";
            }

            DataTable table = null;

            if (isNeedTempTagInfo)
            {
                table = HostDBManager.GetQueryTable(query, "_Temp_" + ContentsTableName + "_TagTable_");
            }
            else
            {
                table = HostDBManager.GetQueryTable(query, "_" + ContentsTableName + "_TagTable_");
            }

            if (table != null)
                table.PrimaryKey = new DataColumn[] { table.Columns["FilePath"], table.Columns["Keyword"] };

            return table;
        }

        /// <summary>
        /// Counts, for each keyword, how many of the selected files carry it. For files a and b the
        /// query becomes "... WHERE FilePath = 'a' OR FilePath = 'b' GROUP BY Keyword". It returns
        /// null for other media types and for a null or empty selection.
        /// </summary>
        public DataTable GetTagItemsTableForSelectedItems(IEnumerable<DataRowView> items)
        {
            if (MyContentsType != EContentsType.Photo && MyContentsType != EContentsType.Video)
            {
                return null;
            }

            if (items == null || items.Count() == 0)
                return null;

            string query = "SELECT Keyword, COUNT(Keyword) as TagCount from TagItems WHERE ";

            int i = 0;

            foreach (DataRowView dv in items)
            {
                query += "FilePath = '" + HostDBManager.MakeArgumentForEqualStatement(dv["FilePath"].ToString()) + "'";

                // The separator is added after every item except the last, so the OR chain has no
                // trailing OR.
                if (i < items.Count() - 1)
                    query += " OR ";
                i++;
            }

            if (i == items.Count())
                query += " GROUP BY Keyword";

            DataTable table = HostDBManager.GetQueryTable(query, "_TagItemsTable_");

            return table;
        }

        public DataTable GetSmartPlaylistCondition(string playlistName)
        {
            string tableAlias = playlistName + "_" + ContentsTableName;

            // Matches the name with LIKE, using the host's LIKE escaping, and compares
            // ContentsType against quoted text.
            string query = string.Format("select * from SmartPlaylistCondition where PlaylistName Like '{0}' and ContentsType = '{1}'", HostDBManager.MakeArgumentForLikeStatement(playlistName), (int)MyContentsType);

            return HostDBManager.GetQueryTable(query, tableAlias);
        }

        /// <summary>
        /// Returns -1 for a contents type outside the enum or when the property table has no
        /// primary key. Otherwise it returns the largest NOrder of that type plus one.
        /// </summary>
        private int GetNextPlayListOrder(EContentsType contentType)
        {
            if (!Enum.IsDefined(typeof(EContentsType), contentType))
                return -1;

            if (_playlistPropertyTable.PrimaryKey.Length <= 0)
            {
                OBRARENLogger.Log("[## DB ##] GetNextPlayListOrder :  if (playListTable.PrimaryKey.Length <= 0)");
                return -1;
            }

            string result = _playlistPropertyTable.Compute("MAX(NOrder)", @"ContentsType = " + (int)contentType).ToString();

            // With no rows of that type, MAX yields DBNull, whose text is empty, so the first
            // order is 1. With a maximum of 3, the result is 4.
            if (result.Length == 0)
                return 1;
            else
                return (int.Parse(result) + 1);
        }

        /// <summary>
        /// Writes or refreshes the property row through AddPlaylist, then replaces every condition
        /// row. Each condition row repeats the playlist-wide options. GetSmartPlaylistProperty
        /// reads those options from the first row only. The method always returns true.
        /// </summary>
        public bool AddSmartPlaylist(SmartPlaylistProperty playlist)
        {
            //Main Playlist Table
            AddPlaylist(playlist);

            //Condition Playlist
            //기존 Condition 다 지우고 새로 만들어준다.
            DeleteSmartPlaylistCondition(playlist.Title);

            DataRow conditionRow;

            foreach (SmartPlaylistInfo info in playlist.SmartPlaylistConditionList)
            {
                conditionRow = _smartPlaylistPropertyTable.NewRow();

                conditionRow["ContentsType"] = playlist.ContentsType;
                conditionRow["PlaylistName"] = playlist.Title;
                conditionRow["ConditionType"] = info.ConditionType;
                conditionRow["CompareType"] = info.ConditionItem;
                conditionRow["IsRange"] = info.ConditionDetail;
                conditionRow["Detail1"] = info.ConditionValue1;
                conditionRow["Detail2"] = info.ConditionValue2;
                conditionRow["IsCheckAndOrCondition"] = playlist.IsCheckAndOrCondition;
                conditionRow["IsCheckLimit"] = playlist.IsCheckLimit;
                conditionRow["IsCheckCondition"] = playlist.IsCheckCondition;
                conditionRow["DetailLimit"] = playlist.strDetailLimit;
                conditionRow["OrderLimit"] = playlist.orderLimit;
                conditionRow["PropertyLimit"] = playlist.propertyLimit;
                // The ID is computed after the previous condition row was added, so IDs rise by
                // one per row. With an existing maximum of 7, two new conditions get 8 and 9.
                conditionRow["tID"] = GetSmartPlayListInsertID();
                try
                {
                    _smartPlaylistPropertyTable.Rows.Add(conditionRow);
                }
                catch (Exception ex)
                {
                    OBRARENLogger.Log("[## DB ##] AddSmartPlayListCondition[Rows.Add(row)] : " + ex.ToString());
                }

                // Each condition row is written as soon as it is added, instead of in one batch
                // after the loop.
                HostDBManager.UpdateTable(SMARTPLAYLIST_CONDITION_TABLE_NAME, conditionRow);
            }

            return true;
        }

        /// <summary>
        /// Select with a sort lists current rows, which excludes Deleted ones, by tID descending.
        /// The first row gives the largest tID plus one, and an empty table gives 0.
        /// </summary>
        private int GetSmartPlayListInsertID()
        {
            string query = string.Format("tID > '-1'");

            string sort = "tID desc";

            DataRow[] findRow = _smartPlaylistPropertyTable.Select(query, sort);

            if (findRow == null)
                return -1;

            foreach (DataRow row in findRow)
            {
                int lastID = int.Parse(row["tID"].ToString());
                int newID = lastID + 1;

                return newID;
            }

            return 0;
        }

        private bool DeleteSmartPlaylistCondition(string playlistName)
        {
            // The filter uses LIKE on the name and tests this manager's contents type, so only
            // condition rows of this contents type are removed.
            string deleteQuery = string.Format("PlaylistName Like '{0}' AND ContentsType = {1}", HostDBManager.MakeArgumentForLikeStatement(playlistName), (int)MyContentsType);

            // No AcceptChanges is called before Delete here. Condition rows that were never
            // written are simply removed from the table.
            DataRow[] findRow = _smartPlaylistPropertyTable.Select(deleteQuery);

            if (findRow == null)
                return false;

            foreach (DataRow row in findRow)
            {
                row.Delete();
            }

            return HostDBManager.UpdateTable(SMARTPLAYLIST_CONDITION_TABLE_NAME);
        }

        /// <summary>
        /// Renames every condition row of the old name and this contents type, writing each row
        /// separately. A failure is printed to the console and the loop goes on. The method always
        /// returns true.
        /// </summary>
        public bool RenameSmartPlaylist(string oldPlaylistName, string newPlaylistName)
        {
            string selExpr = string.Format("PlaylistName Like '{0}' AND ContentsType = {1}", HostDBManager.MakeArgumentForLikeStatement(oldPlaylistName), (int)MyContentsType);

            DataRow[] findRow = _smartPlaylistPropertyTable.Select(selExpr);

            if (findRow == null)
                return false;

            foreach (DataRow row in findRow)
            {
                try
                {
                    row["PlaylistName"] = newPlaylistName;

                    HostDBManager.UpdateTable(SMARTPLAYLIST_CONDITION_TABLE_NAME, row);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.ToString());
                }
            }

            return true;
        }

        public bool RenameUserPlaylist(string oldPlaylistName, string newPlaylistName)
        {
            //old Playlist item 의 playlistitem table의 playlist이름만 바꾼다.
            HostDBManager.CommandExecuteScalar("Update PlaylistItems SET PlaylistName='" + HostDBManager.MakeArgumentForEqualStatement(newPlaylistName) + "' WHERE PlaylistName='" + HostDBManager.MakeArgumentForEqualStatement(oldPlaylistName) + "' AND ContentsType=" + (int)MyContentsType);

            // The database was already updated by the SQL command above, so the in-memory rows are
            // renamed to match. Rows that were Unchanged are accepted again so that a later table
            // update does not write them a second time. Rows with pending edits keep those edits.
            foreach (DataRow row in PlaylistItemsTable.Select("PlaylistName='" + HostDBManager.MakeArgumentForEqualStatement(oldPlaylistName) + "' AND ContentsType=" + (int)MyContentsType))
            {
                bool wasUnchanged = row.RowState == DataRowState.Unchanged;
                row["PlaylistName"] = newPlaylistName;
                if (wasUnchanged)
                    row.AcceptChanges();
            }

            return true;
        }

        /// <summary>
        /// Makes sure the keyword exists in TagInfo and writes it immediately. It then links the
        /// keyword to the file in TagItems. The method returns false when the keyword or path is
        /// empty, or when the link already exists. In both of those cases a new keyword has still
        /// been added to TagInfo.
        /// </summary>
        public bool AddTag(TagInfo tagInfo)
        {
            if (string.IsNullOrEmpty(tagInfo.Keyword))
                return false;

            string strQuery = string.Format("Keyword = '{0}'", HostDBManager.MakeArgumentForEqualStatement(tagInfo.Keyword));

            if (_tagInfoTable.Select(strQuery).Length == 0)
            {
                DataRow rowTagTable = _tagInfoTable.NewRow();

                rowTagTable["Keyword"] = tagInfo.Keyword;

                _tagInfoTable.Rows.Add(rowTagTable);

                UpdateTable(TAGINFO_TABLE_NAME);
            }

            if (string.IsNullOrEmpty(tagInfo.FilePath))
                return false;

            strQuery = string.Format("Keyword = '{0}' and FilePath = '{1}'", HostDBManager.MakeArgumentForEqualStatement(tagInfo.Keyword), HostDBManager.MakeArgumentForEqualStatement(tagInfo.FilePath));

            if (_tagItemsTable.Select(strQuery).Length > 0)
                return false;
            
            DataRow rowTagItem = _tagItemsTable.NewRow();

            rowTagItem["Keyword"] = tagInfo.Keyword;

            rowTagItem["FilePath"] = tagInfo.FilePath;

            _tagItemsTable.Rows.Add(rowTagItem);

            UpdateTable(TAGITEM_TABLE_NAME);

            return true;
        }

        /// <summary>
        /// Deletes the keyword from TagInfo only. TagItems rows that use the keyword are not
        /// touched.
        /// </summary>
        public bool DeleteTag(string keyword)
        {
            if (!string.IsNullOrEmpty(keyword))
            {
                DataRow row = _tagInfoTable.Rows.Find(keyword);

                if (row == null)
                    return false;

                if (row.RowState != DataRowState.Unchanged)
                    row.AcceptChanges();

                row.Delete();

                UpdateTable(TAGINFO_TABLE_NAME);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes every tag link of one file. DeleteItem uses it for Video, Photo and Ebook rows.
        /// </summary>
        public bool DeleteTagItems(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
                return false;

            DataRow[] rows = _tagItemsTable.Select("FilePath = '" + HostDBManager.MakeArgumentForEqualStatement(filePath) + "'");

            if (rows == null)
                return false;

            foreach (DataRow row in rows)
            {
                if (row.RowState != DataRowState.Unchanged)
                    row.AcceptChanges();

                row.Delete();
            }

            return UpdateTable(TAGITEM_TABLE_NAME);
        }

        public bool DetachTagFromFile(string keyword, string filePath)
        {
            if (string.IsNullOrEmpty(keyword) || string.IsNullOrEmpty(filePath))
                return false;

            // Key values are in Keyword, FilePath order, which has to match the TagItems primary
            // key order.
            object[] key = { keyword, filePath };

            DataRow row = _tagItemsTable.Rows.Find(key);

            if (row == null)
                return false;

            if (row.RowState != DataRowState.Unchanged)
                row.AcceptChanges();

            row.Delete();

            return UpdateTable(TAGITEM_TABLE_NAME);
        }

        /// <summary>
        /// Checks TagItems rather than TagInfo, so it is true only while at least one file carries
        /// the keyword.
        /// </summary>
        public bool IsExistTag(string tag)
        {
            if (string.IsNullOrEmpty(tag))
                return false;

            try
            {
                DataRow[] rows = _tagItemsTable.Select(string.Format("Keyword='{0}'", HostDBManager.MakeArgumentForEqualStatement(tag)));

                if (rows == null || rows.Length == 0)
                    return false;
            }
            catch (Exception e)
            {
                OBRARENLogger.Log(e.ToString());
            }

            return true;
        }

        /// <summary>
        /// Re-finds the row by its FilePath in ContentsDataTable. The given row can therefore come
        /// from a query table, for example one returned by GetPlaylistItemsTable, and the edit
        /// still lands on the stored contents row.
        /// </summary>
        public void SetDataRowValue(DataRow dataRow, string columnName, Object value)
        {
            string filepath = dataRow["FilePath"].ToString();

            SetDataRowValue(filepath, columnName, value);
        }

        /// <summary>
        /// EndEdit raises RowChanged, so setting FilePath through this method also renames the
        /// matching playlist items. A lookup exception or a missing row does nothing.
        /// </summary>
        public void SetDataRowValue(string filePath, string columnName, Object value)
        {
            if (string.IsNullOrEmpty(filePath))
                return;

            DataRow row;

            try
            {
                row = ContentsDataTable.Rows.Find(filePath);
            }
            catch (Exception e)
            {
                KiesLogger.Log(e.Message);
                return;
            }

            if (row != null)
            {
                row.BeginEdit();
                row[columnName] = value;
                row.EndEdit();
                HostDBManager.UpdateTable(ContentsTableName, row);
            }
        }

        /// <summary>
        /// Used as the ContentsType part of every playlist and condition lookup and of the
        /// duplicate and tag queries.
        /// </summary>
        public EContentsType MyContentsType { get; set; }

        /// <summary>
        /// Builds a SmartPlaylistProperty from the property row and its condition rows. The third
        /// constructor argument is true only when the stored PlaylistType is Smart. It returns null
        /// when the playlist does not exist.
        /// </summary>
        public SmartPlaylistProperty GetSmartPlaylistProperty(string playlistName)
        {
            DataRow Playlist = GetPlaylistDataRow(playlistName);

            if (Playlist == null)
                return null;

            SmartPlaylistProperty playlist = new SmartPlaylistProperty(playlistName, (EContentsType)(int)(Playlist.Field<Int64>("ContentsType")), (int)(Playlist.Field<Int64>("PlaylistType")) == (int)EPlaylistType.Smart);

            //SmartPlayListCondition
            playlist.SmartPlaylistConditionList = new ObservableCollection<SmartPlaylistInfo>();
            bool bCheckSmartPlaylistOption = true;

            string conditionQuery = string.Format("PlaylistName Like '{0}' AND ContentsType = {1}", HostDBManager.MakeArgumentForLikeStatement(playlistName), (int)MyContentsType);

            DataRow[] rows = SmartPlaylistConditionTable.Select(conditionQuery);

            try
            {
                foreach (DataRow row in rows)
                {
                    // Playlist-wide options are taken from the first condition row only, since
                    // AddSmartPlaylist writes the same options on every row. With no condition
                    // rows, the options keep their defaults.
                    if (bCheckSmartPlaylistOption)
                    {
                        playlist.IsCheckAndOrCondition = (bool)row["IsCheckAndOrCondition"];
                        playlist.IsCheckCondition = (bool)row["IsCheckCondition"];
                        playlist.IsCheckLimit = (bool)row["IsCheckLimit"];

                        playlist.orderLimit = (LimitType)int.Parse(row["OrderLimit"].ToString());
                        playlist.propertyLimit = (LimitProperty)int.Parse(row["PropertyLimit"].ToString());
                        playlist.strDetailLimit = row["DetailLimit"].ToString();

                        bCheckSmartPlaylistOption = false;
                    }

                    SmartPlaylistInfo condition = new SmartPlaylistInfo();

                    condition.ConditionDetail = (bool)row["IsRange"];
                    condition.ConditionValue1 = row["Detail1"].ToString();
                    condition.ConditionValue2 = row["Detail2"].ToString();
                    condition.ConditionType = (SmartPlayCondition)int.Parse(row["ConditionType"].ToString());
                    condition.ConditionItem = (ConditionCompare)int.Parse(row["CompareType"].ToString());

                    playlist.SmartPlaylistConditionList.Add(condition);
                }
            }
            catch (Exception)
            {

            }

            return playlist;
        }

        /// <summary>
        /// Set in CreateTagInfoTable to the same table as _tagInfoTable.
        /// </summary>
        public DataTable TagInfoDataTable
        {
            get;
            private set;
        }

        public DataTable TagItemsDataTable
        {
            get;
            private set;
        }

        /// <summary>
        /// Set by Init. It stays null when the contents table could not be created.
        /// </summary>
        public DataTable ContentsDataTable { get; set; }

        /// <summary>
        /// Must be set by LoadTableSchemaXML before Init creates the contents table. It is also
        /// used in queries and table names.
        /// </summary>
        public string ContentsTableName { get; set; }

        /// <summary>
        /// Must be set by LoadTableSchemaXML. Init passes it to CreateTable.
        /// </summary>
        public Stream SchemaXMLStream { get; set; }

        /// <summary>
        /// Raises ExternalAddItemsCompleted only if there is at least one subscriber.
        /// </summary>
        public void ExternalAddItemsComplete()
        {
            if (ExternalAddItemsCompleted != null)
                ExternalAddItemsCompleted();
        }

        public IImageHelper ImageHelper { get; set; }

        public virtual void Dispose()
        {
            if (ContentsDataTable != null)
            {
                // Removing a new delegate works because delegates compare equal when their target
                // and method match. This detaches the handler that Init added.
                ContentsDataTable.RowChanged -= new DataRowChangeEventHandler(ContentsDataTable_RowChanged);
            }
        }

    }
}
