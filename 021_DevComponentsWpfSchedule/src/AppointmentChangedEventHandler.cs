using System.Windows;
using DevComponents.WpfSchedule.Model;

namespace DevComponents.WpfSchedule
{
    #region Event Handlers

    /// <summary>
    /// Represents the method that will handle the appointment changed events.
    /// </summary>
    public delegate void AppointmentChangedEventHandler(object sender, AppointmentChangedRoutedEventArgs e);

    #endregion

    /// <summary>
    /// Tells whether an appointment change came from moving it or from resizing it.
    /// </summary>
    public enum eAppointmentChangeType
    {
        AppointmentMoved,
        AppointmentResized
    }
}
