/*
 * Multi-binding converter that shows or hides the UIElement passed as values[0] according to the
 * boolean text of values[1]. It acts on the element directly rather than through its return value.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Kies.Plugin.AStore.Controllers.Converters
{
    [ValueConversion(typeof(object[]), typeof(object))]
    public class BoolToVisibilityValueConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool bResult = false;
            // If either input is unset or null, null is returned before any cast, so the element
            // keeps its current visibility.
            if (values[0] == DependencyProperty.UnsetValue || values[0] == null)
            {
                return null;
            }
            if (values[1] == DependencyProperty.UnsetValue || values[1] == null)
            {
                return null;
            }

            UIElement btnElement = (UIElement)values[0];
            
            // Only a values[1] that parses as true shows the element; "False" or any other text
            // hides it.
            if (bool.TryParse(values[1].ToString(), out bResult) && bResult)            
            {
                btnElement.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                // Hidden keeps the element's layout space, unlike Collapsed.
                btnElement.Visibility = System.Windows.Visibility.Hidden;
            }

            return null;
        }

        /// <summary>
        /// One-way only; nothing is written back.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {

            return null;
        }
    }
}
