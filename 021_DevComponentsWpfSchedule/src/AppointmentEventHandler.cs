using System.Windows;
using DevComponents.WpfSchedule.Model;

namespace DevComponents.WpfSchedule
{
    #region Event Handlers

    /// <summary>
    /// Represents the method that will handle the appointment events.
    /// </summary>
    public delegate void AppointmentEventHandler(object sender, AppointmentRoutedEventArgs e);

    #endregion

}
