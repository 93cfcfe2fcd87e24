/*
 * WPF user control whose code-behind only loads its markup-defined layout when it is constructed.
 */
using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views
{
    public partial class CheckUpdateView : UserControl
    {
        public CheckUpdateView()
        {
            InitializeComponent();
        }
    }
}
