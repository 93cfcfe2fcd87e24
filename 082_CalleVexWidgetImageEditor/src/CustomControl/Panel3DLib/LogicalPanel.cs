/*
 * Base for panels whose children also join the logical tree. It turns ConceptualPanel's child add
 * and remove notifications into logical-parent bookkeeping plus one overridable change hook.
 */
using System.Windows;

namespace CalleVex.Widget.ImageEditor.CustomControl.Panel3DLib
{
    /// <summary>
    /// A base class for panels
    /// which need Logical Tree support for their children
    /// </summary>
    public abstract class LogicalPanel : ConceptualPanel
    {
        protected sealed override void OnChildAdded(UIElement child)
        {
            // Only adopt a child that has no logical parent yet, since an element can have just
            // one.
            if (LogicalTreeHelper.GetParent(child) == null)
                this.AddLogicalChild(child);

            this.OnLogicalChildrenChanged(child, null);
        }

        protected sealed override void OnChildRemoved(UIElement child)
        {
            // Detach only when this panel is the logical parent, so a parent set elsewhere is left
            // alone.
            if (LogicalTreeHelper.GetParent(child) == this)
                this.RemoveLogicalChild(child);

            this.OnLogicalChildrenChanged(null, child);
        }

        protected virtual void OnLogicalChildrenChanged(UIElement childAdded, UIElement childRemoved) { }
    }
}
