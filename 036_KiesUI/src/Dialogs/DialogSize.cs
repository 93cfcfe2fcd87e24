using System.Windows;

namespace Kies.UI.Dialogs
{
    /// <summary>
    /// Bounds for a dialog in its minimized, normal and maximized states.
    /// </summary>
    public struct DialogSize
    {
        public Rect MinRect;
        public Rect NormalRect;
        public Rect MaxRect;
    }
}
