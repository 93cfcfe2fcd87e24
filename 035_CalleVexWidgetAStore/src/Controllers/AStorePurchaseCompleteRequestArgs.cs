/*
 * Abstract root of the purchase-complete arguments, used directly by the free and paid variants
 * and, through the paid one, by the prepaid and cyber cash ones. It holds product, category, the
 * free-trial flag and the galsaren, mnc and csc values, writes them as six pairs, and passes the
 * result to the device-info base. Each subclass appends its own pairs before calling this
 * override, so the deepest subclass's pairs come first in the query. The item key implements
 * IDownloadStatusItem.
 */
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.Controllers
{
    public abstract class AStorePurchaseCompleteRequestArgs : AStoreDeviceInfoRequstArgs, IDownloadStatusItem
    {
        private string _productId;
        private string _categoryId;
        private string _freeTrialDownYn;
        private string _galsaren;
        private string _mnc;
        private string _csc;
        /// <summary>
        /// Set only through WishItemId and not written into the query by this override.
        /// </summary>
        private string _wishItemId;
        private readonly string _itemKey;

        public string WishItemId
        {
            get { return _wishItemId; }
            set { _wishItemId = value; }
        }

        /// <summary>
        /// The key parameter sits between freeTrialDownYn and galsaren. Subclass constructors must pass
        /// their arguments in this same order.
        /// </summary>
        public AStorePurchaseCompleteRequestArgs(string productId, string categoryId, string freeTrialDownYn, string key, string galsaren, string mnc, string csc)
        {
            this._productId = productId;
            this._categoryId = categoryId;
            this._freeTrialDownYn = freeTrialDownYn;
            this._galsaren = galsaren;
            this._mnc = mnc;
            this._csc = csc;
            _itemKey = key;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // The key given to the constructor is not among these pairs; it is reachable only
            // through GetItemKey.
            var buyEmailSettlementArg = string.Format("{0}&{1}={2}&{3}={4}&{5}={6}&{7}={8}&{9}={10}&{11}={12}",
                                         args, "productId", this._productId, "categoryId", this._categoryId,
                                         "freeTrialDownYn", this._freeTrialDownYn, "galsaren", _galsaren, "mnc", _mnc, "csc", _csc);
            return base.GenerateArgumentStrings(buyEmailSettlementArg);
        }

        public string GetItemKey
        {
            get { return _itemKey; }
        }
    }
}
