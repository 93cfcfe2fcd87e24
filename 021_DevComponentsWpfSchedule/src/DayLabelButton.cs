/*
 * A Button subclass whose default style is looked up under its own type. Every instance sends the
 * same static command from WeekCalendarView, and a binding keeps the command parameter equal to
 * DisplayDate. ToggleLunarTextBlock shows or hides an optional TextBlock in the applied template.
 */
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace DevComponents.WpfSchedule
{
    public class DayLabelButton : System.Windows.Controls.Button
    {
        static DayLabelButton()
        {
            // Overriding the default style key makes WPF look up a style keyed by DayLabelButton
            // instead of the plain Button style.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(DayLabelButton),
            new FrameworkPropertyMetadata(typeof(DayLabelButton)));
        }

        public DayLabelButton()
        {
            this.Command = WeekCalendarView.DayLabelCommand;
            // The parameter is bound to DisplayDate, so a date set later is passed along.
            this.SetBinding(CommandParameterProperty, new System.Windows.Data.Binding("DisplayDate") { Source = this });
                  
        }
        

        public static readonly DependencyProperty DisplayDateProperty = DependencyProperty.Register(
            "DisplayDate", typeof(DateTime), typeof(DayLabelButton),
            new FrameworkPropertyMetadata(DateTime.MinValue));
        public DateTime DisplayDate
        {
            get { return (DateTime)GetValue(DisplayDateProperty); }
            set { SetValue(DisplayDateProperty, value); }
        }

        public static readonly DependencyProperty ParentsViewTypeProperty = DependencyProperty.Register(
            "ParentsViewType", typeof(System.Windows.Visibility), typeof(DayLabelButton),
            new PropertyMetadata(System.Windows.Visibility.Collapsed));
        public System.Windows.Visibility ParentsViewType
        {
            get { return (System.Windows.Visibility)GetValue(ParentsViewTypeProperty); }
            set { SetValue(ParentsViewTypeProperty, value); }
        }

        public void ToggleLunarTextBlock(System.Windows.Visibility visible)
        {
            // GetTemplateChild returns null before the template is applied, or when the template
            // has no TextBlock named PART_Lunar, so the call then changes nothing.
            TextBlock lunar = this.GetTemplateChild("PART_Lunar") as TextBlock;
            if (lunar != null)
                lunar.Visibility = visible;
            
        }


    }
}
