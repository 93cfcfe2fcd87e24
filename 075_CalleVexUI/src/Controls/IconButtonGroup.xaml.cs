using System.Windows;
using System.Windows.Controls;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// IconButtonGroup.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class IconButtonGroup : UserControl
    {
        /// <summary>
        /// Only loads the markup, which holds an empty Grid.
        /// </summary>
        public IconButtonGroup()
        {
            this.InitializeComponent();
        }
    }
}
