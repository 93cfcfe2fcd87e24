/*
 * ScrollViewer whose empty wheel override skips base scrolling, leaving the wheel event unhandled.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;

namespace CalleVex.Widget.ContentsManager
{
    class NoWheelScrollViewer : ScrollViewer
    {
        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
        }
    }
}
