/*
 * Code-behind for the promotion user control; its constructor only loads the XAML layout.
 */
using Kies.Plugin.AStore.Controllers.Databases;
using Kies.Plugin.AStore.Controllers.Items;
using Kies.Plugin.AStore.Controllers.Managers;
using Kies.Plugin.AStore.Controllers.Utils;
using System.Windows;
using System.Windows.Controls;
using Kies.Plugin.AStore.Models.ItemInfo;

namespace Kies.Plugin.AStore.Views
{
  /// <summary>
  /// PromotionView.xaml에 대한 상호 작용 논리
  /// </summary>
  public partial class PromotionView : UserControl
  {
    public PromotionView()
    {
      // Creates the elements from the XAML so the named parts exist.
      InitializeComponent();
    }
  }
}
