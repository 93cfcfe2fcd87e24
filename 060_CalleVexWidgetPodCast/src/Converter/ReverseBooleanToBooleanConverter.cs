/*
 * Negates a bool in both directions of a binding, so a flag can drive a property that needs its
 * opposite value.
 */
using System;

using System.Windows;
using System.Windows.Data;
using System.Globalization;

using CalleVex.UI.Controls;

namespace CalleVex.Widget.PodCast.Converter
{
    /// <summary>
    /// Booleanの値を反転するコンバータ
    /// </summary>
    class ReverseBooleanToBooleanConverter : IValueConverter
    {
        #region IValueConverter メンバ

        /// <summary>
        /// FalseならTrue、それ以外はFalseを返す
        /// </summary>
        /// <param name="value">bool値</param>
        /// <param name="targetType">変換先の型</param>
        /// <param name="parameter">パラメータ</param>
        /// <param name="culture">カルチャ</param>
        /// <returns>反転した値</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed bool counts. False gives true, while true, null or another type, such
            // as the string "false", gives false.
            if (value != null && value is bool)
            {
                bool tb = (bool)value;
                if ( !tb )
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// FalseならTrue、それ以外はFalseを返す
        /// </summary>
        /// <param name="value">bool値</param>
        /// <param name="targetType">変換先の型</param>
        /// <param name="parameter">パラメータ</param>
        /// <param name="culture">カルチャ</param>
        /// <returns>反転した値</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Negation is its own inverse, so the same check undoes Convert: true written back
            // from the target becomes false, and false becomes true.
            if (value != null && value is bool)
            {
                bool tb = (bool)value;
                if (!tb)
                {
                    return true;
                }
            }

            // Null or non-bool values written back become false.
            return false;
        }
        #endregion
    }
}
