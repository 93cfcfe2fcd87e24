/*
 * Maps a lock flag to visibility for WPF bindings. Convert shows the element only for a boxed
 * true, and ConvertBack turns the visibility back into a bool.
 */
namespace CalleVex.Widget.Timetable.Helper
{
    using System;
    using System.Windows;
    using System.Windows.Data;
    using CalleVex.Common.Util;
    using System.Globalization;

    public class LockImageConverter : IValueConverter
    {        
        public object Convert(object value, Type targetType, object param, CultureInfo culture)
        {
            if (value is bool)
            {
                bool lockState = (bool)value;

                if (lockState)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
            
            // Null or any input that is not a bool falls through to Collapsed instead of throwing.
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object param, CultureInfo culture)
        {
            Visibility visible = (Visibility)value;

            // Hidden and Collapsed both map back to false.
            if (visible == Visibility.Visible)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
