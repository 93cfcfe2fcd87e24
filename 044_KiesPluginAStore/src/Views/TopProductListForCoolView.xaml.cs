using System.Windows.Controls;
using Kies.Plugin.AStore.ViewModels;

namespace Kies.Plugin.AStore.Views
{
    /// <summary>
    /// Cool top 리스트 유저 컨트롤 (별도의 탑차트 디자인 필요를 위에 별도 차트로 구성해야 함)
    /// </summary>
    public partial class TopProductListForCoolView : UserControl
    {
        /// <summary>
        /// Layout lives entirely in XAML, and no handlers are attached here.
        /// </summary>
        public TopProductListForCoolView()
        {
            InitializeComponent();
        }
    }
}
