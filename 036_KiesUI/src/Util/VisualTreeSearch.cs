using System;
using System.Windows;
using System.Windows.Media;

namespace Kies.UI.Util
{
    /// <summary>
    /// Find Control Class
    /// </summary>
    public class VisualTreeSearch
    {
        #region Field

        /// <summary>
        /// Find Depency Object
        /// </summary>
        private static DependencyObject _searchResult;

        #endregion

        #region Public Methods

        /// <summary>
        /// Find From Controlpath
        /// </summary>
        /// <param name="obj">Dependency Object to Search From</param>
        /// <param name="name">Child Dependency which is Searching for</param>
        /// <returns>Find Control Dependency</returns>
        public static DependencyObject Find(DependencyObject obj, string name)
        {
            // The result goes through a static field, so concurrent or nested calls share it.
            _searchResult = null;

            try
            {
                FindChildElementByName(obj, name);
            }
            catch (Exception)
            {
            }

            return _searchResult;
        }

        /// <summary>
        /// Find Parent of Some Type
        /// </summary>
        /// <param name="child">Dependency Object to Search From</param>
        /// <param name="type">Parent Type which is Searching for</param>
        /// <returns>Find Parent Dependency</returns>
        public static DependencyObject FindByParentType(DependencyObject child, Type type)
        {
            try
            {
                if (child == null)
                    return null;

                // A Hyperlink is not a Visual, and VisualTreeHelper.GetParent throws for it.
                if (child.ToString().Equals("System.Windows.Documents.Hyperlink"))
                    return null;

                return SearchForParentType(child, type);

            }
            catch (Exception)
            {

            }

            return null;

        }

        /// <summary>
        /// Find parent from control
        /// </summary>
        /// <typeparam name="T">Parent Type</typeparam>
        /// <param name="child">Control Dependency</param>
        /// <returns>Find Parent</returns>
        public static T TryFindParent<T>(DependencyObject child) where T : DependencyObject
        {
            try
            {
                // Throws for non-Visual input; the catch then returns null.
                DependencyObject parentObject = VisualTreeHelper.GetParent(child);

                if (parentObject == null)
                    return null;

                T parent = parentObject as T;

                // Recurses upward until a T is found or the root is reached.
                if (parent != null)

                    return parent;

                else

                    return TryFindParent<T>(parentObject);
            }
            catch (Exception)
            {

            }

            return null;
        }

        /// <summary>
        /// Find From Point
        /// </summary>
        /// <typeparam name="T">Dependency Type</typeparam>
        /// <param name="reference">Parent UI Element</param>
        /// <param name="point">Point to Find</param>
        /// <returns>Find Control Dependency</returns>
        public static T TryFindFromPoint<T>(UIElement reference, System.Windows.Point point) where T : DependencyObject
        {
            try
            {
                // The hit element may be a part inside the wanted control, so the search continues
                // through its ancestors.
                DependencyObject element = reference.InputHitTest(point) as DependencyObject;

                if (element == null)
                    return null;

                else if (element is T)
                    return (T)element;

                else

                    return TryFindParent<T>(element);
            }
            catch (Exception)
            {

            }

            return null;
        }

        /// <summary>
        /// Find From Control
        /// </summary>
        /// <param name="element">Visual Object to Search From</param>
        /// <param name="type">Found UI ELement, which Type.</param>
        /// <returns>Find Control Visual</returns>
        public static Visual GetDescendantByType(Visual element, Type type)
        {
            Visual resultElement = null;

            try
            {
                if (element == null)
                {
                    return null;
                }

                // Matches the exact type or its direct base type only, not deeper ancestors.
                if ((element.GetType() == type) || element.GetType().BaseType == type)
                {
                    return element;
                }

                // Applying the template first makes the templated children visible to the walk
                // below.
                if (element is FrameworkElement)
                {
                    (element as FrameworkElement).ApplyTemplate();
                }

                // Depth-first search that stops at the first match.
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
                {
                    Visual child = VisualTreeHelper.GetChild(element, i) as Visual;

                    if (child != null)//If not Error
                        resultElement = GetDescendantByType(child, type);

                    if (resultElement != null)
                    {
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }

            return resultElement;
        }

        /// <summary>
        /// Find From Control
        /// </summary>
        /// <param name="element">Visual Object to Search From</param>
        /// <param name="type">Found UI ELement, which Type.</param>
        /// <returns>Find Control Visual</returns>
        public static Visual GetDescendantByType(Visual element, Type type, string propertyName, object valueToCompare)
        {
            Visual resultElement = null;

            try
            {
                if (element == null)
                {
                    return null;
                }

                // Only the exact type is checked. A missing property or a null value counts as no
                // match, and the search goes on.
                if (element.GetType() == type)
                {
                    Type t = element.GetType();
                    System.Reflection.PropertyInfo p = t.GetProperty(propertyName);

                    object value = p != null ? p.GetValue(element, null) : null;

                    if (value != null && value.Equals(valueToCompare))
                        return element;
                }

                if (element is FrameworkElement)
                {
                    (element as FrameworkElement).ApplyTemplate();
                }

                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
                {
                    Visual child = VisualTreeHelper.GetChild(element, i) as Visual;
                    resultElement = GetDescendantByType(child, type, propertyName, valueToCompare);

                    if (resultElement != null)
                    {
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
            return resultElement;
        }

        /// <summary>
        /// Find From Control
        /// </summary>
        /// <param name="element">Visual Object to Search From</param>
        /// <param name="name">Found UI ELement, which Name.</param>
        /// <returns>Find Control Visual</returns>
        public static object GetDescendantByName(object element, string name)
        {
            object resultElement = null;
            try
            {
                FrameworkElement fe = element as FrameworkElement;
                if (fe == null)
                {
                    return null;
                }

                // Only FrameworkElements are examined, so a non-FrameworkElement child cuts off
                // its whole subtree.
                if (fe.Name == name)
                {
                    return element;
                }

                if (element is FrameworkElement)
                {
                    (element as FrameworkElement).ApplyTemplate();
                }

                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(fe); i++)
                {
                    object visual = VisualTreeHelper.GetChild(fe, i);

                    resultElement = GetDescendantByName(visual, name);
                    if (resultElement != null)
                    {
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }

            return resultElement;
        }

        /// <summary>
        /// BaseType Has Found Element's Type.
        /// </summary>
        /// <param name="obj">Elements Visual Type</param>
        /// <param name="type">Found Elements Type</param>
        /// <returns>BaseType has Same as Found Elements'Type True or False</returns>
        private static bool HasSameBaseType(object obj, Type type)
        {
            FrameworkElement fe = obj as FrameworkElement;
            if (fe != null)
            {
                Type baseType = typeof(Object);
                do
                {
                    if (baseType == typeof(Object))
                    {
                        baseType = fe.GetType().BaseType;
                    }
                    else
                    {
                        baseType = baseType.BaseType;
                    }

                    if (baseType == type)
                    {
                        return true;
                    }
                }
                while (baseType != typeof(Object));
            }
            return false;
        }

        /// <summary>
        /// Find Control with BaseType
        /// </summary>
        /// <param name="childObject">Child Element which Found Element is Child.</param>
        /// <param name="type">Found Elements Type.</param>
        /// <returns>Find Control</returns>
        public static object FindParentControlUsingBaseType(object childObject, Type type)
        {
            try
            {
                FrameworkElement fe = childObject as FrameworkElement;

                // Checks the element itself first, then walks up through FrameworkElement parents
                // only.
                if (fe != null && fe.GetType() == type)
                {
                    return fe;
                }
                else if (fe == null)
                {
                    return null;
                }
                else if (HasSameBaseType(fe, type))
                {
                    return fe;
                }

                // The walk stops at the first parent that is not a FrameworkElement.
                FrameworkElement parent = VisualTreeHelper.GetParent(fe) as FrameworkElement;

                if (parent == null)
                {
                    return null;
                }

                if (parent.GetType() == type)
                {
                    return parent;
                }

                if (HasSameBaseType(parent, type))
                {
                    return parent;
                }

                return FindParentControlUsingBaseType(parent, type);
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Find Parent Control of Some Type
        /// </summary>
        /// <param name="childObject">Child Element which Found Element is Child.</param>
        /// <param name="type">Found Elements Type.</param>
        /// <returns>Find Control Visual</returns>
        public static object FindParentControlOfType(object childObject, Type type)
        {
            try
            {
                FrameworkElement fe = childObject as FrameworkElement;

                if (fe != null && fe.GetType() == type)
                {
                    return fe;
                }
                else if (fe == null)
                {
                    return null;
                }

                // The walk stops at the first parent that is not a FrameworkElement. Only the
                // exact type matches.
                FrameworkElement parent = VisualTreeHelper.GetParent(fe) as FrameworkElement;
                if (parent == null)
                {

                    return null;
                }

                if (parent.GetType() == type)
                {
                    return parent;
                }

                return FindParentControlOfType(parent, type);
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Find Window that Control belongs
        /// </summary>
        /// <param name="childElement">Control</param>
        /// <returns>Window that Control belongs</returns>
        public static System.Windows.Window FindParentWindow(FrameworkElement childElement)
        {
            try
            {
                if (childElement == null)
                {
                    return null;
                }

                // The element itself is never returned, even when it is a Window.
                FrameworkElement parent = VisualTreeHelper.GetParent(childElement) as FrameworkElement;
                if (parent == null)
                {

                    return null;
                }

                if (parent is System.Windows.Window)
                {
                    return parent as System.Windows.Window;
                }

                return FindParentWindow(parent);
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Find Parent Control for Name
        /// </summary>
        /// <param name="childObject">Child Element which Found Element is Child.</param>
        /// <param name="name">Found Elements Name.</param>
        /// <returns>Find Control</returns>
        public static object FindParentControlByName(object childObject, string name)
        {
            try
            {
                FrameworkElement fe = childObject as FrameworkElement;

                // Returns the nearest element, itself included, whose Name equals name.
                if (fe != null && fe.Name == name)
                {
                    return fe;
                }
                else if (fe == null)
                {
                    return null;
                }

                FrameworkElement parent = VisualTreeHelper.GetParent(fe) as FrameworkElement;
                if (parent == null)
                {
                    return null;
                }

                if (parent.Name == name)
                {
                    return parent;
                }

                return FindParentControlByName(parent, name);
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Find Parent Control for Type Name
        /// </summary>
        /// <param name="childObject">Child Element which Found Element is Child.</param>
        /// <param name="name">Found Elements Type Name.</param>
        /// <returns>Find Control</returns>
        public static object FindParentControlOfName(object childObject, string name)
        {
            try
            {
                FrameworkElement fe = childObject as FrameworkElement;

                // Matches the type name or the direct base type name, without namespace.
                if (fe != null && (fe.GetType().Name == name || fe.GetType().BaseType.Name == name))
                {
                    return fe;
                }
                else if (fe == null)
                {
                    return null;
                }

                FrameworkElement parent = VisualTreeHelper.GetParent(fe) as FrameworkElement;
                if (parent == null)
                {
                    return null;
                }

                if (parent.GetType().Name == name || parent.GetType().BaseType.Name == name)
                {
                    return parent;
                }

                return FindParentControlOfName(parent, name);
            }
            catch (Exception)
            {
            }

            return null;
        }
        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Find Child Dependency Element
        /// </summary>
        /// <param name="obj">Dependency Object to Search From</param>
        /// <param name="name">Child Dependency which is Searching for</param>
        private static void FindChildElementByName(DependencyObject obj, string name)
        {
            try
            {
                if (obj == null)
                    return;

                // Matches names on any DependencyObject, not only FrameworkElements.
                var userValue = obj.GetValue(FrameworkElement.NameProperty);

                // The search continues through later siblings after a match, so the last match in
                // depth-first order wins.
                if (userValue != null && userValue.ToString().Equals(name))
                {
                    _searchResult = obj;
                    return;
                }

                for (var i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
                    FindChildElementByName(VisualTreeHelper.GetChild(obj, i), name);
            }
            catch (Exception)
            {
            }

            return;
        }


        /// <summary>
        /// Find Parent with Some type
        /// </summary>
        /// <param name="child">ChildDependency Object which Searching for Parent </param>
        /// <param name="type">Parent Type</param>
        /// <returns>Parent Dependency Object has Appropriate Type for Child</returns>
        private static DependencyObject SearchForParentType(DependencyObject child, Type type)
        {
            try
            {
                DependencyObject parentObject = VisualTreeHelper.GetParent(child);
                if (parentObject == null)
                {
                    return null;
                }

                // Matches the exact type or the direct base type. Otherwise the search keeps
                // climbing.
                if (!(parentObject.GetType().Equals(type) || parentObject.GetType().BaseType.Equals(type)))
                    parentObject = SearchForParentType(parentObject, type);

                return parentObject;
            }
            catch (Exception)
            {
            }

            return null;
        }

        #endregion Private Methods


    }
}
