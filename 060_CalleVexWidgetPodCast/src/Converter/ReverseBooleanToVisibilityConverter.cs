/*
 * Shows an element when a bool is false and collapses it otherwise. ConvertBack maps a visibility
 * back to a bool.
 */
using System;

using System.Windows;
using System.Windows.Data;
using System.Globalization;

using CalleVex.UI.Controls;

namespace CalleVex.Widget.PodCast.Converter
{
    /// <summary>
    /// FalseならVisible、それ以外はCollapsedに変換するコンバータ
    /// </summary>
    class ReverseBooleanToVisibilityConverter : IValueConverter
    {
        #region IValueConverter メンバ

        /// <summary>
        /// FalseならVisible、それ以外はCollapsedを返す
        /// </summary>
        /// <param name="value">bool値</param>
        /// <param name="targetType">変換先の型</param>
        /// <param name="parameter">パラメータ</param>
        /// <param name="culture">カルチャ</param>
        /// <returns>Visibility値</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // False gives Visible. True, null or a non-bool value falls through to Collapsed, so
            // the element also takes no layout space.
            if (value != null && value is bool)
            {
                bool tb = (bool)value;
                if ( !tb )
                {
                    return Visibility.Visible;
                }
            }

            return Visibility.Collapsed; ;
        }

        /// <summary>
        /// Visible以外ならTrue、VisibleならFalseを返す
        /// </summary>
        /// <param name="value">Visibility値</param>
        /// <param name="targetType">変換先の型</param>
        /// <param name="parameter">パラメータ</param>
        /// <param name="culture">カルチャ</param>
        /// <returns>bool値</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Round trip: Collapsed gives true, which converts back to Collapsed. Hidden also
            // gives true, so it comes back as Collapsed rather than Hidden.
            if (value != null && value is Visibility)
            {
                Visibility tb = (Visibility)value;
                if (tb != Visibility.Visible)
                {
                    return true;
                }
            }

            // Visible, null and non-Visibility values give false.
            return false;
        }
        #endregion
    }
}
