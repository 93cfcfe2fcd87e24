/*
 * Codes returned by CreateTable, DropTable and RenameTable of IDBManager; zero means success.
 */
namespace Kies.Interface.Database
{
    public enum ExecuteResult
    {
        ExecuteSuccess = 0x00,
        TableExists,
        CreateFailed,
        UpdateFailed,
        DeleteFailed
    }
}
