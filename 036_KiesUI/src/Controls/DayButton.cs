/*
 * A Button used for one day cell, carrying dependency properties for its display state, a status
 * that starts as Normal and a lunar day label that starts empty, plus a day of week. The static
 * constructor points the default style key at DayButton so a theme style for this type applies
 * instead of Button's.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Kies.UI.Controls
{
    public class DayButton : Button
    {
        public static readonly DependencyProperty DisplayStatusProperty =
        DependencyProperty.Register("DisplayStatus", typeof(DisplayStatus), typeof(DayButton), new PropertyMetadata());

        public DisplayStatus DisplayStatus
        {
            get { return (DisplayStatus)GetValue(DisplayStatusProperty); }
            set { SetValue(DisplayStatusProperty, value); }
        }


        public static readonly DependencyProperty StatusProperty =
        DependencyProperty.Register("Status", typeof(DayButtonStatus), typeof(DayButton), new PropertyMetadata(DayButtonStatus.Normal));
        public DayButtonStatus Status
        {
            get { return (DayButtonStatus)GetValue(StatusProperty); }
            set { SetValue(StatusProperty, value); }
        }

        public static readonly DependencyProperty LuniDayProperty =
        DependencyProperty.Register("LuniDay", typeof(string), typeof(DayButton), new PropertyMetadata(""));
        public string LuniDay
        {
            get { return (string)GetValue(LuniDayProperty); }
            set { SetValue(LuniDayProperty, value); }
        }



        /// <summary>
        /// Plain CLR property, not a dependency property, so it raises no change notification and
        /// cannot be a binding target; the constructor sets it to Sunday.
        /// </summary>
        private DayOfWeek _DayOfWeek;

        public DayOfWeek DayOfWeek
        {
            get { return _DayOfWeek; }
            set { _DayOfWeek = value; }
        }


        static DayButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DayButton), new FrameworkPropertyMetadata(typeof(DayButton)));
        }
        public DayButton()
        {
            this.HorizontalContentAlignment = HorizontalAlignment.Center;
            this.VerticalAlignment = VerticalAlignment.Center;
            DayOfWeek = DayOfWeek.Sunday;
        }
    }
}
