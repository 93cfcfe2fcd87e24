/*
 * Computes a vertical pixel offset for a memo from two bound values: a multiplier and a grid
 * height, shifted up by 50.
 */
using System;
using System.Windows;
using System.Windows.Data;
using CalleVex.Common.Data;

namespace CalleVex.Widget.MyDiary
{
    public class IsViewMemoTopConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object param, System.Globalization.CultureInfo culture)
        {
            try
            {
                // values[0] must be a boxed int and values[1] a boxed double, in that order; other
                // types or fewer items throw. Example: 1 and 300.0 give 250, 0 gives -50, and 1
                // with 120.7 gives 70.7, which the int cast truncates to 70.
                var TopBottom = (int)values[0];
                var gridHeight = (double)values[1];
                //Label의 Padding과 Margin을 맞추기 위하여 -50
                return (int)(TopBottom * gridHeight - 50);
            }
            catch
            {
                return Visibility.Collapsed;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return new object[] { (bool)value, true };
        }
    }
}
