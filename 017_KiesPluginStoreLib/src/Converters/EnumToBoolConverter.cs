/*
 * Returns true when the parameter equals the value's ToString, so enum member Music matches
 * "Music" (case-sensitive). ConvertBack returns the parameter unchanged whatever the value.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Globalization;

namespace Kies.Plugin.StoreLib.Converters
{
    public class EnumToBoolConverter : IValueConverter
    {

        #region IValueConverter Members
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter.Equals(value.ToString()))
            { return true;}
            else
            { return false;}
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return parameter;
        }

        #endregion IValueConverter Members
    }
}
