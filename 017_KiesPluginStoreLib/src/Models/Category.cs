using System.Collections.Generic;

namespace Kies.Plugin.StoreLib.Models
{
    /// <summary>
    /// A store category and its sub categories.
    /// </summary>
    public class Category : IContentsStoreModel
    {
        public string CategoryID { get; set; }

        public string CategoryName { get; set; }

        public string CategoryImage { get; set; }

        public IEnumerable<SubCategory> SubCategories { get; set; }
    }

    /// <summary>
    /// A sub category with the id, name and image of the category above it.
    /// </summary>
    public class SubCategory : IContentsStoreModel
    {
        public string MainCategoryID { get; set; }

        public string MainCategoryName { get; set; }

        public string MainCategoryImage { get; set; }

        public string SubCategoryID { get; set; }

        public string SubCategoryName { get; set; }

        public string SubCategoryImage { get; set; }
    }
}
