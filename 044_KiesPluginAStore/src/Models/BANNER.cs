using System.Collections.Generic;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;

namespace Kies.Plugin.AStore.Models
{
    /// <summary>
    /// BannerModel Class
    /// </summary>
    public class Banner : AStoreModelBase
    {
        /// <summary>
        /// BannerImg propery
        /// </summary>
        public string BannerImg { get; set; }
        
        /// <summary>
        /// BannerLink propery
        /// </summary>
        public string BannerLink { get; set; }
		
        /// <summary>
        /// BannerDataUri propery
        /// </summary>
        public string BannerDataUri { get; set; }

        /// <summary>
        /// PageFlag propery
        /// </summary>
        public string PageFlag { get; set; }

        /// <summary>
        /// LinkFlag propery
        /// </summary>
        public string LinkFlag { get; set; }

        /// <summary>
        /// Banner List Id property
        /// </summary>
        public string BannerListId { get; set; }

        /// <summary>
        /// Banner Title property
        /// </summary>
        public string BannerTitle { get; set; }
    }

    /// <summary>
    /// BannerList Class
    /// </summary>
    public class BannerList : AStoreModelBase
    {
        /// <summary>
        /// Banners propery
        /// </summary>
        public IEnumerable<Banner> Banners { get; set; }

        /// <summary>
        /// The banners as a list the views count and bind; null while Banners is.
        /// </summary>
        public List<Banner> BannerCollection
        {
            get { return Banners == null ? null : new List<Banner>(Banners); }
        }
    }
}
