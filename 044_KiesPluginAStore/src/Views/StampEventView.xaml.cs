using Kies.Plugin.AStore.Controllers.Commons;
using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views
{
    /// <summary>
    /// StampEventView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class StampEventView : UserControl
    {
        public StampEventView()
        {
            // Only loads the XAML. The stamp event view has no code-behind logic.
            InitializeComponent();
        }
    }
}
