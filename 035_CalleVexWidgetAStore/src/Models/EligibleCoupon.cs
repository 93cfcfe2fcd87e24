/*
 * Holds one coupon's name, discount rate, issue date and expiry date, each value stored as a
 * string.
 */
namespace CalleVex.Widget.AStore.Models
{
    public class EligibleCoupon : AStoreModelBase
    {
        public string CouponName { get; set; }
        public string DiscountRate { get; set; }
        public string IssueDate { get; set; }
        public string ExpireDate { get; set; }
    }
}
