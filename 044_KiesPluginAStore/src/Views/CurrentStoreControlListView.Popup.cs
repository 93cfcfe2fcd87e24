/*
 * Gives the list view a popup-host interface: ClosePopup raises Closed, SetTitle raises
 * TitleChange, Close is an empty overridable hook, and DialogResult is a settable flag.
 */
using Kies.Plugin.AStore.Controllers.Utils;
using System.Windows;
using System.Windows.Controls;
using Kies.Plugin.AStore.Controllers.Commons;
using System.Xml.Serialization;
using Kies.Plugin.StoreLib.Models;
using Kies.Plugin.AStore.Properties;
using Kies.UI.Dialogs;

namespace Kies.Plugin.AStore.Views
{
  /// <summary>
  /// CurrentStoreControlListView.xaml에 대한 상호 작용 논리
  /// </summary>
  public partial class CurrentStoreControlListView
  {
    public event Close Closed;

    public virtual void Close()
    {
    }

    private void ClosePopup()
    {
      // Copying the delegate to a local first means a subscriber removed between the null check
      // and the call cannot cause a null invocation.
      var handler = this.Closed;
      if (handler != null)
      {
        handler();
      }
    }

    public event SetTitle TitleChange;

    public void SetTitle(string title)
    {
      // With no subscribers, the title is simply dropped.
      if (TitleChange != null)
      {
        TitleChange(title);
      }
    }

    public bool DialogResult { get; set; }
  }
}
