using System.Collections.Generic;

namespace Kies.Plugin.AStore.Models
{
    /// <summary>
    /// 구매한 상품
    /// </summary>
    public class PurchaseProduct : Product
    {
        /// <summary>
        /// 할인정보
        /// </summary>
        public string DiscountInfo { get; set; }

        /// <summary>
        /// 주문번호
        /// </summary>
        public string OrderID { get; set; }

        /// <summary>
        /// 구매일
        /// </summary>
        public string OrderDate { get; set; }
        
        /// <summary>
        /// 구매몰ID
        /// </summary>
        public string ShopID { get; set; }
        
        /// <summary>
        /// IMEI : TnB 때는 device id값이 없어 구분 가능
        /// </summary>
        public string Imei { get; set; }
        
        /// <summary>
        /// 결제수단:11000000000000
        /// </summary>
        public string PaymentMethod { get; set; }

        /// <summary>
        /// 쿠폰 적용
        /// </summary>
        public string CouponApplied { get; set; }

        /// <summary>
        /// DRM 적용여부
        /// </summary>
        public string DrmYn { get; set; }

        /// <summary>
        /// Whether the purchased term has ended, and when it ends.
        /// </summary>
        public string ExpireYN { get; set; }

        public string ExpireDate { get; set; }
    }

    /// <summary>
    /// The counts are strings, not numbers.
    /// </summary>
    public class PurchaseProductList : AStoreModelBase
    {
        public IEnumerable<PurchaseProduct> PurchaseProducts { get; set; }
        public string TotalCount { get; set; }
        public string UpdateCount { get; set; }
    }
}
