using System.Windows;
using System.Windows.Controls;

namespace DevComponents.WpfSchedule
{
    /// <summary>
    /// Represents a headerpart of month view
    /// </summary>
    public class MonthWeekPartSideBar : ContentControl
    {
        #region Dependency Properties
        /// <summary>
        /// Represents WeekString dependency property
        /// </summary>
        public static readonly DependencyProperty WeekStringProperty = DependencyProperty.Register("WeekString", typeof(string), typeof(MonthWeekPartSideBar));
        /// <summary>
        /// Represents WeekNumber dependency property
        /// </summary>
        public static readonly DependencyProperty WeekNumberProperty = DependencyProperty.Register("WeekNumber", typeof(string), typeof(MonthWeekPartSideBar));
        /// <summary>
        /// Represents WeekStringVisibility dependency property
        /// </summary>
        public static readonly DependencyProperty WeekStringVisibilityProperty = DependencyProperty.Register("WeekStringVisibility", typeof(Visibility), typeof(MonthWeekPartSideBar), new FrameworkPropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Represents WeekNumberVisibility dependency property
        /// </summary>
        public static readonly DependencyProperty WeekNumberVisibilityProperty = DependencyProperty.Register("WeekNumberVisibility", typeof(Visibility), typeof(MonthWeekPartSideBar), new FrameworkPropertyMetadata(Visibility.Visible));
        #endregion

        #region Constructor

        /// <summary>
        /// Points the default style key at this type, so the control's look comes from its theme
        /// style.
        /// </summary>
        static MonthWeekPartSideBar()
       {
           DefaultStyleKeyProperty.OverrideMetadata(typeof(MonthWeekPartSideBar), new FrameworkPropertyMetadata(typeof(MonthWeekPartSideBar)));
        } 
        #endregion

        #region Internal Implementation
        /// <summary>
        /// Gets or sets the WeekString property. This is a dependency property.
        /// </summary>
        public string WeekString
        {
            get { return (string)GetValue(WeekStringProperty); }
            set { SetValue(WeekStringProperty, value); }
        } 
        #endregion

        /// <summary>
        /// Gets or sets the WeekNumber property. This is a dependency property.
        /// </summary>
        public string WeekNumber
        {
            get { return (string)GetValue(WeekNumberProperty); }
            set { SetValue(WeekNumberProperty, value); }
        }
        /// <summary>
        /// Gets or sets the WeekStringVisibility property. This is a dependency property.
        /// </summary>
        public Visibility WeekStringVisibility
        {
            get { return (Visibility)GetValue(WeekStringVisibilityProperty); }
            set { SetValue(WeekStringVisibilityProperty, value); }
        }
        
        /// <summary>
        /// Gets or sets the WeekNumberVisibility property. This is a dependency property.
        /// </summary>
        public Visibility WeekNumberVisibility
        {
            get { return (Visibility)GetValue(WeekNumberVisibilityProperty); }
            set { SetValue(WeekNumberVisibilityProperty, value); }
        }

    }
}
