/*
 * Holds the parsed XML reply to a receipt request and its shop id, and can also hold the product
 * image and how the product was got, as read-only values set by a constructor.
 */
namespace Kies.Plugin.AStore.Controllers
{
    public sealed class AStoreReceiptArgs : AStoreManagedArgs
    {
        private System.Xml.Linq.XDocument _receiptInfoResponse;
        public System.Xml.Linq.XDocument ReceiptInfoResponse
        {
            get { return _receiptInfoResponse; }
        }

        private string _shopId;
        public string ShopId
        {
            get { return _shopId; }
        }

        public AStoreReceiptArgs(System.Xml.Linq.XDocument response, string shopId)
        {
            _receiptInfoResponse = response;
            _shopId = shopId;
        }

        /// <summary>
        /// The product's image shown on the receipt.
        /// </summary>
        public string ContentImgUrl { get; private set; }

        /// <summary>
        /// How the product was got (free, paid, trial, rental).
        /// </summary>
        public AStoreProductBizType BizType { get; private set; }

        /// <summary>
        /// The two-argument constructor runs first, so the reply and shop id are stored before the
        /// extra values. With the shorter constructor, ContentImgUrl stays null and BizType keeps
        /// its default.
        /// </summary>
        public AStoreReceiptArgs(System.Xml.Linq.XDocument response, string shopId, string contentImgUrl, AStoreProductBizType bizType)
            : this(response, shopId)
        {
            ContentImgUrl = contentImgUrl;
            BizType = bizType;
        }
    }
}
