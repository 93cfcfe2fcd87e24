using System.Windows.Controls;

namespace CalleVex.Widget.AStore.Controllers.Commons
{
    /// <summary>
    /// The wait mark that the store's dialogs show while a request to the store runs; they show
    /// and hide it through Visibility.
    /// </summary>
    public class LoadingElement : Control
    {
    }
}
