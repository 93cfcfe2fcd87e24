/*
 * Hosts a caller-supplied UIElement as a framed message box: it docks the element at the top of
 * MainPanel and sizes the frame to the element plus a 28-unit title bar. Title, icons and the dim
 * state are dependency properties resolved against the frame itself as DataContext. IsDIM is also
 * bound onto the minimize and close buttons, so they share the frame's dim look. Selecting the
 * frame undims it, and deselecting dims it only while the top frame is visible. A positive timeOut
 * makes OnPreviewPopup start a one-shot timer that closes the frame after that many milliseconds.
 */
using System;
using System.Text
;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Media;
using System.Windows.Threading;
using CalleVex.UI.Common;
using CalleVex.Common;
using CalleVex.Common.Resources;
using CalleVex.UI.Controls;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// MessageBoxFrame.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MessageBoxFrame : SubFrame
    {
        #region DependencyProperties
        /// <summary>
        /// Icon and SubTitleIcon default to an empty BitmapImage; MessageBoxFrameInit replaces Icon
        /// with the phone icon when that image loads.
        /// </summary>
        public static readonly DependencyProperty IconProperty = 
            DependencyProperty.Register("Icon", typeof(ImageSource), typeof(MessageBoxFrame), new PropertyMetadata(new BitmapImage()));

        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(MessageBoxFrame), new PropertyMetadata(""));

        public static readonly DependencyProperty SubTitleFrontProperty =
            DependencyProperty.Register("SubTitleFront", typeof(string), typeof(MessageBoxFrame), new PropertyMetadata(""));

        public static readonly DependencyProperty SubTitleBackProperty =
            DependencyProperty.Register("SubTitleBack", typeof(string), typeof(MessageBoxFrame), new PropertyMetadata(""));

        public static readonly DependencyProperty SubTitleIconProperty =
            DependencyProperty.Register("SubTitleIcon", typeof(ImageSource), typeof(MessageBoxFrame), new PropertyMetadata(new BitmapImage()));

        /// <summary>
        /// The close border's visibility follows this value only when it is set through the
        /// IsEnableClose CLR setter, because no property-changed callback is registered here.
        /// </summary>
        public static readonly DependencyProperty IsEnableCloseProperty =
            DependencyProperty.Register("IsEnableClose", typeof(bool), typeof(MessageBoxFrame), new PropertyMetadata(true));

        /// <summary>
        /// True while the frame is deselected and dimmed; both system buttons bind to it in
        /// MessageBoxFrameInit.
        /// </summary>
        public static readonly DependencyProperty IsDIMProperty =
            DependencyProperty.Register("IsDIM", typeof(bool), typeof(MessageBoxFrame), new PropertyMetadata(false));

        #endregion

        #region public
        /// <summary>
        /// Result slot read and written by callers through ReturnMessageBoxResult; nothing in this
        /// class assigns it.
        /// </summary>
        MessageBoxResult _returnMessageBoxResult;

        /// <summary>
        /// Lifetime in milliseconds, read by StartTimer; 0 or a negative value means the frame
        /// never closes by itself.
        /// </summary>
        public int timeOut;

        public override string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// SubTitleFront, SubTitleBack and SubTitleIcon are write-only, so their values reach the
        /// screen only through bindings on the dependency properties.
        /// </summary>
        public string SubTitleFront
        {
            set { SetValue(SubTitleFrontProperty, value); }
        }

        public string SubTitleBack
        {
            set { SetValue(SubTitleBackProperty, value); }
        }

        public ImageSource SubTitleIcon
        {
            set { SetValue(SubTitleIconProperty, value); }
        }

        public override ImageSource Icon
        {
            get { return (ImageSource)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        public override DockPanel MainPanel
        {
            get { return ui_pnlMainFrame; }
        }

        public override double TitlebarHeight
        {
            // Fixed title bar height. The constructor adds it to the hosted element's height, and
            // it is the minimum height for a resizable frame whose Height is NaN.
            get { return 28.0; }
        }

        public override double MinHeight
        {
            get
            {
                return base.MinHeight;
            }
            set
            {
                base.MinHeight = value;
            }
        }

        public bool IsEnableClose
        {
            get
            {
                return (bool)GetValue(IsEnableCloseProperty);
            }
            set
            {
                SetValue(IsEnableCloseProperty, value);

                // Collapsed rather than Hidden, so a disabled close border takes no layout space.
                if (value == true)
                    ui_bdrClose.Visibility = Visibility.Visible;
                else
                    ui_bdrClose.Visibility = Visibility.Collapsed;
            }
        }

        bool _isSelected;

        public override bool IsSelected
        {
            get
            {
                return _isSelected;
            }

            set
            {
                // Held outside the dependency system; IsDIM, the dim overlay and the text colours
                // are updated here as side effects.
                _isSelected = value;

                if (value)
                {
                    ui_bdrDim.Visibility = Visibility.Collapsed;
                    IsDIM = false;
                    // Selected look: blue-grey close border and title, lighter grey subtitles, and
                    // keyboard focus moved to the frame.
                    ui_bdrClose.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 111, 137, 167));

                    this.Focus();

                    ui_tbkTitle.Foreground = new SolidColorBrush(Color.FromArgb(255, 81, 100, 131));
                    ui_tbkSubTitle1.Foreground = new SolidColorBrush(Color.FromArgb(255, 135, 138, 154));
                    ui_tbkSubTitle2.Foreground = new SolidColorBrush(Color.FromArgb(255, 135, 138, 154));
                }
                else
                {
                    // When the top frame bar is not visible, deselecting leaves the frame undimmed
                    // and keeps its colours.
                    if (this.ui_bdrTopFrame.IsVisible == true)
                    {
                        ui_bdrDim.Visibility = Visibility.Visible;
                        IsDIM = true;
                        ui_bdrClose.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 156, 156, 156));

                        ui_tbkTitle.Foreground = new SolidColorBrush(Color.FromArgb(255, 106, 106, 106));
                        ui_tbkSubTitle1.Foreground = new SolidColorBrush(Color.FromArgb(255, 106, 106, 106));
                        ui_tbkSubTitle2.Foreground = new SolidColorBrush(Color.FromArgb(255, 106, 106, 106));
                    }
                }
            }
        }

        public bool IsDIM
        {
            get { return (bool)GetValue(IsDIMProperty); }
            set { SetValue(IsDIMProperty, value); }
        }
        #endregion

        #region override property
        public override System.Windows.Size MainCanvasSize
        {
            set
            {
                base.MainCanvasSize = value;
            }
        }

        public MessageBoxResult ReturnMessageBoxResult
        {
            get
            {
                return _returnMessageBoxResult;
            }
            set
            {
                _returnMessageBoxResult = value;
            }
        }


        bool _isResizable;
        public override bool IsResizable
        {
            get
            {
                return _isResizable;
            }
            set
            {
                _isResizable = value;

                if (_isResizable == true)
                {
                    // Fills only minimums that are still 0. MinHeight becomes Height, or the title
                    // bar height when Height is NaN; MinWidth becomes Width, or stays 0 when Width
                    // is NaN. For example, Height 200 gives MinHeight 200, so the frame can grow
                    // but not shrink below its starting size.
                    if (this.MinHeight == 0)
                    {
                        if (Double.IsNaN(this.Height))
                            this.MinHeight = this.TitlebarHeight;
                        else
                            this.MinHeight = this.Height;
                    }

                    if (this.MinWidth == 0)
                    {
                        if (Double.IsNaN(this.Width))
                            this.MinWidth = 0;
                        else
                            this.MinWidth = this.Width;
                    }
                }

                // The resizer's visibility changes at ContextIdle priority, after pending layout
                // and render work on the dispatcher, not inside the setter.
                this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
                    {
                        SetRisizeAdorner(value);
                    }));
            }
        }

        bool _isWidthResizable;
        public override bool IsWidthResizable
        {
            get
            {
                return _isWidthResizable;
            }
            set
            {
                _isWidthResizable = value;
                // Forwarded to the resize grid, which the constructor starts with both directions
                // turned off.
                ui_grdResizer.IsWidthResizable = value;
            }
        }

        bool _isHeightResizable;
        public override bool IsHeightResizable
        {
            get
            {
                return _isHeightResizable;
            }
            set
            {
                _isHeightResizable = value;
                ui_grdResizer.IsHeightResizable = value;
            }
        }

        public Visibility IsIconVisibility
        {
            get { return ui_imgIcon.Visibility; }
            set { ui_imgIcon.Visibility = value; }
        }

        /// <summary>
        /// Set to true only by the close button handler, just before Close. This lets callers tell
        /// a user's close apart from one by the timer or TryToClose.
        /// </summary>
        bool _isCloseClick = false;
        public bool IsCloseClick
        {
            get
            {
                return _isCloseClick;
            }
        }

        /// <summary>
        /// Shows or collapses the resize grid; IsResizable calls it through the dispatcher.
        /// </summary>
        void SetRisizeAdorner(bool bAddResizer)
        {
            if (bAddResizer)
            {
                this.ui_grdResizer.Visibility = Visibility.Visible;
            }
            else
            {
                this.ui_grdResizer.Visibility = Visibility.Collapsed;
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Backing delegate for MessageBoxFrameMinimize; the add and remove accessors combine
        /// handlers on it.
        /// </summary>
        SubFrameEventHandler _messageBoxFrameMinimize;
        public event SubFrameEventHandler MessageBoxFrameMinimize
        {
            add
            {
                _messageBoxFrameMinimize += value;
            }
            remove
            {
                _messageBoxFrameMinimize -= value;
            }
        }

        protected void SubFrame_Loaded(object sender, RoutedEventArgs e)
        {

        }

        void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            // While a hosted backup or restore dialog is on Step3, the click returns without
            // setting _isCloseClick or closing the frame.
            if (this._mainWindow is CalleVex.UI.Controls.EasyStart.BackupRestore.BackupDialog)
            {
                CalleVex.UI.Controls.EasyStart.BackupRestore.BackupDialog backupDialog = this._mainWindow as CalleVex.UI.Controls.EasyStart.BackupRestore.BackupDialog;

                if (backupDialog.CurrentStep == CalleVex.UI.Controls.EasyStart.BackupRestore.TransferStep.Step3)
                   return;
            }

            if (this._mainWindow is CalleVex.UI.Controls.EasyStart.BackupRestore.RestoreDialog)
            {
                CalleVex.UI.Controls.EasyStart.BackupRestore.RestoreDialog restoreDialog = this._mainWindow as CalleVex.UI.Controls.EasyStart.BackupRestore.RestoreDialog;
                if (restoreDialog.CurrentStep == CalleVex.UI.Controls.EasyStart.BackupRestore.TransferStep.Step3)
                   return;
            }

            _isCloseClick = true;
            Close();
        }

        void BtnMinimize_Click(object sender, RoutedEventArgs e)
        {
            // The local copy keeps a handler removed between the null check and the call from
            // causing a null invocation.
            SubFrameEventHandler handler = _messageBoxFrameMinimize;
            if (handler != null)
                handler(this, new SubFrameEventArgs());
        }

        protected void SubFrame_MouseDown(object sender, MouseButtonEventArgs e)
        {
            
        }
        #endregion


        #region Constructor

        public MessageBoxFrame(UIElement mainUI, string title)
        {
            _mainWindow = mainUI;
            // MessageBoxFrameInit runs InitializeComponent, so it must come before Title is set
            // and before any ui_ field is touched.
            MessageBoxFrameInit();
            this.Title = title;

            if (mainUI is FrameworkElement)
            {
                FrameworkElement fe = mainUI as FrameworkElement;
                // Only FrameworkElement content sizes the frame. Content 300 wide and 400 high
                // gives a frame 300 wide and 428 high, and a NaN content height leaves the frame
                // height NaN.
                this.Height = fe.Height + TitlebarHeight;
                this.Width = fe.Width;

                if (this.IsResizable == true)
                {
                    if (this.MinHeight == 0)
                    {
                        if (Double.IsNaN(this.Height))
                            this.MinHeight = this.TitlebarHeight;
                        else
                            this.MinHeight = this.Height;
                    }

                    if (this.MinWidth == 0)
                    {
                        if (Double.IsNaN(this.Width))
                            this.MinWidth = 0;
                        else
                            this.MinWidth = this.Width;
                    }
                }
            }

            // The content is docked at the top of MainPanel, which returns ui_pnlMainFrame.
            MainPanel.Children.Add(mainUI);
            DockPanel.SetDock(mainUI, Dock.Top);

            // The resize grid is told which frame it resizes, and it starts with width and height
            // resizing off.
            ui_grdResizer.UnderControlFrame = this;
            ui_grdResizer.IsWidthResizable = false;
            ui_grdResizer.IsHeightResizable = false;
        }

        /// <summary>
        /// The mode argument is not read; this behaves like the two-argument constructor.
        /// </summary>
        public MessageBoxFrame(UIElement mainUI, string title, Mode mode) : this(mainUI, title)
        {
        }

        public MessageBoxFrame(UIElement mainUI, string title, double _fontSize) : this(mainUI, title)
        {
            ui_tbkTitle.FontSize = _fontSize;
        }

        public MessageBoxFrame(UIElement mainUI, string title, Visibility _topFrameVisibility) : this(mainUI, title)
        {
            ui_bdrTopFrame.Visibility = _topFrameVisibility;
        }

        /// <summary>
        /// Hides the default frame grid and makes the top frame and dim layer fully transparent. It
        /// then shows the transparent frame grid, with tighter margins for the button group and top
        /// content.
        /// </summary>
        public MessageBoxFrame(UIElement mainUI, string title, bool IsTransparentBorder) : this(mainUI, title)
        {
            if (IsTransparentBorder == true)
            {
                this.ui_grdFrameDefault.Visibility = Visibility.Collapsed;
                this.ui_bdrTopFrame.Opacity = 0.0d;
                this.ui_bdrDim.Opacity = 0.0d;

                this.ui_grdFrameTransparent.Visibility = Visibility.Visible;

                this.ui_stpButtonGroup.Margin = new Thickness(0.0d, 1.0d, 2.0d, 0.0d);
                this.ui_grdTopContent.Margin = new Thickness(6.0d, 0.0d, 0.0d, 0.0d);
            }
        }

        public MessageBoxFrame(UIElement mainUI, string title, int IsResizable)
            : this(mainUI, title)
        {
            // Only the value 1 acts: it sets MinHeight to 300 and shows the resizer directly,
            // without setting IsResizable. Any other value keeps the defaults.
            if (IsResizable == 1)
            {
                this.MinHeight = 300.0d;
                this.ui_grdResizer.Visibility = Visibility.Visible;
            }

        }
        #endregion

        #region Common Method

        public override void OnPreviewPopup()
        {
            StartTimer();
        }

        DispatcherTimer _dispatchTimer;

        private void LifeTimerEvent(object source, EventArgs e)
        {
            // The timer stops itself before closing, so it fires only once.
            _dispatchTimer.Stop();
            Close();
        }

        private void StartTimer()
        {
            // timeOut must be set before the frame pops up; a value of 3000 closes it about three
            // seconds after OnPreviewPopup.
            if (timeOut > 0)
            {
                _dispatchTimer = new DispatcherTimer();
                _dispatchTimer.Tick += new EventHandler(LifeTimerEvent);
                _dispatchTimer.Interval = TimeSpan.FromMilliseconds(timeOut);
                _dispatchTimer.Start();
            }
        }

        public void TryToClose()
        {
            Close();
        }

        /// <summary>
        /// Only the Close button is handled, by setting IsEnableClose; the return value is false
        /// for every button.
        /// </summary>
        public override bool EnableSubFrameButton(SubFrameButtonEnum buttonType, bool enable)
        {
            if (buttonType == SubFrameButtonEnum.Close)
            {
                IsEnableClose = enable;
            }

            return false;
        }

        /// <summary>
        /// Every button other than Close is reported as available.
        /// </summary>
        public override bool IsSubFrameButtonAvailable(SubFrameButtonEnum buttonType)
        {
            if (buttonType == SubFrameButtonEnum.Close)
            {
                return IsEnableClose;
            }
            else
                return true;
        }
        #endregion
        #region Common Handler
        private void MessageBoxFrameInit()
        {
            this.InitializeComponent();

            // The frame is its own DataContext, so markup bindings resolve against the dependency
            // properties above.
            this.DataContext = this;

            MouseDown += SubFrame_MouseDown;
            Loaded += new RoutedEventHandler(SubFrame_Loaded);

            TitleButtonsVisiblity = Visibility.Collapsed;

            try
            {
                // If this image fails to load, a message box is shown and Icon keeps its empty
                // default.
                BitmapImage image = new BitmapImage(new Uri("pack://application:,,,/CalleVex.UI;component/Controls/EasyStart/Image/iconPhone.png"));
                Icon = image;
            }
            catch (Exception)
            {
                MessageBox.Show("Title Icon 의 로드에 실패하였습니다");
            }

            // Each button gets its own Binding object, both sourced from this frame's IsDIM.
            Binding bind = new Binding("IsDIM");
            bind.Source = this;
            ui_btnMinimize.SetBinding(btnSystemGroupStyle.IsDimProperty, bind);

            Binding bindTwo = new Binding("IsDIM");
            bindTwo.Source = this;
            ui_btnClose.SetBinding(btnSystemGroupStyle.IsDimProperty, bindTwo);


            // The resizer starts hidden; IsResizable or the int constructor shows it.
            ui_grdResizer.Visibility = Visibility.Collapsed;
        }
        #endregion

        public Border GetOuterLine()
        {
            return this.ui_bdrOuterLine;
        }
    }
}
