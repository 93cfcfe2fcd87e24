/*
 * Walks up the WPF logical tree, one parent per recursive call. It returns the first ancestor
 * whose type or direct base type equals type, or null at the root; a match further up an
 * ancestor's type hierarchy is not found.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common.Data;

namespace CalleVex.Widget.ContentsManager
{
    public class LogicalTreeSearch
    {

        public static DependencyObject SearchParent(DependencyObject current, Type type)
        {
            DependencyObject parent = LogicalTreeHelper.GetParent(current);

            if (parent == null)
            {
                return null;
            }

            if (!parent.GetType().Equals(type) && !parent.GetType().BaseType.Equals(type))
            {
                parent = SearchParent(parent, type);
            }
            return parent;
        }
    }
}
