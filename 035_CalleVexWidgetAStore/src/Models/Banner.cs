/*
 * Holds one banner's image, link, data URI and two flag strings as plain settable properties on
 * AStoreModelBase.
 */
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.Models
{
    public class Banner : AStoreModelBase
    {
        public string BannerImg { get; set; }
        public string BannerLink { get; set; }
        public string BannerDataUri { get; set; }
        public string PageFlag { get; set; }
        public string LinkFlag { get; set; }     
    }
}
