/*
 * A multi-value converter used for its side effect. It sets the Visibility of the element passed
 * as the first value by whether the second value reads as zero or empty, then returns null as the
 * binding result. The converter parameter chooses the direction.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Kies.Plugin.AStore.Controllers.Converters
{
    [ValueConversion(typeof(object[]), typeof(object))]
    public class ItemsCountToVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            // values[0] must be a UIElement and values[1] must be non-null; otherwise the element
            // is left unchanged.
            var element = value[0] as UIElement;

            if (null == element || value[1] == null)
                return null;

            // A null parameter throws here. Matching is case-insensitive, so "ZeroView" selects
            // the first case.
            switch (((string)parameter).ToLower())
            {
                case "zeroview":
                    // The test compares text. An int 0 becomes "0" and counts as zero, but "0.0"
                    // or " 0" do not. Example: values[1] = 0 with "zeroview" makes the element
                    // Visible, and with "zerocoll" it becomes Collapsed.
                    if ((value[1].ToString() == "0") || (value[1].ToString() == string.Empty))
                    {
                        element.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        element.Visibility = Visibility.Collapsed;
                    }
                    break;
                case "zerocoll":
                    if ((value[1].ToString() == "0") || (value[1].ToString() == string.Empty))
                    {
                        element.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        element.Visibility = Visibility.Visible;
                    }
                    break;
                // Any other parameter behaves like "zeroview".
                default:
                    if ((value[1].ToString() == "0") || (value[1].ToString() == string.Empty))
                    {
                        element.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        element.Visibility = Visibility.Collapsed;
                    }
                    break;
            }

            return null;
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
