/*
 * Event data pairing a StoreCommon result with the inherited request status fields.
 */
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.Controllers.Commons
{
    public class StoreCommonArgs : DataRequestResultArgs
    {
        public StoreCommon Result { get; set; }
    }
}
