using System.Windows.Controls;
using System.Windows;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using System.Collections.ObjectModel;

namespace CalleVex.Common.Data
{
    /// <summary>
    /// country items
    /// </summary>
    public class pbCountryItems : ObservableCollection<pbCountryItem>
    {
        public pbCountryItems()
        {
        }


        /// <summary>
        /// find corresponding country item
        /// </summary>
        /// <param name="country">country name</param>
        /// <param name="itemList">item list</param>
        /// <returns>corresponding country item</returns>
        public static pbCountryItem FindCountryItem(string country, pbCountryItems itemList)
        {
            if ((itemList == null) || (itemList.Count == 0))
                return null;

            // to find corresponsing country item
            foreach (pbCountryItem item in itemList)
            { 
                if (item.countryName == country)
                    return item;
            }

            // cannot find corresponding country item, then set the 1st country item as the result
            return itemList[0];
        }

        // to check the country text whether valid
        public static bool CheckValidCountry(string country, pbCountryItems itemList)
        {
            if ((itemList == null) || (itemList.Count == 0))
                return false;

            if ((country == null) || (country.Length == 0))
                return false;

            // check is there item corresponding to the item
            foreach (pbCountryItem item in itemList)
            {
                if (item.countryName == country)
                    return true;
            }

            // not found, then invalid
            return false;
        }
    }   // class pbCountryItems
}
