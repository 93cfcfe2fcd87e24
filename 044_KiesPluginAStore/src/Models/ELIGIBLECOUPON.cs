namespace Kies.Plugin.AStore.Models
{
    /// <summary>
    /// EligibleCoupon Class
    /// </summary>
    public class EligibleCoupon : AStoreModelBase
    {
        public string CouponName { get; set; }

        public string DiscountRate { get; set; }

        public string IssueDate { get; set; }

        public string ExpireDate { get; set; }
    }

    /// <summary>
    /// EligibleCouponList Class
    /// </summary>
    public class EligibleCouponList : AStoreModelBase
    {
        public EligibleCoupon CouponInfo { get; set; }

        public ProductList ProductList { get; set; }

        public string TotalCount { get; set; }
    }
}
