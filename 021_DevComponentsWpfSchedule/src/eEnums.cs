using System;

namespace DevComponents.WpfSchedule
{
    #region Visual Styles

    /// <summary>
    /// Indicates the visual style used to display calendar.
    /// </summary>
    public enum eScheduleVisualStyle
    {
        /// <summary>
        /// Default visual style presenting blue Office look.
        /// </summary>
        Office2007Blue,
        /// <summary>
        /// Black visual style.
        /// </summary>
        Office2007Black,
        /// <summary>
        /// Silver visual style.
        /// </summary>
        Office2007Silver
    }
    #endregion

    /// <summary>
    /// Specifies the view mode of the calendar.
    /// </summary>
    public enum eCalendarView
    {
        /// <summary>
        /// Specifies the day view mode.
        /// </summary>
        Day,
        /// <summary>
        /// Specifies the week view mode.
        /// </summary>
        Week,
        /// <summary>
        /// Specifies the month view mode.
        /// </summary>
        Month,

        // Specifies no calendar view, either custom or user created views only.
        None,

        // Names that the calendar widget (089) uses.
        Days = Day,
        WeekView = Week,
        MonthView = Month,
    }

    /// <summary>
    /// Indicates the date navigation type.
    /// </summary>
    public enum eDateNavigationType
    {
        /// <summary>
        /// Indicates date navigation on day level.
        /// </summary>
        Day,
        /// <summary>
        /// Indicates date navigation on week level.
        /// </summary>
        Week,
        /// <summary>
        /// Indicates date navigation on month level.
        /// </summary>
        Month,
        // Named by the calendar widget (089): navigation over the working days of a week.
        WorkWeek
    }

    /// <summary>
    /// Specifies color styles.
    /// </summary>
    public enum eCalendarColor
    {
        /// <summary>
        /// System will assign colors automatically.
        /// </summary>
        Automatic,
        /// <summary>
        /// Uses blue color.
        /// </summary>
        Blue,
        /// <summary>
        /// Uses green color.
        /// </summary>
        Green,
        /// <summary>
        /// Uses maroon color.
        /// </summary>
        Maroon,
        /// <summary>
        /// Uses steel color.
        /// </summary>
        Steel,
        /// <summary>
        /// Uses teal color.
        /// </summary>
        Teal,
        /// <summary>
        /// Uses purple color.
        /// </summary>
        Purple,
        /// <summary>
        /// Uses olive color.
        /// </summary>
        Olive,
        /// <summary>
        /// Uses red color.
        /// </summary>
        Red,
        /// <summary>
        /// Uses dark peach color.
        /// </summary>
        DarkPeach,
        /// <summary>
        /// Uses dark steel color.
        /// </summary>
        DarkSteel,
        /// <summary>
        /// Uses dark green color.
        /// </summary>
        DarkGreen,
        /// <summary>
        /// Uses yellow color.
        /// </summary>
        Yellow
    }
}

namespace DevComponents.WpfSchedule.Model
{
    /// <summary>
    /// Specifies the appointment type.
    /// </summary>
    public enum eAppointmentType
    {
        /// <summary>
        /// None is -1, so Schedule is 0 and is default(eAppointmentType).
        /// </summary>
        None = -1,
        Schedule,
        Todo,
        /// <summary>
        /// The converters hide DDay start and end times in Day, Week and Month views and centre the
        /// DDay text.
        /// </summary>
        DDay,
        // Names that the calendar widget (089) uses.
        Appointment = Schedule,
        Task1 = Todo,
        Task2 = DDay,
        Exception = None
    }

    /// <summary>
    /// Specifies owner color styles.
    /// </summary>
    public enum eOwnerColor
    {
        /// <summary>
        /// System will assign colors automatically.
        /// </summary>
        Automatic,
        /// <summary>
        /// Uses blue color.
        /// </summary>
        Blue,
        /// <summary>
        /// Uses green color.
        /// </summary>
        Green,
        /// <summary>
        /// Uses maroon color.
        /// </summary>
        Maroon,
        /// <summary>
        /// Uses steel color.
        /// </summary>
        Steel,
        /// <summary>
        /// Uses teal color.
        /// </summary>
        Teal,
        /// <summary>
        /// Uses purple color.
        /// </summary>
        Purple,
        /// <summary>
        /// Uses olive color.
        /// </summary>
        Olive,
        /// <summary>
        /// Uses red color.
        /// </summary>
        Red,
        /// <summary>
        /// Uses dark peach color.
        /// </summary>
        DarkPeach,
        /// <summary>
        /// Uses dark steel color.
        /// </summary>
        DarkSteel,
        /// <summary>
        /// Uses dark green color.
        /// </summary>
        DarkGreen,
        /// <summary>
        /// Uses yellow color.
        /// </summary>
        Yellow
    }

    /// <summary>
    /// Specifies the action taken when a reminder is due.
    /// </summary>
    [Flags]
    public enum eReminderAction
    {
        None = 0,
        Event = 1,
        Command = 2,
        /// <summary>
        /// Equals 3. Test single actions with a mask or HasFlag, because comparing against Event
        /// alone misses this combined value.
        /// </summary>
        EventAndCommand = Event | Command
    }

    /// <summary>
    /// Specifies the action taken when an appointment start time is reached.
    /// </summary>
    [Flags]
    public enum eStartTimeAction
    {
        None = 0,
        StartTimeReachedEvent = 1,
        Command = 2,
        /// <summary>
        /// Equals 3. Test single actions with a mask or HasFlag, because an equality check against
        /// one flag misses this combined value.
        /// </summary>
        StartTimeReachedEventAndCommand = StartTimeReachedEvent | Command
    }
}
