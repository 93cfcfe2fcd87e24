#pragma warning disable 1591
#pragma warning disable 1587
namespace CalleVex.Widget.AStore.Models
{
    using System.Collections.Generic;

    /// <summary>
    /// Class ProductEvent.
    /// </summary>
    public class ProductEvent : AStoreModelBase
    {
        /// <summary>
        /// Gets or sets the product info.
        /// </summary>
        /// <value>The product info.</value>
        public Product ProductInfo { get; set; }

        /// <summary>
        /// Gets or sets the products.
        /// </summary>
        /// <value>The products.</value>
        public IEnumerable<Product> Products { get; set; }
        
        /// <summary>
        /// Gets or sets the discount Y N.
        /// </summary>
        /// <value>The discount YN.</value>
        public string DiscountYN { get; set; }

        /// <summary>
        /// Gets or sets the free Y N.
        /// </summary>
        /// <value>The free YN.</value>
        public string FreeYN { get; set; }
        
        /// <summary>
        /// Gets or sets the rate percent.
        /// </summary>
        /// <value>The rate percent.</value>
        public string RatePercent { get; set; }

        /// <summary>
        /// Gets or sets the avail end date.
        /// </summary>
        /// <value>The avail end date.</value>
        public string AvailEndDate { get; set; }
        
        /// <summary>
        /// Gets or sets the event explain.
        /// </summary>
        /// <value>The event explain.</value>
        public string EventExplain { get; set; }
    }
}
