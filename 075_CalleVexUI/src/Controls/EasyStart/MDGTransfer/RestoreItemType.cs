/*
 * Kind of MDGTransfer restore item: Pims data or a file.
 */
namespace CalleVex.UI.Controls.EasyStart.MDGTransfer
{
    public enum RestoreItemType {Pims,File}
}
