/*
 * Kind of restore item: Pims data or a file.
 */
namespace CalleVex.UI.Controls.EasyStart.BackupRestore
{
    public enum RestoreItemType {Pims,File}
}
