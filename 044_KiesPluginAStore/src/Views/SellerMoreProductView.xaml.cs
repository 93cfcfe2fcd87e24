/*
 * Code-behind for the seller's further-products view; the constructor only loads the XAML-defined
 * UI, with no logic of its own.
 */
using System.Windows.Controls;
using System.Windows;

namespace Kies.Plugin.AStore.Views
{
    /// <summary>
    /// Interaction logic for SellerMoreProductView.xaml
    /// </summary>
    public partial class SellerMoreProductView : UserControl
    {
        public SellerMoreProductView()
        {
            InitializeComponent();
        }
    }

}
