/*
 * Exercises the database manager on a SQLite file that each test gets in its own temporary
 * application data folder. It builds table schemas from XML, creates and updates tables, reopens
 * the file with a second manager, rebuilds a table whose columns changed, replaces a file that is
 * not a database, and escapes LIKE arguments.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using Kies.Interface.Database;
using Kies.Interface.Util;
using Microsoft.Win32;
using Xunit;

namespace Kies.Common.DBManager.Tests
{
    public class DBManagerTests : IDisposable
    {
        private readonly string _home;
        private readonly string _previous;

        /// <summary>
        /// Runs once for the class, before any test creates a manager.
        /// </summary>
        static DBManagerTests()
        {
            // The program's logger writes through OutputDebugString in kernel32, which Mono lacks:
            // its level, read once from the registry, is set to FATAL for this run, so that it
            // writes nothing; the setting is then put back as it was.
            string root = Kies.Common.Util.RegistryManager.Root;
            // The previous value is kept, or null if there was none.
            object previous = Registry.GetValue(root, "LogLevel", null);
            Registry.SetValue(root, "LogLevel", (int)LOG_LEVEL.FATAL);
            // The first Log call makes the logger read its level while FATAL is set.
            Kies.Common.Util.OBRARENLogger.Log(string.Empty, LOG_LEVEL.DEBUG);
            // Writes the old value back, or deletes the value if there was none.
            if (previous != null)
                Registry.SetValue(root, "LogLevel", previous);
            else
                Registry.CurrentUser.OpenSubKey(@"Software\Quavilor\Kies2.0", true).DeleteValue("LogLevel", false);
        }

        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own folder and
        /// database file.
        /// </summary>
        public DBManagerTests()
        {
            // Mono takes the application data folder, where MSDB.db goes, from XDG_CONFIG_HOME.
            _home = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "DBManagerTest" + Guid.NewGuid().ToString("N"))).FullName;
            _previous = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(_home, "config"));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _previous);
            Directory.Delete(_home, true);
        }

        /// <summary>
        /// Builds a schema whose first column is an INTEGER primary key, NID, followed by the given
        /// columns, all as TEXT. Fails the test if the XML does not load.
        /// </summary>
        private static DBSchema LoadSchema(Kies.Common.DBManager.DBManager db, string table, params string[] columns)
        {
            StringBuilder xml = new StringBuilder("<KiesTableSchema><Table><Name>" + table + "</Name><Columns>");
            xml.Append("<Column><Name>NID</Name><Type>INTEGER</Type><IsPrimary>true</IsPrimary><IsUnique>false</IsUnique></Column>");
            foreach (string c in columns)
                xml.Append("<Column><Name>" + c + "</Name><Type>TEXT</Type><IsPrimary>false</IsPrimary><IsUnique>false</IsUnique></Column>");
            xml.Append("</Columns></Table></KiesTableSchema>");

            DBSchema schema;
            Assert.True(db.LoadTableSchemaFromXML(new MemoryStream(Encoding.UTF8.GetBytes(xml.ToString())), out schema));
            return schema;
        }

        [Fact]
        public void RowsWrittenThroughTheTableAreInTheFileForTheNextManager()
        {
            var db = new Kies.Common.DBManager.DBManager();
            DBSchema schema = LoadSchema(db, "Song", "Title", "Artist");
            // Creating the same table a second time reports TableExists, not an error.
            Assert.Equal(ExecuteResult.ExecuteSuccess, db.CreateTable(schema));
            Assert.Equal(ExecuteResult.TableExists, db.CreateTable(schema));

            // Until SetPrimaryKey, rows are updated by their NID.
            DataTable songs = db.GetTable("Song");
            DataRow row = songs.NewRow();
            row["Title"] = "It's here";
            row["Artist"] = "Someone";
            songs.Rows.Add(row);
            // Writes the new row to the file.
            Assert.True(db.UpdateTable("Song", row));
            // The RowUpdated handler copies SQLite's rowid into the row.
            long nid = Convert.ToInt64(row["NID"]);
            Assert.True(nid > 0);

            row["Artist"] = "Another";
            // Writing the row again after a change updates it, matched by NID.
            Assert.True(db.UpdateTable("Song", row));
            // The overload without a row reports false here.
            Assert.False(db.UpdateTable("Song"));

            // Makes the value usable inside the quoted literal, where the apostrophe in It's would
            // otherwise end the string.
            string title = db.MakeArgumentForEqualStatement("It's here");
            DataTable found = db.GetQueryTable("select * from Song where Title='" + title + "'", "Found");
            Assert.Equal(1, found.Rows.Count);
            Assert.Equal("Another", found.Rows[0]["Artist"]);

            // A second manager reopens the same file and loads the table with its row.
            var again = new Kies.Common.DBManager.DBManager();
            // The row written by the first manager is found through the other manager by its NID.
            Assert.Equal(1L, Convert.ToInt64(again.CommandExecuteScalar("select count(*) from Song where NID=" + nid)));

            // A changed column set drops the table and creates it anew, empty.
            DBSchema changed = LoadSchema(again, "Song", "Title", "Album");
            // Title with Album differs from Title with Artist, so the schema counts as changed.
            Assert.True(again.CheckDBSchemaChanged(changed));
            Assert.Equal(ExecuteResult.ExecuteSuccess, again.CreateTable(changed));
            // The table was created again and is empty.
            Assert.Equal(0L, Convert.ToInt64(again.CommandExecuteScalar("select count(*) from Song")));
            // The loaded table has the new column.
            Assert.True(again.GetTable("Song").Columns.Contains("Album"));
        }

        [Fact]
        public void AFileThatIsNoDatabaseIsReplacedByAnEmptyOne()
        {
            // Same folder and file name that the manager uses under XDG_CONFIG_HOME.
            string folder = Path.Combine(_home, "config") + "\\Quavilor\\Kies";
            Directory.CreateDirectory(folder);
            File.WriteAllText(folder + "\\MSDB.db", "this is not a database file, only text that SQLite can not read as one");

            var db = new Kies.Common.DBManager.DBManager();

            // The manager opens its database despite the bad file, and the new table starts empty.
            Assert.Equal(ExecuteResult.ExecuteSuccess, db.CreateTable(LoadSchema(db, "Memo", "Body")));
            Assert.Equal(0L, Convert.ToInt64(db.CommandExecuteScalar("select count(*) from Memo")));
        }

        [Fact]
        public void LikeArgumentsEscapeBracketsWildcardsAndQuotes()
        {
            var db = new Kies.Common.DBManager.DBManager();

            // [ becomes [[], ] becomes []] and % and * become [%] and [*]. A single quote is
            // doubled: for example "50% o'clock*" gives "50[%] o''clock[*]".
            Assert.Equal("a[[]b[]]c", db.MakeArgumentForLikeStatement("a[b]c"));
            Assert.Equal("50[%] o''clock[*]", db.MakeArgumentForLikeStatement("50% o'clock*"));
        }
    }
}
