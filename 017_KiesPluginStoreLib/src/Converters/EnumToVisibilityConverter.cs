/*
 * Shows an element when the value's name appears in a semicolon-separated parameter list, and
 * collapses it otherwise; ConvertBack returns the parameter unchanged.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

namespace Kies.Plugin.StoreLib.Converters
{
    public class EnumToVisibilityConverter : IValueConverter
    {

        #region IValueConverter Members
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool result = false;
            // With parameter "Music;Video" and value Video, the second piece matches and the
            // result is Visible. Matching is exact and case-sensitive.
            string[] enumCheck = ((string)parameter).Split(';');
            foreach (string str in enumCheck)
            {
                if (str.Equals(value.ToString()))
                { result = true; }
            }
            return result ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return parameter;
        }

        #endregion IValueConverter Members
    }
}
