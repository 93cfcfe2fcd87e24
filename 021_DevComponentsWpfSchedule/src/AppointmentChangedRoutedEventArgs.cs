using System.Windows;

namespace DevComponents.WpfSchedule
{
    /// <summary>
    /// AppointmentChangedRoutedEventArgs provide more information about the change a user
    /// made to the appointment.
    /// </summary>
    public class AppointmentChangedRoutedEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Set only by the constructors that take a change type; the other constructors leave it at
        /// the enum's default value. Being readonly, it cannot change after construction.
        /// </summary>
        public readonly eAppointmentChangeType ChangeType;
        /// <summary>
        /// Creates a new AppointmentChangedRoutedEventArgs with default values
        /// </summary>
        public AppointmentChangedRoutedEventArgs()
            :base()
        {

        }

        /// <summary>
        /// Creates a new AppointmentChangedRoutedEventArgs
        /// </summary>
        public AppointmentChangedRoutedEventArgs(RoutedEvent e)
            : base(e)
        {

        }

        /// <summary>
        /// Creates a new AppointmentChangedRoutedEventArgs
        /// </summary>
        public AppointmentChangedRoutedEventArgs(RoutedEvent e, eAppointmentChangeType changeType)
            : base(e)
        {
            // The routed event is given, but no explicit source; the source is left to the routing
            // system.
            ChangeType = changeType;
        }
        /// <summary>
        /// Creates a new AppointmentChangedRoutedEventArgs
        /// </summary>
        public AppointmentChangedRoutedEventArgs(RoutedEvent e, object source)
            : base(e, source)
        {

        }

        /// <summary>
        /// Creates a new AppointmentChangedRoutedEventArgs
        /// </summary>
        public AppointmentChangedRoutedEventArgs(RoutedEvent e, object source, eAppointmentChangeType changeType)
            : base(e, source)
        {
            // Both the explicit source and the change type are fixed here.
            ChangeType = changeType;
        }

    }
}
