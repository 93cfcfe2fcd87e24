using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;

namespace DevComponents.WpfSchedule
{
    /// <summary>
    /// Represents header control for MonthView display
    /// </summary>
    public class MonthWeekPartHeader : Control
    {
        #region Public Static Fields

        /// <summary>
        /// Identifies the Day1Content dependency property.
        /// </summary>
        public static readonly DependencyProperty Day1ContentProperty =
            DependencyProperty.Register("Day1Content", typeof(Object), typeof(MonthWeekPartHeader), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Identifies the Day1ContentLunar dependency property.
        /// </summary>
        public static readonly DependencyProperty Day1ContentLunarProperty =
            DependencyProperty.Register("Day1ContentLunar", typeof(Object), typeof(MonthWeekPartHeader), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Identifies the Day1ContentVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty Day1ContentVisibilityProperty =
            DependencyProperty.Register("Day1ContentVisibility", typeof(Visibility), typeof(MonthWeekPartHeader), new FrameworkPropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Identifies the Day1ContentDate dependency property.
        /// </summary>
        public static readonly DependencyProperty Day1ContentDateProperty =
            DependencyProperty.Register("Day1ContentDate", typeof(Object), typeof(MonthWeekPartHeader), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Identifies the Day2Content dependency property.
        /// </summary>
        public static readonly DependencyProperty Day2ContentProperty =
            DependencyProperty.Register("Day2Content", typeof(Object), typeof(MonthWeekPartHeader), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Identifies the Day2ContentLunar dependency property.
        /// </summary>
        public static readonly DependencyProperty Day2ContentLunarProperty =
            DependencyProperty.Register("Day2ContentLunar", typeof(Object), typeof(MonthWeekPartHeader), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Identifies the Day2ContentVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty Day2ContentVisibilityProperty =
            DependencyProperty.Register("Day2ContentVisibility", typeof(Visibility), typeof(MonthWeekPartHeader), new FrameworkPropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Identifies the Day2ContentDate dependency property.
        /// </summary>
        public static readonly DependencyProperty Day2ContentDateProperty =
            DependencyProperty.Register("Day2ContentDate", typeof(Object), typeof(MonthWeekPartHeader), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Identifies the Day3Content dependency property.
        /// </summary>
        public static readonly DependencyProperty Day3ContentProperty =
            DependencyProperty.Register("Day3Content", typeof(Object), typeof(MonthWeekPartHeader), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Identifies the Day3ContentLunar dependency property.
        /// </summary>
        public static readonly DependencyProperty Day3ContentLunarProperty =
            DependencyProperty.Register("Day3ContentLunar", typeof(Object), typeof(MonthWeekPartHeader), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Identifies the Day3ContentVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty Day3ContentVisibilityProperty =
            DependencyProperty.Register("Day3ContentVisibility", typeof(Visibility), typeof(MonthWeekPartHeader), new FrameworkPropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Identifies the Day3ContentDate dependency property.
        /// </summary>
        public static readonly DependencyProperty Day3ContentDateProperty =
            DependencyProperty.Register("Day3ContentDate", typeof(Object), typeof(MonthWeekPartHeader), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Identifies the Day4Content dependency property.
        /// </summary>
        public static readonly DependencyProperty Day4ContentProperty =
            DependencyProperty.Register("Day4Content", typeof(Object), typeof(MonthWeekPartHeader), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Identifies the Day4ContentLunar dependency property.
        /// </summary>
        public static readonly DependencyProperty Day4ContentLunarProperty =
            DependencyProperty.Register("Day4ContentLunar", typeof(Object), typeof(MonthWeekPartHeader), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Identifies the Day4ContentVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty Day4ContentVisibilityProperty =
            DependencyProperty.Register("Day4ContentVisibility", typeof(Visibility), typeof(MonthWeekPartHeader), new FrameworkPropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Identifies the Day4ContentDate dependency property.
        /// </summary>
        public static readonly DependencyProperty Day4ContentDateProperty =
            DependencyProperty.Register("Day4ContentDate", typeof(Object), typeof(MonthWeekPartHeader), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Identifies the Day5Content dependency property.
        /// </summary>
        public static readonly DependencyProperty Day5ContentProperty =
            DependencyProperty.Register("Day5Content", typeof(Object), typeof(MonthWeekPartHeader), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Identifies the Day5ContentLunar dependency property.
        /// </summary>
        public static readonly DependencyProperty Day5ContentLunarProperty =
            DependencyProperty.Register("Day5ContentLunar", typeof(Object), typeof(MonthWeekPartHeader), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Identifies the Day5ContentVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty Day5ContentVisibilityProperty =
            DependencyProperty.Register("Day5ContentVisibility", typeof(Visibility), typeof(MonthWeekPartHeader), new FrameworkPropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Identifies the Day5ContentDate dependency property.
        /// </summary>
        public static readonly DependencyProperty Day5ContentDateProperty =
            DependencyProperty.Register("Day5ContentDate", typeof(Object), typeof(MonthWeekPartHeader), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Identifies the Day6Content dependency property.
        /// </summary>
        public static readonly DependencyProperty Day6ContentProperty =
            DependencyProperty.Register("Day6Content", typeof(Object), typeof(MonthWeekPartHeader), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Identifies the Day6ContentLunar dependency property.
        /// </summary>
        public static readonly DependencyProperty Day6ContentLunarProperty =
            DependencyProperty.Register("Day6ContentLunar", typeof(Object), typeof(MonthWeekPartHeader), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Identifies the Day6ContentVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty Day6ContentVisibilityProperty =
            DependencyProperty.Register("Day6ContentVisibility", typeof(Visibility), typeof(MonthWeekPartHeader), new FrameworkPropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Identifies the Day6ContentDate dependency property.
        /// </summary>
        public static readonly DependencyProperty Day6ContentDateProperty =
            DependencyProperty.Register("Day6ContentDate", typeof(Object), typeof(MonthWeekPartHeader), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Identifies the Day7Content dependency property.
        /// </summary>
        public static readonly DependencyProperty Day7ContentProperty =
            DependencyProperty.Register("Day7Content", typeof(Object), typeof(MonthWeekPartHeader), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Identifies the Day7ContentLunar dependency property.
        /// </summary>
        public static readonly DependencyProperty Day7ContentLunarProperty =
            DependencyProperty.Register("Day7ContentLunar", typeof(Object), typeof(MonthWeekPartHeader), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Identifies the Day7ContentVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty Day7ContentVisibilityProperty =
            DependencyProperty.Register("Day7ContentVisibility", typeof(Visibility), typeof(MonthWeekPartHeader), new FrameworkPropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Identifies the Day7ContentDate dependency property.
        /// </summary>
        public static readonly DependencyProperty Day7ContentDateProperty =
            DependencyProperty.Register("Day7ContentDate", typeof(Object), typeof(MonthWeekPartHeader), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Identifies the LunarVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty LunarVisibilityProperty =
            DependencyProperty.Register("LunarVisibility", typeof(Visibility), typeof(MonthWeekPartHeader), new FrameworkPropertyMetadata(Visibility.Visible));

        #endregion        

        #region Public Properties

        /// <summary>
        /// Gets or sets the content of the cell header.
        /// </summary>
        public object Day1Content
        {
            // Days 1 to 7 each have four values: the label, the lunar text, visibility and the
            // cell date. The seven sets match the seven columns of a month view week and are meant
            // to be bound from the control template.
            get { return GetValue(Day1ContentProperty); }
            set { SetValue(Day1ContentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Lunar calendar content of the cell header.
        /// </summary>
        public object Day1ContentLunar
        {
            // Holds the lunar calendar text for the first day; whether it shows depends on
            // LunarVisibility.
            get { return GetValue(Day1ContentLunarProperty); }
            set { SetValue(Day1ContentLunarProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content visibility.
        /// </summary>
        public object Day1ContentVisibility
        {
            // Typed as object, although the property is registered with the type Visibility; only
            // a Visibility value or null can be stored.
            get { return GetValue(Day1ContentVisibilityProperty); }
            set { SetValue(Day1ContentVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets the DateTime object for the content of the cell.
        /// </summary>
        public object Day1ContentDate
        {
            // Typed as object so a template can bind it; the value is meant to be the DateTime of
            // the first cell.
            get { return GetValue(Day1ContentDateProperty); }
            set { SetValue(Day1ContentDateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content of the cell header.
        /// </summary>
        public object Day2Content
        {
            // The second day column; same four values as day 1.
            get { return GetValue(Day2ContentProperty); }
            set { SetValue(Day2ContentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Lunar calendar content of the cell header.
        /// </summary>
        public object Day2ContentLunar
        {
            get { return GetValue(Day2ContentLunarProperty); }
            set { SetValue(Day2ContentLunarProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content visibility.
        /// </summary>
        public object Day2ContentVisibility
        {
            get { return GetValue(Day2ContentVisibilityProperty); }
            set { SetValue(Day2ContentVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets the DateTime object for the content of the cell.
        /// </summary>
        public object Day2ContentDate
        {
            get { return GetValue(Day2ContentDateProperty); }
            set { SetValue(Day2ContentDateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content of the cell header.
        /// </summary>
        public object Day3Content
        {
            // The third day column; same four values as day 1.
            get { return GetValue(Day3ContentProperty); }
            set { SetValue(Day3ContentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Lunar calendar content of the cell header.
        /// </summary>
        public object Day3ContentLunar
        {
            get { return GetValue(Day3ContentLunarProperty); }
            set { SetValue(Day3ContentLunarProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content visibility.
        /// </summary>
        public object Day3ContentVisibility
        {
            get { return GetValue(Day3ContentVisibilityProperty); }
            set { SetValue(Day3ContentVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets the DateTime object for the content of the cell.
        /// </summary>
        public object Day3ContentDate
        {
            get { return GetValue(Day3ContentDateProperty); }
            set { SetValue(Day3ContentDateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content of the cell header.
        /// </summary>
        public object Day4Content
        {
            // The fourth day column; same four values as day 1.
            get { return GetValue(Day4ContentProperty); }
            set { SetValue(Day4ContentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Lunar calendar content of the cell header.
        /// </summary>
        public object Day4ContentLunar
        {
            get { return GetValue(Day4ContentLunarProperty); }
            set { SetValue(Day4ContentLunarProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content visibility.
        /// </summary>
        public object Day4ContentVisibility
        {
            get { return GetValue(Day4ContentVisibilityProperty); }
            set { SetValue(Day4ContentVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets the DateTime object for the content of the cell.
        /// </summary>
        public object Day4ContentDate
        {
            get { return GetValue(Day4ContentDateProperty); }
            set { SetValue(Day4ContentDateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content of the cell header.
        /// </summary>
        public object Day5Content
        {
            // The fifth day column; same four values as day 1.
            get { return GetValue(Day5ContentProperty); }
            set { SetValue(Day5ContentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Lunar calendar content of the cell header.
        /// </summary>
        public object Day5ContentLunar
        {
            get { return GetValue(Day5ContentLunarProperty); }
            set { SetValue(Day5ContentLunarProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content visibility.
        /// </summary>
        public object Day5ContentVisibility
        {
            get { return GetValue(Day5ContentVisibilityProperty); }
            set { SetValue(Day5ContentVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets the DateTime object for the content of the cell.
        /// </summary>
        public object Day5ContentDate
        {
            get { return GetValue(Day5ContentDateProperty); }
            set { SetValue(Day5ContentDateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content of the cell header.
        /// </summary>
        public object Day6Content
        {
            // The sixth day column; same four values as day 1.
            get { return GetValue(Day6ContentProperty); }
            set { SetValue(Day6ContentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Lunar calendar content of the cell header.
        /// </summary>
        public object Day6ContentLunar
        {
            get { return GetValue(Day6ContentLunarProperty); }
            set { SetValue(Day6ContentLunarProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content visibility.
        /// </summary>
        public object Day6ContentVisibility
        {
            get { return GetValue(Day6ContentVisibilityProperty); }
            set { SetValue(Day6ContentVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets the DateTime object for the content of the cell.
        /// </summary>
        public object Day6ContentDate
        {
            get { return GetValue(Day6ContentDateProperty); }
            set { SetValue(Day6ContentDateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content of the cell header.
        /// </summary>
        public object Day7Content
        {
            // The seventh and last day column; there is no eighth set, so a header always covers a
            // week of exactly seven days.
            get { return GetValue(Day7ContentProperty); }
            set { SetValue(Day7ContentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Lunar calendar content of the cell header.
        /// </summary>
        public object Day7ContentLunar
        {
            get { return GetValue(Day7ContentLunarProperty); }
            set { SetValue(Day7ContentLunarProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content visibility.
        /// </summary>
        public object Day7ContentVisibility
        {
            get { return GetValue(Day7ContentVisibilityProperty); }
            set { SetValue(Day7ContentVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets the DateTime object for the content of the cell.
        /// </summary>
        public object Day7ContentDate
        {
            get { return GetValue(Day7ContentDateProperty); }
            set { SetValue(Day7ContentDateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content visibility.
        /// </summary>
        public Visibility LunarVisibility
        {
            // One switch for the lunar text of all seven days, unlike the per-day visibility
            // values above.
            get { return (Visibility)GetValue(LunarVisibilityProperty); }
            set { SetValue(LunarVisibilityProperty, value); }
        }

        #endregion

        /// <summary>
        /// Points the default style key at this type so the theme supplies the template; without it
        /// the control would have no template and show nothing.
        /// </summary>
        static MonthWeekPartHeader()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(MonthWeekPartHeader), new FrameworkPropertyMetadata(typeof(MonthWeekPartHeader)));
        }
        /// <summary>
        /// Called when left mouse button is pressed.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Only passes the click on to Control; no handling of its own is added here.
            base.OnMouseLeftButtonDown(e);
        }
    }
}
