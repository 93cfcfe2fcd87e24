/*
 * Reads or writes a public property of an object chosen by its name at run time, and does nothing
 * when the object's type has no property of that name.
 */
using System.Reflection;
using System.Windows;

namespace CalleVex.Widget.PodCast.Controls
{
    internal class ReflectionHelper
    {

        #region property
        /// <summary>
        /// Returns null both when the property is missing and when its value is null, so callers
        /// cannot tell the two cases apart.
        /// </summary>
        internal static object GetPropertyValue(object sender, string strPropertyName)
        {
            PropertyInfo myPropertyInfo = sender.GetType().GetProperty(strPropertyName);

            if (myPropertyInfo != null)
            {
                return myPropertyInfo.GetValue(sender, null);
            }

            return null;
        }

        internal static void SetPropertyValue(object sender, string strPropertyName, object objValue)
        {
            PropertyInfo myPropertyInfo = sender.GetType().GetProperty(strPropertyName);

            if (myPropertyInfo != null)
            {
                myPropertyInfo.SetValue(sender, objValue, null);
            }
        }
        #endregion
    }
}
