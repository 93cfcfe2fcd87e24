/*
 * Pairs a MobileDeviceInfoItem with an initially empty list of integer device IDs.
 */
using System.Collections.Generic;

namespace CalleVex.Widget.InternetConnector
{
    public class MobileDeviceItem
    {
        public MobileDeviceInfoItem item { get; set; }

        public List<int> _deviceID = new List<int>();

        public MobileDeviceItem()
        {
        }
    }
}
