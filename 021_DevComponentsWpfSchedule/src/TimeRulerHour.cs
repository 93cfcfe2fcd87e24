/*
 * A templated control for one time-ruler entry. It exposes hour and minute text, a first-hour flag
 * and a corner radius as dependency properties, so a theme template can bind to them.
 */
using System.Windows;
using System.Windows.Controls;

namespace DevComponents.WpfSchedule
{

    public class TimeRulerHour : Control
    {
        public static readonly DependencyProperty HourProperty;
        public static readonly DependencyProperty MinuteProperty;
        public static readonly DependencyProperty IsFirstHourProperty;
        public static readonly DependencyProperty CornerRadiusProperty;

        public string Hour
        {
            get { return (string)GetValue(HourProperty); }
            set { SetValue(HourProperty, value); }
        }



        public string Minute
        {
            get { return (string)GetValue(MinuteProperty); }
            set { SetValue(MinuteProperty, value); }

        }

        public bool IsFirstHour
        {
            get { return (bool)GetValue(IsFirstHourProperty); }
            set { SetValue(IsFirstHourProperty, value); }

        }

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        /// <summary>
        /// Plain CLR property rather than a dependency property: setting it raises no change
        /// notification, and it cannot be the target of a binding.
        /// </summary>
        public int? RealHour { get; set; }

        static TimeRulerHour()
        {
            // Defaults are Hour "0", Minute "00", IsFirstHour false and a CornerRadius of all
            // zeros.
            HourProperty = DependencyProperty.Register("Hour", typeof(string), typeof(TimeRulerHour), new FrameworkPropertyMetadata("0"));
            MinuteProperty = DependencyProperty.Register("Minute", typeof(string), typeof(TimeRulerHour), new FrameworkPropertyMetadata("00"));
            IsFirstHourProperty = DependencyProperty.Register("IsFirstHour", typeof(bool), typeof(TimeRulerHour), new FrameworkPropertyMetadata(false));
            CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(TimeRulerHour), new FrameworkPropertyMetadata(new CornerRadius()));
            // Makes WPF look up the default style keyed by the TimeRulerHour type, so the control
            // gets its template only if such a style is present in the theme resources.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(TimeRulerHour), new FrameworkPropertyMetadata(typeof(TimeRulerHour)));
        }
    }
}
