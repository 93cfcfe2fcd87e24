/*
 * Turns a bound DateTime into one display piece for a WPF binding, chosen by the requested target
 * type and a string parameter. For string targets, the parameter is lower-cased and compared
 * against a fixed set of keywords, so "DayOfWeek" and "dayofweek" give the same result. Names and
 * time patterns come from ScheduleSettings.GetActiveCulture(), and the binding's culture argument
 * is never read. A Visibility target only answers the "daylabelvisibility" keyword. Any other
 * combination yields null. Conversion works in one direction only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DevComponents.WpfSchedule
{
    public class DateTimePartConverter:IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null source returns null before the cast below, so an unset binding shows nothing
            // instead of throwing.
            if (value == null)
            {
                return null;
            }
            // This unboxing cast throws InvalidCastException for any non-null value that is not a
            // DateTime.
            DateTime tmpValue = (DateTime)value;
            if (targetType == typeof(string))
            {
                string parameterValue = (string)parameter;
                if (string.IsNullOrEmpty(parameterValue))
                {
                    // With no parameter, the whole value is formatted with the thread's current
                    // culture, not the active schedule culture.
                    return tmpValue.ToString();
                }
                else
                {
                    if (parameterValue.ToLower() == "day")
                    {
                        // Numeric parts are not padded, so 5 March gives "5" here and "3" for
                        // "month".
                        return tmpValue.Day.ToString();
                    }

                    if (parameterValue.ToLower() == "year")
                    {
                        return tmpValue.Year.ToString();
                    }

                    if (parameterValue.ToLower() == "month")
                    {
                        return tmpValue.Month.ToString();
                    }

                    if (parameterValue.ToLower() == "dayofweek")
                    {
                        return DateHelper.GetDayName(tmpValue.DayOfWeek);
                    }

                    if (parameterValue.ToLower() == "monthofyear")
                    {
                        // The month name comes from the active culture, so month 3 becomes that
                        // culture's third month name.
                        return ScheduleSettings.GetActiveCulture().DateTimeFormat.GetMonthName(tmpValue.Month);
                    }


                    if (parameterValue.ToLower() == "shorttime")
                    {
                        return tmpValue.ToString(ScheduleSettings.GetActiveCulture().DateTimeFormat.ShortTimePattern);
                    }

                    if (parameterValue.ToLower() == "appointmentviewshorttime")
                    {
                        return DateHelper.GetShortTimePattern(tmpValue);
                    }


                    if (parameterValue.ToLower() == "longtime")
                    {
                        return tmpValue.ToString(ScheduleSettings.GetActiveCulture().DateTimeFormat.LongTimePattern);
                    }

                    if (parameterValue.ToLower() == "lunar")
                    {
                        return DateHelper.GetLunarDayFromSolar(tmpValue, true);
                    }
                }
            }
            else if (targetType == typeof(Visibility))
            {
                string parameterValue = (string)parameter;
                if (!string.IsNullOrEmpty(parameterValue) && parameterValue.ToLower() == "daylabelvisibility")
                {
                    return WeekCalendarView.DayLabelButtonVisibility;
                }
            }
            // This is reached for an unknown keyword, or for a target type that is neither string
            // nor Visibility.
            return null;
        }

        public object ConvertBack(
            object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Converting back always throws, so bindings using this converter must be one-way.
            throw new NotSupportedException();

        }

        #endregion
    }
}
