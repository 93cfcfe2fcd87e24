/*
 * Extends a ListBox with mouse-drag scrolling of its template's ScrollViewer and with left/right
 * buttons that page horizontally. On Loaded it fetches ui_scvTouchScroll, ui_btnLeft and
 * ui_btnRight from the template, wraps the viewer in a ScrollHandler and attaches handlers; the
 * buttons are shown only while the content overflows. A button click animates the CurrentPosition
 * property with a storyboard, and that property's callback passes each animated value to
 * ScrollToHorizontalOffset. A left press records the start point and offset and captures the
 * mouse; a move scrolls by the pointer delta; a release frees the capture. The IsDragging flag,
 * shared by the animation and drag paths, decides whether the release is swallowed so that a drag
 * or slide does not end in a click.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Kies.UI.Util;

namespace Kies.Plugin.AStore.Views.Controls
{
    /// <summary>
    /// 좌우버튼 사용되는 ScrollVIewer의 Root
    /// </summary>
    public class TouchScrollListBox : ListBox
    {
        private const double DBL_EPSILON = 2.220446049250313e-16; // Smallest Double
        /// <summary>
        /// The storyboard plays at half speed, so the 300 ms animation actually runs for about 600
        /// ms.
        /// </summary>
        private const double SPEED_RATIO = 0.5;

        private bool _isDragging = false;
        private Button leftCommandButton;
        private Button rightCommandButton;
        private Storyboard _scrollStoryboard;
        /// <summary>
        /// Protected so subclasses can use it. It stays null until Loaded finds the template part.
        /// </summary>
        protected ScrollViewer scrollViewer;

        /// <summary>
        /// Defaults to true. The mouse handlers read it on every event, so toggling it takes effect
        /// with the next press or move.
        /// </summary>
        public static readonly DependencyProperty CanTouchScrollProperty
                = DependencyProperty.Register("CanTouchScroll", typeof(bool), typeof(TouchScrollListBox),
                new UIPropertyMetadata(true, OnCanTouchScrollChanged));

        public bool CanTouchScroll
        {
            get { return (bool)GetValue(CanTouchScrollProperty); }
            set { SetValue(CanTouchScrollProperty, value); }
        }

        private static void OnCanTouchScrollChanged(object element, DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Serves as the animation target for button paging, starting at 0; each change is
        /// forwarded to the viewer by the callback below.
        /// </summary>
        public static readonly DependencyProperty CurrentPositionProperty =
                DependencyProperty.Register("CurrentPosition", typeof(double), typeof(TouchScrollListBox),
                new UIPropertyMetadata(0.0, OnCurrentPositionChanged));

        public double CurrentPosition
        {
            get { return (double)GetValue(CurrentPositionProperty); }
            set { SetValue(CurrentPositionProperty, value); }
        }

        private static void OnCurrentPositionChanged(object element, DependencyPropertyChangedEventArgs e)
        {
            TouchScrollListBox list = element as TouchScrollListBox;

            if (list != null)
            {
                double value = (double)e.NewValue;
                // The callback runs for every animation frame, so the viewer follows the animated
                // value step by step.
                list.scrollViewer.ScrollToHorizontalOffset(value);
            }
        }

        /// <summary>
        /// Pointer position relative to scrollViewer at the last left press; the move handler
        /// measures the drag from here.
        /// </summary>
        public Point ScrollStartPoint { get; set; }

        /// <summary>
        /// Packs the viewer's horizontal offset in X and its vertical offset in Y, as captured at
        /// the same press.
        /// </summary>
        public Point ScrollStartOffset { get; set; }

        /// <summary>
        /// Rebuilt around the viewer on each Loaded and disposed on Unloaded.
        /// </summary>
        public ScrollHandler ScrollerHandler { get; set; }

        /// <summary>
        /// 스크롤
        /// </summary>
        public bool IsDragging { get { return _isDragging; } set { _isDragging = value; } }

        public TouchScrollListBox()
        {
            // Loaded event
            Loaded += TouchScrollListBox_Loaded;
        }

        private void TouchScrollListBox_Unloaded(object sender, RoutedEventArgs e)
        {
            // Loaded subscribes this handler again every time, so it must remove itself to avoid
            // stacking after repeated load/unload cycles.
            Unloaded -= TouchScrollListBox_Unloaded;
            if (ScrollerHandler != null)
            {
                ScrollerHandler.Dispose();
            }
        }

        /// <summary>
        /// Loaded can fire more than once, so template parts are fetched again each time.
        /// </summary>
        protected virtual void TouchScrollListBox_Loaded(object sender, RoutedEventArgs e)
        {
            Unloaded += TouchScrollListBox_Unloaded;
            scrollViewer = this.GetTemplateChild("ui_scvTouchScroll") as ScrollViewer;
            leftCommandButton = this.GetTemplateChild("ui_btnLeft") as Button;
            rightCommandButton = this.GetTemplateChild("ui_btnRight") as Button;

            if (scrollViewer != null)
            {
                // Disposes the previous handler before replacing it, so a second Loaded does not
                // leave the old one running beside the new one.
                if (ScrollerHandler != null)
                {
                    ScrollerHandler.Dispose();
                }
                ScrollerHandler = new ScrollHandler(scrollViewer);
                scrollViewer.ScrollChanged += this.ScrollViewer_ScrollChanged;
            }

            if (leftCommandButton != null)
            {
                leftCommandButton.Click += this.LeftCommandButton_Click;
                leftCommandButton.Unloaded += LeftCommandButton_Unloaded;
            }

            if (rightCommandButton != null)
            {
                rightCommandButton.Click += this.RightCommandButton_Click;
                rightCommandButton.Unloaded += RightCommandButton_Unloaded;
            }
        }

        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Hides both buttons when there is nothing to scroll. For example, a viewport of 400
            // with an extent of 1000 shows them, while a viewport of 1000 with an extent of 800
            // hides them. The click handlers also call this method with null arguments, which it
            // never reads.
            if ((scrollViewer.ExtentWidth == 0) || (scrollViewer.ViewportWidth >= scrollViewer.ExtentWidth))
            {
                leftCommandButton.Visibility = Visibility.Hidden;
                rightCommandButton.Visibility = Visibility.Hidden;
            }
            else
            {
                leftCommandButton.Visibility = Visibility.Visible;
                rightCommandButton.Visibility = Visibility.Visible;
            }
        }

        private void RightCommandButton_Unloaded(object sender, RoutedEventArgs e)
        {
            var button = sender as ButtonBase;
            if (button != null)
            {
                // Detaches both handlers when the button leaves the tree; Loaded attaches them
                // again if the template comes back.
                button.Unloaded -= RightCommandButton_Unloaded;
                button.Click -= RightCommandButton_Click;
            }
        }

        private void LeftCommandButton_Unloaded(object sender, RoutedEventArgs e)
        {
            var button = sender as ButtonBase;
            if (button != null)
            {
                button.Unloaded -= LeftCommandButton_Unloaded;
                button.Click -= LeftCommandButton_Click;
            }
        }

        private void LeftCommandButton_Click(object sender, RoutedEventArgs e)
        {
            double newOffset = scrollViewer.HorizontalOffset;
            // The offset is treated as the left edge when it is within 0.0001 of zero; in that
            // case only the button visibility is refreshed.
            bool isLeftEdge = AreClose(newOffset, 0.0);
            if (isLeftEdge == true)
            {
                ScrollViewer_ScrollChanged(this, null);
            }
            else
            {
                // Pages back by one viewport width and clamps at 0. For example, offset 250 with
                // viewport 400 gives -150, which becomes 0.
                newOffset -= scrollViewer.ViewportWidth;

                if (newOffset < 0)
                {
                    newOffset = 0;
                }
                ScrollAnimation(newOffset);
            }
        }

        private void RightCommandButton_Click(object sender, RoutedEventArgs e)
        {
            double newOffset = scrollViewer.HorizontalOffset;
            // The right edge is detected by comparing the offset with ExtentWidth using the same
            // 0.0001 tolerance.
            bool isRightEdge = AreClose(newOffset, scrollViewer.ExtentWidth);
            if (isRightEdge == true)
            {
                ScrollViewer_ScrollChanged(this, null);
            }
            else
            {
                // Pages forward by one viewport width, capped at the extent. For example, offset 0
                // with viewport 400 and extent 1000 gives 400.
                newOffset += scrollViewer.ViewportWidth;
                if (newOffset > scrollViewer.ExtentWidth)
                {
                    newOffset = scrollViewer.ExtentWidth;
                }
                ScrollAnimation(newOffset);
            }
        }

        /// <summary>
        /// Scroll Animation을 진행한다.
        /// </summary>
        /// <param name="offset"></param>
        private void ScrollAnimation(double offset)
        {
            // Stops the ScrollHandler's own scrolling first so it does not compete with the
            // storyboard.
            if (ScrollerHandler != null)
            {
                ScrollerHandler.StopScrolling();
            }

            // The storyboard is created once and reused by later clicks; each call adds a new
            // animation starting from the current offset.
            if (_scrollStoryboard == null)
            {
                _scrollStoryboard = new Storyboard();
            }

            var doubleAnimation = new DoubleAnimation();
            doubleAnimation.From = scrollViewer.HorizontalOffset;
            doubleAnimation.To = offset;
            // With 0.9, the animation decelerates over the last 90 percent of its time, so the
            // slide starts fast and eases in.
            doubleAnimation.DecelerationRatio = 0.9;
            doubleAnimation.SpeedRatio = SPEED_RATIO;
            // HoldEnd keeps CurrentPosition at the target after the animation ends, so the viewer
            // stays at the new page.
            doubleAnimation.FillBehavior = FillBehavior.HoldEnd;
            doubleAnimation.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 300));

            // The animation targets this control's CurrentPosition because
            // ScrollViewer.HorizontalOffset is read-only and cannot be animated directly.
            Storyboard.SetTarget(_scrollStoryboard, this);
            Storyboard.SetTargetProperty(_scrollStoryboard, new PropertyPath(CurrentPositionProperty));

            _scrollStoryboard.Children.Add(doubleAnimation);
            _scrollStoryboard.FillBehavior = FillBehavior.HoldEnd;
            // Marks the slide as a drag, so a mouse-up during the animation is handled and does
            // not click an item.
            IsDragging = true;
            _scrollStoryboard.Completed += _scrollStoryboard_Completed;

            _scrollStoryboard.Begin();
        }

        private void _scrollStoryboard_Completed(object sender, EventArgs e)
        {
            // The handler removes itself and clears IsDragging once the slide finishes.
            _scrollStoryboard.Completed -= _scrollStoryboard_Completed;
            IsDragging = false;
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // 버튼을 클릭한 경우 Startpoint도 잡히는 경우가 있음을 검증함.
            var buttonParent = Kies.UI.Util.VisualTreeSearch.FindParentControlOfType(e.OriginalSource, typeof(Button)) as Button;

            // Presses that land within a Button skip the drag logic and reset IsDragging, so the
            // button's click is delivered normally.
            if (buttonParent != null)
            {
                IsDragging = false;
                base.OnPreviewMouseLeftButtonDown(e);
                return;
            }

            // A press during an active slide only freezes it in place. IsDragging stays true from
            // ScrollAnimation, so the following mouse-up is marked handled.
            if (_scrollStoryboard != null && _scrollStoryboard.GetIsPaused() == false
                && _scrollStoryboard.GetCurrentState() == ClockState.Active)
            {
                _scrollStoryboard.Pause();
                return;
            }

            // scrollviewer가 touch에 대한 마우스 isDragging 설정
            if (this.CanTouchScroll
                && scrollViewer != null
                && scrollViewer.IsMouseOver)
            {
                // Records the start point relative to the viewer and the current offsets; the move
                // handler computes the new offset from these.
                this.ScrollStartPoint = e.GetPosition(scrollViewer);
                this.ScrollStartOffset = new Point(scrollViewer.HorizontalOffset, scrollViewer.VerticalOffset);

                // MouseDown event를 Controls에 Raise시켜서 Touch후 버튼이 눌러지도록 함.
                var uiElement = e.OriginalSource as UIElement;
                if (uiElement != null)
                {
                    // Raises a synthetic left MouseDown on the element under the pointer, so that
                    // element sees a press before the viewer captures the mouse.
                    uiElement.RaiseEvent(new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left)
                    {
                        RoutedEvent = Mouse.MouseDownEvent,
                        Source = e.OriginalSource
                    });
                }

                // Capturing sends later moves and releases to the viewer even after the pointer
                // leaves it; the move and up handlers act only while this capture is held.
                scrollViewer.CaptureMouse();
                scrollViewer.Cursor = Cursors.Hand;

                //2012.12.22 Scrolling 중일 때 마우스 이벤트 차단
                if (this.ScrollerHandler != null && this.ScrollerHandler.IsScrolling == true)
                    return;
            }

            // A normal press starts with IsDragging false; only movement past the threshold sets
            // it.
            IsDragging = false;
            base.OnPreviewMouseLeftButtonDown(e);
        }

        /// <summary>
        /// 스크롤 마우스 무브
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            if (this.CanTouchScroll && scrollViewer != null && scrollViewer.IsMouseCaptured == true)
            {
                Point ptMouse = e.GetPosition(scrollViewer);   // 현재 마우스 포인터
                Point ptStart = this.ScrollStartPoint;   // mousebuttondown에서 머무른 point

                // Movement of more than 2 pixels on either axis counts as a drag. For example, a
                // start at (100,50) and a pointer at (101,53) differ by 3 in Y, which counts.
                if (AnyDiff(ptStart, ptMouse, 2.0))
                {
                    IsDragging = true;
                    scrollViewer.Cursor = Cursors.ScrollWE;
                }

                // The delta is start minus current, so the content follows the pointer. For
                // example, dragging from X 100 to X 40 with an original offset of 200 scrolls to
                // 260.
                Point ptDelta = new Point(ptStart.X - ptMouse.X, ptStart.Y - ptMouse.Y);
                Point ptOriginal = this.ScrollStartOffset;
                Point ptNew = new Point(ptOriginal.X + ptDelta.X, ptOriginal.Y + ptDelta.Y);

                if (this.ScrollerHandler != null)
                {
                    this.ScrollerHandler.ScrollTarget = ptNew;
                }

                // Both axes scroll during a drag, although the buttons page only horizontally.
                scrollViewer.ScrollToHorizontalOffset(ptNew.X);
                scrollViewer.ScrollToVerticalOffset(ptNew.Y);
            }
            base.OnPreviewMouseMove(e);
        }

        /// <summary>
        /// 스크롤 mouse button up
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            // Releases the capture taken on press and restores the arrow cursor.
            if (this.CanTouchScroll && scrollViewer != null && scrollViewer.IsMouseCaptured == true)
            {
                scrollViewer.ReleaseMouseCapture();
                scrollViewer.Cursor = Cursors.Arrow;
            }

            // Draggin중이면 처리행위가 아니기 때문에 Click이벤트가 발생하지 않도록 함.
            if (IsDragging == true)
            {
                // A release after a drag or during a slide is consumed so it does not become a
                // click. IsDragging is not cleared here; the next press resets it.
                e.Handled = true;
            }

            base.OnPreviewMouseUp(e);
        }

        protected override void OnPreviewMouseRightButtonDown(MouseButtonEventArgs e)
        {
            //2012.12.22 Scrolling 중일 때 스크롤 인버시간보다 먼저 Right로 마우스 터치하면 Scrolling 중단
            if (this.ScrollerHandler != null && this.ScrollerHandler.IsScrolling == true)
            {
                this.ScrollerHandler.StopScrolling();
                this.ScrollerHandler.IsScrolling = false;
            }
            base.OnPreviewMouseRightButtonDown(e);
        }


        /// <summary>
        /// any difference between 2 points?
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="diff"></param>
        /// <returns></returns>
        protected bool AnyDiff(Point p1, Point p2, double diff)
        {
            double xDiff = Math.Abs(p1.X - p2.X);
            double yDiff = Math.Abs(p1.Y - p2.Y);

            // The comparison is strict and per axis: a difference of exactly diff on both axes
            // returns false.
            return xDiff > diff || yDiff > diff;
        }

        /// <summary>
        /// are the 2 values close?
        /// </summary>
        /// <param name="value1"></param>
        /// <param name="value2"></param>
        /// <returns></returns>
        public bool AreClose(double value1, double value2)
        {
            // Exact equality is checked first, which also covers matching infinities, before the
            // subtraction.
            if (value1 == value2)
            {
                return true;
            }
            double delta = value1 - value2;
            //result
            return (delta < 0.0001) && (delta > -0.0001);
        }
    }
}
