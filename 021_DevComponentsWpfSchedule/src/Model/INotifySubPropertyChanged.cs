using System;
using System.ComponentModel;

namespace DevComponents.WpfSchedule.Model
{
    #region Event Handlers

    /// <summary>
    /// Represents the method that will handle sub-property changed events.
    /// </summary>
    public delegate void SubPropertyChangedEventHandler(object sender, SubPropertyChangedEventArgs e);

    #endregion

    /// <summary>
    /// Provides sub-property notification
    /// </summary>
    /// <remarks>
    /// Objects that wish to receive sub-item change notifications should implement this interface.
    /// </remarks>
    public interface INotifySubPropertyChanged
    {
        /// <summary>
        /// Occurs when an item in a sub-object has changed.
        /// </summary>
        event SubPropertyChangedEventHandler SubPropertyChanged;
    }

    /// <summary>
    /// Provides data for the SubPropertyChanged event.
    /// </summary>
    public class SubPropertyChangedEventArgs : EventArgs
    {
        #region Public Implementation

        /// <summary>
        /// Gets the PropertyChangedEventArgs sub-property change arguments.
        /// </summary>
        public PropertyChangedEventArgs PropertyChangedArgs;
        /// <summary>
        /// The object passed by whoever raised the event. Both fields are public, writable and
        /// never checked for null.
        /// </summary>
        public object Source;

        /// <summary>
        /// Initializes a new instance of the SubPropertyChangedEventArgs class.
        /// </summary>
        /// <param name="source">Source triggering sub-property change.</param>
        /// <param name="propertyChangedArgs">PropertyChangedEventArgs with information on property change.</param>
        public SubPropertyChangedEventArgs(object source, PropertyChangedEventArgs propertyChangedArgs)
        {
            this.PropertyChangedArgs = propertyChangedArgs;
            this.Source = source;
        }

        #endregion
    }
}
