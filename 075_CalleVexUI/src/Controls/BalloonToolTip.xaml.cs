using System.Windows;
using System.Windows.Controls;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// BalloonToolTip.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class BalloonToolTip : UserControl
    {
        /// <summary>
        /// Layout and the subject and description text blocks come from the XAML.
        /// </summary>
        public BalloonToolTip()
        {
            InitializeComponent();
        }
    }
}
