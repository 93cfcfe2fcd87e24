using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views
{
  /// <summary>
  /// SignUpSuccessView.xaml에 대한 상호 작용 논리
  /// </summary>
  public partial class SignUpSuccessView : UserControl
  {
    /// <summary>
    /// Shown after sign-up; offers the sign-in button.
    /// </summary>
    public SignUpSuccessView()
    {
      InitializeComponent();
    }
  }
}
