/*
 * Code-behind for a WPF user control whose constructor only loads its XAML layout; it defines no
 * handlers or state of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Kies.Plugin.AStore.Models.ItemInfo;
using Kies.Plugin.AStore.Controllers.Databases;
using Kies.Plugin.AStore.Controllers.Items;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Views.Items.Commons;
using Kies.UI.Dialogs;

namespace Kies.Plugin.AStore.Views
{
  /// <summary>
  /// AppsUpdateView.xaml에 대한 상호 작용 논리
  /// </summary>
  public partial class AppsUpdateView : UserControl
  {
    public AppsUpdateView()
    {
      // Builds the elements declared in the XAML, so named controls stay null until this call
      // returns.
      InitializeComponent();
    }
  }
}
