using System.Windows;
using DevComponents.WpfSchedule.Model;

namespace DevComponents.WpfSchedule
{
	/// <summary>
	/// Appointment routed event argument class.
	/// </summary>
	public class AppointmentRoutedEventArgs : RoutedEventArgs
	{
		/// <summary>
		/// Gets the appointment if one is associated with the routed event.
		/// </summary>
		public Appointment Appointment;
	    /// <summary>
	    /// Initializes a new instance of the AppointmentRoutedEventArgs class.
	    /// </summary>
	    public AppointmentRoutedEventArgs()
	    {
	    }
        /// <summary>
        /// Initializes a new instance of the AppointmentRoutedEventArgs class, using the supplied routed event identifier.
        /// </summary>
        /// <param name="e">Identifier for the routed event that will be associated with a new AppointmentRoutedEventArgs object.</param>
        public AppointmentRoutedEventArgs(RoutedEvent e) : base(e)
		{
		}
        /// <summary>
        /// Initializes a new instance of the AppointmentRoutedEventArgs class, using the supplied routed event identifier and appointment.
        /// </summary>
        /// <param name="e">Identifier for the routed event that will be associated with a new AppointmentRoutedEventArgs object.</param>
        /// <param name="appointment">Appointment instance to associate with this event.</param>
        public AppointmentRoutedEventArgs(RoutedEvent e, Appointment appointment) : base(e)
		{
			// Appointment is a public writable field shared by every handler on the route, so a
			// change made by one handler is seen by all later ones. The overloads without an
			// appointment leave it null, so handlers must check for null before reading it.
			Appointment = appointment;
		}
        /// <summary>
        /// Initializes a new instance of the AppointmentRoutedEventArgs class, using the supplied routed event identifier and object that provides the event source (as an alternative source to the one reported by Source).
        /// </summary>
        /// <param name="e">Identifier for the routed event that will be associated with a new AppointmentRoutedEventArgs object.</param>
        /// <param name="source">Alternative source for this event that should be reported by Source.</param>
        public AppointmentRoutedEventArgs(RoutedEvent e, object source) : base(e, source)
		{
		}
        /// <summary>
        /// Initializes a new instance of the AppointmentRoutedEventArgs class, using the supplied routed event identifier, appointment and object that provides the event source (as an alternative source to the one reported by Source).
        /// </summary>
        /// <param name="e">Identifier for the routed event that will be associated with a new AppointmentRoutedEventArgs object.</param>
        /// <param name="source">Alternative source for this event that should be reported by Source.</param>
        /// <param name="appointment">Appointment instance to associate with this event.</param>
        public AppointmentRoutedEventArgs(RoutedEvent e, object source, Appointment appointment) : base(e, source)
		{
			// The alternative source goes to the base class, which reports it through Source, and
			// the appointment is kept in this class. Handlers can therefore tell which element
			// raised the event apart from the item it concerns.
			Appointment = appointment;
		}
	}
}
