/*
 * Three list filter choices; All is 0 and so the default.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public enum AStoreMyDownFilter
    {
        All,
        ReadToUpdate,
        NotInstalled
    }
}
