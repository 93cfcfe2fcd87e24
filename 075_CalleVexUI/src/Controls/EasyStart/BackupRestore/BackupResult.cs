/*
 * Outcome of a backup: none yet, complete, or cancelled.
 */
namespace CalleVex.UI.Controls.EasyStart.BackupRestore
{
    public enum BackupResult { None, Complete, Cancel }
}
