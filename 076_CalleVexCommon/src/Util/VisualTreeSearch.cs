using System;
using System.Windows;
using System.Windows.Media;

namespace CalleVex.Common.Util
{
    /// <summary>
    /// Searches of the WPF visual tree.
    /// </summary>
    public static class VisualTreeSearch
    {
        /// <summary>
        /// The first element at or below <paramref name="obj"/> (depth first) whose Name is
        /// <paramref name="name"/>, or null.
        /// </summary>
        public static DependencyObject Find(DependencyObject obj, string name)
        {
            if (obj == null)
                return null;

            FrameworkElement element = obj as FrameworkElement;
            if (element != null && element.Name == name)
                return obj;

            int count = VisualTreeHelper.GetChildrenCount(obj);
            for (int i = 0; i < count; i++)
            {
                DependencyObject found = Find(VisualTreeHelper.GetChild(obj, i), name);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// The nearest visual ancestor of <paramref name="child"/> that is of
        /// <paramref name="type"/> (or derives from it), or null.
        /// </summary>
        public static DependencyObject FindByParentType(DependencyObject child, Type type)
        {
            DependencyObject parent = child == null ? null : VisualTreeHelper.GetParent(child);
            while (parent != null && !type.IsInstanceOfType(parent))
                parent = VisualTreeHelper.GetParent(parent);
            return parent;
        }

        /// <summary>
        /// The first visual at or below <paramref name="element"/> (depth first) that is of
        /// <paramref name="type"/>, or null. The template of a control not yet shown is applied
        /// first.
        /// </summary>
        public static Visual GetDescendantByType(Visual element, Type type)
        {
            if (element == null)
                return null;
            if (type.IsInstanceOfType(element))
                return element;

            FrameworkElement frameworkElement = element as FrameworkElement;
            if (frameworkElement != null)
                frameworkElement.ApplyTemplate();

            int count = VisualTreeHelper.GetChildrenCount(element);
            for (int i = 0; i < count; i++)
            {
                Visual found = GetDescendantByType(VisualTreeHelper.GetChild(element, i) as Visual, type);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
