/*
 * Base class for migrators that bring one media table up to the column layout described by an
 * embedded XML schema resource. Migrate reads the current table and compares its column names with
 * the schema. If they match, or the comparison cannot be made, nothing is done. On a mismatch, a
 * table without an NID column (and, by default, any podcast table) only gets its missing columns
 * added with ALTER TABLE, followed by type-specific follow-ups. Otherwise a "<TableName>_temp"
 * table is created from the schema, each old row is copied through the subclass's OnMigrateRow,
 * the original is dropped and the temp table is renamed to take its place. Rollback drops the temp
 * table. ItemsTable and TempTable are the state shared across these steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Linq.Expressions;
using System.Reflection;
using System.IO;

using Kies.Interface.Database;
using Kies.Interface.Multimedia;
using Kies.Common.Util;

namespace Kies.Common.MediaDB
{
    internal abstract class DataTableMigrator : IMigrator
    {
        /// <summary>
        /// Pairs a row with a column name so the CopyField overloads can copy between columns whose
        /// names differ.
        /// </summary>
        protected class ColumnInfo
        {
            public ColumnInfo(DataRow row, string fieldName)
            {
                Row = row;
                FieldName = fieldName;
            }

            public DataRow Row { get; private set; }
            public string FieldName { get; private set; }
        }

        //////////////////////////////////////////
        /// <summary>
        /// DATATABLEMIGRATOR
        /// </summary>
        #region DATATABLEMIGRATOR

        #region DEFINE VARIABLES

        /// <summary>
        /// SQL Type To System Type Dictionary.
        /// This dictonary is used to find system type correspond to sql type.
        /// </summary>
        static Dictionary<string, Type> Types = new Dictionary<string, Type>() {
                {"bool", typeof(bool)}, 
                {"text", typeof(string)}, 
                {"integer", typeof(int)}, 
                {"long", typeof(long)},
                {"blob", typeof(byte[])}, 
                {"float", typeof(float)},
                {"double", typeof(double)}
        };

        /// <summary>
        /// Rows whose migration threw; filled by OnMigrate and emptied by ClearErrorRows.
        /// </summary>
        private List<DataRow> _ErrorRows;

        #endregion

        #region Properties

        /// <summary>
        /// Original item table. Set from DBManager when Table is migrating.
        /// </summary>
        protected DataTable ItemsTable { get; private set; }
        /// <summary>
        /// Temporary table. Set by tempDataTable which is created by OnCreateTemp().
        /// </summary>
        protected DataTable TempTable { get; private set; }
        /// <summary>
        ///  The result handling variable for when items are migrated.
        /// </summary>
        protected List<DataRow> ErrorRows
        {
            // Created on first use, so callers never see null.
            get
            {
                if (_ErrorRows == null)
                {
                    _ErrorRows  = new List<DataRow>();
                }
                return _ErrorRows;
            }
        }

        protected EContentsType ContentsType { get; private set; }

        /// <summary>
        /// Original table name ( in database )
        /// </summary>
        protected string TableName { get; set; }
        private string SchemePath { get; set; }
        /// <summary>
        /// defined name for temporary table
        /// </summary>
        protected string TempTableName { get { return string.Format("{0}_temp", TableName); } }

        internal IFileFormatManager FileFormatManager { get; set; }
        internal IDBManager DBManager { get; set; }
        //Kies.MusicShare Plugin Object
        internal Kies.Interface.Framework.IPluginHost PluginHost { get; set; }        
		#endregion 

        #region Constructor & Instantiate Methods

        protected DataTableMigrator(EContentsType contentsType, string tableName, string schemePath)
        {
           ContentsType = contentsType;
           TableName = tableName;
           SchemePath = schemePath;
        }

        /// <summary>
        /// Reads the schema from a resource embedded in this assembly, addressed by its full
        /// manifest name such as the ones passed from the migration manager, and lets the database
        /// manager parse it.
        /// </summary>
        public static bool LoadScheme(string schemePath, IDBManager dbManager, out DBSchema scheme)
        {
            Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(schemePath);
            return dbManager.LoadTableSchemaFromXML(stream, out scheme);
        }

        private bool LoadScheme(string schemePath, out DBSchema scheme)
        {
            return LoadScheme(schemePath, this.DBManager, out scheme);
        }

        /// <summary>
        /// Builds an empty table named tableName from the schema, then reloads it and applies the
        /// schema's primary key. It returns null when a table with that name already exists, for
        /// instance a temp table left by an earlier run, or when the table cannot be read back.
        /// </summary>
        private DataTable CreateTable(string tableName, string schemePath)
        {
            DBSchema schema;
            ExecuteResult executeResult;
            if (this.LoadScheme(schemePath, out schema))
            {
                // The schema resource names the real table; overriding the name lets the same
                // schema create the temp copy.
                schema.TableName = tableName; //tablename override
                executeResult = DBManager.CreateTable(schema);
                if (executeResult == ExecuteResult.TableExists)
                {//error
                    return null;
                }
            }

            DataTable mediaTable = DBManager.GetTable(tableName);
            if (mediaTable == null)
            {
                return null;
            }
            DBManager.SetPrimaryKey(mediaTable, schema);
            return mediaTable;
        }
        #endregion

        #region CreateTemp

        /// <summary>
        /// Returns null when there is no table or the schema cannot be loaded. Otherwise it returns
        /// whether both sides have the same column names. Only names are compared, and sorting
        /// makes order irrelevant: table columns {Title, FilePath} match schema {FilePath, Title},
        /// while {FilePath, Title, NID} against {FilePath, Title} gives false. Column types are not
        /// compared.
        /// </summary>
        public static bool? CheckSchemeMatch(string schemePath, IDBManager dbManager, DataTable compareTable)
        {
            if (compareTable == null)
            {
                return null;
            }

            DBSchema newSchema;
            bool isLoad = LoadScheme(schemePath, dbManager, out newSchema);
            if (isLoad)
            {
                IEnumerable<string> oldColumenNames = from col in compareTable.Columns.Cast<DataColumn>()
                                               orderby col.ColumnName
                                               select col.ColumnName;

                IEnumerable<string> newColumenNames = from col in newSchema.columns
                                               orderby col.Name
                                               select col.Name;

                bool isMatch = oldColumenNames.SequenceEqual(newColumenNames);
                return isMatch;
            }
            return null;
        }

        private bool? CheckSchemeMatch()
        {
            return CheckSchemeMatch(SchemePath, this.DBManager, this.ItemsTable);
        }

        /// <summary>
        /// Only rows still attached to the temp table are removed. A row that threw before SaveRow
        /// came from NewRow and is still detached, so it is skipped.
        /// </summary>
        private void ClearErrorRows()
        {
            if (ErrorRows.Count > 0)
            {
                for (int i = 0; i < ErrorRows.Count; ++i)
                {
                    DataRow errorRow = ErrorRows.ElementAtOrDefault(i);
                    if (errorRow != null && errorRow.RowState != DataRowState.Detached)
                    {
                        TempTable.Rows.Remove(errorRow);
                    }
                }
                ErrorRows.Clear();
            }
        }

        /// <summary>
        /// Looks up the old row's FilePath in the temp table's primary key. If a row with that path
        /// was already saved, the existing row is returned and OnMigrateRow writes into it;
        /// otherwise a fresh detached row is returned. Find needs the primary key that CreateTable
        /// set.
        /// </summary>
        protected virtual DataRow GetNewRow(DataRow row)
        {
            string path = GetFilePath(row);
            DataRow newRow = TempTable.Rows.Find(path);
            if (newRow == null)
            {
                newRow = TempTable.NewRow();
            }

            return newRow;
        }

        /// <summary>
        /// The row goes into the in-memory temp table first and is then written to the database
        /// under the temp table's name.
        /// </summary>
        protected void SaveRow(DataRow row)
        {
            TempTable.Rows.Add(row);
            this.DBManager.UpdateTable(this.TempTableName, row);
        }

        /// <summary>
        /// True only after Migrate has loaded the source table and created the temp table.
        /// Migration, the table swap and rollback all depend on it.
        /// </summary>
        protected bool IsTableCorrect()
        {
            return (ItemsTable != null) && (TempTable != null);
        }


        /// <summary>
        /// do something to create temp.
        /// </summary>
        /// <returns></returns>
        protected virtual bool OnCreateTemp()
        {
            this.TempTable = CreateTable(this.TempTableName, this.SchemePath);
            return this.IsTableCorrect();
        }

        /// <summary>
        /// Drops the old table before renaming, because the rename target is normally the old
        /// table's own name. If the drop fails, no rename is attempted and the temp table is left
        /// in place.
        /// </summary>
        protected bool DestoryTemp(string oldTableName, string tempTableName, string newTableName)
        {
            if (IsTableCorrect())
            {
                bool dropSuccess = (DBManager.DropTable(oldTableName) == ExecuteResult.ExecuteSuccess);

                if (dropSuccess)
                {
                    bool renameSuccess = (DBManager.RenameTable(tempTableName, newTableName) == ExecuteResult.ExecuteSuccess);
                    return renameSuccess;
                }
            }

            return false;
        }

        /// <summary>
        /// do something to destory temp
        /// </summary>
        /// <returns></returns>
        protected virtual bool OnDestroyTemp()
        {
            return DestoryTemp(TableName, TempTableName, TableName);
        }

        /// <summary>
        /// Fills the new row of the temporary table from the source row
        /// </summary>
        /// <param name="newRow">Target row</param>
        /// <param name="oldRow">Source row</param>
        /// <returns>Whether the new row is to be saved</returns>
        protected abstract bool OnMigrateRow(DataRow newRow, DataRow oldRow);

        protected void Log(string message)
        {
            string str = string.Format("[DB Migration] {0}", message);
            OBRARENLogger.Log(str);            
        }


        /// <summary>
        /// Copies every source row through GetNewRow and OnMigrateRow. Rows for which OnMigrateRow
        /// returns false are skipped without counting as errors. A row that throws is logged and
        /// recorded, and the loop continues. The result is false if any row was recorded; the
        /// success message counts all source rows, including skipped ones.
        /// </summary>
        private bool OnMigrate()           
        {
            // If the original table does not exist
            // return false;
            if (!this.IsTableCorrect())
            {
                Log(string.Format("[ERROR] Migration failed on Table '{0}' : Table is not exist or initialized", TableName));
                return false;
            }
            else
            {
                Log(string.Format("Begin Migration on Table '{0}'", TableName));

                //loop all the rows
                DataRow newRow = null;
                foreach (DataRow oldRow in this.ItemsTable.Rows)
                {
                    newRow = null;
                    try
                    {
                        //new temporary DataRow 
                        newRow = GetNewRow(oldRow);

                        bool saveItem = OnMigrateRow(newRow, oldRow);
                        if (saveItem)
                        {
                            SaveRow(newRow);
                        }
                    }
                    catch (Exception ex)
                    {
                        OBRARENLogger.Log(ex.ToString());
                        if (newRow != null)
                        {
                            ErrorRows.Add(newRow);
                        }
                    }
                }

                if (ErrorRows.Count > 0)
                {
                    Log(string.Format("[ERROR] {0} rows in Table '{1}' are failed to migrate", ErrorRows.Count, TableName));
                    return false;
                }
            }
            Log(string.Format("Total {0} rows in Table '{1}' are migrated", ItemsTable.Rows.Count, TableName));
            return true;
        }


        /// <summary>
        /// do something to rollback
        /// </summary>
        /// <returns></returns>
        protected virtual bool OnRollback()
        {
            if (IsTableCorrect())
            {
                ExecuteResult dropResult = DBManager.DropTable(this.TempTableName);
                return (dropResult == ExecuteResult.ExecuteSuccess);
            }

            return false;

        }
        #endregion

        #region API Call Methods

        /// <summary>
        /// ItemsTable is replaced on every call. A missing table returns false, so the manager
        /// rolls this migrator back.
        /// </summary>
        public bool Migrate()
        {
            this.ItemsTable = this.DBManager.GetTable(this.TableName);
            if (this.ItemsTable == null)
            {
                return false;
            }

            bool? isOld = this.CheckSchemeMatch();

            // A table already on the current schema, or one that cannot be compared, counts as
            // migrated with no change.
            if (isOld == true || isOld == null)
            {
                return true;
            }

            if (isOld == false)
            {
                // False means columns can be added in place. True, by default meaning a
                // non-podcast table with an NID column, falls through to the full rebuild via the
                // temp table.
                bool isUpgraded = CheckCurrentTableVersion();

                if (isUpgraded == false)
                {
                    // The query is deferred, but the join buffers the table's current columns when
                    // enumeration starts. Both enumerations below therefore see the columns as
                    // they were before AddFields, and the name list matches what AddFields tries
                    // to add.
                    IEnumerable<TableColumnInfo> columns = ExtractNewFields(SchemePath, this.DBManager, this.ItemsTable);
                    IList<string> resultAddedColumnList = new List<string>();
                    foreach (TableColumnInfo row in columns)
                    {
                        resultAddedColumnList.Add(row.Name);
                    }

                    AddFields(columns, this.ItemsTable);

                    foreach (string str in resultAddedColumnList)
                    {
                        if (str == "DatePicturedFromExif")
                        {
                            // When this column is new, the schema's primary key is reapplied to
                            // the in-memory table before the photo-specific follow-up runs.
                            DBSchema schema;
                            LoadScheme(SchemePath, out schema);
                            DBManager.SetPrimaryKey(this.ItemsTable, schema);
                            ((PhotoTableMigrator)this).PhotoDatePicturedMigrate();
                        }

                        if (str == "IsLastPlayedContinue")
                        {
                            DBSchema schema;
                            LoadScheme(SchemePath, out schema);
                            DBManager.SetPrimaryKey(this.ItemsTable, schema);
                            ((VideoTableMigrator)this).LastPlayedContinueMigrate();
                        }

                        // Either name triggers the media-type follow-up. The is checks select
                        // photo, music or video; any other migrator gets only the primary key
                        // reset.
                        if (str == "ThumbnailPath" || str == "AlbumArtLocalPath")
                        {
                            DBSchema schema;
                            LoadScheme(SchemePath, out schema);
                            DBManager.SetPrimaryKey(this.ItemsTable, schema);

                            if (this is PhotoTableMigrator)
                            {
                                ((PhotoTableMigrator)this).PhotoThumbnailMigrate();
                            }
                            else if (this is MusicTableMigrator)
                            {
                                ((MusicTableMigrator)this).MusicAlbumArtMigrate();
                            }
                            else if (this is VideoTableMigrator)
                            {
                                ((VideoTableMigrator)this).VideoThumbnailMigrate();
                            }
                        }
                    }

                    // The in-place path always reports success, even when individual ALTER
                    // statements failed and were only logged in AddFields.
                    return true;
                }
            }

            // CreateTable returns null if the temp table already exists, so a leftover temp table
            // stops the rebuild with false.
            this.TempTable = CreateTable(this.TempTableName, this.SchemePath);
            if (this.TempTable == null)
            {
                return false;
            }

            if (IsTableCorrect())
            {
                bool result = this.OnMigrate();

                // Failed rows are removed from the in-memory temp table, but the swap below still
                // runs. The return value then reflects only whether the drop and rename succeeded.
                if (result == false)
                {
                    ClearErrorRows();
                }

                bool destroyResult = this.OnDestroyTemp();
                if (!destroyResult)
                {
                    Log(string.Format("Table rename operation '{0}' to '{1}' failed", this.TableName, this.TempTableName));
                }
                return destroyResult;
            }
            return false;
        }

        /// <summary>
        /// Each column is added in the database first and then mirrored in the in-memory DataTable.
        /// If the ALTER throws, the exception is logged, that column is skipped and the next is
        /// tried. A column type not in the Types map becomes an object column with no DEFAULT
        /// clause.
        /// </summary>
        private void AddFields(IEnumerable<TableColumnInfo> columns, DataTable dataTable)
        {
            if ((columns == null) || (dataTable == null))
            {
                return;
            }

            foreach (TableColumnInfo column in columns)
            {
                try
                {
                    Type columnType = GetType(column.Type);
                    object defaultValue = GetDefaultValue(columnType);
                    string command = null;
                    if (column.Name == "IsLastPlayedContinue")
                    {
                        // This column is the one exception to the type default: existing rows get
                        // '1'.
                        command = string.Format("ALTER TABLE {0} ADD {1} {2} DEFAULT '{3}'", dataTable.TableName, column.Name, column.Type, 1);
                    }
                    else if (defaultValue != null)
                    {
                        // For example, a column "Rating" of type "integer" maps to int, whose
                        // default is 0, giving "ALTER TABLE Photo ADD Rating integer DEFAULT '0'".
                        // A "text" column maps to string, which has no value-type default, so it
                        // falls to the plain form below.
                        command = string.Format("ALTER TABLE {0} ADD {1} {2} DEFAULT '{3}'", dataTable.TableName, column.Name, column.Type, defaultValue);
                    }
                    else
                    {
                        command = string.Format("ALTER TABLE {0} ADD {1} {2}", dataTable.TableName, column.Name, column.Type);
                    }

                    this.DBManager.CommandExecuteNonQuery(command);

                    dataTable.Columns.Add(new DataColumn(column.Name, columnType));

                    // The primary-key statement runs only after the column itself was added
                    // successfully.
                    if (column.IsPrimary)
                    {
                      string commandPK = string.Format("ALTER TABLE {0} ADD PRIMARY KEY {1}", dataTable.TableName, column.Name);
                      this.DBManager.CommandExecuteNonQuery(commandPK);
                    }
                }
                catch (Exception e)
                {
                    OBRARENLogger.Log(e.ToString());
                }
            }
        }

        /// <summary>
        /// bool gives the integer 0 rather than false, so the DEFAULT clause reads '0' instead of
        /// 'False'. Other value types give their zero value, and reference types give null.
        /// </summary>
        private object GetDefaultValue(Type t)
        {
            if (t.Equals(typeof(bool)))
            {
                return 0;
            }
            else if (t.IsValueType)
            {
                return Activator.CreateInstance(t);
            }

            return null;
        }

        /// <summary>
        /// Looks up the schema's type string exactly as written, so a spelling outside the map,
        /// including a case difference, gives object.
        /// </summary>
        private Type GetType(string p)
        {
            Type t = null;
            if (Types.TryGetValue(p, out t))
                return t;
            return typeof(object);
        }

        /// <summary>
        /// Returns the schema columns that have no table column with exactly the same name. The
        /// group join with DefaultIfEmpty acts as a left outer join, and keeping only the null
        /// matches selects the missing ones. Example: table {FilePath, Title} with schema
        /// {FilePath, Title, Rating} yields Rating. Table columns absent from the schema are
        /// ignored.
        /// </summary>
        private IEnumerable<TableColumnInfo> ExtractNewFields(string schemePath, IDBManager dbManager, DataTable compareTable)
        {
            if (compareTable == null)
            {
                return null;
            }

            DBSchema newSchema;
            bool isLoad = LoadScheme(schemePath, dbManager, out newSchema);
            if (isLoad)
            {
                // 기존 테이블의 컬럼 리스트
                var oldColumns = compareTable.Columns.Cast<DataColumn>();

                // 새로 만들어진 테이블의 컬럼 리스트
                var newColumns = newSchema.columns;

                var joined = from newCol in newColumns // 새로운 테이블의 컬럼을 순회하면서 
                             join oldCol in oldColumns // 기존 테이블의 컬럼 리스트에서 검색 : 매칭되는 컬럼이 없는 경우 새로 추가된 컬럼
                             on newCol.Name equals oldCol.ColumnName into tempColums
                             // virtual field
                             select new { newCol, tempColums };

                var joined2 = from j in joined
                              from col in j.tempColums.DefaultIfEmpty() // defaultIfEmpty : (code([t] or [f]) == null ? [t] : [f])
                              select new { j, col };

                var joined3 = from j in joined2 
                              where j.col == null
                              select j.j.newCol;

                return joined3;
            }

            return null;
        }

        /// <summary>
        /// The match is exact and case-sensitive on the column name.
        /// </summary>
        public static bool CheckTableVersionIsOld(DataTable dataTable)
        {
            var result = dataTable.Columns.Cast<DataColumn>().FirstOrDefault(col => col.ColumnName.Equals("NID")); // NID가 존재하면 이전 버전
            if (result != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Podcast tables always report false here, so a podcast schema mismatch only gets columns
        /// added and is never rebuilt. Subclasses may override this check.
        /// </summary>
        protected virtual bool CheckCurrentTableVersion()
        {
            if (ContentsType == EContentsType.Podcast)
            {
                return false;
            }

            return CheckTableVersionIsOld(ItemsTable);
        }



        /// <summary>
        /// Drops the temp table only when both tables were loaded, and returns whether the drop
        /// succeeded. If Migrate stopped before creating the temp table, this returns false without
        /// touching the database.
        /// </summary>
        public bool Rollback()
        {
            return OnRollback();
        }

        #region Helper Methods

        /// <summary>
        /// Casts only: null, DBNull or a value of another type gives default(T). For example, a
        /// boxed long read as int gives 0, not the number.
        /// </summary>
        private static T Translate<T>(object value)
        {
            if (value != null && value != DBNull.Value && value is T)
            {
                return (T)value;
            }

            return default(T);
        }

        /// <summary>
        /// Same Type Field copy
        /// </summary>
        /// <typeparam name="T">same type</typeparam>
        /// <param name="newColumn">target row and field name</param>
        /// <param name="oldColumn">source row and field name</param>
        protected static void CopyField<T>(ColumnInfo newColumn, ColumnInfo oldColumn)
        {
            CopyField<T, T>(newColumn, oldColumn, p => p);
        }

        /// <summary>
        /// converter Exist Field copy
        /// </summary>
        /// <typeparam name="TTarget">converter Target</typeparam>
        /// <typeparam name="TSource">converter Source</typeparam>
        /// <param name="newColumn">target row and field name</param>
        /// <param name="oldColumn">source row and field name</param>
        /// <param name="converter">converter Func</param>
        protected static void CopyField<TTarget, TSource>(ColumnInfo newColumn, ColumnInfo oldColumn, Converter<TSource, TTarget> converter)
        {
            // convert type 
            object value = oldColumn.Row[oldColumn.FieldName];

            TTarget convertedValue = default(TTarget);
                
            if (converter != null)
            {
                TSource o = Translate<TSource>(value);
                convertedValue = converter(o);
                newColumn.Row.SetField(newColumn.FieldName, convertedValue);
            }
        }

        /// <summary>
        /// Same Type Field copy
        /// </summary>
        /// <typeparam name="T">same type</typeparam>
        /// <param name="newRow">target row</param>
        /// <param name="oldRow">source row</param>
        /// <param name="fieldName">field name</param>
        protected static void CopyField<T>(DataRow newRow, DataRow oldRow, string fieldName)
        {
            CopyField<T, T>(newRow, oldRow, fieldName, p => p);
        }

        /// <summary>
        /// converter Exist Field copy
        /// </summary>
        /// <typeparam name="TTarget">converter Target</typeparam>
        /// <typeparam name="TSource">converter Source</typeparam>
        /// <param name="newRow">target row</param>
        /// <param name="oldRow">source row</param>
        /// <param name="fieldName">field name</param>
        /// <param name="converter">converter Func</param>
        protected static void CopyField<TTarget, TSource>(DataRow newRow, DataRow oldRow, string fieldName, Converter<TSource, TTarget> converter)
        {
            // row 확인
            object value = oldRow[fieldName];
            TTarget convertedValue = default(TTarget);

            if (converter != null)
            {
                // convert type 
                TSource o = Translate<TSource>(value);
                convertedValue = converter(o);
                newRow.SetField(fieldName, convertedValue);
            }
        }

        /// <summary>
        /// Init &amp; set field value
        /// </summary>
        /// <typeparam name="T">exist field's value type</typeparam>
        /// <param name="newRow">row to set value</param>
        /// <param name="fieldName">field name, that value will be set.</param>
        /// <param name="initFunction">value init func</param>
        protected static void InitField<T>(DataRow newRow, string fieldName, Func<DataRow, T> initFunction)
        {
            T initValue = default(T);
            if (initFunction != null)
            {
                initValue = initFunction(newRow);
            }
            newRow.SetField(fieldName, initValue);
        }

        /// <summary>
        /// Parsing uses the current culture. Text that does not parse yields the current time's
        /// ticks instead of failing.
        /// </summary>
        protected static long StringTimeToTicks(string timeStr)
        {
            DateTime dtObj;
            bool result = DateTime.TryParse(timeStr, out dtObj);
            if(result)
            {
                return dtObj.Ticks;
            }

            return DateTime.Now.Ticks;            
        }

        /// <summary>
        /// Gets path of file
        /// </summary>
        /// <param name="newRow">Row</param>
        /// <returns>Path</returns>
        protected static string GetFilePath(DataRow newRow)
        {
            return newRow.Field<string>("FilePath");
        }

        #endregion

        #endregion
        #endregion
    }
}
