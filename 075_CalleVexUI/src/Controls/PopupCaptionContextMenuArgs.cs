using System.Windows;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// Represents the data for the PopupCaptionContextMenu event.
    /// </summary>
    public class PopupCaptionContextMenuArgs : RoutedEventArgs
    {
        /// <summary>
        /// The pixel position of the caption's cursor position.
        /// </summary>
        public Point CursorPosition { get; set; }
        
        /// <summary>
        /// Initializes a new instance of the PopupCaptionContextMenuArgs class.
        /// </summary>
        /// <param name="cursorPosition">The pixel position of the caption's cursor position.</param>
        public PopupCaptionContextMenuArgs(Point cursorPosition)
        {
            // RoutedEvent is set here so the args can go straight to RaiseEvent, which rejects
            // args whose RoutedEvent is null.
            this.RoutedEvent = SubFrame.PopupCaptionContextMenuEvent;
            this.CursorPosition = cursorPosition;
        }
    }
}
