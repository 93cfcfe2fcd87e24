/*
 * Value converter that halves a double and negates the result when the parameter is the string
 * "MINUS". Any other parameter, including null or "PLUS", gives the positive half: 120 gives 60,
 * or -60 with "MINUS". ConvertBack returns the value unchanged.
 */
namespace CalleVex.UI.Controls
{
    using System;
    using System.Globalization;
    using System.Windows.Data;




    [ValueConversion(typeof(double), typeof(double))]
    public class HalfLengthConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing cast: value must be a boxed double, or the cast throws.
            double doubleValue = (double)value;

            double result = doubleValue / 2;

            int toggleValue = 1;

            if ("MINUS".Equals(parameter as string))
            {
                toggleValue = -1;
            }
            else if ("PLUS".Equals(parameter as string))
            {
                toggleValue = 1;
            }

            return result * toggleValue;
            
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        #endregion
    }
}
