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
    }
}
