/*
 * Declares a delegate type for callbacks that apply selection info of type T to an ItemsControl.
 */
using System.Windows.Controls;

namespace CalleVex.UI.Common
{
    public delegate void SetSelectedEventHandler<T>(ItemsControl container, SetSelectedInfo<T> info);
}
