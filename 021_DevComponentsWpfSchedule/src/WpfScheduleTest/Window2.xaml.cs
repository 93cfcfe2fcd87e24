using System;
using System.Windows;
using System.Windows.Controls;
using DevComponents.WpfSchedule;
using DevComponents.WpfSchedule.Model;
using Microsoft.Win32;
using System.ComponentModel;
using DevComponents.WpfSchedule.Themes;

namespace WpfScheduleTest
{
	/// <summary>
	/// Interaction logic for Window2.xaml
	/// </summary>
	public partial class Window2 : Window, INotifyPropertyChanged
	{
		#region Private Fields
		private CalendarModel _Model;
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
			// The sample model is built lazily on first read, and reading the property never
			// raises PropertyChanged.
			get 
			{
                if (_Model == null)
                    _Model = BuildCalendarModel();

				return _Model; 
			}
            set
            {                
                // Assigning the same instance raises no notification. Assigning null makes the
                // next read rebuild the sample model.
                if (value != _Model)
                {
                    _Model = value;
                    this.OnPropertyChanged("Model");
                }
            }
		}

        /// <summary>
        /// This builds fourteen consecutive days of 8:00 to 17:00 appointments, from 9 to 22
        /// September 2009, in one work week.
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
            // The displayed range covers seven days, 9 to 15 September, so only Appointments 1 to
            // 7 fall inside it.
            model.DisplayDateStart = new DateTime(2009, 9, 9);
            model.DisplayDateEnd = new DateTime(2009, 9, 15);

            return model;
        } 

        public CalendarModel DayView
        {
            // This is built once and cached, with no change notification and no setter.
            get
            {
                if (_DayView == null)
                {
                    _DayView = new CalendarModel();
                    WorkWeek w = new WorkWeek();

                    Appointment a = new Appointment(new DateTime(2008,8,21,8,0,0), new DateTime(2008,8,21,9,0,0), "Test");

                    a.YearRecurrence.Enabled = true;
                    a.YearRecurrence.RepeatRecurringAfter = 1;
                    // Here the yearly rule becomes the third occurrence in October.
                    // RelativeDayOfWeek is left at its default of Monday.
                    a.YearRecurrence.RepeatOnRelativeDayInMonth = eRelativeDayInMonth.Third;
                    // This value must be between 1 and 12, or the setter throws ArgumentException.
                    a.YearRecurrence.RepeatOnMonth = 10;

                    a.Description = "Test Description";
                    w.Appointments.Add(a);
                    _DayView.WorkWeeks.Add(w);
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
            this.OnPropertyChanged(new PropertyChangedEventArgs(name));
        }
        /// <summary>
        /// Called when property of the component has changed and bound controls might need to be updated.
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // The handler is copied to a local so that it cannot become null between the check and
            // the call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, e);
        }
        #endregion


		private void calStyleSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// The cast throws if the selected item is not a ComboBoxItem, and it yields null when
			// nothing is selected.
			this.calView1.StyleSettings = (ComboBoxItem)calStyleSelector.SelectedItem;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// This applies the initial selection, which the XAML sets to DarkBlueCalendar, once
			// the window has loaded.
			this.calView1.StyleSettings = (ComboBoxItem)calStyleSelector.SelectedItem;
		}
	}
}
