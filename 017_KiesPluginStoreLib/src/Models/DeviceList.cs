/*
 * Wraps the sequence of devices listed for the store.
 */
using System.Collections.Generic;

namespace Kies.Plugin.StoreLib.Models
{
    public class DeviceList : IContentsStoreModel
    {
        public IEnumerable<Device> Devices { get; set; }
    }
}
