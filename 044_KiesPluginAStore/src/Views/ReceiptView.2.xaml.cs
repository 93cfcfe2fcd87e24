/*
 * Code-behind for the receipt user control; its constructor only loads its XAML layout.
 */
using Kies.Plugin.AStore.Controllers.Managers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models.ItemInfo;
using Kies.Plugin.AStore.Models.RequestData;
using Kies.UI.Forms;
using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views
{
  /// <summary>
  /// ReceiptView.xaml에 대한 상호 작용 논리
  /// </summary>
  public partial class ReceiptView : UserControl
  {
    public ReceiptView()
    {
      // Creates the elements from the XAML so the named parts exist.
      InitializeComponent();
    }
  }
}
