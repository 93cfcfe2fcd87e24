/*
 * Returns the cursor position relative to a WPF element in three steps. It asks Win32 for the
 * screen position, converts that to the window's client area, and then subtracts the element's
 * offset within the window, expressed in device pixels.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Controls;

namespace CalleVex.Widget.ImageEditor.Helper
{
    class MouseUtilities
    {
        /// <summary>
        /// Sequential layout of two 32-bit integers matches the Win32 POINT structure that both
        /// calls fill.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        struct Win32Point
        {
            public Int32 X;
            public Int32 Y;
        };
        [DllImport("user32.dll", EntryPoint = "GetCursorPos")]
        static extern bool GetCursorPos(ref Win32Point pt);

        [DllImport("user32.dll", EntryPoint = "ScreenToClient")]
        static extern bool ScreenToClient(IntPtr hwnd, ref Win32Point pt);

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        /// <summary>
        /// The element must be shown in an HwndSource window and be a descendant of its root
        /// visual. The result is in device pixels: at 150% scaling, an element at (100, 50) is
        /// offset (150, 75), so a client point of (200, 100) yields (50, 25).
        /// </summary>
        public static Point GetMousePosition(Visual relativeTo)
        {
            Win32Point mouse = new Win32Point();
            GetCursorPos(ref mouse);
            HwndSource presentationSource =
            (HwndSource)PresentationSource.FromVisual(relativeTo);
            ScreenToClient(presentationSource.Handle, ref mouse);
            GeneralTransform transform = relativeTo.TransformToAncestor(presentationSource.RootVisual);
            // TransformToDevice converts the element's offset from device-independent units into
            // pixels so it matches the client coordinates from ScreenToClient.
            Point offset = presentationSource.CompositionTarget.TransformToDevice.Transform(transform.Transform(new Point(0, 0)));
            return new Point(mouse.X - offset.X, mouse.Y - offset.Y);
        }
    }
}
