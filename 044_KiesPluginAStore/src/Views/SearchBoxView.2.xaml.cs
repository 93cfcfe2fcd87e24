/*
 * Code-behind for the search box user control; its constructor only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.Plugin.AStore.Properties;
using Kies.Plugin.AStore.Controllers.Managers;
using Kies.Plugin.AStore.Controllers.SearchManagaers;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Databases;

namespace Kies.Plugin.AStore.Views
{
  /// <summary>
  /// SearchBoxView.xaml에 대한 상호 작용 논리
  /// </summary>
  public partial class SearchBoxView : UserControl
  {
    public SearchBoxView()
    {
      // Creates the elements from the XAML so that the named parts exist.
      InitializeComponent();
    }
  }
}
