using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views.Controls
{
    /// <summary>
    /// The scroll viewer around the store's main content.
    /// </summary>
    public class HoldBackScrollViewer : ScrollViewer
    {
    }
}
