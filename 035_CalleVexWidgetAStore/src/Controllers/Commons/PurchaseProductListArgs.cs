/*
 * Event data pairing a PurchaseProductList result with inherited request status fields.
 */
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.Controllers.Commons
{
    public class PurchaseProductListArgs : DataRequestResultArgs
    {
        public PurchaseProductList Result { get; set; }
    }
}
