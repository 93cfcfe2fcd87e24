/*
 * Button for a calendar day. It has three dependency properties, DisplayStatus, Status and
 * LuniDay, that a template or style can bind to.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.UI.Controls
{
  public class DayButton : Button
  {
    public static readonly DependencyProperty DisplayStatusProperty;
    public static readonly DependencyProperty StatusProperty;
    public static readonly DependencyProperty LuniDayProperty;

    static DayButton()
    {
       // DisplayStatus is given no explicit default, Status starts as Normal and LuniDay as an
       // empty string.
       DisplayStatusProperty = DependencyProperty.Register("DisplayStatus", typeof(DisplayStatus), typeof(DayButton), new PropertyMetadata());
       StatusProperty = DependencyProperty.Register("Status", typeof(DayButtonStatus), typeof(DayButton), new PropertyMetadata(DayButtonStatus.Normal));
        LuniDayProperty = DependencyProperty.Register("LuniDay", typeof(string), typeof(DayButton), new PropertyMetadata(""));

        // The default style key is the DayButton type, so WPF looks for a style keyed by this type
        // in place of the Button style.
        DefaultStyleKeyProperty.OverrideMetadata(typeof(DayButton), new FrameworkPropertyMetadata(typeof(DayButton)));
    }

    public DayButton()
    {
      // These are set as local values, which take precedence over setters in the default style.
      HorizontalContentAlignment = HorizontalAlignment.Center;
      VerticalAlignment = VerticalAlignment.Center;
    }
    public DisplayStatus DisplayStatus
    {
      get { return (DisplayStatus)GetValue(DisplayStatusProperty); }
      set { SetValue(DisplayStatusProperty, value); }
    }

    public DayButtonStatus Status
    {
      get { return (DayButtonStatus)GetValue(StatusProperty); }
      set { SetValue(StatusProperty, value); }
    }

    public string LuniDay
    {
      get { return (string)GetValue(LuniDayProperty); }
      set { SetValue(LuniDayProperty, value); }
    }
  }

}
