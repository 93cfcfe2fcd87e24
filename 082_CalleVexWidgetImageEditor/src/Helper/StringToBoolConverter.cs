/*
 * One-way binding converter from "True"/"false" text (case-insensitive) to bool. Other text throws
 * FormatException; ConvertBack returns null, so nothing converts back.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace CalleVex.Widget.ImageEditor.Helper
{
    /// <summary>
    ///  IValueConvert for convert string to bool type
    /// </summary>
    [ValueConversion(typeof(string), typeof(bool))]
    class StringToboolConverter : IValueConverter
    {
        public object Convert(object value, Type typeTarget, object param, CultureInfo culture)
        {
            return bool.Parse((string)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
