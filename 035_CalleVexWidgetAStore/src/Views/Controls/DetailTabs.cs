/*
 * Four detail tabs; Description is 0 and so the default.
 */
namespace CalleVex.Widget.AStore.Views.Controls
{
    public enum DetailTabs
    {
        Description, Screenshot, Comments, Event
    }
}
