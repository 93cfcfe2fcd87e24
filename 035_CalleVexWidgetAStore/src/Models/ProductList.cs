#pragma warning disable 1591
#pragma warning disable 1587
namespace CalleVex.Widget.AStore.Models
{
    using System.Collections.Generic;

    /// <summary>
    /// Class ProductList.
    /// </summary>
    public class ProductList : AStoreModelBase
    {
        /// <summary>
        /// Gets or sets the products.
        /// </summary>
        /// <value>The products.</value>
        public IEnumerable<Product> Products { get; set; }

        /// <summary>
        /// Gets or sets the total count.
        /// </summary>
        /// <value>The total count.</value>
        public string TotalCount { get; set; }
        
        /// <summary>
        /// Gets or sets the login Yn.
        /// </summary>
        /// <value>The login Yn.</value>
        public string LoginYN { get; set; }
    }
}
