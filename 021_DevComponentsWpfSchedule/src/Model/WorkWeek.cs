using System.Collections.Generic;

namespace DevComponents.WpfSchedule.Model
{
    /// <summary>
    /// A named group of appointments with custom values. While the work week is in the WorkWeeks of a
    /// calendar model, its appointments are appointments of that model.
    /// </summary>
    public class WorkWeek
    {
        private readonly AppointmentCollection _Appointments = new AppointmentCollection();
        private readonly Dictionary<string, object> _Custom = new Dictionary<string, object>();

        /// <summary>
        /// Initializes a new instance of the WorkWeek class.
        /// </summary>
        public WorkWeek()
        {
        }

        /// <summary>
        /// Initializes a new instance of the WorkWeek class with its name.
        /// </summary>
        public WorkWeek(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Gets the name of the work week.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the appointments of the work week.
        /// </summary>
        public AppointmentCollection Appointments
        {
            get { return _Appointments; }
        }

        /// <summary>
        /// Gets the custom values of the work week, by key.
        /// </summary>
        public Dictionary<string, object> Custom
        {
            get { return _Custom; }
        }
    }

    /// <summary>
    /// The work weeks of a calendar model.
    /// </summary>
    public class WorkWeekCollection : System.Collections.ObjectModel.ObservableCollection<WorkWeek>
    {
    }
}
