/*
 * Extension method that turns a bool into a WPF Visibility, so a flag can show or hide an element.
 */
namespace CalleVex.Widget.ImageEditor.CustomCanvas
{
    using System;
    using System.Windows;

    /// <summary>
    /// bool扩展类
    /// </summary>
    public static class BooleanExtension
    {
        /// <summary>
        /// bool转Visibility
        /// </summary>
        /// <param name="flag">bool值</param>
        /// <returns>转换结果</returns>
        public static Visibility Convert(this bool flag)
        {
            // False gives Collapsed, not Hidden, so the element also gives up its layout space.
            return flag ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
