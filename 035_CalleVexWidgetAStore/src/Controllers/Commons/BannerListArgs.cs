/*
 * Event data pairing a BannerList result with the inherited request status fields.
 */
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.Controllers.Commons
{
    public class BannerListArgs : DataRequestResultArgs
    {
        public BannerList Result { get; set; }
    }
}
