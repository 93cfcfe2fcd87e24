/*
 * A WPF binding converter that turns an AppointmentView's start or end time into a string,
 * choosing the format from the view's selected calendar view. Any other case gives an empty
 * string.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using CalleVex.Common.Util;


namespace DevComponents.WpfSchedule
{
    public class AllDayTimeConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return "";
            }
            // The cast throws InvalidCastException if the bound value is not an AppointmentView.
            var month = (AppointmentView)value;
            var param = (string)parameter;
            DateTime? typedValue = null;
            // Formats come from the culture named by RegistryManager.LanguageCulture, not from the
            // binding's culture argument.
            var dates = new CultureInfo(RegistryManager.LanguageCulture, false).DateTimeFormat;

            // The parameter must be non-null and match "StartTime" or "EndTime" in any letter
            // case. Any other string leaves typedValue null, so the result is "".
            if (param.ToLower() == "starttime")
            {
                typedValue = month.StartTime;
            }
            else if (param.ToLower() == "endtime")
            {
                typedValue = month.EndTime;
            }

            if (month != null)
            {
                if (typedValue != null)
                {
                    // Day view uses the month-day pattern "m" (e.g. "June 15" in en-US). Week view
                    // uses the short time "t" (e.g. "3:30 PM"). Other views fall through to "".
                    if (month.SelectedView.Equals(eCalendarView.Day))
                    {
                        return typedValue.Value.ToString("m", dates);
                    }
                    else if (month.SelectedView.Equals(eCalendarView.Week))
                    {
                        return typedValue.Value.ToString("t", dates);
                    }
                }
            }

            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings are supported.
            throw new NotSupportedException();
        }

        #endregion
    }
}
