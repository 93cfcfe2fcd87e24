/*
 * Backup states: ready, transferring, then success, failed, item overflow, disc full, or cancel.
 */
namespace CalleVex.UI.Controls.EasyStart.BackupRestore
{
    public enum BackupState { None, Ready, Transfer, Success, Failed, ItemOverFlow, DiscFull, Cancel }
}
