/*
 * Event data pairing a ProductEvent result with the inherited request status fields.
 */
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.Controllers.Commons
{
    public class ProductEventArgs : DataRequestResultArgs
    {
        public ProductEvent Result { get; set; }
    }
}
