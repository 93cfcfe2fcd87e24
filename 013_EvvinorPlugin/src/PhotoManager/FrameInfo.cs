/*
 * Describes one placed frame: its index, top-left point, size, tilt in Angel and polaroid flag, as
 * set by FrameGenerator.
 */
using System.Windows;

namespace Kies.Plugin.PhotoManager
{
    public class FrameInfo
    {
        public int Index { get; set; }
        public Point LeftTop { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public int Angel { get; set; }
        public bool IsPolaroid { get; set; }
    }
}
