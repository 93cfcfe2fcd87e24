using Kies.Plugin.AStore.Views.Commons;
using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views
{
  /// <summary>
  /// MessageBoxLayerPopupView.xaml에 대한 상호 작용 논리
  /// </summary>
  public partial class MessageBoxLayerPopupView : UserControl
  {
    /// <summary>
    /// Layer popup whose content is set by its host; only the XAML is loaded here.
    /// </summary>
    public MessageBoxLayerPopupView()
    {
      InitializeComponent();
    }
  }
}
