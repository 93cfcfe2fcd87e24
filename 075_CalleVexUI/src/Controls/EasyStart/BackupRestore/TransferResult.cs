/*
 * Transfer outcome: none yet, success, or failure.
 */
namespace CalleVex.UI.Controls.EasyStart.BackupRestore
{
    public enum TransferResult { None, Success, Failed }
}
