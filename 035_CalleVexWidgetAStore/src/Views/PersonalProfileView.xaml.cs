/*
 * Code-behind for a user control whose constructor only loads the content defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

using CalleVex.Widget.AStore;

namespace CalleVex.Widget.AStore.Views
{
    public partial class PersonalProfileView : UserControl
    {
        public PersonalProfileView()
        {
            InitializeComponent();
        }
    }
}
