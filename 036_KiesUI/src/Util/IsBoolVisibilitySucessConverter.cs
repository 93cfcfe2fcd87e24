/*
 * Shows an element only when the restore state is Success; every other state gives Collapsed.
 */
using System;

using System.Windows.Data;
using System.Windows;

namespace Kies.UI.Util
{
    public class IsBoolVisibilitySucessConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            Visibility visible = Visibility.Collapsed;

            // The unboxing cast throws for null or for a value that is not a RestoreState.
            RestoreState state = (RestoreState)value;

            if (state!=RestoreState.Success)
            {
                
            }
            else
                visible = Visibility.Visible;
            return visible;

        }
        /// <summary>
        /// Converting back returns an empty string.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            return "";
        }
    }
}
