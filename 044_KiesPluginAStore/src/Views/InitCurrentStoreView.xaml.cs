/*
 * Code-behind for a XAML-defined view that only loads its markup.
 */
namespace Kies.Plugin.AStore.Views
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class InitCurrentStoreView : UserControl
    {
        public InitCurrentStoreView()
        {
            this.InitializeComponent();
        }
    }
}
