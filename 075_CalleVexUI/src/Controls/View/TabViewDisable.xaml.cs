using System.Windows.Controls;

namespace CalleVex.UI.Controls.View
{
    /// <summary>
    /// TabViewDisable.xaml에 대한 상호 작용 논리입니다.
    /// </summary>
    public partial class TabViewDisable : UserControl
    {
        /// <summary>
        /// Display-only control; all content is defined in its XAML.
        /// </summary>
        public TabViewDisable()
        {
            this.InitializeComponent();
        }
    }
}
