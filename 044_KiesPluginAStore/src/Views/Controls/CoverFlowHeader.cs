using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views.Controls
{
    /// <summary>
    /// The title row under the cover flow.
    /// </summary>
    public class CoverFlowHeader : UserControl
    {
    }
}
