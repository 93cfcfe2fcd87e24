using System.Windows;

namespace DevComponents.WpfSchedule.Themes
{
    /// <summary>
    /// Colour scheme resource dictionary; its colours are not part of the program (the XAML is empty).
    /// </summary>
    public partial class DarkGreenCalendar : ResourceDictionary
    {
        public DarkGreenCalendar()
        {
            InitializeComponent();
        }
    }
}
