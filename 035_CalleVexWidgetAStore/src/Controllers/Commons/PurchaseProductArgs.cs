/*
 * Event data pairing a PurchaseProduct result with the inherited request status fields.
 */
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.Controllers.Commons
{
    public class PurchaseProductArgs : DataRequestResultArgs
    {
        public PurchaseProduct Result { get; set; }
    }
}
