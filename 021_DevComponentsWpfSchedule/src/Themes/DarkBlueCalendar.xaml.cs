/*
 * A resource dictionary whose constructor loads the resources declared in its paired XAML file
 * through InitializeComponent, so a new instance is filled on creation.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DevComponents.WpfSchedule.Themes
{
    /// <summary>
    /// Interaction logic for DarkBlueCalendar.xaml
    /// </summary>
    public partial class DarkBlueCalendar : ResourceDictionary
    {
        public DarkBlueCalendar()
        {
            InitializeComponent();
        }
    }
}
