/*
 * Formats a date as year-month-day text with no zero padding, for use in grouping.
 */
using System;

using System.Windows.Data;
using System.Windows;

using Kies.Interface;
using Kies.Interface.Util;

namespace Kies.UI.Util
{
    public class GroupingTypeToDayConverter : IValueConverter
    {

        #region method..(IValueConverter)


        /// <summary>
        /// An Int64 is read as DateTime ticks, and a string is parsed with DateTime.TryParse. Null
        /// and any other type give an empty string.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null && value is Int64)
            {
                // Negative tick counts return an empty string before they reach the DateTime
                // constructor.
                if ((Int64)value < 0) return "";

                DateTime convertObj = new DateTime((Int64)value);
                // Parts are not padded; for example, tick value 0 is the first day of year 1 and
                // formats as "1-1-1".
                return string.Format("{0}-{1}-{2}", convertObj.Year, convertObj.Month, convertObj.Day);
            }
            else if (value is String)
            {
                if (((String)value).Length == 0)
                {
                    return "";
                }
                if (value != null && value is String)
                {
                    DateTime timeObj;

                    // If parsing fails, timeObj keeps the DateTime.MinValue default, so the text
                    // is also "1-1-1".
                    DateTime.TryParse((String)value, out timeObj);

                    return string.Format("{0}-{1}-{2}", timeObj.Year, timeObj.Month, timeObj.Day);
                }

                return "";
            }
            else
            {
                return "";
            }
        }


        /// <summary>
        /// Converting back returns an empty string; no date is rebuilt.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return "";
        }

        #endregion
    }
}
