/*
 * Combines two bound values into one display string: with parameter "Resolution", values 1920 and
 * 1080 become "1920 X 1080", while any other parameter yields null. Unset inputs are written back
 * into the values array as 0, so "0 X 1080" shows while the width is unset. ConvertBack splits the
 * text on spaces into "1920", "X" and "1080".
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Globalization;
using System.Windows.Controls;

namespace CalleVex.Widget.ContentsManager
{
    public class MultiBindingConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Needs at least two entries in values, and parameter must be a string or null for the
            // cast below.
            if (values[0] == DependencyProperty.UnsetValue)
            {
                values[0] = 0;
            }

            if (values[1] == DependencyProperty.UnsetValue)
            {
                values[1] = 0;
            }

            string result = null;
            string parameter1 = (string)parameter;

            switch (parameter1)
            {
                case "Resolution":
                    result = values[0] + " X " + values[1];
                    break;
                default:
                    break;
            }


            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            string[] values = ((string)value).Split(' ');
            return values;
        }

        #endregion
    }
}
