/*
 * Builds a promotion link by formatting the converter parameter with the bound path and a
 * visibility word.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Net.Cache;
using System.Xml;
using CalleVex.Common.Util;

namespace AStoreUI.Converters
{
    public class MainPromotionLinkConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter is a format string in which {0} receives the path and {1} the hide
            // word. A missing or blank parameter gives null.
            string link = parameter as string;
            if (link == null)
                return null;

            link = link.Trim();
            if (link.Length <= 0)
                return null;
            
            // A null value gives no link; the value must be bound.
            if (value == null)
                return null;
            string path = value is XmlElement ? (value as XmlElement).InnerText : value.ToString();

            string hide = "all";

            // Example: path "jpop" with "{0}/{1}" gives "jpop/none", while any other path, such as
            // "kpop", gives "kpop/all". Matching is exact and case-sensitive.
            if (path.Equals("ost") || path.Equals("jpop") || path.Equals("world"))
                hide = "none";            

            return string.Format(link, path, hide);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
