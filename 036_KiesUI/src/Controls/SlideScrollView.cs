using System.Windows.Controls;

namespace Kies.UI.Controls
{
    /// <summary>
    /// Scroll viewer of the photo view; the view slides the picture itself through the offsets.
    /// </summary>
    public class SlideScrollView : ScrollViewer
    {
    }
}
