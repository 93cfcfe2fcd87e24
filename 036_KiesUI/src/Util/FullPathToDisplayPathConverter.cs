/*
 * Turns a backslash path into a display trail: doubled backslashes are removed, then each
 * remaining backslash becomes '>'. Example: \\server\share\dir becomes server>share>dir.
 * Non-string or empty input gives an empty string, and ConvertBack always returns null.
 */
using System;
using System.Windows.Data;

namespace Kies.UI.Util
{
    public class FullPathToDisplayPathConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type typeTarget, object param, System.Globalization.CultureInfo culture)
        {
            if (value == null) return string.Empty;
            if (!(value is string)) return string.Empty;
            if (((string)value).Length == 0) return string.Empty;
            string s = (string)value;
            // Order matters here: replacing single backslashes first would turn a leading double
            // backslash into '>>'.
            s = s.Replace("\\\\", "");
            s = s.Replace("\\", ">");
            return s;
        }

        public object ConvertBack(object value, Type typeTarget, object param, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
