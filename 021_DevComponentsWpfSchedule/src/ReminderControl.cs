/*
 * Shows due reminders in a list box above a row of command buttons and a snooze length picker, all
 * built in code in the constructor. Callers fill Reminders, and any change to it rebuilds the list
 * as ReminderView rows and selects the first one. The buttons only carry the four static routed
 * commands, so an ancestor that binds those commands decides what they do. Snooze gets the picked
 * SnoozeInterval as its parameter. The grid is the control's single visual and logical child, and
 * the measure and arrange overrides pass layout straight to it.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevComponents.WpfSchedule.Model;

namespace DevComponents.WpfSchedule
{
    /// <summary>
    /// A snooze length the Snooze command takes as its parameter.
    /// </summary>
    public class SnoozeInterval
    {
        public SnoozeInterval()
        {
        }

        public SnoozeInterval(TimeSpan interval, string text)
        {
            Interval = interval;
            Text = text;
        }

        public TimeSpan Interval { get; set; }
        public string Text { get; set; }

        public override string ToString()
        {
            // The combo box shows this text for each item, for example "5 minutes".
            return Text;
        }
    }

    /// <summary>
    /// One row of the reminder list: the reminder with its appointment's subject and start.
    /// </summary>
    public class ReminderView : ListBoxItem
    {
        public ReminderView(Reminder reminder)
        {
            Reminder = reminder;
            Appointment appointment = reminder.Appointment;
            // A reminder with no appointment shows an empty row. Otherwise the row shows the
            // subject, the start in the short "g" format of the current thread culture, and in
            // parentheses the due-in text, which the converter formats with ScheduleSettings'
            // active culture.
            Content = appointment == null ? "" : appointment.Subject + "  " + appointment.StartTime.ToString("g") + "  ("
                + new Converters.StartTimeDueInConverter().Convert(appointment.StartTime, typeof(string), null, ScheduleSettings.GetActiveCulture()) + ")";
        }

        public Reminder Reminder { get; private set; }
    }

    /// <summary>
    /// The content of the reminder window: the due reminders in a list, with the Dismiss all, Dismiss,
    /// Snooze and Open commands the CalendarView binds.
    /// </summary>
    public class ReminderControl : Control
    {
        public static readonly RoutedCommand DismissAllCommand = new RoutedCommand("DismissAll", typeof(ReminderControl));
        public static readonly RoutedCommand DismissCommand = new RoutedCommand("Dismiss", typeof(ReminderControl));
        public static readonly RoutedCommand SnoozeCommand = new RoutedCommand("Snooze", typeof(ReminderControl));
        public static readonly RoutedCommand OpenItemCommand = new RoutedCommand("OpenItem", typeof(ReminderControl));

        private readonly ObservableCollection<Reminder> _Reminders = new ObservableCollection<Reminder>();
        private readonly ListBox _RemindersListView = new ListBox();

        public ReminderControl()
        {
            // Subscribing here, before the collection is ever filled, means every change reaches
            // the list.
            _Reminders.CollectionChanged += RemindersCollectionChanged;

            Grid grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition());
            // Row 0 keeps the default star height, so the list takes whatever height the
            // Auto-sized button row leaves.
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.Children.Add(_RemindersListView);

            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            Grid.SetRow(buttons, 1);
            ComboBox snoozeIntervals = new ComboBox { MinWidth = 100 };
            snoozeIntervals.Items.Add(new SnoozeInterval(TimeSpan.FromMinutes(5), "5 minutes"));
            snoozeIntervals.Items.Add(new SnoozeInterval(TimeSpan.FromMinutes(10), "10 minutes"));
            snoozeIntervals.Items.Add(new SnoozeInterval(TimeSpan.FromMinutes(30), "30 minutes"));
            snoozeIntervals.Items.Add(new SnoozeInterval(TimeSpan.FromHours(1), "1 hour"));
            // Selecting the first item makes the Snooze parameter the 5-minute interval until the
            // user picks another one.
            snoozeIntervals.SelectedIndex = 0;
            buttons.Children.Add(new Button { Content = "Dismiss All", Command = DismissAllCommand });
            buttons.Children.Add(new Button { Content = "Open Item", Command = OpenItemCommand });
            buttons.Children.Add(new Button { Content = "Dismiss", Command = DismissCommand });
            buttons.Children.Add(snoozeIntervals);
            Button snooze = new Button { Content = "Snooze", Command = SnoozeCommand };
            // The binding keeps the Snooze button's CommandParameter equal to whichever
            // SnoozeInterval the combo box currently has selected.
            snooze.SetBinding(Button.CommandParameterProperty, new System.Windows.Data.Binding("SelectedItem") { Source = snoozeIntervals });
            buttons.Children.Add(snooze);
            grid.Children.Add(buttons);

            // The template is an empty ControlTemplate, and the grid is attached directly as a
            // child just below.
            Template = new ControlTemplate(typeof(ReminderControl));
            AddVisualChild(grid);
            AddLogicalChild(grid);
            _Root = grid;
        }

        private readonly Grid _Root;

        /// <summary>
        /// There is exactly one visual child, the grid, and GetVisualChild returns it whatever
        /// index is asked for.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        protected override System.Windows.Media.Visual GetVisualChild(int index)
        {
            return _Root;
        }

        /// <summary>
        /// The control asks for exactly the size its grid wants.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            _Root.Measure(constraint);
            return _Root.DesiredSize;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            _Root.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        /// <summary>
        /// Gets the reminders the control lists.
        /// </summary>
        public ObservableCollection<Reminder> Reminders
        {
            get { return _Reminders; }
        }

        /// <summary>
        /// Gets the list of the reminders; its items are ReminderView rows.
        /// </summary>
        public ListBox RemindersListView
        {
            get { return _RemindersListView; }
        }

        private void RemindersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Every change, of any kind, rebuilds all rows, so the selection always jumps back to
            // the first row. An empty collection leaves the list empty with nothing selected.
            _RemindersListView.Items.Clear();
            foreach (Reminder reminder in _Reminders)
                _RemindersListView.Items.Add(new ReminderView(reminder));
            if (_RemindersListView.Items.Count > 0)
                _RemindersListView.SelectedIndex = 0;
        }
    }
}
