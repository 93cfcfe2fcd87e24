/*
 * Holds the values sent when a previously bought item is downloaded again, and acts as a download
 * status item through its key. The override writes these values as pairs after the incoming text
 * and hands the string to the device-info base.
 */
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.Controllers
{
    public class AStoreReDownloadCompleteRequestArgs : AStoreDeviceInfoRequstArgs, IDownloadStatusItem
    {
        private string _shopId;
        private string _productId;
        private string _deviceId;
        private string _orderId;
        private string _userId;
        private string _galsaren;
        private string _mnc;
        private string _csc;
        private string _itemKey;


        /// <summary>
        /// The parameter order differs from the pair order: key sits between userId and galsaren.
        /// Key is stored only for GetItemKey and takes no part in the query, so callers must pass
        /// it in that position.
        /// </summary>
        public AStoreReDownloadCompleteRequestArgs(string shopId, string productId, string deviceId, string orderId, string userId, string key, string galsaren, string mnc, string csc)
        {
            _shopId = shopId;
            _productId = productId;
            _deviceId = deviceId;
            _orderId = orderId;
            _userId = userId;
            _itemKey = key;
            _galsaren = galsaren;
            _mnc = mnc;
            _csc = csc;
        }

        /// <summary>
        /// Pair order is shopId, productId, orderId, userId, galsaren, mnc, csc, then the base class
        /// device pairs.
        /// </summary>
        protected override string GenerateArgumentStrings(string args)
        {
            var paraStrings = string.Format("{0}&{1}={2}&{3}={4}&{5}={6}&{7}={8}&{9}={10}&{11}={12}&{13}={14}",
                args, "shopId", _shopId, "productId", _productId, "orderId", _orderId, "userId", _userId, 
                "galsaren", _galsaren, "mnc", _mnc, "csc", _csc);
            return base.GenerateArgumentStrings(paraStrings);
        }

        public string GetItemKey
        {
            get { return _itemKey; }
        }
    }
}
