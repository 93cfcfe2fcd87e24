/*
 * One item of the plug-in tree as seen from outside: its bound DataContext, which is read-only,
 * and settable flags for editing, drag-over, the update animation and its count, and the cancel
 * button.
 */
namespace Kies.Interface.Framework
{
    public interface IPluginTreeItem
    {
        object DataContext { get; }

        bool IsEditable { get; set; }
        bool IsInEditMode { get; set; }

        bool IsDragOverPluginTreeItem { get; set; }

        bool IsUsedUpdateAnimation { get; set; }
        int UpdateItemCount { get; set; }

        bool IsVisiblityOfCancelButton { get; set; }
    }
}
