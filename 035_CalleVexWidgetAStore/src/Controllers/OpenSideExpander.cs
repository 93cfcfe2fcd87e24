/*
 * Side panel choices; None is 0 and so the default.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public enum OpenSideExpander
    {
        None,
        Category,
        DownloadStatus,
        WishList
    }
}
