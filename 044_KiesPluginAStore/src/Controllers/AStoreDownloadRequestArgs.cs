/*
 * Builds the download request arguments and exposes the item key that identifies the download to
 * status tracking. The caller supplies downParam as a ready-made fragment, which is inserted as it
 * is between the prefix and the device pairs.
 */
using System.Xml.Serialization;

namespace Kies.Plugin.AStore.Controllers
{
    public sealed partial class AStoreDownloadRequestArgs : AStoreRequestArgs, IDownloadStatusItem
    {
        private readonly string _downParam;
        private readonly string _galsaren;
        private readonly string _mnc;
        private readonly string _csc;
        private readonly string _deviceId;
        private readonly string _itemKey;

        public AStoreDownloadRequestArgs(string downParam, string key,
            string deviceId, string galsaren, string mnc, string csc)
        {
            this._downParam = downParam;
            this._deviceId = deviceId;
            this._galsaren = galsaren;
            this._mnc = mnc;
            this._csc = csc;
            this._itemKey = key;
        }

        protected override string GenerateArgumentStrings(string args)
        {
            // downParam gets no key of its own. Example: prefix "a=1", downParam "pid=7" and
            // deviceId "D" give "a=1&pid=7&deviceId=D&galsaren=…&mnc=…&csc=…", and null values
            // format as empty.
            string arg = string.Format(
                "{0}&{1}&{2}={3}&{4}={5}&{6}={7}&{8}={9}",
                args,
                _downParam,
                "deviceId", _deviceId,
                "galsaren", _galsaren,
                "mnc", _mnc,
                "csc", _csc);
            return base.GenerateArgumentStrings(arg);
        }

        #region IDownloadStatusItem 멤버

        /// <summary>
        /// Returns the constructor's key argument. The key is not part of the argument string.
        /// </summary>
        public string GetItemKey
        {
            get { return _itemKey; }
        }

        #endregion
    }
}
