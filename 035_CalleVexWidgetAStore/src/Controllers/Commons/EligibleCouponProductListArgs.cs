/*
 * Event data pairing an EligibleCouponList result with the inherited request status fields.
 */
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.Controllers.Commons
{
    public class EligibleCouponProductListArgs : DataRequestResultArgs
    {
        public EligibleCouponList Result { get; set; }
    }
}
