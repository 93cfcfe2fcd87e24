using System.Windows.Controls;

namespace DevComponents.WpfSchedule
{
    /// <summary>
    /// The Day / Week / Month tab strip of the CalendarView template (PART_CalendarTab); its selected
    /// index is the selected view.
    /// </summary>
    public class TabHeaderControl : TabControl
    {
    }
}
