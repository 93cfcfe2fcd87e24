/*
 * Opens, closes and lists video files for the player control, and tracks its playback state.
 * OpenFileProcess calls mediaClose, fills in a missing duration on the playlist row for
 * _videoFileName, hooks WndProc into the window's message loop, creates the caption object and
 * starts playback. mediaClose undoes this: it removes the hook, stops the view and resets the time
 * displays and slider handlers. The methods share _playState, _isFileOpened, _videoFileName,
 * _tempPlayList, _caption and _hWndSource, and _isFileOpened must be false before another file can
 * open. DeleteVideoList, UpdateVideoFileList and ResizeVideoSize keep the grid, status texts and
 * sub-frame size in step with that state.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.IO;
using System.Windows.Interop;
using System.Data;
using System.Threading;
using CalleVex.Widget;

using CalleVex.Common.Util;
using CalleVex.Common.Resources;


using CalleVex.UI.Events;
using CalleVex.UI.Controls;
using CalleVex.UI.Common;
using CalleVex.UI.Dialogs;

using CalleVex.VideoPlayerLibrary.VideoPlayerMediaKit.DirectShow.Controls;
using CalleVex.VideoPlayerLibrary.VideoPlayerMediaKit.DirectShow.MediaPlayers;



using CalleVex.Common;

using CalleVex.Common.VideoConverter;

using Xceed.Wpf.DataGrid;
using Xceed.Wpf.DataGrid.Views;
using DataRow = System.Data.DataRow;

using System.Windows.Threading;

namespace CalleVex.Widget.VideoPlayer
{
    public partial class VideoPlayerMainWindow2 : UserControl
    {
        #region UnloadEvent
        /// <summary>
        /// Detaches the handlers from the sub-frame, grid, start guide, media area and media view,
        /// and clears their drop-target values; _videoSubFrame must be non-null.
        /// </summary>
        private void UnloadEvent()
        {
            _videoSubFrame.SubFrameMinimize -= VideoSubFrame_SubFrameMinimize;
            _videoSubFrame.SubFrameSkew -= VideoSubFrame_SubFrameSkew;

            // The route events belong only to BigSubFrame, so they are detached only when the
            // sub-frame is of that type.
            if (_videoSubFrame is BigSubFrame)
            {
                (_videoSubFrame as BigSubFrame).IsSelectedRoute -= VideoPlayerMainWindow2_IsSelectedRoute;
                (_videoSubFrame as BigSubFrame).LaunchSkewRoute -= VideoPlayerMainWindow2_LaunchSkewRoute;
            }

            _videoSubFrame.SubFrameMaximize -= VideoSubFrame_SubFrameMaximize;
            _videoSubFrame.SubFrameKeyDown -= VideoPlayerMainWindow_KeyDown;
            _videoSubFrame.MouseDown -= VideoPlayerMainWindow_MouseDown;
            _videoSubFrame.MouseWheel -= VideoPlayerMainWindow_MouseWheel;

            _videoSubFrame.PopupCaptionContextMenu -= OnPopupCaptionContextMenu;
            // Removing with a new delegate instance works because delegates compare equal when
            // their target and method match.
            ui_brdMediaArea.PreviewMouseRightButtonUp -= new MouseButtonEventHandler(MediaArea_PreviewMouseRightButtonUp);
            ui_metVideoView.PreviewMouseRightButtonUp -= new MouseButtonEventHandler(MediaArea_PreviewMouseRightButtonUp);

            // Resetting the attached drop-target value to null undoes the registration these three
            // elements got for drag-and-drop.
            ui_brdMediaArea.SetValue(CalleVex.UI.Common.DragDropManager.DropTargetProperty, null);
            ui_dtgVideo.SetValue(DragDropManager.DropTargetProperty, null);
            ui_grdStartGuide.SetValue(DragDropManager.DropTargetProperty, null);
            ui_dtgVideo.PreviewKeyDown -= DtgVideo_KeyDown;
            ui_dtgVideo.Drop -= DtgVideo_Drop;
            ui_dtgVideo.PreviewMouseLeftButtonDown -= DtgVideo_PreviewMouseLeftButtonDown;

            ui_dtgVideo.LayoutUpdated -= ui_dtgVideo_LayoutUpdated;

            ui_dtgVideo.MouseRightButtonDown -= DtgVideo_MouseRightButtonDown;
            ui_dtgVideo.DragLeave -= DtgVideo_DragLeave;
            ui_dtgVideo.TargetUpdated -= DtgVideo_TargetUpdated;
            ui_dtgVideo.PreviewMouseRightButtonUp -= DtgPlayListDataRow_PreviewMouseRightButtonUp;

            ((INotifyCollectionChanged)ui_dtgVideo.Items.SortDescriptions).CollectionChanged -= VideoPlayerMainWindow_CollectionChanged;
            // DtgVideo_Drop serves the grid, start guide, media area and view alike, so it is
            // detached from all four.
            ui_grdStartGuide.Drop -= DtgVideo_Drop;
            ui_brdMediaArea.Drop -= DtgVideo_Drop;
            ui_metVideoView.Drop -= DtgVideo_Drop;

            ui_brdMediaArea.MouseEnter -= GrdPlayer_MouseEnter;            
            ui_metVideoView.MouseEnter -= GrdPlayer_MouseEnter;            
            
            ui_brdMediaArea.MouseLeave -= GrdPlayer_MouseLeave;
            ui_metVideoView.MouseLeave -= GrdPlayer_MouseLeave;

            ui_grdPlayer.MouseLeave -= GrdPlayer_MouseLeave;
            this.SizeChanged -= OnVideoPlayerMainWindowSizeChanged;
            ui_metVideoView.SizeChanged -= MetVideoView_SizeChanged;

            // The media view's open, end and failure events are detached last, after the input and
            // layout handlers.
            ui_metVideoView.MediaFailed -= MetMediaFailed_Event;
            ui_metVideoView.MediaOpened -= MetMediaOpened_Event;
            ui_metVideoView.MediaEnded -= MetMediaEnded_Event;
            ui_metVideoView.MediaLicenseFailed -= MetMediaLicenseFailed_Event;
            ui_metVideoView.MediaExceptionInvoked -= MetVideoView_MediaExceptionInvoked;
            ui_metVideoView.MediaRendererFailInvoked -= MetVideoView_MediaRendererFailInvoked;
        }
        #endregion

        #region InitMembers
        /// <summary>
        /// 멤버변수들을 초기화 하는 함수
        /// </summary>
        /// 
        private void InitMembers()
        {
            // Both volume sliders and _prevVolume start at 10, so mediaClose restores the same
            // level after a pause when the mute toggle is off.
            ui_sldVolumeSlider.Value = 10.0;
            ui_sldFullScreenVolumeSlider.Value = 10.0;
            _prevVolume = 10.0;
            _playState = PlayingState.Idle;
            _repeatMode = REPEATMODE.All;
            // The repeat button's content, tooltip and style are set together so the button
            // matches _repeatMode.
            ui_btnPlayRepeatType.Content = "All";
            ui_btnPlayRepeatType.ToolTip = Res.VPW_All;
            ui_btnPlayRepeatType.Style = FindResource("ui_stlbtnRepeatAll") as Style;


            _playType = PLAYTYPE.Shuffle;
            ui_btnPlayListType.Content = "Shuffle";

            //자막 동기화를 위한 초기값 설정
            _isCaptionOn = true;

            _playState = PlayingState.Idle;
            _isPlayWidgetEvent = false;

            // The table is built once with five columns in a fixed order; CheckSameItem and
            // DeleteVideoList read FilePath by position 3, so the order must not change.
            if (_tempPlayList == null)
            {
                _tempPlayList = new System.Data.DataTable("Temp Video List");
                _tempPlayList.Columns.Add("IsPlay", typeof(bool));
                _tempPlayList.Columns.Add("Movie Name", typeof(string));
                _tempPlayList.Columns.Add("Time", typeof(string));
                _tempPlayList.Columns.Add("FilePath", typeof(string));
                _tempPlayList.Columns.Add("ItemID", typeof(Int64));
            }
            else
            {
                // An existing table is rebound to the grid here, but a newly created one is bound
                // later by UpdateVideoFileList.
                ui_dtgVideo.ItemsSource = _tempPlayList.DefaultView;
            }

            DataGridControl dataGrid = GetCurrentDataGridControl();

            // When the grid already has rows, the start guide is hidden and, because the state was
            // just set to Idle, both title texts show the "play an item" prompt.
            if (dataGrid.Items.Count > 0)
            {
                if (_playState == PlayingState.Idle)
                {
                    ui_tbkFileNameStatusBar.Text = Res.VPW_PlayItem_Text;
                    ui_tbkFileName.Text = Res.VPW_PlayItem_Text;
                }

                ui_grdStartGuide.Visibility = Visibility.Hidden;
            }

            ui_grdVideoFullScreen.Visibility = Visibility.Hidden;
            InitializeTitleAnimation();
            // The media area starts at 220 pixels, the same minimum that ResizeVideoSize enforces.
            ui_rdfMediaArea.Height = new System.Windows.GridLength(220, System.Windows.GridUnitType.Pixel);
            //초기 파일삽입 버튼 처리
            EnableNextPrevButton();
        }
        #endregion

        #region WndProc
        /// <summary>
        /// Windows 메시지를 처리하는 Proc 함수.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref Boolean handled)
        {
            // OpenFileProcess installs this hook through HwndSource.AddHook. It returns
            // IntPtr.Zero in every case and sets handled only to keep the display awake or block
            // the screen saver during playback.
            switch (msg)
            {
                case WM_GRAPHNOTIFY:

                    if (_caption != null)
                    {
                        // HandleSMIFile receives the notification's lParam and returns the
                        // subtitle text to show.
                        string captionText = _caption.HandleSMIFile(lParam);

                        // 플레이어의 상태와 자막객체의 쓰레드 이슈를 합치시킴. [2009.07.20 BugID: 7505]
                        if (_playState != PlayingState.Pause)
                        {
                            ui_txtSmiView.Text = captionText;
                            ui_txtShadeSmiView.Text = captionText;
                        }
                    }
                    break;

                case WM_SYSCOMMAND:
                    // For WM_SYSCOMMAND, wParam holds the system command and lParam holds its
                    // argument.
                    int nParam = (int)wParam;
                    if (nParam == SC_MONITORPOWER)
                    {
                        int nsParam = (int)lParam;
                        // For SC_MONITORPOWER, lParam 1 asks for low power and 2 asks for the
                        // display to turn off. During playback the request is answered with -1,
                        // which turns the display on, and the original request is marked handled.
                        if (nsParam == 0x2 || nsParam == 0x1)
                        {
                            if (_playState != PlayingState.Idle)
                            {
                                SendMessage(hwnd.ToInt32(), WM_SYSCOMMAND, SC_MONITORPOWER, -1);
                                handled = true;
                            }
                        }
                    }
                    else if (nParam == SC_SCREENSAVE)
                    {
                        // During playback the screen-saver request is swallowed by setting
                        // handled, and its lParam is logged.
                        if (_playState != PlayingState.Idle)
                        {
                            OBRARENLogger.Log(String.Format("SC_SCREENSAVE : {0}", (int)lParam));
                            handled = true;
                        }
                    }
                    break;

                default:
                    break;
            }

            return System.IntPtr.Zero;
        }
        #endregion

        #region UpdateVideoFileList
        private void UpdateVideoFileList(Boolean isCurrentAlbumList)
        {
                // Rebinding to the table's DefaultView makes the grid show rows that were just
                // added or removed.
                ui_dtgVideo.ItemsSource = _tempPlayList.DefaultView;
            
            EnableNextPrevButton();

            // In random mode the random order is rebuilt after every list change, so it covers
            // exactly the current rows.
            if (_playType == PLAYTYPE.Random)
            {
                MakeRandomList();
            }

            // The status texts change only when no file is current. An empty list shows the
            // empty-list title and the start guide.
            if (string.IsNullOrEmpty(_videoFileName))
            {
                DataGridControl dataGrid = GetCurrentDataGridControl();

                if (dataGrid.Items.Count > 0)
                {
                    if (_playState == PlayingState.Idle)
                    {
                        ui_tbkFileNameStatusBar.Text = Res.VPW_PlayItem_Text;
                        ui_tbkFileName.Text = Res.VPW_PlayItem_Text;
                    }

                    ui_grdStartGuide.Visibility = Visibility.Hidden;
                }
                else
                {
                    ui_tbkFileNameStatusBar.Text = Res.CMN_ListEmptyTitle;
                    ui_tbkFileName.Text = string.Empty;
                    ui_grdStartGuide.Visibility = Visibility.Visible;
                }
            }

            _isPlaylistUpdated = true;
        }

        #endregion

        #region mediaClose

        /// <summary>
        /// 현재 파일을 닫는 함수.
        /// </summary>
        private void mediaClose()
        {
            // The window pointer and the hook are cleared first, so WndProc no longer relays
            // notifications once the caption object is closed below. OpenFileProcess adds the hook
            // again on the next open.
            WindowPtr = System.IntPtr.Zero;
            if (_hWndSource != null)
            {
                _hWndSource.RemoveHook(new HwndSourceHook(WndProc));
                _hWndSource = null;
            }

            // Media teardown runs only when something is loaded, but disabling the sliders and
            // resetting to Idle at the end happen on every call.
            if (_playState != PlayingState.Idle)
            {

                if (_playState == PlayingState.Pause)
                {
                    // When closing from pause with the mute toggle unchecked, the view's volume is
                    // put back to _prevVolume.
                    if (ui_btnVolumControlImage.IsChecked == false)
                        ui_metVideoView.Volume = _prevVolume;
                }
                _videoSubtitleFileName = string.Empty;
                // Stop comes before ClearSurface, so the last frame is removed only after playback
                // has halted.
                ui_metVideoView.Stop();
                ui_metVideoView.ClearSurface();
                _subtitleSync = 0;

                ui_tbkFileNameStatusBar.HorizontalAlignment = HorizontalAlignment.Center;
                _titleStoryBoard.Stop(this);

                ui_sldTimeSlider.Value = 0.0;
                ui_sldFullScreenTimeSlider.Value = 0.0;

                // The slider clock is stopped so that nothing moves the time sliders after they
                // are reset to 0.
                if (_timeSliderTimerClock != null)
                    _timeSliderTimerClock.Stop();

                //Sleep
                Thread.Sleep(200);

                if (_caption != null)
                {
                    _caption.CaptionClose();
                    _caption = null;
                }

                ui_tbkVideoCurrentTimeStatus.Text = "00:00";
                ui_tbkVideoRemainedTimeStatus.Text = "00:00";

                //KID(동영상 길이, 현재 시간)
                ui_lblCurrentTimeStatus.Content = "00:00";
                ui_lblRemainedTimeStatus.Content = "00:00";

                ui_tbkFileNameStatusBar.Text = string.Empty;
                ui_tbkFileName.Text = string.Empty;

                ui_grdStartGuide.Visibility = Visibility.Hidden;
                ui_btnTogglePlayPause.IsEnabled = false;

                // Every seek and drag handler is detached from both time sliders, through -= and
                // RemoveHandler alike, so the sliders do nothing until handlers are attached
                // again.
                ui_sldTimeSlider.MouseLeftButtonUp -= TimeSliderLMouseClick;
                ui_sldTimeSlider.PreviewMouseLeftButtonUp -= TimeSliderLMouseClick;
                ui_sldTimeSlider.PreviewMouseDown -= TimeSliderLMouseClick;
                ui_sldTimeSlider.PreviewMouseLeftButtonDown -= TimeSliderLMouseClick;
                ui_sldTimeSlider.PreviewMouseMove -= TimeSliderDrag;
                ui_sldTimeSlider.RemoveHandler(UIElement.PreviewMouseDownEvent, new MouseButtonEventHandler(TimeSliderLMouseClick));
                ui_sldTimeSlider.RemoveHandler(UIElement.PreviewMouseLeftButtonUpEvent, new MouseButtonEventHandler(TimeSliderLMouseClick));

                ui_sldFullScreenTimeSlider.MouseLeftButtonUp -= TimeSliderLMouseClick;
                ui_sldFullScreenTimeSlider.PreviewMouseLeftButtonUp -= TimeSliderLMouseClick;
                ui_sldFullScreenTimeSlider.PreviewMouseDown -= TimeSliderLMouseClick;
                ui_sldFullScreenTimeSlider.PreviewMouseLeftButtonDown -= TimeSliderLMouseClick;
                ui_sldFullScreenTimeSlider.PreviewMouseMove -= TimeSliderDrag;
                ui_sldFullScreenTimeSlider.RemoveHandler(UIElement.PreviewMouseDownEvent, new MouseButtonEventHandler(TimeSliderLMouseClick));
                ui_sldFullScreenTimeSlider.RemoveHandler(UIElement.PreviewMouseLeftButtonUpEvent, new MouseButtonEventHandler(TimeSliderLMouseClick));

                //Sleep
                Thread.Sleep(500);

                // Resetting this flag is what lets the next OpenFileProcess get past its guard.
                _isFileOpened = false;
            }

            ui_sldTimeSlider.IsEnabled = false;
            ui_sldFullScreenTimeSlider.IsEnabled = false;

            _playState = PlayingState.Idle;

            MoviePlayer_default.Visibility = Visibility.Visible;
        }

        #endregion

        #region CheckIsExistFile
        /// <summary>
        /// File.Exists returns false, without throwing, for a null or empty path, a missing file or
        /// a path the process cannot access.
        /// </summary>
        private bool CheckIsExistFile(string fileName)
        {
            return File.Exists(fileName);
        }
        #endregion

        #region OpenFileProcess
        /// <summary>
        /// 파일을 열고 재생 시키는 함수.
        /// </summary>
        private void OpenFileProcess()
        {
            try
            {
                // When a file is already open the call does nothing; a file opens only after
                // mediaClose has cleared _isFileOpened.
                if (_isFileOpened == true)
                {
                    return;
                }

                SetScreenRatio(0);

                mediaClose();

                //플레이 리스트의 길이를 가져온다
                if (_tempPlayList.Rows.Count > 0)
                {
                    
                    // Only the first row whose FilePath equals the current file and whose Time is
                    // still "00:00:00" gets its duration filled in.
                    foreach (DataRow row in _tempPlayList.Rows)
                    {
                        if (row["FilePath"].ToString() == _videoFileName && row["Time"].ToString() == "00:00:00")
                        {
                            double videoLength = GetVideoTime(_videoFileName);
                            // Seconds are turned into ticks at 10,000,000 per second. For example,
                            // 3725.4 seconds gives 37,254,000,000 ticks, which is 1 h 2 min 5 s
                            // and is stored as "01:02:05".
                            TimeSpan ts = new TimeSpan(Convert.ToInt64(videoLength * 10000000));
                            string strResult = String.Format("{0:00}", ts.Hours) + ":" + String.Format("{0:00}", ts.Minutes) + ":" + String.Format("{0:00}", ts.Seconds);
                            row["Time"] = strResult;
                            break;
                        }
                    }
                }

                // Both subtitle lines are cleared, and any previous caption object is closed,
                // before the new file's caption is created.
                ui_txtSmiView.Text = string.Empty;
                ui_txtShadeSmiView.Text = string.Empty;

                if (_caption != null)
                {
                    _caption.CaptionClose();
                    _caption = null;
                }

                // The hook is attached at most once per open. This needs the control to be shown
                // in a window, because PresentationSource.FromVisual returns null otherwise.
                if (_hWndSource == null)
                {
                    _hWndSource = PresentationSource.FromVisual(this) as HwndSource;
                    _hWndSource.AddHook(new HwndSourceHook(WndProc));
                    WindowPtr = _hWndSource.Handle;
                }

                // The caption object gets the file name and the window handle; WndProc later
                // passes WM_GRAPHNOTIFY's lParam to it.
                _caption = new CaptionLibrary(_videoFileName, WindowPtr);
                VideoInfo vi = new VideoInfo(_videoFileName);
                // GetVideoInfo fills vi by reference, and only its codec is kept.
                _FileManager.GetVideoInfo(ref vi, false);
                _currentVideoCodec = vi.VideoCodec;

                ui_metVideoView.IsWMVFormat = false;
                ui_metVideoView.Source = new Uri(_videoFileName);
                // The state becomes Play and the file counts as open only after Play returns. If
                // any earlier step throws, _isFileOpened stays false and the error is only logged.
                ui_metVideoView.Play();
                _playState = PlayingState.Play;
                _isFileOpened = true;

                TraceLog("OpenFileProcess", "VideoFileName :" + _videoFileName, LOG_LEVEL.DEBUG);
            }
            catch (Exception e)
            {
                // Every exception is logged at error level and swallowed, so the caller gets no
                // sign that the open failed.
                TraceLog("OpenFileProcess", "File Open Error: " + e.Message, LOG_LEVEL.ERROR);
            }
        }
        #endregion

        #region UpdateTimeStatus
        /// <summary>
        /// MediaPosition is read as ticks. The sliders get whole seconds and the labels get
        /// "hh:mm:ss". For example, 754,000,000 ticks (75.4 s) sets the sliders to 75 and the text
        /// to "00:01:15"; the fraction is dropped.
        /// </summary>
        private void UpdateTimeStatus(Boolean timeSliderUpdate)
        {
            if (_playState != PlayingState.Idle)
            {
                TimeSpan ts = new TimeSpan(ui_metVideoView.MediaPosition);

                if (timeSliderUpdate)
                {
                    ui_sldTimeSlider.Value = (ts.Hours * 60 * 60) + (ts.Minutes * 60) + ts.Seconds;
                    //FullScrene Slider값도 바꿀 수 있도록
                    ui_sldFullScreenTimeSlider.Value = (ts.Hours * 60 * 60) + (ts.Minutes * 60) + ts.Seconds;
                }

                ui_tbkVideoCurrentTimeStatus.Text = String.Format("{0:00}", ts.Hours) + ":" + String.Format("{0:00}", ts.Minutes) + ":" + String.Format("{0:00}", ts.Seconds);
                //KID(동영상 길이 현재시간표시)
                ui_lblCurrentTimeStatus.Content = (String.Format("{0:00}", ts.Hours) + ":" + String.Format("{0:00}", ts.Minutes) + ":" + String.Format("{0:00}", ts.Seconds));
            }
        }
        #endregion

        #region DeleteVideoList
        private void DeleteVideoList()
        {
            // The playing index is captured before any rows are removed, so the next item can take
            // the same position afterwards.
            DataGridControl grdControl = GetCurrentDataGridControl();
            DataTable dataTable = GetCurrentDataTable();
            int currentPlayingIndex = GetPlayingDataIndexFromGridControl();
            bool isPlayingItem = false;

            if (grdControl.Items.Count > 0 && grdControl.SelectedIndex >= 0)
            {
                // Because && binds tighter than ||, the dialog is skipped when the "don't ask
                // again" flag is true. Otherwise only a Yes answer proceeds, and the dialog writes
                // that flag back through its out parameter.
                if (_isNotShowDeletePopupChecked != null && _isNotShowDeletePopupChecked.Value == true || WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, Res.CMN_Question, Res.CTM_Delete_Selected_Files, string.Empty,
                MessageBoxOption.YesNoCancel, null, out _isNotShowDeletePopupChecked, false, Res.CMN_NoQuestionLater) == MessageBoxResult.Yes)
                {
                    // The deletion runs later on the dispatcher, after this method returns. The
                    // EnableNextPrevButton call at the end therefore runs first, and
                    // UpdateVideoFileList refreshes the buttons again after each removal.
                    this.Dispatcher.BeginInvoke(new System.Action(
                        () =>
                        {
                            if (_playState != PlayingState.Idle)
                            {
                                // Checks whether the file now playing is among the selected rows,
                                // so playback can move on after it is deleted.
                                foreach (DataRowView dataRowView in grdControl.SelectedItems)
                                {
                                    if (dataRowView["FilePath"].ToString() == _videoFileName)
                                    {
                                        isPlayingItem = true;
                                        break;
                                    }
                                }
                            }

                            //Data List UPdate
                            if (grdControl.SelectedIndex >= 0)
                            {
                                // Rows are removed one at a time, always the first selected one.
                                // The loop ends only because removing a row from the table also
                                // drops it from SelectedItems.
                                while (grdControl.SelectedItems.Count > 0)
                                {
                                    DataRowView dataTableSelectedItem = grdControl.SelectedItems[0] as DataRowView;
                                    dataTable.Rows.Remove(dataTableSelectedItem.Row);
                                    UpdateVideoFileList(false);

                                }
                            }
                         
                            // The grid and the table are fetched again, because the rows changed
                            // above.
                            grdControl = GetCurrentDataGridControl();
                            dataTable = GetCurrentDataTable();
                            if (isPlayingItem == true)
                            {
                                grdControl.SelectedIndex = -1;
                                ui_txtSmiView.Text = string.Empty;
                                ui_txtShadeSmiView.Text = string.Empty;
                                mediaClose();
                                System.Threading.Thread.Sleep(500);

                                if (grdControl.Items.Count > 0)
                                {
                                    // The same position is reselected and now holds the row that
                                    // followed the deleted one. If the list got shorter than that,
                                    // the last row is taken instead; for example, with the playing
                                    // index at 4 and 3 rows left, index 2 is selected.
                                    if (currentPlayingIndex > grdControl.Items.Count - 1)
                                    {
                                        grdControl.SelectedIndex = grdControl.Items.Count - 1;
                                    }
                                    else
                                    {
                                        grdControl.SelectedIndex = currentPlayingIndex;
                                    }

                                    // ItemArray[3] is the FilePath column of the table layout
                                    // built in InitMembers.
                                    _videoFileName = (grdControl.SelectedItem as DataRowView).Row.ItemArray[3].ToString();
                                    OpenFileProcess();
                                }
                                else
                                {
                                    ui_btnTogglePlayPause.IsChecked = false;
                                    ui_btnPlayPause.Content = ">>";
                                }
                            }

                            // Once the table is empty, the title animation stops, the state goes
                            // to Idle, the start guide shows and the current file name is cleared.
                            if (dataTable.Rows.Count <= 0)
                            {
                                ui_tbkFileNameStatusBar.HorizontalAlignment = HorizontalAlignment.Center;
                                _titleStoryBoard.Stop(this);
                                _playState = PlayingState.Idle;

                                ui_tbkFileNameStatusBar.Text = Res.CMN_ListEmptyTitle;
                                ui_tbkFileName.Text = string.Empty;
                                ui_grdStartGuide.Visibility = Visibility.Visible;
                                _videoFileName = string.Empty;
                            }
                        }
                       ));

                }
            }
            else
            {
                // With nothing selected or an empty list, only an information box appears and the
                // method returns before updating the buttons.
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.INFOMATION, Res.IVW_PleaseSelectImage, Res.CMN_Warning, MessageBoxOption.OK);
                return;
            }
            EnableNextPrevButton();
        }
        #endregion

        #region CheckSameItem
        private bool CheckSameItem(string videoItem)
        {
            DataTable dataTable = GetCurrentDataTable();

            foreach (DataRow item in dataTable.Rows)
            {
                // Compares the path with the FilePath column using exact, case-sensitive equality,
                // so paths that differ only in letter case count as different items.
                if (videoItem == item[3].ToString())
                    return true;
            }

            return false;
        }
        #endregion

        #region CheckNMoveVideoWidgetPosition

        private void CheckNMoveVideoWidgetPosition()
        {
            //VideoPlayer Video Widget 좌표수정
            System.Windows.Size size = _videoSubFrame.MainCanvasSize;

            // If the frame's bottom edge lies below the canvas, the frame is moved up until its
            // bottom touches the canvas. For example, with a canvas height of 700, a frame height
            // of 300 and a top of 500, the top becomes 400; a frame taller than the canvas gets a
            // top of 0.
            if (Canvas.GetTop(_videoSubFrame) + _videoSubFrame.Height > size.Height)
            {
                if (size.Height - _videoSubFrame.Height > 0)
                {
                    _videoSubFrame.Top = size.Height - _videoSubFrame.Height;
                }
                else
                {
                    _videoSubFrame.Top = 0;
                }
            }
        }

        #endregion

        #region ResizeVideoSize
        /// <summary>
        /// 동영상 외형틀 Resize
        /// </summary>
        /// <param name="ratio">Medium, Small, Large 일때 0.5, 1.0, 2.0</param>
        private void ResizeVideoSize(double ratio)
        {
            // Resizing happens only while a file is loaded and the frame is not maximized. A
            // natural size of zero, when no video dimensions are known yet, ends the method.
            if (_playState != PlayingState.Idle && !_videoSubFrame.IsMaximized)
            {
                if (ui_metVideoView.NaturalVideoWidth <= 0 || ui_metVideoView.NaturalVideoHeight <= 0)
                    return;

                //Default
                double prevWidth = _videoSubFrame.Width;
                double prevHeight = _videoSubFrame.Height;
                // The media row gets the natural height times the ratio, but never less than 220
                // pixels.
                double heightOffset = ui_metVideoView.NaturalVideoHeight * ratio;

                if (heightOffset < 220)
                {
                    heightOffset = 220;
                }

                if (_isAutoHideController)
                {
                    // With auto-hide on and the control panel row collapsed to 0, the controller's
                    // height is added to the media row so the frame keeps room for it.
                    if (ui_rdfControlPanelArea.Height.Value == 0.0)
                    {
                        heightOffset += _ControllerHeight;
                    }
                }

                prevWidth = ui_metVideoView.NaturalVideoWidth * ratio;
                // The new frame height is the new media height plus the frame's other rows, which
                // are the old frame height minus the old media area height. For example, a 640x360
                // video at ratio 1.0, with a frame of 500 and a media area of 220, gives a frame
                // of 360 + 280 = 640 and a width of 640.
                prevHeight = (heightOffset) + prevHeight - (ui_rdfMediaArea.ActualHeight);


                ui_rdfMediaArea.Height = new GridLength(heightOffset, GridUnitType.Pixel);
                // The other row keeps its current pixel height, stored as a star weight.
                ui_RowDefinition.Height = new GridLength(ui_RowDefinition.ActualHeight, GridUnitType.Star);

                System.Windows.Size videoFrameMaxSize = _videoSubFrame.MainCanvasSize;
                // maxHeight is the part of the frame outside the media row (280 in the example
                // above), and it is held constant while clamping.
                double maxHeight = prevHeight - heightOffset;

                // When the frame is wider than the canvas, the width is capped and the heights
                // follow the aspect ratio. For example, with a canvas width of 600, the media row
                // becomes 360 × 600 / 640 = 337.5 and the frame becomes 617.5.
                if (prevWidth > videoFrameMaxSize.Width)
                {
                    prevWidth = videoFrameMaxSize.Width;
                    prevHeight = (ui_metVideoView.NaturalVideoHeight * prevWidth / ui_metVideoView.NaturalVideoWidth) + maxHeight;
                    ui_rdfMediaArea.Height = new GridLength((ui_metVideoView.NaturalVideoHeight * prevWidth / ui_metVideoView.NaturalVideoWidth), GridUnitType.Pixel);
                }

                // The frame is kept at least 100 pixels shorter than the canvas, and the width is
                // recomputed from the media height that remains. For example, with a canvas height
                // of 600, the frame becomes 500, the media row 220 and the width 640 × 220 / 360 ≈
                // 391.1, and the frame moves to the top.
                if (prevHeight > videoFrameMaxSize.Height - 100)
                {
                    prevHeight = videoFrameMaxSize.Height - 100;
                    prevWidth = (ui_metVideoView.NaturalVideoWidth * (prevHeight - maxHeight) / ui_metVideoView.NaturalVideoHeight);
                    ui_rdfMediaArea.Height = new GridLength((ui_metVideoView.NaturalVideoHeight * prevWidth / ui_metVideoView.NaturalVideoWidth), GridUnitType.Pixel);
                    _videoSubFrame.Top = 0;
                }

                _videoSubFrame.Width = prevWidth;
                _videoSubFrame.Height = prevHeight;
                // When _isOpen is true, the minimum height leaves out the other row's star value,
                // which was set to its pixel height above; otherwise the minimum is fixed at 389.
                if (_isOpen)
                {
                    _videoSubFrame.MinHeight = prevHeight - ui_RowDefinition.Height.Value;
                }
                else
                {
                    _videoSubFrame.MinHeight = 389;
                }

                // This applies the same bottom-edge correction as CheckNMoveVideoWidgetPosition,
                // using the new frame size.
                if (Canvas.GetTop(_videoSubFrame) + _videoSubFrame.Height > videoFrameMaxSize.Height)
                {
                    if (videoFrameMaxSize.Height - _videoSubFrame.Height > 0)
                    {
                        _videoSubFrame.Top = videoFrameMaxSize.Height - _videoSubFrame.Height;
                    }
                    else
                    {
                        _videoSubFrame.Top = 0;
                    }
                }

                if (!_isOpen)
                {
                    // When _isOpen is false, the media row becomes a star row with the same
                    // number, so it shares the space proportionally with the other star row.
                    ui_rdfMediaArea.Height = new GridLength(ui_rdfMediaArea.Height.Value, GridUnitType.Star);
                }

            }
        }
        #endregion
    }
}
