/*
 * Eight thumb positions: four corners and four side midpoints, with no centre.
 */
namespace CalleVex.Widget.ImageEditor.CustomCanvas
{
    enum THUMBPOS
    {
        TopLeft,
        TopCenter,
        TopRight,
        CenterLeft,
        CenterRight,
        BottomLeft,
        BottomCenter,
        BottomRight

    }
}
