using System;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// Represents the event data for the SubFrame.Close event.
    /// </summary>
    public class SubFrameCloseEventArgs : EventArgs
    {
        /// <summary>
        /// Indicates whether the subframe was closed serverly.
        /// </summary>
        public bool IsKiesClose { get; set; }

        /// <summary>
        /// The answer of the dialog that closed the frame; null when it closed without one.
        /// </summary>
        public bool? DialogResult { get; set; }

        /// <summary>
        /// Initializes a new instance of the SubFrameCloseEventArgs class.
        /// </summary>
        /// <param name="isKiesClose">true if the subframe was closed serverly; otherwise, false.</param>
        public SubFrameCloseEventArgs(bool isKiesClose)
        {
            // The flag is stored as given. The property keeps a public setter, so handlers can
            // still change it after construction.
            this.IsKiesClose = isKiesClose;
        }
    }
}
