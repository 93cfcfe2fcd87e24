using System;
using System.Globalization;

namespace DevComponents.WpfSchedule
{
    /// <summary>
    /// Represents settings used by Scheduling framework
    /// </summary>
    public static class ScheduleSettings
    {
        /// <summary>
        /// Null means no override is set, and GetActiveCulture then falls back to the thread's
        /// current culture.
        /// </summary>
        private static CultureInfo _CurrentCulture = null;
        /// <summary>
        /// Gets or sets the culture to be used by scheduling components.
        /// </summary>
        public static CultureInfo CurrentCulture
        {
            get { return _CurrentCulture; }
            set { _CurrentCulture = value; }
        }
        /// <summary>
        /// Returns the culture to be used by the control.
        /// </summary>
        /// <returns>Control culture if set or application current culture.</returns>
        public static CultureInfo GetActiveCulture()
        {
            // This check is made on every call, so setting CurrentCulture back to null restores
            // the thread culture.
            if (_CurrentCulture == null)
            {
                return CultureInfo.CurrentCulture;
            }
            return _CurrentCulture;

        }

        /// <summary>
        /// This is a mutable static field shared by every schedule view in the process.
        /// </summary>
        public static Double HalfHourViewSliceHeight = 23;
    }
}
