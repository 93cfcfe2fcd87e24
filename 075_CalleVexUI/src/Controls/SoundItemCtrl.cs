/*
 * Plays a list of sound file paths one item at a time in a WPF user control. The control has
 * previous and next buttons, a play/pause toggle, and a progress bar with elapsed and total time
 * labels. Setting MediaSource stores the path and calls OpenMediaSource, which reads the file name
 * and size, drops the old progress timer and hands the path to the player in a paused state.
 * MetOpenedEvent sets button visibility, the progress range, a new one-second timer and the total
 * time, marks the state as paused and raises ItemChanged. All handlers share _currentSoundItem,
 * _playState and the timer, and play/pause relies on MetOpenedEvent having created the timer.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CalleVex.VideoPlayerLibrary.VideoPlayerMediaKit.DirectShow.Controls;
using System.IO;



namespace CalleVex.UI.Controls
{
    public partial class SoundItemCtrl : UserControl
    {
        /// <summary>
        /// Bubbling routed event, so any enclosing element can handle ItemChanged, which
        /// MetOpenedEvent raises after it has set up an item.
        /// </summary>
        public static readonly RoutedEvent ItemChangedEvent = EventManager.RegisterRoutedEvent(
            "ItemChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SoundItemCtrl));

        public event RoutedEventHandler ItemChanged
        {
            add { AddHandler(ItemChangedEvent, value); }
            remove { RemoveHandler(ItemChangedEvent, value); }
        }

        string _mmsSoundPath = null;

        enum PlayingState
        {
            Idle = 0,
            Play,
            Pause,
            Stop
        };
        /// <summary>
        /// Stays Idle until MetOpenedEvent first sets Pause; from then on OpenMediaSource stops and
        /// closes the player before loading a new path.
        /// </summary>
        private PlayingState _playState = PlayingState.Idle;
        private DispatcherTimer _timeSliderTimerClock;

        /// <summary>
        /// Index into _soundItemList of the loaded item; the navigation handlers keep it between 0
        /// and Count - 1.
        /// </summary>
        int _currentSoundItem = 0;

        string _soundFileSize;
        string _soundFileName;

        #region properties
        /// <summary>
        /// Write-only; every assignment reloads the player, even when the same path is set again.
        /// </summary>
        public string MediaSource
        {
            set
            {
                this._mmsSoundPath = value;
                this.OpenMediaSource();
            }
        }

        public string FileName
        {
            get { return _soundFileName; }
        }

        public string SoundFileSize
        {
            get { return _soundFileSize; }
        }

        public int CurrentItemIndex
        {
            get { return _currentSoundItem; }
        }
        #endregion

        ArrayList _soundItemList = new ArrayList();
        public SoundItemCtrl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Copies the paths into the control's own list. The array must hold at least one path,
        /// because index 0 is loaded at once.
        /// </summary>
        public SoundItemCtrl(string[] filePaths):this()
        {
            foreach (var item in filePaths)
	        {
		        _soundItemList.Add(item);
	        }

            MediaSource = _soundItemList[0] as string;
            _currentSoundItem = 0;	
        }

        /// <summary>
        /// Keeps the caller's list itself rather than a copy, so later changes to it show here. It
        /// must not be empty, because item 0 is read at once.
        /// </summary>
        public SoundItemCtrl(ArrayList soundItems)
            : this()
        {
            _soundItemList = soundItems;

            MediaSource = _soundItemList[0] as string;
            _currentSoundItem = 0;
        }

        /// <summary>
        /// Gets or sets a sound item collection bound to the control.
        /// </summary>
        public ArrayList SoundItemList
        {
            set
            {
                this._soundItemList = value;
                this._currentSoundItem = 0;

                // A null or empty list is stored as it is and nothing is loaded. The current index
                // is reset to 0.
                if (this._soundItemList != null && this._soundItemList.Count > 0)
                {
                    MediaSource = _soundItemList[0] as string;
                }
            }
            get
            {
                return this._soundItemList;
            }
        }

        /// <summary>
        /// Does nothing for a null or empty path.
        /// </summary>
        void OpenMediaSource()
        {
            if (string.IsNullOrEmpty(this._mmsSoundPath))
                return;

            try
            {
                if (this._playState != PlayingState.Idle)
                {
                    ui_met_player.Stop();
                    ui_met_player.Close();
                    System.Threading.Thread.Sleep(300);
                }

                try
                {
                    // Get size of file info.
                    FileStream fs = File.OpenRead(this._mmsSoundPath);
                    FileInfo fInfo = new FileInfo(this._mmsSoundPath);

                    this._soundFileName = fInfo.Name;
                    // Integer division truncates: a 5,000-byte file gives 5000 / 1024 = 4, shown
                    // as "4kb".
                    this._soundFileSize = string.Format("{0}kb", (fs.Length / 1024).ToString());
                    fs.Close();
                }
                catch (FileNotFoundException ex)
                {
                    // A missing file shows its message and returns before the timer is dropped and
                    // the new source is set; other exceptions reach the outer catch and are only
                    // traced.
                    MessageBox.Show(ex.Message);
                    return;
                }

                // Stops the previous item's timer so it no longer updates the progress bar;
                // MetOpenedEvent builds a new one.
                if (this._timeSliderTimerClock != null)
                {
                    this._timeSliderTimerClock.Stop();
                    this._timeSliderTimerClock = null;
                    GC.Collect();
                }

                ui_progress_Play.Value = 0;
                ui_met_player.SoundSource = new Uri(this._mmsSoundPath);

                // it need to verify control state before play operation.
                ui_met_player.Pause();

                Trace.WriteLine("Test String :" + this._mmsSoundPath);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("File Open Error: " + ex.Message);
            }
        }

        #region Event procedures...
        private void MetOpenedEvent(object sender, EventArgs e)
        {
            try
            {
                if (_currentSoundItem <= 0)
                {
                    ui_btnPrev.Visibility = Visibility.Hidden;
                }
                else
                {
                    ui_btnPrev.Visibility = Visibility.Visible;
                }

                // With three items, index 2 is the last (2 >= 3 - 1), so Next is hidden; at index
                // 0 Prev is hidden instead.
                if (_currentSoundItem >= (_soundItemList.Count - 1))
                {
                    ui_btnNext.Visibility = Visibility.Hidden;
                }
                else
                {
                    ui_btnNext.Visibility = Visibility.Visible;
                }

                ui_met_player.Pause();

                ///  ensure start position with 0 point.
                ui_met_player.MediaPosition = 1;
                ui_progress_Play.Maximum = (double)ui_met_player.MediaDuration;
                ui_progress_Play.Value = (double)ui_met_player.MediaPosition;

                // Enabling the timer starts it at once, so the progress bar and elapsed label
                // refresh every second even while paused.
                this._timeSliderTimerClock = new DispatcherTimer();
                this._timeSliderTimerClock.Interval = new TimeSpan(0, 0, 1);
                this._timeSliderTimerClock.IsEnabled = true;
                this._timeSliderTimerClock.Tick += new EventHandler(TimeProgressBarInvalidate);

                // MediaDuration is read as a count of 100-nanosecond ticks: 900,000,000 ticks is
                // 90 seconds and shows as "00:01:30".
                TimeSpan ts = new TimeSpan(ui_met_player.MediaDuration);

                String strTotalText = String.Format("{0:00}", ts.Hours) + ":" + String.Format("{0:00}", ts.Minutes) + ":" + String.Format("{0:00}", ts.Seconds);
                ui_label_PlayTotalTime.Text = strTotalText;

               
                this._playState = PlayingState.Pause;

                ui_toggleBtn_PlayStop.IsChecked = false;

                // fire the itemcharge event.
                RoutedEventArgs newArgs = new RoutedEventArgs(SoundItemCtrl.ItemChangedEvent);
                RaiseEvent(newArgs);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("MediaElement File Open Error : " + ex.Message);
            }
        }

        /// <summary>
        /// Reopens the same path rather than the next item, so the finished item is loaded again
        /// for replay.
        /// </summary>
        private void MetEndedEvent(object sender, EventArgs e)
        {
            OpenMediaSource();            
        }

        /// <summary>
        /// Runs on each timer tick and formats the position the same way MetOpenedEvent formats the
        /// total time.
        /// </summary>
        private void TimeProgressBarInvalidate(object sender, EventArgs e)
        {
            ui_progress_Play.Value = (double)ui_met_player.MediaPosition;

            TimeSpan ts = new TimeSpan(ui_met_player.MediaPosition);

            String strText = String.Format("{0:00}", ts.Hours) + ":" + String.Format("{0:00}", ts.Minutes) + ":" + String.Format("{0:00}", ts.Seconds);
            ui_label_PlayTime.Text = strText;
        }

        /// <summary>
        /// Any state other than Play (Idle, Pause or Stop) leads to Play. The handler returns early
        /// when no path has been set.
        /// </summary>
        private void OnPlayOrStopClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(this._mmsSoundPath))
                    return;

                if (ui_met_player == null)
                    return;

                if (this._playState == PlayingState.Play)
                {
                    ui_met_player.Pause();
                    this._playState = PlayingState.Pause;
                    ui_toggleBtn_PlayStop.IsChecked = false;
                    this._timeSliderTimerClock.Stop();
                }
                else
                {
                    ui_met_player.Play();
                    this._playState = PlayingState.Play;
                    ui_toggleBtn_PlayStop.IsChecked = true;
                    this._timeSliderTimerClock.Start();
                }
            }
            catch (Exception ex)
            {
                // On a failure the control falls back to paused, with the toggle unchecked and the
                // timer stopped if one exists.
                ui_toggleBtn_PlayStop.IsChecked = false;
                this._playState = PlayingState.Pause;
                if (this._timeSliderTimerClock != null)
                {
                    this._timeSliderTimerClock.Stop();
                }

                Trace.WriteLine("File Play Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Function to previous.
        /// </summary>
        private void BtnPrev_Click(object sender, RoutedEventArgs e)
        {
            // At index 0 nothing is loaded and Prev is only hidden. Otherwise loading goes through
            // MediaSource, and MetOpenedEvent also sets both buttons' visibility.
            if (_currentSoundItem > 0)
            {
                _currentSoundItem--;
                MediaSource = _soundItemList[_currentSoundItem] as string;
            }

            if (_currentSoundItem <= 0)
            {
                this.ui_btnPrev.Visibility = Visibility.Hidden;
            }
            else
            {
                this.ui_btnPrev.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Function to Next.
        /// </summary>
        private void BtnNext_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Mirrors BtnPrev_Click: the index only moves while it is below the last position,
            // Count - 1.
            if (_currentSoundItem < _soundItemList.Count - 1)
            {
                _currentSoundItem++;
                MediaSource = _soundItemList[_currentSoundItem] as string;
            }

            if (_currentSoundItem >= (_soundItemList.Count - 1))
            {
                this.ui_btnNext.Visibility = Visibility.Hidden;
            }
            else
            {
                this.ui_btnNext.Visibility = Visibility.Visible;
            }
        }
        #endregion
    }
}
