/*
 * Code-behind for the notice user control; its constructor only loads the XAML layout.
 */
using Kies.Plugin.AStore.Controllers.Managers;
using Kies.Plugin.AStore.Controllers.Utils;
using System.Windows;
using System.Windows.Controls;
using Kies.Plugin.AStore.Models.ItemInfo;
using Kies.Plugin.AStore.Controllers.Databases;
using Kies.Plugin.AStore.Controllers.Items;

namespace Kies.Plugin.AStore.Views
{
  /// <summary>
  /// NoticeView.xaml에 대한 상호 작용 논리
  /// </summary>
  public partial class NoticeView : UserControl
  {
    public NoticeView()
    {
      // Creates the elements from the XAML so the named parts exist.
      InitializeComponent();
    }
  }
}
