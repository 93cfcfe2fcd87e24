/*
 * Binding converter that turns a DateTime into its short date and short time text joined by a
 * space, and returns empty text for DateTime.MinValue; it converts one way only.
 */
using System;
using System.Windows.Data;

namespace CalleVex.MainStage.DiskBrowser
{
    /// <summary>
    /// datetime 값을 날짜와 시간 string으로 바꿔주는 function
    /// </summary>
    [ValueConversion(typeof(DateTime), typeof(string))]
    public class DateTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (targetType != typeof(string))
                return null;

            string result = "";
            // A null or non-DateTime value throws on this unboxing cast.
            DateTime date = (DateTime)value;
            if(date != DateTime.MinValue)
            {
                result = date.ToShortDateString() + " " + date.ToShortTimeString();
            }
            
            return result;            
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
