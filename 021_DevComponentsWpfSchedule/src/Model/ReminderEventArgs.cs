namespace DevComponents.WpfSchedule.Model
{
    #region EventHandlers

    /// <summary>
    /// Represents the method that will handle the reminder events.
    /// </summary>
    public delegate void ReminderEventHandler(object sender, ReminderEventArgs e);

    #endregion

}
