/*
 * Bundles a request's arguments, a waiting mode and a download status item into one object whose
 * three fields are fixed once the constructor sets them.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public sealed class AStoreWaitingItem
    {
        public readonly AStoreRequestArgs Arg;
        public readonly WaitingItemMode Mode;
        public readonly CalleVex.Widget.AStore.Models.DownloadStatusItem Item;

        public AStoreWaitingItem(AStoreRequestArgs arg, WaitingItemMode mode, CalleVex.Widget.AStore.Models.DownloadStatusItem item)
        {
            this.Arg = arg;
            this.Mode = mode;
            this.Item = item;
        }
    }
}
