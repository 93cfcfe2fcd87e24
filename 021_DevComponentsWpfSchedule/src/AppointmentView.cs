/*
 * Holds one appointment's display values as dependency properties on a ContentControl, and turns
 * some of their changes into effects on the control itself: a style looked up by resource name, a
 * tool tip, the Selector selected and unselected routed events, and the control's Visibility. On
 * Loaded it puts a single AppointmentSelectionAdorner into the nearest adorner layer, and on
 * Unloaded it takes it out again, so the adorner exists only while the view is in the tree. Moves,
 * resizes and double-clicks reach the view through its public Invoke methods. These raise
 * AppointmentChanged or AppointmentDoubleClicked, carrying CalendarView's routed event identities.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using DevComponents.WpfSchedule.Model;

namespace DevComponents.WpfSchedule
{
    /// <summary>
    /// The view of one appointment in the day, week and month views. The model view connectors create it
    /// and bind its values to the appointment; the panels place it by its start and end time. While it is
    /// shown, an AppointmentSelectionAdorner over it draws the selection and moves or resizes it.
    /// </summary>
    public class AppointmentView : ContentControl
    {
        #region Dependency properties

        /// <summary>
        /// AddOwner shares CalendarView's StartTime and EndTime property identities and their
        /// metadata. Code written against CalendarView.StartTimeProperty or
        /// CalendarView.EndTimeProperty therefore also works on this view, while each instance
        /// still keeps its own value.
        /// </summary>
        public static readonly DependencyProperty StartTimeProperty =
            CalendarView.StartTimeProperty.AddOwner(typeof(AppointmentView));
        public static readonly DependencyProperty EndTimeProperty =
            CalendarView.EndTimeProperty.AddOwner(typeof(AppointmentView));
        public static readonly DependencyProperty SubjectProperty =
            DependencyProperty.Register("Subject", typeof(string), typeof(AppointmentView), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty DescriptionProperty =
            DependencyProperty.Register("Description", typeof(string), typeof(AppointmentView), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty CategoryColorProperty =
            DependencyProperty.Register("CategoryColor", typeof(string), typeof(AppointmentView), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty TimeMarkerColorProperty =
            DependencyProperty.Register("TimeMarkerColor", typeof(string), typeof(AppointmentView), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty TextColorProperty =
            DependencyProperty.Register("TextColor", typeof(System.Windows.Media.Brush), typeof(AppointmentView), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty IsAllDayEventProperty =
            DependencyProperty.Register("IsAllDayEvent", typeof(bool), typeof(AppointmentView), new FrameworkPropertyMetadata(false));
        public static readonly DependencyProperty LockedProperty =
            DependencyProperty.Register("Locked", typeof(bool), typeof(AppointmentView), new FrameworkPropertyMetadata(false));
        public static readonly DependencyProperty IsRecurringInstanceProperty =
            DependencyProperty.Register("IsRecurringInstance", typeof(bool), typeof(AppointmentView), new FrameworkPropertyMetadata(false));
        /// <summary>
        /// The change callback turns the name into a dynamic resource reference for Style, so the
        /// view picks up a new style when the resource under that name is replaced.
        /// </summary>
        public static readonly DependencyProperty StyleResourceNameProperty =
            DependencyProperty.Register("StyleResourceName", typeof(string), typeof(AppointmentView), new FrameworkPropertyMetadata(null, OnStyleResourceNameChanged));
        public static readonly DependencyProperty AppointmentTypeProperty =
            DependencyProperty.Register("AppointmentType", typeof(eAppointmentType), typeof(AppointmentView), new FrameworkPropertyMetadata(eAppointmentType.Schedule));
        /// <summary>
        /// Whatever is stored here is copied straight into ToolTip by OnAppointmentToolTipChanged.
        /// Setting ToolTip directly does not update this property.
        /// </summary>
        public static readonly DependencyProperty AppointmentToolTipProperty =
            DependencyProperty.Register("AppointmentToolTip", typeof(object), typeof(AppointmentView), new FrameworkPropertyMetadata(null, OnAppointmentToolTipChanged));
        /// <summary>
        /// Reuses Selector's IsSelected identity with new metadata. Binding is two-way by default,
        /// so a selection made on the view is written back to a bound source. AffectsRender redraws
        /// the view, and the callback raises the matching Selector routed event.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
            Selector.IsSelectedProperty.AddOwner(typeof(AppointmentView), new FrameworkPropertyMetadata(false,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | FrameworkPropertyMetadataOptions.AffectsRender, OnIsSelectedChanged));
        public static readonly DependencyProperty SelectedViewProperty =
            DependencyProperty.Register("SelectedView", typeof(eCalendarView), typeof(AppointmentView), new FrameworkPropertyMetadata(eCalendarView.None));
        public static readonly DependencyProperty IsMonthViewProperty =
            DependencyProperty.Register("IsMonthView", typeof(bool), typeof(AppointmentView), new FrameworkPropertyMetadata(false));
        /// <summary>
        /// StartTimeInView and EndTimeInView both default to true and both redraw the view when
        /// they change.
        /// </summary>
        public static readonly DependencyProperty StartTimeInViewProperty =
            DependencyProperty.Register("StartTimeInView", typeof(bool), typeof(AppointmentView), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty EndTimeInViewProperty =
            DependencyProperty.Register("EndTimeInView", typeof(bool), typeof(AppointmentView), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty IsForceCollapsedTimeFieldProperty =
            DependencyProperty.Register("IsForceCollapsedTimeField", typeof(bool), typeof(AppointmentView), new FrameworkPropertyMetadata(false));
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(AppointmentView), new FrameworkPropertyMetadata(new CornerRadius(), FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty IsMovingProperty =
            DependencyProperty.Register("IsMoving", typeof(bool), typeof(AppointmentView), new FrameworkPropertyMetadata(false));
        /// <summary>
        /// Defaults to Visible. Its callback copies each new value into the control's own
        /// Visibility. The copy goes one way only: changing Visibility elsewhere leaves this
        /// property unchanged.
        /// </summary>
        public static readonly DependencyProperty AppointmentViewVisibilityProperty =
            DependencyProperty.Register("AppointmentViewVisibility", typeof(Visibility), typeof(AppointmentView), new FrameworkPropertyMetadata(Visibility.Visible, OnAppointmentViewVisibilityChanged));

        public DateTime? StartTime
        {
            get { return (DateTime?)GetValue(StartTimeProperty); }
            set { SetValue(StartTimeProperty, value); }
        }

        public DateTime? EndTime
        {
            get { return (DateTime?)GetValue(EndTimeProperty); }
            set { SetValue(EndTimeProperty, value); }
        }

        public string Subject
        {
            get { return (string)GetValue(SubjectProperty); }
            set { SetValue(SubjectProperty, value); }
        }

        public string Description
        {
            get { return (string)GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }

        public string CategoryColor
        {
            get { return (string)GetValue(CategoryColorProperty); }
            set { SetValue(CategoryColorProperty, value); }
        }

        public string TimeMarkerColor
        {
            get { return (string)GetValue(TimeMarkerColorProperty); }
            set { SetValue(TimeMarkerColorProperty, value); }
        }

        public System.Windows.Media.Brush TextColor
        {
            get { return (System.Windows.Media.Brush)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }

        public bool IsAllDayEvent
        {
            get { return (bool)GetValue(IsAllDayEventProperty); }
            set { SetValue(IsAllDayEventProperty, value); }
        }

        public bool Locked
        {
            get { return (bool)GetValue(LockedProperty); }
            set { SetValue(LockedProperty, value); }
        }

        public bool IsRecurringInstance
        {
            get { return (bool)GetValue(IsRecurringInstanceProperty); }
            set { SetValue(IsRecurringInstanceProperty, value); }
        }

        public string StyleResourceName
        {
            get { return (string)GetValue(StyleResourceNameProperty); }
            set { SetValue(StyleResourceNameProperty, value); }
        }

        public eAppointmentType AppointmentType
        {
            get { return (eAppointmentType)GetValue(AppointmentTypeProperty); }
            set { SetValue(AppointmentTypeProperty, value); }
        }

        public object AppointmentToolTip
        {
            get { return GetValue(AppointmentToolTipProperty); }
            set { SetValue(AppointmentToolTipProperty, value); }
        }

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// Gets or sets the view (day, week, month) of the CalendarView the appointment is shown in.
        /// </summary>
        public eCalendarView SelectedView
        {
            get { return (eCalendarView)GetValue(SelectedViewProperty); }
            set { SetValue(SelectedViewProperty, value); }
        }

        public bool IsMonthView
        {
            get { return (bool)GetValue(IsMonthViewProperty); }
            set { SetValue(IsMonthViewProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the appointment starts inside the shown period (the month view's week).
        /// </summary>
        public bool StartTimeInView
        {
            get { return (bool)GetValue(StartTimeInViewProperty); }
            set { SetValue(StartTimeInViewProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the appointment ends inside the shown period (the month view's week).
        /// </summary>
        public bool EndTimeInView
        {
            get { return (bool)GetValue(EndTimeInViewProperty); }
            set { SetValue(EndTimeInViewProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the time field of the view is hidden.
        /// </summary>
        public bool IsForceCollapsedTimeField
        {
            get { return (bool)GetValue(IsForceCollapsedTimeFieldProperty); }
            set { SetValue(IsForceCollapsedTimeFieldProperty, value); }
        }

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the view is being dragged.
        /// </summary>
        public bool IsMoving
        {
            get { return (bool)GetValue(IsMovingProperty); }
            set { SetValue(IsMovingProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the month view has room for the view; it is hidden when not.
        /// </summary>
        public Visibility AppointmentViewVisibility
        {
            get { return (Visibility)GetValue(AppointmentViewVisibilityProperty); }
            set { SetValue(AppointmentViewVisibilityProperty, value); }
        }

        /// <summary>
        /// A value that is not a string becomes null through "as". A null or empty name is ignored,
        /// so clearing the name keeps the last style reference in place rather than resetting the
        /// style.
        /// </summary>
        private static void OnStyleResourceNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            string name = e.NewValue as string;
            if (!string.IsNullOrEmpty(name))
                ((AppointmentView)d).SetResourceReference(StyleProperty, name);
        }

        private static void OnAppointmentToolTipChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((AppointmentView)d).ToolTip = e.NewValue;
        }

        /// <summary>
        /// WPF calls this only when the value really changes, so setting true twice raises Selected
        /// once. For example, false to true raises Selector.SelectedEvent with this view as its
        /// source, and that event bubbles to ancestors listening for Selector.Selected.
        /// </summary>
        private static void OnIsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            AppointmentView view = (AppointmentView)d;
            view.RaiseEvent(new RoutedEventArgs((bool)e.NewValue ? Selector.SelectedEvent : Selector.UnselectedEvent, view));
        }

        private static void OnAppointmentViewVisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((AppointmentView)d).Visibility = (Visibility)e.NewValue;
        }

        #endregion

        #region Appointment and events

        /// <summary>
        /// Overriding the default style key makes the theme style keyed by the AppointmentView type
        /// apply, instead of the one for ContentControl.
        /// </summary>
        static AppointmentView()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AppointmentView), new FrameworkPropertyMetadata(typeof(AppointmentView)));
        }

        /// <summary>
        /// Initializes a new instance of the AppointmentView class.
        /// </summary>
        public AppointmentView()
        {
            // The handlers are attached once for the view's whole life. Loaded can fire again when
            // the view re-enters the tree, which is why AppointmentViewLoaded checks for an
            // existing adorner first.
            Loaded += AppointmentViewLoaded;
            Unloaded += AppointmentViewUnloaded;
        }

        /// <summary>
        /// Gets or sets the appointment the view shows.
        /// </summary>
        public Appointment Appointment { get; set; }

        /// <summary>
        /// Gets whether the appointment is shown as an all-day or multi-day item.
        /// </summary>
        public bool IsAllDayOrMultiDayEvent
        {
            // The assigned Appointment decides when there is one. Only when Appointment is null
            // does the view's own IsAllDayEvent answer; for example, with no appointment and
            // IsAllDayEvent true, the result is true.
            get { return Appointment != null ? Appointment.IsMultiDayOrAllDayEvent : IsAllDayEvent; }
        }

        /// <summary>
        /// Occurs when the user moved or resized the appointment.
        /// </summary>
        public event AppointmentChangedEventHandler AppointmentChanged;

        /// <summary>
        /// Occurs when the user double-clicked the appointment.
        /// </summary>
        public event AppointmentChangedEventHandler AppointmentDoubleClicked;

        /// <summary>
        /// Raises AppointmentChanged after a move or resize; the CalendarView raises it as its own event.
        /// </summary>
        public void InvokeAppointmentChanged(eAppointmentChangeType changeType)
        {
            // The delegate is read into a local first, so that a handler removed between the null
            // check and the call cannot leave a null delegate to invoke. The change type goes into
            // the arguments, under CalendarView's AppointmentChanged routed event.
            AppointmentChangedEventHandler handler = AppointmentChanged;
            if (handler != null)
                handler(this, new AppointmentChangedRoutedEventArgs(CalendarView.AppointmentChangedEvent, this, changeType));
        }

        /// <summary>
        /// Passes on a double-click the selection adorner received.
        /// </summary>
        public void InvokeOnMouseDoubleClick(MouseButtonEventArgs e)
        {
            // Calling the override directly runs the code below and raises
            // AppointmentDoubleClicked, even though the click was received by the adorner and not
            // by this control.
            OnMouseDoubleClick(e);
        }

        /// <summary>
        /// Passes on a preview double-click the selection adorner received.
        /// </summary>
        public void InvokeOnPreviewMouseDoubleClick(MouseButtonEventArgs e)
        {
            OnPreviewMouseDoubleClick(e);
        }

        /// <summary>
        /// The base handling runs first. AppointmentDoubleClicked is then raised with arguments
        /// that carry no change type, only CalendarView's double-click routed event and this view.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            AppointmentChangedEventHandler handler = AppointmentDoubleClicked;
            if (handler != null)
                handler(this, new AppointmentChangedRoutedEventArgs(CalendarView.AppointmentDoubleClickedEvent, this));
        }

        /// <summary>
        /// At most one adorner per view. It stays null while the view is unloaded, and also when no
        /// adorner layer was found at load time.
        /// </summary>
        private AppointmentSelectionAdorner _Adorner;

        private void AppointmentViewLoaded(object sender, RoutedEventArgs e)
        {
            // Skips the work when an adorner already exists, so a repeated Loaded without an
            // Unloaded in between never stacks a second adorner on the view.
            if (_Adorner != null)
                return;
            // GetAdornerLayer searches up the visual tree and returns null when there is no layer
            // above the view. In that case no adorner is made, and _Adorner stays null, so the
            // next Loaded tries again.
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
            if (layer != null)
            {
                _Adorner = new AppointmentSelectionAdorner(this);
                layer.Add(_Adorner);
            }
        }

        private void AppointmentViewUnloaded(object sender, RoutedEventArgs e)
        {
            if (_Adorner == null)
                return;
            // The layer is looked up again at unload time. If no layer is found, nothing is
            // removed from a layer, but the reference is still cleared below.
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
            if (layer != null)
                layer.Remove(_Adorner);
            // Clearing the reference in every case lets the next Loaded build a fresh adorner for
            // the view.
            _Adorner = null;
        }

        #endregion
    }
}
