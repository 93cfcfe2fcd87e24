using System.Windows;
using System.Windows.Controls;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// SeperateLine.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SeperateLine : UserControl
    {
        /// <summary>
        /// A one-pixel grey line that stretches across its container.
        /// </summary>
        public SeperateLine()
        {
            InitializeComponent();
        }
    }
}
