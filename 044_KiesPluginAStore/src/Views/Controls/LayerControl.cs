using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views.Controls
{
    /// <summary>
    /// Shows the layer popup whose view model is its DataContext.
    /// </summary>
    public class LayerControl : ContentControl
    {
    }
}
