using System.Windows.Controls;

namespace Kies.Plugin.AllShareController.View
{
    /// <summary>
    /// ASCMainView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ASCMainView : UserControl
    {
        public ASCMainView()
        {
            // Builds the layout from markup; skipping it leaves the control empty.
            InitializeComponent();
        }
    }
}
