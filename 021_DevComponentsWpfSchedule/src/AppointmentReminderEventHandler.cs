using System.Windows;
using DevComponents.WpfSchedule.Model;

namespace DevComponents.WpfSchedule
{
    /// <summary>
    /// Represents the method that will handle the reminder event.
    /// </summary>
    public delegate void AppointmentReminderEventHandler(object sender, AppointmentReminderRoutedEventArgs e);
}
