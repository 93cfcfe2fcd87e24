using System.Collections.Generic;

namespace Kies.Plugin.AStore.Models
{
    /// <summary>
    /// Event detail with related products. DiscountYN and FreeYN are Y/N strings.
    /// </summary>
    public class ProductEvent : AStoreModelBase
    {
        //Event Detail 정보
        public Product ProductInfo { get; set; }
        //Event와 Related 상품 목록
        public IEnumerable<Product> Products { get; set; }
        public string DiscountYN { get; set; }      //Y='DISCOUNT EVENT' N=FreeYN
        public string FreeYN { get; set; }          //FreeYN이 'Y'일 경우 FREE EVENT
        public string RatePercent { get; set; }
        public string AvailEndDate { get; set; }
        public string EventExplain { get; set; }
    }
}
