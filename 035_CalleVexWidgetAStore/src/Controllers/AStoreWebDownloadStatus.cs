/*
 * Three web download states; Downloading is 0 and so the default.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public enum AStoreWebDownloadStatus
    {
        Downloading,
        DownloadSuccess,
        DownloadFail
    }
}
