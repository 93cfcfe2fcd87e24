/*
 * WPF user control whose constructor only loads its XAML-defined layout.
 */
using System.Windows.Controls;
using System.Windows;

namespace Kies.Plugin.MusicManager.Views
{
    public partial class RichInfoView : UserControl
    {
        public RichInfoView()
        {
            // Builds the element tree declared in the markup.
            InitializeComponent();
        }

    }
}
