/*
 * Formats a duration given in whole seconds as mm:ss, or as hh:mm:ss when the hour component of
 * the span is non-zero.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace Kies.UI.Util
{
    // [AST NOTE] : Second To Display Time Conveter 로 대체 사용가능
    public class PlayLengthToStringConverter : IValueConverter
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

                // For example, 125 seconds has hour component 0 and gives "02:05", while 3725
                // seconds gives "01:02:05".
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
        /// Converting back throws NotImplementedException.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
