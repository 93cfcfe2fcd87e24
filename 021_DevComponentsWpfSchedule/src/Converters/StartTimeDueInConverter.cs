/*
 * Turns a start time into text giving how far it is from the calendar's current time, in whole
 * minutes, hours or days, with " overdue" added once that time has passed. Only string targets are
 * handled, and converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DevComponents.WpfSchedule.Model;

namespace DevComponents.WpfSchedule.Converters
{
    [ValueConversion(typeof(DateTime), typeof(String))]
    public class StartTimeDueInConverter:IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            DateTime start = (DateTime)value;
            String result = "";
            if (targetType == typeof(string))
            {
                // Positive while the start is still ahead and negative once it has passed; the
                // size of the difference picks the unit below.
                TimeSpan dif = start.Subtract(CalendarModel.CurrentDateTime);
                // Picks the unit: 90 minutes ahead fails the minute test and gives 1.5 hours,
                // which F0 rounds, so the text is "2 hours".
                if (Math.Abs(dif.TotalMinutes) < 60)
                    result = Math.Abs(dif.TotalMinutes).ToString("F0") + (Math.Abs(dif.TotalMinutes) > 1 ? " minutes" : " minute");
                else if (Math.Abs(dif.TotalHours) < 24)
                    result = Math.Abs(dif.TotalHours).ToString("F0") + (Math.Abs(dif.TotalHours) > 1 ? " hours" : " hour");
                else
                    result = Math.Abs(dif.TotalDays).ToString("F0") + (Math.Abs(dif.TotalDays) > 1 ? " days" : " day");
                if (dif.TotalMinutes < 0)
                    result += " overdue";
            }
            else
            {
                throw new ArgumentException("Unsupported target type. Supported type is string.");
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
