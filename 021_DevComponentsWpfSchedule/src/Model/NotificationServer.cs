using System.Windows.Threading;
using DevComponents.WpfSchedule.Utilities;

namespace DevComponents.WpfSchedule.Model
{
    #region Event Handlers

    /// <summary>
    /// Represents the method that will handle the server notification events.
    /// </summary>
    internal delegate void NotificationServerEventHandler(NotificationRequest sender, NotificationServerEventArgs e);

    #endregion
}
