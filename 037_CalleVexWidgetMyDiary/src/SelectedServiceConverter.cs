/*
 * Shows an element only when the bound value's text equals the parameter's text; otherwise it uses
 * Hidden, which keeps the element's layout space.
 */
using System;
using System.Windows;
using System.Windows.Data;
using CalleVex.Common.Interfaces.DeviceDataService;

namespace CalleVex.Widget.MyDiary
{
    public class SelectedServiceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var connectionCP = value.ToString();
            // Both sides go through ToString, so an enum value matches a parameter spelling its
            // name; the comparison is ordinal and case-sensitive, and a null value or parameter
            // throws.
            if (connectionCP == parameter.ToString())
            {
                return Visibility.Visible;
            }
            return Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            // Visible maps back to true, and Hidden or Collapsed to false.
            Visibility visible = (Visibility)value;
            if (visible == Visibility.Visible)
            {
                return true;
            }
            return false;
        }
    }
}
