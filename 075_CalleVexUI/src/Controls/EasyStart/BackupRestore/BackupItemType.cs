/*
 * Kind of backup item: Pims data or a file.
 */
namespace CalleVex.UI.Controls.EasyStart.BackupRestore
{
    public enum BackupItemType {Pims,File}
}
