/*
 * Handles user input for the video player control: mouse-wheel and keyboard shortcuts for volume,
 * seeking, full-screen, playlist and subtitle commands; drag-and-drop of files into the playlist;
 * and the end of add and upload jobs. The handlers share the control's state fields, such as
 * _playState, _isFullScreenMode, _isListClicked and the _addFilesInThread/_isPlayWidgetEvent pair,
 * and hand work to helpers such as OpenFileProcess, AddFiles and UpdateVideoFileList. Each volume
 * change here writes the normal and full-screen sliders together, so both show the same level on
 * the 0 to 10 scale. Dropped paths are filtered and added to the playlist, and a video may then be
 * opened depending on play state and drop target.
 */
using System;
using System.Data;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using CalleVex.UI.Common;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.UI.Controls;

using CalleVex.VideoPlayerLibrary.VideoPlayerMediaKit.DirectShow.Controls;

using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.Common.Interfaces.FileService;

using CalleVex.Services.FileServiceImpl;

using CalleVex.Media;
namespace CalleVex.Widget.VideoPlayer
{

    /// <summary>
    /// VideoPlayer base window
    /// </summary>
    public partial class VideoPlayerMainWindow2 : UserControl
    {
        #region Event
        /// <summary>
        /// Steps volume by one per wheel notch and clamps it to 0..10. At 10, scrolling up keeps it
        /// at 10; at 3, scrolling up sets both sliders to 4. A Delta of exactly 0 changes nothing.
        /// </summary>
        public void VideoPlayerMainWindow_MouseWheel(object obj, MouseWheelEventArgs e)
        {
            if (e.Delta > 0)
            {
                if (ui_sldVolumeSlider.Value + 1 > 10)
                {
                    ui_sldVolumeSlider.Value = 10;
                    ui_sldFullScreenVolumeSlider.Value = 10;
                }
                else
                {
                    ui_sldVolumeSlider.Value += 1;
                    ui_sldFullScreenVolumeSlider.Value += 1;
                }
            }
            else if (e.Delta < 0)
            {
                if (ui_sldVolumeSlider.Value - 1 < 0)
                {
                    ui_sldVolumeSlider.Value = 0;
                    ui_sldFullScreenVolumeSlider.Value = 0;
                }
                else
                {
                    ui_sldVolumeSlider.Value -= 1;
                    ui_sldFullScreenVolumeSlider.Value -= 1;
                }
            }
        }
        /// <summary>
        /// In full-screen the click is marked handled and goes no further. Otherwise a pending
        /// _isListClicked flag is consumed by this one click, so list-specific key handling ends
        /// once the user clicks elsewhere.
        /// </summary>
        public void VideoPlayerMainWindow_MouseDown(object obj, MouseEventArgs e)
        {
            if (_isFullScreenMode)
            {
                e.Handled = true;
                return;
            }

            if (_isListClicked)
            {
                _isListClicked = false;
                return;
            }
        }
        /// <summary>
        /// Swallows keys on the video grid unless the list was clicked, so the grid's own
        /// navigation only runs while the list has the user's attention. In other cases, arrows and
        /// paging are left to the window-level key handler.
        /// </summary>
        private void DtgVideo_KeyDown(object sender, KeyEventArgs e)
        {
            if (_isListClicked)
            {                
                return;
            }

            e.Handled = true;
        }
        #endregion

        #region Event Handler
        /// <summary>
        /// Ignores input while the sub-frame is skewed or being skewed, on auto-repeat, and when
        /// the key state is only Toggled or None. This leaves one action per physical key press.
        /// </summary>
        public void VideoPlayerMainWindow_KeyDown(object obj, KeyEventArgs e)
        {
            if (_videoSubFrame.IsSkewed)
                return;

            if (_isSkewing)
                return;

            if (e.IsRepeat)
                return;

            if (e.KeyStates == KeyStates.Toggled)
                return;

            if (e.KeyStates == KeyStates.None)
                return;

            OBRARENLogger.Log(string.Format("Keypressed :{0}, {1}", e.Key, e.SystemKey));

            // The Ctrl, Alt and list-focus checks below are made per key, so the same key can mean
            // different commands depending on modifiers and on the current mode.
            switch (e.Key)
            {
                case Key.Enter:
                    // Ctrl+Enter in full-screen first resets the screen ratio to normal. Enter
                    // then toggles full-screen in both cases.
                    if (Keyboard.IsKeyDown(Key.LeftCtrl) == true && _isFullScreenMode)
                        MenuItem_ScreenRatio_Normal_Click(this, null);
                    BtnFullScreen_Click(this, null);
                    break;

                case Key.Delete:
                    // Delete only removes playlist items when _nCurrentKeyDownFocus is 0. A value
                    // of 1 is accepted and does nothing, and any other value also does nothing.
                    switch (_nCurrentKeyDownFocus)
                    {
                        case 0:
                            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate()
                            {
                                DeleteVideoList();
                            }));
                            break;

                        case 1:
                            break;
                    }
                    break;
                case Key.O:
                    if (Keyboard.IsKeyDown(Key.LeftCtrl) == true)
                    {
                        this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate()
                        {
                            BtnAddVideoFile_Click(obj, e);
                        }));
                    }
                    break;

                case Key.I:
                    if (Keyboard.IsKeyDown(Key.LeftCtrl) == true)
                    {
                        this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate()
                        {
                            BtnAddSubtitle_Click(obj, e);
                        }));
                    }
                    break;

                case Key.F:
                    if (Keyboard.IsKeyDown(Key.LeftCtrl) == true)
                    {
                        this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate()
                        {
                            BtnFullScreen_Click(obj, e);
                        }));
                    }
                    break;

                // Escape leaves full-screen if it is active. Otherwise it asks the sub-frame to
                // minimize.
                case Key.Escape:
                    if (_isFullScreenMode)
                    {
                        SetNormalScreenMode();
                    }
                    else
                    {
                        this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate()
                        {
                            _videoSubFrame.Minimize(false);
                        }));
                    }
                    break;

                // While the list is clicked, Up is left unhandled so the grid can move its
                // selection. Otherwise it raises the volume by one with the same 0..10 clamp as
                // the mouse wheel.
                case Key.Up:
                    if (_isListClicked)
                        return;

                    if (ui_sldVolumeSlider.Value + 1 > 10)
                    {
                        ui_sldVolumeSlider.Value = 10;
                        ui_sldFullScreenVolumeSlider.Value = 10;
                    }
                    else
                    {
                        ui_sldVolumeSlider.Value += 1;
                        ui_sldFullScreenVolumeSlider.Value += 1;
                    }

                    // Marking the key handled stops Up from also reaching other controls.
                    e.Handled = true;
                    break;

                // Mirrors Up. For example, volume 0 stays at 0, and volume 5 becomes 4 on both
                // sliders.
                case Key.Down:
                    if (_isListClicked)
                        return;

                    if (ui_sldVolumeSlider.Value - 1 < 0)
                    {
                        ui_sldVolumeSlider.Value = 0;
                        ui_sldFullScreenVolumeSlider.Value = 0;
                    }
                    else
                    {
                        ui_sldVolumeSlider.Value -= 1;
                        ui_sldFullScreenVolumeSlider.Value -= 1;
                    }

                    e.Handled = true;
                    break;

                // Ctrl+Space reopens the current file through OpenFileProcess and records the
                // state as Pause. Plain Space toggles play/pause. Both do nothing while stopped.
                case Key.Space:
                    if (Keyboard.IsKeyDown(Key.LeftCtrl) == true)
                    {
                        if (_playState != PlayingState.Stop)
                        {
                            OpenFileProcess();
                            _playState = PlayingState.Pause;
                        }
                    }
                    else
                    {
                        if (_playState != PlayingState.Stop)
                            BtnTogglePlayPause_Click(this, null);
                    }
                    break;

                // Alt+PageUp enlarges the subtitle font. Without Alt, PageUp goes to the previous
                // item.
                case Key.PageUp:
                    if (Keyboard.IsKeyDown(Key.LeftAlt) == true)
                    {
                        MenuItem_Subtitle_FontLarger_Click(this, null);
                    }
                    else
                    {
                        // The previous item is allowed when the previous button is enabled, or in
                        // full-screen when the rewind button is enabled. For example, with
                        // previous disabled in normal mode, the key is ignored.
                        if (!ui_btnPrevPlay.IsEnabled)
                            if (!_isFullScreenMode || !ui_btnRew.IsEnabled)
                                break;

                        // Clearing the grid selection and refreshing the items happens before the
                        // move to the previous item.
                        ui_dtgVideo.SelectedItem = null;
                        ui_dtgVideo.Items.Refresh();
                        BtnPrevPlay_Click(this, null);
                    }
                    break;

                case Key.PageDown:
                    if (Keyboard.IsKeyDown(Key.LeftAlt) == true)
                    {
                        MenuItem_Subtitle_FontSmaller_Click(this, null);
                    }
                    else
                    {
                        // Same rule as PageUp, using the next and fast-forward buttons.
                        if (!ui_btnNextPlay.IsEnabled)
                            if (!_isFullScreenMode || !ui_btnFf.IsEnabled)
                                break;

                        ui_dtgVideo.SelectedItem = null;
                        ui_dtgVideo.Items.Refresh();
                        BtnNextPlay_Click(this, null);
                    }
                    break;

                // M flips the mute toggle on both the normal and full-screen volume buttons, then
                // runs the normal button's click handler so the player follows the new state.
                case Key.M:
                    if (ui_btnVolumControlImage.IsChecked == true)
                    {
                        ui_btnVolumControlImage.IsChecked = false;
                        ui_btnFullScreenVolumControlImage.IsChecked = false;
                    }
                    else
                    {
                        ui_btnVolumControlImage.IsChecked = true;
                        ui_btnFullScreenVolumControlImage.IsChecked = true;
                    }
                    BtnVolumControlImage_Click(this, null);
                    break;

                // When Alt is held, WPF reports Key.System and puts the real key in SystemKey.
                // Alt+PageUp and Alt+PageDown therefore arrive here and change the subtitle font
                // size.
                case Key.System:
                    if (e.SystemKey == Key.PageUp)
                        MenuItem_Subtitle_FontLarger_Click(this, null);
                    else if (e.SystemKey == Key.PageDown)
                        MenuItem_Subtitle_FontSmaller_Click(this, null);
                    break;

                case Key.B:
                    if (Keyboard.IsKeyDown(Key.LeftCtrl) == false)
                        break;

                    MenuItem_Subtitle_BoldFont_Click(this, null);
                    break;

                // The minus key is caught here and has no action.
                case Key.OemMinus:
                    break;

                // ']' and ',' (Oem6, OemComma) shift subtitle sync faster, '[' and '.' (Oem4,
                // OemPeriod) shift it slower, and '/' resets it.
                case Key.Oem6:
                case Key.OemComma:
                    MenuItem_Subtitle_SyncFaster_Click(this, null);
                    break;

                case Key.Oem4:
                case Key.OemPeriod:
                    MenuItem_Subtitle_SyncSlower_Click(this, null);
                    break;

                case Key.Divide:
                case Key.Oem2: // US Keyboard type '/' key
                    MenuItem_Subtitle_SyncDefault_Click(this, null);
                    break;

                // Left seeks back 10 seconds. It does nothing while stopped or while the list is
                // clicked, so the grid can use the key.
                case Key.Left:
                    if (_playState == PlayingState.Stop || _isListClicked)
                        break;

                    // Returns without seeking when the media reports that it cannot seek.
                    if (!ui_metVideoView.IsMediaSeek)
                        return;

                    // A paused video is played briefly and given 100 ms before the seek, then
                    // paused again at the end of this case.
                    if (_playState == PlayingState.Pause)
                    {
                        ui_metVideoView.Play();
                        Thread.Sleep(100);
                    }

                    // The time-slider timer is stopped during the seek, so it cannot write an old
                    // position into the sliders before they are updated.
                    _timeSliderTimerClock.Stop();
                    // MediaPosition is in 100 ns ticks, so 100000000 ticks is 10 seconds. For
                    // example, 250000000 (25 s) becomes 150000000 (15 s), and a position of 4 s is
                    // clamped to 0.
                    if (ui_metVideoView.MediaPosition - 100000000 < 0)
                        ui_metVideoView.MediaPosition = 0;
                    else
                        ui_metVideoView.MediaPosition = ui_metVideoView.MediaPosition - 100000000;

                    // Converts the new tick position to seconds for both time sliders, then syncs
                    // captions and the time label before restarting the timer.
                    TimeSpan timeSpan = new TimeSpan(ui_metVideoView.MediaPosition);
                    ui_sldFullScreenTimeSlider.Value = timeSpan.TotalSeconds;
                    ui_sldTimeSlider.Value = timeSpan.TotalSeconds;
                    _caption.SetPosition(Convert.ToInt64(ui_metVideoView.MediaPosition));
                    UpdateTimeStatus(false);
                    _timeSliderTimerClock.Start();

                    if (_playState == PlayingState.Pause)
                        ui_metVideoView.Pause();
                    break;

                // Right seeks forward 10 seconds, under the same guards and pause handling as
                // Left.
                case Key.Right:
                    if (_playState == PlayingState.Stop || _isListClicked)
                        break;

                    if (!ui_metVideoView.IsMediaSeek)
                        return;

                    if (_playState == PlayingState.Pause)
                    {
                        ui_metVideoView.Play();
                        Thread.Sleep(100);
                    }

                    _timeSliderTimerClock.Stop();
                    // Clamps to the end. For example, with a 60 s duration, a position of 55 s
                    // would become 65 s, so it is set to 60 s instead.
                    if (ui_metVideoView.MediaDuration < ui_metVideoView.MediaPosition + 100000000)
                        ui_metVideoView.MediaPosition = ui_metVideoView.MediaDuration;
                    else
                        ui_metVideoView.MediaPosition = ui_metVideoView.MediaPosition + 100000000;

                    TimeSpan timeSpan1 = new TimeSpan(ui_metVideoView.MediaPosition);
                    ui_sldFullScreenTimeSlider.Value = timeSpan1.TotalSeconds;
                    ui_sldTimeSlider.Value = timeSpan1.TotalSeconds;
                    _caption.SetPosition(Convert.ToInt64(ui_metVideoView.MediaPosition));
                    UpdateTimeStatus(false);
                    _timeSliderTimerClock.Start();

                    if (_playState == PlayingState.Pause)
                        ui_metVideoView.Pause();
                    break;

                // Backspace restarts the current video from 0, using the same pause handling and
                // timer stop/start as the arrow seeks.
                case Key.Back:
                    if (_playState != PlayingState.Stop)
                    {
                        if (_playState == PlayingState.Pause)
                        {
                            ui_metVideoView.Play();
                            Thread.Sleep(100);
                        }

                        _timeSliderTimerClock.Stop();
                        ui_metVideoView.MediaPosition = 0;
                        ui_sldFullScreenTimeSlider.Value = 0;
                        ui_sldTimeSlider.Value = 0;
                        _caption.SetPosition(Convert.ToInt64(ui_metVideoView.MediaPosition));
                        UpdateTimeStatus(false);
                        _timeSliderTimerClock.Start();

                        if (_playState == PlayingState.Pause)
                            ui_metVideoView.Pause();
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion
       
        #region Event Handler
        /// <summary>
        /// Cycles the repeat mode All → Repeat → One → All. Any value other than All or Repeat goes
        /// to All. Each step sets matching content, tooltip and style on the button.
        /// </summary>
        void BtnPlayRepeatType_Click(object sender, RoutedEventArgs e)
		{
            if (this._repeatMode == REPEATMODE.All)
			{
                ui_btnPlayRepeatType.Content = "Repeat";
				ui_btnPlayRepeatType.ToolTip = Res.VPW_Repeat;
				ui_btnPlayRepeatType.Style = FindResource("ui_stlbtnRepeatNone") as Style;
				this._repeatMode = REPEATMODE.Repeat;
			}
            else if (this._repeatMode == REPEATMODE.Repeat)
			{
                ui_btnPlayRepeatType.Content = "One";
				ui_btnPlayRepeatType.ToolTip = Res.VPW_One;
				ui_btnPlayRepeatType.Style = FindResource("ui_stlbtnRepeatOne") as Style;
				this._repeatMode = REPEATMODE.One;
			}
			else
			{
                ui_btnPlayRepeatType.Content = "All";
				ui_btnPlayRepeatType.ToolTip = Res.VPW_All;
                ui_btnPlayRepeatType.Style = FindResource("ui_stlbtnRepeatAll") as Style;
				this._repeatMode = REPEATMODE.All;
			}
				
			// Next/previous button states are refreshed after each change of repeat mode.
			EnableNextPrevButton();
		}
        /// <summary>
        /// Handles drops from Explorer files, the player's own list, the video manager and device
        /// lists, and rejects items from the image viewer and music player. The drop target, either
        /// the media element or the border named ui_brdMediaArea, decides whether a dropped file
        /// should start playing.
        /// </summary>
        private void DtgVideo_Drop(object obj, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] fileName = null;

                // Clears any earlier added-file list before a new add. OnClosedAddDialog only acts
                // when this list is non-empty.
                _addFilesInThread = null;
                GC.Collect();

                object temp = e.Data.GetData(DataFormats.FileDrop, true);

                fileName = temp as string[];

                // Keeps only the supported files. If none are left, an error is shown and nothing
                // is added.
                string[] filteredFile = CheckFileList(fileName);

                if (filteredFile.Length <= 0)
                {
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error, Res.IVW_Message_NotSupportFormat, Res.CMN_Error);
                    return;
                }
                
                MediaUriElement wmv = obj as MediaUriElement;

                // Dropping files onto the media element closes the media that is open now.
                if (wmv != null)
                {
                    mediaClose();
                }
                MediaUriElement wmv1 = obj as MediaUriElement;
                Border border1 = null;
                if (wmv1 == null)
                {
                    if (obj is Border && (obj as Border).Name == "ui_brdMediaArea")
                        border1 = obj as Border;
                }
                // A drop onto the media area sets _isPlayWidgetEvent, which makes
                // OnClosedAddDialog open the first added video even while something else is
                // playing.
                if (wmv1 != null || border1 != null)
                    _isPlayWidgetEvent = true;

                AddFiles(filteredFile);
            }
            else if (e.Data.GetDataPresent("VideoPlayer"))
            {
                _addFilesInThread = null;
                GC.Collect();

                MediaUriElement wmv = obj as MediaUriElement;
                Border border = null;
                if (wmv == null)
                {
                    if (obj is Border && (obj as Border).Name == "ui_brdMediaArea")
                        border = obj as Border;
                }

                // Drags from this player's own list only act when dropped on the media area. The
                // path comes from each row's FilePath column, and only the first path is opened,
                // and only if it is a video.
                if (wmv != null || border != null)
                {
                    DraggedData draggedData = e.Data.GetData("VideoPlayer", true) as DraggedData;
                    System.Collections.IList dataSource = draggedData.Data as System.Collections.IList;
                    string[] filefullpath = new string[dataSource.Count];

                    for (int i = 0; i < dataSource.Count; i++)
                    {
                        DataRowView dataRowView = dataSource[i] as DataRowView;
                        filefullpath[i] = dataRowView["FilePath"].ToString();
                    }

                    EMediaType eMediaType = FileFormat.Instance.RetrieveFileMediaType(filefullpath[0]);

                    if (FileFormat.Instance.IsSubMediaType(eMediaType, EMediaType.VIDEO))
                    {
                        _videoFileName = filefullpath[0];
                        if (this._playType == PLAYTYPE.Random)
                            MakeRandomList();

                        OpenFileProcess();
                    }
                }
            }
            else if (e.Data.GetDataPresent("VideoManager"))
            {
                _addFilesInThread = null;
                GC.Collect();

                DraggedData draggedData = e.Data.GetData("VideoManager", true) as DraggedData;
                System.Collections.IList dataSource = draggedData.Data as System.Collections.IList;
                string[] filefullpath = new string[dataSource.Count];

                // Video manager rows carry the full path in column 1.
                for (int i = 0; i < dataSource.Count; i++)
                {
                    DataRow dataRow = dataSource[i] as DataRow;
                    filefullpath[i] = dataRow[1].ToString();
                }

                if (filefullpath != null && filefullpath.Length > 0)
                {
                    DataTable dataTable = GetCurrentDataTable();

                    foreach (string path in filefullpath)
                    {
                        EMediaType eMediaType = FileFormat.Instance.RetrieveFileMediaType(path);

                        // Adds each video that is not already in the playlist. Other types and
                        // duplicates are skipped without a message.
                        if (FileFormat.Instance.IsSubMediaType(eMediaType, EMediaType.VIDEO) && !CheckSameItem(path))
                        {
                            //The extraction of the file name.
                            string fileName = path.Substring(path.LastIndexOf('\\') + 1, path.LastIndexOf('.') - path.LastIndexOf('\\') - 1);

                            //The extraction of the full time. Returned second type
                            double timeInSecondsReturn = GetVideoTime(path);

                            //Second is converted to the "hh: mm: ss" form.
                            TimeSpan timeSpanTime = new TimeSpan(Convert.ToInt64(timeInSecondsReturn * 10000000));
                            // Seconds are turned into ticks (×10,000,000) and shown as hh:mm:ss.
                            // For example, 3725.4 s shows as 01:02:05.
                            string timeInHoursFormat = string.Format("{0:00}", timeSpanTime.Hours) + ":" + 
                                                       string.Format("{0:00}", timeSpanTime.Minutes) + ":" + 
                                                       string.Format("{0:00}", timeSpanTime.Seconds);

                            //Add.
                            dataTable.Rows.Add(new object[] { true, fileName, timeInHoursFormat, path, 0 });
                        }
                    }

                    UpdateVideoFileList(false);

                    // While playing, if no file is being opened and the frame is neither maximized
                    // nor full-screen, the start guide is hidden and the playlist view is shown.
                    if (_playState == PlayingState.Play && !_isOpen && _videoSubFrame.IsMaximized != true && _isFullScreenMode != true)
                    {
                        ui_grdStartGuide.Visibility = Visibility.Hidden;
                        BtnPlayListView_Checked(this, null);
                    }

                    // When stopped, the first video among the dropped paths is opened, and the
                    // method returns so only that one starts.
                    if (_playState == PlayingState.Stop)
                    {
                        foreach (string path in filefullpath)
                        {
                            EMediaType eMediaType = FileFormat.Instance.RetrieveFileMediaType(path);

                            if (FileFormat.Instance.IsSubMediaType(eMediaType, EMediaType.VIDEO))
                            {
                                _videoFileName = path;
                                if (this._playType == PLAYTYPE.Random)
                                    MakeRandomList();

                                OpenFileProcess();
                                return;
                            }
                        }
                    }
                }
            }
            else if (e.Data.GetDataPresent("ListFormat"))
            {
                _addFilesInThread = null;
                GC.Collect();

                DraggedData draggedData = e.Data.GetData("ListFormat", true) as DraggedData;

                if (draggedData != null && draggedData.Data is System.Collections.IList)
				{
					System.Collections.IList list = draggedData.Data as System.Collections.IList;

					if (list != null)
					{
						int i = 0;
						DeviceFile_ deviceFile_ = null;
						// After this loop, deviceFile_ holds the last item cast to DeviceFile_. It
						// is null if the last item is not a DeviceFile_, and also null if the list
						// is empty.
						foreach (IFileSystemObject_ fileSystemObjectDevice in list)
						{
							deviceFile_ = fileSystemObjectDevice as DeviceFile_;

							i++;
						}

						MediaUriElement wmv = obj as MediaUriElement;
						Border border = null;
						if (wmv == null)
						{
							if (obj is Border && (obj as Border).Name == "ui_brdMediaArea")
								border = obj as Border;
						}
						if (wmv != null || border != null)
							_isPlayWidgetEvent = true;

                        string[] filteredFile = CheckFileList(list, deviceFile_);
                        // A null result from CheckFileList ends the drop without a message. An
                        // empty result shows the unsupported-format error.
                        if (filteredFile == null)
                            return;

                        if (filteredFile.Length <= 0)
                        {
                            WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error, Res.IVW_Message_NotSupportFormat, Res.CMN_Error);
                            return;
                        }

						AddFiles(filteredFile);
					}
				}				
            }
            else if (e.Data.GetDataPresent("ImageViewer") || e.Data.GetDataPresent("MusicPlayer"))
            {                
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error, Res.IVW_Message_NotSupportFormat, Res.CMN_Error);
            }
        }
        /// <summary>
        /// Posted with BeginInvoke, so the playlist refresh runs later on the UI thread rather than
        /// inside the dialog's close call.
        /// </summary>
        private void OnClosedAddDialog(object sender, EventArgs args)
        {
            this.Dispatcher.BeginInvoke(new Action(delegate()
            {
                ui_dtgVideo.Items.Refresh();
                if (_addFilesInThread != null && _addFilesInThread.Length > 0)
                {
                    UpdateVideoFileList(false);
                    // Opens the first video among the added files if playback is stopped or the
                    // drop targeted the media area. The media-area flag is cleared here, so it
                    // affects only one add.
                    if (_playState == PlayingState.Stop || _isPlayWidgetEvent)
                    {
                        _isPlayWidgetEvent = false;
                        foreach (string path in _addFilesInThread)
                        {
                            EMediaType eMediaType = FileFormat.Instance.RetrieveFileMediaType(path);

                            if (FileFormat.Instance.IsSubMediaType(eMediaType, EMediaType.VIDEO))
                            {
                                _videoFileName = path;
                                if (this._playType == PLAYTYPE.Random)
                                    MakeRandomList();

                                OpenFileProcess();
                                EnableNextPrevButton();
                                return;
                            }
                        }
                    }
                }
                
            }));
        }
        /// <summary>
        /// Pending upload entries are dropped when the transfer frame closes.
        /// </summary>
        private void FileXferFrame_Closed(object sender, SubFrameCloseEventArgs e)
        {
            if (_uploadItems.Count > 0)
                _uploadItems.Clear();
        }
        /// <summary>
        /// On success, or when a file of the same name already exists, the upload entry whose job
        /// raised this event is removed. On failure, a warning is shown and the entries are left as
        /// they are.
        /// </summary>
        private void FileCopy_JobEnd(object sender, JobEndEventArgs e)
        {
            if (e.JobInfo.State == JobState.Success)
            {
                if (e.JobInfo.Error == JobError.NoError || e.JobInfo.Error == JobError.SameNameExist)
                {
                    foreach (UploadItem uploadItem in _uploadItems)
                    {
                        if (uploadItem.FileJob == sender as IFileJob_)
                        {
                            string[] addFileList = new string[1];
                            addFileList[0] = uploadItem.FullPath;

                            // The break right after Remove ends the loop, so enumeration does not
                            // go on over the changed collection.
                            _uploadItems.Remove(uploadItem);
                            break;
                        }
                    }
                }
            }
            else if (e.JobInfo.State == JobState.Fail)
            {
                string messageString = Res.DBR_ERR_UPLOAD;
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Warning, messageString, Res.CMN_Warning);
            }
        }
        #endregion
    }
}
