/*
 * Loads the markup-defined content of the GreenCalendar theme on construction.
 */
using System.Diagnostics.CodeAnalysis;

namespace DevComponents.WpfSchedule.Themes
{
    public partial class GreenCalendar
    {
        public GreenCalendar()
        {
            InitializeComponent();
        }
    }
}
