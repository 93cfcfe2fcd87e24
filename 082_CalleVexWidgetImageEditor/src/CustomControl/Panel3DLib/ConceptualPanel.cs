/*
 * Forwards each visual child added or removed to the subclass's OnChildAdded or OnChildRemoved,
 * after the base Panel has updated its own bookkeeping; a child that is not a UIElement is never
 * forwarded.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.Widget.ImageEditor.CustomControl.Panel3DLib
{
    /// <summary>
    /// A panel that tells its subclass of each child added or removed.
    /// </summary>
    public abstract class ConceptualPanel : Panel
    {
        protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved)
        {
            base.OnVisualChildrenChanged(visualAdded, visualRemoved);
            // When one call both adds and removes a child, the add is reported first.
            if (visualAdded is UIElement)
                OnChildAdded((UIElement)visualAdded);
            if (visualRemoved is UIElement)
                OnChildRemoved((UIElement)visualRemoved);
        }

        protected abstract void OnChildAdded(UIElement child);

        protected abstract void OnChildRemoved(UIElement child);
    }
}
