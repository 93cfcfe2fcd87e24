using System.Windows;
using DevComponents.WpfSchedule.Model;

namespace DevComponents.WpfSchedule
{
	/// <summary>
	/// Reminder routed event argument class.
	/// </summary>
	public class AppointmentReminderRoutedEventArgs : RoutedEventArgs
	{
		/// <summary>
		/// Gets the reminder if one is associated with the routed event.
		/// </summary>
		public Reminder Reminder;
        /// <summary>
	    /// Initializes a new instance of the AppointmentReminderRoutedEventArgs class.
	    /// </summary>
	    public AppointmentReminderRoutedEventArgs()
	    {
	    }
        /// <summary>
        /// Initializes a new instance of the AppointmentReminderRoutedEventArgs class, using the supplied routed event identifier.
        /// </summary>
        /// <param name="e">Identifier for the routed event that will be associated with a new AppointmentReminderRoutedEventArgs object.</param>
        public AppointmentReminderRoutedEventArgs(RoutedEvent e) : base(e)
		{
		}
        /// <summary>
        /// Initializes a new instance of the AppointmentReminderRoutedEventArgs class, using the supplied routed event identifier and reminder.
        /// </summary>
        /// <param name="e">Identifier for the routed event that will be associated with a new AppointmentReminderRoutedEventArgs object.</param>
        /// <param name="reminder">Reminder instance to associate with this event.</param>
        public AppointmentReminderRoutedEventArgs(RoutedEvent e, Reminder reminder) : base(e)
		{
			// Reminder is a public mutable field, not a property, so any handler along the route
			// can replace it and later handlers see the new value. Constructors that take no
			// reminder leave it null, so handlers must check for null before use.
			Reminder = reminder;
		}
        /// <summary>
        /// Initializes a new instance of the AppointmentReminderRoutedEventArgs class, using the supplied routed event identifier and object that provides the event source (as an alternative source to the one reported by Source).
        /// </summary>
        /// <param name="e">Identifier for the routed event that will be associated with a new AppointmentReminderRoutedEventArgs object.</param>
        /// <param name="source">Alternative source for this event that should be reported by Source.</param>
        public AppointmentReminderRoutedEventArgs(RoutedEvent e, object source) : base(e, source)
		{
		}
        /// <summary>
        /// Initializes a new instance of the AppointmentReminderRoutedEventArgs class, using the supplied routed event identifier, reminder and object that provides the event source (as an alternative source to the one reported by Source).
        /// </summary>
        /// <param name="e">Identifier for the routed event that will be associated with a new AppointmentReminderRoutedEventArgs object.</param>
        /// <param name="source">Alternative source for this event that should be reported by Source.</param>
        /// <param name="reminder">Reminder instance to associate with this event.</param>
        public AppointmentReminderRoutedEventArgs(RoutedEvent e, object source, Reminder reminder) : base(e, source)
		{
			// The source is passed to the base class and reported by Source, while the reminder is
			// stored separately here. Both are set before the event is raised, so handlers see a
			// consistent pair from the first listener on.
			Reminder = reminder;
		}
	}
}
