/*
 * Wait indicator that slides the Indicator element from minus half the control's width to plus
 * half and back, forever. The storyboard is built once, on the first Loaded, and then reused.
 * Unloaded stops it, Loaded starts it again, and SizeChanged moves its end points. The
 * RepeatSpeed, IndicatorWidth and IsBeginStroyBoard properties adjust it, or start and stop it.
 * Every change goes through the sb field, which stays null until the first load.
 */
namespace CalleVex.UI.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;


    public partial class WaitProgress : UserControl
    {
        public WaitProgress()
        {
            InitializeComponent();
            this.SizeChanged += new SizeChangedEventHandler(WaitProgress_SizeChanged);

            Loaded += WaitProgress_Loaded;
            Unloaded += WaitProgress_Unloaded;
        }

        /// <summary>
        /// Stops the animation and re-subscribes the Loaded handler, which removes itself each time
        /// it runs. Removing before adding keeps at most one subscription even if Unloaded fires
        /// twice.
        /// </summary>
        void WaitProgress_Unloaded(object sender, RoutedEventArgs e)
        {
            sb.Stop();
            Loaded -= WaitProgress_Loaded;
            Loaded += WaitProgress_Loaded;
        }

        void WaitProgress_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribed here and re-added on Unloaded, so the handler runs once per load.
            Loaded -= WaitProgress_Loaded;
            // Applies IndicatorWidth now, because the property callback skips changes made before
            // the control loads.
            Indicator.Width = IndicatorWidth;

            if (sb == null)
            {
                this.sb = new Storyboard();
                TimeSpan span = new TimeSpan();

                DoubleAnimationUsingKeyFrames dauk = new DoubleAnimationUsingKeyFrames();
                SplineDoubleKeyFrame keyFrame1 = new SplineDoubleKeyFrame();
                keyFrame1.KeyTime = KeyTime.FromTimeSpan(span);
                // The animation starts at minus half the width and ends at plus half; with
                // ActualWidth 200, the indicator travels from -100 to 100.
                keyFrame1.Value = ((this.ActualWidth / 2) * -1);
                SplineDoubleKeyFrame keyFrame2 = new SplineDoubleKeyFrame();
                // Half of RepeatSpeed, converted from seconds to ticks. The default 2.0 gives 1
                // second each way, and AutoReverse makes the full round trip 2 seconds.
                keyFrame2.KeyTime = KeyTime.FromTimeSpan(span.Add(new TimeSpan((long)((RepeatSpeed / 2) * System.TimeSpan.TicksPerSecond))));
                // The spline (0.5, 0, 0.5, 1) eases the motion in and out at each end.
                keyFrame2.KeySpline = new KeySpline(0.5, 0.0, 0.5, 1.0);
                keyFrame2.Value = (this.ActualWidth / 2);
                dauk.KeyFrames.Add(keyFrame1);
                dauk.KeyFrames.Add(keyFrame2);
                sb.Children.Add(dauk);
                Storyboard.SetTarget(dauk, Indicator);
                // Targets the X of the fourth child of the Indicator's RenderTransform group. The
                // XAML must therefore supply a TransformGroup whose element at index 3 is a
                // TranslateTransform.
                Storyboard.SetTargetProperty(dauk, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[3].(TranslateTransform.X)"));
                sb.AutoReverse = true;
                sb.RepeatBehavior = RepeatBehavior.Forever;
            }
            sb.Begin();
        }

        /// <summary>
        /// Before the first load sb is null and there is nothing to update. After that, the end
        /// points follow the new width and the storyboard restarts from its beginning. Any
        /// exception here is swallowed.
        /// </summary>
        void WaitProgress_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                if (sb == null)
                {
                    return;
                }
                (sb.Children[0] as DoubleAnimationUsingKeyFrames).KeyFrames[0].Value = (this.ActualWidth / 2) * -1;
                (sb.Children[0] as DoubleAnimationUsingKeyFrames).KeyFrames[1].Value = (this.ActualWidth / 2);
                sb.Begin();
            }
            catch
            {
                
            }

        }

        /// <summary>
        /// Seconds for one full back-and-forth cycle; the default is 2.0.
        /// </summary>
        public static DependencyProperty RepeatSpeedProperty =
            DependencyProperty.Register("RepeatSpeed", typeof(double), typeof(WaitProgress),
            new PropertyMetadata(2.0, new PropertyChangedCallback(WaitProgress.RepeatSpeedPropertyChanged)));

        /// <summary>
        /// Width of the moving indicator; the default is 25.
        /// </summary>
        public static DependencyProperty IndicatorWidthProperty =
            DependencyProperty.Register("IndicatorWidth", typeof(double), typeof(WaitProgress),
            new PropertyMetadata(25.0, new PropertyChangedCallback(WaitProgress.IndicatorWidthPropertyChanged)));

        /// <summary>
        /// Does nothing before the storyboard exists, since Loaded reads RepeatSpeed when it builds
        /// one. The key times are replaced in place, and the storyboard is not restarted here.
        /// </summary>
        private static void RepeatSpeedPropertyChanged(DependencyObject depObj,
            DependencyPropertyChangedEventArgs args)
        {
            if ((depObj as WaitProgress).IsLoaded && (depObj as WaitProgress).sb != null)
            {
                Storyboard sb = ((depObj as WaitProgress) as WaitProgress).sb;
                KeyTime kt0 = KeyTime.FromTimeSpan(new TimeSpan(0L));
                // Since AutoReverse is enabled, the complete cycle will take twice the ratepercycle time.
                KeyTime kt1 = KeyTime.FromTimeSpan(new TimeSpan((long)(((double)args.NewValue / 2) * System.TimeSpan.TicksPerSecond)));
                ((sb.Children[0] as DoubleAnimationUsingKeyFrames).KeyFrames[0] as SplineDoubleKeyFrame).KeyTime = kt0;
                ((sb.Children[0] as DoubleAnimationUsingKeyFrames).KeyFrames[1] as SplineDoubleKeyFrame).KeyTime = kt1;

            }
        }

        /// <summary>
        /// Before the control loads, the Loaded handler applies the width instead.
        /// </summary>
        private static void IndicatorWidthPropertyChanged(DependencyObject depObj,
            DependencyPropertyChangedEventArgs args)
        {
            if ((depObj as WaitProgress).IsLoaded)
                ((depObj as WaitProgress) as WaitProgress).Indicator.Width = (double)args.NewValue;
        }

        public double RepeatSpeed
        {
            get { return (double)this.GetValue(RepeatSpeedProperty); }
            set { this.SetValue(RepeatSpeedProperty, value); }
        }

        public double IndicatorWidth
        {
            get { return (double)this.GetValue(IndicatorWidthProperty); }
            set { this.SetValue(IndicatorWidthProperty, value); }
        }

        /// <summary>
        /// Pause and Resume do nothing until the storyboard has been built.
        /// </summary>
        public void Pause()
        {
            if (sb != null)
            {
                sb.Pause();
            }
        }

        public void Resume()
        {
            if (sb != null)
            {
                sb.Resume();
            }
        }

        /// <summary>
        /// This property holds a Visibility: Hidden or Collapsed stops the animation, and Visible
        /// begins it. The default is Visible.
        /// </summary>
        public static readonly DependencyProperty IsBeginStroyBoardProperty = DependencyProperty.Register("IsBeginStroyBoard", typeof(Visibility), typeof(WaitProgress), new PropertyMetadata(Visibility.Visible, new PropertyChangedCallback(OnIsBeginStroyBoardChanged)));

        /// <summary>
        /// Built on the first Loaded and reused after that.
        /// </summary>
        private Storyboard sb = null;
        public Visibility IsBeginStroyBoard
        {
            get { return (Visibility)this.GetValue(IsBeginStroyBoardProperty); }
            set { this.SetValue(IsBeginStroyBoardProperty, value); }
        }

        /// <summary>
        /// 개선내용요청 #1256- Source별 내 사용량 새로고침시 '<------' 박스가 가운데서 시작하지 않음
        /// </summary>
        /// <param name="dobj"></param>
        /// <param name="e"></param>
        private static void OnIsBeginStroyBoardChanged(DependencyObject dobj, DependencyPropertyChangedEventArgs e)
        {
            // The start or stop is queued on the dispatcher at Render priority rather than done
            // inline, so it runs after the current work. A change made before the storyboard
            // exists does nothing.
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Render, new System.Action(() =>
                {
                    if (dobj is WaitProgress
                    && (dobj as WaitProgress).sb != null)
                    {
                        if ((Visibility)e.NewValue == Visibility.Collapsed
                        || (Visibility)e.NewValue == Visibility.Hidden)
                        {
                            (dobj as WaitProgress).sb.Stop();
                        }
                        else
                        {
                            (dobj as WaitProgress).sb.Begin();
                        }
                    }
                }));
        }
    }
}
