/*
 * Enables or disables a button as a side effect of a multi-binding, by comparing a current value
 * with an expected one. The converter itself always returns null.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace CalleVex.Widget.AStore.Controllers.Converters
{
    public class DownloadButtonStatusConverter : IMultiValueConverter
    {
        /// <summary>
        /// Expects at least three values: values[0] is the button, values[1] the current value and
        /// values[2] the expected one. An empty values[1] string also enables the button. Values
        /// are compared by ToString, so an int 5 against the string "5" enables the button.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values[0] == DependencyProperty.UnsetValue || values[0] == null)
                return null;

            bool p1 = false;

            // An empty, null or unset expected value in values[2] enables the button whatever values[1]
            // holds.
            if (values[2] == null || values[2].Equals(string.Empty) || values[2] == DependencyProperty.UnsetValue)
            {
                p1 = true;
            } 
            else if (values[1] == DependencyProperty.UnsetValue || values[1] == null)
            {
                p1 = false;
            }
            else if (values[1].ToString().Equals(""))
            {
                p1 = true;
            }
            else if (values[1].ToString().Equals(values[2].ToString()))
            {
                p1 = true;
            }
            else if (!values[1].ToString().Equals(values[2].ToString()))
            {
                p1 = false;
            }

            var _button = (UIElement)values[0];
            _button.IsEnabled = p1;
            return null;
        }

        /// <summary>
        /// Nothing is written back to the bound sources.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
