using System;
using Kies.Common.Metadata.Manager;

namespace Kies.Common.Metadata
{
    public static class DataTypeUtility
    {
        /// <summary>
        /// Return the input string if it is not null or empty, otherwise an empty string
        /// </summary>
        public static string GetNonNullString(this string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                return value;
            }

            return string.Empty;
        }

        /// <summary>
        /// Convert not null string to date time
        /// </summary>
        public static DateTime TryConvert(this string value)
        {
            DateTime result = new DateTime();
            if (!string.IsNullOrEmpty(value))
            {
                bool isConverted = DateTime.TryParse(value, out result);
                if (isConverted)
                {
                    return result;
                }
            }

            return result;
        }

        /// <summary>
        /// Convert String? to hour format string Koreaen KST 2010-01-31 오후 4:53:02 to 2010-01-31 16:53:02 IDDB-2972
        /// </summary>
        public static string Get24HrFormatTimeString(this string timeStr)
        {
            DateTime dt;

            string value = timeStr;

            bool isConverted = DateTime.TryParse(value, out dt);
            if (isConverted)
            {
                return dt.ToString("yyyy-MM-dd HH:mm:ss");
            }

            return timeStr;
        }
    }
}
