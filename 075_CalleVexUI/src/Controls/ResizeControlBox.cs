/*
 * Lays invisible drag handles along the edges and corners of a SubFrame so it can be resized by
 * dragging. Four 5-unit edge strips and four 8-by-8 corner squares sit in this Grid, and every
 * handle's DragDelta goes to one dispatcher that picks which edges to move. When
 * WidgetBase.IsWindow is true the main window itself is resized through the Win32 MoveWindow call
 * in device pixels; otherwise the frame's Left, Top, Width and Height change directly, clamped to
 * its minimum size and to the canvas. The target frame is either passed to a constructor or found
 * among the box's ancestors when it loads, and loading with none found throws.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using CalleVex.UI.Events;
using CalleVex.UI.Common;
using System.Windows.Threading;
using CalleVex.Common.Util;

namespace CalleVex.UI.Controls
{
    public class ResizeControlBox : Grid
    {
        /// <summary>
        /// Win32 call that sets a window's position and size in device pixels, repainting when the
        /// last argument is true; only MoveWindowDip calls it.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool MoveWindow(IntPtr hwnd, int x, int y, int nWidth, int nHeight, bool bRepaint);

        /// <summary>
        /// Shows or hides the top and bottom strips; the corner squares become visible only if
        /// width resizing is also on, and turning this off collapses all four corners along with
        /// both strips. Assigning the current value does nothing.
        /// </summary>
        public bool IsHeightResizable
        {
            get { return _IsHeightResizable; }
            set
            {
                if (_IsHeightResizable != value)
                {
                    _IsHeightResizable = value;

                    if (_IsHeightResizable == true)
                    {
                        _TopThumb.Visibility = Visibility.Visible;
                        _BottomThumb.Visibility = Visibility.Visible;

                        if (_IsWidthResizable == true)
                        {
                            _LeftTopThumb.Visibility = Visibility.Visible;
                            _LeftBottomThumb.Visibility = Visibility.Visible;
                            _RightTopThumb.Visibility = Visibility.Visible;
                            _RightBottomThumb.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        _TopThumb.Visibility = Visibility.Collapsed;
                        _BottomThumb.Visibility = Visibility.Collapsed;
                        _LeftBottomThumb.Visibility = Visibility.Collapsed;
                        _LeftTopThumb.Visibility = Visibility.Collapsed;
                        _RightTopThumb.Visibility = Visibility.Collapsed;
                        _RightBottomThumb.Visibility = Visibility.Collapsed;
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors IsHeightResizable for the left and right strips, with the same corner rule:
        /// corners show only while both flags are true.
        /// </summary>
        public bool IsWidthResizable
        {
            get { return _IsWidthResizable; }
            set
            {
                if (_IsWidthResizable != value)
                {
                    _IsWidthResizable = value;

                    if (_IsWidthResizable == true)
                    {
                        _LeftThumb.Visibility = Visibility.Visible;
                        _RightThumb.Visibility = Visibility.Visible;

                        if (_IsHeightResizable == true)
                        {
                            _LeftTopThumb.Visibility = Visibility.Visible;
                            _LeftBottomThumb.Visibility = Visibility.Visible;
                            _RightTopThumb.Visibility = Visibility.Visible;
                            _RightBottomThumb.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        _LeftThumb.Visibility = Visibility.Collapsed;
                        _RightThumb.Visibility = Visibility.Collapsed;
                        _LeftTopThumb.Visibility = Visibility.Collapsed;
                        _LeftBottomThumb.Visibility = Visibility.Collapsed;
                        _RightTopThumb.Visibility = Visibility.Collapsed;
                        _RightBottomThumb.Visibility = Visibility.Collapsed;
                    }
                }
            }
        }

        /// <summary>
        /// Change callback for UnderControlFrameProperty: writes the new value back through the
        /// property on the box, and ignores objects that are not a ResizeControlBox.
        /// </summary>
        public static void OnUnderControlFrameChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            ResizeControlBox box = o as ResizeControlBox;
            if (box != null)
                box.UnderControlFrame = e.NewValue as SubFrame;
        }

        /// <summary>
        /// Registered with a null default, so the frame stays unset until a constructor, a binding
        /// or the Loaded search supplies one.
        /// </summary>
        public static DependencyProperty UnderControlFrameProperty = DependencyProperty.Register("UnderControlFrame", typeof(SubFrame), typeof(ResizeControlBox), new PropertyMetadata(null, new PropertyChangedCallback(OnUnderControlFrameChanged)));

        public SubFrame UnderControlFrame
        {
            get { return (SubFrame)GetValue(UnderControlFrameProperty); }
            set { this.SetValue(UnderControlFrameProperty, value); }
        }

        private Thumb _LeftThumb = new Thumb();
        private Thumb _RightThumb = new Thumb();
        private Thumb _TopThumb = new Thumb();
        private Thumb _BottomThumb = new Thumb();
        private Thumb _LeftTopThumb = new Thumb();
        private Thumb _RightTopThumb = new Thumb();
        private Thumb _LeftBottomThumb = new Thumb();
        private Thumb _RightBottomThumb = new Thumb();
        /// <summary>
        /// Subtracted from the canvas height in UpdateBottom so the frame's bottom edge stays clear
        /// of it; defaults to 30 and can be replaced only through the three-argument constructor.
        /// </summary>
        private readonly int _iTitleBarHeight = 30;
        private bool _IsHeightResizable = true;
        private bool _IsWidthResizable = true;
        /// <summary>
        /// Main window handle, fetched on the first drag in window mode and reused afterwards; it
        /// stays IntPtr.Zero until then.
        /// </summary>
        private IntPtr hWindow = IntPtr.Zero;

        public ResizeControlBox()
        {
            this.Loaded += new RoutedEventHandler(ResizeControlBox_Loaded);
            this.Unloaded += new RoutedEventHandler(ResizeControlBox_Unloaded);

            // The 8-unit margins at both ends leave the corners to the 8-by-8 corner thumbs, so
            // edge and corner handles do not overlap.
            _LeftThumb.Margin = new Thickness(0, 8, 0, 8);
            _LeftThumb.Width = 5;
            _LeftThumb.Cursor = Cursors.SizeWE;
            _LeftThumb.HorizontalAlignment = HorizontalAlignment.Left;
            // Opacity 0 hides the thumb but keeps it hit-testable, so the resize cursor and drags
            // still work over the edge.
            _LeftThumb.Opacity = 0.0;
            _LeftThumb.DragDelta += new DragDeltaEventHandler(_Thumb_DragDelta);

            _RightThumb.Margin = new Thickness(0, 8, 0, 8);
            _RightThumb.Width = 5;
            _RightThumb.Cursor = Cursors.SizeWE;
            _RightThumb.HorizontalAlignment = HorizontalAlignment.Right;
            _RightThumb.Opacity = 0.0;
            _RightThumb.DragDelta += new DragDeltaEventHandler(_Thumb_DragDelta);

            _TopThumb.Margin = new Thickness(8, 0, 8, 0);
            _TopThumb.Height = 5;
            _TopThumb.Cursor = Cursors.SizeNS;
            _TopThumb.VerticalAlignment = VerticalAlignment.Top;
            _TopThumb.Opacity = 0.0;
            _TopThumb.DragDelta += new DragDeltaEventHandler(_Thumb_DragDelta);

            _BottomThumb.Margin = new Thickness(8, 0, 8, 0);
            _BottomThumb.Height = 5;
            _BottomThumb.Cursor = Cursors.SizeNS;
            _BottomThumb.VerticalAlignment = VerticalAlignment.Bottom;
            _BottomThumb.Opacity = 0.0;
            _BottomThumb.DragDelta += new DragDeltaEventHandler(_Thumb_DragDelta);

            _LeftTopThumb.Height = 8;
            _LeftTopThumb.Width = 8;
            _LeftTopThumb.Cursor = Cursors.SizeNWSE;
            _LeftTopThumb.HorizontalAlignment = HorizontalAlignment.Left;
            _LeftTopThumb.VerticalAlignment = VerticalAlignment.Top;
            _LeftTopThumb.Opacity = 0.0;
            _LeftTopThumb.DragDelta += new DragDeltaEventHandler(_Thumb_DragDelta);

            _LeftBottomThumb.Height = 8;
            _LeftBottomThumb.Width = 8;
            _LeftBottomThumb.Cursor = Cursors.SizeNESW;
            _LeftBottomThumb.HorizontalAlignment = HorizontalAlignment.Left;
            _LeftBottomThumb.VerticalAlignment = VerticalAlignment.Bottom;
            _LeftBottomThumb.Opacity = 0.0;
            _LeftBottomThumb.DragDelta += new DragDeltaEventHandler(_Thumb_DragDelta);

            _RightTopThumb.Height = 8;
            _RightTopThumb.Width = 8;
            _RightTopThumb.Cursor = Cursors.SizeNESW;
            _RightTopThumb.HorizontalAlignment = HorizontalAlignment.Right;
            _RightTopThumb.VerticalAlignment = VerticalAlignment.Top;
            _RightTopThumb.Opacity = 0.0;
            _RightTopThumb.DragDelta += new DragDeltaEventHandler(_Thumb_DragDelta);

            _RightBottomThumb.Height = 8;
            _RightBottomThumb.Width = 8;
            _RightBottomThumb.Cursor = Cursors.SizeNWSE;
            _RightBottomThumb.HorizontalAlignment = HorizontalAlignment.Right;
            _RightBottomThumb.VerticalAlignment = VerticalAlignment.Bottom;
            _RightBottomThumb.Opacity = 0.0;
            _RightBottomThumb.DragDelta += new DragDeltaEventHandler(_Thumb_DragDelta);

            // Corner thumbs are added last, so they are drawn above the edge strips wherever the
            // two would cover the same point.
            this.Children.Add(_LeftThumb);
            this.Children.Add(_RightThumb);
            this.Children.Add(_TopThumb);
            this.Children.Add(_BottomThumb);
            this.Children.Add(_LeftTopThumb);
            this.Children.Add(_LeftBottomThumb);
            this.Children.Add(_RightTopThumb);
            this.Children.Add(_RightBottomThumb);
        }

        /// <summary>
        /// Sets the target frame up front, so Loaded skips the ancestor search.
        /// </summary>
        public ResizeControlBox(SubFrame frame)
            : this()
        {
            this.UnderControlFrame = frame;
        }

        /// <summary>
        /// Also replaces the title bar height that UpdateBottom keeps clear at the bottom of the
        /// canvas.
        /// </summary>
        public ResizeControlBox(SubFrame frame, int titleBarHeight)
            : this(frame)
        {
            _iTitleBarHeight = titleBarHeight;
        }

        /// <summary>
        /// Both handlers stay attached from the constructor, so a reloaded box searches for its
        /// frame again.
        /// </summary>
        private void ResizeControlBox_Unloaded(object sender, RoutedEventArgs e)
        {
            // ClearValue drops the local value, and the follow-up assignment covers a value still
            // resolved from another source, so the next Loaded finds the property null and
            // searches again.
            this.ClearValue(ResizeControlBox.UnderControlFrameProperty);
            if (this.UnderControlFrame != null)
                this.UnderControlFrame = null;
        }

        private void ResizeControlBox_Loaded(object sender, RoutedEventArgs e)
        {
            // Searches the ancestors for a SubFrame, then a MessageBoxFrame, then a BigSubFrame,
            // stopping at the first result; each result goes through an as SubFrame cast, so an
            // ancestor that is not a SubFrame still leaves the property null.
            if (this.UnderControlFrame == null)
                this.UnderControlFrame = VisualTreeSearch.FindParentControlOfType(this, typeof(SubFrame)) as SubFrame;
            if (this.UnderControlFrame == null)
                this.UnderControlFrame = VisualTreeSearch.FindParentControlOfType(this, typeof(MessageBoxFrame)) as SubFrame;
            if (this.UnderControlFrame == null)
                this.UnderControlFrame = VisualTreeSearch.FindParentControlOfType(this, typeof(BigSubFrame)) as SubFrame;
            // Loading without a frame throws here, because every update method reads
            // UnderControlFrame without a null check.
            if (this.UnderControlFrame == null)
                throw new NullReferenceException("UnderControlFrame is null.");

            // Keeps the frame and every thumb out of keyboard focus, so grabbing a handle does not
            // move focus.
            this.UnderControlFrame.Focusable = false;

            _LeftThumb.Focusable = false;
            _RightThumb.Focusable = false;
            _TopThumb.Focusable = false;
            _BottomThumb.Focusable = false;
            _LeftTopThumb.Focusable = false;
            _RightTopThumb.Focusable = false;
            _LeftBottomThumb.Focusable = false;
            _RightBottomThumb.Focusable = false;

            // Under right-to-left flow the layout is mirrored, so each diagonal corner cursor is
            // swapped to match the direction that corner now moves on screen.
            if (Application.Current.MainWindow.FlowDirection == FlowDirection.RightToLeft)
            {
                _LeftTopThumb.Cursor = Cursors.SizeNESW;
                _RightTopThumb.Cursor = Cursors.SizeNWSE;
                _LeftBottomThumb.Cursor = Cursors.SizeNWSE;
                _RightBottomThumb.Cursor = Cursors.SizeNESW;
            }
        }

        /// <summary>
        /// Picks the edges to move from the thumb that raised the event; corner thumbs move one
        /// horizontal and one vertical edge, each using its own component of the drag.
        /// </summary>
        private void _Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // In window mode each update method calls MoveWindow itself, so a corner drag can move
            // the window twice per delta, once for each axis.
            if (WidgetBase.IsWindow == true)
            {
                if (hWindow == IntPtr.Zero)
                {
                    hWindow = new WindowInteropHelper(Application.Current.MainWindow).Handle;
                }

                if (sender.Equals(_LeftThumb) == true)
                {
                    UpdateLeft_Win(e.HorizontalChange);
                }
                else if (sender.Equals(_RightThumb) == true)
                {
                    UpdateRight_Win(e.HorizontalChange);
                }
                else if (sender.Equals(_TopThumb) == true)
                {
                    UpdateTop_Win(e.VerticalChange);
                }
                else if (sender.Equals(_BottomThumb) == true)
                {
                    UpdateBottom_Win(e.VerticalChange);
                }
                else if (sender.Equals(_LeftTopThumb) == true)
                {
                    UpdateLeft_Win(e.HorizontalChange);
                    UpdateTop_Win(e.VerticalChange);
                }
                else if (sender.Equals(_LeftBottomThumb) == true)
                {
                    UpdateBottom_Win(e.VerticalChange);
                    UpdateLeft_Win(e.HorizontalChange);
                }
                else if (sender.Equals(_RightTopThumb) == true)
                {
                    UpdateTop_Win(e.VerticalChange);
                    UpdateRight_Win(e.HorizontalChange);
                }
                else if (sender.Equals(_RightBottomThumb) == true)
                {
                    UpdateRight_Win(e.HorizontalChange);
                    UpdateBottom_Win(e.VerticalChange);
                }
            }
            else
            {
                if (sender.Equals(_LeftThumb) == true)
                {
                    UpdateLeft(e.HorizontalChange);
                }
                else if (sender.Equals(_RightThumb) == true)
                {
                    UpdateRight(e.HorizontalChange);
                }
                else if (sender.Equals(_TopThumb) == true)
                {
                    UpdateTop(e.VerticalChange);
                }
                else if (sender.Equals(_BottomThumb) == true)
                {
                    UpdateBottom(e.VerticalChange);
                }
                else if (sender.Equals(_LeftTopThumb) == true)
                {
                    UpdateLeft(e.HorizontalChange);
                    UpdateTop(e.VerticalChange);
                }
                else if (sender.Equals(_LeftBottomThumb) == true)
                {
                    UpdateBottom(e.VerticalChange);
                    UpdateLeft(e.HorizontalChange);
                }
                else if (sender.Equals(_RightTopThumb) == true)
                {
                    UpdateTop(e.VerticalChange);
                    UpdateRight(e.HorizontalChange);
                }
                else if (sender.Equals(_RightBottomThumb) == true)
                {
                    UpdateRight(e.HorizontalChange);
                    UpdateBottom(e.VerticalChange);
                }
            }
        }

        /// <summary>
        /// Moves the left edge by ChangedLeft while holding the right edge fixed. With Left 100,
        /// Width 300 and MinWidth 200, a +150 drag gives NewWidth 150, below the minimum, so Left
        /// becomes 200 and Width 200, keeping the right edge at 400. A -120 drag gives NewLeft -20,
        /// so Width becomes 420 + (100 - 120) = 400 and Left 0, again ending at 400. A drag that
        /// makes NewWidth zero or negative changes nothing.
        /// </summary>
        private void UpdateLeft(double ChangedLeft)
        {
            double NewLeft = UnderControlFrame.Left + ChangedLeft;
            double NewWidth = UnderControlFrame.Width + ChangedLeft * -1;

            if (NewWidth > 0)
            {
                if (NewLeft > 0)
                {
                    if (NewWidth < UnderControlFrame.MinWidth)
                    {
                        double Right = UnderControlFrame.Left + UnderControlFrame.Width;
                        UnderControlFrame.Left = Right - UnderControlFrame.MinWidth;
                        UnderControlFrame.Width = UnderControlFrame.MinWidth;
                    }
                    else
                    {
                        UnderControlFrame.Left = NewLeft;
                        UnderControlFrame.Width = NewWidth;
                    }
                }
                else
                {
                    UnderControlFrame.Width = NewWidth + (UnderControlFrame.Left + ChangedLeft);
                    UnderControlFrame.Left = 0;
                }
            }
        }

        /// <summary>
        /// Follows the same rules as UpdateLeft on the vertical axis: the bottom edge stays fixed,
        /// Height does not drop below MinHeight, and a top that would pass zero is pinned at 0 with
        /// the height reduced by the overshoot.
        /// </summary>
        private void UpdateTop(double ChangedTop)
        {
            double NewTop = UnderControlFrame.Top + ChangedTop;
            double NewHeight = UnderControlFrame.Height + ChangedTop * -1;

            if (NewHeight > 0)
            {
                if (NewTop > 0)
                {
                    if (NewHeight < UnderControlFrame.MinHeight)
                    {
                        double Bottom = UnderControlFrame.Top + UnderControlFrame.Height;
                        UnderControlFrame.Top = Bottom - UnderControlFrame.MinHeight;
                        UnderControlFrame.Height = UnderControlFrame.MinHeight;
                    }
                    else
                    {
                        UnderControlFrame.Top = NewTop;
                        UnderControlFrame.Height = NewHeight;
                    }
                }
                else
                {
                    UnderControlFrame.Height = NewHeight + (UnderControlFrame.Top + ChangedTop);
                    UnderControlFrame.Top = 0;
                }
            }
        }

        /// <summary>
        /// Only the width changes, and only when the new width is above MinWidth and the right edge
        /// stays inside the canvas; any other delta is dropped, not clamped. With canvas width 1000
        /// and Left 300, the width must stay under 700. Because the checks are strict, the width
        /// never lands exactly on MinWidth.
        /// </summary>
        private void UpdateRight(double ChangedRight)
        {
            double NewWidth = UnderControlFrame.Width + ChangedRight;

            if (NewWidth > UnderControlFrame.MinWidth && NewWidth > 0)
            {
                if (NewWidth < UnderControlFrame.MainCanvasSize.Width - UnderControlFrame.Left)
                {
                    UnderControlFrame.Width = NewWidth;
                }
            }
        }

        /// <summary>
        /// Works like UpdateRight but also subtracts _iTitleBarHeight from the limit: with canvas
        /// height 800, Top 100 and the default 30, the height must stay under 670.
        /// </summary>
        private void UpdateBottom(double ChangedBottom)
        {
            double NewHeight = UnderControlFrame.Height + ChangedBottom;

            if (NewHeight > UnderControlFrame.MinHeight && NewHeight > 0)
            {
                if (NewHeight < UnderControlFrame.MainCanvasSize.Height - UnderControlFrame.Top - _iTitleBarHeight)
                {
                    UnderControlFrame.Height = NewHeight;
                }
            }
        }

        /// <summary>
        /// Window-mode counterpart of UpdateLeft: the position comes from the main window and the
        /// size from the frame, and the result is applied in one MoveWindowDip call instead of by
        /// setting properties. The same three cases apply: clamp at MinWidth keeping the right
        /// edge, a plain move, or pin Left at 0.
        /// </summary>
        private void UpdateLeft_Win(double ChangedLeft)
        {
            double NewLeft = Application.Current.MainWindow.Left + ChangedLeft;
            double NewWidth = UnderControlFrame.Width + ChangedLeft * -1;
            double rLeft = 0;
            double rTop = 0;
            double rWidth = 0;
            double rHeight = 0;

            if (NewWidth > 0)
            {
                if (NewLeft > 0)
                {
                    if (NewWidth < UnderControlFrame.MinWidth)
                    {
                        double Right = Application.Current.MainWindow.Left + UnderControlFrame.Width;

                        rLeft = Right - UnderControlFrame.MinWidth;
                        rTop = Application.Current.MainWindow.Top;
                        rWidth = UnderControlFrame.MinWidth;
                        rHeight = Application.Current.MainWindow.Height;
                    }
                    else
                    {
                        rLeft = NewLeft;
                        rTop = Application.Current.MainWindow.Top;
                        rWidth = NewWidth;
                        rHeight = UnderControlFrame.Height;
                    }
                }
                else
                {
                    rLeft = 0;
                    rTop = Application.Current.MainWindow.Top;
                    rWidth = NewWidth + (Application.Current.MainWindow.Left + ChangedLeft);
                    rHeight = UnderControlFrame.Height;
                }

                MoveWindowDip(rLeft, rTop, rWidth, rHeight);
            }
        }

        private void UpdateTop_Win(double ChangedTop)
        {
            // A zero vertical change returns before any MoveWindow call, so a horizontal-only drag
            // on a top corner moves the window only through the horizontal update.
            if (ChangedTop == 0)
            {
                return;
            }

            double NewTop = Application.Current.MainWindow.Top + ChangedTop;
            double NewHeight = UnderControlFrame.Height + ChangedTop * -1;
            double rLeft = 0;
            double rTop = 0;
            double rWidth = 0;
            double rHeight = 0;

            if (NewHeight > 0)
            {
                if (NewTop > 0)
                {
                    if (NewHeight < UnderControlFrame.MinHeight)
                    {
                        double Bottom = Application.Current.MainWindow.Top + UnderControlFrame.Height;

                        rLeft = Application.Current.MainWindow.Left;
                        rTop = Bottom - UnderControlFrame.MinHeight;
                        rWidth = UnderControlFrame.Width;
                        rHeight = UnderControlFrame.MinHeight;
                    }
                    else
                    {
                        rLeft = Application.Current.MainWindow.Left;
                        rTop = NewTop;
                        rWidth = UnderControlFrame.Width;
                        rHeight = NewHeight;
                    }
                }
                else
                {
                    rLeft = Application.Current.MainWindow.Left;
                    rTop = 0;
                    rWidth = UnderControlFrame.Width;
                    rHeight = NewHeight + (Application.Current.MainWindow.Top + ChangedTop);
                }

                MoveWindowDip(rLeft, rTop, rWidth, rHeight);
            }
        }

        /// <summary>
        /// Keeps the main window's position and height and replaces only its width; unlike
        /// UpdateRight there is no canvas limit, only the MinWidth and positive-width check.
        /// </summary>
        private void UpdateRight_Win(double ChangedRight)
        {
            double NewWidth = UnderControlFrame.Width + ChangedRight;
            double rLeft = Application.Current.MainWindow.Left;
            double rTop = Application.Current.MainWindow.Top;
            double rWidth = Application.Current.MainWindow.Width;
            double rHeight = Application.Current.MainWindow.Height;

            if (NewWidth > UnderControlFrame.MinWidth && NewWidth > 0)
            {
                {
                    rWidth = NewWidth;

                    MoveWindowDip(rLeft, rTop, rWidth, rHeight);
                }
            }
        }

        /// <summary>
        /// Keeps the main window's position and width and replaces only its height, checked against
        /// MinHeight alone, with no canvas or title bar limit.
        /// </summary>
        private void UpdateBottom_Win(double ChangedBottom)
        {
            double NewHeight = UnderControlFrame.Height + ChangedBottom;
            double rLeft = Application.Current.MainWindow.Left;
            double rTop = Application.Current.MainWindow.Top;
            double rWidth = Application.Current.MainWindow.Width;
            double rHeight = Application.Current.MainWindow.Height;

            if (NewHeight > UnderControlFrame.MinHeight && NewHeight > 0)
            {
                {
                    rHeight = NewHeight;

                    MoveWindowDip(rLeft, rTop, rWidth, rHeight);
                }
            }
        }

        /// <summary>
        /// WPF sizes are in device-independent units while MoveWindow takes device pixels, so the
        /// values are scaled by the main window's TransformToDevice matrix; at 144 DPI the factor
        /// is 1.5 and a width of 400 becomes 600. The int casts truncate fractions, and hWindow
        /// must already be set, which the drag handler ensures.
        /// </summary>
        private void MoveWindowDip(double left, double top, double width, double height)
        {
            System.Windows.Media.Matrix m = PresentationSource.FromVisual(Application.Current.MainWindow).CompositionTarget.TransformToDevice;
            MoveWindow(hWindow, (int)(left * m.M11), (int)(top * m.M22), (int)(width * m.M11), (int)(height * m.M22), true);
        }
    }
}
