using System;
using System.Collections.Generic;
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
            // A partnership is one device's sync relation; LastLocalLogID is the last PC change
            // already sent to that device.
            Execute("CREATE TABLE IF NOT EXISTS Partnership (Name TEXT PRIMARY KEY, LastLocalLogID INTEGER)", null);
            Execute("CREATE TABLE IF NOT EXISTS SyncPlayList (Partnership TEXT, PlayListID INTEGER, Name TEXT, PlayListType INTEGER)", null);
            // Changes on the device, by its object id (PUOID), still to be taken to the PC.
            Execute("CREATE TABLE IF NOT EXISTS DeviceChangeLog (ID INTEGER PRIMARY KEY AUTOINCREMENT, Partnership TEXT, DevID TEXT, ContentType INTEGER, ChangeType INTEGER)", null);
            // Which device object holds which PC file.
            Execute("CREATE TABLE IF NOT EXISTS ItemMap (Partnership TEXT, ContentType INTEGER, LocalPath TEXT, DevID TEXT)", null);
        }

        /// <summary>
        /// A change on the device: its log entry and the device's object id.
        /// </summary>
        public class DeviceItem
        {
            public int LogID { get; set; }
            public string DevID { get; set; }
        }

        /// <summary>
        /// A PC file to copy to the device, with its place in the whole sync (Current of Total).
        /// </summary>
        public class LocalItem
        {
            public string FilePath { get; set; }
            public int Current { get; set; }
            public int Total { get; set; }
        }

        public bool HasPartnership(string partnershipName)
        {
            return Scalar("SELECT COUNT(*) FROM Partnership WHERE Name = @name",
                command => command.Parameters.AddWithValue("@name", partnershipName)) > 0;
        }

        /// <summary>
        /// Starts a partnership; the PC changes logged before it are not sent (the first sync
        /// picks its playlists itself).
        /// </summary>
        public void MakePartnership(string partnershipName)
        {
            Execute("INSERT OR REPLACE INTO Partnership (Name, LastLocalLogID) VALUES (@name, (SELECT IFNULL(MAX(ID), 0) FROM LocalChangeLog))",
                command => command.Parameters.AddWithValue("@name", partnershipName));
        }

        /// <summary>
        /// The playlists that the user picked for the device (not the default ones).
        /// </summary>
        public void GetPlayLists(string partnershipName, ref List<int> playListIDs)
        {
            List<int> ids = playListIDs;
            Query("SELECT PlayListID FROM SyncPlayList WHERE Partnership = @name AND PlayListType = @type",
                command =>
                {
                    command.Parameters.AddWithValue("@name", partnershipName);
                    command.Parameters.AddWithValue("@type", (int)PlayListType.SelectMusic);
                },
                reader => ids.Add(Convert.ToInt32(reader[0])));
        }

        public void InsertPlayList(string partnershipName, int playListID, string playListName, PlayListType playListType)
        {
            Execute("INSERT INTO SyncPlayList (Partnership, PlayListID, Name, PlayListType) VALUES (@name, @id, @title, @type)",
                command =>
                {
                    command.Parameters.AddWithValue("@name", partnershipName);
                    command.Parameters.AddWithValue("@id", playListID);
                    command.Parameters.AddWithValue("@title", playListName);
                    command.Parameters.AddWithValue("@type", (int)playListType);
                });
        }

        public string GetPlayListName(string partnershipName, int playListID)
        {
            string name = null;
            Query("SELECT Name FROM SyncPlayList WHERE Partnership = @name AND PlayListID = @id",
                command =>
                {
                    command.Parameters.AddWithValue("@name", partnershipName);
                    command.Parameters.AddWithValue("@id", playListID);
                },
                reader => { if (name == null) name = reader[0] as string; });
            return name;
        }

        public void DeletePlayList(string partnershipName, int playListID, PlayListType playListType)
        {
            Execute("DELETE FROM SyncPlayList WHERE Partnership = @name AND PlayListID = @id AND PlayListType = @type",
                command =>
                {
                    command.Parameters.AddWithValue("@name", partnershipName);
                    command.Parameters.AddWithValue("@id", playListID);
                    command.Parameters.AddWithValue("@type", (int)playListType);
                });
        }

        /// <summary>
        /// The PC playlist that takes the files new on the device: the default playlist of music
        /// or of photos; -1 when there is none.
        /// </summary>
        public int GetDevicePlayList(string partnershipName, SyncContentType contentType)
        {
            PlayListType type = contentType == SyncContentType.Music ? PlayListType.SelectMusicDefault : PlayListType.SelectPhotoDefault;
            int id = -1;
            Query("SELECT PlayListID FROM SyncPlayList WHERE Partnership = @name AND PlayListType = @type",
                command =>
                {
                    command.Parameters.AddWithValue("@name", partnershipName);
                    command.Parameters.AddWithValue("@type", (int)type);
                },
                reader => { if (id == -1) id = Convert.ToInt32(reader[0]); });
            return id;
        }

        public void InsertDeviceChangeLog(string partnershipName, string devID, SyncContentType contentType, ChangeLogType changeType)
        {
            Execute("INSERT INTO DeviceChangeLog (Partnership, DevID, ContentType, ChangeType) VALUES (@name, @dev, @content, @change)",
                command =>
                {
                    command.Parameters.AddWithValue("@name", partnershipName);
                    command.Parameters.AddWithValue("@dev", devID);
                    command.Parameters.AddWithValue("@content", (int)contentType);
                    command.Parameters.AddWithValue("@change", (int)changeType);
                });
        }

        public void GetDeviceNewItems(string partnershipName, SyncContentType contentType, ref List<DeviceItem> items)
        {
            GetDeviceItems(partnershipName, contentType, ChangeLogType.New, items);
        }

        public void GetDeviceUpdateItems(string partnershipName, SyncContentType contentType, ref List<DeviceItem> items)
        {
            GetDeviceItems(partnershipName, contentType, ChangeLogType.Update, items);
        }

        private void GetDeviceItems(string partnershipName, SyncContentType contentType, ChangeLogType changeType, List<DeviceItem> items)
        {
            Query("SELECT ID, DevID FROM DeviceChangeLog WHERE Partnership = @name AND ContentType = @content AND ChangeType = @change ORDER BY ID",
                command =>
                {
                    command.Parameters.AddWithValue("@name", partnershipName);
                    command.Parameters.AddWithValue("@content", (int)contentType);
                    command.Parameters.AddWithValue("@change", (int)changeType);
                },
                reader => items.Add(new DeviceItem { LogID = Convert.ToInt32(reader[0]), DevID = reader[1] as string }));
        }

        public void DeleteDeviceChangeLog(string partnershipName, int logID)
        {
            Execute("DELETE FROM DeviceChangeLog WHERE Partnership = @name AND ID = @id",
                command =>
                {
                    command.Parameters.AddWithValue("@name", partnershipName);
                    command.Parameters.AddWithValue("@id", logID);
                });
        }

        /// <summary>
        /// The PC file that device object <paramref name="devID"/> holds; empty when none.
        /// </summary>
        public void GetLocalByDevice(string partnershipName, SyncContentType contentType, string devID, ref string localPath)
        {
            localPath = FindMap(partnershipName, contentType, "DevID", devID, "LocalPath") ?? "";
        }

        /// <summary>
        /// Tidies the device change log before it is taken to the PC: a change logged twice is
        /// kept once, and a change of an object that holds no PC file is dropped, since there is
        /// nothing on the PC to change.
        /// </summary>
        public void AdjustChangeLog(string partnershipName)
        {
            Execute("DELETE FROM DeviceChangeLog WHERE Partnership = @name AND ID NOT IN (SELECT MIN(ID) FROM DeviceChangeLog WHERE Partnership = @name GROUP BY DevID, ContentType, ChangeType)",
                command => command.Parameters.AddWithValue("@name", partnershipName));
            Execute("DELETE FROM DeviceChangeLog WHERE Partnership = @name AND ChangeType = @update AND DevID NOT IN (SELECT DevID FROM ItemMap WHERE Partnership = @name)",
                command =>
                {
                    command.Parameters.AddWithValue("@name", partnershipName);
                    command.Parameters.AddWithValue("@update", (int)ChangeLogType.Update);
                });
        }

        /// <summary>
        /// Sends the PC changes logged since the last sync to the device through the given jobs:
        /// files new in a synced playlist are copied (and put in the device's playlist), changed
        /// files updated, files taken out of a playlist taken out of the device's one, and a
        /// synced playlist that the device lacks is made there. <paramref name="progress"/> gets
        /// (current, total, "n/total", file name) for each change.
        /// </summary>
        public void ProcessChangeLog(string partnershipName,
            Func<int, int, string, string, bool> progress,
            Func<object, string> copyToDevice,
            Func<object, string> deleteFromDevice,
            Func<int, int, string, bool> processLocalUpdate,
            Func<object, string> getDevicePlayLists,
            Func<int, string, bool> createDevicePlayList,
            Func<string, bool> deleteDevicePlayList,
            Func<string, string, bool> addItemToPlayList,
            Func<string, string, bool> deleteItemFromPlayList)
        {
            int lastLogID = Scalar("SELECT IFNULL(MAX(LastLocalLogID), 0) FROM Partnership WHERE Name = @name",
                command => command.Parameters.AddWithValue("@name", partnershipName));

            Dictionary<int, string> playLists = new Dictionary<int, string>();
            Query("SELECT PlayListID, Name FROM SyncPlayList WHERE Partnership = @name",
                command => command.Parameters.AddWithValue("@name", partnershipName),
                reader => playLists[Convert.ToInt32(reader[0])] = reader[1] as string);

            // The device lists its playlists by name, one after another, separated by '|'.
            string devicePlayListText = getDevicePlayLists(null) ?? "";
            List<string> devicePlayLists = new List<string>(devicePlayListText.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries));

            List<int[]> changes = new List<int[]>();
            Query("SELECT ID, PlayListID, ItemID, ContentType, ChangeType FROM LocalChangeLog WHERE ID > @last ORDER BY ID",
                command => command.Parameters.AddWithValue("@last", lastLogID),
                reader => changes.Add(new int[] { Convert.ToInt32(reader[0]), Convert.ToInt32(reader[1]), Convert.ToInt32(reader[2]), Convert.ToInt32(reader[3]), Convert.ToInt32(reader[4]) }));

            // Only changes of the synced playlists, and those outside any playlist, are sent.
            changes.RemoveAll(change => change[1] != -1 && !playLists.ContainsKey(change[1]));

            for (int i = 0; i < changes.Count; i++)
            {
                int playListID = changes[i][1];
                SyncContentType contentType = (SyncContentType)changes[i][3];
                ChangeLogType changeType = (ChangeLogType)changes[i][4];
                EContentsType contentsType = contentType == SyncContentType.Music ? EContentsType.Music : EContentsType.Photo;
                string filePath = DBManager.Instance.GetFilePath(changes[i][2], contentsType);
                string devID = FindMap(partnershipName, contentType, "LocalPath", filePath, "DevID");
                string playListName = playListID == -1 ? null : playLists[playListID];
                bool onDevice = playListName != null && devicePlayLists.Contains(playListName);

                progress(i * 100, changes.Count * 100, (i + 1).ToString() + "/" + changes.Count.ToString(), Path.GetFileName(filePath));

                if (changeType == ChangeLogType.New || changeType == ChangeLogType.Insert)
                {
                    if (devID == null && filePath != "")
                    {
                        devID = copyToDevice(new LocalItem { FilePath = filePath, Current = i + 1, Total = changes.Count });
                        // A cancelled copy answers "CANCEL": the rest of the log stays for the next sync.
                        if (devID == "CANCEL")
                            return;
                        AddMap(partnershipName, contentType, filePath, devID);
                    }
                    if (onDevice)
                        addItemToPlayList(filePath, playListName);
                }
                else if (changeType == ChangeLogType.Update)
                {
                    if (devID != null)
                        processLocalUpdate(changes[i][2], (int)contentType, devID);
                }
                else if (changeType == ChangeLogType.Delete)
                {
                    if (onDevice)
                    {
                        deleteItemFromPlayList(filePath, playListName);
                    }
                    else if (playListID == -1 && devID != null)
                    {
                        deleteFromDevice(devID);
                        Execute("DELETE FROM ItemMap WHERE Partnership = @name AND DevID = @dev",
                            command =>
                            {
                                command.Parameters.AddWithValue("@name", partnershipName);
                                command.Parameters.AddWithValue("@dev", devID);
                            });
                    }
                }
            }

            // A synced playlist that the device does not hold yet is made there, with its files.
            foreach (KeyValuePair<int, string> playList in playLists)
            {
                if (!devicePlayLists.Contains(playList.Value))
                    createDevicePlayList(playList.Key, playList.Value);
            }

            if (changes.Count > 0)
            {
                Execute("UPDATE Partnership SET LastLocalLogID = @last WHERE Name = @name",
                    command =>
                    {
                        command.Parameters.AddWithValue("@last", changes[changes.Count - 1][0]);
                        command.Parameters.AddWithValue("@name", partnershipName);
                    });
            }
        }

        private void AddMap(string partnershipName, SyncContentType contentType, string localPath, string devID)
        {
            Execute("INSERT INTO ItemMap (Partnership, ContentType, LocalPath, DevID) VALUES (@name, @content, @path, @dev)",
                command =>
                {
                    command.Parameters.AddWithValue("@name", partnershipName);
                    command.Parameters.AddWithValue("@content", (int)contentType);
                    command.Parameters.AddWithValue("@path", localPath);
                    command.Parameters.AddWithValue("@dev", devID);
                });
        }

        /// <summary>
        /// Reads column <paramref name="resultColumn"/> of the map entry whose
        /// <paramref name="keyColumn"/> (a fixed column name) holds <paramref name="key"/>.
        /// </summary>
        private string FindMap(string partnershipName, SyncContentType contentType, string keyColumn, string key, string resultColumn)
        {
            string result = null;
            Query("SELECT " + resultColumn + " FROM ItemMap WHERE Partnership = @name AND ContentType = @content AND " + keyColumn + " = @key",
                command =>
                {
                    command.Parameters.AddWithValue("@name", partnershipName);
                    command.Parameters.AddWithValue("@content", (int)contentType);
                    command.Parameters.AddWithValue("@key", key);
                },
                reader => { if (result == null) result = reader[0] as string; });
            return result;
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

        private int Scalar(string sql, Action<SQLiteCommand> bind)
        {
            using (SQLiteConnection connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();
                using (SQLiteCommand command = new SQLiteCommand(sql, connection))
                {
                    bind(command);
                    return Convert.ToInt32(command.ExecuteScalar());
                }
            }
        }

        private void Query(string sql, Action<SQLiteCommand> bind, Action<SQLiteDataReader> read)
        {
            using (SQLiteConnection connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();
                using (SQLiteCommand command = new SQLiteCommand(sql, connection))
                {
                    bind(command);
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                            read(reader);
                    }
                }
            }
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
