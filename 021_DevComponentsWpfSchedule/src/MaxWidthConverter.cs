/*
 * Computes a maximum width from three bound values: an available width, a TextBlock and another
 * FrameworkElement, whose actual widths, each less 10, are taken off it.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Controls;

namespace DevComponents.WpfSchedule
{
    public class MaxWidthConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            double maxWidth = Double.NaN;
            // Any other count of values, or a first value that is not a positive double, leaves
            // the result NaN.
            if (values.Length == 3)
            {
                var timeTextBlock = values[1] as TextBlock;
                var controlButton = values[2] as System.Windows.FrameworkElement;

                if (values[0] is double && (double)values[0] > 0 )
                {
                    maxWidth = ((double)values[0]) - 10;

                    // Example: width 200 gives 190, a 40-wide text block takes off 30 to reach
                    // 160, and a 30-wide element takes off 20 to reach 140. Elements 6 wide or
                    // narrower are skipped, and a starting width of 10 or less gives 0.
                    if (maxWidth > 0)
                    {
                        if (timeTextBlock != null && timeTextBlock.ActualWidth > 6)
                        {
                            maxWidth = maxWidth - (timeTextBlock.ActualWidth - 10);
                        }
                        if (controlButton != null && controlButton.ActualWidth > 6)
                        {
                            maxWidth = maxWidth - (controlButton.ActualWidth - 10);
                        }
                    }
                    else
                    {
                        maxWidth = 0;
                    }
                }
            }

            return maxWidth;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
