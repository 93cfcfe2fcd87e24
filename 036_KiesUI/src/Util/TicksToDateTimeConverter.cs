/*
 * Formats a tick count as a date string for display and returns an empty string for values it
 * treats as unset. Deriving from DependencyObject lets the Plugin property be set through a
 * binding in XAML. ConvertBack returns an empty string.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Kies.Interface.Framework;

namespace Kies.UI.Util
{
    public class TicksToDateTimeConverter : DependencyObject, IValueConverter
    {
        public static readonly DependencyProperty PluginProperty = DependencyProperty.Register("Plugin", typeof(IPlugin), typeof(TicksToDateTimeConverter), null);

        public IPlugin Plugin
        {
            get { return (IPlugin)GetValue(PluginProperty); }
            set { SetValue(PluginProperty, value); }
        }



        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            DateTime dateTimeValue;
            // Only non-negative longs are accepted, since the DateTime constructor rejects
            // negative ticks. Other types and null give an empty string.
            if (value != null && value is long && (long)value >= 0)
            {
                dateTimeValue = new DateTime((long)value);
            }
            else 
            {
                return "";
            }

            // Dates before 1900 count as unset, so a value of 0 ticks, which is year 1, shows as
            // blank.
            if (dateTimeValue.Year < 1900)
            {
                return "";
            }

            return dateTimeValue.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return "";
        }
    }
}
