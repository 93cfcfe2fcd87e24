/*
 * Maps a bound value to one of two configured objects: Convert returns Equal when object.Equals
 * finds the value equal to Target (two nulls count as equal) and NotEqual otherwise; converting
 * back is not supported.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace Kies.UI.Util
{
    public class EqualConverter : IValueConverter
    {
        public object Equal { get; set; }

        public object NotEqual { get; set; }

        public object Target { get; set; }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return object.Equals(value, Target) ? Equal : NotEqual;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
