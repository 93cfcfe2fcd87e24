/*
 * Holds a clock time of hour and minute for working hours. The constructor and both setters throw
 * ArgumentException for hours outside 0 to 23 or minutes outside 0 to 59, so a value built or
 * changed through them is a valid time of day.
 */
using System;

namespace DevComponents.WpfSchedule.Model
{
    /// <summary>
    /// Contains working hour and minutes
    /// </summary>
    public struct WorkTime
    {
        /// <summary>
        /// Private backing fields are set only by the checked constructor and setters;
        /// default(WorkTime) leaves both 0, which is in range and reads as 00:00.
        /// </summary>
        int _Hour;

        int _Minute;

        public WorkTime(int hour, int minute)
        {
            if (!(hour >= 0 && hour <= 23))
            {
                throw new ArgumentException("Hour value must be from 0 to 23");
            }
            if (!(minute >= 0 && minute <= 59))
            {
                throw new ArgumentException("Minute value must be from 0 to 59");
            }
            _Hour = hour;
            _Minute = minute;
        }

        /// <summary>
        /// Gets or sets hours value
        /// </summary>
        public int Hour
        {
            get { return _Hour; }
            // A rejected value leaves the old hour unchanged, because the throw comes before the
            // assignment.
            set
            {
                if (!(value >= 0 && value <= 23))
                {
                    throw new ArgumentException("Hour value must be from 0 to 23");
                }
                _Hour = value;
            }
        }

        /// <summary>
        /// Gets ot sets minutes value
        /// </summary>
        public int Minute
        {
            get { return _Minute; }
            set
            {
                if (!(value >= 0 && value <= 59))
                {
                    throw new ArgumentException("Minute value must be from 0 to 59");
                }
                _Minute = value;
            }
        }
    }
}
