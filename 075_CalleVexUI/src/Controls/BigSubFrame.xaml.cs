/*
 * Implements a resizable, titled frame that wraps one content element inside a WPF DockPanel and
 * supplies the minimize, maximize, close and skew buttons and context-menu entries for it. Each
 * public constructor chains to the private one, which loads the XAML and binds the system buttons'
 * dim state to IsDIM. The public constructor then docks the content, sizes the frame from it and
 * hooks mouse, hit-test and close events. Selection and hover share one visual state (dim overlay,
 * dim icon, title brushes): IsSelected always sets it and raises IsSelectedRoute, while the hover
 * handlers change it only for unselected frames. IsMaximized drives IsResizable and IsEnableSkew,
 * and IsResizable shows or hides the resize grid through a deferred dispatcher call.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CalleVex.UI.Events;
using System.Windows.Media.Animation;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Resources;
using System.Windows.Threading;
using System.Windows.Markup;

using CalleVex.UI.Common;

using CalleVex.UI.Controls;

using CalleVex.Common.Resources;
using System.Security.Permissions;

namespace CalleVex.UI.Controls
{
    /// <summary>
    ///  크기변경이 가능하며 balloon내에 사용될수 있는 Control로서, Skewed변형을 함께사용가능하다 (image로 background 사용)
    /// </summary>
    public partial class BigSubFrame : SubFrame
    {
        #region field
        /// <summary>
        /// Frame의 아이콘에 해당하는 Dependency Property 
        /// </summary>
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon", typeof(ImageSource), typeof(BigSubFrame), new PropertyMetadata(new BitmapImage()));
        /// <summary>
        /// Title and SubTitle default to an empty string, so the getters never return null unless
        /// null is assigned explicitly.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(BigSubFrame), new PropertyMetadata(""));
        public static readonly DependencyProperty SubTitleProperty = DependencyProperty.Register("SubTitle", typeof(string), typeof(BigSubFrame), new PropertyMetadata(""));
        /// <summary>
        /// WPF sets these properties from XAML or bindings by calling SetValue directly, which
        /// skips the CLR setters below; the button and menu visibility updates in those setters run
        /// only when the property is assigned in code.
        /// </summary>
        public static readonly DependencyProperty IsEnableMaximizeProperty = DependencyProperty.Register("IsEnableMaximize", typeof(bool), typeof(BigSubFrame), new PropertyMetadata(true));
        public static readonly DependencyProperty IsEnableMinimizeProperty = DependencyProperty.Register("IsEnableMinimize", typeof(bool), typeof(BigSubFrame), new PropertyMetadata(true));
        public static readonly DependencyProperty IsEnableSkewProperty = DependencyProperty.Register("IsEnableSkew", typeof(bool), typeof(BigSubFrame), new PropertyMetadata(true));
        /// <summary>
        /// IsMaximized starts false, and its CLR setter also flips IsResizable and IsEnableSkew, so
        /// assigning it changes more than this single value.
        /// </summary>
        public static readonly DependencyProperty IsMaximizedProperty = DependencyProperty.Register("IsMaximized", typeof(bool), typeof(BigSubFrame), new PropertyMetadata(false));
        /// <summary>
        /// IsDIM is the single source that the minimize, maximize and close buttons bind to in
        /// BigSubFrameInit; changing it re-tints all three at once.
        /// </summary>
        public static readonly DependencyProperty IsDIMProperty = DependencyProperty.Register("IsDIM", typeof(bool), typeof(BigSubFrame), new PropertyMetadata(false));

        /// <summary>
        /// Both events bubble, so a handler on any ancestor element receives them. IsSelectedRoute
        /// is raised on every IsSelected assignment, even when the value does not change.
        /// </summary>
        public static RoutedEvent IsSelectedRouteEvent = EventManager.RegisterRoutedEvent("IsSelectedRoute", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(BigSubFrame));
        /// <summary>
        /// Raised by the skew button; this class does not skew anything itself and leaves that to
        /// whichever ancestor listens.
        /// </summary>
        public static RoutedEvent LaunchSkewRouteEvent = EventManager.RegisterRoutedEvent("LaunchSkewRoute", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(BigSubFrame));

        /// <summary>
        /// Frame을 Resizing 할때필요한 여유공간 (x축기준)
        /// </summary>
        public static readonly double WidthGap = 10;
        /// <summary>
        /// Frame을 Resizing 할때필요한 여유공간 (y축기준)
        /// </summary>
        public static readonly double HeightGap = 40;
        /// <summary>
        /// Whether this frame is the selected sub-frame?
        /// </summary>
        private bool _isSelected;

        /// <summary>
        /// 집어넣어진 Content의 크기설정에 따라 Frame의 크기를 조절할 수 있는지 여부
        /// </summary>
        private bool _isResizable;

        /// <summary>
        /// Frame의 Content가 들어가있는 UIElement
        /// </summary>
        private UIElement _mainUI;

        /// <summary>
        /// Frame이 블록킹되었을때, 서서히 반투명하게 보여지는 Animation
        /// </summary>
        private System.Windows.Media.Animation.Storyboard sbFadeOut;
        /// <summary>
        /// Frame의 블록킹이 풀려서, 서서히 원래대로 보여지는 Animation
        /// </summary>
        private System.Windows.Media.Animation.Storyboard sbFadeIn;
        
        #endregion
        #region property
        #region public
        /// <summary>
        /// Whether balloon can be maximized
        /// </summary>
        public bool IsEnableMaximize
        {
            get
            {
                return (bool)GetValue(IsEnableMaximizeProperty);
            }
            set
            {
                SetValue(IsEnableMaximizeProperty, value);

                // Hiding uses Collapsed rather than Hidden, so the title-bar button gives up its
                // layout space and the remaining buttons shift over.
                if (true == value)
                {
                    ui_btnMaximize.Visibility = Visibility.Visible;
                    // The context-menu entry follows the title-bar button, so the feature is
                    // either offered in both places or in neither.
                    ui_miMaxmize.Visibility = Visibility.Visible;
                }
                else
                {
                    ui_btnMaximize.Visibility = Visibility.Collapsed;
                    ui_miMaxmize.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Whether balloon can be minimized
        /// </summary>
        public bool IsEnableMinimize
        {
            get
            {
                return (bool)GetValue(IsEnableMinimizeProperty);
            }
            set
            {
                SetValue(IsEnableMinimizeProperty, value);

                if (true == value)
                {
                    ui_btnMinimize.Visibility = Visibility.Visible;
                    ui_miMinimize.Visibility = Visibility.Visible;
                }
                else
                {
                    ui_btnMinimize.Visibility = Visibility.Collapsed;
                    ui_miMinimize.Visibility = Visibility.Collapsed;
                }
            }
        }

        public bool IsEnableSkew
        {
            get
            {
                return (bool)GetValue(IsEnableSkewProperty);
            }
            set
            {
                SetValue(IsEnableSkewProperty, value);
                // Unlike maximize and minimize, the skew button is only disabled here, not hidden;
                // visibility is handled separately by SetVisibleSkew.
                ui_btnSkew.IsEnabled = value;
            }
        }
        
        /// <summary>
        /// Title to be shown on the balloon title
        /// </summary>
        public override string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set 
            { 
                SetValue(TitleProperty, value);
                // The null check covers assignments made before InitializeComponent has created
                // the named title block.
                if (ui_tbkWidgetTitle != null)
                {
                    ui_tbkWidgetTitle.Text = value;
                }
            }
        }

        /// <summary>
        /// SubTitle to be shown on the balloon title
        /// </summary>
        public override string SubTitle
        {
            get { return (string)GetValue(SubTitleProperty); }
            set
            {
                SetValue(SubTitleProperty, value);
                if (ui_tbkWidgetSubTitle != null)
                {
                    ui_tbkWidgetSubTitle.Text = value;
                }
            }
        }
        public override ImageSource Icon
        {
            get { return (ImageSource)GetValue(IconProperty); }
            set
            {
                SetValue(IconProperty, value);
                // IsNotNull is an extension used here in place of a direct null comparison on the
                // image element.
                if (ui_imgIcon.IsNotNull())
                {
                    ui_imgIcon.Visibility = Visibility.Visible;
                    ui_imgIcon.Source = value;
                    // The image element is sized to the source's own width and height, so a 32x32
                    // icon occupies a 32x32 box. When the value is null the source is cleared but
                    // the previous size is kept.
                    if (value != null)
                    {
                        ui_imgIcon.Width = value.Width;
                        ui_imgIcon.Height = value.Height;
                    }
                }
            }
        }
        public override DockPanel MainPanel
        {
            get { return ui_pnlMainFrame; }
        }
        public override double TitlebarHeight
        {
            get
            {
                // The title-bar height is taken from the main panel's top margin, since the
                // content panel is pushed down by exactly the space the title bar uses.
                return MainPanel.Margin.Top;
            }
        }
        public bool IsDIM
        {
            get { return (bool)GetValue(IsDIMProperty); }
            set { SetValue(IsDIMProperty, value); }
        }

        public override bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;

                // Selecting takes keyboard focus and removes the dim overlay. Deselecting restores
                // the overlay and grey title text, the same look the mouse-leave handler applies.
                if (value)
                {
                    this.Focus();

                    ui_bdrDim.Visibility = Visibility.Collapsed;
                    IsDIM = false;
                    // The dim icon is toggled only while the normal icon is visible, so a frame
                    // whose icon area was collapsed at load does not suddenly show a dim icon.
                    if (ui_imgIcon != null && ui_imgIcon.Visibility == Visibility.Visible)
                    {
                        ui_imgIconDim.Visibility = Visibility.Collapsed;
                    }
                    // These are the same two brushes BigSubFrame_MouseEnter applies, so hovering
                    // an unselected frame previews its selected look.
                    ui_tbkWidgetTitle.Foreground = new SolidColorBrush(Color.FromArgb(255, 81, 100, 131));
                    ui_tbkWidgetSubTitle.Foreground = new SolidColorBrush(Color.FromArgb(255, 135, 153, 180));
                }
                else
                {
                    ui_bdrDim.Visibility = Visibility.Visible;
                    IsDIM = true;
                    if (ui_imgIcon != null && ui_imgIcon.Visibility == Visibility.Visible)
                    {
                        ui_imgIconDim.Visibility = Visibility.Visible;
                    }
                    ui_tbkWidgetTitle.Foreground = new SolidColorBrush(Color.FromArgb(255, 106, 106, 106));
                    ui_tbkWidgetSubTitle.Foreground = new SolidColorBrush(Color.FromArgb(255, 106, 106, 106));
                }

                // The event is raised after all visual changes, so handlers already see the
                // updated dim state.
                RoutedEventArgs args = new RoutedEventArgs(IsSelectedRouteEvent);
                RaiseEvent(args);
            }
        }

        /// <summary>
        /// Pure pass-through to the base implementation; the override adds no behaviour.
        /// </summary>
        public override Size MainCanvasSize
        {
            get
            {
                return base.MainCanvasSize;
            }
            set
            {
                base.MainCanvasSize = value;
            }
        }

        public event RoutedEventHandler IsSelectedRoute
        {
            add { AddHandler(IsSelectedRouteEvent, value); }
            remove { RemoveHandler(IsSelectedRouteEvent, value); }
        }

        public event RoutedEventHandler LaunchSkewRoute
        {
            add { AddHandler(LaunchSkewRouteEvent, value); }
            remove { RemoveHandler(LaunchSkewRouteEvent, value); }
        }

        public override bool IsMaximized
        {

            get
            {
                return (bool)GetValue(IsMaximizedProperty);
            }
            set
            {
                SetValue(IsMaximizedProperty, value);
                // A maximized frame cannot be resized or skewed. Restoring re-enables both,
                // whatever they were set to before the frame was maximized.
                IsResizable = !value;
                IsEnableSkew = !value;

                if (value)
                {
                    // While maximized the same toggle button acts as a restore button, so its
                    // tooltip switches to the restore text.
                    this.ui_btnMaximize.ToolTip = Res.CMN_Restore;

                    //Maximize버튼이 눌렸을 때, Nomal버튼만 Enable시킨다
                    this.ui_miMaxmize.IsEnabled = false;
                    this.ui_miNormal.IsEnabled = true;

                    // IsChecked is set explicitly so the toggle button matches the property even
                    // when the value was changed in code rather than by a click.
                    this.ui_btnMaximize.IsChecked = true;
                }
                else
                {
                    this.ui_btnMaximize.ToolTip = Res.CMN_Maximize;

                    //Normal버튼이 눌렸을 때, Maximize버튼만 Enable시킨다
                    this.ui_miMaxmize.IsEnabled = true;
                    this.ui_miNormal.IsEnabled = false;

                    this.ui_btnMaximize.IsChecked = false;
                }
                // The large title icon is shown only in the normal state; when maximized the small
                // icon is shown instead.
                this.ShowNormalTitleIcon(!value);
            }
        }

        public override bool IsResizable
        {
            get
            {
                return _isResizable;
            }
            set
            {
                // The field changes immediately, so the getter and the hit-test handler see the
                // new value at once, while the resize grid follows later.
                _isResizable = value;

                // The visibility change is queued at ContextIdle, so it runs after pending layout
                // and input work. Each assignment queues its own call, and the calls run in order,
                // so the last value assigned wins.
                this.Dispatcher.BeginInvoke(
                    DispatcherPriority.ContextIdle,
                    (Action)(() => 
                    {
                        SetRisizable(value);
                    }));                
            }
        }

        /// <summary>
        /// Whether panel can dynamically get wider. Effective only in Window mode (Always set to true from call origin when in device mode)
        /// </summary>
        public override bool IsWidthResizable
        {
            get { return _isWidthResizable; }
            set
            {
                // The early return avoids pushing an unchanged value into the resize grid.
                if (_isWidthResizable == value)
                    return;

                _isWidthResizable = value;

                // The resize grid does the actual resizing, so the flag is forwarded to it.
                ui_grdResizer.IsWidthResizable = value;
            }
        }

        /// <summary>
        /// Whether panel can dynamically get higher. Effective only in Window mode (Always set to true from call origin when in device mode)
        /// </summary>
        public override bool IsHeightResizable
        {
            get { return _isHeightResizable; }
            set
            {
                if (_isHeightResizable == value)
                    return;

                _isHeightResizable = value;

                // Mirrors IsWidthResizable for the vertical direction.
                ui_grdResizer.IsHeightResizable = value;
            }
        }

        /// <summary>
        /// Min width of the balloon
        /// </summary>
        public override double MinWidth
        {
            // MinWidth and MinHeight only forward to the base control and add no behaviour.
            get
            {
                return base.MinWidth;
            }
            set
            {
                base.MinWidth = value;
            }
        }

        /// <summary>
        /// Min height of the balloon
        /// </summary>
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

        /// <summary>
        /// Balloon inserted UI
        /// </summary>
        public UIElement MainUI
        {
            // The getter returns the element passed to a constructor until the frame closes;
            // BigSubFrame_Closed then clears it to null.
            get
            {
                return _mainUI;
            }
        }

        #endregion
        #region private

        /// <summary>
        /// Both default to true, and these are the values the equality checks in the two setters
        /// compare against.
        /// </summary>
        private bool _isWidthResizable = true;
        private bool _isHeightResizable = true;

        #endregion
        #endregion
        #region method
        #region public

        /// <summary>
        /// Function to set the button status of the balloon titlebar
        /// </summary>
        /// <param name="buttonType">Button type</param>
        /// <param name="enable">Sets the button enable/disable state</param>
        /// <returns>Return isPossible means state setting success</returns>
        public override bool EnableSubFrameButton(SubFrameButtonEnum buttonType, bool enable)
        {
            // The three checks are independent, and any other button type is ignored.
            if (SubFrameButtonEnum.Maximize == buttonType)
            {
                IsEnableMaximize = enable;
            }

            if (SubFrameButtonEnum.Minimize == buttonType)
            {
                IsEnableMinimize = enable;
            }

            if (SubFrameButtonEnum.Skew == buttonType)
            {
                IsEnableSkew = enable;
            }

            // The method returns false for every button type, including the ones it just updated,
            // so callers cannot use the return value to detect success.
            return false;
        }

        public override void SetVisibleSkew(Visibility value)
        {
            // This changes only visibility; IsEnableSkew still decides whether a visible skew
            // button can be clicked.
            ui_btnSkew.Visibility = value; 
        }

        /// <summary>
        /// Function to get the button status of the balloon titlebar
        /// </summary>
        /// <param name="buttonType">Button type</param>
        /// <returns>true: button is available, false: disable/hide where it</returns>
        public override bool IsSubFrameButtonAvailable(SubFrameButtonEnum buttonType)
        {

            // Each known button type reports its matching IsEnable property.
            if (SubFrameButtonEnum.Maximize == buttonType)
            {
                return IsEnableMaximize;
            }
            if (SubFrameButtonEnum.Minimize == buttonType)
            {
                return IsEnableMinimize;
            }
            if (SubFrameButtonEnum.Skew == buttonType)
            {
                return IsEnableSkew;
            }

            //제어를 할수 없을 경우 false로 넘어가므로, true로 리턴시킴
            return true;
        }
        #endregion
        #region private
        /// <summary>
        /// Default constructor
        /// </summary>
        private BigSubFrame()
        {
            // BigSubFrameInit must run first because it calls InitializeComponent, which creates
            // every ui_ element the following lines use.
            BigSubFrameInit();

            // The field is set directly rather than through IsResizable, so no deferred visibility
            // update is queued during construction.
            _isResizable = true;

            // The resize grid needs a reference to the frame so it knows which element to resize.
            ui_grdResizer.UnderControlFrame = this;

            // FindResource throws when the key is missing, so these lines rely on both storyboards
            // being defined in the XAML resources.
            sbFadeIn = this.FindResource("sbFadeIn") as Storyboard;
            sbFadeOut = this.FindResource("sbFadeOut") as Storyboard;
            if (sbFadeIn != null)
            {
                sbFadeIn.Completed += new EventHandler(Storyboard_Completed);
            }
            if (sbFadeOut != null)
            {
                sbFadeOut.Completed += new EventHandler(Storyboard_Completed);
            }
        }

        private void Storyboard_Completed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="mainUI">Balloon content UI</param>
        public BigSubFrame(UIElement mainUI, string title)
            : this()
        {
            // Title is assigned after the private constructor so the title text block already
            // exists when the setter copies the text into it.
            Title = title;
            _mainUI = mainUI;

            if (mainUI is FrameworkElement)
            {
                // The frame adds the title bar on top of the content's own size. Content 300 high
                // with a 30-pixel top margin gives a 330-high frame. If the content's Height is
                // unset (NaN), the sum is NaN as well, so the frame's height also stays unset.
                this.Height = (mainUI as FrameworkElement).Height + TitlebarHeight;
                this.Width = (mainUI as FrameworkElement).Width;
            }

            // The content becomes the panel's first child, which BigSubFrame_PreviewMouseDown
            // relies on when it looks at Children[0].
            MainPanel.Children.Add(_mainUI);
            DockPanel.SetDock(mainUI, Dock.Top);

            // Watching hit-test visibility lets the resize grid be hidden while the non-client
            // area is disabled.
            ui_grdNonClientArea.IsHitTestVisibleChanged += ui_grdNonClientArea_IsHitTestVisibleChanged;

            if (false == WidgetBase.IsWindow)
            {
                //스큐 가능 여부에 따라 Skew ToggleBotton의 on/off을 제어할 수 있는가의 여부
                SkewedWidgetManager.SetIsSkewabled(this, true);
            }

            // Any mouse press inside the frame moves focus to the content element before child
            // elements handle the press.
            this.PreviewMouseDown +=new MouseButtonEventHandler(BigSubFrame_PreviewMouseDown);

            
            // When the frame closes, the content reference is cleared and the resize grid is
            // hidden.
            this.Closed +=new SubFrameCloseEventHandler(BigSubFrame_Closed);
        }

        public BigSubFrame(UIElement mainUI, string title, bool isShow3D)
            : this()
        {
            Title = title;
            _mainUI = mainUI;

            if (mainUI is FrameworkElement)
            {
                this.Height = (mainUI as FrameworkElement).Height + TitlebarHeight;
                this.Width = (mainUI as FrameworkElement).Width;
            }

            MainPanel.Children.Add(_mainUI);
            DockPanel.SetDock(mainUI, Dock.Top);

            ui_grdNonClientArea.IsHitTestVisibleChanged += ui_grdNonClientArea_IsHitTestVisibleChanged;

            // In this overload skewing is enabled only when the caller asks for 3D, regardless of
            // window mode.
            if (isShow3D)
            {
                SkewedWidgetManager.SetIsSkewabled(this, true);
            }

            this.PreviewMouseDown += new MouseButtonEventHandler(BigSubFrame_PreviewMouseDown);

            this.Closed += new SubFrameCloseEventHandler(BigSubFrame_Closed);
        }

        void BigSubFrame_Closed(object obj, SubFrameCloseEventArgs args)
        {
            // Dropping the reference means MainUI returns null after close. The element itself
            // remains a child of the main panel.
            _mainUI = null;

            // The grid is hidden directly rather than through IsResizable, so no dispatcher call
            // is queued for a closing frame.
            SetRisizable(false);
        }

        void BigSubFrame_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The content added by the constructor is always at index 0. A non-FrameworkElement
            // child is left alone, and nothing is focused.
            if (MainPanel.Children[0] is FrameworkElement)
            {
                (MainPanel.Children[0] as FrameworkElement).Focus();
            }
        }

        /// <summary>
        /// This overload first runs the two-argument constructor and then stores the startup
        /// message. A null args keeps the base class's default.
        /// </summary>
        public BigSubFrame(UIElement mainUI, string title, WidgetEventArgs args) : this(mainUI, title)
        {
            if(args != null)
            {
                this.StartupMessage = args;
            }
        }

        public override ImageSource DimmedIcon
        {
            get
            {
                return base.DimmedIcon;
            }
            set
            {
                // The base value is always stored, but the dim image is updated only for a
                // non-null source, so assigning null leaves the old dim image on screen.
                base.DimmedIcon = value;
                if (value != null)
                {
                    this.ui_imgIconDim.Source = value;
                    this.ui_imgIconDim.Width = value.Width;
                    this.ui_imgIconDim.Height = value.Height;
                }
            }
        }
        public override ImageSource SmallIcon
        {
            get
            {
                return base.SmallIcon;
            }
            set
            {
                // Works the same way as DimmedIcon: null is stored in the base but does not clear
                // the small image.
                base.SmallIcon = value;
                if (value != null)
                {
                    this.ui_imgIconSmall.Source = value;
                    this.ui_imgIconSmall.Width = value.Width;
                    this.ui_imgIconSmall.Height = value.Height;
                }
            }
        }

        /// <summary>
        /// The icon is loaded only when a URI string is given. new Uri(string) throws
        /// UriFormatException for a relative path, so the string must be an absolute URI.
        /// </summary>
        public BigSubFrame(UIElement mainUI, string title, WidgetEventArgs args, string WidgetTopIconUri) : this(mainUI, title)
        {
            if (args != null)
            {
                this.StartupMessage = args;
            }
            if (WidgetTopIconUri != null)
            {
                this.Icon = new BitmapImage(new Uri(WidgetTopIconUri));
            }
        }

        /// <summary>
        /// Balloon initialization function
        /// </summary>
        private void BigSubFrameInit()
        {
            InitializeComponent();
            
            // DataContext is the frame itself, so bindings in the XAML resolve against this
            // control's properties.
            this.DataContext = this;

            // The Loaded and Unloaded handlers both detach themselves, so each runs at most once
            // per instance, and the hover handlers are attached at most once.
            this.Loaded += SubFrame_Loaded;
            this.Unloaded += SubFrame_Unloaded;

            //btnGroupStyle의 IsDim과 BigFrame의 IsDIM을 Binding한다
            Binding b = new Binding("IsDIM");
            // Each button gets its own Binding object whose Source is the frame, so the buttons
            // track IsDIM whatever their own DataContext is.
            b.Source = this;
            ui_btnMinimize.SetBinding(btnSystemGroupStyle.IsDimProperty, b);

            Binding b1 = new Binding("IsDIM");
            b1.Source = this;
            ui_btnMaximize.SetBinding(btnSystemGroupToggleStyle.IsDimProperty, b1);

            Binding b2 = new Binding("IsDIM");
            b2.Source = this;
            ui_btnClose.SetBinding(btnSystemGroupStyle.IsDimProperty, b2);
        }

        private void SubFrame_Unloaded(object sender, RoutedEventArgs e)
        {
            // Removing the hover handlers on unload stops them from changing the frame's look
            // while it is off screen.
            this.Unloaded -= SubFrame_Unloaded;
            this.MouseEnter -= BigSubFrame_MouseEnter;
            this.MouseLeave -= BigSubFrame_MouseLeave;
        }

        //ui_grid가 mousedown으로 인해 disable 될 경우, 원래 상태로 되돌려 놓음
        void ui_grdNonClientArea_IsHitTestVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The grid is updated only while the frame is resizable, so a maximized or fixed-size
            // frame keeps its resize grid hidden when hit testing comes back.
            if (sender is Grid &&
                ((bool)e.NewValue != (bool)e.OldValue) && this.IsResizable)
            {
                SetRisizable((bool)e.NewValue);
            }
        }

        /// <summary>
        /// Control init after loading the completion
        /// </summary>
        protected void SubFrame_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs once after layout: the resize grid is shown only if the non-client area accepts
            // hits and the frame is resizable.
            SetRisizable(ui_grdNonClientArea.IsHitTestVisible && this.IsResizable);
            
            // The frame itself is made non-focusable, so keyboard focus goes to the content
            // instead of the frame.
            this.SetValue(UIElement.FocusableProperty, false);
            this.Loaded -= SubFrame_Loaded;

            this.MouseEnter += BigSubFrame_MouseEnter;
            this.MouseLeave += BigSubFrame_MouseLeave;
            // The small icon appears only when a source was already assigned before loading.
            if (ui_imgIconSmall != null
                && ui_imgIconSmall.Source != null)
            {
                ui_imgIconSmall.Visibility = Visibility.Visible;
            }

            // The icon area is collapsed when either the normal or the dim image is missing.
            // Setting column 0 to Auto lets the title text move into that space.
            if (ui_imgIcon.Source == null || ui_imgIconDim.Source == null)
            {
                //이미지가 없는데 영역만 채우지 않도록
                ui_grdIcon.Visibility = Visibility.Collapsed;
                ui_imgIcon.Visibility = Visibility.Collapsed;
                ui_imgIconDim.Visibility = Visibility.Collapsed;
                ui_grdTitleArea.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Auto);
            }
        }

        void BigSubFrame_MouseLeave(object sender, MouseEventArgs e)
        {
            // Hover effects apply only to unselected frames; a selected frame keeps its look,
            // which IsSelected sets.
            if (false == this.IsSelected)
            {
                ui_bdrDim.Visibility = Visibility.Visible;
                if (ui_imgIcon != null && ui_imgIcon.Visibility == Visibility.Visible)
                {
                    ui_imgIconDim.Visibility = Visibility.Visible;
                }
                // These greys match the deselected state in IsSelected. IsDIM is not changed here,
                // so the system buttons keep their bound dim state while the mouse hovers.
                ui_tbkWidgetTitle.Foreground = new SolidColorBrush(Color.FromArgb(255, 106, 106, 106));
                ui_tbkWidgetSubTitle.Foreground = new SolidColorBrush(Color.FromArgb(255, 106, 106, 106));
            }
        }

        void BigSubFrame_MouseEnter(object sender, MouseEventArgs e)
        {
            if (false == this.IsSelected)
            {
                ui_bdrDim.Visibility = Visibility.Collapsed;
                if (ui_imgIcon != null && ui_imgIcon.Visibility == Visibility.Visible)
                {
                    ui_imgIconDim.Visibility = Visibility.Collapsed;
                }
                // Temporarily gives an unselected frame the selected frame's title colours while
                // the mouse is over it.
                ui_tbkWidgetTitle.Foreground = new SolidColorBrush(Color.FromArgb(255, 81, 100, 131));
                ui_tbkWidgetSubTitle.Foreground = new SolidColorBrush(Color.FromArgb(255, 135, 153, 180));
            }
        }

        /// <summary>
        /// Worked on resize flag
        /// </summary>
        /// <param name="setResizable">true: allowed, false: prohibited</param>
        private void SetRisizable(bool setResizable)
        {
            // Visibility alone controls resizing, because a collapsed resize grid receives no
            // mouse input.
            if (setResizable)
            {
                ui_grdResizer.Visibility = Visibility.Visible;
            }
            else
            {
                ui_grdResizer.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Minimize Button Handler
        /// </summary>
        private void BtnMinimize_Click(object sender, RoutedEventArgs e)
        {
            // Switches to the small title icon before the base Minimize runs.
            this.ShowNormalTitleIcon(false);

            Minimize(false);
        }

        /// <summary>
        /// Maximize Button Handler
        /// </summary>
        private void BtnMaximize_Click(object sender, RoutedEventArgs e)
        {
            // IsMaximized is read again after Maximize returns, so the icon choice reflects
            // whatever state Maximize left. Starting normal and ending maximized gives
            // ShowNormalTitleIcon(false).
            Maximize(!IsMaximized);
            this.ShowNormalTitleIcon(!IsMaximized);
        }

        /// <summary>
        /// Skew Button Handler
        /// </summary>
        private void BtnSkew_Click(object sender, RoutedEventArgs e)
        {
            // The event bubbles from this frame; an ancestor that listens for LaunchSkewRoute
            // carries out the skew.
            RoutedEventArgs args = new RoutedEventArgs(LaunchSkewRouteEvent);
            RaiseEvent(args);
        }

        /// <summary>
        /// Close Button Handler
        /// </summary>
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            // Switches to the small icon before closing; Close then raises Closed, which
            // BigSubFrame_Closed handles.
            this.ShowNormalTitleIcon(false);

            Close();
        }

        /// <summary>
        /// Right-click event handlers on the title bar
        /// </summary>
        private void OnSubFrameContextMenuOpen(object sender, MouseButtonEventArgs e)
        {
            // The click position is measured relative to the application's main window, so
            // ancestors can place the menu in window coordinates.
            PopupCaptionContextMenuArgs args = new PopupCaptionContextMenuArgs(e.GetPosition(Application.Current.MainWindow));

            this.RaiseEvent(args);
        }

        private void ui_miNormal_Click(object sender, RoutedEventArgs e)
        {
            // Both the Normal and Maximize menu items toggle the state. IsMaximized enables only
            // the one that matches the opposite state, so each acts in one direction only.
            Maximize(!IsMaximized);
        }

        private void ui_miMinimize_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the title-bar button, this menu path does not switch the title icon before
            // minimizing.
            Minimize(false);
        }

        private void ui_miMaxmize_Click(object sender, RoutedEventArgs e)
        {
            Maximize(!IsMaximized);
        }

        private void ui_miClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Switches between the large icon group and the small icon. Missing images always win: the
        /// large icon parts are then collapsed whatever bShow asks for.
        /// </summary>
        public void ShowNormalTitleIcon(bool bShow)
        {
            if (bShow)
            {
                this.ui_grdIcon.Visibility = Visibility.Visible;
                this.ui_imgIconSmall.Visibility = Visibility.Collapsed;
                // IsVisible is also false when an ancestor is hidden, so this may set Visible on
                // an image that still stays off screen until its parent appears.
                if (false == this.ui_imgIcon.IsVisible)
                {
                    ui_imgIcon.Visibility = Visibility.Visible;
                }
            }
            else
            {
                this.ui_grdIcon.Visibility = Visibility.Collapsed;
                // When hiding the large icon, the dim image is left as it is; its parent icon
                // group is collapsed, so it is not shown either.
                this.ui_imgIconSmall.Visibility = Visibility.Visible;
            }
            // This check repeats the one in SubFrame_Loaded so that later calls cannot bring back
            // an empty icon area.
            if (ui_imgIcon.Source == null || ui_imgIconDim.Source == null)
            {
                //이미지가 없는데 영역만 채우지 않도록
                ui_grdIcon.Visibility = Visibility.Collapsed;
                ui_imgIcon.Visibility = Visibility.Collapsed;
                ui_imgIconDim.Visibility = Visibility.Collapsed;
            }
        }
        #endregion
        #endregion
    }
}
