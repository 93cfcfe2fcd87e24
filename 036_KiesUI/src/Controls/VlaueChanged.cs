using System;
using System.Windows;
using System.Windows.Controls;

namespace Kies.UI.Controls
{
    /// <summary>
    /// EventArgs implement to be fired when a value is changed.
    /// </summary>
    [StyleTypedProperty(Property = "ItemContainerStyle", StyleTargetType = typeof(RatingItem))]
    public class VlaueChanged : EventArgs
    {
        /// <summary>
        /// Carries no data; only the event itself signals that a value changed.
        /// </summary>
        public VlaueChanged()
            : base()
        {
        }
    }
}
