/*
 * Event data pairing a CouponList result with the inherited request status fields.
 */
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.Controllers.Commons
{
    public class CouponListArgs : DataRequestResultArgs
    {
        public CouponList Result { get; set; }
    }
}
