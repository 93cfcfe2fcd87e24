/*
 * Data holders for store product results: a product list with its count and recommended keywords,
 * an event record wrapping one product with discount and period details, and a cover-flow variant
 * of the list that adds a display type and a bitmap-loaded flag.
 */
using System.Collections.Generic;

namespace Kies.Plugin.AStore.Models
{
    public class ProductList : AStoreModelBase
    {
        public IEnumerable<Product> Products { get; set; }
        public string TotalCount { get; set; }
        public string LoginYN { get; set; }

        /// <summary>
        /// The popular keywords a search answer offers when nothing matched; empty otherwise.
        /// </summary>
        public List<Recommend> Recommends { get; set; }

        public ProductList()
        {
            // Starts empty so readers can enumerate Recommends without a null check, unless a
            // caller later assigns null.
            Recommends = new List<Recommend>();
        }
    }
    public class ProductEvent : AStoreModelBase
    {
        public Product ProductInfo { get; set; }
        public IEnumerable<Product> Products { get; set; }
        public string DiscountYN { get; set; }
        public string FreeYN { get; set; }
        public string RatePercent { get; set; }
        public string AvailEndDate { get; set; }
        public string EventExplain { get; set; }
    }
    /// <summary>
    /// Inherits Products, TotalCount and the empty Recommends list set by the base constructor.
    /// </summary>
    public class CoverFlowProductList : ProductList
    {
        public CoverflowDisplayType Type { get; set; }
        public bool IsBitmapLoaded { get; set; }
    }
}
