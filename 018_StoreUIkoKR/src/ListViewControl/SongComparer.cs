/*
 * Sorts XmlElement rows by the text of the child that the SortBy XPath selects, using a
 * culture-aware string compare and negating the result for descending order.
 */
using System;
using System.ComponentModel;
using System.Xml;

namespace StoreUI_ko_KR.ListViewControl
{
    public class SongComparer : ListViewCustomComparer<XmlElement>
    {
        public override int Compare(XmlElement x, XmlElement y)
        {
            try
            {

                string source1 = string.Empty;
                string source2 = string.Empty;
                source1 = x.SelectSingleNode(SortBy).InnerText;
                source2 = y.SelectSingleNode(SortBy).InnerText;

                if (SortDirection.Equals(ListSortDirection.Ascending)) return String.Compare(source1, source2);
                return -1 * String.Compare(source1, source2);
            }
            catch (Exception)
            {
                // A missing node or an invalid XPath makes the pair compare as equal.
                return 0;
            }
        }
    }
}
