/*
 * Static helpers that walk a WPF visual tree through VisualTreeHelper. Upward searches find an
 * ancestor by type, type name, Name, or Window. Downward searches find a descendant by Name, exact
 * type, or exact type plus a property value. The typed and named descendant searches are
 * depth-first, stop at the first match, and call ApplyTemplate on each FrameworkElement so that
 * template-generated children exist. Find stores its result in a static field shared by all
 * callers.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace CalleVex.Common.Util
{
    public static class VisualTreeSearch
    {
        private static DependencyObject _searchResult;
        /// <summary>
        /// Every match overwrites the shared result, and sibling subtrees are still visited after a
        /// match. Find therefore returns the last match in depth-first order: with two sibling
        /// children both named "x", it returns the second.
        /// </summary>
        public static DependencyObject Find(DependencyObject obj, string name)
        {
            _searchResult = null;
            FindChildElementByName(obj, name);
            return _searchResult;
        }

        public static DependencyObject FindByParentType(DependencyObject child, Type type)
        {
            // VisualTreeHelper.GetParent accepts only Visual or Visual3D objects, and a Hyperlink
            // is neither. That type is recognised by its ToString text, and the method returns
            // null for it.
            if(child.ToString() == "System.Windows.Documents.Hyperlink")
            {return null;}
            else
            {return SearchForParentType(child, type);}
        }

        /// <summary>
        /// Climbs one parent at a time and returns the nearest ancestor assignable to T, never
        /// child itself, or null at the root.
        /// </summary>
        public static T TryFindParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);
            if (parentObject == null) return null;
            T parent = parentObject as T;
            return parent ?? TryFindParent<T>(parentObject);
        }
        // Finds a parent of Type T, from the given point on the reference.
        public static T TryFindFromPoint<T>(UIElement reference, Point point) where T : DependencyObject
        {
            // InputHitTest takes point in reference's coordinates and returns the topmost hit
            // element, which itself counts if it is a T.
            DependencyObject element = reference.InputHitTest(point) as DependencyObject;
            if (element == null) return null;
            else if (element is T) return (T)element;
            else return TryFindParent<T>(element);
        }

        public static Visual GetDescendantByType(Visual element, Type type)
        {
            if (element == null)
            {
                return null;
            }
            // Matches only the exact runtime type, so a subclass of type is not returned.
            if (element.GetType() == type)
            {
                return element;
            }
            Visual foundElement = null;
            if (element is FrameworkElement)
            {
                (element as FrameworkElement).ApplyTemplate();
            }
            // The first child subtree that yields a match ends the loop, so earlier children win.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                Visual visual = VisualTreeHelper.GetChild(element, i) as Visual;
                foundElement = GetDescendantByType(visual, type);
                if (foundElement != null)
                {
                    break;
                }
            }

            return foundElement;
        }
        public static Visual GetDescendantByType(Visual element, Type type, string propertyName, object valueToCompare)
        {
            if (element == null)
            {
                return null;
            }

            if (element.GetType() == type)
            {
                // GetProperty returns null for a missing property name, so the property must exist
                // on the type; an element whose value is null is skipped.
                var prop = element.GetType().GetProperty(propertyName);
                var val = prop.GetValue(element, null);
                // Equals runs on the boxed property value, so the types must agree too: an int
                // property holding 5 does not match a long 5.
                if (val != null && val.Equals(valueToCompare))
                {
                    return element;
                }
            }

            Visual foundElement = null;
            if (element is FrameworkElement)
            {
                (element as FrameworkElement).ApplyTemplate();
            }
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                Visual visual = VisualTreeHelper.GetChild(element, i) as Visual;
                foundElement = GetDescendantByType(visual, type, propertyName, valueToCompare);
                if (foundElement != null)
                {
                    break;
                }
            }

            return foundElement;
        }

        public static object GetDescendantByName(this object element, string name)
        {
            FrameworkElement fe = element as FrameworkElement;
            // A child that is not a FrameworkElement returns null here, so nothing below it is
            // searched.
            if (fe == null)
            {
                return null;
            }

            if (fe.Name == name)
            {
                return element;
            }

            object foundElement = null;
            if (element is FrameworkElement)
            {
                (element as FrameworkElement).ApplyTemplate();
            }
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(fe); i++)
            {
                object obj = VisualTreeHelper.GetChild(fe, i);
                foundElement = GetDescendantByName(obj, name);
                if (foundElement != null)
                {
                    break;
                }
            }

            return foundElement;
        }
        /// <summary>
        /// Tests childObject itself, then each parent by exact type. The climb ends with null at
        /// the first parent that is not a FrameworkElement.
        /// </summary>
        public static object FindParentControlOfType(object childObject, Type type)
        {
            var childElement = childObject as FrameworkElement;
            if (childElement != null && childElement.GetType() == type)
            {
                return childElement;
            }

            if (childElement == null)
            {
                return null;
            }

            var parentElement = VisualTreeHelper.GetParent(childElement) as FrameworkElement;

            if (parentElement == null)
            {
                return null;
            }
            if (parentElement.GetType() == type)
            {
                return parentElement;
            }
            else
            {
                return FindParentControlOfType(parentElement, type);
            }
        }

        /// <summary>
        /// Returns the nearest Window ancestor, never childElement itself even when it is a Window.
        /// </summary>
        public static Window FindParentWindow(FrameworkElement childElement)
        {
            if (childElement == null) return null;
            var parentElement = VisualTreeHelper.GetParent(childElement) as FrameworkElement;
            if (parentElement == null) return null;
            if (parentElement is Window)
                return (Window)parentElement;
            else
                return FindParentWindow(parentElement);
        }
        /// <summary>
        /// Same upward walk as FindParentControlOfType, but comparing the Name property.
        /// </summary>
        public static object FindParentControlByName(object childObject, string name)
        {
            var childElement = childObject as FrameworkElement;
            if (childElement != null && childElement.Name == name)
            {
                return childElement;
            }

            if (childElement == null)
            {
                return null;
            }

            var parentElement = VisualTreeHelper.GetParent(childElement) as FrameworkElement;

            if (parentElement == null)
            {
                return null;
            }
            if (parentElement.Name == name)
            {
                return parentElement;
            }
            else
            {
                return FindParentControlByName(parentElement, name);
            }
        }
        public static object FindParentControlOfName(object childObject, string name)
        {
            var childElement = childObject as FrameworkElement;
            if (childElement != null)
            {
                // Short type names are compared for the element and its direct base only. A class
                // MyPanel deriving from Grid matches "MyPanel" or "Grid" but not "Panel".
                if ((childElement.GetType().Name == name) || (childElement.GetType().BaseType.Name == name))
                {
                    return childElement;
                }
            }
            if (childElement == null)
            {
                return null;
            }

            var parentElement = VisualTreeHelper.GetParent(childElement) as FrameworkElement;

            if (parentElement == null)
            {
                return null;
            }
            if ((parentElement.GetType().Name == name) || (parentElement.GetType().BaseType.Name == name))
            {
                return parentElement;
            }
            else
            {
                return FindParentControlOfName(parentElement, name);
            }
        }
        private static void FindChildElementByName(DependencyObject obj, string name)
        {
            if (obj == null)
            {
                return;
            }

            // NameProperty is read with GetValue so that any DependencyObject can be tested. A
            // match stops descent below that node, while its siblings are still searched.
            var thisFrameWorkElement = obj.GetValue(FrameworkElement.NameProperty);
            if (thisFrameWorkElement != null)
            {
                if (thisFrameWorkElement.ToString().Equals(name))
                {
                    _searchResult = obj;
                    return;
                }
            }
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                FindChildElementByName(VisualTreeHelper.GetChild(obj, i), name);
            }
        }
        private static DependencyObject SearchForParentType(DependencyObject child, Type type)
        {
            var parent = VisualTreeHelper.GetParent(child);
            if (parent == null)
                return null;
            // Matches the exact type or its direct base type, so a grandparent base type is not
            // recognised. The starting child is never tested.
            if (!parent.GetType().Equals(type) && !parent.GetType().BaseType.Equals(type))
            {
                parent = SearchForParentType(parent, type);
            }
            return parent;
        }

    }
}
