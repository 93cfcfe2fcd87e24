/*
 * Reports whether a bound element is the last child of its nearest StackPanel ancestor, for use in
 * template triggers. It uses the same exact-type upward walk through the visual tree as the
 * first-item converter. ConvertBack throws because values only flow one way.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CalleVex.UI.Common
{
    public class IsLastItemInPanelConverter : IValueConverter
    {
        public DependencyObject GetParentControl(DependencyObject obj,Type type)
        {
            if (obj == null)
            {
                return null;
            }

            DependencyObject parent = VisualTreeHelper.GetParent(obj);
            while (parent != null)
            {
                if (type == parent.GetType())
                {
                    return parent;
                }
                parent = VisualTreeHelper.GetParent(parent);
            }
            return null;
        }
        public object Convert(object value, Type targetType,
        object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is DependencyObject)
            {
                try
                {
                    var item = value as DependencyObject;
                    if (item != null)
                    {
                        var stackPanel = GetParentControl(item, typeof(StackPanel)) as StackPanel;
                        // Last means the index equals Children.Count - 1. With children A, B and
                        // C, only C (index 2) yields true.
                        if (stackPanel != null && stackPanel.Children.IndexOf(value as UIElement) == stackPanel.Children.Count - 1)
                        {
                            return true;
                        }
                    }
                }
                catch { }
            }
            // Non-visual values, a missing panel and any exception caught above all end here as
            // false.
            return false;
        }

        public object ConvertBack(object value, Type targetType,
        object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
