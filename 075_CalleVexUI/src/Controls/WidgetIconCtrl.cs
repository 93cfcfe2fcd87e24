/*
 * Shows one widget's icon as a button in a dock, ties its state to a view model, and animates its
 * title and position. When DataContext becomes a ViewModelBase, OnDataContextChanged binds the
 * widget's properties, commands, menu items and tooltip guide. OnInitialized forces the template
 * through ApplyTemplate, then loads the icon bitmap and creates the title adorner that the
 * mouse-enter and mouse-leave overrides animate, attach and detach. For ordinary widgets,
 * OnApplyTemplate looks up template parts, sets the localized title and margins, and either
 * appends the icon to the static WidgetDock.listIcon or swaps it in for the entry with the same
 * WidgetNamespace after a drag and drop. The static WidgetDock flags, indexes and list are state
 * shared with every other icon and with the dock, and the context menu's three items are enabled
 * from IsRunning and IsMinimized each time it opens.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

using System.Windows.Input;

using CalleVex.Common.Util;
using CalleVex.UI.Common;
using CalleVex.Common.Resources;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// This control is used to display the icons for the widgets in the WidgetDock control.
    /// </summary>
    /// 

    [TemplatePart(Name = "PA T_imgWidgetIcon", Type = typeof(System.Windows.Controls.Image))]
    [TemplatePart(Name = "PART_tbkWidgetName", Type = typeof(System.Windows.Controls.TextBlock))]

    public class WidgetIconCtrl : System.Windows.Controls.Button
    {

        #region Define UI Control
        /// <summary>
        /// Filled by OnApplyTemplate from the template part PART_btnRemoveWidget; it stays null
        /// when the template has no such Button, which is why OnDataContextChanged checks it before
        /// binding.
        /// </summary>
        Button ui_btnRemoveWidget;
        /// <summary>
        /// Set in OnApplyTemplate from PART_imgWidgetIcon; OnInitialized loads the icon bitmap into
        /// it only when that lookup found an Image.
        /// </summary>
        Image ui_imgWidgetIcon;
        /// <summary>
        /// Set in OnApplyTemplate from PART_tbkWidgetName; OnInitialized writes WidgetName into it,
        /// or "Unknown" when the name is still null.
        /// </summary>
        TextBlock ui_tbkWidgetName;

        /// <summary>
        /// Created once in OnInitialized around a WidgetIconTitleCtrl and reused for every hover;
        /// OnMouseEnter, OnMouseLeave and WidgetIconCtrl_MouseEnter dereference it, so those paths
        /// need initialization to have run first.
        /// </summary>
        WidgetTitleAdorner _widgetTitleAdorner = null;

        /// <summary>
        /// The constructor adds these three items in the order Restore, Minimize, Close, and
        /// WidgetIconCtrl_ContextMenuOpening reaches them by position 0, 1 and 2, so the order of
        /// the Items.Add calls must stay as it is.
        /// </summary>
        MenuItem ui_mnuRestore = new MenuItem();
        MenuItem ui_mnuMinimize = new MenuItem();
        MenuItem ui_mnuClose = new MenuItem();

        /// <summary>
        /// Captured from the template child named "gridRoot" by OnApplyTemplate when the icon is
        /// appended to or swapped into WidgetDock.listIcon; this class does not set it for the
        /// setting and firmware-update icons, which take neither path.
        /// </summary>
        public Grid gridRoot;
        #endregion

        #region Define Properties and Dependency Properties
        /// <summary>
        /// Identifiers for the widget-state properties; they are declared without initializers and
        /// assigned in the static constructor, which runs before any instance can read them.
        /// </summary>
        public static readonly DependencyProperty IsCanRemoveProperty;
        public static readonly DependencyProperty IsMinimizedProperty;
        public static readonly DependencyProperty IsRunningProperty;
        public static readonly DependencyProperty WidgetIconUriProperty;
        public static readonly DependencyProperty WidgetNameProperty;
        public static readonly DependencyProperty WidgetNamespaceProperty;
        public static readonly DependencyProperty WidgetDescriptionProperty;
        public static readonly DependencyProperty StageIndexProperty;
        public static readonly DependencyProperty IsDragInProgressProperty;
        public static readonly DependencyProperty WidgetManagerProperty;
        public static readonly DependencyProperty WidgetProperty;

        /// <summary>
        /// Registered inline with a default of 0 and no change callback, so setting EnterValue has
        /// no side effect inside this class.
        /// </summary>
        public static DependencyProperty EnterValueProperty = DependencyProperty.Register(
            "EnterValue",
            typeof(int),
            typeof(WidgetIconCtrl),
            new PropertyMetadata(0, null));

        /// <summary>EventHandler to raise when the icon begins a drag operation</summary>
        public EventHandler WidgetIconDragStart;


        /// <summary>
        /// Wraps the bubbling routed event ScaleEvent; handlers attached here receive it when it is
        /// raised on this icon or bubbles up from an element inside it.
        /// </summary>
        public event RoutedEventHandler LageAnimationScale
        {
            add { base.AddHandler(ScaleEvent, value); }
            remove { base.RemoveHandler(ScaleEvent, value); }
        }

        public event RoutedEventHandler MidAnimationScale
        {
            add { base.AddHandler(TwoScaleEvent, value); }
            remove { base.RemoveHandler(TwoScaleEvent, value); }
        }

        public event RoutedEventHandler DefaultAnimationScale
        {
            add { base.AddHandler(DefaultScaleEvent, value); }
            remove { base.RemoveHandler(DefaultScaleEvent, value); }
        }

        /// <summary>
        /// Each routed event below is registered once, with this control as owner and the bubble
        /// strategy, so a handler on the dock or any other ancestor also receives it.
        /// </summary>
        public static readonly RoutedEvent ScaleEvent =
            EventManager.RegisterRoutedEvent("LageAnimationScale", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(WidgetIconCtrl));
        public static readonly RoutedEvent TwoScaleEvent =
            EventManager.RegisterRoutedEvent("MidAnimationScale", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(WidgetIconCtrl));
        public static readonly RoutedEvent DefaultScaleEvent =
            EventManager.RegisterRoutedEvent("DefaultAnimationScale", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(WidgetIconCtrl));

        /// <summary>
        /// Raised by OnApplyTemplate when IsRunning is true at the moment the template is applied;
        /// nothing is raised here for the false case.
        /// </summary>
        public event RegistryEventHandler SubItemOpacityVisible
        {
            add { base.AddHandler(IsRuningOpacityVisibleEvent, value); }
            remove { base.RemoveHandler(IsRuningOpacityVisibleEvent, value); }
        }

        public event RoutedEventHandler SubItemOpacityHidden
        {
            add { base.AddHandler(IsRuningOpacityHiddenEvent, value); }
            remove { base.RemoveHandler(IsRuningOpacityHiddenEvent, value); }
        }

        public static readonly RoutedEvent IsRuningOpacityVisibleEvent =
            EventManager.RegisterRoutedEvent("SubItemOpacityVisible", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(WidgetIconCtrl));

        public static readonly RoutedEvent IsRuningOpacityHiddenEvent =
            EventManager.RegisterRoutedEvent("SubItemOpacityHidden", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(WidgetIconCtrl));

        /// <summary>
        /// Raised by OnApplyTemplate when IsMinimized is true at the moment the template is
        /// applied, in the same way as the running event above.
        /// </summary>
        public event RegistryEventHandler MinimizedOpacityVisible
        {
            add { base.AddHandler(MinimizedOpacityVisibleEvent, value); }
            remove { base.RemoveHandler(MinimizedOpacityVisibleEvent, value); }
        }

        public event RoutedEventHandler MinimizedOpacityHidden
        {
            add { base.AddHandler(MinimizedOpacityHiddenEvent, value); }
            remove { base.RemoveHandler(MinimizedOpacityHiddenEvent, value); }
        }

        public static readonly RoutedEvent MinimizedOpacityVisibleEvent =
            EventManager.RegisterRoutedEvent("MinimizedOpacityVisible", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(WidgetIconCtrl));

        public static readonly RoutedEvent MinimizedOpacityHiddenEvent =
            EventManager.RegisterRoutedEvent("MinimizedOpacityHidden", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(WidgetIconCtrl));

        /// <summary>
        /// CLR wrapper over EnterValueProperty; reads and writes go through the dependency property
        /// system, so bindings and styles on EnterValue take part.
        /// </summary>
        public int EnterValue
        {
            get { return (int)GetValue(EnterValueProperty); }
            set { SetValue(EnterValueProperty, value); }
        }

        /// <summary>
        /// Wraps SubFrameMinimizedEvent, a bubbling routed event owned by this control.
        /// </summary>
        public event RoutedEventHandler SubFrameMinimized
        {
            add { base.AddHandler(SubFrameMinimizedEvent, value); }
            remove { base.RemoveHandler(SubFrameMinimizedEvent, value); }
        }

        public static readonly RoutedEvent SubFrameMinimizedEvent =
            EventManager.RegisterRoutedEvent("SubFrameMinimized", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(WidgetIconCtrl));

        /// <summary>
        /// Set to true by OnApplyTemplate when this instance replaces an older icon with the same
        /// WidgetNamespace after a drag and drop; this class only ever sets it to true.
        /// </summary>
        public bool IsDrop { get; set; }

        /// <summary>
        /// Raised from OnMouseEnter when the pointer enters this icon while the dock's drop rules
        /// allow it, and from there it bubbles to the ancestors.
        /// </summary>
        public event RoutedEventHandler IsDropItem
        {
            add { base.AddHandler(IsDropItemEvent, value); }
            remove { base.RemoveHandler(IsDropItemEvent, value); }
        }

        /// <summary>
        /// Wraps SelectedDropEvent; handlers are stored through AddHandler like the other routed
        /// events of this control.
        /// </summary>
        public event RegistryEventHandler SelectedDrop
        {
            add { base.AddHandler(SelectedDropEvent, value); }
            remove { base.RemoveHandler(SelectedDropEvent, value); }
        }

        public static readonly RoutedEvent IsDropItemEvent =
            EventManager.RegisterRoutedEvent("IsDropItem", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(WidgetIconCtrl));

        public static readonly RoutedEvent SelectedDropEvent =
            EventManager.RegisterRoutedEvent("SelectedDrop", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(WidgetIconCtrl));

        /// <summary>
        /// Widget Manager instance
        /// </summary>
        public IWidgetManager WidgetManager
        {
            // Bound two-way to the view model's WidgetManager member by OnDataContextChanged.
            get
            {
                return (IWidgetManager)GetValue(WidgetManagerProperty);
            }

            set
            {
                SetValue(WidgetManagerProperty, value);
            }
        }

        /// <summary>
        /// Identifies whether a drag operation is in progress
        /// </summary>
        public bool IsDragInProgress
        {
            // Bound two-way in OnDataContextChanged, so a value set on the control flows back to
            // the view model.
            get { return (bool)GetValue(IsDragInProgressProperty); }
            set { SetValue(IsDragInProgressProperty, value); }
        }

        /// <summary>
        /// Bound two-way to the view model's Widget; the context menu opens only when this is
        /// non-null and its MainSubFrame exists and is enabled.
        /// </summary>
        public WidgetBase Widget
        {
            get { return (WidgetBase)GetValue(WidgetProperty); }
            set { SetValue(WidgetProperty, value); }
        }

        /// <summary>
        /// Holds the enclosing WidgetDock; it may remain null, and every use in this class checks
        /// it first.
        /// </summary>
        private WidgetDock _parentWidgetDock;
        /// <summary>
        /// Write-only so the dock can hand itself over; OnInitialized overwrites the field with the
        /// result of its visual-tree search, so a value set before initialization is replaced even
        /// when that search finds nothing.
        /// </summary>
        public WidgetDock ParentWidgetDock
        {
            set { _parentWidgetDock = value; }
        }

        /// <summary>
        /// Read-only wrapper whose value arrives only through the binding made in
        /// OnDataContextChanged. OnApplyTemplate and several handlers call string methods on it, so
        /// it has to be non-null by the time they run.
        /// </summary>
        public string WidgetNamespace
        {
            get { return (string)GetValue(WidgetNamespaceProperty); }
        }

        /// <summary>
        /// Source for the icon bitmap in OnInitialized; null there selects a fallback image from
        /// the application's resources.
        /// </summary>
        public string WidgetIconUri
        {
            get { return (string)GetValue(WidgetIconUriProperty); }
        }

        /// <summary>
        /// Defaults to -1 from the static constructor until the two-way binding supplies a value.
        /// </summary>
        public int StageIndex
        {
            get { return (int)GetValue(StageIndexProperty); }
            set { SetValue(StageIndexProperty, value); }
        }

        /// <summary>
        /// When non-null and non-empty, OnDataContextChanged builds a TipGuide for the icon from
        /// it; a null or empty description gives the icon no TipGuide.
        /// </summary>
        public string WidgetDescription
        {
            get { return (string)GetValue(WidgetDescriptionProperty); }
        }

        /// <summary>
        /// Name of the widget
        /// </summary>
        public string WidgetName
        {
            // Used as the text of PART_tbkWidgetName and as the constructor argument of the title
            // control in OnInitialized.
            get { return (string)GetValue(WidgetNameProperty); }
            set { SetValue(WidgetNameProperty, value); }
        }

        /// <summary>
        /// Is the widget minimized?
        /// </summary>
        public bool IsMinimized
        {
            // Together with IsRunning, decides which context-menu items are enabled, and when true
            // at template time it raises MinimizedOpacityVisible.
            get { return (bool)GetValue(IsMinimizedProperty); }
            set { SetValue(IsMinimizedProperty, value); }
        }

        /// <summary>
        /// Can the widget be removed from the WidgetDock?
        /// </summary>
        public bool IsCanRemove
        {
            // Defaults to true; its change callback removes the context menu when the value turns
            // false.
            get { return (bool)GetValue(IsCanRemoveProperty); }
            set { SetValue(IsCanRemoveProperty, value); }
        }

        /// <summary>
        /// Is the widget running?
        /// </summary>
        public bool IsRunning
        {
            // Decides whether Minimize, Restore and Close are enabled and whether
            // SubItemOpacityVisible is raised when the template is applied.
            get { return (bool)GetValue(IsRunningProperty); }
            set { SetValue(IsRunningProperty, value); }
        }

        /// <summary>
        /// 判斷關聯Widget的Symbol
        /// </summary>
        public static string SettingsWidgetSymbol
        {
            // Each of these static getters returns the same string literal on every call and
            // computes nothing.
            get
            {
                return "CalleVex.Widget.Setting";
            }
        }

        public static string FirmwareUpdateWidgetSymbol
        {
            get
            {
                return "CalleVex.Widget.FirmwareUpdate";
            }
        }

        public static string CalendarWidgetSymbol
        {
            get
            {
                return "CalleVex.Widget.Calendar";
            }
        }

        public static string MyDiaryWidgetSymbol
        {
            get
            {
                return "CalleVex.Widget.MyDiary";
            }
        }

        #endregion

        #region IsDragAndDrop
        /// <summary>
        /// Static, so one flag is shared by every icon; OnApplyTemplate reads the backing field to
        /// choose the drag-and-drop reinsertion path and clears it once it finds the matching
        /// entry.
        /// </summary>
        public static bool IsDragAndDrop
        {

            get { return _isDragAndDrop; }
            set { _isDragAndDrop = value; }
        }
        /// <summary>
        /// Starts false, so ordinary icons built before any drag take the path that appends them to
        /// WidgetDock.listIcon.
        /// </summary>
        private static bool _isDragAndDrop = false;

        #endregion

        #region Constructors
        /// <summary>
        /// Registers the remaining dependency properties; only IsCanRemove gets a change callback,
        /// and the string, manager and widget properties default to null.
        /// </summary>
        static WidgetIconCtrl()
        {
            WidgetIconUriProperty = DependencyProperty.Register("WidgetIconUri", typeof(string), typeof(WidgetIconCtrl),
                new PropertyMetadata(null));

            WidgetNameProperty = DependencyProperty.Register("WidgetName", typeof(string), typeof(WidgetIconCtrl),
                new PropertyMetadata(null));

            WidgetNamespaceProperty = DependencyProperty.Register("WidgetNamespace", typeof(string), typeof(WidgetIconCtrl),
                new PropertyMetadata(null));

            WidgetDescriptionProperty = DependencyProperty.Register("WidgetDescription", typeof(string), typeof(WidgetIconCtrl),
                new PropertyMetadata(null));

            // -1 is the default StageIndex until a binding supplies another value.
            StageIndexProperty = DependencyProperty.Register("StageIndex", typeof(int), typeof(WidgetIconCtrl),
                new PropertyMetadata(-1));

            IsDragInProgressProperty = DependencyProperty.Register("IsDragInProgress", typeof(bool), typeof(WidgetIconCtrl),
               new PropertyMetadata(false));

            WidgetManagerProperty = DependencyProperty.Register("WidgetManager", typeof(IWidgetManager), typeof(WidgetIconCtrl),
               new PropertyMetadata(null));

            WidgetProperty = DependencyProperty.Register("Widget", typeof(WidgetBase), typeof(WidgetIconCtrl),
               new PropertyMetadata(null));

            PropertyMetadata ismetadata = new PropertyMetadata(false);
            IsMinimizedProperty = System.Windows.DependencyProperty.Register("IsMinimized", typeof(bool), typeof(WidgetIconCtrl), ismetadata);

            PropertyMetadata iscanremoveMetadata = new PropertyMetadata(true, OnIsCanRemoveMetadataPropertyChanged);
            IsCanRemoveProperty = System.Windows.DependencyProperty.Register("IsCanRemove", typeof(bool), typeof(WidgetIconCtrl), iscanremoveMetadata);

            PropertyMetadata isrunningMetadata = new PropertyMetadata(false);
            IsRunningProperty = System.Windows.DependencyProperty.Register("IsRunning", typeof(bool), typeof(WidgetIconCtrl), isrunningMetadata);

            // Overriding DefaultStyleKey makes WPF look up the theme style keyed by this type
            // instead of the Button style, and that style supplies the named template parts used
            // below.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(WidgetIconCtrl), new FrameworkPropertyMetadata(typeof(WidgetIconCtrl)));

        }
        Point _mouseDownPoint = new Point(-1000, -1000);
        /// <summary>
        /// Builds a fresh ContextMenu and three MenuItems per instance and hooks the handlers; no
        /// bindings are made here, they wait for a ViewModelBase DataContext.
        /// </summary>
        public WidgetIconCtrl()
        {
            // A local null value; a binding set later by OnDataContextChanged replaces it.
            Widget = null;
            // The opening and closing handlers decide whether the menu may show, enable its items,
            // and mirror its open state on the parent dock.
            this.ContextMenuOpening += new ContextMenuEventHandler(WidgetIconCtrl_ContextMenuOpening);
            this.ContextMenuClosing += new ContextMenuEventHandler(WidgetIconCtrl_ContextMenuClosing);

            System.Windows.Controls.ContextMenu wdgCtrlContextMenu = new ContextMenu();
            this.ContextMenu = wdgCtrlContextMenu;

            // Headers are read from the Res resource strings when the control is created.
            ui_mnuRestore.Header = Res.CMN_Restore;
            ui_mnuMinimize.Header = Res.WGD_Minimize;
            ui_mnuClose.Header = Res.WGD_Close;

            wdgCtrlContextMenu.Items.Add(ui_mnuRestore);
            wdgCtrlContextMenu.Items.Add(ui_mnuMinimize);
            wdgCtrlContextMenu.Items.Add(ui_mnuClose);

            // With Focusable false, clicking the icon does not move keyboard focus onto it.
            this.Focusable = false;

            // All bindings are created in this handler, so an icon whose DataContext never becomes
            // a ViewModelBase keeps its default values.
            this.DataContextChanged += new DependencyPropertyChangedEventHandler(OnDataContextChanged);
            // Each new icon resets the shared static flag to true; while it is true, OnMouseEnter
            // raises IsDropItem without checking indexes.
            WidgetDock.IsDropItem = true;
            this.MouseMove += new MouseEventHandler(WidgetIconCtrl_MouseMove);

        }

        #region Move or DragDrop Event
        /// <summary>
        /// MouseMove Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void WidgetIconCtrl_MouseMove(object sender, MouseEventArgs e)
        {
        }
        #endregion
        #endregion

        #region Override Methods
        /// <summary>
        /// Runs once the properties from markup are set; it must run before the hover handlers
        /// because it creates _widgetTitleAdorner.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // Forcing the template here makes OnApplyTemplate fill the ui_ fields before the
            // checks below read them.
            ApplyTemplate();

            // A local BorderBrush value outranks any style setter for this property.
            this.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);

            // Skipped when the template has no PART_tbkWidgetName TextBlock.
            if (this.ui_tbkWidgetName != null)
            {
                if (this.WidgetName != null)
                {
                    this.ui_tbkWidgetName.Text = this.WidgetName;
                }

                else
                {
                    // Placeholder text when WidgetName is still null at initialization.
                    this.ui_tbkWidgetName.Text = "Unknown";
                }
            }

            // The title control is built from WidgetName as it stands now; the adorner holding it
            // is attached to and detached from adorner layers by the mouse overrides.
            WidgetIconTitleCtrl tt = new WidgetIconTitleCtrl(WidgetName);
            _widgetTitleAdorner = new WidgetTitleAdorner(this, tt);

            if (this.ui_imgWidgetIcon != null)
            {

                // Loading is tried only with a URI; a null URI falls to the else branch and its
                // fallback image.
                if (this.WidgetIconUri != null)
                {
                    try
                    {
                        // new Uri needs an absolute URI string; a relative or malformed one
                        // throws, and the catch below traces the message.
                        this.ui_imgWidgetIcon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(this.WidgetIconUri));

                        // With RegistryManager.WidgetDockState true and a namespace containing
                        // neither "Firmware" nor "Settings" (case-sensitive), the control shrinks
                        // to 60% of the bitmap's size in device-independent units; the
                        // multiplication runs first, so a 100 by 80 icon gives Width 60 and Height
                        // 48. With the flag true, a null WidgetNamespace throws here and is caught
                        // below.
                        if (RegistryManager.WidgetDockState && !WidgetNamespace.Contains("Firmware") && !WidgetNamespace.Contains("Settings"))
                        {
                            Width = ui_imgWidgetIcon.Source.Width * 60 / 100;
                            Height = ui_imgWidgetIcon.Source.Height * 60 / 100;
                        }

                        // Debug.WriteLine calls are compiled only when DEBUG is defined, so these
                        // lines log in debug builds alone.
                        Debug.WriteLine(WidgetNamespace + ": " + ui_imgWidgetIcon.Source.Width + ", " + ui_imgWidgetIcon.Source.Height);
                        Debug.WriteLine(WidgetNamespace + ": " + this.Width + ", " + this.Height);

                    }

                    catch (Exception ex)
                    {
                        // Trace output is compiled in whenever TRACE is defined; the exception
                        // stops here, so a failure while loading or sizing the icon is logged and
                        // initialization goes on.
                        System.Diagnostics.Trace.WriteLine(ex.Message);
                    }
                }

                else
                {
                    // Fallback pack URI pointing at an image resource in another assembly of the
                    // application.
                    this.ui_imgWidgetIcon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/CalleVex.MainStage;component/Images/stage_icon_pmp.png"));
                }
            }

            // The parent dock is searched for after initialization. It can be null, and the
            // context-menu handlers check for that before using it.
            _parentWidgetDock = CalleVex.Common.Util.VisualTreeSearch.FindParentControlOfType(this, typeof(WidgetDock)) as WidgetDock;
        }
        #endregion

        #region Callback Methods
        /// <summary>
        /// When IsCanRemove Property change
        /// </summary>
        /// <param name="depObj"></param>
        /// <param name="args"></param>
        static void OnIsCanRemoveMetadataPropertyChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs args)
        {
            // The callback is registered for this control type, so the cast yields the icon whose
            // IsCanRemove changed.
            WidgetIconCtrl widgetIconCtrl = depObj as WidgetIconCtrl;

            // Only a change to false acts here: the menu is dropped, and the ContextMenu null
            // checks in the opening and closing handlers then skip their work.
            if (!(bool)args.NewValue)
            {
                widgetIconCtrl.ContextMenu = null;
            }

        }

        /// <summary>
        /// Gets the tooltip description of the widget
        /// </summary>
        /// <param name="widgetName"></param>
        /// <param name="widgetDescription"></param>
        /// <returns>Widget's Tooltip Description</returns>
        private string GetWidgetTooltipDescription(string widgetName, string widgetDescription)
        {
            // The result is the description exactly as passed in.
            string returnText = widgetDescription;

            return returnText;
        }

        /// <summary>
        /// Reruns on every DataContext change; each SetBinding replaces the earlier binding on the
        /// same property, so switching view models rebinds rather than adding bindings.
        /// </summary>
        void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            // Any other kind of DataContext leaves whatever bindings were set before.
            if (this.DataContext is ViewModelBase)
            {
                // Two-way bindings let state changed on the control, such as IsMinimized, flow
                // back to the view model; the icon, name, namespace and description bindings below
                // use the default one-way mode since the control only reads them.
                this.SetBinding(WidgetIconCtrl.IsMinimizedProperty, new System.Windows.Data.Binding("IsMinimized") { Mode = System.Windows.Data.BindingMode.TwoWay });
                this.SetBinding(WidgetIconCtrl.IsRunningProperty, new System.Windows.Data.Binding("IsRunning") { Mode = System.Windows.Data.BindingMode.TwoWay });
                this.SetBinding(WidgetIconCtrl.IsCanRemoveProperty, new System.Windows.Data.Binding("IsCanRemove") { Mode = System.Windows.Data.BindingMode.TwoWay });
                this.SetBinding(WidgetIconCtrl.WidgetIconUriProperty, new System.Windows.Data.Binding("WidgetIconUri"));
                this.SetBinding(WidgetIconCtrl.WidgetNameProperty, new System.Windows.Data.Binding("WidgetName"));
                this.SetBinding(WidgetIconCtrl.WidgetNamespaceProperty, new System.Windows.Data.Binding("WidgetNamespace"));
                this.SetBinding(WidgetDescriptionProperty, new System.Windows.Data.Binding("WidgetDescription"));

                this.SetBinding(WidgetIconCtrl.IsDragInProgressProperty, new System.Windows.Data.Binding("IsDragInProgress") { Mode = System.Windows.Data.BindingMode.TwoWay });
                this.SetBinding(WidgetIconCtrl.WidgetManagerProperty, new System.Windows.Data.Binding("WidgetManager") { Mode = System.Windows.Data.BindingMode.TwoWay });
                this.SetBinding(WidgetIconCtrl.StageIndexProperty, new System.Windows.Data.Binding("StageIndex") { Mode = System.Windows.Data.BindingMode.TwoWay });
                this.SetBinding(WidgetIconCtrl.WidgetProperty, new System.Windows.Data.Binding("Widget") { Mode = System.Windows.Data.BindingMode.TwoWay });

                // Binds ButtonBase.Command to the view model's ClickCommand path, so clicking the
                // icon runs that command.
                this.SetBinding(WidgetIconCtrl.CommandProperty, "ClickCommand");

                // Each menu item is passed to BindingHelper together with the key string for its
                // view-model action.
                BindingHelper.BindingMenuItem(ui_mnuRestore, "MnuRestoreWidget");
                BindingHelper.BindingMenuItem(ui_mnuMinimize, "MnuMinimizeWidget");
                BindingHelper.BindingMenuItem(ui_mnuClose, "MnuCloseWidget");

                // The remove button is bound only when OnApplyTemplate found it in the template.
                if (this.ui_btnRemoveWidget != null)
                {
                    BindingHelper.BindingButton(this.ui_btnRemoveWidget, "BtnRemoveWidget");
                }

                //重新Binding Visible
                Visibility WidgetVisibility = this.Visibility;
                // After the two-way Visibility binding is made, writing back the value read
                // beforehand pushes the control's earlier visibility into the view model instead
                // of taking the view model's; if the icon was Collapsed and the view model said
                // Visible, both end up Collapsed.
                this.SetBinding(WidgetIconCtrl.VisibilityProperty, new System.Windows.Data.Binding("Visibility") { Mode = System.Windows.Data.BindingMode.TwoWay });
                this.Visibility = WidgetVisibility;

                // The segment after the last dot names the element: "X.Y.Calendar" gives Uid
                // "uid_wgd_wic_Calendar" and Name "ui_wicCalendar"; with no dot, LastIndexOf
                // returns -1 and the whole namespace is used. A null WidgetNamespace throws here.
                this.Uid = "uid_wgd_wic_" + WidgetNamespace.Substring(WidgetNamespace.LastIndexOf(".") + 1);
                this.Name = "ui_wic" + WidgetNamespace.Substring(WidgetNamespace.LastIndexOf(".") + 1);
                TipGuide tg;

                // A TipGuide is attached only for a non-null, non-empty description.
                if (WidgetDescription != null)
                {
                    if (WidgetDescription.Length > 0)
                    {
                        // Case-insensitive match; setting and firmware icons get their own
                        // vertical offsets, while every other widget uses -23 in the else branch.
                        if (WidgetNamespace.ToLower().Contains("firmware") || WidgetNamespace.ToLower().Contains("setting")) 
                        {
                            // The guide is tied to this icon and the main window, placed above the
                            // icon, and stored through the attached
                            // TipGuideManager.TipGuideProperty, where WidgetIconCtrl_MouseEnter
                            // reads it back.
                            tg = new TipGuide(this, Application.Current.MainWindow);
                            tg.IsAnimationMaring = false;

                            // Offsets: -43 whenever IsKorOrEngMode is true; otherwise -65 for
                            // setting and -21 for firmware.
                            if (RegistryManager.IsKorOrEngMode)
                            {
                                tg.VerticalOffset = -43;
                            }
                            else
                            {
                                if (WidgetNamespace.ToLower().Contains("setting")) 
                                {
                                    tg.VerticalOffset = -65;
                                }
                                else
                                {
                                    tg.VerticalOffset = -21;
                                }
                            }
                            tg.Description = GetWidgetTooltipDescription(WidgetName, WidgetDescription);
                            tg.Placement = PlacementMode.Top;
                            // Stored on this control; a later DataContext change stores a new
                            // guide in its place.
                            SetValue(TipGuideManager.TipGuideProperty, tg);
                        }
                        else
                        {
                            // Same guide setup for every other widget, with a fixed offset of -23.
                            tg = new TipGuide(this, Application.Current.MainWindow);
                            tg.IsAnimationMaring = false;
                            tg.VerticalOffset = -23;
                            tg.Description = GetWidgetTooltipDescription(WidgetName, WidgetDescription);
                            tg.Placement = PlacementMode.Top;
                            SetValue(TipGuideManager.TipGuideProperty, tg);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the dock's open-menu flag only when the icon has a menu and knows its dock, the
        /// same conditions under which the opening handler set it.
        /// </summary>
        void WidgetIconCtrl_ContextMenuClosing(object sender, ContextMenuEventArgs e)
        {
            if (this.ContextMenu != null && _parentWidgetDock != null)
                _parentWidgetDock.IsWidgetIconContextMenuOpened = false;
        }

        /// <summary>
        /// Decides, before the menu shows, whether it may open at all and, if so, enables its items
        /// from the current state.
        /// </summary>
        void WidgetIconCtrl_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            Debug.WriteLine("WidgetIconCtrl_ContextMenuOpening");

            if (this.ContextMenu != null)
            {
                // The three tests reduce to: Widget is null, or its MainSubFrame is null, or that
                // frame is disabled; in any of these cases marking the event handled stops the
                // menu from opening and leaves the dock flag untouched.
                if (this.Widget == null || (this.Widget != null && this.Widget.MainSubFrame == null) || (this.Widget != null && this.Widget.MainSubFrame != null && this.Widget.MainSubFrame.IsEnabled == false))
                {
                    e.Handled = true;
                    return;
                }

                // Set only once the menu will really open, so the closing handler's reset pairs
                // with it.
                if (_parentWidgetDock != null)
                    _parentWidgetDock.IsWidgetIconContextMenuOpened = true;

                // Item 0 is Restore and item 1 is Minimize. Running, not minimized and not skewed
                // enables Minimize only; running but minimized or skewed enables Restore only; not
                // running disables both. A running, minimized widget therefore gets Restore
                // enabled and Minimize disabled.
                if (this.IsRunning && !this.IsMinimized && !UI.Common.SkewedWidgetManager.GetIsSkewed(this.WidgetNamespace))
                {
                    (this.ContextMenu.Items[1] as MenuItem).IsEnabled = true;
                    (this.ContextMenu.Items[0] as MenuItem).IsEnabled = false;
                }
                else if (this.IsRunning)
                {
                    (this.ContextMenu.Items[1] as MenuItem).IsEnabled = false;
                    (this.ContextMenu.Items[0] as MenuItem).IsEnabled = true;

                }
                else
                {
                    (this.ContextMenu.Items[1] as MenuItem).IsEnabled = false;
                    (this.ContextMenu.Items[0] as MenuItem).IsEnabled = false;

                }




                // Close, item 2, is enabled exactly when the widget is running, whatever its
                // minimized state.
                if (this.IsRunning)
                {

                    (this.ContextMenu.Items[2] as MenuItem).IsEnabled = true;
                }
                else
                {

                    (this.ContextMenu.Items[2] as MenuItem).IsEnabled = false;
                }
            }
        }

        #endregion

        /// <summary>
        /// Looks up template parts and places the icon; it runs on every template application,
        /// including the one forced in OnInitialized, and needs WidgetNamespace to be non-null.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Detaching the IsVisibleChanged handler first keeps the later subscription from
            // attaching it a second time when the template is applied again; removing a handler
            // that was never attached has no effect.
            if (!WidgetNamespace.Contains("Firmware") && !WidgetNamespace.Contains("Settings"))
            {
                if (this.Template.FindName("imageSelected", this) != null)
                {
                    (this.Template.FindName("imageSelected", this) as Image).IsVisibleChanged -= WidgetIconCtrl_IsVisibleChanged;
                }
            }

            // The template must contain a Button named PART_btnMinimizeWidget; otherwise the cast
            // gives null and the next line throws.
            Button ui_btnMinimizeWidget = this.Template.FindName("PART_btnMinimizeWidget", this) as Button;
            // Binds to the same ClickCommand path as the icon itself, resolved through the
            // DataContext the button inherits.
            ui_btnMinimizeWidget.SetBinding(ButtonBase.CommandProperty, "ClickCommand");

            // These lookups yield null when a part is missing or of another type, and the code
            // that uses these fields checks for null.
            this.ui_btnRemoveWidget = this.Template.FindName("PART_btnRemoveWidget", this) as Button;

            this.ui_imgWidgetIcon = this.Template.FindName("PART_imgWidgetIcon", this) as Image;
            this.ui_tbkWidgetName = this.Template.FindName("PART_tbkWidgetName", this) as TextBlock;


            // With IsKorOrEngMode the title grid is Hidden, which keeps its layout space;
            // otherwise the title TextBlocks are shown and filled below.
            if (RegistryManager.IsKorOrEngMode)
            {
                if (this.Template.FindName("ui_gridTitle", this) is Grid)
                {
                    (this.Template.FindName("ui_gridTitle", this) as Grid).Visibility = Visibility.Hidden;
                }
            }
            else
            {
                TextBlock _istatus = this.Template.FindName("ui_lbTitle", this) as TextBlock;

                // The title is filled only when the template has ui_lbTitle; the second label is
                // optional.
                if (_istatus != null)
                {
                    _istatus.Visibility = Visibility.Visible;
                    TextBlock _istatusGlass = this.Template.FindName("ui_lbTitle1", this) as TextBlock;

                    if (_istatusGlass != null)
                    {
                        _istatusGlass.Visibility = Visibility.Visible;
                    }

                    // The last namespace segment, lower-cased, picks the title: "X.Y.MusicPlayer"
                    // becomes "musicplayer" and takes WIDGETDOCK_ITEMTITLE_MPW. A segment that
                    // matches no case leaves the template's text unchanged.
                    string widgetSelectN = this.WidgetNamespace.Substring(WidgetNamespace.LastIndexOf(".") + 1);

                    switch (widgetSelectN.ToLower())
                    {
                        case "memo":
                            _istatus.Text = Res.WIDGETDOCK_ITEMTITLE_MEM;
                            break;
                        case "phonebook":
                            _istatus.Text = Res.WIDGETDOCK_ITEMTITLE_PHB;
                            break;
                        case "messageviewer":
                            _istatus.Text = Res.WIDGETDOCK_ITEMTITLE_MMW;
                            break;
                        case "musicplayer":
                            _istatus.Text = Res.WIDGETDOCK_ITEMTITLE_MPW;
                            break;
                        case "videoplayer":
                            _istatus.Text = Res.WIDGETDOCK_ITEMTITLE_VPW;
                            break;
                        case "videoconverter":
                            _istatus.Text = Res.WIDGETDOCK_ITEMTITLE_VCW;
                            break;
                        case "contentsmanager":
                            _istatus.Text = Res.WIDGETDOCK_ITEMTITLE_CTM;
                            break;
                        case "internetconnector":
                            _istatus.Text = Res.WIDGETDOCK_ITEMTITLE_ICW;
                            break;
                        case "cdburn":
                            _istatus.Text = Res.WIDGETDOCK_ITEMTITLE_CDB;
                            break;
                        case "cdrip":
                            _istatus.Text = Res.WIDGETDOCK_ITEMTITLE_CDR;
                            break;
                        case "mydiary":
                            _istatus.Text = Res.WIDGETDOCK_ITEMTITLE_MYD;
                            break;
                        case "ttspad":
                            _istatus.Text = Res.WIDGETDOCK_ITEMTITLE_CHW;
                            break;
                        case "imageeditor":
                            _istatus.Text = Res.WIDGETDOCK_ITEMTITLE_IEW;
                            break;
                        case "imageviewer":
                            _istatus.Text = Res.WIDGETDOCK_ITEMTITLE_IVW;
                            break;
                        case "onlineshop":
                            _istatus.Text = Res.WIDGETDOCK_ITEMTITLE_GARTENIX;
                            break;
                        case "calendar":
                            _istatus.Text = Res.WIDGETDOCK_ITEMTITLE_SCH;
                            break;
                        case "messagesender":
                            _istatus.Text = Res.WIDGETDOCK_ITEMTITLE_MSW;
                            break;
                        case "timetable":
                            _istatus.Text = Res.WIDGETDOCK_ITEMTITLE_TAB;
                            break;
                        case "videoeditor":
                            _istatus.Text = Res.WIDGETDOCK_ITEMTITLE_VEW;
                            break;
                        case "astore":
                            _istatus.Text = Res.WIDGETDOCK_ITEMTITLE_ASW;
                            break;
                        case "firmwareupdate":
                            _istatus.Text = Res.WIDGETDOCK_ITEMTITLE_FWU;
                            break;
                        // The setting title also gets its own margin.
                        case "setting":
                            _istatus.Text = Res.WIDGETDOCK_ITEMTITLE_SET;
                            _istatus.Margin = new Thickness(-57, 20, 0, 0);
                            break;
                        case "dlna":
                            _istatus.Text = Res.WIDGETDOCK_ITEMTITLE_CHW;
                            break;
                        case "podcast":
                            _istatus.Text = Res.WIDGETDOCK_ITEMTITLE_POC;
                            break;
                    }
                }

            }

            // These events are raised only for true values, letting ancestors show the running or
            // minimized look as soon as the template exists.
            if (this.IsRunning)
            {
                RoutedEventArgs newEventArgs = new RoutedEventArgs(IsRuningOpacityVisibleEvent);
                base.RaiseEvent(newEventArgs);
            }


            if (this.IsMinimized)
            {
                RoutedEventArgs newEventArgs = new RoutedEventArgs(MinimizedOpacityVisibleEvent);
                base.RaiseEvent(newEventArgs);
            }

            // Setting and firmware-update icons stay out of WidgetDock.listIcon; they get a fixed
            // margin and hover and press handlers instead.
            if (WidgetNamespace.ToLower().Contains("setting") || WidgetNamespace.ToLower().Contains("firmwareupdate"))
            {
                if (WidgetNamespace.ToLower().Contains("setting"))
                {
                    // For setting, the margin is applied only when RegistryManager.WidgetDockState
                    // is false; firmware update gets it in every case.
                    if (!RegistryManager.WidgetDockState)
                    {
                        this.Margin = new Thickness(10, 56, 0, 0);
                    }

                    // These handlers swap the icon image between its normal, hover and pressed
                    // pictures as the pointer enters, leaves and presses.
                    this.MouseEnter += new MouseEventHandler(WidgetIconCtrl_MouseEnter);
                    this.MouseLeave += new MouseEventHandler(WidgetIconCtrl_MouseLeave);
                    this.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(WidgetIconCtrl_PreviewMouseLeftButtonDown);
                }
                else if (WidgetNamespace.ToLower().Contains("firmwareupdate"))
                {
                    this.Margin = new Thickness(10, 56, 0, 0);

                    this.MouseEnter += new MouseEventHandler(WidgetIconCtrl_MouseEnter);
                    this.MouseLeave += new MouseEventHandler(WidgetIconCtrl_MouseLeave);
                    this.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(WidgetIconCtrl_PreviewMouseLeftButtonDown);
                }
            }
            else
            {
                // Drag-and-drop path: a new icon for a widget already in the list takes the old
                // entry's place.
                if (_isDragAndDrop)
                {
                    // Entries are matched by WidgetNamespace with string ==, which is ordinal and
                    // case-sensitive.
                    foreach (var child in WidgetDock.listIcon)
                    {
                        if (child.WidgetNamespace == this.WidgetNamespace)
                        {
                            // The flag is cleared only when a match is found; without one it stays
                            // set for the next icon that applies its template.
                            _isDragAndDrop = false;
                            // When nDragIndex is -1, the value this code resets it to, the drop
                            // target index is used; otherwise the stored drag index is used and
                            // then reset. With [A, B, C], nDragIndex -1 and nDropTargetIndex 0, a
                            // new B gives [B', A, B, C], and the Remove below leaves [B', A, C].
                            if (WidgetDockVM.nDragIndex == -1)
                                WidgetDock.listIcon.Insert(WidgetDock.nDropTargetIndex, this);
                            else
                            {
                                WidgetDock.listIcon.Insert(WidgetDockVM.nDragIndex, this);
                                WidgetDockVM.nDragIndex = -1;
                            }
                            gridRoot = this.GetTemplateChild("gridRoot") as Grid;
                            // Remove runs after Insert, so the insertion index is measured against
                            // the list that still holds the old entry, and the count ends where it
                            // began.
                            WidgetDock.listIcon.Remove(child);
                            WidgetDock.IsDropItem = false;
                            this.IsDrop = true;
                            // The loop stops right after changing the collection it enumerates, so
                            // enumeration never continues over the modified collection.
                            break;
                        }

                    }

                    // Needs a Style whose first setter is a Setter; a Value of "Icon" picks the
                    // icon layout, and the margins below differ by layout and by IsKorOrEngMode.
                    if ((this.Style.Setters[0] as Setter).Value.Equals("Icon"))
                    {
                        this.Margin = new Thickness(0, 90, 0, 0);
                        if (RegistryManager.IsKorOrEngMode)
                        {
                            (this.GetTemplateChild("imageSelected") as Image).Margin = new Thickness(-2, -12, 0, -30);
                        }
                        else
                        {
                            (this.GetTemplateChild("imageSelected") as Image).Margin = new Thickness(-2, -12, 0, -30);
                        }
                    }
                    else
                    {
                        if (RegistryManager.IsKorOrEngMode)
                        {
                            this.Margin = new Thickness(0, 75, 0, 0);
                            (this.GetTemplateChild("imageSelected") as Image).Margin = new Thickness(-2, -17, 0, -30);
                        }
                        else
                        {
                            this.Margin = new Thickness(0, 0, 0, -28);
                            (this.GetTemplateChild("imageSelected") as Image).Margin = new Thickness(-2, -7, 0, -30);
                        }
                    }
                }
                else
                {
                    // First load of the dock: each icon takes the next value of the shared counter
                    // nTimeOfWidgetCount, 500000 ticks or 50 ms apart, so the third icon (counter
                    // 2) starts at 100 ms.
                    if (!WidgetDock.IsDockLoaded)
                    {
                        KeyTime beginTime = KeyTime.FromTimeSpan(new TimeSpan(WidgetDock.nTimeOfWidgetCount++ * 500000));
                        // In IsKorOrEngMode the margin is set directly and no slide runs, though
                        // the counter has still advanced.
                        if (RegistryManager.IsKorOrEngMode)
                        {
                            this.Margin = new Thickness(0, 0, 0, -75);
                        }
                        else
                        {
                            // Slides the template's gridRoot from a margin of (0,80,0,-80) to
                            // zero.
                            if (!WidgetDock.IsDockLoaded)
                                WidgetMarginAnimation(new Thickness(0, 80, 0, -80), new Thickness(0, 0, 0, 0), beginTime);
                        }
                    }
                    else
                    {
                        // A dock that is already loaded places the icon at once, with margins
                        // chosen by layout style and mode.
                        if ((this.Style.Setters[0] as Setter).Value.Equals("Icon"))
                        {
                            this.Margin = new Thickness(0, 90, 0, 0);
                            (this.GetTemplateChild("imageSelected") as Image).Margin = new Thickness(0, -12, 0, 0);
                        }
                        else
                        {
                            if (RegistryManager.IsKorOrEngMode)
                            {
                                this.Margin = new Thickness(0, 0, 0, -75);
                                (this.GetTemplateChild("imageSelected") as Image).Margin = new Thickness(0, -17, 0, 0);
                            }
                            else
                            {
                                this.Margin = new Thickness(0, 29, 0, 0);
                                (this.GetTemplateChild("imageSelected") as Image).Margin = new Thickness(0, -7, 0, 0);
                            }
                        }
                    }
                    // Needs a template Image named imageSelected; its IsVisibleChanged handler
                    // resets that image's margin whenever its visibility changes.
                    if (!WidgetNamespace.Contains("Firmware") && !WidgetNamespace.Contains("Settings"))
                    {
                        (this.Template.FindName("imageSelected", this) as Image).IsVisibleChanged += WidgetIconCtrl_IsVisibleChanged;
                    }
                    // Appends at the end, so listIcon order follows the order in which templates
                    // were applied; OnMouseEnter and OnMouseLeave use that position to find the
                    // icon's panel child.
                    WidgetDock.listIcon.Add(this);
                    gridRoot = this.GetTemplateChild("gridRoot") as Grid;
                }

            }
        }


        /// <summary>
        /// Repositions the imageSelected image when it shows or hides; sender is that Image.
        /// </summary>
        void WidgetIconCtrl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Image image = sender as Image;

            // With WidgetDockState true the margin becomes (-2,-17,0,0) in IsKorOrEngMode and
            // (-2,-8,0,0) otherwise; with it false only IsKorOrEngMode changes the margin, to
            // (-2,-12,0,0).
            if (RegistryManager.WidgetDockState)
            {
                if (RegistryManager.IsKorOrEngMode)
                {
                    image.Margin = new Thickness(-2, -17, 0, 0);
                }
                else
                {
                    if (!WidgetDock.IsDockLoaded)
                        image.Margin = new Thickness(-2, -8, 0, 0);
                    else
                        image.Margin = new Thickness(-2, -8, 0, 0);
                }
            }
            else
            {

                if (RegistryManager.IsKorOrEngMode)
                {
                    image.Margin = new Thickness(-2, -12, 0, 0);
                }
            }
        }

        /// <summary>
        /// Shows the pressed image; this handler is attached only to setting and firmware-update
        /// icons, so the else branch serves firmware update.
        /// </summary>
        void WidgetIconCtrl_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((sender as WidgetIconCtrl).WidgetNamespace.ToLower().Contains("setting"))
            {
                (this.GetTemplateChild("PART_imgWidgetIcon") as Image).Source = new BitmapImage(new Uri(@"pack://application:,,,/CalleVex.UI;component/Image/widgetIcon/widget_setting_press.png"));
            }
            else
            {
                (this.GetTemplateChild("PART_imgWidgetIcon") as Image).Source = new BitmapImage(new Uri(@"pack://application:,,,/CalleVex.FirmwareUpdate;component/Images/widget_update_press.png"));
            }
        }

        /// <summary>
        /// Restores the normal image when the pointer leaves; an exception while loading the
        /// firmware-update image is swallowed and the previous picture stays.
        /// </summary>
        void WidgetIconCtrl_MouseLeave(object sender, MouseEventArgs e)
        {
            if ((sender as WidgetIconCtrl).WidgetNamespace.ToLower().Contains("setting"))
            {
                (this.GetTemplateChild("PART_imgWidgetIcon") as Image).Source = new BitmapImage(new Uri(@"pack://application:,,,/CalleVex.UI;component/Image/widgetIcon/widget_setting_nor.png"));
            }
            else
            {
                try
                {
                    (this.GetTemplateChild("PART_imgWidgetIcon") as Image).Source = new BitmapImage(new Uri(@"pack://application:,,,/CalleVex.FirmwareUpdate;component/Images/widget_update_nor.png"));
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Instance handler for setting and firmware-update icons; the OnMouseEnter override runs
        /// as a class handler before it.
        /// </summary>
        void WidgetIconCtrl_MouseEnter(object sender, MouseEventArgs e)
        {
            // The TipGuide comes from OnDataContextChanged, which stores one only for a non-empty
            // WidgetDescription; SetTipGuideVerticalOffsetOfSetting reads it without a null check,
            // so these icons need a description.
            TipGuide tipGuide = (TipGuide)GetValue(TipGuideManager.TipGuideProperty);

            if ((sender as WidgetIconCtrl).WidgetNamespace.ToLower().Contains("setting"))
            {
                // Shifts the title adorner 10 units for the setting icon only.
                _widgetTitleAdorner.Margin = new Thickness(10, 0, 0, 0);
                SetTipGuideVerticalOffsetOfSetting(tipGuide, "setting");
                (this.GetTemplateChild("PART_imgWidgetIcon") as Image).Source = new BitmapImage(new Uri(@"pack://application:,,,/CalleVex.UI;component/Image/widgetIcon/widget_setting_over.png"));
            }
            else
            {
                // The offset is set before the image swap, so it changes even when loading the
                // hover image fails.
                SetTipGuideVerticalOffsetOfSetting(tipGuide, "firmware");
                try
                {
                    (this.GetTemplateChild("PART_imgWidgetIcon") as Image).Source = new BitmapImage(new Uri(@"pack://application:,,,/CalleVex.FirmwareUpdate;component/Images/widget_update_over.png"));
                }
                catch
                {

                }
            }

        }

        /// <summary>
        /// Picks the guide's vertical offset from IsKorOrEngMode, IsAnimationMaring,
        /// WidgetDockState and the widget key. In IsKorOrEngMode: IsAnimationMaring false gives -50
        /// with dock state true and leaves the offset unchanged otherwise; true gives -30 or -42.
        /// Otherwise: IsAnimationMaring false gives -37 with dock state false, else -65 for
        /// "setting" and -50 for others; true gives -25 or -45 with dock state false and -50 with
        /// it true. A setting icon outside IsKorOrEngMode, with IsAnimationMaring false and dock
        /// state true, gets -65.
        /// </summary>
        private void SetTipGuideVerticalOffsetOfSetting(TipGuide tipGuide, string strWidgetName)
        {
            if (RegistryManager.IsKorOrEngMode)
            {
                if (!tipGuide.IsAnimationMaring)
                {
                    if (!RegistryManager.WidgetDockState)
                    {
                        
                    }
                    else
                    {
                        tipGuide.VerticalOffset = -50;
                    }
                }
                else
                {
                    if (!RegistryManager.WidgetDockState)
                    {

                        tipGuide.VerticalOffset = -30;
                    }
                    else
                    {
                        tipGuide.VerticalOffset = -42;                    
                    }
                }
            }
            else
            {
                if (!tipGuide.IsAnimationMaring)
                {
                    if (!RegistryManager.WidgetDockState)
                    {                     
                        tipGuide.VerticalOffset = -37;
                    }
                    else
                    {

                        if (strWidgetName == "setting")
                            tipGuide.VerticalOffset = -65;
                        else
                            tipGuide.VerticalOffset = -50;
                    }
                }
                else
                {
                    if (!RegistryManager.WidgetDockState)
                    {
                        if (strWidgetName == "setting")
                            tipGuide.VerticalOffset = -25;
                        else
                            tipGuide.VerticalOffset = -45;
                    }
                    else
                    {
                        if (strWidgetName == "setting")
                            tipGuide.VerticalOffset = -50;
                        else
                            tipGuide.VerticalOffset = -50;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a one-second margin slide on the template's gridRoot: the first spline frame
        /// reaches startMargin at startTime, and the second eases to endMargin at one second along
        /// the curve with control points (0,1) and (1,1), which moves fast at first and settles
        /// slowly. Before startTime the first frame interpolates from the grid's current margin.
        /// </summary>
        private void WidgetMarginAnimation(Thickness startMargin, Thickness endMargin, KeyTime startTime)
        {
            ThicknessAnimationUsingKeyFrames myThicknessAni = new ThicknessAnimationUsingKeyFrames();
            SplineThicknessKeyFrame sp1 = new SplineThicknessKeyFrame(startMargin, startTime);
            KeyTime abc = KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 1));
            SplineThicknessKeyFrame sp2 = new SplineThicknessKeyFrame(endMargin, abc, new KeySpline(0.0, 1.0, 1.0, 1.0));
            myThicknessAni.KeyFrames.Add(sp1);
            myThicknessAni.KeyFrames.Add(sp2);

            Storyboard myStoryboard = new Storyboard();
            // The target name is resolved starting from the grid passed to Begin, so gridRoot must
            // carry a name in the template.
            Storyboard.SetTargetName(myThicknessAni, (this.GetTemplateChild("gridRoot") as Grid).Name);
            Storyboard.SetTargetProperty(myThicknessAni, new PropertyPath(Grid.MarginProperty));

            myStoryboard.Children.Add(myThicknessAni);
            myStoryboard.Begin(this.GetTemplateChild("gridRoot") as Grid);
        }

        void st_Completed(object sender, EventArgs e)
        {
            Button ui_btnMinimizeWidget = this.GetTemplateChild("PART_btnMinimizeWidget") as Button;
            if (ui_btnMinimizeWidget.Visibility == System.Windows.Visibility.Visible)
            {
                DoubleAnimationUsingKeyFrames myDoubleAni = new DoubleAnimationUsingKeyFrames();
                SplineDoubleKeyFrame sp1 = new SplineDoubleKeyFrame(0, KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0)));
                (this.GetTemplateChild("ui_grdMinimizeButton") as Grid).Visibility =
                    System.Windows.Visibility.Visible;
                SplineDoubleKeyFrame sp2 = new SplineDoubleKeyFrame(1, KeyTime.FromTimeSpan(new TimeSpan(0, 0, 1)), new KeySpline(0.0, 1.0, 1.0, 1.0));

                myDoubleAni.KeyFrames.Add(sp1);
                myDoubleAni.KeyFrames.Add(sp2);

                Storyboard myStoryboard = new Storyboard();
                Storyboard.SetTargetName(myDoubleAni, ui_btnMinimizeWidget.Name);
                Storyboard.SetTargetProperty(myDoubleAni, new PropertyPath(UIElement.OpacityProperty));
                myStoryboard.Children.Add(myDoubleAni);
                myStoryboard.Begin(ui_btnMinimizeWidget);
            }
        }

        /// <summary>
        /// Raises the title's interaction event, decides whether to announce this icon as a drop
        /// target, animates and shows the title adorner, then lifts the icon's panel child above
        /// its neighbours.
        /// </summary>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            RoutedEventArgs newEventArgs = new RoutedEventArgs(WidgetIconTitleCtrl.TitleInteractionEvent);
            _widgetTitleAdorner._widgetTitle.RaiseEvent(newEventArgs);


            RoutedEventArgs newdropEventArgs = new RoutedEventArgs(IsDropItemEvent);

            // While the shared IsDropItem flag is true (the constructor and OnMouseLeave set it),
            // entering any icon raises IsDropItem.
            if (WidgetDock.IsDropItem)
                this.RaiseEvent(newdropEventArgs);
            else
            {
                // A target index equal to or past the list's count is stepped back by one.
                int dropIndex = WidgetDock.nDropTargetIndex;
                if (dropIndex >= WidgetDock.listIcon.Count)
                {
                    dropIndex--;
                }
                // dropIndex != -1 is tested first, so listIcon[-1] is never read. With four icons,
                // nDropTargetIndex 4 and this icon at index 1, dropIndex becomes 3; listIcon[3] is
                // another icon and 3 >= 1, so the event is raised. If this icon were at index 3,
                // the first test fails and the second raises it, since Count equals
                // nDropTargetIndex.
                if (dropIndex != -1 && WidgetDock.listIcon[dropIndex] != this && dropIndex >= WidgetDock.listIcon.IndexOf(this))
                {
                    this.RaiseEvent(newdropEventArgs);
                }
                else if (dropIndex != -1 && WidgetDock.listIcon.Count == WidgetDock.nDropTargetIndex)
                {
                    this.RaiseEvent(newdropEventArgs);
                }
            }

            // Over 0.2 s the title's "bd" grid moves its margin to zero and rises to full opacity
            // while the "ui_gdScale" transform scales to 1; the title template must contain both
            // named elements.
            ThicknessAnimationUsingKeyFrames myThicknessAni = new ThicknessAnimationUsingKeyFrames();
            SplineThicknessKeyFrame sp1 = new SplineThicknessKeyFrame(new Thickness(0, 0, 0, 0), TimeSpan.FromSeconds(0.2), new KeySpline(0.0, 1.0, 1.0, 1.0));
            myThicknessAni.KeyFrames.Add(sp1);

            Grid tipStartNameControl = _widgetTitleAdorner._widgetTitle.Template.FindName("bd", _widgetTitleAdorner._widgetTitle) as Grid;
            tipStartNameControl.BeginAnimation(FrameworkElement.MarginProperty, myThicknessAni);

            DoubleAnimationUsingKeyFrames myDoubleAni = new DoubleAnimationUsingKeyFrames();
            SplineDoubleKeyFrame sp2 = new SplineDoubleKeyFrame(1, TimeSpan.FromSeconds(0.2), new KeySpline(0.0, 1.0, 1.0, 1.0));
            myDoubleAni.KeyFrames.Add(sp2);
            ScaleTransform scale = _widgetTitleAdorner._widgetTitle.Template.FindName("ui_gdScale", _widgetTitleAdorner._widgetTitle) as ScaleTransform;
            // One key-frame animation drives ScaleX, ScaleY and Opacity, so the three move in
            // step.
            scale.BeginAnimation(ScaleTransform.ScaleXProperty, myDoubleAni);
            scale.BeginAnimation(ScaleTransform.ScaleYProperty, myDoubleAni);

            tipStartNameControl.BeginAnimation(UIElement.OpacityProperty, myDoubleAni);
            // The position is read before the adorner work, and the z-index step at the end uses
            // it.
            int idx = WidgetDock.listIcon.IndexOf(this);

            _widgetTitleAdorner.ApplyTemplate();

            // Picks the adorner layer: when FindByParentType finds nothing, the adorner goes on
            // this control's own layer and the method returns, skipping the z-index step.
            FrameworkElement wgtCtrl = VisualTreeSearch.FindByParentType(this, typeof(FrameworkElement)) as FrameworkElement;
            if (wgtCtrl == null)
            {
                AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(this);

                if (adornerLayer != null)
                {
                    adornerLayer.Add(_widgetTitleAdorner);

                    // FlowDirectionManager.IsReverse selects a right-to-left layout for the layer.
                    if (UI.Common.FlowDirectionManager.IsReverse)
                        adornerLayer.FlowDirection = FlowDirection.RightToLeft;
                    else
                        adornerLayer.FlowDirection = FlowDirection.LeftToRight;

                }
                return;
            }
            else
            {
                // With a known dock, the adorner goes on the layer of the dock's
                // ui_itcNormalWidgetDock.
                if (AdornerLayer.GetAdornerLayer(wgtCtrl) != null && _parentWidgetDock != null)
                {
                    AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(_parentWidgetDock.ui_itcNormalWidgetDock);
                    if (adornerLayer != null)
                    {
                        adornerLayer.Add(_widgetTitleAdorner);

                        if (UI.Common.FlowDirectionManager.IsReverse)
                            adornerLayer.FlowDirection = FlowDirection.RightToLeft;
                        else
                            adornerLayer.FlowDirection = FlowDirection.LeftToRight;
                    }
                }

                else
                {
                    // Without a dock, only setting and firmware-update icons get the adorner, on
                    // their own layer.
                    if (AdornerLayer.GetAdornerLayer(wgtCtrl) != null)
                    {
                        if (this.WidgetNamespace.ToLower().Contains("firmwareupdate") || this.WidgetNamespace.ToLower().Contains("setting"))
                        {
                            AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(this);

                            if (adornerLayer != null)
                            {
                                adornerLayer.Add(_widgetTitleAdorner);

                                if (UI.Common.FlowDirectionManager.IsReverse)
                                    adornerLayer.FlowDirection = FlowDirection.RightToLeft;
                                else
                                    adornerLayer.FlowDirection = FlowDirection.LeftToRight;

                            }
                        }
                    }
                }
            }

            if (_parentWidgetDock != null)
            {
                // Raises this icon's panel child to z-index 1200 so it draws above the
                // neighbouring icons; this relies on listIcon order matching the
                // AnimatedStackPanel's child order.
                AnimatedStackPanel asp = VisualTreeSearch.GetDescendantByType(_parentWidgetDock.ui_itcNormalWidgetDock, typeof(AnimatedStackPanel)) as AnimatedStackPanel;
                if (idx != -1)
                    Panel.SetZIndex(asp.Children[idx], 1200);
            }
        }

        /// <summary>
        /// Reverses the hover: the title margin goes back to (0,30,0,0) in 0.1 s, the shared
        /// IsDropItem flag back to true, the panel child's z-index back to 0, and the adorner
        /// leaves the layer OnMouseEnter chose.
        /// </summary>
        protected override void OnMouseLeave(MouseEventArgs e)
        {

            base.OnMouseLeave(e);
            ThicknessAnimationUsingKeyFrames myThicknessAni = new ThicknessAnimationUsingKeyFrames();
            SplineThicknessKeyFrame sp1 = new SplineThicknessKeyFrame(new Thickness(0, 30, 0, 0), TimeSpan.FromSeconds(0.1));
            myThicknessAni.KeyFrames.Add(sp1);

            Grid tipStartNameControl = _widgetTitleAdorner._widgetTitle.Template.FindName("bd", _widgetTitleAdorner._widgetTitle) as Grid;
            tipStartNameControl.BeginAnimation(FrameworkElement.MarginProperty, myThicknessAni);

            // Resetting the shared flag makes the next icon entered raise IsDropItem without the
            // index checks.
            WidgetDock.IsDropItem = true;
            int idx = WidgetDock.listIcon.IndexOf(this);
            if (_parentWidgetDock != null)
            {
                AnimatedStackPanel asp = VisualTreeSearch.GetDescendantByType(_parentWidgetDock.ui_itcNormalWidgetDock, typeof(AnimatedStackPanel)) as AnimatedStackPanel;
                // Uses the same listIcon position as OnMouseEnter, so the child lifted there is
                // lowered here.
                if (idx != -1)
                    Panel.SetZIndex(asp.Children[idx], 0);
            }
            // Lets the title control play its leave interaction.
            RoutedEventArgs newEventArgs = new RoutedEventArgs(WidgetIconTitleCtrl.TitleLeaveInteractionEvent);
            _widgetTitleAdorner._widgetTitle.RaiseEvent(newEventArgs);


            FrameworkElement wgtCtrl = VisualTreeSearch.FindByParentType(this, typeof(FrameworkElement)) as FrameworkElement;
            if (wgtCtrl == null)
            {
                AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(this);
                if (adornerLayer != null)
                {
                    adornerLayer.Add(_widgetTitleAdorner);

                    if (UI.Common.FlowDirectionManager.IsReverse)
                        adornerLayer.FlowDirection = FlowDirection.RightToLeft;
                    else
                        adornerLayer.FlowDirection = FlowDirection.LeftToRight;
                }
            }
            else
            {
                // With a known dock, the adorner is taken off the dock's ui_itcNormalWidgetDock
                // layer, where OnMouseEnter put it.
                if (AdornerLayer.GetAdornerLayer(wgtCtrl) != null && _parentWidgetDock != null)
                {
                    AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(_parentWidgetDock.ui_itcNormalWidgetDock);
                    if (adornerLayer != null)
                    {
                        adornerLayer.Remove(_widgetTitleAdorner);
                    }
                }
                else
                {

                    // Without a dock, setting and firmware-update icons take the adorner off their
                    // own layer, matching where OnMouseEnter added it.
                    if (AdornerLayer.GetAdornerLayer(wgtCtrl) != null)
                    {
                        if (this.WidgetNamespace.ToLower().Contains("firmwareupdate") || this.WidgetNamespace.ToLower().Contains("setting"))
                        {
                            AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(this);

                            if (adornerLayer != null)
                            {
                                adornerLayer.Remove(_widgetTitleAdorner);
                            }
                        }
                    }
                }
            }
        }
    }
}
