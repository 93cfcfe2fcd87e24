/*
 * Declares an internal delegate type that maps an input element to a Point.
 */
using System.Windows;

namespace CalleVex.Widget.ContentsManager
{
    internal delegate Point GetPositionDelegate(IInputElement element);
}
