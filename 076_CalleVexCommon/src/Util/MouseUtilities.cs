using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;

namespace CalleVex.Common.Util
{
    public class MouseUtilities
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct Win32Point
        {
            public int X;
            public int Y;
        };

        [DllImport("user32.dll")]
        private static extern bool GetCursorPos(ref Win32Point pt);

        [DllImport("user32.dll")]
        private static extern bool ScreenToClient(IntPtr hwnd, ref Win32Point pt);

        /// <summary>
        /// Returns the cursor position in WPF units, relative to relativeTo's top-left corner,
        /// or in screen device pixels when relativeTo is null.
        /// </summary>
        public static Point GetMousePosition(Visual relativeTo)
        {
            Win32Point mouse = new Win32Point();
            GetCursorPos(ref mouse);

            if (relativeTo != null)
            {
                // The visual must sit in an HWND-hosted tree. Otherwise the cast or the Handle
                // access fails.
                System.Windows.Interop.HwndSource presentationSource =
                    (System.Windows.Interop.HwndSource)PresentationSource.FromVisual(relativeTo);
                ScreenToClient(presentationSource.Handle, ref mouse);
                GeneralTransform transform = relativeTo.TransformToAncestor(presentationSource.RootVisual);
                // The offset of relativeTo inside the window's root turns client coordinates into
                // element coordinates. It is in WPF units, so mouse is converted from device pixels.
                Point offset = transform.Transform(new Point(0, 0));
                Point client = presentationSource.CompositionTarget.TransformFromDevice.Transform(new Point(mouse.X, mouse.Y));
                return new Point(client.X - offset.X, client.Y - offset.Y);
            }
            else
            {
                return new Point(mouse.X, mouse.Y);
            }
        }
    }
}
