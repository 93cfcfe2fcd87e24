/*
 * Formats a byte count as whole kilobytes, rounded up and grouped by commas, for string targets
 * only. Any non-zero size below 1024 bytes shows "1KB" and zero shows "0KB". ConvertBack is not
 * supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using CalleVex.Services.FileServiceImpl;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.UI.Common;
using CalleVex.Media;

namespace CalleVex.MainStage.DeviceBrowser
{
    [ValueConversion(typeof(UInt64), typeof(string))]
    public class SizeTypeConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(string))
                return null;

            string size = "";
            // Unboxing requires a boxed UInt64; another boxed numeric type throws
            // InvalidCastException.
            UInt64 fileSize = (UInt64)value;
            // The branch is chosen on the raw byte count and only then rounded up. Here
            // 2,000,000,000 bytes become 1,953,125 KB: a is 1, the middle group is "953" and the
            // last is "125", giving "1,953,125KB".
            if ((fileSize / 1024 / 1000000) > 0)
            {
                fileSize += 1023;
                fileSize /= 1024;
                UInt64 a = fileSize / 1000000;
                size = a.ToString();
                    size += ",";
                    size += ((fileSize % 1000000) / 1000).ToString("D3");
                        size += ",";
                        size += ((fileSize % 1000)).ToString("D3");
                size += "KB";
            }
            else if ((fileSize / 1024 / 1000) > 0)
            {
                fileSize += 1023;
                fileSize /= 1024;
                UInt64 a = fileSize / 1000;
                size = a.ToString();
                    size += ",";
                    size += ((fileSize) % 1000).ToString("D3");
                size += "KB";
            }
            else if (fileSize / 1024 > 0)
            {
                // Adding 1023 before the integer division rounds up, so 1025 bytes becomes 2KB.
                fileSize += 1023;
                fileSize /= 1024;
                size = (fileSize).ToString();
                size += "KB";
            }
            else
            {
                // Sizes below 1024 bytes skip rounding: any non-zero value shows "1KB", and zero
                // shows "0KB".
                if (fileSize > 0)
                {
                    size = "1KB";
                }
                else
                {
                    size = "0KB";
                }
            }
            return size;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }

        #endregion //IValueConverter implementation
    }
}
