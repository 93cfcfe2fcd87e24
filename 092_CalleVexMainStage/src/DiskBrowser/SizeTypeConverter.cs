/*
 * Binding converter that formats a byte count as whole kilobytes, rounding up, with commas between
 * groups of three digits, so any nonzero size shows at least 1KB and zero shows 0KB. The branch is
 * chosen by magnitude, and each branch builds its digit groups by hand.
 */
using System;
using System.Windows.Data;

namespace CalleVex.MainStage.DiskBrowser
{
    /// <summary>
    /// size 값을 48,850,890KB와 같은 KB 단위 표현으로 바꾸는 기능
    /// </summary>
    [ValueConversion(typeof(UInt64), typeof(string))]
    public class SizeTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (targetType != typeof(string))
                return null;

            string result = "";
            // Only a boxed UInt64 unboxes here; an int or long value throws.
            UInt64 size = (UInt64)value;

            // Sizes of at least 1,024,000,000 bytes get three groups; for example, 2,000,000,000
            // bytes is 1,953,125 KB and prints "1,953,125KB".
            if ((size / 1024 / 1000000) > 0)
            {
                // Adding 1023 before dividing rounds up, so 1,025 bytes becomes 2KB.
                size += 1024 - 1;
                size = size / 1024;
                UInt64 lower = (UInt64)(size / 1000000);
                result = lower.ToString();
                result += ",";
                result += ((size % 1000000) / 1000).ToString("D3");
                result += ",";
                result += (size % 1000).ToString("D3");
                result += "KB";                
            }
            else if ((size / 1024 / 1000) > 0)
            {
                // Example: 1,500,000 bytes rounds up to 1,465 KB and prints "1,465KB".
                size += 1024 - 1;
                size = size / 1024;
                UInt64 higher = (UInt64)(size / 1000);
                result = higher.ToString();
                result += ",";
                result += (size % 1000).ToString("D3");
                result += "KB";
            }
            else if ((size / 1024) > 0)
            {
                size += 1024 - 1;
                size = size / 1024;
                result += size.ToString();
                result += "KB";
            }
            else if (size > 0)
            {
                result = "1KB";
            }
            else
            {
                result = "0KB";
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
