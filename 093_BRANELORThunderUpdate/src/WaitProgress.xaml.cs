/*
 * An indeterminate progress bar that slides an Indicator element from the control's left side to
 * its right and back, forever. The storyboard is built once, on the first Loaded, from ActualWidth
 * and RepeatSpeed. SizeChanged rewrites its key-frame values and restarts it. The two
 * dependency-property callbacks update the indicator only after the control has loaded. Pause and
 * Resume forward to the storyboard, so they need Loaded to have run first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace BRANELOR.Thunder.Update
{
    public partial class WaitProgress : UserControl
    {

        /// <summary>
        /// RepeatSpeed defaults to 2. Half of it is used as the duration of one left-to-right leg,
        /// and AutoReverse plays that leg back the same way.
        /// </summary>
        public static DependencyProperty RepeatSpeedProperty = DependencyProperty.Register("RepeatSpeed", typeof(double), typeof(WaitProgress), new PropertyMetadata(2d, new PropertyChangedCallback(RepeatSpeedPropertyChanged)));
        public static DependencyProperty IndicatorWidthProperty = DependencyProperty.Register("IndicatorWidth", typeof(double), typeof(WaitProgress), new PropertyMetadata(25d, new PropertyChangedCallback(IndicatorWidthPropertyChanged)));
        /// <summary>
        /// Stays null until the first Loaded, then is reused on every later load.
        /// </summary>
        Storyboard sb;

        private static void RepeatSpeedPropertyChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs args)
        {
            // Before Loaded there is no storyboard, and Loaded reads RepeatSpeed directly when it
            // builds one.
            if (!(depObj as WaitProgress).IsLoaded)
                return;

            if ((depObj as WaitProgress).sb != null)
            {
                Storyboard s = (depObj as WaitProgress).sb;
                KeyTime t1 = KeyTime.FromTimeSpan(new TimeSpan(0));
                // The cast to long comes before the multiply, so the half-cycle is cut to whole
                // seconds: 3 gives 1.5, which becomes 1 second, and 1 gives 0.5, which becomes 0.
                KeyTime t2 = KeyTime.FromTimeSpan(new TimeSpan((long)((double)args.NewValue / 2) * TimeSpan.TicksPerSecond));

                ((s.Children[0] as DoubleAnimationUsingKeyFrames).KeyFrames[0] as SplineDoubleKeyFrame).KeyTime = t1;
                ((s.Children[0] as DoubleAnimationUsingKeyFrames).KeyFrames[1] as SplineDoubleKeyFrame).KeyTime = t2;
            }
        }

        private static void IndicatorWidthPropertyChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs args)
        {
            // Before loading, WaitProgress_Loaded copies IndicatorWidth into Indicator.Width
            // instead.
            if ((depObj as WaitProgress).IsLoaded)
                (depObj as WaitProgress).Indicator.Width = (double)args.NewValue;
        }

        public double RepeatSpeed
        {
            get { return (double)GetValue(RepeatSpeedProperty); }
            set
            {
                SetValue(RepeatSpeedProperty, value);
            }
        }

        public double IndicatorWidth
        {
            get { return (double)GetValue(IndicatorWidthProperty); }
            set
            {
                SetValue(IndicatorWidthProperty, value);
            }
        }

        public WaitProgress()
        {
            InitializeComponent();
            SizeChanged += new SizeChangedEventHandler(WaitProgress_SizeChanged);
            Loaded += new RoutedEventHandler(WaitProgress_Loaded);
            Unloaded += new RoutedEventHandler(WaitProgress_Unloaded);
        }

        void WaitProgress_Unloaded(object sender, RoutedEventArgs e)
        {
            // Stops the storyboard but keeps it in sb, so a later Loaded restarts the same one.
            sb.Stop();
        }

        void WaitProgress_Loaded(object sender, RoutedEventArgs e)
        {
            Indicator.Width = IndicatorWidth;

            if (sb == null)
            {
                #region Initialize Storyboards
                sb = new Storyboard();

                TimeSpan starttime = TimeSpan.Zero;
                DoubleAnimationUsingKeyFrames leftRightAnimation = new DoubleAnimationUsingKeyFrames();
                SplineDoubleKeyFrame _start = new SplineDoubleKeyFrame();
                _start.KeyTime = KeyTime.FromTimeSpan(starttime);
                // The values are X offsets from the centre: with ActualWidth 200, X runs from -100
                // to 100.
                _start.Value = ActualWidth / 2 * -1;
                SplineDoubleKeyFrame _end = new SplineDoubleKeyFrame();
                _end.KeyTime = KeyTime.FromTimeSpan(starttime.Add(new TimeSpan((long)(RepeatSpeed / 2) * TimeSpan.TicksPerSecond)));
                // A symmetric ease-in-out spline, so the indicator slows down near each end.
                _end.KeySpline = new KeySpline(0.5, 0, 0.5, 1);
                _end.Value = ActualWidth / 2;
                leftRightAnimation.KeyFrames.Add(_start);
                leftRightAnimation.KeyFrames.Add(_end);

                sb.Children.Add(leftRightAnimation);
                Storyboard.SetTarget(leftRightAnimation, Indicator);
                // The path targets child index 3 of the Indicator's RenderTransform
                // TransformGroup, which must be a TranslateTransform for the animation to apply.
                Storyboard.SetTargetProperty(leftRightAnimation, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[3].(TranslateTransform.X)"));

                // AutoReverse plays the leg back from right to left, and Forever repeats that pair
                // with no end.
                sb.AutoReverse = true;
                sb.RepeatBehavior = RepeatBehavior.Forever;
                #endregion
            }

            sb.Begin();
        }

        void WaitProgress_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                // Size changes before the first Loaded are ignored, since Loaded reads ActualWidth
                // itself.
                if (sb == null)
                    return;

                (sb.Children[0] as DoubleAnimationUsingKeyFrames).KeyFrames[0].Value = ActualWidth / 2 * -1;
                (sb.Children[0] as DoubleAnimationUsingKeyFrames).KeyFrames[1].Value = ActualWidth / 2;
                // Begin restarts the storyboard, so the new offsets take effect from the start of
                // a leg.
                sb.Begin();
            }
            catch
            {
            }
        }

        public void Pause()
        {
            sb.Pause();
        }

        public void Resume()
        {
            sb.Resume();
        }
    }
}
