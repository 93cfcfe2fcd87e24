using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.Controllers.Commons
{
    /// <summary>
    /// Carries two lists from one request and has no single Result property.
    /// </summary>
    public class MainTopProductArgs : DataRequestResultArgs
    {
        /// <summary>
        /// Top Paid List
        /// </summary>
        public ProductList TopPaidList { get; set; }

        /// <summary>
        /// Top Free List
        /// </summary>
        public ProductList TopFreeList { get; set; }
    }
}
