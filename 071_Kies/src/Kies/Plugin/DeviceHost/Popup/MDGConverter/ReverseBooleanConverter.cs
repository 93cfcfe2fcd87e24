/*
 * Inverts a bound boolean both when reading from the source and when writing back to it.
 */
using System;
using System.Windows.Data;

namespace Kies.Plugin.DeviceHost.Popup.MDGConverter
{
    public class ReverseBooleanConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null or non-boolean input yields false in both directions rather than throwing.
            if (value != null && value is bool)
            {
                if ((bool)value)
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // False becomes true; true and anything that is not a boolean fall through to false.
            if (value != null && value is bool)
            {
                bool return_value = ((bool)value);
                if( !return_value )
                {
                    return true;
                }

            }
            return false;
        }

        #endregion
    }
}
