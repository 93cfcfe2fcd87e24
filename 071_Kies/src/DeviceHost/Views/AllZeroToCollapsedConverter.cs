/*
 * Multi-binding converter that shows an element when at least one bound value is a positive int or
 * long, and collapses it otherwise.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Windows;

namespace DeviceHost.Views
{
    public class AllZeroToCollapsedConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values != null && values.Any())
            {
                foreach (var value in values)
                {
                    // Values of any other type, including doubles and unset binding values, are
                    // skipped. For example, {0, 5L} gives Visible, while {0, -2} or a null array
                    // gives Collapsed.
                    if (value is int && ((int)value) > 0 || value is long && (long)value > 0)
                        return Visibility.Visible;
                }
            }

            return Visibility.Collapsed;
        }

        /// <summary>
        /// One-way only; the converter cannot map a visibility back to the counts.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
