/*
 * Turns a bool into Visible or Collapsed, with an optional string parameter that can invert it,
 * and maps a Visibility back to true only when it is Visible.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Globalization;

namespace Kies.Plugin.StoreLib.Converters
{
    public class BoolToVisibilityConverter : IValueConverter
    {

        #region IValueConverter Members
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool result = (bool)value;
            if (parameter != null && parameter is string)
            {
                // A parameter of "False" inverts the value and "True" keeps it, so a value of true
                // with "False" gives Collapsed; any other string makes bool.Parse throw, and a
                // non-string parameter is ignored.
                result = bool.Parse(parameter as string) ? result : !result;
            }
            return result? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Visibility status = (Visibility)value;
            // Hidden and Collapsed both come back as false.
            return Visibility.Visible.Equals(status);
        }

        #endregion IValueConverter Members
    }
}
