/*
 * A resource dictionary whose constructor loads its paired XAML resources through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DevComponents.WpfSchedule.Themes
{
    public partial class LightCalendar : ResourceDictionary
    {
        public LightCalendar()
        {
            InitializeComponent();
        }
    }
}
