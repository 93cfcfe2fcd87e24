using Kies.Plugin.AStore.Controllers.Commons;
using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views
{
  /// <summary>
  /// PreparingForServiceView.xaml에 대한 상호 작용 논리
  /// </summary>
  public partial class PreparingForServiceView : UserControl
  {
    /// <summary>
    /// Page shown while the service is being prepared.
    /// </summary>
    public PreparingForServiceView()
    {
      InitializeComponent();
    }
  }
}
