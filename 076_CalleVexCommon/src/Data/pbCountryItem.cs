/*
 * Pairs a country name with a numeric code for a country list. Its ToString returns the name, and
 * its static lookup finds a name's position in a pbCountryItems list.
 */
using System.Windows.Controls;
using System.Windows;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;

namespace CalleVex.Common.Data
{
    public class pbCountryItem
    {
        // country name
        public string countryName
        {
            set;
            get;
        }

        // country code
        public int countryCode
        {
            set;
            get;
        }

        public override string ToString()
        {
            return this.countryName;
        }

        /// <summary>
        /// get index country in item list
        /// </summary>
        /// <param name="country"></param>
        /// <param name="itemList"></param>
        /// <returns></returns>
        public static int GetCountryItemIndex(string country, pbCountryItems itemList)
        {
            if ((itemList == null) || (itemList.Count == 0))
                return -1;

            // Both a missing or empty list and a null or empty name give -1, the same result as a
            // name that is not found.
            if ((country == null) || (country.Length == 0))
                return -1;

            // Returns the first exact, case-sensitive match. Example: "Japan" in ["China",
            // "Japan"] gives 1, while "japan" gives -1.
            for (int i = 0; i < itemList.Count; i++)
            {
                if (itemList[i].countryName == country)
                {
                    return i;
                }
            }

            return -1;
        }
    }
}
