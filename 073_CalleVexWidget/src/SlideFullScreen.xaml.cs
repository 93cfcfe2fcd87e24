/*
 * Shows images as a full-screen slide show inside a sub frame that fills the application's main
 * window. On load it records the main window's state and resize mode, maximizes and pins it on
 * top, and stretches the root grid over the whole window with negative margins. Once the grid
 * resizes, it loads the first image and starts a three-second timer that fades out the control
 * panel and info text. DoSlideShow plays one of nine transitions and calls LoadToMain to swap the
 * picture, which opens the file, applies EXIF orientation when auto-rotate is on, and fits and
 * centers the image. Close and the sub frame's Closed handler both restore the main window.
 */
#pragma warning disable 108

namespace CalleVex.Widget
{
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Imaging;

    using CalleVex.Common.Data;
    using CalleVex.Common.Resources;
    using CalleVex.Common.Util;
    using CalleVex.Media.MetaData;
    using CalleVex.UI.Common;
    using CalleVex.UI.Controls;
    using CalleVex.UI.Dialogs;
    using CalleVex.UI.Events; 
        /// <summary>
        /// SlideFullScreen.xaml에 대한 상호 작용 논리
        /// </summary>
    public partial class SlideFullScreen : UserControl
    {
        #region need to set
        /// <summary>
        /// Registry key under which the slide-show settings are read; LoadToMain passes it when
        /// asking whether auto-rotate is on, and the root grid's size handler passes it when
        /// reading the animation type.
        /// </summary>
        private readonly string _RegistryKey = @"\Widgets\CalleVex.Widget.ImageViewer.ImageViewerWidget";

        /// <summary>
        /// Must be set by the caller before the control raises Loaded, because the Loaded handler
        /// dereferences it to hook KeyDown and Closed and to turn off resizing.
        /// </summary>
        public SubFrame SubFrameInstance { get; set; }
        #endregion

        #region var
        public bool _bIsGoing = true;
        /// <summary>
        /// Three-second timer that fires only to hide the control panel and info text after the
        /// slide show starts; its interval and Tick handler are set in SlideFullScreen_Loaded, and
        /// it stops itself once it has run.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer timerStart = new System.Windows.Threading.DispatcherTimer();
        /// <summary>
        /// Path of the image shown first; it is loaded on each size change of the root grid rather
        /// than in the constructor, so the fit and centering in LoadToMain use the grid's real
        /// layout size.
        /// </summary>
        private string _strFirstPlayFile = string.Empty;
        #endregion

        #region public variables
        public bool _bIsNext = false;
        public bool _bIsPrev = false;
        #endregion


        #region variable
        /// <summary>
        /// Stream of the image currently shown. It is kept open while the BitmapImage uses it,
        /// because a BitmapImage fed by StreamSource without an OnLoad cache option may still read
        /// the stream after EndInit. It is closed when the next image loads or when the sub frame
        /// closes.
        /// </summary>
        private FileStream _fsOpenedFile = null;

        /// <summary>
        /// Main window state and resize mode captured in SlideFullScreen_Loaded and written back by
        /// Close and SlideFullScreen_Closed. If Close runs before Loaded, they still hold their
        /// enum defaults, WindowState.Normal and ResizeMode.NoResize.
        /// </summary>
        private WindowState prevMainStageWindowState;
        private ResizeMode prevMainStageResizeMode;
        #endregion

        /// <summary>
        /// Takes the path of the first image to show. Only mouse and Loaded handlers are wired
        /// here; all main-window changes wait for Loaded, since SubFrameInstance is assigned after
        /// construction.
        /// </summary>
        public SlideFullScreen(string strFirstPlayFile)
        {
            InitializeComponent();

            this.MouseDoubleClick += new MouseButtonEventHandler(SlideFullScreen_MouseDoubleClick);

            ui_grdInfoText.MouseEnter += new MouseEventHandler(ui_grdInfoText_MouseEnter);
            ui_grdInfoText.MouseLeave += new MouseEventHandler(ui_grdInfoText_MouseLeave);

            this._strFirstPlayFile = strFirstPlayFile;

            this.Loaded += new RoutedEventHandler(SlideFullScreen_Loaded);

            OBRARENLogger.Log("[PhotoViewer] SlideShow Construct");
        }

        /// <summary>
        /// Runs when the sub frame's Closed event fires. It closes the last image stream, writes
        /// back the main window's saved state, and detaches the handlers added in the constructor
        /// and Loaded, so a closed control no longer reacts to events.
        /// </summary>
        private void SlideFullScreen_Closed(object sender, System.EventArgs e)
        {
            if (this._fsOpenedFile != null)
            {		
			this._fsOpenedFile.Close();		
			this._fsOpenedFile.Dispose();	
            }	

            // Restore MainStage

            Window mainStage = System.Windows.Application.Current.MainWindow;
            // Topmost was forced to true in Loaded, so it is reset to false here, not restored
            // from a saved value.
            mainStage.Topmost = false;
            mainStage.WindowState = this.prevMainStageWindowState;
            mainStage.ResizeMode = this.prevMainStageResizeMode;

            // 이벤트 핸들러 해제
            this.MouseDoubleClick -= new MouseButtonEventHandler(SlideFullScreen_MouseDoubleClick);
            ui_grdInfoText.MouseEnter -= new MouseEventHandler(ui_grdInfoText_MouseEnter);
            ui_grdInfoText.MouseLeave -= new MouseEventHandler(ui_grdInfoText_MouseLeave);
            this.Loaded -= new RoutedEventHandler(SlideFullScreen_Loaded);
            // Only Closed is detached from the sub frame here; the KeyDown handler added in Loaded
            // stays attached.
            this.SubFrameInstance.Closed -= new SubFrameCloseEventHandler(this.SlideFullScreen_Closed);

            OBRARENLogger.Log("[PhotoViewer] SlideShow Closed");
        }

        /// <summary>
        /// Does all window-level setup once the control is in the visual tree. It saves the main
        /// window's state for later restore, marks the window full screen, pins it on top, and
        /// locks resizing. It then hooks the size handlers that lay out the grid and start the
        /// show.
        /// </summary>
        private void SlideFullScreen_Loaded(object sender, RoutedEventArgs e)
        {
            Window mainStage = Application.Current.MainWindow;
            this.prevMainStageWindowState = mainStage.WindowState;
            this.prevMainStageResizeMode = mainStage.ResizeMode;

            // The IsFullScreen attached value is set back to false in Close.
            Application.Current.MainWindow.SetValue(DependencyProperties.IsFullScreenProperty, true);

            this.SubFrameInstance.IsResizable = false;
            mainStage.Topmost = true;

            mainStage.ResizeMode = ResizeMode.NoResize;

            // Only a MessageBoxFrame has an outer line to hide; other SubFrame types skip this
            // step.
            MessageBoxFrame messageBoxFrame = this.SubFrameInstance as MessageBoxFrame;
            if (messageBoxFrame != null)
                messageBoxFrame.GetOuterLine().Visibility = Visibility.Hidden;

            this.SubFrameInstance.KeyDown += new KeyEventHandler(SlideFullScreen_KeyDown);
            this.SubFrameInstance.Closed += new SubFrameCloseEventHandler(this.SlideFullScreen_Closed);

            // The interval is set here, but the timer is started only from the root grid's size
            // handler below, after the first image is on screen.
            timerStart.Interval = TimeSpan.FromSeconds(3);
            timerStart.Tick += new EventHandler(timerStart_Tick);

            // Fires on each size change of the root grid, including the one that follows the
            // margin change in mainStage_SizeChanged. Each time, it reloads the first image
            // against the current size, starts the hide timer if it is not already running, and
            // takes keyboard focus for the Escape handler.
            this.ui_grdRoot.SizeChanged += new SizeChangedEventHandler((object rootSender, SizeChangedEventArgs args) =>
                {
                    RegistryManager.GetSlideShowAnimtype(this._RegistryKey);

                    this.LoadToMain(this._strFirstPlayFile);

                    if (!timerStart.IsEnabled) timerStart.Start();

                    this.Focus();


                    OBRARENLogger.Log("[PhotoViewer] SlideShow Start");
                });

            // 레이블로 서브가 시작되는 시점에 맞게 전체화면을 실행시키기 위해서

            mainStage.WindowState = WindowState.Normal;

            mainStage.SizeChanged += new SizeChangedEventHandler(mainStage_SizeChanged);
            // The window is first forced to Normal and then set to Maximized after the handler is
            // attached, so the state changes after subscription and SizeChanged fires even when
            // the window was already maximized.
            mainStage.WindowState = WindowState.Maximized;

            OBRARENLogger.Log("[PhotoViewer] SlideShow Loaded");
        }

        /// <summary>
        /// Runs once after the main window is maximized; it detaches itself at the end. It finds
        /// where the root grid's top-left corner sits in main-window coordinates and sets negative
        /// margins that push the grid out to the window's edges.
        /// </summary>
        private void mainStage_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Window mainStage = Application.Current.MainWindow;
            // Position of the grid's top-left corner relative to the main window, used as the
            // distance from each edge that the margins must cancel.
            Point relativePoint = this.ui_grdRoot.TranslatePoint(new Point(0, 0), System.Windows.Application.Current.MainWindow);

            // The ar-AE culture uses a separate formula for the left and right margins; the top
            // and bottom margins match the other branch.
            if (RegistryManager.LanguageCulture == "ar-AE")
            {
                this.ui_grdRoot.Margin = new Thickness(
                    -1 * (mainStage.ActualWidth - relativePoint.X),
                    -1 * relativePoint.Y,
                    -1 * relativePoint.X + this.ui_grdRoot.ActualWidth - 12,
                    -1 * (mainStage.ActualHeight - (relativePoint.Y + this.ui_grdRoot.ActualHeight)));
            }
            else
            {
                // Worked example: a 1920x1080 window with the grid at (100,50) and size 800x600
                // gives left -100, top -50, right -(1920-900)-12 = -1032, and bottom -(1080-650) =
                // -430. The grid then reaches every edge, and the extra -12 carries it 12 units
                // past the right edge.
                this.ui_grdRoot.Margin = new Thickness(
                    -1 * relativePoint.X,
                    -1 * relativePoint.Y,
                    -1 * (mainStage.ActualWidth - (relativePoint.X + this.ui_grdRoot.ActualWidth)) - 12,
                    -1 * (mainStage.ActualHeight - (relativePoint.Y + this.ui_grdRoot.ActualHeight)));
            }

            // Removing the handler makes this a one-shot layout step; later window resizes do not
            // recompute the margins.
            mainStage.SizeChanged -= new SizeChangedEventHandler(mainStage_SizeChanged);

            OBRARENLogger.Log("[PhotoViewer] MainWindow Size Changed");
        }

        /// <summary>
        /// 이 화면에 온지 3초 후에 컨트롤패널이 사라지도록 하기 위한 용도로만, 3초 후에는 타이머를 종료해 줍니다.
        /// </summary>
        private void timerStart_Tick(object sender, System.EventArgs e)
        {
            // 시작 후 3초 후 다른 곳의 마우스 오버가 1번 이상 일어나면 3초 타이머를 종료한다.
            if (this.ui_grdControlPanel.IsMouseOver)
            {
                // If the user is already over the control panel when the timer fires, the panel is
                // left visible and the timer stops, so the forced fade never runs.
                this.timerStart.Stop();
                return;
            }

            // 3초 동안 마우스 오버가 일어나지 않으면 강제로 그리드패널이 사라지도록 한다.
            var ani = new System.Windows.Media.Animation.DoubleAnimation();
            // No From is set, so the fade starts from the current opacity. The same animation
            // instance drives both elements, ending at 0 after 0.5 s.
            ani.To = 0.0;
            ani.IsCumulative = true;
            ani.FillBehavior = FillBehavior.HoldEnd;
            ani.Duration = new Duration(TimeSpan.FromSeconds(0.5));
            // Setting the local Opacity to 0 keeps both elements hidden even after the held
            // animation is replaced. Stopping the timer here makes the fade a one-time event.
            ani.Completed += new EventHandler((object s, System.EventArgs args) =>
                {
                    this.ui_grdControlPanel.Opacity = 0.0;
                    this.ui_grdInfoText.Opacity = 0.0;
                    timerStart.Stop();
                });

            this.ui_grdControlPanel.BeginAnimation(Canvas.OpacityProperty, ani);
            this.ui_grdInfoText.BeginAnimation(Grid.OpacityProperty, ani);
        }

        /// <summary>
        /// Leaving the info text fades both the control panel and the info text out together, so
        /// the two always share visibility.
        /// </summary>
        private void ui_grdInfoText_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.DoFadeOutAnimation(this.ui_grdControlPanel, 0.5, 1);
            this.DoFadeOutAnimation(this.ui_grdInfoText, 0.5, 1);
        }

        /// <summary>
        /// Entering the info text fades both elements back in, which makes the hidden controls
        /// reappear when the mouse reaches that area.
        /// </summary>
        private void ui_grdInfoText_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.DoFadeInAnimation(this.ui_grdControlPanel, 0.5, 1);
            this.DoFadeInAnimation(this.ui_grdInfoText, 0.5, 1);
        }

        private void SlideFullScreen_KeyDown(object sender, KeyEventArgs e)
        {
            // This tests whether Escape is currently held on the keyboard device, not which key
            // raised the event, so any key press while Escape is down also closes the show.
            if(e.KeyboardDevice.IsKeyDown(Key.Escape))
            {
                this.Close();
            }
        }

        private void SlideFullScreen_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicks on the control panel or the close button are ignored, so those
            // controls can be used without leaving the slide show; a double-click anywhere else
            // closes it.
            if (!this.ui_grdControlPanel.IsMouseOver && !this.ui_btnFullClose.IsMouseOver)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Changes the picture to strImgPath using transition nAniType, which ranges from 0 to 8.
        /// Any other value changes nothing. Most cases animate the old image out, call LoadToMain
        /// in the Completed callback, and then animate the new image in; cases 5 and 8 load first
        /// and animate afterward. Each phase lasts 0.5 s, and any exception raised while starting
        /// is swallowed.
        /// </summary>
        public void DoSlideShow(string strImgPath, int nAniType)
        {
            try
            {
                switch (nAniType)
                {
                    #region /// *** 로고페이드 슬라이드쇼 **************
                    case 0:

                        DoubleAnimation ani0 = new DoubleAnimation();
                        ani0.To = 0.0;
                        // FillBehavior.Stop makes the opacity jump back to its base value when the
                        // fade ends. Completed therefore sets Opacity to 0 first, so the new image
                        // does not flash at full opacity before it fades in.
                        ani0.FillBehavior = FillBehavior.Stop;
                        ani0.Duration = new Duration(TimeSpan.FromSeconds(0.5));
                        ani0.Completed += new EventHandler((object s, System.EventArgs args) =>
                        {
                            this.ui_imgslideMain.Opacity = 0;
                            this.LoadToMain(strImgPath);

                            var ani02 = new System.Windows.Media.Animation.DoubleAnimation();
                            ani02.To = 1.0;
                            ani02.FillBehavior = FillBehavior.Stop;
                            ani02.Duration = new Duration(TimeSpan.FromSeconds(0.5));
                            ani02.Completed += new EventHandler((object s2, System.EventArgs args2) =>
                            {
                                // The fade-in also uses Stop, so the final value 1 is written
                                // locally to keep the image visible after the animation is
                                // released.
                                this.ui_imgslideMain.Opacity = 1;
                            });

                            this.ui_imgslideMain.BeginAnimation(Image.OpacityProperty, ani02);
                        });
                        this.ui_imgslideMain.BeginAnimation(Image.OpacityProperty, ani0);
                        break;
                    #endregion

                    #region /// *** 왼쪽에서 오른쪽으로 밀기 슬라이드쇼 ***
                    case 1:
                        this.ui_imgslideMain.Opacity = 1;

                        DoubleAnimation ani = new DoubleAnimation();
                        ani.From = 0.0;
                        // The old image slides right by the grid's full width. For example, at
                        // 1920 wide it moves from X 0 to 1920 with AccelerationRatio 1, so it
                        // speeds up until it leaves the view.
                        ani.To = this.ui_grdRoot.ActualWidth;
                        ani.AccelerationRatio = 1.0;
                        ani.FillBehavior = FillBehavior.Stop;
                        ani.Duration = new Duration(TimeSpan.FromSeconds(0.5));

                        TranslateTransform ta = new TranslateTransform();
                        this.ui_imgslideMain.RenderTransform = ta;
                        ani.Completed += new EventHandler((object s, System.EventArgs args) =>
                        {
                            this.LoadToMain(strImgPath);

                            DoubleAnimation ta01 = new DoubleAnimation();
                            // The new image starts one grid width to the left, at -1920 for a
                            // 1920-wide grid, and decelerates into place at 0. A fresh
                            // TranslateTransform replaces the old one, so the first slide's
                            // transform does not interfere.
                            ta01.From = this.ui_grdRoot.ActualWidth * -1;
                            ta01.To = 0;
                            ta01.DecelerationRatio = 1.0;
                            ta01.FillBehavior = FillBehavior.Stop;
                            ta01.Duration = new Duration(TimeSpan.FromSeconds(0.5));

                            TranslateTransform ta02 = new TranslateTransform();
                            this.ui_imgslideMain.RenderTransform = ta02;
                            ta02.BeginAnimation(TranslateTransform.XProperty, ta01);
                        });
                        ta.BeginAnimation(TranslateTransform.XProperty, ani);

                        break;
                    #endregion

                    #region /// *** 오른쪽에서 왼쪽으로 밀기 슬라이드쇼 ***
                    case 2:
                        this.ui_imgslideMain.Opacity = 1;

                        DoubleAnimation ani2 = new DoubleAnimation();
                        ani2.From = 0.0;
                        // This mirrors case 1: the old image leaves to the left, at -width, and
                        // the new one enters from +width.
                        ani2.To = this.ui_grdRoot.ActualWidth * -1;
                        ani2.AccelerationRatio = 1.0;
                        ani2.FillBehavior = FillBehavior.Stop;
                        ani2.Duration = new Duration(TimeSpan.FromSeconds(0.5));

                        TranslateTransform ta2 = new TranslateTransform();
                        this.ui_imgslideMain.RenderTransform = ta2;
                        ani2.Completed += new EventHandler((object s, System.EventArgs args) =>
                        {
                            this.LoadToMain(strImgPath);

                            DoubleAnimation ta201 = new DoubleAnimation();
                            ta201.From = this.ui_grdRoot.ActualWidth;
                            ta201.To = 0;
                            ta201.DecelerationRatio = 1.0;
                            ta201.FillBehavior = FillBehavior.Stop;
                            ta201.Duration = new Duration(TimeSpan.FromSeconds(0.5));

                            TranslateTransform ta202 = new TranslateTransform();
                            this.ui_imgslideMain.RenderTransform = ta202;
                            ta202.BeginAnimation(TranslateTransform.XProperty, ta201);
                        });
                        ta2.BeginAnimation(TranslateTransform.XProperty, ani2);

                        break;
                    #endregion

                    #region /// *** 폭 확대 슬라이드쇼 ***
                    case 3:
                        this.ui_imgslideMain.Opacity = 1;

                        DoubleAnimation ani3 = new DoubleAnimation();
                        ani3.From = 1.0;
                        ani3.To = 0.0;
                        ani3.AccelerationRatio = 1.0;
                        ani3.FillBehavior = FillBehavior.Stop;
                        ani3.Duration = new Duration(TimeSpan.FromSeconds(0.5));

                        ScaleTransform ta3 = new ScaleTransform();
                        this.ui_imgslideMain.RenderTransform = ta3;
                        // The origin (1, 0.5) anchors the squeeze at the right edge, so the old
                        // image narrows toward the right. The new image below grows from the left
                        // edge, with origin (0, 0.5).
                        this.ui_imgslideMain.RenderTransformOrigin = new Point(1, 0.5);

                        ani3.Completed += new EventHandler((object s, System.EventArgs args) =>
                        {
                            this.LoadToMain(strImgPath);

                            var ta301 = new System.Windows.Media.Animation.DoubleAnimation();
                            ta301.From = 0.0;
                            ta301.To = 1.0;
                            ta301.DecelerationRatio = 1.0;
                            ta301.FillBehavior = FillBehavior.Stop;
                            ta301.Duration = new Duration(TimeSpan.FromSeconds(0.5));

                            ScaleTransform ta302 = new ScaleTransform();
                            this.ui_imgslideMain.RenderTransform = ta302;
                            this.ui_imgslideMain.RenderTransformOrigin = new Point(0, 0.5);
                            ta302.BeginAnimation(ScaleTransform.ScaleXProperty, ta301);
                        });

                        ta3.BeginAnimation(ScaleTransform.ScaleXProperty, ani3);

                        break;
                    #endregion

                    #region /// *** 높이 확대 슬라이드쇼 ***
                    case 4:
                        this.ui_imgslideMain.Opacity = 1;

                        DoubleAnimation ani4 = new DoubleAnimation();
                        ani4.From = 1.0;
                        ani4.To = 0.0;
                        ani4.AccelerationRatio = 1.0;
                        ani4.FillBehavior = FillBehavior.Stop;
                        ani4.Duration = new Duration(TimeSpan.FromSeconds(0.5));

                        ScaleTransform ta4 = new ScaleTransform();
                        this.ui_imgslideMain.RenderTransform = ta4;
                        // The origin (0.5, 1) collapses the old image's height toward the bottom
                        // edge; the new image then grows downward from the top edge, with origin
                        // (0.5, 0).
                        this.ui_imgslideMain.RenderTransformOrigin = new Point(0.5, 1);

                        ani4.Completed += new EventHandler((object s, System.EventArgs args) =>
                        {
                            this.LoadToMain(strImgPath);

                            var ani401 = new System.Windows.Media.Animation.DoubleAnimation();
                            ani401.From = 0.0;
                            ani401.To = 1.0;
                            ani401.DecelerationRatio = 1.0;
                            ani401.FillBehavior = FillBehavior.Stop;
                            ani401.Duration = new Duration(TimeSpan.FromSeconds(0.5));

                            ScaleTransform ta401 = new ScaleTransform();
                            this.ui_imgslideMain.RenderTransform = ta401;
                            this.ui_imgslideMain.RenderTransformOrigin = new Point(0.5, 0);
                            ta401.BeginAnimation(ScaleTransform.ScaleYProperty, ani401);
                        });

                        ta4.BeginAnimation(ScaleTransform.ScaleYProperty, ani4);

                        break;
                    #endregion

                    #region /// *** 폭에서 수직으로 중심에서 줄어들기 슬라이드쇼 ***
                    case 5:
                        // The new image is loaded at once. The blind border is then sized to the
                        // slide area and squeezed vertically toward its center over 0.5 s. When
                        // the animation completes, it is collapsed to 0x0 so it takes no space
                        // until the next transition.
                        this.LoadToMain(strImgPath);

                        this.ui_imgslideMain.Opacity = 1;

                        this.ui_bdrBlind.Width = this.ui_grdSlideMain.ActualWidth;
                        this.ui_bdrBlind.Height = this.ui_grdSlideMain.ActualHeight;

                        DoubleAnimation ani5 = new DoubleAnimation();
                        ani5.From = 1.0;
                        ani5.To = 0.0;
                        ani5.DecelerationRatio = 1.0;
                        ani5.FillBehavior = FillBehavior.Stop;
                        ani5.Duration = new Duration(TimeSpan.FromSeconds(0.5));

                        ScaleTransform ta5 = new ScaleTransform();
                        this.ui_bdrBlind.RenderTransform = ta5;
                        this.ui_bdrBlind.RenderTransformOrigin = new Point(0.5, 0.5);

                        ani5.Completed += new EventHandler((object s, System.EventArgs args) =>
                        {
                            this.ui_bdrBlind.Width = 0;
                            this.ui_bdrBlind.Height = 0;
                        });

                        ta5.BeginAnimation(ScaleTransform.ScaleYProperty, ani5);
                        break;
                    #endregion

                    #region /// *** 폭에서 수직으로 중심에서 늘어나기 슬라이드쇼 ***
                    // The reverse of case 5: the blind border, sized to the slide area, expands
                    // vertically from its center. Only then is the new image loaded and the blind
                    // collapsed to 0x0.
                    case 6:
                        this.ui_imgslideMain.Opacity = 1;

                        this.ui_bdrBlind.Width = this.ui_grdSlideMain.ActualWidth;
                        this.ui_bdrBlind.Height = this.ui_grdSlideMain.ActualHeight;

                        DoubleAnimation ani6 = new DoubleAnimation();
                        ani6.From = 0.0;
                        ani6.To = 1.0;
                        ani6.AccelerationRatio = 1.0;
                        ani6.FillBehavior = FillBehavior.Stop;
                        ani6.Duration = new Duration(TimeSpan.FromSeconds(0.5));

                        ScaleTransform ta6 = new ScaleTransform();
                        this.ui_bdrBlind.RenderTransform = ta6;
                        this.ui_bdrBlind.RenderTransformOrigin = new Point(0.5, 0.5);

                        ani6.Completed += new EventHandler((object s, System.EventArgs args) =>
                        {
                            this.LoadToMain(strImgPath);

                            this.ui_bdrBlind.Width = 0;
                            this.ui_bdrBlind.Height = 0;
                        });

                        ta6.BeginAnimation(ScaleTransform.ScaleYProperty, ani6);
                        break;
                    #endregion

                    #region /// *** 폭 확대 페이드 슬라이드쇼 ***
                    case 7:
                        this.ui_imgslideMain.Opacity = 1;

                        var ani7 = new System.Windows.Media.Animation.DoubleAnimation();
                        ani7.From = 1.0;
                        ani7.To = 0.0;
                        ani7.DecelerationRatio = 1.0;
                        ani7.FillBehavior = FillBehavior.Stop;
                        ani7.Duration = new Duration(TimeSpan.FromSeconds(0.5));

                        ScaleTransform ta7 = new ScaleTransform();
                        this.ui_imgslideMain.RenderTransform = ta7;
                        this.ui_imgslideMain.RenderTransformOrigin = new Point(0.5, 0.5);

                        // Both scale axes shrink from 1 to 0 about the center with one shared
                        // animation. Because FillBehavior is Stop, the scale returns to 1 when the
                        // animation ends, so the image loaded here appears at full size with no
                        // grow-in.
                        ani7.Completed += new EventHandler((object s, System.EventArgs args) =>
                        {
                            this.LoadToMain(strImgPath);
                        });

                        ta7.BeginAnimation(ScaleTransform.ScaleXProperty, ani7);
                        ta7.BeginAnimation(ScaleTransform.ScaleYProperty, ani7);

                        break;

                    #endregion

                    #region /// *** 폭 축소 페이드 슬라이드쇼 ***
                    case 8:
                        // Loads first, then grows the new image from scale 0 to 1 about its center
                        // on both axes, so no old image is shown during this transition.
                        this.LoadToMain(strImgPath);

                        this.ui_imgslideMain.Opacity = 1;

                        DoubleAnimation ani8 = new DoubleAnimation();
                        ani8.From = 0.0;
                        ani8.To = 1.0;
                        ani8.DecelerationRatio = 1.0;
                        ani8.FillBehavior = FillBehavior.Stop;
                        ani8.Duration = new Duration(TimeSpan.FromSeconds(0.5));

                        ScaleTransform ta8 = new ScaleTransform();
                        this.ui_imgslideMain.RenderTransform = ta8;
                        this.ui_imgslideMain.RenderTransformOrigin = new Point(0.5, 0.5);

                        ta8.BeginAnimation(ScaleTransform.ScaleXProperty, ani8);
                        ta8.BeginAnimation(ScaleTransform.ScaleYProperty, ani8);

                        break;
                    #endregion

                    default:
                        break;
                }
                this.Focus();
                }
            catch
            {
            }		
        }


        /// <summary>
        /// Loads strImgPath into the main image. It picks a decoder by file type, applies EXIF
        /// orientation when the auto-rotate setting is USE, and sizes the image to its pixel size.
        /// It then scales the image down to fit the slide area, or stretches it when it is smaller,
        /// and centers it with margins. Any failure from this point on is reported in an error
        /// message box instead of being thrown.
        /// </summary>
        public void LoadToMain(string strImgPath)
        {
            // The orientation defaults to 1, no transform, and is replaced only when auto-rotate
            // is on.
            int nOrientation = System.Convert.ToInt32(1);

            // Setting값이 EXIF Orientation값을 사용하는 것이면 파일에서 정보를 통해서 Orientation를 얻어와서
            // 이미지를 회전시킨다.

            if (RegistryManager.GetSlideShowAutoRotate(this._RegistryKey) == RegistryManager.SlideShowImageAutoRotate.USE)
            {
                PhotoFileInfo photoFileInfo = new PhotoFileInfo();
                PhotoInfo info = new PhotoInfo(strImgPath);
                photoFileInfo.GetFileInfo(ref info);
                nOrientation = info.Orientation;
            }

            try
            {
                // The previous image's stream is closed before opening the next, so at most one
                // image file is held open at a time.
                if (this._fsOpenedFile != null)
                {		
			this._fsOpenedFile.Close();		
			this._fsOpenedFile.Dispose();	
                }	

                BitmapSource bitmapSource = null;

                // BitmapImage또는 WBMPBitmap을 생성해서 BitmapSource에 대입한다.

                if (WBMPBitmap.IsWBMP(strImgPath))
                {
                    try
                    {
                        // Create a WBMPBitmap object.
                        System.Drawing.Bitmap wbmpPic = WBMPBitmap.Load(strImgPath);

                        // Convert a WBMPBitmap to BitmapSource.
                        bitmapSource = BitmapExtension.Convert(wbmpPic);
                    }
                    catch (System.Exception)
                    {
                        // A failed WBMP decode leaves bitmapSource null. The CanFreeze access
                        // below then throws, and the outer catch shows the error message.
                        bitmapSource = null;
                    }
                }
                else
                {
                    Uri uri = new Uri(strImgPath, UriKind.RelativeOrAbsolute);
                    this.ui_lblFullScreenFileText.Content = uri.LocalPath;

                    this._fsOpenedFile = new FileStream(strImgPath, FileMode.Open, FileAccess.Read);

                    BitmapImage bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    bitmapImage.StreamSource = this._fsOpenedFile;
                    // IgnoreColorProfile tells the decoder to skip embedded color profiles when
                    // decoding.
                    bitmapImage.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                    bitmapImage.EndInit();

                    bitmapSource = bitmapImage;
                }

                // Freezing makes the bitmap immutable. This is done before any TransformedBitmap
                // wraps it.
                if (bitmapSource.CanFreeze)
                {
                    bitmapSource.Freeze();
                }

                // EXIF orientation values 1 to 8 are handled. Any other value matches no case, so
                // the previous Source and its size stay in place while the fit and margins below
                // are recomputed. Rotations by 90 or -90 swap the pixel dimensions; for example, a
                // 4000x3000 photo becomes 3000x4000.
                switch (nOrientation)
                {
                    // 회전을 하지 않아야 하는 경우 BitmapSource를 이미지에 대입한다.
                    case 1:
                        this.ui_imgslideMain.Source = bitmapSource;
                        this.ui_imgslideMain.Width = bitmapSource.PixelWidth;
                        this.ui_imgslideMain.Height = bitmapSource.PixelHeight;
                        break;

                    // 가로 방향으로 수평으로 미러링해야 하는 경우 미러링한 이미지를 이미지에 대입한다.
                    case 2:
                        ScaleTransform scaleTransform1 = new ScaleTransform();
                        scaleTransform1.CenterX = 0.5;
                        scaleTransform1.ScaleX = -1;

                        TransformedBitmap transformedBitmap1 = new TransformedBitmap(bitmapSource, scaleTransform1);

                        this.ui_imgslideMain.Source = transformedBitmap1;
                        this.ui_imgslideMain.Width = transformedBitmap1.PixelWidth;
                        this.ui_imgslideMain.Height = transformedBitmap1.PixelHeight;
                        break;

                    // 원본 이미지를 180도 회전해야 하는 경우 회전한 이미지를 이미지에 대입한다.
                    case 3:
                        RotateTransform rotateTransform1 = new RotateTransform();
                        rotateTransform1.Angle = 180;

                        TransformedBitmap transformedBitmap2 = new TransformedBitmap(bitmapSource, rotateTransform1);

                        this.ui_imgslideMain.Source = transformedBitmap2;
                        this.ui_imgslideMain.Width = transformedBitmap2.PixelWidth;
                        this.ui_imgslideMain.Height = transformedBitmap2.PixelHeight;
                        break;

                    // 세로 방향으로 수직으로 미러링해야 하는 경우 미러링한 이미지를 이미지에 대입한다.
                    case 4:
                        ScaleTransform scaleTransform2 = new ScaleTransform();
                        scaleTransform2.CenterY = 0.5;
                        scaleTransform2.ScaleY = -1;

                        TransformedBitmap transformedBitmap3 = new TransformedBitmap(bitmapSource, scaleTransform2);

                        this.ui_imgslideMain.Source = transformedBitmap3;
                        this.ui_imgslideMain.Width = transformedBitmap3.PixelWidth;
                        this.ui_imgslideMain.Height = transformedBitmap3.PixelHeight;
                        break;

                    // 시계 방향으로 90도 회전하고 가로 방향으로 수평으로 미러링해야 하는 경우 회전 및 미러링한 이미지를 이미지에 대입한다.
                    case 5:
                        RotateTransform rotateTransform2 = new RotateTransform();
                        rotateTransform2.Angle = 90;

                        ScaleTransform scaleTransform3 = new ScaleTransform();
                        scaleTransform3.CenterX = 0.5;
                        scaleTransform3.ScaleX = -1;

                        // The rotation and the horizontal mirror are combined into one matrix,
                        // since TransformedBitmap takes a single transform.
                        MatrixTransform matrixTransform1 = new MatrixTransform(rotateTransform2.Value * scaleTransform3.Value);

                        TransformedBitmap transformedBitmap4 = new TransformedBitmap(bitmapSource, matrixTransform1);

                        this.ui_imgslideMain.Source = transformedBitmap4;
                        this.ui_imgslideMain.Width = transformedBitmap4.PixelWidth;
                        this.ui_imgslideMain.Height = transformedBitmap4.PixelHeight;
                        break;

                    // 시계 방향으로 90도 회전해야 하는 경우 회전한 이미지를 이미지에 대입한다.
                    case 6:
                        RotateTransform rotateTransform3 = new RotateTransform();
                        rotateTransform3.Angle = 90;

                        TransformedBitmap transformedBitmap5 = new TransformedBitmap(bitmapSource, rotateTransform3);

                        this.ui_imgslideMain.Source = transformedBitmap5;
                        this.ui_imgslideMain.Width = transformedBitmap5.PixelWidth;
                        this.ui_imgslideMain.Height = transformedBitmap5.PixelHeight;
                        break;

                    // 시계 방향으로 -90도 회전하고 가로 방향으로 수평으로 미러링해야 하는 경우 회전 및 미러링한 이미지를 이미지에 대입한다.
                    case 7:
                        RotateTransform rotateTransform4 = new RotateTransform();
                        rotateTransform4.Angle = -90;

                        ScaleTransform scaleTransform4 = new ScaleTransform();
                        scaleTransform4.CenterX = 0.5;
                        scaleTransform4.ScaleX = -1;

                        MatrixTransform matrixTransform2 = new MatrixTransform(rotateTransform4.Value * scaleTransform4.Value);

                        TransformedBitmap transformedBitmap6 = new TransformedBitmap(bitmapSource, matrixTransform2);

                        this.ui_imgslideMain.Source = transformedBitmap6;
                        this.ui_imgslideMain.Width = transformedBitmap6.PixelWidth;
                        this.ui_imgslideMain.Height = transformedBitmap6.PixelHeight;
                        break;

                    // 시계 방향으로 -90도 회전해야 하는 경우 회전한 이미지를 이미지에 대입한다.
                    case 8:
                        RotateTransform rotateTransform5 = new RotateTransform();
                        rotateTransform5.Angle = -90;

                        TransformedBitmap transformedBitmap7 = new TransformedBitmap(bitmapSource, rotateTransform5);

                        this.ui_imgslideMain.Source = transformedBitmap7;
                        this.ui_imgslideMain.Width = transformedBitmap7.PixelWidth;
                        this.ui_imgslideMain.Height = transformedBitmap7.PixelHeight;
                        break;
                }

                // An image smaller than the slide area in both dimensions keeps its pixel size as
                // Width and Height with Stretch.Fill, so it is drawn at that size and centered
                // below. For example, 800x600 in a 1920x1080 area gets margins of 560 and 240.
                if (this.ui_imgslideMain.Height < this.ui_grdSlideMain.ActualHeight && this.ui_imgslideMain.Width < this.ui_grdSlideMain.ActualWidth)
                {
                    this.ui_imgslideMain.Stretch = Stretch.Fill;
                }
                else
                {
                    // A larger image is scaled down in two passes that keep its aspect ratio.
                    // Example: 4000x3000 in 1920x1080 first becomes 1920x1440 to fit the width,
                    // then 1440x1080 to fit the height.
                    if(this.ui_imgslideMain.Width > this.ui_grdSlideMain.ActualWidth)
                    {
                        this.ui_imgslideMain.Height = this.ui_imgslideMain.Height * (this.ui_grdSlideMain.ActualWidth / this.ui_imgslideMain.Width);
                        this.ui_imgslideMain.Width = this.ui_grdSlideMain.ActualWidth;
                    }

                    if (this.ui_imgslideMain.Height > this.ui_grdSlideMain.ActualHeight)
                    {
                        this.ui_imgslideMain.Width = this.ui_imgslideMain.Width * (this.ui_grdSlideMain.ActualHeight / this.ui_imgslideMain.Height);
                        this.ui_imgslideMain.Height = this.ui_grdSlideMain.ActualHeight;
                    }
                }

                this.ui_imgslideMain.Margin = new Thickness(0, 0, 0, 0);
                // Equal margins on opposite sides center the image. For the 1440x1080 result in a
                // 1920x1080 area, the left and right margins are (1920-1440)/2 = 240 and the top
                // and bottom are 0.
                this.ui_imgslideMain.Margin = new Thickness(
                		
                	(this.ui_grdSlideMain.ActualWidth - this.ui_imgslideMain.Width) / 2,
                	(this.ui_grdSlideMain.ActualHeight - this.ui_imgslideMain.Height) / 2,
                	(this.ui_grdSlideMain.ActualWidth - this.ui_imgslideMain.Width) / 2,
                	(this.ui_grdSlideMain.ActualHeight - this.ui_imgslideMain.Height) / 2		
                );
            }
            catch (Exception e)
            {			
                // The message shows the localized error text followed by the full exception text;
                // the image keeps whatever Source it had before the failure.
                WidgetEventAgent.MessageBoxPopup(this,	TypedMessagePanel.MessageType.Error,	Res.IVW_Message_ErrorOpenImage + e.ToString(), Res.CMN_Error,	MessageBoxOption.No);
            }		
        }

        /// <summary>
        /// Type 1 fades the element's opacity to 1. With no From set, a fade-out in progress is
        /// reversed smoothly from its current value, and the local Opacity is also set to 1 to
        /// match. Type 2 instead replaces the element's RenderTransform and grows its width from 0
        /// to 1 about the center. Elements that are not UIElement are ignored.
        /// </summary>
        private void DoFadeInAnimation(object obj, double dfAniSec, int nAniType)
        {
            UIElement element = obj as UIElement;
            if (element == null)
                return;

            var ani = new System.Windows.Media.Animation.DoubleAnimation();
            switch (nAniType)
            {
                case 1:
                    ani.To = 1;
                    ani.IsCumulative = true;
                    ani.FillBehavior = FillBehavior.HoldEnd;
                    ani.Duration = new Duration(TimeSpan.FromSeconds(dfAniSec));
                    element.BeginAnimation(TextBlock.OpacityProperty, ani);
                    element.Opacity = 1;
                    break;

                case 2:
                    ani.From = 0;
                    ani.DecelerationRatio = 1.0;
                    ani.To = 1.0;
                    ani.Duration = new Duration(TimeSpan.FromSeconds(dfAniSec));
                    ScaleTransform scale = new ScaleTransform();
                    element.RenderTransform = scale;
                    element.RenderTransformOrigin = new Point(0.5, 0.5);
                    scale.BeginAnimation(ScaleTransform.ScaleXProperty, ani);
                    break;
            }
        }

        /// <summary>
        /// This mirrors DoFadeInAnimation. Type 1 fades opacity to 0 and sets the local value to 0;
        /// type 2 shrinks the element's width from 1 to 0 about the center, speeding up toward the
        /// end.
        /// </summary>
        private void DoFadeOutAnimation(object obj, double dfAniSec, int nAniType)
        {
            UIElement element = obj as UIElement;
            if (element == null)
                return;

            var ani = new System.Windows.Media.Animation.DoubleAnimation();
            switch (nAniType)
            {
                case 1:
                    ani.To = 0;
                    ani.IsCumulative = true;
                    ani.FillBehavior = FillBehavior.HoldEnd;
                    ani.Duration = new Duration(TimeSpan.FromSeconds(dfAniSec));
                    element.BeginAnimation(TextBlock.OpacityProperty, ani);
                    element.Opacity = 0;
                    break;

                case 2:
                    ani.From = 1;
                    ani.AccelerationRatio = 1.0;
                    ani.To = 0.0;
                    ani.Duration = new Duration(TimeSpan.FromSeconds(dfAniSec));
                    ScaleTransform scale = new ScaleTransform();
                    element.RenderTransform = scale;
                    element.RenderTransformOrigin = new Point(0.5, 0.5);
                    scale.BeginAnimation(ScaleTransform.ScaleXProperty, ani);
                    break;
            }
        }

        /// <summary>
        /// Hovering the control panel shows the panel and the info text together, as hovering the
        /// info text does.
        /// </summary>
        private void ui_grdControlPanel_MouseEnter(object sender, MouseEventArgs e)
        {
            this.DoFadeInAnimation(this.ui_grdControlPanel, 0.5, 1);
            this.DoFadeInAnimation(this.ui_grdInfoText, 0.5, 1);
        }

        /// <summary>
        /// Leaving the control panel hides both elements again over 0.5 s.
        /// </summary>
        private void ui_grdControlPanel_MouseLeave(object sender, MouseEventArgs e)
        {
            this.DoFadeOutAnimation(this.ui_grdControlPanel, 0.5, 1);
            this.DoFadeOutAnimation(this.ui_grdInfoText, 0.5, 1);
        }

        private void ui_btnFullClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Restores the main window's saved state, clears its full-screen flag, and closes the sub
        /// frame. The stream cleanup and handler removal happen in SlideFullScreen_Closed when the
        /// sub frame raises Closed.
        /// </summary>
        public void Close()
        {
            Window mainStage = System.Windows.Application.Current.MainWindow;
            mainStage.Topmost = false;
            mainStage.WindowState = this.prevMainStageWindowState;
            mainStage.ResizeMode = this.prevMainStageResizeMode;

            Application.Current.MainWindow.SetValue(DependencyProperties.IsFullScreenProperty, false);

            this.SubFrameInstance.Close();
        }
    }
}
