using System;
using System.Windows;
using System.Windows.Controls;

namespace DevComponents.WpfSchedule
{
    /// <summary>
    /// Provide class for controls with allowed programmatic scrolling
    /// </summary>
    public class ScrollWrapperEventArgs : RoutedEventArgs
    {
        #region Private variables

        /// <summary>
        /// Scroll data passed in by the constructor, unchanged. The constructor does not check it,
        /// so it may be null.
        /// </summary>
        public readonly ScrollChangedEventArgs ScrollChanged;

        #endregion

        #region Internal Implementation

        /// <summary>
        /// Initializes a new instance of the ScrollWrapperEventArgs class.
        /// </summary>
        /// <param name="routedEvent">Routed event identifier.</param>
        /// <param name="source">Object source for event.</param>
        /// <param name="scrollChanged">Scroll changed event data.</param>
        public ScrollWrapperEventArgs(RoutedEvent routedEvent, object source, ScrollChangedEventArgs scrollChanged)
            : base(routedEvent, source)
        {
            this.ScrollChanged = scrollChanged;
        }

        #endregion
    }
}
