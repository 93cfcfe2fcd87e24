/*
 * Shows a list of video file paths one at a time in ui_met_player, with play/pause, previous/next
 * and a time readout. Assigning MediaSource, from the constructors, VideoItemList or the Prev/Next
 * buttons, runs OpenMediaSource. That method closes any open video, reads the file's name and
 * size, drops the old progress timer and loads the new path paused. MetOpenedEvent then sets the
 * button states, duration and resolution, creates a one-second timer and raises the bubbling
 * ItemChanged event. _playState, _currentVideoItem and _timeSliderTimerClock are shared by all the
 * handlers.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Collections;
using System.IO;

namespace CalleVex.UI.Controls
{
    public partial class VideoItemCtrl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Stays Idle until MetOpenedEvent first completes; after that it alternates between Pause
        /// and Play.
        /// </summary>
        private enum PlayingState
        {
            Idle,
            Play,
            Pause,
            Stop
        }

        private string _mmsVideoPath;
        private PlayingState _playState;
        private System.Windows.Threading.DispatcherTimer _timeSliderTimerClock;
        private ArrayList _videoItemList;
        /// <summary>
        /// Index of the shown video in _videoItemList; the Prev/Next handlers keep it within
        /// 0..Count-1.
        /// </summary>
        private int _currentVideoItem;
        private string _videoResolution;
        private string _videoFileSize;
        private string _videoFileName;

        public static readonly RoutedEvent ItemChangedEvent =
            EventManager.RegisterRoutedEvent("ItemChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(VideoItemCtrl));
        public event RoutedEventHandler ItemChanged
        {
            add { AddHandler(ItemChangedEvent, value); }
            remove { RemoveHandler(ItemChangedEvent, value); }
        }

        /// <summary>
        /// Write-only: every assignment reopens the file, even when the path is unchanged.
        /// </summary>
        public string MediaSource
        {
            set
            {
                _mmsVideoPath = value;

                OpenMediaSource();
            }
        }

        public ArrayList VideoItemList
        {
            get { return _videoItemList; }
            set 
            { 
                _videoItemList = value;
                // A null or empty list is stored but loads nothing and leaves the current index
                // and video as they were.
                if (_videoItemList != null && _videoItemList.Count > 0)
                {
                    _currentVideoItem = 0;
                    MediaSource = _videoItemList[0] as string;
                }
            }
        }

        public string FileName
        {
            get { return _videoFileName; }
        }

        public string VideoResolution
        {
            get { return _videoResolution; }
        }

        public string VideoFileSize
        {
            get { return _videoFileSize; }
        }

        public int CurrentItemIndex
        {
            get { return _currentVideoItem; }
        }

        public VideoItemCtrl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// filePaths needs at least one element; indexing [0] throws on an empty array.
        /// </summary>
        public VideoItemCtrl(string[] filePaths)
        {
            InitializeComponent();

            _videoItemList = new ArrayList();
            foreach (string filePaht in filePaths)
            {
                _videoItemList.Add(filePaht);
            }

            MediaSource = _videoItemList[0] as string;
            _currentVideoItem = 0;
        }

        public VideoItemCtrl(ArrayList videoItems)
        {
            InitializeComponent();

            // Stores the caller's list itself, so later changes to it affect Prev/Next. It must
            // hold at least one entry.
            _videoItemList = videoItems;

            MediaSource = _videoItemList[0] as string;
            _currentVideoItem = 0;
        }

        private void VideoItemCtrl_Loaded(object sender, RoutedEventArgs e)
        {
            MouseEnter += new MouseEventHandler(VideoItemCtrl_MouseEnter);
            MouseLeave += new MouseEventHandler(VideoItemCtrl_MouseLeave);
        }

        private void VideoItemCtrl_MouseEnter(object sender, MouseEventArgs e)
        {
            ControllerVisible(true);
        }

        private void VideoItemCtrl_MouseLeave(object sender, MouseEventArgs e)
        {
            ControllerVisible(false);
        }

        void OpenMediaSource()
        {
            try
            {
                // Skipped on the first load, because _playState is still Idle.
                if (_playState != PlayingState.Idle)
                {
                    ui_met_player.Stop();
                    ui_met_player.Close();
                    // Blocks the calling thread for 200 ms before the new file is read and
                    // assigned.
                    System.Threading.Thread.Sleep(200);
                }

                try
                {
                    System.IO.FileStream fs = System.IO.File.OpenRead(_mmsVideoPath);
                    System.IO.FileInfo fi = new System.IO.FileInfo(_mmsVideoPath);

                    _videoFileName = fi.Name;
                    // Integer division rounds down: 1,536,000 bytes gives "1500kb", and files
                    // under 1024 bytes show "0kb".
                    _videoFileSize = string.Format("{0}kb", (fs.Length / 1024).ToString());

                    fs.Close();
                }
                catch (System.IO.FileNotFoundException ex)
                {
                    MessageBox.Show(ex.Message);
                    return;
                }

                // Stops and drops the previous timer so the one MetOpenedEvent creates is the only
                // one updating the progress bar.
                if (_timeSliderTimerClock != null)
                {
                    _timeSliderTimerClock.Stop();

                    _timeSliderTimerClock = null;

                    GC.Collect();
                }
                ui_progress_Play.Value = 0;

                ui_met_player.Source = new System.Uri(_mmsVideoPath);
                ui_met_player.Pause();

                Trace.WriteLine("Test String :" + _mmsVideoPath);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("File Open Error: " + ex.Message);
            }
        }

        void MetOpenedEvent(object sender, EventArgs e)
        {
            try
            {
                // Button states come from the index and list bounds: index 0 disables Prev, and
                // the last index or a null list disables Next.
                if (_currentVideoItem <= 0)
                {
                    ui_btnPrev.IsEnabled = false;
                }
                else
                {
                    ui_btnPrev.IsEnabled = true;
                }
                if (_videoItemList == null || _currentVideoItem >= _videoItemList.Count - 1)
                {
                    ui_btnNext.IsEnabled = false;
                }
                else
                {
                    ui_btnNext.IsEnabled = true;
                }

                ui_met_player.Pause();
                ui_met_player.MediaPosition = 1;

                ui_progress_Play.Maximum = ui_met_player.MediaDuration;
                ui_progress_Play.Value = ui_met_player.MediaPosition;

                // A new timer is created on every open; setting IsEnabled starts it at once, even
                // though playback is paused.
                _timeSliderTimerClock = new System.Windows.Threading.DispatcherTimer();
                _timeSliderTimerClock.Interval = new TimeSpan(0, 0, 1);
                _timeSliderTimerClock.IsEnabled = true;
                _timeSliderTimerClock.Tick += new EventHandler(TimeProgressBarInvalidate);

                // TimeSpan(long) reads MediaDuration as 100-ns ticks: 54,000,000,000 ticks gives
                // "01:30:00". Hours shows only the hours component, so days are dropped.
                TimeSpan ts = new TimeSpan(ui_met_player.MediaDuration);
                string strTimeTemp = string.Format("{0:00}", ts.Hours) + ":" +
                                     string.Format("{0:00}", ts.Minutes) + ":" +
                                     string.Format("{0:00}", ts.Seconds);
                ui_label_PlayTotalTime.Text = strTimeTemp;

                // Leaves the control paused with the toggle unchecked, so the next toggle click
                // starts playback.
                _playState = PlayingState.Pause;

                ui_toggleBtn_PlayStop.IsChecked = false;

                _videoResolution = string.Format("{0}X{1}", ui_met_player.NaturalVideoWidth.ToString(), ui_met_player.NaturalVideoHeight.ToString());

                RoutedEventArgs eventArgs = new RoutedEventArgs(ItemChangedEvent);

                // Raised after name, size, resolution and index are all updated, so ItemChanged
                // handlers read the new item's values.
                RaiseEvent(eventArgs);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("MediaElement File Open Error : " + ex.Message);
            }
        }

        void MetEndedEvent(object sender, EventArgs e)
        {
            // Reloads the same path, so reaching the end returns the video to its start, paused,
            // instead of moving to the next item.
            OpenMediaSource();
        }

        void TimeProgressBarInvalidate(object sender, EventArgs e)
        {
            ui_progress_Play.Value = ui_met_player.MediaPosition;

            TimeSpan ts = new TimeSpan(ui_met_player.MediaPosition);
            string strTimeTemp = string.Format("{0:00}", ts.Hours) + ":" + 
                                 string.Format("{0:00}", ts.Minutes) + ":" + 
                                 string.Format("{0:00}", ts.Seconds);
            ui_label_PlayTime.Text = strTimeTemp;
        }

        private void OnPlayOrStopClick(object sender, RoutedEventArgs e)
        {
            // Any state other than Play, including Idle, falls to the branch that starts playback
            // and the timer.
            if (_playState == PlayingState.Play)
            {
                ui_met_player.Pause();

                _playState = PlayingState.Pause;
                ui_toggleBtn_PlayStop.IsChecked = false;

                if (_timeSliderTimerClock != null && _timeSliderTimerClock.IsEnabled)
                    _timeSliderTimerClock.Stop();
            }
            else
            {
                ui_met_player.Play();

                _playState = PlayingState.Play;
                ui_toggleBtn_PlayStop.IsChecked = true;

                if (_timeSliderTimerClock != null && _timeSliderTimerClock.IsEnabled == false)
                    _timeSliderTimerClock.Start();
            }

        }

        private void BtnPrev_Click(object sender, RoutedEventArgs e)
        {
            // Button state is set here and again by MetOpenedEvent once the new source opens.
            if (_currentVideoItem > 0)
            {
                _currentVideoItem--;
                MediaSource = _videoItemList[_currentVideoItem] as string;
            }

            if (_currentVideoItem <= 0)
            {
                ui_btnPrev.IsEnabled = false;
            }
            else
            {
                ui_btnPrev.IsEnabled = true;
            }
        }

        private void BtnNext_Click(object sender, RoutedEventArgs e)
        {
            // Requires a non-null _videoItemList; the default constructor leaves it null until
            // VideoItemList is set.
            if (_currentVideoItem < (_videoItemList.Count - 1))
            {
                _currentVideoItem++;
                MediaSource = _videoItemList[_currentVideoItem] as string;
            }

            if (_currentVideoItem >= (_videoItemList.Count - 1))
            {
                ui_btnNext.IsEnabled = false;
            }
            else
            {
                ui_btnNext.IsEnabled = true;
            }
        }

        void ControllerVisible(bool isVisible)
        {
            // Hidden keeps the controls' layout space, so the video area does not shift when they
            // appear or disappear.
            if (isVisible == true)
            {
                ui_toggleBtn_PlayStop.Visibility = System.Windows.Visibility.Visible;
                ui_panel_PlaybackInfo_Area.Visibility = System.Windows.Visibility.Visible;
                ui_panel_Navigate_Area.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                ui_toggleBtn_PlayStop.Visibility = System.Windows.Visibility.Hidden;
                ui_panel_PlaybackInfo_Area.Visibility = System.Windows.Visibility.Hidden;
                ui_panel_Navigate_Area.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        void ui_grdVideoRoot_MouseEnter(object sender, MouseEventArgs e)
        {
            ui_panel_PlaybackInfo_Area.Opacity = 1.0;
            ui_panel_Navigate_Area.Opacity = 1.0;
        }

        void ui_grdVideoRoot_MouseLeave(object sender, MouseEventArgs e)
        {
            // Opacity 0 hides the panels visually but, unlike the Hidden visibility used by
            // ControllerVisible, leaves them hit-testable.
            ui_panel_PlaybackInfo_Area.Opacity = 0.0;
            ui_panel_Navigate_Area.Opacity = 0.0;
        }
    }
}
