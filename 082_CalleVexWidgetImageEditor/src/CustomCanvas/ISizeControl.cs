/*
 * Lets callers fix the size or the size ratio and toggle side and edge thumbs.
 */
namespace CalleVex.Widget.ImageEditor.CustomCanvas
{
    public interface ISizeControl
    {
        bool IsFixedSize { set; }
        bool IsFixedSizeRatio { set; }
        void ToggleSideThumbs(bool flag);
        void ToggleEdgeThumbs(bool flag);
    }
}
