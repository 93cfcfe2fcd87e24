/*
 * Two extra message box kinds, ConflictAcount at 0 and ChangeStore at 1.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public enum AStoreMessageBoxEx
    {
        ConflictAcount, ChangeStore
    }
}
