/*
 * Shows a full-screen window over a MediaPlayer handed in by the caller, so playback state,
 * position, volume and mute are shared with the owner. The constructor hooks the player, timer,
 * keyboard and slider events, and Window_Unloaded removes the same set. Play, Stop and a
 * one-second timer keep the play/pause buttons, the position slider and the time text in step with
 * the player. In limited mode the timer stops playback at 45 seconds. Callers set IsPlaying and
 * IsLimited before the window loads, because Window_Loaded reads them only once.
 */
namespace StoreUI_ko_KR.Video
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Threading;

    public partial class FullScreen : Window
    {
        /// <summary>
        /// Preview length in seconds for limited mode. Window_Loaded shows it as the total time and
        /// sizes the slider to the matching 45000 ms, and timer_Tick stops playback when it is
        /// reached.
        /// </summary>
        private const int LIMIT_PLAY_TIME = 45;

        /// <summary>
        /// True while the control bar is faded in, so the enter and leave animations do not restart
        /// on repeated mouse events.
        /// </summary>
        private bool bViewControl = false;
        private bool bPlaying = false;
        public bool IsPlaying
        {
            get { return this.bPlaying; }
            set { this.bPlaying = value; }
        }
        private bool bLimited = false;
        public bool IsLimited 
        {
            get { return this.bLimited; }
            set { this.bLimited = value; }
        }

        private MediaPlayer moviePlayer = null;

        private DispatcherTimer timer = new DispatcherTimer();

        /// <summary>
        /// The ref only passes the reference in; the window stores it and drives the same player
        /// object the owner holds.
        /// </summary>
        public FullScreen(ref MediaPlayer player)
        {
            InitializeComponent();

            this.moviePlayer = player;
            this.moviePlayer.BufferingStarted += new EventHandler(moviePlayer_BufferingStarted);
            this.moviePlayer.BufferingEnded += new EventHandler(moviePlayer_BufferingEnded);
            this.moviePlayer.MediaEnded += new EventHandler(moviePlayer_MediaEnded);

            this.timer.Tick += new EventHandler(timer_Tick);
            // Ticks once per second, so the slider and time text follow the player in one-second
            // steps.
            this.timer.Interval = new TimeSpan(0, 0, 0, 1);

            this.KeyDown += new System.Windows.Input.KeyEventHandler(FullScreen_KeyDown);
            this.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(FullScreen_MouseDoubleClick);
            this.sliderPosition.sliderPosition_ValueChanged += new SliderEventHandler(sliderPositionChanged);
            this.sliderVolume.sliderPosition_ValueChanged += new SliderEventHandler(sliderVolumeChanged);
        }

        /// <summary>
        /// Runs when the window is shown and syncs the controls to the player's current state, so a
        /// window opened mid-playback starts at the same position, mute state and volume.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.IsLimited)
            {
                this.totalTimeText.Text = string.Format(@"00:{0}", FullScreen.LIMIT_PLAY_TIME);
                this.sliderPosition.SetRange(0, 45000);
            }
            else
            {
                // Without a known duration, for example before the media has opened, the total
                // time text and the slider range are left unchanged.
                if (this.moviePlayer.NaturalDuration.HasTimeSpan)
                {
                    this.totalTimeText.Text = string.Format(@"{0:00}:{1:00}", this.moviePlayer.NaturalDuration.TimeSpan.Minutes, this.moviePlayer.NaturalDuration.TimeSpan.Seconds);
                    this.sliderPosition.SetRange(0, (int)this.moviePlayer.NaturalDuration.TimeSpan.TotalMilliseconds);
                }
            }
            this.sliderPosition.Value = this.moviePlayer.Position.TotalMilliseconds;

            if (this.moviePlayer.IsMuted)
            {
                this.volumeButton.Visibility = Visibility.Collapsed;
                this.volumeOffButton.Visibility = Visibility.Visible;
                this.volumeOffButton2.Visibility = Visibility.Visible;
            }
            
            this.sliderVolume.Enable(true);
            this.sliderVolume.SetRange(0, 10);

            // The volume slider is inverted, with position 0 as full volume and 10 as silent. A
            // Volume of 0.7 maps to (1 - 0.7) * 10 = 3, and the cast truncates, so 0.75 gives 2.5
            // and becomes 2.
            this.sliderVolume.SetPos((int)((1 - this.moviePlayer.Volume) * 10));

            // The timer starts only if the caller marked the player as already playing; otherwise
            // the play button stays visible until Play is called.
            if (this.IsPlaying)
            {
                this.playButton.Visibility = Visibility.Hidden;
                this.pauseButton.Visibility = Visibility.Visible;                
                this.timer.Start();
            }
        }

        /// <summary>
        /// Removing handlers with new delegate instances works because delegates compare equal by
        /// target and method. Each subscription made in the constructor is undone, so the shared
        /// player no longer calls into this window.
        /// </summary>
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            this.timer.Stop();
            this.moviePlayer.BufferingStarted -= new EventHandler(moviePlayer_BufferingStarted);
            this.moviePlayer.BufferingEnded -= new EventHandler(moviePlayer_BufferingEnded);
            this.moviePlayer.MediaEnded -= new EventHandler(moviePlayer_MediaEnded);

            this.timer.Tick -= new EventHandler(timer_Tick);
            this.KeyDown -= new System.Windows.Input.KeyEventHandler(FullScreen_KeyDown);
            this.MouseDoubleClick -= new System.Windows.Input.MouseButtonEventHandler(FullScreen_MouseDoubleClick);
            this.sliderPosition.sliderPosition_ValueChanged -= new SliderEventHandler(sliderPositionChanged);
            this.sliderVolume.sliderPosition_ValueChanged -= new SliderEventHandler(sliderVolumeChanged);
        }

        private void FullScreen_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Double-clicks on the control bar or the volume popup belong to those controls, so
            // only double-clicks elsewhere close the window.
            if ((this.controlGrid.IsMouseOver) || (this.volumeCanvas.IsMouseOver)) return;
            this.Close(); 
        }

        private void FullScreen_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                this.Close();
            }
        }

        private void controlGrid_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Fades the bar in to 0.85 opacity over 200 ms, and only once per hover.
            if (!this.bViewControl)
            {
                DoubleAnimation anim = new DoubleAnimation();
                anim.To = 0.85;
                anim.Duration = new Duration(TimeSpan.FromMilliseconds(200));

                this.controlGrid.BeginAnimation(Grid.OpacityProperty, anim);

                this.bViewControl = true;
            }
        }

        private void controlGrid_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The bar stays visible while the volume popup is open, so moving from the bar into
            // the popup does not hide it.
            if ((this.bViewControl) && (this.volumeCanvas.Visibility == Visibility.Hidden))
            {
                DoubleAnimation anim = new DoubleAnimation();
                anim.To = 0;
                anim.Duration = new Duration(TimeSpan.FromMilliseconds(200));

                this.controlGrid.BeginAnimation(Grid.OpacityProperty, anim);

                this.bViewControl = false;
            }
        }

        private void playButton_Click(object sender, RoutedEventArgs e)
        {
            Play();
        }

        /// <summary>
        /// Toggles on IsPlaying rather than on the player's own state. When not playing it plays,
        /// starts the timer and shows pause; when playing it pauses, stops the timer and shows
        /// play.
        /// </summary>
        private void Play()
        {
            if (!this.IsPlaying)
            {
                this.moviePlayer.Play();
                this.timer.Start();
                this.playButton.Visibility = Visibility.Hidden;
                this.pauseButton.Visibility = Visibility.Visible;
                this.IsPlaying = true;
            }
            else
            {
                this.moviePlayer.Pause();
                this.timer.Stop();
                this.playButton.Visibility = Visibility.Visible;
                this.pauseButton.Visibility = Visibility.Hidden;
                this.IsPlaying = false;
            }
        }

        private void Stop()
        {
            // Unlike pause, this rewinds: the player stops, the slider returns to 0 and the time
            // text to 00:00. It runs both at media end and when the limited preview runs out.
            this.IsPlaying = false;
            this.moviePlayer.Stop();
            this.timer.Stop();
            this.playButton.Visibility = Visibility.Visible;
            this.pauseButton.Visibility = Visibility.Hidden;
            
            this.sliderPosition.Value = 0;
            this.playTimeText.Text = @"00:00";
        }

        /// <summary>
        /// Copies the player position to the slider in milliseconds and to the text as mm:ss, so
        /// 83.4 s shows as 01:23.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            this.sliderPosition.Value = this.moviePlayer.Position.TotalMilliseconds;
            this.playTimeText.Text = string.Format(@"{0:00}:{1:00}",
                this.moviePlayer.Position.Minutes, this.moviePlayer.Position.Seconds);

            if (this.IsLimited)
            {
                // In limited mode, playback is stopped and rewound once the position reaches 45 s.
                if (this.moviePlayer.Position.TotalSeconds >= FullScreen.LIMIT_PLAY_TIME)
                {
                    this.Stop();
                }
            }
        }

        private void sliderPositionChanged(object sender, ModeChangedEventArgs args)
        {
            this.moviePlayer.Position = this.sliderPosition.GetPos();                
        }
        
        private void sliderVolumeChanged(object sender, ModeChangedEventArgs args)
        {
            if(this.moviePlayer.IsMuted) this.moviePlayer.IsMuted = false;
            // Inverse of the mapping in Window_Loaded, so slider position 3 gives Volume 1 - 0.3 =
            // 0.7. Moving the slider always unmutes first.
            this.moviePlayer.Volume = 1 - (this.sliderVolume.GetPos() / 10d);

            // Only a volume above zero switches both icon pairs back to the sound-on state;
            // reaching zero leaves the icons as they were.
            if (this.moviePlayer.Volume > 0)
            {
                this.volumeButton.Visibility = Visibility.Visible;
                this.volumeOffButton.Visibility = Visibility.Collapsed;
                this.volumeButton2.Visibility = Visibility.Visible;
                this.volumeOffButton2.Visibility = Visibility.Collapsed;
            }
        }

        private void volumeButton_Click(object sender, RoutedEventArgs e)
        {
            this.volumeCanvas.Visibility = Visibility.Visible;
        }

        private void volumeCanvas_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.volumeCanvas.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Toggles mute without touching Volume, so unmuting restores the previous level.
        /// </summary>
        private void volumeButton2_Click(object sender, RoutedEventArgs e)
        {
            if (this.moviePlayer.IsMuted)
            {
                this.volumeButton.Visibility = Visibility.Visible;
                this.volumeOffButton.Visibility = Visibility.Collapsed;
                this.volumeOffButton2.Visibility = Visibility.Collapsed;
                this.moviePlayer.IsMuted = false;                
            }
            else
            {
                this.volumeButton.Visibility = Visibility.Collapsed;
                this.volumeOffButton.Visibility = Visibility.Visible;
                this.volumeOffButton2.Visibility = Visibility.Visible;
                this.moviePlayer.IsMuted = true;
            }
        }

        private void moviePlayer_BufferingStarted(object sender, EventArgs e)
        {
            // The buffering overlay is shown only during playback, while BufferingEnded hides it
            // in every case.
            if (!this.IsPlaying) return;

            // If the resource exists but is not a Storyboard, the cast yields null and the overlay
            // appears without animation.
            Storyboard story = this.FindResource("bufferingStoryboard") as Storyboard;
            if (story != null)
            {
                story.Begin();
            }
            this.bufferingGrid.Visibility = Visibility.Visible;
        }

        private void moviePlayer_BufferingEnded(object sender, EventArgs e)
        {
            Storyboard story = this.FindResource("bufferingStoryboard") as Storyboard;
            if (story != null)
            {
                story.Stop();
            }
            
            this.bufferingGrid.Visibility = Visibility.Hidden;
        }

        private void moviePlayer_MediaEnded(object sender, EventArgs e)
        {
            this.Stop();            
        }

        public void SetVideoImage(ImageSource source)
        {
            this.videoImage.Source = source;
        }
    }
} 
