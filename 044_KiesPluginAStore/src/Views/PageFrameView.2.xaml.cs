using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views
{
    /// <summary>
    /// Interaction logic for PageFrameView.xaml
    /// </summary>
    public partial class PageFrameView : UserControl
    {
        public PageFrameView()
        {
            InitializeComponent();
        }
    }
}
