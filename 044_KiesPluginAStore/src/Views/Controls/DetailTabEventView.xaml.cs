/*
 * Code-behind for the event tab, which only loads its XAML markup.
 */
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views.Controls
{
    public partial class DetailTabEventView : UserControl
    {
        public DetailTabEventView()
        {
            this.InitializeComponent();
        }
    }
}
