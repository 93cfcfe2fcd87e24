namespace Kies.Interface.Database
{
    /// <summary>
    /// Column definition of a table schema
    /// </summary>
    public struct TableColumnInfo
    {
        /// <summary>
        /// Type holds the column type as text for table creation.
        /// </summary>
        public string Name;
        public string Type;
        public bool IsPrimary;
        public bool IsUnique;
        public bool IsKey;
    }

    /// <summary>
    /// Table schema
    /// </summary>
    public struct DBSchema
    {
        /// <summary>
        /// Built by IDBManager.LoadTableSchemaFromXML and passed to CreateTable.
        /// </summary>
        public string TableName;
        public TableColumnInfo[] columns;
    }
}
