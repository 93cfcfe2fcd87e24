/*
 * Pairs a Device sequence with its count, held as a string.
 */
using System.Collections.Generic;

namespace Kies.Plugin.AStore.Models
{
    public class DeviceList : AStoreModelBase
    {
        public IEnumerable<Device> Devices { get; set; }
        public string TotalCount { get; set; }
    }
}
