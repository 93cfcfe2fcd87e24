/*
 * Adds a cover-flow display type and a flag recording whether bitmaps are loaded to the product
 * list.
 */
using System;

namespace Kies.Plugin.AStore.Models
{
    public class CoverFlowProductList : ProductList
    {
        public CoverflowDisplayType Type { get; set; }
        public bool IsBitmapLoaded { get; set; }
    }
}
