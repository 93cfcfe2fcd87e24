using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views.Controls
{
    /// <summary>
    /// A text block of the detail page (description, update log) that can be expanded.
    /// </summary>
    public class CtlTextExpander : UserControl
    {
    }
}
