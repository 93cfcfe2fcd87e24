using System;
using System.Windows.Data;
using System.Globalization;

namespace CalleVex.Widget.ImageEditor.Helper
{
    /// <summary>
    /// IValueConvert for convert the string to double
    /// </summary>
    [ValueConversion(typeof(string), typeof(double)) ]
    class StringToLongConverter:IValueConverter
    {
        /// <summary>
        /// double.Parse ignores the culture argument and uses the current thread culture, so "1.5"
        /// fails where the comma is the decimal separator. ConvertBack returns null.
        /// </summary>
        public object Convert(object value, Type typeTarget, object param, CultureInfo culture)
        {
            return double.Parse((string)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
