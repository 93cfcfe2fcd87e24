/*
 * Restore states: ready, restoring, then success, failed, item overflow, disc full, or cancel.
 */
namespace CalleVex.UI.Controls.EasyStart.BackupRestore
{
    public enum RestoreState { None, Ready, Restoring, Success, Failed, ItemOverFlow, DiscFull, Cancel }
}
