/*
 * Wraps a sequence of Banner items as one AStoreModelBase model.
 */
using System.Collections.Generic;

namespace CalleVex.Widget.AStore.Models
{
    public class BannerList : AStoreModelBase
    {
        public IEnumerable<Banner> Banners { get; set; }
    }
}
