/*
 * Returns the int 0 for true, and the parameter's string form for false, such as "120" from
 * parameter 120.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Kies.Plugin.StoreLib.Converters
{
    public class ListViewVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((bool)value)
            {
                return 0;
            }
            else
            {
                return parameter.ToString();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
