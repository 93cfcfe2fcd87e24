namespace CalleVex.Widget.AStore.Models
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// Category List
    /// </summary>
    public class CategoryList:AStoreModelBase
    {
        /// <summary>
        /// Categories
        /// </summary>
        public IEnumerable<Category> Categories { get; set; }
    }
}
