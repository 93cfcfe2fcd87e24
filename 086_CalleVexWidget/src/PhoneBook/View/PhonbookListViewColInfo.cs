/*
 * Describes one phonebook list column: its width, resource name, column name, and whether it is
 * displayed and supported.
 */
namespace CalleVex.Widget.PhoneBook.View
{
    public class PhonbookListViewColInfo
    {
        public int Width { get; set; }
        public string RsrcName { get; set; }
        public string ColumnName { get; set; }
        public bool IsDisplayed { get; set; }
        public bool IsSupported { get; set; }

        public PhonbookListViewColInfo()
        { }

        public PhonbookListViewColInfo(string columnName, string rsrcName, int width)
        {
            Width = width;
            RsrcName = rsrcName;
            ColumnName = columnName;
            this.IsDisplayed = false;
            IsSupported = false;
        }

        /// <summary>
        /// IsSupported is not assigned here and keeps its default false, as in the three-argument
        /// constructor, which also leaves IsDisplayed false.
        /// </summary>
        public PhonbookListViewColInfo(string columnName, string rsrcName, int width, bool isDefaultColumn)
        {
            Width = width;
            RsrcName = rsrcName;
            ColumnName = columnName;
            this.IsDisplayed = isDefaultColumn;
        }
    }
}
