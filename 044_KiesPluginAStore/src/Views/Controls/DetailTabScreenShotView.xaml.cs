/*
 * Code-behind for the screenshot tab. Its constructor just loads the XAML layout.
 */
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views.Controls
{
    public partial class DetailTabScreenShotView : UserControl
    {
        public DetailTabScreenShotView()
        {
            this.InitializeComponent();
        }
    }
}
