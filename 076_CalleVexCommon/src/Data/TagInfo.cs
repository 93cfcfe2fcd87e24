/*
 * Holds one tag keyword with its NID, content type, and checked and enabled flags. The
 * three-argument constructor casts the int content type directly, so a value with no EContentsType
 * name is kept as it is.
 */
namespace CalleVex.Common.Data
{
    public class TagInfo
    {
        public long NID { get; set; }
        public string Keyword { get; set; }
        public EContentsType ContentType { get; set; }
        public bool IsChecked { get; set; }
        public bool IsEnabled { get; set; }

        public TagInfo() {}

        public TagInfo(long nID, string keyword, int contentType)
        {
            this.NID = nID;
            this.Keyword = keyword;
            this.ContentType = (EContentsType)contentType;
        }
    }
}
