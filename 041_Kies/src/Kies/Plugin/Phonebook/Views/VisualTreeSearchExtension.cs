using System;
using System.Windows;
using System.Windows.Media;
using Kies.UI.Util;

namespace Kies.Plugin.Phonebook.Views
{
    /// <summary>
    /// Kies.UI's visual tree searches in the form the merge list calls them: on the element.
    /// </summary>
    internal static class VisualTreeSearchExtension
    {
        public static DependencyObject FindByParentType(this DependencyObject child, Type type)
        {
            return VisualTreeSearch.FindByParentType(child, type);
        }

        public static object FindParentControlOfType(this DependencyObject child, Type type)
        {
            return VisualTreeSearch.FindParentControlOfType(child, type);
        }

        public static Visual GetDescendantByType(this Visual element, Type type)
        {
            return VisualTreeSearch.GetDescendantByType(element, type);
        }
    }
}
