using System;
using System.Globalization;
using System.Windows.Data;
using System.Xml;

namespace AStoreUI.Converters
{
    /// <summary>
    /// Shows an element of the store's XML by its text; any other value passes unchanged.
    /// </summary>
    public class XmlElementConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            XmlElement element = value as XmlElement;
            return element != null ? element.InnerText : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
