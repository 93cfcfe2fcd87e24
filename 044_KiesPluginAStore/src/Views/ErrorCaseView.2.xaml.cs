using Kies.Plugin.AStore.Controllers.Commons;
using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views
{
  /// <summary>
  /// ErrorCaseView.xaml에 대한 상호 작용 논리
  /// </summary>
  public partial class ErrorCaseView : UserControl
  {
    /// <summary>
    /// Generic error page; the layout is in XAML.
    /// </summary>
    public ErrorCaseView()
    {
      InitializeComponent();
    }
  }
}
