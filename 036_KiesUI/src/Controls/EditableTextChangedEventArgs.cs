/*
 * Routed event arguments carrying a text change's old and new values and a
 * TextChangedResultReason.
 */
using System.Windows;

namespace Kies.UI.Controls
{
    /// <summary>
    /// TextChanged Event의 Arguments Class
    /// </summary>
    public class EditableTextChangedEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// OldValue, NewValue, Reason
        /// </summary>
        public string OldValue { get; set; }
        public string NewValue { get; set; }
        public TextChangedResultReason Reason { get; set; }

        /// <summary>
        /// The constructor takes the new value before the old one, the reverse of the property
        /// order.
        /// </summary>
        public EditableTextChangedEventArgs(RoutedEvent id, object source, string newVal, string oldVal, TextChangedResultReason reason) : base(id, source)
        {
            OldValue = oldVal;
            NewValue = newVal;
            Reason = reason;
        }
    }
}
