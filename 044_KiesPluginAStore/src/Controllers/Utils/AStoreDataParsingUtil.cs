using System;
using System.Globalization;
using System.Linq;

namespace Kies.Plugin.AStore.Controllers.Utils
{
    /// <summary>
    /// Utility class to parse any data type from string data
    /// </summary>
    public static class AStoreDataParsingUtil
    {

        /// <summary>
        /// Parse boolean value
        /// </summary>
        /// <param name="strBool"></param>
        /// <returns></returns>
        public static bool ParseBooleanValue ( this string strBool )
        {
            // Null, empty or unrecognised text gives false; Boolean.TryParse accepts "true" in any
            // letter case.
            bool returnVal = false; 
            Boolean.TryParse(strBool, out returnVal);
            return returnVal;
        }

        /// <summary>
        /// Parse integer value
        /// </summary>
        /// <param name="strInt"></param>
        /// <returns></returns>
        public static int ParseIntValue ( string strInt )
        {
            // Failure gives 0, so "0" and unparsable text cannot be told apart.
            int returnVal = 0;
            Int32.TryParse(strInt, out returnVal);
            return returnVal;
        }

        /// <summary>
        /// Parse double value
        /// </summary>
        /// <param name="strDouble"></param>
        /// <returns></returns>
        public static double ParseDoubleValue ( this string strDouble )
        {
            double returnVal = 0;

            // Only a decimal point is allowed, with no sign or thousands separators. "3,5" gives
            // 3.5 and "3.5" gives 3.5, but "-1.5" and "1,000.5" both give 0.
            if (!string.IsNullOrEmpty(strDouble))
            {
                //Some cultures use ',' as the decimal separator in string data.
                if (strDouble.Contains( "," ))
                {
                    CultureInfo cuturInfo = CultureInfo.CreateSpecificCulture("tr-TR");
                    Double.TryParse(strDouble, System.Globalization.NumberStyles.AllowDecimalPoint, cuturInfo, out returnVal);    
                }
                else
                {
                    CultureInfo cuturInfo = CultureInfo.CreateSpecificCulture("en-GB");
                    Double.TryParse(strDouble, System.Globalization.NumberStyles.AllowDecimalPoint, cuturInfo, out returnVal);                    
                }
            }
            return returnVal;
        }
    }
}
