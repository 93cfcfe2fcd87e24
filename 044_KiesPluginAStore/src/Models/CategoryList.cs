using System.Collections.Generic;

namespace Kies.Plugin.AStore.Models
{
    public class CategoryList : AStoreModelBase
    {
        public IEnumerable<Category> Categories { get; set; }
    }
}
