/*
 * Holds a sequence of coupons plus a new-coupon flag and a total count, both stored as strings.
 */
using System.Collections.Generic;

namespace CalleVex.Widget.AStore.Models
{
    public class CouponList : AStoreModelBase
    {
        public IEnumerable<Coupon> Coupons { get; set; }
        public string NewCouponYN { get; set; }
        public string TotalCount { get; set; }
    }
}
