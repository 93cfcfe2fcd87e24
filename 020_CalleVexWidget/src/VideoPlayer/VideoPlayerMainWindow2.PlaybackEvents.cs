/*
 * Runs the playback side of the player window: it reacts to media open and end, handles seeking
 * and volume on the windowed and full-screen sliders, and moves to the previous or next playlist
 * item. MetMediaOpened_Event sets up the title, the time labels and the sliders, and creates
 * _timeSliderTimerClock, which the slider handlers later stop and restart around each seek.
 * MetMediaEnded_Event and the Prev/Next buttons choose the next item from _repeatMode and
 * _playType, put its path in _videoFileName and call OpenFileProcess. Items whose file is missing
 * are removed from _tempPlayList and the search repeats. Shared fields such as _playState,
 * _isTimeSliderDrag, _RandomPlayList and _currentRandomIndex carry state between these handlers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using DataGridControl = Xceed.Wpf.DataGrid.DataGridControl;

namespace CalleVex.Widget.VideoPlayer
{
    public partial class VideoPlayerMainWindow2
    {
        #region MetVideoView Event

        /// <summary>
        /// VideoView의 미디어 오픈 이벤트
        /// </summary>
        private void MetMediaOpened_Event(object sender, System.EventArgs e)
        {
            TraceLog("MetMediaOpened_Event", "VideoFileName : " + _videoFileName, Common.Util.LOG_LEVEL.INFO);
            // The flag is cleared on every open event, including the early exits below.
            _isFileOpened = false;

            // A failed open only shows the codec message, when CheckMyfreeCodec returns true, and
            // clears the failure flag so the next open is handled normally; none of the player UI
            // is set up.
            if (_isMediaOpenFailed)
            {
                if (UI.Common.MyFreeCheck.CheckMyfreeCodec(string.Empty))
                {
                    UI.Events.WidgetEventAgent.MessageBoxPopup(this, Common.Resources.Res.VPW_Cant_Find_Codec, "http://www.codecguide.com", Common.Resources.Res.CMN_Error);
                }

                _isMediaOpenFailed = false;
                return;
            }

            // With no file name there is nothing to show, so the handler returns after clearing
            // the open flag.
            if (string.IsNullOrEmpty(_videoFileName))
            {
                return;
            }

            // A source with no video stream is closed at once. _videoFileName is emptied before
            // SetCurrentPlayingItemStyle runs, so the style refresh sees no current item.
            if (ui_metVideoView.HasVideo == false)
            {
                mediaClose();

                ui_metVideoView.Close();

                _videoFileName = string.Empty;

                SetCurrentPlayingItemStyle();

                if (UI.Common.MyFreeCheck.CheckMyfreeCodec(string.Empty))
                {
                    UI.Events.WidgetEventAgent.MessageBoxPopup(this, Common.Resources.Res.VPW_Cant_Find_Codec, "http://www.codecguide.com", Common.Resources.Res.CMN_Error);
                }
                return;
            }

            // The handler is attached only after the failure checks above, so an open that fails
            // never subscribes it.
            ui_metVideoView.MediaInitialized += MetVideoView_MediaInitialized;

            string fileName = _videoFileName;
            // The name shown is the text between the last backslash and the last dot. A path
            // with no dot after the last backslash shows everything after that backslash.
            int iStartPoss = fileName.LastIndexOf('\\');
            int iLastPoss = fileName.LastIndexOf('.');
            if (iLastPoss <= iStartPoss) iLastPoss = fileName.Length;
            // Example: for "C:\v\clip.mp4" the last backslash is at 4 and the last dot at 9, so
            // Substring(5, 4) gives "clip".
            fileName = fileName.Substring(iStartPoss + 1, iLastPoss - iStartPoss - 1);

            ui_tbkFileNameStatusBar.Text = fileName;
            ui_tbkFileName.Text = fileName;

            // The start guide is hidden once a real file is shown.
            ui_grdStartGuide.Visibility = Visibility.Hidden;

            double fileNameLength = GetTextBlockLength(ui_tbkFileNameStatusBar);
            // A title wider than the player grid scrolls as a marquee; a shorter title gets no
            // animation.
            if (ui_grdPlayer.ActualWidth < fileNameLength)
            {
                ui_tbkFileNameStatusBar.HorizontalAlignment = HorizontalAlignment.Left;
                // Example: a 500-unit title in a 300-unit grid gives a 20-second animation, and To
                // = 300 - 500 - 10 = -210, so the text slides left until its end is 10 units from
                // the right edge.
                _titleAnimation.Duration = new Duration(TimeSpan.FromSeconds((fileNameLength - ui_grdPlayer.ActualWidth) / 10d)); //10은 그냥 msec. 대충 정한값. 글자길이가 길수록 애니메이션 시간이 늘어난다
                _titleAnimation.From = 10;
                _titleAnimation.To = ui_grdPlayer.ActualWidth - GetTextBlockLength(ui_tbkFileNameStatusBar) - 10;
                _titleStoryBoard.Begin(this, true);
            }

            // Any exception in the setup below is handled by the catch at the end of this method.
            try
            {
                if (_isFullScreenMode == false)
                {
                    // The window is sized to the video only in windowed mode; full-screen layout
                    // is left as is.
                    ResizeVideoSize(1.0);
                }

                SetCurrentPlayingItemStyle();

                // MediaDuration is read as ticks. The slider maximum is the duration in seconds
                // minus one, so a 90.5-second file gives 89.5. The seek handlers read slider
                // values back as whole seconds.
                _videoTotalTime = new TimeSpan(ui_metVideoView.MediaDuration);
                ui_sldTimeSlider.Maximum = _videoTotalTime.TotalSeconds - 1;
                ui_sldFullScreenTimeSlider.Maximum = _videoTotalTime.TotalSeconds - 1;
                ui_tbkVideoCurrentTimeStatus.Text = "00:00:00";
                ui_lblCurrentTimeStatus.Content = "00:00:00";

                //play time
                int selectedRow = GetPlayingDataIndex();
                DataTable playerItemSource = GetPlayingDataTable();
                System.Data.DataRow dr = playerItemSource.Rows[selectedRow];

                string playTime = string.Empty;
                // Column 2 of a playlist row holds the stored play time as hh:mm:ss text.
                playTime = dr.ItemArray[2].ToString();

                // Example: 1 h 2 min 5 s gives "01:02:05". TimeSpan.Hours is only the hours part,
                // so a duration of a day or more loses its days here.
                string timeStr = string.Format("{0:00}", _videoTotalTime.Hours)
                                 + ":" + string.Format("{0:00}", _videoTotalTime.Minutes)
                                 + ":" + string.Format("{0:00}", _videoTotalTime.Seconds);

                // If the stored time equals the measured one it is shown as is; otherwise the
                // measured time is shown and written back into column 2 of the row.
                if (playTime == timeStr)
                {
                    ui_tbkVideoRemainedTimeStatus.Text = playTime;
                    ui_lblRemainedTimeStatus.Content = playTime;
                }
                else
                {
                    ui_tbkVideoRemainedTimeStatus.Text = timeStr;
                    ui_lblRemainedTimeStatus.Content = timeStr;
                    playerItemSource.Rows[selectedRow][2] = timeStr;
                }

                // A new 100 ms timer is created on each open and drives VideoTimeStatusReport. The
                // slider handlers stop and restart this same instance.
                _timeSliderTimerClock = new DispatcherTimer();
                _timeSliderTimerClock.Interval = new TimeSpan(0, 0, 0, 0, 100);
                _timeSliderTimerClock.IsEnabled = true;
                _timeSliderTimerClock.Tick += VideoTimeStatusReport;

                bool b = false;
                // SPI_SETSCREENSAVEACTIVE with 0 turns the Windows screen saver off while a file
                // is open; MetMediaEnded_Event sets it back to 1.
                SystemParametersInfo(SPI_SETSCREENSAVEACTIVE, 0, ref b, 0);

                // The current _playState decides how the new media starts. In Play the buttons
                // show pause, and the volume comes from the slider divided by 10 (7 gives 0.7)
                // unless the mute toggle is checked.
                if (_playState == PlayingState.Play)
                {
                    _caption.CaptionPlay();
                    ui_btnTogglePlayPause.IsChecked = true;
                    ui_btnPlayPause.Content = "||";
                    ui_btnTogglePlayPause.ToolTip = Common.Resources.Res.CMN_Pause;

                    if (ui_btnVolumControlImage.IsChecked == false)
                    {
                        ui_metVideoView.Volume = ui_sldVolumeSlider.Value / 10.0;
                    }
                }
                else if (_playState == PlayingState.Pause)
                {
                    // In Pause the new media is paused right away and the buttons show play.
                    _caption.CaptionPause();
                    ui_metVideoView.Pause();
                    ui_btnTogglePlayPause.IsChecked = false;
                    ui_btnPlayPause.Content = ">>";
                    ui_btnTogglePlayPause.ToolTip = Common.Resources.Res.CMN_PlayBack;
                }

                // Both time sliders are enabled only when the media reports that it can seek.
                if (ui_metVideoView.IsMediaSeek == false)
                {
                    ui_sldTimeSlider.IsEnabled = false;
                    ui_sldFullScreenTimeSlider.IsEnabled = false;
                }
                else
                {
                    ui_sldTimeSlider.IsEnabled = true;
                    ui_sldFullScreenTimeSlider.IsEnabled = true;
                }

                // Each handler is removed before it is added, so opening file after file does not
                // stack subscriptions.
                ui_sldTimeSlider.MouseLeftButtonUp -= TimeSliderLMouseClick;
                ui_sldTimeSlider.PreviewMouseLeftButtonUp -= TimeSliderLMouseClick;
                ui_sldTimeSlider.PreviewMouseDown -= TimeSliderLMouseClick;
                ui_sldTimeSlider.PreviewMouseLeftButtonDown -= TimeSliderLMouseClick;
                ui_sldTimeSlider.PreviewMouseMove -= TimeSliderDrag;
                
                ui_sldTimeSlider.RemoveHandler(Slider.PreviewMouseDownEvent, new MouseButtonEventHandler(TimeSliderLMouseClick));
                ui_sldTimeSlider.RemoveHandler(Slider.PreviewMouseLeftButtonUpEvent, new MouseButtonEventHandler(TimeSliderLMouseClick));

                // The AddHandler calls pass true and so also receive clicks that the slider thumb
                // has already marked handled. Several of these subscriptions fire for one gesture,
                // so TimeSliderLMouseClick can run more than once per click, each time seeking to
                // the slider value at that moment.
                ui_sldTimeSlider.MouseLeftButtonUp += TimeSliderLMouseClick;
                ui_sldTimeSlider.PreviewMouseLeftButtonUp += TimeSliderLMouseClick;
                ui_sldTimeSlider.PreviewMouseDown += TimeSliderLMouseClick;
                ui_sldTimeSlider.PreviewMouseLeftButtonDown += TimeSliderLMouseClick;
                ui_sldTimeSlider.PreviewMouseMove += TimeSliderDrag;
                ui_sldTimeSlider.AddHandler(Slider.PreviewMouseDownEvent, new MouseButtonEventHandler(TimeSliderLMouseClick), true);
                ui_sldTimeSlider.AddHandler(Slider.PreviewMouseLeftButtonUpEvent, new MouseButtonEventHandler(TimeSliderLMouseClick), true);

                //Full ScreenMode
                ui_sldFullScreenTimeSlider.MouseLeftButtonUp -= TimeSliderLMouseClick;
                ui_sldFullScreenTimeSlider.PreviewMouseLeftButtonUp -= TimeSliderLMouseClick;
                ui_sldFullScreenTimeSlider.PreviewMouseDown -= TimeSliderLMouseClick;
                ui_sldFullScreenTimeSlider.PreviewMouseLeftButtonDown -= TimeSliderLMouseClick;
                ui_sldFullScreenTimeSlider.PreviewMouseMove -= TimeSliderDrag;

                ui_sldFullScreenTimeSlider.RemoveHandler(Slider.PreviewMouseDownEvent, new MouseButtonEventHandler(TimeSliderLMouseClick));
                ui_sldFullScreenTimeSlider.RemoveHandler(Slider.PreviewMouseLeftButtonUpEvent, new MouseButtonEventHandler(TimeSliderLMouseClick));

                ui_sldFullScreenTimeSlider.MouseLeftButtonUp += TimeSliderLMouseClick;
                ui_sldFullScreenTimeSlider.PreviewMouseLeftButtonUp += TimeSliderLMouseClick;
                ui_sldFullScreenTimeSlider.PreviewMouseDown += TimeSliderLMouseClick;
                ui_sldFullScreenTimeSlider.PreviewMouseLeftButtonDown += TimeSliderLMouseClick;
                ui_sldFullScreenTimeSlider.PreviewMouseMove += TimeSliderDrag;
                ui_sldFullScreenTimeSlider.AddHandler(Slider.PreviewMouseDownEvent, new MouseButtonEventHandler(TimeSliderLMouseClick), true);
                ui_sldFullScreenTimeSlider.AddHandler(Slider.PreviewMouseLeftButtonUpEvent, new MouseButtonEventHandler(TimeSliderLMouseClick), true);

                // Play/pause is enabled only after the whole setup has finished without an
                // exception.
                ui_btnTogglePlayPause.IsEnabled = true;
            }
            catch (Exception ex)
            {
                TraceLog("MetMediaOpened_Event", ex.Message, Common.Util.LOG_LEVEL.ERROR);

                // The codec message and the reset to Idle happen only while _isMyFreeCodecStatus
                // is false. Once it is set, later setup exceptions are only logged.
                if (_isMyFreeCodecStatus == false)
                {
                    if (UI.Common.MyFreeCheck.CheckMyfreeCodec(string.Empty))
                    {
                        UI.Events.WidgetEventAgent.MessageBoxPopup(this, UI.Dialogs.TypedMessagePanel.MessageType.Error, Common.Resources.Res.VPW_Cant_Find_Codec, Common.Resources.Res.CMN_Error);
                    }
                    _isMyFreeCodecStatus = true;
                    // Clearing Source and going Idle makes the slider and volume handlers ignore
                    // input until a new file opens.
                    ui_metVideoView.Source = null;
                    _playState = PlayingState.Idle;
                    return;
                }
            }
        }

        /// <summary>
        /// MetVideoView의 미디어 끝나는 이벤트
        /// </summary>
        private void MetMediaEnded_Event(object sender, System.EventArgs e)
        {
            TraceLog("MetMediaEnded_Event", string.Empty, Common.Util.LOG_LEVEL.INFO);

            //MetMedia End
            mediaClose();

            bool b = false;
            // The screen saver is turned back on now that playback has ended.
            SystemParametersInfo(SPI_SETSCREENSAVEACTIVE, 1, ref b, 0);

            // Seeking is disabled until the next open enables it again.
            ui_sldTimeSlider.IsEnabled = false;
            ui_sldFullScreenTimeSlider.IsEnabled = false;

            if (string.IsNullOrEmpty(_videoFileName) == false)
            {
                // The finished file is recorded before _videoFileName is replaced by the next item
                // below.
                UpdateLastPlayed(_videoFileName);
            }

            DataTable playList = GetPlayingDataTable();
            int currentRow = GetPlayingDataIndex();

            // Advancing only happens when the playlist has rows and the playing index is not past
            // its end.
            if (playList.Rows.Count > 0 && currentRow <= playList.Rows.Count - 1)
            {
                if (_repeatMode == REPEATMODE.One)
                {
                    // Repeat One leaves _videoFileName on the finished item when OpenFileProcess
                    // runs, and the buttons are set to show play.
                    OpenFileProcess();

                    ui_btnTogglePlayPause.IsChecked = false; 
                    ui_btnPlayPause.Content = ">>";
                }
                else if (_playType == PLAYTYPE.Random)
                {
                    // In random order with Repeat All, reaching the last random index reopens the
                    // current item and parks it paused. The 100 ms play before pausing lets a
                    // frame show; the sleep blocks the UI thread for that time.
                    if (_RandomPlayList != null
                        && _RandomPlayList.Rows.Count - 1 == _currentRandomIndex //마지막 위치
                        && _repeatMode == REPEATMODE.All)
                    {
                        OpenFileProcess();
                        ui_metVideoView.Play();
                        System.Threading.Thread.Sleep(100);
                        ui_metVideoView.Pause();

                        _playState = PlayingState.Pause;
                        _caption.CaptionStop();
                        _caption.CaptionPause();

                        ui_btnTogglePlayPause.IsChecked = false;
                        ui_btnPlayPause.Content = ">>";
                    }
                    else
                    {
                        // With no repeat, a new random order is built when the last index is
                        // reached, and RandomPlay(1) then moves forward in it.
                        if (_repeatMode == REPEATMODE.None && _RandomPlayList.Rows.Count - 1 == _currentRandomIndex)
                        {
                            MakeRandomList();
                        }

                        RandomPlay(1);
                    }
                }
                else
                {
                    // Sequential mode loops until it opens an existing file, finds no candidate or
                    // parks the list paused; each pass that meets a missing file removes it from
                    // _tempPlayList.
                    while (true)
                    {
                        int i;
                        int firstPlayingRow = 0;
                        int checkPlayingItemCount = 0;
                        var prevVideoPath = _videoFileName;
                        for (i = 0; i < playList.Rows.Count; i++)
                        {
                            // Column 0 is the row's play checkbox. The loop stops at the first
                            // checked row, so checkPlayingItemCount ends as 0 or 1.
                            if ((bool)playList.Rows[i][0])
                            {
                                checkPlayingItemCount++;
                                firstPlayingRow = i;
                                break;
                            }
                        }

                        // With no checked row there is nothing to play, so the media stays closed
                        // and the method returns.
                        if (checkPlayingItemCount == 0)
                        {
                            mediaClose();
                            ui_btnTogglePlayPause.IsChecked = false;
                            ui_btnPlayPause.Content = ">>";
                            return;
                        }

                        // The scan starts after the current row and stops at the next checked row
                        // or past the end. Example with checks [T, F, T] and current 0: i becomes
                        // 1 (unchecked), then 2 (checked), so currentPlayingPosition is 2.
                        int currentPlayingPosition = GetPlayingDataIndex();
                        do
                        {
                            i = currentPlayingPosition;
                            currentPlayingPosition += 1;
                            i += 1;
                        } while (!(i > playList.Rows.Count - 1 || ((bool)playList.Rows[i][0])));

                        // Running past the end with Repeat All reopens the finished item paused
                        // instead of wrapping to the top.
                        if (i > playList.Rows.Count - 1 && _repeatMode == REPEATMODE.All)
                        {
                            OpenFileProcess();
                            ui_metVideoView.Pause();

                            _playState = PlayingState.Pause;
                            ui_btnTogglePlayPause.IsChecked = false;
                            ui_btnPlayPause.Content = ">>";
                            break;
                        }

                        // i is 0 only when GetPlayingDataIndex returned -1; with a single checked
                        // row and Repeat All that row is opened and parked paused.
                        if (i == 0 && playList.Rows.Count - 1 == 0 && _repeatMode == REPEATMODE.All)
                        {
                            OpenFileProcess();
                            ui_metVideoView.Play();
                            System.Threading.Thread.Sleep(100);
                            ui_metVideoView.Pause();

                            _playState = PlayingState.Pause;
                            ui_btnTogglePlayPause.IsChecked = false;
                            ui_btnPlayPause.Content = ">>";
                            break;
                        }

                        int tempCurrentPlayingPosition = -1;
                        // Running past the end with no repeat wraps to the first checked row;
                        // every other case takes the row that the scan found.
                        if (i > playList.Rows.Count - 1 && _repeatMode == REPEATMODE.None)
                        {
                            tempCurrentPlayingPosition = firstPlayingRow;
                        }
                        else
                        {
                            tempCurrentPlayingPosition = currentPlayingPosition;
                        }

                        System.Data.DataRow dr = playList.Rows[tempCurrentPlayingPosition];

                        // Column 3 holds the file path.
                        _videoFileName = dr.ItemArray[3].ToString();

                        // An empty path ends the search without opening anything.
                        if (string.IsNullOrEmpty(_videoFileName))
                        {
                            break;
                        }

                        if (CheckIsExistFile(_videoFileName))
                        {
                            OpenFileProcess();
                            break;
                        }

                        // A missing file's row is removed from _tempPlayList by matching FilePath,
                        // the grid is refreshed, and _videoFileName goes back to the finished item
                        // before the next pass.
                        foreach (DataRow loretmpDr in _tempPlayList.Rows)
                        {
                            if (loretmpDr["FilePath"].ToString() == _videoFileName)
                            {
                                _tempPlayList.Rows.Remove(loretmpDr);
                                ui_dtgVideo.Items.Refresh();
                                break;
                            }
                        }

                        _videoFileName = prevVideoPath;
                    }
                    //하나씩 재생아이템 이동
                }

                // The Prev/Next buttons are updated after every branch that advanced or parked the
                // list.
                EnableNextPrevButton();
            }
        }
        #endregion

        #region TimeSlider Event Contol

        /// <summary>
        /// VolumeSlider의 ValueChanged Event
        /// </summary>
        private void SldVolume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Volume changes are ignored while nothing is loaded.
            if (_playState != PlayingState.Idle)
            {
                // Moving either volume slider clears both mute toggles.
                if (ui_btnVolumControlImage.IsChecked == true || ui_btnFullScreenVolumControlImage.IsChecked == true)
                {
                    ui_btnVolumControlImage.IsChecked = false; 
                    ui_btnFullScreenVolumControlImage.IsChecked = false;
                }

                // After the lines above both toggles are false, so this test depends only on
                // whether playback is paused.
                if ((ui_btnVolumControlImage.IsChecked == false
                    || ui_btnFullScreenVolumControlImage.IsChecked == false)
                    && _playState != PlayingState.Pause)
                {
                    // While playing, the slider of the active mode sets the volume (value / 10, so
                    // 7 gives 0.7) and is copied to the other slider so both stay in step.
                    if (_isFullScreenMode)
                    {
                        ui_metVideoView.Volume = ui_sldFullScreenVolumeSlider.Value / 10.0;
                        ui_sldVolumeSlider.Value = ui_sldFullScreenVolumeSlider.Value;
                    }
                    else
                    {
                        ui_metVideoView.Volume = ui_sldVolumeSlider.Value / 10.0;
                        ui_sldFullScreenVolumeSlider.Value = ui_sldVolumeSlider.Value;
                    }
                }
                else
                {
                    // While paused the volume is only stored in _prevVolume, and the sliders are
                    // still kept in step.
                    if (_isFullScreenMode)
                    {
                        _prevVolume = ui_sldFullScreenVolumeSlider.Value / 10.0;
                        ui_sldVolumeSlider.Value = ui_sldFullScreenVolumeSlider.Value;
                    }
                    else
                    {
                        _prevVolume = ui_sldVolumeSlider.Value / 10.0;
                        ui_sldFullScreenVolumeSlider.Value = ui_sldVolumeSlider.Value;
                    }
                }
            }
        }

        /// <summary>
        /// TimeSlider의 MouseClick Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TimeSliderLMouseClick(object sender, MouseButtonEventArgs e)
        {
            // Clicks are ignored while nothing is loaded.
            if (_playState == PlayingState.Idle)
            {
                return;
            }

            // The timer is stopped so a tick cannot move the slider while the seek is applied.
            _timeSliderTimerClock.Stop();

            TimeSpan playTime;
            if (_isFullScreenMode)
            {
                // Slider values are seconds. Convert.ToInt32 rounds halves to even, so 12.5 seeks
                // to 12 s and 13.5 to 14 s; 12 s is 120,000,000 ticks.
                playTime = new TimeSpan(0, 0, Convert.ToInt32(ui_sldFullScreenTimeSlider.Value));
            }
            else
            {
                playTime = new TimeSpan(0, 0, Convert.ToInt32(ui_sldTimeSlider.Value));
            }

            ui_metVideoView.MediaPosition = playTime.Ticks;

            // When paused, a 30 ms play followed by a pause makes the view show a frame at the new
            // position.
            if (_playState == PlayingState.Pause)
            {
                ui_metVideoView.Play();
                System.Threading.Thread.Sleep(30);
                ui_metVideoView.Pause();
            }

            // Captions are moved to the position read back from the view, not to the slider value.
            _caption.SetPosition(System.Convert.ToInt64(ui_metVideoView.MediaPosition));

            _timeSliderTimerClock.Start();
            // The click ends any drag, so SldTimeSlider_ValueChanged stops seeking on value
            // changes.
            _isTimeSliderDrag = false;
            UpdateTimeStatus(false);
        }

        /// <summary>
        /// TimeSlider Drag Event
        /// </summary>
        private void TimeSliderDrag(object sender, MouseEventArgs e)
        {
            if (_playState != PlayingState.Idle)
            {
                // Any mouse move over the slider sets the drag flag, whether or not a button is
                // pressed; TimeSliderLMouseClick clears it.
                _isTimeSliderDrag = true;
            }
        }

        /// <summary>
        /// Time슬라이드로 재생 위치 조정
        /// </summary>
        private void SldTimeSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Value changes seek only while the drag flag is set.
            if (_isTimeSliderDrag)
            {
                if (_playState != PlayingState.Idle)
                {
                    // When paused, the media plays for 100 ms before the seek and is paused again
                    // at the end, so the new frame is drawn.
                    if (_playState == PlayingState.Pause)
                    {
                        ui_metVideoView.Play();
                        System.Threading.Thread.Sleep(100);
                    }

                    // Order: stop the timer, seek, move captions, refresh the labels, then restart
                    // the timer, so ticks never overwrite the value being dragged.
                    _timeSliderTimerClock.Stop();

                    TimeSpan playTime;
                    if (_isFullScreenMode)
                    {
                        playTime = new TimeSpan(0, 0, Convert.ToInt32(ui_sldFullScreenTimeSlider.Value));
                    }
                    else
                    {
                        playTime = new TimeSpan(0, 0, Convert.ToInt32(ui_sldTimeSlider.Value));
                    }

                    ui_metVideoView.MediaPosition = playTime.Ticks;

                    _caption.SetPosition(System.Convert.ToInt64(ui_metVideoView.MediaPosition));

                    UpdateTimeStatus(false);

                    _timeSliderTimerClock.Start();

                    if (_playState == PlayingState.Pause)
                    {
                        ui_metVideoView.Pause();
                    }
                }
            }
        }

        /// <summary>
        /// Time슬라이드 바 위치 이벤트
        /// </summary>
        private void SldTime_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Capturing the mouse keeps the move and up events coming to the slider when the
            // pointer leaves its bounds.
            if (!ui_sldTimeSlider.IsMouseCaptured)
                ui_sldTimeSlider.CaptureMouse();

            IsSldTimeLeftButton = true;
        }

        /// <summary>
        /// Time 슬라이드 바 위치 이벤트
        /// </summary>
        private void SldTime_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Capture is released and the flag cleared when the button goes up.
            if (ui_sldTimeSlider.IsMouseCaptured)
                ui_sldTimeSlider.ReleaseMouseCapture();

            IsSldTimeLeftButton = false;
        }

        /// <summary>
        /// Time 슬라이드 바 이동 마우스 버튼 캡춰 이벤트
        /// </summary>
        private void SldTime_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // A press that started outside the slider and moves onto it is taken as a press here;
            // the down handler ignores its arguments, so nulls are passed.
            if (e.LeftButton == MouseButtonState.Pressed && IsSldTimeLeftButton == false)
            {
                IsSldTimeLeftButton = true;
                SldTime_PreviewMouseLeftButtonDown(null, null);
            }
        }
        #endregion

        #region Button Event

        /// <summary>
        /// 미디어의 이전 파일을 오픈 이벤트
        /// </summary>
        private void BtnPrevPlay_Click(object sender, RoutedEventArgs e)
        {
            // In random order with no repeat, every click steps back. With a repeat mode it steps
            // back only above index 0, and the buttons are updated again when index 0 is reached.
            if (_playType == PLAYTYPE.Random)
            {
                if (_RandomPlayList != null)
                {
                    if (_repeatMode == REPEATMODE.None)
                    {
                        RandomPlay(0);
                        EnableNextPrevButton();
                    }
                    else if (_currentRandomIndex > 0)
                    {
                        EnableNextPrevButton();
                        RandomPlay(0);
                        if (_currentRandomIndex == 0)
                        {
                            EnableNextPrevButton();
                        }
                    }
                }
            }
            else
            {
                while (true)
                {
                    DataGridControl currentDataGridControl = GetCurrentDataGridControl();
                    var prevVideoPath = _videoFileName;
                    // An empty grid returns at once, without updating the Prev/Next buttons.
                    if (currentDataGridControl.Items.Count > 0)
                    {
                        int currentPlayingPosition = GetPlayingDataIndexFromGridControl();
                        // With no playing item the first checked IsPlay item is taken.
                        if (currentPlayingPosition < 0)
                        {
                            _videoFileName = string.Empty;
                            for (int i = 0; i < currentDataGridControl.Items.Count; i++)
                            {
                                System.Data.DataRowView prevItem = (System.Data.DataRowView)currentDataGridControl.Items[i];
                                if ((bool)prevItem["IsPlay"])
                                {
                                    _videoFileName = prevItem["FilePath"].ToString();
                                    break;
                                }
                            }
                        }
                        else
                        {
                            _videoFileName = string.Empty;
                            // At index 0 the scan starts from Count, so it wraps to the last item.
                            // Example: 4 items, current 0, scanning 3, 2, 1, 0.
                            if (currentPlayingPosition == 0)
                            {
                                currentPlayingPosition = currentDataGridControl.Items.Count;
                            }
                            // The scan goes back to the nearest checked item before the current
                            // one; if none is found, _videoFileName stays empty and the loop ends.
                            for (int i = currentPlayingPosition - 1; i >= 0; i--)
                            {
                                System.Data.DataRowView prevItem = (System.Data.DataRowView)currentDataGridControl.Items[i];
                                if ((bool)prevItem["IsPlay"])
                                {
                                    _videoFileName = prevItem["FilePath"].ToString();
                                    break;
                                }
                            }
                        }

                        if (string.IsNullOrEmpty(_videoFileName))
                        {
                            break;
                        }

                        if (CheckIsExistFile(_videoFileName))
                        {
                            OpenFileProcess();
                            break;
                        }

                        // A missing file's row is removed by FilePath; the as-cast yields null for
                        // a non-string value, which matches no path. _videoFileName is then
                        // restored for the next pass.
                        foreach (DataRow drTmp in _tempPlayList.Rows)
                        {
                            if ((drTmp["FilePath"] as string) == _videoFileName)
                            {
                                _tempPlayList.Rows.Remove(drTmp);
                                ui_dtgVideo.Items.Refresh();
                                break;
                            }
                        }

                        _videoFileName = prevVideoPath;
                    }
                    else
                    {
                        return;
                    }
                }
                EnableNextPrevButton();
            }
        }

        /// <summary>
        /// 미디어의 다음 파일을 오픈 이벤트
        /// </summary>
        private void BtnNextPlay_Click(object sender, RoutedEventArgs e)
        {
            if (_playType == PLAYTYPE.Random)
            {
                if (_RandomPlayList != null)
                {
                    // In random order with no repeat, every click steps forward. With a repeat
                    // mode it steps forward only before the last index, and the buttons are
                    // updated again when the last index is reached.
                    if (_repeatMode == REPEATMODE.None)
                    {
                        RandomPlay(1);
                        EnableNextPrevButton();
                    }
                    else if (_currentRandomIndex < _RandomPlayList.Rows.Count - 1)
                    {
                        EnableNextPrevButton();
                        RandomPlay(1);
                        if (_currentRandomIndex == _RandomPlayList.Rows.Count - 1)
                        {
                            EnableNextPrevButton();
                        }
                    }
                }
            }
            else
            {
                while (true)
                {
                    DataGridControl currentDataGridControl = GetCurrentDataGridControl();
                    var prevVideoPath = _videoFileName;

                    if (currentDataGridControl.Items.Count > 0)
                    {
                        int currentPlayingPosition = GetPlayingDataIndexFromGridControl();
                        if (currentPlayingPosition < 0)
                        {
                            // With no playing item the first checked IsPlay item is taken.
                            _videoFileName = string.Empty;
                            for (int i = 0; i < currentDataGridControl.Items.Count; i++)
                            {
                                System.Data.DataRowView prevItem = (System.Data.DataRowView)currentDataGridControl.Items[i];
                                if ((bool)prevItem["IsPlay"])
                                {
                                    _videoFileName = prevItem["FilePath"].ToString();
                                    break;
                                }
                            }
                        }
                        else
                        {
                            _videoFileName = string.Empty;
                            // At the last item the position becomes -1, so the scan starts at 0.
                            // Example: 4 items, current 3, scanning 0 to 3.
                            if (currentPlayingPosition == currentDataGridControl.Items.Count - 1)
                            {
                                currentPlayingPosition = -1;
                            }

                            for (int i = currentPlayingPosition + 1; i < currentDataGridControl.Items.Count; i++)
                            {
                                System.Data.DataRowView prevItem = (System.Data.DataRowView)currentDataGridControl.Items[i];
                                if ((bool)prevItem["IsPlay"])
                                {
                                    _videoFileName = prevItem["FilePath"].ToString();
                                    break;
                                }
                            }
                        }

                        // If no checked item lies after the current one, the loop ends without
                        // opening anything.
                        if (string.IsNullOrEmpty(_videoFileName))
                        {
                            break;
                        }

                        if (CheckIsExistFile(_videoFileName))
                        {
                            OpenFileProcess();
                            break;
                        }

                        // A missing file's row is removed from _tempPlayList, the grid is
                        // refreshed, and the search repeats from the restored current path.
                        foreach (DataRow drTmp in _tempPlayList.Rows)
                        {
                            if ((drTmp["FilePath"] as string) == _videoFileName)
                            {
                                _tempPlayList.Rows.Remove(drTmp);
                                ui_dtgVideo.Items.Refresh();
                                break;
                            }
                        }

                        _videoFileName = prevVideoPath;
                    }
                    else
                    {
                        return;
                    }
                }
                EnableNextPrevButton();
            }
        }

        /// <summary>
        /// 하단 무슨 메뉴
        /// </summary>
        private void BtnPlayListView_Click(object sender, RoutedEventArgs e)
        {
            // Any positive height counts as shown. The window grows or shrinks by the same 213
            // units, so the player area keeps its size.
            if (ui_bdrPlayList.Height > 0.0)
            {
                ui_bdrPlayList.Height = 0.0;
                Height = Height - 213.0;
            }
            else
            {
                ui_bdrPlayList.Height = 213.0;
                Height = Height + 213.0;
            }
        }

        /// <summary>
        /// Play 타입 변경 이벤트
        /// </summary>
        private void BtnPlayListType_Click(object sender, RoutedEventArgs e)
        {
            // The returned grid is not used here.
            GetCurrentDataGridControl();
            if (_playType != PLAYTYPE.Random)
            {
                ui_btnPlayListType.Content = "Random";
                ui_btnPlayListType.ToolTip = Common.Resources.Res.VPW_Random;
                ui_btnPlayListType.Style = FindResource("ui_stlbtnShuffle") as System.Windows.Style;
                // Switching to Random builds a new random order. The other branch sets Shuffle,
                // and any type other than Random takes this branch on the next click.
                _playType = PLAYTYPE.Random;

                MakeRandomList();
            }
            else
            {
                ui_btnPlayListType.Content = "Shuffle";
                ui_btnPlayListType.ToolTip = Common.Resources.Res.VPW_Shuffle;
                ui_btnPlayListType.Style = FindResource("ui_stlbtnShuffleNormal") as System.Windows.Style;
                _playType = PLAYTYPE.Shuffle;
            }
            // The buttons are updated because random and sequential order use different rules to
            // enable Prev and Next.
            EnableNextPrevButton();
        }
        #endregion
    }
}
