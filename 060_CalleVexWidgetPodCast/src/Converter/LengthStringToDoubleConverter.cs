/*
 * Formats a numeric byte count for WPF bindings as a rounded size with a unit suffix.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace CalleVex.Widget.PodCast.Converter
{
    /// <summary>
    /// 길이를 단위가 붙은 문자열로 변환
    /// </summary>
    class LengthStringToDoubleConverter : IValueConverter
    {
        #region Implement IValueConverter interface

        // EXT[0] is default value
        private static readonly string[] EXT = new[] { "Byte", "KB", "MB", "GB", "T" };

        /// <summary>
        /// Divides by 1024 until the value is below 1024 or the last unit T is reached, then rounds
        /// to a whole number. For example, 1536000 gives 1500, then about 1.46, shown as "1MB".
        /// Null or non-numeric input gives "0Byte".
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null &&
                (value is int || value is double || value is long))
            {
                double length = System.Convert.ToDouble(value);
                foreach (string ext in EXT)
                {
                    if (length < 1024 || EXT[EXT.Length-1].Equals(ext))
                        return (Math.Round(length, 0)).ToString() + ext;
                    else
                        length = length / 1024.0;
                }
            }

            return string.Format("0{0}", EXT[0]);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new NotSupportedException();
        }
        #endregion
    }
}
