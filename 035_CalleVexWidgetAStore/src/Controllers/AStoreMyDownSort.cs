/*
 * Three sort orders; RecentlyDownloaded is 0 and so the default.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public enum AStoreMyDownSort
    {
        RecentlyDownloaded,
        Alphabetical,
        RecentlyUpdated
    }
}
