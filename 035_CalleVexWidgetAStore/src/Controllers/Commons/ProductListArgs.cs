/*
 * Event data pairing a ProductList result with the inherited request status fields.
 */
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.Controllers.Commons
{
    public class ProductListArgs : DataRequestResultArgs
    {
        public ProductList Result { get; set; }
    }
}
