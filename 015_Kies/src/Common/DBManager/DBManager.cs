/*
 * Keeps a local SQLite database mirrored in one shared in-memory DataSet. On construction it opens
 * a database file under the user's application-data folder, loads every user table into the
 * DataSet, and builds one data adapter per table whose insert, update and delete commands are
 * generated from that table's columns. Callers edit rows in the DataSet and push them back through
 * UpdateTable, which finds the table's adapter and lets it run those commands; after each insert
 * the new row id is copied into the row's NID column. Creating (from a column schema, possibly
 * read from XML), dropping, renaming and re-querying tables each keep the adapter list and the
 * DataSet in step. The connection, command object, DataSet and transaction counter are static, so
 * every instance and thread works through the same ones.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading;
using System.Xml;
using Kies.Common.Util;
using Kies.Interface.Database;
using System.Data.SQLite;

namespace Kies.Common.DBManager
{
    public sealed class DBManager : IDBManager
    {
        /// <summary>
        /// Returns the static _dataSet, so every instance sees the same tables; GetQueryTable fills
        /// through this property.
        /// </summary>
        public DataSet DataSet          // DataSet은 하나만 운영, 일관성 보장
        {
            get { return _dataSet; }
        }


        // singleton
        private static Object singletonLock = new Object();

        // 이 클래스에선 하나의 Connection만 사용, 모든 Thread는 접속해서 이 Connection을 사용
        private static SQLiteConnection _dbConnect;
        private static SQLiteCommand _dbCommand;
        /// <summary>
        /// Kept so the constructor can delete the database file when the first Initialize fails.
        /// </summary>
        private string _dbFilePath = "";

        /// <summary>
        /// Number of Begin calls not yet matched by a Commit; only the Begin that raises it to 1
        /// and the Commit that lowers it to 0 reach SQLite.
        /// </summary>
        private static int _transactionCount = 0;

        // 상태에 따라 변화가 가능한 정보(by Connectino & TableData), 즉, Connection 및 TableDataAdapter가 변경될 가능성 있는 경우, 재사용을 위해 백업
        public class TableDataAdapterInfo
        {
            public string tableName;
            public SQLiteDataAdapter dataAdapter;

            /// <summary>
            /// DoUpdate and GetTableDataAdapterInfo match tables through this value with a
            /// case-sensitive Equals, unlike the case-insensitive duplicate check in CreateTable.
            /// </summary>
            public override string ToString()
            {
                return tableName;
            }
        }

        /// <summary>
        /// Statements ExecuteDBCommand can issue; Begin and Commit also move _transactionCount.
        /// </summary>
        public enum _dbCommandEnum
        {
            Begin = 0,
            Commit = 1,
            Vacuum = 2,
            CountChangesOn = 3,
            CountChangesOff = 4,
            SynchronousOn = 5,
            SynchronousOff = 6,
        }

        /// <summary>
        /// One entry per table loaded or created; the list is replaced by a new empty one on each
        /// Initialize call that gets past opening the connection.
        /// </summary>
        private List<TableDataAdapterInfo> _tableDataAdapterList;               // DataAdapter의 재사용을 위해 저장해 놓음

        private static DataSet _dataSet = new DataSet();       // DataSet

        /// <summary>
        /// Creates the two nested folders if needed, then points the connection at MSDB.db inside
        /// them; the connection is only opened later, by Initialize.
        /// </summary>
        public DBManager()
        {
            // Database file & folder check. Create if not exists.

            String folder = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Quavilor";

            Directory.CreateDirectory(folder);
            folder += "\\Kies";
            Directory.CreateDirectory(folder);

            String dbConnectString;

            dbConnectString = "Data Source=" + folder + "\\MSDB.db";

            _dbConnect = new SQLiteConnection(dbConnectString);

            _dbFilePath = folder + "\\MSDB.db";

            // When opening or loading fails, the database file is deleted and Initialize runs once
            // more on the fresh, empty file; errors from the delete or the retry are only logged.
            if (false == Initialize())
            {
                try
                {
                    File.Delete(_dbFilePath);
                    Initialize();
                }
                catch (Exception ex)
                {
                    OBRARENLogger.Log("[DBManager]" + ex.ToString());
                }
            }
        }

        /// <summary>
        /// Opens the connection and loads every table with its adapter, returning false on any
        /// failure; after a failed load it clears the DataSet rows and closes the connection so the
        /// constructor's retry can open it again.
        /// </summary>
        private bool Initialize()
        {
            // Database connection open
            try
            {
                _dbConnect.Open();
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("[DBManager]" + ex.ToString());
                Console.WriteLine(ex);
                return false;
            }

            try
            {
                // transaction state 관리용 command 생성
                _dbCommand = _dbConnect.CreateCommand();

                // DataSet의 모든 테이블에 대해서 Data Reading 및 DataAdapter 생성
                _dbCommand.CommandText = "select count(name) from sqlite_master where type='table' and name not like '%sqlite%'";

                Convert.ToInt32(_dbCommand.ExecuteScalar());

                _tableDataAdapterList = new List<TableDataAdapterInfo>();

                // The '%sqlite%' pattern leaves out SQLite's internal tables such as
                // sqlite_sequence, along with any user table whose name contains that text.
                _dbCommand.CommandText = "select name from sqlite_master where type='table' and name not like '%sqlite%'";
                using (SQLiteDataReader rdr = _dbCommand.ExecuteReader())
                {
                    while (rdr.Read())
                    {
                        string name = rdr.GetString(rdr.GetOrdinal("name"));
                        // Each table is filled into the DataSet and gets its adapter while this
                        // reader is still open on the same connection.
                        SetSQLiteDataAdapter(name);
                    }
                }

                // Database Weeding을 위한 설정.
                ExecuteDBCommand(_dbCommandEnum.CountChangesOff);
                // With synchronous=OFF SQLite hands writes to the operating system without waiting
                // for them to reach disk, giving faster writes at the cost of durability on power
                // loss.
                ExecuteDBCommand(_dbCommandEnum.SynchronousOff);
            }
            catch (Exception e)
            {
                OBRARENLogger.Log("[DBManager]" + e.ToString());
                Console.WriteLine(e);
                // Clear empties the rows of tables already filled but keeps the table objects, so
                // the retry's Fill loads into empty tables.
                if (_dataSet != null) _dataSet.Clear();
                _dbConnect.Close();
                return false;
            }

            return true;
        }

        private void SetSQLiteDataAdapter(string tableName)
        {
            TableDataAdapterInfo info = new TableDataAdapterInfo();
            info.tableName = tableName;

            // Select Command
            string selectcmd = "select * from " + tableName;
            info.dataAdapter = new SQLiteDataAdapter(selectcmd, _dbConnect);
            // After every inserted row the handler copies SQLite's generated row id back into the
            // row.
            info.dataAdapter.RowUpdated += Adapter_RowUpdated;

            // Fill Table
            info.dataAdapter.Fill(_dataSet, tableName);
            // The entry is added before its commands are set; they are assigned to the same
            // adapter object, so the listed entry sees them.
            _tableDataAdapterList.Add(info);

            // Insert Command
            SQLiteCommand command = new SQLiteCommand(MakeInsertString(tableName), _dbConnect);
            // SetParameter adds a parameter for every column, NID included; the insert text leaves
            // NID out so SQLite assigns it, while the update's @NID takes the row's current NID
            // value.
            info.dataAdapter.InsertCommand = SetParameter(command, tableName);

            // Modify Command
            command = new SQLiteCommand(MakeModifyString(tableName) + " where NID=@NID", _dbConnect);
            info.dataAdapter.UpdateCommand = SetParameter(command, tableName);

            // Delete Command
            command = new SQLiteCommand("delete from " + tableName + " where NID=@NID", _dbConnect);
            command.Parameters.Add("@NID", DbType.Int64, 0, "NID");
            info.dataAdapter.DeleteCommand = command;

            if (info.dataAdapter == null)
                OBRARENLogger.Log("[DBManager] Initialize : if (info.dataAdapter == null)");
        }

        /// <summary>
        /// After an insert, reads last_insert_rowid() on the shared connection and stores it in the
        /// row's NID column so the DataSet row carries the database key; the table must therefore
        /// have an NID column.
        /// </summary>
        private static void Adapter_RowUpdated(object sender, System.Data.Common.RowUpdatedEventArgs e)
        {
            if (e.StatementType == StatementType.Insert)
            {
                _dbCommand.CommandText = "SELECT last_insert_rowid()";
                e.Row["NID"] = _dbCommand.ExecuteScalar();
            }
        }

        #region privates

        /// <summary>
        /// Maps by full type name; any other type, such as Int32, Double or DateTime, falls back to
        /// DbType.String.
        /// </summary>
        private static DbType ConvertType(Type t)
        {
            if (t.FullName.Equals("System.String"))
            {
                return DbType.String;
            }
            else if (t.FullName.Equals("System.Int64"))
            {
                return DbType.Int64;
            }
            else if (t.FullName.Equals("System.Byte[]"))
            {
                return DbType.Binary;
            }
            else if (t.FullName.Equals("System.Boolean"))
            {
                return DbType.Boolean;
            }

            return DbType.String;
        }

        /// <summary>
        /// Adds one "@"+column parameter per DataTable column, bound to that source column with
        /// size 0, and returns the same command so callers can assign it directly.
        /// </summary>
        private static SQLiteCommand SetParameter(SQLiteCommand command, string tableName)
        {
            foreach (DataColumn column in _dataSet.Tables[tableName].Columns)
            {
                command.Parameters.Add("@" + column.ColumnName, ConvertType(column.DataType), 0, column.ColumnName);
            }

            return command;
        }

        private static string MakeInsertString(string tableName)
        {
            string cmdstr;

            cmdstr = "insert into " + tableName + "(";
            foreach (DataColumn c in _dataSet.Tables[tableName].Columns)
            {
                if (c.ColumnName.Equals("NID"))
                    continue;
                cmdstr += c.ColumnName + ", ";
            }
            cmdstr = cmdstr.Substring(0, cmdstr.Length - 2) + ") values(";
            foreach (DataColumn c in _dataSet.Tables[tableName].Columns)
            {
                if (c.ColumnName.Equals("NID"))
                    continue;
                cmdstr += "@" + c.ColumnName + ",";
            }
            cmdstr = cmdstr.Substring(0, cmdstr.Length - 1) + ")";

            return cmdstr;
        }

        private static string MakeModifyString(string tableName)
        {
            string cmdstr;

            cmdstr = "update " + tableName + " set ";
            foreach (DataColumn c in _dataSet.Tables[tableName].Columns)
            {
                if (c.ColumnName.Equals("NID"))
                    continue;

                cmdstr += c.ColumnName + "=@" + c.ColumnName + ",";
            }
            cmdstr = cmdstr.Substring(0, cmdstr.Length - 1);

            return cmdstr;
        }


        private void ExecuteDBCommand(_dbCommandEnum dbCommandEnum)
        {

            switch (dbCommandEnum)
            {
                case _dbCommandEnum.Begin:
                    _dbCommand.CommandText = "BEGIN;";

                    // Increment is atomic, and BEGIN is sent only when the count becomes 1; for
                    // Begin, Begin, Commit, Commit the count goes 1 (BEGIN sent), 2, 1, 0 (COMMIT
                    // sent).
                    Interlocked.Increment(ref _transactionCount);
                    OBRARENLogger.Log("DBManager> Begin : TransactionCount" + _transactionCount);
                    if (_transactionCount > 1)
                        return;     // nested transaction은 지원하지 않으므로 1번의 BEGIN;만 수행한다.
                    break;

                case _dbCommandEnum.Commit:
                    _dbCommand.CommandText = "COMMIT;";

                    Interlocked.Decrement(ref _transactionCount);
                    OBRARENLogger.Log("DBManager> Commit : TransactionCount" + _transactionCount);
                    if (_transactionCount > 0)
                        return;     // nested transaction은 지원하지 않으므로 1번의 COMMIT만 실제 commit을 유발한다.
                    else if (_transactionCount < 0)
                    {
                        // A Commit with no open Begin drives the count to -1; it is put back to 0
                        // and nothing is sent.
                        Interlocked.Increment(ref _transactionCount);
                        return;
                    }
                    break;

                case _dbCommandEnum.Vacuum:
                    _dbCommand.CommandText = "VACUUM;";
                    break;

                case _dbCommandEnum.CountChangesOn:
                    _dbCommand.CommandText = "PRAGMA count_changes=ON;";
                    break;

                case _dbCommandEnum.CountChangesOff:
                    _dbCommand.CommandText = "PRAGMA count_changes=OFF;";
                    break;

                case _dbCommandEnum.SynchronousOn:
                    _dbCommand.CommandText = "PRAGMA synchronous=ON;";
                    break;

                case _dbCommandEnum.SynchronousOff:
                    _dbCommand.CommandText = "PRAGMA synchronous=OFF;";
                    break;

                default:
                    // Values outside the enum return without executing anything.
                    return;
            }

            _dbCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Builds and runs CREATE TABLE from the column list, then loads the new empty table and
        /// its adapter so UpdateTable works on it at once; a table of the same name with the same
        /// columns gives TableExists, one with different columns is dropped with its rows and
        /// recreated.
        /// </summary>
        private ExecuteResult CreateTable(string tableName, TableColumnInfo[] columns)
        {
            // Parameter validation
            if (String.IsNullOrEmpty(tableName) || _tableDataAdapterList == null)
            {
                // Fails when the name is empty or when Initialize never built the adapter list.
                return ExecuteResult.CreateFailed;
            }

            bool doExist = false;

            // 중복 생성을 막는다
            foreach (TableDataAdapterInfo info in _tableDataAdapterList)
            {
                // Compared case-insensitively, matching SQLite, which treats table names that way.
                if (info.tableName.ToLowerInvariant().Equals(tableName.ToLowerInvariant()))
                {
                    doExist = true;
                    break;
                }
            }

            // DB에 Table 정보가 남아 있어도, DataSet이 비어있으면 이전 테이블이 그대로 남아 있지 않음을 의미하고, 이 경우, 이전 테이블을 제과하고, 새로운 테이블을 생성한다.
            // DB에 Table 정보가 남아있고, DataSet이 비어 있지 않는 경우, 이전 테이블과 횐경이 모두 완전하게 남아있음을 의미하고, 신규 생성을 하지 않는다.
            if (doExist)
            {
                // CheckDBSchemaChanged compares column names only, so a change in a column's type
                // or key flags alone keeps the existing table.
                if (CheckDBSchemaChanged(tableName, columns))
                {
                    DropTable(tableName);
                }
                else
                {
                    return ExecuteResult.TableExists;
                }
            }

            string primaryKeyString = "";

            // For columns NID INTEGER (primary) and Name TEXT (unique) the finished text is
            // "Create Table T(NID INTEGER, Name TEXT UNIQUE, PRIMARY KEY(NID AUTOINCREMENT))".
            _dbCommand.CommandText = "Create Table " + tableName + "(";

            if (columns != null)
            {
                for (int i = 0; i < columns.Length; i++)
                {
                    if (i > 0)
                    {
                        _dbCommand.CommandText += ", ";
                    }

                    _dbCommand.CommandText += columns[i].Name + " " + columns[i].Type;

                    if (columns[i].IsPrimary)
                    {
                        if (!String.IsNullOrEmpty(primaryKeyString))        // primary key가 복수일 수 있으므로
                        {
                            primaryKeyString += ",";
                        }
                        primaryKeyString += columns[i].Name;
                        // AUTOINCREMENT is appended only to a key column named exactly "NID".
                        if (columns[i].Name.CompareTo("NID") == 0)
                        {
                            primaryKeyString += " AUTOINCREMENT";
                        }
                    }

                    if (columns[i].IsUnique)
                    {
                        _dbCommand.CommandText += " UNIQUE";
                    }
                }
            }

            // Primary key 생성
            if (primaryKeyString.Length > 0)
            {
                // Several key columns are listed comma-separated, as in "PRIMARY KEY(A,B)".
                _dbCommand.CommandText += ", PRIMARY KEY(" + primaryKeyString + ")";
            }

            _dbCommand.CommandText += ")";


            int result = 0;

            // Table 생성
            try
            {
                result = _dbCommand.ExecuteNonQuery();

                if (result == -1)
                {
                    return ExecuteResult.CreateFailed;
                }

                // Loads the new table into the DataSet and builds its adapter; a failure here is
                // caught below and reported as CreateFailed even though the table now exists in
                // the file.
                SetSQLiteDataAdapter(tableName);
            }
            catch (Exception e)
            {
                OBRARENLogger.Log(e.ToString());
                return ExecuteResult.CreateFailed;
            }

            return ExecuteResult.ExecuteSuccess;
        }

        /// <summary>
        /// Expects a KiesTableSchema root holding Table, whose Name child gives the table name and
        /// whose Columns child holds one element per column with Name, Type, IsPrimary and
        /// IsUnique. Returns false for unreadable XML, a missing node, an empty name or no columns;
        /// a column missing one of its fields throws inside the try and also gives false, and
        /// TableName may already be set then.
        /// </summary>
        public bool LoadTableSchemaFromXML(Stream xmlStream, out DBSchema dbSchema)
        {
            dbSchema.TableName = string.Empty;
            dbSchema.columns = null;
            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs and entities are not fetched while loading.
            doc.XmlResolver = null;

            try
            {
                doc.Load(xmlStream);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return false;
            }

            try
            {
                XmlNode rootNode = null, node = null, colRootNode = null;
                int nodeCount = 0, colCount = 0;
                TableColumnInfo column;

                rootNode = doc.SelectSingleNode("/KiesTableSchema");
                if (rootNode == null)
                {
                    return false;
                }

                node = rootNode.SelectSingleNode("Table");
                if (node == null)
                {
                    return false;
                }

                foreach (XmlNode n in node.ChildNodes)
                {
                    if (n.Name.Equals("Name"))
                    {
                        dbSchema.TableName = n.InnerText;
                    }
                    else if (n.Name.Equals("Columns"))
                    {
                        colRootNode = n;
                        // The columns array is sized from this child count; if Table has several
                        // Columns elements, the last one is used.
                        nodeCount = n.ChildNodes.Count;
                    }
                }

                if (String.IsNullOrEmpty(dbSchema.TableName) || nodeCount == 0)
                {
                    return false;
                }

                dbSchema.columns = new TableColumnInfo[nodeCount];

                foreach (XmlNode col in colRootNode.ChildNodes)
                {
                    column = new TableColumnInfo();

                    column.Name = col.SelectSingleNode("Name").InnerText;
                    column.Type = col.SelectSingleNode("Type").InnerText;
                    // bool.Parse accepts "true"/"false" in any letter case; any other text throws
                    // and the method returns false.
                    column.IsPrimary = bool.Parse(col.SelectSingleNode("IsPrimary").InnerText);
                    column.IsUnique = bool.Parse(col.SelectSingleNode("IsUnique").InnerText);
                    dbSchema.columns[colCount] = column;
                    colCount++;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return false;
            }
            return true;
        }

        public ExecuteResult CreateTable(DBSchema schema)
        {
            return CreateTable(schema.TableName, schema.columns);
        }

        /// <summary>
        /// Finds the DataTable and its adapter, then has the adapter write either every pending
        /// change in the table (null rows) or only the given rows; it returns true only when at
        /// least one row was written, so a table with no changes also gives false.
        /// </summary>
        private bool DoUpdate(string tableName, DataRow[] dataRows)
        {
            // Parameter validation
            DataTable table = GetTable(tableName);
            if (table == null) // 한 번 GetTable을 해준다
            {
                OBRARENLogger.Log("[DBManager] UpdateTable : if (table == null)");
                return false;
            }

            SQLiteDataAdapter adapter = null;

            foreach (TableDataAdapterInfo info in _tableDataAdapterList)
            {
                // The name match is case-sensitive; when no adapter matches, adapter stays null,
                // Update throws, and the catch below returns false.
                if (info.ToString().Equals(tableName))
                {
                    adapter = info.dataAdapter;
                    break;
                }
            }

            OBRARENLogger.Log("[DBManager] UpdateTable = " + tableName);

            try
            {
                int count = 0;
                if (dataRows == null)
                {
                    count = adapter.Update(table);
                }
                else
                {
                    count = adapter.Update(dataRows);
                }

                return count > 0;
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("[DBManager] UpdateTable Error = " + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Runs the given query and fills its result into the DataSet under tableName, first
        /// removing any table already there, so the result holds only this query's rows; errors are
        /// only logged and the return is whatever GetTable then finds, possibly null.
        /// </summary>
        public DataTable GetQueryTable(string query, string tableName)
        {
            // Select Command
            SQLiteDataAdapter taskDataAdapter = new SQLiteDataAdapter(query, _dbConnect);
            try
            {
                DataTable dt = GetTable(tableName);
                if (dt != null)
                {
                    dt.Clear();
                    _dataSet.Tables.Remove(tableName);
                }

                taskDataAdapter.Fill(this.DataSet, tableName);
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("[DB] GetQueryTable Error" + ex.ToString());
            }

            return GetTable(tableName);
        }

        /// <summary>
        /// '=' 문에 ' 문자를 사용할 때 처리
        /// </summary>
        /// <param name="srcString"></param>
        /// <returns></returns>
        public string MakeArgumentForEqualStatement(string srcString)
        {
            // Doubles single quotes for use inside a SQL string literal, e.g. it's becomes it''s;
            // null or empty input gives "".
            if (!String.IsNullOrEmpty(srcString))
            {
                return srcString.Replace("'", "''");
            }

            return "";
        }

        /// <summary>
        ///  Like 문에 ' 문자를 사용할 때 처리
        /// </summary>
        /// <param name="sourceStatement"></param>
        /// <returns></returns>
        public string MakeArgumentForLikeStatement(string sourceStatement)
        {
            // After doubling quotes, '[' becomes "[[]", ']' becomes "[]]" and each '*' or '%' is
            // wrapped as "[*]" or "[%]"; e.g. a[b]% gives a[[]b[]][%].
            sourceStatement = sourceStatement.Replace("'", "''");

            string leftBracket = null;
            string rightBracket = null;

            // Picks the first two code points from 0 to 255 that do not occur in the text, the
            // earlier in rightBracket and the later in leftBracket; for ordinary text these are 0
            // and 1.
            for (int i = 0; i < 256; i++)
            {
                if (sourceStatement.IndexOf((char)i) < 0)
                {
                    rightBracket = leftBracket;
                    leftBracket = new string((char)i, 1);
                    if (rightBracket != null)
                    {
                        break;
                    }
                }
            }

            if (rightBracket != null)
            {
                // Brackets go through these placeholders first because replacing '[' with "[[]"
                // directly would let the following ']' replacement rewrite the ']' it just added.
                sourceStatement = sourceStatement.Replace(@"[", leftBracket).Replace(@"]", rightBracket).Replace(leftBracket, @"[[]").Replace(rightBracket, @"[]]");
            }
            else
            {
                // If fewer than two unused code points exist in that range, the result is empty.
                sourceStatement = "";
            }

            // The wildcard wrapping runs last, so the brackets it adds are not escaped again.
            string[] chars = new string[] { "*", "%" };

            for (int i = 0; i < chars.Length; i++)
            {
                if (sourceStatement.Contains(chars[i]))
                {
                    sourceStatement = sourceStatement.Replace(chars[i], "[" + chars[i] + "]");
                }
            }

            return sourceStatement;
        }


        #endregion privates

        #region interface implementations
        public bool IsTableExists(string tableName)
        {
            // Checks only the in-memory DataSet, not the database file.
            return _dataSet.Tables.Contains(tableName);
        }

        public DataTable GetTable(string tableName)
        {
            DataTable t = null;

            try
            {
                if (_dataSet.Tables.Contains(tableName))
                {
                    t = _dataSet.Tables[tableName];
                }
            }
            catch (Exception e)
            {
                OBRARENLogger.Log(e.ToString());
            }

            return t;
        }

        public bool UpdateTable(string tableName)
        {
            return DoUpdate(tableName, null);
        }

        public bool UpdateTable(string tableName, DataRow dataRow)
        {
            // Wrapping the single row limits the write to that row's change.
            DataRow[] rows = new DataRow[] { dataRow };

            return DoUpdate(tableName, rows);
        }

        public bool UpdateTable(string tableName, DataRow[] dataRows)
        {
            return DoUpdate(tableName, dataRows);
        }

        public void SetPrimaryKey(DataTable table, DBSchema schema)
        {
            SetPrimaryKey(table, schema.columns);
        }

        /// <summary>
        /// Makes the schema's primary columns the DataTable's key, then replaces the adapter's
        /// update and delete commands with ones that find the database row by the key columns'
        /// original values, so rows whose key was edited still match; a failure to set the key is
        /// only printed, and the commands are still rebuilt from whatever key the table has.
        /// </summary>
        private void SetPrimaryKey(DataTable table, TableColumnInfo[] tableSchema)
        {
            List<DataColumn> keyCol = new List<DataColumn>();

            foreach (TableColumnInfo info in tableSchema)
            {
                if (info.IsPrimary)
                {
                    DataColumn dataCol = table.Columns[info.Name];
                    keyCol.Add(dataCol);
                }
            }

            if (keyCol.Count > 0)
            {
                DataColumn[] keyList = keyCol.ToArray();
                try
                {
                    table.PrimaryKey = keyList;
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.ToString());
                }

                this.SetUpdateCommand(table.TableName);
                this.SetDeleteCommand(table.TableName);
            }

            keyCol.Clear();
        }

        private SQLiteDataAdapter GetTableDataAdapter(string tableName)
        {
            TableDataAdapterInfo info = GetTableDataAdapterInfo(tableName);

            if (info != null)
                return info.dataAdapter;
            else
                return null;
        }

        /// <summary>
        /// Returns the first entry whose name matches exactly, or null.
        /// </summary>
        private TableDataAdapterInfo GetTableDataAdapterInfo(string tableName)
        {
            foreach (TableDataAdapterInfo info in _tableDataAdapterList)
            {
                if (info.ToString().Equals(tableName))
                    return info;
            }
            return null;
        }

        /// <summary>
        /// DataSet의 Primary Key 상태를 파악하여 Command를 생성해줌
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="commandString"></param>
        /// <returns></returns>
        private SQLiteCommand GetCompletedCommand(string tableName, string commandString)
        {
            commandString += " where  ";

            DataTable table = GetTable(tableName);

            bool firstFlag = false;

            foreach (DataColumn dc in table.PrimaryKey)
            {
                if (firstFlag)
                {
                    commandString += " AND ";
                }
                commandString += dc.ColumnName + "=@Previous" + dc.ColumnName;
                firstFlag = true;
            }

            SQLiteCommand command = new SQLiteCommand(commandString, _dbConnect);

            foreach (DataColumn dc in table.PrimaryKey)
            {
                SQLiteParameter p = command.Parameters.Add("@Previous" + dc.ColumnName, ConvertType(dc.DataType), 0, dc.ColumnName);
                // Original version means the value as loaded or last accepted, before any pending
                // edit.
                p.SourceVersion = DataRowVersion.Original;
            }

            return command;
        }

        private void SetUpdateCommand(string tableName)
        {
            string commandString = MakeModifyString(tableName);

            SQLiteCommand command = GetCompletedCommand(tableName, commandString);

            // Set Parameter
            SetParameter(command, tableName);
            SQLiteDataAdapter adapter = GetTableDataAdapter(tableName);

            if (adapter != null)
            {
                adapter.UpdateCommand = command;
            }
        }

        private void SetDeleteCommand(string tableName)
        {
            string commandString = "delete from " + tableName;

            SQLiteCommand command = GetCompletedCommand(tableName, commandString);

            SQLiteDataAdapter adapter = GetTableDataAdapter(tableName);
            if (adapter != null)
            {
                adapter.DeleteCommand = command;
            }
        }

        /// <summary>
        /// Renames in the database, drops the old adapter entry and builds a fresh one that loads
        /// the table under its new name; the new adapter uses the NID-based commands, so key-based
        /// commands set earlier by SetPrimaryKey do not carry over.
        /// </summary>
        public ExecuteResult RenameTable(string oldTableName, string newTableName)
        {
            string stmt = string.Format("ALTER TABLE {0} RENAME TO {1}", oldTableName, newTableName);
            try
            {
                this.CommandExecuteNonQuery(stmt);
                TableDataAdapterInfo info = GetTableDataAdapterInfo(oldTableName);
                _tableDataAdapterList.Remove(info);
                SetSQLiteDataAdapter(newTableName);
            }
            catch (Exception e)
            {
                OBRARENLogger.Log(e.ToString());
                return ExecuteResult.UpdateFailed;
            }

            return ExecuteResult.ExecuteSuccess;
        }

        /// <summary>
        /// The DataSet table and the adapter entry are removed only after DROP TABLE succeeds, so a
        /// failed drop leaves both in place.
        /// </summary>
        public ExecuteResult DropTable(string tableName)
        {
            try
            {
                this.CommandExecuteNonQuery("DROP TABLE " + tableName);
            }
            catch (Exception e)
            {
                OBRARENLogger.Log(e.ToString());
                return ExecuteResult.DeleteFailed;
            }

            if (this.IsTableExists(tableName))
            {
                this.DataSet.Tables.Remove(this.DataSet.Tables[tableName]);
            }
            TableDataAdapterInfo info = GetTableDataAdapterInfo(tableName);
            if (info != null)
            {
                _tableDataAdapterList.Remove(info);
            }

            return ExecuteResult.ExecuteSuccess;
        }
        #endregion

        #region DateTime 변환 함수
        /// <summary>
        /// Parses only the text before the first space, so any time part is dropped and the result
        /// is midnight of that day; text that does not parse is logged and gives DateTime.Today.
        /// </summary>
        public DateTime ConvertStringToDateTime(string dateTimeString)
        {
            int timeStartIndex = dateTimeString.IndexOf(' ');

            if (timeStartIndex < 0)
            {
                timeStartIndex = dateTimeString.Length;
            }
            try
            {
                return DateTime.Parse(dateTimeString.Substring(0, timeStartIndex));
            }
            catch (Exception e)
            {
                OBRARENLogger.Log("[CTM] ConvertStringToDateTime error" + e.ToString());
            }
            return DateTime.Today;
        }

        public object CommandExecuteScalar(string commandText)
        {
            // Runs any statement on the shared connection, inside whatever transaction Begin has
            // opened.
            _dbCommand.CommandText = commandText;
            return _dbCommand.ExecuteScalar();
        }

        public int CommandExecuteNonQuery(string commandText)
        {
            _dbCommand.CommandText = commandText;
            return _dbCommand.ExecuteNonQuery();
        }

        public bool CheckDBSchemaChanged(DBSchema dbSchema)
        {
            return CheckDBSchemaChanged(dbSchema.TableName, dbSchema.columns);
        }

        /// <summary>
        /// Returns true when the column name sets differ in either direction, comparing names
        /// exactly and case-sensitively; e.g. a table with NID, Name against a schema with NID,
        /// Name, Age gives true because Age is missing. It gives false when the table is not loaded
        /// or columns is null.
        /// </summary>
        public bool CheckDBSchemaChanged(string tableName, TableColumnInfo[] columns)
        {
            DataTable table = GetTable(tableName);

            if (table == null || columns == null) return false;

            // DataTable의 모든 Column은 columns에 존재해야 함
            foreach (DataColumn column in table.Columns)
            {
                if (FindColumnInTableColumns(column.ColumnName, columns) == false)
                {
                    return true;
                }
            }

            // columns의 모든 Column는 DataColumn에 존재해야 함
            foreach (TableColumnInfo column in columns)
            {
                if (FindColumnInDataTable(column.Name, table.Columns) == false)
                {
                    return true;
                }
            }
            return false;
        }

        private bool FindColumnInTableColumns(string columnName, TableColumnInfo[] columns)
        {
            foreach (TableColumnInfo column in columns)
            {
                if (column.Name.Equals(columnName))
                {
                    return true;
                }
            }
            return false;
        }

        private bool FindColumnInDataTable(string columnName, DataColumnCollection dataTableColumns)
        {
            foreach (DataColumn column in dataTableColumns)
            {
                if (columnName.Equals(column.ColumnName))
                {
                    return true;
                }
            }
            return false;
        }


        #endregion
    }
}
