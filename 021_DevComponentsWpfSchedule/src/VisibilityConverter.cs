/*
 * Maps an AppointmentView to Visible or Collapsed for one of several template parts, named by the
 * converter parameter and matched after upper-casing. Results depend on the selected calendar
 * view, the all-day flag, the appointment type and whether start and end fall on the same day. A
 * part name that matches no branch yields Collapsed.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows;
using DevComponents.WpfSchedule.Model;
using CalleVex.Common.Data;

namespace DevComponents.WpfSchedule
{
    public class VisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var visibility = Visibility.Collapsed;
            // The parameter must be a non-null string, or ToUpper throws. The value is cast to
            // AppointmentView, which throws for any other type.
            var controlType = (string)parameter;
            var view = (AppointmentView)value;

            if (controlType.ToUpper() == "SUBJECT")
            {
                if (view.Subject != null)
                {
                    visibility = view.Subject.Length == 0 ? Visibility.Collapsed : Visibility.Visible;
                }
            }
            else if (controlType.ToUpper() == "DETAIL")
            {
                // Detail shows only in day and week views: always for timed appointments, and for
                // all-day ones only when there is no subject to show instead.
                if (view.SelectedView == eCalendarView.Day || view.SelectedView == eCalendarView.Week)
                {
                    if (view.IsAllDayEvent)
                    {
                        if (view.Subject == null || view.Subject.Length == 0)
                        {
                            visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        visibility = Visibility.Visible;
                    }

                }
            }
            else if (controlType.ToUpper() == "ENDTIME")
            {
                // A forced collapse of the time field takes precedence over every view mode.
                if (view.IsForceCollapsedTimeField)
                    return Visibility.Collapsed;
                // Day and week views apply the same test: the end time shows only for an all-day,
                // non-D-day appointment whose start and end fall on different days. Both StartTime
                // and EndTime must have values here. Month view leaves the end time collapsed.
                if (view.SelectedView == eCalendarView.Day)
                {
                    if (view.IsAllDayEvent && view.AppointmentType != eAppointmentType.DDay)
                    {
                        if (!view.StartTime.Value.IsSameDay(view.EndTime.Value))
                        {
                            visibility = Visibility.Visible;
                        }
                    }
                }
                else if (view.SelectedView == eCalendarView.Week)
                {
                    if (view.IsAllDayEvent && view.AppointmentType != eAppointmentType.DDay)
                    {
                        if (!view.StartTime.Value.IsSameDay(view.EndTime.Value))
                        {
                            visibility = Visibility.Visible;
                        }
                    }
                }
            }
            else if (controlType.ToUpper() == "STARTTIME")
            {
                if (view.IsForceCollapsedTimeField)
                    return Visibility.Collapsed;
                
                // Unlike the end time, day view shows the start time of any all-day, non-D-day
                // appointment, even one within a single day. Week view still requires a multi-day
                // span.
                if (view.SelectedView == eCalendarView.Day)
                {
                    if (view.IsAllDayEvent && view.AppointmentType != eAppointmentType.DDay)
                    {
                        visibility = Visibility.Visible;
                    }
                }
                else if (view.SelectedView == eCalendarView.Week)
                {
                    if (view.IsAllDayEvent && view.AppointmentType != eAppointmentType.DDay)
                    {
                        if (!view.StartTime.Value.IsSameDay(view.EndTime.Value))
                        {
                            visibility = Visibility.Visible;
                        }
                    }
                }
                else if (view.SelectedView == eCalendarView.Month)
                {
                   
                    // Any Tag that is not a CalendarItem gives null here, so only the D-day test
                    // can then hide the start time.
                    var calendarItem = view.Appointment.Tag as CalendarItem;

                    if ((view.AppointmentType == eAppointmentType.DDay)
                        || (calendarItem != null
                            && calendarItem.CalendarType == CalendarEnumType.CALENDARTYPE_TODO
                            && calendarItem.Type == "1"))
                    {
                        visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        visibility = Visibility.Visible;
                    }
                }
            }
            else if (controlType.ToUpper() == "MONTHSUBJECT")
            {
                // MONTHSUBJECT and MONTHDETAIL are exact complements and ignore the selected view:
                // a null or empty subject shows the detail part instead.
                visibility = view.Subject != null && view.Subject.Length > 0 ? Visibility.Visible : Visibility.Collapsed;
            }
            else if (controlType.ToUpper() == "MONTHDETAIL")
            {
                visibility = view.Subject == null || view.Subject.Length == 0 ? Visibility.Visible : Visibility.Collapsed;
            }
            
            return visibility;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
