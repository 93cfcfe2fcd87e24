/*
 * Plain data holder for one quick-list entry: a title, image bytes, a content type code, a link ID
 * and a file path.
 */
namespace CalleVex.Common.Data
{
    public class QuickListItemInfo
    {
        public string Title { get; set; }
        public byte[] ItemImage { get; set; }
        public int ContentsType { get; set; }
        public int DBLinkID { get; set; }
        public string FilePath { get; set; }
    }
}
