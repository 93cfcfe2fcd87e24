using System;
using System.Text;

namespace CalleVex.Common.Data
{
    /// <summary>
    /// Helper class for PhonebookItem.
    /// </summary>
    public static class PhonebookDataHelper
    {
        /// <summary>
        /// Return field with specified index in fullFieldName
        /// </summary>
        /// <param name="fullFieldName">Full field name : FieldName_index</param>
        public static int GetIndexFromFieldName(string fullFieldName)
        {
            // Takes the text after the last underscore: "Phone_2" gives 2. A missing or
            // non-numeric suffix gives 0, because TryParse writes 0 on failure; only null or empty
            // input gives -1.
            int index = -1;
            if (!String.IsNullOrEmpty(fullFieldName))
            {
                string[] strTokens = fullFieldName.Split(new char[] { '_' });
                Int32.TryParse(strTokens[strTokens.Length - 1], out index);
            }

            return index;
        }
        /// <summary>
        /// Return custom type name
        /// </summary>
        /// <param name="text">Custom type name</param>        
        public static string GetCustomTypeName(this string text)
        {
            // Only the last ")" is removed, so inner parentheses survive. For example,
            // "Custom(Work (2))" becomes "Work (2)". A null text throws.
            int closeIndex = text.LastIndexOf(")");
            StringBuilder builder = new StringBuilder(text);
            if (closeIndex >= 0)
                builder.Replace(")", string.Empty, closeIndex, 1);
            builder.Replace("Custom(", string.Empty);
            builder.Replace("custom(", string.Empty);
            return builder.ToString();
        }
    }
}
