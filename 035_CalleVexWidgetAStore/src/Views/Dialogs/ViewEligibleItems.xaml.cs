/*
 * Code-behind whose constructor only builds its XAML layout. The class adds nothing else.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.Widget.AStore.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for ViewEligibleItems.xaml
    /// </summary>
    public partial class ViewEligibleItems : UserControl
    {
        public ViewEligibleItems()
        {
            InitializeComponent();
        }
    }
}
