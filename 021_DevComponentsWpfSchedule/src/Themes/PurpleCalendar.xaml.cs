/*
 * Loads the markup-defined content of the PurpleCalendar theme on construction.
 */
using System.Diagnostics.CodeAnalysis;


namespace DevComponents.WpfSchedule.Themes
{
    public partial class PurpleCalendar
    {
        public PurpleCalendar()
        {
            InitializeComponent();
        }
    }
}
