/*
 * Reads the cursor's screen position through the Win32 GetCursorPos call and converts it into
 * coordinates relative to a given WPF visual. The tree view drop advisor uses it to hit-test tree
 * items during a drop.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Runtime.InteropServices;
namespace CalleVex.MainStage
{
    public class MouseUtilities
    {
        // Struct Used For Unmanaged Code
        private struct Win32Point
        {
            public Int32 X;

            public Int32 Y;
        };
        [DllImport("user32.dll")]
        private static extern bool GetCursorPos(ref Win32Point pt);

        [DllImport("user32.dll")]
        private static extern bool ScreenToClient(IntPtr hwnd, ref Win32Point pt);

        public static Point GetMousePosition(Visual relativeTo)
        {
            Win32Point mouse = new Win32Point();

            GetCursorPos(ref mouse);

            // PointFromScreen throws InvalidOperationException when relativeTo is not connected to
            // a presentation source; IsMousePointOver catches this.
            return relativeTo.PointFromScreen(new Point((double)mouse.X, (double)mouse.Y));
        }
    }
}
