using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views.Controls
{
    /// <summary>
    /// The cover flow's items, folded in depth.
    /// </summary>
    public class FoldingFlow3D : ItemsControl
    {
    }
}
