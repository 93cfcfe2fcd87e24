/*
 * MDG outcome: none yet, complete, or cancelled; same members as BackupResult.
 */
namespace CalleVex.UI.Controls.EasyStart.BackupRestore
{
    public enum MDGResult  { None, Complete, Cancel }
}
