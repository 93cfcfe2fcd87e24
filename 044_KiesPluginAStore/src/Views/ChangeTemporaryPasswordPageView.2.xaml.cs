/*
 * Code-behind for the temporary-password change page; its constructor only builds the XAML-defined
 * visual tree and adds no logic.
 */
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views
{
    /// <summary>
    /// Interaction logic for ChangeTemporaryPasswordPageView.xaml
    /// </summary>
    public partial class ChangeTemporaryPasswordPageView : UserControl
    {
        public ChangeTemporaryPasswordPageView()
        {
            InitializeComponent();
        }
    }
}
