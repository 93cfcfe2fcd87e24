/*
 * Formats a numeric byte count as a short string with a unit in steps of 1024, for example 1536 as
 * "1.5KB".
 */
using System;

using System.Windows.Data;
using System.Windows;

using Kies.Interface;
using Kies.Interface.Util;

namespace Kies.UI.Util
{
    public class FileSizeToStringConverter : IValueConverter
    {
        /// <summary>
        /// Unit suffixes rise in steps of 1024. The last entry caps the scale, so anything of 1024
        /// GB or more stays in T.
        /// </summary>
        private static readonly string[] EXT = { "Byte", "KB", "MB", "GB", "T" };

        #region method..(IValueConverter)


        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Accepts int, double, Int64 or a numeric string. Null and other types skip to the
            // fallback at the end.
            if (value != null && (value is int || value is double || value is Int64 || value is string))
            {
                try
                {
                    double fileSize = System.Convert.ToDouble(value);

                    // Divides by 1024 until the value is below 1024 or the last unit is reached,
                    // then rounds to two decimals. For example, 1536 becomes 1.5 and gives
                    // "1.5KB"; 500 gives "500Byte".
                    foreach (string unit in EXT)
                    {
                        if (fileSize < 1024 || EXT[EXT.Length - 1].Equals(unit))
                        {
                            return (Math.Round(fileSize, 2).ToString() + unit);
                        }

                        fileSize /= 1024;
                    }
                }
                catch
                {
                    return "";
                }
            }

            // This fallback always formats as "0Byte", so the check below turns every unsupported
            // input into an empty string.
            var retValue = string.Format("0{0}", EXT[0]);

            if (retValue.Equals("0Byte")) return "";

            return retValue;
        }


        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
