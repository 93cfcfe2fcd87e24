using System.Windows;

namespace DevComponents.WpfSchedule
{
	/// <summary>
	/// Makes information available for CountChanged event.
	/// </summary>
	public class CountChangedEventArgs : RoutedEventArgs
	{
		/// <summary>
		/// Returns new count.
		/// </summary>
		public readonly int Count;
        /// <summary>
	    /// Initializes a new instance of the CountChangedEventArgs class.
	    /// </summary>
	    public CountChangedEventArgs()
	    {
	    }
        /// <summary>
        /// Initializes a new instance of the CountChangedEventArgs class, using the supplied new count.
        /// </summary>
        /// <param name="count">New count.</param>
        public CountChangedEventArgs(int count)
		{
			// Count is readonly, so handlers cannot change it. No routed event is passed to the
			// base class, so RoutedEvent stays unset until the raiser assigns it. The
			// parameterless constructor leaves Count at zero, which looks the same as a real count
			// of zero.
			Count = count;
		}
	}
}
