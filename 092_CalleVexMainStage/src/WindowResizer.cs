/*
 * Lets a borderless window be resized by dragging grip elements. Each add method wires one grip to
 * a set of edges. A left press records the pointer's screen point and the window's bounds, and
 * moves while that grip holds the mouse capture resize from those saved values. Releasing the
 * button ends the drag. All grips share one saved state, so a drag is measured from where it began
 * rather than from the last move.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace CalleVex.MainStage
{
    /// <summary>
    /// Resizes a window without a system border from the grips around it: each grip given to an
    /// add method moves the edges that its name says while the left button drags it.
    /// </summary>
    public class WindowResizer
    {
        [Flags]
        private enum Edge { Left = 1, Top = 2, Right = 4, Bottom = 8 }

        private readonly Window _window;
        /// <summary>
        /// Edges, start point and start bounds are shared by every grip and overwritten at each
        /// press.
        /// </summary>
        private Edge _edges;
        private Point _start;
        private Rect _startBounds;

        public WindowResizer(Window window)
        {
            _window = window;
        }

        public void addResizerLeft(FrameworkElement element) { Connect(element, Edge.Left); }
        public void addResizerRight(FrameworkElement element) { Connect(element, Edge.Right); }
        public void addResizerUp(FrameworkElement element) { Connect(element, Edge.Top); }
        public void addResizerDown(FrameworkElement element) { Connect(element, Edge.Bottom); }
        public void addResizerLeftTop(FrameworkElement element) { Connect(element, Edge.Left | Edge.Top); }
        public void addResizerTopRight(FrameworkElement element) { Connect(element, Edge.Top | Edge.Right); }
        public void addResizerRightBottom(FrameworkElement element) { Connect(element, Edge.Right | Edge.Bottom); }
        public void addResizerBottomLeft(FrameworkElement element) { Connect(element, Edge.Bottom | Edge.Left); }
        public void addResizerRightDown(FrameworkElement element) { Connect(element, Edge.Right | Edge.Bottom); }
        public void addResizerLeftDown(FrameworkElement element) { Connect(element, Edge.Left | Edge.Bottom); }

        private void Connect(FrameworkElement element, Edge edges)
        {
            element.MouseLeftButtonDown += delegate(object sender, MouseButtonEventArgs e)
            {
                _edges = edges;
                // Screen coordinates are used because the window itself moves during a left or top
                // drag, which would shift positions taken relative to the window.
                _start = _window.PointToScreen(e.GetPosition(_window));
                _startBounds = new Rect(_window.Left, _window.Top, _window.ActualWidth, _window.ActualHeight);
                element.CaptureMouse();
                e.Handled = true;
            };
            element.MouseMove += delegate(object sender, MouseEventArgs e)
            {
                // Only the grip whose edges match the current drag resizes, even if another grip
                // still receives moves.
                if (!element.IsMouseCaptured || _edges != edges)
                    return;
                Point now = _window.PointToScreen(e.GetPosition(_window));
                Resize(now.X - _start.X, now.Y - _start.Y);
            };
            element.MouseLeftButtonUp += delegate(object sender, MouseButtonEventArgs e)
            {
                element.ReleaseMouseCapture();
            };
        }

        private void Resize(double dx, double dy)
        {
            if ((_edges & Edge.Right) != 0)
                _window.Width = Math.Max(_window.MinWidth, _startBounds.Width + dx);
            if ((_edges & Edge.Bottom) != 0)
                _window.Height = Math.Max(_window.MinHeight, _startBounds.Height + dy);
            if ((_edges & Edge.Left) != 0)
            {
                double width = Math.Max(_window.MinWidth, _startBounds.Width - dx);
                // The right edge stays put. With left 100 and width 400 (right 500), dx -50 gives
                // width 450 and left 50. With MinWidth 100, dx 350 gives width 100 and left 400.
                _window.Left = _startBounds.Right - width;
                _window.Width = width;
            }
            if ((_edges & Edge.Top) != 0)
            {
                double height = Math.Max(_window.MinHeight, _startBounds.Height - dy);
                // The bottom edge likewise stays at its starting position while the top follows
                // the pointer, stopping at MinHeight.
                _window.Top = _startBounds.Bottom - height;
                _window.Height = height;
            }
        }
    }
}
