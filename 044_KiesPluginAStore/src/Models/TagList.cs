/*
 * Tag list whose constructor starts Tags as null and the string TotalCount as "0".
 */
using System.Collections.Generic;

namespace Kies.Plugin.AStore.Models
{
    public class TagList : AStoreModelBase
    {
        public string TotalCount { get; set; }
        public IEnumerable<Tag> Tags { get; set; }

        public TagList()
        {
            Tags = null;
            TotalCount = "0";
        }
    }
}
