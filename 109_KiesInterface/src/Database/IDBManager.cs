/*
 * Declares a table-level database manager on ADO.NET types. It loads a DBSchema from an XML
 * stream, then creates, drops, renames and reads tables, writes rows back and runs raw command
 * text. Schema operations report ExecuteResult codes, while updates report bool.
 */
using System;
using System.IO;
using System.Data;

namespace Kies.Interface.Database
{
    public interface IDBManager
    {
        // public methods
        bool LoadTableSchemaFromXML(Stream xmlStream, out DBSchema schema);
        bool IsTableExists(string tableName);
        ExecuteResult CreateTable(DBSchema schema);
        ExecuteResult DropTable(string tableName);
        DataTable GetTable(string tableName);
        bool UpdateTable(string tableName);
        bool UpdateTable(string tableName, DataRow dataRow);
        bool UpdateTable(string tableName, DataRow[] dataRows);
        ExecuteResult RenameTable(string oldTableName, string newTableName);
        void SetPrimaryKey(DataTable table, DBSchema schema);
        DataTable GetQueryTable(string query, string tableName);
        DateTime ConvertStringToDateTime(string dateTimeString);
        object CommandExecuteScalar(string commandText);
        int CommandExecuteNonQuery(string commandText);
        string MakeArgumentForEqualStatement(string srcString);
        string MakeArgumentForLikeStatement(string sourceStatement);
    }
}
