/*
 * Nine commands: select or unselect all, delete, reorder, undo, redo and SerProperties.
 */
namespace CalleVex.Widget.ImageEditor.EffectGraphic
{
    enum ContextMenuCommand
    {
        SelectAll ,
        UnselectAll,
        Delete,
        DeleteAll,
        MoveToFront,
        MoveToBack,
        Undo,
        Redo,
        SerProperties
    }
}
