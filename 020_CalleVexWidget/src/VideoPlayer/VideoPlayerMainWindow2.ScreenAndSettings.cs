/*
 * Handles the video player widget's playlist checkbox clicks, layout and resize reactions, the
 * subtitle and screen-ratio settings dialog, adding video files to the database, and switching
 * between normal and full-screen modes. Entering full screen saves the main window's state and
 * resize mode and the video view's margin, and SetNormalScreenMode puts them back. Both directions
 * park the view's ScreenRatio in _screenRatio, set it to 0, and leave BrdMediaArea_SizeChanged to
 * reapply it once the media border has been resized. In full screen, DispatcherTimers hide the
 * info text and the control panel, and mouse activity near the bottom edge or over the panel shows
 * it again. The settings dialog reports back through events that are subscribed when it opens, and
 * each handler acts only while _videoSettingWindow is non-null.
 */
using System;
using System.Windows;

namespace CalleVex.Widget.VideoPlayer
{
    public partial class VideoPlayerMainWindow2 : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// Toggles a playlist row's check flag when the click lands on the checkbox glyph. It
        /// hit-tests the row at the mouse position, flips column 0 of every table row whose
        /// FilePath matches the selected item, and returns the player to its idle look if the
        /// unchecked file is the one currently loaded.
        /// </summary>
        private void DtgPlayListDataRow_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var control = sender as Xceed.Wpf.DataGrid.DataRow;

            // The mouse position is taken relative to the row, so the hit test below runs in the
            // row's own coordinate space.
            System.Windows.Point p = CalleVex.Common.Util.MouseUtilities.GetMousePosition(control);

            var result = System.Windows.Media.VisualTreeHelper.HitTest(control, p);

            if (result == null)
            {
                return;
            }

            // Only a Path element under the cursor counts as the checkbox. Clicks on text or cell
            // background skip the toggle and the EnableNextPrevButton refresh.
            var checkbox = result.VisualHit as System.Windows.Shapes.Path;
            if (checkbox != null)
            {
                Xceed.Wpf.DataGrid.DataGridControl currentDataGridControl = this.GetCurrentDataGridControl();
                System.Data.DataTable currentDataTable = this.GetCurrentDataTable();

                // A SelectedIndex of -1 means nothing is selected. In that case no row flips, but
                // the next/prev buttons are still refreshed below.
                if (currentDataGridControl.SelectedIndex >= 0)
                {
                    // The scan does not stop at the first match, so several rows sharing one
                    // FilePath all flip together.
                    foreach (System.Data.DataRow dataRow in currentDataTable.Rows)
                    {
                        if (dataRow["FilePath"].ToString() == (currentDataGridControl.SelectedItem as System.Data.DataRowView)["FilePath"].ToString())
                        {
                            if ((bool)dataRow[0])
                            {
                                dataRow[0] = false;

                                // Unchecking stops playback only when the player is not idle and
                                // this row's path is the loaded file. Any other uncheck changes
                                // just the flag.
                                if (_playState != PlayingState.Idle && dataRow["FilePath"].ToString() == _videoFileName)
                                {
                                    mediaClose();
                                    // The loaded file name is cleared before the style refresh, so
                                    // SetCurrentPlayingItemStyle runs with no current file.
                                    _videoFileName = string.Empty;

                                    SetCurrentPlayingItemStyle();
                                    ui_tbkFileNameStatusBar.Text = CalleVex.Common.Resources.Res.VPW_PlayItem_Text;
                                    ui_tbkFileName.Text = CalleVex.Common.Resources.Res.VPW_PlayItem_Text;
                                    ui_btnTogglePlayPause.IsEnabled = true;
                                    ui_btnPlayPause.Content = ">>";
                                    ui_btnTogglePlayPause.IsChecked = false;
                                }
                            }
                            else
                            {
                                dataRow[0] = true;
                            }
                        }
                    }
                }

                // Runs after any checkbox hit, including the case where no row was selected.
                this.EnableNextPrevButton();
            }
        }

        /// <summary>
        /// LayoutUpdated fires after every layout pass, so the work here is gated on two one-shot
        /// flags. Each flag is cleared once it is handled, which keeps later passes cheap; the sort
        /// flag is cleared after its refresh, the playlist flag before.
        /// </summary>
        private void ui_dtgVideo_LayoutUpdated(object obj, EventArgs e)
        {
            Xceed.Wpf.DataGrid.DataGridControl dataGrid = this.GetCurrentDataGridControl();
            System.Data.DataTable table = this.GetCurrentDataTable();

            if (_sortChanged)
            {
                SetCurrentPlayingItemStyle();
                this.EnableNextPrevButton();
                _sortChanged = false;
            }

            if (_isPlaylistUpdated)
            {
                _isPlaylistUpdated = false;
                SetCurrentPlayingItemStyle();
            }
        }

        /// <summary>
        /// Sets _isSkewing, which the size-changed handler checks so that a near-zero playlist
        /// height during the skew does not force a playlist-view reset. Nothing here clears it.
        /// </summary>
        private void VideoPlayerMainWindow2_LaunchSkewRoute(object sender, System.Windows.RoutedEventArgs e)
        {
            _isSkewing = true;
        }

        /// <summary>
        /// Re-fits the media area, playlist grid, subtitle font and title marquee to the new
        /// control size. All of it is skipped in full-screen mode, where the media border is
        /// positioned by margins instead.
        /// </summary>
        private void OnVideoPlayerMainWindowSizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            if (_isFullScreenMode) return;

            // Clamps the sub frame so a shrink never leaves it below its MinHeight.
            if (this._videoSubFrame.Height < _videoSubFrame.MinHeight)
            {
                this._videoSubFrame.Height = _videoSubFrame.MinHeight;
            }

            // With the playlist toggle unchecked, the media row becomes star-sized from its
            // current actual height so it takes the free space. When the toggle is checked or
            // null, the row is pinned to its existing numeric height in pixels.
            if (this.ui_btnPlayListView.IsChecked != null && (bool) this.ui_btnPlayListView.IsChecked == false)
            {
                ui_rdfMediaArea.Height = new System.Windows.GridLength(ui_rdfMediaArea.ActualHeight, System.Windows.GridUnitType.Star);
            }
            else
            {
                ui_rdfMediaArea.Height = new System.Windows.GridLength(ui_rdfMediaArea.Height.Value, System.Windows.GridUnitType.Pixel);
            }

            // 화면비율 리셋
            var scale = this.ui_metVideoView.ScreenRatio;
            // Writing 0 first makes the second write a real change, so the view reapplies the same
            // ratio against its new size.
            this.ui_metVideoView.ScreenRatio = 0;
            this.ui_metVideoView.ScreenRatio = scale;

            if (_isOpen) // 접속상태인가?
            {
                if (_videoSubFrame.IsMaximized)
                {
                    // When maximized, the media row goes back to star sizing and the method
                    // returns early, skipping the subtitle and title updates below.
                    ui_rdfMediaArea.Height = new System.Windows.GridLength(ui_rdfMediaArea.ActualHeight, System.Windows.GridUnitType.Star);
                    return;
                }
                else
                {
                    // Keeps the playlist grid as tall as the row that hosts it.
                    ui_dtgVideo.Height = ui_RowDefinition.ActualHeight;

                    // This reset is suppressed while _isSkewing is set.
                    if (ui_dtgVideo.Height <= 1 && !_isSkewing) // 1보다 작다는 Dock 상태니까 강제로 리셋시키기
                        BtnPlayListView_Checked(this, null);

                    CalleVex.Common.Util.OBRARENLogger.Log(string.Format("ui_dtgVideo.Height : {0}, ui_RowDefinition.ActualHeight : {1}", ui_dtgVideo.Height, ui_RowDefinition.ActualHeight));
                }
            }

            // 자막경우에 원래 설정된 폰트사이즈와 플레이어 크기사이에 자막 폰트크기 조정
            if (_isCaptionOn && _playState != PlayingState.Idle && ui_metVideoView.ActualWidth > 0)
            {
                SetSubtitleFontSize();
            }
            else
            {
                // Without active captions, the subtitle size is SPI_SETSCREENSAVEACTIVE plus the
                // stored offset _subtitleFontSize, applied equally to the text and its shade copy.
                ui_txtShadeSmiView.FontSize = SPI_SETSCREENSAVEACTIVE + _subtitleFontSize;
                ui_txtSmiView.FontSize = SPI_SETSCREENSAVEACTIVE + _subtitleFontSize;
            }

            // 타이틀이 숨겨지는 경우는 파일이 있는 상태라고 가정
            if (_playState != PlayingState.Idle)
            {
                // When the file name is wider than the player grid, it scrolls as a marquee at 10
                // units per second. For a 500-wide title in a 300-wide grid, the duration is
                // (500-300)/10 = 20 s, and the position runs from 10 to 300-500-10 = -210.
                var actualWidth = GetTextBlockLength(ui_tbkFileNameStatusBar);
                if (ui_grdPlayer.ActualWidth < actualWidth)
                {
                    ui_tbkFileNameStatusBar.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    _titleAnimation.Duration = new System.Windows.Duration(TimeSpan.FromSeconds((actualWidth - ui_grdPlayer.ActualWidth) / 10));
                    _titleAnimation.From = 10;
                    _titleAnimation.To = ui_grdPlayer.ActualWidth - GetTextBlockLength(ui_tbkFileNameStatusBar) - 10;
                    // The storyboard is started as controllable, which is what lets the Stop call
                    // in the else branch halt it.
                    _titleStoryBoard.Begin((System.Windows.FrameworkElement)this, true);
                }
                else
                {
                    // A title that fits is centred and the scroll is stopped.
                    ui_tbkFileNameStatusBar.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                    _titleStoryBoard.Stop((System.Windows.FrameworkElement)this);
                }
            }
        }    

        /// <summary>
        /// Any change to the observed collection marks the sort as changed. The next LayoutUpdated
        /// pass then restyles the playing row and refreshes next/prev.
        /// </summary>
        private void VideoPlayerMainWindow_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            _sortChanged = true;
        }

        /// <summary>
        /// 플레이어 크기 변경 이벤트 처리
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MetVideoView_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            // Uses the same rule as the window resize handler. With captions on, a file loaded and
            // a measured view, the font is rescaled; otherwise it falls back to the constant plus
            // the stored offset.
            if (_isCaptionOn && _playState != PlayingState.Idle && ui_metVideoView.ActualWidth > 0)
            {
                // 플레이어 크기변경에 따르는 자막 폰트사이즈 조정
                SetSubtitleFontSize();
            }
            else
            {
                ui_txtShadeSmiView.FontSize = SPI_SETSCREENSAVEACTIVE + _subtitleFontSize;
                ui_txtSmiView.FontSize = SPI_SETSCREENSAVEACTIVE + _subtitleFontSize;
            }
        }

        /// <summary>
        /// Opens the subtitle and screen-ratio settings dialog. It first captures the current
        /// subtitle look into a SubTitleSetting, then wires the dialog's change events to the
        /// handlers below, wraps the dialog in a MessageBoxFrame, and pops it up over this widget.
        /// </summary>
        private void BtnSetting_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SubTitleSetting setting;
            setting = new SubTitleSetting();
            System.Windows.Media.SolidColorBrush brush = ui_txtSmiView.Foreground as System.Windows.Media.SolidColorBrush;
            // The colour is copied only when the foreground is a SolidColorBrush. Any other brush
            // leaves the setting's own colour value.
            if (brush != null)
            {
                setting.fontColor = brush.Color;
            }
            setting.fontFamily = ui_txtSmiView.FontFamily;
            // The dialog receives the absolute size, which is the constant plus the offset, not
            // the stored offset itself.
            setting.fontSize = SPI_SETSCREENSAVEACTIVE + _subtitleFontSize;
            setting.fontBold = ui_txtSmiView.FontWeight;
            // Marks the settings sub frame as open. VideoSettingSubFrame_Closed clears the flag
            // again.
            _isVideoSubFrameOpened = true;

            _videoSettingWindow = new VideoSettingWindow(_defaultSetting, setting, _screenRatio);
            _videoSettingWindow.SubtitleColorChanged += VideoSettingWindow_SubtitleColorChanged;
            _videoSettingWindow.SubtitleFontFamilyChanged += VideoSettingWindow_SubtitleFontFamilyChanged;
            _videoSettingWindow.SubtitleFontSizeChanged += VideoSettingWindow_SubtitleFontSizeChanged;
            _videoSettingWindow.SubtitleBoldFontChanged += VideoSettingWindow_SubtitleBoldFontChanged;
            _videoSettingWindow.SubtitleReset += VideoSettingWindow_SubtitleReset;
            _videoSettingWindow.ScreenRatioChanged += VideoSettingWindow_ScreenRatioChanged;


            CalleVex.UI.Controls.SubFrame settingFrame = new CalleVex.UI.Controls.MessageBoxFrame(_videoSettingWindow, CalleVex.Common.Resources.Res.CMN_Settings);
            // Gives the dialog a reference to the frame that hosts it.
            _videoSettingWindow.SubFrameInstance = settingFrame;
            settingFrame.Closed += VideoSettingSubFrame_Closed;

            CalleVex.UI.Events.WidgetEventAgent.PopupSubFrame(this, settingFrame, true);

        }

        /// <summary>
        /// Runs when the settings frame closes. It detaches the colour, font family, size and bold
        /// handlers and drops the dialog reference, so the null checks in the handlers below ignore
        /// anything that arrives afterwards.
        /// </summary>
        private void VideoSettingSubFrame_Closed(object sender, CalleVex.UI.Controls.SubFrameCloseEventArgs e)
        {
            if (_videoSettingWindow != null)
            {
                _videoSettingWindow.SubtitleColorChanged -= VideoSettingWindow_SubtitleColorChanged;
                _videoSettingWindow.SubtitleFontFamilyChanged -= VideoSettingWindow_SubtitleFontFamilyChanged;
                _videoSettingWindow.SubtitleFontSizeChanged -= VideoSettingWindow_SubtitleFontSizeChanged;
                _videoSettingWindow.SubtitleBoldFontChanged -= VideoSettingWindow_SubtitleBoldFontChanged;
                _videoSettingWindow = null;
            }
            _isVideoSubFrameOpened = false;
        }

        /// <summary>
        /// Maps the dialog's choice to the numeric ratio the view uses: ScreenNormal is 1,
        /// ScreenWide is 2, and anything else is 0. The value is applied to the view and kept in
        /// _screenRatio, which the next settings dialog receives.
        /// </summary>
        private void VideoSettingWindow_ScreenRatioChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            if (_videoSettingWindow != null)
            {
                if (_videoSettingWindow.ScreenRatio == ScreenRatio.ScreenNormal)
                {
                    this.SetScreenRatio(1);
                    _screenRatio = 1;
                }
                else if (_videoSettingWindow.ScreenRatio == ScreenRatio.ScreenWide)
                {
                    this.SetScreenRatio(2);
                    _screenRatio = 2;
                }
                else
                {
                    this.SetScreenRatio(0);
                    _screenRatio = 0;
                }
            }
        }

        private void VideoSettingWindow_SubtitleColorChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            if (_videoSettingWindow != null)
            {
                // Only the main subtitle text is recoloured; the shade copy keeps its brush.
                ui_txtSmiView.Foreground = new System.Windows.Media.SolidColorBrush(_videoSettingWindow.SubTitleColor);
            }
        }

        private void VideoSettingWindow_SubtitleFontFamilyChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            if (_videoSettingWindow != null)
            {
                // Both text blocks take the same family so the shade stays aligned under the text.
                ui_txtSmiView.FontFamily = _videoSettingWindow.SubTitleFontFamily;
                ui_txtShadeSmiView.FontFamily = _videoSettingWindow.SubTitleFontFamily;
            }
        }

        private void VideoSettingWindow_SubtitleFontSizeChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            if (_videoSettingWindow != null)
            {
                // The dialog reports an absolute size, and it is stored as an offset from
                // SPI_SETSCREENSAVEACTIVE. Adding the constant back, as the fallback paths and
                // BtnSetting_Click do, recovers exactly the dialog's value S.
                _subtitleFontSize = _videoSettingWindow.SubTitleFontSize - SPI_SETSCREENSAVEACTIVE;
                SetSubtitleFontSize();
            }
        }

        private void VideoSettingWindow_SubtitleBoldFontChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            if (_videoSettingWindow != null)
            {
                // Bold is applied to both text blocks so the shade matches the text's glyph
                // widths.
                if (_videoSettingWindow.SubTitleBold)
                {
                    ui_txtSmiView.FontWeight = System.Windows.FontWeights.Bold;
                    ui_txtShadeSmiView.FontWeight = System.Windows.FontWeights.Bold;
                }
                else
                {
                    ui_txtSmiView.FontWeight = System.Windows.FontWeights.Normal;
                    ui_txtShadeSmiView.FontWeight = System.Windows.FontWeights.Normal;
                }
            }
        }

        /// <summary>
        /// Reapplies all four subtitle properties from the dialog's current values, in the same way
        /// the individual change handlers do. As in the colour handler, only the main text is
        /// recoloured.
        /// </summary>
        private void VideoSettingWindow_SubtitleReset(object sender, System.Windows.RoutedEventArgs e)
        {
            if (_videoSettingWindow != null)
            {
                _subtitleFontSize = _videoSettingWindow.SubTitleFontSize - SPI_SETSCREENSAVEACTIVE;
                SetSubtitleFontSize();
                ui_txtSmiView.FontFamily = _videoSettingWindow.SubTitleFontFamily;
                ui_txtShadeSmiView.FontFamily = _videoSettingWindow.SubTitleFontFamily;
                ui_txtSmiView.Foreground = new System.Windows.Media.SolidColorBrush(_videoSettingWindow.SubTitleColor);
                if (_videoSettingWindow.SubTitleBold)
                {
                    ui_txtSmiView.FontWeight = System.Windows.FontWeights.Bold;
                    ui_txtShadeSmiView.FontWeight = System.Windows.FontWeights.Bold;
                }
                else
                {
                    ui_txtSmiView.FontWeight = System.Windows.FontWeights.Normal;
                    ui_txtShadeSmiView.FontWeight = System.Windows.FontWeights.Normal;
                }
            }
        }

        /// <summary>
        /// Adds each video-type file from the list to the VIDEO table, skipping paths that the
        /// table already holds. The albumIndex argument is not read here.
        /// </summary>
        private void AddVideoFile(string[] videoFiles, int albumIndex)
        {
            // 추가된 video파일을 디비에 추가
            CalleVex.Media.MediaFileManager mediaFileManager = new CalleVex.Media.MediaFileManager();
            System.Data.DataTable dt = CalleVex.Common.Data.DBManager.Instance.GetTable(CalleVex.Common.Data.DBManager._tableEnum.VIDEO);
            // The table rows are copied into an array up front, so the existence check walks a
            // fixed snapshot while rows are being added inside the loop.
            System.Data.DataRow[] totalDataRows = new System.Data.DataRow[dt.Rows.Count];
            dt.Rows.CopyTo(totalDataRows, 0);

            // archiveMount(rootfolder) 뒤에 filename을 합쳐서 db에 insert한다.
            foreach (string file in videoFiles)
            {
                // The media type comes from FileFormat, and files whose type is not a video
                // subtype are passed over silently.
                CalleVex.Media.EMediaType fType = CalleVex.Media.FileFormat.Instance.RetrieveFileMediaType(file);

                //형식이 비디오이면
                if (CalleVex.Media.FileFormat.Instance.IsSubMediaType(fType, CalleVex.Media.EMediaType.VIDEO))
                {
                    // 오픈디렉토리의 파일이 이미 DB에 들어갔는지 검사한다.
                    bool isExistb = false;
                    // Linear scan using C# string equality, which is ordinal and case-sensitive,
                    // so paths that differ only in letter case count as different files.
                    foreach (System.Data.DataRow dr in totalDataRows)
                    {
                        if (dr["FilePath"].ToString() == file)
                        {
                            isExistb = true;
                            break;
                        }
                    }

                    // 기존에 디비에 동일한 파일명의 데이터가 없을 경우
                    try
                    {
                        // The VideoInfo is built inside the try, so an exception for one file is
                        // logged and the loop moves on to the next file.
                        CalleVex.Common.VideoConverter.VideoInfo vInfo = new CalleVex.Common.VideoConverter.VideoInfo(file);
                        if (!isExistb)
                        {
                            // A new file is inserted only if GetVideoInfo succeeds. The table is
                            // then refreshed after each single insert.
                            if (mediaFileManager.GetVideoInfo(ref vInfo, true))
                            {
                                CalleVex.Common.Data.DBManager.Instance.AddVideo(vInfo, true);
                                CalleVex.Common.Data.DBManager.Instance.UpdateTable(CalleVex.Common.Data.DBManager._tableEnum.VIDEO);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        CalleVex.Common.Util.OBRARENLogger.Log(ex.Message + "-" + ex.StackTrace);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the video album list from the database, or null rather than an empty collection
        /// when there are no albums, so callers must check for null.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<CalleVex.Common.Data.PlayListProperty> GetAlbumItem()
        {
            System.Collections.ObjectModel.ObservableCollection<CalleVex.Common.Data.PlayListProperty> playListItems = new System.Collections.ObjectModel.ObservableCollection<CalleVex.Common.Data.PlayListProperty>();
            CalleVex.Common.Data.DBManager.Instance.UpdateAlbumList(playListItems, CalleVex.Common.Data.EContentsType.VIDEO);

            if (playListItems.Count > 0)
                return playListItems;

            return null;
        }

        private void UpdateLastPlayed(string filePath)
        {
            // Passes the path to the database so the VIDEO table's played data for that file is
            // updated.
            CalleVex.Common.Data.DBManager.Instance.UpdatePlayedData(CalleVex.Common.Data.DBManager._tableEnum.VIDEO, filePath);
        }

        /// <summary>
        /// Closes the current media, lets the user pick files, and plays the result directly in the
        /// view. Although multiselect is on, FileName yields only the first selected path, and the
        /// *.* filter applies no type check.
        /// </summary>
        private void button1_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.ui_metVideoView.Close();

            Microsoft.Win32.OpenFileDialog ofd = new Microsoft.Win32.OpenFileDialog();
            ofd.Multiselect = true;
            ofd.FileName = " ";
            ofd.DefaultExt = ".*";
            ofd.Filter = "Supported Video Files|*.*";

            bool? dr = ofd.ShowDialog();

            // On cancel, the view stays closed from the first line and _videoFileName is left
            // unchanged.
            if (dr == null || (bool)!dr)
                return;

            // Storing the path lets other handlers recognise this file as the loaded one.
            _videoFileName = ofd.FileName;

            this.ui_metVideoView.Source = new Uri(_videoFileName);
            this.ui_metVideoView.Play();
        }

        /// <summary>
        /// Leaves full-screen mode by undoing what BtnFullScreen_Click set up. It is a no-op unless
        /// full-screen mode is active.
        /// </summary>
        private void SetNormalScreenMode()
        {
            if (!_isFullScreenMode)
                return;

            System.Windows.Window mf = System.Windows.Application.Current.MainWindow;
            mf.Topmost = false;
            System.Windows.Application.Current.MainWindow.SetValue(CalleVex.UI.Common.DependencyProperties.IsFullScreenProperty, false);

            // 전체화면 시작당시의 창크기로 복원
            if (prevMainStageWindowState == System.Windows.WindowState.Maximized)
                mf.WindowState = System.Windows.WindowState.Normal;
            // When the saved state was Maximized, the preceding step drops to Normal first, so
            // this assignment is a real state change rather than a repeat of the current Maximized
            // value.
            mf.WindowState = prevMainStageWindowState;
            mf.ResizeMode = prevMainStageResizeMode;

            // 크기 크기로 돌려놓기
            ui_btnPlayListView.Visibility = System.Windows.Visibility.Visible;
            // Restores the margin saved on entry; the media border goes back to zero margins.
            ui_metVideoView.Margin = _preFullScreenThickness;
            ui_brdMediaArea.Margin = new System.Windows.Thickness(0, 0, 0, 0);
            // A maximized sub frame stays unmovable, and in that branch IsResizable is not set
            // back to true.
            if (!_videoSubFrame.IsMaximized)
            {
                _videoSubFrame.IsResizable = true;
                _videoSubFrame.IsMovable = true;
            }
            else
            {
                _videoSubFrame.IsMovable = false;
            }

            ui_bdrPlayList.Visibility = System.Windows.Visibility.Visible;
            ui_brdPlayer.Visibility = System.Windows.Visibility.Visible;
            ui_brdPlayer.IsEnabled = true;
            ui_grdBottomControls.Visibility = System.Windows.Visibility.Visible;
            ui_grdVideoFullScreen.Visibility = System.Windows.Visibility.Collapsed;
            // Removes the full-screen-only mouse handlers so double-click and mouse moves do
            // nothing in normal mode.
            this.MouseDoubleClick -= this.VideoPlayerMainWindow_MouseDoubleClick;
            this.MouseMove -= this.VideoPlayerMainWindow_MouseMove;
            // Removing before adding guarantees a single subscription however many times this
            // runs. The same pattern recurs in the full-screen handlers below.
            _timeSliderTimerClock.Tick -= VideoTimeStatusReport;
            _timeSliderTimerClock.Tick += VideoTimeStatusReport;
            _timeSliderTimerClock.Start();
            this._mediaAreaContextMenu.Visibility = Visibility.Visible;
            _isFullScreenMode = false;
            ui_grdRoot.ClipToBounds = true;
            // The ratio is parked in _screenRatio and the view set to 0. The one-shot
            // BrdMediaArea_SizeChanged writes it back after the border resizes.
            ui_brdMediaArea.SizeChanged += this.BrdMediaArea_SizeChanged;
            _screenRatio = this.ui_metVideoView.ScreenRatio;
            this.ui_metVideoView.ScreenRatio = 0;
            // Re-enables dragging from the video view, which full-screen entry turned off.
            ui_metVideoView.SetValue(CalleVex.UI.Common.DragDropManager.DragSourceProperty, _videoViewSourceAdviser);
        }

        private void BtnDefaultView_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SetNormalScreenMode();
        }

        /// <summary>
        /// Enters full screen only when not already in it, the current table has rows, and playback
        /// is not idle. The main window is maximized on top, and the media border is stretched over
        /// it with negative margins.
        /// </summary>
        private void BtnFullScreen_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Data.DataTable currentDataTable = this.GetCurrentDataTable();

            if (!_isFullScreenMode && currentDataTable.Rows.Count > 0 && _playState != PlayingState.Idle)
            {
                // A maximized, open sub frame is first taken down through the playlist-view
                // handler.
                if (_videoSubFrame.IsMaximized && _isOpen)
                {
                    // 플레이어 최대화인경우 최소화
                    this.BtnPlayListView_Checked(this, null);
                }

                // Clipping is turned off so the negative margins below can push the media border
                // past the root grid.
                ui_grdRoot.ClipToBounds = false;
                _preFullScreenThickness = ui_metVideoView.Margin;
                System.Windows.Window mf = System.Windows.Application.Current.MainWindow;

                // Saved so SetNormalScreenMode can restore the window afterwards.
                prevMainStageWindowState = mf.WindowState;
                prevMainStageResizeMode = mf.ResizeMode;
                System.Windows.Application.Current.MainWindow.SetValue(CalleVex.UI.Common.DependencyProperties.IsFullScreenProperty, true);

                _videoSubFrame.IsResizable = false;
                ui_btnPlayListView.Visibility = System.Windows.Visibility.Collapsed;
                mf.Topmost = true;
                // Same Normal-then-Maximized step as on exit, so maximizing takes effect even when
                // the window was already maximized.
                if (prevMainStageWindowState == System.Windows.WindowState.Maximized) mf.WindowState = System.Windows.WindowState.Normal;
                mf.WindowState = System.Windows.WindowState.Maximized;
                mf.ResizeMode = System.Windows.ResizeMode.NoResize;
                // Top-left of the media border relative to the root of the visual tree; a null
                // target makes TranslatePoint use the root.
                System.Windows.Point p = ui_brdMediaArea.TranslatePoint(new System.Windows.Point(0, 0), null);

                // Arabic and Hebrew culture settings use a separate horizontal formula: the left
                // margin is taken from the window width minus p.X, and the right from the border
                // width minus p.X. The vertical margins are the same in both branches.
                if (CalleVex.Common.Util.RegistryManager.LanguageCulture == "ar-AE" ||
                    CalleVex.Common.Util.RegistryManager.LanguageCulture == "he-IL")
                {
                    //Media Player의 가로 길이를 yedgeD로 맞추는 코드 
                    ui_brdMediaArea.Margin = new System.Windows.Thickness(-1 * (mf.ActualWidth - p.X), -1 * p.Y,
                        -1 * (p.X) + (ui_brdMediaArea.ActualWidth), -1 * (mf.ActualHeight - (p.Y + ui_brdMediaArea.ActualHeight)));
                }
                else
                {
                    // Each margin cancels the border's distance to the matching window edge. For a
                    // 1920x1080 window and a 1200x700 border at (200,100), the margins are -200,
                    // -100, -(1920-1400) = -520 and -(1080-800) = -280.
                    ui_brdMediaArea.Margin = new System.Windows.Thickness(-1 * p.X, -1 * p.Y,
                        -1 * (mf.ActualWidth - (p.X + ui_brdMediaArea.ActualWidth)), -1 * (mf.ActualHeight - (p.Y + ui_brdMediaArea.ActualHeight)));
                }
                ui_bdrPlayList.Visibility = System.Windows.Visibility.Collapsed;
                ui_brdPlayer.Visibility = System.Windows.Visibility.Hidden;
                ui_brdPlayer.IsEnabled = false;
                ui_grdBottomControls.Visibility = System.Windows.Visibility.Collapsed;
                ui_grdVideoFullScreen.Visibility = System.Windows.Visibility.Visible;
                // A fresh timer hides the full-screen info label 3 seconds after entry.
                _fullScreenTextTimer = new System.Windows.Threading.DispatcherTimer();
                _fullScreenTextTimer.Interval = new TimeSpan(0, 0, 3);
                _fullScreenTextTimer.IsEnabled = true;
                _fullScreenTextTimer.Tick += this.FullScreenTextTimer_Tick;
                ui_lblFullScreenInfoText.Visibility = System.Windows.Visibility.Visible;

                // The control-panel timer is created once and reused. Its 1 s interval controls
                // how long the panel stays visible without mouse activity.
                if (_controlPanelTimer == null)
                {
                    _controlPanelTimer = new System.Windows.Threading.DispatcherTimer();
                }
                _controlPanelTimer.Interval = new TimeSpan(0, 0, 1);
                ui_grdControlPanel.MouseEnter -= new System.Windows.Input.MouseEventHandler(GrdControlPanel_MouseEnter);
                ui_grdControlPanel.MouseEnter += new System.Windows.Input.MouseEventHandler(GrdControlPanel_MouseEnter);
                _controlPanelTimer.IsEnabled = true;
                _controlPanelTimer.Tick += new EventHandler(GrdControlPanelTimer_Tick);
                ui_grdControlPanel.Visibility = System.Windows.Visibility.Visible;

                this.MouseDoubleClick += this.VideoPlayerMainWindow_MouseDoubleClick;
                this.MouseMove += this.VideoPlayerMainWindow_MouseMove;
                _isFullScreenMode = true;
                // When a ratio is active, the view's margin is offset by half the difference
                // between the window size and its scaled size on each axis. For a width of 1920 at
                // ScaleX 0.8, that gives -(1920-1536)/2 = -192 on the left and right.
                if (ui_metVideoView.ScreenRatio > 0 && _isFullScreenMode)
                {
                    System.Windows.Media.ScaleTransform scaleTransform = ui_metVideoView.m_videoImage.RenderTransform as System.Windows.Media.ScaleTransform;

                    if (scaleTransform != null)
                        ui_metVideoView.Margin = new System.Windows.Thickness(-(mf.ActualWidth - mf.ActualWidth * scaleTransform.ScaleX) / 2, -(mf.ActualHeight - mf.ActualHeight * scaleTransform.ScaleY) / 2
                            , -(mf.ActualWidth - mf.ActualWidth * scaleTransform.ScaleX) / 2, -(mf.ActualHeight - mf.ActualHeight * scaleTransform.ScaleY) / 2);
                }
                ui_brdMediaArea.SizeChanged += this.BrdMediaArea_SizeChanged;
                // Parks the ratio exactly as SetNormalScreenMode does; BrdMediaArea_SizeChanged
                // restores it.
                _screenRatio = this.ui_metVideoView.ScreenRatio;
                this.ui_metVideoView.ScreenRatio = 0;

                // Dragging from the view is disabled while in full screen.
                ui_metVideoView.SetValue(CalleVex.UI.Common.DragDropManager.DragSourceProperty, null);
                _videoSubFrame.IsMovable = false;
                // The separator and widget borders are looked up by name in the sub frame only
                // once and cached for BrdMediaArea_SizeChanged.
                if (_ui_bdrSeparator == null)
                {
                    _ui_bdrSeparator = _videoSubFrame.FindName("ui_bdrSeparator") as System.Windows.Controls.Border;
                    _ui_bdrWidget = _videoSubFrame.FindName("ui_bdrWidget") as System.Windows.Controls.Border;
                }
            }
        }

        /// <summary>
        /// A one-shot handler, subscribed on each mode switch. It writes the parked ratio back,
        /// unsubscribes itself, and flips the visibility of both cached sub-frame borders.
        /// </summary>
        private void BrdMediaArea_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            this.ui_metVideoView.ScreenRatio = _screenRatio;
            ui_brdMediaArea.SizeChanged -= this.BrdMediaArea_SizeChanged;
            // Until the first full-screen entry has cached the borders, only the ratio is
            // restored.
            if (_ui_bdrSeparator == null) return;

            if (_ui_bdrSeparator.Visibility == Visibility.Visible)
            {
                _ui_bdrSeparator.Visibility = Visibility.Collapsed;
                _ui_bdrWidget.Visibility = Visibility.Collapsed;
            }
            else
            {
                _ui_bdrSeparator.Visibility = Visibility.Visible;
                _ui_bdrWidget.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// After 3 s in full screen, it stops its own timer and hides the info label.
        /// </summary>
        private void FullScreenTextTimer_Tick(object sender, EventArgs e)
        {
            if (_isFullScreenMode)
            {
                _fullScreenTextTimer.IsEnabled = false;
                _fullScreenTextTimer.Stop();
                ui_lblFullScreenInfoText.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// After 1 s without panel activity, it hides the control panel. It also stops the
        /// time-slider timer so progress updates pause while the panel is hidden.
        /// </summary>
        private void GrdControlPanelTimer_Tick(object sender, EventArgs e)
        {
            if (_isFullScreenMode)
            {
                _controlPanelTimer.IsEnabled = false;
                _controlPanelTimer.Stop();
                ui_grdControlPanel.Visibility = System.Windows.Visibility.Hidden;
                _timeSliderTimerClock.Tick -= VideoTimeStatusReport;
                _timeSliderTimerClock.Stop();
            }
        }

        /// <summary>
        /// Entering the panel shows it and restarts the time-slider timer. Calling Stop before
        /// Start resets the 1 s hide countdown.
        /// </summary>
        private void GrdControlPanel_MouseEnter(object sender, EventArgs e)
        {
            if (_isFullScreenMode)
            {
                _timeSliderTimerClock.Tick -= VideoTimeStatusReport;
                _timeSliderTimerClock.Tick += VideoTimeStatusReport;
                _timeSliderTimerClock.Start();
                _controlPanelTimer.Stop();
                _controlPanelTimer.IsEnabled = true;
                _controlPanelTimer.Start();
                ui_grdControlPanel.Visibility = System.Windows.Visibility.Visible;
                _controlPanelTimer.Tick -= GrdControlPanelTimer_Tick;
                _controlPanelTimer.Tick += GrdControlPanelTimer_Tick;
            }
        }

        private void VideoPlayerMainWindow_MouseDoubleClick(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (_isFullScreenMode)
                this.SetNormalScreenMode();
        }
        /// <summary>
        /// Shows the control panel again when the pointer is in the bottom 120 units of the primary
        /// screen height, with Y measured from the window root. On a 1080-high screen, this means Y
        /// must exceed 960.
        /// </summary>
        private void VideoPlayerMainWindow_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (_isFullScreenMode)
            {
                if (e.GetPosition(null).Y > (System.Windows.SystemParameters.PrimaryScreenHeight - 120))
                {
                    _timeSliderTimerClock.Tick -= VideoTimeStatusReport;
                    _timeSliderTimerClock.Tick += VideoTimeStatusReport;
                    _timeSliderTimerClock.Start();
                    _controlPanelTimer.Stop();
                    _controlPanelTimer.IsEnabled = true;
                    _controlPanelTimer.Start();
                    ui_grdControlPanel.Visibility = System.Windows.Visibility.Visible;
                    _controlPanelTimer.Tick -= GrdControlPanelTimer_Tick;
                    _controlPanelTimer.Tick += GrdControlPanelTimer_Tick;
                }
            }
        }

        private void ui_btnPopupGuide_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            OnOpenEasyGuide();
        }

        /// <summary>
        /// Asks the host to show the easy guide for this widget. It runs synchronously on the
        /// application dispatcher, so it can be called from any thread, and fills the event args
        /// with this assembly's name as the widget namespace before raising the event through
        /// WidgetEventAgent.
        /// </summary>
        public void OnOpenEasyGuide()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate ()
            {
                CalleVex.UI.Events.PopupEasyGuideArgs arg = new CalleVex.UI.Events.PopupEasyGuideArgs();
                arg.WidgetNamespace = System.Reflection.Assembly.GetAssembly(this.GetType()).GetName().Name;
                arg.EventName = CalleVex.UI.Events.WidgetEventName.PopupEasyGuide;
                arg.Destination = CalleVex.UI.Events.WidgetEventDestination.WIDGET;
                CalleVex.UI.Events.WidgetEventAgent.CallEvent(this, arg);
            }));
        }

    }
}
