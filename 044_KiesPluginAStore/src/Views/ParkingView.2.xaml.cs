using Kies.Plugin.AStore.Controllers.Commons;
using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views
{
  /// <summary>
  /// ParkingView.xaml에 대한 상호 작용 논리
  /// </summary>
  public partial class ParkingView : UserControl
  {
    /// <summary>
    /// Parking page view with an empty layout.
    /// </summary>
    public ParkingView()
    {
      InitializeComponent();
    }
  }
}
