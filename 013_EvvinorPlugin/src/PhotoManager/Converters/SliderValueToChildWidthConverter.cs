/*
 * Computes a thumbnail width for a multi-binding from the desired item size (values[0]) and the
 * container width (values[1]), widening items so that whole columns fill the row. Any other input
 * shape falls back to 100.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace Kies.Plugin.PhotoManager.Converters
{
    /// <summary>
    /// Convert Row Height based on listview.width and thumbnail width
    /// </summary>
    public class SliderValueToChildWidthConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            //
            // values[VALUE] = Desired Item Size
            // values[LIST_WIDTH] = Container Width
            //
            if (values == null || values.Length != 2)
            {
                // Both values are required; a missing or extra binding gives the fixed fallback
                // width of 100.
                return 100.0;
            }

            if ((values[0] is double) && (values[1] is double))
            {
                try
                {
                    double desiredWidth = (double)values[0];
                    // Fifteen units of the container width are held back before columns are
                    // counted; if nothing remains, the desired size is returned unchanged.
                    double listWidth = (double)values[1] - 15;

                    if (listWidth <= 0)
                    {
                        return desiredWidth;
                    }

                    double columns = listWidth / desiredWidth;

                    if (columns < 1)
                    {
                        columns = 1;
                    }

                    // The column count is truncated to a whole number before the width is split
                    // evenly. Example: desired 120 in a 500-wide container gives 485 / 120 = 4.04,
                    // so 4 columns of 121.
                    double newWidth = (int)(listWidth / (int)columns);

                    newWidth = Math.Round(newWidth);
                    // Items never shrink below the rounded desired size. Desired 120 in a 100-wide
                    // container gives one 85-wide column, so 120 is returned.
                    if (Math.Round(desiredWidth) > newWidth)
                    {
                        return Math.Round(desiredWidth);
                    }
                    // Results above 256 are capped at 256.
                    if (newWidth > 256)
                    {
                        return 256.0;
                    }
                    else
                    {
                        return newWidth;
                    }
                }
                catch
                {
                    return 100.0;
                }
            }
            else
            {
                return 100.0;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
