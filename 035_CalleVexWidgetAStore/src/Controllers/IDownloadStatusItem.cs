/*
 * Contract for items that expose a string key through GetItemKey.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public interface IDownloadStatusItem
    {
        string GetItemKey { get; }
    }
}
