/*
 * A ScrollViewer that animates its line-scroll commands. The four ScrollBar line commands go to
 * one handler that works out a clamped target offset and animates one of the two editable offset
 * dependency properties. The change callbacks of those properties call ScrollToHorizontalOffset or
 * ScrollToVerticalOffset, so a view model can also set the scroll position by binding to them.
 * Each step is HorizontalDistance or VerticalDistance when that value is positive, otherwise one
 * full viewport, and three further properties set duration, acceleration and deceleration. The
 * command bindings are added at construction, removed on Unloaded and restored on Loaded, so an
 * instance can leave the tree and return.
 */
namespace StoreUI_ko_KR.List
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media.Animation;

    /// <summary>
    /// ScrollViewer Style 확장
    /// MVVM적용을 위해 BindingAttached Property 추가
    /// </summary>
    public class ScrollViewerControl : ScrollViewer
    {
        #region Dependency Properties

        /// <summary>
        /// Setting this by binding or by animation scrolls horizontally; the callback runs only
        /// when the value changes, so setting the same value twice does not scroll again.
        /// </summary>
        public static readonly DependencyProperty EditableHorizontalOffsetProperty =
            DependencyProperty.Register("EditableHorizontalOffset", typeof(double), typeof(ScrollViewerControl),
            new FrameworkPropertyMetadata(0.0, new PropertyChangedCallback(EditableHorizontalOffset_Changed)));

        public static readonly DependencyProperty EditableVerticalOffsetProperty =
            DependencyProperty.Register("EditableVerticalOffset", typeof(double), typeof(ScrollViewerControl),
            new FrameworkPropertyMetadata(0.0, new PropertyChangedCallback(EditableVerticalOffset_Changed)));

        /// <summary>
        /// Step for LineLeft and LineRight; zero or negative, including the 0.0 default, means step
        /// by ViewportWidth.
        /// </summary>
        public static readonly DependencyProperty HorizontalDistanceProperty =
            DependencyProperty.Register("HorizontalDistance", typeof(double), typeof(ScrollViewerControl),
            new FrameworkPropertyMetadata(0.0));

        public static readonly DependencyProperty VerticalDistanceProperty =
            DependencyProperty.Register("VerticalDistance", typeof(double), typeof(ScrollViewerControl),
            new FrameworkPropertyMetadata(0.0));

        /// <summary>
        /// Length of each animation in milliseconds; the 0.0 default gives a zero-length animation
        /// that jumps straight to the target.
        /// </summary>
        public static readonly DependencyProperty AnimateDurationProperty =
            DependencyProperty.Register("AnimateDuration", typeof(double), typeof(ScrollViewerControl),
            new FrameworkPropertyMetadata(0.0));

        /// <summary>
        /// Passed to DoubleAnimation.AccelerationRatio, which accepts 0 to 1; together with
        /// AnimateDeceleration the sum must not exceed 1, or the animation throws.
        /// </summary>
        public static readonly DependencyProperty AnimateAccelerationProperty =
            DependencyProperty.Register("AnimateAcceleration", typeof(double), typeof(ScrollViewerControl),
            new FrameworkPropertyMetadata(0.0));

        public static readonly DependencyProperty AnimateDecelerationProperty =
            DependencyProperty.Register("AnimateDeceleration", typeof(double), typeof(ScrollViewerControl),
            new FrameworkPropertyMetadata(0.0));

        #endregion Dependency Properties


        /// <summary>
        /// Kept in fields so that the same instances can be checked for on Loaded and removed on
        /// Unloaded.
        /// </summary>
        private CommandBinding LineUpBinding;
        private CommandBinding LineDownBinding;
        private CommandBinding LineLeftBinding;
        private CommandBinding LineRightBinding;


        public ScrollViewerControl()
            : base()
        {
            LineUpBinding = new CommandBinding(ScrollBar.LineUpCommand, new ExecutedRoutedEventHandler(LineMoveCommand_Executed));
            LineDownBinding = new CommandBinding(ScrollBar.LineDownCommand, new ExecutedRoutedEventHandler(LineMoveCommand_Executed));
            LineLeftBinding = new CommandBinding(ScrollBar.LineLeftCommand, new ExecutedRoutedEventHandler(LineMoveCommand_Executed));
            LineRightBinding = new CommandBinding(ScrollBar.LineRightCommand, new ExecutedRoutedEventHandler(LineMoveCommand_Executed));

            // Added here as well as on Loaded so that the commands work before the first Loaded;
            // the Contains check in the Loaded handler prevents adding them twice.
            AddLineBindings();
            this.Loaded += new RoutedEventHandler(ScrollViewerControl_Loaded);
        }


        #region Private Methods

        private void ScrollViewerControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Checking LineUpBinding alone is enough because AddLineBindings and the Unloaded
            // handler add and remove all four together.
            if (this.CommandBindings.Contains(LineUpBinding)) return;

            AddLineBindings();
        }

        private void AddLineBindings()
        {
            this.CommandBindings.Add(LineUpBinding);
            this.CommandBindings.Add(LineDownBinding);
            this.CommandBindings.Add(LineLeftBinding);
            this.CommandBindings.Add(LineRightBinding);

            // Attached each time the bindings are added and detached by the handler itself, so one
            // subscription exists while the bindings are present; the new delegate removes it
            // because delegates compare by method and target.
            this.Unloaded += new RoutedEventHandler(ScrollViewerControl_Unloaded);
        }

        /// <summary>
        /// Bindings are removed on unload and added again when the control loads again.
        /// </summary>
        private void ScrollViewerControl_Unloaded(object sender, RoutedEventArgs e)
        {
            this.CommandBindings.Remove(LineUpBinding);
            this.CommandBindings.Remove(LineDownBinding);
            this.CommandBindings.Remove(LineLeftBinding);
            this.CommandBindings.Remove(LineRightBinding);

            this.Unloaded -= new RoutedEventHandler(ScrollViewerControl_Unloaded);
        }

        #endregion Private Methods


        #region Dependency Property CLR Wrapper

        public double EditableHorizontalOffset
        {
            get { return (double)GetValue(EditableHorizontalOffsetProperty); }
            set { SetValue(EditableHorizontalOffsetProperty, value); }
        }

        public double EdiatableVerticalOffset
        {
            get { return (double)GetValue(EditableVerticalOffsetProperty); }
            set { SetValue(EditableVerticalOffsetProperty, value); }
        }

        public double HorizontalDistance
        {
            get { return (double)GetValue(HorizontalDistanceProperty); }
            set { SetValue(HorizontalDistanceProperty, value); }
        }

        public double VerticalDistance
        {
            get { return (double)GetValue(VerticalDistanceProperty); }
            set { SetValue(VerticalDistanceProperty, value); }
        }

        public double AnimateDuration
        {
            get { return (double)GetValue(AnimateDurationProperty); }
            set { SetValue(AnimateDurationProperty, value); }
        }

        public double AnimateAcceleration
        {
            get { return (double)GetValue(AnimateAccelerationProperty); }
            set { SetValue(AnimateAccelerationProperty, value); }
        }

        public double AnimateDeceleration
        {
            get { return (double)GetValue(AnimateDecelerationProperty); }
            set { SetValue(AnimateDecelerationProperty, value); }
        }

        #endregion Dependency Property CLR Wrapper


        #region Dependency Property Changed Events

        /// <summary>
        /// Casts obj to ScrollViewerControl and passes the new value to the real scroll position,
        /// so each frame of an animation moves the content.
        /// </summary>
        private static void EditableHorizontalOffset_Changed(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            (obj as ScrollViewerControl).ScrollToHorizontalOffset((double)e.NewValue);
        }

        private static void EditableVerticalOffset_Changed(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            (obj as ScrollViewerControl).ScrollToVerticalOffset((double)e.NewValue);
        }

        #endregion Dependency Property Changed Events


        #region Command Event Handlers

        /// <summary>
        /// A branch runs only when there is room to move in its direction, so a command at an edge
        /// does nothing. Example: VerticalOffset 100, VerticalDistance 0, ViewportHeight 300,
        /// LineUp gives y = 100 - 300 = -200, which is clamped to 0, and the offset animates from
        /// 100 to 0.
        /// </summary>
        private void LineMoveCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ScrollBar.LineUpCommand && VerticalOffset > 0)
            {
                double y = VerticalOffset - (VerticalDistance > 0 ? VerticalDistance : ViewportHeight);

                if (y < 0) y = 0;
                DoAnimate(ScrollViewerControl.EditableVerticalOffsetProperty, y);
            }
            else if (e.Command == ScrollBar.LineDownCommand && VerticalOffset < ScrollableHeight)
            {
                // Example: ScrollableHeight 500, VerticalOffset 400, VerticalDistance 150 gives y
                // = 550, which is clamped to 500.
                double y = VerticalOffset + (VerticalDistance > 0 ? VerticalDistance : ViewportHeight);

                if (y > ScrollableHeight) y = ScrollableHeight;
                DoAnimate(ScrollViewerControl.EditableVerticalOffsetProperty, y);
            }
            else if (e.Command == ScrollBar.LineLeftCommand && HorizontalOffset > 0)
            {
                // In the horizontal branches x is the current horizontal offset and y is the
                // horizontal target.
                double x = HorizontalOffset;
                double y = x - (HorizontalDistance > 0 ? HorizontalDistance : ViewportWidth);

                if (y < 0) y = 0;
                DoAnimate(ScrollViewerControl.EditableHorizontalOffsetProperty, y);
            }
            else if (e.Command == ScrollBar.LineRightCommand && HorizontalOffset < ScrollableWidth)
            {
                double x = HorizontalOffset;
                double y = x + (HorizontalDistance > 0 ? HorizontalDistance : ViewportWidth);

                if (y > ScrollableWidth) y = ScrollableWidth;
                DoAnimate(ScrollViewerControl.EditableHorizontalOffsetProperty, y);
            }
        }

        /// <summary>
        /// BeginAnimation replaces any running animation on the property, so rapid presses start
        /// again from the current scroll offset.
        /// </summary>
        private void DoAnimate(DependencyProperty dp, double to)
        {
            DoubleAnimation da = new DoubleAnimation(to, TimeSpan.FromMilliseconds(AnimateDuration));
            // From comes from the live scroll offset, not from the editable property, so the
            // animation starts where the content is, even after the user scrolled with the mouse
            // or the thumb.
            da.From = dp == ScrollViewerControl.EditableVerticalOffsetProperty ? VerticalOffset : HorizontalOffset;
            da.AccelerationRatio = AnimateAcceleration;
            da.DecelerationRatio = AnimateDeceleration;
            // Under the default HoldEnd fill, the final animated value stays in effect after the
            // animation completes and takes precedence over a local or bound value of the
            // property.
            this.BeginAnimation(dp, da);
        }

        #endregion Command Event Handlers
    }
}
