using System;
using System.Data.SQLite;
using System.IO;

namespace CalleVex.Common.Data
{
    /// <summary>
    /// The database of MTP synchronisation: the log of changes made on the PC to the library
    /// (playlists, items) that the next sync with a device sends to it. It lies beside the media
    /// database, in the per-user application-data folder.
    /// </summary>
    public class MTPSyncDB
    {
        public enum SyncContentType
        {
            Music,
            Photo,
            Image,
            MUSIC_INFO
        }

        public enum ChangeLogType
        {
            New,
            Insert,
            Update,
            Delete
        }

        /// <summary>
        /// How a playlist came into the sync: one the user made, the whole library, or one picked
        /// for the device (the default pick of music or photos included).
        /// </summary>
        public enum PlayListType
        {
            Normal,
            LibraryAll,
            LibraryPhotoAll,
            SelectMusic,
            SelectMusicDefault,
            SelectPhotoDefault
        }

        private static MTPSyncDB _instance;
        private static readonly object _instanceLock = new object();

        private readonly string _connectionString;

        public static MTPSyncDB Instance
        {
            get
            {
                lock (_instanceLock)
                {
                    if (_instance == null)
                    {
                        string dbPath = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Quavilor"), "Kies");
                        Directory.CreateDirectory(dbPath);
                        _instance = new MTPSyncDB(Path.Combine(dbPath, "MTPSync.db"));
                    }
                    return _instance;
                }
            }
        }

        /// <summary>
        /// Opens (and makes, when missing) the sync database in <paramref name="dbFilePath"/>.
        /// </summary>
        public MTPSyncDB(string dbFilePath)
        {
            _connectionString = "Data Source=" + dbFilePath;
            Execute("CREATE TABLE IF NOT EXISTS LocalChangeLog (ID INTEGER PRIMARY KEY AUTOINCREMENT, PlayListID INTEGER, ItemID INTEGER, ContentType INTEGER, ChangeType INTEGER)", null);
        }

        /// <summary>
        /// Logs one change on the PC: item <paramref name="itemID"/> of playlist
        /// <paramref name="playListID"/> (-1: an item outside any playlist) was added, changed or
        /// removed.
        /// </summary>
        public void InsertLocalChangeLog(int playListID, int itemID, SyncContentType contentType, ChangeLogType changeType)
        {
            Execute("INSERT INTO LocalChangeLog (PlayListID, ItemID, ContentType, ChangeType) VALUES (@playList, @item, @content, @change)",
                command =>
                {
                    command.Parameters.AddWithValue("@playList", playListID);
                    command.Parameters.AddWithValue("@item", itemID);
                    command.Parameters.AddWithValue("@content", (int)contentType);
                    command.Parameters.AddWithValue("@change", (int)changeType);
                });
        }

        private void Execute(string sql, Action<SQLiteCommand> bind)
        {
            using (SQLiteConnection connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();
                using (SQLiteCommand command = new SQLiteCommand(sql, connection))
                {
                    if (bind != null)
                        bind(command);
                    command.ExecuteNonQuery();
                }
            }
        }
    }
}
