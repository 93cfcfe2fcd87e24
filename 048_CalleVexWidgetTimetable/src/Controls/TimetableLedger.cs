/*
 * Declares a templated control that only carries three display values for a timetable ledger row:
 * a timeslot hour text, a class number string and a lunch flag. It has no behaviour of its own.
 * Its look comes entirely from the style keyed on this type.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.Widget.Timetable.Controls
{
    internal class TimetableLedger : Control
    {
        /// <summary>
        /// Defaults are empty hour text, class number "0" and IsLunch false. All three are
        /// dependency properties, so they can be bound and styled.
        /// </summary>
        public static readonly DependencyProperty TimeslotHourProperty =
        DependencyProperty.Register("TimeslotHour", typeof(string), typeof(TimetableLedger), new FrameworkPropertyMetadata(string.Empty));
        public static readonly DependencyProperty ClassNumberProperty =
        DependencyProperty.Register("ClassNumber", typeof(string), typeof(TimetableLedger), new FrameworkPropertyMetadata("0"));
        public static readonly DependencyProperty IsLunchProperty =
        DependencyProperty.Register("IsLunch", typeof(bool), typeof(TimetableLedger), new FrameworkPropertyMetadata(false));
        static TimetableLedger()
        {
            // WPF then looks for a theme style keyed on TimetableLedger instead of using the base
            // Control style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TimetableLedger), new FrameworkPropertyMetadata(typeof(TimetableLedger)));
        }
        public string TimeslotHour
        {
            get { return (string)GetValue(TimeslotHourProperty); }
            set { SetValue(TimeslotHourProperty, value); }
        }
        public string ClassNumber
        {
            get { return (string)GetValue(ClassNumberProperty); }
            set { SetValue(ClassNumberProperty, value); }
        }
        public bool IsLunch
        {
            get { return (bool)GetValue(IsLunchProperty); }
            set { SetValue(IsLunchProperty, value); }
        }
    }
}
