/*
 * Plays a video stream inside a user control. The data context supplies an XML node whose
 * VodStreamingUrl is opened in a MediaPlayer, and the video is drawn into imageMain through a
 * VideoDrawing. Play and pause toggling, a one-second timer that drives the position slider and
 * elapsed-time text, and the buffering overlay all depend on the bPlaying flag that ChangeStatus
 * maintains. Playback is blocked when Under19Yn is "Y" and AgeCheck is 0, and it stops at 45
 * seconds unless LimitPlay is off. Full screen hands the same MediaPlayer to a modal FullScreen
 * window, then copies the play, mute and volume state back when that window closes.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Xml;
using StoreUI_ko_KR.Common;

namespace StoreUI_ko_KR.Video
{
    /// <summary>
    /// Player.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class Player : UserControl
    {
        /// <summary>
        /// Single player shared with the full-screen window; every handler in the control reads or
        /// drives it.
        /// </summary>
        private MediaPlayer moviePlayer = null;
        private VideoDrawing videoDrawing = null;
        /// <summary>
        /// True while the control bar is faded in, so repeated mouse enter and leave events don't
        /// restart the fade.
        /// </summary>
        private bool    bViewControl    = false;
        /// <summary>
        /// Mirrors whether playback is running; only ChangeStatus sets it, and Play uses it to
        /// choose between play and pause.
        /// </summary>
        private bool    bPlaying        = false;
        /// <summary>
        /// Set once media has opened; until then Play skips the age check and the full-screen
        /// button does nothing.
        /// </summary>
        private bool    isLoaded        = false;
        /// <summary>
        /// Preview length in seconds; the tick check uses it directly, and it becomes the slider
        /// range in milliseconds (45000).
        /// </summary>
        private const int LIMIT_PLAY_TIME   = 45;
        private DispatcherTimer timer       = new DispatcherTimer();

        public Player()
        {
            this.InitializeComponent();

            // Insert code required on object creation below this point.            
            moviePlayer = new MediaPlayer();
            videoDrawing = new VideoDrawing();
            videoDrawing.Rect = new Rect(0, 0, 100, 100);
            videoDrawing.Player = moviePlayer;

            timer.Tick += new EventHandler(timer_Tick);

            // Media events are hooked once per instance here; the Unloaded handler removes them.
            moviePlayer.MediaOpened += new EventHandler(moviePlayer_MediaOpened);
            moviePlayer.MediaEnded += new EventHandler(moviePlayer_MediaEnded);
            moviePlayer.BufferingStarted += new EventHandler(moviePlayer_BufferingStarted);
            moviePlayer.BufferingEnded += new EventHandler(moviePlayer_BufferingEnded);

            this.DataContextChanged += new DependencyPropertyChangedEventHandler(Player_DataContextChanged);            
        }
        
        private void Player_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.DataContext == null)
                return;

            // A single XmlElement opens its own VodStreamingUrl; any other context is treated as a
            // collection of nodes.
            if (this.DataContext.GetType() == typeof(XmlElement))
            {
                XmlElement item = this.DataContext as XmlElement;
                moviePlayer.Open(new Uri(item.SelectSingleNode("VodStreamingUrl").InnerText));
            }
            else
            {
                ICollection t = this.DataContext as ICollection;
                // Each Open replaces the previously opened media, so with several nodes the last
                // node's URL is the one that stays loaded; an empty collection opens nothing.
                foreach (XmlNode item in t)
                {
                    moviePlayer.Open(new Uri(item.SelectSingleNode("VodStreamingUrl").InnerText));                    
                }
            }

            if (AutoPlay)
            {
                // Stop first clears bPlaying, so the following Play always takes the start branch
                // instead of pausing.
                Stop();
                Play(sender);
            }
        }
        
        /// <summary>
        /// Defaults to false; when true, a new data context starts playback immediately.
        /// </summary>
        public static readonly DependencyProperty AutoPlayProperty =
            DependencyProperty.Register("AutoPlay", typeof(bool), typeof(Player), new UIPropertyMetadata(false));

        public bool AutoPlay
        {
            get { return (bool)GetValue(AutoPlayProperty); }
            set { SetValue(AutoPlayProperty, value); }
        }

        /// <summary>
        /// Defaults to true, so playback is capped at LIMIT_PLAY_TIME unless the caller turns it
        /// off or a non-empty StreamDate turns it off when media opens.
        /// </summary>
        public static readonly DependencyProperty LimitPlayProperty =
            DependencyProperty.Register("LimitPlay", typeof(bool), typeof(Player), new UIPropertyMetadata(true));

        public bool LimitPlay
        {
            get { return (bool)GetValue(LimitPlayProperty); }
            set { SetValue(LimitPlayProperty, value); }
        }


        public static readonly DependencyProperty StreamDateProperty =
            DependencyProperty.Register("StreamDate", typeof(string), typeof(Player), new UIPropertyMetadata());

        /// <summary>
        /// AOD 상품일 경우(스트리밍날짜값이 존재할 경우), 45초 시간 제한을 하지 않음.
        /// </summary>
        public string StreamDate
        {
            get { return (string)GetValue(StreamDateProperty); }
            set { SetValue(StreamDateProperty, value); }
        }

        /// <summary>
        /// Defaults to 0; together with Under19Yn "Y", this blocks playback both in Play and when
        /// media opens.
        /// </summary>
        public static readonly DependencyProperty AgeCheckProperty =
            DependencyProperty.Register("AgeCheck", typeof(int), typeof(Player), new UIPropertyMetadata(0));

        /// <summary>
        /// UserAge_19
        /// </summary>
        public int AgeCheck
        {
            get { return (int)GetValue(AgeCheckProperty); }
            set { SetValue(AgeCheckProperty, value); }
        }

        /// <summary>
        /// Only the exact string "Y" triggers the age block; the default "N" and any other value
        /// let playback through.
        /// </summary>
        public static readonly DependencyProperty Under19YnProperty =
            DependencyProperty.Register("Under19Yn", typeof(string), typeof(Player), new UIPropertyMetadata("N"));

        /// <summary>
        /// 19세 이상 여부
        /// </summary>
        public string Under19Yn
        {
            get { return (string)GetValue(Under19YnProperty); }
            set { SetValue(Under19YnProperty, value); }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            volumeButton.Visibility = Visibility.Visible;

            // Slider handlers are hooked on every load; the Unloaded handler unhooks them.
            sliderVolume.sliderPosition_ValueChanged += new SliderEventHandler(sliderVolumeChanged);
            sliderVolume.Enable(true);
            // The volume slider is inverted: position p gives volume 1 - p/10, so the initial
            // position 4 means volume 0.6 and position 10 means silence.
            sliderVolume.SetRange(0, 10);
            sliderVolume.SetPos(4);
            
            sliderPosition.sliderPosition_ValueChanged += new SliderEventHandler(sliderPositionChanged);
        }

        private void Play(object sender)
        {
            // The age check needs opened media; before that, the call falls straight through to
            // the play/pause toggle.
            if (isLoaded)
            {
                if (Under19Yn.Equals("Y") && AgeCheck == 0)
                {
                    Utils.MessageBox(sender, "선택하신 콘텐츠는 19세 미만이 이용할 수 없는 콘텐츠 입니다.", "뮤직비디오", CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.WARNING);
                    return;
                }
            }

            // Starting playback also starts the position timer; pausing stops it, so the slider
            // and time text freeze at the paused position.
            if (!bPlaying)
            {
                moviePlayer.Play();
                timer.Start();
                ChangeStatus(true);
            }
            else
            {
                moviePlayer.Pause();
                timer.Stop();
                ChangeStatus(false);
            }
        }

        private void controlGrid_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (bViewControl == false)
            {
                // Fades the control bar to 85% opacity over 200 ms.
                DoubleAnimation animation = new DoubleAnimation();
                animation.To = 0.85;
                animation.Duration = new Duration(TimeSpan.FromMilliseconds(200));
                controlGrid.BeginAnimation(OpacityProperty, animation);
                bViewControl = true;
            }
        }
        private void controlGrid_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The bar stays visible while the volume canvas is open and fades out only after the
            // canvas has hidden itself.
            if (bViewControl == true && volumeCanvas.Visibility == Visibility.Hidden)
            {
                DoubleAnimation animation = new DoubleAnimation();
                animation.To = 0;
                animation.Duration = new Duration(TimeSpan.FromMilliseconds(200));
                controlGrid.BeginAnimation(OpacityProperty, animation);
                bViewControl = false;
            }
        }

        private void fullButton_Click(object sender, RoutedEventArgs e)
        {
            if (isLoaded)
            {
                // Remembers whether the main window was already maximized, so it is set back to
                // Normal only when this method maximized it.
                bool isMaximized = false;
                Window parent = Application.Current.MainWindow;
                if (parent.WindowState == WindowState.Maximized)
                {
                    isMaximized = true;
                }
                else
                {
                    parent.WindowState = WindowState.Maximized;
                }
                
                // The full-screen window receives the same MediaPlayer, so playback continues
                // without reopening the stream; the window is sized to cover the main window.
                FullScreen win = new FullScreen(ref moviePlayer);
                win.WindowStartupLocation = WindowStartupLocation.Manual;
                win.ShowInTaskbar   = false;
                win.ResizeMode      = ResizeMode.NoResize;
                win.WindowStyle     = WindowStyle.None;
                win.Top             = 0;
                win.Left            = parent.Left;
                win.Width           = parent.ActualWidth;
                win.Height = parent.ActualHeight;
                win.Topmost         = true;
                win.SetVideoImage(imageMain.Source);
                win.IsPlaying       = bPlaying;
                win.IsLimited       = LimitPlay;

                // Blocks until the full-screen window closes; the lines after it pull the play,
                // mute and volume state back into this control.
                win.ShowDialog();

                if (win.IsPlaying)
                {
                    ChangeStatus(true);
                }
                else
                {
                    ChangeStatus(false);
                }

                // MuteChange(false) sets IsMuted to true and shows the off buttons, so a player
                // left muted in full screen stays muted here.
                if (moviePlayer.IsMuted)
                    MuteChange(false);
                else
                    MuteChange(true);

                // Reverses the volume mapping: volume 0.6 gives (1 - 0.6) * 10 = 4, and the cast
                // drops any fractional part.
                sliderVolume.SetPos((int)((1 - moviePlayer.Volume) * 10));

                if (!isMaximized)
                    parent.WindowState = WindowState.Normal;
            }
        }

        private void moviePlayer_MediaOpened(object sender, EventArgs e)
        {
            // Set before the age check, so later Play calls apply the check as well.
            isLoaded = true;

            // Blocked content is stopped and never assigned to imageMain, so no video is drawn.
            if (Under19Yn.Equals("Y") && AgeCheck == 0)
            {
                Stop();
                Utils.MessageBox(sender, "선택하신 콘텐츠는 19세 미만이 이용할 수 없는 콘텐츠 입니다.", "뮤직비디오");
                return;
            }

            imageMain.Source = new DrawingImage(videoDrawing);

            Utils.StopPlayback(sender);

            // A non-empty StreamDate turns LimitPlay off for the rest of this control's life.
            if (StreamDate != null && StreamDate.Length > 0)
                LimitPlay = false;

            if (LimitPlay)
            {
                // Limited mode shows a fixed "00:45" total and a 0–45000 ms slider range, whatever
                // the real length of the media.
                totalTimeText.Text = string.Format("00:{0}", LIMIT_PLAY_TIME);
                sliderPosition.SetRange(0, LIMIT_PLAY_TIME * 1000);
            }
            else
            {
                // Streams without a known duration leave the total text and the slider range
                // unchanged.
                if (moviePlayer.NaturalDuration.HasTimeSpan == true)
                {
                    // Shows the Minutes and Seconds components of the duration; for example, 3 min
                    // 7 s shows "03:07".
                    totalTimeText.Text = string.Format("{0:00}:{1:00}",
                        moviePlayer.NaturalDuration.TimeSpan.Minutes,
                        moviePlayer.NaturalDuration.TimeSpan.Seconds);

                    sliderPosition.SetRange(0, (int)moviePlayer.NaturalDuration.TimeSpan.TotalMilliseconds);
                }
            }

            sliderPosition.IsEnabled = true;
            // Sets the one-second tick; Play starts and stops the timer.
            timer.Interval = new TimeSpan(0, 0, 0, 1);
        }

        private void moviePlayer_MediaEnded(object sender, EventArgs e)
        {
            Stop();
        }

        private void moviePlayer_BufferingStarted(object sender, EventArgs e)
        {
            // Buffering while paused or stopped shows no overlay.
            if (bPlaying == false)
                return;

            Storyboard _storyboard = this.FindResource("bufferingStoryboard") as Storyboard;
            if (_storyboard != null)
            {
                _storyboard.Begin();
            }
            bufferingGrid.Visibility = Visibility.Visible;
        }

        private void moviePlayer_BufferingEnded(object sender, EventArgs e)
        {
            // Hides the overlay unconditionally, even if it was never shown.
            Storyboard _storyboard = this.FindResource("bufferingStoryboard") as Storyboard;
            if (_storyboard != null)
            {
                _storyboard.Stop();
            }
            bufferingGrid.Visibility = Visibility.Hidden;
        }

        private void playButton_Click(object sender, RoutedEventArgs e)
        {
            Play(sender);
        }

        private void volumeButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            volumeCanvas.Visibility = Visibility.Visible;
        }

        private void volumeButton2_Click(object sender, RoutedEventArgs e)
        {
            MuteChange(false);
        }

        private void volumeOffButton2_Click(object sender, RoutedEventArgs e)
        {
            MuteChange(true);
        }

        private void sliderVolumeChanged(object sender, ModeChangedEventArgs args)
        {
            // Any move of the volume slider unmutes the player first.
            if (moviePlayer.IsMuted == true)
                moviePlayer.IsMuted = false;

            moviePlayer.Volume = 1 - ((double)sliderVolume.GetPos() / 10);

            // Volume 0 (position 10) leaves the button visibility as it was.
            if (moviePlayer.Volume > 0)
            {
                volumeButton.Visibility = Visibility.Visible;
                volumeOffButton.Visibility = Visibility.Collapsed;

                volumeButton2.Visibility = Visibility.Visible;
                volumeOffButton2.Visibility = Visibility.Collapsed;
            }
        }

        private void sliderPositionChanged(object sender, ModeChangedEventArgs args)
        {
            // Seeks the player to the position the user dragged the slider to.
            moviePlayer.Position = sliderPosition.GetPos();
            bufferingBorder.Margin = new System.Windows.Thickness(67, 0.0, 67, 97);
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // The slider value is in milliseconds, matching the ranges set when media opened.
            sliderPosition.Value = moviePlayer.Position.TotalMilliseconds;
            playTimeText.Text = string.Format("{0:00}:{1:00}", moviePlayer.Position.Minutes, moviePlayer.Position.Seconds);

            if (LimitPlay)
            {
                // In limited mode, playback is stopped and rewound once the position reaches 45 s;
                // the check runs once per tick, so playback can run up to one interval past the
                // limit.
                if (moviePlayer.Position.TotalSeconds >= LIMIT_PLAY_TIME)
                    Stop();
            }
        }
        private void Stop()
        {
            // Resets the play/pause buttons, rewinds the player, stops the timer and clears the
            // position display; the media-end, age-block, time-limit, auto-play and unload paths
            // all use it.
            ChangeStatus(false);
            moviePlayer.Stop();
            timer.Stop();
            sliderPosition.Value = 0.0;
            playTimeText.Text = "00:00";
        }

        private void volumeCanvas_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            volumeCanvas.Visibility = Visibility.Hidden;
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Stops playback before unhooking, so the player doesn't keep running after the
            // control leaves the tree.
            Stop();
            timer.Tick -= new EventHandler(timer_Tick);
            moviePlayer.MediaOpened -= new EventHandler(moviePlayer_MediaOpened);
            moviePlayer.MediaEnded -= new EventHandler(moviePlayer_MediaEnded);
            moviePlayer.BufferingStarted -= new EventHandler(moviePlayer_BufferingStarted);
            moviePlayer.BufferingEnded -= new EventHandler(moviePlayer_BufferingEnded);

            this.DataContextChanged -= new DependencyPropertyChangedEventHandler(Player_DataContextChanged);

            sliderVolume.sliderPosition_ValueChanged -= new SliderEventHandler(sliderVolumeChanged);
            sliderPosition.sliderPosition_ValueChanged -= new SliderEventHandler(sliderPositionChanged);
            // The sliders are kept after unhooking, so the Loaded handler can hook them again.
        }

        /// <summary>
        /// The only place where bPlaying changes, which keeps the flag and the play/pause button
        /// visibility in step.
        /// </summary>
        private void ChangeStatus(bool isPlaying)
        {
            if (isPlaying == true)
            {
                playButton.Visibility = Visibility.Hidden;
                pauseButton.Visibility = Visibility.Visible;
                bPlaying = true;
            }
            else
            {
                playButton.Visibility = Visibility.Visible;
                pauseButton.Visibility = Visibility.Hidden;
                bPlaying = false;
            }
        }

        private void MuteChange(bool IsMuted)
        {
            // Passing true sets IsMuted to false and shows the volume button; passing false mutes
            // the player and shows both off buttons.
            if (IsMuted == true)
            {
                volumeButton.Visibility = Visibility.Visible;
                volumeOffButton.Visibility = Visibility.Collapsed;
                volumeOffButton2.Visibility = Visibility.Collapsed;
                moviePlayer.IsMuted = false;
            }
            else
            {
                volumeButton.Visibility = Visibility.Collapsed;
                volumeOffButton.Visibility = Visibility.Visible;
                volumeOffButton2.Visibility = Visibility.Visible;
                moviePlayer.IsMuted = true;
            }
        }
    }
}
