/*
 * Plain data holders with no behaviour. One holds a column's name, its resource key and two flags.
 * The other holds a list of column names and a size flag.
 */
using System.Collections.Generic;

namespace CalleVex.Widget.PhoneBook.PhonebookWidgetPopup
{
    public class PhonebookColumnItem
    {
        public bool bChecked { get; set; }
        public bool bUntoubable { get; set; }
        public string ColumnName { get; set; }
        public string ColumnResource { get; set; }
    }

    public class ColEditInfo
    {
        public System.Collections.Generic.List<string> ColumnList { get; set; }
        public bool bSetSizeSame { get; set; }
    }

}
