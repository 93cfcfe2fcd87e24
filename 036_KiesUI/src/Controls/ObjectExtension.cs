/*
 * Reads a public property by name through reflection; P is an extension-method shorthand for
 * GetPropertyByName.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;
using Kies.UI.Controls;

namespace Kies.UI.Controls
{
    static class ObjectExtension
    {
        /// <summary>
        /// alias of GetPropertyByName
        /// </summary>
        public static Object P(this Object obj, string propertyName)
        {
            return GetPropertyByName(obj, propertyName);
        }

        public static Object GetPropertyByName(Object obj, string propertyName)
        {
            // A null obj throws at GetType.
            PropertyInfo pi = obj.GetType().GetProperty(propertyName);

            // A missing property returns null, which looks the same as a property whose value is
            // null.
            if(null == pi) return null;

            return pi.GetValue(obj, null);
        }
    }
}
