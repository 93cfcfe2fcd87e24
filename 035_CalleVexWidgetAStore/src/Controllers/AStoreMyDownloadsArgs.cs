/*
 * Plain holder for the filter, sort order and search text of the downloads view. It derives from
 * no request base and builds no query text.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public class AStoreMyDownloadsArgs
    {
        public AStoreMyDownFilter Filter { get; set; }
        public AStoreMyDownSort Sort { get; set; }
        public string SearchStr { get; set; }

        public AStoreMyDownloadsArgs(AStoreMyDownFilter filter, AStoreMyDownSort sort, string searchStr)
        {
            Filter = filter;
            Sort = sort;
            SearchStr = searchStr;
        }
    }
}
