/*
 * Runs the video player widget's responses to its hosting sub-frame and to the user's drag and
 * click events. It handles maximize, minimize, skew and selection events, shows and hides the
 * playlist, toggles captions and mute, checks or unchecks every playlist row, tears the player
 * down on unload, and reorders playlist rows by drag and drop. The handlers share layout state
 * (_isOpen, _isPrevMaximizeOpen, _prevMediaAreaSize, _OpenPrevListSize) and pause state
 * (_isSkewPause, _playState). When the frame events pause playback, they set _isSkewPause, so that
 * only a pause they caused is later resumed. VideoPlayerLoadEvent subscribes the sub-frame and
 * media handlers that the other methods rely on, and the Unloaded handler unsubscribes and clears
 * them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using CalleVex.Common;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Resources;
using CalleVex.UI;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using CalleVex.VideoPlayerLibrary.VideoPlayerMediaKit.DirectShow.Controls;
using Xceed.Wpf.DataGrid;

namespace CalleVex.Widget.VideoPlayer
{
    public partial class VideoPlayerMainWindow2 : UserControl
    {
		/// <summary>
		/// Adds the job to the upload-complete list only when its state is COMPLETED and its error
		/// is NONE or WARNING. The sender is cast with as, so a sender that is not an IFileJob_ is
		/// passed on as null.
		/// </summary>
		private void FileTransfer_JobEnd(object sender, JobEndEventArgs e)
		{
			if (e.JobInfo.State == Common.Interfaces.FileService.JobState.COMPLETED && (
				e.JobInfo.Error == JobError.NONE || e.JobInfo.Error == JobError.WARNING
				))
				AddUploadCompleteItem(sender as IFileJob_);
		}
		/// <summary>
		/// Any option other than "Maximize" or "Rollback" is ignored. "Maximize" saves the playlist
		/// state and the media height, and "Rollback" rebuilds the layout from those saved values.
		/// </summary>
		private void VideoSubFrame_SubFrameMaximize(object sender, SubFrameEventArgs e)
        {
            if (e.EventOption == "Rollback")
            {
                // Restores the open flag first, so the button state and tooltip set below agree
                // with it.
                _isOpen = _isPrevMaximizeOpen;
                if (_isPrevMaximizeOpen)
                {
                    // With the playlist open, the media row is pinned to its saved pixel height
                    // and the playlist row takes the rest of the space as a star row.
                    ui_rdfMediaArea.Height = new GridLength(_prevMediaAreaSize, GridUnitType.Pixel);
                    ui_RowDefinition.Height = new GridLength(150, GridUnitType.Star);
                    ui_btnPlayListView.IsChecked = true;
                    ui_btnPlayListView.ToolTip = Res.MPW_Tooltip_PlaylistClose;
                }
                else
                {
                    // With the playlist closed, the saved height is only a star weight, and the
                    // zero-height playlist row lets the media area fill the frame.
                    ui_rdfMediaArea.Height = new GridLength(_prevMediaAreaSize, GridUnitType.Star);
                    ui_RowDefinition.Height = new GridLength(0, GridUnitType.Pixel);
                    ui_btnPlayListView.IsChecked = false;
                    ui_btnPlayListView.ToolTip = Res.MPW_Tooltip_PlaylistOpen;
                }
            }
            else if (e.EventOption == "Maximize")
            {
                // Saved before any change so that Rollback can restore it. If the playlist was
                // closed, only these values are saved and the layout is left as it is.
                _isPrevMaximizeOpen = _isOpen;
                _prevMediaAreaSize = ui_rdfMediaArea.ActualHeight;

                if (_isOpen)
                {
                    ui_RowDefinition.Height = new GridLength(0, GridUnitType.Pixel);
                    // The video gets the whole frame minus the control panel and a fixed 65
                    // pixels. For example, a frame of 800 with a panel of 60 gives a media height
                    // of 675.
                    ui_rdfMediaArea.Height = new GridLength(_videoSubFrame.Height - ui_rdfControlPanelArea.ActualHeight - 65, GridUnitType.Pixel);
                    ui_btnPlayListView.IsChecked = false;
                    _isOpen = false;
                    ui_btnPlayListView.ToolTip = Res.MPW_Tooltip_PlaylistOpen;
                }
            }
        }
        /// <summary>
        /// Chooses the branch from _isOpen rather than from the button's IsChecked, and each branch
        /// sets IsChecked itself to match.
        /// </summary>
        private void BtnPlayListView_Checked(object sender, RoutedEventArgs e)
        {
            // Keeps the toggle button from taking keyboard focus.
            ui_btnPlayListView.Focusable = false;
            if (_isOpen)    // Play List Close 상태
            {
                if (_videoSubFrame.IsMaximized)
                {
                    ui_RowDefinition.Height = new GridLength(0, GridUnitType.Pixel);
                    // When the frame is maximized its height stays fixed, so closing the list
                    // gives the freed space to the video: the frame height minus the control panel
                    // minus 152.
                    ui_rdfMediaArea.Height = new GridLength(_videoSubFrame.Height - ui_rdfControlPanelArea.ActualHeight - 152, GridUnitType.Pixel);
                }
                else
                {
                    // Remembers the list height so that the next open can restore it.
                    _OpenPrevListSize = ui_RowDefinition.ActualHeight;
                    ui_RowDefinition.Height = new GridLength(0, GridUnitType.Pixel);
                    // The row's ActualHeight is read before a layout pass, so it is still the old
                    // list height. For example, a frame of 700 with a list of 200 becomes 500. The
                    // minimum of 389 set below then applies, so a frame of 350 would be raised to
                    // 389.
                    _videoSubFrame.Height = _videoSubFrame.ActualHeight - ui_RowDefinition.ActualHeight;
                    _videoSubFrame.MinHeight = 389;
                    if (_videoSubFrame.MinHeight >= _videoSubFrame.Height)
                    { _videoSubFrame.Height = _videoSubFrame.MinHeight; }
                }
                ui_btnPlayListView.IsChecked = false;
                _isOpen = false;
                ui_btnPlayListView.ToolTip = Res.MPW_Tooltip_PlaylistOpen;
            }
            else    // Play List Open 상태
            {
                // In a maximized frame the list gets a fixed 200 pixels and the video gets the
                // frame minus the panel minus 360. The method returns here, so none of the
                // floating-frame resizing below runs.
                if (_videoSubFrame.IsMaximized)
                {
                    ui_RowDefinition.Height = new GridLength(200, GridUnitType.Pixel);
                    ui_rdfMediaArea.Height = new GridLength(_videoSubFrame.Height - ui_rdfControlPanelArea.ActualHeight - 360, GridUnitType.Pixel);
                    ui_dtgVideo.Height = ui_RowDefinition.Height.Value;
                    ui_btnPlayListView.IsChecked = true;
                    _isOpen = true;
                    ui_btnPlayListView.ToolTip = Res.MPW_Tooltip_PlaylistClose;
                    return;
                }

                double HeightListVal = 0;

                // Pins the media row to its current pixel height, so that adding the list row
                // enlarges the frame instead of shrinking the video.
                ui_rdfMediaArea.Height = new GridLength(ui_rdfMediaArea.ActualHeight, GridUnitType.Pixel);
                // A saved size under 100, which includes the first open when nothing has been
                // saved, falls back to 265 while the start guide is visible and to 100 otherwise.
                if (_OpenPrevListSize < 100)
                {
                    if (ui_grdStartGuide.Visibility == Visibility.Visible)
                        _OpenPrevListSize = 265;
                    else
                        _OpenPrevListSize = 100;
                }

                HeightListVal = _OpenPrevListSize;

                // The same number serves as the row's star weight and as the grid's pixel height.
                ui_RowDefinition.Height = new GridLength(HeightListVal, GridUnitType.Star);
                ui_dtgVideo.Height = HeightListVal;

                // The main window's rendered height caps how tall the frame may grow.
                Size _mainSize = Application.Current.MainWindow.RenderSize;

                // If growing by the list height would exceed the main window height minus 100, the
                // frame is capped and the media row shrinks, but never below 115. Example: main
                // window 900 gives a cap of 800. With a panel of 60 and a list of 265,
                // 800-60-265-115-39 = 321, so the media height is 321. With a list of 500 the
                // result is -14, which is below 115, so the media height is 115.
                if ((_videoSubFrame.ActualHeight + HeightListVal) >(_mainSize.Height - 100))
                {
                    _videoSubFrame.Height = _mainSize.Height - 100;
                    int minVideoContHeight = 115;
                    if(_videoSubFrame.Height - ui_rdfControlPanelArea.ActualHeight - HeightListVal - minVideoContHeight - 39 < minVideoContHeight)
                    {
                        ui_rdfMediaArea.Height = new GridLength(minVideoContHeight, GridUnitType.Pixel);
                    }
                    else
                    {
                        ui_rdfMediaArea.Height = new GridLength(_videoSubFrame.Height - ui_rdfControlPanelArea.ActualHeight - HeightListVal - minVideoContHeight - 39, GridUnitType.Pixel);
                    }
                    
                }
                else
                {
                    // Otherwise the frame simply grows by the list height.
                    _videoSubFrame.Height = _videoSubFrame.Height + HeightListVal;
                }

                if (_videoSubFrame.IsMaximized)
                {
                    _videoSubFrame.Height = (_videoSubFrame.ActualHeight) + 150;
                }

                // Removes any height ceiling so the frame can hold the added list.
                _videoSubFrame.MaxHeight = Double.MaxValue;
                ui_btnPlayListView.IsChecked = true;
                // The frame may not shrink below the media row plus the control panel row, which
                // keeps the video area visible when the user resizes it.
                _videoSubFrame.MinHeight = (ui_rdfMediaArea.Height.Value) + (ui_rdfControlPanelArea.Height.Value);

                // If the list does not fit in the space above the minimum height, the grid shrinks
                // to that space, or to zero when there is none.
                if (HeightListVal > (_videoSubFrame.Height - _videoSubFrame.MinHeight))
                {
                    if (_videoSubFrame.Height <= _videoSubFrame.MinHeight)
                    {
                        ui_dtgVideo.Height = 0;
                    }
                    else
                    {
                        ui_dtgVideo.Height = _videoSubFrame.Height - _videoSubFrame.MinHeight;
                    }
                }
                _isOpen = true;
                ui_btnPlayListView.ToolTip = Res.MPW_Tooltip_PlaylistClose;
                // Called last, once the sizes and _isOpen hold their final values.
                CheckNMoveVideoWidgetPosition();
            }
        }
        //Caption
        private void BtnCaption_Click(object sender, RoutedEventArgs e)
        {
            // The button style, tooltip, both subtitle text layers and the menu item's check are
            // switched together, so the button and the context menu never disagree.
            if (_isCaptionOn == true)
            {
                ui_btnCaption.Style = FindResource("ui_stlbtnScript") as Style;
                _isCaptionOn = false;
                ui_btnCaption.ToolTip = Res.VPW_Caption_On;
                ui_txtSmiView.Visibility = Visibility.Collapsed;
                ui_txtShadeSmiView.Visibility = Visibility.Collapsed;
                menuItem_Subtitle_ViewSubTitle.IsChecked = false;
            }
            else
            {
                ui_btnCaption.Style = FindResource("ui_stlbtnNoScript") as Style;
                _isCaptionOn = true;
                ui_btnCaption.ToolTip = Res.VPW_Caption_Off;
                ui_txtSmiView.Visibility = Visibility.Visible;
                ui_txtShadeSmiView.Visibility = Visibility.Visible;
                menuItem_Subtitle_ViewSubTitle.IsChecked = true;
            }
        }
        /// <summary>
        /// "Skewed" while playing pauses through the play/pause handler and marks the pause as
        /// frame-caused. Any other option clears _isSkewing and resumes only if such a pause is
        /// recorded, so a video the user paused stays paused.
        /// </summary>
        private void VideoSubFrame_SubFrameSkew(object sender, SubFrameEventArgs e)
        {
            if (e.EventOption == "Skewed" && _playState == PlayingState.Play)
            {
                _isSkewPause = true;
                BtnTogglePlayPause_Click(this, null);
            }
            else
            {
                _isSkewing = false;
                if (_isSkewPause == true)
                {
                    BtnTogglePlayPause_Click(this, null);
                    _isSkewPause = false;
                }
            }
        }
        /// <summary>
        /// Acts only while _isVideoSubFrameOpened is false. Deselecting the frame pauses a playing
        /// video, and reselecting it resumes a frame-caused pause.
        /// </summary>
        private void VideoPlayerMainWindow2_IsSelectedRoute(object sender, RoutedEventArgs e)
        {
            if (_isVideoSubFrameOpened == false)
            {
                if (!_videoSubFrame.IsSelected)
                {
                    if (_playState == PlayingState.Play)
                    {
                        _isSkewPause = true;
                        BtnTogglePlayPause_Click(this, null);
                    }
                }
                else if (_isSkewPause == true && _videoSubFrame.IsSelected)
                {
                    // When the pointer is over the play/pause button, the resume is skipped, but
                    // the flag is still cleared.
                    if (ui_btnTogglePlayPause.IsMouseOver == false)
                    {
                        BtnTogglePlayPause_Click(this, null);
                    }
                    _isSkewPause = false;
                }
            }
        }
        /// <summary>
        /// Uses the same pause-and-resume pattern as the skew handler, keyed on the "Minimize"
        /// option.
        /// </summary>
        private void VideoSubFrame_SubFrameMinimize(object sender, SubFrameEventArgs e)
        {
            if (e.EventOption == "Minimize" && _playState == PlayingState.Play)
            {
                _isSkewPause = true;
                BtnTogglePlayPause_Click(this, null);
            }
            else
            {
                if (_isSkewPause == true)
                {
                    BtnTogglePlayPause_Click(this, null);
                    _isSkewPause = false;
                }
            }
        }
        private void VideoPlayerMainWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            bool fullScreenPowerSave = false;
            // Sets the Win32 screen-saver-active parameter to 1, which turns the screen saver back
            // on as the player goes away.
            SystemParametersInfo(SPI_SETSCREENSAVEACTIVE, 1, ref fullScreenPowerSave, 0);
            // The playback and UI reset runs only when media was loaded or playing; an idle player
            // skips straight to the common cleanup below.
            if (_playState != PlayingState.Idle)
            {
                ui_tbkFileNameStatusBar.Text = string.Empty;
                ui_tbkFileName.Text = string.Empty;
                ui_grdStartGuide.Visibility = Visibility.Visible;

                ui_tbkVideoCurrentTimeStatus.Text = "00:00";
                ui_tbkVideoRemainedTimeStatus.Text = "00:00";
                ui_lblCurrentTimeStatus.Content = "00:00";
                ui_lblRemainedTimeStatus.Content = "00:00";

                ui_sldTimeSlider.Value = 0;
                ui_sldFullScreenTimeSlider.Value = 0;

                if (_timeSliderTimerClock != null) _timeSliderTimerClock.Stop();

                ui_sldTimeSlider.IsEnabled = false;
                ui_sldFullScreenTimeSlider.IsEnabled = false;               

                _videoSubtitleFileName = string.Empty;

                ui_metVideoView.Stop();
                ui_metVideoView.Close();

                ui_tbkFileNameStatusBar.HorizontalAlignment = HorizontalAlignment.Center;
                _titleStoryBoard.Stop(this);

                // Detaches the window message hook before dropping the source, so WndProc is not
                // called after unload.
                if (_hWndSource != null)
                {
                    _hWndSource.RemoveHook(WndProc);
                    _hWndSource = null;
				}
				WindowPtr = IntPtr.Zero;
				// Blocks the UI thread for 200 ms before the caption is closed.
				System.Threading.Thread.Sleep(200);
                
                if (_caption != null) { _caption.CaptionClose(); _caption = null; }
                _playState = PlayingState.Idle;

                // Clears the grid's current item so that no row stays marked as the one playing.
                Xceed.Wpf.DataGrid.DataGridControl dataGridControl = GetCurrentDataGridControl();
                dataGridControl.CurrentItem = null;
            }
            ui_btnTogglePlayPause.IsChecked = false;
            ui_btnPlayPause.Content = ">>";

            // The upload list is emptied and then released. Because _uploadItems is null
            // afterwards, it is not reused.
            _uploadItems.Clear();
            _uploadItems = null;

            ui_metVideoView.SetValue(DragDropManager.DragSourceProperty, null);
            _videoViewSourceAdviser = null;

            ui_dtgVideo.ItemsSource = null;
            DeviceMenuList.Clear();
            UnloadEvent();
            ui_metVideoView.Close();

            // The handler hides the view when the close completes and then removes itself.
            ui_metVideoView.MediaClosed += ui_metVideoView_MediaClosed;
            _videoSubFrame = null;

            // When the renderer failed at least once, the system is told which file failed. The
            // event is posted with BeginInvoke, so it is raised after this handler returns, and
            // _videoFileName is read at that time.
            if (_isRendererFailed && _renderFaileCount > 0)
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    var fwea = new FileWidgetEventArgs {
                        EventName = WidgetEventName.VideoRendererFailed,
                        Destination = WidgetEventDestination.System,
                        FilePaths = new[] { _videoFileName } };
                    WidgetEventAgent.CallEvent(this, fwea);
                }));
            }
        }
        /// <summary>
        /// A one-shot handler: it unsubscribes itself the first time the media closes.
        /// </summary>
        void ui_metVideoView_MediaClosed(object sender, EventArgs e)
        {
            ui_metVideoView.Visibility = Visibility.Hidden;
            ui_metVideoView.MediaClosed -= ui_metVideoView_MediaClosed;
        }
        /// <summary>
        /// Wires the sub-frame events and the media events. The casts to BigSubFrame assume the
        /// sub-frame is that type.
        /// </summary>
        private void VideoPlayerLoadEvent(object obj, RoutedEventArgs e)
        {
            _videoSubFrame.SubFrameMinimize += new SubFrameEventHandler(VideoSubFrame_SubFrameMinimize);
            _videoSubFrame.SubFrameSkew += new SubFrameEventHandler(VideoSubFrame_SubFrameSkew);
            (_videoSubFrame as BigSubFrame).LaunchSkewRoute += new RoutedEventHandler(VideoPlayerMainWindow2_LaunchSkewRoute);
            (_videoSubFrame as BigSubFrame).IsSelectedRoute += VideoPlayerMainWindow2_IsSelectedRoute;

            BitmapImage myImage = new BitmapImage();
            myImage.BeginInit();
            // A pack URI to an image resource compiled into this widget's own assembly, found by
            // the assembly name.
            myImage.UriSource = new Uri("pack://application:,,,/" + GetType().Assembly.GetName().Name + ";component//Images/widget_top_icon_videoplayer.png", UriKind.RelativeOrAbsolute);
            myImage.EndInit();
            _videoSubFrame.Icon = myImage;

            _videoSubFrame.SubFrameMaximize += new SubFrameEventHandler(VideoSubFrame_SubFrameMaximize);

            _videoSubFrame.PopupCaptionContextMenu += new RoutedEventHandler(OnPopupCaptionContextMenu);

            ui_brdMediaArea.PreviewMouseRightButtonUp += new MouseButtonEventHandler(MediaArea_PreviewMouseRightButtonUp);
            ui_metVideoView.PreviewMouseRightButtonUp += new MouseButtonEventHandler(MediaArea_PreviewMouseRightButtonUp);

            // The media area also accepts "VideoViewArea" data, while the list and the start guide
            // accept only list, player and manager formats. All three accept only video media.
            ui_brdMediaArea.SetValue(DragDropManager.DropTargetProperty, new XceedGridDropTargetAdvisor() { SupportedFormats = "ListFormat,VideoPlayer,VideoManager,VideoViewArea", MediaFormats = "Video" });
            ui_dtgVideo.SetValue(DragDropManager.DropTargetProperty, new XceedGridDropTargetAdvisor() { SupportedFormats = "ListFormat,VideoPlayer,VideoManager", MediaFormats = "Video" });
            ui_grdStartGuide.SetValue(DragDropManager.DropTargetProperty, new XceedGridDropTargetAdvisor() { SupportedFormats = "ListFormat,VideoPlayer,VideoManager", MediaFormats = "Video" });

            // Keeps the drag source advisor, so that the Unloaded handler can clear the property
            // from the video view.
            _videoViewSourceAdviser = (DragSourceAdvisor)ui_metVideoView.GetValue(DragDropManager.DragSourceProperty);

            // Captures the subtitle text's starting look as the default setting. The color is
            // copied only when the foreground is a solid brush.
            _defaultSetting = new SubTitleSetting();
            var brush = ui_txtSmiView.Foreground as SolidColorBrush;
            if (brush != null)
                _defaultSetting.fontColor = brush.Color;
            _defaultSetting.fontFamily = ui_txtSmiView.FontFamily;
            _defaultSetting.fontSize = ui_txtSmiView.FontSize;
            _defaultSetting.fontBold = ui_txtSmiView.FontWeight;

            // Play/pause is enabled only when the playlist already has items.
            if (ui_dtgVideo.Items.Count > 0)
                ui_btnTogglePlayPause.IsEnabled = true;
            else
                ui_btnTogglePlayPause.IsEnabled = false;

            // The player grid height is truncated to an int.
            _ControllerHeight = (int)ui_grdPlayer.ActualHeight;

            ui_dtgVideo.PreviewKeyDown += new KeyEventHandler(DtgVideo_KeyDown);
            // Starts the list at 1 pixel high; the playlist toggle later sets its real height.
            ui_dtgVideo.Height = 1;
            ui_metVideoView.MediaExceptionInvoked += MetVideoView_MediaExceptionInvoked;
            ui_metVideoView.MediaRendererFailInvoked += MetVideoView_MediaRendererFailInvoked;
        }
        private void OnPopupCaptionContextMenu(object sender, RoutedEventArgs e)
        {
            // Marks the event handled, so the caption context-menu request goes no further up the
            // tree.
            e.Handled = true;
        }
        /// <summary>
        /// Does nothing while paused. Otherwise it reads the IsChecked of the button for the
        /// current mode and copies that state to the other mode's button, so the windowed and
        /// full-screen controls stay in sync.
        /// </summary>
        private void BtnVolumControlImage_Click(object sender, RoutedEventArgs e)
        {
            if (_playState != PlayingState.Pause)
            {
                if (_isFullScreenMode)
                {
                    if (ui_btnFullScreenVolumControlImage.IsChecked == false)
                    {
                        // Unmuting restores the volume that was saved when muting.
                        ui_metVideoView.Volume = _prevVolume;
                        ui_btnVolumControlImage.IsChecked = false;
                        ui_btnFullScreenVolumControlImage.ToolTip = Res.CTM_TIP_Mute_On;
                    }
                    else
                    {
                        // Saves the current volume before setting it to 0, so that unmuting can
                        // restore it.
                        _prevVolume = ui_metVideoView.Volume;
                        ui_metVideoView.Volume = 0;
                        ui_btnVolumControlImage.IsChecked = true;
                        ui_btnFullScreenVolumControlImage.ToolTip = Res.CTM_TIP_Mute_On;
                    }
                }
                else
                {
                    if (ui_btnVolumControlImage.IsChecked == false)
                    {
                        ui_metVideoView.Volume = _prevVolume;
                        ui_btnFullScreenVolumControlImage.IsChecked = false;
                        ui_btnVolumControlImage.ToolTip = Res.CTM_TIP_Mute_On;
                    }
                    else
                    {
                        _prevVolume = ui_metVideoView.Volume;
                        ui_metVideoView.Volume = 0;
                        ui_btnFullScreenVolumControlImage.IsChecked = true;
                        ui_btnVolumControlImage.ToolTip = Res.CTM_TIP_Mute_On;
                    }
                }
            }
        }
        /// <summary>
        /// Does nothing when the grid is empty or the sender is not a CheckBox.
        /// </summary>
        private void ChkAllItem_Click(object sender, RoutedEventArgs e)
        {
            {
                Xceed.Wpf.DataGrid.DataGridControl dataGridControl = GetCurrentDataGridControl();
                DataTable dt = GetCurrentDataTable();

                if (dataGridControl.Items.Count > 0)
                {
                    var chkbox = sender as CheckBox;
                    if (chkbox == null)
                        return;

                    // Reads the checkbox state, sets the opposite state, and writes the matching
                    // value into the first column of every table row.
                    if (chkbox.IsChecked == false)
                    {
                        chkbox.IsChecked = true;
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            dt.Rows[i][0] = true;
                        }
                    }
                    else
                    {
                        chkbox.IsChecked = false;
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            dt.Rows[i][0] = false;
                        }

                        // Unchecking every row while media is active closes the media and resets
                        // the title, the play/pause button and the current-item style.
                        if (_playState != PlayingState.Idle)
                        {
                            mediaClose();

                            _videoFileName = string.Empty;
                            SetCurrentPlayingItemStyle();
                            ui_tbkFileNameStatusBar.Text = Res.VPW_PlayItem_Text;
                            ui_tbkFileName.Text = Res.VPW_PlayItem_Text;
                            ui_btnTogglePlayPause.IsEnabled = true;
                            ui_btnPlayPause.Content = ">>";
                            ui_btnTogglePlayPause.IsChecked = false;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Only drags that carry "VideoPlayer" data are handled. Every row with a generated
        /// container is reset to white; items with no container are skipped.
        /// </summary>
        private void DtgVideo_DragLeave(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent("VideoPlayer"))
            {
                Xceed.Wpf.DataGrid.DataGridControl dataGridControl = GetCurrentDataGridControl();

                foreach (object record in dataGridControl.Items)
                {
                    DependencyObject obj = dataGridControl.GetContainerFromItem(record) as DependencyObject;
                    if (obj != null)
                        ((Xceed.Wpf.DataGrid.DataRow)obj).Background = new SolidColorBrush(Colors.White);
                }
            }
        }
        /// <summary>
        /// Reordering is disabled while any column is sorted, because the view order then differs
        /// from the table order. In that case the row is not highlighted.
        /// </summary>
        private void OnDragOver_DtgListDataRow(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent("VideoPlayer"))
            {
                Xceed.Wpf.DataGrid.DataGridControl dataGridControl = GetCurrentDataGridControl();

                foreach (Column c in dataGridControl.Columns)
                {
                    if (c.SortDirection != SortDirection.None) return;
                }
                foreach (object record in dataGridControl.Items)
                {
                    DependencyObject obj = dataGridControl.GetContainerFromItem(record) as DependencyObject;
                    if (obj != null)
                        ((Xceed.Wpf.DataGrid.DataRow)obj).Background = new SolidColorBrush(Colors.White);
                }

                // After clearing every other row, only the row under the pointer is shown in
                // WhiteSmoke as the drop position.
                Xceed.Wpf.DataGrid.DataRow dataRow = sender as Xceed.Wpf.DataGrid.DataRow;
                dataRow.Background = new SolidColorBrush(Colors.WhiteSmoke);

                ScrollViewer _viewer = dataGridControl.Template.FindName("PART_ScrollViewer", dataGridControl) as ScrollViewer;
                // Scrolls while dragging near an edge. Within two row heights of the top it
                // scrolls back by 1, and within one row height of the bottom it scrolls forward by
                // 1. With rows 24 high, the top zone is y < 48.
                if (dataRow.ActualHeight * 2 > e.GetPosition(dataGridControl).Y)
                {
                    _viewer.ScrollToVerticalOffset(_viewer.VerticalOffset - 1);
                    _viewer.FocusVisualStyle = null;
                }
                else if (dataGridControl.ActualHeight - dataRow.ActualHeight < e.GetPosition(dataGridControl).Y)
                {
                    _viewer.ScrollToVerticalOffset(_viewer.VerticalOffset + 1);
                    _viewer.FocusVisualStyle = null;
                }
            }
        }
        private void OnDrop_DtgListDataRow(object sender, DragEventArgs e)
        {
            // Reports no drop effect back to the drag source, whatever the branch below does.
            e.Effects = DragDropEffects.None;
            if (e.Data.GetDataPresent("VideoPlayer"))
            {
                Xceed.Wpf.DataGrid.DataGridControl dataGridControl = GetCurrentDataGridControl();

                foreach (Column c in dataGridControl.Columns)
                {
                    // Dropping is ignored while any column is sorted, for the same reason as in
                    // the drag-over handler.
                    if (c.SortDirection != SortDirection.None) return;
                }

                DataTable dt = GetCurrentDataTable();
                Xceed.Wpf.DataGrid.DataRow dataRow = sender as Xceed.Wpf.DataGrid.DataRow;
                dataRow.Background = new SolidColorBrush(Colors.White);

                DataRowView dataRowView = dataGridControl.GetItemFromContainer(dataRow) as DataRowView;
                // The drop index is the row's position in the underlying table, not in the grid
                // view.
                int dropIndex = dt.Rows.IndexOf(dataRowView.Row);

                System.Data.DataRow dr = null;

                if (dataGridControl.SelectedItems.Count > 0)
                {
                    // Copies the selection into an array first, because the loop removes rows from
                    // the table.
                    DataRowView[] items = new DataRowView[dataGridControl.SelectedItems.Count];
                    dataGridControl.SelectedItems.CopyTo(items, 0);
                    // Each selected row is copied value by value into a new row, and the original
                    // is removed. Every copy is inserted at the same dropIndex, so later items
                    // land ahead of earlier ones: selecting A then B and dropping them gives B, A.
                    foreach (DataRowView item in items)
                    {
                        dr = dt.NewRow();
                        for (int i = 0; i < dr.ItemArray.Length; i++)
                        {
                            dr[i] = item[i];
                        }
                        dt.Rows.Remove(item.Row);
                        dt.Rows.InsertAt(dr, dropIndex);
                    }
                }
                // Called for every VideoPlayer drop that passes the sort check, even when no rows
                // were selected.
                EnableNextPrevButton();
            }
        }
    }
}
