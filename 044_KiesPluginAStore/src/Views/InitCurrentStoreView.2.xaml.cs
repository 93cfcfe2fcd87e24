/*
 * Constructs the view and loads its XAML-defined content through InitializeComponent.
 */
namespace Kies.Plugin.AStore.Views
{
    public partial class InitCurrentStoreView
    {
        public InitCurrentStoreView()
        {
            InitializeComponent();
        }
    }
}
