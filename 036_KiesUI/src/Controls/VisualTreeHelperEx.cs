/*
 * Extension-style helpers that walk the WPF visual tree through VisualTreeHelper. They find the
 * nearest ancestor of a type, or the first descendant of a type or with a name. Each returns null
 * when nothing matches.
 */
using System.Windows;
using System.Windows.Media;

namespace Kies.UI.Controls
{
    /// <summary>
    /// Visual tree walks used by the panels and views: the nearest ancestor of a type, and the
    /// first descendant of a type or with a name (depth first).
    /// </summary>
    public static class VisualTreeHelperEx
    {
        public static T FindParentElementByType<T>(this DependencyObject child) where T : DependencyObject
        {
            // The search starts at the parent, so the child itself never matches. A null child
            // gives null.
            DependencyObject parent = child == null ? null : VisualTreeHelper.GetParent(child);
            while (parent != null && !(parent is T))
                parent = VisualTreeHelper.GetParent(parent);
            return parent as T;
        }

        public static T FindChildElementByType<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null)
                return null;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                // Depth first: a child's whole subtree is searched before the next sibling.
                T found = child as T ?? FindChildElementByType<T>(child);
                if (found != null)
                    return found;
            }
            return null;
        }

        public static DependencyObject FindChildElementByName(DependencyObject parent, string name)
        {
            if (parent == null)
                return null;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                FrameworkElement element = child as FrameworkElement;
                // The child's own name is checked before its subtree, so the nearest match on that
                // path wins.
                if (element != null && element.Name == name)
                    return child;
                DependencyObject found = FindChildElementByName(child, name);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
