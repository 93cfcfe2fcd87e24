using System;

namespace DevComponents.WpfSchedule
{
    /// <summary>
    /// Represent arguments for the date navigation control user date changed event.
    /// </summary>
    public class UserChangedEventArgs
    {
        /// <summary>
        /// Gets or sets the start date for the new user date.
        /// </summary>
        public DateTime StartDate { get; set; }
        /// <summary>
        /// Gets or sets the end date for the new user date.
        /// </summary>
        public DateTime EneDate { get; set; }

        /// <summary>
        /// The constructor stores the new range given to the UserDateChanged event.
        /// </summary>
        public UserChangedEventArgs(DateTime start, DateTime end)
        {
            StartDate = start;
            EneDate = end;
        }
    }
}
