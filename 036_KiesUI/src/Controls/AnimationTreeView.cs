/*
 * Makes the tree create AnimationTreeViewItem containers for its items, so top-level rows animate;
 * an item that already is one serves as its own container.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.UI.Util.Behaviors;

namespace Kies.UI.Controls
{
    public class AnimationTreeView : TreeListView
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new AnimationTreeViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is AnimationTreeViewItem;
        }
    }
}
