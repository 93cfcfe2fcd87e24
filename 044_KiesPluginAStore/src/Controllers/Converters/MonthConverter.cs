/*
 * Turns a month number held in a string into its abbreviated month name.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Kies.Plugin.AStore.Controllers.Commons;

namespace Kies.Plugin.AStore.Controllers.Converters
{
    public class MonthConverter : IValueConverter
    {
        /// <summary>
        /// Built once per converter instance from the culture name returned by
        /// GalsarenConverter.GetCultureInfoFromKiesReg, ignoring the binding's culture argument.
        /// The false argument turns off user overrides for that culture.
        /// </summary>
        DateTimeFormatInfo curFormat =
        new CultureInfo(GalsarenConverter.GetCultureInfoFromKiesReg(), false).DateTimeFormat;

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var stringMonth = string.Empty;

            if (string.IsNullOrEmpty((string)value))
            {
                return "";
            }
            // Example: "3" gives the third abbreviated name. Non-numeric text throws
            // FormatException, and numbers outside 1 to 13 throw ArgumentOutOfRangeException.
            stringMonth = curFormat.GetAbbreviatedMonthName(int.Parse((string)value));

            return stringMonth;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        #endregion
    }
}
