/*
 * Pairs one coupon's details with a product list and a total count kept as a string.
 */
namespace CalleVex.Widget.AStore.Models
{
    public class EligibleCouponList : AStoreModelBase
    {
        public EligibleCoupon CouponInfo { get; set; }
        public ProductList ProductList { get; set; }
        public string TotalCount { get; set; }
    }
}
