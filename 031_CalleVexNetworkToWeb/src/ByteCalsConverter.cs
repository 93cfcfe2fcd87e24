/*
 * Displays a value as its text followed by "byte", so 120 becomes "120byte"; a null value throws,
 * and converting back is not supported.
 */
using System;
using System.Windows.Data;

namespace CalleVex.Network.ToWeb
{
    public class ByteCalsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return string.Format("{0}byte", value.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
