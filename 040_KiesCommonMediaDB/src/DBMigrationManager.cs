/*
 * Upgrades an existing local media database in place by running a fixed set of per-table migrators
 * and then dropping tables that are no longer wanted. Migrate first checks that the database and
 * file-format managers were supplied by the plugin host and that the database file exists. It then
 * runs each migrator in list order, rolling back any that reports failure. If anything throws, the
 * error is logged and the database file is deleted. The migrator list is built lazily on first
 * access and shares the manager and host references taken in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

using Kies.Common.Multimedia;
using Kies.Interface.Database;
using Kies.Interface.Multimedia;
using Kies.Common.Util;

namespace Kies.Common.MediaDB
{
    public sealed class DBMigrationManager : IMigrator, IDisposable
    {
        #region Implement IMigrator

        /// <summary>
        /// List of IMigrator. This list contains objects that can migrate database table.
        /// </summary>
        private List<IMigrator> _Migrator;
        /// <summary>
        /// Lazily creates and fills the migrator list on first access, so the managers must already
        /// be set by the constructor before anything reads it.
        /// </summary>
        private IList<IMigrator> Migrators
        {
            get
            {
                if (_Migrator == null)
                {
                    // The field is assigned before InitMigrators runs, so the Migrators calls
                    // inside InitMigrators see a non-null list and add to it instead of
                    // re-entering this branch.
                    _Migrator = new List<IMigrator>();
                    InitMigrators();
                }
                return _Migrator;
            }
        }

        #endregion

        /// <summary>
        /// Gets DB Path
        /// </summary>
        /// <returns>local DB path</returns>
        private string GetDBPath()
        {
            // CreateDirectory does nothing when the folder exists, so calling this repeatedly is
            // harmless; the result is the file MSDB.db inside the Kies folder under the roaming
            // application-data folder.
            string dataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Quavilor";
            Directory.CreateDirectory(dataPath);

            dataPath += @"\Kies";
            Directory.CreateDirectory(dataPath);

            string dbPath = dataPath + @"\MSDB.db";

            return dbPath;
        }

        /// <summary>
        /// Used as the last resort when migration throws; a failure to delete is only logged, so
        /// callers never see an exception from here.
        /// </summary>
        private void DeleteDBFile()
        {
            try
            {
                if (CheckDBExist())
                {
                    File.Delete(this.GetDBPath());
                }
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log(ex.ToString());
            }
        }
        
        /// <summary>
        /// Check Exist Discovery Local DB
        /// </summary>
        /// <returns>DB is exist ? exist(true) : not exist(false)</returns>
        private bool CheckDBExist()
        {
            string dbPath = GetDBPath();
            return File.Exists(dbPath);
        }
        
        #region internal Methods

        /// <summary>
        /// Initialize migrators.
        /// </summary>
        private void InitMigrators()
        {
            // Migrate runs these in the order added: two playlist tables, then music, photo and
            // video, then the three podcast tables. Only the music, photo and video migrators also
            // receive the plugin host.
            Migrators.Add(new PlayListItemsTableMigrator() { DBManager = this.DBManager, FileFormatManager = this.FileFormatManager });
            Migrators.Add(new PlayListPropertyTableMigrator() { DBManager = this.DBManager, FileFormatManager = this.FileFormatManager });
            Migrators.Add(new MusicTableMigrator() { DBManager = this.DBManager, FileFormatManager = this.FileFormatManager, PluginHost = this.PluginHost });
            Migrators.Add(new PhotoTableMigrator() { DBManager = this.DBManager, FileFormatManager = this.FileFormatManager, PluginHost = this.PluginHost });
            Migrators.Add(new VideoTableMigrator() { DBManager = this.DBManager, FileFormatManager = this.FileFormatManager, PluginHost = this.PluginHost });
            Migrators.Add(new PodcastChannelTableMigrator() { DBManager = this.DBManager, FileFormatManager = this.FileFormatManager });
            Migrators.Add(new PodcastPostTableMigrator() { DBManager = this.DBManager, FileFormatManager = this.FileFormatManager });
            Migrators.Add(new PodcastMediaTableMigrator() { DBManager = this.DBManager, FileFormatManager = this.FileFormatManager });
        }

        #endregion

        #region Unused Tables
        /// <summary>
        /// Tables in the first two groups are dropped whenever they exist. Those in the last group
        /// are dropped only when their columns differ from the embedded XML schema named beside
        /// them.
        /// </summary>
        private void RemoveUnusedTables()
        {
            // Old Version Table
            DropTable("App");
            DropTable("PlayListConditions");
            DropTable("ConvertItems");
            DropTable("MusicRichInfo");

            DropTable("MusicGroupInfo");
            DropTable("PhotoGroupInfo");
            DropTable("VideoGroupInfo");

            //Not Used Table
            DropTable("GenreArtworks");
            DropTable("MusicXmlRichInfo");

            // Schema Check
            DropTableByCheckScheme("MusicArtworks", "Kies.Common.MediaDB.XML.MusicArtworksTable.xml");
            DropTableByCheckScheme("TagInfo", "Kies.Common.MediaDB.XML.TagInfoTable.xml");
            DropTableByCheckScheme("TagItems", "Kies.Common.MediaDB.XML.TagItemsTable.xml");
            DropTableByCheckScheme("PodCastChannels", "Kies.Common.MediaDB.XML.PodcastChannels.xml");
            DropTableByCheckScheme("PodCastPosts", "Kies.Common.MediaDB.XML.PodcastPosts.xml");
            DropTableByCheckScheme("PodCastMedias", "Kies.Common.MediaDB.XML.PodcastMedias.xml");
            DropTableByCheckScheme("PodCastGroups", "Kies.Common.MediaDB.XML.PodcastGroups.xml");
        }

        private void DropTable(string name)
        {
            bool isTableExist = DBManager.IsTableExists(name);
            if (isTableExist)
            {
                DBManager.DropTable(name);
            }
        }

        /// <summary>
        /// The table is kept when the check returns null, which happens when the table cannot be
        /// read or the schema resource cannot be loaded. Only a definite mismatch drops it.
        /// </summary>
        private void DropTableByCheckScheme(string name, string schemePath)
        {
            DataTable dataTable = DBManager.GetTable(name);
            bool? isMatch = DataTableMigrator.CheckSchemeMatch(schemePath, DBManager, dataTable);
            if (isMatch == false)
            {
                this.DropTable(name);
            }
        }
        #endregion

        #region IMigrator Members
        /// <summary>
        /// Migrate all tables.
        /// </summary>
        /// <returns></returns>
        public bool Migrate()
        {
            try
            {
                // The constructor leaves both managers null when given a null plugin host, so that
                // case ends here.
                if ((DBManager == null) || (FileFormatManager == null))
                {
                    OBRARENLogger.Log("### ERROR : Database Migration Failed - DBManager or FileFormatManager is not initialized ###");
                    return false;
                }

                // With no database file there is nothing to migrate, and the method reports false
                // without logging.
                if (!CheckDBExist())
                {
                    return false;
                }

                foreach (IMigrator migrator in Migrators)
                {
                    // A migrator that fails is rolled back on its own and the loop continues with
                    // the next one. Its failure does not change the value this method returns.
                    if (!migrator.Migrate())
                    {
                        migrator.Rollback();
                    }
                }

                // Cleanup runs only after every table migrator has finished, so the schema checks
                // see the migrated tables.
                RemoveUnusedTables();
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log(ex.ToString());
                // Any exception during migration deletes the whole database file rather than
                // leaving it partly upgraded.
                DeleteDBFile();
                return false;
            }

            return true;
        }

        public bool Rollback()
        {
            // Asks every migrator to roll back, regardless of whether it ran, and always reports
            // true. Each migrator's own result is ignored.
            foreach (IMigrator migrator in Migrators)
            {
                migrator.Rollback();
            }
            
            return true;
        }

        #endregion

        #region implements IDBManager
        private IDBManager DBManager
        {
            get;
            set;
        }
        #endregion

        #region implements IFileFormatManager

        /// <summary>
        /// FileFormatManager fills file's additional information.
        /// </summary>
        private IFileFormatManager FileFormatManager
        {
            get;
            set;
        }

        #endregion

        #region implement IPluginHost
        //for PortableReader
        private Kies.Interface.Framework.IPluginHost PluginHost
        {
            get;
            set;
        }
        #endregion

        #region constructors & other methods

        /// <summary>
        /// Constructor of DBMigrationManager
        /// </summary>
        /// <param name="pluginHost">plugin host providing the DB and file format managers</param>
        public DBMigrationManager(Kies.Interface.Framework.IPluginHost pluginHost)
        {
            // A null host leaves the managers and plugin host null; the object can still be
            // created, but Migrate will return false.
            if (pluginHost == null)
            {
                return;
            }

            DBManager = pluginHost.CoreDBManager;
            FileFormatManager = pluginHost.FileFormatManager;
            PluginHost = pluginHost;
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // After Clear the backing list stays non-null and empty, so a later Migrate or
            // Rollback on this instance runs no migrators.
            Migrators.Clear();
            GC.Collect();
        }

        #endregion
    }
}
