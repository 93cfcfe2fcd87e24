/*
 * Holds a sequence of devices with its total count as a string.
 */
using System.Collections.Generic;

namespace CalleVex.Widget.AStore.Models
{
    public class DeviceList : AStoreModelBase
    {
        public IEnumerable<Device> Devices { get; set; }
        public string TotalCount { get; set; }
    }
}
