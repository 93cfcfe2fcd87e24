/*
 * Reformats a "minutes:seconds" value so that both parts have at least two digits.
 */
using System;
using System.Windows.Data;

namespace StoreUI_ko_KR.ListViewControl
{
    /// <summary>
    /// "분:초" 형식의 시간 문자열을 두 자리 형식으로 변환하는 클래스 입니다.
    /// </summary>
    public class TimeFormatConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int time = 0;
            int min = 0;
            string formatted = string.Empty;

            if (value == null)
                throw new ArgumentNullException();

            // Empty pieces are dropped, so "3::5" still gives two parts. "1:2:3", or a value with
            // no colon, throws ArgumentOutOfRangeException, and non-numeric parts make
            // Convert.ToInt32 throw FormatException.
            string[] parts = value.ToString().Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length != 2)
                throw new ArgumentOutOfRangeException();

            time = System.Convert.ToInt32(parts[0]);
            min = System.Convert.ToInt32(parts[1]);
            // The format pads each part to two digits and groups thousands: 3 and 5 give "03:05",
            // and 125 and 7 give "125:07". 1234 gets the current culture's group separator, for
            // example "1,234".
            formatted = GetFormatedValue(time, min, "###,#00");

            return formatted;
        }

        private string GetFormatedValue(int time, int min, string format)
        {
            return time.ToString(format) + ":" + min.ToString(format);
        }

        public object ConvertBack(object value, Type targetType, object paramerter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
