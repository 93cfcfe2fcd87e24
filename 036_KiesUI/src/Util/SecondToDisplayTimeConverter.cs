/*
 * Formats a duration given in whole seconds as mm:ss, or as hh:mm:ss when the hour component of
 * the span is non-zero.
 */
using System;

using System.Windows.Data;
using System.Windows;


namespace Kies.UI.Util
{
    public class SecondToDisplayTimeConverter : IValueConverter
    {

        #region method..(IValueConverter)

        /// <summary>
        /// Only a boxed Int64 is accepted. Null, int and other types show "00:00".
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string displayTime = string.Empty;

            if (value != null && value is Int64)
            {
                Int64 second = (Int64)value;
                TimeSpan spanTimeInfo = TimeSpan.FromSeconds(second);

                // For example, 59 seconds gives "00:59", while 3600 seconds has hour component 1
                // and gives "01:00:00".
                if (spanTimeInfo.Hours > 0)
                {
                    displayTime = string.Format("{0}:{1}:{2}", spanTimeInfo.Hours.ToString("00"), spanTimeInfo.Minutes.ToString("00"), spanTimeInfo.Seconds.ToString("00"));
                }
                else
                {
                    displayTime = string.Format("{0}:{1}", spanTimeInfo.Minutes.ToString("00"), spanTimeInfo.Seconds.ToString("00"));
                }


                return displayTime;
            }
            else
            {
                return "00:00";
            }
        }


        /// <summary>
        /// Converting back does not rebuild a number; it always returns the text "00:00".
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return "00:00";
        }

        #endregion
    }
}
