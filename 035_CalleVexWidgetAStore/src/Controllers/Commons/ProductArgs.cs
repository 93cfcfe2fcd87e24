/*
 * Event data pairing a single Product result with inherited request status fields.
 */
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.Controllers.Commons
{
    public class ProductArgs : DataRequestResultArgs
    {
        public Product Result { get; set; }
    }
}
