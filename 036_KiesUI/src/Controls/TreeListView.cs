using System.Windows;
using System.Windows.Controls;

namespace Kies.UI.Controls
{
    /// <summary>
    /// Tree whose items are TreeListViewItem containers, so each item knows its Level.
    /// </summary>
    public class TreeListView : TreeView
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TreeListViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is TreeListViewItem;
        }
    }
}
