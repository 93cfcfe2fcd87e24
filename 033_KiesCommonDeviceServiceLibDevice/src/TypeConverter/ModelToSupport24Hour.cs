/*
 * Answers "TRUE" for the SCH-W830 model, or when the second '&'-separated field is yes in any
 * casing, and "FALSE" otherwise. Null input, or input without '&', throws, and the exception
 * reaches the caller.
 */
using System;

namespace Kies.Common.DeviceServiceLib.DeviceManagement.TypeConverter
{
    class ModelToSupport24Hour : ITypeConverter
    {
        public string Convert(string input)
        {
            string[] temp = input.Split('&');
            string model = temp[0];
            string strRestriction = temp[1];

            if (model == "SCH-W830")
            {
                return "TRUE";
            }
            else if (strRestriction.ToLower() == "yes")
            {
                return "TRUE";
            }
            else
            {
                return "FALSE";
            }
        }
    }
}
