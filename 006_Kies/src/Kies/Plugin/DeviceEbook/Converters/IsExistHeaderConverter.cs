/*
 * Binding converter whose Convert returns false for every value and parameter, so a bound flag
 * always reads as false.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Kies.Plugin.DeviceEbook.Converters
{
    public class IsExistHeaderConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
