using System.Collections.Generic;

namespace Kies.Plugin.StoreLib.Models
{
    /// <summary>
    /// List wrapper for categories.
    /// </summary>
    public class CategoryList : IContentsStoreModel
    {
        public IEnumerable<Category> Categories { get; set; }
    }
}
