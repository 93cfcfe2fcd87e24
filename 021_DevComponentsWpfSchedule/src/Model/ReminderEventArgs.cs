using System;

namespace DevComponents.WpfSchedule.Model
{
    #region EventHandlers

    /// <summary>
    /// Represents the method that will handle the reminder events.
    /// </summary>
    public delegate void ReminderEventHandler(object sender, ReminderEventArgs e);

    #endregion

    /// <summary>
    /// Provides data for the ReminderNotification event of the model.
    /// </summary>
    public class ReminderEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the reminder that is due.
        /// </summary>
        public readonly Reminder Reminder;

        public ReminderEventArgs(Reminder reminder)
        {
            Reminder = reminder;
        }
    }
}
