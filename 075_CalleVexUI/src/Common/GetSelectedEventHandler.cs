/*
 * Declares delegate types for callbacks that read selection info from an ItemsControl; one returns
 * a TreeViewItem, and the other returns nothing.
 */
using System.Windows.Controls;

namespace CalleVex.UI.Common
{
    public delegate TreeViewItem GetSelectedEventHandler<T>(ItemsControl container, GetSelectedInfo<T> info);
    public delegate void GetSelectedEventHandler2<T>(ItemsControl container, GetSelectedInfo<T> info);
}
