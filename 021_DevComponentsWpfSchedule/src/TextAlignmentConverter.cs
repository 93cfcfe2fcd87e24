/*
 * Picks Left or Center text alignment for an AppointmentView from its all-day flag, its type and
 * its day span.
 */
using System;
using System.Windows.Data;
using System.Windows;
using DevComponents.WpfSchedule.Model;
using System.Globalization;

namespace DevComponents.WpfSchedule
{
    public class TextAlignmentConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var alignment = TextAlignment.Left;
            var view = value as AppointmentView;

            if (view != null)
            {
                // Center applies to all-day views, D-day and to-do items, and schedules whose
                // start and end fall on different days. A value that is not an AppointmentView
                // stays Left, and StartTime.Value is read only for schedules.
                if ((!view.IsAllDayEvent) && (view.AppointmentType != eAppointmentType.DDay) && (view.AppointmentType != eAppointmentType.Todo) &&
                   ((view.AppointmentType != eAppointmentType.Schedule || view.StartTime.Value.IsSameDay(view.EndTime.Value))))
                {

                }
                else
                {
                    alignment = TextAlignment.Center;
                }
            }

            return alignment;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
