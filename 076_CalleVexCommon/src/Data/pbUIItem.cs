/*
 * Bundles optional telephone, email, URL and address entry items with a DetailType value, and
 * pbUIItemItems is a plain observable list of them with no extra behaviour.
 */
using CalleVex.Common.Util;
using System.Collections.ObjectModel;

namespace CalleVex.Common.Data
{
    // PBUI item
    public class pbUIItem
    {
        public pbTelItem TelItem { get; set; }
        public pbEmailItem EmailItem { get; set; }
        public pbUrlItem UrlItem { get; set; }
        public pbAddressItem AddressItem { get; set; }

        // detail type
        public DETAILTYPE DetailType { get; set; }
    }   // class pbUIItem


    public class pbUIItemItems : ObservableCollection<pbUIItem>
    {
        public pbUIItemItems()
        {
        }
    }
}
