/*
 * Reports whether a bound visual element is the first child of the nearest StackPanel above it, so
 * a template can treat that item differently. Convert finds the panel with GetParentControl and
 * checks the element's index in its Children. Only the Convert direction works.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CalleVex.UI.Common
{
    public class IsFirstItemInPanelConverter : IValueConverter
    {
        /// <summary>
        /// The walk starts at obj's parent, not obj itself. It matches the exact runtime type, so a
        /// subclass of the requested type is skipped. It returns null for a null obj or when no
        /// ancestor matches.
        /// </summary>
        public DependencyObject GetParentControl(DependencyObject obj, Type type)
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
                        // IndexOf returns -1 when the element is not a direct child of the panel,
                        // so a deeper descendant gets false.
                        if (stackPanel != null && stackPanel.Children.IndexOf(value as UIElement) == 0)
                        {
                            return true;
                        }
                    }
                }
                catch { }
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType,
        object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
