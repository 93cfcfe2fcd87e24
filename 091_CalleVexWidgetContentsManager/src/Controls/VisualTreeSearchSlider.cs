/*
 * Static helpers that walk the WPF visual tree with VisualTreeHelper. They search downward for an
 * element by name, by exact type, or by type plus a property value, and upward for an ancestor by
 * type, type name, element name or the enclosing Window. Find alone uses shared state: it clears a
 * static field and lets a recursive walk write matches into it. The downward searches call
 * ApplyTemplate on each FrameworkElement before counting its children. Helpers return null when no
 * element matches.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace CalleVex.Widget.ContentsManager.Controls
{   
    public class VisualTreeSearchSlider
    {
        /// <summary>
        /// Result slot for the running Find walk, shared by every caller of Find.
        /// </summary>
        static private DependencyObject searchResult = null;

        static public DependencyObject Find(DependencyObject obj, string name)
        {
            // Cleared first so a miss returns null rather than the previous search's hit.
            searchResult = null;
            FindChildElementByName(obj, name);
            return searchResult;
        }               

        private static void FindChildElementByName(DependencyObject obj, string name)
        {
            if (obj == null)
            {
                return;
            }

            object value = obj.GetValue(FrameworkElement.NameProperty);

            // A matched element's children are not searched, but its siblings still are, so a
            // later match overwrites this one and Find returns the last match in depth-first
            // order.
            if (value != null && value.ToString().Equals(name))
            {
                searchResult = obj;
            }
            else
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
                {
                    FindChildElementByName(VisualTreeHelper.GetChild(obj, i), name);
                }
            }
        }


        static public DependencyObject FindByParentType(DependencyObject child, Type type)
        {
            // Hyperlink is a content element, not a Visual, and VisualTreeHelper.GetParent accepts
            // only Visual or Visual3D, so this string comparison returns null for it before the
            // walk starts.
            if (child.ToString() == "System.Windows.Documents.Hyperlink")
            {
                return null;
            }
            return SearchForParentType(child, type);
        }

        static private DependencyObject SearchForParentType(DependencyObject child, Type type)
        {
            DependencyObject parent = VisualTreeHelper.GetParent(child);

            if (parent == null)
            {
                return null;
            }

            // The start element itself is never tested; an ancestor matches when its exact type or
            // its direct base type equals type, e.g. asking for Slider finds a RatingSlider
            // parent, but not a class two levels below Slider.
            if(!parent.GetType().Equals(type) && !parent.GetType().BaseType.Equals(type))
            {
                parent = SearchForParentType(parent, type);
            }           

            return parent;
        }

        /// <summary>
        /// Unlike the Type-based walks, the as-cast accepts T or any subclass of it; the child
        /// itself is not tested.
        /// </summary>
        public static T TryFindParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);

            if (parentObject == null)
                return null;

            var parent = parentObject as T;
            if (parent != null)
                return parent;

            return TryFindParent<T>(parentObject);
        }

        public static T TryFindFromPoint<T>(UIElement reference, Point point)
            where T : DependencyObject
        {
            // point is in reference's coordinates; InputHitTest gives the topmost input element
            // there, or null.
            DependencyObject element = reference.InputHitTest(point) as DependencyObject;

            if (element == null)
                return null;

            // The hit element itself is accepted before its ancestors are tried.
            if (element is T)
                return (T)element;

            return TryFindParent<T>(element);
        }

        public static Visual GetDescendantByType(Visual element, Type type)
        {
            if (element == null) return null;

            // Exact type only, so subclasses of type do not match; the loop below stops at the
            // first child subtree that returns a match, giving the first hit in depth-first order.
            if (element.GetType() == type) return element;

            Visual foundElement = null;

            // Template parts join the visual tree only once the template is applied, so a control
            // not yet rendered would otherwise report no children.
            if (element is FrameworkElement)
            {
                (element as FrameworkElement).ApplyTemplate();
            }

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                Visual visual = VisualTreeHelper.GetChild(element, i) as Visual;
                foundElement = GetDescendantByType(visual, type);

                if (foundElement != null) break;
            }

            return foundElement;
        }

        public static Visual GetDescendantByType(Visual element, Type type, string propertyName, object valueToCompare)
        {
            if (element == null) return null;

            if (element.GetType() == type)
            {
                // The type must have a public property named propertyName with a non-null value,
                // since both results are used unchecked; a type match with a different value keeps
                // searching below it.
                System.Reflection.PropertyInfo pInfo = element.GetType().GetProperty(propertyName);

                object propertyValue = pInfo.GetValue(element, null);

                if (propertyValue.Equals(valueToCompare))
                    return element;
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
                
                if (foundElement != null) break;
            }

            return foundElement;
        }

        public static object GetDescendantByName(object element, string name)
        {
            FrameworkElement _element = element as FrameworkElement;
            // A child that is not a FrameworkElement ends its branch, so elements beneath a plain
            // Visual are never searched.
            if (_element == null) return null;

            if (_element.Name == name) return element;

            object foundElement = null;
            if (element is FrameworkElement)
            {
                (element as FrameworkElement).ApplyTemplate();
            }

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(_element); i++)
            {
                object childElement = VisualTreeHelper.GetChild(_element, i);
                foundElement = GetDescendantByName(childElement, name);
                if (foundElement != null) break;
            }

            return foundElement;
        }

        public static object FindParentControlOfType(object childObject, Type type)
        {
            FrameworkElement childElement = childObject as FrameworkElement;

            // The element itself is tested first, then ancestors by exact type; the walk ends with
            // null at the first parent that is not a FrameworkElement.
            if (childElement != null && childElement.GetType() == type)
            {
                return childElement;
            }
            if (childElement == null)
            {
                return null;
            }
            FrameworkElement parentElement = VisualTreeHelper.GetParent(childElement) as FrameworkElement;

            if (parentElement == null)
            {
                return null;
            }

            if (parentElement.GetType() == type) 
            {
                return parentElement; 
            }
            return FindParentControlOfType(parentElement, type);
        }

        public static Window FindParentWindow(FrameworkElement childElement)
        {
            if (childElement == null)
            {
                return null;
            }
            // Starts from the parent, so a Window passed in is not returned itself; a parent that
            // is not a FrameworkElement ends the walk with null.
            FrameworkElement parentElement = VisualTreeHelper.GetParent(childElement) as FrameworkElement;
            if (parentElement == null)
            {
                return null;
            }

            if (parentElement is Window)
            {
                return (Window)parentElement;
            }

            return FindParentWindow(parentElement);
        }


        public static object FindParentControlByName(object childObject, string name)
        {
            FrameworkElement childElement = childObject as FrameworkElement;

            // Compares the element's own Name first, then each FrameworkElement ancestor's.
            if (childElement != null && childElement.Name == name)
            {
                return childElement;
            }
            if (childElement == null)
            {
                return null;
            }
            FrameworkElement parentElement = VisualTreeHelper.GetParent(childElement) as FrameworkElement;

            if (parentElement == null)
            {
                return null;
            }

            if (parentElement.Name == name)
            {
                return parentElement;
            }
            return FindParentControlByName(parentElement, name);
        }

        public static object FindParentControlOfName(object childObject, string name)
        {
            FrameworkElement childElement = childObject as FrameworkElement;

            if (childElement != null)
            {
                // Compares simple type names, not Type objects, against the type and its direct
                // base, e.g. name "Slider" matches a RatingSlider; types in other namespaces with
                // the same simple name match as well.
                if( (childElement.GetType().Name == name) || (childElement.GetType().BaseType.Name == name) )
                {
                    return childElement;
                }    
            }
            
            if (childElement == null)
            {
                return null;
            }
            FrameworkElement parentElement = VisualTreeHelper.GetParent(childElement) as FrameworkElement;

            if (parentElement == null)
            {
                return null;
            }

            if ((parentElement.GetType().Name == name) || (parentElement.GetType().BaseType.Name == name) )
            {
                return parentElement;
            }
            return FindParentControlOfName(parentElement, name);
        }


    }
}
