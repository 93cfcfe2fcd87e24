/*
 * Passes a thumbnail path string through to a binding target unchanged and turns an empty string
 * or any non-string value into null. The binding must be one-way, because ConvertBack throws.
 */
using System;

using System.Windows.Data;
using System.Globalization;
using System.Windows;

using CalleVex.Common.Resources;

namespace CalleVex.Widget.PodCast.Converter
{
    /// <summary>
    /// チャンネルのサムネイル画像パスを変換するコンバータ
    /// </summary>
    class ChannelThumbImageConverter : IValueConverter
    {
        #region IValueConverter メンバ

        /// <summary>
        /// FeedのThumbパスを返す。空の場合はnullを返す
        /// </summary>
        /// <param name="value">値</param>
        /// <param name="targetType">変換先の型</param>
        /// <param name="parameter">パラメータ</param>
        /// <param name="culture">カルチャ</param>
        /// <returns>変換結果</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            #region 変換処理

            if (value is string)
            {
                // An empty path returns null so the target gets no source at all. For example, ""
                // gives null, while "a.png" comes back as "a.png".
                if (value.ToString() == "")
                {
                    return null;
                }
                string strVal = (string)value;
                if (!string.IsNullOrEmpty(strVal))
                {
                    return value;
                }
            }
            // Null, numbers and other non-string values end up here and also give null.
            return null;
            #endregion
        }

        /// <summary>
        /// 逆変換(未対応)
        /// </summary>
        /// <param name="value">値</param>
        /// <param name="targetType">変換先の型</param>
        /// <param name="parameter">パラメータ</param>
        /// <param name="culture">カルチャ</param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any binding that writes back through this converter throws here.
            throw new NotSupportedException();
        }
        #endregion
    }
}
