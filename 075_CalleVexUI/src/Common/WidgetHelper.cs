/*
 * Loads widget types from DLLs in a Widget folder under RegistryManager.WorkingFolder and creates
 * them as WidgetBase instances. The string overload of CreateWidgetInstance resolves the type
 * through GetWidgetType and passes it to the Type overload. Missing files, unknown types and
 * failed construction come back as false or null rather than as exceptions.
 */
namespace CalleVex.UI.Common
{
    using System;
    using System.IO;
    using System.Reflection;

    using CalleVex.Common.Util;
    using CalleVex.UI.Controls;

    /// <summary>
    /// Manage Widget Helper
    /// </summary>
    public class WidgetHelper
    {
        /// <summary>
        /// Widget Namespace Check
        /// 1. Namespace Check
        /// 2. Querying
        /// </summary>
        /// <param name="widgetNamespace">Widget Namespace Name</param>
        /// <param name="widgetType">Widget Type</param>
        /// <returns>namespace</returns>
        public static bool GetWidgetType(string widgetNamespace, out Type widgetType)
        {
            widgetType = null;
            Assembly assembly = null;

            try
            {
                // The path is WorkingFolder, then \Widget\, then the name plus .dll. Only
                // FileNotFoundException becomes false; any other load failure reaches the caller.
                assembly = Assembly.LoadFrom(RegistryManager.WorkingFolder + "\\Widget\\" + widgetNamespace + ".dll");
            }
            catch (FileNotFoundException)
            {
                return false;
            }

            // The suffix keeps its leading dot, so the name "A.B.Clock" gives ".Clock" and the
            // type looked up is "A.B.Clock.ClockWidget".
            string widgetType2 = widgetNamespace.Substring(widgetNamespace.LastIndexOf("."));

            try
            {
                // GetType returns null for an unknown name, and any exception here is swallowed
                // with widgetType still null, so both cases end in false below.
                widgetType = assembly.GetType(widgetNamespace + widgetType2 + "Widget");
            }
            catch
            {
            }

            if (widgetType == null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Make Widget Instance
        /// </summary>
        /// <param name="widgetType">Widget Type</param>
        /// <returns>Instance Widget</returns>
        public static WidgetBase CreateWidgetInstance(Type widgetType)
        {
            WidgetBase lb;
            try
            {
                // A throwing constructor, a type without a public parameterless constructor, or a
                // type not derived from WidgetBase all give null here.
                lb = (WidgetBase)Activator.CreateInstance(widgetType);
            }
            catch (Exception)
            {
                lb = null;
            }
            return lb;
        }

        /// <summary>
        /// Widget Instance Create
        /// </summary>
        /// <param name="widgetNamespace">Widget Namespace Name</param>
        /// <returns>Instance Widget</returns>
        public static WidgetBase CreateWidgetInstance(string widgetNamespace)
        {
            Type lpWidgetType;

            // False covers both a missing DLL and a type that could not be found in it.
            if (!GetWidgetType(widgetNamespace, out lpWidgetType))
            {
                return null;
            }

            return (CreateWidgetInstance(lpWidgetType));
        }
    }
}
