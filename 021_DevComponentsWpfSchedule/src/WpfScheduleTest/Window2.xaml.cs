/*
 * A test window that hosts the calendar view calView1 and a set of buttons that exercise it. The
 * window builds two calendar models lazily. Model holds fourteen day-long appointments in one work
 * week, and DayView holds a single appointment that recurs yearly. Most appointment buttons act on
 * CurrentAppointment, which picks the first selected appointment and otherwise falls back to the
 * model's first appointment. The edit and restore buttons share _EditedAppointment and
 * _SubjectBeforeEdit. Buttons that change static settings then call ForceUpdateDayView so the view
 * picks up the new value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DevComponents.WpfSchedule;
using DevComponents.WpfSchedule.Model;
using Microsoft.Win32;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Media;
using DevComponents.WpfSchedule.Themes;

namespace WpfScheduleTest
{
	/// <summary>
	/// Interaction logic for Window2.xaml
	/// </summary>
	public partial class Window2 : Window, INotifyPropertyChanged
	{
		#region Private Fields
		/// <summary>
		/// Built on the first read of Model. Assigning a different model through the setter raises
		/// PropertyChanged so that bindings to Model refresh.
		/// </summary>
		private CalendarModel _Model;
        /// <summary>
        /// Built once by the DayView getter. It has no setter, so the same model is kept for the
        /// life of the window.
        /// </summary>
        private CalendarModel _DayView;
		#endregion


		public Window2()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Gets the model.
		/// </summary>
		/// <value>The model.</value>
		public CalendarModel Model
		{
			get 
			{
                // The first read builds the model and stores it, and raises no PropertyChanged.
                // Later reads return the stored instance.
                if (_Model == null)
                    _Model = BuildCalendarModel();

				return _Model; 
			}
            set
            {                
                // Assigning the same reference again is ignored, so no redundant notification is
                // raised.
                if (value != _Model)
                {
                    _Model = value;
                    this.OnPropertyChanged("Model");
                }
            }
		}

        /// <summary>
        /// Adds one 8:00–17:00 appointment on each of fourteen consecutive days to a single work
        /// week. The display range set below spans only the first seven of those days, so
        /// appointments 8 to 14 fall after DisplayDateEnd.
        /// </summary>
        private CalendarModel BuildCalendarModel()
        {
            CalendarModel model = new CalendarModel();
            WorkWeek ww = new WorkWeek("SomeWorkWeek");
            ww.Appointments.Add(new Appointment(new DateTime(2009, 9, 9, 8, 0, 0), new DateTime(2009, 9, 9, 17, 0, 0),
                "Appointment 1"));
            ww.Appointments.Add(new Appointment(new DateTime(2009, 9, 10, 8, 0, 0), new DateTime(2009, 9, 10, 17, 0, 0),
                "Appointment 2"));
            ww.Appointments.Add(new Appointment(new DateTime(2009, 9, 11, 8, 0, 0), new DateTime(2009, 9, 11, 17, 0, 0),
                "Appointment 3"));
            ww.Appointments.Add(new Appointment(new DateTime(2009, 9, 12, 8, 0, 0), new DateTime(2009, 9, 12, 17, 0, 0),
                "Appointment 4"));
            ww.Appointments.Add(new Appointment(new DateTime(2009, 9, 13, 8, 0, 0), new DateTime(2009, 9, 13, 17, 0, 0),
                "Appointment 5"));
            ww.Appointments.Add(new Appointment(new DateTime(2009, 9, 14, 8, 0, 0), new DateTime(2009, 9, 14, 17, 0, 0),
                "Appointment 6"));
            ww.Appointments.Add(new Appointment(new DateTime(2009, 9, 15, 8, 0, 0), new DateTime(2009, 9, 15, 17, 0, 0),
                "Appointment 7"));
            ww.Appointments.Add(new Appointment(new DateTime(2009, 9, 16, 8, 0, 0), new DateTime(2009, 9, 16, 17, 0, 0),
                "Appointment 8"));
            ww.Appointments.Add(new Appointment(new DateTime(2009, 9, 17, 8, 0, 0), new DateTime(2009, 9, 17, 17, 0, 0),
                "Appointment 9"));
            ww.Appointments.Add(new Appointment(new DateTime(2009, 9, 18, 8, 0, 0), new DateTime(2009, 9, 18, 17, 0, 0),
                "Appointment 10"));
            ww.Appointments.Add(new Appointment(new DateTime(2009, 9, 19, 8, 0, 0), new DateTime(2009, 9, 19, 17, 0, 0),
                "Appointment 11"));
            ww.Appointments.Add(new Appointment(new DateTime(2009, 9, 20, 8, 0, 0), new DateTime(2009, 9, 20, 17, 0, 0),
                "Appointment 12"));
            ww.Appointments.Add(new Appointment(new DateTime(2009, 9, 21, 8, 0, 0), new DateTime(2009, 9, 21, 17, 0, 0),
                "Appointment 13"));
            ww.Appointments.Add(new Appointment(new DateTime(2009, 9, 22, 8, 0, 0), new DateTime(2009, 9, 22, 17, 0, 0),
                "Appointment 14"));
            
            ww.Custom.Add("text2", "This is a sample text");


            model.WorkWeeks.Add(ww);
            // DisplayDateEnd is six days after DisplayDateStart, so the range covers seven days.
            // Button 33 copies this range into the view.
            model.DisplayDateStart = new DateTime(2009, 9, 9);
            model.DisplayDateEnd = new DateTime(2009, 9, 15);

            return model;
        } 

        public CalendarModel DayView
        {
            get
            {
                if (_DayView == null)
                {
                    _DayView = new CalendarModel();
                    WorkWeek w = new WorkWeek();

                    // A one-hour appointment; the yearly recurrence settings below are applied to
                    // it.
                    Appointment a = new Appointment(new DateTime(2008,8,21,8,0,0), new DateTime(2008,8,21,9,0,0), "Test");

                    // RepeatRecurringAfter 1 and RepeatOnMonth 10 pass the setters' range checks,
                    // which throw ArgumentException below 1 and outside 1–12. RelativeDayOfWeek
                    // keeps its Monday default and is paired with the Third relative day.
                    a.YearRecurrence.Enabled = true;
                    a.YearRecurrence.RepeatRecurringAfter = 1;
                    a.YearRecurrence.RepeatOnRelativeDayInMonth = eRelativeDayInMonth.Third;
                    a.YearRecurrence.RepeatOnMonth = 10;

                    a.Description = "Test Description";
                    w.Appointments.Add(a);
                    _DayView.WorkWeeks.Add(w);
                    // This height is read again by button 28 to size the view.
                    _DayView.DayDefaults.Height = 500;

                }
                return _DayView;
            }
        }

        // NOTE: INotifyPropertyChanged is impemented on all WPF Schedule components.
        #region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs when property of the component has changed and bound controls might need to be updated.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Called when property of the component has changed and bound controls might need to be updated.
        /// </summary>
        /// <param name="name">Property name.</param>
        protected void OnPropertyChanged(string name)
        {
            // Wraps the name in event arguments so that subclasses only need to override the
            // virtual overload.
            this.OnPropertyChanged(new PropertyChangedEventArgs(name));
        }
        /// <summary>
        /// Called when property of the component has changed and bound controls might need to be updated.
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Copying the delegate to a local first means that a handler removed between the null
            // check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, e);
        }
        #endregion


		private void calStyleSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// The cast assumes the combo box items are ComboBoxItem instances. With no selection,
			// null is passed as StyleSettings.
			this.calView1.StyleSettings = (ComboBoxItem)calStyleSelector.SelectedItem;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// Applies the combo box's initial item on load, so the view starts with the preset
			// style and not only after the user changes the selection.
			this.calView1.StyleSettings = (ComboBoxItem)calStyleSelector.SelectedItem;
		}

		#region Test buttons

		/// <summary>
		/// Buttons 4 and 5 share this field and _SubjectBeforeEdit. Together they remember the
		/// appointment being edited and its subject before the first edit.
		/// </summary>
		private Appointment _EditedAppointment;
		private string _SubjectBeforeEdit;
		/// <summary>
		/// The order in which button 22 cycles an appointment's TimeMarkedAs.
		/// </summary>
		private static readonly string[] FreeBusyCategories = { "Free", "Tentative", "Busy", "OutOfOffice" };

		/// <summary>
		/// The appointment the appointment buttons act on: the first selected one of the view, else the
		/// first one of the view's model; null when the view shows no appointment.
		/// </summary>
		private Appointment CurrentAppointment
		{
			// Returns null for a missing or empty model. Otherwise it asks the view for each
			// appointment's visual in model order and returns the first one that is selected. For
			// example, with appointments 2 and 3 selected it returns 2, and with none selected it
			// returns appointment 0.
			get
			{
				CalendarModel model = calView1.CalendarModel;
				if (model == null || model.Appointments.Count == 0)
					return null;
				foreach (Appointment appointment in model.Appointments)
				{
					AppointmentView view = calView1.GetAppointmentView(appointment);
					if (view != null && view.IsSelected)
						return appointment;
				}
				return model.Appointments[0];
			}
		}

		private AppointmentView CurrentAppointmentView
		{
			// Null when there is no current appointment, or when the view has no visual for it.
			get { return CurrentAppointment == null ? null : calView1.GetAppointmentView(CurrentAppointment); }
		}

		private void Button_Click_1(object sender, RoutedEventArgs e)
		{
			// Opens another instance of this window, which builds its own models on first use.
			new Window2().Show();
		}

		private void ShowSidebarClick(object sender, RoutedEventArgs e)
		{
			calView1.TimeRulerVisibility = Visibility.Visible;
		}

		private void HideSideBar(object sender, RoutedEventArgs e)
		{
			calView1.TimeRulerVisibility = Visibility.Collapsed;
		}

		/// <summary>
		/// Hides the element that contains the clicked button. This assumes that both the sender
		/// and its parent are FrameworkElements.
		/// </summary>
		private void CloseControlButtonsClick(object sender, RoutedEventArgs e)
		{
			((FrameworkElement)((FrameworkElement)sender).Parent).Visibility = Visibility.Collapsed;
		}

		private void ClickinTouchSettings(object sender, RoutedEventArgs e)
		{
			// Half-hour slices twice as high, for a finger.
			ScheduleSettings.HalfHourViewSliceHeight = 46;
			// The slice height is static, so every view reads it. This view is forced to update so
			// that the new height applies at once.
			calView1.ForceUpdateDayView();
		}

		private void Button_Click_3(object sender, RoutedEventArgs e)
		{
			if (calView1.CalendarModel == null)
				return;
			// Flips the selection of each appointment that has a visual. Appointments with no view
			// are skipped.
			foreach (Appointment appointment in calView1.CalendarModel.Appointments)
			{
				AppointmentView view = calView1.GetAppointmentView(appointment);
				if (view != null)
					view.IsSelected = !view.IsSelected;
			}
		}

		private void Button_Click_4(object sender, RoutedEventArgs e)
		{
			Appointment a = CurrentAppointment;
			if (a == null)
				return;
			// The subject is saved only when a different appointment is edited. Repeated clicks
			// therefore give "X (edited)" rather than "X (edited) (edited)". Editing another
			// appointment replaces the saved state, so restore reverts only the latest one.
			if (a != _EditedAppointment)
			{
				_EditedAppointment = a;
				_SubjectBeforeEdit = a.Subject;
			}
			a.Subject = _SubjectBeforeEdit + " (edited)";
		}

		private void Button_Click_5(object sender, RoutedEventArgs e)
		{
			// Puts back the saved subject and forgets the edit, so a second click does nothing.
			if (_EditedAppointment != null)
				_EditedAppointment.Subject = _SubjectBeforeEdit;
			_EditedAppointment = null;
		}

		private void Button_Click_6(object sender, RoutedEventArgs e)
		{
			Appointment a = CurrentAppointment;
			if (a == null)
				return;
			a.Subject = "";
			a.Description = "";
		}

		private void Button_Click_7(object sender, RoutedEventArgs e)
		{
			// A static setting shared by every week view; the update redraws the day labels
			// without the buttons.
			WeekCalendarView.DayLabelButtonVisibility = Visibility.Collapsed;
			calView1.ForceUpdateDayView();
		}

		private void Button_Click_8(object sender, RoutedEventArgs e)
		{
			WeekCalendarView.DayLabelButtonVisibility = Visibility.Visible;
			calView1.ForceUpdateDayView();
		}

		private void Button_Click_9(object sender, RoutedEventArgs e)
		{
			Appointment a = CurrentAppointment;
			if (a != null)
				calView1.CalendarModel.Appointments.Remove(a);
		}

		private void Button_Click_10(object sender, RoutedEventArgs e)
		{
			// Makes WPF render the view into a cached bitmap rather than redrawing it on every
			// frame.
			calView1.CacheMode = new BitmapCache();
		}

		private void Button_Click_11(object sender, RoutedEventArgs e)
		{
			// The model's changes no longer refresh the view until Redraw Graphics.
			if (calView1.CalendarModel != null)
				calView1.CalendarModel.IsContinueJob = true;
		}

		/// <summary>
		/// Clears the flag that button 11 set. The view is then forced to update and re-render so
		/// that model changes made in the meantime appear.
		/// </summary>
		private void Button_Click_12(object sender, RoutedEventArgs e)
		{
			if (calView1.CalendarModel != null)
				calView1.CalendarModel.IsContinueJob = false;
			calView1.ForceUpdateDayView();
			calView1.InvalidateVisual();
		}

		private void Button_Click_13(object sender, RoutedEventArgs e)
		{
			// An angle of 90 degrees runs the gradient from White at the top to LightSteelBlue at
			// the bottom.
			calView1.Background = new LinearGradientBrush(Colors.White, Colors.LightSteelBlue, 90);
		}

		private void Button_Click_14(object sender, RoutedEventArgs e)
		{
			// Undoes the style, color and button 13's gradient. ClearValue removes the local
			// Background, so the styled or inherited value applies again.
			calView1.StyleSettings = null;
			calView1.CalendarColor = eCalendarColor.Automatic;
			calView1.ClearValue(BackgroundProperty);
		}

		private void Button_Click_15(object sender, RoutedEventArgs e)
		{
			// TranslatePoint maps the visual's origin into the view's coordinates. X is then the
			// appointment's left offset within the view.
			AppointmentView view = CurrentAppointmentView;
			if (view != null)
				MessageBox.Show(view.TranslatePoint(new Point(), calView1).X.ToString());
		}

		private void Button_Click_16(object sender, RoutedEventArgs e)
		{
			AppointmentView view = CurrentAppointmentView;
			if (view != null)
				MessageBox.Show(view.TranslatePoint(new Point(), calView1).Y.ToString());
		}

		private void Button_Click_17(object sender, RoutedEventArgs e)
		{
			AppointmentView view = CurrentAppointmentView;
			MessageBox.Show(view == null ? "No appointment view" : view.ToString());
		}

		private void Button_Click_18(object sender, RoutedEventArgs e)
		{
			Appointment a = CurrentAppointment;
			if (a != null)
				MessageBox.Show(a.Subject + " (" + a.UniqueID + ")");
		}

		private void Button_Click_19(object sender, RoutedEventArgs e)
		{
			Appointment a = CurrentAppointment;
			if (a != null)
				a.Locked = true;
		}

		private void Button_Click_20(object sender, RoutedEventArgs e)
		{
			Appointment a = CurrentAppointment;
			if (a != null)
				a.MoveTo(a.StartTime.AddHours(1));
		}

		private void Button_Click_21(object sender, RoutedEventArgs e)
		{
			// A StartDate of DateTime.MinValue is treated as unset, and today is used instead. The
			// view then moves one day past that date.
			DateTime date = calView1.StartDate == DateTime.MinValue ? DateTime.Today : calView1.StartDate;
			calView1.DisplayDate = date.AddDays(1);
		}

		private void Button_Click_22(object sender, RoutedEventArgs e)
		{
			Appointment a = CurrentAppointment;
			if (a == null)
				return;
			// Array.IndexOf returns -1 for a value not in the list, so the next index is (−1+1)%4
			// = 0, which gives "Free". "OutOfOffice" at index 3 also wraps to (3+1)%4 = 0.
			int index = Array.IndexOf(FreeBusyCategories, a.TimeMarkedAs);
			a.TimeMarkedAs = FreeBusyCategories[(index + 1) % FreeBusyCategories.Length];
		}

		private void Button_Click_23(object sender, RoutedEventArgs e)
		{
			calView1.DisplayDate = DateTime.Now;
			Debug.WriteLine("DisplayDate " + calView1.DisplayDate + ": " + calView1.StartDate + " - " + calView1.EndDate);
		}

		private void Button_Click_24(object sender, RoutedEventArgs e)
		{
			// Only shows the dialog; the result is not used and nothing is printed.
			new PrintDialog().ShowDialog();
		}

		private void Button_Click_25(object sender, RoutedEventArgs e)
		{
			PrintDialog dialog = new PrintDialog();
			// ShowDialog returns a nullable bool, so printing happens only on an explicit true.
			// The window title names the print job.
			if (dialog.ShowDialog() == true)
				dialog.PrintVisual(calView1, Title);
		}

		private void Button_Click_26(object sender, RoutedEventArgs e)
		{
			// Opens the month window, then pops up a context menu over it at once. Its Today item
			// sets a 35-day range: today plus 34 days.
			MonthCalendarView month = ShowMonthView();
			MenuItem today = new MenuItem { Header = "Today" };
			today.Click += delegate { month.StartDate = DateTime.Today; month.EndDate = DateTime.Today.AddDays(34); };
			month.CalendarContextMenu = new ContextMenu();
			month.CalendarContextMenu.Items.Add(today);
			month.CalendarContextMenu.PlacementTarget = month;
			month.CalendarContextMenu.IsOpen = true;
		}

		private void Button_Click_27(object sender, RoutedEventArgs e)
		{
			calView1.TimeRulerVisibility = Visibility.Visible;
			calView1.IsSelectedTimeRuler = true;
			calView1.AutoScrollWorkHoursIntoView = true;
		}

		private void Button_Click_28(object sender, RoutedEventArgs e)
		{
			// The day view model with its day defaults.
			calView1.CalendarModel = DayView;
			calView1.Height = DayView.DayDefaults.Height;
			// Moves the display to the start of the model's first appointment.
			calView1.DisplayDate = DayView.Appointments[0].StartTime;
		}

		private void Button_Click_29(object sender, RoutedEventArgs e)
		{
			calView1.SelectAllAppointment();
		}

		private void Button_Click_30(object sender, RoutedEventArgs e)
		{
			Debug.WriteLine("Selected " + calView1.DateSelectionStart + " - " + calView1.DateSelectionEnd);
		}

		private void Button_Click_31(object sender, RoutedEventArgs e)
		{
			ShowMonthView();
		}

		private void Button_Click_32(object sender, RoutedEventArgs e)
		{
			// Setting the system scroll bar width key in the view's own resources changes it to 8
			// units only for elements inside the view that look the key up dynamically.
			calView1.Resources[SystemParameters.VerticalScrollBarWidthKey] = 8.0;
		}

		private void Button_Click_33(object sender, RoutedEventArgs e)
		{
			// Reading Model builds it on the first use. The view's date range is then copied from
			// the model's display range.
			calView1.CalendarModel = Model;
			calView1.StartDate = Model.DisplayDateStart;
			calView1.EndDate = Model.DisplayDateEnd;
		}

		private void Button_Click_34(object sender, RoutedEventArgs e)
		{
			// The work hours of the first shown day.
			DateTime day = calView1.StartDate == DateTime.MinValue ? DateTime.Today : calView1.StartDate;
			// Selects 8:00 to 17:00 on the first shown day, or on today when StartDate is unset.
			calView1.DateSelectionStart = day.AddHours(8);
			calView1.DateSelectionEnd = day.AddHours(17);
			// Each hour is two half-hour slices, so the offset is 8 hours × 2 × slice height. With
			// the default 23 this is 368, and after the touch setting of 46 it is 736.
			if (calView1.AppointmentScrollViewer != null)
				calView1.AppointmentScrollViewer.ScrollToVerticalOffset(8 * ScheduleSettings.HalfHourViewSliceHeight * 2);
		}

		private void Button_Click_35(object sender, RoutedEventArgs e)
		{
			// An appointment that overlaps the current one by half of it.
			Appointment a = CurrentAppointment;
			if (a == null)
				return;
			// Half the duration. For an 8:00–17:00 appointment that is 4.5 hours, so the new one
			// runs from 12:30 to 21:30. The model is known to be non-null here, because
			// CurrentAppointment came from it.
			TimeSpan half = TimeSpan.FromTicks((a.EndTime - a.StartTime).Ticks / 2);
			calView1.CalendarModel.Appointments.Add(new Appointment(a.StartTime.Add(half), a.EndTime.Add(half), "Overlap"));
		}

		/// <summary>
		/// Shows the month of the first shown day, with the view's model, in a window of its own.
		/// </summary>
		private MonthCalendarView ShowMonthView()
		{
			// The first shown day, or today when StartDate is unset; only its year and month are
			// used.
			DateTime day = calView1.StartDate == DateTime.MinValue ? DateTime.Today : calView1.StartDate;
			DateTime first = new DateTime(day.Year, day.Month, 1);
			// The first of the next month minus one day gives the month's last day, for example
			// the 28th for February in a non-leap year.
			MonthCalendarView month = new MonthCalendarView { CalendarModel = calView1.CalendarModel, StartDate = first, EndDate = first.AddMonths(1).AddDays(-1) };
			// Setting Owner ties the new window to this one, so it closes with this window and
			// stays above it. The month view is returned so that callers can configure it further.
			new Window { Title = "Month", Owner = this, Width = 800, Height = 600, Content = month }.Show();
			return month;
		}

		#endregion
	}
}
