using System.Windows;
using System.Net.Mail;
using System.Windows.Controls;
using CalleVex.UI;

namespace DevComponents.WpfSchedule.Model
{
    #region Event Handlers

    /// <summary>
    /// Represents the method that will handle appoianment event.
    /// </summary>
    public delegate void AppointmentEventHandler(object sender, AppointmentEventArgs e);

    #endregion
}
