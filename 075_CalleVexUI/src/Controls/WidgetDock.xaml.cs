/*
 * Hosts a horizontally scrolling dock of widget icons beside a panel of special icons, and
 * switches the icons between two layouts with staggered keyframe animations. Bindings made when
 * the DataContext changes supply the icon collection, the commands and the flags from the view
 * model. Collection and size changes flow into DockItemStatusChanged, which sets the hidden-item
 * counts and reveals the scroll buttons. Hovering the arrow buttons or turning the wheel animates
 * ScrollOffset on the inner ScrollViewer, and drop points become item indexes through
 * GetGapIndexFromPoint before the drop command runs. Several static fields are shared by every
 * instance, and OnLoaded must run before the scrolling and drop handlers because it finds the
 * ScrollViewer and ScrollBar they use.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.Collections.Generic;
using CalleVex.UI.Common;
using CalleVex.Common.Util;

namespace CalleVex.UI.Controls
{
    public partial class WidgetDock : UserControl, IDropable
    {
        #region fields

        /// <summary>
        /// Built once in the constructor around a title control with localized text. It is added to
        /// the adorner layer of ui_itcNormalWidgetDock when the mouse enters btnAllAlignment and
        /// removed when it leaves, and its template parts "bd" and "ui_gdScale" are animated in
        /// those handlers.
        /// </summary>
        private WidgetTitleAdorner _widgetTitleAdorner;
        /// <summary>
        /// Counts the special icons that OnLoaded adds to stackpanelSpecialWidgetIcon. It is never
        /// reset, so each Loaded event adds icons and raises the count again, and the count sets
        /// the scroll animation time.
        /// </summary>
        private int iWidgetIconCount;
        /// <summary>
        /// Raised by one on each left or right scroll step and set back to 0 by
        /// OnRepeatButtonPreviewMouseUp, which the wheel handler calls right after every step.
        /// </summary>
        private int _repeatButtonClickCount;
        /// <summary>
        /// Set true by mouse enter, drag enter and preview mouse move, and false by mouse leave and
        /// drag leave. The context-menu property reads it to decide whether to request the lowered
        /// dock position.
        /// </summary>
        private bool _isMouseOver;
        /// <summary>
        /// Shared by all instances and set by SetDockRef in OnLoaded, so it points at the items
        /// control of the dock that loaded most recently. GetItemPosition reads it and needs a dock
        /// to have loaded first.
        /// </summary>
        public static ItemsControl itemCtrl;
        /// <summary>
        /// Stays null until OnLoaded takes the first ScrollViewer and ScrollBar found depth-first
        /// under ui_itcNormalWidgetDock. The arrow, wheel, drop and minimize-position code reads
        /// these fields, so it relies on OnLoaded having run.
        /// </summary>
        private ScrollViewer WidgetDock_ScrollViewer;
        private ScrollBar WidgetDock_ScrollBar;
        /// <summary>
        /// Copied from RegistryManager.WidgetDockState as the last step of OnLoaded, after the
        /// initial alignment call may have run.
        /// </summary>
        public bool IsStartDockState;

        /// <summary>
        /// One animation object serves both scroll directions: each step overwrites its From, To
        /// and Duration before starting it. Its Completed event is hooked once in the constructor,
        /// so every finished scroll refreshes the arrow buttons through ani_Completed.
        /// </summary>
        private DoubleAnimation ScrollMovingAni = new DoubleAnimation();
        /// <summary>
        /// Duration in seconds of an arrow-driven scroll. It is 0.5 until OnLoaded replaces it with
        /// 0.7 per special icon, so three special icons give 2.1 seconds.
        /// </summary>
        private double iScrollAniTime = 0.5;
        /// <summary>
        /// -1 means no gap has been found. PreviewDragOver stores the gap under the pointer in
        /// _targetIndex and copies it into nowIndex only when the two differ.
        /// </summary>
        private int _targetIndex = -1;
        private int nowIndex = -1;

        /// <summary>
        /// Set to 0 at the start of each alignment pass that has icons to animate.
        /// </summary>
        public static int nTimeOfWidgetCount = 0;
        /// <summary>
        /// The last index handed to the drop command by DropTargetControl; it equals the item count
        /// when the drop appends to the end.
        /// </summary>
        public static int nDropTargetIndex = 0;
        /// <summary>
        /// Each alignment pass appends one X offset per icon. Three icons give 0, -19, -38 when
        /// collapsing, or 38, 19, 0 when expanding, because that pass walks the list backwards.
        /// Nothing in this class clears it.
        /// </summary>
        public static List<int> listMargin = new List<int>();
        public static int nIndex = 0;
        /// <summary>
        /// True from the moment the alignment animations are started until st_Completed has swapped
        /// the item template. It is static, so every dock instance sees the same flag.
        /// </summary>
        public static bool IsPlayingAnimation = false;
        /// <summary>
        /// The icon controls that OnbtnAllAlignmentClick animates and GetWidgetIndex searches. The
        /// click handler clears it after every pass that has icons, so a later pass finds it empty
        /// unless icons are added again.
        /// </summary>
        public static List<WidgetIconCtrl> listIcon = new List<WidgetIconCtrl>();

        #endregion fields

        #region dependency properties

        #region int LeftHiddenItemCount
        //=================================================================
        // DependencyProperty as the backing store for LeftHiddenItemCount.
        // This enables animation, styling, binding, etc...
        //=================================================================
        public static DependencyProperty LeftHiddenItemCountProperty =
            DependencyProperty.Register("LeftHiddenItemCount",
            typeof(int),
            typeof(WidgetDock), new PropertyMetadata(0));

        /// <summary>
        /// Written by DockItemStatusChanged from the animated panel's PreviousHideItems, the number
        /// of items scrolled out to the left.
        /// </summary>
        public int LeftHiddenItemCount
        {
            get { return (int)this.GetValue(LeftHiddenItemCountProperty); }
            set { this.SetValue(LeftHiddenItemCountProperty, value); }
        }

        #endregion

        #region int RightHiddenItemCount
        //=================================================================
        // DependencyProperty as the backing store for RightHiddenItemCount.
        // This enables animation, styling, binding, etc...
        //=================================================================
        public static DependencyProperty RightHiddenItemCountProperty =
            DependencyProperty.Register("RightHiddenItemCount",
            typeof(int),
            typeof(WidgetDock), new PropertyMetadata(0));

        /// <summary>
        /// Written by DockItemStatusChanged as the items left over after the hidden-left, visible
        /// and dummy entries, clamped so it never goes below 0.
        /// </summary>
        public int RightHiddenItemCount
        {
            get { return (int)this.GetValue(RightHiddenItemCountProperty); }
            set { this.SetValue(RightHiddenItemCountProperty, value); }
        }

        #endregion

        #region DependencyProperty IsDropItem
        public static bool IsDropItem
        {
            get;
            set;
        }
        public static DependencyProperty IsDropItemProperty =
            DependencyProperty.Register(
                "IsDropItem",
                typeof(bool),
                typeof(WidgetDock),
                null);
        #endregion

        #region ScrollOffset
        //=================================================================
        // DependencyProperty as the backing store for ScrollOffset.
        // This enables animation, styling, binding, etc...
        //=================================================================
        public static readonly DependencyProperty ScrollOffsetProperty =
            DependencyProperty.Register("ScrollOffset", typeof(double),
            typeof(ScrollViewer), new FrameworkPropertyMetadata(0.0,
            new PropertyChangedCallback(OnScrollOffsetChanged)));

        public double ScrollOffset
        {
            get { return (double)GetValue(ScrollOffsetProperty); }
            set { SetValue(ScrollOffsetProperty, value); }
        }
        /// <summary>
        /// Registered with ScrollViewer as owner, so the scroll handlers animate this property on
        /// WidgetDock_ScrollViewer and each animated value lands here. ScrollViewer's own
        /// HorizontalOffset is read-only, so the value is pushed through ScrollToHorizontalOffset,
        /// which lets a DoubleAnimation drive smooth horizontal scrolling.
        /// </summary>
        private static void OnScrollOffsetChanged(DependencyObject obj,
            DependencyPropertyChangedEventArgs args)
        {
            ScrollViewer sv = obj as ScrollViewer;
            Double ofs = Convert.ToDouble(args.NewValue);
            sv.ScrollToHorizontalOffset(ofs);
        }
        #endregion

        #region DropTargetIndex
        // DropTargetIndex Dependency Property
        public static readonly DependencyProperty DropTargetIndexProperty =
            DependencyProperty.Register("DropTargetIndex", typeof(ICommand),
            typeof(WidgetDock),
                new PropertyMetadata((PropertyChangedCallback)null));

        // Accessor
        public ICommand DropTargetIndex
        {
            // Filled by the DropTargetIndexCommand binding made in OnDataContextChanged.
            // DropTargetControl does nothing when it is null and otherwise executes it with the
            // drop data and target index.
            get { return (ICommand)GetValue(DropTargetIndexProperty); }
        }

        #endregion

        #region InsertWidget
        // InsertWidget Dependency Property
        public static readonly DependencyProperty InsertWidgetProperty =
            DependencyProperty.Register("InsertWidget", typeof(ICommand),
            typeof(WidgetDock),
                new PropertyMetadata((PropertyChangedCallback)null));

        // Accessor
        public ICommand InsertWidget
        {
            // Filled by the InsertWidgetCommand binding made in OnDataContextChanged; it has no
            // setter, so only that binding gives it a value.
            get { return (ICommand)GetValue(InsertWidgetProperty); }
        }

        #endregion

        #region RemoveWidget
        // RemoveWidget Dependency Property
        public static readonly DependencyProperty RemoveWidgetProperty =
            DependencyProperty.Register("RemoveWidget", typeof(ICommand),
            typeof(WidgetDock),
                new PropertyMetadata((PropertyChangedCallback)null));

        // Accessor
        public ICommand RemoveWidget
        {
            // Filled by the RemoveWidgetCommand binding made in OnDataContextChanged; like the
            // other command accessors it is read-only.
            get { return (ICommand)GetValue(RemoveWidgetProperty); }
        }

        #endregion

        #region IsWidgetDockAutoHide
        //=================================================================
        // DependencyProperty as the backing store for IsWidgetDockAutoHide.
        // This enables animation, styling, binding, etc...
        //=================================================================
        public static readonly DependencyProperty IsWidgetDockAutoHideProperty =
            DependencyProperty.Register("IsWidgetDockAutoHide", typeof(bool),
            typeof(WidgetDock), new PropertyMetadata(false,
                new PropertyChangedCallback(OnIsWidgetDockAutoHideChanged)));

        public bool IsWidgetDockAutoHide
        {
            get { return (bool)GetValue(IsWidgetDockAutoHideProperty); }
            set { SetValue(IsWidgetDockAutoHideProperty, value); }
        }

        /// <summary>
        /// Turning auto-hide on requests a lowered dock only while not all widget windows are open,
        /// choosing the depth from the stored dock state. Turning it off requests margin 0 quickly,
        /// over 0.1 seconds with no delay.
        /// </summary>
        private static void OnIsWidgetDockAutoHideChanged(DependencyObject depObj,
            DependencyPropertyChangedEventArgs args)
        {
            WidgetDock dock = depObj as WidgetDock;
            if (dock == null)
            {
                return;
            }
            if ((bool)args.NewValue)
            {
                if (!dock.IsAllWidgetWindowOpen)
                {
                    // Within this class the collapsing branch of the alignment click stores false
                    // and the expanding branch stores true. So false pairs with the -49 bottom
                    // margin and true with -68, the same pairing WidgetDock_DragLeave makes from
                    // the toggle state.
                    if (RegistryManager.WidgetDockState == false)
                    {
                        dock.MoveDock(
                        new Thickness(20, 0, 20, -49), TimeSpan.FromSeconds(1),
                        TimeSpan.FromSeconds(0));
                    }
                    else
                    {
                        dock.MoveDock(
                        new Thickness(20, 0, 20, -68), TimeSpan.FromSeconds(1),
                        TimeSpan.FromSeconds(0));
                    }
                }
            }
            else
            {
                dock.MoveDock(new Thickness(20, 0, 20, 0),
                    TimeSpan.FromSeconds(0.1), TimeSpan.FromSeconds(0));
            }
        }
        #endregion

        #region IsAutoHide
        /// <summary>
        /// Two-way bound to the view model's IsAutoHide. MoveDock(bool) and
        /// IsWidgetIconContextMenuOpened write it, and the drag enter and drag leave handlers
        /// request a dock move only while it is true.
        /// </summary>
        public static readonly DependencyProperty IsAutoHideProperty =
            DependencyProperty.Register("IsAutoHide", typeof(bool),
                typeof(WidgetDock), new PropertyMetadata(false));

        public bool IsAutoHide
        {
            get { return (bool)GetValue(IsAutoHideProperty); }
            set { SetValue(IsAutoHideProperty, value); }
        }
        #endregion

        #region NormalWidgetCollection
        //=================================================================
        // DependencyProperty as the backing store for NormalWidgetCollection.
        // This enables animation, styling, binding, etc...
        //=================================================================
        public static readonly DependencyProperty NormalWidgetCollectionProperty =
            DependencyProperty.Register("NormalWidgetCollection",
            typeof(ObservableCollection<WidgetIconCtrlVM>),
            typeof(WidgetDock), new PropertyMetadata(null));

        /// <summary>
        /// Bound to the view model's WidgetIconVMList in OnDataContextChanged; the value read there
        /// becomes the ItemsSource of ui_itcNormalWidgetDock and the source of collection-change
        /// notifications.
        /// </summary>
        public ObservableCollection<WidgetIconCtrlVM> NormalWidgetCollection
        {
            get
            {
                return (ObservableCollection<WidgetIconCtrlVM>)
                    GetValue(NormalWidgetCollectionProperty);
            }
            set { SetValue(NormalWidgetCollectionProperty, value); }
        }
        #endregion

        #region IsAllWidgetWindowOpen
        //=================================================================
        // DependencyProperty as the backing store for IsAllWidgetWindowOpen.
        // This enables animation, styling, binding, etc...
        //=================================================================
        public static readonly DependencyProperty IsAllWidgetWindowOpenProperty =
            DependencyProperty.Register("IsAllWidgetWindowOpen", typeof(bool),
            typeof(WidgetDock), new PropertyMetadata(false,
                new PropertyChangedCallback(OnIsAllWidgetWindowOpenChanged)));

        public bool IsAllWidgetWindowOpen
        {
            get { return (bool)GetValue(IsAllWidgetWindowOpenProperty); }
            set { SetValue(IsAllWidgetWindowOpenProperty, value); }
        }

        /// <summary>
        /// Forwards every change to MoveDock(bool), which sets IsAutoHide and requests either the
        /// raised or the lowered dock position.
        /// </summary>
        private static void OnIsAllWidgetWindowOpenChanged(DependencyObject depObj,
            DependencyPropertyChangedEventArgs args)
        {
            WidgetDock dock = depObj as WidgetDock;
            if (dock == null)
            {
                return;
            }
            if (args.NewValue != null)
            {
                dock.MoveDock((bool)args.NewValue);
            }
        }
        #endregion

        #region WidgetManager
        //=================================================================
        // DependencyProperty as the backing store for WidgetManager.
        // This enables animation, styling, binding, etc...
        //=================================================================
        public static readonly DependencyProperty WidgetManagerProperty =
            DependencyProperty.Register("WidgetManager", typeof(IWidgetManager),
            typeof(WidgetDock), new PropertyMetadata(null));

        /// <summary>
        /// Two-way bound to the view model's WidgetManager in OnDataContextChanged.
        /// </summary>
        public IWidgetManager WidgetManager
        {
            get { return (IWidgetManager)GetValue(WidgetManagerProperty); }
            set { SetValue(WidgetManagerProperty, value); }
        }
        #endregion

        #region StageIndex
        //=================================================================
        // DependencyProperty as the backing store for StageIndex.
        // This enables animation, styling, binding, etc...
        //=================================================================
        public static readonly DependencyProperty StageIndexProperty =
            DependencyProperty.Register("StageIndex", typeof(int),
            typeof(WidgetDock), new PropertyMetadata(0, null));

        /// <summary>
        /// Two-way bound to the view model's StageIndex in OnDataContextChanged; its default is 0.
        /// </summary>
        public int StageIndex
        {
            get { return (int)GetValue(StageIndexProperty); }
            set { SetValue(StageIndexProperty, value); }
        }
        #endregion

        #endregion dependency properties

        #region constructor

        readonly ThicknessAnimation dockAnimation = new ThicknessAnimation { };

        public WidgetDock()
        {
            // InitializeComponent must come first because every handler hookup below refers to
            // named elements created from the XAML.
            InitializeComponent();
            this.DataContextChanged += new DependencyPropertyChangedEventHandler(OnDataContextChanged);
            // The adorner is created once here and reused; the mouse enter and leave handlers of
            // btnAllAlignment only add it to and remove it from the adorner layer.
            this._widgetTitleAdorner = new WidgetTitleAdorner(this,
                new WidgetIconTitleCtrl(CalleVex.Common.Resources.Res.WGD_text_Small_sorting_icons_forms_dock));
            this.btnAllAlignment.Click += new RoutedEventHandler(this.OnbtnAllAlignmentClick);
            // The scroll-step methods are hooked to MouseEnter, not to Click, so moving the
            // pointer onto an arrow scrolls one step; MouseEventArgs derives from RoutedEventArgs,
            // which lets these handlers accept it.
            this.ui_rpbLeftScroll.MouseEnter += new MouseEventHandler(this.OnLeftRepeatButtonClick);
            this.ui_rpbRightScroll.MouseEnter += new MouseEventHandler(this.OnRightRepeatButtonClick);
            // Leaving an arrow dims it back to 0.5 opacity, undoing the full opacity that each
            // scroll step sets on its sender.
            this.ui_rpbLeftScroll.MouseLeave += new MouseEventHandler(this.ui_rpbLeftScroll_MouseLeave);
            this.ui_rpbRightScroll.MouseLeave += new MouseEventHandler(this.ui_rpbRightScroll_MouseLeave);
            // A wheel turn over the items is turned into a left or right scroll step by
            // OnWidgetDockPreviewMouseWheel.
            this.ui_itcNormalWidgetDock.PreviewMouseWheel += new MouseWheelEventHandler(this.OnWidgetDockPreviewMouseWheel);

            // Drag events are taken in the preview (tunneling) phase on the items control so the
            // dock sees them before the item controls underneath do.
            this.ui_itcNormalWidgetDock.PreviewDragEnter +=
                new DragEventHandler(this.OnNormalWidgetDock_PreviewDragEnter);
            this.ui_itcNormalWidgetDock.PreviewDragOver +=
                new DragEventHandler(this.OnNormalWidgetDock_PreviewDragOver);
            this.ui_itcNormalWidgetDock.PreviewDrop +=
                new DragEventHandler(this.OnNormalWidgetDock_PreviewDrop);
            this.ui_itcNormalWidgetDock.Drop += new DragEventHandler(this.ui_itcNormalWidgetDock_Drop);
            this.ui_itcNormalWidgetDock.PreviewDragLeave +=
                new DragEventHandler(this.OnNormalWidgetDock_PreviewDragLeave);

            this.MouseEnter += new MouseEventHandler(this.WidgetDock_MouseEnter);
            this.DragEnter += new DragEventHandler(this.WidgetDock_DragEnter);
            this.MouseLeave += new MouseEventHandler(this.WidgetDock_MouseLeave);
            this.DragLeave += new DragEventHandler(this.WidgetDock_DragLeave);

            this.PreviewMouseMove +=
                new MouseEventHandler(this.WidgetDock_PreviewMouseMove);
            // OnLoaded finds the ScrollViewer and ScrollBar that the scroll handlers need, so
            // these handlers work only after that first Loaded event.
            this.Loaded += new RoutedEventHandler(this.OnLoaded);
            // A size change can alter how many items fit in view, so the hidden-item counts and
            // arrow visibility are recomputed.
            this.SizeChanged += new SizeChangedEventHandler(WidgetDock_SizeChanged);
            this.ui_itcNormalWidgetDock.MouseEnter += new MouseEventHandler(this.gridNormalItemLayer_MouseEnter);
            this.ui_itcNormalWidgetDock.MouseLeave += new MouseEventHandler(this.gridNormalItemLayer_MouseLeave);
            // Hooked once here, so every finished arrow or wheel scroll re-evaluates which arrow
            // buttons are visible.
            this.ScrollMovingAni.Completed += new EventHandler(ani_Completed);
        }

        #endregion constructor

        #region event methods

        private void ui_itcNormalWidgetDock_Drop(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Leaving the item area dims both arrows to 0.5 whatever the scroll position is.
        /// </summary>
        private void gridNormalItemLayer_MouseLeave(object sender, MouseEventArgs e)
        {
            ui_rpbLeftScroll.Opacity = 0.5 ;
            ui_rpbRightScroll.Opacity = 0.5;
        }

        /// <summary>
        /// Brightens only the arrows that have somewhere to go. With a track Maximum of 120, a
        /// Value of 0 lights the right arrow, 120 lights the left, and 60 lights both; with Maximum
        /// 0 neither lights. The catch absorbs the exception thrown if the ScrollBar has not been
        /// found yet.
        /// </summary>
        private void gridNormalItemLayer_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                if (WidgetDock_ScrollBar.Track.Value == 0 &&
                    WidgetDock_ScrollBar.Track.Maximum > WidgetDock_ScrollBar.Track.Value)
                {
                    ui_rpbRightScroll.Opacity = 1;
                }

                if (WidgetDock_ScrollBar.Track.Value == WidgetDock_ScrollBar.Track.Maximum &&
                    WidgetDock_ScrollBar.Track.Maximum > 0)
                {
                    ui_rpbLeftScroll.Opacity = 1;
                }

                if (WidgetDock_ScrollBar.Track.Value < WidgetDock_ScrollBar.Track.Maximum &&
                    WidgetDock_ScrollBar.Track.Value > 0)
                {
                    ui_rpbRightScroll.Opacity = 1;
                    ui_rpbLeftScroll.Opacity = 1;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Switches every icon in listIcon between the collapsed layout (IsChecked true) and the
        /// expanded layout (IsChecked false). It animates the dock background height, the
        /// special-icon panel margin and each icon with growing stagger times. It stores the choice
        /// in RegistryManager.WidgetDockState, and the storyboard of the icon that finishes last
        /// calls st_Completed to swap the item template.
        /// </summary>
        private void OnbtnAllAlignmentClick(object sender, RoutedEventArgs e)
        {
            // Hides the title adorner first so it does not stay on screen while the layout
            // animates.
            this.btnAllAlignment_MouseLeave(null,null);

            // With no icons to animate, IsChecked is flipped back so the toggle keeps showing the
            // layout that is actually in place.
            if (listIcon.Count == 0)
            {
                if (this.btnAllAlignment.IsChecked == true)
                {
                    this.btnAllAlignment.IsChecked = false;
                }
                else
                {
                    this.btnAllAlignment.IsChecked = true;
                }
                return;
            }

            nTimeOfWidgetCount = 0;

            // FindName is called on the root Grid, so this step needs the control's Content to be
            // a Grid.
            ItemsControl listMBox = (this.Content as Grid).FindName("ui_itcNormalWidgetDock") as ItemsControl;

            bool bIsAnywidgetsRunning = false;

            // Any running or minimized icon sets the flag that delays every animation below by
            // 0.05 seconds.
            foreach (WidgetIconCtrl icon in listIcon)
            {
                if (icon.IsRunning || icon.IsMinimized )
                {
                    bIsAnywidgetsRunning = true;
                }
            }

            if (listIcon.Count == 0)
            {
                if (this.btnAllAlignment.IsChecked == false)
                {
                    // Widget Icon가 Mini Dock 형태일 때
                    DataTemplate dataTemplate2 = this.Resources["WidgetIconTemplateMini"] as DataTemplate;
                    listMBox.ItemTemplate = dataTemplate2;
                }
                else
                {
                    // Widget Icon 이 Mini Dock 이 아닐 때
                    DataTemplate dataTemplate2 = this.Resources["WidgetIconTemplate"] as DataTemplate;
                    listMBox.ItemTemplate = dataTemplate2;
                }
            }

            // Stays true until st_Completed clears it once the last icon's storyboard has
            // finished.
            IsPlayingAnimation = true;
            if (this.btnAllAlignment.IsChecked == true)
            {
                // Align dock listIcon by pressing button
                RegistryManager.WidgetDockState = false;
                // The dock background is animated to a height of 65 over 500 ms; Compose lets it
                // blend with any height animation still running.
                DoubleAnimationUsingKeyFrames heightAnim = new DoubleAnimationUsingKeyFrames();

                SplineDoubleKeyFrame keyFrame = null;
                keyFrame = new SplineDoubleKeyFrame(65, (KeyTime)new TimeSpan(0, 0, 0, 0, 500));

                // When IsKorOrEngMode is true the collapse calls AlignmentOfResidueLanguage,
                // otherwise AlignmentOfKorOrEng; both move the special-icon panel and the
                // alignment button.
                if (RegistryManager.IsKorOrEngMode == true) // true : Kor or Eng
                {
                    AlignmentOfResidueLanguage(true);
                }
                else
                {
                    AlignmentOfKorOrEng(true);
                }

                heightAnim.KeyFrames.Add(keyFrame);
                this.ui_bdrDockBackground1.BeginAnimation(FrameworkElement.HeightProperty, heightAnim,
                    HandoffBehavior.Compose);

                // nTime starts at 300 and each icon adds 20 before its key frame is built, so
                // icons finish at 320, 340, 360 ms and so on, which staggers the slide.
                int nTime = 300;
                int nIndex = 0;

                for (int i = 0; i < listIcon.Count; ++i)
                {
                    TranslateTransform tff =
                        listIcon[i].RenderTransform as TranslateTransform;

                    if (tff == null)
                    {
                        listIcon[i].RenderTransformOrigin =
                                new Point(0, 0);
                        tff = new TranslateTransform();
                        listIcon[i].RenderTransform = tff;
                    }

                    // IndexOf returns the first position holding this control, which equals i
                    // unless the same control appears in listIcon more than once.
                    int nIndex2 = listIcon.IndexOf(listIcon[i]);

                    if (nIndex2 == 0)
                    {
                        nIndex = 0;
                    }
                    else
                    {
                        // Each icon slides left by 19 per position: icon 0 stays at 0, icon 1 ends
                        // at -19, icon 2 at -38.
                        nIndex = -(nIndex2 * 19);
                    }
                    
                    listMargin.Add(nIndex);

                    DoubleAnimationUsingKeyFrames an1 = new DoubleAnimationUsingKeyFrames();

                    SplineDoubleKeyFrame kf1 = new SplineDoubleKeyFrame(
                        0, (KeyTime)new TimeSpan(0, 0, 0));

                    SplineDoubleKeyFrame kf2 = new SplineDoubleKeyFrame(
                        nIndex, (KeyTime)new TimeSpan(0, 0, 0, 0, nTime += 20),
                        new KeySpline(0.3, 0, 0.67, 1));

                    an1.KeyFrames.Add(kf1);
                    an1.KeyFrames.Add(kf2);

                    // Left and bottom alignment keep each icon's root grid anchored at its lower
                    // left corner while its width shrinks.
                    listIcon[i].gridRoot.HorizontalAlignment = HorizontalAlignment.Left;
                    listIcon[i].gridRoot.VerticalAlignment = VerticalAlignment.Bottom;

                    DoubleAnimationUsingKeyFrames anWidth = new DoubleAnimationUsingKeyFrames();

                    SplineDoubleKeyFrame kfWidth1 = new SplineDoubleKeyFrame(
                        listIcon[i].gridRoot.ActualWidth, (KeyTime)new TimeSpan(0, 0, 0));
                    // The width goes from the current ActualWidth down to 38 by the same stagger
                    // time as the slide.
                    SplineDoubleKeyFrame kfWidth2 = new SplineDoubleKeyFrame(
                        60 - 22, (KeyTime)new TimeSpan(0, 0, 0, 0, nTime), new KeySpline(0.3, 0, 0.67, 1));

                    anWidth.KeyFrames.Add(kfWidth1);
                    anWidth.KeyFrames.Add(kfWidth2);

                    Storyboard stW = new Storyboard();

                    // Running and minimized icons are told through routed events to hide their
                    // status indicators before the layout changes.
                    if (listIcon[i].IsRunning)
                    {
                        var extRoutedEventArgs = new RoutedEventArgs(WidgetIconCtrl.IsRuningOpacityHiddenEvent);
                        listIcon[i].RaiseEvent(extRoutedEventArgs);
                    }

                    if (listIcon[i].IsMinimized)
                    {
                        var extRoutedEventArgs = new RoutedEventArgs(WidgetIconCtrl.MinimizedOpacityHiddenEvent);
                        listIcon[i].RaiseEvent(extRoutedEventArgs);
                    }

                    // The storyboard finds its target by the root grid's Name, and Begin is given
                    // that grid as the containing object, so the name has to resolve from the
                    // grid.
                    Storyboard.SetTargetName(anWidth, listIcon[i].gridRoot.Name);
                    Storyboard.SetTargetProperty(anWidth, new PropertyPath(Grid.WidthProperty));

                    // Only the last icon's storyboard gets the completion handler, and its width
                    // animation ends latest (300 + 20 × count ms), so st_Completed runs after the
                    // other icons' width animations have ended.
                    if (i == listIcon.Count -1)
                    {
                        stW.Completed += new EventHandler(this.st_Completed);
                    }
                    stW.Children.Add(anWidth);

                    tff.X = 0;
                    listIcon[i].RenderTransform = tff;

                    // Opacity of [Title] is hidden gradually.
                    DoubleAnimationUsingKeyFrames anOpacity = new DoubleAnimationUsingKeyFrames();
                    SplineDoubleKeyFrame opacityKeyFrame1 = new SplineDoubleKeyFrame(
                        0, TimeSpan.FromSeconds(0));
                    SplineDoubleKeyFrame opacityKeyFrame2 = null;

                    // anOpacity ends at -2 when IsKorOrEngMode is true and at 21 otherwise. It is
                    // applied to TranslateTransform.Y below, so it moves the icon vertically,
                    // while the separate 0.3 s DoubleAnimation on the template part ui_gridTitle
                    // fades the title to 0.
                    if (RegistryManager.IsKorOrEngMode == true) // true : Kor or Eng
                    {
                        opacityKeyFrame2 = new SplineDoubleKeyFrame(
                        -2, (KeyTime)new TimeSpan(0, 0, 0, 0, nTime), new KeySpline(0.3, 0, 0.67, 1));
                    }
                    else
                    {
                        opacityKeyFrame2 = new SplineDoubleKeyFrame(
                        21, (KeyTime)new TimeSpan(0, 0, 0, 0, nTime), new KeySpline(0.3, 0, 0.67, 1));
                    }

                    (listIcon[i].Template.FindName("ui_gridTitle", listIcon[i]) as Grid).BeginAnimation(Grid.OpacityProperty, new DoubleAnimation(0, new Duration(TimeSpan.FromSeconds(0.3))));

                    // The 0.05 s delay holds back the slide, width and vertical moves until the
                    // routed events above have been raised.
                    if (bIsAnywidgetsRunning)
                    {
                        an1.BeginTime = TimeSpan.FromSeconds(0.05);
                        anWidth.BeginTime = TimeSpan.FromSeconds(0.05);
                        anOpacity.BeginTime = TimeSpan.FromSeconds(0.05);
                    }

                    anOpacity.KeyFrames.Add(opacityKeyFrame1);
                    anOpacity.KeyFrames.Add(opacityKeyFrame2);

                    // The width storyboard, the horizontal slide (composed with any running X
                    // animation) and the vertical move (replacing any running Y animation) all
                    // start together for this icon.
                    stW.Begin(listIcon[i].gridRoot);
                    tff.BeginAnimation(TranslateTransform.XProperty, an1, HandoffBehavior.Compose);
                    tff.BeginAnimation(TranslateTransform.YProperty, anOpacity, HandoffBehavior.SnapshotAndReplace);

                }
            }
            else
            {
                // Align dock listIcon by pressing button
                if (this.btnAllAlignment.IsChecked == false)
                {
                    // Expanding stores true in WidgetDockState and animates the background to a
                    // height of 90 when IsKorOrEngMode is true, or 104 otherwise. The alignment
                    // button's top margin moves to -10 or -19 over 0.2 seconds.
                    RegistryManager.WidgetDockState = true;
                    DoubleAnimationUsingKeyFrames heightAnim = new DoubleAnimationUsingKeyFrames();
                    SplineDoubleKeyFrame keyFrame = null;

                    if (RegistryManager.IsKorOrEngMode == true) // true : Kor or Eng
                    {
                        AlignmentOfResidueLanguage(false);

                        keyFrame = new SplineDoubleKeyFrame(90,
                                            (KeyTime)new TimeSpan(0, 0, 0, 0, 500));
                        this.btnAllAlignment.BeginAnimation(Grid.MarginProperty, new ThicknessAnimation(new Thickness(btnAllAlignment.Margin.Left, -10, btnAllAlignment.Margin.Right, 3), TimeSpan.FromSeconds(0.2)));
                    }
                    else
                    {
                        AlignmentOfKorOrEng(false);

                        keyFrame = new SplineDoubleKeyFrame(104,
                                            (KeyTime)new TimeSpan(0, 0, 0, 0, 500));
                        this.btnAllAlignment.BeginAnimation(Grid.MarginProperty, new ThicknessAnimation(new Thickness(btnAllAlignment.Margin.Left, -19, btnAllAlignment.Margin.Right, 3), TimeSpan.FromSeconds(0.2)));
                    }

                    heightAnim.KeyFrames.Add(keyFrame);

                    this.ui_bdrDockBackground1.BeginAnimation(FrameworkElement.HeightProperty, heightAnim,
                        HandoffBehavior.Compose);

                    int nTime = 300;
                    int nIndex = 0;

                    // Walks the icons from last to first, so with three icons icon 2 reaches X 38
                    // at 320 ms, icon 1 reaches 19 at 340 ms and icon 0 stays at 0, finishing at
                    // 360 ms.
                    for (int i = listIcon.Count - 1; i >= 0; --i)
                    {
                        TranslateTransform tff =
                            listIcon[i].RenderTransform as TranslateTransform;

                        if (tff == null)
                        {
                            listIcon[i].RenderTransformOrigin =
                                new Point(0, 0);
                            tff = new TranslateTransform();
                            listIcon[i].RenderTransform = tff;
                        }

                        int nIndex2 = listIcon.IndexOf(listIcon[i]);
                        if (nIndex2 == 0)
                        {
                            nIndex = 0;
                        }
                        else
                        {
                            // Positive offsets of 19 per position mirror the negative offsets used
                            // when collapsing.
                            nIndex = nIndex2 * 19;
                        }

                        listMargin.Add(nIndex);

                        DoubleAnimationUsingKeyFrames an1 = new DoubleAnimationUsingKeyFrames();

                        SplineDoubleKeyFrame kf1 = new SplineDoubleKeyFrame(
                            0, (KeyTime)new TimeSpan(0, 0, 0));

                        SplineDoubleKeyFrame kf2 = new SplineDoubleKeyFrame(
                            nIndex, (KeyTime)new TimeSpan(0, 0, 0, 0, nTime += 20),
                            new KeySpline(0.3, 0, 0.67, 1));

                        an1.KeyFrames.Add(kf1);
                        an1.KeyFrames.Add(kf2);

                        if (listIcon[i].IsRunning)
                        {
                            var extRoutedEventArgs = new RoutedEventArgs(WidgetIconCtrl.IsRuningOpacityHiddenEvent);
                            listIcon[i].RaiseEvent(extRoutedEventArgs);
                        }

                        if (listIcon[i].IsMinimized)
                        {
                            var extRoutedEventArgs = new RoutedEventArgs(WidgetIconCtrl.MinimizedOpacityHiddenEvent);
                            listIcon[i].RaiseEvent(extRoutedEventArgs);
                        }

                        // The icon's bottom margin animates to -60 when IsKorOrEngMode is true, or
                        // -16 otherwise. With no starting key frame it runs from the current
                        // margin.
                        ThicknessAnimationUsingKeyFrames anMargin = new ThicknessAnimationUsingKeyFrames();
                        SplineThicknessKeyFrame marginKeyFrame = null;

                        if (RegistryManager.IsKorOrEngMode == true) // true : Kor or Eng
                        {
                            marginKeyFrame = new SplineThicknessKeyFrame(
                                new Thickness(0, 0, 0, -60), (KeyTime)new TimeSpan(0, 0, 0, 0, nTime));
                        }
                        else
                        {
                            marginKeyFrame = new SplineThicknessKeyFrame(
                                new Thickness(0, 0, 0, -16), (KeyTime)new TimeSpan(0, 0, 0, 0, nTime));
                        }

                        anMargin.KeyFrames.Add(marginKeyFrame);

                        // The root grid's margin runs from its current value to a right margin of
                        // -19, ending 10 ms after this icon's slide.
                        ThicknessAnimationUsingKeyFrames anRootMargin = new ThicknessAnimationUsingKeyFrames();
                        SplineThicknessKeyFrame kfRootMargin1 = new SplineThicknessKeyFrame(
                            listIcon[i].gridRoot.Margin, (KeyTime)new TimeSpan(0, 0, 0));
                        SplineThicknessKeyFrame kfRootMargin2 = new SplineThicknessKeyFrame(
                            new Thickness(0, 0, -19, 0), (KeyTime)new TimeSpan(0, 0, 0, 0, nTime + 10),
                            new KeySpline(0.3, 0, 0.67, 1));

                        anRootMargin.KeyFrames.Add(kfRootMargin1);
                        anRootMargin.KeyFrames.Add(kfRootMargin2);

                        Storyboard stW = new Storyboard();

                        // Index 0 is processed last in this reverse loop and carries the largest
                        // stagger time, so the completion handler goes on its storyboard.
                        if (i == 0)
                        {
                            stW.Completed += new EventHandler(this.st_Completed);
                        }

                        Storyboard.SetTargetName(anRootMargin, listIcon[i].gridRoot.Name);
                        Storyboard.SetTargetProperty(anRootMargin, new PropertyPath(Grid.MarginProperty));

                        stW.Children.Add(anRootMargin);

                        tff.X = 0;
                        listIcon[i].RenderTransform = tff;

                        // A running or minimized icon delays the slide, the margin animation and
                        // the storyboard by 0.05 seconds, as in the collapsing branch.
                        if (bIsAnywidgetsRunning)
                        {
                            an1.BeginTime = TimeSpan.FromSeconds(0.05);
                            anMargin.BeginTime = TimeSpan.FromSeconds(0.05);
                            stW.BeginTime = TimeSpan.FromSeconds(0.05);
                        }

                        // SnapshotAndReplace takes over from any margin animation still running on
                        // the icon, starting from its current animated value.
                        listIcon[i].BeginAnimation(Grid.MarginProperty, anMargin, HandoffBehavior.SnapshotAndReplace);
                        stW.Begin(listIcon[i].gridRoot);
                        tff.BeginAnimation(TranslateTransform.XProperty, an1, HandoffBehavior.Compose);

                        // The vertical translation is animated from 0 to 2 by this icon's stagger
                        // time.
                        DoubleAnimationUsingKeyFrames an3 = new DoubleAnimationUsingKeyFrames();

                        SplineDoubleKeyFrame kf7 = new SplineDoubleKeyFrame(
                            0, (KeyTime)new TimeSpan(0, 0, 0));

                        SplineDoubleKeyFrame kf8 = new SplineDoubleKeyFrame(
                            2, (KeyTime)new TimeSpan(0, 0, 0, 0, nTime), new KeySpline(0.3, 0, 0.67, 1));

                        if (bIsAnywidgetsRunning)
                        {
                            an1.BeginTime = TimeSpan.FromSeconds(0.05);
                            anRootMargin.BeginTime = TimeSpan.FromSeconds(0.05);
                            an3.BeginTime = TimeSpan.FromSeconds(0.05);
                        }


                        an3.KeyFrames.Add(kf7);
                        an3.KeyFrames.Add(kf8);

                        tff.BeginAnimation(TranslateTransform.YProperty, an3, HandoffBehavior.SnapshotAndReplace);
                    }
                }
            }

            // Marks the dock as loaded and empties the shared icon list, so the next toggle with
            // no newly added icons takes the early exit.
            IsDockLoaded = true;
            listIcon.Clear();
        }

        /// <summary>
        /// Used when IsKorOrEngMode is false. Collapsing moves the special-icon panel to margin (3,
        /// 20, 0, -20) over 0.4 seconds and the alignment button's top margin to -15; expanding
        /// moves the panel back to (3, 0, 0, 0).
        /// </summary>
        private void AlignmentOfKorOrEng(bool bMode)
        {
            if (bMode == true) // true 전체 정렬
            {
                this.stackpanelSpecialWidgetIcon.BeginAnimation(Grid.MarginProperty, new ThicknessAnimation(new Thickness(3, 20, 0, -20), TimeSpan.FromSeconds(0.4)));
                this.btnAllAlignment.BeginAnimation(Grid.MarginProperty, new ThicknessAnimation(new Thickness(btnAllAlignment.Margin.Left, -15, btnAllAlignment.Margin.Right, 3), TimeSpan.FromSeconds(0.2)));
            }
            else // false 일렬 정렬
            {
                this.stackpanelSpecialWidgetIcon.BeginAnimation(Grid.MarginProperty, new ThicknessAnimation(new Thickness(3, 0, 0, 0), TimeSpan.FromSeconds(0.4)));
            }
        }

        /// <summary>
        /// Used when IsKorOrEngMode is true. Collapsing uses the same panel margin as
        /// AlignmentOfKorOrEng but a button top margin of -20; expanding restores (3, 5, 0, -5),
        /// the margin OnLoaded gives the panel in this mode.
        /// </summary>
        private void AlignmentOfResidueLanguage(bool bMode)
        {
            if (bMode == true) // true 전체 정렬
            {
                this.stackpanelSpecialWidgetIcon.BeginAnimation(Grid.MarginProperty, new ThicknessAnimation(new Thickness(3, 20, 0, -20), TimeSpan.FromSeconds(0.4)));
                this.btnAllAlignment.BeginAnimation(Grid.MarginProperty, new ThicknessAnimation(new Thickness(btnAllAlignment.Margin.Left, -20, btnAllAlignment.Margin.Right, 3), TimeSpan.FromSeconds(0.2)));
            }
            else // false 일렬 정렬
            {
                this.stackpanelSpecialWidgetIcon.BeginAnimation(Grid.MarginProperty, new ThicknessAnimation(new Thickness(3, 5, 0, -5), TimeSpan.FromSeconds(0.4)));
            }
        }

        /// <summary>
        /// Runs when the last icon's storyboard completes. It picks the compact
        /// "WidgetIconTemplateMini" template when IsChecked is true and "WidgetIconTemplate"
        /// otherwise, then clears IsPlayingAnimation so other code can tell the layout change has
        /// finished.
        /// </summary>
        private void st_Completed(object sender, EventArgs e)
        {
            ItemsControl listMBox = (this.Content as Grid).FindName("ui_itcNormalWidgetDock") as ItemsControl;

            if (this.btnAllAlignment.IsChecked == true)
            {
                DataTemplate dataTemplate = this.Resources["WidgetIconTemplateMini"] as DataTemplate;
                listMBox.ItemTemplate = dataTemplate;
            }
            else
            {
                DataTemplate dataTemplate = this.Resources["WidgetIconTemplate"] as DataTemplate;
                listMBox.ItemTemplate = dataTemplate;
            }
            IsPlayingAnimation = false;
        }

        /// <summary>
        /// Any add, remove, move or reset in the bound collection recomputes the hidden-item counts
        /// and arrow visibility.
        /// </summary>
        private void OnNormalWidgetCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.OnChanged();
        }

        /// <summary>
        /// Binds only when the DataContext is a ViewModelBase. WidgetManager, StageIndex and
        /// IsAutoHide are two-way, the others take the default mode, and the command properties get
        /// their values only from these bindings.
        /// </summary>
        void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            if (this.DataContext is ViewModelBase)
            {
                Binding bindingWidgetManager = new Binding
                {
                    Path = new PropertyPath("WidgetManager"),
                    Mode = BindingMode.TwoWay
                };
                SetBinding(WidgetDock.WidgetManagerProperty, bindingWidgetManager);

                Binding bindingStage = new Binding
                {
                    Path = new PropertyPath("StageIndex"),
                    Mode = BindingMode.TwoWay
                };
                SetBinding(WidgetDock.StageIndexProperty, bindingStage);

                SetBinding(WidgetDock.IsAllWidgetWindowOpenProperty,
                    "IsAllWidgetWindowOpen");
                SetBinding(WidgetDock.NormalWidgetCollectionProperty,
                    "WidgetIconVMList");
                SetBinding(WidgetDock.IsWidgetDockAutoHideProperty,
                    "IsWidgetDockAutoHide");

                Binding bindingAutoHide = new Binding
                {
                    Path = new PropertyPath("IsAutoHide"),
                    Mode = BindingMode.TwoWay
                };
                SetBinding(WidgetDock.IsAutoHideProperty, bindingAutoHide);

                SetBinding(WidgetDock.InsertWidgetProperty,
                    "InsertWidgetCommand");
                SetBinding(WidgetDock.RemoveWidgetProperty,
                    "RemoveWidgetCommand");
                SetBinding(WidgetDock.DropTargetIndexProperty,
                    "DropTargetIndexCommand");
                // The collection read here comes from the binding just made. A null collection
                // gets no change handler, but ItemsSource is still assigned, clearing the items.
                if (NormalWidgetCollection != null)
                {
                    NormalWidgetCollection.CollectionChanged +=
                        new NotifyCollectionChangedEventHandler(
                            OnNormalWidgetCollectionChanged);
                }
                ui_itcNormalWidgetDock.ItemsSource = NormalWidgetCollection;
            }//    End of if (this.DataContext is ViewModelBase)
        }

        /// <summary>
        /// A new size can change how many items fit in the viewport, so the counts and arrows are
        /// recomputed.
        /// </summary>
        void WidgetDock_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            DockItemStatusChanged();
        }

        /// <summary>
        /// Collapses the third child, a Rectangle, of each item's root StackPanel when the drag
        /// leaves. It indexes Items up to listIcon's count, so the items collection must hold at
        /// least that many entries and each container must already be generated.
        /// </summary>
        void OnNormalWidgetDock_PreviewDragLeave(object sender, DragEventArgs e)
        {
            for (int i = 0; i < listIcon.Count; i++)
            {
                if (btnAllAlignment.IsChecked == false)
                {
                    ContentPresenter cp2 =
                        ui_itcNormalWidgetDock.ItemContainerGenerator.ContainerFromItem(
                        ui_itcNormalWidgetDock.Items[i]) as ContentPresenter;
                    StackPanel sp2 = VisualTreeHelper.GetChild(cp2, 0) as StackPanel;
                    Rectangle rt = sp2.Children[2] as Rectangle;
                    rt.Visibility = Visibility.Collapsed;
                }
                else
                {
                    ContentPresenter cp2 =
                        ui_itcNormalWidgetDock.ItemContainerGenerator.ContainerFromItem(
                        ui_itcNormalWidgetDock.Items[i]) as ContentPresenter;
                    StackPanel sp2 = VisualTreeHelper.GetChild(cp2, 0) as StackPanel;
                    Rectangle rt = sp2.Children[2] as Rectangle;
                    rt.Visibility = Visibility.Collapsed;
                }
            }
        }

        void OnNormalWidgetDock_PreviewDragEnter(object sender, DragEventArgs e)
        {
            // Index 1 of the formats is read when the drag data offers at least two formats.
            string[] formats = e.Data.GetFormats();
            string type = formats.Length > 1 ? formats[1] : string.Empty;
            int cmp = type.CompareTo("WidgetIconVM");
        }

        void OnNormalWidgetDock_PreviewDrop(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Only drag data whose second format is "WidgetIconVM" updates the tracked gap. A gap of
        /// -1 or an empty item list leaves the stored indexes as they are.
        /// </summary>
        void OnNormalWidgetDock_PreviewDragOver(object sender, DragEventArgs e)
        {
            string[] formats = e.Data.GetFormats();
            string type = formats.Length > 1 ? formats[1] : string.Empty;
            int cmp = type.CompareTo("WidgetIconVM");
            if (cmp == 0)
            {
                _targetIndex = GetGapIndexFromPoint(ui_itcNormalWidgetDock,
                    e.GetPosition(sender as ItemsControl));

                if (_targetIndex == -1)
                    return;
                if (ui_itcNormalWidgetDock.Items.Count == 0)
                    return;

                // nowIndex changes only when the pointer moves to a different gap, so repeated
                // DragOver events over the same gap do not change it.
                if (nowIndex != _targetIndex)
                {
                    int newIndex = _targetIndex;
                    nowIndex = newIndex;

                    var ctrl = VisualTreeSearch.GetDescendantByType(
                            ui_itcNormalWidgetDock, typeof(AnimatedStackPanel));
                }
            }
            else
            {
                int index = GetGapIndexFromPoint(ui_itcNormalWidgetDock,
                        e.GetPosition(sender as IInputElement));
            }
        }

        /// <summary>
        /// Any mouse movement inside the dock counts as hovering, which covers the case where the
        /// pointer was already inside when the dock appeared.
        /// </summary>
        void WidgetDock_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            _isMouseOver = true;
        }

        /// <summary>
        /// While auto-hide is on, leaving with a drag requests a lowered dock: -68 when the toggle
        /// is unchecked, -49 when checked. It asks for a one-second move after a 1.5-second delay.
        /// </summary>
        void WidgetDock_DragLeave(object sender, DragEventArgs e)
        {
            _isMouseOver = false;

            if (IsAutoHide)
            {
                if (this.btnAllAlignment.IsChecked == false)
                {
                    MoveDock(
                        new Thickness(20, 0, 20, -68), TimeSpan.FromSeconds(1),
                        TimeSpan.FromSeconds(1.5));
                }
                else
                {
                    MoveDock(
                        new Thickness(20, 0, 20, -49), TimeSpan.FromSeconds(1),
                        TimeSpan.FromSeconds(1.5));
                }
            }
        }

        /// <summary>
        /// While auto-hide is on, a drag entering the dock requests margin 0 over 0.1 seconds at
        /// once, so the drop target is raised.
        /// </summary>
        void WidgetDock_DragEnter(object sender, DragEventArgs e)
        {
            _isMouseOver = true;
            if (IsAutoHide)
            {
                MoveDock(new Thickness(20, 0, 20, 0),
                    TimeSpan.FromSeconds(0.1), TimeSpan.FromSeconds(0));
            }
        }

        #region IDropable Members
        /// <summary>
        /// Maps a point to the item under it or at its gap. It returns null when the gap index is
        /// -1 or equals the item count, the value used for dropping past the last item.
        /// </summary>
        public WidgetIconCtrlVM GetWidgetIconVMFromPoint(Point pos)
        {
            WidgetIconCtrlVM targetWidgetIconVM = null;
            int index = GetGapIndexFromPoint(ui_itcNormalWidgetDock, pos);

            if (index >= 0 && index < ui_itcNormalWidgetDock.Items.Count)
            {
                targetWidgetIconVM =
                    ui_itcNormalWidgetDock.Items[index] as WidgetIconCtrlVM;
            }

            return targetWidgetIconVM;
        }

        /// <summary>
        /// Turns a drop point into a target index and runs the drop command. A drop to the right of
        /// the items control while the scrollbar shows is forced to append at the end. If the
        /// scrollbar has not been found yet, the catch absorbs the exception and the index from the
        /// gap search is kept.
        /// </summary>
        public void DropTargetControl(IDataObject dragData, Point dropPoint)
        {
            if (DropTargetIndex != null)
            {
                int index = GetGapIndexFromPoint(
                    ui_itcNormalWidgetDock, dropPoint);

                try
                {
                    if (WidgetDock_ScrollBar.IsVisible && ui_itcNormalWidgetDock.ActualWidth < dropPoint.X)
                    {
                        index = ui_itcNormalWidgetDock.Items.Count;
                    }
                }
                catch (Exception)
                {
                }

                ManageWidgetIconVMListArgument arg =
                    new ManageWidgetIconVMListArgument();

                arg.DropObject = dragData;
                arg.TargetIndex = index;

                nDropTargetIndex = index;
                DropTargetIndex.Execute(arg);
            }//    End of if (DropTargetIndex != null)
        }

        /// <summary>
        /// A point over an icon returns that icon's item index, matched by DataContext reference;
        /// if nothing matches, it falls through to -1. Off an icon, collapsed mode returns the item
        /// count once X reaches (count - 1) × 38 and -1 before that. Expanded mode returns the
        /// count once X reaches (count - 1) × 61, and otherwise X divided by 61, truncated.
        /// </summary>
        private int GetGapIndexFromPoint(ItemsControl itemControls, Point point)
        {
            WidgetIconCtrl icon = VisualTreeSearch.TryFindFromPoint<WidgetIconCtrl>(
                ui_itcNormalWidgetDock, point);
            ItemCollection items = itemControls.Items;
            
            if (icon != null)
            {
                for (int i = 0; i < items.Count; ++i)
                {
                    if (icon.DataContext == items[i])
                    {
                        return i;
                    }
                }
            }
            else
            {
                if (btnAllAlignment.IsChecked == true)
                {
                    double itemWidthOffset = 38;
                    if (point.X >= (itemControls.Items.Count - 1) * itemWidthOffset)
                    {
                        return items.Count;
                    }
                }
                else
                {
                    // With four items the threshold is 183: X = 150 gives (int)(150 / 61) = 2, and
                    // X = 200 gives 4. An empty collection makes the threshold -61, so almost any
                    // point returns 0.
                    double itemWidthOffset = 61;
                    if (point.X >= (itemControls.Items.Count - 1) * itemWidthOffset)
                    {
                        return items.Count;
                    }

                    int cnt = 0;
                    
                    // The cast truncates toward zero, so a small negative X such as -10 also gives
                    // slot 0.
                    cnt = (int)(point.X / 61.0d);

                    return cnt;
                }
            }

            return -1;
        }

        private void WidgetDock_MouseLeave(object sender, MouseEventArgs e)
        {
            _isMouseOver = false;
        }

        private void WidgetDock_MouseEnter(object sender, MouseEventArgs e)
        {
            _isMouseOver = true;
        }
        #endregion

        #endregion event methods

        #region methods

        private void MoveDock(Thickness thick, TimeSpan duration, TimeSpan beginTime)
        {
          
        }

        /// <summary>
        /// With every widget window open, auto-hide is turned off and margin 0 is requested at
        /// once. Otherwise auto-hide is turned on and a bottom margin of -54 is requested over one
        /// second after a two-second delay.
        /// </summary>
        private void MoveDock(bool isAllWidgetWindowOpen)
        {
            if (isAllWidgetWindowOpen)
            {
                IsAutoHide = false;
                MoveDock(new Thickness(20, 0, 20, 0), TimeSpan.Zero, TimeSpan.Zero);
            }
            else
            {
                IsAutoHide = true;
                MoveDock(new Thickness(20, 0, 20, -54), TimeSpan.FromSeconds(1),
                    TimeSpan.FromSeconds(2));
            }
        }

        void OnDockAnimationCompleted(object sender, EventArgs e)
        {
            Thickness thickness = ui_grdWidgetDock.Margin;
            if ((thickness.Bottom == 0) && (IsAllWidgetWindowOpen == false))
            {
                IsAutoHide = true;
            }

            if ((ui_grdWidgetDock.Margin.Bottom == 0) &&
                (_isMouseOver == false) &&
                (IsAllWidgetWindowOpen == false))
            {
                if (this.btnAllAlignment.IsChecked == true)
                {
                    MoveDock(
                    new Thickness(20, 0, 20, -49), TimeSpan.FromSeconds(1),
                    TimeSpan.FromSeconds(1));
                }
                else
                {
                    MoveDock(
                    new Thickness(20, 0, 20, -68), TimeSpan.FromSeconds(1),
                    TimeSpan.FromSeconds(1));
                }
            }
        }

        /// <summary>
        /// Depth-first, pre-order search that returns the first descendant of the requested type,
        /// or null when the subtree has none; a match high in the tree hides any deeper ones.
        /// </summary>
        private childItem FindVisualChild<childItem>(DependencyObject obj)
            where childItem : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                    return (childItem)child;
                else
                {
                    childItem childOfChild =
                        this.FindVisualChild<childItem>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }

        /// <summary>
        /// Restores the dimmed opacity that the right scroll step raised to 1.
        /// </summary>
        private void ui_rpbRightScroll_MouseLeave(object sender, MouseEventArgs e)
        {
            RepeatButton rb = sender as RepeatButton;
            if (rb != null)
            {
                rb.Opacity = 0.5d;
            }
        }

        /// <summary>
        /// Restores the dimmed opacity that the left scroll step raised to 1.
        /// </summary>
        private void ui_rpbLeftScroll_MouseLeave(object sender, MouseEventArgs e)
        {
            RepeatButton rb = sender as RepeatButton;
            if (rb != null)
            {
                rb.Opacity = 0.5d;
            }
        }

        /// <summary>
        /// One left scroll step: it animates ScrollOffset from the current value toward a smaller
        /// target over iScrollAniTime. It then moves the animated panel's viewport left, recomputes
        /// counts and arrows, and brightens the arrow that triggered it. Hovering and the mouse
        /// wheel both reach it.
        /// </summary>
        private void OnLeftRepeatButtonClick(object sender, RoutedEventArgs e)
        {
            // A Maximum of 0 means the content fits, so there is nothing to scroll.
            if (WidgetDock_ScrollBar.Maximum == 0)
            {
                return;
            }


            double iTargetPosition = 0.0;

            // When the thumb fills half the track or more, the step goes straight to 0. Otherwise
            // it subtracts track/thumb plus the viewport size: track 200, thumb 50, viewport 4 and
            // value 10 give 10 - (4 + 4) = 2. No clamping is done here.
            if (WidgetDock_ScrollBar.Track.Thumb.ActualWidth * 2
                >=
                WidgetDock_ScrollBar.Track.ActualWidth)
            {
                iTargetPosition = 0;
            }
            else
            {
                iTargetPosition = WidgetDock_ScrollBar.Value
                    - ((WidgetDock_ScrollBar.Track.ActualWidth
                    / WidgetDock_ScrollBar.Track.Thumb.ActualWidth)
                    + WidgetDock_ScrollBar.ViewportSize);
            }

            // HoldEnd keeps the final offset in effect after the animation ends, and
            // SnapshotAndReplace lets a new step take over smoothly from a step still running.
            ScrollMovingAni.FillBehavior = FillBehavior.HoldEnd;
            ScrollMovingAni.From = WidgetDock_ScrollBar.Value;
            ScrollMovingAni.To = iTargetPosition;
            ScrollMovingAni.Duration = TimeSpan.FromSeconds(iScrollAniTime);
            WidgetDock_ScrollViewer.BeginAnimation(WidgetDock.ScrollOffsetProperty,
                ScrollMovingAni, HandoffBehavior.SnapshotAndReplace);

            // The animated stack panel keeps its own viewport position, which must be moved along
            // with the ScrollViewer for the hidden-item counts below to stay correct.
            AnimatedStackPanel asp = VisualTreeSearch.GetDescendantByType(
                                this.ui_itcNormalWidgetDock,
                                typeof(AnimatedStackPanel)) as AnimatedStackPanel;
            if (asp != null)
            {
                asp.MoveViewport(false);
            }

            ++_repeatButtonClickCount;
            DockItemStatusChanged();

            RepeatButton rb = sender as RepeatButton;
            if (rb != null)
            {
                // A wheel turn passes a null sender, so only a hover-triggered step changes an
                // arrow's opacity.
                rb.Opacity = 1d;
            }
        }

        /// <summary>
        /// Resets the step counter; the wheel handler calls it after each step so every notch
        /// counts as a separate step.
        /// </summary>
        void OnRepeatButtonPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            _repeatButtonClickCount = 0;
        }

        /// <summary>
        /// Mirror of the left step. A thumb filling half the track or more jumps to Track.Maximum;
        /// otherwise track/thumb plus the viewport size is added to the current value, and the
        /// panel's viewport moves right.
        /// </summary>
        void OnRightRepeatButtonClick(object sender, RoutedEventArgs e)
        {
            if (WidgetDock_ScrollBar.Maximum == 0)
            {
                return;
            }

            double iTargetPosition = 0.0;

            if (WidgetDock_ScrollBar.Track.Thumb.ActualWidth * 2
                >=
                WidgetDock_ScrollBar.Track.ActualWidth)
            {
                iTargetPosition = WidgetDock_ScrollBar.Track.Maximum;
            }
            else
            {
                iTargetPosition = WidgetDock_ScrollBar.Value
                    + ((WidgetDock_ScrollBar.Track.ActualWidth
                    / WidgetDock_ScrollBar.Track.Thumb.ActualWidth)
                    + WidgetDock_ScrollBar.ViewportSize);
            }

            ScrollMovingAni.FillBehavior = FillBehavior.HoldEnd;
            ScrollMovingAni.From = WidgetDock_ScrollBar.Value;
            ScrollMovingAni.To = iTargetPosition;
            ScrollMovingAni.Duration = TimeSpan.FromSeconds(iScrollAniTime);
            WidgetDock_ScrollViewer.BeginAnimation(WidgetDock.ScrollOffsetProperty,
                ScrollMovingAni, HandoffBehavior.SnapshotAndReplace);

            AnimatedStackPanel asp = VisualTreeSearch.GetDescendantByType(
                                this.ui_itcNormalWidgetDock,
                                typeof(AnimatedStackPanel)) as AnimatedStackPanel;
            if (asp != null)
            {
                asp.MoveViewport(true);
            }

            ++_repeatButtonClickCount;
            DockItemStatusChanged();

            RepeatButton rb = sender as RepeatButton;
            if (rb != null)
            {
                rb.Opacity = 1d;
            }
        }

        /// <summary>
        /// Runs after each arrow or wheel scroll finishes, so arrow visibility reflects the final
        /// offset rather than the starting one.
        /// </summary>
        void ani_Completed(object sender, EventArgs e)
        {
            SetScrollbarButtonVisility();
        }

        /// <summary>
        /// Centres the named widget by scrolling to index × 64 minus half the viewport width over
        /// 0.5 seconds: index 5 with a 200-wide viewport gives 320 - 100 = 220. A name not in
        /// listIcon gives index -1 and a negative target.
        /// </summary>
        public void SetMinimizedScrollPos(string strWidgetName)
        {
            int iItemSequence = GetWidgetIndex(strWidgetName);
            double dTargetPos = iItemSequence * 64 - WidgetDock_ScrollViewer.ViewportWidth / 2;

            WidgetDock_ScrollViewer.BeginAnimation(WidgetDock.ScrollOffsetProperty,
                    new DoubleAnimation(WidgetDock_ScrollBar.Value, dTargetPos,
                        TimeSpan.FromSeconds(0.5)), HandoffBehavior.SnapshotAndReplace);

            return;
        }

        /// <summary>
        /// Returns the position of the first icon whose WidgetName matches, or -1. It searches the
        /// shared listIcon, which the alignment click empties, so the result depends on what the
        /// list holds at call time.
        /// </summary>
        public int GetWidgetIndex(string strWidgetName)
        {
            int index = -1;
            foreach (WidgetIconCtrl widgetIconSearch in listIcon)
            {
                if (widgetIconSearch.WidgetName == strWidgetName)
                {
                    index = (listIcon.IndexOf(widgetIconSearch));
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// A positive delta scrolls left, a negative one right, and zero does nothing; each step is
        /// followed by a counter reset, as a button release would do.
        /// </summary>
        private void OnWidgetDockPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (e.Delta > 0)
            {
                this.OnLeftRepeatButtonClick(null, null);
                this.OnRepeatButtonPreviewMouseUp(null, null);
            }
            else if (e.Delta < 0)
            {
                this.OnRightRepeatButtonClick(null, null);
                this.OnRepeatButtonPreviewMouseUp(null, null);
            }
        }

        /// <summary>
        /// Adds one styled icon per entry in the view model's special list, sets the scroll time,
        /// finds the ScrollViewer and ScrollBar, and restores the stored layout. It then positions
        /// the alignment button for the language mode. The DataContext must already be a
        /// WidgetDockVM here.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < (this.DataContext as WidgetDockVM).SpecialWidgetIconVMList.Count; ++i)
            {
                WidgetIconCtrl w = new WidgetIconCtrl { DataContext = (this.DataContext as WidgetDockVM).SpecialWidgetIconVMList[i] };

                w.Style = Resources["Special"] as Style;
                this.stackpanelSpecialWidgetIcon.Children.Add(w);
                ++iWidgetIconCount;
            }

            // Scroll duration grows with the special-icon count, 0.7 seconds each; with no special
            // icons it becomes 0.
            iScrollAniTime = iWidgetIconCount * 0.7;

            if (RegistryManager.IsKorOrEngMode == true) // true : Kor or Eng
            {
                this.stackpanelSpecialWidgetIcon.Margin = new Thickness(3, 5, 0, -5);
            }

            // Publishes this dock's items control to the static itemCtrl that GetItemPosition
            // uses.
            SetDockRef(ref ui_itcNormalWidgetDock);
            WidgetDock_ScrollViewer = FindVisualChild<ScrollViewer>(ui_itcNormalWidgetDock);
            WidgetDock_ScrollBar = FindVisualChild<ScrollBar>(ui_itcNormalWidgetDock);

            if (WidgetDock_ScrollBar != null)
            {
                // Removing before adding keeps a single handler on the ScrollBar even when Loaded
                // fires more than once.
                WidgetDock_ScrollBar.Scroll -= new ScrollEventHandler(WidgetDock_ScrollBar_Scroll);
                WidgetDock_ScrollBar.Scroll += new ScrollEventHandler(WidgetDock_ScrollBar_Scroll);
                WidgetDock_ScrollBar.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(WidgetDock_ScrollBar_IsVisibleChanged);
                WidgetDock_ScrollBar.IsVisibleChanged += new DependencyPropertyChangedEventHandler(WidgetDock_ScrollBar_IsVisibleChanged);
                SetScrollbarButtonVisility();
            }
            // A stored state of false means the collapsed layout: the toggle is set checked and
            // the alignment pass runs. If listIcon is empty at this point, that pass's early exit
            // turns IsChecked back to false. Exceptions from it are absorbed.
            try
            {
                if (RegistryManager.WidgetDockState == false)
                {
                    this.btnAllAlignment.IsChecked = true;
                    OnbtnAllAlignmentClick(null, null);
                }
            }
            catch (Exception)
            {
            }
            
            // The title-adorner hover handlers are hooked only after the initial alignment pass
            // has run.
            this.btnAllAlignment.MouseEnter += new MouseEventHandler(btnAllAlignment_MouseEnter);
            this.btnAllAlignment.MouseLeave += new MouseEventHandler(btnAllAlignment_MouseLeave);

            if (RegistryManager.IsKorOrEngMode == true) // true : Kor or Eng
            {
                this.ui_bdrDockBackground1.Height = 90;
                this.btnAllAlignment.Margin = new Thickness(10, -20, -7, 3);
            }
            else
            {
                this.btnAllAlignment.Margin = new Thickness(9, -20, -6, 0);
            }

            // Read after the alignment pass, so it reflects any value that pass stored.
            IsStartDockState = (bool)RegistryManager.WidgetDockState;

            IsDockLoaded = true;
        }

        /// <summary>
        /// Arrow visibility depends on whether the ScrollBar is shown, so it is recomputed whenever
        /// that changes.
        /// </summary>
        private void WidgetDock_ScrollBar_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ScrollBar scroll = sender as ScrollBar;
            if (scroll == null)
            {
                return;
            }
            SetScrollbarButtonVisility();
        }

        /// <summary>
        /// Tracks scrolling done with the ScrollBar itself. It hides the left arrow only at exactly
        /// 0 and the right arrow only at exactly Maximum, unlike SetScrollbarButtonVisility, which
        /// allows 5 units of slack at each end.
        /// </summary>
        private void WidgetDock_ScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            if (e.NewValue == 0)
            {
                if (ui_rpbLeftScroll.IsVisible)
                {
                    ui_rpbLeftScroll.Visibility = Visibility.Hidden;
                    ui_rpbLeftScroll.IsHitTestVisible = false;
                }
            }
            else
            {
                if (ui_rpbLeftScroll.IsVisible == false)
                {
                    ui_rpbLeftScroll.Visibility = Visibility.Visible;
                    ui_rpbLeftScroll.IsHitTestVisible = true;
                }
            }

            if (e.NewValue == WidgetDock_ScrollBar.Maximum)
            {
                if (ui_rpbRightScroll.IsVisible)
                {
                    ui_rpbRightScroll.Visibility = Visibility.Hidden;
                    ui_rpbRightScroll.IsHitTestVisible = false;
                }
            }
            else
            {
                if (ui_rpbRightScroll.IsVisible == false)
                {
                    ui_rpbRightScroll.Visibility = Visibility.Visible;
                    ui_rpbRightScroll.IsHitTestVisible = true;
                }
            }
        }

        /// <summary>
        /// Hides both arrows when the ScrollBar is hidden or Maximum is 0. Within 5 units of the
        /// minimum only the right arrow shows, within 5 of the maximum only the left, and both show
        /// in between. With Maximum 100, Value 3 hides the left arrow and 97 hides the right.
        /// </summary>
        private void SetScrollbarButtonVisility()
        {
            if (WidgetDock_ScrollBar.IsVisible == false)
            {
                ui_rpbLeftScroll.Visibility = Visibility.Hidden;
                ui_rpbRightScroll.Visibility = Visibility.Hidden;
                ui_rpbLeftScroll.IsHitTestVisible = false;
                ui_rpbRightScroll.IsHitTestVisible = false;
                return;
            }

            if (WidgetDock_ScrollBar.Maximum == 0)
            {
                ui_rpbLeftScroll.Visibility = Visibility.Hidden;
                ui_rpbRightScroll.Visibility = Visibility.Hidden;
                ui_rpbLeftScroll.IsHitTestVisible = false;
                ui_rpbRightScroll.IsHitTestVisible = false;
                return;
            }

            // The start check comes first, so when Maximum is 5 or less and the value is near both
            // ends, only the right arrow is shown.
            if (Math.Abs(WidgetDock_ScrollBar.Value - WidgetDock_ScrollBar.Minimum) <= 5)
            {
                ui_rpbLeftScroll.Visibility = Visibility.Hidden;
                ui_rpbRightScroll.Visibility = Visibility.Visible;
                ui_rpbLeftScroll.IsHitTestVisible = false;
                ui_rpbRightScroll.IsHitTestVisible = true;
                return;
            }
            else if (Math.Abs(WidgetDock_ScrollBar.Maximum - WidgetDock_ScrollBar.Value) <= 5)
            {
                ui_rpbLeftScroll.Visibility = Visibility.Visible;
                ui_rpbRightScroll.Visibility = Visibility.Hidden;
                ui_rpbLeftScroll.IsHitTestVisible = true;
                ui_rpbRightScroll.IsHitTestVisible = false;
                return;
            }

            ui_rpbLeftScroll.Visibility = Visibility.Visible;
            ui_rpbRightScroll.Visibility = Visibility.Visible;
            ui_rpbLeftScroll.IsHitTestVisible = true;
            ui_rpbRightScroll.IsHitTestVisible = true;
        }

        /// <summary>
        /// Slides the title's "bd" grid down to a top margin of 30 over 0.1 seconds and removes the
        /// adorner. Scale and opacity are left at the values the enter handler set.
        /// </summary>
        private void btnAllAlignment_MouseLeave(object sender, MouseEventArgs e)
        {
            ThicknessAnimationUsingKeyFrames marginAnim = new ThicknessAnimationUsingKeyFrames();
            SplineThicknessKeyFrame marginKeyFrame = new SplineThicknessKeyFrame(
                new Thickness(0, 30, 0, 0), TimeSpan.FromSeconds(0.1));
            marginAnim.KeyFrames.Add(marginKeyFrame);

            Grid titleGrid = _widgetTitleAdorner._widgetTitle.Template.FindName(
                "bd", _widgetTitleAdorner._widgetTitle) as Grid;
            titleGrid.BeginAnimation(FrameworkElement.MarginProperty, marginAnim);

            AdornerLayer.GetAdornerLayer(ui_itcNormalWidgetDock).Remove(_widgetTitleAdorner);
        }

        /// <summary>
        /// Brings the title in: the "bd" grid's margin goes to 0 and its scale and opacity to 1
        /// over 0.2 seconds with a fast-start spline, then the adorner is added above the items
        /// control. The same scale animation object drives ScaleX, ScaleY and Opacity.
        /// </summary>
        private void btnAllAlignment_MouseEnter(object sender, MouseEventArgs e)
        {
            ThicknessAnimationUsingKeyFrames marginAnim = new ThicknessAnimationUsingKeyFrames();
            SplineThicknessKeyFrame marginKeyFrame = new SplineThicknessKeyFrame(
                new Thickness(0, 0, 0, 0), TimeSpan.FromSeconds(0.2), new KeySpline(0, 1, 1, 1));
            marginAnim.KeyFrames.Add(marginKeyFrame);

            Grid titleGrid = _widgetTitleAdorner._widgetTitle.Template.FindName(
                "bd", _widgetTitleAdorner._widgetTitle) as Grid;
            titleGrid.BeginAnimation(FrameworkElement.MarginProperty, marginAnim);

            DoubleAnimationUsingKeyFrames scaleAnim = new DoubleAnimationUsingKeyFrames();
            SplineDoubleKeyFrame scaleKeyFrame = new SplineDoubleKeyFrame(
                1, TimeSpan.FromSeconds(0.2), new KeySpline(0, 1, 1, 1));
            scaleAnim.KeyFrames.Add(scaleKeyFrame);

            ScaleTransform titleScale = _widgetTitleAdorner._widgetTitle.Template.FindName(
                "ui_gdScale", _widgetTitleAdorner._widgetTitle) as ScaleTransform;
            titleScale.BeginAnimation(ScaleTransform.ScaleXProperty, scaleAnim);
            titleScale.BeginAnimation(ScaleTransform.ScaleYProperty, scaleAnim);
            titleGrid.BeginAnimation(UIElement.OpacityProperty, scaleAnim);

            AdornerLayer.GetAdornerLayer(ui_itcNormalWidgetDock).Add(_widgetTitleAdorner);
        }

        /// <summary>
        /// Stores the given items control in the static itemCtrl, replacing whatever an earlier
        /// dock stored.
        /// </summary>
        public static void SetDockRef(ref ItemsControl SourceItemCtrl)
        {
            itemCtrl = SourceItemCtrl;
        }

        /// <summary>
        /// Finds the first item whose WidgetNamespace contains the tag, ignoring case, and takes
        /// the X offset of the panel child at the same index, minus the scroll value. The
        /// item-to-child index match is assumed. A negative result returns 210, a result beyond the
        /// dock width returns itself, and otherwise 210 is added; no match returns 0.
        /// </summary>
        public static double GetItemPosition(object tag)
        {
            double dockWidth = itemCtrl.ActualWidth;

            foreach (object item in itemCtrl.Items)
            {
                if ((item as WidgetIconCtrlVM).WidgetNamespace.ToLower()
                    .Contains((tag as string).ToLower()))
                {

                    AnimatedStackPanel asp = VisualTreeSearch.GetDescendantByType(
                        itemCtrl, typeof(AnimatedStackPanel)) as AnimatedStackPanel;

                    int index = itemCtrl.Items.IndexOf(item);

                    double MarginOfMovedWidget = asp.Children[index].RenderTransform.Value.OffsetX;

                    ScrollBar sb =
                        VisualTreeSearch.GetDescendantByType(
                        itemCtrl, typeof(ScrollBar)) as
                        ScrollBar;

                    // Offset 300 with scroll value 100 gives 200; with a dock 500 wide that lies
                    // inside, so 410 is returned.
                    if (sb != null)
                    {
                        MarginOfMovedWidget -= sb.Value;
                    }

                    if (MarginOfMovedWidget < 0)
                    {
                        return 210.0d;
                    }
                    else if (MarginOfMovedWidget > dockWidth)
                    {
                        return MarginOfMovedWidget;
                    }
                    else
                    {
                        return (MarginOfMovedWidget + 210.0d);
                    }
                }
            }
            return 0.0d;
        }

        /// <summary>
        /// Set true at the end of OnLoaded and after every alignment pass that had icons; static,
        /// so shared by all docks.
        /// </summary>
        static public bool IsDockLoaded = false;

        private double GetDockItemsWidth(ItemCollection items)
        {
            double totalWidth = 0;
            foreach (UIElement elem in items)
            {
                totalWidth += elem.DesiredSize.Width;
            }
            return totalWidth;
        }

        /// <summary>
        /// Entry point for collection changes; it only forwards to DockItemStatusChanged.
        /// </summary>
        private void OnChanged()
        {
            DockItemStatusChanged();
        }

        /// <summary>
        /// Counts items hidden on each side from the animated panel's state, leaving out drop-dummy
        /// items. Ten items with one dummy, two hidden left and five in view give 10 - 7 - 1 = 2
        /// hidden right. It only shows arrows that have hidden items and never hides one.
        /// </summary>
        private void DockItemStatusChanged()
        {
            // Before the named element exists, or before the panel is in the visual tree, there is
            // nothing to count, so it returns early.
            if (ui_itcNormalWidgetDock == null)
            {
                return;
            }

            AnimatedStackPanel asp = VisualTreeSearch.GetDescendantByType(
                this.ui_itcNormalWidgetDock,
                typeof(AnimatedStackPanel)) as AnimatedStackPanel;
            if (asp == null)
            {
                return;
            }

            int dummyCount = 0;
            foreach (object item in ui_itcNormalWidgetDock.Items)
            {
                if (item is WidgetDropDummyCtrl)
                {
                    ++dummyCount;
                }
            }

            LeftHiddenItemCount = asp.PreviousHideItems;

            int rightCount = ui_itcNormalWidgetDock.Items.Count
                - (asp.PreviousHideItems + asp.CurrentViewItems) - dummyCount;
            RightHiddenItemCount = rightCount > 0 ? rightCount : 0;

            if (LeftHiddenItemCount > 0)
            {
                ui_rpbLeftScroll.Visibility = Visibility.Visible;
                ui_rpbLeftScroll.IsHitTestVisible = true;
            }

            if (RightHiddenItemCount > 0)
            {
                ui_rpbRightScroll.Visibility = Visibility.Visible;
                ui_rpbRightScroll.IsHitTestVisible = true;
            }
        }

        #endregion methods

        #region properties
        bool _isWidgetIconContextMenuOpened = false;

        /// <summary>
        /// An open context menu turns auto-hide off so the dock stays up. Closing it turns
        /// auto-hide back on, and unless all widget windows are open or the pointer is over the
        /// dock, it requests a bottom margin of -54 after 1.5 seconds.
        /// </summary>
        public bool IsWidgetIconContextMenuOpened
        {
            get { return _isWidgetIconContextMenuOpened; }
            set
            {
                _isWidgetIconContextMenuOpened = value;
                if (_isWidgetIconContextMenuOpened == true)
                {
                    IsAutoHide = false;
                }
                else
                {
                    IsAutoHide = true;
                    if (IsAllWidgetWindowOpen == false)
                    {
                        if (_isMouseOver == false)
                        {
                            MoveDock(
                            new Thickness(20, 0, 20, -54), TimeSpan.FromSeconds(1),
                            TimeSpan.FromSeconds(1.5));
                        }
                    }
                }
            }
        }
        #endregion properties

        #region Public Methods
        /// <summary>
        /// On a "Minimize" event it raises the dock, then scrolls the animated panel until the icon
        /// whose namespace equals the frame's Tag sits roughly mid-view. Item positions are
        /// measured in panel coordinates. It returns early without recomputing counts if the
        /// container or panel is missing; other event options do nothing.
        /// </summary>
        public void OnSubFrameMinimize(object obj, SubFrameEventArgs args)
        {
            BigSubFrame frame = obj as BigSubFrame;
            if (args.EventOption == "Minimize")
            {
                MoveDock(
                    new Thickness(20, 0, 20, 0), TimeSpan.FromSeconds(0.1), TimeSpan.Zero);

                foreach (object iconVM in ui_itcNormalWidgetDock.Items)
                {
                    // Items are matched as WidgetIconCtrlVM by namespace against the frame's Tag.
                    if (iconVM is WidgetIconCtrlVM &&
                            (iconVM as WidgetIconCtrlVM).WidgetNamespace == (string)frame.Tag)
                    {
                        var content = ui_itcNormalWidgetDock
                            .ItemContainerGenerator.ContainerFromItem(iconVM) as UIElement;

                        var asp = VisualTreeSearch.GetDescendantByType(
                                   this.ui_itcNormalWidgetDock, typeof(AnimatedStackPanel)) as AnimatedStackPanel;

                        if ((content == null) || (asp == null))
                        {
                            return;
                        }

                        // Maps the item container's top-left corner into the panel's coordinates;
                        // a negative X means the icon lies off to the left, and X beyond the panel
                        // width means it lies off to the right.
                        var fromDockToItem = content.TransformToAncestor(asp);
                        var rtObj = fromDockToItem.Transform(new Point(0, 0));

                        int calDirection = 0;
                        if (rtObj.X < 0)
                        {
                            // X = -130 with items 65 wide and five in view gives round(2) + 2 = 4
                            // steps to the left.
                            calDirection = (int)Math.Round(Math.Abs(rtObj.X) / content.DesiredSize.Width);
                            calDirection = calDirection + (asp.CurrentViewItems / 2);

                            for (int i = 0; i < calDirection; i++)
                            {
                                asp.MoveOffset(false);
                            }
                        }
                        else if (rtObj.X > asp.ActualWidth)
                        {
                            // X = 520 with a 400-wide panel, items 60 wide and five in view gives
                            // ceil(2) + 1 + 2 = 5 steps to the right.
                            calDirection = (int)Math.Ceiling((rtObj.X - asp.ActualWidth) / content.DesiredSize.Width) + 1;
                            calDirection = calDirection + (asp.CurrentViewItems / 2);

                            for (int i = 0; i < calDirection; i++)
                            {
                                asp.MoveOffset(true);
                            }
                        }
                    }
                }

                // Recomputes the hidden-item counts and arrows after the panel has been moved.
                DockItemStatusChanged();
            }
        }

        #endregion public methods
    }//    End of class WidgetDock
}//    End of namespace CalleVex.UI.Controls
