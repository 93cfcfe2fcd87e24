using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views.Controls
{
    /// <summary>
    /// Shows the frame whose view model is its DataContext.
    /// </summary>
    public class FrameControl : ContentControl
    {
    }
}
