/*
 * Carries an order id, an Imei value and an item key for an install request. The key serves
 * GetItemKey and stays out of the query.
 */
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.Controllers
{
    public class AStoreInstallRequestArgs : AStoreRequestArgs, IDownloadStatusItem
    {
        private readonly string OrderId;
        private readonly string Imei;
        private readonly string _itemKey;

        public AStoreInstallRequestArgs(string orderId, string imei, string key)
        {
            OrderId = orderId;
            Imei = imei;
            _itemKey = key;
        }
        protected override string GenerateArgumentStrings(string args)
        {
            // This override puts a "?" before the incoming text, so args "x" gives
            // "?x&orderId=..&imei=.." to the base.
            var paraString = string.Format("?{0}&{1}={2}&{3}={4}", args, "orderId", OrderId, "imei", Imei);
            return base.GenerateArgumentStrings(paraString);
        }

        public string GetItemKey
        {
            get { return _itemKey; }
        }
    }
}
