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

        /// <summary>
        /// The bounds from the largest to the smallest, as the music manager gives them.
        /// </summary>
        public DialogSize(Rect maxRect, Rect normalRect, Rect minRect)
        {
            MaxRect = maxRect;
            NormalRect = normalRect;
            MinRect = minRect;
        }
    }
}
