using System.Collections.Generic;

namespace Kies.Plugin.AStore.Models
{
    /// <summary>
    /// Coupon Class
    /// </summary>
    public class Coupon : AStoreModelBase
    {
        public string CouponID { get; set; }

        public string CouponName { get; set; }

        public string CouponType { get; set; }

        public string CouponIssuedSEQ { get; set; }

        public string CouponIssuedDate { get; set; }

        public string NewYN { get; set; }

        public string DiscountType { get; set; }

        public string DiscountRate { get; set; }

        public string DiscountPrice { get; set; }

        public string ExpireDate { get; set; }
    }

    /// <summary>
    /// CouponList Class
    /// </summary>
    public class CouponList : AStoreModelBase
    {
        public IEnumerable<Coupon> Coupons { get; set; }

        public string NewCouponYN { get; set; }

        public string TotalCount { get; set; }
    }
}
