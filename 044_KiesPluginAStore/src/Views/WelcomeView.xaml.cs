using Kies.Plugin.AStore.Properties;
using Kies.UI.Dialogs;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Kies.Plugin.AStore.Views
{
  /// <summary>
  /// WelcomeView.xaml에 대한 상호 작용 논리
  /// </summary>
  public partial class WelcomeView : UserControl
  {
    /// <summary>
    /// Welcome page with card and prepaid setup sections defined in XAML.
    /// </summary>
    public WelcomeView()
    {
      InitializeComponent();
    }
  }
}
