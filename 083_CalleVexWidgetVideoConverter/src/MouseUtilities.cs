/*
 * Returns the mouse cursor position in a visual's coordinates by reading the screen cursor with
 * the user32 GetCursorPos call and converting it with PointFromScreen.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;

namespace CalleVex.Widget.VideoConverter
{
    public class MouseUtilities
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct Win32Point
        {
            public Int32 X;
            public Int32 Y;
        };

        [DllImport("user32.dll")]
        private static extern bool GetCursorPos(ref Win32Point pt);

        [DllImport("user32.dll")]
        private static extern bool ScreenToClient(IntPtr hwnd, ref Win32Point pt);

        /// <summary>
        /// Gets the current mouse position relative to the given visual
        /// </summary>
        public static Point GetMousePosition(Visual relativeTo)
        {
            // If GetCursorPos fails, the point keeps the (0,0) of the new struct.
            var mouse = new Win32Point();
            GetCursorPos(ref mouse);

            // PointFromScreen needs relativeTo to be attached to a presentation source, such as a
            // shown window.
            return relativeTo.PointFromScreen(new Point(mouse.X, mouse.Y));
        }
    }
}
