using System.Windows;
using System.Windows.Controls;
namespace Kies.Plugin.AStore.Views
{
    /// <summary>
    /// MessageBoxLayerPopupView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MessageBoxLayerPopupView : UserControl
    {
        public MessageBoxLayerPopupView()
        {
            InitializeComponent();
        }
    }
}
