/*
 * Code-behind for the DLNA player control, which shows either a video surface or a still image and
 * hosts the normal and full-screen playback controls; warning 1591 (missing XML doc comments) is
 * silenced for the whole file. The constructor registers this instance with the PlayerManager
 * singleton, binds the information grid and border to the shared PlayerInfo, and wires video,
 * mouse and layout handlers. Video-view events write PlayerManager.VideoState and, on open,
 * publish duration and position, then start _timerHandler. For photos, _imageView's Margin acts as
 * the pan offset: mouse drags on the image or on a thumbnail navigator change it, and
 * LayoutUpdated clamps it and keeps the navigator rectangle in step.
 */
#pragma warning disable 1591

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CalleVex.Widget.DLNA.Player {
    
    
    /// <summary>
    /// DLNAPlayer
    /// </summary>
    public partial class DLNAPlayer : System.Windows.Controls.UserControl {
        
        /// <summary>
        /// Alias of ui_ImageView set in the constructor; its Margin, measured inside the player
        /// border, is the pan offset of the picture.
        /// </summary>
        public System.Windows.Controls.Image _imageView;
        /// <summary>
        /// Snapshot of _imageView.Margin taken when a drag starts, so each MouseMove rebuilds the
        /// margin from this fixed origin plus the total pointer delta instead of adding up small
        /// steps.
        /// </summary>
        public Thickness _imageSourceMargin;
        /// <summary>
        /// Alias of ui_VideoView set in the constructor; its Media* events drive VideoState.
        /// </summary>
        public DLNAMediaUriElement _videoView;
        /// <summary>
        /// Started at the end of the MediaOpened handler; if it is still null then, Start throws,
        /// the catch there logs it, and SetEnableControl(true) is skipped as well.
        /// </summary>
        public System.Windows.Threading.DispatcherTimer _timerHandler;
        /// <summary>
        /// Stopped, together with clearing _checkObj, when the pointer leaves while full-screen
        /// controls are showing.
        /// </summary>
        public System.Windows.Threading.DispatcherTimer _timerCheck;
        public System.Windows.Threading.DispatcherTimer _timerDelete;
        public System.Windows.Threading.DispatcherTimer _timerRatio;
        public System.Windows.Threading.DispatcherTimer _timerSlideShow;
        public System.Windows.Threading.DispatcherTimer _timerClose;
        public Thickness _preMargins;
        public WindowState _preWindowState;
        public ResizeMode _preResizeMode;
        /// <summary>
        /// Set true on MouseEnter and MouseMove over the border, and false only in the leave
        /// handler when full-screen controls were visible.
        /// </summary>
        public bool _IsMouseOver = false;
        /// <summary>
        /// Cleared alongside stopping _timerCheck in the leave handler.
        /// </summary>
        public object _checkObj = null;
        /// <summary>
        /// Pointer position relative to this control when an image drag begins.
        /// </summary>
        public Point _ptMouseDown = default(Point);
        /// <summary>
        /// Current drag delta. For an image drag it is start minus now, in control units; for a
        /// thumbnail drag it is now minus start, scaled to image pixels. Both are subtracted from
        /// Left and added to Right, so dragging the image moves it with the pointer while dragging
        /// the thumbnail moves the view the other way.
        /// </summary>
        public Point _ptMouseMove = default(Point);
        /// <summary>
        /// Running pan total: the delta of each finished drag is added on button-up, and a click on
        /// the thumbnail overwrites it with the click's offset from the thumbnail centre.
        /// </summary>
        public Point _ptImageMoving = default(Point);
        /// <summary>
        /// Grab point of a drag. For the navigator panel it is relative to ui_spnMainImgNavi; for
        /// the thumbnail it is relative to ui_imgCurrViewNavigator.
        /// </summary>
        public Point _ptNaviDragStart = default(Point);
        /// <summary>
        /// In Fit mode, a resize calls CalcImageRect and the navigator stays hidden; Hundred
        /// disables mouse panning of the image.
        /// </summary>
        public Global._enumFitMode _imageFit = Global._enumFitMode.Fit;
        public Global._enumFitMode _OrgimageFit = Global._enumFitMode.Fit;
        /// <summary>
        /// Set to BassManager.Instance in the constructor; the same instance gets the volume and
        /// preset calls and the EndPositionEvent handler.
        /// </summary>
        public CalleVex.Media.Play.BassManager _bassManager = null;
        public readonly CalleVex.Media.Play.SpectrumAnalyzer _spectrumAnalizer = new CalleVex.Media.Play.SpectrumAnalyzer();
        public int _spectrumHeight = 100;
        public int _spectrumBands = 20;
        public double _videoZoomFactor = 0.0;
        public double _OrgvideoZoomFactor = 0.0;
        public double _sliderPos = 0.0;
        public double _sliderBufferingPos = 0.0;
        /// <summary>
        /// Inset on every side of ui_PlayerBorder; throughout the file the usable area is
        /// ActualWidth - 2*_playerMargin by ActualHeight - 2*_playerMargin. With the default 0 it
        /// is the whole border.
        /// </summary>
        public int _playerMargin = 0;
        /// <summary>
        /// Set by the navigator close button; once true, LayoutUpdated keeps the navigator panel
        /// hidden. Nothing in this file sets it back to false.
        /// </summary>
        public bool _NavigationClosed = false;

        /// <summary>
        /// Order matters: InitializeComponent must run before the ui_* elements are read, and the
        /// timers and context menu are initialised last, after this instance is stored in
        /// PlayerManager.
        /// </summary>
        public DLNAPlayer() {
            // Creates the XAML elements; every ui_* field is null before this call.
            this.InitializeComponent();
            // 키 바인딩을 추가
            this.CommandBindings.Add(PlayerManager.Instance.cb_DLNA_PLAYER_EXIT);
            this.CommandBindings.Add(PlayerManager.Instance.cb_CMD_DLNA_PLAYER_FULLSCREEN);
            
            // Keep short references to the two media elements that the handlers below use.
            _videoView = ui_VideoView;
            _imageView = ui_ImageView;
            
            _bassManager = CalleVex.Media.Play.BassManager.Instance;
            // Registers this control as the singleton's player, which is how the MediaOpened
            // handler reaches playerControl and ui_VideoView through
            // PlayerManager.Instance.dlnaPlayer.
            PlayerManager.Instance.dlnaPlayer = this;
            // Both elements share one PlayerInfo object, so bindings such as
            // FullscreenControlVisibility follow changes made anywhere through PlayerManager.
            this.ui_grdInformation.DataContext = PlayerManager.Instance.PlayerInfo;
            this.ui_PlayerBorder.DataContext = PlayerManager.Instance.PlayerInfo;
            // Starts stopped with the generic MediaEtc type, so the photo and video branches of
            // the size and layout handlers stay idle until another type is set.
            PlayerManager.Instance.PlayState = Global._enumPlayState.StateStop;
            PlayerManager.Instance.MediaType = Global._enumMediaType.MediaEtc;
            // The BASS output and the video element both start at full volume (1.0).
            _bassManager.SetVolume(1.0);
            this._videoView.Volume = 1.0;
            this._videoView.ScreenRatio = 0;
            // The image and its thumbnail start at 1×1 with zero margins; positive sizes let the
            // Width/Height guard in LayoutUpdated pass once a source arrives.
            this._imageView.Width = 1.0;
            this._imageView.Height = 1.0;
            this._imageView.Margin = new System.Windows.Thickness(0, 0, 0, 0);
            this.ui_imgCurrViewNavigator.Width = 1.0;
            this.ui_imgCurrViewNavigator.Height = 1.0;
            this.ui_imgCurrViewNavigator.Margin = new System.Windows.Thickness(0, 0, 0, 0);
            // Selects equalizer preset 0 on the BASS manager.
            _bassManager.SetPreset(0);
            // Full-screen controls start visible only if PlayerInfo already says full screen, and
            // the information grid takes the same visibility.
            PlayerManager.Instance.PlayerInfo.FullscreenControlVisibility = PlayerManager.Instance.PlayerInfo.FullScreen ? Visibility.Visible : Visibility.Collapsed;
            this.ui_grdInformation.Visibility = PlayerManager.Instance.PlayerInfo.FullscreenControlVisibility;
            this.ContextMenuOpening += new System.Windows.Controls.ContextMenuEventHandler(this.DLNAPlayerContextMenuOpening);
            // The handler is attached with a new delegate; removeEndPositionEvent detaches it by
            // building an equal delegate (same target and method).
            this._bassManager.EndPositionEvent += new CalleVex.Media.Play.BassManager.EndPositionHandler(this._bassManager_EndPositionEvent);
            ui_PlayerBorder.SizeChanged += new SizeChangedEventHandler(PlayerBorderSizeChanged);
            MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(DLNAPlayer_MouseDoubleClick);
            // All six video-view events are handled below; each records a VideoState, and opened,
            // failed and ended also call into PlayerManager.
            _videoView.MediaOpened += this._videoView_MediaOpened;
            _videoView.MediaEnded += this._videoView_MediaEnded;
            _videoView.MediaFailed += this._videoView_MediaFailed;
            _videoView.MediaClosed += this._videoView_MediaClosed;
            _videoView.MediaInitialized += this._videoView_MediaInitialized;
            _videoView.MediaLicenseFailed += this._videoView_MediaLicenseFailed;
            // Image drag-to-pan: down records the origin and captures the mouse, move rewrites the
            // margin, up accumulates and releases.
            ui_ImageView.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(ui_ImageView_MouseLeftButtonDown);
            ui_ImageView.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(ui_ImageView_MouseLeftButtonUp);
            ui_ImageView.MouseMove += new System.Windows.Input.MouseEventHandler(ui_ImageView_MouseMove);
            ui_ImageView.LayoutUpdated += new System.EventHandler(ui_ImageView_LayoutUpdated);
            // Dragging the navigator panel itself around the border.
            ui_spnMainImgNavi.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(ui_spnMainImgNavi_MouseLeftButtonDown);
            ui_spnMainImgNavi.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(ui_spnMainImgNavi_MouseLeftButtonUp);
            ui_spnMainImgNavi.MouseMove += new System.Windows.Input.MouseEventHandler(ui_spnMainImgNavi_MouseMove);
            
            // Clicking or dragging inside the thumbnail grid to move the visible region of the
            // image.
            ui_grdMainImgNavi.MouseLeftButtonDown += new MouseButtonEventHandler(ui_grdMainImgNavi_MouseLeftButtonDown);
            ui_grdMainImgNavi.MouseLeftButtonUp += new MouseButtonEventHandler(ui_grdMainImgNavi_MouseLeftButtonUp);
            ui_grdMainImgNavi.MouseMove += new MouseEventHandler(ui_grdMainImgNavi_MouseMove);

            ui_PlayerBorder.MouseMove += new MouseEventHandler(ui_PlayerBorder_MouseMove);
            // MainWindow.MouseLeave is attached from Loaded rather than here; the Loaded handler
            // removes itself so this happens once.
            Loaded += new RoutedEventHandler(DLNAPlayer_Loaded);
            ui_PlayerBorder.MouseEnter += new MouseEventHandler(ui_PlayerBorder_MouseEnter);
            PlayerManager.Instance.InitializeTimer();
            PlayerManager.Instance.InitContextMenu();
        }
        
        /// <summary>
        /// Detaches itself first so a later Loaded event cannot add a second MouseLeave handler;
        /// when MainWindow is null, no leave handler is attached at all.
        /// </summary>
        void DLNAPlayer_Loaded(object sender, RoutedEventArgs args)
        {
            this.Loaded -= new RoutedEventHandler(DLNAPlayer_Loaded);
            if (System.Windows.Application.Current.MainWindow != null)
                System.Windows.Application.Current.MainWindow.MouseLeave += new MouseEventHandler(ui_PlayerBorder_MouseLeave);
        }
        
        
        
        /// <summary>
        /// Runs when BASS reports the end of the track; it only marks the player stopped, and any
        /// exception is logged and swallowed.
        /// </summary>
        private void _bassManager_EndPositionEvent()
        {
            try
            {
                PlayerManager.Instance.PlayState = Global._enumPlayState.StateStop;
            }
            catch (Exception e)
            { Global.DebugLog(e.ToString()); }
        }
        
        /// <summary>
        /// Order: mark the video ended, then StopMedia(false), then StopMediaByPlayer; an exception
        /// in either stop call is logged and the rest is skipped.
        /// </summary>
        private void _videoView_MediaEnded(object sender, RoutedEventArgs e)
        {
            try
            {
                Global.DebugLog("_videoView_MediaEnded");
                PlayerManager.Instance.VideoState = Global._enVideoState.VideoEnded;
                PlayerManager.Instance.StopMedia(false);
                PlayerManager.Instance.StopMediaByPlayer();
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }
        
        /// <summary>
        /// Failed opens and license failures take the same path: VideoFailed, then PlayFailed.
        /// Unlike the other handlers, neither is wrapped in try/catch.
        /// </summary>
        private void _videoView_MediaFailed(object sender, CalleVex.VideoPlayerLibrary.VideoPlayerMediaKit.DirectShow.MediaPlayers.MediaFailedEventArgs e)
        {
            Global.DebugLog("Failed video opened...");
            PlayerManager.Instance.VideoState = Global._enVideoState.VideoFailed;
            PlayerManager.Instance.PlayFailed();
        }

        private void _videoView_MediaLicenseFailed(object sender, RoutedEventArgs e)
        {
            Global.DebugLog("_videoView_MediaLicenseFailed");
            PlayerManager.Instance.VideoState = Global._enVideoState.VideoFailed;
            PlayerManager.Instance.PlayFailed();
        }
        
        /// <summary>
        /// Initialized and closed only record the state; they trigger no playback action.
        /// </summary>
        private void _videoView_MediaInitialized(object sender, RoutedEventArgs e)
        {
            Global.DebugLog("_videoView_MediaInitialized");
            PlayerManager.Instance.VideoState = Global._enVideoState.VideoInitialized;
        }
        
        private void _videoView_MediaClosed(object sender, RoutedEventArgs e)
        {
            Global.DebugLog("_videoView_MediaClosed");
            PlayerManager.Instance.VideoState = Global._enVideoState.VideoClosed;
        }
        
        /// <summary>
        /// The work is marshalled synchronously onto the application dispatcher, because it touches
        /// UI elements and PlayerInfo.
        /// </summary>
        private void _videoView_MediaOpened(object sender, RoutedEventArgs e)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                new Action(() =>
                {
                    try
                    {
                        Global.DebugLog("_videoView_MediaOpended");
                        PlayerManager.Instance.VideoState = Global._enVideoState.VideoOpened;

                        // A duration of zero or less counts as a failed open: PlayFailed runs and
                        // the return skips the timer start and control enabling below.
                        if (_videoView.MediaDuration <= 0)
                        {
                            PlayerManager.Instance.PlayFailed();
                            return;
                        }

                        // A media item not yet marked playable is flagged playable once it opens,
                        // except in DMR_PLAYER and ETC_PLAYER modes, where the flag is left
                        // unchanged.
                        if (PlayerManager.Instance.PlayingMedia != null)
                        {
                            if (!PlayerManager.Instance.PlayingMedia.IsPlayable)
                            {
                                if (PlayerManager.Instance.PlayMode != PlayerManager.PlayerMode.DMR_PLAYER &&
                                       PlayerManager.Instance.PlayMode != PlayerManager.PlayerMode.ETC_PLAYER)
                                    PlayerManager.Instance.PlayingMedia.IsPlayable = true;
                            }
                        }

                        // Integer division by 10000 drops the last four digits: 1,800,000,000
                        // becomes 180,000, which is milliseconds if the duration is in
                        // DirectShow's 100-nanosecond units.
                        PlayerManager.Instance.PlayerInfo.MediaDuration = _videoView.MediaDuration / (long)10000;
                        // GetTimeString receives the raw, undivided position and duration, unlike
                        // MediaDuration above.
                        PlayerManager.Instance.PlayerInfo.StringPosition = PlayerManager.GetTimeString(_videoView.MediaPosition);
                        PlayerManager.Instance.PlayerInfo.StringDuration = PlayerManager.GetTimeString(_videoView.MediaDuration);

                        // The video is sized before the play state is set to StatePlay.
                        PlayerManager.Instance.CalcVideoSize();
                        PlayerManager.Instance.SetPlayState(Global._enumPlayState.StatePlay);
                        // The player window is revealed only when it is not already visible; then
                        // the video view is shown, the title radio is checked, and the spectrum
                        // radio is unchecked and disabled.
                        System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                            {

                                if (!(PlayerManager.Instance.PlayerInfo.PlayerWindowVisibility == Visibility.Visible))
                                {
                                    PlayerManager.Instance.PlayerInfo.PlayerWindowVisibility = Visibility.Visible;
                                    PlayerManager.Instance.dlnaPlayer.ui_VideoView.Visibility = Visibility.Visible;
                                    PlayerManager.Instance.dlnaPlayer.playerControl.ui_rdbTitle.IsChecked = true;
                                    PlayerManager.Instance.dlnaPlayer.playerControl.ui_rdbSpectrum.IsChecked = false;
                                    PlayerManager.Instance.dlnaPlayer.playerControl.ui_rdbSpectrum.IsEnabled = false;
                                }
                            }));

                        // Subtitles are loaded and started only when the path is non-empty and the
                        // file exists; the sync offset is reset to 0 whether or not a file was
                        // loaded.
                        if (!string.IsNullOrEmpty(PlayerManager.Instance.PlayerInfo.SubTitlePath) && System.IO.File.Exists(PlayerManager.Instance.PlayerInfo.SubTitlePath))
                        {
                            PlayerManager.Instance.VideoPlayerManager.openCaptionFile(PlayerManager.Instance.PlayerInfo.SubTitlePath);
                            PlayerManager.Instance.VideoPlayerManager.Caption.CaptionPlay();
                        }
                        PlayerManager.Instance.VideoPlayerManager.SubtitleSync = 0;
                        // Runs only after everything above succeeded; an exception earlier in the
                        // block skips both the timer and SetEnableControl(true) and is only
                        // logged.
                        _timerHandler.Start();
                        PlayerManager.Instance.SetEnableControl(true);
                    }
                    catch (Exception ex)
                    {
                        Global.DebugLog(ex.ToString());
                    }
                }));
        }
        
        /// <summary>
        /// Reacts only while the player window is visible: photos are refitted or recentred and the
        /// navigator is moved with the border, and videos are resized.
        /// </summary>
        private void PlayerBorderSizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            if (PlayerManager.Instance.PlayerInfo.PlayerWindowVisibility == Visibility.Visible)
            {
                if (PlayerManager.Instance.MediaType == Global._enumMediaType.MediaPhoto)
                {
                    // Fit mode lets CalcImageRect recompute the rectangle; otherwise the margins
                    // are shifted to absorb the size change, keeping the current pan.
                    if (_imageFit == Global._enumFitMode.Fit)
                        PlayerManager.Instance.CalcImageRect();
                    else
                    {
                        // Both opposite sides shift by half the overflow, where overflow = width +
                        // left + right - usable width. Example: width 1000, margins -200/-200,
                        // usable 500 → overflow 100, so the margins become -250/-250 and
                        // 1000-250-250 = 500 again; the Left-Right difference, i.e. the pan, is
                        // unchanged.
                        var org = _imageView.Margin;
                        _imageView.Margin = new Thickness(org.Left - (_imageView.ActualWidth + _imageView.Margin.Left + _imageView.Margin.Right - (ui_PlayerBorder.ActualWidth - _playerMargin * 2)) / 2,
                                                          org.Top - (_imageView.ActualHeight + _imageView.Margin.Top + _imageView.Margin.Bottom - (ui_PlayerBorder.ActualHeight - _playerMargin * 2)) / 2,
                                                          org.Right - (_imageView.ActualWidth + _imageView.Margin.Left + _imageView.Margin.Right - (ui_PlayerBorder.ActualWidth - _playerMargin * 2)) / 2,
                                                          org.Bottom - (_imageView.ActualHeight + _imageView.Margin.Top + _imageView.Margin.Bottom - (ui_PlayerBorder.ActualHeight - _playerMargin * 2)) / 2);
                    }

                    // The navigator panel keeps its relative position: left 100 at width 800
                    // becomes 125 at width 1000. With a previous width of 0 the old left is kept,
                    // avoiding a division by zero.
                    double left;
                    if (e.PreviousSize.Width != 0)
                        left = ui_spnMainImgNavi.Margin.Left * e.NewSize.Width / e.PreviousSize.Width;
                    else
                        left = ui_spnMainImgNavi.Margin.Left;
                    // Clamped inside the border: below _playerMargin it becomes _playerMargin;
                    // past the right test (which allows 10 pixels of slack) it is set to border
                    // width - 2*_playerMargin - panel width.
                    if (left < _playerMargin)
                        left = _playerMargin;
                    else if (left > ui_PlayerBorder.ActualWidth - 2 * _playerMargin - ui_spnMainImgNavi.ActualWidth - 10)
                        left = ui_PlayerBorder.ActualWidth - 2 * _playerMargin - ui_spnMainImgNavi.ActualWidth;

                    // The same proportional move and clamp on the vertical axis.
                    double top;
                    if (e.PreviousSize.Height != 0)
                        top = ui_spnMainImgNavi.Margin.Top * e.NewSize.Height / e.PreviousSize.Height;
                    else
                        top = ui_spnMainImgNavi.Margin.Top;
                    if (top < _playerMargin)
                        top = _playerMargin;
                    else if (top > ui_PlayerBorder.ActualHeight - 2 * _playerMargin - ui_spnMainImgNavi.ActualHeight - 10)
                        top = ui_PlayerBorder.ActualHeight - 2 * _playerMargin - ui_spnMainImgNavi.ActualHeight;

                    // The panel is positioned by its left and top margins only; right and bottom
                    // are 0.
                    ui_spnMainImgNavi.Margin = new Thickness(left, top, 0, 0);
                }
                else if (PlayerManager.Instance.MediaType == Global._enumMediaType.MediaVideo)
                {
                    // For video, a size change only asks PlayerManager to recompute the video
                    // size.
                    PlayerManager.Instance.CalcVideoSize();
                }
            }
        }
        
        /// <summary>
        /// A left double-click calls FullScreenPlayer only while media is not stopped and the
        /// window is visible, the pointer is over the player border, and it is not on the
        /// full-screen control bar or a visible navigator panel; sound-only media never triggers
        /// it.
        /// </summary>
        private void DLNAPlayer_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.ButtonState == e.LeftButton)
            {
                if (PlayerManager.Instance.PlayState != Global._enumPlayState.StateStop)
                {
                    if (PlayerManager.Instance.PlayerInfo.PlayerWindowVisibility == Visibility.Visible)
                    {
                        bool cond = true;
                        if (PlayerManager.Instance.PlayerInfo.FullScreen)
                        {
                            // In full screen, a pointer outside the border or over the control
                            // bar, checked only at positive coordinates relative to that bar,
                            // blocks the call.
                            if (!ui_PlayerBorder.IsMouseOver)
                                cond = false;
                            Point _mpos = System.Windows.Input.Mouse.GetPosition(fullScreenPlayerControl);
                            if (_mpos.X > 0 && _mpos.Y > 0)
                            {
                                if (fullScreenPlayerControl.IsMouseOver)
                                {
                                    cond = false;
                                }
                            }
                        }
                        else
                        {
                            if (!ui_PlayerBorder.IsMouseOver)
                                cond = false;
                        }
                        if (cond)
                        {
                            if (ui_spnMainImgNavi.Visibility == Visibility.Visible)
                            {
                                // A double-click on the navigator panel is consumed without
                                // action.
                                if (ui_spnMainImgNavi.IsMouseOver) return;
                            }
                            // Sound has no picture to show full screen, so it is excluded.
                            if (PlayerManager.Instance.MediaType != Global._enumMediaType.MediaSound)
                            {
                                PlayerManager.Instance.FullScreenPlayer();
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Runs after every layout pass of the image. It decides whether the navigator is shown,
        /// updates the size/percent label and the thumbnail rectangle, and clamps the image margins
        /// so the picture cannot be dragged out of the usable area.
        /// </summary>
        void ui_ImageView_LayoutUpdated(object sender, System.EventArgs e)
        {
            if (PlayerManager.Instance.MediaType == Global._enumMediaType.MediaPhoto)
            {
                // A Thickness prints "Auto" for NaN sides, so these guards wait until both
                // elements have real margins, are loaded, and the image has a positive size.
                if (_imageView.Margin.ToString().Contains("Auto")) return;
                if (!_imageView.IsLoaded) return;
                if (ui_imgCurrViewNavigator.Margin.ToString().Contains("Auto")) return;
                if (!ui_imgCurrViewNavigator.IsLoaded) return;
                if (_imageView.Width <= 0 ||
                    _imageView.Height <= 0) return;

                if (_imageView.Source != null && PlayerManager.Instance.MediaType == Global._enumMediaType.MediaPhoto)
                {
                    // The navigator can appear only when the image overflows the usable area on
                    // either axis, it was not closed, and the mode is not Fit; in every other case
                    // it is hidden.
                    if (_imageView.ActualHeight > ui_PlayerBorder.ActualHeight - 2 * _playerMargin ||
                        _imageView.ActualWidth > ui_PlayerBorder.ActualWidth - 2 * _playerMargin)
                    {
                        if (!_NavigationClosed)
                        {
                            if (_imageFit == Global._enumFitMode.Fit)
                                ui_spnMainImgNavi.Visibility = System.Windows.Visibility.Hidden;
                            else
                                ui_spnMainImgNavi.Visibility = System.Windows.Visibility.Visible;
                        }
                        else
                            ui_spnMainImgNavi.Visibility = System.Windows.Visibility.Hidden;
                    }
                    else
                    {
                        ui_spnMainImgNavi.Visibility = System.Windows.Visibility.Hidden;
                    }

                    // The label appears only with the navigator, showing the displayed size and
                    // the scale versus the source pixel width.
                    if (ui_spnMainImgNavi.Visibility == Visibility.Visible)
                    {
                        ui_tbPercent.Visibility = System.Windows.Visibility.Visible;
                        // Scale = displayed width / pixel width. If the percent's fractional part
                        // exceeds .5, one percent is added so the int cast below rounds up: 1.236
                        // gives 123.6, then 124.6, shown as 124; 1.234 stays 123.
                        double nPercent = (_imageView.ActualWidth / (_imageView.Source as System.Windows.Media.Imaging.BitmapSource).PixelWidth);
                        if ((nPercent * 100.0) % 1.0 > 0.5)
                            nPercent += 0.01;
                        // Width is left-aligned and height right-aligned in five characters, both
                        // clamped to 0..99999, and the percent is clamped to 0..999999; 1200×800
                        // at 124 prints "1200 ×  800 |   124%".
                        ui_tbPercent.Text = string.Format("{0,-5:#####0}×{1,5:#####0} | {2,5:#####0}%", 
                            Math.Min(Math.Max((int)_imageView.ActualWidth, 0), 99999),
                            Math.Min(Math.Max((int)_imageView.ActualHeight, 0), 99999),
                            (int)Math.Min(Math.Max(100 * nPercent, 0), 999999));
                    }

                    // A NaN or negative thumbnail Width or Height is reset to 0 before the size is
                    // recomputed.
                    if (ui_imgCurrViewNavigator.Width.ToString().Contains("NaN") ||
                        ui_imgCurrViewNavigator.Width == double.NaN || ui_imgCurrViewNavigator.Width < 0) ui_imgCurrViewNavigator.Width = 0;
                    if (ui_imgCurrViewNavigator.Height.ToString().Contains("NaN") ||
                        ui_imgCurrViewNavigator.Height == double.NaN || ui_imgCurrViewNavigator.Height < 0) ui_imgCurrViewNavigator.Height = 0;

                    // The thumbnail fits a 100×100 box with the image's aspect ratio and is
                    // centred by equal margins: 1600×900 gives 100×56.25 with top and bottom
                    // margins of 21.875.
                    if (_imageView.ActualHeight > _imageView.ActualWidth)
                    {
                        ui_imgCurrViewNavigator.Height = 100;
                        ui_imgCurrViewNavigator.Width = 100 * _imageView.ActualWidth / _imageView.ActualHeight;
                        ui_imgCurrViewNavigator.Margin = new Thickness((100 - ui_imgCurrViewNavigator.Width) / 2, 0, (100 - ui_imgCurrViewNavigator.Width) / 2, 0);
                    }
                    else
                    {
                        ui_imgCurrViewNavigator.Width = 100;
                        ui_imgCurrViewNavigator.Height = 100 * _imageView.ActualHeight / _imageView.ActualWidth;
                        ui_imgCurrViewNavigator.Margin = new Thickness(0, (100 - ui_imgCurrViewNavigator.Height) / 2, 0, (100 - ui_imgCurrViewNavigator.Height) / 2);
                    }

                    // Each side of the view rectangle is the thumbnail margin plus the hidden part
                    // of the image on that side, scaled to the thumbnail. Min with _playerMargin
                    // and then Abs keep a negative margin's size and cap positive ones: margin
                    // -400 on a 1600-wide image in a 100-wide thumbnail adds 25.
                    ui_rcCurrViewNavigatorRect.Margin = new Thickness(ui_imgCurrViewNavigator.Margin.Left + Math.Abs(Math.Min(_imageView.Margin.Left, _playerMargin)) * ui_imgCurrViewNavigator.Width / _imageView.ActualWidth,
                                                                      ui_imgCurrViewNavigator.Margin.Top + Math.Abs(Math.Min(_imageView.Margin.Top, _playerMargin)) * ui_imgCurrViewNavigator.Height / _imageView.ActualHeight,
                                                                      ui_imgCurrViewNavigator.Margin.Right + Math.Abs(Math.Min(_imageView.Margin.Right, _playerMargin)) * ui_imgCurrViewNavigator.Width / _imageView.ActualWidth,
                                                                      ui_imgCurrViewNavigator.Margin.Bottom + Math.Abs(Math.Min(_imageView.Margin.Bottom, _playerMargin)) * ui_imgCurrViewNavigator.Height / _imageView.ActualHeight);

                    // The rectangle fills the grid minus its margins, never below zero size.
                    ui_rcCurrViewNavigatorRect.Height = ui_grdMainImgNavi.ActualHeight - Math.Min(ui_rcCurrViewNavigatorRect.Margin.Top + ui_rcCurrViewNavigatorRect.Margin.Bottom, ui_grdMainImgNavi.ActualHeight);
                    ui_rcCurrViewNavigatorRect.Width = ui_grdMainImgNavi.ActualWidth - Math.Min(ui_rcCurrViewNavigatorRect.Margin.Left + ui_rcCurrViewNavigatorRect.Margin.Right, ui_grdMainImgNavi.ActualWidth);
                    // The thumbnail shows the same source as the main image.
                    ui_imgCurrViewNavigator.Source = _imageView.Source;

                    // Horizontal clamp against free = usable width - image width, moving any
                    // excess to the opposite side so Left+Right stays the same. If the image fits,
                    // neither side may exceed free: usable 1000, image 600, Left 450/Right -50
                    // becomes 400/0.
                    if ((ui_PlayerBorder.ActualWidth - 2 * _playerMargin) >= _imageView.ActualWidth)
                    {
                        if (_imageView.Margin.Left > (ui_PlayerBorder.ActualWidth - 2 * _playerMargin) - _imageView.ActualWidth)
                        {
                            Thickness orgMargin = _imageView.Margin;
                            _imageView.Margin = new Thickness((ui_PlayerBorder.ActualWidth - 2 * _playerMargin) - _imageView.ActualWidth,
                                                                                          orgMargin.Top,
                                                                                          orgMargin.Right + (orgMargin.Left - ((ui_PlayerBorder.ActualWidth - 2 * _playerMargin) - _imageView.ActualWidth)),
                                                                                          orgMargin.Bottom);
                        }
                        if (_imageView.Margin.Right > (ui_PlayerBorder.ActualWidth - 2 * _playerMargin) - _imageView.ActualWidth)
                        {
                            Thickness orgMargin = _imageView.Margin;
                            _imageView.Margin = new Thickness(orgMargin.Left + (orgMargin.Right - ((ui_PlayerBorder.ActualWidth - 2 * _playerMargin) - _imageView.ActualWidth)),
                                                                                          orgMargin.Top,
                                                                                          (ui_PlayerBorder.ActualWidth - 2 * _playerMargin) - _imageView.ActualWidth,
                                                                                          orgMargin.Bottom);
                        }
                    }
                    else
                    {
                        // If the image is wider than the usable width, free is negative and
                        // neither margin may fall below it: usable 500, image 1000, Left
                        // -600/Right 100 becomes -500/0, so the image edge stays at the border.
                        if (_imageView.Margin.Left < (ui_PlayerBorder.ActualWidth - 2 * _playerMargin) - _imageView.ActualWidth)
                        {
                            Thickness orgMargin = _imageView.Margin;
                            _imageView.Margin = new Thickness((ui_PlayerBorder.ActualWidth - 2 * _playerMargin) - _imageView.ActualWidth,
                                                                                          orgMargin.Top,
                                                                                          orgMargin.Right + (orgMargin.Left - ((ui_PlayerBorder.ActualWidth - 2 * _playerMargin) - _imageView.ActualWidth)),
                                                                                          orgMargin.Bottom);
                        }
                        if (_imageView.Margin.Right < (ui_PlayerBorder.ActualWidth - 2 * _playerMargin) - _imageView.ActualWidth)
                        {
                            Thickness orgMargin = _imageView.Margin;
                            _imageView.Margin = new Thickness(orgMargin.Left + (orgMargin.Right - ((ui_PlayerBorder.ActualWidth - 2 * _playerMargin) - _imageView.ActualWidth)),
                                                                                          orgMargin.Top,
                                                                                          (ui_PlayerBorder.ActualWidth - 2 * _playerMargin) - _imageView.ActualWidth,
                                                                                          orgMargin.Bottom);
                        }
                    }

                    // The same clamp on the vertical axis using the usable height: top and bottom
                    // may not exceed free when the image fits, or drop below it when it does not.
                    if ((ui_PlayerBorder.ActualHeight - 2 * _playerMargin) >= _imageView.ActualHeight)
                    {
                        if (_imageView.Margin.Top > (ui_PlayerBorder.ActualHeight - 2 * _playerMargin) - _imageView.ActualHeight)
                        {
                            Thickness orgMargin = _imageView.Margin;
                            _imageView.Margin = new Thickness(orgMargin.Left,
                                                                                          (ui_PlayerBorder.ActualHeight - 2 * _playerMargin) - _imageView.ActualHeight,
                                                                                          orgMargin.Right,
                                                                                          orgMargin.Bottom + (orgMargin.Top - ((ui_PlayerBorder.ActualHeight - 2 * _playerMargin) - _imageView.ActualHeight)));
                        }
                        if (_imageView.Margin.Bottom > (ui_PlayerBorder.ActualHeight - 2 * _playerMargin) - _imageView.ActualHeight)
                        {
                            Thickness orgMargin = _imageView.Margin;
                            _imageView.Margin = new Thickness(orgMargin.Left,
                                                                                          orgMargin.Top + (orgMargin.Bottom - ((ui_PlayerBorder.ActualHeight - 2 * _playerMargin) - _imageView.ActualHeight)),
                                                                                          orgMargin.Right,
                                                                                          (ui_PlayerBorder.ActualHeight - 2 * _playerMargin) - _imageView.ActualHeight);
                        }
                    }
                    else
                    {
                        if (_imageView.Margin.Top < (ui_PlayerBorder.ActualHeight - 2 * _playerMargin) - _imageView.ActualHeight)
                        {
                            Thickness orgMargin = _imageView.Margin;
                            _imageView.Margin = new Thickness(orgMargin.Left,
                                                                                          (ui_PlayerBorder.ActualHeight - 2 * _playerMargin) - _imageView.ActualHeight,
                                                                                          orgMargin.Right,
                                                                                          orgMargin.Bottom + (orgMargin.Top - ((ui_PlayerBorder.ActualHeight - 2 * _playerMargin) - _imageView.ActualHeight)));
                        }
                        if (_imageView.Margin.Bottom < (ui_PlayerBorder.ActualHeight - 2 * _playerMargin) - _imageView.ActualHeight)
                        {
                            Thickness orgMargin = _imageView.Margin;
                            _imageView.Margin = new Thickness(orgMargin.Left,
                                                                                          orgMargin.Top + (orgMargin.Bottom - ((ui_PlayerBorder.ActualHeight - 2 * _playerMargin) - _imageView.ActualHeight)),
                                                                                          orgMargin.Right,
                                                                                          (ui_PlayerBorder.ActualHeight - 2 * _playerMargin) - _imageView.ActualHeight);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Panning starts only for photos, not over the navigator panel, not in Hundred mode, and
        /// only when the layout Width/Height exceeds the usable area. It records the pointer and
        /// the margin snapshot and captures the mouse, so moves outside the image still reach it.
        /// </summary>
        void ui_ImageView_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (PlayerManager.Instance.MediaType != Global._enumMediaType.MediaPhoto) return;
            if (ui_spnMainImgNavi.IsMouseOver) return;
            if (_imageFit != Global._enumFitMode.Hundred && 
                (_imageView.Width > ui_PlayerBorder.ActualWidth - 2 * _playerMargin || _imageView.Height > ui_PlayerBorder.ActualHeight - 2 * _playerMargin))
            {
                _ptMouseDown = e.GetPosition(this);
                _imageSourceMargin = _imageView.Margin;
                e.MouseDevice.Capture(_imageView);
            }
        }
        
        /// <summary>
        /// When this image held the capture, the finished drag delta is added to the running total
        /// and reset; the capture is released in every case.
        /// </summary>
        void ui_ImageView_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (PlayerManager.Instance.MediaType != Global._enumMediaType.MediaPhoto) return;
            if (e.MouseDevice.Captured == _imageView)
            {
                _ptImageMoving.X += _ptMouseMove.X;
                _ptImageMoving.Y += _ptMouseMove.Y;
                _ptMouseMove.X = 0;
                _ptMouseMove.Y = 0;
            }
            e.MouseDevice.Capture(null);
        }
        
        /// <summary>
        /// Rebuilds the margin from the snapshot and the total delta. Example: down at (300,200),
        /// now (340,190) → delta (-40,10) → Left +40, Right -40, Top -10, Bottom +10, so the image
        /// follows the pointer right and up.
        /// </summary>
        void ui_ImageView_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (PlayerManager.Instance.MediaType != Global._enumMediaType.MediaPhoto) return;
            if (e.MouseDevice.Captured == _imageView && e.LeftButton == MouseButtonState.Pressed)
            {
                if (_imageFit != Global._enumFitMode.Hundred &&
                    (_imageView.Width > ui_PlayerBorder.ActualWidth - 2 * _playerMargin || _imageView.Height > ui_PlayerBorder.ActualHeight - 2 * _playerMargin))
                {
                    var _ptNow = e.GetPosition(this);
                    _ptMouseMove.X = _ptMouseDown.X - _ptNow.X;
                    _ptMouseMove.Y = _ptMouseDown.Y - _ptNow.Y;
                    var dLeft = _imageSourceMargin.Left - _ptMouseMove.X;
                    var dRight = _imageSourceMargin.Right + _ptMouseMove.X;
                    var dTop = _imageSourceMargin.Top - _ptMouseMove.Y;
                    var dBottom = _imageSourceMargin.Bottom + _ptMouseMove.Y;
                    // An axis on which the image fits gets zero margins on both sides, so only an
                    // overflowing axis can pan.
                    if (_imageView.Width <= ui_PlayerBorder.ActualWidth - 2 * _playerMargin)
                    {
                        dLeft = dRight = 0.0;
                    }
                    if (_imageView.Height <= ui_PlayerBorder.ActualHeight - 2 * _playerMargin)
                    {
                        dTop = dBottom = 0.0;
                    }
                    _imageView.Margin = new System.Windows.Thickness(dLeft, dTop, dRight, dBottom);
                }
            }
        }
        
        /// <summary>
        /// Moves the navigator panel while it holds the capture. The pointer is measured relative
        /// to the panel, which moves with it, so the offset from the grab point is added to the
        /// current margin on each move, then clamped as in the size handler.
        /// </summary>
        void ui_spnMainImgNavi_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (e.MouseDevice.Captured == ui_spnMainImgNavi)
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(delegate
                    {
                        var _ptNow = e.MouseDevice.GetPosition(ui_spnMainImgNavi);
                        var NavMargin = ui_spnMainImgNavi.Margin;
                        double nLeft = NavMargin.Left + (_ptNow.X - _ptNaviDragStart.X);
                        if (nLeft < _playerMargin)
                        {
                            nLeft = _playerMargin;
                        }
                        else if (nLeft > ui_PlayerBorder.ActualWidth - 2 * _playerMargin - ui_spnMainImgNavi.ActualWidth - _playerMargin)
                        {
                            nLeft = ui_PlayerBorder.ActualWidth - 2 * _playerMargin - ui_spnMainImgNavi.ActualWidth;
                        }
                        double nTop = NavMargin.Top + (_ptNow.Y - _ptNaviDragStart.Y);
                        if (nTop < _playerMargin)
                        {
                            nTop = _playerMargin;
                        }
                        else if (nTop > ui_PlayerBorder.ActualHeight - 2 * _playerMargin - ui_spnMainImgNavi.ActualHeight - _playerMargin)
                        {
                            nTop = ui_PlayerBorder.ActualHeight - 2 * _playerMargin - ui_spnMainImgNavi.ActualHeight;
                        }
                        ui_spnMainImgNavi.Margin = new System.Windows.Thickness(nLeft, nTop, 0, 0);
                    }));
            }
        }
        
        /// <summary>
        /// Ends a panel drag by releasing any capture.
        /// </summary>
        void ui_spnMainImgNavi_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.MouseDevice.Capture(null);
        }
        
        /// <summary>
        /// Presses on the thumbnail are left to the grid handlers; elsewhere on the panel, the grab
        /// point is stored and the panel captures the mouse.
        /// </summary>
        void ui_spnMainImgNavi_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (ui_imgCurrViewNavigator.IsMouseOver) return;
            _ptNaviDragStart = e.MouseDevice.GetPosition(ui_spnMainImgNavi);
            e.MouseDevice.Capture(ui_spnMainImgNavi);
        }
        
        /// <summary>
        /// Clicking the thumbnail centres the view on that spot: the offset from the thumbnail
        /// centre, scaled to image pixels, shifts the centred margins. Thumbnail 100, image 2000,
        /// border 1000, click x=75 → offset 500 → Left -1000, Right 0, which shows the right half.
        /// </summary>
        private void ui_grdMainImgNavi_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _ptNaviDragStart = e.MouseDevice.GetPosition(ui_imgCurrViewNavigator);
            _ptImageMoving.X = (_ptNaviDragStart.X - ui_imgCurrViewNavigator.ActualWidth / 2.0) * _imageView.ActualWidth / ui_imgCurrViewNavigator.ActualWidth;
            _ptImageMoving.Y = (_ptNaviDragStart.Y - ui_imgCurrViewNavigator.ActualHeight / 2.0) * _imageView.ActualHeight / ui_imgCurrViewNavigator.ActualHeight;
            double dLeft = (ui_PlayerBorder.ActualWidth - _imageView.ActualWidth) / 2.0 - _ptImageMoving.X;
            double dRight = (ui_PlayerBorder.ActualWidth - _imageView.ActualWidth) / 2.0 + _ptImageMoving.X;
            double dTop = (ui_PlayerBorder.ActualHeight - _imageView.ActualHeight) / 2.0 - _ptImageMoving.Y;
            double dBottom = (ui_PlayerBorder.ActualHeight - _imageView.ActualHeight) / 2.0 + _ptImageMoving.Y;
            // As with image drags, an axis that fits in the usable area is reset to zero margins.
            if (_imageView.Width <= ui_PlayerBorder.ActualWidth - 2 * _playerMargin)
            {
                dLeft = dRight = 0.0;
            }
            if (_imageView.Height <= ui_PlayerBorder.ActualHeight - 2 * _playerMargin)
            {
                dTop = dBottom = 0.0;
            }
            _imageView.Margin = new System.Windows.Thickness(dLeft, dTop, dRight, dBottom);
            // The new margin becomes the snapshot for the drag that may follow, and the thumbnail
            // takes the capture so the grid's MouseMove handler acts on it.
            _imageSourceMargin = _imageView.Margin;
            e.MouseDevice.Capture(ui_imgCurrViewNavigator);
        }
        
        /// <summary>
        /// Adds the drag delta to the running total and releases the capture, whether or not the
        /// thumbnail held it.
        /// </summary>
        private void ui_grdMainImgNavi_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _ptImageMoving.X += _ptMouseMove.X;
            _ptImageMoving.Y += _ptMouseMove.Y;
            _ptMouseMove.X = 0;
            _ptMouseMove.Y = 0;
            e.MouseDevice.Capture(null);
        }
        
        /// <summary>
        /// The thumbnail delta is scaled by image/thumbnail size: with 100 against 2000 the factor
        /// is 20, so a 5-pixel drag right moves the image 100 pixels left and the visible region
        /// right.
        /// </summary>
        void ui_grdMainImgNavi_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (e.MouseDevice.Captured == ui_imgCurrViewNavigator)
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(delegate
                    {
                        var _ptNow = e.MouseDevice.GetPosition(ui_imgCurrViewNavigator);
                        _ptMouseMove.X = (_ptNow.X - _ptNaviDragStart.X) * _imageView.ActualWidth / ui_imgCurrViewNavigator.ActualWidth;
                        _ptMouseMove.Y = (_ptNow.Y - _ptNaviDragStart.Y) * _imageView.ActualHeight / ui_imgCurrViewNavigator.ActualHeight;
                        var dLeft = _imageSourceMargin.Left - _ptMouseMove.X;
                        var dRight = _imageSourceMargin.Right + _ptMouseMove.X;
                        var dTop = _imageSourceMargin.Top - _ptMouseMove.Y;
                        var dBottom = _imageSourceMargin.Bottom + _ptMouseMove.Y;
                        if (_imageView.Width <= ui_PlayerBorder.ActualWidth - 2 * _playerMargin)
                        {
                            dLeft = dRight = 0.0;
                        }
                        if (_imageView.Height <= ui_PlayerBorder.ActualHeight - 2 * _playerMargin)
                        {
                            dTop = dBottom = 0.0;
                        }
                        _imageView.Margin = new System.Windows.Thickness(dLeft, dTop, dRight, dBottom);
                    }));
            }
        }
        
        /// <summary>
        /// Hides the panel and sets the flag, so later layout passes keep it hidden.
        /// </summary>
        private void ui_btnNavigatorClose_Click(object sender, RoutedEventArgs e)
        {
            _NavigationClosed = true;
            ui_spnMainImgNavi.Visibility = System.Windows.Visibility.Hidden;
        }
        
        /// <summary>
        /// Attached to MainWindow.MouseLeave in the Loaded handler. In full screen with controls
        /// showing, it hides them and the information grid, stops _timerCheck, clears _checkObj and
        /// lowers the subtitles to a bottom margin of 10; the shade copy sits 2 pixels right and 1
        /// lower.
        /// </summary>
        private void ui_PlayerBorder_MouseLeave(object sender, MouseEventArgs e)
        {
            if (PlayerManager.Instance.PlayerInfo.FullScreen)
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(delegate
                    {
                        if (PlayerManager.Instance.PlayerInfo.FullscreenControlVisibility == Visibility.Visible)
                        {
                            _IsMouseOver = false;
                            PlayerManager.Instance.PlayerInfo.FullscreenControlVisibility = Visibility.Collapsed;
                            this.ui_grdInformation.Visibility = PlayerManager.Instance.PlayerInfo.FullscreenControlVisibility;
                            _timerCheck.Stop();
                            _checkObj = null;
                            System.Windows.Thickness margin_pointer_zero = new Thickness(0, 0, 0, 10);
                            System.Windows.Thickness shade_margin_pointer_zero = new Thickness(2, 0, -2, 9);
                            this.ui_txtSmiView.SetValue(FrameworkElement.MarginProperty, margin_pointer_zero);
                            this.ui_txtShadeSmiView.SetValue(FrameworkElement.MarginProperty, shade_margin_pointer_zero);
                        }

                    }));
            }
        }
        
        /// <summary>
        /// Full-screen hit zones: the top 33-pixel band shows the information grid and hides the
        /// controls; a 502×134 box centred at the bottom shows the controls. On 1920×1080 that box
        /// spans x 709..1211 and y 946..1080.
        /// </summary>
        private void ui_PlayerBorder_MouseMove(object sender, MouseEventArgs e)
        {
            _IsMouseOver = true;
            if (PlayerManager.Instance.PlayerInfo.FullScreen)
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(delegate
                    {
                        Rect rcUpper = new Rect(0, 0, ui_PlayerBorder.ActualWidth, 33);
                        double _Left = (ui_PlayerBorder.ActualWidth - 502) / 2.0;
                        Rect rcLower = new Rect(_Left, ui_PlayerBorder.ActualHeight - 134, 502, 134);
                        Point _ptNow = e.GetPosition(ui_PlayerBorder);
                        if (rcUpper.Contains(_ptNow))
                        {
                            PlayerManager.Instance.PlayerInfo.FullscreenControlVisibility = Visibility.Collapsed;
                            this.ui_grdInformation.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            this.ui_grdInformation.Visibility = Visibility.Collapsed;
                            if (rcLower.Contains(_ptNow))
                            {
                                PlayerManager.Instance.PlayerInfo.FullscreenControlVisibility = Visibility.Visible;
                            }
                            else
                                PlayerManager.Instance.PlayerInfo.FullscreenControlVisibility = Visibility.Collapsed;
                        }
                    }));
            }
        }
        
        /// <summary>
        /// Applies the same hit zones as MouseMove. If the controls did not end up visible (pointer
        /// outside the bottom box), it raises the subtitles to a bottom margin of 150 and makes
        /// both the controls and the information grid visible, so entering always leaves the
        /// controls showing.
        /// </summary>
        private void ui_PlayerBorder_MouseEnter(object sender, MouseEventArgs e)
        {
            _IsMouseOver = true;
            if (PlayerManager.Instance.PlayerInfo.FullScreen)
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(delegate
                    {
                        Rect rcUpper = new Rect(0, 0, ui_PlayerBorder.ActualWidth, 33);
                        double _Left = (ui_PlayerBorder.ActualWidth - 502) / 2.0;
                        Rect rcLower = new Rect(_Left, ui_PlayerBorder.ActualHeight - 134, 502, 134);
                        Point _ptNow = e.GetPosition(ui_PlayerBorder);
                        if (rcUpper.Contains(_ptNow))
                        {
                            PlayerManager.Instance.PlayerInfo.FullscreenControlVisibility = Visibility.Collapsed;
                            this.ui_grdInformation.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            this.ui_grdInformation.Visibility = Visibility.Collapsed;
                            if (rcLower.Contains(_ptNow))
                            {
                                PlayerManager.Instance.PlayerInfo.FullscreenControlVisibility = Visibility.Visible;
                            }
                            else
                                PlayerManager.Instance.PlayerInfo.FullscreenControlVisibility = Visibility.Collapsed;
                        }

                        if (PlayerManager.Instance.PlayerInfo.FullscreenControlVisibility != Visibility.Visible)
                        {
                            System.Windows.Thickness margin_pointer_zero = new Thickness(0, 0, 0, 150);
                            System.Windows.Thickness shade_margin_pointer_zero = new Thickness(2, 0, -2, 149);
                            this.ui_txtSmiView.SetValue(FrameworkElement.MarginProperty, margin_pointer_zero);
                            this.ui_txtShadeSmiView.SetValue(FrameworkElement.MarginProperty, shade_margin_pointer_zero);
                            PlayerManager.Instance.PlayerInfo.FullscreenControlVisibility = Visibility.Visible;
                            this.ui_grdInformation.Visibility = PlayerManager.Instance.PlayerInfo.FullscreenControlVisibility;
                        }
                    }));
            }
        }

        /// <summary>
        /// Passes the event unchanged to PlayerManager.
        /// </summary>
        private void DLNAPlayerContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            PlayerManager.Instance.DLNAPlayerContextMenuOpening(sender, e);
        }

        public void setStringPositionOfPlayControls(string positionString)
        {
        }

        /*
         * 스펙트럼 여부에 따라 일반/전체화면 재생 창 모두의 비주얼라이즈(슬라이더 <-> 스펙트럼)를 결정하는 함수
         */
        public void setPlayerControlVisualization(bool visualization)
        {
            // Applies the same setting to this player's control and to the main view's control; if
            // the first call throws, the second is skipped and the exception is only logged.
            try
            {
                playerControl.SetVisualization(visualization);
                DLNAWidget.GetMainView().playerControl.SetVisualization(visualization);
            }
            catch (Exception e)
            {
                Global.DebugLog(e.ToString());
            }
        }

        /// <summary>
        /// Affects only the normal-mode control, not fullScreenPlayerControl.
        /// </summary>
        public void setPlayerControlVisibility(System.Windows.Visibility visibility)
        {
            playerControl.Visibility = visibility;
        }

        /// <summary>
        /// Subtitles move with the control bar: a bottom margin of 150 (shade 149) while it is
        /// visible and 10 (shade 9) otherwise, the same pairs the mouse handlers use. The margins
        /// are set before the visibility changes.
        /// </summary>
        public void setFullScreenPlayerControlVisibility(System.Windows.Visibility visibility)
        {
            if (visibility == System.Windows.Visibility.Visible)
            {
                System.Windows.Thickness margin_pointer_zero = new Thickness(0, 0, 0, 150);
                System.Windows.Thickness shade_margin_pointer_zero = new Thickness(2, 0, -2, 149);
                this.ui_txtSmiView.SetValue(FrameworkElement.MarginProperty, margin_pointer_zero);
                this.ui_txtShadeSmiView.SetValue(FrameworkElement.MarginProperty, shade_margin_pointer_zero);
            }
            else
            {
                System.Windows.Thickness margin_pointer_zero = new Thickness(0, 0, 0, 10);
                System.Windows.Thickness shade_margin_pointer_zero = new Thickness(2, 0, -2, 9);
                this.ui_txtSmiView.SetValue(FrameworkElement.MarginProperty, margin_pointer_zero);
                this.ui_txtShadeSmiView.SetValue(FrameworkElement.MarginProperty, shade_margin_pointer_zero);
                
            }
            fullScreenPlayerControl.Visibility = visibility;
        }

        /*
         * 음악이 다 재생되면 이 재생이 끝났음을 알리는 EndPositionEvent 주기에 대해 핸들러 제거
         * 앨범에 있는 곡을 바로 재생할 때, EndPositionEvent가 발생 시 재생이 불량일 수도 있음 
         */
        public void removeEndPositionEvent()
        {
            // A new delegate with the same target and method compares equal, so this detaches the
            // handler added in the constructor. After that, the end of a BASS track no longer sets
            // StateStop through this class.
            this._bassManager.EndPositionEvent -= new CalleVex.Media.Play.BassManager.EndPositionHandler(this._bassManager_EndPositionEvent);
        }
    }
}

#pragma warning restore 1591
