namespace DevComponents.WpfSchedule
{
    /// <summary>
    /// Represents a time of the work day.
    /// </summary>
    public struct WorkHour
    {
        /// <summary>
        /// Specifies the hour of the work day.
        /// </summary>
        public int Hour;
        /// <summary>
        /// Specifies the minute of the hour.
        /// </summary>
        public int Minute;
        /// <summary>
        /// Initializes a new instance of the WorkHour structure by using specific Hour and Minutes.
        /// </summary>
        /// <param name="hour">Hour time.</param>
        /// <param name="minute">Hour minutes.</param>
        public WorkHour(int hour, int minute)
        {
            // Values are stored as given with no range check, so an hour above 23 or a negative
            // minute is kept unchanged.
            this.Hour = hour;
            this.Minute = minute;
        }

        /// <summary>
        /// Gets whether both Hour and Minute are zero.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // Midnight (0:00) cannot be told apart from an unset value, because
                // default(WorkHour) also has both fields zero.
                return (this.Hour == 0 && this.Minute == 0);
            }
        }
    }
}
