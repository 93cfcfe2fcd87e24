/*
 * Shows or hides the element bound as value[0] by setting its Visibility, depending on whether the
 * count in value[1] is zero or empty, and always returns null. "zeroview" shows the element for a
 * zero count and "zerocoll" hides it. Any other parameter acts like "zeroview".
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace CalleVex.Widget.AStore.Controllers.Converters
{
    /// <summary>
    /// XMlElemnet 元가 유효하지 않을 경우 처리.
    /// </summary>
    [ValueConversion(typeof(Object[]), typeof(Object))]
    public class ItemsCountToVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            UIElement sender = value[0] as UIElement;

            // A value[0] that is not a UIElement, or a null count, ends the call with no change.
            // UnsetValue is not null, so it passes this check and its ToString text is compared.
            if (sender == null || value[1] == null)
                return null;

            // The parameter is lowercased so "ZeroView" also matches; a null or non-string
            // parameter throws NullReferenceException.
            switch ((parameter as string).ToLower())
            {
                case "zeroview":
                    // Only the exact text "0" or "" counts as zero, so "0.0" or " 0" count as
                    // non-zero. For example, a count of 3 under "zerocoll" gives Visible.
                    if (value[1].ToString() == "0" || value[1].ToString() == string.Empty)
                        sender.Visibility = System.Windows.Visibility.Visible;
                    else
                        sender.Visibility = System.Windows.Visibility.Collapsed;
                    break;

                case "zerocoll":
                    if (value[1].ToString() == "0" || value[1].ToString() == string.Empty)
                        sender.Visibility = System.Windows.Visibility.Collapsed;
                    else
                        sender.Visibility = System.Windows.Visibility.Visible;
                    break;

                default:
                    if (value[1].ToString() == "0" || value[1].ToString() == string.Empty)
                        sender.Visibility = System.Windows.Visibility.Visible;
                    else
                        sender.Visibility = System.Windows.Visibility.Collapsed;
                    break;

            }

            return null;
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

    }
}
