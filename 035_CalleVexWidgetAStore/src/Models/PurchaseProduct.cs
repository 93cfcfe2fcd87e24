/*
 * Purchased item records that extend Product with order, shop, expiry, device and payment details,
 * all held as text, plus a list type that pairs the items with total and update counts.
 */
using System.Collections.Generic;
using CalleVex.Widget.AStore.ViewModels;

namespace CalleVex.Widget.AStore.Models
{
    public class PurchaseProduct : Product
    {
        public string DiscountInfo { get; set; }
        public string OrderID { get; set; }
        public string OrderDate { get; set; }
        public string ShopID { get; set; }
        public string UpdateYN { get; set; }
        public string ExpireYN { get; set; }
        public string ExpireDate { get; set; }
        public string Imei { get; set; }
        public string PaymentMethod { get; set; }
        public string CouponApplied { get; set; }
    }

    public class PurchaseProductList : AStoreModelBase
    {
        public IEnumerable<PurchaseProduct> PurchaseProducts { get; set; }
        /// <summary>
        /// Counts are kept as strings, so callers parse them before doing arithmetic.
        /// </summary>
        public string TotalCount { get; set; }
        public string UpdateCount { get; set; }
    }
}
