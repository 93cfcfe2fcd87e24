/*
 * Builds download request arguments from a ready-made parameter fragment plus device and network
 * values, and exposes the key given at construction through IDownloadStatusItem; the key itself is
 * not written into the query.
 */
namespace Evvinor.Plugin.AStore.Controllers
{
    public sealed class AStoreDownloadRequestArgs : AStoreRequestArgs, IDownloadStatusItem
    {
        private readonly string _downParam;
        private readonly string _galsaren;
        private readonly string _mnc;
        private readonly string _csc;
        private readonly string _deviceId;
        private readonly string _itemKey;

        public AStoreDownloadRequestArgs(string downParam, string key, string deviceId, string galsaren, string mnc, string csc)
        {
            _downParam = downParam;
            _deviceId = deviceId;
            _galsaren = galsaren;
            _mnc = mnc;
            _csc = csc;
            _itemKey = key;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // _downParam is placed as given with no name, so it must already be in name=value
            // form; for example args "a=1", downParam "p=2" and deviceId "D" start the result
            // "a=1&p=2&deviceId=D".
            string append = string.Format("{0}&{1}&{2}={3}&{4}={5}&{6}={7}&{8}={9}", args, _downParam, "deviceId", _deviceId, "galsaren", _galsaren, "mnc", _mnc, "csc", _csc);
            return base.GenerateArgumentStrings(append);
        }

        #region IDownloadStatusItem Members

        public string GetItemKey
        {
            get { return this._itemKey; }
        }

        #endregion
    }
}
