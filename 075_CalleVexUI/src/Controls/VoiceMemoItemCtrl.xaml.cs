/*
 * Plays one audio file with a play/pause toggle, a position bar, a volume slider and a mute
 * button, and tracks progress in a PlayingState field. From Idle, OpenMediaSource checks that the
 * file opens, sets it as the player's source and pauses it. MetOpenedEvent then reads the
 * duration, creates the 100 ms timer that moves the position bar, moves to Pause and, if a start
 * was requested, begins playback. When playback ends, the state returns to Idle and the source is
 * reloaded, so the control can play again. Volume and mute share _prevVolume as the level to
 * restore, and the bubbling MediaPlay and MediaEnded events report playback starting and ending.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// Interaction logic for VoiceMemoItemCtrl.xaml
    /// </summary>
    public partial class VoiceMemoItemCtrl : UserControl
    {
        #region Constant, Enum, Static Variable Area
        /// <summary>
        /// Idle means no source is loaded, Pause means the media is loaded and ready (set at the
        /// end of MetOpenedEvent), and Play means it is playing.
        /// </summary>
        enum PlayingState
        {
            Idle,
            Play,
            Pause,
            Stop
        }
        #endregion

        #region Variable
        private PlayingState m_playState = PlayingState.Idle;
        private delegate void PlayCallBack();
        /// <summary>
        /// Created in MetOpenedEvent and dropped in OpenMediaSource after the state has gone back
        /// to Idle, so it exists whenever the state is Pause or Play.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer m_timeSliderTimerClock;
        /// <summary>
        /// Set when a play request arrives while Idle, so that MetOpenedEvent starts playback and
        /// raises MediaPlay once the media is ready; cleared on pause and at the end of playback.
        /// </summary>
        private bool _isStartPaly = false;
        /// <summary>
        /// The volume to restore on unmute; while the control is muted, volume slider changes are
        /// stored here instead of reaching the player.
        /// </summary>
        private double _prevVolume = 0;
        private bool _isMute = false;

        #endregion

        #region Property
        /// <summary>
        /// This event occurs when play started
        /// </summary>
        public event RoutedEventHandler MediaPlay
        {
            add
            {
                AddHandler(MediaPlayEvent, value);
            }
            remove
            {
                RemoveHandler(MediaPlayEvent, value);
            }
        }

        /// <summary>
        /// This event occurs when play ended
        /// </summary>
        public event RoutedEventHandler MediaEnded
        {
            add
            {
                AddHandler(MediaEndedEvent, value);
            }
            remove
            {
                RemoveHandler(MediaEndedEvent, value);
            }
        }
        #region MediaSource
        /// <summary>
        /// OpenMediaSource passes this path both to File.OpenRead and to the Uri constructor, so it
        /// must be an absolute file path for the source to load.
        /// </summary>
        public string MediaSource
        {
            get
            {
                return GetValue(MediaSourceProperty) as string;
            }
            set
            {
                SetValue(MediaSourceProperty, value);
            }
        }
        #endregion
        #region IsMute

        /// <summary>
        /// Read-only; VolumnMute and BtnVolumControlImage_Click change it.
        /// </summary>
        public bool IsMute
        {
            get
            {
                return _isMute;
            }
        }
        #endregion
        #endregion

        #region Event Function
        /// <summary>
        /// This event occurs when play started
        /// </summary>
        public static readonly RoutedEvent MediaPlayEvent;

        /// <summary>
        /// This event occurs when play ended
        /// </summary>
        public static readonly RoutedEvent MediaEndedEvent;
        #endregion

        #region Dependency Property Function
        private static readonly DependencyProperty MediaSourceProperty;
        #endregion

        #region Constructor

        /// <summary>
        /// Static Constructor
        /// </summary>
        static VoiceMemoItemCtrl()
        {
            MediaSourceProperty = DependencyProperty.Register("MediaSource", typeof(string), typeof(VoiceMemoItemCtrl));
            MediaPlayEvent = EventManager.RegisterRoutedEvent("MediaPlay", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(VoiceMemoItemCtrl));
            MediaEndedEvent = EventManager.RegisterRoutedEvent("MediaEnded", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(VoiceMemoItemCtrl));
        }

        /// <summary>
        /// This constructor is normal.
        /// </summary>
        public VoiceMemoItemCtrl()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(VoiceMemoItemCtrl_Loaded);
        }

        /// <summary>
        /// Gives the volume slider a 0 to 1 range at full volume, the same range VolumnControl
        /// clamps to.
        /// </summary>
        public VoiceMemoItemCtrl(string filePath)
        {
            InitializeComponent();


            ui_sldVolume.Maximum = 1;
            ui_sldVolume.Value = 1;
            MediaSource = filePath;
            Loaded += new RoutedEventHandler(VoiceMemoItemCtrl_Loaded);
        }

        /// <summary>
        /// Resets the player and the restore level to full volume each time the control loads.
        /// </summary>
        void VoiceMemoItemCtrl_Loaded(object sender, RoutedEventArgs e)
        {
            ui_met_player.Volume = 1;
            _prevVolume = 1;
        }

        #endregion Constructor

        #region Private Function Area

        /// <summary>
        /// Returns false when the file is missing or any step throws. Returns true once the source
        /// is set, which is before the player has finished opening it.
        /// </summary>
        private bool OpenMediaSource()
        {
            try
            {
                // Unloads any loaded media and returns to Idle before loading again. The 200 ms
                // sleep blocks the calling thread.
                if (this.m_playState != PlayingState.Idle)
                {
                    this.ui_met_player.Stop();
                    this.ui_met_player.Close();
                    Thread.Sleep(200);
                    this.m_playState = PlayingState.Idle;
                }

                FileStream fs;
                // Opening and immediately closing the file only checks that it can be opened. A
                // missing file is reported in a message box, and other I/O errors fall to the
                // outer catch.
                try
                {

                    fs = File.OpenRead(this.MediaSource);
                    fs.Close();
                }
                catch (FileNotFoundException e)
                {
                    MessageBox.Show(e.Message);
                    return false;
                }

                // A Maximum above 1 means an earlier MetOpenedEvent has set it to the duration in
                // ticks. The bar and time label are then reset to the full length; for example,
                // 900,000,000 ticks is 90 seconds and shows "00:01:30".
                if (this.ui_progress_Play.Maximum > 1.0)
                {
                    this.ui_progress_Play.Value = this.ui_met_player.MediaDuration;

                    TimeSpan playTimeTi = new TimeSpan(this.ui_met_player.MediaDuration);
                    string sPalyTimeTi = string.Format("{0:00}", playTimeTi.Hours) + ':' + string.Format("{0:00}", playTimeTi.Minutes) + ':' + string.Format("{0:00}", playTimeTi.Seconds);

                    this.ui_label_PlayTime.Text = sPalyTimeTi;
                    Thread.Sleep(500);                    
                }

                // Drops the old position timer; MetOpenedEvent creates a new one for the new
                // source.
                if (this.m_timeSliderTimerClock != null)
                {
                    this.m_timeSliderTimerClock.Stop();
                    this.m_timeSliderTimerClock = null;

                    GC.Collect();
                }                
                // Setting the source and pausing leaves the player loaded but silent, and the
                // toggle shows "not playing" until MetOpenedEvent runs.
                ui_met_player.SoundSource = new Uri(this.MediaSource);
                this.ui_met_player.Pause();
                this.ui_toggleBtn_PlayStop.IsChecked = false;

                System.Diagnostics.Trace.WriteLine("Test String :" + this.MediaSource);
            }
            catch (Exception excep)
            {
                System.Diagnostics.Trace.WriteLine("File Open Error: " + excep.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Duration and position are treated as TimeSpan ticks here and in
        /// TimeProgressBarInvalidate, so the bar's Maximum and Value use the same unit. Setting
        /// IsEnabled on the timer starts it immediately, even while paused.
        /// </summary>
        private void MetOpenedEvent(object sender, EventArgs e)
        {
            try
            {
                this.ui_met_player.Pause();
                // Moves the player to one tick, so the bar starts just past zero.
                this.ui_met_player.MediaPosition = 1;
                TimeSpan playTimeTi = new TimeSpan(this.ui_met_player.MediaDuration);
                this.ui_progress_Play.Maximum = playTimeTi.Ticks;
                this.ui_progress_Play.Value = this.ui_met_player.MediaPosition;
                this.m_timeSliderTimerClock = new System.Windows.Threading.DispatcherTimer();
                this.m_timeSliderTimerClock.Interval = new TimeSpan(0, 0, 0, 0, 100);
                this.m_timeSliderTimerClock.IsEnabled = true;
                this.m_timeSliderTimerClock.Tick += new EventHandler(TimeProgressBarInvalidate);

                TimeSpan tiTotalTime = new TimeSpan(this.ui_met_player.MediaDuration);
                string sTotalTime = string.Format("{0:00}", tiTotalTime.Hours) + ':' + string.Format("{0:00}", tiTotalTime.Minutes) + ':' + string.Format("{0:00}", tiTotalTime.Seconds);
                this.ui_label_PlayTotalTime.Text = sTotalTime;

                this.m_playState = PlayingState.Pause;
                this.ui_toggleBtn_PlayStop.IsChecked = false;

                // Playback is queued on the dispatcher rather than called directly, so it runs
                // after this handler, including the mute check below, has finished.
                if (_isStartPaly)
                {
                    PlayCallBack playCallback = new PlayCallBack(PlayVoiceMemo);
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, playCallback);
                }

                // Keeps a newly opened source silent while the mute button is checked.
                if (this.ui_btnVolumControlImage.IsChecked == true &&
                    this.ui_btnVolumControlImage.IsChecked != null)
                {
                    this.ui_met_player.Volume = 0;
                }
                this.ui_progress_Play.IsEnabled = true;
                this.ui_progress_Play.SmallChange = 1;
                if (_isStartPaly)
                {
                    RoutedEventArgs newEventArgs = new RoutedEventArgs(VoiceMemoItemCtrl.MediaPlayEvent);
                    RaiseEvent(newEventArgs);
                }

            }
            catch (Exception excep)
            {
                System.Diagnostics.Trace.WriteLine("MediaElement File Open Error : " + excep.Message);
            }
        }

        /// <summary>
        /// Relies on the position timer existing, which holds once MetOpenedEvent has run.
        /// </summary>
        private void PlayVoiceMemo()
        {
            this.ui_met_player.Play();
            this.m_playState = PlayingState.Play;
            this.ui_toggleBtn_PlayStop.IsChecked = true;
            this.m_timeSliderTimerClock.Start();
        }

        /// <summary>
        /// Raises MediaEnded first and then forces Idle, so OpenMediaSource reloads without the
        /// stop-and-close step. Because _isStartPaly is cleared, the reloaded file stays paused.
        /// </summary>
        private void MetEndedEvent(object sender, EventArgs e)
        {
            //call event handler
            RoutedEventArgs newEventArgs = new RoutedEventArgs(VoiceMemoItemCtrl.MediaEndedEvent);
            RaiseEvent(newEventArgs);
            _isStartPaly = false;
            this.ui_progress_Play.IsEnabled = false;

            this.m_playState = PlayingState.Idle;
            OpenMediaSource();
        }

        /// <summary>
        /// Every timer tick copies the player position into the bar and writes it as hh:mm:ss; for
        /// example, 25 seconds shows "00:00:25".
        /// </summary>
        private void TimeProgressBarInvalidate(object sender, EventArgs e)
        {
            this.ui_progress_Play.Value = this.ui_met_player.MediaPosition;

            TimeSpan playTimeTi = new TimeSpan(this.ui_met_player.MediaPosition);
            string sPalyTimeTi = string.Format("{0:00}", playTimeTi.Hours) + ':' + string.Format("{0:00}", playTimeTi.Minutes) + ':' + string.Format("{0:00}", playTimeTi.Seconds);
            this.ui_label_PlayTime.Text = sPalyTimeTi;
        }

        /// <summary>
        /// In Play it pauses and stops the timer; in Idle it loads the file and asks for playback
        /// once the media opens; in Pause it resumes and raises MediaPlay.
        /// </summary>
        private void OnPlayOrStopClick(object sender, RoutedEventArgs e)
        {            
            if (m_playState == PlayingState.Play)
            {
                _isStartPaly = false;
                this.ui_met_player.Pause();
                this.m_playState = PlayingState.Pause;
                this.ui_toggleBtn_PlayStop.IsChecked = false;
                this.m_timeSliderTimerClock.Stop();
            }
            else if (m_playState == PlayingState.Idle)
            {
                _isStartPaly = true;
                OpenMediaSource();
            }
            else if (m_playState == PlayingState.Pause)
            {
                this.ui_met_player.Play();
                this.m_playState = PlayingState.Play;
                this.ui_toggleBtn_PlayStop.IsChecked = true;
                this.m_timeSliderTimerClock.Start();

                RoutedEventArgs newEventArgs = new RoutedEventArgs(VoiceMemoItemCtrl.MediaPlayEvent);
                RaiseEvent(newEventArgs);
            }
        }


        /// <summary>
        /// While the control is muted, slider moves only update the restore level, so the player
        /// stays silent.
        /// </summary>
        private void SldVolume_Changed(object sender, RoutedEventArgs e)
        {
            if (this.ui_btnVolumControlImage.IsChecked == true &&
                this.ui_btnVolumControlImage.IsChecked != null)
            {
                this._prevVolume = this.ui_sldVolume.Value;
            }
            else
            {
                this.ui_met_player.Volume = this.ui_sldVolume.Value;
            }
        }

        /// <summary>
        /// Seeks to the bar's value in ticks and stops the timer around the seek. It does nothing
        /// while Idle, when there is no timer or loaded media.
        /// </summary>
        private void SldTimeSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (this.m_playState != PlayingState.Idle)
            {
                this.m_timeSliderTimerClock.Stop();
                this.ui_met_player.MediaPosition = (long)this.ui_progress_Play.Value;
                this.m_timeSliderTimerClock.Start();
            }
        }

        /// <summary>
        /// Adds a step to the volume slider and clamps the result to 0 to 1; for example, 0.9 plus
        /// 0.2 gives 1.1, which is set back to 1.
        /// </summary>
        public void VolumnControl(double control)
        {            
            ui_sldVolume.Value += control;

            if (ui_sldVolume.Value < 0)
            {
                ui_sldVolume.Value = 0;
            }
            else if (ui_sldVolume.Value > 1)
            {
                ui_sldVolume.Value = 1;
            }
        }
        /// <summary>
        /// Toggles mute from code and keeps the mute button's checked state in step. Muting saves
        /// the current player volume for the later unmute.
        /// </summary>
        public void VolumnMute()
        {
            if (_isMute == true)
            {
                ui_btnVolumControlImage.IsChecked = false;
                _isMute = false;
                ui_met_player.Volume = _prevVolume;
            }
            else
            {
                ui_btnVolumControlImage.IsChecked = true;
                _isMute = true;
                _prevVolume = ui_met_player.Volume;
                ui_met_player.Volume = 0;
            }
        }
        /// <summary>
        /// Works like OnPlayOrStopClick, but it also requires the timer to exist before pausing or
        /// resuming, and it does not raise MediaPlay when resuming.
        /// </summary>
        public void PlayOrPause()
        {
            if (m_playState == PlayingState.Play &&
                this.m_timeSliderTimerClock != null)
            {
                _isStartPaly = false;
                this.ui_met_player.Pause();
                this.m_playState = PlayingState.Pause;
                this.ui_toggleBtn_PlayStop.IsChecked = false;
                this.m_timeSliderTimerClock.Stop();
            }
            else if (m_playState == PlayingState.Idle)
            {
                _isStartPaly = true;
                OpenMediaSource();
            }
            else if (m_playState == PlayingState.Pause &&
                this.m_timeSliderTimerClock != null)
            {
                this.ui_met_player.Play();
                this.m_playState = PlayingState.Play;
                this.ui_toggleBtn_PlayStop.IsChecked = true;
                this.m_timeSliderTimerClock.Start();
            }

        }
        #endregion

        /// <summary>
        /// Reads the button's new checked state: checked saves the current player volume and
        /// silences the player, while unchecked restores the saved level.
        /// </summary>
        public void BtnVolumControlImage_Click(object sender, RoutedEventArgs e)
        {
            if (this.ui_btnVolumControlImage.IsChecked == true &&
                this.ui_btnVolumControlImage.IsChecked != null)
            {
                this._prevVolume = this.ui_met_player.Volume;
                this.ui_met_player.Volume = 0;
                this._isMute = true;
            }
            else
            {
                this.ui_met_player.Volume = this._prevVolume;
                this._isMute = false;
            }
        }

    }
}
