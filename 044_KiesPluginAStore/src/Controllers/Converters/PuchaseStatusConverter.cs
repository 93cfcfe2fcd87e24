/*
 * Maps a boolean-like value to the string "Visible" or "Collapsed", with the converter parameter
 * choosing the direction.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Kies.Plugin.AStore.Controllers.Converters
{
    [ValueConversion(typeof(string), typeof(string))]
    public class PuchaseStatusConverter : IValueConverter
    {
        #region noUse_IValueConverter_Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool myBol = false;
            String returnValue = String.Empty;

            if (value == DependencyProperty.UnsetValue || value == null)
            {
                myBol = false;
            }
            else
            {
                // Text other than "true" or "false" parses to false, in any letter case and with
                // surrounding spaces allowed. Null and unset values are also treated as false.
                Boolean.TryParse(value.ToString(), out myBol);
            }

            // A null parameter throws here. Example: value "True" gives "Collapsed" for "buy" and
            // "Visible" for "get". Any other parameter returns an empty string.
            switch (((String)parameter).ToLower())
            {
                case "buy":
                    returnValue = (myBol == false) ? "Visible" : "Collapsed";
                    break;
                case "get":
                    returnValue = (myBol == true) ? "Visible" : "Collapsed";
                    break;
                default:
                    break;
            }

            return returnValue.Trim();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
