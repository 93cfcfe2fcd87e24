/*
 * Declares the pixel-snapping choice and modification-mode enums, plus a delegate that returns an
 * input element's position as a Point.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.UI.Common
{
    public enum PixelSnapType
    {
        None,
        Closest,
        TopLeft
    }

    public enum MODIFICATION_MODE
    {
        PIXEL_MODIFICATION,
        PIXEL_MODIFICATION_RENDEROPTION,
        PIXEL_MODIFICATION_NONE
    }

    internal delegate Point GetPositionDelegate(IInputElement element);
}
