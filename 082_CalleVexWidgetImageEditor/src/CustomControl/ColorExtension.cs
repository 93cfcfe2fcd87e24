/*
 * Adds an extension that turns a System.Drawing color into a WPF media color by copying its alpha,
 * red, green and blue bytes unchanged.
 */
using System.Drawing;
using System.Windows.Media;

namespace CalleVex.Widget.ImageEditor.CustomControl
{
    public static class ColorExtension
    {
        public static System.Windows.Media.Color Convert(this System.Drawing.Color color)
        {
            System.Drawing.Color drawingColor = color;
            System.Windows.Media.Color converted = System.Windows.Media.Color.FromArgb(drawingColor.A, drawingColor.R, drawingColor.G, drawingColor.B);

            return converted;
        }
    }
}
