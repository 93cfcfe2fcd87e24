/*
 * Holds a set of products with its total count and a login flag; both of these are kept as
 * strings.
 */
using System.Collections.Generic;

namespace Kies.Plugin.AStore.Models
{
    public class ProductList : AStoreModelBase
    {
        public IEnumerable<Product> Products { get; set; }
        public string TotalCount { get; set; }
        public string LoginYN { get; set; }
    }
}
