/*
 * Code-behind for the description tab. Its constructor only loads the XAML content.
 */
namespace Kies.Plugin.AStore.Views.Controls
{
    using System.Windows.Controls;

    public partial class DetailTabDescriptionView : UserControl
    {
        public DetailTabDescriptionView()
        {
            this.InitializeComponent();
        }
    }
}
