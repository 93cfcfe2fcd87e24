using System.Windows;
using CalleVex.UI.Controls;

namespace CalleVex.UI.Events
{
    /// <summary>
    /// EditableComboBox와 연결되어있는 EditerableTextBox의 Text 변경시 
    /// 발생되는 이벤트에서 사용하는 Args
    /// </summary>
	public class EditableTextChangedEventArgs
        : RoutedEventArgs
	{
        /// <summary>
        /// Gets or sets the old value.
        /// </summary>
        /// <value>The old value.</value>
        public string OldValue { get; set; }

        /// <summary>
        /// Gets or sets the new value.
        /// </summary>
        /// <value>The new value.</value>
        public string NewValue { get; set; }

        /// <summary>
        /// Gets or sets the reason.
        /// </summary>
        /// <value>The reason.</value>
        public TextChangedResultReason Reason { get; set; }


        /// <summary>
        /// Initializes a new instance of the <see cref="EditableTextChangedEventArgs"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="source">The source.</param>
        /// <param name="newVal">The new val.</param>
        /// <param name="oldVal">The old val.</param>
        /// <param name="reason">The reason.</param>
        public EditableTextChangedEventArgs( 
              RoutedEvent id
            , object source
            , string newVal
            , string oldVal
            , TextChangedResultReason reason )
			: base( id, source )
		{
			// The constructor takes the new value before the old one, which is the reverse of the
			// property order, so arguments must be passed as (new, old).
			this.OldValue   = oldVal;
			// Stored as given, with no comparison to OldValue; an event may carry equal old and
			// new text.
			this.NewValue   = newVal;
            // Taken from the caller as is; this class adds no default reason.
            this.Reason     = reason;
		}
	}
}
