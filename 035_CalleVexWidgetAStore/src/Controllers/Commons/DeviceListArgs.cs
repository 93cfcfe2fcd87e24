/*
 * Event data pairing a DeviceList result with the inherited request status fields.
 */
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.Controllers.Commons
{
    public class DeviceListArgs : DataRequestResultArgs
    {
        public DeviceList Result { get; set; }
    }
}
